/*
 * Repeats the five nullable selections of ReportingDelaisTraitementRequestDto and adds
 * ApplicationSelectedItem. All six start null, so readers must handle each one being unset.
 */
using GaldeZa.Models;

namespace WelbeNix.Common.Dto.Reporting;

public class ReportingDelaisTraitementUtilisateurListingRequestDto
{
    public GenericStringItem? SocieteSelectedItem { get; set; }
    public GenericStringItem? SocieteAgenceSelectedItem { get; set; }
    public GenericStringItem? DepartementSelectedItem { get; set; }
    public GenericStringItem? AnneeSelectedItem { get; set; }
    public GenericStringItem? MoisSelectedItem { get; set; }
    public GenericStringItem? ApplicationSelectedItem { get; set; }
}
