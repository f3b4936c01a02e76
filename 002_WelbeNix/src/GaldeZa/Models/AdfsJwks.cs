namespace GaldeZa.Models;

/// <summary>
/// JWKS (JSON Web Key Set : JSON File that represents a JSON Object which contains one array of JWK values/keys)
/// </summary>
public class AdfsJwks
{
	/// <summary>
	/// Element of JWKS (JSON File that represents a JSON Object which contains one array of JWK values/keys)
	/// </summary>
	public class Key
	{
		/// <summary>
		/// Key Type = "RSA"
		/// </summary>
		public string kty { get; set; }
		/// <summary>
		/// How the key was meant to be used ("sig" indicates the public key is used for signature verification)
		/// </summary>
		public string use { get; set; }
		/// <summary>
		/// Algorithm Type
		/// </summary>
		public string alg { get; set; }
		/// <summary>
		/// Key ID
		/// </summary>
		public string kid { get; set; }
		/// <summary>
		/// Certificate Thumbprint (x.509 certificate SHA-1 thumbprint)
		/// </summary>
		public string x5t { get; set; }
		/// <summary>
		/// (modulus) the modulus for the 2048-bit RSA key
		/// </summary>
		public string n { get; set; }
		/// <summary>
		/// (exponent) the exponent for a standard pem
		/// </summary>
		public string e { get; set; }
		/// <summary>
		/// The primary X.509 public key (openSSL) certificate
		/// </summary>
		public string[] x5c { get; set; }
	}

	public List<Key> keys { get; set; }
}
