namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// Conversions and checksums shared across the program.
    /// </summary>
    public static class CustomTransform
    {
        /// <summary>
        /// Checksum of count bytes from offset: their 16-bit sum plus extenal (the seed). Gives 0
        /// when the range runs past the array.
        /// </summary>
        public static ushort CaculateCRC(byte[] array, int offset, int count, ushort extenal)
        {
            if ((offset + count) > array.Length)
            {
                return 0;
            }
            ushort crc = extenal;
            for (int i = 0; i < count; i++)
            {
                crc += array[offset + i];
            }
            return crc;
        }
    }
}
