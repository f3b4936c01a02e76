/*
 * Client-side access to the API for document files: load, save, move up, move down and delete one
 * file, upload a file picked in the browser, and request the strings returned by
 * GetDocumentFichierUrl and GetDocumentFichierMiniatureUrl. Each method shows the page loading
 * indicator, makes one POST through the HTTP client service and hides the indicator before
 * returning the result unchanged. Identifiers go in the query string, edit DTOs go as JSON bodies,
 * and the upload goes as multipart form data.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Text;

using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;

using Microsoft.AspNetCore.Components.Forms;

using WelbeNix.Common.Dto.Document;

namespace WelbeNix.Web.Services.Document;

/// <summary>
/// Classe de service pour <see cref="IDocumentFichierService"/>
/// </summary>
public class DocumentFichierService : IDocumentFichierService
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
    public DocumentFichierService(IHttpClientService httpClientService, IJavascriptService javascriptService)
    {
        _httpClientService = httpClientService;
        _javascriptService = javascriptService;
    }

    /// <inheritdoc/>
    public async Task<GenericContentResult<DocumentFichierEditDto>> GetEditDtoAsync(Guid documentFichierUid)
    {
        await _javascriptService.ShowPageLoadingAsync();
        string controllerMethodUrl = "DocumentFichier/GetEditDto";
        // The uid string is made of hex digits and hyphens, so encoding does not change it.
        controllerMethodUrl += "?documentFichierUid=" + WebUtility.UrlEncode(documentFichierUid.ToString());

        // This is a bodiless POST; the file's edit DTO comes back in the result content.
        var result = await _httpClientService.PostToGenericContentResultAsync<DocumentFichierEditDto>(controllerMethodUrl, null);

        await _javascriptService.HidePageLoadingAsync();
        return result;
    }

    /// <inheritdoc/>
    public async Task<GenericContentResult<DocumentFichierEditDto>> SaveEditDtoAsync(DocumentFichierEditDto documentFichierEditDto)
    {
        await _javascriptService.ShowPageLoadingAsync();
        string controllerMethodUrl = "DocumentFichier/SaveEditDto";

        using StringContent stringContent = new(SerializationTextJsonHelper.Serialize(documentFichierEditDto), Encoding.UTF8, "application/json");
        // The DTO is sent as UTF-8 JSON, and the StringContent is disposed at the end of the
        // method, after the call completes.
        var result = await _httpClientService.PostToGenericContentResultAsync<DocumentFichierEditDto>(controllerMethodUrl, stringContent);

        await _javascriptService.HidePageLoadingAsync();
        return result;
    }

    /// <inheritdoc/>
    public async Task<GenericResult> MoveUpAsync(Guid documentFichierUid)
    {
        await _javascriptService.ShowPageLoadingAsync();
        string controllerMethodUrl = "DocumentFichier/MoveUp";
        controllerMethodUrl += "?documentFichierUid=" + WebUtility.UrlEncode(documentFichierUid.ToString());

        // A move sends no body and gets back a GenericResult without content.
        var result = await _httpClientService.PostToGenericResultAsync(controllerMethodUrl, null);

        await _javascriptService.HidePageLoadingAsync();
        return result;
    }

    /// <inheritdoc/>
    public async Task<GenericResult> MoveDownAsync(Guid documentFichierUid)
    {
        await _javascriptService.ShowPageLoadingAsync();
        string controllerMethodUrl = "DocumentFichier/MoveDown";
        controllerMethodUrl += "?documentFichierUid=" + WebUtility.UrlEncode(documentFichierUid.ToString());

        // This matches MoveUpAsync except for the endpoint.
        var result = await _httpClientService.PostToGenericResultAsync(controllerMethodUrl, null);

        await _javascriptService.HidePageLoadingAsync();
        return result;
    }

    /// <inheritdoc/>
    public async Task<GenericResult> DeleteAsync(Guid documentFichierUid)
    {
        await _javascriptService.ShowPageLoadingAsync();
        string controllerMethodUrl = "DocumentFichier/Delete";
        controllerMethodUrl += "?documentFichierUid=" + WebUtility.UrlEncode(documentFichierUid.ToString());

        // Deletion is keyed only by the uid in the query, and its outcome is a content-less
        // GenericResult.
        var result = await _httpClientService.PostToGenericResultAsync(controllerMethodUrl, null);

        await _javascriptService.HidePageLoadingAsync();
        return result;
    }

    /// <inheritdoc/>
    public async Task<GenericContentResult<string>> UploadDocumentFichierAsync(IBrowserFile documentFichierFile)
    {
        // The indicator is shown before the file stream is opened, so it covers the whole upload.
        await _javascriptService.ShowPageLoadingAsync();
        string controllerMethodUrl = "DocumentFichier/UploadDocumentFichier";

        using MultipartFormDataContent multipartFormDataContent = new();
        // The file's own Size is passed as the maximum read size, which lifts the default limit of
        // IBrowserFile.OpenReadStream for this file. This StreamContent has no using of its own:
        // once added to the multipart content, it is disposed with it when the method ends.
        StreamContent streamContent = new(documentFichierFile.OpenReadStream(documentFichierFile.Size));
        // The browser's reported content type is passed on as is. It is never empty here, as the
        // Uploader refuses any type outside the list of its file format.
        streamContent.Headers.ContentType = new MediaTypeHeaderValue(documentFichierFile.ContentType);
        // The form field name is passed wrapped in its own double quotes, and the name the browser
        // reports for the file is sent as the part's file name.
        multipartFormDataContent.Add(streamContent, "\"documentFichierFile\"", documentFichierFile.Name);
        // The string content of the API answer is handed back as received.
        var result = await _httpClientService.PostToGenericContentResultOfStringAsync(controllerMethodUrl, multipartFormDataContent);

        await _javascriptService.HidePageLoadingAsync();
        return result;
    }

    /// <inheritdoc/>
    public async Task<GenericContentResult<string>> GetDocumentFichierUrlAsync(Guid documentFichierUid)
    {
        await _javascriptService.ShowPageLoadingAsync();
        string controllerMethodUrl = "DocumentFichier/GetDocumentFichierUrl";
        controllerMethodUrl += "?documentFichierUid=" + WebUtility.UrlEncode(documentFichierUid.ToString());

        // This is a bodiless POST keyed by the uid; its string content is returned untouched.
        var result = await _httpClientService.PostToGenericContentResultOfStringAsync(controllerMethodUrl, null);

        await _javascriptService.HidePageLoadingAsync();
        return result;
    }

    /// <inheritdoc/>
    public async Task<GenericContentResult<string>> GetDocumentFichierMiniatureUrlAsync(Guid documentFichierUid)
    {
        await _javascriptService.ShowPageLoadingAsync();
        string controllerMethodUrl = "DocumentFichier/GetDocumentFichierMiniatureUrl";
        controllerMethodUrl += "?documentFichierUid=" + WebUtility.UrlEncode(documentFichierUid.ToString());

        // This has the same shape as GetDocumentFichierUrlAsync, against a different endpoint.
        var result = await _httpClientService.PostToGenericContentResultOfStringAsync(controllerMethodUrl, null);

        await _javascriptService.HidePageLoadingAsync();
        return result;
    }
}
