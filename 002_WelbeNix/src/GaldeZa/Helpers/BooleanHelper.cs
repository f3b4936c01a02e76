/*
 * Converts booleans to and from "true"/"false", "1"/"0", "oui"/"non", "y"/"n" and
 * GenericStringItem forms. The parsers never throw. Only the exact true token, compared
 * case-insensitively, gives true; every other input, null included, gives false. The Is* checks
 * tell a real false token apart from an unrecognised value before parsing. The list builders put
 * optional placeholder items first, then the two items from ToGenericStringItem.
 */
using GaldeZa.Enums;
using GaldeZa.Models;

namespace GaldeZa.Helpers;

public static class BooleanHelper
{
  public static bool ParseString(string value)
  {
    // Only "true" in any casing returns true; "yes", "1" and null all return false.
    return string.Equals(value, "true", StringComparison.InvariantCultureIgnoreCase);
  }

  public static bool ParseInt32(int value)
  {
    // Only exactly 1 counts as true, so 2 or -1 give false.
    return value == 1;
  }

  public static bool ParseInt64(long value)
  {
    return value == 1;
  }

  public static bool ParseIntString(string value)
  {
    return string.Equals(value, "1", StringComparison.InvariantCultureIgnoreCase);
  }

  public static bool IsOuiNon(string value)
  {
    return string.Equals(value, "oui", StringComparison.InvariantCultureIgnoreCase) ||
    string.Equals(value, "non", StringComparison.InvariantCultureIgnoreCase);
  }

  public static bool IsIntString(string value)
  {
    return string.Equals(value, "0", StringComparison.InvariantCultureIgnoreCase) ||
    string.Equals(value, "1", StringComparison.InvariantCultureIgnoreCase);
  }

  /// <summary>
  /// Any text other than "oui" is false, including unrecognised values; call IsOuiNon first to tell
  /// them apart from "non".
  /// </summary>
  public static bool ParseOuiNon(string value)
  {
    return string.Equals(value, "oui", StringComparison.InvariantCultureIgnoreCase);
  }

  public static bool ParseYN(string value)
  {
    return string.Equals(value, "y", StringComparison.InvariantCultureIgnoreCase);
  }

  public static bool ParseGenericStringItem(GenericStringItem value)
  {
    // A missing item reads as false instead of throwing; otherwise its Id must be exactly "1".
    if (value == null)
    {
      return false;
    }
    else
    {
      return ParseIntString(value.Id);
    }
  }

  public static bool ParseJs(string value)
  {
    return ParseString(value);
  }

  public static int ToInt32(bool value)
  {
    return value ? 1 : 0;
  }

  public static long ToInt64(bool value)
  {
    return value ? 1 : 0;
  }

  public static string ToIntString(bool value)
  {
    return ToString(value, "1", "0");
  }

  public static string ToOuiNon(bool value)
  {
    return ToString(value, "Oui", "Non");
  }

  public static string ToYN(bool value)
  {
    return ToString(value, "Y", "N");
  }

  public static string ToString(bool value, string trueValue, string falseValue)
  {
    if (value)
    {
      return trueValue;
    }
    else
    {
      return falseValue;
    }
  }

  public static string ToJs(bool value)
  {
    // bool.ToString gives "True"/"False", which is lowered here to "true"/"false" so that ParseJs
    // can read it back.
    return value.ToString().ToLower();
  }

  public static GenericStringItem ToGenericStringItem(bool value)
  {
    // ParseGenericStringItem reads only the item's Id and treats "1" as true.
    return new GenericStringItem(value.ToIntString(), value.ToOuiNon());
  }

  public static bool Reverse(bool value)
  {
    return !value;
  }

  public static List<GenericStringItem> ToOuiNonListOfGenericStringItem(GenderEnum gender = GenderEnum.Male, bool addAll = false,
    bool addEmpty = false, bool addNone = false)
  {
    var returnValue = new List<GenericStringItem>();

    if (addAll)
    {
      returnValue.Add(Constants.Constants.ToGenericStringItem(Constants.Constants.All, gender));
    }

    if (addEmpty)
    {
      returnValue.Add(Constants.Constants.ToGenericStringItem(Constants.Constants.Empty, gender));
    }

    if (addNone)
    {
      returnValue.Add(Constants.Constants.ToGenericStringItem(Constants.Constants.None, gender));
    }

    // True comes before false here; ToNonOuiListOfGenericStringItem is the same except for this
    // order.
    returnValue.Add(ToGenericStringItem(true));
    returnValue.Add(ToGenericStringItem(false));

    return returnValue;
  }

  public static List<GenericStringItem> ToNonOuiListOfGenericStringItem(GenderEnum gender = GenderEnum.Male,
    bool addAll = false, bool addEmpty = false, bool addNone = false)
  {
    var returnValue = new List<GenericStringItem>();

    if (addAll)
    {
      returnValue.Add(Constants.Constants.ToGenericStringItem(Constants.Constants.All, gender));
    }

    if (addEmpty)
    {
      returnValue.Add(Constants.Constants.ToGenericStringItem(Constants.Constants.Empty, gender));
    }

    if (addNone)
    {
      returnValue.Add(Constants.Constants.ToGenericStringItem(Constants.Constants.None, gender));
    }

    returnValue.Add(ToGenericStringItem(false));
    returnValue.Add(ToGenericStringItem(true));

    return returnValue;
  }
}
