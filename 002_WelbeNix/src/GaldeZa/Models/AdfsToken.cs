/*
 * Holds a token response whose property names follow the OAuth 2.0 and OpenID Connect fields; per
 * that standard, expires_in counts seconds.
 */
namespace GaldeZa.Models;

public class AdfsToken
{
	public string id_token { get; set; }
	public string access_token { get; set; }
	public string refresh_token { get; set; }
	public int expires_in { get; set; }
	public string token_type { get; set; }
	public string resource { get; set; }
	public int refresh_token_expires_in { get; set; }
	public string scope { get; set; }
}
