// Stand-in for the WelbeNix API server: news items (admin list, export, edit with an illustration and a PDF
// document, order, delete) and the portal news list and view. The admin list shows the highest order first,
// so "MoveUp" raises the order.
using GaldeZa.Constants;
using GaldeZa.Dto;
using GaldeZa.Enums;
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Data;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Dto.Actualite;

namespace WelbeNix.Api.Controllers;

public class ActualiteController : StandInController
{
    [HttpPost]
    public ListingResponseDto GetListing([FromBody] ListingRequestDto<ActualiteListingRequestDto> request) => Listing.Build(request, Rows(request.Parameters));

    [HttpPost]
    public IActionResult DownloadListingToExcel([FromBody] ListingRequestDto<ActualiteListingRequestDto> request) =>
        Text(AbsoluteUrl(Listing.ExportExcel(FileStore, request, Rows(request.Parameters), "Actualités")));

    [HttpPost]
    public IActionResult GetEditDto([FromQuery] Guid actualiteUid) => Find(actualiteUid) is { } actualite ? Ok(actualite) : Refuse("Cette actualité n'existe plus.");

    [HttpPost]
    public IActionResult SaveEditDto([FromBody] ActualiteEditDto dto)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        var actualite = Find(dto.ActualiteUid);
        if (Check(dto, actualite) is { } refused) return refused;
        if (actualite == null)
        {
            actualite = new Actualite { ActualiteUid = dto.ActualiteUid, ActualiteValiditeId = Store.NextValiditeId(), ActualiteOrdre = Store.NextOrdre(Store.Actualites, x => x.ActualiteOrdre) };
            Store.Actualites.Add(actualite);
        }
        actualite.ActualiteDate = dto.ActualiteDate.Date;
        actualite.ActualiteNom = dto.ActualiteNom.Trim();
        actualite.ActualiteTagIs = dto.ActualiteTagIs;
        actualite.ActualiteTagValeur = dto.ActualiteTagIs ? dto.ActualiteTagValeur.Trim() : string.Empty;
        actualite.ActualiteTagPredefinedColorId = dto.ActualiteTagPredefinedColorId;
        actualite.ActualiteIntroduction = dto.ActualiteIntroduction.Trim();
        actualite.ActualiteContent = dto.ActualiteContent;
        actualite.ActualiteVisibiliteDebutIs = dto.ActualiteVisibiliteDebutIs;
        actualite.ActualiteVisibiliteDebutDate = dto.ActualiteVisibiliteDebutDate.Date;
        actualite.ActualiteVisibiliteFinIs = dto.ActualiteVisibiliteFinIs;
        actualite.ActualiteVisibiliteFinDate = dto.ActualiteVisibiliteFinDate.Date;
        actualite.ActualiteAccueilDebutIs = dto.ActualiteAccueilDebutIs;
        actualite.ActualiteAccueilDebutDate = dto.ActualiteAccueilDebutDate.Date;
        actualite.ActualiteAccueilFinIs = dto.ActualiteAccueilFinIs;
        actualite.ActualiteAccueilFinDate = dto.ActualiteAccueilFinDate.Date;

        (actualite.ActualiteDocumentFichierNom, actualite.ActualiteDocumentFichierExtension, actualite.ActualiteDocumentFichierUserFileName, actualite.ActualiteDocumentFichierPath) =
            SaveFile(actualite.ActualiteUid, dto.ActualiteDocumentFichierFileState, dto.ActualiteDocumentFichierNewFileName, dto.ActualiteDocumentFichierUserFileName,
                (actualite.ActualiteDocumentFichierNom, actualite.ActualiteDocumentFichierExtension, actualite.ActualiteDocumentFichierUserFileName, actualite.ActualiteDocumentFichierPath));
        actualite.ActualiteDocumentFichierFileState = actualite.ActualiteDocumentFichierPath.Length > 0 ? FileStateEnum.ExistingFile : FileStateEnum.NoFile;
        actualite.ActualiteDocumentFichierNewFileName = string.Empty;

        (actualite.ActualiteIllustrationFichierNom, actualite.ActualiteIllustrationFichierExtension, actualite.ActualiteIllustrationFichierUserFileName, actualite.ActualiteIllustrationFichierPath) =
            SaveFile(actualite.ActualiteUid, dto.ActualiteIllustrationFichierFileState, dto.ActualiteIllustrationFichierNewFileName, dto.ActualiteIllustrationFichierUserFileName,
                (actualite.ActualiteIllustrationFichierNom, actualite.ActualiteIllustrationFichierExtension, actualite.ActualiteIllustrationFichierUserFileName, actualite.ActualiteIllustrationFichierPath));
        actualite.ActualiteIllustrationFichierFileState = FileStateEnum.ExistingFile;
        actualite.ActualiteIllustrationFichierNewFileName = string.Empty;
        return Ok(actualite);
    }

    [HttpPost]
    public IActionResult MoveUp([FromQuery] Guid actualiteUid) => Move(actualiteUid, true);

    [HttpPost]
    public IActionResult MoveDown([FromQuery] Guid actualiteUid) => Move(actualiteUid, false);

    [HttpPost]
    public IActionResult Delete([FromQuery] Guid actualiteUid)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        if (Find(actualiteUid) is { } actualite)
        {
            FileStore.Delete(actualite.ActualiteDocumentFichierPath);
            FileStore.Delete(actualite.ActualiteIllustrationFichierPath);
            Store.Actualites.Remove(actualite);
        }
        return Ok();
    }

    [HttpPost]
    public Task<IActionResult> UploadActualiteDocumentFichier() => UploadAsync(FileFormatEnum.Pdf);

    [HttpPost]
    public Task<IActionResult> UploadActualiteIllustrationFichier() => UploadAsync(FileFormatEnum.Photo);

    [HttpPost]
    public IActionResult DownloadActualiteDocumentFichier([FromQuery] Guid actualiteUid) => FileUrl(Find(actualiteUid)?.ActualiteDocumentFichierPath);

    [HttpPost]
    public IActionResult DownloadActualiteIllustrationFichier([FromQuery] Guid actualiteUid) => FileUrl(Find(actualiteUid)?.ActualiteIllustrationFichierPath);

    /// <summary>News visible today, filtered by search term and by month/year of publication, grouped by month (home-page news apart).</summary>
    [HttpPost]
    public ActualitePortailListDto GetActualitePortailList([FromBody] ActualiteListRequestPortailDto request)
    {
        var today = DateTime.Today;
        var visibles = Store.Actualites.Where(x => x.IsVisible(today)).OrderByDescending(x => x.ActualiteDate).ThenByDescending(x => x.ActualiteOrdre).ToList();
        var mois = int.TryParse(request.ActualiteDateMois?.Id, out var m) ? m : 0;
        var annee = int.TryParse(request.ActualiteDateAnnee?.Id, out var a) ? a : 0;
        return new ActualitePortailListDto
        {
            ActualitePortailFilterMoisAnneeDtos = visibles.Select(x => (x.ActualiteDate.Year, x.ActualiteDate.Month)).Distinct()
                .Select(d => new ActualitePortailFilterMoisAnneeDto { ActualiteIntMois = d.Month, ActualiteStringMois = Month.ToString((MonthEnum)d.Month), ActualiteIntAnnee = d.Year, ActualiteStringAnnee = d.Year.ToString() })
                .ToList(),
            ActualitePortailPreviewMoisAnneeDtos = visibles
                .Where(x => Listing.Matches(request.SearchTerm, x.ActualiteNom, x.ActualiteIntroduction, x.ActualiteTagValeur))
                .Where(x => (mois == 0 || x.ActualiteDate.Month == mois) && (annee == 0 || x.ActualiteDate.Year == annee))
                .GroupBy(x => (Accueil: x.IsAccueil(today), x.ActualiteDate.Year, x.ActualiteDate.Month))
                .Select(g => new ActualitePortailPreviewMoisAnneeDto
                {
                    ActualiteIntMois = g.Key.Month,
                    ActualiteStringMois = Month.ToString((MonthEnum)g.Key.Month),
                    ActualiteIntAnnee = g.Key.Year,
                    ActualiteStringAnnee = g.Key.Year.ToString(),
                    ActualiteMoisAnnee = $"{Month.ToString((MonthEnum)g.Key.Month)} {g.Key.Year}",
                    ActualitePortailPreviewDtos = g.Select(x => x.ToPreviewDto(today)).ToList(),
                })
                .ToList(),
        };
    }

    [HttpPost]
    public IActionResult GetPortailViewDto([FromQuery] Guid actualiteUid)
    {
        var actualite = Find(actualiteUid);
        if (actualite == null || !actualite.IsVisible(DateTime.Today)) return Refuse("Cette actualité n'est pas disponible.");
        return Ok(new ActualitePortailViewDto
        {
            ActualiteUid = actualite.ActualiteUid,
            ActualiteDate = actualite.ActualiteDate,
            ActualiteNom = actualite.ActualiteNom,
            ActualiteTagIs = actualite.ActualiteTagIs,
            ActualiteTagValeur = actualite.ActualiteTagValeur,
            ActualiteTagPredefinedColorId = actualite.ActualiteTagPredefinedColorId,
            ActualiteContent = actualite.ActualiteContent,
            ActualiteDocumentFichierPath = actualite.ActualiteDocumentFichierPath.Length > 0 ? AbsoluteUrl(actualite.ActualiteDocumentFichierPath) : string.Empty,
            ActualiteDocumentFichierNom = actualite.ActualiteDocumentFichierNom,
            ActualiteDocumentFichierExtension = actualite.ActualiteDocumentFichierExtension,
            ActualiteIllustrationFichierPath = actualite.ActualiteIllustrationFichierPath.Length > 0 ? AbsoluteUrl(actualite.ActualiteIllustrationFichierPath) : string.Empty,
            ActualiteIllustrationFichierNom = actualite.ActualiteIllustrationFichierNom,
            ActualiteIllustrationFichierExtension = actualite.ActualiteIllustrationFichierExtension,
        });
    }

    private Actualite? Find(Guid actualiteUid) => Store.Actualites.Find(x => x.ActualiteUid == actualiteUid);

    private IEnumerable<object> Rows(ActualiteListingRequestDto? p) =>
        Store.Actualites
            .Where(x => p == null || (Listing.Matches(p.SearchTerm, x.ActualiteNom, x.ActualiteTagValeur, x.ActualiteIntroduction)
                && Store.IsInRange(x.ActualiteVisibiliteDebutIs, x.ActualiteVisibiliteDebutDate, p.ActualiteVisibiliteDebutDateDuIs, p.ActualiteVisibiliteDebutDateDuValeur, p.ActualiteVisibiliteDebutDateAuIs, p.ActualiteVisibiliteDebutDateAuValeur)
                && Store.IsInRange(x.ActualiteVisibiliteFinIs, x.ActualiteVisibiliteFinDate, p.ActualiteVisibiliteFinDateDuIs, p.ActualiteVisibiliteFinDateDuValeur, p.ActualiteVisibiliteFinDateAuIs, p.ActualiteVisibiliteFinDateAuValeur)))
            .Select(x => new
            {
                x.ActualiteUid,
                x.ActualiteNom,
                x.ActualiteTagValeur,
                ActualiteVisibiliteDebutDate = x.ActualiteVisibiliteDebutIs ? x.ActualiteVisibiliteDebutDate : (DateTime?)null,
                ActualiteVisibiliteFinDate = x.ActualiteVisibiliteFinIs ? x.ActualiteVisibiliteFinDate : (DateTime?)null,
                x.ActualiteOrdre,
            });

    private ContentResult? Check(ActualiteEditDto dto, Actualite? stored)
    {
        if (string.IsNullOrWhiteSpace(dto.ActualiteNom)) return Refuse("Veuillez saisir le titre de l'actualité.");
        foreach (var (state, newFileName, userFileName) in new[] { (dto.ActualiteIllustrationFichierFileState, dto.ActualiteIllustrationFichierNewFileName, dto.ActualiteIllustrationFichierUserFileName), (dto.ActualiteDocumentFichierFileState, dto.ActualiteDocumentFichierNewFileName, dto.ActualiteDocumentFichierUserFileName) })
        {
            if (state == FileStateEnum.NewFile && !FileStore.TemporaryExists(newFileName)) return Refuse($"Le fichier '{userFileName}' n'a pas été reçu : veuillez le sélectionner à nouveau.");
        }
        var illustrationIs = dto.ActualiteIllustrationFichierFileState == FileStateEnum.NewFile
            || (dto.ActualiteIllustrationFichierFileState != FileStateEnum.Removed && stored?.ActualiteIllustrationFichierPath.Length > 0);
        if (!illustrationIs) return Refuse("Veuillez sélectionner une illustration.");
        if (dto.ActualiteVisibiliteDebutIs && dto.ActualiteVisibiliteFinIs && dto.ActualiteVisibiliteFinDate.Date < dto.ActualiteVisibiliteDebutDate.Date)
            return Refuse("La date de fin de visibilité doit être postérieure ou égale à la date de début.");
        if (dto.ActualiteAccueilDebutIs && dto.ActualiteAccueilFinIs && dto.ActualiteAccueilFinDate.Date < dto.ActualiteAccueilDebutDate.Date)
            return Refuse("La date de fin d'affichage à l'accueil doit être postérieure ou égale à la date de début.");
        if (string.IsNullOrWhiteSpace(dto.ActualiteIntroduction)) return Refuse("Veuillez saisir l'introduction de l'actualité.");
        if (string.IsNullOrWhiteSpace(dto.ActualiteContent)) return Refuse("Veuillez saisir le contenu de l'actualité.");
        return null;
    }

    /// <summary>Applies the uploader state of one file: a new upload replaces the stored file, a removal drops it, otherwise it stays.</summary>
    private (string Nom, string Extension, string UserFileName, string Path) SaveFile(Guid actualiteUid, FileStateEnum state, string newFileName, string userFileName, (string Nom, string Extension, string UserFileName, string Path) stored)
    {
        if (state is not (FileStateEnum.NewFile or FileStateEnum.Removed)) return stored;
        FileStore.Delete(stored.Path);
        if (state == FileStateEnum.Removed) return (string.Empty, string.Empty, string.Empty, string.Empty);
        var path = FileStore.Commit(newFileName, $"actualites/{actualiteUid:N}", newFileName);
        return (System.IO.Path.GetFileNameWithoutExtension(userFileName), System.IO.Path.GetExtension(newFileName), userFileName, path);
    }

    private async Task<IActionResult> UploadAsync(FileFormatEnum fileFormat)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        var file = Request.HasFormContentType ? (await Request.ReadFormAsync()).Files.FirstOrDefault() : null;
        if (file == null || file.Length == 0) return Refuse("Aucun fichier n'a été reçu.");
        if (file.Length > Constants.MaxFileSize) return Refuse($"Le fichier doit faire moins de {Constants.MaxFileSize / 1000000} Mo.");
        if (!FileFormat.GetExtensions(fileFormat).Contains(System.IO.Path.GetExtension(file.FileName).ToLowerInvariant())) return Refuse("Le fichier sélectionné n'est pas valide.");
        return Text(await FileStore.SaveTemporaryAsync(file));
    }

    private IActionResult FileUrl(string? path) => string.IsNullOrEmpty(path) ? Refuse("Ce fichier n'existe plus.") : Text(AbsoluteUrl(path));

    private IActionResult Move(Guid actualiteUid, bool up)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        return Store.SwapOrdre(Store.Actualites, x => x.ActualiteUid == actualiteUid, x => x.ActualiteOrdre, (x, o) => x.ActualiteOrdre = o, up) ? Ok() : Refuse("Cette actualité n'existe plus.");
    }
}
