/*
 * Groups a lost-password token, a mail and a password. The token defaults to a fresh random Guid
 * on each instance.
 */
namespace WelbeNix.Common.Dto.Authentication;

public class AuthenticationResetPasswordDto
{
    public Guid UtilisateurLostPasswordToken { get; set; } = Guid.NewGuid();
    public string UtilisateurMail { get; set; } = string.Empty;
    public string UtilisateurPassword { get; set; } = string.Empty;
}
