/*
 * Computes the Gamma reference black-off point for this chip by overriding the base calculator. It
 * combines the base's scan clock counts with register fields read from the receiver card's
 * constant chip register data.
 */
using System;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation;

namespace Chip_DP3366sCBB_Pro.SupportFrequency2_1
{
    class Chip_DP3366SCBB_Caculator : Chip_DP_CaculatorBase
    {
        #region 获取Gamma参考黑灭点
        //Gamma参考黑灭点
        public override uint GetMaxGamma()
        {
            // The two-bit field at bits 1..0 is used as an exponent, so the later factor 2^gclkdiv
            // ranges from 1 to 8.
            int gclkdiv = (int)UIntOperationUtils.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[5].VRed, 1, 0); //GCLK_Div                        
            int maxgamma = 0;
            // When bits 7..6 hold mode 1 or 3, the gamma count comes from the register; any other
            // mode falls back to the per-VS reference count.
            if (UIntOperationUtils.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[10].Red, 7, 6) == 1 ||
                    UIntOperationUtils.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[10].Red, 7, 6) == 3)
            {
                maxgamma = (int)UIntOperationUtils.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[10].VRed, 8, 0);
            }
            else
            {
                maxgamma = _refNumPerVs;
            }
            // For example, with 100 clocks per scan, maxgamma 64 and gclkdiv 2, the result is
            // 100*64*4*2 = 51200.
            double temp = (_gclkNumPerScan * maxgamma * Math.Pow(2, gclkdiv)*2);
            // Values above 65535 are clamped so the result fits in 16 bits.
            return (uint)(temp > 65535 ? 65535 : temp);
        }


        #endregion
    }
}
