using GalaSoft.MvvmLight.Command;
using LangStrResource;
using ChipCommon.Interfaces;
using Nova.DMLayer.Object.ChipCommonData;
using ChipCommon.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.DMLayer.Object.ScanBoard;
using System.Windows.Controls;
using Nova.DMLayer.Object;
using Common.Params;
using Nova.PDLayer.Plugins.ChipsLoader;
using Singleton;
using Nova.DMLayer.Object.RegValue;
using Controls.MessageBox;
using System.Windows;
using Nova.DMLayer.Object.XxController;
using SI.ControllerMode.Equipment;
using ScanBoardAccessor; 
using FourthGenProtocolLib;
using ThirdGenProtocolLib;
using ProtocalLibComomon;
using SI.ControllerMode;
using System.Xaml;
using Newtonsoft.Json;
using RGBType = ChipCommon.Interfaces.RGBType;

namespace Chip_ICND1069L_Pro.ExtendProperties
{
    /// <summary>
    /// Implements IChipCurrentGain through the gain methods near the end, keeping gains as ushort
    /// properties whose register encoding lives in CurrentGainToRegValue and RegValueToCurrentGain;
    /// the IDisposable part releases nothing.
    /// </summary>
    public class UC_ICND1069L_ExtendViewModel : GalaSoft.MvvmLight.ViewModelBase, IUCPropertyNotify, IDisposable, IChipCurrentGain
    {
        /// <summary>
        /// Register groups from the last full load, held by reference rather than copied and
        /// indexed by zero-based group number. MaxCoupling needs at least six entries,
        /// GetRemoveBadRegsBytes reads up to index 16 and GetMySpecialGroupBytes(18) reads index
        /// 18, so each of these needs that many entries before it runs.
        /// </summary>
        private List<Register> _registerList;

        public const int RGBCODE_LEN = 4;

        /// <summary>
        /// UI-side values of the bit-field properties. Most setters compare against their field
        /// first and return when nothing changed, so notifications go out only on real changes,
        /// which also keeps a register load from re-sending fields that already match.
        /// </summary>
        private byte blankingLevR;
        private byte blankingLevG;
        private byte blankingLevB;
        private byte eliminateCharactersGhostLevelR;
        private byte eliminateCharactersGhostLevelG;
        private byte eliminateCharactersGhostLevelB;
        private byte lowGrayBlance;
        private byte theFirstSweepDarkCompensationEnR;
        private byte theFirstSweepDarkCompensationEnG;
        private byte theFirstSweepDarkCompensationEnB;
        private byte theFirstSweepDarkCompensationR;
        private byte theFirstSweepDarkCompensationG;
        private byte theFirstSweepDarkCompensationB;
        private byte theFirstLineSlantsDarkCompensationTimeR;
        private byte theFirstLineSlantsDarkCompensationTimeG;
        private byte theFirstLineSlantsDarkCompensationTimeB;
        /// <summary>
        /// Each low-ash colour value is a composite of a one-bit high part (group 9, bit 4) and a
        /// three-bit low part (group 19, bits 2..0); the setters below keep the three fields per
        /// channel in step.
        /// </summary>
        private byte _lowAshColorCompensationR;
        private byte lowAshColorCompensationHighR;
        private byte lowAshColorCompensationLowR;
        private byte _lowAshColorCompensationG;
        private byte lowAshColorCompensationHighG;
        private byte lowAshColorCompensationLowG;
        private byte _lowAshColorCompensationB;
        private byte lowAshColorCompensationHighB;
        private byte lowAshColorCompensationLowB;
        private byte _couplingOptimizationR;
        private byte _couplingOptimizationG;
        private byte _couplingOptimizationB;
        private ObservableCollection<ComboBoxDataSet> _ConstantCurrentInflectionPointList;
        /// <summary>
        /// Three-state resistor selection per channel, with part 1 mirroring group 19 bit 7 and
        /// part 2 mirroring group 13 bit 5; the composite is rebuilt whenever a part changes.
        /// </summary>
        private byte _rextResistorSelectionR;
        private byte _rextResistorSelectionR1;
        private byte _rextResistorSelectionR2;
        private byte _rextResistorSelectionG;
        private byte _rextResistorSelectionG1;
        private byte _rextResistorSelectionG2;
        private byte _rextResistorSelectionB;
        private byte _rextResistorSelectionB1;
        private byte _rextResistorSelectionB2;
        private byte _couplingOptimizationFirstR;
        private byte _couplingOptimizationFirstG;
        private byte _couplingOptimizationFirstB;
        private bool _enableCouplingToAdjustR;
        private bool _enableCouplingToAdjustG;
        private bool _enableCouplingToAdjustB;
        private byte _slowlyOpeningR;
        private byte _slowlyOpeningG;
        private byte _slowlyOpeningB;
        private byte _channelOpenSpeedR;
        private byte _channelOpenSpeedG;
        private byte _channelOpenSpeedB;
        private byte _kneeVoltageR;
        private byte _kneeVoltageG;
        private byte _kneeVoltageB;
        /// <summary>
        /// Three-state black energy saving per channel, stored as Low, Mid and High bits at
        /// positions 5, 4 and 2 of group 18; the composite level is derived from those three bits.
        /// </summary>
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
        /// <summary>
        /// Current is 1 only while Current1 (group 4 bit 4) and Current2 (group 4 bit 7) are both
        /// 1; any other pair gives 0.
        /// </summary>
        private byte _current;
        private byte _current1;
        private byte _current2;
        /// <summary>
        /// Gain values in UI units, not register values; CurrentGainToRegValue converts them before
        /// they are written and RegValueToCurrentGain converts back on load.
        /// </summary>
        private ushort _rBadCurrentGain;
        private ushort _gBadCurrentGain;
        private ushort _bBadCurrentGain;
        private ushort _rCurrentGain;
        private ushort _gCurrentGain;
        private ushort _bCurrentGain;
        private bool _rInterModeEnable;
        private ObservableCollection<ComboBoxDataSet> _blackScreenEnergySavingR_ItemSource = new ObservableCollection<ComboBoxDataSet>();
        /// <summary>
        /// These three flags have setters without an equality check, so each assignment re-sends
        /// its register bit even when the value is unchanged.
        /// </summary>
        private bool openCircuitProtectionEnable = false;
        private bool synAdjustEnable2 = false;
        private bool synAdjustEnable = false;
        /// <summary>
        /// Default 2 is the multiplier GainString uses for a channel until SetUCPropertyValue reads
        /// bits 5..0 of group 12 into it.
        /// </summary>
        private byte _rInterMode = 2;
        private byte _gInterMode = 2;
        private byte _bInterMode = 2;

        #region 通用属性

        private CurrentGainStepInfo _gainStepInfo;    //扫描板电流增益步进信息
       
        private CurrentGainStepInfo _gainStepInfo2;    //扫描板电流增益步进信息
        /// <summary>
        /// Setting either table replaces it and raises change notification; InitData only creates
        /// them when they are still null.
        /// </summary>
        public CurrentGainStepInfo GainStepInfo
        {
            get => _gainStepInfo;
            set
            {
                _gainStepInfo = value;
                RaisePropertyChanged(nameof(GainStepInfo));
            }
        }
        public CurrentGainStepInfo GainStepInfo2
        {
            get => _gainStepInfo2;
            set
            {
                _gainStepInfo2 = value;
                RaisePropertyChanged(nameof(GainStepInfo2));
            }
        }

        /// <summary>
        /// The callback through which the setters hand register changes to the owner. JsonIgnore
        /// keeps Newtonsoft.Json from serializing the delegate. Every direct invocation in this
        /// class uses the null-conditional call, so while it is null those changes go nowhere.
        /// </summary>
        [JsonIgnore]
        public Action<List<UCPropertyNotifyModel>> UCPropertyNotify { get; set; }
        /// <summary>
        /// Called once from the constructor: fills the two combo-box item sources and makes sure
        /// both gain step tables exist. The energy-saving values are written to their fields
        /// directly rather than through the setters, so no register notification is sent while the
        /// lists are built.
        /// </summary>
        private void InitData()
        {
            this.ConstantCurrentInflectionPointList = new ObservableCollection<ComboBoxDataSet>
            {
                new ComboBoxDataSet(LangStrResource.ModeBase.GetLangStrEx("模式1", "chip_Module1"), 0),
                new ComboBoxDataSet(LangStrResource.ModeBase.GetLangStrEx("模式2", "chip_Module2"), 1),
                new ComboBoxDataSet(LangStrResource.ModeBase.GetLangStrEx("模式3", "chip_Module3"), 2)
            };

            // The current selections are captured before the item source is replaced so they can
            // be matched against the new items afterwards.
            byte rm = this.BlackEnergySavingR;
            byte gm = this.BlackEnergySavingG;
            byte bm = this.BlackEnergySavingB;
            BlackScreenEnergySavingR_ItemSource.Clear();//3/13/2023---LED低灰节能改为三挡控制
            List<ComboBoxDataSet> list = new List<ComboBoxDataSet>();
            list.Add(new ComboBoxDataSet(LangStrResource.ModeBase.GetLangStrEx("效果优先", "chip_EffectFirst"), 0));
            list.Add(new ComboBoxDataSet(LangStrResource.ModeBase.GetLangStrEx("性能优先", "chip_EffectFirst1"), 1));
            list.Add(new ComboBoxDataSet(LangStrResource.ModeBase.GetLangStrEx("节能优先", "chip_EffectFirst2"), 2));

            BlackScreenEnergySavingR_ItemSource = new ObservableCollection<ComboBoxDataSet>(list);
            RaisePropertyChanged("BlackScreenEnergySavingR_ItemSource");

            // Looks up the item whose Data equals the captured value and falls back to 0 when none
            // matches. For example, a captured 1 finds the second item and stays 1, while a
            // captured 5 becomes 0. At construction the captured values are still the default 0.
            this._blackEnergySavingR = (byte)(int)(this.BlackScreenEnergySavingR_ItemSource.FirstOrDefault(x => Convert.ToInt32(x.Data) == rm)?.Data ?? 0);
            this._blackEnergySavingG = (byte)(int)(this.BlackScreenEnergySavingR_ItemSource.FirstOrDefault(x => Convert.ToInt32(x.Data) == gm)?.Data ?? 0);
            this._blackEnergySavingB = (byte)(int)(this.BlackScreenEnergySavingR_ItemSource.FirstOrDefault(x => Convert.ToInt32(x.Data) == bm)?.Data ?? 0);
            RaisePropertyChanged("BlackEnergySavingR");
            RaisePropertyChanged("BlackEnergySavingG");
            RaisePropertyChanged("BlackEnergySavingB");

            // Both tables get the same 64-step layout from CreateDefineCurrentGainStepInfo; the
            // fields are assigned directly, so no change notification is raised for them here.
            if (this._gainStepInfo == null)
            {
                this._gainStepInfo = CreateDefineCurrentGainStepInfo();
            }
            if (this._gainStepInfo2 == null)
            {
                this._gainStepInfo2 = CreateDefineCurrentGainStepInfo();
            }

        }
        #endregion

        #region 寄存器 亮度控制

        //------------亮度控制----消影结束下降----------237---亮度控制1
        public byte BlankingLevR { get => this.blankingLevR; set
            {
                if (value == this.blankingLevR)
                {
                    return;
                }
                this.blankingLevR = value;
                var notifyInfo = new List<UCPropertyNotifyModel>();
                // The value is stored inverted: the register receives 15 minus the UI value in
                // bits 3..0 of group 16, and SetUCPropertyValue undoes this on load. For example,
                // UI 3 is sent as 12, and reading 12 gives back 3.
                notifyInfo.Add(new UCPropertyNotifyModel { Index = 16, RGBType = RGBType.Red, StartBitIndex = 3, EndBitIndex = 0, Value = 15 - value }); //消影结束下降
                UCPropertyNotify?.Invoke(notifyInfo);
                RaisePropertyChanged(nameof(BlankingLevR));
            }
        }

        public byte BlankingLevG
        {
            get => this.blankingLevG; set
            {
                if (value == this.blankingLevG)
                {
                    return;
                }
                this.blankingLevG = value;
                var notifyInfo = new List<UCPropertyNotifyModel>();
                notifyInfo.Add(new UCPropertyNotifyModel { Index = 16, RGBType = RGBType.Green, StartBitIndex = 3, EndBitIndex = 0, Value = 15 - value}); //消影结束下降
                UCPropertyNotify?.Invoke(notifyInfo);
                RaisePropertyChanged(nameof(BlankingLevG));
            }
        }

        public byte BlankingLevB
        {
            get => this.blankingLevB; set
            {
                if (value == this.blankingLevB)
                {
                    return;
                }
                this.blankingLevB = value;
                var notifyInfo = new List<UCPropertyNotifyModel>();
                notifyInfo.Add(new UCPropertyNotifyModel { Index = 16, RGBType = RGBType.Blue, StartBitIndex = 3, EndBitIndex = 0, Value = 15 - value }); //消影结束下降
                UCPropertyNotify?.Invoke(notifyInfo);
                RaisePropertyChanged(nameof(BlankingLevB));
            }
        }
        //------------亮度控制----消字鬼影--------250----亮度控制8-----上拉暗场拖影电平
        public byte EliminateCharactersGhostLevelR
        {
            get => this.eliminateCharactersGhostLevelR; set
            {
                if (value == this.eliminateCharactersGhostLevelR)
                {
                    return;
                }
                this.eliminateCharactersGhostLevelR = value;
                var notifyInfo = new List<UCPropertyNotifyModel>();
                // Five-bit field, bits 4..0 of group 7, sent unchanged for each channel; the same
                // pattern repeats for green and blue with only the channel differing.
                notifyInfo.Add(new UCPropertyNotifyModel { Index = 7, RGBType = RGBType.Red, StartBitIndex = 4, EndBitIndex = 0, Value = value});//消字鬼影使能
                UCPropertyNotify?.Invoke(notifyInfo);
                RaisePropertyChanged(nameof(EliminateCharactersGhostLevelR));
            }
        }

        public byte EliminateCharactersGhostLevelG
        {
            get => this.eliminateCharactersGhostLevelG; set
            {
                if (value == this.eliminateCharactersGhostLevelG)
                {
                    return;
                }
                this.eliminateCharactersGhostLevelG = value;
                var notifyInfo = new List<UCPropertyNotifyModel>();
                notifyInfo.Add(new UCPropertyNotifyModel { Index = 7, RGBType = RGBType.Green, StartBitIndex = 4, EndBitIndex = 0, Value = value }); //消字鬼影使能
                UCPropertyNotify?.Invoke(notifyInfo);
                RaisePropertyChanged(nameof(EliminateCharactersGhostLevelG));
            }
        }

        public byte EliminateCharactersGhostLevelB
        {
            get => this.eliminateCharactersGhostLevelB; set
            {
                if (value == this.eliminateCharactersGhostLevelB)
                {
                    return;
                }
                this.eliminateCharactersGhostLevelB = value;
                var notifyInfo = new List<UCPropertyNotifyModel>();
                notifyInfo.Add(new UCPropertyNotifyModel { Index = 7, RGBType = RGBType.Blue, StartBitIndex = 4, EndBitIndex = 0, Value = value }); //消字鬼影使能
                UCPropertyNotify?.Invoke(notifyInfo);
                RaisePropertyChanged(nameof(EliminateCharactersGhostLevelB));
            }
        }
        //-----------亮度控制3---------上拉暗场拖影电平-------------244--亮度控制9---快速开通4
        /// <summary>
        /// 最低灰度平衡（0，1）
        /// </summary>
        public byte LowGrayBlance
        {
            get => this.lowGrayBlance; set
            {
                if (value == this.lowGrayBlance)
                {
                    return;
                }
                this.lowGrayBlance = value;
                var notifyInfo = new List<UCPropertyNotifyModel>();
                // A single bit, bit 6 of group 0, sent with RGBType.StarStart rather than a
                // colour, unlike the per-channel fields; on load SetUCPropertyValue takes it from
                // the red byte only.
                notifyInfo.Add(new UCPropertyNotifyModel { Index = 0, RGBType = RGBType.StarStart, StartBitIndex = 6, EndBitIndex = 6, Value = value }); //最低灰度平衡
                UCPropertyNotify?.Invoke(notifyInfo);
                RaisePropertyChanged(nameof(LowGrayBlance));
            }
        }
        #endregion

        #region  寄存器 暗场校正
        //---------暗场校正6---默认第一次上边延暗场补偿---0----暗场校正5
        /// <summary>
        ///默认第一次上边延暗场补偿（红0绿0蓝0）
        /// </summary>
        public byte TheFirstSweepDarkCompensationEnR
        {
            get => this.theFirstSweepDarkCompensationEnR; set
            {
                if (value == this.theFirstSweepDarkCompensationEnR)
                {
                    return;
                }
                this.theFirstSweepDarkCompensationEnR = value;
                var notifyInfo = new List<UCPropertyNotifyModel>();
                // Bit 4 of group 13. That group also carries the compensation value in bits 3..0,
                // resistor part 2 in bit 5 and RInterModeEnable in bit 7, each sent as its own bit
                // range so neighbouring fields are addressed separately.
                notifyInfo.Add(new UCPropertyNotifyModel { Index = 13, RGBType = RGBType.Red, StartBitIndex = 4, EndBitIndex = 4, Value = value});
                UCPropertyNotify?.Invoke(notifyInfo);
                RaisePropertyChanged(nameof(TheFirstSweepDarkCompensationEnR));
            }
        }

        public byte TheFirstSweepDarkCompensationEnG
        {
            get => this.theFirstSweepDarkCompensationEnG; set
            {
                if (value == this.theFirstSweepDarkCompensationEnG)
                {
                    return;
                }
                this.theFirstSweepDarkCompensationEnG = value;
                var notifyInfo = new List<UCPropertyNotifyModel>();
                notifyInfo.Add(new UCPropertyNotifyModel { Index = 13, RGBType = RGBType.Green, StartBitIndex = 4, EndBitIndex = 4, Value = value });
                UCPropertyNotify?.Invoke(notifyInfo);
                RaisePropertyChanged(nameof(TheFirstSweepDarkCompensationEnG));
            }
        }
        public byte TheFirstSweepDarkCompensationEnB
        {
            get => this.theFirstSweepDarkCompensationEnB; set
            {
                if (value == this.theFirstSweepDarkCompensationEnB)
                {
                    return;
                }
                this.theFirstSweepDarkCompensationEnB = value;
                var notifyInfo = new List<UCPropertyNotifyModel>();
                notifyInfo.Add(new UCPropertyNotifyModel { Index = 13, RGBType = RGBType.Blue, StartBitIndex = 4, EndBitIndex = 4, Value = value });
                UCPropertyNotify?.Invoke(notifyInfo);
                RaisePropertyChanged(nameof(TheFirstSweepDarkCompensationEnB));
            }
        }
        //---------暗场校正6---未知参数------默认第一次补偿值---暗场校正1
        public byte TheFirstSweepDarkCompensationR
        {
            get => this.theFirstSweepDarkCompensationR; set
            {
                if (value == this.theFirstSweepDarkCompensationR)
                {
                    return;
                }
                this.theFirstSweepDarkCompensationR = value;
                var notifyInfo = new List<UCPropertyNotifyModel>();
                // Four-bit value in bits 3..0 of group 13 for this channel, directly below the
                // enable bit at position 4.
                notifyInfo.Add(new UCPropertyNotifyModel { Index = 13, RGBType = RGBType.Red, StartBitIndex = 3, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(notifyInfo);
                RaisePropertyChanged(nameof(TheFirstSweepDarkCompensationR));
            }
        }

        public byte TheFirstSweepDarkCompensationG
        {
            get => this.theFirstSweepDarkCompensationG; set
            {
                if (value == this.theFirstSweepDarkCompensationG)
                {
                    return;
                }
                this.theFirstSweepDarkCompensationG = value;
                var notifyInfo = new List<UCPropertyNotifyModel>();
                notifyInfo.Add(new UCPropertyNotifyModel { Index = 13, RGBType = RGBType.Green, StartBitIndex = 3, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(notifyInfo);
                RaisePropertyChanged(nameof(TheFirstSweepDarkCompensationG));
            }
        }

        public byte TheFirstSweepDarkCompensationB
        {
            get => this.theFirstSweepDarkCompensationB; set
            {
                if (value == this.theFirstSweepDarkCompensationB)
                {
                    return;
                }
                this.theFirstSweepDarkCompensationB = value;
                var notifyInfo = new List<UCPropertyNotifyModel>();
                notifyInfo.Add(new UCPropertyNotifyModel { Index = 13, RGBType = RGBType.Blue, StartBitIndex = 3, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(notifyInfo);
                RaisePropertyChanged(nameof(TheFirstSweepDarkCompensationB));
            }
        }
        //-------暗场校正6--默认第一次斜边沿暗场补偿时间---暗场校正0
        /// <summary>
        /// 默认第一次斜边沿暗场补偿时间（红0绿0蓝0）
        /// </summary>
        public byte TheFirstLineSlantsDarkCompensationTimeR
        {
            get => this.theFirstLineSlantsDarkCompensationTimeR; set
            {
                if (value == this.theFirstLineSlantsDarkCompensationTimeR)
                {
                    return;
                }
                this.theFirstLineSlantsDarkCompensationTimeR = value;
                var notifyInfo = new List<UCPropertyNotifyModel>();
                // Five-bit value in bits 4..0 of group 8 for this channel.
                notifyInfo.Add(new UCPropertyNotifyModel { Index = 8, RGBType = RGBType.Red, StartBitIndex = 4, EndBitIndex = 0, Value = value});
                UCPropertyNotify?.Invoke(notifyInfo);
                RaisePropertyChanged(nameof(TheFirstLineSlantsDarkCompensationTimeR));
            }
        }

        public byte TheFirstLineSlantsDarkCompensationTimeG
        {
            get => this.theFirstLineSlantsDarkCompensationTimeG; set
            {
                if (value == this.theFirstLineSlantsDarkCompensationTimeG)
                {
                    return;
                }
                this.theFirstLineSlantsDarkCompensationTimeG = value;
                var notifyInfo = new List<UCPropertyNotifyModel>();
                notifyInfo.Add(new UCPropertyNotifyModel { Index = 8, RGBType = RGBType.Green, StartBitIndex = 4, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(notifyInfo);
                RaisePropertyChanged(nameof(TheFirstLineSlantsDarkCompensationTimeG));
            }
        }
        public byte TheFirstLineSlantsDarkCompensationTimeB
        {
            get => this.theFirstLineSlantsDarkCompensationTimeB; set
            {
                if (value == this.theFirstLineSlantsDarkCompensationTimeB)
                {
                    return;
                }
                this.theFirstLineSlantsDarkCompensationTimeB = value;
                var notifyInfo = new List<UCPropertyNotifyModel>();
                notifyInfo.Add(new UCPropertyNotifyModel { Index = 8, RGBType = RGBType.Blue, StartBitIndex = 4, EndBitIndex = 0, Value = value});
                UCPropertyNotify?.Invoke(notifyInfo);
                RaisePropertyChanged(nameof(TheFirstLineSlantsDarkCompensationTimeB));
            }
        }
        //-----暗场校正6--低灰补偿颜色-----暗场校正3和暗场校正4
        #region 低灰补偿颜色

        /// <summary>
        /// (红0绿0蓝0)
        /// </summary>
        public byte LowAshColorCompensationR
        {
            get => this._lowAshColorCompensationR; set
            {
                if (value == this._lowAshColorCompensationR)
                {
                    return;
                }
                // Splits the composite: the bits above the lowest three go to the high part and
                // the lowest three go to the low part. Each part setter rebuilds the composite
                // from both parts, so going from 0 to 13 the field holds 13, then 8 after the high
                // part becomes 1, and ends at 13 once the low part becomes 5.
                this._lowAshColorCompensationR = value;
                LowAshColorCompensationHighR = (byte)(value >> 3);
                LowAshColorCompensationLowR = (byte)(value & 0x07);
                RaisePropertyChanged(nameof(LowAshColorCompensationR));
            }
        }

        public byte LowAshColorCompensationHighR
        {
            get => this.lowAshColorCompensationHighR; set
            {
                if (value == this.lowAshColorCompensationHighR)
                {
                    return;
                }
                this.lowAshColorCompensationHighR = value;
                var notifyInfo = new List<UCPropertyNotifyModel>();
                // Only bit 4 of group 9 carries the high part, so the composite holds one high bit
                // above the three low bits.
                notifyInfo.Add(new UCPropertyNotifyModel { Index = 9, RGBType = RGBType.Red, StartBitIndex = 4, EndBitIndex = 4, Value = (int)value }); //高位
                UCPropertyNotify?.Invoke(notifyInfo);
                // Rebuilt from both parts because a part can be set on its own, as
                // SetUCPropertyValue does when it reads groups 9 and 19 separately.
                this._lowAshColorCompensationR = (byte)((this.LowAshColorCompensationHighR << 3) | this.LowAshColorCompensationLowR);
                RaisePropertyChanged(nameof(LowAshColorCompensationR));
            }
        }

        public byte LowAshColorCompensationLowR
        {
            get => this.lowAshColorCompensationLowR; set
            {
                if (value == this.lowAshColorCompensationLowR)
                {
                    return;
                }
                this.lowAshColorCompensationLowR = value;
                var notifyInfo = new List<UCPropertyNotifyModel>();
                // The low part lives in group 19, bits 2..0, not in the high part's group, so one
                // composite change produces notifications for two different groups.
                notifyInfo.Add(new UCPropertyNotifyModel { Index = 19, RGBType = RGBType.Red, StartBitIndex = 2, EndBitIndex = 0, Value = (int)value }); //低位
                UCPropertyNotify?.Invoke(notifyInfo);
                this._lowAshColorCompensationR = (byte)((this.LowAshColorCompensationHighR << 3) | this.LowAshColorCompensationLowR);
                RaisePropertyChanged(nameof(LowAshColorCompensationR));
            }
        }

        /// <summary>
        /// (绿0)
        /// </summary>
        public byte LowAshColorCompensationG
        {
            get => this._lowAshColorCompensationG; set
            {
                if (value == this._lowAshColorCompensationG)
                {
                    return;
                }
                this._lowAshColorCompensationG = value;
                LowAshColorCompensationHighG = (byte)(value >> 3);
                LowAshColorCompensationLowG = (byte)(value & 0x07);
                RaisePropertyChanged(nameof(LowAshColorCompensationG));
            }
        }

        public byte LowAshColorCompensationHighG
        {
            get => this.lowAshColorCompensationHighG; set
            {
                if (value == this.lowAshColorCompensationHighG)
                {
                    return;
                }
                this.lowAshColorCompensationHighG = value;
                var notifyInfo = new List<UCPropertyNotifyModel>();
                notifyInfo.Add(new UCPropertyNotifyModel { Index = 9, RGBType = RGBType.Green, StartBitIndex = 4, EndBitIndex = 4, Value = (int)value }); //高位
                UCPropertyNotify?.Invoke(notifyInfo);
                this._lowAshColorCompensationG = (byte)((this.LowAshColorCompensationHighG << 3) | this.LowAshColorCompensationLowG);
                RaisePropertyChanged(nameof(LowAshColorCompensationG));
            }
        }

        public byte LowAshColorCompensationLowG
        {
            get => this.lowAshColorCompensationLowG; set
            {
                if (value == this.lowAshColorCompensationLowG)
                {
                    return;
                }
                this.lowAshColorCompensationLowG = value;
                var notifyInfo = new List<UCPropertyNotifyModel>();
                notifyInfo.Add(new UCPropertyNotifyModel { Index = 19, RGBType = RGBType.Green, StartBitIndex = 2, EndBitIndex = 0, Value = (int)value }); //低位
                UCPropertyNotify?.Invoke(notifyInfo);
                this._lowAshColorCompensationG = (byte)((this.LowAshColorCompensationHighG << 3) | this.LowAshColorCompensationLowG);
                RaisePropertyChanged(nameof(LowAshColorCompensationG));
            }
        }

        public byte LowAshColorCompensationB
        {
            get => this._lowAshColorCompensationB; set
            {
                if (value == this._lowAshColorCompensationB)
                {
                    return;
                }
                this._lowAshColorCompensationB = value;
                LowAshColorCompensationHighB = (byte)(value >> 3);
                LowAshColorCompensationLowB = (byte)(value & 0x07);
                RaisePropertyChanged(nameof(LowAshColorCompensationB));
            }
        }

        public byte LowAshColorCompensationHighB
        {
            get => this.lowAshColorCompensationHighB; set
            {
                if (value == this.lowAshColorCompensationHighB)
                {
                    return;
                }
                this.lowAshColorCompensationHighB = value;
                var notifyInfo = new List<UCPropertyNotifyModel>();
                notifyInfo.Add(new UCPropertyNotifyModel { Index = 9, RGBType = RGBType.Blue, StartBitIndex = 4, EndBitIndex = 4, Value = (int)value }); //高位
                UCPropertyNotify?.Invoke(notifyInfo);
                this._lowAshColorCompensationB = (byte)((this.LowAshColorCompensationHighB << 3) | this.LowAshColorCompensationLowB);
                RaisePropertyChanged(nameof(LowAshColorCompensationB));
            }
        }

        public byte LowAshColorCompensationLowB
        {
            get => this.lowAshColorCompensationLowB; set
            {
                if (value == this.lowAshColorCompensationLowB)
                {
                    return;
                }
                this.lowAshColorCompensationLowB = value;
                var notifyInfo = new List<UCPropertyNotifyModel>();
                notifyInfo.Add(new UCPropertyNotifyModel { Index = 19, RGBType = RGBType.Blue, StartBitIndex = 2, EndBitIndex = 0, Value = (int)value }); //低位
                UCPropertyNotify?.Invoke(notifyInfo);
                this._lowAshColorCompensationB = (byte)((this.LowAshColorCompensationHighB << 3) | this.LowAshColorCompensationLowB);
                RaisePropertyChanged(nameof(LowAshColorCompensationB));
            }
        }

        #endregion
        #endregion

        #region 耦合贴近短路侦测点控制
        //-------------耦合优化---红0绿0蓝0---------204---耦合贴近短路侦测点控制------------
        /// <summary>
        /// 耦合优化（红0绿0蓝0）
        /// </summary>
        public byte CouplingOptimizationR
        {
            get => this._couplingOptimizationR; set
            {
                if (value == this._couplingOptimizationR)
                {
                    return;
                }
                this._couplingOptimizationR = value;
                var notifyInfo = new List<UCPropertyNotifyModel>();
                // Bit 6 of group 17 for this channel; bit 5 of the same group holds
                // EnableCouplingToAdjust.
                notifyInfo.Add(new UCPropertyNotifyModel { Index = 17, RGBType = RGBType.Red, StartBitIndex = 6, EndBitIndex = 6, Value = value}); //耦合优化
                UCPropertyNotify?.Invoke(notifyInfo);
                RaisePropertyChanged(nameof(CouplingOptimizationR));
            }
        }

        public byte CouplingOptimizationG
        {
            get => this._couplingOptimizationG; set
            {
                if (value == this._couplingOptimizationG)
                {
                    return;
                }
                this._couplingOptimizationG = value;
                var notifyInfo = new List<UCPropertyNotifyModel>();
                notifyInfo.Add(new UCPropertyNotifyModel { Index = 17, RGBType = RGBType.Green, StartBitIndex = 6, EndBitIndex = 6, Value = value }); //耦合优化
                UCPropertyNotify?.Invoke(notifyInfo);
                RaisePropertyChanged(nameof(CouplingOptimizationG));
            }
        }
        public byte CouplingOptimizationB
        {
            get => this._couplingOptimizationB; set
            {
                if (value == this._couplingOptimizationB)
                {
                    return;
                }
                this._couplingOptimizationB = value;
                var notifyInfo = new List<UCPropertyNotifyModel>();
                notifyInfo.Add(new UCPropertyNotifyModel { Index = 17, RGBType = RGBType.Blue, StartBitIndex = 6, EndBitIndex = 6, Value = value}); //耦合优化
                UCPropertyNotify?.Invoke(notifyInfo);
                RaisePropertyChanged(nameof(CouplingOptimizationB));
            }
        }

        #endregion

        #region 恒流拐点电压
        //------------恒流拐点电压-----240---恒流2
        public ObservableCollection<ComboBoxDataSet> ConstantCurrentInflectionPointList {
            // Replaced as a whole on language change; the setter raises change notification so
            // bound combo boxes pick up the new texts.
            get => this._ConstantCurrentInflectionPointList; set
            {
                this._ConstantCurrentInflectionPointList = value;
                this.RaisePropertyChanged(nameof(ConstantCurrentInflectionPointList));
            }
        }
        //------------有效电阻选择---239---恒流1 高位
        public byte RextResistorSelectionR
        {
            get => this._rextResistorSelectionR; set
            {
                if (value == _rextResistorSelectionR)
                {
                    return;
                }
                this._rextResistorSelectionR = value;
                // Maps the three-state selection onto two part bits: 0 gives (0,0), 1 gives (1,0)
                // and 2 gives (1,1). Any other value is stored in the field but leaves both parts,
                // and so the registers, unchanged.
                switch (value)
                {
                    case 0x00:
                        this.RextResistorSelectionR1 = 0x0;
                        this.RextResistorSelectionR2 = 0x0;
                        break;
                    case 0x01:
                        this.RextResistorSelectionR1 = 0x1;
                        this.RextResistorSelectionR2 = 0x0;
                        break;
                    case 0x02:
                        this.RextResistorSelectionR1 = 0x1;
                        this.RextResistorSelectionR2 = 0x1;
                        break;
                    default:
                        break;
                }
                RaisePropertyChanged(nameof(RextResistorSelectionR));
            }
        }
        public byte RextResistorSelectionR1
        {
            get => this._rextResistorSelectionR1; set
            {
                if (value == this._rextResistorSelectionR1)
                {
                    return;
                }
                this._rextResistorSelectionR1 = value;
                // Utils.NotifyModels receives this instance and a single model for bit 7 of group
                // 19 on the red channel.
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(19, RGBType.Red, 7, 7, value) });
                // Rebuilds the composite from the two parts: (0,0) gives 0, (1,0) gives 1, and
                // every other pair, including (0,1), gives 2. When the composite setter moves from
                // 0 to 2, this first yields 1, because part 2 is still 0, and reaches 2 once part
                // 2 is set.
                if (this.RextResistorSelectionR1 == 0 && this.RextResistorSelectionR2 == 0)
                {
                    this._rextResistorSelectionR = 0x0;
                }
                else if (this.RextResistorSelectionR1 == 0x1 && this.RextResistorSelectionR2 == 0x0)
                {
                    this._rextResistorSelectionR = 0x1;
                }
                else
                {
                    this._rextResistorSelectionR = 0x2;
                }

                RaisePropertyChanged(nameof(RextResistorSelectionR));
            }
        }
        public byte RextResistorSelectionR2
        {
            get => this._rextResistorSelectionR2; set
            {
                if (value == this._rextResistorSelectionR2)
                {
                    return;
                }
                this._rextResistorSelectionR2 = value;
                // Part 2 sits in bit 5 of group 13 rather than group 19, so one composite change
                // can notify two groups.
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(13, RGBType.Red, 5, 5, value) });
                if (this.RextResistorSelectionR1 == 0 && this.RextResistorSelectionR2 == 0)
                {
                    this._rextResistorSelectionR = 0x0;
                }
                else if (this.RextResistorSelectionR1 == 0x1 && this.RextResistorSelectionR2 == 0x0)
                {
                    this._rextResistorSelectionR = 0x1;
                }
                else
                {
                    this._rextResistorSelectionR = 0x2;
                }
                RaisePropertyChanged(nameof(RextResistorSelectionR));
            }
        }

        public byte RextResistorSelectionG
        {
            get => this._rextResistorSelectionG; set
            {
                if (value == this._rextResistorSelectionG)
                {
                    return;
                }
                this._rextResistorSelectionG = value;
                switch (value)
                {
                    case 0x00:
                        this.RextResistorSelectionG1 = 0x0;
                        this.RextResistorSelectionG2 = 0x0;
                        break;
                    case 0x01:
                        this.RextResistorSelectionG1 = 0x1;
                        this.RextResistorSelectionG2 = 0x0;
                        break;
                    case 0x02:
                        this.RextResistorSelectionG1 = 0x1;
                        this.RextResistorSelectionG2 = 0x1;
                        break;
                    default:
                        break;
                }
                RaisePropertyChanged(nameof(RextResistorSelectionG));
            }
        }

        public byte RextResistorSelectionG1
        {
            get => this._rextResistorSelectionG1; set
            {
                if (value == this._rextResistorSelectionG1)
                {
                    return;
                }
                this._rextResistorSelectionG1 = value;
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(19, RGBType.Green, 7, 7, value) });
                if (this.RextResistorSelectionG1 == 0 && this.RextResistorSelectionG2 == 0)
                {
                    this._rextResistorSelectionG = 0x0;
                }
                else if (this.RextResistorSelectionG1 == 0x1 && this.RextResistorSelectionG2 == 0x0)
                {
                    this._rextResistorSelectionG = 0x1;
                }
                else
                {
                    this._rextResistorSelectionG = 0x2;
                }

                RaisePropertyChanged(nameof(RextResistorSelectionG));
            }
        }

        public byte RextResistorSelectionG2
        {
            get => this._rextResistorSelectionG2; set
            {
                if (value == this._rextResistorSelectionG2)
                {
                    return;
                }
                this._rextResistorSelectionG2 = value;
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(13, RGBType.Green, 5, 5, value) });
                if (this.RextResistorSelectionG1 == 0 && this.RextResistorSelectionG2 == 0)
                {
                    this._rextResistorSelectionG = 0x0;
                }
                else if (this.RextResistorSelectionG1 == 0x1 && this.RextResistorSelectionG2 == 0x0)
                {
                    this._rextResistorSelectionG = 0x1;
                }
                else
                {
                    this._rextResistorSelectionG = 0x2;
                }
                RaisePropertyChanged(nameof(RextResistorSelectionG));
            }
        }

        public byte RextResistorSelectionB
        {
            get => this._rextResistorSelectionB; set
            {
                if (value == this._rextResistorSelectionB)
                {
                    return;
                }
                this._rextResistorSelectionB = value;
                switch (value)
                {
                    case 0x00:
                        this.RextResistorSelectionB1 = 0x0;
                        this.RextResistorSelectionB2 = 0x0;
                        break;
                    case 0x01:
                        this.RextResistorSelectionB1 = 0x1;
                        this.RextResistorSelectionB2 = 0x0;
                        break;
                    case 0x02:
                        this.RextResistorSelectionB1 = 0x1;
                        this.RextResistorSelectionB2 = 0x1;
                        break;
                    default:
                        break;
                }
                RaisePropertyChanged(nameof(RextResistorSelectionB));
            }
        }

        public byte RextResistorSelectionB1
        {
            get => this._rextResistorSelectionB1; set
            {
                if (value == this._rextResistorSelectionB1)
                {
                    return;
                }
                this._rextResistorSelectionB1 = value;
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(19, RGBType.Blue, 7, 7, value) });
                if (this.RextResistorSelectionB1 == 0 && this.RextResistorSelectionB2 == 0)
                {
                    this._rextResistorSelectionB = 0x0;
                }
                else if (this.RextResistorSelectionB1 == 0x1 && this.RextResistorSelectionB2 == 0x0)
                {
                    this._rextResistorSelectionB = 0x1;
                }
                else
                {
                    this._rextResistorSelectionB = 0x2;
                }
                RaisePropertyChanged(nameof(RextResistorSelectionB));
            }
        }
        public byte RextResistorSelectionB2
        {
            get => this._rextResistorSelectionB2; set
            {
                if (value == this._rextResistorSelectionB2)
                {
                    return;
                }
                this._rextResistorSelectionB2 = value;
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(13, RGBType.Blue, 5, 5, value) });
                if (this.RextResistorSelectionB1 == 0 && this.RextResistorSelectionB2 == 0)
                {
                    this._rextResistorSelectionB = 0x0;
                }
                else if (this.RextResistorSelectionB1 == 0x1 && this.RextResistorSelectionB2 == 0x0)
                {
                    this._rextResistorSelectionB = 0x1;
                }
                else
                {
                    this._rextResistorSelectionB = 0x2;
                }
                RaisePropertyChanged(nameof(RextResistorSelectionB));
            }
        }
        #endregion

        #region 寄存器 暗场耦合
        //------暗场耦合(上，下边沿暗场耦合补偿均可以通过这个寄存器工作，通过不同的参数选择)-----13-----------------  
        int _maxCoupling;
        /// <summary>
        /// The getter re-reads bits 7..0 of group 5's red value from _registerList on every read,
        /// so an assigned value lasts only until the next read and the setter mainly raises the
        /// change event. Reading it with a null list or one shorter than six entries throws.
        /// </summary>
        public int MaxCoupling { get
            {
               _maxCoupling = (int)UIntOperation.GetBitsValue(this._registerList[5].R, 7, 0);
               return _maxCoupling; 
            }set
            { this._maxCoupling = value; 
                this.RaisePropertyChanged(nameof(MaxCoupling));
            } }
        public byte CouplingOptimizationFirstR
        {
            get => this._couplingOptimizationFirstR; set
            {
                if (value == this._couplingOptimizationFirstR)
                {
                    return;
                }
                this._couplingOptimizationFirstR = value;
                // Clamps to the group-5 limit before notifying: with MaxCoupling 40, a request of
                // 60 stores and sends 40. The equality check runs before clamping, so requesting
                // 60 again after such a clamp passes the check and sends 40 again.
                if (this._couplingOptimizationFirstR > MaxCoupling)
                {
                    this._couplingOptimizationFirstR =(byte) MaxCoupling;
                }
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(6, RGBType.Red, 7, 0, this._couplingOptimizationFirstR) });
                this.RaisePropertyChanged(nameof(CouplingOptimizationFirstR));
            }
        }

        public byte CouplingOptimizationFirstG
        {
            get => this._couplingOptimizationFirstG; set
            {
                if (value == this._couplingOptimizationFirstG)
                {
                    return;
                }
                this._couplingOptimizationFirstG = value;
                if (this._couplingOptimizationFirstG > MaxCoupling)
                {
                    this._couplingOptimizationFirstG =  (byte)MaxCoupling;
                }
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(6, RGBType.Green, 7, 0, this._couplingOptimizationFirstG) });
                this.RaisePropertyChanged(nameof(CouplingOptimizationFirstG));
            }
        }

        public byte CouplingOptimizationFirstB
        {
            get => this._couplingOptimizationFirstB; set
            {
                if (value == this._couplingOptimizationFirstB)
                {
                    return;
                }
                this._couplingOptimizationFirstB = value;
                if (this._couplingOptimizationFirstB >MaxCoupling)
                {
                    this._couplingOptimizationFirstB = (byte)MaxCoupling;
                }
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(6, RGBType.Blue, 7, 0, this._couplingOptimizationFirstB) });
                this.RaisePropertyChanged(nameof(CouplingOptimizationFirstB));
            }
        }


        private byte _couplingOptimizationSecondR;
        /// <summary>
        /// 新版-耦合时间R
        /// </summary>
        public byte CouplingOptimizationSecondR
        {
            get => this._couplingOptimizationSecondR; set
            {
                if (value == this._couplingOptimizationSecondR)
                {
                    return;
                }
                this._couplingOptimizationSecondR = value;
                // Bits 7..4 of group 16, the high nibble of the byte whose low nibble holds the
                // inverted BlankingLev value.
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(16, RGBType.Red, 7, 4, value) });
                this.RaisePropertyChanged(nameof(CouplingOptimizationSecondR));
            }
        }
        private byte _couplingOptimizationSecondG;
        /// <summary>
        /// 新版-耦合时间G
        /// </summary>
        public byte CouplingOptimizationSecondG
        {
            get => this._couplingOptimizationSecondG; set
            {
                if (value == this._couplingOptimizationSecondG)
                {
                    return;
                }
                this._couplingOptimizationSecondG = value;
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(16, RGBType.Green, 7, 4, value) });
                this.RaisePropertyChanged(nameof(CouplingOptimizationSecondG));
            }
        }
        private byte _couplingOptimizationSecondB;
        /// <summary>
        /// 新版-耦合时间B
        /// </summary>
        public byte CouplingOptimizationSecondB
        {
            get => this._couplingOptimizationSecondB; set
            {
                if (value == this._couplingOptimizationSecondB)
                {
                    return;
                }
                this._couplingOptimizationSecondB = value;
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(16, RGBType.Blue, 7, 4, value) });
                this.RaisePropertyChanged(nameof(CouplingOptimizationSecondB));
            }
        }
        #endregion

        #region 寄存器 恒流 
        //恒流 EnableCouplingToAdjustR-------
        /// <summary>
        /// 暗场耦合调节有效
        /// </summary>
        public bool EnableCouplingToAdjustR
        {
            get => this._enableCouplingToAdjustR; set
            {
                if (this._enableCouplingToAdjustR == value)
                {
                    return;
                }
                this._enableCouplingToAdjustR = value;
                // The bool is sent as 1 or 0 in bit 5 of group 17 for this channel.
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(17, RGBType.Red, 5, 5, value ? (byte)1 : (byte)0) });
                this.RaisePropertyChanged(nameof(EnableCouplingToAdjustR));
            }
        }

        public bool EnableCouplingToAdjustG
        {
            get => this._enableCouplingToAdjustG; set
            {
                if (this._enableCouplingToAdjustG == value)
                {
                    return;
                }
                this._enableCouplingToAdjustG = value;
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(17, RGBType.Green, 5, 5, value ? (byte)1 : (byte)0) });
                this.RaisePropertyChanged(nameof(EnableCouplingToAdjustG));
            }
        }

        public bool EnableCouplingToAdjustB
        {
            get => this._enableCouplingToAdjustB; set
            {
                if (this._enableCouplingToAdjustB == value)
                {
                    return;
                }
                this._enableCouplingToAdjustB = value;
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(17, RGBType.Blue, 5, 5, value ? (byte)1 : (byte)0) });
                this.RaisePropertyChanged(nameof(EnableCouplingToAdjustB));
            }
        }

        //-------恒流 缓慢开通V1---7 6 
        /// <summary>
        /// 缓慢开通提升（0，1）
        /// </summary>
        public byte SlowlyOpeningR
        {
            get => this._slowlyOpeningR; set
            {
                if (value == this._slowlyOpeningR)
                {
                    return;
                }
                this._slowlyOpeningR = value;
                // Two-bit field, bits 7..6 of group 15. It shares that byte with ChannelOpenSpeed
                // in bits 5..4 and KneeVoltage in bit 2.
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(15, RGBType.Red, 7, 6, value) });
                this.RaisePropertyChanged(nameof(SlowlyOpeningR));
            }
        }
        public byte SlowlyOpeningG
        {
            get => this._slowlyOpeningG; set
            {
                if (value == this._slowlyOpeningG)
                {
                    return;
                }
                this._slowlyOpeningG = value;
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(15, RGBType.Green, 7, 6, value) });
                this.RaisePropertyChanged(nameof(SlowlyOpeningG));
            }
        }
        public byte SlowlyOpeningB
        {
            get => this._slowlyOpeningB; set
            {
                if (value == this._slowlyOpeningB)
                {
                    return;
                }
                this._slowlyOpeningB = value;
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(15, RGBType.Blue, 7, 6, value) });
                this.RaisePropertyChanged(nameof(SlowlyOpeningB));
            }
        }



        //缓慢开通增强基恒流 V1-----------251----快速开通7----快速开通增强
        private byte _channelOpenSpeedEnhance;
        /// <summary>
        /// 开通速度提升
        /// </summary>
        public byte ChannelOpenSpeedEnhance
        {
            get => _channelOpenSpeedEnhance; set
            {
                if (value == _channelOpenSpeedEnhance)
                {
                    return;
                }
                _channelOpenSpeedEnhance = value;
                // Bit 4 of group 19 sent with StarStart; on load it is taken from the red byte
                // only.
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(19, RGBType.StarStart, 4, 4, value) });
                RaisePropertyChanged(nameof(ChannelOpenSpeedEnhance));
            }
        }


        //-----快速开通1  快速开通提升 V1--15---高电压通道开通时间减去一个值----
        /// <summary>
        /// 开通速度提升（1Td，2Td，3Td，4Td）
        /// </summary>
        public byte ChannelOpenSpeedR
        {
            get => this._channelOpenSpeedR; set
            {
                if (value == this._channelOpenSpeedR)
                {
                    return;
                }
                this._channelOpenSpeedR = value;
                // UI values count from 1 while the register counts from 0: UI 1 to 4 are sent as 0
                // to 3 in bits 5..4 of group 15, and SetUCPropertyValue adds 1 back when reading.
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(15, RGBType.Red, 5, 4, (byte)(value - 1)) });
                RaisePropertyChanged(nameof(ChannelOpenSpeedR));
            }
        }

        public byte ChannelOpenSpeedG
        {
            get => this._channelOpenSpeedG; set
            {
                if (value == this._channelOpenSpeedG)
                {
                    return;
                }
                this._channelOpenSpeedG = value;
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(15, RGBType.Green, 5, 4, (byte)(value - 1)) });
                RaisePropertyChanged(nameof(ChannelOpenSpeedG));
            }
        }

        public byte ChannelOpenSpeedB
        {
            get => this._channelOpenSpeedB; set
            {
                if (value == this._channelOpenSpeedB)
                {
                    return;
                }
                this._channelOpenSpeedB = value;
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(15, RGBType.Blue, 5, 4, (byte)(value - 1)) });
                RaisePropertyChanged(nameof(ChannelOpenSpeedB));
            }
        }
        //------快速开通7增强基-开通电时间调节 主寄存器选择基 V1----20---高4bit v3,低4bit v2---------
        #region 寄存器 膝盖电压
        /// <summary>
        ///  膝盖电压--（1，2，3，4）
        /// </summary>
        public byte KneeVoltageR
        {
            get => _kneeVoltageR; set
            {
                if (value == _kneeVoltageR)
                {
                    return;
                }
                _kneeVoltageR = value;
                // Same offset of one as ChannelOpenSpeed, but into the single bit 2 of group 15;
                // reading a 1 there gives 2.
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(15, RGBType.Red, 2, 2, (byte)(value - 1)) });
                RaisePropertyChanged(nameof(KneeVoltageR));
            }
        }
        public byte KneeVoltageG
        {
            get => _kneeVoltageG; set
            {
                if (value == _kneeVoltageG)
                {
                    return;
                }
                _kneeVoltageG = value;
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(15, RGBType.Green, 2, 2, (byte)(value - 1)) });
                RaisePropertyChanged(nameof(KneeVoltageG));
            }
        }
        public byte KneeVoltageB
        {
            get => _kneeVoltageB; set
            {
                if (value == _kneeVoltageB)
                {
                    return;
                }
                _kneeVoltageB = value;
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(15, RGBType.Blue, 2, 2, (byte)(value - 1)) });
                RaisePropertyChanged(nameof(KneeVoltageB));
            }
        }
        #endregion
        #endregion

        #region 寄存器 黑屏节能
        //---------黑屏节能1---237--亮度控制1---0虚函数而已===

        public ObservableCollection<ComboBoxDataSet> BlackScreenEnergySavingR_ItemSource
        {
            // InitData and InitConstantCurrentInflectionPointList replace this collection rather
            // than edit it; the setter raises change notification so bound controls switch to the
            // new collection.
            get => _blackScreenEnergySavingR_ItemSource; set
            {
                this._blackScreenEnergySavingR_ItemSource = value;
                RaisePropertyChanged(nameof(this.BlackScreenEnergySavingR_ItemSource));
            }
        }

        /// <summary>
        ///"黑屏节能"--(关，开，进阶)--eg红色3位,当红き=０->000,红き=1->011,红=2->111
        /// </summary>
        
        public byte BlackEnergySavingR
        {
            get => _blackEnergySavingR;
            set
            {
                if (value == this._blackEnergySavingR)
                {
                    return;
                }

                this._blackEnergySavingR = value;
                // Expands the level into the bits Low, Mid and High: 0 gives 0,0,0, 1 gives 1,1,0,
                // and 2 gives 1,1,1; other values are stored but change no bits. Each bit setter
                // reassigns the field, so going from 0 to 2 the field passes through 2 and then 1
                // before settling at 2 when High is set.
                switch (value)
                {
                    case 0x00://000
                        BlackEnergySavingRLow = 0;
                        BlackEnergySavingRMid = 0;
                        BlackEnergySavingRHigh = 0;
                        break;
                    case 0x01:
                        BlackEnergySavingRLow = 1;
                        BlackEnergySavingRMid = 1;
                        BlackEnergySavingRHigh = 0;//011
                        break;
                    case 0x02:
                        BlackEnergySavingRLow = 1;
                        BlackEnergySavingRMid = 1;
                        BlackEnergySavingRHigh = 1;//111
                        break;
                    default:
                        break;
                }
                this.RaisePropertyChanged(nameof(BlackEnergySavingR));
            }
        }
        public byte BlackEnergySavingRLow
        {
            get => this._blackEnergySavingRLow;
            set
            {
                if (this._blackEnergySavingRLow == value)
                {
                    return;
                }
                this._blackEnergySavingRLow = value;

                // The Low bit is bit 5 of group 18 for this channel.
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(18, RGBType.Red, 5, 5, value) });
                // Decodes the three bits back to a level: all clear gives 0, Low and Mid set with
                // High clear gives 1, and every other combination, for example only High set,
                // gives 2.
                if (this.BlackEnergySavingRLow == 0 && this.BlackEnergySavingRMid == 0 && this.BlackEnergySavingRHigh == 0)
                {
                    this._blackEnergySavingR = 0x00;
                }
                else if (this.BlackEnergySavingRLow == 1 && this.BlackEnergySavingRMid == 1 && this.BlackEnergySavingRHigh == 0)
                {
                    this._blackEnergySavingR = 0x01;
                }
                else
                {
                    this._blackEnergySavingR = 0x02;
                }

                RaisePropertyChanged(nameof(BlackEnergySavingR));
            }
        }

        public byte BlackEnergySavingRMid
        {
            get => this._blackEnergySavingRMid;
            set
            {
                if (this._blackEnergySavingRMid == value)
                {
                    return;
                }
                this._blackEnergySavingRMid = value;
                // The Mid bit is bit 4 of group 18 for this channel.
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(18, RGBType.Red, 4, 4, value) });
                if (this.BlackEnergySavingRLow == 0 && this.BlackEnergySavingRMid == 0 && this.BlackEnergySavingRHigh == 0)
                {
                    this._blackEnergySavingR = 0x00;
                }
                else if (this.BlackEnergySavingRLow == 1 && this.BlackEnergySavingRMid == 1 && this.BlackEnergySavingRHigh == 0)
                {
                    this._blackEnergySavingR = 0x01;
                }
                else
                {
                    this._blackEnergySavingR = 0x02;
                }

                RaisePropertyChanged(nameof(BlackEnergySavingR));
            }
        }

        public byte BlackEnergySavingRHigh
        {
            get => this._blackEnergySavingRHigh;
            set
            {
                if (this._blackEnergySavingRHigh == value)
                {
                    return;
                }
                this._blackEnergySavingRHigh = value;
                // The High bit is bit 2 of group 18, which is not next to Mid at bit 4.
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(18, RGBType.Red, 2, 2, value) });
                if (this.BlackEnergySavingRLow == 0 && this.BlackEnergySavingRMid == 0 && this.BlackEnergySavingRHigh == 0)
                {
                    this._blackEnergySavingR = 0x00;
                }
                else if (this.BlackEnergySavingRLow == 1 && this.BlackEnergySavingRMid == 1 && this.BlackEnergySavingRHigh == 0)
                {
                    this._blackEnergySavingR = 0x01;
                }
                else
                {
                    this._blackEnergySavingR = 0x02;
                }

                RaisePropertyChanged(nameof(BlackEnergySavingR));
            }
        }

        public byte BlackEnergySavingG
        {
            get => _blackEnergySavingG; set
            {
                if (value == this._blackEnergySavingG)
                {
                    return;
                }

                this._blackEnergySavingG = value;
                switch (value)
                {
                    case 0x00://000
                        BlackEnergySavingGLow = 0;
                        BlackEnergySavingGMid = 0;
                        BlackEnergySavingGHigh = 0;
                        break;
                    case 0x01:
                        BlackEnergySavingGLow = 1;
                        BlackEnergySavingGMid = 1;
                        BlackEnergySavingGHigh = 0;//011
                        break;
                    case 0x02:
                        BlackEnergySavingGLow = 1;
                        BlackEnergySavingGMid = 1;
                        BlackEnergySavingGHigh = 1;//111
                        break;
                    default:
                        break;
                }
                this.RaisePropertyChanged(nameof(BlackEnergySavingG));
            }
        }

        public byte BlackEnergySavingGLow
        {
            get => this._blackEnergySavingGLow;
            set
            {
                if (this._blackEnergySavingGLow == value)
                {
                    return;
                }
                this._blackEnergySavingGLow = value;

                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(18, RGBType.Green, 5, 5, value) });
                if (this.BlackEnergySavingGLow == 0 && this.BlackEnergySavingGMid == 0 && this.BlackEnergySavingGHigh == 0)
                {
                    this._blackEnergySavingG = 0x00;
                }
                else if (this.BlackEnergySavingGLow == 1 && this.BlackEnergySavingGMid == 1 && this.BlackEnergySavingGHigh == 0)
                {
                    this._blackEnergySavingG = 0x01;
                }
                else
                {
                    this._blackEnergySavingG = 0x02;
                }

                RaisePropertyChanged(nameof(BlackEnergySavingG));
            }
        }

        public byte BlackEnergySavingGMid
        {
            get => this._blackEnergySavingGMid;
            set
            {
                if (this._blackEnergySavingGMid == value)
                {
                    return;
                }
                this._blackEnergySavingGMid = value;
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(18, RGBType.Green, 4, 4, value) });
                if (this.BlackEnergySavingGLow == 0 && this.BlackEnergySavingGMid == 0 && this.BlackEnergySavingGHigh == 0)
                {
                    this._blackEnergySavingG = 0x00;
                }
                else if (this.BlackEnergySavingGLow == 1 && this.BlackEnergySavingGMid == 1 && this.BlackEnergySavingGHigh == 0)
                {
                    this._blackEnergySavingG = 0x01;
                }
                else
                {
                    this._blackEnergySavingG = 0x02;
                }

                RaisePropertyChanged(nameof(BlackEnergySavingG));
            }
        }

        public byte BlackEnergySavingGHigh
        {
            get => this._blackEnergySavingGHigh;
            set
            {
                if (this._blackEnergySavingGHigh == value)
                {
                    return;
                }
                this._blackEnergySavingGHigh = value;
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(18, RGBType.Green, 2, 2, value) });
                if (this.BlackEnergySavingGLow == 0 && this.BlackEnergySavingGMid == 0 && this.BlackEnergySavingGHigh == 0)
                {
                    this._blackEnergySavingG = 0x00;
                }
                else if (this.BlackEnergySavingGLow == 1 && this.BlackEnergySavingGMid == 1 && this.BlackEnergySavingGHigh == 0)
                {
                    this._blackEnergySavingG = 0x01;
                }
                else
                {
                    this._blackEnergySavingG = 0x02;
                }

                RaisePropertyChanged(nameof(BlackEnergySavingG));
            }
        }

        public byte BlackEnergySavingB
        {
            get => this._blackEnergySavingB;
            set
            {
                if (value == this._blackEnergySavingB)
                {
                    return;
                }

                this._blackEnergySavingB = value;
                switch (value)
                {
                    case 0x00://000
                        BlackEnergySavingBLow = 0;
                        BlackEnergySavingBMid = 0;
                        BlackEnergySavingBHigh = 0;
                        break;
                    case 0x01:
                        BlackEnergySavingBLow = 1;
                        BlackEnergySavingBMid = 1;
                        BlackEnergySavingBHigh = 0;//011
                        break;
                    case 0x02:
                        BlackEnergySavingBLow = 1;
                        BlackEnergySavingBMid = 1;
                        BlackEnergySavingBHigh = 1;//111
                        break;
                    default:
                        break;
                }
                this.RaisePropertyChanged(nameof(BlackEnergySavingB));
            }
        }

        public byte BlackEnergySavingBLow
        {
            get => this._blackEnergySavingBLow;
            set
            {
                if (this._blackEnergySavingBLow == value)
                {
                    return;
                }
                this._blackEnergySavingBLow = value;

                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(18, RGBType.Blue, 5, 5, value) });
                if (this.BlackEnergySavingBLow == 0 && this.BlackEnergySavingBMid == 0 && this.BlackEnergySavingBHigh == 0)
                {
                    this._blackEnergySavingB = 0x00;
                }
                else if (this.BlackEnergySavingBLow == 1 && this.BlackEnergySavingBMid == 1 && this.BlackEnergySavingBHigh == 0)
                {
                    this._blackEnergySavingB = 0x01;
                }
                else
                {
                    this._blackEnergySavingB = 0x02;
                }

                RaisePropertyChanged(nameof(BlackEnergySavingB));
            }
        }

        public byte BlackEnergySavingBMid
        {
            get => this._blackEnergySavingBMid;
            set
            {
                if (this._blackEnergySavingBMid == value)
                {
                    return;
                }
                this._blackEnergySavingBMid = value;
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(18, RGBType.Blue, 4, 4, value) });
                if (this.BlackEnergySavingBLow == 0 && this.BlackEnergySavingBMid == 0 && this.BlackEnergySavingBHigh == 0)
                {
                    this._blackEnergySavingB = 0x00;
                }
                else if (this.BlackEnergySavingBLow == 1 && this.BlackEnergySavingBMid == 1 && this.BlackEnergySavingBHigh == 0)
                {
                    this._blackEnergySavingB = 0x01;
                }
                else
                {
                    this._blackEnergySavingB = 0x02;
                }

                RaisePropertyChanged(nameof(BlackEnergySavingB));
            }
        }

        public byte BlackEnergySavingBHigh
        {
            get => this._blackEnergySavingBHigh;
            set
            {
                if (this._blackEnergySavingBHigh == value)
                {
                    return;
                }
                this._blackEnergySavingBHigh = value;
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(18, RGBType.Blue, 2, 2, value) });
                if (this.BlackEnergySavingBLow == 0 && this.BlackEnergySavingBMid == 0 && this.BlackEnergySavingBHigh == 0)
                {
                    this._blackEnergySavingB = 0x00;
                }
                else if (this.BlackEnergySavingBLow == 1 && this.BlackEnergySavingBMid == 1 && this.BlackEnergySavingBHigh == 0)
                {
                    this._blackEnergySavingB = 0x01;
                }
                else
                {
                    this._blackEnergySavingB = 0x02;
                }

                RaisePropertyChanged(nameof(BlackEnergySavingB));
            }
        }
        #endregion

        #region 寄存器-过温降流 
        //------------过温降流------------192------过温降流〈----
        /// <summary>
        /// 达到最大功率的比例（0，1）
        /// </summary>
        public byte Current
        {
            get => this._current; set
            {
                if (value == this._current)
                {
                    return;
                }
                this._current = value;
                // Only 1 sets both group-4 bits; any other value clears them. The part setters
                // then rebuild the composite from the two bits.
                if (value == 1)
                {
                    this.Current1 = 1;
                    this.Current2 = 1;
                }
                else
                {
                    this.Current1 = 0;
                    this.Current2 = 0;
                }
                RaisePropertyChanged(nameof(Current));
            }
        }

        public byte Current1
        {
            get => this._current1; set
            {
                if (value == this._current1)
                {
                    return;
                }
                this._current1 = value;
                // Bit 4 of group 4, sent with StarStart rather than a colour.
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(4, RGBType.StarStart, 4, 4, value) });
                // The composite becomes 1 only when both bits are set. During a load, reading bit
                // 4 as 1 while bit 7 is still 0 gives 0 until Current2 is read.
                if (this.Current1 == 1 && this.Current2 == 1)
                {
                    this._current = 1;
                }
                else
                {
                    this._current = 0;
                }
                RaisePropertyChanged(nameof(Current));
            }
        }

        public byte Current2
        {
            get => this._current2; set
            {
                if (value == this._current2)
                {
                    return;
                }
                this._current2 = value;
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(4, RGBType.StarStart, 7, 7, value) });
                if (this.Current1 == 1 && this.Current2 == 1)
                {
                    this._current = 1;
                }
                else
                {
                    this._current = 0;
                }
                RaisePropertyChanged(nameof(Current));
            }
        }
        #endregion

        #region 寄存器 开短路保护
        //---------------开短路保护-----------192- ----
        /// <summary>
        /// 开短路保护开关
        /// </summary>
        public bool OpenCircuitProtectionEnable
        {
            get => openCircuitProtectionEnable;
            set
            {
                // Before the register notification, the flag is mirrored into the receiver card's
                // Scanboard02Info.IsCommonStarSwipPoint when both the card instance and that info
                // exist; without them only the register path runs.
                if (Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance != null && Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance?.Scanboard02Info != null)
                {
                    Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance.Scanboard02Info.IsCommonStarSwipPoint = value;
                }

                this.openCircuitProtectionEnable = value;
                // There is no equality check, so every assignment re-sends bit 7 of group 12,
                // including the copies pushed to ListTransfer view models during a load.
                var notifyInfo = new UCPropertyNotifyModel { Index = 12, RGBType = RGBType.StarStart, StartBitIndex = 7, EndBitIndex = 7, Value = value ? 1 : 0 }; //开短路保护
                this.UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { notifyInfo });
                this.RaisePropertyChanged(nameof(OpenCircuitProtectionEnable));
            }
        }
        #endregion

        #region 寄存器 有效电阻选择电流增益
        //---------------有效电阻选择电流增益-----100----
        /// <summary>
        /// 损坏点电流增益-(R7~R0)
        /// </summary>
        public ushort RBadCurrentGain
        {
            get => _rBadCurrentGain;
            set
            {
                if (value == this._rBadCurrentGain)
                {
                    return;
                }
                this._rBadCurrentGain = value;
                // The bad-point gains use the VRed byte: red in group 14, green in 15 and blue in
                // 16, each in bits 6..0 after CurrentGainToRegValue.
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(14, RGBType.VRed, 6, 0, CurrentGainToRegValue(value)) });
                this.RaisePropertyChanged(nameof(RBadCurrentGain));
            }
        }

        public ushort GBadCurrentGain
        {
            get => _gBadCurrentGain;
            set
            {
                if (value == this._gBadCurrentGain)
                {
                    return;
                }
                this._gBadCurrentGain = value;
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(15, RGBType.VRed, 6, 0, CurrentGainToRegValue(value)) });

                this.RaisePropertyChanged(nameof(GBadCurrentGain));
            }
        }

        public ushort BBadCurrentGain
        {
            get => _bBadCurrentGain;
            set
            {
                if (value == this._bBadCurrentGain)
                {
                    return;
                }
                this._bBadCurrentGain = value;
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(16, RGBType.VRed, 6, 0, CurrentGainToRegValue(value)) });

                this.RaisePropertyChanged(nameof(BBadCurrentGain));
            }
        }

        public bool SynAdjustEnable2
        {
            get => synAdjustEnable2;
            set
            {
                synAdjustEnable2 = value;
                // Bit 0 of group 0's VRed byte. With no equality check, assigning the same value
                // again re-sends it.
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(0, RGBType.VRed, 0,0, (byte)(value ? 1 : 0)) });

                this.RaisePropertyChanged(nameof(SynAdjustEnable2));
            }
        }

        /// <summary>
        /// 红色恒流参考量
        /// </summary>
        public ushort RCurrentGain
        {
            get => _rCurrentGain;
            set
            {
                if (value == this._rCurrentGain)
                {
                    return;
                }
                this._rCurrentGain = value;
                // Besides notifying bits 6..0 of group 14 for red, the converted value is also
                // written into group 14 of _recieverConstData, the receiver card data captured
                // when this instance was created.
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(14, RGBType.Red, 6, 0, CurrentGainToRegValue(value)) });
                this._recieverConstData.ChipRegisterGroups[14].Red = UIntOperation.SetBitsValue(this._recieverConstData.ChipRegisterGroups[14].Red, 6, 0, CurrentGainToRegValue(value));
                this.RaisePropertyChanged(nameof(RCurrentGain));
                // Refreshes all three display strings, since each depends on its gain, its mode
                // and the enable flag.
                GetResistor( this.RInterMode, this.GInterMode, this.BInterMode, this.RInterModeEnable);
            }
        }

        /// <summary>
        /// 绿色恒流参考量
        /// </summary>
        public ushort GCurrentGain
        {
            get => _gCurrentGain;
            set
            {
                if (value == this._gCurrentGain)
                {
                    return;
                }
                this._gCurrentGain = value;
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(14, RGBType.Green, 6, 0, CurrentGainToRegValue(value)) });
                this._recieverConstData.ChipRegisterGroups[14].Green = UIntOperation.SetBitsValue(this._recieverConstData.ChipRegisterGroups[14].Green, 6, 0, CurrentGainToRegValue(value));
                this.RaisePropertyChanged(nameof(GCurrentGain));
                GetResistor( this.RInterMode, this.GInterMode, this.BInterMode, this.RInterModeEnable);
            }
        }

        /// <summary>
        /// 蓝色恒流参考量
        /// </summary>
        public ushort BCurrentGain
        {
            get => _bCurrentGain;
            set
            {
                if (value == this._bCurrentGain)
                {
                    return;
                }
                this._bCurrentGain = value;
                Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(14, RGBType.Blue, 6, 0, CurrentGainToRegValue(value)) });
                this._recieverConstData.ChipRegisterGroups[14].Blue = UIntOperation.SetBitsValue(this._recieverConstData.ChipRegisterGroups[14].Blue, 6, 0, CurrentGainToRegValue(value));
                this.RaisePropertyChanged(nameof(BCurrentGain));
                GetResistor( this.RInterMode, this.GInterMode, this.BInterMode, this.RInterModeEnable);
            }
        }
        /// <summary>
        /// Kept only for GetGainInfo and SetGainInfo; unlike SynAdjustEnable2, this flag writes no
        /// register bit.
        /// </summary>
        public bool SynAdjustEnable
        {
            get => synAdjustEnable;
            set
            {
                synAdjustEnable = value;
                RaisePropertyChanged(nameof(SynAdjustEnable));
            }
        }

        /// <summary>
        /// 根据参考值计算寄存器值
        /// </summary>
        /// <param name="gain"></param>
        /// <returns></returns>
        private ushort CurrentGainToRegValue(ushort gain)
        {
            // Gains below 32 map to 32..63 and the rest to 96..127: 10 becomes 42 and 40 becomes
            // 104. A gain of 63 gives 127, the top of the seven-bit field; larger gains go past
            // it.
            if (gain < 32)
            {
                return (ushort)(gain + 32);
            }
            else
            {
                return (ushort)(gain + 64);
            }
        }

        /// <summary>
        /// 根据寄存器值计算参考值
        /// </summary>
        /// <param name="regValue"></param>
        /// <returns></returns>
        private ushort RegValueToCurrentGain(ushort regValue)
        {
            // Inverse of CurrentGainToRegValue: 104 gives 40, 42 gives 10, and anything below 32
            // gives 0. Register values 64 to 95, which the forward conversion never produces, come
            // back as 0 to 31, so 70 gives 6, and a 6 is written back as 38.
            if (regValue >= 64)
            {
                return (ushort)(regValue - 64);
            }
            else
            {
                return (ushort)(regValue < 32 ? 0 : regValue - 32);
            }
        }

        #endregion

        #region R,G,B恒流R1,R2
        /// <summary>
        /// Sets the same flag in two places at once, bit 7 of group 13 and bit 1 of group 4, both
        /// with StarStart, in one notification list, and has no equality check. While it is false,
        /// GetResistor shows "--" for every channel.
        /// </summary>
        public bool RInterModeEnable
        {
            get => _rInterModeEnable; set
            {
                _rInterModeEnable = value;
                var notifyInfo = new List<UCPropertyNotifyModel>();
                notifyInfo.Add(new UCPropertyNotifyModel { Index = 13, RGBType = RGBType.StarStart, StartBitIndex = 7, EndBitIndex = 7, Value = (byte)(value ? 1 : 0) }); 
                notifyInfo.Add(new UCPropertyNotifyModel { Index = 4, RGBType = RGBType.StarStart, StartBitIndex = 1, EndBitIndex = 1, Value = (byte)(value ? 1 : 0) }); 
                UCPropertyNotify?.Invoke(notifyInfo);
                RaisePropertyChanged(nameof(this.RInterModeEnable));
                GetResistor( this.RInterMode, this.GInterMode, this.BInterMode, this.RInterModeEnable);
            }
        }

        public byte RInterMode
        {
            get => _rInterMode; set
            {
                // Bits 5..0 of group 12 for red; the value is also the multiplier GainString
                // applies to red. There is no equality check, so the display is recomputed on
                // every assignment.
                _rInterMode = value;
                var notifyInfo = new List<UCPropertyNotifyModel>();
                notifyInfo.Add(new UCPropertyNotifyModel { Index = 12, RGBType = RGBType.Red, StartBitIndex = 5, EndBitIndex = 0, Value = value }); 
                UCPropertyNotify?.Invoke(notifyInfo);
                RaisePropertyChanged(nameof(this.RInterMode));
                GetResistor( this.RInterMode, this.GInterMode, this.BInterMode, this.RInterModeEnable);
            }
        }

        public byte GInterMode
        {
            get => _gInterMode; set
            {
                _gInterMode = value;
                var notifyInfo = new List<UCPropertyNotifyModel>();
                notifyInfo.Add(new UCPropertyNotifyModel { Index = 12, RGBType = RGBType.Green, StartBitIndex = 5, EndBitIndex = 0, Value = value }); 
                UCPropertyNotify?.Invoke(notifyInfo);
                RaisePropertyChanged(nameof(this.GInterMode));
                GetResistor( this.RInterMode, this.GInterMode, this.BInterMode, this.RInterModeEnable);
            }
        }

        public byte BInterMode
        {
            get => _bInterMode; set
            {
                _bInterMode = value;
                var notifyInfo = new List<UCPropertyNotifyModel>();
                notifyInfo.Add(new UCPropertyNotifyModel { Index = 12, RGBType = RGBType.Blue, StartBitIndex = 5, EndBitIndex = 0, Value = value }); 
                UCPropertyNotify?.Invoke(notifyInfo);
                RaisePropertyChanged(nameof(this.BInterMode));
                GetResistor( this.RInterMode, this.GInterMode, this.BInterMode, this.RInterModeEnable);
            }
        }
        /// <summary>
        /// Takes the modes and the enable flag as arguments but always reads the gains from the
        /// properties; every call in this class passes this instance's own mode and enable
        /// properties.
        /// </summary>
        public void GetResistor(byte rInterMode, byte gInterMode, byte bInterMode, bool interModeEnable)
        {
            // Each gain is converted to its register value first, because GainString splits that
            // value into bit 6 and bits 5..0.
            GCurrentValue = interModeEnable ? GainString(CurrentGainToRegValue(GCurrentGain), gInterMode) : "--";
            BCurrentValue = interModeEnable ? GainString(CurrentGainToRegValue(BCurrentGain), bInterMode) : "--";
            RCurrentValue = interModeEnable ? GainString(CurrentGainToRegValue(RCurrentGain), rInterMode) : "--";
        }
        //通过寄存器的恒流值计算公式
        static string GainString(ushort flag, byte InterMode)
        {
            // For register values up to 127, bb is bit 6 (0 or 1) and dd is bits 5..0. With mode
            // 2, a value of 42 gives bb 0 and dd 42, so 0.125 x 265 x 2 / 1000 = 0.06625, shown as
            // 0.07; a value of 104 gives bb 1 and dd 40, so 0.1 x 260 x 2 / 1000 = 0.052, shown as
            // 0.05.
            byte bb = (byte)(flag >> 6);
            byte dd = (byte)(flag - (bb << 6));
            decimal d = (0.125M - 0.025M * bb) * (160M + 2.5M * dd) * InterMode * 1.0M / 1000.0M;

            // Rounded to two decimals with midpoints away from zero, then turned into text by
            // Convert.ToString, which uses the current culture's decimal separator.
            string c = Convert.ToString(Math.Round(d, 2, MidpointRounding.AwayFromZero));
            return c;
        }
        //----------------------------------------------------------------------------------------------------------
        private string _rCurrentValue = "---";
        /// <summary>
        /// These display-only strings start as "---" and become "--" or a computed number on the
        /// first GetResistor call; nothing in this class parses them back.
        /// </summary>
        public string RCurrentValue
        {
            get => this._rCurrentValue;
            set
            {
                this._rCurrentValue = value;
                this.RaisePropertyChanged(nameof(this.RCurrentValue));
            }
        }
        private string _gCurrentValue = "---";
        public string GCurrentValue
        {
            get => this._gCurrentValue;
            set
            {
                this._gCurrentValue = value;
                this.RaisePropertyChanged(nameof(this.GCurrentValue));
            }
        }
        private string _bCurrentValue = "---";
        public string BCurrentValue
        {
            get => this._bCurrentValue;
            set
            {
                this._bCurrentValue = value;
                this.RaisePropertyChanged(nameof(this.BCurrentValue));
            }
        }

        /// <summary>
        /// Builds a 64-entry table keyed by step index 0 to 63, with RegistorValue equal to the
        /// index. Steps below 32 give (i+32)/64, so 0 gives 0.5 and 31 gives 0.984375; steps from
        /// 32 up give i/32, so 32 gives 1.0 and 63 gives 1.96875.
        /// </summary>
        public CurrentGainStepInfo CreateDefineCurrentGainStepInfo()
        {
            CurrentGainStepInfo currentGainStepInfo = new CurrentGainStepInfo();
            currentGainStepInfo.TotalStep = 64;
            for (int i = 0; i < currentGainStepInfo.TotalStep; i++)
            {
                RegistorGainMapping registorGainMapping = new RegistorGainMapping();
                float currentGain;

                if (i < 32)
                {
                     currentGain = (float)((i + 32) * 0.015625);
                }
                else
                { currentGain = (float)(i * 0.03125); }


                registorGainMapping.RegistorValue = (byte)i;
                registorGainMapping.CurrentGain = currentGain;
                // GainStepMapping is used without being created here, so a new CurrentGainStepInfo
                // must already provide it; each index is added once, so the keys do not repeat.
                currentGainStepInfo.GainStepMapping.Add(i, registorGainMapping);
            }
            return currentGainStepInfo;
        }

        #endregion

        #region IChipCurrentGain
        /// <summary>
        /// A null argument leaves everything as it was. Otherwise the object is kept for
        /// GetGainInfo and its values go through the setters, so each changed gain notifies group
        /// 14, updates the receiver data and refreshes the display strings.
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

        private GainInfo _gainInfo;
        /// <summary>
        /// Returns the same GainInfo instance on every call, refreshed from the current properties,
        /// so a caller holding an earlier result sees it change on the next call; one is created
        /// when SetGainInfo has not supplied it.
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

        private GainInfo _gainInfo2;
        /// <summary>
        /// Counterpart of SetGainInfo for the bad-point gains and SynAdjustEnable2, whose setter
        /// re-sends bit 0 of group 0 even when the flag is unchanged.
        /// </summary>
        public void SetGainInfo2(GainInfo gainInfo)
        {
            if (gainInfo == null)
            {
                return;
            }
            _gainInfo2 = gainInfo;
            SynAdjustEnable2 = _gainInfo2.IsSynAdjust;
            RBadCurrentGain = (ushort)_gainInfo2.RGain;
            GBadCurrentGain = (ushort)_gainInfo2.GGain;
            BBadCurrentGain = (ushort)_gainInfo2.BGain;
        }
        /// <summary>
        /// Mirrors GetGainInfo for the second set and hands out the same stored _gainInfo2 instance
        /// on every call.
        /// </summary>
        public GainInfo GetGainInfo2()
        {
            if (this._gainInfo2 == null)
            {
                this._gainInfo2 = new GainInfo();
            }
            this._gainInfo2.IsSynAdjust = this.SynAdjustEnable2;
            this._gainInfo2.RGain = this.RBadCurrentGain;
            this._gainInfo2.GGain = this.GBadCurrentGain;
            this._gainInfo2.BGain = this.BBadCurrentGain;
            return this._gainInfo2;
        }

        /// <summary>
        /// Only the first step table is returned here; GainStepInfo2 is reachable only through its
        /// property.
        /// </summary>
        public CurrentGainStepInfo GetGainStepInfo()
        {
            return GainStepInfo;
        }

        /// <summary>
        /// Fixed at 64 for every channel, independent of the loaded registers.
        /// </summary>
        public DefaultGain GetDefaultGain()
        {
            return new DefaultGain() { RLevel = 64, GLevel = 64, BLevel = 64 };
        }
        #endregion

        #region 参数传递

        /// <summary>
        /// Entries whose UC_Resister controls carry other view models of this class.
        /// SetUCPropertyValue casts each DataContext to this type and copies shared settings into
        /// them, so a DataContext of any other type makes that cast throw InvalidCastException.
        /// </summary>
        public List<RegisterModel> ListTransfer { get; set; }
        #endregion


        #region 耦合预设参数

        private RelayCommand _btnCouplingPresetParameterOne;
        public RelayCommand BtnCouplingPresetParameterOne
        {
            get
            {
                if (_btnCouplingPresetParameterOne == null)
                {
                    // Created on first access and cached. The action sends full-byte values (bits
                    // 7..0) to groups 6 to 20 except 14, per channel for groups 6, 16 and 17 and
                    // with StarStart for the others. It does not go through this class's property
                    // setters, so the command itself leaves the view model's fields unchanged.
                    _btnCouplingPresetParameterOne = new RelayCommand(
                        () =>
                        {
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(6, RGBType.Red, 7, 0, (byte)0x3c) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(6, RGBType.Green, 7, 0, (byte)0x1e) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(6, RGBType.Blue, 7, 0, (byte)0x1e) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(7, RGBType.StarStart, 7, 0, (byte)0x0) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(8, RGBType.StarStart, 7, 0, (byte)0x88) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(9, RGBType.StarStart, 7, 0, (byte)0x1) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(10, RGBType.StarStart, 7, 0, (byte)0xff) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(11, RGBType.StarStart, 7, 0, (byte)0x27) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(12, RGBType.StarStart, 7, 0, (byte)0x00) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(13, RGBType.StarStart, 7, 0, (byte)0x03) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(15, RGBType.StarStart, 7, 0, (byte)0xC8) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(16, RGBType.Red, 7, 0, (byte)0x41) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(16, RGBType.Green, 7, 0, (byte)0xA5) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(16, RGBType.Blue, 7, 0, (byte)0xB5) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(17, RGBType.Red, 7, 0, (byte)0x40) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(17, RGBType.Green, 7, 0, (byte)0x60) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(17, RGBType.Blue, 7, 0, (byte)0x60) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(18, RGBType.StarStart, 7, 0, (byte)0x0) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(19, RGBType.StarStart, 7, 0, (byte)0x40) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(20, RGBType.StarStart, 7, 0, (byte)0xA0) });
                        },
                        false);
                }
                return _btnCouplingPresetParameterOne;
            }
        }

        private RelayCommand _btnCouplingPresetParameterTwo;
        public RelayCommand BtnCouplingPresetParameterTwo
        {
            get
            {
                if (_btnCouplingPresetParameterTwo == null)
                {
                    _btnCouplingPresetParameterTwo = new RelayCommand(
                        () =>
                        {
                            // Differs from the first preset in its group 6 values and in sending
                            // group 13 per channel; every other group receives the same bytes as
                            // in the first preset.
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(6, RGBType.Red, 7, 0, (byte)0x20) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(6, RGBType.Green, 7, 0, (byte)0x08) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(6, RGBType.Blue, 7, 0, (byte)0x10) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(7, RGBType.StarStart, 7, 0, (byte)0x0) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(8, RGBType.StarStart, 7, 0, (byte)0x88) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(9, RGBType.StarStart, 7, 0, (byte)0x1) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(10, RGBType.StarStart, 7, 0, (byte)0xff) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(11, RGBType.StarStart, 7, 0, (byte)0x27) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(12, RGBType.StarStart, 7, 0, (byte)0x00) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(13, RGBType.Red, 7, 0, (byte)0x03) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(13, RGBType.Green, 7, 0, (byte)0x03) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(13, RGBType.Blue, 7, 0, (byte)0x09) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(15, RGBType.StarStart, 7, 0, (byte)0xC8) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(16, RGBType.Red, 7, 0, (byte)0x41) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(16, RGBType.Green, 7, 0, (byte)0xA5) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(16, RGBType.Blue, 7, 0, (byte)0xB5) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(17, RGBType.Red, 7, 0, (byte)0x40) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(17, RGBType.Green, 7, 0, (byte)0x60) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(17, RGBType.Blue, 7, 0, (byte)0x60) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(18, RGBType.StarStart, 7, 0, (byte)0x0) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(19, RGBType.StarStart, 7, 0, (byte)0x40) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(20, RGBType.StarStart, 7, 0, (byte)0xA0) });
                        },
                        false);
                }
                return _btnCouplingPresetParameterTwo;
            }
        }

        /// <summary>
        /// Same layout as the second preset, with its own group 6 and group 13 channel values.
        /// </summary>
        private RelayCommand _btnCouplingPresetParameterThree;
        public RelayCommand BtnCouplingPresetParameterThree
        {
            get
            {
                if (_btnCouplingPresetParameterThree == null)
                {
                    _btnCouplingPresetParameterThree = new RelayCommand(
                        () =>
                        {
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(6, RGBType.Red, 7, 0, (byte)0x1e) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(6, RGBType.Green, 7, 0, (byte)0x10) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(6, RGBType.Blue, 7, 0, (byte)0x08) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(7, RGBType.StarStart, 7, 0, (byte)0x0) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(8, RGBType.StarStart, 7, 0, (byte)0x88) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(9, RGBType.StarStart, 7, 0, (byte)0x1) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(10, RGBType.StarStart, 7, 0, (byte)0xff) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(11, RGBType.StarStart, 7, 0, (byte)0x27) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(12, RGBType.StarStart, 7, 0, (byte)0x00) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(13, RGBType.Red, 7, 0, (byte)0x03) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(13, RGBType.Green, 7, 0, (byte)0x09) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(13, RGBType.Blue, 7, 0, (byte)0x0B) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(15, RGBType.StarStart, 7, 0, (byte)0xC8) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(16, RGBType.Red, 7, 0, (byte)0x41) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(16, RGBType.Green, 7, 0, (byte)0xA5) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(16, RGBType.Blue, 7, 0, (byte)0xB5) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(17, RGBType.Red, 7, 0, (byte)0x40) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(17, RGBType.Green, 7, 0, (byte)0x60) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(17, RGBType.Blue, 7, 0, (byte)0x60) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(18, RGBType.StarStart, 7, 0, (byte)0x0) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(19, RGBType.StarStart, 7, 0, (byte)0x40) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(20, RGBType.StarStart, 7, 0, (byte)0xA0) });
                        },
                        false);
                }
                return _btnCouplingPresetParameterThree;
            }
        }

        /// <summary>
        /// Same layout as the second preset, again with its own group 6 and group 13 channel
        /// values.
        /// </summary>
        private RelayCommand _btnCouplingPresetParameterFour;
        public RelayCommand BtnCouplingPresetParameterFour
        {
            get
            {
                if (_btnCouplingPresetParameterFour == null)
                {
                    _btnCouplingPresetParameterFour = new RelayCommand(
                        () =>
                        {
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(6, RGBType.Red, 7, 0, (byte)0x08) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(6, RGBType.Green, 7, 0, (byte)0x0f) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(6, RGBType.Blue, 7, 0, (byte)0x0f) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(7, RGBType.StarStart, 7, 0, (byte)0x0) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(8, RGBType.StarStart, 7, 0, (byte)0x88) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(9, RGBType.StarStart, 7, 0, (byte)0x1) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(10, RGBType.StarStart, 7, 0, (byte)0xff) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(11, RGBType.StarStart, 7, 0, (byte)0x27) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(12, RGBType.StarStart, 7, 0, (byte)0x00) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(13, RGBType.Red, 7, 0, (byte)0x03) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(13, RGBType.Green, 7, 0, (byte)0x05) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(13, RGBType.Blue, 7, 0, (byte)0x09) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(15, RGBType.StarStart, 7, 0, (byte)0xC8) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(16, RGBType.Red, 7, 0, (byte)0x41) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(16, RGBType.Green, 7, 0, (byte)0xA5) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(16, RGBType.Blue, 7, 0, (byte)0xB5) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(17, RGBType.Red, 7, 0, (byte)0x40) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(17, RGBType.Green, 7, 0, (byte)0x60) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(17, RGBType.Blue, 7, 0, (byte)0x60) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(18, RGBType.StarStart, 7, 0, (byte)0x0) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(19, RGBType.StarStart, 7, 0, (byte)0x40) });
                            Utils.NotifyModels(this, new UCPropertyNotifyModel[] { Utils.NotifyModel(20, RGBType.StarStart, 7, 0, (byte)0xA0) });

                        },
                        false);
                }
                return _btnCouplingPresetParameterFour;
            }
        }
        #endregion

        #region 设置/读取 config按钮

        /// <summary>
        /// Runs OnSetConfig, which chooses the send path from the connection mode and sends the
        /// bad-point removal sequence.
        /// </summary>
        private RelayCommand _btnSettingConfig;
        public RelayCommand BtnSettingConfig
        {
            get
            {
                if (_btnSettingConfig == null)
                {
                    _btnSettingConfig = new RelayCommand(
                        () =>
                        {
                            OnSetConfig();
                        },
                        false);
                }

                return _btnSettingConfig;
            }
        }

        /// <summary>
        /// Runs CheckBox_Click, which sends the per-chip register packages and then the on/off byte
        /// chosen by OpenCircuitProtectionEnable.
        /// </summary>
        private RelayCommand _checkSettingConfig;
        public RelayCommand CheckSettingConfig
        {
            get
            {
                if(_checkSettingConfig == null)
                {
                    _checkSettingConfig = new RelayCommand(
                        () =>
                        {
                            CheckBox_Click();
                        },
                        false);
                }
                return _checkSettingConfig;
            }
        }
        /// <summary>
        /// Passes the current _registerList, which is null until SetAllRegisterToNormalMode has
        /// run; in that case OnSetConfigDefault returns without asking the user.
        /// </summary>
        private RelayCommand _btnSettingDefault;
        public RelayCommand BtnSettingDefault
        {
            get
            {
                if (_btnSettingDefault == null)
                {
                    _btnSettingDefault = new RelayCommand(
                        () =>
                        {
                            OnSetConfigDefault(_registerList);
                        },
                        false);
                }
                return _btnSettingDefault;
            }
        }
        /// <summary>
        ///芯片配置--默认值按钮
        /// </summary>
        private void OnSetConfigDefault(List<Register> registers)
        {
            // Null or empty input returns before any device data is read or the user is asked.
            if (registers == null || registers.Count == 0)
            {
                return;
            }

            // The driver chip type of the first module decides which default card data is loaded,
            // so the cabinet must have at least one module; if no matching card is found, the
            // method also returns silently.
            var moduleChipType = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
            ReceiverCard fourthGenerationReceiverCard = FourthChipLoader.GetFourthGenerationReceiverCard(
                       ModuleChipTypeHelpher.Parse(moduleChipType));
            if (fourthGenerationReceiverCard == null)
            {
                return;
            }

            // The user is asked for confirmation only after the defaults are known to exist;
            // declining leaves the registers unchanged.
            if (!NovaMessageBox.Show((string)LangStrResource.ModeBase.GetLangStrEx("是否恢复默认值？", "chip_IsResetDefaultValue"), MessageBoxButton.YesNo))
            {
                return;
            }

            var moduleRegs = fourthGenerationReceiverCard.ConstData.ChipRegisterGroups;
            // Copies only as many groups as both sides have, channel by channel, with VRed going
            // to V; for example, 21 default groups and 20 registers copy 20.
            int count = Math.Min(moduleRegs.Count(), registers.Count);
            for (int i = 0; i < count; i++)
            {
                registers[i].R = moduleRegs[i].Red;
                registers[i].G = moduleRegs[i].Green;
                registers[i].B = moduleRegs[i].Blue;
                registers[i].V = moduleRegs[i].VRed;
            }

            // Then overlays settings read from the current receiver card, so those keep their
            // present values instead of taking the defaults.
            SynScanToRegilist(registers);

            // Finally reloads every group into the properties; each changed field sends its
            // notification, which is how the defaults reach the owner. The command passes
            // _registerList itself, so MaxCoupling sees the new group 5 value.
            foreach (var item in registers)
            {
                SetUCPropertyValue(item);
            }
        }

        /// <summary>
        /// 将扫描板当前值同步到寄存器
        /// </summary>
        /// <param name="registers"></param>
        private static void SynScanToRegilist(List<Register> registers)
        {
            // Returns when there are fewer than ten groups or when receiver card or cabinet data
            // is missing. Only the red byte of the card's groups is read, and each value is copied
            // to all three channels of the list.
            if (registers == null || registers.Count < 10 ||
                      CommonConstValue.Instance.ReceiverCardInstance == null || CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo == null)
                return;

            ReceiverCard receiverCard = CommonConstValue.Instance.ReceiverCardInstance;
            //1.同步扫描方式
            int value1 = (int)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            // Scan type is stored minus one in bits 5..0 of group 0, so ScanType 32 writes 31;
            // masking with 0x3F keeps the value to six bits.
            registers[0].R = UIntOperation.SetBitsValue(registers[0].R, 5, 0, (ushort)((value1 - 1) & 0x3F));
            registers[0].G = UIntOperation.SetBitsValue(registers[0].G, 5, 0, (ushort)((value1 - 1) & 0x3F));
            registers[0].B = UIntOperation.SetBitsValue(registers[0].B, 5, 0, (ushort)((value1 - 1) & 0x3F));

            //2.同步sram宽度
            bool isSizeExceeded = (UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red, 7, 7) == 1);
            // When the count exceeds 0x80 or bit 7 of the card's group 0 is set, half the count is
            // used, an odd count being reduced by one first, capped at 127: 300 gives 127 and 201
            // gives 100. Otherwise the count is used as it is, capped at 127, so 128 gives 127.
            if (receiverCard.ConstData.CapabilityParam.RefNumPerVs > 0x80 || isSizeExceeded)
            {
                if (receiverCard.ConstData.CapabilityParam.RefNumPerVs % 2 == 0)
                {
                    UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[1].Red, 6, 0, receiverCard.ConstData.CapabilityParam.RefNumPerVs / 2 > 127 ? 0x7f : receiverCard.ConstData.CapabilityParam.RefNumPerVs / 2);
                    UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[1].Green, 6, 0, receiverCard.ConstData.CapabilityParam.RefNumPerVs / 2 > 127 ? 0x7f : receiverCard.ConstData.CapabilityParam.RefNumPerVs / 2);
                    UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[1].Blue, 6, 0, receiverCard.ConstData.CapabilityParam.RefNumPerVs / 2 > 127 ? 0x7f : receiverCard.ConstData.CapabilityParam.RefNumPerVs / 2);

                    // Bits 6..0 of group 1 receive the computed count on each channel; the higher
                    // bit 7 of that byte is left as it was.
                    registers[1].R = UIntOperation.SetBitsValue(registers[1].R, 6, 0, (ushort)receiverCard.ConstData.CapabilityParam.RefNumPerVs / 2 > 127 ? 0x7f : receiverCard.ConstData.CapabilityParam.RefNumPerVs / 2);
                    registers[1].G = UIntOperation.SetBitsValue(registers[1].G, 6, 0, (ushort)receiverCard.ConstData.CapabilityParam.RefNumPerVs / 2 > 127 ? 0x7f : receiverCard.ConstData.CapabilityParam.RefNumPerVs / 2);
                    registers[1].B = UIntOperation.SetBitsValue(registers[1].B, 6, 0, (ushort)receiverCard.ConstData.CapabilityParam.RefNumPerVs / 2 > 127 ? 0x7f : receiverCard.ConstData.CapabilityParam.RefNumPerVs / 2);
                }
                else
                {
                    UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[1].Red, 6, 0, (receiverCard.ConstData.CapabilityParam.RefNumPerVs - 1) / 2 > 127 ? 0x7f : (receiverCard.ConstData.CapabilityParam.RefNumPerVs - 1) / 2);
                    UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[1].Green, 6, 0, (receiverCard.ConstData.CapabilityParam.RefNumPerVs - 1) / 2 > 127 ? 0x7f : (receiverCard.ConstData.CapabilityParam.RefNumPerVs - 1) / 2);
                    UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[1].Blue, 6, 0, (receiverCard.ConstData.CapabilityParam.RefNumPerVs - 1) / 2 > 127 ? 0x7f : (receiverCard.ConstData.CapabilityParam.RefNumPerVs - 1) / 2);

                    registers[1].R = UIntOperation.SetBitsValue(registers[1].R, 6, 0, (ushort)(receiverCard.ConstData.CapabilityParam.RefNumPerVs - 1) / 2 > 127 ? 0x7f : (receiverCard.ConstData.CapabilityParam.RefNumPerVs - 1) / 2);
                    registers[1].G = UIntOperation.SetBitsValue(registers[1].G, 6, 0, (ushort)(receiverCard.ConstData.CapabilityParam.RefNumPerVs - 1) / 2 > 127 ? 0x7f : (receiverCard.ConstData.CapabilityParam.RefNumPerVs - 1) / 2);
                    registers[1].B = UIntOperation.SetBitsValue(registers[1].B, 6, 0, (ushort)(receiverCard.ConstData.CapabilityParam.RefNumPerVs - 1) / 2 > 127 ? 0x7f : (receiverCard.ConstData.CapabilityParam.RefNumPerVs - 1) / 2);
                }
            }
            else
            {
                UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[1].Red, 6, 0, receiverCard.ConstData.CapabilityParam.RefNumPerVs > 127 ? 0x7f : receiverCard.ConstData.CapabilityParam.RefNumPerVs);
                UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[1].Green, 6, 0, receiverCard.ConstData.CapabilityParam.RefNumPerVs > 127 ? 0x7f : receiverCard.ConstData.CapabilityParam.RefNumPerVs);
                UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[1].Blue, 6, 0, receiverCard.ConstData.CapabilityParam.RefNumPerVs > 127 ? 0x7f : receiverCard.ConstData.CapabilityParam.RefNumPerVs);

                registers[1].R = UIntOperation.SetBitsValue(registers[1].R, 6, 0, (ushort)receiverCard.ConstData.CapabilityParam.RefNumPerVs > 127 ? 0x7f : receiverCard.ConstData.CapabilityParam.RefNumPerVs);
                registers[1].G = UIntOperation.SetBitsValue(registers[1].G, 6, 0, (ushort)receiverCard.ConstData.CapabilityParam.RefNumPerVs > 127 ? 0x7f : receiverCard.ConstData.CapabilityParam.RefNumPerVs);
                registers[1].B = UIntOperation.SetBitsValue(registers[1].B, 6, 0, (ushort)receiverCard.ConstData.CapabilityParam.RefNumPerVs > 127 ? 0x7f : receiverCard.ConstData.CapabilityParam.RefNumPerVs);
            }
            //3.黑场分频
            uint bFrequency = UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].Red, 7, 3);
            // A zero in either frequency field is replaced by 1 before copying, so a stored 0 in
            // bits 7..3 of group 2 is written as 1.
            bFrequency = bFrequency == 0 ? 1 : bFrequency;
            uint curFrequency = UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].Red, 2, 1);
            curFrequency = curFrequency == 0 ? 1 : curFrequency;
            // Bits 7..3 and bits 2..1 of group 2 are written in two separate steps on each
            // channel, so bit 0 between and below them keeps its value.
            registers[2].R = UIntOperation.SetBitsValue(registers[2].R, 7, 3, (ushort)bFrequency);
            registers[2].G = UIntOperation.SetBitsValue(registers[2].G, 7, 3, (ushort)bFrequency);
            registers[2].B = UIntOperation.SetBitsValue(registers[2].B, 7, 3, (ushort)bFrequency);
            registers[2].R = UIntOperation.SetBitsValue(registers[2].R, 2, 1, (ushort)curFrequency);
            registers[2].G = UIntOperation.SetBitsValue(registers[2].G, 2, 1, (ushort)curFrequency);
            registers[2].B = UIntOperation.SetBitsValue(registers[2].B, 2, 1, (ushort)curFrequency);
            //4.开短路保护
            uint cv_rv_val = UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red, 7, 7);
            // Bit 7 of group 0 is copied from the card; the same bit chose the halving path for
            // group 1 above.
            registers[0].R = UIntOperation.SetBitsValue(registers[0].R, 7, 7, cv_rv_val);
            registers[0].G = UIntOperation.SetBitsValue(registers[0].G, 7, 7, cv_rv_val);
            registers[0].B = UIntOperation.SetBitsValue(registers[0].B, 7, 7, cv_rv_val);

            //5.奇偶行字体明暗分差
            ushort oddEvenLineFonts = (ushort)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[18].Red, 0, 0);
            // Bit 0 of group 18 lies below the energy-saving bits at 2, 4 and 5, so those settings
            // keep the default values.
            registers[18].R = UIntOperation.SetBitsValue(registers[18].R, 0, 0, oddEvenLineFonts);
            registers[18].G = UIntOperation.SetBitsValue(registers[18].G, 0, 0, oddEvenLineFonts);
            registers[18].B = UIntOperation.SetBitsValue(registers[18].B, 0, 0, oddEvenLineFonts);

            //6.开通速度提升
            ushort openingSpeedBoost = (ushort)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, 0);
            // The whole byte of group 5 is the value MaxCoupling reads, so after a default restore
            // the clamp on CouplingOptimizationFirst follows the card.
            registers[5].R = UIntOperation.SetBitsValue(registers[5].R, 7, 0, openingSpeedBoost);
            registers[5].G = UIntOperation.SetBitsValue(registers[5].G, 7, 0, openingSpeedBoost);
            registers[5].B = UIntOperation.SetBitsValue(registers[5].B, 7, 0, openingSpeedBoost);
            //7.默认第一次上边延暗场补偿
            uint fistDarkCompensate = UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red, 1, 1);
            // Bit 1 of group 0 is copied last and leaves the scan-type bits and bit 7 written
            // above untouched.
            registers[0].R = UIntOperation.SetBitsValue(registers[0].R, 1, 1, fistDarkCompensate);
            registers[0].G = UIntOperation.SetBitsValue(registers[0].G, 1, 1, fistDarkCompensate);
            registers[0].B = UIntOperation.SetBitsValue(registers[0].B, 1, 1, fistDarkCompensate);
        }

        // 写
        private void OnSetConfig()
        {
            // The connection mode selects the send path; Normal, Extended, FourthGeneration and
            // Auxiliary all call the V3 sender, and any other mode sends nothing.
            SI.ControllerMode.EquipmentConnectionMode mode = NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode;
            switch (mode)
            {
                case EquipmentConnectionMode.Normal:
                    SendRemoveBadPointsDataV3();
                    break;

                case EquipmentConnectionMode.Extended:
                case EquipmentConnectionMode.FourthGeneration:
                case EquipmentConnectionMode.Auxiliary:
                    {
                        SendRemoveBadPointsDataV3();
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// 是否选中状态下的响应事件
        /// </summary>
        private void CheckBox_Click()
        {
            // Same mode dispatch as OnSetConfig: the four listed modes all use the V3 flag sender,
            // and other modes send nothing.
            SI.ControllerMode.EquipmentConnectionMode mode = NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode;
            switch (mode)
            {
                case SI.ControllerMode.EquipmentConnectionMode.Normal:
                    SendRemoveCheckBadPointsDataV3();
                    break;

                case SI.ControllerMode.EquipmentConnectionMode.Extended:
                case SI.ControllerMode.EquipmentConnectionMode.FourthGeneration:
                case SI.ControllerMode.EquipmentConnectionMode.Auxiliary:
                    {
                        SendRemoveCheckBadPointsDataV3();
                        break;
                    }
                default:
                    break;
            }
        }

        //去除坏点开关V3
        private void SendRemoveCheckBadPointsDataV3()
        {
            // The register packages for every chip go out before the flag byte, so the chips hold
            // the current register values when the flag arrives.
            SendBadPointICparam();
            IDataAccessor accessor = SendScanBoardParameters.Instance.Accessor;
            PackageRequestV3 request = new PackageRequestV3();
            request.ScanboardAddr = (uint)0x020001A9;
            // One byte for a fixed scan-board address: 0x55 when OpenCircuitProtectionEnable is
            // true, 0x54 otherwise.
            request.DataThree = OpenCircuitProtectionEnable ? new byte[] { 0x55 } : new byte[] { 0x54 };
            accessor.SendData(request, true, null, false, 30000, false);
        }

        //去除坏点V3
        private void SendRemoveBadPointsDataV3()
        {
            // The 128-byte table is built from the current _registerList before anything is sent.
            byte[] datas = GetRemoveBadRegsBytes();

            // Two requests in a fixed order: first the table, with a SleepTime of 50, then a
            // one-byte write to a second address.
            var removeCommands = new List<PackageRequestV3>()
            {
                new PackageRequestV3()
                {
                    ScanboardAddr = (uint)0x37204C00,
                     DataThree = datas,
                     SleepTime = 50
                },new PackageRequestV3()
                {
                    ScanboardAddr = (uint)0x0100009E,
                    DataThree = new byte[] {0x02},
                } ,

            };

            // The first failed send shows the error message and returns, so the second request is
            // skipped when the first fails; the success message appears only after both have
            // succeeded.
            foreach (var item in removeCommands)
            {

                var result = SendScanBoardParameters.Instance.Accessor.SendData(item, true, null, false, 30000, false);

                if (result != PackageResult.Success)
                {

                    NovaMessageBox.ShowError(LangStrResource.ModeBase.GetLangStrEx("去除坏点失败", "Chip_RemoveFail"));
                    return;
                }
            }

            NovaMessageBox.ShowSuccess(LangStrResource.ModeBase.GetLangStrEx("去除坏点成功", "Chip_RemoveSuccess"));
        }

        //V4去除坏点开关
        private void SendRemoveCheckBadPointsDataV4()
        {
            // Returns without any message when no accessor is available.
            if (SendScanBoardParameters.Instance == null || SendScanBoardParameters.Instance.Accessor == null)
            {
                return;
            }

            // Sends the eight bytes of group 18 from GetMySpecialGroupBytes to tag 0x1c at offset
            // 0x98; the send result is not examined.
            SendScanBoardParameters.Instance.Accessor.SendData(
                new PackageRequestV4
                {
                    DataFour = GetMySpecialGroupBytes(18),
                    TagAddr = (uint)0x1c,
                    Offset = 0x98
                },
                true, null, false, 30000, false);
        }

        //V4去除坏点
        private void SendRemoveBadPointsDataV4()
        {
            if (SendScanBoardParameters.Instance == null || SendScanBoardParameters.Instance.Accessor == null)
            {
                return;
            }

            IDataAccessor accessor = SendScanBoardParameters.Instance.Accessor;
            // A one-byte request with Offset -1; success and failure each show their own message.
            PackageRequestV4 request = new PackageRequestV4();
            request.DataFour = new byte[] { 0x1 };
            request.TagAddr = (uint)0x96;
            request.Offset = -1;

            var result = accessor.SendData(request, true, null, false, 30000, false);
            if (result == PackageResult.Success)
            {
                NovaMessageBox.ShowSuccess(LangStrResource.ModeBase.GetLangStrEx("去除坏点成功", "Chip_RemoveSuccess"));
            }

            if (result != PackageResult.Success)
            {
                NovaMessageBox.ShowError(LangStrResource.ModeBase.GetLangStrEx("去除坏点失败", "Chip_RemoveFail"));
            }
        }

        /// <summary>
        /// Fills listPackage with packages built from _registerList for each chip in the receiver
        /// card's ChipList, sends them in order, and then clears the list so the next call starts
        /// empty.
        /// </summary>
        private void SendBadPointICparam()
        {
            // Created on first use and reused on later calls.
            if (listPackage == null)
            {
                listPackage = new List<IPackage>();
            }
            var list = CommonConstValue.Instance.ReceiverCardInstance.ChipList;
            foreach (ChipCommon.Interfaces.IChipCommon item in list)
            {
                ChipCommon.Helper.ChipRegisterHelper.GetSpecialNormalGroupPackages2_1(_registerList, item, listPackage);
            }

            foreach (var item in listPackage)
            {
                ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(item, true, null, false, 30000, false);
            }

            listPackage.Clear();
        }

        // GE55C40的有效电阻选择需要特殊处理
        private byte[] GetMySpecialGroupBytes(int index)
        {
            // Packs R, G, B and V of one group as 16-bit little-endian pairs, low byte first, so R
            // = 0x1234 gives the bytes 0x34 and 0x12; _registerList must contain the given index.
            byte[] data = new byte[8];
            data[0] = (byte)(_registerList[index].R);
            data[1] = (byte)(_registerList[index].R >> 8);
            data[2] = (byte)(_registerList[index].G);
            data[3] = (byte)(_registerList[index].G >> 8);
            data[4] = (byte)(_registerList[index].B);
            data[5] = (byte)(_registerList[index].B >> 8);
            data[6] = (byte)(_registerList[index].V);
            data[7] = (byte)(_registerList[index].V >> 8);
            return data;
        }

        /// <summary>
        /// 获取发送去除坏点的128字节数据
        /// </summary>
        /// <returns></returns>
        private byte[] GetRemoveBadRegsBytes()
        {
            // Sixteen 8-byte rows. In each row, bytes 0 to 5 hold red, green and blue as value and
            // second-byte pairs, and bytes 6 and 7 stay 0. Most rows are fixed constants; rows 2,
            // 7, 12 and 13 carry register data.
            byte[] sendData = new byte[16 * 8];
            sendData[0] = (byte)0xaa;
            sendData[1] = (byte)0x00;
            sendData[2] = (byte)0xAA;
            sendData[3] = (byte)0x00;
            sendData[4] = (byte)0xAA;
            sendData[5] = (byte)0x00;

            sendData[8] = (byte)0xAA;
            sendData[9] = (byte)0x01;
            sendData[10] = (byte)0xAA;
            sendData[11] = (byte)0x01;
            sendData[12] = (byte)0xAA;
            sendData[13] = (byte)0x01;

            // Row 2 takes bits 6..0 of the V byte of groups 14, 15 and 16, the bad-point gains for
            // red, green and blue, each followed by 0x1c.
            byte dataRed1 = (byte)(UIntOperation.GetBitsValue(_registerList[14].V, 6, 0));
            byte dataGreen1 = (byte)(UIntOperation.GetBitsValue(_registerList[15].V, 6, 0));
            byte dataBlue1 = (byte)(UIntOperation.GetBitsValue(_registerList[16].V, 6, 0));
            sendData[16] = dataRed1; //第3组
            sendData[17] = (byte)0x1c;
            sendData[18] = dataGreen1;
            sendData[19] = (byte)0x1c;
            sendData[20] = dataBlue1;
            sendData[21] = (byte)0x1c;

            sendData[24] = (byte)0x55;
            sendData[25] = (byte)0x00;
            sendData[26] = (byte)0x55;
            sendData[27] = (byte)0x00;
            sendData[28] = (byte)0x55;
            sendData[29] = (byte)0x00;

            sendData[32] = (byte)0x55;
            sendData[33] = (byte)0x01;
            sendData[34] = (byte)0x55;
            sendData[35] = (byte)0x01;
            sendData[36] = (byte)0x55;
            sendData[37] = (byte)0x01;

            sendData[40] = (byte)0xAA;
            sendData[41] = (byte)0x00;
            sendData[42] = (byte)0xAA;
            sendData[43] = (byte)0x00;
            sendData[44] = (byte)0xAA;
            sendData[45] = (byte)0x00;

            sendData[48] = (byte)0xAA;
            sendData[49] = (byte)0x01;
            sendData[50] = (byte)0xAA;
            sendData[51] = (byte)0x01;
            sendData[52] = (byte)0xAA;
            sendData[53] = (byte)0x01;

            // Row 7 takes bits 5..0 of group 12 for each channel with the top two bits forced on,
            // so a stored 2 gives 0xC2; row 12 further down uses the same bits with only the top
            // bit set, giving 0x82.
            byte dataRed = (byte)(UIntOperation.GetBitsValue(_registerList[12].R, 5, 0) | 0xc0);
            byte dataGreen = (byte)((byte)(UIntOperation.GetBitsValue(_registerList[12].G, 5, 0) | 0xc0));
            byte dataBlue = (byte)((byte)(UIntOperation.GetBitsValue(_registerList[12].B, 5, 0) | 0xc0));
            sendData[56] = dataRed;
            sendData[57] = (byte)0x18;
            sendData[58] = dataGreen;
            sendData[59] = (byte)0x18;
            sendData[60] = dataBlue;
            sendData[61] = (byte)0x18;

            sendData[64] = (byte)0x55;
            sendData[65] = (byte)0x00;
            sendData[66] = (byte)0x55;
            sendData[67] = (byte)0x00;
            sendData[68] = (byte)0x55;
            sendData[69] = (byte)0x00;

            sendData[72] = (byte)0x55;
            sendData[73] = (byte)0x01;
            sendData[74] = (byte)0x55;
            sendData[75] = (byte)0x01;
            sendData[76] = (byte)0x55;
            sendData[77] = (byte)0x01;

            sendData[80] = (byte)0xAA;
            sendData[81] = (byte)0x00;
            sendData[82] = (byte)0xAA;
            sendData[83] = (byte)0x00;
            sendData[84] = (byte)0xAA;
            sendData[85] = (byte)0x00;

            sendData[88] = (byte)0xAA;
            sendData[89] = (byte)0x01;
            sendData[90] = (byte)0xAA;
            sendData[91] = (byte)0x01;
            sendData[92] = (byte)0xAA;
            sendData[93] = (byte)0x01;

            dataRed = (byte)(UIntOperation.GetBitsValue(_registerList[12].R, 5, 0) | 0x80);
            dataGreen = (byte)(UIntOperation.GetBitsValue(_registerList[12].G, 5, 0) | 0x80);
            dataBlue = (byte)(UIntOperation.GetBitsValue(_registerList[12].B, 5, 0) | 0x80);
            sendData[96] = dataRed;
            sendData[97] = (byte)0x18;
            sendData[98] = dataGreen;
            sendData[99] = (byte)0x18;
            sendData[100] = dataBlue;
            sendData[101] = (byte)0x18;


            // Row 13 takes the per-channel current gains from bits 6..0 of group 14, the values
            // that RCurrentGain, GCurrentGain and BCurrentGain write.
            sendData[104] = ((byte)(UIntOperation.GetBitsValue(_registerList[14].R, 6, 0)));
            sendData[105] = (byte)0x1c;
            sendData[106] = (byte)(UIntOperation.GetBitsValue(_registerList[14].G, 6, 0));
            sendData[107] = (byte)0x1c;
            sendData[108] = (byte)(UIntOperation.GetBitsValue(_registerList[14].B, 6, 0));
            sendData[109] = (byte)0x1c;

            sendData[112] = (byte)0x55;
            sendData[113] = (byte)0x00;
            sendData[114] = (byte)0x55;
            sendData[115] = (byte)0x00;
            sendData[116] = (byte)0x55;
            sendData[117] = (byte)0x00;

            sendData[120] = (byte)0x55;
            sendData[121] = (byte)0x01;
            sendData[122] = (byte)0x55;
            sendData[123] = (byte)0x01;
            sendData[124] = (byte)0x55;
            sendData[125] = (byte)0x01;

            return sendData;
        }

        // 去除坏点,读,恒流亮度调节
        private List<IPackage> listPackage = null;
        #endregion

        #region 读配置文件中的registers
        /// <summary>
        /// Read once when the instance is created, before the constructor body runs, so a receiver
        /// card instance must already exist by then; the current-gain setters write into group 14
        /// of this object.
        /// </summary>
        private readonly Nova.DMLayer.Object.ScanBoard.ReceiverCardConstData _recieverConstData = CommonConstValue.Instance.ReceiverCardInstance.ConstData;
        #endregion

        #region Dispose
        private bool disposedValue;

        /// <summary>
        /// Nothing is released in either branch; the flag only makes repeated calls do nothing.
        /// Detaching from SwitchLanguage is done by ClearReferences, not here.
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

        /// <summary>
        /// The finalizer runs the same method with false; GC.SuppressFinalize in Dispose skips it
        /// after an explicit dispose.
        /// </summary>
        ~UC_ICND1069L_ExtendViewModel()
        {
            // 不要更改此代码。请将清理代码放入“Dispose(bool disposing)”方法中
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            // 不要更改此代码。请将清理代码放入“Dispose(bool disposing)”方法中
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Handler for ConstValue.SwitchLanguage, subscribed in the constructor; it rebuilds both
        /// item sources with texts in the new language.
        /// </summary>
        private void UpdateLanguage()
        {
            InitConstantCurrentInflectionPointList();
        }

        private void InitConstantCurrentInflectionPointList()
        {
            // The selections are saved so they can be restored into the rebuilt lists.
            byte rR = this.RextResistorSelectionR;
            byte rG = this.RextResistorSelectionG;
            byte rB = this.RextResistorSelectionB;
            //------------恒流拐点电压-----240---恒流2
            this._ConstantCurrentInflectionPointList.Clear();
            ObservableCollection < ComboBoxDataSet > a = new ObservableCollection<ComboBoxDataSet>
            {
            new ComboBoxDataSet(LangStrResource.ModeBase.GetLangStrEx("模式1", "chip_Module1"), 0),
            new ComboBoxDataSet(LangStrResource.ModeBase.GetLangStrEx("模式2", "chip_Module2"), 1),
            new ComboBoxDataSet(LangStrResource.ModeBase.GetLangStrEx("模式3", "chip_Module3"), 2)
            };
            ConstantCurrentInflectionPointList = new ObservableCollection<ComboBoxDataSet>(a);
            // Because of the equality check, reassigning a saved value does nothing when it
            // matches the field, so the explicit RaisePropertyChanged calls at the end are what
            // make bindings read the selections again against the new lists.
            this.RextResistorSelectionR = rR;
            this.RextResistorSelectionG = rG;
            this.RextResistorSelectionB = rB;

            byte rm = this.BlackEnergySavingR;
            byte gm = this.BlackEnergySavingG;
            byte bm = this.BlackEnergySavingB;
            //---------黑屏节能1---237--亮度控制1---0虚函数而已===
            this._blackScreenEnergySavingR_ItemSource.Clear();//3/13/2023---LED低灰节能改为三挡控制
            List <Nova.PDLayer.Plugins.ChipCommon.ComboBoxDataSet> list = new List<Nova.PDLayer.Plugins.ChipCommon.ComboBoxDataSet>();
            list.Add(new ComboBoxDataSet(LangStrResource.ModeBase.GetLangStrEx("效果优先", "chip_EffectFirst"), 0));
            list.Add(new ComboBoxDataSet(LangStrResource.ModeBase.GetLangStrEx("性能优先", "chip_EffectFirst1"), 1));
            list.Add(new ComboBoxDataSet(LangStrResource.ModeBase.GetLangStrEx("节能优先", "chip_EffectFirst2"), 2));
            
            BlackScreenEnergySavingR_ItemSource = new ObservableCollection<ComboBoxDataSet>(list);
            this.BlackEnergySavingR = rm;
            this.BlackEnergySavingG = gm;
            this.BlackEnergySavingB = bm;

            // These six names are raised explicitly because their setters may have returned early
            // above.
            List<string> lastList = new List<string>() { "RextResistorSelectionR", "RextResistorSelectionG", "RextResistorSelectionB", "BlackEnergySavingR", "BlackEnergySavingG", "BlackEnergySavingB" };
            foreach (string item in lastList)
            {
                RaisePropertyChanged(item);
            }
        }

        public UC_ICND1069L_ExtendViewModel()
        {
            // The item sources are built before the language handler is attached.
            InitData();//初始化下拉列表数据源
            // Removing the handler before adding it keeps this instance to one subscription.
            // Because the event is reached through the type, the subscription holds this instance
            // until ClearReferences removes it.
            ConstValue.SwitchLanguage -= UpdateLanguage;
            ConstValue.SwitchLanguage += UpdateLanguage;
        }

        #region  通用
        /// <summary>
        /// Loads one register group into the properties. Register.Index is one-based while the
        /// notification Index is zero-based, hence the minus one: a register with Index 14 fills
        /// the properties that notify group 13. Groups not listed in the switch are ignored.
        /// </summary>
        public void SetUCPropertyValue(Register register)
        {
            // The stored list is needed for MaxCoupling; a null list, a null register or an Index
            // below 1 returns without any change.
            if (_registerList == null || register == null || register.Index < 1)
            {
                return;
            }
            // Refreshed before the switch so the clamp in CouplingOptimizationFirst uses group 5
            // from the stored list, not from the register being loaded.
            this.MaxCoupling = (int)UIntOperation.GetBitsValue(this._registerList[5].R, 7, 0);
            int index = register.Index - 1;
            switch (index)
            {
                // Group 0: bit 6 of red gives LowGrayBlance, and bit 0 of V gives
                // SynAdjustEnable2, which is also copied to every ListTransfer view model.
                case 0:
                    //-----------亮度控制3---------上拉暗场拖影电平-------------244--亮度控制9---快速开通4----
                    this.LowGrayBlance = (byte)UIntOperation.GetBitsValue(register.R, 6, 6);
                    //-------------220---快速开通3--本色暗场补偿------------------
                    this.SynAdjustEnable2 = UIntOperation.GetBitsValue(register.V, 0, 0) == 1;
                    if (this.ListTransfer != null)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            UserControl tempUC = ListTransfer[i].UC_Resister;
                            UC_ICND1069L_ExtendViewModel tempViewModel = (UC_ICND1069L_ExtendViewModel)tempUC.DataContext;
                            tempViewModel.SynAdjustEnable2 = this.SynAdjustEnable2;
                        }
                    }
                    break;
                // Group 4: bits 4 and 7 of the red byte fill Current1 and Current2, and the
                // composite Current is final only after the second.
                case 4:
                    //---过温降流 主控寄存器选择基值+2,主功+30mA pad 电压可以降低0.1v,主控再降低0.1,主控寄存器选择基值二------------------
                    this.Current1 = (byte)UIntOperation.GetBitsValue(register.R, 4, 4);
                    this.Current2 = (byte)UIntOperation.GetBitsValue(register.R, 7, 7);
                    break;
                // Group 6: each full byte is clamped by MaxCoupling, and a clamped value is sent
                // back, so the load itself can change this register.
                case 6:
                    //------------耦合优化---红0绿0蓝0---------204---耦合贴近短路侦测点控制------------
                    this.CouplingOptimizationFirstR = (byte)UIntOperation.GetBitsValue(register.R, 7, 0);
                    this.CouplingOptimizationFirstG = (byte)UIntOperation.GetBitsValue(register.G, 7, 0);
                    this.CouplingOptimizationFirstB = (byte)UIntOperation.GetBitsValue(register.B, 7, 0);
                    break;
                // Group 7: bits 4..0 of each channel.
                case 7:
                    //-------------亮度控制8---上拉暗场拖影电平－－－－250----亮度控制8
                    this.EliminateCharactersGhostLevelR = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                    this.EliminateCharactersGhostLevelG = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                    this.EliminateCharactersGhostLevelB = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    break;
                // Group 8: bits 4..0 of each channel.
                case 8:
                    //---------暗场校正0--默认第一次斜边沿暗场补偿时间，如果先做开关使能，后设置参数，后提取参数再设置开关__8---7---0---假读
                    this.TheFirstLineSlantsDarkCompensationTimeR = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                    this.TheFirstLineSlantsDarkCompensationTimeG = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                    this.TheFirstLineSlantsDarkCompensationTimeB = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    break;
                // Group 9 carries only the high bit of each low-ash value; the low bits come with
                // group 19, so the composite is complete only after both groups are loaded.
                case 9:
                    //---暗场校正3--默认第一次上边延暗场补偿---红0绿0蓝0---暗场校正5,(恒流:6)
                    this.LowAshColorCompensationHighR = (byte)UIntOperation.GetBitsValue(register.R, 4, 4);
                    this.LowAshColorCompensationHighG = (byte)UIntOperation.GetBitsValue(register.G, 4, 4);
                    this.LowAshColorCompensationHighB = (byte)UIntOperation.GetBitsValue(register.B, 4, 4);
                    break;
                // Group 12: bit 7 of red sets OpenCircuitProtectionEnable here and in every
                // ListTransfer view model, then bits 5..0 of each channel give the modes; the mode
                // setters have no equality check and recompute the display strings each time.
                case 12:
                    //------------开短路保护-----207----开短路保护开关
                    this.OpenCircuitProtectionEnable = (byte)UIntOperation.GetBitsValue(register.R, 7, 7) == 1;
                    if (this.ListTransfer != null)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            UserControl tempUC = ListTransfer[i].UC_Resister;
                            UC_ICND1069L_ExtendViewModel tempViewModel = (UC_ICND1069L_ExtendViewModel)tempUC.DataContext;
                            tempViewModel.OpenCircuitProtectionEnable = this.OpenCircuitProtectionEnable;
                        }
                    }
                    //------------恒流 RInterMode-------
                    this.RInterMode = (byte)UIntOperation.GetBitsValue(register.R, 5, 0);
                    this.GInterMode = (byte)UIntOperation.GetBitsValue(register.G, 5, 0);
                    this.BInterMode = (byte)UIntOperation.GetBitsValue(register.B, 5, 0);
                    break;
                // Group 13 holds four fields per channel plus RInterModeEnable from bit 7 of red;
                // the resistor selection's part 2 is read here and part 1 comes with group 19.
                case 13:
                    //---------暗场校正6---未知参数------默认第一次补偿值-----暗场校正1
                    this.TheFirstSweepDarkCompensationR = (byte)UIntOperation.GetBitsValue(register.R, 3, 0);
                    this.TheFirstSweepDarkCompensationG = (byte)UIntOperation.GetBitsValue(register.G, 3, 0);
                    this.TheFirstSweepDarkCompensationB = (byte)UIntOperation.GetBitsValue(register.B, 3, 0);
                    //---------暗场校正6---默认第一次上边延暗场补偿---0000---暗场校正5
                    this.TheFirstSweepDarkCompensationEnR = (byte)UIntOperation.GetBitsValue(register.R, 4, 4);
                    this.TheFirstSweepDarkCompensationEnG = (byte)UIntOperation.GetBitsValue(register.G, 4, 4);
                    this.TheFirstSweepDarkCompensationEnB = (byte)UIntOperation.GetBitsValue(register.B, 4, 4);
                    //------------有效电阻选择---239---恒流1
                    this.RextResistorSelectionR2 = (byte)UIntOperation.GetBitsValue(register.R, 5, 5);
                    this.RextResistorSelectionG2 = (byte)UIntOperation.GetBitsValue(register.G, 5, 5);
                    this.RextResistorSelectionB2 = (byte)UIntOperation.GetBitsValue(register.B, 5, 5);
                    this.RInterModeEnable =UIntOperation.GetBitsValue(register.R, 7, 7)==0? false:true;
                    break;
                // Group 14: bits 6..0 of R, G and B go through RegValueToCurrentGain into the
                // current gains, and V gives the red bad-point gain, which is copied to the
                // ListTransfer view models; a red value of 104 in bits 6..0 gives RCurrentGain 40.
                case 14:
                    //------------恒流 有效电阻选择 RInterMode-------
                    this.RCurrentGain = RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(register.R, 6, 0));
                    this.GCurrentGain = RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(register.G, 6, 0));
                    this.BCurrentGain = RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(register.B, 6, 0));
                    this.RBadCurrentGain = RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(register.V, 6, 0));
                    if (this.ListTransfer != null)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            UserControl tempUC = ListTransfer[i].UC_Resister;
                            UC_ICND1069L_ExtendViewModel tempViewModel = (UC_ICND1069L_ExtendViewModel)tempUC.DataContext;
                            tempViewModel.RBadCurrentGain = this.RBadCurrentGain;
                        }
                    }
                    break;
                // Group 15: V gives the green bad-point gain; knee voltage and open speed add 1 to
                // the stored bits, while slow opening is taken as it is.
                case 15://统一公司版读取方式
                    //绿色有效电阻选择
                    this.GBadCurrentGain = RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(register.V, 6, 0));
                    if (this.ListTransfer != null)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            UserControl tempUC = ListTransfer[i].UC_Resister;
                            UC_ICND1069L_ExtendViewModel tempViewModel = (UC_ICND1069L_ExtendViewModel)tempUC.DataContext;
                            tempViewModel.GBadCurrentGain = this.GBadCurrentGain;
                        }
                    }
                    //------------膝盖电压---213-----膝盖电压
                    this.KneeVoltageR = (byte)(UIntOperation.GetBitsValue(register.R, 2, 2) + 1);
                    this.KneeVoltageG = (byte)(UIntOperation.GetBitsValue(register.G, 2, 2) + 1);
                    this.KneeVoltageB = (byte)(UIntOperation.GetBitsValue(register.B, 2, 2) + 1);
                   
                    //------------缓慢开通提升--215---缓慢开通V1
                    this.SlowlyOpeningR = (byte)UIntOperation.GetBitsValue(register.R, 7, 6);
                    this.SlowlyOpeningG = (byte)UIntOperation.GetBitsValue(register.G, 7, 6);
                    this.SlowlyOpeningB = (byte)UIntOperation.GetBitsValue(register.B, 7, 6);
                    //-------------快速开通1---214---快速开通提升
                    this.ChannelOpenSpeedR = (byte)(UIntOperation.GetBitsValue(register.R, 5, 4) + 1);
                    this.ChannelOpenSpeedG = (byte)(UIntOperation.GetBitsValue(register.G, 5, 4) + 1);
                    this.ChannelOpenSpeedB = (byte)(UIntOperation.GetBitsValue(register.B, 5, 4) + 1);
                    break;
                // Group 16: V gives the blue bad-point gain, the low nibble is inverted into
                // BlankingLev (a stored 12 gives 3), and the high nibble gives
                // CouplingOptimizationSecond.
                case 16:
                    //-------------有效电阻选择电流增益---------蓝色有效电阻选择
                    this.BBadCurrentGain = RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(register.V, 6, 0));
                    if (this.ListTransfer != null)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            UserControl tempUC = ListTransfer[i].UC_Resister;
                            UC_ICND1069L_ExtendViewModel tempViewModel = (UC_ICND1069L_ExtendViewModel)tempUC.DataContext;
                            tempViewModel.BBadCurrentGain = this.BBadCurrentGain;
                        }
                    }
                    //-------------消影结束下降----------237---亮度控制1
                    this.BlankingLevR = (byte)(15 - UIntOperation.GetBitsValue(register.R, 3, 0));
                    this.BlankingLevG = (byte)(15 - UIntOperation.GetBitsValue(register.G, 3, 0));
                    this.BlankingLevB = (byte)(15 - UIntOperation.GetBitsValue(register.B, 3, 0));
                    //------------耦合优化---208---耦合贴近短路侦测点控制---新版-耦合时间
                    this.CouplingOptimizationSecondR = (byte)UIntOperation.GetBitsValue(register.R, 7, 4);
                    this.CouplingOptimizationSecondG = (byte)UIntOperation.GetBitsValue(register.G, 7, 4);
                    this.CouplingOptimizationSecondB = (byte)UIntOperation.GetBitsValue(register.B, 7, 4);
                    break;
                // Group 17: bit 5 becomes the bool EnableCouplingToAdjust by comparison with 1,
                // and bit 6 becomes CouplingOptimization.
                case 17:
                    //------------恒流高电压值供电-220--恒流4
                    //R--------
                    this.EnableCouplingToAdjustR = (byte)UIntOperation.GetBitsValue(register.R, 5, 5) == 1;
                    this.EnableCouplingToAdjustG = (byte)UIntOperation.GetBitsValue(register.G, 5, 5) == 1;
                    this.EnableCouplingToAdjustB = (byte)UIntOperation.GetBitsValue(register.B, 5, 5) == 1;
                    this.CouplingOptimizationR = (byte)UIntOperation.GetBitsValue(register.R, 6, 6);
                    this.CouplingOptimizationG = (byte)UIntOperation.GetBitsValue(register.G, 6, 6);
                    this.CouplingOptimizationB = (byte)UIntOperation.GetBitsValue(register.B, 6, 6);
                    break;
                // Group 18: the bits are read in the order High, Mid, Low, so the composite passes
                // through intermediate levels and is correct only after Low. Loading level 1 (Low
                // and Mid set) from all clear shows 2 after Mid and 1 after Low.
                case 18:
                    //---------黑屏节能1---237--亮度控制1---0虚函数而已===
                    this.BlackEnergySavingRHigh = (byte)UIntOperation.GetBitsValue(register.R, 2, 2);
                    this.BlackEnergySavingGHigh= (byte)UIntOperation.GetBitsValue(register.G, 2, 2);
                    this.BlackEnergySavingBHigh = (byte)UIntOperation.GetBitsValue(register.B, 2, 2);
                    this.BlackEnergySavingRMid = (byte)UIntOperation.GetBitsValue(register.R, 4, 4);
                    this.BlackEnergySavingGMid = (byte)UIntOperation.GetBitsValue(register.G, 4, 4);
                    this.BlackEnergySavingBMid = (byte)UIntOperation.GetBitsValue(register.B, 4, 4);
                    this.BlackEnergySavingRLow = (byte)UIntOperation.GetBitsValue(register.R, 5, 5);
                    this.BlackEnergySavingGLow = (byte)UIntOperation.GetBitsValue(register.G, 5, 5);
                    this.BlackEnergySavingBLow = (byte)UIntOperation.GetBitsValue(register.B, 5, 5);
                    break;
                // Group 19: the low bits of the low-ash values, resistor part 1 from bit 7, and
                // ChannelOpenSpeedEnhance from bit 4 of red only.
                case 19:
                    //---暗场校正3--默认第一次上边延暗场补偿---红低位绿低位蓝低位---暗场校正4,(恒流:7)
                    this.LowAshColorCompensationLowR = (byte)UIntOperation.GetBitsValue(register.R, 2, 0);
                    this.LowAshColorCompensationLowG = (byte)UIntOperation.GetBitsValue(register.G, 2, 0);
                    this.LowAshColorCompensationLowB = (byte)UIntOperation.GetBitsValue(register.B, 2, 0);
                    //恒流 有效电阻选择 RRextResistorSelection--高位
                    this.RextResistorSelectionR1 = (byte)UIntOperation.GetBitsValue(register.R, 7, 7);
                    this.RextResistorSelectionG1 = (byte)UIntOperation.GetBitsValue(register.G, 7, 7);
                    this.RextResistorSelectionB1 = (byte)UIntOperation.GetBitsValue(register.B, 7, 7);
                    //------------快速开通增强-----251----快速开通7
                    this.ChannelOpenSpeedEnhance = (byte)UIntOperation.GetBitsValue(register.R, 4, 4);
                    break;
            }
        }
        #endregion

        #region 重要比较函数
        /// <summary>
        /// Entry point for a full load: keeps the given list itself, not a copy, as _registerList
        /// and then loads each group in list order. Null or empty input keeps the previous list.
        /// </summary>
        public void SetAllRegisterToNormalMode(List<Register> registers)
        {
            if (!(registers?.Count > 0))
            {
                return;
            }
            // Stored before the loop because SetUCPropertyValue reads group 5 from it on every
            // call.
            _registerList = registers;
            foreach (var item in registers)
            {
                SetUCPropertyValue(item);
            }
        }

        public void UpdateDataFromRecvcard()
        {
        }

        /// <summary>
        /// Drops the register list, the transfer list and the callback, and detaches from language
        /// switches. After this, setters no longer reach the owner through UCPropertyNotify, and
        /// SetUCPropertyValue returns at once because the list is null.
        /// </summary>
        public void ClearReferences()
        {
            _registerList = null;
            ListTransfer = null;
            UCPropertyNotify = null;
            ConstValue.SwitchLanguage -= UpdateLanguage;
        }
        #endregion
    }
}
