/*
 * Carries a sender, a search term and the parent folder Guid, which defaults to Guid.Empty.
 */
namespace WelbeNix.Common.Dto.Document;

public class DocumentListRequestDto
{
    public string Sender { get; set; } = string.Empty;
    public string SearchTerm { get; set; } = string.Empty;
    public Guid DocumentDossierParentUid { get; set; } = Guid.Empty;
}
