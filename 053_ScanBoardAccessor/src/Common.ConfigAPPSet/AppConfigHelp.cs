using System.Configuration;

namespace Common.ConfigAPPSet
{
    /// <summary>
    /// The host program's appSettings that the receiving-card commands read: whether sent commands
    /// are logged (SaveCommand), how many data bytes a logged command shows (CommandDataLength),
    /// and the receiving card's protocol version (ReceiveCardVer).
    /// </summary>
    public static class AppConfigHelp
    {
        /// <summary>The SaveCommand setting as written ("True"/"False"); null when absent.</summary>
        public static string GetSaveCommand()
        {
            return ConfigurationManager.AppSettings["SaveCommand"];
        }

        /// <summary>The CommandDataLength setting as written; null when absent.</summary>
        public static string GetCommandDataLength()
        {
            return ConfigurationManager.AppSettings["CommandDataLength"];
        }

        /// <summary>The ReceiveCardVer setting; 0 when absent or not a number.</summary>
        public static int GetReceiveCardVer()
        {
            int version;
            return int.TryParse(ConfigurationManager.AppSettings["ReceiveCardVer"], out version) ? version : 0;
        }
    }
}
