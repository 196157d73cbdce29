/*
 * Holds chip-register tuning state for a view: per-colour current gains, gain-error trims,
 * reference currents, chip-ID bits, knee-voltage text, output-current grades, and the backing
 * fields for many other chip options. Most setters follow one path. They store the value, build a
 * one-item list of UCPropertyNotifyModel that names a register index, a colour channel and a bit
 * range, hand it to the UCPropertyNotify callback when one is attached, and then raise the view's
 * change notification. Several setters also refresh derived display text, either gain strings
 * through UpdateGainRG or the output-current range through GetCurOutputRange. The constructor
 * seeds values from the shared DPChipsSetting and builds the localized drop-down lists, and
 * UpdateSwitchLanguage rebuilds those lists on a language change while keeping the user's
 * selections.
 */
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Common.Params;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using ThirdGenProtocolLib;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ArrayOfDPChipsSetting;
using Nova.DMLayer.Object.ChipCommonData;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Object.XxController;
using Nova.SampleFrameWork.Common;
using Nova.SILayer.HardwareWrapper;
using Newtonsoft.Json;
using ProtocalLibComomon;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using LangStrResource;
using Common.Log;
using System.Windows;

namespace Nova.PDLayer.Plugins.ChipCommon.MVVM
{
    public partial class UC_DP3370S_ExtendViewModel : ViewModelBase, IUCPropertyNotify, IChipCurrentGain
    {
        /// <summary>
        /// 失效亮点消隐使能
        /// </summary>
        private bool _failureLEDEliminationEn;

        /// <summary>
        /// Maps the flag onto a single bit, bit 1 of register index 10, for all channels: true
        /// sends 1 and false sends 0. Assigning the current value does nothing at all, so neither
        /// the callback nor the view is notified.
        /// </summary>
        public bool FailureLEDEliminationEn
        {
            get { return _failureLEDEliminationEn; }
            set
            {
                if (value != _failureLEDEliminationEn)
                {
                    _failureLEDEliminationEn = value;
                    var list = new List<UCPropertyNotifyModel>();
                    list.Add(new UCPropertyNotifyModel { Index = 10, RGBType = RGBType.All, StartBitIndex = 1, EndBitIndex = 1, Value = value ? 1 : 0 });
                    if (UCPropertyNotify != null) UCPropertyNotify(list);
                    RaisePropertyChanged(() => FailureLEDEliminationEn);
                }
            }

        }

        /// <summary>
        /// 增益倍数设置
        /// </summary>
        private ushort _rCurrentGain;


        /// <summary>
        /// The field keeps the raw UI gain, but the value sent to bits 7..0 of register index 6 for
        /// the R channel is first passed through UICurrentValueToRegValue. The equality guard means
        /// only a real change reaches the register list.
        /// </summary>
        public ushort RCurrentGain
        {
            get { return _rCurrentGain; }
            set
            {
                if (value != _rCurrentGain)
                {
                    _rCurrentGain = value;
                    var list = new List<UCPropertyNotifyModel>();
                    list.Add(new UCPropertyNotifyModel { Index = 6, RGBType = RGBType.R, StartBitIndex = 7, EndBitIndex = 0, Value = UICurrentValueToRegValue(value) });
                    if (UCPropertyNotify != null) UCPropertyNotify(list);
                    RaisePropertyChanged(() => RCurrentGain);
                    // With synchronized adjustment on, the other two channels follow. Example: R
                    // set to 5 stores 5 and notifies, then GCurrentGain = 5 stores and notifies G.
                    // The G setter's own RCurrentGain = 5 hits the equality guard and returns, and
                    // its BCurrentGain = 5 stores B. Back in R, BCurrentGain = 5 is already equal
                    // and does nothing. Each channel therefore notifies exactly once, and the
                    // guards are what stop endless recursion.
                    if (_synAdjustEnable)
                    {
                        GCurrentGain = value;
                        BCurrentGain = value;
                    }
                }
            }

        }

        /// <summary>
        /// 增益倍数设置
        /// </summary>
        private ushort _gCurrentGain;
        /// <summary>
        /// Same as RCurrentGain, but for the G channel of register index 6. When synchronized it
        /// pushes its value to R and B, relying on their equality guards to end the chain.
        /// </summary>
        public ushort GCurrentGain
        {
            get { return _gCurrentGain; }
            set
            {
                if (value != _gCurrentGain)
                {
                    _gCurrentGain = value;
                    var list = new List<UCPropertyNotifyModel>();
                    list.Add(new UCPropertyNotifyModel { Index = 6, RGBType = RGBType.G, StartBitIndex = 7, EndBitIndex = 0, Value = UICurrentValueToRegValue(value) });
                    if (UCPropertyNotify != null) UCPropertyNotify(list);
                    RaisePropertyChanged(() => GCurrentGain);
                    if (_synAdjustEnable)
                    {
                        RCurrentGain = value;
                        BCurrentGain = value;
                    }
                }
            }

        }



        /// <summary>
        /// 增益倍数设置
        /// </summary>
        private ushort _bCurrentGain;
        /// <summary>
        /// Same as RCurrentGain, but for the B channel of register index 6. When synchronized it
        /// pushes its value to R and G.
        /// </summary>
        public ushort BCurrentGain
        {
            get
            {
                return _bCurrentGain;
            }
            set
            {
                if (value != _bCurrentGain)
                {
                    _bCurrentGain = value;
                    var list = new List<UCPropertyNotifyModel>();
                    list.Add(new UCPropertyNotifyModel { Index = 6, RGBType = RGBType.B, StartBitIndex = 7, EndBitIndex = 0, Value = UICurrentValueToRegValue(value) });
                    if (UCPropertyNotify != null) UCPropertyNotify(list);
                    RaisePropertyChanged(() => BCurrentGain);
                    if (_synAdjustEnable)
                    {
                        RCurrentGain = value;
                        GCurrentGain = value;
                    }
                }
            }
        }

        private CurrentGainStepInfo _currentGainStepInfo = null;

        /// <summary>
        /// Unlike most setters here, this one has no equality guard, so every assignment raises a
        /// change notification, even when the same object is assigned again. The constructor fills
        /// it from CreateDefineCurrentGainStepInfo.
        /// </summary>
        public CurrentGainStepInfo GainStepInfo
        {
            get { return _currentGainStepInfo; }
            set
            {
                _currentGainStepInfo = value;
                RaisePropertyChanged(() => GainStepInfo);
            }
        }

        private byte _rCurrentGainErr;
        /// <summary>
        /// The error trim goes to bits 6..0 of register index 2 with RGBType.RGB. G and B use
        /// indexes 3 and 4 instead, so for these three trims the channel is chosen by the register
        /// index, not by RGBType. A 7-bit field holds 0..127.
        /// </summary>
        public byte RCurrentGainErr
        {
            get { return _rCurrentGainErr; }
            set
            {
                if (value != _rCurrentGainErr)
                {
                    _rCurrentGainErr = value;
                    var list = new List<UCPropertyNotifyModel>();
                    list.Add(new UCPropertyNotifyModel
                    {
                        Index = 2,
                        RGBType = RGBType.RGB,
                        StartBitIndex = 6,
                        EndBitIndex = 0,
                        Value = value
                    });
                    if (UCPropertyNotify != null) UCPropertyNotify(list);
                    // The R error text is rebuilt from the new trim and the current Ireferr cast
                    // to byte. The cast keeps only the low 8 bits, so an Ireferr of 260 would be
                    // passed as 4.
                    GainserrR = UpdateGainRG(value, (byte)Ireferr);
                    RaisePropertyChanged(() => RCurrentGainErr);
                }
            }

        }

        private byte _gCurrentGainErr;
        /// <summary>
        /// G counterpart of RCurrentGainErr: register index 3, bits 6..0, and GainserrG is
        /// refreshed with the current Ireferr.
        /// </summary>
        public byte GCurrentGainErr
        {
            get { return _gCurrentGainErr; }
            set
            {
                if (value != _gCurrentGainErr)
                {
                    _gCurrentGainErr = value;
                    var list = new List<UCPropertyNotifyModel>();
                    list.Add(new UCPropertyNotifyModel { Index = 3, RGBType = RGBType.RGB, StartBitIndex = 6, EndBitIndex = 0, Value = value });
                    if (UCPropertyNotify != null) UCPropertyNotify(list);
                    GainserrG = UpdateGainRG(value, (byte)Ireferr);
                    RaisePropertyChanged(() => GCurrentGainErr);
                }
            }
        }

        private byte _bCurrentGainErr;
        /// <summary>
        /// B counterpart of RCurrentGainErr: register index 4, bits 6..0, and GainserrB is
        /// refreshed with the current Ireferr.
        /// </summary>
        public byte BCurrentGainErr
        {
            get { return _bCurrentGainErr; }
            set
            {
                if (value != _bCurrentGainErr)
                {
                    _bCurrentGainErr = value;
                    var list = new List<UCPropertyNotifyModel>();
                    list.Add(new UCPropertyNotifyModel { Index = 4, RGBType = RGBType.RGB, StartBitIndex = 6, EndBitIndex = 0, Value = value });
                    if (UCPropertyNotify != null) UCPropertyNotify(list);
                    GainserrB = UpdateGainRG(value, (byte)Ireferr);
                    RaisePropertyChanged(() => BCurrentGainErr);
                }
            }
        }

        private int _iref;
        /// <summary>
        /// Writes bits 14..9 of register index 5 for all channels; a 6-bit field holds 0..63.
        /// Because the gain strings depend on Iref, all three (GainsR, GainsG, GainsB) are
        /// recomputed after the register list is sent.
        /// </summary>
        public int Iref
        {
            get { return _iref; }
            set
            {
                if (value != _iref)
                {
                    _iref = value;
                    var list = new List<UCPropertyNotifyModel>();
                    list.Add(new UCPropertyNotifyModel { Index = 5, RGBType = RGBType.All, StartBitIndex = 14, EndBitIndex = 9, Value = value });
                    if (UCPropertyNotify != null) UCPropertyNotify(list);
                    // The raw UI gains are passed here, not the register values that the gain
                    // setters produce through UICurrentValueToRegValue.
                    GainsR = UpdateGainRG(RCurrentGain, (byte)Iref);
                    GainsG = UpdateGainRG(GCurrentGain, (byte)Iref);
                    GainsB = UpdateGainRG(BCurrentGain, (byte)Iref);
                    RaisePropertyChanged(() => Iref);
                }
            }
        }

        private int _ireferr;
        /// <summary>
        /// Targets the same register index and bits 14..9 as Iref, but with RGBType.RGB instead of
        /// RGBType.All. It refreshes the three error-gain strings rather than the plain gain
        /// strings.
        /// </summary>
        public int Ireferr
        {
            get { return _ireferr; }
            set
            {
                if (value != _ireferr)
                {
                    _ireferr = value;
                    var list = new List<UCPropertyNotifyModel>();
                    list.Add(new UCPropertyNotifyModel { Index = 5, RGBType = RGBType.RGB, StartBitIndex = 14, EndBitIndex = 9, Value = value });
                    if (UCPropertyNotify != null) UCPropertyNotify(list);
                    // The field is already updated at this point, so passing value here gives the
                    // same result as passing Ireferr.
                    GainserrR = UpdateGainRG(RCurrentGainErr, (byte)value);
                    GainserrG = UpdateGainRG(GCurrentGainErr, (byte)value);
                    GainserrB = UpdateGainRG(BCurrentGainErr, (byte)value);
                    RaisePropertyChanged(() => Ireferr);
                }
            }
        }

        /// <summary>
        /// 0x0E寄存器
        /// K_CHIPID为2位，0x14 寄存器为K_CHIPID 高2位，0x0E寄存器为K_CHIPID低两位
        /// </summary>
        public int K_CHIP_ID { get; set; }

        private int _reg0x14;
        /// <summary>
        /// The assigned value is only compared, never stored. Both the stored value and the value
        /// sent to bits 2..1 of register index 18 always come from K_CHIP_ID &gt;&gt; 2. Assigning
        /// a number equal to that high part does nothing, and any other number re-sends the
        /// K_CHIP_ID-derived part.
        /// </summary>
        public int Reg0x14
        {
            get
            {
                return _reg0x14;
            }
            set
            {
                // Example: K_CHIP_ID = 6 (binary 110) gives 6 >> 2 = 1. Assigning 1 is a no-op,
                // and assigning 0 stores 1 and sends 1.
                if (value != (K_CHIP_ID >> 2))
                {
                    _reg0x14 = K_CHIP_ID >> 2;
                    var list = new List<UCPropertyNotifyModel>();
                    list.Add(new UCPropertyNotifyModel
                    {
                        Index = 18,
                        RGBType = RGBType.All,
                        StartBitIndex = 2,
                        EndBitIndex = 1,
                        Value = K_CHIP_ID >> 2
                    });
                    if (UCPropertyNotify != null) UCPropertyNotify(list);
                    RaisePropertyChanged(() => Reg0x14);
                }
            }

        }

        private int _reg0x0E;
        /// <summary>
        /// Works like Reg0x14, but with the low two bits of K_CHIP_ID, sent to bits 7..6 of
        /// register index 12. Example: K_CHIP_ID = 6 gives 6 &amp; 0x03 = 2, so any assigned value
        /// other than 2 stores and sends 2.
        /// </summary>
        public int Reg0x0E
        {
            get
            {
                return _reg0x0E;
            }
            set
            {
                if (value != (K_CHIP_ID & 0x03))
                {
                    _reg0x0E = K_CHIP_ID & 0x03;
                    var list = new List<UCPropertyNotifyModel>();
                    list.Add(new UCPropertyNotifyModel
                    {
                        Index = 12,
                        RGBType = RGBType.All,
                        StartBitIndex = 7,
                        EndBitIndex = 6,
                        Value = K_CHIP_ID & 0x03
                    });
                    if (UCPropertyNotify != null) UCPropertyNotify(list);
                    RaisePropertyChanged(() => Reg0x0E);
                }
            }

        }

        #region 恒流输出转折点等级

        /// <summary>
        /// The choices for the constant-current grade drop-down. The constructor and
        /// UpdateSwitchLanguage fill them through InitConstantCurrentGrade.
        /// </summary>
        private ObservableCollection<KeyAndValue> _constantCurrentOutputInflectionPointGradeItemSource = new ObservableCollection<KeyAndValue>();

        /// <summary>
        /// 恒流输出转折点等级 下拉列表项资源
        /// </summary>
        public ObservableCollection<KeyAndValue> ConstantCurrentOutputInflectionPointGrade_ItemSource
        {
            get { return _constantCurrentOutputInflectionPointGradeItemSource; }
            set
            {
                _constantCurrentOutputInflectionPointGradeItemSource = value;
                RaisePropertyChanged(() => ConstantCurrentOutputInflectionPointGrade_ItemSource);
            }
        }

        /// <summary>
        /// 数据有效主板下，点击选择拐点电压按钮，把弹开的数值传到UC
        /// </summary>
        private string _selectedRKneeVoltageInfo;

        /// <summary>
        /// Plain display text for the R knee voltage. Setting it raises only the view notification,
        /// with no register list, and it has no equality guard. The G and B versions below behave
        /// the same way.
        /// </summary>
        public string SelectedRKneeVoltageInfo
        {
            get { return _selectedRKneeVoltageInfo; }
            set
            {
                _selectedRKneeVoltageInfo = value;
                RaisePropertyChanged(() => SelectedRKneeVoltageInfo);
            }
        }

        /// <summary>
        /// 数据有效主板下，点击选择拐点电压按钮，把弹开的数值传到UC
        /// </summary>
        private string _selectedGKneeVoltageInfo;

        public string SelectedGKneeVoltageInfo
        {
            get { return _selectedGKneeVoltageInfo; }
            set
            {
                _selectedGKneeVoltageInfo = value;
                RaisePropertyChanged(() => SelectedGKneeVoltageInfo);
            }
        }

        /// <summary>
        /// 数据有效主板下，点击选择拐点电压按钮，把弹开的数值传到UC
        /// </summary>
        private string _selectedBKneeVoltageInfo;

        public string SelectedBKneeVoltageInfo
        {
            get { return _selectedBKneeVoltageInfo; }
            set
            {
                _selectedBKneeVoltageInfo = value;
                RaisePropertyChanged(() => SelectedBKneeVoltageInfo);
            }
        }

        /// <summary>
        /// Output-range text per channel, written by the grade setters through GetCurOutputRange.
        /// </summary>
        private string _rCurOutputRange;
        private string _gCurOutputRange;
        private string _bCurOutputRange;

        /// <summary>
        /// 3370S 拐点电压调节 根据调节方式及档位改变东海和西湖驱动的输出档位范围 与时序文档对应
        /// </summary>
        int _kCorner;

        /// <summary>
        /// Only the view is notified here; no register list is sent. The constructor copies the
        /// starting value from the chip setting.
        /// </summary>
        public int K_CORNER
        {
            get { return _kCorner; }
            set
            {
                if(_kCorner == value)
                    return;

                _kCorner = value;
                RaisePropertyChanged(() => K_CORNER);
            }
        }

        /// <summary>
        /// Maps a grade to its output-current range text. Example: key 3 gives "0.5mA~30mA". Any
        /// key outside 0..4, including 5..7, which the 3-bit grade field can hold, falls back to
        /// the initial text, the same as key 1.
        /// </summary>
        private static string GetCurOutputRange(int key)
        {
            string tmpText="0.5mA~21mA";
            switch (key)
            {
                case 0:
                    {
                        tmpText = "0.5mA~18mA";
                        break;
                    }
                case 1:
                    {
                        tmpText = "0.5mA~21mA";
                        break;
                    }
                case 2:
                    {
                        tmpText = "0.5mA~25mA";
                        break;
                    }
                case 3:
                    {
                        tmpText = "0.5mA~30mA";
                        break;
                    }
                case 4:
                    {
                        tmpText = "0.5mA~36mA";
                        break;
                    }
            }

            return tmpText;

        }

        /// <summary>
        /// R恒流输出转折点等级
        /// </summary>
        private readonly int _driverTypePro = 0;  //驱动类型 0东海 1 西湖
        int _rConstantCurrentOutputInflectionPointGrade;
        /// <summary>
        /// There is no equality guard, so even reassigning the same grade re-sends bits 7..5 of
        /// register index 9 for R and refreshes the range text. The 3-bit field holds 0..7.
        /// </summary>
        public int RConstantCurrentOutputInflectionPointGrade
        {
            get { return _rConstantCurrentOutputInflectionPointGrade; }
            set
            {
                _rConstantCurrentOutputInflectionPointGrade = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel { Index = 9, RGBType = RGBType.R, StartBitIndex = 7, EndBitIndex = 5, Value = value });
                if (UCPropertyNotify != null) UCPropertyNotify(list);
                RaisePropertyChanged(() => RConstantCurrentOutputInflectionPointGrade);
                // The range text is derived after the register list and the grade's own
                // notification are sent. Example: grade 0 gives "0.5mA~18mA".
                RCurOutputRange = GetCurOutputRange(value);

            }
        }

        /// <summary>
        /// G恒流输出转折点等级
        /// </summary>
        int _gConstantCurrentOutputInflectionPointGrade;
        /// <summary>
        /// G counterpart of the R grade: same register index and bits 7..5, with RGBType.G,
        /// updating GCurOutputRange.
        /// </summary>
        public int GConstantCurrentOutputInflectionPointGrade
        {
            get { return _gConstantCurrentOutputInflectionPointGrade; }
            set
            {
                _gConstantCurrentOutputInflectionPointGrade = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel { Index = 9, RGBType = RGBType.G, StartBitIndex = 7, EndBitIndex = 5, Value = value });
                if (UCPropertyNotify != null) UCPropertyNotify(list);
                RaisePropertyChanged(() => GConstantCurrentOutputInflectionPointGrade);
                GCurOutputRange = GetCurOutputRange(value);

            }
        }

        /// <summary>
        /// B恒流输出转折点等级
        /// </summary>
        int _bConstantCurrentOutputInflectionPointGrade;
        #endregion

        #region R/G/B低灰点爆闪优化
        int _rLowGreyPittingOptimization;
        int _gLowGreyPittingOptimization;
        int _bLowGreyPittingOptimization;
        #endregion

        #region Gamma平滑度 低灰同步控制
        private bool _gammaSmoothnessLowSync;
        private int _reg0x17R;
        private int _reg0x17G;
        private int _reg0x17B;

        /// <summary>
        /// 步长
        /// </summary>
        int _stepR;
        int _stepG;
        int _stepB;

        /// <summary>
        /// 最大值
        /// </summary>
        int _maxRegSetR;
        int _maxRegSetG;
        int _maxRegSetB;

        private byte _rGammaSmoothingLevelToGrayLevelJumpingOptimization;
        private byte _gGammaSmoothingLevelToGrayLevelJumpingOptimization;
        private byte _bGammaSmoothingLevelToGrayLevelJumpingOptimization;

        private byte _rGammaSmoothingLevelLow;
        private byte _gGammaSmoothingLevelLow;
        private byte _bGammaSmoothingLevelLow;
        #endregion

        #region Gamma平滑
        /// <summary>
        /// R通道Gamma平滑使能
        /// </summary>
        private bool _gammaSmoothEnableR;
        /// <summary>
        /// G通道Gamma平滑使能
        /// </summary>
        private bool _gammaSmoothEnableG;
        /// <summary>
        /// B通道Gamma平滑使能
        /// </summary>
        private bool _gammaSmoothEnableB;
        #endregion

        #region 暗态灰度运行时间修调
        /// <summary>
        /// Per-channel shadow-elimination moment fields start at 0.
        /// </summary>
        private int _rShadowEliminationMoment = 0;
        private int _gShadowEliminationMoment = 0;
        private int _bShadowEliminationMoment = 0;

        /// <summary>
        /// Per-channel shadow-elimination time fields start at 4, not 0.
        /// </summary>
        private int _rShadowEliminationTime = 4;
        private int _gShadowEliminationTime = 4;
        private int _bShadowEliminationTime = 4;
        #endregion

        #region 暗态灰度消除
        /// <summary>
        /// 暗态灰度消除
        /// </summary>
        int _rShadowEliminationLevel;
        int _gShadowEliminationLevel;
        int _bShadowEliminationLevel;
        /// <summary>
        /// 暗亮态灰度消除启用
        /// </summary>
        bool _rShadowEliminationLevelEnable;
        bool _gShadowEliminationLevelEnable;
        bool _bShadowEliminationLevelEnable;
        #endregion

        #region 耦合关系
        /// <summary>
        /// R通道耦合补偿优化
        /// </summary>
        private bool _couplingOptimizationEnableR;
        /// <summary>
        /// G通道耦合补偿优化
        /// </summary>
        private bool _couplingOptimizationEnableG;
        /// <summary>
        /// B通道耦合补偿优化
        /// </summary>
        private bool _couplingOptimizationEnableB;

        int _couplingEnhanceModeR;
        int _couplingEnhanceModeG;
        int _couplingEnhanceModeB;

        /// <summary>
        /// 耦合方向
        /// </summary>
        int _rChannelOpenSpeed = 0;
        int _gChannelOpenSpeed = 0;
        int _bChannelOpenSpeed = 0;

        private ObservableCollection<KeyAndValue> _couplingModes = new ObservableCollection<KeyAndValue>();

        /// <summary>
        /// The enhanced channel-open-speed fields start at 1, while the plain open-speed fields
        /// above start at 0.
        /// </summary>
        int _rChannelOpenSpeedEnhanced = 1;
        int _gChannelOpenSpeedEnhanced = 1;
        int _bChannelOpenSpeedEnhanced = 1;

        int _couplingModeR;
        int _couplingModeG;
        int _couplingModeB;

        int _couplingOptimizationGradeR;
        int _couplingOptimizationGradeG;
        int _couplingOptimizationGradeB;

        bool _couplingOptimizationGradeEnableR;
        bool _couplingOptimizationGradeEnableG;
        bool _couplingOptimizationGradeEnableB;

        int _couplingCoefficientR;
        int _couplingCoefficientG;
        int _couplingCoefficientB;

        int _coupledOptimization1R;
        int _coupledOptimization1G;
        int _coupledOptimization1B;

        private bool _coupledOptimization1EnableR;
        private bool _coupledOptimization1EnableG;
        private bool _coupledOptimization1EnableB;

        private int _coupledOptimization2R;
        private int _coupledOptimization2G;
        private int _coupledOptimization2B;

        private bool _coupledOptimization2EnableR;
        private bool _coupledOptimization2EnableG;
        private bool _coupledOptimization2EnableB;

        /// <summary>
        /// The constructor copies K_PRECHA from the chip setting and shows the second coupling
        /// optimization only when it equals 1.
        /// </summary>
        private int _K_PRECHA;

        private bool _coupledOptimization2Visibility;
        #endregion

        #region 全局亮度调节

        private int _gCurrentGainNum;

        private int _bCurrentGainNum;

        private int _rCurrentGainNum;
        #endregion

        #region 电阻选择
        private bool _isExternalResistorEnable;
        private int _isExternalResistor;

        /// <summary>
        /// These two entries have no Value. When a chip setting exists, the constructor clears them
        /// and adds localized entries with the same keys, 0 and 1.
        /// </summary>
        private ObservableCollection<KeyAndValue> _isExternalResistor_ItemSource = new ObservableCollection<KeyAndValue>
            {
                new KeyAndValue
                {
                    Key = 0,
                    DispalyName = "有外置电阻"
                },
                new KeyAndValue
                {
                    Key = 1,
                    DispalyName = "无外置电阻"
                }

            };
        private KeyAndValue _isExternalResistorItem;

        private float _rResistance;
        private float _gResistance;
        private float _bResistance;

        /// <summary>
        /// 无外置电阻时候 需要对应增益值
        /// </summary>
        private int _rNoResistanceGain;
        private int _gNoResistanceGain;
        private int _bNoResistanceGain;

        /// <summary>
        /// Set in the constructor to true only when K_IR equals 1.
        /// </summary>
        private bool _isExternalResistorSupported;
        #endregion

        #region 轿变系数
        private int _k_ir;
        #endregion

        #region 低灰增强显示
        /// <summary>
        /// R通道低灰增强使能
        /// </summary>
        bool _lowGrayDisplayEnhanceR;
        /// <summary>
        /// G通道低灰增强使能
        /// </summary>
        bool _lowGrayDisplayEnhanceG;
        /// <summary>
        /// B通道低灰增强使能
        /// </summary>
        bool _lowGrayDisplayEnhanceB;
        /// <summary>
        /// 第一个拐点
        /// </summary>
        int _grayLevelR;
        int _grayLevelG;
        int _grayLevelB;
        /// <summary>
        /// 第二个拐点
        /// </summary>
        int _grayLevelR2;
        /// <summary>
        /// 第二个拐点
        /// </summary>
        int _grayLevelG2;
        /// <summary>
        /// 第二个拐点
        /// </summary>
        int _grayLevelB2;

        int _grayLevelR1;
        int _grayLevelR3;
        int _grayLevelR4;

        int _grayLevelG1;
        int _grayLevelG3;
        int _grayLevelG4;

        int _grayLevelB1;
        int _grayLevelB3;
        int _grayLevelB4;

        int _maxGrayLevel;
        #endregion

        #region 黑屏节能
        /// <summary>
        /// 黑屏节能使能
        /// </summary>
        bool _blackScreenEnergySavingEnable;
        /// <summary>
        /// 黑屏节能模式
        /// </summary>
        bool _blackScreenEnergySavingContraryEnable;
        /// <summary>
        /// 黑屏节能值
        /// </summary>
        int _blackScreenEnergySaving;

        /// <summary>
        /// 黑屏节能下拉数据
        /// </summary>
        private KeyAndValue _BlackScreenEnergySavingItem;
        ObservableCollection<KeyAndValue> _blackScreenEnergySaving_ItemSource = new ObservableCollection<KeyAndValue>();

        /// <summary>
        /// 黑屏优化比例
        /// </summary>
        private byte _rBlackScreenPowerOptimization;
        private byte _gBlackScreenPowerOptimization;
        private byte _bBlackScreenPowerOptimization;
        #endregion

        #region 色温调整
        /// <summary>
        /// 色温调整使能
        /// </summary>
        bool _colorTemperatureEnable;

        /// <summary>
        /// 色温等级
        /// </summary>
        int _kColor;

        /// <summary>
        /// The colour-temperature controls start collapsed.
        /// </summary>
        private Visibility _colorTemperatureAdjustmentVisibility = Visibility.Collapsed;

        #region 只读不可写色温补偿数据
        int _grayLevel1RedCompensation;
        int _grayLevel1GreenCompensation;
        int _grayLevel1BlueCompensation;
        int _grayLevel2RedCompensation;
        int _grayLevel2GreenCompensation;
        int _grayLevel2BlueCompensation;
        int _grayLevel3RedCompensation;
        int _grayLevel3GreenCompensation;
        int _grayLevel3BlueCompensation;
        int _grayLevel4RedCompensation;
        int _grayLevel4GreenCompensation;
        int _grayLevel4BlueCompensation;
        int _grayLevel5RedCompensation;
        int _grayLevel5GreenCompensation;
        int _grayLevel5BlueCompensation;
        int _grayLevel6RedCompensation;
        int _grayLevel6GreenCompensation;
        int _grayLevel6BlueCompensation;
        int _grayLevel7RedCompensation;
        int _grayLevel7GreenCompensation;
        int _grayLevel7BlueCompensation;
        int _grayLevel8RedCompensation;
        int _grayLevel8GreenCompensation;
        int _grayLevel8BlueCompensation;
        #endregion

        #region 灰阶色温系数模式
        private byte _rColorTemperatureCoefficientMode;
        private byte _gColorTemperatureCoefficientMode;
        private byte _bColorTemperatureCoefficientMode;
        #endregion

        #endregion

        #region 电流增益对应分成显示

        string gainsR, gainsG, gainsB;

        private string gainserrR;

        private string gainserrG;

        private string gainserrB;

        GainInfo _gainInfo;
        #endregion

        #region 工程方程式
        /// <summary>
        /// 点击设置全部配置值存储/加载
        /// </summary>
        public List<RegisterModel> ListTransfer { get; set; }
        public List<Register> RegisterList { get; set; }
        #endregion

        #region 同步调节
        private bool _synAdjustEnable;
        #endregion

        #region 调节增益百分比

        string _rCurrentGainPercent;

        string _gCurrentGainPercent;

        string _bCurrentGainPercent;
        #endregion

        private RelayCommand _btnSettingConfig;
        private RelayCommand _checkSettingConfig;
        private RelayCommand _btnSettingDefault;

        /// <summary>
        /// Json.NET skips this delegate when the view model is serialized. Every setter checks it
        /// for null, so with no subscriber a change only updates the view model and the view.
        /// </summary>
        [JsonIgnore]
        public Action<List<UCPropertyNotifyModel>> UCPropertyNotify { get; set; }

        /// <summary>
        /// Field initializers read these from the shared CommonConstValue instance once, before the
        /// constructor body runs.
        /// </summary>
        protected  ReceiverCard _receiverCard = CommonConstValue.Instance.ReceiverCardInstance;
        protected  readonly DPChipsSetting _chipSetting = CommonConstValue.Instance.DPChipsSetting;

        List<IPackage> listPackage = null;
        /// <summary>
        /// The order matters. Chip-setting values are copied first, because
        /// IsExternalResistorSupported and CoupledOptimization2Visibility are derived from K_IR and
        /// K_PRECHA just after they are set.
        /// </summary>
        public UC_DP3370S_ExtendViewModel()
        {
            // Without a chip setting, everything below is skipped. The lists keep their
            // initializer contents, no language-switch handler is attached, and _driverTypePro
            // stays 0.
            if (_chipSetting == null)
                return;
            K_ADD = _chipSetting.K_ADD;
            K_STEP = _chipSetting.K_STEP;
            // The stored maximum is one below the chip setting's value. Example: 16 is stored as
            // 15.
            K_MAXDISSHD = _chipSetting.K_MAXDISSHD - 1;
            K_PRECHA = _chipSetting.K_PRECHA;

            KColor = _chipSetting.K_COLOR;
            K_CORNER = _chipSetting.K_CORNER;
            IsExternalResistor = 0;
            K_IR = _chipSetting.K_IR;
            // External-resistor support follows K_IR: only 1 enables it.
            IsExternalResistorSupported = (K_IR == 1);
            CoupledOptimization2Visibility = (K_PRECHA == 1);


            K_CHIP_ID = _chipSetting.K_CHIP_ID;
            GainStepInfo = CreateDefineCurrentGainStepInfo(); 
            BlackScreenEnergySaving_ItemSource.Clear();
            BlackScreenEnergySaving_ItemSource.Add(new KeyAndValue { Key = 0, Value = "EffectFirst", DispalyName = LangStrResource.ModeBase.GetLangStrEx("效果优先", "chip_EffectFirst") });
            BlackScreenEnergySaving_ItemSource.Add(new KeyAndValue { Key = 1, Value = "BlackEnergySaving", DispalyName = LangStrResource.ModeBase.GetLangStrEx( "黑屏节能", "chip_BlackScreen1") });
            BlackScreenEnergySaving_ItemSource.Add(new KeyAndValue { Key = 2, Value = "LowPowerPriority", DispalyName = LangStrResource.ModeBase.GetLangStrEx("低功耗优先", "chip_LowPower") });
            // The backing field is assigned directly, bypassing the property setter, and then the
            // view is told to re-read the property. The default selection is key 0.
            _BlackScreenEnergySavingItem = BlackScreenEnergySaving_ItemSource.FirstOrDefault(x => x.Key == 0);
            RaisePropertyChanged(() => BlackScreenEnergySavingItem);

            // Both item lists are built here and rebuilt on each language switch.
            InitConstantCurrentGrade();
            InitCouplingModes();

            IsExternalResistor_ItemSource.Clear();
            IsExternalResistor_ItemSource.Add(new KeyAndValue { Key = 0, Value = "ExternalResistor", DispalyName = LangStrResource.ModeBase.GetLangStrEx("有外置电阻", "chip_ExternalResistor") });
            IsExternalResistor_ItemSource.Add(new KeyAndValue { Key = 1, Value = "NoExternalResistor", DispalyName = LangStrResource.ModeBase.GetLangStrEx("无外置电阻", "chip_NoExternalResistor") });
            // Selects key 0 through the backing field, again bypassing the property setter, before
            // raising the notification by name.
            _isExternalResistorItem = IsExternalResistor_ItemSource.FirstOrDefault(e => e.Key == 0);
            RaisePropertyChanged("IsExternalResistorItem");

            // From here on, each language switch calls UpdateSwitchLanguage on this instance.
            ConstValue.SwitchLanguage +=UpdateSwitchLanguage;

            // Reads the driver type of the first module, so at least one module entry is needed
            // here. For driver type 1, K_CHIP_ID is forced to 1, overriding the chip setting. The
            // Reg0x14 part then becomes 0 and the Reg0x0E part becomes 1.
            _driverTypePro = _receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverTypePro;
            if (_driverTypePro == 1)
                K_CHIP_ID = 1;
        }

        /// <summary>
        /// Rebuilds every localized list after a language change and restores the selections by
        /// key.
        /// </summary>
        private void UpdateSwitchLanguage()
        {
            var backUp = CommonConstValue.Instance.IsDriverChipParamsSendRealTime;
            // The real-time send flag is turned off only around the two Init calls. Afterwards it
            // is restored to whatever it was before, not forced to true.
            CommonConstValue.Instance.IsDriverChipParamsSendRealTime = false;
            InitConstantCurrentGrade();
            InitCouplingModes();
            CommonConstValue.Instance.IsDriverChipParamsSendRealTime = backUp;

            // Clearing the collection drops the bound selection, so the current item is captured
            // first and looked up again by key after the rebuild.
            var tmpItem = BlackScreenEnergySavingItem;
            BlackScreenEnergySaving_ItemSource.Clear();
            BlackScreenEnergySaving_ItemSource.Add(new KeyAndValue
            {
                Key = 0,
                Value = "EffectFirst",
                DispalyName = LangStrResource.ModeBase.GetLangStrEx("效果优先", "chip_EffectFirst")
            });
            BlackScreenEnergySaving_ItemSource.Add(new KeyAndValue
            {
                Key = 1,
                Value = "BlackEnergySaving",
                DispalyName = LangStrResource.ModeBase.GetLangStrEx("黑屏节能", "chip_BlackScreen1")
            });
            BlackScreenEnergySaving_ItemSource.Add(new KeyAndValue
            {
                Key = 2,
                Value = "LowPowerPriority",
                DispalyName = LangStrResource.ModeBase.GetLangStrEx("低功耗优先", "chip_LowPower")
            });
            // The new item with the same key is selected. Example: a previous Key 2 selection
            // becomes the new Key 2 entry, with its text in the new language.
            _BlackScreenEnergySavingItem = BlackScreenEnergySaving_ItemSource
                .FirstOrDefault(x => x.Key == tmpItem.Key);
            RaisePropertyChanged(() => BlackScreenEnergySavingItem);

            // Same capture-and-reselect step for the resistor choice, so keys 0 and 1 keep their
            // meaning across languages.
            var tmpItem1 = IsExternalResistorItem;
             IsExternalResistor_ItemSource.Clear();
             IsExternalResistor_ItemSource.Add(new KeyAndValue
            {
                Key = 0,
                Value = "ExternalResistor",
                DispalyName = LangStrResource.ModeBase.GetLangStrEx("有外置电阻", "chip_ExternalResistor")
            });
            IsExternalResistor_ItemSource.Add(new KeyAndValue
            {
                Key = 1,
                Value = "NoExternalResistor",
                DispalyName =
                LangStrResource.ModeBase.GetLangStrEx("无外置之电阻", "chip_NoExternalResistor")
            });
            _isExternalResistorItem =
                IsExternalResistor_ItemSource.FirstOrDefault(e => e.Key == tmpItem1.Key);
            RaisePropertyChanged(()=>IsExternalResistorItem);
        }
    }
}
