/*
 * Holds one editable Qcm entry of a question, linked through ApplicationQuestionUid, with its
 * order and validity id; ToString shows its name.
 */
namespace WelbeNix.Common.Dto.Application;

public class ApplicationQuestionQcmEditDto
{
	public int ApplicationQuestionQcmOrdre { get; set; }
	public int ApplicationQuestionQcmValiditeId { get; set; }
	public override string ToString()
	{
		return ApplicationQuestionQcmNom;
	}
	public Guid ApplicationQuestionQcmUid { get; set; } = Guid.NewGuid();
	public Guid ApplicationQuestionUid { get; set; } = Guid.Empty;
	public string ApplicationQuestionQcmNom { get; set; } = string.Empty;
}
