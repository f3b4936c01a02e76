/*
 * Calls the UtilisateurAccount endpoints for the edit form. Each method shows the page loading
 * indicator through the JavaScript service, posts through the HTTP client service, hides the
 * indicator and returns the result, which may be null. GetEditDtoAsync sends the id in the query
 * string with no body, while SaveEditDtoAsync sends the DTO as a JSON body.
 */
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;
using WelbeNix.Common.Dto.Utilisateur;
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace WelbeNix.Web.Services.Utilisateur
{
    public class UtilisateurAccountService : IUtilisateurAccountService
    {
        private readonly IHttpClientService _httpClientService;
        private readonly IJavascriptService _javascriptService;

        public UtilisateurAccountService(
            IHttpClientService httpClientService,
            IJavascriptService javascriptService
            )
        {
            _httpClientService = httpClientService;
            _javascriptService = javascriptService;
        }

        public async Task<GenericContentResult<UtilisateurAccountEditDto>?> GetEditDtoAsync(Guid utilisateurUid)
        {
            await _javascriptService.ShowPageLoadingAsync();

            string requestUri = "UtilisateurAccount/GetEditDto";
            // nameof makes the query key the parameter name, giving "?utilisateurUid=" followed by
            // the id, so renaming the parameter changes the key the server receives.
            requestUri += $"?{nameof(utilisateurUid)}={WebUtility.UrlEncode(utilisateurUid.ToString())}";
            GenericContentResult<UtilisateurAccountEditDto>? genericContentResult = await _httpClientService.PostToGenericContentResultAsync<UtilisateurAccountEditDto>(requestUri, null);

            await _javascriptService.HidePageLoadingAsync();
            return genericContentResult;
        }


        public async Task<GenericContentResult<UtilisateurAccountEditDto>?> SaveEditDtoAsync(UtilisateurAccountEditDto utilisateurAccountEditDto)
        {
            await _javascriptService.ShowPageLoadingAsync();

            string requestUri = "UtilisateurAccount/SaveEditDto";
            using StringContent stringContent = new(SerializationTextJsonHelper.Serialize(utilisateurAccountEditDto), Encoding.UTF8, "application/json");
            // The StringContent declared with using is disposed when the method returns, after
            // this post has been awaited.
            GenericContentResult<UtilisateurAccountEditDto>? genericContentResult = await _httpClientService.PostToGenericContentResultAsync<UtilisateurAccountEditDto>(requestUri, stringContent);

            await _javascriptService.HidePageLoadingAsync();
            return genericContentResult;
        }
    }
}
