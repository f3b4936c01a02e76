/*
 * Wraps the processing-delay report for the client side. Each public method shows the page loading
 * indicator, sends a request to a "ReportingDelaisTraitement/..." API route, hides the indicator
 * and returns the result unchanged. The two report methods post the request DTO as UTF-8 JSON
 * through the HTTP client service. The two per-user listing methods go through the listing service
 * instead. The listing and its Excel export both take their column layout from GetListingData, so
 * a change there alters both what is displayed and what is requested for export. No state is kept
 * between calls beyond the three injected services.
 */
using GaldeZa.Dto;
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;
using WelbeNix.Common.Dto.Reporting;
using WelbeNix.Common.Dto.Utilisateur;
using System.Net.Http;
using System.Threading.Tasks;

namespace WelbeNix.Web.Services.Reporting
{
    /// <summary>
    /// Service de reporting des délais de traitement
    /// </summary>
    public class ReportingDelaisTraitementService : IReportingDelaisTraitementService
    {
        /// <summary>
        /// These services are injected and assigned once in the constructor. The HTTP client serves
        /// the report endpoints, the listing service serves the per-user listing endpoints, and the
        /// JavaScript service only toggles the loading indicator.
        /// </summary>
        private IHttpClientService _httpClientService;
        private IListingService _listingService;
        private IJavascriptService _javascriptService;

        public ReportingDelaisTraitementService(IHttpClientService httpClientService, IListingService listingService, IJavascriptService javascriptService)
        {
            _httpClientService = httpClientService;
            _listingService = listingService;
            _javascriptService = javascriptService;
        }

        #region Main Controllers

        /// <summary>
        /// Obtenir les données du reporting des délais de traitement
        /// </summary>
        public async Task<GenericContentResult<ReportingDelaisTraitementDto>> GetReportingDelaisTraitementDtoAsync(ReportingDelaisTraitementRequestDto reportingDelaisTraitementRequestDto)
        {
            // The indicator is shown before serialization and the HTTP call, and hidden only after
            // the awaited response, so it stays visible for the whole round trip.
            await _javascriptService.ShowPageLoadingAsync();

            var api = "ReportingDelaisTraitement/GetReportingDelaisTraitementDto";
            // The using declaration disposes the StringContent when the method returns, which is
            // after the awaited post has completed.
            using var content = new StringContent(SerializationTextJsonHelper.Serialize(reportingDelaisTraitementRequestDto), System.Text.Encoding.UTF8, "application/json");
            // The typed result is passed back to the caller without inspection or transformation.
            var serviceResult = await _httpClientService.PostToGenericContentResultAsync<ReportingDelaisTraitementDto>(api, content);

            await _javascriptService.HidePageLoadingAsync();
            return serviceResult;
        }

        /// <summary>
        /// Téléchargement du reporting des délais de traitement au format Excel
        /// </summary>
        public async Task<GenericContentResult<string>> DownloadReportingDelaisTraitementToExcelAsync(ReportingDelaisTraitementRequestDto reportingDelaisTraitementRequestDto)
        {
            await _javascriptService.ShowPageLoadingAsync();

            var api = "ReportingDelaisTraitement/DownloadReportingDelaisTraitementToExcel";
            using var content = new StringContent(SerializationTextJsonHelper.Serialize(reportingDelaisTraitementRequestDto), System.Text.Encoding.UTF8, "application/json");
            // This uses the string-result variant, so the export comes back as a
            // GenericContentResult<string> rather than as a typed report DTO.
            var serviceResult = await _httpClientService.PostToGenericContentResultOfStringAsync(api, content);

            await _javascriptService.HidePageLoadingAsync();
            return serviceResult;
        }

        #endregion

        #region Listing Controllers

        /// <summary>
        /// Obtenir le listing des données du reporting des délais de traitement par utilisateur
        /// </summary>
        public async Task<ListingData> GetReportingDelaisTraitementUtilisateurListingAsync(
            ReportingDelaisTraitementUtilisateurListingRequestDto ReportingDelaisTraitementListingRequestDto,
            ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto)
        {
            await _javascriptService.ShowPageLoadingAsync();

            // The column definitions are built first because GetRequestDto is called on this
            // ListingData to combine the filters with the paging request.
            ListingData listingData = GetListingData(currentUtilisateurSessionDto);

            ListingRequestDto<ReportingDelaisTraitementUtilisateurListingRequestDto> listingRequestDto = listingData.GetRequestDto(ReportingDelaisTraitementListingRequestDto, pagingRequestDto);

            string api = "ReportingDelaisTraitement/GetReportingDelaisTraitementUtilisateurListing";
            // The listing service returns the ListingData to hand back, and it replaces the local
            // instance built above.
            listingData = await _listingService.CallListingApiAsync(api, listingRequestDto, listingData);

            await _javascriptService.HidePageLoadingAsync();
            return listingData;
        }

        /// <summary>
        /// Téléchargement du listing des données du reporting des délais de traitement par utilisateur au format Excel
        /// </summary>
        public async Task<GenericContentResult<string>> DownloadReportingDelaisTraitementUtilisateurListingToExcelAsync(ReportingDelaisTraitementUtilisateurListingRequestDto ReportingDelaisTraitementListingRequestDto,
            ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto)
        {
            await _javascriptService.ShowPageLoadingAsync();

            // A fresh ListingData is built only to produce the request, so the export uses the
            // same column set as the on-screen listing; the paging request is passed along as
            // well.
            ListingRequestDto<ReportingDelaisTraitementUtilisateurListingRequestDto> listingRequestDto = GetListingData(currentUtilisateurSessionDto).GetRequestDto(ReportingDelaisTraitementListingRequestDto, pagingRequestDto);

            string api = "ReportingDelaisTraitement/DownloadReportingDelaisTraitementUtilisateurListingToExcel";
            GenericContentResult<string> serviceResult = await _listingService.CallExportExcelApiAsync(api, listingRequestDto);

            await _javascriptService.HidePageLoadingAsync();
            return serviceResult;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the per-user listing layout: nine columns bound by nameof to properties of
        /// ReportingDelaisTraitementUtilisateurDto. Renaming one of those properties therefore
        /// changes the bound field name here too.
        /// </summary>
        private static ListingData GetListingData( UtilisateurSessionDto currentUtilisateurSessionDto)
        {
            var listingData = new ListingData();

            listingData.Columns.Add("Matricule", null, nameof(ReportingDelaisTraitementUtilisateurDto.UtilisateurMatriculeCode), DataTypeEnum.String);
            // Only Nom and Prénom get a fixed width, 15 percent each or 30 in total; the remaining
            // columns have no width set here.
            listingData.Columns.Add("Nom", null, nameof(ReportingDelaisTraitementUtilisateurDto.UtilisateurNom), DataTypeEnum.String, widthInPercent: 15);
            listingData.Columns.Add("Prénom", null, nameof(ReportingDelaisTraitementUtilisateurDto.UtilisateurPrenom), DataTypeEnum.String, widthInPercent: 15);
            listingData.Columns.Add("Profil", null, nameof(ReportingDelaisTraitementUtilisateurDto.ProfilUtilisateurNom), DataTypeEnum.String);
            listingData.Columns.Add("Société", null, nameof(ReportingDelaisTraitementUtilisateurDto.SocieteNom), DataTypeEnum.String);
            listingData.Columns.Add("Agence", null, nameof(ReportingDelaisTraitementUtilisateurDto.SocieteAgenceNom), DataTypeEnum.String);
            listingData.Columns.Add("Département", null, nameof(ReportingDelaisTraitementUtilisateurDto.DepartementNom), DataTypeEnum.String);
            // The non-null second argument "demandé" adds a second heading part to this column,
            // while the other columns pass null for it.
            listingData.Columns.Add("Environnement", "demandé", nameof(ReportingDelaisTraitementUtilisateurDto.EnvironnementApplicationNom), DataTypeEnum.String);
            // The delay is typed Int and right-aligned, and its heading gives the unit as hours.
            listingData.Columns.Add("Délais", "de traitement (h)", nameof(ReportingDelaisTraitementUtilisateurDto.DelaisTraitement), DataTypeEnum.Int, horizontalAlignment: HorizontalAlignmentEnum.Right);
            // Rows are identified by UtilisateurUid, which is not one of the displayed columns.
            listingData.RowIdentifierColumnName = nameof(ReportingDelaisTraitementUtilisateurDto.UtilisateurUid);
            listingData.IsSticky = false;

            return listingData;
        }

        #endregion
    }

}
