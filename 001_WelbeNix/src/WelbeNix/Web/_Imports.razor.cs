using System.Net.Http;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.AspNetCore.Components.WebAssembly.Http;
using Microsoft.JSInterop;
using WelbeNix.Web;
using WelbeNix.Web.Components.Layout;
using WelbeNix.Web.Services.Compagnie;

namespace WelbeNix.Web
{
    /// <summary>
    /// Holds only the shared usings; it renders nothing.
    /// </summary>
    public class _Imports : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
        }
    }
}
