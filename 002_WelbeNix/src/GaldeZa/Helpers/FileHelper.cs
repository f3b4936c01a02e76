/*
 * Turns arbitrary text into a name that can be used as a file name, and turns a byte count into a
 * short size label with a unit suffix.
 */
using System;
using System.Collections.Generic;

namespace GaldeZa.Helpers
{
    public static class FileHelper
    {
        public static string Format(
            string fileName,
            string replacementCharacter = "_"
        )
        {
            // Each listed character is replaced in turn, so "a:b/c" becomes "a_b_c" with the
            // default; "_x000D_" is matched only as the whole sequence, and a null fileName throws
            // on the first Replace.
            return fileName
                .Replace("/", replacementCharacter)
                .Replace("\\", replacementCharacter)
                .Replace(":", replacementCharacter)
                .Replace("|", replacementCharacter)
                .Replace("*", replacementCharacter)
                .Replace("?", replacementCharacter)
                .Replace("\"", replacementCharacter)
                .Replace("<", replacementCharacter)
                .Replace(">", replacementCharacter)
                .Replace("\r", replacementCharacter)
                .Replace("_x000D_", replacementCharacter)
                .Replace("\n", replacementCharacter)
                .Replace("\0", replacementCharacter)
                .Replace("\t", replacementCharacter)
                .Replace("\v", replacementCharacter);
        }

        public static string FormatSize(int fileSizeInBytes)
        {
            decimal size = Convert.ToDecimal(fileSizeInBytes);
            List<string> suffixes = new List<string> { "O", "Ko", "Mo", "Go", "To" };
            int index = 0;

            // Zero returns early as "0 O" without calling Format; a negative size skips the loop
            // below and keeps the "O" suffix.
            if (size == 0)
            {
                return "0 " + suffixes[0];
            }
            // Divides by 1024 until the value drops below 1024 or the last suffix is reached, so
            // 1536 becomes 1.5 with "Ko"; values past the last unit stay in "To".
            while (size >= 1024 && index < suffixes.Count - 1)
            {
                size /= 1024;
                index++;
            }

            return size.Format(2) + " " + suffixes[index];
        }
    }
}
