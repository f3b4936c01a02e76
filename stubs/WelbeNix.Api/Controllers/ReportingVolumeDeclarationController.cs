// Stand-in for the WelbeNix API server: report of the users declared (created) per month of a year, with the
// users behind a month and the Excel exports.
using GaldeZa.Dto;
using GaldeZa.Enums;
using GaldeZa.Models;
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Data;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Dto.Reporting;

namespace WelbeNix.Api.Controllers;

public class ReportingVolumeDeclarationController : StandInController
{
    /// <summary>Number of users declared in each month ("Janvier" … "Décembre") of the year.</summary>
    [HttpPost]
    public IActionResult GetReportingVolumeDeclarationDto([FromBody] ReportingVolumeDeclarationRequestDto? request) =>
        RefuseUnlessAdministrateur() ?? (IActionResult)Ok(new ReportingVolumeDeclarationDto { ReportingVolumeDeclarationDatas = Counts(request) });

    [HttpPost]
    public IActionResult DownloadReportingVolumeDeclarationToExcel([FromBody] ReportingVolumeDeclarationRequestDto? request)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        var counts = Counts(request);
        var lines = counts.Select(x => (IReadOnlyList<object?>)new object?[] { x.Key, x.Value }).Append(new object?[] { "Total", counts.Values.Sum() });
        return Text(AbsoluteUrl(Listing.ExportTable(FileStore, $"Nombre de déclarations - {Store.ReportingYear(request?.AnneeSelectedItem)}", new[] { "Mois", "Nombre" }, lines)));
    }

    [HttpPost]
    public IActionResult GetReportingVolumeDeclarationUtilisateurListing([FromBody] ListingRequestDto<ReportingVolumeDeclarationUtilisateurListingRequestDto> request) =>
        RefuseUnlessAdministrateur() ?? (IActionResult)Ok(Listing.Build(request, Rows(request.Parameters)));

    [HttpPost]
    public IActionResult DownloadReportingVolumeDeclarationUtilisateurListingToExcel([FromBody] ListingRequestDto<ReportingVolumeDeclarationUtilisateurListingRequestDto> request) =>
        RefuseUnlessAdministrateur() ?? Text(AbsoluteUrl(Listing.ExportExcel(FileStore, request, Rows(request.Parameters), "Utilisateurs déclarés")));

    private Dictionary<string, int> Counts(ReportingVolumeDeclarationRequestDto? request)
    {
        var months = Declared(request?.SocieteSelectedItem, request?.SocieteAgenceSelectedItem, request?.DepartementSelectedItem, request?.AnneeSelectedItem)
            .Select(x => x.UtilisateurCreationDate.Month).ToList();
        return Enum.GetValues<MonthEnum>().ToDictionary(Month.ToString, month => months.Count(x => x == (int)month));
    }

    private IEnumerable<object> Rows(ReportingVolumeDeclarationUtilisateurListingRequestDto? parameters)
    {
        var month = Store.ReportingMonth(parameters?.MoisSelectedItem);
        return Declared(parameters?.SocieteSelectedItem, parameters?.SocieteAgenceSelectedItem, parameters?.DepartementSelectedItem, parameters?.AnneeSelectedItem)
            .Where(x => month == null || x.UtilisateurCreationDate.Month == month)
            .Select(Store.ReportingUtilisateurRow);
    }

    private IEnumerable<Utilisateur> Declared(GenericStringItem? societe, GenericStringItem? agence, GenericStringItem? departement, GenericStringItem? annee)
    {
        var year = Store.ReportingYear(annee);
        return Store.ReportingUtilisateurs(societe, agence, departement).Where(x => x.UtilisateurCreationDate.Year == year);
    }
}
