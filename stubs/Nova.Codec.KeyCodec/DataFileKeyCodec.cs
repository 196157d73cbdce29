// Stand-in for Nova.Codec.KeyCodec.DataFileKeyCodec, the codec of the program's data files
// (001 AutoUpgrade encrypts and decrypts its SoftFileList.xml with it). Its algorithm is not in the
// tree, so this stand-in does not encrypt: it hands the bytes on unchanged, and what it encrypts
// decrypts back to the same bytes.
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
    }
}
