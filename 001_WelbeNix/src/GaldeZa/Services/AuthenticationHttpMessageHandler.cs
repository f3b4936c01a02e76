using GaldeZa.Helpers;
using Microsoft.JSInterop;
using System.Net.Http.Headers;
using WelbeNix.Common.Dto.Authentication;

namespace GaldeZa.Services
{
    /// <summary>
    /// Maillon du HttpClient de l'API : ajoute "Authorization: Bearer {jeton}" à chaque requête
    /// quand un jeton est enregistré, et renouvelle le jeton avant qu'il n'expire.
    /// </summary>
    public class AuthenticationHttpMessageHandler : DelegatingHandler
    {
        private readonly IJSRuntime _jsRuntime;

        public AuthenticationHttpMessageHandler(IJSRuntime jsRuntime)
        {
            _jsRuntime = jsRuntime;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var vars = await AuthenticationHttpMessageHandlerVars.GetVarsAsync(_jsRuntime);
            if (!string.IsNullOrWhiteSpace(vars.UtilisateurTokenUid))
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", vars.UtilisateurTokenUid);
            }
            return await base.SendAsync(request, cancellationToken);
        }

        /// <summary>
        /// Renouvelle le jeton par Authentication/RefreshToken quand il reste moins de la moitié du
        /// délai d'inactivité ; rien n'est fait sans jeton ou après l'expiration absolue.
        /// </summary>
        public async Task UpdateUtilisateurWebTokenRefreshIfRequiredAsync(HttpClient httpClient)
        {
            var vars = await AuthenticationHttpMessageHandlerVars.GetVarsAsync(_jsRuntime);
            if (string.IsNullOrWhiteSpace(vars.UtilisateurTokenUid)) return;
            if (vars.UtilisateurTokenAbsolutExpirationDate < DateTime.Now) return;
            if (vars.UtilisateurTokenRefreshExpirationDate.AddMinutes(-vars.UtilisateurTokenRefreshTimeOut / 2.0) > DateTime.Now) return;

            using var httpResponseMessage = await httpClient.PostAsync("Authentication/RefreshToken?utilisateurTokenRefreshUid=" + vars.UtilisateurTokenRefreshUid, null);
            if (!httpResponseMessage.IsSuccessStatusCode) return;

            var authenticationRefreshTokenResponseDto = SerializationTextJsonHelper.Deserialize<AuthenticationRefreshTokenResponseDto>(await httpResponseMessage.Content.ReadAsStringAsync());
            await AuthenticationHttpMessageHandlerVars.SaveVarsAsync(authenticationRefreshTokenResponseDto, _jsRuntime);
        }
    }
}
