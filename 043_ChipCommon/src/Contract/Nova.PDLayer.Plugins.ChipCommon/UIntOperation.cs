namespace Nova.PDLayer.Plugins.ChipCommon
{
    /// <summary>
    /// Bit fields of a register value. A field runs from startBit (its high bit) down to endBit
    /// (its low bit), both included: bits 9..0 are (9, 0).
    /// </summary>
    public static class UIntOperation
    {
        public static uint GetBitsValue(this uint value, int startBit, int endBit)
        {
            return (value >> endBit) & Mask(startBit, endBit);
        }

        /// <summary>
        /// The value with the field replaced by the low bits of fieldValue.
        /// </summary>
        public static uint SetBitsValue(this uint value, int startBit, int endBit, uint fieldValue)
        {
            uint mask = Mask(startBit, endBit);
            return (value & ~(mask << endBit)) | ((fieldValue & mask) << endBit);
        }

        private static uint Mask(int startBit, int endBit)
        {
            int width = startBit - endBit + 1;
            return width >= 32 ? uint.MaxValue : (1u << width) - 1;
        }
    }
}
