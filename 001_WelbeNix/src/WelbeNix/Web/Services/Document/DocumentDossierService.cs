/*
 * Client-side access to the API for document folders: load and save a folder's edit DTO, move a
 * folder up or down, and delete it. Each method shows the page loading indicator, makes one POST
 * through the HTTP client service and hides the indicator before returning the result unchanged.
 * Folders are named by uid in the query string, and only the save call sends a JSON body.
 */
using System.Net;
using System.Text;

using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;

using WelbeNix.Common.Dto.Document;

namespace WelbeNix.Web.Services.Document;

/// <summary>
/// Classe de service pour <see cref="IDocumentDossierService"/>
/// </summary>
public class DocumentDossierService : IDocumentDossierService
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
    public DocumentDossierService(IHttpClientService httpClientService, IJavascriptService javascriptService)
    {
        _httpClientService = httpClientService;
        _javascriptService = javascriptService;
    }

    /// <inheritdoc/>
    public async Task<GenericContentResult<DocumentDossierEditDto>> GetEditDtoAsync(Guid documentDossierUid)
    {
        await _javascriptService.ShowPageLoadingAsync();
        string controllerMethodUrl = "DocumentDossier/GetEditDto";
        // Guid.ToString() yields hex digits and hyphens, so URL encoding passes it through
        // unchanged.
        controllerMethodUrl += "?documentDossierUid=" + WebUtility.UrlEncode(documentDossierUid.ToString());

        // This is a bodiless POST that returns the folder's edit DTO inside a
        // GenericContentResult.
        var result = await _httpClientService.PostToGenericContentResultAsync<DocumentDossierEditDto>(controllerMethodUrl, null);

        await _javascriptService.HidePageLoadingAsync();
        return result;
    }

    /// <inheritdoc/>
    public async Task<GenericContentResult<DocumentDossierEditDto>> SaveEditDtoAsync(DocumentDossierEditDto documentDossierEditDto)
    {
        await _javascriptService.ShowPageLoadingAsync();
        string controllerMethodUrl = "DocumentDossier/SaveEditDto";

        using StringContent stringContent = new(SerializationTextJsonHelper.Serialize(documentDossierEditDto), Encoding.UTF8, "application/json");
        // The edited DTO is sent as UTF-8 JSON, and the saved DTO comes back in the result. The
        // content is disposed when the method exits.
        var result = await _httpClientService.PostToGenericContentResultAsync<DocumentDossierEditDto>(controllerMethodUrl, stringContent);

        await _javascriptService.HidePageLoadingAsync();
        return result;
    }

    /// <inheritdoc/>
    public async Task<GenericResult> MoveUpAsync(Guid documentDossierUid)
    {
        await _javascriptService.ShowPageLoadingAsync();
        string controllerMethodUrl = "DocumentDossier/MoveUp";
        // The move direction is chosen by the endpoint name alone, and the query carries only the
        // folder uid.
        controllerMethodUrl += "?documentDossierUid=" + WebUtility.UrlEncode(documentDossierUid.ToString());

        // Moving returns a GenericResult with no content, so a caller that wants the new order has
        // to reload it.
        var result = await _httpClientService.PostToGenericResultAsync(controllerMethodUrl, null);

        await _javascriptService.HidePageLoadingAsync();
        return result;
    }

    /// <inheritdoc/>
    public async Task<GenericResult> MoveDownAsync(Guid documentDossierUid)
    {
        await _javascriptService.ShowPageLoadingAsync();
        string controllerMethodUrl = "DocumentDossier/MoveDown";
        // This mirrors MoveUpAsync, with only the endpoint differing.
        controllerMethodUrl += "?documentDossierUid=" + WebUtility.UrlEncode(documentDossierUid.ToString());

        var result = await _httpClientService.PostToGenericResultAsync(controllerMethodUrl, null);

        await _javascriptService.HidePageLoadingAsync();
        return result;
    }

    /// <inheritdoc/>
    public async Task<GenericResult> DeleteAsync(Guid documentDossierUid)
    {
        await _javascriptService.ShowPageLoadingAsync();
        string controllerMethodUrl = "DocumentDossier/Delete";
        controllerMethodUrl += "?documentDossierUid=" + WebUtility.UrlEncode(documentDossierUid.ToString());

        // Deletion is a bodiless POST keyed by the uid, and its outcome is a content-less
        // GenericResult.
        var result = await _httpClientService.PostToGenericResultAsync(controllerMethodUrl, null);

        await _javascriptService.HidePageLoadingAsync();
        return result;
    }
}
