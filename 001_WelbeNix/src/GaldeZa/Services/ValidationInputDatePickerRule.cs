/*
 * Checks the text of an InputDatePicker against one of seven date tests chosen by Test, with any
 * comparison date taken from AdditionalParam. Check dispatches to one private method per test.
 * Each method first requires the text to be a date, then compares the parsed value, and on failure
 * builds a result that names the component's label. Every private check ends in InheritedCheck,
 * and SetErrorState flags the component before forwarding to the base class.
 */
using GaldeZa.Models;
using WelbeNix.Web.Components.Shared.InputDatePicker;

namespace GaldeZa.Services;

public class ValidationInputDatePickerRule : ValidationRuleBase
{
    public enum TestEnum
    {
        DatesIs = 1,
        DatesMin = 2,
        DatesMax = 3,
        DatesBetween = 4,
        DatesEqual = 5,
        DatesNotEqual = 6,
        DatesMinToday = 7,
    }

    /// <summary>
    /// Selects which private check Check runs; the parameterless constructor sets DatesIs.
    /// </summary>
    public TestEnum Test { get; set; }
    public InputDatePicker Component { get; set; }

    public ValidationInputDatePickerRule() : base()
    {
        Test = TestEnum.DatesIs;
        Component = null;
    }

    /// <summary>
    /// AdditionalParam must be a boxed DateTime for DatesMin, DatesMax, DatesEqual and
    /// DatesNotEqual, and a DateTime array of at least two items for DatesBetween. DatesIs and
    /// DatesMinToday do not read it.
    /// </summary>
    public ValidationInputDatePickerRule(TestEnum test, InputDatePicker component, object? additionalParam = null, ValidationRuleBase? ruleIfSuccesful = null, ValidationRuleBase? ruleIfFailed = null) : base(additionalParam, ruleIfSuccesful, ruleIfFailed)
    {
        Test = test;
        Component = component;
    }

    public override void SetErrorState(bool hasError)
    {
        Component.SetErrorState(hasError);
        InheritedSetErrorState(this, hasError);
    }

    public override ValidationCheckResult Check()
    {
        var result = new ValidationCheckResult();

        switch (Test)
        {
            case TestEnum.DatesIs:
                result = CheckDatesIs();
                break;

            case TestEnum.DatesMin:
                result = CheckDatesMin();
                break;

            case TestEnum.DatesMax:
                result = CheckDatesMax();
                break;

            case TestEnum.DatesBetween:
                result = CheckDatesBetween();
                break;

            case TestEnum.DatesEqual:
                result = CheckDatesEqual();
                break;

            case TestEnum.DatesNotEqual:
                result = CheckDatesNotEqual();
                break;

            case TestEnum.DatesMinToday:
                result = CheckDatesMinToday();
                break;

            // A Test value outside the enum returns the parameterless result without going through
            // InheritedCheck.
            default:
                break;
        }

        return result;
    }

    private ValidationCheckResult CheckDatesIs()
    {
        var result = new ValidationCheckResult();

        if (!Component.Text.IsDate())
        {
            result = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit être une date.");
        }

        return InheritedCheck(this, result);
    }

    private ValidationCheckResult CheckDatesMin()
    {
        var result = new ValidationCheckResult();

        // Unboxing happens before the text is checked, so a null or non-DateTime parameter throws
        // even when the field holds no date. A boxed string or int will not convert here.
        var date = (DateTime)AdditionalParam!;

        // Text that is not a date gets the date-format message and skips the comparison, so ToDate
        // only runs on text that IsDate accepted.
        if (!Component.Text.IsDate())
        {
            result = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit être une date.");
        }
        else if (Component.Text.ToDate() < date)
        {
            result = new ValidationCheckResult(this, "Erreur de saisie", $"La valeur de '{Component.LabelText}' doit être supérieure ou égale à {date.FormatDate()}.");
        }

        return InheritedCheck(this, result);
    }

    private ValidationCheckResult CheckDatesMinToday()
    {
        var result = new ValidationCheckResult();

        if (!Component.Text.IsDate())
        {
            result = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit être une date.");
        }
        else if (Component.Text.ToDate() < DateTime.Today)
        {
            // DateTime.Today is the local date at midnight, so a value of today at midnight passes
            // and only earlier values fail.
            result = new ValidationCheckResult(this, "Erreur de saisie", $"La valeur de '{Component.LabelText}' doit être supérieure ou égale à la date du jour.");
        }

        return InheritedCheck(this, result);
    }

    private ValidationCheckResult CheckDatesMax()
    {
        var result = new ValidationCheckResult();

        var date = (DateTime)AdditionalParam!;

        if (!Component.Text.IsDate())
        {
            result = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit être une date.");
        }
        else if (Component.Text.ToDate() > date)
        {
            result = new ValidationCheckResult(this, "Erreur de saisie", $"La valeur de '{Component.LabelText}' doit être inférieur ou égale à {date.FormatDate()}.");
        }

        return InheritedCheck(this, result);
    }

    private ValidationCheckResult CheckDatesBetween()
    {
        var result = new ValidationCheckResult();

        // The first item is the lower bound and the second the upper. Both are inclusive because
        // the test uses strict < and >: with bounds 1 March and 10 March at midnight, 10 March at
        // midnight passes and 11 March fails. An array shorter than two throws
        // IndexOutOfRangeException.
        var date1 = ((DateTime[])AdditionalParam!)[0];
        var date2 = ((DateTime[])AdditionalParam!)[1];

        if (!Component.Text.IsDate())
        {
            result = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit être une date.");
        }
        else if (Component.Text.ToDate() < date1 || Component.Text.ToDate() > date2)
        {
            result = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit être supérieur à {date1.FormatDate()} et inférieur à {date2.FormatDate()}.");
        }

        return InheritedCheck(this, result);
    }

    private ValidationCheckResult CheckDatesEqual()
    {
        var result = new ValidationCheckResult();

        // Equality compares whole DateTime values, time of day included, so a parameter at
        // midnight only matches text that parses to that same midnight.
        var date = (DateTime)AdditionalParam!;

        if (!Component.Text.IsDate())
        {
            result = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit être une date.");
        }
        else if (Component.Text.ToDate() != date)
        {
            result = new ValidationCheckResult(this, "Erreur de saisie", $"La valeur de '{Component.LabelText}' doit être égal à {date.FormatDate()}.");
        }

        return InheritedCheck(this, result);
    }

    private ValidationCheckResult CheckDatesNotEqual()
    {
        var result = new ValidationCheckResult();

        // Fails only when the parsed date equals the parameter exactly; any other valid date
        // passes.
        var date = (DateTime)AdditionalParam!;

        if (!Component.Text.IsDate())
        {
            result = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit être une date.");
        }
        else if (Component.Text.ToDate() == date)
        {
            result = new ValidationCheckResult(this, "Erreur de saisie", $"La valeur de '{Component.LabelText}' doit être différente de {date.FormatDate()}.");
        }

        return InheritedCheck(this, result);
    }
}
