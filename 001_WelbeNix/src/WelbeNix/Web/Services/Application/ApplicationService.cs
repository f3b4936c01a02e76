/*
 * Client-side wrapper for the application endpoints of the web API, where applications are listed
 * within one theme. Every public method wraps its call between showing and hiding the page-loading
 * indicator through the JavaScript service, and targets an "Application/..." route. Listing and
 * export send a request built from the same column layout from GetListingData, with the theme id
 * as the request parameter. Edit data can be fetched, checked and saved as JSON. Logo and
 * illustration files are uploaded as multipart form data and fetched back by application id. The
 * three injected services are the only state.
 */
using GaldeZa.Dto;
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components.Forms;
using WelbeNix.Common.Dto.Application;
using WelbeNix.Common.Dto.Utilisateur;
using System.Net;
using System.Net.Http.Headers;
using System.Text;

namespace WelbeNix.Web.Services.Application
{
    public class ApplicationService : IApplicationService
    {
        /// <summary>
        /// Injected collaborators, assigned in the constructor and never replaced.
        /// </summary>
        private IHttpClientService httpClientService;
        private IListingService listingService;
        private IJavascriptService javascriptService;

        public ApplicationService(IHttpClientService httpClientService, IListingService listingService, IJavascriptService javascriptService)
        {
            this.httpClientService = httpClientService;
            this.listingService = listingService;
            this.javascriptService = javascriptService;
        }

        #region ListingData

        /// <summary>
        /// The theme id is the listing's parameter, so only that theme's applications are
        /// requested. The listing service's returned ListingData replaces the locally built one.
        /// </summary>
        public async Task<ListingData> GetListingAsync(Guid themeApplicationUid, ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto)
        {

            await javascriptService.ShowPageLoadingAsync();
            ListingData listingData = GetListingData(currentUtilisateurSessionDto);
            ListingRequestDto<Guid> listingRequestDto = listingData.GetRequestDto(themeApplicationUid, pagingRequestDto);
            string callingApiRoute = $"Application/GetListing";
            listingData = await listingService.CallListingApiAsync(callingApiRoute, listingRequestDto, listingData);
            await javascriptService.HidePageLoadingAsync();

            return listingData;
        }

        /// <summary>
        /// Shares its column layout and request construction with GetListingAsync but calls the
        /// export route.
        /// </summary>
        public async Task<GenericContentResult<string>> DownloadListingToExcelAsync(Guid themeApplicationUid, ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto)
        {

            await javascriptService.ShowPageLoadingAsync();

            ListingRequestDto<Guid> listingRequestDto = GetListingData(currentUtilisateurSessionDto).GetRequestDto(themeApplicationUid, pagingRequestDto);
            string callingApiRoute = $"Application/DownloadListingToExcel";
            GenericContentResult<string> generaticContentResult = await listingService.CallExportExcelApiAsync(callingApiRoute, listingRequestDto);

            await javascriptService.HidePageLoadingAsync();
            // On success a new result with IsOk true and the same Content is returned; otherwise
            // the export result is passed through untouched.
            return generaticContentResult.IsOk ? new GenericContentResult<string>(true, generaticContentResult.Content) : generaticContentResult;
        }

        #endregion

        #region Edit

        /// <summary>
        /// Both ids go in the query string of a bodiless POST. When applicationUid is null,
        /// Nullable&lt;Guid&gt;.ToString returns an empty string, so the parameter is sent with no
        /// value.
        /// </summary>
        public async Task<GenericContentResult<ApplicationEditDto>> GetEditDtoAsync(Guid themeApplicationUid, Guid? applicationUid)
        {
            await javascriptService.ShowPageLoadingAsync();
            string callingApiRoute = $"Application/GetEditDto";
            callingApiRoute += $"?themeApplicationUid={WebUtility.UrlEncode(themeApplicationUid.ToString())}";
            callingApiRoute += $"&applicationUid={WebUtility.UrlEncode(applicationUid.ToString())}";
            GenericContentResult<ApplicationEditDto> result = await httpClientService.PostToGenericContentResultAsync<ApplicationEditDto>(callingApiRoute);
            await javascriptService.HidePageLoadingAsync();
            return result;
        }

        /// <summary>
        /// Posts the DTO as JSON to the check route and returns only success or failure with no
        /// content. The DTO itself is not altered here.
        /// </summary>
        public async Task<GenericResult> CheckEditDtoAsync(ApplicationEditDto applicationEditDto)
        {
            await javascriptService.ShowPageLoadingAsync();
            string callingApiRoute = $"Application/CheckEditDto";
            using StringContent jsonContent = new(SerializationTextJsonHelper.Serialize(applicationEditDto), Encoding.UTF8, "application/json");
            GenericResult generaticContentResult = await httpClientService.PostToGenericResultAsync(callingApiRoute, jsonContent);
            await javascriptService.HidePageLoadingAsync();            
            return generaticContentResult;
        }

        /// <summary>
        /// Same JSON body as CheckEditDtoAsync, but the save route returns an ApplicationEditDto in
        /// its result.
        /// </summary>
        public async Task<GenericContentResult<ApplicationEditDto>> SaveEditDtoAsync(ApplicationEditDto applicationEditDto)
        {
            await javascriptService.ShowPageLoadingAsync();
            string callingApiRoute = $"Application/SaveEditDto";
            using StringContent jsonContent = new(SerializationTextJsonHelper.Serialize(applicationEditDto), Encoding.UTF8, "application/json");
            GenericContentResult<ApplicationEditDto> generaticContentResult = await httpClientService.PostToGenericContentResultAsync<ApplicationEditDto>(callingApiRoute, jsonContent);
            await javascriptService.HidePageLoadingAsync();
            return generaticContentResult;
        }

        #endregion

        #region Actions

        /// <summary>
        /// MoveUpAsync and MoveDownAsync send only the application id and differ only in route.
        /// </summary>
        public async Task<GenericResult> MoveUpAsync(Guid applicationUid)
        {
            await javascriptService.ShowPageLoadingAsync();
            string callingApiRoute = $"Application/MoveUp";
            callingApiRoute += $"?applicationUid={WebUtility.UrlEncode(applicationUid.ToString())}";
            GenericResult result = await httpClientService.PostToGenericResultAsync(callingApiRoute);
            await javascriptService.HidePageLoadingAsync();
            return result;
        }

        public async Task<GenericResult> MoveDownAsync(Guid applicationUid)
        {
            await javascriptService.ShowPageLoadingAsync();
            string callingApiRoute = $"Application/MoveDown";
            callingApiRoute += $"?applicationUid={WebUtility.UrlEncode(applicationUid.ToString())}";
            GenericResult result = await httpClientService.PostToGenericResultAsync(callingApiRoute);
            await javascriptService.HidePageLoadingAsync();
            return result;
        }

        #endregion

        #region Fichier

        /// <summary>
        /// Streams the browser file into a single-part multipart body under the field name
        /// applicationLogoFichierFile and returns a string result from the API.
        /// </summary>
        public async Task<GenericContentResult<string>> UploadApplicationLogoFichierAsync(IBrowserFile applicationLogoFichierFile)
        {
            await javascriptService.ShowPageLoadingAsync();

            string callingApiRoute = $"Application/UploadApplicationLogoFichier";
            using MultipartFormDataContent multipartFormDataContent = new MultipartFormDataContent();
            // The file's own size is passed as the read limit so that OpenReadStream does not stop
            // at its smaller default maximum. The StreamContent is disposed along with the
            // multipart content that owns it.
            var fileContent = new StreamContent(applicationLogoFichierFile.OpenReadStream(applicationLogoFichierFile.Size));
            // The browser-reported type must be a valid media type, or this constructor throws
            // before anything is sent.
            fileContent.Headers.ContentType = new MediaTypeHeaderValue(applicationLogoFichierFile.ContentType);
            // The quoted field name and the browser file name go into the part's
            // Content-Disposition header.
            multipartFormDataContent.Add(fileContent, "\"applicationLogoFichierFile\"", applicationLogoFichierFile.Name);

            GenericContentResult<string> result = await httpClientService.PostToGenericContentResultOfStringAsync(callingApiRoute, multipartFormDataContent);

            await javascriptService.HidePageLoadingAsync();

            return result;
        }

        /// <summary>
        /// Same upload steps as the logo upload, but with the route and field name for the
        /// illustration.
        /// </summary>
        public async Task<GenericContentResult<string>> UploadApplicationIllustrationFichierAsync(IBrowserFile applicationIllustrationFichierFile)
        {
            await javascriptService.ShowPageLoadingAsync();

            string callingApiRoute = $"Application/UploadApplicationIllustrationFichier";
            using MultipartFormDataContent multipartFormDataContent = new MultipartFormDataContent();
            var fileContent = new StreamContent(applicationIllustrationFichierFile.OpenReadStream(applicationIllustrationFichierFile.Size));
            fileContent.Headers.ContentType = new MediaTypeHeaderValue(applicationIllustrationFichierFile.ContentType);
            multipartFormDataContent.Add(fileContent, "\"applicationIllustrationFichierFile\"", applicationIllustrationFichierFile.Name);

            GenericContentResult<string> result = await httpClientService.PostToGenericContentResultOfStringAsync(callingApiRoute, multipartFormDataContent);

            await javascriptService.HidePageLoadingAsync();

            return result;
        }

        /// <summary>
        /// Sends only the application id and returns the route's string result.
        /// </summary>
        public async Task<GenericContentResult<string>> DownloadApplicationLogoFichierAsync(Guid applicationUid)
        {
            await javascriptService.ShowPageLoadingAsync();

            string callingApiRoute = $"Application/DownloadApplicationLogoFichier";
            callingApiRoute += $"?applicationUid={WebUtility.UrlEncode(applicationUid.ToString())}";
            GenericContentResult<string> result = await httpClientService.PostToGenericContentResultOfStringAsync(callingApiRoute);

            await javascriptService.HidePageLoadingAsync();

            return result;
        }

        /// <summary>
        /// Same as the logo download, with the illustration route.
        /// </summary>
        public async Task<GenericContentResult<string>> DownloadApplicationIllustrationFichierAsync(Guid applicationUid)
        {
            await javascriptService.ShowPageLoadingAsync();

            string callingApiRoute = $"Application/DownloadApplicationIllustrationFichier";
            callingApiRoute += $"?applicationUid={WebUtility.UrlEncode(applicationUid.ToString())}";
            GenericContentResult<string> result = await httpClientService.PostToGenericContentResultOfStringAsync(callingApiRoute);

            await javascriptService.HidePageLoadingAsync();

            return result;
        }
        #endregion
        /// <summary>
        /// Removal by id through a bodiless POST, returning success or failure with no content.
        /// </summary>
        public async Task<GenericResult> DeleteAsync(Guid applicationUid)
        {
            await javascriptService.ShowPageLoadingAsync();
            string callingApiRoute = $"Application/Delete";
            callingApiRoute += $"?applicationUid={WebUtility.UrlEncode(applicationUid.ToString())}";
            GenericResult result = await httpClientService.PostToGenericResultAsync(callingApiRoute);
            await javascriptService.HidePageLoadingAsync();
            return result;
        }

        #region Private

        /// <summary>
        /// Builds a one-column layout whose name column takes 80 percent of the width. Only
        /// administrators get row actions.
        /// </summary>
        private static ListingData GetListingData(UtilisateurSessionDto currentUtilisateurSessionDto)
        {
            ListingData ret = new ListingData();
            ret.Columns.Add("Nom", null, columnName: "ApplicationNom", dataType: DataTypeEnum.String, horizontalAlignment: HorizontalAlignmentEnum.Left, widthInPercent: 80);
            // ApplicationUid identifies each row, matching the id taken by the move, delete and
            // file calls.
            ret.RowIdentifierColumnName = "ApplicationUid";

            // For administrators, selecting a row defaults to "edit", and move up, move down and
            // delete are added; other users get none of these.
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
