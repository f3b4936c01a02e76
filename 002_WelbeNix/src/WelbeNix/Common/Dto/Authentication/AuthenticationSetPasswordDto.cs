/*
 * Groups a set-password token, a mail and a password. Unlike the reset shape, the token starts at
 * Guid.Empty.
 */
namespace WelbeNix.Common.Dto.Authentication;

public class AuthenticationSetPasswordDto
{
    public Guid UtilisateurSetPasswordToken { get; set; } = Guid.Empty;
    public string UtilisateurMail { get; set; } = string.Empty;
    public string UtilisateurPassword { get; set; } = string.Empty;
}
