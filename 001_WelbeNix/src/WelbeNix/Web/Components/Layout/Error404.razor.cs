/*
 * Gives the not-found page one action: returning to the site root with a full page reload.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace WelbeNix.Web.Components.Layout
{
    public partial class Error404
    {
        [Inject]
        private NavigationManager NavigationManager { get; set; } = default!;

        private void GoToIdentification() => NavigationManager.NavigateTo("/", true);
    }
}
