/*
 * Each method turns the DrillDownRequestDto into a UTF-8 JSON body and posts it through the
 * injected IHttpClientService, which returns GenericContentResult wrappers. CallDrillDownApiAsync
 * feeds a successful response into the caller's DrillDownData and hands back that same instance.
 * The sub-row call returns the decoded content. The two export calls pass the string result back
 * unchanged, so callers must read IsOk themselves.
 */
using GaldeZa.Dto;
using GaldeZa.Models;

namespace GaldeZa.Services
{
    /// <summary>
    /// Serializes drill-down requests as UTF-8 JSON and posts them through IHttpClientService, like
    /// ListingService does for listings.
    /// </summary>
    public class DrillDownService : IDrillDownService
    {
        private IHttpClientService _httpClientService;

        public DrillDownService(IHttpClientService httpClientService)
        {
            _httpClientService = httpClientService;
        }

        /// <summary>
        /// Fait un Post vers l'API et alimente la DrillDownData ; null si l'appel échoue.
        /// </summary>
        public async Task<DrillDownData> CallDrillDownApiAsync<T>(string requestUri, DrillDownRequestDto<T> drillDownRequestDto, DrillDownData drillDownData)
        {
            // The using declaration disposes the body when the method returns, which is after the
            // awaited post has finished, so the content stays alive for the whole request.
            using var stringContent = new StringContent(GaldeZa.Helpers.SerializationTextJsonHelper.Serialize(drillDownRequestDto), System.Text.Encoding.UTF8, "application/json");
            var httpResult = await _httpClientService.PostToGenericContentResultAsync<DrillDownResponseDto>(requestUri, stringContent);
            // A failed call returns null rather than the DrillDownData that was passed in, so
            // callers must test for null before using the result.
            if (!httpResult.IsOk)
            {
                return null;
            }
            // An OK result with no content still returns drillDownData, untouched, so success does
            // not guarantee new rows.
            if (httpResult.Content != null)
            {
                // HandleResponse works on the caller's own object. The value returned below is the
                // same reference, not a copy.
                drillDownData.HandleResponse(httpResult.Content);
            }
            return drillDownData;
        }

        /// <summary>
        /// Fait un Post vers l'API et retourne les sous-lignes de la ligne parente du requestDto ; null si l'appel échoue.
        /// </summary>
        public async Task<DrillDownRowResponseListDto> CallDrillDownSubRowsApiAsync<T>(string requestUri, DrillDownRequestDto<T> drillDownRequestDto, DrillDownData drillDownData)
        {
            using var stringContent = new StringContent(GaldeZa.Helpers.SerializationTextJsonHelper.Serialize(drillDownRequestDto), System.Text.Encoding.UTF8, "application/json");
            var httpResult = await _httpClientService.PostToGenericContentResultAsync<DrillDownRowResponseListDto>(requestUri, stringContent);
            // Content is returned as it is, so an OK result whose content is null looks the same
            // to the caller as a failure.
            return httpResult.IsOk ? httpResult.Content : null;
        }

        /// <summary>
        /// Failures are not turned into null here. The whole GenericContentResult&lt;string&gt;
        /// goes back, and the caller decides from IsOk.
        /// </summary>
        public async Task<GenericContentResult<string>> CallExportExcelApiAsync<T>(string requestUri, DrillDownRequestDto<T> drillDownRequestDto)
        {
            using var stringContent = new StringContent(GaldeZa.Helpers.SerializationTextJsonHelper.Serialize(drillDownRequestDto), System.Text.Encoding.UTF8, "application/json");
            return await _httpClientService.PostToGenericContentResultOfStringAsync(requestUri, stringContent);
        }

        /// <summary>
        /// The body is identical to the Excel export. Which file is produced depends only on the
        /// requestUri the caller supplies.
        /// </summary>
        public async Task<GenericContentResult<string>> CallExportPdfApiAsync<T>(string requestUri, DrillDownRequestDto<T> drillDownRequestDto)
        {
            using var stringContent = new StringContent(GaldeZa.Helpers.SerializationTextJsonHelper.Serialize(drillDownRequestDto), System.Text.Encoding.UTF8, "application/json");
            return await _httpClientService.PostToGenericContentResultOfStringAsync(requestUri, stringContent);
        }
    }
}
