/*
 * Client for the volume-declaration reporting page. Two methods post a
 * ReportingVolumeDeclarationRequestDto as JSON: one to get the report DTO, one to get an Excel
 * download result. Two others build a per-user listing and its Excel export from a shared column
 * definition plus filter and paging. Every call is a POST wrapped in ShowPageLoadingAsync and
 * HidePageLoadingAsync. The class keeps no state besides the three injected services.
 */
using GaldeZa.Dto;
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;
using WelbeNix.Common.Dto.Reporting;
using WelbeNix.Common.Dto.Utilisateur;

namespace WelbeNix.Web.Services.Reporting
{
    public class ReportingVolumeDeclarationService : IReportingVolumeDeclarationService
    {
        /// <summary>
        /// Services
        /// </summary>
        private readonly IHttpClientService _httpClientService;
        private readonly IListingService _listingService;
        private readonly IJavascriptService _javascriptService;

        /// <summary>
        /// Constructeur
        /// </summary>
        public ReportingVolumeDeclarationService(IHttpClientService httpClientService, IListingService listingService, IJavascriptService javascriptService)
        {
            _httpClientService = httpClientService;
            _listingService = listingService;
            _javascriptService = javascriptService;
        }

        /// <summary>
        /// Récupérer un objet ReportingVolumeDeclarationDto
        /// </summary>
        public async Task<GenericContentResult<ReportingVolumeDeclarationDto>> GetReportingVolumeDeclarationDtoAsync(ReportingVolumeDeclarationRequestDto reportingVolumeDeclarationRequestDto)
        {
            await _javascriptService.ShowPageLoadingAsync();

            string url = "ReportingVolumeDeclaration/GetReportingVolumeDeclarationDto";
            // The request DTO goes as a UTF-8 JSON body rather than as query parameters, and the
            // StringContent is disposed on return.
            using var stringContent = new StringContent(SerializationTextJsonHelper.Serialize(reportingVolumeDeclarationRequestDto), System.Text.Encoding.UTF8, "application/json");
            // Typed POST: the report DTO comes back inside a GenericContentResult.
            var result = await _httpClientService.PostToGenericContentResultAsync<ReportingVolumeDeclarationDto>(url, stringContent);

            await _javascriptService.HidePageLoadingAsync();
            return result;
        }

        /// <summary>
        /// Télécharger un fichier Excel à partir d'un objet ReportingVolumeDeclarationDto
        /// </summary>
        public async Task<GenericContentResult<string>> DownloadReportingVolumeDeclarationToExcelAsync(ReportingVolumeDeclarationRequestDto reportingVolumeDeclarationRequestDto)
        {
            await _javascriptService.ShowPageLoadingAsync();

            string url = "ReportingVolumeDeclaration/DownloadReportingVolumeDeclarationToExcel";
            // Same body as in GetReportingVolumeDeclarationDtoAsync, sent to the Excel endpoint
            // instead.
            using var stringContent = new StringContent(SerializationTextJsonHelper.Serialize(reportingVolumeDeclarationRequestDto), System.Text.Encoding.UTF8, "application/json");
            // The string result is returned exactly as received. No base URL is prefixed and the
            // result is not rebuilt.
            var result = await _httpClientService.PostToGenericContentResultOfStringAsync(url, stringContent);

            await _javascriptService.HidePageLoadingAsync();
            return result;
        }

        /// <summary>
        /// Donner la liste des déclarations d'un utilisateur
        /// </summary>
        public async Task<ListingData> GetReportingVolumeDeclarationUtilisateurListingAsync(ReportingVolumeDeclarationUtilisateurListingRequestDto ReportingVolumeDeclarationListingRequestDto, ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto)
        {
            await _javascriptService.ShowPageLoadingAsync();

            // A new definition is built on each call. This listing and the Excel export below
            // start from the same definition, so their columns match.
            ListingData listingData = GetListingData(currentUtilisateurSessionDto);
            // Merges filter and paging into one typed request. The generic argument is
            // ReportingVolumeDeclarationUtilisateurListingRequestDto, matching the filter's type.
            ListingRequestDto<ReportingVolumeDeclarationUtilisateurListingRequestDto> listingRequestDto = listingData.GetRequestDto(ReportingVolumeDeclarationListingRequestDto, pagingRequestDto);
            string urlListing = "ReportingVolumeDeclaration/GetReportingVolumeDeclarationUtilisateurListing";
            // The ListingData returned by the listing service becomes the method's result.
            listingData = await _listingService.CallListingApiAsync(urlListing, listingRequestDto, listingData);

            await _javascriptService.HidePageLoadingAsync();
            return listingData;
        }

        /// <summary>
        /// Télécharger un fichier Excel des déclarations d'un utilisateur
        /// </summary>
        public async Task<GenericContentResult<string>> DownloadReportingVolumeDeclarationUtilisateurListingToExcelAsync(ReportingVolumeDeclarationUtilisateurListingRequestDto ReportingVolumeDeclarationListingRequestDto, ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto)
        {
            await _javascriptService.ShowPageLoadingAsync();

            ListingData listingData = GetListingData(currentUtilisateurSessionDto);
            ListingRequestDto<ReportingVolumeDeclarationUtilisateurListingRequestDto> listingRequestDto = listingData.GetRequestDto(ReportingVolumeDeclarationListingRequestDto, pagingRequestDto);
            string urlExcel = "ReportingVolumeDeclaration/DownloadReportingVolumeDeclarationUtilisateurListingToExcel";
            // Same request as the listing, sent through the Excel export call. The result is
            // returned unchanged, without the success-case rebuild done in PfUtilisateurService
            // and PopupService.
            var genericContentResult = await _listingService.CallExportExcelApiAsync(urlExcel, listingRequestDto);

            await _javascriptService.HidePageLoadingAsync();
            return genericContentResult;
        }

        /// <summary>
        /// Donner les données de listing de la page
        /// </summary>
        private static ListingData GetListingData(UtilisateurSessionDto currentUtilisateurSessionDto)
        {
            // Eight columns named from ReportingVolumeDeclarationUtilisateurDto via nameof, with
            // integer arguments totalling 100 (10 + 20 + 20 + 5 × 10). Rows are identified by
            // UtilisateurUid, which is not a displayed column, and IsSticky is set to false. No
            // default action and no row actions are added in this definition.
            return new ListingData()
            {
                Columns =
                {
                    { "Matricule", null, nameof(ReportingVolumeDeclarationUtilisateurDto.UtilisateurMatriculeCode), DataTypeEnum.String, null, HorizontalAlignmentEnum.Left, 10, true, false, true },
                    { "Nom", null, nameof(ReportingVolumeDeclarationUtilisateurDto.UtilisateurNom), DataTypeEnum.String, null, HorizontalAlignmentEnum.Left, 20, true, false, true },
					{ "Prénom", null, nameof(ReportingVolumeDeclarationUtilisateurDto.UtilisateurPrenom), DataTypeEnum.String, null, HorizontalAlignmentEnum.Left, 20, true, false, true },
					{ "Profil", null, nameof(ReportingVolumeDeclarationUtilisateurDto.ProfilUtilisateurNom), DataTypeEnum.String, null, HorizontalAlignmentEnum.Left, 10, true, false, true },
					{ "Société", null, nameof(ReportingVolumeDeclarationUtilisateurDto.SocieteNom), DataTypeEnum.String, null, HorizontalAlignmentEnum.Left, 10, true, false, true },
					{ "Agence", null, nameof(ReportingVolumeDeclarationUtilisateurDto.SocieteAgenceNom), DataTypeEnum.String, null, HorizontalAlignmentEnum.Left, 10, true, false, true },
					{ "Département", null, nameof(ReportingVolumeDeclarationUtilisateurDto.DepartementNom), DataTypeEnum.String, null, HorizontalAlignmentEnum.Left, 10, true, false, true },
					{ "Etat déclaration", null, nameof(ReportingVolumeDeclarationUtilisateurDto.StatutUtilisateurNom), DataTypeEnum.String, null, HorizontalAlignmentEnum.Left, 10, true, false, true },
                },
                RowIdentifierColumnName = nameof(ReportingVolumeDeclarationUtilisateurDto.UtilisateurUid),
                IsSticky = false
            };
        }
    }
}
