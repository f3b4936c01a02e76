/*
 * Five byte-sized user status codes numbered 1 to 5, so the default 0 names none.
 */
namespace WelbeNix.Common.Enums.Utilisateur;

public enum StatutUtilisateurEnum : byte
{
    AValider = 1,
    Actif = 2,
    Anomalie = 3,
    Inactif = 4,
    Refuse = 5,
}
