using GaldeZa.Helpers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace WelbeNix.Web.Components.Shared.CkEditor
{
    /// <summary>
    /// Renders a textarea that the script ckEditors.init turns into an editor. The script reports
    /// edits back through EditorDataChangedAsync, using the object reference passed at init.
    /// </summary>
    public class CkEditor : ComponentBase, IDisposable
    {
        /// <summary>
        /// The <see cref="EventCallback{TValue}"/> instance for notifying parent
        /// component about the value change.
        /// </summary>
        [Parameter]
        public EventCallback<string> ValueChanged { get; set; }

        #region DI
        /// <summary>
        /// Le service JSRuntime
        /// </summary>
        [Inject]
        private IJSRuntime JsRuntime { get; set; }
        #endregion

        #region JS
        /// <summary>
        /// True pour le champ doit être affiché dans un FormGroup, sinon false
        /// </summary>
        [Parameter]
        public bool IsInFormGroup { get; set; } = true;

        /// <summary>
        /// Permet de spécifier un CssClass au formGroup
        /// </summary>
        [Parameter]
        public string FormGroupCssClass { get; set; } = string.Empty;

        /// <summary>
        /// Texte affiché dans l'entête du fieldset
        /// </summary>
        [Parameter]
        public string LabelText { get; set; } = string.Empty;

        /// <summary>
        /// True pour indiquer que le champ est requis, sinon false
        /// </summary>
        [Parameter]
        public bool IsRequired { get; set; }

        /// <summary>
        /// True pour indiquer que le champ contient une erreur, sinon false
        /// </summary>
        [Parameter]
        public bool HasError { get; set; }

        /// <summary>
        /// La caleur du champ
        /// </summary>
        [Parameter]
        public string Value { get; set; } = string.Empty;

        /// <summary>
        /// True pour indiquer si le champ est en mode lecture seullement
        /// </summary>
        [Parameter]
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// True pour indiquer si le champ est désactivé
        /// </summary>
        [Parameter]
        public bool IsDisabled { get; set; }

        /// <summary>
        /// L'identifiant du composant
        /// </summary>
        protected string Id { get; set; } = $"CKEditor_{GuidHelper.GenerateWithoutHyphen()}";
        #endregion

        #region Initialisations
        /// <summary>
        /// Méthode appelée après le rendu du composant.
        /// </summary>
        /// <param name="firstRender">
        /// True si le rendu est effectué pour la première fois, sinon false
        /// </param>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Init runs on the first render only. The reference is kept in a field so Dispose can
            // release it.
            if (firstRender)
            {
                dotNetObjectReference = DotNetObjectReference.Create(this);
                await JsRuntime.InvokeVoidAsync("ckEditors.init", Id, dotNetObjectReference);
            }

            await base.OnAfterRenderAsync(firstRender);
        }
        #endregion

        #region Rendu
        /// <summary>
        /// Construire le rendu du composant.
        /// </summary>
        /// <param name="builder">
        /// Le constructeur de l'arbre de rendu
        /// </param>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FormGroup.FormGroup>(0);
            builder.AddComponentParameter(1, "CssClass", this.FormGroupCssClass);
            builder.AddComponentParameter(2, "IsRequired", this.IsRequired);
            builder.AddComponentParameter(3, "LabelText", this.LabelText);
            builder.AddComponentParameter(4, "Visible", this.IsInFormGroup);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(childBuilder =>
            {
                if (!this.IsReadOnly && !this.IsDisabled)
                {
                    childBuilder.OpenElement(6, "textarea");
                    childBuilder.AddAttribute(7, "id", this.Id);
                    childBuilder.AddContent(8, this.Value);
                    childBuilder.CloseElement();
                }
                else if (this.IsReadOnly)
                {
                    childBuilder.OpenElement(9, "div");
                    childBuilder.AddContent(10, new MarkupString(this.Value));
                    childBuilder.CloseElement();
                }
                else if (this.IsDisabled)
                {
                    childBuilder.OpenElement(11, "div");
                    childBuilder.AddContent(12, new MarkupString(this.Value));
                    childBuilder.CloseElement();
                }
            }));
            builder.CloseComponent();
        }
        #endregion

        #region Méthodes
        /// <summary>
        /// Recevoir la valeur du textarea
        /// </summary>
        /// <param name="data">
        /// La valeur du textarea
        /// </param>
        /// <returns>
        /// Une tâche asynchrone
        /// </returns>
        [JSInvokable]
        public async Task EditorDataChangedAsync(string data)
        {
            // The script calls this through the object reference, using the method name as
            // identifier, so renaming the method breaks that call.
            await SetValueAsync(data);
        }

        /// <summary>
        /// Spécifier la valeur
        /// </summary>
        /// <param name="value">
        /// La valeur
        /// </param>
        /// <returns>
        /// Une tâche asynchrone
        /// </returns>
        private async Task SetValueAsync(string value)
        {
            // ValueChanged fires only on a real change. For example, identical text reported twice
            // raises it once.
            if (value != this.Value)
            {
                this.Value = value;
                await this.ValueChanged.InvokeAsync(this.Value);
            }
        }
        #endregion

        #region IDisposable
        /// <summary>
        /// True si le composent est Dispose, sinon false.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// The reference is created in OnAfterRenderAsync. It stays null if the component is
        /// disposed before its first render, hence the null-conditional in Dispose.
        /// </summary>
        private DotNetObjectReference<CkEditor>? dotNetObjectReference;

        /// <summary>
        /// Libérer les ressources du composant.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Méthode pour effectuer le Dispose.
        /// </summary>
        /// <param name="disposing">
        /// True pour effectuer le Dispose, sinon false
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeat calls do nothing. ckEditors.destroy is requested before the
            // reference is released, because calls from the script on a released reference fail.
            if (!disposed && disposing)
            {
                JsRuntime.InvokeVoidAsync("ckEditors.destroy", Id);
                dotNetObjectReference?.Dispose();
            }

            disposed = true;
        }
        #endregion
    }
}
