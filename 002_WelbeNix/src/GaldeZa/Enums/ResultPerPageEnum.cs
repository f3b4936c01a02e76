/*
 * ResultAll is -2, the same value as Constants.All.
 */
namespace GaldeZa.Enums;

public enum ResultPerPageEnum
{
    Result50 = 50,
    Result100 = 100,
    Result250 = 250,
    Result500 = 500,
    ResultAll = -2
}
