/*
 * Provides the MBS7264 chip plugin class, registered through its ChipPlugin attribute. It reloads
 * the selected card's parameters after an upgrade transfer and releases card, capability and
 * view-model references on teardown. It also serialises register lists to bytes, patches
 * chip-specific offsets in a byte block and supplies two fixed Block packages. Capability updates
 * go to a new Chip_MBS7264_Caculator on each call, so no calculation state carries between
 * updates.
 */
using ChipCommon.Attributes;
using ChipCommon.Enums;
using Chip_MBS7264_Pro.CommonClass;
using Common.Log;
using Nova.DMLayer.Common.Data;
using Nova.DMLayer.Common.Enums;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.Cabinet;
using Nova.DMLayer.Object.CabinetConstruction;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using PDLayer.Bin;
using System.Collections.Generic;
using System.Linq;

namespace Chip_MBS7264_Pro.NoSupportFrequency
{
    /// <summary>
    /// The string arguments name UI and capability types as "assembly file, type name" pairs, so
    /// any rename of those types or assemblies must be matched here.
    /// </summary>
    [ChipPlugin("MBS7264", "1", false, "1.0.0.1",
        "7264非场频自适应", MainFrmDllFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.CommonUI.UC_FrequencyContent",
        AddFrequencyFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs.AddFrequency_CPNZSY",
        UpdateCapabilityFullName = "ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp",
        VsFreqVersion = Common.Public.Enums.FreVerionEnum.Version1)]
    public class Chip_MBS7264 : Nova.PDLayer.Plugins.ChipCommon.Abstracts.ChipAbstract<Chip_MBS7264_Capability>
    {
        #region Property
        /// <summary>
        /// 初始化参数
        /// </summary>
        /// <param name="transferState">传输方式</param>
        public override void InitParam(TransferState transferState)
        {
            // Base initialisation runs first. The reload below only happens for Upgrade or
            // ReUpgrade with a selected card.
            base.InitParam(transferState);

            //2020-10-29 为解决ScanSetting算ShiftPerSubField出错问题
            if ((transferState == TransferState.Upgrade || transferState == TransferState.ReUpgrade) && this.SelectIndex >= 0)
            {
                var item = this.CardParam[this.SelectIndex];
                if (item != null)
                {
                    // The steps run in order: save UI values to the card, sync register data from
                    // the shared receiver card at the selected index, then recompute capability
                    // with -1f. Decode ranges and control state are refreshed last.
                    item.SaveUIParamToReceiverCard();//解除从界面数据到接收卡的关联
                    this.CardParam[this.SelectIndex].SyncRegisterDataToReceiverCard(this._receiverCard.ConstData, this.SelectIndex);
                    item.UpdateCapability(-1f);
                    item.UpdateDecodeParamRange();
                    item.SetControlStatus();
                }
            }
        }
        #endregion

        #region Field
        /// <summary>
        /// Taken from the shared CommonConstValue instance at construction. ClearReferences sets it
        /// to null, after which IReplace02Address cannot read registers.
        /// </summary>
        protected ReceiverCard _receiverCard = CommonConstValue.Instance.ReceiverCardInstance;
        #endregion

        #region Function
        #region 释放引用
        /// <summary>
        /// 释放芯片类的所有的引用
        /// </summary>
        protected override void ClearReferences()
        {
            // Clears this class's own field before the base cleanup.
            _receiverCard = null;
            base.ClearReferences();
        }

        protected override void ClearCardParamReferences()
        {
            // Each capability item drops its references before the base cleanup runs.
            foreach (Chip_MBS7264_Capability item in CardParam)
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
                    // Only registers whose control's DataContext is a UC_MBS7264_ExtendViewModel
                    // are cleared; a missing control or other context is skipped.
                    var vm = item.UC_Resister?.DataContext as ViewModel.UC_MBS7264_ExtendViewModel;
                    if (vm != null)
                    {
                        vm.ClearReferences();
                    }
                }
            }
            base.ClearRegisterVMReferences();
        }
        #endregion

        /// <summary>
        /// 芯片值转成Byte[]类型
        /// </summary>
        /// <param name="chipRegGroupList"></param>
        /// <returns></returns>
        public byte[] ChipRegValuesToBytes(List<ChipCommon.Model.Register> chipRegGroupList)
        {
            // Null or empty input gives an empty array.
            if (chipRegGroupList == null || chipRegGroupList.Count <= 0)
                return new byte[0];

            // Eight bytes per register, holding R, G, B and V as 16-bit pairs with the low byte
            // first, so R = 0x1234 gives 0x34, 0x12. Bits above 16 are dropped.
            var bytes = new byte[chipRegGroupList.Count * 8];
            for (var i = 0; i < chipRegGroupList.Count; i++)
            {
                bytes[8 * i] = (byte)(chipRegGroupList[i].R & 0xFF);
                bytes[8 * i + 1] = (byte)((chipRegGroupList[i].R >> 8) & 0xFF);

                bytes[8 * i + 2] = (byte)(chipRegGroupList[i].G & 0xFF);
                bytes[8 * i + 3] = (byte)((chipRegGroupList[i].G >> 8) & 0xFF);

                bytes[8 * i + 4] = (byte)(chipRegGroupList[i].B & 0xFF);
                bytes[8 * i + 5] = (byte)((chipRegGroupList[i].B >> 8) & 0xFF);

                bytes[8 * i + 6] = (byte)(chipRegGroupList[i].V & 0xFF);
                bytes[8 * i + 7] = (byte)((chipRegGroupList[i].V >> 8) & 0xFF);
            }

            return bytes;
        }

        public override void AnalysisChipRelatedData(CabinetConvertHelper.RecviverCardReadParam readScanBoardParam, ref ReceiverCard card)
        {
            // Byte 59 of the 200-address data becomes SubFields. IReplace02Address writes it back
            // at offset 0x3B, which is 59.
            card.ConstData.CapabilityParam.SubFields = readScanBoardParam.Address200Data[59];
            var subFieldsTmp = card.ConstData.CapabilityParam.SubFields;
            // Picks the matching entry from the first card's item source, or the default value
            // when none matches.
            CardParam[0].PartNumPerRef = CardParam[0].PartNumPerRef_ItemSourse.FirstOrDefault(x => x == subFieldsTmp);
        }

        public override void IReplace02Address(ref byte[] data, bool isSmartMode = false)
        {
            // The highest offset written is 0x1A9 (425), so blocks under 512 bytes are left
            // untouched.
            if (data == null || data.Length < 512) return;//没有这段会引发智能设置的问题——仅有第200组有效

            if (isSmartMode)
            {
                // Smart mode sets 0x104 to 1 and clears 0x082. Otherwise only 0x104 is cleared and
                // 0x082 keeps its value.
                data[0x104] = 0x01;//05板卡03组[260]
                data[0x082] = 0x00;//02板卡03组[130]
            }
            else
                data[0x104] = 0x0;//05板卡03组[260]

            // Copies, as 1 or 0, the same group-8 field that the calculator's GetRefNumPerVs reads
            // as its control mode.
            data[0x93] = (byte)(UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[8].Red, 15, 15) == 1 ? 1 : 0);
            data[0x192] = 20;
            data[0x03b] = (byte)_receiverCard.ConstData.CapabilityParam.SubFields;

            // 5 when this group-2 field is 1, otherwise 4.
            data[0x1a9] = (byte)(UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].Red, 11, 11) == 1 ? 5 : 4);
        }
        #endregion

        #region 芯片驱动特殊需求字段
        public override List<TSource> GetPackagesEnterDistributePoint<TSource>()
        {
            List<TSource> packages = new List<TSource>();
            // PackageRequest, and any type other than Block, get an empty list.
            if (typeof(TSource) == typeof(PackageRequest))
            {
                return new List<TSource>();
            }
            else if (typeof(TSource) == typeof(Block))
            {
                // The two block addresses end in 0x082 and 0x104, the offsets IReplace02Address
                // writes in smart mode. Here 0x082 gets 0x02 and 0x104 gets a single zero byte.
                packages.Add((TSource)(object)GetPackage<Block>(SendPackage.GetBlock(new byte[]{0x02},0x2000082)));
                packages.Add((TSource)(object)GetPackage<Block>(SendPackage.GetBlock(new byte[1],0x2000104)));
            }
            return packages;
        }
        #endregion

        #region Caculate

        /// <summary>
        /// 用Smart算出的值反向更新接收卡数据
        /// </summary>
        /// <param name="param">Smart算出的数据</param>
        /// <returns></returns>
        public override bool UpdateScanBoardParamAfterScanSetting(Common.SmartSetting.CommonData.AutoSetStepParam param)
        {
            // The base update runs first and its result is discarded; the returned value comes
            // from Chip_MBS7264_AutoSetProperty.
            base.UpdateScanBoardParamAfterScanSetting(param);
            return Chip_MBS7264_AutoSetProperty.UpdateScanBoardParamAfterScanSetting(updateCapability, param);
        }

        /// <summary>
        /// 更新模块的相关能力参数
        /// </summary>
        /// <typeparam name="T1"></typeparam>
        /// <param name="param"></param>
        /// <returns></returns>
        public override object UpdateCapability<T1>(params object[] param)
        {
            // A new calculator per call means _m2TranCntNum starts at 3 each time. param must hold
            // a ReceiverCard and a frequency, otherwise boxed false is returned.
            return new Chip_MBS7264_Pro.Capability.SupportFrequencyV1.Chip_MBS7264_Caculator().UpdateCapability<T1>(param);
        }
        #endregion
    }
}
