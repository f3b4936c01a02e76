using GaldeZa.Dto;
using GaldeZa.Models;

namespace GaldeZa.Services
{
    /// <summary>
    /// Fills listings and exports their data through the server, sending the request dto with its
    /// typed filter.
    /// </summary>
    public interface IListingService
    {
        /// <summary>
        /// Effectue l'appel à l'API pour remplir les données du listing.
        /// </summary>
        Task<ListingData> CallListingApiAsync<T>(string requestUri, ListingRequestDto<T> listingRequestDto, ListingData listingData);



        /// <summary>
        /// Effectue l'appel à l'API pour effectuer un export excel des données du listing.
        /// </summary>
        Task<GenericContentResult<string>> CallExportExcelApiAsync<T>(string requestUri, ListingRequestDto<T> listingRequestDto);



        /// <summary>
        /// Effectue l'appel à l'API pour effectuer un export pdf des données du listing.
        /// </summary>
        Task<GenericContentResult<string>> CallExportPdfApiAsync<T>(string requestUri, ListingRequestDto<T> listingRequestDto);
    }
}
