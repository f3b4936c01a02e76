/*
 * Sends page actions on ApplicationQuestionLv records to the server API as POST calls and returns
 * the server's result objects unchanged. Each public method shows the page loading indicator
 * before its call and hides it after, so the indicator covers the whole round trip. Single records
 * are picked by a Guid in the query string, and edited data goes as a JSON body. GetListingAsync
 * first builds the column and action layout in GetListingData, then passes it, with the filter and
 * paging input, to the listing service to be filled.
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

namespace WelbeNix.Web.Services.Application;

public class ApplicationQuestionLvService : IApplicationQuestionLvService
{
   private readonly IHttpClientService _httpClientService;
   private readonly IListingService _listingService;
   private readonly IJavascriptService _javascriptService;
   
   public ApplicationQuestionLvService(IHttpClientService httpClientService, IListingService listingService, IJavascriptService javascriptService)
   {
      _httpClientService = httpClientService;
      _listingService = listingService;
      _javascriptService = javascriptService;
   }
   
   /// <summary>
   /// The session argument only decides which row actions the layout carries. The filter and paging
   /// input shape the request sent to ApplicationQuestionLv/GetListing.
   /// </summary>
   public async Task<ListingData> GetListingAsync(ApplicationQuestionLvListingRequestDto applicationQuestionLvListingRequestDto, ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto)
   {
      await _javascriptService.ShowPageLoadingAsync();
      var listingData = GetListingData(currentUtilisateurSessionDto);
      
      var listingRequestDto = listingData.GetRequestDto<ApplicationQuestionLvListingRequestDto>(applicationQuestionLvListingRequestDto, pagingRequestDto);
      var apiMethod = "ApplicationQuestionLv/GetListing";
      
      // listingData is reassigned, so the method returns whatever CallListingApiAsync hands back
      // rather than the layout built above.
      listingData = await _listingService.CallListingApiAsync(apiMethod, listingRequestDto, listingData);
      
      await _javascriptService.HidePageLoadingAsync();
      return listingData;
   }

   /// <summary>
   /// Fetches one record for editing with a POST that has a query string but no body. $"{uid}"
   /// gives the hyphenated form, for example 3f2504e0-4f89-11d3-9a0c-0305e82c3301, made only of hex
   /// digits and hyphens, so UrlEncode leaves it unchanged.
   /// </summary>
   public async Task<GenericContentResult<ApplicationQuestionLvEditDto>> GetEditDtoAsync(Guid applicationQuestionLvUid)
   {
      await _javascriptService.ShowPageLoadingAsync();
      
      var requestString = new StringBuilder();
      requestString.Append("ApplicationQuestionLv/GetEditDto");
      requestString.Append($"?applicationQuestionLvUid={WebUtility.UrlEncode($"{applicationQuestionLvUid}")}");
      
      var genericContentResult = await _httpClientService.PostToGenericContentResultAsync<ApplicationQuestionLvEditDto>(requestString.ToString());
      
      await _javascriptService.HidePageLoadingAsync();
      return genericContentResult;
   }

   /// <summary>
   /// Has the server check the edit DTO without saving it, and the GenericResult that comes back
   /// carries no content. Nothing here forces a call to it before SaveEditDtoAsync.
   /// </summary>
   public async Task<GenericResult> CheckEditDtoAsync(ApplicationQuestionLvEditDto applicationQuestionLvEditDto)
   {
      await _javascriptService.ShowPageLoadingAsync();
      
      var requestString = new StringBuilder();
      requestString.Append("ApplicationQuestionLv/CheckEditDto");
      
      using var content = new StringContent(SerializationTextJsonHelper.Serialize(applicationQuestionLvEditDto), Encoding.UTF8, "application/json");
      var result = await _httpClientService.PostToGenericResultAsync(requestString.ToString(), content);
      
      await _javascriptService.HidePageLoadingAsync();
      return result;
   }

   /// <summary>
   /// Posts the edited record as JSON and returns the ApplicationQuestionLvEditDto that the server
   /// sends back, not the instance passed in.
   /// </summary>
   public async Task<GenericContentResult<ApplicationQuestionLvEditDto>> SaveEditDtoAsync(ApplicationQuestionLvEditDto applicationQuestionLvEditDto)
   {
      await _javascriptService.ShowPageLoadingAsync();
      
      var requestString = new StringBuilder();
      requestString.Append("ApplicationQuestionLv/SaveEditDto");
      
      using var content = new StringContent(SerializationTextJsonHelper.Serialize(applicationQuestionLvEditDto), Encoding.UTF8, "application/json");
      var genericContentResult = await _httpClientService.PostToGenericContentResultAsync<ApplicationQuestionLvEditDto>(requestString.ToString(), content);
      
      await _javascriptService.HidePageLoadingAsync();
      return genericContentResult;
   }

   /// <summary>
   /// MoveUp, MoveDown and Delete differ only in their endpoint: each sends a Guid in the query
   /// string with no body and gets back a GenericResult without content.
   /// </summary>
   public async Task<GenericResult> MoveUpAsync(Guid applicationQuestionLvUid)
   {
      await _javascriptService.ShowPageLoadingAsync();
      
      var requestString = new StringBuilder();
      requestString.Append("ApplicationQuestionLv/MoveUp");
      requestString.Append($"?applicationQuestionLvUid={WebUtility.UrlEncode($"{applicationQuestionLvUid}")}");
      
      var generic = await _httpClientService.PostToGenericResultAsync(requestString.ToString());
      
      await _javascriptService.HidePageLoadingAsync();
      return generic;
   }

   public async Task<GenericResult> MoveDownAsync(Guid applicationQuestionLvUid)
   {
      await _javascriptService.ShowPageLoadingAsync();
      
      var requestString = new StringBuilder();
      requestString.Append("ApplicationQuestionLv/MoveDown");
      requestString.Append($"?applicationQuestionLvUid={WebUtility.UrlEncode($"{applicationQuestionLvUid}")}");
      
      var generic = await _httpClientService.PostToGenericResultAsync(requestString.ToString());
      
      await _javascriptService.HidePageLoadingAsync();
      return generic;
   }

   public async Task<GenericResult> DeleteAsync(Guid applicationQuestionLvUid)
   {
      await _javascriptService.ShowPageLoadingAsync();
      
      var requestString = new StringBuilder();
      requestString.Append("ApplicationQuestionLv/Delete");
      requestString.Append($"?applicationQuestionLvUid={WebUtility.UrlEncode($"{applicationQuestionLvUid}")}");
      
      var generic = await _httpClientService.PostToGenericResultAsync(requestString.ToString());
      
      await _javascriptService.HidePageLoadingAsync();
      return generic;
   }

   /// <summary>
   /// Builds the listing layout: one left-aligned string column titled Nom, read from
   /// ApplicationQuestionLvNom, with width 100. ApplicationQuestionLvUid is the row identifier, the
   /// same Uid that the single-record methods take.
   /// </summary>
   private static ListingData GetListingData(UtilisateurSessionDto currentUtilisateurSessionDto)
   {
      var listingData = new ListingData();
      
      listingData.Columns.Add("Nom", null, "ApplicationQuestionLvNom", DataTypeEnum.String, null, HorizontalAlignmentEnum.Left, 100);

      listingData.RowIdentifierColumnName = "ApplicationQuestionLvUid";
      // Only administrators get edit as the default action plus the move up, move down and delete
      // actions. For other users this method adds no actions.
      if (currentUtilisateurSessionDto.IsAdministrateur())
      {
         listingData.DefaultAction = "edit";
         listingData.Actions.Add("moveup", "ico-arrow-outline-up-black", "Monter");
         listingData.Actions.Add("movedown", "ico-arrow-outline-down-black", "Descendre");
         listingData.Actions.Add("delete","ico-cross-black","Supprimer");
      }
      return listingData;
   }
}
