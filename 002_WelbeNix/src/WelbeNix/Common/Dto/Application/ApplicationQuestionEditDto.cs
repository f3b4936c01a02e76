/*
 * Holds an editable question tied to an application through ApplicationUid, with its format and
 * its mandatory flag as GenericStringItem picks, plus its child Lv and Qcm lists. The defaults are
 * the Texte format and a not-mandatory pick built by BooleanHelper from false; ToString shows the
 * question name.
 */
using GaldeZa.Models;
using WelbeNix.Common.Enums.FormatQuestion;
using GaldeZa.Helpers;

namespace WelbeNix.Common.Dto.Application;

public class ApplicationQuestionEditDto
{
	public int ApplicationQuestionValiditeId { get; set; }
	public override string ToString()
	{
		return this.ApplicationQuestionNom;
	}
	public Guid ApplicationQuestionUid { get; set; } = Guid.NewGuid();
	public Guid ApplicationUid { get; set; } = Guid.Empty;
	public GenericStringItem FormatQuestion { get; set; } = FormatQuestionEnum.Texte.ToGenericStringItem();
	public string ApplicationQuestionNom { get; set; } = string.Empty;
	public string ApplicationQuestionCommentaire { get; set; } = string.Empty;
	public GenericStringItem ApplicationQuestionObligatoireIs { get; set; } = new GenericStringItem(BooleanHelper.ToIntString(false), BooleanHelper.ToOuiNon(false));
	public List<ApplicationQuestionLvEditDto> ApplicationQuestionLvEditDtos { get; set; } = new List<ApplicationQuestionLvEditDto>();
	public List<ApplicationQuestionQcmEditDto> ApplicationQuestionQcmEditDtos { get; set; } = new List<ApplicationQuestionQcmEditDto>();
}
