/*
 * Holds five nullable GenericStringItem selections, from SocieteSelectedItem through
 * MoisSelectedItem. Each stays null until assigned, so readers must handle unset selections.
 */
using GaldeZa.Models;

namespace WelbeNix.Common.Dto.Reporting;

public class ReportingDelaisTraitementRequestDto
{
    public GenericStringItem? SocieteSelectedItem { get; set; }
    public GenericStringItem? SocieteAgenceSelectedItem { get; set; }
    public GenericStringItem? DepartementSelectedItem { get; set; }
    public GenericStringItem? AnneeSelectedItem { get; set; }
    public GenericStringItem? MoisSelectedItem { get; set; }
}
