/*
 * Adapts shared receiver-card data to one driver chip. It patches protocol and cbb byte buffers at
 * fixed offsets, derives DCLK and GCLK frequency limits from scan count, configuration cycles and
 * front porch, and keeps the per-frequency parameter sets in step with the selected one. Every
 * method reads or writes the single receiver card held in _receiverCard, so buffers built by
 * SetRegisterBadPoint reflect whatever register groups that card holds at call time. The limits
 * chain together: GetDclkTMin gives the minimum DCLK period, GetDclkFreMin inverts it, and the
 * GCLK limits scale DclkFreMin and DclkFreMax by 31. Smart-setting hooks run the base step first,
 * then the chip-specific auto-set helper.
 */
using Nova.DMLayer.Object.Cabinet;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.SILayer.HardwareWrapper;
using ScanBoardAccessor;
using System;
using System.Linq;
using ChipCommon.Helper;
using System.Windows;
using ChipCommon.Attributes;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Nova.DMLayer.Common;
using Nova.DMLayer.Common.Enums;
using ChipCommon.Enums;
using Common.SmartSetting.CommonData;
using Nova.SampleFrameWork.Common;
using Chip_ICND3069_ND_Pro.SupportFrequency2_1;
using Chip_ICND3069_ND_Pro.SupportFrequency;
using Common.Params;
using Chip_ICND3069_ND_Pro.SupportFrequency3_1;

namespace Chip_ICND3069_ND_Pro.SupportFrequency3_1
{
    /// <summary>
    /// ICND3069_ND
    /// </summary>
    [ChipPlugin("ICND3069_ND", "1", true, "1.0.0.1", "222222",
        MainFrmDllFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.CommonUI.UC_FrequencyContent",
        AddFrequencyFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs.AddFrequency_CPNZSY3_1",
        UpdateCapabilityFullName = "ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp",VsFreqVersion= Common.Public.Enums.FreVerionEnum.FreVerionEnum_3_1)]
    public class Chip_ICND3069_ND : ChipAbstract3<Chip_ICND3069_ND_Capability>, ICommunication2, IConvertChipReadDataFromScanBoard, ICommonCbbInterface
    {
        /// <summary>
        /// 接收卡数据
        /// </summary>
        private ReceiverCard _receiverCard = Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance;

        #region const

        /// <summary>
        /// 行控制信号-虚拟场
        /// - 更改后直接带入UI显示信息
        /// </summary>
        private const int VsyncDcyc = 6;

        /// <summary>
        /// 预配置信号
        /// - 更改后直接带入UI显示信息
        /// </summary>
        private const int PreConfgDcyc = 20;

        /// <summary>
        /// ENopenoff信号
        /// - 更改后直接带入UI显示信息
        /// </summary>
        private const int EnOpDcyc = 23;

        /// <summary>
        /// ENEND信号
        /// - 更改后直接带入UI显示信息
        /// </summary>
        private const int EndDcyc = 2;

        /// <summary>
        /// ChangL信号
        /// - 更改后直接带入UI显示信息
        /// </summary>
        private const int ChangeLDcyc = 2;

        #endregion const

        #region 清除字典资源

        /// <summary>
        /// 用于清除这个芯片插件字典里面引用与该芯片插件的引用
        /// </summary>
        protected override void ClearCardParamReferences()
        {
            //清除所有的资源
            foreach (var item in CardParam)
            {
                // Each parameter set clears its own references before the base class runs its
                // clearing.
                item.ClearReferences();
            }
            base.ClearCardParamReferences();
        }

        /// <summary>
        ///  清除这个芯片插件字典里面所关联的寄存器VM里面的所有事件引用(防止内存泄漏)
        /// </summary>
        protected override void ClearRegisterVMReferences()
        {
            // Register?.Count > 0 is false both for a null and for an empty Register, so the loop
            // is skipped in either case while the base method still runs.
            if (Register?.Count > 0)
            {
                //先将之前的 UI 和  VM 清空
                foreach (var controlItem in Register)
                {
                    // The 'as' cast yields null for a missing control or a DataContext of another
                    // view-model type, and the null-conditional call then skips that entry.
                    var extendVM = controlItem.UC_Resister?.DataContext as ExtendProperties.UC_ICND3069_ND_ExtendViewModel;
                    extendVM?.ClearReferences();
                }
            }
            base.ClearRegisterVMReferences();
        }
        #endregion 清除字典资源

        #region IReplace02Address

        /// <summary>
        /// 替换02协议，需要每个IC之间替换
        /// </summary>
        /// <param name="isSmartMode">智能设置模式,智能模式需要将胶衣板连接过滤掉</param>
        public override void IReplace02Address(ref byte[] data, bool isSmartMode = false)
        {
            // The base replacement runs first, so the two bytes written below override whatever it
            // placed at those offsets.
            base.IReplace02Address(ref data, isSmartMode);
            // A null buffer or one under 512 bytes keeps only the base changes, since offsets up
            // to 493 are written below.
            if (data == null || data.Length < 512)
            {
                return;
            }

            // Byte 425 becomes 85 when GetBitsValue(1, 1) on the red value of register group 18
            // returns 1, otherwise 84; this needs at least 19 register groups.
            data[425] = (byte)(_receiverCard.ConstData.ChipRegisterGroups[18].Red.GetBitsValue(1, 1) == 1 ? 85 : 84);

            // Byte 493 is set to 1 whenever the length check passes.
            data[493] = 1;
        }
        #endregion

        #region 计算场频参数

        /// <summary>
        /// 初始化场频参数之后的操作
        /// </summary>
        public override void AfterInitParam()
        {
            base.AfterInitParam();
            // Only the selected set is touched: its status is set first, then its allowed ranges
            // are refreshed from the registers decoded by then.
            CardParam[SelectIndex].SetParamStatus();//设置初始化参数状态
            CardParam[SelectIndex].UpdateDecodeParamRange();//解码其他寄存器后更新允许设置的参数范围
        }
        #endregion

        #region Replacecbb Address

        /// <summary>
        /// 闪点时替换Cbb数据
        /// </summary>
        /// <param name="isSmartMode">智能设置模式,智能模式需要将胶衣板连接过滤掉</param>
        public override void IReplacecbbAddress(byte[] data, bool isSmartMode = false)
        {
            // Unlike IReplace02Address, the length check comes before the base call, so a null
            // buffer or one under 1024 bytes is not changed at all, not even by the base class.
            if (data == null || data.Length < 1024)
            {
                return;
            }
            base.IReplacecbbAddress(data, isSmartMode);
            // The shared helper then patches the buffer from the current receiver card.
            ChipHelper.IReplacecbbData(data, _receiverCard);
        }

        /// <summary>
        /// 替换消隐消影字节相应位置数据
        /// </summary>
        /// <param name="data"></param>
        private void IReplacecbbBadPoint(byte[] data)
        {
            // The common cbb replacement runs first with isSmartMode left false, then bytes 64, 65
            // and 123 are overwritten.
            IReplacecbbAddress(data);
            // Blank time is turned into whole DCLK unit cycles, rounding up: BlankTime 1000 with
            // DclkUnitCycle 8 gives 125, and 1001 gives 126.
            int branking = (int)Math.Ceiling(_receiverCard.ConstData.DecodeParamCBB.BlankTime / (double)_receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
            // The count is stored low byte first: 300 (0x012C) puts 0x2C at 64 and 0x01 at 65;
            // values above 65535 lose their upper bits.
            data[64] = (byte)(branking);
            data[65] = (byte)(branking >> 8);
            data[123] = 0x12;
        }

        /// <summary>
        /// 替换点亮时cbb字节相应位置数据
        /// </summary>
        /// <param name="data"></param>
        private void IReplacecbbPowerOn(byte[] data)
        {
            // Same common replacement as the display buffer, after which only byte 56 changes.
            IReplacecbbAddress(data);
            data[56] = 0x60;
        }

        #endregion

        #region 更新参数

        /// <summary>
        /// 更新多套预存数据(重写)
        /// </summary>
        public override object UpdateCapability<T1>(params object[] param)
        { 
            // A new calculator is created on each call, and it is called with ModuleChipType as
            // its type argument whatever T1 is.
            return new Chip_ICND3069_ND_Caculator().UpdateCapability<ModuleChipType>(param);
        }

        /// <summary>
        /// 根据解码系数更新场频表中pmn这三个参数(重写此方法)
        /// </summary>
        /// <param name="sample"></param>
        /// <param name="index"></param>
        public override void UpdatePMNToSelectFreq(SampleConfig sample, int index)
        {
            // A null sample, or a zero M1 or N1, leaves the set at index untouched, including its
            // DCLK clock.
            if (sample == null || sample.M1 == 0 || sample.N1 == 0)
            {
                return ;
            }
            // Picks the entry whose Key equals the sample's unit cycle; with no match,
            // FirstOrDefault gives the default value of the entry type.
            CardParam[index].DclkClock = CardParam[index].DclkClock_ItemSourse.FirstOrDefault(x => x.Key == sample.DclkUnitcycle);

            // The mapping crosses names: sample M1 goes into P and N1 into M.
            CardParam[index].P = sample.M1;
            CardParam[index].M = sample.N1;
        }

        /// <summary>
        /// 解析接受卡读取过来的数据
        /// </summary>
        /// <param name="readScanBoardParam"></param>
        /// <param name="card"></param>
        /// <returns></returns>
        public override void AnalysisChipRelatedData(CabinetConvertHelper.RecviverCardReadParam readScanBoardParam, ref ReceiverCard card)
        {
           // Read-back data is parsed by the frequency-version 3.1 routine.
           AnalysisChipRelatedDataV3_1(readScanBoardParam,ref card);
        }

        /// <summary>
        /// 设置消隐消影下发数据信息,卡改参数用
        /// </summary>
        public void SetRegisterBadPoint(bool isSmartMode = false)
        {
            //数据下pwj和解码预存数据时都需要设置
            _receiverCard.ConstData.ChipRegisterBadPoint = WriteRegisterHelper.CopyRegValueGroup(_receiverCard.ConstData.ChipRegisterGroups);
            // Runs after the copy above, so ChipRegisterBadPoint holds the register values from
            // before this helper call.
            ChipHelper.SetBadPointRegiser(_receiverCard);

            //替换相关cbb数据即闪点用加消影消隐数据
            _receiverCard.Scanboard02Info.SendDataDisplay = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            // The display buffer gets only the common cbb replacement; the bad-point and power-on
            // buffers below are built from separate ScanboardCbbData calls, so their overrides
            // stay out of this one.
            IReplacecbbAddress(_receiverCard.Scanboard02Info.SendDataDisplay);

            // A second, separate buffer is built and given the bad-point overrides on bytes 64, 65
            // and 123.
            _receiverCard.Scanboard02Info.SendDataBadPoint = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbBadPoint(_receiverCard.Scanboard02Info.SendDataBadPoint);

            // Another snapshot of the register groups is taken after the bad-point step, then the
            // power-on buffer is built and patched at byte 56.
            _receiverCard.ConstData.ChipRegisterLatPower = WriteRegisterHelper.CopyRegValueGroup(_receiverCard.ConstData.ChipRegisterGroups);
            _receiverCard.Scanboard02Info.SendDataPowerOn = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbPowerOn(_receiverCard.Scanboard02Info.SendDataPowerOn);
        }
        #endregion

        #region 更新字段预存轮廓
        #region 更新整个预存值的场频参数
        /// <summary>
        /// 更新整个预存所有的场频参数
        /// </summary>
        public override void UpdateAllPreinstallsParams()
        {
            // With no defaults nothing is updated; otherwise CardParam needs at least
            // FrequencyDefaults.Count entries.
            if (FrequencyDefaults == null) return;
            for (int i = 0; i < FrequencyDefaults.Count; i++)
            {
                // DclkFreMin is refreshed before each set is saved and its capability updated with
                // that set's maximum range value.
                DclkFreMin = GetDclkFreMin();
                CardParam[i].SaveUIParamToReceiverCard();
                CardParam[i].UpdateCapability(CardParam[i].GetFrequencyModel().RangeValueMax);
            }
        }

        /// <summary>
        /// 获取刷新率(vs)最大值
        /// </summary>
        public override double GetRefeshVsFreMax()
        {
            //双边刷新
            return Math.Round((Math.Pow(10, 9) / (125.0 / DclkFreMax * 8.0 * (49 + 5 * ConfgDcyc + 16 * ScanNum * DataOutDcyc + ScanNum * 2 + 2) + VsFrontporchNs)), 2);
        }
        #endregion

        #region 获取Dclk最小频率
        /// <summary>
        /// 获取Dclk最小频率
        /// </summary>
        /// <returns></returns>
        public override double GetDclkFreMin()
        {
            //读取标准帧率
            var maxFrequency = GetMaxFrequency();
            // The period is scaled by 8 and inverted: a period of 2865.65 gives 1 / (2865.65 * 8)
            // * 1000 ≈ 0.04; GetDclkTMin also stores TDclkFreMin on the card.
            return Math.Round(1.0 / (GetDclkTMin(maxFrequency) * 8) * 1000.0, 2);
        }

        /// <summary>
        /// 获取Dclk最小频率
        /// </summary>
        /// <returns></returns>
        public override double GetDclkFreMin(float filedRate)
        {
            // A zero or negative field rate is computed as 60, matching the fallback in
            // GetDclkTMin.
            if (filedRate <= 0)
            {
                filedRate = 60;
            }
            // This call also writes TDclkFreMin onto the card.
            var teee = GetDclkTMin(filedRate);
            return Math.Round(1.0 / (teee * 8) * 1000.0, 2);
        }

        /// <summary>
        /// 获取UI显示的最小周期
        /// </summary>
        /// <returns></returns>
        public override double GetDclkTMin()
        {
            //读取标准帧率
            var maxFrequency = GetMaxFrequency();
            // The period comes from the maximum frequency, and as a side effect TDclkFreMin on the
            // card is updated.
            var tdclkFreMin = GetDclkTMin(maxFrequency);
            return tdclkFreMin;
        }

        /// <summary>
        /// 获取Dclk最小周期
        /// </summary>
        /// <returns></returns>
        public override double GetDclkTMin(float filedRate)
        {
            if (filedRate <= 0)
            {
                filedRate = 60;
            }
            // Frame time in ns (1e9 / rate) minus front porch is divided by the cycle count 49 +
            // 5*ConfgDcyc + 16*ScanNum*DataOutDcyc + 2*ScanNum + 2, then by 8; with rate 60, porch
            // 0, ConfgDcyc 20, ScanNum 32 and DataOutDcyc 1 that is 16666666.67 / 727 / 8 ≈
            // 2865.65.
            var tdclkFreMin = (Math.Pow(10, 9) / filedRate - VsFrontporchNs) / (49 + 5 * ConfgDcyc + 16 * ScanNum * DataOutDcyc + ScanNum * 2 + 2) / 8.0;
            // The card keeps the value truncated to an integer (2865 in that example), while the
            // caller gets the exact double.
            _receiverCard.ConstData.CapabilityParam.TDclkFreMin = (uint)tdclkFreMin;
            return tdclkFreMin;
        }
        #endregion

        #region 更新GCLK最大最小值
        /// <summary>
        /// 获取Gclk最小值
        /// </summary>
        public override double GetGclkFreMin()
        {
            // The GCLK range runs from DclkFreMin / 31 to 31 * DclkFreMax; DclkFreMin 12.5 gives
            // about 0.403 here.
            return 1.0 / 31 * DclkFreMin;
        }

        /// <summary>
        /// 获取GCLK 最大值
        /// </summary>
        public override double GetGclkFreMax()
        {
            return 31.0 * DclkFreMax;
        }
        #endregion

        #region 更新公共参数
        /// <summary>
        /// 更新全局的参数
        /// </summary>
        /// <param name="paramEnum"></param>
        public override void UpdateGlobalParam(ReceiverParamEnum paramEnum)
        {
            try
            {
                switch (paramEnum)
                {
                    case ReceiverParamEnum.ReceiverParamEnum_Dclk:
                        // The smallest DCLK key across all sets gives the highest frequency: keys
                        // 4 and 5 give 125 / 4 = 31.25, rounded to two decimals by formatting and
                        // parsing; an empty CardParam makes Min throw, which the catch logs.
                        DclkFreMax = Convert.ToDouble((125f / CardParam.Select(x => x.DclkClock.Key).Min()).ToString("F2"));
                        break;

                    case ReceiverParamEnum.ReceiverParamEnum_BrightEfficiency:
                        // The lowest efficiency across all sets is kept.
                        BrightEfficiency = CardParam.Select(x => x.BrightEfficiency).Min();
                        break;

                    case ReceiverParamEnum.ReceiverParamEnum_Scan:
                        // Gives the same frequency as the Dclk case, but rounded with Math.Round
                        // instead of string formatting, and efficiency is updated as well.
                        DclkFreMax = Math.Round((double)(125f / CardParam.Select(x => x.DclkClock.Key).Min()), 2);
                        BrightEfficiency = CardParam.Select(x => x.BrightEfficiency).Min();
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so assignments made before the failure stay
                // in place.
                Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo
                {
                    Caption = $"ICND3069_ND场频3.0更新参数异常=>{"UpdateGlobalParam"}",
                    Content = ex.Message,
                    ErrLevel = Common.Log.ErrLevel.Error
                });
            }
        }

        /// <summary>
        /// 一个属性变化，其他属性跟随一起变化
        /// </summary>
        /// <param name="paramEnum"></param>
        public override void SynAllFreParam(ReceiverParamEnum paramEnum)
        {
            try
            {
                // Nothing is synced or saved while editing is flagged.
                if (ConstValue.Instance.IsEditing)
                {
                    return;
                }
                switch (paramEnum)
                {
                    case ReceiverParamEnum.ReceiverParamEnum_BLANK_TIME:
                        // The selected set's value is copied to every set, including itself.
                        CardParam.ForEach(x => x.BlankTime = CardParam[SelectIndex].BlankTime);
                        break;

                    case ReceiverParamEnum.ReceiverParamEnum_BalnkStartTimecbb:
                        CardParam.ForEach(x => x.BalnkStartTimecbb = CardParam[SelectIndex].BalnkStartTimecbb);
                        break;

                    case ReceiverParamEnum.ReceiverParamEnum_RowChangPointEndLabCbb:
                        CardParam.ForEach(x => x.RowChangPointEndLabCbb = CardParam[SelectIndex].RowChangPointEndLabCbb);
                        break;
                    case ReceiverParamEnum.ReceiverParamEnum_RowCtrlEndCbb:
                        CardParam.ForEach(x => x.RowCtrlEndCbb = CardParam[SelectIndex].RowCtrlEndCbb);
                        break;
                }
                // For any enum value, even one no case matches, the selected set is saved and its
                // capability updated after the switch.
                CardParam[SelectIndex].SaveUIParamToReceiverCard();
                CardParam[SelectIndex].UpdateCapability();
            }
            catch (Exception ex)
            {
                // Failures here are logged and not rethrown, so sets already updated in the switch
                // keep their new values.
                Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo
                {
                    Caption = $"ICND3069_ND场频3.0更新参数异常=>{"UpdateGlobalParam"}",
                    Content = ex.Message,
                    ErrLevel = Common.Log.ErrLevel.Error
                });
            }
        }
        #endregion 更新公共参数
        #endregion

        #region 智能设置
        /// <summary>
        /// Chip_ICND3069_ND扫描前的接收卡模组信息写入接收卡中
        /// </summary>
        public override bool FilledModuleInfoToScanBoardProperty()
        {
            // The base result is ignored and true is returned.
            base.FilledModuleInfoToScanBoardProperty();
            SmartSettings.Chip_ICND3069_ND_AutoSetProperty.FilledModuleInfoToScanBoardProperty(_receiverCard);
            return true;
        }
        /// <summary>
        /// Chip_ICND3069_ND扫描完成后读取了接收卡信息赋值到界面上
        /// </summary>
        public override bool UpdateScanBoardParamAfterScanSetting(AutoSetStepParam param)
        {
            // The base step runs first, then the chip helper fills the interface from
            // _receiverCard; the result is always true.
            base.UpdateScanBoardParamAfterScanSetting(param);
            SmartSettings.Chip_ICND3069_ND_AutoSetProperty.UpdateScanBoardParamAfterScanSetting(_receiverCard);
            return true;
        }

        /// <summary>
        /// Chip_ICND3069_ND数据分配完成读取了接收卡信息赋值到界面上
        /// </summary>
        public override bool UpdateScanBoardParamAfterDistributionFinish(AutoSetStepParam param)
        {
            // Same order as the scan-setting hook: base step, then chip helper, always returning
            // true.
            base.UpdateScanBoardParamAfterDistributionFinish(param);
            SmartSettings.Chip_ICND3069_ND_AutoSetProperty.UpdateScanBoardParamAfterDistributionFinish(_receiverCard);
            return true;
        }

        /// <summary>
        /// 智能设置从下一步回到扫描设置时用智能扫描设置过的接收卡信息更新雏形用的状态卡信息
        /// </summary>
        public override void UpdateScanParamBeforeReturnScanSetting(ReceiverCard card)
        {
            // The chip helper works on the card passed in, not on _receiverCard.
            base.UpdateScanParamBeforeReturnScanSetting(card);
            SmartSettings.Chip_ICND3069_ND_AutoSetProperty.UpdateScanParamBeforeReturnScanSetting(card);
        }
        #endregion
    }
}
