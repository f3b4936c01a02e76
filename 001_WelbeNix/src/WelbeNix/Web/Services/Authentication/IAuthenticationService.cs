using GaldeZa.Models;
using WelbeNix.Common.Dto.Authentication;
using WelbeNix.Common.Dto.Utilisateur;

namespace WelbeNix.Web.Services.Authentication;

/// <summary>
/// Contract for authentication calls; AutoSigningAsync yields null when no session can be restored.
/// </summary>
public interface IAuthenticationService
{
   Task<GenericContentResult<AuthenticationTokenDto>> SignInAsync(AuthenticationSignInDto authenticationSignInDto);
   Task<GenericResult> SendResetPasswordLinkAsync(string utilisateurMail);
   Task<GenericResult> ResetPasswordAsync(AuthenticationResetPasswordDto authenticationResetPasswordDto);
   Task<GenericResult> SetPasswordAsync(AuthenticationSetPasswordDto authenticationSetPasswordDto);
   Task<UtilisateurSessionDto?> AutoSigningAsync();
}
