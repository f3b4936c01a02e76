/*
 * A date input with a popup calendar that keeps a DateTime Value and its formatted Text in step.
 * Typing parses into Value, while picking a day or today sets both Value and Text, and leaving the
 * field reformats Text from Value. At init, a JS outside-click handler is registered with this
 * instance's id, so a click elsewhere calls InvokeClickOutside and closes the calendar. FocusValue
 * is captured on focus and cleared on blur: it stops parameter updates from overwriting Text while
 * the user edits, and it lets blur detect a changed value.
 */
using GaldeZa;
using GaldeZa.Constants;
using GaldeZa.Helpers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using WelbeNix.Web.Components.Shared.FormGroup;

namespace WelbeNix.Web.Components.Shared.InputDatePicker;

public partial class InputDatePicker : IDisposable
{
    [Inject] private IJSRuntime JsRuntime { get; set; } = null!;
    [Parameter] public bool IsInFormGroup { get; set; } = true;
    [Parameter] public string FormGroupCssClass { get; set; } = string.Empty;
    [Parameter] public string LabelText { get; set; } = string.Empty;
    [Parameter] public string CssClass { get; set; } = string.Empty;
    [Parameter] public string Placeholder { get; set; } = string.Empty;
    [Parameter] public DateTime Value { get; set; } = DateTime.Today;
    [Parameter] public string Text { get; set; } = string.Empty;
    [Parameter] public EventCallback<FocusEventArgs> OnClick { get; set; }
    [Parameter] public EventCallback<FocusEventArgs> OnFocus { get; set; }
    [Parameter] public EventCallback<KeyboardEventArgs> OnKeyDown { get; set; }
    [Parameter] public EventCallback<KeyboardEventArgs> OnKeyUp { get; set; }
    [Parameter] public EventCallback<FocusEventArgs> OnBlur { get; set; }
    [Parameter] public EventCallback<FocusEventArgs> OnBlurWithChange { get; set; }
    [Parameter] public EventCallback<DateTime> ValueChanged { get; set; }
    [Parameter] public EventCallback<string> TextChanged { get; set; }
    [Parameter] public bool IsRequired { get; set; } = false;
    [Parameter] public DateTime? MinValue { get; set; } = null;
    [Parameter] public DateTime? MaxValue { get; set; } = null;
    [Parameter] public bool AllowKeyEnter { get; set; } = false;
    [Parameter] public bool HasError { get; set; } = false;
    [Parameter] public bool IsReadOnly { get; set; } = false;
    [Parameter] public bool IsDisabled { get; set; } = false;
    protected DatePickerViewEnum DatePickerView { get; set; } = DatePickerViewEnum.Day;
    protected bool CalendarIsVisible { get; set; } = false;
    protected DateTime TargetDate { get; set; } = DateTime.Today;
    protected ElementReference InputElement { get; set; }
    protected bool KeyPressPreventDefault { get; set; } = false;
    /// <summary>
    /// Non-null only between FocusAsync and BlurAsync, so it marks that the field is being edited.
    /// </summary>
    private DateTime? FocusValue { get; set; } = null;
    /// <summary>
    /// A per-instance id handed to the JS handler, so each picker on a page can tell its own
    /// outside-click callbacks apart.
    /// </summary>
    private string ClickOutsideId { get; set; } = GuidHelper.GenerateWithoutHyphen();
    private DotNetObjectReference<InputDatePicker>? dotNetObjectReference;

    protected override async Task OnInitializedAsync()
    {
        // The reference must exist before the JS call, since JS uses it to call back into
        // InvokeClickOutside.
        dotNetObjectReference = DotNetObjectReference.Create(this);
        await JsRuntime.InvokeVoidAsync("utils.outsideClickHandler", ClickOutsideId, dotNetObjectReference);
        await base.OnInitializedAsync();
    }

    public void Dispose()
    {
        // Releases the reference handed to JS; setting it to null makes a second Dispose call do
        // nothing.
        dotNetObjectReference?.Dispose();
        dotNetObjectReference = null;
    }

    protected override void OnParametersSet()
    {
        // While focused, Text is left alone so a parent re-render does not replace what the user
        // is typing with the formatted Value.
        if (!FocusValue.HasValue)
        {
            Text = DateExtension.FormatDate(Value);
        }
        base.OnParametersSet();
    }

    [JSInvokable]
    public void InvokeClickOutside(string senderClickOutsideId)
    {
        // Callbacks carrying another instance's id are ignored.
        if (senderClickOutsideId == ClickOutsideId)
        {
            if (CalendarIsVisible)
            {
                HideCalendar();
                // A re-render is requested explicitly because this runs from a JS call rather than
                // a Blazor UI event.
                StateHasChanged();
            }
        }
    }

    private void ShowCalendar()
    {
        DatePickerView = DatePickerViewEnum.Day;
        // The calendar opens on the page holding the current Value.
        TargetDate = Value;
        CalendarIsVisible = true;
    }

    private void HideCalendar()
    {
        CalendarIsVisible = false;
    }

    protected async Task TodayClickAsync()
    {
        await SetValueAsync(DateTime.Today);
        // Text is built from Value after clamping, not from the argument, so a Today clamped to
        // MaxValue shows MaxValue.
        await SetTextAsync(Value);
        HideCalendar();
    }

    protected async Task DayClickAsync(DateTime value)
    {
        await SetValueAsync(value);
        await SetTextAsync(Value);
        HideCalendar();
    }

    protected async Task MonthClickAsync(int monthNmber)
    {
        await Task.Delay(100);
        // After the pause, the calendar is forced visible again before the view changes.
        CalendarIsVisible = true;
        // Picking a month keeps the shown year and moves to day 1, then drops back to the day
        // grid.
        TargetDate = new DateTime(TargetDate.Year, monthNmber, 1);
        DatePickerView = DatePickerViewEnum.Day;
    }

    protected async Task YearClickAsync(int yearNumber)
    {
        await Task.Delay(100);
        CalendarIsVisible = true;
        TargetDate = new DateTime(yearNumber, 1, 1);
        DatePickerView = DatePickerViewEnum.Month;
    }

    protected async Task ChangeViewAsync(DatePickerViewEnum datePickerView)
    {
        await Task.Delay(100);
        CalendarIsVisible = true;
        DatePickerView = datePickerView;
    }

    protected void PreviousClick()
    {
        CalendarIsVisible = true;
        if (DatePickerView == DatePickerViewEnum.Day)
        {
            // The day is reset to 1 before stepping, so moving from 31 March lands on 1 February
            // rather than failing on a short month. Month view steps 12 months and Year view steps
            // 144 months, which is 12 years.
            TargetDate = new DateTime(TargetDate.Year, TargetDate.Month, 1).AddMonths(-1);
        }
        else if (DatePickerView == DatePickerViewEnum.Month)
        {
            TargetDate = new DateTime(TargetDate.Year, TargetDate.Month, 1).AddMonths(-12);
        }
        else
        {
            TargetDate = new DateTime(TargetDate.Year, TargetDate.Month, 1).AddMonths(-144);
        }
    }

    protected void NextClick()
    {
        CalendarIsVisible = true;
        if (DatePickerView == DatePickerViewEnum.Day)
        {
            // Mirrors PreviousClick: one month, one year or twelve years forward, always landing
            // on day 1.
            TargetDate = new DateTime(TargetDate.Year, TargetDate.Month, 1).AddMonths(1);
        }
        else if (DatePickerView == DatePickerViewEnum.Month)
        {
            TargetDate = new DateTime(TargetDate.Year, TargetDate.Month, 1).AddMonths(12);
        }
        else
        {
            TargetDate = new DateTime(TargetDate.Year, TargetDate.Month, 1).AddMonths(144);
        }
    }

    protected async Task ClickAsync()
    {
        ShowCalendar();
        await OnClick.InvokeAsync();
    }

    protected async Task FocusAsync(FocusEventArgs e)
    {
        FocusValue = Value;
        await OnFocus.InvokeAsync(e);
    }

    protected async Task KeyDownAsync(KeyboardEventArgs e)
    {
        // Recomputed on every key down, so the flag is true only for Enter, and only when
        // AllowKeyEnter is false.
        KeyPressPreventDefault = !AllowKeyEnter && e.Key == "Enter";
        await OnKeyDown.InvokeAsync(e);
    }

    protected async Task KeyUpAsync(KeyboardEventArgs e)
    {
        await OnKeyUp.InvokeAsync(e);
    }

    protected async Task InputAsync(ChangeEventArgs e)
    {
        // Each input event parses the raw text into Value. Text is not rewritten here, so the
        // typed characters stay until blur.
        await SetValueAsync(DateExtension.ToDate(e.Value.ToString()!));
    }

    protected async Task BlurAsync(FocusEventArgs e)
    {
        // Compares against the value captured on focus, so OnBlurWithChange fires only when the
        // edit actually changed Value.
        if (FocusValue != Value)
        {
            await OnBlurWithChange.InvokeAsync(e);
        }
        // FocusValue is cleared first so later OnParametersSet calls resume formatting Text from
        // Value.
        FocusValue = null;
        await SetTextAsync(Value);
        await OnBlur.InvokeAsync(e);
    }
        #region Utilities
    /// <summary>
    /// These helpers overwrite parameter properties directly and re-render. A later parent
    /// parameter update can set them back.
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

    /// <summary>
    /// The value is first clamped to MinValue/MaxValue, then anything at or beyond
    /// Constants.MinDate or MaxDate becomes today. For example, with MinValue 2024-01-01, an input
    /// of 2023-12-01 becomes 2024-01-01. ValueChanged is raised only when the result differs from
    /// Value.
    /// </summary>
    private async Task SetValueAsync(DateTime value)
    {
        if (MinValue.HasValue)
        {
            if (value < MinValue.Value)
            {
                value = MinValue.Value;
            }
        }
        if (MaxValue.HasValue)
        {
            if (value > MaxValue.Value)
            {
                value = MaxValue.Value;
            }
        }

        if (value <= Constants.MinDate)
        {
            value = DateTime.Today;
        }
        if (value >= Constants.MaxDate)
        {
            value = DateTime.Today;
        }

        if (value != Value)
        {
            Value = value;
            await ValueChanged.InvokeAsync(Value);
        }
    }

    /// <summary>
    /// Formats the date and raises TextChanged only when the formatted string differs from the
    /// current Text.
    /// </summary>
    private async Task SetTextAsync(DateTime value)
    {
        var textValue = DateExtension.FormatDate(value);
        if (textValue != Text)
        {
            Text = textValue;
            await TextChanged.InvokeAsync(Text);
        }
    }

    /// <summary>
    /// Numbering starts at 1, so Day is 1, Month is 2 and Year is 3. PreviousClick and NextClick
    /// treat any non-Day, non-Month value as Year.
    /// </summary>
    protected enum DatePickerViewEnum : byte
    {
        Day = 1,
        Month,
        Year
    }
    #endregion
}
