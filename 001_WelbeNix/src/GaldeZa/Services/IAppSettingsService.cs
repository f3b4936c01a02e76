/*
 * Exposes the current AppSettingsApplication as a read-write property, so any holder of the
 * service can replace the settings object as well as read it.
 */
using GaldeZa.Models;

namespace GaldeZa.Services
{
    public interface IAppSettingsService
    {
        //////////////////////////////////////////////////////////////////////
        // PROPERTIES
        //////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Current Application App Settings.
        /// </summary>
        AppSettingsApplication Application { get; set; }
    }
}
