/*
 * Carries the full content of one item for the portal's detail view, including a path, name and
 * extension for both the attached document and the illustration. Unlike the edit and preview DTOs,
 * ActualiteUid here defaults to Guid.Empty rather than to a newly generated Guid.
 */
using WelbeNix.Common.Enums.PredefinedColor;

namespace WelbeNix.Common.Dto.Actualite;

public class ActualitePortailViewDto
{
	public Guid ActualiteUid { get; set; } = Guid.Empty;
	public DateTime ActualiteDate { get; set; } = DateTime.Today;
	public string ActualiteNom { get; set; } = string.Empty;
	public bool ActualiteTagIs { get; set; }
	public string ActualiteTagValeur { get; set; } = string.Empty;
	public PredefinedColorEnum ActualiteTagPredefinedColorId { get; set; }
	public string ActualiteContent { get; set; } = string.Empty;
	public string ActualiteDocumentFichierPath { get; set; } = string.Empty;
	public string ActualiteDocumentFichierNom { get; set; } = string.Empty;
	public string ActualiteDocumentFichierExtension { get; set; } = string.Empty;
	public string ActualiteIllustrationFichierPath { get; set; } = string.Empty;
	public string ActualiteIllustrationFichierNom { get; set; } = string.Empty;
	public string ActualiteIllustrationFichierExtension { get; set; } = string.Empty;
}
