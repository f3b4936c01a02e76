/*
 * Sends listing, edit, validation, save, reorder and delete requests for ApplicationQuestion
 * records to the ApplicationQuestion API routes by POST and returns the results as received. The
 * loading indicator is shown at the start of each public method and hidden once the awaited call
 * returns. Single-record calls put a URL-encoded Guid in the query string, and edit calls
 * serialize the DTO to JSON. GetListingData lays out two columns, the question name and its format
 * name, and adds row actions only for administrators.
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

public class ApplicationQuestionService : IApplicationQuestionService
{
   private readonly IHttpClientService _httpClientService;
   private readonly IListingService _listingService;
   private readonly IJavascriptService _javascriptService;
   
   public ApplicationQuestionService(IHttpClientService httpClientService, IListingService listingService, IJavascriptService javascriptService)
   {
      _httpClientService = httpClientService;
      _listingService = listingService;
      _javascriptService = javascriptService;
   }
   
   /// <summary>
   /// The layout must exist before GetRequestDto is called on it. The session object is read only
   /// for IsAdministrateur.
   /// </summary>
   public async Task<ListingData> GetListingAsync(ApplicationQuestionListingRequestDto applicationQuestionListingRequestDto, ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto)
   {
      await _javascriptService.ShowPageLoadingAsync();
      var listingData = GetListingData(currentUtilisateurSessionDto);
      
      var listingRequestDto = listingData.GetRequestDto<ApplicationQuestionListingRequestDto>(applicationQuestionListingRequestDto, pagingRequestDto);
      var apiMethod = "ApplicationQuestion/GetListing";
      
      // The listing service calls ApplicationQuestion/GetListing with the built request and
      // returns the ListingData that this method passes on.
      listingData = await _listingService.CallListingApiAsync(apiMethod, listingRequestDto, listingData);
      
      await _javascriptService.HidePageLoadingAsync();
      return listingData;
   }

   /// <summary>
   /// For example, uid 3f2504e0-4f89-11d3-9a0c-0305e82c3301 yields
   /// ApplicationQuestion/GetEditDto?applicationQuestionUid=3f2504e0-4f89-11d3-9a0c-0305e82c3301,
   /// since the Guid text needs no escaping.
   /// </summary>
   public async Task<GenericContentResult<ApplicationQuestionEditDto>> GetEditDtoAsync(Guid applicationQuestionUid)
   {
      await _javascriptService.ShowPageLoadingAsync();
      
      var requestString = new StringBuilder();
      requestString.Append("ApplicationQuestion/GetEditDto");
      requestString.Append($"?applicationQuestionUid={WebUtility.UrlEncode($"{applicationQuestionUid}")}");
      
      var genericContentResult = await _httpClientService.PostToGenericContentResultAsync<ApplicationQuestionEditDto>(requestString.ToString());
      
      await _javascriptService.HidePageLoadingAsync();
      return genericContentResult;
   }

   /// <summary>
   /// Sends the DTO as JSON for a server-side check, and a GenericResult without content comes
   /// back.
   /// </summary>
   public async Task<GenericResult> CheckEditDtoAsync(ApplicationQuestionEditDto applicationQuestionEditDto)
   {
      await _javascriptService.ShowPageLoadingAsync();
      
      var requestString = new StringBuilder();
      requestString.Append("ApplicationQuestion/CheckEditDto");
      
      using var content = new StringContent(SerializationTextJsonHelper.Serialize(applicationQuestionEditDto), Encoding.UTF8, "application/json");
      var result = await _httpClientService.PostToGenericResultAsync(requestString.ToString(), content);
      
      await _javascriptService.HidePageLoadingAsync();
      return result;
   }

   /// <summary>
   /// Saves the record and returns it as the server sends it back in the GenericContentResult.
   /// </summary>
   public async Task<GenericContentResult<ApplicationQuestionEditDto>> SaveEditDtoAsync(ApplicationQuestionEditDto applicationQuestionEditDto)
   {
      await _javascriptService.ShowPageLoadingAsync();
      
      var requestString = new StringBuilder();
      requestString.Append("ApplicationQuestion/SaveEditDto");
      
      // The body is built exactly as in CheckEditDtoAsync: SerializationTextJsonHelper output in
      // UTF-8 with an application/json content type, so both endpoints receive the same body for
      // the same DTO.
      using var content = new StringContent(SerializationTextJsonHelper.Serialize(applicationQuestionEditDto), Encoding.UTF8, "application/json");
      var genericContentResult = await _httpClientService.PostToGenericContentResultAsync<ApplicationQuestionEditDto>(requestString.ToString(), content);
      
      await _javascriptService.HidePageLoadingAsync();
      return genericContentResult;
   }

   /// <summary>
   /// The POST body is empty: the server moves the record up, and only a GenericResult comes back.
   /// </summary>
   public async Task<GenericResult> MoveUpAsync(Guid applicationQuestionUid)
   {
      await _javascriptService.ShowPageLoadingAsync();
      
      var requestString = new StringBuilder();
      requestString.Append("ApplicationQuestion/MoveUp");
      requestString.Append($"?applicationQuestionUid={WebUtility.UrlEncode($"{applicationQuestionUid}")}");
      
      var generic = await _httpClientService.PostToGenericResultAsync(requestString.ToString());
      
      await _javascriptService.HidePageLoadingAsync();
      return generic;
   }

   public async Task<GenericResult> MoveDownAsync(Guid applicationQuestionUid)
   {
      await _javascriptService.ShowPageLoadingAsync();
      
      var requestString = new StringBuilder();
      requestString.Append("ApplicationQuestion/MoveDown");
      requestString.Append($"?applicationQuestionUid={WebUtility.UrlEncode($"{applicationQuestionUid}")}");
      
      var generic = await _httpClientService.PostToGenericResultAsync(requestString.ToString());
      
      await _javascriptService.HidePageLoadingAsync();
      return generic;
   }

   /// <summary>
   /// Delete needs only the Guid, and no body is sent from here.
   /// </summary>
   public async Task<GenericResult> DeleteAsync(Guid applicationQuestionUid)
   {
      await _javascriptService.ShowPageLoadingAsync();
      
      var requestString = new StringBuilder();
      requestString.Append("ApplicationQuestion/Delete");
      requestString.Append($"?applicationQuestionUid={WebUtility.UrlEncode($"{applicationQuestionUid}")}");
      
      var generic = await _httpClientService.PostToGenericResultAsync(requestString.ToString());
      
      await _javascriptService.HidePageLoadingAsync();
      return generic;
   }

   /// <summary>
   /// Defines the listing: ApplicationQuestionNom under Nom and FormatQuestionNom under Format,
   /// with ApplicationQuestionUid identifying each row.
   /// </summary>
   private static ListingData GetListingData(UtilisateurSessionDto currentUtilisateurSessionDto)
   {
      var listingData = new ListingData();
      
      // The two widths, 80 and 20, add up to 100.
      listingData.Columns.Add("Nom", null, "ApplicationQuestionNom", DataTypeEnum.String, null, HorizontalAlignmentEnum.Left, 80);
      listingData.Columns.Add("Format", null, "FormatQuestionNom", DataTypeEnum.String, null, HorizontalAlignmentEnum.Left, 20);

      listingData.RowIdentifierColumnName = "ApplicationQuestionUid";
      // Non-administrators get the columns only. Administrators also get edit as the default
      // action, plus move up, move down and delete.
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
