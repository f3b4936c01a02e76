/*
 * Handles client-side authentication calls: sign-in, sending a password reset link, resetting a
 * password and setting a password are each POSTed to an Authentication route inside the page
 * loading indicator. AutoSigningAsync first reads stored token values through the JS runtime. It
 * calls the server for the session only when those values pass three checks, and it returns null
 * otherwise or when the server reply is not ok.
 */
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;
using System.Net;
using System.Text;
using Microsoft.JSInterop;
using WelbeNix.Common.Dto.Authentication;
using WelbeNix.Common.Dto.Utilisateur;

namespace WelbeNix.Web.Services.Authentication;

public class AuthenticationService : IAuthenticationService
{
   
   private readonly IHttpClientService _httpClientService;
   private readonly IJavascriptService _javascriptService;
   /// <summary>
   /// Used only by AutoSigningAsync, to read the token values.
   /// </summary>
   private readonly IJSRuntime _jsRuntime;

   public AuthenticationService(IHttpClientService httpClientService, IJavascriptService javascriptService, IJSRuntime jsRuntime)
   {
      _httpClientService = httpClientService;
      _javascriptService = javascriptService;
      _jsRuntime         = jsRuntime;
   }
   
   /// <summary>
   /// Returns the server's result with an AuthenticationTokenDto as content, and this method does
   /// not store the token itself.
   /// </summary>
   public async Task<GenericContentResult<AuthenticationTokenDto>> SignInAsync(AuthenticationSignInDto authenticationSignInDto)
   {
      await _javascriptService.ShowPageLoadingAsync();

      var requestString = new StringBuilder();
      requestString.Append("Authentication/SignIn");
      
      using var content = new StringContent(SerializationTextJsonHelper.Serialize(authenticationSignInDto), Encoding.UTF8, "application/json");
      var result = await _httpClientService.PostToGenericContentResultAsync<AuthenticationTokenDto>(requestString.ToString(), content);
      
      await _javascriptService.HidePageLoadingAsync();
      return result;
   }
   
   public async Task<GenericResult> SendResetPasswordLinkAsync(string utilisateurMail)
   {
      await _javascriptService.ShowPageLoadingAsync();

      var requestString = new StringBuilder();
      requestString.Append("Authentication/SendResetPasswordLink");
      requestString.Append($"?utilisateurMail={WebUtility.UrlEncode($"{utilisateurMail}")}");
      
      var result = await _httpClientService.PostToGenericResultAsync(requestString.ToString());
      
      await _javascriptService.HidePageLoadingAsync();
      return result;
   }
   
   public async Task<GenericResult> ResetPasswordAsync(AuthenticationResetPasswordDto authenticationResetPasswordDto)
   {
      await _javascriptService.ShowPageLoadingAsync();

      var requestString = new StringBuilder();
      requestString.Append("Authentication/ResetPassword");

      using var content = new StringContent(SerializationTextJsonHelper.Serialize(authenticationResetPasswordDto), Encoding.UTF8, "application/json");
      var result = await _httpClientService.PostToGenericResultAsync(requestString.ToString(), content);
      
      await _javascriptService.HidePageLoadingAsync();
      return result;
   }
   
   /// <summary>
   /// Same shape as ResetPasswordAsync, with a JSON body and a GenericResult back; only the route
   /// differs.
   /// </summary>
   public async Task<GenericResult> SetPasswordAsync(AuthenticationSetPasswordDto authenticationSetPasswordDto)
   {
      await _javascriptService.ShowPageLoadingAsync();

      var requestString = new StringBuilder();
      requestString.Append("Authentication/SetPassword");
      
      using var content = new StringContent(SerializationTextJsonHelper.Serialize(authenticationSetPasswordDto), Encoding.UTF8, "application/json");
      var result = await _httpClientService.PostToGenericResultAsync(requestString.ToString(), content);
      
      await _javascriptService.HidePageLoadingAsync();
      return result;
   }
   
   public async Task<UtilisateurSessionDto?> AutoSigningAsync()
   {
      // Get vars
      var tokensVars = await AuthenticationHttpMessageHandlerVars.GetVarsAsync(_jsRuntime);
      // Without a stored token uid there is no session to restore, and no server call is made.
      if (string.IsNullOrWhiteSpace(tokensVars.UtilisateurTokenUid)) return null;
      // The refresh date needs a 20-minute margin. With refresh expiry at 10:30 and now at 10:15,
      // 10:10 is earlier than 10:15, so null is returned; at 10:05, 10:10 is not earlier, so the
      // check passes.
      if (tokensVars.UtilisateurTokenRefreshExpirationDate.AddMinutes(-20) < DateTime.Now) return null;
      // The absolute expiry is checked with no margin.
      if (tokensVars.UtilisateurTokenAbsolutExpirationDate < DateTime.Now) return null;
      
      // Get utilisateurSessionDto with token
      await _javascriptService.ShowPageLoadingAsync();

      var requestString = new StringBuilder();
      requestString.Append("Authentication/GetUtilisateurSessionDto");
      
      var genericContentResult = await _httpClientService.PostToGenericContentResultAsync<UtilisateurSessionDto>(requestString.ToString());
      
      await _javascriptService.HidePageLoadingAsync();
      // A failed reply is reduced to null, so callers cannot tell it apart from a missing or
      // expired token.
      if (!genericContentResult.IsOk) return null;
      return genericContentResult.Content;
   }
}
