using GaldeZa.Constants;
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace GaldeZa.Helpers
{
    /// <summary>
    /// Formats, checks and parses 16-bit integers with the current culture's group separators.
    /// </summary>
    public static class Int16Helper
    {
        public static string Format(Int16 value)
        {
            // toString is not culture related. Force it with ToString (formatting on the fly)
            return value.ToString("#,##0", CultureInfo.CurrentUICulture);
        }
        public static string FormatEmpty(Int16 value, Int16 emptyValue = 0)
        {
            if (value != emptyValue)
            {
                return Format(value);
            }
            return string.Empty;
        }

        /// <summary>
        /// The regex allows group separators anywhere, but Int16.TryParse with default number
        /// styles rejects them, so any separator makes the check fail; only plain digits with an
        /// optional leading minus pass.
        /// </summary>
        public static bool IsInt16(string value, bool allowNegative = true)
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
                // With allowNegative false the narrow no-break space is not in the accepted set.
                match = Regex.Match(value, "^[0-9" + DecimalHelper.LocaleGroupSeparator() + DecimalHelper.SystemGroupSeparator() + "]+$", RegexOptions.None, Constants.Constants.RegexTimeout);
            }
            if (!match.Success)
            {
                return false;
            }

            // Also rejects values outside -32768 to 32767, e.g. "40000".
            if (!Int16.TryParse(value, out Int16 result))
            {
                return false; // TryParse return false when wrong ScaleBasis (something like "110071983_3_1") or when OverflowException, but we allows the use of the group separator (see https://docs.microsoft.com/fr-fr/dotnet/api/system.int16.tryparse?view=net-5.0#System_Int16_TryParse_System_String_System_Int16__ for all the allowed chanracters), so we might need to check the value only with number (like above) and not using a null string check only like this IsInt16()
            }
            return true;
        }
        /// <summary>
        /// Accepts only ASCII digits with an optional leading minus; no whitespace or separators.
        /// </summary>
        public static bool IsInt16Exact(string value, bool allowNegative = true)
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

            if (!Int16.TryParse(value, out Int16 _))
            {
                return false; // TryParse return false when wrong ScaleBasis (something like "110071983_3_1") or when OverflowException, but we allows the use of the group separator (see https://docs.microsoft.com/fr-fr/dotnet/api/system.int16.tryparse?view=net-5.0#System_Int16_TryParse_System_String_System_Int16__ for all the allowed chanracters), so we might need to check the value only with number (like above) and not using a null string check only like this IsInt16()
            }
            return true;
        }

        /// <summary>
        /// Removes all group separators before checking, so "1 234" parses to 1234. Returns 0 for
        /// empty, invalid or out-of-range input, so 0 also means failure.
        /// </summary>
        public static Int16 Parse(string value, bool allowNegative = true)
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

                return Int16.Parse(value); // Int16.Parse() recognize group separator (here not used)
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// Like Parse but without removing separators; "1 234" returns 0.
        /// </summary>
        public static Int16 ParseExact(string value, bool allowNegative = true)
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

            if (!Int16.TryParse(value, out Int16 result))
            {
                return 0; // TryParse return false when wrong ScaleBasis (something like "110071983_3_1") or when OverflowException, but we allows the use of the group separator (see https://docs.microsoft.com/fr-fr/dotnet/api/system.int16.tryparse?view=net-5.0#System_Int16_TryParse_System_String_System_Int16__ for all the allowed chanracters), so we might need to check the value only with number (like above) and not using a null string check only like this IsInt16()
            }
            return result;
        }

        /// <summary>
        /// Widening conversion, never fails.
        /// </summary>
        public static Int32 ToInt32(Int16 value)
        {
            return Convert.ToInt32(value);
        }
        public static Int64 ToInt64(Int16 value)
        {
            return Convert.ToInt64(value);
        }
    }
}
