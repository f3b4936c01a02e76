// https://learn.microsoft.com/fr-fr/dotnet/standard/io/how-to-compress-and-extract-files

using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace GaldeZa.Helpers
{
    public static class StringCompressionHelper
    {
        /// <summary>
        /// Encodes the text as UTF-8, gzips it and returns Base64, so the result is plain text that
        /// Decompress turns back.
        /// </summary>
        public static string Compress(string value)
        {
            using (var uncompressedMemoryStream = new MemoryStream(Encoding.UTF8.GetBytes(value)))
            using (var compressedMemoryStream = new MemoryStream())
            {
                // The GZipStream is disposed before ToArray, which writes its last block; ToArray
                // still works on the MemoryStream after the GZipStream closes it.
                using (var gZipStream = new GZipStream(compressedMemoryStream, CompressionMode.Compress))
                {
                    uncompressedMemoryStream.CopyTo(gZipStream);
                    gZipStream.Flush(); // Added for GZipStream which is not Closed (alternatively, can be closed)
                }

                return Convert.ToBase64String(compressedMemoryStream.ToArray());
            }
        }

        /// <summary>
        /// Input must be Base64 of gzip data; Convert.FromBase64String throws FormatException on
        /// invalid Base64, and the output bytes are read back as UTF-8.
        /// </summary>
        public static string Decompress(string compressedValue)
        {
            using (var compressedMemoryStream = new MemoryStream(Convert.FromBase64String(compressedValue)))
            using (var decompressedMemoryStream = new MemoryStream())
            {
                using (var gZipStream = new GZipStream(compressedMemoryStream, CompressionMode.Decompress))
                {
                    gZipStream.CopyTo(decompressedMemoryStream);
                }

                return Encoding.UTF8.GetString(decompressedMemoryStream.ToArray());
            }
        }
    }
}
