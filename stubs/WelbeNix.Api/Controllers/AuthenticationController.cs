// Stand-in for the WelbeNix API server: sign-in, session, token renewal and passwords.
using System.Net;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Data;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Dto.Authentication;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Common.Enums.Utilisateur;

namespace WelbeNix.Api.Controllers;

public class AuthenticationController : StandInController
{
    private const int SignInAttemptMax = 5;
    public const string PasswordRuleMessage = "Le mot de passe doit contenir au moins 8 caractères, une majuscule, une minuscule, un chiffre et un caractère spécial (#!-*@$.,).";

    [HttpPost, Anonymous]
    public IActionResult SignIn([FromBody] AuthenticationSignInDto authenticationSignInDto)
    {
        var utilisateur = Store.FindUtilisateurByMail(authenticationSignInDto.UtilisateurMail);
        if (utilisateur == null) return Refuse("E-mail ou mot de passe incorrect.");

        var now = DateTime.Now;
        if (utilisateur.UtilisateurSignInAttemptNb >= SignInAttemptMax && utilisateur.UtilisateurSignInAttemptExpirationDate > now)
            return Refuse("Trop de tentatives de connexion : votre compte est bloqué pendant 15 minutes.");

        if (!Store.CheckPassword(utilisateur, authenticationSignInDto.UtilisateurPassword))
        {
            utilisateur.UtilisateurSignInAttemptNb = utilisateur.UtilisateurSignInAttemptExpirationDate > now ? utilisateur.UtilisateurSignInAttemptNb + 1 : 1;
            utilisateur.UtilisateurSignInAttemptExpirationDate = now.AddMinutes(15);
            return Refuse("E-mail ou mot de passe incorrect.");
        }
        if (!utilisateur.UtilisateurSetPasswordIs) return Refuse("Votre compte n'est pas encore activé : utilisez le lien reçu par e-mail pour définir votre mot de passe.");
        if (utilisateur.StatutUtilisateurId is StatutUtilisateurEnum.Inactif or StatutUtilisateurEnum.Refuse) return Refuse("Votre compte n'est pas actif.");

        utilisateur.UtilisateurSignInAttemptNb = 0;
        utilisateur.UtilisateurWebTokenUid = Guid.NewGuid();
        utilisateur.UtilisateurWebTokenRefreshUid = Guid.NewGuid();
        utilisateur.UtilisateurWebTokenIdleExpirationDate = now.AddMinutes(Store.Options.TokenRefreshTimeOutMinutes);
        utilisateur.UtilisateurWebTokenAbsolutExpirationDate = now.AddMinutes(Store.Options.TokenAbsolutTimeOutMinutes);
        Store.UtilisateurConnexions.Add(new UtilisateurConnexion(utilisateur.UtilisateurUid, now));

        return Ok(new AuthenticationTokenDto
        {
            UtilisateurWebTokenUid = utilisateur.UtilisateurWebTokenUid,
            UtilisateurWebTokenRefreshUid = utilisateur.UtilisateurWebTokenRefreshUid,
            UtilisateurSessionDto = utilisateur.ToUtilisateurSessionDto(),
            UtilisateurWebTokenRefreshTimeOut = Store.Options.TokenRefreshTimeOutMinutes,
            UtilisateurWebTokenAbsolutTimeOut = Store.Options.TokenAbsolutTimeOutMinutes,
        });
    }

    [HttpPost]
    public UtilisateurSessionDto GetUtilisateurSessionDto() => CurrentUtilisateur.ToUtilisateurSessionDto();

    /// <summary>New token and refresh uid for a refresh uid still valid; the absolute expiry stays.</summary>
    [HttpPost, Anonymous]
    public IActionResult RefreshToken([FromQuery] Guid utilisateurTokenRefreshUid)
    {
        var now = DateTime.Now;
        var utilisateur = Store.Utilisateurs.Find(x => utilisateurTokenRefreshUid != Guid.Empty && x.UtilisateurWebTokenRefreshUid == utilisateurTokenRefreshUid);
        if (utilisateur == null || utilisateur.UtilisateurWebTokenIdleExpirationDate <= now || utilisateur.UtilisateurWebTokenAbsolutExpirationDate <= now)
            return StatusCode(StatusCodes.Status401Unauthorized, "Votre session a expiré, veuillez vous reconnecter.");

        utilisateur.UtilisateurWebTokenUid = Guid.NewGuid();
        utilisateur.UtilisateurWebTokenRefreshUid = Guid.NewGuid();
        utilisateur.UtilisateurWebTokenIdleExpirationDate = now.AddMinutes(Store.Options.TokenRefreshTimeOutMinutes);
        return Ok(new AuthenticationRefreshTokenResponseDto
        {
            UtilisateurTokenUid = utilisateur.UtilisateurWebTokenUid,
            UtilisateurTokenRefreshUid = utilisateur.UtilisateurWebTokenRefreshUid,
            UtilisateurTokenRefreshTimeOut = Store.Options.TokenRefreshTimeOutMinutes,
        });
    }

    /// <summary>Mails a reset link valid one day; answers the same whether the mail is known or not.</summary>
    [HttpPost, Anonymous]
    public IActionResult SendResetPasswordLink([FromQuery] string? utilisateurMail)
    {
        var utilisateur = Store.FindUtilisateurByMail(utilisateurMail ?? string.Empty);
        if (utilisateur != null && utilisateur.StatutUtilisateurId is not (StatutUtilisateurEnum.Inactif or StatutUtilisateurEnum.Refuse))
        {
            utilisateur.UtilisateurLostPasswordToken = Guid.NewGuid();
            utilisateur.UtilisateurLostPasswordExpirationDate = DateTime.Now.AddDays(1);
            var link = MailOutbox.Link($"authentication/resetpassword/{utilisateur.UtilisateurLostPasswordToken}/");
            MailOutbox.Send(utilisateur.UtilisateurMail, "Réinitialisation de votre mot de passe",
                $"<p>Bonjour {WebUtility.HtmlEncode(utilisateur.UtilisateurPrenom)},</p><p>Pour choisir un nouveau mot de passe, cliquez sur ce lien (valable 24 heures) :</p><p><a href=\"{link}\">{link}</a></p>");
        }
        return Ok();
    }

    [HttpPost, Anonymous]
    public IActionResult ResetPassword([FromBody] AuthenticationResetPasswordDto authenticationResetPasswordDto)
    {
        var utilisateur = Store.FindUtilisateurByMail(authenticationResetPasswordDto.UtilisateurMail);
        if (utilisateur == null || utilisateur.UtilisateurLostPasswordToken == Guid.Empty
            || utilisateur.UtilisateurLostPasswordToken != authenticationResetPasswordDto.UtilisateurLostPasswordToken
            || utilisateur.UtilisateurLostPasswordExpirationDate < DateTime.Now)
            return Refuse("Ce lien de réinitialisation n'est pas valide pour cet e-mail ou a expiré.");
        if (!IsStrongPassword(authenticationResetPasswordDto.UtilisateurPassword)) return Refuse(PasswordRuleMessage);

        Store.SetPassword(utilisateur, authenticationResetPasswordDto.UtilisateurPassword);
        utilisateur.UtilisateurLostPasswordToken = Guid.Empty;
        utilisateur.UtilisateurSignInAttemptNb = 0;
        return Ok();
    }

    [HttpPost, Anonymous]
    public IActionResult SetPassword([FromBody] AuthenticationSetPasswordDto authenticationSetPasswordDto)
    {
        var utilisateur = Store.FindUtilisateurByMail(authenticationSetPasswordDto.UtilisateurMail);
        if (utilisateur == null || utilisateur.UtilisateurSetPasswordToken == Guid.Empty
            || utilisateur.UtilisateurSetPasswordToken != authenticationSetPasswordDto.UtilisateurSetPasswordToken
            || utilisateur.UtilisateurSetPasswordExpirationDate < DateTime.Now)
            return Refuse("Ce lien de définition du mot de passe n'est pas valide pour cet e-mail ou a expiré.");
        if (!IsStrongPassword(authenticationSetPasswordDto.UtilisateurPassword)) return Refuse(PasswordRuleMessage);

        Store.SetPassword(utilisateur, authenticationSetPasswordDto.UtilisateurPassword);
        utilisateur.UtilisateurSetPasswordToken = Guid.Empty;
        utilisateur.UtilisateurSetPasswordIs = true;
        return Ok();
    }

    /// <summary>The rule the password pages print: 8 characters, upper and lower case, a digit and one of #!-*@$.,</summary>
    public static bool IsStrongPassword(string? password) =>
        password != null && password.Length >= 8 && Regex.IsMatch(password, "[A-Z]") && Regex.IsMatch(password, "[a-z]")
        && Regex.IsMatch(password, "[0-9]") && Regex.IsMatch(password, @"[#!\-*@$.,]");
}
