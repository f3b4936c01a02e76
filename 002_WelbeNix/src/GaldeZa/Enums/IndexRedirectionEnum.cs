/*
 * Three byte-backed values, UtilisateurNew, UtilisateurApplicationNew and OneTimeSecret, numbered
 * 1 to 3.
 */
namespace GaldeZa.Enums;

public enum IndexRedirectionEnum : byte
{
    UtilisateurNew = 1,
    UtilisateurApplicationNew = 2,
    OneTimeSecret = 3
}
