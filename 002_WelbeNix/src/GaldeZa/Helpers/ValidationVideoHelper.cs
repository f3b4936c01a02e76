using System;
using System.Text.RegularExpressions;

namespace GaldeZa.Helpers
{
    using Constants = GaldeZa.Constants.Constants;

    public static class ValidationVideoHelper
    {
        public static bool IsYouTube(string url)
        {
            if (!ValidationWebHelper.IsHttp(url, true))
            {
                return false;
            }
            return Regex.Match(url, @"^((?:https?:)?\/\/)?((?:www|m)\.)?((?:youtube\.com|youtu.be))(\/(?:[\w\-]+\?v=|embed\/|v\/)?)([\w\-]+)(\S+)?$", RegexOptions.None, Constants.RegexTimeout).Success;
        }

        public static bool IsVimeo(string url)
        {
            if (!ValidationWebHelper.IsHttp(url, true))
            {
                return false;
            }
            Uri uri;
            // The host must equal vimeo.com exactly, ignoring case, and the URL must end with a
            // numeric path segment.
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || !uri.Host.Equals("vimeo.com", StringComparison.CurrentCultureIgnoreCase))
            {
                return false;
            }
            return Regex.Match(url, "/[0-9]+$", RegexOptions.None, Constants.RegexTimeout).Success;
        }

        public static bool IsDailymotion(string url)
        {
            if (!ValidationWebHelper.IsHttp(url, true))
            {
                return false;
            }
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || !uri.Host.Equals("www.dailymotion.com", StringComparison.CurrentCultureIgnoreCase))
            {
                return false;
            }
            return Regex.Match(url, "#video=", RegexOptions.None, Constants.RegexTimeout).Success || Regex.Match(url, "/video/", RegexOptions.None, Constants.RegexTimeout).Success;
        }
    }
}
