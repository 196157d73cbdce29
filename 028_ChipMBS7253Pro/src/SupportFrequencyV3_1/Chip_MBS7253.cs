/*
 * Configures the MBS7253 driver chip for the version 3.1 field-frequency scheme: it derives timing
 * limits and per-frequency parameters and patches the byte frames sent to scan boards. Most work
 * goes through one shared receiver card object, whose capability values, register groups and send
 * buffers many methods read and write. The frame patchers let the base class fill a frame first
 * and then overwrite chip-specific offsets, and SetRegisterBadPoint builds the display, bad-point
 * and power-on frames by chaining them. Frequency derivation halves refresh counts step by step
 * along SpecialFreList, and the smart-setting hooks recompute capability values through
 * Chip_MBS7253_Caculator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ChipCommon.Attributes;
using Chip_MBS7253_Pro.ExtendProperties;
using ChipCommon.Enums;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Chip_MBS7253_Pro.SupportFrequency2_1;
using Nova.DMLayer.Object.RegValue;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.SILayer.HardwareWrapper;
using Common.Log;
using Nova.DMLayer.Object.ScanBoard;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.Utilities;
using ScanBoardAccessor;
using ChipCommon.Instances;
using Chip_MBS7253_Pro.SupportFrequency;
using Common.Params;
using Common.Public.Enums;
using Nova.DMLayer.Object.Cabinet;
using Common.SmartSetting;
using Common.SmartSetting.CommonData;

namespace Chip_MBS7253_Pro.SupportFrequencyV3_1
{
    /// <summary>
    /// Registers the class as the MBS7253 chip plugin for the 3.1 field-frequency version and
    /// names, by assembly and full type name, the UI and capability-update types that go with it.
    /// </summary>
    [ChipPlugin("MBS7253", "1", true, "1.0.0.1", "222222", MainFrmDllFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.CommonUI.UC_FrequencyContent", AddFrequencyFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs.AddFrequency_CPNZSY3_1", UpdateCapabilityFullName = "ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp", VsFreqVersion = FreVerionEnum.新场频3_1)]
    public class Chip_MBS7253 : ChipAbstract3<Chip_MBS7253_Capability>, ICommunication2, IConvertChipReadDataFromScanBoard, ICommonCbbInterface
    {

        /// <summary>
        /// The card is read once, when the field is initialized, so later writes by this class go
        /// to that object even if the shared instance property is pointed elsewhere afterwards.
        /// </summary>
        private ReceiverCard _receiverCard = Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance; //单卡发送数据体

        /// <summary>
        /// Vsync节点之前节点数；公司默认16
        /// </summary>
        private const int VsyncDcyc = 16;
        /// <summary>
        /// 配置节点；公司定义＝16
        /// </summary>
        private const int PreConfgDcyc = 16;
        /// <summary>
        ///帧尾节点；公司定义=2
        /// </summary>
        private const int EndDcyc = 2;
        /// <summary>
        /// 换行点；公司定义=2
        /// </summary>
        private const int ChangeLDcyc = 2;

        #region 置空引用

        /// <summary>
        /// 清空模型缓存的引用
        /// </summary>
        protected override void ClearCardParamReferences()
        {
            // Each per-frequency parameter model drops its own references before the base class
            // clears its part.
            foreach (var item in CardParam)
            {
                item.ClearReferences();
            }

            base.ClearCardParamReferences();
        }

        /// <summary>
        /// 写寄存器UserControl的数据上下文的引用置空
        /// </summary>
        protected override void ClearRegisterVMReferences()
        {
            // The null-conditional makes a null Register list compare as false, so the loop is
            // skipped for both null and empty lists.
            if (Register?.Count > 0)
            {
                foreach (var item in Register)
                {
                    // Only register controls whose data context is the MBS7253 extended view model
                    // are cleared; any other context is left alone.
                    if (item.UC_Resister?.DataContext is UC_MBS7253_ExtendViewModel viewModel)
                    {
                        viewModel.ClearReferences();
                    }
                }
            }

            base.ClearRegisterVMReferences();
        }
        #endregion
        /// <summary>
        /// Patches the 02 frame in place after the base class has filled it, so the values set here
        /// override the base ones.
        /// </summary>
        public override void IReplace02Address(ref byte[] data, bool isSmartMode = false)
        {
            // Frames shorter than 512 bytes are returned untouched, because the highest offset
            // written below is 425.
            if (data == null || data.Length < 512)
            {
                return;
            }
            base.IReplace02Address(ref data, isSmartMode);

            if (isSmartMode)
            {
                // The smart-mode flag is only ever set to 1 here, never cleared, so a non-smart
                // call leaves whatever the base wrote.
                data[260] = 1;
            }

            //根据UpDw值区分置灰还是点灭，当Red[2][15]=1则表示点灭，否则置灰
            data[147] = _receiverCard.ConstData.ChipRegisterGroups[8].Red.GetBitsValue(15, 15) == 1 ? (byte)1 : (byte)0;
            // Offsets 402, 394 and 395 get fixed values, while 147, 59 and 425 are taken from the
            // card's register groups and capability.
            data[402] = 20;
            // SubFields is cast to byte, so only its low 8 bits reach the frame.
            data[59] = (byte)_receiverCard.ConstData.CapabilityParam.SubFields;
            // Bit 11 of group 2's red register picks the value: 5 when the bit is 1, 4 when it is
            // 0.
            data[425] = (byte)(_receiverCard.ConstData.ChipRegisterGroups[2].Red.GetBitsValue(11, 11) == 1 ? 5 : 4);
            data[394] = 64;
            data[395] = 1;
        }

        /// <summary>
        /// Runs after parameter initialization and corrects only the currently selected frequency
        /// point.
        /// </summary>
        public override void AfterInitParam()
        {
            base.AfterInitParam();
            //参数校正
            CardParam[SelectIndex].SetParamStatus();
            // The decode ranges are updated between the two SetParamStatus passes, so the second
            // pass checks the status against the new ranges.
            CardParam[SelectIndex].UpdateDecodeParamRange();
            //纠正消隐时间的范围等
            CardParam[SelectIndex].SetParamStatus();
        }

        /// <summary>
        /// Builds the cbb frame for normal display: base fill, then chip timing values written as
        /// little-endian 16-bit pairs (low byte first).
        /// </summary>
        public override void IReplacecbbAddress(byte[] data, bool isSmartMode = false)
        {
            // Frames shorter than 1024 bytes are returned untouched.
            if (data == null || data.Length < 1024)
            {
                return;
            }

            base.IReplacecbbAddress(data, isSmartMode);

            Chip_MBS7253_Caculator cal = new Chip_MBS7253_Caculator();
            // The LAT line-change point is computed once here and written to two pairs of offsets,
            // 93/94 and 105/106.
            int lineUnitNumPerScan = cal.GetLineOpUnitNumPerScan(_receiverCard);
            // GCLK clock ratio is M divided by the product N*G*DIV, done in float, e.g. M=100,
            // N=1, G=1, DIV=2 gives 50.
            float GclkClock = (_receiverCard.ConstData.CapabilityParam.GclkFreqM * 1.0f) / (
                _receiverCard.ConstData.CapabilityParam.GclkFreqN * _receiverCard.ConstData.CapabilityParam.GclkFreqG * _receiverCard.ConstData.CapabilityParam.GclkFreqDIV);
            // Adds the DCLK cycles spent before the GCLK run (group 7 red bits 7..0, the 16
            // pre-config cycles and group 1 red bits 9..0), converted to GCLK units, to the
            // per-scan GCLK total, then truncates. E.g. (20+16+100)/50 = 2.72, plus 300 gives 302.
            int totalGclkUnitNumPerScan =
                (int)((_receiverCard.ConstData.ChipRegisterGroups[7].Red.GetBitsValue(7, 0) + PreConfgDcyc + _receiverCard.ConstData.ChipRegisterGroups[1].Red.GetBitsValue(9, 0)) / GclkClock +
                      _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan);
            // The base defaults are written again before the chip-specific bytes below, so the
            // overrides that follow are the values left in the frame.
            base.IReplacecbbAddress(data, isSmartMode);
            data[8] = (byte)_receiverCard.ConstData.CapabilityParam.DclkHighRatio;//DCLKHighRatio
            data[56] = 18; //cbb要求修改配置
            data[62] = (byte)(_receiverCard.ConstData.CapabilityParam.ShiftUnitCount);
            data[63] = (byte)(_receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);
            // The blank time is converted to DCLK unit cycles before being split into low byte
            // (64) and high byte (65).
            data[64] = (byte)(_receiverCard.ConstData.DecodeParamCBB.BlankTime / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle);//消隐
            data[65] = (byte)(_receiverCard.ConstData.DecodeParamCBB.BlankTime / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle >> 8);
            data[66] = 40; //cbb要求修改配置
            // The cascade node position reuses the shift unit count that is also written to 62/63.
            data[76] = (byte)_receiverCard.ConstData.CapabilityParam.ShiftUnitCount; //级联控制节点位置
            data[77] = (byte)(_receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);
            data[80] = 37; //换行点
            data[81] = 0;
            data[82] = 37;
            data[83] = 0;
            data[84] = 37;
            // The raw GCLK total goes to 91/92 and 111/112, while the adjusted total from above
            // goes to 95/96 and 115/116.
            data[91] = (byte)_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan;//换GCLK点
            data[92] = (byte)(_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan >> 8);
            data[93] = (byte)lineUnitNumPerScan; //拆分LAT换行点
            data[94] = (byte)(lineUnitNumPerScan >> 8);
            data[95] = (byte)totalGclkUnitNumPerScan; //拆分GCLK换gclk的点
            // The value is cast to short before shifting, so only its low 16 bits feed the high
            // byte.
            data[96] = (byte)((short)totalGclkUnitNumPerScan >> 8);
            data[105] = (byte)lineUnitNumPerScan;
            data[106] = (byte)(lineUnitNumPerScan >> 8);
            data[111] = (byte)_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan;
            data[112] = (byte)(_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan >> 8);
            data[115] = (byte)totalGclkUnitNumPerScan;
            data[116] = (byte)((short)totalGclkUnitNumPerScan >> 8);
            data[123] = 18; //级联采样，同消隐
            data[134] = 3; //LE点跳变采数据
            // The sampling node is the DCLK unit cycle minus the DCLK phase, e.g. 10 - 3 gives 7,
            // written as 7 and 0.
            data[138] = (byte)(_receiverCard.ConstData.CapabilityParam.DclkUnitCycle - _receiverCard.ConstData.CapabilityParam.DclkPhase); //采数据使能节点
            data[139] = (byte)((_receiverCard.ConstData.CapabilityParam.DclkUnitCycle - _receiverCard.ConstData.CapabilityParam.DclkPhase) >> 8);
            data[140] = 7;
            data[161] = 0; //黑场点在第0行发送开始
            //Cbb要求修改
            data[164] = 1; //黑场点在行首开始点灭 			
            
            // Offset 161 is set to 0 twice, so the later write with the frame-end alignment note
            // is the final one.
            data[169] = 0;
            data[161] = 0; //enDcycle 帧尾解码点和开启时间点需要对齐
        }
        /// <summary>
        /// IReplacecbbAddress针对解码参数处理
        /// </summary>
        /// <param name="data"></param>
        /// <param name="isSmartMode">智能模式标志位<see cref="isSmartMode"/>是否智能模式，默认不是</param>
        public void IReplacecbbBadPoint(byte[] data, bool isSmartMode = false)
        {

            // Starts from the full display frame and changes only the decode-related offsets, so
            // every other byte matches what IReplacecbbAddress produced.
            IReplacecbbAddress(data, isSmartMode);
            // Unlike the display frame, the blank time here is written raw and not divided by the
            // DCLK unit cycle.
            data[64] = (byte)_receiverCard.ConstData.DecodeParamCBB.BlankTime;
            data[65] = (byte)((uint)_receiverCard.ConstData.DecodeParamCBB.BlankTime >> 8);
            data[66] = 40;
            data[67] = 0;
            data[80] = 37;
            data[81] = 0;
            data[82] = 37;
            data[83] = 0;
            data[84] = 37;
            // Sampling mode 8 replaces the 18 used by the display frame.
            data[123] = 8; //解码采样
        }

        /// <summary>
        /// 过温唤醒处理
        /// </summary>
        /// <param name="data"></param>
        /// <param name="isSmartMode"></param>
        public static void IReplacecbbPowerOn(byte[] data, bool isSmartMode = false)
        {
            // The power-on frame differs from the base fill only at offset 56, which gets 22 where
            // the display frame has 18.
            data[56] = 22;
        }

        /// <summary>
        /// Rebuilds the seven bad-point register groups and the three cbb send buffers (display,
        /// bad point, power on) on the shared card.
        /// </summary>
        public void SetRegisterBadPoint(bool isSmartMode = false)
        {
            // Slots 0..6 take Clone() of groups 0, 2, 9, 10, 1, 9, 10; groups 9 and 10 each appear
            // twice, in slots 2/3 and 5/6.
            _receiverCard.ConstData.ChipRegisterBadPoint = new RegValueGroup[7];
            _receiverCard.ConstData.ChipRegisterBadPoint[0] = _receiverCard.ConstData.ChipRegisterGroups[0].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[1] = _receiverCard.ConstData.ChipRegisterGroups[2].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[2] = _receiverCard.ConstData.ChipRegisterGroups[9].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[3] = _receiverCard.ConstData.ChipRegisterGroups[10].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[4] = _receiverCard.ConstData.ChipRegisterGroups[1].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[5] = _receiverCard.ConstData.ChipRegisterGroups[9].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[6] = _receiverCard.ConstData.ChipRegisterGroups[10].Clone();
            //R（消点组0）
            //G（消点组1）
            //B（消点组2）
            //R（消点组4）
            //G（消点组5）
            //B（消点组6）消点模式：0--非点变，1--点变
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.GammaBaseValue, 1, 11, 11, 1);
            // Slots 2/3 and 5/6 start from the same groups but get opposite values in the 15,15
            // field (0 versus 1), which is what sets the two sets apart; slots 1 and 4 get 1 in
            // the 11,11 field.
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.GammaBaseValue, 2, 15, 15, 0);
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.GammaBaseValue, 3, 15, 15, 0);
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.GammaBaseValue, 4, 11, 11, 1);
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.GammaBaseValue, 5, 15, 15, 1);
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.GammaBaseValue, 6, 15, 15, 1);

            // The display and power-on LAT RAM lists hold the same 22 entries; the bad-point list
            // holds 8.
            _receiverCard.ConstData.LatRamPowerOn = new byte[] { 0x4, 0x5, 0x6, 0x7, 0x8, 0x9, 0xB, 0xC, 0x1F, 0xE, 0xF, 0x10, 0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x18, 0x19, 0x1B };
            _receiverCard.ConstData.LatRamDisplay = new byte[] { 0x4, 0x5, 0x6, 0x7, 0x8, 0x9, 0xB, 0xC, 0x1F, 0xE, 0xF, 0x10, 0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x18, 0x19, 0x1B };
            _receiverCard.ConstData.LatRamBadPoint = new byte[] { 0x4, 0x6, 0xE, 0xF, 0x6, 0xE, 0xF, 0x0 };
            // Each buffer is a fresh ScanboardCbbData result, so the patch applied to one does not
            // affect the other two.
            _receiverCard.Scanboard02Info.SendDataDisplay = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbAddress(_receiverCard.Scanboard02Info.SendDataDisplay);
            _receiverCard.Scanboard02Info.SendDataBadPoint = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbBadPoint(_receiverCard.Scanboard02Info.SendDataBadPoint);
            _receiverCard.Scanboard02Info.SendDataPowerOn = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            // The power-on patch is static and only writes offset 56.
            IReplacecbbPowerOn(_receiverCard.Scanboard02Info.SendDataPowerOn);
        }

        /// <summary>
        /// 该ic场频3.1已使用，修复3.1场频范围
        /// </summary>
        /// <param name="targetFieldRate"></param>
        /// <returns></returns>
        public override bool RefNumSelectFreDerive(float targetFieldRate)
        {
            //先用参考原理得到对应的G值，再用G值在频率与GVE原理里找到对应的prenum
            _sampleConfig = new SampleConfig();
            // Keeps only the preset fixed frequencies that also appear in SpecialFreList, in
            // FrequencyDefaults order; with no match the derivation fails.
            List<float> orginList = FrequencyDefaults.Select(x => x.FixedValue).Where(x => SpecialFreList.Contains(x)).ToList();
            if (orginList == null || orginList.Count == 0)
            {
                return false;
            }
            //取最大频率
            float originFre = orginList[orginList.Count - 1];
            // The chosen frequency's position in FrequencyDefaults selects which CardParam
            // supplies the starting refresh counts and gray depth.
            int index = FrequencyDefaults.Select(x => x.FixedValue).ToList().IndexOf(originFre);
            CardParam[index].SaveUIParamToReceiverCard();
            int partnumpervs = CardParam[index].PartNumPerRef;
            int grayDepth = CardParam[index].GrayDepth;
            int fullrefresh = CardParam[index].RefNumPer;
            // Each step up SpecialFreList halves both refresh counts with integer division and
            // lowers gray depth by one. E.g. list [60,120,240], start 60, target 100, counts 64/8,
            // depth 14: one step gives 32/4, depth 13, at 120.
            while (originFre < targetFieldRate)
            {
                partnumpervs /= 2;
                fullrefresh /= 2; //整屏刷新次数
                grayDepth--;
                int originIndex = SpecialFreList.IndexOf(originFre);
                originFre = SpecialFreList[originIndex + 1];
            }

            // An overshoot costs one more halving: in the example 120 > 100 gives 16/2, depth 12.
            // A target below the start skips the loop and is halved once here.
            if (originFre > targetFieldRate)
            {
                partnumpervs /= 2;
                fullrefresh /= 2;
                grayDepth--;
            }

            _sampleConfig.RefNumPerVs = partnumpervs;
            _sampleConfig.GrayDepth = grayDepth;
            _sampleConfig.Fullrefresh = fullrefresh;

            // A target that is itself a special frequency needs no PMN search; otherwise PMNFind
            // searches from the special frequency reached above to the target.
            if (SpecialFreList.Contains(targetFieldRate))
            {
                return true;
            }

            return PMNFind(originFre, targetFieldRate);
        }

        //更新pmn到选中的频率
        public override void UpdatePMNToSelectFreq(SampleConfig sample, int index)
        {
            // A null sample leaves the frequency point unchanged.
            if (sample == null)
            {
                return;
            }
            // The DCLK item whose key equals the sample's unit cycle is chosen; with no match
            // FirstOrDefault yields the default value.
            CardParam[index].DclkClock = CardParam[index].DclkClock_ItemSourse.FirstOrDefault(x => x.Key == sample.DclkUnitcycle);
            CardParam[index].GrayDepth = sample.GrayDepth;
            // The refresh count is clamped to 16..128 on the sample object itself, so the caller's
            // sample also sees the clamped value.
            if (sample.RefNumPerVs < 16)
            {
                sample.RefNumPerVs = 16;
            }
            if (sample.RefNumPerVs > 128)
            {
                sample.RefNumPerVs = 128;
            }
            CardParam[index].PartNumPerRef = sample.RefNumPerVs;
            CardParam[index].RefNumPer = sample.Fullrefresh;
        }
        #region 读板卡参数

        /// <summary>
        /// Card data read from the scan board is parsed by the 3.1 variant of the analysis.
        /// </summary>
        public override void AnalysisChipRelatedData(CabinetConvertHelper.RecviverCardReadParam readScanBoardParam, ref ReceiverCard card)
        {
            AnalysisChipRelatedDataV3_1(readScanBoardParam, ref card);
        }
        #endregion

        /// <summary>
        /// Recomputes the capability of every preset frequency from its maximum range value;
        /// CardParam must have at least as many entries as FrequencyDefaults.
        /// </summary>
        public override void UpdateAllPreinstallsParams()
        {
            if (FrequencyDefaults == null)
            {
                return;
            }

            for (int i = 0; i < FrequencyDefaults.Count; i++)
            {
                //对frequency模型赋值频点首次设计分析的对象
                DclkFreMin = GetDclkFreMin();
                // Each frequency point is saved to the card before its capability update, so the
                // update runs on that point's values.
                CardParam[i].SaveUIParamToReceiverCard();
                //将频率的fix值赋进去并计算生成scan
                CardParam[i].UpdateCapability(CardParam[i].GetFrequencyModel().RangeValueMax);
            }
        }

        /// <summary>
        /// 厂家新建是当初选择的频率点 通过计算频率折算得到新增频率值
        /// </summary>
        public override double GetRefeshVsFreMax()
        {
            // Inverse of GetDclkTMin with the DCLK period 125/DclkFreMax. E.g. DclkFreMax 12.5
            // gives 10; with ScanNum 32, ConfgDcyc 16, DataOutDcyc 20 the cycle sum is 10354,
            // times 10*4 gives 414160; with no front porch 1e9/414160 ≈ 2414.52.
            return Math.Round(Math.Pow(10d, 9) / (125d / DclkFreMax * (8d / 2d) * (32 + ConfgDcyc + 16 * ScanNum * DataOutDcyc + ScanNum * 2 + 2) + VsFrontporchNs), 2);
        }

        public override double GetDclkFreMin()
        {
            var vsRepeatHz = GetMaxFrequency();
            // Converts the minimum DCLK period at the maximum frequency to a rate: 1000/(T*8),
            // rounded to two decimals.
            return Math.Round(1d / (GetDclkTMin(vsRepeatHz) * 8) * 1000, 2);
        }

        public override double GetDclkFreMin(float filedRate)
        {
            // A field rate of zero or below falls back to 60.
            if (filedRate <= 0)
            {
                filedRate = 60;
            }
            double dclkTMin = GetDclkTMin(filedRate);
            // E.g. at 60 Hz with the sample sum 10354 and no front porch, T ≈ 402.42, and
            // 1000/(402.42*8) ≈ 0.31.
            return Math.Round(1d / (dclkTMin * 8) * 1000, 2);
        }

        public override double GetDclkTMin()
        {
            var vsRepeatHz = GetMaxFrequency();
            // Goes through GetDclkTMin(float), so this call also records TDclkFreMin.
            double dclkTMin = GetDclkTMin(vsRepeatHz);
            return dclkTMin;
        }

        public override double GetDclkTMin(float filedRate)
        {
            if (filedRate <= 0)
            {
                filedRate = 60;
            }
            // The frame time in ns (1e9/rate) minus the front porch is spread over the cycle sum
            // and divided by 4. E.g. 60 Hz: 16666666.7/10354/4 ≈ 402.42.
            double dclkMin =
                ((Math.Pow(10d, 9) / filedRate) - VsFrontporchNs) /
                (32 + ConfgDcyc + 16 * ScanNum * DataOutDcyc + ScanNum * 2 + 2) /
                4d;//vrr=0,vrrmax=0，所以Vaparch=0
            //记录最小频率
            _receiverCard.ConstData.CapabilityParam.TDclkFreMin = (uint)dclkMin;
            // The minimum is also stored on the card, truncated to uint (402 in the example), as a
            // side effect of every call.
            return dclkMin;
        }

        public override double GetGclkFreMin()
        {
            // GCLK minimum is the DCLK minimum divided by 124.
            return DclkFreMin / 124;
        }

        public override double GetGclkFreMax()
        {
            // GCLK maximum is 31 times the DCLK maximum, capped at 120; e.g. 3.5 gives 108.5,
            // while 4 would give 124 and is capped.
            if (31 * DclkFreMax > 120)
            {
                return 120;
            }
            else
            {
                return 31 * DclkFreMax;
            }
        }

        /// <summary>
        /// 更新多个频率点的参数
        /// </summary>
        /// <param name="paramEnum"></param>
        public override void UpdateGlobalParam(ReceiverParamEnum paramEnum)
        {
            try
            {
                
                switch (paramEnum)
                {
                    case ReceiverParamEnum.频率:
                        // Uses the smallest DCLK key across all points, so DclkFreMax is the
                        // highest rate any point allows; e.g. key 8 gives 125/8 = 15.625, rounded
                        // to 15.6.
                        DclkFreMax = Math.Round((double)(125f / CardParam.Select(x => x.DclkClock.Key).Min()), 1);
                        break;
                    case ReceiverParamEnum.效率:
                        {
                            // Efficiency is the lowest value among all frequency points.
                            BrightEfficiency = CardParam.Select(x => x.BrightEfficiency).Min();
                            break;
                        }
                    case ReceiverParamEnum.全部:
                        {
                            DclkFreMax = Math.Round((double)(125f / CardParam.Select(x => x.DclkClock.Key).Min()), 1);
                            BrightEfficiency = CardParam.Select(x => x.BrightEfficiency).Min();
                            break;
                        }

                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and not rethrown, leaving the previous DclkFreMax and
                // BrightEfficiency values in place.
                LogHelper.WriteLog(new MsgInfo() { Caption = "MBS7253场频3.0更新参数异常=>UpdateGlobalParam", Content = ex.Message, ErrLevel = ErrLevel.Error });
            }
        }

        //同步所有里面的消隐换行点
        public override void SynAllFreParam(ReceiverParamEnum paramEnum)
        {
            try
            {
                // While editing is in progress nothing is synchronized.
                if (ConstValue.Instance.IsEditing)
                {
                    return;
                }

                switch (paramEnum)
                {
                    case ReceiverParamEnum.消隐:
                        // Each case copies one field from the selected point to every point, the
                        // selected one included.
                        CardParam.ForEach(x => x.BlankTime = CardParam[SelectIndex].BlankTime);
                        break;
                    case ReceiverParamEnum.消隐起始时间:
                        CardParam.ForEach(x => x.BalnkStartTimecbb = CardParam[SelectIndex].BalnkStartTimecbb);
                        break;
                    case ReceiverParamEnum.行切换点结束点位:
                        CardParam.ForEach(x => x.RowChangPointEndLabCbb = CardParam[SelectIndex].RowChangPointEndLabCbb);
                        break;
                    case ReceiverParamEnum.行控制结束点位:
                        CardParam.ForEach(x => x.RowCtrlEndCbb = CardParam[SelectIndex].RowCtrlEndCbb);
                        break;
                    case ReceiverParamEnum.DCLK占空系数:
                        CardParam.ForEach(x => x.DclkDuty = CardParam[SelectIndex].DclkDuty);
                        break;
                    case ReceiverParamEnum.DCLK相位:
                        CardParam.ForEach(x => x.DclkPhase = CardParam[SelectIndex].DclkPhase);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo() { Caption = "MBS7253场频3.0更新参数异常=>UpdateGlobalParam", Content = ex.Message, ErrLevel = ErrLevel.Error });
            }
        }

        /// <summary>
        /// Gives every register view model the full register list, so each can reach all the
        /// others.
        /// </summary>
        public override void UpdateGrainSync()
        {
            if (Register == null)
            {
                return;
            }

            for (int i = 0; i < Register.Count; i++)
            {
                RegisterModel tool = Register[i];
                // Registers without a control are skipped; the data context of the others is cast
                // to IChipCurrentGain, and the cast throws if it is not one.
                if (tool.UC_Resister != null)
                {
                    ((IChipCurrentGain)tool.UC_Resister.DataContext).ListTransfer = Register;
                }
            }
        }

        #region 智能设置

        /// <summary>
        /// ic中点击智能设置，扫描同步之后有ic设置场频相关参数到智能设置。
        /// </summary>
        /// <returns></returns>
        public override bool FilledModuleInfoToScanBoardProperty()
        {
            // SetPreNumer at 20 and the fixed shift unit count of 320 are applied before the
            // getters, which are passed the same card.
            base.FilledModuleInfoToScanBoardProperty();
            Chip_MBS7253_Caculator cal = new Chip_MBS7253_Caculator();
            cal.SetPreNumer(_receiverCard, 20f);
            _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 320;
            _receiverCard.ConstData.CapabilityParam.GclkCountPerScan = (uint)cal.GetGclkNumPerScan(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.RefNumPerVs = (uint)cal.GetRefNumPerVs(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.GrayDepth = (uint)cal.GetGrayDepth(_receiverCard);
            // Each calculator result is cast to the width of its capability field (ushort or
            // uint), so larger values are truncated.
            _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan = (ushort)cal.GetTotalGclkUnitNumPerScan();
            _receiverCard.ConstData.CapabilityParam.TotalUnitCount = (uint)cal.GetTotalUnitNumPerSubfield();
            _receiverCard.ConstData.CapabilityParam.BrightEfficiency = cal.GetBrightEfficiency();
            // The result is always true, whatever the base call returned.
            return true;
        }

        /// <summary>
        /// scan回写发光效率
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public override bool UpdateScanBoardParamAfterDistributionFinish(AutoSetStepParam param)
        {
            base.UpdateScanBoardParamAfterDistributionFinish(param);
            Chip_MBS7253_Caculator cal = new Chip_MBS7253_Caculator();
            // The capability is recomputed at 60 Hz on the shared card; the result is discarded
            // and the method always returns true.
            cal.UpdateCapability<bool>(_receiverCard, 60f);

            return true;
        }

        /// <summary>
        /// 根据ic参数修改扫描设置
        /// </summary>
        /// <returns>返回是否成功更改扫描设置</returns>
        public override bool UpdateScanBoardParamAfterScanSetting(AutoSetStepParam param)
        {
            base.UpdateScanBoardParamAfterScanSetting(param);
            // The result comes from the auto-set helper, given this plugin's updateCapability
            // member and the step parameter.
            return ChipMbs7253AutoSetProperty.UpdateScanBoardParamAfterScanSetting(this.updateCapability, param);
        }

        /// <summary>
        /// 根据输入的参数更改另外的参数
        /// </summary>
        /// <typeparam name="T1"></typeparam>
        /// <param name="param">要更改的参数</param>
        /// <returns>返回泛型不同对象，true返回accessor，false返回capability</returns>
        public override object UpdateCapability<T1>(params object[] param)
        {
            // A new calculator is made for each call, and the parameters are passed through
            // unchanged.
            Chip_MBS7253_Caculator cal = new Chip_MBS7253_Caculator();
            return cal.UpdateCapability<T1>(param);
        }

        /// <summary>
        /// 从扫描设置Form跳转回IC设置前执行的操作
        /// </summary>
        /// <param name="card"></param>
        public override void UpdateScanParamBeforeReturnScanSetting(ReceiverCard card)
        {
            // The card argument goes only to the base call; the recomputation below works on the
            // shared _receiverCard.
            base.UpdateScanParamBeforeReturnScanSetting(card);
            Chip_MBS7253_Caculator cal = new Chip_MBS7253_Caculator();
            // Same sequence as FilledModuleInfoToScanBoardProperty: pre-number at 20, shift units
            // 320, then the derived GCLK, refresh, gray depth, unit totals and efficiency.
            cal.SetPreNumer(_receiverCard, 20f);
            _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 320;
            _receiverCard.ConstData.CapabilityParam.GclkCountPerScan = (uint)cal.GetGclkNumPerScan(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.RefNumPerVs = (uint)cal.GetRefNumPerVs(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.GrayDepth = (uint)cal.GetGrayDepth(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan = (ushort)cal.GetTotalGclkUnitNumPerScan();
            _receiverCard.ConstData.CapabilityParam.TotalUnitCount = (uint)cal.GetTotalUnitNumPerSubfield();
            _receiverCard.ConstData.CapabilityParam.BrightEfficiency = cal.GetBrightEfficiency();
        }
        #endregion
    }
}
