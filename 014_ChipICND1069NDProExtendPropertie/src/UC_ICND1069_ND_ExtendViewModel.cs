/*
 * Maps the bit fields of a driver chip's register groups onto bindable properties, with R, G and B
 * copies plus shared switches. Setters convert a UI value to its raw encoding and pass
 * UCPropertyNotifyModel changes to the UCPropertyNotify callback before raising PropertyChanged.
 * SetAllRegisterToNormalMode and SetUCPropertyValue decode registers back through the same
 * setters, which emits those changes again. MaxCoupling and GclkLimited are recomputed from
 * RegisterList, so it must be assigned before decoding. Commands re-send fault-point settings to
 * scan boards, start a bad-point calculation, and restore factory values while keeping selected
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows.Controls;
using ChipCommon.Helper;
using ChipCommon.Model;
using ChipCommon.Public.WindowMessage;
using ChipCommon.UI.Model;
using Chip_ICND1069_ND_Pro.SupportFrequency;
using ChipCommon.Interfaces;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using Nova.DMLayer.Object.ChipCommonData;
using Nova.DMLayer.Object.CommonSettings;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Object.XxController;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.PDLayer.Plugins.ChipsLoader;
using ProtocalLibComomon;
using ThirdGenProtocolLib;
using System.Windows;
using Common.Params;
using Common.Log;
using Nova.Base.SplashToWPF;
using SI.ControllerMode.Equipment;
using ScanBoardAccessor;
using Controls.MessageBox;
using Nova.SampleFrameWork.Utilities;
using Nova.DMLayer.Object;
using Common.Public;
using ChipCommon.UI.Model.WindowMessage;

namespace Chip_ICND1069_ND_Pro.ExtendProperties
{
    /// <summary>
    /// Implements IUCPropertyNotify and IChipCurrentGain for one chip panel. The properties come in
    /// three kinds. Some are bit fields whose setters emit register changes. Some are derived
    /// limits (MaxCoupling, GclkLimited) that are recomputed from RegisterList on each read. The
    /// rest are list sources for selectors. Setters that emit changes keep one order: store the
    /// value, build the change list, invoke UCPropertyNotify, then raise PropertyChanged. The
    /// register side therefore hears of a change before bound controls refresh.
    /// </summary>
    public class UC_ICND1069_ND_ExtendViewModel : ViewModelBase, IUCPropertyNotify, IChipCurrentGain
    {
        /// <summary>
        /// 内部对象赋值
        /// </summary>
        private readonly ReceiverCard _reciverCard = CommonConstValue.Instance.ReceiverCardInstance;

        /// <summary>
        /// Runs the bad-point configuration for BtnSettingConfig. It lives as long as the view
        /// model, so every click uses the same helper instance.
        /// </summary>
        private readonly GetBadPointHelper _getBadPointHelper = new GetBadPointHelper();
        /// <summary>
        /// 寄存器列表(每次赋值时应同步到ViewModel)
        /// </summary>
        public List<Register> RegisterList { get; set; }

        /// <summary>
        /// UC控件属性改变时的回调
        /// </summary>
        public Action<List<UCPropertyNotifyModel>> UCPropertyNotify { get; set; }

        /// <summary>
        /// Common配置工具需要
        /// </summary>
        public List<RegisterModel> ListTransfer { get; set; }

        #region IChipCurrentGain 接口

        /// <summary>
        /// Backing field for the default gain table. The constructor sets it and GetGainStepInfo
        /// returns it.
        /// </summary>
        [JsonIgnore]
        private CurrentGainStepInfo _currentGainStepInfo;

        /// <summary>
        /// Part of IChipCurrentGain. It holds the 128-step table built by
        /// CreateDefineCurrentGainStepInfo, which maps register steps to gain factors. Assigning a
        /// new table raises PropertyChanged but sends nothing to the registers.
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

        #endregion

        /// <summary>
        /// Second gain table. The constructor fills it with the same default 128-step mapping as
        /// CurrentGainStepInfo. GetGainStepInfo does not return it.
        /// </summary>
        public CurrentGainStepInfo CurrentGainStepInfo2
        {
            get { return _CurrentGainStepInfo2; }
            set
            {
                _CurrentGainStepInfo2 = value;
                RaisePropertyChanged("CurrentGainStepInfo2");
            }
        }

         CurrentGainStepInfo _CurrentGainStepInfo2;//第二种方案的R、G、B增益表

        #region 驱光芯片 R组UI属性

        /// <summary>
        /// Level as shown in the UI, 0 to 31. The register holds its complement, so this field and
        /// the raw bit field move in opposite directions.
        /// </summary>
        private byte _rShadowEliminationLevel = 0;

        /// <summary>
        /// Five-bit field at Index 21, bits 4..0. The setter sends 31 minus the level: level 0
        /// writes 31, level 5 writes 26, and level 31 writes 0. Case 21 of SetUCPropertyValue
        /// applies the same subtraction when reading back, so a round trip returns the original
        /// level.
        /// </summary>
        public byte RShadowEliminationLevel
        {
            get { return _rShadowEliminationLevel; }
            set
            {
                // Skips everything when the value is unchanged. Decoding a register that already
                // matches the UI therefore emits no change and raises no PropertyChanged.
                if (value == _rShadowEliminationLevel) return;
                _rShadowEliminationLevel = value;

                // Each change carries Index, RGBType, a bit span from StartBitIndex down to
                // EndBitIndex, and a Value already converted to the raw field encoding. The whole
                // list goes to UCPropertyNotify in one call.
                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 21,
                    RGBType = RGBType.R,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = 31 - value,
                });

                // The callback is null-checked. Before a listener is attached, the setter only
                // updates the field and raises PropertyChanged.
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("RShadowEliminationLevel");
            }
        }

        private byte _rShadowEliminationTime = 0;

        /// <summary>
        /// Five-bit field at Index 7, bits 4..0, stored raw with no conversion. Case 7 of
        /// SetUCPropertyValue reads the same bits back unchanged.
        /// </summary>
        public byte RShadowEliminationTime
        {
            get { return _rShadowEliminationTime; }
            set
            {
                if (value == _rShadowEliminationTime) return;
                _rShadowEliminationTime = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 7,
                    RGBType = RGBType.R,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("RShadowEliminationTime");
            }
        }

        //灰度降低伽马辉度均匀性
        private byte _rLowAshUniformity = 0;

        /// <summary>
        /// Maps a UI scale of 0 to 4 onto the three-bit field at Index 10, bits 7..5. Values below
        /// 4 are doubled and 4 becomes 7, giving raw 0, 2, 4, 6 and 7. Case 10 inverts this by
        /// turning 7 into 4 and halving the rest, so raw 6 reads back as 3.
        /// </summary>
        public byte RLowAshUniformity
        {
            get => _rLowAshUniformity;
            set
            {
                // No equality guard here. Every assignment, even one with the current value, sends
                // the field again.
                _rLowAshUniformity = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 10,
                    RGBType = RGBType.R,
                    StartBitIndex = 7,
                    EndBitIndex = 5,
                    Value = value == 4 ? 7 : value * 2,
                });

                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("RLowAshUniformity");
            }
        }

        //第一行驱动阶段暗场补偿
        private byte _rTheFirstSweepDarkCompensationH = 0;
        private byte _rTheFirstSweepDarkCompensationL = 0;

        /// <summary>
        /// Five-bit value split over two registers: the top two bits live in Index 17 and the low
        /// three in Index 18. The getter rebuilds it from the two halves. For example, H 1 and L 5
        /// give (1 &lt;&lt; 3) | 5 = 13.
        /// </summary>
        public byte RTheFirstSweepDarkCompensation
        {
            get { return (byte)((RTheFirstSweepDarkCompensationH << 3) | RTheFirstSweepDarkCompensationL); }
            set
            {
                // Assigns through the H and L properties rather than their fields, so each half
                // emits its own register change and only a half that actually differs is sent.
                // Setting 13 gives H = 13 >> 3 = 1 and L = 13 & 7 = 5.
                RTheFirstSweepDarkCompensationH = (byte)(value >> 3);
                RTheFirstSweepDarkCompensationL = (byte)(value & 0b111);
                RaisePropertyChanged("RTheFirstSweepDarkCompensation");
            }
        }

        /// <summary>
        /// High half, Index 17 bits 5..4. The value sent is masked to two bits. For combined values
        /// up to 31, value &gt;&gt; 3 is at most 3, so nothing is lost.
        /// </summary>
        public byte RTheFirstSweepDarkCompensationH
        {
            get { return _rTheFirstSweepDarkCompensationH; }
            set
            {
                if (_rTheFirstSweepDarkCompensationH == value) return;
                _rTheFirstSweepDarkCompensationH = value;
                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 17,
                    RGBType = RGBType.R,
                    StartBitIndex = 5,
                    EndBitIndex = 4,
                    Value = value & 0b11,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("RTheFirstSweepDarkCompensationH");
            }
        }

        /// <summary>
        /// Low half, Index 18 bits 7..5, masked to three bits. It shares Index 18 with the step
        /// field in bits 4..3, so the two changes touch different spans of the same register.
        /// </summary>
        public byte RTheFirstSweepDarkCompensationL
        {
            get { return _rTheFirstSweepDarkCompensationL; }
            set
            {
                if (_rTheFirstSweepDarkCompensationL == value) return;
                _rTheFirstSweepDarkCompensationL = value;
                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 18,
                    RGBType = RGBType.R,
                    StartBitIndex = 7,
                    EndBitIndex = 5,
                    Value = value & 0b111,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("RTheFirstSweepDarkCompensationL");
            }
        }

        //第一行暗场补偿每步步进
        private byte _rFirstLineDarkCompsentionStep = 0;

        /// <summary>
        /// Maps a UI step of 1 to 3 onto the two-bit field at Index 18, bits 4..3. Step 1 sends 0,
        /// 2 sends 1 and 3 sends 3. Case 18 adds one to raw values below 3 and keeps 3, so raw 0, 1
        /// and 3 read back as 1, 2 and 3. With no equality guard, every assignment sends again.
        /// </summary>
        public byte RFirstLineDarkCompsentionStep
        {
            get { return _rFirstLineDarkCompsentionStep; }
            set
            {
                _rFirstLineDarkCompsentionStep = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 18,
                    RGBType = RGBType.R,
                    StartBitIndex = 4,
                    EndBitIndex = 3,
                    Value = value == 3 ? value : value - 1,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("RFirstLineDarkCompsentionStep");
            }
        }

        //低灰时暗场补偿时间
        private byte _rLowGrayFirstLineDarkCompsentionTime = 0;

        /// <summary>
        /// Five-bit field at Index 8, bits 4..0. It is sent unchanged and read back unchanged by
        /// case 8.
        /// </summary>
        public byte RLowGrayFirstLineDarkCompsentionTime
        {
            get { return _rLowGrayFirstLineDarkCompsentionTime; }
            set
            {
                if (value == _rLowGrayFirstLineDarkCompsentionTime) return;
                _rLowGrayFirstLineDarkCompsentionTime = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 8,
                    RGBType = RGBType.R,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("RLowGrayFirstLineDarkCompsentionTime");
            }
        }

        //第一行暗场补偿延长4行
        private bool _rFirstLineDarkCompsentionTimeEnhance = false;

        /// <summary>
        /// Single bit at Index 27, bit 3, sent as 1 or 0. There is no guard, so every assignment
        /// sends it. Case 27 reads the same bit per group.
        /// </summary>
        public bool RFirstLineDarkCompsentionTimeEnhance
        {
            get { return _rFirstLineDarkCompsentionTimeEnhance; }
            set
            {
                _rFirstLineDarkCompsentionTimeEnhance = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 27, //ND 27
                    RGBType = RGBType.R,
                    StartBitIndex = 3, //ND 3
                    EndBitIndex = 3, //ND 3
                    Value = value ? 1 : 0,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("RFirstLineDarkCompsentionTimeEnhance");
            }
        }

        //低灰极限补偿时间
        private int _gclkLimited = 0;

        /// <summary>
        /// Low-grey limit derived from the timing registers. The getter recomputes it from
        /// RegisterList on each read and caches it in _gclkLimited, so an assigned value lasts only
        /// until the next read. The colour-compensation setters of all three groups clamp against
        /// it.
        /// </summary>
        public int GclkLimited
        {
            get
            {
                _gclkLimited = GetLowAshLevel();
                return _gclkLimited;
            }
            set
            {
                // Stores the value and raises PropertyChanged. SetUCPropertyValue uses this to
                // refresh the cache and the bound display before decoding a register.
                _gclkLimited = value;
                RaisePropertyChanged("GclkLimited");
            }
        }

        /// <summary>
        /// 低灰RGB颜色补偿
        /// </summary>
        private byte _rLowAshColorCompensation = 0;

        /// <summary>
        /// Three-bit field at Index 26, bits 3..1. The comparison reads the cached _gclkLimited,
        /// which SetUCPropertyValue refreshes before every decode. The replacement reads the
        /// GclkLimited getter and recomputes the limit. Example: with a limit of 4, setting 6
        /// stores and sends 4, while setting 3 is sent as 3.
        /// </summary>
        public byte RLowAshColorCompensation
        {
            get { return _rLowAshColorCompensation; }
            set
            {
                if (_rLowAshColorCompensation == value) return;
                _rLowAshColorCompensation = value;

                //数值变化超过9以后光板颜色非常粉，效果不好
                if (_rLowAshColorCompensation > _gclkLimited)
                {
                    // Clamps the value kept and sent to the low-grey limit from GetLowAshLevel,
                    // which ranges from 1 to 7.
                    _rLowAshColorCompensation = (byte)GclkLimited;
                }

                // The change takes its Value from the field, not the setter argument. The clamped
                // number is what reaches the register and what case 26 later reads back.
                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 26,
                    RGBType = RGBType.R,
                    StartBitIndex = 3,
                    EndBitIndex = 1,
                    Value = _rLowAshColorCompensation,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("RLowAshColorCompensation");
            }
        }

        /// <summary>
        /// 低灰RGB颜色补偿超强打开
        /// </summary>
        private bool _rLowAshColorCompensationEnhance = false;

        /// <summary>
        /// Single bit at Index 9, bit 4. It is guarded, so repeating the same state emits nothing.
        /// </summary>
        public bool RLowAshColorCompensationEnhance
        {
            get { return _rLowAshColorCompensationEnhance; }
            set
            {
                if (value == _rLowAshColorCompensationEnhance) return;
                _rLowAshColorCompensationEnhance = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 9,
                    RGBType = RGBType.R,
                    StartBitIndex = 4,
                    EndBitIndex = 4,
                    Value = value ? 1 : 0,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("RLowAshColorCompensationEnhance");
            }
        }

        //最大亮度
        private int _maxCoupling = 0;

        /// <summary>
        /// Ceiling for the first coupling-optimisation level, taken from bits 7..0 of the R value
        /// of RegisterList[5]. The getter re-reads that register on every call, so RegisterList
        /// must hold at least six entries. A value given to the setter is overwritten on the next
        /// read.
        /// </summary>
        public int MaxCoupling
        {
            get
            {
                _maxCoupling = (int)UIntOperation.GetBitsValue(RegisterList[5].R, 7, 0);
                return _maxCoupling;
            }
            set
            {
                _maxCoupling = value;
                RaisePropertyChanged("MaxCoupling");
            }
        }

        //ROW SCAN1  耦合优化级别1
        private byte _rCouplingOptimizationFirst = 0;

        /// <summary>
        /// Eight-bit field at Index 6, bits 7..0. Values above the ceiling are replaced by it
        /// before sending: with a ceiling of 100, setting 150 stores and sends 100. The comparison
        /// uses the cached _maxCoupling, which SetUCPropertyValue refreshes from RegisterList[5]
        /// before each decode.
        /// </summary>
        public byte RCouplingOptimizationFirst
        {
            get { return _rCouplingOptimizationFirst; }
            set
            {
                if (_rCouplingOptimizationFirst == value) return;
                _rCouplingOptimizationFirst = value;

                if (_rCouplingOptimizationFirst > _maxCoupling)
                {
                    // Overwrites the argument itself, so the change built below carries the
                    // clamped value. Reading MaxCoupling here also refreshes the cache.
                    value = (byte)MaxCoupling; //行扫1的耦合优化值不能大于行扫描的最大亮度
                    _rCouplingOptimizationFirst = (byte)MaxCoupling;
                }

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 6,
                    RGBType = RGBType.R,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = value,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("RCouplingOptimizationFirst");
            }
        }

        //ROW SCAN2  耦合优化级别2
        private byte _rCouplingOptimizationSecond = 0;

        /// <summary>
        /// Five-bit field at Index 23, bits 4..0, raw in both directions. CouplingEnhancedMode
        /// shares Index 23 at bit 6, so the two write separate spans of one register.
        /// </summary>
        public byte RCouplingOptimizationSecond
        {
            get { return (_rCouplingOptimizationSecond); }
            set
            {
                if (_rCouplingOptimizationSecond == value) return;
                _rCouplingOptimizationSecond = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 23,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value,
                    RGBType = RGBType.R,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("RCouplingOptimizationSecond");
            }
        }

        //耦合优化2块补偿使能
        private bool _rCouplingOptimizationSecondEnable = false;

        /// <summary>
        /// Single bit at Index 22, bit 5, guarded against repeats. Case 22 reads it back for each
        /// group.
        /// </summary>
        public bool RCouplingOptimizationSecondEnable
        {
            get { return (_rCouplingOptimizationSecondEnable); }
            set
            {
                if (_rCouplingOptimizationSecondEnable == value) return;
                _rCouplingOptimizationSecondEnable = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 22,
                    RGBType = RGBType.R,
                    StartBitIndex = 5,
                    EndBitIndex = 5,
                    Value = value ? 1 : 0,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("RCouplingOptimizationSecondEnable");
            }
        }

        /// <summary>
        /// 耦合优化2补偿强度增强
        /// </summary>
        private bool _CouplingOptimizationSecondEnhace = false;

        /// <summary>
        /// One switch for all groups. It targets RGBType.C at Index 25, bit 1, and case 25 reads it
        /// back from the R value of that register.
        /// </summary>
        public bool CouplingOptimizationSecondEnhace
        {
            get { return (_CouplingOptimizationSecondEnhace); }
            set
            {
                if (_CouplingOptimizationSecondEnhace == value) return;
                _CouplingOptimizationSecondEnhace = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 25,
                    RGBType = RGBType.C,
                    StartBitIndex = 1,
                    EndBitIndex = 1,
                    Value = value ? 1 : 0,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("CouplingOptimizationSecondEnhace");
            }
        }

        private byte _rSlowlyOpen = 0;

        /// <summary>
        /// Maps a UI value of 1 to 4 onto the two-bit field at Index 20, bits 7..6. The register
        /// holds one less, so 1 sends 0 and 4 sends 3. Case 20 adds one when reading back.
        /// </summary>
        public byte RSlowlyOpen
        {
            get { return _rSlowlyOpen; }
            set
            {
                if (value == _rSlowlyOpen) return;
                _rSlowlyOpen = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 20,
                    RGBType = RGBType.R,
                    StartBitIndex = 7,
                    EndBitIndex = 6,
                    Value = value - 1,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("RSlowlyOpen");
            }
        }

        /// <summary>
        /// R拐点电压ListItem内容列表
        /// </summary>
        private ObservableCollection<string> _rKneeVoltageItemList;

        /// <summary>
        /// Source for a selector with the four entries "0" to "3" built by InitKneeVoltageItemList,
        /// one per value of the two-bit knee field.
        /// </summary>
        public ObservableCollection<string> RKneeVoltageItemList
        {
            get { return _rKneeVoltageItemList; }
            set
            {
                _rKneeVoltageItemList = value;
                RaisePropertyChanged("RKneeVoltageItemList");
            }
        }

        private int _selectedRKneeVoltage;

        /// <summary>
        /// Sends the selected list index to Index 20, bits 3..2, masked to two bits so only 0 to 3
        /// reach the register. It shares Index 20 with the slow-open field in bits 7..6.
        /// </summary>
        public int SelectedRKneeVoltage
        {
            get { return _selectedRKneeVoltage; }
            set
            {
                if (value == _selectedRKneeVoltage) return;
                _selectedRKneeVoltage = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 20,
                    RGBType = RGBType.R,
                    StartBitIndex = 3,
                    EndBitIndex = 2,
                    Value = (byte)(value & 0b11),
                });
                UCPropertyNotify?.Invoke(uiChanges);

                RaisePropertyChanged("SelectedRKneeVoltage");
            }
        }

        #endregion

        #region 驱光芯片 G组UI属性

        private byte _gShadowEliminationLevel = 0; //暗场消除级别

        /// <summary>
        /// The G group mirrors the R group field for field: same Index values, bit spans and
        /// conversions, with RGBType.G in each change. Here too the level is sent as its
        /// complement, so level 10 writes 21.
        /// </summary>
        public byte GShadowEliminationLevel
        {
            get { return _gShadowEliminationLevel; }
            set
            {
                if (value == _gShadowEliminationLevel) return;
                _gShadowEliminationLevel = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 21,
                    RGBType = RGBType.G,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = 31 - value,
                });

                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("GShadowEliminationLevel");
            }
        }

        private byte _gShadowEliminationTime = 0; //暗场消除时间

        public byte GShadowEliminationTime
        {
            get { return _gShadowEliminationTime; }
            set
            {
                if (value == _gShadowEliminationTime) return;
                _gShadowEliminationTime = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 7,
                    RGBType = RGBType.G,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("GShadowEliminationTime");
            }
        }

        //灰度降低伽马辉度均匀性
        private byte _gLowAshUniformity = 0;

        /// <summary>
        /// Same 0 to 4 mapping as the R version, so 2 sends raw 4. There is no equality guard.
        /// </summary>
        public byte GLowAshUniformity
        {
            get => _gLowAshUniformity;
            set
            {
                _gLowAshUniformity = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 10,
                    RGBType = RGBType.G,
                    StartBitIndex = 7,
                    EndBitIndex = 5,
                    Value = value == 4 ? 7 : value * 2,
                    //需要特殊处理4=7,0=0,3=6,2=4,1=2
                });

                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("GLowAshUniformity");
            }
        }

        //第一行驱动阶段暗场补偿
        private byte _gTheFirstSweepDarkCompensationH = 0;
        private byte _gTheFirstSweepDarkCompensationL = 0;

        /// <summary>
        /// Same split as the R version. When SetUCPropertyValue decodes Index 17, it joins the new
        /// high bits with the current low half; Index 18 does the reverse. After both registers are
        /// read the full value is right, whichever comes first. Example: high bits 2 with low 5
        /// give 21.
        /// </summary>
        public byte GTheFirstSweepDarkCompensation
        {
            get { return (byte)((GTheFirstSweepDarkCompensationH << 3) | GTheFirstSweepDarkCompensationL); }
            set
            {
                GTheFirstSweepDarkCompensationH = (byte)(value >> 3);
                GTheFirstSweepDarkCompensationL = (byte)(value & 0b111);
                RaisePropertyChanged("GTheFirstSweepDarkCompensation");
            }
        }

        public byte GTheFirstSweepDarkCompensationH
        {
            get { return _gTheFirstSweepDarkCompensationH; }
            set
            {
                if (_gTheFirstSweepDarkCompensationH == value) return;
                _gTheFirstSweepDarkCompensationH = value;
                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 17,
                    RGBType = RGBType.G,
                    StartBitIndex = 5,
                    EndBitIndex = 4,
                    Value = value & 0b11,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("GTheFirstSweepDarkCompensationH");
            }
        }

        public byte GTheFirstSweepDarkCompensationL
        {
            get { return _gTheFirstSweepDarkCompensationL; }
            set
            {
                if (_gTheFirstSweepDarkCompensationL == value) return;
                _gTheFirstSweepDarkCompensationL = value;
                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 18,
                    RGBType = RGBType.G,
                    StartBitIndex = 7,
                    EndBitIndex = 5,
                    Value = value & 0b111,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("GTheFirstSweepDarkCompensationL");
            }
        }

        //第一行暗场补偿每步步进
        private byte _gFirstLineDarkCompsentionStep = 0;

        /// <summary>
        /// Same step mapping as the R version: UI 2 sends raw 1 and UI 3 sends raw 3.
        /// </summary>
        public byte GFirstLineDarkCompsentionStep
        {
            get { return _gFirstLineDarkCompsentionStep; }
            set
            {
                _gFirstLineDarkCompsentionStep = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 18,
                    RGBType = RGBType.G,
                    StartBitIndex = 4,
                    EndBitIndex = 3,
                    Value = value == 3 ? value : value - 1,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("GFirstLineDarkCompsentionStep");
            }
        }

        //低灰时暗场补偿时间
        private byte _gLowGrayFirstLineDarkCompsentionTime = 0;

        public byte GLowGrayFirstLineDarkCompsentionTime
        {
            get { return _gLowGrayFirstLineDarkCompsentionTime; }
            set
            {
                if (value == _gLowGrayFirstLineDarkCompsentionTime) return;
                _gLowGrayFirstLineDarkCompsentionTime = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 8,
                    RGBType = RGBType.G,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("GLowGrayFirstLineDarkCompsentionTime");
            }
        }

        //第一行暗场补偿延长4行
        private bool _gFirstLineDarkCompsentionTimeEnhance = false;

        public bool GFirstLineDarkCompsentionTimeEnhance
        {
            get { return _gFirstLineDarkCompsentionTimeEnhance; }
            set
            {
                _gFirstLineDarkCompsentionTimeEnhance = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 27, //ND 27
                    RGBType = RGBType.G,
                    StartBitIndex = 3, //ND 3
                    EndBitIndex = 3, //ND 3
                    Value = value ? 1 : 0,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("GFirstLineDarkCompsentionTimeEnhance");
            }
        }

        /// <summary>
        /// 低灰RGB颜色补偿
        /// </summary>
        private byte _gLowAshColorCompensation = 0;

        /// <summary>
        /// Same clamp as the R version, except the comparison calls the GclkLimited getter, so the
        /// limit is recomputed from RegisterList at that moment. If the registers give level 3,
        /// setting 5 stores and sends 3.
        /// </summary>
        public byte GLowAshColorCompensation
        {
            get { return _gLowAshColorCompensation; }
            set
            {
                if (_gLowAshColorCompensation == value) return;
                _gLowAshColorCompensation = value;

                //数值变化超过9以后光板颜色非常粉，效果不好
                if (_gLowAshColorCompensation > GclkLimited)
                {
                    _gLowAshColorCompensation = (byte)GclkLimited;
                }

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 26,
                    RGBType = RGBType.G,
                    StartBitIndex = 3,
                    EndBitIndex = 1,
                    Value = _gLowAshColorCompensation,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("GLowAshColorCompensation");
            }
        }

        /// <summary>
        /// 低灰RGB颜色补偿超强打开
        /// </summary>
        private bool _gLowAshColorCompensationEnhance = false;

        public bool GLowAshColorCompensationEnhance
        {
            get { return _gLowAshColorCompensationEnhance; }
            set
            {
                if (value == _gLowAshColorCompensationEnhance) return;
                _gLowAshColorCompensationEnhance = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 9,
                    RGBType = RGBType.G,
                    StartBitIndex = 4,
                    EndBitIndex = 4,
                    Value = value ? 1 : 0,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("GLowAshColorCompensationEnhance");
            }
        }

        //ROW SCAN1 G  耦合优化级别1
        private byte _gCouplingOptimizationFirst = 0;

        /// <summary>
        /// Same clamp as the R version, but the comparison calls the MaxCoupling getter, which
        /// re-reads RegisterList[5] each time. RegisterList must already be assigned whenever this
        /// setter runs with a new value.
        /// </summary>
        public byte GCouplingOptimizationFirst
        {
            get { return (_gCouplingOptimizationFirst); }
            set
            {
                if (_gCouplingOptimizationFirst == value) return;
                _gCouplingOptimizationFirst = value;

                if (_gCouplingOptimizationFirst > MaxCoupling)
                {
                    value = (byte)MaxCoupling; //行扫1的耦合优化值不能大于行扫描的最大亮度
                    _gCouplingOptimizationFirst = (byte)MaxCoupling;
                }

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 6,
                    RGBType = RGBType.G,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = value,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("GCouplingOptimizationFirst");
            }
        }

        //ROW SCAN2 G  耦合优化级别2
        private byte _gCouplingOptimizationSecond = 0;

        public byte GCouplingOptimizationSecond
        {
            get { return (_gCouplingOptimizationSecond); }
            set
            {
                if (_gCouplingOptimizationSecond == value) return;
                _gCouplingOptimizationSecond = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 23,
                    RGBType = RGBType.G,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("GCouplingOptimizationSecond");
            }
        }

        //耦合优化2块补偿使能
        private bool _gCouplingOptimizationSecondEnable = false;

        public bool GCouplingOptimizationSecondEnable
        {
            get { return (_gCouplingOptimizationSecondEnable); }
            set
            {
                if (_gCouplingOptimizationSecondEnable == value) return;
                _gCouplingOptimizationSecondEnable = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 22,
                    RGBType = RGBType.G,
                    StartBitIndex = 5,
                    EndBitIndex = 5,
                    Value = value ? 1 : 0,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("GCouplingOptimizationSecondEnable");
            }
        }

        private byte _gSlowlyOpen = 0;

        /// <summary>
        /// Same offset-by-one mapping as the R version, so UI 3 sends raw 2.
        /// </summary>
        public byte GSlowlyOpen
        {
            get { return _gSlowlyOpen; }
            set
            {
                if (value == _gSlowlyOpen) return;
                _gSlowlyOpen = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 20,
                    RGBType = RGBType.G,
                    StartBitIndex = 7,
                    EndBitIndex = 6,
                    Value = value - 1
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("GSlowlyOpen");
            }
        }

        /// <summary>
        /// G拐点电压ListItem内容列表
        /// </summary>
        private ObservableCollection<string> _gKneeVoltageItemList;

        public ObservableCollection<string> GKneeVoltageItemList
        {
            get { return _gKneeVoltageItemList; }
            set
            {
                _gKneeVoltageItemList = value;
                RaisePropertyChanged("GKneeVoltageItemList");
            }
        }

        private int _selectedGKneeVoltage;

        /// <summary>
        /// Same two-bit knee selection as the R version, sent to Index 20, bits 3..2, with
        /// RGBType.G.
        /// </summary>
        public int SelectedGKneeVoltage
        {
            get { return _selectedGKneeVoltage; }
            set
            {
                if (value == _selectedGKneeVoltage) return;
                _selectedGKneeVoltage = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 20,
                    RGBType = RGBType.G,
                    StartBitIndex = 3,
                    EndBitIndex = 2,
                    Value = (byte)(value & 0b11),
                });
                UCPropertyNotify?.Invoke(uiChanges);

                RaisePropertyChanged("SelectedGKneeVoltage");
            }
        }

        #endregion

        #region 驱光芯片 B组UI属性

        private byte _bShadowEliminationLevel = 0; //暗场消除级别

        /// <summary>
        /// B group, mirroring R and G with RGBType.B. Level 31 sends 0 and level 0 sends 31.
        /// </summary>
        public byte BShadowEliminationLevel
        {
            get { return _bShadowEliminationLevel; }
            set
            {
                if (value == _bShadowEliminationLevel) return;
                _bShadowEliminationLevel = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 21,
                    RGBType = RGBType.B,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = 31 - value,
                });

                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("BShadowEliminationLevel");
            }
        }

        private byte _bShadowEliminationTime = 0; //暗场消除时间

        public byte BShadowEliminationTime
        {
            get { return _bShadowEliminationTime; }
            set
            {
                if (value == _bShadowEliminationTime) return;
                _bShadowEliminationTime = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 7,
                    RGBType = RGBType.B,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("BShadowEliminationTime");
            }
        }

        //灰度降低伽马辉度均匀性
        private byte _bLowAshUniformity = 0;

        /// <summary>
        /// Same mapping as the R and G versions. 4 is the one value not doubled and sends 7.
        /// </summary>
        public byte BLowAshUniformity
        {
            get => _bLowAshUniformity;
            set
            {
                _bLowAshUniformity = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 10,
                    RGBType = RGBType.B,
                    StartBitIndex = 7,
                    EndBitIndex = 5,
                    Value = value == 4 ? 7 : value * 2,
                    //需要特殊处理4=7,0=0,3=6,2=4,1=2
                });

                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("BLowAshUniformity");
            }
        }

        //第一行驱动阶段暗场补偿
        private byte _bTheFirstSweepDarkCompensationH = 0;
        private byte _bTheFirstSweepDarkCompensationL = 0;

        /// <summary>
        /// Same two-register split as the R version. 31 gives H 3 and L 7, and 8 gives H 1 and L 0.
        /// </summary>
        public byte BTheFirstSweepDarkCompensation
        {
            get { return (byte)((BTheFirstSweepDarkCompensationH << 3) | BTheFirstSweepDarkCompensationL); }
            set
            {
                BTheFirstSweepDarkCompensationH = (byte)(value >> 3);
                BTheFirstSweepDarkCompensationL = (byte)(value & 0b111);
                RaisePropertyChanged("BTheFirstSweepDarkCompensation");
            }
        }

        public byte BTheFirstSweepDarkCompensationH
        {
            get { return _bTheFirstSweepDarkCompensationH; }
            set
            {
                if (_bTheFirstSweepDarkCompensationH == value) return;
                _bTheFirstSweepDarkCompensationH = value;
                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 17,
                    RGBType = RGBType.B,
                    StartBitIndex = 5,
                    EndBitIndex = 4,
                    Value = value & 0b11,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("BTheFirstSweepDarkCompensationH");
            }
        }

        public byte BTheFirstSweepDarkCompensationL
        {
            get { return _bTheFirstSweepDarkCompensationL; }
            set
            {
                if (_bTheFirstSweepDarkCompensationL == value) return;
                _bTheFirstSweepDarkCompensationL = value;
                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 18,
                    RGBType = RGBType.B,
                    StartBitIndex = 7,
                    EndBitIndex = 5,
                    Value = value & 0b111,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("BTheFirstSweepDarkCompensationL");
            }
        }

        //第一行暗场补偿每步步进
        private byte _bFirstLineDarkCompsentionStep = 0;

        /// <summary>
        /// Same step mapping as R and G, so UI 1 sends raw 0.
        /// </summary>
        public byte BFirstLineDarkCompsentionStep
        {
            get { return _bFirstLineDarkCompsentionStep; }
            set
            {
                _bFirstLineDarkCompsentionStep = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 18,
                    RGBType = RGBType.B,
                    StartBitIndex = 4,
                    EndBitIndex = 3,
                    Value = value == 3 ? value : value - 1,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("BFirstLineDarkCompsentionStep");
            }
        }

        //低灰时暗场补偿时间
        private byte _bLowGrayFirstLineDarkCompsentionTime = 0;

        public byte BLowGrayFirstLineDarkCompsentionTime
        {
            get { return _bLowGrayFirstLineDarkCompsentionTime; }
            set
            {
                if (value == _bLowGrayFirstLineDarkCompsentionTime) return;
                _bLowGrayFirstLineDarkCompsentionTime = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 8,
                    RGBType = RGBType.B,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("BLowGrayFirstLineDarkCompsentionTime");
            }
        }

        //第一行暗场补偿延长4行
        private bool _bFirstLineDarkCompsentionTimeEnhance = false;

        public bool BFirstLineDarkCompsentionTimeEnhance
        {
            get { return _bFirstLineDarkCompsentionTimeEnhance; }
            set
            {
                _bFirstLineDarkCompsentionTimeEnhance = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 27, //ND 27
                    RGBType = RGBType.B,
                    StartBitIndex = 3, //ND 3
                    EndBitIndex = 3, //ND 3
                    Value = value ? 1 : 0,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("BFirstLineDarkCompsentionTimeEnhance");
            }
        }

        /// <summary>
        /// 低灰RGB颜色补偿
        /// </summary>
        private byte _bLowAshColorCompensation = 0;

        /// <summary>
        /// Same clamp against the recomputed GclkLimited as the G version.
        /// </summary>
        public byte BLowAshColorCompensation
        {
            get { return _bLowAshColorCompensation; }
            set
            {
                if (_bLowAshColorCompensation == value) return;
                _bLowAshColorCompensation = value;

                //数值变化超过9以后光板颜色非常粉，效果不好
                if (_bLowAshColorCompensation > GclkLimited)
                {
                    _bLowAshColorCompensation = (byte)GclkLimited;
                }

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 26,
                    RGBType = RGBType.B,
                    StartBitIndex = 3,
                    EndBitIndex = 1,
                    Value = _bLowAshColorCompensation,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("BLowAshColorCompensation");
            }
        }

        /// <summary>
        /// 低灰RGB颜色补偿超强打开
        /// </summary>
        private bool _bLowAshColorCompensationEnhance = false;

        public bool BLowAshColorCompensationEnhance
        {
            get { return _bLowAshColorCompensationEnhance; }
            set
            {
                if (value == _bLowAshColorCompensationEnhance) return;
                _bLowAshColorCompensationEnhance = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 9,
                    RGBType = RGBType.B,
                    StartBitIndex = 4,
                    EndBitIndex = 4,
                    Value = value ? 1 : 0,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("BLowAshColorCompensationEnhance");
            }
        }

        //ROW SCAN1 B  耦合优化级别1
        private byte _bCouplingOptimizationFirst = 0;

        /// <summary>
        /// Same clamp against the MaxCoupling getter as the G version.
        /// </summary>
        public byte BCouplingOptimizationFirst
        {
            get { return _bCouplingOptimizationFirst; }
            set
            {
                if (_bCouplingOptimizationFirst == value) return;
                _bCouplingOptimizationFirst = value;

                if (_bCouplingOptimizationFirst > MaxCoupling)
                {
                    value = (byte)MaxCoupling; //行扫1的耦合优化值不能大于行扫描的最大亮度
                    _bCouplingOptimizationFirst = (byte)MaxCoupling;
                }

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 6,
                    RGBType = RGBType.B,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = value,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("BCouplingOptimizationFirst");
            }
        }

        //ROW SCAN2 B  耦合优化级别2
        private byte _bCouplingOptimizationSecond = 0;

        public byte BCouplingOptimizationSecond
        {
            get { return _bCouplingOptimizationSecond; }
            set
            {
                if (_bCouplingOptimizationSecond == value) return;
                _bCouplingOptimizationSecond = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 23,
                    RGBType = RGBType.B,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("BCouplingOptimizationSecond");
            }
        }

        //耦合优化2块补偿使能
        private bool _bCouplingOptimizationSecondEnable = false;

        public bool BCouplingOptimizationSecondEnable
        {
            get { return _bCouplingOptimizationSecondEnable; }
            set
            {
                if (_bCouplingOptimizationSecondEnable == value) return;
                _bCouplingOptimizationSecondEnable = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 22,
                    RGBType = RGBType.B,
                    StartBitIndex = 5,
                    EndBitIndex = 5,
                    Value = value ? 1 : 0,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("BCouplingOptimizationSecondEnable");
            }
        }

        private byte _bSlowlyOpen = 0;

        /// <summary>
        /// Same offset-by-one mapping as R and G, so UI 1 sends raw 0.
        /// </summary>
        public byte BSlowlyOpen
        {
            get { return _bSlowlyOpen; }
            set
            {
                if (value == _bSlowlyOpen) return;
                _bSlowlyOpen = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 20,
                    RGBType = RGBType.B,
                    StartBitIndex = 7,
                    EndBitIndex = 6,
                    Value = value - 1
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("BSlowlyOpen");
            }
        }

        /// <summary>
        /// B拐点电压ListItem内容列表
        /// </summary>
        private ObservableCollection<string> _bKneeVoltageItemList;

        public ObservableCollection<string> BKneeVoltageItemList
        {
            get { return _bKneeVoltageItemList; }
            set
            {
                _bKneeVoltageItemList = value;
                RaisePropertyChanged("BKneeVoltageItemList");
            }
        }

        private int _selectedBKneeVoltage;

        /// <summary>
        /// Same knee selection as the R and G versions, with RGBType.B.
        /// </summary>
        public int SelectedBKneeVoltage
        {
            get { return _selectedBKneeVoltage; }
            set
            {
                if (value == _selectedBKneeVoltage) return;
                _selectedBKneeVoltage = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 20,
                    RGBType = RGBType.B,
                    StartBitIndex = 3,
                    EndBitIndex = 2,
                    Value = (byte)(value & 0b11),
                });
                UCPropertyNotify?.Invoke(uiChanges);

                RaisePropertyChanged("SelectedBKneeVoltage");
            }
        }

        /// <summary>
        /// 耦合优化2渐变优化使能
        /// </summary>
        private bool _GradientoptimizationEnable = false;
        /// <summary>
        /// Shared switch at Index 27, bit 1, targeting RGBType.C. It is unguarded, so every
        /// assignment sends again. Case 27 reads it from the R value, which also carries that
        /// group's enhance bit 3.
        /// </summary>
        public bool GradientoptimizationEnable
        {
            get { return _GradientoptimizationEnable; }
            set
            {
                _GradientoptimizationEnable = value;
                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 27,
                    RGBType = RGBType.C,
                    StartBitIndex = 1,
                    EndBitIndex = 1,
                    Value = value ? 1 : 0,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("GradientoptimizationEnable");
            }
        }


        /// <summary>
        /// 节能模式ListItem内容列表
        /// </summary>
        private ObservableCollection<string> _rBlackScreenEnergyList;

        /// <summary>
        /// Source for the R energy-mode selector. InitBlackScreenModeList fills it with three
        /// labels and replaces it with a new collection on each language switch.
        /// </summary>
        public ObservableCollection<string> RBlackScreenEnergyList
        {
            get { return _rBlackScreenEnergyList; }
            set
            {
                _rBlackScreenEnergyList = value;
                RaisePropertyChanged("RBlackScreenEnergyList");
            }
        }

        /// <summary>
        /// 当前选择的节能模式R
        /// </summary>
        private int _rSelectedEnergyMode;

        /// <summary>
        /// Selected mode 0, 1 or 2, encoded across three bits in two registers.
        /// UpdateSaveingEnergyMode derives it from those same bits. UpdateLanguage reassigns it
        /// while holding back the register changes.
        /// </summary>
        public int RSelectedEnergyMode
        {
            get { return _rSelectedEnergyMode; }
            set
            {
                if (_rSelectedEnergyMode == value) return;
                _rSelectedEnergyMode = value;

                // isEnableLanguage is true only while UpdateLanguage runs. The field and
                // PropertyChanged still update, but nothing goes to the callback, so rebuilding
                // the label list does not rewrite the registers.
                if (isEnableLanguage == false)
                {
                    List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();

                    // Mode 0 clears bits 2 and 4 of Index 13 and bit 7 of Index 26. Mode 1 sets
                    // the two Index 13 bits and clears bit 7. Mode 2 sets all three. All three
                    // changes go out in one callback call.
                    uiChanges.Add(new UCPropertyNotifyModel()
                    {
                        Index = 13,
                        RGBType = RGBType.R,
                        StartBitIndex = 2,
                        EndBitIndex = 2,
                        Value = (byte)(value == 0 ? 0 : 1),
                    });

                    uiChanges.Add(new UCPropertyNotifyModel()
                    {
                        Index = 13,
                        RGBType = RGBType.R,
                        StartBitIndex = 4,
                        EndBitIndex = 4,
                        Value = (byte)(value == 0 ? 0 : 1),
                    });

                    uiChanges.Add(new UCPropertyNotifyModel()
                    {
                        Index = 26,
                        RGBType = RGBType.R,
                        StartBitIndex = 7,
                        EndBitIndex = 7,
                        Value = (byte)(value == 2 ? 1 : 0),
                    });

                    UCPropertyNotify?.Invoke(uiChanges);
                }
                // Raised on both paths, so the bound selector follows the value even while
                // register changes are held back.
                RaisePropertyChanged("RSelectedEnergyMode");
            }
        }
        /// <summary>
        /// 节能模式ListItem内容列表
        /// </summary>
        private ObservableCollection<string> _gBlackScreenEnergyList;

        public ObservableCollection<string> GBlackScreenEnergyList
        {
            get { return _gBlackScreenEnergyList; }
            set
            {
                _gBlackScreenEnergyList = value;
                RaisePropertyChanged("GBlackScreenEnergyList");
            }
        }

        /// <summary>
        /// 当前选择的节能模式G
        /// </summary>
        private int _gSelectedEnergyMode;

        /// <summary>
        /// Same three-bit encoding as RSelectedEnergyMode, written with RGBType.G. Mode 2 sets bits
        /// 2 and 4 of Index 13 and bit 7 of Index 26.
        /// </summary>
        public int GSelectedEnergyMode
        {
            get { return _gSelectedEnergyMode; }
            set
            {
                if (_gSelectedEnergyMode == value) return;
                _gSelectedEnergyMode = value;

                if (isEnableLanguage == false)
                {
                    List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();

                    uiChanges.Add(new UCPropertyNotifyModel()
                    {
                        Index = 13,
                        RGBType = RGBType.G,
                        StartBitIndex = 2,
                        EndBitIndex = 2,
                        Value = (byte)(value == 0 ? 0 : 1),
                    });

                    uiChanges.Add(new UCPropertyNotifyModel()
                    {
                        Index = 13,
                        RGBType = RGBType.G,
                        StartBitIndex = 4,
                        EndBitIndex = 4,
                        Value = (byte)(value == 0 ? 0 : 1),
                    });

                    uiChanges.Add(new UCPropertyNotifyModel()
                    {
                        Index = 26,
                        RGBType = RGBType.G,
                        StartBitIndex = 7,
                        EndBitIndex = 7,
                        Value = (byte)(value == 2 ? 1 : 0),
                    });

                    UCPropertyNotify?.Invoke(uiChanges);
                }
                RaisePropertyChanged("GSelectedEnergyMode");
            }
        }
        /// <summary>
        /// 节能模式ListItem内容列表
        /// </summary>
        private ObservableCollection<string> _bBlackScreenEnergyList;

        public ObservableCollection<string> BBlackScreenEnergyList
        {
            get { return _bBlackScreenEnergyList; }
            set
            {
                _bBlackScreenEnergyList = value;
                RaisePropertyChanged("BBlackScreenEnergyList");
            }
        }

        /// <summary>
        /// 当前选择的节能模式B
        /// </summary>
        private int _bSelectedEnergyMode;

        /// <summary>
        /// Same encoding for the B group. Mode 1 sets the Index 13 bits and clears bit 7 of Index
        /// 26.
        /// </summary>
        public int BSelectedEnergyMode
        {
            get { return _bSelectedEnergyMode; }
            set
            {
                if (_bSelectedEnergyMode == value) return;
                _bSelectedEnergyMode = value;

                if (isEnableLanguage == false)
                {
                    List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();

                    uiChanges.Add(new UCPropertyNotifyModel()
                    {
                        Index = 13,
                        RGBType = RGBType.B,
                        StartBitIndex = 2,
                        EndBitIndex = 2,
                        Value = (byte)(value == 0 ? 0 : 1),
                    });

                    uiChanges.Add(new UCPropertyNotifyModel()
                    {
                        Index = 13,
                        RGBType = RGBType.B,
                        StartBitIndex = 4,
                        EndBitIndex = 4,
                        Value = (byte)(value == 0 ? 0 : 1),
                    });

                    uiChanges.Add(new UCPropertyNotifyModel()
                    {
                        Index = 26,
                        RGBType = RGBType.B,
                        StartBitIndex = 7,
                        EndBitIndex = 7,
                        Value = (byte)(value == 2 ? 1 : 0),
                    });

                    UCPropertyNotify?.Invoke(uiChanges);
                }
                RaisePropertyChanged("BSelectedEnergyMode");
            }
        }

        /// <summary>
        /// 启用RGB高精度增益
        /// </summary>
        private bool _testGainEnable = false;

        /// <summary>
        /// One switch written to bit 7 of four registers (Index 2, 3, 11 and 12) in a single
        /// callback. SetUCPropertyValue reads it from bit 7 of the R value in cases 2, 3, 11 and
        /// 12, so the last of those registers decoded decides it. It is unguarded, so each of those
        /// decodes sends all four bits again.
        /// </summary>
        public bool TestGainEnable
        {
            get { return _testGainEnable; }
            set
            {
                _testGainEnable = value;
                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 2,
                    RGBType = RGBType.C,
                    StartBitIndex = 7,
                    EndBitIndex = 7,
                    Value = (byte)(value ? 1 : 0),
                });
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 3,
                    RGBType = RGBType.C,
                    StartBitIndex = 7,
                    EndBitIndex = 7,
                    Value = (byte)(value ? 1 : 0),
                });
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 11,
                    RGBType = RGBType.C,
                    StartBitIndex = 7,
                    EndBitIndex = 7,
                    Value = (byte)(value ? 1 : 0),
                });
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 12,
                    RGBType = RGBType.C,
                    StartBitIndex = 7,
                    EndBitIndex = 7,
                    Value = (byte)(value ? 1 : 0),
                });
                UCPropertyNotify?.Invoke(uiChanges);

                RaisePropertyChanged("TestGainEnable");
            }
        }

        /// <summary>
        /// 耦合增强模式
        /// </summary>
        private bool _couplingEnhancedMode = false;

        /// <summary>
        /// Shared switch at Index 23, bit 6, targeting RGBType.C. It is unguarded. Case 23 reads it
        /// from the R value only.
        /// </summary>
        public bool CouplingEnhancedMode
        {
            get { return _couplingEnhancedMode; }
            set
            {
                _couplingEnhancedMode = value;
                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 23,
                    RGBType = RGBType.C,
                    StartBitIndex = 6,
                    EndBitIndex = 6,
                    Value = (byte)(value == true ? 1 : 0),
                });
                UCPropertyNotify?.Invoke(uiChanges);

                RaisePropertyChanged("CouplingEnhancedMode");
            }
        }           

        /// <summary>
        /// 故障点消除使能
        /// </summary>
        private bool _failureLEDEliminationEn = false;

        /// <summary>
        /// The setter emits only the bit change at Index 16, bit 1. OnUnSetConfig reads this value
        /// to build the packets it sends to the scan boards. Case 16 of SetUCPropertyValue copies
        /// the value to every ListTransfer view model.
        /// </summary>
        public bool FailureLEDEliminationEn
        {
            get { return _failureLEDEliminationEn; }
            set
            {
                if (_failureLEDEliminationEn == value) return;
                _failureLEDEliminationEn = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 16, //ND-16
                    RGBType = RGBType.C,
                    StartBitIndex = 1,
                    EndBitIndex = 1,
                    Value = (byte)(value ? 1 : 0),
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("FailureLEDEliminationEn");
            }
        }
        #endregion

        #region R/G/B 全局亮度

        /// <summary>
        /// Gain step on the UI scale, with 0 to 63 below unity and 64 upward above it.
        /// CurrentGainToRegValue converts it to the register encoding.
        /// </summary>
        private ushort _rCurrentGain;

        /// <summary>
        /// Eight-bit field at Index 19, bits 7..0. With SynAdjustEnable on, it also copies itself
        /// to the G and B gains.
        /// </summary>
        public ushort RCurrentGain
        {
            get { return _rCurrentGain; }
            set
            {
                if (value == _rCurrentGain) return;
                _rCurrentGain = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                // The register value is offset by range: gain 10 sends 10 + 64 = 74, and gain 100
                // sends 100 + 128 = 228. Case 19 undoes this with RegValueToCurrentGain, reading
                // 74 back as 10 and 228 as 100.
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 19,
                    RGBType = RGBType.R,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = CurrentGainToRegValue(value),
                });

                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("RCurrentGain");

                // With sync on, one gain change copies to the other two, and the equality guards
                // stop the loop. Setting R to 80 sets G to 80; G's setter tries R (already 80, so
                // it returns) and sets B. Back in R, the B assignment finds 80 and returns. Each
                // group emits its change once.
                if (SynAdjustEnable)
                {
                    GCurrentGain = value;
                    BCurrentGain = value;
                }
            }
        }

        private ushort _gCurrentGain;

        /// <summary>
        /// Same encoding and sync behaviour as RCurrentGain, with RGBType.G. The guards end the
        /// propagation after one pass.
        /// </summary>
        public ushort GCurrentGain
        {
            get { return _gCurrentGain; }
            set
            {
                if (value == _gCurrentGain) return;
                _gCurrentGain = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 19,
                    RGBType = RGBType.G,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = CurrentGainToRegValue(value),
                });

                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("GCurrentGain");

                if (SynAdjustEnable)
                {
                    RCurrentGain = value;
                    BCurrentGain = value;
                }
            }
        }

        private ushort _bCurrentGain;

        /// <summary>
        /// Same as RCurrentGain for the B group, copying to R and G when sync is on.
        /// </summary>
        public ushort BCurrentGain
        {
            get { return _bCurrentGain; }
            set
            {
                if (value == _bCurrentGain) return;
                _bCurrentGain = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 19,
                    RGBType = RGBType.B,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = CurrentGainToRegValue(value),
                });

                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("BCurrentGain");

                if (SynAdjustEnable)
                {
                    RCurrentGain = value;
                    GCurrentGain = value;
                }
            }
        }

        private bool synAdjustEnable = false;

        /// <summary>
        /// Sync flag for the three gains, itself stored as bit 0 of Index 0 under RGBType.Dea. Case
        /// 0 restores it from bit 0 of V. Turning it on does not equalise existing gains; only
        /// later assignments propagate.
        /// </summary>
        public bool SynAdjustEnable
        {
            get { return synAdjustEnable; }
            set
            {
                if (value == synAdjustEnable) return;

                synAdjustEnable = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 0,
                    RGBType = RGBType.Dea,
                    StartBitIndex = 0,
                    EndBitIndex = 0,
                    Value = value ? 1 : 0,
                });

                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("SynAdjustEnable");
            }
        }

        #endregion

        #region RGB整体亮度校正

        private byte _rCurrentGainErr = 0;

        /// <summary>
        /// Brightness correction, eight bits at Index 2 under RGBType.Dea. Besides the callback,
        /// the setter writes the same value into bits 7..0 of VRed in the shared receiver card's
        /// ChipRegisterGroups[2], keeping that constant data in step with the UI. Case 2 reads it
        /// from bits 7..0 of V.
        /// </summary>
        public byte RCurrentGainErr
        {
            get { return _rCurrentGainErr; }
            set
            {
                if (value == _rCurrentGainErr) return;
                _rCurrentGainErr = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 2,
                    RGBType = RGBType.Dea,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = value,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("RCurrentGainErr");
                _reciverCard.ConstData.ChipRegisterGroups[2].VRed = UIntOperation.SetBitsValue(_reciverCard.ConstData.ChipRegisterGroups[2].VRed, 7, 0, value);
                // Propagation works as for the gains: the equality guards end the chain after one
                // pass. Each of the three groups also updates its own ChipRegisterGroups entry.
                if (SynAdjustEnableErr)
                {
                    GCurrentGainErr = value;
                    BCurrentGainErr = value;
                }
            }
        }

        private byte _gCurrentGainErr = 0;

        /// <summary>
        /// G correction at Index 3 under RGBType.Dea, mirrored into bits 7..0 of
        /// ChipRegisterGroups[3].VRed.
        /// </summary>
        public byte GCurrentGainErr
        {
            get { return _gCurrentGainErr; }
            set
            {
                if (value == _gCurrentGainErr) return;
                _gCurrentGainErr = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 3,
                    RGBType = RGBType.Dea,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = value,
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("GCurrentGainErr");
                _reciverCard.ConstData.ChipRegisterGroups[3].VRed = UIntOperation.SetBitsValue(_reciverCard.ConstData.ChipRegisterGroups[3].VRed, 7, 0, value);
                if (SynAdjustEnableErr)
                {
                    RCurrentGainErr = value;
                    BCurrentGainErr = value;
                }
            }
        }

        private byte _bCurrentGainErr = 0;

        /// <summary>
        /// B correction at Index 4 under RGBType.Dea, mirrored into bits 7..0 of
        /// ChipRegisterGroups[4].VRed.
        /// </summary>
        public byte BCurrentGainErr
        {
            get { return _bCurrentGainErr; }
            set
            {
                if (value == _bCurrentGainErr) return;
                _bCurrentGainErr = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 4,
                    RGBType = RGBType.Dea,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("BCurrentGainErr");
                _reciverCard.ConstData.ChipRegisterGroups[4].VRed = UIntOperation.SetBitsValue(_reciverCard.ConstData.ChipRegisterGroups[4].VRed, 7, 0, value);
                if (SynAdjustEnableErr)
                {
                    RCurrentGainErr = value;
                    GCurrentGainErr = value;
                }
            }
        }

        /// <summary>
        /// Sync flag for the correction values, stored as bit 1 of Index 0 under RGBType.Dea, next
        /// to the gain sync flag in bit 0.
        /// </summary>
        private bool _synAdjustEnableErr = false;

        /// <summary>
        /// 亮度整体同调使能
        /// </summary>
        public bool SynAdjustEnableErr
        {
            get { return _synAdjustEnableErr; }
            set
            {
                // Unguarded, so every assignment sends the bit again. This includes the copies
                // case 0 pushes to each ListTransfer view model.
                _synAdjustEnableErr = value;

                List<UCPropertyNotifyModel> uiChanges = new List<UCPropertyNotifyModel>();
                uiChanges.Add(new UCPropertyNotifyModel()
                {
                    Index = 0,
                    RGBType = RGBType.Dea,
                    StartBitIndex = 1,
                    EndBitIndex = 1,
                    Value = value ? 1 : 0
                });

                UCPropertyNotify?.Invoke(uiChanges);
                RaisePropertyChanged("SynAdjustEnableErr");
            }
        }
        #endregion

        #region 内部属性


        /// <summary>
        /// The last GainInfo passed to SetGainInfo, or the one GetGainInfo creates. GetGainInfo
        /// refreshes and returns this same object.
        /// </summary>
        private GainInfo _gainInfo;

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public UC_ICND1069_ND_ExtendViewModel()
        {
            // On a new instance both tables are still null, so each gets its own default table
            // from CreateDefineCurrentGainStepInfo.
            if (CurrentGainStepInfo == null)
            {
                CurrentGainStepInfo = CreateDefineCurrentGainStepInfo();
            }

            if (CurrentGainStepInfo2 == null)
            {
                CurrentGainStepInfo2 = CreateDefineCurrentGainStepInfo();
            }

            // Both selector sources must exist before the view binds. The energy-mode lists are
            // rebuilt again on each language switch.
            InitKneeVoltageItemList();
            InitBlackScreenModeList();

            // Removing before adding keeps this instance subscribed to the static SwitchLanguage
            // event at most once. ClearReferences and the finalizer remove the same handler.
            Common.Params.ConstValue.SwitchLanguage -= UpdateLanguage;
            Common.Params.ConstValue.SwitchLanguage += UpdateLanguage;
        }

        /// <summary>
        /// 析构函数
        /// </summary>
        ~UC_ICND1069_ND_ExtendViewModel()
        {
            // Drops the register list, callback and linked panels and detaches from
            // SwitchLanguage, the same steps as ClearReferences.
            RegisterList = null;
            UCPropertyNotify = null;
            ListTransfer = null;
            Common.Params.ConstValue.SwitchLanguage -= UpdateLanguage;
        }

        #endregion
        #region 属性切换语言
        /// <summary>
        /// 是否启用语言
        /// </summary>
        private bool isEnableLanguage = false;

        /// <summary>
        /// 通知语言更新
        /// </summary>
        private void UpdateLanguage()
        {
            //更改标识
            isEnableLanguage = true;

            //赋值临时属性，保证切换语言的时候，索引不会改变
            int tempRSelectedEnergyMode = RSelectedEnergyMode;
            // Snapshot of the three selections before the lists are replaced. Each setter returns
            // early on an equal value, so the selections are first bumped by one. That makes the
            // later restore a real change, which raises PropertyChanged against the new lists.
            // Example: mode 2 becomes 3, then goes back to 2. With isEnableLanguage set, neither
            // the bump nor the restore sends register changes.
            int tempGSelectedEnergyMode = GSelectedEnergyMode;
            int tempBSelectedEnergyMode = BSelectedEnergyMode;

            //当累新赋值后，索引+1，让“节能模式选择”使能条件满足条件，进行索引赋值到驱动IC节能模式选择
            RSelectedEnergyMode++;
            GSelectedEnergyMode++;
            BSelectedEnergyMode++;

            //刷新语言
            InitBlackScreenModeList();

            //赋值原属性
            RSelectedEnergyMode = tempRSelectedEnergyMode;
            // The restore runs after InitBlackScreenModeList, so bound selectors get the index
            // after the new collections are in place.
            GSelectedEnergyMode = tempGSelectedEnergyMode;
            BSelectedEnergyMode = tempBSelectedEnergyMode;

            //禁用“节能模式选择”，赋值给界面控件，并不赋值属性
            isEnableLanguage = false;
        }

        #endregion
        #region 按键命令

        /// <summary>
        /// Created lazily and cached, so the view always binds to the same command instance.
        /// </summary>
        private RelayCommand _btnSettingConfig;

        /// <summary>
        /// 获取缺点计算按钮点击事件
        /// </summary>
        public RelayCommand BtnSettingConfig
        {
            get
            {
                // Passes the result of ChipHelper.GetBadPoint to the helper's OnButtonSetConfig.
                return _btnSettingConfig ?? (_btnSettingConfig = new RelayCommand(() =>
                {
                    _getBadPointHelper.OnButtonSetConfig(ChipHelper.GetBadPoint());
                }));
            }
        }

        /// <summary>
        /// 发送解除FailureLED点设置按钮点击
        /// </summary>
        private RelayCommand _clickFailureLEDEliminationEn;

        /// <summary>
        /// 获取解除FailureLED点点击事件
        /// </summary>
        public RelayCommand ClickFailureLEDEliminationEn
        {
            get
            {
                // Sends the current FailureLEDEliminationEn state to the scan boards through
                // OnUnSetConfig.
                return _clickFailureLEDEliminationEn ?? (_clickFailureLEDEliminationEn = new RelayCommand(() =>
                {
                    OnUnSetConfig();
                }));
            }
        }

        private RelayCommand _btnSettingDefault;
        /// <summary>
        /// 获取恢复默认设置点击事件
        /// </summary>
        public RelayCommand BtnSettingDefault
        {
            get
            {
                // Restores defaults on RegisterList as currently assigned. SetRegisterDefaultValue
                // logs and returns when the list is null or empty.
                return _btnSettingDefault ?? (_btnSettingDefault = new RelayCommand(() =>
                {
                    SetRegisterDefaultValue(RegisterList);
                }));
            }
        }


        #endregion

        #region 接口实现

        /// <summary>
        /// 根据Index和SubIndex重设UC控件属性
        /// </summary>
        /// <param name="register"></param>
        public void SetUCPropertyValue(Register register)
        {
            // Index is 1-based here. A null register, an Index below 1, or no RegisterList yet
            // leaves every property untouched.
            if (RegisterList == null || register == null || register.Index < 1)
            {
                return;
            }

            // Refreshes both limits from RegisterList before any case runs. The clamps in the
            // coupling and colour-compensation setters then use values from the list being
            // decoded, not an earlier one.
            MaxCoupling = (int)UIntOperation.GetBitsValue(RegisterList[5].R, 7, 0);
            GclkLimited = GetLowAshLevel();

            // A register with Index 22 becomes case 21, the number the shadow-elimination setters
            // put in their changes. Each case thus reads back what the matching setters write.
            var index = register.Index - 1;
            switch (index)
            {
                #region 具体的属性填充，按索引值（芯片手册中寄存器组索引值+1）

                // Bit 0 of V holds the gain sync flag and bit 1 the correction sync flag. Only the
                // correction flag is copied to the linked panels.
                case 0:
                    {
                        //1、获取属性				
                        SynAdjustEnable = (UIntOperation.GetBitsValue(register.V, 0, 0) != 0);
                        SynAdjustEnableErr = (UIntOperation.GetBitsValue(register.V, 1, 1) != 0);

                        // ListTransfer links other panels. Each entry's UC_Resister DataContext is
                        // cast to this view model type, and the assignment there makes that panel
                        // emit its own change as well.
                        if (ListTransfer != null)
                        {
                            for (int i = 0; i < ListTransfer.Count; i++)
                            {
                                var controlContent = ListTransfer[i].UC_Resister;
                                //3、属性赋值													
                                //整体调整
                                UC_ICND1069_ND_ExtendViewModel viewModel = controlContent.DataContext as UC_ICND1069_ND_ExtendViewModel;
                                viewModel.SynAdjustEnableErr = SynAdjustEnableErr;
                            }
                        }

                    }
                    break;
                // Register for the R correction. Bit 7 of R feeds TestGainEnable, and bits 7..0 of
                // V feed RCurrentGainErr, which also updates ChipRegisterGroups[2] and is copied
                // to the linked panels.
                case 2:
                    {
                        //1、获取属性
                        TestGainEnable = (UIntOperation.GetBitsValue(register.R, 7, 7) != 0);
                        RCurrentGainErr = (byte)UIntOperation.GetBitsValue(register.V, 7, 0);

                        if (ListTransfer != null)
                        {
                            for (int i = 0; i < ListTransfer.Count; i++)
                            {
                                var controlContent = ListTransfer[i].UC_Resister;
                                //3、属性赋值							
                                UC_ICND1069_ND_ExtendViewModel viewModel = controlContent.DataContext as UC_ICND1069_ND_ExtendViewModel;
                                viewModel.RCurrentGainErr = RCurrentGainErr;
                            }
                        }
                    }
                    break;
                // Same as case 2 for the G correction, which updates ChipRegisterGroups[3].
                case 3:
                    {
                        //1、获取属性
                        TestGainEnable = (UIntOperation.GetBitsValue(register.R, 7, 7) != 0);
                        GCurrentGainErr = (byte)UIntOperation.GetBitsValue(register.V, 7, 0);

                        if (ListTransfer != null)
                        {
                            for (int i = 0; i < ListTransfer.Count; i++)
                            {
                                var controlContent = ListTransfer[i].UC_Resister;
                                //3、属性赋值							
                                UC_ICND1069_ND_ExtendViewModel viewModel = controlContent.DataContext as UC_ICND1069_ND_ExtendViewModel;
                                viewModel.GCurrentGainErr = GCurrentGainErr;
                            }
                        }
                    }
                    break;
                // B correction only. Unlike cases 2 and 3, it does not read TestGainEnable.
                case 4:
                    {
                        //1、获取属性
                        BCurrentGainErr = (byte)UIntOperation.GetBitsValue(register.V, 7, 0);

                        if (ListTransfer != null)
                        {
                            for (int i = 0; i < ListTransfer.Count; i++)
                            {
                                var controlContent = ListTransfer[i].UC_Resister;
                                //3、属性赋值							
                                UC_ICND1069_ND_ExtendViewModel viewModel = controlContent.DataContext as UC_ICND1069_ND_ExtendViewModel;
                                viewModel.BCurrentGainErr = BCurrentGainErr;
                            }
                        }
                    }
                    break;


                // First coupling level per group, all eight bits. Each setter clamps to the
                // MaxCoupling just refreshed, so a raw value above the ceiling is replaced and
                // sent back lowered.
                case 6:
                    {
                        //1、获取属性
                        RCouplingOptimizationFirst = (byte)UIntOperation.GetBitsValue(register.R, 7, 0);
                        GCouplingOptimizationFirst = (byte)UIntOperation.GetBitsValue(register.G, 7, 0);
                        BCouplingOptimizationFirst = (byte)UIntOperation.GetBitsValue(register.B, 7, 0);
                    }
                    break;
                // Shadow-elimination time, five raw bits per group.
                case 7:
                    {
                        //1、获取属性
                        RShadowEliminationTime = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                        GShadowEliminationTime = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                        BShadowEliminationTime = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    }
                    break;
                // Low-grey first-line dark-compensation time, five raw bits per group.
                case 8:
                    {
                        //1、获取属性
                        RLowGrayFirstLineDarkCompsentionTime = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                        GLowGrayFirstLineDarkCompsentionTime = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                        BLowGrayFirstLineDarkCompsentionTime = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    }
                    break;
                // Colour-compensation enhance, bit 4 per group.
                case 9:
                    {
                        //1、获取属性
                        RLowAshColorCompensationEnhance = (UIntOperation.GetBitsValue(register.R, 4, 4) != 0);
                        GLowAshColorCompensationEnhance = (UIntOperation.GetBitsValue(register.G, 4, 4) != 0);
                        BLowAshColorCompensationEnhance = (UIntOperation.GetBitsValue(register.B, 4, 4) != 0);
                    }
                    break;
                // Raw 7 maps to 4 and other raw values are halved with integer division, inverting
                // the setter's doubling. Raw 4 reads as 2, and an odd raw 3 reads as 1.
                case 10:
                    {
                        //1、获取属性
                        RLowAshUniformity = (byte)(UIntOperation.GetBitsValue(register.R, 7, 5) == 7 ? 4 : (UIntOperation.GetBitsValue(register.R, 7, 5) / 2));
                        GLowAshUniformity = (byte)(UIntOperation.GetBitsValue(register.G, 7, 5) == 7 ? 4 : (UIntOperation.GetBitsValue(register.G, 7, 5) / 2));
                        BLowAshUniformity = (byte)(UIntOperation.GetBitsValue(register.B, 7, 5) == 7 ? 4 : (UIntOperation.GetBitsValue(register.B, 7, 5) / 2));
                    }
                    break;
                // Cases 11 and 12 carry only the high-precision gain switch in bit 7 of R.
                case 11:
                    {
                        //1、获取属性
                        TestGainEnable = (UIntOperation.GetBitsValue(register.R, 7, 7) != 0);
                    }
                    break;
                case 12:
                    {
                        //1、获取属性						
                        TestGainEnable = (UIntOperation.GetBitsValue(register.R, 7, 7) != 0);
                    }
                    break;

                // Fault-point elimination flag, bit 1 of R. It is also copied to the linked panels
                // so each holds the same state.
                case 16:
                    {
                        //1、获取属性
                        FailureLEDEliminationEn = (UIntOperation.GetBitsValue(register.R, 1, 1) != 0);

                        if (ListTransfer != null)
                        {
                            for (int i = 0; i < ListTransfer.Count; i++)
                            {
                                var controlContent = ListTransfer[i].UC_Resister;
                                //3、属性赋值							
                                UC_ICND1069_ND_ExtendViewModel viewModel = controlContent.DataContext as UC_ICND1069_ND_ExtendViewModel;
                                viewModel.FailureLEDEliminationEn = FailureLEDEliminationEn;
                            }
                        }
                    }
                    break;
                //注意：由于寄存器数值位数与剩余位数不对齐，因此对这三个属性特殊赋值
                case 17:
                    {
                        // The high two bits come from this register and the low three from the
                        // current L half; the combined setter then sends only the half that
                        // changed. Example: bits 5..4 = 3 with L 2 give (3 << 3) | 2 = 26.
                        RTheFirstSweepDarkCompensation = (byte)(UIntOperation.GetBitsValue(register.R, 5, 4) << 3 | RTheFirstSweepDarkCompensationL);
                        GTheFirstSweepDarkCompensation = (byte)(UIntOperation.GetBitsValue(register.G, 5, 4) << 3 | GTheFirstSweepDarkCompensationL);
                        BTheFirstSweepDarkCompensation = (byte)(UIntOperation.GetBitsValue(register.B, 5, 4) << 3 | BTheFirstSweepDarkCompensationL);
                    }
                    break;
                case 18:
                    {
                        // The low three bits come from bits 7..5 of this register, joined with the
                        // current H half.
                        RTheFirstSweepDarkCompensation = (byte)(RTheFirstSweepDarkCompensationH << 3 | UIntOperation.GetBitsValue(register.R, 7, 5));
                        GTheFirstSweepDarkCompensation = (byte)(GTheFirstSweepDarkCompensationH << 3 | UIntOperation.GetBitsValue(register.G, 7, 5));
                        BTheFirstSweepDarkCompensation = (byte)(BTheFirstSweepDarkCompensationH << 3 | UIntOperation.GetBitsValue(register.B, 7, 5));

                        // Step field, bits 4..3. Raw 3 stays 3 and other raw values gain one, so
                        // raw 0 reads as UI 1 and raw 1 as UI 2.
                        RFirstLineDarkCompsentionStep = (byte)(UIntOperation.GetBitsValue(register.R, 4, 3) == 3 ? 3 : (UIntOperation.GetBitsValue(register.R, 4, 3) + 1));//ND-方案二：让第一行暗场补偿每步步进值增加
                        GFirstLineDarkCompsentionStep = (byte)(UIntOperation.GetBitsValue(register.G, 4, 3) == 3 ? 3 : (UIntOperation.GetBitsValue(register.G, 4, 3) + 1));//ND-方案二：让第一行暗场补偿每步步进值增加
                        BFirstLineDarkCompsentionStep = (byte)(UIntOperation.GetBitsValue(register.B, 4, 3) == 3 ? 3 : (UIntOperation.GetBitsValue(register.B, 4, 3) + 1));//ND-方案二：让第一行暗场补偿每步步进值增加
                    }
                    break;
                case 19:
                    {
                        // RegValueToCurrentGain subtracts 64 below 128, and 128 from 128 upward:
                        // raw 74 gives 10 and raw 228 gives 100. With sync on, each assignment
                        // also copies to the other groups. If the three differ, the B value ends
                        // up in all three.
                        RCurrentGain = RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(register.R, 7, 0));
                        GCurrentGain = RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(register.G, 7, 0));
                        BCurrentGain = RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(register.B, 7, 0));
                    }
                    break;
                case 20:
                    {
                        // Slow-open bits 7..6 plus one, giving UI 1 to 4.
                        RSlowlyOpen = (byte)(UIntOperation.GetBitsValue(register.R, 7, 6) + 1);
                        GSlowlyOpen = (byte)(UIntOperation.GetBitsValue(register.G, 7, 6) + 1);
                        BSlowlyOpen = (byte)(UIntOperation.GetBitsValue(register.B, 7, 6) + 1);

                        // Knee selection from bits 3..2, giving indices 0 to 3 into the knee
                        // lists.
                        SelectedRKneeVoltage = (byte)UIntOperation.GetBitsValue(register.R, 3, 2);
                        SelectedGKneeVoltage = (byte)UIntOperation.GetBitsValue(register.G, 3, 2);
                        SelectedBKneeVoltage = (byte)UIntOperation.GetBitsValue(register.B, 3, 2);
                    }
                    break;
                case 21:
                    {
                        // Complement of bits 4..0, matching the setter: raw 26 reads as level 5.
                        RShadowEliminationLevel = (byte)(31 - UIntOperation.GetBitsValue(register.R, 4, 0));
                        GShadowEliminationLevel = (byte)(31 - UIntOperation.GetBitsValue(register.G, 4, 0));
                        BShadowEliminationLevel = (byte)(31 - UIntOperation.GetBitsValue(register.B, 4, 0));
                    }
                    break;
                case 22:
                    {
                        // Second coupling enable, bit 5 per group.
                        RCouplingOptimizationSecondEnable = (UIntOperation.GetBitsValue(register.R, 5, 5) != 0);
                        GCouplingOptimizationSecondEnable = (UIntOperation.GetBitsValue(register.G, 5, 5) != 0);
                        BCouplingOptimizationSecondEnable = (UIntOperation.GetBitsValue(register.B, 5, 5) != 0);
                    }
                    break;
                case 23:
                    {
                        // Second coupling level, bits 4..0 per group, raw.
                        RCouplingOptimizationSecond = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                        GCouplingOptimizationSecond = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                        BCouplingOptimizationSecond = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);

                        // Shared enhanced-mode switch, read from the R value only.
                        CouplingEnhancedMode = (UIntOperation.GetBitsValue(register.R, 6, 6) != 0);
                    }
                    break;
                case 25:
                    {
                        // Shared enhance switch, bit 1 of the R value.
                        CouplingOptimizationSecondEnhace = (UIntOperation.GetBitsValue(register.R, 1, 1) != 0);
                    }
                    break;
                case 26:
                    {
                        // Colour compensation, bits 3..1 per group. Each setter clamps to the
                        // GclkLimited recomputed above, so a stored value over the current limit
                        // comes back lowered.
                        RLowAshColorCompensation = (byte)UIntOperation.GetBitsValue(register.R, 3, 1);
                        GLowAshColorCompensation = (byte)UIntOperation.GetBitsValue(register.G, 3, 1);
                        BLowAshColorCompensation = (byte)UIntOperation.GetBitsValue(register.B, 3, 1);
                    }
                    break;
                case 27:
                    {
                        // First-line time enhance, bit 3 per group.
                        RFirstLineDarkCompsentionTimeEnhance = (UIntOperation.GetBitsValue(register.R, 3, 3) != 0);
                        GFirstLineDarkCompsentionTimeEnhance = (UIntOperation.GetBitsValue(register.G, 3, 3) != 0);
                        BFirstLineDarkCompsentionTimeEnhance = (UIntOperation.GetBitsValue(register.B, 3, 3) != 0);

                        // Shared gradient switch, from bit 1 of the R value.
                        GradientoptimizationEnable = (UIntOperation.GetBitsValue(register.R, 1, 1) != 0);
                    }
                    break;

                #endregion
                // Indices without a case, such as 1, 5, 13, 14, 15 and 24, change nothing here.
                // The energy-mode bits in 13 and 26 are decoded by UpdateSaveingEnergyMode
                // instead.
                default:
                    break;
            }
        }

        /// <summary>
        /// 根据所有寄存器的读回数据，来动态计算控件的绑定属性值
        /// </summary>        
        public void UpdateDataFromRecvcard()
        {
        }

        /// <summary>
        /// 批量设置所有寄存器的值
        /// </summary>        
        public void SetAllRegisterToNormalMode(List<Register> registers)
        {
            //寄存器为空或者没有元素，则直接返回
            if (registers == null || registers.Count <= 0) { return; }

            // RegisterList is replaced before decoding, because SetUCPropertyValue and the derived
            // limits read it by position.
            RegisterList = registers;
            // Energy mode is decoded first, from entries 13 and 26 of the new list, so the list
            // needs at least 27 entries.
            UpdateSaveingEnergyMode(registers);
            // Decoding runs in list order. The split dark-compensation value comes out right
            // whichever of its two registers is met first.
            foreach (var register in registers)
            {
                SetUCPropertyValue(register);
            }
        }

        /// <summary>
        /// 从数据层加载自定义对象数据(作用：1：更新界面，2：把数据加载到ModeSubCtrl中
        /// </summary>
        /// <param name="gainInfo"></param>
        public void SetGainInfo(GainInfo gainInfo)
        {
            // A null argument keeps the previous GainInfo and the current properties.
            if (gainInfo == null) { return; }
            _gainInfo = gainInfo;
            // Sync is applied first, so with it on each gain assignment copies to the others.
            // RGain 10, GGain 20 and BGain 30 end as 30 in all three. With sync off, each group
            // keeps its own value.
            SynAdjustEnable = _gainInfo.IsSynAdjust;
            RCurrentGain = (ushort)_gainInfo.RGain;
            GCurrentGain = (ushort)_gainInfo.GGain;
            BCurrentGain = (ushort)_gainInfo.BGain;
        }

        /// <summary>
        /// 通过XX101Mode自定义的GainInfo更新换算数据
        /// </summary>
        /// <returns></returns>
        public GainInfo GetGainInfo()
        {
            // Creates the object on first use, then refreshes that same instance with the current
            // gains on every call.
            if (_gainInfo == null)
            {
                _gainInfo = new GainInfo();
            }
            _gainInfo.IsSynAdjust = SynAdjustEnable;
            _gainInfo.RGain = RCurrentGain;
            _gainInfo.GGain = GCurrentGain;
            _gainInfo.BGain = BCurrentGain;
            // Fixed bounds reported together with the gains: 0 to 171.
            _gainInfo.MaxGain = 171;
            _gainInfo.MinGain = 0;
            return _gainInfo;
        }
        #endregion

        #region 内部方法
        /// <summary>
        /// 获取低灰度极限补偿等级
        /// </summary>
        /// <returns></returns>
        private int GetLowAshLevel()
        {
            // With no registers the limit is 0. The colour-compensation clamps then force any
            // positive value down to 0.
            if (RegisterList == null || RegisterList.Count <= 0)
            {
                return 0;
            }

            // Clock divider, from bits 1..0 of the R value of entry 4.
            var timeMuFunction = (int)UIntOperation.GetBitsValue(RegisterList[4].R, 1, 0);
            // Raw 3 is replaced by 4 before it is used as a multiplier. Raw 0, 1 and 2 pass
            // through unchanged.
            timeMuFunction = timeMuFunction == 3 ? 4 : timeMuFunction; //1、2、4倍分频的特殊处理

            // T1 = 125 / DclkUnitCycle × (entry 3 bits 4..0) / (entry 2 bits 4..0 × divider),
            // evaluated in float. Example: with DclkUnitCycle 5, entry 3 giving 10, entry 2 giving
            // 4 and divider 1, T1 = 125 / 5 × 10 / 4 = 62.5. A zero divisor gives infinity or NaN,
            // and both fall through to level 1.
            float T1 =
                125 /
                (float)_reciverCard.ConstData.CapabilityParam.DclkUnitCycle *
                UIntOperation.GetBitsValue(RegisterList[3].R, 4, 0) /
                (UIntOperation.GetBitsValue(RegisterList[2].R, 4, 0) * timeMuFunction);
            int level;
            // A smaller T1 gives a higher level. Below 25.9 is 7, then 6, 5, 4, 3 and 2 up to the
            // bounds 30.3, 36.3, 45.5, 60.6 and 90.9, and 90.9 or more is 1. The 62.5 example
            // falls in 60.6 to 90.9 and returns 2.
            if (T1 < 25.9)
            {
                level = 7;
            }
            else if (25.9 <= T1 && T1 < 30.3)
            {
                level = 6;
            }
            else if (30.3 <= T1 && T1 < 36.3)
            {
                level = 5;
            }
            else if (36.3 <= T1 && T1 < 45.5)
            {
                level = 4;
            }
            else if (45.5 <= T1 && T1 < 60.6)
            {
                level = 3;
            }
            else if (60.6 <= T1 && T1 < 90.9)
            {
                level = 2;
            }
            else
            {
                level = 1;
            }
            return level;
        }

        /// <summary>
        /// Recovers each group's energy mode by adding bits 2 and 4 of entry 13 and bit 7 of entry
        /// 26. The setters write those bits as 0,0,0 for mode 0, 1,1,0 for mode 1 and 1,1,1 for
        /// mode 2, so sums 0, 2 and 3 map back to modes 0, 1 and 2. A sum of 1 matches no mode and
        /// leaves the current selection as it is.
        /// </summary>
        private void UpdateSaveingEnergyMode(List<Register> regList)
        {
            if (regList == null || regList.Count <= 0)
            {
                return;
            }

            //R节能模式设置
            var rSaveingEnergyMode = UIntOperation.GetBitsValue(regList[13].R, 2, 2) +
                                    UIntOperation.GetBitsValue(regList[13].R, 4, 4) +
                                    UIntOperation.GetBitsValue(regList[26].R, 7, 7);
            // Assigning through the property sends the three bits again when the decoded mode
            // differs from the current one.
            if (rSaveingEnergyMode == 2) //B2=1
            {
                RSelectedEnergyMode = 1;
            }
            else if (rSaveingEnergyMode == 3) //B2=B4=1
            {
                RSelectedEnergyMode = 2;
            }
            else if (rSaveingEnergyMode == 0) //B2=B4=B7=0
            {
                RSelectedEnergyMode = 0;
            }

            //G节能模式设置
            var gSaveingEnergyMode = UIntOperation.GetBitsValue(regList[13].G, 2, 2) +
                                    UIntOperation.GetBitsValue(regList[13].G, 4, 4) +
                                    UIntOperation.GetBitsValue(regList[26].G, 7, 7);
            if (gSaveingEnergyMode == 2) //B2=1
            {
                GSelectedEnergyMode = 1;
            }
            else if (gSaveingEnergyMode == 3) //B2=B4=1
            {
                GSelectedEnergyMode = 2;
            }
            else if (gSaveingEnergyMode == 0) //B2=B4=B7=0
            {
                GSelectedEnergyMode = 0;
            }

            //B节能模式设置
            var bSaveingEnergyMode = UIntOperation.GetBitsValue(regList[13].B, 2, 2) +
                                    UIntOperation.GetBitsValue(regList[13].B, 4, 4) +
                                    UIntOperation.GetBitsValue(regList[26].B, 7, 7);
            if (bSaveingEnergyMode == 2) //B2=1
            {
                BSelectedEnergyMode = 1;
            }
            else if (bSaveingEnergyMode == 3) //B2=B4=1
            {
                BSelectedEnergyMode = 2;
            }
            else if (bSaveingEnergyMode == 0) //B2=B4=B7=0
            {
                BSelectedEnergyMode = 0;
            }
        }

        /// <summary>
        /// Fills each knee list with the strings "0" to "3", one per value of the two-bit field at
        /// Index 20, bits 3..2.
        /// </summary>
        private void InitKneeVoltageItemList()
        {
            RKneeVoltageItemList = new ObservableCollection<string>();
            GKneeVoltageItemList = new ObservableCollection<string>();
            BKneeVoltageItemList = new ObservableCollection<string>();
            // Four entries, so a selected index maps directly onto the raw two-bit value.
            for (int i = 0; i < 4; i++)
            {
                RKneeVoltageItemList.Add(i.ToString());
                GKneeVoltageItemList.Add(i.ToString());
                BKneeVoltageItemList.Add(i.ToString());
            }
        }

        /// <summary>
        /// Builds a new collection for each group, holding the same three GetLangStrEx labels in
        /// mode order 0, 1, 2. Each assignment replaces the collection and raises PropertyChanged
        /// for its list property.
        /// </summary>
        private void InitBlackScreenModeList()
        {
            RBlackScreenEnergyList = new ObservableCollection<string>
            {
             LangStrResource.ModeBase.GetLangStrEx("效果优先","chip_EffectFirst"),
             LangStrResource.ModeBase.GetLangStrEx("性能优先","chip_EffectFirst1"),
             LangStrResource.ModeBase.GetLangStrEx("节能优先","chip_EffectFirst2")
            };

            GBlackScreenEnergyList = new ObservableCollection<string>
            {
            LangStrResource.ModeBase.GetLangStrEx("效果优先","chip_EffectFirst"),
            LangStrResource.ModeBase.GetLangStrEx("性能优先","chip_EffectFirst1"),
            LangStrResource.ModeBase.GetLangStrEx("节能优先","chip_EffectFirst2")
            };

            BBlackScreenEnergyList = new ObservableCollection<string>
            {
            LangStrResource.ModeBase.GetLangStrEx("效果优先","chip_EffectFirst"),
            LangStrResource.ModeBase.GetLangStrEx("性能优先","chip_EffectFirst1"),
            LangStrResource.ModeBase.GetLangStrEx("节能优先","chip_EffectFirst2")
            };
        }
        /// <summary>
        /// 创建一个默认属性对象
        /// </summary>
        /// <returns></returns>
        public CurrentGainStepInfo CreateDefineCurrentGainStepInfo()
        {
            // Builds a 128-step table keyed by register value. Steps below 64 cover 0.5 to just
            // under 1.0 in increments of 1/128. From 64 upward the gain is i / 64, covering 1.0 to
            // 1.984375.
            CurrentGainStepInfo currentGainStepInfo = new CurrentGainStepInfo();

            // TotalStep is set before the loop because the loop bound reads it.
            currentGainStepInfo.TotalStep = 128;//增益为128步
            for (int i = 0; i < currentGainStepInfo.TotalStep; i++)
            {
                var registorGainMapping = new RegistorGainMapping();
                registorGainMapping.RegistorValue = i;
                // Examples: i = 32 gives 0.5 + 0.25 = 0.75, i = 63 gives 0.9921875, i = 64 gives
                // 1.0, and i = 96 gives 1.5.
                registorGainMapping.CurrentGain = i < 64 ? 0.5f + i / 128.0f : (i / 128.0f) * 2;//ND步距都是1/128步进，<64的只有50%~100%
                currentGainStepInfo.GainStepMapping.Add(i, registorGainMapping);
            }

            return currentGainStepInfo;
        }
        /// <summary>
        /// 获取增益的步数信息
        /// </summary>
        /// <returns></returns>
        public CurrentGainStepInfo GetGainStepInfo()
        {
            // Returns CurrentGainStepInfo only. CurrentGainStepInfo2 is not reached through this
            // interface method.
            return _currentGainStepInfo;
        }
        /// <summary>
        /// 获取芯片默认的全局增益值
        /// </summary>
        /// <returns></returns>
        public DefaultGain GetDefaultGain()
        {
            // Level 64 is the first step the default table maps to a gain of 1.0.
            // CurrentGainToRegValue sends it as register value 192.
            var defaultGain = new DefaultGain();
            defaultGain.RLevel = 64;
            defaultGain.GLevel = 64;
            defaultGain.BLevel = 64;
            return defaultGain;
        }
        /// <summary>
        /// 将全局增益转换为寄存器值
        /// </summary>
        /// <param name="gain"></param>
        /// <returns></returns>
        static ushort CurrentGainToRegValue(ushort gain)
        {
            //增益值0~63为50%~100%，64~191为100%~200%
            return (ushort)(gain < 64 ? gain + 64 : gain + 128);
        }
        /// <summary>
        /// 将寄存器值转换为全局增益
        /// </summary>
        /// <param name="regValue"></param>
        /// <returns></returns>
        static ushort RegValueToCurrentGain(ushort regValue)
        {
            //增益值0~63为50%~100%，64~191为100%~200%
            return (ushort)(regValue < 128 ? regValue - 64 : regValue - 128);
        }
        #endregion

        #region configureCallBack

        /// <summary>
        /// 故障点点发送解除温统计坏点故障
        /// </summary>
        private void OnUnSetConfig()
        {
            // Runs in three phases. First each scan block's special register group is sent again.
            // Then six packets switch fault-point elimination on or off. Finally one byte closes
            // the sequence. Without an accessor, nothing is sent.
            if (SendScanBoardParameters.Instance.Accessor == null)
            {
                return;
            }

            #region 更新设置寄存器值
            // Casts the chip at SelectChipModelIndex to this chip's abstract type to reach its
            // per-scan-block register sets.
            var chipList = (List<object>)CommonConstValue.Instance.ReceiverCardInstance.ChipList;
            var scanBlocksRegister = ((ChipAbstract<Chip_ICND1069_ND_Capability>)chipList[CommonConstValue.Instance.ReceiverCardInstance.SelectChipModelIndex]).Register;

            // Scan block n is addressed at 0x37000000 + n × 0x2000: block 0 at 0x37000000, block 1
            // at 0x37002000, block 2 at 0x37004000.
            for (int scanBlockIndex = 0; scanBlockIndex < scanBlocksRegister.Count; scanBlockIndex++)
            {
                var registers = scanBlocksRegister[scanBlockIndex].Registers;
                var sendBytes = ChipRegisterHelper.GetSpecialGroupBytes(registers);
                // Each block gets the bytes that ChipRegisterHelper.GetSpecialGroupBytes builds
                // from that block's own registers.
                SendScanBoardParameters.Instance.Accessor.SendData(
                    new PackageRequestV3
                    {
                        ScanboardAddr = (uint)(0x37000000 + (scanBlockIndex * 0x2000)),
                        DataThree = sendBytes,
                    }, isWaitResult: true);
            }
            #endregion
            // Six fixed six-byte packets. Only their last byte varies, and it is set just below
            // from FailureLEDEliminationEn.
            byte[][] failureLEDEliminationBytes = { new byte[] { 0x80, 0x00, 0x00, (byte)0x1B, (byte)0xFD, 0x00 },
                                                     new byte[] { 0x82, 0x00, 0x00, (byte)0x1B, (byte)0xFD, 0x00 },
                                                        new byte[] { 0x84, 0x00, 0x00, (byte)0x1B, (byte)0xFD, 0x00 },
                                                        new byte[] { 0x00, 0x0F, 0x20, (byte)0x37, (byte)0xFD, 0x00 },
                                                     new byte[] { 0x02, 0x0F, 0x20, (byte)0x37, (byte)0xFD, 0x00 },
                                                     new byte[] { 0x04, 0x0F, 0x20, (byte)0x37, (byte)0xFD, 0x00 }};

            // The chained assignment puts 0x2 in byte 5 of all six packets when elimination is on,
            // and 0x00 when it is off.
            failureLEDEliminationBytes[0][5] = failureLEDEliminationBytes[1][5] = failureLEDEliminationBytes[2][5] =
                failureLEDEliminationBytes[3][5] = failureLEDEliminationBytes[4][5] = failureLEDEliminationBytes[5][5] = (byte)(FailureLEDEliminationEn ? 0x2 : 0x00); //打开或关闭消除补偿坏点功能

            // Packets go to the same address in array order, and each result is checked before the
            // next is sent.
            foreach (var failureLEDEliminationByte in failureLEDEliminationBytes)
            {
                var res = SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3 { ScanboardAddr = 0x010000B5, DataThree = failureLEDEliminationByte }, isWaitResult: true);
                // On the first result other than OK, shows an error on the splash window, blocks
                // this thread for one second, closes it and returns. Later packets and the final
                // byte are then not sent.
                if (res != PackageResult.OK)
                {
                    Splasher.Status = LangStrResource.ModeBase.GetLangStrEx("发送失败，请检查设备连接状态！", "Device_SendFialPleaseLink");
                    Splasher.Show(typeof(WaitWindow));
                    System.Threading.Thread.Sleep(1000);
                    Splasher.Close();
                    return;
                }
            }
            // Sent only after all six packets succeed. It is one byte: the character U when
            // elimination is on and T when it is off.
            SendScanBoardParameters.Instance.Accessor.SendData(
                new PackageRequestV3
                {
                    ScanboardAddr = 0x020001A9,
                    DataThree = new byte[] { (byte)(FailureLEDEliminationEn ? 'U' : 'T') }
                }, isWaitResult: true);

        }

        /// <summary>
        /// 恢复默认值
        /// </summary>
        private void SetRegisterDefaultValue(List<Register> registers)
        {
            // Loads the factory register values for the module's chip type, keeps nine fields read
            // from the current registers plus the scan type, and re-decodes the result into the
            // UI. A null or empty list is logged and nothing changes.
            if (registers == null || registers.Count == 0)
            {
                LogHelper.WriteLog(new MsgInfo { Caption = ("2055_ND芯片RegisterList为空"), Content = ("Function = OnRestoreDefault"), ErrLevel = ErrLevel.Error });
                return;
            }
            // The chip type is taken from the first module entry only.
            var chipType = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
            var models = ModuleChipTypeHelpher.Parse(chipType);
            // If no default receiver card is found, the method logs and returns before any
            // register is touched.
            var rcv = FourthChipLoader.GetFourthGenerationReceiverCard(models);
            if (rcv == null)
            {
                LogHelper.WriteLog(new MsgInfo { Caption = ("2055_ND芯片未拿到默认接收卡对象"), Content = ("Function = SetRegisterDefaultValue"), ErrLevel = ErrLevel.Error });
                return;
            }
            // The scan type is written to the register as scanType - 1, so a scan type of 16 is
            // stored as 15.
            var scanType = (int)(CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType); ;

            //寄存器备份
            var clocksPerLine = (int)UIntOperation.GetBitsValue(registers[3].R, 4, 0);
            // Values read from the current registers before they are overwritten: R fields of
            // entries 2 to 5 and V fields of entries 1, 5 and 6. They are written back after the
            // defaults are copied.
            var groupsPerLine = (int)UIntOperation.GetBitsValue(registers[2].R, 4, 0);
            var timeMuFunction = (int)UIntOperation.GetBitsValue(registers[4].R, 1, 0);
            var coupling = (int)UIntOperation.GetBitsValue(registers[5].R, 7, 0);
            var polarity = (int)UIntOperation.GetBitsValue(registers[1].V, 15, 0);
            var lineEnhance = (int)UIntOperation.GetBitsValue(registers[6].V, 1, 1);
            var gain = (int)UIntOperation.GetBitsValue(registers[5].V, 7, 0);
            var color1 = (int)UIntOperation.GetBitsValue(registers[5].V, 15, 8);
            var color2 = (int)UIntOperation.GetBitsValue(registers[6].V, 0, 0);

            // The default card's ChipRegisterGroups supplies the factory values.
            var regValueGroups = rcv.ConstData.ChipRegisterGroups;
            // Copies only as many groups as both sides have, so registers beyond the default table
            // keep their current values.
            var groupCount = Math.Min(registers.Count, regValueGroups.Length);
            for (int i = 0; i < groupCount; i++)
            {
                // Red, Green, Blue and VRed go into R, G, B and V.
                registers[i].R = regValueGroups[i].Red;
                registers[i].G = regValueGroups[i].Green;
                registers[i].B = regValueGroups[i].Blue;
                registers[i].V = regValueGroups[i].VRed;
            }

            //写入参数校准表，不能上来就生成的时候就更新，万一异常就会引起崩溃
            WriteRegisterHelper.WriteRegister(registers, RGBType.C, 0x0000, 5, 0, (byte)(scanType - 1));
            // Each call passes a register number, an RGBType, a bit span and a value. The numbers
            // and spans match those the preserved values were read from, so each field goes back
            // to its own span.
            WriteRegisterHelper.WriteRegister(registers, RGBType.C, 0x0003, 4, 0, (byte)clocksPerLine);
            WriteRegisterHelper.WriteRegister(registers, RGBType.C, 0x0002, 4, 0, (byte)groupsPerLine);
            WriteRegisterHelper.WriteRegister(registers, RGBType.C, 0x0004, 1, 0, (byte)timeMuFunction);
            WriteRegisterHelper.WriteRegister(registers, RGBType.C, 0x0005, 7, 0, (byte)coupling);
            WriteRegisterHelper.WriteRegister(registers, RGBType.Dea, 0x0001, 15, 0, (uint)polarity);
            WriteRegisterHelper.WriteRegister(registers, RGBType.Dea, 0x0006, 1, 1, (byte)lineEnhance);
            WriteRegisterHelper.WriteRegister(registers, RGBType.Dea, 0x0005, 7, 0, (byte)gain);
            WriteRegisterHelper.WriteRegister(registers, RGBType.Dea, 0x0005, 15, 8, (byte)color1);
            WriteRegisterHelper.WriteRegister(registers, RGBType.Dea, 0x0006, 0, 0, (byte)color2);

            //完成页面更新
            SetAllRegisterToNormalMode(registers);
            // Shown after SetAllRegisterToNormalMode has re-decoded every register, which emits
            // change notifications for each field that differs from the UI.
            NovaMessageBox.Show(LangStrResource.ModeBase.GetLangStrEx("恢复默认值成功!", "Chip_RestoreDefaultSuccess"), NovaMessageBoxImage.Information);
        }

        #endregion

        #region override ViewModelBase
        /// <summary>
        /// 资源回收
        /// </summary>
        public void ClearReferences()
        {
            // Explicit teardown matching the finalizer. Afterwards setters no longer send register
            // changes and GclkLimited reads as 0.
            RegisterList = null;
            UCPropertyNotify = null;
            ListTransfer = null;
            Common.Params.ConstValue.SwitchLanguage -= UpdateLanguage;
        }
        #endregion
    }
}
