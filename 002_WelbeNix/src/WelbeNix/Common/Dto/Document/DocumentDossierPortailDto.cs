/*
 * A reduced folder shape holding only its Guid, parent Guid and name, with no visibility, order or
 * dates.
 */
namespace WelbeNix.Common.Dto.Document;

public class DocumentDossierPortailDto
{
    public Guid DocumentDossierUid { get; set; } = Guid.Empty;
    public Guid DocumentDossierParentUid { get; set; } = Guid.Empty;
    public string DocumentDossierNom { get; set; } = string.Empty;
}
