/*
 * Adapts one LED driver chip to the field-rate 3.0 framework. It derives chip register values and
 * capability parameters on the shared receiver card, patches fixed offsets of the CBB and page-02
 * byte buffers sent to the scan board, and computes refresh-rate and DCLK limits for the
 * per-frequency capability list. All methods read and write the same singleton receiver card and
 * chip settings, so each result depends on what earlier calls left there. Several scan-setting
 * steps store the refresh count minus one split across group 13 bit 7 and group 1 bits 6:0, and
 * IReplacecbbAddress reads that split back, so those steps should run before the buffers are
 * built. Capability entries in CardParam are indexed in step with FrequencyDefaults.
 */
using GalaSoft.MvvmLight.Command;
using Nova.DMLayer.Object.ArrayOfDPChipsSetting;
using System.Linq;
using Common.Public.Enums;
using Nova.SILayer.HardwareWrapper;
using System;
using ChipCommon.Attributes;
using Chip_DP3367SCBB_Pro.SupportFrequency2_1;
using Chip_DP3367SCBB_Pro.ViewModel;
using ChipCommon.Helper;
using Common.Log;
using Common.Params;
using Nova.DMLayer.Common;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation;
using Nova.DMLayer.Object.ScanBoard;
using Common.SmartSetting.CommonData;
using ChipCommon.Model;
using Chip_DP3367SCBB_Pro.SupportFrequency;
using Nova.DMLayer.Object;
using Nova.SampleFrameWork.Common;
using ChipCommon.Enums;
using ChipCommon.Interfaces;
using SI.ControllerMode;
using ScanBoardAccessor;

namespace Chip_DP3367SCBB_Pro.SupportFrequency3_0
{
    /// <summary>
    /// Registers the class as a chip plugin through the framework attribute; VsFreqVersion below
    /// returns 3, in line with FVersion30 given here.
    /// </summary>
    [ChipPlugin("DP3367S_ND", "1", true, "1.0.0.1", "222222",
        MainFrmDllFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.CommonUI.UC_FrequencyContent",
        AddFrequencyFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs.AddFrequency_CPNZSY3_1",
        UpdateCapabilityFullName = "ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp",
        VsFreqVersion = FreVerionEnum.FVersion30)]
    public class Chip_DP3367SCBB : ChipAbstract3<SupportFrequency.Chip_DP3367SCBB_Capability>, ICommunication2, IConvertChipReadDataFromScanBoard,
        ICommonCbbInterface
    {
        /// <summary>
        /// 当前接收卡
        /// </summary>
        ReceiverCard _receiverCard = CommonConstValue.Instance.ReceiverCardInstance;
        #region 定义Cbb的常数

        private const int VsyncDcyc = 30;
        /// <summary>
        /// Used as the default logical data-group count in FilledModuleInfoToScanBoardProperty for
        /// every module type other than PascalG8S1Cob01.
        /// </summary>
        private const int PreConfgDcyc = 16;
        private const int EndDcyc = 2;
        private const int ChangeLDcyc = 2;

        #endregion

        /// <summary>
        /// Shared chip setting object; it is passed to every capability calculation, and its
        /// K_ROW_EDGE and K_OPEN_DET flags feed byte 183 of the CBB buffer.
        /// </summary>
        private DPChipsSetting _chipSetting = CommonConstValue.Instance.DPChipsSetting;

        public override float VsFreqVersion
        {
            get { return 3f; }
        }
        /// <summary>
        /// Each capability entry drops its own view-model references before the base class releases
        /// the collection itself.
        /// </summary>
        protected override void ClearCardParamReferences()
        {
            foreach (var cap in CardParam)
            {
                // 先将能力对象内部引用的VM设置为null
                cap.ClearReferences();
            }
            base.ClearCardParamReferences();
        }
        protected override void ClearRegisterVMReferences()
        {
            // The null-conditional count skips the loop when Register is null or empty; only
            // controls whose DataContext is the extended view model are cleared here, the rest is
            // left to the base call.
            if (Register?.Count > 0)
            {
                foreach (var register in Register)
                {
                    if (register.UC_Resister?.DataContext is UC_DP3367SCBB_ExtendViewModel dataContext)
                    {
                        dataContext.ClearReferences();
                    }
                }
            }

            // 调用基类方法，断开 Register 和 UC_Resister
            base.ClearRegisterVMReferences();
        }
        /// <summary>
        /// Builds the bad-point detection register set in ChipRegisterBadPoint, starting from a
        /// copy of the register groups, then regenerates both CBB buffers from the receiver card:
        /// the display one and the bad-point one.
        /// </summary>
        public void SetRegisterBadPoint(bool isSmartMode = false)
        {
            // 备份寄存器组
            _receiverCard.ConstData.ChipRegisterBadPoint = WriteRegisterHelper.CopyRegValueGroup(_receiverCard.ConstData.ChipRegisterGroups);
            // 设置坏点检测相关寄存器值
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 0, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[0].Red.SetBitsValue(7, 7, 1)); //0x02:bit7=1,坏点检测开启
            // Each SetSync call gives the group written, a bit range (15, 0 is the whole word) and
            // a value; the value is computed from the group in brackets, which is not always the
            // one written, e.g. group 2 is written from group 9 and groups 4, 5 and 10 from group
            // 10.
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 0, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[0].Green.SetBitsValue(7, 7, 1));
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 0, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[0].Blue.SetBitsValue(7, 7, 1));
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 1, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[1].Red.SetBitsValue(7, 7, 0)); //0x03:bit7=0,LED短路检测开启
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 1, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[1].Green.SetBitsValue(7, 7, 0));
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 1, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[1].Blue.SetBitsValue(7, 7, 0));
            // These reads come after the writes just above, so bits 6:0 are taken from group 1
            // with bit 7 already cleared; a field of 31, for example, becomes 29.
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 1, 6, 0, _receiverCard.ConstData.ChipRegisterBadPoint[1].Red.GetBitsValue(6, 0) - 2); //0x03:[6:0],line_end,减去2
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 1, 6, 0, _receiverCard.ConstData.ChipRegisterBadPoint[1].Green.GetBitsValue(6, 0) - 2);
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 1, 6, 0, _receiverCard.ConstData.ChipRegisterBadPoint[1].Blue.GetBitsValue(6, 0) - 2);
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 2, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[9].Red.SetBitsValue(7, 5, 4)); //半自动过检逻辑寄存器设置
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 2, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[9].Green.SetBitsValue(7, 5, 4));
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 2, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[9].Blue.SetBitsValue(7, 5, 4));
            // Group 3 bits 7:0 take group 6 bits 7:0 shifted right by two, e.g. 168 becomes 42;
            // bits 15:8 are then copied unshifted from group 6 in the next calls.
            _receiverCard.ConstData.ChipRegisterBadPoint[3].Red = _receiverCard.ConstData.ChipRegisterBadPoint[3].Red.SetBitsValue(7, 0, (_receiverCard.ConstData.ChipRegisterBadPoint[6].Red.GetBitsValue(7, 0) >> 2)); //0x03[7:0]和0x06[7:0]对齐
            _receiverCard.ConstData.ChipRegisterBadPoint[3].Green = _receiverCard.ConstData.ChipRegisterBadPoint[3].Green.SetBitsValue(7, 0, (_receiverCard.ConstData.ChipRegisterBadPoint[6].Green.GetBitsValue(7, 0) >> 2));
            _receiverCard.ConstData.ChipRegisterBadPoint[3].Blue = _receiverCard.ConstData.ChipRegisterBadPoint[3].Blue.SetBitsValue(7, 0, (_receiverCard.ConstData.ChipRegisterBadPoint[6].Blue.GetBitsValue(7, 0) >> 2));
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 3, 15, 8, _receiverCard.ConstData.ChipRegisterBadPoint[6].Red.GetBitsValue(15, 8)); //0x06[15:8]
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 3, 15, 8, _receiverCard.ConstData.ChipRegisterBadPoint[6].Green.GetBitsValue(15, 8));
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 3, 15, 8, _receiverCard.ConstData.ChipRegisterBadPoint[6].Blue.GetBitsValue(15, 8));
            // Groups 4 and 5 are both computed from group 10 with only bit 0 forced, 1 for group 4
            // and 0 for group 5, so their other bits follow group 10.
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 4, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[10].Red.SetBitsValue(0, 0, 1)); //0x04:bit0=1，0x05.bit0=0, 固定值，芯片内部检测使用
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 4, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[10].Green.SetBitsValue(0, 0, 1));
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 4, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[10].Blue.SetBitsValue(0, 0, 1));
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 5, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[10].Red.SetBitsValue(0, 0, 0));
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 5, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[10].Green.SetBitsValue(0, 0, 0));
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 5, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[10].Blue.SetBitsValue(0, 0, 0));
            // Group 10 is rewritten last, after groups 4 and 5 have already been derived from its
            // earlier value.
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 10, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[10].Red.SetBitsValue(1, 1, 1)); //0x0a.bit1=1 使能二次检测
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 10, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[10].Green.SetBitsValue(1, 1, 1));
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 10, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[10].Blue.SetBitsValue(1, 1, 1));
            // Both buffers come from the same ScanboardCbbData call; the display buffer gets the
            // normal CBB patch, called without isSmartMode so its default of false applies, and
            // the bad-point buffer gets that patch plus its own byte 123 value.
            _receiverCard.Scanboard02Info.SendDataDisplay = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbAddress(_receiverCard.Scanboard02Info.SendDataDisplay);
            _receiverCard.Scanboard02Info.SendDataBadPoint = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbBadPoint(_receiverCard.Scanboard02Info.SendDataBadPoint);
        }

        /// <summary>
        /// Base filling runs first; the group count and shift-unit count set here are inputs to the
        /// capability recalculation that follows, whose RefNumPerVs is then split into the
        /// registers.
        /// </summary>
        public override bool FilledModuleInfoToScanBoardProperty()
        {
            base.FilledModuleInfoToScanBoardProperty();
            // PascalG8S1Cob01 modules use 32 groups and 960 shift units; every other driver type
            // uses 16 groups and 16 × 20 = 320 shift units.
            if (_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScreenDriverType == ModuleScreenDriverType.PascalG8S1Cob01)
            {
                _receiverCard.VarData.LogicalDataGroupCount = 32;
                _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 960;
            }
            else
            {
                _receiverCard.VarData.LogicalDataGroupCount = PreConfgDcyc; //16组
                _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = (uint)(_receiverCard.VarData.LogicalDataGroupCount * 20);
            }
            // A new calculator from the 2.1 namespace is created on each call, and the RefNumPerVs
            // read below is taken from the card after it has run.
            var cal = new SupportFrequency2_1.Chip_DP3367SCBB_Caculator();
            cal.UpdateCapability(_receiverCard, 20, false, _chipSetting);
            _receiverCard.ConstData.CapabilityParam.AddrExtend = 5;
            // RefNumPerVs minus one is split across registers: bit 7 goes into group 13 bit 7 and
            // bits 6:0 into group 1 bits 6:0. For RefNumPerVs 200, 199 gives 1 in group 13 and 71
            // in group 1.
            int refnum = (int)_receiverCard.ConstData.CapabilityParam.RefNumPerVs;
            _receiverCard.ConstData.ChipRegisterGroups[13].Red = _receiverCard.ConstData.ChipRegisterGroups[13].Red.SetBitsValue(7, 7, (uint)((refnum - 1) >> 7)); //0x0d
            _receiverCard.ConstData.ChipRegisterGroups[13].Green = _receiverCard.ConstData.ChipRegisterGroups[13].Green.SetBitsValue(7, 7, (uint)((refnum - 1) >> 7));
            _receiverCard.ConstData.ChipRegisterGroups[13].Blue = _receiverCard.ConstData.ChipRegisterGroups[13].Blue.SetBitsValue(7, 7, (uint)((refnum - 1) >> 7));
            _receiverCard.ConstData.ChipRegisterGroups[1].Red = _receiverCard.ConstData.ChipRegisterGroups[1].Red.SetBitsValue(6, 0, (uint)((refnum - 1) & 0x7f)); //0x01
            _receiverCard.ConstData.ChipRegisterGroups[1].Green = _receiverCard.ConstData.ChipRegisterGroups[1].Green.SetBitsValue(6, 0, (uint)((refnum - 1) & 0x7f));
            _receiverCard.ConstData.ChipRegisterGroups[1].Blue = _receiverCard.ConstData.ChipRegisterGroups[1].Blue.SetBitsValue(6, 0, (uint)((refnum - 1) & 0x7f));
            return true;
        }

        /// <summary>
        /// Same refresh-count split as FilledModuleInfoToScanBoardProperty, but the capability is
        /// recalculated with 60f and group 0 bits 6:0 also receive ScanType minus one, e.g. a scan
        /// type of 32 stores 31.
        /// </summary>
        public override bool UpdateScanBoardParamAfterScanSetting(AutoSetStepParam param)
        {
            base.UpdateScanBoardParamAfterScanSetting(param);
            var cal = new SupportFrequency2_1.Chip_DP3367SCBB_Caculator();
            cal.UpdateCapability(_receiverCard, 60f, false, _chipSetting);
            // ScanType is narrowed to a byte before the subtraction, and only bits 6:0 of the
            // result are set.
            byte val = (byte)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            _receiverCard.ConstData.ChipRegisterGroups[0].Red = _receiverCard.ConstData.ChipRegisterGroups[0].Red.SetBitsValue(6, 0, (ushort)(val - 1));
            _receiverCard.ConstData.ChipRegisterGroups[0].Green = _receiverCard.ConstData.ChipRegisterGroups[0].Green.SetBitsValue(6, 0, (ushort)(val - 1));
            _receiverCard.ConstData.ChipRegisterGroups[0].Blue = _receiverCard.ConstData.ChipRegisterGroups[0].Blue.SetBitsValue(6, 0, (ushort)(val - 1));
            int refnum = (int)_receiverCard.ConstData.CapabilityParam.RefNumPerVs;
            _receiverCard.ConstData.ChipRegisterGroups[13].Red = _receiverCard.ConstData.ChipRegisterGroups[13].Red.SetBitsValue(7, 7, (uint)((refnum - 1) >> 7)); //0x0d
            _receiverCard.ConstData.ChipRegisterGroups[13].Green = _receiverCard.ConstData.ChipRegisterGroups[13].Green.SetBitsValue(7, 7, (uint)((refnum - 1) >> 7));
            _receiverCard.ConstData.ChipRegisterGroups[13].Blue = _receiverCard.ConstData.ChipRegisterGroups[13].Blue.SetBitsValue(7, 7, (uint)((refnum - 1) >> 7));
            _receiverCard.ConstData.ChipRegisterGroups[1].Red = _receiverCard.ConstData.ChipRegisterGroups[1].Red.SetBitsValue(6, 0, (uint)((refnum - 1) & 0x7f)); //0x01
            _receiverCard.ConstData.ChipRegisterGroups[1].Green = _receiverCard.ConstData.ChipRegisterGroups[1].Green.SetBitsValue(6, 0, (uint)((refnum - 1) & 0x7f));
            _receiverCard.ConstData.ChipRegisterGroups[1].Blue = _receiverCard.ConstData.ChipRegisterGroups[1].Blue.SetBitsValue(6, 0, (uint)((refnum - 1) & 0x7f));
            return true;
        }

        /// <summary>
        /// Recalculates the capability and the refresh-count split as the scan-setting step does,
        /// then calls SetReg13Bit7To6 on the first capability entry last, after group 13 bit 7 has
        /// been written.
        /// </summary>
        public override bool UpdateScanBoardParamAfterDistributionFinish(AutoSetStepParam param)
        {
            base.UpdateScanBoardParamAfterDistributionFinish(param);
            var cal = new SupportFrequency2_1.Chip_DP3367SCBB_Caculator();
            cal.UpdateCapability(_receiverCard, 60f, false, _chipSetting);
            int refnum = (int)_receiverCard.ConstData.CapabilityParam.RefNumPerVs;
            _receiverCard.ConstData.ChipRegisterGroups[13].Red = _receiverCard.ConstData.ChipRegisterGroups[13].Red.SetBitsValue(7, 7, (uint)((refnum - 1) >> 7)); //0x0d
            _receiverCard.ConstData.ChipRegisterGroups[13].Green = _receiverCard.ConstData.ChipRegisterGroups[13].Green.SetBitsValue(7, 7, (uint)((refnum - 1) >> 7));
            _receiverCard.ConstData.ChipRegisterGroups[13].Blue = _receiverCard.ConstData.ChipRegisterGroups[13].Blue.SetBitsValue(7, 7, (uint)((refnum - 1) >> 7));
            _receiverCard.ConstData.ChipRegisterGroups[1].Red = _receiverCard.ConstData.ChipRegisterGroups[1].Red.SetBitsValue(6, 0, (uint)((refnum - 1) & 0x7f)); //0x01
            _receiverCard.ConstData.ChipRegisterGroups[1].Green = _receiverCard.ConstData.ChipRegisterGroups[1].Green.SetBitsValue(6, 0, (uint)((refnum - 1) & 0x7f));
            _receiverCard.ConstData.ChipRegisterGroups[1].Blue = _receiverCard.ConstData.ChipRegisterGroups[1].Blue.SetBitsValue(6, 0, (uint)((refnum - 1) & 0x7f));
            CardParam[0].SetReg13Bit7To6();
            return true;
        }

        /// <summary>
        /// Buffers shorter than 1024 bytes are returned untouched, before even the base patch runs;
        /// otherwise the base patch is applied first and the offsets below overwrite it. Two-byte
        /// values are written low byte first, so 320 shift units give 64 at byte 62 and 1 at byte
        /// 63.
        /// </summary>
        public override void IReplacecbbAddress(byte[] data, bool isSmartMode = false)
        {
            if (data == null || data.Length < 1024)
            {
                return;
            }
            base.IReplacecbbAddress(data,isSmartMode);
            // 设置CBB参数
            data[56] = 42;
            // 每组点数就是data0Y
            data[62] = (byte)_receiverCard.ConstData.CapabilityParam.ShiftUnitCount; // data0Y
            data[63] = (byte)(_receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);
            // Blank time is expressed in DCLK unit cycles; the same quotient is written at bytes
            // 64–65, 93–94 and 105–106.
            data[64] = (byte)(_receiverCard.ConstData.DecodeParamCBB.BlankTime / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
            data[65] = (byte)((_receiverCard.ConstData.DecodeParamCBB.BlankTime / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle) >> 8);
            data[76] = (byte)_receiverCard.ConstData.CapabilityParam.ShiftUnitCount; // data0X
            data[77] = (byte)(_receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);
            // Byte 84 is 8 when group 11 VRed bits 15:14 are zero, and 4 for any other value of
            // that field.
            data[84] = (byte)(_receiverCard.ConstData.ChipRegisterGroups[11].VRed.GetBitsValue(15, 14) == 0 ? 8 : 4);
            data[91] = (byte)_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan;
            data[92] = (byte)(_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan >> 8);
            data[93] = (byte)(_receiverCard.ConstData.DecodeParamCBB.BlankTime / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle); // 黑场时间cbb时间
            data[94] = (byte)((_receiverCard.ConstData.DecodeParamCBB.BlankTime / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle) >> 8);
            data[105] = (byte)(_receiverCard.ConstData.DecodeParamCBB.BlankTime / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle); // 黑场时间cbb时间
            data[106] = (byte)((_receiverCard.ConstData.DecodeParamCBB.BlankTime / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle) >> 8);
            data[111] = (byte)_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan;
            data[112] = (byte)(_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan >> 8);
            data[123] = 42;
            data[134] = 1;
            // Bytes 138–139 hold DclkUnitCycle minus DclkPhase, low byte first.
            data[138] = (byte)(_receiverCard.ConstData.CapabilityParam.DclkUnitCycle - _receiverCard.ConstData.CapabilityParam.DclkPhase);
            data[139] = (byte)((_receiverCard.ConstData.CapabilityParam.DclkUnitCycle - _receiverCard.ConstData.CapabilityParam.DclkPhase) >> 8);
            data[140] = 7;
            data[162] = 0;
            data[163] = 0;
            data[169] = 0;
            // When group 10 Red bits 7:6 are 0 or 2 the refresh count comes straight from
            // RefNumPerVs; for 1 or 3 it is rebuilt from the split registers as high × 128 + low +
            // 1, so 1 and 71 give 200.
            if (((ushort)_receiverCard.ConstData.ChipRegisterGroups[10].Red.GetBitsValue(7, 6) == 0) ||
                ((ushort)_receiverCard.ConstData.ChipRegisterGroups[10].Red.GetBitsValue(7, 6) == 2))
            {
                data[181] = (byte)_receiverCard.ConstData.CapabilityParam.RefNumPerVs;
                data[182] = (byte)(_receiverCard.ConstData.CapabilityParam.RefNumPerVs >> 8);
            }
            else
            {
                ushort high = (ushort)_receiverCard.ConstData.ChipRegisterGroups[13].Red.GetBitsValue(7, 7);
                ushort low = (ushort)_receiverCard.ConstData.ChipRegisterGroups[1].Red.GetBitsValue(6, 0);
                ushort result = (ushort)(high * 128 + low + 1);
                data[181] = (byte)result;
                // 高8位：右移8 → 再强制转成byte（自动截取低8位）
                data[182] = (byte)(result >> 8);
            }
            //控制帧数
            byte NGene = (byte)(_receiverCard.ConstData.ChipRegisterGroups[11].VRed.GetBitsValue(15, 14) == 0 ? 0 : 1);
            // NGene maps group 11 VRed bits 15:14 to 0 for 0, 2 for 2, and 1 for 1 or 3.
            NGene = (byte)(_receiverCard.ConstData.ChipRegisterGroups[11].VRed.GetBitsValue(15, 14) == 2 ? 2 :NGene );
            byte usefrw = (byte)_receiverCard.ConstData.ChipRegisterGroups[10].Red.GetBitsValue(7, 6); // usefrw[1:0]：
            byte usefrw_mapped;

            // The two-bit field is remapped 0→0, 2→1, 3→2 and 1→3 before being packed into bits
            // 5:4 of byte 183.
            switch (usefrw)
            {
                case 0:  // 二进制00
                    usefrw_mapped = 0;
                    break;
                case 2:  // 二进制10
                    usefrw_mapped = 1;
                    break;
                case 3:  // 二进制11
                    usefrw_mapped = 2;
                    break;
                default: // 其他情况（如01）
                    usefrw_mapped = 3;
                    break;
            }
            byte rowExt = (byte)(_chipSetting.K_ROW_EDGE == 0 ? 0 : 1);
            byte sOpendet = (byte)(_chipSetting.K_OPEN_DET == 0 ? 0 : 1);
            // Byte 183 packs the open-detect flag in bit 7, row-edge in bit 6, the mapped value in
            // bits 5:4, a fixed bit 3 and NGene in the low bits; open-detect 1, row-edge 0, mapped
            // value 2 and NGene 2 give 128 + 32 + 8 + 2 = 170.
            data[183] = (byte)((sOpendet << 7) + (rowExt << 6) + (usefrw_mapped << 4) + NGene + 8);
            data[218] = 20;
            data[219] = 4;
        }

        /// <summary>
        /// Gives every register control's view model the whole Register list; entries without a
        /// control are skipped, and the explicit cast throws InvalidCastException for a DataContext
        /// that does not implement IChipCurrentGain.
        /// </summary>
        public override void UpdateGrainSync()
        {
            if (Register == null)
                return;
            for (int i = 0; i < Register.Count; i++)
            {
                // 将最新值同步到每个寄存器界面中
                var item = Register[i];
                if (item.UC_Resister != null)
                {
                    ((IChipCurrentGain)item.UC_Resister.DataContext).ListTransfer = Register;
                }
            }
        }

        /// <summary>
        /// Unlike the CBB patch, the base page-02 patch runs before the length check, so a buffer
        /// shorter than 512 bytes still receives it but none of the offsets below.
        /// </summary>
        public override void IReplace02Address(ref byte[] data, bool isSmartMode = false)
        {
            base.IReplace02Address(ref data, isSmartMode);
            if (data == null || data.Length < 512)
            {
                return;
            }
            // 设置02下发
            #region 02 Page
            data[402] = 6; //Mapping mode
            // Byte 425 follows bit 1 of group 10 Red in the register groups: 0x55 when it is set,
            // 0x54 when it is clear.
            data[425] = (byte)(_receiverCard.ConstData.ChipRegisterGroups[10].Red.GetBitsValue(1, 1) == 1 ? 0x55 : 0x54); 
            data[493] = 1;   //Device in series,
            #endregion
        }

        /// <summary>
        /// Statuses are set on every entry before decode ranges are updated, and the selected
        /// entry's status is set once more after all ranges have been refreshed.
        /// </summary>
        public override void AfterInitParam()
        {
            #region 执行后续 UI 状态处理
            for (int i = 0; i < CardParam.Count; i++)
            {
                CardParam[i].SetParamStatus();
            }
            for (int i = 0; i < CardParam.Count; i++)
            {
                CardParam[i].UpdateDecodeParamRange();
            }
            CardParam[SelectIndex].SetParamStatus();
            #endregion
        }
        /// <summary>
        /// ScanNum is taken from the module scan type before the switch, so the DCLK and refresh
        /// formulas below use it; transfer states not listed get only the base initialisation.
        /// </summary>
        public override void InitParam(TransferState transferState)
        {
            base.InitParam(transferState);
            ScanNum = (uint)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            switch (transferState)
            {
                // A full load initialises only the first capability entry, from the first register
                // set and first default, then recomputes every preset and pushes the register list
                // to the views.
                case TransferState.FullVsFre:
                    CardParam[0].Init(this, Register[0].Registers, FrequencyDefaults[0]);
                    UpdateAllPreinstallsParams();
                    this.UpdateGrainSync();
                    break;
                case TransferState.AdjustFrp:
                    UpdateAllPreinstallsParams();
                    break;
                // Switching frequency or work mode saves registers first, then the selected
                // entry's UI values, so the capability recalculation sees both.
                case TransferState.SwitchVsFre:
                case TransferState.SwitchWorkMode:
                    this.SaveRegisterDataToReceiver(_receiverCard);
                    CardParam[SelectIndex].SaveUIParamToReceiverCard();
                    CardParam[SelectIndex].UpdateCapability();
                    CardParam[SelectIndex].SetParamStatus();
                    break;
                // VsFreMax becomes the largest FixedValue among the defaults, or 60 when the list
                // is null or empty.
                case TransferState.SetVsFreMax:
                    _receiverCard.ConstData.CabinetConstructionInfo.VsFreMax = FrequencyDefaults?.Count > 0 ? FrequencyDefaults.Max(x => x.FixedValue) : 60f;
                    CardParam[SelectIndex].SaveUIParamToReceiverCard();
                    CardParam[SelectIndex].UpdateCapability();
                    this.SyncRegisterDataToReceiver(_receiverCard);
                    break;
            }
        }

        /// <summary>
        /// The base call appends the entry; the new last entry is then initialised with the
        /// registers of the selected set and the default at the same last index, which requires
        /// FrequencyDefaults to have grown alongside CardParam.
        /// </summary>
        public override void AddItem(AddFrequencyModel addFrequencyModel)
        {
            base.AddItem(addFrequencyModel);
            CardParam[CardParam.Count - 1].Init(this, Register[SelectIndex].Registers, FrequencyDefaults[CardParam.Count - 1]);
            this.UpdateGrainSync();
        }

        public override void EditItem(AddFrequencyModel addFrequencyModel)
        {
            // An unknown frequency, reported as a negative index, is ignored without touching the
            // views.
            var index = FindSelectedFrequencyIndex(addFrequencyModel);
            if (index < 0)
                return;
            CardParam[index].Update(_receiverCard, addFrequencyModel);
            this.UpdateGrainSync();
        }

        /// <summary>
        /// The base removal always runs; only the view sync is skipped for a negative index.
        /// </summary>
        public override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            if (index < 0)
                return;
            this.UpdateGrainSync();
        }

        /// <summary>
        /// The copied last entry is re-initialised from its own registers with the final false
        /// argument, then its capability is recomputed at the model's FixedValue.
        /// </summary>
        public override void CopyItem(AddFrequencyModel addFrequencyModel)
        {
            base.CopyItem(addFrequencyModel);
            var capParam = CardParam![CardParam.Count - 1];
            if (capParam is not null)
            {
                //将复制的寄存器值同步到能力数值寄存器中
                capParam.Init(this, CardParam[CardParam.Count - 1].Registers, addFrequencyModel, false);
                capParam.UpdateCapability(addFrequencyModel.FixedValue);
            }
        }

        #region  Chip_Open带参函数重写

        /// <summary>
        /// 保存数据到接收卡中
        /// </summary>
        /// <param name="receiverCard">接收卡对象</param>
        /// <param name="selectIndex">当前选中的频率下标（主要用于场频3.0）</param>
        public override void SaveRegisterDataToReceiver(ReceiverCard receiverCard, int selectIndex = -1)
        {
            base.SaveRegisterDataToReceiver(receiverCard, selectIndex);
            // DclkHighRatio is the high time as a truncated percentage of the unit cycle; DclkHigh
            // 3 and DclkUnitCycle 8 give 37.5, stored as 37.
            receiverCard.ConstData.CapabilityParam.DclkHighRatio = (uint)((receiverCard.ConstData.CapabilityParam.DclkHigh * 1.0f / receiverCard.ConstData.CapabilityParam.DclkUnitCycle) * 100);
        }
        /// <summary>
        /// Mirrors UpdateScanBoardParamAfterScanSetting with 20f instead of 60f; the card argument
        /// goes only to the base call, and the register writes use the shared field.
        /// </summary>
        public override void UpdateScanParamBeforeReturnScanSetting(ReceiverCard card)
        {
            base.UpdateScanParamBeforeReturnScanSetting(card);
            var cal = new SupportFrequency2_1.Chip_DP3367SCBB_Caculator();
            cal.UpdateCapability(_receiverCard, 20f, false, _chipSetting);
            byte val = (byte)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            _receiverCard.ConstData.ChipRegisterGroups[0].Red = _receiverCard.ConstData.ChipRegisterGroups[0].Red.SetBitsValue(6, 0, (ushort)(val - 1));
            _receiverCard.ConstData.ChipRegisterGroups[0].Green = _receiverCard.ConstData.ChipRegisterGroups[0].Green.SetBitsValue(6, 0, (ushort)(val - 1));
            _receiverCard.ConstData.ChipRegisterGroups[0].Blue = _receiverCard.ConstData.ChipRegisterGroups[0].Blue.SetBitsValue(6, 0, (ushort)(val - 1));
            int refnum = (int)_receiverCard.ConstData.CapabilityParam.RefNumPerVs;
            _receiverCard.ConstData.ChipRegisterGroups[13].Red = _receiverCard.ConstData.ChipRegisterGroups[13].Red.SetBitsValue(7, 7, (uint)((refnum - 1) >> 7)); //0x0d
            _receiverCard.ConstData.ChipRegisterGroups[13].Green = _receiverCard.ConstData.ChipRegisterGroups[13].Green.SetBitsValue(7, 7, (uint)((refnum - 1) >> 7));
            _receiverCard.ConstData.ChipRegisterGroups[13].Blue = _receiverCard.ConstData.ChipRegisterGroups[13].Blue.SetBitsValue(7, 7, (uint)((refnum - 1) >> 7));
            _receiverCard.ConstData.ChipRegisterGroups[1].Red = _receiverCard.ConstData.ChipRegisterGroups[1].Red.SetBitsValue(6, 0, (uint)((refnum - 1) & 0x7f)); //0x01
            _receiverCard.ConstData.ChipRegisterGroups[1].Green = _receiverCard.ConstData.ChipRegisterGroups[1].Green.SetBitsValue(6, 0, (uint)((refnum - 1) & 0x7f));
            _receiverCard.ConstData.ChipRegisterGroups[1].Blue = _receiverCard.ConstData.ChipRegisterGroups[1].Blue.SetBitsValue(6, 0, (uint)((refnum - 1) & 0x7f));
        }
        /// <summary>
        /// Applies the normal CBB patch, then replaces byte 123, which that patch set to 42, with
        /// 6.
        /// </summary>
        private void IReplacecbbBadPoint(byte[] data)
        {
            IReplacecbbAddress(data);
            data[123] = 6; //保存心跳
        }

        #endregion

        #region 频率计算



        /// <summary>
        /// Starts from the last default whose FixedValue is in SpecialFreList and loads its saved
        /// parameters. Each step to the next list entry halves the subfield count and lowers gray
        /// depth by one, and overshooting the target costs one more halving. With list 60, 120,
        /// 240, a start at 60 with 32 subfields and depth 14, and a target of 150, two steps reach
        /// 240 with 8 and 12, the overshoot gives 4 and 11, and PMNFind(240, 150) decides the
        /// result. Targets found in the list return true at once.
        /// </summary>
        public override bool RefNumSelectFreDerive(float targetFieldRate)
        {
            _sampleConfig = new SampleConfig();
            var frequencyDefaultsIsExiSpecialFre = FrequencyDefaults.Select(x => x.FixedValue).Where(x => SpecialFreList.Contains(x)).ToList();
            // False means no default lies in SpecialFreList, and _sampleConfig is left as the
            // freshly constructed instance.
            if (frequencyDefaultsIsExiSpecialFre == null || frequencyDefaultsIsExiSpecialFre.Count == 0)
            {
                return false;
            }
            var previousSelectedFrequencyValue = frequencyDefaultsIsExiSpecialFre[frequencyDefaultsIsExiSpecialFre.Count - 1];
            // The first default holding that value gives the CardParam entry whose values are
            // loaded.
            var previousSelectedFrequencyIndex = FrequencyDefaults.Select(x => x.FixedValue).ToList().IndexOf(previousSelectedFrequencyValue);
            // The halving starts from the card's SubFields and GrayDepth as they stand after this
            // entry has been saved.
            CardParam[previousSelectedFrequencyIndex].SaveUIParamToReceiverCard();
            uint refNumV = _receiverCard.ConstData.CapabilityParam.SubFields;
            uint grayDepth = _receiverCard.ConstData.CapabilityParam.GrayDepth;
            while (previousSelectedFrequencyValue < targetFieldRate)
            {
                refNumV /= 2; //子场减半
                grayDepth--; //灰阶减1
                var specialFreqs = SpecialFreList.IndexOf(previousSelectedFrequencyValue);
                previousSelectedFrequencyValue = SpecialFreList[specialFreqs + 1];
            }
            if (previousSelectedFrequencyValue > targetFieldRate)
            {
                refNumV /= 2;
                grayDepth--;
            }
            _sampleConfig.RefNumPerVs = (int)refNumV;
            _sampleConfig.GrayDepth = (int)grayDepth;
            if (SpecialFreList.Contains(targetFieldRate))
            {
                return true;
            }
            return PMNFind(previousSelectedFrequencyValue, targetFieldRate);
        }


        /// <summary>
        /// Null samples are ignored; DclkClock becomes the first item whose key equals the sample's
        /// unit cycle, or the default item when none matches.
        /// </summary>
        public override void UpdatePMNToSelectFreq(SampleConfig sample, int index)
        {
            if (sample is null) return;
            CardParam[index].DclkClock = CardParam[index].DclkClock_ItemSourse.FirstOrDefault(x => x.Key == sample.DclkUnitcycle);
            CardParam[index].GrayDepth = sample.GrayDepth;
        }

        /// <summary>
        /// 更新预设场频的参数信息
        /// </summary>
        public override void UpdateAllPreinstallsParams()
        {
            // DclkFreMin is recomputed before each entry is saved, so each pass uses the card
            // state left by the previous entry's save and update; each entry is then recomputed at
            // its frequency model's RangeValueMax.
            if (FrequencyDefaults == null) return;
            for (int i = 0; i < FrequencyDefaults.Count; i++)
            {
                // 计算预设场频的参数信息
                base.DclkFreMin = GetDclkFreMin();
                CardParam[i].SaveUIParamToReceiverCard();
                CardParam[i].UpdateCapability(CardParam[i].GetFrequencyModel().RangeValueMax);
            }
        }

        /// <summary>
        /// 获取刷新最高场频
        /// </summary>
        /// <returns>可支持的最高场频</returns>
        public override double GetRefeshVsFreMax()
        {
            // Here nGene is 2 for any nonzero value of field 15:14, the same as GetDclkTMin, so
            // the two methods agree.
            int nGene = _receiverCard.ConstData.ChipRegisterGroups[11].VRed.GetBitsValue(15, 14) == 0 ? 1 : 2;
            // The denominator is the cycles per frame times 125 / DclkFreMax × 8 / nGene, plus
            // VsFrontporchNs. With ScanNum 32, ConfgDcyc 16, DataOutDcyc 20, DclkFreMax 12.5,
            // nGene 1 and no front porch: 46 + 16 + 10240 + 64 + 2 = 10368 cycles, × 80 = 829440,
            // and 1e9 / 829440 ≈ 1205.64.
            double outVsFreMax = Math.Round(Math.Pow(10, 9) / (125 / DclkFreMax * 8 / nGene * (46 + ConfgDcyc + 16 * ScanNum * DataOutDcyc + ScanNum * 2 + 2) + VsFrontporchNs), 2); //返回的最大刷新频率
            return outVsFreMax;
        }

        /// <summary>
        /// 获取最低PixDCLK频率
        /// </summary>
        /// <returns>最低PixDCLK频率</returns>
        public override double GetDclkFreMin()
        {
            // Uses the frequency from GetMaxFrequency; going through GetDclkTMin also stores the
            // truncated period in TDclkFreMin on the card.
            float maxvalue = GetMaxFrequency();
            // Converts the minimum period to a frequency as 1 / (tMin × 8) × 1000, rounded to two
            // decimals; tMin ≈ 200.95 gives about 0.62.
            double outDclkFreMix = Math.Round((1 / (GetDclkTMin(maxvalue) * 8) * 1000), 2);
            return outDclkFreMix;
        }

        /// <summary>
        /// 获取最低PixDCLK频率
        /// </summary>
        /// <param name="filedRate">场频</param>
        /// <returns>最低PixDCLK频率</returns>
        public override double GetDclkFreMin(float filedRate)
        {
            // Non-positive field rates fall back to 60, here and in GetDclkTMin.
            if (filedRate <= 0)
            {
                filedRate = 60;
            }
            double TMin = GetDclkTMin(filedRate);
            double DclkFreMin = Math.Round(1 / (TMin * 8) * 1000, 2);
            return DclkFreMin;
        }

        public override double GetDclkTMin()
        {
            float maxvalue = GetMaxFrequency();
            double tMin = GetDclkTMin(maxvalue);
            return tMin;
        }

        public override double GetDclkTMin(float filedRate)
        {
            if (filedRate <= 0)
            {
                filedRate = 60;
            }
            var nGene = _receiverCard.ConstData.ChipRegisterGroups[11].VRed.GetBitsValue(15, 14) == 0 ? 1 : 2;
            // Inverse of the refresh formula: the frame time minus the front porch is divided by
            // the cycle count and by the integer quotient 8 / nGene, which is 8 or 4. At a rate of
            // 60 with no front porch and the 10368 cycles above: 16666666.67 / 10368 / 8 ≈ 200.95.
            double tMin = (Math.Pow(10, 9) / filedRate - VsFrontporchNs) / (46 + ConfgDcyc + 16 * ScanNum * DataOutDcyc + ScanNum * 2 + 2) / (8 / nGene);
            // Because of this write, every caller, GetDclkFreMin included, also updates the card's
            // TDclkFreMin.
            _receiverCard.ConstData.CapabilityParam.TDclkFreMin = (uint)tMin;
            return tMin;
        }

        public override double GetGclkFreMin()
        {
            // DclkFreMin is clamped up to at least 4; the maximum below is 8 × DclkFreMax capped
            // at 60, so DclkFreMax 12.5 gives 100, cut to 60.
            return DclkFreMin < 4 ? 4 : DclkFreMin;
        }

        public override double GetGclkFreMax()
        {
            return 8 * DclkFreMax > 60 ? 60 : 8 * DclkFreMax;
        }

        #endregion

        /// <summary>
        /// 更新全局参数值（手动调整界面与背景灰度调整界面更新数值）
        /// </summary>
        /// <param name="paramEnum">
        /// 接受类型值
        /// memberDclkSelect = 1                    能力参数更新时调用（单个参数）
        /// membtrFrp = 9                           能力参数更新时调用（单个参数）
        /// visualDclkSelect_Frp = 0                能力参数更新时调用（单个参数）
        /// </param>
        public override void UpdateGlobalParam(ReceiverParamEnum paramEnum)
        {
            // Any exception, such as Min on an empty CardParam, is caught and logged as critical
            // instead of propagated.
            try
            {
                // GrayRow is 1 when group 11 VRed bits 15:14 are zero and 2 otherwise, matching
                // nGene in the frequency formulas.
                int GrayRow = _receiverCard.ConstData.ChipRegisterGroups[11].VRed.GetBitsValue(15, 14) == 0 ? 1 : 2;
                // DclkFreMax is 125 over GrayRow times the smallest DclkClock key across all
                // entries, rounded to one decimal; key 8 with GrayRow 1 gives 15.625, shown as
                // 15.6.
                switch (paramEnum)
                {
                    //手动调整界面PixDCLK频率切换时
                    case ReceiverParamEnum.memberDclkSelect:
                        {
                            //（用于界面频率Dashboard的最大范围值）
                            base.DclkFreMax = Math.Round(125f / (GrayRow * CardParam.Min(x => x.DclkClock.Key)), 1);
                            break;
                        }
                    //手动调整界面FRP切换时
                    case ReceiverParamEnum.membtrFrp:
                        {
                            //（用于界面亮度计算Dashboard的最大范围值）
                            base.BrightEfficiency = CardParam.Min(x => x.BrightEfficiency);
                            break;
                        }
                    //背光频率展示调整界面PixDCLK频率切换时
                    case ReceiverParamEnum.VisualDclkSelect_Frp:
                        {
                            //（用于界面亮度计算Dashboard的最大范围值）
                            base.DclkFreMax = Math.Round(125f / (GrayRow * CardParam.Min(x => x.DclkClock.Key)), 1);
                            // The combined case also takes the smallest BrightEfficiency over all
                            // entries and recomputes DclkFreMin after DclkFreMax has changed.
                            base.BrightEfficiency = CardParam.Min(x => x.BrightEfficiency);
                            base.DclkFreMin = GetDclkFreMin();
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = $"MBS7264_ND场频3.0更新参数异常=>UpdateGlobalParam",
                    Content = ex.Message,
                    ErrLevel = ErrLevel.critical
                });
            }
        }

        /// <summary>
        /// 同步所有的场频的参数
        /// </summary>
        /// <param name="paramEnum">
        /// 接受类型值
        /// globalDclkSelect = 4	    手动调整界面Dclk频率切换时
        /// globalBlankTime = 5		    手动调整界面BLANK时间切换时
        /// balnkStartTimecbb = 8		手动调整界面BLANK起始位置切换时
        /// rowChangPointEndLabCbb = 7	手动调整界面ROW起始位置切换时
        /// rowCtrlEndCbb = 6		    手动调整界面ROW结束位置切换时
        /// </param>
        public override void SynAllFreParam(ReceiverParamEnum paramEnum)
        {
            // Nothing is synchronised while an edit is in progress; enum values without a case
            // leave everything unchanged, and exceptions are logged as in UpdateGlobalParam.
            try
            {
                if (ConstValue.Instance.IsEditing)
                {
                    return;
                }
                switch (paramEnum)
                {
                    case ReceiverParamEnum.globalDclkSelect:
                        {
                            // Each pass overwrites DclkUnitCycle, so after the loop the card holds
                            // the last entry's key, while every entry, the selected one included,
                            // takes the selected entry's DrivedDclkMode.
                            for (int i = 0; i < CardParam.Count; i++)
                            {
                                _receiverCard.ConstData.CapabilityParam.DclkUnitCycle = (uint)(CardParam[i].DclkClock.Key);
                                //当切换Dclk时，将所有场频的时钟模式也切换
                                CardParam[i].DrivedDclkMode = CardParam![SelectIndex].DrivedDclkMode;
                            }
                            break;
                        }
                    case ReceiverParamEnum.globalBlankTime:
                        {
                            // The remaining cases copy one value from the selected entry to every
                            // entry; an empty list leaves nothing to copy.
                            CardParam.ForEach(x => x.BlankTime = CardParam[SelectIndex].BlankTime);
                            break;
                        }
                    case ReceiverParamEnum.balnkStartTimecbb:
                        {
                            CardParam.ForEach(x => x.BalnkStartTimecbb = CardParam[SelectIndex].BalnkStartTimecbb);
                            break;
                        }
                    case ReceiverParamEnum.rowChangPointEndLabCbb:
                        {
                            CardParam.ForEach(x => x.RowChangPointEndLabCbb = CardParam[SelectIndex].RowChangPointEndLabCbb);
                            break;
                        }
                    case ReceiverParamEnum.rowCtrlEndCbb:
                        {

                            CardParam.ForEach(x => x.RowCtrlEndCbb = CardParam[SelectIndex].RowCtrlEndCbb);
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = $"MBS7264_ND场频3.0更新参数异常=>UpdateGlobalParam",
                    Content = ex.Message,
                    ErrLevel = ErrLevel.critical
                });
            }
        }
    }
}
