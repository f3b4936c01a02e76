/*
 * Blazor page that lists the sociétés (companies) for administrators and lets them search, sort,
 * page, export, add, edit and delete them. Initialisation resolves the user session, with an auto
 * sign-in if none is cascaded. It sends anyone without a session or admin rights to logout,
 * restores the last saved filter from browser-side history, and loads the first page. Every reload
 * goes through ShowSocieteAsync, which validates the search, saves the filter, clears the listing
 * and fetches a page. The render tree is written by hand. Its Listing and SocieteEdit children
 * call back into the handlers below, which share the filter, listing data and popup state held as
 * properties.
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
using WelbeNix.Common.Dto.Societe;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Web.Components.Configuration.Societe;
using WelbeNix.Web.Components.Layout;
using WelbeNix.Web.Components.Shared.ContentLoading;
using WelbeNix.Web.Components.Shared.InputString;
using WelbeNix.Web.Components.Shared.Listing;
using WelbeNix.Web.Components.Shared.ToolTip;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Authentication;
using WelbeNix.Web.Services.Societe;
using System;
using System.Threading.Tasks;

namespace WelbeNix.Web.Pages.Configuration.Societe
{
    [Route("/configuration/societe/list/")]
    public class SocieteList : ComponentBase
    {
        [Inject]
        private IJavascriptService JavascriptService { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private ISocieteService SocieteService { get; set; }

        [Inject]
        private IAuthenticationService AuthenticationService { get; set; }

        /// <summary>
        /// May be null when the page is opened directly; OnInitializedAsync then fills it locally
        /// and pushes it up through OnUtilisateurSessionChanged.
        /// </summary>
        [CascadingParameter(Name = "CurrentUtilisateurSessionDto")]
        protected UtilisateurSessionDto CurrentUtilisateurSessionDto { get; set; }

        [CascadingParameter(Name = "OnUtilisateurSessionChanged")]
        public EventCallback<UtilisateurSessionDto> OnUtilisateurSessionChanged { get; set; }

        /// <summary>
        /// Stays null until the access checks in OnInitializedAsync pass, and BuildLayoutContent
        /// skips the title and header while it is null.
        /// </summary>
        protected PageHeaderContent PageHeaderContent { get; set; }

        /// <summary>
        /// Current search filter, shared by rendering, ShowSocieteAsync and the filter history;
        /// null only before initialisation reaches the restore step.
        /// </summary>
        protected SocieteListingRequestDto SocieteListingRequestDto { get; set; }

        /// <summary>
        /// Null means "loading": BuildLayoutContent shows ContentLoading instead of the Listing
        /// while it is null.
        /// </summary>
        protected ListingData SocieteListingData { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Without a cascaded session, try an automatic sign-in and share a successful result
            // with the parent; on failure leave the page before any page state is set, so the
            // render stops after the empty header check.
            if (CurrentUtilisateurSessionDto == null)
            {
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
            // A signed-in user who is not an administrator is also sent to logout, and
            // PageHeaderContent stays null.
            if (!CurrentUtilisateurSessionDto.IsAdministrateur())
            {
                NavigationManager.NavigateTo("authentication/logout/");

                return;
            }

            PageHeaderContent = new PageHeaderContent
            {
                PageTitle = "Sociétés",
                BackUrl = "home/",
                BreadCrumbs = new System.Collections.Generic.List<PageHeaderBreadCrumb>
                {
                    new("Accueil", "home/")
                }
            };
            // Restores the filter saved under the key "SocieteListingRequestDto", the same key
            // ShowSocieteAsync saves under, so the list reopens with the last valid search.
            SocieteListingRequestDto = await JavascriptService.HandleFilterHistoryAsync<SocieteListingRequestDto>(
                nameof(SocieteListingRequestDto)
            );
            // Nothing saved yet, so start from an empty search term.
            if (SocieteListingRequestDto == null)
            {
                ResetSocieteFilter();
            }

            // Loads with no sender and default paging, so the first page sorted by code then name
            // is requested.
            await ShowAsync();

            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Shared reload entry used by initialisation and after an add or edit is submitted.
        /// </summary>
        protected async Task ShowAsync()
        {
            await ShowSocieteAsync();
        }

        /// <summary>
        /// Replaces the whole request object rather than clearing fields, so Sender and any other
        /// filter values return to their defaults; SearchTerm is set to an empty string, not null.
        /// </summary>
        private void ResetSocieteFilter()
        {
            SocieteListingRequestDto = new SocieteListingRequestDto
            {
                SearchTerm = string.Empty
            };
        }

        /// <summary>
        /// Only a request sent as "search" with a null, empty or whitespace term is refused, with a
        /// notification; other senders such as "show" or an unchanged one pass even with a blank
        /// term.
        /// </summary>
        private async Task<bool> CheckShowSocieteAsync()
        {
            if (SocieteListingRequestDto.Sender == "search" && string.IsNullOrWhiteSpace(SocieteListingRequestDto.SearchTerm))
            {
                await JavascriptService.ShowNotificationAsync(
                    "Veuillez saisir le contenu de votre recherche.", "Rechercher"
                    , NotificationIconEnum.Error
                    , NotificationColorEnum.OrangeLight
                );

                return false;
            }

            return true;
        }

        /// <summary>
        /// Single loading path: optional sender update, validation, filter save, clear, then fetch.
        /// An empty sender leaves the previous Sender in place, so a later sort or page change
        /// after a "search" is still checked against the current term.
        /// </summary>
        private async Task ShowSocieteAsync(string sender = "", ListingPagingRequestDto listingPagingRequestDto = null)
        {
            if (!string.IsNullOrEmpty(sender))
            {
                SocieteListingRequestDto.Sender = sender;
            }

            if (!await CheckShowSocieteAsync())
            {
                return;
            }

            // Saved only after validation succeeds, so the history keeps the last accepted filter.
            await JavascriptService.SaveFilterHistoryAsync<SocieteListingRequestDto>(
                nameof(SocieteListingRequestDto)
                , SocieteListingRequestDto
            );

            // Clearing first means any render while the request is pending shows the loading
            // indicator rather than stale rows.
            SocieteListingData = null;

            // With no paging given, as on initialisation, after delete or after a reset, the
            // default paging is used and the current sort and page are not carried over.
            SocieteListingData = await SocieteService.GetListingAsync(SocieteListingRequestDto
                , listingPagingRequestDto ?? GetApplicationDefaultListingPagingRequestDto()
                , CurrentUtilisateurSessionDto
            );
        }

        /// <summary>
        /// Built fresh on each call: sort on two comma-separated columns, code then name,
        /// ascending.
        /// </summary>
        private static ListingPagingRequestDto GetApplicationDefaultListingPagingRequestDto()
        {
            return new ListingPagingRequestDto()
            {
                SortColumnName = "SocieteCode, SocieteNom ",
                SortDirection = SortDirectionEnum.Ascending,
            };
        }

        /// <summary>
        /// Dispatches on the action name from the Listing row; names other than "edit" and "delete"
        /// do nothing. The row identifier is converted to a Guid for the service calls.
        /// </summary>
        protected async Task ActionSocieteListingAsync(OnListingActionClickArgs args)
        {
            switch (args.Action.ActionName)
            {
                case "edit":
                    // Loads the editable copy; on success setting the popup content makes
                    // SocieteEdit show it on the next render.
                    GenericContentResult<SocieteEditDto> response = await SocieteService.GetEditDtoAsync(args.RowIdentifierValue.ToGuid());
                    if (response.IsOk)
                    {
                        SocieteEditPopupContent = new PopupContent<SocieteEditDto>
                        (response.Content
                            , "Modifier une société", "col-4"
                        );
                    }
                    else
                    {
                        await JavascriptService.ShowNotificationAsync(
                        response.Message, "Erreur"
                        , NotificationIconEnum.Error
                        , NotificationColorEnum.OrangeLight
                        );
                    }
                    break;

                case "delete":
                    // Deletes only after the user confirms, and reloads the list only when the
                    // service reports success; otherwise the message is shown.
                    if (await JavascriptService.ConfirmDeleteAsync())
                    {
                        GenericResult removeResponse = await SocieteService.DeleteAsync(args.RowIdentifierValue.ToGuid());
                        if (removeResponse.IsOk)
                        {
                            await ShowSocieteAsync();
                        }
                        else
                        {
                            await JavascriptService.ShowNotificationAsync(
                            removeResponse.Message, "Erreur de suppression"
                            , NotificationIconEnum.Error
                            , NotificationColorEnum.OrangeLight
                            );
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Builds paging from the current Paging plus the clicked column; SocieteListingData is
        /// non-null here because the Listing that raises this event is only rendered when it is.
        /// </summary>
        protected async Task SortSocieteListingAsync(OnListingSortClickArgs args)
        {
            await ShowSocieteAsync(
                string.Empty
                , args.ToListingPagingRequestDto(SocieteListingData.Paging)
            );
        }

        /// <summary>
        /// Same pattern as sorting: the requested page is merged into the current paging before
        /// reloading.
        /// </summary>
        protected async Task GotoSocietePageListingAsync(OnListingGotoPageClickArgs args)
        {
            await ShowSocieteAsync(
                string.Empty
                , args.ToListingPagingRequestDto(SocieteListingData.Paging)
            );
        }

        /// <summary>
        /// Same pattern again, with the new page size merged into the current paging.
        /// </summary>
        protected async Task SetSocieteResultPerPageListingAsync(OnListingSetResultPerPageClickArgs args)
        {
            await ShowSocieteAsync(
                string.Empty
                , args.ToListingPagingRequestDto(SocieteListingData.Paging)
            );
        }

        /// <summary>
        /// Exports with the current filter but the default paging, not the sort or page shown on
        /// screen. The file name is the page title, a space and today's date as day-month-year,
        /// then ".xlsx", passed through FileHelper.Format with "_".
        /// </summary>
        protected async Task DownloadSocieteToExcelAsync()
        {
            GenericContentResult<string> response = await SocieteService.DownloadListingToExcelAsync(SocieteListingRequestDto, GetApplicationDefaultListingPagingRequestDto(), CurrentUtilisateurSessionDto);
            if (response.IsOk)
            {
                await JavascriptService.DownloadFileAsync(response.Content, FileHelper.Format(PageHeaderContent.PageTitle + " " + DateTime.Today.ToString("dd-MM-yyyy") + ".xlsx", "_"));
            }
            else
            {
                await JavascriptService.ShowNotificationAsync(
                response.Message, "Erreur"
                , NotificationIconEnum.Error
                , NotificationColorEnum.OrangeLight
                );
            }
        }

        #region ajout/modif d'une société

        /// <summary>
        /// Drives the SocieteEdit popup. It is set by SocieteAdd or the edit action and written
        /// back by SocieteEdit through PopupContentChanged.
        /// </summary>
        protected PopupContent<SocieteEditDto> SocieteEditPopupContent { get; set; }

        /// <summary>
        /// Opens the popup on a new empty SocieteEditDto with the add title and the "col-4" width
        /// class.
        /// </summary>
        protected void SocieteAdd()
        {
            SocieteEditPopupContent = new PopupContent<SocieteEditDto>
            (new SocieteEditDto()
                , "Ajouter une société"
                , "col-4"
            );
        }

        /// <summary>
        /// After a save, the search is cleared and the list reloads with default paging.
        /// </summary>
        protected async Task AfterSubmitSocieteEditAsync()
        {
            ResetSocieteFilter();
            await ShowAsync();
        }

        #endregion ajout/modif d'une société

        #region affichage

        /// <summary>
        /// Render tree written by hand. Sequence numbers are fixed per source position so Blazor
        /// can diff renders, and they must stay unique and stable. The layout uses 0–1, the content
        /// 2–15 and 38–70, and BuildSearchContent fills the 16–37 gap it is called in.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ConfigurationLayout>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)BuildLayoutContent);
            builder.CloseComponent();
        }

        private void BuildLayoutContent(RenderTreeBuilder builder)
        {
            // Title and header appear only once the access checks have set PageHeaderContent.
            if (PageHeaderContent != null)
            {
                builder.OpenComponent<PageTitle>(2);
                builder.AddAttribute(3, "ChildContent", (RenderFragment)(titleBuilder =>
                    titleBuilder.AddContent(4, PageHeaderContent.PageTitle)
                ));
                builder.CloseComponent();
                builder.AddMarkupContent(5, " ");
                builder.OpenComponent<PageHeader>(6);
                builder.AddComponentParameter(7, "Content", PageHeaderContent);
                builder.CloseComponent();
            }

            // No session means no cards, listing or popup are rendered.
            if (CurrentUtilisateurSessionDto == null)
            {
                return;
            }

            builder.OpenElement(8, "section");
            builder.AddAttribute(9, "class", "row");

            builder.OpenElement(10, "article");
            builder.AddAttribute(11, "class", "col-10");
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "card");
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "card-body");
            // The search bar needs the filter object, which exists only after initialisation
            // restores or resets it.
            if (SocieteListingRequestDto != null)
            {
                BuildSearchContent(builder);
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(38, " ");

            builder.OpenElement(39, "article");
            builder.AddAttribute(40, "class", "col-2");
            builder.OpenElement(41, "div");
            builder.AddAttribute(42, "class", "card");
            builder.OpenElement(43, "div");
            builder.AddAttribute(44, "class", "card-body");
            // The add button is shown only to administrators, while the export button below is
            // shown to any session that reaches this point.
            if (CurrentUtilisateurSessionDto.IsAdministrateur())
            {
                builder.OpenComponent<NavLink>(45);
                builder.AddComponentParameter(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SocieteAdd));
                builder.AddComponentParameter(47, "class", "btn-small bg-white border-grey ico-add-square-black");
                builder.AddAttribute(48, "ChildContent", (RenderFragment)(linkBuilder =>
                    linkBuilder.AddMarkupContent(49, "Ajouter une société")
                ));
                builder.CloseComponent();
            }
            builder.OpenComponent<NavLink>(50);
            builder.AddComponentParameter(51, "class", "btn-small bg-white color-green-dark border-grey ico-file-excel-green");
            builder.AddComponentParameter(52, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DownloadSocieteToExcelAsync));
            builder.AddAttribute(53, "ChildContent", (RenderFragment)(linkBuilder =>
                linkBuilder.AddContent(54, "Exporter vers Excel")
            ));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();

            builder.OpenElement(55, "section");
            builder.AddAttribute(56, "class", "row");
            builder.OpenElement(57, "article");
            builder.AddAttribute(58, "class", "col-12");
            // The Listing replaces the loading indicator once data has arrived.
            if (SocieteListingData != null)
            {
                builder.OpenComponent<Listing>(59);
                builder.AddComponentParameter(60, "ListingData", SocieteListingData);
                // Each Listing callback awaits its handler and then asks for a re-render so the
                // new listing or popup state is displayed.
                builder.AddComponentParameter(61, "OnListingActionClick", EventCallback.Factory.Create<OnListingActionClickArgs>(this, async args =>
                {
                    await ActionSocieteListingAsync(args);
                    StateHasChanged();
                }));
                builder.AddComponentParameter(62, "OnListingSortClick", EventCallback.Factory.Create<OnListingSortClickArgs>(this, async args =>
                {
                    await SortSocieteListingAsync(args);
                    StateHasChanged();
                }));
                builder.AddComponentParameter(63, "OnListingGotoPageClick", EventCallback.Factory.Create<OnListingGotoPageClickArgs>(this, async args =>
                {
                    await GotoSocietePageListingAsync(args);
                    StateHasChanged();
                }));
                builder.AddComponentParameter(64, "OnListingSetResultPerPageClick", EventCallback.Factory.Create<OnListingSetResultPerPageClickArgs>(this, async args =>
                {
                    await SetSocieteResultPerPageListingAsync(args);
                    StateHasChanged();
                }));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<ContentLoading>(65);
                builder.AddComponentParameter(66, "CssClass", "grey");
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();

            // SocieteEdit is always rendered; what it shows depends on the PopupContent passed in.
            builder.OpenComponent<SocieteEdit>(67);
            builder.AddComponentParameter(68, "OnAfterSubmit", EventCallback.Factory.Create<SocieteEditDto>(this, async () =>
            {
                await AfterSubmitSocieteEditAsync();
                StateHasChanged();
            }));
            builder.AddComponentParameter(69, "PopupContent", SocieteEditPopupContent);
            // Writes the popup state back so a change made inside the popup, such as closing it,
            // is kept by this page.
            builder.AddComponentParameter(70, "PopupContentChanged", EventCallback.Factory.Create<PopupContent<SocieteEditDto>>(this, value =>
            {
                SocieteEditPopupContent = value;
            }));
            builder.CloseComponent();
        }

        private void BuildSearchContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "row margin-none");

            builder.OpenComponent<InputString>(18);
            builder.AddComponentParameter(19, "FormGroupCssClass", "col");
            builder.AddComponentParameter(20, "Placeholder", "Rechercher");
            builder.AddComponentParameter(21, "MaxLength", (int?)100);
            builder.AddComponentParameter(22, "CssClass", "ico-search-black");
            // Enter in the search box triggers a "search" load, so a blank term is refused with a
            // notification.
            builder.AddComponentParameter(23, "OnEnterKeyPress", EventCallback.Factory.Create<KeyboardEventArgs>(this, e => ShowSocieteAsync("search")));
            builder.AddComponentParameter(24, "Value", SocieteListingRequestDto.SearchTerm);
            // Typing only updates SearchTerm; nothing is fetched until Enter or the search button.
            builder.AddComponentParameter(25, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
            {
                SocieteListingRequestDto.SearchTerm = value;
            }));
            builder.CloseComponent();

            builder.AddMarkupContent(26, " ");

            builder.OpenComponent<ToolTip>(27);
            builder.AddComponentParameter(28, "Text", "Réinitialiser le filtre");
            builder.AddAttribute(29, "ChildContent", (RenderFragment)(toolTipBuilder =>
            {
                toolTipBuilder.OpenElement(30, "a");
                // Reset clears the filter and reloads as "show", which the blank-term check lets
                // through even with an empty term.
                toolTipBuilder.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
                {
                    ResetSocieteFilter();
                    await ShowSocieteAsync("show");
                }));
                toolTipBuilder.AddAttribute(32, "class", "btn-ico bg-white mr-15 mb-10 border-grey ico-bin-black");
                toolTipBuilder.CloseElement();
            }));
            builder.CloseComponent();

            builder.AddMarkupContent(33, " ");

            builder.OpenElement(34, "a");
            // The search button runs the same "search" load as pressing Enter.
            builder.AddAttribute(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => ShowSocieteAsync("search")));
            builder.AddAttribute(36, "class", "btn margin-none bg-orange-light");
            builder.AddContent(37, "Rechercher");
            builder.CloseElement();

            builder.CloseElement();
        }

        #endregion affichage
    }
}
