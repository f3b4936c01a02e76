/*
 * Blazor page that lists application themes to administrators. It works out the user's session on
 * first load, builds a page header and loads the listing. The listing raises action, sort, page
 * and page-size events; each event calls the theme service and then reloads the list.
 * ThemeApplicationListingData is shared by loading and rendering: it is null while a load is
 * running, which shows a loader instead of the listing. Its Paging is also the base for the next
 * request. The render tree is built by hand, and the page body stays empty until both the session
 * and the header exist.
 */
using GaldeZa;
using GaldeZa.Dto;
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Web.Components.Layout;
using WelbeNix.Web.Components.Shared.CollapseCard;
using WelbeNix.Web.Components.Shared.ContentLoading;
using WelbeNix.Web.Components.Shared.Listing;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Application;
using WelbeNix.Web.Services.Authentication;

namespace WelbeNix.Web.Pages.Configuration.Application;

[Route("/configuration/theme-application/list/")]
public class ThemeApplicationList  : ComponentBase
{
    #region DependencyInjection Properties

    [Inject] private IJavascriptService JavascriptService { get; set; } = default!;

    [Inject] private NavigationManager NavigationManager { get; set; } = default!;

    [Inject] private IThemeApplicationService ThemeApplicationService { get; set; } = default!;

    [Inject] private IAuthenticationService AuthenticationService { get; set; } = default!;

    #endregion

    #region CascadingParameter Properties

    /// <summary>
    /// Comes from an ancestor component and may be null before anyone has signed in.
    /// OnInitializedAsync then fills it through auto sign-in.
    /// </summary>
    [CascadingParameter(Name = "CurrentUtilisateurSessionDto")]
    protected UtilisateurSessionDto? CurrentUtilisateurSessionDto { get; set; }

    /// <summary>
    /// Passes a session found by auto sign-in back up to the ancestor, so other components can use
    /// it too.
    /// </summary>
    [CascadingParameter(Name = "OnUtilisateurSessionChanged")]
    public EventCallback<UtilisateurSessionDto> OnUtilisateurSessionChanged { get; set; }

    #endregion

    #region Component Properties

    /// <summary>
    /// Stays null until the session and administrator checks pass. Rendering depends on it, so a
    /// redirected user sees no page body.
    /// </summary>
    protected PageHeaderContent? PageHeaderContent { get; set; }

    /// <summary>
    /// Null before the first load and again at the start of every reload. The render shows the
    /// loading placeholder whenever it is null.
    /// </summary>
    protected ListingData? ThemeApplicationListingData { get; set; }

    #endregion

    #region OnInitalized

    /// <summary>
    /// Runs in this order: get a session, check for administrator rights, build the header, then
    /// load data. Each redirect returns early, so the later steps never run.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        if (CurrentUtilisateurSessionDto == null)
        {
            // Only reached when no session was cascaded. If auto sign-in returns null, the user is
            // sent to logout.
            CurrentUtilisateurSessionDto = await AuthenticationService.AutoSigningAsync();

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

        // CurrentUtilisateurSessionDto is non-null here on both paths. It was either cascaded in
        // or just set by auto sign-in.
        if (!CurrentUtilisateurSessionDto.IsAdministrateur())
        {
            NavigationManager.NavigateTo("authentication/logout/");
            return;
        }

        // Setting this is what unlocks the page body in BuildRenderTree.
        PageHeaderContent = new PageHeaderContent
        {
            PageTitle = "Thématiques des applications",
            BackUrl = "home/",
            BreadCrumbs = new List<PageHeaderBreadCrumb>
            {
                new("Accueil", "home/")
            }
        };

        // Loads the first page with the default sort before the base initialisation finishes.
        await ShowAsync();

        await base.OnInitializedAsync();
    }

    #endregion

    #region RefreshContent Methods

    protected async Task ShowAsync()
    {
        await ShowThemeApplicationAsync();
    }

    /// <summary>
    /// Clears the data first so the render switches to the loader. A null request falls back to the
    /// default request, so reloads after edit, move or delete do not keep the current sort or page.
    /// </summary>
    private async Task ShowThemeApplicationAsync(ListingPagingRequestDto? listingPagingRequestDto = null)
    {
        ThemeApplicationListingData = null;
        ThemeApplicationListingData =
            await ThemeApplicationService.GetListingAsync(
                listingPagingRequestDto ?? GetThemeApplicationDefaultListingPagingRequestDto(),
                CurrentUtilisateurSessionDto);
    }

    #endregion

    #region Methods

    /// <summary>
    /// The default request sets only the sort column (the order column) and the ascending
    /// direction. Every other paging field keeps whatever default ListingPagingRequestDto gives it.
    /// </summary>
    private static ListingPagingRequestDto GetThemeApplicationDefaultListingPagingRequestDto()
    {
        return new ListingPagingRequestDto
        {
            SortColumnName = "ThemeApplicationOrdre ",
            SortDirection = SortDirectionEnum.Ascending
        };
    }

    #endregion

    #region Listing Methods

    /// <summary>
    /// Picks the action by its name. The row identifier is turned into a Guid for every action, and
    /// any other action name does nothing.
    /// </summary>
    protected async Task ActionThemeApplicationListingAsync(OnListingActionClickArgs args)
    {
        switch (args.Action.ActionName)
        {
            case "edit":

                // Leaves the page and opens the edit page for the chosen theme's id.
                NavigationManager.NavigateTo("configuration/theme-application/edit/" + args.RowIdentifierValue.ToGuid());
                break;

            case "moveup":

                // On success the list is reloaded so the new order shows. On failure the service's
                // message appears as a notification and the current list stays as it is.
                var moveUpResult = await ThemeApplicationService.MoveUpAsync(args.RowIdentifierValue.ToGuid());

                if (moveUpResult.IsOk)
                {
                    await ShowThemeApplicationAsync();
                }
                else
                {
                    await JavascriptService.ShowNotificationAsync(moveUpResult.Message, title: "Erreur", icon: NotificationIconEnum.Error, color: NotificationColorEnum.OrangeLight);
                }
                break;

            case "movedown":

                var moveDownResult = await ThemeApplicationService.MoveDownAsync(args.RowIdentifierValue.ToGuid());

                if (moveDownResult.IsOk)
                {
                    await ShowThemeApplicationAsync();
                }
                else
                {
                    await JavascriptService.ShowNotificationAsync(moveDownResult.Message, title: "Erreur", icon: NotificationIconEnum.Error, color: NotificationColorEnum.OrangeLight);
                }
                break;

            case "delete":

                // Asks the user to confirm. If the dialog returns false, nothing is deleted and
                // the list is not reloaded.
                var modalResult = await JavascriptService.ConfirmDeleteAsync();

                if (modalResult)
                {
                    var deleteResult = await ThemeApplicationService.DeleteAsync(args.RowIdentifierValue.ToGuid());

                    if (deleteResult.IsOk)
                    {
                        await ShowThemeApplicationAsync();
                    }
                    else
                    {
                        // A failed delete shows its own title, so it can be told apart from move
                        // errors.
                        await JavascriptService.ShowNotificationAsync(deleteResult.Message, icon: NotificationIconEnum.Error, title: "Erreur de suppression", color: NotificationColorEnum.OrangeLight);
                    }
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// These three handlers build the next request from the event arguments plus the current
    /// Paging. They can only fire from a rendered Listing, and that exists only while the data is
    /// non-null.
    /// </summary>
    protected async Task SortThemeApplicationListingAsync(OnListingSortClickArgs args)
    {
        await ShowThemeApplicationAsync(args.ToListingPagingRequestDto(ThemeApplicationListingData.Paging));
    }

    protected async Task GotoThemeApplicationPageListingAsync(OnListingGotoPageClickArgs args)
    {
        await ShowThemeApplicationAsync(args.ToListingPagingRequestDto(ThemeApplicationListingData.Paging));
    }

    protected async Task SetThemeApplicationResultPerPageListingAsync(OnListingSetResultPerPageClickArgs args)
    {
        await ShowThemeApplicationAsync(args.ToListingPagingRequestDto(ThemeApplicationListingData.Paging));
    }

    /// <summary>
    /// The export always uses the default request, whatever sort or page is on screen.
    /// </summary>
    protected async Task DownloadThemeApplicationToExcelAsync()
    {
        var downloadResult = await ThemeApplicationService.DownloadListingToExcelAsync(GetThemeApplicationDefaultListingPagingRequestDto(), CurrentUtilisateurSessionDto);

        if (downloadResult.IsOk)
        {
            // The file name is the page title, a space, today's date in dd-MM-yyyy form and
            // ".xlsx". That whole string then goes through FileHelper.Format with "_".
            await JavascriptService.DownloadFileAsync(downloadResult.Content, FileHelper.Format(PageHeaderContent.PageTitle + " " + DateTime.Today.ToString("dd-MM-yyyy") + ".xlsx", "_"));
        }
        else
        {
            await JavascriptService.ShowNotificationAsync(downloadResult.Message, title: "Erreur", icon: NotificationIconEnum.Error, color: NotificationColorEnum.OrangeLight);
        }
    }
    #endregion

    #region Render

    /// <summary>
    /// Builds the page in code rather than markup. Each call's sequence number is a fixed constant
    /// that Blazor uses to match render output between renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ConfigurationLayout>(0);
        builder.AddAttribute(1, "ChildContent", new RenderFragment(layoutBuilder =>
        {
            // The browser title and the page header appear as soon as the header is built.
            if (PageHeaderContent != null)
            {
                layoutBuilder.OpenComponent<PageTitle>(2);
                layoutBuilder.AddAttribute(3, "ChildContent", new RenderFragment(titleBuilder =>
                {
                    titleBuilder.AddContent(4, PageHeaderContent.PageTitle);
                }));
                layoutBuilder.CloseComponent();
                // Adds only layout whitespace between the title and the header.
                layoutBuilder.AddMarkupContent(5, "\r\n        ");
                layoutBuilder.OpenComponent<PageHeader>(6);
                layoutBuilder.AddComponentParameter(7, "Content", PageHeaderContent);
                layoutBuilder.CloseComponent();
            }

            // Nothing below is rendered until a session exists and the header is built. This avoids
            // drawing the page for a user who is about to be redirected.
            if (CurrentUtilisateurSessionDto != null && PageHeaderContent != null)
            {
                layoutBuilder.OpenElement(8, "section");
                layoutBuilder.AddAttribute(9, "class", "row");
                layoutBuilder.OpenElement(10, "article");
                layoutBuilder.AddAttribute(11, "class", "col-12");
                layoutBuilder.OpenComponent<CollapseCard>(12);
                // For example, "Thématiques des applications" becomes the card title "Liste des
                // thématiques des applications".
                layoutBuilder.AddComponentParameter(13, "Title", "Liste des " + PageHeaderContent.PageTitle.ToLower());
                layoutBuilder.AddAttribute(14, "TitleChildContent", new RenderFragment(titleBuilder =>
                {
                    // The add link needs administrator rights. The export link below is shown
                    // without that check.
                    if (CurrentUtilisateurSessionDto.IsAdministrateur())
                    {
                        titleBuilder.OpenComponent<NavLink>(15);
                        titleBuilder.AddComponentParameter(16, "href", "/configuration/theme-application/edit/");
                        titleBuilder.AddComponentParameter(17, "class", "btn-small bg-white border-grey ico-add-square-black");
                        titleBuilder.AddAttribute(18, "ChildContent", new RenderFragment(linkBuilder =>
                        {
                            linkBuilder.AddMarkupContent(19, "Ajouter une thématique");
                        }));
                        titleBuilder.CloseComponent();
                    }

                    titleBuilder.OpenComponent<NavLink>(20);
                    titleBuilder.AddComponentParameter(21, "class", "btn-small bg-white color-green-dark border-grey ico-file-excel-green");
                    // Clicking the export link runs DownloadThemeApplicationToExcelAsync.
                    titleBuilder.AddComponentParameter(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DownloadThemeApplicationToExcelAsync));
                    titleBuilder.AddAttribute(23, "ChildContent", new RenderFragment(linkBuilder =>
                    {
                        linkBuilder.AddContent(24, "Exporter vers Excel");
                    }));
                    titleBuilder.CloseComponent();
                }));
                layoutBuilder.AddAttribute(25, "ChildContent", new RenderFragment(contentBuilder =>
                {
                    // Shows the listing once data exists. Otherwise it falls through to the
                    // loader.
                    if (ThemeApplicationListingData != null)
                    {
                        contentBuilder.OpenComponent<Listing>(26);
                        contentBuilder.AddComponentParameter(27, "ListingData", ThemeApplicationListingData);
                        contentBuilder.AddComponentParameter(28, "OnListingActionClick", EventCallback.Factory.Create<OnListingActionClickArgs>(this, async args =>
                        {
                            await ActionThemeApplicationListingAsync(args);
                            // Re-renders after the handler and any reload it started have
                            // finished.
                            StateHasChanged();
                        }));
                        contentBuilder.AddComponentParameter(29, "OnListingSortClick", EventCallback.Factory.Create<OnListingSortClickArgs>(this, async args =>
                        {
                            await SortThemeApplicationListingAsync(args);
                            StateHasChanged();
                        }));
                        contentBuilder.AddComponentParameter(30, "OnListingGotoPageClick", EventCallback.Factory.Create<OnListingGotoPageClickArgs>(this, async args =>
                        {
                            await GotoThemeApplicationPageListingAsync(args);
                            StateHasChanged();
                        }));
                        contentBuilder.AddComponentParameter(31, "OnListingSetResultPerPageClick", EventCallback.Factory.Create<OnListingSetResultPerPageClickArgs>(this, async args =>
                        {
                            await SetThemeApplicationResultPerPageListingAsync(args);
                            StateHasChanged();
                        }));
                        contentBuilder.CloseComponent();
                        // Returns so the loader below is not added next to the listing.
                        return;
                    }

                    // Shown during the first load and during every reload, because
                    // ShowThemeApplicationAsync sets the data to null first.
                    contentBuilder.OpenComponent<ContentLoading>(32);
                    contentBuilder.AddComponentParameter(33, "CssClass", "grey");
                    contentBuilder.CloseComponent();
                }));
                // Closes the card, then the article, then the section, in the reverse order they
                // were opened.
                layoutBuilder.CloseComponent();
                layoutBuilder.CloseElement();
                layoutBuilder.CloseElement();
            }
        }));
        builder.CloseComponent();
    }

    #endregion
}
