using System.Configuration;

namespace CloudConfigManager.Properties
{
    /// <summary>
    /// The user's settings: the folder firmware was last downloaded to.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LastDownloadPath
        {
            get { return (string)this["LastDownloadPath"]; }
            set { this["LastDownloadPath"] = value; }
        }
    }
}
