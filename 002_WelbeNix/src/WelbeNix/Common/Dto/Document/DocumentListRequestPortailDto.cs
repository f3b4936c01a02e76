/*
 * Has the same three fields and defaults as DocumentListRequestDto.
 */
namespace WelbeNix.Common.Dto.Document;

public class DocumentListRequestPortailDto
{
    public string Sender { get; set; } = string.Empty;
    public string SearchTerm { get; set; } = string.Empty;
    public Guid DocumentDossierParentUid { get; set; } = Guid.Empty;
}
