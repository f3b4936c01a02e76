/*
 * Byte-backed question formats, numbered 1 to 4.
 */
namespace WelbeNix.Common.Enums.FormatQuestion;

public enum FormatQuestionEnum : byte
{
    Texte = 1,
    TexteMultiligne = 2,
    ListeDeValeurs = 3,
    QuestionAChoixMultiple = 4
}
