/*
 * Checks French identifiers and bank details: a SIRET by the Luhn checksum, a car registration by
 * its AB-123-CD shape, an IBAN by the mod-97 rule, and a RIB by recomputing its two-digit key.
 * Every method returns false for null or empty input, and for text of the wrong shape, before any
 * arithmetic, so the later int.Parse calls only see digits. Spaces are removed before the SIRET,
 * IBAN and RIB checks, so grouped input is accepted; the car registration must match exactly.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic;

namespace GaldeZa.Helpers
{
    using Constants = GaldeZa.Constants.Constants;

    /// <summary>
    /// Pour toutes les valeurs non valorisées => return false
    /// </summary>
    public static class ValidationVariousHelper
    {

        /// <summary>
        /// Vérifie chaque chiffre du SIRET avec l'algorithme de Luhn : https://fr.wikipedia.org/wiki/Algorithme_de_Luhn
        /// </summary>
        public static bool IsSiret(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

            value = value.Replace(" ", string.Empty);
            if (!Regex.IsMatch(value, "^[0-9]*$", RegexOptions.None, Constants.RegexTimeout))
            {
                return false;
            }
            if (value.Length != 14)
            {
                return false;
            }
            // The digits are read from the right, so index 0 is the last digit. Every odd index
            // (second, fourth and so on from the right) is doubled, with 9 subtracted when the
            // double exceeds 9, so 7 counts as 5 and 4 counts as 8. The number is valid when the
            // sum of all fourteen values is a multiple of 10.
            return value
                    .Reverse()
                    .Select(c => c - '0')
                    .Select((charValue, i) =>
                    {
                        if (i % 2 != 0)
                        {
                            if ((charValue *= 2) <= 9)
                            {
                                return charValue;
                            }
                            return charValue - 9;
                        }
                        return charValue;
                    })
                    .Sum() % 10 == 0;
        }

        /// <summary>
        /// https://fr.wikipedia.org/wiki/Plaque_d%27immatriculation_des_v%C3%A9hicules_en_France_(2009%E2%80%A6)#Format_applicable_depuis_le_15_mars_2009
        /// </summary>
        public static bool IsCarRegistration(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }
            // Strings.Len gives the string length, so only the nine-character AB-123-CD form is
            // accepted; the regex ignores case, so lowercase letters pass too.
            if (Strings.Len(value) != 9)
            {
                return false;
            }
            return Regex.Match(value, "^[A-Z]{2}[-][0-9]{3}[-][A-Z]{2}$", RegexOptions.IgnoreCase, Constants.RegexTimeout).Success;
        }

        /// <summary>
        /// https://fr.wikipedia.org/wiki/International_Bank_Account_Number
        /// </summary>
        public static bool IsIban(string value)
        {
            // code traduit du VB en C#  - http://www.developpez.net/forums/d1402692/c-cpp/c-sharp/conversion-vers-c/vb9-vers-c-controle-code-iban/
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

            value = value.ToUpper();
            value = value.Replace(" ", string.Empty);
            // After upper-casing and removing spaces, the IBAN must have 6 to 34 characters, all
            // letters or digits.
            if (value.Length == 0 || value.Length <= 5 || value.Length > 34)
            {
                return false;
            }

            if (!Regex.Match(value, "^[A-Z0-9]+$", RegexOptions.IgnoreCase, Constants.RegexTimeout).Success)
            {
                return false;
            }

            var IBANBIG = new System.Text.StringBuilder();
            // The first four characters, the country code and check digits, are moved to the end
            // before conversion.
            string IBANSWAPED = value.Substring(4, value.Length - 4) + value.Substring(0, 4);
            int letterOffset = 55;
            foreach (char c in IBANSWAPED)
            {
                // Letters become two-digit numbers by subtracting 55 from their code, so A gives
                // 10 and Z gives 35; digits are kept as they are.
                IBANBIG.Append(char.IsLetter(c) ? c - letterOffset : int.Parse(c.ToString()));
            }
            string IBANBIGS = IBANBIG.ToString();
            // The long digit string is too large for an int, so the remainder is carried one digit
            // at a time: for "1234" it goes 1, 12, 123 % 97 = 26, then 264 % 97 = 70. The IBAN is
            // valid only when the final remainder is 1.
            int mod97 = int.Parse(IBANBIGS.Substring(0, 1));
            for (int p = 1; p < IBANBIGS.Length; p++)
            {
                mod97 *= 10;
                mod97 += int.Parse(IBANBIGS.Substring(p, 1));
                mod97 %= 97;
            }
            return mod97 == 1;
        }

        /// <summary>
        /// Effectue une validation du RIB suivant l'algo ci-dessous
        /// </summary>
        public static bool IsRib(string codeBanque, string codeGuichet, string numCompte, string cle)
        {
            if (string.IsNullOrEmpty(codeBanque) || string.IsNullOrEmpty(codeGuichet) || string.IsNullOrEmpty(numCompte) || string.IsNullOrEmpty(cle))
            {
                return false;
            }

            // Enlever les espaces
            codeBanque = codeBanque.Replace(" ", string.Empty);
            codeGuichet = codeGuichet.Replace(" ", string.Empty);
            numCompte = numCompte.Replace(" ", string.Empty);
            cle = cle.Replace(" ", string.Empty);

            if (!Regex.Match(codeBanque, "^[0-9]+$", RegexOptions.IgnoreCase, Constants.RegexTimeout).Success)
            {
                return false;
            }
            if (!Regex.Match(codeGuichet, "^[0-9]+$", RegexOptions.IgnoreCase, Constants.RegexTimeout).Success)
            {
                return false;
            }
            if (!Regex.Match(numCompte, "^[A-Z0-9]+$", RegexOptions.IgnoreCase, Constants.RegexTimeout).Success)
            {
                return false;
            }
            if (!Regex.Match(cle, "^[0-9]+$", RegexOptions.IgnoreCase, Constants.RegexTimeout).Success)
            {
                return false;
            }

            // The length checks follow the format checks: the bank and branch codes have 5 digits,
            // the account has 11 letters or digits, and the key has 2 digits.
            if (codeBanque.Length != 5)
            {
                return false;
            }
            if (codeGuichet.Length != 5)
            {
                return false;
            }
            if (numCompte.Length != 11)
            {
                return false;
            }
            if (cle.Length != 2)
            {
                return false;
            }

            //Conversion du numéro de RIB en chiffre
            var numeroRibAsInt = new System.Text.StringBuilder();
            string numCompteUpper = numCompte.ToUpper();
            foreach (char c in numCompteUpper)
            {
                if (char.IsDigit(c))
                {
                    numeroRibAsInt.Append(c);
                }
                else if (c >= 'A' && c <= 'I')
                {
                    numeroRibAsInt.Append((char)(c - 65 + 49)); //Ajout de 49 pour revenir au bon point de comparaison , le décalage s'effectue à partir de A (65) 
                }
                else if (c >= 'J' && c <= 'R')
                {
                    numeroRibAsInt.Append((char)(c - 74 + 49)); //Ajout de 49 pour revenir au bon point de comparaison , le décalage s'effectue à partir de J (74) 
                }
                else if (c >= 'S' && c <= 'Z')
                {
                    numeroRibAsInt.Append((char)(c - 83 + 50)); //Ajout de 50 pour revenir au bon point de comparaison , le décalage s'effectue à partir de S (83) 
                }
            }

            numCompte = numeroRibAsInt.ToString();

            //Découpage de la chaine "numero de compte" en 2 pour séparer les informations ##
            string compte1 = numCompte.Substring(0, 6);
            // compte1 holds digits 0 to 5 and compte2 digits 6 to 10 of the converted account
            // number.
            string compte2 = numCompte.Substring(6, 5);

            // Calcul de la bonne clé du RIB
            int clé2 = 97 - ((89 * int.Parse(codeBanque) + 15 * int.Parse(codeGuichet) +
                    76 * int.Parse(compte1) + 3 * int.Parse(compte2)) % 97);

            // The expected key is 97 minus the weighted sum modulo 97, so it lies between 1 and
            // 97; a remainder of 0 asks for key 97. The given key must equal it exactly after
            // parsing.
            return int.Parse(cle) == clé2;
        }
    }
}
