using GaldeZa.Models;
using WelbeNix.Common.Dto.Authentication;
using WelbeNix.Common.Dto.Utilisateur;

namespace WelbeNix.Web.Services.Authentication;

/// <summary>
/// Contract for authentication calls; AutoSigningAsync yields null when no session can be restored.
/// Server calls for sign-in and passwords.
/// </summary>
public interface IAuthenticationService
{
   /// <summary>
   /// On success the result holds the token dto returned by the server.
   /// </summary>
   Task<GenericContentResult<AuthenticationTokenDto>> SignInAsync(AuthenticationSignInDto authenticationSignInDto);
   /// <summary>
   /// Envoi un lien à l'utilisateur pour qu'il puisse cliquer dessus pour générer un jeton qu'il pourra par la suite utiliser pour changer son mot de passe.
   /// </summary>
   Task<GenericResult> SendResetPasswordLinkAsync(string utilisateurMail);
   Task<GenericResult> ResetPasswordAsync(AuthenticationResetPasswordDto authenticationResetPasswordDto);
   Task<GenericResult> SetPasswordAsync(AuthenticationSetPasswordDto authenticationSetPasswordDto);
   /// <summary>
   /// Tentative de connection automatique en utilisant le jeton envoyé dans l'url.
   /// </summary>
   Task<UtilisateurSessionDto?> AutoSigningAsync();
}
