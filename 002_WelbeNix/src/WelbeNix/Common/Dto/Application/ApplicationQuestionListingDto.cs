namespace WelbeNix.Common.Dto.Application;

/// <summary>
/// Ligne de la liste des questions d'une application.
/// </summary>
public class ApplicationQuestionListingDto
{
    public int ApplicationQuestionOrdre { get; set; }
}
