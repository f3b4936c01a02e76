using GaldeZa.Models;

namespace GaldeZa.Services
{
    /// <summary>
    /// Posts to the server and wraps the outcome in a generic result, so callers check success
    /// instead of catching errors.
    /// </summary>
    public interface IHttpClientService
    {
        /// <summary>
        /// Effectue un appel vers l'Api en POST et en ressort le résultat typé dans le conteneur Generic.
        /// </summary>
        Task<GenericContentResult<T>> PostToGenericContentResultAsync<T>(string requestUri, HttpContent? content = null);



        /// <summary>
        /// Effectue un appel vers l'Api en POST et en ressort le résultat typé dans le conteneur Generic.
        /// </summary>
        Task<GenericContentResult<string>> PostToGenericContentResultOfStringAsync(string requestUri, HttpContent? content = null);



        /// <summary>
        /// Effectue un appel vers l'Api en POST et en ressort le résultat Generic.
        /// </summary>
        Task<GenericResult> PostToGenericResultAsync(string requestUri, HttpContent? content = null);
    }
}
