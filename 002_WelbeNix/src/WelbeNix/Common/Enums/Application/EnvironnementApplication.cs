/*
 * Converts EnvironnementApplicationEnum values into labels and into GenericStringItem pairs made
 * of a numeric key and a label. It also builds a list of one such pair per enum member, optionally
 * preceded by All, Empty and None sentinel items.
 */
using GaldeZa.Constants;
using GaldeZa.Enums;
using GaldeZa.Models;

namespace WelbeNix.Common.Enums.Application
{
    public static class EnvironnementApplication
    {
        public static string ToString(EnvironnementApplicationEnum environnementApplication)
        {
            // Only Production and Test have labels; any other value, such as an integer cast to
            // the enum that matches no member, gets string.Empty.
            switch (environnementApplication)
            {
                case EnvironnementApplicationEnum.Production:
                    return "Production";

                case EnvironnementApplicationEnum.Test:
                    return "Test";

                default:
                    return string.Empty;
            }
        }

        public static GenericStringItem ToGenericStringItem(EnvironnementApplicationEnum environnementApplication)
        {
            // The key is the value cast to byte and written in decimal, while the text comes from
            // ToString, so an unlabelled value still gets an item, with empty text.
            return new GenericStringItem(((byte)environnementApplication).ToString(), ToString(environnementApplication));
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

            foreach (EnvironnementApplicationEnum environnementApplication in Enum.GetValues(typeof(EnvironnementApplicationEnum)))
            {
                genericStringItems.Add(EnvironnementApplication.ToGenericStringItem(environnementApplication));
            }

            return genericStringItems;
        }
    }
}
