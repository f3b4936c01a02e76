/*
 * Client-side access to the document listing API, in two parallel pairs. GetListAsync and
 * GetFolderAsync return a DocumentListDto, and the two Portail variants return a
 * DocumentListPortailDto. Each list call posts a request DTO as JSON, while each folder call
 * passes only the parent folder uid in the query string. Every method shows the page loading
 * indicator, awaits one POST and hides the indicator before handing back the result unchanged.
 */
using GaldeZa.Services;

using WelbeNix.Common.Dto.Document;
using System.Net;
using System.Text;
using GaldeZa.Helpers;
using GaldeZa.Models;

namespace WelbeNix.Web.Services.Document;

/// <summary>
/// Classe de service pour <see cref="IDocumentService"/>
/// </summary>
public class DocumentService : IDocumentService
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
    public DocumentService(IHttpClientService httpClientService, IJavascriptService javascriptService)
    {
        _httpClientService = httpClientService;
        _javascriptService = javascriptService;
    }

    /// <inheritdoc/>
    public async Task<GenericContentResult<DocumentListDto>> GetListAsync(DocumentListRequestDto documentListRequestDto)
    {
        await _javascriptService.ShowPageLoadingAsync();
        string controllerMethodUrl = "Document/GetList";

        using StringContent stringContent = new(SerializationTextJsonHelper.Serialize(documentListRequestDto), Encoding.UTF8, "application/json");
        // The request DTO is the whole body, as UTF-8 JSON. The StringContent stays alive until
        // this awaited call returns and is disposed when the method exits.
        var result = await _httpClientService.PostToGenericContentResultAsync<DocumentListDto>(controllerMethodUrl, stringContent);

        await _javascriptService.HidePageLoadingAsync();
        return result;
    }

    /// <inheritdoc/>
    public async Task<GenericContentResult<DocumentListDto>> GetFolderAsync(Guid documentDossierParentUid)
    {
        await _javascriptService.ShowPageLoadingAsync();
        string controllerMethodUrl = "Document/GetFolder";
        // Only the parent folder's uid is sent. Its hex-and-hyphen text is not altered by URL
        // encoding.
        controllerMethodUrl += "?documentDossierParentUid=" + WebUtility.UrlEncode(documentDossierParentUid.ToString());

        // No body is sent; the folder is chosen entirely by the query string.
        var result = await _httpClientService.PostToGenericContentResultAsync<DocumentListDto>(controllerMethodUrl, null);

        await _javascriptService.HidePageLoadingAsync();
        return result;
    }

    /// <inheritdoc/>
    public async Task<GenericContentResult<DocumentListPortailDto>> GetDocumentListPortailAsync(DocumentListRequestPortailDto documentListRequestPortailDto)
    {
        await _javascriptService.ShowPageLoadingAsync();
        string controllerMethodUrl = "Document/GetDocumentListPortail";

        using StringContent stringContent = new(SerializationTextJsonHelper.Serialize(documentListRequestPortailDto), Encoding.UTF8, "application/json");
        // This is the same pattern as GetListAsync, but with the Portail request type, endpoint
        // and result type.
        var result = await _httpClientService.PostToGenericContentResultAsync<DocumentListPortailDto>(controllerMethodUrl, stringContent);

        await _javascriptService.HidePageLoadingAsync();
        return result;
    }

    /// <inheritdoc/>
    public async Task<GenericContentResult<DocumentListPortailDto>> GetFolderPortailAsync(Guid documentDossierParentUid)
    {
        await _javascriptService.ShowPageLoadingAsync();
        string controllerMethodUrl = "Document/GetFolderPortail";
        controllerMethodUrl += "?documentDossierParentUid=" + WebUtility.UrlEncode(documentDossierParentUid.ToString());

        // This mirrors GetFolderAsync, with no body and the parent uid in the query. The answer is
        // read as a DocumentListPortailDto.
        var result = await _httpClientService.PostToGenericContentResultAsync<DocumentListPortailDto>(controllerMethodUrl, null);

        // The indicator is hidden only after the POST has returned, just before the result is
        // passed back.
        await _javascriptService.HidePageLoadingAsync();
        return result;
    }
}
