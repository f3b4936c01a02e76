/*
 * Sets up routing for the web app: a Router scans this app's assembly for routable components and
 * shows a matched route inside MainLayout as the default layout. When no route matches, it renders
 * the Error404 layout.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;

namespace WelbeNix.Web
{
    public class App : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // The integer arguments are render tree sequence numbers, which must stay fixed for
            // each position so renders can be diffed.
            __builder.OpenComponent<Router>(0);
            __builder.AddComponentParameter(1, "AppAssembly", (object)typeof(App).Assembly);
            __builder.AddAttribute(2, "Found", (RenderFragment<RouteData>)((RouteData routeData) => (RenderFragment)((__builder2) =>
            {
                __builder2.OpenComponent<RouteView>(3);
                __builder2.AddComponentParameter(4, "RouteData", (object)routeData);
                __builder2.AddComponentParameter(5, "DefaultLayout", (object)typeof(WelbeNix.Web.Components.Layout.MainLayout));
                __builder2.CloseComponent();
            })));
            __builder.AddAttribute(6, "NotFound", (RenderFragment)((__builder2) =>
            {
                __builder2.OpenComponent<LayoutView>(7);
                // LayoutView gets only a Layout, so the Error404 layout renders with no page body
                // inside it.
                __builder2.AddComponentParameter(8, "Layout", (object)typeof(WelbeNix.Web.Components.Layout.Error404));
                __builder2.CloseComponent();
            }));
            __builder.CloseComponent();
        }
    }
}
