using System.Text;

namespace GaldeZa.Helpers;

public static class Base64Helper
{
	/// <summary>
	/// Encode tous les bytes en base64 "url" : remplace "+" par "-", remplace "/" par "_", supprime les "=" de fin de chaîne
	/// </summary>
	/// <param name="bytes"></param>
	/// <returns></returns>
	public static string ToBase64Url(byte[] bytes)
	{
		return ToUrl(
			ToBase64(
				bytes
			)
		);
	}
	/// <summary>
	/// Encode la valeur donnée en base64 "url" : remplace "+" par "-", remplace "/" par "_", supprime les "=" de fin de chaîne
	/// </summary>
	/// <param name="value"></param>
	/// <returns></returns>
	public static string ToBase64Url(string value)
	{
		return ToUrl(
			ToBase64(
				value
			)
		);
	}
	/// <summary>
	/// Encode une valeur base64 en une chaîne url : remplace "+" par "-", remplace "/" par "_", supprime les "=" de fin de chaîne
	/// </summary>
	/// <param name="base64Value"></param>
	/// <returns></returns>
	public static string ToUrl(string base64Value)
	{
		// Removes padding before swapping characters; "=" appears only at the end, so the order
		// does not change the result.
		return base64Value
			.TrimEnd('=')
			.Replace('+', '-')
			.Replace('/', '_');
	}
	/// <summary>
	/// Décode une valeur à base64 "url" en bytes, selon l'expression régulière suivante = '^([a-zA-Z0-9-_]+)$'
	/// </summary>
	/// <param name="base64UrlValue"></param>
	/// <returns></returns>
	public static byte[] ToBytesFromBase64Url(string base64UrlValue)
	{
		// Pads back to a multiple of four before decoding; for example length 10 has remainder 2,
		// so "==" is appended. Remainder 1 gives "===", which Convert rejects.
		return Convert.FromBase64String(
			(base64UrlValue.Length % 4 == 0 ? base64UrlValue : base64UrlValue + "====".Substring(base64UrlValue.Length % 4))
				.Replace("_", "/")
				.Replace("-", "+")
		);
	}
	/// <summary>
	/// Décode une valeur à base64 "url" en chaîne de caractères natives, selon l'expression régulière suivante = '^([a-zA-Z0-9-_]+)$'
	/// </summary>
	/// <param name="base64UrlValue"></param>
	/// <returns></returns>
	public static string ToStringFromBase64Url(string base64UrlValue)
	{
		// Uses Encoding.Default, UTF-8 on .NET 8, so it must match the encoding used by
		// ToBase64(string).
		return Encoding.Default.GetString(
			ToBytesFromBase64Url(base64UrlValue)
		);
	}
	/// <summary>
	/// Décode une valeur à base64 en chaîne avec : Convert.FromBase64String
	/// </summary>
	/// <param name="base64Value"></param>
	/// <returns></returns>
	public static string ToString(string base64Value)
	{
		return Encoding.Default.GetString(
			ToBytes(base64Value)
		);
	}
	/// <summary>
	/// Décode une valeur à base64 en bytes avec : Convert.FromBase64String
	/// </summary>
	/// <param name="base64Value"></param>
	/// <returns></returns>
	public static byte[] ToBytes(string base64Value)
	{
		return Convert.FromBase64String(base64Value);
	}
	/// <summary>
	/// Encode simplement la chaîne donnée avec l'encodage par défaut
	/// </summary>
	/// <param name="value"></param>
	/// <returns></returns>
	public static string ToBase64(string value)
	{
		// Encoding.Default here pairs with the decoding in ToString and ToStringFromBase64Url.
		return ToBase64(Encoding.Default.GetBytes(value));
	}
	/// <summary>
	/// Encode simplement le tableau de bytes donné avec : Convert.ToBase64String
	/// </summary>
	/// <param name="bytes"></param>
	/// <returns></returns>
	public static string ToBase64(byte[] bytes)
	{
		return Convert.ToBase64String(bytes);
	}
}
