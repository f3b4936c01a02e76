using GaldeZa.Models;

namespace GaldeZa.Services
{
    /// <summary>
    /// Paramètres de l'application, lus au démarrage dans la section "Application" de
    /// wwwroot/appsettings.json.
    /// </summary>
    public class AppSettingsService : IAppSettingsService
    {
        public AppSettingsApplication Application { get; set; } = new AppSettingsApplication();
    }
}
