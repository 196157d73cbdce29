/*
 * Translates between the chip names that hardware reports and the shared logical names used by
 * common logic. ChipRealNameToLogicalName looks the name up in a fixed table.
 * GetLogicalSameChipName maps a few logical names back to one real name through separate checks,
 * so the two are not full inverses of each other.
 */
using System.Collections.Generic;

namespace ChipCommon.Helper
{
    /// <summary>
    /// 芯片名帮助类
    /// </summary>
    public class ChipNameHelper
    {
        //实际芯片名和逻辑芯片名的映射，例如实际芯片名为Chip_ICND2055为了抽象出来公共的名称
        //方便实现上层逻辑共享使用的逻辑芯片为Chip_ICN2165
        //另外Dr的文件夹就是Chip_ICND2055命名法，故在CB中暂时不转换为Chip_ICN2165(以后转换成本)
        private static Dictionary<string, string> _chipNameDict = new Dictionary<string, string>()
        {
            {"Chip_ICN2065","Chip_ICND2055"},
            {"Chip_FM6565","Chip_ICND2055"},
            {"Chip_ICND2055S","Chip_ICND2165_ND"},
            {"Chip_ICND2165","Chip_ICND2165_ND"},
            {"Chip_ICND1069","Chip_ICND1069_ND"},
            {"Chip_ICND1063","Chip_ICND2263"},
            {"Chip_Zeus999A","Chip_CFD977B"},
            {"Chip_Zeus666A","Chip_CFD535A"},
            {"Chip_FM6864","Chip_MBI5264"},
            {"Chip_ICND2153","Chip_ICN2053" },
            {"Chip_SM16380SW","Chip_SM16380SH" }
        };

        /// <summary>
        /// 芯片真实名称转换芯片逻辑名称
        /// </summary>
        /// <param name="chipType"></param>
        /// <returns></returns>
        public static string ChipRealNameToLogicalName(string chipType)
        {
            string logicalName;
            // The lookup is exact and case-sensitive, e.g. "Chip_FM6565" gives "Chip_ICND2055"; an
            // unlisted name comes back unchanged, and a null name makes the Dictionary throw
            // ArgumentNullException.
            if (_chipNameDict.TryGetValue(chipType,out logicalName))
            {
                return logicalName;
            }
            else
            {
                return chipType;
            }
        }

        /// <summary>
        /// 通过扫描板信息，得到库中对应逻辑芯片名称
        /// </summary>
        /// <param name="chipType"></param>
        /// <returns></returns>
        public static string GetLogicalSameChipName(string chipType)
        {
            // Starting from the input means any name not matched below, including the "_ND" names
            // the table produces, passes through unchanged.
            string logicalChipName = chipType;
            #region 这里为了使逻辑与C8相同

            // Two real names map to Chip_ICND2055 in the table, but only one is chosen here, so
            // converting real to logical and back can yield a different real name than the
            // starting one.
            if (chipType == "Chip_ICND2055")
            {
                logicalChipName = "Chip_ICN2065";
            }

            if (chipType == "Chip_ICND2165")
            {
                logicalChipName = "Chip_ICND2055S";
            }

            if (chipType == "Chip_ICND2263")
            {
                logicalChipName = "Chip_ICND1063";
            }

            // These two return at once, while the earlier cases assign and fall through; the
            // result is the same because chipType can equal only one literal.
            if (chipType == "Chip_CFD977B")
            {
                return "Chip_Zeus999A";
            }

            if (chipType == "Chip_CFD535A")
            {
                return "Chip_Zeus666A";
            }
            #endregion

            return logicalChipName;
        }

    }
}
