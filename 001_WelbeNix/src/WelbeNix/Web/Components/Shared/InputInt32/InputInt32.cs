/*
 * Renders an integer text box inside a FormGroup and keeps an int Value and a string Text in step.
 * Input events are parsed by ToInt32, clamped to the optional MinValue/MaxValue and reported
 * through ValueChanged. Text is rebuilt from Value by OnParametersSet only while no edit is
 * active, and by BlurAsync when the edit ends. FocusValue opens an edit on focus and closes it on
 * blur. LastKeyPress is shared by the keydown and keyup handlers so that OnEnterKeyPress fires
 * once per separate Enter press, and the read-only and disabled states render non-editable markup
 * instead of the input.
 */
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using WelbeNix.Common;

namespace WelbeNix.Web.Components.Shared.InputInt32
{
    public class InputInt32 : ComponentBase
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


        //by default, each call of ==> @bind-value="anotherValue" <== in the component instantiation  ==> <InputInt32 @bind-value="Value">Value</InputInt32> <==
        //will generate a call to ValueChanged EventCallback upon each change of the input;
        [Parameter] public EventCallback<int> ValueChanged { get; set; }
        [Parameter] public EventCallback<string> TextChanged { get; set; }

        #endregion

        #region Attributes

        [Parameter] public bool IsInFormGroup { get; set; } = true;
        [Parameter] public string FormGroupCssClass { get; set; } = string.Empty;
        [Parameter] public string LabelText { get; set; } = string.Empty;
        [Parameter] public string CssClass { get; set; } = string.Empty;
        [Parameter] public string Placeholder { get; set; } = string.Empty;
        [Parameter] public bool IsRequired { get; set; }
        [Parameter] public int? MinValue { get; set; }
        [Parameter] public int? MaxValue { get; set; }
        [Parameter] public bool AllowKeyEnter { get; set; }
        [Parameter] public bool HasError { get; set; }
        [Parameter] public bool IsReadOnly { get; set; }
        [Parameter] public bool IsDisabled { get; set; }
        [Parameter] public string Text { get; set; } = string.Empty;
        [Parameter] public int Value { get; set; }

        //if this value is set, Text will be equal to string.Empty when Value is equal to EmptyValue;
        [Parameter] public int? EmptyValue { get; set; }

        #endregion

        #region Other Properties

        protected ElementReference InputElement { get; set; }
        /// <summary>
        /// Set on each keydown and read only when rendering, where it becomes the preventDefault
        /// flag for onkeypress.
        /// </summary>
        protected bool KeyPressPreventDefault { get; set; }

        #endregion

        #region Other Fields

        /// <summary>
        /// Tracks the key sequence: null after an Enter keyup, a key name after a keydown, or
        /// "EnterDone" when Enter auto-repeats.
        /// </summary>
        private string LastKeyPress { get; set; } = null;
        /// <summary>
        /// Value at the moment of focus; null means no edit is active, which lets OnParametersSet
        /// refresh Text.
        /// </summary>
        private int? FocusValue { get; set; }

        #endregion

        #region Functions

        protected override void OnParametersSet()
        {
            // During an edit, ValueChanged makes a bound parent re-render and resend parameters;
            // without this check the user's in-progress text would be overwritten with
            // Value.Format().
            if (!FocusValue.HasValue)
            {
                Text = EmptyValue.HasValue && Value == EmptyValue.Value ? string.Empty : Value.Format();
            }

            base.OnParametersSet();
        }

        protected async Task FocusAsync(FocusEventArgs e)
        {
            // The JavaScript service is called on the input element only when the current Value is
            // 0.
            if (Value == 0)
            {
                await JavascriptService.SelectAllAsync(InputElement);
            }

            // Stored before OnFocus runs, so handlers of OnFocus already see an edit in progress.
            FocusValue = Value;

            await OnFocus.InvokeAsync(e);
        }

        protected async Task KeyDownAsync(KeyboardEventArgs e)
        {
            // Enter is marked for preventDefault unless AllowKeyEnter is true; any other key
            // clears the flag.
            KeyPressPreventDefault = !AllowKeyEnter && e.Key == "Enter";

            await OnKeyDown.InvokeAsync(e);

            // Worked sequence: Enter down gives "Enter" and Enter up fires OnEnterKeyPress;
            // holding Enter produces a second keydown, which turns "Enter" into "EnterDone" and
            // suppresses the event on release.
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

            // Fires only when the state is exactly "Enter", meaning the last keydown was one fresh
            // Enter press.
            if (LastKeyPress != null && LastKeyPress.Equals("Enter"))
            {
                await OnEnterKeyPress.InvokeAsync(e);
            }

            // Only Enter's keyup clears the state, so releasing another key while Enter is held
            // does not reset it.
            if (e.Key == "Enter")
            {
                LastKeyPress = null;
            }
        }

        protected async Task InputAsync(ChangeEventArgs e)
        {
            // The parsed and clamped number updates Value, but the visible text is left as typed
            // until blur.
            await SetValueAsync(e.Value.ToString().ToInt32(true));
        }

        protected async Task BlurAsync(FocusEventArgs e)
        {
            //By using the == operator, we are checking for "value equality". So in C#, when we use == operator 
            //between to nullable value types, we are actually comparing their underlying values.
            if (FocusValue != Value)
            {
                // Example: focus at 3, type 12, blur fires this; type 12 and then back to 3 and it
                // does not. A blur without a prior focus has a null FocusValue, which never equals
                // Value.
                await OnBlurWithChange.InvokeAsync(e);
            }

            // Ending the edit first means any re-render caused by TextChanged or OnBlur re-derives
            // Text from Value in OnParametersSet.
            FocusValue = null;
            await SetTextAsync(Value);

            await OnBlur.InvokeAsync(e);
        }

        public void SetErrorState(bool hasError)
        {
            // Changes the parameter in place and re-renders; a parent that supplies HasError
            // replaces it on its next render. SetReadOnly and SetDisabled behave the same way.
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

        private async Task SetValueAsync(int value)
        {
            // Worked clamp: MinValue 1 and MaxValue 10 turn a parsed 0 into 1 and 25 into 10.
            if (MinValue != null)
            {
                if (value < MinValue.Value) value = MinValue.Value;
            }

            if (MaxValue != null)
            {
                if (value > MaxValue.Value) value = MaxValue.Value;
            }

            // No ValueChanged when clamping leaves the value unchanged, such as typing 25 while
            // already at 10.
            if (value != Value)
            {
                Value = value;

                await ValueChanged.InvokeAsync(Value);
            }
        }

        private async Task SetTextAsync(int value)
        {
            string text = value.Format();

            // A Value equal to EmptyValue is shown as empty text, for example 0 shown blank when
            // EmptyValue is 0.
            if (EmptyValue != null)
            {
                if (value == EmptyValue.Value)
                    text = String.Empty;
            }

            // TextChanged is raised only for an actual change of the displayed text.
            if (text != Text)
            {
                Text = text;
                await TextChanged.InvokeAsync(Text);
            }
        }

        private int MaxLength()
        {
            // Fixed floor of 13 characters; a formatted MinValue or MaxValue longer than that
            // becomes the limit instead.
            int max = 13;

            if (MinValue != null)
            {
                int minLenth = MinValue.Value.Format().Length;
                if (minLenth > max) max = minLenth;
            }

            if (MaxValue != null)
            {
                int maxLenth = MaxValue.Value.Format().Length;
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
                // The editable branch runs only when neither flag is set; with both set, the
                // read-only div is rendered, not the disabled one.
                if (!IsReadOnly && !IsDisabled)
                {
                    content.OpenElement(6, "div");
                    content.OpenElement(7, "input");
                    content.AddAttribute(8, "type", "text");
                    content.AddAttribute(9, "placeholder", Placeholder);
                    content.AddAttribute(10, "class", "inputint32 " + CssClass + " " + (HasError ? "error" : string.Empty));
                    content.AddAttribute(11, "maxlength", MaxLength());
                    content.AddAttribute(12, "onfocus", EventCallback.Factory.Create<FocusEventArgs>(this, FocusAsync));
                    content.AddAttribute(13, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, KeyDownAsync));
                    content.AddAttribute(14, "onkeyup", EventCallback.Factory.Create<KeyboardEventArgs>(this, KeyUpAsync));
                    content.AddAttribute(15, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, BlurAsync));
                    content.AddAttribute(16, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, InputAsync));
                    // Reflects the flag as set by the most recent KeyDownAsync at render time.
                    content.AddEventPreventDefaultAttribute(17, "onkeypress", KeyPressPreventDefault);
                    content.AddAttribute(18, "value", BindConverter.FormatValue(Text));
                    // On change, the binder stores the browser string into Text directly, without
                    // TextChanged.
                    content.AddAttribute(19, "onchange", EventCallback.Factory.CreateBinder(this, value => Text = value, Text));
                    // Declares that the onchange binder keeps the "value" attribute up to date.
                    content.SetUpdatesAttributeName("value");
                    content.AddElementReferenceCapture(20, reference => InputElement = reference);
                    content.CloseElement();
                    content.CloseElement();
                    return;
                }

                if (IsReadOnly)
                {
                    content.OpenElement(21, "div");
                    content.AddAttribute(22, "class", "inputint32 readonly " + CssClass);
                    content.AddContent(23, Text);
                    content.CloseElement();
                    return;
                }

                if (IsDisabled)
                {
                    content.OpenElement(24, "div");
                    content.AddAttribute(25, "class", CssClass);
                    // Fixed markup with no value and no events, so a disabled field stays blank
                    // regardless of Value.
                    content.AddMarkupContent(26, "<input type=\"text\" class=\"inputint32 disabled\" disabled>");
                    content.CloseElement();
                }
            }));
            builder.CloseComponent();
        }

        #endregion
    }
}
