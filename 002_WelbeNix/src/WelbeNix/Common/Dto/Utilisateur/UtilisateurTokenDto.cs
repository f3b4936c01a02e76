/*
 * Issued token data: the token id, the session it belongs to, the refresh id, and the refresh and
 * absolute timeouts. The session starts null until assigned.
 */
using System;

namespace WelbeNix.Common.Dto.Utilisateur
{
    public class UtilisateurTokenDto
    {
        #region UtilisateurToken
        public Guid UtilisateurTokenUid { get; set; } = Guid.Empty;        
        public UtilisateurSessionDto UtilisateurSessionDto { get; set; } = default!;
        public Guid UtilisateurTokenRefreshUid { get; set; } = Guid.Empty;
        public Int32 UtilisateurTokenRefreshTimeOut { get; set; }
        public Int32 UtilisateurTokenAbsolutTimeOut { get; set; }        
        #endregion
    }
}
