/*
 * Validation rule for an AutoComplete component. Check dispatches on Test to one private check.
 * Each check starts from a default ValidationCheckResult, replaces it with an error naming the
 * component's LabelText when the test fails, and passes the result through
 * ValidationRuleBase.InheritedCheck. SetErrorState marks the component and then calls the shared
 * InheritedSetErrorState.
 */
using WelbeNix.Web.Components.Shared.AutoComplete;
using GaldeZa.Enums;
using GaldeZa.Models;

namespace GaldeZa.Services
{
    public class ValidationAutoCompleteRule : ValidationRuleBase
    {
        /// <summary>
        /// Component is left null, so it must be assigned before Check or SetErrorState is called.
        /// </summary>
        public ValidationAutoCompleteRule() : base()
        {
            //On force car pas d'enum par defaut
            this.Test = TestEnum.HasSelectedItem;
            this.Component = null;
        }

        /// <summary>
        /// additionalParam and the success/failure rules go to the base class; this class only
        /// keeps the test and the component.
        /// </summary>
        public ValidationAutoCompleteRule(TestEnum test, AutoComplete component, object? additionalParam = null, ValidationRuleBase? ruleIfSuccesful = null, ValidationRuleBase? ruleIfFailed = null) : base(additionalParam, ruleIfSuccesful, ruleIfFailed)
        {
            this.Test = test;
            this.Component = component;
        }

        public TestEnum Test { get; set; }

        public WelbeNix.Web.Components.Shared.AutoComplete.AutoComplete? Component { get; set; }

        public override void SetErrorState(bool hasError)
        {
            //Dans le cas ou divcssclass est null, la methode SetErrorState ne fait rien
            this.Component.SetErrorState(hasError);

            // Runs after the component is marked, so the shared base logic also sees the same
            // hasError value.
            ValidationRuleBase.InheritedSetErrorState(this, hasError);
        }

        public override ValidationCheckResult Check()
        {
            // A Test value outside the enum returns a default result, the same object a passing
            // check starts from.
            switch (this.Test)
            {
                case TestEnum.HasSelectedItem: return CheckHasSelectedItem();
                case TestEnum.HasSeletedItemAndNotEmpty: return CheckHasSeletedItemAndNotEmpty();
                default: return new ValidationCheckResult();
            }
        }

        private ValidationCheckResult CheckHasSelectedItem()
        {
            // The default result stands for success and is replaced only when the test fails.
            var result = new ValidationCheckResult();

            if (this.Component.HasSelectedItem() == false)
            {
                result = new ValidationCheckResult(this, "Erreur de saisie", "Veuillez renseigner le champ '" + Component.LabelText + "'.");
            }

            // Passing and failing results both go through InheritedCheck.
            return ValidationRuleBase.InheritedCheck(this, result);
        }

        private ValidationCheckResult CheckHasSeletedItemAndNotEmpty()
        {
            var result = new ValidationCheckResult();

            // Checked in order, first match wins: no selection, empty Id, the empty-GUID text,
            // then the Constants.Empty text. All of them give the same message.
            if (this.Component.HasSelectedItem() == false)
            {
                result = new ValidationCheckResult(this, "Erreur de saisie", "Veuillez sélectionner une valeur pour le champ '" + Component.LabelText + "'.");
            }
            else if (string.IsNullOrEmpty(this.Component.SelectedItem.Id))
            {
                result = new ValidationCheckResult(this, "Erreur de saisie", "Veuillez sélectionner une valeur pour le champ '" + Component.LabelText + "'.");
            }
            else if (this.Component.SelectedItem.Id == Guid.Empty.ToString())
            {
                result = new ValidationCheckResult(this, "Erreur de saisie", "Veuillez sélectionner une valeur pour le champ '" + Component.LabelText + "'.");
            }
            else if (this.Component.SelectedItem.Id == Constants.Constants.Empty.ToString())
            {
                result = new ValidationCheckResult(this, "Erreur de saisie", "Veuillez sélectionner une valeur pour le champ '" + Component.LabelText + "'.");
            }

            return ValidationRuleBase.InheritedCheck(this, result);
        }

        /// <summary>
        /// Members start at 1, so default(TestEnum) is 0 and matches no case, which is why the
        /// parameterless constructor sets Test explicitly.
        /// </summary>
        public enum TestEnum
        {
            HasSelectedItem = 1
            , HasSeletedItemAndNotEmpty = 2
        }
    }
}
