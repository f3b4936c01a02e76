/*
 * Supplies labels for the four FormatQuestionEnum members and turns them into GenericStringItem
 * pairs keyed by the member's byte value, either one at a time or as a complete list with optional
 * leading sentinel items.
 */
using GaldeZa.Constants;
using GaldeZa.Enums;
using GaldeZa.Models;

namespace WelbeNix.Common.Enums.FormatQuestion
{
    public static class FormatQuestion
    {
        public static string ToString(FormatQuestionEnum formatQuestion)
        {
            // Labels are literal strings, some with spaces and an accent, so they are not derived
            // from the member names; a value with no case returns string.Empty.
            switch (formatQuestion)
            {
                case FormatQuestionEnum.Texte:
                    return "Texte";

                case FormatQuestionEnum.TexteMultiligne:
                    return "Texte multiligne";

                case FormatQuestionEnum.ListeDeValeurs:
                    return "Liste de valeurs";

                case FormatQuestionEnum.QuestionAChoixMultiple:
                    return "Question à choix multiple";

                default:
                    return string.Empty;
            }
        }

        public static GenericStringItem ToGenericStringItem(this FormatQuestionEnum formatQuestion)
        {
            return new GenericStringItem(((byte)formatQuestion).ToString(), ToString(formatQuestion));
        }

        public static List<GenericStringItem> ToListOfGenericStringItem(bool addAll = false, bool addEmpty = false, bool addNone = false)
        {
            List<GenericStringItem> genericStringItems = new List<GenericStringItem>();

            if (addAll)
            {
                genericStringItems.Add(Constants.ToGenericStringItem(Constants.All, GenderEnum.Male));
            }

            if (addEmpty)
            {
                genericStringItems.Add(Constants.ToGenericStringItem(Constants.Empty, GenderEnum.Male));
            }

            if (addNone)
            {
                genericStringItems.Add(Constants.ToGenericStringItem(Constants.None, GenderEnum.Male));
            }

            // Each member found by Enum.GetValues becomes one item through ToGenericStringItem, so
            // a member added to the enum without a case in ToString still appears, but with empty
            // text.
            foreach (FormatQuestionEnum formatQuestion in Enum.GetValues(typeof(FormatQuestionEnum)))
            {
                genericStringItems.Add(FormatQuestion.ToGenericStringItem(formatQuestion));
            }

            return genericStringItems;
        }
    }
}
