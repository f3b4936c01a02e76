/*
 * Builds a month selection list: optional All, Empty and None placeholders in the male form,
 * followed by one item per MonthEnum value.
 */
using GaldeZa.Enums;
using GaldeZa.Models;

namespace GaldeZa.Helpers
{
  public static class DateMonthHelper
  {
    public static List<GenericStringItem> ToListOfGenericStringItem(bool addAll = false, bool addEmpty = false,
      bool addNone = false)
    {
      var returnValue = new List<GenericStringItem>();

      if (addAll)
      {
        returnValue.Add(Constants.Constants.ToGenericStringItem(Constants.Constants.All, GenderEnum.Male));
      }

      if (addEmpty)
      {
        returnValue.Add(Constants.Constants.ToGenericStringItem(Constants.Constants.Empty, GenderEnum.Male));
      }

      if (addNone) 
      {
        returnValue.Add(Constants.Constants.ToGenericStringItem(Constants.Constants.None, GenderEnum.Male));
      }
      
      foreach (MonthEnum month in Enum.GetValues(typeof(MonthEnum)))
      {
        // The first argument is the enum's numeric value as text; Enum.GetValues returns the
        // values in numeric order.
        returnValue.Add(new GenericStringItem(((short)month).ToString(), Month.ToString(month)));
      }
      
      return returnValue;
    }
  }
}
