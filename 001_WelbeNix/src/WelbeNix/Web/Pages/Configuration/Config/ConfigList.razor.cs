using GaldeZa.Dto;
using GaldeZa.Enums;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using WelbeNix.Common.Dto.Config;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Authentication;
using WelbeNix.Web.Services.Config;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelbeNix.Web.Pages.Configuration.Config
{
    [Route("/configuration/maintenance/config/list/")]
    public partial class ConfigList
    {
        #region Injections
        /// <summary>
        /// bookmark de navigation
        /// </summary>
        [Inject] private NavigationManager NavigationManager { get; set; }

        /// <summary>
        /// service javascript
        /// </summary>
        [Inject] private IJavascriptService JavascriptService { get; set; }

        /// <summary>
        /// service configuration réference
        /// </summary>
        [Inject] private IConfigListService ConfigListService { get; set; }

        /// <summary>
        /// service configuration booléenne
        /// </summary>
        [Inject] private IConfigBoolService ConfigBoolService { get; set; }

        /// <summary>
        /// service configuration décimale
        /// </summary>
        [Inject] private IConfigDecService ConfigDecService { get; set; }

        /// <summary>
        /// service configuration entière
        /// </summary>
        [Inject] private IConfigIntService ConfigIntService { get; set; }

        /// <summary>
        /// service configuration chaîne de caractères
        /// </summary>
        [Inject] private IConfigStrService ConfigStrService { get; set; }

        /// <summary>
        /// service authentification
        /// </summary>
        [Inject] private IAuthenticationService AuthenticationService { get; set; }
        #endregion


        #region Paramètres
        /// <summary>
        /// utilisateur session
        /// </summary>
        [CascadingParameter(Name = "CurrentUtilisateurSessionDto")] protected UtilisateurSessionDto CurrentUtilisateurSessionDto { get; set; }

        /// <summary>
        /// changement d'utilisateur session
        /// </summary>
        [CascadingParameter(Name = "OnUtilisateurSessionChanged")] public EventCallback<UtilisateurSessionDto> OnUtilisateurSessionChanged { get; set; }
        #endregion


        #region Attributs
        /// <summary>
        /// entête de page
        /// </summary>
        protected PageHeaderContent PageHeaderContent { get; set; }

        /// <summary>
        /// données listing config réference
        /// </summary>
        protected ListingData ConfigListingData { get; set; }

        /// <summary>
        /// popup pour la config booléenne en édition
        /// </summary>
        protected PopupContent<ConfigBoolEditDto> ConfigBoolEditPopupContent { get; set; }

        /// <summary>
        /// popup pour la config décimale en édition
        /// </summary>
        protected PopupContent<ConfigDecEditDto> ConfigDecEditPopupContent { get; set; }

        /// <summary>
        /// popup pour la config entière en édition
        /// </summary>
        protected PopupContent<ConfigIntEditDto> ConfigIntEditPopupContent { get; set; }

        /// <summary>
        /// popup pour la config chaîne de caractères en édition
        /// </summary>
        protected PopupContent<ConfigStrEditDto> ConfigStrEditPopupContent { get; set; }
        #endregion


        #region Initialisations pages
        /// <summary>
        /// initialisation composant de la page
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // On utilise l'authentification "silencieuse" qui permet de relancer une session utilisateur uniquement dans le cas où la page est rafraichie ou que le user revient sur le portail (onglet rechargé)
            if (CurrentUtilisateurSessionDto == null)
            {
                // A session is restored only when none was cascaded, which happens after a page
                // refresh or a tab reload.
                CurrentUtilisateurSessionDto = await AuthenticationService.AutoSigningAsync();

                // On propage l'utilisateur de session retourné aux autres composants
                if (CurrentUtilisateurSessionDto != null)
                    await OnUtilisateurSessionChanged.InvokeAsync(CurrentUtilisateurSessionDto);
                else
                {
                    // With no session to restore, the user is logged out and the page is not
                    // built.
                    NavigationManager.NavigateTo("authentication/logout/");
                    // This return stops the code below from reading a null session.
                    return;
                }
            }

            // On vérifie les droits du user
            if (!CurrentUtilisateurSessionDto.IsAdministrateur())
            {
                // Only administrators may see this page. Other users are logged out, and the
                // listing is never requested.
                NavigationManager.NavigateTo("authentication/logout/");
                return;
            }

            // Configuration de l'entête
            PageHeaderContent = new PageHeaderContent
            {
                PageTitle = "Maintenance",
                BackUrl = "home/",
                BreadCrumbs = new List<PageHeaderBreadCrumb>()
                {
                    new("Accueil", "home/"),
                }
            };

            // The header is set before the listing is awaited, so the title and breadcrumbs show
            // while the rows load.
            await ShowAsync();

            // The base call comes last, after the checks and the first load.
            await base.OnInitializedAsync();
        }
        #endregion


        #region ConfigListing
        /// <summary>
        /// affiche le listing des enregistrements
        /// </summary>
        protected async Task ShowAsync()
        {
            // This only shows the setting listing; the razor events call it through
            // ShowConfigAsync.
            await ShowConfigAsync();
        }

        /// <summary>
        /// affiche le listing des paramètres de configuration
        /// </summary>
        private async Task ShowConfigAsync()
        {
            // Clearing the data first makes the razor show the ContentLoading placeholder while
            // the request runs, instead of leaving the old rows on screen.
            ConfigListingData = null;
            // The default request sorts by group name and then by setting name. It sets no page or
            // page size.
            ConfigListingData = await ConfigListService.GetListingAsync(GetListingPagingRequestDto());
        }

        /// <summary>
        /// retourne le listing paging request dto par défaut de ce listing
        /// </summary>
        private static ListingPagingRequestDto GetListingPagingRequestDto() =>
            new()
            {
                SortColumnName = "ConfigGroupeNom, ConfigNom",
            };

        /// <summary>
        /// navigation dans le listing config
        /// </summary>
        protected async Task ActionListingConfigAsync(OnListingActionClickArgs args)
        {
            // Only the "edit" action is handled; other actions are ignored.
            if (args.Action.ActionName == "edit")
            {
                // Récupération valeur type et id
                byte typeValeur = ByteExtension.ToByte(args.RowIdentifierValue.Split('_')[0]);
                // The row identifier has the form "type_id", so part 0 is the value type and part
                // 1 the setting id; for "3_12" the type is 3 and the id is 12. Both parts are read
                // as bytes, so the id must fit in 0 to 255.
                byte configId = ByteExtension.ToByte(args.RowIdentifierValue.Split('_')[1]);

                // Types 1 to 4 pick the yes/no, decimal, integer or text popup. Any other type
                // does nothing, with no popup and no message.
                if (typeValeur == (byte)ConfigTypeEnum.Bool)
                {
                    // Dialogue d'édition de la config booléenne
                    GenericContentResult<ConfigBoolEditDto> result = await ConfigBoolService.GetConfigBoolEditDtoAsync(configId);
                    // Setting the popup content is what opens the popup through the bound edit
                    // component. On failure the popup stays closed and the service message is
                    // shown as a notification.
                    if (result.IsOk)
                        ConfigBoolEditPopupContent = new PopupContent<ConfigBoolEditDto>(result.Content, "Modifier un paramètre", "col-4", true);
                    else
                        await JavascriptService.ShowNotificationAsync(result.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);

                }
                else if (typeValeur == (byte)ConfigTypeEnum.Dec)
                {
                    // Dialogue d'édition de la config décimale
                    GenericContentResult<ConfigDecEditDto> result = await ConfigDecService.GetConfigDecEditDtoAsync(configId);
                    // Same flow as the yes/no case: the popup opens only when the service answers
                    // with success.
                    if (result.IsOk)
                        ConfigDecEditPopupContent = new PopupContent<ConfigDecEditDto>(result.Content, "Modifier un paramètre", "col-4", true);
                    else
                        await JavascriptService.ShowNotificationAsync(result.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                }
                else if (typeValeur == (byte)ConfigTypeEnum.Int)
                {
                    // Dialogue d'édition de la config entière
                    GenericContentResult<ConfigIntEditDto> result = await ConfigIntService.GetConfigIntEditDtoAsync(configId);
                    // Same flow as the yes/no case: the popup opens only when the service answers
                    // with success.
                    if (result.IsOk)
                        ConfigIntEditPopupContent = new PopupContent<ConfigIntEditDto>(result.Content, "Modifier un paramètre", "col-4", true);
                    else
                        await JavascriptService.ShowNotificationAsync(result.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                }
                else if (typeValeur == (byte)ConfigTypeEnum.Str)
                {
                    // Dialogue d'édition de la config chaîne de caractères
                    GenericContentResult<ConfigStrEditDto> result = await ConfigStrService.GetConfigStrEditDtoAsync(configId);
                    // Same flow as the yes/no case: the popup opens only when the service answers
                    // with success.
                    if (result.IsOk)
                        ConfigStrEditPopupContent = new PopupContent<ConfigStrEditDto>(result.Content, "Modifier un paramètre", "col-4", true);
                    else
                        await JavascriptService.ShowNotificationAsync(result.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                }
            }
        }

        /// <summary>
        /// demande de tri des paramètres
        /// </summary>
        protected async Task SortConfigListingAsync(OnListingSortClickArgs args)
        {
            // The new request is built from the current paging, so this needs the listing to have
            // loaded once; while ConfigListingData is null the Listing component is not rendered,
            // so this handler cannot be raised.
            ConfigListingData = await ConfigListService.GetListingAsync(args.ToListingPagingRequestDto(ConfigListingData.Paging));
        }

        /// <summary>
        /// demande d'un changement de page des paramètres
        /// </summary>
        protected async Task GotoPageConfigListingAsync(OnListingGotoPageClickArgs args)
        {
            // The new page index is built on top of the current sort and page size held in Paging.
            ConfigListingData = await ConfigListService.GetListingAsync(args.ToListingPagingRequestDto(ConfigListingData.Paging));
        }

        /// <summary>
        /// demande d'un changement du nombre de paramètres affichés par page
        /// </summary>
        protected async Task SetResultPerPageConfigListingAsync(OnListingSetResultPerPageClickArgs args)
        {
            // The new page size is built on top of the current sort and paging state.
            ConfigListingData = await ConfigListService.GetListingAsync(args.ToListingPagingRequestDto(ConfigListingData.Paging));
        }
        #endregion


        #region Edition
        /// <summary>
        /// actualise le listing après l'édition
        /// </summary>
        protected async Task AfterSubmitConfigEditAsync()
        {
            // After a save, the listing is reloaded with the default sort and paging, so earlier
            // sorting or page changes are dropped.
            await ShowConfigAsync();
        }
        #endregion


        #region Autres contrôleurs
        /// <summary>
        /// accéder au listing des erreurs
        /// </summary>
        private void GoToServerErrorAsync()
        {
            // The error log is a separate page; the "Erreurs" tab reaches it by navigation, not by
            // a tab swap in the page.
            NavigationManager.NavigateTo("configuration/maintenance/servererror/list/");
        }
        #endregion
    }
}
