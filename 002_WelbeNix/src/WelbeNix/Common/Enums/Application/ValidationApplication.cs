/*
 * Turns ValidationApplicationEnum values into labels and key/label GenericStringItem pairs, and
 * lists every member as such pairs after any sentinel entries the caller asks for.
 */
using GaldeZa.Constants;
using GaldeZa.Enums;
using GaldeZa.Models;

namespace WelbeNix.Common.Enums.Application
{
    public static class ValidationApplication
    {
        public static string ToString(ValidationApplicationEnum validationApplication)
        {
            switch (validationApplication)
            {
                case ValidationApplicationEnum.Totale:
                    return "Totale";

                case ValidationApplicationEnum.Partielle:
                    return "Partielle";

                case ValidationApplicationEnum.Aucune:
                    return "Aucune";

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Declared with this, so it can also be called as value.ToGenericStringItem(); the key is
        /// the byte value in decimal, e.g. a member numbered 2 gives key "2".
        /// </summary>
        public static GenericStringItem ToGenericStringItem(this ValidationApplicationEnum validationApplication)
        {
            return new GenericStringItem(((byte)validationApplication).ToString(), ToString(validationApplication));
        }

        public static List<GenericStringItem> ToListOfGenericStringItem(bool addAll = false, bool addEmpty = false, bool addNone = false)
        {
            List<GenericStringItem> genericStringItems = new List<GenericStringItem>();

            // Sentinels are added in the fixed order All, Empty, None, whatever combination of
            // flags is passed, and always ahead of the enum members.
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

            // Enum.GetValues returns members sorted by numeric value, so Totale, Partielle and
            // Aucune appear in that order only if their values rise in that order.
            foreach (ValidationApplicationEnum validationApplication in Enum.GetValues(typeof(ValidationApplicationEnum)))
            {
                genericStringItems.Add(ValidationApplication.ToGenericStringItem(validationApplication));
            }

            return genericStringItems;
        }
    }
}
