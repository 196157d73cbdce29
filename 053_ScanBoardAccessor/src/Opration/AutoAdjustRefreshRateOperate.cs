/*
 * Builds one parameter set per refresh rate for a receiver card and packs those sets into byte
 * streams. For each AutoAdjustRefreshRateType value, GetRateFromRateType turns the enum number
 * into a field rate. The older path (SetVariousScanBoardObjectRefreshRateFourth) has the card's
 * chip plugin or chip script recalculate capability values at that rate and copies them out. The
 * 2.5 path derives clock divisors, M/N multipliers and per-line counts itself in UpdateParamters.
 * GetAutoRefreshRateBytesSeq and GetAutoRefreshRateBytesSeq2dot5 then write each list into
 * fixed-size slots indexed by the enum value.
 */
using System;
using System.Collections.Generic;
using ChipCommon.Interfaces;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object.ChipManager;
using Nova.DMLayer.Object.ScanBoard;
using Nova.SampleFrameWork.Common;
using ProtocalLibComomon;
using ScanBoardAccessor.CommonMode;
using SI.ControllerMode.Equipment;
using SI.ControllerMode.XxController;
using SI.ControllerNetworkLayer;
using Common.Params;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ScanBoardAccessor.Opration
{
    /// <summary>
    /// 自动调整刷新率操作类
    /// </summary>
    public class AutoAdjustRefreshRateOperate
    {

        /// <summary>
        /// 4.0设置自动调整刷新二参数
        /// </summary>

        public static void SetVariousScanBoardObjectRefreshRateFourth(Nova.DMLayer.Object.ScanBoard.ReceiverCard scanBoardObject, bool isSmartMode, out List<AutoAdjustRefreshRateParameters> autoRateParamList)
        {
            // Enum.GetValues returns the values sorted by number, so the list follows enum order;
            // the byte stream position comes from the value itself, not from this order.
            autoRateParamList = new List<AutoAdjustRefreshRateParameters>();
            foreach (AutoAdjustRefreshRateType type in Enum.GetValues(typeof(AutoAdjustRefreshRateType)))
            {
                // The capability values are re-read from the card at the start of every iteration
                // rather than captured once before the loop; in smart mode they go into every
                // entry unchanged, so the entries differ only in AdjustRateType.
                int totalUnitNum = (int)scanBoardObject.ConstData.CapabilityParam.TotalUnitCount;
                int totalUnitGclkNum = (int)scanBoardObject.ConstData.CapabilityParam.TotalGclkUintCountPerScan;
                int refreshNumPerVS = (int)scanBoardObject.ConstData.CapabilityParam.RefNumPerVs;
                int gclkUnitCycle = (int)scanBoardObject.ConstData.CapabilityParam.GclkUnitCycle;
                int M1Num = (int)scanBoardObject.ConstData.CapabilityParam.M1TranCount;
                int M2Num = (int)scanBoardObject.ConstData.CapabilityParam.M2TranCount;
                int lightCount1 = (int)scanBoardObject.ConstData.CapabilityParam.LightTime;
                int lightCount2 = (int)scanBoardObject.ConstData.CapabilityParam.LightTimeRation;
                bool TranEnCntValid = scanBoardObject.Scanboard02Info.TranEnCntValid;
                float fieldRate = GetRateFromRateType(type);
                if (!isSmartMode)
                {
                    // This is the same card value, passed by ref to CheckIsModeSupportFourth; the
                    // M1 and M2 counts below are read back from it after that call.
                    var tempscanBoardObject = scanBoardObject;
                    ThirdGenerationSendCardObject sendCardObject = new ThirdGenerationSendCardObject();
                    sendCardObject.FieldRate = fieldRate;
                    int totalUntiForDeciede;
                    int totalUntiGclkForDecide;
                    int refreshNumPerVSForDecide;
                    int gclkUnitCycleForDecide;
                    int lightCount1ForDecide, lightCount2ForDecide;
                    bool tranEnCntValidForDecide;
                    // CheckIsModeSupportFourth has a single return path, which returns true, so
                    // when isSmartMode is false the values for every rate come from the chip
                    // calculation.
                    bool isModeSupport = CheckIsModeSupportFourth(ref tempscanBoardObject, sendCardObject, out totalUntiForDeciede, out totalUntiGclkForDecide, out refreshNumPerVSForDecide, out gclkUnitCycleForDecide, out lightCount1ForDecide, out lightCount2ForDecide, out tranEnCntValidForDecide);
                    if (isModeSupport)
                    {
                        totalUnitNum = totalUntiForDeciede;
                        totalUnitGclkNum = totalUntiGclkForDecide;
                        refreshNumPerVS = refreshNumPerVSForDecide;
                        gclkUnitCycle = gclkUnitCycleForDecide;
                        M1Num = (int)tempscanBoardObject.ConstData.CapabilityParam.M1TranCount;
                        M2Num = (int)tempscanBoardObject.ConstData.CapabilityParam.M2TranCount;
                        lightCount1 = lightCount1ForDecide;
                        lightCount2 = lightCount2ForDecide;
                        TranEnCntValid = tranEnCntValidForDecide;
                    }
                }
                AutoAdjustRefreshRateParameters tempPara = new AutoAdjustRefreshRateParameters();
                tempPara.AdjustRateType = type;
                tempPara.TotalUnitNum = totalUnitNum;
                // The narrowing casts keep only the low bits: TotalGclkUnitNumPerScan keeps 16
                // bits and GCLKRate 8, so a GclkUnitCycle of 300 would be stored as 44.
                tempPara.TotalGclkUnitNumPerScan = (ushort)totalUnitGclkNum;
                tempPara.RefNumPerVs = refreshNumPerVS;
                tempPara.GCLKRate = (byte)gclkUnitCycle;
                tempPara.M1TranCntNum = M1Num;
                tempPara.M2TranCntNum = M2Num;
                tempPara.LightTime = lightCount1;
                tempPara.LightTimeNum2 = lightCount2;
                tempPara.IsEnableTranCntNum = TranEnCntValid;
                autoRateParamList.Add(tempPara);
            }
        }

        /// <summary>
        /// 4.0 二代半
        /// </summary>
        /// <param name="scanBoardObject"></param>
        /// <param name="isSmartMode"></param>
        /// <param name="autoRateParamList"></param>
        public static void SetVariousScanBoardObjectRefreshRateFourth2dot5(Nova.DMLayer.Object.ScanBoard.ReceiverCard scanBoardObject, bool isSmartMode, out List<AutoRateParameters> autoRateParamList)
        {
            // Each enum value gets one AutoRateParameters computed by UpdateParamters from the
            // card's current ConstData; this path calls no chip plugin.
            autoRateParamList = new List<AutoRateParameters>();
            AutoRateParameters tempPara = null;
            foreach (AutoAdjustRefreshRateType type in Enum.GetValues(typeof(AutoAdjustRefreshRateType)))
            {
                tempPara = new AutoRateParameters();
                UpdateParamters(type, out tempPara, scanBoardObject);
                // 处理匹配不了每场时钟个数的情况，将应用的帧率换算到60Hz，重新计算参数并设置到display mode中
                if (tempPara.SyscycPerScan < 0)
                {
                    // SyscycPerScan can only go negative when UpdateParamters' lineCycleData is
                    // negative; the entry is then recomputed with the High_30Hz settings but keeps
                    // the original AdjustRateType, so it still lands in its own slot when
                    // serialized.
                    UpdateParamters(AutoAdjustRefreshRateType.High_30Hz, out tempPara, scanBoardObject);
                    tempPara.AdjustRateType = type;
                }
                autoRateParamList.Add(tempPara);
            }
        }

        /// <summary>
        /// 通过AutoAdjustRefreshRateType枚举值获得帧率
        /// </summary>
        /// <param name="rateType"></param>
        /// <returns></returns>
        private static float GetRateFromRateType(AutoAdjustRefreshRateType rateType)
        {
            // This default of 60 is kept when the low part of the index is 13, 14 or 15.
            float fieldRate = 60;//场频
            // The enum number is split in two: index % 16 picks the base rate and index / 16 picks
            // an offset. For example, 17 gives base 60 with offset -0.05, so about 59.95, and 50
            // (3 * 16 + 2) gives 75 + 0.05 = 75.05; a quotient of 0 or above 7 adds nothing.
            int index = (int)rateType;
            switch (index % 16)
            {
                case 0:
                    fieldRate = 50;
                    break;
                case 1:
                    fieldRate = 60;
                    break;
                case 2:
                    fieldRate = 75;
                    break;
                case 3:
                    fieldRate = 120;
                    break;
                case 4:
                    fieldRate = 48;
                    break;
                case 5:
                    fieldRate = 30;
                    break;
                case 6:
                    fieldRate = 85;
                    break;
                case 7:
                    fieldRate = 100;
                    break;
                case 8:
                    fieldRate = 24;
                    break;
                case 9:
                    fieldRate = 72;
                    break;
                case 10:
                    fieldRate = 25;
                    break;
                case 11:
                    fieldRate = 240;
                    break;
                case 12:
                    fieldRate = 144;
                    break;
            }
            switch (index / 16)
            {
                case 1:
                    fieldRate -= 0.05f;
                    break;
                case 2:
                    fieldRate -= 0.1f;
                    break;
                case 3:
                    fieldRate += 0.05f;
                    break;
                case 4:
                    fieldRate += 0.1f;
                    break;
                case 5:
                    fieldRate += 0.15f;
                    break;
                case 6:
                    fieldRate += 0.2f;
                    break;
                case 7:
                    fieldRate += 0.25f;
                    break;
                default:
                    break;
            }
            return fieldRate;
        }

        /// <summary>
        /// 判断场频模式是否支持,5.3.0.3一下使用
        /// </summary>
        /// <param name="tempScanBoardObject"></param>
        /// <param name="sendCardObject"></param>
        /// <param name="totalUnitNum"></param>
        /// <param name="totalUnitGclkNum"></param>
        /// <param name="refreshNumPerVS"></param>
        /// <param name="gclkUnitCycle"></param>
        /// <param name="lightTimePerSunFiled"></param>
        /// <param name="lightTimeNum2"></param>
        /// <param name="tranEnCntValid"></param>
        /// <returns>支持返回True，不支持返回False</returns>
        private static bool CheckIsModeSupportFourth(ref Nova.DMLayer.Object.ScanBoard.ReceiverCard tempScanBoardObject, ThirdGenerationSendCardObject sendCardObject, out int totalUnitNum, out int totalUnitGclkNum, out int refreshNumPerVS, out int gclkUnitCycle, out int lightTimePerSunFiled, out int lightTimeNum2, out bool tranEnCntValid)
        {
            totalUnitNum = 0;
            totalUnitGclkNum = 0;
            refreshNumPerVS = 0;
            gclkUnitCycle = 0;
            lightTimePerSunFiled = 0;
            lightTimeNum2 = 0;
            tranEnCntValid = false;
            // Only the first module's driver chip type is used, so ModuleInfos must hold at least
            // one entry.
            int chipType =(int) tempScanBoardObject.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;

            int totalUniti = 0;
            int totalUnitGclk = 0;
            IChipCommon iChipCommon = null;
            IUpdateCapability iUpdateCapability = null;
            bool isCharpUpdateCap = false;

            // SelectChipModelIndex picks one plugin object, and both interface casts are tried on
            // it; either cast yields null when the object does not implement that interface.
            if (tempScanBoardObject.ChipList != null && tempScanBoardObject.ChipList.Count > 0)
            {
                iChipCommon = tempScanBoardObject.ChipList[tempScanBoardObject.SelectChipModelIndex] as IChipCommon;
                iUpdateCapability = tempScanBoardObject.ChipList[tempScanBoardObject.SelectChipModelIndex] as IUpdateCapability;
            }

            if (iChipCommon != null)
            {
                // The in-process UpdateCapability branch is taken only when the plugin's
                // UpdateCapabilityFullName matches this exact string and the plugin also
                // implements IUpdateCapability; anything else, including an empty ChipList, falls
                // through to the chip script calls.
                isCharpUpdateCap = (iChipCommon.ChipPlugin.UpdateCapabilityFullName).Equals("ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp");
            }

            if (iUpdateCapability!=null && isCharpUpdateCap)
            {
                iUpdateCapability.UpdateCapability<bool>(tempScanBoardObject, sendCardObject.FieldRate);
            }
            else
            {
                // The script path first fetches the chip's bit data as JSON; a missing xBitEn key
                // or a value that is not a byte makes this throw, and any non-zero value sets the
                // flag passed to updateParams.
                var bitData = NormalSingleton<ChipManager>.Instance.CallToJs((ModuleChipType)tempScanBoardObject.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType, "getXBitData", null);
                JObject xbitdata = JsonConvert.DeserializeObject(bitData.ToString()) as JObject;
                byte isXBitEn = byte.Parse(xbitdata["xBitEn"].ToString());
                // 调用当前芯片计算当前场频帧率结果
                NormalSingleton<ChipManager>.Instance.CallToJs((ModuleChipType)chipType, "updateParams", sendCardObject.FieldRate, tempScanBoardObject.ConstData, isXBitEn != 0);
            }

            // The results are read back from ConstData.CapabilityParam and Scanboard02Info after
            // the chip call rather than returned by it, so all out values reflect the card's state
            // at this point.
            totalUniti = (int)tempScanBoardObject.ConstData.CapabilityParam.TotalUnitCount;
            totalUnitGclk = (int)tempScanBoardObject.ConstData.CapabilityParam.TotalGclkUintCountPerScan;
            lightTimePerSunFiled = (int)tempScanBoardObject.ConstData.CapabilityParam.LightTime;
            lightTimeNum2 = (int)tempScanBoardObject.ConstData.CapabilityParam.LightTimeRation;
            tranEnCntValid = tempScanBoardObject.Scanboard02Info.TranEnCntValid;

            totalUnitNum = totalUniti;
            totalUnitGclkNum = totalUnitGclk;
            refreshNumPerVS = (int)tempScanBoardObject.ConstData.CapabilityParam.RefNumPerVs;
            gclkUnitCycle = (int)tempScanBoardObject.ConstData.CapabilityParam.GclkUnitCycle;
            return true;
        }

        /// <summary>
        /// 获取自动刷新率的字节流,5.3.0.3以下
        /// </summary>
        /// <param name="atuoRateParamList"></param>
        /// <returns></returns>
        public static byte[] GetAutoRefreshRateBytesSeq(List<AutoAdjustRefreshRateParameters> atuoRateParamList)
        {
            // Each set fills a slot of OneParameterLen bytes at GetModeTypeIndex(type) *
            // OneParameterLen, so the stream always has AllParameterNumberLen slots; slots for
            // types missing from the list stay zero, and a later duplicate type overwrites an
            // earlier one. OneParameterLen must be at least 14 for the writes below, and an enum
            // value at or above AllParameterNumberLen makes Array.Copy throw.
            int oneParameterLen = AutoAdjustRefreshRateParameters.OneParameterLen;
            int allParameterNumberLen = AutoAdjustRefreshRateParameters.AllParameterNumberLen;
            byte[] temp = new byte[oneParameterLen * allParameterNumberLen];
            foreach (AutoAdjustRefreshRateParameters autoRatePara in atuoRateParamList)
            {
                byte[] onePara = new byte[oneParameterLen];
                // Two-byte fields are written low byte first.
                onePara[0] = (byte)autoRatePara.TotalUnitNum;//线路参数
                onePara[1] = (byte)(autoRatePara.TotalUnitNum >> 8);
                onePara[2] = (byte)autoRatePara.TotalGclkUnitNumPerScan;
                onePara[3] = (byte)(autoRatePara.TotalGclkUnitNumPerScan >> 8);
                onePara[4] = (byte)autoRatePara.RefNumPerVs;//刷新个数
                onePara[5] = (byte)(autoRatePara.RefNumPerVs >> 8);
                // Byte 5 holds the high byte of RefNumPerVs shifted left by one within the byte;
                // for RefNumPerVs 0x0123, bytes 4 and 5 are 0x23 and 0x02.
                onePara[5] = (byte)(onePara[5] << 1);
                onePara[6] = autoRatePara.GCLKRate;//GCLK速率
                if (autoRatePara.IsEnableTranCntNum)
                {
                    onePara[7] = 0x55;//线识别
                }
                else
                {
                    onePara[7] = 0x00;//单卡拉oK
                }
                // M1 and M2 keep only their low byte, and the two light counts keep their low 16
                // bits.
                onePara[8] = (byte)autoRatePara.M1TranCntNum;//M1
                onePara[9] = (byte)autoRatePara.M2TranCntNum;//M2
                onePara[10] = (byte)autoRatePara.LightTime;//亮灯次数
                onePara[11] = (byte)(autoRatePara.LightTime >> 8);
                onePara[12] = (byte)autoRatePara.LightTimeNum2;//亮灯次数2
                onePara[13] = (byte)(autoRatePara.LightTimeNum2 >> 8);
                int modeIndex = GetModeTypeIndex(autoRatePara.AdjustRateType);
                int index = modeIndex * oneParameterLen;
                Array.Copy(onePara, 0, temp, index, onePara.Length);
            }
            return temp;
        }

        /// <summary>
        /// 获取自动刷新率的字节流
        /// </summary>
        /// <param name="atuoRateParamList"></param>
        /// <returns></returns>
        public static byte[] GetAutoRefreshRateBytesSeq2dot5(List<AutoRateParameters> atuoRateParamList)
        {
            // This uses the same slot layout as GetAutoRefreshRateBytesSeq, with single-byte
            // fields apart from the two-byte TotalGclkUnitNumPerScan. OneParameterLen must be at
            // least 15. Any exception, such as a null list or an enum value beyond the buffer,
            // returns null instead of a partial stream.
            try
            {
                int oneParameterLen = AutoRateParameters.OneParameterLen;
                int allParameterNumberLen = AutoRateParameters.AllParameterNumberLen;
                byte[] temp = new byte[oneParameterLen * allParameterNumberLen];
                foreach (AutoRateParameters autoRatePara in atuoRateParamList)
                {
                    byte[] onePara = new byte[oneParameterLen];
                    onePara[0] = (byte)autoRatePara.DclkUnitCycle;//UnitA
                    onePara[1] = (byte)autoRatePara.DclkPhase;//DclkPhase
                    onePara[2] =(byte) autoRatePara.DclkHigh;//高电平时间
                    onePara[3] = (byte)autoRatePara.GCLKRate;//GCLK速率
                    onePara[4] = (byte)autoRatePara.RefNumPerVs;//刷新个数
                    onePara[5] = (byte)autoRatePara.TotalGclkUnitNumPerScan;//UintB
                    onePara[6] = (byte)(autoRatePara.TotalGclkUnitNumPerScan >> 8);
                    onePara[7] =(byte) autoRatePara.BlankUnitTime;//BlnkUint，每扫描线空闲
                    onePara[8] =(byte) autoRatePara.RowChangePoint;
                    onePara[9] = (byte)autoRatePara.CtrlEndPoint;//CtrCount，控制数据结束点
                    // SyscycPerScan is capped at 255 by UpdateParamters, so it fits a byte; in an
                    // unchecked context, a negative int cast to byte keeps its low byte, so -1
                    // becomes 0xFF.
                    onePara[10] = (byte)autoRatePara.SyscycPerScan;//SyscycPerScan每扫描线系统时钟数
                    onePara[11] = (byte)autoRatePara.M;//clk_freq_dir，m
                    onePara[12] = (byte)autoRatePara.N;//n
                    onePara[13] = (byte)autoRatePara.DIV;//div
                    onePara[14] = (byte)autoRatePara.G;//g
                    int modeIndex = GetModeTypeIndex(autoRatePara.AdjustRateType);
                    int index = modeIndex * oneParameterLen;
                    Array.Copy(onePara, 0, temp, index, onePara.Length);
                }
                return temp;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 获取模式下标值
        /// </summary>
        /// <returns></returns>
        private static int GetModeTypeIndex(AutoAdjustRefreshRateType rateType)
        {
            // The slot index is the enum's numeric value unchanged, so the offset variants that
            // GetRateFromRateType decodes from 16 upward get slots past the first sixteen.
            int index = (int)rateType;
            return index;
        }


        /// <summary>
        /// Scales the card's stored timing to the requested field rate. It picks a unit clock A and
        /// a multiple G so that A * G lands within 5% above the scaled GCLK rate, then chooses M
        /// and N with M = G * N. It converts the row-change and control points into counts of the
        /// new unit and splits the remaining field time into per-line data clocks and leftover
        /// system clocks. When the requested rate equals the truncated maximum rate, the card's
        /// stored values replace most computed ones.
        /// </summary>
        private static void UpdateParamters(AutoAdjustRefreshRateType mode, out AutoRateParameters parameters, Nova.DMLayer.Object.ScanBoard.ReceiverCard scanBdProperty)
        {
            //刷新率
            float fieldRate = GetRateFromRateType(mode);
            AutoRateParameters autoRateParameters = new AutoRateParameters();
            autoRateParameters.AdjustRateType = mode;

            // TimeofScan is the requested field period in ms (60 Hz gives about 16.67), and
            // ScanTimeMax is the period at the card's maximum rate VsFreMax (120 gives about
            // 8.33); their ratio scales clock counts further down.
            float TimeofScan = 1000f / fieldRate;//每场扫描时间 (单位ms)
            //每场消隐最大时间
            float ScanTimeMax = (float)Math.Round(1000f / scanBdProperty.ConstData.CabinetConstructionInfo.VsFreMax, 10);
            //DclkUnitCycle时钟频率（单位MHz）
            float DclkUnitCycle = ((125f / (2f * scanBdProperty.ConstData.CapabilityParam.DclkUnitCycle))
                * scanBdProperty.ConstData.CapabilityParam.GclkFreqM
                / (scanBdProperty.ConstData.CapabilityParam.GclkFreqN * scanBdProperty.ConstData.CapabilityParam.GclkFreqDIV));
            //GCLK时钟频率（单位MHz）
            float GCLKRate = DclkUnitCycle;

            //最终GCLK速率（其实为场频）
            float finalGCLK = GCLKRate * fieldRate / (1000f / ScanTimeMax);
            // finalGCLK is GCLKRate * fieldRate / (1000 / ScanTimeMax), roughly GCLKRate *
            // fieldRate / VsFreMax; 25 MHz at 60 of a 120 Hz maximum gives 12.5, the search target
            // below, and being under 60 it selects the narrower range of multiples.
            float selectedUnitRate = 0;
            int G = 0;

            //每场消隐时间
            float BlankUntiTime = scanBdProperty.ConstData.CapabilityParam.BlankUintNumPerScan * (1000f / (125f / scanBdProperty.ConstData.CapabilityParam.DclkUnitCycle));
            //模块行切换点
            float RcChagedPoint = scanBdProperty.ConstData.CapabilityParam.RowChangePoint * (1000f / (125f / scanBdProperty.ConstData.CapabilityParam.DclkUnitCycle));
            //控制结束点
            float CtrlEndPoint = scanBdProperty.ConstData.CapabilityParam.CtrlEndPoint * (1000f / (125f / scanBdProperty.ConstData.CapabilityParam.DclkUnitCycle));

            // BlankUntiTime, RcChagedPoint and CtrlEndPoint above are the stored counts times 1000
            // / (125 / cycle), that is times 8 * cycle. Only the first module's ScanType is read
            // here, and a null ModuleInfos makes the int cast throw InvalidOperationException.
            int locScanNumber = (int)(scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos?[0].ScanType);
            //A上限
            float maxA = (ScanTimeMax * 1000000 - 80) / ((31 + scanBdProperty.ConstData.CapabilityParam.ShiftUnitCount + 8 + 1) + (locScanNumber * 16 * (scanBdProperty.ConstData.CapabilityParam.ShiftUnitCount + 8 + 1) + (locScanNumber * 2)) + 2);
            // Before this line, maxA is the time per clock in ns left when the maximum-rate field,
            // less 80, is spread over the shift, scan and refresh clock counts; 1000 divided by it
            // gives the lowest unit frequency in MHz that still fits, used as a lower bound on A.
            maxA = 1000f / maxA;

            List<ShiftClockMapTable> shiftClockMapTable = new List<ShiftClockMapTable>();
            // Candidate unit clocks are 125 / (2 * i) MHz for divisors 64 down to 5, about 0.98 up
            // to 12.5 MHz, so the search tries the slowest clocks first.
            for (int i = 64; i >= 5; i--)
            {
                ShiftClockMapTable details = default(ShiftClockMapTable);
                float gclkValueDNum = 125f / (i * 2);
                details.UIValue = gclkValueDNum;
                details.Value = (byte)i;
                shiftClockMapTable.Add(details);
            }
            bool isFind = false;
            foreach (var item in shiftClockMapTable)
            {
                // Clocks below maxA are skipped. The first remaining clock with a multiple j in
                // [finalGCLK, 1.05 * finalGCLK] wins, with j up to 8 below 60 and up to 63
                // otherwise. For a target of 12.5, no divisor from 64 to 41 reaches it within 8
                // multiples, and divisor 40 gives 1.5625 * 8 = 12.5, so A = 1.5625 and G = 8.
                if (item.UIValue < maxA)
                    continue;
                if(finalGCLK < 60)
                {
                    for (int j = 1; j <= 8; j++)
                    {
                        if (item.UIValue * j >= finalGCLK && item.UIValue * j <= finalGCLK * 1.05)
                        {
                            selectedUnitRate = item.UIValue;//A, 单位MHz
                            G = j;//G
                            isFind = true;
                            autoRateParameters.DclkUnitCycle = item.Value;
                            break;
                        }
                    }
                }
                else
                {
                    for (int j = 1; j <= 63; j++)
                    {
                        if (item.UIValue * j >= finalGCLK && item.UIValue * j <= finalGCLK * 1.05)
                        {
                            selectedUnitRate = item.UIValue;//A, 单位MHz
                            G = j;//G
                            isFind = true;
                            autoRateParameters.DclkUnitCycle = item.Value;
                            break;
                        }
                    }
                }
                // If no clock matches, DclkUnitCycle is not assigned here, and A and G stay 0.
                if (isFind) break;
            }

            // Outside the equal-rate case below, DIV is always written as 3, and G is written as
            // the multiple minus one when finalGCLK is under 60 (8 becomes 7), or as 0 otherwise.
            autoRateParameters.DIV = 3;
            if (finalGCLK < 60)
            {
                autoRateParameters.G = G - 1;
            }
            else
            {
                autoRateParameters.G = 0;
            }
            //调整M，N
            bool isMatched = false;

            // Finds the smallest M in 16..127 with some N in 2..31 such that M = G * N exactly and
            // A / N lies between 0.5 and 2; the local G here is the unreduced multiple. For A =
            // 1.5625 and G = 8 this gives M = 16 and N = 2. If no pair fits, M and N are not
            // assigned.
            for (int m = 16; m <= 127; m++)
            {
                for (int n = 2; n <= 31; n++)
                {
                    if (((m / n) == G) && ((m % n == 0)))
                    {
                        if (selectedUnitRate / n >= 0.5 && selectedUnitRate / n <= 2f)
                        {
                            autoRateParameters.M = m;
                            autoRateParameters.N = n;
                            isMatched = true;
                            break;
                        }
                    }
                }
                if (isMatched) break;
            }

            // Rescales the stored clocks per line by oldCycle / newCycle and by TimeofScan /
            // ScanTimeMax, then subtracts 3; 400 clocks at cycle 5 moved to cycle 10 at half the
            // maximum rate give roughly floor(400 * 0.5 * 2) - 3 = 397.
            autoRateParameters.TotalGclkUnitNumPerScan = (int)Math.Floor(scanBdProperty.ConstData.CapabilityParam.TotalGclkUintCountPerScan * scanBdProperty.ConstData.CapabilityParam.DclkUnitCycle * 1f / (autoRateParameters.DclkUnitCycle) * TimeofScan / ScanTimeMax) - 3;//floor取整(单位:个)
            int blankUnitCount = (int)Math.Floor(BlankUntiTime / (autoRateParameters.DclkUnitCycle * 8));

            // Dividing the earlier time values by 8 * the new cycle yields count * oldCycle /
            // newCycle; a stored CtrlEndPoint of 20 at cycle 5 becomes 10 at cycle 10.
            autoRateParameters.CtrlEndPoint = (int)Math.Floor(CtrlEndPoint / (autoRateParameters.DclkUnitCycle * 8));//CtrlEndPoint floor取整(单位:个)
            autoRateParameters.RowChangePoint = (int)Math.Floor(RcChagedPoint / (autoRateParameters.DclkUnitCycle * 8));//RowChangePoint floor取整(单位:个)

            autoRateParameters.DclkPhase = (int)scanBdProperty.ConstData.CapabilityParam.DclkPhase;
            autoRateParameters.RefNumPerVs = (int)scanBdProperty.ConstData.CapabilityParam.RefNumPerVs;
            // DclkHigh is the new cycle times the stored high-time percentage, rounded, so a cycle
            // of 10 at 40 gives 4.
            autoRateParameters.DclkHigh = (int)Math.Round(autoRateParameters.DclkUnitCycle * scanBdProperty.ConstData.CapabilityParam.DclkHighRatio / 100f);
            autoRateParameters.GCLKRate = autoRateParameters.DclkUnitCycle;

            // When the requested rate equals the integer part of 1000 / ScanTimeMax, the card's
            // own stored values replace the computed ones, apart from the -3 on the clock count
            // and the DIV encoding; BlankUnitTime and SyscycPerScan are still derived below.
            if ((int)(1000f / ScanTimeMax) == fieldRate)
            {

                autoRateParameters.DclkHigh = (int)scanBdProperty.ConstData.CapabilityParam.DclkHigh;
                autoRateParameters.CtrlEndPoint = (int)scanBdProperty.ConstData.CapabilityParam.CtrlEndPoint;
                autoRateParameters.DclkUnitCycle = (int)scanBdProperty.ConstData.CapabilityParam.DclkUnitCycle;

                // DIV is encoded as 3 - log2 of the stored divider, so a divider of 1 gives 3 and
                // a divider of 8 gives 0.
                autoRateParameters.DIV = (int)(3 - Math.Log(scanBdProperty.ConstData.CapabilityParam.GclkFreqDIV, 2));//clk_freq_dir(分频)
                autoRateParameters.G = 0;
                autoRateParameters.GCLKRate = (int)scanBdProperty.ConstData.CapabilityParam.GclkUnitCycle;

                //每扫描线时钟数
                autoRateParameters.TotalGclkUnitNumPerScan = (int)scanBdProperty.ConstData.CapabilityParam.TotalGclkUintCountPerScan - 3;

                autoRateParameters.M = scanBdProperty.ConstData.CapabilityParam.GclkFreqM;//M
                autoRateParameters.N = scanBdProperty.ConstData.CapabilityParam.GclkFreqN;//N

                autoRateParameters.RefNumPerVs = (int)scanBdProperty.ConstData.CapabilityParam.RefNumPerVs;
                autoRateParameters.DclkPhase = (int)scanBdProperty.ConstData.CapabilityParam.DclkPhase;
                autoRateParameters.RowChangePoint = (int)scanBdProperty.ConstData.CapabilityParam.RowChangePoint;
            }

            uint refNumPerVS = scanBdProperty.ConstData.CapabilityParam.RefNumPerVs;
            // lTime is the field period in ns minus 6000 and minus the time of the fixed clocks
            // (shift, blank, per-line and refresh counts), at 8 * DclkUnitCycle ns each;
            // lineCycleData converts what remains, less another 80000, back into a clock count.
            var lTime = TimeofScan * 1000000 - (6000 + (10 + ((scanBdProperty.ConstData.CapabilityParam.ShiftUnitCount + 9) * 3 + blankUnitCount + 1) + (autoRateParameters.TotalGclkUnitNumPerScan + 1 + blankUnitCount + 1) * refNumPerVS * locScanNumber + (refNumPerVS * 2) + 2) * 8 * autoRateParameters.DclkUnitCycle);
            int lineCycleData = (int)((lTime - 80000f) / (8f * autoRateParameters.DclkUnitCycle));
            // The leftover clocks are shared across scan lines times refreshes: the quotient
            // DataGclk is added to each line's blank count, and the remainder divided by 16
            // becomes SyscycPerScan. For 1100 clocks, 32 lines and 4 refreshes, that is 8 per line
            // with remainder 76, so 4. A zero line or refresh count makes this integer division
            // throw.
            int DataGclk = (int)(lineCycleData / (locScanNumber * refNumPerVS));
            autoRateParameters.SyscycPerScan = (int)(lineCycleData - DataGclk * locScanNumber * refNumPerVS) / 16;
            autoRateParameters.BlankUnitTime = blankUnitCount + DataGclk;
            // Only the upper end is clamped; a negative result is left for
            // SetVariousScanBoardObjectRefreshRateFourth2dot5 to detect.
            if (autoRateParameters.SyscycPerScan >= 255)
            {
                autoRateParameters.SyscycPerScan = 255;
            }

            parameters = autoRateParameters;
        }
    }

    /// <summary>
    /// Pairs a divisor byte, written to DclkUnitCycle when chosen, with the unit clock it yields in
    /// MHz, 125 / (2 * Value).
    /// </summary>
    public struct ShiftClockMapTable
    {
        public byte Value { get; set; }
        public float UIValue { get; set; }
    }
}
