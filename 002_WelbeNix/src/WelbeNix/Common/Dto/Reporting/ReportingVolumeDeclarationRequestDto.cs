/*
 * Holds four nullable selections, Societe, SocieteAgence, Departement and Annee, each null until
 * assigned.
 */
using GaldeZa.Models;

namespace WelbeNix.Common.Dto.Reporting;

public class ReportingVolumeDeclarationRequestDto
{
    public GenericStringItem? SocieteSelectedItem { get; set; }
    public GenericStringItem? SocieteAgenceSelectedItem { get; set; }
    public GenericStringItem? DepartementSelectedItem { get; set; }
    public GenericStringItem? AnneeSelectedItem { get; set; }
}
