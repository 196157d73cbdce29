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

        /// <summary>Writes data to the file encrypted (here: as it is); false when it cannot.</summary>
        public static bool EncryptDatatoFile(byte[] data, string path)
        {
            byte[] cipher = null;
            if (!EncryptData(data, ref cipher))
                return false;
            try
            {
                System.IO.File.WriteAllBytes(path, cipher);
                return true;
            }
            catch (System.IO.IOException)
            {
                return false;
            }
        }

        /// <summary>Reads and decrypts a file written by EncryptDatatoFile; false when it is missing.</summary>
        public static bool DecryptFiletoData(string path, out byte[] data)
        {
            data = null;
            return System.IO.File.Exists(path) && DecryptData(System.IO.File.ReadAllBytes(path), out data);
        }
    }
}
