using GaldeZa.Helpers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System.Text.Json;

namespace WelbeNix.Web.Components.Shared.Chart
{
    /// <summary>
    /// Draws into a canvas wrapped in a FormGroup. Drawing is delegated to the script functions
    /// charts.init and charts.destroy, and both are keyed by Id.
    /// </summary>
    public class Chart : ComponentBase, IDisposable
    {
        #region DI
        /// <summary>
        /// Le service JSRuntime
        /// </summary>
        [Inject]
        private IJSRuntime JsRuntime { get; set; }
        #endregion

        #region JS
        /// <summary>
        /// True si le contrôle doit être affiché dans un FormGroup, sinon false
        /// </summary>
        [Parameter]
        public bool IsInFormGroup { get; set; }

        /// <summary>
        /// Permet de spécifier un cssClass au formGroup.
        /// </summary>
        [Parameter]
        public string FormGroupCssClass { get; set; }

        /// <summary>
        /// Le libellé du contrôle
        /// </summary>
        [Parameter]
        public string LabelText { get; set; }

        /// <summary>
        /// True si la valeur du contrôle est obligatoire, sinon false.
        /// </summary>
        [Parameter]
        public bool IsRequired { get; set; }

        /// <summary>
        /// L'identifiant du composant
        /// </summary>
        protected string Id { get; set; }

        /// <summary>
        /// Les données à afficher dans le composant
        /// </summary>
        [Parameter]
        public object Data { get; set; }

        /// <summary>
        /// La largeur du composant
        /// </summary>
        [Parameter]
        public string Width { get; set; }

        /// <summary>
        /// La hauteur du composant
        /// </summary>
        [Parameter]
        public string Height { get; set; }
        #endregion

        public Chart()
        {
            this.IsInFormGroup = true;
            this.FormGroupCssClass = string.Empty;
            this.LabelText = string.Empty;
            this.IsRequired = false;
            // The id is generated once per instance. The canvas and every charts.init and
            // charts.destroy call therefore refer to the same element for the component's whole
            // life.
            this.Id = $"Chart_{GuidHelper.GenerateWithoutHyphen()}";
            this.Data = null;
            this.Width = "100%";
            this.Height = string.Empty;
        }

        #region Initialisations
        /// <summary>
        /// Méthode appelée après le rendu du composant.
        /// </summary>
        /// <param name="firstRender">
        /// True si le rendu est effectué pour la première fois, sinon false
        /// </param>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // This runs after every render, not only the first, so each parameter change sends the
            // current Data to the script. Data is sent as a JSON string; a null Data is sent as
            // "null".
            await this.JsRuntime.InvokeVoidAsync("charts.init", this.Id, JsonSerializer.Serialize(this.Data));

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
            // Sequence numbers are fixed per call site so the renderer can match frames between
            // renders. Keep them constant when editing.
            builder.OpenComponent<FormGroup.FormGroup>(0);
            builder.AddComponentParameter(1, "CssClass", this.FormGroupCssClass);
            builder.AddComponentParameter(2, "IsRequired", this.IsRequired);
            builder.AddComponentParameter(3, "LabelText", this.LabelText);
            builder.AddComponentParameter(4, "Visible", this.IsInFormGroup);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(childBuilder =>
            {
                childBuilder.OpenElement(6, "canvas");
                childBuilder.AddAttribute(7, "id", this.Id);
                childBuilder.AddAttribute(8, "width", this.Width);
                childBuilder.AddAttribute(9, "height", this.Height);
                childBuilder.CloseElement();
            }));
            builder.CloseComponent();
        }
        #endregion

        #region IDisposable
        /// <summary>
        /// True si le composent est Dispose, sinon false.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Libérer les ressources du composant.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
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
            // The flag makes a second Dispose call do nothing, so charts.destroy is requested at
            // most once.
            if (!this.disposed && disposing)
            {
                // Dispose is synchronous, so the returned task is not awaited here.
                this.JsRuntime.InvokeVoidAsync("charts.destroy", this.Id);
            }

            // The flag is set even when disposing is false.
            this.disposed = true;
        }
        #endregion
    }
}
