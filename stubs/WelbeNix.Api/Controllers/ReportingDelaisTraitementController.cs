// Stand-in for the WelbeNix API server: report of the processing time of the access requests (hours from
// the request to its activation or refusal), per theme / application and environment, with the users behind
// an application and the Excel exports.
using GaldeZa.Dto;
using GaldeZa.Models;
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Data;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Dto.Application;
using WelbeNix.Common.Dto.Reporting;
using WelbeNix.Common.Enums.Application;

namespace WelbeNix.Api.Controllers;

public class ReportingDelaisTraitementController : StandInController
{
    [HttpPost]
    public IActionResult GetReportingDelaisTraitementDto([FromBody] ReportingDelaisTraitementRequestDto? request) =>
        RefuseUnlessAdministrateur() ?? (IActionResult)Ok(Report(request));

    [HttpPost]
    public IActionResult DownloadReportingDelaisTraitementToExcel([FromBody] ReportingDelaisTraitementRequestDto? request)
    {
        if (RefuseUnlessAdministrateur() is { } forbidden) return forbidden;
        var report = Report(request);
        var lines = report.ReportingDelaisTraitementDatas
            .Select(x => (IReadOnlyList<object?>)new object?[] { x.ThemeApplication.Text, x.Application.Text, x.UtilisateurApplicationProdExist ? x.DelaisTraitementProduction : (int?)null, x.UtilisateurApplicationTestExist ? x.DelaisTraitementTest : (int?)null, x.DelaisTraitementGlobal })
            .Append(new object?[] { "Moyenne globale", null, report.DelaisTraitementMoyenneProduction, report.DelaisTraitementMoyenneTest, report.DelaisTraitementMoyenneGlobale });
        return Text(AbsoluteUrl(Listing.ExportTable(FileStore, $"Délais de traitement - {Store.ReportingYear(request?.AnneeSelectedItem)}",
            new[] { "Thématique", "Application", "Production (h)", "Test (h)", "Total (h)" }, lines)));
    }

    [HttpPost]
    public IActionResult GetReportingDelaisTraitementUtilisateurListing([FromBody] ListingRequestDto<ReportingDelaisTraitementUtilisateurListingRequestDto> request) =>
        RefuseUnlessAdministrateur() ?? (IActionResult)Ok(Listing.Build(request, Rows(request.Parameters)));

    [HttpPost]
    public IActionResult DownloadReportingDelaisTraitementUtilisateurListingToExcel([FromBody] ListingRequestDto<ReportingDelaisTraitementUtilisateurListingRequestDto> request) =>
        RefuseUnlessAdministrateur() ?? Text(AbsoluteUrl(Listing.ExportExcel(FileStore, request, Rows(request.Parameters), "Délais de traitement")));

    private record Traitement(UtilisateurApplication Demande, Utilisateur Utilisateur, ApplicationEditDto Application, double Heures);

    /// <summary>Requests activated or refused in the year (and month) by users matching the filters.</summary>
    private List<Traitement> Traitements(GenericStringItem? societe, GenericStringItem? agence, GenericStringItem? departement, GenericStringItem? annee, GenericStringItem? mois)
    {
        var year = Store.ReportingYear(annee);
        var month = Store.ReportingMonth(mois);
        var utilisateurs = Store.ReportingUtilisateurs(societe, agence, departement).ToDictionary(x => x.UtilisateurUid);
        return Store.UtilisateurApplications
            .Where(x => x.UtilisateurApplicationDecisionDate is { } date && date.Year == year && (month == null || date.Month == month))
            .Select(x => utilisateurs.TryGetValue(x.UtilisateurUid, out var utilisateur) && Store.FindApplication(x.ApplicationUid) is { } application
                ? new Traitement(x, utilisateur, application, (x.UtilisateurApplicationDecisionDate!.Value - x.UtilisateurApplicationDemandeDate).TotalHours) : null)
            .OfType<Traitement>().ToList();
    }

    /// <summary>Average delay of each application (themes and applications in their order) and over all requests, in whole hours.</summary>
    private ReportingDelaisTraitementDto Report(ReportingDelaisTraitementRequestDto? request)
    {
        var traitements = Traitements(request?.SocieteSelectedItem, request?.SocieteAgenceSelectedItem, request?.DepartementSelectedItem, request?.AnneeSelectedItem, request?.MoisSelectedItem);
        var report = new ReportingDelaisTraitementDto();
        foreach (var theme in Store.ThemeApplications)
        {
            foreach (var application in Store.ApplicationsOf(theme.ThemeApplicationUid))
            {
                var ofApplication = traitements.FindAll(x => x.Application == application);
                if (ofApplication.Count == 0) continue;
                report.ReportingDelaisTraitementDatas.Add(new ReportingDelaisTraitementDataDto
                {
                    ThemeApplication = new GenericStringItem(theme.ThemeApplicationUid.ToString(), theme.ThemeApplicationNom),
                    Application = new GenericStringItem(application.ApplicationUid.ToString(), application.ApplicationNom),
                    UtilisateurApplicationProdExist = ofApplication.Exists(x => x.Demande.EnvironnementApplicationId == EnvironnementApplicationEnum.Production),
                    UtilisateurApplicationTestExist = ofApplication.Exists(x => x.Demande.EnvironnementApplicationId == EnvironnementApplicationEnum.Test),
                    DelaisTraitementProduction = Average(ofApplication, EnvironnementApplicationEnum.Production),
                    DelaisTraitementTest = Average(ofApplication, EnvironnementApplicationEnum.Test),
                    DelaisTraitementGlobal = Average(ofApplication, null),
                });
            }
        }
        report.DelaisTraitementMoyenneProduction = Average(traitements, EnvironnementApplicationEnum.Production);
        report.DelaisTraitementMoyenneTest = Average(traitements, EnvironnementApplicationEnum.Test);
        report.DelaisTraitementMoyenneGlobale = Average(traitements, null);
        return report;
    }

    private static int Average(List<Traitement> traitements, EnvironnementApplicationEnum? environnement)
    {
        var heures = traitements.Where(x => environnement == null || x.Demande.EnvironnementApplicationId == environnement).Select(x => x.Heures).ToList();
        return heures.Count == 0 ? 0 : (int)Math.Round(heures.Average(), MidpointRounding.AwayFromZero);
    }

    /// <summary>One row per processed request of the chosen application.</summary>
    private IEnumerable<object> Rows(ReportingDelaisTraitementUtilisateurListingRequestDto? parameters) =>
        Traitements(parameters?.SocieteSelectedItem, parameters?.SocieteAgenceSelectedItem, parameters?.DepartementSelectedItem, parameters?.AnneeSelectedItem, parameters?.MoisSelectedItem)
            .Where(x => x.Application.ApplicationUid == Store.ReportingUid(parameters?.ApplicationSelectedItem))
            .Select(x =>
            {
                var row = Store.ReportingUtilisateurRow(x.Utilisateur);
                row["EnvironnementApplicationNom"] = EnvironnementApplication.ToString(x.Demande.EnvironnementApplicationId);
                row["DelaisTraitement"] = (int)Math.Round(x.Heures, MidpointRounding.AwayFromZero);
                return row;
            });
}
