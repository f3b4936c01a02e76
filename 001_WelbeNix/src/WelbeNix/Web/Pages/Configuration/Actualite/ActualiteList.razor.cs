/*
 * Renders an administrator page that lists actualités from IActualiteService, filtered by a search
 * term and two date ranges, and lets the user add, edit, reorder and delete entries and export the
 * filtered list to Excel. OnInitializedAsync first secures a session and administrator rights,
 * then restores the last filter from the JavascriptService history or builds a current-year
 * default, then loads the list. Every reload goes through ShowActualiteAsync, which applies the
 * sender, checks it, saves the filter, clears and refetches ActualiteListingData, and opens the
 * add popup when the route asked for it. The filter DTO, the listing data and the popup content
 * are the shared state that the hand-built render tree reads and its callbacks write.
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
using WelbeNix.Common.Dto.Actualite;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Common.Enums;
using WelbeNix.Web.Components.Layout;
using WelbeNix.Web.Components.Shared.CheckBox;
using WelbeNix.Web.Components.Shared.ContentLoading;
using WelbeNix.Web.Components.Shared.InputDatePicker;
using WelbeNix.Web.Components.Shared.InputString;
using WelbeNix.Web.Components.Shared.Listing;
using WelbeNix.Web.Components.Shared.ToolTip;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Actualite;
using WelbeNix.Web.Services.Authentication;
using ActualiteEditComponent = WelbeNix.Web.Components.Configuration.Actualite.ActualiteEdit;

namespace WelbeNix.Web.Pages.Configuration.Actualite;

/// <summary>
/// The optional Add segment is only tested for being non-empty: any value makes the page open the
/// add popup once, after the first load has passed its check and fetched the list.
/// </summary>
[Route("/configuration/actualite/list/{Add?}")]
public class ActualiteList : ComponentBase
{
    #region Injections

    /// <summary>
    /// JavascriptService carries the filter history (HandleFilterHistoryAsync and
    /// SaveFilterHistoryAsync), notifications, delete confirmation and the file download.
    /// </summary>
    [Inject] private IJavascriptService JavascriptService { get; set; }
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private IActualiteService ActualiteService { get; set; }
    [Inject] private IAuthenticationService AuthenticationService { get; set; }

    #endregion

    #region Paramètres

    /// <summary>
    /// May be null on a direct load; OnInitializedAsync then signs in automatically and stores the
    /// result here before anything else reads it.
    /// </summary>
    [CascadingParameter(Name = "CurrentUtilisateurSessionDto")]
    protected UtilisateurSessionDto? CurrentUtilisateurSessionDto { get; set; }

    /// <summary>
    /// Raised only after an automatic sign-in succeeds, so the ancestor that cascades the session
    /// can take the new one.
    /// </summary>
    [CascadingParameter(Name = "OnUtilisateurSessionChanged")]
    public EventCallback<UtilisateurSessionDto> OnUtilisateurSessionChanged { get; set; }

    /// <summary>
    /// Set from the route and set to null by ShowActualiteAsync, either when a named action runs or
    /// just before the add popup opens.
    /// </summary>
    [Parameter] public string Add { get; set; }

    #endregion

    #region Variables

    /// <summary>
    /// Stays null until the session and administrator checks pass. BuildLayoutContent skips the
    /// title and header while it is null, and the Excel file name is built from its PageTitle.
    /// </summary>
    protected PageHeaderContent PageHeaderContent { get; set; }

    /// <summary>
    /// Filter state shared by the filter controls, the listing request, the Excel export and the
    /// saved history; null until OnInitializedAsync restores or resets it.
    /// </summary>
    protected ActualiteListingRequestDto ActualiteListingRequestDto { get; set; }
    /// <summary>
    /// The page of results on screen; null while a load is running, which makes the page render
    /// ContentLoading instead of the Listing.
    /// </summary>
    protected ListingData ActualiteListingData { get; set; }

    /// <summary>
    /// Passed to the edit component: an empty DTO for an add, or the DTO loaded by the "edit"
    /// action.
    /// </summary>
    protected PopupContent<ActualiteEditDto> ActualiteEditPopupContent { get; set; }

    #endregion

    #region Evènements

    /// <summary>
    /// Runs the entry steps in a fixed order: session, administrator rights, header, filter
    /// restore, first load. A failed session or rights check sends the user to logout and returns
    /// before any data is requested or any filter exists.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        if (CurrentUtilisateurSessionDto is null)
        {
            // Automatic sign-in is tried only when no session cascades down; a null result ends in
            // logout below.
            CurrentUtilisateurSessionDto = await AuthenticationService.AutoSigningAsync();
            if (CurrentUtilisateurSessionDto is not null)
            {
                // This page already holds the new session from the assignment above; the callback
                // lets the ancestor cascade it to the other components.
                await OnUtilisateurSessionChanged.InvokeAsync(CurrentUtilisateurSessionDto);
            }
            else
            {
                NavigationManager.NavigateTo("authentication/logout/", false);
                return;
            }
        }

        // The session is non-null here on every path, because the null case returns above; a user
        // who is not an administrator is logged out too.
        if (!CurrentUtilisateurSessionDto.IsAdministrateur())
        {
            NavigationManager.NavigateTo("authentication/logout/", false);
            return;
        }

        // Built only after both checks pass, so a refused user never gets a title or header.
        PageHeaderContent = new PageHeaderContent
        {
            PageTitle = "Actualités",
            BackUrl = "home/",
            BreadCrumbs =
            [
                new PageHeaderBreadCrumb("Accueil", "home/")
            ]
        };

        // Reads the filter stored under the key "ActualiteListingRequestDto", the same key
        // ShowActualiteAsync writes, so returning to the page brings back the last filter that was
        // shown.
        ActualiteListingRequestDto =
            await JavascriptService.HandleFilterHistoryAsync<ActualiteListingRequestDto>(nameof(ActualiteListingRequestDto));
        if (ActualiteListingRequestDto is null)
        {
            // With nothing stored, the filter starts from the current-year defaults.
            ResetActualiteFilter();
        }

        // The first load passes no sender and no paging, so a restored Sender is kept, the default
        // sort applies, and a pending Add route opens the popup at the end of that call.
        await ShowAsync();

        await base.OnInitializedAsync();
    }

    /// <summary>
    /// Reloads with the default sort and the current Sender; used by initialization and after an
    /// edit is submitted.
    /// </summary>
    protected async Task ShowAsync()
    {
        await ShowActualiteAsync();
    }

    /// <summary>
    /// Replaces the whole filter object, which also empties Sender and SearchTerm. All four date
    /// bounds are switched on and cover the current calendar year: both the start-of-visibility
    /// range and the end-of-visibility range run from 1 January to 31 December of the year the
    /// reset runs in.
    /// </summary>
    private void ResetActualiteFilter()
    {
        ActualiteListingRequestDto = new ActualiteListingRequestDto
        {
            Sender = string.Empty,

            SearchTerm = string.Empty,

            ActualiteVisibiliteDebutDateDuIs = true,
            ActualiteVisibiliteDebutDateDuValeur = new DateTime(DateTime.Today.Year, 1, 1),

            ActualiteVisibiliteDebutDateAuIs = true,
            ActualiteVisibiliteDebutDateAuValeur = new DateTime(DateTime.Today.Year, 12, 31),

            ActualiteVisibiliteFinDateDuIs = true,
            ActualiteVisibiliteFinDateDuValeur = new DateTime(DateTime.Today.Year, 1, 1),

            ActualiteVisibiliteFinDateAuIs = true,
            ActualiteVisibiliteFinDateAuValeur = new DateTime(DateTime.Today.Year, 12, 31)
        };
    }

    /// <summary>
    /// Only the "search" sender needs a term; "show" and an empty Sender pass even when the term is
    /// blank. Sort and paging keep the last Sender, so they also stop here when the term is cleared
    /// after a search. Returning false leaves the listing on screen and the saved history
    /// unchanged.
    /// </summary>
    private async Task<bool> CheckShowActualiteAsync()
    {
        if (ActualiteListingRequestDto.Sender == "search" && string.IsNullOrWhiteSpace(ActualiteListingRequestDto.SearchTerm))
        {
            await JavascriptService.ShowNotificationAsync("Veuillez saisir le contenu de votre recherche."
                , "Rechercher", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            return false;
        }

        return true;
    }

    /// <summary>
    /// A null listingPagingRequestDto falls back to the default sort, so the reloads after a
    /// reorder, a delete or an edit submit go back to that sort rather than the column the user
    /// picked.
    /// </summary>
    private async Task ShowActualiteAsync(string sender = "",
        ListingPagingRequestDto? listingPagingRequestDto = null)
    {
        // Only a named action ("search" or "show") updates Sender and clears the Add route flag.
        // Sort, paging and post-edit refreshes pass an empty sender, so they keep the last Sender.
        if (!string.IsNullOrEmpty(sender))
        {
            Add = null;

            ActualiteListingRequestDto.Sender = sender;
        }

        if (!await CheckShowActualiteAsync())
        {
            return;
        }

        // The filter is saved only after the check passes, so the history never holds a filter
        // that the search check refused at save time.
        await JavascriptService.SaveFilterHistoryAsync(nameof(ActualiteListingRequestDto), ActualiteListingRequestDto);

        // Clearing first lets a render during the fetch show ContentLoading instead of the
        // previous rows.
        ActualiteListingData = null;
        ActualiteListingData = await ActualiteService.GetListingAsync(ActualiteListingRequestDto,
                                                                   listingPagingRequestDto ??
                                                                   GetApplicationDefaultListingPagingRequestDto(),
                                                                   CurrentUtilisateurSessionDto);

        // The add popup opens only after the list is loaded, so the page behind it is already
        // filled when the route carries an Add segment. It opens once: later refreshes leave it shut.
        if (!string.IsNullOrEmpty(Add))
        {
            Add = null;
            ActualiteEdit();
        }
    }

    /// <summary>
    /// Returns a new object on each call, so callers never share one instance. It sets only the
    /// sort: three columns in one SortColumnName and a single Descending direction; the other
    /// paging fields keep the defaults of ListingPagingRequestDto.
    /// </summary>
    private static ListingPagingRequestDto GetApplicationDefaultListingPagingRequestDto()
    {
        return new ListingPagingRequestDto
        {
            SortColumnName = "ActualiteOrdre, ActualiteVisibiliteDebutDate, ActualiteVisibiliteFinDate ",
            SortDirection = SortDirectionEnum.Descending
        };
    }

    #endregion

    #region Actualités

    /// <summary>
    /// Dispatches on ActionName; any name other than the four below does nothing. Each row action
    /// turns RowIdentifierValue into a Guid with ToGuid, and each failure shows the service message
    /// in a notification and leaves the current listing as it is.
    /// </summary>
    protected async Task ActionActualiteListingAsync(OnListingActionClickArgs args)
    {
        switch (args.Action.ActionName)
        {
            case "edit" :
                // The edit DTO is loaded first; the popup opens only on success, with the same
                // "col-8" size and flag as the add popup.
                var editDtoResult = await ActualiteService.GetEditDtoAsync(args.RowIdentifierValue.ToGuid());
                if (editDtoResult.IsOk)
                {
                    ActualiteEditPopupContent = new PopupContent<ActualiteEditDto>(editDtoResult.Content,
                                                                                "Modifier une actualité", "col-8", true);
                }
                else
                {
                    await JavascriptService.ShowNotificationAsync(editDtoResult.Message, "Erreur",
                                                               NotificationIconEnum.Error,
                                                               NotificationColorEnum.OrangeLight);
                }

                break;

            case "moveup" :
                var moveUpResult = await ActualiteService.MoveUpAsync(args.RowIdentifierValue.ToGuid());
                if (moveUpResult.IsOk)
                {
                    // After a reorder the list reloads with the current filter and the default
                    // sort, whose first column is ActualiteOrdre, so the entry shows in its new
                    // position.
                    await ShowActualiteAsync();
                }
                else
                {
                    await JavascriptService.ShowNotificationAsync(moveUpResult.Message, "Erreur",
                                                               NotificationIconEnum.Error,
                                                               NotificationColorEnum.OrangeLight);
                }

                break;

            case "movedown" :
                var moveDownResult = await ActualiteService.MoveDownAsync(args.RowIdentifierValue.ToGuid());
                if (moveDownResult.IsOk)
                {
                    await ShowActualiteAsync();
                }
                else
                {
                    await JavascriptService.ShowNotificationAsync(moveDownResult.Message, "Erreur",
                                                               NotificationIconEnum.Error,
                                                               NotificationColorEnum.OrangeLight);
                }

                break;

            case "delete" :
                // Declining the confirmation returns before the service is called, so nothing is
                // deleted or reloaded.
                if (!await JavascriptService.ConfirmDeleteAsync())
                {
                    return;
                }

                var deleteResult = await ActualiteService.DeleteAsync(args.RowIdentifierValue.ToGuid());

                if (deleteResult.IsOk)
                {
                    await ShowActualiteAsync();
                }
                else
                {
                    await JavascriptService.ShowNotificationAsync(deleteResult.Message, "Erreur de suppression",
                                                               NotificationIconEnum.Error,
                                                               NotificationColorEnum.OrangeLight);
                }

                break;
        }
    }

    /// <summary>
    /// Sort, page change and page size all pass an empty sender and build their paging from the
    /// paging on screen, so Sender and the Add flag stay as they are.
    /// </summary>
    protected async Task SortActualiteListingAsync(OnListingSortClickArgs args)
    {
        // ActualiteListingData.Paging is read here; these handlers are wired only in the branch
        // that renders Listing when ActualiteListingData is non-null.
        await ShowActualiteAsync(string.Empty, args.ToListingPagingRequestDto(ActualiteListingData.Paging));
    }

    protected async Task GotoActualitePageListingAsync(OnListingGotoPageClickArgs args)
    {
        await ShowActualiteAsync(string.Empty, args.ToListingPagingRequestDto(ActualiteListingData.Paging));
    }

    protected async Task SetActualiteResultPerPageListingAsync(OnListingSetResultPerPageClickArgs args)
    {
        await ShowActualiteAsync(string.Empty, args.ToListingPagingRequestDto(ActualiteListingData.Paging));
    }

    /// <summary>
    /// Exports with the current filter but the default sort, not the sort or page on screen, and
    /// calls neither CheckShowActualiteAsync nor SaveFilterHistoryAsync.
    /// </summary>
    protected async Task DownloadActualiteToExcelAsync()
    {
        var downloadResult = await ActualiteService.DownloadListingToExcelAsync(ActualiteListingRequestDto,
                                                                              GetApplicationDefaultListingPagingRequestDto(),
                                                                              CurrentUtilisateurSessionDto);
        if (downloadResult.IsOk)
        {
            // The name is the page title, a space, today's date as dd-MM-yyyy and ".xlsx", such as
            // "Actualités dd-MM-yyyy.xlsx", passed through FileHelper.Format with "_".
            await JavascriptService.DownloadFileAsync(downloadResult.Content,
                                                   FileHelper.Format(PageHeaderContent.PageTitle + " " +
                                                                     DateTime.Today.ToString("dd-MM-yyyy") + ".xlsx", "_"));
        }
        else
        {
            await JavascriptService.ShowNotificationAsync(downloadResult.Message, "Erreur", NotificationIconEnum.Error,
                                                       NotificationColorEnum.OrangeLight);
        }
    }

    #endregion

    #region ActualiteEdit

    /// <summary>
    /// Opens the add popup with an empty DTO; called by the add button and, once per Add route, by
    /// ShowActualiteAsync after the list has loaded.
    /// </summary>
    protected void ActualiteEdit()
    {
        ActualiteEditPopupContent = new PopupContent<ActualiteEditDto>(new ActualiteEditDto(), "Ajouter une actualité",
                                                                    "col-8", true);
    }

    /// <summary>
    /// The reload after a submit keeps the filter and Sender but goes back to the default sort
    /// through ShowAsync.
    /// </summary>
    protected async Task AfterSubmitActualiteEditAsync()
    {
        await ShowAsync();
    }

    #endregion

    #region Rendu

    /// <summary>
    /// Wraps the page in ConfigurationLayout and hands BuildLayoutContent to it as the child
    /// fragment.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ConfigurationLayout>(0);
        builder.AddAttribute(1, "ChildContent", new RenderFragment(BuildLayoutContent));
        builder.CloseComponent();
    }

    /// <summary>
    /// Sequence numbers are fixed and must stay unique within this fragment: this method uses 2 to
    /// 13 and 113 to 145, and BuildFilterContent, which writes into the same builder between 13 and
    /// 113, uses 14 to 112. Reusing or reordering them would make the render diff match the wrong
    /// frames.
    /// </summary>
    private void BuildLayoutContent(RenderTreeBuilder builder)
    {
        if (PageHeaderContent != null)
        {
            builder.OpenComponent<PageTitle>(2);
            builder.AddAttribute(3, "ChildContent",
                                 new RenderFragment(titleBuilder => titleBuilder.AddContent(4, PageHeaderContent.PageTitle)));
            builder.CloseComponent();
            builder.AddMarkupContent(5, "\r\n        ");
            builder.OpenComponent<PageHeader>(6);
            builder.AddComponentParameter(7, "Content", PageHeaderContent);
            builder.CloseComponent();
        }

        // Without a session only the header area renders; the filter, buttons, listing and edit
        // popup wait until initialization has set one.
        if (CurrentUtilisateurSessionDto is null)
        {
            return;
        }

        builder.OpenElement(8, "section");
        builder.AddAttribute(9, "class", "row");
        builder.OpenElement(10, "article");
        builder.AddAttribute(11, "class", "col-10 card");
        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "card-body");
        // The filter appears only once OnInitializedAsync has restored or reset the request, which
        // happens after the session checks.
        if (ActualiteListingRequestDto is not null)
        {
            BuildFilterContent(builder);
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(113, "\r\n            ");

        builder.OpenElement(114, "article");
        builder.AddAttribute(115, "class", "col-2");
        builder.OpenElement(116, "div");
        builder.AddAttribute(117, "class", "card");
        builder.OpenElement(118, "div");
        builder.AddAttribute(119, "class", "card-body");
        // The add button checks administrator rights again here, in addition to the check made at
        // initialization.
        if (CurrentUtilisateurSessionDto.IsAdministrateur())
        {
            builder.OpenComponent<NavLink>(120);
            builder.AddComponentParameter(121, "onclick",
                                          EventCallback.Factory.Create<MouseEventArgs>(this, ActualiteEdit));
            builder.AddComponentParameter(122, "class", "btn-small bg-white border-grey ico-add-square-black");
            builder.AddAttribute(123, "ChildContent",
                                 new RenderFragment(linkBuilder => linkBuilder.AddMarkupContent(124, "Ajouter une actualité")));
            builder.CloseComponent();
        }
        // The Excel button is rendered for every user who gets this far, with no rights check of
        // its own.
        builder.OpenComponent<NavLink>(125);
        builder.AddComponentParameter(126, "class", "btn-small bg-white color-green-dark border-grey ico-file-excel-green");
        builder.AddComponentParameter(127, "onclick",
                                      EventCallback.Factory.Create<MouseEventArgs>(this, DownloadActualiteToExcelAsync));
        builder.AddAttribute(128, "ChildContent",
                             new RenderFragment(linkBuilder => linkBuilder.AddContent(129, "Exporter vers Excel")));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(130, "section");
        builder.AddAttribute(131, "class", "row");
        builder.OpenElement(132, "article");
        builder.AddAttribute(133, "class", "col-12");
        // While ActualiteListingData is null, during the first load or any reload, ContentLoading
        // takes the listing's place.
        if (ActualiteListingData != null)
        {
            builder.OpenComponent<Listing>(134);
            builder.AddComponentParameter(135, "ListingData", ActualiteListingData);
            // Each listing callback awaits its handler, then calls StateHasChanged so the reloaded
            // data is rendered.
            builder.AddComponentParameter(136, "OnListingActionClick",
                                          EventCallback.Factory.Create<OnListingActionClickArgs>(this,
                                              async (OnListingActionClickArgs args) =>
                                              {
                                                  await ActionActualiteListingAsync(args);
                                                  StateHasChanged();
                                              }));
            builder.AddComponentParameter(137, "OnListingSortClick",
                                          EventCallback.Factory.Create<OnListingSortClickArgs>(this,
                                              async (OnListingSortClickArgs args) =>
                                              {
                                                  await SortActualiteListingAsync(args);
                                                  StateHasChanged();
                                              }));
            builder.AddComponentParameter(138, "OnListingGotoPageClick",
                                          EventCallback.Factory.Create<OnListingGotoPageClickArgs>(this,
                                              async (OnListingGotoPageClickArgs args) =>
                                              {
                                                  await GotoActualitePageListingAsync(args);
                                                  StateHasChanged();
                                              }));
            builder.AddComponentParameter(139, "OnListingSetResultPerPageClick",
                                          EventCallback.Factory.Create<OnListingSetResultPerPageClickArgs>(this,
                                              async (OnListingSetResultPerPageClickArgs args) =>
                                              {
                                                  await SetActualiteResultPerPageListingAsync(args);
                                                  StateHasChanged();
                                              }));
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<ContentLoading>(140);
            builder.AddComponentParameter(141, "CssClass", "grey");
            builder.CloseComponent();
        }
        builder.CloseElement();
        builder.CloseElement();

        // Rendered on every pass with ActualiteEditPopupContent; its OnAfterSubmit reloads the
        // listing through AfterSubmitActualiteEditAsync.
        builder.OpenComponent<ActualiteEditComponent>(142);
        builder.AddComponentParameter(143, "OnAfterSubmit",
                                      EventCallback.Factory.Create<ActualiteEditDto>(this, async () =>
                                      {
                                          await AfterSubmitActualiteEditAsync();
                                          StateHasChanged();
                                      }));
        builder.AddComponentParameter(144, "PopupContent", ActualiteEditPopupContent);
        // Two-way binding: the value the component reports is stored in ActualiteEditPopupContent,
        // so later renders pass that value back.
        builder.AddComponentParameter(145, "PopupContentChanged",
                                      EventCallback.Factory.Create<PopupContent<ActualiteEditDto>>(this,
                                          (PopupContent<ActualiteEditDto> value) => ActualiteEditPopupContent = value));
        builder.CloseComponent();
    }

    /// <summary>
    /// Each control writes straight into ActualiteListingRequestDto through its Changed callback
    /// and does not reload; only Enter in the search box, the search button, the reset icon and the
    /// show button call ShowActualiteAsync.
    /// </summary>
    private void BuildFilterContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "row margin-none");
        builder.OpenComponent<InputString>(16);
        builder.AddComponentParameter(17, "FormGroupCssClass", "col");
        builder.AddComponentParameter(18, "Placeholder", "Rechercher");
        builder.AddComponentParameter(19, "MaxLength", (int?)100);
        builder.AddComponentParameter(20, "CssClass", "ico-search-black");
        // Enter runs a "search", which CheckShowActualiteAsync refuses with a notification when
        // the term is blank.
        builder.AddComponentParameter(21, "OnEnterKeyPress",
                                      EventCallback.Factory.Create<KeyboardEventArgs>(this,
                                          (KeyboardEventArgs e) => ShowActualiteAsync("search")));
        builder.AddComponentParameter(22, "Value", ActualiteListingRequestDto.SearchTerm);
        builder.AddComponentParameter(23, "ValueChanged",
                                      EventCallback.Factory.Create<string>(this,
                                          (string value) => ActualiteListingRequestDto.SearchTerm = value));
        builder.CloseComponent();
        builder.AddMarkupContent(24, "\r\n\r\n                            ");

        builder.OpenComponent<ToolTip>(25);
        builder.AddComponentParameter(26, "Text", "Réinitialiser le filtre");
        builder.AddAttribute(27, "ChildContent", new RenderFragment(toolTipBuilder =>
        {
            toolTipBuilder.OpenElement(28, "a");
            // Reset, then reload with "show": the reset leaves SearchTerm empty, so a "search"
            // would be refused.
            toolTipBuilder.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
            {
                ResetActualiteFilter();
                await ShowActualiteAsync("show");
            }));
            toolTipBuilder.AddAttribute(30, "class", "btn-ico bg-white mr-15 mb-10 border-grey ico-bin-black");
            toolTipBuilder.CloseElement();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(31, "\r\n\r\n                            ");

        builder.OpenElement(32, "a");
        builder.AddAttribute(33, "onclick",
                             EventCallback.Factory.Create<MouseEventArgs>(this,
                                 (MouseEventArgs e) => ShowActualiteAsync("search")));
        builder.AddAttribute(34, "class", "btn margin-none bg-orange-light");
        builder.AddContent(35, "Rechercher");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(36, "\r\n                        ");

        builder.OpenElement(37, "section");
        builder.AddAttribute(38, "class", "row margin-none col-4-child-pr-0 align-bottom");

        // Each bound pairs a checkbox flag with a date; the picker's IsDisabled is derived from
        // that flag through Reverse(), and the flag and the date are both sent in the request.
        builder.OpenElement(39, "div");
        builder.AddAttribute(40, "class", "form-group col-4 mb-0");
        builder.AddMarkupContent(41, "<label>Date de début de visibilité</label>\r\n                                ");
        builder.OpenElement(42, "div");
        builder.AddAttribute(43, "class", "row mr-0");
        builder.OpenElement(44, "div");
        builder.AddAttribute(45, "class", "mr-10 mb-10");
        builder.OpenComponent<CheckBox>(46);
        builder.AddComponentParameter(47, "Text", "Du");
        builder.AddComponentParameter(48, "HorizontalAlignment", HorizontalAlignmentEnum.Right);
        builder.AddComponentParameter(49, "Checked", ActualiteListingRequestDto.ActualiteVisibiliteDebutDateDuIs);
        builder.AddComponentParameter(50, "CheckedChanged",
                                      EventCallback.Factory.Create<bool>(this,
                                          (bool value) => ActualiteListingRequestDto.ActualiteVisibiliteDebutDateDuIs = value));
        builder.CloseComponent();
        builder.AddMarkupContent(51, "\r\n                                        ");
        builder.OpenComponent<InputDatePicker>(52);
        builder.AddComponentParameter(53, "IsInFormGroup", false);
        builder.AddComponentParameter(54, "IsDisabled", ActualiteListingRequestDto.ActualiteVisibiliteDebutDateDuIs.Reverse());
        builder.AddComponentParameter(55, "Value", ActualiteListingRequestDto.ActualiteVisibiliteDebutDateDuValeur);
        builder.AddComponentParameter(56, "ValueChanged",
                                      EventCallback.Factory.Create<DateTime>(this,
                                          (DateTime value) => ActualiteListingRequestDto.ActualiteVisibiliteDebutDateDuValeur = value));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(57, "\r\n                                    ");
        builder.OpenElement(58, "div");
        builder.AddAttribute(59, "class", "mb-10");
        builder.OpenComponent<CheckBox>(60);
        builder.AddComponentParameter(61, "Text", "Au");
        builder.AddComponentParameter(62, "HorizontalAlignment", HorizontalAlignmentEnum.Right);
        builder.AddComponentParameter(63, "Checked", ActualiteListingRequestDto.ActualiteVisibiliteDebutDateAuIs);
        builder.AddComponentParameter(64, "CheckedChanged",
                                      EventCallback.Factory.Create<bool>(this,
                                          (bool value) => ActualiteListingRequestDto.ActualiteVisibiliteDebutDateAuIs = value));
        builder.CloseComponent();
        builder.AddMarkupContent(65, "\r\n                                        ");
        builder.OpenComponent<InputDatePicker>(66);
        builder.AddComponentParameter(67, "IsInFormGroup", false);
        builder.AddComponentParameter(68, "IsDisabled", ActualiteListingRequestDto.ActualiteVisibiliteDebutDateAuIs.Reverse());
        builder.AddComponentParameter(69, "Value", ActualiteListingRequestDto.ActualiteVisibiliteDebutDateAuValeur);
        builder.AddComponentParameter(70, "ValueChanged",
                                      EventCallback.Factory.Create<DateTime>(this,
                                          (DateTime value) => ActualiteListingRequestDto.ActualiteVisibiliteDebutDateAuValeur = value));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(71, "\r\n\r\n                            ");

        // Same layout as the start-of-visibility group, bound to the four end-of-visibility
        // fields.
        builder.OpenElement(72, "div");
        builder.AddAttribute(73, "class", "form-group col-4 mb-0");
        builder.AddMarkupContent(74, "<label>Date de fin de visibilité</label>\r\n                                ");
        builder.OpenElement(75, "div");
        builder.AddAttribute(76, "class", "row mr-0");
        builder.OpenElement(77, "div");
        builder.AddAttribute(78, "class", "mr-10 mb-10");
        builder.OpenComponent<CheckBox>(79);
        builder.AddComponentParameter(80, "Text", "Du");
        builder.AddComponentParameter(81, "HorizontalAlignment", HorizontalAlignmentEnum.Right);
        builder.AddComponentParameter(82, "Checked", ActualiteListingRequestDto.ActualiteVisibiliteFinDateDuIs);
        builder.AddComponentParameter(83, "CheckedChanged",
                                      EventCallback.Factory.Create<bool>(this,
                                          (bool value) => ActualiteListingRequestDto.ActualiteVisibiliteFinDateDuIs = value));
        builder.CloseComponent();
        builder.AddMarkupContent(84, "\r\n                                        ");
        builder.OpenComponent<InputDatePicker>(85);
        builder.AddComponentParameter(86, "IsInFormGroup", false);
        builder.AddComponentParameter(87, "IsDisabled", ActualiteListingRequestDto.ActualiteVisibiliteFinDateDuIs.Reverse());
        builder.AddComponentParameter(88, "Value", ActualiteListingRequestDto.ActualiteVisibiliteFinDateDuValeur);
        builder.AddComponentParameter(89, "ValueChanged",
                                      EventCallback.Factory.Create<DateTime>(this,
                                          (DateTime value) => ActualiteListingRequestDto.ActualiteVisibiliteFinDateDuValeur = value));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(90, "\r\n                                    ");
        builder.OpenElement(91, "div");
        builder.AddAttribute(92, "class", "mb-10");
        builder.OpenComponent<CheckBox>(93);
        builder.AddComponentParameter(94, "Text", "Au");
        builder.AddComponentParameter(95, "HorizontalAlignment", HorizontalAlignmentEnum.Right);
        builder.AddComponentParameter(96, "Checked", ActualiteListingRequestDto.ActualiteVisibiliteFinDateAuIs);
        builder.AddComponentParameter(97, "CheckedChanged",
                                      EventCallback.Factory.Create<bool>(this,
                                          (bool value) => ActualiteListingRequestDto.ActualiteVisibiliteFinDateAuIs = value));
        builder.CloseComponent();
        builder.AddMarkupContent(98, "\r\n                                        ");
        builder.OpenComponent<InputDatePicker>(99);
        builder.AddComponentParameter(100, "IsInFormGroup", false);
        builder.AddComponentParameter(101, "IsDisabled", ActualiteListingRequestDto.ActualiteVisibiliteFinDateAuIs.Reverse());
        builder.AddComponentParameter(102, "Value", ActualiteListingRequestDto.ActualiteVisibiliteFinDateAuValeur);
        builder.AddComponentParameter(103, "ValueChanged",
                                      EventCallback.Factory.Create<DateTime>(this,
                                          (DateTime value) => ActualiteListingRequestDto.ActualiteVisibiliteFinDateAuValeur = value));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(104, "\r\n\r\n                            ");

        builder.OpenElement(105, "article");
        builder.AddAttribute(106, "class", "col-4 txt-right");
        builder.OpenElement(107, "div");
        builder.AddAttribute(108, "class", "row margin-none justify-right align-bottom");
        builder.OpenElement(109, "a");
        // Shows results with the "show" sender, which passes the check even when the search term
        // is blank.
        builder.AddAttribute(110, "onclick",
                             EventCallback.Factory.Create<MouseEventArgs>(this,
                                 (MouseEventArgs e) => ShowActualiteAsync("show")));
        builder.AddAttribute(111, "class", "btn mr-0 bg-orange-light");
        builder.AddMarkupContent(112, "Afficher les résultats");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    #endregion
}
