/*
 * Renders the user's pop-up menu as an overlay with a title, a subtitle, a close link and two
 * actions: open the user's own account, and log out. It keeps no open state of its own. IsVisible
 * from the parent picks the visible or invisible class, and Close raises OnClose so the parent can
 * clear its flag. Title, SubTitle and IsVisible start as empty strings and false from the
 * constructor until the parent sets them.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using WelbeNix.Common.Dto.Utilisateur;

namespace WelbeNix.Web.Components.Layout
{
    public class TopHeaderUtilisateurCtxMenu : ComponentBase
    {
        #region VARIABLES
        [Inject] NavigationManager? NavigationManager { get; set; }
        #endregion
        #region PARAMETERS
        [Parameter] public EventCallback OnClose { get; set; }
        [CascadingParameter(Name = "CurrentUtilisateurSessionDto")] protected UtilisateurSessionDto? CurrentUtilisateurSessionDto { get; set; }

        [Parameter]
        public bool IsVisible { get; set; }
        [Parameter]
        public string? Title { get; set; }
        [Parameter]
        public string? SubTitle { get; set; }
        public TopHeaderUtilisateurCtxMenu()
        {
            IsVisible = false;
            Title = string.Empty;
            SubTitle = string.Empty;
        }

        /// <summary>
        /// This is the path by which the parent learns to hide the menu. The overlay's handler also
        /// receives clicks that bubble up from its children, so a click anywhere in the menu leads
        /// here.
        /// </summary>
        protected void Close() {
            OnClose.InvokeAsync();
        }

        /// <summary>
        /// Does nothing without a session. Otherwise it first raises OnClose, then clears its own
        /// fields, then navigates; the parent's next parameter update replaces those field values.
        /// </summary>
        protected void GoToMyAccount() {
            if (CurrentUtilisateurSessionDto == null) return;

            this.Close();

            this.IsVisible = false;
            this.Title = string.Empty;
            this.SubTitle = string.Empty;

            // The relative path resolves against the app's base URI, giving compte/edit/ followed
            // by the session's UtilisateurUid.
            NavigationManager.NavigateTo($"compte/edit/{CurrentUtilisateurSessionDto.UtilisateurUid}", false);
        }

        /// <summary>
        /// Unlike GoToMyAccount, this does not raise OnClose itself before navigating to the logout
        /// route.
        /// </summary>
        protected void LogOut() {
            this.IsVisible = false;
            this.Title = string.Empty;
            this.SubTitle = string.Empty;

            NavigationManager.NavigateTo($"authentication/logout/", false);
        }

        #endregion

        protected override void BuildRenderTree(RenderTreeBuilder builder) {
            builder.OpenElement(0, "div");
            // IsVisible picks the class; for example, true yields "top-header-utilisateur-overlay
            // row margin-none  visible ".
            builder.AddAttribute(1, "class", "top-header-utilisateur-overlay row margin-none " + (IsVisible ? " visible" : " invisible") + " ");
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "holder");

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "content");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "title ico");
            builder.AddContent(9, Title);
            builder.CloseElement();

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "subtitle");
            builder.AddContent(12, SubTitle);
            builder.CloseElement();

            builder.OpenElement(13, "a");
            builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
            builder.AddAttribute(15, "class", "close");
            builder.AddContent(16, "\u00A0");
            builder.CloseElement();

            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "form-group");

            builder.OpenComponent<NavLink>(19);
            // This NavLink has no href, so the action comes only from the onclick handler.
            builder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoToMyAccount));
            builder.AddAttribute(21, "class", "ico-user-black mb-5");
            builder.AddAttribute(22, "ChildContent", (RenderFragment)(linkBuilder => linkBuilder.AddContent(23, "Mon compte")));
            builder.CloseComponent();

            builder.OpenComponent<NavLink>(24);
            builder.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, LogOut));
            builder.AddAttribute(26, "class", "ico-stop-black");
            builder.AddAttribute(27, "ChildContent", (RenderFragment)(linkBuilder => linkBuilder.AddMarkupContent(28, "Se déconnecter")));
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

    }
}
