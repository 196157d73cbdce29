using System;

namespace Commom.Helper
{
    /// <summary>
    /// Numbers as the receiving card keeps them: a whole byte and a byte of hundredths.
    /// </summary>
    public static class FloatHelper
    {
        /// <summary>The hundredths of value as a byte (40.55 gives 55).</summary>
        public static byte DecimalToByte(float value)
        {
            return (byte)Math.Round((value - Math.Floor(value)) * 100);
        }
    }
}
