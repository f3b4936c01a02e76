/*
 * Renders the page where a user sets a password, reached through a link carrying a GUID token.
 * Initialization builds a request DTO that holds the route token and starts with an empty e-mail
 * and password. The three InputString fields write into that DTO and into a separate confirmation
 * string, and each captures a reference to its component for validation. Clicking Valider or
 * pressing Enter runs a check pass that registers rules against those references, then a save pass
 * that calls the authentication service. On success, SetPasswordIs switches the layout to a
 * confirmation view; on failure, a notification shows the service's message.
 */
using GaldeZa.Enums;
using GaldeZa.Services;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;

using WelbeNix.Common.Dto.Authentication;
using WelbeNix.Web.Components.Layout;
using WelbeNix.Web.Components.Shared.ContentLoading;
using WelbeNix.Web.Components.Shared.InputString;
using WelbeNix.Web.Services.Authentication;

namespace WelbeNix.Web.Pages.Authentication
{
    /// <summary>
    /// The :guid constraint means only URLs whose token segment parses as a GUID match this page,
    /// so the bound parameter below is always a valid Guid.
    /// </summary>
    [Route("/authentication/setpassword/{UtilisateurSetPasswordToken:guid}/")]
    public class AuthenticationSetPassword : ComponentBase
    {
        [Inject]
        private IJavascriptService JavascriptService { get; set; } = default!;

        [Inject]
        private IValidationService ValidationService { get; set; } = default!;

        [Inject]
        private IAuthenticationService AuthenticationService { get; set; } = default!;

        /// <summary>
        /// Filled from the route segment of the same name before initialization, so
        /// OnInitializedAsync can copy it into the DTO.
        /// </summary>
        [Parameter]
        public Guid UtilisateurSetPasswordToken { get; set; }

        /// <summary>
        /// Stays null until OnInitializedAsync assigns it; the layout content shows a loading
        /// placeholder while it is null.
        /// </summary>
        protected AuthenticationSetPasswordDto? AuthenticationSetPasswordDto { get; set; }

        protected InputString? UtilisateurMailInputString { get; set; }
        /// <summary>
        /// Held outside the DTO, so only the e-mail, password and token travel to the service; it
        /// is used only for the equality check.
        /// </summary>
        protected string UtilisateurPasswordConfirm { get; set; } = string.Empty;
        /// <summary>
        /// These references are set by reference capture during rendering, so they are null until
        /// the form has rendered once.
        /// </summary>
        protected InputString? UtilisateurPasswordInputString { get; set; }
        protected InputString? UtilisateurPasswordConfirmInputString { get; set; }
        /// <summary>
        /// Selects which view BuildLayoutContent renders: false for the form, true for the
        /// confirmation after a successful save.
        /// </summary>
        protected bool SetPasswordIs { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Assigned before the first await, so the first render already sees a non-null DTO and
            // the form's ValueChanged callbacks always have a target.
            AuthenticationSetPasswordDto = new AuthenticationSetPasswordDto
            {
                UtilisateurSetPasswordToken = UtilisateurSetPasswordToken,
                UtilisateurMail = string.Empty,
                UtilisateurPassword = string.Empty
            };

            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Shared handler for the Valider click and for Enter in any input; it discards
        /// SubmitAsync's result because the page reacts through SetPasswordIs or a notification
        /// instead.
        /// </summary>
        protected async Task ValidateAsync()
        {
            await SubmitAsync();
        }

        /// <summary>
        /// Short-circuits: SaveAsync is reached only if every validation check passes, so the
        /// service is never called with input that failed the rules.
        /// </summary>
        protected async Task<bool> SubmitAsync()
        {
            if (!await CheckAsync())
            {
                return false;
            }

            if (!await SaveAsync())
            {
                return false;
            }

            return true;
        }

        private async Task<bool> CheckAsync()
        {
            if (!await CheckSetPasswordAsync())
            {
                return false;
            }

            return true;
        }
        private async Task<bool> SaveAsync()
        {
            if (!await SetPasswordAsync())
            {
                return false;
            }

            return true;
        }

        private async Task<bool> CheckSetPasswordAsync()
        {
            // Clears rules left from an earlier attempt; without this, each click would add
            // another copy of every rule to the shared service.
            ValidationService.Rules.Clear();

            ValidationService.AddRule(ValidationInputStringRule.TestEnum.Email, UtilisateurMailInputString);

            ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty, UtilisateurPasswordInputString);

            ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty, UtilisateurPasswordConfirmInputString);

            // Ordinal comparison is case- and culture-sensitive at the character level, so
            // "Secret1!" and "secret1!" count as different and add the mismatch rule.
            if (!AuthenticationSetPasswordDto!.UtilisateurPassword.Equals(UtilisateurPasswordConfirm, StringComparison.Ordinal))
            {
                // This rule is added already failed (customTestResult false) only when the two values
                // differ, so CheckAsync reports the message alongside any field rules.
                ValidationService.AddRule($"Les mots de passe saisis ne correspondent pas", false);
            }

            // The overall result comes from the validation service's evaluation of every rule
            // registered above.
            return await ValidationService.CheckAsync();
        }

        private async Task<bool> SetPasswordAsync()
        {
            // The DTO is non-null here because SubmitAsync runs only from handlers on a rendered
            // form, which requires the DTO.
            var x = await AuthenticationService.SetPasswordAsync(AuthenticationSetPasswordDto!);

            if (x.IsOk)
            {
                // Because the callback was created with this component as receiver, Blazor
                // re-renders after the handler completes and the layout switches to the
                // confirmation view.
                SetPasswordIs = true;
                return true;
            }

            // Failure keeps SetPasswordIs false, so the form stays on screen with the values
            // already typed.
            await JavascriptService.ShowNotificationAsync(
                message: x.Message,
                title: $"Erreur",
                icon: NotificationIconEnum.Error,
                color: NotificationColorEnum.OrangeLight
            );

            return false;
        }

        /// <summary>
        /// Blazor uses the constant sequence numbers passed to the builder to match nodes between
        /// renders when diffing, so each call site needs a fixed number that does not change from
        /// one render to the next.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.AddMarkupContent(2, "Définir un mot de passe");
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\r\n\r\n");

            builder.OpenComponent<AnonymousLayout>(4);
            // Passing the method as a RenderFragment means the layout calls it on each render, and
            // it reads the current DTO and SetPasswordIs state each time.
            builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildLayoutContent);
            builder.CloseComponent();
        }

        private void BuildLayoutContent(RenderTreeBuilder builder)
        {
            if (AuthenticationSetPasswordDto is null)
            {
                // Sequence numbers 99 and 100 sit beyond those used by both views, so this branch
                // does not reuse a number from the form or the confirmation markup.
                builder.OpenComponent<ContentLoading>(99);
                builder.AddComponentParameter(100, "CssClass", "grey");
                builder.CloseComponent();
                return;
            }

            if (!SetPasswordIs)
            {
                BuildSetPasswordForm(builder);
            }
            else
            {
                BuildSetPasswordDone(builder);
            }
        }

        private void BuildSetPasswordForm(RenderTreeBuilder builder)
        {
            builder.OpenElement(6, "section");
            builder.AddAttribute(7, "class", "row margin-none anonymous");

            builder.OpenElement(8, "article");
            builder.AddAttribute(9, "class", "col-4");

            builder.OpenComponent<TopHeaderAnonymous>(10);
            builder.CloseComponent();
            builder.AddMarkupContent(11, "\r\n\r\n                    ");

            builder.OpenElement(12, "section");
            builder.AddAttribute(13, "class", "row justify-center align-center h-100");

            builder.OpenElement(14, "article");
            builder.AddAttribute(15, "class", "col-8 mr-10");
            builder.AddMarkupContent(16, "<h1 class=\"mb-10\">Définition de votre mot de passe</h1>\r\n\r\n                            ");
            builder.AddMarkupContent(17, "<div class=\"mb-10\">\r\n                                Veuillez renseigner votre mot de passe.\r\n                            </div>\r\n\r\n                            ");

            builder.OpenComponent<InputString>(18);
            builder.AddComponentParameter(19, "LabelText", "E-mail");
            builder.AddComponentParameter(20, "Placeholder", "E-mail");
            builder.AddComponentParameter(21, "IsInFormGroup", false);
            builder.AddComponentParameter(22, "CssClass", "mb-10");
            builder.AddComponentParameter(23, "IsRequired", true);
            builder.AddComponentParameter(24, "MaxLength", (int?)100);
            builder.AddComponentParameter(25, "TextFormat", InputTextFormatEnum.Email);
            // Pressing Enter in this field submits the whole form, the same as clicking Valider.
            builder.AddComponentParameter(26, "OnEnterKeyPress", EventCallback.Factory.Create<KeyboardEventArgs>(this, ValidateAsync));
            builder.AddComponentParameter(27, "Value", AuthenticationSetPasswordDto!.UtilisateurMail);
            // Two-way binding by hand: Value pushes the DTO field into the input, and ValueChanged
            // writes the typed text back into the DTO.
            builder.AddComponentParameter(28, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) =>
            {
                AuthenticationSetPasswordDto!.UtilisateurMail = value;
            }));
            // Stores the rendered component so CheckSetPasswordAsync can attach validation rules
            // to this exact input.
            builder.AddComponentReferenceCapture(29, reference => UtilisateurMailInputString = (InputString)reference);
            builder.CloseComponent();
            builder.AddMarkupContent(30, "\r\n\r\n                            ");

            builder.OpenComponent<InputString>(31);
            builder.AddComponentParameter(32, "LabelText", "Mot de passe");
            builder.AddComponentParameter(33, "Placeholder", "Mot de passe");
            builder.AddComponentParameter(34, "IsInFormGroup", false);
            builder.AddComponentParameter(35, "CssClass", "mb-10");
            builder.AddComponentParameter(36, "IsRequired", true);
            builder.AddComponentParameter(37, "MaxLength", (int?)255);
            builder.AddComponentParameter(38, "TextFormat", InputTextFormatEnum.Password);
            builder.AddComponentParameter(39, "OnEnterKeyPress", EventCallback.Factory.Create<KeyboardEventArgs>(this, ValidateAsync));
            builder.AddComponentParameter(40, "Value", AuthenticationSetPasswordDto!.UtilisateurPassword);
            builder.AddComponentParameter(41, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) =>
            {
                AuthenticationSetPasswordDto!.UtilisateurPassword = value;
            }));
            builder.AddComponentReferenceCapture(42, reference => UtilisateurPasswordInputString = (InputString)reference);
            builder.CloseComponent();
            builder.AddMarkupContent(43, "\r\n\r\n                            ");

            builder.OpenComponent<InputString>(44);
            builder.AddComponentParameter(45, "LabelText", "Confirmez le mot de passe");
            builder.AddComponentParameter(46, "Placeholder", "Confirmez le mot de passe");
            builder.AddComponentParameter(47, "IsInFormGroup", false);
            builder.AddComponentParameter(48, "CssClass", "mb-10");
            builder.AddComponentParameter(49, "IsRequired", true);
            builder.AddComponentParameter(50, "MaxLength", (int?)255);
            builder.AddComponentParameter(51, "TextFormat", InputTextFormatEnum.Password);
            builder.AddComponentParameter(52, "OnEnterKeyPress", EventCallback.Factory.Create<KeyboardEventArgs>(this, ValidateAsync));
            // Bound to the page property rather than the DTO, so the confirmation never reaches
            // the request object.
            builder.AddComponentParameter(53, "Value", UtilisateurPasswordConfirm);
            builder.AddComponentParameter(54, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) =>
            {
                UtilisateurPasswordConfirm = value;
            }));
            builder.AddComponentReferenceCapture(55, reference => UtilisateurPasswordConfirmInputString = (InputString)reference);
            builder.CloseComponent();
            builder.AddMarkupContent(56, "\r\n\r\n                            ");

            builder.OpenElement(57, "div");
            builder.AddAttribute(58, "class", "form-group ");
            builder.AddMarkupContent(59, "<label></label>");

            // Added with AddContent rather than AddMarkupContent, so the characters are encoded as
            // text and are not parsed as HTML.
            string spec = "#!-*@$.,";

            builder.OpenElement(60, "div");
            builder.AddAttribute(61, "class", "note");
            builder.AddMarkupContent(62, "Exigence de sécurité : longueur minimum de 8 caractères, une majuscule, une minuscule, un chiffre et un caractère spécial (");
            builder.AddContent(63, spec);
            builder.AddContent(64, ").");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(65, "\r\n\r\n                            ");

            builder.OpenElement(66, "aside");
            builder.AddAttribute(67, "class", "row margin-none justify-between");

            builder.OpenElement(68, "a");
            // An anchor with an onclick callback rather than a form submit button, so no browser
            // form post happens; validation runs only through ValidateAsync.
            builder.AddAttribute(69, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateAsync));
            builder.AddAttribute(70, "class", "btn mr-0 bg-blue-light mr-10");
            builder.AddContent(71, "Valider");
            builder.CloseElement();
            builder.AddMarkupContent(72, "\r\n                                ");

            builder.OpenComponent<NavLink>(73);
            builder.AddComponentParameter(74, "href", "/");
            builder.AddComponentParameter(75, "class", "btn mr-0 bg-grey");
            builder.AddAttribute(76, "ChildContent", (RenderFragment)(linkBuilder =>
            {
                linkBuilder.AddContent(77, "Retour");
            }));
            builder.CloseComponent();

            // These four calls close, in order, the aside, the inner col-8 article, the inner
            // section and the col-4 article, which leaves the outer section open for the cover
            // article.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(78, "\r\n                <article class=\"col-8 m-0 cover\"></article>");
            // Closes the outer section opened at the start of the method, after the decorative
            // cover column has been added as its second child.
            builder.CloseElement();
        }

        /// <summary>
        /// Mirrors the form's layout with its own sequence numbers, 79 to 98, so the switch between
        /// views is diffed as different content.
        /// </summary>
        private void BuildSetPasswordDone(RenderTreeBuilder builder)
        {
            builder.OpenElement(79, "section");
            builder.AddAttribute(80, "class", "row margin-none anonymous");

            builder.OpenElement(81, "article");
            builder.AddAttribute(82, "class", "col-4");

            builder.OpenComponent<TopHeader>(83);
            builder.CloseComponent();
            builder.AddMarkupContent(84, "\r\n\r\n                    ");

            builder.OpenElement(85, "section");
            builder.AddAttribute(86, "class", "row justify-center align-center h-100");

            builder.OpenElement(87, "article");
            builder.AddAttribute(88, "class", "col-8 mr-10");
            builder.AddMarkupContent(89, "<h1 class=\"mb-10\">Votre mot de passe a été enregistré</h1>\r\n\r\n                            ");
            builder.AddMarkupContent(90, "<p>Vous pouvez vous connecter à votre espace en cliquant sur le lien ci-dessous.</p>\r\n\r\n                            ");

            builder.OpenElement(91, "aside");
            builder.AddAttribute(92, "class", "row margin-none justify-center");

            // Sends the user to the site root, where they can sign in with the new password.
            builder.OpenComponent<NavLink>(93);
            builder.AddComponentParameter(94, "href", "/");
            builder.AddComponentParameter(95, "class", "btn bg-blue-light txt-center w-100 mr-0");
            builder.AddAttribute(96, "ChildContent", (RenderFragment)(linkBuilder =>
            {
                linkBuilder.AddContent(97, "Se connecter");
            }));
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(98, "\r\n                <article class=\"col-8 m-0 cover\"></article>");
            // Closes the outer section, matching the structure of the form view.
            builder.CloseElement();
        }
    }
}
