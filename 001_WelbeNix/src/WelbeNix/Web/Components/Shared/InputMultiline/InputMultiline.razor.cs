using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace WelbeNix.Web.Components.Shared.InputMultiline
{
    public class InputMultiline : ComponentBase
    {
        /// <summary>
        /// Spécifie si le InputMultiline est dans un FormGroup et donc si il faut l'afficher dans le composant FormGroup.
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
        /// Les class CSS à ajouter à la balise TEXTAREA du InputMultiline
        /// </summary>
        [Parameter]
        public string CssClass { get; set; } = string.Empty;

        [Parameter]
        public int? Rows { get; set; } = 5;

        /// <summary>
        /// Indique si le champ de saisie est obligatoire. Quand c’est Vrai,
        /// un astérisque rouge sera ajouté au label (default: false)
        /// </summary>
        [Parameter]
        public bool IsRequired { get; set; }

        /// <summary>
        /// Indique le nombre de caractère minimum que
        /// doit contenir l’entrée pour être valide (default: -∞)
        /// </summary>
        [Parameter]
        public int? MinLength { get; set; } = null;

        /// <summary>
        /// Indique le nombre maximum de caractères
        /// que peut contenir l’entrée (default: +∞)
        /// </summary>
        [Parameter]
        public int? MaxLength { get; set; } = null;

        /// <summary>
        /// Permet d'avoir une petite phrase en grisée dans la box avant de rentré sa saisie
        /// </summary>
        [Parameter]
        public string PlaceHolder { get; set; } = string.Empty;

        /// <summary>
        /// Indique si les coches d'erreurs sont affichées autours du champ
        /// </summary>
        [Parameter]
        public bool HasError { get; set; } = false;

        /// <summary>
        /// Indique si le champ de saisie est en mode lecture seule.
        /// En lecture seule, la valeur ne peut pas changer (default: false)
        /// </summary>
        [Parameter]
        public bool IsReadOnly { get; set; } = false;
        /// <summary>
        /// Indique si le champ de saisie est "grisé". 
        /// Si le champ de saisie est désactivé (disabled), la valeur 
        /// ne peut pas changer et ne sera pas prise en compte dans le 
        /// formulaire de saisie  (default: false)
        /// </summary>
        [Parameter]
        public bool IsDisabled { get; set; } = false;

        /// <summary>
        /// Affiche le nombre de caractères utilisés / maximum autorisé.
        /// Le paramètre MaxLength doit être défini pour que l'affichage fonctionne.
        /// </summary>
        /// <remarks>
        /// Si vous appelez StateHasChanged() suite à un changement du paramètre Value depuis l'extérieur, 
        /// le compteur s'actualisera automatiquement. En revanche, il ne détectera pas les modifications 
        /// apportées directement au contenu de la zone de texte sans passer par Value.
        /// Pour remédier à cette limitation, vous pouvez utiliser l'événement ValueChanged pour gérer 
        /// les changements de contenu de manière réactive ou implémenter votre logique de validation 
        /// personnalisée si nécessaire.
        /// </remarks>
        [Parameter]
        public bool ShowRemaningChar { get; set; } = false;

        /// <summary>
        /// Les class CSS à ajouter au nombre de caractères restants
        /// </summary>
        [Parameter]
        public string RemaningCharCssClass { get; set; } = string.Empty;

        [Parameter]
        public EventCallback<FocusEventArgs> OnFocus { get; set; }

        [Parameter]
        public EventCallback<KeyboardEventArgs> OnKeyDown { get; set; }

        [Parameter]
        public EventCallback<KeyboardEventArgs> OnKeyUp { get; set; }

        [Parameter]
        public EventCallback<FocusEventArgs> OnBlur { get; set; }

        [Parameter]
        public EventCallback<FocusEventArgs> OnBlurWithChange { get; set; }

        [Parameter]
        public EventCallback<string> ValueChanged { get; set; }

        [Parameter]
        public string Value { get; set; } = string.Empty;

        [Parameter]
        public EventCallback<string> TextChanged { get; set; }

        [Parameter]
        public string Text { get; set; } = string.Empty;

        protected ElementReference TextareaElement { get; set; }

        /// <summary>
        /// Valeur quand on focus le input
        /// </summary>
        private string? FocusValue { get; set; } = null;

        [Inject]
        private IJSRuntime JsRuntime { get; set; } = default!;

        /// <summary>
        /// While focused (FocusValue set), Text is not reset from Value, so a parent render does
        /// not overwrite the text being typed.
        /// </summary>
        protected override void OnParametersSet()
        {
            if (FocusValue == null)
            {
                Text = Value;
            }

            base.OnParametersSet();
        }

        protected async Task FocusAsync(FocusEventArgs e)
        {
            FocusValue = Value;
            // Runs the "inputmultilines.focus" script on the captured textarea before OnFocus is
            // raised.
            await JsRuntime.InvokeVoidAsync("inputmultilines.focus", TextareaElement);
            await OnFocus.InvokeAsync(e);
        }
        
        protected async Task KeyDownAsync(KeyboardEventArgs e)
        {            
            await OnKeyDown.InvokeAsync(e);
        }

        protected async Task KeyUpAsync(KeyboardEventArgs e)
        {
            await OnKeyUp.InvokeAsync(e);
        }

        protected async Task InputAsync(ChangeEventArgs e)
        {
            // The script call is awaited before Value is updated, so the JS side sees the textarea
            // before ValueChanged runs.
            await JsRuntime.InvokeVoidAsync("inputmultilines.input", TextareaElement);
            await SetValueAsync(e.Value!.ToString()!);
        }

        protected async Task BlurAsync(FocusEventArgs e)
        {
            // Compared against the Value saved on focus: OnBlurWithChange fires only when the
            // value on blur differs from the value on focus.
            if(FocusValue != Value)
            {
                await OnBlurWithChange.InvokeAsync(e);
            }

            // Cleared so the next OnParametersSet copies Value into Text again.
            FocusValue = null;
            await JsRuntime.InvokeVoidAsync("inputmultilines.blur", TextareaElement);

            // No formatting here: on blur Text simply takes Value, raising TextChanged only if
            // they differ.
            await SetTextAsync(Value);

            await OnBlur.InvokeAsync(e);
        }

        public void SetErrorState(bool hasError)
        {
            HasError = hasError;

            StateHasChanged();
        }

        public void SetReadOnly(bool isReadOnly)
        {
            IsReadOnly = isReadOnly;

            StateHasChanged();
        }

        public void SetDisabled(bool isDisabled)
        {
            IsDisabled = isDisabled;

            StateHasChanged();
        }

        public void SetShowRemaningChar(bool showRemaningChar)
        {
            ShowRemaningChar = showRemaningChar;

            StateHasChanged();
        }

        /// <summary>
        /// Cette méthode est utilisé quand le InputMultiline est modifié avec la saisie clavier
        /// </summary>
        private async Task SetValueAsync(string value)
        {
            // Content is stored unchanged; ValueChanged fires only when it differs from the
            // current Value.
            if (value != Value)
            {
                Value = value;
                await ValueChanged.InvokeAsync(Value);
            }
        }

        private async Task SetTextAsync(string value)
        {
            if(value != Text)
            {
                Text = value;
                await TextChanged.InvokeAsync(Text);
            }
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
            // Read-only takes priority over disabled when both are set.
            if (!IsReadOnly && !IsDisabled)
            {
                builder.OpenElement(6, "div");
                builder.OpenElement(7, "textarea");
                builder.AddAttribute(8, "onfocus", EventCallback.Factory.Create<FocusEventArgs>(this, FocusAsync));
                builder.AddAttribute(9, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, KeyDownAsync));
                builder.AddAttribute(10, "onkeyup", EventCallback.Factory.Create<KeyboardEventArgs>(this, KeyUpAsync));
                builder.AddAttribute(11, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, BlurAsync));
                builder.AddAttribute(12, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, InputAsync));
                builder.AddAttribute(13, "rows", Rows);
                builder.AddAttribute(14, "placeholder", PlaceHolder);
                builder.AddAttribute(15, "class", CssClass + " inputmultiline " + (HasError ? "error" : string.Empty));
                // When MinLength or MaxLength is null, int.MinValue and int.MaxValue are written
                // as attribute values.
                builder.AddAttribute(16, "minlength", MinLength ?? int.MinValue);
                builder.AddAttribute(17, "maxlength", MaxLength ?? int.MaxValue);
                builder.AddAttribute(18, "value", BindConverter.FormatValue(Text));
                builder.AddAttribute(19, "onchange", EventCallback.Factory.CreateBinder(this, value => Text = value, Text));
                builder.SetUpdatesAttributeName("value");
                // TextareaElement is set only after the first render of the editable branch; the
                // JS calls in focus, input and blur depend on it.
                builder.AddElementReferenceCapture(20, element => TextareaElement = element);
                builder.CloseElement();

                // Counter only when MaxLength is set; Value.Length follows each keystroke, e.g.
                // 40 / 500.
                if (ShowRemaningChar && MaxLength.HasValue)
                {
                    builder.OpenElement(21, "div");
                    builder.AddAttribute(22, "class", "note " + RemaningCharCssClass);
                    builder.AddContent(23, Int32Extension.Format(Value.Length));
                    builder.AddContent(24, " / ");
                    builder.AddContent(25, Int32Extension.Format(MaxLength.Value));
                    builder.AddMarkupContent(26, " caractère(s) restant(s)");
                    builder.CloseElement();
                }

                builder.CloseElement();
            }
            else if (IsReadOnly)
            {
                builder.OpenElement(27, "div");
                // "txt-multiline" is added only in read-only mode, where Text is shown as plain
                // content.
                builder.AddAttribute(28, "class", "inputmultiline readonly " + CssClass + " txt-multiline");
                builder.AddContent(29, Text);
                builder.CloseElement();
            }
            else if (IsDisabled)
            {
                builder.OpenElement(30, "div");
                builder.AddAttribute(31, "class", "inputmultiline disabled " + CssClass);
                // Disabled mode shows an empty disabled single-line input, not the textarea or its
                // Text.
                builder.AddMarkupContent(32, "<input type=\"text\" disabled>");
                builder.CloseElement();
            }
        }
    }
}
