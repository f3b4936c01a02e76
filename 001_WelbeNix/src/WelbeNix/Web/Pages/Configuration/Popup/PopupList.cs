/*
 * Renders an administrator-only page that lists popups, with a search term, two visibility-date
 * ranges, paging, sorting, row actions, an Excel export and an add/edit dialog. OnInitializedAsync
 * first makes sure a session exists by auto sign-in, or sends the user to logout. It then restores
 * the saved filter or builds the default one, and loads the list. Every reload goes through
 * ShowPopupAsync: it validates the filter, saves it to history, clears the listing so the loader
 * shows, and asks the service for rows. The filter DTO is shared mutable state, written directly
 * by the input callbacks in BuildRenderTree. The dialog content is set by PopupEdit or the edit
 * action, handed to the PopupEdit component, and written back through PopupContentChanged.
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
using WelbeNix.Common.Dto.Popup;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Web.Components.Layout;
using WelbeNix.Web.Components.Shared.CheckBox;
using WelbeNix.Web.Components.Shared.ContentLoading;
using WelbeNix.Web.Components.Shared.InputDatePicker;
using WelbeNix.Web.Components.Shared.InputString;
using WelbeNix.Web.Components.Shared.Listing;
using WelbeNix.Web.Components.Shared.ToolTip;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Authentication;
using WelbeNix.Web.Services.Popup;

namespace WelbeNix.Web.Pages.Configuration.Popup
{
    /// <summary>
    /// Add is a plain parameter, not part of this route template. When it is non-empty after a
    /// load, ShowPopupAsync opens the add dialog.
    /// </summary>
    [Route("/configuration/popup/list/")]
    public class PopupList
        : ComponentBase
    {
        #region Services

        /// <summary>
        /// Used for filter history in both directions, user notifications, the delete confirmation
        /// and the Excel file download.
        /// </summary>
        [Inject]
        private IJavascriptService JavascriptService { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private IPopupService PopupService { get; set; }

        [Inject]
        private IAuthenticationService AuthenticationService { get; set; }

        #endregion

        #region Cascading Parameters

        /// <summary>
        /// Cascaded session, which can be null on the first visit. OnInitializedAsync then fills it
        /// through auto sign-in, and BuildRenderTree renders no page body while it stays null.
        /// </summary>
        [CascadingParameter(Name = "CurrentUtilisateurSessionDto")]
        protected UtilisateurSessionDto CurrentUtilisateurSessionDto { get; set; }

        /// <summary>
        /// Invoked after a successful auto sign-in so the cascading owner can take the new session.
        /// </summary>
        [CascadingParameter(Name = "OnUtilisateurSessionChanged")]
        public EventCallback<UtilisateurSessionDto> OnUtilisateurSessionChanged { get; set; }

        #endregion

        #region Parameters

        /// <summary>
        /// A non-empty value makes each load that is not triggered by a button open the add dialog.
        /// Any load with a sender clears it, which stops the dialog from reopening after the user
        /// starts filtering.
        /// </summary>
        [Parameter]
        public string? Add { get; set; }

        #endregion

        #region Page Models

        /// <summary>
        /// Stays null until the session and administrator checks pass. BuildRenderTree skips the
        /// title and header while it is null.
        /// </summary>
        protected PageHeaderContent PageHeaderContent { get; set; }

        /// <summary>
        /// Filter state that is restored or reset during initialization and mutated in place by the
        /// inputs. Sender keeps the origin of the last button-driven load ("search" or "show", or
        /// empty after a reset), and later loads without a sender inherit it.
        /// </summary>
        protected PopupListingRequestDto PopupListingRequestDto { get; set; }

        /// <summary>
        /// Null means loading. BuildRenderTree shows ContentLoading instead of the Listing in that
        /// case.
        /// </summary>
        protected ListingData? PopupListingData { get; set; }

        /// <summary>
        /// Content given to the PopupEdit dialog component. A fresh DTO means add mode and a loaded
        /// DTO means edit mode. The child writes changes back through PopupContentChanged.
        /// </summary>
        protected PopupContent<PopupEditDto> PopupEditPopupContent { get; set; }

        #endregion

        #region OnInitialized

        protected override async Task OnInitializedAsync()
        {
            // With no cascaded session, try auto sign-in. On success the parent is notified. On
            // failure the page navigates to logout and returns, leaving every page model null so
            // only the layout renders.
            if (CurrentUtilisateurSessionDto == null)
            {
                this.CurrentUtilisateurSessionDto = await AuthenticationService.AutoSigningAsync();
                if (CurrentUtilisateurSessionDto != null)
                {
                    await OnUtilisateurSessionChanged.InvokeAsync(CurrentUtilisateurSessionDto);
                }
                else
                {
                    NavigationManager.NavigateTo("authentication/logout/");
                    return;
                }
            }

            // Reached only with a non-null session. Both cascaded and freshly signed-in users who
            // are not administrators are sent to logout before any data is loaded.
            if (!this.CurrentUtilisateurSessionDto.IsAdministrateur())
            {
                NavigationManager.NavigateTo("authentication/logout/");
                return;
            }

            PageHeaderContent = new PageHeaderContent
            {
                PageTitle = "Popups",
                BackUrl = "home/",
                BreadCrumbs = new List<PageHeaderBreadCrumb>
                {
                    new PageHeaderBreadCrumb("Accueil", "home/")
                }
            };

            // Reads the filter saved under the same key that ShowPopupAsync writes. A saved filter
            // passed CheckShowPopupAsync when it was stored, so the initial load normally
            // succeeds. When nothing was saved, the defaults are used.
            PopupListingRequestDto = await JavascriptService.HandleFilterHistoryAsync<PopupListingRequestDto>("PopupListingRequestDto");
            if (PopupListingRequestDto == null)
            {
                this.ResetPopupFilter();
            }

            // Initial load with default paging. It keeps whatever Sender the restored or reset
            // filter carries.
            await this.ShowAsync();

            await base.OnInitializedAsync();
        }

        #endregion

        #region Actions

        /// <summary>
        /// Reload entry point for initialization and for after a dialog submit. It passes no sender
        /// and no paging, so Sender is kept and the sort and page return to the defaults.
        /// </summary>
        protected async Task ShowAsync()
        {
            await ShowPopupAsync();
        }

        /// <summary>
        /// Both visibility ranges, start and end, default to January 1 through December 31 of the
        /// current year, with all four bounds enabled. Sender is empty, so CheckShowPopupAsync lets
        /// the next load through even with an empty term.
        /// </summary>
        private void ResetPopupFilter()
        {
            this.PopupListingRequestDto = new PopupListingRequestDto
            {
                Sender = string.Empty,

                SearchTerm = string.Empty,

                PopupVisibiliteDebutDateDuIs = true,
                PopupVisibiliteDebutDateDuValeur = new DateTime(DateTime.Today.Year, 1, 1),
                PopupVisibiliteDebutDateAuIs = true,
                PopupVisibiliteDebutDateAuValeur = new DateTime(DateTime.Today.Year, 12, 31),

                PopupVisibiliteFinDateDuIs = true,
                PopupVisibiliteFinDateDuValeur = new DateTime(DateTime.Today.Year, 1, 1),
                PopupVisibiliteFinDateAuIs = true,
                PopupVisibiliteFinDateAuValeur = new DateTime(DateTime.Today.Year, 12, 31),
            };
        }

        /// <summary>
        /// Blocks a load only when the sender is the search button and the term is null, empty or
        /// whitespace. For example, Sender "search" with term "  " shows the notification and
        /// returns false. Any other sender passes whatever the term is.
        /// </summary>
        private async Task<bool> CheckShowPopupAsync()
        {
            if (this.PopupListingRequestDto.Sender == "search" && string.IsNullOrWhiteSpace(this.PopupListingRequestDto.SearchTerm))
            {
                await JavascriptService.ShowNotificationAsync(
                    "Veuillez saisir le contenu de votre recherche.", 
                    "Rechercher",
                    NotificationIconEnum.Error,
                    NotificationColorEnum.OrangeLight);
                return false;
            }

            return true;
        }

        private async Task ShowPopupAsync(string sender = "", ListingPagingRequestDto? listingPagingRequestDto = null)
        {
            // A non-empty sender marks a user-driven load. It clears Add so the add dialog is not
            // reopened, and it records the sender for the check below. An empty sender leaves the
            // previous Sender in place.
            if (!string.IsNullOrEmpty(sender))
            {
                Add = null;
                PopupListingRequestDto.Sender = sender;
            }

            // On a failed check, neither the history nor the listing changes. This also applies to
            // sort and paging clicks made after a search whose term was later erased, because they
            // inherit Sender "search".
            if (!await this.CheckShowPopupAsync())
            {
                return;
            }

            // Saved before fetching, so the stored filter is the one that passed the check and is
            // the one OnInitializedAsync restores.
            await JavascriptService.SaveFilterHistoryAsync<PopupListingRequestDto>("PopupListingRequestDto", PopupListingRequestDto);

            // Cleared first so any render while the service call is awaited shows the loader
            // rather than the previous rows.
            PopupListingData = null;
            // A null paging request falls back to the default order sort. Only the sort, page and
            // page-size handlers pass their own.
            PopupListingData = await PopupService.GetListingAsync(
                PopupListingRequestDto,
                listingPagingRequestDto ?? GetApplicationDefaultListingPagingRequestDto(),
                CurrentUtilisateurSessionDto);

            // Runs after every successful load while Add is still set, replacing
            // PopupEditPopupContent with a fresh add-mode dialog.
            if (!string.IsNullOrEmpty(Add))
            {
                this.PopupEdit();
            }
        }

        /// <summary>
        /// Only the sort column and direction are set here. Any other paging fields keep the
        /// defaults of ListingPagingRequestDto.
        /// </summary>
        private static ListingPagingRequestDto GetApplicationDefaultListingPagingRequestDto()
        {
            return new ListingPagingRequestDto
            {
                SortColumnName = "PopupOrdre ",
                SortDirection = SortDirectionEnum.Ascending
            };
        }

        /// <summary>
        /// Dispatches on the action name and converts the row identifier to a Guid. Unknown action
        /// names fall through and do nothing.
        /// </summary>
        protected async Task ActionPopupListingAsync(OnListingActionClickArgs args)
        {
            switch (args.Action.ActionName)
            {
                case "edit":
                    // Edit opens the dialog with the loaded DTO and does not reload the list. A
                    // failed result only shows its message.
                    var popupEditDtoResult = await PopupService.GetEditDtoAsync(args.RowIdentifierValue.ToGuid());
                    if (popupEditDtoResult.IsOk)
                    {
                        PopupEditPopupContent = new PopupContent<PopupEditDto>(popupEditDtoResult.Content, "Modifier une popup", "col-4", true);
                    }
                    else
                    {
                        await JavascriptService.ShowNotificationAsync(popupEditDtoResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                    }

                    break;

                case "moveup":
                    // After a successful move the list reloads with default paging, so the user's
                    // current sort and page are not kept.
                    GenericResult moveUpResult = await PopupService.MoveUpAsync(args.RowIdentifierValue.ToGuid());
                    if (moveUpResult.IsOk)
                    {
                        await this.ShowPopupAsync();
                    }
                    else
                    {
                        await JavascriptService.ShowNotificationAsync(moveUpResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                    }

                    break;

                case "movedown":
                    // Same pattern as moveup: reload on success, notify with the service message
                    // on failure.
                    GenericResult moveDownResult = await PopupService.MoveDownAsync(args.RowIdentifierValue.ToGuid());
                    if (moveDownResult.IsOk)
                    {
                        await this.ShowPopupAsync();
                    }
                    else
                    {
                        await JavascriptService.ShowNotificationAsync(moveDownResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                    }

                    break;

                case "delete":
                    // Declining the confirmation skips the delete call entirely. A successful
                    // delete reloads with default paging.
                    if (await JavascriptService.ConfirmDeleteAsync())
                    {
                        GenericResult deleteResult = await PopupService.DeleteAsync(args.RowIdentifierValue.ToGuid());
                        if (deleteResult.IsOk)
                        {
                            await this.ShowPopupAsync();
                        }
                        else
                        {
                            await JavascriptService.ShowNotificationAsync(deleteResult.Message, "Erreur de suppression", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Builds the new paging from the click arguments and the current Paging. This depends on
        /// PopupListingData being non-null, which holds because the Listing that raises the event
        /// renders only then.
        /// </summary>
        protected async Task SortPopupListingAsync(OnListingSortClickArgs args)
        {
            await this.ShowPopupAsync(string.Empty, args.ToListingPagingRequestDto(PopupListingData.Paging));
        }

        /// <summary>
        /// Same as sorting: the page target is merged with the current paging, and the empty sender
        /// keeps the filter's Sender.
        /// </summary>
        protected async Task GotoPopupPageListingAsync(OnListingGotoPageClickArgs args)
        {
            await this.ShowPopupAsync(string.Empty, args.ToListingPagingRequestDto(PopupListingData.Paging));
        }

        /// <summary>
        /// The page-size change goes through the same merge and reload path as sort and page
        /// clicks.
        /// </summary>
        protected async Task SetPopupResultPerPageListingAsync(OnListingSetResultPerPageClickArgs args)
        {
            await this.ShowPopupAsync(string.Empty, args.ToListingPagingRequestDto(PopupListingData.Paging));
        }

        /// <summary>
        /// Exports with the current filter but the default paging, not the paging shown on screen.
        /// The name "Popups dd-MM-yyyy.xlsx" (page title, space, today's date) is passed through
        /// FileHelper.Format with "_".
        /// </summary>
        protected async Task DownloadPopupToExcelAsync()
        {
            var result = await PopupService.DownloadListingToExcelAsync(PopupListingRequestDto, GetApplicationDefaultListingPagingRequestDto(), CurrentUtilisateurSessionDto);
            if (result.IsOk)
            {
                await JavascriptService.DownloadFileAsync(result.Content, FileHelper.Format(this.PageHeaderContent.PageTitle + " " + DateTime.Today.ToString("dd-MM-yyyy") + ".xlsx", "_"));
            }
            else
            {
                await JavascriptService.ShowNotificationAsync(result.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            }
        }

        /// <summary>
        /// Add mode: a new empty DTO with the add title. The "Ajouter une popup" link and the
        /// Add-driven path in ShowPopupAsync call this.
        /// </summary>
        protected void PopupEdit()
        {
            PopupEditPopupContent = new PopupContent<PopupEditDto>(new PopupEditDto(), "Ajouter une popup", "col-4", true);
        }

        /// <summary>
        /// Reloads after the dialog submits. Through ShowAsync this resets the listing to the
        /// default sort and page.
        /// </summary>
        protected async Task AfterSubmitPopupEditAsync()
        {
            await this.ShowAsync();
        }
        #endregion

        #region Render

        /// <summary>
        /// Everything renders inside ConfigurationLayout's child content. The sequence numbers are
        /// fixed literals, which is what lets the renderer diff this tree between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ConfigurationLayout>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(content =>
            {
                // Header and title appear only after initialization passes its checks.
                if (PageHeaderContent != null)
                {
                    content.OpenComponent<PageTitle>(2);
                    content.AddAttribute(3, "ChildContent", (RenderFragment)(title => title.AddContent(4, PageHeaderContent.PageTitle)));
                    content.CloseComponent();

                    content.OpenComponent<PageHeader>(6);
                    content.AddComponentParameter(7, "Content", PageHeaderContent);
                    content.CloseComponent();
                }

                // Without a session nothing below renders. This covers the time before sign-in
                // completes and the logout redirect.
                if (CurrentUtilisateurSessionDto == null)
                {
                    return;
                }

                content.OpenElement(8, "section");
                content.AddAttribute(9, "class", "row");

                content.OpenElement(10, "article");
                content.AddAttribute(11, "class", "col-10 card");
                content.OpenElement(12, "div");
                content.AddAttribute(13, "class", "card-body");

                // Filter controls appear only once the filter exists, that is after initialization
                // has restored or reset it.
                if (PopupListingRequestDto != null)
                {
                    content.OpenElement(14, "div");
                    content.AddAttribute(15, "class", "row margin-none");

                    content.OpenComponent<InputString>(16);
                    content.AddComponentParameter(17, "FormGroupCssClass", "col");
                    content.AddComponentParameter(18, "Placeholder", "Rechercher");
                    content.AddComponentParameter(19, "MaxLength", (int?)100);
                    content.AddComponentParameter(20, "CssClass", "ico-search-black");
                    // Enter triggers a "search" load, which fails the check if the term is blank.
                    content.AddComponentParameter(21, "OnEnterKeyPress", EventCallback.Factory.Create<KeyboardEventArgs>(this, e => ShowPopupAsync("search")));
                    content.AddComponentParameter(22, "Value", PopupListingRequestDto.SearchTerm);
                    // Typing only updates the shared filter. Nothing reloads until a search or
                    // show action.
                    content.AddComponentParameter(23, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { PopupListingRequestDto.SearchTerm = value; }));
                    content.CloseComponent();

                    content.OpenComponent<ToolTip>(25);
                    content.AddComponentParameter(26, "Text", "Réinitialiser le filtre");
                    content.AddAttribute(27, "ChildContent", (RenderFragment)(toolTip =>
                    {
                        toolTip.OpenElement(28, "a");
                        // Resets the filter, then loads with "show", so the empty term of the
                        // reset filter does not trip the search check.
                        toolTip.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
                        {
                            ResetPopupFilter();
                            await ShowPopupAsync("show");
                        }));
                        toolTip.AddAttribute(30, "class", "btn-ico bg-white mr-15 mb-10 border-grey ico-bin-black");
                        toolTip.CloseElement();
                    }));
                    content.CloseComponent();

                    content.OpenElement(32, "a");
                    content.AddAttribute(33, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => ShowPopupAsync("search")));
                    content.AddAttribute(34, "class", "btn margin-none bg-orange-light");
                    content.AddContent(35, "Rechercher");
                    content.CloseElement();

                    content.CloseElement();

                    content.OpenElement(37, "section");
                    content.AddAttribute(38, "class", "row margin-none col-4-child-pr-0 align-bottom");

                    // Date de début de visibilité
                    content.OpenElement(39, "div");
                    content.AddAttribute(40, "class", "form-group col-4 mb-0");
                    content.AddMarkupContent(41, "<label>Date de début de visibilité</label>");
                    content.OpenElement(42, "div");
                    content.AddAttribute(43, "class", "row mr-0");

                    content.OpenElement(44, "div");
                    content.AddAttribute(45, "class", "mr-10 mb-10");
                    content.OpenComponent<CheckBox>(46);
                    content.AddComponentParameter(47, "Text", "Du");
                    content.AddComponentParameter(48, "HorizontalAlignment", HorizontalAlignmentEnum.Right);
                    content.AddComponentParameter(49, "Checked", PopupListingRequestDto.PopupVisibiliteDebutDateDuIs);
                    // Each checkbox toggles whether its bound applies. The paired date picker
                    // below is disabled when the box is unchecked, but its value is kept in the
                    // filter.
                    content.AddComponentParameter(50, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value => { PopupListingRequestDto.PopupVisibiliteDebutDateDuIs = value; }));
                    content.CloseComponent();
                    content.OpenComponent<InputDatePicker>(52);
                    content.AddComponentParameter(53, "IsInFormGroup", false);
                    // Disabled is the inverse of the bound's checkbox, so an unchecked "Du" greys
                    // out its picker.
                    content.AddComponentParameter(54, "IsDisabled", BooleanExtension.Reverse(PopupListingRequestDto.PopupVisibiliteDebutDateDuIs));
                    content.AddComponentParameter(55, "Value", PopupListingRequestDto.PopupVisibiliteDebutDateDuValeur);
                    // Picking a date only updates the filter. The list reloads on the next search
                    // or show action.
                    content.AddComponentParameter(56, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => { PopupListingRequestDto.PopupVisibiliteDebutDateDuValeur = value; }));
                    content.CloseComponent();
                    content.CloseElement();

                    content.OpenElement(58, "div");
                    content.AddAttribute(59, "class", "mb-10");
                    content.OpenComponent<CheckBox>(60);
                    content.AddComponentParameter(61, "Text", "Au");
                    content.AddComponentParameter(62, "HorizontalAlignment", HorizontalAlignmentEnum.Right);
                    content.AddComponentParameter(63, "Checked", PopupListingRequestDto.PopupVisibiliteDebutDateAuIs);
                    // Upper bound of the start-date range, wired the same way as the "Du" pair
                    // above.
                    content.AddComponentParameter(64, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value => { PopupListingRequestDto.PopupVisibiliteDebutDateAuIs = value; }));
                    content.CloseComponent();
                    content.OpenComponent<InputDatePicker>(66);
                    content.AddComponentParameter(67, "IsInFormGroup", false);
                    content.AddComponentParameter(68, "IsDisabled", BooleanExtension.Reverse(PopupListingRequestDto.PopupVisibiliteDebutDateAuIs));
                    content.AddComponentParameter(69, "Value", PopupListingRequestDto.PopupVisibiliteDebutDateAuValeur);
                    content.AddComponentParameter(70, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => { PopupListingRequestDto.PopupVisibiliteDebutDateAuValeur = value; }));
                    content.CloseComponent();
                    content.CloseElement();

                    content.CloseElement();
                    content.CloseElement();

                    // Date de fin de visibilité
                    content.OpenElement(72, "div");
                    content.AddAttribute(73, "class", "form-group col-4 mb-0");
                    content.AddMarkupContent(74, "<label>Date de fin de visibilité</label>");
                    content.OpenElement(75, "div");
                    content.AddAttribute(76, "class", "row mr-0");

                    content.OpenElement(77, "div");
                    content.AddAttribute(78, "class", "mr-10 mb-10");
                    content.OpenComponent<CheckBox>(79);
                    content.AddComponentParameter(80, "Text", "Du");
                    content.AddComponentParameter(81, "HorizontalAlignment", HorizontalAlignmentEnum.Right);
                    content.AddComponentParameter(82, "Checked", PopupListingRequestDto.PopupVisibiliteFinDateDuIs);
                    // The end-date range repeats the start-date pattern with its own four filter
                    // fields.
                    content.AddComponentParameter(83, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value => { PopupListingRequestDto.PopupVisibiliteFinDateDuIs = value; }));
                    content.CloseComponent();
                    content.OpenComponent<InputDatePicker>(85);
                    content.AddComponentParameter(86, "IsInFormGroup", false);
                    content.AddComponentParameter(87, "IsDisabled", BooleanExtension.Reverse(PopupListingRequestDto.PopupVisibiliteFinDateDuIs));
                    content.AddComponentParameter(88, "Value", PopupListingRequestDto.PopupVisibiliteFinDateDuValeur);
                    content.AddComponentParameter(89, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => { PopupListingRequestDto.PopupVisibiliteFinDateDuValeur = value; }));
                    content.CloseComponent();
                    content.CloseElement();

                    content.OpenElement(91, "div");
                    content.AddAttribute(92, "class", "mb-10");
                    content.OpenComponent<CheckBox>(93);
                    content.AddComponentParameter(94, "Text", "Au");
                    content.AddComponentParameter(95, "HorizontalAlignment", HorizontalAlignmentEnum.Right);
                    content.AddComponentParameter(96, "Checked", PopupListingRequestDto.PopupVisibiliteFinDateAuIs);
                    content.AddComponentParameter(97, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value => { PopupListingRequestDto.PopupVisibiliteFinDateAuIs = value; }));
                    content.CloseComponent();
                    content.OpenComponent<InputDatePicker>(99);
                    content.AddComponentParameter(100, "IsInFormGroup", false);
                    content.AddComponentParameter(101, "IsDisabled", BooleanExtension.Reverse(PopupListingRequestDto.PopupVisibiliteFinDateAuIs));
                    content.AddComponentParameter(102, "Value", PopupListingRequestDto.PopupVisibiliteFinDateAuValeur);
                    content.AddComponentParameter(103, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => { PopupListingRequestDto.PopupVisibiliteFinDateAuValeur = value; }));
                    content.CloseComponent();
                    content.CloseElement();

                    content.CloseElement();
                    content.CloseElement();

                    content.OpenElement(105, "article");
                    content.AddAttribute(106, "class", "col-4 txt-right");
                    content.OpenElement(107, "div");
                    content.AddAttribute(108, "class", "row margin-none justify-right align-bottom");
                    content.OpenElement(109, "a");
                    // "show" loads with the current filters and does not require a search term.
                    content.AddAttribute(110, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => ShowPopupAsync("show")));
                    content.AddAttribute(111, "class", "btn mr-0 bg-orange-light");
                    content.AddMarkupContent(112, "Afficher les résultats");
                    content.CloseElement();
                    content.CloseElement();
                    content.CloseElement();

                    content.CloseElement();
                }

                content.CloseElement();
                content.CloseElement();

                content.OpenElement(114, "article");
                content.AddAttribute(115, "class", "col-2");
                content.OpenElement(116, "div");
                content.AddAttribute(117, "class", "card");
                content.OpenElement(118, "div");
                content.AddAttribute(119, "class", "card-body");

                // Administrators get the add link. Initialization has already sent
                // non-administrators away.
                if (CurrentUtilisateurSessionDto.IsAdministrateur())
                {
                    content.OpenComponent<NavLink>(120);
                    // Opens the dialog in add mode by replacing PopupEditPopupContent.
                    content.AddComponentParameter(121, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, PopupEdit));
                    content.AddComponentParameter(122, "class", "btn-small bg-white border-grey ico-add-square-black");
                    content.AddAttribute(123, "ChildContent", (RenderFragment)(link => link.AddContent(124, "Ajouter une popup")));
                    content.CloseComponent();
                }

                content.OpenComponent<NavLink>(125);
                content.AddComponentParameter(126, "class", "btn-small bg-white color-green-dark border-grey ico-file-excel-green");
                // The export ignores the listing's current page and sort (see
                // DownloadPopupToExcelAsync).
                content.AddComponentParameter(127, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DownloadPopupToExcelAsync));
                content.AddAttribute(128, "ChildContent", (RenderFragment)(link => link.AddContent(129, "Exporter vers Excel")));
                content.CloseComponent();

                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();

                content.OpenElement(130, "section");
                content.AddAttribute(131, "class", "row");
                content.OpenElement(132, "article");
                content.AddAttribute(133, "class", "col-12");

                // The Listing shows when data is present. Otherwise the loader shows, both before
                // the first load and while ShowPopupAsync is awaiting.
                if (PopupListingData != null)
                {
                    content.OpenComponent<Listing>(134);
                    content.AddComponentParameter(135, "ListingData", PopupListingData);
                    // Each listing callback awaits its handler, then asks for a render so the
                    // reloaded data or the opened dialog shows.
                    content.AddComponentParameter(136, "OnListingActionClick", EventCallback.Factory.Create<OnListingActionClickArgs>(this, async args =>
                    {
                        await ActionPopupListingAsync(args);
                        StateHasChanged();
                    }));
                    content.AddComponentParameter(137, "OnListingSortClick", EventCallback.Factory.Create<OnListingSortClickArgs>(this, async args =>
                    {
                        await SortPopupListingAsync(args);
                        StateHasChanged();
                    }));
                    content.AddComponentParameter(138, "OnListingGotoPageClick", EventCallback.Factory.Create<OnListingGotoPageClickArgs>(this, async args =>
                    {
                        await GotoPopupPageListingAsync(args);
                        StateHasChanged();
                    }));
                    content.AddComponentParameter(139, "OnListingSetResultPerPageClick", EventCallback.Factory.Create<OnListingSetResultPerPageClickArgs>(this, async args =>
                    {
                        await SetPopupResultPerPageListingAsync(args);
                        StateHasChanged();
                    }));
                    content.CloseComponent();
                }
                else
                {
                    content.OpenComponent<ContentLoading>(140);
                    content.AddComponentParameter(141, "CssClass", "grey");
                    content.CloseComponent();
                }

                content.CloseElement();
                content.CloseElement();

                // The dialog component is always rendered. PopupContent decides what it shows, and
                // the values written back through PopupContentChanged are stored here so they
                // survive later re-renders.
                content.OpenComponent<global::WelbeNix.Web.Components.Configuration.Popup.PopupEdit>(142);
                // After a submit the list reloads with default paging before the re-render.
                content.AddComponentParameter(143, "OnAfterSubmit", EventCallback.Factory.Create<PopupEditDto>(this, async () =>
                {
                    await AfterSubmitPopupEditAsync();
                    StateHasChanged();
                }));
                content.AddComponentParameter(144, "PopupContent", PopupEditPopupContent);
                content.AddComponentParameter(145, "PopupContentChanged", EventCallback.Factory.Create<PopupContent<PopupEditDto>>(this, value => { PopupEditPopupContent = value; }));
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }

        #endregion
    }
}
