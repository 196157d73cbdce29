/*
 * Links the extended property panel of one driver chip to a list of chip registers, in both
 * directions. SetAllRegisterToNormalMode keeps the register list and passes each register to
 * SetUCPropertyValue, which pulls out its bit fields and assigns the properties. Each property
 * setter reports its register index, channel, bit range and value through UCPropertyNotify or
 * Utils.NotifyModels, then raises PropertyChanged. The channel color selection also writes
 * parallel mode and RGB codes into the shared receiver card instance. Commands restore defaults
 * from the chip's receiver card template and send bad-point packages to the scan board, and a
 * 64-step gain table serves IChipCurrentGain.
 */
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Controls.MessageBox;
using FourthGenProtocolLib;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using LangStrResource;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ChipCommonData;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Object.XxController;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.PDLayer.Plugins.ChipsLoader;
using Newtonsoft.Json;
using ProtocalLibComomon;
using ScanBoardAccessor;
using SI.ControllerMode;
using SI.ControllerMode.Equipment;
using Singleton;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ThirdGenProtocolLib;

namespace Chip_C8485_Pro.ExtendProperties
{
    /// <summary>
    /// Holds the caller's register list by reference, not a copy, so the restore-defaults command
    /// changes the caller's registers in place. Until SetAllRegisterToNormalMode supplies that
    /// list, SetUCPropertyValue ignores every register, restore-defaults returns at once, and the
    /// send commands have no register data to read.
    /// </summary>
    public class UC_C8485_ExtendViewModel : ViewModelBase, IUCPropertyNotify, IDisposable, IChipCurrentGain
    {
        #region 变量定义
        /// <summary>
        /// Set by Dispose(bool) on its first run, so later Dispose calls and the finalizer do
        /// nothing.
        /// </summary>
        bool disposedValue;
        /// <summary>
        /// The code expects list position n to hold the register whose Index is n+1.
        /// SetUCPropertyValue, the notify indexes and the read of position 3 in
        /// InitChannelRegSetting all rely on this.
        /// </summary>
        List<Register> _registerList; /*寄存器列表*/
        /// <summary>
        /// Filled by InitData with the default 64-step table if it is still null when the
        /// constructor runs.
        /// </summary>
        CurrentGainStepInfo _gainStepInfo;
        /// <summary>
        /// 当前增益步级信息
        /// </summary>
        public CurrentGainStepInfo GainStepInfo
        {
            get => _gainStepInfo;
            set
            {
                _gainStepInfo = value;
                this.RaisePropertyChanged(nameof(GainStepInfo));
            }
        }

        /// <summary>
        /// Receives each register field change as a list of models. Newtonsoft skips it when
        /// serializing, since a delegate holds no settings. The setters call it with ?., so when it
        /// is null the report is skipped and the property still changes.
        /// </summary>
        [JsonIgnore]
        public Action<List<UCPropertyNotifyModel>> UCPropertyNotify { get; set; }
        /// <summary>
        /// Number of 2-bit RGB codes unpacked from the upper byte of a channel color entry: 4 codes
        /// × 2 bits = 8 bits.
        /// </summary>
        public const int RGBCODE_LEN = 4;
        #endregion

        #region 初始化
        /// <summary>
        /// Called only from the constructor. The combo lists are built before InitChannelRegSetting
        /// runs because the channel color lookup reads ChannelColorList.
        /// </summary>
        private void InitData()
        {
            // Each Data value is the raw 2-bit value for bits 9-8 of register 10. All four
            // possible values 0-3 have an entry, so the lookup in SetUCPropertyValue case 10
            // always finds one.
            ConstantCurrentInflectionPointList = new ObservableCollection<ComboBoxDataSet>
           {
                new ComboBoxDataSet("0.5V",(object)0x00),
                new ComboBoxDataSet("0.4V",(object)0x01),
                new ComboBoxDataSet("0.3V",(object)0x02),
                new ComboBoxDataSet("0.2V",(object)0x03),
            };
            // One list serves the R, G and B open-test voltage selections, whose raw 2-bit values
            // sit in bits 11-10 of registers 14, 15 and 16. All values 0-3 are listed.
            OpentestVoltageList = new ObservableCollection<ComboBoxDataSet>
           {
                new ComboBoxDataSet("0.2V",(object)0x00),
                new ComboBoxDataSet("0.6V",(object)0x01),
                new ComboBoxDataSet("1.0V",(object)0x02),
                new ComboBoxDataSet("1.6V",(object)0x03),
            };
            // Fills ChannelColorList and ChannelColorTuple. Combo entry Data n pairs with the
            // tuple at position n-1.
            InitChannelRegSetting();
            // Installs the default table only when no step info exists yet.
            if (_gainStepInfo == null) _gainStepInfo = CreateDefineCurrentGainStepInfo();

        }

        private void InitChannelRegSetting()
        {
            // The Data values 1 to 18 (0x01-0x12) are one-based positions into ChannelColorTuple.
            // The ChannelColorSetting setter subtracts one from Data, so the order of these
            // entries must match the order of the Add calls below.
            ChannelColorList = new ObservableCollection<ComboBoxDataSet>
              {
                  new ComboBoxDataSet("1.DATA_Rn:RGB、DATA_Gn:GBR、DATA_Bn:BRG",(object)0x01),
                    new ComboBoxDataSet("2.DATA_Rn:RGB、DATA_Gn:BRG、DATA_Bn:GBR",(object)0x02),
                    new ComboBoxDataSet("3.DATA_Rn:GBR、DATA_Gn:RGB、DATA_Bn:BRG",(object)0x03),
                    new ComboBoxDataSet("4.DATA_Rn:GBR、DATA_Gn:BRG、DATA_Bn:RGB",(object)0x04),
                    new ComboBoxDataSet("5.DATA_Rn:BRG、DATA_Gn:RGB、DATA_Bn:GBR",(object)0x05),
                    new ComboBoxDataSet("6.DATA_Rn:BRG、DATA_Gn:GBR、DATA_Bn:RGB",(object)0x06),
                    new ComboBoxDataSet("7.DATA_Rn:RBG、DATA_Gn:GRB、DATA_Bn:BGR",(object)0x07),
                    new ComboBoxDataSet("8.DATA_Rn:RBG、DATA_Gn:BGR、DATA_Bn:GRB",(object)0x08),
                    new ComboBoxDataSet("9.DATA_Rn:GRB、DATA_Gn:RBG、DATA_Bn:BGR",(object)0x09),
                    new ComboBoxDataSet("10.DATA_Rn:GRB、DATA_Gn:BGR、DATA_Bn:RBG",(object)0x0A),
                    new ComboBoxDataSet("11.DATA_Rn:BGR、DATA_Gn:RBG、DATA_Bn:GRB",(object)0x0B),
                    new ComboBoxDataSet("12.DATA_Rn:BGR、DATA_Gn:GRB、DATA_Bn:RBG",(object)0x0C),
                    new ComboBoxDataSet("13.DATA_Rn:RRR、DATA_Gn:GGG、DATA_Bn:BBB",(object)0x0D),
                    new ComboBoxDataSet("14.DATA_Rn:RRR、DATA_Gn:BBB、DATA_Bn:GGG",(object)0x0E),
                    new ComboBoxDataSet("15.DATA_Rn:GGG、DATA_Gn:RRR、DATA_Bn:BBB",(object)0x0F),
                    new ComboBoxDataSet("16.DATA_Rn:GGG、DATA_Gn:BBB、DATA_Bn:RRR",(object)0x10),
                    new ComboBoxDataSet("17.DATA_Rn:BBB、DATA_Gn:RRR、DATA_Bn:GGG",(object)0x11),
                    new ComboBoxDataSet("18.DATA_Rn:BBB、DATA_Gn:GGG、DATA_Bn:RRR",(object)0x12),
              };

            // Tuple layout as the ChannelColorSetting setter uses it: Item1 goes to ParallelMode.
            // The upper byte of Item2 becomes four 2-bit RGB codes and its lower byte becomes
            // DataRGBCode. Items 3-5 are written to R, G and B of register 2. Item6, Item7 and
            // Rest.Item1 are written to R, G and B of register 3.
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(1, 0xE4E4, 0x1861, 0x6186, 0x8618, 0x8618, 0x1861, new Tuple<ushort>(0x6186)));
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(1, 0xE4D8, 0x1861, 0x8618, 0x6186, 0x8618, 0x6186, new Tuple<ushort>(0x1861)));
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(1, 0xE4E1, 0x6186, 0x1861, 0x8618, 0x1861, 0x8618, new Tuple<ushort>(0x6186)));
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(1, 0xE4C9, 0x6186, 0x8618, 0x1861, 0x1861, 0x6186, new Tuple<ushort>(0x8618)));
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(1, 0xE4D2, 0x8618, 0x1861, 0x6186, 0x6186, 0x8618, new Tuple<ushort>(0x1861)));
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(1, 0xE4C6, 0x8618, 0x6186, 0x1861, 0x6186, 0x1861, new Tuple<ushort>(0x8618)));
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(2, 0xE4E4, 0x2492, 0x4924, 0x9249, 0x4924, 0x9249, new Tuple<ushort>(0x2492)));
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(2, 0xE4D8, 0x2492, 0x9249, 0x4924, 0x4924, 0x2492, new Tuple<ushort>(0x9249)));
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(2, 0xE4E1, 0x4924, 0x2492, 0x9249, 0x9249, 0x4924, new Tuple<ushort>(0x2492)));
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(2, 0xE4C9, 0x4924, 0x9249, 0x2492, 0x9249, 0x2492, new Tuple<ushort>(0x4924)));
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(2, 0xE4D2, 0x9249, 0x2492, 0x4924, 0x2492, 0x4924, new Tuple<ushort>(0x9249)));
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(2, 0xE4C6, 0x9249, 0x4924, 0x2492, 0x2492, 0x9249, new Tuple<ushort>(0x4924)));
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(3, 0xE4FF, 0x0000, 0x5555, 0xAAAA, 0x0000, 0x5555, new Tuple<ushort>(0xAAAA)));
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(3, 0xD8FF, 0x0000, 0xAAAA, 0x5555, 0x0000, 0xAAAA, new Tuple<ushort>(0x5555)));
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(3, 0xE1FF, 0x5555, 0x0000, 0xAAAA, 0x5555, 0x0000, new Tuple<ushort>(0xAAAA)));
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(3, 0xC9FF, 0x5555, 0xAAAA, 0x0000, 0x5555, 0xAAAA, new Tuple<ushort>(0x0000)));
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(3, 0xD2FF, 0xAAAA, 0x0000, 0x5555, 0xAAAA, 0x0000, new Tuple<ushort>(0x5555)));
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(3, 0xC6FF, 0xAAAA, 0x5555, 0x0000, 0xAAAA, 0x5555, new Tuple<ushort>(0x0000)));

            // On the constructor path, ChannelColorSetting and _registerList are both still null,
            // so this resync is skipped. When it does run, it takes all 16 bits of VRED from list
            // position 3 and adds one to match the one-based Data.
            if (ChannelColorList != null && ChannelColorSetting != null && _registerList != null)
                ChannelColorSetting = ChannelColorList.FirstOrDefault(s => Convert.ToByte(s.Data) == (byte)UIntOperation.GetBitsValue(_registerList[3].V, 15, 0) + 1);
        }
        #endregion

        #region ExtendProperty
        byte _lowAshUniformity;
        /// <summary>
        /// Raw 2-bit field, bits 13-12 of register 0, with no one-offset in either direction:
        /// SetUCPropertyValue case 0 reads the bits back unchanged, so the range is 0-3.
        /// </summary>
        public byte LowAshUniformity
        {
            get => _lowAshUniformity;
            set
            {
                if (value == _lowAshUniformity) return;
                _lowAshUniformity = value;
                // Builds the model inline. The later setters pass the same index, channel, start
                // bit, end bit and value, in that order, to Utils.NotifyModel.
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>
                {
                     new UCPropertyNotifyModel
                     {
                         Index = 0,
                         RGBType = RGBType.END,
                         StartBitIndex = 13,
                         EndBitIndex = 12,
                         Value = value
                     }
               };

                // The register is reported before PropertyChanged is raised, so listeners to the
                // callback see the new value first.
                UCPropertyNotify?.Invoke(listModel);
                this.RaisePropertyChanged(nameof(LowAshUniformity));
            }
        }
        byte _ColorAShadowEliminationRange;
        /// <summary>
        /// The UI value is one-based: values 1-4 are stored as 0-3 in bits 15-14 of register 1. For
        /// example, UI 3 goes through UItoRegValue to 2, and RegToUIValue turns 2 back into 3. A UI
        /// value of 0 would wrap to 255 in the byte subtraction.
        /// </summary>
        public byte ColorAShadowEliminationRange
        {
            get => _ColorAShadowEliminationRange;
            set
            {
                if (value == _ColorAShadowEliminationRange) return;
                _ColorAShadowEliminationRange = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>
                {
                     new UCPropertyNotifyModel
                     {
                         Index = 1,
                         RGBType = RGBType.END,
                         StartBitIndex = 15,
                         EndBitIndex = 14,
                         Value = UItoRegValue(value)
                     }
               };

                UCPropertyNotify?.Invoke(listModel);
                this.RaisePropertyChanged(nameof(ColorAShadowEliminationRange));
            }
        }
        byte _ColorBShadowEliminationRange;
        /// <summary>
        /// Same one-offset scheme as color A, but in bits 13-12 of register 1.
        /// </summary>
        public byte ColorBShadowEliminationRange
        {
            get => _ColorBShadowEliminationRange;
            set
            {
                if (value == _ColorBShadowEliminationRange) return;
                _ColorBShadowEliminationRange = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>
                {
                     new UCPropertyNotifyModel
                     {
                         Index = 1,
                         RGBType = RGBType.END,
                         StartBitIndex = 13,
                         EndBitIndex = 12,
                         Value = UItoRegValue(value)
                     }
               };

                UCPropertyNotify?.Invoke(listModel);
                this.RaisePropertyChanged(nameof(ColorBShadowEliminationRange));
            }
        }
        byte _ColorCShadowEliminationRange;
        /// <summary>
        /// Same one-offset scheme as color A, but in bits 11-10 of register 1.
        /// </summary>
        public byte ColorCShadowEliminationRange
        {
            get => _ColorCShadowEliminationRange;
            set
            {
                if (value == _ColorCShadowEliminationRange) return;
                _ColorCShadowEliminationRange = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>
                {
                     new UCPropertyNotifyModel
                     {
                         Index = 1,
                         RGBType = RGBType.END,
                         StartBitIndex = 11,
                         EndBitIndex = 10,
                         Value = UItoRegValue(value)
                     }
               };

                UCPropertyNotify?.Invoke(listModel);
                this.RaisePropertyChanged(nameof(ColorCShadowEliminationRange));
            }
        }
        byte _LowGrayCompsentionTime;

        /// <summary>
        /// 3-bit field, bits 9-7 of register 1, with the one-offset: UI 1-8 maps to register values
        /// 0-7.
        /// </summary>
        public byte LowGrayCompsentionTime
        {
            get => _LowGrayCompsentionTime;
            set
            {
                if (value == _LowGrayCompsentionTime) return;
                _LowGrayCompsentionTime = value;
                Utils.NotifyModels(this, Utils.NotifyModel(1, RGBType.END, 9, 7, UItoRegValue(value)));

                this.RaisePropertyChanged(nameof(LowGrayCompsentionTime));
            }
        }
        bool _OpenCircuitProtectionEnable;
        /// <summary>
        /// Bit 4 of register 1. It also chooses the single payload byte in the bad-point check
        /// packages, and SetUCPropertyValue copies it to every view model in ListTransfer.
        /// </summary>
        public bool OpenCircuitProtectionEnable
        {
            get => _OpenCircuitProtectionEnable;
            set
            {
                if (value == _OpenCircuitProtectionEnable) return;
                _OpenCircuitProtectionEnable = value;
                Utils.NotifyModels(this, Utils.NotifyModel(1, RGBType.END, 4, 4, (byte)(value?1:0)));


                this.RaisePropertyChanged(nameof(OpenCircuitProtectionEnable));
            }
        }
        bool _BadPointTestEn;
        /// <summary>
        /// Bit 3 of register 1. This is the same bit that SendRemoveBadPointsDataV3 forces on in
        /// its copy of the R, G and B low bytes.
        /// </summary>
        public bool BadPointTestEn
        {
            get => _BadPointTestEn;
            set
            {
                if (value == _BadPointTestEn) return;
                _BadPointTestEn = value;
                Utils.NotifyModels(this, Utils.NotifyModel(1, RGBType.END, 3, 3, (byte)(value ? 1 : 0)));

                this.RaisePropertyChanged(nameof(BadPointTestEn));
            }
        }
        bool _rScanMode;
        /// <summary>
        /// Single bit 6 of register 5. True is sent as 1 and false as 0.
        /// </summary>
        public bool RScanMode
        {
            get
            {
                return _rScanMode;
            }
            set
            {
                if (value == _rScanMode) return;
                _rScanMode = value;
                Utils.NotifyModels(this, Utils.NotifyModel(5, RGBType.END, 6, 6, (byte)(value?1:0)));

                this.RaisePropertyChanged(nameof(RScanMode));
            }
        }

        byte _SavingEnery;
        /// <summary>
        /// 3-bit field, bits 8-6 of register 7, with the one-offset, so UI 1-8 maps to 0-7.
        /// SetUCPropertyValue reads it back from the G channel.
        /// </summary>
        public byte SavingEnery
        {
            get => _SavingEnery;
            set
            {
                if (value == _SavingEnery) return;
                _SavingEnery = value;
                Utils.NotifyModels(this, Utils.NotifyModel(7, RGBType.END, 8, 6, (byte)UItoRegValue(value)));


                this.RaisePropertyChanged(nameof(SavingEnery));
            }
        }
        byte _ColorAPWMStart;
        /// <summary>
        /// Raw 5-bit value 0-31 with no offset: bits 4-0 of register 7 here. Color B uses bits 9-5
        /// of register 8, and color C uses bits 4-0 of register 8.
        /// </summary>
        public byte ColorAPWMStart
        {
            get => _ColorAPWMStart;
            set
            {
                if (value == _ColorAPWMStart) return;
                _ColorAPWMStart = value;
                Utils.NotifyModels(this, Utils.NotifyModel(7, RGBType.END, 4, 0, value));
                this.RaisePropertyChanged(nameof(ColorAPWMStart));
            }
        }
        byte _ColorBPWMStart;
        public byte ColorBPWMStart
        {
            get => _ColorBPWMStart;
            set
            {
                if (value == _ColorBPWMStart) return;
                _ColorBPWMStart = value;
                Utils.NotifyModels(this, Utils.NotifyModel(8, RGBType.END, 9, 5, value));
                this.RaisePropertyChanged(nameof(ColorBPWMStart));
            }
        }
        byte _ColorCPWMStart;
        public byte ColorCPWMStart
        {
            get => _ColorCPWMStart;
            set
            {
                if (value == _ColorCPWMStart) return;
                _ColorCPWMStart = value;
                Utils.NotifyModels(this, Utils.NotifyModel(8, RGBType.END, 4, 0, value));
                this.RaisePropertyChanged(nameof(ColorCPWMStart));
            }
        }

        ObservableCollection<ComboBoxDataSet> _ConstantCurrentInflectionPointList;
        public ObservableCollection<ComboBoxDataSet> ConstantCurrentInflectionPointList
        {
            get => _ConstantCurrentInflectionPointList;
            set
            {
                _ConstantCurrentInflectionPointList = value;
                this.RaisePropertyChanged(nameof(ConstantCurrentInflectionPointList));
            }
        }
        ComboBoxDataSet _ConstantCurrentInflectionPoint;
        /// <summary>
        /// Writes the selected entry's raw Data into bits 9-8 of register 10 with no offset.
        /// </summary>
        public ComboBoxDataSet ConstantCurrentInflectionPoint
        {
            get => _ConstantCurrentInflectionPoint;
            set
            {
                if (value == _ConstantCurrentInflectionPoint) return;
                _ConstantCurrentInflectionPoint = value;
                Utils.NotifyModels(this, Utils.NotifyModel(10, RGBType.END, 9, 8, Convert.ToByte(value.Data)));
                this.RaisePropertyChanged(nameof(ConstantCurrentInflectionPoint));
            }
        }
        ObservableCollection<ComboBoxDataSet> _ChannelColorList;
        /// <summary>
        /// The reference is readonly, but the contents are appended by InitChannelRegSetting. After
        /// the one call from the constructor, the list holds 18 entries.
        /// </summary>
        readonly List<Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>> ChannelColorTuple = new List<Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>>();
        public ObservableCollection<ComboBoxDataSet> ChannelColorList
        {
            get => _ChannelColorList;
            set
            {
                _ChannelColorList = value;
                this.RaisePropertyChanged(nameof(ChannelColorList));
            }
        }
        ComboBoxDataSet _ChannelColorSetting;
        /// <summary>
        /// Besides reporting register values, this setter writes into the shared receiver card
        /// instance. Anything else that reads ParallelMode, DataRGBCode or module 0's RgbCode sees
        /// the new channel layout.
        /// </summary>
        public ComboBoxDataSet ChannelColorSetting
        {
            get => _ChannelColorSetting;
            set
            {
                if (value == _ChannelColorSetting) return;
                _ChannelColorSetting = value;
                // Data is a boxed int from ChannelColorList. For example, Data 0x0A (10) gives
                // index 9, the tenth tuple.
                int index = (int)value.Data - 1;
                #region 兼容接收卡
                ReceiverCard receiverCard = CommonConstValue.Instance.ReceiverCardInstance;
                // Upper byte of Item2. Its four 2-bit groups become the module RGB codes below.
                byte bytertemp = (byte)UShortOperation.GetBitsValue(ChannelColorTuple[index].Item2, 15, 8);
                byte[] rgbCode = new byte[RGBCODE_LEN];
                receiverCard.ConstData.CapabilityParam.ParallelMode = (byte)ChannelColorTuple[index].Item1;
                receiverCard.ConstData.CapabilityParam.DataRGBCode = (byte)UShortOperation.GetBitsValue(ChannelColorTuple[index].Item2, 7, 0);
                // Each pass takes the lowest two bits and then shifts them out. rgbCode[0] gets
                // bits 1-0 and rgbCode[3] gets bits 7-6. For example, an upper byte of 0x1B gives
                // codes 3, 2, 1, 0.
                for (int i = 0; i < RGBCODE_LEN; i++)
                {
                    rgbCode[i] = ByteOperation.GetBitsValue(bytertemp, 1, 0);
                    bytertemp >>= 2;
                }
                // A fresh array is assigned to module 0 only. Other modules in ModuleInfos are
                // left as they were.
                receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].RgbCode = rgbCode;
                #endregion

                // All 16 bits of each register word are replaced, so any other fields sharing
                // registers 2 and 3 take the tuple's values.
                Utils.NotifyModels(this, Utils.NotifyModel(2, RGBType.RED, 15, 0, ChannelColorTuple[index].Item3));
                Utils.NotifyModels(this, Utils.NotifyModel(2, RGBType.GREEN, 15, 0, ChannelColorTuple[index].Item4));
                Utils.NotifyModels(this, Utils.NotifyModel(2, RGBType.BLUE, 15, 0, ChannelColorTuple[index].Item5));
                Utils.NotifyModels(this, Utils.NotifyModel(3, RGBType.RED, 15, 0, ChannelColorTuple[index].Item6));
                Utils.NotifyModels(this, Utils.NotifyModel(3, RGBType.GREEN, 15, 0, ChannelColorTuple[index].Item7));
                Utils.NotifyModels(this, Utils.NotifyModel(3, RGBType.BLUE, 15, 0, ChannelColorTuple[index].Rest.Item1));
                // Storing the selection in the VRED channel of register 3 lets a later load
                // restore it in SetUCPropertyValue case 3.
                Utils.NotifyModels(this, Utils.NotifyModel(3, RGBType.VRED, 15, 0, (byte)index));


                this.RaisePropertyChanged(nameof(ChannelColorSetting));
            }
        }
        byte _CurrentRange;
        /// <summary>
        /// 2-bit field, bits 7-6 of register 10, with the one-offset, so UI 1-4 maps to 0-3.
        /// </summary>
        public byte CurrentRange
        {
            get => _CurrentRange;
            set
            {
                if (_CurrentRange == value) return;
                _CurrentRange = value;
                Utils.NotifyModels(this, Utils.NotifyModel(10, RGBType.END, 7, 6, UItoRegValue(value)));

                this.RaisePropertyChanged(nameof(CurrentRange));
            }
        }
        byte _CurrentGainAll;
        /// <summary>
        /// 6-bit field, bits 5-0 of register 10, with the one-offset, so UI 1-64 maps to 0-63.
        /// SetUCPropertyValue reads it back from the G channel.
        /// </summary>
        public byte CurrentGainAll
        {
            get => _CurrentGainAll;
            set
            {
                if (_CurrentGainAll == value) return;
                _CurrentGainAll = value;
                Utils.NotifyModels(this, Utils.NotifyModel(10, RGBType.END, 5, 0, UItoRegValue(value)));

                this.RaisePropertyChanged(nameof(CurrentGainAll));
            }
        }
        ushort _rCurrentGain;
        /// <summary>
        /// Raw 6-bit gain level 0-63 in bits 5-0 of register 11, on the same scale as the step
        /// table keys. G uses register 12 and B uses register 13.
        /// </summary>
        public ushort RCurrentGain
        {
            get
            {
                return _rCurrentGain;
            }
            set
            {
                if (value == _rCurrentGain) return;
                _rCurrentGain = value;
                Utils.NotifyModels(this, Utils.NotifyModel(11, RGBType.END, 5, 0, value));
                this.RaisePropertyChanged(nameof(RCurrentGain));
            }
        }
        ushort _gCurrentGain;
        public ushort GCurrentGain
        {
            get
            {
                return _gCurrentGain;
            }
            set
            {
                if (value == _gCurrentGain) return;
                _gCurrentGain = value;
                Utils.NotifyModels(this, Utils.NotifyModel(12, RGBType.END, 5, 0, value));
                this.RaisePropertyChanged(nameof(GCurrentGain));
            }
        }
        ushort _bCurrentGain;

        public ushort BCurrentGain
        {
            get
            {
                return _bCurrentGain;
            }
            set
            {
                if (value == _bCurrentGain) return;
                _bCurrentGain = value;
                Utils.NotifyModels(this, Utils.NotifyModel(13, RGBType.END, 5, 0, value));

                this.RaisePropertyChanged(nameof(BCurrentGain));

            }
        }
        /// <summary>
        /// The GainInfo object passed to SetGainInfo. GetGainInfo writes the current values back
        /// into this same object and returns it.
        /// </summary>
        private GainInfo _gainInfo;

        /// <summary>
        /// Not tied to any register. It is only stored and carried through GainInfo.IsSynAdjust.
        /// Its setter has no equality check, so every assignment raises PropertyChanged.
        /// </summary>
        private bool synAdjustEnable = false;
        /// <summary>
        /// 是否同步亮色度调整
        /// </summary>
        public bool SynAdjustEnable
        {
            get
            {
                return this.synAdjustEnable;
            }
            set
            {
                this.synAdjustEnable = value;
                this.RaisePropertyChanged(nameof(SynAdjustEnable));
            }
        }
        /// <summary>
        /// Builds one mapping for each 6-bit register value 0-63, keyed by that value, with a gain
        /// factor that rises linearly with it.
        /// </summary>
        public CurrentGainStepInfo CreateDefineCurrentGainStepInfo()
        {
            CurrentGainStepInfo gainStepInfo = new CurrentGainStepInfo
            {
                TotalStep = 64
            };

            for (int index = 0; index < gainStepInfo.TotalStep; index++)
            {
                RegistorGainMapping mapping = new RegistorGainMapping();
                // Splitting out the six bits and summing them with their weights gives index back,
                // because index is below 64.
                byte bit5 = (byte)((((byte)index) >> 5) & 0x01);
                byte bit4 = (byte)((((byte)index) >> 4) & 0x01);
                byte bit3 = (byte)((((byte)index) >> 3) & 0x01);
                byte bit2 = (byte)((((byte)index) >> 2) & 0x01);
                byte bit1 = (byte)((((byte)index) >> 1) & 0x01);
                byte bit0 = (byte)((((byte)index) >> 0) & 0x01);

                mapping.RegistorValue = (byte)index;
                // Gain = (index + 17) / 65. Index 0 gives about 0.2615, index 48 gives exactly
                // 1.0, and index 63 gives about 1.2308.
                mapping.CurrentGain = (float)((bit5 * 32.0 + bit4 * 16 + bit3 * 8 + bit2 * 4 + bit1 * 2 + bit0 + 17.0) / 65.0);

                gainStepInfo.GainStepMapping.Add(index, mapping);
            }

            return gainStepInfo;
        }

        /// <summary>
        /// A null argument is ignored. The gains go through the property setters, so each channel
        /// gain that changed is reported for registers 11-13. Each gain is cast to ushort first.
        /// </summary>
        public void SetGainInfo(GainInfo gainInfo)
        {
            if (gainInfo == null) return;

            this._gainInfo = gainInfo;
            this.SynAdjustEnable = this._gainInfo.IsSynAdjust;
            this.RCurrentGain = (ushort)this._gainInfo.RGain;
            this.GCurrentGain = (ushort)this._gainInfo.GGain;
            this.BCurrentGain = (ushort)this._gainInfo.BGain;
        }

        /// <summary>
        /// Creates a GainInfo if none was set, then copies the four current values into it.
        /// </summary>
        public GainInfo GetGainInfo()
        {
            if (this._gainInfo == null)
            {
                this._gainInfo = new GainInfo();
            }

            this._gainInfo.IsSynAdjust = this.SynAdjustEnable;
            this._gainInfo.RGain = this.RCurrentGain;
            this._gainInfo.GGain = this.GCurrentGain;
            this._gainInfo.BGain = this.BCurrentGain;

            return this._gainInfo;
        }
        /// <summary>
        /// Other register panels. Each entry's UC_Resister must have a UC_C8485_ExtendViewModel as
        /// its DataContext, because SetUCPropertyValue case 1 casts to that type.
        /// </summary>
        public List<RegisterModel> ListTransfer { set; get; }
        /// <summary>
        /// Returns the same instance that the GainStepInfo property exposes, not a copy.
        /// </summary>
        public CurrentGainStepInfo GetGainStepInfo()
        {
            return this._gainStepInfo;
        }

        /// <summary>
        /// 63 is the highest 6-bit gain level. In the step table it maps to 80/65, about 1.2308,
        /// for each channel.
        /// </summary>
        public DefaultGain GetDefaultGain()
        {
            return new DefaultGain
            {
                RLevel = 63,
                GLevel = 63,
                BLevel = 63
            };
        }
        byte _RowChangeShadowEliminationLevelA;
        /// <summary>
        /// Raw 4-bit field 0-15 with no offset, in bits 7-4 of register 14. Levels B and C use the
        /// same bits in registers 15 and 16.
        /// </summary>
        public byte RowChangeShadowEliminationLevelA
        {
            get => _RowChangeShadowEliminationLevelA;
            set
            {
                if (_RowChangeShadowEliminationLevelA == value) return;
                _RowChangeShadowEliminationLevelA = value;
                Utils.NotifyModels(this, Utils.NotifyModel(14, RGBType.END, 7, 4, value));
                this.RaisePropertyChanged(nameof(RowChangeShadowEliminationLevelA));
            }
        }
        byte _RowChangeShadowEliminationLevelB;
        public byte RowChangeShadowEliminationLevelB
        {
            get => _RowChangeShadowEliminationLevelB;
            set
            {
                if (_RowChangeShadowEliminationLevelB == value) return;
                _RowChangeShadowEliminationLevelB = value;
                Utils.NotifyModels(this, Utils.NotifyModel(15, RGBType.END, 7, 4, value));
                this.RaisePropertyChanged(nameof(RowChangeShadowEliminationLevelB));
            }
        }
        byte _RowChangeShadowEliminationLevelC;
        public byte RowChangeShadowEliminationLevelC
        {
            get => _RowChangeShadowEliminationLevelC;
            set
            {
                if (_RowChangeShadowEliminationLevelC == value) return;
                _RowChangeShadowEliminationLevelC = value;
                Utils.NotifyModels(this, Utils.NotifyModel(16, RGBType.END, 7, 4, value));
                this.RaisePropertyChanged(nameof(RowChangeShadowEliminationLevelC));
            }
        }
        byte _CouplingShadowEliminationLevelA;
        /// <summary>
        /// Raw 4-bit field 0-15 with no offset, in bits 3-0 of register 14. Levels B and C use the
        /// same bits in registers 15 and 16.
        /// </summary>
        public byte CouplingShadowEliminationLevelA
        {
            get => _CouplingShadowEliminationLevelA;
            set
            {
                if (_CouplingShadowEliminationLevelA == value) return;
                _CouplingShadowEliminationLevelA = value;
                Utils.NotifyModels(this, Utils.NotifyModel(14, RGBType.END, 3, 0, value));
                this.RaisePropertyChanged(nameof(CouplingShadowEliminationLevelA));
            }
        }
        byte _CouplingShadowEliminationLevelB;
        public byte CouplingShadowEliminationLevelB
        {
            get => _CouplingShadowEliminationLevelB;
            set
            {
                if (_CouplingShadowEliminationLevelB == value) return;
                _CouplingShadowEliminationLevelB = value;
                Utils.NotifyModels(this, Utils.NotifyModel(15, RGBType.END, 3, 0, value));
                this.RaisePropertyChanged(nameof(CouplingShadowEliminationLevelB));
            }
        }
        byte _CouplingShadowEliminationLevelC;
        public byte CouplingShadowEliminationLevelC
        {
            get => _CouplingShadowEliminationLevelC;
            set
            {
                if (_CouplingShadowEliminationLevelC == value) return;
                _CouplingShadowEliminationLevelC = value;
                Utils.NotifyModels(this, Utils.NotifyModel(16, RGBType.END, 3, 0, value));
                this.RaisePropertyChanged(nameof(CouplingShadowEliminationLevelC));
            }
        }

        ObservableCollection<ComboBoxDataSet> _rOpentestVoltageList;
        public ObservableCollection<ComboBoxDataSet> OpentestVoltageList
        {
            get => _rOpentestVoltageList;
            set
            {
                _rOpentestVoltageList = value;
                this.RaisePropertyChanged(nameof(OpentestVoltageList));
            }
        }
        ComboBoxDataSet _rOpentestVoltage;

        /// <summary>
        /// Writes the selected entry's raw Data into bits 11-10 of register 14. The G and B
        /// selections below use registers 15 and 16.
        /// </summary>
        public ComboBoxDataSet ROpentestVoltage
        {
            get => _rOpentestVoltage;
            set
            {
                if (value == _rOpentestVoltage) return;
                _rOpentestVoltage = value;
                Utils.NotifyModels(this, Utils.NotifyModel(14, RGBType.END, 11, 10, Convert.ToByte(value.Data)));

                this.RaisePropertyChanged(nameof(ROpentestVoltage));

            }
        }
        ComboBoxDataSet _gOpentestVoltage;

        public ComboBoxDataSet GOpentestVoltage
        {
            get => _gOpentestVoltage;
            set
            {
                if (value == _gOpentestVoltage) return;
                _gOpentestVoltage = value;
                Utils.NotifyModels(this, Utils.NotifyModel(15, RGBType.END, 11, 10, Convert.ToByte(value.Data)));

                this.RaisePropertyChanged(nameof(GOpentestVoltage));

            }
        }
        ComboBoxDataSet _bOpentestVoltage;

        public ComboBoxDataSet BOpentestVoltage
        {
            get => _bOpentestVoltage;
            set
            {
                if (value == _bOpentestVoltage) return;
                _bOpentestVoltage = value;
                Utils.NotifyModels(this, Utils.NotifyModel(16, RGBType.END, 11, 10, Convert.ToByte(value.Data)));

                this.RaisePropertyChanged(nameof(BOpentestVoltage));

            }
        }
        byte _LowGrayCompsentionGradeA;
        /// <summary>
        /// Raw 5-bit field 0-31 in bits 9-5 of register 17. Grades B and C use registers 18 and 19.
        /// </summary>
        public byte LowGrayCompsentionGradeA
        {
            get => _LowGrayCompsentionGradeA;
            set
            {
                if (_LowGrayCompsentionGradeA == value) return;
                _LowGrayCompsentionGradeA = value;
                Utils.NotifyModels(this, Utils.NotifyModel(17, RGBType.END, 9, 5, value));
                this.RaisePropertyChanged(nameof(LowGrayCompsentionGradeA));
            }
        }
        byte _LowGrayCompsentionGradeB;
        public byte LowGrayCompsentionGradeB
        {
            get => _LowGrayCompsentionGradeB;
            set
            {
                if (_LowGrayCompsentionGradeB == value) return;
                _LowGrayCompsentionGradeB = value;
                Utils.NotifyModels(this, Utils.NotifyModel(18, RGBType.END, 9, 5, value));
                this.RaisePropertyChanged(nameof(LowGrayCompsentionGradeB));
            }
        }
        byte _LowGrayCompsentionGradeC;
        public byte LowGrayCompsentionGradeC
        {
            get => _LowGrayCompsentionGradeC;
            set
            {
                if (_LowGrayCompsentionGradeC == value) return;
                _LowGrayCompsentionGradeC = value;
                Utils.NotifyModels(this, Utils.NotifyModel(19, RGBType.END, 9, 5, value));
                this.RaisePropertyChanged(nameof(LowGrayCompsentionGradeC));
            }
        }
        byte _CouplingStrengthA;
        /// <summary>
        /// Raw 5-bit field 0-31 in bits 4-0 of register 17. Strengths B and C use registers 18 and
        /// 19.
        /// </summary>
        public byte CouplingStrengthA
        {
            get => _CouplingStrengthA;
            set
            {
                if (_CouplingStrengthA == value) return;
                _CouplingStrengthA = value;
                Utils.NotifyModels(this, Utils.NotifyModel(17, RGBType.END, 4, 0, value));
                this.RaisePropertyChanged(nameof(CouplingStrengthA));
            }
        }
        byte _CouplingStrengthB;
        public byte CouplingStrengthB
        {
            get => _CouplingStrengthB;
            set
            {
                if (_CouplingStrengthB == value) return;
                _CouplingStrengthB = value;
                Utils.NotifyModels(this, Utils.NotifyModel(18, RGBType.END, 4, 0, value));
                this.RaisePropertyChanged(nameof(CouplingStrengthB));
            }
        }
        byte _CouplingStrengthC;
        public byte CouplingStrengthC
        {
            get => _CouplingStrengthC;
            set
            {
                if (_CouplingStrengthC == value) return;
                _CouplingStrengthC = value;
                Utils.NotifyModels(this, Utils.NotifyModel(19, RGBType.END, 4, 0, value));
                this.RaisePropertyChanged(nameof(CouplingStrengthC));
            }
        }
        RelayCommand _btnSettingConfig;

        /// <summary>
        /// Created on first access and cached, so every binding gets the same command instance.
        /// </summary>
        public RelayCommand BtnSettingConfig
        {
            get
            {
                if (_btnSettingConfig == null)
                {
                    _btnSettingConfig = new RelayCommand(() => {
                        OnSetConfig();
                    }, false);
                }
                return _btnSettingConfig;
            }
        }
        /// <summary>
        /// Buffer reused across calls to SendBadPointICparam and cleared after each send.
        /// </summary>
        List<IPackage> listPackage = null;
        RelayCommand _checkSettingConfig;
        
        public RelayCommand CheckSettingConfig
        {
            get
            {
                if (_checkSettingConfig == null)
                {
                    _checkSettingConfig = new RelayCommand(() =>
                    {
                        CheckBox_Click();
                    }, false);
                }
                return _checkSettingConfig;
            }
        }

        RelayCommand _btnSettingDefault;

        /// <summary>
        /// Passes the shared _registerList, so restoring defaults overwrites the caller's registers
        /// in place.
        /// </summary>
        public RelayCommand BtnSettingDefault
        {
            get
            {
                if (_btnSettingDefault == null)
                {
                    _btnSettingDefault = new RelayCommand(() => {
                        OnSetConfigDefault(_registerList);
                    }, false);
                }
                return _btnSettingDefault;
            }
        }
        /// <summary>
        /// Restores chip defaults. It loads the receiver card template for the driver chip type of
        /// module 0, asks the user to confirm, and copies the template's register groups into the
        /// registers. It then recomputes the scan-dependent bits and pushes every register back
        /// through SetUCPropertyValue.
        /// </summary>
        private void OnSetConfigDefault(List<Register> registers)
        {
            if (registers == null || registers.Count == 0) return;

            int driverChipType = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
            ReceiverCard recevieCard = FourthChipLoader.GetFourthGenerationReceiverCard(ModuleChipTypeHelpher.Parse(driverChipType));
            if (recevieCard == null) { return; }
            // The prompt comes after the template lookup, so a missing template returns without
            // asking. Answering No leaves the registers untouched.
            if (!NovaMessageBox.Show(ModeBase.GetLangStrEx(@"是否恢复默认值？", @"chip_IsResetDefaultValue"), MessageBoxButton.YesNo))
                return;
            RegValueGroup[] valueGroup2 = recevieCard.ConstData.ChipRegisterGroups;
            //2、复制
            int sizeFor = Math.Min(valueGroup2.Count(), registers.Count);
            for (int i = 0; i < sizeFor; i++)
            {
                registers[i].R = valueGroup2[i].Red;
                registers[i].G = valueGroup2[i].Green;
                registers[i].B = valueGroup2[i].Blue;
                registers[i].V = valueGroup2[i].VRed;
            }
            // Runs after the copy, so the scan bits come from the live receiver card instead of
            // the template values just copied.
            SynScanToRegilist(registers);
            //3、UI赋值
            foreach (var item in registers)
            {
                // Each register goes through the property setters, so every field that changed is
                // reported back through the notify callbacks.
                SetUCPropertyValue(item);
            }

        }
        /// <summary>
        /// Rewrites bits 15-8 of register REGISTER_1 in R, G and B from the current receiver card:
        /// bits 11-8 from scan type minus one, bits 13-12 from rem, and bits 15-14 from rp. It
        /// needs at least 10 registers and a receiver card that has construction info.
        /// </summary>
        private static void SynScanToRegilist(List<Register> registers)
        {
            if (registers == null ||
                registers.Count < 10 ||
                CommonConstValue.Instance.ReceiverCardInstance == null ||
                CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo == null) return;
            int scanDesign = (int)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            int gray = (int)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CapabilityParam.SubFields;
            // rem = 3 - log2(SubFields), clamped at 0 and truncated to a byte. SubFields 4 gives
            // 1, and SubFields 16 gives 0.
            byte rem = (byte)Math.Max(0, 3 - Math.Log(gray, 2));
            int num1 = (int)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CapabilityParam.SubFields;
            // rp = log2(SubFields / 32), clamped at 0. SubFields 64 gives 1, SubFields 128 gives
            // 2, and anything up to 32 gives 0.
            byte rp = (byte)Math.Max(0, Math.Log(num1 / (double)32, 2));
            // The same value goes into all three channels, so R, G and B stay identical in these
            // bits.
            registers[(int)RegisterIndex.REGISTER_1].R = UIntOperation.SetBitsValue(registers[(int)RegisterIndex.REGISTER_1].R, 11, 8, (ushort)((scanDesign - 1) & 0x3F));
            registers[(int)RegisterIndex.REGISTER_1].G = UIntOperation.SetBitsValue(registers[(int)RegisterIndex.REGISTER_1].G, 11, 8, (ushort)((scanDesign - 1) & 0x3F));
            registers[(int)RegisterIndex.REGISTER_1].B = UIntOperation.SetBitsValue(registers[(int)RegisterIndex.REGISTER_1].B, 11, 8, (ushort)((scanDesign - 1) & 0x3F));
            registers[(int)RegisterIndex.REGISTER_1].R = UIntOperation.SetBitsValue(registers[(int)RegisterIndex.REGISTER_1].R, 13, 12, (ushort)((rem & 0x3)));
            registers[(int)RegisterIndex.REGISTER_1].G = UIntOperation.SetBitsValue(registers[(int)RegisterIndex.REGISTER_1].G, 13, 12, (ushort)((rem & 0x3)));
            registers[(int)RegisterIndex.REGISTER_1].B = UIntOperation.SetBitsValue(registers[(int)RegisterIndex.REGISTER_1].B, 13, 12, (ushort)((rem & 0x3)));
            registers[(int)RegisterIndex.REGISTER_1].R = UIntOperation.SetBitsValue(registers[(int)RegisterIndex.REGISTER_1].R, 15, 14, (ushort)((rp & 0x3)));
            registers[(int)RegisterIndex.REGISTER_1].G = UIntOperation.SetBitsValue(registers[(int)RegisterIndex.REGISTER_1].G, 15, 14, (ushort)((rp & 0x3)));
            registers[(int)RegisterIndex.REGISTER_1].B = UIntOperation.SetBitsValue(registers[(int)RegisterIndex.REGISTER_1].B, 15, 14, (ushort)((rp & 0x3)));
        }
        /// <summary>
        /// Runs the bad-point removal only for the three listed V3 connection modes. Any other
        /// mode, including CDV3EthernetU2SCard, does nothing.
        /// </summary>
        private void OnSetConfig()
        {
            switch (SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode)
            {
                case EquipmentConnectionMode.CDV3Serial:
                case EquipmentConnectionMode.CDV3EthernetAndOther:
                case EquipmentConnectionMode.CDV3TalrerexNetCard:
                    {
                        SendRemoveBadPointsDataV3();
                        break;
                    }
            }
        }
        /// <summary>
        /// Unlike OnSetConfig, this one also accepts CDV3EthernetU2SCard. Any other mode does
        /// nothing.
        /// </summary>
        private void CheckBox_Click()
        {
            switch (SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode)
            {
                case EquipmentConnectionMode.CDV3Serial:
                case EquipmentConnectionMode.CDV3EthernetU2SCard:
                case EquipmentConnectionMode.CDV3EthernetAndOther:
                case EquipmentConnectionMode.CDV3TalrerexNetCard:
                    {
                        SendRemoveCheckBadPointsDataV3();
                        break;
                    }
            }
        }
        /// <summary>
        /// Sends the chip parameter packages first, then one byte chosen by
        /// OpenCircuitProtectionEnable. No result is checked and no message is shown.
        /// </summary>
        private void SendRemoveCheckBadPointsDataV3()
        {
            SendBadPointICparam();
            IDataAccessor accessor = SendScanBoardParameters.Instance.Accessor;
            PackageRequestV3 packageRequestV3 = new PackageRequestV3()
            {
                ScanboardAddr = 0x020001A9,
                DataThree = new byte[] { (byte)(OpenCircuitProtectionEnable ? 0x5A : 0x54) }
            };
            accessor.SendData(packageRequestV3, true, null, false, 30000, false);
        }
        /// <summary>
        /// Sends a 40-byte block made from register 1 with bit 3 set in each color channel, then a
        /// one-byte package. It shows an error and stops at the first failed send, and shows
        /// success only when both succeed.
        /// </summary>
        private void SendRemoveBadPointsDataV3()
        {   
            //检坏
            var IcByte = GetMySpecialGroupBytes(1);
            // 40 bytes holds five copies of the 8-byte register group.
            var mode = new byte[40];
            // Positions 0, 2 and 4 are the low bytes of R, G and B. OR-ing in 0x08 sets bit 3, the
            // bit BadPointTestEn reads. The V bytes are untouched, and because IcByte is a new
            // array, _registerList is not changed.
            for (int i = 0; i < 3; i++)
            {
                IcByte[2 * i] = (byte)(IcByte[2 * i] | 0x08);
            }

            for (int i = 0; i < 5; i++)
            {
                Array.Copy(IcByte, 0, mode, 8 * i, 8);
            }

            // The packages go out in list order. The first one carries a SleepTime of 50.
            List<PackageRequestV3> packages = new List<PackageRequestV3>
                {
                    new PackageRequestV3(){ScanboardAddr = 0x37204C00, DataThree = mode,SleepTime = 50},
                    new PackageRequestV3() {ScanboardAddr = 0x0100009E, DataThree = new byte[] { (byte)0x02 } },
                };
            foreach (var item in packages)
            {
                PackageResult rs1 = SendScanBoardParameters.Instance.Accessor.SendData(item, true, null, false, 30000, false);
                // A failed send stops the loop, so the second package is not sent after a failed
                // first one.
                if (rs1 != PackageResult.Success)
                {
                    NovaMessageBox.ShowError(ModeBase.GetLangStrEx(@"去除坏点失败", "Chip_RemoveFail"));
                    return;
                }
            }
            NovaMessageBox.ShowSuccess(ModeBase.GetLangStrEx(@"去除坏点成功", "Chip_RemoveSuccess"));
        }
        /// <summary>
        /// V4 form of the check. It sends register 18's byte group, then one byte chosen by
        /// OpenCircuitProtectionEnable, and ignores both results.
        /// </summary>
        private void SendRemoveCheckBadPointsDataV4()
        {
            IDataAccessor accessor = SendScanBoardParameters.Instance.Accessor;
            accessor.SendData(new PackageRequestV4
            {
                DataFour = GetMySpecialGroupBytes(18),
                TagAddr = 28,
                Offset = 152
            }, true, null, false, 30000, false);
            accessor.SendData(new PackageRequestV4
            {
                DataFour = new byte[] { (byte)(OpenCircuitProtectionEnable ? 0x05 : 0x04) },
                TagAddr = 160,
                Offset = 0x1a9
            }, true, null, false, 30000, false);
        }
        /// <summary>
        /// V4 form of the removal. It sends one byte, and exactly one of the two messages is shown
        /// because the two checks are complementary.
        /// </summary>
        private void SendRemoveBadPointsDataV4()
        {
            IDataAccessor accessor = SendScanBoardParameters.Instance.Accessor;
            var result = accessor.SendData(new PackageRequestV4
            {
                DataFour = new byte[] { 0x01 },
                TagAddr = 150,
                Offset = -1
            }, true, null, false, 30000, false);
            if (result == PackageResult.Success)
                NovaMessageBox.ShowSuccess(ModeBase.GetLangStrEx(@"去除坏点成功", "Chip_RemoveSuccess"));
            if (result != PackageResult.Success)
                NovaMessageBox.ShowError(ModeBase.GetLangStrEx(@"去除坏点失败", "Chip_RemoveFail"));
        }
        /// <summary>
        /// Collects packages for every chip in the receiver card's ChipList from the current
        /// registers. It sends each package and ignores the results, then clears the buffer so none
        /// are sent again on the next call.
        /// </summary>
        void SendBadPointICparam()
        {
            if (listPackage == null)
            {
                listPackage = new List<IPackage>();
            }
            var list = CommonConstValue.Instance.ReceiverCardInstance.ChipList;
            foreach (IChipCommon icChip in list)
            {
                ChipCommon.Helper.ChipRegisterHelper.GetSpecialNormalGroupPackages2_1(_registerList, icChip, listPackage);
            }
            foreach (var package in listPackage)
            {
                SendScanBoardParameters.Instance.Accessor.SendData(package, true, null, false, 30000, false);
            }
            listPackage.Clear();
        }
        /// <summary>
        /// Packs the register at list position index into 8 bytes, in R, G, B, V order, low byte
        /// first for each channel. For example, R = 0x1234 gives 0x34, 0x12. Only the low 16 bits
        /// of each channel are kept.
        /// </summary>
        private byte[] GetMySpecialGroupBytes(int index)
        {
            return new byte[8]
            {
                (byte) _registerList[index].R,
                (byte) (_registerList[index].R >> 8),
                (byte) _registerList[index].G,
                (byte) (_registerList[index].G >> 8),
                (byte) _registerList[index].B,
                (byte) (_registerList[index].B >> 8),
                (byte) _registerList[index].V,
                (byte) (_registerList[index].V >> 8)
            };
        }
        #endregion

        #region 外部接口
        /// <summary>
        /// Builds the combo lists, the channel color table and the default gain step table.
        /// _registerList stays null until SetAllRegisterToNormalMode is called.
        /// </summary>
        public UC_C8485_ExtendViewModel()
        {
            InitData();
        }
        /// <summary>
        /// Maps one register back to properties. The zero-based case is register.Index - 1, and an
        /// Index below 1 is ignored. Cases 2, 4, 6 and 9 have no fields here and fall to default.
        /// Each assignment goes through a setter, so values that changed are reported again.
        /// </summary>
        public void SetUCPropertyValue(Register register)
        {
            if (_registerList == null || register == null || register.Index < 1) return;
            var index = register.Index - 1;
            switch (index)
            {
                case 0:
                    {
                        // Raw bits with no one-offset, matching what the LowAshUniformity setter
                        // writes.
                        LowAshUniformity = (byte)UIntOperation.GetBitsValue(register.R, 13, 12);
                        break;
                    }
                case 1:
                    {
                        // RegToUIValue adds one. For example, register bits 2 show as UI value 3.
                        ColorAShadowEliminationRange = RegToUIValue(UIntOperation.GetBitsValue(register.R, 15, 14));
                        ColorBShadowEliminationRange = RegToUIValue(UIntOperation.GetBitsValue(register.R, 13, 12));
                        ColorCShadowEliminationRange = RegToUIValue(UIntOperation.GetBitsValue(register.R, 11, 10));
                        LowGrayCompsentionTime = RegToUIValue(UIntOperation.GetBitsValue(register.R, 9, 7));
                        OpenCircuitProtectionEnable = UIntOperation.GetBitsValue(register.R, 4, 4) ==1? true : false;
                        BadPointTestEn = UIntOperation.GetBitsValue(register.R, 3, 3) == 1 ? true : false;
                        // Copies the two bad-point flags to every other panel, so all panels show
                        // the same setting. Their setters report the value for their own
                        // registers.
                        if (ListTransfer != null)
                        {
                            for (int i = 0; i < ListTransfer.Count; i++)
                            {
                                UserControl UCtemp = ListTransfer[i].UC_Resister;
                                // A null DataContext or one of another type makes this cast or the
                                // assignments below throw.
                                UC_C8485_ExtendViewModel uC_C8485_ExtendViewModel = (UC_C8485_ExtendViewModel)UCtemp.DataContext;
                                uC_C8485_ExtendViewModel.OpenCircuitProtectionEnable = OpenCircuitProtectionEnable;
                                uC_C8485_ExtendViewModel.BadPointTestEn = BadPointTestEn;
                            }
                        }
                        break;
                    }
                case 3:
                    {
                        // VRED holds the zero-based selection, so one is added to match Data. A
                        // value with no matching entry keeps the current selection.
                        ChannelColorSetting = ChannelColorList.FirstOrDefault(s => Convert.ToByte(s.Data) == (byte)UIntOperation.GetBitsValue(register.V, 15, 0) + 1) ?? ChannelColorSetting;
                        break;
                    }
                case 5:
                    {
                        RScanMode = UIntOperation.GetBitsValue(register.R, 6, 6) ==1? true : false;
                        break;
                    }
                case 7:
                    {
                        SavingEnery = RegToUIValue(UIntOperation.GetBitsValue(register.G, 8, 6));
                        ColorAPWMStart = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                        break;
                    }
                case 8:
                    {
                        ColorBPWMStart = (byte)UIntOperation.GetBitsValue(register.R, 9, 5);
                        ColorCPWMStart = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                        break;
                    }
                case 10:
                    {
                        // The 2-bit value is always 0-3, and each of those values has a list
                        // entry.
                        ConstantCurrentInflectionPoint = ConstantCurrentInflectionPointList.FirstOrDefault(s => Convert.ToByte(s.Data) == (byte)UIntOperation.GetBitsValue(register.R, 9, 8));
                        CurrentRange = RegToUIValue(UIntOperation.GetBitsValue(register.R, 7, 6));
                        CurrentGainAll = RegToUIValue(UIntOperation.GetBitsValue(register.G, 5, 0));
                        break;
                    }
                case 11:
                    {
                        RCurrentGain = (ushort)UIntOperation.GetBitsValue(register.R, 5, 0);
                        break;
                    }
                case 12:
                    {
                        GCurrentGain = (ushort)UIntOperation.GetBitsValue(register.R, 5, 0);
                        break;
                    }
                case 13:
                    {
                        BCurrentGain = (ushort)UIntOperation.GetBitsValue(register.R, 5, 0);
                        break;
                    }
                case 14:
                    {
                        // Bits 11-10 give 0-3, and each of those values has an entry in
                        // OpentestVoltageList.
                        ROpentestVoltage = OpentestVoltageList.FirstOrDefault(s => Convert.ToByte(s.Data) == (byte)UIntOperation.GetBitsValue(register.R, 11, 10));
                        RowChangeShadowEliminationLevelA = (byte)UIntOperation.GetBitsValue(register.R, 7,4);
                        CouplingShadowEliminationLevelA = (byte)UIntOperation.GetBitsValue(register.R, 3, 0);
                        break;
                    }
                case 15:
                    {
                        GOpentestVoltage = OpentestVoltageList.FirstOrDefault(s => Convert.ToByte(s.Data) == (byte)UIntOperation.GetBitsValue(register.R, 11, 10));
                        RowChangeShadowEliminationLevelB = (byte)UIntOperation.GetBitsValue(register.R, 7,4);
                        CouplingShadowEliminationLevelB = (byte)UIntOperation.GetBitsValue(register.R, 3, 0);
                        break;
                    }
                case 16:
                    {
                        BOpentestVoltage = OpentestVoltageList.FirstOrDefault(s => Convert.ToByte(s.Data) == (byte)UIntOperation.GetBitsValue(register.R, 11, 10));
                        RowChangeShadowEliminationLevelC = (byte)UIntOperation.GetBitsValue(register.R, 7,4);
                        CouplingShadowEliminationLevelC = (byte)UIntOperation.GetBitsValue(register.R, 3, 0);
                        break;
                    }
                case 17:
                    {
                        LowGrayCompsentionGradeA = (byte)UIntOperation.GetBitsValue(register.R, 9, 5);
                        CouplingStrengthA = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                        break;
                    }
                case 18:
                    {
                        LowGrayCompsentionGradeB = (byte)UIntOperation.GetBitsValue(register.R, 9, 5);
                        CouplingStrengthB = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                        break;
                    }
                case 19:
                    {
                        LowGrayCompsentionGradeC = (byte)UIntOperation.GetBitsValue(register.R, 9, 5);
                        CouplingStrengthC = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                        break;
                    }
                // Registers with no fields handled by this panel are ignored.
                default:
                    break;
            }

        }
        /// <summary>
        /// A null or empty list is ignored and does not replace the stored one. Otherwise the list
        /// is kept by reference before any register is mapped, because SetUCPropertyValue returns
        /// early while _registerList is null.
        /// </summary>
        public void SetAllRegisterToNormalMode(List<Register> registers)
        {
            if (!(registers?.Count > 0)) return;

            _registerList = registers;

            foreach (Register item in registers)
            {
                SetUCPropertyValue(item);
            }
        }
        public void UpdateDataFromRecvcard()
        {
        }
        /// <summary>
        /// UI输入数值到寄存器值转换
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        static byte UItoRegValue(uint value) => (byte)(value - 1);
        /// <summary>
        /// 寄存器值到UI输入数值转换
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        static byte RegToUIValue(uint value) => (byte)(value + 1);
        /// <summary>
        /// No resources are held, so this only records that disposal happened.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                }

                disposedValue = true;
            }
        }

        ~UC_C8485_ExtendViewModel()
        {
            // 不要更改此代码。请将清理代码放入“Dispose(bool disposing)”方法中
            Dispose(false);
        }

        public void Dispose()
        {
            // 不要更改此代码。请将清理代码放入“Dispose(bool disposing)”方法中
            Dispose(disposing: true);
            // Dispose has already run, so the finalizer would only repeat a no-op.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 清除引用
        /// </summary>
        public void ClearReferences()
        {
            // After this, SetUCPropertyValue ignores every register, and the setters that invoke
            // UCPropertyNotify directly skip their report.
            _registerList = null;
            ListTransfer = null;
            UCPropertyNotify = null;
        }
        #endregion
    }
}
