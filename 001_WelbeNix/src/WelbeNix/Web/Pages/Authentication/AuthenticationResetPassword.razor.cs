/*
 * Drives the password-reset page: it holds the reset token from a component parameter, the email
 * and the new password in a DTO, and submits them through the authentication service. A submit
 * first validates the inputs and then persists, and the save runs only if validation passes.
 * Validation resets the shared validation service's rules on each call before adding this form's
 * rules. On success a flag is raised; on failure the service's message is shown as a notification.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using WelbeNix.Common.Dto.Authentication;
using WelbeNix.Web.Components.Shared.InputString;
using WelbeNix.Web.Services.Authentication;
using GaldeZa.Services;
using static GaldeZa.Services.ValidationInputStringRule;
using GaldeZa.Enums;

namespace WelbeNix.Web.Pages.Authentication;

public partial class AuthenticationResetPassword
{
    #region Injections
    #endregion

    #region Services
    [Inject]
    private IJavascriptService JavascriptService { get; set; } = default!;

    [Inject]
    private IValidationService ValidationService { get; set; } = default!;

    [Inject]
    private IAuthenticationService AuthenticationService { get; set; } = default!;
    #endregion

    #region Parameters
    [Parameter]
    public Guid UtilisateurLostPasswordToken { get; set; }
    #endregion

    #region Global
    /// <summary>
    /// Assigned in OnInitializedAsync, so it is non-null from then on; the null-forgiving
    /// initializer only silences the warning until then.
    /// </summary>
    protected AuthenticationResetPasswordDto AuthenticationResetPasswordDto { get; set; } = null!;

    protected InputString? UtilisateurMailInputString { get; set; }
    protected InputString? UtilisateurPasswordInputString { get; set; }
    protected InputString? UtilisateurPasswordConfirmInputString { get; set; }
    /// <summary>
    /// The confirmation is kept outside the DTO, so it is used only for the match check and is
    /// never sent with the reset request.
    /// </summary>
    protected string UtilisateurPasswordConfirm { get; set; } = string.Empty;

    /// <summary>
    /// Becomes true only after the service reports success, and nothing here sets it back to false.
    /// </summary>
    protected bool ResetPasswordIs { get; set; } = false;

    #endregion
    #region Private

    #endregion
    #region Lifecycle
    protected override async Task OnInitializedAsync()
    {
        // OnInitializedAsync runs once per component instance, so the token parameter is copied
        // only here; a later change to the parameter does not reach the DTO.
        AuthenticationResetPasswordDto = new AuthenticationResetPasswordDto()
        {
            UtilisateurLostPasswordToken = UtilisateurLostPasswordToken,
            UtilisateurMail = string.Empty,
            UtilisateurPassword = string.Empty
        };

        await base.OnInitializedAsync();
    }
    #endregion
    #region Validation
    protected async Task ValidateAsync()
    {
        await SubmitAsync();
    }
    #endregion
    #region Submition
    /// <summary>
    /// The steps short-circuit: if CheckAsync returns false, SaveAsync is never called, so no reset
    /// request is sent.
    /// </summary>
    protected async Task<bool> SubmitAsync()
    {
        if (!await CheckAsync())
        {
            return false;
        }

        if (!await SaveAsync())
        {
            return false;
        }

        return true;
    }

    private async Task<bool> CheckAsync()
    {
        if (!await CheckResetPasswordAsync())
        {
            return false;
        }

        return true;
    }

    private async Task<bool> SaveAsync()
    {
        if (!await ResetPasswordAsync())
        {
            return false;
        }

        return true;
    }
    #endregion
    #region Check
    private async Task<bool> CheckResetPasswordAsync()
    {
        // Rules on the shared service are cleared first, so a second submit does not stack
        // duplicate rules from the first one.
        ValidationService.Rules.Clear();
        ValidationService.AddRule(TestEnum.Email, UtilisateurMailInputString);
        ValidationService.AddRule(TestEnum.ValueNotEmpty, UtilisateurPasswordInputString);
        ValidationService.AddRule(TestEnum.ValueNotEmpty, UtilisateurPasswordConfirmInputString);

        // The comparison is ordinal and case-sensitive, so "Secret1" and "secret1" count as
        // different passwords.
        if (!AuthenticationResetPasswordDto.UtilisateurPassword.Equals(UtilisateurPasswordConfirm, StringComparison.Ordinal))
        {
            ValidationService.AddRule("Les mots de passe saisis ne correspondent pas", false);
        }

        return await ValidationService.CheckAsync();
    }
    #endregion

    #region Persistance
    private async Task<bool> ResetPasswordAsync()
    {
        var result = await AuthenticationService.ResetPasswordAsync(AuthenticationResetPasswordDto);
        // On failure ResetPasswordIs keeps its current value, and the service's own message is
        // what the user sees.
        if (result.IsOk)
        {
            ResetPasswordIs = true;
            return true;
        }
        else
        {
            await JavascriptService.ShowNotificationAsync(result.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            return false;
        }
    }

    #endregion
}
