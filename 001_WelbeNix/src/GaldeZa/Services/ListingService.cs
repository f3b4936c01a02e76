/*
 * Posts listing requests to the API as UTF-8 JSON through IHttpClientService, which refreshes the
 * token first and logs the user out on a 401. A listing call fills the caller's ListingData and
 * returns it, or returns null on failure. The export calls return the raw string result, including
 * its error text.
 */
using GaldeZa.Dto;
using GaldeZa.Models;

namespace GaldeZa.Services
{
    public class ListingService : IListingService
    {
        /// <summary>
        /// Shared by all three calls, so they all get the same token refresh and status-code
        /// handling.
        /// </summary>
        private IHttpClientService _httpClientService;

        public ListingService(IHttpClientService httpClientService)
        {
            _httpClientService = httpClientService;
        }

        /// <summary>
        /// Fait un Post vers l'API et alimente la ListingData
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="requestUri"></param>
        /// <param name="listingRequestDto"></param>
        /// <param name="listingData"></param>
        /// <returns></returns>
        public async Task<ListingData?> CallListingApiAsync<T>(string requestUri, ListingRequestDto<T> listingRequestDto, ListingData listingData)
        {
            // The request DTO is serialized to JSON and disposed after the call returns.
            using var stringContent = new StringContent(GaldeZa.Helpers.SerializationTextJsonHelper.Serialize(listingRequestDto), System.Text.Encoding.UTF8, "application/json");
            var httpResult = await _httpClientService.PostToGenericContentResultAsync<ListingResponseDto>(requestUri, stringContent);

            // Any failure, including 400 and 401, returns null here and drops the error message
            // held in httpResult.
            if (httpResult.IsOk == true)
            {
                //On traite la response
                if (httpResult.Content != null)
                {
                    // A successful response with a null body leaves listingData unchanged but is
                    // still returned.
                    listingData.HandleResponse(httpResult.Content);
                }

                // This is the same instance passed in, now updated in place.
                return listingData;
            }
            else
            {
                return null;
            }
        }

        public async Task<GenericContentResult<string>> CallExportExcelApiAsync<T>(string requestUri, ListingRequestDto<T> listingRequestDto)
        {
            using var stringContent = new StringContent(GaldeZa.Helpers.SerializationTextJsonHelper.Serialize(listingRequestDto), System.Text.Encoding.UTF8, "application/json");
            // The response body is returned as plain text with no deserialization, so callers
            // decide what the string means.
            return await _httpClientService.PostToGenericContentResultOfStringAsync(requestUri, stringContent);
        }

        public async Task<GenericContentResult<string>> CallExportPdfApiAsync<T>(string requestUri, ListingRequestDto<T> listingRequestDto)
        {
            using var stringContent = new StringContent(GaldeZa.Helpers.SerializationTextJsonHelper.Serialize(listingRequestDto), System.Text.Encoding.UTF8, "application/json");
            return await _httpClientService.PostToGenericContentResultOfStringAsync(requestUri, stringContent);
        }
    }
}
