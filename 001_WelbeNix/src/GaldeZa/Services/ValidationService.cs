/*
 * Collects validation rules tied to form components and runs them as one check. Each typed AddRule
 * overload wraps a component and a test from that component's rule type into the matching rule and
 * appends it to Rules, so rules are checked in the order they were added. CheckAsync first clears
 * every error state, then stops at the first failing rule: it shows that rule's message as a
 * notification, puts the rule into its error state and scrolls to the error. The javascriptService
 * dependency carries out every step that happens in the page itself.
 */
using GaldeZa.Models;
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
using static WelbeNix.Web.Components.Shared.Uploader.Uploader;

namespace GaldeZa.Services
{
    public class ValidationService : IValidationService
    {
        /// <summary>
        /// Used for the page-side steps: removing all error marks, showing the notification and
        /// scrolling to the error.
        /// </summary>
        private readonly IJavascriptService javascriptService;
        /// <summary>
        /// Order matters because CheckAsync reports only the first failing rule. No method here
        /// removes entries, so rules build up for as long as the service instance lives.
        /// </summary>
        public List<ValidationRuleBase> Rules { get; set; }

        public ValidationService(IJavascriptService javascriptService)
        {
            this.javascriptService = javascriptService;
            Rules = new List<ValidationRuleBase>();
        }

        /// <summary>
        /// Accepts any rule type, including one built by hand; the typed overloads below are
        /// shortcuts that construct the rule for a given component.
        /// </summary>
        public void AddRule(ValidationRuleBase rule)
        {
            Rules.Add(rule);
        }

        /// <summary>
        /// Each typed overload passes additionalParam and the two optional rules, ruleIfSuccesful
        /// and ruleIfFailed, unchanged to the rule's constructor; how they are used is up to the
        /// rule.
        /// </summary>
        public void AddRule(
            ValidationInputStringRule.TestEnum test
            , InputString component
            , object? additionalParam = null
            , ValidationRuleBase? ruleIfSuccesful = null
            , ValidationRuleBase? ruleIfFailed = null
        )
        {
            Rules.Add(new ValidationInputStringRule(test, component, additionalParam, ruleIfSuccesful, ruleIfFailed));
        }

        public void AddRule(
            ValidationInputInt32Rule.TestEnum test
            , InputInt32 component
            , object? additionalParam = null
            , ValidationRuleBase? ruleIfSuccesful = null
            , ValidationRuleBase? ruleIfFailed = null
        )
        {
            Rules.Add(new ValidationInputInt32Rule(test, component, additionalParam, ruleIfSuccesful, ruleIfFailed));
        }

        public void AddRule(
            ValidationInputDecimalRule.TestEnum test
            , InputDecimal component
            , object? additionalParam = null
            , ValidationRuleBase? ruleIfSuccesful = null
            , ValidationRuleBase? ruleIfFailed = null
        )
        {
            Rules.Add(new ValidationInputDecimalRule(test, component, additionalParam, ruleIfSuccesful, ruleIfFailed));
        }

        public void AddRule(
            ValidationDropDownListRule.TestEnum test
            , WelbeNix.Web.Components.Shared.DropDownList.DropDownList component
            , object? additionalParam = null
            , ValidationRuleBase? ruleIfSuccesful = null
            , ValidationRuleBase? ruleIfFailed = null
        )
        {
            Rules.Add(new ValidationDropDownListRule(test, component, additionalParam, ruleIfSuccesful, ruleIfFailed));
        }

        public void AddRule(
            ValidationCheckBoxListRule.TestEnum test
            , CheckBoxList component
            , object? additionalParam = null
            , ValidationRuleBase? ruleIfSuccesful = null
            , ValidationRuleBase? ruleIfFailed = null
        )
        {
            Rules.Add(new ValidationCheckBoxListRule(test, component, additionalParam, ruleIfSuccesful, ruleIfFailed));
        }

        public void AddRule(
            ValidationRadioButtonListRule.TestEnum test
            , RadioButtonList component
            , object? additionalParam = null
            , ValidationRuleBase? ruleIfSuccesful = null
            , ValidationRuleBase? ruleIfFailed = null
        )
        {
            Rules.Add(new ValidationRadioButtonListRule(test, component, additionalParam, ruleIfSuccesful, ruleIfFailed));
        }

        public void AddRule(
            ValidationImageListRule.TestEnum test
            , ImageList component
            , object? additionalParam = null
            , ValidationRuleBase? ruleIfSuccesful = null
            , ValidationRuleBase? ruleIfFailed = null
        )
        {
            Rules.Add(new ValidationImageListRule(test, component, additionalParam, ruleIfSuccesful, ruleIfFailed));
        }

        public void AddRule(
            ValidationAutoCompleteRule.TestEnum test
            , AutoComplete component
            , object? additionalParam = null
            , ValidationRuleBase? ruleIfSuccesful = null
            , ValidationRuleBase? ruleIfFailed = null
        )
        {
            Rules.Add(new ValidationAutoCompleteRule(test, component, additionalParam, ruleIfSuccesful, ruleIfFailed));
        }

        public void AddRule(
            ValidationUploaderRule.TestEnum test
            , WelbeNix.Web.Components.Shared.Uploader.Uploader component
            , object? additionalParam = null
            , ValidationRuleBase? ruleIfSuccesful = null
            , ValidationRuleBase? ruleIfFailed = null
        )
        {
            Rules.Add(new ValidationUploaderRule(test, component, additionalParam, ruleIfSuccesful, ruleIfFailed));
        }

        public void AddRule(
            ValidationInputMultilineRule.TestEnum test
            , InputMultiline component
            , object? additionalParam = null
            , ValidationRuleBase? ruleIfSuccesful = null
            , ValidationRuleBase? ruleIfFailed = null
        )
        {
            Rules.Add(new ValidationInputMultilineRule(test, component, additionalParam, ruleIfSuccesful, ruleIfFailed));
        }

        public void AddRule(
            ValidationInputDatePickerRule.TestEnum test
            , InputDatePicker component
            , object? additionalParam = null
            , ValidationRuleBase? ruleIfSuccesful = null
            , ValidationRuleBase? ruleIfFailed = null
        )
        {
            Rules.Add(new ValidationInputDatePickerRule(test, component, additionalParam, ruleIfSuccesful, ruleIfFailed));
        }

        /// <summary>
        /// The only overload without a component: it wraps an error message and a boolean the
        /// caller has already computed in a ValidationCustomRule.
        /// </summary>
        public void AddRule(
            string errorMessage
            , bool customTestResult = false
            , ValidationRuleBase? ruleIfSuccesful = null
            , ValidationRuleBase? ruleIfFailed = null
        )
        {
            Rules.Add(new ValidationCustomRule(errorMessage, customTestResult, ruleIfSuccesful, ruleIfFailed));
        }

        public void AddRule(
            ValidationPredefinedColorPickerRule.TestEnum test
            , PredefinedColorPicker component
            , object? additionalParam = null
            , ValidationRuleBase? ruleIfSuccesful = null
            , ValidationRuleBase? ruleIfFailed = null
        )
        {
            Rules.Add(new ValidationPredefinedColorPickerRule(test, component, additionalParam, ruleIfSuccesful, ruleIfFailed));
        }

        /// <summary>
        /// Resets the error state of every registered rule, then asks the page to remove any
        /// validation marks that remain.
        /// </summary>
        public async Task RemoveAllErrorAsync()
        {
            foreach (ValidationRuleBase rule in Rules)
            {
                rule.SetErrorState(false);
            }
            await javascriptService.RemoveAllValidationErrorAsync();
        }

        public async Task<bool> CheckAsync()
        {
            // Clearing first makes errors from an earlier check disappear even when that rule now
            // passes.
            await RemoveAllErrorAsync();
            foreach (ValidationRuleBase rule in Rules)
            {
                // The loop returns at the first failure, so later rules are not checked and at
                // most one error is shown.
                ValidationCheckResult result = rule.Check();
                if (!result.IsSuccess)
                {
                    await javascriptService.ShowNotificationAsync(result.ErrorMessage, result.ErrorTitle, Enums.NotificationIconEnum.Error, Enums.NotificationColorEnum.OrangeLight);
                    // The rule is put into its error state before scrolling, so the error mark is
                    // in place when ScrollToValidationErrorAsync runs.
                    rule.SetErrorState(true);
                    await javascriptService.ScrollToValidationErrorAsync();
                    return false;
                }
            }
            // Also reached when no rules are registered, which counts as valid.
            return true;
        }

    }
}
