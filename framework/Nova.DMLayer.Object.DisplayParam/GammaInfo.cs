namespace Nova.DMLayer.Object.DisplayParam
{
    /// <summary>
    /// One colour's gamma: its value and the table computed from it.
    /// </summary>
    public class GammaInfo
    {
        public float Value { get; set; }

        public uint[] GammaTable { get; set; }

        /// <summary>The table as bytes, each entry in byteCount bytes, low byte first.</summary>
        public byte[] TwoToByte(int byteCount)
        {
            if (GammaTable == null)
            {
                return new byte[0];
            }
            byte[] bytes = new byte[GammaTable.Length * byteCount];
            for (int i = 0; i < GammaTable.Length; i++)
            {
                for (int b = 0; b < byteCount; b++)
                {
                    bytes[i * byteCount + b] = (byte)(GammaTable[i] >> (8 * b));
                }
            }
            return bytes;
        }


        /// <summary>The table as bytes, each entry in 4 bytes, low byte first.</summary>
        public byte[] ToByte()
        {
            return TwoToByte(4);
        }
    }
}
