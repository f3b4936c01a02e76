/*
 * Dropdown for choosing a PredefinedColorEnum value, or clearing it, with
 * PredefinedColorPickerIsVisible tracking whether the list is open. At initialization it registers
 * itself with the JavaScript `utils.outsideClickHandler`, passing a per-instance id and a .NET
 * reference, so that clicks outside the picker come back through InvokeClickOutside and close it.
 * Choices go through SetValueAsync, which updates Value and notifies the parent. The public Set
 * methods let a parent change error, read-only and disabled state directly and re-render at once.
 * Dispose releases the .NET reference.
 */
using GaldeZa.Helpers;
using GaldeZa.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using WelbeNix.Common.Enums.PredefinedColor;
using WelbeNix.Web.Components.Shared.FormGroup;

namespace WelbeNix.Web.Components.Shared.PredefinedColorPicker
{
    public partial class PredefinedColorPicker : IDisposable
    {
        #region [Attributes]
        #region [Depedancy Injection]
        [Inject] IJSRuntime JsRuntime { get; set; } = default!;
        #endregion

        [Parameter]
        public EventCallback<FocusEventArgs> OnClick { get; set; }
        [Parameter]
        public EventCallback<PredefinedColorEnum> ValueChanged { get; set; }
        [Parameter]
        public bool IsRequired { get; set; } = false;
        [Parameter]
        public bool HasError { get; set; } = false;
        [Parameter]
        public bool IsReadOnly { get; set; } = false;
        [Parameter]
        public bool IsDisabled { get; set; } = false;
        [Parameter]
        public bool IsInFormGroup { get; set; } = true;
        [Parameter]
        public string FormGroupCssClass { get; set; } = string.Empty;
        [Parameter]
        public string LabelText { get; set; } = string.Empty;
        [Parameter]
        public PredefinedColorEnum? Value { get; set; }
        [Parameter]
        public string CssClass { get; set; } = string.Empty;

        protected ElementReference DivElement;
        protected bool PredefinedColorPickerIsVisible = false;

        /// <summary>
        /// Generated once per instance, so an outside-click notification carrying another picker's
        /// id is ignored here.
        /// </summary>
        private string ClickOutsideId { get; set; } = GuidHelper.GenerateWithoutHyphen();
        private DotNetObjectReference<PredefinedColorPicker>? dotNetObjectReference;
        #endregion

        #region [Methods]
        #region [Lifecycle]
        protected override async Task OnInitializedAsync()
        {
            dotNetObjectReference = DotNetObjectReference.Create(this);
            // The reference must exist before this call, since the script keeps it in order to
            // call InvokeClickOutside later.
            await JsRuntime.InvokeVoidAsync("utils.outsideClickHandler", ClickOutsideId, dotNetObjectReference);

            await base.OnInitializedAsync();
        }

        public void Dispose()
        {
            dotNetObjectReference?.Dispose();
            dotNetObjectReference = null;
        }
        #endregion

        #region [Events]
        protected async Task ClickAsync()
        {
            ShowPicker();

            await OnClick.InvokeAsync();
        }

        protected async Task ConstantClearItemClickAsync()
        {
            await SetValueAsync(null);

            HidePicker();
        }
        #endregion

        #region [Methods]
        /// <summary>
        /// StateHasChanged is needed because these methods are called from outside the normal
        /// parameter flow.
        /// </summary>
        public void SetErrorState(bool hasError)
        {
            HasError = hasError;
            StateHasChanged();
        }

        public void SetReadOnly(bool isReadOnly)
        {
            IsReadOnly = isReadOnly;
            StateHasChanged();
        }

        public void SetDisabled(bool isDisabled)
        {
            IsDisabled = isDisabled;
            StateHasChanged();
        }

        public bool HasValue()
        {
            return Value.HasValue;
        }

        /// <summary>
        /// Nothing is raised when the value is unchanged. ValueChanged is raised only for a
        /// non-null value, so clearing to null updates Value but raises no callback.
        /// </summary>
        private async Task SetValueAsync(PredefinedColorEnum? value)
        {
            if (value != Value)
            {
                Value = value;

                if (Value.HasValue)
                    await ValueChanged.InvokeAsync(Value.Value);
            }
        }

        [JSInvokable]
        public void InvokeClickOutside(string senderClickOutsideId)
        {
            // Hides only when both the id matches and the list is open, which avoids needless
            // re-renders for every click on the page.
            if (senderClickOutsideId == ClickOutsideId && PredefinedColorPickerIsVisible)
            {
                HidePicker();

                // Needed because a call coming in from JavaScript does not re-render the component
                // by itself.
                StateHasChanged();
            }
        }

        private void ShowPicker()
        {
            PredefinedColorPickerIsVisible = true;
        }

        private void HidePicker()
        {
            PredefinedColorPickerIsVisible = false;
        }

        #region [Events]
        protected async Task ColorClickAsync(PredefinedColorEnum color)
        {
            // Clicking the color already selected leaves the list open, because HidePicker is
            // reached only when the value changes.
            if (Value != color)
            {
                await SetValueAsync(color);
                HidePicker();
            }
        }
        #endregion
        #endregion
        #endregion
    }

}
