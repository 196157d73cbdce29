using System.IO;
using System.Xml.Serialization;

namespace Commom.Helper
{
    public static class XmlHelper
    {
        /// <summary>
        /// The XML file at path read as T; default(T) when it is missing or is not T.
        /// </summary>
        public static T ReadFromFile<T>(string path)
        {
            try
            {
                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
                }
            }
            catch (IOException)
            {
                return default(T);
            }
            catch (System.InvalidOperationException)
            {
                return default(T);
            }
        }

        /// <summary>
        /// Reads the XML file at path into data; data is left as it was when the file is missing.
        /// A file that is not T throws.
        /// </summary>
        public static void DeSerializeData<T>(string path, ref T data)
        {
            if (!File.Exists(path))
                return;
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                data = (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }
    }
}
