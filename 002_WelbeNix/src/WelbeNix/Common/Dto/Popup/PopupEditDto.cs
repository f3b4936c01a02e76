/*
 * Editable popup state: name, content, link URL, order, validity id and a start and end visibility
 * window, under a fresh Guid.
 */
namespace WelbeNix.Common.Dto.Popup;

public class PopupEditDto
{
    /// <summary>
    /// Each window boundary pairs a bool with a date. Both bools start false, and both dates take
    /// DateTime.Today at construction.
    /// </summary>
    public bool PopupVisibiliteDebutIs { get; set; } = false;
    public bool PopupVisibiliteFinIs { get; set; } = false;
    public int PopupOrdre { get; set; } = 0;
    public int PopupValiditeId { get; set; } = 0;
    public Guid PopupUid { get; set; } = Guid.NewGuid();
    public string PopupNom { get; set; } = string.Empty;
    public string PopupContent { get; set; } = string.Empty;
    public string PopupLienUrl { get; set; } = string.Empty;
    public DateTime PopupVisibiliteDebutDate { get; set; } = DateTime.Today;
    public DateTime PopupVisibiliteFinDate { get; set; } = DateTime.Today;
}
