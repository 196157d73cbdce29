namespace Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation
{
    /// <summary>
    /// The bit-field operations of a byte under the framework's name (as
    /// Nova.PDLayer.Plugins.ChipCommon.ByteOperation).
    /// </summary>
    public static class ByteOperation
    {
        public static byte GetBitsValue(this byte value, int startBit, int endBit)
        {
            return Nova.PDLayer.Plugins.ChipCommon.ByteOperation.GetBitsValue(value, startBit, endBit);
        }

        /// <summary>The byte with bits startBit (high) down to endBit replaced by the low bits of fieldValue.</summary>
        public static byte SetBitsValue(byte value, byte startBit, byte endBit, byte fieldValue)
        {
            return (byte)Nova.PDLayer.Plugins.ChipCommon.UIntOperation.SetBitsValue(value, startBit, endBit, fieldValue);
        }
    }
}
