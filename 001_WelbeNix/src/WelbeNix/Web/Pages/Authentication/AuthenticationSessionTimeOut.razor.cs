/*
 * Handles an expired session: on init it clears the browser's sessionStorage and localStorage
 * through JS interop and drops its copy of the cascaded user session. GoToIdentification then
 * sends the user back to the root with a full page reload.
 */
using Microsoft.AspNetCore.Components;
using WelbeNix.Common.Dto.Utilisateur;
using Microsoft.JSInterop;

namespace WelbeNix.Web.Pages.Authentication;

public partial class AuthenticationSessionTimeOut
{
    #region Injections
    #endregion

    #region Services
    [Inject]
    private IJSRuntime JsRuntime { get; set; } = default!;

    [Inject]
    private NavigationManager NavigationManager { get; set; } = default!;

    #endregion

    #region Parameters
    [CascadingParameter(Name = "CurrentUtilisateurSessionDto")]
    protected UtilisateurSessionDto? CurrentUtilisateurSessionDto { get; set; }
    #endregion

    #region Global
    #endregion
    #region Private

    #endregion
    #region Lifecycle
    protected override async Task OnInitializedAsync()
    {
        await JsRuntime.InvokeVoidAsync("sessionStorage.clear");
        await JsRuntime.InvokeVoidAsync("localStorage.clear");

        // This only nulls this component's own copy of the cascading value; the ancestor that
        // supplies it keeps its value.
        CurrentUtilisateurSessionDto = null;
    }
    #endregion
    #region Validation
    private void GoToIdentification()
    {
        // Passing true forces a full browser reload, so the app restarts from the server with no
        // in-memory state left over.
        NavigationManager.NavigateTo("/", true);
    }
    #endregion
    #region Submition
    #endregion
    #region Check
    #endregion

    #region Persistance

    #endregion
}
