/*
 * Renders the top bar for anonymous visitors: the environment label, version, logo and title, with
 * no links, menu or session check. Version and environment code are read from app settings in
 * OnInitialized and reused by every render. Unlike TopHeader, it renders even when no session has
 * cascaded down.
 */
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Web.Models.Layout;

namespace WelbeNix.Web.Components.Layout
{
    public class TopHeaderAnonymous : ComponentBase {
        #region PARAMETERS
        [Inject] IAppSettingsService? AppSettingsService { get; set; }
        [Inject] IJavascriptService? JavascriptService { get; set; }
        [Inject] IValidationService? ValidationService { get; set; }
        [Inject] NavigationManager? NavigationManager { get; set; }
        [CascadingParameter(Name = "CurrentUtilisateurSessionDto")] protected UtilisateurSessionDto? CurrentUtilisateurSessionDto { get; set; }
        protected string? Version { get; set; }
        protected string? EnvironmentCode { get; set; }
        protected PopupContent<UtilisateurAddDto>? UtilisateurAddPopupContent { get; set; }

        protected bool IsTopHeaderUtilisateurCtxMenuVisible { get; set; }
        #endregion

        protected override void OnInitialized() {
            Version = AppSettingsService.Application.Version;
            EnvironmentCode = AppSettingsService.Application.EnvironmentCode;

            base.OnInitialized();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder) {
            // Both casings are computed once per render. The lowercase form goes into the holder's
            // and the inner block's environment classes, and the uppercase form is the displayed
            // label.
            string environmentLower = EnvironmentCode.ToLower();
            string environmentUpper = EnvironmentCode.ToUpper();

            builder.OpenElement(0, "div");
            // The environment class is on the outer holder as well as on the application block, so
            // styles can target either level.
            builder.AddAttribute(1, "class", "anonymous top-header-holder environnement-" + environmentLower);

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "top-header row margin-none justify-between");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "header-application environnement-" + environmentLower);
            builder.OpenElement(6, "span");
            builder.AddAttribute(7, "class", "environnement");
            // Only "PROD" is blanked here, so an environment code of "prd" still displays as
            // "PRD", whereas TopHeader hides both.
            builder.AddContent(8, environmentUpper != "PROD" ? environmentUpper : "");
            builder.AddContent(9, " v");
            builder.AddContent(10, Version);
            builder.CloseElement();
            builder.AddMarkupContent(11, "<span class=\"logo\"></span>");
            builder.AddMarkupContent(12, "<div class=\"title\">Portail OBVORIO</div>");
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
