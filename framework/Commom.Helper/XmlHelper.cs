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
    }
}
