using System;
using System.IO;
using System.Xml.Serialization;

namespace LCTServerProvider
{
    /// <summary>
    /// The service's detection settings, kept in Config\SysConfig.xml in the program folder.
    /// </summary>
    public class SysConfig
    {
        public static string FilePath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "SysConfig.xml"); }
        }

        /// <summary>Detect the controllers again every Detect_second seconds.</summary>
        public bool IsAutoDetectController { get; set; } = true;

        public int Detect_second { get; set; } = 10;

        public bool IsEnableVirtualSender { get; set; }

        /// <summary>Disable cascade communication between the network ports.</summary>
        public bool IsEnableNetPortNotCascadedComm { get; set; }

        /// <summary>No sending card is in use, so automatic detection can't be switched.</summary>
        public bool IsExistNoSendCard { get; set; }

        /// <summary>The saved settings; the defaults when none are saved yet.</summary>
        public static SysConfig Load()
        {
            if (!File.Exists(FilePath))
            {
                return new SysConfig();
            }
            using (var stream = File.OpenRead(FilePath))
            {
                return (SysConfig)new XmlSerializer(typeof(SysConfig)).Deserialize(stream);
            }
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            using (var stream = File.Create(FilePath))
            {
                new XmlSerializer(typeof(SysConfig)).Serialize(stream, this);
            }
        }
    }
}
