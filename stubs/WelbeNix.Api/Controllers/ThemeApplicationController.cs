// Stand-in for the WelbeNix API server: application themes (list, export, edit, order, delete).
using GaldeZa.Dto;
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Data;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Dto.Application;

namespace WelbeNix.Api.Controllers;

public class ThemeApplicationController : StandInController
{
    [HttpPost]
    public ListingResponseDto GetListing([FromBody] ListingRequestDto<ListingRequestEmptyParametersDto> request) => Listing.Build(request, Store.ThemeApplications);

    [HttpPost]
    public IActionResult DownloadListingToExcel([FromBody] ListingRequestDto<ListingRequestEmptyParametersDto> request) =>
        Text(AbsoluteUrl(Listing.ExportExcel(FileStore, request, Store.ThemeApplications, "Thématiques des applications")));

    [HttpPost]
    public IActionResult GetEditDto([FromQuery] Guid themeApplicationUid) =>
        Store.FindThemeApplication(themeApplicationUid) is { } theme ? Ok(theme) : Refuse("Cette thématique n'existe plus.");

    [HttpPost]
    public IActionResult CheckEditDto([FromBody] ThemeApplicationEditDto themeApplicationEditDto) => Check(themeApplicationEditDto) ?? (IActionResult)Ok();

    [HttpPost]
    public IActionResult SaveEditDto([FromBody] ThemeApplicationEditDto themeApplicationEditDto)
    {
        if ((RefuseUnlessAdministrateur() ?? Check(themeApplicationEditDto)) is { } refused) return refused;
        var theme = Store.FindThemeApplication(themeApplicationEditDto.ThemeApplicationUid);
        if (theme == null)
        {
            theme = new ThemeApplicationEditDto { ThemeApplicationUid = themeApplicationEditDto.ThemeApplicationUid, ThemeApplicationValiditeId = Store.NextValiditeId() };
            Store.ThemeApplications.Add(theme);
            Store.RenumberApplications();
        }
        theme.ThemeApplicationNom = themeApplicationEditDto.ThemeApplicationNom.Trim();
        foreach (var application in Store.ApplicationsOf(theme.ThemeApplicationUid)) application.ThemeApplication.Text = theme.ThemeApplicationNom;
        return Ok(theme);
    }

    [HttpPost]
    public IActionResult MoveUp([FromQuery] Guid themeApplicationUid) => Move(themeApplicationUid, -1);

    [HttpPost]
    public IActionResult MoveDown([FromQuery] Guid themeApplicationUid) => Move(themeApplicationUid, 1);

    [HttpPost]
    public IActionResult Delete([FromQuery] Guid themeApplicationUid)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        if (Store.ApplicationsOf(themeApplicationUid).Count > 0)
            return Refuse("Cette thématique contient au moins une application : elle ne peut pas être supprimée.");
        Store.ThemeApplications.RemoveAll(x => x.ThemeApplicationUid == themeApplicationUid);
        Store.RenumberApplications();
        return Ok();
    }

    private IActionResult Move(Guid themeApplicationUid, int direction)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        if (Store.FindThemeApplication(themeApplicationUid) is not { } theme) return Refuse("Cette thématique n'existe plus.");
        Store.Move(Store.ThemeApplications, theme, _ => true, direction);
        Store.RenumberApplications();
        return Ok();
    }

    private ContentResult? Check(ThemeApplicationEditDto themeApplicationEditDto)
    {
        var nom = themeApplicationEditDto.ThemeApplicationNom?.Trim();
        if (string.IsNullOrEmpty(nom)) return Refuse("Veuillez saisir le nom de la thématique.");
        if (Store.ThemeApplications.Exists(x => x.ThemeApplicationUid != themeApplicationEditDto.ThemeApplicationUid && string.Equals(x.ThemeApplicationNom, nom, StringComparison.OrdinalIgnoreCase)))
            return Refuse($"La thématique '{nom}' existe déjà.");
        return null;
    }
}
