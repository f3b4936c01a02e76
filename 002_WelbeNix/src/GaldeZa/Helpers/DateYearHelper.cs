/*
 * Builds a year selection list: optional placeholders first, then every year from minYear to
 * maxYear inclusive, each year's text passed as both constructor arguments.
 */
using GaldeZa.Enums;
using GaldeZa.Models;

namespace GaldeZa.Helpers;

public static class DateYearHelper
{
  public static List<GenericStringItem> ToListOfGenericStringItem(bool addAll = false, bool addEmpty = false, bool addNone = false, int minYear = int.MinValue, int maxYear = int.MaxValue)
  {
    var returnValue = new List<GenericStringItem>();

    // The int extremes mean "not given"; the defaults then span 2001 to five years past the
    // current year.
    if (minYear == int.MinValue)
    {
      minYear = 2001; //Default
    }

    if (maxYear == int.MaxValue)
    {
      var today = DateTime.Today;
      today = today.AddYears(5);
      maxYear = today.Year;
    }
    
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

    // If minYear is greater than maxYear, no year items are added and only the placeholders
    // remain.
    for (var i = minYear; i <= maxYear; i++)
    {
      returnValue.Add(new GenericStringItem(i.ToString(), i.ToString()));
    }

    return returnValue;
  }
}
