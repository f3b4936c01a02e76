/*
 * Validation rule for a CheckBoxList component with a single test: at least one item must be
 * selected. It follows the same pattern as the other rules: the check builds a
 * ValidationCheckResult and passes it through InheritedCheck, and SetErrorState marks the
 * component before the shared base logic.
 */
using WelbeNix.Web.Components.Shared.CheckBoxList;
using GaldeZa.Enums;
using GaldeZa.Models;

namespace GaldeZa.Services
{
    public class ValidationCheckBoxListRule : ValidationRuleBase
    {
        /// <summary>
        /// Component stays null here and must be set before Check or SetErrorState.
        /// </summary>
        public ValidationCheckBoxListRule() : base()
        {
            //On force car pas d'enum par defaut
            this.Test = TestEnum.HasSeletedItem;
            this.Component = null;
        }

        public ValidationCheckBoxListRule(TestEnum test, CheckBoxList component, object? additionalParam = null, ValidationRuleBase? ruleIfSuccesful = null, ValidationRuleBase? ruleIfFailed = null) : base(additionalParam, ruleIfSuccesful, ruleIfFailed)
        {
            this.Test = test;
            this.Component = component;
        }

        public TestEnum Test { get; set; }

        public WelbeNix.Web.Components.Shared.CheckBoxList.CheckBoxList? Component { get; set; }

        public override void SetErrorState(bool hasError)
        {
            //Dans le cas ou divcssclass est null, la methode SetErrorState ne fait rien
            this.Component.SetErrorState(hasError);

            ValidationRuleBase.InheritedSetErrorState(this, hasError);
        }

        public override ValidationCheckResult Check()
        {
            // Any Test value other than HasSeletedItem returns a default result and no error.
            if (this.Test == TestEnum.HasSeletedItem)
            {
                return this.CheckHasSeletedItem();
            }
            else
            {
                return new ValidationCheckResult();
            }
        }

        public enum TestEnum
        {
            /// <summary>
            /// Starts at 1, so the zero default matches nothing.
            /// </summary>
            HasSeletedItem = 1
        }

        private ValidationCheckResult CheckHasSeletedItem()
        {
            var result = new ValidationCheckResult();

            // The message asks for at least one value, which matches a multi-select list.
            if (this.Component.HasSelectedItem() == false)
            {
                result = new ValidationCheckResult(this, "Erreur de saisie", "Veuillez sélectionner au moins une valeur pour le champ '" + Component.LabelText + "'.");
            }

            return ValidationRuleBase.InheritedCheck(this, result);
        }
    }
}
