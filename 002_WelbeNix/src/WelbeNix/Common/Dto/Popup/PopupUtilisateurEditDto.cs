/*
 * Links one popup to one user by Guid, with a date defaulting to today. The link itself gets a
 * fresh Guid, while both referenced Guids start at Guid.Empty.
 */
namespace WelbeNix.Common.Dto.Popup;

public class PopupUtilisateurEditDto
{
    public Guid PopupUtilisateurUid { get; set; } = Guid.NewGuid();
    public Guid PopupUid { get; set; } = Guid.Empty;
    public Guid UtilisateurUid { get; set; } = Guid.Empty;
    public DateTime PopupUtilisateurDate { get; set; } = DateTime.Today;
    public int PopupUtilisateurValiditeId { get; set; } = 0;
}
