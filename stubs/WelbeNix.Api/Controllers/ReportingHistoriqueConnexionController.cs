// Stand-in for the WelbeNix API server: report of the sign-ins per société then agence and month of a year
// (drill-down), with the users behind a société or an agence and the Excel exports.
using GaldeZa.Dto;
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Data;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Dto.Reporting;

namespace WelbeNix.Api.Controllers;

public class ReportingHistoriqueConnexionController : StandInController
{
    [HttpPost]
    public IActionResult GetDrillDown([FromBody] DrillDownRequestDto<ReportingHistoriqueConnexionDrillDownRequestDto> request) =>
        RefuseUnlessAdministrateur() ?? (IActionResult)Ok(DrillDown.Build(request, Rows(request.Parameters)));

    [HttpPost]
    public IActionResult GetDrillDownSubRows([FromBody] DrillDownRequestDto<ReportingHistoriqueConnexionDrillDownRequestDto> request) =>
        RefuseUnlessAdministrateur() ?? (IActionResult)Ok(DrillDown.SubRows(request, Rows(request.Parameters)));

    [HttpPost]
    public IActionResult DownloadDrillDownToExcel([FromBody] DrillDownRequestDto<ReportingHistoriqueConnexionDrillDownRequestDto> request) =>
        RefuseUnlessAdministrateur() ?? Text(AbsoluteUrl(DrillDown.ExportExcel(FileStore, request, Rows(request.Parameters),
            $"Historique des connexions - {Store.ReportingYear(request.Parameters?.AnneeSelectedItem)}")));

    [HttpPost]
    public IActionResult GetReportingHistoriqueConnexionUtilisateurListing([FromBody] ListingRequestDto<ReportingHistoriqueConnexionUtilisateurListingRequestDto> request) =>
        RefuseUnlessAdministrateur() ?? (IActionResult)Ok(Listing.Build(request, UtilisateurRows(request.Parameters)));

    [HttpPost]
    public IActionResult DownloadReportingHistoriqueConnexionUtilisateurListingToExcel([FromBody] ListingRequestDto<ReportingHistoriqueConnexionUtilisateurListingRequestDto> request) =>
        RefuseUnlessAdministrateur() ?? Text(AbsoluteUrl(Listing.ExportExcel(FileStore, request, UtilisateurRows(request.Parameters), "Utilisateurs concernés")));

    /// <summary>One row per user matching the filters who signed in during the year: MONTH_1..MONTH_12 and the total.</summary>
    private List<Dictionary<string, object?>> Rows(ReportingHistoriqueConnexionDrillDownRequestDto? parameters)
    {
        var year = Store.ReportingYear(parameters?.AnneeSelectedItem);
        var rows = new List<Dictionary<string, object?>>();
        foreach (var utilisateur in Store.ReportingUtilisateurs(parameters?.SocieteSelectedItem, parameters?.SocieteAgenceSelectedItem, parameters?.DepartementSelectedItem))
        {
            var months = Store.UtilisateurConnexions
                .Where(x => x.UtilisateurUid == utilisateur.UtilisateurUid && x.UtilisateurConnexionDate.Year == year)
                .Select(x => x.UtilisateurConnexionDate.Month).ToList();
            if (months.Count == 0) continue;
            var row = Store.ReportingUtilisateurRow(utilisateur);
            for (var month = 1; month <= 12; month++) row["MONTH_" + month] = months.Count(x => x == month);
            row["UtilisateurConnexionTotal"] = months.Count;
            rows.Add(row);
        }
        return rows;
    }

    /// <summary>The rows of the clicked société or agence.</summary>
    private IEnumerable<object> UtilisateurRows(ReportingHistoriqueConnexionUtilisateurListingRequestDto? parameters) =>
        Rows(parameters?.DrillDownRequestDto?.Parameters).Where(x =>
            (parameters?.SocieteUid is not { } societeUid || societeUid == Guid.Empty || Equals(x["SocieteUid"], societeUid)) &&
            (parameters?.SocieteAgenceUid is not { } agenceUid || agenceUid == Guid.Empty || Equals(x["SocieteAgenceUid"], agenceUid)));
}
