namespace GaldeZa.Models;

/// <summary>Classe de base de la charge utile d'un jeton au format JWT (JSON Web Token https://jwt.io)</summary>
public class AdfsIdTokenPayload
{
	public string aud { get; set; }
	public string iss { get; set; }
	public int iat { get; set; }
	public int exp { get; set; }
	public int auth_time { get; set; }
	public string sub { get; set; }
	/// <summary>UPN</summary>
	public string upn { get; set; }
	/// <summary>unique user name : DOMAIN\UserName</summary>
	public string unique_name { get; set; }
	public string pwd_url { get; set; }
	public string sid { get; set; }
	/// <summary>EMail</summary>
	public string email { get; set; }
	public string apptype { get; set; }
	public string appid { get; set; }
	public string authmethod { get; set; }
	public string ver { get; set; }
	public string scp { get; set; }
}
