/*
 * Keeps a shared receiver card object in step with per-preset capability parameters and register
 * models, and turns that state into byte buffers for the scan board. Preset edits (AddItem,
 * EditItem, CopyItem) and the InitParam states go through the CardParam entries, which push UI
 * values into the receiver card and recompute capabilities. IReplacecbbAddress patches a base cbb
 * buffer with fields derived from CapabilityParam and DecodeParamCBB. The bad-point and
 * point-detection replacements overwrite some of the same offsets, so they must run after it.
 * GetPackages builds one 8192-byte flash block per preset at a 0x2000 stride, then appends trailer
 * commands and color gamut packages, and the auto screen-setting hooks rerun a calculator and
 * write the scan count into register group 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using ScanBoardAccessor;
using Chip_MBS7252_Pro.ExtendProperties;
using ChipCommon;
using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Factory;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Chip_MBS7252_Pro.SupportFrequency2_1;
using Common.Public.Enums;
using Controls.MessageBox;
using Nova.DMLayer.Common;
using Nova.DMLayer.Common.Data;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.Cabinet;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.Utilities;
using Nova.SILayer.HardwareWrapper;
using PDLayer.Bin;
using Common.SmartSetting.CommonData;
using Common.Log;

namespace Chip_MBS7252_Pro.SupportFrequency
{
    /// <summary>
    /// Each of the last three strings pairs a DLL file name with a full type name, separated by a
    /// comma.
    /// </summary>
    [ChipPlugin("MBS7252", "1", true, "1.0.0.1", "222222",
        VsFreqVersion = FreVerionEnum.HighFlash,
        MainFrmDllFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.CommonUI.UC_FrequencyContent",
        AddFrequencyFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs.AddFrequency_CPNZSY2",
        UpdateCapabilityFullName = "ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp")]
    public class Chip_MBS7252 : ChipAbstract<Chip_MBS7252_Capability>, ICommunication2, IConvertChipReadDataFromScanBoard, ICommonCbbInterface
    {
        #region 变量定义
        /// <summary>
        /// <para>目前主要用来控制界面，在界面不要对该接收卡参数进行修改或引用赋值。</para>
        /// </summary>
        private ReceiverCard _receiverCard;

        /// <summary>
        /// Backing value for Blackfield. Every get overwrites it from the card's BlankOptPreSet
        /// whenever that capability object is reachable, so it keeps its own value only while the
        /// card data is missing.
        /// </summary>
        private int m_blackField = 0;
        #endregion

        #region 常量
        /// <summary>
        /// Reports a constant 2.0 for this chip. The attribute's VsFreqVersion is a separate enum
        /// setting.
        /// </summary>
        public override float VsFreqVersion => 2.0f;
        #endregion 常量

        #region 构造函数初始化
        public Chip_MBS7252()
        {
            // Captures the shared receiver card instance once. Most methods here read and write
            // through this field, so it must be set before InitParam, the replace methods or
            // packaging run.
            _receiverCard = CommonConstValue.Instance.ReceiverCardInstance;
        }
        #endregion 构造函数初始化

        #region 清空引用的变量对象
        protected override void ClearReferences()
        {
            // The field is nulled before the base cleanup runs. Members that dereference
            // _receiverCard without a null check, such as InitParam and IReplacecbbAddress, must
            // not be called after this.
            _receiverCard = null;
            base.ClearReferences();
        }
        #endregion

        #region 频率读取曲线参数对应控件状态
        public override object UpdateCapability<T1>(params object[] param)
        {
            // Delegates to a fresh calculator with the generic argument fixed to ModuleChipType,
            // so the caller's T1 does not affect the result.
            return new Chip_MBS7252_Caculator().UpdateCapability<ModuleChipType>(param);
        }
        #endregion

        #region  公共方法
        protected override void ClearCardParamReferences()
        {
        // Each capability entry releases its own references before the base class clears the
        // collection. The foreach cast expects every entry to be a Chip_MBS7252_Capability; any
        // other type throws InvalidCastException.
        foreach (Chip_MBS7252_Capability capability in base.CardParam)
        {
            capability.ClearReferences();
        }
        base.ClearCardParamReferences();
        }
        protected override void ClearRegisterVMReferences()
        {
            // The null-conditional count skips both a null list and an empty one.
            if (Register?.Count > 0)
            {
                foreach (var item in Register)
                {
                    // Only register views whose DataContext is the extend view model are cleaned
                    // here. Missing or other views are left to the base cleanup.
                    UC_MBS7252_ExtendViewModel vm = item.UC_Resister?.DataContext as UC_MBS7252_ExtendViewModel;
                    if (vm != null)
                    {
                        vm.ClearReferences();
                    }
                }
            }
            base.ClearRegisterVMReferences();
        }
        #endregion 公共方法

        #region 广播参数字段定义
        /// <summary>
        /// 对应接收卡能力参数中的消隐预设值。
        /// </summary>
        public int Blackfield
        {
            get
            {
                // Reading the property refreshes the cached value from BlankOptPreSet, so the card
                // value wins whenever its capability data exists.
                if (_receiverCard != null && _receiverCard.ConstData != null && _receiverCard.ConstData.CapabilityParam != null)
                {
                    m_blackField = (int)_receiverCard.ConstData.CapabilityParam.BlankOptPreSet;
                }
                return m_blackField;
            }
            set
            {
                m_blackField = value;
                //视屏上的坏点消隐时间发送改变的时候，需要通知刷新
                RaisePropertyChanged("Blackfield");
                if (_receiverCard != null && _receiverCard.ConstData != null &&_receiverCard.ConstData.CapabilityParam != null)
                {
                    // The int is narrowed to ushort. For example, 70000 stores 4464 in the card,
                    // while the backing field keeps 70000 until the next get re-reads it.
                    _receiverCard.ConstData.CapabilityParam.BlankOptPreSet = (ushort)m_blackField;
                }
                // Every set pushes all presets' UI parameters back into the card and recomputes
                // them, so one change costs a full pass over the presets.
                UpdateAllPreinstallsParams();
            }
        }
        /// <summary>
        /// 更新所有预设帧频参数
        /// </summary>
        private void UpdateAllPreinstallsParams()
        {
            // With no preset list there is nothing to recompute.
            if (FrequencyDefaults == null)
            {
                return;
            }

            // The loop runs to FrequencyDefaults.Count but indexes CardParam, so CardParam must
            // have at least as many entries. For each preset, its UI values are saved before its
            // capability is recomputed.
            for (int i = 0; i < FrequencyDefaults.Count; i++)
            {
                CardParam[i].SaveUIParamToReceiverCard();
                CardParam[i].UpdateCapability(-1);
            }
        }
        #endregion

        #region 切换到预设页面的发送
        /// <summary>
        /// <para>在发送预设时候，将所需要的要替换的参数更改到要发送的byte[]对应的地址上。</para>
        /// </summary>
        /// <param name="data"><para>表示传進來的要發送的byte[],ref是為了改變該對象本身,使之擁有新的值,直接返回該對象.</para></param>
        public override void IReplace02Address(ref byte[] data, bool isSmartMode = false)
        {
            // The base replacement runs first, and the bytes below overwrite whatever it wrote at
            // those offsets.
            base.IReplace02Address(ref data, isSmartMode);
            // Buffers shorter than 512 bytes keep only the base changes, because the writes below
            // reach offset 493.
            if (data == null || data.Length < 512)
            {
                return;
            }
            // Offsets 402, 425 and 493 are fixed chip fields. Offset 425 becomes 0x55 when bit 11
            // of register group 2's Red value is 1 and 0x54 otherwise, so toggling that bit
            // changes this byte on the next send.
            data[402] = 0x07;           //表示LAT后面两拍不PPWL
            //校正开关，校正时度这个bit置1
            data[425] = (byte)(UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].Red, 11, 11) == 1 ? 0x55 : 0x54);

            data[493] = 0x05;           //逻辑子场对应显示场的提前量
        }
        public override void AfterInitParam()
        {
            // When CardParam is null, CardParam?.Count yields null, the comparison is false and
            // the loop does not run. Each preset has its status set and its decode parameter range
            // updated.
            for (int i = 0; i < CardParam?.Count; i++)
            {
                CardParam[i].SetParamStatus();
                CardParam[i].UpdateDecodeParamRange();
            }
            // The selected preset gets a second SetParamStatus call after every preset's decode
            // range has been updated.
            CardParam[SelectIndex].SetParamStatus();
        }

        public override void InitParam(TransferState transferState)
        {
            // The base initialization runs before ScanNum is read from the first module's scan
            // type, so the card must already hold at least one module info.
            base.InitParam(transferState);
            ScanNum = (uint)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            // Initialize binds only the first preset to register model 0 and FrequencyDefaults[0],
            // then recomputes all presets. Refresh only recomputes. Send and SmartSend commit
            // register data and the selected preset. Save additionally records the highest preset
            // frequency.
            switch (transferState)
            {
                case TransferState.Initialize:
                    // The final true argument is passed only here and in AddItem; CopyItem passes
                    // false.
                    CardParam[0].Init(this, Register[0].Registers, FrequencyDefaults[0], true);
                    UpdateAllPreinstallsParams();
                    break;
                case TransferState.Refresh:
                    UpdateAllPreinstallsParams();
                    break;
                case TransferState.Send:
                case TransferState.SmartSend:
                    // Register data goes into the card first. Then the selected preset's UI values
                    // are saved, its capability is recomputed and its control states are set.
                    SaveRegisterDataToReceiver(_receiverCard, -1);
                    CardParam[SelectIndex].SaveUIParamToReceiverCard();
                    CardParam[SelectIndex].UpdateCapability(-1);
                    CardParam[SelectIndex].SetParamStatus();
                    break;
                case TransferState.Save:
                    // VsFreMax is the largest FixedValue among the presets, or 60 when there are
                    // none. For example, presets at 50, 60 and 120 give 120.
                    _receiverCard.ConstData.CabinetConstructionInfo.VsFreMax = FrequencyDefaults?.Count > 0 ? FrequencyDefaults.Max(x => x.FixedValue) : 60f;
                    CardParam[SelectIndex].SaveUIParamToReceiverCard();
                    CardParam[SelectIndex].UpdateCapability(-1);
                    // Save syncs register data after the capability update, whereas Send saves
                    // register data before it.
                    SyncRegisterDataToReceiver(_receiverCard, -1);
                    break;
            }
        }
        #endregion 选择到预设页面的发送

        #region 默认寄存器
        /// <summary>
        /// <para>获取FPGA03广播发送的Chip扩展属性。</para>
        /// </summary>
        /// <returns>
        /// <para>返回的是一个扩展属性的寄存器信息数据类型</para>
        /// </returns>
        public override RegisterModel GetDefaultRegister()
        {
            // Builds a new register model with its own extend view. That view's DataContext must
            // implement IUCPropertyNotify, because each register's ActionValue and the final
            // normal-mode call are taken from it.
            RegisterModel defaultRegisterModel = new RegisterModel()
            {
                Registers = new List<Register>(),
                UC_Resister = new UC_MBS7252_Extend()
            };
            defaultRegisterModel.Init();
            List<Register> register = new List<Register>();
            // With no register models yet, registers are seeded from the card's
            // ChipRegisterGroups. Otherwise the selected model's R, G, B and V values are copied
            // into fresh Register objects, so the result never shares Register instances with an
            // existing model.
            if (Register == null || Register.Count == 0)
            {
                for (int i = 0; i < CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups.Length; i++)
                {
                    RegValueGroup temp = CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[i];
                    Register tempRegister = new Register();
                    if (defaultRegisterModel.UC_Resister != null)
                    {
                        tempRegister.ActionValue = ((IUCPropertyNotify)defaultRegisterModel.UC_Resister.DataContext).SetUCPropertyValue;
                        // Index and IndexMsg are 1-based: the first group gets Index 1 and the
                        // label "1".
                        tempRegister.Index = i + 1;
                        tempRegister.IndexMsg = string.Format("{0}", i + 1);
                        tempRegister.R = temp.Red;
                        tempRegister.G = temp.Green;
                        tempRegister.B = temp.Blue;
                        tempRegister.V = temp.VRed;
                        tempRegister.IsScan02Reg = true;
                        defaultRegisterModel.AddRegister(tempRegister);
                        register.Add(tempRegister);
                    }
                }
            }
            else
            {
                // Only the currently selected model is used as the template, whichever preset the
                // new model will belong to.
                RegisterModel registerModel = Register[SelectIndex];
                for (int i = 0; i < registerModel.Registers.Count; i++)
                {
                    Register tempOld = registerModel.Registers[i];
                    Register temp = new Register();
                    if (defaultRegisterModel.UC_Resister != null)
                    {
                        temp.ActionValue = ((IUCPropertyNotify)defaultRegisterModel.UC_Resister.DataContext).SetUCPropertyValue;
                        temp.Index = i + 1;
                        temp.IndexMsg = string.Format("{0}", i + 1);
                        temp.R = tempOld.R;
                        temp.G = tempOld.G;
                        temp.B = tempOld.B;
                        temp.V = tempOld.V;
                        temp.IsScan02Reg = true;
                        register.Add(temp);
                        defaultRegisterModel.AddRegister(temp);
                    }
                }
            }
            ((IUCPropertyNotify)defaultRegisterModel.UC_Resister.DataContext).SetAllRegisterToNormalMode(register);
            return defaultRegisterModel;
        }
        #endregion 默认寄存器

        #region 添加预设参数项
        public override void AddItem(AddFrequencyModel addFrequencyModel)
        {
            // The base call appends the new preset. The last CardParam entry is then bound to the
            // selected model's registers and to the last FrequencyDefaults entry, so both lists
            // must have grown together.
            base.AddItem(addFrequencyModel);
            CardParam[CardParam.Count - 1].Init(this, Register[SelectIndex].Registers, FrequencyDefaults[CardParam.Count - 1], true);
        }
        #endregion 添加预设参数项

        public override void EditItem(AddFrequencyModel addFrequencyModel)
        {
            // An edit that matches no preset returns without changes. Otherwise that preset is
            // updated from the model against the receiver card.
            int index = FindSelectedFrequencyIndex(addFrequencyModel);
            if (index < 0) return;
            CardParam[index].Update(_receiverCard, addFrequencyModel);
        }

        #region 复制预设参数项
        public override void CopyItem(AddFrequencyModel addFrequencyModel)
        {
            // The copy appended by the base call is taken as the last CardParam entry. It is
            // initialised from the model with the register model at that same index, then
            // recomputed at the model's FixedValue instead of -1.
            base.CopyItem(addFrequencyModel);
            ICapabilityBase capabilityParam = CardParam[CardParam.Count - 1];
            if (capabilityParam != null)
            {
                capabilityParam.Init(this, Register[CardParam.Count - 1].Registers, addFrequencyModel, false);
                capabilityParam.UpdateCapability(addFrequencyModel.FixedValue);
            }
        }
        #endregion 复制预设参数项

        #region 合屏校正下发写Flash
        /// <summary>
        /// 合屏校正下发写Flash
        /// <remarks>增加选择模式下灰度系数渠道</remarks>
        /// </summary>
        public override List<TSource> GetPackages<TSource>()
        {
            // Looks up grayscale coefficients for the card's currently selected chip mode by mode
            // name. Without calibration info or a matching mode, preciseGrayscaleCoefs stays null,
            // and that null is passed on to GetGrayCoef and the color gamut helper.
            ReceiverCard receiverCard = this._receiverCard;
            OneMutiModePreciseGrayscaleCoef oneMutiModePreciseGrayscaleCoef = null;
            oneMutiModePreciseGrayscaleCoef = receiverCard.MutiModeCalibrationInfo?.PreciseGrayscaleCoefsList.Find(
                        (OneMutiModePreciseGrayscaleCoef item) => item.ModeName == (receiverCard.Modes[receiverCard.SelectChipModelIndex]));

            List<PreciseGrayscaleCoef> preciseGrayscaleCoefs = oneMutiModePreciseGrayscaleCoef?.PreciseGrayscaleCoefsList;
            List<TSource> packages = new List<TSource>();

            byte[] redArray, greenArray, blueArray, redMagArray = null, greenMagArray = null, blueMagArray = null, magnitude = null;
            byte[] pl_Data = null;
            uint vs_addr = 0;
            int sleepTime = 0;
            // The local variable shadows the property, so the loop works on one list reference
            // throughout.
            var CardParam = this.CardParam;
            // Presets without a frequency model are skipped, but vs_addr still uses the loop
            // index. A skipped preset therefore leaves its 0x2000 slot out instead of shifting
            // later presets down.
            for (int i = 0; i < CardParam.Count; i++)
            {
                AddFrequencyModel frqModel = CardParam[i].GetFrequencyModel();
                if (frqModel == null)
                {
                    continue;
                }

                float freq = frqModel.FixedValue;
                // Preset i's registers and UI values are pushed into the card before its header
                // and cbb buffer are generated, so both are built from this preset's state.
                SyncRegisterDataToReceiver(_receiverCard, i);
                CardParam[i].SaveUIParamToReceiverCard();
                CardParam[i].UpdateCapability(-1);
                // The block is laid out as follows. Bytes 0-1023 hold the cbb data with its first
                // 8 bytes replaced by the header. Bytes 1024-2047 hold the chip register bytes.
                // Three 0x800-byte magnitude tables for red, green and blue follow at 2048, 4096
                // and 6144, filling exactly 8192 bytes.
                pl_Data = new byte[8192];
                //修改head参数
                redArray = CardParam[i].CbbHeadToArray(freq);

                // GetGrayCoef fills the three colour tables and magnitude through ref. A copy of
                // magnitude is stored in the card before the cbb data is fetched.
                GetGrayCoef(frqModel, preciseGrayscaleCoefs, ref redMagArray, ref greenMagArray, ref blueMagArray, ref magnitude);
                receiverCard.ConstData.CapabilityParam.Magnitude = magnitude.Copy();

                //获取0x02的cbb数据,进行相关参数的修改.
                greenArray = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, false);
                // The freshly generated cbb buffer is patched with this chip's fields before the
                // header overwrites its first bytes.
                IReplacecbbAddress(greenArray);
                blueArray = ChipRegValuesToBytes(Register[i].Registers);
                // Each preset's block starts 0x2000 bytes after the previous one. For example,
                // preset 0 is at 0 and preset 2 at 0x4000.
                vs_addr = (uint)(i * 0x2000);
                // At most 8 header bytes are copied, and a shorter header replaces only its own
                // length. The cbb and register copies are likewise clamped to 1024 bytes.
                Array.Copy(redArray, 0, greenArray, 0, redArray.Length >= 8 ? 8 : redArray.Length);
                Array.Copy(greenArray, 0, pl_Data, 0, greenArray.Length >= 1024 ? 1024 : greenArray.Length);
                Array.Copy(blueArray, 0, pl_Data, 1024, blueArray.Length >= 1024 ? 1024 : blueArray.Length);
                // The magnitude copies use a fixed 0x800 length with no clamping, so each table
                // must hold at least 0x800 bytes.
                Array.Copy(redMagArray, 0, pl_Data, 2048, 0x800);
                Array.Copy(greenMagArray, 0, pl_Data, 2048 + 0x800, 0x800);
                Array.Copy(blueMagArray, 0, pl_Data, 2048 + 0x800 + 0x800, 0x800);
                // TSource picks the package format. PackageRequest gets tag 169 with the block
                // offset; any other type gets a raw block at 0x37000000 plus that offset, for
                // example 0x37002000 for preset 1.
                if (typeof(TSource) == typeof(PackageRequest)) //表示是原来的包
                {
                    packages.Add((TSource)(object)this.GetPackage(new PackageRequest {TagAddr = 169,DataFour = pl_Data, Offset = (int) vs_addr, SleepTime = sleepTime}));
                }
                else //表示是16进制连续sflash写的新格式
                {
                    packages.Add((TSource)(object)this.GetPackage(SendPackage.GetBlock(pl_Data, 0x37000000 + vs_addr, sleepTime, 0, 0)));
                }
            }

            //获取Color Gamut数据
            List<TSource> colorGamutPackages = ImageEngineHelper.GetColorGamutPackageList<TSource>(preciseGrayscaleCoefs);
            // After all preset blocks, both formats append a 0x05 write and then a one-byte
            // command in that order. Color gamut packages follow only when that list is non-empty.
            if (typeof(TSource) == typeof(PackageRequest)) //表示是原来的包
            {
                //发送0x05命令，用于表示连续地址写flash，并切换ram
                packages.Add((TSource)(object)GetPackage(new PackageRequest { TagAddr = 160, DataFour = new byte[] { 0x05 }, Offset = 130 }));
                //发送0x02命令，用于检测合屏校正的写flash
                packages.Add((TSource)(object)GetPackage(new PackageRequest { TagAddr = 163, DataFour = new byte[1], Offset = -1, Timeout = 2000, AfterTimeout = 100 }));
                if (colorGamutPackages?.Count > 0)
                {
                    packages.AddRange(colorGamutPackages);
                }
            }
            else
            {
                packages.Add((TSource)(object)GetPackage(SendPackage.GetBlock(new byte[] { 0x05 }, 0x02000082, 0, 0, 0)));
                packages.Add((TSource)(object)GetPackage(SendPackage.GetBlock(new byte[1], 0x010000C1, 0, 5000, 100)));
                if (colorGamutPackages?.Count > 0)
                {
                    packages.AddRange(colorGamutPackages);
                }
            }
            return packages;
        }
        #endregion 合屏校正下发写Flash

        #region 将0x02的地址替换成MBS7252的地址

        /// <summary>
        /// <para>将获取的0x02的cbb内容全部替换成7252的cbb </para>
        /// </summary>
        /// <param name="data">从扫描板（receiver）获取的0x02的数据</param> 
        public override void IReplacecbbAddress(byte[] data, bool isSmartMode = false)
        {
            // Buffers shorter than 1024 bytes are returned untouched, with no base replacement
            // either.
            if (data == null || data.Length < 1024)
            {
                return;
            }

            //获取一行的OpUnit的数量
            var mbs = new Chip_MBS7252_Caculator();
            // The line OPU count comes from the calculator using the current card state.
            int onLineOpUnitNum = mbs.GetLineOpUnitNumPerScan(this._receiverCard);
            // The OPU total is 837 integer-divided by DclkUnitCycle, plus the GCLK units per scan.
            // For example, a cycle of 10 and 1000 units give 83 + 1000 = 1083. A DclkUnitCycle of
            // zero throws DivideByZeroException here.
            int chipTotalOpuCount = (int)(837u / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle +
                _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan);
            base.IReplacecbbAddress(data, isSmartMode);
            // Two-byte values are stored low byte first, then the value shifted right by 8. For
            // example, ShiftUnitCount 960 (0x03C0) writes 0xC0 at 62 and 0x03 at 63.
            data[8] = (byte)_receiverCard.ConstData.CapabilityParam.DclkHighRatio;
            data[56] = 0x12;
            data[62] = (byte)_receiverCard.ConstData.CapabilityParam.ShiftUnitCount;
            data[63] = (byte)(_receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);
            // Blank time is converted to DCLK units by integer division. For example, BlankTime
            // 500 with a cycle of 10 gives 50, stored as 0x32 and 0x00.
            data[64] = (byte)(_receiverCard.ConstData.DecodeParamCBB.BlankTime / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
            data[65] = (byte)(_receiverCard.ConstData.DecodeParamCBB.BlankTime / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle >> 8);
            data[66] = 0x28;                    //显示场计数起始瞬间对应输出的unit数量
            // ShiftUnitCount is repeated at 76-77. The GCLK total, line OPU count and chip OPU
            // total each appear twice: at 91-96, and at 111-112, 105-106 and 115-116.
            data[76] = (byte)_receiverCard.ConstData.CapabilityParam.ShiftUnitCount;
            data[77] = (byte)(_receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);
            data[80] = 0x25;
            data[81] = 0x00;
            data[82] = 0x25;
            data[83] = 0x00;
            data[84] = 0x25;
            data[91] = (byte)(_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan);
            data[92] = (byte)(_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan >> 8);
            data[93] = (byte)onLineOpUnitNum;
            data[94] = (byte)(onLineOpUnitNum >> 8);
            data[95] = (byte)chipTotalOpuCount;
            data[96] = (byte)(chipTotalOpuCount >> 8);
            data[105] = (byte)onLineOpUnitNum;
            data[106] = (byte)(onLineOpUnitNum >> 8);
            data[111] = (byte)(_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan);
            data[112] = (byte)(_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan >> 8);
            data[115] = (byte)chipTotalOpuCount;
            data[116] = (byte)(chipTotalOpuCount >> 8);
            data[123] = 0x10;
            data[134] = 0x03;
            // Offsets 138-139 hold DclkUnitCycle minus DclkPhase. For example, a cycle of 10 with
            // phase 3 gives 7.
            data[138] = (byte)(_receiverCard.ConstData.CapabilityParam.DclkUnitCycle - _receiverCard.ConstData.CapabilityParam.DclkPhase);
            data[139] = (byte)(_receiverCard.ConstData.CapabilityParam.DclkUnitCycle - _receiverCard.ConstData.CapabilityParam.DclkPhase >> 8);
            data[140] = 0x07;
            data[161] = 0x00;          //显示场计时器加载数据
            data[164] = 0x01;          //消隐时间起始点

            data[169] = 0x00;      //wrLed_deLedSysClkAlignCnt
            data[161] = 0x00;
        }
        #endregion 将0x02的地址替换成MBS7252的地址
        #region 分析芯片数据

        public override void AnalysisChipRelatedData(CabinetConvertHelper.RecviverCardReadParam readScanBoardParam, ref ReceiverCard card)
        {
            // Parsing is done by the shared V2_1 routine. Blackfield is then reloaded from the
            // capability data, and through its setter this also raises PropertyChanged and pushes
            // every preset through UpdateAllPreinstallsParams.
            AnalysisChipRelatedDataV2_1(readScanBoardParam, ref card);

            if (card != null && card.ConstData != null && card.ConstData.CapabilityParam != null)
            {
                Blackfield = (int)_receiverCard.ConstData.CapabilityParam.BlankOptPreSet;
            }
        }
        #endregion 分析芯片数据

        #region 保存 02 寄存器的信息到扫描板数据对象
        /// <summary>
        /// 保存 02 寄存器的信息到扫描板数据对象
        /// </summary>
        public override void SaveRegisterDataToReceiver(ReceiverCard receiverCard, int selectIndex = -1)
        {    
            // No chip-specific work is added to the base save.
            base.SaveRegisterDataToReceiver(receiverCard, selectIndex);
        }
        /// <summary>
        /// 设置快速光伏显示和坏点检测信息
        /// 快速光伏显示需要写入扫描板，点检测会对扫描板进行屏蔽
        /// 坏点检测数据都发送，由地址区分
        /// </summary>
        public void SetRegisterBadPoint(bool isSmartMode = false)
        {
            // The three LAT RAM tables are fixed lists, and the display and power-on lists hold
            // the same 16 values.
            _receiverCard.ConstData.LatRamDisplay = new byte[16] { 4, 5, 6, 7, 8, 9, 11, 31, 14, 15, 16, 17, 18, 20, 21, 22 };
            _receiverCard.ConstData.LatRamBadPoint = new byte[7] { 4, 6, 14, 15, 6, 14, 15 };
            _receiverCard.ConstData.LatRamPowerOn = new byte[16] { 4, 5, 6, 7, 8, 9, 11, 31, 14, 15, 16, 17, 18, 20, 21, 22 };

            // ChipRegisterLatPower receives a Clone of every current group.
            _receiverCard.ConstData.ChipRegisterLatPower = CopyRegValueGroups(_receiverCard.ConstData.ChipRegisterGroups);      //保存寄存器值
            // ChipRegisterBadPoint starts as new empty groups of the same length, and only slots
            // 0-6 are filled below, through SetSync over bits 15 down to 0 of Red, Green and Blue.
            // Slot 0 copies group 0. Slot 1 is group 2 with bit 11 set. Slots 2 and 3 are groups 9
            // and 10 with bit 15 cleared. Slot 4 repeats slot 1. Slots 5 and 6 are groups 9 and 10
            // with bit 15 set.
            _receiverCard.ConstData.ChipRegisterBadPoint = CopyRegValueGroup(_receiverCard.ConstData.ChipRegisterGroups);          //快速光伏寄存器显示

            //快速光伏寄存器显示
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 0, 15, 0, _receiverCard.ConstData.ChipRegisterGroups[0].Red);      //复位DCLK寄存器
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 0, 15, 0, _receiverCard.ConstData.ChipRegisterGroups[0].Green);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 0, 15, 0, _receiverCard.ConstData.ChipRegisterGroups[0].Blue);

            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 1, 15, 0, UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].Red, 11, 11, 1));      //复位DCLK寄存器
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 1, 15, 0, UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].Green, 11, 11, 1));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 1, 15, 0, UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].Blue, 11, 11, 1));

            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 2, 15, 0, UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[9].Red, 15, 15, 0));      //GCLK OFF
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 2, 15, 0, UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[9].Green, 15, 15, 0));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 2, 15, 0, UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[9].Blue, 15, 15, 0));

            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 3, 15, 0, UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[10].Red, 15, 15, 0));      //GCLK OFF
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 3, 15, 0, UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[10].Green, 15, 15, 0));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 3, 15, 0, UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[10].Blue, 15, 15, 0));

            // Slot 4 reads slot 1 of the bad-point array itself, so it must run after slot 1 is
            // written.
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 4, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[1].Red);     //复位DCLK寄存器
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 4, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[1].Green);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 4, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[1].Blue);

            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 5, 15, 0, UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[9].Red, 15, 15, 1));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 5, 15, 0, UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[9].Green, 15, 15, 1));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 5, 15, 0, UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[9].Blue, 15, 15, 1)); 
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 6, 15, 0, UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[10].Red, 15, 15, 1));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 6, 15, 0, UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[10].Green, 15, 15, 1));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 6, 15, 0, UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[10].Blue, 15, 15, 1));
            //光伏显示发送数据
            _receiverCard.Scanboard02Info.SendDataDisplay = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            // Three separate cbb buffers are generated and patched. The display buffer gets only
            // the chip fields, the bad-point buffer adds the blanking override, and the
            // point-detection buffer adds that plus the point override. The order of the replace
            // calls decides which value wins at shared offsets.
            IReplacecbbAddress(_receiverCard.Scanboard02Info.SendDataDisplay);
            //坏点检测数据的准备
            _receiverCard.Scanboard02Info.SendDataBadPoint = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbAddress(_receiverCard.Scanboard02Info.SendDataBadPoint);
            IReplacecbbbadAddress(_receiverCard.Scanboard02Info.SendDataBadPoint);
            //光感点检测数据的准备
            _receiverCard.Scanboard02Info.SendDataPointDtect = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbAddress(_receiverCard.Scanboard02Info.SendDataPointDtect);
            IReplacecbbbadAddress(_receiverCard.Scanboard02Info.SendDataPointDtect);
            // The point override runs last, so its offsets 56, 62-63, 66-67, 76-77 and 80-85
            // replace earlier values, while 64-65 keep the blanking override.
            IReplacecbbPointAddress(_receiverCard.Scanboard02Info.SendDataPointDtect);            

        }
        /// <summary>
        /// 坏点检测发送部分参数替换
        /// </summary>
        /// <param name="data"></param>
        public override void IReplacecbbbadAddress(byte[] data, bool isSmartMode = false)
        {
            //设置非消隐区，用第一个非消隐点进行点检测或者极性切换
            //1）设置DCLK的快速显示,一行UNIT将作为非消隐区提供
            long dclk_blanking_unit = ((_receiverCard.ConstData.DecodeParamCBB.BlankTime / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle) + 1) * 2;

            // The blank time in DCLK units is incremented and doubled. For example, BlankTime 500
            // and a cycle of 10 give (50 + 1) * 2 = 102, stored as 0x66 and 0x00, replacing the
            // plain quotient from IReplacecbbAddress. No length check is made, so data must hold
            // at least 66 bytes.
            data[64] = (byte)(dclk_blanking_unit);          //DCLK消隐时间1
            data[65] = (byte)(dclk_blanking_unit >> 8);     //DCLK消隐时间2        
        }
        /// <summary>
        /// 光感点检测发送部分参数替换
        /// </summary>
        /// <param name="data"></param>
        public void IReplacecbbPointAddress(byte[] data, bool isSmartMode = false)
        {
            // No length check is made here, so data must hold at least 86 bytes.
            data[56] = 0xFF;            //标志FPGA收到0xff进行光伏显示的自动调节
            data[57] = 0x00;            //是否标定时候复位LAT750，0x05有效
            data[66] = 0x28;            //显示场计数起始瞬间对应输出的unit数量
            data[67] = 0x00;            //消隐时间起始点
            data[80] = 0x28;            //逻辑期间控制提前返回位置
            data[81] = 0x00;            //逻辑期间控制提前结束位置
            data[82] = 0x25;            //表示逻辑子场OE控制提前量
            data[83] = 0x00;            //表示逻辑子场OE控制提前量
            data[84] = 0x25;            //表示逻辑子场OE控制提前量
            data[85] = 0x00;            //表示逻辑子场OE控制提前量
            // ShiftUnitCount goes to 62-63 and 76-77, low byte first, matching what
            // IReplacecbbAddress writes for the same card state.
            data[62] = (byte)(_receiverCard.ConstData.CapabilityParam.ShiftUnitCount);  //表示移延时后的BUUFER的实际的写入长度，从该UNIT开始写
            data[63] = (byte)(_receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);
            data[76] = (byte)(_receiverCard.ConstData.CapabilityParam.ShiftUnitCount);  //表示移延时后opu的准确输出位置，移位后超过该unit开始后个opu将输出
            data[77] = (byte)(_receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);
        }
        #endregion
        #region 将RegValueGroup拷贝到对象中
        /// <summary>
        /// 创建与原数组等长的空RegValueGroup数组
        /// </summary>
        /// <param name="regValueGroups"></param>
        /// <returns></returns>
        static private RegValueGroup[] CopyRegValueGroup(RegValueGroup[] regValueGroups)
        {
            // Only the source Length is read, so null slots in the source do not matter.
            RegValueGroup[] reg = new RegValueGroup[regValueGroups.Length];
            for (int i = 0; i < regValueGroups.Length; i++)
            {
                reg[i] = new RegValueGroup();
            }
            return reg;
        }

        static private RegValueGroup[] CopyRegValueGroups(RegValueGroup[] regValueGroups)
        {
            RegValueGroup[] reg = new RegValueGroup[regValueGroups.Length];
            for (int i = 0; i < regValueGroups.Length; i++)
            {
                // Each slot holds the result of its group's Clone, and a null entry in the source
                // throws NullReferenceException.
                reg[i] = regValueGroups[i].Clone();
            }
            return reg;
        }

        /// <summary>
        /// 将其中指定的bit数据写入
        /// </summary>
        /// <param name="receiver">寄存器组</param>
        /// <param name="rGBType">RGB的类型</param>
        /// <param name="index">寄存器的位置</param>
        /// <param name="startBit">开始的位</param>
        /// <param name="endBit">结束的位</param>
        /// <param name="value">值</param>
        static private void SetSync(RegValueGroup[] receiver, RGBType rGBType, ushort index, byte startBit, byte endBit, UInt32 value)
        {
            // RGB types other than those listed leave the group unchanged. All updates Red, Green
            // and Blue but not VRed, and an index past the array end throws.
            switch (rGBType)
            {
                case RGBType.Red:
                    receiver[index].Red = UIntOperation.SetBitsValue(receiver[index].Red, startBit, endBit, value);
                    break;
                case RGBType.Green:
                    receiver[index].Green = UIntOperation.SetBitsValue(receiver[index].Green, startBit, endBit, value);
                    break;
                case RGBType.Blue:
                    receiver[index].Blue = UIntOperation.SetBitsValue(receiver[index].Blue, startBit, endBit, value);
                    break;
                case RGBType.VRed:
                    receiver[index].VRed = UIntOperation.SetBitsValue(receiver[index].VRed, startBit, endBit, value);
                    break;
                case RGBType.All:
                    receiver[index].Red = UIntOperation.SetBitsValue(receiver[index].Red, startBit, endBit, value);
                    receiver[index].Green = UIntOperation.SetBitsValue(receiver[index].Green, startBit, endBit, value);
                    receiver[index].Blue = UIntOperation.SetBitsValue(receiver[index].Blue, startBit, endBit, value);
                    break;
            }
        }
        #endregion

        #region 箱体信息到扫描板信息转换
        /// <summary>
        /// 箱体信息到扫描板信息转换
        /// 7252所有型号都是16根扣线，dk468都是32根扣线修改扫描板类型选择
        /// </summary>
        public override bool FilledModuleInfoToScanBoardProperty()
        {
            // The base fill runs first. The first module's driver type then picks the logical data
            // group count and shift unit count: Dk468 gives 32 and 960, and every other type gives
            // 16 and 320.
            base.FilledModuleInfoToScanBoardProperty();

            if (_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScreenDriverType == ModuleScreenDriverType.Dk468)
            {
                _receiverCard.VarData.LogicalDataGroupCount = 32;
                _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 960;
            }
            else
            {
                _receiverCard.VarData.LogicalDataGroupCount = 16;
                _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 320;
            }

            Chip_MBS7252_Caculator calculator = new Chip_MBS7252_Caculator();
            // The calculator runs at 20 after the shift count is set. AddrExtend is assigned
            // afterwards, so the value 5 is what remains.
            calculator.UpdateCapability<ModuleChipType>(_receiverCard, 20f, false);

            _receiverCard.ConstData.CapabilityParam.AddrExtend = 5;

            // Returns true whatever the base call returned.
            return true;
        }
        #endregion

        #region 更新自动设屏参数
        /// <summary>
        /// 用于智能设屏，在智能设屏的第一步，需要进行芯片开关配置时，内部参数变化的实现
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public override bool UpdateScanBoardParamAfterScanSetting(AutoSetStepParam param)
        {
            base.UpdateScanBoardParamAfterScanSetting(param);
            Chip_MBS7252_Caculator calculator = new Chip_MBS7252_Caculator();
            //扫描开关，如果MBS7258 DCLK单元周期数应不少于20个，如果是MBS7252 DCLK单元周期数不少于10
            calculator.UpdateCapability<bool>(_receiverCard, 60f, false);
            byte scanType = (byte)(int)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            _receiverCard.ConstData.ChipRegisterGroups[0].Red = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Red, 10, 7, (ushort)(scanType - 1));
            _receiverCard.ConstData.ChipRegisterGroups[0].Green = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Green, 10, 7, (ushort)(scanType - 1));
            _receiverCard.ConstData.ChipRegisterGroups[0].Blue = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Blue, 10, 7, (ushort)(scanType - 1));       //LED组态设置为1，一个LAT对应一个公共行线或cathod数量
            return true;
        }
        #endregion

        #region 更新自动设屏参数
        /// <summary>
        /// 分配完成时候的调整参数
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public override bool UpdateScanBoardParamAfterDistributionFinish(AutoSetStepParam param)
        {
            base.UpdateScanBoardParamAfterDistributionFinish(param);
            Chip_MBS7252_Caculator calculator = new Chip_MBS7252_Caculator();
            // Only reruns the calculator at 60 after the base step; no registers are written here.
            calculator.UpdateCapability<bool>(_receiverCard, 60f, false);
            return true;
        }
        #endregion

        #region 自动设屏点击应用后写入扫描板前
        /// <summary>
        /// 自动设屏点击应用后写入扫描板前
        /// </summary>
        public override void UpdateScanParamBeforeReturnScanSetting(ReceiverCard card)
        {
            base.UpdateScanParamBeforeReturnScanSetting(card);
            Chip_MBS7252_Caculator MBS7252Caculator = new Chip_MBS7252_Caculator();
            // Before returning to scan settings, the calculator runs at 20 and the scan count
            // minus one is written to bits 11 down to 7 of group 0. For example, a 32-scan module
            // stores 31.
            MBS7252Caculator.UpdateCapability<bool>(_receiverCard, 20f, false);
            byte scanType = (byte)(int)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            _receiverCard.ConstData.ChipRegisterGroups[0].Red = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Red, 11, 7, (ushort)(scanType - 1));
            _receiverCard.ConstData.ChipRegisterGroups[0].Green = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Green, 11, 7, (ushort)(scanType - 1));
            _receiverCard.ConstData.ChipRegisterGroups[0].Blue = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Blue, 11, 7, (ushort)(scanType - 1));       //LED组态设置为1，一个LAT对应一个公共行线或cathod数量
        }
        #endregion
    }
}
