/*
 * Outcome of one validation check: the parameterless constructor means success with empty texts,
 * and the other two constructors mean failure with a title and a message.
 */
using GaldeZa.Services;

namespace GaldeZa.Models
{
    public class ValidationCheckResult
    {
        public bool IsSuccess { get; set; }
        public string ErrorTitle { get; set; }
        public string ErrorMessage { get; set; }

        public ValidationCheckResult()
        { 
            this.IsSuccess = true;
            this.ErrorTitle = string.Empty;
            this.ErrorMessage = string.Empty;
        }

        public ValidationCheckResult(string errorTitle, string errorMessage)
        {
            this.IsSuccess = false;
            this.ErrorTitle = errorTitle;
            this.ErrorMessage = errorMessage;
        }

        /// <summary>
        /// Each text falls back separately, so a rule with a custom title but an empty
        /// CustomErrorMessage gets its own title and the default message. The test is
        /// IsNullOrEmpty, so whitespace-only custom text still wins.
        /// </summary>
        public ValidationCheckResult(ValidationRuleBase rule, string defaultErrorTitle, string defaultErrorMessage)
        {
            this.IsSuccess = false;
            this.ErrorTitle = !string.IsNullOrEmpty(rule.CustomErrorTitle) ? rule.CustomErrorTitle : defaultErrorTitle;
            this.ErrorMessage = !string.IsNullOrEmpty(rule.CustomErrorMessage) ? rule.CustomErrorMessage : defaultErrorMessage;
        }
    }
}
