/*
 * Static calculations for receiver-card chip setup: shift-unit counts taken from the cabinet's
 * first module, a gray depth picked from the card's maximum gamma, a zero-safe division, a Gclk
 * scaling, and a brute-force search for PLL multiplier and divider values. The methods share no
 * state apart from the constants at the end of the class. GetPMNEnum writes its best candidate
 * into the SampleConfig it is given. It returns 0 on success and 1 on failure, and it logs on
 * every path. GclkZoom and GetPMNEnum both read a ParaConfig: the search walks its Dclk unit-cycle
 * range, while the scaling uses its field frequency, target Gclk and brightness-efficiency values.
 */
using ChipCommon.Model;
using Common.Log;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object.CabinetConstruction;
using Nova.DMLayer.Object.ChipManager;
using Nova.DMLayer.Object.ScanBoard;
using System;
using System.Linq;

namespace ChipCommon.Helper
{
    public static class ChipCaculatorHelper
    {
        #region 获取Shift移位单元数
        /// <summary>
        /// 获取Shift移位单元数
        /// </summary>
        /// <param name="scanBdProperty"></param>
        /// <returns></returns>
        public static int GetShiftUnitCount(ReceiverCard scanBdProperty)
        {
            if (scanBdProperty == null)
            {
                // A null card gives 0 instead of throwing; otherwise ModuleInfos[0] below requires
                // at least one module.
                return 0;
            }
            //移位单元数:同组扫描点总数×扫描组数=扫描组数×同组扫描点总数
            int investorCount = scanBdProperty.ConstData.CabinetConstructionInfo.GetMaxSumOfScanPointInGroup();
            //彩分的移位单元数:扫描组数×彩分的个数
            if (scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScreenDriverType == ModuleScreenDriverType.ICN286SerialDriver)
            {
                int serialColorNum = scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos[0].SerialColorNum;
                // Example: a largest group of 32 scan points with SerialColorNum 3 gives 96; for
                // any other driver type the count stays 32.
                investorCount = serialColorNum * investorCount;
            }
            return investorCount;
        }

        /// <summary>
        /// 获取旭明芯片Shift移位单元数
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <returns></returns>
        public static uint GetXMChipShiftUnitCount(ReceiverCard receiverCard)
        {
            if (receiverCard == null)
            {
                return 0;
            }
            // The null-conditional and ElementAtOrDefault turn a null or empty module list into
            // null, which the next check returns as 0.
            ModuleInfo moduleInfo = receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos?.ElementAtOrDefault(0);
            // With a module present, the result is TotalPointInTable times SerialColorNum cast to
            // uint, e.g. 64 × 3 = 192.
            if (moduleInfo == null)
            {
                return 0;
            }

            //目前测试一个芯片的点数
            return (uint)(moduleInfo.TotalPointInTable * moduleInfo.SerialColorNum);
        }
        #endregion

        #region 获取灰度深度
        /// <summary>
        /// 获取灰度深度
        /// </summary>
        /// <param name="scanBdProperty"></param>
        /// <param name="minGrayDepth"></param>
        /// <param name="maxGrayDepth"></param>
        /// <returns></returns>
        public static byte GetGrayDepth(ReceiverCard scanBdProperty, byte minGrayDepth = 11, byte maxGrayDepth = 16)
        {
            if (scanBdProperty == null)
            {
                // This early 0 skips the clamp at the end, so 0 can be returned even though
                // minGrayDepth defaults to 11.
                return 0;
            }
            // Each power-of-two band of MaxGamma maps to its bit count, e.g. 5000 lies in [4096,
            // 8192) and gives 13; anything from 32768 upward, including values above 65536, gives
            // 16.
            uint maxGamma = scanBdProperty.ConstData.CapabilityParam.MaxGamma;
            byte grayDepth;
            if (maxGamma < 2048)
            {
                grayDepth = 11;
            }
            else if (maxGamma >= 2048 && maxGamma < 4096)
            {
                grayDepth = 12;
            }
            else if (maxGamma >= 4096 && maxGamma < 8192)
            {
                grayDepth = 13;
            }
            else if (maxGamma >= 8192 && maxGamma < 16384)
            {
                grayDepth = 14;
            }
            else if (maxGamma >= 16384 && maxGamma < 32768)
            {
                grayDepth = 15;
            }
            else if (maxGamma >= 32768 && maxGamma <= 65536)
            {
                grayDepth = 16;
            }
            else
            {
                grayDepth = 16;
            }
            // The result is clamped to [minGrayDepth, maxGrayDepth], so with the defaults 11 and
            // 16 nothing changes, but minGrayDepth 14 lifts 13 to 14; when min exceeds max, e.g.
            // 16 and 12, Max gives 16 and Min then gives 12.
            grayDepth = Math.Min(Math.Max(minGrayDepth, grayDepth), maxGrayDepth);// 范围选择
            return grayDepth;
        }
        #endregion

        #region 除法
        //此方法来自C8的引擎,目前C1也在使用
        /// <summary>
        /// 除法(防止为分母为0)
        /// </summary>
        /// <param name="numerator"></param>
        /// <param name="denominator"></param>
        /// <returns></returns>
        public static double Divide(int numerator, int denominator)
        {
            if (denominator == 0)
            {
                // A zero denominator yields 0 instead of infinity or NaN, so callers cannot tell
                // it apart from a real zero quotient.
                return 0;
            }
            // The cast forces floating-point division, so 7 / 2 gives 3.5, not 3.
            return numerator / (double)denominator;
        }
        #endregion
     
        #region Gclk计算
        /// <summary>
        /// Gclk计算
        /// </summary>
        /// <param name="paraConfig"></param>
        /// <param name="vsFreqIdeal"></param>
        /// <returns></returns>
        public static float GclkZoom(ParaConfig paraConfig, float vsFreqIdeal)
        {
            // The target Gclk is scaled by the ratio of ideal to configured field frequency:
            // vsFreqIdeal 60, VsFreq 50 and TargetGclk 10 give 60 / 50 × 10 = 12.
            float tempGclk = vsFreqIdeal / paraConfig.VsFreq * paraConfig.TargetGclk;
            if (paraConfig.BrightEffictSyncEn)
            {
                // When sync is enabled the value is further scaled by BrightEffMin /
                // BrightEfficiency, e.g. 12 × 0.8 / 1.0 = 9.6.
                tempGclk = tempGclk * paraConfig.BrightEffMin / paraConfig.BrightEfficiency;
            }

            return tempGclk;
        }
        #endregion

        #region PMNEnum
        /// <summary>
        /// PMNEnum
        /// </summary>
        /// <param name="paraConfig"></param>
        /// <param name="pmnConfig"></param>
        /// <param name="sample"></param>
        /// <returns></returns>
        public static int GetPMNEnum(ParaConfig paraConfig, ChipPMNConfig pmnConfig, ref SampleConfig sample)
        {
            // DclkUnitCycleMin must be positive because 125 is divided by it, and it must not
            // exceed DclkUnitCycleMax, or the loop would be empty.
            if (paraConfig == null || pmnConfig == null || sample == null
                || paraConfig.DclkUnitCycleMin <= 0
                || paraConfig.DclkUnitCycleMin > paraConfig.DclkUnitCycleMax) 
            {
                LogHelper.WriteLog(new MsgInfo()
                {                           
                    Caption = _caption,
                    Content = "遍历PMN时候的入参异常",
                    ErrLevel = ErrLevel.Error
                });

                return 1;
            }


            float vPre, vPost, tGclk;
            // leastError starts at 99.99, so only candidates less than 99.99 % above the ideal can
            // be recorded; if none qualifies, sample keeps the values it came in with.
            float leastError = ADMIN_ERROR;
            float error;
            //1.遍历固定Dclk
            for (int dclkUnitCycle = paraConfig.DclkUnitCycleMin; dclkUnitCycle <= paraConfig.DclkUnitCycleMax; ++dclkUnitCycle)
            {
                // The search runs over Dclk unit cycle (ascending), then N2, M2, N1 and M1 in
                // table order, and this order decides which candidate wins when the loop exits
                // early.
                foreach (byte n2 in pmnConfig.N2EnumTable)
                {
                    foreach (byte m2 in pmnConfig.M2EnumTable)
                    {
                        foreach (byte n1 in pmnConfig.N1EnumTable)
                        {
                            //1.遍历M1,N1,M2,N2
                            vPre = (125f / dclkUnitCycle) / (float)n1;
                            foreach (byte m1 in pmnConfig.M1EnumTable)
                            {
                                //得到PLL输出
                                vPost = vPre * m1;
                                // Both PLL stages must stay in range: the pre-divider output is
                                // 125 / dclkUnitCycle / n1 and the post-multiplier output is that
                                // value × m1.
                                if (vPre < pmnConfig.Pmn_Pre_Min
                                    || vPre > pmnConfig.Pmn_Pre_Max)
                                    continue;
                                if (vPost < pmnConfig.Pmn_Post_Min
                                    || vPost > pmnConfig.Pmn_Post_Max)
                                    continue;
                                //计算gclk
                                tGclk = (125f / dclkUnitCycle) * m1 * m2 / n1 / n2;
                                //2.计算误差
                                error = (tGclk - sample.IdealGclk) / sample.IdealGclk * PERCENTAGE;
                                // Gclk is 125 / dclkUnitCycle × m1 × m2 / n1 / n2, e.g. 5, 4, 2,
                                // 1, 1 give 200; with IdealGclk 190 the error is (200 − 190) / 190
                                // × 100 ≈ 5.26 %, and a negative error is skipped, so the chosen
                                // Gclk is never below the ideal.
                                if (error < 0)
                                    continue;
                                // The strict less-than keeps the earlier candidate when two have
                                // the same error.
                                if (error < leastError)
                                {
                                    //记录本次参数
                                    leastError = error;
                                    sample.M1 = m1;
                                    sample.N1 = n1;
                                    sample.M2 = m2;
                                    sample.N2 = n2;
                                    sample.DclkUnitcycle = dclkUnitCycle;
                                    if (dclkUnitCycle > 0)
                                    {
                                        sample.Dclk = 125f / dclkUnitCycle;
                                    }
                                    
                                    sample.Gclk = tGclk;
                                    sample.ErrorLevel = error;
                                    // The first recorded candidate under GclkErrorLevel ends the
                                    // search with 0, so the result is the first acceptable one in
                                    // loop order, not necessarily the smallest error overall.
                                    if (error < pmnConfig.GclkErrorLevel)
                                    {
                                        {
                                            LogHelper.WriteLog(new MsgInfo()
                                            {
                                                Caption = _caption,
                                                Content = $"M1={sample.M1} M2={sample.M2} N1={sample.N1} "
                                                            + $"N2={sample.N2} Dclk频率={sample.Dclk} Gclk频率={sample.Gclk} Gclk误差={sample.ErrorLevel}",
                                                ErrLevel = ErrLevel.Peak
                                            });
                                        }
                                        return 0;
                                    }
                                }


                            }
                        }
                    }
                }
            }
            {
                // This is reached when no candidate got under GclkErrorLevel; sample holds the
                // best recorded candidate, or its incoming values if none was recorded, and 1 is
                // returned.
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = _caption,
                    Content = $"M1={sample.M1} M2={sample.M2} N1={sample.N1} "
                                + $"N2={sample.N2} Dclk频率={sample.Dclk} Gclk频率={sample.Gclk} Gclk误差={sample.ErrorLevel}",
                    ErrLevel = ErrLevel.Error
                });
            }
            return 1;

        }                     
        #endregion

        /// <summary>
        /// Used as the caption of every log entry written by GetPMNEnum.
        /// </summary>
        private const string _caption = "GetPMNEnum()=>";
        /// <summary>
        /// 初始最小误差
        /// </summary>
        private const float ADMIN_ERROR = 99.99f;
        /// <summary>
        /// 百分比
        /// </summary>
        private const float PERCENTAGE = 100;
    }
}
