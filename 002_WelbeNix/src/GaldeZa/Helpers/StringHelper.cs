/*
 * Collects static string utilities: display formatting (codes with labels, capitalisation, French
 * plurals, phone numbers, SIRET, web sites, e-mails), escaping text for JavaScript string
 * literals, parsing separated integer lists and measuring edit distance. Each method works on its
 * arguments alone and keeps no shared state. Most methods turn a null or empty input into an empty
 * string rather than throwing. The regex-based methods all pass the shared
 * Constants.Constants.RegexTimeout as their match time limit. FormatWebSite, FormatEmail and
 * FormatSiret change their input only when ValidationWebHelper or ValidationVariousHelper accepts
 * it, so those rules decide what they return.
 */
using GaldeZa.Constants;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace GaldeZa.Helpers
{
    public static class StringHelper
    {
        /// <summary>
        /// Formatte les codes xxx : dddddd ==> "xxx - dddddd"
        /// </summary>
        public static string FormatCode(this string code, string text, string separator = " - ")
        {
            // Whitespace-only parts count as missing, so the separator only appears between two
            // real parts: ("A1", "Pump") gives "A1 - Pump", (" ", "Pump") gives "Pump", and two
            // blank parts give an empty string. It is an extension on code, so
            // code.FormatCode(text) works too.
            if (string.IsNullOrWhiteSpace(code) && string.IsNullOrWhiteSpace(text))
            {
                return string.Empty;
            }
            else if (string.IsNullOrWhiteSpace(code))
            {
                return text;
            }
            else if (string.IsNullOrWhiteSpace(text))
            {
                return code;
            }
            return code + separator + text;
        }

        /// <summary>
        /// Formatte les codes xxx : dddddd yyyyy ==> "xxx - dddddd (yyyyy)"
        /// </summary>
        public static string FormatCodeWithComplement(string code, string text, string complement, string separator = " - ", string complementPrefix = " (", string complementSuffix = ")")
        {
            // The code/text part is built first with the same rules, and the complement is wrapped
            // only when both sides have content: ("A1", "Pump", "spare") gives "A1 - Pump
            // (spare)", while a blank code and text give "spare" alone, without prefix or suffix.
            var result = FormatCode(code, text, separator);
            if (string.IsNullOrWhiteSpace(result) && string.IsNullOrWhiteSpace(complement))
            {
                return string.Empty;
            }
            else if (string.IsNullOrWhiteSpace(complement))
            {
                return result;
            }
            else if (string.IsNullOrWhiteSpace(result))
            {
                return complement;
            }
            return result + complementPrefix + complement + complementSuffix;
        }

        /// <summary>
        /// Convertit la première lettre de chaque mot en majuscule
        /// </summary>
        public static string Capitalize(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            // The string is walked one character at a time. The first character, and any character
            // that follows a space or a hyphen, is upper-cased; every other character is
            // lower-cased, so "jean-PIERRE dupont" becomes "Jean-Pierre Dupont". Other separators,
            // such as an apostrophe or a tab, start no new word, and casing follows the current
            // culture.
            StringBuilder retour = new StringBuilder();
            for (int i = 0; i < value.Length; i++)
            {
                if (i == 0)
                {
                    retour.Append(value.Substring(i, 1).ToUpper());
                }
                else
                {
                    string previous = value.Substring(i - 1, 1);
                    if (previous.Equals(" ") || previous.Equals("-"))
                    {
                        retour.Append(value.Substring(i, 1).ToUpper());
                    }
                    else
                    {
                        retour.Append(value.Substring(i, 1).ToLower());
                    }
                }
            }
            return retour.ToString();
        }

        /// <summary>
        /// Convertit la première lettre de la première en majuscule
        /// </summary>
        public static string QuickCapitalize(string value, bool setToLowerCase)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            if (value.Length == 1)
            {
                return value.Substring(0, 1).ToUpper();
            }
            // The rest of the string is lower-cased only when setToLowerCase is true: "hELLO"
            // gives "HELLO" with false and "Hello" with true.
            if (setToLowerCase)
            {
                return value.Substring(0, 1).ToUpper() + value.Substring(1).ToLower();
            }
            return value.Substring(0, 1).ToUpper() + value.Substring(1);
        }

        /// <summary>
        /// Effectue un search and replace en conservant la casse (Majuscule/minuscule) de la chaine d'origine
        /// </summary>
        public static string ReplaceInvariant(string value, string search, string replace)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            // search is used as a regular expression, not as literal text, so characters such as
            // '.' or '(' keep their regex meaning and replace may use $1-style group references.
            // Matching ignores case, and the replacement text is inserted as written.
            return Regex.Replace(value, search, replace, RegexOptions.IgnoreCase, Constants.Constants.RegexTimeout);
        }

        /// <summary>
        /// Formatte pour le javascript en échappant les caractères nécessaires
        /// </summary>
        public static string ToJs(string value, string escapeCharacter = "'", bool isMultiLine = false)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            // Existing backslash escapes of the quote are undone first, repeatedly, so text that
            // was already escaped is not escaped twice: \' becomes ' before the steps below.
            while (value.Contains("\\" + escapeCharacter))
            {
                value = value.Replace("\\" + escapeCharacter, escapeCharacter);
            }
            // Backslashes are doubled before the quote is escaped; in the other order, the
            // backslashes added in front of each quote would be doubled too.
            value = value.Replace("\\", "\\\\");
            if (isMultiLine)
            {
                value = value.Replace("\r", string.Empty);
                // In multi-line mode carriage returns are dropped and each line feed becomes the
                // two characters \n, so CRLF text yields one \n per line.
                value = value.Replace("\n", "\\n");
            }

            // Traced with the default quote: it's \'ok first becomes it's 'ok, then ends as it\'s
            // \'ok.
            return value.Replace(escapeCharacter, "\\" + escapeCharacter);
        }

        /// <summary>
        /// Parse une liste d'Int32 séparés par des caractères
        /// </summary>

        public static List<int> ToListOfInt32Exact(string value, string separator = ",")
        {
            // Only the first character of separator is used, so ", " splits on the comma alone,
            // and separator must not be empty; value must not be null. Entries for which
            // IsInt32Exact(true) is false are dropped, so the result can be shorter than the
            // number of parts and keeps their order.
            List<string> values = new List<string>(value.Split(separator[0]));
            List<int> retour = new List<int>();
            for (int i = 0; i < values.Count; i++)
            {
                if (values[i].IsInt32Exact(true))
                {
                    retour.Add(values[i].ToInt32Exact(true));
                }
            }
            return retour;
        }

        /// <summary>
        /// Parse une liste d'Int64 séparés par des caractères
        /// </summary>
        public static List<long> ToListOfInt64Exact(string value, string separator = ",")
        {
            // Same splitting rules as ToListOfInt32Exact: only separator[0] is used and value must
            // not be null.
            List<string> values = new List<string>(value.Split(separator[0]));
            List<long> retour = new List<long>();
            for (int i = 0; i < values.Count; i++)
            {
                // Entries that are not exact Int64 values are skipped silently.
                if (values[i].IsInt64Exact(true))
                {
                    retour.Add(values[i].ToInt64Exact(true));
                }
            }
            return retour;
        }

        /// <summary>
        /// Met une chaine au pluriel en se basant sur la règle des noms communs français
        /// </summary>
        public static string Plural(string value, int number)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            else if (number < 2 && number > -2)
            {
                // Counts from -1 to 1 keep the singular, so Plural("cheval", 1) is "cheval", while
                // a count of 2 or more, or -2 or less, goes on to the ending rules below.
                return value;
            }

            // ail
            if (value.EndsWith("ail", StringComparison.CurrentCultureIgnoreCase))
            {
                // Only the listed -ail words take -aux. Any other -ail word leaves this branch
                // without a return and gets the usual s, so "rail" gives "rails". Exception words
                // are matched ignoring case but returned in lower case, so "Travail" gives
                // "travaux".
                if (value.Equals("bail", StringComparison.CurrentCultureIgnoreCase))
                {
                    return "baux";
                }
                else if (value.Equals("corail", StringComparison.CurrentCultureIgnoreCase))
                {
                    return "coraux";
                }
                else if (value.Equals("soupirail", StringComparison.CurrentCultureIgnoreCase))
                {
                    return "soupiraux";
                }
                else if (value.Equals("travail", StringComparison.CurrentCultureIgnoreCase))
                {
                    return "travaux";
                }
                else if (value.Equals("vantail", StringComparison.CurrentCultureIgnoreCase))
                {
                    return "vantaux";
                }
                else if (value.Equals("vitrail", StringComparison.CurrentCultureIgnoreCase))
                {
                    return "vitraux";
                }
            }
            // ou
            else if (value.EndsWith("ou", StringComparison.CurrentCultureIgnoreCase))
            {
                // Likewise only the listed -ou words take x; "trou" falls through to "trous".
                if (value.Equals("bijou", StringComparison.CurrentCultureIgnoreCase))
                {
                    return "bijoux";
                }
                else if (value.Equals("caillou", StringComparison.CurrentCultureIgnoreCase))
                {
                    return "cailloux";
                }
                else if (value.Equals("chou", StringComparison.CurrentCultureIgnoreCase))
                {
                    return "choux";
                }
                else if (value.Equals("genou", StringComparison.CurrentCultureIgnoreCase))
                {
                    return "genoux";
                }
                else if (value.Equals("hibou", StringComparison.CurrentCultureIgnoreCase))
                {
                    return "hiboux";
                }
                else if (value.Equals("joujou", StringComparison.CurrentCultureIgnoreCase))
                {
                    return "joujoux";
                }
                else if (value.Equals("pou", StringComparison.CurrentCultureIgnoreCase))
                {
                    return "poux";
                }
            }
            // al
            else if (value.EndsWith("al", StringComparison.CurrentCultureIgnoreCase))
            {
                if (value.Equals("aval", StringComparison.CurrentCultureIgnoreCase))
                {
                    return "avals";
                }
                else if (value.Equals("bal", StringComparison.CurrentCultureIgnoreCase))
                {
                    return "bals";
                }
                else if (value.Equals("cal", StringComparison.CurrentCultureIgnoreCase))
                {
                    return "cals";
                }
                else if (value.Equals("carnaval", StringComparison.CurrentCultureIgnoreCase))
                {
                    return "carnavals";
                }
                else if (value.Equals("cérémonial", StringComparison.CurrentCultureIgnoreCase))
                {
                    return "cérémonials";
                }
                else if (value.Equals("chacal", StringComparison.CurrentCultureIgnoreCase))
                {
                    return "chacals";
                }
                else if (value.Equals("choral", StringComparison.CurrentCultureIgnoreCase))
                {
                    return "chorals";
                }
                else if (value.Equals("festival", StringComparison.CurrentCultureIgnoreCase))
                {
                    return "festivals";
                }
                else if (value.Equals("régal", StringComparison.CurrentCultureIgnoreCase))
                {
                    return "régals";
                }
                else if (value.Equals("récital", StringComparison.CurrentCultureIgnoreCase))
                {
                    return "récitals";
                }
                // Any -al word not listed above drops its last two letters and adds "aux":
                // "cheval" gives "chevaux", while listed words such as "festival" only add s.
                return value.Substring(0, value.Length - 2) + "aux";
            }
            // au & eau & eu 
            else if (value.EndsWith("au", StringComparison.CurrentCultureIgnoreCase) ||
                value.EndsWith("eau", StringComparison.CurrentCultureIgnoreCase) || value.EndsWith("eu", StringComparison.CurrentCultureIgnoreCase))
            {
                if (value.Equals("landau", StringComparison.CurrentCultureIgnoreCase))
                {
                    return "landaus";
                }
                else if (value.Equals("sarrau", StringComparison.CurrentCultureIgnoreCase))
                {
                    return "sarraus";
                }
                else if (value.Equals("bleu", StringComparison.CurrentCultureIgnoreCase))
                {
                    return "bleus";
                }
                else if (value.Equals("pneu", StringComparison.CurrentCultureIgnoreCase))
                {
                    return "pneus";
                }
                // Words ending in -au, -eau or -eu, apart from the four listed, take x: "bateau"
                // gives "bateaux" and "jeu" gives "jeux".
                return value + "x";
            }
            // s
            else if (value.EndsWith("s", StringComparison.CurrentCultureIgnoreCase))
            {
                // A word already ending in s is returned unchanged; any word that reaches the end
                // takes s.
                return value;
            }

            // usuel
            return value + "s";
        }

        /// <summary>
        /// Formatte en CamelCase (première lettre en minuscule)
        /// </summary>
        public static string ToCamelCase(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            // Only the first character is lower-cased and the rest is kept: "CustomerName" gives
            // "customerName".
            return value.Substring(0, 1).ToLower() + value.Substring(1);
        }

        /// <summary>
        /// Formatte un numéro de téléphone (pas de formatage à l'international)
        /// </summary>
        public static string FormatPhoneNumber(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            if (value.Length < 2)
            {
                return value;
            }
            // Numbers starting with + or 00 are treated as international and left alone; the
            // length check above keeps Substring(0, 2) in range.
            if (value.Substring(0, 1) == "+" || value.Substring(0, 2) == "00")
            {
                return value;
            }

            // Every non-digit is stripped, and only a result of exactly ten digits is regrouped in
            // pairs, so "01.23.45.67.89" gives "01 23 45 67 89". Any other digit count returns the
            // original text.
            string inputAsNumber = Regex.Replace(value, "[^0-9]", string.Empty, RegexOptions.None, Constants.Constants.RegexTimeout);
            if (inputAsNumber.Length == 10)
            {
                return Regex.Replace(inputAsNumber, "(\\d{2})(\\d{2})(\\d{2})(\\d{2})(\\d{2})", "$1 $2 $3 $4 $5", RegexOptions.None, Constants.Constants.RegexTimeout);
            }
            return value;
        }

        /// <summary>
        /// Formatte un site web si le protocole n'est pas défini.
        /// </summary>
        public static string FormatWebSite(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return string.Empty;
            }
            if (ValidationWebHelper.IsHttp(value, true))
            {
                return value;
            }
            return "https://" + value;
        }

        /// <summary>
        /// Formate un courriel s'il est valide.
        /// </summary>
        public static string FormatEmail(string value)
        {
            // A value that passes IsValidMail is run through RemoveAccent and lower-cased;
            // anything else, null included, is returned exactly as received.
            if (ValidationWebHelper.IsValidMail(value))
            {
                return value.RemoveAccent().ToLower();
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Formatte un siret suivant l'option
        /// </summary>
        /// <param name="value">123456789123456 ==> 123 456 789 123456</param>
        /// <param name="removeWhiteSpace">true pour 123456789123456</param>
        public static string FormatSiret(string value, bool removeWhiteSpace = false)
        {
            // IsSiret strips spaces and requires 14 digits that pass the Luhn check, so any other
            // input is returned untouched. Valid digits are grouped 3-3-3-5, as in "123 456 789
            // 12345", or returned as one run of digits when removeWhiteSpace is true.
            if (!ValidationVariousHelper.IsSiret(value))
            {
                return value;
            }
            string inputAsNumber = Regex.Replace(value, "[^0-9]", string.Empty, RegexOptions.None, Constants.Constants.RegexTimeout);
            if (inputAsNumber.Length == 14)
            {
                if (!removeWhiteSpace)
                {
                    return Regex.Replace(inputAsNumber, "(\\d{3})(\\d{3})(\\d{3})(\\d{5})", "$1 $2 $3 $4", RegexOptions.None, Constants.Constants.RegexTimeout);
                }
                return inputAsNumber;
            }

            return value;
        }

        /// <summary>
        /// Retrouve les 'x' premiers caractères d'une chaine
        /// </summary>
        public static string Left(string value, int maxLength)
        {
            // Null and empty values are returned as they are. For a non-empty value, a negative
            // maxLength makes Substring throw ArgumentOutOfRangeException.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            else if (value.Length <= maxLength)
            {
                return value;
            }
            return value.Substring(0, maxLength);
        }

        /// <summary>
        /// Calcule la distance de Levenshein : compare 'searchTerm' avec 'userTerm'
        /// https://fr.wikipedia.org/wiki/Distance_de_Levenshtein
        /// </summary>
        public static int LevenshteinDistance(string searchTerm, string userTerm)
        {
            int stringSearchLength = searchTerm.Length;
            int stringUserLength = userTerm.Length;
            // distance[i, j] holds the edit distance between the first i characters of searchTerm
            // and the first j characters of userTerm. Both arguments must be non-null, because
            // their lengths are read first.
            int[,] distance = new int[stringSearchLength + 1 + 1, stringUserLength + 1 + 1];
            // An empty term needs as many insertions as the other term has characters.
            if (stringSearchLength == 0)
            {
                return stringUserLength;
            }

            if (stringUserLength == 0)
            {
                return stringSearchLength;
            }

            // Row 0 and column 0 hold the cost of building a prefix from nothing: i deletions or j
            // insertions.
            int searchIndex = 0;
            while (searchIndex <= stringSearchLength)
            {
                distance[searchIndex, 0] = searchIndex;
                searchIndex += 1;
            }

            int userIndex = 0;
            while (userIndex <= stringUserLength)
            {
                distance[0, userIndex] = userIndex;
                userIndex += 1;
            }

            int i = 1;
            while (i <= stringSearchLength)
            {
                int j = 1;
                while (j <= stringUserLength)
                {
                    int cost;
                    // Characters are compared exactly, so a difference in case counts as a
                    // substitution.
                    if (userTerm[j - 1] == searchTerm[i - 1])
                    {
                        cost = 0;
                    }
                    else
                    {
                        cost = 1;
                    }
                    // Each cell takes the cheapest of a deletion, an insertion, or a
                    // match/substitution from the diagonal; "chat" against "chats" ends at 1, and
                    // "kitten" against "sitting" at 3.
                    distance[i, j] = Math.Min(Math.Min(distance[i - 1, j] + 1, distance[i, j - 1] + 1), distance[i - 1, j - 1] + cost);
                    j += 1;
                }
                i += 1;
            }
            return distance[stringSearchLength, stringUserLength];
        }

        public static string[] SplitIntoLines(string value)
        {
            // "\r\n" comes first in the separator list, so a Windows line break counts as one
            // break rather than two. StringSplitOptions.None keeps empty lines, so "a\n\nb" gives
            // three entries; a null value throws.
            return value.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
        }

        public static string LineFeedToBr(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            // Only line feeds are replaced, so a CRLF pair keeps its carriage return in front of
            // the <br />.
            return value.Replace("\n", "<br />");
        }
    }
}
