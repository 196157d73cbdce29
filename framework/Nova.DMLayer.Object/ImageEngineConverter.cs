using System;
using System.Linq;

namespace Nova.DMLayer.Object
{
    /// <summary>
    /// The 22bit+ low-gray setting: the card keeps a key (0 to 6, software space 0x3D1), the
    /// gamma maths and the settings dialog use its value, the fraction of the lowest gray step.
    /// </summary>
    public static class ImageEngineConverter
    {
        private static readonly double[] LowGrayValues = { 0, 0.03125, 0.0625, 0.125, 0.25, 0.5, 1 };

        /// <summary>The value of a key; an unknown key gives the default 0.0625 (key 2).</summary>
        public static double ConvertLowGraySetToValue(int key)
        {
            return key >= 0 && key < LowGrayValues.Length ? LowGrayValues[key] : LowGrayValues[2];
        }

        public static double ConvertLowGraySetKeyToDisplay(int key)
        {
            return ConvertLowGraySetToValue(key);
        }

        /// <summary>The allowed value nearest to the one entered.</summary>
        public static double FixLowGraySetDisplay(double value)
        {
            return LowGrayValues.OrderBy(v => Math.Abs(v - value)).First();
        }

        /// <summary>The key of an allowed value (the nearest one for any other).</summary>
        public static byte ConvertLowGraySetDisplayToKey(double value)
        {
            return (byte)Array.IndexOf(LowGrayValues, FixLowGraySetDisplay(value));
        }
    }
}
