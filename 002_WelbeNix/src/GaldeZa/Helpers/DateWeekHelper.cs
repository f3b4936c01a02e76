using System.Globalization;
// ReSharper disable AccessToModifiedClosure

namespace GaldeZa.Helpers
{
  public static class DateWeekHelper
  {
    /// <summary>
    /// Returns the ISO 8601 week number. A date is moved to the Thursday of its Monday-Sunday week,
    /// whose week number is correct.
    /// </summary>
    public static int GetWeekNumber(DateTime value)
    {
      CultureInfo invariantCulture = CultureInfo.InvariantCulture;

      //Use first Thursday in January to get first week of the year as
      //it will never be in Week 52/53
      DayOfWeek dayOfWeek = invariantCulture.Calendar.GetDayOfWeek(value);
      // Sunday counts as 7 so that it belongs to the week before, e.g. Sunday 2024-01-07 moves to
      // Thursday 2024-01-04, week 1.
      value = value.AddDays(4 - (dayOfWeek == DayOfWeek.Sunday ? 7 : (int) dayOfWeek));
      return invariantCulture.Calendar.GetWeekOfYear(value, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
    }

    public static int GetFirstWeekNumberOfTheMonth(DateTime value)
    {
      value = new DateTime(value.Year, value.Month, 1);
      return GetWeekNumber(value);
    }
    
    /// <summary>
    /// Moves forward to the first Monday, e.g. June 2024 starts on a Saturday, so 2024-06-03 is
    /// used.
    /// </summary>
    public static int GetFirstFullWeekNumberOfTheMonth(DateTime value)
    {
      value = new DateTime(value.Year, value.Month, 1);

      while (value.DayOfWeek != DayOfWeek.Monday)
      {
        value = value.AddDays(1);
      }

      return GetWeekNumber(value);
    }

    public static int GetLastWeekNumberOfTheMonth(DateTime value)
    {
      var date = new DateTime(value.Year, value.Month, 1);
      date = date.AddMonths(1);
      // The first of the next month minus one day gives the last day, which also handles February
      // in leap years.
      value = date.AddDays(-1);

      return GetWeekNumber(value);
    }
    
    public static int GetLastFullWeekNumberOfTheMonth(DateTime value)
    {
      var date = new DateTime(value.Year, value.Month, 1);
      date = date.AddMonths(1);
      value = date.AddDays(-1);

      // Moves back to the last Sunday, the end of the last complete week in the month.
      while (value.DayOfWeek != DayOfWeek.Sunday)
      {
        value = value.AddDays(-1);
      }

      return GetWeekNumber(value);
    }

    /// <summary>
    /// Returns 1 for Monday through 7 for Sunday, unlike DayOfWeek where Sunday is 0.
    /// </summary>
    public static int GetWeekDayNumber(DateTime value)
    {
      var returnValue = (int) value.DayOfWeek;

      if (returnValue == 0)
      {
        returnValue = 7;
      }

      return returnValue;
    }
    
    public static string GetDayName(int weekDayNumber, CultureInfo? culture = null)
    {
      culture ??= new CultureInfo("fr-FR");

      // Maps back from 7 for Sunday to DayOfWeek's 0.
      if (weekDayNumber == 7)
      {
        weekDayNumber = 0;
      }

      return culture.DateTimeFormat.GetDayName((DayOfWeek) weekDayNumber).QuickCapitalize(true);
    }

    public static DateTime GetMonday(DateTime value)
    {
      // Adding 7 before the modulo keeps Sunday (0 - 1 = -1) at 6 days after Monday.
      var delta = (7 + (value.DayOfWeek - DayOfWeek.Monday)) % 7;
      return value.AddDays(-1 * delta).Date;
    }

    public static DateTime GetSunday(DateTime value)
    {
      return GetMonday(value).AddDays(6);
    }

    public static bool IsWeekEnd(DateTime value)
    {
      // Saturday (6) and Sunday (7).
      return GetWeekDayNumber(value) > 5;
    }

    /// <summary>
    /// Counts the dates of the form 1 January plus a multiple of 7 that fall inside the month. The
    /// result is 4 or 5 and depends on the weekday of 1 January.
    /// </summary>
    public static int GetNumberOfWeekInTheMonth(int month, int year)
    {
      var returnValue = 0;
      //Start with 1st day of the selected year and 1st day of the selected month
      var loopBeginDate = new DateTime(year, 1, 1);
      var beginDate = new DateTime(year, month, 1);

      //End with last day of the selected month
      DateTime loopEndDate;
      var baseDate = new DateTime(year, month, 1);
      baseDate = baseDate.AddMonths(1);
      loopEndDate = baseDate.AddDays(-1);

      // Steps 7 days at a time from 1 January, so each step keeps the weekday of 1 January.
      while (loopBeginDate <= loopEndDate)
      {
        //Counts if selected loop date (loopBeginDate) is within the selected month
        //Happens when a week number spans end of month and beginning of next one
        //Such as Week 5 2018: Begin date is 2018-07-30/ End date is 2018-08-05
        //Week 6 2018: Begin date is 2018-08-06/ End date is 2018-08-12
        if (loopBeginDate >= beginDate)
        {
          returnValue++;
        }

        //Used a new variable as if I only add 7 days it isn't a well formed Date anymore
        baseDate = new DateTime(loopBeginDate.Year, loopBeginDate.Month, loopBeginDate.Day);

        //Go to next week (+ 7 days)
        loopBeginDate = baseDate.AddDays(7);
      }

      return returnValue;
    }

    public static int GetFirstWeekNumberOfTheTrimester(DateTime value)
    {
      value = value.Date;
      //Months 1 to 3
      if (value <= new DateTime(value.Year, (int) Enums.MonthEnum.Mars, 31))
      {
        return GetFirstWeekNumberOfTheMonth(new DateTime(value.Year, (int) Enums.MonthEnum.Janvier, 1));
      }
      
      //Months 4 to 6
      if (value <= new DateTime(value.Year, (int) Enums.MonthEnum.Juin, 30))
      {
        return GetFirstWeekNumberOfTheMonth(new DateTime(value.Year, (int) Enums.MonthEnum.Avril, 1));
      }
      
      //Months 7 to 9
      if (value <= new DateTime(value.Year, (int) Enums.MonthEnum.Septembre, 30))
      {
        return GetFirstWeekNumberOfTheMonth(new DateTime(value.Year, (int) Enums.MonthEnum.Juillet, 1)); 
      }
      
      //Months 10 to 12
      return GetFirstWeekNumberOfTheMonth(new DateTime(value.Year, (int) Enums.MonthEnum.Octobre, 1));
    }
    
    public static int GetLastWeekNumberOfTheTrimester(DateTime value)
    {
      value = value.Date;
      //Months 1 to 3
      if (value <= new DateTime(value.Year, (int) Enums.MonthEnum.Mars, 31))
      {
        return GetLastWeekNumberOfTheMonth(new DateTime(value.Year, (int) Enums.MonthEnum.Mars, 1));
      }
      
      //Months 4 to 6
      if (value <= new DateTime(value.Year, (int) Enums.MonthEnum.Juin, 30))
      {
        return GetLastWeekNumberOfTheMonth(new DateTime(value.Year, (int) Enums.MonthEnum.Juin, 1));
      }
      
      //Months 7 to 9
      if (value <= new DateTime(value.Year, (int) Enums.MonthEnum.Septembre, 30))
      {
        return GetLastWeekNumberOfTheMonth(new DateTime(value.Year, (int) Enums.MonthEnum.Septembre, 1)); 
      }
      
      //Months 10 to 12
      return GetLastWeekNumberOfTheMonth(new DateTime(value.Year, (int) Enums.MonthEnum.Decembre, 1));
    }
  }
}
