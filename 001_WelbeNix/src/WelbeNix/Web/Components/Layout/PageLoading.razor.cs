/*
 * Renders a fixed loading placeholder, a holder div wrapping an overlay div, with no parameters or
 * state.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace WelbeNix.Web.Components.Layout
{
    public class PageLoading : ComponentBase {
        protected override void BuildRenderTree(RenderTreeBuilder builder) {
            builder.AddMarkupContent(0, "<div class=\"pageloading-holder\"><div class=\"overlay\"></div></div>");
        }
    }
}
