/*
 * Adds MoisSelectedItem to the four selections of the volume request. All five GenericStringItem
 * values start null, so readers must handle each one being unset.
 */
using GaldeZa.Models;

namespace WelbeNix.Common.Dto.Reporting;

public class ReportingVolumeDeclarationUtilisateurListingRequestDto
{
    public GenericStringItem? SocieteSelectedItem { get; set; }
    public GenericStringItem? SocieteAgenceSelectedItem { get; set; }
    public GenericStringItem? DepartementSelectedItem { get; set; }
    public GenericStringItem? AnneeSelectedItem { get; set; }
    public GenericStringItem? MoisSelectedItem { get; set; }
}
