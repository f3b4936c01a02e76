/*
 * Produces random colours, colours derived from a text, HTML and CSS strings, and lightened
 * copies. The text-derived colour mixes the text's length, a number from GetNumberFromText and a
 * few of its characters. Repeated add and subtract loops pull each channel into 0-255 before
 * Color.FromArgb, which rejects any value outside that range. The same text always gives the same
 * colour.
 */
using System.Drawing;
using System.Security.Cryptography;
using GaldeZa.Constants;

namespace GaldeZa.Helpers;

public static class ColorHelper
{
  public static Color GetRandomColor()
  {
    // GetInt32's upper bound is exclusive, so each channel falls in 0-254.
    return Color.FromArgb(RandomNumberGenerator.GetInt32(0, 255), RandomNumberGenerator.GetInt32(0, 255),
      RandomNumberGenerator.GetInt32(0, 255));
  }

  public static Color GetRandomColor(string text)
  {
    if (string.IsNullOrEmpty(text))
    {
      return Color.Black;
    }

    var fixedLuminosity = 0;

    // Worked example for "abc": length 3 gives number 6, so steps of 3*7=21 reach 273, and
    // subtracting 'c' (99) leaves 174. The even number makes the first part 3*174=522, and
    // subtracting '4' (52) six times brings it to 210. The second part is
    // 210-174+'B'(66)-'a'(97)=5. Since 6 mod 3 is 0, the colour is (5, 210, 210).
    while (fixedLuminosity < 255)
    {
      fixedLuminosity += text.Length * (GetNumberFromText(text) + 1);
    }

    while (fixedLuminosity > 255)
    {
      fixedLuminosity -= text.Substring(text.Length - 1, 1)[0];
    }

    int firstPartHashCode;

    if (GetNumberFromText(text) % 2 == 0)
    {
      firstPartHashCode = text.Length * fixedLuminosity;
    }
    else
    {
      // ^ is bitwise XOR, not a power: a one-character text has number 1, which gives 2 XOR 3 = 1.
      firstPartHashCode = (GetNumberFromText(text) + 1) ^ (2 + text.Length);
    }

    while (firstPartHashCode > 255)
    {
      if (text.Length < 5)
      {
        firstPartHashCode -= "4"[0];
      }
      else
      {
        firstPartHashCode -= text.ToLower().Substring(4, 1)[0];
      }
    }

    while (firstPartHashCode < 0)
    {
      firstPartHashCode += text.Length;
    }

    int secondPartHashCode;

    if (text.Length > 1)
    {
      secondPartHashCode = firstPartHashCode - fixedLuminosity + text.ToUpper().Substring(1, 1)[0] -
        text.ToLower().Substring(0, 1)[0];
    }
    else
    {
      secondPartHashCode = firstPartHashCode - fixedLuminosity + text.ToUpper().Substring(0, 1)[0];
    }

    while (secondPartHashCode < 0)
    {
      secondPartHashCode += text.Length * 33;
    }

    while (secondPartHashCode > 255)
    {
      secondPartHashCode -= text.Length * 4;
    }

    //These value can't be out of limit in normal use but when text.Length = 1 or 2 it is
    if (fixedLuminosity < 0)
    {
      fixedLuminosity = text.ToLower().Substring(0, 1)[0] % 256;
    }

    if (firstPartHashCode < 0)
    {
      firstPartHashCode = text.ToLower().Substring(2, 1)[0];
    }

    if (secondPartHashCode < 0)
    {
      secondPartHashCode = text.ToLower().Substring(1, 1)[0];
    }

    // The number mod 3 decides which derived value goes to each of red, green and blue.
    if (GetNumberFromText(text) % 3 == 0)
    {
      return Color.FromArgb(secondPartHashCode, firstPartHashCode, firstPartHashCode);
    }
    else if (GetNumberFromText(text) % 3 == 1)
    {
      return Color.FromArgb(secondPartHashCode, fixedLuminosity, firstPartHashCode);
    }
    else
    {
      return Color.FromArgb(fixedLuminosity, firstPartHashCode, secondPartHashCode);
    }
  }

  private static int GetNumberFromText(string text)
  {
    var returnValue = text.Length;

    // Lengths up to 2 pass through unchanged; 4 becomes 8, 6 becomes 24, 9 becomes 12, 15 becomes
    // 5, 25 becomes 10, and 7 stays 7.
    if (returnValue > 2)
    {
      if (returnValue % 2 == 0)
      {
        if (returnValue > 4)
        {
          returnValue *= 4;
        }
        else
        {
          returnValue *= 2;
        }
      }
      else if (returnValue % 3 == 0)
      {
        if (returnValue > 10)
        {
          returnValue /= 3;
        }
        else
        {
          returnValue += 3;
        }
      }
      else if (returnValue % 5 == 0)
      {
        if (returnValue > 18)
        {
          returnValue -= 15;
        }
        else
        {
          returnValue++;
        }
      }
    }

    return returnValue;
  }

  public static Color FromHtml(string value)
  {
    return ColorTranslator.FromHtml(value);
  }

  public static string ToCssRgba(Color color)
  {
    if (color == Color.Empty)
    {
      return string.Empty;
    }

    // For example, alpha 128 gives 128/255 rounded to 0.5020.
    var transparency = decimal.Round(color.A / 255m, 4); //Get 4 decimal
    return $"rgba({color.R},{color.G},{color.B},{transparency.ToJs()})";
  }

  public static string ToHtml(Color color)
  {
    return ColorTranslator.ToHtml(color);
  }

  /// <summary>
  /// Each channel is clamped to 0-255 and alpha is kept, so R 200 plus 100 gives 255; a negative
  /// intensity darkens.
  /// </summary>
  public static Color Lighter(Color color, int intensity = 100)
  {
    //Get new Color RGB value, make sure not exceeding 255 (= white)
    var R = Math.Max(Math.Min(color.R + intensity, 255), 0);
    var G = Math.Max(Math.Min(color.G + intensity, 255), 0);
    var B = Math.Max(Math.Min(color.B + intensity, 255), 0);
    return Color.FromArgb(color.A, R, G, B);
  }
}
