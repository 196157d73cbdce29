namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// The properties of a receiving card, as its 512-byte base-parameter block (0x02000000) holds
    /// them: the size of the area it drives, width then height, two bytes each, low byte first, at
    /// 0x02000017.
    /// </summary>
    public class ScanBoardProperty
    {
        private const int SizeOffset = 0x17;

        public int Width { get; set; }

        public int Height { get; set; }

        /// <summary>Takes the properties from a base-parameter block; false (nothing taken) when it is too short.</summary>
        public bool FromArray(byte[] data)
        {
            if (data == null || data.Length < SizeOffset + 4)
            {
                return false;
            }
            Width = data[SizeOffset] | (data[SizeOffset + 1] << 8);
            Height = data[SizeOffset + 2] | (data[SizeOffset + 3] << 8);
            return true;
        }
    }
}
