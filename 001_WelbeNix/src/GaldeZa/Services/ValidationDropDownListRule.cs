/*
 * Validation rule for a DropDownList component. Check dispatches on Test to one of four private
 * checks. Each check starts from a default result, replaces it with an error that names the
 * component's LabelText when the test fails, and passes the result through InheritedCheck. Exists
 * is the only test that reads AdditionalParam instead of the component's selection.
 */
using WelbeNix.Web.Components.Shared.DropDownList;
using GaldeZa.Enums;
using GaldeZa.Models;

namespace GaldeZa.Services
{
    public class ValidationDropDownListRule : ValidationRuleBase
    {
        /// <summary>
        /// Component stays null here and must be assigned before Check or SetErrorState.
        /// </summary>
        public ValidationDropDownListRule() : base()
        {
            //On force car pas d'enum par defaut
            this.Test = TestEnum.HasSeletedItem;
            this.Component = null;
        }

        /// <summary>
        /// For the Exists test, additionalParam must be a boxed bool.
        /// </summary>
        public ValidationDropDownListRule(TestEnum test, DropDownList component, object? additionalParam = null, ValidationRuleBase? ruleIfSuccesful = null, ValidationRuleBase? ruleIfFailed = null) : base(additionalParam, ruleIfSuccesful, ruleIfFailed)
        {
            this.Test = test;
            this.Component = component;
        }

        public TestEnum Test { get; set; }

        public WelbeNix.Web.Components.Shared.DropDownList.DropDownList? Component { get; set; }

        public override void SetErrorState(bool hasError)
        {
            //Dans le cas ou divcssclass est null, la methode SetErrorState ne fait rien
            this.Component.SetErrorState(hasError);

            ValidationRuleBase.InheritedSetErrorState(this, hasError);
        }

        public override ValidationCheckResult Check()
        {
            // An unknown Test value returns a default result and no error.
            switch (this.Test)
            {
                case TestEnum.HasSeletedItem: return this.CheckHasSeletedItem();
                case TestEnum.HasSelectedItemOrConstantItem: return this.CheckHasSelectedItemOrConstantItem();
                case TestEnum.Exists: return this.CheckExists();
                case TestEnum.HasSeletedItemAndNotEmpty: return this.CheckHasSeletedItemAndNotEmpty();
                default: return new ValidationCheckResult();
            }
        }

        private ValidationCheckResult CheckHasSeletedItem()
        {
            var result = new ValidationCheckResult();

            if (this.Component.HasSelectedItem() == false)
            {
                result = new ValidationCheckResult(this, "Erreur de saisie", "Veuillez sélectionner une valeur pour le champ '" + Component.LabelText + "'.");
            }

            return ValidationRuleBase.InheritedCheck(this, result);
        }

        /// <summary>
        /// Whether a constant item counts as a selection is decided by the component's
        /// HasSelectedItemOrConstantItem.
        /// </summary>
        private ValidationCheckResult CheckHasSelectedItemOrConstantItem()
        {
            var result = new ValidationCheckResult();

            if (this.Component.HasSelectedItemOrConstantItem() == false)
            {
                result = new ValidationCheckResult(this, "Erreur de saisie", "Veuillez sélectionner une valeur pour le champ '" + Component.LabelText + "'.");
            }

            return ValidationRuleBase.InheritedCheck(this, result);
        }

        /// <summary>
        /// The logic is inverted compared with the other checks: AdditionalParam true means the
        /// value is already in use, so it fails, and false passes.
        /// </summary>
        private ValidationCheckResult CheckExists()
        {
            var result = new ValidationCheckResult();

            // A null or non-bool AdditionalParam throws on this cast.
            if (((bool)this.AdditionalParam) == true)
            {
                result = new ValidationCheckResult(this, "Erreur de saisie", "Le champ '" + Component.LabelText + "' est déjà utilisé.");
            }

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
        /// Members start at 1, so the zero default matches no case, which is why the parameterless
        /// constructor sets Test.
        /// </summary>
        public enum TestEnum
        {
            HasSeletedItem = 1
            , HasSelectedItemOrConstantItem = 2
            , Exists = 3
            , HasSeletedItemAndNotEmpty = 4
        }
    }
}
