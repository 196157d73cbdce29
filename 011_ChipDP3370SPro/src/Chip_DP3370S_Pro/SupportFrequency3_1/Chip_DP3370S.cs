/*
 * Chip plugin for the DP3370S in its 3.1 field-frequency mode. It patches the scan-board byte
 * buffers (the 02 area and the cbb area) with chip-specific values. It derives the DCLK, GCLK and
 * refresh limits from the scan count and the cycle counts, keeps per-frequency card parameters
 * consistent, and builds register view models. It also hands each auto-set step to
 * Chip_DP3370S_AutoSetProperty. Most methods read and write the shared receiver card and chip
 * setting taken from CommonConstValue. SetRegisterBadPoint derives the bad-point and power-on
 * buffers and registers from the current display registers, so those registers must be final
 * before it runs.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Nova.SampleFrameWork.Common;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.SILayer.HardwareWrapper;
using Nova.DMLayer.Object.ArrayOfDPChipsSetting;
using Nova.SampleFrameWork.UI.Wpf;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Object;
using ChipCommon.Model;
using ChipCommon.Helper;
using Nova.DMLayer.Common;
using Newtonsoft.Json;
using ChipCommon.Attributes;
using ChipCommon.Enums;
using LangStrResource;
using Common.Public.Enums;
using Common.SmartSetting;
using Common.SmartSetting.CommonData;
using Chip_DP3370S_Pro.ViewModel;
using Nova.PDLayer.Plugins.ChipCommon.MVVM;
using Chip_DP3370S_Pro.SupportFrequency;
using Chip_DP3370S_Pro.SupportFrequency2_1;
using Chip_DP3370S_Pro.SmartSettings;
using Nova.PDLayer.Plugins.ChipCommon;
using Common.Params;
using Common.Log;
using ScanBoardAccessor;
using ChipCommon.Interfaces;
using Nova.DMLayer.Object.Cabinet;

namespace Chip_DP3370S_Pro.SupportFrequency3_1
{
    /// <summary>
    /// 非内置Dclk驱动模式资料：
    /// 用于提高亮度均匀性和亮度
    /// 增加pre信号线最小宽度，降低pre误触发
    /// Scan时间优化
    /// 死区时间优化
    /// 支持动态扫描
    /// </summary>
    [ChipPluginAttribute("DP3370S", "1", true, "1.0.0.1", "222222",
VsFreqVersion = FreVerionEnum.ProMode,
UpdateCapabilityFullName = "ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp",
MainFrmDllFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.CommonUI.UC_FrequencyContent", AddFrequencyFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs.AddFrequency_CPNZSY3_1")]
    public class Chip_DP3370S : ChipAbstract3<Chip_DP3370S_Capability>, ICommunication2, IConvertChipReadDataFromScanBoard, ICommonCbbInterface
    {
        /// <summary>
        /// Both fields are captured once, when the object is constructed. If CommonConstValue later
        /// swaps these instances, this object keeps working on the old ones.
        /// </summary>
        private ReceiverCard _receiverCard = CommonConstValue.Instance.ReceiverCardInstance;
        private DPChipsSetting _chipSetting = CommonConstValue.Instance.DPChipsSetting;
        private const int ModeSwitch = 16;
        private const int VsyncDcyc = 16;
        private const int PreConfgDcyc = 16;
        private const int ChangeLDcyc = 2;
        private const int EndDcyc = 2;
        protected override void ClearCardParamReferences()
        {
            // Each card parameter drops its own references before the base class clears the
            // collection-level ones.
            foreach (var item in CardParam)
            {
                item.ClearReferences();
            }
            base.ClearCardParamReferences();
        }

        protected override void ClearRegisterVMReferences()
        {
            if (Register?.Count > 0)
            {
                foreach (var item in Register)
                {
                    // Only view models of type UC_DP3370S_ExtendViewModel are cleared. The as-cast
                    // yields null for any other DataContext, and that register is skipped.
                    var vm = item.UC_Resister?.DataContext as UC_DP3370S_ExtendViewModel;
                    vm?.ClearReferences();
                }
            }
            base.ClearRegisterVMReferences();
        }

        /// <summary>
        /// 替换灯谱
        /// </summary>
        /// <param name="data"></param>
        public override void IReplace02Address(ref byte[] data, bool isSmartMode = false)
        {
            // The base replacement runs first. The chip-specific bytes below are written
            // afterwards, so they take precedence over whatever the base put at those offsets. The
            // length check comes after the base call, so buffers shorter than 512 bytes still get
            // the base treatment.
            base.IReplace02Address(ref data, isSmartMode);
            if (data == null || data.Length < 512) return;
            // State Controller VSYNC Rst Vac=24 
            data[402] = 6;
            // VSyncreadyMask = reg11[1]
            data[425] = (byte)(UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[10].Red, 1, 1) == 1 ? 0x55 : 0x54);
            // Global config3: reBlank
            data[493] = 0x1;
        }

        /// <summary>
        /// 芯片刷新场频上下限参数配置
        /// </summary>
        public override void AfterInitParam()
        {
            base.AfterInitParam();
            // Every card parameter refreshes its status and decode range. The selected one is then
            // refreshed again, so its status is the last one applied.
            for (var i = 0; i < CardParam?.Count; i++)
            {
                CardParam[i].SetParamStatus();
                CardParam[i].UpdateDecodeParamRange();
            }
            CardParam[SelectIndex].SetParamStatus();
        }

        public override RegisterModel GetDefaultRegister()
        {
            // A new UC_DP3370S_Extend control is created each time, and every register's
            // ActionValue is bound to that control's DataContext.
            var registerModel = new RegisterModel();
            registerModel.UC_Resister = new UC_DP3370S_Extend();
            registerModel.Registers = new List<Register>();
            registerModel.Init();

            List<Register> vmList = new List<Register>();

            // With no saved registers, the view models are seeded from the receiver card's
            // ChipRegisterGroups, using Red, Green, Blue and VRed. Otherwise they are copied from
            // the registers of the currently selected frequency entry. Either way, Index and
            // IndexMsg are 1-based, so the first group shows as "1".
            if (Register == null || Register.Count == 0)
            {
                for (int i = 0; i < CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups.Length; i++)
                {
                    var item = CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[i];
                    var Vm = new Register();
                    if (registerModel.UC_Resister != null)
                    {
                        Vm.ActionValue = (registerModel.UC_Resister.DataContext as IUCPropertyNotify).SetUCPropertyValue;
                        Vm.Index = i + 1;
                        Vm.IndexMsg = (i + 1).ToString();
                        Vm.R = item.Red;
                        Vm.G = item.Green;
                        Vm.B = item.Blue;
                        Vm.V = item.VRed;
                        Vm.IsScan02Reg = true;
                        registerModel.AddRegister(Vm);
                        vmList.Add(Vm);
                    }
                }
            }
            else
            {
                var lightStrlp = Register[SelectIndex];
                for (int i = 0; i < lightStrlp.Registers.Count; i++)
                {
                    var reg = lightStrlp.Registers[i];
                    var Vm = new Register();
                    if (registerModel.UC_Resister != null)
                    {
                        Vm.ActionValue = (registerModel.UC_Resister.DataContext as IUCPropertyNotify).SetUCPropertyValue;
                        Vm.Index = i + 1;
                        Vm.IndexMsg = (i + 1).ToString();
                        Vm.R = reg.R;
                        Vm.G = reg.G;
                        Vm.B = reg.B;
                        Vm.V = reg.V;
                        Vm.IsScan02Reg = true;
                        vmList.Add(Vm);
                        registerModel.AddRegister(Vm);
                    }
                }
            }
            (registerModel.UC_Resister.DataContext as IUCPropertyNotify).SetAllRegisterToNormalMode(vmList);
            return registerModel;
        }

        #region ICommonCbbInterface 实现
        /// <summary>
        /// 常规数据、校正数据替换
        /// </summary>
        /// <param name="data"></param>
        /// <param name="isSmartMode"></param>
        public override void IReplacecbbAddress(byte[] data, bool isSmartMode = false)
        {
            // Buffers that are null or shorter than 1024 bytes are left untouched, and the base
            // replacement is skipped as well. This check runs before the base call, unlike in
            // IReplace02Address.
            if (data == null || data.Length < 1024)
                return;
            base.IReplacecbbAddress(data, isSmartMode);
            // After the base replacement, the chip helper writes the regular and correction data,
            // using the row-edge setting from the chip settings.
            ChipHelper.IReplacecbbData(data, _receiverCard, _chipSetting.K_ROW_EDGE);
        }

        #endregion

        #region 更新场频参数
        public override object UpdateCapability<V>(params object[] param)
        {
            // The generic argument V is not used. The calculation always runs with ModuleChipType
            // on a fresh calculator.
            var capability = new Chip_DP3370S_Caculator();
            return capability.UpdateCapability<ModuleChipType>(param);
        }

        #endregion


        public override void UpdatePMNToSelectFreq(SampleConfig sample, int index)
        {
            // A null sample, or a zero M1 or N1, leaves the entry unchanged. None of the three
            // fields is written in that case.
            if (sample == null || sample.M1 == 0 || sample.N1 == 0) return;
            // The DCLK option is the item whose Key equals the sample's DclkUnitcycle. It becomes
            // null when there is no match or the item source is null.
            CardParam[index].DclkClock = CardParam[index].DclkClock_ItemSourse?.FirstOrDefault(x => x.Key == sample.DclkUnitcycle);
            CardParam[index].PLLM = sample.M1;
            CardParam[index].PLLN = sample.N1;
        }

        public override void AnalysisChipRelatedData(CabinetConvertHelper.RecviverCardReadParam readScanBoardParam, ref ReceiverCard card)
        {
            AnalysisChipRelatedDataV3_1(readScanBoardParam, ref card);
        }

        public void SetRegisterBadPoint(bool isSmartMode = false)
        {
            //默认坏点与显示一致
            _receiverCard.ConstData.ChipRegisterBadPoint = ChipHelper.CopyRegValueGroup(_receiverCard.ConstData.ChipRegisterGroups);
            ChipHelper.SetBadPointRegiser(this._receiverCard);
            //更新显示的处理后数据send_data1
            _receiverCard.Scanboard02Info.SendDataDisplay = ReceiverCardOperate.Instance.ScanboardCbbData(_receiverCard, isSmartMode); ;
            IReplacecbbAddress(_receiverCard.Scanboard02Info.SendDataDisplay, false /*isSmartMode*/);
            //更新坏点的处理后数据send_data2
            _receiverCard.Scanboard02Info.SendDataBadPoint = ReceiverCardOperate.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbBadPoint(this._receiverCard.Scanboard02Info.SendDataBadPoint);
            //更新上电的处理后数据send_data3
            _receiverCard.Scanboard02Info.SendDataPowerOn = ReceiverCardOperate.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbPowerOn(_receiverCard.Scanboard02Info.SendDataPowerOn);
            // The power-on registers are a copy of the display registers with the ninth group
            // removed.
            _receiverCard.ConstData.ChipRegisterLatPower = DealPowerOnICReg(WriteRegisterHelper.CopyRegValueGroup(_receiverCard.ConstData.ChipRegisterGroups));
        }
        /// <summary>
        /// 获取上电uc数据，行控制数据采用清屏幕数据，防止出现两路数据
        /// </summary>
        /// <param name="regValueGroups"></param>
        /// <returns></returns>
        public static RegValueGroup[] DealPowerOnICReg(RegValueGroup[] regValueGroups)
        {
            // A null input yields an empty array rather than null.
            if (regValueGroups == null)
            {
                return new RegValueGroup[0];
            }
            // The result keeps the input length, but group index 8 is not copied. With 12 groups,
            // slots 0–10 hold clones of groups 0–7 and 9–11, and slot 11 stays null.
            var newRegValueGroups = new RegValueGroup[regValueGroups.Length];
            int index = 0;
            for (int i = 0; i < regValueGroups.Length; i++)
            {
                if (i == 8)
                {
                    //跳过第9组寄存器
                }
                else if (index < newRegValueGroups.Length)
                {
                    newRegValueGroups[index] = regValueGroups[i].Clone();
                    index++;
                }
            }
            return newRegValueGroups;
        }
        private void IReplacecbbPowerOn(byte[] sendDataPowerOn)
        {
            // The regular cbb replacement is applied first. The power-on bytes below then override
            // it at their offsets.
            IReplacecbbAddress(sendDataPowerOn);

            #region 校正上电配置
            //上电状态采用单刷数据
            sendDataPowerOn[8] = 0;
            // The same pair, 0 then 0x0A, is written at offsets 8–9, 10–11 and 12–13.
            sendDataPowerOn[9] = 0x0A;
            sendDataPowerOn[10] = 0;
            sendDataPowerOn[11] = 0x0A;
            sendDataPowerOn[12] = 0;
            sendDataPowerOn[13] = 0x0A;

            //C2H 48条 清屏幕数据
            sendDataPowerOn[56] = 0x29;
            sendDataPowerOn[57] = 0x00;
            //C2H 83条 4重状态复位虚机，防止上电行控制的变化引起的显示闪烁
            sendDataPowerOn[123] = 0x29;
            #endregion
        }

        /// <summary>
        /// 坏点数据替换
        /// </summary>
        /// <param name="data"></param>
        private void IReplacecbbBadPoint(byte[] data)
        {
            // The bad-point buffer matches the regular one except at offset 123. Here it gets
            // 0x06, while the power-on buffer gets 0x29 there.
            IReplacecbbAddress(data);
            #region 坏点数据
            data[123] = 0x06;
            #endregion
        }

        /// <summary>
        /// 拷贝数组
        /// </summary>
        /// <param name="regValueGroup"></param>
        /// <returns></returns>
        private static Nova.DMLayer.Object.RegValue.RegValueGroup[] CopyRegValueGroup(Nova.DMLayer.Object.RegValue.RegValueGroup[] regValueGroups)
        {
            // Each group is cloned into a new array of the same length. A null input array would
            // throw.
            Nova.DMLayer.Object.RegValue.RegValueGroup[] result = new Nova.DMLayer.Object.RegValue.RegValueGroup[regValueGroups.Length];
            for (int i = 0; i < regValueGroups.Length; i++)
            {
                result[i] = regValueGroups[i].Clone();
            }
            return result;
        }

        /// <summary>
        /// 从过渡区更新场频参数到chip组件
        /// </summary>
        public override void UpdateAllPreinstallsParams()
        {
            // The loop is bounded by FrequencyDefaults but indexes CardParam, so CardParam needs
            // at least as many entries.
            if (FrequencyDefaults == null) return;
            for (var i = 0; i < FrequencyDefaults.Count; i++)
            {
                //这里需要先获取场频范围，后面根据场频值会反向更新计算最低场频
                DclkFreMin = GetDclkFreMin();
                // The entry first saves its UI values to the receiver card. Its capability is then
                // recalculated from the maximum of its frequency range.
                CardParam[i].SaveUIParamToReceiverCard();
                CardParam[i].UpdateCapability(CardParam[i].GetFrequencyModel().RangeValueMax);
            }
        }

        #region DP3370S计算公式
        public override double GetRefeshVsFreMax()
        {
            // DCLK_H_TIME* DCLK_L_TIME= 8 * DCLK_KCYCLE_NS = 8 *DataSetup.GetDclkKcyleNs
            // 绿点时时钟周期：期场40Mhz Hblank=200ns
            // 蓝点时时钟周期：期场38.14Mhz Hblank=165.3ns
            //刷新时间 = 1/Vs = (1/(1000*1000*1000))*(125/dclk*8*(48+mConfgDcyc+16*scan_num*DataOutDcyc+scan_num*2+2)+Vs_FrontporchNs)
            return Math.Round((1000 * 1000 * 1000) / ((125.0 / DclkFreMax) * 8 * (48 + ConfgDcyc + 16 * ScanNum * DataOutDcyc + ScanNum * 2 + 2) + VsFrontporchNs), 2); ;

        }
        public override double GetDclkFreMin()
        {
            //绿点、蓝点驱动模式场消隐延时。
            float maxFrequency = GetMaxFrequency();
            double result = GetDclkTMin(maxFrequency);
            // The period from GetDclkTMin is multiplied by 8 and inverted. For example, a period
            // of 3245.04 gives 1000/25960.31≈0.0385, which rounds to 0.04.
            return Math.Round(1 / (result * 8) * 1000, 2);
        }
        public override double GetDclkFreMin(float filedRate)
        {
            // A field rate of zero or below falls back to 60.
            if (filedRate <= 0)
            {
                filedRate = 60;
            }
            //绿点、蓝点驱动模式场消隐延时。
            double result = GetDclkTMin(filedRate);
            return Math.Round(1 / (result * 8) * 1000, 2);
        }

        public override double GetDclkTMin()
        {
            float maxFrequency = GetMaxFrequency();
            double result = GetDclkTMin(maxFrequency);
            return result;
        }
        public override double GetDclkTMin(float filedRate)
        {
            if (filedRate <= 0)
            {
                filedRate = 60;
            }
            // dclk_kcyle_min（非内驱动）ns = (( 1000 / 期场频 ) *1000*1000 - 150) / (48+ info.mConfgDcyc+16*scan_num*dataout_dcyc+scan_num*2+2) / 8。
            double result = ((Math.Pow(10, 9) / filedRate - VsFrontporchNs) / (48 + ConfgDcyc + 16 * ScanNum * DataOutDcyc + ScanNum * 2 + 2)) / 8.0;
            // This is a side effect on the shared receiver card. The period is truncated to a
            // whole number, so 3245.04 is stored as 3245.
            _receiverCard.ConstData.CapabilityParam.TDclkFreMin = (uint)result;
            return result;
        }
        public override double GetGclkFreMin()
        {
            // GCLK ranges from one eighth of the minimum DCLK up to eight times the maximum DCLK.
            // For example, a DclkFreMax of 25 gives a GCLK maximum of 200.
            return 0.125 * DclkFreMin;
        }
        public override double GetGclkFreMax()
        {
            return 8 * DclkFreMax;
        }

        #endregion

        /// <summary>
        /// 更新全局参数
        /// </summary>
        /// <param name="paramEnum"></param>
        public override void UpdateGlobalParam(ReceiverParamEnum paramEnum)
        {
            try
            {
                switch (paramEnum)
                {
                    case ReceiverParamEnum.DclkClock:
                        // The maximum DCLK comes from the smallest DclkClock key across all
                        // entries. For example, keys {5, 8} give 125/5=25.0.
                        DclkFreMax = Math.Round(125.0f / CardParam.Select(x => x.DclkClock.Key).Min(), 1);
                        break;
                    case ReceiverParamEnum.BrightEfficiency:
                        // The global brightness efficiency is the lowest efficiency among all
                        // entries.
                        BrightEfficiency = CardParam.Select(x => x.BrightEfficiency).Min();
                        break;
                    case ReceiverParamEnum.FreAndBrightParam:
                        DclkFreMax = Math.Round(125.0f / CardParam.Select(x => x.DclkClock.Key).Min(), 1);
                        BrightEfficiency = CardParam.Select(x => x.BrightEfficiency).Min();
                        break;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = $"DP3370S场频3.0更新参数异常=>UpdateGlobalParam",
                    Content = ex.Message,
                    ErrLevel = ErrLevel.Error
                });
            }


        }

        public override void SynAllFreParam(ReceiverParamEnum paramEnum)
        {
            try
            {
                // While a frequency entry is being edited, nothing is synchronized.
                if (ConstValue.Instance.IsEditing) return;
                switch (paramEnum)
                {
                    case ReceiverParamEnum.DrivedDclkMode:
                        // Each case copies one setting from the selected entry to every entry, the
                        // selected one included. Parameters not listed are left per-entry.
                        CardParam.ForEach(x => x.DrivedDclkMode = CardParam[SelectIndex].DrivedDclkMode);
                        break;
                    case ReceiverParamEnum.DclkDuty:
                        CardParam.ForEach(x => x.DclkDuty = CardParam[SelectIndex].DclkDuty);
                        break;
                    case ReceiverParamEnum.DclkPhase:
                        CardParam.ForEach(x => x.DclkPhase = CardParam[SelectIndex].DclkPhase);
                        break;
                    case ReceiverParamEnum.RowCtrlEndCbb:
                        CardParam.ForEach(x => x.RowCtrlEndCbb = CardParam[SelectIndex].RowCtrlEndCbb);
                        break;
                    case ReceiverParamEnum.RowChangPointEndLabCbb:
                        CardParam.ForEach(x => x.RowChangPointEndLabCbb = CardParam[SelectIndex].RowChangPointEndLabCbb);
                        break;
                    case ReceiverParamEnum.BalnkStartTimecbb:
                        CardParam.ForEach(x => x.BalnkStartTimecbb = CardParam[SelectIndex].BalnkStartTimecbb);
                        break;
                    case ReceiverParamEnum.BlankTime:
                        CardParam.ForEach(x => x.BlankTime = CardParam[SelectIndex].BlankTime);
                        break;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = $"DP3370S场频3.0更新参数异常=>UpdateGlobalParam",
                    Content = ex.Message,
                    ErrLevel = ErrLevel.Error
                });
            }


        }

        /// <summary>
        /// 填充模组信息
        /// </summary>
        /// <returns></returns>
        public override bool FilledModuleInfoToScanBoardProperty()
        {
            // The base result is ignored, and these auto-set hooks always return true. The
            // chip-specific step always runs after the base step, on the shared receiver card and
            // chip setting.
            base.FilledModuleInfoToScanBoardProperty();
            Chip_DP3370S_AutoSetProperty.FilledModuleInfoToScanBoardProperty(_receiverCard, _chipSetting);
            return true;
        }
        public override bool UpdateScanBoardParamAfterScanSetting(AutoSetStepParam param)
        {
            base.UpdateScanBoardParamAfterScanSetting(param);
            Chip_DP3370S_AutoSetProperty.UpdateScanBoardParamAfterScanSetting(_receiverCard, _chipSetting);
            return true;
        }

        public override bool UpdateScanBoardParamAfterDistributionFinish(AutoSetStepParam param)
        {
            base.UpdateScanBoardParamAfterDistributionFinish(param);
            Chip_DP3370S_AutoSetProperty.UpdateScanBoardParamAfterDistributionFinish(_receiverCard, _chipSetting);
            //这里为了适配行控制组合3，设置寄存器13的bit7至bit6
            CardParam[0].SetReg13Bit7To6();
            return true;
        }

        public override void UpdateScanParamBeforeReturnScanSetting(ReceiverCard card)
        {
            base.UpdateScanParamBeforeReturnScanSetting(card);
            // This hook works on the card passed in, not on the stored receiver card.
            Chip_DP3370S_AutoSetProperty.UpdateScanParamBeforeReturnScanSetting(card, _chipSetting);
        }
        public override bool IsSupportScanType(AutoSetStepParam param)
        {
            int maxSupportScan = ChipHelper.GetMaxSupportScanCount(_receiverCard);
            // The scan type is compared as a number, and the maximum itself is accepted. For
            // example, with a maximum of 32, a scan type of 32 passes and 64 is rejected.
            if ((ushort)param.ScanType > maxSupportScan)
            {
                return false;
            }
            return true;
        }
    }
}
