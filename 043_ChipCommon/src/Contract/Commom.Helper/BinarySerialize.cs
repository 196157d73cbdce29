using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Commom.Helper
{
    /// <summary>
    /// Reads an object of type T from a binary-serialized file (the gray tables in CommonData).
    /// </summary>
    public class BinarySerialize<T>
    {
        /// <summary>
        /// Fills obj from the file; false, with obj untouched, when the file is missing or does
        /// not hold a T.
        /// </summary>
        public bool DeSerialize(string path, ref T obj)
        {
            if (!File.Exists(path))
                return false;
            try
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    object read = new BinaryFormatter().Deserialize(stream);
                    if (!(read is T))
                        return false;
                    obj = (T)read;
                    return true;
                }
            }
            catch (System.Runtime.Serialization.SerializationException)
            {
                return false;
            }
        }
    }
}
