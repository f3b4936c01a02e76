/*
 * Parses decimal text into a byte and maps integers to bytes, with every failure becoming 0. The
 * digit-only pattern runs before the byte parse, so signs, spaces and other characters are
 * rejected, while leading zeros such as "007" pass.
 */
using System.Text.RegularExpressions;

namespace GaldeZa.Helpers;

public static class ByteHelper
{
  public static string Format(byte value)
  {
    return value.ToString();
  }

  public static bool IsByte(string value)
  {
    if (string.IsNullOrEmpty(value))
    {
      return false;
    }

    //Check string doesn't contain anything except numeric decimal
    string pattern = @"^[0-9]+$";
    var match = Regex.Match(value, pattern, RegexOptions.None, Constants.Constants.RegexTimeout);

    // Digits alone can still be out of range: "256" passes the pattern but fails byte.TryParse.
    if (!match.Success)
    {
      return false;
    }

    //Try parse
    if (!byte.TryParse(value, out _))
    {
      return false;
    }

    return true;
  }

  public static byte Parse(string value)
  {
    try
    {
      if (string.IsNullOrEmpty(value))
      {
        return 0;
      }

      //Check string doesn't contain anything except numeric decimal
      string pattern = @"^[0-9]+$";
      var match = Regex.Match(value, pattern, RegexOptions.None, Constants.Constants.RegexTimeout);

      if (!match.Success)
      {
        return 0;
      }

      // An overflow such as "300" throws and is caught below, so a result of 0 can't be told apart
      // from a real "0" without IsByte.
      return byte.Parse(value);
    }
    catch
    {
      return 0;
    }
  }

  public static byte Parse(int value)
  {
    // Out-of-range values become 0 rather than wrapping, so 300 gives 0, not 44.
    if (value >= 0 && value <= 255)
    {
      return (byte)value;
    }
    else
    {
      return 0;
    }
  }
}
