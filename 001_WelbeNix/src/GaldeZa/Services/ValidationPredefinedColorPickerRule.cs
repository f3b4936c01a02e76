using GaldeZa.Models;
using WelbeNix.Web.Components.Shared.PredefinedColorPicker;

namespace GaldeZa.Services
{

     /// <summary>
     /// Class de règle de validation sur un sélecteur de couleur
     /// </summary>
     public class ValidationPredefinedColorPickerRule : ValidationRuleBase
     {

          /// <summary>
          /// HasColor is the only test; any other value returns the default result from Check().
          /// </summary>
          public TestEnum Test { get; set; }
          public PredefinedColorPicker Component { get; set; }

          //Constructeur 
          public ValidationPredefinedColorPickerRule()
          {
               // Component stays null and must be assigned before Check() or SetErrorState().
               Test = TestEnum.HasColor;
               Component = null;
          }
          public ValidationPredefinedColorPickerRule(TestEnum test, PredefinedColorPicker component, object additionalParam = null, ValidationRuleBase ruleIfSuccesful = null, ValidationRuleBase ruleIfFailed = null)
          : base(additionalParam, ruleIfSuccesful, ruleIfFailed)
          {
               Test = test;
               Component = component;
          }

          //Liste des tests de validation
          public enum TestEnum
          {
               HasColor = 1
          }

          /// <summary>
          /// Flags the picker, then carries the same state down both follow-up branches.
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
                    case TestEnum.HasColor: return this.CheckHasColor();

                    default: return new ValidationCheckResult();
               }
          }

          //Test si une couleur est sélectionnée
          private ValidationCheckResult CheckHasColor()
          {
               //On initialise la validation de règle
               ValidationCheckResult parentResult = new ValidationCheckResult();

               //On teste
               if (!Component.HasValue())
               {
                    // HasValue() decides what counts as chosen; the rule only turns a false result
                    // into this message.
                    parentResult = new ValidationCheckResult(this, "Erreur de saisie", $"Veuillez sélectionner une couleur pour le champ '{Component.LabelText}'.");
               }

               return InheritedCheck(this, parentResult);
          }

     }
}
