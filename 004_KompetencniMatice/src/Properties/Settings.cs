using System.Configuration;

namespace KompetencniMatice.Properties
{
    /// <summary>
    /// User settings of the module; the dashboard writes the chosen department into idUseku.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int idUseku
        {
            get { return (int)this["idUseku"]; }
            set { this["idUseku"] = value; }
        }
    }
}
