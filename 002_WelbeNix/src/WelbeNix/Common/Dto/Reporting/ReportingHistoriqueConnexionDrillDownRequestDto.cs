/*
 * Holds four nullable selections: Societe, SocieteAgence, Departement and Annee. All start null,
 * and unlike the delay shapes there is no month.
 */
using GaldeZa.Models;

namespace WelbeNix.Common.Dto.Reporting;

public class ReportingHistoriqueConnexionDrillDownRequestDto
{
    public GenericStringItem? SocieteSelectedItem { get; set; }
    public GenericStringItem? SocieteAgenceSelectedItem { get; set; }
    public GenericStringItem? DepartementSelectedItem { get; set; }
    public GenericStringItem? AnneeSelectedItem { get; set; }
}
