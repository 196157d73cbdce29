/*
 * Maps a real data-group count to a logical count for a module's screen driver type, rounding it
 * up into a fixed bucket. The bucket table for CommonDrive differs from the table for every other
 * driver type.
 */
using Nova.DMLayer.Common;

namespace ScanBoardAccessor
{
    public class DMCustomTransform
    {
        /// <summary>
        /// 自研芯片实际采集数据组数变为逻辑数。
        /// </summary>
        public static int RealDataGroupToLogicalFourthGeneration(int realDataGroup, ModuleScreenDriverType scrDriverType)
        {
            // For CommonDrive, 1 to 8 all give 8. For example, 3 gives 8 and 12 gives 16.
            if (scrDriverType == ModuleScreenDriverType.CommonDrive)
            {
                if (realDataGroup >= 1 && realDataGroup <= 4)
                {
                    return 8;
                }
                else if (realDataGroup >= 5 && realDataGroup <= 8)
                {
                    return 8;
                }
                else if (realDataGroup >= 9 && realDataGroup <= 16)
                {
                    return 16;
                }
                else if (realDataGroup >= 17 && realDataGroup <= 32)
                {
                    return 32;
                }
                else
                {
                    // Every count outside 1 to 32 lands here, including 0, negatives and values
                    // above 64. For example, 100 gives 64.
                    return 64;
                }
            }
            else
            {
                if (realDataGroup >= 1 && realDataGroup <= 16)
                {
                    return 16;
                }
                else if (realDataGroup >= 17 && realDataGroup <= 32)
                {
                    return 32;
                }
                else if (realDataGroup >= 33 && realDataGroup <= 64)
                {
                    return 64;
                }
                else if (realDataGroup >= 65 && realDataGroup <= 128)
                {
                    return 128;
                }

                // For non-CommonDrive types, counts below 1 or above 128 have no bucket and give
                // 0.
                return 0;
            }
        }
    }
}
