/*
 * Holds the popup listing filters: a search term and up to four date bounds on the start and end
 * dates.
 */
namespace WelbeNix.Common.Dto.Popup;

public class PopupListingRequestDto
{
    public string Sender { get; set; } = string.Empty;
    public string SearchTerm { get; set; } = string.Empty;
    /// <summary>
    /// Each of the four bounds pairs an Is flag with a value. All the flags start false, while
    /// every value starts at today's date, so a value is always present whether or not its flag is
    /// set.
    /// </summary>
    public bool PopupVisibiliteDebutDateDuIs { get; set; } = false;
    public DateTime PopupVisibiliteDebutDateDuValeur { get; set; } = DateTime.Today;
    public bool PopupVisibiliteDebutDateAuIs { get; set; } = false;
    public DateTime PopupVisibiliteDebutDateAuValeur { get; set; } = DateTime.Today;
    public bool PopupVisibiliteFinDateDuIs { get; set; } = false;
    public DateTime PopupVisibiliteFinDateDuValeur { get; set; } = DateTime.Today;
    public bool PopupVisibiliteFinDateAuIs { get; set; } = false;
    public DateTime PopupVisibiliteFinDateAuValeur { get; set; } = DateTime.Today;
}
