/*
 * Removes diacritics by splitting each character into its base letter and combining marks, then
 * dropping the marks.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace GaldeZa.Helpers
{
    public static class StringAccentHelper
    {
        public static string RemoveAccent(string value)
        {
            // Null, empty and whitespace-only input all give an empty string, so whitespace-only
            // text is not kept.
            if (string.IsNullOrWhiteSpace(value))
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();
            // FormD splits "é" into "e" plus a combining acute, which is a NonSpacingMark and is
            // skipped.
            foreach (char character in value.Normalize(NormalizationForm.FormD).ToCharArray())
            {
                if (CharUnicodeInfo.GetUnicodeCategory(character) != UnicodeCategory.NonSpacingMark)
                {
                    sb.Append(character);
                }
            }
            return sb.ToString();
        }
    }
}
