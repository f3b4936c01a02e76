/*
 * Describes one folder by its own Guid and its parent's Guid, with visibility, name and order.
 */
namespace WelbeNix.Common.Dto.Document;

public class DocumentDossierDto
{
    public Guid DocumentDossierUid { get; set; } = Guid.Empty;
    public Guid DocumentDossierParentUid { get; set; } = Guid.Empty;
    public bool DocumentDossierVisibleIs { get; set; } = false;
    public string DocumentDossierNom { get; set; } = string.Empty;
    public int DocumentDossierOrdre { get; set; } = 0;
    /// <summary>
    /// Both dates take DateTime.Today at construction, so they hold midnight of the local day and
    /// no time of day.
    /// </summary>
    public DateTime DocumentDossierValiditeCreationDate { get; set; } = DateTime.Today;
    public DateTime DocumentDossierValiditeModificationDate { get; set; } = DateTime.Today;
}
