/*
 * Renders a decimal text box inside a FormGroup and keeps a numeric Value and a display Text in
 * step. Each keystroke goes through InputAsync, which parses the text, clamps it to
 * MinValue/MaxValue and raises ValueChanged. Text is re-derived from Value only while the field is
 * not being edited, in OnParametersSet or on blur. FocusAsync and BlurAsync bracket an edit
 * through FocusValue, which is set on focus and cleared on blur. KeyDownAsync and KeyUpAsync share
 * LastKeyPress to tell a single Enter press from a held one, and the read-only and disabled states
 * replace the input with a plain div.
 */
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using WelbeNix.Common;

namespace WelbeNix.Web.Components.Shared.InputDecimal
{
    public class InputDecimal : ComponentBase
    {
        #region Services

        [Inject]
        private IJavascriptService JavascriptService { get; set; }

        #endregion

        #region Events

        [Parameter] public EventCallback<FocusEventArgs> OnFocus { get; set; }
        [Parameter] public EventCallback<KeyboardEventArgs> OnKeyDown { get; set; }
        [Parameter] public EventCallback<KeyboardEventArgs> OnKeyUp { get; set; }
        [Parameter] public EventCallback<FocusEventArgs> OnBlur { get; set; }

        //You can use OnBlurWithChange when input's value actually changed when OnBlur occurs
        [Parameter] public EventCallback<FocusEventArgs> OnBlurWithChange { get; set; }
        [Parameter] public EventCallback<KeyboardEventArgs> OnEnterKeyPress { get; set; }

        //by default, each call of ==> @bind-value="anotherValue" <== in the component instantiation  ==> <InputDecimal @bind-value="Value">Value</InputDecimal> <==
        //will generate a call to ValueChanged EventCallback upon each change of the input;
        [Parameter] public EventCallback<decimal> ValueChanged { get; set; }
        [Parameter] public EventCallback<string> TextChanged { get; set; }

        #endregion

        #region Attributes

        [Parameter] public bool IsInFormGroup { get; set; } = true;
        [Parameter] public string FormGroupCssClass { get; set; } = string.Empty;
        [Parameter] public string LabelText { get; set; } = string.Empty;
        [Parameter] public string CssClass { get; set; } = string.Empty;

        /// <summary>
        /// Decimal places passed to Format and to the parser; it also lengthens MaxLength one
        /// character per place.
        /// </summary>
        [Parameter] public int Precision { get; set; } = 2;

        [Parameter] public string Placeholder { get; set; } = string.Empty;
        [Parameter] public bool IsRequired { get; set; }
        [Parameter] public decimal? MinValue { get; set; }
        [Parameter] public decimal? MaxValue { get; set; }
        [Parameter] public bool AllowKeyEnter { get; set; } = false;
        [Parameter] public bool HasError { get; set; }
        [Parameter] public bool IsReadOnly { get; set; }
        [Parameter] public bool IsDisabled { get; set; }
        [Parameter] public string Text { get; set; } = string.Empty;
        [Parameter] public decimal Value { get; set; }

        //if this value is set, Text will be equal to string.Empty when Value is equal to EmptyValue;
        [Parameter] public decimal? EmptyValue { get; set; }

        #endregion

        #region Other Properties

        protected ElementReference InputElement { get; set; }
        /// <summary>
        /// Recomputed on every keydown and only read at render time, as the preventDefault flag of
        /// the onkeypress attribute.
        /// </summary>
        protected bool KeyPressPreventDefault { get; set; }

        #endregion

        #region Other Fields

        /// <summary>
        /// Holds null, the last key pressed, or the marker "EnterDone" once Enter has repeated
        /// before its keyup.
        /// </summary>
        private string LastKeyPress { get; set; } = null;
        /// <summary>
        /// Value captured at focus and null otherwise, so it also serves as the "being edited" flag
        /// checked by OnParametersSet.
        /// </summary>
        private decimal? FocusValue { get; set; }

        #endregion

        #region Functions

        protected override void OnParametersSet()
        {
            // While focused, each keystroke raises ValueChanged, and a bound parent that
            // re-renders sets parameters again; skipping this keeps the partly typed text from
            // being replaced by Value.Format(Precision).
            if (!FocusValue.HasValue)
            {
                Text = EmptyValue.HasValue && Value == EmptyValue.Value ? string.Empty : Value.Format(Precision);
            }

            base.OnParametersSet();
        }

        protected async Task FocusAsync(FocusEventArgs e)
        {
            // Only a zero Value triggers the JavaScript service call on the captured input
            // element.
            if (Value == 0)
            {
                await JavascriptService.SelectAllAsync(InputElement);
            }

            // Snapshot for the change check in BlurAsync; it also suspends the Text refresh in
            // OnParametersSet until blur.
            FocusValue = Value;

            await OnFocus.InvokeAsync(e);
        }

        protected async Task KeyDownAsync(KeyboardEventArgs e)
        {
            // True only for Enter when AllowKeyEnter is false; every other key resets it to false.
            KeyPressPreventDefault = !AllowKeyEnter && e.Key == "Enter";

            await OnKeyDown.InvokeAsync(e);

            // Trace: a single Enter keydown sets "Enter" and its keyup fires OnEnterKeyPress; with
            // Enter held, the auto-repeated keydown sees "Enter" and switches to "EnterDone", so
            // the keyup fires nothing.
            if (e.Key == "Enter" && LastKeyPress != null && (LastKeyPress.Equals("Enter") || LastKeyPress.Equals("EnterDone")))
            {
                LastKeyPress = "EnterDone";
            }
            else
            {
                LastKeyPress = e.Key;
            }
        }

        protected async Task KeyUpAsync(KeyboardEventArgs e)
        {
            await OnKeyUp.InvokeAsync(e);

            // Any other state, including "EnterDone" or a non-Enter key, skips OnEnterKeyPress.
            if (LastKeyPress != null && LastKeyPress.Equals("Enter"))
            {
                await OnEnterKeyPress.InvokeAsync(e);
            }

            // Resetting only on Enter's keyup starts the next Enter press fresh; keyups of other
            // keys leave the state as it is.
            if (e.Key == "Enter")
            {
                LastKeyPress = null;
            }
        }

        protected async Task InputAsync(ChangeEventArgs e)
        {
            // Text is not reformatted here, so if clamping changes the number, the box keeps
            // showing the typed text until blur.
            await SetValueAsync(e.Value.ToString().ToDecimal(true, Precision));
        }

        protected async Task BlurAsync(FocusEventArgs e)
        {
            //By using the == operator, we are checking for "value equality". So in C#, when we use == operator 
            //between to nullable value types, we are actually comparing their underlying values.
            if (FocusValue != Value)
            {
                // Example: focused at 5, typed 7, blur fires this; typing 7 and then 5 again does
                // not. A blur with no preceding focus leaves FocusValue null, which compares
                // unequal to any Value.
                await OnBlurWithChange.InvokeAsync(e);
            }

            // Cleared before SetTextAsync so that parent re-renders caused by TextChanged or
            // OnBlur let OnParametersSet format Text from Value again.
            FocusValue = null;
            await SetTextAsync(Value);

            await OnBlur.InvokeAsync(e);
        }

        public void SetErrorState(bool hasError)
        {
            // Writes the parameter directly; a parent that passes HasError overwrites it on its
            // next render, as with SetReadOnly and SetDisabled.
            HasError = hasError;
            StateHasChanged();
        }


        /// <summary>
        /// If isReadOnly is true, should contain ObjetTextByClient for Text and should pass "0" to Value
        /// </summary>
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

        private async Task SetValueAsync(decimal value)
        {
            // Clamp example: with MinValue 0 and MaxValue 100, a parsed 150 becomes 100 and -3
            // becomes 0.
            if (MinValue != null)
            {
                if (value < MinValue.Value) value = MinValue.Value;
            }

            if (MaxValue != null)
            {
                if (value > MaxValue.Value) value = MaxValue.Value;
            }

            // If the clamped value equals the current one, no ValueChanged is raised; for example,
            // typing 150 while already at 100.
            if (value != Value)
            {
                Value = value;

                await ValueChanged.InvokeAsync(Value);
            }
        }

        private async Task SetTextAsync(decimal value)
        {
            string text = value.Format(Precision);

            // With EmptyValue set, that exact value shows as blank text instead of its formatted
            // form.
            if (EmptyValue != null)
            {
                if (value == EmptyValue.Value)
                    text = String.Empty;
            }

            // TextChanged is raised only when the blur-time text differs from the current Text.
            if (text != Text)
            {
                Text = text;
                await TextChanged.InvokeAsync(Text);
            }
        }

        private int MaxLength()
        {
            // Base length is 18 plus Precision, so Precision 2 gives 20; a longer formatted
            // MinValue or MaxValue raises it to that string's length.
            int max = 18 + Precision;

            if (MinValue != null)
            {
                int minLenth = MinValue.Value.Format(Precision).Length;
                if (minLenth > max) max = minLenth;
            }

            if (MaxValue != null)
            {
                int maxLenth = MaxValue.Value.Format(Precision).Length;
                if (maxLenth > max) max = maxLenth;
            }

            return max;
        }

        #endregion

        #region Rendering

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FormGroup.FormGroup>(0);
            builder.AddComponentParameter(1, "CssClass", FormGroupCssClass);
            builder.AddComponentParameter(2, "IsRequired", IsRequired);
            builder.AddComponentParameter(3, "LabelText", LabelText);
            builder.AddComponentParameter(4, "Visible", IsInFormGroup);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
            {
                // Three layouts: an editable input, a read-only div showing Text, or a disabled
                // placeholder. When both flags are set, read-only wins because it is checked
                // first.
                if (!IsReadOnly && !IsDisabled)
                {
                    content.OpenElement(6, "div");
                    content.OpenElement(7, "input");
                    content.AddAttribute(8, "type", "text");
                    content.AddAttribute(9, "placeholder", Placeholder);
                    content.AddAttribute(10, "class", "inputdecimal " + CssClass + " " + (HasError ? "error" : string.Empty));
                    content.AddAttribute(11, "maxlength", MaxLength());
                    content.AddAttribute(12, "onfocus", EventCallback.Factory.Create<FocusEventArgs>(this, FocusAsync));
                    content.AddAttribute(13, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, KeyDownAsync));
                    content.AddAttribute(14, "onkeyup", EventCallback.Factory.Create<KeyboardEventArgs>(this, KeyUpAsync));
                    content.AddAttribute(15, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, BlurAsync));
                    content.AddAttribute(16, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, InputAsync));
                    // Uses the flag computed by the last KeyDownAsync as of this render.
                    content.AddEventPreventDefaultAttribute(17, "onkeypress", KeyPressPreventDefault);
                    content.AddAttribute(18, "value", BindConverter.FormatValue(Text));
                    // The binder writes the browser's value straight into Text on change,
                    // bypassing SetTextAsync and TextChanged.
                    content.AddAttribute(19, "onchange", EventCallback.Factory.CreateBinder(this, value => Text = value, Text));
                    // Marks "value" as the attribute the onchange binder updates, so the renderer
                    // treats the browser's copy as current.
                    content.SetUpdatesAttributeName("value");
                    content.AddElementReferenceCapture(20, reference => InputElement = reference);
                    content.CloseElement();
                    content.CloseElement();
                    return;
                }

                if (IsReadOnly)
                {
                    content.OpenElement(21, "div");
                    content.AddAttribute(22, "class", "inputdecimal readonly " + CssClass);
                    content.AddContent(23, Text);
                    content.CloseElement();
                    return;
                }

                if (IsDisabled)
                {
                    content.OpenElement(24, "div");
                    content.AddAttribute(25, "class", CssClass);
                    // Static markup with no value and no handlers, so a disabled field shows empty
                    // whatever Value or Text hold.
                    content.AddMarkupContent(26, "<input type=\"text\" class=\"inputdecimal disabled\" disabled>");
                    content.CloseElement();
                }
            }));
            builder.CloseComponent();
        }

        #endregion
    }
}
