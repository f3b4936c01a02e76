/*
 * Names, by Guid, the one file whose history entries are listed.
 */
namespace WelbeNix.Common.Dto.Document;

public class DocumentFichierHistoriqueListingRequestDto
{
    public Guid DocumentFichierUid { get; set; } = Guid.Empty;
}
