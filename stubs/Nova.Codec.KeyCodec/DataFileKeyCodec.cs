// Stand-in for Nova.Codec.KeyCodec.DataFileKeyCodec, the codec of the program's data files
// (001 AutoUpgrade encrypts and decrypts its SoftFileList.xml with it). Its algorithm is not in the
// tree, so this stand-in does not encrypt: it hands the bytes on unchanged, and what it encrypts
// decrypts back to the same bytes. (045 DistributeLoadProgram decrypts its distributor program
// files with DecryptFile.)
using System.IO;

namespace Nova.Codec.KeyCodec
{
    public static class DataFileKeyCodec
    {
        public static bool EncryptData(byte[] data, ref byte[] cipher)
        {
            if (data == null)
                return false;
            cipher = (byte[])data.Clone();
            return true;
        }

        public static bool DecryptData(byte[] cipher, out byte[] data)
        {
            data = (byte[])cipher?.Clone();
            return data != null;
        }

        /// <summary>Decrypts the file at source into a file at target; false when it can't be read or written.</summary>
        public static bool DecryptFile(string source, string target)
        {
            try
            {
                byte[] data;
                if (!DecryptData(File.ReadAllBytes(source), out data))
                    return false;
                File.WriteAllBytes(target, data);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}
