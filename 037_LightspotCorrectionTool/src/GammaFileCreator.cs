using System;
using System.IO;

namespace SyveTra.GigabitSystem.Common.HardwareFiles
{
    /// <summary>
    /// Writes scan-board gamma table files: 256 grey levels, each a 4-byte value (16-bit output),
    /// low byte first (MaxValue.GAMMAVALUE_COUNT bytes).
    /// </summary>
    public static class GammaFileCreator
    {
        /// <summary>Writes the table of the curve gamma (2.2 for 2.2) to fileName; data is the table.</summary>
        public static bool WriteGammaTable(string fileName, float gamma, bool createFolder, out byte[] data)
        {
            data = new byte[(int)MaxValue.GAMMAVALUE_COUNT];
            for (int level = 0; level < 256; level++)
            {
                uint value = (uint)Math.Round(Math.Pow(level / 255.0, gamma) * 0xFFFF);
                BitConverter.GetBytes(value).CopyTo(data, level * 4);
            }
            return WriteGammaTable(fileName, data, createFolder);
        }

        /// <summary>Writes table to fileName (its folder made first when createFolder); false when there is no table.</summary>
        public static bool WriteGammaTable(string fileName, byte[] table, bool createFolder)
        {
            if (table == null)
            {
                return false;
            }
            if (createFolder)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName.Replace('\\', Path.DirectorySeparatorChar))));
            }
            File.WriteAllBytes(fileName, table);
            return true;
        }
    }
}
