/*
 * Describes each PredefinedColorEnum member in three ways: a display label, an HTML hex colour
 * code from ToHtml, and a second code from ToForegroundHtml that is always one of just two
 * literals. FromHtml inverts ToHtml by exact string match and falls back to Blanc0 when nothing
 * matches. ToGenericStringItem and ToListOfGenericStringItem reuse the label to build key/text
 * pairs keyed by the member's byte value. The three switches and FromHtml cover the same 70 cases
 * in the same order, so a new member needs an entry in each of them to be labelled, coloured and
 * parsed back. All methods are static and share no state, so they can be called in any order.
 */
using GaldeZa.Constants;
using GaldeZa.Enums;
using GaldeZa.Models;

namespace WelbeNix.Common.Enums.PredefinedColor
{
    public static class PredefinedColor
    {
        /// <summary>
        /// Returns a fixed label per member. An unmatched value, such as an integer cast to the
        /// enum outside the 70 cases, returns string.Empty, and ToGenericStringItem then shows that
        /// empty label as the item text.
        /// </summary>
        public static string ToString(PredefinedColorEnum predefinedColor)
        {
            switch (predefinedColor)
            {
                // The ten Standard members come first in every switch of this class; their labels
                // put the part after Standard first and the word standard after it, e.g.
                // StandardBleu3 gives "Bleu standard 3".
                case PredefinedColorEnum.StandardRouge1:
                    return "Rouge standard 1";

                case PredefinedColorEnum.StandardRouge2:
                    return "Rouge standard 2";

                case PredefinedColorEnum.StandardJaune1:
                    return "Jaune standard 1";

                case PredefinedColorEnum.StandardJaune2:
                    return "Jaune standard 2";

                case PredefinedColorEnum.StandardVert1:
                    return "Vert standard 1";

                case PredefinedColorEnum.StandardVert2:
                    return "Vert standard 2";

                case PredefinedColorEnum.StandardBleu1:
                    return "Bleu standard 1";

                case PredefinedColorEnum.StandardBleu2:
                    return "Bleu standard 2";

                case PredefinedColorEnum.StandardBleu3:
                    return "Bleu standard 3";

                case PredefinedColorEnum.StandardViolet:
                    return "Violet standard ";

                // From here the members form six groups of ten, numbered 0 to 5. Each group lists
                // Blanc, Noir, GrisLight, GrisDark, Bleu, Vert, Orange, Gris, Jaune and OrangeDark
                // in that order, and each label ends with its group number.
                case PredefinedColorEnum.Blanc0:
                    return "Blanc 0";

                case PredefinedColorEnum.Noir0:
                    return "Noir 0";

                // GrisLight0 and GrisDark0 keep the joined name in their labels, while the later
                // groups split it, as in "Gris Light 1", so the labels cannot be built from member
                // names by one rule.
                case PredefinedColorEnum.GrisLight0:
                    return "GrisLight 0";

                case PredefinedColorEnum.GrisDark0:
                    return "GrisDark 0";

                case PredefinedColorEnum.Bleu0:
                    return "Bleu 0";

                case PredefinedColorEnum.Vert0:
                    return "Vert 0";

                case PredefinedColorEnum.Orange0:
                    return "Orange 0";

                case PredefinedColorEnum.Gris0:
                    return "Gris 0";

                case PredefinedColorEnum.Jaune0:
                    return "Jaune 0";

                case PredefinedColorEnum.OrangeDark0:
                    return "Orange Dark 0";

                // Group 1 opens the blocks whose labels all separate the two-part names, e.g.
                // GrisDark1 gives "Gris Dark 1".
                case PredefinedColorEnum.Blanc1:
                    return "Blanc 1";

                case PredefinedColorEnum.Noir1:
                    return "Noir 1";

                case PredefinedColorEnum.GrisLight1:
                    return "Gris Light 1";

                case PredefinedColorEnum.GrisDark1:
                    return "Gris Dark 1";

                case PredefinedColorEnum.Bleu1:
                    return "Bleu 1";

                case PredefinedColorEnum.Vert1:
                    return "Vert 1";

                case PredefinedColorEnum.Orange1:
                    return "Orange 1";

                case PredefinedColorEnum.Gris1:
                    return "Gris 1";

                case PredefinedColorEnum.Jaune1:
                    return "Jaune 1";

                case PredefinedColorEnum.OrangeDark1:
                    return "Orange Dark 1";

                case PredefinedColorEnum.Blanc2:
                    return "Blanc 2";

                case PredefinedColorEnum.Noir2:
                    return "Noir 2";

                case PredefinedColorEnum.GrisLight2:
                    return "Gris Light 2";

                case PredefinedColorEnum.GrisDark2:
                    return "Gris Dark 2";

                case PredefinedColorEnum.Bleu2:
                    return "Bleu 2";

                case PredefinedColorEnum.Vert2:
                    return "Vert 2";

                case PredefinedColorEnum.Orange2:
                    return "Orange 2";

                case PredefinedColorEnum.Gris2:
                    return "Gris 2";

                case PredefinedColorEnum.Jaune2:
                    return "Jaune 2";

                case PredefinedColorEnum.OrangeDark2:
                    return "Orange Dark 2";

                case PredefinedColorEnum.Blanc3:
                    return "Blanc 3";

                case PredefinedColorEnum.Noir3:
                    return "Noir 3";

                case PredefinedColorEnum.GrisLight3:
                    return "Gris Light 3";

                case PredefinedColorEnum.GrisDark3:
                    return "Gris Dark 3";

                case PredefinedColorEnum.Bleu3:
                    return "Bleu 3";

                case PredefinedColorEnum.Vert3:
                    return "Vert 3";

                case PredefinedColorEnum.Orange3:
                    return "Orange 3";

                case PredefinedColorEnum.Gris3:
                    return "Gris 3";

                case PredefinedColorEnum.Jaune3:
                    return "Jaune 3";

                case PredefinedColorEnum.OrangeDark3:
                    return "Orange Dark 3";

                case PredefinedColorEnum.Blanc4:
                    return "Blanc 4";

                case PredefinedColorEnum.Noir4:
                    return "Noir 4";

                case PredefinedColorEnum.GrisLight4:
                    return "Gris Light 4";

                case PredefinedColorEnum.GrisDark4:
                    return "Gris Dark 4";

                case PredefinedColorEnum.Bleu4:
                    return "Bleu 4";

                case PredefinedColorEnum.Vert4:
                    return "Vert 4";

                case PredefinedColorEnum.Orange4:
                    return "Orange 4";

                case PredefinedColorEnum.Gris4:
                    return "Gris 4";

                case PredefinedColorEnum.Jaune4:
                    return "Jaune 4";

                case PredefinedColorEnum.OrangeDark4:
                    return "Orange Dark 4";

                // Group 5 closes the numbered part; OrangeDark5 is the last labelled member, and
                // the default after it catches every other value.
                case PredefinedColorEnum.Blanc5:
                    return "Blanc 5";

                case PredefinedColorEnum.Noir5:
                    return "Noir 5";

                case PredefinedColorEnum.GrisLight5:
                    return "Gris Light 5";

                case PredefinedColorEnum.GrisDark5:
                    return "Gris Dark 5";

                case PredefinedColorEnum.Bleu5:
                    return "Bleu 5";

                case PredefinedColorEnum.Vert5:
                    return "Vert 5";

                case PredefinedColorEnum.Orange5:
                    return "Orange 5";

                case PredefinedColorEnum.Gris5:
                    return "Gris 5";

                case PredefinedColorEnum.Jaune5:
                    return "Jaune 5";

                case PredefinedColorEnum.OrangeDark5:
                    return "Orange Dark 5";

                // Reached for any value without a case, including an enum member that has no label
                // here yet; ToListOfGenericStringItem would then list that member with empty text.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Declared as an extension, so it can be called as color.ToHtml(). It returns a lowercase
        /// code, a # followed by six hex digits, for each member. FromHtml holds the same pairs
        /// reversed, so FromHtml(x.ToHtml()) returns x for each of the 70 cases.
        /// </summary>
        public static string ToHtml(this PredefinedColorEnum predefinedColor)
        {
            switch (predefinedColor)
            {
                // Cases follow the same order as ToString and FromHtml, which makes it possible to
                // check side by side that each member has a code in both directions.
                case PredefinedColorEnum.StandardRouge1:
                    return "#c00000";

                case PredefinedColorEnum.StandardRouge2:
                    return "#ff0000";

                case PredefinedColorEnum.StandardJaune1:
                    return "#ffc000";

                case PredefinedColorEnum.StandardJaune2:
                    return "#ffff00";

                case PredefinedColorEnum.StandardVert1:
                    return "#92d050";

                case PredefinedColorEnum.StandardVert2:
                    return "#00b050";

                case PredefinedColorEnum.StandardBleu1:
                    return "#00b0f0";

                case PredefinedColorEnum.StandardBleu2:
                    return "#0070c0";

                case PredefinedColorEnum.StandardBleu3:
                    return "#002060";

                case PredefinedColorEnum.StandardViolet:
                    return "#7030a0";

                // Every code is a literal chosen per member and none is computed from another, so
                // changing a code here also needs the same change in the matching FromHtml case,
                // or the round trip breaks.
                case PredefinedColorEnum.Blanc0:
                    return "#ffffff";

                case PredefinedColorEnum.Noir0:
                    return "#000000";

                case PredefinedColorEnum.GrisLight0:
                    return "#dddddd";

                case PredefinedColorEnum.GrisDark0:
                    return "#5e5e5e";

                case PredefinedColorEnum.Bleu0:
                    return "#418ab3";

                case PredefinedColorEnum.Vert0:
                    return "#a6b727";

                case PredefinedColorEnum.Orange0:
                    return "#f69200";

                case PredefinedColorEnum.Gris0:
                    return "#838383";

                case PredefinedColorEnum.Jaune0:
                    return "#fec306";

                case PredefinedColorEnum.OrangeDark0:
                    return "#df5327";

                // Group 1 codes start here; as in every group, the Blanc member opens the block of
                // ten and OrangeDark closes it.
                case PredefinedColorEnum.Blanc1:
                    return "#f2f2f2";

                case PredefinedColorEnum.Noir1:
                    return "#7f7f7f";

                case PredefinedColorEnum.GrisLight1:
                    return "#c6c6c6";

                case PredefinedColorEnum.GrisDark1:
                    return "#dedede";

                case PredefinedColorEnum.Bleu1:
                    return "#d7e7f0";

                case PredefinedColorEnum.Vert1:
                    return "#f0f4cf";

                case PredefinedColorEnum.Orange1:
                    return "#fee9ca";

                case PredefinedColorEnum.Gris1:
                    return "#e6e6e6";

                case PredefinedColorEnum.Jaune1:
                    return "#fef3cd";

                case PredefinedColorEnum.OrangeDark1:
                    return "#f8dcd3";

                case PredefinedColorEnum.Blanc2:
                    return "#d8d8d8";

                case PredefinedColorEnum.Noir2:
                    return "#595959";

                case PredefinedColorEnum.GrisLight2:
                    return "#a5a5a5";

                case PredefinedColorEnum.GrisDark2:
                    return "#bebebe";

                case PredefinedColorEnum.Bleu2:
                    return "#b0d0e2";

                case PredefinedColorEnum.Vert2:
                    return "#e1eaa0";

                case PredefinedColorEnum.Orange2:
                    return "#ffd495";

                case PredefinedColorEnum.Gris2:
                    return "#cdcdcd";

                case PredefinedColorEnum.Jaune2:
                    return "#fee79b";

                case PredefinedColorEnum.OrangeDark2:
                    return "#f2baa8";

                case PredefinedColorEnum.Blanc3:
                    return "#bfbfbf";

                case PredefinedColorEnum.Noir3:
                    return "#3f3f3f";

                case PredefinedColorEnum.GrisLight3:
                    return "#6e6e6e";

                case PredefinedColorEnum.GrisDark3:
                    return "#9e9e9e";

                case PredefinedColorEnum.Bleu3:
                    return "#89b9d4";

                case PredefinedColorEnum.Vert3:
                    return "#d3e070";

                case PredefinedColorEnum.Orange3:
                    return "#ffbe60";

                case PredefinedColorEnum.Gris3:
                    return "#b4b4b4";

                case PredefinedColorEnum.Jaune3:
                    return "#fedb69";

                case PredefinedColorEnum.OrangeDark3:
                    return "#eb977d";

                // Blanc4's code differs from GrisLight2's only in the last digit, just as Blanc5's
                // differs from Noir1's. The codes must stay distinct: FromHtml switches on them, a
                // string switch rejects duplicate case labels at compile time, and each code can
                // lead back to only one member.
                case PredefinedColorEnum.Blanc4:
                    return "#a5a5a6";

                case PredefinedColorEnum.Noir4:
                    return "#262626";

                case PredefinedColorEnum.GrisLight4:
                    return "#373737";

                case PredefinedColorEnum.GrisDark4:
                    return "#464646";

                case PredefinedColorEnum.Bleu4:
                    return "#306786";

                case PredefinedColorEnum.Vert4:
                    return "#7c891d";

                case PredefinedColorEnum.Orange4:
                    return "#b86d00";

                case PredefinedColorEnum.Gris4:
                    return "#626262";

                case PredefinedColorEnum.Jaune4:
                    return "#c29400";

                case PredefinedColorEnum.OrangeDark4:
                    return "#ab3c19";

                case PredefinedColorEnum.Blanc5:
                    return "#7f7f7d";

                case PredefinedColorEnum.Noir5:
                    return "#0c0c0c";

                case PredefinedColorEnum.GrisLight5:
                    return "#161616";

                case PredefinedColorEnum.GrisDark5:
                    return "#2f2f2f";

                case PredefinedColorEnum.Bleu5:
                    return "#204559";

                case PredefinedColorEnum.Vert5:
                    return "#535b13";

                case PredefinedColorEnum.Orange5:
                    return "#7b4900";

                case PredefinedColorEnum.Gris5:
                    return "#414141";

                case PredefinedColorEnum.Jaune5:
                    return "#816200";

                case PredefinedColorEnum.OrangeDark5:
                    return "#722810";

                // Values without a case return string.Empty; passing that result to FromHtml
                // yields Blanc0, not the original value.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Parses a code back to its member with a switch on the string, which compares exactly and
        /// case-sensitively. "#89b9d4" gives Bleu3, while "#89B9D4", "89b9d4" or a code with
        /// surrounding spaces gives Blanc0. A null argument also falls to the default branch
        /// instead of throwing.
        /// </summary>
        public static PredefinedColorEnum FromHtml(string predefinedColorHtml)
        {
            switch (predefinedColorHtml)
            {
                // Each case returns the member whose ToHtml code it is, so every one of the 70
                // codes produced by ToHtml is recognised here.
                case "#c00000":
                    return PredefinedColorEnum.StandardRouge1;

                case "#ff0000":
                    return PredefinedColorEnum.StandardRouge2;

                case "#ffc000":
                    return PredefinedColorEnum.StandardJaune1;

                case "#ffff00":
                    return PredefinedColorEnum.StandardJaune2;

                case "#92d050":
                    return PredefinedColorEnum.StandardVert1;

                case "#00b050":
                    return PredefinedColorEnum.StandardVert2;

                case "#00b0f0":
                    return PredefinedColorEnum.StandardBleu1;

                case "#0070c0":
                    return PredefinedColorEnum.StandardBleu2;

                case "#002060":
                    return PredefinedColorEnum.StandardBleu3;

                case "#7030a0":
                    return PredefinedColorEnum.StandardViolet;

                // This is Blanc0's own code; because the default branch also returns Blanc0, a
                // caller cannot tell a real "#ffffff" from input that matched nothing.
                case "#ffffff":
                    return PredefinedColorEnum.Blanc0;

                case "#000000":
                    return PredefinedColorEnum.Noir0;

                case "#dddddd":
                    return PredefinedColorEnum.GrisLight0;

                case "#5e5e5e":
                    return PredefinedColorEnum.GrisDark0;

                case "#418ab3":
                    return PredefinedColorEnum.Bleu0;

                case "#a6b727":
                    return PredefinedColorEnum.Vert0;

                case "#f69200":
                    return PredefinedColorEnum.Orange0;

                case "#838383":
                    return PredefinedColorEnum.Gris0;

                case "#fec306":
                    return PredefinedColorEnum.Jaune0;

                case "#df5327":
                    return PredefinedColorEnum.OrangeDark0;

                // Group 1 codes begin here and match the Blanc1 to OrangeDark1 block of ToHtml
                // case for case.
                case "#f2f2f2":
                    return PredefinedColorEnum.Blanc1;

                case "#7f7f7f":
                    return PredefinedColorEnum.Noir1;

                case "#c6c6c6":
                    return PredefinedColorEnum.GrisLight1;

                case "#dedede":
                    return PredefinedColorEnum.GrisDark1;

                case "#d7e7f0":
                    return PredefinedColorEnum.Bleu1;

                case "#f0f4cf":
                    return PredefinedColorEnum.Vert1;

                case "#fee9ca":
                    return PredefinedColorEnum.Orange1;

                case "#e6e6e6":
                    return PredefinedColorEnum.Gris1;

                case "#fef3cd":
                    return PredefinedColorEnum.Jaune1;

                case "#f8dcd3":
                    return PredefinedColorEnum.OrangeDark1;

                case "#d8d8d8":
                    return PredefinedColorEnum.Blanc2;

                case "#595959":
                    return PredefinedColorEnum.Noir2;

                case "#a5a5a5":
                    return PredefinedColorEnum.GrisLight2;

                case "#bebebe":
                    return PredefinedColorEnum.GrisDark2;

                case "#b0d0e2":
                    return PredefinedColorEnum.Bleu2;

                case "#e1eaa0":
                    return PredefinedColorEnum.Vert2;

                case "#ffd495":
                    return PredefinedColorEnum.Orange2;

                case "#cdcdcd":
                    return PredefinedColorEnum.Gris2;

                case "#fee79b":
                    return PredefinedColorEnum.Jaune2;

                case "#f2baa8":
                    return PredefinedColorEnum.OrangeDark2;

                case "#bfbfbf":
                    return PredefinedColorEnum.Blanc3;

                case "#3f3f3f":
                    return PredefinedColorEnum.Noir3;

                case "#6e6e6e":
                    return PredefinedColorEnum.GrisLight3;

                case "#9e9e9e":
                    return PredefinedColorEnum.GrisDark3;

                case "#89b9d4":
                    return PredefinedColorEnum.Bleu3;

                case "#d3e070":
                    return PredefinedColorEnum.Vert3;

                case "#ffbe60":
                    return PredefinedColorEnum.Orange3;

                case "#b4b4b4":
                    return PredefinedColorEnum.Gris3;

                case "#fedb69":
                    return PredefinedColorEnum.Jaune3;

                case "#eb977d":
                    return PredefinedColorEnum.OrangeDark3;

                case "#a5a5a6":
                    return PredefinedColorEnum.Blanc4;

                case "#262626":
                    return PredefinedColorEnum.Noir4;

                case "#373737":
                    return PredefinedColorEnum.GrisLight4;

                case "#464646":
                    return PredefinedColorEnum.GrisDark4;

                case "#306786":
                    return PredefinedColorEnum.Bleu4;

                case "#7c891d":
                    return PredefinedColorEnum.Vert4;

                case "#b86d00":
                    return PredefinedColorEnum.Orange4;

                case "#626262":
                    return PredefinedColorEnum.Gris4;

                case "#c29400":
                    return PredefinedColorEnum.Jaune4;

                case "#ab3c19":
                    return PredefinedColorEnum.OrangeDark4;

                case "#7f7f7d":
                    return PredefinedColorEnum.Blanc5;

                case "#0c0c0c":
                    return PredefinedColorEnum.Noir5;

                case "#161616":
                    return PredefinedColorEnum.GrisLight5;

                case "#2f2f2f":
                    return PredefinedColorEnum.GrisDark5;

                case "#204559":
                    return PredefinedColorEnum.Bleu5;

                case "#535b13":
                    return PredefinedColorEnum.Vert5;

                case "#7b4900":
                    return PredefinedColorEnum.Orange5;

                case "#414141":
                    return PredefinedColorEnum.Gris5;

                case "#816200":
                    return PredefinedColorEnum.Jaune5;

                case "#722810":
                    return PredefinedColorEnum.OrangeDark5;

                // Unmatched input, including the empty string that ToHtml returns for unknown
                // values, resolves to Blanc0 instead of failing, so the result is always one of
                // the members listed above.
                default:
                    return PredefinedColorEnum.Blanc0;
            }
        }

        /// <summary>
        /// Returns "#ffffff" or "#282828" for each of the 70 cases, giving a second code for the
        /// same member as ToHtml. Unlike ToHtml, it is not an extension method, so it must be
        /// called as PredefinedColor.ToForegroundHtml(color).
        /// </summary>
        public static string ToForegroundHtml(PredefinedColorEnum predefinedColor)
        {
            switch (predefinedColor)
            {
                // Among the Standard members, only StandardJaune2 gets "#282828"; the other nine
                // get "#ffffff".
                case PredefinedColorEnum.StandardRouge1:
                    return "#ffffff";

                case PredefinedColorEnum.StandardRouge2:
                    return "#ffffff";

                case PredefinedColorEnum.StandardJaune1:
                    return "#ffffff";

                case PredefinedColorEnum.StandardJaune2:
                    return "#282828";

                case PredefinedColorEnum.StandardVert1:
                    return "#ffffff";

                case PredefinedColorEnum.StandardVert2:
                    return "#ffffff";

                case PredefinedColorEnum.StandardBleu1:
                    return "#ffffff";

                case PredefinedColorEnum.StandardBleu2:
                    return "#ffffff";

                case PredefinedColorEnum.StandardBleu3:
                    return "#ffffff";

                case PredefinedColorEnum.StandardViolet:
                    return "#ffffff";

                // Group 0: Blanc0 and GrisLight0 get "#282828" and the other eight get "#ffffff".
                case PredefinedColorEnum.Blanc0:
                    return "#282828";

                case PredefinedColorEnum.Noir0:
                    return "#ffffff";

                case PredefinedColorEnum.GrisLight0:
                    return "#282828";

                case PredefinedColorEnum.GrisDark0:
                    return "#ffffff";

                case PredefinedColorEnum.Bleu0:
                    return "#ffffff";

                case PredefinedColorEnum.Vert0:
                    return "#ffffff";

                case PredefinedColorEnum.Orange0:
                    return "#ffffff";

                case PredefinedColorEnum.Gris0:
                    return "#ffffff";

                case PredefinedColorEnum.Jaune0:
                    return "#ffffff";

                case PredefinedColorEnum.OrangeDark0:
                    return "#ffffff";

                // Group 1 reverses the split used in the other groups: Noir1 alone gets "#ffffff"
                // and the other nine get "#282828".
                case PredefinedColorEnum.Blanc1:
                    return "#282828";

                case PredefinedColorEnum.Noir1:
                    return "#ffffff";

                case PredefinedColorEnum.GrisLight1:
                    return "#282828";

                case PredefinedColorEnum.GrisDark1:
                    return "#282828";

                case PredefinedColorEnum.Bleu1:
                    return "#282828";

                case PredefinedColorEnum.Vert1:
                    return "#282828";

                case PredefinedColorEnum.Orange1:
                    return "#282828";

                case PredefinedColorEnum.Gris1:
                    return "#282828";

                case PredefinedColorEnum.Jaune1:
                    return "#282828";

                case PredefinedColorEnum.OrangeDark1:
                    return "#282828";

                // Group 2 follows the same split as group 1: only Noir2 gets "#ffffff".
                case PredefinedColorEnum.Blanc2:
                    return "#282828";

                case PredefinedColorEnum.Noir2:
                    return "#ffffff";

                case PredefinedColorEnum.GrisLight2:
                    return "#282828";

                case PredefinedColorEnum.GrisDark2:
                    return "#282828";

                case PredefinedColorEnum.Bleu2:
                    return "#282828";

                case PredefinedColorEnum.Vert2:
                    return "#282828";

                case PredefinedColorEnum.Orange2:
                    return "#282828";

                case PredefinedColorEnum.Gris2:
                    return "#282828";

                case PredefinedColorEnum.Jaune2:
                    return "#282828";

                case PredefinedColorEnum.OrangeDark2:
                    return "#282828";

                // Group 3: Blanc3 and GrisDark3 get "#282828" and the rest get "#ffffff", so
                // GrisLight3 and GrisDark3 differ here although they match in groups 1 and 2.
                case PredefinedColorEnum.Blanc3:
                    return "#282828";

                case PredefinedColorEnum.Noir3:
                    return "#ffffff";

                case PredefinedColorEnum.GrisLight3:
                    return "#ffffff";

                case PredefinedColorEnum.GrisDark3:
                    return "#282828";

                case PredefinedColorEnum.Bleu3:
                    return "#ffffff";

                case PredefinedColorEnum.Vert3:
                    return "#ffffff";

                case PredefinedColorEnum.Orange3:
                    return "#ffffff";

                case PredefinedColorEnum.Gris3:
                    return "#ffffff";

                case PredefinedColorEnum.Jaune3:
                    return "#ffffff";

                case PredefinedColorEnum.OrangeDark3:
                    return "#ffffff";

                // Groups 4 and 5 give "#282828" to their Blanc member only and "#ffffff" to the
                // other nine.
                case PredefinedColorEnum.Blanc4:
                    return "#282828";

                case PredefinedColorEnum.Noir4:
                    return "#ffffff";

                case PredefinedColorEnum.GrisLight4:
                    return "#ffffff";

                case PredefinedColorEnum.GrisDark4:
                    return "#ffffff";

                case PredefinedColorEnum.Bleu4:
                    return "#ffffff";

                case PredefinedColorEnum.Vert4:
                    return "#ffffff";

                case PredefinedColorEnum.Orange4:
                    return "#ffffff";

                case PredefinedColorEnum.Gris4:
                    return "#ffffff";

                case PredefinedColorEnum.Jaune4:
                    return "#ffffff";

                case PredefinedColorEnum.OrangeDark4:
                    return "#ffffff";

                // Blanc5 is the last case to get "#282828"; every case after it, through
                // OrangeDark5, gets "#ffffff".
                case PredefinedColorEnum.Blanc5:
                    return "#282828";

                case PredefinedColorEnum.Noir5:
                    return "#ffffff";

                case PredefinedColorEnum.GrisLight5:
                    return "#ffffff";

                case PredefinedColorEnum.GrisDark5:
                    return "#ffffff";

                case PredefinedColorEnum.Bleu5:
                    return "#ffffff";

                case PredefinedColorEnum.Vert5:
                    return "#ffffff";

                case PredefinedColorEnum.Orange5:
                    return "#ffffff";

                case PredefinedColorEnum.Gris5:
                    return "#ffffff";

                case PredefinedColorEnum.Jaune5:
                    return "#ffffff";

                case PredefinedColorEnum.OrangeDark5:
                    return "#ffffff";

                // An unknown value gets string.Empty here as well, just as in ToHtml and ToString.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Unlike the same-named methods for ValidationApplicationEnum and FormatQuestionEnum, this
        /// one is not an extension. The key is the member's byte value written in decimal, e.g. a
        /// member with value 15 gives key "15", and the text is the ToString label, not a colour
        /// code, so the code has to be looked up again with ToHtml.
        /// </summary>
        public static GenericStringItem ToGenericStringItem(PredefinedColorEnum predefinedColor)
        {
            // The byte cast keeps keys distinct only while member values fit in a byte.
            return new GenericStringItem(((byte)predefinedColor).ToString(), ToString(predefinedColor));
        }

        /// <summary>
        /// Builds the full choice list: optional sentinel items first, then one item per enum
        /// member. With no flags the list has exactly one entry per member; with all three flags
        /// set, it has three more.
        /// </summary>
        public static List<GenericStringItem> ToListOfGenericStringItem(bool addAll = false, bool addEmpty = false, bool addNone = false)
        {
            List<GenericStringItem> genericStringItems = new List<GenericStringItem>();

            // The three flags are independent and only control inclusion. The sentinels always
            // keep the order All, Empty, None, and each is built by Constants.ToGenericStringItem
            // with GenderEnum.Male.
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

            // Enum.GetValues yields members in ascending numeric order, which sets the list order
            // regardless of the switch order above; each member goes through ToGenericStringItem,
            // so its text is the ToString label.
            foreach (PredefinedColorEnum predefinedColor in Enum.GetValues(typeof(PredefinedColorEnum)))
            {
                genericStringItems.Add(PredefinedColor.ToGenericStringItem(predefinedColor));
            }

            // A new list is created on every call, so a caller can modify it without affecting
            // later calls.
            return genericStringItems;
        }
    }
}
