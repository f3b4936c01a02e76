/*
 * Renders and drives the admin page that creates or edits one application within a theme, together
 * with the ordered list of its access-request questions. Initialization resolves the session and
 * turns away non-administrators. It then loads the edit DTO before the question listing, because
 * the listing needs the application's uid. The render tree binds each input both ways into
 * ApplicationEditDto and captures component references that CheckApplicationAsync validates later.
 * Submitting runs local rules, then a server check, then file uploads and the save; adding a
 * question saves the application first so a new one obtains a uid.
 */
using GaldeZa.Dto;
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using WelbeNix.Common.Dto.Application;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Common.Enums.Application;
using WelbeNix.Web.Components.Layout;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Application;
using WelbeNix.Web.Services.Authentication;

namespace WelbeNix.Web.Pages.Configuration.Application
{
    /// <summary>
    /// The theme uid is required. The application uid segment is optional, and leaving it out puts
    /// the page in create mode: the title becomes "Ajouter une application" and no question listing
    /// appears until the first save assigns a uid.
    /// </summary>
    [Route("/configuration/application/edit/{ThemeApplicationUid:guid}/{ApplicationUid:guid?}")]
    public class ApplicationEdit : ComponentBase
    {
        [Inject]
        private IValidationService ValidationService { get; set; }

        [Inject]
        private IJavascriptService JavascriptService { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private IApplicationService ApplicationService { get; set; }

        [Inject]
        private IApplicationQuestionService ApplicationQuestionService { get; set; }

        [Inject]
        private IAuthenticationService AuthenticationService { get; set; }

        /// <summary>
        /// Supplied by an enclosing component and may be null on a fresh load. In that case
        /// OnInitializedAsync attempts an automatic sign-in and reports the result through
        /// OnUtilisateurSessionChanged.
        /// </summary>
        [CascadingParameter(Name = "CurrentUtilisateurSessionDto")]
        protected UtilisateurSessionDto CurrentUtilisateurSessionDto { get; set; }

        [CascadingParameter(Name = "OnUtilisateurSessionChanged")]
        public EventCallback<UtilisateurSessionDto> OnUtilisateurSessionChanged { get; set; }

        [Parameter]
        public Guid ThemeApplicationUid { get; set; } = Guid.Empty;

        /// <summary>
        /// Null until the application exists. ShowApplicationAsync and SaveApplicationAsync
        /// overwrite it from the service result, which is how a new application picks up its uid
        /// after the first successful save.
        /// </summary>
        [Parameter]
        public Guid? ApplicationUid { get; set; }

        /// <summary>
        /// Stays null until initialization passes the administrator check, so BuildLayoutContent
        /// draws no title or header for a user who is being redirected.
        /// </summary>
        protected PageHeaderContent PageHeaderContent { get; set; }

        /// <summary>
        /// Working copy bound to every form input. It is null when loading fails, and the render
        /// methods and actions check for null before touching it.
        /// </summary>
        protected ApplicationEditDto ApplicationEditDto { get; set; }

        /// <summary>
        /// Passed to the ApplicationQuestionEdit child. Assigning a new instance with a DTO and a
        /// title is how the add or edit popup is requested, and the child writes its changes back
        /// through PopupContentChanged.
        /// </summary>
        protected PopupContent<ApplicationQuestionEditDto> ApplicationQuestionEditPopupContent { get; set; }

        protected ApplicationQuestionListingRequestDto ApplicationQuestionListingRequestDto { get; set; }

        /// <summary>
        /// Current page of questions. It is null before loading and for an application without a
        /// uid, which makes BuildApplicationQuestionContent show the empty note and leaves the sort
        /// and paging handlers unwired.
        /// </summary>
        protected ListingData ApplicationQuestionListingData { get; set; }

        /// <summary>
        /// The component references below are filled by AddComponentReferenceCapture while the
        /// general-information and mail sections render. They let validation rules and uploads read
        /// the live components, and they stay null until those sections have rendered at least
        /// once.
        /// </summary>
        protected Components.Shared.InputString.InputString ApplicationNomInputString { get; set; }

        protected Components.Shared.InputString.InputString ApplicationProdUrlInputString { get; set; }

        protected Components.Shared.InputString.InputString ApplicationTestUrlInputString { get; set; }

        protected Components.Shared.Uploader.Uploader ApplicationLogoFichierUploader { get; set; }

        protected Components.Shared.Uploader.Uploader ApplicationIllustrationFichierUploader { get; set; }

        protected Components.Shared.AutoComplete.AutoComplete ApplicationResponsableAutoComplete { get; set; }

        protected Components.Shared.AutoComplete.AutoComplete ApplicationResponsable2AutoComplete { get; set; }

        protected Components.Shared.InputMultiline.InputMultiline ApplicationCommentaireInputMultiline { get; set; }

        protected Components.Shared.InputString.InputString ApplicationActivationSendMailObjetInputString { get; set; }

        protected Components.Shared.CkEditor.CkEditor ApplicationActivationSendMailMessageCkEditor { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // A session from the cascade is reused as is. Otherwise an automatic sign-in is
            // attempted, and on success the parent is notified so the rest of the layout shares
            // the same session.
            if (CurrentUtilisateurSessionDto is null)
            {
                CurrentUtilisateurSessionDto = await AuthenticationService.AutoSigningAsync();

                if (CurrentUtilisateurSessionDto is not null)
                {
                    await OnUtilisateurSessionChanged.InvokeAsync(CurrentUtilisateurSessionDto);
                }
                else
                {
                    // No session could be obtained. Returning here skips building the header and
                    // loading data, so nothing beyond the layout renders.
                    NavigationManager.NavigateTo("authentication/logout/", forceLoad: false);
                    return;
                }
            }

            // Only administrators may edit applications; any other user is sent to logout before
            // any data is requested.
            if (!CurrentUtilisateurSessionDto.IsAdministrateur())
            {
                NavigationManager.NavigateTo("authentication/logout/", forceLoad: false);
                return;
            }

            // The back link and the last breadcrumb both lead to the parent theme's edit page,
            // built from the route's theme uid.
            PageHeaderContent = new PageHeaderContent
            {
                PageTitle = ApplicationUid is null
                     ? "Ajouter une application"
                     : "Modifier une application",
                BackUrl = $"configuration/theme-application/edit/{ThemeApplicationUid.ToString()}",
                BreadCrumbs = new List<PageHeaderBreadCrumb>()
                {
                    new PageHeaderBreadCrumb("Accueil", "home/"),
                    new PageHeaderBreadCrumb("Thématiques", "configuration/theme-application/list/"),
                    new PageHeaderBreadCrumb("Thématique", $"configuration/theme-application/edit/{ThemeApplicationUid.ToString()}"),
                }
            };

            // The header is assigned before loading, so it can render even when loading the
            // application fails.
            await ShowAsync();

            await base.OnInitializedAsync();
        }

        protected async Task ShowAsync()
        {
            // Order matters here. ShowApplicationAsync sets ApplicationUid from the loaded DTO,
            // and ShowApplicationQuestionAsync returns early without it.
            await ShowApplicationAsync();
            await ShowApplicationQuestionAsync();
        }

        protected async Task ValidateAsync()
        {
            // On any check or save failure the user stays on the page with the messages already
            // shown. Only full success navigates back to the theme.
            if (!await SubmitAsync())
            {
                return;
            }

            // forceLoad is false, so this is client-side navigation within the running app.
            NavigationManager.NavigateTo($"configuration/theme-application/edit/{ThemeApplicationUid.ToString()}", forceLoad: false);
        }

        protected async Task<bool> SubmitAsync()
        {
            // Saving is attempted only after every check passes, so uploads and the save request
            // never run on input that failed validation.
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

        /// <summary>
        /// Chains the section checks with an early return on the first failure; only the
        /// application section is checked.
        /// </summary>
        private async Task<bool> CheckAsync()
        {
            //Application
            if (!await CheckApplicationAsync())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Chains the section saves in the same way as CheckAsync; only the application section is
        /// saved.
        /// </summary>
        private async Task<bool> SaveAsync()
        {
            //Application
            if (!await SaveApplicationAsync())
            {
                return false;
            }

            return true;
        }

        //Application
        private async Task ShowApplicationAsync()
        {
            // Both uids are passed, with ApplicationUid null in create mode. On failure the
            // message is shown and ApplicationEditDto is cleared, which hides the form sections
            // and turns the guarded actions into no-ops.
            var rs = await ApplicationService.GetEditDtoAsync(ThemeApplicationUid, ApplicationUid);
            if (!rs.IsOk)
            {
                await JavascriptService.ShowNotificationAsync(rs.Message);
                ApplicationEditDto = null;
                return;
            }

            // ApplicationUid is taken from the returned content rather than from the route, so the
            // question listing uses whatever uid the service reports.
            ApplicationUid = rs.Content.ApplicationUid;
            ApplicationEditDto = rs.Content;
        }

        private async Task<bool> CheckApplicationAsync()
        {
            // Rules accumulate on the validation service across AddRule calls, so the list is
            // emptied first. Otherwise rules from an earlier attempt would be evaluated again
            // along with the new ones.
            ValidationService.Rules.Clear();

            if (ApplicationEditDto is null)
            {
                // A message-only rule is added so that CheckAsync reports the initialization
                // failure through the same channel as the other errors.
                ValidationService.AddRule("Une erreur d'initialisation s'est produite.");
                return await ValidationService.CheckAsync();
            }

            ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty, ApplicationNomInputString);

            // At least one link type must be ticked. Each ticked link then needs a valid URL in
            // its own input, and the input of an unticked link is not checked at all.
            if (!ApplicationEditDto.ApplicationProdIs && !ApplicationEditDto.ApplicationTestIs)
            {
                ValidationService.AddRule("Veuillez sélectionner au moins un type de lien.");
            }

            if (ApplicationEditDto.ApplicationProdIs)
            {
                ValidationService.AddRule(ValidationInputStringRule.TestEnum.Url, ApplicationProdUrlInputString);
            }

            if (ApplicationEditDto.ApplicationTestIs)
            {
                ValidationService.AddRule(ValidationInputStringRule.TestEnum.Url, ApplicationTestUrlInputString);
            }

            // Only the first responsable is required; the second autocomplete gets no rule.
            ValidationService.AddRule(ValidationAutoCompleteRule.TestEnum.HasSeletedItemAndNotEmpty, ApplicationResponsableAutoComplete);

            // The logo and the illustration uploaders each need a file.
            ValidationService.AddRule(ValidationUploaderRule.TestEnum.HasFile, ApplicationLogoFichierUploader);
            ValidationService.AddRule(ValidationUploaderRule.TestEnum.HasFile, ApplicationIllustrationFichierUploader);

            ValidationService.AddRule(ValidationInputMultilineRule.TestEnum.ValueNotEmpty, ApplicationCommentaireInputMultiline);

            // The mail subject and message are required only when sending a mail on activation is
            // selected. This is the same ToIntBoolean test that decides whether
            // BuildEnvoiMailContent renders those fields, so the two must stay in step; otherwise
            // a rule would point at an input that was never rendered.
            if (ApplicationEditDto.ApplicationActivationSendMailIs.Id.ToIntBoolean())
            {
                ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty, ApplicationActivationSendMailObjetInputString);

                // The rich-text message is checked on the DTO string itself rather than through a
                // component rule. The editor reference only supplies its label text for the
                // message.
                if (string.IsNullOrEmpty(ApplicationEditDto.ApplicationActivationSendMailMessage))
                {
                    ValidationService.AddRule($"Veuillez renseigner le champs '{ApplicationActivationSendMailMessageCkEditor.LabelText}'.");
                }
            }

            // Local rules run first. The server check below is called only when all of them pass.
            if (!await ValidationService.CheckAsync())
            {
                return false;
            }

            // The server check covers rules the page cannot evaluate. A failure is added as a rule
            // that carries the server message and a failing status, so the second CheckAsync
            // reports it together with the local rules already in the list.
            var rs = await ApplicationService.CheckEditDtoAsync(ApplicationEditDto);
            if (!rs.IsOk)
            {
                ValidationService.AddRule(rs.Message, rs.IsOk);
            }

            return await ValidationService.CheckAsync();
        }

        private async Task<bool> SaveApplicationAsync()
        {
            // Without a loaded DTO there is nothing to save, and the submit fails.
            if (ApplicationEditDto is null)
            {
                return false;
            }

            // A newly chosen logo is uploaded before saving. The name returned by the upload is
            // stored on the DTO so that the save request can refer to the uploaded file.
            if (ApplicationEditDto.ApplicationLogoFichierFileState == FileStateEnum.NewFile)
            {
                var uploadLogoFichierRs = await ApplicationService.UploadApplicationLogoFichierAsync(ApplicationLogoFichierUploader.UploadedFile);
                if (!uploadLogoFichierRs.IsOk)
                {
                    await JavascriptService.ShowNotificationAsync(uploadLogoFichierRs.Message);
                    // After a failed upload the file state is set back to ExistingFile, the
                    // message is shown and the save is abandoned.
                    ApplicationEditDto.ApplicationLogoFichierFileState = FileStateEnum.ExistingFile;
                    return false;
                }

                ApplicationEditDto.ApplicationLogoFichierNewFileName = uploadLogoFichierRs.Content;
            }

            // The illustration follows the same upload-then-record sequence. If the logo upload
            // succeeded but this one fails, the logo state is still NewFile, so the next attempt
            // uploads the logo again.
            if (ApplicationEditDto.ApplicationIllustrationFichierFileState == FileStateEnum.NewFile)
            {
                var uploadIllustrationFichierRs = await ApplicationService.UploadApplicationIllustrationFichierAsync(ApplicationIllustrationFichierUploader.UploadedFile);
                if (!uploadIllustrationFichierRs.IsOk)
                {
                    await JavascriptService.ShowNotificationAsync(uploadIllustrationFichierRs.Message);
                    ApplicationEditDto.ApplicationIllustrationFichierFileState = FileStateEnum.ExistingFile;
                    return false;
                }

                ApplicationEditDto.ApplicationIllustrationFichierNewFileName = uploadIllustrationFichierRs.Content;
            }

            // The DTO is sent with any new file names already recorded on it.
            var rs = await ApplicationService.SaveEditDtoAsync(ApplicationEditDto);
            if (!rs.IsOk)
            {
                await JavascriptService.ShowNotificationAsync(rs.Message);
                return false;
            }

            // The saved content replaces the working DTO and supplies the uid. For a new
            // application this is where ApplicationUid first gets a value, which
            // ApplicationQuestionAdd relies on.
            ApplicationUid = rs.Content.ApplicationUid;
            ApplicationEditDto = rs.Content;
            return true;
        }

        private async Task ViewApplicationLogoFichierAsync()
        {
            if (ApplicationEditDto is null)
            {
                return;
            }

            // Only a file already stored for this application can be downloaded. A newly chosen
            // file that has not been uploaded yet is ignored.
            if (ApplicationEditDto.ApplicationLogoFichierFileState == FileStateEnum.ExistingFile)
            {
                var downloadLogoFichierRs = await ApplicationService.DownloadApplicationLogoFichierAsync(ApplicationEditDto.ApplicationUid);
                if (!downloadLogoFichierRs.IsOk)
                {
                    await JavascriptService.ShowNotificationAsync(downloadLogoFichierRs.Message);
                    return;
                }

                // The downloaded content goes to JavaScript with a file name built by
                // FileHelper.Format from the name the user originally gave the file.
                await JavascriptService.DownloadFileAsync(
                    downloadLogoFichierRs.Content,
                    FileHelper.Format(ApplicationEditDto.ApplicationLogoFichierUserFileName));
            }
        }

        /// <summary>
        /// Same flow as the logo viewer, applied to the illustration file.
        /// </summary>
        private async Task ViewApplicationIllustrationFichierAsync()
        {
            if (ApplicationEditDto is null)
            {
                return;
            }

            if (ApplicationEditDto.ApplicationIllustrationFichierFileState == FileStateEnum.ExistingFile)
            {
                var downloadIllustrationFichierRs = await ApplicationService.DownloadApplicationIllustrationFichierAsync(ApplicationEditDto.ApplicationUid);
                if (!downloadIllustrationFichierRs.IsOk)
                {
                    await JavascriptService.ShowNotificationAsync(downloadIllustrationFichierRs.Message);
                    return;
                }

                await JavascriptService.DownloadFileAsync(
                    downloadIllustrationFichierRs.Content,
                    FileHelper.Format(ApplicationEditDto.ApplicationIllustrationFichierUserFileName));
            }
        }

        //ApplicationQuestion
        private async Task ShowApplicationQuestionAsync(ListingPagingRequestDto listingPagingRequestDto = null)
        {
            // Cleared first so that, for an application without a uid, the listing stays null and
            // the empty note appears instead of an older listing.
            ApplicationQuestionListingData = null;
            if (ApplicationUid is null)
            {
                return;
            }

            ApplicationQuestionListingRequestDto = new ApplicationQuestionListingRequestDto()
            {
                ApplicationUid = ApplicationUid.Value,
            };

            // When no paging request is given, the default sort by question order is used.
            // Refreshes after an edit, move or delete pass nothing, so the view returns to that
            // default.
            ApplicationQuestionListingData = await ApplicationQuestionService.GetListingAsync(
                ApplicationQuestionListingRequestDto,
                listingPagingRequestDto ?? GetApplicationQuestionDefaultListingPagingRequestDto(),
                CurrentUtilisateurSessionDto);
        }

        /// <summary>
        /// Default paging sorts by the ApplicationQuestionOrdre column ascending, so questions
        /// appear in their stored order, which the move-up and move-down actions change.
        /// </summary>
        private static ListingPagingRequestDto GetApplicationQuestionDefaultListingPagingRequestDto()
        {
            return new ListingPagingRequestDto()
            {
                SortColumnName = $"{nameof(ApplicationQuestionListingDto.ApplicationQuestionOrdre)} ",
                SortDirection = SortDirectionEnum.Ascending,
            };
        }

        protected async Task ActionApplicationQuestionListingAsync(OnListingActionClickArgs args)
        {
            // Dispatches on the action name from the clicked row, and names not matched here are
            // ignored. Each case converts the row identifier to a Guid and uses it as the question
            // uid.
            switch (args.Action.ActionName)
            {
                case "edit":
                    // Editing fetches the question afresh and opens the popup by assigning new
                    // popup content. A failed fetch only shows the message.
                    if (ApplicationEditDto is null)
                    {
                        return;
                    }

                    var applicationQuestionEditRs = await ApplicationQuestionService.GetEditDtoAsync(args.RowIdentifierValue.ToGuid());
                    if (applicationQuestionEditRs.IsOk)
                    {
                        ApplicationQuestionEditPopupContent = new PopupContent<ApplicationQuestionEditDto>(
                            applicationQuestionEditRs.Content,
                            "Modifier une question",
                            "col-4",
                            true);
                    }
                    else
                    {
                        await JavascriptService.ShowNotificationAsync(applicationQuestionEditRs.Message);
                    }
                    break;
                case "moveup":
                    // Moving changes the stored order through the service, then reloads the
                    // listing so the new order shows. A failure shows the message and leaves the
                    // listing as it was.
                    var applicationQuestionMoveUpRs = await ApplicationQuestionService.MoveUpAsync(args.RowIdentifierValue.ToGuid());
                    if (!applicationQuestionMoveUpRs.IsOk)
                    {
                        await JavascriptService.ShowNotificationAsync(applicationQuestionMoveUpRs.Message);
                        break;
                    }

                    await ShowApplicationQuestionAsync();
                    break;
                case "movedown":
                    // Mirror of the move-up case in the other direction.
                    var applicationQuestionMoveDownRs = await ApplicationQuestionService.MoveDownAsync(args.RowIdentifierValue.ToGuid());
                    if (!applicationQuestionMoveDownRs.IsOk)
                    {
                        await JavascriptService.ShowNotificationAsync(applicationQuestionMoveDownRs.Message);
                        break;
                    }

                    await ShowApplicationQuestionAsync();
                    break;
                case "delete":
                    // Deletion asks for confirmation first; cancelling leaves the listing
                    // untouched.
                    if (!await JavascriptService.ConfirmDeleteAsync())
                    {
                        return;
                    }

                    // On success the listing is reloaded. On failure the message is shown under
                    // the title "Erreur de suppression".
                    var applicationQuestionDeleteRs = await ApplicationQuestionService.DeleteAsync(args.RowIdentifierValue.ToGuid());
                    if (applicationQuestionDeleteRs.IsOk)
                    {
                        await ShowApplicationQuestionAsync();
                    }
                    else
                    {
                        await JavascriptService.ShowNotificationAsync(applicationQuestionDeleteRs.Message, "Erreur de suppression");
                    }

                    break;
            }
        }

        /// <summary>
        /// The sort, page and page-size handlers build the new request from the current paging.
        /// They rely on ApplicationQuestionListingData being non-null, which holds because the
        /// listing and its callbacks are rendered only when it is.
        /// </summary>
        protected async Task SortApplicationQuestionListingAsync(OnListingSortClickArgs args)
        {
            await ShowApplicationQuestionAsync(args.ToListingPagingRequestDto(ApplicationQuestionListingData.Paging));
        }

        protected async Task GotoApplicationQuestionPageListingAsync(OnListingGotoPageClickArgs args)
        {
            await ShowApplicationQuestionAsync(args.ToListingPagingRequestDto(ApplicationQuestionListingData.Paging));
        }

        protected async Task SetApplicationQuestionResultPerPageListingAsync(OnListingSetResultPerPageClickArgs args)
        {
            await ShowApplicationQuestionAsync(args.ToListingPagingRequestDto(ApplicationQuestionListingData.Paging));
        }

        /// <summary>
        /// Questions can only be attached to a saved application, so the whole form is validated
        /// and saved first. If that fails, no popup opens.
        /// </summary>
        protected async Task ApplicationQuestionAdd()
        {
            if (ApplicationEditDto is null)
            {
                return;
            }

            if (!await SubmitAsync())
            {
                return;
            }

            // After a successful save, SaveApplicationAsync has set ApplicationUid, and the blank
            // question DTO takes that uid.
            ApplicationQuestionEditPopupContent = new PopupContent<ApplicationQuestionEditDto>(
                                        new ApplicationQuestionEditDto()
                                        {
                                            ApplicationUid = ApplicationUid.Value,
                                        },
                                        "Ajouter une question",
                                        "col-4",
                                        true);
        }

        /// <summary>
        /// Runs after the question popup submits and reloads with default paging, so a new or
        /// changed question appears in its place.
        /// </summary>
        protected async Task AfterSubmitApplicationQuestionEditAsync()
        {
            await ShowApplicationQuestionAsync();
        }

        //Layout
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The page is built in code rather than markup, with everything wrapped in
            // ConfigurationLayout whose child content is BuildLayoutContent. The sequence numbers
            // are literals that are unique across this page's builders, because Blazor's diffing
            // expects each number to stay tied to one source position.
            builder.OpenComponent<ConfigurationLayout>(0);
            builder.AddAttribute(1, "ChildContent", new RenderFragment(BuildLayoutContent));
            builder.CloseComponent();
        }

        private void BuildLayoutContent(RenderTreeBuilder builder)
        {
            // The title and header appear once initialization has assigned PageHeaderContent.
            if (PageHeaderContent is not null)
            {
                builder.OpenComponent<PageTitle>(2);
                builder.AddAttribute(3, "ChildContent", new RenderFragment(titleBuilder => titleBuilder.AddContent(4, PageHeaderContent.PageTitle)));
                builder.CloseComponent();

                builder.OpenComponent<PageHeader>(5);
                builder.AddComponentParameter(6, "Content", PageHeaderContent);
                builder.AddAttribute(7, "ChildContent", new RenderFragment(BuildPageHeaderActions));
                builder.CloseComponent();
            }

            // Without a loaded DTO only the header shows, because the form sections read from the
            // DTO.
            if (ApplicationEditDto is null)
            {
                return;
            }

            // Two columns: general information at width 4, with the question card and the mail
            // card stacked at width 8.
            builder.OpenElement(8, "section");
            builder.AddAttribute(9, "class", "row");

            builder.OpenElement(10, "article");
            builder.AddAttribute(11, "class", "col-4");
            builder.OpenComponent<Components.Shared.CollapseCard.CollapseCard>(12);
            builder.AddComponentParameter(13, "Title", "Informations générales");
            builder.AddAttribute(14, "ChildContent", new RenderFragment(BuildInformationsGeneralesContent));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(15, "article");
            builder.AddAttribute(16, "class", "col-8");
            builder.OpenComponent<Components.Shared.CollapseCard.CollapseCard>(17);
            builder.AddComponentParameter(18, "Title", "Questionnaire de demande d'accès");
            builder.AddAttribute(19, "TitleChildContent", new RenderFragment(BuildApplicationQuestionTitleContent));
            builder.AddAttribute(20, "ChildContent", new RenderFragment(BuildApplicationQuestionContent));
            builder.CloseComponent();
            builder.OpenComponent<Components.Shared.CollapseCard.CollapseCard>(21);
            builder.AddComponentParameter(22, "Title", "Envoi de mail");
            builder.AddAttribute(23, "ChildContent", new RenderFragment(BuildEnvoiMailContent));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();

            // The question popup component is always rendered, and what it shows depends on the
            // PopupContent passed in. After it submits, the listing is reloaded and this page
            // re-renders.
            builder.OpenComponent<Components.Configuration.Application.ApplicationQuestionEdit>(24);
            builder.AddComponentParameter(25, "OnAfterSubmit", EventCallback.Factory.Create<ApplicationQuestionEditDto>(this, async () =>
            {
                await AfterSubmitApplicationQuestionEditAsync();
                StateHasChanged();
            }));
            builder.AddComponentParameter(26, "PopupContent", ApplicationQuestionEditPopupContent);
            // The child writes its PopupContent back here, which keeps this page's copy in step.
            builder.AddComponentParameter(27, "PopupContentChanged", EventCallback.Factory.Create<PopupContent<ApplicationQuestionEditDto>>(this, value => ApplicationQuestionEditPopupContent = value));
            builder.CloseComponent();
        }

        private void BuildPageHeaderActions(RenderTreeBuilder builder)
        {
            // The Valider button is added only for administrators. The session is non-null here,
            // because the header renders only after initialization passed the administrator check.
            if (!CurrentUtilisateurSessionDto.IsAdministrateur())
            {
                return;
            }

            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "col");
            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "row justify-right");
            builder.OpenComponent<NavLink>(34);
            // Clicking runs ValidateAsync, which checks, saves and then returns to the theme page.
            builder.AddComponentParameter(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateAsync));
            builder.AddComponentParameter(36, "class", "btn bg-orange-light ico-tick-white");
            builder.AddAttribute(37, "ChildContent", new RenderFragment(linkBuilder => linkBuilder.AddContent(38, "Valider")));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildInformationsGeneralesContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "form-group");
            builder.AddMarkupContent(42, "<label>Thèmatique</label>");
            builder.OpenElement(43, "div");
            builder.AddAttribute(44, "class", "txt-bold");
            // The theme is shown read-only; the page never edits it.
            builder.AddContent(45, ApplicationEditDto.ThemeApplication.Text);
            builder.CloseElement();
            builder.CloseElement();

            // Each input follows the same pattern: its value comes from the DTO, ValueChanged
            // writes back into the DTO, and a reference capture lets CheckApplicationAsync
            // validate the live component.
            builder.OpenComponent<Components.Shared.InputString.InputString>(46);
            builder.AddComponentParameter(47, "LabelText", "Nom");
            builder.AddComponentParameter(48, "IsRequired", true);
            builder.AddComponentParameter(49, "MaxLength", (int?)100);
            builder.AddComponentParameter(50, "Value", ApplicationEditDto.ApplicationNom);
            builder.AddComponentParameter(51, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ApplicationEditDto.ApplicationNom = value));
            builder.AddComponentReferenceCapture(52, component => ApplicationNomInputString = (Components.Shared.InputString.InputString)component);
            builder.CloseComponent();

            builder.OpenElement(53, "div");
            builder.AddAttribute(54, "class", "row margin-none");
            builder.OpenElement(55, "div");
            builder.AddAttribute(56, "class", "col-6");
            builder.OpenComponent<Components.Shared.RadioButtonList.RadioButtonList>(57);
            builder.AddComponentParameter(58, "LabelText", "Visible sur le portail");
            builder.AddComponentParameter(59, "IsRequired", true);
            // Oui/Non items come from BooleanHelper, and the selected GenericStringItem is stored
            // directly on the DTO.
            builder.AddComponentParameter(60, "Items", BooleanHelper.ToOuiNonListOfGenericStringItem(GenderEnum.Male, false, false, false));
            builder.AddComponentParameter(61, "SelectedItem", ApplicationEditDto.ApplicationVisibleIs);
            builder.AddComponentParameter(62, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value => ApplicationEditDto.ApplicationVisibleIs = value));
            builder.CloseComponent();
            builder.CloseElement();
            builder.OpenElement(63, "div");
            builder.AddAttribute(64, "class", "col-6");
            builder.OpenComponent<Components.Shared.RadioButtonList.RadioButtonList>(65);
            builder.AddComponentParameter(66, "LabelText", "Type de validation");
            builder.AddComponentParameter(67, "IsRequired", true);
            builder.AddComponentParameter(68, "Items", ValidationApplication.ToListOfGenericStringItem(false, false, false));
            builder.AddComponentParameter(69, "SelectedItem", ApplicationEditDto.ValidationApplication);
            builder.AddComponentParameter(70, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value => ApplicationEditDto.ValidationApplication = value));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(71, "div");
            builder.AddAttribute(72, "class", "form-group");
            builder.OpenElement(73, "label");
            builder.AddAttribute(74, "class", "pt-0 mb-0");
            builder.OpenComponent<Components.Shared.CheckBox.CheckBox>(75);
            builder.AddComponentParameter(76, "Text", "Lien de production");
            builder.AddComponentParameter(77, "IsInFormGroup", false);
            builder.AddComponentParameter(78, "HorizontalAlignment", HorizontalAlignmentEnum.Left);
            // Ticking the checkbox sets ApplicationProdIs. The URL input below stays disabled
            // while it is unticked, which matches the validation that checks only the URLs of
            // ticked links.
            builder.AddComponentParameter(79, "Checked", ApplicationEditDto.ApplicationProdIs);
            builder.AddComponentParameter(80, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value => ApplicationEditDto.ApplicationProdIs = value));
            builder.CloseComponent();
            builder.CloseElement();
            builder.OpenComponent<Components.Shared.InputString.InputString>(81);
            builder.AddComponentParameter(82, "LabelText", "Lien de production");
            builder.AddComponentParameter(83, "IsInFormGroup", false);
            builder.AddComponentParameter(84, "IsDisabled", ApplicationEditDto.ApplicationProdIs.Reverse());
            builder.AddComponentParameter(85, "MaxLength", (int?)245);
            builder.AddComponentParameter(86, "TextFormat", InputTextFormatEnum.WebSite);
            builder.AddComponentParameter(87, "Value", ApplicationEditDto.ApplicationProdUrl);
            builder.AddComponentParameter(88, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ApplicationEditDto.ApplicationProdUrl = value));
            builder.AddComponentReferenceCapture(89, component => ApplicationProdUrlInputString = (Components.Shared.InputString.InputString)component);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(90, "div");
            builder.AddAttribute(91, "class", "form-group");
            builder.OpenElement(92, "label");
            builder.AddAttribute(93, "class", "pt-0 mb-0");
            builder.OpenComponent<Components.Shared.CheckBox.CheckBox>(94);
            builder.AddComponentParameter(95, "Text", "Lien de recette");
            builder.AddComponentParameter(96, "IsInFormGroup", false);
            builder.AddComponentParameter(97, "HorizontalAlignment", HorizontalAlignmentEnum.Left);
            // Same checkbox-and-URL pairing for the test link, bound to ApplicationTestIs and
            // ApplicationTestUrl.
            builder.AddComponentParameter(98, "Checked", ApplicationEditDto.ApplicationTestIs);
            builder.AddComponentParameter(99, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value => ApplicationEditDto.ApplicationTestIs = value));
            builder.CloseComponent();
            builder.CloseElement();
            builder.OpenComponent<Components.Shared.InputString.InputString>(100);
            builder.AddComponentParameter(101, "LabelText", "Lien de recette");
            builder.AddComponentParameter(102, "IsInFormGroup", false);
            builder.AddComponentParameter(103, "IsDisabled", ApplicationEditDto.ApplicationTestIs.Reverse());
            builder.AddComponentParameter(104, "MaxLength", (int?)245);
            builder.AddComponentParameter(105, "TextFormat", InputTextFormatEnum.WebSite);
            builder.AddComponentParameter(106, "Value", ApplicationEditDto.ApplicationTestUrl);
            builder.AddComponentParameter(107, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ApplicationEditDto.ApplicationTestUrl = value));
            builder.AddComponentReferenceCapture(108, component => ApplicationTestUrlInputString = (Components.Shared.InputString.InputString)component);
            builder.CloseComponent();
            builder.CloseElement();

            // The uploader reports both the user's file name and the file state.
            // SaveApplicationAsync uploads only when the state is NewFile, and OnView downloads
            // only when it is ExistingFile.
            builder.OpenComponent<Components.Shared.Uploader.Uploader>(109);
            builder.AddComponentParameter(110, "LabelText", "Logo");
            builder.AddComponentParameter(111, "IsRequired", true);
            builder.AddComponentParameter(112, "FileFormat", FileFormatEnum.Photo);
            builder.AddComponentParameter(113, "OnView", EventCallback.Factory.Create(this, ViewApplicationLogoFichierAsync));
            builder.AddComponentParameter(114, "UserFileName", ApplicationEditDto.ApplicationLogoFichierUserFileName);
            builder.AddComponentParameter(115, "UserFileNameChanged", EventCallback.Factory.Create<string>(this, value => ApplicationEditDto.ApplicationLogoFichierUserFileName = value));
            builder.AddComponentParameter(116, "FileState", ApplicationEditDto.ApplicationLogoFichierFileState);
            builder.AddComponentParameter(117, "FileStateChanged", EventCallback.Factory.Create<FileStateEnum>(this, value => ApplicationEditDto.ApplicationLogoFichierFileState = value));
            builder.AddComponentReferenceCapture(118, component => ApplicationLogoFichierUploader = (Components.Shared.Uploader.Uploader)component);
            builder.CloseComponent();

            builder.OpenComponent<Components.Shared.Uploader.Uploader>(119);
            builder.AddComponentParameter(120, "LabelText", "Illustration");
            builder.AddComponentParameter(121, "IsRequired", true);
            builder.AddComponentParameter(122, "FileFormat", FileFormatEnum.Photo);
            builder.AddComponentParameter(123, "OnView", EventCallback.Factory.Create(this, ViewApplicationIllustrationFichierAsync));
            builder.AddComponentParameter(124, "UserFileName", ApplicationEditDto.ApplicationIllustrationFichierUserFileName);
            builder.AddComponentParameter(125, "UserFileNameChanged", EventCallback.Factory.Create<string>(this, value => ApplicationEditDto.ApplicationIllustrationFichierUserFileName = value));
            builder.AddComponentParameter(126, "FileState", ApplicationEditDto.ApplicationIllustrationFichierFileState);
            builder.AddComponentParameter(127, "FileStateChanged", EventCallback.Factory.Create<FileStateEnum>(this, value => ApplicationEditDto.ApplicationIllustrationFichierFileState = value));
            builder.AddComponentReferenceCapture(128, component => ApplicationIllustrationFichierUploader = (Components.Shared.Uploader.Uploader)component);
            builder.CloseComponent();

            // Candidates come from the Utilisateur/SearchAdministrateur request given as
            // ApiRequestUri.
            builder.OpenComponent<Components.Shared.AutoComplete.AutoComplete>(129);
            builder.AddComponentParameter(130, "LabelText", "Responsable");
            builder.AddComponentParameter(131, "IsRequired", true);
            builder.AddComponentParameter(132, "Gender", GenderEnum.Male);
            builder.AddComponentParameter(133, "ApiRequestUri", "Utilisateur/SearchAdministrateur");
            builder.AddComponentParameter(134, "SelectedItem", ApplicationEditDto.ApplicationUtilisateurResponsable);
            builder.AddComponentParameter(135, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value => ApplicationEditDto.ApplicationUtilisateurResponsable = value));
            builder.AddComponentReferenceCapture(136, component => ApplicationResponsableAutoComplete = (Components.Shared.AutoComplete.AutoComplete)component);
            builder.CloseComponent();

            // Optional second responsable: it is not marked required and has no rule in
            // CheckApplicationAsync.
            builder.OpenComponent<Components.Shared.AutoComplete.AutoComplete>(137);
            builder.AddComponentParameter(138, "LabelText", "Responsable 2");
            builder.AddComponentParameter(139, "Gender", GenderEnum.Male);
            builder.AddComponentParameter(140, "ApiRequestUri", "Utilisateur/SearchAdministrateur");
            builder.AddComponentParameter(141, "SelectedItem", ApplicationEditDto.ApplicationUtilisateurResponsable2);
            builder.AddComponentParameter(142, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value => ApplicationEditDto.ApplicationUtilisateurResponsable2 = value));
            builder.AddComponentReferenceCapture(143, component => ApplicationResponsable2AutoComplete = (Components.Shared.AutoComplete.AutoComplete)component);
            builder.CloseComponent();

            // Free-text description of the application; CheckApplicationAsync requires it to be
            // non-empty.
            builder.OpenComponent<Components.Shared.InputMultiline.InputMultiline>(144);
            builder.AddComponentParameter(145, "LabelText", "Informations sur l'application");
            builder.AddComponentParameter(146, "IsRequired", true);
            builder.AddComponentParameter(147, "Value", ApplicationEditDto.ApplicationCommentaire);
            builder.AddComponentParameter(148, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ApplicationEditDto.ApplicationCommentaire = value));
            builder.AddComponentReferenceCapture(149, component => ApplicationCommentaireInputMultiline = (Components.Shared.InputMultiline.InputMultiline)component);
            builder.CloseComponent();
        }

        /// <summary>
        /// The add button sits in the card title and is shown only to administrators.
        /// </summary>
        private void BuildApplicationQuestionTitleContent(RenderTreeBuilder builder)
        {
            if (!CurrentUtilisateurSessionDto.IsAdministrateur())
            {
                return;
            }

            builder.OpenComponent<NavLink>(150);
            // Clicking runs ApplicationQuestionAdd, which saves the application before opening a
            // blank question popup.
            builder.AddComponentParameter(151, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ApplicationQuestionAdd));
            builder.AddComponentParameter(152, "class", "btn-small bg-white border-grey ico-add-square-black");
            builder.AddAttribute(153, "ChildContent", new RenderFragment(linkBuilder => linkBuilder.AddContent(154, "Ajouter une question")));
            builder.CloseComponent();
        }

        private void BuildApplicationQuestionContent(RenderTreeBuilder builder)
        {
            // The empty note appears when the DTO's ApplicationValiditeId is 0 or when no listing
            // is loaded, as for an application that has not been saved yet.
            if (ApplicationEditDto?.ApplicationValiditeId == 0 || ApplicationQuestionListingData is null)
            {
                builder.AddMarkupContent(155, "<div class=\"note block txt-center mb-10\">Aucune donnée à afficher.</div>");
                return;
            }

            builder.OpenComponent<Components.Shared.Listing.Listing>(156);
            builder.AddComponentParameter(157, "ListingData", ApplicationQuestionListingData);
            // Each listing event is awaited and followed by StateHasChanged, so the refreshed
            // listing or the opened popup shows.
            builder.AddComponentParameter(158, "OnListingActionClick", EventCallback.Factory.Create<OnListingActionClickArgs>(this, async args =>
            {
                await ActionApplicationQuestionListingAsync(args);
                StateHasChanged();
            }));
            builder.AddComponentParameter(159, "OnListingSortClick", EventCallback.Factory.Create<OnListingSortClickArgs>(this, async args =>
            {
                await SortApplicationQuestionListingAsync(args);
                StateHasChanged();
            }));
            builder.AddComponentParameter(160, "OnListingGotoPageClick", EventCallback.Factory.Create<OnListingGotoPageClickArgs>(this, async args =>
            {
                await GotoApplicationQuestionPageListingAsync(args);
                StateHasChanged();
            }));
            builder.AddComponentParameter(161, "OnListingSetResultPerPageClick", EventCallback.Factory.Create<OnListingSetResultPerPageClickArgs>(this, async args =>
            {
                await SetApplicationQuestionResultPerPageListingAsync(args);
                StateHasChanged();
            }));
            builder.CloseComponent();
        }

        private void BuildEnvoiMailContent(RenderTreeBuilder builder)
        {
            // On each render, this radio's selected item decides whether the subject, message and
            // credentials fields exist at all.
            builder.OpenComponent<Components.Shared.RadioButtonList.RadioButtonList>(170);
            builder.AddComponentParameter(171, "LabelText", "Envoyer un mail à l'activation de l'application ?");
            builder.AddComponentParameter(172, "IsRequired", true);
            builder.AddComponentParameter(173, "Items", BooleanHelper.ToOuiNonListOfGenericStringItem(GenderEnum.Male, false, false, false));
            builder.AddComponentParameter(174, "SelectedItem", ApplicationEditDto.ApplicationActivationSendMailIs);
            builder.AddComponentParameter(175, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value => ApplicationEditDto.ApplicationActivationSendMailIs = value));
            builder.CloseComponent();

            // When No is selected the remaining fields are not rendered. CheckApplicationAsync
            // applies the same test before adding rules for them.
            if (!ApplicationEditDto.ApplicationActivationSendMailIs.Id.ToIntBoolean())
            {
                return;
            }

            builder.OpenComponent<Components.Shared.InputString.InputString>(176);
            builder.AddComponentParameter(177, "LabelText", "Objet");
            builder.AddComponentParameter(178, "IsRequired", true);
            builder.AddComponentParameter(179, "MaxLength", (int?)100);
            builder.AddComponentParameter(180, "Value", ApplicationEditDto.ApplicationActivationSendMailObjet);
            builder.AddComponentParameter(181, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ApplicationEditDto.ApplicationActivationSendMailObjet = value));
            builder.AddComponentReferenceCapture(182, component => ApplicationActivationSendMailObjetInputString = (Components.Shared.InputString.InputString)component);
            builder.CloseComponent();

            // The message editor's reference is used by CheckApplicationAsync only for its label,
            // since the message itself is checked on the DTO.
            builder.OpenComponent<Components.Shared.CkEditor.CkEditor>(183);
            builder.AddComponentParameter(184, "LabelText", "Message");
            builder.AddComponentParameter(185, "IsRequired", true);
            builder.AddComponentParameter(186, "Value", ApplicationEditDto.ApplicationActivationSendMailMessage);
            builder.AddComponentParameter(187, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ApplicationEditDto.ApplicationActivationSendMailMessage = value));
            builder.AddComponentReferenceCapture(188, component => ApplicationActivationSendMailMessageCkEditor = (Components.Shared.CkEditor.CkEditor)component);
            builder.CloseComponent();

            // Whether credentials are sent in the activation mail; the choice is stored on the DTO
            // like the other Oui/Non choices.
            builder.OpenComponent<Components.Shared.RadioButtonList.RadioButtonList>(189);
            builder.AddComponentParameter(190, "LabelText", "Envoyer des identifiants via ce mail d'activation ?");
            builder.AddComponentParameter(191, "IsRequired", true);
            builder.AddComponentParameter(192, "Items", BooleanHelper.ToOuiNonListOfGenericStringItem(GenderEnum.Male, false, false, false));
            builder.AddComponentParameter(193, "SelectedItem", ApplicationEditDto.ApplicationActivationSendMailIdentifiantIs);
            builder.AddComponentParameter(194, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value => ApplicationEditDto.ApplicationActivationSendMailIdentifiantIs = value));
            builder.CloseComponent();
        }
    }
}
