using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace WelbeNix.Web.Components.Shared.InputLabel
{
    /// <summary>
    /// Le InputLabel est un simple texte horizontal qui se présente comme un champ de saisie mais en lecture seule.
    /// Il est conçu pour une utilisation dans des contextes de type formulaire de saisie, par exemple pour afficher 
    /// des données cruciales telles que des noms ou des matricules. Il peut également être utilisé pour renforcer 
    /// l'impression d'un formulaire horizontal dépourvu de bordure. Par défaut, enveloppé dans un FormGroup, le Label 
    /// se positionnera en tant qu'élément de formulaire horizontal, sauf indication contraire
    /// </summary>
    public class InputLabel : ComponentBase
    {
        /// <summary>
        /// Spécifie si le InputLabel est dans un FormGroup et donc si il faut l'afficher dans le composant FormGroup.
        /// (Default = true)
        /// </summary>
        [Parameter]
        public bool IsInFormGroup { get; set; } = true;

        /// <summary>
        /// Les class CSS à ajouter au FormGroup
        /// </summary>
        [Parameter]
        public string FormGroupCssClass { get; set; } = string.Empty;

        /// <summary>
        /// Texte du label
        /// </summary>
        [Parameter]
        public string LabelText { get; set; } = string.Empty;

        /// <summary>
        /// Les class CSS à ajouter au InputLabel
        /// </summary>
        [Parameter]
        public string CssClass { get; set; } = string.Empty;

        /// <summary>
        /// Indique si le champ de saisie est obligatoire. Quand c’est Vrai,
        /// le French Kiss s'affichera
        /// </summary>
        [Parameter]
        public bool IsRequired { get; set; } = false;

        /// <summary>
        /// Texte du label
        /// </summary>
        [Parameter]
        public string Text { get; set; } = string.Empty;

        /// <summary>
        /// Html du label
        /// </summary>
        [Parameter]
        public string Html { get; set; } = string.Empty;

        /// <summary>
        /// Indique si les coches d'erreurs sont affichées autours du champ
        /// </summary>
        [Parameter]
        public bool HasError { get; set; } = false;

        /// <summary>
        /// Changes the parameter locally and re-renders; a parent render passing HasError replaces
        /// it.
        /// </summary>
        public void SetErrorState(bool hasError)
        {
            HasError = hasError;

            StateHasChanged();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FormGroup.FormGroup>(0);
            builder.AddComponentParameter(1, "CssClass", FormGroupCssClass);
            builder.AddComponentParameter(2, "IsRequired", IsRequired);
            builder.AddComponentParameter(3, "LabelText", LabelText);
            builder.AddComponentParameter(4, "Visible", IsInFormGroup);
            builder.AddComponentParameter(5, "ChildContent", (RenderFragment)BuildFormGroupContent);
            builder.CloseComponent();
        }

        private void BuildFormGroupContent(RenderTreeBuilder builder)
        {
            // Text takes priority over Html: Html is shown only when Text is null, empty or
            // whitespace.
            if (!string.IsNullOrWhiteSpace(Text))
            {
                builder.OpenElement(6, "div");
                builder.AddAttribute(7, "class", "inputlabel " + CssClass + " " + (HasError ? "error" : string.Empty));
                builder.AddContent(8, Text);
                builder.CloseElement();
            }
            else if (!string.IsNullOrWhiteSpace(Html))
            {
                builder.OpenElement(9, "div");
                builder.AddAttribute(10, "class", "inputlabel " + CssClass + "  " + (HasError ? "error" : string.Empty));
                // Html is cast to MarkupString, so it is written as raw markup without encoding,
                // unlike Text.
                builder.AddContent(11, (MarkupString)Html);
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(12, "div");
                builder.AddAttribute(13, "class", "inputlabel " + CssClass + "  " + (HasError ? "error" : string.Empty));
                // With neither Text nor Html, a non-breaking space keeps the div from collapsing,
                // so the row keeps its height.
                builder.AddContent(14, "\u00A0");
                builder.CloseElement();
            }
        }
    }
}
