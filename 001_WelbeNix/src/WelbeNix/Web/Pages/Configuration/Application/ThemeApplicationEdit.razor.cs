/*
 * A Blazor page for creating or editing one thématique record; only administrators can use it. On
 * initialisation it settles the user session, sends non-administrators to logout and builds the
 * header. It then loads the edit DTO, and then a paged listing of the applications attached to
 * that record. The Valider button runs a check and then a save before going back to the list. The
 * add button saves first and then opens the application editor for this record's uid. Listing
 * actions, sorting and paging all reload the listing through ShowApplicationAsync.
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
using WelbeNix.Web.Components.Layout;
using WelbeNix.Web.Components.Shared.CollapseCard;
using WelbeNix.Web.Components.Shared.InputString;
using WelbeNix.Web.Components.Shared.Listing;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Application;
using WelbeNix.Web.Services.Authentication;

namespace WelbeNix.Web.Pages.Configuration.Application
{
    /// <summary>
    /// The guid is optional: without it the page is in creation mode, which sets the header title
    /// and makes ShowThemeApplicationAsync start from an empty DTO instead of loading one.
    /// </summary>
    [Route("/configuration/theme-application/edit/{ThemeApplicationUid:guid?}")]
    public class ThemeApplicationEdit : ComponentBase
    {
        [Inject] private IValidationService ValidationService { get; set; } = default!;
        [Inject] private IJavascriptService JavascriptService { get; set; } = default!;
        [Inject] private NavigationManager NavigationManager { get; set; } = default!;
        [Inject] private IThemeApplicationService ThemeApplicationService { get; set; } = default!;
        [Inject] private IApplicationService ApplicationService { get; set; } = default!;
        [Inject] private IAuthenticationService AuthenticationService { get; set; } = default!;

        /// <summary>
        /// May be null on a fresh load; OnInitializedAsync then fills it by auto sign-in and passes
        /// it up through OnUtilisateurSessionChanged.
        /// </summary>
        [CascadingParameter(Name = nameof(CurrentUtilisateurSessionDto))]
        protected UtilisateurSessionDto? CurrentUtilisateurSessionDto { get; set; }
        [CascadingParameter(Name = nameof(OnUtilisateurSessionChanged))]
        public EventCallback<UtilisateurSessionDto> OnUtilisateurSessionChanged { get; set; }

        /// <summary>
        /// Starts as the route value and is replaced by the uid returned after a load or a save, so
        /// a newly saved record gets its identity here without a new navigation.
        /// </summary>
        [Parameter] public Guid? ThemeApplicationUid { get; set; }


        protected PageHeaderContent PageHeaderContent { get; set; } = default!;
        /// <summary>
        /// Null during the first render and after a failed load; either way the form is hidden and
        /// CheckThemeApplicationAsync reports an initialisation error.
        /// </summary>
        protected ThemeApplicationEditDto? ThemeApplicationEditDto { get; set; } = default!;
        protected PopupContent<ApplicationEditDto> ApplicationEditPopupContent { get; set; } = default!;

        /// <summary>
        /// Null while loading and always in creation mode; the card then shows the no-data note
        /// instead of the listing.
        /// </summary>
        protected ListingData? ApplicationListingData { get; set; }

        /// <summary>
        /// Two choices, true first and then false, whose values come from BooleanHelper.ToIntString
        /// and whose labels come from BooleanHelper.ToOuiNon.
        /// </summary>
        protected List<GenericStringItem> ThemeApplicationUtilisateurVisibleIsIsItems { get; set; } = default!;

        /// <summary>
        /// Set by the reference capture in BuildRenderTree, so it is null until the form has
        /// rendered once; CheckThemeApplicationAsync relies on that render having happened.
        /// </summary>
        protected InputString? ThemeApplicationNomInputString { get; set; }

        /// <summary>
        /// The order matters: the session is settled first, then access is checked, then data is
        /// loaded, because the listing call passes the session.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            if (CurrentUtilisateurSessionDto == null)
            {
                // No session was cascaded, so an automatic sign-in is tried before the page
                // decides to give up.
                CurrentUtilisateurSessionDto = await AuthenticationService.AutoSigningAsync();
                if (CurrentUtilisateurSessionDto != null)
                {
                    // Tells the ancestor that supplies the cascading value about the new session,
                    // so other components see it too.
                    await OnUtilisateurSessionChanged.InvokeAsync(CurrentUtilisateurSessionDto);
                }
                else
                {
                    // Returning here stops initialisation, so no data is loaded for an anonymous
                    // visitor.
                    NavigationManager.NavigateTo("authentication/logout/");
                    return;
                }
            }

            // The session is non-null at this point; a signed-in user without administrator rights
            // is also sent to logout.
            if (!CurrentUtilisateurSessionDto.IsAdministrateur())
            {
                NavigationManager.NavigateTo("authentication/logout/");
                return;
            }

            PageHeaderContent = new PageHeaderContent()
            {
                PageTitle = ThemeApplicationUid == null ? "Ajouter une thématique" : "Modifier une thématique",
                BackUrl = "configuration/theme-application/list/",
                BreadCrumbs = new()
                {
                    new PageHeaderBreadCrumb("Accueil", "home/"),
                    new PageHeaderBreadCrumb("Thématiques", "configuration/theme-application/list/")
                }
            };

            ThemeApplicationUtilisateurVisibleIsIsItems = new()
            {
                new GenericStringItem(BooleanHelper.ToIntString(true),  BooleanHelper.ToOuiNon(true )),
                new GenericStringItem(BooleanHelper.ToIntString(false), BooleanHelper.ToOuiNon(false))
            };

            // Blazor may render before this completes, which is why BuildRenderTree tolerates a
            // null header and a null DTO.
            await ShowAsync();

            await base.OnInitializedAsync();
        }
        /// <summary>
        /// The thématique is loaded before the listing because its result can replace
        /// ThemeApplicationUid, which the listing query needs.
        /// </summary>
        protected async Task ShowAsync()
        {
            await ShowThemeApplicationAsync();
            await ShowApplicationAsync();
        }

        /// <summary>
        /// The page navigates only when both the check and the save succeed; otherwise it stays
        /// open with the validation messages or notification shown.
        /// </summary>
        protected async Task ValidateAsync()
        {
            if (!await SubmitAsync())
            {
                return;
            }

            NavigationManager.NavigateTo("configuration/theme-application/list/");
        }
        /// <summary>
        /// Each step short-circuits, so SaveAsync never runs after a failed check.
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

        private async Task<bool> CheckAsync()
        {
            if (!await CheckThemeApplicationAsync())
            {
                return false;
            }

            return true;
        }
        private async Task<bool> SaveAsync()
        {
            if (!await SaveThemeApplicationAsync())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// In edit mode the DTO is fetched from the service; on failure a notification is shown and
        /// the DTO is left null so the form disappears.
        /// </summary>
        private async Task ShowThemeApplicationAsync()
        {
            if (ThemeApplicationUid != null)
            {
                GenericContentResult<ThemeApplicationEditDto> genericContentResult = await ThemeApplicationService.GetEditDtoAsync((Guid)ThemeApplicationUid);
                if (!genericContentResult.IsOk)
                {
                    await JavascriptService.ShowNotificationAsync(genericContentResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);

                    ThemeApplicationEditDto = null;
                    return;
                }

                ThemeApplicationUid = genericContentResult.Content!.ThemeApplicationUid;
                ThemeApplicationEditDto = genericContentResult.Content;
            }
            else
            {
                ThemeApplicationEditDto = new();
            }
        }
        /// <summary>
        /// The rules are cleared on each call so that messages from an earlier attempt do not pile
        /// up. The checks run in stages: a null DTO gives only the initialisation message, then the
        /// local non-empty rule on the name, then the service check.
        /// </summary>
        private async Task<bool> CheckThemeApplicationAsync()
        {
            ValidationService.Rules.Clear();

            if (ThemeApplicationEditDto == null)
            {
                ValidationService.AddRule("Une erreur d'initialisation s'est produite.");
                return await ValidationService.CheckAsync();
            }

            // This needs the captured InputString, so it assumes the form has rendered at least
            // once.
            ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty, ThemeApplicationNomInputString!);
            if (!await ValidationService.CheckAsync())
            {
                return false;
            }

            // The server-side check only runs once the name has passed the local rule, so a blank
            // name never reaches the service.
            GenericResult genericResult = await ThemeApplicationService.CheckEditDtoAsync(ThemeApplicationEditDto);
            if (!genericResult.IsOk)
            {
                ValidationService.AddRule(genericResult.Message);
            }

            // Re-evaluates every rule added so far, including the name rule and any service
            // message; it returns true only when none of them fail.
            return await ValidationService.CheckAsync();
        }
        /// <summary>
        /// The null-forgiving DTO access is valid only because SubmitAsync calls this after
        /// CheckThemeApplicationAsync has rejected a null DTO.
        /// </summary>
        private async Task<bool> SaveThemeApplicationAsync()
        {
            GenericContentResult<ThemeApplicationEditDto> genericContentResult = await ThemeApplicationService.SaveEditDtoAsync(ThemeApplicationEditDto!);
            if (!genericContentResult.IsOk)
            {
                await JavascriptService.ShowNotificationAsync(genericContentResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                return false;
            }

            // Keeps the returned uid and DTO, so a record created here moves the page into edit
            // state; ApplicationAddAsync then builds its URL from that uid.
            ThemeApplicationUid = genericContentResult.Content!.ThemeApplicationUid;
            ThemeApplicationEditDto = genericContentResult.Content;

            return true;
        }

        /// <summary>
        /// When no request is given, the default sort from
        /// GetApplicationDefaultListingPagingRequestDto is used.
        /// </summary>
        private async Task ShowApplicationAsync(ListingPagingRequestDto? listingPagingRequestDto = null)
        {
            ApplicationListingData = null; //force refresh

            // In creation mode there is no parent uid to filter by, so the listing stays null.
            if (ThemeApplicationUid == null)
            {
                return;
            }

            ApplicationListingData = await ApplicationService.GetListingAsync((Guid)ThemeApplicationUid!, listingPagingRequestDto ?? GetApplicationDefaultListingPagingRequestDto(), CurrentUtilisateurSessionDto);
        }
        /// <summary>
        /// The default request sets only the sort, by the order column ascending, and leaves the
        /// paging fields at their defaults.
        /// </summary>
        private static ListingPagingRequestDto GetApplicationDefaultListingPagingRequestDto()
        {
            return new ListingPagingRequestDto()
            {
                SortColumnName = "ApplicationOrdre ",
                SortDirection = SortDirectionEnum.Ascending
            };
        }

        /// <summary>
        /// Dispatches on the listing action name; a name that matches none of the four cases does
        /// nothing.
        /// </summary>
        protected async Task ActionApplicationListingAsync(OnListingActionClickArgs args)
        {
            switch (args.Action.ActionName)
            {
                case "edit":
                    if (ThemeApplicationEditDto == null)
                    {
                        return;
                    }

                    // The editor route takes the parent thématique uid first and the row's
                    // application uid second.
                    NavigationManager.NavigateTo($"configuration/application/edit/{ThemeApplicationEditDto!.ThemeApplicationUid}/{args.RowIdentifierValue.ToGuid()}/");
                    break;
                case "moveup":
                    // After a successful move the listing is reloaded with the default request, so
                    // the sort returns to the order column, where the move is visible.
                    GenericResult genericResult = await ApplicationService.MoveUpAsync(args.RowIdentifierValue.ToGuid());
                    if (!genericResult.IsOk)
                    {
                        await JavascriptService.ShowNotificationAsync(genericResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                        return;
                    }

                    await ShowApplicationAsync();
                    break;
                case "movedown":
                    genericResult = await ApplicationService.MoveDownAsync(args.RowIdentifierValue.ToGuid());
                    if (!genericResult.IsOk)
                    {
                        await JavascriptService.ShowNotificationAsync(genericResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                        return;
                    }

                    await ShowApplicationAsync();
                    break;
                case "delete":
                    // The delete is confirmed in the browser first; cancelling leaves everything
                    // untouched.
                    if (!await JavascriptService.ConfirmDeleteAsync())
                    {
                        return;
                    }

                    genericResult = await ApplicationService.DeleteAsync(args.RowIdentifierValue.ToGuid());
                    // The listing is reloaded only when the delete succeeded; a failure shows its
                    // message and keeps the current rows.
                    if (genericResult.IsOk)
                    {
                        await ShowApplicationAsync();
                    }
                    else
                    {
                        await JavascriptService.ShowNotificationAsync(genericResult.Message, "Erreur de suppression", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                    }

                    break;
            }
        }
        /// <summary>
        /// These three handlers build a new request from the listing's current paging. This is
        /// valid only because the Listing component is rendered only when ApplicationListingData is
        /// non-null.
        /// </summary>
        protected async Task SortApplicationListingAsync(OnListingSortClickArgs args)
        {
            await ShowApplicationAsync(args.ToListingPagingRequestDto(ApplicationListingData!.Paging));
        }
        protected async Task GotoApplicationPageListingAsync(OnListingGotoPageClickArgs args)
        {
            await ShowApplicationAsync(args.ToListingPagingRequestDto(ApplicationListingData!.Paging));
        }
        protected async Task SetApplicationResultPerPageListingAsync(OnListingSetResultPerPageClickArgs args)
        {
            await ShowApplicationAsync(args.ToListingPagingRequestDto(ApplicationListingData!.Paging));
        }

        /// <summary>
        /// The thématique is submitted before the application editor opens, so a new record is
        /// validated and saved first and gets the uid used in the route.
        /// </summary>
        protected async Task ApplicationAddAsync()
        {
            if (ThemeApplicationEditDto == null)
            {
                return;
            }

            if (!await SubmitAsync())
            {
                return;
            }

            NavigationManager.NavigateTo($"configuration/application/edit/{ThemeApplicationEditDto!.ThemeApplicationUid}/");
        }
        /// <summary>
        /// Reloads both the thématique and its listing by going through ShowAsync.
        /// </summary>
        protected async Task AfterSubmitApplicationEditAsync()
        {
            await ShowAsync();
        }

        /// <summary>
        /// The render tree is written by hand. Each sequence number is a fixed constant in source
        /// order, so the diff can match frames between renders; keep them unique and unchanged when
        /// editing.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ConfigurationLayout>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(layoutBuilder =>
            {
                // PageHeaderContent is null on a render that happens before OnInitializedAsync
                // reaches the header setup, for example while auto sign-in is pending.
                if (PageHeaderContent != null)
                {
                    layoutBuilder.OpenComponent<PageTitle>(2);
                    layoutBuilder.AddAttribute(3, "ChildContent", (RenderFragment)(titleBuilder =>
                    {
                        titleBuilder.AddContent(4, PageHeaderContent.PageTitle);
                    }));
                    layoutBuilder.CloseComponent();
                    layoutBuilder.AddMarkupContent(5, "\r\n        ");

                    layoutBuilder.OpenComponent<PageHeader>(6);
                    layoutBuilder.AddAttribute(7, "Content", PageHeaderContent);
                    layoutBuilder.AddAttribute(8, "ChildContent", (RenderFragment)(headerBuilder =>
                    {
                        // The action buttons are shown only to administrators.
                        if (CurrentUtilisateurSessionDto.IsAdministrateur())
                        {
                            headerBuilder.OpenElement(9, "div");
                            headerBuilder.AddAttribute(10, "class", "col");
                            headerBuilder.OpenElement(11, "div");
                            headerBuilder.AddAttribute(12, "class", "row justify-right");

                            headerBuilder.OpenComponent<NavLink>(13);
                            // The add button runs ApplicationAddAsync, which saves before
                            // navigating.
                            headerBuilder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ApplicationAddAsync));
                            headerBuilder.AddAttribute(15, "class", "btn bg-white ico-add-square-black mb-0");
                            headerBuilder.AddAttribute(16, "ChildContent", (RenderFragment)(linkBuilder =>
                            {
                                linkBuilder.AddContent(17, "Ajouter une application");
                            }));
                            headerBuilder.CloseComponent();
                            headerBuilder.AddMarkupContent(18, "\r\n                            ");

                            headerBuilder.OpenComponent<NavLink>(19);
                            // The Valider button runs ValidateAsync: check, then save, then go
                            // back to the list.
                            headerBuilder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateAsync));
                            headerBuilder.AddAttribute(21, "class", "btn bg-orange-light ico-tick-white mb-0");
                            headerBuilder.AddAttribute(22, "ChildContent", (RenderFragment)(linkBuilder =>
                            {
                                linkBuilder.AddContent(23, "Valider");
                            }));
                            headerBuilder.CloseComponent();

                            headerBuilder.CloseElement();
                            headerBuilder.CloseElement();
                        }
                    }));
                    layoutBuilder.CloseComponent();
                }

                // Nothing below is rendered while the DTO is null, that is before loading finishes
                // or after a failed load.
                if (ThemeApplicationEditDto != null)
                {
                    layoutBuilder.OpenElement(24, "section");
                    layoutBuilder.AddAttribute(25, "class", "row");

                    layoutBuilder.OpenElement(26, "article");
                    layoutBuilder.AddAttribute(27, "class", "col-4");
                    layoutBuilder.OpenComponent<CollapseCard>(28);
                    layoutBuilder.AddAttribute(29, "Title", "Informations générales");
                    layoutBuilder.AddAttribute(30, "ChildContent", (RenderFragment)(cardBuilder =>
                    {
                        cardBuilder.OpenComponent<InputString>(31);
                        cardBuilder.AddAttribute(32, "LabelText", "Nom");
                        cardBuilder.AddAttribute(33, "IsRequired", true);
                        // The cast to a nullable int matches the type of the component parameter;
                        // names are limited to 100 characters.
                        cardBuilder.AddAttribute(34, "MaxLength", (int?)100);
                        cardBuilder.AddAttribute(35, "Value", ThemeApplicationEditDto!.ThemeApplicationNom);
                        // Manual two-way binding: each edit writes straight into the DTO, which
                        // SaveThemeApplicationAsync later sends.
                        cardBuilder.AddAttribute(36, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ThemeApplicationEditDto!.ThemeApplicationNom = value));
                        // Keeps a reference to the input so the validation service can attach the
                        // non-empty rule to it.
                        cardBuilder.AddComponentReferenceCapture(37, component => ThemeApplicationNomInputString = (InputString)component);
                        cardBuilder.CloseComponent();
                    }));
                    layoutBuilder.CloseComponent();
                    layoutBuilder.CloseElement();
                    layoutBuilder.AddMarkupContent(38, "\r\n\r\n            ");

                    layoutBuilder.OpenElement(39, "article");
                    layoutBuilder.AddAttribute(40, "class", "col-8");
                    layoutBuilder.OpenComponent<CollapseCard>(41);
                    layoutBuilder.AddAttribute(42, "Title", "Liste des applications");
                    layoutBuilder.AddAttribute(43, "ChildContent", (RenderFragment)(cardBuilder =>
                    {
                        // The empty note is shown when the DTO's ThemeApplicationValiditeId is 0,
                        // or when no listing has been loaded, as in creation mode.
                        if (ThemeApplicationEditDto != null && ThemeApplicationEditDto.ThemeApplicationValiditeId == 0 || ApplicationListingData == null)
                        {
                            cardBuilder.AddMarkupContent(44, "<div class=\"note block txt-center mb-10\">Aucune donnée à afficher.</div>");
                            return;
                        }

                        cardBuilder.OpenComponent<Listing>(45);
                        cardBuilder.AddAttribute(46, "ListingData", ApplicationListingData);
                        // Each listing handler awaits its work and then calls StateHasChanged, so
                        // the card re-renders with the reloaded ApplicationListingData.
                        cardBuilder.AddAttribute(47, "OnListingActionClick", EventCallback.Factory.Create<OnListingActionClickArgs>(this, async args =>
                        {
                            await ActionApplicationListingAsync(args);
                            StateHasChanged();
                        }));
                        cardBuilder.AddAttribute(48, "OnListingSortClick", EventCallback.Factory.Create<OnListingSortClickArgs>(this, async args =>
                        {
                            await SortApplicationListingAsync(args);
                            StateHasChanged();
                        }));
                        cardBuilder.AddAttribute(49, "OnListingGotoPageClick", EventCallback.Factory.Create<OnListingGotoPageClickArgs>(this, async args =>
                        {
                            await GotoApplicationPageListingAsync(args);
                            StateHasChanged();
                        }));
                        cardBuilder.AddAttribute(50, "OnListingSetResultPerPageClick", EventCallback.Factory.Create<OnListingSetResultPerPageClickArgs>(this, async args =>
                        {
                            await SetApplicationResultPerPageListingAsync(args);
                            StateHasChanged();
                        }));
                        cardBuilder.CloseComponent();
                    }));
                    layoutBuilder.CloseComponent();
                    layoutBuilder.CloseElement();

                    layoutBuilder.CloseElement();
                }
            }));
            builder.CloseComponent();
        }
    }
}
