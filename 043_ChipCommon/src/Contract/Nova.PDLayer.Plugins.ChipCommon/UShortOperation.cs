namespace Nova.PDLayer.Plugins.ChipCommon
{
    /// <summary>
    /// Bit fields of a 16-bit value, as UIntOperation.
    /// </summary>
    public static class UShortOperation
    {
        public static ushort GetBitsValue(this ushort value, int startBit, int endBit)
        {
            return (ushort)UIntOperation.GetBitsValue(value, startBit, endBit);
        }
    }
}
