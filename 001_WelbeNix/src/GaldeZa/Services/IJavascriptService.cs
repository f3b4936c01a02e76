using GaldeZa.Enums;
using Microsoft.AspNetCore.Components;

namespace GaldeZa.Services
{
    /// <summary>
    /// Wraps browser script calls for dialogs, focus, downloads, loading animations, validation
    /// marks and filter history.
    /// </summary>
    public interface IJavascriptService
    {
        //////////////////////////////////////////////////////////////////////
        // METHODS
        //////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Appel le javascript permettant d'afficher un message dans une fenetre d'alerte.
        /// </summary>
        Task AlertAsync(string text);



        /// <summary>
        /// Appel le javascript permettant de supprimer le focus sur l'element actif
        /// </summary>
        Task ClearFocusAsync();



        /// <summary>
        /// Appel le javascript permettant d'afficher un message de confirmation.
        /// </summary>
        Task<bool> ConfirmActionAsync();



        /// <summary>
        /// Appel le javascript permettant d'afficher un message de confirmation.
        /// </summary>
        Task<bool> ConfirmAsync(string text);



        /// <summary>
        /// Appel le javascript permettant d'afficher un message de confirmation de suppression.
        /// </summary>
        Task<bool> ConfirmDeleteAsync();



        /// <summary>
        /// Appel le javascript permettant de copier dans le presse papier.
        /// </summary>
        Task CopyToClipBoardAsync(string value);



        /// <summary>
        /// Appel le javascript permettant de télécharger un fichier.
        /// </summary>
        Task DownloadFileAsync(string fileUrl, string fileName = "");



        /// <summary>
        /// Reads back the listing filters saved under the given name; returns null when nothing is
        /// stored or the value cannot be read as the type.
        /// </summary>
        Task<T?> HandleFilterHistoryAsync<T>(string listingRequestDtoName);



        /// <summary>
        /// Appel le javascript permettant de masquer les animatiions de chargement de la page.
        /// </summary>
        Task HidePageLoadingAsync();



        /// <summary>
        /// Enlève tous les marquage d'erreur de validation.
        /// </summary>
        Task RemoveAllValidationErrorAsync();



        /// <summary>
        /// Stores listing filters under a name so that a later HandleFilterHistoryAsync with the
        /// same name and type restores them.
        /// </summary>
        Task SaveFilterHistoryAsync<T>(string listingRequestDtoName, T listingRequestDto);



        /// <summary>
        /// Scrolls the page to the first field marked with a validation error.
        /// </summary>
        Task ScrollToValidationErrorAsync();



        /// <summary>
        /// Sélectionne l'ensemble du texte de l'element fourni.
        /// </summary>
        Task SelectAllAsync(ElementReference inputElement);



        /// <summary>
        /// Appel le javascript permettant d'afficher le contenu de la page uniquement avec la hauteur disponible.
        /// </summary>
        Task SetElementToAvailableHeightAsync();



        /// <summary>
        /// Appel le javascript permettant d'activer ou désactiver l'animation de chargement de la page.
        /// </summary>
        Task SetPageLoadingStateAsync(bool value);



        /// <summary>
        /// Affecte la valeure fourni à l'element de type input en tenant compte de toutes ces caractéristiques.
        /// </summary>
        Task SetValueAsync(ElementReference inputElement, string value);



        /// <summary>
        /// Appel le javascript permettant d'afficher un message dans une notification.
        /// </summary>
        Task ShowNotificationAsync(string message, string title = "", NotificationIconEnum icon = NotificationIconEnum.Error, NotificationColorEnum color = NotificationColorEnum.OrangeLight);



        /// <summary>
        /// Appel le javascript permettant d'afficher les animatiions de chargement de la page.
        /// </summary>
        Task ShowPageLoadingAsync();
    }
}
