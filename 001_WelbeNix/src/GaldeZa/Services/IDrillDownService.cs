using GaldeZa.Dto;
using GaldeZa.Models;

namespace GaldeZa.Services
{
    /// <summary>
    /// Fills drill-down views and exports their data through the server, sending the request dto
    /// with its typed filter.
    /// </summary>
    public interface IDrillDownService
    {
        //////////////////////////////////////////////////////////////////////
        // CALL API METHODS
        //////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Effectue l'appel à l'API pour remplir les données du drillDown.
        /// </summary>
        Task<DrillDownData> CallDrillDownApiAsync<T>(string requestUri, DrillDownRequestDto<T> drillDownRequestDto, DrillDownData drillDownData);



        /// <summary>
        /// Effectue l'appel à l'API pour obtenir les lignes principales du drillDown.
        /// </summary>
        Task<DrillDownRowResponseListDto> CallDrillDownSubRowsApiAsync<T>(string requestUri, DrillDownRequestDto<T> drillDownRequestDto, DrillDownData drillDownData);



        /// <summary>
        /// Effectue l'appel à l'API pour effectuer un export excel des données du listing.
        /// </summary>
        Task<GenericContentResult<string>> CallExportExcelApiAsync<T>(string requestUri, DrillDownRequestDto<T> drillDownRequestDto);



        /// <summary>
        /// Effectue l'appel à l'API pour effectuer un export pdf des données du listing.
        /// </summary>
        Task<GenericContentResult<string>> CallExportPdfApiAsync<T>(string requestUri, DrillDownRequestDto<T> drillDownRequestDto);
    }
}
