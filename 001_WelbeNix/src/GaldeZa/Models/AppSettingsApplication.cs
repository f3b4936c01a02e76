/*
 * Holds the application's version, environment code and API URL settings, each starting as an
 * empty string.
 */
namespace GaldeZa.Models
{
    public class AppSettingsApplication
    {
        public string Version { get; set; } = string.Empty;
        public string EnvironmentCode { get; set; } = string.Empty;
        public string ApiUrl { get; set; } = string.Empty;
    }

}
