/*
 * Sentinel ints and shared limits: All (-2), None (-1) and Empty (0), plus decimal, date and
 * regex-timeout bounds. ToString gives the French label for All or None, and ToGenericStringItem
 * pairs the number's text with that label.
 */
using GaldeZa.Enums;
using GaldeZa.Models;

namespace GaldeZa.Constants;

public static class Constants
{
    public const int All = -2;
    public const int None = -1;
    public const int Empty = 0;

    public const int MaxFileSize = 8192000; // 8MB

    /// <summary>
    /// Any gender other than Male takes the feminine form, and Empty or any other value gives an
    /// empty label; for example (-2, Female) gives "Toutes".
    /// </summary>
    public static string ToString(int value, GenderEnum gender = GenderEnum.Male)
    {
        switch (value)
        {
            case All:
                return gender switch
                {
                    GenderEnum.Male => "Tous",
                    _ => "Toutes"
                };

            case None:
                return gender switch
                {
                    GenderEnum.Male => "Aucun",
                    _ => "Aucune"
                };

            default:
                return string.Empty;
        }
    }

    public static GenericStringItem ToGenericStringItem(int value, GenderEnum gender = GenderEnum.Male)
    {
        return new GenericStringItem(value.ToString(), ToString(value, gender));
    }

    public const decimal MinDecimal = -9999999999.99M;
    public const decimal MaxDecimal = 9999999999.99M;

    public static readonly DateTime MinDate = new(1900, 1, 1);
    public static readonly DateTime MaxDate = new(2999, 12, 31);

    public static readonly TimeSpan RegexTimeout = TimeSpan.FromMinutes(1);
}
