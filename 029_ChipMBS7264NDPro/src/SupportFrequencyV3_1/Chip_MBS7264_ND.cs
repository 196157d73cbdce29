/*
 * Adapts the MBS7264_ND driver chip to the frequency-aware chip framework. It patches the byte
 * buffers sent to the scan board, derives DCLK, GCLK and refresh limits from timing formulas, and
 * keeps the per-frequency parameter entries in step. Every method reads or writes the one receiver
 * card held in _receiverCard, so buffer patching and limit maths see whatever the last saved
 * frequency entry left there. Patching lets the base class write first and then overwrites single
 * bytes at offsets written as row * 8 + column. Capability figures come from a new
 * Chip_MBS7264_ND_Caculator made on each call.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ChipCommon.Attributes;
using ChipCommon;
using Chip_MBS7264_ND_Pro.Capability.SupportFrequencyV2_1;
using ChipCommon.Enums;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Chip_MBS7264_ND_Pro.SupportFrequency;
using Common.Log;
using Common.Params;
using Common.Public.Enums;
using Common.SmartSetting.CommonData;
using Newtonsoft.Json;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.SampleFrameWork.Common;
using Nova.SILayer.HardwareWrapper;
using ScanBoardAccessor;
using ChipCommon.Instances;
using Chip_MBS7264_ND_Pro.ViewModel;
using Common.Log;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.RegValue;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.SampleFrameWork.Common;
using ScanBoardAccessor;

namespace Chip_MBS7264_ND_Pro.SupportFrequencyV3_1
{
    /// <summary>
    /// Registers the class as a frequency-supporting plugin for MBS7264_ND; the attribute names its
    /// UI and capability-update types as "assembly,type" strings.
    /// </summary>
    [ChipPlugin(chipName: "MBS7264_ND", chipType: "1", isSupportFrequency: true, frameVersion: "1.0.0.1",
        chipDesc: "222222",
        MainFrmDllFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.CommonUI.UC_FrequencyContent",
        AddFrequencyFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs.AddFrequency_CPNZSY3_1",
        UpdateCapabilityFullName = "ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp",
        VsFreqVersion = FreVerionEnum.Frequancy20)]
    public class Chip_MBS7264_ND : ChipAbstract3<Chip_MBS7264_ND_Capability>, ICommunication2, IConvertChipReadDataFromScanBoard, ICommonCbbInterface
    {
        /// <summary>
        /// Shared receiver card: all patching, capability and limit methods here work on its
        /// ConstData, so results depend on which frequency entry was last saved into it.
        /// </summary>
        private ReceiverCard _receiverCard = Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance;
        private const int VsyncDcyc = 30;
        private const int PreConfgDcyc = 16;
        private const int EndDcyc = 2;
        private const int ChangeLDcyc = 2;

        /// <summary>
        /// Each per-frequency entry drops its own references before the base class clears the rest.
        /// </summary>
        protected override void ClearCardParamReferences()
        {
            foreach (var item in CardParam)
            {
                item.ClearReferences();
            }

            base.ClearCardParamReferences();
        }
        /// <summary>
        /// Only register models whose control is bound to UC_MBS7264_ND_ExtendViewModel are
        /// cleared; a null or empty Register list goes straight to the base call.
        /// </summary>
        protected override void ClearRegisterVMReferences()
        {
            if (Register?.Count > 0)
            {
                foreach (var model in Register)
                {
                    if (model.UC_Resister?.DataContext is UC_MBS7264_ND_ExtendViewModel vm)
                    {
                        vm.ClearReferences();
                    }
                }
            }

            base.ClearRegisterVMReferences();
        }

        /// <summary>
        /// Null buffers or buffers under 512 bytes are left as they are; the highest offset written
        /// below is 50 * 8 + 2 = 402.
        /// </summary>
        public override void IReplace02Address(ref byte[] data, bool isSmartMode = false)
        {
            if (data == null || data.Length < 512)
            {
                return;
            }

            // The base writes its defaults first, so the chip-specific bytes that follow must come
            // after it to take effect.
            base.IReplace02Address(ref data, isSmartMode);
            if (isSmartMode)
            {
                // Offset 8 * 32 + 4 = 260 is forced to 1 only in smart mode; otherwise the base
                // value stays.
                data[8 * 32 + 4] = 1;
            }

            // Bit 15 of the red register in group 8 decides this byte: 1 when the bit is set, 0
            // when clear.
            byte resv1 = (byte)(_receiverCard.ConstData.ChipRegisterGroups[8].Red.GetBitsValue(15, 15) == 1 ? 1 : 0);
            //Resv载波       1,        0      //0:1/14;  1:1/7
            data[18 * 8 + 3] = resv1;

            data[50 * 8 + 2] = 20; //第52行，desi_n
            // The field count is cast to byte, so only its low 8 bits reach the buffer.
            data[7 * 8 + 3] = (byte)_receiverCard.ConstData.CapabilityParam.SubFields; //Scans数
            // Bit 11 of the red register in group 2 picks 5 when set and 4 when clear.
            data[53 * 8 + 1] = (byte)(_receiverCard.ConstData.ChipRegisterGroups[2].Red.GetBitsValue(11, 11) == 1
                ? 5
                : 4); // 53行 via_clk_ctrl
            data[49 * 8 + 2] = 2 * 32;
            data[49 * 8 + 3] = 1;
        }

        /// <summary>
        /// Every entry gets SetParamStatus and UpdateDecodeParamRange, then the selected entry's
        /// status is applied again so it is the last one written.
        /// </summary>
        public override void AfterInitParam()
        {
            base.AfterInitParam();
            for (int i = 0; i < CardParam?.Count; i++)
            {
                CardParam[i].SetParamStatus();
                CardParam[i].UpdateDecodeParamRange();
            }

            CardParam[SelectIndex].SetParamStatus();
        }

        /// <summary>
        /// Needs at least 1024 bytes; shorter or null buffers come back unchanged. The 16-bit
        /// values below are stored low byte first, e.g. a ShiftUnitCount of 320 (0x140) becomes
        /// 0x40 then 0x01.
        /// </summary>
        public override void IReplacecbbAddress(byte[] data, bool isSmartMode = false)
        {
            if (data == null || data.Length < 1024)
            {
                return;
            }

            base.IReplacecbbAddress(data, isSmartMode);
            data[7 * 8] = 22; // 22个时钟周期
            data[7 * 8 + 6] = (byte)_receiverCard.ConstData.CapabilityParam.ShiftUnitCount; // 重刷终止行
            data[7 * 8 + 7] = (byte)(_receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);
            data[9 * 8 + 4] = (byte)_receiverCard.ConstData.CapabilityParam.ShiftUnitCount; // 移位控制开始行
            data[9 * 8 + 5] = (byte)(_receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);
            data[11 * 8 + 3] = (byte)(_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan);
            data[11 * 8 + 4] = (byte)(_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan >> 8);
            // rowStart comes from the DCLK-unit helper and is written twice, at 11 * 8 + 5 and at
            // 13 * 8 + 1.
            int rowStart = WriteRegisterHelper.GetDCLKUNIT(_receiverCard.ConstData);
            data[11 * 8 + 5] = (byte)rowStart;
            data[11 * 8 + 6] = (byte)(rowStart >> 8);
            // Integer division, so a DclkUnitCycle of 4 gives 56, not 56.25.
            UInt32 lineCtrlEnd = 225 / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
            data[11 * 8 + 7] = (byte)lineCtrlEnd;
            data[12 * 8] = (byte)(lineCtrlEnd >> 8);

            data[13 * 8 + 1] = (byte)rowStart;
            data[13 * 8 + 2] = (byte)(rowStart >> 8);

            data[13 * 8 + 7] = (byte)_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan;
            data[14 * 8] = (byte)(_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan >> 8);

            // Repeats the 22 written at offset 7 * 8; IReplacecbbBadPoint later overwrites this
            // byte with 8 in its own buffer.
            data[15 * 8 + 3] = 22;

            data[16 * 8 + 4] = 3;
            data[16 * 8 + 6] = 3;

            data[17 * 8 + 4] = 7;
            data[20 * 8 + 4] = 1; //0:DClk/4FV  1:GrClk/4LN
            data[20 * 8 + 1] = 0; //120MHz, 0-禁止，1-使能
        }

        /// <summary>
        /// Applies the display patching first and then overwrites the blanking and timing bytes.
        /// The order matters: run IReplacecbbAddress afterwards and offset 15 * 8 + 3 would end up
        /// 22 instead of 8.
        /// </summary>
        public void IReplacecbbBadPoint(byte[] data, bool isSmartMode = false)
        {
            IReplacecbbAddress(data, isSmartMode);
            // BlankTime from the CBB decode parameters goes in low byte first at offsets 64 and
            // 65.
            data[64] = (byte)_receiverCard.ConstData.DecodeParamCBB.BlankTime;// 84dclk
            data[65] = (byte)(_receiverCard.ConstData.DecodeParamCBB.BlankTime >> 8);
            data[66] = 40; //Brank_F_end
            data[67] = 0;
            data[80] = 37;// FV1 start
            data[81] = 0;
            data[82] = 37;// FV1 end
            data[83] = 0;
            data[84] = 37;// FV1 trig
            data[15 * 8 + 3] = 8;
        }
        /// <summary>
        /// Power-on buffers only get the clock-cycle count at offset 56; there is no length check
        /// here.
        /// </summary>
        public static void IReplacecbbPowerOn(byte[] data, bool isSmartMode = false)
        {
            data[7 * 8] = 22; // 22个时钟周期
        }

        public void SetRegisterBadPoint(bool isSmartMode = false)
        {
            _receiverCard.ConstData.ChipRegisterBadPoint = new RegValueGroup[8];
            _receiverCard.ConstData.ChipRegisterBadPoint[0] = _receiverCard.ConstData.ChipRegisterGroups[1].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[1] = _receiverCard.ConstData.ChipRegisterGroups[2].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[2] = _receiverCard.ConstData.ChipRegisterGroups[9].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[3] = _receiverCard.ConstData.ChipRegisterGroups[10].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[4] = _receiverCard.ConstData.ChipRegisterGroups[13].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[5] = _receiverCard.ConstData.ChipRegisterGroups[2].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[6] = _receiverCard.ConstData.ChipRegisterGroups[9].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[7] = _receiverCard.ConstData.ChipRegisterGroups[10].Clone();
            // Entries 1 and 5, 2 and 6, and 3 and 7 start from the same source groups (2, 9 and
            // 10). The calls below set bit 11 to 1 in entries 1 and 5, and set the channel-mark
            // bit 15 to 0 in entries 2 and 3 but to 1 in entries 6 and 7.
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.RGBrightDot, 1, 11, 11,
                1); //行刷清移位
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.RGBrightDot, 2, 15, 15,
                0); //通道mark
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.RGBrightDot, 3, 15, 15,
                0); //通道mark
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.RGBrightDot, 5, 11, 11,
                1); //行刷清移位
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.RGBrightDot, 6, 15, 15,
                1); //通道mark
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.RGBrightDot, 7, 15, 15,
                1); //通道mark
            _receiverCard.ConstData.LatRamPowerOn = new byte[] { 4, 5, 6, 7, 8, 9, 11, 12, 31, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 27 };
            _receiverCard.ConstData.LatRamDisplay = new byte[] { 4, 5, 6, 7, 8, 9, 11, 12, 31, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 27 };
            // Has eight entries, as many as ChipRegisterBadPoint, and repeats 6, 14 and 15 in the
            // same positions where the source groups repeat.
            _receiverCard.ConstData.LatRamBadPoint = new byte[] { 4, 6, 14, 15, 19, 6, 14, 15 };
            // Three buffers come from separate ScanboardCbbData calls and each gets the patch for
            // its mode: display (with smart mode off), bad point, then power-on.
            _receiverCard.Scanboard02Info.SendDataDisplay =
                NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbAddress(_receiverCard.Scanboard02Info.SendDataDisplay, false);
            _receiverCard.Scanboard02Info.SendDataBadPoint = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbBadPoint(_receiverCard.Scanboard02Info.SendDataBadPoint);
            _receiverCard.Scanboard02Info.SendDataPowerOn =
                NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbPowerOn(_receiverCard.Scanboard02Info.SendDataPowerOn);
        }

        /// <summary>
        /// Starts from the last FrequencyDefaults value that is also in SpecialFreList, treated as
        /// the highest. It walks up SpecialFreList toward the target, halving PartNumPerRef and
        /// lowering GrayDepth by one at each step, and returns false when no default is special.
        /// Example with list 60, 120, 240, start 60 with 8 parts and depth 14, and target 200:
        /// reaching 120 gives 4 and 13, reaching 240 gives 2 and 12, and because 240 overshoots 200
        /// one more cut gives 1 and 11.
        /// </summary>
        public override bool RefNumSelectFreDerive(float targetFieldRate)
        {
            _sampleConfig = new SampleConfig();
            var listFreq = FrequencyDefaults
                .Select(x => x.FixedValue)
                .Where(x => SpecialFreList.Contains(x)).ToList();
            if (listFreq == null || listFreq.Count == 0)
            {
                return false;
            }

            float freqMax = listFreq[listFreq.Count - 1]; //最大的场频
            int index = FrequencyDefaults.Select(x => x.FixedValue).ToList().IndexOf(freqMax);
            CardParam[index].SaveUIParamToReceiverCard();
            int partNum = CardParam[index].PartNumPerRef;
            int grayDepth = CardParam[index].GrayDepth;
            while (freqMax < targetFieldRate)
            {
                partNum /= 2;
                grayDepth -= 1;
                int i = SpecialFreList.IndexOf(freqMax);
                freqMax = SpecialFreList[i + 1];
            }

            // Landing above the target costs one extra halving and one depth step on top of the
            // walk.
            if (freqMax > targetFieldRate)
            {
                partNum /= 2;
                grayDepth -= 1;
            }

            _sampleConfig.RefNumPerVs = partNum;
            _sampleConfig.GrayDepth = grayDepth;
            // An exact special frequency needs nothing more; any other target goes to PMNFind,
            // starting from the frequency the walk landed on.
            if (SpecialFreList.Contains(targetFieldRate))
            {
                return true;
            }

            return PMNFind(freqMax, targetFieldRate); // PMN延申
        }

        /// <summary>
        /// A null sample changes nothing. DclkClock becomes the first item whose key equals the
        /// sample's DclkUnitcycle, or the default value when no key matches.
        /// </summary>
        public override void UpdatePMNToSelectFreq(SampleConfig sample, int index)
        {
            if (sample == null)
            {
                return;
            }

            CardParam[index].DclkClock =
                CardParam[index].DclkClock_ItemSourse.FirstOrDefault(x => x.Key == sample.DclkUnitcycle);
            CardParam[index].GrayDepth = sample.GrayDepth;
            CardParam[index].PartNumPerRef = sample.RefNumPerVs;
        }

        public override void AnalysisChipRelatedData(Nova.DMLayer.Object.Cabinet.CabinetConvertHelper.RecviverCardReadParam readScanBoardParam, ref ReceiverCard card)
        {
            // Forwards to the V3_1 analysis, passing the card by reference.
            AnalysisChipRelatedDataV3_1(readScanBoardParam, ref card);
        }

        /// <summary>
        /// For each preset in turn, DclkFreMin is recomputed, the entry is saved into the shared
        /// card, and its capability is updated at its frequency model's RangeValueMax. Entries
        /// therefore pass one at a time through the same card.
        /// </summary>
        public override void UpdateAllPreinstallsParams()
        {
            if (FrequencyDefaults == null)
            {
                return;
            }

            for (int i = 0; i < FrequencyDefaults?.Count; i++)
            {
                DclkFreMin = GetDclkFreMin();
                CardParam[i].SaveUIParamToReceiverCard();
                CardParam[i].UpdateCapability(CardParam[i].GetFrequencyModel().RangeValueMax);
            }
        }

        /// <summary>
        /// 获取刷新率最大值
        /// </summary>
        public override double GetRefeshVsFreMax()
        {
            // The denominator adds VsFrontporchNs to (125 / DclkFreMax) * 4 times the cycle sum 46
            // + ConfgDcyc + 16 * ScanNum * DataOutDcyc + 2 * ScanNum + 2. The result is 1e9
            // divided by that, rounded to 2 places. DclkFreMax is 125 over the smallest DclkClock
            // key, so 125 / DclkFreMax gives that key back, e.g. 5 when DclkFreMax is 25.
            return Math.Round(((Math.Pow(10, 9) / ((125.0 / (DclkFreMax)) * 8.0 / 2.0 *
                        (46 + ConfgDcyc + 16 * ScanNum * DataOutDcyc + ScanNum * 2 + 2) +
                        VsFrontporchNs))), 2);
        }

        /// <summary>
        /// 获取最小的double频率
        /// </summary>
        public override double GetDclkFreMin()
        {
            // Turns the minimum period at GetMaxFrequency's rate into 1000 / (T * 8), rounded to 2
            // places; a T of 4000 gives 0.03. It also rewrites TDclkFreMin through GetDclkTMin.
            float fieldRate = GetMaxFrequency(); //从FiledFrequency获取最大值
            return Math.Round(1 / (GetDclkTMin(fieldRate) * 8) * 1000, 2);
        }

        /// <summary>
        /// 根据指定刷新率计算DclkF
        /// </summary>
        /// <returns></returns>
        public override double GetDclkFreMin(float filedRate)
        {
            // A rate of zero or below falls back to 60 before the period is computed.
            if (filedRate <= 0)
            {
                filedRate = 60;
            }

            double dclkMin = GetDclkTMin(filedRate);
            // 根据刷新率计算得到的理论最小频率
            return Math.Round(1 / (dclkMin * 8) * 1000, 2);
        }

        /// <summary>
        /// 获取最小的T
        /// </summary>
        public override double GetDclkTMin()
        {
            // Uses the rate from GetMaxFrequency; calling it rewrites TDclkFreMin as a side
            // effect.
            float fieldRate = GetMaxFrequency(); //从FiledFrequency获取最大值
            double t = GetDclkTMin(fieldRate);
            return t;
        }

        /// <summary>
        ///  根据指定刷新率获取最小的T
        /// </summary>
        public override double GetDclkTMin(float filedRate)
        {
            if (filedRate <= 0)
            {
                filedRate = 60;
            }

            // Inverts the refresh formula: subtract VsFrontporchNs from 1e9 / rate, then divide by
            // the cycle sum and by 4. With no front porch, 100 Hz and a cycle sum of 625, this
            // gives 1e7 / 625 / 4 = 4000. The uint cast when storing drops any fraction.
            double x = (Math.Pow(10, 9) / filedRate - VsFrontporchNs) / (46 + ConfgDcyc + 16 * ScanNum * DataOutDcyc + ScanNum * 2 + 2) / (8 / 2.0);
            _receiverCard.ConstData.CapabilityParam.TDclkFreMin = (uint)x;
            return x;
        }

        public override double GetGclkFreMin()
        {
            // Lower bound is DclkFreMin / 124 but never below 5; 1240 gives 10, while 248 gives 2
            // and is raised to 5.
            return DclkFreMin / 124.0 < 5 ? 5 : DclkFreMin / 124.0;
        }
        public override double GetGclkFreMax()
        {
            // Upper bound is 31 times DclkFreMax, capped at 120; 3 gives 93 and 5 gives 120.
            return 31.0 * DclkFreMax > 120 ? 120 : 31.0 * DclkFreMax;
        }
        /// <summary>
        /// DclkClock sets DclkFreMax to 125 over the smallest key, rounded to one place, so keys 5
        /// and 10 give 25. BrightEfficiency takes the minimum over all entries, and RefreshRate
        /// refreshes both. Other values do nothing; exceptions, such as Min over an empty
        /// CardParam, are logged, not thrown.
        /// </summary>
        public override void UpdateGlobalParam(ReceiverParamEnum paramEnum)
        {
            try
            {
                switch (paramEnum)
                {
                    case ReceiverParamEnum.DclkClock:
                        DclkFreMax = Math.Round(125.0f / CardParam.Select(x => x.DclkClock.Key)
                            .ToList().Min(), 1);
                        break;
                    case ReceiverParamEnum.BrightEfficiency:
                        BrightEfficiency = CardParam.Select(x => x.BrightEfficiency).ToList().Min();
                        break;
                    case ReceiverParamEnum.RefreshRate:
                        DclkFreMax = Math.Round(125.0f / CardParam.Select(x => x.DclkClock.Key)
                            .ToList().Min(), 1);
                        BrightEfficiency = CardParam.Select(x => x.BrightEfficiency).ToList().Min();

                        break;
                }
            }
            catch (Exception e)
            {
                LogHelper.WriteLog(new MsgInfo() { Caption = $"MBS7264_ND场频3.0更新参数异常=>UpdateGlobalParam", Content = e.Message, ErrLevel = ErrLevel.Error });
            }
        }

        /// <summary>
        /// Copies the selected entry's value for one parameter into every entry;
        /// DataTrueSamplePoint maps to DclkPahse. Nothing is copied while IsEditing is set, and
        /// failures are logged under the same caption as UpdateGlobalParam.
        /// </summary>
        public override void SynAllFreParam(ReceiverParamEnum paramEnum)
        {
            try
            {
                if (Common.Params.ConstValue.Instance.IsEditing)
                {
                    return;
                }
                switch (paramEnum)
                {
                    case ReceiverParamEnum.BlankTime:
                        CardParam.ForEach(x => x.BlankTime = CardParam[SelectIndex].BlankTime);
                        break;
                    case ReceiverParamEnum.DblankStart:
                        CardParam.ForEach(x => x.BalnkStartTimecbb = CardParam[SelectIndex].BalnkStartTimecbb);
                        break;
                    case ReceiverParamEnum.RowChangPointEndLab:
                        CardParam.ForEach(x => x.RowChangPointEndLabCbb = CardParam[SelectIndex].RowChangPointEndLabCbb);
                        break;
                    case ReceiverParamEnum.RowCtrlEnd:
                        CardParam.ForEach(x => x.RowCtrlEndCbb = CardParam[SelectIndex].RowCtrlEndCbb);
                        break;
                    case ReceiverParamEnum.DclkDuty:
                        CardParam.ForEach(x => x.DclkDuty = CardParam[SelectIndex].DclkDuty);
                        break;
                    case ReceiverParamEnum.DataTrueSamplePoint:
                        CardParam.ForEach(x => x.DclkPahse = CardParam[SelectIndex].DclkPahse);
                        break;
                }
            }
            catch (Exception e)
            {
                LogHelper.WriteLog(new MsgInfo() { Caption = $"MBS7264_ND场频3.0更新参数异常=>UpdateGlobalParam", Content = e.Message, ErrLevel = ErrLevel.Error });
            }
        }

        /// <summary>
        /// After the base fill, the calculator writes capability values into the shared card in a
        /// fixed order. SetPreNumer with 20 runs first, ShiftUnitCount is pinned to 320, and then
        /// come the per-scan, per-VS, gray-depth, total and efficiency figures. The last getters
        /// take no card argument, so keep this order. Returns true whatever the base returned.
        /// </summary>
        public override bool FilledModuleInfoToScanBoardProperty()
        {
            base.FilledModuleInfoToScanBoardProperty();
            Chip_MBS7264_ND_Pro.Capability.SupportFrequencyV2_1.Chip_MBS7264_ND_Caculator ireplaceMcuCaculator = new Chip_MBS7264_ND_Pro.Capability.SupportFrequencyV2_1.Chip_MBS7264_ND_Caculator();

            //添加内置计算属性及点亮计算
            ireplaceMcuCaculator.SetPreNumer(_receiverCard, 20);
            _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 320; //ShiftUnits(扫数*厂家配置)>=判断扫描模式(厂家配置)
            _receiverCard.ConstData.CapabilityParam.GclkCountPerScan = (UInt32)ireplaceMcuCaculator.GetGclkNumPerScan(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.RefNumPerVs = (UInt32)ireplaceMcuCaculator.GetRefNumPerVs(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.GrayDepth = (UInt32)ireplaceMcuCaculator.GetGrayDepth(_receiverCard);
            // Cast to ushort; IReplacecbbAddress later splits it into two bytes.
            _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan =
                (ushort)ireplaceMcuCaculator.GetTotalGclkUnitNumPerScan();
            _receiverCard.ConstData.CapabilityParam.TotalUnitCount =
                (UInt32)ireplaceMcuCaculator.GetTotalUnitNumPerSubfield();
            _receiverCard.ConstData.CapabilityParam.BrightEfficiency = ireplaceMcuCaculator.GetBrightEfficiency();
            return true;
        }

        /// <summary>
        /// Once distribution finishes, capability is recomputed for the shared card at 60 Hz; that
        /// result is discarded and true is returned.
        /// </summary>
        public override bool UpdateScanBoardParamAfterDistributionFinish(AutoSetStepParam param)
        {
            base.UpdateScanBoardParamAfterDistributionFinish(param);
            Chip_MBS7264_ND_Pro.Capability.SupportFrequencyV2_1.Chip_MBS7264_ND_Caculator IreplaceMcu = new Chip_MBS7264_ND_Pro.Capability.SupportFrequencyV2_1.Chip_MBS7264_ND_Caculator();
            IreplaceMcu.UpdateCapability<bool>(_receiverCard, 60f);
            return true;
        }

        public override bool UpdateScanBoardParamAfterScanSetting(AutoSetStepParam param)
        {
            base.UpdateScanBoardParamAfterScanSetting(param);
            // The result comes from the auto-set helper, which is given this plugin's
            // updateCapability.
            return Chip_MBS7264_ND_AutoSetProperty.UpdateScanBoardParamAfterScanSetting(this.updateCapability, param);
        }

        /// <summary>
        /// Each call makes a new calculator and forwards the arguments unchanged.
        /// </summary>
        public override object UpdateCapability<T1>(params object[] param)
        {
            Chip_MBS7264_ND_Pro.Capability.SupportFrequencyV2_1.Chip_MBS7264_ND_Caculator caculate = new Chip_MBS7264_ND_Pro.Capability.SupportFrequencyV2_1.Chip_MBS7264_ND_Caculator();
            return caculate.UpdateCapability<T1>(param);
        }
        /// <summary>
        /// Repeats the calculation sequence of FilledModuleInfoToScanBoardProperty. The card
        /// argument goes only to the base call; the computed values land in _receiverCard.
        /// </summary>
        public override void UpdateScanParamBeforeReturnScanSetting(ReceiverCard card)
        {
            base.UpdateScanParamBeforeReturnScanSetting(card);
            Chip_MBS7264_ND_Pro.Capability.SupportFrequencyV2_1.Chip_MBS7264_ND_Caculator ireplaceMcuCaculator = new Chip_MBS7264_ND_Pro.Capability.SupportFrequencyV2_1.Chip_MBS7264_ND_Caculator();

            //添加内置计算属性及点亮计算
            ireplaceMcuCaculator.SetPreNumer(_receiverCard, 20);
            _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 320; //ShiftUnits(扫数*厂家配置)>=判断扫描模式(厂家配置)
            _receiverCard.ConstData.CapabilityParam.GclkCountPerScan = (UInt32)ireplaceMcuCaculator.GetGclkNumPerScan(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.RefNumPerVs = (UInt32)ireplaceMcuCaculator.GetRefNumPerVs(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.GrayDepth = (UInt32)ireplaceMcuCaculator.GetGrayDepth(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan =
                (ushort)ireplaceMcuCaculator.GetTotalGclkUnitNumPerScan();
            _receiverCard.ConstData.CapabilityParam.TotalUnitCount =
                (UInt32)ireplaceMcuCaculator.GetTotalUnitNumPerSubfield();
            _receiverCard.ConstData.CapabilityParam.BrightEfficiency = ireplaceMcuCaculator.GetBrightEfficiency();
        }
    }
}
