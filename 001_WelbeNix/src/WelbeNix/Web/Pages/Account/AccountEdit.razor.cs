/*
 * Renders a page where a signed-in user can view their account details and change their password.
 * OnInitializedAsync first makes sure a session exists, either from the cascading value or from
 * auto sign-in, and otherwise sends the user to logout. It then builds the page header and loads
 * the edit DTO for the route's UtilisateurUid. While that DTO is null the page shows a loading
 * placeholder; once it is set, three cards show it. The Valider button runs ValidateAsync, which
 * chains the validation checks and then the service save, and shows a notification only when both
 * succeed.
 */
using GaldeZa.Enums;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Utilisateur;

namespace WelbeNix.Web.Pages.Account
{
    /// <summary>
    /// The guid constraint means a URL whose last segment does not parse as a Guid does not match
    /// this page at all.
    /// </summary>
    [Route("/compte/edit/{UtilisateurUid:guid}")]
    public class AccountEdit : ComponentBase
    {

        #region Fields, Constructors

        #endregion
        #region Properties

        /// <summary>
        /// Bound from the route, then overwritten with the UtilisateurUid from the service result
        /// after every successful load or save.
        /// </summary>
        [Parameter]
        public Guid UtilisateurUid { get; set; } = Guid.Empty;

        #endregion
        #region Parameters

        #region Services

        [Inject]
        private IJavascriptService JavascriptService { get; set; } = null!;
        [Inject]
        private NavigationManager NavigationManager { get; set; } = null!;
        [Inject]
        IValidationService ValidationService { get; set; } = null!;
        [Inject]
        private IUtilisateurAccountService UtilisateurAccountService { get; set; } = null!;
        [Inject]
        private Services.Authentication.IAuthenticationService AuthenticationService { get; set; } = null!;

        #endregion

        #region Cascadings

        /// <summary>
        /// Null when the enclosing layout cascades no session; OnInitializedAsync then fills it
        /// through auto sign-in.
        /// </summary>
        [CascadingParameter(Name = "CurrentUtilisateurSessionDto")]
        protected UtilisateurSessionDto? CurrentUtilisateurSessionDto { get; set; } = null!;
        /// <summary>
        /// Invoked after a successful auto sign-in so the component that owns the cascaded session
        /// can take up the new value.
        /// </summary>
        [CascadingParameter(Name = "OnUtilisateurSessionChanged")]
        public EventCallback<UtilisateurSessionDto> OnUtilisateurSessionChanged { get; set; }

        #endregion

        #region Variables

        /// <summary>
        /// Stays null until OnInitializedAsync sets it; while null, the render skips both the page
        /// title and the header holding the Valider button.
        /// </summary>
        protected PageHeaderContent? PageHeaderContent { get; set; }

        #endregion
        #region Bindings

        /// <summary>
        /// Null means not yet loaded or the load failed; the render shows ContentLoading instead of
        /// the cards, and the password inputs write straight into this object.
        /// </summary>
        protected UtilisateurAccountEditDto? UtilisateurAccountEditDto { get; set; }

        #endregion

        #region Components

        /// <summary>
        /// Set by the reference capture in AddPasswordInput when the password card renders;
        /// CheckUtilisateurAccountAsync passes these instances to the ValueNotEmpty rules.
        /// </summary>
        protected Components.Shared.InputString.InputString UtilisateurOldPasswordInputString { get; set; } = null!;
        protected Components.Shared.InputString.InputString UtilisateurNewPasswordInputString { get; set; } = null!;
        protected Components.Shared.InputString.InputString UtilisateurNewPasswordConfirmInputString { get; set; } = null!;

        #endregion

        #endregion
        #region Event

        protected override async Task OnInitializedAsync()
        {
            // Auto sign-in is tried only when no session was cascaded; a cascaded session is used
            // as it is.
            if (CurrentUtilisateurSessionDto == null)
            {
                CurrentUtilisateurSessionDto = await AuthenticationService.AutoSigningAsync();
                if (CurrentUtilisateurSessionDto != null)
                {
                    await OnUtilisateurSessionChanged.InvokeAsync(CurrentUtilisateurSessionDto);
                }
                else
                {
                    // The early return skips the header and the DTO load, so until navigation
                    // completes the page renders only the loading placeholder.
                    NavigationManager.NavigateTo($"authentication/logout/", false, false);
                    return;
                }
            }

            PageHeaderContent = new PageHeaderContent
            {
                PageTitle = "Mon compte",
                BackUrl = $"home/",
                BreadCrumbs = new()
                {
                    new PageHeaderBreadCrumb("Accueil", "home/"),
                }
            };


            // The account data is loaded before the base call, so the first render that follows
            // initialization already has the DTO or has shown the load error.
            await ShowAsync();
            await base.OnInitializedAsync();
        }

        #endregion
        #region Methods

        #region Main

        protected async Task ShowAsync()
        {
            await ShowUtilisateurAccountAsync();
        }

        #region Validate

        /// <summary>
        /// Runs from the Valider button; on failure the message has already come from the
        /// validation service or from the save error notification, so only success is reported
        /// here.
        /// </summary>
        protected async Task ValidateAsync()
        {
            if (!await SubmitAsync())
            {
                return;
            }
            await JavascriptService.ShowNotificationAsync("Votre compte à bien été enregistré.", "Modification de compte", NotificationIconEnum.Check, NotificationColorEnum.Green);
        }
        /// <summary>
        /// Short-circuits: the save is never attempted when the checks fail, and false is returned
        /// either way so the caller skips the success notification.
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

        #endregion

        private async Task<bool> CheckAsync()
        {
            if (!await CheckUtilisateurAccountAsync())
            {
                return false;
            }
            return true;
        }
        private async Task<bool> SaveAsync()
        {
            if (!await SaveUtilisateurAccountAsync())
            {
                return false;
            }
            return true;
        }

        #endregion
        #region UtilisateurAccount

        private async Task ShowUtilisateurAccountAsync()
        {
            // Loads the editable account by the route's UtilisateurUid.
            GenericContentResult<UtilisateurAccountEditDto> utilisateurAccountEditDtoResult = await UtilisateurAccountService.GetEditDtoAsync(UtilisateurUid);
            if (!utilisateurAccountEditDtoResult.IsOk)
            {
                await JavascriptService.ShowNotificationAsync(utilisateurAccountEditDtoResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                // Clearing the DTO keeps the loading placeholder on screen and makes a later
                // validation take the initialization-error branch.
                UtilisateurAccountEditDto = null;
                return;
            }
            UtilisateurUid = utilisateurAccountEditDtoResult.Content.UtilisateurUid;
            UtilisateurAccountEditDto = utilisateurAccountEditDtoResult.Content;
        }
        private async Task<bool> CheckUtilisateurAccountAsync()
        {
            // The service's rule list is shared across clicks, so it is cleared first; otherwise
            // rules from an earlier attempt would be checked again with the new ones.
            ValidationService.Rules.Clear();
            if (UtilisateurAccountEditDto == null)
            {
                // With no DTO there is nothing to test, so a single rule carrying the error
                // message and a false value is the only rule checked.
                ValidationService.AddRule("Une erreur d'initialisation s'est produite.", false);
                return await ValidationService.CheckAsync();
            }
            ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty, UtilisateurOldPasswordInputString);
            ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty, UtilisateurNewPasswordInputString);
            ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty, UtilisateurNewPasswordConfirmInputString);
            
            // Ordinal comparison is case-sensitive, so "Abc1" followed by "abc1" counts as a
            // different password. Two empty fields compare equal, so this message is added next to
            // the empty-field rules.
            if (UtilisateurAccountEditDto.UtilisateurNewPassword.Equals(UtilisateurAccountEditDto.UtilisateurOldPassword, StringComparison.Ordinal))
            {
                ValidationService.AddRule("Le nouveau mot de passe doit être différent de l'ancien", false);
            }
            // Ordinal as well, so a confirmation that differs only in letter case is reported as
            // not matching.
            if (!UtilisateurAccountEditDto.UtilisateurNewPassword.Equals(UtilisateurAccountEditDto.UtilisateurNewPasswordConfirm, StringComparison.Ordinal))
            {
                ValidationService.AddRule("Les mots de passe saisis ne correspondent pas", false);
            }
            
            // All rules added above are evaluated together, so several problems can be reported
            // from one click.
            return await ValidationService.CheckAsync();
        }
        private async Task<bool> SaveUtilisateurAccountAsync()
        {
            // Reached only after CheckAsync returned true; on the null-DTO path
            // CheckUtilisateurAccountAsync adds a rule with a false value.
            GenericContentResult<UtilisateurAccountEditDto> utilisateurAccountEditDtoResult = await UtilisateurAccountService.SaveEditDtoAsync(UtilisateurAccountEditDto!);
            if (!utilisateurAccountEditDtoResult.IsOk)
            {
                await JavascriptService.ShowNotificationAsync(utilisateurAccountEditDtoResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                return false;
            }
            // The DTO is replaced with the service's returned content, so the form then shows
            // whatever password values that content carries.
            UtilisateurUid = utilisateurAccountEditDtoResult.Content.UtilisateurUid;
            UtilisateurAccountEditDto = utilisateurAccountEditDtoResult.Content;
            return true;
        }

        #endregion

        #endregion
        #region Rendering

        /// <summary>
        /// The sequence numbers are fixed for each call site so the renderer can match frames
        /// between renders; they must not come from loops or counters.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Components.Layout.PortailLayout>(0);
            // Everything on the page is passed as PortailLayout's ChildContent, so the layout
            // wraps the header, the cards and the placeholder.
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(layoutBuilder =>
            {
                if (PageHeaderContent != null)
                {
                    layoutBuilder.OpenComponent<PageTitle>(2);
                    layoutBuilder.AddAttribute(3, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(4, PageHeaderContent.PageTitle)));
                    layoutBuilder.CloseComponent();

                    layoutBuilder.OpenComponent<Components.Layout.PageHeader>(5);
                    layoutBuilder.AddComponentParameter(6, "Content", PageHeaderContent);
                    layoutBuilder.AddAttribute(7, "ChildContent", (RenderFragment)(headerBuilder =>
                    {
                        headerBuilder.OpenElement(8, "div");
                        headerBuilder.AddAttribute(9, "class", "col");
                        headerBuilder.OpenElement(10, "div");
                        headerBuilder.AddAttribute(11, "class", "row justify-right");
                        headerBuilder.OpenComponent<NavLink>(12);
                        // Creating the callback with this as receiver makes the component
                        // re-render after ValidateAsync completes, so DTO values replaced by a
                        // save show up.
                        headerBuilder.AddComponentParameter(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateAsync));
                        headerBuilder.AddComponentParameter(14, "class", "btn bg-orange-light ico-tick-white");
                        headerBuilder.AddAttribute(15, "ChildContent", (RenderFragment)(linkBuilder => linkBuilder.AddContent(16, "Valider")));
                        headerBuilder.CloseComponent();
                        headerBuilder.CloseElement();
                        headerBuilder.CloseElement();
                    }));
                    layoutBuilder.CloseComponent();
                }

                // The cards render only once the DTO is loaded, which is what lets the card
                // builders use the null-forgiving operator.
                if (UtilisateurAccountEditDto != null)
                {
                    layoutBuilder.OpenElement(17, "div");
                    layoutBuilder.AddAttribute(18, "class", "row form-account");

                    layoutBuilder.OpenComponent<Components.Shared.CollapseCard.CollapseCard>(19);
                    layoutBuilder.AddComponentParameter(20, "Title", "Informations personnelles");
                    layoutBuilder.AddComponentParameter(21, "CssClass", "col-5 mb-10");
                    // The method group is cast to RenderFragment; CollapseCard calls it with its
                    // own builder whenever it renders its body.
                    layoutBuilder.AddAttribute(22, "ChildContent", (RenderFragment)BuildPersonalInformationContent);
                    layoutBuilder.CloseComponent();

                    layoutBuilder.OpenComponent<Components.Shared.CollapseCard.CollapseCard>(23);
                    layoutBuilder.AddComponentParameter(24, "Title", "Paramètres du compte");
                    layoutBuilder.AddComponentParameter(25, "CssClass", "col-3 mb-10");
                    layoutBuilder.AddAttribute(26, "ChildContent", (RenderFragment)BuildAccountSettingsContent);
                    layoutBuilder.CloseComponent();

                    layoutBuilder.OpenComponent<Components.Shared.CollapseCard.CollapseCard>(27);
                    layoutBuilder.AddComponentParameter(28, "Title", "Modifier le mot de passe");
                    layoutBuilder.AddComponentParameter(29, "CssClass", "col-4");
                    layoutBuilder.AddAttribute(30, "ChildContent", (RenderFragment)BuildPasswordContent);
                    layoutBuilder.CloseComponent();

                    layoutBuilder.CloseElement();
                }
                else
                {
                    // Shown both while loading and after a failed load, because the DTO stays null
                    // in both cases.
                    layoutBuilder.OpenComponent<Components.Shared.ContentLoading.ContentLoading>(31);
                    layoutBuilder.AddComponentParameter(32, "CssClass", "grey");
                    layoutBuilder.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }

        private void BuildPersonalInformationContent(RenderTreeBuilder builder)
        {
            // Safe to dereference only because BuildRenderTree calls this fragment inside the
            // non-null DTO branch.
            UtilisateurAccountEditDto dto = UtilisateurAccountEditDto!;

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row margin-none col-6-child-pr-0");
            AddReadOnlyField(builder, 2, "col-12", "Matricule", dto.UtilisateurMatriculeCode);
            AddReadOnlyField(builder, 3, "col-6", "Nom", dto.UtilisateurNom);
            AddReadOnlyField(builder, 4, "col-6", "Prénom", dto.UtilisateurPrenom);
            AddReadOnlyField(builder, 5, "col-6", "Fonction", dto.UtilisateurFonction);
            AddReadOnlyField(builder, 6, "col-6", "E-mail", dto.UtilisateurMail, "inputstring txt-mail ico-letter-black readonly");
            builder.CloseElement();

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "row margin-none ");
            AddReadOnlyField(builder, 9, "col-6", "Date d'entrée", DateExtension.FormatDate(dto.UtilisateurDebutDate), "inputdatepicker readonly");
            // hideValueWhenEmpty is true for the phone, so an empty number shows only the label,
            // while other empty fields still render an empty value box.
            AddReadOnlyField(builder, 10, "col-6", "Téléphone", dto.UtilisateurTel, "inputstring txt-phonenumber ico-phone-black readonly", true);
            AddReadOnlyField(builder, 11, "col-6", "Société", dto.SocieteNomComplet);
            AddReadOnlyField(builder, 12, "col-6", "Agence", dto.SocieteAgenceNomComplet);
            AddReadOnlyField(builder, 13, "col-6", "Département", dto.DepartementNom);
            builder.CloseElement();
        }

        private void BuildAccountSettingsContent(RenderTreeBuilder builder)
        {
            UtilisateurAccountEditDto dto = UtilisateurAccountEditDto!;

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row margin-none");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-12");
            AddReadOnlyGroup(builder, 4, "Statut", dto.StatutUtilisateurNom);
            AddReadOnlyGroup(builder, 5, "Profil", dto.ProfilUtilisateurNom);
            // The manager row is omitted entirely when the name is null or empty, not shown with a
            // blank value.
            if (!string.IsNullOrEmpty(dto.UtilisateurUtilisateurManagerNomComplet))
            {
                AddReadOnlyGroup(builder, 6, "Manager associé", dto.UtilisateurUtilisateurManagerNomComplet);
            }
            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildPasswordContent(RenderTreeBuilder builder)
        {
            UtilisateurAccountEditDto dto = UtilisateurAccountEditDto!;
            // Appended to the requirement note below.
            string specialCharacters = "#!-*@$.,";

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row margin-none");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-12");

            // The setter writes into the current UtilisateurAccountEditDto property rather than
            // the captured local, so after a save has replaced the DTO, typing goes into the new
            // object.
            AddPasswordInput(builder, 4, "Ancien mot de passe", "Saisir l'ancien mot de passe", dto.UtilisateurOldPassword,
                value => UtilisateurAccountEditDto!.UtilisateurOldPassword = value,
                component => UtilisateurOldPasswordInputString = component);
            AddPasswordInput(builder, 5, "Nouveau mot de passe", "Saisir le nouveau mot de passe", dto.UtilisateurNewPassword,
                value => UtilisateurAccountEditDto!.UtilisateurNewPassword = value,
                component => UtilisateurNewPasswordInputString = component);
            AddPasswordInput(builder, 6, "Resaisir le nouveau mot de passe", "Resaisir le nouveau mot de passe", dto.UtilisateurNewPasswordConfirm,
                value => UtilisateurAccountEditDto!.UtilisateurNewPasswordConfirm = value,
                component => UtilisateurNewPasswordConfirmInputString = component);

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "note mb-10");
            builder.AddContent(9, "Exigence de sécurité : longueur minimum de 8 caractères, une majuscule, une minuscule, un chiffre et un caractère spécial (");
            builder.AddContent(10, specialCharacters);
            builder.AddContent(11, ").");
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// OpenRegion gives each call its own sequence space, so the inner numbers 0 to 2 can
        /// repeat across calls while the outer sequence tells the calls apart.
        /// </summary>
        private static void AddReadOnlyField(RenderTreeBuilder builder, int sequence, string columnCssClass, string label, object? value, string inputCssClass = "inputstring readonly", bool hideValueWhenEmpty = false)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", columnCssClass);
            AddReadOnlyGroup(builder, 2, label, value, inputCssClass, hideValueWhenEmpty);
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Builds a label plus a value div inside a form-group region; AddReadOnlyField wraps this
        /// in a column div, and the account settings card calls it directly.
        /// </summary>
        private static void AddReadOnlyGroup(RenderTreeBuilder builder, int sequence, string label, object? value, string inputCssClass = "inputstring readonly", bool hideValueWhenEmpty = false)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "form-group");
            builder.OpenElement(2, "label");
            builder.AddContent(3, label);
            builder.CloseElement();
            // The value box is rendered unless hiding is requested and the value's text is null or
            // empty; a null phone gives only the label, while a null name gives an empty box.
            if (!hideValueWhenEmpty || !string.IsNullOrEmpty(value?.ToString()))
            {
                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "class", inputCssClass);
                builder.AddContent(6, value);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Not static because the ValueChanged callback is created with this as receiver, so each
        /// keystroke that raises ValueChanged re-renders the page.
        /// </summary>
        private void AddPasswordInput(RenderTreeBuilder builder, int sequence, string label, string placeholder, string? value, Action<string> valueChanged, Action<Components.Shared.InputString.InputString> referenceCapture)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "form-group");
            builder.OpenComponent<Components.Shared.InputString.InputString>(2);
            builder.AddComponentParameter(3, "LabelText", label);
            builder.AddComponentParameter(4, "Placeholder", placeholder);
            builder.AddComponentParameter(5, "IsInFormGroup", false);
            builder.AddComponentParameter(6, "IsRequired", true);
            builder.AddComponentParameter(7, "MaxLength", (int?)255);
            builder.AddComponentParameter(8, "TextFormat", InputTextFormatEnum.Password);
            builder.AddComponentParameter(9, "Value", value);
            // Wraps the setter so the InputString reports edits back into the DTO, giving a
            // two-way binding for the password fields.
            builder.AddComponentParameter(10, "ValueChanged", EventCallback.Factory.Create<string>(this, valueChanged));
            // The capture runs when the component instance is attached and hands it to the
            // caller's setter, which stores it in the matching property used by validation.
            builder.AddComponentReferenceCapture(11, component => referenceCapture((Components.Shared.InputString.InputString)component));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }

        #endregion

    }
}
