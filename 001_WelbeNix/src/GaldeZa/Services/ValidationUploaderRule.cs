/*
 * Validates an uploader component by its file state. Check dispatches on Test to one of two
 * private checks. Each check either builds a failure result naming the component's label or keeps
 * a default result, then passes it through InheritedCheck from the base rule. SetErrorState marks
 * the component first and then the base rule state.
 */
using GaldeZa.Models;
using WelbeNix.Web.Components.Shared.Uploader;

namespace GaldeZa.Services
{
    public class ValidationUploaderRule : ValidationRuleBase
    {
        public enum TestEnum
        {
            HasFile = 1,
            HasNewFile = 2,
        }

        public TestEnum Test { get; set; }
        public Uploader Component { get; set; }

        /// <summary>
        /// Leaves Component unset (null!), so it must be assigned before Check or SetErrorState,
        /// which both dereference it.
        /// </summary>
        public ValidationUploaderRule() : base()
        {
            Test = TestEnum.HasFile;
            Component = null!;
        }

        public ValidationUploaderRule(
            TestEnum test
            , Uploader component
            , object? additionalParam = null
            , ValidationRuleBase? ruleIfSuccesful = null
            , ValidationRuleBase? ruleIfFailed = null
        ) : base(additionalParam, ruleIfSuccesful, ruleIfFailed)
        {
            Test = test;
            Component = component;
        }

        public override void SetErrorState(bool hasError)
        {
            Component.SetErrorState(hasError);
            InheritedSetErrorState(this, hasError);
        }

        public override ValidationCheckResult Check()
        {
            ValidationCheckResult result = new ValidationCheckResult();
            // A Test value outside the two cases returns the default-constructed result unchanged,
            // without going through InheritedCheck.
            switch (Test)
            {
                case TestEnum.HasFile:
                    {
                        result = CheckHasFile();
                        break;
                    }

                case TestEnum.HasNewFile:
                    {
                        result = CheckHasNewFile();
                        break;
                    }
            }
            return result;
        }

        private ValidationCheckResult CheckHasFile()
        {
            ValidationCheckResult result = new ValidationCheckResult();
            // Passes whenever Enums.FileState.HasFileState accepts the current FileState.
            if (!Enums.FileState.HasFileState(Component.FileState))
            {
                result = new ValidationCheckResult(this, "Erreur de sélection", "Veuillez sélectionner un fichier pour le champ '" + Component.LabelText + "'.");
            }
            return InheritedCheck(this, result);
        }

        private ValidationCheckResult CheckHasNewFile()
        {
            ValidationCheckResult result = new ValidationCheckResult();
            // Passes only for FileStateEnum.NewFile; any other state fails with the same message
            // as HasFile.
            if (Component.FileState != Enums.FileStateEnum.NewFile)
            {
                result = new ValidationCheckResult(this, "Erreur de sélection", "Veuillez sélectionner un fichier pour le champ '" + Component.LabelText + "'.");
            }
            return InheritedCheck(this, result);
        }
    }

}
