/*
 * Translates a WPF panel's bound settings into bit-field edits of numbered driver-chip registers,
 * one colour channel or all channels at a time, and decodes registers back into those settings.
 * Each setter that accepts a new value builds UCPropertyNotifyModel entries (register index,
 * channel, high bit, low bit, value), passes them to the UCPropertyNotify callback, then raises
 * PropertyChanged for the UI. The reverse path is SetAllRegisterToNormalMode: it stores
 * RegisterList and feeds every register to SetUCPropertyValue, so RegisterList must be loaded
 * before the getters and setters that index it directly are used. Current gains pass through
 * paired conversion methods whose mapping switches on RInterModeEnable, and a few shared values
 * are copied into sibling view models reached through ListTransfer. Commands send the failed-LED
 * configuration to the scan boards through a shared accessor and restore chip defaults from a
 * default receiver card.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Chip_ICND2153U_Pro.SupportFrequency;
using ChipCommon;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Common.Params;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using Nova.DMLayer.Common.Params;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ChipCommonData;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Object.XxController;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.PDLayer.Plugins.ChipCommon.Representation;
using Nova.PDLayer.Plugins.ChipsLoader;
using Nova.SampleFrameWork.UI.Wpf.Notification;
using Nova.SampleFrameWork.Utilities;
using SI.ControllerMode.Equipment;
using ThirdGenProtocolLib;
using UserControl = System.Windows.Controls.UserControl;
using LangStrResource;
using ProtocalLibComomon;
using Common.Public.Resources;
using Controls.MessageBox;
using Nova.Base.SplashToWPF;
using Common.Log;
using System.Threading;
using ConstValue = Common.Params.ConstValue;

namespace Chip_ICND2153U_Pro.ExtendProperties
{
    /// <summary>
    /// The view model for one panel of extended settings for this chip. RegisterList,
    /// UCPropertyNotify, ListTransfer, SetUCPropertyValue and SetAllRegisterToNormalMode connect it
    /// to the surrounding register editor. The step tables, GetGainInfo, SetGainInfo and
    /// GetDefaultGain expose its current-gain model. Most state lives in private backing fields
    /// that mirror bit fields of the registers.
    /// </summary>
    public class UC_ICND2153U_ExtendViewModel : ViewModelBase, IUCPropertyNotify, IChipCurrentGain
    {

        #region Const

        /// <summary>
        /// Maps gain steps 0..107 to step+20. It is filled once by InitCurrentGains and read by
        /// RegVal when GainString formats the displayed current. For example, step 10 maps to 30
        /// and step 107 maps to 127.
        /// </summary>
        private readonly Dictionary<int, int> _currentMaps = new Dictionary<int, int>();

        //设备
        private readonly ReceiverCard _reciverCard = CommonConstValue.Instance.ReceiverCardInstance;
        /// <summary>
        /// Used only by BtnSettingConfig, which passes it the bad-point data returned by
        /// ChipHelper.GetBadPoint().
        /// </summary>
        private readonly GetBadPointHelper _getBadPointHelper = new GetBadPointHelper();
        #endregion Const

        /// <summary>
        /// Builds both gain step tables, the step-to-value map and every drop-down list before any
        /// register is loaded. RInterModeEnable is still false at this point, so
        /// CurrentGainStepInfo2 starts as the 64-step table. That table is rebuilt whenever the
        /// flag is assigned.
        /// </summary>
        public UC_ICND2153U_ExtendViewModel()
        {
            if (CurrentGainStepInfo == null)
            {
                CurrentGainStepInfo = CreateDefineCurrentGainStepInfo();
            }
            if (CurrentGainStepInfo2 == null)
            {
                CurrentGainStepInfo2 = CreateDefineCurrentGainStepInfo2();
            }
            // GainString looks up _currentMaps through RegVal, so the map must be filled before
            // the first GetResistor call from any gain or mode setter.
            InitCurrentGains();
            //慢慢打开下拉框赋值
            InitSlowOpenItemList();
            //节能模式下拉框赋值
            InitBlackScreenModeList();
            //暗场模式下拉框赋值
            InitKneeVoltageItemList();
            //灰阶参考模式下拉框赋值
            InitLowGrayHighRefItemList();
            //高灰模式下拉框赋值
            InitHighGrayItemList();
            //监听语言切换
            ConstValue.SwitchLanguage -= UpdateLanguage;
            // The handler is removed before it is added, so this instance is subscribed to the
            // language event once.
            ConstValue.SwitchLanguage += UpdateLanguage;
        }
        /// <summary>
        /// Drops the register list, the callback and the sibling list, and detaches UpdateLanguage.
        /// ClearReferences performs the same four steps when called explicitly.
        /// </summary>
        ~UC_ICND2153U_ExtendViewModel()
        {
            RegisterList = null;
            UCPropertyNotify = null;
            ListTransfer = null;
            ConstValue.SwitchLanguage -= UpdateLanguage;
        }
        //语言切换
        private void UpdateLanguage()
        {
            // While this flag is true, HighGrayModeToRegValue sends nothing. That lets
            // LowGrayHighRefMode be reassigned below without producing register writes. The flag
            // is cleared at the end of the method.
            isEnableLanguage = true;
            // The five selected indices are captured before their lists are replaced and written
            // back afterwards, so a language switch keeps the user's choices.
            var selectedEModel = RSelectedEnergyMode;
            var selectedEModel1 = GSelectedEnergyMode;
            var selectedEModel2 = BSelectedEnergyMode;
            var selectH = LowGrayHighRefMode;
            var selectH2 = HighGrayMode;
            // Rebuilds the three energy-mode lists with strings in the newly selected language.
            InitBlackScreenModeList();
            // Rebuilt inline with the same four items as InitLowGrayHighRefItemList. The item
            // position is the mode number.
            LowGrayHighRefList = new ObservableCollection<string>()
            {
                ModeBase.GetLangStrEx("不开启", "chip_UnOpen"),
                ModeBase.GetLangStrEx("模式1", "chip_Module1"),
                ModeBase.GetLangStrEx("模式2", "chip_Module2"),
                ModeBase.GetLangStrEx("模式3", "chip_Module3"),
            };
            // Rebuilt inline with the same three items as InitHighGrayItemList.
            HighGrayList = new ObservableCollection<string>()
            {
                ModeBase.GetLangStrEx("不开启", "chip_UnOpen"),
                ModeBase.GetLangStrEx("模式1", "chip_Module1"),
                ModeBase.GetLangStrEx("模式2", "chip_Module2"),
            };
            // Restoring an unchanged index hits each setter's equality check, so no register
            // notification is sent unless the index changed while the lists were being replaced.
            RSelectedEnergyMode = selectedEModel;
            GSelectedEnergyMode = selectedEModel1;
            BSelectedEnergyMode = selectedEModel2;
            LowGrayHighRefMode = selectH;
            HighGrayMode = selectH2;
            isEnableLanguage = false;
        }

        /// <summary>
        /// The chip's register list, stored by SetAllRegisterToNormalMode. MaxCoupling, the low-ash
        /// composite setters and RInterModeEnable index it directly (entries 5, 10, 15 and 20), so
        /// they need it assigned first.
        /// </summary>
        public List<Register> RegisterList { get; set; }

        /// <summary>
        /// Receives every bit-field change the setters produce. StartBitIndex is the high bit and
        /// EndBitIndex the low bit of the field. Each setter skips the call when no callback is
        /// attached, but still updates its field and the UI.
        /// </summary>
        public Action<List<UCPropertyNotifyModel>> UCPropertyNotify { get; set; }

        /// <summary>
        /// Sibling panels. The DataContext of each UC_Resister is cast to this view model type when
        /// SetUCPropertyValue copies shared values across, so every entry must hold this type.
        /// </summary>
        public List<RegisterModel> ListTransfer { get; set; }

        #region 属性

        [JsonIgnore]
        private CurrentGainStepInfo _currentGainStepInfo;

        /// <summary>
        /// The fixed 64-step gain table from CreateDefineCurrentGainStepInfo. GetGainStepInfo
        /// returns this table.
        /// </summary>
        public CurrentGainStepInfo CurrentGainStepInfo
        {
            get { return _currentGainStepInfo; }
            set
            {
                _currentGainStepInfo = value;
                RaisePropertyChanged(() => CurrentGainStepInfo);
            }
        }

        private CurrentGainStepInfo _CurrentGainStepInfo2;

        /// <summary>
        /// The gain table matching the current RInterModeEnable state: 108 steps when the flag is
        /// set, otherwise 64 steps. It is reassigned every time RInterModeEnable is set.
        /// </summary>
        public CurrentGainStepInfo CurrentGainStepInfo2
        {
            get { return _CurrentGainStepInfo2; }
            set
            {
                _CurrentGainStepInfo2 = value;
                RaisePropertyChanged(() => CurrentGainStepInfo2);
            }
        }

        /// <summary>
        /// Reused by GetGainInfo so the same object is refreshed and returned on each call.
        /// SetGainInfo replaces it with the caller's object.
        /// </summary>
        private GainInfo _gainInfo;

        /// <summary>
        /// Set only inside UpdateLanguage. It suppresses the register writes that
        /// LowGrayHighRefMode performs through HighGrayModeToRegValue.
        /// </summary>
        private bool isEnableLanguage = false;

        private byte _rShadowEliminationLevel;

        /// <summary>
        /// Stored inverted in register 17 bits 3..0. Level 3 writes 12, and SetUCPropertyValue
        /// turns 12 back into 3, so levels 0..15 round-trip unchanged.
        /// </summary>
        public byte RShadowEliminationLevel
        {
            get { return _rShadowEliminationLevel; }
            set
            {
                if (value == _rShadowEliminationLevel)
                {
                    return;
                }
                _rShadowEliminationLevel = value;
                List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 17,
                    RGBType = RGBType.R,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = 15 - value
                });
                // All three shadow-level setters write the same register 17 field, each in its own
                // channel. This is the only side effect besides the UI notification.
                UCPropertyNotify?.Invoke(ucPropertyList);
                RaisePropertyChanged(() => RShadowEliminationLevel);
            }
        }

        private byte _gShadowEliminationLevel;

        /// <summary>
        /// Same inverted encoding as the red level, in the green channel of register 17.
        /// </summary>
        public byte GShadowEliminationLevel
        {
            get { return _gShadowEliminationLevel; }
            set
            {
                if (value == _gShadowEliminationLevel)
                {
                    return;
                }
                _gShadowEliminationLevel = value;
                List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 17,
                    RGBType = RGBType.G,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = 15 - value
                });
                UCPropertyNotify?.Invoke(ucPropertyList);
                RaisePropertyChanged(() => GShadowEliminationLevel);
            }
        }

        private byte _bShadowEliminationLevel;

        /// <summary>
        /// Same inverted encoding as the red level, in the blue channel of register 17.
        /// </summary>
        public byte BShadowEliminationLevel
        {
            get { return _bShadowEliminationLevel; }
            set
            {
                if (value == _bShadowEliminationLevel)
                {
                    return;
                }
                _bShadowEliminationLevel = value;
                List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 17,
                    RGBType = RGBType.B,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = 15 - value
                });
                UCPropertyNotify?.Invoke(ucPropertyList);
                RaisePropertyChanged(() => BShadowEliminationLevel);
            }
        }

        private byte _rShadowEliminationTime;

        /// <summary>
        /// Written uninverted to register 8 bits 4..0, a five-bit field holding 0..31. Case 8 of
        /// SetUCPropertyValue reads it back.
        /// </summary>
        public byte RShadowEliminationTime
        {
            get { return _rShadowEliminationTime; }
            set
            {
                if (value == _rShadowEliminationTime)
                {
                    return;
                }
                _rShadowEliminationTime = value;
                List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 8,
                    RGBType = RGBType.R,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(ucPropertyList);
                RaisePropertyChanged(() => RShadowEliminationTime);
            }
        }

        private byte _gShadowEliminationTime;

        /// <summary>
        /// Green channel of the register 8 five-bit field.
        /// </summary>
        public byte GShadowEliminationTime
        {
            get { return _gShadowEliminationTime; }
            set
            {
                if (value == _gShadowEliminationTime)
                {
                    return;
                }
                _gShadowEliminationTime = value;
                List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 8,
                    RGBType = RGBType.G,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(ucPropertyList);
                RaisePropertyChanged(() => GShadowEliminationTime);
            }
        }

        private byte _bShadowEliminationTime;

        /// <summary>
        /// Blue channel of the register 8 five-bit field.
        /// </summary>
        public byte BShadowEliminationTime
        {
            get { return _bShadowEliminationTime; }
            set
            {
                if (value == _bShadowEliminationTime)
                {
                    return;
                }
                _bShadowEliminationTime = value;
                List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 8,
                    RGBType = RGBType.B,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(ucPropertyList);
                RaisePropertyChanged(() => BShadowEliminationTime);
            }
        }

        //低灰均匀度调整
        //属性
        private byte _lowAshUniformity;

        /// <summary>
        /// A two-bit field (0..3) at register 0 bits 6..5, written to all channels at once through
        /// RGBType.RGB. Case 0 of SetUCPropertyValue decodes it from the red value.
        /// </summary>
        public byte LowAshUniformity
        {
            get => _lowAshUniformity;
            set
            {
                if (value == _lowAshUniformity)
                {
                    return;
                }
                _lowAshUniformity = value;
                //cmd1[6：5]
                List<UCPropertyNotifyModel> ucPropertyList006 = new List<UCPropertyNotifyModel> {
                    new UCPropertyNotifyModel() { Index = 0, RGBType = RGBType.RGB, StartBitIndex= 6, EndBitIndex=5, Value =(int)value}};
                UCPropertyNotify?.Invoke(ucPropertyList006);
                RaisePropertyChanged(() => LowAshUniformity);


            }
        }

        private bool _rFineTuningEnable;

        /// <summary>
        /// Register 14 bit 4, written as 1 or 0. Register 14 also carries the first-line dark
        /// compensation level in bits 3..0 and, through RInterModeEnable, bit 7.
        /// </summary>
        public bool RFineTuningEnable
        {
            get => _rFineTuningEnable;

            set
            {
                if (_rFineTuningEnable != value)
                {
                    _rFineTuningEnable = value;
                    List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                    ucPropertyList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 14,
                        RGBType = RGBType.R,
                        StartBitIndex = 4,
                        EndBitIndex = 4,
                        Value = value ? 1 : 0
                    });
                    UCPropertyNotify?.Invoke(ucPropertyList);

                    RaisePropertyChanged(() => RFineTuningEnable);
                }
            }
        }

        private bool _gFineTuningEnable;

        /// <summary>
        /// Green channel of register 14 bit 4.
        /// </summary>
        public bool GFineTuningEnable
        {
            get => _gFineTuningEnable;
            set
            {
                if (_gFineTuningEnable != value)
                {
                    _gFineTuningEnable = value;
                    List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                    ucPropertyList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 14,
                        RGBType = RGBType.G,
                        StartBitIndex = 4,
                        EndBitIndex = 4,
                        Value = value ? 1 : 0
                    });
                    UCPropertyNotify?.Invoke(ucPropertyList);

                    RaisePropertyChanged(() => GFineTuningEnable);
                }
            }
        }

        private bool _bFineTuningEnable;

        /// <summary>
        /// Blue channel of register 14 bit 4.
        /// </summary>
        public bool BFineTuningEnable
        {
            get => _bFineTuningEnable;
            set
            {
                if (_bFineTuningEnable != value)
                {
                    _bFineTuningEnable = value;
                    List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                    ucPropertyList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 14,
                        RGBType = RGBType.B,
                        StartBitIndex = 4,
                        EndBitIndex = 4,
                        Value = value ? 1 : 0
                    });
                    UCPropertyNotify?.Invoke(ucPropertyList);

                    RaisePropertyChanged(() => BFineTuningEnable);
                }
            }
        }

        //首行暗色补偿级数
        //属性
        private byte _rLowGrayFirstLineDarkCompsention;

        /// <summary>
        /// Register 14 bits 3..0, a four-bit level 0..15 for the red channel. It is decoded in case
        /// 14 together with the fine-tuning flags.
        /// </summary>
        public byte RLowGrayFirstLineDarkCompsention
        {
            get
            {
                return _rLowGrayFirstLineDarkCompsention;
            }
            set
            {
                if (_rLowGrayFirstLineDarkCompsention != value)
                {
                    _rLowGrayFirstLineDarkCompsention = value;
                    List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                    ucPropertyList.Add(new UCPropertyNotifyModel() { Index = 14, RGBType = RGBType.R, StartBitIndex = 3, EndBitIndex = 0, Value = value });

                    UCPropertyNotify?.Invoke(ucPropertyList);
                    RaisePropertyChanged(() => RLowGrayFirstLineDarkCompsention);
                }
            }
        }

        private byte _gLowGrayFirstLineDarkCompsention;

        /// <summary>
        /// Green channel of register 14 bits 3..0.
        /// </summary>
        public byte GLowGrayFirstLineDarkCompsention
        {
            get
            {
                return _gLowGrayFirstLineDarkCompsention;
            }
            set
            {
                if (_gLowGrayFirstLineDarkCompsention != value)
                {
                    _gLowGrayFirstLineDarkCompsention = value;
                    List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                    ucPropertyList.Add(new UCPropertyNotifyModel() { Index = 14, RGBType = RGBType.G, StartBitIndex = 3, EndBitIndex = 0, Value = value });

                    UCPropertyNotify?.Invoke(ucPropertyList);
                    RaisePropertyChanged(() => GLowGrayFirstLineDarkCompsention);
                }
            }
        }

        private byte _bLowGrayFirstLineDarkCompsention;

        /// <summary>
        /// Blue channel of register 14 bits 3..0.
        /// </summary>
        public byte BLowGrayFirstLineDarkCompsention
        {
            get { return _bLowGrayFirstLineDarkCompsention; }
            set
            {
                if (_bLowGrayFirstLineDarkCompsention != value)
                {
                    _bLowGrayFirstLineDarkCompsention = value;
                    List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                    ucPropertyList.Add(new UCPropertyNotifyModel() { Index = 14, RGBType = RGBType.B, StartBitIndex = 3, EndBitIndex = 0, Value = value });

                    UCPropertyNotify?.Invoke(ucPropertyList);
                    RaisePropertyChanged(() => BLowGrayFirstLineDarkCompsention);
                }
            }
        }

        //首行暗色补偿次数
        //属性
        private byte _rLowGrayFirstLineDarkCompsentionTime;

        /// <summary>
        /// Register 9 bits 4..0, a five-bit count 0..31 for the red channel.
        /// </summary>
        public byte RLowGrayFirstLineDarkCompsentionTime
        {
            get => _rLowGrayFirstLineDarkCompsentionTime;
            set
            {
                if (value == _rLowGrayFirstLineDarkCompsentionTime)
                {
                    return;
                }
                _rLowGrayFirstLineDarkCompsentionTime = value;
                List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 9,
                    RGBType = RGBType.R,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(ucPropertyList);
                RaisePropertyChanged(() => RLowGrayFirstLineDarkCompsentionTime);
            }
        }

        private byte _gLowGrayFirstLineDarkCompsentionTime;

        /// <summary>
        /// Green channel of register 9 bits 4..0.
        /// </summary>
        public byte GLowGrayFirstLineDarkCompsentionTime
        {
            get => _gLowGrayFirstLineDarkCompsentionTime;
            set
            {
                if (value == _gLowGrayFirstLineDarkCompsentionTime)
                {
                    return;
                }
                _gLowGrayFirstLineDarkCompsentionTime = value;
                List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 9,
                    RGBType = RGBType.G,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(ucPropertyList);
                RaisePropertyChanged(() => GLowGrayFirstLineDarkCompsentionTime);
            }
        }

        private byte _bLowGrayFirstLineDarkCompsentionTime;

        /// <summary>
        /// Blue channel of register 9 bits 4..0.
        /// </summary>
        public byte BLowGrayFirstLineDarkCompsentionTime
        {
            get => _bLowGrayFirstLineDarkCompsentionTime;
            set
            {
                if (value == _bLowGrayFirstLineDarkCompsentionTime)
                {
                    return;
                }
                _bLowGrayFirstLineDarkCompsentionTime = value;
                List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 9,
                    RGBType = RGBType.B,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(ucPropertyList);
                RaisePropertyChanged(() => BLowGrayFirstLineDarkCompsentionTime);
            }
        }

        //首行暗色补偿模式
        //属性
        private bool _rLineDarkCompensationMode;

        /// <summary>
        /// Writes bit 1 of register 6 for all channels (RGBType.RGB), even though it is a single
        /// setting. Register 6 also holds RCouplingOptimizationFirstEnable at bit 4 and
        /// FailureLEDEliminationEn at bit 3.
        /// </summary>
        public bool RLineDarkCompensationMode
        {
            get => _rLineDarkCompensationMode;
            set
            {
                if (value == _rLineDarkCompensationMode)
                {
                    return;
                }
                _rLineDarkCompensationMode = value;
                List<UCPropertyNotifyModel> ucPropertyList006 = new List<UCPropertyNotifyModel> {
                    new UCPropertyNotifyModel() { Index = 6, RGBType = RGBType.RGB, StartBitIndex= 1, EndBitIndex=1, Value =value?1:0}};
                UCPropertyNotify?.Invoke(ucPropertyList006);
                RaisePropertyChanged(() => RLineDarkCompensationMode);


            }
        }

        //低灰亮色补偿数值
        //属性
        private byte _rLowAshColorCompensation;

        /// <summary>
        /// A composite value split across two registers. Bit 3 goes to register 10 bit 4 through
        /// RLowAshColorHigh, and bits 2..0 go to register 20 bits 2..0 through RLowAshColorLow. For
        /// example, 13 sends 1 to register 10 and 5 to register 20.
        /// </summary>
        public byte RLowAshColorCompensation
        {
            get => _rLowAshColorCompensation;
            set
            {
                if (value == _rLowAshColorCompensation)
                {
                    return;
                }
                _rLowAshColorCompensation = value;
                // The high field is one bit wide, so composite values 0..15 split cleanly into a
                // 0..1 high part and a 0..7 low part.
                RLowAshColorHigh = (byte)(value >> 3);
                RLowAshColorLow = (byte)(value & 7);
                RaisePropertyChanged(() => RLowAshColorCompensation);
            }
        }

        private byte _rLowAshColorHigh;

        /// <summary>
        /// Register 10 bit 4 for the red channel. Loading register 10 in SetUCPropertyValue sets
        /// only this part; register 20 supplies the low part later.
        /// </summary>
        public byte RLowAshColorHigh
        {
            get => _rLowAshColorHigh;
            set
            {
                if (_rLowAshColorHigh == value)
                {
                    return;
                }
                _rLowAshColorHigh = value;
                List<UCPropertyNotifyModel> ucPropertyList09 = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 10,
                        RGBType = RGBType.R,
                        StartBitIndex = 4,
                        EndBitIndex = 4,
                        Value = value
                    }
                };
                UCPropertyNotify?.Invoke(ucPropertyList09);
                // Recomposes the composite from RegisterList rather than from the two fields, so
                // it reflects what registers 10 and 20 hold. For example, a high bit of 1 and a
                // low field of 5 give 1<<3|5 = 13. Writing the backing field avoids re-entering
                // the composite setter, which would split and send the value again.
                _rLowAshColorCompensation = (byte)(UIntOperation.GetBitsValue(RegisterList[10].R, 4, 4) << 3 | UIntOperation.GetBitsValue(RegisterList[20].R, 2, 0));
                RaisePropertyChanged(()=>RLowAshColorCompensation);
            }
        }

        private byte _rLowAshColorLow;

        /// <summary>
        /// Register 20 bits 2..0 for the red channel, the low part of RLowAshColorCompensation.
        /// </summary>
        public byte RLowAshColorLow
        {
            get => _rLowAshColorLow;
            set
            {
                if (_rLowAshColorLow == value)
                {
                    return;
                }
                _rLowAshColorLow = value;
                List<UCPropertyNotifyModel> ucPropertyList09 = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 20,
                        RGBType = RGBType.R,
                        StartBitIndex = 2,
                        EndBitIndex = 0,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(ucPropertyList09);
                // Same recomposition from registers 10 and 20 as in RLowAshColorHigh, so the
                // composite shown stays consistent whichever part changed last.
                _rLowAshColorCompensation = (byte)(UIntOperation.GetBitsValue(RegisterList[10].R, 4, 4) << 3 | UIntOperation.GetBitsValue(RegisterList[20].R, 2, 0));
                RaisePropertyChanged(() => RLowAshColorCompensation);
            }
        }

        //低灰亮色补偿数值
        //属性
        private byte _gLowAshColorCompensation;

        /// <summary>
        /// Green counterpart of the composite. It is split the same way between register 10 bit 4
        /// and register 20 bits 2..0.
        /// </summary>
        public byte GLowAshColorCompensation
        {
            get => _gLowAshColorCompensation;
            set
            {
                if (value == _gLowAshColorCompensation)
                {
                    return;
                }
                _gLowAshColorCompensation = value;
                GLowAshColorHigh = (byte)(value >> 3);
                GLowAshColorLow = (byte)(value & 7);
                RaisePropertyChanged(() => GLowAshColorCompensation);
            }
        }

        private byte _gLowAshColorHigh;

        /// <summary>
        /// Green high part at register 10 bit 4.
        /// </summary>
        public byte GLowAshColorHigh
        {
            get => _gLowAshColorHigh;
            set
            {
                if (_gLowAshColorHigh == value)
                {
                    return;
                }
                _gLowAshColorHigh = value;
                List<UCPropertyNotifyModel> ucPropertyList09 = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 10,
                        RGBType = RGBType.G,
                        StartBitIndex = 4,
                        EndBitIndex = 4,
                        Value = value
                    }
                };
                UCPropertyNotify?.Invoke(ucPropertyList09);
                // Rebuilds the green composite from the green values of registers 10 and 20 in
                // RegisterList.
                _gLowAshColorCompensation = (byte)(UIntOperation.GetBitsValue(RegisterList[10].G, 4, 4) << 3 | UIntOperation.GetBitsValue(RegisterList[20].G, 2, 0));
                RaisePropertyChanged(()=>GLowAshColorCompensation);
            }
        }

        private byte _gLowAshColorLow;

        /// <summary>
        /// Green low part at register 20 bits 2..0.
        /// </summary>
        public byte GLowAshColorLow
        {
            get => _gLowAshColorLow;
            set
            {
                if (_gLowAshColorLow == value)
                {
                    return;
                }
                _gLowAshColorLow = value;
                List<UCPropertyNotifyModel> ucPropertyList09 = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 20,
                        RGBType = RGBType.G,
                        StartBitIndex = 2,
                        EndBitIndex = 0,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(ucPropertyList09);
                _gLowAshColorCompensation = (byte)(UIntOperation.GetBitsValue(RegisterList[10].G, 4, 4) << 3 | UIntOperation.GetBitsValue(RegisterList[20].G, 2, 0));
                RaisePropertyChanged(() => GLowAshColorCompensation);
            }
        }

        private byte _bLowAshColorCompensation;

        /// <summary>
        /// Blue counterpart of the composite, with the same 3-bit shift split.
        /// </summary>
        public byte BLowAshColorCompensation
        {
            get => _bLowAshColorCompensation;
            set
            {
                if (value == _bLowAshColorCompensation)
                {
                    return;
                }
                _bLowAshColorCompensation = value;
                BLowAshColorHigh = (byte)(value >> 3);
                BLowAshColorLow = (byte)(value & 7);
                RaisePropertyChanged(() => BLowAshColorCompensation);
            }
        }

        private byte _bLowAshColorHigh;

        /// <summary>
        /// Blue high part at register 10 bit 4.
        /// </summary>
        public byte BLowAshColorHigh
        {
            get => _bLowAshColorHigh;
            set
            {
                if (_bLowAshColorHigh == value)
                {
                    return;
                }
                _bLowAshColorHigh = value;
                List<UCPropertyNotifyModel> ucPropertyList09 = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 10,
                        RGBType = RGBType.B,
                        StartBitIndex = 4,
                        EndBitIndex = 4,
                        Value = value
                    }
                };
                UCPropertyNotify?.Invoke(ucPropertyList09);
                _bLowAshColorCompensation = (byte)(UIntOperation.GetBitsValue(RegisterList[10].B, 4, 4) << 3 | UIntOperation.GetBitsValue(RegisterList[20].B, 2, 0));
                RaisePropertyChanged(()=>BLowAshColorCompensation);
            }
        }

        private byte _bLowAshColorLow;

        /// <summary>
        /// Blue low part at register 20 bits 2..0.
        /// </summary>
        public byte BLowAshColorLow
        {
            get => _bLowAshColorLow;
            set
            {
                if (_bLowAshColorLow == value)
                {
                    return;
                }
                _bLowAshColorLow = value;
                List<UCPropertyNotifyModel> ucPropertyList09 = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 20,
                        RGBType = RGBType.B,
                        StartBitIndex = 2,
                        EndBitIndex = 0,
                        Value = value
                    }
                };
                UCPropertyNotify?.Invoke(ucPropertyList09);
                _bLowAshColorCompensation = (byte)(UIntOperation.GetBitsValue(RegisterList[10].B, 4, 4) << 3 | UIntOperation.GetBitsValue(RegisterList[20].B, 2, 0));
                RaisePropertyChanged(() => BLowAshColorCompensation);
            }
        }

        //首列耦合优化使能
        //属性
        private bool _rCouplingOptimizationEnable;

        /// <summary>
        /// One flag for all channels at register 18 bit 6. The per-channel adjustment flags use bit
        /// 5 of the same register.
        /// </summary>
        public bool RCouplingOptimizationEnable
        {
            get => _rCouplingOptimizationEnable;
            set
            {
                if (value == _rCouplingOptimizationEnable)
                {
                    return;
                }
                _rCouplingOptimizationEnable = value;
                List<UCPropertyNotifyModel> ucPropertyList006 = new List<UCPropertyNotifyModel> {
                    new UCPropertyNotifyModel() { Index = 18, RGBType = RGBType.RGB, StartBitIndex= 6, EndBitIndex=6, Value =value?1:0}};
                UCPropertyNotify?.Invoke(ucPropertyList006);
                RaisePropertyChanged(() => RCouplingOptimizationEnable);
            }
        }

        //首列耦合优化数值（最大值）
        //属性	
        private int _maxCoupling;

        /// <summary>
        /// Each get re-reads the red value of register 5 bits 7..0 into _maxCoupling, so reading it
        /// needs RegisterList. The setter only caches the given number and notifies the UI.
        /// </summary>
        public int MaxCoupling
        {
            get
            {
                _maxCoupling = (int) UIntOperation.GetBitsValue(RegisterList[5].R, 7, 0);
                return _maxCoupling;
            }
            set
            {
                _maxCoupling = value;
                RaisePropertyChanged(() => MaxCoupling);
            }
        }

        //首列耦合优化数值
        //属性
        private byte _rCouplingOptimizationFirst;

        /// <summary>
        /// Register 7 bits 7..0 for the red channel, limited to the cached maximum.
        /// </summary>
        public byte RCouplingOptimizationFirst
        {
            get => _rCouplingOptimizationFirst;
            set
            {
                if (value == _rCouplingOptimizationFirst)
                {
                    return;
                }
                _rCouplingOptimizationFirst = value;

                // The check uses the cached _maxCoupling, which SetUCPropertyValue refreshes
                // before decoding. When the limit is exceeded, both the field and the sent value
                // become a fresh MaxCoupling read. For example, with a maximum of 40, an input of
                // 60 stores and writes 40. Because the equality test ran on the raw input,
                // entering 60 again repeats the clamp and the notification.
                if (_rCouplingOptimizationFirst > _maxCoupling)
                {
                    value = (byte)MaxCoupling;
                    _rCouplingOptimizationFirst = (byte)MaxCoupling;
                }
                List<UCPropertyNotifyModel> ucPropertyList008 = new List<UCPropertyNotifyModel> {
                    new UCPropertyNotifyModel() { Index = 7, RGBType = RGBType.R, StartBitIndex= 7, EndBitIndex=0, Value =value}};
                UCPropertyNotify?.Invoke(ucPropertyList008);
                RaisePropertyChanged(() => RCouplingOptimizationFirst);
            }
        }

        private byte _gCouplingOptimizationFirst;

        /// <summary>
        /// Green channel of register 7, with the same clamp against _maxCoupling.
        /// </summary>
        public byte GCouplingOptimizationFirst
        {
            get => _gCouplingOptimizationFirst;
            set
            {
                if (value == _gCouplingOptimizationFirst)
                {
                    return;
                }
                _gCouplingOptimizationFirst = value;

                if (_gCouplingOptimizationFirst > _maxCoupling)
                {
                    value = (byte)MaxCoupling;
                    _gCouplingOptimizationFirst = (byte)MaxCoupling;
                }
                List<UCPropertyNotifyModel> ucPropertyList008 = new List<UCPropertyNotifyModel> {
                    new UCPropertyNotifyModel() { Index = 7, RGBType = RGBType.G, StartBitIndex= 7, EndBitIndex=0, Value =value}};
                UCPropertyNotify?.Invoke(ucPropertyList008);
                RaisePropertyChanged(() => GCouplingOptimizationFirst);
            }
        }

        private byte _bCouplingOptimizationFirst;

        /// <summary>
        /// Blue channel of register 7, with the same clamp against _maxCoupling.
        /// </summary>
        public byte BCouplingOptimizationFirst
        {
            get => _bCouplingOptimizationFirst;
            set
            {
                if (value == _bCouplingOptimizationFirst)
                {
                    return;
                }
                _bCouplingOptimizationFirst = value;

                if (_bCouplingOptimizationFirst > _maxCoupling)
                {
                    value = (byte)MaxCoupling;
                    _bCouplingOptimizationFirst = (byte)MaxCoupling;
                }
                List<UCPropertyNotifyModel> ucPropertyList008 = new List<UCPropertyNotifyModel> {
                    new UCPropertyNotifyModel() { Index = 7, RGBType = RGBType.B, StartBitIndex= 7, EndBitIndex=0, Value =value}};
                UCPropertyNotify?.Invoke(ucPropertyList008);
                RaisePropertyChanged(() => BCouplingOptimizationFirst);
            }
        }

        //首列耦合优化数值
        //属性
        private bool _rCouplingOptimizationFirstEnable;

        /// <summary>
        /// Register 6 bit 4 for all channels. Case 6 of SetUCPropertyValue decodes it from the red
        /// value.
        /// </summary>
        public bool RCouplingOptimizationFirstEnable
        {
            get => _rCouplingOptimizationFirstEnable;
            set
            {
                if (value == _rCouplingOptimizationFirstEnable)
                {
                    return;
                }
                _rCouplingOptimizationFirstEnable = value;
                List<UCPropertyNotifyModel> ucPropertyList006 = new List<UCPropertyNotifyModel> {
                    new UCPropertyNotifyModel() { Index = 6, RGBType = RGBType.RGB, StartBitIndex= 4, EndBitIndex=4, Value =value?1:0}};
                UCPropertyNotify?.Invoke(ucPropertyList006);
                RaisePropertyChanged(() => RCouplingOptimizationFirstEnable);
            }
        }

        private byte _rCouplingOptimizationFirsB;

        /// <summary>
        /// Register 11 bits 7..0 for the red channel, clamped to the register 5 maximum exactly
        /// like RCouplingOptimizationFirst.
        /// </summary>
        public byte RCouplingOptimizationFirstB
        {
            get => _rCouplingOptimizationFirsB;
            set
            {
                if (value == _rCouplingOptimizationFirsB)
                {
                    return;
                }
                _rCouplingOptimizationFirsB = value;

                if (_rCouplingOptimizationFirsB > _maxCoupling)
                {
                    value = (byte)MaxCoupling;
                    _rCouplingOptimizationFirsB = (byte)MaxCoupling;
                }
                List<UCPropertyNotifyModel> ucPropertyList008 = new List<UCPropertyNotifyModel> {
                    new UCPropertyNotifyModel() { Index = 11, RGBType = RGBType.R, StartBitIndex= 7, EndBitIndex=0, Value =value}};
                UCPropertyNotify?.Invoke(ucPropertyList008);
                RaisePropertyChanged(() => RCouplingOptimizationFirstB);
            }
        }

        private byte _gCouplingOptimizationFirstB;

        /// <summary>
        /// Green channel of register 11, with the same clamp.
        /// </summary>
        public byte GCouplingOptimizationFirstB
        {
            get => _gCouplingOptimizationFirstB;
            set
            {
                if (value == _gCouplingOptimizationFirstB)
                {
                    return;
                }
                _gCouplingOptimizationFirstB = value;

                if (_gCouplingOptimizationFirstB > _maxCoupling)
                {
                    value = (byte)MaxCoupling;
                    _gCouplingOptimizationFirstB = (byte)MaxCoupling;
                }
                List<UCPropertyNotifyModel> ucPropertyList008 = new List<UCPropertyNotifyModel> {
                    new UCPropertyNotifyModel() { Index = 11, RGBType = RGBType.G, StartBitIndex= 7, EndBitIndex=0, Value =value}};
                UCPropertyNotify?.Invoke(ucPropertyList008);
                RaisePropertyChanged(() => GCouplingOptimizationFirstB);
            }
        }

        private byte _bCouplingOptimizationFirstB;

        /// <summary>
        /// Blue channel of register 11, with the same clamp.
        /// </summary>
        public byte BCouplingOptimizationFirstB
        {
            get => _bCouplingOptimizationFirstB;
            set
            {
                if (value == _bCouplingOptimizationFirstB)
                {
                    return;
                }
                _bCouplingOptimizationFirstB = value;

                if (_bCouplingOptimizationFirstB > _maxCoupling)
                {
                    value = (byte)MaxCoupling;
                    _bCouplingOptimizationFirstB = (byte)MaxCoupling;
                }
                List<UCPropertyNotifyModel> ucPropertyList008 = new List<UCPropertyNotifyModel> {
                    new UCPropertyNotifyModel() { Index = 11, RGBType = RGBType.B, StartBitIndex= 7, EndBitIndex=0, Value =value}};
                UCPropertyNotify?.Invoke(ucPropertyList008);
                RaisePropertyChanged(() => BCouplingOptimizationFirstB);
            }
        }

        //开启调节
        //属性
        private bool _rEnableCouplingToAdjust2;

        /// <summary>
        /// Register 18 bit 5 for the red channel, next to the all-channel enable at bit 6.
        /// </summary>
        public bool REnableCouplingToAdjust2
        {
            get => _rEnableCouplingToAdjust2;
            set
            {
                if (value == _rEnableCouplingToAdjust2)
                {
                    return;
                }
                _rEnableCouplingToAdjust2 = value;
                List<UCPropertyNotifyModel> ucPropertyList006 = new List<UCPropertyNotifyModel> {
                    new UCPropertyNotifyModel() { Index = 18, RGBType = RGBType.R, StartBitIndex= 5, EndBitIndex=5, Value =value?1:0}};
                UCPropertyNotify?.Invoke(ucPropertyList006);
                RaisePropertyChanged(() => REnableCouplingToAdjust2);
            }
        }

        private bool _gEnableCouplingToAdjust2;

        /// <summary>
        /// Green channel of register 18 bit 5.
        /// </summary>
        public bool GEnableCouplingToAdjust2
        {
            get => _gEnableCouplingToAdjust2;
            set
            {
                if (value == _gEnableCouplingToAdjust2)
                {
                    return;
                }
                _gEnableCouplingToAdjust2 = value;
                List<UCPropertyNotifyModel> ucPropertyList006 = new List<UCPropertyNotifyModel> {
                    new UCPropertyNotifyModel() { Index = 18, RGBType = RGBType.G, StartBitIndex= 5, EndBitIndex=5, Value =value?1:0}};
                UCPropertyNotify?.Invoke(ucPropertyList006);
                RaisePropertyChanged(() => GEnableCouplingToAdjust2);
            }
        }

        private bool _bEnableCouplingToAdjust2;

        /// <summary>
        /// Blue channel of register 18 bit 5.
        /// </summary>
        public bool BEnableCouplingToAdjust2
        {
            get => _bEnableCouplingToAdjust2;
            set
            {
                if (value == _bEnableCouplingToAdjust2)
                {
                    return;
                }
                _bEnableCouplingToAdjust2 = value;
                List<UCPropertyNotifyModel> ucPropertyList006 = new List<UCPropertyNotifyModel> {
                    new UCPropertyNotifyModel() { Index = 18, RGBType = RGBType.B, StartBitIndex= 5, EndBitIndex=5, Value =value?1:0}};
                UCPropertyNotify?.Invoke(ucPropertyList006);
                RaisePropertyChanged(() => BEnableCouplingToAdjust2);
            }
        }

        //数值
        //属性
        private byte _rCouplingOptimizationSecond;

        /// <summary>
        /// Register 17 bits 7..4, a four-bit value 0..15. The lower half of the same register holds
        /// the inverted shadow-elimination level.
        /// </summary>
        public byte RCouplingOptimizationSecond
        {
            get => _rCouplingOptimizationSecond;
            set
            {
                if (value == _rCouplingOptimizationSecond)
                {
                    return;
                }
                _rCouplingOptimizationSecond = value;
                List<UCPropertyNotifyModel> ucPropertyList008 = new List<UCPropertyNotifyModel> {
                    new UCPropertyNotifyModel() { Index = 17, RGBType = RGBType.R, StartBitIndex= 7, EndBitIndex=4, Value =value}};
                UCPropertyNotify?.Invoke(ucPropertyList008);
                RaisePropertyChanged(() => RCouplingOptimizationSecond);
            }
        }

        private byte _gCouplingOptimizationSecond;

        /// <summary>
        /// Green channel of register 17 bits 7..4.
        /// </summary>
        public byte GCouplingOptimizationSecond
        {
            get => _gCouplingOptimizationSecond;
            set
            {
                if (value == _gCouplingOptimizationSecond)
                {
                    return;
                }
                _gCouplingOptimizationSecond = value;
                List<UCPropertyNotifyModel> ucPropertyList008 = new List<UCPropertyNotifyModel> {
                    new UCPropertyNotifyModel() { Index = 17, RGBType = RGBType.G, StartBitIndex= 7, EndBitIndex=4, Value =value}};
                UCPropertyNotify?.Invoke(ucPropertyList008);
                RaisePropertyChanged(() => GCouplingOptimizationSecond);
            }
        }

        private byte _bCouplingOptimizationSecond;

        /// <summary>
        /// Blue channel of register 17 bits 7..4.
        /// </summary>
        public byte BCouplingOptimizationSecond
        {
            get => _bCouplingOptimizationSecond;
            set
            {
                if (value == _bCouplingOptimizationSecond)
                {
                    return;
                }
                _bCouplingOptimizationSecond = value;
                List<UCPropertyNotifyModel> ucPropertyList008 = new List<UCPropertyNotifyModel> {
                    new UCPropertyNotifyModel() { Index = 17, RGBType = RGBType.B, StartBitIndex= 7, EndBitIndex=4, Value =value}};
                UCPropertyNotify?.Invoke(ucPropertyList008);
                RaisePropertyChanged(() => BCouplingOptimizationSecond);
            }
        }

        //慢慢打开下拉框
        //属性
        private ObservableCollection<int> _rSlowlyOpenItemList;

        /// <summary>
        /// Holds 0..3 from InitSlowOpenItemList, the four values that fit the two-bit register
        /// field.
        /// </summary>
        public ObservableCollection<int> RSlowlyOpenItemList
        {
            get { return _rSlowlyOpenItemList; }
            set
            {
                _rSlowlyOpenItemList = value;
                RaisePropertyChanged(() => RSlowlyOpenItemList);
            }
        }

        private int _selectedRSlowlyOpen;

        /// <summary>
        /// Register 16 bits 7..6 for the red channel. The selected number is sent as the field
        /// value.
        /// </summary>
        public int SelectedRSlowlyOpen
        {
            get => _selectedRSlowlyOpen;
            set
            {
                if (value == _selectedRSlowlyOpen)
                {
                    return;
                }
                _selectedRSlowlyOpen = value;
                List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 16,
                    RGBType = RGBType.R,
                    StartBitIndex = 7,
                    EndBitIndex = 6,
                    Value = (byte)value
                });
                UCPropertyNotify?.Invoke(ucPropertyList);
                RaisePropertyChanged(() => SelectedRSlowlyOpen);
            }
        }

        private ObservableCollection<int> _gSlowlyOpenItemList;

        /// <summary>
        /// Green list of the same four values, 0..3.
        /// </summary>
        public ObservableCollection<int> GSlowlyOpenItemList
        {
            get { return _gSlowlyOpenItemList; }
            set
            {
                _gSlowlyOpenItemList = value;
                RaisePropertyChanged(() => GSlowlyOpenItemList);
            }
        }

        private int _selectedGSlowlyOpen;

        /// <summary>
        /// Green channel of register 16 bits 7..6.
        /// </summary>
        public int SelectedGSlowlyOpen
        {
            get => _selectedGSlowlyOpen;
            set
            {
                if (value == _selectedGSlowlyOpen)
                {
                    return;
                }
                _selectedGSlowlyOpen = value;
                List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 16,
                    RGBType = RGBType.G,
                    StartBitIndex = 7,
                    EndBitIndex = 6,
                    Value = (byte)value
                });
                UCPropertyNotify?.Invoke(ucPropertyList);
                RaisePropertyChanged(() => SelectedGSlowlyOpen);
            }
        }

        private ObservableCollection<int> _bSlowlyOpenItemList;

        /// <summary>
        /// Blue list of the same four values, 0..3.
        /// </summary>
        public ObservableCollection<int> BSlowlyOpenItemList
        {
            get { return _bSlowlyOpenItemList; }
            set
            {
                _bSlowlyOpenItemList = value;
                RaisePropertyChanged(() => BSlowlyOpenItemList);
            }
        }

        private int _selectedBSlowlyOpen;

        /// <summary>
        /// Blue channel of register 16 bits 7..6.
        /// </summary>
        public int SelectedBSlowlyOpen
        {
            get => _selectedBSlowlyOpen;
            set
            {
                if (value == _selectedBSlowlyOpen)
                {
                    return;
                }
                _selectedBSlowlyOpen = value;
                List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 16,
                    RGBType = RGBType.B,
                    StartBitIndex = 7,
                    EndBitIndex = 6,
                    Value = (byte)value
                });
                UCPropertyNotify?.Invoke(ucPropertyList);
                RaisePropertyChanged(() => SelectedBSlowlyOpen);
            }
        }

        //暗场模式下拉框
        //属性
        private ObservableCollection<int> _rKneeVoltageItemList;

        /// <summary>
        /// Holds 0..3 from InitKneeVoltageItemList, matching the two-bit field at register 16 bits
        /// 3..2.
        /// </summary>
        public ObservableCollection<int> RKneeVoltageItemList
        {
            get { return _rKneeVoltageItemList; }
            set
            {
                _rKneeVoltageItemList = value;
                RaisePropertyChanged(() => RKneeVoltageItemList);
            }
        }

        private int _selectedRKneeVoltage;

        /// <summary>
        /// The field keeps the full value, but only its low two bits are sent. For example, 5 sends
        /// 1. Register 16 shares this field with the slow-open bits 7..6.
        /// </summary>
        public int SelectedRKneeVoltage
        {
            get => _selectedRKneeVoltage;
            set
            {
                if (value == _selectedRKneeVoltage)
                {
                    return;
                }
                _selectedRKneeVoltage = value;
                List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                //Red[3:2]
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 16,
                    RGBType = RGBType.R,
                    StartBitIndex = 3,
                    EndBitIndex = 2,
                    Value = (byte)(value & 3)
                });
                UCPropertyNotify?.Invoke(ucPropertyList);
                RaisePropertyChanged(() => SelectedRKneeVoltage);
            }
        }

        private ObservableCollection<int> _gKneeVoltageItemList;

        /// <summary>
        /// Green list of the knee-voltage values 0..3.
        /// </summary>
        public ObservableCollection<int> GKneeVoltageItemList
        {
            get { return _gKneeVoltageItemList; }
            set
            {
                _gKneeVoltageItemList = value;
                RaisePropertyChanged(() => GKneeVoltageItemList);
            }
        }

        private int _selectedGKneeVoltage;

        /// <summary>
        /// Green channel of register 16 bits 3..2, masked to two bits.
        /// </summary>
        public int SelectedGKneeVoltage
        {
            get => _selectedGKneeVoltage;
            set
            {
                if (value == _selectedGKneeVoltage)
                {
                    return;
                }
                _selectedGKneeVoltage = value;
                List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 16,
                    RGBType = RGBType.G,
                    StartBitIndex = 3,
                    EndBitIndex = 2,
                    Value = (byte)(value & 3)
                });
                UCPropertyNotify?.Invoke(ucPropertyList);
                RaisePropertyChanged(() => SelectedGKneeVoltage);
            }
        }

        private ObservableCollection<int> _bKneeVoltageItemList;

        /// <summary>
        /// Blue list of the knee-voltage values 0..3.
        /// </summary>
        public ObservableCollection<int> BKneeVoltageItemList
        {
            get { return _bKneeVoltageItemList; }
            set
            {
                _bKneeVoltageItemList = value;
                RaisePropertyChanged(() => BKneeVoltageItemList);
            }
        }

        private int _selectedBKneeVoltage;

        /// <summary>
        /// Blue channel of register 16 bits 3..2, masked to two bits.
        /// </summary>
        public int SelectedBKneeVoltage
        {
            get => _selectedBKneeVoltage;
            set
            {
                if (value == _selectedBKneeVoltage)
                {
                    return;
                }
                _selectedBKneeVoltage = value;
                List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 16,
                    RGBType = RGBType.B,
                    StartBitIndex = 3,
                    EndBitIndex = 2,
                    Value = (byte)(value & 3)
                });
                UCPropertyNotify?.Invoke(ucPropertyList);
                RaisePropertyChanged(() => SelectedBKneeVoltage);
            }
        }

        private ObservableCollection<string> _lowGrayHighRefList;

        /// <summary>
        /// Four localized entries whose position is the mode number 0..3.
        /// </summary>
        public ObservableCollection<string> LowGrayHighRefList
        {
            get { return _lowGrayHighRefList; }
            set
            {
                _lowGrayHighRefList = value;
                RaisePropertyChanged(() => LowGrayHighRefList);
            }
        }

        private int _lowGrayHighRefMode;

        /// <summary>
        /// Encoded across registers 4 and 22 by HighGrayModeToRegValue. It is decoded by
        /// GetSelectHighGrayMode in SetAllRegisterToNormalMode, not by SetUCPropertyValue.
        /// </summary>
        public int LowGrayHighRefMode
        {
            get => _lowGrayHighRefMode;
            set
            {
                if (value == _lowGrayHighRefMode)
                {
                    return;
                }
                _lowGrayHighRefMode = value;
                HighGrayModeToRegValue(RGBType.RGB, value);
                RaisePropertyChanged(() => LowGrayHighRefMode);
            }
        }

        private ObservableCollection<string> _highGrayList;

        /// <summary>
        /// Three localized entries whose position is the mode number 0..2.
        /// </summary>
        public ObservableCollection<string> HighGrayList
        {
            get { return _highGrayList; }
            set
            {
                _highGrayList = value;
                RaisePropertyChanged(() => HighGrayList);
            }
        }

        private int _highGrayMode;

        /// <summary>
        /// Register 22 bits 2..1 through SetHighGrayValueToReg: mode 1 sends 2, mode 2 sends 3, and
        /// any other mode sends 0. GetRegToHighGray reverses this. The same register holds the
        /// LowGrayHighRefMode field at bits 5..4.
        /// </summary>
        public int HighGrayMode
        {
            get => _highGrayMode;
            set
            {
                if (value == _highGrayMode)
                {
                    return;
                }
                _highGrayMode = value;
                List<UCPropertyNotifyModel> ucPropertyList11 = new List<UCPropertyNotifyModel>();
                ucPropertyList11.Add(new UCPropertyNotifyModel()
                {
                    Index = 22,
                    RGBType = RGBType.RGB,
                    StartBitIndex = 2,
                    EndBitIndex = 1,
                    Value = (byte)SetHighGrayValueToReg(value)
                });
                UCPropertyNotify?.Invoke(ucPropertyList11);
                RaisePropertyChanged(() => HighGrayMode);
            }
        }

        //失效LED消除使能
        //属性
        private bool _failureLEDEliminationEn;

        /// <summary>
        /// Register 6 bit 3 for all channels. The value also sets the last byte of each packet
        /// OnUnSetConfig sends. Loading register 6 copies it to the sibling panels.
        /// </summary>
        public bool FailureLEDEliminationEn
        {
            get => _failureLEDEliminationEn;
            set
            {
                if (_failureLEDEliminationEn != value)
                {
                    _failureLEDEliminationEn = value;
                    List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                    ucPropertyList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 6,
                        RGBType = RGBType.RGB,
                        StartBitIndex = 3,
                        EndBitIndex = 3,
                        Value = (byte)(value ? 1 : 0)
                    });
                    UCPropertyNotify?.Invoke(ucPropertyList);
                    RaisePropertyChanged(() => FailureLEDEliminationEn);
                }
            }
        }

        #region 节能模式

        #region R

        private ObservableCollection<string> _rBlackScreenEnergyList;

        /// <summary>
        /// Three localized options whose position is the energy mode 0..2.
        /// </summary>
        public ObservableCollection<string> RBlackScreenEnergyList
        {
            get { return _rBlackScreenEnergyList; }
            set
            {
                _rBlackScreenEnergyList = value;
                RaisePropertyChanged(() => RBlackScreenEnergyList);
            }
        }

        private int _rselectedEnergyMode;

        /// <summary>
        /// Each mode is spread over three bits of register 19 in one callback. Mode 0 writes 0,0,0
        /// to bits 5,4,2; mode 1 writes 1,1,0; mode 2 writes 1,1,1. UpdateSaveingEnergyMode
        /// reverses this by counting the set bits.
        /// </summary>
        public int RSelectedEnergyMode
        {
            get => _rselectedEnergyMode;
            set
            {
                if (value == _rselectedEnergyMode)
                {
                    return;
                }
                _rselectedEnergyMode = value;
                List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 19,
                    RGBType = RGBType.R,
                    StartBitIndex = 5,
                    EndBitIndex = 5,
                    Value = (byte)(value == 0 ? 0 : 1)
                });
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 19,
                    RGBType = RGBType.R,
                    StartBitIndex = 4,
                    EndBitIndex = 4,
                    Value = (byte)(value == 0 ? 0 : 1)
                });
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 19,
                    RGBType = RGBType.R,
                    StartBitIndex = 2,
                    EndBitIndex = 2,
                    Value = (byte)(value == 2 ? 1 : 0)
                });
                UCPropertyNotify?.Invoke(ucPropertyList);
                RaisePropertyChanged(() => RSelectedEnergyMode);
            }
        }

        #endregion R

        #region G

        private ObservableCollection<string> _gBlackScreenEnergyList;

        /// <summary>
        /// Green list of the three energy options.
        /// </summary>
        public ObservableCollection<string> GBlackScreenEnergyList
        {
            get { return _gBlackScreenEnergyList; }
            set
            {
                _gBlackScreenEnergyList = value;
                RaisePropertyChanged(() => GBlackScreenEnergyList);
            }
        }

        private int _gselectedEnergyMode;

        /// <summary>
        /// Green channel of register 19, with the same three-bit encoding as the red mode.
        /// </summary>
        public int GSelectedEnergyMode
        {
            get => _gselectedEnergyMode;
            set
            {
                if (value == _gselectedEnergyMode)
                {
                    return;
                }
                _gselectedEnergyMode = value;
                List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 19,
                    RGBType = RGBType.G,
                    StartBitIndex = 5,
                    EndBitIndex = 5,
                    Value = (byte)(value == 0 ? 0 : 1)
                });
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 19,
                    RGBType = RGBType.G,
                    StartBitIndex = 4,
                    EndBitIndex = 4,
                    Value = (byte)(value == 0 ? 0 : 1)
                });
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 19,
                    RGBType = RGBType.G,
                    StartBitIndex = 2,
                    EndBitIndex = 2,
                    Value = (byte)(value == 2 ? 1 : 0)
                });
                UCPropertyNotify?.Invoke(ucPropertyList);
                RaisePropertyChanged(() => GSelectedEnergyMode);
            }
        }

        #endregion G

        #region B

        private ObservableCollection<string> _bBlackScreenEnergyList;

        /// <summary>
        /// Blue list of the three energy options.
        /// </summary>
        public ObservableCollection<string> BBlackScreenEnergyList
        {
            get { return _bBlackScreenEnergyList; }
            set
            {
                _bBlackScreenEnergyList = value;
                RaisePropertyChanged(() => BBlackScreenEnergyList);
            }
        }

        private int _bselectedEnergyMode;

        /// <summary>
        /// Blue channel of register 19, with the same three-bit encoding as the red mode.
        /// </summary>
        public int BSelectedEnergyMode
        {
            get => _bselectedEnergyMode;
            set
            {
                if (value == _bselectedEnergyMode)
                {
                    return;
                }
                _bselectedEnergyMode = value;
                List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 19,
                    RGBType = RGBType.B,
                    StartBitIndex = 5,
                    EndBitIndex = 5,
                    Value = (byte)(value == 0 ? 0 : 1)
                });
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 19,
                    RGBType = RGBType.B,
                    StartBitIndex = 4,
                    EndBitIndex = 4,
                    Value = (byte)(value == 0 ? 0 : 1)
                });
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 19,
                    RGBType = RGBType.B,
                    StartBitIndex = 2,
                    EndBitIndex = 2,
                    Value = (byte)(value == 2 ? 1 : 0)
                });
                UCPropertyNotify?.Invoke(ucPropertyList);
                RaisePropertyChanged(() => BSelectedEnergyMode);
            }
        }

        #endregion B

        #endregion 节能模式

        //高灰参考电流比下拉框
        //属性
        private bool _rInterModeEnable;

        /// <summary>
        /// One flag that changes the whole gain model. It writes register 20 bit 3 and register 14
        /// bit 7 for all channels. It then switches the step table and the gain conversions,
        /// re-reads the gains and refreshes the current display.
        /// </summary>
        public bool RInterModeEnable
        {
            get => _rInterModeEnable;
            set
            {
                // There is no equality check, so every assignment, including each load of register
                // 20, sends both bits and re-derives the gains.
                _rInterModeEnable = value;

                List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 20,
                    RGBType = RGBType.RGB,
                    StartBitIndex = 3,
                    EndBitIndex = 3,
                    Value = (byte)(value ? 1 : 0)
                });
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 14,
                    RGBType = RGBType.RGB,
                    StartBitIndex = 7,
                    EndBitIndex = 7,
                    Value = (byte)(value ? 1 : 0)
                });
                UCPropertyNotify?.Invoke(ucPropertyList);


                RaisePropertyChanged(() => RInterModeEnable);

                // The field must already hold the new flag, because
                // CreateDefineCurrentGainStepInfo2, RegValueToCurrentGain and
                // CurrentGainToRegValue all branch on RInterModeEnable.
                CurrentGainStepInfo2 = CreateDefineCurrentGainStepInfo2();
                // Re-reads the raw register 15 values under the new mapping. For example, a raw 40
                // gives gain 20 with the flag on and gain 8 with it off. A gain that changes also
                // re-sends register 15, encoded the new way.
                RCurrentGain =
                    RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(RegisterList[15].R, 6, 0));
                GCurrentGain =
                    RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(RegisterList[15].G, 6, 0));
                BCurrentGain =
                    RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(RegisterList[15].B, 6, 0));
                // Refreshes all three current values and ranges, or sets them to "--" when the
                // flag is off.
                GetResistor(RInterMode, GInterMode, BInterMode, RGBType.R, RInterModeEnable);
            }
        }

        private byte _rInterMode;

        /// <summary>
        /// Register 13 bits 6..0 for the red channel, encoded through GetInterModeValToReg. There
        /// is no equality check, so every assignment sends the register and refreshes the display.
        /// </summary>
        public byte RInterMode
        {
            get => _rInterMode;
            set
            {
                _rInterMode = value;
                List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 13,
                    RGBType = RGBType.R,
                    StartBitIndex = 6,
                    EndBitIndex = 0,
                    Value = GetInterModeValToReg(value)
                });
                UCPropertyNotify?.Invoke(ucPropertyList);
                RaisePropertyChanged(() => RInterMode);
                GetResistor(RInterMode, GInterMode, BInterMode, RGBType.R, RInterModeEnable);
            }
        }

        private byte _gInterMode;

        /// <summary>
        /// Green channel of register 13. It refreshes all three channels' display the same way.
        /// </summary>
        public byte GInterMode
        {
            get => _gInterMode;
            set
            {
                _gInterMode = value;
                List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 13,
                    RGBType = RGBType.G,
                    StartBitIndex = 6,
                    EndBitIndex = 0,
                    Value = GetInterModeValToReg(value)
                });
                UCPropertyNotify?.Invoke(ucPropertyList);
                RaisePropertyChanged(() => GInterMode);
                GetResistor(RInterMode, GInterMode, BInterMode, RGBType.R, RInterModeEnable);
            }
        }

        private byte _bInterMode;

        /// <summary>
        /// Blue channel of register 13. It refreshes all three channels' display the same way.
        /// </summary>
        public byte BInterMode
        {
            get => _bInterMode;
            set
            {
                _bInterMode = value;
                List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 13,
                    RGBType = RGBType.B,
                    StartBitIndex = 6,
                    EndBitIndex = 0,
                    Value = GetInterModeValToReg(value)
                });
                UCPropertyNotify?.Invoke(ucPropertyList);
                RaisePropertyChanged(() => BInterMode);
                GetResistor(RInterMode, GInterMode, BInterMode, RGBType.R, RInterModeEnable);
            }
        }

        /// <summary>
        /// Maps modes 0, 1 and 2 to register values 16, 32 and 79. Mode 3 and any other number map
        /// to 127.
        /// </summary>
        private static byte GetInterModeValToReg(byte value)
        {
            if (value == 0)
            {
                return 16;
            }

            if (value == 1)
            {
                return 32;
            }

            if (value == 2)
            {
                return 79;
            }

            return 127;
        }

        /// <summary>
        /// Inverse of GetInterModeValToReg. Any register value other than 16, 32 or 79 yields 3, so
        /// decoded modes stay within 0..3, the keys CurrentRange and GainString handle.
        /// </summary>
        private static byte GetRegToInterModeVal(byte value)
        {
            if (value == 16)
            {
                return 0;
            }

            if (value == 32)
            {
                return 1;
            }

            if (value == 79)
            {
                return 2;
            }

            return 3;
        }

        /// <summary>
        /// Fills the six display strings for the three channels from each channel's gain and mode.
        /// </summary>
        public void GetResistor(byte rInterMode, byte gInterMode, byte bInterMode, RGBType rGBType, bool interModeEnable)
        {
            // With the flag off, every value and range shows "--". With it on, each value comes
            // from GainString and each range from CurrentRange.
            GCurrentValue = interModeEnable ? GainString(GCurrentGain, gInterMode) : "--";
            GCurrentRange = interModeEnable ? CurrentRange(Convert.ToByte(gInterMode)) : "--";
            BCurrentValue = interModeEnable ? GainString(BCurrentGain, bInterMode) : "--";
            BCurrentRange = interModeEnable ? CurrentRange(Convert.ToByte(bInterMode)) : "--";
            RCurrentValue = interModeEnable ? GainString(RCurrentGain, rInterMode) : "--";
            RCurrentRange = interModeEnable ? CurrentRange(Convert.ToByte(rInterMode)) : "--";
        }


        /// <summary>
        /// Range labels for modes 0..3; any other flag has no entry and throws
        /// KeyNotFoundException. Each label matches GainString at gain steps 0 and 107. For mode 0,
        /// 20*50/1000 = 1 and 127*50/1000 = 6.35.
        /// </summary>
        private static string CurrentRange(byte flag)
        {
            Dictionary<byte, string> currentRangeMap = new Dictionary<byte, string> { { 0, "1-6.35" }, { 1, "2-12.7" }, { 2, "3-19.05" }, { 3, "6-38.1" } };
            return currentRangeMap[flag];
        }

        /// <summary>
        /// "---" is shown until the first GetResistor call replaces it.
        /// </summary>
        private string _rCurrentValue = "---";

        public string RCurrentValue
        {
            get { return _rCurrentValue; }
            set
            {
                _rCurrentValue = value;
                RaisePropertyChanged(()=> RCurrentValue);
            }
        }

        private string _gCurrentValue = "---";
        public string GCurrentValue
        {
            get { return _gCurrentValue; }
            set {
                _gCurrentValue = value;
                RaisePropertyChanged(() => GCurrentValue);
            }
        }

        private string _bCurrentValue = "---";

        public string BCurrentValue
        {
            get { return _bCurrentValue; }
            set {
                _bCurrentValue = value;
                RaisePropertyChanged(() => BCurrentValue);
            }
        }

        private string _rCurrentRange = "---";

        public string RCurrentRange
        {
            get { return _rCurrentRange; }
            set {
                _rCurrentRange = value;
                RaisePropertyChanged(() => RCurrentRange);
            }
        }

        private string _gCurrentRange = "---";

        public string GCurrentRange
        {
            get { return _gCurrentRange; }
            set {
                _gCurrentRange = value;
                RaisePropertyChanged(() => GCurrentRange);
            }
        }

        private string _bCurrentRange = "---";

        public string BCurrentRange { 
            get { return _bCurrentRange; }
            set {
                _bCurrentRange = value;
                RaisePropertyChanged(() => BCurrentRange);
            }
        }

        /// <summary>
        /// Computes the displayed current for one channel from its gain step and its mode.
        /// </summary>
        private string GainString(decimal flag, byte InterMode)
        {
            int denominator;
            string str;
            int interModeArg = 0;
            // Modes 0..3 give multipliers 50, 100, 150 and 300. Any other mode leaves 0, so the
            // result is "0".
            switch (InterMode)
            {
                case 0:
                    interModeArg = 50;
                    break;
                case 1:
                    interModeArg = 100;
                    break;
                case 2:
                    interModeArg = 150;
                    break;
                case 3:
                    interModeArg = 300;
                    break;
            }

            // RegVal needs a step of 0..107. A larger gain, for example one decoded while the flag
            // was off, throws KeyNotFoundException.
            denominator = RegVal((int)flag);
            // Result = (step+20) × multiplier / 1000, rounded to two decimals. For example, step
            // 10 in mode 1 gives 30*100/1000 = 3, and step 107 in mode 3 gives 38.1.
            str = Convert.ToString(Math.Round((denominator * interModeArg * 1.0f / 1000), 2));
            return str;
        }


        #region 增益

        /// <summary>
        /// Runs from the constructor. The count check keeps repeated calls from adding duplicate
        /// keys, which would throw.
        /// </summary>
        private void InitCurrentGains()
        {
            if (_currentMaps.Count == 0)
            {
                // Builds 108 entries, the same count as the 108-step table. Steps 0..107 map to
                // values 20..127, the range of a seven-bit register field.
                for (int i = 0; i <= 107; i++)
                {
                    _currentMaps.Add(i, i + 20);
                }
            }
        }

        /// <summary>
        /// A plain dictionary lookup; it throws KeyNotFoundException for any step outside 0..107.
        /// </summary>
        private int RegVal(int index)
        {
            return _currentMaps[index];
        }
        #endregion

        //RGB增益
        //属性
        private ushort _rCurrentGain;

        /// <summary>
        /// The red gain step. It is written to register 15 bits 6..0 through CurrentGainToRegValue
        /// and read back through RegValueToCurrentGain.
        /// </summary>
        public ushort RCurrentGain
        {
            get
            {
                return _rCurrentGain;
            }
            set
            {
                if (value == _rCurrentGain)
                {
                    return;
                }
                _rCurrentGain = value;
                List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 15,
                    RGBType = RGBType.R,
                    StartBitIndex = 6,
                    EndBitIndex = 0,
                    Value = CurrentGainToRegValue(value)
                });
                UCPropertyNotify?.Invoke(ucPropertyList);
                RaisePropertyChanged(() => RCurrentGain);


                // With synchronized adjustment on, green and blue take the same value. The
                // recursion ends because those setters return early once the value already
                // matches.
                if (SynAdjustEnable)
                {
                    GCurrentGain = value;
                    BCurrentGain = value;
                }
                // Refreshes the current display after every accepted gain change.
                GetResistor(RInterMode, GInterMode, BInterMode, RGBType.R, RInterModeEnable);
            }
        }

        private ushort _gCurrentGain;

        /// <summary>
        /// The green gain step, written to register 15 bits 6..0 of the green channel.
        /// </summary>
        public ushort GCurrentGain
        {
            get { return _gCurrentGain; }
            set
            {
                if (value == _gCurrentGain)
                {
                    return;
                }
                _gCurrentGain = value;

                List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 15,
                    RGBType = RGBType.G,
                    StartBitIndex = 6,
                    EndBitIndex = 0,
                    Value = CurrentGainToRegValue(value)
                });
                UCPropertyNotify?.Invoke(ucPropertyList);
                RaisePropertyChanged(() => GCurrentGain);


                // Mirrors to red and blue when synchronized. Equal values stop the nested calls.
                if (SynAdjustEnable)
                {
                    RCurrentGain = value;
                    BCurrentGain = value;
                }
                GetResistor(RInterMode, GInterMode, BInterMode, RGBType.R, RInterModeEnable);

            }
        }

        private ushort _bCurrentGain;

        /// <summary>
        /// The blue gain step, written to register 15 bits 6..0 of the blue channel.
        /// </summary>
        public ushort BCurrentGain
        {
            get => _bCurrentGain;
            set
            {
                if (value == _bCurrentGain)
                {
                    return;
                }

                _bCurrentGain = value;
                List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 15,
                    RGBType = RGBType.B,
                    StartBitIndex = 6,
                    EndBitIndex = 0,
                    Value = CurrentGainToRegValue(value)
                });
                UCPropertyNotify?.Invoke(ucPropertyList);
                RaisePropertyChanged(() => BCurrentGain);


                if (SynAdjustEnable)
                {
                    RCurrentGain = value;
                    GCurrentGain = value;
                }
                GetResistor(RInterMode, GInterMode, BInterMode, RGBType.R, RInterModeEnable);

            }
        }

        private bool synAdjustEnable = false;
        /// <summary>
        /// Register 0 bit 0 with channel type W. SetUCPropertyValue reads it back from the
        /// register's V value. When true, each gain setter copies its value to the other two
        /// channels.
        /// </summary>
        public bool SynAdjustEnable
        {
            get
            {
                return synAdjustEnable;
            }
            set
            {
                if (synAdjustEnable == value)
                {
                    return;
                }
                synAdjustEnable = value;
                List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 0,
                    RGBType = RGBType.W,
                    StartBitIndex = 0,
                    EndBitIndex = 0,
                    Value = (value ? 1 : 0)
                });
                UCPropertyNotify?.Invoke(ucPropertyList);
                RaisePropertyChanged(() => SynAdjustEnable);

            }
        }


        private bool _testGainEnable;
        /// <summary>
        /// There is no equality check. Bits 7 and 4 of register 4 are always written together.
        /// SetAllRegisterToNormalMode reads the flag as true only when both bits are 1, so a sum of
        /// 2.
        /// </summary>
        public bool TestGainEnable
        {
            get => _testGainEnable;
            set
            {
                _testGainEnable = value;
                List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 4,
                    RGBType = RGBType.RGB,
                    StartBitIndex = 7,
                    EndBitIndex = 7,
                    Value = (byte)(value ? 1 : 0)
                });

                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 4,
                    RGBType = RGBType.RGB,
                    StartBitIndex = 4,
                    EndBitIndex = 4,
                    Value = (byte)(value ? 1 : 0)
                });
                UCPropertyNotify?.Invoke(ucPropertyList);

                RaisePropertyChanged(() => TestGainEnable);
            }
        }

        //误差修正系数

        //RGB增益
        //属性
        private byte _rCurrentGainErr;

        /// <summary>
        /// Written as a whole byte to register 2 with channel type W. The setter also updates bits
        /// 7..0 of VRed in group 2 of the receiver card's ChipRegisterGroups. When synchronized,
        /// the other two error gains then take the same value.
        /// </summary>
        public byte RCurrentGainErr
        {
            get
            {
                return _rCurrentGainErr;
            }
            set
            {
                if (value == _rCurrentGainErr)
                {
                    return;
                }
                _rCurrentGainErr = value;
                List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 2,
                    RGBType = RGBType.W,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(ucPropertyList);
                RaisePropertyChanged(() => RCurrentGainErr);
                _reciverCard.ConstData.ChipRegisterGroups[2].VRed = (uint)UIntOperation.SetBitsValue(_reciverCard.ConstData.ChipRegisterGroups[2].VRed, 7, 0, value);


                // Mirroring ends because the green and blue setters return on equal values.
                if (SynAdjustEnableErr)
                {
                    GCurrentGainErr = value;
                    BCurrentGainErr = value;
                }
            }
        }

        private byte _gCurrentGainErr;

        /// <summary>
        /// Register 3 with channel type W, and group 3 of the receiver card's VRed.
        /// </summary>
        public byte GCurrentGainErr
        {
            get { return _gCurrentGainErr; }
            set
            {

                if (value == _gCurrentGainErr)
                {
                    return;
                }
                _gCurrentGainErr = value;

                List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 3,
                    RGBType = RGBType.W,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(ucPropertyList);
                RaisePropertyChanged(() => GCurrentGainErr);
                _reciverCard.ConstData.ChipRegisterGroups[3].VRed = (uint)UIntOperation.SetBitsValue(_reciverCard.ConstData.ChipRegisterGroups[3].VRed, 7, 0, value);

                if (SynAdjustEnableErr)
                {
                    RCurrentGainErr = value;
                    BCurrentGainErr = value;
                }
            }
        }

        private byte _bCurrentGainErr;

        /// <summary>
        /// Register 4 with channel type W, and group 4 of the receiver card's VRed.
        /// </summary>
        public byte BCurrentGainErr 
        {
            get
            {
                return _bCurrentGainErr;
            }
            set
            {
                if (value == _bCurrentGainErr)
                {
                    return;
                }
                _bCurrentGainErr = value;
                List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 4,
                    RGBType = RGBType.W,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(ucPropertyList);
                RaisePropertyChanged(() => BCurrentGainErr);

                _reciverCard.ConstData.ChipRegisterGroups[4].VRed = (uint)UIntOperation.SetBitsValue(_reciverCard.ConstData.ChipRegisterGroups[4].VRed, 7, 0, value);


                if (SynAdjustEnableErr)
                {
                    RCurrentGainErr = value;
                    GCurrentGainErr = value;
                }
            }
        }

        //同步调节
        private bool  _synAdjustEnableErr = false;

        /// <summary>
        /// Register 0 bit 1 with channel type W. There is no equality check, so every assignment
        /// notifies. Loading register 0 sets it and copies it to every sibling panel.
        /// </summary>
        public bool SynAdjustEnableErr
        {
            get
            {
                return _synAdjustEnableErr;
            }
            set
            {
                _synAdjustEnableErr = value;
                List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 0,
                    RGBType = RGBType.W,
                    StartBitIndex = 1,
                    EndBitIndex = 1,
                    Value = (value ? 1 : 0)
                });
                UCPropertyNotify?.Invoke(ucPropertyList);
                RaisePropertyChanged(() => SynAdjustEnableErr);
            }
        }
        #endregion

        #region XML接口

        /// <summary>
        /// Two linear segments. Steps 0..31 give 0.5 + step/64, and steps 32..63 give step/32. So
        /// step 32 is exactly 1.0 and step 63 is 1.96875.
        /// </summary>
        public CurrentGainStepInfo CreateDefineCurrentGainStepInfo()
        {
            CurrentGainStepInfo info = new CurrentGainStepInfo();
            info.TotalStep = 64;
            for (int index = 0; index < info.TotalStep; index++)
            {
                RegistorGainMapping refMapping = new RegistorGainMapping();
                refMapping.RegistorValue = index;
                if (index <= 31)
                {
                    refMapping.CurrentGain = 0.5f + index * 0.015625f;
                    // 0.5 0.515625 0.53125 ... 0.984375
                }
                else
                {
                    // (index + 64) - 64 is just index, so this is index/32. For example, step 40
                    // gives 1.25.
                    refMapping.CurrentGain = ((index + 64) - 64) * 0.03125f;
                    // 1 1.03125 ... 1.96875
                }

                info.GainStepMapping.Add(index, refMapping);
            }
            return info;
        }

        /// <summary>
        /// Returns a 108-step table when RInterModeEnable is set; otherwise it returns the same
        /// 64-step table as CreateDefineCurrentGainStepInfo.
        /// </summary>
        public CurrentGainStepInfo CreateDefineCurrentGainStepInfo2()
        {
            CurrentGainStepInfo info = null;
            if (RInterModeEnable)
            {
                info = new CurrentGainStepInfo();
                info.TotalStep = 108;
                for (int index = 0; index < info.TotalStep; index++)
                {
                    RegistorGainMapping refMapping = new RegistorGainMapping();
                    refMapping.RegistorValue = index;
                    // Steps are 0.00926 apart, so step 107 gives about 0.991.
                    refMapping.CurrentGain = index * 0.00926f;
                    info.GainStepMapping.Add(index, refMapping);
                }
            }
            else
            {

                info = new CurrentGainStepInfo();
                info.TotalStep = 64;
                for (int index = 0; index < info.TotalStep; index++)
                {
                    RegistorGainMapping refMapping = new RegistorGainMapping();
                    refMapping.RegistorValue = index;
                    if (index <= 31)
                    {
                        refMapping.CurrentGain = 0.5f + index * 0.015625f;
                        // 0.5 0.515625 0.53125 ... 0.984375
                    }
                    else
                    {
                        refMapping.CurrentGain = ((index + 64) - 64) * 0.03125f;
                        // 1 1.03125 ... 1.96875
                    }

                    info.GainStepMapping.Add(index, refMapping);
                }
            }

            return info;
        }

        /// <summary>
        /// Returns the fixed 64-step table, not CurrentGainStepInfo2.
        /// </summary>
        public CurrentGainStepInfo GetGainStepInfo()
        {
            return _currentGainStepInfo;
        }

        #endregion

        #region XML接口

        /// <summary>
        /// Refreshes and returns the one cached object. MaxGain 63 and MinGain 0 match the 64-step
        /// table whatever RInterModeEnable holds.
        /// </summary>
        public GainInfo GetGainInfo()
        {
            if (_gainInfo == null)
            {
                _gainInfo = new GainInfo();
            }
            _gainInfo.IsSynAdjust = SynAdjustEnable;
            _gainInfo.RGain = RCurrentGain;
            _gainInfo.GGain = GCurrentGain;
            _gainInfo.BGain = BCurrentGain;

            _gainInfo.MaxGain = 0x3F;
            _gainInfo.MinGain = 0x00;
            return _gainInfo;
        }

        /// <summary>
        /// Applies the sync flag before the gains. With sync on, each gain assignment is mirrored,
        /// so all three end at BGain. For example, R 10, G 20 and B 30 leave all three at 30. A
        /// null argument changes nothing.
        /// </summary>
        public void SetGainInfo(GainInfo gainInfo)
        {
            if (gainInfo == null)
            {
                return;
            }

            _gainInfo = gainInfo;
            SynAdjustEnable = _gainInfo.IsSynAdjust;
            RCurrentGain = (ushort)_gainInfo.RGain;
            GCurrentGain = (ushort)_gainInfo.GGain;
            BCurrentGain = (ushort)_gainInfo.BGain;
        }
        #endregion

        /// <summary>
        /// Step 32 for each channel, which is gain 1.0 in the fixed table. It is sent as register
        /// value 96 while RInterModeEnable is off.
        /// </summary>
        public DefaultGain GetDefaultGain()
        {
            return new DefaultGain
            {
                RLevel = 0x20,
                GLevel = 0x20,
                BLevel = 0x20
            };
        }

        /// <summary>
        /// Encodes a gain step for register 15. With the flag on, step 50 becomes 70. With it off,
        /// step 10 becomes 42 and step 40 becomes 104, skipping the values 64..95.
        /// </summary>
        private ushort CurrentGainToRegValue(ushort gain)
        {
            //根据通用高灰开关打开状态做相应调整 增益寄存器值+20
            if (RInterModeEnable)
            {
                return (ushort)(gain + 20);
            }
            else
            {
                if (gain <= 31)
                {
                    return (ushort)(gain + 32); // 0-31 => 32-63
                }
                return (ushort)(gain + 64); // 32-63 => 96-127
            }

        }

        /// <summary>
        /// Inverse of CurrentGainToRegValue for the current flag. With the flag on, it subtracts
        /// 20, so a raw 70 gives step 50.
        /// </summary>
        private ushort RegValueToCurrentGain(ushort regValue)
        {
            //根据通用高灰开关对应增益寄存器值做相应调整 增益寄存器值-20
            if (RInterModeEnable)
            {
                return (ushort)(regValue - 20);
            }


            #region 切换到增益分布，需要转换老特规中的寄存器值  
            // Raw 32..63 gives steps 0..31, and raw 96..127 gives steps 32..63. For example, raw
            // 100 gives step 36.
            if (regValue <= 63 && regValue >= 32)
            {
                return (ushort)(regValue - 32);
            }
            else if (regValue <= 127 && regValue >= 96)
            {
                return (ushort)(regValue - 64);
            }
            else if (regValue > 127)
            {
                // Values above 127 become the top step, 63.
                return (ushort)(63);
            }
            else if (regValue < 96 && regValue > 63)
            {
                // Raw 64..95 gives steps 32..63. Anything below 32 falls through to step 0.
                return (ushort)(regValue - 32);
            }
            else { return 0; }
            #endregion

        }

        #region    首行暗色补偿级数时的防错逻辑
        /// <summary>
        /// Bound to ClickFailureLEDEliminationEn. It sends every register group of the selected
        /// chip and then six fixed packets carrying the FailureLEDEliminationEn flag. If every
        /// packet succeeds, it sends one more packet that applies the setting.
        /// </summary>
        private void OnUnSetConfig()
        {
            // Without a scan-board accessor there is nothing to send to, so the method logs and
            // stops.
            if (ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor == null)
            {
                LogHelper.WriteLog(new MsgInfo() { Content = "Function = 勾选去坏点", Caption = "SendScanBoardParameters.Instance.Accessor为空", ErrLevel = (ErrLevel)3 });
                return;
            }
            //设置状态寄存器的第3位 自动去除无光点灯
            List<RegisterModel> copyReg = ((ChipAbstract<Chip_ICND2153U_Capability>)CommonConstValue.Instance.ReceiverCardInstance.ChipList[CommonConstValue.Instance.ReceiverCardInstance.SelectChipModelIndex]).Register;
            // Sends one packet per register group of the chip model selected on the receiver card.
            for (int groupIndex = 0; groupIndex < copyReg.Count; groupIndex++)
            {
                List<Register> registers = copyReg[groupIndex].Registers;
                // Each group's registers are packed into bytes by ChipRegisterHelper before
                // sending.
                byte[] registerBytes = ChipRegisterHelper.GetSpecialGroupBytes(registers);
                ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData((IPackage)new PackageRequestV3()
                {
                    // Each group goes to its own address, 8192 (0x2000) apart. For example, group
                    // 2 goes to 0x37004000.
                    ScanboardAddr = (uint)(0x37000000 + groupIndex * 8192),
                    DataThree = registerBytes
                });
            }

            // Six fixed rows sent to the same address. Only the last byte varies: 8 when
            // FailureLEDEliminationEn is set, otherwise 0.
            byte[][] byteArray = new byte[][]
            {
                new byte[]{48,0,0,27,247,(byte)(FailureLEDEliminationEn?8:0) }
                ,new byte[]{50,0,0,27,247,(byte)(FailureLEDEliminationEn?8:0) }
                ,new byte[]{52,0,0,27,247,(byte)(FailureLEDEliminationEn?8:0) }
                ,new byte[]{176,15,32,55,247,(byte)(FailureLEDEliminationEn?8:0) }
                ,new byte[]{178,15,32,55,247,(byte)(FailureLEDEliminationEn?8:0) }
                ,new byte[]{180,15,32,55,247,(byte)(FailureLEDEliminationEn?8:0) },
            };
            // Rows are sent in order, and the loop stops at the first result other than Success.
            foreach (var item in byteArray)
            {
                PackageResult result = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData((IPackage)new PackageRequestV3()
                {
                    ScanboardAddr = 0x010000B5u,
                    DataThree = item
                });
                // On failure, a localized message shows in the wait window for about one second,
                // which blocks the calling thread through Thread.Sleep. The window then closes and
                // the method returns without sending the final packet.
                if (result != PackageResult.Success)
                {
                    Splasher.Status = (ModeBase.GetLangStrEx("发送失败，请检查设备连接状态！", "Device_SendFialPleaseLink"));
                    Splasher.Show(typeof(WaitWindow), false);
                    Thread.Sleep(1000);
                    Splasher.Close();
                    return;
                }
            }
            //发送效果
            ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
            {
                ScanboardAddr = 0x020001A9u,
                DataThree = new byte[] { (byte)(FailureLEDEliminationEn ? 0x55 : 0x54) },
            });
        }
        #endregion


        #region 恢复默认值


        /// <summary>
        /// 设置寄存器默认值
        /// </summary>
        /// <param name="registers"></param>
        private void SetRegisterDefaultValue(List<Register> registers)
        {
            // Logs and returns when there are no registers to reset.
            if (registers == null || registers.Count == 0)
            {
                LogHelper.WriteLog(new MsgInfo() { Content = "Function = OnRestoreDefault", Caption = "2153U芯片RegisterList为空", ErrLevel = (ErrLevel)0 });
                return;
            }
            // The chip type of the first module picks which default receiver card supplies the
            // register defaults.
            var defMod = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
            var defReceiveCard = FourthChipLoader.GetFourthGenerationReceiverCard(ModuleChipTypeHelpher.Parse(defMod));
            // Logs and returns when no default card exists for that chip type, leaving the
            // registers untouched.
            if (defReceiveCard == null)
            {
                LogHelper.WriteLog(new MsgInfo() { Content = "Function = SetRegisterDefaultValue", Caption = "2153U芯片未拿到默认接收卡对象", ErrLevel = (ErrLevel)0 });
                return;
            }
            // The first module's scan type is used for register 0 below.
            int scanType = (int)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            // These fields are read before the defaults overwrite the list, so the current values
            // survive the reset and can be written back.
            int scanTypeValue1 = (int)UIntOperation.GetBitsValue(registers[2].R, 7, 3);
            int scanTypeValue2 = (int)UIntOperation.GetBitsValue(registers[2].R, 2, 1);
            int regValue0 = (int)UIntOperation.GetBitsValue(registers[5].R, 7, 0);
            int regValue1 = (int)UIntOperation.GetBitsValue(registers[1].V, 15, 0);
            int regValue2 = (int)UIntOperation.GetBitsValue(registers[5].V, 7, 0);//首列耦合优化数值第三版
            int regValue3 = (int)UIntOperation.GetBitsValue(registers[5].V, 15, 8);//首列耦合优化数值第一版
            int regValue4 = (int)UIntOperation.GetBitsValue(registers[6].V, 2, 2);//首列耦合优化数值第一版
            int regValue5 = (int)UIntOperation.GetBitsValue(registers[6].R, 6, 5);//首列耦合优化数值第二版
            int regValue6 = (int)UIntOperation.GetBitsValue(registers[19].R, 0, 0);//选择亮色补偿数值第三版
            int regValue7 = (int)UIntOperation.GetBitsValue(registers[6].V, 0, 0);//选择亮色补偿数值第二版
            //Red Green Blue VRed
            RegValueGroup[] regGroups = defReceiveCard.ConstData.ChipRegisterGroups;
            // Copies defaults only as far as both arrays reach, so a shorter default table leaves
            // the remaining registers unchanged.
            int count = Math.Min(registers.Count, regGroups.Length);
            for (int i = 0; i < count; i++)
            {
                // Each register takes its red, green, blue and V values from the matching default
                // group.
                registers[i].R = regGroups[i].Red;
                registers[i].G = regGroups[i].Green;
                registers[i].B = regGroups[i].Blue;
                registers[i].V = regGroups[i].VRed;
            }
            // Register 0 bits 4..0 receive the scan type minus one. For example, a scan type of 16
            // writes 15.
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, (ushort)0, 4, 0, (byte)(scanType - 1));//扫描方式
            // Writes back every field captured above, so the scan settings and coupling values
            // survive the reset.
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, (ushort)2, 7, 3, (byte)scanTypeValue1);
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, (ushort)2, 2, 1, (byte)scanTypeValue2);
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, (ushort)5, 7, 0, (byte)regValue0);
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.W, (ushort)1, 15, 0, (uint)regValue1);
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.W, (ushort)5, 7, 0, (byte)regValue2);//首列耦合优化数值第三版
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.W, (ushort)5, 15, 8, (byte)regValue3);//首列耦合优化数值第一版
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.W, (ushort)6, 2, 2, (byte)regValue4);//首列耦合优化数值第一版
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, (ushort)6, 6, 5, (byte)regValue5);//首列耦合优化数值第二版
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, (ushort)19, 0, 0, (byte)regValue6);//选择亮色补偿数值第三版
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.W, (ushort)6, 0, 0, (byte)regValue7);//选择亮色补偿数值第二版
            // Reloads every property from the reset registers, which also makes this list the
            // RegisterList. Setters whose values change pass the defaults through UCPropertyNotify
            // before the success message appears.
            SetAllRegisterToNormalMode(registers);
            Controls.MessageBox.NovaMessageBox.Show(ModeBase.GetLangStrEx("恢复默认值成功!", "Chip_RestoreDefaultSuccess"));
        }

        #endregion

        #region BaseUI

        /// <summary>
        /// Created on first access and cached. It runs the bad-point setup through
        /// _getBadPointHelper.
        /// </summary>
        public RelayCommand BtnSettingConfig
        {
            get
            {
                if (_btnSettingConfig == null)
                {
                    _btnSettingConfig = new RelayCommand(() =>
                    {
                        this._getBadPointHelper.OnButtonSetConfig(ChipHelper.GetBadPoint(), null);
                    }, false);
                }
                return _btnSettingConfig;
            }
        }

        private RelayCommand _btnSettingConfig;

        /// <summary>
        /// Created on first access and cached. It sends the current FailureLEDEliminationEn state
        /// through OnUnSetConfig.
        /// </summary>
        public RelayCommand ClickFailureLEDEliminationEn
        {
            get
            {
                if (_clickFailureLEDEliminationEn == null)
                {
                    _clickFailureLEDEliminationEn = new RelayCommand(() =>
                    {
                        OnUnSetConfig();
                    }, false);
                }
                return _clickFailureLEDEliminationEn;
            }
        }
        private RelayCommand _clickFailureLEDEliminationEn;
        /// <summary>
        /// Created on first access and cached. It resets RegisterList, and SetRegisterDefaultValue
        /// logs and returns when that list is null or empty.
        /// </summary>
        public RelayCommand BtnSettingDefault
        {
            get
            {
                if (_btnSettingDefault == null)
                {
                    _btnSettingDefault = new RelayCommand(() =>
                    {
                        SetRegisterDefaultValue(RegisterList);
                    }, false);
                }
                return _btnSettingDefault;
            }
        }
        private RelayCommand _btnSettingDefault;
        #endregion 

        /// <summary>
        /// Decodes one register into the properties that own its bits. Because the property setters
        /// run, any value that changes is also passed through UCPropertyNotify. It returns for a
        /// null register, an Index below 1, or no RegisterList.
        /// </summary>
        public void SetUCPropertyValue(Register register)
        {
            if (register == null || register.Index < 1 || RegisterList == null)
            {
                return;
            }

            // Refreshes the coupling limit before any coupling values are decoded, so the clamps
            // in those setters use register 5 as it is now.
            MaxCoupling = (int) UIntOperation.GetBitsValue(RegisterList[5].R, 7, 0);
            // Register.Index is one-based, while the cases and UCPropertyNotifyModel.Index are
            // zero-based.
            int index = register.Index - 1;
            switch (index)
            {
                case 0:
                    {
                        LowAshUniformity = (byte)(UIntOperation.GetBitsValue(register.R, 6, 5));
                        SynAdjustEnable = UIntOperation.GetBitsValue(register.V, 0, 0) != 0;
                        SynAdjustEnableErr = UIntOperation.GetBitsValue(register.V, 1, 1) != 0;

                        // The sync flag is shared across panels, so each sibling view model
                        // receives this panel's value.
                        if (ListTransfer != null)
                        {
                            for (int i = 0; i < ListTransfer.Count; i++)
                            {
                                UserControl userControl = ListTransfer[i].UC_Resister;
                                UC_ICND2153U_ExtendViewModel viewModel = (UC_ICND2153U_ExtendViewModel)userControl.DataContext;
                                viewModel.SynAdjustEnableErr = SynAdjustEnableErr;
                            }
                        }
                    }
                    break;
                case 2:
                    {
                        // Reads V bits 6..0 (0..127) and copies the result into each sibling
                        // panel.
                        RCurrentGainErr = (byte)UIntOperation.GetBitsValue(register.V, 6, 0);
                        if (ListTransfer != null)
                        {
                            for (int i = 0; i < ListTransfer.Count; i++)
                            {
                                UserControl userControl = ListTransfer[i].UC_Resister;
                                UC_ICND2153U_ExtendViewModel viewModel = (UC_ICND2153U_ExtendViewModel)userControl.DataContext;
                                viewModel.RCurrentGainErr = RCurrentGainErr;
                            }
                        }
                    }
                    break;
                case 3:
                    {
                        GCurrentGainErr = (byte)UIntOperation.GetBitsValue(register.V, 6, 0);
                        if (ListTransfer != null)
                        {
                            for (int i = 0; i < ListTransfer.Count; i++)
                            {
                                UserControl userControl = ListTransfer[i].UC_Resister;
                                UC_ICND2153U_ExtendViewModel viewModel = (UC_ICND2153U_ExtendViewModel)userControl.DataContext;
                                viewModel.GCurrentGainErr = GCurrentGainErr;
                            }
                        }
                    }
                    break;
                case 4:
                    {
                        BCurrentGainErr = (byte)UIntOperation.GetBitsValue(register.V, 6, 0);
                        if (ListTransfer != null)
                        {
                            for (int i = 0; i < ListTransfer.Count; i++)
                            {
                                UserControl userControl = ListTransfer[i].UC_Resister;
                                UC_ICND2153U_ExtendViewModel viewModel = (UC_ICND2153U_ExtendViewModel)userControl.DataContext;
                                viewModel.BCurrentGainErr = BCurrentGainErr;
                            }
                        }
                    }
                    break;
                case 6:
                    {
                        // All three register 6 flags are read from the red value.
                        RLineDarkCompensationMode = UIntOperation.GetBitsValue(register.R, 1, 1) != 0;
                        RCouplingOptimizationFirstEnable = UIntOperation.GetBitsValue(register.R, 4, 4) != 0;
                        FailureLEDEliminationEn = UIntOperation.GetBitsValue(register.R, 3, 3) != 0;
                        if (ListTransfer != null)
                        {
                            for (int i = 0; i < ListTransfer.Count; i++)
                            {
                                UserControl userControl = ListTransfer[i].UC_Resister;
                                UC_ICND2153U_ExtendViewModel viewModel = (UC_ICND2153U_ExtendViewModel)userControl.DataContext;
                                viewModel.FailureLEDEliminationEn = FailureLEDEliminationEn;
                            }
                        }
                    }
                    break;
                case 7:
                    {
                        // These assignments pass through the clamp against the MaxCoupling value
                        // just refreshed.
                        RCouplingOptimizationFirst = (byte)UIntOperation.GetBitsValue(register.R, 7, 0);
                        GCouplingOptimizationFirst = (byte)UIntOperation.GetBitsValue(register.G, 7, 0);
                        BCouplingOptimizationFirst = (byte)UIntOperation.GetBitsValue(register.B, 7, 0);
                    }
                    break;
                case 8:
                    {
                        RShadowEliminationTime = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                        GShadowEliminationTime = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                        BShadowEliminationTime = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    }
                    break;
                case 9:
                    {
                        RLowGrayFirstLineDarkCompsentionTime = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                        GLowGrayFirstLineDarkCompsentionTime = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                        BLowGrayFirstLineDarkCompsentionTime = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    }
                    break;
                case 10:
                    {
                        // Only the high part of the low-ash composite is here. Case 20 supplies
                        // the low part and recomposes the value from RegisterList.
                        RLowAshColorHigh = (byte)UIntOperation.GetBitsValue(register.R, 4, 4);
                        GLowAshColorHigh = (byte)UIntOperation.GetBitsValue(register.G, 4, 4);
                        BLowAshColorHigh = (byte)UIntOperation.GetBitsValue(register.B, 4, 4);
                    }
                    break;
                case 11:
                    {
                        RCouplingOptimizationFirstB = (byte)UIntOperation.GetBitsValue(register.R, 7, 0);
                        GCouplingOptimizationFirstB = (byte)UIntOperation.GetBitsValue(register.G, 7, 0);
                        BCouplingOptimizationFirstB = (byte)UIntOperation.GetBitsValue(register.B, 7, 0);
                    }
                    break;
                case 13:
                    {
                        // Register values other than 16, 32 and 79 decode to mode 3.
                        RInterMode = GetRegToInterModeVal((byte)UIntOperation.GetBitsValue(register.R, 6, 0));
                        GInterMode = GetRegToInterModeVal((byte)UIntOperation.GetBitsValue(register.G, 6, 0));
                        BInterMode = GetRegToInterModeVal((byte)UIntOperation.GetBitsValue(register.B, 6, 0));


                    }
                    break;
                case 14:
                    {
                        RFineTuningEnable = UIntOperation.GetBitsValue(register.R, 4, 4) != 0;
                        GFineTuningEnable = UIntOperation.GetBitsValue(register.G, 4, 4) != 0;
                        BFineTuningEnable = UIntOperation.GetBitsValue(register.B, 4, 4) != 0;
                        RLowGrayFirstLineDarkCompsention = (byte)UIntOperation.GetBitsValue(register.R, 3, 0);
                        GLowGrayFirstLineDarkCompsention = (byte)UIntOperation.GetBitsValue(register.G, 3, 0);
                        BLowGrayFirstLineDarkCompsention = (byte)UIntOperation.GetBitsValue(register.B, 3, 0);
                    }
                    break;
                case 15:
                    {
                        // Uses whatever RInterModeEnable holds at this moment. Case 20 comes later
                        // in the load order and re-derives these gains when it reassigns the flag.
                        RCurrentGain = RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(register.R, 6, 0));
                        GCurrentGain = RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(register.G, 6, 0));
                        BCurrentGain = RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(register.B, 6, 0));

                    }
                    break;
                case 16:
                    {
                        SelectedRSlowlyOpen = (byte)UIntOperation.GetBitsValue(register.R, 7, 6);
                        SelectedGSlowlyOpen = (byte)UIntOperation.GetBitsValue(register.G, 7, 6);
                        SelectedBSlowlyOpen = (byte)UIntOperation.GetBitsValue(register.B, 7, 6);

                        SelectedRKneeVoltage = (int)UIntOperation.GetBitsValue(register.R, 3, 2);
                        SelectedGKneeVoltage = (int)UIntOperation.GetBitsValue(register.G, 3, 2);
                        SelectedBKneeVoltage = (int)UIntOperation.GetBitsValue(register.B, 3, 2);
                    }
                    break;
                case 17:
                    {
                        // Undoes the inversion in the level setters. For example, a raw 12 shows
                        // as level 3.
                        RShadowEliminationLevel = (byte)(15 - UIntOperation.GetBitsValue(register.R, 3, 0));
                        GShadowEliminationLevel = (byte)(15 - UIntOperation.GetBitsValue(register.G, 3, 0));
                        BShadowEliminationLevel = (byte)(15 - UIntOperation.GetBitsValue(register.B, 3, 0));

                        RCouplingOptimizationSecond = (byte)UIntOperation.GetBitsValue(register.R, 7, 4);
                        GCouplingOptimizationSecond = (byte)UIntOperation.GetBitsValue(register.G, 7, 4);
                        BCouplingOptimizationSecond = (byte)UIntOperation.GetBitsValue(register.B, 7, 4);
                    }
                    break;
                case 18:
                    {
                        RCouplingOptimizationEnable = UIntOperation.GetBitsValue(register.R, 6, 6) != 0;
                        REnableCouplingToAdjust2 = UIntOperation.GetBitsValue(register.R, 5, 5) != 0;
                        GEnableCouplingToAdjust2 = UIntOperation.GetBitsValue(register.G, 5, 5) != 0;
                        BEnableCouplingToAdjust2 = UIntOperation.GetBitsValue(register.B, 5, 5) != 0;
                    }
                    break;
                case 20:
                    {
                        RLowAshColorLow = (byte)UIntOperation.GetBitsValue(register.R, 2, 0);
                        GLowAshColorLow = (byte)UIntOperation.GetBitsValue(register.G, 2, 0);
                        BLowAshColorLow = (byte)UIntOperation.GetBitsValue(register.B, 2, 0);
                        // Assigning the flag re-reads register 15 under the matching mapping, so
                        // gains decoded earlier in the pass are corrected here.
                        RInterModeEnable = UIntOperation.GetBitsValue(register.R, 3, 3) != 0;
                    }
                    break;
                case 22:
                    // The mode value comes from bits 2..1 of the red channel. Raw values 2 and 3
                    // become modes 1 and 2.
                    HighGrayMode = GetRegToHighGray((byte)UIntOperation.GetBitsValue(register.R, 2, 1));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Always throws NotSupportedException.
        /// </summary>
        public void UpdateDataFromRecvcard()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Loads a full register list into the panel. It needs at least 23 registers, because
        /// registers[22] is read directly. Null or empty lists are ignored.
        /// </summary>
        public void SetAllRegisterToNormalMode(List<Register> registers)
        {
            if (registers == null || registers.Count <= 0)
            {
                return;
            }

            // Stored first, because SetUCPropertyValue and several setters index RegisterList
            // while decoding.
            RegisterList = registers;
            // Registers are decoded in list order, so register 20 (RInterModeEnable) comes after
            // register 15 (gains) and re-derives them.
            foreach (Register register in registers)
            {
                SetUCPropertyValue(register);
            }

            // Registers 4 and 22 are decoded here rather than in SetUCPropertyValue, because the
            // mode needs both at once.
            LowGrayHighRefMode = GetSelectHighGrayMode(registers);

            // True only when bits 7 and 4 of register 4 are both set.
            TestGainEnable = (UIntOperation.GetBitsValue(registers[4].R, 7, 7)
                + UIntOperation.GetBitsValue(registers[4].R, 4, 4)) == 2;
            // Register 19 is decoded last, into the three energy-mode selections.
            UpdateSaveingEnergyMode(registers);
        }

        #region 初始化

        /// <summary>
        /// Each slow-open list gets 0..3, the four values a two-bit field can hold.
        /// </summary>
        private void InitSlowOpenItemList()
        {
            RSlowlyOpenItemList = new ObservableCollection<int>();

            GSlowlyOpenItemList = new ObservableCollection<int>();

            BSlowlyOpenItemList = new ObservableCollection<int>();

            for (int i = 0; i < 4; i++)
            {
                RSlowlyOpenItemList.Add(i);

                GSlowlyOpenItemList.Add(i);

                BSlowlyOpenItemList.Add(i);
            }
        }

        /// <summary>
        /// Three localized energy options per channel. Their order must match the mode numbers 0..2
        /// used by the energy setters.
        /// </summary>
        private void InitBlackScreenModeList()
        {
            RBlackScreenEnergyList = new ObservableCollection<string>()
            {
                ModeBase.GetLangStrEx("效果优先", "chip_EffectFirst"),
                ModeBase.GetLangStrEx("性能优先", "chip_EffectFirst1"),
                ModeBase.GetLangStrEx("节能优先", "chip_EffectFirst2"),
            };
            GBlackScreenEnergyList = new ObservableCollection<string>()
            {
                ModeBase.GetLangStrEx("效果优先", "chip_EffectFirst"),
                ModeBase.GetLangStrEx("性能优先", "chip_EffectFirst1"),
                ModeBase.GetLangStrEx("节能优先", "chip_EffectFirst2"),
            };
            BBlackScreenEnergyList = new ObservableCollection<string>()
            {
                ModeBase.GetLangStrEx("效果优先", "chip_EffectFirst"),
                ModeBase.GetLangStrEx("性能优先", "chip_EffectFirst1"),
                ModeBase.GetLangStrEx("节能优先", "chip_EffectFirst2"),
            };
        }

        /// <summary>
        /// Each knee-voltage list gets 0..3, matching the two-bit field.
        /// </summary>
        private void InitKneeVoltageItemList()
        {
            RKneeVoltageItemList = new ObservableCollection<int>();

            GKneeVoltageItemList = new ObservableCollection<int>();

            BKneeVoltageItemList = new ObservableCollection<int>();

            for (int i = 0; i < 4; i++)
            {
                RKneeVoltageItemList.Add(i);

                GKneeVoltageItemList.Add(i);

                BKneeVoltageItemList.Add(i);
            }
        }

        /// <summary>
        /// Four localized entries whose position is the mode number HighGrayModeToRegValue encodes.
        /// </summary>
        private void InitLowGrayHighRefItemList()
        {
            LowGrayHighRefList = new ObservableCollection<string>()
            {
                ModeBase.GetLangStrEx("不开启", "chip_UnOpen"),
                ModeBase.GetLangStrEx("模式1", "chip_Module1"),
                ModeBase.GetLangStrEx("模式2", "chip_Module2"),
                ModeBase.GetLangStrEx("模式3", "chip_Module3"),
            };
        }

        /// <summary>
        /// Three localized entries matching the modes SetHighGrayValueToReg encodes.
        /// </summary>
        private void InitHighGrayItemList()
        {
            HighGrayList = new ObservableCollection<string>()
            {
                ModeBase.GetLangStrEx("不开启", "chip_UnOpen"),
                ModeBase.GetLangStrEx("模式1", "chip_Module1"),
                ModeBase.GetLangStrEx("模式2", "chip_Module2"),
            };
        }

        #region Help

        /// <summary>
        /// Decodes LowGrayHighRefMode from register 4 bits 1..0 and register 22 bits 5..4.
        /// </summary>
        private int GetSelectHighGrayMode(List<Register> registers)
        {
            UInt32 functionReqValue = 0;
            UInt32 functionValue = 0;
            functionReqValue = registers[4].R;
            functionValue = registers[22].R;
            // The pairs (0,0), (2,1) and (3,2) give modes 0, 1 and 2.
            if (UIntOperation.GetBitsValue(functionReqValue, 1, 0) == 0 && UIntOperation.GetBitsValue(functionValue, 5, 4) == 0)
            {
                return 0;
            }
            else if (UIntOperation.GetBitsValue(functionReqValue, 1, 0) == 2 && UIntOperation.GetBitsValue(functionValue, 5, 4) == 1)
            {
                return 1;
            }
            else if (UIntOperation.GetBitsValue(functionReqValue, 1, 0) == 3 && UIntOperation.GetBitsValue(functionValue, 5, 4) == 2)
            {
                return 2;
            }
            else
            {
                // Every other pair gives mode 3, including (3,3), which HighGrayModeToRegValue
                // writes for mode 3.
                return 3;
            }
        }

        /// <summary>
        /// Encodes LowGrayHighRefMode as two fields sent in one callback. Register 4 bits 1..0 get
        /// 0 for mode 0, 2 for mode 1, and 3 otherwise. Register 22 bits 5..4 get the mode number
        /// itself.
        /// </summary>
        private void HighGrayModeToRegValue(RGBType rGBType, int value)
        {
            // Skipped while UpdateLanguage is rebuilding the lists.
            if (!isEnableLanguage)
            {
                var ucPropertyList = new List<UCPropertyNotifyModel>();
                // Only chosen when the mode is not 0. For example, mode 2 sends 3 to register 4
                // and 2 to register 22.
                var functionValue = value == 1 ? 2 : 3;
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 4,
                    RGBType = rGBType,
                    StartBitIndex = 1,
                    EndBitIndex = 0,
                    Value = value == 0 ? 0 : functionValue
                });
                ucPropertyList.Add(new UCPropertyNotifyModel()
                {
                    Index = 22,
                    RGBType = rGBType,
                    StartBitIndex = 5,
                    EndBitIndex = 4,
                    Value = value
                });
                UCPropertyNotify?.Invoke(ucPropertyList);
            }
        }

        /// <summary>
        /// Mode 1 gives 2, mode 2 gives 3, and everything else gives 0.
        /// </summary>
        private int SetHighGrayValueToReg(int value)
        {
            if (value == 1)
            {
                return 2;
            }
            else if (value == 2)
            {
                return 3;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Raw 2 gives mode 1 and raw 3 gives mode 2. Raw 0 and 1 are returned as they are.
        /// </summary>
        private int GetRegToHighGray(byte reg)
        {
            if (reg == 2)
            {
                return 1;
            }
            else if (reg == 3)
            {
                return 2;
            }
            return reg;
        }

        /// <summary>
        /// 初始化节能模式
        /// </summary>
        /// <param name="regList">寄存器</param>
        private void UpdateSaveingEnergyMode(List<Register> regList)
        {
            // Ignores null or empty lists; otherwise register 19 must exist.
            if (regList == null || regList.Count <= 0)
            {
                return;
            }

            // Counts the set bits among 2, 4 and 5 of the red channel. 0 means mode 0, 2 means
            // mode 1, and 3 means mode 2.
            var rEnergyModeValue = UIntOperation.GetBitsValue(regList[19].R, 2, 2)
                + UIntOperation.GetBitsValue(regList[19].R, 4, 4)
                + UIntOperation.GetBitsValue(regList[19].R, 5, 5);
            // A count of 1 matches no mode and leaves the current selection unchanged.
            if (rEnergyModeValue == 2)
            {
                RSelectedEnergyMode = 1;
            }
            else if (rEnergyModeValue == 3)
            {
                RSelectedEnergyMode = 2;
            }
            else if (rEnergyModeValue == 0)
            {
                RSelectedEnergyMode = 0;
            }
            // Same set-bit count and mapping for the green channel.
            var gEnergyModeValue = UIntOperation.GetBitsValue(regList[19].G, 2, 2)
                           + UIntOperation.GetBitsValue(regList[19].G, 4, 4)
                           + UIntOperation.GetBitsValue(regList[19].G, 5, 5);
            if (gEnergyModeValue == 2)
            { GSelectedEnergyMode = 1; }
            else if (gEnergyModeValue == 3)
            { GSelectedEnergyMode = 2; }
            else if (gEnergyModeValue == 0)
            {
                GSelectedEnergyMode = 0;
            }
            // Same set-bit count and mapping for the blue channel.
            var bEnergyModeValue = UIntOperation.GetBitsValue(regList[19].B, 2, 2)
                + UIntOperation.GetBitsValue(regList[19].B, 4, 4)
                + UIntOperation.GetBitsValue(regList[19].B, 5, 5);
            if (bEnergyModeValue == 2)
            { BSelectedEnergyMode = 1; }
            else if (bEnergyModeValue == 3)
            { BSelectedEnergyMode = 2; }
            else if (bEnergyModeValue == 0)
            {
                BSelectedEnergyMode = 0;
            }
        }

        #endregion  
        #endregion

        /// <summary>
        /// 销毁对象的引用
        /// </summary>
        public void ClearReferences()
        {
            // Drops the register list, the callback and the sibling list, and detaches the
            // language handler, exactly as the finalizer does.
            RegisterList = null;
            UCPropertyNotify = null;
            ListTransfer = null;
            ConstValue.SwitchLanguage -= UpdateLanguage;
        }

    }
}
