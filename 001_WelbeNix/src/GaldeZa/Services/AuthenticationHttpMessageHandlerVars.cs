using GaldeZa.Helpers;
using Microsoft.JSInterop;
using WelbeNix.Common.Dto.Authentication;

namespace GaldeZa.Services
{
    /// <summary>
    /// Variables du jeton de l'utilisateur connecté, gardées dans le local storage du navigateur
    /// sous une seule clé (la déconnexion vide le local storage, donc aussi ces variables).
    /// Les dates d'expiration sont calculées en heure locale au moment de l'enregistrement.
    /// </summary>
    public class AuthenticationHttpMessageHandlerVars
    {
        private const string LocalStorageKey = "AuthenticationHttpMessageHandlerVars";

        public string UtilisateurTokenUid { get; set; } = string.Empty;
        public string UtilisateurTokenRefreshUid { get; set; } = string.Empty;
        public int UtilisateurTokenRefreshTimeOut { get; set; }
        public DateTime UtilisateurTokenRefreshExpirationDate { get; set; }
        public DateTime UtilisateurTokenAbsolutExpirationDate { get; set; }

        /// <summary>
        /// Enregistre les jetons reçus à la connexion ; les time-outs sont en minutes.
        /// </summary>
        public static async Task SaveVarsAsync(AuthenticationTokenDto authenticationTokenDto, IJSRuntime jsRuntime)
        {
            await SaveAsync(new AuthenticationHttpMessageHandlerVars
            {
                UtilisateurTokenUid = authenticationTokenDto.UtilisateurWebTokenUid.ToString(),
                UtilisateurTokenRefreshUid = authenticationTokenDto.UtilisateurWebTokenRefreshUid.ToString(),
                UtilisateurTokenRefreshTimeOut = authenticationTokenDto.UtilisateurWebTokenRefreshTimeOut,
                UtilisateurTokenRefreshExpirationDate = DateTime.Now.AddMinutes(authenticationTokenDto.UtilisateurWebTokenRefreshTimeOut),
                UtilisateurTokenAbsolutExpirationDate = DateTime.Now.AddMinutes(authenticationTokenDto.UtilisateurWebTokenAbsolutTimeOut),
            }, jsRuntime);
        }

        /// <summary>
        /// Remplace les jetons après un renouvellement ; l'expiration absolue ne change pas.
        /// </summary>
        public static async Task SaveVarsAsync(AuthenticationRefreshTokenResponseDto authenticationRefreshTokenResponseDto, IJSRuntime jsRuntime)
        {
            var vars = await GetVarsAsync(jsRuntime);
            vars.UtilisateurTokenUid = authenticationRefreshTokenResponseDto.UtilisateurTokenUid.ToString();
            vars.UtilisateurTokenRefreshUid = authenticationRefreshTokenResponseDto.UtilisateurTokenRefreshUid.ToString();
            vars.UtilisateurTokenRefreshTimeOut = authenticationRefreshTokenResponseDto.UtilisateurTokenRefreshTimeOut;
            vars.UtilisateurTokenRefreshExpirationDate = DateTime.Now.AddMinutes(authenticationRefreshTokenResponseDto.UtilisateurTokenRefreshTimeOut);
            await SaveAsync(vars, jsRuntime);
        }

        /// <summary>
        /// Sans variable enregistrée, retourne une instance vide (UtilisateurTokenUid vide).
        /// </summary>
        public static async Task<AuthenticationHttpMessageHandlerVars> GetVarsAsync(IJSRuntime jsRuntime)
        {
            var value = await jsRuntime.InvokeAsync<string?>("localStorage.getItem", LocalStorageKey);
            if (string.IsNullOrWhiteSpace(value)) return new AuthenticationHttpMessageHandlerVars();
            return SerializationTextJsonHelper.Deserialize<AuthenticationHttpMessageHandlerVars>(value) ?? new AuthenticationHttpMessageHandlerVars();
        }

        public static async Task ClearAsync(IJSRuntime jsRuntime)
        {
            await jsRuntime.InvokeVoidAsync("localStorage.removeItem", LocalStorageKey);
        }

        private static async Task SaveAsync(AuthenticationHttpMessageHandlerVars vars, IJSRuntime jsRuntime)
        {
            await jsRuntime.InvokeVoidAsync("localStorage.setItem", LocalStorageKey, SerializationTextJsonHelper.Serialize(vars));
        }
    }
}
