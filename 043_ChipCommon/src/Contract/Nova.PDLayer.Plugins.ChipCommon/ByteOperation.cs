namespace Nova.PDLayer.Plugins.ChipCommon
{
    /// <summary>
    /// Bit fields of a byte, as UIntOperation.
    /// </summary>
    public static class ByteOperation
    {
        public static byte GetBitsValue(this byte value, int startBit, int endBit)
        {
            return (byte)UIntOperation.GetBitsValue(value, startBit, endBit);
        }
    }
}
