/*
 * Exposes one chip's extended settings to a bound view and turns each edit into requests to change
 * bit fields of chip registers. Most register-backed setters follow one path: a repeated value is
 * ignored, the new value is stored, and a list of UCPropertyNotifyModel entries is built naming
 * the register Index, the channel (R, G, B or All) and the bit range from StartBitIndex down to
 * EndBitIndex. That list is passed to the UCPropertyNotify callback, and PropertyChanged is raised
 * last. Some setters reshape the value first, by inverting it, looking it up in reverseMapping, or
 * clamping it and splitting it across two registers. RegisterList is read only through
 * MaxCoupling, which CouplingToAdjust1R also consults, so the owner must fill that list before the
 * coupling limit is used, while UCPropertyNotify may be left unset.
 */
using ChipCommon;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object.ChipCommonData;
using Nova.DMLayer.Object.XxController;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SI.ControllerMode;
using ICND3069;
using Nova.PDLayer.Plugins.Common.BitMask;
using Nova.DMLayer.Common.Logging;
using Nova.SILayer.HardwareWrapper;
using Newtonsoft.Json;

namespace Chip_ICND3069_ND_Pro.ExtendProperties
{
    public partial class UC_ICND3069_ND_ExtendViewModel:ViewModelBase, IUCPropertyNotify, IChipCurrentGain
    {
        /// <summary>
        /// The JsonIgnore attribute applies only to _currentGainStepInfo, the declaration directly
        /// below it; none of the neighbouring fields carry it.
        /// </summary>
        [JsonIgnore]
        private CurrentGainStepInfo _currentGainStepInfo;
        /// <summary>
        /// Backing field for CurrentGainStepInfo2; its setter stores whatever it is given,
        /// including null, without comparing it to the old value first.
        /// </summary>
        private CurrentGainStepInfo _CurrentGainStepInfo2;
        private GainInfo _gainInfo;
        private ObservableCollection<ComboBoxDataSet> _irefGain_ItemSource;
        /// <summary>
        /// Backing fields for ShadowEliminationLevelR/G/B and ShadowEliminationTimeR/G/B. They hold
        /// the value as the view shows it; the level setters send the inverse of that value to the
        /// register.
        /// </summary>
        private byte _shadowEliminationLevelR;
        private byte _shadowEliminationLevelG;
        private byte _shadowEliminationLevelB;
        private byte _shadowEliminationTimeR;
        private byte _shadowEliminationTimeG;
        private byte _shadowEliminationTimeB;
        /// <summary>
        /// Backs LowAshUniformity in spite of the R suffix; that property writes a single field
        /// shared by all channels.
        /// </summary>
        private byte _lowAshUniformityR;
        /// <summary>
        /// Backing fields for TheFirstSweepDarkCompensationR/G/B, stored and sent unchanged.
        /// </summary>
        private byte _theFirstSweepDarkCompensationR;
        private byte _theFirstSweepDarkCompensationG;
        private byte _theFirstSweepDarkCompensationB;
        /// <summary>
        /// Backs TheFirstLineEn, a single enable bit written for all channels at once.
        /// </summary>
        private bool _theFirstLineEnR;
        /// <summary>
        /// Backing fields for the per-channel first-line compensation time, Tuning1 and Tuning2
        /// properties, each stored as the view shows it.
        /// </summary>
        private byte _theFirstLineSlantsDarkCompensationTimeR;
        private byte _theFirstLineSlantsDarkCompensationTimeG;
        private byte _theFirstLineSlantsDarkCompensationTimeB;
        private byte _theFirstLineSlantsDarkCompensationTuning1R;
        private byte _theFirstLineSlantsDarkCompensationTuning1G;
        private byte _theFirstLineSlantsDarkCompensationTuning1B;
        private byte _theFirstLineSlantsDarkCompensationTuning2R;
        private byte _theFirstLineSlantsDarkCompensationTuning2G;
        private byte _theFirstLineSlantsDarkCompensationTuning2B;
        /// <summary>
        /// Backs EnableCoupling, a single enable bit written for all channels at once.
        /// </summary>
        private bool _enableCouplingR;
        /// <summary>
        /// Holds the last limit computed by the MaxCoupling getter or assigned through its setter.
        /// The getter overwrites it on every read, so an assigned value does not persist as an
        /// override.
        /// </summary>
        private int _maxCoupling;
        /// <summary>
        /// _couplingToAdjust1A holds the CouplingToAdjust1R value after it has been clamped to
        /// MaxCoupling.
        /// </summary>
        private int _couplingToAdjust1A;
        private int _couplingToAdjust1G;
        private int _couplingToAdjust1B;
        private bool _enableCouplingToAdjust1R;
        private bool _enableCouplingToAdjust1G;
        private bool _enableCouplingToAdjust1B;
        private int _EnableCouplingToAdjust1A;
        private int _EnableCouplingToAdjust1G;
        private int _EnableCouplingToAdjust1B;
        private bool _enableCouplingToAdjust2R;
        private bool _enableCouplingToAdjust2G;
        private bool _enableCouplingToAdjust2B;
        private byte _couplingToAdjust2A;
        private byte _couplingToAdjust2G;
        private byte _couplingToAdjust2B;
        private int _EnableCouplingToAdjust2A;
        private int _EnableCouplingToAdjust2G;
        private int _EnableCouplingToAdjust2B;
        private byte _LowAshColorCastCompensationFronR;
        private byte _LowAshColorCastCompensationFronG;
        private byte _LowAshColorCastCompensationFronB;
        private byte _LowAshColorCastCompensationFron1R;
        private byte _LowAshColorCastCompensationFron1G;
        private byte _LowAshColorCastCompensationFron1B;
        private byte _LowAshColorCastCompensationFron2R;
        private byte _LowAshColorCastCompensationFron2G;
        private byte _LowAshColorCastCompensationFron2B;
        private byte _lowAshColorCastCompensation1R;
        private byte _lowAshColorCastCompensation1G;
        private byte _lowAshColorCastCompensation1B;
        private byte _lowAshColorCastCompensation2R;
        private byte _lowAshColorCastCompensation2G;
        private byte _lowAshColorCastCompensation2B;
        private byte _lowAshColorCastCompensation3R;
        private byte _lowAshColorCastCompensation3G;
        private byte _lowAshColorCastCompensation3B;
        private byte _lowAshColorCastCompensation4R;
        private byte _lowAshColorCastCompensation4G;
        private byte _lowAshColorCastCompensation4B;
        private byte _lowAshColorCastCompensation5R;
        private byte _lowAshColorCastCompensation5G;
        private byte _lowAshColorCastCompensation5B;
        private byte _lowAshColorCastCompensation6R;
        private byte _lowAshColorCastCompensation6G;
        private byte _lowAshColorCastCompensation6B;
        private byte _lowAshColorCastCompensation7R;
        private byte _lowAshColorCastCompensation7G;
        private byte _lowAshColorCastCompensation7B;
        private byte _lowAshColorCastCompensation8R;
        private byte _lowAshColorCastCompensation8G;
        private byte _lowAshColorCastCompensation8B;
        private byte _lowAshColorCastCompensation9R;
        private byte _lowAshColorCastCompensation9G;
        private byte _lowAshColorCastCompensation9B;
        private byte _lowAshColorCastCompensation10R;
        private byte _lowAshColorCastCompensation10G;
        private byte _lowAshColorCastCompensation10B;
        private byte _lowAshTwoLevelCompensation1R;
        private byte _lowAshTwoLevelCompensation1G;
        private byte _lowAshTwoLevelCompensation1B;
        private byte _lowAshTwoLevelCompensation2R;
        private byte _lowAshTwoLevelCompensation2G;
        private byte _lowAshTwoLevelCompensation2B;
        private byte _lowAshTwoLevelCompensation3R;
        private byte _lowAshTwoLevelCompensation3G;
        private byte _lowAshTwoLevelCompensation3B;
        private byte _slowlyOpenR;
        private byte _slowlyOpenG;
        private byte _slowlyOpenB;
        private bool _slowlyOpenEnableR;
        private bool _slowlyOpenEnableG;
        private bool _slowlyOpenEnableB;
        private byte _kneeVoltageR;
        private byte _kneeVoltageG;
        private byte _kneeVoltageB;
        private bool _testGainEnR;
        private byte _electricityAmendR;
        private byte _electricityAmendG;
        private byte _electricityAmendB;
        private byte _blackEnergySavingR;
        private byte _blackEnergySavingRLow;
        private byte _blackEnergySavingRMid;
        private byte _blackEnergySavingRHigh;
        private byte _blackEnergySavingG;
        private byte _blackEnergySavingGLow;
        private byte _blackEnergySavingGMid;
        private byte _blackEnergySavingGHigh;
        private byte _blackEnergySavingB;
        private byte _blackEnergySavingBLow;
        private byte _blackEnergySavingBMid;
        private byte _blackEnergySavingBHigh;
        private byte _highRefreshModeR;
        private ushort _rCurrentGain;
        private ushort _gCurrentGain;
        private ushort _bCurrentGain;
        bool synAdjustEnable;
        private byte _rCurrentGainErr;
        private byte _gCurrentGainErr;
        private byte _bCurrentGainErr;
        private int _iref;
        private bool _openHotSwapProtect;
        private bool _enableToRemoveBadPoints;
        private bool _horizontalStripesImproveEn;
        private bool _couplingToAdjustTimeEnR;
        private bool _couplingToAdjustTimeEnG;
        private bool _couplingToAdjustTimeEnB;
        private bool _rCrossOptimization;
        private bool _gCrossOptimization;
        private bool _bCrossOptimization;
        private RelayCommand _btnSettingConfig;
        private RelayCommand _clickFailureLEDEliminationEn;
        private RelayCommand _btnSettingDefault;

        /// <summary>
        /// Register snapshot read by MaxCoupling through entries 5 and 12 and their R member. The
        /// list must be assigned and hold at least 13 entries before that getter runs, or the index
        /// access throws.
        /// </summary>
        public List<Register> RegisterList { get; set; }
        /// <summary>
        /// Receives each setter's list of bit-field changes. Every setter invokes it with ?., so a
        /// null callback only skips the register-side request while the field update and
        /// PropertyChanged still happen.
        /// </summary>
        public Action<List<UCPropertyNotifyModel>> UCPropertyNotify { get; set; }

        public List<RegisterModel> ListTransfer { get; set; }

        /// <summary>
        /// Unlike the register-backed setters below, this setter and the ones for
        /// CurrentGainStepInfo2 and the combo-box sources raise PropertyChanged on every
        /// assignment, even when the same value is assigned again, and send nothing through
        /// UCPropertyNotify.
        /// </summary>
        public CurrentGainStepInfo CurrentGainStepInfo
        {
            get { return _currentGainStepInfo; }
            set
            {
                _currentGainStepInfo = value;
                RaisePropertyChanged("CurrentGainStepInfo");
            }
        }

        public CurrentGainStepInfo CurrentGainStepInfo2
        {
            get { return _CurrentGainStepInfo2; }
            set
            {
                _CurrentGainStepInfo2 = value;
                RaisePropertyChanged("CurrentGainStepInfo2");
            }
        }

        /// <summary>
        /// Assigning a new collection replaces the list the combo box shows; changes inside the
        /// existing collection are reported by ObservableCollection itself, not by this setter.
        /// </summary>
        public ObservableCollection<ComboBoxDataSet> IrefGain_ItemSource
        {
            get => _irefGain_ItemSource;
            set
            {
                _irefGain_ItemSource = value;
                RaisePropertyChanged("IrefGain_ItemSource");
            }
        }

        /// <summary>
        /// The three per-channel item sources below follow the same pattern: each assignment stores
        /// the collection and raises PropertyChanged with that property's name.
        /// </summary>
        public ObservableCollection<ComboBoxDataSet> BlackScreenEnergySavingR_ItemSource
        {
            get => _blackScreenEnergySavingR_ItemSource;
            set
            {
                _blackScreenEnergySavingR_ItemSource = value;
                RaisePropertyChanged("BlackScreenEnergySavingR_ItemSource");
            }
        }

        public ObservableCollection<ComboBoxDataSet> BlackScreenEnergySavingG_ItemSource
        {
            get => _blackScreenEnergySavingG_ItemSource;
            set
            {
                _blackScreenEnergySavingG_ItemSource = value;
                RaisePropertyChanged("BlackScreenEnergySavingG_ItemSource");
            }
        }

        public ObservableCollection<ComboBoxDataSet> BlackScreenEnergySavingB_ItemSource
        {
            get => _blackScreenEnergySavingB_ItemSource;
            set
            {
                _blackScreenEnergySavingB_ItemSource = value;
                RaisePropertyChanged("BlackScreenEnergySavingB_ItemSource");
            }
        }

        #region 杂点消除界面

        /// <summary>
        /// 杂点消除特征电压(R/UR)
        /// </summary>
        public byte ShadowEliminationLevelR
        {
            get => _shadowEliminationLevelR;
            set
            {
                // Re-setting the current value returns here, so no register request is built and
                // no PropertyChanged is raised; re-binding a control to an unchanged value
                // therefore sends nothing to the chip.
                if (value == _shadowEliminationLevelR)
                {
                    return;
                }
                _shadowEliminationLevelR = value;
                // A new list is built on each change. Here it holds one entry, because the whole
                // field lives in one register.
                var propertyNotifyModels = new List<UCPropertyNotifyModel>();
                // Register 25, R channel, bits 4 down to 0: a five-bit field, with StartBitIndex
                // as the high bit. The value sent is inverted as 31 - value, so a view value of 0
                // becomes 31 and a view value of 31 becomes 0.
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 25,
                    RGBType = RGBType.R,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = 31 - value
                });
                // The callback receives the models before the view is told of the change. If the
                // callback throws, the field already holds the new value but PropertyChanged is
                // never raised.
                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged("ShadowEliminationLevelR");
            }
        }

        /// <summary>
        /// 杂点消除特征电压(G)
        /// </summary>
        public byte ShadowEliminationLevelG
        {
            get => _shadowEliminationLevelG;
            set
            {
                if (value == _shadowEliminationLevelG)
                {
                    return;
                }
                _shadowEliminationLevelG = value;
                var propertyNotifyModels = new List<UCPropertyNotifyModel>();
                // Same register and bit range as the R level; only RGBType differs, so the
                // receiver tells the channels apart by that member alone.
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 25,
                    RGBType = RGBType.G,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = 31 - value
                });
                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged("ShadowEliminationLevelG");
            }
        }

        /// <summary>
        /// 杂点消除特征电压(B/DB)
        /// </summary>
        public byte ShadowEliminationLevelB
        {
            get => _shadowEliminationLevelB;
            set
            {
                if (value == _shadowEliminationLevelB)
                {
                    return;
                }
                _shadowEliminationLevelB = value;
                var propertyNotifyModels = new List<UCPropertyNotifyModel>();
                // B uses register 25 bits 4..0 with the same 31 - value inversion as R and G.
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 25,
                    RGBType = RGBType.B,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = 31 - value
                });
                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged("ShadowEliminationLevelB");
            }
        }

        /// <summary>
        /// 杂点消除时间(R/UR)
        /// </summary>
        public byte ShadowEliminationTimeR
        {
            get => _shadowEliminationTimeR;
            set
            {
                if (value == _shadowEliminationTimeR)
                {
                    return;
                }
                _shadowEliminationTimeR = value;
                var propertyNotifyModels = new List<UCPropertyNotifyModel>();
                // Register 11, bits 5..0, a six-bit field covering 0 through 63. Unlike the
                // levels, the time is sent exactly as entered, with no inversion.
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 11,
                    RGBType = RGBType.R,
                    StartBitIndex = 5,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged("ShadowEliminationTimeR");
            }
        }
        /// <summary>
        /// 杂点消除时间(G)
        /// </summary>
        public byte ShadowEliminationTimeG
        {
            get => _shadowEliminationTimeG;
            set
            {
                if (value == _shadowEliminationTimeG)
                {
                    return;
                }
                _shadowEliminationTimeG = value;
                var propertyNotifyModels = new List<UCPropertyNotifyModel>();
                // G shares register 11 bits 5..0 with R and B and is distinguished only by
                // RGBType.
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 11,
                    RGBType = RGBType.G,
                    StartBitIndex = 5,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged("ShadowEliminationTimeG");
            }
        }
        /// <summary>
        /// 杂点消除时间(B/DB)
        /// </summary>
        public byte ShadowEliminationTimeB
        {
            get => _shadowEliminationTimeB;
            set
            {
                if (value == _shadowEliminationTimeB)
                {
                    return;
                }
                _shadowEliminationTimeB = value;
                var propertyNotifyModels = new List<UCPropertyNotifyModel>();
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 11,
                    RGBType = RGBType.B,
                    StartBitIndex = 5,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged("ShadowEliminationTimeB");
            }
        }
        #endregion

        /// <summary>
        /// 杂点消除-非首条低灰均匀性
        /// </summary>
        public byte LowAshUniformity
        {
            get => _lowAshUniformityR;
            set
            {
                if (value == _lowAshUniformityR)
                {
                    return;
                }
                _lowAshUniformityR = value;
                var propertyNotifyModels = new List<UCPropertyNotifyModel>();
                // A single RGBType.All write to register 14, bits 7..5, a three-bit field. The
                // view value is used as a key into reverseMapping, and the looked-up entry, not
                // the view value, is what goes to the chip; the getter still returns the view
                // value.
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 14,
                    RGBType = RGBType.All,
                    StartBitIndex = 7,
                    EndBitIndex = 5,
                    Value = reverseMapping[value]
                });
                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged("LowAshUniformity");
            }
        }

        #region 首条消除界面
        /// <summary>
        /// 首条暗部补偿(R/UR)
        /// </summary>
        public byte TheFirstSweepDarkCompensationR
        {
            get => _theFirstSweepDarkCompensationR;
            set
            {
                if (value == _theFirstSweepDarkCompensationR)
                {
                    return;
                }
                _theFirstSweepDarkCompensationR = value;
                var propertyNotifyModels = new List<UCPropertyNotifyModel>();
                // Register 21, bits 6..0, a seven-bit field covering 0 through 127, with the value
                // sent unchanged.
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 21,
                    RGBType = RGBType.R,
                    StartBitIndex = 6,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged("TheFirstSweepDarkCompensationR");
            }
        }
        /// <summary>
        /// 首条暗部补偿(G)
        /// </summary>
        public byte TheFirstSweepDarkCompensationG
        {
            get => _theFirstSweepDarkCompensationG;
            set
            {
                if (value == _theFirstSweepDarkCompensationG)
                {
                    return;
                }
                _theFirstSweepDarkCompensationG = value;
                var propertyNotifyModels = new List<UCPropertyNotifyModel>();
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 21,
                    RGBType = RGBType.G,
                    StartBitIndex = 6,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged("TheFirstSweepDarkCompensationG");
            }
        }
        /// <summary>
        /// 首条暗部补偿(B)
        /// </summary>
        public byte TheFirstSweepDarkCompensationB
        {
            get => _theFirstSweepDarkCompensationB;
            set
            {
                if (value == _theFirstSweepDarkCompensationB)
                {
                    return;
                }
                _theFirstSweepDarkCompensationB = value;
                var propertyNotifyModels = new List<UCPropertyNotifyModel>();
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 21,
                    RGBType = RGBType.B,
                    StartBitIndex = 6,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged("TheFirstSweepDarkCompensationB");
            }
        }

        /// <summary>
        /// 首条补偿
        /// </summary>
        public bool TheFirstLineEn
        {
            get => _theFirstLineEnR;
            set
            {
                if (value == _theFirstLineEnR)
                {
                    return;
                }
                _theFirstLineEnR = value;
                var propertyNotifyModels = new List<UCPropertyNotifyModel>();
                // A one-bit field: StartBitIndex and EndBitIndex are both 3 in register 31. true
                // is sent as 1 and false as 0, once for all channels.
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 31,
                    RGBType = RGBType.All,
                    StartBitIndex = 3,
                    EndBitIndex = 3,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged("TheFirstLineEn");
            }
        }

        /// <summary>
        /// 首条补偿(R/UR)
        /// </summary>
        public byte TheFirstLineSlantsDarkCompensationTimeR
        {
            get => _theFirstLineSlantsDarkCompensationTimeR;
            set
            {
                if (value == _theFirstLineSlantsDarkCompensationTimeR)
                {
                    return;
                }
                _theFirstLineSlantsDarkCompensationTimeR = value;
                var propertyNotifyModels = new List<UCPropertyNotifyModel>();
                // Register 12, bits 5..0 for each channel, sent unchanged. The R, G and B variants
                // differ only in RGBType.
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 12,
                    RGBType = RGBType.R,
                    StartBitIndex = 5,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged("TheFirstLineSlantsDarkCompensationTimeR");
            }
        }
        /// <summary>
        /// 首条补偿(G)
        /// </summary>
        public byte TheFirstLineSlantsDarkCompensationTimeG
        {
            get => _theFirstLineSlantsDarkCompensationTimeG;
            set
            {
                if (value == _theFirstLineSlantsDarkCompensationTimeG)
                {
                    return;
                }
                _theFirstLineSlantsDarkCompensationTimeG = value;
                var propertyNotifyModels = new List<UCPropertyNotifyModel>();
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 12,
                    RGBType = RGBType.G,
                    StartBitIndex = 5,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged("TheFirstLineSlantsDarkCompensationTimeG");
            }
        }
        /// <summary>
        /// 首条补偿(B)
        /// </summary>
        public byte TheFirstLineSlantsDarkCompensationTimeB
        {
            get => _theFirstLineSlantsDarkCompensationTimeB;
            set
            {
                if (value == _theFirstLineSlantsDarkCompensationTimeB)
                {
                    return;
                }
                _theFirstLineSlantsDarkCompensationTimeB = value;
                var propertyNotifyModels = new List<UCPropertyNotifyModel>();
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 12,
                    RGBType = RGBType.B,
                    StartBitIndex = 5,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged("TheFirstLineSlantsDarkCompensationTimeB");
            }
        }

        /// <summary>
        /// 首条补偿-调节1(R)
        /// </summary>
        public byte TheFirstLineSlantsDarkCompensationTuning1R
        {
            get => _theFirstLineSlantsDarkCompensationTuning1R;
            set
            {
                if (value == _theFirstLineSlantsDarkCompensationTuning1R)
                {
                    return;
                }
                _theFirstLineSlantsDarkCompensationTuning1R = value;
                var propertyNotifyModels = new List<UCPropertyNotifyModel>();
                // Tuning1 and Tuning2 share register 52 on each channel. Tuning1 takes the high
                // nibble, bits 7..4, and Tuning2 the low nibble, bits 3..0, so each is a four-bit
                // value from 0 to 15. Each model names only its own nibble.
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 52,
                    RGBType = RGBType.R,
                    StartBitIndex = 7,
                    EndBitIndex = 4,
                    Value = value
                });
                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged("TheFirstLineSlantsDarkCompensationTuning1R");
            }
        }
        /// <summary>
        /// 首条补偿-调节1(G)
        /// </summary>
        public byte TheFirstLineSlantsDarkCompensationTuning1G
        {
            get => _theFirstLineSlantsDarkCompensationTuning1G;
            set
            {
                if (value == _theFirstLineSlantsDarkCompensationTuning1G)
                {
                    return;
                }
                _theFirstLineSlantsDarkCompensationTuning1G = value;
                var propertyNotifyModels = new List<UCPropertyNotifyModel>();
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 52,
                    RGBType = RGBType.G,
                    StartBitIndex = 7,
                    EndBitIndex = 4,
                    Value = value
                });
                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged("TheFirstLineSlantsDarkCompensationTuning1G");
            }
        }
        /// <summary>
        /// 首条补偿-调节1(B)
        /// </summary>
        public byte TheFirstLineSlantsDarkCompensationTuning1B
        {
            get => _theFirstLineSlantsDarkCompensationTuning1B;
            set
            {
                if (value == _theFirstLineSlantsDarkCompensationTuning1B)
                {
                    return;
                }
                _theFirstLineSlantsDarkCompensationTuning1B = value;
                var propertyNotifyModels = new List<UCPropertyNotifyModel>();
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 52,
                    RGBType = RGBType.B,
                    StartBitIndex = 7,
                    EndBitIndex = 4,
                    Value = value
                });
                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged("TheFirstLineSlantsDarkCompensationTuning1B");
            }
        }

        /// <summary>
        /// 首条补偿-调节2(R)
        /// </summary>
        public byte TheFirstLineSlantsDarkCompensationTuning2R
        {
            get => _theFirstLineSlantsDarkCompensationTuning2R;
            set
            {
                if (value == _theFirstLineSlantsDarkCompensationTuning2R)
                {
                    return;
                }
                _theFirstLineSlantsDarkCompensationTuning2R = value;
                var propertyNotifyModels = new List<UCPropertyNotifyModel>();
                // Low nibble of register 52, bits 3..0. It sits beside Tuning1R's high nibble in
                // the same R register.
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 52,
                    RGBType = RGBType.R,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged("TheFirstLineSlantsDarkCompensationTuning2R");
            }
        }
        /// <summary>
        /// 首条补偿-调节2(G)
        /// </summary>
        public byte TheFirstLineSlantsDarkCompensationTuning2G
        {
            get => _theFirstLineSlantsDarkCompensationTuning2G;
            set
            {
                if (value == _theFirstLineSlantsDarkCompensationTuning2G)
                {
                    return;
                }
                _theFirstLineSlantsDarkCompensationTuning2G = value;
                var propertyNotifyModels = new List<UCPropertyNotifyModel>();
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 52,
                    RGBType = RGBType.G,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged("TheFirstLineSlantsDarkCompensationTuning2G");
            }
        }
        /// <summary>
        /// 首条补偿-调节2(B)
        /// </summary>
        public byte TheFirstLineSlantsDarkCompensationTuning2B
        {
            get => _theFirstLineSlantsDarkCompensationTuning2B;
            set
            {
                if (value == _theFirstLineSlantsDarkCompensationTuning2B)
                {
                    return;
                }
                _theFirstLineSlantsDarkCompensationTuning2B = value;
                var propertyNotifyModels = new List<UCPropertyNotifyModel>();
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 52,
                    RGBType = RGBType.B,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged("TheFirstLineSlantsDarkCompensationTuning2B");
            }
        }
        #endregion

        #region 耦合消除界面

        /// <summary>
        /// 耦合消除使能
        /// </summary>
        public bool EnableCoupling
        {
            get => _enableCouplingR;
            set
            {
                if (value == _enableCouplingR)
                {
                    return;
                }
                _enableCouplingR = value;
                var propertyNotifyModels = new List<UCPropertyNotifyModel>();
                // Bit 6 of register 27 on its own, sent as 1 or 0 for all channels in one entry.
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 27,
                    RGBType = RGBType.All,
                    StartBitIndex = 6,
                    EndBitIndex = 6,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged("EnableCoupling");
            }
        }

        /// <summary>
        /// 耦合电压上限
        /// </summary>
        public int MaxCoupling
        {
            get
            {
                // The ten-bit limit is rebuilt on every read. Bits 7..6 of RegisterList[12].R
                // become bits 9..8, and all eight bits of RegisterList[5].R become bits 7..0.
                // Example: bits 7..6 = 2 and register 5 = 0x40 give (2 << 8) + 64 = 576. The
                // result is always between 0 and 1023.
                _maxCoupling = ((int)UIntOperation.GetBitsValue(RegisterList[12].R, 7, 6) << 8)
                    + (int)UIntOperation.GetBitsValue(RegisterList[5].R, 7, 0);
                return _maxCoupling;
            }
            set
            {
                // The setter stores the value and raises PropertyChanged, but the getter
                // recomputes from RegisterList, so bound views re-read the register-derived limit
                // rather than the assigned number.
                _maxCoupling = value;
                RaisePropertyChanged("MaxCoupling");
            }
        }

        /// <summary>
        /// 耦合释放电压(见描述)(R/UR)-调节1
        /// </summary>
        public int CouplingToAdjust1R
        {
            get => _couplingToAdjust1A;
            set
            {
                // The comparison uses the request before clamping. After a clamp, repeating the
                // same over-limit request is not caught here, so it is clamped and sent to the
                // chip again.
                if (value == _couplingToAdjust1A)
                {
                    return;
                }
                // The request is stored before the limit check. If reading MaxCoupling throws, the
                // unclamped request stays in the field and nothing is sent.
                _couplingToAdjust1A = value;

                #region 判断是否小于最大值
                // A request above MaxCoupling is replaced by MaxCoupling. That read recomputes
                // the limit from the registers and refreshes _maxCoupling.
                if (_couplingToAdjust1A > MaxCoupling)
                {
                    // value is reassigned together with the field, because the register models
                    // below are built from value rather than from the field.
                    value = _couplingToAdjust1A = MaxCoupling;
                }
                #endregion

                // The result, at most ten bits, is split across two registers in one callback: the
                // low eight bits go to register 10 bits 7..0, and bits 9..8 go to register 13 bits
                // 7..6. Example with 576 (0x240): register 10 gets 0x40, and register 13 gets
                // (0x240 & 0x300) >> 8 = 2.
                var propertyNotifyModels = new List<UCPropertyNotifyModel>();
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 10,
                    RGBType = RGBType.R,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = (ushort)((ushort)value & 0xFF)
                });
                // Both parts go into the same list, low byte first, so the receiver gets the whole
                // value in a single invocation instead of seeing one half updated alone.
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 13,
                    RGBType = RGBType.R,
                    StartBitIndex = 7,
                    EndBitIndex = 6,
                    Value = (ushort)(((ushort)value & 0x300) >> 8)
                });
                UCPropertyNotify?.Invoke(propertyNotifyModels);
                // PropertyChanged is raised after the callback, so a view bound to
                // CouplingToAdjust1R reads back the clamped value, not the request it sent.
                RaisePropertyChanged("CouplingToAdjust1R");
            }
        }
        
        #endregion
    }
}
