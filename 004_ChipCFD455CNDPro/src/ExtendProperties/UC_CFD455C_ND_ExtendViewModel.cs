/*
 * Binds a per-channel red, green and blue settings panel to the bit fields of a driver chip's
 * register groups. Most setters store the value and then raise UCPropertyNotify with a 0-based
 * group Index, a channel, a bit range from high to low and the raw field value. Some of those
 * values are inverted, offset or remapped first. SetUCPropertyValue goes the other way: it unpacks
 * one 1-based Register into the same properties, which notify again, and can then send the first
 * five groups of RegisterList to the scan board. Current-gain setters refresh percent labels from
 * a 64-step table and can mirror each other. A default command reloads stock group values but
 * keeps selected bits.
 */
using ChipCommon.Interfaces;
using ChipCommon.Model;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Controls.MessageBox;
using Nova.DMLayer.Object.ChipCommonData;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Object.RegValue;
using Nova.PDLayer.Plugins.ChipsLoader;
using Nova.PDLayer.Plugins.ChipCommon;
using Common.Public;
using SI.ControllerMode.Equipment;
using SI.ControllerMode.Equipment.Manager;
using Nova.SampleFrameWork.Resx;
using Singleton;
using SI.ControllerMode;
using Nova.DMLayer.Object;
using ChipCommon.Helper;
using Common.Public.Enums;
using Nova.DMLayer.Object.XxController;
using ScanBoardAccessor;

namespace Chip_CFD455C_ND_Pro.ExtendProperties
{
    public class UC_CFD455C_ND_ExtendViewModel : ViewModelBase, IUCPropertyNotify, IChipCurrentGain, IRegisterUCPropertyNotify
    {
        #region 私有属性
        /// <summary>
        /// Fallback texts and resource keys for the two coupling-elimination choices. The entry
        /// position becomes the Key later: entry 0 (manual) is Key 0 and entry 1 (auto) is Key 1 in
        /// InitCouplingEliminationModeList, and that Key is what reaches group 1 bit 7.
        /// </summary>
        private readonly string[] _strCouplingEliminationMode = new string[]
        {
            LangStrResource.ModeBase.GetLangStrEx("手动", "Temp_Mul"),
            LangStrResource.ModeBase.GetLangStrEx("自动", "Temp_Auto")
        };
        /// <summary>
        /// Display texts for the data output edge selector. Entry 0 goes with Key 0 (falling edge)
        /// and entry 1 with Key 1 (rising edge); the Key is the raw value written to group 4 bit 2.
        /// </summary>
        private readonly string[] _strDataOutputSetting = new string[]
        {
            LangStrResource.ModeBase.GetLangStrEx("下降沿", "chip_DescendingEdge"),
            LangStrResource.ModeBase.GetLangStrEx("上升沿", "chip_RisingEdge")
        };
        /// <summary>
        /// Display texts for the scan mode selector. Entry 0 is Key 0 (normal) and entry 1 is Key 1
        /// (odd/even), written to group 1 bit 0.
        /// </summary>
        private readonly string[] _strScanner = new string[]
        {
            LangStrResource.ModeBase.GetLangStrEx("正常", "chip_Normal"),
            LangStrResource.ModeBase.GetLangStrEx("奇偶扫", "chip_OddEven")
        };
        /// <summary>
        /// Display texts for the open speed selector. Entry 0 is Key 0 (slow) and entry 1 is Key 1
        /// (fast), written to group 2 bit 14.
        /// </summary>
        private readonly string[] _strOpenSpeed = new string[]
        {
            LangStrResource.ModeBase.GetLangStrEx("慢", "chip_Slow"),
            LangStrResource.ModeBase.GetLangStrEx("快", "chip_Fast"),
        };
        /// <summary>
        /// Option lists for the selectors. For the KeyAndValue lists, the Init methods fill the R
        /// collection and then assign that same instance to the G and B properties. The G and B
        /// instances created here are therefore replaced, and all three channels share one
        /// collection from then on, so clearing one clears all three.
        /// </summary>
        private ObservableCollection<KeyAndValue> _rCouplingEliminationModeList = new ObservableCollection<KeyAndValue>();
        private ObservableCollection<KeyAndValue> _gCouplingEliminationModeList = new ObservableCollection<KeyAndValue>();
        private ObservableCollection<KeyAndValue> _bCouplingEliminationModeList = new ObservableCollection<KeyAndValue>();
        private ObservableCollection<KeyAndValue> _rOpentestThresholdValueList = new ObservableCollection<KeyAndValue>();
        private ObservableCollection<KeyAndValue> _gOpentestThresholdValueList = new ObservableCollection<KeyAndValue>();
        private ObservableCollection<KeyAndValue> _bOpentestThresholdValueList = new ObservableCollection<KeyAndValue>();
        private ObservableCollection<KeyAndValue> _rDataOutputSettingList = new ObservableCollection<KeyAndValue>();
        private ObservableCollection<KeyAndValue> _gDataOutputSettingList = new ObservableCollection<KeyAndValue>();
        private ObservableCollection<KeyAndValue> _bDataOutputSettingList = new ObservableCollection<KeyAndValue>();
        private ObservableCollection<KeyAndValue> _rScannerModeList = new ObservableCollection<KeyAndValue>();
        private ObservableCollection<KeyAndValue> _gScannerModeList = new ObservableCollection<KeyAndValue>();
        private ObservableCollection<KeyAndValue> _bScannerModeList = new ObservableCollection<KeyAndValue>();
        private ObservableCollection<KeyAndValue> _rOpenSpeedList = new ObservableCollection<KeyAndValue>();
        private ObservableCollection<KeyAndValue> _gOpenSpeedList = new ObservableCollection<KeyAndValue>();
        private ObservableCollection<KeyAndValue> _bOpenSpeedList = new ObservableCollection<KeyAndValue>();
        /// <summary>
        /// The gear and delay lists hold plain bytes. Unlike the KeyAndValue lists, each channel
        /// gets its own collection built from one shared List&lt;byte&gt;, so the three are
        /// separate instances with equal contents.
        /// </summary>
        private ObservableCollection<byte> _rGainGearsList = new ObservableCollection<byte>();
        private ObservableCollection<byte> _gGainGearsList = new ObservableCollection<byte>();
        private ObservableCollection<byte> _bGainGearsList = new ObservableCollection<byte>();
        private ObservableCollection<KeyAndValue> _rInflectionPointSettingList = new ObservableCollection<KeyAndValue>();
        private ObservableCollection<KeyAndValue> _gInflectionPointSettingList = new ObservableCollection<KeyAndValue>();
        private ObservableCollection<KeyAndValue> _bInflectionPointSettingList = new ObservableCollection<KeyAndValue>();
        private ObservableCollection<byte> _rDelay0List = new ObservableCollection<byte>();
        private ObservableCollection<byte> _gDelay0List = new ObservableCollection<byte>();
        private ObservableCollection<byte> _bDelay0List = new ObservableCollection<byte>();
        /// <summary>
        /// Backing fields for the per-channel settings. They hold the view-side value, which is not
        /// always the raw register field: the LowGray strength, line-blank enable, line-blank
        /// adjust and gear fields are transformed in their setters and reversed in
        /// SetUCPropertyValue.
        /// </summary>
        private byte _rLowAshEnhanceUniformity;
        private byte _gLowAshEnhanceUniformity;
        private byte _bLowAshEnhanceUniformity;
        /// <summary>
        /// Held in view form; the register field at group 2 bits 11..7 holds 31 minus this value.
        /// </summary>
        private byte _rLowGrayCompsentionStrength;
        private byte _gLowGrayCompsentionStrength;
        private byte _bLowGrayCompsentionStrength;
        private byte _rLowGrayScatteringMode;
        private byte _gLowGrayScatteringMode;
        private byte _bLowGrayScatteringMode;
        /// <summary>
        /// True here corresponds to a 0 in group 1 bit 12, the reverse of the other enable flags.
        /// </summary>
        private bool _rLineBlankEnhanceModeEn;
        private bool _gLineBlankEnhanceModeEn;
        private bool _bLineBlankEnhanceModeEn;
        /// <summary>
        /// View form of the three-bit field at group 1 bits 15..13; the raw bits are the
        /// table-mapped value from GetOrSetColumnBlankingStrength.
        /// </summary>
        private byte _rLineBlankEnhanceAdjust;
        private byte _gLineBlankEnhanceAdjust;
        private byte _bLineBlankEnhanceAdjust;
        private byte _rColumnBlankTime;
        private byte _gColumnBlankTime;
        private byte _bColumnBlankTime;
        private bool _rPredriveEnable;
        private bool _gPredriveEnable;
        private bool _bPredriveEnable;
        private byte _rPreDriveTime;
        private byte _gPreDriveTime;
        private byte _bPreDriveTime;
        private byte _rPreDriveMode;
        private byte _gPreDriveMode;
        private byte _bPreDriveMode;
        private bool _rCouplingEliminationEnable;
        private bool _gCouplingEliminationEnable;
        private bool _bCouplingEliminationEnable;
        /// <summary>
        /// Stores the selected list item rather than its key; the setter writes the item's Key to
        /// group 1 bit 7.
        /// </summary>
        private KeyAndValue _rCouplingEliminationMode;
        private KeyAndValue _gCouplingEliminationMode;
        private KeyAndValue _bCouplingEliminationMode;
        private byte _rCouplingEnhanceAdjust;
        private byte _gCouplingEnhanceAdjust;
        private byte _bCouplingEnhanceAdjust;
        private byte _rCouplingRangeAdjust;
        private byte _gCouplingRangeAdjust;
        private byte _bCouplingRangeAdjust;
        private bool _rOpenProtectEnable;
        private bool _gOpenProtectEnable;
        private bool _bOpenProtectEnable;
        private bool _rOpenDynamicEnable;
        private bool _gOpenDynamicEnable;
        private bool _bOpenDynamicEnable;
        /// <summary>
        /// Selected threshold item; its Key 0 to 3 is written to group 3 bits 9..8.
        /// </summary>
        private KeyAndValue _rOpentestThresholdValue;
        private KeyAndValue _gOpentestThresholdValue;
        private KeyAndValue _bOpentestThresholdValue;
        private byte _rOpenTestAdjust;
        private byte _gOpenTestAdjust;
        private byte _bOpenTestAdjust;
        private byte _rRouseSetting;
        private byte _gRouseSetting;
        private byte _bRouseSetting;
        private KeyAndValue _rDataOutputSetting;
        private KeyAndValue _gDataOutputSetting;
        private KeyAndValue _bDataOutputSetting;
        private KeyAndValue _rScannerMode;
        private KeyAndValue _gScannerMode;
        private KeyAndValue _bScannerMode;
        private KeyAndValue _rOpenSpeed;
        private KeyAndValue _gOpenSpeed;
        private KeyAndValue _bOpenSpeed;
        /// <summary>
        /// Gear in view form, 1 to 4; the register field at group 2 bits 13..12 holds one less.
        /// </summary>
        private byte _rGainGears;
        private byte _gGainGears;
        private byte _bGainGears;
        /// <summary>
        /// Selected inflection item; its Key, not its position in the list, is written to group 2
        /// bits 4..3.
        /// </summary>
        private KeyAndValue _rInflectionPointSetting;
        private KeyAndValue _gInflectionPointSetting;
        private KeyAndValue _bInflectionPointSetting;
        /// <summary>
        /// Raw delay, 0 to 15, written unchanged to group 4 bits 7..4.
        /// </summary>
        private byte _rDelay0;
        private byte _gDelay0;
        private byte _bDelay0;
        private bool _rDynamicSaveEnable;
        private bool _gDynamicSaveEnable;
        private bool _bDynamicSaveEnable;
        /// <summary>
        /// Raw current-gain step per channel. It is written to group 0 bits 5..0, so the usable
        /// range is 0 to 63, and it also indexes the step table for the percent labels.
        /// </summary>
        private ushort _rCurrentGain;
        private ushort _gCurrentGain;
        private ushort _bCurrentGain;
        /// <summary>
        /// Percent labels start as "0%". They are rewritten only when a gain setter accepts a value
        /// different from the stored one.
        /// </summary>
        private string _rCurrentGainPercent = "0%";
        private string _gCurrentGainPercent = "0%";
        private string _bCurrentGainPercent = "0%";
        /// <summary>
        /// When true, a change to any one current gain is copied to the other two. The copying
        /// relies on each gain setter's equality guard to stop the chain of nested assignments.
        /// </summary>
        private bool synAdjustEnable = false;
        /// <summary>
        /// Step table shared by GainStepInfo and the three percent updaters. The constructor fills
        /// it first, and the updaters rebuild it if it has been set to null.
        /// </summary>
        private CurrentGainStepInfo _currentGainStepInfo;
        /// <summary>
        /// Last GainInfo passed to SetGainInfo. GetGainInfo refreshes and returns this same object,
        /// and creates a new one only when none was stored.
        /// </summary>
        private GainInfo _gainInfo;
        #region 色彩调节 - 3.0配置寄存器数据转换
        /// <summary>
        /// 色彩调节 - Column blanking timing signal strength
        /// Item1:颜色增强界面传的UI寄存器值
        /// Item2:芯片协议PDF传的寄存器值
        /// </summary>
        private readonly List<Tuple<byte, byte>> ColumnBlankingStrengthTuples = new List<Tuple<byte, byte>>
        {
            new Tuple<byte, byte>(0, 0),
            new Tuple<byte, byte>(4, 1),
            new Tuple<byte, byte>(2, 2),
            new Tuple<byte, byte>(6, 3),
            new Tuple<byte, byte>(1, 4),
            new Tuple<byte, byte>(5, 5),
            new Tuple<byte, byte>(3, 6),
            new Tuple<byte, byte>(7, 7),
        };
        #endregion
        #endregion

        #region 公共属性

        #region 行灰调整（色彩调节）
        /// <summary>
        /// Two-bit field at group 0 bits 15..14, passed through unchanged. The G and B twins write
        /// the same bits of their own channel.
        /// </summary>
        public byte RLowAshEnhanceUniformity
        {
            get { return _rLowAshEnhanceUniformity; }
            set
            {
                // The equality guard returns before notifying, so writing the current value sends
                // nothing to the host. SetUCPropertyValue depends on this: loading an unchanged
                // register produces no write-back.
                if (_rLowAshEnhanceUniformity == value)
                {
                    return;
                }

                _rLowAshEnhanceUniformity = value;

                // The notify callback is optional. Until a host assigns UCPropertyNotify, as
                // during construction, a change only updates the field and raises PropertyChanged.
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 0,
                        RGBType = RGBType.R,
                        StartBitIndex = 15,
                        EndBitIndex = 14,
                        Value = value
                    }
                });
                // The binding refresh comes after the register notification has gone out, so a
                // handler on PropertyChanged sees the host already told of the new bits.
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Green copy of the group 0 bits 15..14 field, with the same guard and pass-through value.
        /// </summary>
        public byte GLowAshEnhanceUniformity
        {
            get { return _gLowAshEnhanceUniformity; }
            set
            {
                if (_gLowAshEnhanceUniformity == value)
                {
                    return;
                }

                _gLowAshEnhanceUniformity = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 0,
                        RGBType = RGBType.G,
                        StartBitIndex = 15,
                        EndBitIndex = 14,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Blue copy of the group 0 bits 15..14 field.
        /// </summary>
        public byte BLowAshEnhanceUniformity
        {
            get { return _bLowAshEnhanceUniformity; }
            set
            {
                if (_bLowAshEnhanceUniformity == value)
                {
                    return;
                }

                _bLowAshEnhanceUniformity = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 0,
                        RGBType = RGBType.B,
                        StartBitIndex = 15,
                        EndBitIndex = 14,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }
        #endregion

        #region 暗场增强
        /// <summary>
        /// Group 2 bits 11..7 hold a five-bit field stored inverted: the register gets 31 minus the
        /// view value. For example, view 31 writes 0 and view 10 writes 21. SetUCPropertyValue
        /// undoes this with the same subtraction when loading, so both directions must change
        /// together.
        /// </summary>
        public byte RLowGrayCompsentionStrength
        {
            get { return _rLowGrayCompsentionStrength; }
            set
            {
                if (value == _rLowGrayCompsentionStrength)
                {
                    return;
                }

                _rLowGrayCompsentionStrength = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 2,
                        RGBType = RGBType.R,
                        StartBitIndex = 11,
                        EndBitIndex = 7,
                        Value = 31 - value
                    }
                });
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Green copy of the inverted five-bit field; view 0 writes raw 31.
        /// </summary>
        public byte GLowGrayCompsentionStrength
        {
            get { return _gLowGrayCompsentionStrength; }
            set
            {
                if (value == _gLowGrayCompsentionStrength)
                {
                    return;
                }

                _gLowGrayCompsentionStrength = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 2,
                        RGBType = RGBType.G,
                        StartBitIndex = 11,
                        EndBitIndex = 7,
                        Value = 31 - value
                    }
                });
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Blue copy of the inverted five-bit field at group 2 bits 11..7.
        /// </summary>
        public byte BLowGrayCompsentionStrength
        {
            get { return _bLowGrayCompsentionStrength; }
            set
            {
                if (value == _bLowGrayCompsentionStrength)
                {
                    return;
                }

                _bLowGrayCompsentionStrength = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 2,
                        RGBType = RGBType.B,
                        StartBitIndex = 11,
                        EndBitIndex = 7,
                        Value = 31 - value
                    }
                });
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Single-bit field at group 3 bit 1, sent as the raw byte. Only 0 and 1 fit the one-bit
        /// range.
        /// </summary>
        public byte RLowGrayScatteringMode
        {
            get { return _rLowGrayScatteringMode; }
            set
            {
                if (value == _rLowGrayScatteringMode)
                {
                    return;
                }

                _rLowGrayScatteringMode = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 3,
                        RGBType = RGBType.R,
                        StartBitIndex = 1,
                        EndBitIndex = 1,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }
        public byte GLowGrayScatteringMode
        {
            get { return _gLowGrayScatteringMode; }
            set
            {
                if (value == _gLowGrayScatteringMode)
                {
                    return;
                }

                _gLowGrayScatteringMode = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 3,
                        RGBType = RGBType.G,
                        StartBitIndex = 1,
                        EndBitIndex = 1,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }
        public byte BLowGrayScatteringMode
        {
            get { return _bLowGrayScatteringMode; }
            set
            {
                if (value == _bLowGrayScatteringMode)
                {
                    return;
                }

                _bLowGrayScatteringMode = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 3,
                        RGBType = RGBType.B,
                        StartBitIndex = 1,
                        EndBitIndex = 1,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Group 1 bit 12 is written inverted. Loading in SetUCPropertyValue reads the bit as
        /// enabled when it equals 0, which matches this write, so the two sides stay consistent
        /// only if both are changed together.
        /// </summary>
        public bool RLineBlankEnhanceModeEn
        {
            get { return _rLineBlankEnhanceModeEn; }
            set
            {
                if (_rLineBlankEnhanceModeEn == value)
                {
                    return;
                }

                _rLineBlankEnhanceModeEn = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 1,
                        RGBType = RGBType.R,
                        StartBitIndex = 12,
                        EndBitIndex = 12,
                        // 反直觉 勾选上是RegValue 0
                        Value = value ? 0 : 1
                    }
                });
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Green copy of the inverted group 1 bit 12 flag.
        /// </summary>
        public bool GLineBlankEnhanceModeEn
        {
            get { return _gLineBlankEnhanceModeEn; }
            set
            {
                if (_gLineBlankEnhanceModeEn == value)
                {
                    return;
                }

                _gLineBlankEnhanceModeEn = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 1,
                        RGBType = RGBType.G,
                        StartBitIndex = 12,
                        EndBitIndex = 12,
                        // 反直觉 勾选上是RegValue 0
                        Value = value ? 0 : 1
                    }
                });
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Blue copy of the inverted group 1 bit 12 flag.
        /// </summary>
        public bool BLineBlankEnhanceModeEn
        {
            get { return _bLineBlankEnhanceModeEn; }
            set
            {
                if (_bLineBlankEnhanceModeEn == value)
                {
                    return;
                }

                _bLineBlankEnhanceModeEn = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 1,
                        RGBType = RGBType.B,
                        StartBitIndex = 12,
                        EndBitIndex = 12,
                        // 反直觉 勾选上是RegValue 0
                        Value = value ? 0 : 1
                    }
                });
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Three-bit field at group 1 bits 15..13, written through GetOrSetColumnBlankingStrength
        /// rather than as is. For example, view value 1 is looked up as Item2 = 1, which gives
        /// Item1 = 4, so bits 15..13 become binary 100.
        /// </summary>
        public byte RLineBlankEnhanceAdjust
        {
            get { return _rLineBlankEnhanceAdjust; }
            set
            {
                if (_rLineBlankEnhanceAdjust == value)
                {
                    return;
                }

                _rLineBlankEnhanceAdjust = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 1,
                        RGBType = RGBType.R,
                        StartBitIndex = 15,
                        EndBitIndex = 13,
                        Value = GetOrSetColumnBlankingStrength(value,false)
                    }
                });
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Green copy of the mapped line-blank adjust field; view 3 writes raw 6.
        /// </summary>
        public byte GLineBlankEnhanceAdjust
        {
            get { return _gLineBlankEnhanceAdjust; }
            set
            {
                if (_gLineBlankEnhanceAdjust == value)
                {
                    return;
                }

                _gLineBlankEnhanceAdjust = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 1,
                        RGBType = RGBType.G,
                        StartBitIndex = 15,
                        EndBitIndex = 13,
                        Value = GetOrSetColumnBlankingStrength(value,false)
                    }
                });
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Blue copy of the mapped line-blank adjust field; view 0, 2, 5 and 7 map to themselves.
        /// </summary>
        public byte BLineBlankEnhanceAdjust
        {
            get { return _bLineBlankEnhanceAdjust; }
            set
            {
                if (_bLineBlankEnhanceAdjust == value)
                {
                    return;
                }

                _bLineBlankEnhanceAdjust = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 1,
                        RGBType = RGBType.B,
                        StartBitIndex = 15,
                        EndBitIndex = 13,
                        Value = GetOrSetColumnBlankingStrength(value,false)
                    }
                });
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Single-bit field at group 2 bit 0, written unchanged.
        /// </summary>
        public byte RColumnBlankTime
        {
            get { return _rColumnBlankTime; }
            set
            {
                if (_rColumnBlankTime == value)
                {
                    return;
                }

                _rColumnBlankTime = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 2,
                        RGBType = RGBType.R,
                        StartBitIndex = 0,
                        EndBitIndex = 0,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }
        public byte GColumnBlankTime
        {
            get { return _gColumnBlankTime; }
            set
            {
                if (_gColumnBlankTime == value)
                {
                    return;
                }

                _gColumnBlankTime = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 2,
                        RGBType = RGBType.G,
                        StartBitIndex = 0,
                        EndBitIndex = 0,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }
        public byte BColumnBlankTime
        {
            get { return _bColumnBlankTime; }
            set
            {
                if (_bColumnBlankTime == value)
                {
                    return;
                }

                _bColumnBlankTime = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 2,
                        RGBType = RGBType.B,
                        StartBitIndex = 0,
                        EndBitIndex = 0,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Enable flag at group 1 bit 4; true writes 1 and false writes 0.
        /// </summary>
        public bool RPredriveEnable
        {
            get { return _rPredriveEnable; }
            set
            {
                if (_rPredriveEnable == value)
                {
                    return;
                }

                _rPredriveEnable = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 1,
                        RGBType = RGBType.R,
                        StartBitIndex =4,
                        EndBitIndex = 4,
                        Value = value?1:0
                    }
                });
                RaisePropertyChanged();
            }
        }
        public bool GPredriveEnable
        {
            get { return _gPredriveEnable; }
            set
            {
                if (_gPredriveEnable == value)
                {
                    return;
                }

                _gPredriveEnable = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 1,
                        RGBType = RGBType.G,
                        StartBitIndex =4,
                        EndBitIndex = 4,
                        Value = value?1:0
                    }
                });
                RaisePropertyChanged();
            }
        }
        public bool BPredriveEnable
        {
            get { return _bPredriveEnable; }
            set
            {
                if (_bPredriveEnable == value)
                {
                    return;
                }

                _bPredriveEnable = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 1,
                        RGBType = RGBType.B,
                        StartBitIndex =4,
                        EndBitIndex = 4,
                        Value = value?1:0
                    }
                });
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Two-bit field at group 3 bits 11..10, so the view value ranges 0 to 3.
        /// </summary>
        public byte RPreDriveTime
        {
            get { return _rPreDriveTime; }
            set
            {
                if (_rPreDriveTime == value)
                {
                    return;
                }

                _rPreDriveTime = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 3,
                        RGBType = RGBType.R,
                        StartBitIndex = 11,
                        EndBitIndex = 10,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }
        public byte GPreDriveTime
        {
            get { return _gPreDriveTime; }
            set
            {
                if (_gPreDriveTime == value)
                {
                    return;
                }

                _gPreDriveTime = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 3,
                        RGBType = RGBType.G,
                        StartBitIndex = 11,
                        EndBitIndex = 10,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }
        public byte BPreDriveTime
        {
            get { return _bPreDriveTime; }
            set
            {
                if (_bPreDriveTime == value)
                {
                    return;
                }

                _bPreDriveTime = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 3,
                        RGBType = RGBType.B,
                        StartBitIndex = 11,
                        EndBitIndex = 10,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Single-bit mode field at group 3 bit 12, next to the pre-drive time bits.
        /// </summary>
        public byte RPreDriveMode
        {
            get { return _rPreDriveMode; }
            set
            {
                if (_rPreDriveMode == value)
                {
                    return;
                }

                _rPreDriveMode = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 3,
                        RGBType = RGBType.R,
                        StartBitIndex = 12,
                        EndBitIndex = 12,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }
        public byte GPreDriveMode
        {
            get { return _gPreDriveMode; }
            set
            {
                if (_gPreDriveMode == value)
                {
                    return;
                }

                _gPreDriveMode = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 3,
                        RGBType = RGBType.G,
                        StartBitIndex = 12,
                        EndBitIndex = 12,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }
        public byte BPreDriveMode
        {
            get { return _bPreDriveMode; }
            set
            {
                if (_bPreDriveMode == value)
                {
                    return;
                }

                _bPreDriveMode = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 3,
                        RGBType = RGBType.B,
                        StartBitIndex = 12,
                        EndBitIndex = 12,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Enable flag at group 1 bit 8; true writes 1.
        /// </summary>
        public bool RCouplingEliminationEnable
        {
            get { return _rCouplingEliminationEnable; }
            set
            {
                if (value == _rCouplingEliminationEnable)
                {
                    return;
                }

                _rCouplingEliminationEnable = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index =1,
                        RGBType = RGBType.R,
                        StartBitIndex = 8,
                        EndBitIndex = 8,
                        Value = value?1:0
                    }
                });
                RaisePropertyChanged();
            }
        }
        public bool GCouplingEliminationEnable
        {
            get { return _gCouplingEliminationEnable; }
            set
            {
                if (value == _gCouplingEliminationEnable)
                {
                    return;
                }

                _gCouplingEliminationEnable = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index =1,
                        RGBType = RGBType.G,
                        StartBitIndex = 8,
                        EndBitIndex = 8,
                        Value = value?1:0
                    }
                });
                RaisePropertyChanged();
            }
        }

        public bool BCouplingEliminationEnable
        {
            get { return _bCouplingEliminationEnable; }
            set
            {
                if (value == _bCouplingEliminationEnable)
                {
                    return;
                }

                _bCouplingEliminationEnable = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index =1,
                        RGBType = RGBType.B,
                        StartBitIndex = 8,
                        EndBitIndex = 8,
                        Value = value?1:0
                    }
                });
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Replacing the list raises PropertyChanged but does not reselect.
        /// InitCouplingEliminationModeList relies on this when it assigns the R instance to the G
        /// and B list properties.
        /// </summary>
        public ObservableCollection<KeyAndValue> RCouplingEliminationModeList
        {
            get { return this._rCouplingEliminationModeList; }
            set
            {
                this._rCouplingEliminationModeList = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// The selection is written as its Key to group 1 bit 7. A null value is ignored rather
        /// than stored, so a selector that goes empty while the shared list is cleared and refilled
        /// leaves both the stored choice and the register as they were.
        /// </summary>
        public KeyAndValue RCouplingEliminationMode
        {
            get { return _rCouplingEliminationMode; }
            set
            {
                // Since the constructor sets a non-null default and null is rejected here, this
                // selection is never null after construction; the language refresh reads its Key
                // on that basis.
                if (value == _rCouplingEliminationMode || value == null)
                {
                    return;
                }

                _rCouplingEliminationMode = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 1,
                        RGBType = RGBType.R,
                        StartBitIndex = 7,
                        EndBitIndex = 7,
                        Value = (int)value.Key
                    }
                });
                RaisePropertyChanged();
            }
        }
        public ObservableCollection<KeyAndValue> GCouplingEliminationModeList
        {
            get { return this._gCouplingEliminationModeList; }
            set
            {
                this._gCouplingEliminationModeList = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Green copy of the coupling mode selector, with the same null guard.
        /// </summary>
        public KeyAndValue GCouplingEliminationMode
        {
            get { return _gCouplingEliminationMode; }
            set
            {
                if (value == _gCouplingEliminationMode || value == null)
                {
                    return;
                }

                _gCouplingEliminationMode = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 1,
                        RGBType = RGBType.G,
                        StartBitIndex = 7,
                        EndBitIndex = 7,
                        Value = (int)value.Key
                    }
                });
                RaisePropertyChanged();
            }
        }
        public ObservableCollection<KeyAndValue> BCouplingEliminationModeList
        {
            get { return this._bCouplingEliminationModeList; }
            set
            {
                this._bCouplingEliminationModeList = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Blue copy of the coupling mode selector; it writes bit 7 of the blue channel.
        /// </summary>
        public KeyAndValue BCouplingEliminationMode
        {
            get { return _bCouplingEliminationMode; }
            set
            {
                if (value == _bCouplingEliminationMode || value == null)
                {
                    return;
                }

                _bCouplingEliminationMode = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 1,
                        RGBType = RGBType.B,
                        StartBitIndex = 7,
                        EndBitIndex = 7,
                        Value = (int)value.Key
                    }
                });
                RaisePropertyChanged();
            }
        }


        /// <summary>
        /// Two-bit field at group 1 bits 11..10, values 0 to 3, written unchanged.
        /// </summary>
        public byte RCouplingEnhanceAdjust
        {
            get { return _rCouplingEnhanceAdjust; }
            set
            {
                if (value == _rCouplingEnhanceAdjust)
                {
                    return;
                }

                _rCouplingEnhanceAdjust = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 1,
                        RGBType = RGBType.R,
                        StartBitIndex = 11,
                        EndBitIndex = 10,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }
        public byte GCouplingEnhanceAdjust
        {
            get { return _gCouplingEnhanceAdjust; }
            set
            {
                if (value == _gCouplingEnhanceAdjust)
                {
                    return;
                }

                _gCouplingEnhanceAdjust = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 1,
                        RGBType = RGBType.G,
                        StartBitIndex = 11,
                        EndBitIndex = 10,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }

        public byte BCouplingEnhanceAdjust
        {
            get { return _bCouplingEnhanceAdjust; }
            set
            {
                if (value == _bCouplingEnhanceAdjust)
                {
                    return;
                }

                _bCouplingEnhanceAdjust = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 1,
                        RGBType = RGBType.B,
                        StartBitIndex = 11,
                        EndBitIndex = 10,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Two-bit field at group 1 bits 6..5, values 0 to 3; it sits between the pre-drive bit 4
        /// and the coupling mode bit 7.
        /// </summary>
        public byte RCouplingRangeAdjust
        {
            get { return _rCouplingRangeAdjust; }
            set
            {
                if (value == _rCouplingRangeAdjust)
                {
                    return;
                }

                _rCouplingRangeAdjust = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {

                        Index = 1,
                        RGBType = RGBType.R,
                        StartBitIndex = 6,
                        EndBitIndex = 5,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }
        public byte GCouplingRangeAdjust
        {
            get { return _gCouplingRangeAdjust; }
            set
            {
                if (value == _gCouplingRangeAdjust)
                {
                    return;
                }

                _gCouplingRangeAdjust = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {

                        Index = 1,
                        RGBType = RGBType.G,
                        StartBitIndex = 6,
                        EndBitIndex = 5,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }

        public byte BCouplingRangeAdjust
        {
            get { return _bCouplingRangeAdjust; }
            set
            {
                if (value == _bCouplingRangeAdjust)
                {
                    return;
                }

                _bCouplingRangeAdjust = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {

                        Index = 1,
                        RGBType = RGBType.B,
                        StartBitIndex = 6,
                        EndBitIndex = 5,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Enable flag at group 1 bit 1; true writes 1.
        /// </summary>
        public bool ROpenProtectEnable
        {
            get { return _rOpenProtectEnable; }
            set
            {
                if (value == _rOpenProtectEnable)
                {
                    return;
                }

                _rOpenProtectEnable = value;


                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index =1,
                        RGBType = RGBType.R,
                        StartBitIndex = 1,
                        EndBitIndex = 1,
                        Value = value?1:0
                    }
                });
                RaisePropertyChanged();
            }
        }
        public bool GOpenProtectEnable
        {
            get { return _gOpenProtectEnable; }
            set
            {
                if (value == _gOpenProtectEnable)
                {
                    return;
                }

                _gOpenProtectEnable = value;


                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index =1,
                        RGBType = RGBType.G,
                        StartBitIndex = 1,
                        EndBitIndex = 1,
                        Value = value?1:0
                    }
                });
                RaisePropertyChanged();
            }
        }

        public bool BOpenProtectEnable
        {
            get { return _bOpenProtectEnable; }
            set
            {
                if (value == _bOpenProtectEnable)
                {
                    return;
                }

                _bOpenProtectEnable = value;


                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index =1,
                        RGBType = RGBType.B,
                        StartBitIndex = 1,
                        EndBitIndex = 1,
                        Value = value?1:0
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Enable flag at group 2 bit 6; true writes 1.
        /// </summary>
        public bool ROpenDynamicEnable
        {
            get { return _rOpenDynamicEnable; }
            set
            {
                if (value == _rOpenDynamicEnable)
                {
                    return;
                }

                _rOpenDynamicEnable = value;


                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 2,
                        RGBType = RGBType.R,
                        StartBitIndex = 6,
                        EndBitIndex = 6,
                        Value = value?1:0
                    }
                });
                RaisePropertyChanged();
            }
        }
        public bool GOpenDynamicEnable
        {
            get { return _gOpenDynamicEnable; }
            set
            {
                if (value == _gOpenDynamicEnable)
                {
                    return;
                }

                _gOpenDynamicEnable = value;


                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 2,
                        RGBType = RGBType.G,
                        StartBitIndex = 6,
                        EndBitIndex = 6,
                        Value = value?1:0
                    }
                });
                RaisePropertyChanged();
            }
        }

        public bool BOpenDynamicEnable
        {
            get { return _bOpenDynamicEnable; }
            set
            {
                if (value == _bOpenDynamicEnable)
                {
                    return;
                }

                _bOpenDynamicEnable = value;


                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 2,
                        RGBType = RGBType.B,
                        StartBitIndex = 6,
                        EndBitIndex = 6,
                        Value = value?1:0
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// All three threshold list properties share this one collection after
        /// InitOpentestThresholdValueList runs.
        /// </summary>
        public ObservableCollection<KeyAndValue> ROpentestThresholdValueList
        {
            get { return this._rOpentestThresholdValueList; }
            set
            {
                this._rOpentestThresholdValueList = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Writes the selected Key to group 3 bits 9..8. Keys 0 to 3 follow the display order 0.2V,
        /// 0.6V, 1.0V and 1.6V, so choosing 1.0V writes binary 10.
        /// </summary>
        public KeyAndValue ROpentestThresholdValue
        {
            get { return _rOpentestThresholdValue; }
            set
            {
                if (value == _rOpentestThresholdValue)
                {
                    return;
                }

                _rOpentestThresholdValue = value;


                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 3,
                        RGBType = RGBType.R,
                        StartBitIndex = 9,
                        EndBitIndex = 8,
                        Value =(int)value.Key
                    }
                });
                RaisePropertyChanged();
            }
        }
        public ObservableCollection<KeyAndValue> GOpentestThresholdValueList
        {
            get { return this._gOpentestThresholdValueList; }
            set
            {
                this._gOpentestThresholdValueList = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Green copy of the threshold selector; its constructor default is 1.0V, Key 2, unlike red
        /// and blue.
        /// </summary>
        public KeyAndValue GOpentestThresholdValue
        {
            get { return _gOpentestThresholdValue; }
            set
            {
                if (value == _gOpentestThresholdValue)
                {
                    return;
                }

                _gOpentestThresholdValue = value;


                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 3,
                        RGBType = RGBType.G,
                        StartBitIndex = 9,
                        EndBitIndex = 8,
                        Value =(int)value.Key
                    }
                });
                RaisePropertyChanged();
            }
        }
        public ObservableCollection<KeyAndValue> BOpentestThresholdValueList
        {
            get { return this._bOpentestThresholdValueList; }
            set
            {
                this._bOpentestThresholdValueList = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Blue copy of the threshold selector; its default is 0.2V, Key 0.
        /// </summary>
        public KeyAndValue BOpentestThresholdValue
        {
            get { return _bOpentestThresholdValue; }
            set
            {
                if (value == _bOpentestThresholdValue)
                {
                    return;
                }

                _bOpentestThresholdValue = value;


                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 3,
                        RGBType = RGBType.B,
                        StartBitIndex = 9,
                        EndBitIndex = 8,
                        Value =(int)value.Key
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Single-bit field at group 1 bit 9, written unchanged.
        /// </summary>
        public byte ROpenTestAdjust
        {
            get { return _rOpenTestAdjust; }
            set
            {
                if (value == _rOpenTestAdjust)
                {
                    return;
                }

                _rOpenTestAdjust = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 1,
                        RGBType = RGBType.R,
                        StartBitIndex = 9,
                        EndBitIndex = 9,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }
        public byte GOpenTestAdjust
        {
            get { return _gOpenTestAdjust; }
            set
            {
                if (value == _gOpenTestAdjust)
                {
                    return;
                }

                _gOpenTestAdjust = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 1,
                        RGBType = RGBType.G,
                        StartBitIndex = 9,
                        EndBitIndex = 9,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }
        public byte BOpenTestAdjust
        {
            get { return _bOpenTestAdjust; }
            set
            {
                if (value == _bOpenTestAdjust)
                {
                    return;
                }

                _bOpenTestAdjust = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 1,
                        RGBType = RGBType.B,
                        StartBitIndex = 9,
                        EndBitIndex = 9,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Single-bit field at group 2 bit 5, written unchanged.
        /// </summary>
        public byte RRouseSetting
        {
            get { return _rRouseSetting; }
            set
            {
                if (value == _rRouseSetting)
                {
                    return;
                }

                _rRouseSetting = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 2,
                        RGBType = RGBType.R,
                        StartBitIndex = 5,
                        EndBitIndex = 5,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }
        public byte GRouseSetting
        {
            get { return _gRouseSetting; }
            set
            {
                if (value == _gRouseSetting)
                {
                    return;
                }

                _gRouseSetting = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 2,
                        RGBType = RGBType.G,
                        StartBitIndex = 5,
                        EndBitIndex = 5,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }

        public byte BRouseSetting
        {
            get { return _bRouseSetting; }
            set
            {
                if (value == _bRouseSetting)
                {
                    return;
                }

                _bRouseSetting = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 2,
                        RGBType = RGBType.B,
                        StartBitIndex = 5,
                        EndBitIndex = 5,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<KeyAndValue> RDataOutputSettingList
        {
            get { return this._rDataOutputSettingList; }
            set
            {
                this._rDataOutputSettingList = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Writes the selected edge's Key to group 4 bit 2. Null is ignored, so the stored choice
        /// survives a list rebuild.
        /// </summary>
        public KeyAndValue RDataOutputSetting
        {
            get { return _rDataOutputSetting; }
            set
            {
                if (value == _rDataOutputSetting || value == null)
                {
                    return;
                }

                _rDataOutputSetting = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 4,
                        RGBType = RGBType.R,
                        StartBitIndex = 2,
                        EndBitIndex = 2,
                        Value = (int)value.Key
                    }
                });
                RaisePropertyChanged();
            }
        }
        public ObservableCollection<KeyAndValue> GDataOutputSettingList
        {
            get { return this._gDataOutputSettingList; }
            set
            {
                this._gDataOutputSettingList = value;
                RaisePropertyChanged();
            }
        }

        public KeyAndValue GDataOutputSetting
        {
            get { return _gDataOutputSetting; }
            set
            {
                if (value == _gDataOutputSetting || value == null)
                {
                    return;
                }

                _gDataOutputSetting = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 4,
                        RGBType = RGBType.G,
                        StartBitIndex = 2,
                        EndBitIndex = 2,
                        Value = (int)value.Key
                    }
                });
                RaisePropertyChanged();
            }
        }
        public ObservableCollection<KeyAndValue> BDataOutputSettingList
        {
            get { return this._bDataOutputSettingList; }
            set
            {
                this._bDataOutputSettingList = value;
                RaisePropertyChanged();
            }
        }

        public KeyAndValue BDataOutputSetting
        {
            get { return _bDataOutputSetting; }
            set
            {
                if (value == _bDataOutputSetting || value == null)
                {
                    return;
                }

                _bDataOutputSetting = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 4,
                        RGBType = RGBType.B,
                        StartBitIndex = 2,
                        EndBitIndex = 2,
                        Value = (int)value.Key
                    }
                });
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<KeyAndValue> RScannerModeList
        {
            get { return this._rScannerModeList; }
            set
            {
                this._rScannerModeList = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Writes the selected scan mode's Key to group 1 bit 0, the lowest bit of that group.
        /// </summary>
        public KeyAndValue RScannerMode
        {
            get { return _rScannerMode; }
            set
            {
                if (value == _rScannerMode || value == null)
                {
                    return;
                }

                _rScannerMode = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 1,
                        RGBType = RGBType.R,
                        StartBitIndex = 0,
                        EndBitIndex = 0,
                        Value = (int)value.Key
                    }
                });
                RaisePropertyChanged();
            }
        }
        public ObservableCollection<KeyAndValue> GScannerModeList
        {
            get { return this._gScannerModeList; }
            set
            {
                this._gScannerModeList = value;
                RaisePropertyChanged();
            }
        }

        public KeyAndValue GScannerMode
        {
            get { return _gScannerMode; }
            set
            {
                if (value == _gScannerMode || value == null)
                {
                    return;
                }

                _gScannerMode = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 1,
                        RGBType = RGBType.G,
                        StartBitIndex = 0,
                        EndBitIndex = 0,
                        Value = (int)value.Key
                    }
                });
                RaisePropertyChanged();
            }
        }
        public ObservableCollection<KeyAndValue> BScannerModeList
        {
            get { return this._bScannerModeList; }
            set
            {
                this._bScannerModeList = value;
                RaisePropertyChanged();
            }
        }

        public KeyAndValue BScannerMode
        {
            get { return _bScannerMode; }
            set
            {
                if (value == _bScannerMode || value == null)
                {
                    return;
                }

                _bScannerMode = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 1,
                        RGBType = RGBType.B,
                        StartBitIndex = 0,
                        EndBitIndex = 0,
                        Value = (int)value.Key
                    }
                });
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<KeyAndValue> ROpenSpeedList
        {
            get { return this._rOpenSpeedList; }
            set
            {
                this._rOpenSpeedList = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Writes the selected speed's Key to group 2 bit 14.
        /// </summary>
        public KeyAndValue ROpenSpeed
        {
            get { return _rOpenSpeed; }
            set
            {
                if (value == _rOpenSpeed || value == null)
                {
                    return;
                }

                _rOpenSpeed = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 2,
                        RGBType = RGBType.R,
                        StartBitIndex = 14,
                        EndBitIndex = 14,
                        Value = (int)value.Key
                    }
                });
                RaisePropertyChanged();
            }
        }
        public ObservableCollection<KeyAndValue> GOpenSpeedList
        {
            get { return this._gOpenSpeedList; }
            set
            {
                this._gOpenSpeedList = value;
                RaisePropertyChanged();
            }
        }

        public KeyAndValue GOpenSpeed
        {
            get { return _gOpenSpeed; }
            set
            {
                if (value == _gOpenSpeed || value == null)
                {
                    return;
                }

                _gOpenSpeed = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 2,
                        RGBType = RGBType.G,
                        StartBitIndex = 14,
                        EndBitIndex = 14,
                        Value = (int)value.Key
                    }
                });
                RaisePropertyChanged();
            }
        }
        public ObservableCollection<KeyAndValue> BOpenSpeedList
        {
            get { return this._bOpenSpeedList; }
            set
            {
                this._bOpenSpeedList = value;
                RaisePropertyChanged();
            }
        }

        public KeyAndValue BOpenSpeed
        {
            get { return _bOpenSpeed; }
            set
            {
                if (value == _bOpenSpeed || value == null)
                {
                    return;
                }

                _bOpenSpeed = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 2,
                        RGBType = RGBType.B,
                        StartBitIndex = 14,
                        EndBitIndex = 14,
                        Value = (int)value.Key
                    }
                });
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Each channel's gear list is its own collection holding 1 to 4.
        /// </summary>
        public ObservableCollection<byte> RGainGearsList
        {
            get { return this._rGainGearsList; }
            set
            {
                this._rGainGearsList = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// View gears run 1 to 4 and are written minus one into group 2 bits 13..12, so gear 1
        /// writes 0 and gear 4 writes 3. Loading adds the one back.
        /// </summary>
        public byte RGainGears
        {
            get { return _rGainGears; }
            set
            {
                if (value == _rGainGears)
                {
                    return;
                }

                _rGainGears = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 2,
                        RGBType = RGBType.R,
                        StartBitIndex = 13,
                        EndBitIndex = 12,
                        Value = value - 1
                    }
                });
                RaisePropertyChanged();
            }
        }
        public ObservableCollection<byte> GGainGearsList
        {
            get { return this._gGainGearsList; }
            set
            {
                this._gGainGearsList = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Green copy of the gear field; its constructor default is gear 2, raw 1.
        /// </summary>
        public byte GGainGears
        {
            get { return _gGainGears; }
            set
            {
                if (value == _gGainGears)
                {
                    return;
                }

                _gGainGears = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 2,
                        RGBType = RGBType.G,
                        StartBitIndex = 13,
                        EndBitIndex = 12,
                        Value = value - 1
                    }
                });
                RaisePropertyChanged();
            }
        }
        public ObservableCollection<byte> BGainGearsList
        {
            get { return this._bGainGearsList; }
            set
            {
                this._bGainGearsList = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Blue copy of the gear field; its constructor default is gear 2, raw 1.
        /// </summary>
        public byte BGainGears
        {
            get { return _bGainGears; }
            set
            {
                if (value == _bGainGears)
                {
                    return;
                }

                _bGainGears = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 2,
                        RGBType = RGBType.B,
                        StartBitIndex = 13,
                        EndBitIndex = 12,
                        Value = value - 1
                    }
                });
                RaisePropertyChanged();
            }
        }
        public ObservableCollection<KeyAndValue> RInflectionPointSettingList
        {
            get { return this._rInflectionPointSettingList; }
            set
            {
                this._rInflectionPointSettingList = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Writes Key to group 2 bits 4..3. The key order does not follow the voltage labels: 0.5V
        /// is key 0, 0.3V key 1, 0.4V key 2 and 0.2V key 3. The selected item, not its list
        /// position, decides the bits.
        /// </summary>
        public KeyAndValue RInflectionPointSetting
        {
            get { return _rInflectionPointSetting; }
            set
            {
                if (value == _rInflectionPointSetting)
                {
                    return;
                }

                _rInflectionPointSetting = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 2,
                        RGBType = RGBType.R,
                        StartBitIndex = 4,
                        EndBitIndex = 3,
                        Value = (int)value.Key
                    }
                });
                RaisePropertyChanged();
            }
        }
        public ObservableCollection<KeyAndValue> GInflectionPointSettingList
        {
            get { return this._gInflectionPointSettingList; }
            set
            {
                this._gInflectionPointSettingList = value;
                RaisePropertyChanged();
            }
        }

        public KeyAndValue GInflectionPointSetting
        {
            get { return _gInflectionPointSetting; }
            set
            {
                if (value == _gInflectionPointSetting)
                {
                    return;
                }

                _gInflectionPointSetting = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 2,
                        RGBType = RGBType.G,
                        StartBitIndex = 4,
                        EndBitIndex = 3,
                        Value = (int)value.Key
                    }
                });
                RaisePropertyChanged();
            }
        }
        public ObservableCollection<KeyAndValue> BInflectionPointSettingList
        {
            get { return this._bInflectionPointSettingList; }
            set
            {
                this._bInflectionPointSettingList = value;
                RaisePropertyChanged();
            }
        }

        public KeyAndValue BInflectionPointSetting
        {
            get { return _bInflectionPointSetting; }
            set
            {
                if (value == _bInflectionPointSetting)
                {
                    return;
                }

                _bInflectionPointSetting = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 2,
                        RGBType = RGBType.B,
                        StartBitIndex = 4,
                        EndBitIndex = 3,
                        Value = (int)value.Key
                    }
                });
                RaisePropertyChanged();
            }
        }
        public ObservableCollection<byte> RDelay0List
        {
            get { return this._rDelay0List; }
            set
            {
                this._rDelay0List = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Writes the delay unchanged to group 4 bits 7..4; the list limits it to 0 to 15.
        /// </summary>
        public byte RDelay0
        {
            get { return _rDelay0; }
            set
            {
                if (value == _rDelay0)
                {
                    return;
                }

                _rDelay0 = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 4,
                        RGBType = RGBType.R,
                        StartBitIndex = 7,
                        EndBitIndex = 4,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }
        public ObservableCollection<byte> GDelay0List
        {
            get { return this._gDelay0List; }
            set
            {
                this._gDelay0List = value;
                RaisePropertyChanged();
            }
        }
        public byte GDelay0
        {
            get { return _gDelay0; }
            set
            {
                if (value == _gDelay0)
                {
                    return;
                }

                _gDelay0 = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 4,
                        RGBType = RGBType.G,
                        StartBitIndex = 7,
                        EndBitIndex = 4,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }
        public ObservableCollection<byte> BDelay0List
        {
            get { return this._bDelay0List; }
            set
            {
                this._bDelay0List = value;
                RaisePropertyChanged();
            }
        }

        public byte BDelay0
        {
            get { return _bDelay0; }
            set
            {
                if (value == _bDelay0)
                {
                    return;
                }

                _bDelay0 = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 4,
                        RGBType = RGBType.B,
                        StartBitIndex = 7,
                        EndBitIndex = 4,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Enable flag at group 2 bit 1; true writes 1.
        /// </summary>
        public bool RDynamicSaveEnable
        {
            get { return _rDynamicSaveEnable; }
            set
            {
                if (value == _rDynamicSaveEnable)
                {
                    return;
                }

                _rDynamicSaveEnable = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index =2,
                        RGBType = RGBType.R,
                        StartBitIndex = 1,
                        EndBitIndex = 1,
                        Value = value?1:0
                    }
                });
                RaisePropertyChanged();
            }
        }
        public bool GDynamicSaveEnable
        {
            get { return _gDynamicSaveEnable; }
            set
            {
                if (value == _gDynamicSaveEnable)
                {
                    return;
                }

                _gDynamicSaveEnable = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index =2,
                        RGBType = RGBType.G,
                        StartBitIndex = 1,
                        EndBitIndex = 1,
                        Value = value?1:0
                    }
                });
                RaisePropertyChanged();
            }
        }

        public bool BDynamicSaveEnable
        {
            get { return _bDynamicSaveEnable; }
            set
            {
                if (value == _bDynamicSaveEnable)
                {
                    return;
                }

                _bDynamicSaveEnable = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index =2,
                        RGBType = RGBType.B,
                        StartBitIndex = 1,
                        EndBitIndex = 1,
                        Value = value?1:0
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The setter runs in a fixed order: register notify, binding refresh, percent label, then
        /// mirroring. With sync on, setting R to 40 notifies R and then sets G to 40. G's own
        /// mirroring tries R, which is equal and returns at once, and then sets B to 40. Back in
        /// R's setter, the B assignment is equal and returns, so each channel notifies exactly
        /// once.
        /// </summary>
        public ushort RCurrentGain
        {
            get { return _rCurrentGain; }
            set
            {
                if (value == _rCurrentGain)
                {
                    return;
                }

                _rCurrentGain = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 0,
                        RGBType = RGBType.R,
                        StartBitIndex = 5,
                        EndBitIndex = 0,
                        Value = value
                    }
                });
                RaisePropertyChanged();
                // The label comes from the step table; a value of 64 or more leaves the previous
                // label in place.
                UpdateRCurrentGainPercent(value);
                if (SynAdjustEnable)
                {
                    GCurrentGain = value;
                    BCurrentGain = value;
                }

            }
        }

        /// <summary>
        /// Green copy of the gain setter. When sync is on, it pushes its value to red and then to
        /// blue.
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

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 0,
                        RGBType = RGBType.G,
                        StartBitIndex = 5,
                        EndBitIndex = 0,
                        Value = value
                    }
                });
                RaisePropertyChanged();
                UpdateGCurrentGainPercent(value);
                if (SynAdjustEnable)
                {
                    RCurrentGain = value;
                    BCurrentGain = value;
                }
            }
        }
        /// <summary>
        /// Blue copy of the gain setter. When sync is on, it pushes to red and then to green.
        /// </summary>
        public ushort BCurrentGain
        {
            get { return _bCurrentGain; }
            set
            {
                if (value == _bCurrentGain)
                {
                    return;
                }

                _bCurrentGain = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 0,
                        RGBType = RGBType.B,
                        StartBitIndex = 5,
                        EndBitIndex = 0,
                        Value = value
                    }
                });
                RaisePropertyChanged();
                UpdateBCurrentGainPercent(value);
                if (SynAdjustEnable)
                {
                    RCurrentGain = value;
                    GCurrentGain = value;
                }
            }
        }

        /// <summary>
        /// Plain display text with no equality guard and no register notification;
        /// UpdateRCurrentGainPercent writes it.
        /// </summary>
        public string RCurrentGainPercent
        {
            get { return _rCurrentGainPercent; }
            set
            {
                _rCurrentGainPercent = value;
                RaisePropertyChanged();
            }
        }
        public string GCurrentGainPercent
        {
            get { return _gCurrentGainPercent; }
            set
            {
                _gCurrentGainPercent = value;
                RaisePropertyChanged();
            }
        }
        public string BCurrentGainPercent
        {
            get { return _bCurrentGainPercent; }
            set
            {
                _bCurrentGainPercent = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Turning sync on does not make the three gains equal at once. They become equal only when
        /// one of them next changes.
        /// </summary>
        public bool SynAdjustEnable
        {
            get { return synAdjustEnable; }
            set
            {
                if (value == synAdjustEnable)
                {
                    return;
                }

                synAdjustEnable = value;
                RaisePropertyChanged();

            }
        }

        /// <summary>
        /// Assigning this also replaces the table the percent updaters use, because both read the
        /// same field.
        /// </summary>
        public CurrentGainStepInfo GainStepInfo
        {
            get { return _currentGainStepInfo; }
            set
            {
                _currentGainStepInfo = value;
                RaisePropertyChanged();
            }
        }
        #endregion
        #endregion
        #region 继承接口属性（接口(虚方法)成员，禁止访问修饰符）

        /// <summary>
        /// JsonIgnore keeps both callback delegates out of Newtonsoft.Json serialization of this
        /// view model; RegisterList carries no such attribute.
        /// </summary>
        [JsonIgnore]
        public Action<object[]> RegNormalUCPropertyNotify { get; set; }
        /// <summary>
        /// Host-supplied sink for bit-field writes. Each setter call builds a new list, usually of
        /// one model. The default command passes five models in one call, and SetRegDefaultValue
        /// passes four per group when called from SetDefaultParametr.
        /// </summary>
        [JsonIgnore]
        public Action<List<UCPropertyNotifyModel>> UCPropertyNotify { get; set; }
        /// <summary>
        /// 寄存器参数集合
        /// </summary>
        public List<Register> RegisterList { get; set; }

        #endregion
        #region 公共方法
        /// <summary>
        /// Loads one register group into the view. Register.Index is 1-based and the switch works
        /// on Index - 1, which matches the 0-based Index the setters notify with. For example, a
        /// Register with Index 2 lands in case 1 and fills the fields whose setters report Index 1.
        /// Each assignment goes through a property setter, so changed values are notified straight
        /// back to the host.
        /// </summary>
        public void SetUCPropertyValue(Register register)
        {
            // A null register or an Index of 0 or below returns before the real-time send below,
            // so such a call sends nothing.
            if (register == null || register.Index < 1)
            {
                return;
            }

            // Case 5, and any index past it, changes no fields but still reaches the send step
            // after the switch.
            switch (register.Index - 1)
            {
                case 0:
                    // Each field is read with GetBitsValue(high, low) over the same range its
                    // setter notifies, so a loaded value written back sets the same bits it came
                    // from.
                    RLowAshEnhanceUniformity = (byte)register.R.GetBitsValue(15, 14);
                    GLowAshEnhanceUniformity = (byte)register.G.GetBitsValue(15, 14);
                    BLowAshEnhanceUniformity = (byte)register.B.GetBitsValue(15, 14);

                    // With SynAdjustEnable on, each of these three assignments is copied to the
                    // other channels, so after the three lines every channel holds the blue value.
                    // With sync off, each channel keeps its own value.
                    RCurrentGain = (byte)register.R.GetBitsValue(5, 0);
                    GCurrentGain = (byte)register.G.GetBitsValue(5, 0);
                    BCurrentGain = (byte)register.B.GetBitsValue(5, 0);
                    break;
                case 1:
                    // Bit 12 is read as enabled when it is 0, the reverse of the other flags in
                    // this case and the match of the inverted write in the LineBlankEnhanceModeEn
                    // setters.
                    RLineBlankEnhanceModeEn = register.R.GetBitsValue(12, 12) == 0;
                    GLineBlankEnhanceModeEn = register.G.GetBitsValue(12, 12) == 0;
                    BLineBlankEnhanceModeEn = register.B.GetBitsValue(12, 12) == 0;
                    // Bits 15..13 go through GetOrSetColumnBlankingStrength with flag true, the
                    // reverse direction of the setters. For example, raw 4 loads as 1.
                    RLineBlankEnhanceAdjust = GetOrSetColumnBlankingStrength((byte)register.R.GetBitsValue(15, 13), true);
                    GLineBlankEnhanceAdjust = GetOrSetColumnBlankingStrength((byte)register.G.GetBitsValue(15, 13), true);
                    BLineBlankEnhanceAdjust = GetOrSetColumnBlankingStrength((byte)register.B.GetBitsValue(15, 13), true);
                    // Plain flags here are enabled when their bit is 1: bit 4 for pre-drive, bit 8
                    // for coupling elimination and bit 1 for open protect.
                    RPredriveEnable = register.R.GetBitsValue(4, 4) == 1;
                    GPredriveEnable = register.G.GetBitsValue(4, 4) == 1;
                    BPredriveEnable = register.B.GetBitsValue(4, 4) == 1;
                    // Selector fields are matched by Key in their option list. Each list holds
                    // every key its bit range can produce, so FirstOrDefault finds an item here as
                    // long as the list is filled.
                    RCouplingEliminationMode = RCouplingEliminationModeList.FirstOrDefault(r => r.Key == register.R.GetBitsValue(7, 7));
                    GCouplingEliminationMode = GCouplingEliminationModeList.FirstOrDefault(r => r.Key == register.G.GetBitsValue(7, 7));
                    BCouplingEliminationMode = BCouplingEliminationModeList.FirstOrDefault(r => r.Key == register.B.GetBitsValue(7, 7));
                    RCouplingEliminationEnable = register.R.GetBitsValue(8, 8) == 1;
                    GCouplingEliminationEnable = register.G.GetBitsValue(8, 8) == 1;
                    BCouplingEliminationEnable = register.B.GetBitsValue(8, 8) == 1;
                    // Multi-bit values are cast straight to byte: bits 11..10 and 6..5 give 0 to
                    // 3, and bit 9 gives 0 or 1.
                    RCouplingEnhanceAdjust = (byte)register.R.GetBitsValue(11, 10);
                    GCouplingEnhanceAdjust = (byte)register.G.GetBitsValue(11, 10);
                    BCouplingEnhanceAdjust = (byte)register.B.GetBitsValue(11, 10);
                    RCouplingRangeAdjust = (byte)register.R.GetBitsValue(6, 5);
                    GCouplingRangeAdjust = (byte)register.G.GetBitsValue(6, 5);
                    BCouplingRangeAdjust = (byte)register.B.GetBitsValue(6, 5);
                    ROpenProtectEnable = register.R.GetBitsValue(1, 1) == 1;
                    GOpenProtectEnable = register.G.GetBitsValue(1, 1) == 1;
                    BOpenProtectEnable = register.B.GetBitsValue(1, 1) == 1;
                    ROpenTestAdjust = (byte)register.R.GetBitsValue(9, 9);
                    GOpenTestAdjust = (byte)register.G.GetBitsValue(9, 9);
                    BOpenTestAdjust = (byte)register.B.GetBitsValue(9, 9);
                    // Bit 0 picks normal (Key 0) or odd/even (Key 1) scan.
                    RScannerMode = RScannerModeList.FirstOrDefault(r => r.Key == register.R.GetBitsValue(0, 0));
                    GScannerMode = GScannerModeList.FirstOrDefault(r => r.Key == register.G.GetBitsValue(0, 0));
                    BScannerMode = BScannerModeList.FirstOrDefault(r => r.Key == register.B.GetBitsValue(0, 0));
                    break;
                case 2:
                    // The five-bit field is inverted back with 31 minus the raw value, the same
                    // transform the setters apply, so raw 21 loads as 10.
                    RLowGrayCompsentionStrength = (byte)(31-register.R.GetBitsValue(11, 7));
                    GLowGrayCompsentionStrength = (byte)(31-register.G.GetBitsValue(11, 7));
                    BLowGrayCompsentionStrength = (byte)(31-register.B.GetBitsValue(11, 7));
                    // Bits 0, 5 and 6 of this group load as a raw byte, a raw byte and a flag
                    // respectively.
                    RColumnBlankTime = (byte)register.R.GetBitsValue(0, 0);
                    GColumnBlankTime = (byte)register.G.GetBitsValue(0, 0);
                    BColumnBlankTime = (byte)register.B.GetBitsValue(0, 0);
                    ROpenDynamicEnable = register.R.GetBitsValue(6, 6) == 1;
                    GOpenDynamicEnable = register.G.GetBitsValue(6, 6) == 1;
                    BOpenDynamicEnable = register.B.GetBitsValue(6, 6) == 1;
                    RRouseSetting = (byte)register.R.GetBitsValue(5, 5);
                    GRouseSetting = (byte)register.G.GetBitsValue(5, 5);
                    BRouseSetting = (byte)register.B.GetBitsValue(5, 5);
                    // Bit 14 picks slow (Key 0) or fast (Key 1).
                    ROpenSpeed= ROpenSpeedList.FirstOrDefault(r => r.Key ==register.R.GetBitsValue(14, 14));
                    GOpenSpeed = GOpenSpeedList.FirstOrDefault(r => r.Key ==register.G.GetBitsValue(14, 14));
                    BOpenSpeed = BOpenSpeedList.FirstOrDefault(r => r.Key ==register.B.GetBitsValue(14, 14));
                    // Gears load as the raw bits plus one, so raw 0 to 3 become gears 1 to 4, the
                    // values held in the gear lists.
                    GGainGears = (byte)(register.G.GetBitsValue(13, 12)+1);
                    BGainGears = (byte)(register.B.GetBitsValue(13, 12)+1);
                    RGainGears = (byte)(register.R.GetBitsValue(13, 12)+1);
                    // Bits 4..3 give keys 0 to 3, all present in the inflection list, so a match
                    // is always found while the list is filled.
                    RInflectionPointSetting= RInflectionPointSettingList.FirstOrDefault(r => r.Key == register.R.GetBitsValue(4, 3));
                    GInflectionPointSetting = GInflectionPointSettingList.FirstOrDefault(r => r.Key == register.G.GetBitsValue(4, 3));
                    BInflectionPointSetting = BInflectionPointSettingList.FirstOrDefault(r => r.Key == register.B.GetBitsValue(4, 3));
                    // Bit 1 of this group is the dynamic save flag; in group index 1 the same bit
                    // is open protect.
                    RDynamicSaveEnable = register.R.GetBitsValue(1, 1) == 1;
                    GDynamicSaveEnable = register.G.GetBitsValue(1, 1) == 1;
                    BDynamicSaveEnable = register.B.GetBitsValue(1, 1) == 1;
                    break;
                case 3:
                    // Group index 3 packs bit 1, bits 11..10, bit 12 and bits 9..8 into four
                    // fields, none of them overlapping.
                    RLowGrayScatteringMode = (byte)register.R.GetBitsValue(1, 1);
                    GLowGrayScatteringMode = (byte)register.G.GetBitsValue(1, 1);
                    BLowGrayScatteringMode = (byte)register.B.GetBitsValue(1, 1);
                    RPreDriveTime = (byte)register.R.GetBitsValue(11, 10);
                    GPreDriveTime = (byte)register.G.GetBitsValue(11, 10);
                    BPreDriveTime = (byte)register.B.GetBitsValue(11, 10);
                    RPreDriveMode = (byte)register.R.GetBitsValue(12, 12);
                    GPreDriveMode = (byte)register.G.GetBitsValue(12, 12);
                    BPreDriveMode = (byte)register.B.GetBitsValue(12, 12);
                    // Bits 9..8 give keys 0 to 3, each present in the threshold list.
                    ROpentestThresholdValue = ROpentestThresholdValueList.FirstOrDefault(r => r.Key ==register.R.GetBitsValue(9, 8));
                    GOpentestThresholdValue = GOpentestThresholdValueList.FirstOrDefault(r => r.Key ==register.G.GetBitsValue(9, 8));
                    BOpentestThresholdValue = BOpentestThresholdValueList.FirstOrDefault(r => r.Key ==register.B.GetBitsValue(9, 8));
                    #region GROUP BASE 验证处理 根据PDF赋默认值
                    // Bit 15 of group index 3 is held at 0 on all three channels. The check only
                    // skips the write when every channel already has 0; any channel with 1 causes
                    // all three to be set to 0. The change lands on the passed Register object and
                    // is not sent through UCPropertyNotify.
                    if (!(register.R.GetBitsValue(15, 15) == 0 && register.G.GetBitsValue(15, 15) == 0 && register.B.GetBitsValue(15, 15) == 0))
                    {
                        register.R = register.R.SetBitsValue(15, 15, 0);
                        register.G = register.G.SetBitsValue(15, 15, 0);
                        register.B = register.B.SetBitsValue(15, 15, 0);
                    }
                    #endregion
                    break;
                case 4:
                    // Bit 2 picks the falling edge (Key 0) or the rising edge (Key 1).
                    RDataOutputSetting = RDataOutputSettingList.FirstOrDefault(r => r.Key == register.R.GetBitsValue(2, 2));
                    GDataOutputSetting = GDataOutputSettingList.FirstOrDefault(r => r.Key == register.G.GetBitsValue(2, 2));
                    BDataOutputSetting = BDataOutputSettingList.FirstOrDefault(r => r.Key == register.B.GetBitsValue(2, 2));
                    // Bits 7..4 load as 0 to 15, the range of the delay lists.
                    RDelay0 = (byte)register.R.GetBitsValue(7, 4);
                    GDelay0 = (byte)register.G.GetBitsValue(7, 4);
                    BDelay0 = (byte)register.B.GetBitsValue(7, 4);
                    #region GROUP BASE 验证处理 根据PDF赋默认值
                    // Same rule for group index 4 with the opposite level: bit 15 is set to 1 on
                    // all channels unless all three already hold 1.
                    if (!(register.R.GetBitsValue(15, 15) == 1 && register.G.GetBitsValue(15, 15) == 1 && register.B.GetBitsValue(15, 15) == 1))
                    {
                        register.R = register.R.SetBitsValue(15, 15, 1);
                        register.G = register.G.SetBitsValue(15, 15, 1);
                        register.B = register.B.SetBitsValue(15, 15, 1);
                    }
                    #endregion
                    break;
                case 5:
                    break;
            }

            // The real-time send runs after each call that passes the null and index check, so
            // SetAllRegisterToNormalMode can send the full set once per register it loads. Five
            // conditions must all hold: the real-time flag, a chip list, no edit in progress, at
            // least one selected device and a RegisterList.
            if (CommonConstValue.Instance.IsDriverChipParamsSendRealTime&& CommonConstValue.Instance. ReceiverCardInstance.ChipList != null && !Common.Params.ConstValue.Instance.IsEditing && NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList.Count > 0 && RegisterList != null)
            {
                // The chip comes from the card's chip list at the selected model index and is cast
                // to IChipCommon. Its plugin version decides whether the extra packet below is
                // sent.
                int index = CommonConstValue.Instance.ReceiverCardInstance.SelectChipModelIndex;
                IChipCommon chip = (IChipCommon)CommonConstValue.Instance.ReceiverCardInstance.ChipList[index];
                #region 发送原始数据包
                // First the special package built from the whole RegisterList, then one package
                // per register group. RegisterList[0] through [4] are read directly, so this step
                // needs at least five registers in the list.
                SendScanBoardParameters.Instance.Accessor.SendData(ChipRegisterHelper.GetSpecialGroupPackage(RegisterList, chip));
                // Each group index from 0 to 4 is paired with its own fixed second argument, and
                // the groups are sent in index order.
                SendScanBoardParameters.Instance.Accessor.SendData(ChipRegisterHelper.Get02AddressGroupPackage(RegisterList[0], 0x8D));
                SendScanBoardParameters.Instance.Accessor.SendData(ChipRegisterHelper.Get02AddressGroupPackage(RegisterList[1], 0xEA));
                SendScanBoardParameters.Instance.Accessor.SendData(ChipRegisterHelper.Get02AddressGroupPackage(RegisterList[2], 0x71));
                SendScanBoardParameters.Instance.Accessor.SendData(ChipRegisterHelper.Get02AddressGroupPackage(RegisterList[3], 0xF5));
                SendScanBoardParameters.Instance.Accessor.SendData(ChipRegisterHelper.Get02AddressGroupPackage(RegisterList[4], 0x158));
                // Only the GSLSR frequency version gets the extra packet from GetFramChage, sent
                // after the group packets.
                if (chip.ChipPlugin.VsFreqVersion == FreVerionEnum.GSLSR)
                {
                    SendScanBoardParameters.Instance.Accessor.SendData(ChipRegisterHelper.GetFramChage());
                }
                #endregion

            }
        }

        /// <summary>
        /// Receiver-card refresh callback; here it only writes a log entry and changes no state.
        /// </summary>
        public void UpdateDataFromRecvcard()
        {
            Nova.SampleFrameWork.Log.ChipLogger.Instance.Log("CFD455CDriveVM", "回调UpdateDataFromRecvcard()");
        }

        /// <summary>
        /// Sets the given list as RegisterList before loading, so the real-time send check inside
        /// SetUCPropertyValue sees a non-null list during the loop. Null or empty input returns
        /// without touching the current RegisterList.
        /// </summary>
        public void SetAllRegisterToNormalMode(List<Register> registers)
        {
            if (registers == null || registers.Count <= 0)
            {
                return;
            }

            RegisterList = registers;
            #region 设置为普通模式
            // Registers load in list order. Each switch case touches only its own group's fields,
            // so a later register overrides an earlier one only when both have the same Index.
            foreach (var register in registers)
            {
                SetUCPropertyValue(register);
            }
            #endregion
        }
        /// <summary>
        /// Builds the 64-entry table that turns a raw gain step into a current fraction, keyed by
        /// the step itself. Each call makes a new table object.
        /// </summary>
        public CurrentGainStepInfo CreateDefineCurrentGainStepInfo()
        {
            CurrentGainStepInfo currentGainStep = new CurrentGainStepInfo();
            // 64 steps is the full range of the six bits 5..0 that the gain setters write.
            currentGainStep.TotalStep = 64;

            for (int i = 0; i < currentGainStep.TotalStep; i++)
            {
                RegistorGainMapping reg = new RegistorGainMapping();
                // The six bits are split out one by one. With their weights below they add up to
                // exactly half of i, so the fraction equals (i + 17) / 80 and rises by 1.25
                // percent per step; i=23 gives 40/80 = 0.5.
                byte bit96 = (byte)((((byte)i >> 5) & 0x01));
                byte bit4 = (byte)((((byte)i >> 4) & 0x01));
                byte bit3 = (byte)((((byte)i >> 3) & 0x01));
                byte bit2 = (byte)((((byte)i >> 2) & 0x01));
                byte bit1 = (byte)((((byte)i >> 1) & 0x01));
                byte bit0 = (byte)((((byte)i >> 0) & 0x01));

                // RegistorValue holds the raw step and the mapping key is the same number, so the
                // percent updaters index the table directly by gain value.
                reg.RegistorValue = (byte)i;
                // Each step maps to a current fraction: bit 5 weighs 16, bits 4..0 weigh 8, 4, 2,
                // 1 and 0.5, plus an offset of 8.5, all divided by 40. For example, i=0 gives
                // 8.5/40 = 0.2125, i=32 gives 24.5/40 = 0.6125, and i=63 gives 40/40 = 1.0. The
                // percent labels show this fraction times 100, so i=63 reads "100.00%".
                reg.CurrentGain = (float)(((bit96 * 16) + (bit4 * 8) + bit3 * 4 + bit2 * 2 + bit1 + bit0 * 0.5 + 8.5)/40);
                // Entries are added in step order from 0 to 63.
                currentGainStep.GainStepMapping.Add(i, reg);
            }

            return currentGainStep;
        }

        /// <summary>
        /// Applies a stored gain setting. SynAdjustEnable is set first, so with sync on each gain
        /// assignment is copied to the others and all three end at the blue value, as in
        /// SetUCPropertyValue. A null argument changes nothing.
        /// </summary>
        public void SetGainInfo(GainInfo gainInfo)
        {
            if (gainInfo == null)
            {
                return;
            }

            // The object itself is kept, so later GetGainInfo calls update and return this same
            // instance.
            _gainInfo = gainInfo;
            SynAdjustEnable = _gainInfo.IsSynAdjust;
            RCurrentGain = (ushort)_gainInfo.RGain;
            GCurrentGain = (ushort)_gainInfo.GGain;
            BCurrentGain = (ushort)_gainInfo.BGain;
        }

        /// <summary>
        /// Refreshes the stored GainInfo from the current properties and returns it. MaxGain and
        /// MinGain are fixed at 63 and 0, the span of the six-bit gain field.
        /// </summary>
        public GainInfo GetGainInfo()
        {
            if (_gainInfo == null)
            {
                _gainInfo = new GainInfo();
            }

            _gainInfo.IsSynAdjust = SynAdjustEnable;
            _gainInfo.RGain = (uint)RCurrentGain;
            _gainInfo.GGain = (uint)GCurrentGain;
            _gainInfo.BGain = (uint)BCurrentGain;
            _gainInfo.MaxGain = 63;
            _gainInfo.MinGain = 0;
            return _gainInfo;
        }

        /// <summary>
        /// Explicit interface member that returns the table built in the constructor, or whatever
        /// was assigned to GainStepInfo later.
        /// </summary>
        CurrentGainStepInfo IChipCurrentGain.GetGainStepInfo()
        {
            return GainStepInfo;
        }

        /// <summary>
        /// The default gain is the top step, 63, on every channel; the step table maps 63 to a
        /// fraction of 1.0.
        /// </summary>
        DefaultGain IChipCurrentGain.GetDefaultGain()
        {
            return new DefaultGain
            {
                RLevel = 63,
                GLevel = 63,
                BLevel = 63
            };
        }

        /// <summary>
        /// 芯片电流增益对应实际电流值
        /// </summary>
        private void UpdateRCurrentGainPercent(ushort rGain)
        {
            // Rebuilds the table if it was cleared, so the lookup below always has one.
            if (_currentGainStepInfo == null)
            {
                _currentGainStepInfo = CreateDefineCurrentGainStepInfo();
            }
            // Steps at or past TotalStep have no entry, and the label is left unchanged.
            if (rGain < 0 || rGain >= _currentGainStepInfo.TotalStep)
            {
                return;
            }

            // Formats the fraction times 100 with two decimals and a percent sign, so step 23
            // gives 0.5 and then "50.00%". The "f2" format uses the current culture's decimal
            // separator.
            RCurrentGainPercent = (_currentGainStepInfo.GainStepMapping[rGain].CurrentGain * 100).ToString("f2") + "%";
        }

        /// <summary>
        /// 芯片电流增益对应实际电流值
        /// </summary>
        private void UpdateGCurrentGainPercent(ushort gGain)
        {
            // Same lazy rebuild as the red updater; all three updaters share the one table.
            if (_currentGainStepInfo == null)
            {
                _currentGainStepInfo = CreateDefineCurrentGainStepInfo();
            }
            if (gGain < 0 || gGain >= _currentGainStepInfo.TotalStep)
            {
                return;
            }

            // Green label, formatted the same way; step 63 reads "100.00%".
            GCurrentGainPercent = (_currentGainStepInfo.GainStepMapping[gGain].CurrentGain * 100).ToString("f2") + "%";
        }

        /// <summary>
        /// 芯片电流增益对应实际电流值
        /// </summary>
        private void UpdateBCurrentGainPercent(ushort bGain)
        {
            if (_currentGainStepInfo == null)
            {
                _currentGainStepInfo = CreateDefineCurrentGainStepInfo();
            }

            if (bGain < 0 || bGain >= _currentGainStepInfo.TotalStep)
            {
                return;
            }

            // Blue label, formatted the same way; step 1 gives 18/80 = 0.225 and reads "22.50%".
            BCurrentGainPercent = (_currentGainStepInfo.GainStepMapping[bGain].CurrentGain * 100).ToString("f2") + "%";
        }
        #endregion

        public List<RegisterModel> ListTransfer { get; set; }

        #region 逻辑封装
        /// <summary>
        /// Builds the gain table first, then each option list with its default selection. No
        /// UCPropertyNotify is assigned yet, so these defaults change fields and raise
        /// PropertyChanged without sending any register write. Last, it subscribes to the static
        /// language switch event, which ClearReferences removes again.
        /// </summary>
        public UC_CFD455C_ND_ExtendViewModel()
        {
            GainStepInfo = CreateDefineCurrentGainStepInfo();
            // The order of the list initializers does not matter, because each one touches only
            // its own fields.
            InitCouplingEliminationModeList();
            InitOpentestThresholdValueList();
            InitDataOutputSettingList();
            InitScannerModeList();
            InitOpenSpeed();
            // Gear defaults from InitGainGearsList: red gear 3 and green and blue gear 2, which
            // are raw 2, 1 and 1.
            InitGainGearsList();
            InitGainGearsList();
            InitInflectionPointSettingList();
            InitDelay0List();

            // The handler rebuilds the translated option lists on each language switch until it is
            // unsubscribed.
            Common.Params.ConstValue.SwitchLanguage += UpdateSwitchLanguage;
        }
        /// <summary>
        /// Finalizer that drops the same references and removes the same event handler as
        /// ClearReferences.
        /// </summary>
        ~UC_CFD455C_ND_ExtendViewModel()
        {
            RegisterList = null;
            UCPropertyNotify = null;
            ListTransfer = null;
            Common.Params.ConstValue.SwitchLanguage -= UpdateSwitchLanguage;
        }

        /// <summary>
        /// Detaches the instance. Afterwards setters still update fields and bindings but no longer
        /// notify the host, and language switches no longer rebuild its lists. No property value is
        /// reset.
        /// </summary>
        public void ClearReferences()
        {
            RegisterList = null;
            UCPropertyNotify = null;
            ListTransfer = null;
            Common.Params.ConstValue.SwitchLanguage -= UpdateSwitchLanguage;

        }

        #region 多语言切换

        /// <summary>
        /// Only the four lists with translated names are rebuilt, with isUpdate true so each
        /// channel keeps its selected Key. The threshold and inflection lists carry fixed voltage
        /// labels and are left alone.
        /// </summary>
        private void UpdateSwitchLanguage()
        {
            InitCouplingEliminationModeList(true);
            InitDataOutputSettingList(true);
            InitScannerModeList(true);
            InitOpenSpeed(true);
        }
        #endregion

        /// <summary>
        /// Maps a three-bit value through ColumnBlankingStrengthTuples. flag true matches Item1 and
        /// returns Item2, and flag false matches Item2 and returns Item1. Every pair (a, b) in the
        /// table also appears as (b, a), so both directions give the same answer: 4 and 1 swap, 6
        /// and 3 swap, and 0, 2, 5 and 7 map to themselves.
        /// </summary>
        private byte GetOrSetColumnBlankingStrength(byte val, bool flag)
        {
            if (flag)
            {
                // Inputs are expected in 0 to 7, the range a three-bit field holds and the table
                // covers.
                var tuple = ColumnBlankingStrengthTuples.First(x => x.Item1 == val);
                if (tuple!=null)
                {
                    return tuple.Item2;
                }
            }
            else
            {
                var tuple = ColumnBlankingStrengthTuples.First(x => x.Item2 == val);
                if (tuple != null)
                {
                    return tuple.Item1;
                }
            }
            return 0;
        }

        #region 初始化交互数据
        /// <summary>
        /// Fills the shared coupling mode list with manual (Key 0) and auto (Key 1). On the first
        /// build every channel defaults to auto. On a language refresh the previous selections are
        /// captured before the list is cleared and found again by Key among the new items.
        /// </summary>
        private void InitCouplingEliminationModeList(bool isUpdate = false)
        {
            // Captured before Clear so the keys survive the rebuild. On the first call they are
            // null, but they are read only when isUpdate is true.
            var rCouplingEliminationMode = RCouplingEliminationMode;
            var gCouplingEliminationMode = GCouplingEliminationMode;
            var bCouplingEliminationMode = BCouplingEliminationMode;

            // After the first call all three properties point at the R instance, so these three
            // Clear calls empty the same collection.
            RCouplingEliminationModeList?.Clear();
            GCouplingEliminationModeList?.Clear();
            BCouplingEliminationModeList?.Clear();

            var manual = new KeyAndValue
            {
                Key = (byte)0,
                Value = 0,
                DispalyName = LangStrResource.ModeBase.GetLangStrEx(_strCouplingEliminationMode[0], "Temp_Mul")
            };

            var auto = new KeyAndValue
            {
                Key = (byte)1,
                Value = 1,
                DispalyName = LangStrResource.ModeBase.GetLangStrEx(_strCouplingEliminationMode[1], "Temp_Auto")
            };
            // The new items carry freshly resolved display names; the keys stay the same, so
            // register values are unaffected.
            RCouplingEliminationModeList.Add(manual);
            RCouplingEliminationModeList.Add(auto);
            // The G and B properties now share the R collection, and each assignment raises
            // PropertyChanged so bound selectors pick up the shared list.
            GCouplingEliminationModeList = BCouplingEliminationModeList = RCouplingEliminationModeList;

            if (isUpdate)
            {
                // New item objects replace the old ones, so each selection is found again by Key.
                // The old selections are non-null here because the mode setters reject null once
                // the constructor has set a default.
                RCouplingEliminationMode = RCouplingEliminationModeList.FirstOrDefault(x => x.Key == rCouplingEliminationMode.Key);
                GCouplingEliminationMode = GCouplingEliminationModeList.FirstOrDefault(x => x.Key == gCouplingEliminationMode.Key);
                BCouplingEliminationMode = BCouplingEliminationModeList.FirstOrDefault(x => x.Key == bCouplingEliminationMode.Key);
            }
            else
            {
                // The first build defaults every channel to auto, Key 1.
                RCouplingEliminationMode = RCouplingEliminationModeList[1];
                GCouplingEliminationMode = GCouplingEliminationModeList[1];
                BCouplingEliminationMode = BCouplingEliminationModeList[1];
            }
        }
        /// <summary>
        /// Builds the threshold choices 0.2V, 0.6V, 1.0V and 1.6V with keys 0 to 3, shared by all
        /// channels. It is called only from the constructor, so it keeps no previous selection.
        /// </summary>
        private void InitOpentestThresholdValueList()
        {
            ROpentestThresholdValueList?.Clear();
            GOpentestThresholdValueList?.Clear();
            BOpentestThresholdValueList?.Clear();

            var v02 = new KeyAndValue
            {
                Key = (byte)0,
                Value = 0,
                DispalyName = "0.2V"
            };

            var v06 = new KeyAndValue
            {
                Key = (byte)1,
                Value = 1,
                DispalyName = "0.6V"
            };
            var v10 = new KeyAndValue
            {
                Key = (byte)2,
                Value = 2,
                DispalyName = "1.0V"
            };
            var v16 = new KeyAndValue
            {
                Key = (byte)3,
                Value = 3,
                DispalyName = "1.6V"
            };
            ROpentestThresholdValueList.Add(v02);
            ROpentestThresholdValueList.Add(v06);
            ROpentestThresholdValueList.Add(v10);
            ROpentestThresholdValueList.Add(v16);
            // The G and B properties take the R collection, so the three channels share one list.
            BOpentestThresholdValueList = GOpentestThresholdValueList = ROpentestThresholdValueList;

            // Defaults are picked by position: red and blue 0.2V (Key 0), green 1.0V (Key 2).
            ROpentestThresholdValue = ROpentestThresholdValueList[0];
            GOpentestThresholdValue = GOpentestThresholdValueList[2];
            BOpentestThresholdValue = BOpentestThresholdValueList[0];
        }

        /// <summary>
        /// Same pattern as the coupling mode list. The first build selects the rising edge (Key 1)
        /// on every channel, and a language refresh keeps each channel's Key.
        /// </summary>
        private void InitDataOutputSettingList(bool isUpdate = false)
        {
            var rDataOutputSetting = RDataOutputSetting;
            var gDataOutputSetting = GDataOutputSetting;
            var bDataOutputSetting = BDataOutputSetting;

            RDataOutputSettingList?.Clear();
            GDataOutputSettingList?.Clear();
            BDataOutputSettingList?.Clear();

            var down = new KeyAndValue
            {
                Key = (byte)0,
                Value = 0,
                DispalyName = LangStrResource.ModeBase.GetLangStrEx(_strDataOutputSetting[0], "chip_DescendingEdge")
            };

            var risingEdge = new KeyAndValue
            {
                Key = (byte)1,
                Value = 1,
                DispalyName = LangStrResource.ModeBase.GetLangStrEx(_strDataOutputSetting[1], "chip_RisingEdge")
            };
            RDataOutputSettingList.Add(down);
            RDataOutputSettingList.Add(risingEdge);
            // The G and B properties take the shared R collection, as in the other selector lists.
            BDataOutputSettingList = GDataOutputSettingList = RDataOutputSettingList;

            if (isUpdate)
            {
                RDataOutputSetting = RDataOutputSettingList.FirstOrDefault(x => x.Key == rDataOutputSetting.Key);
                GDataOutputSetting = GDataOutputSettingList.FirstOrDefault(x => x.Key == gDataOutputSetting.Key);
                BDataOutputSetting = BDataOutputSettingList.FirstOrDefault(x => x.Key == bDataOutputSetting.Key);
            }
            else
            {
                // Position 1 is the rising edge, Key 1.
                RDataOutputSetting = RDataOutputSettingList[1];
                GDataOutputSetting = GDataOutputSettingList[1];
                BDataOutputSetting = BDataOutputSettingList[1];
            }
        }

        /// <summary>
        /// Same pattern for the scan mode. The first build selects normal scan (Key 0) on every
        /// channel.
        /// </summary>
        private void InitScannerModeList(bool isUpdate = false)
        {
            var rScannerMode = RScannerMode;
            var gScannerMode = GScannerMode;
            var bScannerMode = BScannerMode;

            RScannerModeList?.Clear();
            GScannerModeList?.Clear();
            BScannerModeList?.Clear();

            var normal = new KeyAndValue
            {
                Key = (byte)0,
                Value = 0,
                DispalyName = LangStrResource.ModeBase.GetLangStrEx(_strScanner[0], "chip_Normal")
            };

            var odd = new KeyAndValue
            {
                Key = (byte)1,
                Value = 1,
                DispalyName = LangStrResource.ModeBase.GetLangStrEx(_strScanner[1], "chip_OddEven")
            };
            RScannerModeList.Add(normal);
            RScannerModeList.Add(odd);
            BScannerModeList = GScannerModeList = RScannerModeList;

            if (isUpdate)
            {
                // Found again by Key after the rebuild; the previous selection is non-null because
                // of the setter's null guard.
                RScannerMode = RScannerModeList.FirstOrDefault(x => x.Key == rScannerMode.Key);
                GScannerMode = GScannerModeList.FirstOrDefault(x => x.Key == gScannerMode.Key);
                BScannerMode = BScannerModeList.FirstOrDefault(x => x.Key == bScannerMode.Key);
            }
            else
            {
                RScannerMode = RScannerModeList[0];
                GScannerMode = GScannerModeList[0];
                BScannerMode = BScannerModeList[0];
            }
        }


        /// <summary>
        /// Same pattern for the open speed. The first build selects slow (Key 0) on every channel.
        /// </summary>
        private void InitOpenSpeed(bool isUpdate = false)
        {
            var rOpenSpeed = ROpenSpeed;
            var gOpenSpeed = GOpenSpeed;
            var bOpenSpeed = BOpenSpeed;

            ROpenSpeedList?.Clear();
            GOpenSpeedList?.Clear();
            BOpenSpeedList?.Clear();

            var rOpenSpeedSlow = new KeyAndValue
            {
                Key = (byte)0,
                Value = 0,
                DispalyName = LangStrResource.ModeBase.GetLangStrEx(_strOpenSpeed[0], "chip_Slow")
            };

            var rOpenSpeedFast = new KeyAndValue
            {
                Key = (byte)1,
                Value = 1,
                DispalyName = LangStrResource.ModeBase.GetLangStrEx(_strOpenSpeed[1], "chip_Fast")
            };
            ROpenSpeedList.Add(rOpenSpeedSlow);
            ROpenSpeedList.Add(rOpenSpeedFast);
            BOpenSpeedList = GOpenSpeedList = ROpenSpeedList;

            if (isUpdate)
            {
                // Found again by Key, so a language switch sends no change in the speed bit.
                ROpenSpeed = ROpenSpeedList.FirstOrDefault(x => x.Key == rOpenSpeed.Key);
                GOpenSpeed = GOpenSpeedList.FirstOrDefault(x => x.Key == gOpenSpeed.Key);
                BOpenSpeed = BOpenSpeedList.FirstOrDefault(x => x.Key == bOpenSpeed.Key);
            }
            else
            {
                ROpenSpeed = ROpenSpeedList[0];
                GOpenSpeed = GOpenSpeedList[0];
                BOpenSpeed = BOpenSpeedList[0];
            }
        }

        /// <summary>
        /// Builds gears 1 to 4 as three separate collections and picks defaults by position. Index
        /// 2 gives red gear 3, and index 1 gives green and blue gear 2.
        /// </summary>
        private void InitGainGearsList()
        {
            var list = new List<byte>();
            // i runs from 1 to 4, which becomes raw 0 to 3 after the setter subtracts one.
            for (var i = 1; i < 5; i++)
            {
                list.Add((byte)i);
            }

            // Each channel gets its own collection from the same source list.
            RGainGearsList = new ObservableCollection<byte>(list);
            GGainGearsList = new ObservableCollection<byte>(list);
            BGainGearsList = new ObservableCollection<byte>(list);
            RGainGears = RGainGearsList[2];
            GGainGears = GGainGearsList[1];
            BGainGears = BGainGearsList[1];
        }

        /// <summary>
        /// The items are added in voltage order from 0.2V to 0.5V but carry keys 3, 1, 2 and 0. It
        /// is called only from the constructor.
        /// </summary>
        private void InitInflectionPointSettingList()
        {
            RInflectionPointSettingList?.Clear();
            GInflectionPointSettingList?.Clear();
            BInflectionPointSettingList?.Clear();

            var v02 = new KeyAndValue
            {
                Key = (byte)3,
                Value = 3,
                DispalyName = "0.2V"
            };

            var v03 = new KeyAndValue
            {
                Key = (byte)1,
                Value = 1,
                DispalyName = "0.3V"
            };
            var v04 = new KeyAndValue
            {
                Key = (byte)2,
                Value = 2,
                DispalyName = "0.4V"
            };
            var v05 = new KeyAndValue
            {
                Key = (byte)0,
                Value = 0,
                DispalyName = "0.5V"
            };
            RInflectionPointSettingList.Add(v02);
            RInflectionPointSettingList.Add(v03);
            RInflectionPointSettingList.Add(v04);
            RInflectionPointSettingList.Add(v05);
            // The three channels share the R collection.
            BInflectionPointSettingList = GInflectionPointSettingList = RInflectionPointSettingList;

            // Position 3 is 0.5V with Key 0, so the field at group 2 bits 4..3 starts at 00 on
            // every channel.
            RInflectionPointSetting = RInflectionPointSettingList[3];
            GInflectionPointSetting = GInflectionPointSettingList[3];
            BInflectionPointSetting = BInflectionPointSettingList[3];
        }

        /// <summary>
        /// Delays 0 to 15 fill the four-bit field at group 4 bits 7..4, and every channel starts at
        /// position 3, delay 3.
        /// </summary>
        private void InitDelay0List()
        {
            var list = new List<byte>();
            for (var i = 0; i < 16; i++)
            {
                list.Add((byte)i);
            }

            RDelay0List = new ObservableCollection<byte>(list);
            GDelay0List = new ObservableCollection<byte>(list);
            BDelay0List = new ObservableCollection<byte>(list);
            RDelay0 = RDelay0List[3];
            GDelay0 = GDelay0List[3];
            BDelay0 = BDelay0List[3];
        }
        #endregion
        #endregion
        #region 默认参数
        private RelayCommand _btnDefaultParamCmd;
        /// <summary>
        /// Created on first access and reused, so bindings always get the same command instance.
        /// </summary>
        public RelayCommand BtnDefaultParamCmd
        {
            get
            {
                if (_btnDefaultParamCmd == null)
                {
                    _btnDefaultParamCmd = new RelayCommand(OnBtnDefaultParamCmd);
                }

                return _btnDefaultParamCmd;
            }
        }
        /// <summary>
        /// Restores register defaults after a confirmation. It reads the current card's groups and
        /// keeps five bit fields from groups 0 to 2. It then overwrites all groups with stock
        /// values and finally writes the kept fields back, both to the host and to the receiver
        /// card.
        /// </summary>
        public void OnBtnDefaultParamCmd()
        {

            // Cancel leaves everything unchanged.
            if (!NovaMessageBox.Show(LangStrResource.ModeBase.GetLangStrEx("提示", "CabinetStr_Tip"),
                LangStrResource.ModeBase.GetLangStrEx("确认将当前帧频寄存器参数恢复至默认吗？", "Cabinet_SendanryConfirm"), MessageBoxButton.OKCancel))
            {
                return;
            }

            ReceiverCard card = CommonConstValue.Instance.ReceiverCardInstance;
            ReceiverCardConstData data = card?.ConstData;
            RegValueGroup[] registerGroups = data?.ChipRegisterGroups;
            // At least five groups are needed before anything is read or changed. A missing card,
            // missing data or missing group array also ends the command with no message.
            if (data == null || registerGroups == null || registerGroups.Length < 5)
            {
                return;
            }
            #region 存储四代寄存器默认值，准备useToUISet
            // These reads must come before SetDefaultParametr, which replaces these groups. The
            // kept ranges are group 0 bits 11..6 and 13..12, group 1 bits 3..2, and group 2 bits 2
            // and 15. No property in this class writes any of them, so the reset keeps them while
            // resetting the rest. Only the red channel is read.
            uint r0Bit05To00 = registerGroups.ElementAtOrDefault(0).Red.GetBitsValue(11,6);
            uint r2Bit2 = registerGroups.ElementAtOrDefault(2).Red.GetBitsValue(2,2);
            uint r2Bit15 = registerGroups.ElementAtOrDefault(2).Red.GetBitsValue(15,15);
            uint r0Bit07To06 = registerGroups.ElementAtOrDefault(0).Red.GetBitsValue(13,12);
            uint r1Bit03To02 = registerGroups.ElementAtOrDefault(1).Red.GetBitsValue(3,2);
            #endregion
            // A false result means no stock values were found; the method then stops before
            // writing back or reporting success.
            if (!SetDefaultParametr(registerGroups?.Length ?? 0))
                return;
            // Reports the kept fields with RGBType.D in one notify call, each with the same group
            // and bit range it was read from.
            UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
            {
                new UCPropertyNotifyModel
                {
                    Index = 0,
                    RGBType = RGBType.D,
                    StartBitIndex = 11,
                    EndBitIndex = 6,
                    Value =(int)r0Bit05To00
                },
                new UCPropertyNotifyModel
                {
                    Index = 2,
                    RGBType = RGBType.D,
                    StartBitIndex = 2,
                    EndBitIndex = 2,
                    Value =(int)r2Bit2
                },
                new UCPropertyNotifyModel
                {
                    Index = 2,
                    RGBType = RGBType.D,
                    StartBitIndex = 15,
                    EndBitIndex = 15,
                    Value =(int)r2Bit15
                },
                new UCPropertyNotifyModel
                {
                    Index = 0,
                    RGBType = RGBType.D,
                    StartBitIndex = 13,
                    EndBitIndex = 12,
                    Value =(int)r0Bit07To06
                },
                new UCPropertyNotifyModel
                {
                    Index = 1,
                    RGBType = RGBType.D,
                    StartBitIndex = 3,
                    EndBitIndex = 2,
                    Value =(int)r1Bit03To02
                }});
            // Writes the same kept fields directly to the receiver card, in the same order as the
            // notify list above.
            WriteRegisterHelper.WriteReceiverRegister(card, RGBType.D, 0, 11, 6, r0Bit05To00);
            WriteRegisterHelper.WriteReceiverRegister(card, RGBType.D, 2, 2, 2, r2Bit2);
            WriteRegisterHelper.WriteReceiverRegister(card, RGBType.D, 2, 15, 15, r2Bit15);
            WriteRegisterHelper.WriteReceiverRegister(card, RGBType.D, 0, 13, 12, r0Bit07To06);
            WriteRegisterHelper.WriteReceiverRegister(card, RGBType.D, 1, 3, 2, r1Bit03To02);
            // The success message appears only when all earlier steps have run.
            NovaMessageBox.Show(LangStrResource.ModeBase.GetLangStrEx("恢复默认值成功!", "Chip_RestoreDefaultSuccess"), Controls.MessageBox.NovaMessageBoxImage.Information);
        }
   
        /// <summary>
        /// 由于参数过多故单独成立对象
        /// </summary>
        private bool SetDefaultParametr(int registerCount)
        {
            // Stock values come from a fourth-generation receiver card object chosen by the driver
            // chip type of the first module in the current cabinet info, so ModuleInfos must hold
            // at least one entry.
            int moduleChipType = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
            ReceiverCard default4gCard = FourthChipLoader.GetFourthGenerationReceiverCard(ModuleChipTypeHelpher.Parse(moduleChipType)); //驱动IC版本
            // Without a stock card, it logs an error and returns false, so the caller writes
            // nothing.
            if (default4gCard == null)
            {
                Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo
                {
                    Caption = "CFD455C_ND芯片未拿到默认接收卡对象",
                    Content = "Function = OnRestoreDefault",
                    ErrLevel = Common.Log.ErrLevel.Error
                });
                return false;
            }
            RegValueGroup[] registerGroups = default4gCard.ConstData.ChipRegisterGroups;
            // Only groups present in both the stock card and the current card are reset. With 6
            // stock groups and 5 current ones, groups 0 to 4 are written.
            int iCount = Math.Min(registerGroups.Count(), registerCount);
            for (int i = 0; i < iCount; i++)
            {
                // Each group is sent whole, and the VRed value is always passed, so
                // SetRegDefaultValue includes the VR channel.
                SetRegDefaultValue(i, (ushort)registerGroups[i].Red, (ushort)registerGroups[i].Green, (ushort)registerGroups[i].Blue, (ushort)registerGroups[i].VRed);
            }
            return true;
        }

        /// <summary>
        /// Sends one group's full 16-bit values, bits 15..0, in a single notify call. Channel types
        /// and values are built as parallel lists, and VR is appended only when a value is given,
        /// so the call carries three or four models.
        /// </summary>
        private void SetRegDefaultValue(int index, ushort redRegValue, ushort greenRegValue, ushort blueRegValue, ushort? vRedRegValue = null)
        {
            List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
            List<RGBType> listType = new List<RGBType> { RGBType.R, RGBType.G, RGBType.B };
            List<ushort> regValueList = new List<ushort> { redRegValue, greenRegValue, blueRegValue };
            // Appending VR to both lists keeps them the same length, so the loop below pairs each
            // type with its value by position.
            if (vRedRegValue.HasValue)
            {
                listType.Add(RGBType.VR);
                regValueList.Add(vRedRegValue.Value);
            }
            for (int i = 0; i < regValueList.Count; i++)
            {
                listModel.Add(new UCPropertyNotifyModel
                {
                    Index = index,
                    RGBType = listType[i],
                    StartBitIndex = 15,
                    EndBitIndex = 0,
                    Value = regValueList[i]
                });
            }

            // This call changes no property of this class. The panel fields change only if the
            // registers are loaded again through SetUCPropertyValue or SetAllRegisterToNormalMode.
            UCPropertyNotify?.Invoke(listModel);//调用PropertyNotify方法执行赋值          
        }
        #endregion
    }
}
