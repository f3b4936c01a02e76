/*
 * Client for one-time secrets. Both methods put the secret's Guid in the query string of a POST to
 * a "OneTimeSecret/..." endpoint, wrapped in ShowPageLoadingAsync and HidePageLoadingAsync.
 * CheckViewDtoAsync returns a GenericResult with no content, while GetViewDtoAsync returns the
 * OneTimeSecretViewDto itself. Nothing in this class forces the check to run before the fetch.
 */
using GaldeZa.Models;
using GaldeZa.Services;
using WelbeNix.Common.Dto.OneTimeSecret;
using System.Net;

namespace WelbeNix.Web.Services.OneTimeSecret
{
    public class OneTimeSecretService : IOneTimeSecretService
    {
        /// <summary>
        /// Services
        /// </summary>
        private readonly IHttpClientService _httpClientService;
        private readonly IJavascriptService _javascriptService;

        /// <summary>
        /// Constructeur
        /// </summary>
        public OneTimeSecretService(IHttpClientService httpClientService, IJavascriptService javascriptService)
        {
            _httpClientService = httpClientService;
            _javascriptService = javascriptService;
        }

        /// <summary>
        /// Controler qu'un secret est visualisable
        /// </summary>
        public async Task<GenericResult> CheckViewDtoAsync(Guid oneTimeSecretUid)
        {
            await _javascriptService.ShowPageLoadingAsync();

            string url = "OneTimeSecret/CheckViewDto";
            // Guid.ToString() gives the 36-character hyphenated hex form, which UrlEncode leaves
            // as it is.
            url += "?oneTimeSecretUid=" + WebUtility.UrlEncode(oneTimeSecretUid.ToString());
            var result = await _httpClientService.PostToGenericResultAsync(url);

            await _javascriptService.HidePageLoadingAsync();
            return result;
        }

        /// <summary>
        /// Donner un objet OneTimeSecretViewDto
        /// </summary>
        public async Task<GenericContentResult<OneTimeSecretViewDto>> GetViewDtoAsync(Guid oneTimeSecretUid)
        {
            await _javascriptService.ShowPageLoadingAsync();

            string url = "OneTimeSecret/GetViewDto";
            url += "?oneTimeSecretUid=" + WebUtility.UrlEncode(oneTimeSecretUid.ToString());
            // Same URL shape as the check, but the typed overload returns a GenericContentResult
            // carrying OneTimeSecretViewDto.
            var result = await _httpClientService.PostToGenericContentResultAsync<OneTimeSecretViewDto>(url);

            await _javascriptService.HidePageLoadingAsync();
            return result;
        }
    }
}
