using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace WelbeNix.Web.Components.Shared.CheckBox
{
    public class CheckBox : ComponentBase
    {
        #region EventCallback
        /// <summary>
        /// EventCallback pour notifier le composant parent du changement de valeur
        /// </summary>
        [Parameter]
        public EventCallback<bool> CheckedChanged { get; set; }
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
        public string FormGroupCssClass { get; set; } = string.Empty;

        /// <summary>
        /// Le libellé du contrôle
        /// </summary>
        [Parameter]
        public string LabelText { get; set; } = string.Empty;

        /// <summary>
        /// True si la valeur du contrôle est obligatoire, sinon false.
        /// </summary>
        [Parameter]
        public bool IsRequired { get; set; }

        /// <summary>
        /// Permet de spécifier un cssClass au contrôle d'édition
        /// </summary>
        [Parameter]
        public string CssClass { get; set; } = string.Empty;

        /// <summary>
        /// True si la case à cocher doit afficher un état d'erreur, sinon false.
        /// </summary>
        [Parameter]
        public bool HasError { get; set; }

        /// <summary>
        /// True si la case à cocher est en mode lecture seulement, sinon false.
        /// </summary>
        [Parameter]
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// True si la case à cocher est désactivée, sinon false.
        /// </summary>
        [Parameter]
        public bool IsDisabled { get; set; }

        /// <summary>
        /// Le texte affiché à coté de la case à cocher.
        /// </summary>
        [Parameter]
        public string Text { get; set; } = string.Empty;

        /// <summary>
        /// True si la case à cocher doit être cochée, sinon false
        /// </summary>
        [Parameter]
        public bool Checked { get; set; }

        /// <summary>
        /// Alignement horizontal du texte de la case à cocher.
        /// Par defaut, Center.
        /// </summary>
        [Parameter]
        public GaldeZa.Enums.HorizontalAlignmentEnum HorizontalAlignment { get; set; } = GaldeZa.Enums.HorizontalAlignmentEnum.Center;


        /// <summary>
        /// Méthode pour sélectionner la case à cocher
        /// </summary>
        protected async Task ClickAsync()
        {
            // The new value goes through SetCheckedAsync, so CheckedChanged fires only when it
            // differs from the current Checked.
            await SetCheckedAsync(Checked.Reverse());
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
                // An empty class only leaves extra spaces in the class list, which browsers
                // ignore.
                string checkedCssClass = this.Checked ? "checked" : string.Empty;
                string alignmentCssClass = GaldeZa.Enums.HorizontalAlignment.ToCssClass(this.HorizontalAlignment, string.Empty);

                // Exactly one branch renders. When both IsReadOnly and IsDisabled are true, the
                // read-only branch wins. Only the editable branch attaches onclick, so read-only
                // and disabled boxes never raise CheckedChanged.
                if (!this.IsReadOnly && !this.IsDisabled)
                {
                    childBuilder.OpenElement(6, "div");
                    // Creating the callback with this as receiver makes the component re-render
                    // after ClickAsync completes.
                    childBuilder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, this.ClickAsync));
                    // The error class is applied only in this editable branch.
                    childBuilder.AddAttribute(8, "class", $"checkbox {this.CssClass} {checkedCssClass} {(this.HasError ? "error" : string.Empty)} {alignmentCssClass}");
                    childBuilder.AddContent(9, this.Text);
                    childBuilder.CloseElement();
                }
                else if (this.IsReadOnly)
                {
                    // Each branch uses its own sequence numbers, so switching mode replaces the
                    // element instead of patching one branch's frames into another's.
                    childBuilder.OpenElement(10, "div");
                    childBuilder.AddAttribute(11, "class", $"checkbox readonly {this.CssClass} {checkedCssClass} {alignmentCssClass}");
                    childBuilder.AddContent(12, this.Text);
                    childBuilder.CloseElement();
                }
                else if (this.IsDisabled)
                {
                    childBuilder.OpenElement(13, "div");
                    childBuilder.AddAttribute(14, "class", $"checkbox readonly {this.CssClass} {checkedCssClass} {alignmentCssClass}");
                    childBuilder.AddContent(15, this.Text);
                    childBuilder.CloseElement();
                }
            }));
            builder.CloseComponent();
        }
        #endregion

        #region Méthodes accessibles de l'extérieur
        /// <summary>
        /// Modifier l'aspect de la case à cocher si elle doit être en état d'erreur ou non
        /// </summary>
        /// <param name="hasError">True si la case à cocher doit se mettre en état d'erreur, false si elle doit en sortir</param>
        public void SetErrorState(bool hasError)
        {
            // If the parent passes HasError, the parent's next render overwrites the value set
            // here.
            this.HasError = hasError;
            // A call from outside the component's own event handling does not trigger a render by
            // itself, so one is requested here.
            this.StateHasChanged();
        }

        /// <summary>
        /// Modifier l'aspect de la case à cocher si elle doit être en état lecture seulement ou non
        /// </summary>
        /// <param name="isReadOnly">True si la case à cocher doit se mettre en état lecture seulement, false si elle doit en sortir</param>
        public void SetReadOnly(bool isReadOnly)
        {
            this.IsReadOnly = isReadOnly;
            this.StateHasChanged();
        }

        /// <summary>
        /// Modifier l'aspect de la case à cocher si elle doit être désactivé ou non
        /// </summary>
        /// <param name="isDisabled">True si la case à cocher doit se mettre en état désactivé, false si elle doit en sortir</param>
        public void SetDisabled(bool isDisabled)
        {
            this.IsDisabled = isDisabled;
            this.StateHasChanged();
        }

        /// <summary>
        /// Méthode pour savoir si la valeur de la case à cocher
        /// </summary>
        public bool IsChecked()
        {
            return this.Checked;
        }
        #endregion

        #region Méthodes
        /// <summary>
        /// Spécifier la valeur pour Checked
        /// </summary>
        /// <param name="value">
        /// La valeur
        /// </param>
        /// <returns>
        /// Une tâche asynchrone
        /// </returns>
        private async Task SetCheckedAsync(bool value)
        {
            if (value != this.Checked)
            {
                // Checked is updated before notifying, so the new state renders even when no
                // parent handler is bound. An unset EventCallback completes without doing
                // anything.
                this.Checked = value;
                await this.CheckedChanged.InvokeAsync(this.Checked);
            }
        }
        #endregion
    }
}
