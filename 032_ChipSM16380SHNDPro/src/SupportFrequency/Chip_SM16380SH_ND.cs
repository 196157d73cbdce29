/*
 * Adapts the shared chip plugin framework to one driver chip. It keeps one receiver card object
 * and the base class lists: CardParam, Register and FrequencyDefaults, indexed by SelectIndex.
 * Those lists are kept in step as frequency entries are added, edited and removed. For sending,
 * GetPackages syncs and saves each entry onto the card, then builds an 8192-byte frame from
 * patched CBB bytes, register bytes and grayscale coefficients, and appends colour gamut packages
 * at the end. The scan board setup hooks fill capability values through the chip calculator, and
 * IReplacecbbAddress later copies those values into fixed CBB byte positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Chip_SM16380SH_ND_Pro.ExtendProperties;
using Chip_SM16380SH_ND_Pro.SupportFrequency2_1;
using ChipCommon;
using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Factory;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Common.Log;
using Common.Params;
using Common.Public.Enums;
using Common.SmartSetting.CommonData;
using GalaSoft.MvvmLight;
using Nova.DMLayer.Common;
using Nova.DMLayer.Common.Data;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.Cabinet;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using PDLayer.Bin;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.Utilities;
using Nova.SILayer.HardwareWrapper;
using ScanBoardAccessor;

namespace Chip_SM16380SH_ND_Pro.SupportFrequency
{
    /// <summary> SM16380SH </summary>
    /// <remarks>
    /// 0525671:自动走位点击下端中间灯组，屏幕显示不全
    /// 0525697:复位功能修改
    /// 0534856:支持新点灯模式
    /// </remarks>
    [ChipPlugin("SM16380SH_ND", "1", true, "1.0.0.1", "222222", MainFrmDllFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.CommonUI.UC_FrequencyContent", AddFrequencyFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs.AddFrequency_CPNZSY2", UpdateCapabilityFullName = "ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp", VsFreqVersion = FreVerionEnum.Ver_2_1)]
    public class Chip_SM16380SH_ND : ChipAbstract2<Chip_SM16380SH_ND_Capability>, ICommunication2,IConvertChipReadDataFromScanBoard,ICommonCbbInterface
    {
        #region Private Properties
        /// <summary>
        /// The card is read once from the shared singleton when the object is built, and every
        /// instance method works through this reference. GetDefaultRegister, GetMySpecialGroupBytes
        /// and SetRegisterBadPoint also read the singleton directly.
        /// </summary>
        private ReceiverCard _receiverCard = CommonConstValue.Instance.ReceiverCardInstance;
        /// <summary>
        /// Backing value for Blackfield. It is only returned as it stands while the card has no
        /// capability params to read from.
        /// </summary>
        private int m_blackField = 0;
        #endregion

        #region Public Properties
        /// <summary> VS频率默认值 </summary>
        public override float VsFreqVersion
        {
            get { return 2f; }
        }

        /// <summary>
        /// Mirrors the card's BlankOptPreSet so the UI can bind to it.
        /// </summary>
        public int Blackfield
        {
            // When the whole card chain is present, the getter refreshes the cache from
            // BlankOptPreSet on every read. A card value therefore wins over anything set earlier.
            get
            {
                if (_receiverCard != null && _receiverCard.ConstData != null && _receiverCard.ConstData.CapabilityParam !=null)
                {
                    m_blackField = (int)_receiverCard.ConstData.CapabilityParam.BlankOptPreSet; 
                }
                return m_blackField;
            }
            // The setter notifies bindings first and then writes the value back as a ushort.
            // Values outside 0..65535 wrap: for example 65537 is stored on the card as 1, and the
            // next read returns 1.
            set
            {
                m_blackField = value;
                RaisePropertyChanged(nameof(Blackfield));
                if (_receiverCard != null && _receiverCard.ConstData != null && _receiverCard.ConstData.CapabilityParam != null)
                {
                    _receiverCard.ConstData.CapabilityParam.BlankOptPreSet = (ushort)m_blackField;
                }
            }
        }

        #endregion
        #region Interface

        /// <summary> 清除鞋厂参数引用 </summary>
        protected override void ClearCardParamReferences()
        {
            // Each card param drops its own references before the base class clears the list.
            foreach (var card in CardParam)
            {
                card.ClearReferences();
            }
            base.ClearCardParamReferences();
        }

        /// <summary> 清除VM引用 </summary>
        protected override void ClearRegisterVMReferences()
        {
            // The null-conditional count skips both a null and an empty list. Only view models of
            // the extended SM16380SH type are cleared; other DataContext types are passed over.
            if (Register?.Count > 0)
            {
                foreach (var vm in Register)
                {
                    if (vm.UC_Resister?.DataContext is UC_SM16380SH_ND_ExtendViewModel registerModel)
                    {
                        registerModel.ClearReferences();
                    }
                }
            }
            base.ClearRegisterVMReferences();
        }
        /// <summary>
        /// The base fills the buffer first, then four bytes are overridden. A null buffer, or one
        /// shorter than 494 bytes (493 is the highest index written), keeps exactly what the base
        /// produced.
        /// </summary>
        public override void IReplace02Address(ref byte[] data, bool isSmartMode = false)
        {
            base.IReplace02Address(ref data, isSmartMode);
            if (data == null || data.Length < 494)
            {
                return;
            }

            // Smart mode is stored as 1, otherwise 0.
            data[260] = (byte)(isSmartMode ? 1 : 0);
            // Bit 3 of register group 18 (red) picks between two fixed values. This needs at least
            // 19 register groups on the card.
            data[425] = (byte)((UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[18].Red, 3, 3) == 1) ? 0x55 : 0x54);
            data[402] = 0x08;
            data[493] = 0x01;
        }

        /// <summary> 初始化参数 </summary>
        public override void AfterInitParam()
        {
            // Only the selected entry is refreshed, so SelectIndex must already be a valid
            // CardParam index.
            CardParam[SelectIndex].SetParamStatus();
            CardParam[SelectIndex].UpdateDecodeParamRange();
        }

        /// <summary> 初始化对象参数 </summary>
        public override void InitParam(TransferState transferState)
        {
            base.InitParam(transferState);
            // The scan count is taken from the first module only.
            ScanNum = (uint)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            switch (transferState)
            {
                case TransferState.LayoutStateChanageToScanSetting:
                    {
                        // Entering scan setting re-initialises just the first entry, using the
                        // first register set and the first frequency default.
                        CardParam[0].Init(this, Register[0].Registers, FrequencyDefaults[0]);
                        break;
                    }
                case TransferState.ScanSettingStateChanageToLayOut:
                    {
                        // Leaving scan setting for layout needs no extra work here.
                        break;
                    }
                // Both directions between layout and auto set save the selected entry's UI values
                // to the card, recompute capability and refresh the status flags, in that order.
                case TransferState.LayoutStateChanageToAutoSet:
                case TransferState.AutoSerSateChanageToLayout:
                    {
                        CardParam[SelectIndex].SaveUIParamToReceiverCard();
                        CardParam[SelectIndex].UpdateCapability();
                        CardParam[SelectIndex].SetParamStatus();
                        break;
                    }
                case TransferState.ScanSettingToDisPlayStateChanaged:
                    {
                        // The maximum VS frequency becomes the highest FixedValue among the
                        // defaults, or 60 when the list is null or empty. For example, defaults of
                        // 60, 120 and 240 give 240. Save, capability update and register sync then
                        // follow.
                        _receiverCard.ConstData.CabinetConstructionInfo.VsFreMax = FrequencyDefaults?.Count > 0 ? FrequencyDefaults.Max(x => x.FixedValue) : 60f;
                        CardParam[SelectIndex].SaveUIParamToReceiverCard();
                        CardParam[SelectIndex].UpdateCapability();
                        SyncRegisterDataToReceiver(_receiverCard);
                        break;
                    }
            }
        }

        /// <summary> 获取默认寄存器 </summary>
        public override RegisterModel GetDefaultRegister()
        {
            // Returns a new register model with its own extended control. Registers are 1-based,
            // and each one routes value changes to that control's view model.
            RegisterModel registerModel = new RegisterModel { UC_Resister = new UC_SM16380SH_ND_Extend(), Registers = new List<Register>() };
            registerModel.Init();
            List<Register> list = new List<Register>();
            // With no models yet, the registers come from the card's chip register groups. For
            // example, 32 groups give registers 1 to 32 with IndexMsg "1" to "32".
            if (Register == null || (Register.Count == 0))
            {
                // The loop reads each group from the singleton card rather than from the field.
                for (int j = 0; j < CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups.Length; j++)
                {
                    RegValueGroup regValueGroup = CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[j];

                    Register data = new Register();
                    if (registerModel.UC_Resister != null)
                    {
                        data.ActionValue = ((IUCPropertyNotify)registerModel.UC_Resister.DataContext).SetUCPropertyValue;
                        data.Index = j + 1;
                        data.IndexMsg = (j + 1).ToString();
                        data.R = regValueGroup.Red;
                        data.G = regValueGroup.Green;
                        data.B = regValueGroup.Blue;
                        data.V = regValueGroup.VRed;
                        data.IsScan02Reg = true;  //201 需要用到
                        registerModel.AddRegister(data);
                        list.Add(data);
                    }
                }
            }
            else
            {
                // Otherwise the R/G/B/V values are copied from the most recently added model, so a
                // new entry starts from the latest settings.
                RegisterModel lastRegister = Register[Register.Count - 1];
                for (int i = 0; i < lastRegister.Registers.Count; i++)
                {
                    Register temp = lastRegister.Registers[i];
                    Register data = new Register();
                    if (registerModel.UC_Resister != null)
                    {
                        data.ActionValue = ((IUCPropertyNotify)registerModel.UC_Resister.DataContext).SetUCPropertyValue;
                        data.Index = i + 1;
                        data.IndexMsg = (i + 1).ToString();
                        data.R = temp.R;
                        data.G = temp.G;
                        data.B = temp.B;
                        data.V = temp.V;
                        data.IsScan02Reg = true;  //201 需要用到
                        registerModel.AddRegister(data);
                        list.Add(data);
                    }
                }
            }

            ((IUCPropertyNotify)registerModel.UC_Resister.DataContext).SetAllRegisterToNormalMode(list);
            // Before return, every register built here has been switched to normal mode through
            // the view model.
            return registerModel;
        }

        /// <summary> 增加项 </summary>
        /// <remarks>概要:增加一个项</remarks>
        public override void AddItem(AddFrequencyModel addFrequencyModel)
        {
            // The new entry is initialised with the selected entry's registers and the
            // FrequencyDefaults item at its own index. The base call must therefore have appended
            // to CardParam, FrequencyDefaults and Register so that these indices exist.
            base.AddItem(addFrequencyModel);
            CardParam[CardParam.Count - 1].Init(this, Register[SelectIndex].Registers, FrequencyDefaults[CardParam.Count - 1]);
            // Re-links every view model to the changed Register list.
            UpdateGrainSync();
        }

        /// <summary> 编辑项 </summary>
        /// <remarks>概要:</remarks>
        public override void EditItem(AddFrequencyModel addFrequencyModel)
        {
            // A negative index means the model matched no entry, and nothing is changed.
            var index = FindSelectedFrequencyIndex(addFrequencyModel);
            if (index < 0) return;
            CardParam[index].Update(_receiverCard, addFrequencyModel);
            UpdateGrainSync();
        }

        /// <summary> 移除项 </summary>
        /// <remarks>概要:移除一个对象</remarks>
        public override void RemoveItem(int index)
        {
            // The base removal always runs; gain linking is only refreshed for a non-negative
            // index.
            base.RemoveItem(index);
            if (index < 0) return;
            UpdateGrainSync();
        }


        /// <summary> 获取各种组包 </summary>
        /// <remarks> 概要:获取各种打包 </remarks>
        public override List<TSource> GetPackages<TSource>()
        {
            // Picks the calibration set whose ModeName matches the chip mode currently selected on
            // the card. If there is no multi-mode info or no match, null coefficients are passed
            // on.
            OneMutiModePreciseGrayscaleCoef mutiModeObj = null;
            mutiModeObj = _receiverCard.MutiModeCalibrationInfo?.PreciseGrayscaleCoefsList.Find(item => item.ModeName == _receiverCard.Modes[_receiverCard.SelectChipModelIndex]);
            var preciseGrayscaleCoefs = mutiModeObj?.PreciseGrayscaleCoefsList;
            var list = new List<TSource>();
            byte[] newOneFrameData = null;
            uint unitAddress = 0;
            // One brightness frame is made per CardParam entry, and entries without a frequency
            // model are skipped. Each kept entry is synced and saved onto the card before the CBB
            // is built, so the card holds that entry's values while its frame is made.
            for (int index = 0; index < CardParam.Count; index++)
            {
                var card = CardParam[index];
                var freModel = card.GetFrequencyModel();
                if (freModel == null) continue;
                var vsFreq = freModel.FixedValue;
                SyncRegisterDataToReceiver(_receiverCard, index);
                card.SaveUIParamToReceiverCard();
                card.UpdateCapability();

                #region 亮度组包

                // A fresh zeroed array each pass keeps bytes from the previous entry out of this
                // frame.
                newOneFrameData = new byte[8192];//每次要清除上一次数据
                var cbbHead = card.CbbHeadToArray(vsFreq);
                byte[] tempgray2 = null, tempgray3 = null, tempgray4 = null, tempgray5 = null;
                // The four arrays are filled by ref. The copies below assume the second to fourth
                // each hold at least 2048 bytes.
                ChipAbstract<Chip_SM16380SH_ND_Capability>.GetGrayCoef(freModel, preciseGrayscaleCoefs, ref tempgray2, ref tempgray3, ref tempgray4, ref tempgray5);
                // The fifth coefficient array does not go into the frame; a copy of it is stored
                // as the card's Magnitude.
                _receiverCard.ConstData.CapabilityParam.Magnitude = ArrayUtils.Copy(tempgray5);
                var cbbData = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, false);
                // The CBB gets the same non-smart byte patch as the display path.
                this.IReplacecbbAddress(cbbData, false);
                var regdata = ChipRegValuesToBytes(Register[index].Registers);
                // Each entry has its own 8192-byte slot. Index 2, for example, gives offset 16384,
                // which in block form becomes address 0x37004000.
                unitAddress = (uint)index * 8192;
                //CBB  Head 8B+817 
                Array.Copy(cbbHead, 0, cbbData, 0, cbbHead.Length >= 8 ? 8 : cbbHead.Length);
                Array.Copy(cbbData, 0, newOneFrameData, 0, cbbData.Length >= 1024 ? 1024 : cbbData.Length);
                Array.Copy(regdata, 0, newOneFrameData, 1024, regdata.Length >= 1024 ? 1024 : regdata.Length);
                Array.Copy(tempgray2, 0, newOneFrameData, 2048, 2048);
                Array.Copy(tempgray3, 0, newOneFrameData, 4096, 2048);
                Array.Copy(tempgray4, 0, newOneFrameData, 6144, 2048);
                // TSource picks the package form: a PackageRequest with tag 169 and the slot
                // offset, or otherwise a Block at the absolute address.
                if (typeof(TSource) == typeof(PackageRequest))
                {
                    list.Add((TSource)(object)GetPackage(new PackageRequest
                    {
                        TagAddr = 169,
                        DataFour = newOneFrameData,
                        Offset = (int)unitAddress,
                        SleepTime = 0
                    }));
                }
                else
                {
                    list.Add((TSource)(object)GetPackage<Block>(SendPackage.GetBlock(newOneFrameData, 0x37000000 + unitAddress, 0)));
                }

                #endregion
            }

            #region 色域组包
            /*第三版色域修改为与亮度相同的传输方法*/
            var colorGamutpackage = ImageEngineHelper.GetColorGamutPackageList<TSource>(preciseGrayscaleCoefs);

            // In both forms, two mode switch writes go before the gamut packages. Request form
            // uses tag 160 at offset 130, then tag 163 with a 2000 timeout. Block form writes to
            // 0x02000082, then 0x010000C1 with extra arguments 5000 and 100.
            if (typeof(TSource) == typeof(PackageRequest))
            {
                list.Add((TSource)(object)GetPackage(new PackageRequest
                {
                    TagAddr = 160,
                    DataFour = new byte[] { 0x05 },
                    Offset = 130
                }));
                list.Add((TSource)(object)GetPackage(new PackageRequest() { TagAddr = 163, DataFour = new byte[1], Offset = -1, Timeout = 2000, AfterTimeout = 100 }));  //切换模式  亮度切换到色域时配置

                // Gamut packages are appended only when the list exists and is not empty.
                if (colorGamutpackage?.Count > 0)
                {
                    list.AddRange(colorGamutpackage);
                }
            }
            else
            {
                list.Add((TSource)(object)GetPackage<Block>(SendPackage.GetBlock(new byte[] { 0x05 }, 0x02000082)));
                list.Add((TSource)(object)GetPackage<Block>(SendPackage.GetBlock(new byte[1], 0x010000C1, 0, 5000, 100)));
                if (colorGamutpackage?.Count > 0)
                {
                    list.AddRange(colorGamutpackage);
                }
            }
            #endregion

            // Order of the result: brightness frames by entry index, then the two switch writes,
            // then the gamut packages.
            return list;
        }

        /// <summary>智能点灯 Cbb打包转换</summary>
        public override void IReplacecbbAddress(byte[] data, bool isSmartMode = false)
        {
            // Patches a CBB buffer in place. Buffers that are null or shorter than 1024 bytes are
            // left untouched, and the base patch is skipped for them too. The base runs first, so
            // every byte written below replaces the base value.
            if (data == null || data.Length < 1024)
            {
                return;
            }
            base.IReplacecbbAddress(data, isSmartMode);

            // Fixed byte pairs, each repeated three times.
            data[8] = 0xAA;
            data[9] = 0x00;
            data[10] = 0xAA;
            data[11] = 0x00;
            data[12] = 0xAA;
            data[13] = 0x00;
            data[16] = 0xAA;
            data[17] = 0x01;
            data[18] = 0xAA;
            data[19] = 0x01;
            data[20] = 0xAA;
            data[21] = 0x01;
            data[32] = 0x03;
            data[33] = 0xF0;
            data[34] = 0x03;
            data[35] = 0xF0;
            data[36] = 0x03;
            data[37] = 0xF0;
            data[40] = 0x55;
            data[41] = 0x00;
            data[42] = 0x55;
            data[43] = 0x00;
            data[44] = 0x55;
            data[45] = 0x00;
            data[48] = 0x55;
            data[49] = 0x01;
            data[50] = 0x55;
            data[51] = 0x01;
            data[52] = 0x55;
            data[53] = 0x01;
            data[54] = 0x00;
            data[55] = 0x00;

            //计算方式变更时转硬件测何不能升级
            data[62] = (byte)_receiverCard.ConstData.CapabilityParam.ShiftUnitCount;
            data[63] = (byte)(_receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);
            // BlankTime is divided by 64 and rounded up. For example, 130 / 64 = 2.03, which gives
            // 3, so byte 64 is 3 and byte 65 is 0.
            data[64] = (byte)Math.Ceiling(_receiverCard.ConstData.DecodeParamCBB.BlankTime / 64.0);
            data[65] = (byte)((int)Math.Ceiling(_receiverCard.ConstData.DecodeParamCBB.BlankTime / 64.0) >> 8);

            //	行时钟计数
            //13AF 3990 13AF exFIFO重启值127
            //1AF7 7fff 1AF7
            //2C3F 7fff 2C3F
            //257F 7fff 257F
            //257F 7fff 257F
            //257F 7fff 257F
            data[78] = (byte)(_receiverCard.ConstData.CapabilityParam.ShiftUnitCount * 2);
            // Twice ShiftUnitCount goes to bytes 78/79. With 320 this is 640 = 0x0280, giving 0x80
            // then 0x02.
            data[79] = (byte 
            )((_receiverCard.ConstData.CapabilityParam.ShiftUnitCount * 2) >> 8);
            // ShiftUnitCount itself goes to bytes 76/77.
            data[76] = (byte)_receiverCard.ConstData.CapabilityParam.ShiftUnitCount;
            data[77] = (byte)(_receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);

            //数据组ref计数
            //586F BCE7 500D
            data[85] = (byte)(_receiverCard.ConstData.CapabilityParam.RefNumPerVs - 1);
            // RefNumPerVs minus one. As an unsigned value, 0 would wrap, and both bytes would
            // become 0xFF.
            data[86] = (byte)((_receiverCard.ConstData.CapabilityParam.RefNumPerVs - 1) >> 8);

            //行计数
            //3A4F 3A4F 3A4F
            data[87] = (byte)((int)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType - 1);
            // Scan type minus one. A 32-scan module gives 31, so the bytes are 0x1F and 0x00.
            data[88] = (byte)(((int)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType - 1) >> 8);

            //行扫描数据计数
            //19FF 19FF 19FF
            data[91] = ((byte)_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan);
            // Only the low 16 bits of the per-scan GCLK unit count are kept. The same value is
            // written again at bytes 111/112.
            data[92] = (byte)(_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan >> 8);


            //消隐时间计数
            //19FF 19FF 19FF
            data[93] = (byte)(_receiverCard.ConstData.DecodeParamCBB.BlankTime / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
            // The quotient BlankTime / DclkUnitCycle is written here and again at bytes 105/106.
            data[94] = (byte)((_receiverCard.ConstData.DecodeParamCBB.BlankTime / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle) >> 8);


            //GCLK 行 A_Init 和 A_Nrm
            //19FF 2BBF 19FF
            data[105] = (byte)(_receiverCard.ConstData.DecodeParamCBB.BlankTime / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
            data[106] = (byte)((_receiverCard.ConstData.DecodeParamCBB.BlankTime / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle) >> 8);



            //GCLK A_Nrm 行时钟计数
            //19FF 19FF 19FF
            data[111] = (byte)_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan;
            data[112] = (byte)(_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan >> 8);

            //----------------------------NA_Period 
            //04  字数选择
            data[123] = 0x20;

            //----------------------------DCLK所有字的传输时钟周期
            //06 04 06 04 06 10
            data[133] = (byte)_receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
            //----------------------------DCLK有效数据高电平所占总周期的数量
            //5            5            5
            data[135] = (byte)_receiverCard.ConstData.CapabilityParam.DclkHigh;

            // 新增驱动方式
            data[134] = (byte)(_receiverCard.Scanboard02Info.DriverDclkMode == 3 ? 3 : 1);
            // Byte 134 just above is 3 only when the driver DCLK mode is 3, and 1 for every other
            // mode.
            data[140] = 7;

            // The DCLK cycle and high count are written a second time here, after bytes 133/135,
            // followed by DclkPhase as two bytes.
            data[159] = (byte)_receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
            data[160] = (byte)_receiverCard.ConstData.CapabilityParam.DclkHigh;
            data[161] = (byte)_receiverCard.ConstData.CapabilityParam.DclkPhase;
            data[162] = (byte)(_receiverCard.ConstData.CapabilityParam.DclkPhase >> 8);


            //0D4733EC 详见XDS530_F2_ND_Lite_HiSPI_AddressTable_v1.1.xlsx；
            //全局图像处理配置
            data[164] = 0;
            // Bytes 164–169 are cleared, dropping whatever the base patch put there.
            data[165] = 0;
            data[166] = 0;
            data[167] = 0;
            data[168] = 0;
            data[169] = 0;



            //buffer延时相关参数配置
            //---------------------------GCLK_DCLK 频率比
            bool mutiMode = UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[17].Red, 4, 4) == 1; //F4935BC4.4 多CBB模式   CBB个数：1bit = 1；01bit = 2；
            int val = 0;
            // Bits 7..6 of group 30 (red) select the value for byte 181: 0 gives 64, 2 gives 32,
            // and 1 or 3 give 128. Byte 183 is 40 when bit 4 of group 17 (red) is set, otherwise
            // 8.
            switch (UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[30].Red, 7, 6))
            {
                case 0: { val = 64; break; }
                case 2: { val = 32; break; }
                default: { val = 128; break; }
            }
            data[181] = (byte)val;
            data[183] = mutiMode ? (byte)40 : (byte)8;

            //mapping(0)和mapping（1）中bit[15:0]行地址掉点点位置，bit[30:16]是受重影影响亮度异常的行地址
            data[218] = 0x0A;
            data[219] = 0x04;
            data[161] = 0;
        }

        /// <summary> 芯片Buffer亮度增强 </summary>
        public override void UpdateGrainSync()
        {
            // A null Register list leaves every view model as it is.
            if (Register == null)
            {
                return;
            }

            // Each model with a control receives a reference to the whole list, not just its own
            // entry. The DataContext must implement IChipCurrentGain, or the cast throws.
            for (int i = 0; i < Register.Count; i++)
            {
                RegisterModel dataModel = Register[i];

                if (dataModel.UC_Resister != null)
                {
                    ((IChipCurrentGain)dataModel.UC_Resister.DataContext).ListTransfer = Register;
                }
            }
        }
        public override void AnalysisChipRelatedData(CabinetConvertHelper.RecviverCardReadParam readScanBoardParam, ref ReceiverCard card)
        {
            // The base V2.1 parser fills the card first; Blackfield is then set through its
            // setter, which notifies bindings and writes BlankOptPreSet back.
            base.AnalysisChipRelatedDataV2_1(readScanBoardParam, ref card);
            if (card != null && card.ConstData != null && card.ConstData.CapabilityParam != null)
            {
                Blackfield = (int)_receiverCard.ConstData.CapabilityParam.BlankOptPreSet;
            }
        }
        public override void SaveRegisterDataToReceiver(ReceiverCard receiverCard, int selectIndex = -1)
        {
            // Only delegates to the base.
            base.SaveRegisterDataToReceiver(receiverCard, selectIndex);
        }

        // 亮度校正 
        public void SetRegisterBadPoint(bool isSmartMode = false)
        {
            //mapping的 值不同导致修改 20180720 打坏点没效果
            _receiverCard.ConstData.ChipRegisterBadPoint = new RegValueGroup[_receiverCard.ConstData.ChipRegisterGroups.Length];
            // The bad-point register array has as many slots as there are chip register groups.
            // Only the first eight are filled, each an independent clone of group 1, and the rest
            // stay null.
            _receiverCard.ConstData.ChipRegisterBadPoint[0] = _receiverCard.ConstData.ChipRegisterGroups[1].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[1] = _receiverCard.ConstData.ChipRegisterGroups[1].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[2] = _receiverCard.ConstData.ChipRegisterGroups[1].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[3] = _receiverCard.ConstData.ChipRegisterGroups[1].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[4] = _receiverCard.ConstData.ChipRegisterGroups[1].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[5] = _receiverCard.ConstData.ChipRegisterGroups[1].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[6] = _receiverCard.ConstData.ChipRegisterGroups[1].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[7] = _receiverCard.ConstData.ChipRegisterGroups[1].Clone();
            // SetSync is given the high bit first. For example, (15, 8) writes the upper byte of
            // the chosen channel in entry 0.
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.VRedGreenBlue, 0, 3, 3, 1);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.VRedGreenBlue, 0, 7, 0, 0xAA);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.VRedGreenBlue, 0, 15, 8, 0);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.VRedGreenBlue, 1, 7, 0, 0xAA);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.VRedGreenBlue, 1, 15, 8, 1);
            // The low byte of entry 2 takes bits 5..0 of group 22's VRed from the singleton card.
            byte one = (byte)(UIntOperation.GetBitsValue(CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[22].VRed, 5, 0));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.VRedGreenBlue, 2, 7, 0, one);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.VRedGreenBlue, 2, 15, 8, 22);

            // Groups 18's four channels as little-endian byte pairs. Entry 3 keeps the low 3 bits
            // of each colour's low byte and sets bit 3. For example, red 0x1235 gives 0x35 & 7 =
            // 5, then 5 | 8 = 0x0D, and 0x12 as the upper byte.
            byte[] bytes = GetMySpecialGroupBytes(18);

            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 3, 7, 0, (byte)((bytes[0] & 7) | 0x8)); //0xF2_18_R_7_0  bit4开灯//Layout的状态下 智能点屏同样Bit值
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 3, 15, 8, bytes[1]);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 3, 7, 0, (byte)((bytes[2] & 7) | 0x8));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 3, 15, 8, bytes[3]);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 3, 7, 0, (byte)((bytes[4] & 7) | 0x8));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 3, 15, 8, bytes[5]);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.VRedGreenBlue, 4, 7, 0, 0x55); //bit4开灯
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.VRedGreenBlue, 4, 15, 8, 0);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.VRedGreenBlue, 5, 7, 0, 0x55); //bit4开灯
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.VRedGreenBlue, 5, 15, 8, 1);

            // The fixed LAT RAM sequences for display, bad point and power-on are stored before
            // any send buffer is built.
            _receiverCard.ConstData.LatRamDisplay = new byte[] { 8, 10, 12, 18, 20, 22, 22, 22, 22, 22, 22, 22, 22, 22, 22, 22, 22, 22, 22, 22 };
            _receiverCard.ConstData.LatRamBadPoint = new byte[] { 10, 10, 10, 10, 10 };
            _receiverCard.ConstData.LatRamPowerOn = new byte[] { 8, 10, 12, 18, 20, 22, 22, 22, 22, 22, 22, 22, 22, 22, 22, 22, 22, 22, 22, 22 };// 下发类型

            // The display and bad-point buffers are built separately, each with the caller's smart
            // flag. Both are then patched in place with the default non-smart CBB patch.
            _receiverCard.Scanboard02Info.SendDataDisplay = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);

            IReplacecbbAddress(_receiverCard.Scanboard02Info.SendDataDisplay);

            _receiverCard.Scanboard02Info.SendDataBadPoint = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbAddress(_receiverCard.Scanboard02Info.SendDataBadPoint);

            // The power-on register set starts from a copy of all groups. Groups 20 and 24 are
            // modified clones; group 0 is cloned unchanged.
            var badregvalue = WriteRegisterHelper.CopyRegValueGroup(_receiverCard.ConstData.ChipRegisterGroups);
            //坏点+ 开机点 失电点 的数据需要修改  Start
            var testdatamcontrol = badregvalue[0].Clone();
            var testdataonoff = badregvalue[20].Clone();
            var testdatarepeatover = badregvalue[24].Clone();
            // Bits 15..0 of group 20 are set to 5695 on red, green and blue; group 24 gets bit 7
            // set.
            SetSync(new[] { testdataonoff }, RGBType.VRedGreenBlue, 0, 15, 0, 5695);
            SetSync(new[] { testdatarepeatover }, RGBType.VRedGreenBlue, 0, 7, 7, 1); //需要关闭DVC探测 （RGB三色都要下发 第一或者最后可以）
            //开机点 失电点 的数据需要修改  End

            var lastdata = _receiverCard.ConstData.ChipRegisterGroups[20].Clone();
            var cloneregs = new List<RegValueGroup>();
            cloneregs.Add(testdatamcontrol); //[0]
            cloneregs.Add(testdataonoff); //[20]
            cloneregs.Add(testdatarepeatover); //[24]
            // The order is: group 0, modified 20, modified 24, the unmodified original 20, then
            // every other group in index order. With 32 groups this gives 4 + 29 = 33 entries.
            cloneregs.Add(lastdata); //防止重复下发[20]

            HashSet<int> hashSet = new HashSet<int>() { 0, 20, 24 };
            for (int i = 0; i < badregvalue.Length; i++)
            {
                if (!hashSet.Contains(i))
                {
                    cloneregs.Add(badregvalue[i]);
                }
            }
            // The list is stored on the card before the power-on buffer is built, and that buffer
            // then gets the power-on patch.
            _receiverCard.ConstData.ChipRegisterLatPower = cloneregs.ToArray();
            _receiverCard.Scanboard02Info.SendDataPowerOn = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            this.IReplacecbbPowerOn(_receiverCard.Scanboard02Info.SendDataPowerOn);
        }
        /// <summary>
        /// Applies the full CBB patch, then replaces the first byte of each of the three pairs at
        /// bytes 32–37. The buffer must be at least 1024 bytes long, because the shared patch
        /// leaves shorter ones alone.
        /// </summary>
        private void IReplacecbbPowerOn(byte[] data)
        {
            IReplacecbbAddress(data);

            data[32] = 0xA3;//寄存器寄存器数据背离  seg=1
            data[33] = 0xF0;
            data[34] = 0xA3;
            data[35] = 0xF0;
            data[36] = 0xA3;
            data[37] = 0xF0;
        }
        /// <summary>
        /// Packs the red, green, blue and VRed values of one group from the singleton card into 8
        /// bytes, low byte first, keeping 16 bits each. For example, red 0x1235 gives bytes 0x35
        /// and 0x12.
        /// </summary>
        private byte[] GetMySpecialGroupBytes(int index)
        {
            byte[] transferdata = new byte[8];
            transferdata[0] = (byte)(CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[index].Red);
            transferdata[1] = (byte)(CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[index].Red >> 8);
            transferdata[2] = (byte)(CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[index].Green);
            transferdata[3] = (byte)(CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[index].Green >> 8);
            transferdata[4] = (byte)(CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[index].Blue);
            transferdata[5] = (byte)(CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[index].Blue >> 8);
            transferdata[6] = (byte)(CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[index].VRed);
            transferdata[7] = (byte)(CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[index].VRed >> 8);
            return transferdata;
        }
        /// <summary>
        /// Writes value into the given bit range of one entry, picking the channel by type.
        /// VRedGreenBlue changes red, green and blue; VRed is only changed by VBit. Other type
        /// values change nothing.
        /// </summary>
        private static void SetSync(RegValueGroup[] receiver, RGBType rGBType, ushort index, byte startBit, byte endBit, uint value)
        {
            switch (rGBType)
            {
                case RGBType.Red:
                    {
                        receiver[index].Red = UIntOperation.SetBitsValue(receiver[index].Red, startBit, endBit, value);
                        break;
                    }
                case RGBType.Green:
                    {
                        receiver[index].Green = UIntOperation.SetBitsValue(receiver[index].Green, startBit, endBit, value);
                        break;
                    }
                case RGBType.Blue:
                    {
                        receiver[index].Blue = UIntOperation.SetBitsValue(receiver[index].Blue, startBit, endBit, value);
                        break;
                    }
                case RGBType.VBit:
                    {
                        receiver[index].VRed = UIntOperation.SetBitsValue(receiver[index].VRed, startBit, endBit, value);
                        break;
                    }
                case RGBType.VRedGreenBlue:
                    {
                        receiver[index].Red = UIntOperation.SetBitsValue(receiver[index].Red, startBit, endBit, value);
                        receiver[index].Green = UIntOperation.SetBitsValue(receiver[index].Green, startBit, endBit, value);
                        receiver[index].Blue = UIntOperation.SetBitsValue(receiver[index].Blue, startBit, endBit, value);
                        break;
                    }
            }
        }


        #endregion
        #region SynAllFreParam
        public override void SynAllFreParam(ReceiverParamEnum paramEnum)
        {
            try
            {
                // While editing is in progress, nothing is synced or saved.
                if (Common.Params.ConstValue.Instance.IsEditing)
                {
                    return;
                }
                // Each listed parameter copies one field from the selected entry to all entries,
                // including the selected one. Any other parameter skips the copy but still saves.
                switch (paramEnum)
                {
                    case ReceiverParamEnum.ShiftTime:
                        {
                            CardParam.ForEach(x => x.BlankTime = CardParam[SelectIndex].BlankTime);
                            break;
                        }
                    case ReceiverParamEnum.BlankTime:
                        {
                            CardParam.ForEach(x => x.BalnkStartTimecbb = CardParam[SelectIndex].BalnkStartTimecbb);
                            break;
                        }
                    case ReceiverParamEnum.ShiftRef:
                        {
                            CardParam.ForEach(x => x.RowChangPointEndLabCbb = CardParam[SelectIndex].RowChangPointEndLabCbb);
                            break;
                        }
                    case ReceiverParamEnum.ShiftStart:
                        {
                            CardParam.ForEach(x => x.RowCtrlEndCbb = CardParam[SelectIndex].RowCtrlEndCbb);
                            break;
                        }
                }
                // Only the selected entry is saved to the card and has its capability updated.
                CardParam[SelectIndex].SaveUIParamToReceiverCard();
                CardParam[SelectIndex].UpdateCapability();
            }
            catch (Exception ex)
            {
                // A failure is logged with its message only and is not rethrown, so callers cannot
                // tell it happened.
                LogHelper.WriteLog(new MsgInfo() { Caption = "ICND2055_ND场频2.1更新参数同步异常=>SynAllFreParam", Content = ex.Message });
            }
        }
        #endregion

        #region 场频2.1
        //解决现屏配置界面  参数与接收卡初始化默认值不一样的问题
        public override bool FilledModuleInfoToScanBoardProperty()
        {
            // Fills the card's capability values after the base. The calculator is first preset
            // with 20.
            base.FilledModuleInfoToScanBoardProperty();

            Chip_SM16380SH_ND_Caculator caculator = new Chip_SM16380SH_ND_Caculator();
            caculator.SetPreNumer(_receiverCard, 20f);

            // The logical data group count is 0x10, or 0x20 for SM16159 modules, which also get a
            // GCLK phase of 5.
            _receiverCard.VarData.LogicalDataGroupCount = 0x10;
            if (_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScreenDriverType == ModuleScreenDriverType.IC_SM16159)
            {
                _receiverCard.VarData.LogicalDataGroupCount = 0x20;
                _receiverCard.ConstData.CapabilityParam.GclkPhase = 5;   //5.09  2P【single mode】低灰偏色
            }
            // Bits 5..0 of group 0's red, green and blue take the scan type minus one. A 64-scan
            // module gives 63 (0x3F).
            byte tmp = (byte)((byte)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType - 1);
            _receiverCard.ConstData.ChipRegisterGroups[0].Red = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Red, 5, 0, tmp);
            _receiverCard.ConstData.ChipRegisterGroups[0].Green = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Green, 5, 0, tmp);
            _receiverCard.ConstData.ChipRegisterGroups[0].Blue = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Blue, 5, 0, tmp);

            // Fixed values are written first. The calculator results below are read only after
            // these are on the card.
            _receiverCard.ConstData.CapabilityParam.LightFrom1stGrayEnable = true;
            _receiverCard.VarData.PhysicalDataGroupCount = 8; //off第一灰亮灯，寄存器配置第一灰亮灯 应该是8个物理驱动(对应8个逻辑)
            _receiverCard.ConstData.CapabilityParam.PointCountPerDriver = 320;
            _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 320;
            // The per-scan GCLK count, REF count and gray depth are all computed from the card as
            // it stands at that moment.
            _receiverCard.ConstData.CapabilityParam.GclkCountPerScan = (uint)caculator.GetGclkNumPerScan(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.AddrExtend = 5;
            //场频2.1-ND *16 驱动IC 新增最大灰度选择位 MaxGammaSelect = MaxGamma //00：14bit（16383）01：13bit（8191）10：12bit（4095）  
            //场频2.0-ND *16 驱动IC MaxGammaSelect = MaxGamma ////00：11bit（2047）01：10bit（1023）10：9bit（511）
            _receiverCard.ConstData.CapabilityParam.MaxGamma = 16383;

            _receiverCard.ConstData.CapabilityParam.RefNumPerVs = (uint)caculator.GetRefNumPerVs(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.GrayDepth = (uint)caculator.GetGrayDepth(_receiverCard);

            //寄存器读取的数据不正确 需要重新计算 不应该仅仅读取寄存器里面的数据 
            _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan = (ushort)caculator.GetTotalGclkUnitNumPerScan();
            _receiverCard.ConstData.CapabilityParam.TotalUnitCount = (uint)caculator.GetTotalUnitNumPerSubfield();
            _receiverCard.ConstData.CapabilityParam.BrightEfficiency = caculator.GetBrightEfficiency();

            // Always reports success.
            return true;
        }

        //智能点灯配置参数完之后，更新相应的参数
        //智能点灯后的做修正参数
        public override bool UpdateScanBoardParamAfterScanSetting(AutoSetStepParam param)
        {
            base.UpdateScanBoardParamAfterScanSetting(param);
            Chip_SM16380SH_ND_Caculator caculator = new Chip_SM16380SH_ND_Caculator();
            // After scan setting, capability is recomputed with 60, and the scan type bits of
            // group 0 are written again. Always returns true.
            caculator.UpdateCapability<bool>(new object[] { _receiverCard, 60f });

            byte tmp = (byte)((byte)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType - 1);
            _receiverCard.ConstData.ChipRegisterGroups[0].Red = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Red, 5, 0, tmp);
            _receiverCard.ConstData.ChipRegisterGroups[0].Green = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Green, 5, 0, tmp);
            _receiverCard.ConstData.ChipRegisterGroups[0].Blue = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Blue, 5, 0, tmp);
            return true;
        }
        //当改变场频以后，更新相应的参数
        public override bool UpdateScanBoardParamAfterDistributionFinish(AutoSetStepParam param)
        {
            base.UpdateScanBoardParamAfterDistributionFinish(param);
            Chip_SM16380SH_ND_Caculator caculator = new Chip_SM16380SH_ND_Caculator();
            // After distribution, only capability is recomputed with 60; group 0 is not touched.
            caculator.UpdateCapability<bool>(new object[] { _receiverCard, 60f });
            return true;
        }
        //恢复扫描设置所做的动作
        public override void UpdateScanParamBeforeReturnScanSetting(ReceiverCard card)
        {
            base.UpdateScanParamBeforeReturnScanSetting(card);
            Chip_SM16380SH_ND_Caculator caculator = new Chip_SM16380SH_ND_Caculator();
            // Before returning to scan setting, capability is recomputed with 20, then the scan
            // type bits of group 0 are set again.
            caculator.UpdateCapability<bool>(new object[] { _receiverCard, 20f });
            //因为扫描设置以前的数据只是改变了FFU的扫描行模式，但是Uint所有设置还是前点灯设置的数据
            byte tmp = (byte)((byte)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType - 1);
            _receiverCard.ConstData.ChipRegisterGroups[0].Red = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Red, 5, 0, tmp);
            _receiverCard.ConstData.ChipRegisterGroups[0].Green = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Green, 5, 0, tmp);
            _receiverCard.ConstData.ChipRegisterGroups[0].Blue = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Blue, 5, 0, tmp);
        }
        public override bool IsSupportScanType(AutoSetStepParam param)
        {
            // Scan types over 128 are rejected outright, as is anything the base rejects.
            if (!base.IsSupportScanType(param) || (int)param.ScanType > 128)
            {
                return false;
            }
            // SM16158SH needs more than 16 scans, so 16 is rejected and 32 is accepted.
            if (param.DriverTypePro == (byte)ModuleScreenDriverType.IC_SM16158SH && (int)param.ScanType <= 16)
            {
                return false;
            }
            // DP76920 allows at most 16 scans, so 32 is rejected.
            if (param.DriverTypePro == (byte)ModuleScreenDriverType.IC_DP76920 && (int)param.ScanType > 16)
            {
                return false;
            }
            // SM16163 and SM16163S allow at most 32 scans. Other driver types pass whenever the
            // base accepts the scan type and it is at most 128.
            if ((param.DriverTypePro == (byte)ModuleScreenDriverType.IC_SM16163S || param.DriverTypePro == (byte)ModuleScreenDriverType.IC_SM16163) && (int)param.ScanType > 32)
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
