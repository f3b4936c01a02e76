/*
 * Sign-in page logic that validates the mail and password inputs, clears any stored authentication
 * variables, calls the sign-in service, and on success saves the returned token data, passes the
 * new session to the cascading callback and navigates to a page chosen from the current URL's
 * query string. On failure it shows an error notification and empties the password.
 */
using GaldeZa.Enums;
using GaldeZa.Models;
using GaldeZa.Services;

using WelbeNix.Common.Dto.Authentication;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Web.Components.Shared.InputString;
using WelbeNix.Web.Services.Authentication;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System.Web;

namespace WelbeNix.Web.Pages.Authentication;

public partial class AuthenticationSignIn
{
    [Inject] private IJSRuntime JsRuntime         { get; set; } = null!;
    [Inject] private IJavascriptService           JavascriptService         { get; set; } = null!;
    [Inject] private NavigationManager            NavigationManager         { get; set; } = null!;
    [Inject] private IValidationService           ValidationService         { get; set; } = null!;
    [Inject] private IAuthenticationService        AuthenticationService      { get; set; } = null!;
    [CascadingParameter (Name = "OnUtilisateurSessionChanged")]
    public EventCallback<UtilisateurSessionDto> OnUtilisateurSessionChanged { get; set; }

    protected InputString?       UtilisateurMailInputString { get; set; } = null;
    protected string UtilisateurMail              { get; set; } = string.Empty;
    protected InputString?       UtilisateurPasswordInputString { get; set; } = null;
    protected string UtilisateurPassword          { get; set; } = string.Empty;

    protected async Task ValidateAsync()
    {
        // A failed validation returns before any stored authentication data is touched.
        if (!await CheckAsync())
        {
            return;
        }

        // Clearing happens before the sign-in call, so a rejected sign-in leaves no earlier token
        // stored.
        await AuthenticationHttpMessageHandlerVars.ClearAsync(JsRuntime);
        GenericContentResult<AuthenticationTokenDto> result = await AuthenticationService.SignInAsync(new AuthenticationSignInDto { UtilisateurMail = UtilisateurMail, UtilisateurPassword = UtilisateurPassword });
        if (result.IsOk)
        {
            // Saving comes before the session callback and the navigation, so the stored variables
            // already exist when other components react.
            await AuthenticationHttpMessageHandlerVars.SaveVarsAsync(result.Content, JsRuntime);
            await OnUtilisateurSessionChanged.InvokeAsync(result.Content.UtilisateurSessionDto);
            RedirectToHome(result.Content.UtilisateurSessionDto);
        }
        else
        {
            await JavascriptService.ShowNotificationAsync(result.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            // Only the password is reset; the mail stays filled for another try.
            UtilisateurPassword = string.Empty;
        }
    }

    private async Task<bool> CheckAsync()
    {
        // The rules are cleared first so that repeated submits do not pile up duplicate rules.
        ValidationService.Rules.Clear();

        ValidationService.AddRule(ValidationInputStringRule.TestEnum.Email,           UtilisateurMailInputString!);
        ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty,   UtilisateurPasswordInputString!);

        return await ValidationService.CheckAsync();
    }

    private void RedirectToHome(UtilisateurSessionDto utilisateurSessionDto)
    {
        // This stays the target when the "redirect" query value is missing or empty, or matches
        // none of the three enum values below.
        string redirectPage = "home/";
        if (!string.IsNullOrEmpty(HttpUtility.ParseQueryString(new Uri(NavigationManager.Uri).Query)["redirect"]))
        {
            // The "redirect" value is read as a byte and compared to the enum's byte values;
            // "redirectparam" is appended as is, so "?redirect=X&redirectparam=42" with X equal to
            // OneTimeSecret gives "/secret/avertissement/42".
            byte redirectInt = HttpUtility.ParseQueryString(new Uri(NavigationManager.Uri).Query)["redirect"]!.ToByte();
            string redirectParam = HttpUtility.ParseQueryString(new Uri(NavigationManager.Uri).Query)["redirectparam"]!;
            if (redirectInt == (byte)IndexRedirectionEnum.UtilisateurNew)
            {
                redirectPage = "/configuration/utilisateur/edit/" + redirectParam;
            }
            else if (redirectInt == (byte)IndexRedirectionEnum.UtilisateurApplicationNew)
            {
                // Both new-user cases lead to the same edit page.
                redirectPage = "/configuration/utilisateur/edit/" + redirectParam;
            }
            else if (redirectInt == (byte)IndexRedirectionEnum.OneTimeSecret)
            {
                redirectPage = "/secret/avertissement/" + redirectParam;
            }
        }
        // With forceLoad false the navigation stays client-side, and with replace false it adds a
        // history entry.
        NavigationManager.NavigateTo(redirectPage, false, false);
    }
}
