/*
 * Groups the portal's Mois/Annee filter choices with the previews grouped by Mois/Annee; both
 * lists start empty.
 */
namespace WelbeNix.Common.Dto.Actualite;

public class ActualitePortailListDto
{
	public List<ActualitePortailFilterMoisAnneeDto> ActualitePortailFilterMoisAnneeDtos { get; set; } = new List<ActualitePortailFilterMoisAnneeDto>();
	public List<ActualitePortailPreviewMoisAnneeDto> ActualitePortailPreviewMoisAnneeDtos { get; set; } = new List<ActualitePortailPreviewMoisAnneeDto>();
}
