/*
 * Describes one file entry placed under a folder through DocumentDossierParentUid. It holds a
 * type, a display name, stored file and thumbnail names and extensions, weight, history count,
 * visibility, order, and creation and modification dates taken from DateTime.Today.
 */
using WelbeNix.Common.Enums.TypeDocumentFichier;

namespace WelbeNix.Common.Dto.Document;

public class DocumentFichierDto
{
    public Guid DocumentFichierUid { get; set; } = Guid.Empty;
    public TypeDocumentFichierEnum TypeDocumentFichierId { get; set; } = TypeDocumentFichierEnum.Document;
    public Guid DocumentDossierParentUid { get; set; } = Guid.Empty;
    public string DocumentFichierNom { get; set; } = string.Empty;
    public string DocumentFichierFichierNom { get; set; } = string.Empty;
    public string DocumentFichierFichierExtension { get; set; } = string.Empty;
    public string DocumentFichierFichierMiniatureNom { get; set; } = string.Empty;
    public string DocumentFichierFichierMiniatureExtension { get; set; } = string.Empty;
    /// <summary>
    /// Poids and HistoriqueNb are int, so each is capped at int.MaxValue; both start at zero.
    /// </summary>
    public int DocumentFichierPoids { get; set; } = 0;
    public int DocumentFichierHistoriqueNb { get; set; } = 0;
    public bool DocumentFichierVisibleIs { get; set; } = false;
    public int DocumentFichierOrdre { get; set; } = 0;
    public DateTime DocumentFichierValiditeCreationDate { get; set; } = DateTime.Today;
    public DateTime DocumentFichierValiditeModificationDate { get; set; } = DateTime.Today;
}
