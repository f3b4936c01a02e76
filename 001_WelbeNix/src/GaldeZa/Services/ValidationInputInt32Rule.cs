/*
 * Validates an InputInt32 component with one of six tests chosen by Test, comparing its Value with
 * a bound from AdditionalParam. Check dispatches to one private method per test. A failing test
 * builds a result that names the component's label, and each private check passes its result to
 * InheritedCheck. SetErrorState flags the component before forwarding to the base class.
 */
using GaldeZa.Models;
using WelbeNix.Web.Components.Shared.InputInt32;

namespace GaldeZa.Services;

public class ValidationInputInt32Rule : ValidationRuleBase
{
    public enum TestEnum
    {
        IsInt32 = 1,
        MinValue = 2,
        MaxValue = 3,
        BetweenValue = 4,
        EqualValue = 5,
        NotEqualValue = 6,
    }

    public TestEnum Test { get; set; }
    public InputInt32 Component { get; set; }

    public ValidationInputInt32Rule() : base()
    {
        Test = TestEnum.IsInt32;
        Component = null;
    }

    /// <summary>
    /// AdditionalParam must be a boxed int for MinValue, MaxValue, EqualValue and NotEqualValue,
    /// and an int array of at least two items for BetweenValue. IsInt32 ignores it.
    /// </summary>
    public ValidationInputInt32Rule(TestEnum test, InputInt32 component, object? additionalParam = null, ValidationRuleBase? ruleIfSuccesful = null, ValidationRuleBase? ruleIfFailed = null) : base(additionalParam, ruleIfSuccesful, ruleIfFailed)
    {
        Test = test;
        Component = component;
    }

    /// <summary>
    /// The component is flagged first, then the base class receives the same state.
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
            case TestEnum.IsInt32:
                result = CheckIsInt32();
                break;

            case TestEnum.MinValue:
                result = CheckMinValue();
                break;

            case TestEnum.MaxValue:
                result = CheckMaxValue();
                break;

            case TestEnum.BetweenValue:
                result = CheckBetweenValue();
                break;
            
            case TestEnum.EqualValue:
                result = CheckEqualValue();
                break;

            case TestEnum.NotEqualValue:
                result = CheckNotEqualValue();
                break;

            // An unlisted Test value returns the parameterless result without going through
            // InheritedCheck.
            default:
                break;
        }

        return result;
    }

    private ValidationCheckResult CheckIsInt32()
    {
        var result = new ValidationCheckResult();

        // Only rejects a null, empty or whitespace Text. Nothing here parses it, and the value
        // tests read Value regardless of Text.
        if (string.IsNullOrWhiteSpace(Component.Text))
        {
            result = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit être un nombre entier.");
        }

        return InheritedCheck(this, result);
    }

    private ValidationCheckResult CheckMinValue()
    {
        var result = new ValidationCheckResult();

        // Unboxing needs an exact int, so a boxed long or decimal throws InvalidCastException, and
        // a null parameter throws before the comparison.
        var value = (int)AdditionalParam!;

        // The bound is inclusive: with a minimum of 18, 18 passes and 17 fails.
        if (Component.Value < value)
        {
            result = new ValidationCheckResult(this, "Erreur de saisie", $"La valeur de '{Component.LabelText}' doit être supérieure ou égale à {value.Format()}.");
        }

        return InheritedCheck(this, result);
    }

    private ValidationCheckResult CheckMaxValue()
    {
        var result = new ValidationCheckResult();

        var value = (int)AdditionalParam!;

        if (Component.Value > value)
        {
            result = new ValidationCheckResult(this, "Erreur de saisie", $"La valeur de '{Component.LabelText}' doit être inférieur ou égale à {value.Format()}.");
        }

        return InheritedCheck(this, result);
    }

    private ValidationCheckResult CheckBetweenValue()
    {
        var result = new ValidationCheckResult();

        // The first item is the lower bound and the second the upper, both inclusive: with {1,
        // 10}, 10 passes and 11 fails. An array shorter than two throws IndexOutOfRangeException.
        var value1 = ((int[])AdditionalParam!)[0];
        var value2 = ((int[])AdditionalParam!)[1];

        if (Component.Value < value1 || Component.Value > value2)
        {
            result = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit être supérieur ou égal à {value1.Format()} et inférieur ou égal à {value2.Format()}.");
        }

        return InheritedCheck(this, result);
    }

    private ValidationCheckResult CheckEqualValue()
    {
        var result = new ValidationCheckResult();

        var value = (int)AdditionalParam!;

        // Fails on any value other than the parameter: with 3 as the parameter, 3 passes and 4
        // fails.
        if (Component.Value != value)
        {
            result = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit être égal à {value.Format()}.");
        }

        return InheritedCheck(this, result);
    }

    private ValidationCheckResult CheckNotEqualValue()
    {
        var result = new ValidationCheckResult();

        var value = (int)AdditionalParam!;

        // Fails only on an exact match with the parameter; every other integer passes.
        if (Component.Value == value)
        {
            result = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' ne doit pas être égal à {value.Format()}.");
        }

        return InheritedCheck(this, result);
    }

}
