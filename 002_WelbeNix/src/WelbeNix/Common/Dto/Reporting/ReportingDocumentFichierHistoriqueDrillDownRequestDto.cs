/*
 * Holds the drill-down filter for file history: an optional date range plus nullable folder and
 * user selections.
 */
using GaldeZa.Models;

namespace WelbeNix.Common.Dto.Reporting;

public class ReportingDocumentFichierHistoriqueDrillDownRequestDto
{
    /// <summary>
    /// Each date bound pairs a bool, false by default, with a value that defaults to today's date.
    /// </summary>
    public bool DocumentFichierHistoriqueDateDuIs { get; set; }
    public DateTime DocumentFichierHistoriqueDateDuValeur { get; set; } = DateTime.Today;
    public bool DocumentFichierHistoriqueDateAuIs { get; set; }
    public DateTime DocumentFichierHistoriqueDateAuValeur { get; set; } = DateTime.Today;
    public GenericStringItem? DocumentDossierSelectedItem { get; set; }
    public GenericStringItem? UtilisateurSelectedItem { get; set; }
}
