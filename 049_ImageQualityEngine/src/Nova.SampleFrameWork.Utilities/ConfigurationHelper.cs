using System.Configuration;

namespace Nova.SampleFrameWork.Utilities
{
    /// <summary>
    /// The program's settings (appSettings of its .config file).
    /// </summary>
    public static class ConfigurationHelper
    {
        /// <summary>The setting's value, or null when it is not set.</summary>
        public static string Get(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }
    }
}
