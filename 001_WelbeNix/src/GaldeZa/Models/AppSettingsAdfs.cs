/*
 * Holds four string settings (domain, resource, redirect URI, client id), each starting as an
 * empty string rather than null.
 */
namespace GaldeZa.Models
{
    public class AppSettingsAdfs
    {
        public string Domain { get; set; } = string.Empty;
        public string Resource { get; set; } = string.Empty;
        public string RedirectUri { get; set; } = string.Empty;
        public string ClientId { get; set; } = string.Empty;
    }

}
