using GaldeZa.Constants;
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace GaldeZa.Helpers
{
    /// <summary>
    /// Formats, checks and parses 32-bit integers with the current culture's group separators.
    /// </summary>
    public static class Int32Helper
    {
        public static string Format(Int32 value)
        {
            // toString is not culture related. Force it with ToString (formatting on the fly)
            return value.ToString("#,##0", CultureInfo.CurrentUICulture);
        }
        public static string FormatEmpty(Int32 value, Int32 emptyValue = 0)
        {
            if (value != emptyValue)
            {
                return Format(value);
            }
            return string.Empty;
        }

        /// <summary>
        /// Group separators pass the regex but Int32.TryParse with default styles rejects them, so
        /// only plain digits with an optional leading minus return true.
        /// </summary>
        public static bool IsInt32(string value, bool allowNegative = true)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }

            Match match;
            if (allowNegative)
            {
                match = Regex.Match(value, "^[-]?[0-9" + DecimalHelper.LocaleGroupSeparator() + DecimalHelper.NarrowNoBreakSpaceGroupSeparator() + DecimalHelper.SystemGroupSeparator() + "]+$", RegexOptions.None, Constants.Constants.RegexTimeout);
            }
            else
            {
                // With allowNegative false the narrow no-break space is not accepted.
                match = Regex.Match(value, "^[0-9" + DecimalHelper.LocaleGroupSeparator() + DecimalHelper.SystemGroupSeparator() + "]+$", RegexOptions.None, Constants.Constants.RegexTimeout);
            }
            if (!match.Success)
            {
                return false;
            }

            // Also rejects values outside the Int32 range.
            if (!Int32.TryParse(value, out int result))
            {
                return false; // TryParse return false when wrong ScaleBasis (something like "110071983_3_1") or when OverflowException, but we allows the use of the group separator (see https://docs.microsoft.com/fr-fr/dotnet/api/system.int32.tryparse?view=net-5.0#System_Int32_TryParse_System_String_System_Int32__ for all the allowed chanracters), so we might need to check the value only with number (like above) and not using a null string check only like this IsInt32()
            }
            return true;
        }
        public static bool IsInt32Exact(string value, bool allowNegative = true)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

            Match match;
            if (allowNegative)
            {
                match = Regex.Match(value, "^[-]?[0-9]+$", RegexOptions.None, Constants.Constants.RegexTimeout);
            }
            else
            {
                match = Regex.Match(value, "^[0-9]+$", RegexOptions.None, Constants.Constants.RegexTimeout);
            }
            if (!match.Success)
            {
                return false;
            }

            if (!Int32.TryParse(value, out int result))
            {
                return false; // TryParse return false when wrong ScaleBasis (something like "110071983_3_1") or when OverflowException, but we allows the use of the group separator (see https://docs.microsoft.com/fr-fr/dotnet/api/system.int32.tryparse?view=net-5.0#System_Int32_TryParse_System_String_System_Int32__ for all the allowed chanracters), so we might need to check the value only with number (like above) and not using a null string check only like this IsInt32()
            }
            return true;
        }

        /// <summary>
        /// Strips group separators first, so "12 345" gives 12345; 0 is returned for empty, invalid
        /// or overflowing input.
        /// </summary>
        public static Int32 Parse(string value, bool allowNegative = true)
        {
            try
            {
                if (string.IsNullOrEmpty(value))
                {
                    return 0;
                }

                string groupSeparator = "[" + DecimalHelper.LocaleGroupSeparator() + DecimalHelper.NarrowNoBreakSpaceGroupSeparator() + DecimalHelper.SystemGroupSeparator() + "]";
                value = Regex.Replace(value, groupSeparator, string.Empty, RegexOptions.None, Constants.Constants.RegexTimeout);

                Match match;
                if (allowNegative)
                {
                    match = Regex.Match(value, "^[-]?[0-9]+$", RegexOptions.None, Constants.Constants.RegexTimeout);
                }
                else
                {
                    match = Regex.Match(value, "^[0-9]+$", RegexOptions.None, Constants.Constants.RegexTimeout);
                }
                if (!match.Success)
                {
                    return 0;
                }

                return Int32.Parse(value); // Int32.Parse() recognize group separator (here not used)
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// Digits only; separators or overflow give 0.
        /// </summary>
        public static Int32 ParseExact(string value, bool allowNegative = true)
        {
            if (string.IsNullOrEmpty(value))
            {
                return 0;
            }

            Match match;
            if (allowNegative)
            {
                match = Regex.Match(value, "^[-]?[0-9]+$", RegexOptions.None, Constants.Constants.RegexTimeout);
            }
            else
            {
                match = Regex.Match(value, "^[0-9]+$", RegexOptions.None, Constants.Constants.RegexTimeout);
            }
            if (!match.Success)
            {
                return 0;
            }

            try
            {
                return Int32.Parse(value);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Convert.ToInt16 throws OverflowException outside -32768 to 32767.
        /// </summary>
        public static Int16 ToInt16(Int32 value)
        {
            return Convert.ToInt16(value);
        }
        public static Int64 ToInt64(Int32 value)
        {
            return Convert.ToInt64(value);
        }

        /// <summary>
        /// Converts a 1-based column number to spreadsheet letters, e.g. 1 is "A", 26 is "Z", 27 is
        /// "AA", 28 is "AB". Zero or negative gives an empty string.
        /// </summary>
        public static string ToColumnName(int number)
        {
            string res = string.Empty;

            while (number > 0)
            {
                // Subtracting 1 first makes the scheme bijective base 26 with no zero digit, so 26
                // maps to "Z" and not "A@".
                int next = (number - 1) % 26;
                res = Convert.ToChar(next + 65) + res;
                number = (number - (next + 1)) / 26;
            }
            return res;
        }
    }
}
