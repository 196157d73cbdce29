using System;
using System.Configuration;
using System.Net;
using System.Text;
using SyveTra.GigabitSystem.Log;

namespace SyveTra.GigabitSystem.CloudServerManager
{
    /// <summary>
    /// Client of the cloud server (firmware library). Its address is the setting CloudServerAddress
    /// of the host program's config (appSettings); node names the cloud server node asked.
    /// </summary>
    public class BackupRestoreHttpClient
    {
        public const string UpgradeFilePath = "/firmware/receivingcard/search";

        /// <summary>
        /// Posts the query (JSON) for receiving-card firmware and gives the server's JSON answer;
        /// empty when the server is not set or does not answer.
        /// </summary>
        public string GetUpgradeFile(string node, string jsonParam)
        {
            string address = ConfigurationManager.AppSettings["CloudServerAddress"];
            if (string.IsNullOrEmpty(address))
            {
                SystemLogCtrl.Error("BackupRestoreHttpClient >> GetUpgradeFile >> CloudServerAddress 未配置");
                return string.Empty;
            }
            try
            {
                using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    return client.UploadString(address.TrimEnd('/') + UpgradeFilePath + "?node=" + Uri.EscapeDataString(node ?? string.Empty), jsonParam);
                }
            }
            catch (WebException e)
            {
                SystemLogCtrl.Error("BackupRestoreHttpClient >> GetUpgradeFile >> " + e.Message);
                return string.Empty;
            }
        }
    }
}
