/*
 * Holds the mail and password pair for sign-in, both starting empty.
 */
namespace WelbeNix.Common.Dto.Authentication;

public class AuthenticationSignInDto
{
    public string UtilisateurMail { get; set; } = string.Empty;
    public string UtilisateurPassword { get; set; } = string.Empty;
}
