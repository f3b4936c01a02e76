/*
 * Client-side calls to the API for one boolean setting: load its edit DTO by id, and post an
 * edited DTO back to be saved. Each method shows the page loading indicator, awaits one POST and
 * hides the indicator before returning the result as received.
 */
using System.Net;
using System.Text;

using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;

using WelbeNix.Common.Dto.Config;

namespace WelbeNix.Web.Services.Config;

/// <summary>
/// Classe de service pour <see cref="IConfigBoolService"/>
/// </summary>
public class ConfigBoolService : IConfigBoolService
{
    /// <summary>
    /// Service d'accès aux api
    /// </summary>
    private readonly IHttpClientService _httpClientService;

    /// <summary>
    /// Service javascript
    /// </summary>
    private readonly IJavascriptService _javascriptService;

    /// <summary>
    /// Constructeur
    /// </summary>
    public ConfigBoolService(IHttpClientService httpClientService, IJavascriptService javascriptService)
    {
        _httpClientService = httpClientService;
        _javascriptService = javascriptService;
    }

    /// <inheritdoc/>
    public async Task<GenericContentResult<ConfigBoolEditDto>> GetConfigBoolEditDtoAsync(byte configBoolId)
    {
        await _javascriptService.ShowPageLoadingAsync();
        string controllerMethodUrl = "ConfigBool/GetConfigBoolEditDto";
        // The byte id is written in decimal, so an id of 5 gives "?configBoolId=5"; URL encoding
        // leaves those digits unchanged.
        controllerMethodUrl += "?configBoolId=" + WebUtility.UrlEncode(configBoolId.ToString());

        // This read is a POST with no body, because the id travels only in the query string.
        var result = await _httpClientService.PostToGenericContentResultAsync<ConfigBoolEditDto>(controllerMethodUrl, null);

        await _javascriptService.HidePageLoadingAsync();
        return result;
    }

    /// <inheritdoc/>
    public async Task<GenericContentResult<ConfigBoolEditDto>> SaveConfigBoolEditDtoAsync(ConfigBoolEditDto configBoolEditDto)
    {
        await _javascriptService.ShowPageLoadingAsync();
        string controllerMethodUrl = "ConfigBool/SaveConfigBoolEditDto";

        using StringContent stringContent = new(SerializationTextJsonHelper.Serialize(configBoolEditDto), Encoding.UTF8, "application/json");
        // The DTO is sent as a UTF-8 JSON body. The StringContent is disposed when the method
        // ends, after this awaited call has finished.
        var result = await _httpClientService.PostToGenericContentResultAsync<ConfigBoolEditDto>(controllerMethodUrl, stringContent);

        // This line is reached only after the POST returns, so the indicator covers the whole
        // round trip.
        await _javascriptService.HidePageLoadingAsync();
        return result;
    }
}
