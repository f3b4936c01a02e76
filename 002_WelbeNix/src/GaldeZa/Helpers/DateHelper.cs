/*
 * Formats, parses and checks dates in the dd/MM/yyyy form and the yyyy-MM-dd XML form, and also
 * tests range overlap and a nightly time window. Parsing goes through TryParse, which pads
 * one-digit days and months and then parses exactly with the fr-FR culture. Every failure yields
 * DateTime.Today, either as the out value or as the Parse result. Callers that must detect bad
 * input therefore need the Try or Is forms.
 */
using System.Globalization;

namespace GaldeZa.Helpers;

public static class DateHelper
{
  public static string Format(DateTime value, string dateFormat = "dd/MM/yyyy")
  {
    // Without a culture, the current culture's names and date separator apply.
    return value.ToString(dateFormat);
  }

  public static string Format(DateTime value, string dateFormat, string cultureName)
  {
    return value.ToString(dateFormat, new CultureInfo(cultureName));
  }

  public static DateTime Parse(string value) //format dd/MM/yyyy
  {
    if (!TryParse(value, out DateTime returnValue))
    {
      returnValue = DateTime.Today;
    }

    return returnValue;
  }

  public static DateTime FromTicks(long value)
  {
    // The time of day is dropped, leaving midnight of that date.
    return new DateTime(value).Date;
  }

  public static bool IsDate(string day, string month, string year)
  {
    try
    {
      // Null or non-numeric parts make int.Parse throw, and the catch returns false; impossible
      // dates such as 30/02 fail the same way in the DateTime constructor.
      if (int.Parse(day) <= 0)
      {
        return false;
      }

      if (int.Parse(month) <= 0)
      {
        return false;
      }

      if (int.Parse(year) < 1000)
      {
        return false;
      }

      if (int.Parse(year) > 2999)
      {
        return false;
      }

      _ = new DateTime(int.Parse(year), int.Parse(month), int.Parse(day));
    }
    catch
    {
      return false;
    }

    return true; //tous les tests sont validés
  }

  public static bool IsDate(string value) //format dd/MM/yyyy
  {
    return TryParse(value, out _);
  }

  public static bool TryParse(string value, out DateTime outputDate) //format dd/MM/yyyy
  {
    if (string.IsNullOrWhiteSpace(value))
    {
      outputDate = DateTime.Today;
      return false;
    }

    string[] dates = value.Split('/');

    //Check valeurSplit size
    if (dates.Length != 3)
    {
      outputDate = DateTime.Today;
      return false;
    }

    //Check jours et mois
    if (dates[0].Length == 1)
    {
      // One-digit parts get a leading zero, so "5/3/2024" becomes "05/03/2024"; the year must
      // still be four characters.
      dates[0] = "0" + dates[0];
    }

    if (dates[1].Length == 1)
    {
      dates[1] = "0" + dates[1];
    }

    if (dates[0].Length != 2 || dates[1].Length != 2 || dates[2].Length != 4)
    {
      outputDate = DateTime.Today;
      return false;
    }

    //Check sur date format dd/MM/yyyy
    value = dates[0] + "/" + dates[1] + "/" + dates[2];
    return TryParse(value, out outputDate, DateTime.Today, "dd/MM/yyyy");
  }

  public static bool TryParse(string value, out DateTime outputDate, DateTime defaultDate,
    string dateFormat = "dd/MM/yyyy") //format dd/MM/yyyy
  {
    var isDateParsed = DateTime.TryParseExact(value, dateFormat, new CultureInfo("fr-FR"),
      DateTimeStyles.None,
      out outputDate);

    if (!isDateParsed)
    {
      outputDate = defaultDate;
    }

    return isDateParsed;
  }

  public static string ToXml(DateTime value)
  {
    return value.ToString("yyyy-MM-dd");
  }

  public static bool IsXmlDate(string value)
  {
    // Unlike the exact day/month/year parsing, this accepts any form the current culture
    // understands, not only yyyy-MM-dd.
    return DateTime.TryParse(value, out _);
  }

  public static DateTime ParseXmlDate(string value)
  {
    if (!DateTime.TryParse(value, out DateTime returnValue))
    {
      returnValue = DateTime.Today;
    }

    return returnValue.Date;
  }

  public static bool TryParseXmlDate(string value, out DateTime outputDate)
  {
    return TryParseXmlDate(value, out outputDate, DateTime.Today);
  }

  public static bool TryParseXmlDate(string value, out DateTime outputDate, DateTime defaultDate)
  {
    var isDateParsed = DateTime.TryParse(value, out outputDate);

    if (!isDateParsed)
    {
      outputDate = defaultDate;
    }

    return isDateParsed;
  }

  public static bool IsOverlapping(DateTime startDate1, DateTime endDate1, DateTime startDate2, DateTime endDate2)
  {
    // The comparisons are strict, so ranges that only touch, where endDate1 equals startDate2, do
    // not overlap.
    return startDate1 < endDate2 && startDate2 < endDate1;
  }

  public static DateTime TodayWithNightlyProcessing()
  {
    // From 21:00 the day counts as tomorrow; IsNightlyProcessing starts at the same hour and runs
    // until 04:59.
    if (DateTime.Now.Hour >= 21)
    {
      return DateTime.Today.AddDays(1);
    }
    else
    {
      return DateTime.Today;
    }
  }

  public static bool IsNightlyProcessing()
  {
    if (DateTime.Now.Hour >= 21)
    {
      return true;
    }
    else
    {
      return DateTime.Now.Hour < 5;
    }
  }
}
