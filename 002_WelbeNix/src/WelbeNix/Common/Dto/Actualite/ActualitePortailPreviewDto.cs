/*
 * Carries the summary of one item in a portal list: its name, date, optional tag text with a
 * predefined color, its introduction, and ActualiteAccueilIs, which HasActualiteAccueil on the
 * grouping DTO reads.
 */
using WelbeNix.Common.Enums.PredefinedColor;

namespace WelbeNix.Common.Dto.Actualite;

public class ActualitePortailPreviewDto
{
	public Guid ActualiteUid { get; set; } = Guid.NewGuid();
	public DateTime ActualiteDate { get; set; } = DateTime.Today;
	public string ActualiteNom { get; set; } = string.Empty;
	public bool ActualiteTagIs { get; set; }
	public string ActualiteTagValeur { get; set; } = string.Empty;
	public PredefinedColorEnum ActualiteTagPredefinedColorId { get; set; }
	public string ActualiteIntroduction { get; set; } = string.Empty;
	public bool ActualiteAccueilIs { get; set; }
}
