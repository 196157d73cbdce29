using System;
using System.IO;
using System.Xml.Serialization;

namespace Common.Params
{
    /// <summary>
    /// The program's settings, kept as XML in ConstPathValue.APPLICATION_CONFIG_FILE.
    /// </summary>
    public class ToolConfig
    {
        /// <summary>
        /// The interface language last chosen (a tag such as "en" or "zh-CN"); null when none was chosen.
        /// </summary>
        public string LastLangExtern { get; set; }

        /// <summary>
        /// Reads the settings SaveConfigFile wrote. Returns false, with config null, when the file
        /// cannot be read or holds no settings.
        /// </summary>
        public static bool LoadConfigFile(string path, out ToolConfig config)
        {
            try
            {
                using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read))
                    config = (ToolConfig)new XmlSerializer(typeof(ToolConfig)).Deserialize(stream);
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                config = null;
                return false;
            }
        }

        /// <summary>
        /// Writes the settings to the file, replacing it. Returns false when it cannot be written.
        /// </summary>
        public static bool SaveConfigFile(string path, ToolConfig config)
        {
            try
            {
                using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
                    new XmlSerializer(typeof(ToolConfig)).Serialize(stream, config);
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
        }
    }
}
