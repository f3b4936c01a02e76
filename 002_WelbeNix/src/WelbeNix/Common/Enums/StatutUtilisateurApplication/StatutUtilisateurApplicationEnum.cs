/*
 * Five byte-sized status codes numbered 1 to 5, so the default value 0 matches no member.
 */
namespace WelbeNix.Common.Enums.StatutUtilisateurApplication;

public enum StatutUtilisateurApplicationEnum : byte
{
    EnAttenteValidationManager = 1,
    EnAttenteActivation = 2,
    Realise = 3,
    Refuse = 4,
    Annule = 5,
}
