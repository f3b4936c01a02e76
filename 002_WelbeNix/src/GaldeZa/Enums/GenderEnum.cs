/*
 * Constants.ToString uses the masculine label for Male and the feminine label for any other value.
 */
namespace GaldeZa.Enums;

public enum GenderEnum
{
    Male = 1,
    Female = 2
}
