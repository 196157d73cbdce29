/*
 * Deserializes the cloud server settings XML with XmlSerializer, either as CloudServerConfig or as
 * its subclass CloudServerConfigNew. A missing file or bad XML is not caught here and reaches the
 * caller as an exception.
 */
using System.IO;
using System.Xml.Serialization;

namespace SyveTra.GigabitSystem.CloudServerManager
{
    /// <summary>
    /// Reads the cloud server settings files.
    /// </summary>
    public static class CloudServerConfigManager
    {
        public static CloudServerConfig ReadCloudServerConfigInfo(string path)
        {
            return Read<CloudServerConfig>(path);
        }

        public static CloudServerConfigNew ReadCloudServerConfigInfoNew(string path)
        {
            return Read<CloudServerConfigNew>(path);
        }

        private static T Read<T>(string path)
        {
            // The using block closes the file even when deserialization throws.
            using (FileStream stream = File.OpenRead(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }
    }
}
