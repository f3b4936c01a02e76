// Stand-in for the WelbeNix API server: report of the document consultations per file then user
// (drill-down) between two dates, for a user and a folder (with its sub-folders), and its Excel export.
using GaldeZa.Dto;
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Data;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Dto.Reporting;

namespace WelbeNix.Api.Controllers;

public class ReportingDocumentFichierHistoriqueController : StandInController
{
    [HttpPost]
    public IActionResult GetDrillDown([FromBody] DrillDownRequestDto<ReportingDocumentFichierHistoriqueDrillDownRequestDto> request) =>
        RefuseUnlessAdministrateur() ?? (IActionResult)Ok(DrillDown.Build(request, Rows(request.Parameters)));

    [HttpPost]
    public IActionResult GetDrillDownSubRows([FromBody] DrillDownRequestDto<ReportingDocumentFichierHistoriqueDrillDownRequestDto> request) =>
        RefuseUnlessAdministrateur() ?? (IActionResult)Ok(DrillDown.SubRows(request, Rows(request.Parameters)));

    [HttpPost]
    public IActionResult DownloadDrillDownToExcel([FromBody] DrillDownRequestDto<ReportingDocumentFichierHistoriqueDrillDownRequestDto> request) =>
        RefuseUnlessAdministrateur() ?? Text(AbsoluteUrl(DrillDown.ExportExcel(FileStore, request, Rows(request.Parameters), "Consultation des documents")));

    /// <summary>One row per consultation matching the filters (the date bounds are whole days).</summary>
    private IEnumerable<object> Rows(ReportingDocumentFichierHistoriqueDrillDownRequestDto? parameters)
    {
        var dossierUid = Store.ReportingUid(parameters?.DocumentDossierSelectedItem);
        var utilisateurUid = Store.ReportingUid(parameters?.UtilisateurSelectedItem);
        foreach (var historique in Store.DocumentFichierHistoriques)
        {
            if (parameters?.DocumentFichierHistoriqueDateDuIs == true && historique.DocumentFichierHistoriqueDate < parameters.DocumentFichierHistoriqueDateDuValeur.Date) continue;
            if (parameters?.DocumentFichierHistoriqueDateAuIs == true && historique.DocumentFichierHistoriqueDate >= parameters.DocumentFichierHistoriqueDateAuValeur.Date.AddDays(1)) continue;
            if (utilisateurUid != Guid.Empty && historique.UtilisateurUid != utilisateurUid) continue;
            var fichier = Store.DocumentFichiers.Find(x => x.DocumentFichierUid == historique.DocumentFichierUid);
            if (fichier == null || dossierUid != Guid.Empty && !Store.DocumentDossierPath(fichier.DocumentDossierParentUid).Exists(x => x.DocumentDossierUid == dossierUid)) continue;
            var utilisateur = Store.FindUtilisateur(historique.UtilisateurUid);
            yield return new ReportingDocumentFichierHistoriqueDrillDownDto
            {
                DocumentFichierUid = fichier.DocumentFichierUid,
                DocumentFichierNom = fichier.DocumentFichierNom,
                UtilisateurUid = historique.UtilisateurUid,
                UtilisateurNomComplet = utilisateur == null ? string.Empty : utilisateur.UtilisateurNomComplet,
                DocumentFichierHistoriqueNb = 1,
            };
        }
    }
}
