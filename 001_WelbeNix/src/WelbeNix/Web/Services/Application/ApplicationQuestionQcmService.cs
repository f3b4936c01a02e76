/*
 * Maps listing, edit, check, save, reorder and delete requests for ApplicationQuestionQcm records
 * onto POST calls to the ApplicationQuestionQcm API routes. Every public method wraps its single
 * server call between ShowPageLoadingAsync and HidePageLoadingAsync and passes the server's result
 * back as is. Record ids travel as a URL-encoded Guid query parameter. Edit DTOs travel as a UTF-8
 * JSON body built with SerializationTextJsonHelper. The listing path runs GetListingData for the
 * layout, GetRequestDto for the request, then CallListingApiAsync for the rows.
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

public class ApplicationQuestionQcmService : IApplicationQuestionQcmService
{
   /// <summary>
   /// The three injected services are the only state, and no results are cached between calls.
   /// </summary>
   private readonly IHttpClientService _httpClientService;
   private readonly IListingService _listingService;
   private readonly IJavascriptService _javascriptService;
   
   public ApplicationQuestionQcmService(IHttpClientService httpClientService, IListingService listingService, IJavascriptService javascriptService)
   {
      _httpClientService = httpClientService;
      _listingService = listingService;
      _javascriptService = javascriptService;
   }
   
   public async Task<ListingData> GetListingAsync(ApplicationQuestionQcmListingRequestDto applicationQuestionQcmListingRequestDto, ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto)
   {
      await _javascriptService.ShowPageLoadingAsync();
      var listingData = GetListingData(currentUtilisateurSessionDto);
      
      // GetRequestDto is called on the new layout and given the filter and paging input. Its
      // result is what goes to the API.
      var listingRequestDto = listingData.GetRequestDto<ApplicationQuestionQcmListingRequestDto>(applicationQuestionQcmListingRequestDto, pagingRequestDto);
      var apiMethod = "ApplicationQuestionQcm/GetListing";
      
      listingData = await _listingService.CallListingApiAsync(apiMethod, listingRequestDto, listingData);
      
      await _javascriptService.HidePageLoadingAsync();
      return listingData;
   }

   /// <summary>
   /// The POST has no body, so the record is picked only by the applicationQuestionQcmUid query
   /// parameter.
   /// </summary>
   public async Task<GenericContentResult<ApplicationQuestionQcmEditDto>> GetEditDtoAsync(Guid applicationQuestionQcmUid)
   {
      await _javascriptService.ShowPageLoadingAsync();
      
      var requestString = new StringBuilder();
      requestString.Append("ApplicationQuestionQcm/GetEditDto");
      requestString.Append($"?applicationQuestionQcmUid={WebUtility.UrlEncode($"{applicationQuestionQcmUid}")}");
      
      var genericContentResult = await _httpClientService.PostToGenericContentResultAsync<ApplicationQuestionQcmEditDto>(requestString.ToString());
      
      await _javascriptService.HidePageLoadingAsync();
      return genericContentResult;
   }

   /// <summary>
   /// Validation only: the server's answer comes back as a GenericResult with no edit DTO in it.
   /// </summary>
   public async Task<GenericResult> CheckEditDtoAsync(ApplicationQuestionQcmEditDto applicationQuestionQcmEditDto)
   {
      await _javascriptService.ShowPageLoadingAsync();
      
      var requestString = new StringBuilder();
      requestString.Append("ApplicationQuestionQcm/CheckEditDto");
      
      // using var keeps the JSON content alive until the method ends, which is after the awaited
      // post has finished.
      using var content = new StringContent(SerializationTextJsonHelper.Serialize(applicationQuestionQcmEditDto), Encoding.UTF8, "application/json");
      var result = await _httpClientService.PostToGenericResultAsync(requestString.ToString(), content);
      
      await _javascriptService.HidePageLoadingAsync();
      return result;
   }

   /// <summary>
   /// Sends the same request body as CheckEditDtoAsync, but the result carries an
   /// ApplicationQuestionQcmEditDto from the server, so callers get the server's copy.
   /// </summary>
   public async Task<GenericContentResult<ApplicationQuestionQcmEditDto>> SaveEditDtoAsync(ApplicationQuestionQcmEditDto applicationQuestionQcmEditDto)
   {
      await _javascriptService.ShowPageLoadingAsync();
      
      var requestString = new StringBuilder();
      requestString.Append("ApplicationQuestionQcm/SaveEditDto");
      
      using var content = new StringContent(SerializationTextJsonHelper.Serialize(applicationQuestionQcmEditDto), Encoding.UTF8, "application/json");
      var genericContentResult = await _httpClientService.PostToGenericContentResultAsync<ApplicationQuestionQcmEditDto>(requestString.ToString(), content);
      
      await _javascriptService.HidePageLoadingAsync();
      return genericContentResult;
   }

   /// <summary>
   /// Sends a reorder request for one record. The new position is worked out on the server, and
   /// this method only returns its GenericResult.
   /// </summary>
   public async Task<GenericResult> MoveUpAsync(Guid applicationQuestionQcmUid)
   {
      await _javascriptService.ShowPageLoadingAsync();
      
      var requestString = new StringBuilder();
      requestString.Append("ApplicationQuestionQcm/MoveUp");
      requestString.Append($"?applicationQuestionQcmUid={WebUtility.UrlEncode($"{applicationQuestionQcmUid}")}");
      
      var generic = await _httpClientService.PostToGenericResultAsync(requestString.ToString());
      
      await _javascriptService.HidePageLoadingAsync();
      return generic;
   }

   /// <summary>
   /// Mirrors MoveUpAsync with the MoveDown route, and the loading indicator is hidden only after
   /// the server has answered.
   /// </summary>
   public async Task<GenericResult> MoveDownAsync(Guid applicationQuestionQcmUid)
   {
      await _javascriptService.ShowPageLoadingAsync();
      
      var requestString = new StringBuilder();
      requestString.Append("ApplicationQuestionQcm/MoveDown");
      requestString.Append($"?applicationQuestionQcmUid={WebUtility.UrlEncode($"{applicationQuestionQcmUid}")}");
      
      var generic = await _httpClientService.PostToGenericResultAsync(requestString.ToString());
      
      await _javascriptService.HidePageLoadingAsync();
      return generic;
   }

   /// <summary>
   /// Deletes by Guid, and no confirmation step appears in this method.
   /// </summary>
   public async Task<GenericResult> DeleteAsync(Guid applicationQuestionQcmUid)
   {
      await _javascriptService.ShowPageLoadingAsync();
      
      var requestString = new StringBuilder();
      requestString.Append("ApplicationQuestionQcm/Delete");
      requestString.Append($"?applicationQuestionQcmUid={WebUtility.UrlEncode($"{applicationQuestionQcmUid}")}");
      
      var generic = await _httpClientService.PostToGenericResultAsync(requestString.ToString());
      
      await _javascriptService.HidePageLoadingAsync();
      return generic;
   }

   /// <summary>
   /// Static and free of I/O, it only describes the listing: a single left-aligned string column
   /// Nom bound to ApplicationQuestionQcmNom at width 100, with ApplicationQuestionQcmUid naming
   /// the row identifier.
   /// </summary>
   private static ListingData GetListingData(UtilisateurSessionDto currentUtilisateurSessionDto)
   {
      var listingData = new ListingData();
      
      listingData.Columns.Add("Nom", null, "ApplicationQuestionQcmNom", DataTypeEnum.String, null, HorizontalAlignmentEnum.Left, 100);

      listingData.RowIdentifierColumnName = "ApplicationQuestionQcmUid";
      // IsAdministrateur alone decides whether rows get the default edit action and the three
      // extra actions. Non-administrators get none added here.
      if (currentUtilisateurSessionDto.IsAdministrateur())
      {
         listingData.DefaultAction = "edit";
         listingData.Actions.Add("moveup", "ico-arrow-outline-up-black", "Monter");
         listingData.Actions.Add("movedown", "ico-arrow-outline-down-black", "Descendre");
         // Each action is a key, an icon class and a label. The keys moveup, movedown and delete
         // match the names of MoveUpAsync, MoveDownAsync and DeleteAsync in this class.
         listingData.Actions.Add("delete","ico-cross-black","Supprimer");
      }
      return listingData;
   }
}
