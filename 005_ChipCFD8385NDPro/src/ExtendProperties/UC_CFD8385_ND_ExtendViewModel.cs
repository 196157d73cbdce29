/*
 * Presents the driver chip's extended settings as bindable red, green and blue properties, each
 * tied to a bit field in one of six chip registers (numbers 0 to 5). Loading runs one way:
 * SetAllRegisterToNormalMode stores the register list and passes each register to
 * SetUCPropertyValue, which extracts the bit fields and assigns them through the property setters.
 * Editing runs the other way: a bit-field setter builds a notify model from the register number,
 * channel, bit range and encoded value, passes it to NotifyModels, and raises PropertyChanged.
 * Commands restore the chip defaults into RegisterList while keeping hardware-dependent fields,
 * send the failure-LED elimination flag straight to the scan board, or open the bad-point
 * configuration. The class also implements IChipCurrentGain with a 64-step gain table and
 * exchanges gain values through GainInfo.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ChipCommon;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Common.Log;
using Controls.MessageBox;
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ChipCommonData;
using Nova.DMLayer.Object.CommonDefine;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Object.XxController;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.PDLayer.Plugins.ChipsLoader;
using ScanBoardAccessor;
using Chip_CFD8385_ND_Pro.Properties;
using GalaSoft.MvvmLight.Command;
using System.Windows.Controls;
using Nova.Base.SplashToWPF;
using ProtocalLibComomon;
using SampleFrameWork.UI.Wpf.Controls;
using Nova.SampleFrameWork.Common.UIToSi;
using ThirdGenProtocolLib;
using Chip_CFD8385_ND_Pro.SupportFrequency;
using SI.ControllerMode.Device.FrameScanFactory;
using SI.ControllerMode.Device;
using SI.ControllerMode.Device.HWType;
using Nova.SampleFrameWork.UI.Wpf;
using SI.ControllerMode.Equipment;
using LangStrResource;

namespace Chip_CFD8385_ND_Pro.ExtendProperties
{
    public class UC_CFD8385_ND_ExtendViewModel : ViewModelBase, IUCPropertyNotify, IChipCurrentGain
    {
        #region JsonIgnore Property
        /// <summary>
        /// Helper that runs the bad-point configuration for the BtnSettingConfig command; it is
        /// created once with the view model and reused on every click.
        /// </summary>
        readonly GetBadPointHelper _getBadPointHelper = new GetBadPointHelper();

        #endregion

        //驱动IC电流增益步阶信息
        [JsonIgnore]
        private CurrentGainStepInfo _CurrentGainStepInfo;

        /// <summary>
        /// Cached GainInfo. SetGainInfo replaces it, and GetGainInfo creates it on first use and
        /// then overwrites its fields in place, so every caller of GetGainInfo receives this one
        /// object until SetGainInfo swaps it.
        /// </summary>
        private GainInfo _gainInfo;

        /// <summary>
        /// Register 0, bits 15..14 per channel, kept in UI form: the stored value is the raw field
        /// plus one, so raw 0..3 shows as 1..4.
        /// </summary>
        private byte _rLowAshEnhanceUniformity;
        private byte _gLowAshEnhanceUniformity;
        private byte _bLowAshEnhanceUniformity;

        /// <summary>
        /// Register 3, bits 13..9 per channel, stored raw, so the UI range is 0..31.
        /// </summary>
        private byte _rLowGrayCompsentionStrength;
        private byte _gLowGrayCompsentionStrength;
        private byte _bLowGrayCompsentionStrength;

        /// <summary>
        /// Register 3, bits 15..14 per channel, stored as the raw field plus one (1..4).
        /// </summary>
        private byte _rLowGrayCompsentionTime;
        private byte _gLowGrayCompsentionTime;
        private byte _bLowGrayCompsentionTime;

        /// <summary>
        /// Register 4, bits 15..14 per channel, stored as the raw field plus one (1..4).
        /// </summary>
        private byte _rCompsentionSetting;
        private byte _gCompsentionSetting;
        private byte _bCompsentionSetting;

        /// <summary>
        /// Register 1, bits 7..6 per channel, stored as the raw field plus one (1..4).
        /// </summary>
        private byte _rLineBlankrange;
        private byte _gLineBlankrange;
        private byte _bLineBlankrange;

        /// <summary>
        /// Register 1, bits 15..12 per channel, stored raw (0..15).
        /// </summary>
        private byte _rWrapBlankGrade;
        private byte _gWrapBlankGrade;
        private byte _bWrapBlankGrade;

        /// <summary>
        /// Register 5, single bit 8 per channel, stored as the raw bit plus one, so 0 and 1 become
        /// 1 and 2.
        /// </summary>
        private byte _rLineFeedBlankMode;
        private byte _gLineFeedBlankMode;
        private byte _bLineFeedBlankMode;

        /// <summary>
        /// Register 1, single bit 5 per channel, stored as the raw bit plus one (1 or 2).
        /// </summary>
        private byte _rLineFeedBlankEnhanceMode;
        private byte _gLineFeedBlankEnhanceMode;
        private byte _bLineFeedBlankEnhanceMode;

        /// <summary>
        /// Register 1, bits 11..8 per channel, stored raw (0..15).
        /// </summary>
        private byte _rCoupBlankGrade;
        private byte _gCoupBlankGrade;
        private byte _bCoupBlankGrade;

        /// <summary>
        /// Register 5, single bit 9 per channel, stored as the raw bit plus one (1 or 2).
        /// </summary>
        private byte _rCouplingBlankMode;
        private byte _gCouplingBlankMode;
        private byte _bCouplingBlankMode;

        /// <summary>
        /// Register 3, single bit 8 per channel, stored as the raw bit plus one (1 or 2).
        /// </summary>
        private byte _rCouplingOptimizationTime;
        private byte _gCouplingOptimizationTime;
        private byte _bCouplingOptimizationTime;

        /// <summary>
        /// Register 2, bits 4..0 per channel, stored raw (0..31).
        /// </summary>
        private byte _rCouplingOptimizationStrength;
        private byte _gCouplingOptimizationStrength;
        private byte _bCouplingOptimizationStrength;

        /// <summary>
        /// Register 2, single bit 5 per channel. These are uint rather than byte but use the same
        /// encoding: the raw bit plus one.
        /// </summary>
        private uint _rCouplingOptimizationMode;
        private uint _gCouplingOptimizationMode;
        private uint _bCouplingOptimizationMode;

        /// <summary>
        /// Register 3, bits 1..0 per channel, stored as the raw field plus one (1..4).
        /// </summary>
        private byte _rCouplingOptimizationEn;
        private byte _gCouplingOptimizationEn;
        private byte _bCouplingOptimizationEn;

        /// <summary>
        /// Choice lists for register 2 bits 13..12. The constructor points all three at one shared
        /// collection.
        /// </summary>
        private ObservableCollection<ComboBoxDataSet> _rConstantCurrentInflectionPointList;
        private ObservableCollection<ComboBoxDataSet> _gConstantCurrentInflectionPointList;
        private ObservableCollection<ComboBoxDataSet> _bConstantCurrentInflectionPointList;

        /// <summary>
        /// Selected inflection-point entries. Each entry's Data is the raw 2-bit value written to
        /// register 2 bits 13..12.
        /// </summary>
        private ComboBoxDataSet _rConstantCurrentInflectionPoint;
        private ComboBoxDataSet _gConstantCurrentInflectionPoint;
        private ComboBoxDataSet _bConstantCurrentInflectionPoint;

        /// <summary>
        /// Register 2, bits 15..14 per channel, stored as the raw field plus one (1..4).
        /// </summary>
        private byte _rCurrentRange;
        private byte _gCurrentRange;
        private byte _bCurrentRange;

        /// <summary>
        /// Register 3, bit 7 per channel, with inverted sense: true here means the bit is 0.
        /// </summary>
        private bool _rDynamicEnergySavingEn;
        private bool _gDynamicEnergySavingEn;
        private bool _bDynamicEnergySavingEn;

        /// <summary>
        /// Register 3, bit 2 per channel, with direct sense: true means the bit is 1.
        /// </summary>
        private bool _rScanMode;
        private bool _gScanMode;
        private bool _bScanMode;

        /// <summary>
        /// One voltage choice list serves all three channels despite the R prefix. Each selected
        /// entry's Data is the raw value for register 2 bits 9..8.
        /// </summary>
        private ObservableCollection<ComboBoxDataSet> _rOpentestVoltageList;
        private ComboBoxDataSet _rOpentestVoltage;
        private ComboBoxDataSet _gOpentestVoltage;
        private ComboBoxDataSet _bOpentestVoltage;

        /// <summary>
        /// Register 1, bit 4. It is written with RGBType.RB and read back from the red value only.
        /// </summary>
        private bool _failureLEDEliminationEn;

        /// <summary>
        /// Register 0, bit 0 of the V value. This is the only flag sent straight through
        /// UCPropertyNotify rather than through NotifyModels.
        /// </summary>
        private bool synAdjustEnable = false;

        /// <summary>
        /// Register 0, bits 5..0 per channel, stored raw (0..63). This value is also the step index
        /// into the 64-entry gain table.
        /// </summary>
        private ushort _rCurrentGain;
        private ushort _gCurrentGain;
        private ushort _bCurrentGain;

        #region structural and destructor

        /// <summary>
        /// Builds the gain table and the fixed choice lists. The table is assigned through its
        /// property so that PropertyChanged fires; a new instance has no table yet, so the null
        /// check passes on every construction.
        /// </summary>
        public UC_CFD8385_ND_ExtendViewModel()
        {
            #region init data
            //驱动IC电流增益步阶信息初始化
            if (CurrentGainStepInfo == null)
            {
                CurrentGainStepInfo = CreateDefineCurrentGainStepInfo();
            }


            //设定下拉列表数据
            var constantCurrentInflectionPointList = new ObservableCollection<ComboBoxDataSet>
                                                         {
                                                             new ComboBoxDataSet("0.5V", 0),
                                                             new ComboBoxDataSet("0.4V", 1),
                                                             new ComboBoxDataSet("0.3V", 2),
                                                             new ComboBoxDataSet("0.2V", 3)
                                                         };
            // All three channel lists reference the same collection object. A change to it appears
            // in every channel's drop-down, and the lookups in SetUCPropertyValue return the same
            // entry whichever of the three lists is searched.
            RConstantCurrentInflectionPointList = constantCurrentInflectionPointList;
            GConstantCurrentInflectionPointList = constantCurrentInflectionPointList;
            BConstantCurrentInflectionPointList = constantCurrentInflectionPointList;

            var vrList = new ObservableCollection<ComboBoxDataSet>
                                                         {
                                                             new ComboBoxDataSet("0.2V", 0),
                                                             new ComboBoxDataSet("0.6V", 1),
                                                             new ComboBoxDataSet("1.0V", 2),
                                                             new ComboBoxDataSet("1.6V", 3)
                                                         };
            // The entries carry Data 0..3, one for each value of the 2-bit field in register 2
            // bits 9..8, so every raw value has a matching entry.
            OpentestVoltageList = vrList;

            #endregion
        }
        /// <summary>
        /// Finalizer that drops the same three references as ClearReferences.
        /// </summary>
        ~UC_CFD8385_ND_ExtendViewModel()
        {
            RegisterList = null;
            UCPropertyNotify = null;
            ListTransfer = null;
        }

        #endregion

        #region command

        /// <summary>
        /// Each command is created on first access and cached in its field, so bindings always get
        /// the same RelayCommand instance.
        /// </summary>
        private RelayCommand _btnSettingConfig;
        public RelayCommand BtnSettingConfig
        {
            get
            {
                return _btnSettingConfig
                    ?? (_btnSettingConfig = new RelayCommand(
                    () =>
                    {
                        // Passes the bad-point data from ChipHelper to the helper, with null as
                        // the second argument.
                        _getBadPointHelper.OnButtonSetConfig(ChipHelper.GetBadPoint(), null);
                    }));
            }
        }

        private RelayCommand _clickFailureLEDEliminationEn;

        public RelayCommand ClickFailureLEDEliminationEn
        {
            get
            {
                return _clickFailureLEDEliminationEn
                    ?? (_clickFailureLEDEliminationEn = new RelayCommand(
                    () =>
                    {
                        // Sends the failure-LED elimination state to the scan board at once,
                        // outside the register-list path; see OnUnSetConfig.
                        OnUnSetConfig();
                    }));
            }
        }

        private RelayCommand _btnSettingDefault;
        public RelayCommand BtnSettingDefault
        {
            get
            {
                return _btnSettingDefault
                    ?? (_btnSettingDefault = new RelayCommand(
                    () =>
                    {
                        // Restores defaults into the current RegisterList in place. A null or
                        // empty list only logs a warning.
                        SetRegisterDefaultValue(RegisterList);
                    }));
            }
        }
        #endregion

        #region public property

        //寄存器列表
        public List<Register> RegisterList { get; set; }

        /// <summary>
        /// 更新属性值
        /// </summary>
        public Action<List<UCPropertyNotifyModel>> UCPropertyNotify { get; set; }

        /// <summary>
        /// Peer register views whose DataContext must be this view model type. SetUCPropertyValue
        /// copies the failure-LED flag and the open-test voltages into each of them, and a
        /// DataContext of another type makes the cast there throw InvalidCastException.
        /// </summary>
        public List<RegisterModel> ListTransfer { get; set; }

        //驱动IC电流增益步阶信息
        public CurrentGainStepInfo CurrentGainStepInfo
        {
            get
            {
                return _CurrentGainStepInfo;
            }
            set
            {
                _CurrentGainStepInfo = value;
                RaisePropertyChanged("CurrentGainStepInfo");
            }
        }
        #endregion

        #region UI property

        /// <summary>
        /// UI value for register 0 bits 15..14 on the red channel. The setter ignores an unchanged
        /// value; otherwise it stores the value, sends UItoRegValue(value) for the bit range and
        /// raises PropertyChanged. Example: UI 3 is sent as raw 2.
        /// </summary>
        public byte RLowAshEnhanceUniformity
        {
            get { return _rLowAshEnhanceUniformity; }
            set
            {
                if (value == _rLowAshEnhanceUniformity)
                    return;
                _rLowAshEnhanceUniformity = value;
                // The arguments are register number, channel, high bit, low bit and encoded value,
                // in the same order SetUCPropertyValue uses when reading the field, so writing and
                // reading address the same bits.
                this.NotifyModels(Utils.NotifyModel(0, RGBType.R, 15, 14, UItoRegValue(value)));
                RaisePropertyChanged("RLowAshEnhanceUniformity");

            }
        }

        /// <summary>
        /// Same encoding as the red property, applied to the green value of register 0.
        /// </summary>
        public byte GLowAshEnhanceUniformity
        {
            get { return _gLowAshEnhanceUniformity; }
            set
            {
                if (value == _gLowAshEnhanceUniformity)
                    return;
                _gLowAshEnhanceUniformity = value;
                this.NotifyModels(Utils.NotifyModel(0, RGBType.G, 15, 14, UItoRegValue(value)));
                RaisePropertyChanged("GLowAshEnhanceUniformity");

            }
        }

        public byte BLowAshEnhanceUniformity
        {
            get { return _bLowAshEnhanceUniformity; }
            set
            {
                if (value == _bLowAshEnhanceUniformity)
                    return;
                _bLowAshEnhanceUniformity = value;
                this.NotifyModels(Utils.NotifyModel(0, RGBType.B, 15, 14, UItoRegValue(value)));
                RaisePropertyChanged("BLowAshEnhanceUniformity");

            }
        }

        /// <summary>
        /// Register 3 bits 13..9 for red. The value is sent raw without the one-based offset,
        /// because the field is a plain 0..31 level.
        /// </summary>
        public byte RLowGrayCompsentionStrength
        {
            get { return _rLowGrayCompsentionStrength; }
            set
            {
                if (value == _rLowGrayCompsentionStrength)
                    return;
                _rLowGrayCompsentionStrength = value;
                this.NotifyModels(Utils.NotifyModel(3, RGBType.R, 13, 9, value));
                RaisePropertyChanged("RLowGrayCompsentionStrength");

            }
        }

        public byte GLowGrayCompsentionStrength
        {
            get { return _gLowGrayCompsentionStrength; }
            set
            {
                if (value == _gLowGrayCompsentionStrength)
                    return;
                _gLowGrayCompsentionStrength = value;
                this.NotifyModels(Utils.NotifyModel(3, RGBType.G, 13, 9, value));
                RaisePropertyChanged("GLowGrayCompsentionStrength");

            }
        }

        public byte BLowGrayCompsentionStrength
        {
            get { return _bLowGrayCompsentionStrength; }
            set
            {
                if (value == _bLowGrayCompsentionStrength)
                    return;
                _bLowGrayCompsentionStrength = value;
                this.NotifyModels(Utils.NotifyModel(3, RGBType.B, 13, 9, value));
                RaisePropertyChanged("BLowGrayCompsentionStrength");

            }
        }

        /// <summary>
        /// Shares register 3 with the compensation strength but sits in bits 15..14 above it, so
        /// the two fields do not overlap. Offset by one: UI 1..4 is raw 0..3.
        /// </summary>
        public byte RLowGrayCompsentionTime
        {
            get { return _rLowGrayCompsentionTime; }
            set
            {
                if (value == _rLowGrayCompsentionTime)
                    return;
                _rLowGrayCompsentionTime = value;
                this.NotifyModels(Utils.NotifyModel(3, RGBType.R, 15, 14, UItoRegValue(value)));
                RaisePropertyChanged("RLowGrayCompsentionTime");
            }
        }

        public byte GLowGrayCompsentionTime
        {
            get { return _gLowGrayCompsentionTime; }
            set
            {
                if (value == _gLowGrayCompsentionTime)
                    return;
                _gLowGrayCompsentionTime = value;
                this.NotifyModels(Utils.NotifyModel(3, RGBType.G, 15, 14, UItoRegValue(value)));
                RaisePropertyChanged("GLowGrayCompsentionTime");
            }
        }

        public byte BLowGrayCompsentionTime
        {
            get { return _bLowGrayCompsentionTime; }
            set
            {
                if (value == _bLowGrayCompsentionTime)
                    return;
                _bLowGrayCompsentionTime = value;
                this.NotifyModels(Utils.NotifyModel(3, RGBType.B, 15, 14, UItoRegValue(value)));
                RaisePropertyChanged("BLowGrayCompsentionTime");
            }
        }

        /// <summary>
        /// The only field of register 4 this view model displays. SetRegisterDefaultValue keeps
        /// register 4 bits 7..0 separately.
        /// </summary>
        public byte RCompsentionSetting
        {
            get { return _rCompsentionSetting; }
            set
            {
                if (value == _rCompsentionSetting)
                    return;
                _rCompsentionSetting = value;
                this.NotifyModels(Utils.NotifyModel(4, RGBType.R, 15, 14, UItoRegValue(value)));
                RaisePropertyChanged("RCompsentionSetting");
            }
        }

        public byte GCompsentionSetting
        {
            get { return _gCompsentionSetting; }
            set
            {
                if (value == _gCompsentionSetting)
                    return;
                _gCompsentionSetting = value;
                this.NotifyModels(Utils.NotifyModel(4, RGBType.G, 15, 14, UItoRegValue(value)));
                RaisePropertyChanged("GCompsentionSetting");
            }
        }

        public byte BCompsentionSetting
        {
            get { return _bCompsentionSetting; }
            set
            {
                if (value == _bCompsentionSetting)
                    return;
                _bCompsentionSetting = value;
                this.NotifyModels(Utils.NotifyModel(4, RGBType.B, 15, 14, UItoRegValue(value)));
                RaisePropertyChanged("BCompsentionSetting");
            }
        }

        /// <summary>
        /// Register 1 bits 7..6. Reading gives raw 0..3, shown as 1..4, and writing subtracts one
        /// again, so UI 1 round-trips to raw 0.
        /// </summary>
        public byte RLineBlankrange
        {
            get { return _rLineBlankrange; }
            set
            {
                if (_rLineBlankrange == value)
                    return;
                _rLineBlankrange = value;
                this.NotifyModels(Utils.NotifyModel(1, RGBType.R, 7, 6, UItoRegValue(value))); ;
                RaisePropertyChanged("RLineBlankrange");
            }
        }

        public byte GLineBlankrange
        {
            get { return _gLineBlankrange; }
            set
            {
                if (_gLineBlankrange == value)
                    return;
                _gLineBlankrange = value;
                this.NotifyModels(Utils.NotifyModel(1, RGBType.G, 7, 6, UItoRegValue(value))); ;
                RaisePropertyChanged("GLineBlankrange");
            }
        }

        public byte BLineBlankrange
        {
            get { return _bLineBlankrange; }
            set
            {
                if (_bLineBlankrange == value)
                    return;
                _bLineBlankrange = value;
                this.NotifyModels(Utils.NotifyModel(1, RGBType.B, 7, 6, UItoRegValue(value))); ;
                RaisePropertyChanged("BLineBlankrange");
            }
        }

        /// <summary>
        /// Register 1 bits 15..12, sent raw (0..15). Bits 1..0 of register 1 are not shown here;
        /// SetRegisterDefaultValue preserves them when restoring defaults.
        /// </summary>
        public byte RWrapBlankGrade
        {
            get { return _rWrapBlankGrade; }
            set
            {
                if (value == _rWrapBlankGrade)
                    return;
                _rWrapBlankGrade = value;
                this.NotifyModels(Utils.NotifyModel(1, RGBType.R, 15, 12, value));
                RaisePropertyChanged("RWrapBlankGrade");
            }
        }

        public byte GWrapBlankGrade
        {
            get { return _gWrapBlankGrade; }
            set
            {
                if (value == _gWrapBlankGrade)
                    return;
                _gWrapBlankGrade = value;
                this.NotifyModels(Utils.NotifyModel(1, RGBType.G, 15, 12, value));
                RaisePropertyChanged("GWrapBlankGrade");
            }
        }

        public byte BWrapBlankGrade
        {
            get { return _bWrapBlankGrade; }
            set
            {
                if (value == _bWrapBlankGrade)
                    return;
                _bWrapBlankGrade = value;
                this.NotifyModels(Utils.NotifyModel(1, RGBType.B, 15, 12, value));
                RaisePropertyChanged("BWrapBlankGrade");
            }
        }

        /// <summary>
        /// Single bit 8 of register 5; UI 1 and 2 map to raw 0 and 1.
        /// </summary>
        public byte RLineFeedBlankMode
        {
            get { return _rLineFeedBlankMode; }
            set
            {
                if (value == _rLineFeedBlankMode)
                    return;
                _rLineFeedBlankMode = value;
                this.NotifyModels(Utils.NotifyModel(5, RGBType.R, 8, 8, UItoRegValue(value)));
                RaisePropertyChanged("RLineFeedBlankMode");
            }
        }

        public byte GLineFeedBlankMode
        {
            get { return _gLineFeedBlankMode; }
            set
            {
                if (value == _gLineFeedBlankMode)
                    return;
                _gLineFeedBlankMode = value;
                this.NotifyModels(Utils.NotifyModel(5, RGBType.G, 8, 8, UItoRegValue(value)));
                RaisePropertyChanged("GLineFeedBlankMode");
            }
        }

        public byte BLineFeedBlankMode
        {
            get { return _bLineFeedBlankMode; }
            set
            {
                if (value == _bLineFeedBlankMode)
                    return;
                _bLineFeedBlankMode = value;
                this.NotifyModels(Utils.NotifyModel(5, RGBType.B, 8, 8, UItoRegValue(value)));
                RaisePropertyChanged("BLineFeedBlankMode");
            }
        }


        /// <summary>
        /// Register 1 bit 5, just below the line blank range in bits 7..6; UI 1 or 2 becomes raw 0
        /// or 1.
        /// </summary>
        public byte RLineFeedBlankEnhanceMode
        {
            get { return _rLineFeedBlankEnhanceMode; }
            set
            {
                if (value == _rLineFeedBlankEnhanceMode)
                    return;
                _rLineFeedBlankEnhanceMode = value;
                this.NotifyModels(Utils.NotifyModel(1, RGBType.R, 5, 5, UItoRegValue(value)));
                RaisePropertyChanged("RLineFeedBlankEnhanceMode");
            }
        }

        public byte GLineFeedBlankEnhanceMode
        {
            get { return _gLineFeedBlankEnhanceMode; }
            set
            {
                if (value == _gLineFeedBlankEnhanceMode)
                    return;
                _gLineFeedBlankEnhanceMode = value;
                this.NotifyModels(Utils.NotifyModel(1, RGBType.G, 5, 5, UItoRegValue(value)));
                RaisePropertyChanged("GLineFeedBlankEnhanceMode");
            }
        }

        public byte BLineFeedBlankEnhanceMode
        {
            get { return _bLineFeedBlankEnhanceMode; }
            set
            {
                if (value == _bLineFeedBlankEnhanceMode)
                    return;
                _bLineFeedBlankEnhanceMode = value;
                this.NotifyModels(Utils.NotifyModel(1, RGBType.B, 5, 5, UItoRegValue(value)));
                RaisePropertyChanged("BLineFeedBlankEnhanceMode");
            }
        }


        /// <summary>
        /// Register 1 bits 11..8, sent raw, directly below the wrap blank grade in bits 15..12.
        /// </summary>
        public byte RCoupBlankGrade
        {
            get { return _rCoupBlankGrade; }
            set
            {
                if (value == _rCoupBlankGrade)
                    return;
                _rCoupBlankGrade = value;
                this.NotifyModels(Utils.NotifyModel(1, RGBType.R, 11, 8, value));
                RaisePropertyChanged("RCoupBlankGrade");
            }
        }

        public byte GCoupBlankGrade
        {
            get { return _gCoupBlankGrade; }
            set
            {
                if (value == _gCoupBlankGrade)
                    return;
                _gCoupBlankGrade = value;
                this.NotifyModels(Utils.NotifyModel(1, RGBType.G, 11, 8, value));
                RaisePropertyChanged("GCoupBlankGrade");
            }
        }

        public byte BCoupBlankGrade
        {
            get { return _bCoupBlankGrade; }
            set
            {
                if (value == _bCoupBlankGrade)
                    return;
                _bCoupBlankGrade = value;
                this.NotifyModels(Utils.NotifyModel(1, RGBType.B, 11, 8, value));
                RaisePropertyChanged("BCoupBlankGrade");
            }
        }



        /// <summary>
        /// Register 5 bit 9, next to the line-feed blank mode in bit 8; UI 1 or 2 becomes raw 0 or
        /// 1.
        /// </summary>
        public byte RCouplingBlankMode
        {
            get { return _rCouplingBlankMode; }
            set
            {
                if (value == _rCouplingBlankMode)
                    return;
                _rCouplingBlankMode = value;
                this.NotifyModels(Utils.NotifyModel(5, RGBType.R, 9, 9, UItoRegValue(value)));
                RaisePropertyChanged("RCouplingBlankMode");
            }
        }

        public byte GCouplingBlankMode
        {
            get { return _gCouplingBlankMode; }
            set
            {
                if (value == _gCouplingBlankMode)
                    return;
                _gCouplingBlankMode = value;
                this.NotifyModels(Utils.NotifyModel(5, RGBType.G, 9, 9, UItoRegValue(value)));
                RaisePropertyChanged("GCouplingBlankMode");
            }
        }

        public byte BCouplingBlankMode
        {
            get { return _bCouplingBlankMode; }
            set
            {
                if (value == _bCouplingBlankMode)
                    return;
                _bCouplingBlankMode = value;
                this.NotifyModels(Utils.NotifyModel(5, RGBType.B, 9, 9, UItoRegValue(value)));
                RaisePropertyChanged("BCouplingBlankMode");
            }
        }


        /// <summary>
        /// Register 3 bit 8, just below the compensation strength in bits 13..9; offset by one like
        /// the other single-bit modes.
        /// </summary>
        public byte RCouplingOptimizationTime
        {
            get { return _rCouplingOptimizationTime; }
            set
            {
                if (value == _rCouplingOptimizationTime)
                    return;
                _rCouplingOptimizationTime = value;
                this.NotifyModels(Utils.NotifyModel(3, RGBType.R, 8, 8, UItoRegValue(value)));
                RaisePropertyChanged("RCouplingOptimizationTime");
            }
        }

        public byte GCouplingOptimizationTime
        {
            get { return _gCouplingOptimizationTime; }
            set
            {
                if (value == _gCouplingOptimizationTime)
                    return;
                _gCouplingOptimizationTime = value;
                this.NotifyModels(Utils.NotifyModel(3, RGBType.G, 8, 8, UItoRegValue(value)));
                RaisePropertyChanged("GCouplingOptimizationTime");
            }
        }

        public byte BCouplingOptimizationTime
        {
            get { return _bCouplingOptimizationTime; }
            set
            {
                if (value == _bCouplingOptimizationTime)
                    return;
                _bCouplingOptimizationTime = value;
                this.NotifyModels(Utils.NotifyModel(3, RGBType.B, 8, 8, UItoRegValue(value)));
                RaisePropertyChanged("BCouplingOptimizationTime");
            }
        }


        /// <summary>
        /// Register 2 bits 4..0, sent raw (0..31), with no offset.
        /// </summary>
        public byte RCouplingOptimizationStrength
        {
            get { return _rCouplingOptimizationStrength; }
            set
            {
                if (value == _rCouplingOptimizationStrength)
                    return;
                _rCouplingOptimizationStrength = value;
                this.NotifyModels(Utils.NotifyModel(2, RGBType.R, 4, 0, value));
                RaisePropertyChanged("RCouplingOptimizationStrength");
            }
        }

        public byte GCouplingOptimizationStrength
        {
            get { return _gCouplingOptimizationStrength; }
            set
            {
                if (value == _gCouplingOptimizationStrength)
                    return;
                _gCouplingOptimizationStrength = value;
                this.NotifyModels(Utils.NotifyModel(2, RGBType.G, 4, 0, value));
                RaisePropertyChanged("GCouplingOptimizationStrength");
            }
        }

        public byte BCouplingOptimizationStrength
        {
            get { return _bCouplingOptimizationStrength; }
            set
            {
                if (value == _bCouplingOptimizationStrength)
                    return;
                _bCouplingOptimizationStrength = value;
                this.NotifyModels(Utils.NotifyModel(2, RGBType.B, 4, 0, value));
                RaisePropertyChanged("BCouplingOptimizationStrength");
            }
        }


        /// <summary>
        /// A uint property over register 2 bit 5. The UItoRegValue offset applies as it does for
        /// the byte fields, so UI 2 becomes raw 1.
        /// </summary>
        public uint RCouplingOptimizationMode
        {
            get { return _rCouplingOptimizationMode; }
            set
            {
                if (_rCouplingOptimizationMode == value)
                    return;
                _rCouplingOptimizationMode = value;
                this.NotifyModels(Utils.NotifyModel(2, RGBType.R, 5, 5, UItoRegValue(value)));
                RaisePropertyChanged("RCouplingOptimizationMode");
            }
        }

        public uint GCouplingOptimizationMode
        {
            get { return _gCouplingOptimizationMode; }
            set
            {
                if (_gCouplingOptimizationMode == value)
                    return;
                _gCouplingOptimizationMode = value;
                this.NotifyModels(Utils.NotifyModel(2, RGBType.G, 5, 5, UItoRegValue(value)));
                RaisePropertyChanged("GCouplingOptimizationMode");
            }
        }

        public uint BCouplingOptimizationMode
        {
            get { return _bCouplingOptimizationMode; }
            set
            {
                if (_bCouplingOptimizationMode == value)
                    return;
                _bCouplingOptimizationMode = value;
                this.NotifyModels(Utils.NotifyModel(2, RGBType.B, 5, 5, UItoRegValue(value)));
                RaisePropertyChanged("BCouplingOptimizationMode");
            }
        }


        /// <summary>
        /// Register 3 bits 1..0, offset by one. Unlike the other bit-field setters, this one has no
        /// equality check, so every assignment sends a notify model and raises PropertyChanged,
        /// including one from SetUCPropertyValue that does not change the value.
        /// </summary>
        public byte RCouplingOptimizationEn
        {
            get { return _rCouplingOptimizationEn; }
            set
            {
                _rCouplingOptimizationEn = value;
                this.NotifyModels(Utils.NotifyModel(3, RGBType.R, 1, 0, UItoRegValue(value)));
                RaisePropertyChanged("RCouplingOptimizationEn");
            }
        }

        public byte GCouplingOptimizationEn
        {
            get { return _gCouplingOptimizationEn; }
            set
            {
                _gCouplingOptimizationEn = value;
                this.NotifyModels(Utils.NotifyModel(3, RGBType.G, 1, 0, UItoRegValue(value)));
                RaisePropertyChanged("GCouplingOptimizationEn");
            }
        }

        public byte BCouplingOptimizationEn
        {
            get { return _bCouplingOptimizationEn; }
            set
            {
                _bCouplingOptimizationEn = value;
                this.NotifyModels(Utils.NotifyModel(3, RGBType.B, 1, 0, UItoRegValue(value)));
                RaisePropertyChanged("BCouplingOptimizationEn");
            }
        }

        /// <summary>
        /// List setters have no equality check and send nothing to the registers; they only refresh
        /// the bound drop-down.
        /// </summary>
        public ObservableCollection<ComboBoxDataSet> RConstantCurrentInflectionPointList
        {
            get { return _rConstantCurrentInflectionPointList; }
            set
            {
                _rConstantCurrentInflectionPointList = value;
                RaisePropertyChanged("RConstantCurrentInflectionPointList");
            }
        }

        public ObservableCollection<ComboBoxDataSet> GConstantCurrentInflectionPointList
        {
            get { return _gConstantCurrentInflectionPointList; }
            set
            {
                _gConstantCurrentInflectionPointList = value;
                RaisePropertyChanged("GConstantCurrentInflectionPointList");
            }
        }

        public ObservableCollection<ComboBoxDataSet> BConstantCurrentInflectionPointList
        {
            get { return _bConstantCurrentInflectionPointList; }
            set
            {
                _bConstantCurrentInflectionPointList = value;
                RaisePropertyChanged("BConstantCurrentInflectionPointList");
            }
        }

        /// <summary>
        /// Red selection for register 2 bits 13..12. The entry's Data is converted to a byte and
        /// sent without the UI offset; for example, picking the entry built with Data 2 writes raw
        /// 2. The setter needs a non-null entry, because it reads value.Data.
        /// </summary>
        public ComboBoxDataSet RConstantCurrentInflectionPoint
        {
            get { return _rConstantCurrentInflectionPoint; }
            set
            {
                if (value == _rConstantCurrentInflectionPoint)
                {
                    return;
                }

                _rConstantCurrentInflectionPoint = value;
                this.NotifyModels(Utils.NotifyModel(2, RGBType.R, 13, 12, Convert.ToByte(value.Data)));
                RaisePropertyChanged("RConstantCurrentInflectionPoint");
            }
        }

        public ComboBoxDataSet GConstantCurrentInflectionPoint
        {
            get { return _gConstantCurrentInflectionPoint; }
            set
            {
                if (value == _gConstantCurrentInflectionPoint)
                {
                    return;
                }

                _gConstantCurrentInflectionPoint = value;
                this.NotifyModels(Utils.NotifyModel(2, RGBType.G, 13, 12, Convert.ToByte(value.Data)));
                RaisePropertyChanged("GConstantCurrentInflectionPoint");
            }
        }

        public ComboBoxDataSet BConstantCurrentInflectionPoint
        {
            get { return _bConstantCurrentInflectionPoint; }
            set
            {
                if (value == _bConstantCurrentInflectionPoint)
                {
                    return;
                }

                _bConstantCurrentInflectionPoint = value;
                this.NotifyModels(Utils.NotifyModel(2, RGBType.B, 13, 12, Convert.ToByte(value.Data)));
                RaisePropertyChanged("BConstantCurrentInflectionPoint");
            }
        }


        /// <summary>
        /// Register 2 bits 15..14, offset by one: raw 0..3 shows as 1..4.
        /// </summary>
        public byte RCurrentRange
        {
            get { return _rCurrentRange; }
            set
            {
                if (_rCurrentRange == value)
                    return;
                _rCurrentRange = value;
                this.NotifyModels(Utils.NotifyModel(2, RGBType.R, 15, 14, UItoRegValue(value)));
                RaisePropertyChanged("RCurrentRange");
            }
        }

        public byte GCurrentRange
        {
            get { return _gCurrentRange; }
            set
            {
                if (_gCurrentRange == value)
                    return;
                _gCurrentRange = value;
                this.NotifyModels(Utils.NotifyModel(2, RGBType.G, 15, 14, UItoRegValue(value)));
                RaisePropertyChanged("GCurrentRange");
            }
        }

        public byte BCurrentRange
        {
            get { return _bCurrentRange; }
            set
            {
                if (_bCurrentRange == value)
                    return;
                _bCurrentRange = value;
                this.NotifyModels(Utils.NotifyModel(2, RGBType.B, 15, 14, UItoRegValue(value)));
                RaisePropertyChanged("BCurrentRange");
            }
        }

        /// <summary>
        /// Inverted bit: true writes 0 to register 3 bit 7 and false writes 1. SetUCPropertyValue
        /// reads it back with == 0, so the round trip keeps the same sense.
        /// </summary>
        public bool RDynamicEnergySavingEn
        {
            get { return _rDynamicEnergySavingEn; }
            set
            {
                if (value == _rDynamicEnergySavingEn)
                    return;
                _rDynamicEnergySavingEn = value;
                this.NotifyModels(Utils.NotifyModel(3, RGBType.R, 7, 7, (byte)(value ? 0 : 1)));
                RaisePropertyChanged("RDynamicEnergySavingEn");
            }
        }

        public bool GDynamicEnergySavingEn
        {
            get { return _gDynamicEnergySavingEn; }
            set
            {
                if (value == _gDynamicEnergySavingEn)
                    return;
                _gDynamicEnergySavingEn = value;
                this.NotifyModels(Utils.NotifyModel(3, RGBType.G, 7, 7, (byte)(value ? 0 : 1)));
                RaisePropertyChanged("GDynamicEnergySavingEn");
            }
        }

        public bool BDynamicEnergySavingEn
        {
            get { return _bDynamicEnergySavingEn; }
            set
            {
                if (value == _bDynamicEnergySavingEn)
                    return;
                _bDynamicEnergySavingEn = value;
                this.NotifyModels(Utils.NotifyModel(3, RGBType.B, 7, 7, (byte)(value ? 0 : 1)));
                RaisePropertyChanged("BDynamicEnergySavingEn");
            }
        }


        /// <summary>
        /// Register 3 bit 2 with direct sense: true writes 1, and reading treats only a raw 1 as
        /// true.
        /// </summary>
        public bool RScanMode
        {
            get { return _rScanMode; }
            set
            {
                if (value == _rScanMode)
                    return;
                _rScanMode = value;
                this.NotifyModels(Utils.NotifyModel(3, RGBType.R, 2, 2, (byte)(value ? 1 : 0)));
                RaisePropertyChanged("RScanMode");
            }
        }

        public bool GScanMode
        {
            get { return _gScanMode; }
            set
            {
                if (value == _gScanMode)
                    return;
                _gScanMode = value;
                this.NotifyModels(Utils.NotifyModel(3, RGBType.G, 2, 2, (byte)(value ? 1 : 0)));
                RaisePropertyChanged("GScanMode");
            }
        }

        public bool BScanMode
        {
            get { return _bScanMode; }
            set
            {
                if (value == _bScanMode)
                    return;
                _bScanMode = value;
                this.NotifyModels(Utils.NotifyModel(3, RGBType.B, 2, 2, (byte)(value ? 1 : 0)));
                RaisePropertyChanged("BScanMode");
            }
        }

        /// <summary>
        /// Shared by the R, G and B voltage selections; there is no per-channel list.
        /// </summary>
        public ObservableCollection<ComboBoxDataSet> OpentestVoltageList
        {
            get { return _rOpentestVoltageList; }
            set
            {
                _rOpentestVoltageList = value;
                RaisePropertyChanged("OpentestVoltageList");
            }
        }

        /// <summary>
        /// Red selection for register 2 bits 9..8, sent as the entry's Data without an offset; for
        /// example, the entry built with Data 3 writes raw 3. It needs a non-null entry, because
        /// the setter reads value.Data.
        /// </summary>
        public ComboBoxDataSet ROpentestVoltage
        {
            get { return _rOpentestVoltage; }
            set
            {
                if (value == _rOpentestVoltage)
                {
                    return;
                }

                _rOpentestVoltage = value;
                this.NotifyModels(Utils.NotifyModel(2, RGBType.R, 9, 8, Convert.ToByte(value.Data)));
                RaisePropertyChanged("ROpentestVoltage");
            }
        }

        public ComboBoxDataSet GOpentestVoltage
        {
            get { return _gOpentestVoltage; }
            set
            {
                if (value == _gOpentestVoltage)
                {
                    return;
                }

                _gOpentestVoltage = value;
                this.NotifyModels(Utils.NotifyModel(2, RGBType.G, 9, 8, Convert.ToByte(value.Data)));
                RaisePropertyChanged("GOpentestVoltage");
            }
        }

        public ComboBoxDataSet BOpentestVoltage
        {
            get { return _bOpentestVoltage; }
            set
            {
                if (value == _bOpentestVoltage)
                {
                    return;
                }

                _bOpentestVoltage = value;
                this.NotifyModels(Utils.NotifyModel(2, RGBType.B, 9, 8, Convert.ToByte(value.Data)));
                RaisePropertyChanged("BOpentestVoltage");
            }
        }

        /// <summary>
        /// One flag for all channels, sent with RGBType.RB on register 1 bit 4. The
        /// ClickFailureLEDEliminationEn command pushes the current flag to the scan board through
        /// OnUnSetConfig.
        /// </summary>
        public bool FailureLEDEliminationEn
        {
            get { return _failureLEDEliminationEn; }
            set
            {
                if (_failureLEDEliminationEn == value)
                    return;
                _failureLEDEliminationEn = value;
                this.NotifyModels(Utils.NotifyModel(1, RGBType.RB, 4, 4, (byte)(value ? 1 : 0)));
                RaisePropertyChanged("FailureLEDEliminationEn");
            }
        }

        /// <summary>
        /// Register 0 bits 5..0 for red, raw 0..63, matching the gain table's 64 step indexes. The
        /// default level 47 from GetDefaultGain maps to a gain of 64 / 80 = 0.8.
        /// </summary>
        public ushort RCurrentGain
        {
            get { return _rCurrentGain; }
            set
            {
                if (value == _rCurrentGain)
                    return;
                _rCurrentGain = value;
                this.NotifyModels(Utils.NotifyModel(0, RGBType.R, 5, 0, value));
                RaisePropertyChanged("RCurrentGain");
            }
        }
        public ushort GCurrentGain
        {
            get { return _gCurrentGain; }
            set
            {
                if (value == _gCurrentGain)
                    return;
                _gCurrentGain = value;
                this.NotifyModels(Utils.NotifyModel(0, RGBType.G, 5, 0, value));
                RaisePropertyChanged("GCurrentGain");
            }
        }
        public ushort BCurrentGain
        {
            get { return _bCurrentGain; }
            set
            {
                if (value == _bCurrentGain)
                    return;
                _bCurrentGain = value;
                this.NotifyModels(Utils.NotifyModel(0, RGBType.B, 5, 0, value));
                RaisePropertyChanged("BCurrentGain");
            }
        }

        //同步调光功能
        public bool SynAdjustEnable
        {
            get => synAdjustEnable;
            set
            {
                if (value == synAdjustEnable)
                    return;
                synAdjustEnable = value;

                // Built by hand rather than through Utils.NotifyModel: register 0, channel V, bit
                // 0 only, with value 1 or 0. Because of the null-conditional call, nothing is sent
                // when no handler is attached.
                var notifyModels = new List<UCPropertyNotifyModel> { new UCPropertyNotifyModel { Index = 0, RGBType = RGBType.V, StartBitIndex = 0, EndBitIndex = 0, Value = value ? 1 : 0 } };
                UCPropertyNotify?.Invoke(notifyModels);

                RaisePropertyChanged("SynAdjustEnable");
            }
        }

        #endregion

        #region public function

        /// <summary>
        /// 设置界面寄存器参数
        /// </summary>
        /// <param name="register"></param>
        public void SetUCPropertyValue(Register register)
        {
            // Register.Index is one-based, so indexes below 1 are ignored. Nothing is loaded while
            // RegisterList is null, so SetAllRegisterToNormalMode or another assignment of
            // RegisterList must come first.
            if (register == null || register.Index < 1 || this.RegisterList == null)
                return;

            // Converts to the zero-based register number the setters use: Index 1 is register 0
            // and Index 6 is register 5. Higher indexes match no case and change nothing.
            switch (register.Index - 1)
            {
                # region 0号寄存器
                case 0:
                    // Each assignment goes through its property setter, so a value that differs
                    // from the current one is also sent back out as a notify model; setters with
                    // an equality check skip values that are already equal.
                    this.RLowAshEnhanceUniformity = RegToUIValue(UIntOperation.GetBitsValue(register.R, 15, 14));
                    this.GLowAshEnhanceUniformity = RegToUIValue(UIntOperation.GetBitsValue(register.G, 15, 14));
                    this.BLowAshEnhanceUniformity = RegToUIValue(UIntOperation.GetBitsValue(register.B, 15, 14));

                    this.RCurrentGain = (ushort)UIntOperation.GetBitsValue(register.R, 5, 0);
                    this.GCurrentGain = (ushort)UIntOperation.GetBitsValue(register.G, 5, 0);
                    this.BCurrentGain = (ushort)UIntOperation.GetBitsValue(register.B, 5, 0);
                    // The V value carries the sync-adjust flag; any nonzero bit 0 means enabled.
                    this.SynAdjustEnable = UIntOperation.GetBitsValue(register.V, 0, 0) != 0;
                    break;

                # endregion

                #region 1号寄存器

                case 1:
                    this.RLineFeedBlankEnhanceMode = RegToUIValue(UIntOperation.GetBitsValue(register.R, 5, 5));
                    this.GLineFeedBlankEnhanceMode = RegToUIValue(UIntOperation.GetBitsValue(register.G, 5, 5));
                    this.BLineFeedBlankEnhanceMode = RegToUIValue(UIntOperation.GetBitsValue(register.B, 5, 5));

                    this.RLineBlankrange = RegToUIValue(UIntOperation.GetBitsValue(register.R, 7, 6));
                    this.GLineBlankrange = RegToUIValue(UIntOperation.GetBitsValue(register.G, 7, 6));
                    this.BLineBlankrange = RegToUIValue(UIntOperation.GetBitsValue(register.B, 7, 6));


                    this.RWrapBlankGrade = (byte)UIntOperation.GetBitsValue(register.R, 15, 12);
                    this.GWrapBlankGrade = (byte)UIntOperation.GetBitsValue(register.G, 15, 12);
                    this.BWrapBlankGrade = (byte)UIntOperation.GetBitsValue(register.B, 15, 12);


                    this.RCoupBlankGrade = (byte)UIntOperation.GetBitsValue(register.R, 11, 8);
                    this.GCoupBlankGrade = (byte)UIntOperation.GetBitsValue(register.G, 11, 8);
                    this.BCoupBlankGrade = (byte)UIntOperation.GetBitsValue(register.B, 11, 8);

                    // The flag is read from the red value only, even though the setter writes it
                    // with RGBType.RB.
                    this.FailureLEDEliminationEn = UIntOperation.GetBitsValue(register.R, 4, 4) == 1;

                    // Copies the flag to every peer view model so all register views show the same
                    // state. Each assignment runs that peer's own setter, with its own
                    // notifications.
                    if (ListTransfer != null)
                    {
                        for (int i = 0; i < this.ListTransfer.Count; i++)
                        {
                            UserControl userControl = this.ListTransfer[i].UC_Resister;
                            // The cast assumes every peer control's DataContext is this view model
                            // type.
                            UC_CFD8385_ND_ExtendViewModel vm = (UC_CFD8385_ND_ExtendViewModel)userControl.DataContext;
                            vm.FailureLEDEliminationEn = this.FailureLEDEliminationEn;
                        }
                    }

                    break;

                #endregion

                #region 2号寄存器

                case 2:
                    this.RCouplingOptimizationMode = RegToUIValue(UIntOperation.GetBitsValue(register.R, 5, 5));
                    this.GCouplingOptimizationMode = RegToUIValue(UIntOperation.GetBitsValue(register.G, 5, 5));
                    this.BCouplingOptimizationMode = RegToUIValue(UIntOperation.GetBitsValue(register.B, 5, 5));

                    this.RCouplingOptimizationStrength = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                    this.GCouplingOptimizationStrength = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                    this.BCouplingOptimizationStrength = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);

                    this.RCurrentRange = RegToUIValue(UIntOperation.GetBitsValue(register.R, 15, 14));
                    this.GCurrentRange = RegToUIValue(UIntOperation.GetBitsValue(register.G, 15, 14));
                    this.BCurrentRange = RegToUIValue(UIntOperation.GetBitsValue(register.B, 15, 14));

                    // FirstOrDefault finds the entry whose Data equals the 2-bit field. The
                    // constructor's lists hold entries for 0..3, so every raw value finds a match
                    // and the result is not null.
                    this.RConstantCurrentInflectionPoint = RConstantCurrentInflectionPointList.FirstOrDefault(s => Convert.ToByte(s.Data) == UIntOperation.GetBitsValue(register.R, 13, 12));
                    this.GConstantCurrentInflectionPoint = BConstantCurrentInflectionPointList.FirstOrDefault(s => Convert.ToByte(s.Data) == UIntOperation.GetBitsValue(register.G, 13, 12));
                    this.BConstantCurrentInflectionPoint = GConstantCurrentInflectionPointList.FirstOrDefault(s => Convert.ToByte(s.Data) == UIntOperation.GetBitsValue(register.B, 13, 12));


                    // Same lookup for the open-test voltage in bits 9..8; for example, a raw field
                    // of 1 selects the entry built with Data 1.
                    this.ROpentestVoltage = OpentestVoltageList.FirstOrDefault(s => Convert.ToByte(s.Data) == UIntOperation.GetBitsValue(register.R, 9, 8));
                    this.GOpentestVoltage = OpentestVoltageList.FirstOrDefault(s => Convert.ToByte(s.Data) == UIntOperation.GetBitsValue(register.G, 9, 8));
                    this.BOpentestVoltage = OpentestVoltageList.FirstOrDefault(s => Convert.ToByte(s.Data) == UIntOperation.GetBitsValue(register.B, 9, 8));

                    // Peers receive the same entry objects, so their selections reference this
                    // view model's entries.
                    if (ListTransfer != null)
                    {
                        for (int i = 0; i < this.ListTransfer.Count; i++)
                        {
                            var userControl = this.ListTransfer[i].UC_Resister;
                            var vm = (UC_CFD8385_ND_ExtendViewModel)userControl.DataContext;
                            vm.ROpentestVoltage = this.ROpentestVoltage;
                            vm.GOpentestVoltage = this.GOpentestVoltage;
                            vm.BOpentestVoltage = this.BOpentestVoltage;
                        }
                    }
                    break;

                #endregion



                #region 3号寄存器

                case 3:
                    this.RLowGrayCompsentionStrength = (byte)UIntOperation.GetBitsValue(register.R, 13, 9);
                    this.GLowGrayCompsentionStrength = (byte)UIntOperation.GetBitsValue(register.G, 13, 9);
                    this.BLowGrayCompsentionStrength = (byte)UIntOperation.GetBitsValue(register.B, 13, 9);

                    this.RLowGrayCompsentionTime = RegToUIValue(UIntOperation.GetBitsValue(register.R, 15, 14));
                    this.GLowGrayCompsentionTime = RegToUIValue(UIntOperation.GetBitsValue(register.G, 15, 14));
                    this.BLowGrayCompsentionTime = RegToUIValue(UIntOperation.GetBitsValue(register.B, 15, 14));


                    this.RCouplingOptimizationTime = RegToUIValue(UIntOperation.GetBitsValue(register.R, 8, 8));
                    this.GCouplingOptimizationTime = RegToUIValue(UIntOperation.GetBitsValue(register.G, 8, 8));
                    this.BCouplingOptimizationTime = RegToUIValue(UIntOperation.GetBitsValue(register.B, 8, 8));

                    // These setters have no equality check, so this block sends notifications on
                    // every load of register 3.
                    this.RCouplingOptimizationEn = RegToUIValue(UIntOperation.GetBitsValue(register.R, 1, 0));
                    this.GCouplingOptimizationEn = RegToUIValue(UIntOperation.GetBitsValue(register.G, 1, 0));
                    this.BCouplingOptimizationEn = RegToUIValue(UIntOperation.GetBitsValue(register.B, 1, 0));


                    // The == 0 test mirrors the inverted write in the setter: raw 0 means enabled.
                    this.RDynamicEnergySavingEn = UIntOperation.GetBitsValue(register.R, 7, 7) == 0;
                    this.GDynamicEnergySavingEn = UIntOperation.GetBitsValue(register.G, 7, 7) == 0;
                    this.BDynamicEnergySavingEn = UIntOperation.GetBitsValue(register.B, 7, 7) == 0;

                    this.RScanMode = UIntOperation.GetBitsValue(register.R, 2, 2) == 1;
                    this.GScanMode = UIntOperation.GetBitsValue(register.G, 2, 2) == 1;
                    this.BScanMode = UIntOperation.GetBitsValue(register.B, 2, 2) == 1;

                    break;

                #endregion

                #region 4号寄存器

                case 4:

                    this.RCompsentionSetting = RegToUIValue(UIntOperation.GetBitsValue(register.R, 15, 14));
                    this.GCompsentionSetting = RegToUIValue(UIntOperation.GetBitsValue(register.G, 15, 14));
                    this.BCompsentionSetting = RegToUIValue(UIntOperation.GetBitsValue(register.B, 15, 14));

                    break;

                #endregion

                #region 5号寄存器

                case 5:

                    this.RLineFeedBlankMode = RegToUIValue(UIntOperation.GetBitsValue(register.R, 8, 8));
                    this.GLineFeedBlankMode = RegToUIValue(UIntOperation.GetBitsValue(register.G, 8, 8));
                    this.BLineFeedBlankMode = RegToUIValue(UIntOperation.GetBitsValue(register.B, 8, 8));


                    this.RCouplingBlankMode = RegToUIValue(UIntOperation.GetBitsValue(register.R, 9, 9));
                    this.GCouplingBlankMode = RegToUIValue(UIntOperation.GetBitsValue(register.G, 9, 9));
                    this.BCouplingBlankMode = RegToUIValue(UIntOperation.GetBitsValue(register.B, 9, 9));

                    break;

                #endregion
            }
        }

        public void UpdateDataFromRecvcard()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// 设置属性值—正常模式
        /// </summary>
        /// <param name="registers"></param>
        public void SetAllRegisterToNormalMode(List<Register> registers)
        {
            // A null or empty list leaves RegisterList and every property unchanged.
            if (registers == null || registers.Count <= 0)
                return;

            // Stored before the loop, because SetUCPropertyValue returns early while RegisterList
            // is null.
            RegisterList = registers;

            // Registers are applied in list order, and each one is routed by its own Index, not by
            // its position in the list.
            foreach (var register in registers)
            {
                this.SetUCPropertyValue(register);
            }
        }
        /// <summary>
        /// 设置增益信息
        /// </summary>
        /// <param name="gainInfo"></param>
        public void SetGainInfo(GainInfo gainInfo)
        {
            // A null GainInfo leaves the cached object and all gain properties unchanged.
            if (gainInfo == null)
                return;
            this._gainInfo = gainInfo;
            // The sync flag and the three gains go through their setters, so each change is sent
            // out as a register 0 notify model. Each gain is cast to ushort first.
            this.SynAdjustEnable = this._gainInfo.IsSynAdjust;
            this.RCurrentGain = (ushort)this._gainInfo.RGain;
            this.GCurrentGain = (ushort)this._gainInfo.GGain;
            this.BCurrentGain = (ushort)this._gainInfo.BGain;
        }

        /// <summary>
        /// 获取增益信息
        /// </summary>
        /// <returns></returns>
        public GainInfo GetGainInfo()
        {
            // Created on first use, so the method never returns null.
            if (this._gainInfo == null)
            {
                this._gainInfo = new GainInfo();
            }
            // Writes the current property values into the cached object and returns that same
            // instance, so a later call overwrites what an earlier caller still holds.
            this._gainInfo.IsSynAdjust = this.SynAdjustEnable;
            this._gainInfo.RGain = this.RCurrentGain;
            this._gainInfo.GGain = this.GCurrentGain;
            this._gainInfo.BGain = this.BCurrentGain;
            
            return this._gainInfo;
        }
        #endregion

        #region private function

        /// <summary>
        /// Converts a one-based UI value to the raw field by subtracting one; for example, 4
        /// becomes 3. The subtraction is done on uint and then truncated to a byte, so in the
        /// default unchecked context 0 becomes 255.
        /// </summary>
        private static byte UItoRegValue(uint value)
        {
            return (byte)(value - 1);
        }

        /// <summary>
        /// Inverse of UItoRegValue: raw 0..3 becomes 1..4. Every field passed here in this class is
        /// at most two bits wide, so the sum always fits in a byte.
        /// </summary>
        private static byte RegToUIValue(uint value)
        {
            return (byte)(value + 1);
        }

        #endregion


        /// <summary>
        /// Builds the 64-entry table that maps each 6-bit register value to a gain factor. The six
        /// extracted bits are recombined with their place values, which gives back i, so the gain
        /// is (i + 17) / 80: step 0 is 0.2125, step 47 is 0.8 and step 63 is exactly 1.0. Each step
        /// is stored under its own index, with RegistorValue equal to that index.
        /// </summary>
        public CurrentGainStepInfo CreateDefineCurrentGainStepInfo()
        {
            CurrentGainStepInfo info = new CurrentGainStepInfo();
            info.TotalStep = 64;
            for (int i = 0; i < info.TotalStep; i++)
            {
                var mappingInfo = new RegistorGainMapping();
                byte dataBit5 = (byte)((((uint)i) >> 5) & 1);
                byte dataBit4 = (byte)((((uint)i) >> 4) & 1);
                byte dataBit3 = (byte)((((uint)i) >> 3) & 1);
                byte dataBit2 = (byte)((((uint)i) >> 2) & 1);
                byte dataBit1 = (byte)((((uint)i) >> 1) & 1);
                byte dataBit0 = (byte)(((uint)i) & 1);
                mappingInfo.RegistorValue = (byte)i;

                // Convert.ToSingle turns the integer sum into a float before the division, keeping
                // it in floating point; integer division would give 0 for every step below 63 and
                // 1 for step 63.
                mappingInfo.CurrentGain = Convert.ToSingle(dataBit5 * 32 + dataBit4 * 16 + dataBit3 * 8 + dataBit2 * 4 + dataBit1 * 2 + dataBit0 + 17) / 80;
                info.GainStepMapping.Add(i, mappingInfo);
            }
            return info;
        }

        #region interface:IChipCurrentGain

        /// <summary>
        /// Returns the table built in the constructor, or any replacement assigned through
        /// CurrentGainStepInfo.
        /// </summary>
        public CurrentGainStepInfo GetGainStepInfo()
        {
            return _CurrentGainStepInfo;
        }

        /// <summary>
        /// Default step 47 for each channel, which the gain table maps to (47 + 17) / 80 = 0.8.
        /// </summary>
        public DefaultGain GetDefaultGain()
        {
            return new DefaultGain(){RLevel = 47,GLevel=47,BLevel=47};
        }
        #endregion
      
        /// <summary>
        /// 点击设定按钮
        /// </summary>
        private void OnUnSetConfig()
        {
            // Sends the registers and the failure-LED elimination flag straight to the scan board.
            // Without a scan-board accessor, nothing is sent.
            if (SendScanBoardParameters.Instance.Accessor == null)
                return;
            // Takes the register models of the chip currently selected on the receiver card. The
            // cast requires that chip to be a ChipAbstract of this chip's capability type.
            var regModels = ((ChipAbstract<Chip_CFD8385_ND_Capability>)CommonConstValue.Instance.ReceiverCardInstance.ChipList[CommonConstValue.Instance.ReceiverCardInstance.SelectChipModelIndex]).Register;
            for (int i = 0; i < regModels.Count; i++)
            {
                var regList = regModels[i].Registers;
                // Each model's registers are packed into one byte block and written to its own
                // address, 0x2000 apart: model 0 goes to 0x37000000 and model 2 to 0x37004000.
                var data = ChipCommon.Helper.ChipRegisterHelper.GetSpecialGroupBytes(regList);
                SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3(){
                    ScanboardAddr = (uint)(0x37000000 + i * 0x2000),
                    DataThree = data
                });
            }

            // Six fixed packets whose last byte carries the flag: 0x10 when elimination is
            // enabled, 0x00 otherwise. The bytes before it are fixed for each packet.
            var ass = new[]
                         {   
                           new byte[]{0x08,0x00,0x00,0x1b,0xef,FailureLEDEliminationEn ?(byte)0x10:(byte)0x00},
                             new byte[]{0x0a,0x00,0x00,0x1b,0xef,FailureLEDEliminationEn ?(byte)0x10:(byte)0x00},
                             new byte[]{0x0c,0x00,0x00,0x1b,0xef,FailureLEDEliminationEn ?(byte)0x10:(byte)0x00},
                                        new byte[]{0x88,0x0e,0x20,0x37,0xef,FailureLEDEliminationEn ?(byte)0x10:(byte)0x00},
                                        new byte[]{0x8a,0x0e,0x20,0x37,0xef,FailureLEDEliminationEn ?(byte)0x10:(byte)0x00},
                                        new byte[]{0x8c,0x0e,0x20,0x37,0xef,FailureLEDEliminationEn ?(byte)0x10:(byte)0x00}
                                    };

            // Sent in order to one address. The first failed send shows the connection message for
            // one second, closes it and returns, so later packets and the final write are skipped.
            // These six sends are the only ones in the method whose result is checked.
            foreach (var s in ass)
            {
                var result = SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
                {
                    ScanboardAddr = 0x010000B5u,
                    DataThree = s
                });
                if (result != PackageResult.Success)
                {
                    Splasher.Status = "发送失败，请检查设备连接状态！".GetLangStrEx("Device_SendFialPleaseLink");
                    Splasher.Show(typeof(WaitWindow));
                    // Blocks the calling thread for one second so the message stays visible before
                    // Splasher.Close.
                    System.Threading.Thread.Sleep(1000);
                    Splasher.Close();
                    return;
                }
            }

            // Final single-byte write whose value follows the flag: 0x5a when enabled, 0x54 when
            // disabled.
            SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3(){
                ScanboardAddr = 0x020001A9u,
                DataThree = new[] { FailureLEDEliminationEn ? (byte)0x5a : (byte)0x54 }
            }
            ); 
        }
        /// <summary>
        /// Resets the register list to the chip defaults of the loader's receiver card while
        /// keeping hardware-dependent fields. The order matters: those fields are read before the
        /// copy loop overwrites R, G, B and V, and the WriteRegister calls afterwards put them
        /// back.
        /// </summary>
        private void SetRegisterDefaultValue(List<Register> registers)
        {
            if (registers == null || registers.Count == 0)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "CFD8385_ND芯片RegisterList为空",
                    Content = "Function = OnRestoreDefault",
                    ErrLevel = ErrLevel.Warning
                });
                return;
            }
            // Chip type and scan type come from the first module only, so ModuleInfos must hold at
            // least one entry.
            int chipType = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
            var card = FourthChipLoader.GetFourthGenerationReceiverCard(ModuleChipTypeHelpher.Parse(chipType));
            // Without a default card, the registers are left as they are and only a warning is
            // logged.
            if (card == null)
            {
                Common.Log.LogHelper.WriteLog(new MsgInfo() { Caption = "CFD8385_ND芯片未拿到默认接收卡对象", Content = "Function = SetRegisterDefaultValue", ErrLevel = Common.Log.ErrLevel.Warning });
                return;
            }

            int index = (int)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            // The saved fields are read from registers 0, 1, 4 and 5, so the list needs at least
            // six entries. Every field comes from the red value except dot_en_b, which comes from
            // V.
            int max_sclk_freq = (int)UIntOperation.GetBitsValue(registers[4].R, 3, 0);
            // When DriverTypePro is 1, the frequency field is six bits (5..0) instead of four
            // (3..0); for example, raw bits 101101 keep 45 instead of 13.
            if (CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverTypePro == 1)
                max_sclk_freq = (int)UIntOperation.GetBitsValue(registers[4].R, 5, 0);
            int grey_clk_level = (int)UIntOperation.GetBitsValue(registers[4].R, 7, 6);
            int scg_en = (int)UIntOperation.GetBitsValue(registers[0].R, 13, 12);
            int m_dt_bit = (int)UIntOperation.GetBitsValue(registers[5].R, 2, 2);
            int fx_b_toff = (int)UIntOperation.GetBitsValue(registers[5].R, 13, 13);
            int tp_b_set = (int)UIntOperation.GetBitsValue(registers[1].R, 1, 0);
            int dot_en_b = (int)UIntOperation.GetBitsValue(registers[5].V, 0, 0);

            var values = card.ConstData.ChipRegisterGroups;
            // Copies only as many groups as both lists hold; registers beyond the defaults keep
            // their old values. V takes the default's VRed value.
            var paraLen = Math.Min(registers.Count, values.Length);
            for (int i = 0; i < paraLen; i++)
            {
                registers[i].R = values[i].Red;
                registers[i].G = values[i].Green;
                registers[i].B = values[i].Blue;
                registers[i].V = values[i].VRed;
            }
            // Row count, written to register 0 bits 11..6 as the scan type's integer value minus
            // one, with RGBType.RB; for example, a value of 16 is written as 15.
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.RB, 0, 11, 6, (byte)(index - 1));  //行数
            // Restores the saved frequency. When DriverTypePro is 1, the next six-bit write covers
            // bits 5..0 again, including the four just written.
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.RB, 4, 3, 0, (byte)max_sclk_freq);  //频率
            if (CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverTypePro == 1)
                ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.RB, 4, 5, 0, (byte)max_sclk_freq);  //频率
            // The grey clock level, scg_en, m_dt_bit, fx_b_toff and tp_b_set go back into the same
            // bit ranges they were read from.
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.RB, 4, 7, 6, (byte)grey_clk_level);
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.RB, 0, 13, 12, (byte)scg_en);
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.RB, 5, 2, 2, (byte)m_dt_bit);
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.RB, 5, 13, 13, (byte)fx_b_toff);
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.RB, 1, 1, 0, (byte)tp_b_set);
            // The saved dot_en_b goes back to bit 0 of V in register 5, the only preserved field
            // written to V.
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.V, 5, 0, 0, (byte)dot_en_b);
            // Reloads the UI from the changed registers, which also sends a notify model for each
            // value that changed.
            foreach (var item in registers)
            {
                SetUCPropertyValue(item);
            }
            // Shown only after every write and the UI reload have run.
            NovaMessageBox.Show("恢复默认值成功!".GetLangStrEx("Chip_RestoreDefaultSuccess"), NovaMessageBoxImage.Information);
        }
        /// <summary>
        /// Drops the register list, the notify callback and the peer list. Afterwards
        /// SetUCPropertyValue ignores input until RegisterList is set again, and SynAdjustEnable
        /// has no callback to send to.
        /// </summary>
        public void ClearReferences()
        {
            RegisterList = null;
            UCPropertyNotify = null;
            ListTransfer = null;
        }
    }
}
