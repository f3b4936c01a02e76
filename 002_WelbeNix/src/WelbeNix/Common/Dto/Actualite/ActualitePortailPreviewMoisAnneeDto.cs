/*
 * Groups the previews of one Mois/Annee together with its labels. HasActualiteAccueil is true when
 * at least one preview has ActualiteAccueilIs set, and false when the list is empty.
 */
namespace WelbeNix.Common.Dto.Actualite;

public class ActualitePortailPreviewMoisAnneeDto
{
	public int ActualiteIntMois { get; set; }
	public string ActualiteStringMois { get; set; } = string.Empty;
	public int ActualiteIntAnnee { get; set; }
	public string ActualiteStringAnnee { get; set; } = string.Empty;
	public string ActualiteMoisAnnee { get; set; } = string.Empty;
	public List<ActualitePortailPreviewDto> ActualitePortailPreviewDtos { get; set; } = new List<ActualitePortailPreviewDto>();
	public bool HasActualiteAccueil()
	{
		return this.ActualitePortailPreviewDtos.Exists(x => x.ActualiteAccueilIs);
	}
}
