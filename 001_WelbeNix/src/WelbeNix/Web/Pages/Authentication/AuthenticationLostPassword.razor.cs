/*
 * Lost-password page: the user enters an e-mail and asks for a reset link. Pressing Enter in the
 * input and clicking "Valider" both go through ValidateAsync, then SubmitAsync, which runs the
 * check step and, only if it passes, the send step. The check resets the validation service's
 * rules to a single e-mail rule bound to the InputString captured during rendering, so validation
 * depends on the page having rendered once. The send step calls the authentication service with
 * the bound e-mail and shows a green notification on success (also clearing the field) or the
 * service's message on failure. UtilisateurMail is shared by the two-way binding and the send
 * call.
 */
using System.Threading.Tasks;
using GaldeZa.Enums;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using WelbeNix.Web.Components.Layout;
using WelbeNix.Web.Components.Shared.InputString;
using WelbeNix.Web.Services.Authentication;

namespace WelbeNix.Web.Pages.Authentication
{
    [Route("/authentication/lostpassword/")]
    public class AuthenticationLostPassword : ComponentBase
    {
        #region INJECTS

        [Inject]
        private IJavascriptService JavascriptService { get; set; }

        [Inject]
        private IValidationService ValidationService { get; set; }

        [Inject]
        private IAuthenticationService AuthenticationService { get; set; }

        #endregion REQUESTED SERVICE

        /// <summary>
        /// Starts empty rather than null, so the bound input always receives a string.
        /// </summary>
        protected string UtilisateurMail { get; set; } = string.Empty;
        /// <summary>
        /// Filled by the reference capture in BuildRenderTree; it stays null until the first render
        /// has happened.
        /// </summary>
        protected InputString UtilisateurMailInputString { get; set; }

        /// <summary>
        /// Wrapper for the event callbacks; SubmitAsync's boolean result is deliberately discarded
        /// here.
        /// </summary>
        protected async Task ValidateAsync()
        {
            await SubmitAsync();
        }

        /// <summary>
        /// Short-circuits: if validation fails, no reset request is sent.
        /// </summary>
        protected async Task<bool> SubmitAsync()
        {
            if (!await CheckAsync()) return false;
            if (!await SaveAsync()) return false;

            return true;
        }

        private async Task<bool> CheckAsync()
        {
            if (!await CheckLostPasswordAsync()) return false;
            
            return true;
        }

        private async Task<bool> SaveAsync()
        {
            if (!await SendResetPasswordLinkAsync()) return false;

            return true;
        }

        private async Task<bool> CheckLostPasswordAsync()
        {
            #region RULES

            // Clears rules left in the service's collection from an earlier call, so only the
            // e-mail rule added below is checked on this submit.
            ValidationService.Rules.Clear();
            ValidationService.AddRule(ValidationInputStringRule.TestEnum.Email, UtilisateurMailInputString);

            #endregion RULES

            if (!await ValidationService.CheckAsync()) return false;

            return true;
        }

        private async Task<bool> SendResetPasswordLinkAsync()
        {
            // The result exposes IsOk and Message; only IsOk decides which branch runs.
            var x = await AuthenticationService.SendResetPasswordLinkAsync(UtilisateurMail);
            if (x.IsOk)
            {
                // Emptying UtilisateurMail clears the input on the next render, because its Value
                // is bound to this property.
                await JavascriptService.ShowNotificationAsync("Si votre e-mail est valide, vous allez recevoir un e-mail pour redéfinir votre mot de passe.", "Mot de passe oublié",NotificationIconEnum.Check, NotificationColorEnum.Green);
                UtilisateurMail = string.Empty;
                return true;
            }

            // On failure the e-mail is kept, so the user can correct it and submit again.
            await JavascriptService.ShowNotificationAsync(x.Message, "Erreur",NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            return false;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // PageTitle sets the browser tab title; it is rendered outside the layout component.
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddMarkupContent(2, "Mot de passe oublié")));
            builder.CloseComponent();

            builder.OpenComponent<AnonymousLayout>(4);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(6, "section");
                content.AddAttribute(7, "class", "row margin-none anonymous");

                content.OpenElement(8, "article");
                content.AddAttribute(9, "class", "col-4");

                content.OpenComponent<TopHeaderAnonymous>(10);
                content.CloseComponent();

                content.OpenElement(12, "section");
                content.AddAttribute(13, "class", "row justify-center align-center h-100");

                content.OpenElement(14, "article");
                content.AddAttribute(15, "class", "col-8 mr-10");
                content.AddMarkupContent(16, "<h1 class=\"mb-10\">Mot de passe oublié</h1>");
                content.AddMarkupContent(17, "<div class=\"mb-10\">Afin de démarrer le processus de réinitialisation de votre mot de passe, veuillez saisir votre adresse e-mail ci-dessous.</div>");

                content.OpenComponent<InputString>(18);
                content.AddAttribute(19, "LabelText", "E-mail");
                content.AddAttribute(20, "Placeholder", "E-mail");
                content.AddAttribute(21, "IsInFormGroup", false);
                content.AddAttribute(22, "CssClass", "inputstring-mb-30");
                content.AddAttribute(23, "IsRequired", true);
                content.AddAttribute(24, "TextFormat", InputTextFormatEnum.Email);
                // Enter in the field triggers the same path as the "Valider" button.
                content.AddAttribute(25, "OnEnterKeyPress", EventCallback.Factory.Create<KeyboardEventArgs>(this, ValidateAsync));
                content.AddAttribute(26, "Value", UtilisateurMail);
                // Together with Value, this forms the two-way binding: each change from the input
                // is written back to UtilisateurMail.
                content.AddAttribute(27, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { UtilisateurMail = value; }));
                // Captures the component instance so the validation rule can target this exact
                // input.
                content.AddComponentReferenceCapture(28, reference => UtilisateurMailInputString = (InputString)reference);
                content.CloseComponent();

                content.OpenElement(30, "aside");
                content.AddAttribute(31, "class", "row margin-none justify-between");

                content.OpenElement(32, "a");
                content.AddAttribute(33, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateAsync));
                content.AddAttribute(34, "class", "btn bg-blue-light txt-center");
                content.AddContent(35, "Valider");
                content.CloseElement(); // a

                // NavLink routes back to "/" on the client, without the forced reload used on the
                // logout page.
                content.OpenComponent<NavLink>(37);
                content.AddAttribute(38, "href", "/");
                content.AddAttribute(39, "class", "btn mr-0 bg-grey");
                content.AddAttribute(40, "ChildContent", (RenderFragment)(link => link.AddContent(41, "Retour")));
                content.CloseComponent();

                content.CloseElement(); // aside
                content.CloseElement(); // article col-8
                content.CloseElement(); // section
                content.CloseElement(); // article col-4

                // The empty cover article sits beside the col-4 column inside the outer anonymous
                // section.
                content.AddMarkupContent(42, "<article class=\"col-8 m-0 cover\"></article>");
                content.CloseElement(); // section anonymous
            }));
            builder.CloseComponent();
        }
    }
}
