/*
 * Client for the popup pages. Each public method sends one POST to a "Popup/..." endpoint between
 * ShowPageLoadingAsync and HidePageLoadingAsync, and returns the API's result. Listing and Excel
 * export share GetListingData, whose row actions depend on whether the current user is an
 * administrator. MoveUpAsync and MoveDownAsync send only the popup uid, so any change of position
 * is computed by the API. SavePopupUtilisateurAsync likewise posts just the popup uid to
 * SavePopupUtilisateur.
 */
using GaldeZa.Dto;
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;
using WelbeNix.Common.Dto.Popup;
using WelbeNix.Common.Dto.Utilisateur;
using System.Net;

namespace WelbeNix.Web.Services.Popup
{
    public class PopupService : IPopupService
    {
        /// <summary>
        /// Services
        /// </summary>
        private readonly IHttpClientService _httpClientService;
        private readonly IListingService _listingService;
        private readonly IJavascriptService _javascriptService;

        /// <summary>
        /// Constructeur
        /// </summary>
        public PopupService(IHttpClientService httpClientService, IListingService listingService, IJavascriptService javascriptService)
        {
            _httpClientService = httpClientService;
            _listingService = listingService;
            _javascriptService = javascriptService;
        }

        /// <summary>
        /// Donner la liste des popups
        /// </summary>
        public async Task<ListingData> GetListingAsync(PopupListingRequestDto popupListingRequestDto, ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto)
        {
            await _javascriptService.ShowPageLoadingAsync();

            // Rebuilt on every call, because the available actions depend on the session that is
            // passed in.
            ListingData listingData = GetListingData(currentUtilisateurSessionDto);
            ListingRequestDto<PopupListingRequestDto> listingRequestDto = listingData.GetRequestDto(popupListingRequestDto, pagingRequestDto);
            string urlListing = "Popup/GetListing";
            // The ListingData returned by the listing service replaces the local definition, and
            // that is what the caller receives.
            listingData = await _listingService.CallListingApiAsync(urlListing, listingRequestDto, listingData);

            await _javascriptService.HidePageLoadingAsync();
            return listingData;
        }

        /// <summary>
        /// Télécharger un fichier Excel à partir de la liste des popups
        /// </summary>
        public async Task<GenericContentResult<string>> DownloadListingToExcelAsync(PopupListingRequestDto popupListingRequestDto, ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto)
        {
            await _javascriptService.ShowPageLoadingAsync();

            ListingData listingData = GetListingData(currentUtilisateurSessionDto);
            ListingRequestDto<PopupListingRequestDto> listingRequestDto = listingData.GetRequestDto(popupListingRequestDto, pagingRequestDto);
            string urlExcel = "Popup/DownloadListingToExcel";
            // Same request as in GetListingAsync but sent through the Excel export call, so the
            // export uses the same columns, filter and paging.
            GenericContentResult<string> genericContentResult = await _listingService.CallExportExcelApiAsync(urlExcel, listingRequestDto);

            await _javascriptService.HidePageLoadingAsync();
            // Success yields a fresh result holding true, the content and null. A failure is
            // returned as received.
            return genericContentResult.IsOk ? new(true, genericContentResult.Content, null) : genericContentResult;
        }

        /// <summary>
        /// Donner un objet PopupEditDto
        /// </summary>
        public async Task<GenericContentResult<PopupEditDto>> GetEditDtoAsync(Guid popupUid)
        {
            await _javascriptService.ShowPageLoadingAsync();

            string url = "Popup/GetEditDto";
            // The Guid's ToString gives hex digits and hyphens, which UrlEncode leaves as they
            // are.
            url += "?popupUid=" + WebUtility.UrlEncode(popupUid.ToString());
            var result = await _httpClientService.PostToGenericContentResultAsync<PopupEditDto>(url);

            await _javascriptService.HidePageLoadingAsync();
            return result;
        }

        /// <summary>
        /// Sauvegarder un objet PopupEditDto
        /// </summary>
        public async Task<GenericContentResult<PopupEditDto>> SaveEditDtoAsync(PopupEditDto popupEditDto)
        {
            await _javascriptService.ShowPageLoadingAsync();

            string url = "Popup/SaveEditDto";
            // The edit DTO goes as a UTF-8 JSON body, and the StringContent is disposed when the
            // method returns.
            using var stringContent = new StringContent(SerializationTextJsonHelper.Serialize(popupEditDto), System.Text.Encoding.UTF8, "application/json");
            var result = await _httpClientService.PostToGenericContentResultAsync<PopupEditDto>(url, stringContent);

            await _javascriptService.HidePageLoadingAsync();
            return result;
        }

        /// <summary>
        /// Déplacer un element de popup vers le haut de la liste
        /// </summary>
        public async Task<GenericResult> MoveUpAsync(Guid popupUid)
        {
            await _javascriptService.ShowPageLoadingAsync();

            string url = "Popup/MoveUp";
            // Only the uid is sent; the new position is not computed here.
            url += "?popupUid=" + WebUtility.UrlEncode(popupUid.ToString());
            var result = await _httpClientService.PostToGenericResultAsync(url);

            await _javascriptService.HidePageLoadingAsync();
            return result;
        }

        /// <summary>
        /// Déplacer un element de popup vers le bas de la liste
        /// </summary>
        public async Task<GenericResult> MoveDownAsync(Guid popupUid)
        {
            await _javascriptService.ShowPageLoadingAsync();

            string url = "Popup/MoveDown";
            // Mirror of MoveUpAsync, aimed at the "Popup/MoveDown" endpoint.
            url += "?popupUid=" + WebUtility.UrlEncode(popupUid.ToString());
            var result = await _httpClientService.PostToGenericResultAsync(url);

            await _javascriptService.HidePageLoadingAsync();
            return result;
        }

        /// <summary>
        /// Supprimer une popup
        /// </summary>
        public async Task<GenericResult> DeleteAsync(Guid popupUid)
        {
            await _javascriptService.ShowPageLoadingAsync();

            string url = "Popup/Delete";
            url += "?popupUid=" + WebUtility.UrlEncode(popupUid.ToString());
            // The uid alone is sent, and the method asks for no confirmation before posting.
            var result = await _httpClientService.PostToGenericResultAsync(url);

            await _javascriptService.HidePageLoadingAsync();
            return result;
        }

        /// <summary>
        /// Sauvegarder un utilisateur qui a vu les popups
        /// </summary>
        public async Task<GenericResult> SavePopupUtilisateurAsync(Guid popupUid)
        {
            await _javascriptService.ShowPageLoadingAsync();

            string url = "Popup/SavePopupUtilisateur";
            // Only the popup uid goes in the query string; this method passes no user identifier.
            url += "?popupUid=" + WebUtility.UrlEncode(popupUid.ToString());
            var result = await _httpClientService.PostToGenericResultAsync(url);

            await _javascriptService.HidePageLoadingAsync();
            return result;
        }

        /// <summary>
        /// Donner les données de listing de la page
        /// </summary>
        private static ListingData GetListingData(UtilisateurSessionDto currentUtilisateurSessionDto)
        {
            // A fresh definition is built on every call. The title column passes "@HTML" as its
            // fifth argument where the others pass null. The two date columns share the title
            // "Visible" and are told apart by their second arguments, "du" and "au". The integer
            // arguments total 100 (80 + 10 + 10).
            ListingData ret = new();
            ret.Columns.Add("Titre", null, nameof(PopupListingDto.PopupNom), DataTypeEnum.String, "@HTML", HorizontalAlignmentEnum.Left, 80, true, false, true);
            ret.Columns.Add("Visible", "du", nameof(PopupListingDto.PopupVisibiliteDebutDate), DataTypeEnum.Date, null, HorizontalAlignmentEnum.Left, 10, true, false, true);
            ret.Columns.Add("Visible", "au", nameof(PopupListingDto.PopupVisibiliteFinDate), DataTypeEnum.Date, null, HorizontalAlignmentEnum.Left, 10, true, false, true);
            // Rows are identified by PopupUid, which is not among the displayed columns.
            ret.RowIdentifierColumnName = nameof(PopupListingDto.PopupUid);
            // Non-administrators skip this block, so they get neither the "edit" default nor any
            // of the three actions added here.
            if (currentUtilisateurSessionDto.IsAdministrateur())
            {
                ret.DefaultAction = "edit";
                // Actions are added in the order Monter, Descendre, Supprimer, and their keys
                // "moveup", "movedown" and "delete" are plain strings.
                ret.Actions.Add("moveup", "ico-arrow-outline-up-black", "Monter");
                ret.Actions.Add("movedown", "ico-arrow-outline-down-black", "Descendre");
                ret.Actions.Add("delete", "ico-cross-black", "Supprimer");
            }

            return ret;
        }
    }
}
