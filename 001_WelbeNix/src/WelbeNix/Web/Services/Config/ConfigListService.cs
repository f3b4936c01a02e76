using GaldeZa.Dto;
using GaldeZa.Enums;
using GaldeZa.Models;
using GaldeZa.Services;

namespace WelbeNix.Web.Services.Config;

/// <summary>
/// Classe de service pour l'affichage de la liste des paramètres
/// </summary>
/// <remarks>
/// Constructeur
/// </remarks>
public class ConfigListService(IJavascriptService javascriptService, IListingService listingService) : IConfigListService
{
    /// <summary>
    /// Service javascript
    /// </summary>
    private readonly IJavascriptService _javascriptService = javascriptService;

    /// <summary>
    /// Service pour les listing
    /// </summary>
    private readonly IListingService _listingService = listingService;

    /// <inheritdoc/>
    public async Task<ListingData> GetListingAsync(ListingPagingRequestDto pagingRequestDto)
    {
        await _javascriptService.ShowPageLoadingAsync();

        var listingData = GetListingData();
        // Only paging is passed, with no filter object, because this list has no search criteria.
        var listingRequestDto = listingData.GetRequestDto(pagingRequestDto);
        const string controllerMethodUrl = "ConfigList/GetConfigListing";

        // The listing service fills and returns the ListingData that was passed in.
        var callListingResult = await _listingService.CallListingApiAsync(controllerMethodUrl, listingRequestDto, listingData);
        await _javascriptService.HidePageLoadingAsync();

        return callListingResult;
    }

    /// <summary>
    /// Retourne un objet initialisé contenant les définitions de liste
    /// </summary>
    private static ListingData GetListingData()
    {
        // Three text columns with width 0 (the value comes as text); rows are keyed by ConfigId,
        // and editing is the default action for every user, with no delete action.
        return new ListingData()
        {
            Columns =
                {
                    {
                        "Groupe", null, "ConfigGroupeNom", DataTypeEnum.String, null, HorizontalAlignmentEnum.Left, 0
                    },
                    {
                        "Libellé", null, "ConfigNom", DataTypeEnum.String, null, HorizontalAlignmentEnum.Left, 0
                    },
                    {
                        "Valeur", null, "ConfigValeur", DataTypeEnum.String, null, HorizontalAlignmentEnum.Left, 0
                    }
                },
            RowIdentifierColumnName = "ConfigId",
            DefaultAction = "edit"
        };
    }
}
