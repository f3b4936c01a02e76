/*
 * Blazor page that lists application users for administrators and managers, with a filter panel,
 * paging, sorting, deletion and two Excel exports. OnInitializedAsync makes sure a session exists,
 * restores the last filter from browser history or builds a default one, and applies any route
 * Filter preset. It then loads the first page. Every listing reload goes through
 * ShowUtilisateurAsync, which checks the filter, saves it back under the same history key and asks
 * IUtilisateurService for the rows. The markup is built by hand in BuildRenderTree,
 * BuildPageContent and BuildFilterContent. Their bound controls write straight into the shared
 * UtilisateurListingRequestDto, so edited criteria only reach the server on the next reload.
 */
using GaldeZa.Enums;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Common.Enums.StatutUtilisateurApplication;
using WelbeNix.Common.Enums.Utilisateur;
using WelbeNix.Web.Components.Layout;
using WelbeNix.Web.Components.Shared.AutoComplete;
using WelbeNix.Web.Components.Shared.CheckBoxList;
using WelbeNix.Web.Components.Shared.ContentLoading;
using WelbeNix.Web.Components.Shared.DropDownList;
using WelbeNix.Web.Components.Shared.InputString;
using WelbeNix.Web.Components.Shared.Listing;
using WelbeNix.Web.Components.Shared.RadioButtonList;
using WelbeNix.Web.Components.Shared.ToolTip;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Authentication;
using WelbeNix.Web.Services.Utilisateur;
using GaldeZa.Dto;
using GaldeZa.Helpers;
using GaldeZa.Constants;

namespace WelbeNix.Web.Pages.Configuration.Utilisateur
{
    /// <summary>
    /// The optional Filter segment carries a preset name that OnInitializedAsync compares, ignoring
    /// case, with enum member names. An unknown name leaves the restored or default filter
    /// unchanged.
    /// </summary>
    [Route("/configuration/utilisateur/list/{Filter?}")]
    public class UtilisateurList : ComponentBase
    {
        [Inject]
        private IJavascriptService JavascriptService { get; set; } = null!;

        [Inject]
        private NavigationManager NavigationManager { get; set; } = null!;

        [Inject]
        private IUtilisateurService UtilisateurService { get; set; } = null!;

        [Inject] 
        private IAuthenticationService AuthenticationService { get; set; } = null!;

        /// <summary>
        /// The session cascades from an ancestor and may be null on a direct page load. In that
        /// case OnInitializedAsync fills it by auto sign-in and reports it upward through
        /// OnUtilisateurSessionChanged.
        /// </summary>
        [CascadingParameter(Name = "CurrentUtilisateurSessionDto")]
        protected UtilisateurSessionDto? CurrentUtilisateurSessionDto { get; set; } = null!;

        /// <summary>
        /// Invoked only after a successful auto sign-in, so the ancestor that owns the session
        /// value can store it and cascade it to other components.
        /// </summary>
        [CascadingParameter(Name = "OnUtilisateurSessionChanged")]
        public EventCallback<UtilisateurSessionDto?> OnUtilisateurSessionChanged { get; set; }

        /// <summary>
        /// Data source URI for the agency drop-down. It starts unfiltered, and
        /// SocieteOnSelectedItemChanged rewrites it to add the chosen company's id as a query
        /// parameter.
        /// </summary>
        protected string SocieteAgenceApiRequestUri { get; set; } = string.Empty;

        [Parameter]
        public string? Filter { get; set; }

        protected PageHeaderContent? PageHeaderContent { get; set; }
        /// <summary>
        /// Assigned during OnInitializedAsync, either from history or by ResetUtilisateurFilter.
        /// The first render can run while initialisation is still awaiting, so BuildPageContent
        /// checks it for null before drawing the filters.
        /// </summary>
        protected UtilisateurListingRequestDto UtilisateurListingRequestDto { get; set; } = null!;
        /// <summary>
        /// Null means "loading": the list section shows ContentLoading instead of the Listing, and
        /// ShowUtilisateurAsync clears it before each fetch.
        /// </summary>
        protected ListingData? UtilisateurListingData { get; set; }
        protected PopupContent<UtilisateurAddDto>? UtilisateurAddPopupContent { get; set; }
        /// <summary>
        /// When true, the Application drop-down is greyed out. It is recomputed only by
        /// UtilisateurApplicationEnAttenteManagerOnSelectedItemChanged, when one of the two pending
        /// radios changes.
        /// </summary>
        protected bool ApplicationIsDisabled { get; set; } = false;

        protected override async Task OnInitializedAsync()
        {
            // Without a cascaded session, one auto sign-in attempt is made. Failure sends the user
            // to logout and stops initialisation, so nothing below runs and no listing is loaded.
            if (CurrentUtilisateurSessionDto == null)
            {
                CurrentUtilisateurSessionDto = await AuthenticationService.AutoSigningAsync();
                if (CurrentUtilisateurSessionDto != null) await OnUtilisateurSessionChanged.InvokeAsync(CurrentUtilisateurSessionDto);
                else
                {
                    NavigationManager.NavigateTo("authentication/logout/");
                    return;
                }
            }

            // Past the previous block the session is non-null. Users who are neither administrator
            // nor manager are logged out rather than shown the page.
            if (CurrentUtilisateurSessionDto.IsAdministrateurOrManager() == false)
            {
                NavigationManager.NavigateTo("authentication/logout/");
                return;
            }

            //Page header
            PageHeaderContent = new PageHeaderContent
            {
                PageTitle = "Utilisateurs",
                BackUrl = "home/",
                BreadCrumbs = new List<PageHeaderBreadCrumb>
                {
                    new ("Accueil", "home/")
                }
            };

            // Default agency source with no company restriction, matching the "all" company
            // selection of a fresh filter.
            SocieteAgenceApiRequestUri = "SocieteAgence/GetListOfGenericString";

            // Reads back the filter stored under the key that ShowUtilisateurAsync saves with. The
            // user therefore returns to the criteria of their last successful reload.
            UtilisateurListingRequestDto = await JavascriptService.HandleFilterHistoryAsync<UtilisateurListingRequestDto>("UtilisateurListingRequestDto");

            // Nothing was stored, so a default filter is built. After this point
            // UtilisateurListingRequestDto is non-null on both paths.
            if (UtilisateurListingRequestDto == null)
            {
                ResetUtilisateurFilter();
            }

            //filtre appliqué depuis le menu de droite dans les listes de validation utilisateur
            if (!string.IsNullOrEmpty(Filter) && UtilisateurListingRequestDto != null)
            {
                //application(s) en attente de validation par leur manager (lien de l'accueil d'un manager)
                if (Filter.Equals(StatutUtilisateurApplicationEnum.EnAttenteValidationManager.ToString(), StringComparison.CurrentCultureIgnoreCase))
                {
                    // The pending-for-manager case selects the statuses of users who may have
                    // requests and fixes the manager to the current user. The "pending manager"
                    // radio is set to true.
                    UtilisateurListingRequestDto.StatutUtilisateurSelectedItems =
                    [
                        new GenericStringItem(((byte)StatutUtilisateurEnum.AValider).ToString(), StatutUtilisateur.ToString(StatutUtilisateurEnum.AValider)),
                        new GenericStringItem(((byte)StatutUtilisateurEnum.Actif).ToString(), StatutUtilisateur.ToString(StatutUtilisateurEnum.Actif)),
                        new GenericStringItem(((byte)StatutUtilisateurEnum.Anomalie).ToString(), StatutUtilisateur.ToString(StatutUtilisateurEnum.Anomalie))
                    ];
                    // The manager-pending radio is forced to its true item. The other criteria
                    // restored from history stay as they were, so the preset only narrows them.
                    UtilisateurListingRequestDto.UtilisateurApplicationEnAttenteManagerSelectedItem = BooleanHelper.ToGenericStringItem(true);
                    // Pins the manager filter to the logged-in user, giving "my users whose
                    // applications wait for my validation".
                    UtilisateurListingRequestDto.UtilisateurManagerSelectedItem = CurrentUtilisateurSessionDto.ToGenericStringItem();
                }

                //application(s) en attente d'activation par leur responsable d'application (lien de l'accueil d'un administrateur)
                else if (Filter.Equals(StatutUtilisateurApplicationEnum.EnAttenteActivation.ToString(), StringComparison.CurrentCultureIgnoreCase))
                {
                    // Same three statuses as the manager-pending preset: to be validated, active
                    // and anomaly. This keeps inactive users out of the activation list.
                    UtilisateurListingRequestDto.StatutUtilisateurSelectedItems =
                    [
                        new GenericStringItem(((byte)StatutUtilisateurEnum.AValider).ToString(), StatutUtilisateur.ToString(StatutUtilisateurEnum.AValider)),
                        new GenericStringItem(((byte)StatutUtilisateurEnum.Actif).ToString(), StatutUtilisateur.ToString(StatutUtilisateurEnum.Actif)),
                        new GenericStringItem(((byte)StatutUtilisateurEnum.Anomalie).ToString(), StatutUtilisateur.ToString(StatutUtilisateurEnum.Anomalie))
                    ];
                    // Forces the activation-pending radio to true. The manager-pending radio keeps
                    // whatever value was restored or defaulted.
                    UtilisateurListingRequestDto.UtilisateurApplicationEnAttenteResponsableApplicationSelectedItem = BooleanHelper.ToGenericStringItem(true);
                    // Pins the application-owner filter to the logged-in user, so the list shows
                    // applications that this user must activate.
                    UtilisateurListingRequestDto.ApplicationUtilisateurResponsableSelectedItem = CurrentUtilisateurSessionDto.ToGenericStringItem();
                }

                else if (Filter.Equals(StatutUtilisateurEnum.AValider.ToString(), StringComparison.CurrentCultureIgnoreCase))
                {
                    // Third preset: only users whose status is "to validate". All other criteria
                    // are left as restored.
                    UtilisateurListingRequestDto.StatutUtilisateurSelectedItems =
                    [
                        new GenericStringItem(((byte)StatutUtilisateurEnum.AValider).ToString(), StatutUtilisateur.ToString(StatutUtilisateurEnum.AValider)),
                    ];
                }
            }

            // First load. It runs with the Sender already in the DTO, so a restored filter saved
            // from a search with a blank term fails the check and the list stays in its loading
            // state.
            await ShowAsync();

            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Reloads with the current Sender and the default paging. The page is therefore back to
        /// the default sort and first-page request.
        /// </summary>
        protected async Task ShowAsync()
        {
            await ShowUtilisateurAsync();
        }

        /// <summary>
        /// Builds a fresh filter and replaces the previous object. Controls bound to the old
        /// instance pick up the new one on the next render.
        /// </summary>
        private void ResetUtilisateurFilter()
        {
            // Sender and SearchTerm are empty, so CheckShowUtilisateurAsync passes on the next
            // reload. Statuses select every listed status except Inactif. A manager gets
            // themselves as the manager filter, matching the read-only manager box, and everyone
            // else gets the masculine "all" item. Because ?? binds tighter than ?:, a null session
            // counts as not a manager.
            UtilisateurListingRequestDto = new UtilisateurListingRequestDto
            {
                Sender = string.Empty,
                SearchTerm = string.Empty,
                StatutUtilisateurSelectedItems = StatutUtilisateur.ToListOfGenericStringItem(true, true, true, true, false, false, false)
                                                                  .FindAll(x => ByteExtension.ToByte(x.Id) != (byte)StatutUtilisateurEnum.Inactif),
                ProfilUtilisateurSelectedItems = ProfilUtilisateur.ToListOfGenericStringItem(CurrentUtilisateurSessionDto, false, false, false),
                UtilisateurManagerSelectedItem = CurrentUtilisateurSessionDto?.IsManager() ?? false ? CurrentUtilisateurSessionDto.ToGenericStringItem() : Constants.ToGenericStringItem(Constants.All, GenderEnum.Male),
                UtilisateurApplicationEnAttenteManagerSelectedItem = Constants.ToGenericStringItem(Constants.All, GenderEnum.Female),
                UtilisateurApplicationEnAttenteResponsableApplicationSelectedItem = Constants.ToGenericStringItem(Constants.All, GenderEnum.Female),
                ApplicationUtilisateurResponsableSelectedItem = Constants.ToGenericStringItem(Constants.All, GenderEnum.Female),
                ApplicationSelectedItem = Constants.ToGenericStringItem(Constants.All, GenderEnum.Female),
                SocieteSelectedItem = Constants.ToGenericStringItem(Constants.All, GenderEnum.Female),
                SocieteAgenceSelectedItem = Constants.ToGenericStringItem(Constants.All, GenderEnum.Female),
                DepartementSelectedItem = Constants.ToGenericStringItem(Constants.All, GenderEnum.Male)
            };
        }

        /// <summary>
        /// Shared guard for reloads and exports. It refuses only when the last trigger was the
        /// search action and the search term is empty or whitespace, and it warns the user with a
        /// notification.
        /// </summary>
        private async Task<bool> CheckShowUtilisateurAsync()
        {
            if (UtilisateurListingRequestDto.Sender == "search" && string.IsNullOrWhiteSpace(UtilisateurListingRequestDto.SearchTerm))
            {
                await JavascriptService.ShowNotificationAsync("Veuillez saisir le contenu de votre recherche.", "Rechercher", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Central reload. An empty sender keeps the previous Sender, so paging, sorting and
        /// post-delete reloads are judged as the last explicit action was. For example, after a
        /// search, clearing the box and then changing page triggers the empty-search warning and no
        /// reload.
        /// </summary>
        private async Task ShowUtilisateurAsync(string sender = "",
                                                ListingPagingRequestDto? listingPagingRequestDto = null)
        {
            if (!string.IsNullOrEmpty(sender)) UtilisateurListingRequestDto.Sender = sender;

            // A refused check returns before the filter is saved or the data cleared, so the old
            // rows remain visible.
            if (!await CheckShowUtilisateurAsync()) return;

            // The filter is persisted before the fetch, so the stored history holds the criteria
            // of the last attempted load even if the service call fails.
            await JavascriptService.SaveFilterHistoryAsync("UtilisateurListingRequestDto", UtilisateurListingRequestDto);
            // Clearing first makes any render during the await show the loading component instead
            // of stale rows.
            UtilisateurListingData = null;

            // Explicit paging from the Listing events wins. Otherwise the default sort is used.
            // The current session is passed with every request.
            UtilisateurListingData = await UtilisateurService.GetListingAsync(UtilisateurListingRequestDto,
                                                                       listingPagingRequestDto ?? GetUtilisateurDefaultListingPagingRequestDto(),
                                                                       CurrentUtilisateurSessionDto);
        }

        /// <summary>
        /// A new object is returned on each call, so callers may change it. Rows are sorted by last
        /// name, then first name, then matricule code, ascending.
        /// </summary>
        private static ListingPagingRequestDto GetUtilisateurDefaultListingPagingRequestDto()
            => new()
            {
                SortColumnName = "UtilisateurNom, UtilisateurPrenom, UtilisateurMatriculeCode ",
                SortDirection = SortDirectionEnum.Ascending
            };

        /// <summary>
        /// Dispatches row action buttons by ActionName. Names other than edit and delete fall
        /// through and do nothing.
        /// </summary>
        protected async Task ActionUtilisateurListingAsync(OnListingActionClickArgs args)
        {
            // ReSharper disable once SwitchStatementHandlesSomeKnownEnumValuesWithDefault
            switch (args.Action.ActionName)
            {
                case "edit":
                    // The clicked row's identifier goes straight into the edit route. This page
                    // does no lookup first.
                    NavigationManager.NavigateTo($"configuration/utilisateur/edit/{args.RowIdentifierValue}/");
                    break;
                
                case "delete":
                    // If the user cancels the confirmation, nothing is sent or reloaded.
                    if (!await JavascriptService.ConfirmDeleteAsync()) return;

                    // The row identifier is converted to a Guid before the delete call.
                    var result = await UtilisateurService.DeleteAsync(GuidExtension.ToGuid(args.RowIdentifierValue));
                    // After a successful delete, the list reloads with default paging, so the user
                    // lands back on the default sort. A failure keeps the current rows and shows
                    // the service message.
                    if (result.IsOk) await ShowUtilisateurAsync();
                    else await JavascriptService.ShowNotificationAsync(result.Message, "Erreur de suppression", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                    break;
            }
        }

        protected async Task SortUtilisateurListingAsync(OnListingSortClickArgs args)
        {
            // The three Listing handlers below rely on UtilisateurListingData being non-null. That
            // holds because the Listing that raises them is only rendered when data exists. The
            // event args merge their change into the current paging.
            await ShowUtilisateurAsync(listingPagingRequestDto: args.ToListingPagingRequestDto(UtilisateurListingData!.Paging));
        }

        protected async Task GotoUtilisateurPageListingAsync(OnListingGotoPageClickArgs args)
        {
            await ShowUtilisateurAsync(listingPagingRequestDto: args.ToListingPagingRequestDto(UtilisateurListingData!.Paging));
        }

        protected async Task SetUtilisateurResultPerPageListingAsync(OnListingSetResultPerPageClickArgs args)
        {
            await ShowUtilisateurAsync(listingPagingRequestDto: args.ToListingPagingRequestDto(UtilisateurListingData!.Paging));
        }

        protected async Task DownloadUtilisateurToExcelAsync()
        {
            // The export honours the same empty-search guard as the listing but does not clear or
            // reload the rows.
            if (!await CheckShowUtilisateurAsync()) return;

            // The export always uses the default sort, not the paging or sort currently shown in
            // the Listing.
            var result = await UtilisateurService.DownloadListingToExcelAsync(UtilisateurListingRequestDto,
                                                                              GetUtilisateurDefaultListingPagingRequestDto(),
                                                                              CurrentUtilisateurSessionDto);
            // The file name joins the page title, a space, today's date in dd-MM-yyyy form and
            // ".xlsx". The result then passes through FileHelper.Format with "_".
            // PageHeaderContent is set whenever initialisation got past the session checks.
            if (result.IsOk) await JavascriptService.DownloadFileAsync(result.Content!, FileHelper.Format(PageHeaderContent!.PageTitle + " " + DateTime.Today.ToString("dd-MM-yyyy") + ".xlsx", "_"));
            else await JavascriptService.ShowNotificationAsync(result.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
        }

        protected async Task DownloadCompletUtilisateurToExcelAsync()
        {
            if (!await CheckShowUtilisateurAsync()) return;

            // Same filter and default paging as the simple export, sent to the full export call.
            var result = await UtilisateurService.DownloadCompletToExcelAsync(UtilisateurListingRequestDto,
                                                                          GetUtilisateurDefaultListingPagingRequestDto(),
                                                                          CurrentUtilisateurSessionDto);
            // The name is built like the simple export but prefixed "Export_complet_" with an
            // interpolated date.
            if (result.IsOk) await JavascriptService.DownloadFileAsync(result.Content!, FileHelper.Format($"Export_complet_{PageHeaderContent!.PageTitle} {DateTime.Today:dd-MM-yyyy}.xlsx", "_"));
            else await JavascriptService.ShowNotificationAsync(result.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
        }

        /// <summary>
        /// Adding a user happens on its own page rather than in this listing.
        /// </summary>
        protected void UtilisateurAdd()
        {
            NavigationManager.NavigateTo($"configuration/utilisateur/add/");
        }

        /// <summary>
        /// Reloads through ShowAsync, which keeps the current Sender and resets paging to the
        /// default.
        /// </summary>
        protected async Task AfterSubmitUtilisateurAddAsync()
        {
            await ShowAsync();
        }

        protected void UtilisateurApplicationEnAttenteManagerOnSelectedItemChanged()
        {
            // Both pending radios must have a value before the combined rule can be evaluated. A
            // missing one leaves ApplicationIsDisabled unchanged.
            if (UtilisateurListingRequestDto is null || UtilisateurListingRequestDto.UtilisateurApplicationEnAttenteManagerSelectedItem is null) return;
            if (UtilisateurListingRequestDto is null || UtilisateurListingRequestDto.UtilisateurApplicationEnAttenteResponsableApplicationSelectedItem is null) return;
            
            // A radio counts as "on" when its Id parses as true through
            // BooleanHelper.ParseIntString, or when it equals the text of the All constant.
            var enAttenteManagerIsTrue = BooleanHelper.ParseIntString(UtilisateurListingRequestDto.UtilisateurApplicationEnAttenteManagerSelectedItem.Id) || 
                                                UtilisateurListingRequestDto.UtilisateurApplicationEnAttenteManagerSelectedItem.Id == Constants.All.ToString();
            var enAttenteResponsableIsTrue = BooleanHelper.ParseIntString(UtilisateurListingRequestDto.UtilisateurApplicationEnAttenteResponsableApplicationSelectedItem.Id) || 
                                                    UtilisateurListingRequestDto.UtilisateurApplicationEnAttenteResponsableApplicationSelectedItem.Id == Constants.All.ToString();
            // The Application filter is enabled if either radio is on. It is disabled only when
            // both radios are set to neither true nor all.
            ApplicationIsDisabled = !(enAttenteManagerIsTrue || enAttenteResponsableIsTrue);
            
            // When disabled, the application selection is reset to the feminine "all" item, so a
            // hidden choice cannot still narrow the search.
            if (ApplicationIsDisabled) UtilisateurListingRequestDto!.ApplicationSelectedItem = Constants.ToGenericStringItem(Constants.All, GenderEnum.Female);
        }

        /// <summary>
        /// Keeps the agency drop-down consistent with the company. On every change the agency
        /// selection goes back to "all", because a previously chosen agency may not belong to the
        /// new company.
        /// </summary>
        protected void SocieteOnSelectedItemChanged()
        {
            if (UtilisateurListingRequestDto is null) return;

            // Only a valid, non-empty Guid restricts the agencies. The "all" item and anything
            // unparsable fall to the unfiltered branch.
            if (UtilisateurListingRequestDto.SocieteSelectedItem is not null && UtilisateurListingRequestDto.SocieteSelectedItem.IsValidAndNotEmptyGuid())
            {
                // The company id is added to the query string. The agency drop-down receives this
                // new URI on the next render through its ApiRequestUri attribute.
                SocieteAgenceApiRequestUri = $"SocieteAgence/GetListOfGenericString?societeUid={GuidExtension.ToGuid(UtilisateurListingRequestDto.SocieteSelectedItem.Id)}";
                UtilisateurListingRequestDto.SocieteAgenceSelectedItem = Constants.ToGenericStringItem(Constants.All, GenderEnum.Female);
            }
            else
            {
                SocieteAgenceApiRequestUri = "SocieteAgence/GetListOfGenericString";
                UtilisateurListingRequestDto.SocieteAgenceSelectedItem = Constants.ToGenericStringItem(Constants.All, GenderEnum.Female);
            }
        }

        /// <summary>
        /// Wraps the whole page in ConfigurationLayout by passing BuildPageContent as its
        /// ChildContent. The sequence numbers here and below are fixed literals so the renderer can
        /// match nodes between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ConfigurationLayout>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)BuildPageContent);
            builder.CloseComponent();
        }

        private void BuildPageContent(RenderTreeBuilder builder)
        {
            // The header appears only once initialisation has built PageHeaderContent. Before
            // that, or after a logout redirect, it is skipped.
            if (PageHeaderContent != null)
            {
                // The title is copied into a local so the nested fragment does not depend on the
                // property later.
                var pageTitle = PageHeaderContent.PageTitle;

                builder.OpenComponent<PageTitle>(2);
                builder.AddAttribute(3, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(4, pageTitle)));
                builder.CloseComponent();

                builder.OpenComponent<PageHeader>(6);
                builder.AddAttribute(7, "Content", PageHeaderContent);
                builder.CloseComponent();
            }

            // Without a session, only the header can render. Filters, actions and the list all
            // require a user.
            if (CurrentUtilisateurSessionDto == null) return;

            //Filtres
            builder.OpenElement(8, "section");
            builder.AddAttribute(9, "class", "row");

            builder.OpenElement(10, "article");
            builder.AddAttribute(11, "class", "col-10 card");
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "card-body");
            // The filter form is drawn only once the request DTO exists. The card shell is
            // rendered either way.
            if (UtilisateurListingRequestDto != null) BuildFilterContent(builder);
            builder.CloseElement();
            builder.CloseElement();

            //Actions
            builder.OpenElement(138, "article");
            builder.AddAttribute(139, "class", "col-2");
            builder.OpenElement(140, "div");
            builder.AddAttribute(141, "class", "card");
            builder.OpenElement(142, "div");
            builder.AddAttribute(143, "class", "card-body");

            builder.OpenElement(144, "a");
            builder.AddAttribute(145, "class", "btn-small bg-white border-grey ico-add-square-black");
            // The add button only navigates. It does not touch the filter or listing state.
            builder.AddAttribute(146, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, UtilisateurAdd));
            builder.AddMarkupContent(147, "Déclarer un utilisateur");
            builder.CloseElement();

            builder.OpenElement(149, "a");
            builder.AddAttribute(150, "class", "btn-small bg-white color-green-dark border-grey ico-file-excel-green");
            // Both export buttons use the current filter as it stands in the form, including edits
            // not yet applied to the displayed list.
            builder.AddAttribute(151, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DownloadUtilisateurToExcelAsync));
            builder.AddContent(152, "Exporter vers Excel");
            builder.CloseElement();

            builder.OpenElement(154, "a");
            builder.AddAttribute(155, "class", "btn-small bg-white color-green-dark border-grey ico-file-excel-green");
            builder.AddAttribute(156, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DownloadCompletUtilisateurToExcelAsync));
            builder.AddContent(157, "Export complet vers Excel");
            builder.CloseElement();

            // These four closes end, in order, the inner card body, the card, the actions article
            // and the filter section.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            //Liste
            builder.OpenElement(158, "section");
            builder.AddAttribute(159, "class", "row");
            builder.OpenElement(160, "article");
            builder.AddAttribute(161, "class", "col-12");
            // The Listing replaces the loading indicator as soon as data arrives, and it
            // disappears again whenever ShowUtilisateurAsync clears the data.
            if (UtilisateurListingData != null)
            {
                builder.OpenComponent<Listing>(162);
                builder.AddAttribute(163, "ListingData", UtilisateurListingData);
                // Each handler awaits the page method and then calls StateHasChanged, forcing a
                // re-render once the reload or navigation has finished.
                builder.AddAttribute(164, "OnListingActionClick", EventCallback.Factory.Create<OnListingActionClickArgs>(this, async args =>
                {
                    await ActionUtilisateurListingAsync(args);
                    StateHasChanged();
                }));
                builder.AddAttribute(165, "OnListingSortClick", EventCallback.Factory.Create<OnListingSortClickArgs>(this, async args =>
                {
                    await SortUtilisateurListingAsync(args);
                    StateHasChanged();
                }));
                builder.AddAttribute(166, "OnListingGotoPageClick", EventCallback.Factory.Create<OnListingGotoPageClickArgs>(this, async args =>
                {
                    await GotoUtilisateurPageListingAsync(args);
                    StateHasChanged();
                }));
                builder.AddAttribute(167, "OnListingSetResultPerPageClick", EventCallback.Factory.Create<OnListingSetResultPerPageClickArgs>(this, async args =>
                {
                    await SetUtilisateurResultPerPageListingAsync(args);
                    StateHasChanged();
                }));
                builder.CloseComponent();
            }
            else
            {
                // Shown both during the first load and whenever a reload has cleared the data. It
                // stays visible if a guarded reload was refused before any data was loaded.
                builder.OpenComponent<ContentLoading>(168);
                builder.AddAttribute(169, "CssClass", "grey");
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildFilterContent(RenderTreeBuilder builder)
        {
            //Recherche
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "row margin-none");

            // Search box bound two-way to SearchTerm. Pressing Enter reloads with Sender "search",
            // which triggers the empty-term guard.
            builder.OpenComponent<InputString>(16);
            builder.AddAttribute(17, "FormGroupCssClass", "col");
            builder.AddAttribute(18, "Placeholder", "Rechercher");
            builder.AddAttribute(19, "MaxLength", (int?)100);
            builder.AddAttribute(20, "CssClass", "ico-search-black");
            builder.AddAttribute(21, "OnEnterKeyPress", EventCallback.Factory.Create<KeyboardEventArgs>(this, () => ShowUtilisateurAsync("search")));
            builder.AddAttribute(22, "Value", UtilisateurListingRequestDto.SearchTerm);
            // Typing only updates the DTO. The listing changes on the next reload.
            builder.AddAttribute(23, "ValueChanged", EventCallback.Factory.Create<string>(this, value => UtilisateurListingRequestDto.SearchTerm = value));
            builder.CloseComponent();

            builder.OpenComponent<ToolTip>(25);
            builder.AddAttribute(26, "Text", "Réinitialiser le filtre");
            builder.AddAttribute(27, "ChildContent", (RenderFragment)(toolTipBuilder =>
            {
                toolTipBuilder.OpenElement(28, "a");
                toolTipBuilder.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
                {
                    // Reset replaces the whole filter, then reloads with Sender "show". The empty
                    // search term is therefore accepted.
                    ResetUtilisateurFilter();
                    await ShowUtilisateurAsync("show");
                }));
                toolTipBuilder.AddAttribute(30, "class", "btn-ico bg-white mr-15 mb-10 border-grey ico-bin-black");
                toolTipBuilder.CloseElement();
            }));
            builder.CloseComponent();

            builder.OpenElement(32, "a");
            // Same action as pressing Enter in the search box, including the empty-term warning.
            builder.AddAttribute(33, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowUtilisateurAsync("search")));
            builder.AddAttribute(34, "class", "btn margin-none bg-orange-light");
            builder.AddContent(35, "Rechercher");
            builder.CloseElement();

            builder.CloseElement();

            //Critères
            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "row margin-none col-4-child-pr-0 align-bottom");

            builder.OpenComponent<CheckBoxList>(39);
            builder.AddAttribute(40, "LabelText", "Statut");
            // The options include all statuses from this call, while a fresh filter pre-selects
            // all of them except Inactif.
            builder.AddAttribute(41, "Items", StatutUtilisateur.ToListOfGenericStringItem(true, true, true, true, false, false, false));
            builder.AddAttribute(42, "FormGroupCssClass", "col-4");
            builder.AddAttribute(43, "SelectedItems", UtilisateurListingRequestDto.StatutUtilisateurSelectedItems);
            builder.AddAttribute(44, "SelectedItemsChanged", EventCallback.Factory.Create<List<GenericStringItem>>(this, value => UtilisateurListingRequestDto.StatutUtilisateurSelectedItems = value));
            builder.CloseComponent();

            builder.OpenComponent<RadioButtonList>(46);
            builder.AddAttribute(47, "LabelText", "Application(s) 'En attente validation Manager'");
            builder.AddAttribute(48, "Items", BooleanHelper.ToOuiNonListOfGenericStringItem(GenderEnum.Female, true, false, false));
            builder.AddAttribute(49, "FormGroupCssClass", "col-4");
            builder.AddAttribute(50, "SelectedItem", UtilisateurListingRequestDto.UtilisateurApplicationEnAttenteManagerSelectedItem);
            // Stores the new radio value first, then recomputes whether the Application drop-down
            // is enabled.
            builder.AddAttribute(51, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value =>
            {
                UtilisateurListingRequestDto.UtilisateurApplicationEnAttenteManagerSelectedItem = value;
                UtilisateurApplicationEnAttenteManagerOnSelectedItemChanged();
            }));
            builder.CloseComponent();

            builder.OpenComponent<DropDownList>(53);
            builder.AddAttribute(54, "LabelText", "Application");
            builder.AddAttribute(55, "AllowAll", true);
            builder.AddAttribute(56, "Gender", GenderEnum.Female);
            builder.AddAttribute(57, "AllDefaultItem", true);
            builder.AddAttribute(58, "FormGroupCssClass", "col-4");
            // Reflects the last recomputation by the pending radios. The value is not derived from
            // a filter restored at start-up.
            builder.AddAttribute(59, "IsDisabled", ApplicationIsDisabled);
            builder.AddAttribute(60, "ApiRequestUri", "Application/GetListOfGenericString");
            builder.AddAttribute(61, "SelectedItem", UtilisateurListingRequestDto.ApplicationSelectedItem);
            builder.AddAttribute(62, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value => UtilisateurListingRequestDto.ApplicationSelectedItem = value));
            builder.CloseComponent();

            builder.OpenComponent<CheckBoxList>(64);
            builder.AddAttribute(65, "LabelText", "Profil");
            // Profile options depend on the current session, the same source used for the default
            // profile selection.
            builder.AddAttribute(66, "Items", ProfilUtilisateur.ToListOfGenericStringItem(CurrentUtilisateurSessionDto, false, false, false));
            builder.AddAttribute(67, "FormGroupCssClass", "col-4");
            builder.AddAttribute(68, "SelectedItems", UtilisateurListingRequestDto.ProfilUtilisateurSelectedItems);
            builder.AddAttribute(69, "SelectedItemsChanged", EventCallback.Factory.Create<List<GenericStringItem>>(this, value => UtilisateurListingRequestDto.ProfilUtilisateurSelectedItems = value));
            builder.CloseComponent();

            builder.OpenComponent<RadioButtonList>(71);
            builder.AddAttribute(72, "LabelText", "Application(s) 'En attente d'activation'");
            builder.AddAttribute(73, "Items", BooleanHelper.ToOuiNonListOfGenericStringItem(GenderEnum.Female, true, false, false));
            builder.AddAttribute(74, "FormGroupCssClass", "col-4");
            builder.AddAttribute(75, "SelectedItem", UtilisateurListingRequestDto.UtilisateurApplicationEnAttenteResponsableApplicationSelectedItem);
            // The activation radio shares the same recompute routine as the manager radio, because
            // the Application rule depends on both.
            builder.AddAttribute(76, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value =>
            {
                UtilisateurListingRequestDto.UtilisateurApplicationEnAttenteResponsableApplicationSelectedItem = value;
                UtilisateurApplicationEnAttenteManagerOnSelectedItemChanged();
            }));
            builder.CloseComponent();

            builder.OpenComponent<AutoComplete>(78);
            builder.AddAttribute(79, "LabelText", "Responsable d'application(s)");
            builder.AddAttribute(80, "AllowAll", true);
            builder.AddAttribute(81, "Gender", GenderEnum.Male);
            builder.AddAttribute(82, "AllDefaultItem", true);
            builder.AddAttribute(83, "FormGroupCssClass", "col-4");
            builder.AddAttribute(84, "ApiRequestUri", "Utilisateur/SearchAdministrateurOrManager");
            builder.AddAttribute(85, "SelectedItem", UtilisateurListingRequestDto.ApplicationUtilisateurResponsableSelectedItem);
            builder.AddAttribute(86, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value => UtilisateurListingRequestDto.ApplicationUtilisateurResponsableSelectedItem = value));
            builder.CloseComponent();

            builder.OpenComponent<AutoComplete>(88);
            builder.AddAttribute(89, "LabelText", "Manager associé");
            builder.AddAttribute(90, "AllowAll", true);
            builder.AddAttribute(91, "Gender", GenderEnum.Male);
            builder.AddAttribute(92, "AllDefaultItem", true);
            builder.AddAttribute(93, "FormGroupCssClass", "col-4");
            // Managers cannot change the manager filter, which ResetUtilisateurFilter pins to
            // themselves.
            builder.AddAttribute(94, "IsReadOnly", CurrentUtilisateurSessionDto.IsManager());
            builder.AddAttribute(95, "ApiRequestUri", "Utilisateur/SearchAdministrateurOrManager");
            builder.AddAttribute(96, "SelectedItem", UtilisateurListingRequestDto.UtilisateurManagerSelectedItem);
            builder.AddAttribute(97, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value => UtilisateurListingRequestDto.UtilisateurManagerSelectedItem = value));
            builder.CloseComponent();

            builder.OpenComponent<DropDownList>(99);
            builder.AddAttribute(100, "LabelText", "Société");
            builder.AddAttribute(101, "AllowAll", true);
            builder.AddAttribute(102, "Gender", GenderEnum.Female);
            builder.AddAttribute(103, "AllDefaultItem", true);
            builder.AddAttribute(104, "FormGroupCssClass", "col-4");
            builder.AddAttribute(105, "ApiRequestUri", "Societe/GetListOfGenericString");
            builder.AddAttribute(106, "SelectedItem", UtilisateurListingRequestDto.SocieteSelectedItem);
            // Stores the company before calling SocieteOnSelectedItemChanged, which reads it to
            // rebuild the agency source and clear the agency.
            builder.AddAttribute(107, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value =>
            {
                UtilisateurListingRequestDto.SocieteSelectedItem = value;
                SocieteOnSelectedItemChanged();
            }));
            builder.CloseComponent();

            builder.OpenComponent<DropDownList>(109);
            builder.AddAttribute(110, "LabelText", "Agence");
            builder.AddAttribute(111, "AllowAll", true);
            builder.AddAttribute(112, "Gender", GenderEnum.Female);
            builder.AddAttribute(113, "AllDefaultItem", true);
            builder.AddAttribute(114, "FormGroupCssClass", "col-4");
            // Bound to the URI that follows the chosen company, so the agency options narrow when
            // a company is picked.
            builder.AddAttribute(115, "ApiRequestUri", SocieteAgenceApiRequestUri);
            builder.AddAttribute(116, "SelectedItem", UtilisateurListingRequestDto.SocieteAgenceSelectedItem);
            builder.AddAttribute(117, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value => UtilisateurListingRequestDto.SocieteAgenceSelectedItem = value));
            builder.CloseComponent();

            builder.OpenComponent<DropDownList>(119);
            builder.AddAttribute(120, "LabelText", "Département");
            builder.AddAttribute(121, "AllowAll", true);
            builder.AddAttribute(122, "Gender", GenderEnum.Male);
            builder.AddAttribute(123, "AllDefaultItem", true);
            builder.AddAttribute(124, "FormGroupCssClass", "col-4");
            builder.AddAttribute(125, "ApiRequestUri", "Departement/GetListOfGenericString");
            builder.AddAttribute(126, "SelectedItem", UtilisateurListingRequestDto.DepartementSelectedItem);
            builder.AddAttribute(127, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value => UtilisateurListingRequestDto.DepartementSelectedItem = value));
            builder.CloseComponent();

            builder.OpenElement(129, "div");
            builder.AddAttribute(130, "class", "col-8 txt-right");
            builder.OpenElement(131, "div");
            builder.AddAttribute(132, "class", "row margin-none justify-right align-bottom");
            builder.OpenElement(133, "a");
            // The show button reloads with Sender "show", so an empty search box is allowed and
            // all other criteria apply.
            builder.AddAttribute(134, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowUtilisateurAsync("show")));
            builder.AddAttribute(135, "class", "btn mr-0 bg-orange-light");
            builder.AddMarkupContent(136, "Afficher les résultats");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
