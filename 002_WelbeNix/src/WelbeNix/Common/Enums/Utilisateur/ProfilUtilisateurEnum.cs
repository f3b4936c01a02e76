/*
 * Three byte-sized profile codes numbered 1 to 3, leaving the default 0 unnamed.
 */
namespace WelbeNix.Common.Enums.Utilisateur;

public enum ProfilUtilisateurEnum : byte
{
    Utilisateur = 1,
    Manager = 2,
    Administrateur = 3,
}
