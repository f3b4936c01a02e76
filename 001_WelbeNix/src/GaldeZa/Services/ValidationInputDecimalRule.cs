/*
 * Validates an InputDecimal component with one of eight tests chosen by Test, comparing the
 * component's Value with a bound read from AdditionalParam or with zero. Check dispatches to one
 * private method per test. A failing test builds a result that names the component's label and
 * shows any bound through Format(2). Every private check passes its result to InheritedCheck, and
 * SetErrorState flags the component before forwarding to the base class.
 */
using GaldeZa.Models;
using WelbeNix.Web.Components.Shared.InputDecimal;

namespace GaldeZa.Services;

public class ValidationInputDecimalRule : ValidationRuleBase
{
    public enum TestEnum
    {
        IsDecimal = 1,
        MinValue = 2,
        MaxValue = 3,
        BetweenValue = 4,
        EqualValue = 5,
        NotEqualValue = 6,
        GreaterThanZeroValue = 7,
        NotNegativeValue = 8,
    }

    public TestEnum Test { get; set; }
    public InputDecimal Component { get; set; }

    public ValidationInputDecimalRule() : base()
    {
        Test = TestEnum.IsDecimal;
        Component = null;
    }

    /// <summary>
    /// AdditionalParam must be a boxed decimal for MinValue, MaxValue, EqualValue and
    /// NotEqualValue, and a decimal array of at least two items for BetweenValue. The other three
    /// tests ignore it.
    /// </summary>
    public ValidationInputDecimalRule(TestEnum test, InputDecimal component, object? additionalParam = null, ValidationRuleBase? ruleIfSuccesful = null, ValidationRuleBase? ruleIfFailed = null) : base(additionalParam, ruleIfSuccesful, ruleIfFailed)
    {
        Test = test;
        Component = component;
    }

    /// <summary>
    /// Flags the component before passing the same state to the base class.
    /// </summary>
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
            case TestEnum.IsDecimal:
                result = CheckDecimalIs();
                break;

            case TestEnum.MinValue:
                result = CheckDecimalMin();
                break;

            case TestEnum.MaxValue:
                result = CheckDecimalMax();
                break;

            case TestEnum.BetweenValue:
                result = CheckDecimalBetween();
                break;

            case TestEnum.EqualValue:
                result = CheckDecimalEqual();
                break;

            case TestEnum.NotEqualValue:
                result = CheckDecimalNotEqual();
                break;

            case TestEnum.GreaterThanZeroValue:
                result = CheckDecimalGreaterThanZero();
                break;

            case TestEnum.NotNegativeValue:
                result = CheckDecimalNotNegative();
                break;

            // An unlisted Test value returns the parameterless result without going through
            // InheritedCheck.
            default:
                break;
        }

        return result;
    }

    private ValidationCheckResult CheckDecimalIs()
    {
        var result = new ValidationCheckResult();

        // Only checks that Text is not null, empty or whitespace. It does not parse the text, and
        // the value tests below read Value without looking at Text.
        if (string.IsNullOrWhiteSpace(Component.Text))
        {
            result = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit être un nombre décimal.");
        }

        return InheritedCheck(this, result);
    }

    private ValidationCheckResult CheckDecimalMin()
    {
        var result = new ValidationCheckResult();

        // Unboxing needs an exact decimal. Passing 5 boxes an int and throws InvalidCastException
        // here, whereas 5m works. A null parameter throws as well.
        var value = (decimal)AdditionalParam!;

        // The bound is inclusive: with a minimum of 5m, 5 passes and 4.99 fails.
        if (Component.Value < value)
        {
            result = new ValidationCheckResult(this, "Erreur de saisie", $"La valeur de '{Component.LabelText}' doit être supérieure ou égale à {value.Format(2)}.");
        }

        return InheritedCheck(this, result);
    }

    private ValidationCheckResult CheckDecimalMax()
    {
        var result = new ValidationCheckResult();

        var value = (decimal)AdditionalParam!;

        if (Component.Value > value)
        {
            result = new ValidationCheckResult(this, "Erreur de saisie", $"La valeur de '{Component.LabelText}' doit être inférieur ou égale à {value.Format(2)}.");
        }

        return InheritedCheck(this, result);
    }

    private ValidationCheckResult CheckDecimalBetween()
    {
        var result = new ValidationCheckResult();

        // The first item is the lower bound and the second the upper, both inclusive: with {0m,
        // 100m}, 100 passes and 100.01 fails. A shorter array throws IndexOutOfRangeException.
        var value1 = ((decimal[])AdditionalParam!)[0];
        var value2 = ((decimal[])AdditionalParam!)[1];

        if (Component.Value < value1 || Component.Value > value2)
        {
            result = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit être supérieur ou égal à {value1.Format(2)} et inférieur ou égal à {value2.Format(2)}.");
        }

        return InheritedCheck(this, result);
    }

    private ValidationCheckResult CheckDecimalEqual()
    {
        var result = new ValidationCheckResult();

        var value = (decimal)AdditionalParam!;

        // Decimal equality ignores trailing zeros, so 5.0m and 5m count as equal.
        if (Component.Value != value)
        {
            result = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit être égal à {value.Format(2)}.");
        }

        return InheritedCheck(this, result);
    }

    private ValidationCheckResult CheckDecimalNotEqual()
    {
        var result = new ValidationCheckResult();

        var value = (decimal)AdditionalParam!;

        if (Component.Value == value)
        {
            result = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' ne doit pas être égal à {value.Format(2)}.");
        }

        return InheritedCheck(this, result);
    }

    private ValidationCheckResult CheckDecimalGreaterThanZero()
    {
        var result = new ValidationCheckResult();

        // Zero itself fails here, unlike NotNegativeValue, which accepts 0 and rejects only values
        // below it.
        if (Component.Value <= 0)
        {
            result = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit être supérieur à 0.");
        }

        return InheritedCheck(this, result);
    }

    private ValidationCheckResult CheckDecimalNotNegative()
    {
        var result = new ValidationCheckResult();

        // 0 passes; only values below zero, such as -0.01, fail.
        if (Component.Value < 0)
        {
            result = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit être un nombre positif.");
        }

        return InheritedCheck(this, result);
    }
}
