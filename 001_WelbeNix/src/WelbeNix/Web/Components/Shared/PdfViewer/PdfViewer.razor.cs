/*
 * Shows a PDF by calling the JavaScript function pdfViewers.show whenever both the URL and the
 * user file name are set, passing a reference to this component so the script can call CloseAsync
 * back. CloseAsync clears the URL and notifies the parent. Dispose releases that reference.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace WelbeNix.Web.Components.Shared.PdfViewer;

public partial class PdfViewer : ComponentBase, IDisposable
{
    // Paramètres de composant
    [Parameter]
    public string PdfUrl { get; set; } = string.Empty;

    [Parameter]
    public string PdfUserFileName { get; set; } = string.Empty;

    // Callbacks
    [Parameter]
    public EventCallback OnClose { get; set; }

    [Parameter]
    public EventCallback<string> PdfUrlChanged { get; set; }

    // Injections
    [Inject]
    private IJSRuntime JsRuntime { get; set; } = null!;

    private DotNetObjectReference<PdfViewer>? dotNetObjectReference;

    // Méthodes protégées
    protected override async Task OnParametersSetAsync()
    {
        if (!string.IsNullOrEmpty(PdfUrl) && !string.IsNullOrEmpty(PdfUserFileName))
        {
            // The reference is created once and reused on later parameter updates, so every call
            // to the script points back to this same instance.
            dotNetObjectReference ??= DotNetObjectReference.Create(this);
            await JsRuntime.InvokeVoidAsync("pdfViewers.show", PdfUrl, PdfUserFileName, dotNetObjectReference);
        }

        await base.OnParametersSetAsync();
    }

    // Méthodes publiques
    [JSInvokable]
    public async Task CloseAsync()
    {
        // Clearing the URL stops the next parameter pass from opening the viewer again.
        PdfUrl = string.Empty;

        await PdfUrlChanged.InvokeAsync();
        await OnClose.InvokeAsync();

        StateHasChanged();
    }

    public void Dispose()
    {
        // After disposal the script can no longer call CloseAsync through this reference.
        dotNetObjectReference?.Dispose();
        dotNetObjectReference = null;
    }
}
