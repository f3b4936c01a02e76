/*
 * Checks the text of a multiline input component against one selected test and returns a
 * ValidationCheckResult that carries a French error title and message when the test fails. Check
 * dispatches on Test to a private method. Each method starts from a parameterless result, replaces
 * it with an error result if its condition fails, and hands it to the base InheritedCheck. The
 * value to compare against comes from AdditionalParam, whose runtime type depends on the test:
 * string, string[], int, int[] or bool. SetErrorState passes the error flag to the component and
 * then to the base helper.
 */
using System.Text.RegularExpressions;

using GaldeZa.Constants;
using GaldeZa.Helpers;
using GaldeZa.Models;

using WelbeNix.Web.Components.Shared.InputMultiline;

namespace GaldeZa.Services
{
    public class ValidationInputMultilineRule : ValidationRuleBase
    {
        /// <summary>
        /// Members are numbered from 1, so a default-initialised or cast value outside this list
        /// reaches the default branch in Check.
        /// </summary>
        public enum TestEnum
        {
            ValueNotEmpty = 1,
            ValueEmpty = 2,
            ValueStartWith = 3,
            ValueEndWith = 4,
            ValueBetween = 5,
            ValueEqual = 6,
            ValueNotEqual = 7,
            LengthMin = 8,
            LengthMax = 9,
            LengthBetween = 10,
            LengthEqual = 11,
            LengthNotEqual = 12,
            Exists = 13,
            IsOnlyDigits = 14,
            IsOnlyAlphanumeric = 15
        }

        /// <summary>
        /// Selects which private check Check runs, and so which type AdditionalParam must hold.
        /// </summary>
        public TestEnum Test { get; set; }
        public InputMultiline Component { get; set; }

        /// <summary>
        /// Leaves Component null, so it must be assigned before Check or SetErrorState, which both
        /// dereference it.
        /// </summary>
        public ValidationInputMultilineRule()
        {
            Test = TestEnum.ValueNotEmpty;
            Component = null;
        }

        /// <summary>
        /// additionalParam must match the cast used by the chosen test, for example an int for
        /// LengthMin or an int[] for LengthBetween. A mismatch throws InvalidCastException only
        /// when Check runs, not here.
        /// </summary>
        public ValidationInputMultilineRule(TestEnum test, InputMultiline component, object additionalParam = null, ValidationRuleBase ruleIfSuccesful = null, ValidationRuleBase ruleIfFailed = null)
            : base(additionalParam, ruleIfSuccesful, ruleIfFailed)
        {
            Test = test;
            Component = component;
        }

        /// <summary>
        /// The component is updated first and the base helper second, and both receive the same
        /// flag.
        /// </summary>
        public override void SetErrorState(bool hasError)
        {
            Component.SetErrorState(hasError);
            InheritedSetErrorState(this, hasError);
        }

        public override ValidationCheckResult Check()
        {
            switch (Test)
            {
                case TestEnum.ValueNotEmpty: return CheckValueNotEmpty();
                case TestEnum.ValueEmpty: return CheckValueEmpty();
                case TestEnum.ValueStartWith: return CheckValueStartWith();
                case TestEnum.ValueEndWith: return CheckValueEndWith();
                case TestEnum.ValueBetween: return CheckValueBetween();
                case TestEnum.ValueEqual: return CheckValueEqual();
                case TestEnum.ValueNotEqual: return CheckValueNotEqual();
                case TestEnum.LengthMin: return CheckLengthMin();
                case TestEnum.LengthMax: return CheckLengthMax();
                case TestEnum.LengthBetween: return CheckLengthBetween();
                case TestEnum.LengthEqual: return CheckLengthEqual();
                case TestEnum.LengthNotEqual: return CheckLengthNotEqual();
                case TestEnum.Exists: return CheckExists();
                case TestEnum.IsOnlyDigits: return CheckIsOnlyDigits();
                case TestEnum.IsOnlyAlphanumeric: return CheckIsOnlyAlphanumeric();

                // An unlisted Test value yields the parameterless result without reaching
                // InheritedCheck.
                default: return new ValidationCheckResult();
            }
        }

        private ValidationCheckResult CheckValueNotEmpty()
        {
            var result = new ValidationCheckResult();
            // Both a null and an empty Value fail, but a whitespace-only value passes this check.
            if (string.IsNullOrEmpty(Component.Value))
                result = new ValidationCheckResult(this, "Erreur de saisie", $"Veuillez renseigner le champ '{Component.LabelText}'.");
            return InheritedCheck(this, result);
        }

        private ValidationCheckResult CheckValueEmpty()
        {
            var result = new ValidationCheckResult();
            if (!string.IsNullOrEmpty(Component.Value))
                result = new ValidationCheckResult(this, "Erreur de saisie", $"Veuillez laisser le champ '{Component.LabelText}' vide.");
            return InheritedCheck(this, result);
        }

        private ValidationCheckResult CheckValueStartWith()
        {
            var result = new ValidationCheckResult();
            string start = (string)AdditionalParam;
            // A null Value throws here rather than producing an error result. The single-string
            // StartsWith overload compares using the current culture.
            if (!Component.Value.StartsWith(start))
                result = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit commencer par '{start}'.");
            return InheritedCheck(this, result);
        }

        private ValidationCheckResult CheckValueEndWith()
        {
            var result = new ValidationCheckResult();
            string end = (string)AdditionalParam;
            if (!Component.Value.EndsWith(end))
                result = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit finir par '{end}'.");
            return InheritedCheck(this, result);
        }

        /// <summary>
        /// AdditionalParam must be a string[] with at least two entries: [0] is the required prefix
        /// and [1] the required suffix. With {"&lt;", "&gt;"}, "&lt;a&gt;" passes and "&lt;a"
        /// fails.
        /// </summary>
        private ValidationCheckResult CheckValueBetween()
        {
            var result = new ValidationCheckResult();
            string start = ((string[])AdditionalParam)[0];
            string end = ((string[])AdditionalParam)[1];
            if (!Component.Value.StartsWith(start) || !Component.Value.EndsWith(end))
                result = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit commencer par '{start}' et terminer par '{end}'.");
            return InheritedCheck(this, result);
        }

        private ValidationCheckResult CheckValueEqual()
        {
            var result = new ValidationCheckResult();
            string search = (string)AdditionalParam;
            // The == operator compares strings ordinally and case-sensitively, and a null Value
            // equals a null search string.
            if (Component.Value != search)
                result = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit être égal à '{search}'.");
            return InheritedCheck(this, result);
        }

        private ValidationCheckResult CheckValueNotEqual()
        {
            var result = new ValidationCheckResult();
            string search = (string)AdditionalParam;
            if (Component.Value == search)
                result = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' ne doit pas être égal à '{search}'.");
            return InheritedCheck(this, result);
        }

        private ValidationCheckResult CheckLengthMin()
        {
            var result = new ValidationCheckResult();
            // Unboxing needs a boxed int exactly, so a boxed long or short throws
            // InvalidCastException.
            int length = (int)AdditionalParam;
            // The length is counted in UTF-16 code units, and each line break counts toward it.
            if (Component.Value.Length < length)
                result = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit comporter au moins {length.Format()} {"caractère".Plural(length)}.");
            return InheritedCheck(this, result);
        }

        private ValidationCheckResult CheckLengthMax()
        {
            var result = new ValidationCheckResult();
            int length = (int)AdditionalParam;
            if (Component.Value.Length > length)
                result = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit comporter au maximum {length.Format()} {"caractère".Plural(length)}.");
            return InheritedCheck(this, result);
        }

        private ValidationCheckResult CheckLengthBetween()
        {
            var result = new ValidationCheckResult();
            // Both bounds are inclusive. With {3, 5}, values of length 3, 4 and 5 pass, while
            // length 2 or 6 fails.
            int lengthmin = ((int[])AdditionalParam)[0];
            int lengthmax = ((int[])AdditionalParam)[1];
            if (Component.Value.Length < lengthmin || Component.Value.Length > lengthmax)
                result = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit comporter entre {lengthmin.Format()} et {lengthmax.Format()} {"caractère".Plural(lengthmax)}.");
            return InheritedCheck(this, result);
        }

        private ValidationCheckResult CheckLengthEqual()
        {
            var result = new ValidationCheckResult();
            int length = (int)AdditionalParam;
            if (Component.Value.Length != length)
                result = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit comporter {length.Format()} {"caractère".Plural(length)}.");
            return InheritedCheck(this, result);
        }

        private ValidationCheckResult CheckLengthNotEqual()
        {
            var result = new ValidationCheckResult();
            int length = (int)AdditionalParam;
            if (Component.Value.Length == length)
                result = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' ne doit pas comporter {length.Format()} {"caractère".Plural(length)}.");
            return InheritedCheck(this, result);
        }

        private ValidationCheckResult CheckExists()
        {
            var result = new ValidationCheckResult();
            // This check ignores Value entirely, and a true AdditionalParam causes the failure.
            // The caller therefore has to compute the flag before Check runs.
            if ((bool)AdditionalParam)
                result = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' est déjà utilisé.");
            return InheritedCheck(this, result);
        }

        private ValidationCheckResult CheckIsOnlyDigits()
        {
            var result = new ValidationCheckResult();
            // An empty or whitespace-only value fails, even though the * pattern alone would match
            // an empty string. Only ASCII 0-9 passes. Without RegexOptions.Multiline, $ also
            // matches before a final newline, so "123\n" passes. If matching exceeds the timeout,
            // it throws RegexMatchTimeoutException.
            if (string.IsNullOrWhiteSpace(Component.Value) || !Regex.Match(Component.Value, "^[0-9]*$", RegexOptions.None, Constants.Constants.RegexTimeout).Success)
                result = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit être composé uniquement de chiffres.");
            return InheritedCheck(this, result);
        }

        private ValidationCheckResult CheckIsOnlyAlphanumeric()
        {
            var result = new ValidationCheckResult();
            // The character class covers ASCII letters only, so accented letters such as é fail,
            // and so do spaces and line breaks inside the value.
            if (string.IsNullOrWhiteSpace(Component.Value) || !Regex.Match(Component.Value, "^[a-zA-Z0-9]*$", RegexOptions.None, Constants.Constants.RegexTimeout).Success)
                result = new ValidationCheckResult(this, "Erreur de saisie", $"Le champ '{Component.LabelText}' doit être composé uniquement de chiffres et de lettres.");
            return InheritedCheck(this, result);
        }
    }
}
