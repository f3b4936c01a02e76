/*
 * Selects the questions to list by their parent ApplicationUid.
 */
namespace WelbeNix.Common.Dto.Application;

public class ApplicationQuestionListingRequestDto
{
	public Guid ApplicationUid { get; set; } = Guid.Empty;
}
