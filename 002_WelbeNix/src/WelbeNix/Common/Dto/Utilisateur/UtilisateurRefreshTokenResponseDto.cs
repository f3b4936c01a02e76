/*
 * Result of a token refresh: the token id, the refresh id and the refresh timeout as an integer.
 */
using System;

namespace WelbeNix.Common.Dto.Utilisateur
{
    public class UtilisateurRefreshTokenResponseDto
    {
        #region UtilisateurRefreshTokenResponse
        public Guid UtilisateurTokenUid { get; set; } = Guid.Empty;
        public Guid UtilisateurTokenRefreshUid { get; set; } = Guid.Empty;
        public Int32 UtilisateurTokenRefreshTimeOut { get; set; }
        #endregion
    }
}
