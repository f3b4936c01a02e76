/*
 * Logs the user out and shows a fixed "disconnected" screen. While the component initializes, it
 * clears the browser's session storage and then its local storage through JS interop, and sets the
 * cascaded session DTO to null. Assigning null changes only this component's property, not the
 * value the ancestor cascades. The page is rendered by hand inside the anonymous layout, and its
 * single button sends the browser back to the root with a full page load.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Web.Components.Layout;

namespace WelbeNix.Web.Pages.Authentication
{
    [Route("/authentication/logout/")]
    public class AuthenticationLogout : ComponentBase
    {
        [Inject]
        private IJSRuntime JsRuntime { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        #region PARAMETERS

        [CascadingParameter(Name = "CurrentUtilisateurSessionDto")]
        protected UtilisateurSessionDto CurrentUtilisateurSessionDto { get; set; }

        #endregion

        protected override async Task OnInitializedAsync()
        {
            // Both clears are awaited in turn, so the session DTO is nulled only after both
            // storages have been emptied; if either JS call throws, the DTO is left as it was.
            await JsRuntime.InvokeVoidAsync("sessionStorage.clear");
            await JsRuntime.InvokeVoidAsync("localStorage.clear");
            CurrentUtilisateurSessionDto = null;
        }

        private void GoToIdentification()
        {
            // forceLoad makes the browser request "/" from the server instead of routing on the
            // client, so all in-memory component state from the logged-in session is discarded.
            NavigationManager.NavigateTo("/", forceLoad: true);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<AnonymousLayout>(0);
            // The layout's body is passed as a ChildContent fragment; the sequence numbers are
            // fixed literals so the diffing can match frames between renders, and gaps in them do
            // no harm.
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(2, "section");
                content.AddAttribute(3, "class", "row margin-none anonymous");

                content.OpenElement(4, "article");
                content.AddAttribute(5, "class", "col-4");

                content.OpenComponent<TopHeaderAnonymous>(6);
                content.CloseComponent();

                content.OpenElement(8, "section");
                content.AddAttribute(9, "class", "row justify-center align-center h-100");

                content.OpenElement(10, "article");
                content.AddAttribute(11, "class", "col-8 mr-10");

                content.OpenElement(12, "div");
                content.AddAttribute(13, "class", "loader-holder no-wait");

                content.OpenElement(14, "div");
                content.AddAttribute(15, "class", "loader-container");
                content.AddMarkupContent(16, "<div class=\"msg-title\">Déconnecté</div>");
                content.AddMarkupContent(17, "<div class=\"msg-detail\">Vous êtes déconnecté</div>");

                content.OpenElement(18, "div");
                content.OpenElement(19, "a");
                // Creating the callback with this as receiver means the component is re-rendered
                // after the click handler runs.
                content.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoToIdentification));
                content.AddAttribute(21, "class", "btn bg-blue-light mr-0 mt-10");
                content.AddContent(22, "Revenir à l'identification");
                content.CloseElement(); // a
                content.CloseElement(); // div

                content.CloseElement(); // loader-container
                content.CloseElement(); // loader-holder
                content.CloseElement(); // article col-8
                content.CloseElement(); // section
                content.CloseElement(); // article col-4

                // The empty cover article is added after the col-4 article closes, so it is its
                // sibling inside the outer section.
                content.AddMarkupContent(23, "<article class=\"col-8 m-0 cover\"></article>");
                content.CloseElement(); // section anonymous
            }));
            builder.CloseComponent();
        }
    }
}
