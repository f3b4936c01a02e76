using GaldeZa.Models;
using GaldeZa.Services;
using WelbeNix.Common.Dto.Home;

namespace WelbeNix.Web.Services.Home;

/// <summary>
/// Classe de service pour <see cref="IHomeService"/>
/// </summary>
public class HomeService : IHomeService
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
    public HomeService(IHttpClientService httpClientService, IJavascriptService javascriptService)
    {
        _httpClientService = httpClientService;
        _javascriptService = javascriptService;
    }

    /// <inheritdoc/>
    public async Task<GenericContentResult<HomeDto>> GetDtoAsync()
    {
        await _javascriptService.ShowPageLoadingAsync();
        string controllerMethodUrl = "Home/GetDto";

        // A null body is sent; the endpoint takes no parameters, and the page data comes back
        // wrapped in a result object instead of being thrown.
        var result = await _httpClientService.PostToGenericContentResultAsync<HomeDto>(controllerMethodUrl, null);

        // The indicator is hidden only after a normal return; if the call throws, this line is
        // skipped and the indicator stays shown.
        await _javascriptService.HidePageLoadingAsync();
        return result;
    }
}
