namespace WelbeNix.Common.Dto.Popup;

/// <summary>
/// Ligne de la liste des popups.
/// </summary>
public class PopupListingDto
{
    public Guid PopupUid { get; set; }
    public string PopupNom { get; set; } = string.Empty;
    public DateTime PopupVisibiliteDebutDate { get; set; }
    public DateTime PopupVisibiliteFinDate { get; set; }
}
