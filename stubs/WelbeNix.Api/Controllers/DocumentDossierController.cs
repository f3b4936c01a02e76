// Stand-in for the WelbeNix API server: document folders (edit, order within the parent, delete, drop-down).
using GaldeZa.Helpers;
using GaldeZa.Models;
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Data;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Dto.Document;

namespace WelbeNix.Api.Controllers;

public class DocumentDossierController : StandInController
{
    [HttpPost]
    public IActionResult GetEditDto([FromQuery] Guid documentDossierUid)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        var dossier = Store.DocumentDossiers.Find(x => x.DocumentDossierUid == documentDossierUid);
        return dossier == null ? Refuse("Ce dossier n'existe plus.") : Ok(ToEditDto(dossier));
    }

    [HttpPost]
    public IActionResult SaveEditDto([FromBody] DocumentDossierEditDto documentDossierEditDto)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        if (string.IsNullOrWhiteSpace(documentDossierEditDto.DocumentDossierNom)) return Refuse("Veuillez saisir le nom du dossier.");
        var parentUid = ParentUid(documentDossierEditDto.DocumentDossierParent);
        if (parentUid != Guid.Empty && Store.DocumentDossierPath(parentUid).Count == 0) return Refuse("Le dossier parent n'existe plus.");
        if (Store.DocumentDossierPath(parentUid).Any(x => x.DocumentDossierUid == documentDossierEditDto.DocumentDossierUid))
            return Refuse("Un dossier ne peut pas être placé dans lui-même ni dans l'un de ses sous-dossiers.");

        var dossier = Store.DocumentDossiers.Find(x => x.DocumentDossierUid == documentDossierEditDto.DocumentDossierUid);
        if (dossier == null)
        {
            dossier = new DocumentDossier { DocumentDossierUid = documentDossierEditDto.DocumentDossierUid, DocumentDossierValiditeId = Store.NextValiditeId(), DocumentDossierValiditeCreationDate = DateTime.Now };
            Store.DocumentDossiers.Add(dossier);
        }
        if (dossier.DocumentDossierOrdre == 0 || dossier.DocumentDossierParentUid != parentUid)
            dossier.DocumentDossierOrdre = Store.DocumentDossiers.Where(x => x.DocumentDossierParentUid == parentUid).Select(x => x.DocumentDossierOrdre).DefaultIfEmpty().Max() + 1;
        dossier.DocumentDossierParentUid = parentUid;
        dossier.DocumentDossierNom = documentDossierEditDto.DocumentDossierNom.Trim();
        dossier.DocumentDossierVisibleIs = BooleanHelper.ParseGenericStringItem(documentDossierEditDto.DocumentDossierVisibleIs);
        dossier.DocumentDossierValiditeModificationDate = DateTime.Now;
        return Ok(ToEditDto(dossier));
    }

    [HttpPost]
    public IActionResult MoveUp([FromQuery] Guid documentDossierUid) => Move(documentDossierUid, -1);

    [HttpPost]
    public IActionResult MoveDown([FromQuery] Guid documentDossierUid) => Move(documentDossierUid, 1);

    [HttpPost]
    public IActionResult Delete([FromQuery] Guid documentDossierUid)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        if (Store.DocumentDossiers.Exists(x => x.DocumentDossierParentUid == documentDossierUid) || Store.DocumentFichiers.Exists(x => x.DocumentDossierParentUid == documentDossierUid))
            return Refuse("Ce dossier contient des dossiers ou des documents : il ne peut pas être supprimé.");
        Store.DocumentDossiers.RemoveAll(x => x.DocumentDossierUid == documentDossierUid);
        return Ok();
    }

    /// <summary>Every folder, in tree order, named by its path "A - B".</summary>
    [HttpPost]
    public List<GenericStringItem> GetListOfGenericString() =>
        Store.DocumentDossiers.Select(x => Store.DocumentDossierPath(x.DocumentDossierUid))
            .OrderBy(path => string.Join("/", path.Select(x => x.DocumentDossierOrdre.ToString("D6"))))
            .Select(path => new GenericStringItem(path[^1].DocumentDossierUid.ToString(), string.Join(" - ", path.Select(x => x.DocumentDossierNom)))).ToList();

    /// <summary>The folder chosen in a drop-down; the empty choice ("0") or Guid.Empty is the root.</summary>
    public static Guid ParentUid(GenericStringItem? parent) => Guid.TryParse(parent?.Id, out var uid) ? uid : Guid.Empty;

    private IActionResult Move(Guid documentDossierUid, int step)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        var dossier = Store.DocumentDossiers.Find(x => x.DocumentDossierUid == documentDossierUid);
        if (dossier == null) return Refuse("Ce dossier n'existe plus.");
        Store.Move(Store.DocumentDossiers.FindAll(x => x.DocumentDossierParentUid == dossier.DocumentDossierParentUid), dossier, step, x => x.DocumentDossierOrdre, (x, ordre) => x.DocumentDossierOrdre = ordre);
        return Ok();
    }

    private DocumentDossierEditDto ToEditDto(DocumentDossier dossier) => new()
    {
        DocumentDossierUid = dossier.DocumentDossierUid,
        DocumentDossierParent = new GenericStringItem(dossier.DocumentDossierParentUid.ToString(), Store.DocumentDossierPathText(dossier.DocumentDossierParentUid)),
        DocumentDossierNom = dossier.DocumentDossierNom,
        DocumentDossierVisibleIs = BooleanHelper.ToGenericStringItem(dossier.DocumentDossierVisibleIs),
        DocumentDossierOrdre = dossier.DocumentDossierOrdre,
        DocumentDossierValiditeId = dossier.DocumentDossierValiditeId,
    };
}
