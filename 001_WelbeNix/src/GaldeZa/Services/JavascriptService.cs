/*
 * Wraps browser JavaScript calls made through IJSRuntime: confirmation and alert dialogs, file
 * downloads, notifications, the page loading indicator, form-input helpers, the clipboard and
 * saving listing filters per page. Every method ends in one call to a function under the utils,
 * notifications or filters JavaScript objects, and the C# side only prepares the arguments. Filter
 * history is keyed by the current page URI plus a caller-supplied name. SaveFilterHistoryAsync
 * serializes and then compresses, and HandleFilterHistoryAsync undoes those steps in reverse,
 * returning the default value as soon as any step yields nothing.
 */
using GaldeZa.Dto;
using GaldeZa.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace GaldeZa.Services
{
    public class JavascriptService : IJavascriptService
    {
        /// <summary>
        /// Runtime used for every browser call in this class.
        /// </summary>
        private IJSRuntime _jsRuntime;
        /// <summary>
        /// Only read for its Uri, which is the first key of the filter store, so filters saved on a
        /// page are found again only from the same full URI, query string included.
        /// </summary>
        private NavigationManager _navigationManager;

        public JavascriptService(IJSRuntime jsRuntime, NavigationManager navigationManager)
        {
            _jsRuntime = jsRuntime;
            _navigationManager = navigationManager;
        }

        /// <summary>
        /// Fixed delete-confirmation text; the result is whatever utils.showConfirm returns.
        /// </summary>
        public async Task<bool> ConfirmDeleteAsync()
        {
            return await ConfirmAsync("Etes-vous sûr de vouloir supprimer cet élément ?");
        }

        public async Task<bool> ConfirmActionAsync()
        {
            return await ConfirmAsync("Etes-vous sur de vouloir réaliser cette action ?");
        }

        public async Task<bool> ConfirmAsync(string text)
        {
            return await _jsRuntime.InvokeAsync<bool>("utils.showConfirm", text);
        }

        public async Task AlertAsync(string text)
        {
            await _jsRuntime.InvokeVoidAsync("utils.showAlert", text);
        }

        /// <summary>
        /// Uses the DTO's URL and name, so an empty FileName still gets the generated name below.
        /// </summary>
        public async Task DownloadFileAsync(FileDownloadDto fileDownloadDto)
        {
            await DownloadFileAsync(fileDownloadDto.FileUrl, fileDownloadDto.FileName);
        }

        public async Task DownloadFileAsync(string fileUrl, string fileName = "")
        {
            // An empty or blank name becomes "fichier" plus the URL's extension, e.g.
            // ".../report.pdf" gives "fichier.pdf", and a URL without an extension gives just
            // "fichier".
            if (string.IsNullOrWhiteSpace(fileName))
            {
                fileName = "fichier" + System.IO.Path.GetExtension(fileUrl);
            }

            // Supplied and generated names both go through FileHelper.Format with "_" before
            // reaching the browser.
            fileName = Helpers.FileHelper.Format(fileName, "_");

            await _jsRuntime.InvokeVoidAsync("utils.downloadFile", fileUrl, fileName);
        }

        public async Task ShowNotificationAsync(string message, string title = "", Enums.NotificationIconEnum icon = Enums.NotificationIconEnum.Error, Enums.NotificationColorEnum color = Enums.NotificationColorEnum.OrangeLight)
        {
            // Line feeds in the message are turned into br tags by LineFeedToBr, and the icon and
            // color are sent as their enum member names.
            await _jsRuntime.InvokeVoidAsync("notifications.show", Helpers.StringHelper.LineFeedToBr(message), title, icon.ToString(), color.ToString());
        }

        public async Task ShowPageLoadingAsync()
        {
            await SetPageLoadingStateAsync(true);
        }

        public async Task HidePageLoadingAsync()
        {
            await SetPageLoadingStateAsync(false);
        }

        /// <summary>
        /// Affiche ou masque le chargement de la page en fonction du paramètre value
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public async Task SetPageLoadingStateAsync(bool value)
        {
            await _jsRuntime.InvokeVoidAsync("utils.setPageLoadingState", value);
        }

        public async Task RemoveAllValidationErrorAsync()
        {
            await _jsRuntime.InvokeVoidAsync("utils.removeAllValidationError");
        }

        public async Task ScrollToValidationErrorAsync()
        {
            await _jsRuntime.InvokeVoidAsync("utils.scrollToValidationError");
        }

        public async Task ClearFocusAsync()
        {
            await _jsRuntime.InvokeVoidAsync("utils.clearFocus");
        }

        /// <summary>
        /// The ElementReference lets the JavaScript side receive the actual DOM element.
        /// </summary>
        public async Task SelectAllAsync(ElementReference inputElement)
        {
            await _jsRuntime.InvokeVoidAsync("utils.selectAll", inputElement);
        }

        public async Task SetValueAsync(ElementReference inputElement, string value)
        {
            await _jsRuntime.InvokeVoidAsync("utils.setValue", inputElement, value);
        }

        public async Task CopyToClipBoardAsync(string value)
        {
            await _jsRuntime.InvokeVoidAsync("utils.copyToClipboard", value);
        }

        public async Task SetElementToAvailableHeightAsync()
        {
            await _jsRuntime.InvokeVoidAsync("utils.setElementToAvailableHeight");
        }

        /// <summary>
        /// Four steps in order: existence check, read, decompress, deserialize. Any step that
        /// yields nothing returns default(T), which is null for reference types, so callers must
        /// handle a missing filter.
        /// </summary>
        public async Task<T?> HandleFilterHistoryAsync<T>(string listingRequestDtoName)
        {
            //On controle si le filtre existe, sinon on retourne la valeur par defaut
            if (await _jsRuntime.InvokeAsync<bool>("filters.contains", _navigationManager.Uri, listingRequestDtoName) == false)
            {
                return default(T);
            }

            //on recupere sur le local storage
            var jsonString = await _jsRuntime.InvokeAsync<string>("filters.getItem", _navigationManager.Uri, listingRequestDtoName);

            if (string.IsNullOrEmpty(jsonString) == true)
            {
                return default(T);
            }

            //on decompress
            jsonString = Helpers.StringCompressionHelper.Decompress(jsonString);

            //Si la decompression foire on retourne null
            if (string.IsNullOrEmpty(jsonString))
            {
                return default(T);
            }

            //On convert en objet
            return Helpers.SerializationTextJsonHelper.Deserialize<T>(jsonString);
        }

        public async Task SaveFilterHistoryAsync<T>(string listingRequestDtoName, T listingRequestDto)
        {
            //Serialise puis optimise
            var jsonString = Helpers.SerializationTextJsonHelper.Serialize(listingRequestDto);
            // The compressed text is what gets stored, so it can only be read back through
            // HandleFilterHistoryAsync with the same T and the same name.
            jsonString = Helpers.StringCompressionHelper.Compress(jsonString);

            //on enregistre dans le local storage
            await _jsRuntime.InvokeVoidAsync("filters.setItem", _navigationManager.Uri, listingRequestDtoName, jsonString);
        }
    }
}
