/*
 * A portal view of one file: type, parent folder Guid, display and stored names, thumbnail name
 * and extension, weight, and creation date.
 */
using WelbeNix.Common.Enums.TypeDocumentFichier;

namespace WelbeNix.Common.Dto.Document;

public class DocumentFichierPortailDto
{
    public Guid DocumentFichierUid { get; set; } = Guid.Empty;
    public TypeDocumentFichierEnum TypeDocumentFichierId { get; set; } = TypeDocumentFichierEnum.Document;
    public Guid DocumentDossierParentUid { get; set; } = Guid.Empty;
    public string DocumentFichierNom { get; set; } = string.Empty;
    public string DocumentFichierFichierNom { get; set; } = string.Empty;
    public string DocumentFichierFichierExtension { get; set; } = string.Empty;
    public string DocumentFichierFichierMiniatureNom { get; set; } = string.Empty;
    public string DocumentFichierFichierMiniatureExtension { get; set; } = string.Empty;
    public int DocumentFichierPoids { get; set; } = 0;
    /// <summary>
    /// Unlike DocumentFichierDto, this shape adds a thumbnail URL string. It drops the history
    /// count, visibility, order and modification date.
    /// </summary>
    public string DocumentFichierFichierMiniatureUrl { get; set; } = string.Empty;
    public DateTime DocumentFichierValiditeCreationDate { get; set; } = DateTime.Today;
}
