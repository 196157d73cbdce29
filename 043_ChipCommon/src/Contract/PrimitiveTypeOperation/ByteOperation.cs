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
    }
}
