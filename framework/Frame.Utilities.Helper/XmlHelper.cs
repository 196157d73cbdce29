using System.IO;
using System.Xml.Serialization;

namespace Frame.Utilities.Helper
{
    public static class XmlHelper
    {
        /// <summary>
        /// Reads the XML file at path into param, as the type param holds. On any failure param
        /// keeps its value and false is returned.
        /// </summary>
        public static bool DeSerializeData<T>(string path, ref T param)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(param.GetType());
                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    param = (T)serializer.Deserialize(stream);
                }
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }
    }
}
