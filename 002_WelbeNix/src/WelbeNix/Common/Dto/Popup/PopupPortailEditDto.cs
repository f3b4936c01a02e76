/*
 * A portal popup holding a Guid, name, content, link URL and a PopupUtilisateurIs flag that starts
 * false. The Guid starts at Guid.Empty rather than a new one.
 */
namespace WelbeNix.Common.Dto.Popup;

public class PopupPortailEditDto
{
    public Guid PopupUid { get; set; } = Guid.Empty;
    public bool PopupUtilisateurIs { get; set; } = false;
    public string PopupNom { get; set; } = string.Empty;
    public string PopupContent { get; set; } = string.Empty;
    public string PopupLienUrl { get; set; } = string.Empty;
}
