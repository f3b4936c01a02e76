/*
 * When the mouse moves over the holder element, passes that element to the script function
 * tooltips.setPosition to place the tooltip.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace WelbeNix.Web.Components.Shared.ToolTip;

public partial class ToolTip
{
    #region Fields

    [Inject]
    private IJSRuntime JsRuntime { get; set; } = default!;

    [Parameter]
    public RenderFragment ChildContent { get; set; } = default!;

    [Parameter]
    public string Text { get; set; } = string.Empty;

    protected ElementReference ToolTipHolderElement { get; set; } = default!;

    #endregion

    protected async Task MouseOverAsync()
    {
        await JsRuntime.InvokeVoidAsync("tooltips.setPosition", ToolTipHolderElement);
    }
}
