/*
 * Client-side calls to the API for one integer setting: load its edit DTO by id, and post an
 * edited DTO back to be saved. Each method shows the page loading indicator, awaits one POST and
 * hides the indicator before returning the result untouched.
 */
using System.Net;
using System.Text;

using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;

using WelbeNix.Common.Dto.Config;

namespace WelbeNix.Web.Services.Config;

/// <summary>
/// Classe de service pour <see cref="IConfigIntService"/>
/// </summary>
public class ConfigIntService : IConfigIntService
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
    public ConfigIntService(IHttpClientService httpClientService, IJavascriptService javascriptService)
    {
        _httpClientService = httpClientService;
        _javascriptService = javascriptService;
    }

    /// <inheritdoc/>
    public async Task<GenericContentResult<ConfigIntEditDto>> GetConfigIntEditDtoAsync(byte configIntId)
    {
        await _javascriptService.ShowPageLoadingAsync();
        string controllerMethodUrl = "ConfigInt/GetConfigIntEditDto";
        // The id is a byte, so the query holds 0 to 255 in decimal, for example
        // "?configIntId=200"; encoding keeps it as is.
        controllerMethodUrl += "?configIntId=" + WebUtility.UrlEncode(configIntId.ToString());

        // The POST carries no body here; only the query string says which setting to read.
        var result = await _httpClientService.PostToGenericContentResultAsync<ConfigIntEditDto>(controllerMethodUrl, null);

        await _javascriptService.HidePageLoadingAsync();
        return result;
    }

    /// <inheritdoc/>
    public async Task<GenericContentResult<ConfigIntEditDto>> SaveConfigIntEditDtoAsync(ConfigIntEditDto configIntEditDto)
    {
        await _javascriptService.ShowPageLoadingAsync();
        string controllerMethodUrl = "ConfigInt/SaveConfigIntEditDto";

        using StringContent stringContent = new(SerializationTextJsonHelper.Serialize(configIntEditDto), Encoding.UTF8, "application/json");
        // The body is the DTO as UTF-8 JSON, and the StringContent is disposed at the end of the
        // method, after this call has returned.
        var result = await _httpClientService.PostToGenericContentResultAsync<ConfigIntEditDto>(controllerMethodUrl, stringContent);

        // Hiding comes after the awaited POST, so the indicator stays up for the whole request.
        await _javascriptService.HidePageLoadingAsync();
        return result;
    }
}
