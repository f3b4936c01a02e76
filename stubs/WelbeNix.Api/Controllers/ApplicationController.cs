// Stand-in for the WelbeNix API server: applications of a theme (list, edit with logo and illustration,
// order, delete) and the drop-downs of applications.
using GaldeZa.Dto;
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Data;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Dto.Application;
using WelbeNix.Common.Enums.Utilisateur;

namespace WelbeNix.Api.Controllers;

public class ApplicationController : StandInController
{
    [HttpPost]
    public ListingResponseDto GetListing([FromBody] ListingRequestDto<Guid> request) => Listing.Build(request, Store.ApplicationsOf(request.Parameters));

    [HttpPost]
    public IActionResult DownloadListingToExcel([FromBody] ListingRequestDto<Guid> request) =>
        Text(AbsoluteUrl(Listing.ExportExcel(FileStore, request, Store.ApplicationsOf(request.Parameters), "Applications")));

    [HttpPost]
    public IActionResult GetEditDto([FromQuery] Guid themeApplicationUid, [FromQuery] Guid? applicationUid)
    {
        if (applicationUid != null) return Store.FindApplication(applicationUid.Value) is { } application ? Ok(application) : Refuse("Cette application n'existe plus.");
        if (Store.FindThemeApplication(themeApplicationUid) is not { } theme) return Refuse("Cette thématique n'existe plus.");
        return Ok(new ApplicationEditDto { ThemeApplication = new GenericStringItem(theme.ThemeApplicationUid.ToString(), theme.ThemeApplicationNom) });
    }

    [HttpPost]
    public IActionResult CheckEditDto([FromBody] ApplicationEditDto applicationEditDto) => Check(applicationEditDto) ?? (IActionResult)Ok();

    [HttpPost]
    public IActionResult SaveEditDto([FromBody] ApplicationEditDto applicationEditDto)
    {
        if ((RefuseUnlessAdministrateur() ?? Check(applicationEditDto)) is { } refused) return refused;
        var dto = applicationEditDto;
        var stored = Store.FindApplication(dto.ApplicationUid);
        var theme = Store.FindThemeApplication(Uid(stored?.ThemeApplication ?? dto.ThemeApplication))!;
        dto.ThemeApplication = new GenericStringItem(theme.ThemeApplicationUid.ToString(), theme.ThemeApplicationNom);
        dto.ApplicationNom = dto.ApplicationNom.Trim();
        dto.ApplicationValiditeId = stored?.ApplicationValiditeId ?? Store.NextValiditeId();
        (dto.ApplicationLogoFichierNom, dto.ApplicationLogoFichierExtension, dto.ApplicationLogoFichierUserFileName, dto.ApplicationLogoFichierFileState) = SaveFichier(
            dto.ApplicationUid, "logo", dto.ApplicationLogoFichierFileState, dto.ApplicationLogoFichierNewFileName, dto.ApplicationLogoFichierUserFileName,
            stored?.ApplicationLogoFichierNom, stored?.ApplicationLogoFichierExtension, stored?.ApplicationLogoFichierUserFileName);
        (dto.ApplicationIllustrationFichierNom, dto.ApplicationIllustrationFichierExtension, dto.ApplicationIllustrationFichierUserFileName, dto.ApplicationIllustrationFichierFileState) = SaveFichier(
            dto.ApplicationUid, "illustration", dto.ApplicationIllustrationFichierFileState, dto.ApplicationIllustrationFichierNewFileName, dto.ApplicationIllustrationFichierUserFileName,
            stored?.ApplicationIllustrationFichierNom, stored?.ApplicationIllustrationFichierExtension, stored?.ApplicationIllustrationFichierUserFileName);
        dto.ApplicationLogoFichierNewFileName = dto.ApplicationIllustrationFichierNewFileName = string.Empty;
        if (stored == null) Store.Applications.Add(dto);
        else Store.Applications[Store.Applications.IndexOf(stored)] = dto;
        Store.RenumberApplications();
        return Ok(dto);
    }

    [HttpPost]
    public IActionResult MoveUp([FromQuery] Guid applicationUid) => Move(applicationUid, -1);

    [HttpPost]
    public IActionResult MoveDown([FromQuery] Guid applicationUid) => Move(applicationUid, 1);

    [HttpPost]
    public IActionResult Delete([FromQuery] Guid applicationUid)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        if (Store.FindApplication(applicationUid) is not { } application) return Ok();
        if (Store.UtilisateurApplications.Exists(x => x.ApplicationUid == applicationUid))
            return Refuse("Cette application fait l'objet d'au moins une demande d'accès : elle ne peut pas être supprimée.");
        FileStore.Delete(Store.ApplicationFichierPath(applicationUid, application.ApplicationLogoFichierNom, application.ApplicationLogoFichierExtension));
        FileStore.Delete(Store.ApplicationFichierPath(applicationUid, application.ApplicationIllustrationFichierNom, application.ApplicationIllustrationFichierExtension));
        Store.ApplicationQuestions.RemoveAll(x => x.ApplicationUid == applicationUid);
        Store.Applications.Remove(application);
        Store.RenumberApplications();
        return Ok();
    }

    [HttpPost]
    public Task<IActionResult> UploadApplicationLogoFichier() => UploadAsync();

    [HttpPost]
    public Task<IActionResult> UploadApplicationIllustrationFichier() => UploadAsync();

    [HttpPost]
    public IActionResult DownloadApplicationLogoFichier([FromQuery] Guid applicationUid) =>
        Download(Store.FindApplication(applicationUid) is { } x ? Store.ApplicationFichierPath(applicationUid, x.ApplicationLogoFichierNom, x.ApplicationLogoFichierExtension) : null);

    [HttpPost]
    public IActionResult DownloadApplicationIllustrationFichier([FromQuery] Guid applicationUid) =>
        Download(Store.FindApplication(applicationUid) is { } x ? Store.ApplicationFichierPath(applicationUid, x.ApplicationIllustrationFichierNom, x.ApplicationIllustrationFichierExtension) : null);

    [HttpPost]
    public List<GenericStringItem> GetListOfGenericString() =>
        Store.ThemeApplications.SelectMany(t => Store.ApplicationsOf(t.ThemeApplicationUid)).Select(x => new GenericStringItem(x.ApplicationUid.ToString(), x.ApplicationNom)).ToList();

    /// <summary>Visible applications for which the user may still ask for an access in one environment at least.</summary>
    [HttpPost]
    public IActionResult GetListOfApplicationWithoutUtilisateurAcces([FromQuery] Guid utilisateurUid)
    {
        if (utilisateurUid != CurrentUtilisateur.UtilisateurUid && !IsAdministrateur && !IsManager) return Refuse("Vous n'avez pas les droits nécessaires.");
        return Ok(Store.RequestableApplications(utilisateurUid).Select(x => new GenericStringItem(x.ApplicationUid.ToString(), x.ApplicationNom)).ToList());
    }

    private IActionResult Move(Guid applicationUid, int direction)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        if (Store.FindApplication(applicationUid) is not { } application) return Refuse("Cette application n'existe plus.");
        Store.Move(Store.Applications, application, x => x.ThemeApplication.Id == application.ThemeApplication.Id, direction);
        Store.RenumberApplications();
        return Ok();
    }

    private async Task<IActionResult> UploadAsync()
    {
        var file = Request.Form.Files.FirstOrDefault();
        if (file == null || file.Length == 0) return Refuse("Aucun fichier n'a été reçu.");
        if (!FileFormat.GetExtensions(FileFormatEnum.Photo).Contains(Path.GetExtension(file.FileName).ToLowerInvariant()))
            return Refuse("Le fichier doit être une image.");
        return Text(await FileStore.SaveTemporaryAsync(file));
    }

    private IActionResult Download(string? path) => string.IsNullOrEmpty(path) ? Refuse("Aucun fichier n'est enregistré.") : Text(AbsoluteUrl(path));

    /// <summary>Applies the uploader's state to one stored file: a new upload replaces it, Removed drops it.</summary>
    private (string Nom, string Extension, string UserFileName, FileStateEnum FileState) SaveFichier(Guid applicationUid, string kind, FileStateEnum fileState, string newFileName, string userFileName, string? nom, string? extension, string? storedUserFileName)
    {
        var replaced = fileState == FileStateEnum.NewFile && FileStore.TemporaryExists(newFileName);
        if (replaced || fileState == FileStateEnum.Removed) FileStore.Delete(Store.ApplicationFichierPath(applicationUid, nom ?? string.Empty, extension ?? string.Empty));
        if (replaced)
        {
            var newNom = $"{kind}-{Guid.NewGuid():N}";
            var newExtension = Path.GetExtension(newFileName).ToLowerInvariant();
            FileStore.Commit(newFileName, $"applications/{applicationUid:N}", newNom + newExtension);
            return (newNom, newExtension, userFileName, FileStateEnum.ExistingFile);
        }
        if (fileState == FileStateEnum.Removed || string.IsNullOrEmpty(nom)) return (string.Empty, string.Empty, string.Empty, FileStateEnum.NoFile);
        return (nom, extension!, storedUserFileName!, FileStateEnum.ExistingFile);
    }

    private ContentResult? Check(ApplicationEditDto applicationEditDto)
    {
        var nom = applicationEditDto.ApplicationNom?.Trim();
        var themeUid = Uid(Store.FindApplication(applicationEditDto.ApplicationUid)?.ThemeApplication ?? applicationEditDto.ThemeApplication);
        if (Store.FindThemeApplication(themeUid) == null) return Refuse("Cette thématique n'existe plus.");
        if (string.IsNullOrEmpty(nom)) return Refuse("Veuillez saisir le nom de l'application.");
        if (Store.ApplicationsOf(themeUid).Exists(x => x.ApplicationUid != applicationEditDto.ApplicationUid && string.Equals(x.ApplicationNom, nom, StringComparison.OrdinalIgnoreCase)))
            return Refuse($"L'application '{nom}' existe déjà dans cette thématique.");
        if (!applicationEditDto.ApplicationProdIs && !applicationEditDto.ApplicationTestIs) return Refuse("Veuillez sélectionner au moins un type de lien.");
        if (applicationEditDto.ApplicationProdIs && !ValidationWebHelper.IsHttp(applicationEditDto.ApplicationProdUrl, true)) return Refuse("Le lien de production doit être sous la forme 'http://www.exemple.com/'.");
        if (applicationEditDto.ApplicationTestIs && !ValidationWebHelper.IsHttp(applicationEditDto.ApplicationTestUrl, true)) return Refuse("Le lien de recette doit être sous la forme 'http://www.exemple.com/'.");
        if (Store.FindUtilisateur(Uid(applicationEditDto.ApplicationUtilisateurResponsable)) is not { ProfilUtilisateurId: ProfilUtilisateurEnum.Administrateur })
            return Refuse("Veuillez sélectionner un responsable parmi les administrateurs.");
        return null;
    }

    private static Guid Uid(GenericStringItem? item) => Guid.TryParse(item?.Id, out var uid) ? uid : Guid.Empty;
}
