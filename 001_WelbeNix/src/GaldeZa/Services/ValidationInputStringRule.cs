using WelbeNix.Web.Components.Shared.InputString;
using GaldeZa.Models;
using GaldeZa.Helpers;
using System.Text.RegularExpressions;
using GaldeZa.Constants;

namespace GaldeZa.Services
{

     /// <summary>
     /// Class de règle de validation sur un input string
     /// </summary>
     public class ValidationInputStringRule : ValidationRuleBase
     {

          /// <summary>
          /// Selects which private check Check() runs; a value outside the enum makes Check()
          /// return a default result and skips chaining.
          /// </summary>
          public TestEnum Test { get; set; }
          /// <summary>
          /// Must be set before Check() or SetErrorState() is called; every check and SetErrorState
          /// dereference it without a null test.
          /// </summary>
          public InputString Component { get; set; }

          //Constructeur 
          public ValidationInputStringRule()
          {
               // The parameterless form yields a rule with no component, so Component has to be
               // assigned before the rule is used.
               Test = TestEnum.ValueNotEmpty;
               Component = null;
          }
          /// <summary>
          /// additionalParam must match the type the chosen test casts it to (string, string[],
          /// int, int[] or bool); a mismatch throws InvalidCastException inside Check().
          /// </summary>
          public ValidationInputStringRule(TestEnum test, InputString component, object additionalParam = null, ValidationRuleBase ruleIfSuccesful = null, ValidationRuleBase ruleIfFailed = null)
          : base(additionalParam, ruleIfSuccesful, ruleIfFailed)
          {
               Test = test;
               Component = component;
          }

          //Liste des tests de validation string
          public enum TestEnum
          {
               ValueNotEmpty = 1,
               ValueEmpty = 2,
               /// <summary>
               /// StartsWith with a string argument uses the current culture, so the result can
               /// depend on the browser's culture settings.
               /// </summary>
               ValueStartWith = 3,        //string
               ValueEndWith = 4,        //string
               /// <summary>
               /// Needs a string array of at least two items: index 0 is the required prefix, index
               /// 1 the required suffix.
               /// </summary>
               ValueBetween = 5,           //String[0] = StartWith + String[1], EndWith
               ValueEqual = 6,        //string
               ValueNotEqual = 7,        //string							
               LengthMin = 8,     //int
               LengthMax = 9,     //int
               /// <summary>
               /// Needs an int array of at least two items: index 0 is the minimum, index 1 the
               /// maximum, both inclusive.
               /// </summary>
               LengthBetween = 10,         //int = Min + Max
               LengthEqual = 11,           //int
               LengthNotEqual = 12,        //int
               Email = 13,
               OptionalEmail = 14,      //Test si non vide
               Url = 15,
               /// <summary>
               /// Passes only when the bool is false; true means the value is already in use and
               /// the rule fails.
               /// </summary>
               Exists = 16,               //bool
               VimeoIs = 17,
               YouTubeIs = 18,
               DailymotionIs = 19,
               IsOnlyDigits = 20,
               IsOnlyAlphanumeric = 21,
               Siret = 22,
               OptionalSiret = 23,      //Test si non vide
               CarRegistration = 24,
               Iban = 25,
               OptionalIban = 26           //Test si non vide                    
          }

          /// <summary>
          /// Marks this component and passes the same flag down both follow-up branches, whichever
          /// one Check() actually took.
          /// </summary>
          public override void SetErrorState(bool hasError)
          {
               // On appelle la méthode SetErrorState du composant
               Component.SetErrorState(hasError);

               // Must come after the component call so the whole chain ends in the same error
               // state as this field.
               InheritedSetErrorState(this, hasError);
          }

          //Méthode de vérification en fonction de la règle
          public override ValidationCheckResult Check()
          {
               //En fonction du type de test
               switch (this.Test)
               {
                    // Each branch returns its check's result, and that check has already run any
                    // follow-up rule through InheritedCheck.
                    case TestEnum.ValueNotEmpty: return this.CheckValueNotEmpty();
                    case TestEnum.ValueEmpty: return this.CheckValueEmpty();
                    case TestEnum.ValueStartWith: return this.CheckValueStartWith();
                    case TestEnum.ValueEndWith: return this.CheckValueEndWith();
                    case TestEnum.ValueBetween: return this.CheckValueBetween();
                    case TestEnum.ValueEqual: return this.CheckValueEqual();
                    case TestEnum.ValueNotEqual: return this.CheckValueNotEqual();
                    case TestEnum.LengthMin: return this.CheckLengthMin();
                    case TestEnum.LengthMax: return this.CheckLengthMax();
                    case TestEnum.LengthBetween: return this.CheckLengthBetween();
                    case TestEnum.LengthEqual: return this.CheckLengthEqual();
                    case TestEnum.LengthNotEqual: return this.CheckLengthNotEqual();
                    case TestEnum.Email: return this.CheckEmail();
                    case TestEnum.OptionalEmail: return CheckOptionalEmail();
                    case TestEnum.Url: return this.CheckUrl();
                    case TestEnum.Exists: return this.CheckExists();
                    case TestEnum.VimeoIs: return this.CheckVimeoIs();
                    case TestEnum.YouTubeIs: return this.CheckYoutubeIs();
                    case TestEnum.DailymotionIs: return this.CheckDailymotionIs();
                    case TestEnum.IsOnlyDigits: return this.CheckIsOnlyDigits();
                    case TestEnum.IsOnlyAlphanumeric: return this.CheckIsOnlyAlphanumeric();
                    case TestEnum.Siret: return this.CheckSiret();
                    case TestEnum.OptionalSiret: return this.CheckOptionalSiret();
                    case TestEnum.CarRegistration: return this.CheckCarRegistration();
                    case TestEnum.Iban: return this.CheckIban();
                    case TestEnum.OptionalIban: return this.CheckOptionalIban();

                    // An unknown test returns a default result without calling InheritedCheck, so
                    // no follow-up rule runs.
                    default: return new ValidationCheckResult();
               }
          }

          //Test si rempli
          private ValidationCheckResult CheckValueNotEmpty()
          {
               // Starts from the default result; it is replaced only when the check fails.
               ValidationCheckResult parentResult = new ValidationCheckResult();
               //Si la zone de saisie est vide
               if (string.IsNullOrEmpty(this.Component.Value) || string.IsNullOrWhiteSpace(this.Component.Value))
               {
                    // Fails on null, empty, or whitespace only; for example "   " counts as empty.
                    parentResult = new ValidationCheckResult(this, "Erreur de saisie", $"Veuillez renseigner le champ '{Component.LabelText}'.");
               }

               return InheritedCheck(this, parentResult);
          }
          
          //Test si vide
          private ValidationCheckResult CheckValueEmpty()
          {
               //On initialise la validation de règle
               ValidationCheckResult parentResult = new ValidationCheckResult();

               //Si la zone de saisie n'est pas vide
               if (!string.IsNullOrEmpty(this.Component.Value) && !string.IsNullOrWhiteSpace(this.Component.Value))
               {
                    // Any text other than whitespace fails; "  " passes as empty.
                    parentResult = new ValidationCheckResult(this, "Erreur de saisie", $"Veuillez laisser le champ '{Component.LabelText}' vide.");
               }

               return InheritedCheck(this, parentResult);
          }

          //Test si commence par
          private ValidationCheckResult CheckValueStartWith()
          {
               //On initialise la validation de règle
               ValidationCheckResult parentResult = new ValidationCheckResult();

               //On récupère le param
               string param = (string)this.AdditionalParam;

               //Si la zone de saisie ne commence pas par la valeur
               if (!this.Component.Value.StartsWith(param))
               {
                    // A null Component.Value throws here rather than failing the rule; a
                    // value-based rule placed before this one in the chain avoids that.
                    parentResult = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit commencer par '{param}'.");
               }

               return InheritedCheck(this, parentResult);
          }

          //Test si fini par
          private ValidationCheckResult CheckValueEndWith()
          {
               //On initialise la validation de règle
               ValidationCheckResult parentResult = new ValidationCheckResult();

               //On récupère le param
               string param = (string)this.AdditionalParam;

               //Si le composant ne finit pas par la valeur
               if (!this.Component.Value.EndsWith(param))
               {
                    parentResult = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit finir par '{param}'.");
               }

               return InheritedCheck(this, parentResult);
          }

          //Test si contient entre
          private ValidationCheckResult CheckValueBetween()
          {
               //On initialise la validation de règle
               ValidationCheckResult parentResult = new ValidationCheckResult();

               //On récupère les params
               string param1 = ((string[])this.AdditionalParam)[0];
               // Throws IndexOutOfRangeException if the array has fewer than two items.
               string param2 = ((string[])this.AdditionalParam)[1];

               //Si le composant ne contient pas le début ou la fin
               if (!this.Component.Value.StartsWith(param1) || !this.Component.Value.EndsWith(param2))
               {
                    parentResult = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit commencer par '{param1}' et terminer par '{param2}'.");
               }

               return InheritedCheck(this, parentResult);
          }

          //Test si égal
          private ValidationCheckResult CheckValueEqual()
          {
               //On initialise la validation de règle
               ValidationCheckResult parentResult = new ValidationCheckResult();

               //On récupère le param
               string param = (string)this.AdditionalParam;

               //Si le composant n'est pas égal à la valeur
               if (this.Component.Value != param)
               {
                    // Ordinal comparison that is case sensitive; "abc" is not equal to "ABC".
                    parentResult = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit être égal à '{param}'.");
               }

               return InheritedCheck(this, parentResult);
          }

          //Test si différent
          private ValidationCheckResult CheckValueNotEqual()
          {
               //On initialise la validation de règle
               ValidationCheckResult parentResult = new ValidationCheckResult();

               //On récupère le param
               string param = (string)this.AdditionalParam;

               //Si le composant est égal à la valeur
               if (this.Component.Value == param)
               {
                    parentResult = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' ne doit pas être égal à '{param}'.");
               }

               return InheritedCheck(this, parentResult);
          }


          //Test si min
          private ValidationCheckResult CheckLengthMin()
          {
               //On initialise la validation de règle
               ValidationCheckResult parentResult = new ValidationCheckResult();

               //On récupère le param (= longueur min)
               int param = (int)this.AdditionalParam;

               //Si la longueur est inférieure au minimum
               if (this.Component.Value.Length < param)
               {
                    // Length counts UTF-16 code units, so one emoji can count as two characters.
                    parentResult = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit comporter au moins {param.Format()} {StringHelper.Plural("caractère", param)}.");
               }
               return InheritedCheck(this, parentResult);
          }

          //Test si max
          private ValidationCheckResult CheckLengthMax()
          {
               //On initialise la validation de règle
               ValidationCheckResult parentResult = new ValidationCheckResult();

               //On récupère le param (= longueur max)
               int param = (int)this.AdditionalParam;

               //Si la longueur est supérieure au maximum
               if (this.Component.Value.Length > param)
               {
                    parentResult = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit comporter au maximum {param.Format()} {StringHelper.Plural("caractère", param)}.");
               }
               return InheritedCheck(this, parentResult);
          }

          //Test si compris entre 2 valeurs
          private ValidationCheckResult CheckLengthBetween()
          {
               //On initialise la validation de règle
               ValidationCheckResult parentResult = new ValidationCheckResult();

               //On récupère le param
               int param1 = ((int[])this.AdditionalParam)[0];
               // The bounds are not ordered here; if the minimum is greater than the maximum,
               // every length fails.
               int param2 = ((int[])this.AdditionalParam)[1];


               //Si la longueur n'est pas comprise entre les 2 valeurs
               if (this.Component.Value.Length < param1 || this.Component.Value.Length > param2)
               {
                    // The plural form follows the maximum; for 1 and 5 the message says
                    // "caractères".
                    parentResult = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit comporter entre {param1.Format()} et {param2.Format()} {StringHelper.Plural("caractère", param2)}.");
               }

               return InheritedCheck(this, parentResult);
          }

          //Test si longueur égale
          private ValidationCheckResult CheckLengthEqual()
          {
               //On initialise la validation de règle
               ValidationCheckResult parentResult = new ValidationCheckResult();

               //On récupère le param
               int param = (int)this.AdditionalParam;

               //Si la longueur est différente
               if (this.Component.Value.Length != param)
               {
                    parentResult = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit comporter {param.Format()} {StringHelper.Plural("caractère", param)}.");
               }

               return InheritedCheck(this, parentResult);
          }

          //Test si longueur différente
          private ValidationCheckResult CheckLengthNotEqual()
          {
               //On initialise la validation de règle
               ValidationCheckResult parentResult = new ValidationCheckResult();

               //On récupère le param
               int param = (int)this.AdditionalParam;

               //Si la longueur est égale
               if (this.Component.Value.Length == param)
               {
                    parentResult = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' ne doit pas comporter {param.Format()} {StringHelper.Plural("caractère", param)}.");
               }

               return InheritedCheck(this, parentResult);
          }


          //Test si l'email a un format valide
          private ValidationCheckResult CheckEmail()
          {
               //On initialise la validation de règle
               ValidationCheckResult parentResult = new ValidationCheckResult();

               //Si la zone de saisie n'est pas au bon format
               if (!ValidationWebHelper.IsValidMail(Component.Value))
               {
                    // Empty input goes straight to the helper, so whether it fails depends on
                    // IsValidMail; use OptionalEmail when the field may be left blank.
                    parentResult = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit être sous la forme 'abc@exemple.com'.");
               }

               return InheritedCheck(this, parentResult);
          }

          //Test si l'email optionnel a un format valide
          private ValidationCheckResult CheckOptionalEmail()
          {
               //On initialise la validation de règle
               ValidationCheckResult parentResult = new ValidationCheckResult();

               //Si la zone de saisie est remplie et n'est pas au bon format
               if (!string.IsNullOrEmpty(this.Component.Value) && !ValidationWebHelper.IsValidMail(this.Component.Value))
               {
                    // Only an empty or null value skips the format test; whitespace alone still
                    // goes through IsValidMail.
                    parentResult = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit être sous la forme 'abc@exemple.com'.");
               }

               return InheritedCheck(this, parentResult);
          }

          //Test si l'url a un format valide
          private ValidationCheckResult CheckUrl()
          {
               //On initialise la validation de règle
               ValidationCheckResult parentResult = new ValidationCheckResult();

               //Si la zone de saisie n'est pas au bon format
               if (!ValidationWebHelper.IsHttp(this.Component.Value, true))
               {
                    // The second argument to IsHttp is a flag whose meaning lives in the helper.
                    parentResult = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit être sous la forme 'http://www.exemple.com/'.");
               }

               return InheritedCheck(this, parentResult);
          }

          //Test si l'élément existe
          private ValidationCheckResult CheckExists()
          {
               //On initialise la validation de règle
               ValidationCheckResult parentResult = new ValidationCheckResult();

               //Si la valeur est déjà utilisée
               if ((bool)this.AdditionalParam)
               {
                    // The field value is not read; the caller has to supply the lookup result
                    // through AdditionalParam.
                    parentResult = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' est déjà utilisé.");
               }

               return InheritedCheck(this, parentResult);
          }

          //Test si lien vimeo
          private ValidationCheckResult CheckVimeoIs()
          {
               //On initialise la validation de règle
               ValidationCheckResult parentResult = new ValidationCheckResult();

               //Si la zone de saisie n'est pas un lien vimeo
               if (!ValidationVideoHelper.IsVimeo(this.Component.Value))
               {
                    parentResult = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit être un lien vimeo.");
               }

               return InheritedCheck(this, parentResult);
          }

          //Test si lien youtube
          private ValidationCheckResult CheckYoutubeIs()
          {
               //On initialise la validation de règle
               ValidationCheckResult parentResult = new ValidationCheckResult();

               //Si la zone de saisie n'est pas un lien youtube
               if (!ValidationVideoHelper.IsYouTube(this.Component.Value))
               {
                    parentResult = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit être un lien youtube.");
               }

               return InheritedCheck(this, parentResult);
          }

          //Test si lien dailymotion
          private ValidationCheckResult CheckDailymotionIs()
          {
               //On initialise la validation de règle
               ValidationCheckResult parentResult = new ValidationCheckResult();

               //Si la zone de saisie n'est pas un lien dailymotion
               if (!ValidationVideoHelper.IsDailymotion(this.Component.Value))
               {
                    parentResult = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit être un lien dailymotion.");
               }

               return InheritedCheck(this, parentResult);
          }

          //Test si uniquement composé de nombres
          private ValidationCheckResult CheckIsOnlyDigits()
          {
               //On initialise la validation de règle
               ValidationCheckResult parentResult = new ValidationCheckResult();

               //On teste
               if (string.IsNullOrWhiteSpace(this.Component.Value) || !Regex.Match(this.Component.Value, @"^[0-9]*$", RegexOptions.None, Constants.Constants.RegexTimeout).Success)
               {
                    // Whitespace or empty fails despite the * quantifier, because of the
                    // IsNullOrWhiteSpace test before it; "0123" passes.
                    parentResult = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit être composé uniquement de chiffres.");
               }

               return InheritedCheck(this, parentResult);
          }

          //Test si uniquement composé de nombres et lettres (sans accent)
          private ValidationCheckResult CheckIsOnlyAlphanumeric()
          {
               //On initialise la validation de règle
               ValidationCheckResult parentResult = new ValidationCheckResult();

               //On teste
               if (string.IsNullOrWhiteSpace(this.Component.Value) || !Regex.Match(this.Component.Value, @"^[a-zA-Z0-9]*$", RegexOptions.None, Constants.Constants.RegexTimeout).Success)
               {
                    // Only ASCII letters match, so "é" fails, as do spaces and hyphens.
                    parentResult = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit être composé uniquement de chiffres et de lettres.");
               }

               return InheritedCheck(this, parentResult);
          }

          //Test Siret valide
          private ValidationCheckResult CheckSiret()
          {
               //On initialise la validation de règle
               ValidationCheckResult parentResult = new ValidationCheckResult();

               //On teste
               if (!ValidationVariousHelper.IsSiret(this.Component.Value))
               {
                    parentResult = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' ne correspond pas au format d'un Siret.");
               }

               return InheritedCheck(this, parentResult);
          }

          //Test Siret valide mais pas obligatoire
          private ValidationCheckResult CheckOptionalSiret()
          {
               //On initialise la validation de règle
               ValidationCheckResult parentResult = new ValidationCheckResult();

               //On teste
               if (!string.IsNullOrEmpty(this.Component.Value) && !ValidationVariousHelper.IsSiret(this.Component.Value))
               {
                    // As with OptionalEmail, only null or empty skips the test, and whitespace is
                    // still checked.
                    parentResult = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' ne correspond pas au format d'un Siret.");
               }

               return InheritedCheck(this, parentResult);
          }

          //Test carRegistration valide 
          private ValidationCheckResult CheckCarRegistration()
          {
               //On initialise la validation de règle
               ValidationCheckResult parentResult = new ValidationCheckResult();

               //On teste
               if (!ValidationVariousHelper.IsCarRegistration(this.Component.Value))
               {
                    // The message shows the format AA-123-AA; what the helper accepts is defined
                    // in IsCarRegistration.
                    parentResult = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' ne correspond pas au format d'une immatriculation (AA-123-AA).");
               }

               return InheritedCheck(this, parentResult);
          }

          //Test Iban valide
          private ValidationCheckResult CheckIban()
          {
               //On initialise la validation de règle
               ValidationCheckResult parentResult = new ValidationCheckResult();

               //On teste
               if (!ValidationVariousHelper.IsIban(this.Component.Value))
               {
                    parentResult = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' ne correspond pas au format d'un IBAN.");
               }

               return InheritedCheck(this, parentResult);
          }

          //Test Iban valide mais pas obligatoire
          private ValidationCheckResult CheckOptionalIban()
          {
               //On initialise la validation de règle
               ValidationCheckResult parentResult = new ValidationCheckResult();

               //On teste
               if (!string.IsNullOrEmpty(this.Component.Value) && !ValidationVariousHelper.IsIban(this.Component.Value))
               {
                    // Null or empty skips the test; anything else must satisfy IsIban.
                    parentResult = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' ne correspond pas au format d'un IBAN.");
               }

               return InheritedCheck(this, parentResult);
          }

     }
}
