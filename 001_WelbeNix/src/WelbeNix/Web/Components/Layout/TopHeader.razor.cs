/*
 * Renders the signed-in top bar: the environment label and version, the logo, a home link, the
 * title, the navigation links, and an account button that opens the user context menu. Version and
 * environment code are read from app settings in OnInitialized, before the first render uses them.
 * Whether the menu is open is held in IsTopHeaderUtilisateurCtxMenuVisible. The account link sets
 * it to true, the menu's OnClose sets it to false, and each render passes it to the menu as
 * IsVisible. IsConfig switches the links between the normal set and a single back-to-home link.
 */
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Common.Enums.Utilisateur;
namespace WelbeNix.Web.Components.Layout
{
    public class TopHeader : ComponentBase {
        #region PARAMETERS
        [Inject] IAppSettingsService? AppSettingsService { get; set; }
        [Inject] IJavascriptService? JavascriptService { get; set; }
        [Inject] IValidationService? ValidationService { get; set; }
        [Inject] NavigationManager? NavigationManager { get; set; }
        [CascadingParameter(Name = "CurrentUtilisateurSessionDto")] protected UtilisateurSessionDto? CurrentUtilisateurSessionDto { get; set; }
        /// <summary>
        /// True shows only the back-to-home link; false shows Documentation and, for administrators
        /// or managers, Configuration.
        /// </summary>
        [Parameter] public bool IsConfig { get; set; }
        protected string? Version { get; set; }
        protected string? EnvironmentCode { get; set; }

        /// <summary>
        /// The menu's open state is owned here, not by the menu, and is handed down on each render.
        /// </summary>
        protected bool IsTopHeaderUtilisateurCtxMenuVisible { get; set; }
        #endregion

        /// <summary>
        /// These settings are read only here, so later renders reuse the values captured at
        /// initialization.
        /// </summary>
        protected override void OnInitialized() {
            Version = AppSettingsService.Application.Version;
            EnvironmentCode = AppSettingsService.Application.EnvironmentCode;

            base.OnInitialized();
        }

        protected void SetTopHeaderUtilisateurCtxMenuVisible(bool isVisible) {
            IsTopHeaderUtilisateurCtxMenuVisible = isVisible;
        }

        protected void LogOut() {
            NavigationManager.NavigateTo("authentication/logout/", false);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder) {
            // With no session nothing is rendered.
            if (CurrentUtilisateurSessionDto == null) return;

            string environmentUpper = EnvironmentCode.ToUpper();
            // The profile id goes through ByteExtension.ToByte, is cast to ProfilUtilisateurEnum
            // and is turned into a label by ProfilUtilisateur.ToString. It is computed once per
            // render and used both on the account button and as the menu's SubTitle.
            string profilLabel = ProfilUtilisateur.ToString((ProfilUtilisateurEnum)ByteExtension.ToByte(CurrentUtilisateurSessionDto.ProfilUtilisateur.Id));

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "top-header-holder");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "top-header row margin-none");

            builder.OpenElement(4, "div");
            // The class carries the lowercased environment code; for example, "Test" gives
            // "environnement-test".
            builder.AddAttribute(5, "class", "header-application environnement-" + EnvironmentCode.ToLower());
            builder.OpenElement(6, "span");
            builder.AddAttribute(7, "id", "spEnvironment");
            builder.AddAttribute(8, "class", "environnement");
            // The label is blanked for PRD or PROD, compared through the uppercased copy, so
            // "prod" shows only " v" and the version, while "test" shows "TEST v" and the version.
            builder.AddContent(9, environmentUpper != "PRD" && environmentUpper != "PROD" ? environmentUpper : "");
            builder.AddContent(10, " v");
            builder.AddContent(11, Version);
            builder.CloseElement();
            builder.AddMarkupContent(12, "<span class=\"logo\"></span><a href=\"/home\" class=\"home ico-home-blue\" title=\"Accueil\"></a>");
            builder.AddMarkupContent(13, "<div class=\"title\">Portail OBVORIO</div>");
            builder.CloseElement();

            builder.AddMarkupContent(14, "<div class=\"col row margin-none header-search\"></div>");

            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "row margin-none header-link");

            if (!IsConfig) {
                builder.OpenComponent<NavLink>(17);
                builder.AddAttribute(18, "class", "link ico-folder-grey");
                builder.AddAttribute(19, "href", "/document/list/");
                builder.AddAttribute(20, "ChildContent", (RenderFragment)(linkBuilder => linkBuilder.AddMarkupContent(21, "<span>Documentation</span>")));
                builder.CloseComponent();

                // The Configuration link is added only when the session's
                // IsAdministrateurOrManager returns true.
                if (CurrentUtilisateurSessionDto.IsAdministrateurOrManager()) {
                    builder.OpenComponent<NavLink>(22);
                    builder.AddAttribute(23, "class", "link ico-config-grey");
                    builder.AddAttribute(24, "href", "/configuration/utilisateur/list/");
                    builder.AddAttribute(25, "ChildContent", (RenderFragment)(linkBuilder => linkBuilder.AddMarkupContent(26, "<span>Configuration</span>")));
                    builder.CloseComponent();
                }
            } else {
                builder.OpenComponent<NavLink>(27);
                builder.AddAttribute(28, "class", "link ico-home-grey back");
                builder.AddAttribute(29, "href", "/home/");
                builder.AddAttribute(30, "ChildContent", (RenderFragment)(linkBuilder => linkBuilder.AddMarkupContent(31, "<span>Retour à l'accueil</span>")));
                builder.CloseComponent();
            }

            builder.OpenElement(32, "a");
            builder.AddAttribute(33, "class", "account btn-arrow-down-black");
            // This click only opens the menu; closing comes back through the menu's OnClose.
            builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetTopHeaderUtilisateurCtxMenuVisible(true)));
            builder.AddContent(35, CurrentUtilisateurSessionDto.ToString());
            builder.AddMarkupContent(36, "<br>");
            builder.OpenElement(37, "span");
            builder.AddAttribute(38, "class", "role");
            builder.AddContent(39, profilLabel);
            builder.CloseElement();
            builder.CloseElement();

            // The menu is always rendered, and its visibility comes from the IsVisible flag it
            // receives.
            builder.OpenComponent<TopHeaderUtilisateurCtxMenu>(40);
            builder.AddAttribute(41, "Title", CurrentUtilisateurSessionDto.ToString());
            builder.AddAttribute(42, "SubTitle", profilLabel);
            builder.AddAttribute(43, "IsVisible", IsTopHeaderUtilisateurCtxMenuVisible);
            // Because the callback is bound to this component, raising it both clears the flag and
            // re-renders the header, which hides the menu.
            builder.AddAttribute(44, "OnClose", EventCallback.Factory.Create(this, () => SetTopHeaderUtilisateurCtxMenuVisible(false)));
            builder.CloseComponent();

            // Closes header-link; the next two close the top-header row and the holder.
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
