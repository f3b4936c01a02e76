/*
 * Selects the Qcm entries to list by their parent ApplicationQuestionUid.
 */
namespace WelbeNix.Common.Dto.Application;

public class ApplicationQuestionQcmListingRequestDto
{
	public Guid ApplicationQuestionUid { get; set; } = Guid.Empty;
}
