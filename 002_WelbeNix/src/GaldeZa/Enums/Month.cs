/*
 * Converts MonthEnum to and from French month names, in a plain form ("Mars") and an end-of-month
 * form ("Fin mars"). It also builds GenericStringItem pairs whose key is the month number as text.
 * Each To/From pair round-trips for valid months, and the ToListOf methods walk the enum to
 * produce all twelve items in calendar order.
 */
using GaldeZa.Models;

namespace GaldeZa.Enums;

public static class Month
{
    /// <summary>
    /// Plain names start with a capital letter and keep their accents; a value outside 1 to 12
    /// yields an empty string.
    /// </summary>
    public static string ToString(MonthEnum month)
    {
        return month switch
        {
            MonthEnum.Janvier => "Janvier",
            MonthEnum.Fevrier => "Février",
            MonthEnum.Mars => "Mars",
            MonthEnum.Avril => "Avril",
            MonthEnum.Mai => "Mai",
            MonthEnum.Juin => "Juin",
            MonthEnum.Juillet => "Juillet",
            MonthEnum.Aout => "Août",
            MonthEnum.Septembre => "Septembre",
            MonthEnum.Octobre => "Octobre",
            MonthEnum.Novembre => "Novembre",
            MonthEnum.Decembre => "Décembre",
            _ => string.Empty,
        };
    }

    /// <summary>
    /// Here only "Fin" is capitalised and the month name is lowercase, as in "Fin août".
    /// </summary>
    public static string ToStringWithEndOf(MonthEnum month)
    {
        return month switch
        {
            MonthEnum.Janvier => "Fin janvier",
            MonthEnum.Fevrier => "Fin février",
            MonthEnum.Mars => "Fin mars",
            MonthEnum.Avril => "Fin avril",
            MonthEnum.Mai => "Fin mai",
            MonthEnum.Juin => "Fin juin",
            MonthEnum.Juillet => "Fin juillet",
            MonthEnum.Aout => "Fin août",
            MonthEnum.Septembre => "Fin septembre",
            MonthEnum.Octobre => "Fin octobre",
            MonthEnum.Novembre => "Fin novembre",
            MonthEnum.Decembre => "Fin décembre",
            _ => string.Empty,
        };
    }

    /// <summary>
    /// Matching is exact and case-sensitive: "Fevrier", "mars", null or any other text falls to the
    /// default and returns Janvier. An unrecognised input therefore cannot be told apart from a
    /// real January.
    /// </summary>
    public static MonthEnum FromString(string month)
    {
        return month switch
        {
            "Janvier" => MonthEnum.Janvier,
            "Février" => MonthEnum.Fevrier,
            "Mars" => MonthEnum.Mars,
            "Avril" => MonthEnum.Avril,
            "Mai" => MonthEnum.Mai,
            "Juin" => MonthEnum.Juin,
            "Juillet" => MonthEnum.Juillet,
            "Août" => MonthEnum.Aout,
            "Septembre" => MonthEnum.Septembre,
            "Octobre" => MonthEnum.Octobre,
            "Novembre" => MonthEnum.Novembre,
            "Décembre" => MonthEnum.Decembre,
            _ => MonthEnum.Janvier,
        };
    }

    /// <summary>
    /// The same rule applies to end-of-month labels: only the exact strings from ToStringWithEndOf
    /// match, and anything else gives Janvier.
    /// </summary>
    public static MonthEnum FromStringWithEndOf(string month)
    {
        return month switch
        {
            "Fin janvier" => MonthEnum.Janvier,
            "Fin février" => MonthEnum.Fevrier,
            "Fin mars" => MonthEnum.Mars,
            "Fin avril" => MonthEnum.Avril,
            "Fin mai" => MonthEnum.Mai,
            "Fin juin" => MonthEnum.Juin,
            "Fin juillet" => MonthEnum.Juillet,
            "Fin août" => MonthEnum.Aout,
            "Fin septembre" => MonthEnum.Septembre,
            "Fin octobre" => MonthEnum.Octobre,
            "Fin novembre" => MonthEnum.Novembre,
            "Fin décembre" => MonthEnum.Decembre,
            _ => MonthEnum.Janvier,
        };
    }

    /// <summary>
    /// The key is the numeric value, so Mars gives ("3", "Mars").
    /// </summary>
    public static GenericStringItem ToGenericStringItem(MonthEnum month)
    {
        return new GenericStringItem(((byte) month).ToString(), ToString(month));
    }

    public static GenericStringItem ToGenericStringItemWithEndOf(MonthEnum month)
    {
        return new GenericStringItem(((byte) month).ToString(), ToStringWithEndOf(month));
    }

    public static List<GenericStringItem> ToListOfGenericStringItem()
    {
        List<GenericStringItem> listOfGenericStringItem = [];

        // Enum.GetValues returns members sorted by value, so the list runs from Janvier (1) to
        // Decembre (12).
        foreach (var month in Enum.GetValues(typeof(MonthEnum)).Cast<MonthEnum>())
        {
            listOfGenericStringItem.Add(ToGenericStringItem(month));
        }

        return listOfGenericStringItem;
    }

    public static List<GenericStringItem> ToListOfGenericStringItemWithEndOf()
    {
        List<GenericStringItem> listOfGenericStringItem = [];

        foreach (var month in Enum.GetValues(typeof(MonthEnum)).Cast<MonthEnum>())
        {
            listOfGenericStringItem.Add(ToGenericStringItemWithEndOf(month));
        }

        return listOfGenericStringItem;
    }
}
