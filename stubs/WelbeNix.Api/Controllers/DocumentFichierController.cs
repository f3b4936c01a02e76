// Stand-in for the WelbeNix API server: document files (uploaded document or YouTube link), order within the
// parent, delete, and the file URL, each asked URL being recorded as a consultation.
using GaldeZa.Constants;
using GaldeZa.Enums;
using GaldeZa.Helpers;
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Data;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Dto.Document;
using WelbeNix.Common.Enums.TypeDocumentFichier;

namespace WelbeNix.Api.Controllers;

public class DocumentFichierController : StandInController
{
    [HttpPost]
    public IActionResult GetEditDto([FromQuery] Guid documentFichierUid)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        var fichier = Store.DocumentFichiers.Find(x => x.DocumentFichierUid == documentFichierUid);
        return fichier == null ? Refuse("Ce document n'existe plus.") : Ok(ToEditDto(fichier));
    }

    [HttpPost]
    public IActionResult SaveEditDto([FromBody] DocumentFichierEditDto dto)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        if (string.IsNullOrWhiteSpace(dto.DocumentFichierNom)) return Refuse("Veuillez saisir le nom du document.");
        var type = byte.TryParse(dto.TypeDocumentFichier?.Id, out var typeId) ? (TypeDocumentFichierEnum)typeId : 0;
        if (type is not (TypeDocumentFichierEnum.Document or TypeDocumentFichierEnum.VideoYoutube)) return Refuse("Veuillez choisir le type de document.");
        var parentUid = DocumentDossierController.ParentUid(dto.DocumentDossierParent);
        if (parentUid != Guid.Empty && Store.DocumentDossierPath(parentUid).Count == 0) return Refuse("Le dossier parent n'existe plus.");
        var fichier = Store.DocumentFichiers.Find(x => x.DocumentFichierUid == dto.DocumentFichierUid);
        var keepsFile = fichier?.TypeDocumentFichierId == TypeDocumentFichierEnum.Document && dto.DocumentFichierFileState == FileStateEnum.ExistingFile;
        if (type == TypeDocumentFichierEnum.Document && !keepsFile && !(dto.DocumentFichierFileState == FileStateEnum.NewFile && FileStore.TemporaryExists(dto.DocumentFichierNewFileName)))
            return Refuse("Veuillez sélectionner un fichier.");
        if (type == TypeDocumentFichierEnum.VideoYoutube && !ValidationVideoHelper.IsYouTube(dto.DocumentFichierFichierNom?.Trim() ?? string.Empty))
            return Refuse("Le lien de partage doit être un lien YouTube.");

        if (fichier == null)
        {
            fichier = new DocumentFichier { DocumentFichierUid = dto.DocumentFichierUid, DocumentFichierValiditeId = Store.NextValiditeId(), DocumentFichierValiditeCreationDate = DateTime.Now };
            Store.DocumentFichiers.Add(fichier);
        }
        if (fichier.DocumentFichierOrdre == 0 || fichier.DocumentDossierParentUid != parentUid)
            fichier.DocumentFichierOrdre = Store.DocumentFichiers.Where(x => x.DocumentDossierParentUid == parentUid).Select(x => x.DocumentFichierOrdre).DefaultIfEmpty().Max() + 1;
        if (!keepsFile)
        {
            if (fichier.TypeDocumentFichierId == TypeDocumentFichierEnum.Document) FileStore.Delete(fichier.Path);
            fichier.DocumentFichierFichierExtension = fichier.DocumentFichierFichierMiniatureNom = fichier.DocumentFichierFichierMiniatureExtension = fichier.DocumentFichierUserFileName = string.Empty;
            fichier.DocumentFichierPoids = 0;
            fichier.TypeDocumentFichierId = type;
            fichier.DocumentFichierFichierNom = dto.DocumentFichierFichierNom?.Trim() ?? string.Empty;
            if (type == TypeDocumentFichierEnum.Document)
            {
                var extension = Path.GetExtension(dto.DocumentFichierNewFileName).ToLowerInvariant();
                fichier.DocumentFichierFichierNom = fichier.DocumentFichierUid.ToString("N") + extension;
                fichier.DocumentFichierFichierExtension = extension;
                FileStore.Commit(dto.DocumentFichierNewFileName, "documents", fichier.DocumentFichierFichierNom);
                fichier.DocumentFichierPoids = (int)new FileInfo(Path.Combine(FileStore.FilesFolder, "documents", fichier.DocumentFichierFichierNom)).Length;
                fichier.DocumentFichierUserFileName = string.IsNullOrWhiteSpace(dto.DocumentFichierUserFileName) ? fichier.DocumentFichierFichierNom : dto.DocumentFichierUserFileName;
                if (fichier.ImageIs) (fichier.DocumentFichierFichierMiniatureNom, fichier.DocumentFichierFichierMiniatureExtension) = (fichier.DocumentFichierFichierNom, extension);
            }
        }
        fichier.DocumentDossierParentUid = parentUid;
        fichier.DocumentFichierNom = dto.DocumentFichierNom.Trim();
        fichier.DocumentFichierVisibleIs = BooleanHelper.ParseGenericStringItem(dto.DocumentFichierVisibleIs);
        fichier.DocumentFichierValiditeModificationDate = DateTime.Now;
        return Ok(ToEditDto(fichier));
    }

    [HttpPost]
    public IActionResult MoveUp([FromQuery] Guid documentFichierUid) => Move(documentFichierUid, -1);

    [HttpPost]
    public IActionResult MoveDown([FromQuery] Guid documentFichierUid) => Move(documentFichierUid, 1);

    [HttpPost]
    public IActionResult Delete([FromQuery] Guid documentFichierUid)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        var fichier = Store.DocumentFichiers.Find(x => x.DocumentFichierUid == documentFichierUid);
        if (fichier == null) return Ok();
        if (fichier.TypeDocumentFichierId == TypeDocumentFichierEnum.Document) FileStore.Delete(fichier.Path);
        Store.DocumentFichiers.Remove(fichier);
        Store.DocumentFichierHistoriques.RemoveAll(x => x.DocumentFichierUid == documentFichierUid);
        return Ok();
    }

    /// <summary>Keeps the uploaded file (PDF, Word, image…) as a temporary file; answers its name.</summary>
    [HttpPost]
    public async Task<IActionResult> UploadDocumentFichier()
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        var file = Request.Form.Files.FirstOrDefault();
        if (file == null || file.Length == 0) return Refuse("Veuillez sélectionner un fichier.");
        if (!FileFormat.GetExtensions(FileFormatEnum.Document).Contains(Path.GetExtension(file.FileName).ToLowerInvariant())) return Refuse("Le fichier sélectionné n'est pas valide.");
        if (file.Length > Constants.MaxFileSize) return Refuse("Le fichier doit faire moins de 8 Mo.");
        return Text(await FileStore.SaveTemporaryAsync(file));
    }

    /// <summary>
    /// Path of the stored file ("/files/…", put behind ApiUrl by the client) or the YouTube link; records one
    /// consultation by the signed-in user. The portal only reaches visible documents.
    /// </summary>
    [HttpPost]
    public IActionResult GetDocumentFichierUrl([FromQuery] Guid documentFichierUid)
    {
        var fichier = Store.DocumentFichiers.Find(x => x.DocumentFichierUid == documentFichierUid);
        if (fichier == null || !IsAdministrateur && !Store.DocumentFichierPortailIs(fichier)) return Refuse("Ce document n'est pas disponible.");
        Store.DocumentFichierHistoriques.Add(new DocumentFichierHistorique(fichier.DocumentFichierUid, CurrentUtilisateur.UtilisateurUid, DateTime.Now));
        return Text(fichier.Path);
    }

    [HttpPost]
    public IActionResult GetDocumentFichierMiniatureUrl([FromQuery] Guid documentFichierUid)
    {
        var fichier = Store.DocumentFichiers.Find(x => x.DocumentFichierUid == documentFichierUid);
        if (fichier == null || !IsAdministrateur && !Store.DocumentFichierPortailIs(fichier)) return Refuse("Ce document n'est pas disponible.");
        return Text(fichier.ImageIs ? AbsoluteUrl(fichier.Path) : string.Empty);
    }

    private IActionResult Move(Guid documentFichierUid, int step)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        var fichier = Store.DocumentFichiers.Find(x => x.DocumentFichierUid == documentFichierUid);
        if (fichier == null) return Refuse("Ce document n'existe plus.");
        Store.Move(Store.DocumentFichiers.FindAll(x => x.DocumentDossierParentUid == fichier.DocumentDossierParentUid), fichier, step, x => x.DocumentFichierOrdre, (x, ordre) => x.DocumentFichierOrdre = ordre);
        return Ok();
    }

    private DocumentFichierEditDto ToEditDto(DocumentFichier fichier)
    {
        var document = fichier.TypeDocumentFichierId == TypeDocumentFichierEnum.Document;
        return new DocumentFichierEditDto
        {
            DocumentFichierUid = fichier.DocumentFichierUid,
            TypeDocumentFichier = fichier.TypeDocumentFichierId.ToGenericStringItem(),
            DocumentDossierParent = new(fichier.DocumentDossierParentUid.ToString(), Store.DocumentDossierPathText(fichier.DocumentDossierParentUid)),
            DocumentFichierNom = fichier.DocumentFichierNom,
            DocumentFichierFichierNom = fichier.DocumentFichierFichierNom,
            DocumentFichierFichierExtension = fichier.DocumentFichierFichierExtension,
            DocumentFichierPoids = fichier.DocumentFichierPoids,
            DocumentFichierVisibleIs = BooleanHelper.ToGenericStringItem(fichier.DocumentFichierVisibleIs),
            DocumentFichierOrdre = fichier.DocumentFichierOrdre,
            DocumentFichierValiditeId = fichier.DocumentFichierValiditeId,
            DocumentFichierUserFileName = document ? fichier.DocumentFichierUserFileName : string.Empty,
            DocumentFichierFileState = document ? FileStateEnum.ExistingFile : FileStateEnum.NoFile,
        };
    }
}
