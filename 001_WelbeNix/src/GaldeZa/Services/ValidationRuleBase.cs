using GaldeZa.Models;
namespace GaldeZa.Services
{
    /// <summary>
    /// Class de règle de validation
    /// </summary>
    public class ValidationRuleBase
    {
        //Message personnalisé en cas d'erreur
        public string CustomErrorTitle { get; set; }
        /// <summary>
        /// These custom texts are initialised but not read by the checks, which always build their
        /// own title and message.
        /// </summary>
        public string CustomErrorMessage { get; set; }
        public object AdditionalParam { get; set; }
        /// <summary>
        /// Rules form a chain: after a check, at most one of these two runs next, chosen by the
        /// outcome.
        /// </summary>
        public ValidationRuleBase? RuleIfSuccesful { get; set; }
        public ValidationRuleBase? RuleIfFailed { get; set; }

        /// <summary>
        /// Constructeur
        /// </summary>
        public ValidationRuleBase()
        {
            CustomErrorTitle = string.Empty;
            CustomErrorMessage = string.Empty;
            AdditionalParam = null;
            RuleIfSuccesful = null;
            RuleIfFailed = null;
        }

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="additionalParam">Valeurs additonnelles</param>
        /// <param name="ruleIfSuccesful">Règle à effectuer si vrai</param>
        /// <param name="ruleIfFailed">Règle à effectuer si faux</param>
        public ValidationRuleBase(object additionalParam, ValidationRuleBase? ruleIfSuccesful, ValidationRuleBase? ruleIfFailed)
        {
            CustomErrorTitle = string.Empty;
            CustomErrorMessage = string.Empty;
            AdditionalParam = additionalParam;
            RuleIfSuccesful = ruleIfSuccesful;
            RuleIfFailed = ruleIfFailed;
        }

        /// <summary>
        /// Méthode du check des règles à exécuter (virtual, elle est définie dans les classes enfant)
        /// </summary>
        /// <returns>ValidationCheckResult</returns>
        public virtual ValidationCheckResult Check()
        {
            // The base rule always succeeds and runs no follow-up rule.
            return new ValidationCheckResult();
        }

        /// <summary>
        /// Méthode qui contrôle le résultat de la validation
        /// </summary>
        /// <param name="parentResult">Element de référence du résultat</param>
        /// <returns>ValidationCheckResult</returns>
        protected static ValidationCheckResult InheritedCheck(ValidationRuleBase parentRule, ValidationCheckResult parentResult)
        {
            //En cas d'échec, on execute la règle si échec
            if (!parentResult.IsSuccess)
            {
                if (parentRule.RuleIfFailed is not null)
                {
                    // The chained rule's result replaces this failure, so a chain reports only the
                    // outcome of its last rule; this rule's message is lost.
                    return parentRule.RuleIfFailed.Check();
                }
            }

            //En cas de succès, on execute la règle si succès
            else
            {
                if (parentRule.RuleIfSuccesful is not null)
                {
                    // Success also hands over to the next rule, so a later failure makes the whole
                    // chain fail.
                    return parentRule.RuleIfSuccesful.Check();
                }
            }
            // Returned only when no follow-up rule exists for this outcome.
            return parentResult;
        }

        /// <summary>
        /// Has no effect in the base class; the subclasses override it to flag their component.
        /// </summary>
        public virtual void SetErrorState(bool hasError)
        {
        }

        /// <summary>
        /// Walks both branches whatever the outcome; a chain that loops back on itself would
        /// recurse until the stack overflows.
        /// </summary>
        protected static void InheritedSetErrorState(ValidationRuleBase parentRule, bool hasError)
        {
            //En cas d'échec, on execute la règle si échec
            if (parentRule.RuleIfFailed is not null)
            {
                parentRule.RuleIfFailed.SetErrorState(hasError);
            }

            //En cas de succès, on execute la règle si succès
            if (parentRule.RuleIfSuccesful is not null)
            {
                parentRule.RuleIfSuccesful.SetErrorState(hasError);
            }
        }
    }
}
