/*
 * Client for the maintenance page's server errors. Each public method wraps one POST to a
 * "MaintenanceServerError/..." endpoint between ShowPageLoadingAsync and HidePageLoadingAsync, and
 * returns the API's result. GetListingAsync merges the column layout from GetListingData with the
 * caller's paging, and the listing service runs the resulting request. DownloadAsync turns the
 * relative path the API returns into a full address by prefixing the configured API base URL. The
 * two KillAsync overloads remove one or several errors, and KillAllAsync posts to KillAll; no
 * state is kept between calls apart from the injected services.
 */
using GaldeZa.Dto;
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;
using System.Net;

namespace WelbeNix.Web.Services.Maintenance
{
    public class MaintenanceServerErrorService : IMaintenanceServerErrorService
    {
        /// <summary>
        /// Services
        /// </summary>
        private readonly IHttpClientService _httpClientService;
        private readonly IListingService _listingService;
        private readonly IJavascriptService _javascriptService;
        /// <summary>
        /// Read only by DownloadAsync, to get Application.ApiUrl.
        /// </summary>
        private readonly IAppSettingsService _appSettingsService;

        /// <summary>
        /// Constructeur
        /// </summary>
        public MaintenanceServerErrorService(IHttpClientService httpClientService, IListingService listingService, IJavascriptService javascriptService, IAppSettingsService appSettingsService)
        {
            _httpClientService = httpClientService;
            _listingService = listingService;
            _javascriptService = javascriptService;
            _appSettingsService = appSettingsService;
        }

        /// <summary>
        /// Donner la liste des erreurs serveur
        /// </summary>
        public async Task<ListingData> GetListingAsync(ListingPagingRequestDto pagingRequestDto)
        {
            await _javascriptService.ShowPageLoadingAsync();

            ListingData listingData = GetListingData();
            // Uses the GetRequestDto overload that takes paging alone, so the request's parameter
            // type is ListingRequestEmptyParametersDto and no filter is sent.
            ListingRequestDto<ListingRequestEmptyParametersDto> listingRequestDto = listingData.GetRequestDto(pagingRequestDto);
            string urlListing = "MaintenanceServerError/GetListing";
            var callListingResult = await _listingService.CallListingApiAsync(urlListing, listingRequestDto, listingData);

            await _javascriptService.HidePageLoadingAsync();
            return callListingResult;
        }

        /// <summary>
        /// Télécharger une erreur serveur
        /// </summary>
        public async Task<GenericContentResult<string>> DownloadAsync(int serverErrorId)
        {
            await _javascriptService.ShowPageLoadingAsync();

            string url = "MaintenanceServerError/Download";
            // The int id goes in the query string, and UrlEncode leaves digits unchanged: id 42
            // gives "MaintenanceServerError/Download?serverErrorId=42".
            url += "?serverErrorId=" + WebUtility.UrlEncode(serverErrorId.ToString());
            var result = await _httpClientService.PostToGenericContentResultOfStringAsync(url);

            await _javascriptService.HidePageLoadingAsync();
            // On success the content is appended directly to ApiUrl with no separator added, so an
            // ApiUrl of "X/" and content "f" give "X/f". A failed result is returned untouched.
            return result.IsOk ? new(true, _appSettingsService.Application.ApiUrl + result.Content, null) : result;
        }

        /// <summary>
        /// Tuer des erreurs serveur
        /// </summary>
        public async Task<GenericResult> KillAsync(List<int> serverErrorIds)
        {
            await _javascriptService.ShowPageLoadingAsync();

            string url = "MaintenanceServerError/Kills";
            // Unlike the single-id overload, the ids go as a UTF-8 JSON body to the plural "Kills"
            // endpoint. The StringContent is disposed when the method returns, after the POST has
            // completed.
            using var stringContent = new StringContent(SerializationTextJsonHelper.Serialize(serverErrorIds), System.Text.Encoding.UTF8, "application/json");
            var result = await _httpClientService.PostToGenericResultAsync(url, stringContent);

            await _javascriptService.HidePageLoadingAsync();
            return result;
        }

        /// <summary>
        /// Tuer une erreur serveur
        /// </summary>
        public async Task<GenericResult> KillAsync(int serverErrorId)
        {
            await _javascriptService.ShowPageLoadingAsync();

            // Singular endpoint: the one id travels in the query string and no body is sent.
            string url = "MaintenanceServerError/Kill";
            url += "?serverErrorId=" + WebUtility.UrlEncode(serverErrorId.ToString());
            var result = await _httpClientService.PostToGenericResultAsync(url);

            await _javascriptService.HidePageLoadingAsync();
            return result;
        }

        /// <summary>
        /// Supprimer toutes les erreurs serveur
        /// </summary>
        public async Task<GenericResult> KillAllAsync()
        {
            await _javascriptService.ShowPageLoadingAsync();

            // Neither an id nor a body is sent, so the scope of the deletion is decided entirely
            // by the endpoint.
            string url = "MaintenanceServerError/KillAll";
            var result = await _httpClientService.PostToGenericResultAsync(url);

            await _javascriptService.HidePageLoadingAsync();
            return result;
        }

        /// <summary>
        /// Donner un objet ListingData initialisé
        /// </summary>
        private static ListingData GetListingData()
        {
            // A new instance is built on every call, so changes made to one listing's columns or
            // actions never carry over to the next request. The integer argument totals 100 across
            // the three columns (5 + 10 + 85).
            ListingData ret = new()
            {
                Columns =
                {
                    { "N°", null,       "ServerErrorId",        DataTypeEnum.Int, null, HorizontalAlignmentEnum.Right, 5,  true, false, true },
                    { "Date", null,     "ServerErrorDate",      DataTypeEnum.DateTime, null, HorizontalAlignmentEnum.Center, 10, true, false, true },
                    { "Objet", null,    "ServerErrorNom",       DataTypeEnum.String, null, HorizontalAlignmentEnum.Left, 85, true, false, true }
                }
            };
            // The same ServerErrorId column marks rows as checkable and identifies each row, so
            // both selection and row identity rest on the integer id.
            ret.SetCheckable("ServerErrorId");
            ret.RowIdentifierColumnName = "ServerErrorId";
            // Action keys are plain strings. "download" is the default row action, and "kill" is
            // the one extra action, labelled "Supprimer" with the white cross icon.
            ret.DefaultAction = "download";
            ret.Actions.Add("kill", "ico-cross-white", "Supprimer");

            return ret;
        }
    }
}
