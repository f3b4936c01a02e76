/*
 * Calls the UtilisateurApplication endpoints for add, edit, validate, activate,
 * create-and-activate, Refus, cancel activation and delete. Every method follows the same
 * sequence: show the page loading indicator, build the request URI, post through the HTTP client
 * service, hide the indicator and return the result, which may be null. Identifiers travel in the
 * query string with a null body, while DTOs are serialized to a JSON body with
 * SerializationTextJsonHelper. Methods returning GenericContentResult get a DTO back; the others
 * get only a GenericResult.
 */
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Common.Enums.Application;
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace WelbeNix.Web.Services.Utilisateur
{
    public class UtilisateurApplicationService : IUtilisateurApplicationService
    {
        private readonly IHttpClientService _httpClientService;
        private readonly IJavascriptService _javascriptService;

        public UtilisateurApplicationService(
            IHttpClientService httpClientService,
            IJavascriptService javascriptService
            )
        {
            _httpClientService = httpClientService;
            _javascriptService = javascriptService;
        }

        public async Task<GenericContentResult<UtilisateurApplicationAddDto>?> GetAddDtoAsync(Guid applicationUid, Guid utilisateurUid)
        {
            await _javascriptService.ShowPageLoadingAsync();

            string requestUri = "UtilisateurApplication/GetAddDto";
            // The first query parameter is joined with "?" and the second with "&", giving
            // "UtilisateurApplication/GetAddDto?applicationUid=<id>&utilisateurUid=<id>". The keys
            // come from nameof, so renaming either parameter changes what the server receives.
            requestUri += $"?{nameof(applicationUid)}={WebUtility.UrlEncode(applicationUid.ToString())}";
            requestUri += $"&{nameof(utilisateurUid)}={WebUtility.UrlEncode(utilisateurUid.ToString())}";
            GenericContentResult<UtilisateurApplicationAddDto>? genericContentResult = await _httpClientService.PostToGenericContentResultAsync<UtilisateurApplicationAddDto>(requestUri, null);

            await _javascriptService.HidePageLoadingAsync();
            return genericContentResult;
        }

        public async Task<GenericContentResult<UtilisateurApplicationEditDto>?> GetEditDtoAsync(Guid utilisateurApplicationUid)
        {
            await _javascriptService.ShowPageLoadingAsync();

            string requestUri = "UtilisateurApplication/GetEditDto";
            // Guid.ToString gives the 36-character hyphenated form, which UrlEncode leaves
            // unchanged because it holds only hex digits and hyphens.
            requestUri += $"?{nameof(utilisateurApplicationUid)}={WebUtility.UrlEncode(utilisateurApplicationUid.ToString())}";
            GenericContentResult<UtilisateurApplicationEditDto>? genericContentResult = await _httpClientService.PostToGenericContentResultAsync<UtilisateurApplicationEditDto>(requestUri, null);

            await _javascriptService.HidePageLoadingAsync();
            return genericContentResult;
        }

        /// <summary>
        /// Returns the saved add DTO inside a GenericContentResult, whereas SaveEditDtoAsync below
        /// returns only a GenericResult with no content.
        /// </summary>
        public async Task<GenericContentResult<UtilisateurApplicationAddDto>?> SaveAddDtoAsync(UtilisateurApplicationAddDto utilisateurApplicationAddDto)
        {
            await _javascriptService.ShowPageLoadingAsync();

            string requestUri = "UtilisateurApplication/SaveAddDto";
            using StringContent stringContent = new(SerializationTextJsonHelper.Serialize(utilisateurApplicationAddDto), Encoding.UTF8, "application/json");
            GenericContentResult<UtilisateurApplicationAddDto>? genericContentResult = await _httpClientService.PostToGenericContentResultAsync<UtilisateurApplicationAddDto>(requestUri, stringContent);

            await _javascriptService.HidePageLoadingAsync();
            return genericContentResult;
        }

        public async Task<GenericResult?> SaveEditDtoAsync(UtilisateurApplicationEditDto utilisateurApplicationEditDto)
        {
            await _javascriptService.ShowPageLoadingAsync();

            string requestUri = "UtilisateurApplication/SaveEditDto";
            using StringContent stringContent = new(SerializationTextJsonHelper.Serialize(utilisateurApplicationEditDto), Encoding.UTF8, "application/json");
            GenericResult? genericResult = await _httpClientService.PostToGenericResultAsync(requestUri, stringContent);

            await _javascriptService.HidePageLoadingAsync();
            return genericResult;
        }

        /// <summary>
        /// Posts only the id, with a null body; the outcome is a GenericResult with no content.
        /// </summary>
        public async Task<GenericResult?> ValidateAsync(Guid utilisateurApplicationUid)
        {
            await _javascriptService.ShowPageLoadingAsync();

            string requestUri = "UtilisateurApplication/Validate";
            requestUri += $"?{nameof(utilisateurApplicationUid)}={WebUtility.UrlEncode(utilisateurApplicationUid.ToString())}";
            GenericResult? genericResult = await _httpClientService.PostToGenericResultAsync(requestUri, null);

            await _javascriptService.HidePageLoadingAsync();
            return genericResult;
        }

        /// <summary>
        /// Any of the four parameters can be null, and the query string is built the same way
        /// whichever ones are set, so the server receives all four keys on every call.
        /// </summary>
        public async Task<GenericContentResult<UtilisateurApplicationActivateDto>?> GetUtilisateurApplicationActivateDtoAsync(Guid? utilisateurApplicationUid, Guid? applicationUid, EnvironnementApplicationEnum? environnementApplicationId, Guid? utilisateurUid)
        {
            await _javascriptService.ShowPageLoadingAsync();

            string requestUri = "UtilisateurApplication/GetUtilisateurApplicationActivateDto";
            // A null Guid? or enum value becomes an empty string through ToString, so its key is
            // still sent with no value, as in "?utilisateurApplicationUid=&applicationUid=<id>". A
            // defined enum value is sent as its member name, not its number.
            requestUri += $"?{nameof(utilisateurApplicationUid)}={WebUtility.UrlEncode(utilisateurApplicationUid.ToString())}";
            requestUri += $"&{nameof(applicationUid)}={WebUtility.UrlEncode(applicationUid.ToString())}";
            requestUri += $"&{nameof(environnementApplicationId)}={WebUtility.UrlEncode(environnementApplicationId.ToString())}";
            requestUri += $"&{nameof(utilisateurUid)}={WebUtility.UrlEncode(utilisateurUid.ToString())}";
            GenericContentResult<UtilisateurApplicationActivateDto>? genericContentResult = await _httpClientService.PostToGenericContentResultAsync<UtilisateurApplicationActivateDto>(requestUri, null);

            await _javascriptService.HidePageLoadingAsync();
            return genericContentResult;
        }

        /// <summary>
        /// Takes the same DTO type that GetUtilisateurApplicationActivateDtoAsync returns, so a
        /// loaded DTO can be posted back here.
        /// </summary>
        public async Task<GenericResult?> ActivateAsync(UtilisateurApplicationActivateDto utilisateurApplicationActivateDto)
        {
            await _javascriptService.ShowPageLoadingAsync();

            string requestUri = "UtilisateurApplication/Activate";
            using StringContent stringContent = new(SerializationTextJsonHelper.Serialize(utilisateurApplicationActivateDto), Encoding.UTF8, "application/json");
            GenericResult? genericResult = await _httpClientService.PostToGenericResultAsync(requestUri, stringContent);

            await _javascriptService.HidePageLoadingAsync();
            return genericResult;
        }

        /// <summary>
        /// Differs from ActivateAsync only in the endpoint the same
        /// UtilisateurApplicationActivateDto is posted to.
        /// </summary>
        public async Task<GenericResult?> CreateActivateAsync(UtilisateurApplicationActivateDto utilisateurApplicationActivateDto)
        {
            await _javascriptService.ShowPageLoadingAsync();

            string requestUri = "UtilisateurApplication/CreateActivate";
            using StringContent stringContent = new(SerializationTextJsonHelper.Serialize(utilisateurApplicationActivateDto), Encoding.UTF8, "application/json");
            GenericResult? genericResult = await _httpClientService.PostToGenericResultAsync(requestUri, stringContent);

            await _javascriptService.HidePageLoadingAsync();
            return genericResult;
        }

        /// <summary>
        /// Loads the Refus DTO for one UtilisateurApplication by id; SaveRefusDtoAsync posts it
        /// back as JSON and, unlike SaveEditDtoAsync, gets the DTO content back.
        /// </summary>
        public async Task<GenericContentResult<UtilisateurApplicationRefusDto>?> GetRefusDtoAsync(Guid utilisateurApplicationUid)
        {
            await _javascriptService.ShowPageLoadingAsync();

            string requestUri = "UtilisateurApplication/GetRefusDto";
            requestUri += $"?{nameof(utilisateurApplicationUid)}={WebUtility.UrlEncode(utilisateurApplicationUid.ToString())}";
            GenericContentResult<UtilisateurApplicationRefusDto>? genericContentResult = await _httpClientService.PostToGenericContentResultAsync<UtilisateurApplicationRefusDto>(requestUri, null);

            await _javascriptService.HidePageLoadingAsync();
            return genericContentResult;
        }

        public async Task<GenericContentResult<UtilisateurApplicationRefusDto>?> SaveRefusDtoAsync(UtilisateurApplicationRefusDto utilisateurApplicationRefusDto)
        {
            await _javascriptService.ShowPageLoadingAsync();

            string requestUri = "UtilisateurApplication/SaveRefusDto";
            using StringContent stringContent = new(SerializationTextJsonHelper.Serialize(utilisateurApplicationRefusDto), Encoding.UTF8, "application/json");
            GenericContentResult<UtilisateurApplicationRefusDto>? genericContentResult = await _httpClientService.PostToGenericContentResultAsync<UtilisateurApplicationRefusDto>(requestUri, stringContent);

            await _javascriptService.HidePageLoadingAsync();
            return genericContentResult;
        }

        public async Task<GenericResult?> CancelActivateAsync(Guid utilisateurApplicationUid)
        {
            await _javascriptService.ShowPageLoadingAsync();

            string requestUri = "UtilisateurApplication/CancelActivate";
            requestUri += $"?{nameof(utilisateurApplicationUid)}={WebUtility.UrlEncode(utilisateurApplicationUid.ToString())}";
            GenericResult? genericResult = await _httpClientService.PostToGenericResultAsync(requestUri, null);

            await _javascriptService.HidePageLoadingAsync();
            return genericResult;
        }

        /// <summary>
        /// Uses the same request shape as ValidateAsync and CancelActivateAsync: the id alone in
        /// the query string and a null body.
        /// </summary>
        public async Task<GenericResult?> DeleteAsync(Guid utilisateurApplicationUid)
        {
            await _javascriptService.ShowPageLoadingAsync();

            string requestUri = "UtilisateurApplication/Delete";
            requestUri += $"?{nameof(utilisateurApplicationUid)}={WebUtility.UrlEncode(utilisateurApplicationUid.ToString())}";
            GenericResult? genericResult = await _httpClientService.PostToGenericResultAsync(requestUri, null);

            await _javascriptService.HidePageLoadingAsync();
            return genericResult;
        }
    }
}
