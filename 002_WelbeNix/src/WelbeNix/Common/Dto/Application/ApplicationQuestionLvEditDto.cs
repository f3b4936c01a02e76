/*
 * Holds one editable Lv entry of a question, linked through ApplicationQuestionUid, with its order
 * and validity id; ToString shows its name.
 */
namespace WelbeNix.Common.Dto.Application;

public class ApplicationQuestionLvEditDto
{
	public int ApplicationQuestionLvOrdre { get; set; }
	public int ApplicationQuestionLvValiditeId { get; set; }
	public override string ToString()
	{
		return ApplicationQuestionLvNom;
	}
	public Guid ApplicationQuestionLvUid { get; set; } = Guid.NewGuid();
	public Guid ApplicationQuestionUid { get; set; } = Guid.Empty;
	public string ApplicationQuestionLvNom { get; set; } = string.Empty;
}
