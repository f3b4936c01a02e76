/*
 * Blazor page that lists PfUtilisateur records for administrators, with a search filter, an Excel
 * export and an add/edit popup. OnInitializedAsync first resolves the session: it auto-signs in
 * when no session cascades down, and sends non-administrators to logout. It then builds the
 * header, restores the last filter from history or resets it, and loads the listing. Every reload
 * goes through ShowPfUtilisateurAsync, which validates the search, saves the filter and fetches
 * one page. The render tree is built by hand, and the edit popup shares
 * PfUtilisateurEditPopupContent with the child PfUtilisateurEdit component through a value/changed
 * parameter pair.
 */
#pragma warning disable 1591

#region Using

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;

using GaldeZa.Dto;
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;

using WelbeNix.Common.Dto.PfUtilisateur;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Web.Components.Configuration.PfUtilisateur;
using WelbeNix.Web.Components.Layout;
using WelbeNix.Web.Components.Shared.ContentLoading;
using WelbeNix.Web.Components.Shared.InputString;
using WelbeNix.Web.Components.Shared.Listing;
using WelbeNix.Web.Components.Shared.ToolTip;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.PfUtilisateur;
using WelbeNix.Web.Services.Authentication;

#endregion

namespace WelbeNix.Web.Pages.Configuration.PfUtilisateur
{
    [Route("/configuration/pfutilisateur/list/")]
    public class PfUtilisateurList : ComponentBase
    {
        [Inject]
        private IJavascriptService JavascriptService { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private IPfUtilisateurService PfUtilisateurService { get; set; }

        [Inject]
        private IAuthenticationService AuthenticationService { get; set; }

        /// <summary>
        /// Supplied by an ancestor and may be null on first load; OnInitializedAsync then fills it
        /// itself and reports the new session upward through OnUtilisateurSessionChanged.
        /// </summary>
        [CascadingParameter(Name = "CurrentUtilisateurSessionDto")]
        protected UtilisateurSessionDto CurrentUtilisateurSessionDto { get; set; }

        [CascadingParameter(Name = "OnUtilisateurSessionChanged")]
        public EventCallback<UtilisateurSessionDto> OnUtilisateurSessionChanged { get; set; }

        #region Local layout

        /// <summary>
        /// Stays null until the session and administrator checks pass, and BuildLayoutContent skips
        /// the title and header while it is null.
        /// </summary>
        protected PageHeaderContent PageHeaderContent { get; set; }
        #endregion

        #region Local component

        /// <summary>
        /// Current filter state. Sender records which control triggered the last load and is read
        /// by CheckShowPfUtilisateurAsync.
        /// </summary>
        protected PfUtilisateurListingRequestDto PfUtilisateurListingRequestDto { get; set; }

        /// <summary>
        /// A null value means no data is loaded, and BuildListing then shows ContentLoading instead
        /// of Listing. The sort, page and page-size handlers read its Paging, so they depend on it
        /// being loaded.
        /// </summary>
        protected ListingData PfUtilisateurListingData { get; set; }

        /// <summary>
        /// Passed to PfUtilisateurEdit on every render; edit and add assign a new instance to hand
        /// it a DTO.
        /// </summary>
        protected PopupContent<PfUtilisateurEditDto> PfUtilisateurEditPopupContent { get; set; }

        #endregion

        protected override async Task OnInitializedAsync()
        {
            if (CurrentUtilisateurSessionDto == null)
            {
                // Runs only when no session cascaded down; a null result means sign-in failed.
                CurrentUtilisateurSessionDto = await AuthenticationService.AutoSigningAsync();
                if (CurrentUtilisateurSessionDto != null)
                {
                    await OnUtilisateurSessionChanged.InvokeAsync(CurrentUtilisateurSessionDto);
                }
                else
                {
                    NavigationManager.NavigateTo($"authentication/logout/");
                    // The return keeps the rest of initialization from running with a null
                    // session.
                    return;
                }
            }

            // A valid but non-administrator session is also sent to logout, so everything below
            // runs only for administrators.
            if (!CurrentUtilisateurSessionDto.IsAdministrateur())
            {
                NavigationManager.NavigateTo($"authentication/logout/");
                return;
            }
            #region Define the page content

            PageHeaderContent = new PageHeaderContent()
            {
                PageTitle = "PF",
                BackUrl = "home/",
                BreadCrumbs = new List<PageHeaderBreadCrumb>()
                {
                    new PageHeaderBreadCrumb("Accueil", "home/")
                }
            };

            #endregion

            #region Define component

            // Reads the filter stored under the key nameof(PfUtilisateurListingRequestDto), the
            // same key that SaveFilterHistoryAsync writes, so coming back to the page keeps the
            // previous search.
            PfUtilisateurListingRequestDto = await JavascriptService.HandleFilterHistoryAsync<PfUtilisateurListingRequestDto>(nameof(PfUtilisateurListingRequestDto));
            if (PfUtilisateurListingRequestDto == null)
            {
                ResetPfUtilisateurFilter();
            }

            // Called with no sender and no paging, so the restored Sender is kept and the default
            // sort is used.
            await ShowAsync();

            #endregion

            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Parameterless entry point used at startup and after a popup submit.
        /// </summary>
        protected async Task ShowAsync()
        {
            await ShowPfUtilisateurAsync();
        }

        #region Method's action

        /// <summary>
        /// Replaces the whole DTO instead of clearing fields, so Sender and any other filter
        /// properties are dropped and only an empty SearchTerm remains.
        /// </summary>
        private void ResetPfUtilisateurFilter()
        {
            #region Filter

            PfUtilisateurListingRequestDto = new PfUtilisateurListingRequestDto()
            {
                SearchTerm = string.Empty
            };

            #endregion
        }

        /// <summary>
        /// Blocks only the case where the load was triggered by a search with a blank term.
        /// Example: Sender "search" with SearchTerm "   " shows a notification and returns false,
        /// while Sender "show" with the same term returns true.
        /// </summary>
        private async Task<bool> CheckShowPfUtilisateurAsync()
        {
            if (PfUtilisateurListingRequestDto.Sender == "search" && string.IsNullOrWhiteSpace(PfUtilisateurListingRequestDto.SearchTerm))
            {
                await JavascriptService.ShowNotificationAsync("Veuillez saisir le contenu de votre recherche.", "Rechercher",
                    NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                return false;
            }

            return true;
        }

        /// <summary>
        /// An empty sender leaves the previous Sender in place. After a search, Sender stays
        /// "search", so later sort or page calls are refused too if the term has since been
        /// cleared.
        /// </summary>
        private async Task ShowPfUtilisateurAsync(string sender = "", ListingPagingRequestDto listingPagingRequestDto = null)
        {
            if (!string.IsNullOrEmpty(sender))
            {
                PfUtilisateurListingRequestDto.Sender = sender;
            }

            if (!await CheckShowPfUtilisateurAsync())
            {
                return;
            }

            // The filter is saved before the fetch and only when validation passed.
            await JavascriptService.SaveFilterHistoryAsync<PfUtilisateurListingRequestDto>(nameof(PfUtilisateurListingRequestDto), PfUtilisateurListingRequestDto);

            // Clearing the data first lets BuildListing show ContentLoading while the fetch is
            // pending, whenever a render happens in between.
            PfUtilisateurListingData = null;
            // With no explicit paging, the default sort is used, which also resets to whatever
            // page the default DTO implies.
            PfUtilisateurListingData = await PfUtilisateurService.GetListingAsync(PfUtilisateurListingRequestDto, (listingPagingRequestDto ?? GetApplicationDefaultListingPagingRequestDto()), CurrentUtilisateurSessionDto);
        }

        /// <summary>
        /// Default paging used for the first load, for reloads after delete or reset, and always
        /// for the Excel export, so the export ignores the user's current sort and page.
        /// SortColumnName holds two comma-separated columns and is passed through as written.
        /// </summary>
        private static ListingPagingRequestDto GetApplicationDefaultListingPagingRequestDto()
        {
            return new ListingPagingRequestDto()
            {
                SortColumnName = "PfUtilisateurCode, PfUtilisateurNom ",
                SortDirection = SortDirectionEnum.Ascending

            };
        }

        #endregion

        #region Action
        /// <summary>
        /// Dispatches on the action name sent by Listing and ignores unknown names; the row
        /// identifier is converted with ToGuid before each service call.
        /// </summary>
        protected async Task ActionPfUtilisateurListingAsync(OnListingActionClickArgs args)
        {
            switch (args.Action.ActionName)
            {
                case "edit":
                    GenericContentResult<PfUtilisateurEditDto> resultEdit = await PfUtilisateurService.GetEditDtoAsync(args.RowIdentifierValue.ToGuid());
                    if (resultEdit.IsOk)
                    {
                        // Assigning new content is what hands the loaded DTO to PfUtilisateurEdit;
                        // on failure the previous popup content is left unchanged.
                        PfUtilisateurEditPopupContent = new PopupContent<PfUtilisateurEditDto>(resultEdit.Content, "Modifier un PF", "col-4", true);
                    }
                    else
                    {
                        await JavascriptService.ShowNotificationAsync(resultEdit.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                    }
                    break;

                case "delete":
                    // If the user declines the confirmation, nothing is deleted or reloaded.
                    if (await JavascriptService.ConfirmDeleteAsync())
                    {
                        GenericResult result = await PfUtilisateurService.DeleteAsync(args.RowIdentifierValue.ToGuid());
                        if (result.IsOk)
                        {
                            // Reloads with the current filter but no paging, so sort and page go
                            // back to the defaults after a delete.
                            await ShowPfUtilisateurAsync();
                        }
                        else
                        {
                            await JavascriptService.ShowNotificationAsync(result.Message, "Erreur de suppression", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                        }
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// The sort, go-to-page and results-per-page handlers all merge their click into the
        /// current Paging and pass an empty sender, so the last Sender still applies. Listing is
        /// rendered only when PfUtilisateurListingData is non-null, which makes its Paging
        /// available here.
        /// </summary>
        protected async Task SortPfUtilisateurListingAsync(OnListingSortClickArgs args)
        {
            await ShowPfUtilisateurAsync(string.Empty, args.ToListingPagingRequestDto(PfUtilisateurListingData.Paging));
        }

        protected async Task GotoPfUtilisateurPageListingAsync(OnListingGotoPageClickArgs args)
        {
            await ShowPfUtilisateurAsync(string.Empty, args.ToListingPagingRequestDto(PfUtilisateurListingData.Paging));
        }

        protected async Task SetPfUtilisateurResultPerPageListingAsync(OnListingSetResultPerPageClickArgs args)
        {
            await ShowPfUtilisateurAsync(string.Empty, args.ToListingPagingRequestDto(PfUtilisateurListingData.Paging));
        }

        protected async Task DownloadPfUtilisateurToExcelAsync()
        {
            // Uses the current filter but the default paging.
            GenericContentResult<string> result = await PfUtilisateurService.DownloadListingToExcelAsync(PfUtilisateurListingRequestDto, GetApplicationDefaultListingPagingRequestDto(), CurrentUtilisateurSessionDto);
            if (result.IsOk)
            {
                // The file name is the page title followed by today's date as dd-MM-yyyy and
                // ".xlsx", for example "PF 31-12-yyyy.xlsx" in form, passed through
                // FileHelper.Format with "_".
                await JavascriptService.DownloadFileAsync(result.Content, FileHelper.Format(($"{PageHeaderContent.PageTitle} {DateTime.Today.ToString("dd-MM-yyyy")}.xlsx"), "_"));
            }
            else
            {
                await JavascriptService.ShowNotificationAsync(result.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            }
        }

        protected void PfUtilisateurAdd()
        {
            // Add reuses the edit popup with an empty DTO; only the DTO and the title differ from
            // edit.
            PfUtilisateurEditPopupContent = new PopupContent<PfUtilisateurEditDto>(new PfUtilisateurEditDto(), "Ajouter un PF", "col-4", true);
        }

        protected async Task AfterSubmitPfUtilisateurEditAsync()
        {
            // After a submit the search term is discarded and the listing reloads from the first
            // default view.
            ResetPfUtilisateurFilter();
            await ShowAsync();
        }

        #endregion

        #region Render

        /// <summary>
        /// Sequence numbers are fixed per call site so the renderer can match frames across
        /// renders. Nested RenderFragment lambdas start again at 0 because each fragment has its
        /// own sequence space.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ConfigurationLayout>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)BuildLayoutContent);
            builder.CloseComponent();
        }

        private void BuildLayoutContent(RenderTreeBuilder builder)
        {
            if (PageHeaderContent != null)
            {
                builder.OpenComponent<PageTitle>(0);
                builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(0, PageHeaderContent.PageTitle)));
                builder.CloseComponent();

                builder.OpenComponent<PageHeader>(2);
                builder.AddComponentParameter(3, "Content", PageHeaderContent);
                builder.CloseComponent();
            }

            // During the first render before the session is resolved, only the header (if any) is
            // emitted.
            if (CurrentUtilisateurSessionDto == null)
            {
                return;
            }

            // The filter card (col-10) and the action card (col-2) share one row; the listing and
            // popup follow outside it.
            builder.OpenElement(10, "section");
            builder.AddAttribute(11, "class", "row");

            BuildFilterCard(builder);
            BuildActionCard(builder);

            builder.CloseElement();

            BuildListing(builder);
            BuildEditPopup(builder);
        }

        private void BuildFilterCard(RenderTreeBuilder builder)
        {
            builder.OpenElement(20, "article");
            builder.AddAttribute(21, "class", "col-10");
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "card");
            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "card-body");

            // The filter controls appear only once the filter DTO exists, which prevents binding
            // to a null SearchTerm.
            if (PfUtilisateurListingRequestDto != null)
            {
                builder.OpenElement(26, "div");
                builder.AddAttribute(27, "class", "row margin-none");

                builder.OpenComponent<InputString>(28);
                builder.AddComponentParameter(29, "FormGroupCssClass", "col");
                builder.AddComponentParameter(30, "Placeholder", "Rechercher");
                builder.AddComponentParameter(31, "MaxLength", (int?)100);
                builder.AddComponentParameter(32, "CssClass", "ico-search-black");
                // Enter and the Rechercher button both pass "search" and are subject to the
                // blank-term check. The reset button passes "show", which always passes the check.
                builder.AddComponentParameter(33, "OnEnterKeyPress", EventCallback.Factory.Create<KeyboardEventArgs>(this, e => ShowPfUtilisateurAsync("search")));
                builder.AddComponentParameter(34, "Value", PfUtilisateurListingRequestDto.SearchTerm);
                // Typing only updates the term; nothing reloads until Enter or a button is used.
                builder.AddComponentParameter(35, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
                {
                    PfUtilisateurListingRequestDto.SearchTerm = value;
                }));
                builder.CloseComponent();

                builder.OpenComponent<ToolTip>(36);
                builder.AddComponentParameter(37, "Text", "Réinitialiser le filtre");
                builder.AddAttribute(38, "ChildContent", (RenderFragment)(toolTipBuilder =>
                {
                    toolTipBuilder.OpenElement(0, "a");
                    // Resets before loading so the saved history also holds the cleared filter.
                    toolTipBuilder.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
                    {
                        ResetPfUtilisateurFilter();
                        await ShowPfUtilisateurAsync("show");
                    }));
                    toolTipBuilder.AddAttribute(2, "class", "btn-ico bg-white mr-15 mb-10 border-grey ico-bin-black");
                    toolTipBuilder.CloseElement();
                }));
                builder.CloseComponent();

                builder.OpenElement(39, "a");
                builder.AddAttribute(40, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => ShowPfUtilisateurAsync("search")));
                builder.AddAttribute(41, "class", "btn margin-none bg-orange-light");
                builder.AddContent(42, "Rechercher");
                builder.CloseElement();

                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildActionCard(RenderTreeBuilder builder)
        {
            builder.OpenElement(50, "article");
            builder.AddAttribute(51, "class", "col-2");
            builder.OpenElement(52, "div");
            builder.AddAttribute(53, "class", "card");
            builder.OpenElement(54, "div");
            builder.AddAttribute(55, "class", "card-body");

            // The add link is emitted only for administrators; the Excel link below is emitted
            // unconditionally.
            if (CurrentUtilisateurSessionDto.IsAdministrateur())
            {
                builder.OpenComponent<NavLink>(56);
                builder.AddAttribute(57, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, PfUtilisateurAdd));
                builder.AddAttribute(58, "class", "btn-small bg-white border-grey ico-add-square-black");
                builder.AddAttribute(59, "ChildContent", (RenderFragment)(linkBuilder => linkBuilder.AddContent(0, "Ajouter un PF")));
                builder.CloseComponent();
            }

            builder.OpenComponent<NavLink>(60);
            builder.AddAttribute(61, "class", "btn-small bg-white color-green-dark border-grey ico-file-excel-green");
            builder.AddAttribute(62, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DownloadPfUtilisateurToExcelAsync));
            builder.AddAttribute(63, "ChildContent", (RenderFragment)(linkBuilder => linkBuilder.AddContent(0, "Exporter vers Excel")));
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildListing(RenderTreeBuilder builder)
        {
            builder.OpenElement(70, "section");
            builder.AddAttribute(71, "class", "row");
            builder.OpenElement(72, "article");
            builder.AddAttribute(73, "class", "col-12");

            // Switches between the grid and a loading indicator depending on whether data has been
            // fetched.
            if (PfUtilisateurListingData != null)
            {
                builder.OpenComponent<Listing>(74);
                builder.AddComponentParameter(75, "ListingData", PfUtilisateurListingData);
                builder.AddComponentParameter(76, "OnListingActionClick", EventCallback.Factory.Create<OnListingActionClickArgs>(this, async args =>
                {
                    await ActionPfUtilisateurListingAsync(args);
                    // StateHasChanged after each handler makes the new data or popup content
                    // render once the awaited work ends.
                    StateHasChanged();
                }));
                builder.AddComponentParameter(77, "OnListingSortClick", EventCallback.Factory.Create<OnListingSortClickArgs>(this, async args =>
                {
                    await SortPfUtilisateurListingAsync(args);
                    StateHasChanged();
                }));
                builder.AddComponentParameter(78, "OnListingGotoPageClick", EventCallback.Factory.Create<OnListingGotoPageClickArgs>(this, async args =>
                {
                    await GotoPfUtilisateurPageListingAsync(args);
                    StateHasChanged();
                }));
                builder.AddComponentParameter(79, "OnListingSetResultPerPageClick", EventCallback.Factory.Create<OnListingSetResultPerPageClickArgs>(this, async args =>
                {
                    await SetPfUtilisateurResultPerPageListingAsync(args);
                    StateHasChanged();
                }));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<ContentLoading>(80);
                builder.AddComponentParameter(81, "CssClass", "grey");
                builder.CloseComponent();
            }

            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildEditPopup(RenderTreeBuilder builder)
        {
            // Always rendered, even when PfUtilisateurEditPopupContent is null.
            builder.OpenComponent<PfUtilisateurEdit>(90);
            builder.AddComponentParameter(91, "OnAfterSubmit", EventCallback.Factory.Create<PfUtilisateurEditDto>(this, async () =>
            {
                await AfterSubmitPfUtilisateurEditAsync();
                // Re-renders after the filter reset and reload triggered by a successful submit.
                StateHasChanged();
            }));
            builder.AddComponentParameter(92, "PopupContent", PfUtilisateurEditPopupContent);
            // Lets PfUtilisateurEdit write a new value back into the shared field, which keeps
            // both sides in step on the next render.
            builder.AddComponentParameter(93, "PopupContentChanged", EventCallback.Factory.Create<PopupContent<PfUtilisateurEditDto>>(this, value =>
            {
                PfUtilisateurEditPopupContent = value;
            }));
            builder.CloseComponent();
        }

        #endregion
    }
}
#pragma warning restore 1591
