/*
 * Int-backed, numbered 1 to 12 in calendar order; Month converts these values to French labels.
 */
namespace GaldeZa.Enums;

public enum MonthEnum
{
    Janvier = 1,
    Fevrier = 2,
    Mars = 3,
    Avril = 4,
    Mai = 5,
    Juin = 6,
    Juillet = 7,
    Aout = 8,
    Septembre = 9,
    Octobre = 10,
    Novembre = 11,
    Decembre = 12,
}
