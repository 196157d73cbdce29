using System.IO;
using System.Xml.Serialization;

namespace Nova.SampleFrameWork.Utilities.Helper
{
    /// <summary>
    /// XML files of the program's objects.
    /// </summary>
    public static class XmlHelper
    {
        /// <summary>
        /// Reads an object from an XML file; returns false and leaves the object as it was when the
        /// file is missing or unreadable.
        /// </summary>
        public static bool DeSerializeData<T>(string path, ref T data)
        {
            if (!File.Exists(path))
            {
                return false;
            }
            try
            {
                using (var stream = File.OpenRead(path))
                {
                    data = (T)new XmlSerializer(typeof(T)).Deserialize(stream);
                }
                return true;
            }
            catch (System.InvalidOperationException)
            {
                return false;
            }
        }
    }
}
