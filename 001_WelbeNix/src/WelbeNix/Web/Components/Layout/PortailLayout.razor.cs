/*
 * Wraps page content in the signed-in layout. It re-publishes the session it receives as a
 * cascading value under the same name, then renders TopHeader in non-configuration mode above a
 * page-container div that holds ChildContent. Nothing renders until the session is present.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using WelbeNix.Common.Dto.Utilisateur;


namespace WelbeNix.Web.Components.Layout
{
    public class PortailLayout : ComponentBase {
        #region PARAMETERS
        [CascadingParameter(Name = "CurrentUtilisateurSessionDto")] protected UtilisateurSessionDto? CurrentUtilisateurSessionDto { get; set; }
        [Parameter] public RenderFragment? ChildContent { get; set; }
        [Parameter] public bool HomeIs { get; set; }
        #endregion

        protected override void BuildRenderTree(RenderTreeBuilder builder) {
            // Without a session the whole layout, child content included, is left out.
            if (CurrentUtilisateurSessionDto == null) return;

            builder.OpenComponent<CascadingValue<UtilisateurSessionDto>>(0);
            builder.AddAttribute(1, "Value", CurrentUtilisateurSessionDto);
            builder.AddAttribute(2, "Name", "CurrentUtilisateurSessionDto");
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(contentBuilder => {
                contentBuilder.OpenElement(4, "div");

                contentBuilder.OpenComponent<TopHeader>(5);
                contentBuilder.AddAttribute(6, "IsConfig", false);
                contentBuilder.CloseComponent();

                contentBuilder.OpenElement(7, "div");
                // HomeIs appends the home class; for example, true gives "page-container
                // utilisateur-layout  home" and false leaves a trailing space.
                contentBuilder.AddAttribute(8, "class", "page-container utilisateur-layout " + (HomeIs ? " home" : ""));
                contentBuilder.AddContent(9, ChildContent);
                contentBuilder.CloseElement();

                contentBuilder.CloseElement();
            }));
            builder.CloseComponent();
        }
    }
}
