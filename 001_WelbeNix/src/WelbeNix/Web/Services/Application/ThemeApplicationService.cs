/*
 * Client-side wrapper for the theme endpoints of the web API, which manage the themes that group
 * applications. Each public method shows the page-loading indicator, posts to a
 * "ThemeApplication/..." route through the HTTP or listing service, then hides the indicator and
 * returns the result. The listing takes no filter, so its request carries an empty parameters DTO
 * next to the paging values. Listing and export both start from the layout built by
 * GetListingData. The only state is the three injected services.
 */
using GaldeZa.Dto;
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;
using WelbeNix.Common.Dto.Application;
using WelbeNix.Common.Dto.Utilisateur;
using System.Net;
using System.Text;

namespace WelbeNix.Web.Services.Application
{
    public class ThemeApplicationService : IThemeApplicationService
    {
        /// <summary>
        /// Injected collaborators, set once in the constructor.
        /// </summary>
        private IHttpClientService httpClientService;
        private IListingService listingService;
        private IJavascriptService javascriptService;

        public ThemeApplicationService(IHttpClientService httpClientService, IListingService listingService, IJavascriptService javascriptService)
        {
            this.httpClientService = httpClientService;
            this.listingService = listingService;
            this.javascriptService = javascriptService;
        }

        #region ListingData

        /// <summary>
        /// Builds the layout, derives a request from paging alone, and replaces the local
        /// ListingData with the one returned by the listing service.
        /// </summary>
        public async Task<ListingData> GetListingAsync(ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto)
        {

            await javascriptService.ShowPageLoadingAsync();
            ListingData listingData = GetListingData(currentUtilisateurSessionDto);
            // The overload without a filter argument yields a request typed with
            // ListingRequestEmptyParametersDto.
            ListingRequestDto<ListingRequestEmptyParametersDto> listingRequestDto = listingData.GetRequestDto(pagingRequestDto);
            string callingApiRoute = $"ThemeApplication/GetListing";
            listingData = await listingService.CallListingApiAsync(callingApiRoute, listingRequestDto, listingData);
            await javascriptService.HidePageLoadingAsync();

            return listingData;
        }

        /// <summary>
        /// Uses the same layout and unfiltered request as the listing, but sends them to the export
        /// route.
        /// </summary>
        public async Task<GenericContentResult<string>> DownloadListingToExcelAsync(ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto)
        {

            await javascriptService.ShowPageLoadingAsync();

            ListingRequestDto<ListingRequestEmptyParametersDto> listingRequestDto = GetListingData(currentUtilisateurSessionDto).GetRequestDto(pagingRequestDto);
            string callingApiRoute = $"ThemeApplication/DownloadListingToExcel";
            GenericContentResult<string> generaticContentResult = await listingService.CallExportExcelApiAsync(callingApiRoute, listingRequestDto);

            await javascriptService.HidePageLoadingAsync();
            // A successful result is rebuilt with IsOk true and the same Content; a failed one is
            // returned as is.
            return generaticContentResult.IsOk ? new GenericContentResult<string>(true, generaticContentResult.Content) : generaticContentResult;
        }

        #endregion

        #region Edit

        /// <summary>
        /// The theme id is sent in the query string of a POST with no body.
        /// </summary>
        public async Task<GenericContentResult<ThemeApplicationEditDto>> GetEditDtoAsync(Guid themeApplicationUid)
        {
            await javascriptService.ShowPageLoadingAsync();
            string callingApiRoute = $"ThemeApplication/GetEditDto";
            callingApiRoute += $"?themeApplicationUid={WebUtility.UrlEncode(themeApplicationUid.ToString())}";
            GenericContentResult<ThemeApplicationEditDto> result = await httpClientService.PostToGenericContentResultAsync<ThemeApplicationEditDto>(callingApiRoute);
            await javascriptService.HidePageLoadingAsync();
            return result;
        }

        /// <summary>
        /// Validates the DTO on the API side by posting it as JSON and returns only success or
        /// failure.
        /// </summary>
        public async Task<GenericResult> CheckEditDtoAsync(ThemeApplicationEditDto themeApplicationEditDto)
        {
            await javascriptService.ShowPageLoadingAsync();
            string callingApiRoute = $"ThemeApplication/CheckEditDto";
            using StringContent jsonContent = new(SerializationTextJsonHelper.Serialize(themeApplicationEditDto), Encoding.UTF8, "application/json");
            GenericResult generaticContentResult = await httpClientService.PostToGenericResultAsync(callingApiRoute, jsonContent);
            await javascriptService.HidePageLoadingAsync();            
            return generaticContentResult;
        }

        /// <summary>
        /// Same JSON body as the check, but the result carries a ThemeApplicationEditDto returned
        /// by the save route.
        /// </summary>
        public async Task<GenericContentResult<ThemeApplicationEditDto>> SaveEditDtoAsync(ThemeApplicationEditDto themeApplicationEditDto)
        {
            await javascriptService.ShowPageLoadingAsync();
            string callingApiRoute = $"ThemeApplication/SaveEditDto";
            using StringContent jsonContent = new(SerializationTextJsonHelper.Serialize(themeApplicationEditDto), Encoding.UTF8, "application/json");
            GenericContentResult<ThemeApplicationEditDto> generaticContentResult = await httpClientService.PostToGenericContentResultAsync<ThemeApplicationEditDto>(callingApiRoute, jsonContent);
            await javascriptService.HidePageLoadingAsync();
            return generaticContentResult;
        }

        /// <summary>
        /// MoveUpAsync and MoveDownAsync send only the theme id and differ only in route.
        /// </summary>
        public async Task<GenericResult> MoveUpAsync(Guid themeApplicationUid)
        {
            await javascriptService.ShowPageLoadingAsync();
            string callingApiRoute = $"ThemeApplication/MoveUp";
            callingApiRoute += $"?themeApplicationUid={WebUtility.UrlEncode(themeApplicationUid.ToString())}";
            GenericResult result = await httpClientService.PostToGenericResultAsync(callingApiRoute);
            await javascriptService.HidePageLoadingAsync();
            return result;
        }

        public async Task<GenericResult> MoveDownAsync(Guid themeApplicationUid)
        {
            await javascriptService.ShowPageLoadingAsync();
            string callingApiRoute = $"ThemeApplication/MoveDown";
            callingApiRoute += $"?themeApplicationUid={WebUtility.UrlEncode(themeApplicationUid.ToString())}";
            GenericResult result = await httpClientService.PostToGenericResultAsync(callingApiRoute);
            await javascriptService.HidePageLoadingAsync();
            return result;
        }
        #endregion
        /// <summary>
        /// Deletes by theme id through a bodiless POST and returns a result without content.
        /// </summary>
        public async Task<GenericResult> DeleteAsync(Guid themeApplicationUid)
        {
            await javascriptService.ShowPageLoadingAsync();
            string callingApiRoute = $"ThemeApplication/Delete";
            callingApiRoute += $"?themeApplicationUid={WebUtility.UrlEncode(themeApplicationUid.ToString())}";
            GenericResult result = await httpClientService.PostToGenericResultAsync(callingApiRoute);
            await javascriptService.HidePageLoadingAsync();
            return result;
        }

        #region Private

        /// <summary>
        /// A single name column fills 100 percent of the width. Rows are keyed by
        /// ThemeApplicationUid, which is also the id passed to the application listing.
        /// </summary>
        private static ListingData GetListingData(UtilisateurSessionDto currentUtilisateurSessionDto)
        {
            ListingData ret = new ListingData();
            ret.Columns.Add("Nom", null, columnName: "ThemeApplicationNom", dataType: DataTypeEnum.String, horizontalAlignment: HorizontalAlignmentEnum.Left, widthInPercent: 100);
            ret.RowIdentifierColumnName = "ThemeApplicationUid";

            // Only administrators get the default "edit" action and the move up, move down and
            // delete row actions.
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
