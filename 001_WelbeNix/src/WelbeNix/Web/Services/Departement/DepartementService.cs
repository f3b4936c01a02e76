/*
 * Client-side access to the department API: a paged listing, an Excel export of that listing, and
 * loading, checking, saving and deleting one department. Every public method wraps a single remote
 * call between showing and hiding the page loading indicator. Both listing methods build their
 * column definition from the current user's session with the same private helper and derive the
 * API request from it. This means the export asks for the same column and filter as the listing.
 * Only administrators receive the default edit action and the delete row action.
 */
using System.Net;
using System.Text;

using GaldeZa.Dto;
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;

using WelbeNix.Common.Dto.Departement;
using WelbeNix.Common.Dto.Utilisateur;

namespace WelbeNix.Web.Services.Departement;

/// <summary>
/// Classe de service pour <see cref="IDepartementService"/>
/// </summary>
public class DepartementService : IDepartementService
{
    /// <summary>
    /// Service d'accès aux api
    /// </summary>
    private readonly IHttpClientService _httpClientService;

    /// <summary>
    /// Service pour les listing
    /// </summary>
    private readonly IListingService _listingService;

    /// <summary>
    /// Service javascript
    /// </summary>
    private readonly IJavascriptService _javascriptService;

    /// <summary>
    /// Constructeur
    /// </summary>
    public DepartementService(IHttpClientService httpClientService, IListingService listingService, IJavascriptService javascriptService)
    {
        _httpClientService = httpClientService;
        _listingService = listingService;
        _javascriptService = javascriptService;
    }

    /// <inheritdoc/>
    public async Task<ListingData> GetListingAsync(DepartementListingRequestDto departementListingRequestDto, ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto)
    {
        // The indicator is shown before anything else, so it also covers building the request.
        await _javascriptService.ShowPageLoadingAsync();

        // A fresh definition is built on each call because its actions depend on the session
        // passed in.
        ListingData listingData = GetListingData(currentUtilisateurSessionDto);
        // The filter DTO and the paging request are combined with the column definition into the
        // single request the API receives.
        var listingRequestDto = listingData.GetRequestDto(departementListingRequestDto, pagingRequestDto);
        const string controllerMethodUrl = "Departement/GetListing";

        // listingData is replaced by the object the listing service returns, and that returned
        // object is what the caller gets.
        listingData = await _listingService.CallListingApiAsync(controllerMethodUrl, listingRequestDto, listingData);
        await _javascriptService.HidePageLoadingAsync();

        return listingData;
    }

    /// <inheritdoc/>
    public async Task<GenericContentResult<string>> DownloadListingToExcelAsync(DepartementListingRequestDto departementListingRequestDto, ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto)
    {
        await _javascriptService.ShowPageLoadingAsync();

        ListingData listingData = GetListingData(currentUtilisateurSessionDto);
        // The same definition and inputs as GetListingAsync are used, so the export matches the
        // listing.
        var listingRequestDto = listingData.GetRequestDto(departementListingRequestDto, pagingRequestDto);
        const string controllerMethodUrl = "Departement/DownloadListingToExcel";

        // Only the request DTO is sent. The listing definition served just to build that request.
        var result = await _listingService.CallExportExcelApiAsync(controllerMethodUrl, listingRequestDto);

        await _javascriptService.HidePageLoadingAsync();
        // On success, a new result is built from only the success flag and the content string. A
        // failed result is returned as received.
        return result.IsOk ? new GenericContentResult<string>(true, result.Content) : result;
    }

    /// <inheritdoc/>
    public async Task<GenericContentResult<DepartementEditDto>> GetEditDtoAsync(Guid departementUid)
    {
        await _javascriptService.ShowPageLoadingAsync();
        string controllerMethodUrl = "Departement/GetEditDto";
        // Guid.ToString() gives 36 characters of hex digits and hyphens, which URL encoding leaves
        // unchanged.
        controllerMethodUrl += "?departementUid=" + WebUtility.UrlEncode(departementUid.ToString());

        var result = await _httpClientService.PostToGenericContentResultAsync<DepartementEditDto>(controllerMethodUrl, null);

        await _javascriptService.HidePageLoadingAsync();
        return result;
    }

    /// <inheritdoc/>
    public async Task<GenericResult> CheckEditDtoAsync(DepartementEditDto departementEditDto)
    {
        await _javascriptService.ShowPageLoadingAsync();
        string controllerMethodUrl = "Departement/CheckEditDto";

        using StringContent stringContent = new(SerializationTextJsonHelper.Serialize(departementEditDto), Encoding.UTF8, "application/json");
        // The DTO is posted for checking only, so the answer is a plain GenericResult with no
        // content. SaveEditDtoAsync, by contrast, returns a DTO.
        var result = await _httpClientService.PostToGenericResultAsync(controllerMethodUrl, stringContent);

        await _javascriptService.HidePageLoadingAsync();
        return result;
    }

    /// <inheritdoc/>
    public async Task<GenericContentResult<DepartementEditDto>> SaveEditDtoAsync(DepartementEditDto departementEditDto)
    {
        await _javascriptService.ShowPageLoadingAsync();
        string controllerMethodUrl = "Departement/SaveEditDto";

        using StringContent stringContent = new(SerializationTextJsonHelper.Serialize(departementEditDto), Encoding.UTF8, "application/json");
        var result = await _httpClientService.PostToGenericContentResultAsync<DepartementEditDto>(controllerMethodUrl, stringContent);

        await _javascriptService.HidePageLoadingAsync();
        return result;
    }

    /// <inheritdoc/>
    public async Task<GenericResult> DeleteAsync(Guid departementUid)
    {
        await _javascriptService.ShowPageLoadingAsync();
        string controllerMethodUrl = "Departement/Delete";
        controllerMethodUrl += "?departementUid=" + WebUtility.UrlEncode(departementUid.ToString());

        // There is no body; the department to delete is named only by the uid in the query string.
        var result = await _httpClientService.PostToGenericResultAsync(controllerMethodUrl, null);

        await _javascriptService.HidePageLoadingAsync();
        return result;
    }

    /// <summary>
    /// Retourne un objet contenant les définitions de liste
    /// </summary>
    private static ListingData GetListingData(UtilisateurSessionDto currentUtilisateurSessionDto)
    {
        var listingData = new ListingData();
        // A single left-aligned column of width 100 shows the DepartementNom field of each row.
        listingData.Columns.Add("Libellé", null, "DepartementNom", DataTypeEnum.String, null, HorizontalAlignmentEnum.Left, 100);

        // Rows are identified by their DepartementUid value.
        listingData.RowIdentifierColumnName = "DepartementUid";
        // Non-administrators get neither a default action nor the delete action, so their rows
        // carry no action defined here.
        if (currentUtilisateurSessionDto.IsAdministrateur())
        {
            listingData.DefaultAction = "edit";
            listingData.Actions.Add("delete", "ico-cross-black", "Supprimer");
        }

        return listingData;
    }
}
