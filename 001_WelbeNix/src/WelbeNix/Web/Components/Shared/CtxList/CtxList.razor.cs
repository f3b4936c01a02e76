/*
 * A toggleable list component that closes itself when JavaScript reports a click outside it. On
 * initialization it calls a JS helper with a generated id and a .NET object reference, so the
 * script can call InvokeClickOutside back on this instance. Both toggling and outside clicks
 * change IsOpen and report the new value through IsOpenChanged for two-way binding. Dispose
 * releases the object reference.
 */
using GaldeZa.Helpers;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace WelbeNix.Web.Components.Shared.CtxList
{
    public partial class CtxList : IDisposable
    {
        // Paramètres

        /// <summary>
        /// Événement qui se déclenche lors du changement du paramètre IsOpen.
        /// </summary> 
        [Parameter]
        public EventCallback<bool> IsOpenChanged { get; set; }

        // Paramètres

        // Injections

        [Inject]
        IJSRuntime JsRuntime { get; set; }

        // Injections

        // Attributes

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public string Text { get; set; } = string.Empty;

        [Parameter]
        public string CssClass { get; set; } = string.Empty;

        [Parameter]
        public string CtxListCssClass { get; set; } = string.Empty;

        [Parameter]
        public bool IsOpen { get; set; }

        // Attributes

        // Variables

        // Id pour trouver le div qui va permetter de "clicker en dehors"
        private string CtxListClickOutsideId { get; set; } = GuidHelper.GenerateWithoutHyphen();
        private DotNetObjectReference<CtxList>? dotNetObjectReference;

        // Variables

        // Méthodes

        protected override async Task OnInitializedAsync()
        {
            // On crée la "présence du listener" en JS
            dotNetObjectReference = DotNetObjectReference.Create(this);
            // The id lets this instance recognise callbacks meant for it.
            await JsRuntime.InvokeVoidAsync("utils.outsideClickHandler", CtxListClickOutsideId, dotNetObjectReference);

            await base.OnInitializedAsync();
        }

        public void Dispose()
        {
            dotNetObjectReference?.Dispose();
            // Setting the field to null makes a second Dispose call do nothing.
            dotNetObjectReference = null;
        }

        [JSInvokable("InvokeClickOutside")]
        public void InvokeClickOutside(string senderClickOutsideId)
        {
            // Ignores callbacks carrying another instance's id, and does nothing when the list is
            // already closed, so no redundant change event fires.
            if (senderClickOutsideId == CtxListClickOutsideId && IsOpen)
            {
                IsOpen = false;
                IsOpenChanged.InvokeAsync(IsOpen);
                // Needed because this call comes from JavaScript, not from a Blazor UI event, so
                // no re-render would happen otherwise.
                StateHasChanged();
            }
        }

        protected void ToggleClick()
        {
            IsOpen = !IsOpen;

            IsOpenChanged.InvokeAsync(IsOpen);
        }

        // Méthodes
    }
}
