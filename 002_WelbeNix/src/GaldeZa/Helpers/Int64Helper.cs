using GaldeZa.Constants;
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace GaldeZa.Helpers
{
    /// <summary>
    /// Formats, checks and parses 64-bit integers with the current culture's group separators.
    /// </summary>
    public static class Int64Helper
    {
        public static string Format(Int64 value)
        {
            // toString is not culture related. Force it with ToString (formatting on the fly)
            return value.ToString("#,##0", CultureInfo.CurrentUICulture);
        }
        public static string FormatEmpty(Int64 value, Int64 emptyValue = 0)
        {
            if (value != emptyValue)
            {
                return Format(value);
            }
            return string.Empty;
        }

        /// <summary>
        /// Unlike the Int16 and Int32 checks, a whitespace-only value reaches the regex; spaces
        /// match it but then fail TryParse.
        /// </summary>
        public static bool IsInt64(string value, bool allowNegative = true)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

            Match match;
            if (allowNegative)
            {
                // Group separators pass here but fail Int64.TryParse with default styles, so only
                // plain digits with an optional minus return true.
                match = Regex.Match(value, "^[-]?[0-9" + DecimalHelper.LocaleGroupSeparator() + DecimalHelper.NarrowNoBreakSpaceGroupSeparator() + DecimalHelper.SystemGroupSeparator() + "]+$", RegexOptions.None, Constants.Constants.RegexTimeout);
            }
            else
            {
                match = Regex.Match(value, "^[0-9" + DecimalHelper.LocaleGroupSeparator() + DecimalHelper.SystemGroupSeparator() + "]+$", RegexOptions.None, Constants.Constants.RegexTimeout);
            }
            if (!match.Success)
            {
                return false;
            }

            if (!Int64.TryParse(value, out long result))
            {
                return false; // TryParse return false when wrong ScaleBasis (something like "110071983_3_1") or when OverflowException, but we allows the use of the group separator (see https://docs.microsoft.com/fr-fr/dotnet/api/system.int64.tryparse?view=net-5.0#System_Int64_TryParse_System_String_System_Int64__ for all the allowed chanracters), so we might need to check the values only with number (like above) and not using a null string check only like this IsInt64()
            }
            return true;
        }
        /// <summary>
        /// Digits with an optional leading minus only; values outside the Int64 range return false.
        /// </summary>
        public static bool IsInt64Exact(string value, bool allowNegative = true)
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

            if (!Int64.TryParse(value, out long result))
            {
                return false; // TryParse return false when wrong ScaleBasis (something like "110071983_3_1") or when OverflowException, but we allows the use of the group separator (see https://docs.microsoft.com/fr-fr/dotnet/api/system.int64.tryparse?view=net-5.0#System_Int64_TryParse_System_String_System_Int64__ for all the allowed chanracters), so we might need to check the values only with number (like above) and not using a null string check only like this IsInt64()
            }
            return true;
        }

        /// <summary>
        /// Strips group separators before checking; returns 0 for empty, invalid or overflowing
        /// input.
        /// </summary>
        public static Int64 Parse(string value, bool allowNegative = true)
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

                return Int64.Parse(value); // Int64.Parse() recognize group separator (here not used)
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// Digits only; separators or overflow give 0.
        /// </summary>
        public static Int64 ParseExact(string value, bool allowNegative = true)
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
                return Int64.Parse(value);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Unchecked cast keeps the low 8 bits, e.g. 300 becomes 44; no exception.
        /// </summary>
        public static byte ToByte(Int64 value)
        {
            return (byte)value;
        }
        /// <summary>
        /// Unchecked cast keeps the low 16 bits, e.g. 40000 becomes -25536.
        /// </summary>
        public static Int16 ToInt16(Int64 value)
        {
            return (Int16)value;
        }
        /// <summary>
        /// Unchecked cast keeps the low 32 bits, so large values wrap silently.
        /// </summary>
        public static Int32 ToInt32(Int64 value)
        {
            return (Int32)value;
        }
    }
}
