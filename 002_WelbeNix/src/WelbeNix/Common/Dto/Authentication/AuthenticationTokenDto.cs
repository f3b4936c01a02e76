/*
 * Bundles a web token Guid, a refresh Guid, two integer timeouts and an optional
 * UtilisateurSessionDto. The session stays null until assigned, so readers must check it first.
 */
using WelbeNix.Common.Dto.Utilisateur;

namespace WelbeNix.Common.Dto.Authentication;

public class AuthenticationTokenDto
{
    public Guid UtilisateurWebTokenUid { get; set; } = Guid.Empty;
    public Guid UtilisateurWebTokenRefreshUid { get; set; } = Guid.Empty;
    public UtilisateurSessionDto? UtilisateurSessionDto { get; set; }
    public int UtilisateurWebTokenRefreshTimeOut { get; set; }
    public int UtilisateurWebTokenAbsolutTimeOut { get; set; }
}
