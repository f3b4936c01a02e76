/*
 * Reads and saves one ConfigStr setting through the ConfigStr API, sending each call as a POST
 * inside the page loading indicator.
 */
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;
using WelbeNix.Common.Dto.Config;
using System.Net;
using System.Text;

namespace WelbeNix.Web.Services.Config;

public class ConfigStrService : IConfigStrService
{
   private readonly IHttpClientService _httpClientService;
   private readonly IJavascriptService _javascriptService;
   
   public ConfigStrService(IHttpClientService httpClientService, IJavascriptService javascriptService)
   {
      _httpClientService = httpClientService;
      _javascriptService = javascriptService;
   }
   
   /// <summary>
   /// The byte id is formatted as plain decimal, so configStrId 7 gives
   /// ConfigStr/GetConfigStrEditDto?configStrId=7. Values can only run from 0 to 255.
   /// </summary>
   public async Task<GenericContentResult<ConfigStrEditDto>> GetConfigStrEditDtoAsync(byte configStrId)
   {
      await _javascriptService.ShowPageLoadingAsync();

      var configStrEditDtoRequest = new StringBuilder();
      configStrEditDtoRequest.Append("ConfigStr/GetConfigStrEditDto");
      configStrEditDtoRequest.Append($"?configStrId={WebUtility.UrlEncode($"{configStrId}")}");

      var genericContentResult = await _httpClientService.PostToGenericContentResultAsync<ConfigStrEditDto>(configStrEditDtoRequest.ToString());

      await _javascriptService.HidePageLoadingAsync();
      return genericContentResult;
   }

   /// <summary>
   /// Sends the DTO as UTF-8 JSON and returns the ConfigStrEditDto that the server sends back. The
   /// content is disposed when the method ends, after the awaited post.
   /// </summary>
   public async Task<GenericContentResult<ConfigStrEditDto>> SaveConfigStrEditDtoAsync(ConfigStrEditDto configStrEditDto)
   {
      await _javascriptService.ShowPageLoadingAsync();

      var configStrEditDtoRequest = new StringBuilder();
      configStrEditDtoRequest.Append("ConfigStr/SaveConfigStrEditDto");

      using var jsonContent = new StringContent(SerializationTextJsonHelper.Serialize(configStrEditDto), Encoding.UTF8, "application/json");
      
      var genericContentResult = await _httpClientService.PostToGenericContentResultAsync<ConfigStrEditDto>(configStrEditDtoRequest.ToString(), jsonContent);
      
      await _javascriptService.HidePageLoadingAsync();
      return genericContentResult;
   }
}
