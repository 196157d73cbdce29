/*
 * Implements the chip plugin for the DP3367S CBB driver IC. It fills scan-board byte packets and
 * chip register groups, and keeps per-frequency parameters in step on a receiver card and a DP
 * chip-setting object taken from a shared singleton. InitParam and SynAllFreParam move values
 * between the per-frequency CardParam entries and the receiver card, always saving from the entry
 * at SelectIndex. The capability hooks run the chip calculator at 20 or 60 and then write
 * RefNumPerVs - 1 into register groups 13 and 1. IReplacecbbAddress reads those same register
 * fields back when it builds the LAT shift count. SetRegisterBadPoint derives the bad-point and
 * LAT power register copies and builds three CBB packets, each patched through IReplacecbbAddress.
 */
using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Chip_DP3367SCBB_Pro.SupportFrequency2_1;
using Chip_DP3367SCBB_Pro.ViewModel;
using Common.Log;
using Common.Params;
using Common.Public.Enums;
using Common.SmartSetting;
using Common.SmartSetting.CommonData;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object.ArrayOfDPChipsSetting;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation;
using Nova.SILayer.HardwareWrapper;
using ScanBoardAccessor;
using System;
using System.Linq;

namespace Chip_DP3367SCBB_Pro.SupportFrequency
{
    /// <summary>
    /// CBB支持场频2.1
    /// </summary>
    [ChipPlugin("DP3367S_CBB", "1", true, "1.0.0.1", "222222",
        MainFrmDllFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.CommonUI.UC_FrequencyContent",
        AddFrequencyFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs.AddFrequency_CPNZSY2",
        UpdateCapabilityFullName = "ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp", VsFreqVersion = FreVerionEnum.VsFrequency3)]
    public class Chip_DP3367SCBB : ChipAbstract2<Chip_DP3367SCBB_Capability>, ICommunication2, IConvertChipReadDataFromScanBoard, ICommonCbbInterface
    {
        /// <summary>
        /// Read once from CommonConstValue.Instance when this object is created, so a receiver card
        /// placed on that singleton later is not seen here. Every method reads and writes register
        /// groups, capability values and scan-board packets through this field.
        /// </summary>
        private ReceiverCard _receiverCard = Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance;
        /// <summary>
        /// Taken from the same singleton at construction. K_ROW_EDGE and K_OPEN_DET feed the flag
        /// byte at 183 of the CBB packet, and the object is passed to every calculator run.
        /// </summary>
        private DPChipsSetting _chipSetting = Nova.DMLayer.Object.CommonConstValue.Instance.DPChipsSetting;

        /// <summary>
        /// Overrides the base frame-rate version with a fixed 2. The VsFreqVersion named in the
        /// class attribute is a separate value.
        /// </summary>
        public override float VsFreqVersion
        {
            get { return 2f; }
        }

        /// <summary>
        /// Clears the references held by each per-frequency parameter object before the base class
        /// does its own clearing.
        /// </summary>
        protected override void ClearCardParamReferences()
        {
            foreach (var param in CardParam)
            {
                param.ClearReferences();
            }
            base.ClearCardParamReferences();
        }

        /// <summary>
        /// Only register entries whose control's DataContext is this chip's extended view model are
        /// cleared. Entries with a null control or another view-model type are skipped by the
        /// null-conditional and "as" cast, and a null or empty Register list skips the loop
        /// entirely.
        /// </summary>
        protected override void ClearRegisterVMReferences()
        {
            if (Register?.Count > 0)
            {
                foreach (var reg in Register)
                {
                    var vm = reg.UC_Resister?.DataContext as ViewModel.UC_DP3367SCBB_ExtendViewModel;
                    vm?.ClearReferences();
                }
            }

            base.ClearRegisterVMReferences();
        }

        /// <summary>
        /// The base class fills the packet first, and three bytes are then overridden. A null array
        /// or one shorter than 512 keeps whatever the base produced.
        /// </summary>
        public override void IReplace02Address(ref byte[] data, bool isSmartMode = false)
        {
            base.IReplace02Address(ref data, isSmartMode);
            if (data == null || data.Length < 512)
            {
                return;
            }
            data[402] = 6;
            // Byte 425 becomes 0x55 when bit 1 of register group 10 (red) is 1, and 0x54
            // otherwise. For example, a group-10 red value of 0x0002 gives 0x55.
            data[425] = (byte)(UIntOperationUtils.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[10].Red, 1, 1) == 1 ? 0x55 : 0x54);
            data[493] = 1;
        }

        public override void InitParam(TransferState transferState)
        {
            base.InitParam(transferState);
            // Takes the scan count from the first module, so ModuleInfos must hold at least one
            // entry before any transfer state is handled.
            ScanNum = (uint)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            switch (transferState)
            {
                case TransferState.DirectTransfer://扫描板设置之后
                    // Only the first parameter entry is initialized here, from the first register
                    // set and the first frequency default. The preinstall and grain-sync refreshes
                    // that follow then work from the updated card.
                    CardParam[0].Init(this, Register[0].Registers, FrequencyDefaults[0], true);
                    UpdateAllPreinstallsParams();
                    UpdateGrainSync();
                    break;
                case TransferState.ResolutionChangeFinshed://选择输入信号源   发送完视频寄存器后走的地方
                    UpdateAllPreinstallsParams();
                    UpdateGrainSync();
                    break;

                // Both states save the register data first and then the selected entry's UI
                // values. Capability and status are recomputed afterwards, so they see the values
                // just written.
                case TransferState.SwitchAddFrequency://选择不同的值，来选择不同的寄存器配置
                case TransferState.AddSave://添加并保存 
                    SaveRegisterDataToReceiver(_receiverCard);
                    CardParam[SelectIndex].SaveUIParamToReceiverCard();
                    CardParam[SelectIndex].UpdateCapability();
                    CardParam[SelectIndex].SetParamStatus();
                    break;
                case TransferState.SmartFinished://智能模式
                    // The maximum frame rate becomes the largest FixedValue among the frequency
                    // defaults. For example, defaults of 60 and 120 give 120, and a null or empty
                    // list gives 60.
                    _receiverCard.ConstData.CabinetConstructionInfo.VsFreMax = FrequencyDefaults?.Count > 0 ? FrequencyDefaults.Max(x => x.FixedValue) : 60;
                    CardParam[SelectIndex].SaveUIParamToReceiverCard();
                    CardParam[SelectIndex].UpdateCapability();
                    SyncRegisterDataToReceiver(_receiverCard);
                    break;
            }

        }

        /// <summary>
        /// Unlike IReplace02Address, a null array or one shorter than 1024 returns before the base
        /// call, so the packet is left completely untouched. Multi-byte values below are written
        /// low byte first.
        /// </summary>
        public override void IReplacecbbAddress(byte[] data, bool isSmartMode = false)
        {
            if (data == null || data.Length < 1024)
            {
                return;
            }
            base.IReplacecbbAddress(data, isSmartMode);
            data[56] = 0x2a;//每行时钟数
            data[62] = (byte)_receiverCard.ConstData.CapabilityParam.ShiftUnitCount;
            data[63] = (byte)(_receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);//数据移位个数
            // The blank point is counted in DCLK units as BlankTime / DclkUnitCycle, then split
            // into low and high bytes. For example, a BlankTime of 40 with a cycle of 4 gives 10,
            // so byte 64 is 10 and byte 65 is 0.
            data[64] = (byte)(_receiverCard.ConstData.DecodeParamCBB.BlankTime / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
            data[65] = (byte)(_receiverCard.ConstData.DecodeParamCBB.BlankTime / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle >> 8);//消隐点
            data[76] = (byte)_receiverCard.ConstData.CapabilityParam.ShiftUnitCount;
            data[77] = (byte)(_receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);//数据移位个数

            // Byte 84 is 8 when bits 15..14 of register group 11 (VRed) are 0, and 4 for any other
            // value of that field.
            data[84] = UIntOperationUtils.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[11].VRed, 15, 14) == 0 ? (byte)8 : (byte)4;//gck_tgl控制


            // The total GCLK unit count per scan goes into bytes 91 and 92 and again into bytes
            // 111 and 112. The blank-point quotient is repeated at 93 and 94 and at 105 and 106.
            data[91] = (byte)_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan;
            data[92] = (byte)(_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan >> 8);//一行总时间周期个数
            data[93] = (byte)(_receiverCard.ConstData.DecodeParamCBB.BlankTime / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
            data[94] = (byte)((_receiverCard.ConstData.DecodeParamCBB.BlankTime / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle) >> 8);//双沿触发遮沿区间信号开启操作点（只有偶数列有效），每行时钟数表达
            data[105] = (byte)((_receiverCard.ConstData.DecodeParamCBB.BlankTime / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle));
            data[106] = (byte)((_receiverCard.ConstData.DecodeParamCBB.BlankTime / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle) >> 8);//双沿触发遮沿区间信号关闭操作点（只有偶数列有效），每行时钟数表达
            data[111] = (byte)_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan;
            data[112] = (byte)(_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan >> 8);//双沿触发灰度值置0操作点表达，每行时钟数表达
            data[123] = 0x2a;//每行时钟数
            data[134] = 0x01;

            // The 1D data-receive point is the DCLK unit cycle minus the DCLK phase, written low
            // byte then high byte.
            data[138] = (byte)(_receiverCard.ConstData.CapabilityParam.DclkUnitCycle - _receiverCard.ConstData.CapabilityParam.DclkPhase);
            data[139] = (byte)((_receiverCard.ConstData.CapabilityParam.DclkUnitCycle - _receiverCard.ConstData.CapabilityParam.DclkPhase) >> 8);//1D触发数据接收操作点
            data[140] = 0x07;//扫描板应返回配置状态信息时钟数
            data[162] = 0x00;
            data[163] = 0x00;//pwm clk数
            data[169] = 0x01;//每个扫描周期光敏传感器数据接收和运算次数
            data[161] = 0x00;//LAT 节点

            // The LAT shift count is rebuilt from the two fields that the capability methods fill
            // from RefNumPerVs - 1: bit 7 of group 13 is the high part and bits 6..0 of group 1
            // are the low part. For example, RefNumPerVs 200 stores 1 and 71, so the total is
            // 1*128 + 71 + 1 = 200.
            ushort RegulationCnt = (ushort)UIntOperationUtils.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[13].Red, 7, 7); //7bit
            ushort LatentNodeCnt = (ushort)UIntOperationUtils.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[1].Red, 6, 0);//7bit
            ushort LatShiftedByteDataTotal = (ushort)(RegulationCnt * 128 + LatentNodeCnt + 1);//LAT 移位需要的数据数
            data[181] = (byte)LatShiftedByteDataTotal;
            data[182] = (byte)(LatShiftedByteDataTotal >> 8);

            // Maps the 2-bit field in bits 15..14 of group 11 VRed to a mode: 0 gives 0, 2 gives
            // 2, and 1 or 3 give 1. The second assignment must follow the first so that the value
            // 2 overrides the 1 chosen for it.
            byte tgl_gckCtl = UIntOperationUtils.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[11].VRed, 15, 14) == 0 ? (byte)0 : (byte)1;
            tgl_gckCtl = UIntOperationUtils.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[11].VRed, 15, 14) == 2 ? (byte)(2) : tgl_gckCtl;
            byte freScanCtrl = 0;
            byte enEdge = _chipSetting.K_ROW_EDGE == 0 ? (byte)0x00 : (byte)1;
            byte openOrShortDectectionEn = _chipSetting.K_OPEN_DET == 0 ? (byte)0x00 : (byte)1;
            // Packs the flags into byte 183: open/short detection in bit 7, row edge in bit 6,
            // freScanCtrl (always 0 here) in bits 5..4, the GCK mode in bits 1..0, and bit 3
            // always set by the +8. For example, detection on, edge off and mode 2 give 0x80 + 2 +
            // 8 = 0x8A.
            data[183] = (byte)((openOrShortDectectionEn << 7) + (enEdge << 6) + (freScanCtrl << 4) + tgl_gckCtl + 8);

            data[218] = 0x14;//高边灌电流值调节
            data[219] = 0x04;
        }

        /// <summary>
        /// Copies one parameter from the selected frequency entry to every entry, then saves the
        /// selected entry to the card and recomputes capability. Nothing runs while
        /// ConstValue.Instance.IsEditing is set. Any exception is logged with its message and not
        /// rethrown.
        /// </summary>
        public override void SynAllFreParam(ReceiverParamEnum paramEnum)
        {
            try
            {
                if (ConstValue.Instance.IsEditing)
                {
                    return;
                }
                switch (paramEnum)
                {
                    case ReceiverParamEnum.DClockWidth://“1D时钟宽度”同步   同步DCLK驱动模式 
                        // DclkUnitCycle is overwritten on each pass with that entry's clock key,
                        // so after the loop it holds the last entry's key. The selected entry's
                        // DCLK drive mode is copied to all entries, including itself.
                        for (int i = 0; i < CardParam.Count; i++)
                        {
                            _receiverCard.ConstData.CapabilityParam.DclkUnitCycle = (uint)CardParam[i].DclkClock.Key;
                            CardParam[i].DrivedDclkMode = CardParam[SelectIndex].DrivedDclkMode;
                        }
                        break;
                    case ReceiverParamEnum.DotChangeTime://消隐点  同步
                        CardParam.ForEach(x => x.BlankTime = CardParam[SelectIndex].BlankTime);
                        break;
                    case ReceiverParamEnum.BalnkStartTimecbb://遮沿区间信号开始
                        CardParam.ForEach(x => x.BalnkStartTimecbb = CardParam[SelectIndex].BalnkStartTimecbb);
                        break;

                    case ReceiverParamEnum.RowChangPointEndLabCbb://双沿触发遮沿区间开关
                        CardParam.ForEach(x => x.RowChangPointEndLabCbb = CardParam[SelectIndex].RowChangPointEndLabCbb);
                        break;
                    case ReceiverParamEnum.RowCtrlEndCbb://双沿触发灰度值清零操作LAT
                        CardParam.ForEach(x => x.RowCtrlEndCbb = CardParam[SelectIndex].RowCtrlEndCbb);
                        break;
                }

                // Runs after the switch for every enum value, including ones with no case above.
                // The selected entry is therefore re-saved even when nothing was copied.
                CardParam[SelectIndex].SaveUIParamToReceiverCard();
                CardParam[SelectIndex].UpdateCapability();

            }
            catch (Exception e)
            {
                LogHelper.WriteLog(new MsgInfo { Caption = "DP3367S场频2.1更新参数同步异常=>SynAllFreParam", Content = e.Message, ErrLevel = ErrLevel.Error });
            }
        }

        /// <summary>
        /// Works on a copy of the register groups stored as ChipRegisterBadPoint, so the live
        /// groups are untouched. Each SetSync call gets the copy, a colour, a group index and a
        /// value computed from the copy. The method then builds the display, bad-point and power-on
        /// CBB packets and the LAT power register set.
        /// </summary>
        public void SetRegisterBadPoint(bool isSmartMode = false)
        {
            _receiverCard.ConstData.ChipRegisterBadPoint = WriteRegisterHelper.CopyRegValueGroup(_receiverCard.ConstData.ChipRegisterGroups);

            // Group 0 receives its own value with bit 7 set to 1, and group 1 receives its own
            // value with bit 7 cleared. This is done for red, green and blue.
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 0, 0xF, 0x00, UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[0].Red, 7, 7, 1));
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 0, 0xF, 0x00, UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[0].Green, 7, 7, 1));
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 0, 0xF, 0x00, UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[0].Blue, 7, 7, 1));//使能生效

            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 1, 0xF, 0x00, UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[1].Red, 7, 7, 0));
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 1, 0xF, 0x00, UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[1].Green, 7, 7, 0));
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 1, 0xF, 0x00, UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[1].Blue, 7, 7, 0));//使能生效

            // The 7-bit field in bits 6..0 of group 1 is lowered by 2 per colour. It is read after
            // bit 7 of the same group was cleared above.
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 1, 6, 0, UIntOperationUtils.GetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[1].Red, 6, 0) - 2);
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 1, 6, 0, UIntOperationUtils.GetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[1].Green, 6, 0) - 2);
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 1, 6, 0, UIntOperationUtils.GetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[1].Blue, 6, 0) - 2);//同步清除时间


            // Group 2 receives group 9's value with bits 7..5 set to 4.
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 2, 0xF, 0x00, UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[9].Red, 7, 5, 4));
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 2, 0xF, 0x00, UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[9].Green, 7, 5, 4));
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 2, 0xF, 0x00, UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[9].Blue, 7, 5, 4));//double_edge_en

            // The low byte of group 3 becomes the low byte of group 6 shifted right by 2. For
            // example, 0x28 becomes 0x0A. The SetSync calls below then carry group 6's bits 15..8
            // into group 3 from bit 8 up.
            _receiverCard.ConstData.ChipRegisterBadPoint[3].Red = UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[3].Red, 7, 0, UIntOperationUtils.GetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[6].Red, 7, 0) >> 2);
            _receiverCard.ConstData.ChipRegisterBadPoint[3].Green = UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[3].Green, 7, 0, UIntOperationUtils.GetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[6].Green, 7, 0) >> 2);
            _receiverCard.ConstData.ChipRegisterBadPoint[3].Blue = UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[3].Blue, 7, 0, UIntOperationUtils.GetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[6].Blue, 7, 0) >> 2);

            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 3, 0xF, 8, UIntOperationUtils.GetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[6].Red, 15, 8));
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 3, 0xF, 8, UIntOperationUtils.GetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[6].Green, 15, 8));
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 3, 0xF, 8, UIntOperationUtils.GetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[6].Blue, 15, 8));//消隐点

            // Groups 4 and 5 are built from group 10 with bit 0 set to 1 and to 0 respectively.
            // Both read group 10 before the later calls set its bit 1, so neither inherits that
            // change.
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 4, 0xF, 0x00, UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[10].Red, 0, 0, 1));
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 4, 0xF, 0x00, UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[10].Green, 0, 0, 1));
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 4, 0xF, 0x00, UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[10].Blue, 0, 0, 1));//调制

            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 5, 0xF, 0x00, UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[10].Red, 0, 0, 0));
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 5, 0xF, 0x00, UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[10].Green, 0, 0, 0));
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 5, 0xF, 0x00, UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[10].Blue, 0, 0, 0));//调试

            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 10, 0xF, 0x00, UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[10].Red, 1, 1, 1));
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 10, 0xF, 0x00, UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[10].Green, 1, 1, 1));
            WriteRegisterHelper.SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 10, 0xF, 0x00, UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[10].Blue, 1, 1, 1));


            //添加8bit数据报文中的 CBB定制CMD代码
            _receiverCard.Scanboard02Info.SendDataDisplay = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            // Each packet starts from a fresh ScanboardCbbData result, so the three packets do not
            // share patches. The display packet is always patched with isSmartMode false, whatever
            // the caller passed.
            IReplacecbbAddress(_receiverCard.Scanboard02Info.SendDataDisplay, false);

            _receiverCard.Scanboard02Info.SendDataBadPoint = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            // The bad-point and power-on variants each apply the full CBB patch first and then
            // override a few bytes of their own.
            IReplacecbbBadPoint(_receiverCard.Scanboard02Info.SendDataBadPoint);

            _receiverCard.Scanboard02Info.SendDataPowerOn = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbPowerOn(_receiverCard.Scanboard02Info.SendDataPowerOn);

            // The LAT power register set is a fresh copy of the live groups with group 8 dropped
            // by DealPowerOnICReg.
            _receiverCard.ConstData.ChipRegisterLatPower = DealPowerOnICReg(WriteRegisterHelper.CopyRegValueGroup(_receiverCard.ConstData.ChipRegisterGroups));
        }

        /// <summary>
        /// Returns clones of the groups with index 8 left out, and an empty array for null input.
        /// The result keeps the input length, so with more than eight groups the last slot stays
        /// null. For example, 14 groups give clones of 0..7 and 9..13 in slots 0..12, and slot 13
        /// is null.
        /// </summary>
        public static RegValueGroup[] DealPowerOnICReg(RegValueGroup[] regValueGroups)
        {
            //清除寄存器设置（clear Reg）【VEDIO信号据干扰优化开关】（BIT6=0）
            if (regValueGroups == null)
            {
                return new RegValueGroup[0];
            }
            else
            {
                var result = new RegValueGroup[regValueGroups.Length];
                for (int i = 0, j = 0; i < regValueGroups.Length; i++)
                {
                    if (i == 8)
                    {
                        continue;
                    }
                    else if (j < result.Length)
                    {
                        result[j] = regValueGroups[i].Clone();
                        j++;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// The full CBB patch must run first because the writes below replace some of its bytes.
        /// Bytes 8..13 become three 0x0A00 pairs (low byte 0), and bytes 56 and 123 drop from 0x2a
        /// to 0x29.
        /// </summary>
        private void IReplacecbbPowerOn(byte[] sendDataPowerOn)
        {
            IReplacecbbAddress(sendDataPowerOn);

            sendDataPowerOn[8] = 0;
            sendDataPowerOn[9] = 0x0a;//将09-15寄存器写为0
            sendDataPowerOn[10] = 0;
            sendDataPowerOn[11] = 0x0a;
            sendDataPowerOn[12] = 0;
            sendDataPowerOn[13] = 0x0a;
            sendDataPowerOn[56] = 0x29;
            sendDataPowerOn[57] = 0;
            sendDataPowerOn[123] = 0x29;
        }

        /// <summary>
        /// Applies the full CBB patch and then sets byte 123 to 6 in place of the 0x2a written by
        /// IReplacecbbAddress.
        /// </summary>
        private void IReplacecbbBadPoint(byte[] data)
        {
            IReplacecbbAddress(data);
            data[123] = 6;
        }

        #region 计算扫描板能力
        /// <summary>
        /// Picks the logical data group count and shift unit count by driver type: 32 and 960 for
        /// the colourful-point variant, 16 and 320 otherwise. The calculator then runs with 20, and
        /// latency is written from its RefNumPerVs, so these steps must stay in this order. The
        /// method returns true whatever the base call returned.
        /// </summary>
        public override bool FilledModuleInfoToScanBoardProperty()
        {
            base.FilledModuleInfoToScanBoardProperty();
            if (_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScreenDriverType == ModuleScreenDriverType.IC_DP3367SCBB_ColorfulPoint)
            {
                _receiverCard.VarData.LogicalDataGroupCount = 32;
                _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 960;
            }
            else
            {
                _receiverCard.VarData.LogicalDataGroupCount = 16;
                _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 320;
            }
            var calculator = new Chip_DP3367SCBB_Caculator();
            calculator.UpdateCapability(_receiverCard, 20, false, _chipSetting);

            _receiverCard.ConstData.CapabilityParam.AddrExtend = 5;
            int latencyNumber = (int)_receiverCard.ConstData.CapabilityParam.RefNumPerVs;
            // RefNumPerVs - 1 is split across registers: its bit 7 goes into bit 7 of group 13 and
            // its low 7 bits into bits 6..0 of group 1, for each colour. IReplacecbbAddress reads
            // these fields back. For example, 96 gives 95, so group 13 bit 7 is 0 and group 1 bits
            // 6..0 are 95.
            _receiverCard.ConstData.ChipRegisterGroups[13].Red = UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[13].Red, 7, 7, (byte)(latencyNumber - 1 >> 7));
            _receiverCard.ConstData.ChipRegisterGroups[13].Green = UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[13].Green, 7, 7, (byte)(latencyNumber - 1 >> 7));
            _receiverCard.ConstData.ChipRegisterGroups[13].Blue = UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[13].Blue, 7, 7, (byte)(latencyNumber - 1 >> 7));
            _receiverCard.ConstData.ChipRegisterGroups[1].Red = UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[1].Red, 6, 0, (byte)(latencyNumber - 1 & 127));
            _receiverCard.ConstData.ChipRegisterGroups[1].Green = UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[1].Green, 6, 0, (byte)(latencyNumber - 1 & 127));
            _receiverCard.ConstData.ChipRegisterGroups[1].Blue = UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[1].Blue, 6, 0, (byte)(latencyNumber - 1 & 127));
            return true;
        }

        /// <summary>
        /// 智能设置结束后
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public override bool UpdateScanBoardParamAfterScanSetting(AutoSetStepParam param)
        {
            // Runs the calculator with 60 after the base smart-setting step. The scan count is
            // then rewritten from the module data and latency from the freshly computed
            // RefNumPerVs.
            base.UpdateScanBoardParamAfterScanSetting(param);
            var calculator = new Chip_DP3367SCBB_Caculator();
            calculator.UpdateCapability(_receiverCard, 60f, false, _chipSetting);

            //重设扫描参数 scanLine, scanNum, ScanGroup, DoublePluseType
            byte scanNum = (byte)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            // Bits 6..0 of group 0 hold the scan count minus one. For example, a 32-scan module
            // stores 31.
            _receiverCard.ConstData.ChipRegisterGroups[0].Red = UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Red, 6, 0, (ushort)(scanNum - 1));
            _receiverCard.ConstData.ChipRegisterGroups[0].Green = UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Green, 6, 0, (ushort)(scanNum - 1));
            _receiverCard.ConstData.ChipRegisterGroups[0].Blue = UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Blue, 6, 0, (ushort)(scanNum - 1));

            //重设连续包数 latency
            int latencyNumber = (int)_receiverCard.ConstData.CapabilityParam.RefNumPerVs;
            _receiverCard.ConstData.ChipRegisterGroups[13].Red = UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[13].Red, 7, 7, (byte)(latencyNumber - 1 >> 7));
            _receiverCard.ConstData.ChipRegisterGroups[13].Green = UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[13].Green, 7, 7, (byte)(latencyNumber - 1 >> 7));
            _receiverCard.ConstData.ChipRegisterGroups[13].Blue = UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[13].Blue, 7, 7, (byte)(latencyNumber - 1 >> 7));
            _receiverCard.ConstData.ChipRegisterGroups[1].Red = UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[1].Red, 6, 0, (byte)(latencyNumber - 1 & 127));
            _receiverCard.ConstData.ChipRegisterGroups[1].Green = UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[1].Green, 6, 0, (byte)(latencyNumber - 1 & 127));
            _receiverCard.ConstData.ChipRegisterGroups[1].Blue = UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[1].Blue, 6, 0, (byte)(latencyNumber - 1 & 127));
            return true;
        }

        /// <summary>
        /// 智能设置搜索TopBottom之后，收到“扫描板点信息”上报之前触发
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public override bool UpdateScanBoardParamAfterDistributionFinish(AutoSetStepParam param)
        {
            // Recalculates with 60 and rewrites only latency, leaving the scan count alone.
            // SetReg13Bit7To6 on the first parameter entry runs after group 13 bit 7 has been
            // updated.
            base.UpdateScanBoardParamAfterDistributionFinish(param);
            var calculator = new Chip_DP3367SCBB_Caculator();
            calculator.UpdateCapability(_receiverCard, 60f, false, _chipSetting);

            //重设连续包数 latency
            int latencyNumber = (int)_receiverCard.ConstData.CapabilityParam.RefNumPerVs;
            _receiverCard.ConstData.ChipRegisterGroups[13].Red = UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[13].Red, 7, 7, (byte)(latencyNumber - 1 >> 7));
            _receiverCard.ConstData.ChipRegisterGroups[13].Green = UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[13].Green, 7, 7, (byte)(latencyNumber - 1 >> 7));
            _receiverCard.ConstData.ChipRegisterGroups[13].Blue = UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[13].Blue, 7, 7, (byte)(latencyNumber - 1 >> 7));
            _receiverCard.ConstData.ChipRegisterGroups[1].Red = UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[1].Red, 6, 0, (byte)(latencyNumber - 1 & 127));
            _receiverCard.ConstData.ChipRegisterGroups[1].Green = UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[1].Green, 6, 0, (byte)(latencyNumber - 1 & 127));
            _receiverCard.ConstData.ChipRegisterGroups[1].Blue = UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[1].Blue, 6, 0, (byte)(latencyNumber - 1 & 127));
            CardParam[0].SetReg13Bit7To6();
            return true;
        }

        /// <summary>
        /// 智能设置返回扫描设置之前触发
        /// </summary>
        /// <param name="card"></param>
        public override void UpdateScanParamBeforeReturnScanSetting(ReceiverCard card)
        {
            // Recalculates with 20, the same value FilledModuleInfoToScanBoardProperty uses. The
            // scan count and latency are then rewritten in group 0 and groups 13 and 1 from the
            // new capability values.
            base.UpdateScanParamBeforeReturnScanSetting(card);
            var calculator = new Chip_DP3367SCBB_Caculator();
            calculator.UpdateCapability(_receiverCard, 20f, false, _chipSetting);

            //重设扫描参数 scanLine, scanNum, ScanGroup, DoublePluseType
            byte scanNum = (byte)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            _receiverCard.ConstData.ChipRegisterGroups[0].Red = UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Red, 6, 0, (ushort)(scanNum - 1));
            _receiverCard.ConstData.ChipRegisterGroups[0].Green = UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Green, 6, 0, (ushort)(scanNum - 1));
            _receiverCard.ConstData.ChipRegisterGroups[0].Blue = UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Blue, 6, 0, (ushort)(scanNum - 1));

            //重设连续包数 latency
            int latencyNumber = (int)_receiverCard.ConstData.CapabilityParam.RefNumPerVs;
            _receiverCard.ConstData.ChipRegisterGroups[13].Red = UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[13].Red, 7, 7, (byte)(latencyNumber - 1 >> 7));
            _receiverCard.ConstData.ChipRegisterGroups[13].Green = UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[13].Green, 7, 7, (byte)(latencyNumber - 1 >> 7));
            _receiverCard.ConstData.ChipRegisterGroups[13].Blue = UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[13].Blue, 7, 7, (byte)(latencyNumber - 1 >> 7));
            _receiverCard.ConstData.ChipRegisterGroups[1].Red = UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[1].Red, 6, 0, (byte)(latencyNumber - 1 & 127));
            _receiverCard.ConstData.ChipRegisterGroups[1].Green = UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[1].Green, 6, 0, (byte)(latencyNumber - 1 & 127));
            _receiverCard.ConstData.ChipRegisterGroups[1].Blue = UIntOperationUtils.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[1].Blue, 6, 0, (byte)(latencyNumber - 1 & 127));
        }
        #endregion
    }
}
