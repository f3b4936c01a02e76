/*
 * Provides quick string checks for links and addresses: an e-mail test backed by
 * System.Net.Mail.MailAddress, and prefix tests for http, ftp, mailto and javascript schemes. Null
 * or blank input gives false in every method, and every prefix comparison ignores case.
 */
using System;

namespace GaldeZa.Helpers
{
    using Constants = GaldeZa.Constants.Constants;

    public static class ValidationWebHelper
    {
        public static bool IsValidMail(string value)
        {
            // Values without an @ or a dot, or with a space, are rejected before MailAddress
            // parses them.
            if (String.IsNullOrEmpty(value) || !value.Contains('@') || !value.Contains('.') || value.Contains(' '))
            {
                return false;
            }
            try
            {
                var address = new System.Net.Mail.MailAddress(value);
                // The parsed Address must equal the input, so forms that MailAddress accepts but
                // rewrites, such as an address wrapped in angle brackets, are refused. A parse
                // exception is swallowed and ends in false.
                return address.Address == value;
            }
            catch { }
            return false;
        }

        public static bool IsHttp(string value, bool isExternal)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }
            if (isExternal)
            {
                // commence par 'http://'
                if (value.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                // commence par 'https://'
                if (value.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }

                return false;
            }
            // les url locales sont formattées dans 'LinkHelper'
            return true;
        }

        public static bool IsFtp(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }
            if (value.StartsWith("ftp://", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            if (value.StartsWith("ftps://", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            if (value.StartsWith("sftp://", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return false;
        }

        public static bool IsMailTo(string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return false;
            }
            return value.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsJs(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }
            return value.StartsWith("javascript:", StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsLocalUrl(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                return false;
            }
            return url.Contains("//").Reverse();
        }
    }
}
