using GaldeZa.Models;
using Microsoft.AspNetCore.Components;
using System.Net;
using System.Net.Http.Json;

namespace GaldeZa.Services
{
    /// <summary>
    /// Wraps every POST in the same sequence: refresh the token if needed, send, then map the
    /// status code to a result object. Callers never see an exception for a refused or failed
    /// request, only a result with IsOk false.
    /// </summary>
    public class HttpClientService : IHttpClientService
    {
        private HttpClient _httpClient;
        private AuthenticationHttpMessageHandler _authenticationHttpMessageHandler;
        private NavigationManager _navigationManager;

        public HttpClientService(
            HttpClient httpClient
            , AuthenticationHttpMessageHandler authenticationHttpMessageHandler
            , NavigationManager navigationManager)
        {
            _httpClient = httpClient;
            _authenticationHttpMessageHandler = authenticationHttpMessageHandler;
            _navigationManager = navigationManager;
        }

        /// <summary>
        /// Fait un post et retourne un GenericContentResult 
        /// </summary>
        /// <param name="requestUri"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        public async Task<GenericContentResult<T>> PostToGenericContentResultAsync<T>(string requestUri, HttpContent? content = null)
        {
            //Se fait en premier
            await _authenticationHttpMessageHandler.UpdateUtilisateurWebTokenRefreshIfRequiredAsync(_httpClient);

            // The response is disposed at the end of the method, so its body must be read before
            // returning. Every branch below reads it synchronously into a string for that reason.
            using var httpResponseMessage = await _httpClient.PostAsync(requestUri, content);

            if (httpResponseMessage.IsSuccessStatusCode == true)
            {
                // Only 2xx bodies are deserialized as T. An empty or non-JSON success body goes to
                // the helper as is and is not checked here.
                var value = Helpers.SerializationTextJsonHelper.Deserialize<T>(await httpResponseMessage.Content.ReadAsStringAsync());
                return new GenericContentResult<T>(value);
            }
            else if (httpResponseMessage.StatusCode == HttpStatusCode.Unauthorized)
            {
                //Dans le cas ou le JWT Token est expiré, on deconnecte le user
                _navigationManager.NavigateTo("authentication/logout/", false, false);

                // 401 starts the logout navigation before reading the body. The navigation is not
                // awaited, so the caller still gets the failed result with the raw body as its
                // message.
                var value = await httpResponseMessage.Content.ReadAsStringAsync();
                return new GenericContentResult<T>(false, default, value);
            }
            else if (httpResponseMessage.StatusCode == HttpStatusCode.BadRequest)
            {
                //on retourne le message d'erreur provenant de l'api
                var value = await httpResponseMessage.Content.ReadAsStringAsync();
                // 400 bodies are passed on verbatim as the error message, so the API text reaches
                // the user unchanged.
                return new GenericContentResult<T>(false, default, value);
            }
            else
            {
                // Any other failure gives "Erreur  : " followed by the reason phrase. When the
                // phrase is null or empty the message is just the prefix.
                return new GenericContentResult<T>(false, default, "Erreur  : " + (!string.IsNullOrEmpty(httpResponseMessage.ReasonPhrase) ? httpResponseMessage.ReasonPhrase : string.Empty));
            }
        }

        /// <summary>
        /// Fait un post et retourne un GenericContentResult de type string
        /// </summary>
        /// <param name="requestUri"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        public async Task<GenericContentResult<string>> PostToGenericContentResultOfStringAsync(string requestUri, HttpContent? content = null)
        {
            //Se fait en premier
            await _authenticationHttpMessageHandler.UpdateUtilisateurWebTokenRefreshIfRequiredAsync(_httpClient);

            // Same flow as the generic variant, except a success returns the raw body string with
            // no deserialization.
            using var httpResponseMessage = await _httpClient.PostAsync(requestUri, content);

            if (httpResponseMessage.IsSuccessStatusCode == true)
            {
                var value = await httpResponseMessage.Content.ReadAsStringAsync();
                return new GenericContentResult<string>(value);
            }
            else if (httpResponseMessage.StatusCode == HttpStatusCode.Unauthorized)
            {
                //Dans le cas ou le JWT Token est expiré, on deconnecte le user
                _navigationManager.NavigateTo("authentication/logout/", false, false);

                var value = await httpResponseMessage.Content.ReadAsStringAsync();
                return new GenericContentResult<string>(false, default, value);
            }
            else if (httpResponseMessage.StatusCode == HttpStatusCode.BadRequest)
            {
                //on retourne le message d'erreur provenant de l'api
                var value = await httpResponseMessage.Content.ReadAsStringAsync();
                return new GenericContentResult<string>(false, default, value);
            }
            else
            {
                return new GenericContentResult<string>(false, default, "Erreur  : " + (!string.IsNullOrEmpty(httpResponseMessage.ReasonPhrase) ? httpResponseMessage.ReasonPhrase : string.Empty));
            }
        }

        /// <summary>
        /// Fait un post et retourne un GenericResult 
        /// </summary>
        /// <param name="requestUri"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        public async Task<GenericResult> PostToGenericResultAsync(string requestUri, HttpContent? content = null)
        {
            //Se fait en premier
            await _authenticationHttpMessageHandler.UpdateUtilisateurWebTokenRefreshIfRequiredAsync(_httpClient);

            // Only the status matters on success, and the body is never read.
            using var httpResponseMessage = await _httpClient.PostAsync(requestUri, content);

            if (httpResponseMessage.IsSuccessStatusCode == true)
            {
                return new GenericResult();
            }
            else if (httpResponseMessage.StatusCode == HttpStatusCode.Unauthorized)
            {
                //Dans le cas ou le JWT Token est expiré, on deconnecte le user
                _navigationManager.NavigateTo("authentication/logout/", false, false);

                var message = await httpResponseMessage.Content.ReadAsStringAsync();
                return new GenericResult(false, message);
            }
            else if (httpResponseMessage.StatusCode == HttpStatusCode.BadRequest)
            {
                //on retourne le message d'erreur provenant de l'api
                var message = await httpResponseMessage.Content.ReadAsStringAsync();
                return new GenericResult(false, message);
            }
            else
            {
                return new GenericResult(false, "Erreur  : " + (!string.IsNullOrEmpty(httpResponseMessage.ReasonPhrase) ? httpResponseMessage.ReasonPhrase : string.Empty));
            }
        }
    }
}
