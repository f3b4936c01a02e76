/*
 * Rule whose outcome is computed by the caller and passed in as a bool. A false value fails with
 * the caller's own message, and the result then goes through InheritedCheck.
 */
using GaldeZa.Models;

namespace GaldeZa.Services
{
    public class ValidationCustomRule : ValidationRuleBase
    {
        public ValidationCustomRule(string errorMessage, bool customTestResult, ValidationRuleBase? ruleIfSuccesful = null, ValidationRuleBase? ruleIfFailed = null) : base(customTestResult, ruleIfSuccesful, ruleIfFailed)
        {
            this.CustomErrorMessage = errorMessage;
        }

        public override void SetErrorState(bool hasError)
        {
            // There is no component to mark, so only the shared base state is updated.
            ValidationRuleBase.InheritedSetErrorState(this, hasError);
        }

        public override ValidationCheckResult Check()
        {
            return this.CheckCustom();
        }

        private ValidationCheckResult CheckCustom()
        {
            var result = new ValidationCheckResult();

            // AdditionalParam holds the bool given to the constructor; true passes, false fails.
            if (((bool)this.AdditionalParam) == false)
            {
                result = new ValidationCheckResult(this, "Erreur de saisie", CustomErrorMessage);
            }

            return ValidationRuleBase.InheritedCheck(this, result);
        }
    }
}
