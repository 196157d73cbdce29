using ChipCommon.Model;

namespace ChipCommon.Helper
{
    /// <summary>
    /// Turns parameter bytes read back from a receiving card into the program's objects.
    /// </summary>
    public static class ReadScanBoardParamHelper
    {
        /// <summary>
        /// Sets a register from its 8 bytes as the card keeps them: R, G, B and V, 16 bits each, low
        /// byte first.
        /// </summary>
        public static void BytesToRegister(byte[] bytes, Register register)
        {
            register.R = (uint)(bytes[0] | bytes[1] << 8);
            register.G = (uint)(bytes[2] | bytes[3] << 8);
            register.B = (uint)(bytes[4] | bytes[5] << 8);
            register.V = (uint)(bytes[6] | bytes[7] << 8);
        }
    }
}
