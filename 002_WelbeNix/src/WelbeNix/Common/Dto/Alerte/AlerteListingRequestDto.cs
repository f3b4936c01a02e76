/*
 * Has the same shape as ActualiteListingRequestDto, for alerts: a sender, a search term and four
 * optional bounds on the VisibiliteDebut and VisibiliteFin dates, each an …Is flag plus a …Valeur
 * date defaulting to today.
 */
namespace WelbeNix.Common.Dto.Alerte;

public class AlerteListingRequestDto
{
	public string Sender { get; set; } = string.Empty;
	public string SearchTerm { get; set; } = string.Empty;
	public bool AlerteVisibiliteDebutDateDuIs { get; set; }
	public DateTime AlerteVisibiliteDebutDateDuValeur { get; set; } = DateTime.Today;
	public bool AlerteVisibiliteDebutDateAuIs { get; set; }
	public DateTime AlerteVisibiliteDebutDateAuValeur { get; set; } = DateTime.Today;
	public bool AlerteVisibiliteFinDateDuIs { get; set; }
	public DateTime AlerteVisibiliteFinDateDuValeur { get; set; } = DateTime.Today;
	public bool AlerteVisibiliteFinDateAuIs { get; set; }
	public DateTime AlerteVisibiliteFinDateAuValeur { get; set; } = DateTime.Today;
}
