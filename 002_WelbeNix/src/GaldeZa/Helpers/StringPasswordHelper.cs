/*
 * Builds a random string of the requested length from the 62 ASCII letters and digits. Each index
 * is drawn with RandomNumberGenerator.GetInt32, so every character is picked uniformly; a length
 * of 0 gives an empty string.
 */
using System.Security.Cryptography;

namespace GaldeZa.Helpers
{
    /// <summary>
    /// https://www.codeproject.com/Tips/765740/Csharp-Random-Password-Generator
    /// </summary>
    public static class StringPasswordHelper
    {
        public static string GenerateNonce(int length)
        {
            var characters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            var nonce = new char[length];
            for (var i = 0; i < nonce.Length; i++)
            {
                nonce[i] = characters[RandomNumberGenerator.GetInt32(characters.Length)];
            }
            return new string(nonce);
        }
    }
}
