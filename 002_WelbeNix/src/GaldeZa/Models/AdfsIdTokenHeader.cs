namespace GaldeZa.Models;

/// <summary>Classe de base de l'entête d'un jeton au format JWT (JSON Web Token https://jwt.io)</summary>
public class AdfsIdTokenHeader
{
	/// <summary>Type = "JWT"</summary>
	public string typ { get; set; }
	/// <summary>
	/// ALGorithm :
	/// RS256 (RSA Signature with SHA-256)
	/// </summary>
	public string alg { get; set; }
	/// <summary>Certificat Thumbprint (x.509 cert SHA-1)</summary>
	public string x5t { get; set; }
	/// <summary>Key ID</summary>
	public string kid { get; set; }
}
