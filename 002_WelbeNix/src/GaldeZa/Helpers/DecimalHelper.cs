using GaldeZa.Constants;
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace GaldeZa.Helpers
{
    /// <summary>
    /// Formats, checks and parses decimals using the current UI culture's currency separators, also
    /// accepting "." as decimal separator and a plain or narrow no-break space as group separator.
    /// </summary>
    public static class DecimalHelper
    {
        /// <summary>
        /// Cached on first read and never refreshed, so a later change of CurrentUICulture on
        /// another thread or request keeps the first culture's separator.
        /// </summary>
        private static string localeGroupSeparator;
        private static string narrowNoBreakSpaceGroupSeparator; // In French the space used as group separator in the culture (system) file for currency is not an ASCII space (chr 32) but a Narrow No-Break Space (http://unicode.org/charts/PDF/U2000.pdf)
        private static string localDecimalSeparator;

        /// <summary>
        /// The pattern always shows group separators and exactly precision decimals, e.g. 1234.5m
        /// with precision 2 gives "1,234.50" in en-US; precision 0 leaves a trailing "." in the
        /// pattern, which the formatter drops.
        /// </summary>
        public static string Format(decimal value, int precision = 2)
        {
            // toString is not culture related. Force it with ToString (formatting on the fly)
            return value.ToString("#,##0." + "".PadLeft(precision, Convert.ToChar("0")), CultureInfo.CurrentUICulture);
        }
        /// <summary>
        /// Returns an empty string instead of a number when value equals emptyValue, so a zero can
        /// be shown as a blank cell.
        /// </summary>
        public static string FormatEmpty(decimal value, decimal emptyValue = 0, int precision = 2)
        {
            if (value != emptyValue)
            {
                return Format(value, precision);
            }
            return string.Empty;
        }

        /// <summary>
        /// Maps the sentinel nullValue (0 by default) to null, so a real zero is indistinguishable
        /// from "no value".
        /// </summary>
        public static decimal? ToNullable(decimal value, decimal nullValue = 0)
        {
            if (value == nullValue)
            {
                return null;
            }
            return value;
        }

        /// <summary>
        /// Accepts digits with at most one decimal separator, counting both the locale and the "."
        /// separator; the first character may also be a separator or, when allowed, a minus sign.
        /// </summary>
        public static bool IsDecimal(string value, bool allowNegative = true)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }
            value = value.Trim();
            // OverflowIs use this test to check to big numbers (e.g 1111111111111111111111111111111111111111111111111)

            string compareValue;
            // If mixed use of decimal separators
            if (LocaleDecimalSeparator() != SystemDecimalSeparator()) {

                // When the two separators differ, "1,5.3" counts two separators in total and is
                // rejected even though each appears once.
                int localeDecimalSeparatorCpt = value.Split(LocaleDecimalSeparator()[0]).Length - 1;
                int systemDecimalSeparatorCpt = value.Split(SystemDecimalSeparator()[0]).Length - 1;
                if ((localeDecimalSeparatorCpt + systemDecimalSeparatorCpt) > 1)
                {
                    return false;
                }

            // Same use of decimal separators
            } else
            {
                // Same separator for both, so each count is checked alone; the two checks then
                // count the same character twice.
                int cpt = value.Split(LocaleDecimalSeparator()[0]).Length - 1;
                if (cpt > 1)
                {
                    return false;
                }
                cpt = value.Split(SystemDecimalSeparator()[0]).Length - 1;
                if (cpt > 1)
                {
                    return false;
                }
            }

            // If using French settings, the "," is the allowed decimal separator, but the decimalSepartor from the system is "."
            if (allowNegative) {
                // The regex removes a valid-looking prefix; the value is accepted only when
                // nothing is left. The separators are placed raw inside a character class, so they
                // must not be characters with a special meaning there.
                compareValue = Regex.Replace(value, "^[0-9-" + LocaleDecimalSeparator() + SystemDecimalSeparator() + "][0-9" + LocaleGroupSeparator() + NarrowNoBreakSpaceGroupSeparator() + SystemGroupSeparator() +      LocaleDecimalSeparator() + SystemDecimalSeparator() + "]*", "", RegexOptions.None, Constants.Constants.RegexTimeout);
            } else {
                compareValue = Regex.Replace(value, "^[0-9" + LocaleDecimalSeparator() + SystemDecimalSeparator() + "][0-9" + LocaleGroupSeparator() + NarrowNoBreakSpaceGroupSeparator() + SystemGroupSeparator() +       LocaleDecimalSeparator() + SystemDecimalSeparator() + "]*", "", RegexOptions.None, Constants.Constants.RegexTimeout);
            }
            return string.IsNullOrEmpty(compareValue);
        }
        /// <summary>
        /// Returns 0 for any invalid or unparsable input instead of throwing, so 0 also means
        /// "could not parse". IsDecimal is called with its default, so negatives are only clamped
        /// to 0 afterwards.
        /// </summary>
        public static decimal Parse(string value, bool allowNegative = true, int precision = 2)
        {
            try
            {
                if (IsDecimal(value) == false)
                {
                    return 0m;
                }

                decimal res = 0m;
                res = Round(Convert.ToDecimal(ToConvertibleText(value)), precision);

                if (!allowNegative && res < 0)
                {
                    res = 0m;
                }
                return res;
            }
            catch
            {
                return 0m;
            }
        }
        /// <summary>
        /// Convert.ToDecimal reads with the current culture, which is why "." is rewritten to the
        /// locale separator.
        /// </summary>
        private static string ToConvertibleText(string value)
        {
            // Group separators must be removed before the decimal separator is swapped, or a
            // "." used as a group separator in some cultures would become a decimal point.
            value = Regex.Replace(value, "[" + LocaleGroupSeparator() + NarrowNoBreakSpaceGroupSeparator() + SystemGroupSeparator() + "]*", string.Empty, RegexOptions.None, Constants.Constants.RegexTimeout);
            return value.Replace(SystemDecimalSeparator(), LocaleDecimalSeparator());
        }

        /// <summary>
        /// Treats a parsed value whose text is 18 characters or longer as too large, e.g.
        /// "123456789012345678" parses to the same 18 digits and counts as overflow; the decimal
        /// point and digits are all counted.
        /// </summary>
        public static bool OverflowIs(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

            try
            {
                if (IsDecimal(value))
                {
                    // Parse returns 0 on overflow, so the conversion is tried here to detect it.
                    try
                    {
                        Convert.ToDecimal(ToConvertibleText(value));
                    }
                    catch (OverflowException)
                    {
                        return true;
                    }
                    catch (FormatException)
                    {
                    }
                }
                if (Convert.ToString(Parse(value)).Length >= 18)
                {
                    return true;
                }
            }
            catch
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Convert.ToString uses the current culture, so the locale decimal separator is swapped
        /// for "." to get a JavaScript literal.
        /// </summary>
        public static string ToJs(decimal value)
        {
            // ToString() and ToJson() are not culture dependent
            return Convert.ToString(value).Replace(LocaleDecimalSeparator(), SystemDecimalSeparator());
        }

        public static string ToXml(decimal value)
        {
            // Xml "decimal" is not culture dependent
            return Convert.ToString(value).Replace(LocaleDecimalSeparator(), SystemDecimalSeparator());
        }

        /// <summary>
        /// AwayFromZero rounds 2.345 to 2.35 and -2.345 to -2.35, unlike the banker's rounding that
        /// Math.Round uses by default.
        /// </summary>
        public static decimal Round(decimal value, int precision = 2)
        {
            return Math.Round(value, precision, MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// Divides by 1000 and rounds to whole units, e.g. 1500 gives 2 and 1499 gives 1; the cast
        /// to int overflows above int range.
        /// </summary>
        public static int ToIntKilo(decimal value)
        {
            return (int)Round(value / new decimal(1000), 0);
        }
        public static string FormatIntKilo(decimal value)
        {
            return ToIntKilo(value).Format();
        }

        public static string LocaleGroupSeparator()
        {
            // Read the culture's (local) group separator
            if (localeGroupSeparator == null)
            {
                localeGroupSeparator = CultureInfo.CurrentUICulture.NumberFormat.CurrencyGroupSeparator;
            }

            return localeGroupSeparator;
        }
        public static string NarrowNoBreakSpaceGroupSeparator()
        {
            // In French the space used as group separator in the culture (system) file for currency is not an ASCII space (chr 32) but a Narrow No-Break Space (http://unicode.org/charts/PDF/U2000.pdf)
            if (narrowNoBreakSpaceGroupSeparator == null)
            {
                // Character 8239 is U+202F, the narrow no-break space.
                narrowNoBreakSpaceGroupSeparator = Convert.ToChar(8239).ToString();
            }

            return narrowNoBreakSpaceGroupSeparator;
        }
        public static string SystemGroupSeparator()
        {
            // Plain ASCII space, accepted as group separator in every culture.
            return " ";
        }

        public static string LocaleDecimalSeparator()
        {
            // Read the culture's (local) decimal separator
            if (localDecimalSeparator == null)
            {
                localDecimalSeparator = CultureInfo.CurrentUICulture.NumberFormat.CurrencyDecimalSeparator;
            }

            return localDecimalSeparator;
        }
        public static string SystemDecimalSeparator()
        {
            return ".";
        }
    }
}
