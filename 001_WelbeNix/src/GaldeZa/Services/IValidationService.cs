/*
 * Declares a validation service that keeps a public list of ValidationRuleBase rules, fills it
 * through AddRule overloads, evaluates it with CheckAsync and clears error marks with
 * RemoveAllErrorAsync. Each component overload pairs one Validation*Rule.TestEnum with the
 * matching shared component type, so the compiler chooses the overload from the enum and component
 * types together. Every overload except the first also accepts optional ruleIfSuccesful and
 * ruleIfFailed rules alongside the tested one.
 */
using WelbeNix.Web.Components.Shared.AutoComplete;
using WelbeNix.Web.Components.Shared.CheckBoxList;
using WelbeNix.Web.Components.Shared.DropDownList;
using WelbeNix.Web.Components.Shared.ImageList;
using WelbeNix.Web.Components.Shared.InputDatePicker;
using WelbeNix.Web.Components.Shared.InputDecimal;
using WelbeNix.Web.Components.Shared.InputInt32;
using WelbeNix.Web.Components.Shared.InputMultiline;
using WelbeNix.Web.Components.Shared.InputString;
using WelbeNix.Web.Components.Shared.PredefinedColorPicker;
using WelbeNix.Web.Components.Shared.RadioButtonList;
using WelbeNix.Web.Components.Shared.Uploader;

namespace GaldeZa.Services
{
    public interface IValidationService
    {
        /// <summary>
        /// Settable as a whole, so callers can swap or clear the entire rule list and not only add
        /// to it through AddRule.
        /// </summary>
        List<ValidationRuleBase> Rules { get; set; }


        /// <summary>
        /// Takes an already built rule object instead of building one from a test and a component.
        /// </summary>
        void AddRule(ValidationRuleBase rule);



        /// <summary>
        /// customTestResult is a bool evaluated when AddRule is called, not when CheckAsync runs,
        /// so a condition that changes afterwards is not seen; errorMessage is the only required
        /// argument.
        /// </summary>
        void AddRule(string errorMessage, bool customTestResult = false, ValidationRuleBase? ruleIfSuccesful = null, ValidationRuleBase? ruleIfFailed = null);



        /// <summary>
        /// additionalParam is typed object in this and every component overload, so whatever extra
        /// value a given test expects is not type-checked at compile time.
        /// </summary>
        void AddRule(ValidationAutoCompleteRule.TestEnum test, AutoComplete component, object? additionalParam = null, ValidationRuleBase? ruleIfSuccesful = null, ValidationRuleBase? ruleIfFailed = null);



        void AddRule(ValidationCheckBoxListRule.TestEnum test, CheckBoxList component, object? additionalParam = null, ValidationRuleBase? ruleIfSuccesful = null, ValidationRuleBase? ruleIfFailed = null);



        void AddRule(ValidationDropDownListRule.TestEnum test, DropDownList component, object? additionalParam = null, ValidationRuleBase? ruleIfSuccesful = null, ValidationRuleBase? ruleIfFailed = null);



        void AddRule(ValidationImageListRule.TestEnum test, ImageList component, object? additionalParam = null, ValidationRuleBase? ruleIfSuccesful = null, ValidationRuleBase? ruleIfFailed = null);



        void AddRule(ValidationInputDatePickerRule.TestEnum test, InputDatePicker component, object? additionalParam = null, ValidationRuleBase? ruleIfSuccesful = null, ValidationRuleBase? ruleIfFailed = null);



        void AddRule(ValidationInputDecimalRule.TestEnum test, InputDecimal component, object? additionalParam = null, ValidationRuleBase? ruleIfSuccesful = null, ValidationRuleBase? ruleIfFailed = null);



        void AddRule(ValidationInputInt32Rule.TestEnum test, InputInt32 component, object? additionalParam = null, ValidationRuleBase? ruleIfSuccesful = null, ValidationRuleBase? ruleIfFailed = null);



        void AddRule(ValidationInputMultilineRule.TestEnum test, InputMultiline component, object? additionalParam = null, ValidationRuleBase? ruleIfSuccesful = null, ValidationRuleBase? ruleIfFailed = null);



        void AddRule(ValidationInputStringRule.TestEnum test, InputString component, object? additionalParam = null, ValidationRuleBase? ruleIfSuccesful = null, ValidationRuleBase? ruleIfFailed = null);



        void AddRule(ValidationRadioButtonListRule.TestEnum test, RadioButtonList component, object? additionalParam = null, ValidationRuleBase? ruleIfSuccesful = null, ValidationRuleBase? ruleIfFailed = null);



        void AddRule(ValidationUploaderRule.TestEnum test, Uploader component, object? additionalParam = null, ValidationRuleBase? ruleIfSuccesful = null, ValidationRuleBase? ruleIfFailed = null);



        void AddRule(ValidationPredefinedColorPickerRule.TestEnum test, PredefinedColorPicker component, object? additionalParam = null, ValidationRuleBase? ruleIfSuccesful = null, ValidationRuleBase? ruleIfFailed = null);



        /// <summary>
        /// Returns one bool for the whole rule set rather than a result per rule.
        /// </summary>
        Task<bool> CheckAsync();



        /// <summary>
        /// Takes no arguments, so the caller cannot narrow which error marks are removed.
        /// </summary>
        Task RemoveAllErrorAsync();
    }
}
