/*
 * Client-side wrapper for the alert endpoints of the web API. Each public method shows the
 * page-loading indicator through the JavaScript service, builds an "Alerte/..." route, and sends
 * it through the HTTP or listing service. It then hides the indicator and returns the result
 * unchanged or rewrapped. The listing and the Excel export both start from the column layout built
 * by the private static GetListingData, so both send a request shaped by the same columns. The
 * instance holds only its three injected services and keeps no state between calls.
 */
using GaldeZa.Dto;
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;
using WelbeNix.Common.Dto.Alerte;
using WelbeNix.Common.Dto.Utilisateur;
using System.Net;
using System.Text;

namespace WelbeNix.Web.Services.Alerte
{
    public class AlerteService : IAlerteService
    {
        /// <summary>
        /// Injected collaborators, set once in the constructor and only read afterwards.
        /// </summary>
        private IHttpClientService httpClientService;
        private IListingService listingService;
        private IJavascriptService javascriptService;

        public AlerteService(IHttpClientService httpClientService, IListingService listingService, IJavascriptService javascriptService)
        {
            this.httpClientService = httpClientService;
            this.listingService = listingService;
            this.javascriptService = javascriptService;
        }

        #region ListingData

        /// <summary>
        /// Builds a fresh column layout for the current user and turns it, with the filter and
        /// paging values, into a request. It then sends that request to the listing route; the
        /// ListingData returned by the listing service replaces the local one.
        /// </summary>
        public async Task<ListingData> GetListingAsync(AlerteListingRequestDto alerteListingRequestDto, ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto)
        {

            await javascriptService.ShowPageLoadingAsync();
            ListingData listingData = GetListingData(currentUtilisateurSessionDto);
            // The request is derived from the layout object, so the column definitions must be in
            // place before this call.
            ListingRequestDto<AlerteListingRequestDto> listingRequestDto = listingData.GetRequestDto(alerteListingRequestDto, pagingRequestDto);
            string callingApiRoute = $"Alerte/GetListing";
            listingData = await listingService.CallListingApiAsync(callingApiRoute, listingRequestDto, listingData);
            await javascriptService.HidePageLoadingAsync();

            return listingData;
        }

        /// <summary>
        /// Uses the same layout and request shape as GetListingAsync, but posts to the export route
        /// and returns only a string result.
        /// </summary>
        public async Task<GenericContentResult<string>> DownloadListingToExcelAsync(AlerteListingRequestDto alerteListingRequestDto, ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto)
        {

            await javascriptService.ShowPageLoadingAsync();

            ListingRequestDto<AlerteListingRequestDto> listingRequestDto = GetListingData(currentUtilisateurSessionDto).GetRequestDto(alerteListingRequestDto, pagingRequestDto);
            string callingApiRoute = $"Alerte/DownloadListingToExcel";
            GenericContentResult<string> generaticContentResult = await listingService.CallExportExcelApiAsync(callingApiRoute, listingRequestDto);

            await javascriptService.HidePageLoadingAsync();
            // On success a new result is built with IsOk true and the same Content; on failure the
            // listing service's result, with whatever it carries, is passed through as is.
            return generaticContentResult.IsOk ? new GenericContentResult<string>(true, generaticContentResult.Content) : generaticContentResult;
        }

        #endregion

        #region Edit
        /// <summary>
        /// The alert id travels in the query string of a POST with no body.
        /// </summary>
        public async Task<GenericContentResult<AlerteEditDto>> GetEditDtoAsync(Guid alerteUid)
        {
            await javascriptService.ShowPageLoadingAsync();
            string callingApiRoute = $"Alerte/GetEditDto";
            // A Guid's default string form is hex digits and hyphens, so UrlEncode leaves it
            // unchanged here.
            callingApiRoute += $"?alerteUid={WebUtility.UrlEncode(alerteUid.ToString())}";            
            GenericContentResult<AlerteEditDto> result = await httpClientService.PostToGenericContentResultAsync<AlerteEditDto>(callingApiRoute);
            await javascriptService.HidePageLoadingAsync();
            return result;
        }

        public async Task<GenericContentResult<AlerteEditDto>> SaveEditDtoAsync(AlerteEditDto alerteEditDto)
        {
            await javascriptService.ShowPageLoadingAsync();
            // The DTO is sent as a UTF-8 JSON body; the using declaration keeps the content alive
            // until the method returns, after the post has completed.
            string callingApiRoute = $"Alerte/SaveEditDto";
            using StringContent jsonContent = new(SerializationTextJsonHelper.Serialize(alerteEditDto), Encoding.UTF8, "application/json");
            // The result carries an AlerteEditDto as returned by the API, not the object that was
            // passed in.
            GenericContentResult<AlerteEditDto> generaticContentResult = await httpClientService.PostToGenericContentResultAsync<AlerteEditDto>(callingApiRoute, jsonContent);
            await javascriptService.HidePageLoadingAsync();
            return generaticContentResult;
        }
        #endregion
        /// <summary>
        /// MoveUpAsync and MoveDownAsync differ only in route; both send just the alert id and
        /// return a result with no content.
        /// </summary>
        public async Task<GenericResult> MoveUpAsync(Guid alerteUid)
        {
            await javascriptService.ShowPageLoadingAsync();
            string callingApiRoute = $"Alerte/MoveUp";
            callingApiRoute += $"?alerteUid={WebUtility.UrlEncode(alerteUid.ToString())}";
            GenericResult result = await httpClientService.PostToGenericResultAsync(callingApiRoute);
            await javascriptService.HidePageLoadingAsync();
            return result;
        }

        public async Task<GenericResult> MoveDownAsync(Guid alerteUid)
        {
            await javascriptService.ShowPageLoadingAsync();
            string callingApiRoute = $"Alerte/MoveDown";
            callingApiRoute += $"?alerteUid={WebUtility.UrlEncode(alerteUid.ToString())}";
            GenericResult result = await httpClientService.PostToGenericResultAsync(callingApiRoute);
            await javascriptService.HidePageLoadingAsync();
            return result;
        }

        /// <summary>
        /// Same shape as the move calls: the id goes in the query string and no body is sent.
        /// </summary>
        public async Task<GenericResult> DeleteAsync(Guid alerteUid)
        {
            await javascriptService.ShowPageLoadingAsync();
            string callingApiRoute = $"Alerte/Delete";
            callingApiRoute += $"?alerteUid={WebUtility.UrlEncode(alerteUid.ToString())}";
            GenericResult result = await httpClientService.PostToGenericResultAsync(callingApiRoute);
            await javascriptService.HidePageLoadingAsync();
            return result;
        }

        #region Private

        /// <summary>
        /// Describes the listing's columns and, for administrators only, the row actions. Its
        /// widths are 80 + 10 + 10, which add up to 100 percent.
        /// </summary>
        private static ListingData GetListingData(UtilisateurSessionDto currentUtilisateurSessionDto)
        {
            ListingData ret = new ListingData();
            // The "@MULTILINE" data format is passed as is to the listing, so long titles are not
            // held to one line.
            ret.Columns.Add("Titre", null, columnName: "AlerteNom", dataType: DataTypeEnum.String, dataFormat: "@MULTILINE", horizontalAlignment: HorizontalAlignmentEnum.Left, widthInPercent: 80);
            // The two date columns share the label "Visible" and differ only by their second
            // label.
            ret.Columns.Add("Visible", "du", columnName: "AlerteVisibiliteDebutDate", dataType: DataTypeEnum.Date, dataFormat: null, horizontalAlignment: HorizontalAlignmentEnum.Left, widthInPercent: 10);
            ret.Columns.Add("Visible", "au", columnName: "AlerteVisibiliteFinDate", dataType: DataTypeEnum.Date, dataFormat: null, horizontalAlignment: HorizontalAlignmentEnum.Left, widthInPercent: 10);
            // Rows are identified by AlerteUid, which is the id the move, delete and edit calls
            // take.
            ret.RowIdentifierColumnName = "AlerteUid";

            // Non-administrators get a listing with no default action and no row actions.
            // Administrators get "edit" on row selection plus move up, move down and delete.
            if (currentUtilisateurSessionDto.IsAdministrateur())
            {
                ret.DefaultAction = "edit";
                ret.Actions.Add("moveup", cssClass: "ico-arrow-outline-up-black", toolTip: "Monter");
                ret.Actions.Add("movedown", cssClass: "ico-arrow-outline-down-black", toolTip: "Descendre");
                ret.Actions.Add("delete", cssClass: "ico-cross-black", toolTip: "Supprimer");
            }

            return ret;
        }
        #endregion
    }
}
