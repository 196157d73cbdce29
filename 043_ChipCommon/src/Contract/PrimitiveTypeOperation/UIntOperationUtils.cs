using Nova.PDLayer.Plugins.ChipCommon;

namespace Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation
{
    /// <summary>
    /// The bit-field operations of UIntOperation under the framework's name.
    /// </summary>
    public static class UIntOperationUtils
    {
        /// <summary>
        /// Both methods pass their arguments through unchanged, so bit numbering, range checks and
        /// masking are those of UIntOperation.
        /// </summary>
        public static uint GetBitsValue(this uint value, int startBit, int endBit)
        {
            return UIntOperation.GetBitsValue(value, startBit, endBit);
        }

        public static uint SetBitsValue(this uint value, int startBit, int endBit, uint fieldValue)
        {
            return UIntOperation.SetBitsValue(value, startBit, endBit, fieldValue);
        }
    }
}
