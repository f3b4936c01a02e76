/*
 * Derives YouTube resources from a link: the video ID, an embed address and a thumbnail image
 * address. Every method first checks the link with ValidationVideoHelper.IsYouTube and returns an
 * empty string when that check fails.
 */
using System.Text.RegularExpressions;

namespace GaldeZa.Helpers
{
    using Constants = GaldeZa.Constants.Constants;

    public static class VideoHelper
    {
        public static string GetYouTubeVideoId(string url)
        {
            if (!ValidationVideoHelper.IsYouTube(url))
            {
                return string.Empty;
            }
            // The captured group is the run of 11 letters, digits, underscores or hyphens that
            // follows /v/, watch/, ?v=, &v=, /v= or youtu.be/. A link without such a run returns
            // an empty string.
            Regex regExp = new Regex("(?:.+?)?(?:\\/v\\/|watch\\/|\\?v=|\\&v=|youtu\\.be\\/|\\/v=|^youtu\\.be\\/)([a-zA-Z0-9_-]{11})+", RegexOptions.Compiled, Constants.RegexTimeout);
            Match match = regExp.Match(url);
            if (match.Success)
            {
                return match.Groups[1].Value;
            }
            return string.Empty;
        }

        public static string ToYouTubeIframe(string url)
        {
            if (!ValidationVideoHelper.IsYouTube(url))
            {
                return string.Empty;
            }
            return "https://www.youtube.com/embed/" + VideoHelper.GetYouTubeVideoId(url);
        }

        /// <summary>
        /// Image miniature de la première image de la vidéo pour Youtube 
        /// 1280x720 -> https://img.youtube.com/vi/<insert-youtube-video-id-here />/maxresdefault.jpg
        /// 476x360 -> https://img.youtube.com/vi/<insert-youtube-video-id-here />/hqdefault.jpg
        /// 352x240 -> https://img.youtube.com/vi/<insert-youtube-video-id-here />/0.jpg
        /// </summary>
        public static string ToYoutubeMiniature(string url, string fileName = "0")
        {
            if (!ValidationVideoHelper.IsYouTube(url))
            {
                return string.Empty;
            }
            // fileName picks one of the image variants listed above, "0" by default, and .jpg is
            // appended to it.
            return "https://img.youtube.com/vi/" + VideoHelper.GetYouTubeVideoId(url) + "/" + fileName + ".jpg";
        }
    }
}
