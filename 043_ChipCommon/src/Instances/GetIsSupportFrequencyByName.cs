/*
 * Decides support for the frequency-follow algorithm from the chip name alone, without a dialog.
 * The exact, case-sensitive names listed in the switch give false.
 */
using ChipCommon.Interfaces;

namespace ChipCommon.Instances
{
    /// <summary>
    /// 不用弹出框，实现获取是否支持跟频算法
    /// </summary>
    public class GetIsSupportFrequencyByName : IGetIsSupportFrequency
    {
        public bool GetIsSupportFrequency(string chipName)
        {
            // Starting at true means any unlisted name, a new chip name, or null (which matches no
            // case) is treated as supported; adding a case is how a chip is switched off.
            bool isSupportFrequency = true;

            //其实不想这么写，但是考虑不了不同芯片中float的差异性，故直接用这种方式。时间紧迫，这样也不错
            switch(chipName)
            {
                case "Chip_MBI5759":
                case "Chip_MBI5754":
                case "Chip_MBI5354":
                case "Chip_SM16389":
                case "Chip_SCL8081":
                case "Chip_SCL8081B":
                case "Chip_ICN2053":
                case "Chip_SM16259":
                case "Chip_XM11202G":
                case "Chip_XM10480G":
                case "Chip_MBI5051B":
                case "Chip_MBI5251":
                case "Chip_DP3264":
                case "Chip_NT27002S":
                case "Chip_MBI5153":
                case "Chip_TBS3268":
                    isSupportFrequency = false;
                    break;
            }
            return isSupportFrequency;
        }
    }
}
