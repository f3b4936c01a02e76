/*
 * Maps months to trimesters 1 to 4, and counts the weeks in a trimester by summing
 * DateWeekHelper's per-month week counts.
 */
namespace GaldeZa.Helpers
{
  public static class DateTrimesterHelper
  {
    public static int GetTrimesterNumber(DateTime value)
    {
      return GetTrimesterNumber(value.Month);
    }

    public static int GetTrimesterNumber(int monthNumber)
    {
      // The bounds are MonthEnum's values for Mars, Juin and Septembre; any number above
      // Septembre's value, including numbers past 12, gives 4.
      if (monthNumber <= (int) Enums.MonthEnum.Mars)
      {
        return 1;
      }
      else if (monthNumber <= (int) Enums.MonthEnum.Juin)
      {
        return 2;
      }
      else if (monthNumber <= (int) Enums.MonthEnum.Septembre)
      {
        return 3;
      }
      else
      {
        return 4;
      }
    }

    public static int GetNumberOfWeekInTheTrimester(int trimester, int year)
    {
      var returnValue = 0;

      //Trimester Number ranges from 1 to 4, so calculating where to start (month = 1) and end (month = 3) is simple
      var startMonth = (trimester * 3) - 2;
      var endMonth = trimester * 3;

      // For example, trimester 2 covers months 4 to 6; a trimester outside 1 to 4 gives months
      // such as 13, which the DateTime constructor rejects with an exception.
      for (var i = startMonth; i <= endMonth; i++)
      {
        returnValue += DateWeekHelper.GetNumberOfWeekInTheMonth(i, year);
      }
      
      return returnValue;
    }
  }
}
