/*
 * Exposes StringHelper operations as extension methods on string, so callers can write
 * value.Plural(n) instead of StringHelper.Plural(value, n). Each method calls the StringHelper
 * method of the same name with the receiver as first argument and returns its result. Default
 * values for separator, escapeCharacter and removeWhiteSpace are set here. A null receiver does
 * not throw at the call, since extension methods are static, and reaches StringHelper as null.
 */
using System;
using System.Collections.Generic;

namespace GaldeZa.Helpers
{
    public static class StringExtension
    {
        public static string Capitalize(this string value)
        {
            return StringHelper.Capitalize(value);
        }
        public static string QuickCapitalize(this string value, bool setToLowerCase)
        {
            return StringHelper.QuickCapitalize(value, setToLowerCase);
        }
        public static string ReplaceInvariant(this string value, string search, string replace)
        {
            return StringHelper.ReplaceInvariant(value, search, replace);
        }
        /// <summary>
        /// The third argument is always false, so that StringHelper option cannot be chosen through
        /// this extension.
        /// </summary>
        public static string ToJs(this string value, string escapeCharacter = "'")
        {
            return StringHelper.ToJs(value, escapeCharacter, false);
        }
        /// <summary>
        /// The separator defaults to a comma, as in "1,2,3".
        /// </summary>
        public static List<int> ToListOfInt32Exact(this string value, string separator = ",")
        {
            return StringHelper.ToListOfInt32Exact(value, separator);
        }
        public static List<Int64> ToListOfInt64Exact(this string value, string separator = ",")
        {
            return StringHelper.ToListOfInt64Exact(value, separator);
        }
        public static string Plural(this string value, int number)
        {
            return StringHelper.Plural(value, number);
        }
        public static string LineFeedToBr(this string value)
        {
            return StringHelper.LineFeedToBr(value);
        }
        public static string ToCamelCase(this string value)
        {
            return StringHelper.ToCamelCase(value);
        }
        public static string FormatPhoneNumber(this string value)
        {
            return StringHelper.FormatPhoneNumber(value);
        }
        public static string FormatWebSite(this string value)
        {
            return StringHelper.FormatWebSite(value);
        }
        public static string FormatEmail(this string value)
        {
            return StringHelper.FormatEmail(value);
        }
        /// <summary>
        /// removeWhiteSpace defaults to false, so whitespace is removed only when a caller asks for
        /// it.
        /// </summary>
        public static string FormatSiret(this string value, bool removeWhiteSpace = false)
        {
            return StringHelper.FormatSiret(value, removeWhiteSpace);
        }

        public static string[] SplitIntoLines(this string value)
        {
            return StringHelper.SplitIntoLines(value);
        }

    }

}
