using GaldeZa.Models;
using WelbeNix.Web.Components.Shared.RadioButtonList;

namespace GaldeZa.Services
{

     /// <summary>
     /// Class de règle de validation sur une liste de boutons radio
     /// </summary>
     public class ValidationRadioButtonListRule : ValidationRuleBase
     {

          /// <summary>
          /// HasSeletedItem is the only test, and its name is used as written.
          /// </summary>
          public TestEnum Test { get; set; }
          public RadioButtonList Component { get; set; }

          //Constructeur 
          public ValidationRadioButtonListRule()
          {
               // Component must be set before use, because Check() and SetErrorState() dereference
               // it.
               Test = TestEnum.HasSeletedItem;
               Component = null;
          }
          public ValidationRadioButtonListRule(TestEnum test, RadioButtonList component, object additionalParam = null, ValidationRuleBase ruleIfSuccesful = null, ValidationRuleBase ruleIfFailed = null)
          : base(additionalParam, ruleIfSuccesful, ruleIfFailed)
          {
               Test = test;
               Component = component;
          }

          //Liste des tests de validation
          public enum TestEnum
          {
               HasSeletedItem = 1
          }

          /// <summary>
          /// Flags the list and then every chained rule, in both the success and the failure
          /// branch.
          /// </summary>
          public override void SetErrorState(bool hasError)
          {
               // On appelle la méthode SetErrorState du composant
               Component.SetErrorState(hasError);

               InheritedSetErrorState(this, hasError);
          }

          //Méthode de vérification en fonction de la règle
          public override ValidationCheckResult Check()
          {
               //En fonction du type de test
               switch (this.Test)
               {
                    case TestEnum.HasSeletedItem: return this.CheckHasSeletedItem();

                    default: return new ValidationCheckResult();
               }
          }

          //Test si une valeur est sélectionnée
          private ValidationCheckResult CheckHasSeletedItem()
          {
               //On initialise la validation de règle
               ValidationCheckResult parentResult = new ValidationCheckResult();

               //On teste
               if (!Component.HasSelectedItem())
               {
                    // The follow-up rule still runs through InheritedCheck on both success and
                    // failure.
                    parentResult = new ValidationCheckResult(this, "Erreur de saisie", $"Veuillez sélectionner une valeur pour le champ '{Component.LabelText}'.");
               }

               return InheritedCheck(this, parentResult);
          }

     }
}
