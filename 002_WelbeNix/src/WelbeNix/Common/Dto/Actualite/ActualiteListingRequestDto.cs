/*
 * Carries a listing query: a sender, a search term and four optional bounds on the VisibiliteDebut
 * and VisibiliteFin dates, each made of an …Is flag saying whether it applies and a …Valeur date
 * defaulting to today.
 */
namespace WelbeNix.Common.Dto.Actualite;

public class ActualiteListingRequestDto
{
	public string Sender { get; set; } = string.Empty;
	public string SearchTerm { get; set; } = string.Empty;
	public bool ActualiteVisibiliteDebutDateDuIs { get; set; }
	public DateTime ActualiteVisibiliteDebutDateDuValeur { get; set; } = DateTime.Today;
	public bool ActualiteVisibiliteDebutDateAuIs { get; set; }
	public DateTime ActualiteVisibiliteDebutDateAuValeur { get; set; } = DateTime.Today;
	public bool ActualiteVisibiliteFinDateDuIs { get; set; }
	public DateTime ActualiteVisibiliteFinDateDuValeur { get; set; } = DateTime.Today;
	public bool ActualiteVisibiliteFinDateAuIs { get; set; }
	public DateTime ActualiteVisibiliteFinDateAuValeur { get; set; } = DateTime.Today;
}
