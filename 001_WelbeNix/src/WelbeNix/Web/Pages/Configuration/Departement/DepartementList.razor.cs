/*
 * Shows administrators a searchable, sortable, paged list of departments, with row edit and
 * delete, an add button and an Excel export. OnInitializedAsync first secures a session: it uses
 * the cascaded one or tries an auto sign-in, and sends anyone without an administrator session to
 * logout. It then restores the last filter from browser history, or builds an empty one, and loads
 * the list. All reloads go through ShowDepartementAsync, which checks the filter, saves it to
 * history, clears the listing so a loading indicator shows, and fetches the page. The hand-written
 * render tree wires the listing, filter and popup events back to these methods.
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
using WelbeNix.Common.Dto.Departement;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Web.Components.Configuration.Departement;
using WelbeNix.Web.Components.Layout;
using WelbeNix.Web.Components.Shared.ContentLoading;
using WelbeNix.Web.Components.Shared.InputString;
using WelbeNix.Web.Components.Shared.Listing;
using WelbeNix.Web.Components.Shared.ToolTip;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Authentication;
using WelbeNix.Web.Services.Departement;

namespace WelbeNix.Web.Pages.Configuration.Departement
{
    /// <summary>
    /// The markup for this route is produced by the BuildRenderTree override below.
    /// </summary>
    [Route("/configuration/departement/list/")]
    public class DepartementList : ComponentBase
    {
        /// <summary>
        /// Used to store and restore the filter in history, and to show notifications, ask for
        /// delete confirmation and trigger file downloads.
        /// </summary>
        [Inject]
        private IJavascriptService? JavascriptService { get; set; } = default!;

        [Inject]
        private NavigationManager? NavigationManager { get; set; } = default!;

        [Inject]
        private IDepartementService? DepartementService { get; set; } = default!;

        [Inject]
        private IAuthenticationService? AuthenticationService { get; set; } = default!;

        /// <summary>
        /// Can be null on first load; OnInitializedAsync then fills it through auto sign-in before
        /// anything else is built.
        /// </summary>
        [CascadingParameter(Name = nameof(CurrentUtilisateurSessionDto))]
        protected UtilisateurSessionDto? CurrentUtilisateurSessionDto { get; set; } = default!;

        /// <summary>
        /// Raised after a successful auto sign-in so the ancestor that cascades the session can
        /// take up the new value.
        /// </summary>
        [CascadingParameter(Name = nameof(OnUtilisateurSessionChanged))]
        public EventCallback<UtilisateurSessionDto> OnUtilisateurSessionChanged { get; set; } = default!;

        /// <summary>
        /// Stays null until authorization passes in OnInitializedAsync; the render skips the title
        /// and header while it is null.
        /// </summary>
        protected PageHeaderContent? PageHeaderContent { get; set; } = default!;

        /// <summary>
        /// The current filter state, stored in history under the key
        /// "DepartementListingRequestDto". Its Sender records which control asked for the last
        /// load, and that value decides whether a blank search term is rejected.
        /// </summary>
        protected DepartementListingRequestDto? DepartementListingRequestDto { get; set; } = default!;
        /// <summary>
        /// Null means a load is in progress, and the render then shows ContentLoading instead of
        /// the listing. Its Paging is the base that the sort, page and page-size handlers build
        /// their next request from.
        /// </summary>
        protected ListingData? DepartementListingData { get; set; } = default!;

        /// <summary>
        /// Passed to DepartementEdit together with a change callback, so the child can write a new
        /// value back into this property.
        /// </summary>
        protected PopupContent<DepartementEditDto>? DepartementEditPopupContent { get; set; } = default!;

        /// <summary>
        /// The order is required: the session must exist and be an administrator before the header,
        /// filter and data are set up, and each redirect returns at once so nothing further loads.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            if (CurrentUtilisateurSessionDto is null)
            {
                // Runs only when no session was cascaded; a null result means sign-in failed.
                CurrentUtilisateurSessionDto = await AuthenticationService!.AutoSigningAsync();
                if (CurrentUtilisateurSessionDto is not null)
                {
                    await OnUtilisateurSessionChanged.InvokeAsync(CurrentUtilisateurSessionDto);
                }
                else
                {
                    // Leaves the page without a full reload and without replacing the history
                    // entry; the return stops the rest of initialization.
                    NavigationManager!.NavigateTo("authentication/logout/", false, false);
                    return;
                }
            }
            // The session is non-null here, either cascaded or just obtained through auto sign-in.
            if (!CurrentUtilisateurSessionDto.IsAdministrateur())
            {
                NavigationManager!.NavigateTo("authentication/logout/", false, false);
                return;
            }

            PageHeaderContent = new PageHeaderContent
            {
                PageTitle = "Départements",
                BackUrl = "home/",
                BreadCrumbs = [
                    new PageHeaderBreadCrumb("Accueil", "home/")
                ]
            };

            // Brings back the filter last saved by ShowDepartementAsync under the same key, so
            // returning to the page keeps the previous search.
            DepartementListingRequestDto = await JavascriptService!.HandleFilterHistoryAsync<DepartementListingRequestDto>($"{nameof(DepartementListingRequestDto)}");
            if (DepartementListingRequestDto is null)
            {
                // With no stored filter, the search term starts empty and Sender keeps its
                // default.
                ResetDepartementFilter();
            }

            // No sender is passed, so the restored Sender is reused by the blank-search check.
            await ShowAsync();
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Shared by initialization and the post-submit refresh; it reloads with the default
        /// paging.
        /// </summary>
        protected async Task ShowAsync()
        {
            await ShowDepartementAsync();
        }

        /// <summary>
        /// Replaces the whole DTO, which also drops any Sender that was set before.
        /// </summary>
        private void ResetDepartementFilter()
        {
            DepartementListingRequestDto = new DepartementListingRequestDto()
            {
                SearchTerm = string.Empty,
            };
        }

        /// <summary>
        /// Only a load triggered as "search" with a blank or whitespace term is refused, with a
        /// notification. Reset uses "show", so an empty term passes there.
        /// </summary>
        private async Task<bool> CheckShowDepartementAsync()
        {
            if (DepartementListingRequestDto!.Sender == "search" && string.IsNullOrWhiteSpace(DepartementListingRequestDto.SearchTerm))
            {
                await JavascriptService!.ShowNotificationAsync("Veuillez saisir le contenu de votre recherche.", "Rechercher", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                return false;
            }
            return true;
        }

        /// <summary>
        /// An empty sender keeps the previous Sender, and a null paging request falls back to the
        /// default sort. Sort and page handlers pass an empty sender, so after a "search" they
        /// still face the blank-term check if the box has since been cleared.
        /// </summary>
        private async Task ShowDepartementAsync(string sender = "", ListingPagingRequestDto? listingPagingRequestDto = null)
        {
            if (!string.IsNullOrEmpty(sender))
            {
                DepartementListingRequestDto!.Sender = sender;
            }

            if (!await CheckShowDepartementAsync())
            {
                return;
            }

            // Saved only after validation passes, so a refused search is never written to history.
            await JavascriptService!.SaveFilterHistoryAsync($"{nameof(DepartementListingRequestDto)}", DepartementListingRequestDto);

            // Setting the data to null first makes the listing area show the loading indicator
            // while the request runs.
            DepartementListingData = null;

            DepartementListingData = await DepartementService!.GetListingAsync(DepartementListingRequestDto!, listingPagingRequestDto ?? GetApplicationDefaultListingPagingRequestDto(), CurrentUtilisateurSessionDto!);
        }

        /// <summary>
        /// Sorts ascending on the department name column. Initial load, filter changes, deletes,
        /// post-submit refresh and the Excel export all use it.
        /// </summary>
        private static ListingPagingRequestDto GetApplicationDefaultListingPagingRequestDto()
        {
            return new ListingPagingRequestDto
            {
                SortColumnName = "DepartementNom ",
                SortDirection = SortDirectionEnum.Ascending,
            };
        }

        /// <summary>
        /// Dispatches on the action name; any name other than "edit" and "delete" does nothing.
        /// </summary>
        protected async Task ActionDepartementListingAsync(OnListingActionClickArgs args)
        {
            switch (args.Action.ActionName)
            {
                case "edit":
                    // The row identifier is read as a Guid; the popup opens only when the service
                    // returns an edit DTO.
                    var edit = await DepartementService!.GetEditDtoAsync(args.RowIdentifierValue.ToGuid());
                    if (edit.IsOk)
                    {
                        DepartementEditPopupContent = new PopupContent<DepartementEditDto>(edit.Content!,
                                                                                          "Modifier un département",
                                                                                          "col-4");
                    }
                    else
                    {
                        await JavascriptService!.ShowNotificationAsync(edit.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                    }
                    break;

                case "delete":
                    // If the user cancels, the method returns before any service call.
                    if (!await JavascriptService!.ConfirmDeleteAsync())
                    {
                        return;
                    }

                    var delete = await DepartementService!.DeleteAsync(args.RowIdentifierValue.ToGuid());
                    if (delete.IsOk)
                    {
                        // After a successful delete the list is reloaded with the default paging,
                        // so the user's sort and page selection are reset.
                        await ShowDepartementAsync();
                    }
                    else
                    {
                        await JavascriptService!.ShowNotificationAsync(delete.Message, "Erreur de suppression", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                    }
                    break;
            }
        }

        /// <summary>
        /// Sort, go-to-page and results-per-page all turn their event args into a paging request
        /// based on the current Paging, keeping the settings the click does not change. The Listing
        /// that raises them only exists while DepartementListingData is non-null.
        /// </summary>
        protected async Task SortDepartementListingAsync(OnListingSortClickArgs args)
        {
            await ShowDepartementAsync(string.Empty, args.ToListingPagingRequestDto(DepartementListingData!.Paging));
        }

        protected async Task GotoDepartementPageListingAsync(OnListingGotoPageClickArgs args)
        {
            await ShowDepartementAsync(string.Empty, args.ToListingPagingRequestDto(DepartementListingData!.Paging));
        }

        protected async Task SetDepartementResultPerPageListingAsync(OnListingSetResultPerPageClickArgs args)
        {
            await ShowDepartementAsync(string.Empty, args.ToListingPagingRequestDto(DepartementListingData!.Paging));
        }

        /// <summary>
        /// The export uses the current filter but always the default paging, not the sort or page
        /// shown on screen.
        /// </summary>
        protected async Task DownloadDepartementToExcelAsync()
        {
            var urlExcel = await DepartementService!.DownloadListingToExcelAsync(DepartementListingRequestDto!, GetApplicationDefaultListingPagingRequestDto(), CurrentUtilisateurSessionDto!);
            if (urlExcel.IsOk)
            {
                // The file name is the page title, a space, today's date as dd-MM-yyyy and
                // ".xlsx", passed through FileHelper.Format with "_", for example "Départements
                // dd-MM-yyyy.xlsx" before formatting.
                await JavascriptService!.DownloadFileAsync(urlExcel.Content!, FileHelper.Format(PageHeaderContent!.PageTitle + " " + DateTime.Today.ToString("dd-MM-yyyy") + ".xlsx", "_"));
            }
            else
            {
                await JavascriptService!.ShowNotificationAsync(urlExcel.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            }
        }

        protected void DepartementAdd()
        {
            // Adding reuses the edit popup with an empty DTO, so the popup opens in its editable form.
            DepartementEditPopupContent = new PopupContent<DepartementEditDto>(new DepartementEditDto(), "Ajouter un département", "col-4");
        }

        /// <summary>
        /// Called after the edit popup submits; it reloads through ShowAsync, so the previous
        /// Sender is kept and the default paging applies.
        /// </summary>
        protected async Task AfterSubmitDepartementEditAsync()
        {
            await ShowAsync();
        }

        /// <summary>
        /// The sequence numbers are fixed constants that Blazor uses to match frames between
        /// renders; they must stay unique and must not be computed at run time.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ConfigurationLayout>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(content =>
            {
                // The title and header appear only once initialization has set PageHeaderContent.
                if (PageHeaderContent != null)
                {
                    content.OpenComponent<PageTitle>(2);
                    content.AddAttribute(3, "ChildContent", (RenderFragment)(title => title.AddContent(4, PageHeaderContent.PageTitle)));
                    content.CloseComponent();
                    content.AddMarkupContent(5, "\r\n        ");
                    content.OpenComponent<PageHeader>(6);
                    content.AddComponentParameter(7, "Content", PageHeaderContent);
                    content.CloseComponent();
                }

                // The whole page body depends on a session; before auto sign-in finishes, only the
                // layout, and the header once set, render.
                if (CurrentUtilisateurSessionDto is not null)
                {
                    content.OpenElement(8, "section");
                    content.AddAttribute(9, "class", "row");
                    content.OpenElement(10, "article");
                    content.AddAttribute(11, "class", "col-10 ");
                    content.OpenElement(12, "div");
                    content.AddAttribute(13, "class", "card");
                    content.OpenElement(14, "div");
                    content.AddAttribute(15, "class", "card-body");
                    // The filter row needs the request DTO, which exists once it is restored from
                    // history or reset.
                    if (DepartementListingRequestDto is not null)
                    {
                        content.OpenElement(16, "div");
                        content.AddAttribute(17, "class", "row margin-none");

                        content.OpenComponent<InputString>(18);
                        content.AddComponentParameter(19, "FormGroupCssClass", "col");
                        content.AddComponentParameter(20, "Placeholder", "Rechercher");
                        content.AddComponentParameter(21, "MaxLength", (int?)100);
                        content.AddComponentParameter(22, "CssClass", "ico-search-black");
                        // Pressing Enter loads with the "search" sender, so a blank term triggers
                        // the warning instead of a fetch.
                        content.AddComponentParameter(23, "OnEnterKeyPress", EventCallback.Factory.Create<KeyboardEventArgs>(this, e => ShowDepartementAsync("search")));
                        content.AddComponentParameter(24, "Value", DepartementListingRequestDto.SearchTerm);
                        // Typing only updates the term in the DTO; nothing is fetched until a
                        // search is triggered.
                        content.AddComponentParameter(25, "ValueChanged", EventCallback.Factory.Create<string>(this, value => DepartementListingRequestDto.SearchTerm = value));
                        content.CloseComponent();
                        content.AddMarkupContent(26, "\r\n\r\n                                ");

                        content.OpenComponent<ToolTip>(27);
                        content.AddComponentParameter(28, "Text", "Réinitialiser le filtre");
                        content.AddAttribute(29, "ChildContent", (RenderFragment)(tip =>
                        {
                            tip.OpenElement(30, "a");
                            // Reset clears the filter and loads with "show", so the empty term is
                            // accepted and the cleared filter is saved to history.
                            tip.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
                            {
                                ResetDepartementFilter();
                                await ShowDepartementAsync("show");
                            }));
                            tip.AddAttribute(32, "class", "btn-ico bg-white mr-15 mb-10 border-grey ico-bin-black");
                            tip.CloseElement();
                        }));
                        content.CloseComponent();
                        content.AddMarkupContent(33, "\r\n\r\n                                ");

                        content.OpenElement(34, "a");
                        content.AddAttribute(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => ShowDepartementAsync("search")));
                        content.AddAttribute(36, "class", "btn margin-none bg-orange-light");
                        content.AddContent(37, "Rechercher");
                        content.CloseElement();

                        content.CloseElement();
                    }
                    content.CloseElement();
                    content.CloseElement();
                    content.CloseElement();
                    content.AddMarkupContent(38, "\r\n            ");

                    content.OpenElement(39, "article");
                    content.AddAttribute(40, "class", "col-2");
                    content.OpenElement(41, "div");
                    content.AddAttribute(42, "class", "card");
                    content.OpenElement(43, "div");
                    content.AddAttribute(44, "class", "card-body");
                    // The add link is rendered only for administrator sessions; the Excel link
                    // below is rendered for every session.
                    if (CurrentUtilisateurSessionDto.IsAdministrateur())
                    {
                        content.OpenComponent<NavLink>(45);
                        content.AddComponentParameter(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DepartementAdd));
                        content.AddComponentParameter(47, "class", "btn-small bg-white border-grey ico-add-square-black");
                        content.AddAttribute(48, "ChildContent", (RenderFragment)(link => link.AddMarkupContent(49, "Ajouter un département")));
                        content.CloseComponent();
                    }
                    content.OpenComponent<NavLink>(50);
                    content.AddComponentParameter(51, "class", "btn-small bg-white color-green-dark border-grey ico-file-excel-green");
                    content.AddComponentParameter(52, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DownloadDepartementToExcelAsync));
                    content.AddAttribute(53, "ChildContent", (RenderFragment)(link => link.AddContent(54, "Exporter vers Excel")));
                    content.CloseComponent();
                    content.CloseElement();
                    content.CloseElement();
                    content.CloseElement();
                    content.CloseElement();

                    content.OpenElement(55, "section");
                    content.AddAttribute(56, "class", "row");
                    content.OpenElement(57, "article");
                    content.AddAttribute(58, "class", "col-12");
                    // Null data means a load is pending, so ContentLoading takes the place of the
                    // listing.
                    if (DepartementListingData != null)
                    {
                        content.OpenComponent<Listing>(59);
                        content.AddComponentParameter(60, "ListingData", DepartementListingData);
                        // Each listing callback calls StateHasChanged after its handler completes,
                        // so the result of the reload is rendered.
                        content.AddComponentParameter(61, "OnListingActionClick", EventCallback.Factory.Create<OnListingActionClickArgs>(this, async args =>
                        {
                            await ActionDepartementListingAsync(args);
                            StateHasChanged();
                        }));
                        content.AddComponentParameter(62, "OnListingSortClick", EventCallback.Factory.Create<OnListingSortClickArgs>(this, async args =>
                        {
                            await SortDepartementListingAsync(args);
                            StateHasChanged();
                        }));
                        content.AddComponentParameter(63, "OnListingGotoPageClick", EventCallback.Factory.Create<OnListingGotoPageClickArgs>(this, async args =>
                        {
                            await GotoDepartementPageListingAsync(args);
                            StateHasChanged();
                        }));
                        content.AddComponentParameter(64, "OnListingSetResultPerPageClick", EventCallback.Factory.Create<OnListingSetResultPerPageClickArgs>(this, async args =>
                        {
                            await SetDepartementResultPerPageListingAsync(args);
                            StateHasChanged();
                        }));
                        content.CloseComponent();
                    }
                    else
                    {
                        content.OpenComponent<ContentLoading>(65);
                        content.AddComponentParameter(66, "CssClass", "grey");
                        content.CloseComponent();
                    }
                    content.CloseElement();
                    content.CloseElement();

                    // DepartementEdit is always rendered and receives the current popup content,
                    // which can be null; after a submit it triggers the list refresh.
                    content.OpenComponent<DepartementEdit>(67);
                    content.AddComponentParameter(68, "OnAfterSubmit", EventCallback.Factory.Create<DepartementEditDto>(this, async () =>
                    {
                        await AfterSubmitDepartementEditAsync();
                        StateHasChanged();
                    }));
                    content.AddComponentParameter(69, "PopupContent", DepartementEditPopupContent);
                    // Writes the child's new popup value back here, keeping this page's copy in
                    // step with the component.
                    content.AddComponentParameter(70, "PopupContentChanged", EventCallback.Factory.Create<PopupContent<DepartementEditDto>>(this, value => DepartementEditPopupContent = value));
                    content.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }
    }
}
