/*
 * Sends requests about Actualite records to server actions under the Actualite/ path through the
 * injected HTTP client service and returns their results to the calling pages. Every public method
 * brackets its call between ShowPageLoadingAsync and HidePageLoadingAsync, so a loading indicator
 * covers the whole request. Records are addressed by Guid in the query string, edit and
 * portal-list payloads go as JSON bodies, and files go as multipart form data. The listing and the
 * Excel export share the column set built by GetListingData, whose row actions depend on whether
 * the session user is an administrator.
 */
using GaldeZa.Dto;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components.Forms;
using WelbeNix.Common.Dto.Actualite;
using WelbeNix.Common.Dto.Utilisateur;
using System.Net;
using System.Net.Http.Headers;
using System.Text;
using GaldeZa.Enums;
using GaldeZa.Helpers;

namespace WelbeNix.Web.Services.Actualite;

/// <summary>
/// Holds no state beyond the three injected services, which are set once in the constructor.
/// </summary>
public class ActualiteService : IActualiteService
{
    private IHttpClientService _httpClientService;
    private IListingService _listingService;
    private IJavascriptService _javascriptService;

    public ActualiteService(IHttpClientService httpClientService, IListingService listingService, IJavascriptService javascriptService)
    {
        _httpClientService = httpClientService;
        _listingService = listingService;
        _javascriptService = javascriptService;
    }

    /// <summary>
    /// Builds the column definitions for the session user and lets ListingData merge the filter DTO
    /// and paging into a typed request. The listing service then calls Actualite/GetListing, and
    /// the ListingData it returns replaces the local one.
    /// </summary>
    public async Task<ListingData> GetListingAsync(ActualiteListingRequestDto actualiteListingRequestDto, ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto)
    {
        await _javascriptService.ShowPageLoadingAsync();

        ListingData listingData = GetListingData(currentUtilisateurSessionDto);

        ListingRequestDto<ActualiteListingRequestDto> listingRequestDto =
            listingData.GetRequestDto(actualiteListingRequestDto, pagingRequestDto);

        string action = $"Actualite/GetListing";
        listingData = await _listingService.CallListingApiAsync(action, listingRequestDto, listingData);

        await _javascriptService.HidePageLoadingAsync();

        return listingData;
    }

    /// <summary>
    /// Uses the same column set and request building as GetListingAsync, so the export follows the
    /// listing's columns, filters and paging input, but it posts to the Excel export action.
    /// </summary>
    public async Task<GenericContentResult<string>> DownloadListingToExcelAsync(ActualiteListingRequestDto actualiteListingRequestDto, ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto)
    {
        await _javascriptService.ShowPageLoadingAsync();

        ListingData listingData = GetListingData(currentUtilisateurSessionDto);

        ListingRequestDto<ActualiteListingRequestDto> listingRequestDto = listingData.GetRequestDto(actualiteListingRequestDto, pagingRequestDto);

        string action = $"Actualite/DownloadListingToExcel";
        GenericContentResult<string> genericContentResult = await _listingService.CallExportExcelApiAsync(action, listingRequestDto);

        await _javascriptService.HidePageLoadingAsync();

        // On success a fresh result is built from a true flag and the string content; on failure
        // the service result is returned unchanged with its message.
        return genericContentResult.IsOk ? new GenericContentResult<string>( true, genericContentResult.Content) : genericContentResult;
    }

    public async Task<GenericContentResult<ActualiteEditDto>> GetEditDtoAsync(Guid actualiteUid)
    {
        await _javascriptService.ShowPageLoadingAsync();

        string action = $"Actualite/GetEditDto";
        // The Guid travels in the query string; its default text form holds only hex digits and
        // hyphens, which UrlEncode leaves unchanged.
        action = action + $"?actualiteUid={WebUtility.UrlEncode(actualiteUid.ToString())}";

        // Posts a null body because the identifier is already in the query string; the content
        // comes back typed as ActualiteEditDto.
        GenericContentResult<ActualiteEditDto> genericContentResult = await _httpClientService.PostToGenericContentResultAsync<ActualiteEditDto>(action, null);

        await _javascriptService.HidePageLoadingAsync();

        return genericContentResult;
    }

    public async Task<GenericContentResult<ActualiteEditDto>> SaveEditDtoAsync(ActualiteEditDto actualiteEditDto)
    {
        await _javascriptService.ShowPageLoadingAsync();

        string action = $"Actualite/SaveEditDto";
        using StringContent args = new StringContent(SerializationTextJsonHelper.Serialize(actualiteEditDto), Encoding.UTF8, "application/json");
        // The result content comes back typed as ActualiteEditDto.
        GenericContentResult<ActualiteEditDto> genericContentResult =
            await _httpClientService.PostToGenericContentResultAsync<ActualiteEditDto>(action, args);

        await _javascriptService.HidePageLoadingAsync();

        return genericContentResult;
    }

    public async Task<GenericResult> MoveUpAsync(Guid actualiteUid)
    {
        await _javascriptService.ShowPageLoadingAsync();

        string action = $"Actualite/MoveUp";
        action = action + $"?actualiteUid={WebUtility.UrlEncode(actualiteUid.ToString())}";
        // Only a status comes back, with no updated record or order.
        GenericResult genericResult = await _httpClientService.PostToGenericResultAsync(action, null);

        await _javascriptService.HidePageLoadingAsync();

        return genericResult;
    }

    public async Task<GenericResult> MoveDownAsync(Guid actualiteUid)
    {
        await _javascriptService.ShowPageLoadingAsync();

        string action = $"Actualite/MoveDown";
        action = action + $"?actualiteUid={WebUtility.UrlEncode(actualiteUid.ToString())}";
        GenericResult genericResult = await _httpClientService.PostToGenericResultAsync(action, null);

        await _javascriptService.HidePageLoadingAsync();

        return genericResult;
    }

    public async Task<GenericResult> DeleteAsync(Guid actualiteUid)
    {
        await _javascriptService.ShowPageLoadingAsync();

        string action = $"Actualite/Delete";
        action = action + $"?actualiteUid={WebUtility.UrlEncode(actualiteUid.ToString())}";
        // Like the move actions, deletion posts only the Guid and returns a status without
        // content.
        GenericResult genericResult = await _httpClientService.PostToGenericResultAsync(action, null);

        await _javascriptService.HidePageLoadingAsync();

        return genericResult;
    }

    public async Task<GenericContentResult<string>> UploadActualiteDocumentFichierAsync(IBrowserFile actualiteDocumentFichierFile)
    {
        await _javascriptService.ShowPageLoadingAsync();

        string action = $"Actualite/UploadActualiteDocumentFichier";
        using MultipartFormDataContent args = new MultipartFormDataContent();
        // Passing the file's own Size as the maximum lets OpenReadStream read the whole file
        // instead of stopping at its default size limit.
        StreamContent actualiteDocumentFichierFileContent = new StreamContent(actualiteDocumentFichierFile.OpenReadStream(actualiteDocumentFichierFile.Size));
        // The part carries the content type the browser reported for the file.
        actualiteDocumentFichierFileContent.Headers.ContentType = new MediaTypeHeaderValue(actualiteDocumentFichierFile.ContentType);
            // Adds the stream as a file part under the field name actualiteDocumentFichierFile,
            // with the browser's file name.
            args.Add(actualiteDocumentFichierFileContent, "\"actualiteDocumentFichierFile\"", actualiteDocumentFichierFile.Name);
        // The string returned by the upload action is passed back as the result content.
        GenericContentResult<string> genericContentResult = await _httpClientService.PostToGenericContentResultOfStringAsync(action, args);

        await _javascriptService.HidePageLoadingAsync();

        return genericContentResult;
    }

    public async Task<GenericContentResult<string>> UploadActualiteIllustrationFichierAsync(IBrowserFile actualiteIllustrationFichierFile)
    {
        await _javascriptService.ShowPageLoadingAsync();

        string action = $"Actualite/UploadActualiteIllustrationFichier";
        using MultipartFormDataContent args = new MultipartFormDataContent();
        // Same multipart layout as the document upload, with the illustration field name and
        // action.
        StreamContent actualiteIllustrationFichierFileContent = new StreamContent(actualiteIllustrationFichierFile.OpenReadStream(actualiteIllustrationFichierFile.Size));
        actualiteIllustrationFichierFileContent.Headers.ContentType = new MediaTypeHeaderValue(actualiteIllustrationFichierFile.ContentType);
            args.Add(actualiteIllustrationFichierFileContent, "\"actualiteIllustrationFichierFile\"", actualiteIllustrationFichierFile.Name);
        GenericContentResult<string> genericContentResult = await _httpClientService.PostToGenericContentResultOfStringAsync(action, args);

        await _javascriptService.HidePageLoadingAsync();

        return genericContentResult;
    }

    public async Task<GenericContentResult<string>> DownloadActualiteDocumentFichierAsync(Guid actualiteUid)
    {
        await _javascriptService.ShowPageLoadingAsync();

        string action = $"Actualite/DownloadActualiteDocumentFichier";
        action = action + $"?actualiteUid={WebUtility.UrlEncode(actualiteUid.ToString())}";
        // The file comes back as a string inside the result, not as a stream, for the record
        // selected by the Guid.
        GenericContentResult<string> genericContentResult = await _httpClientService.PostToGenericContentResultOfStringAsync(action, null);

        await _javascriptService.HidePageLoadingAsync();

        return genericContentResult;
    }

    public async Task<GenericContentResult<string>> DownloadActualiteIllustrationFichierAsync(Guid actualiteUid)
    {
        await _javascriptService.ShowPageLoadingAsync();

        string action = $"Actualite/DownloadActualiteIllustrationFichier";
        action = action + $"?actualiteUid={WebUtility.UrlEncode(actualiteUid.ToString())}";
        // Same pattern as the document download, against the illustration action.
        GenericContentResult<string> genericContentResult = await _httpClientService.PostToGenericContentResultOfStringAsync(action, null);

        await _javascriptService.HidePageLoadingAsync();

        return genericContentResult;
    }

    public async Task<GenericContentResult<ActualitePortailListDto>> GetActualitePortailListAsync(ActualiteListRequestPortailDto actualiteListRequestPortailDto)
    {
        await _javascriptService.ShowPageLoadingAsync();

        string action = $"Actualite/GetActualitePortailList";
        using StringContent args = new StringContent(SerializationTextJsonHelper.Serialize(actualiteListRequestPortailDto), Encoding.UTF8, "application/json");
        GenericContentResult<ActualitePortailListDto> genericContentResult =
            await _httpClientService.PostToGenericContentResultAsync<ActualitePortailListDto>(action, args);

        await _javascriptService.HidePageLoadingAsync();

        return genericContentResult;
    }

    public async Task<GenericContentResult<ActualitePortailViewDto>> GetPortailViewDtoAsync(Guid actualiteUid)
    {
        await _javascriptService.ShowPageLoadingAsync();

        string action = $"Actualite/GetPortailViewDto";
        action = action + $"?actualiteUid={WebUtility.UrlEncode(actualiteUid.ToString())}";

        // Single-record portal view, addressed by Guid in the query string with an empty body.
        GenericContentResult<ActualitePortailViewDto> genericContentResult = await _httpClientService.PostToGenericContentResultAsync<ActualitePortailViewDto>(action, null);

        await _javascriptService.HidePageLoadingAsync();

        return genericContentResult;
    }

    private static ListingData GetListingData(UtilisateurSessionDto currentUtilisateurSessionDto)
    {
        // A fresh ListingData is created on every call, so column and action lists never build up
        // between requests.
        ListingData listingData = new ListingData();
        // Each column is keyed by a property name taken with nameof, tying it to
        // ActualiteListingResultDto so that a renamed property breaks the build rather than the
        // binding. The width arguments of the four columns are 65, 15, 10 and 10, which add up to
        // 100.
        listingData.Columns.Add("Titre", null, $"{nameof(ActualiteListingResultDto.ActualiteNom)}", DataTypeEnum.String, null, HorizontalAlignmentEnum.Left, 65, true, false, true);
        listingData.Columns.Add("Tag", null, $"{nameof(ActualiteListingResultDto.ActualiteTagValeur)}", DataTypeEnum.String, null, HorizontalAlignmentEnum.Left, 15, true, false, true);
        // The two date columns share the label Visible and differ by the second text, du and au,
        // covering the start and end dates of visibility.
        listingData.Columns.Add("Visible", "du", $"{nameof(ActualiteListingResultDto.ActualiteVisibiliteDebutDate)}", DataTypeEnum.Date, null, HorizontalAlignmentEnum.Left, 10, true, false, true);
        listingData.Columns.Add("Visible", "au", $"{nameof(ActualiteListingResultDto.ActualiteVisibiliteFinDate)}", DataTypeEnum.Date, null, HorizontalAlignmentEnum.Left, 10, true, false, true);

        // Rows are identified by ActualiteUid, the same Guid that the edit, move and delete calls
        // take.
        listingData.RowIdentifierColumnName = nameof(ActualiteListingResultDto.ActualiteUid);
        // Only administrators get a default action and row actions; for any other user the listing
        // has neither.
        if (currentUtilisateurSessionDto.IsAdministrateur())
        {
            listingData.DefaultAction = "edit";
            // Each action is given a key, an icon class name and a label.
            listingData.Actions.Add("moveup", "ico-arrow-outline-up-black", "Monter");
            listingData.Actions.Add("movedown", "ico-arrow-outline-down-black", "Descendre");
            listingData.Actions.Add("delete", "ico-cross-black", "Supprimer");
        }

        return listingData;
    }
}
