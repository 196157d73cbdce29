using Nova.PDLayer.Plugins.ChipCommon;

namespace Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation
{
    /// <summary>
    /// Bit fields of a byte under the framework's name, as UIntOperation: a field runs from its
    /// high bit down to its low bit.
    /// </summary>
    public static class ByteOperation
    {
        public static byte GetBitsValue(byte value, int highBit, int lowBit)
        {
            return (byte)UIntOperation.GetBitsValue(value, highBit, lowBit);
        }

        public static byte SetBitsValue(byte value, byte highBit, byte lowBit, byte fieldValue)
        {
            return (byte)UIntOperation.SetBitsValue(value, highBit, lowBit, fieldValue);
        }
    }
}
