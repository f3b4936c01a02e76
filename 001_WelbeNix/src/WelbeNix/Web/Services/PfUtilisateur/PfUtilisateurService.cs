/*
 * Client for the PfUtilisateur pages: listing, Excel export, loading, checking, saving and
 * deleting entries. Each is a POST to a "PfUtilisateur/..." endpoint between ShowPageLoadingAsync
 * and HidePageLoadingAsync. The listing and the Excel export both start from GetListingData, so
 * the export request is built from the same columns as the on-screen list. The current user's
 * administrator status decides which row actions exist. Edit DTOs go out as JSON bodies, and
 * single entries are addressed by their Guid in the query string.
 */
using GaldeZa.Dto;
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;
using WelbeNix.Common.Dto.PfUtilisateur;
using WelbeNix.Common.Dto.Utilisateur;
using System.Net;

namespace WelbeNix.Web.Services.PfUtilisateur
{
    public class PfUtilisateurService : IPfUtilisateurService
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
        public PfUtilisateurService(IHttpClientService httpClientService, IListingService listingService, IJavascriptService javascriptService)
        {
            _httpClientService = httpClientService;
            _listingService = listingService;
            _javascriptService = javascriptService;
        }

        /// <summary>
        /// Donner la liste des pfUtilisateurs
        /// </summary>
        public async Task<ListingData> GetListingAsync(PfUtilisateurListingRequestDto pfUtilisateurListingRequestDto, ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto)
        {
            await _javascriptService.ShowPageLoadingAsync();

            // The listing definition depends on the caller, so it is rebuilt on each call from the
            // session that is passed in.
            ListingData listingData = GetListingData(currentUtilisateurSessionDto);
            // Merges the filter DTO and the paging into one typed request. The generic argument of
            // ListingRequestDto has to be the filter's type.
            ListingRequestDto<PfUtilisateurListingRequestDto> listingRequestDto = listingData.GetRequestDto(pfUtilisateurListingRequestDto, pagingRequestDto);
            string urlListing = "PfUtilisateur/GetListing";
            // The result of CallListingApiAsync replaces the local reference, so the method
            // returns whatever instance the listing service hands back.
            listingData = await _listingService.CallListingApiAsync(urlListing, listingRequestDto, listingData);

            await _javascriptService.HidePageLoadingAsync();
            return listingData;
        }

        /// <summary>
        /// Télécharger un fichier Excel à partir de la liste des pfUtilisateurs
        /// </summary>
        public async Task<GenericContentResult<string>> DownloadListingToExcelAsync(PfUtilisateurListingRequestDto pfUtilisateurListingRequestDto, ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto)
        {
            await _javascriptService.ShowPageLoadingAsync();

            ListingData listingData = GetListingData(currentUtilisateurSessionDto);
            ListingRequestDto<PfUtilisateurListingRequestDto> listingRequestDto = listingData.GetRequestDto(pfUtilisateurListingRequestDto, pagingRequestDto);
            string urlExcel = "PfUtilisateur/DownloadListingToExcel";
            // Uses the Excel export call instead of the listing call, with the same request shape
            // as GetListingAsync.
            GenericContentResult<string> genericContentResult = await _listingService.CallExportExcelApiAsync(urlExcel, listingRequestDto);

            await _javascriptService.HidePageLoadingAsync();
            // On success a new result is built holding only true, the content string and null. On
            // failure the listing service's result is passed through.
            return genericContentResult.IsOk ? new(true, genericContentResult.Content, null) : genericContentResult;
        }

        /// <summary>
        /// Donner un objet PfUtilisateurEditDto
        /// </summary>
        public async Task<GenericContentResult<PfUtilisateurEditDto>> GetEditDtoAsync(Guid pfUtilisateurUid)
        {
            await _javascriptService.ShowPageLoadingAsync();

            string url = "PfUtilisateur/GetEditDto";
            // The Guid prints in hyphenated hex, which UrlEncode leaves unchanged.
            url += "?pfUtilisateurUid=" + WebUtility.UrlEncode(pfUtilisateurUid.ToString());
            var result = await _httpClientService.PostToGenericContentResultAsync<PfUtilisateurEditDto>(url);

            await _javascriptService.HidePageLoadingAsync();
            return result;
        }

        /// <summary>
        /// Controler un objet PfUtilisateurEditDto
        /// </summary>
        public async Task<GenericResult> CheckEditDtoAsync(PfUtilisateurEditDto pfUtilisateurEditDto)
        {
            await _javascriptService.ShowPageLoadingAsync();

            string url = "PfUtilisateur/CheckEditDto";
            // Posts the whole edit DTO as JSON and gets back only a GenericResult with no DTO.
            // SaveEditDtoAsync posts the same kind of body to SaveEditDto and returns a DTO.
            using var stringContent = new StringContent(SerializationTextJsonHelper.Serialize(pfUtilisateurEditDto), System.Text.Encoding.UTF8, "application/json");
            var result = await _httpClientService.PostToGenericResultAsync(url, stringContent);

            await _javascriptService.HidePageLoadingAsync();
            return result;
        }

        /// <summary>
        /// Sauvegarder un objet PfUtilisateurEditDto
        /// </summary>
        public async Task<GenericContentResult<PfUtilisateurEditDto>> SaveEditDtoAsync(PfUtilisateurEditDto pfUtilisateurEditDto)
        {
            await _javascriptService.ShowPageLoadingAsync();

            string url = "PfUtilisateur/SaveEditDto";
            using var stringContent = new StringContent(SerializationTextJsonHelper.Serialize(pfUtilisateurEditDto), System.Text.Encoding.UTF8, "application/json");
            // The DTO comes back inside the result, so callers get the API's version of the object
            // rather than the one they sent.
            var result = await _httpClientService.PostToGenericContentResultAsync<PfUtilisateurEditDto>(url, stringContent);

            await _javascriptService.HidePageLoadingAsync();
            return result;
        }

        /// <summary>
        /// Supprimer un pfUtilisateur
        /// </summary>
        public async Task<GenericResult> DeleteAsync(Guid pfUtilisateurUid)
        {
            await _javascriptService.ShowPageLoadingAsync();

            string url = "PfUtilisateur/Delete";
            url += "?pfUtilisateurUid=" + WebUtility.UrlEncode(pfUtilisateurUid.ToString());
            // Deletion sends only the uid in the query string, with no body.
            var result = await _httpClientService.PostToGenericResultAsync(url);

            await _javascriptService.HidePageLoadingAsync();
            return result;
        }

        /// <summary>
        /// Donner les données de listing de la page
        /// </summary>
        private static ListingData GetListingData(UtilisateurSessionDto currentUtilisateurSessionDto)
        {
            // Built fresh on every call. Column property names come from nameof on
            // PfUtilisateurListingDto, so renames there stay in step, and the integer arguments
            // total 100 (20 + 80).
            ListingData ret = new();
            ret.Columns.Add("Code", null, nameof(PfUtilisateurListingDto.PfUtilisateurCode), DataTypeEnum.String, null, HorizontalAlignmentEnum.Left, 20, true, false, true);
            ret.Columns.Add("Libellé", null, nameof(PfUtilisateurListingDto.PfUtilisateurNom), DataTypeEnum.String, null, HorizontalAlignmentEnum.Left, 80, true, false, true);
            // Rows are identified by PfUtilisateurUid, which is not among the displayed columns.
            ret.RowIdentifierColumnName = nameof(PfUtilisateurListingDto.PfUtilisateurUid);

            // Only administrators get the "edit" default action and the "delete" action. For other
            // users both lines are skipped, and the instance keeps whatever ListingData sets by
            // default.
            if (currentUtilisateurSessionDto.IsAdministrateur())
            {
                ret.DefaultAction = "edit";
                ret.Actions.Add("delete", "ico-cross-black", "Supprimer");
            }

            return ret;
        }
    }
}
