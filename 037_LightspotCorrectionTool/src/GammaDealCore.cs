using System;
using SyveTra.GigabitSystem.Common;

namespace GammaCoreProcess
{
    /// <summary>Gamma tables of scan boards that take 18-bit tables.</summary>
    public static class GammaDealCore
    {
        /// <summary>
        /// For a scan board with 18-bit gamma V2, its red table (property.RedGammaTable and data)
        /// for the curve gamma / 10 with 18-bit output values; false, and nothing made, for other boards.
        /// </summary>
        public static bool ChangeGammaTo1(byte gamma, out byte[] data, ref ScanBoardProperty property)
        {
            data = null;
            if (!property.IsSupport18BitGammaV2)
            {
                return false;
            }
            data = new byte[(int)MaxValue.GAMMAVALUE_COUNT];
            for (int level = 0; level < 256; level++)
            {
                uint value = (uint)Math.Round(Math.Pow(level / 255.0, gamma / 10.0) * 0x3FFFF);
                BitConverter.GetBytes(value).CopyTo(data, level * 4);
            }
            property.RedGammaTable = data;
            return true;
        }
    }
}
