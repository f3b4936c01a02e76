using GaldeZa.Enums;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using static GaldeZa.Enums.InputTextFormat;

namespace WelbeNix.Web.Components.Shared.InputString
{
    public class InputString : ComponentBase
    {
        /// <summary>
        /// Texte du label
        /// </summary>
        [Parameter]
        public string LabelText { get; set; } = string.Empty;

        /// <summary>
        /// Spécifie si le InputString est dans un FormGroup et donc si il faut l'afficher dans le composant FormGroup.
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
        /// Les class CSS à ajouter à la balise INPUT du InputString
        /// </summary>
        [Parameter]
        public string CssClass { get; set; } = string.Empty;

        /// <summary>
        /// Indique si le champ de saisie est obligatoire. Quand c’est Vrai,
        /// un astérisque rouge sera ajouté au label (default: false)
        /// </summary>
        [Parameter]
        public bool IsRequired { get; set; }

        /// <summary>
        /// Spécifie le formattage que devra respecter la saisie
        /// </summary>
        [Parameter]
        public InputTextFormatEnum TextFormat { get; set; } = InputTextFormatEnum.Default;

        /// <summary>
        /// Indique le nombre de caractère que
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
        /// Le placeholder du InputString. Le placeholder est le texte
        /// de type grisé qui s’affiche sur le champ d’entrée pour indiquer
        /// le format de texte à saisir (default: String.Empty)
        /// </summary>
        [Parameter]
        public string Placeholder { get; set; } = string.Empty;

        /// <summary>
        /// Quand la saisie est faite directement avec le clavier (pas de ctrv) et que la touche Enter est pressée :
        ///    - Avec AllowKeyEnter a false, le OnEnterKeyPress sera appelé et la touche Enter sera désactivée dans le InputString (ne fera rien)
        ///    - Avec AllowKeyEnter a true, le OnEnterKeyPress sera appelé mais la touche Enter dans le InputString sera active
        /// </summary>
        [Parameter]
        public bool AllowKeyEnter { get; set; } = false;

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
        /// formulaire de saisie (default: false)
        /// </summary>
        [Parameter]
        public bool IsDisabled { get; set; } = false;

        /// <summary>
        /// Affiche le nombre de caractères utilisés / maximum autorisé.
        /// Le paramètre MaxLength doit être défini pour que l'affichage fonctionne.
        /// </summary>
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
        public EventCallback<KeyboardEventArgs> OnEnterKeyPress { get; set; }

        [Parameter]
        public EventCallback<string> ValueChanged { get; set; }

        [Parameter]
        public string Value { get; set; } = string.Empty;

        [Parameter]
        public EventCallback<string> TextChanged { get; set; }

        [Parameter]
        public string Text { get; set; } = string.Empty;

        /// <summary>
        /// Paramètre utilisé pour empêcher la saisie de la touche entrée
        /// Valeur passée en paramètre false : le input ne fonctionnera
        /// pas quand on appuyera sur la touche entrée.
        /// Valeur passée en paramètre à true pour que le formulaire puisse aussi se Submit
        /// Quand AllowKeyEnter a true le formulaire peut se submit si il n'y a plus d'erreur 
        /// </summary>
        protected bool KeyPressPreventDefault { get; set; }

        /// <summary>
        /// Pour savoir si la touche entré est pressée
        /// </summary>
        private string? LastKeyPress { get; set; }

        /// <summary>
        /// Valeur quand on focus le input
        /// </summary>
        private string? FocusValue { get; set; } = null;

        /// <summary>
        /// While the field has focus (FocusValue set), a parent re-render does not overwrite Text,
        /// so the text being typed is not replaced by the formatted Value; Text follows Value again
        /// only after blur clears FocusValue.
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
            await OnFocus.InvokeAsync(e);
        }

        protected async Task KeyDownAsync(KeyboardEventArgs e)
        {
            // Worked out on every keydown, before the onkeypress that follows, so preventDefault
            // is applied to that same Enter only when AllowKeyEnter is false; any other key clears
            // it.
            KeyPressPreventDefault = !AllowKeyEnter && e.Key == "Enter";

            await OnKeyDown.InvokeAsync(e);

            // Holding Enter sends repeated keydowns: the second and later ones turn LastKeyPress
            // into "EnterDone", so the keyup after a held Enter does not raise OnEnterKeyPress.
            if(e.Key == "Enter" && LastKeyPress != null)
            {
                if(LastKeyPress.Equals("Enter") || LastKeyPress.Equals("EnterDone"))
                {
                    LastKeyPress = "EnterDone";
                    return;
                }
            }
            LastKeyPress = e.Key;
        }

        protected async Task KeyUpAsync(KeyboardEventArgs e)
        {
            await OnKeyUp.InvokeAsync(e);

            // OnEnterKeyPress fires only when the last keydown was a single Enter; "EnterDone" (a
            // held Enter) or any other key skips it.
            if (LastKeyPress != null && LastKeyPress.Equals("Enter"))
            {
                await OnEnterKeyPress.InvokeAsync(e);
            }

            if (e.Key == "Enter")
            {
                LastKeyPress = null;
            }
        }

        /// <summary>
        /// En fait on appel pas directement ici InputAsync car il faut pouvoir appelé SetValueAsync sans avoir l'event InputAsync
        /// par exemple quand on créé un nouveau produit avec created
        /// On ne peut pas appeler EventCallback.InvokeAsync(null) alors on fait la décomposition
        /// </summary>
        protected async Task InputAsync(ChangeEventArgs e)
        {
            // Value is forced non-null; the input's oninput event carries the field text as its
            // value.
            await SetValueAsync(e.Value!.ToString()!);            
        }

        protected async Task BlurAsync(FocusEventArgs e)
        {
            // Compared against the Value saved on focus, so OnBlurWithChange fires only when the
            // value differs from what it was when focus came in, even if it changed and was
            // changed back in between.
            if(FocusValue != Value)
            {
                await OnBlurWithChange.InvokeAsync(e);
            }

            // Cleared before SetFinalValueAsync so that the next OnParametersSet copies Value into
            // Text again.
            FocusValue = null;

            // Runs before OnBlur, so OnBlur handlers see the final formatted Value and Text.
            await SetFinalValueAsync();

            await OnBlur.InvokeAsync(e);
        }

        /// <summary>
        /// Sets the parameter directly and re-renders; a later parent render that passes HasError
        /// will overwrite this value.
        /// </summary>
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
        /// Cette méthode est utilisé quand le InputString est modifié avec la saisie clavier et la copie dans le presse papier
        /// A ce moment là le value du ChangeEventArgs ne correspond pas à la valeur formatter -> faire un final format pour que
        /// ce so.. soit bon
        /// 
        /// Si on fait InputAsync (ChangEvenArgs.Value) pour une saisie avec le clavier, le InputAsync (ChangEvenArgs.Value) et un
        /// SetValueAsync seront lancé, pareil pour le copier coller
        /// En faisant InputAsync -> SetValueAsync -> value change -> onchange -> SetValueAsync
        /// Il n'y a pas besoin de faire le BlurAsync qui fait le FinalSetValue
        /// 
        /// Dans le cas du copier coller, juste avec le SetValueAsync il faut faire le BlurAsync qui fait le FinalSetValue (InputMask)
        /// </summary>
        private async Task SetValueAsync(string value)
        {
            // The partial format used while typing; the final format is applied only on blur by
            // SetFinalValueAsync.
            string formattedValue = Format(value, TextFormat);
            // ValueChanged fires only on a real change, so typing that formats to the same string
            // raises no event.
            if (formattedValue != Value)
            {
                Value = formattedValue;
                await ValueChanged.InvokeAsync(Value);
            }
        }

        /// <summary>
        /// Méthode utilisée pour formater la valeur final vers la valeur de base quand la saisie n'est pas terminée
        /// en cliquant sur un autre champ
        /// </summary>
        private async Task SetFinalValueAsync()
        {
            string formattedValue = FinalFormat(Value, TextFormat);
            if (formattedValue != Value)
            {
                Value = formattedValue;
                await ValueChanged.InvokeAsync(Value);
            }

            // Called even when Value did not change, so Text, which can differ from Value while
            // typing, is brought back in line on blur.
            await SetTextAsync(formattedValue);
        }

        private async Task SetTextAsync(string value)
        {
            if(value != Text)
            {
                Text = value;
                await TextChanged.InvokeAsync(Text);
            }
        }

        /// <summary>
        /// FormGroup is always rendered; Visible = IsInFormGroup decides whether its label wrapper
        /// shows, and the field content is passed as ChildContent.
        /// </summary>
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
            // The order matters: when both IsReadOnly and IsDisabled are true, the read-only
            // branch wins.
            if (!IsReadOnly && !IsDisabled)
            {
                builder.OpenElement(6, "div");
                builder.OpenElement(7, "input");
                builder.AddAttribute(8, "onfocus", EventCallback.Factory.Create<FocusEventArgs>(this, FocusAsync));
                builder.AddAttribute(9, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, KeyDownAsync));
                builder.AddAttribute(10, "onkeyup", EventCallback.Factory.Create<KeyboardEventArgs>(this, KeyUpAsync));
                builder.AddAttribute(11, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, InputAsync));
                builder.AddAttribute(12, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, BlurAsync));
                // Applied to onkeypress with the flag set by the last keydown, which is what stops
                // Enter from acting inside the input.
                builder.AddEventPreventDefaultAttribute(13, "onkeypress", KeyPressPreventDefault);
                builder.AddAttribute(14, "placeholder", Placeholder);
                builder.AddAttribute(15, "type", ToInputType(TextFormat));
                builder.AddAttribute(16, "class", CssClass + " inputstring " + (HasError ? "error" : string.Empty) + " " + ToCssClass(TextFormat) + " " + (ShowRemaningChar ? "mb-0" : string.Empty));
                // With no MinLength or MaxLength, int.MinValue and int.MaxValue are written as the
                // attributes instead of omitting them.
                builder.AddAttribute(17, "minlength", MinLength ?? int.MinValue);
                builder.AddAttribute(18, "maxlength", MaxLength ?? int.MaxValue);
                builder.AddAttribute(19, "value", BindConverter.FormatValue(Text));
                // The onchange binder writes Text only; Value is changed by oninput through
                // SetValueAsync.
                builder.AddAttribute(20, "onchange", EventCallback.Factory.CreateBinder(this, value => Text = value, Text));
                builder.SetUpdatesAttributeName("value");
                builder.CloseElement();

                // The counter needs MaxLength; with ShowRemaningChar but no MaxLength nothing is
                // shown. It shows used/maximum, e.g. 12 / 200.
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
                builder.AddAttribute(28, "class", "inputstring readonly " + CssClass + " " + ToCssClass(TextFormat));
                builder.AddContent(29, Text);
                builder.CloseElement();
            }
            else if (IsDisabled)
            {
                builder.OpenElement(30, "div");
                builder.AddAttribute(31, "class", "inputstring disabled " + CssClass + " " + ToCssClass(TextFormat));
                // The disabled state shows an empty disabled input, not Text.
                builder.AddMarkupContent(32, "<input type=\"text\" disabled>");
                builder.CloseElement();
            }
        }
    }
}
