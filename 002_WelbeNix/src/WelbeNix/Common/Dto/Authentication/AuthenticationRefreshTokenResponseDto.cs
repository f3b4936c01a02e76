/*
 * Carries a token Guid and a refresh Guid, both starting at Guid.Empty, plus an integer refresh
 * timeout.
 */
namespace WelbeNix.Common.Dto.Authentication;

public class AuthenticationRefreshTokenResponseDto
{
    public Guid UtilisateurTokenUid { get; set; } = Guid.Empty;
    public Guid UtilisateurTokenRefreshUid { get; set; } = Guid.Empty;
    public int UtilisateurTokenRefreshTimeOut { get; set; }
}
