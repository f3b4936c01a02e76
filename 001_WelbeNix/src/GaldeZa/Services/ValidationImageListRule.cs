/*
 * Validates that an ImageList component has a selected item. Check runs the chosen test. When
 * nothing is selected, it builds a failure result that names the component's label, and it passes
 * that test's result through InheritedCheck. SetErrorState marks the component itself before
 * forwarding to the base class.
 */
using GaldeZa.Models;
using WelbeNix.Web.Components.Shared.ImageList;

namespace GaldeZa.Services;

public class ValidationImageListRule : ValidationRuleBase
{
    public enum TestEnum
    {
        HasSelectedId = 1,
    }

    public TestEnum Test { get; set; }
    public ImageList Component { get; set; }

    public ValidationImageListRule() : base()
    {
        Test = TestEnum.HasSelectedId;
        Component = null;
    }

    public ValidationImageListRule(TestEnum test, ImageList component, object? additionalParam = null, ValidationRuleBase? ruleIfSuccesful = null, ValidationRuleBase? ruleIfFailed = null) : base(additionalParam, ruleIfSuccesful, ruleIfFailed)
    {
        Test = test;
        Component = component;
    }

    /// <summary>
    /// Flags the component first, then lets the base class handle the same state.
    /// </summary>
    public override void SetErrorState(bool hasError)
    {
        Component.SetErrorState(hasError);
        InheritedSetErrorState(this, hasError);
    }

    public override ValidationCheckResult Check()
    {
        var result = new ValidationCheckResult();

        // HasSelectedId is the only test. Any other Test value returns the parameterless result
        // without going through InheritedCheck.
        switch (Test)
        {
            case TestEnum.HasSelectedId:
                result = CheckHasSeletedId();
                break;

            default:
                break;
        }

        return result;
    }

    private ValidationCheckResult CheckHasSeletedId()
    {
        var result = new ValidationCheckResult();

        if (!Component.HasSelectedId())
        {
            result = new ValidationCheckResult(this, "Erreur de saisie", $"Veuillez sélectionner une élément pour le champ '{Component.LabelText}'.");
        }

        return InheritedCheck(this, result);
    }
}
