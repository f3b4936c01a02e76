/*
 * Formats, parses and checks date-times in dd/MM/yyyy HH:mm and dd/MM/yyyy HH:mm:ss. The
 * one-argument TryParse and TryParseWithSeconds split the text on a space, '/' and ':', pad
 * one-digit parts and check each part's length. Only then do they run an exact fr-FR parse, and
 * any failure returns DateTime.Today as the out value. The overloads that take a default date
 * parse exactly, with no splitting or padding.
 */
using System.Globalization;

namespace GaldeZa.Helpers
{
  public static class DateTimeHelper
  {
    public static string Format(DateTime value, string dateFormat = "dd/MM/yyyy HH:mm")
    {
      return value.ToString(dateFormat);
    }

    public static string Format(DateTime value, string dateFormat, string cultureName)
    {
      return value.ToString(dateFormat, new CultureInfo(cultureName));
    }

    public static string FormatWithSeconds(DateTime value, string dateFormat = "dd/MM/yyyy HH:mm:ss")
    {
      return value.ToString(dateFormat);
    }

    public static DateTime Parse(string value) //format dd/MM/yyyy HH:mm
    {
      if (!TryParse(value, out DateTime returnValue))
      {
        // This fallback is the current time, whereas ParseWithSeconds falls back to midnight
        // today.
        returnValue = DateTime.Now;
      }

      return returnValue;
    }

    public static DateTime ParseWithSeconds(string value) //format dd/MM/yyyy HH:mm:ss
    {
      if (!TryParseWithSeconds(value, out DateTime returnValue))
      {
        returnValue = DateTime.Today;
      }

      return returnValue;
    }

    public static DateTime FromTicks(long value)
    {
      // The time of day is kept, unlike in DateHelper.FromTicks.
      return new DateTime(value);
    }

    /// <summary>
    /// The second defaults to "0", so date-times given without seconds are checked at the whole
    /// minute.
    /// </summary>
    public static bool IsDateTime(string day, string month, string year, string hour, string minute, string second = "0")
    {
      try
      {
        // Null or non-numeric parts make int.Parse throw, and the catch returns false; the
        // DateTime constructor rejects values such as hour 24 or 31 April the same way.
        if (int.Parse(year) < 1000)
        {
          return false;
        }

        if (int.Parse(year) > 2999)
        {
          return false;
        }

        if (int.Parse(month) <= 0)
        {
          return false;
        }

        if (int.Parse(day) <= 0)
        {
          return false;
        }

        if (int.Parse(hour) < 0)
        {
          return false;
        }

        if (int.Parse(minute) < 0)
        {
          return false;
        }

        if (int.Parse(second) < 0)
        {
          return false;
        }

        _ = new DateTime(int.Parse(year), int.Parse(month), int.Parse(day), int.Parse(hour), int.Parse(minute),
          int.Parse(second));
        return true;
      }
      catch
      {
        return false;
      }
    }

    public static bool IsDateTime(string value) //format dd/MM/yyyy HH:mm
    {
      return TryParse(value, out _);
    }

    public static bool IsDateTimeWithSeconds(string value) //format dd/MM/yyyy HH:mm:ss
    {
      return TryParseWithSeconds(value, out _);
    }

    public static bool TryParse(string value, out DateTime outputDate) //format dd/MM/yyyy HH:mm
    {
      if (string.IsNullOrWhiteSpace(value))
      {
        outputDate = DateTime.Today;
        return false;
      }

      string[] dateAndHour = value.Split(' ');
      // A double space between date and time leaves an empty time piece, which then fails the
      // part-count check.
      string[] dates = dateAndHour[0].Split('/');

      //Check dates size
      if (dates.Length != 3)
      {
        outputDate = DateTime.Today;
        return false;
      }

      //Check days and months
      if (dates[0].Length == 1)
      {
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

      // Date-only input passes the checks above but is rejected here, because a time is required.
      if (dateAndHour.Length < 2)
      {
        outputDate = DateTime.Today;
        return false;
      }

      string[] hours = dateAndHour[1].Split(':');

      //Check hours size
      if (hours.Length != 2)
      {
        outputDate = DateTime.Today;
        return false;
      }

      //Check hours and minutes
      if (hours[0].Length == 1)
      {
        // For example, "5/3/2024 9:7" is rebuilt as "05/03/2024 09:07" before the exact parse.
        hours[0] = "0" + hours[0];
      }

      if (hours[1].Length == 1)
      {
        hours[1] = "0" + hours[1];
      }

      if (hours[0].Length != 2 || hours[1].Length != 2)
      {
        outputDate = DateTime.Today;
        return false;
      }

      //Check date format dd/MM/yyyy HH:mm
      value = dates[0] + "/" + dates[1] + "/" + dates[2] + " " + hours[0] + ":" + hours[1];
      var isDateTimeParsed = DateTime.TryParseExact(value, "dd/MM/yyyy HH:mm",
        new CultureInfo("fr-FR"),
        DateTimeStyles.None, out outputDate);

      if (!isDateTimeParsed)
      {
        // TryParseExact sets the out value to DateTime.MinValue on failure, for example on
        // "31/04/2024 10:00", so it is reset to today here.
        outputDate = DateTime.Today;
      }

      return isDateTimeParsed;
    }

    public static bool TryParse(string value, out DateTime outputDate, DateTime defaultDate,
      string dateFormat = "dd/MM/yyyy HH:mm") //format dd/MM/yyyy HH:mm;
    {
      // No splitting or padding happens here; a failed exact parse returns defaultDate as the out
      // value.
      var isDateTimeParsed = DateTime.TryParseExact(value, dateFormat, new CultureInfo("fr-FR"),
        DateTimeStyles.None,
        out outputDate);

      if (!isDateTimeParsed)
      {
        outputDate = defaultDate;
      }

      return isDateTimeParsed;
    }

    public static bool TryParseWithSeconds(string value, out DateTime outputDate) //format dd/MM/yyyy HH:mm:ss
    {
      if (string.IsNullOrWhiteSpace(value))
      {
        outputDate = DateTime.Today;
        return false;
      }

      string[] dateAndHour = value.Split(' ');
      string[] dates = dateAndHour[0].Split('/');

      //Check dates size
      if (dates.Length != 3)
      {
        outputDate = DateTime.Today;
        return false;
      }

      //Check days and months
      if (dates[0].Length == 1)
      {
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

      if (dateAndHour.Length < 2)
      {
        outputDate = DateTime.Today;
        return false;
      }

      string[] hours = dateAndHour[1].Split(':');

      //Check hours size
      if (hours.Length != 3)
      {
        // Three time parts are required, so a time without seconds such as "09:07" is rejected
        // here.
        outputDate = DateTime.Today;
        return false;
      }

      //Check hours and minutes
      if (hours[0].Length == 1)
      {
        hours[0] = "0" + hours[0];
      }

      if (hours[1].Length == 1)
      {
        hours[1] = "0" + hours[1];
      }

      if (hours[2].Length == 1)
      {
        // Seconds get the same padding, so "9:7:5" becomes "09:07:05".
        hours[2] = "0" + hours[2];
      }

      if (hours[0].Length != 2 || hours[1].Length != 2 || hours[2].Length != 2)
      {
        outputDate = DateTime.Today;
        return false;
      }

      //Check date format dd/MM/yyyy HH:mm:ss
      value = dates[0] + "/" + dates[1] + "/" + dates[2] + " " + hours[0] + ":" + hours[1] + ":" + hours[2];
      var isDateTimeParsed = DateTime.TryParseExact(value, "dd/MM/yyyy HH:mm:ss",
        new CultureInfo("fr-FR"),
        DateTimeStyles.None, out outputDate);

      if (!isDateTimeParsed)
      {
        outputDate = DateTime.Today;
      }

      return isDateTimeParsed;
    }

    public static bool TryParseWithSeconds(string value, out DateTime outputDate, DateTime defaultDate,
      string dateFormat = "dd/MM/yyyy HH:mm:ss") //format dd/MM/yyyy HH:mm:ss;
    {
      var isDateTimeParsed = DateTime.TryParseExact(value, dateFormat, new CultureInfo("fr-FR"),
        DateTimeStyles.None,
        out outputDate);

      if (!isDateTimeParsed)
      {
        outputDate = defaultDate;
      }

      return isDateTimeParsed;
    }

    public static DateTime RemoveMilliseconds(DateTime value)
    {
      // Rebuilding the value from its parts also drops sub-millisecond ticks and sets Kind to
      // Unspecified.
      return new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second, 0);
    }
  }
}
