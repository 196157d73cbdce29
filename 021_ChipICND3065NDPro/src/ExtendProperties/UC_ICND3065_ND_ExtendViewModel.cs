/*
 * Backs the extended property panel of a display driver chip: each bindable property mirrors one
 * or more bit fields of the chip's per-channel register groups. When a property changes, its
 * setter builds UCPropertyNotifyModel entries (zero-based register index, channel, high and low
 * bit, encoded value), hands them to the UCPropertyNotify callback, and raises PropertyChanged for
 * the binding. The reverse path runs through SetAllRegisterToNormalMode and SetUCPropertyValue,
 * which decode each Register's R, G, B and V words back into the same properties; because most
 * setters return early on an unchanged value, only fields that differ are emitted again. Current
 * gain is converted between a 0..171 step and a two-segment 8-bit register code, the energy and
 * display combo selections are kept in step with their register bits, and three commands push
 * bad-point data to the scan boards, send failure-LED settings, or reset the registers to a chip
 * default while keeping selected fields.
 */
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Controls.MessageBox;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Nova.Base.SplashToWPF;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ChipCommonData;
using Nova.DMLayer.Object.ConstDefine;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Object.XxController;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.PDLayer.Plugins.ChipsLoader;
using Newtonsoft.Json;
using ProtocalLibComomon;
using Common.Log;
using Common.Params;
using Common.SmartSetting;
using ScanBoardAccessor;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows;
using ThirdGenProtocolLib;

namespace Chip_ICND3065_ND_Pro.ExtendProperties
{
    /// <summary>
    /// Serves as the DataContext of the extended register control. SetUCPropertyValue casts each
    /// ListTransfer entry's DataContext back to this type, so every linked control must use this
    /// view model.
    /// </summary>
    public class UC_ICND3065_ND_ExtendViewModel : ViewModelBase, IUCPropertyNotify, IChipCurrentGain
    {
        /// <summary>
        /// 电流增益
        /// </summary>
        [JsonIgnore]
        private CurrentGainStepInfo _CurrentGainStepInfo2;

        /// <summary>
        /// Receiver card instance, captured once when the view model is created. The CurrentGainErr
        /// setters patch its ChipRegisterGroups[2..4].VRed directly, in addition to the change they
        /// emit through the callback.
        /// </summary>
        private readonly ReceiverCard _reciverCard = CommonConstValue.Instance.ReceiverCardInstance;
        /// <summary>
        /// Receives the bad-point data from ChipHelper.GetBadPoint each time BtnSettingConfig runs.
        /// </summary>
        private readonly GetBadPointHelper _getBadPointHelper = new GetBadPointHelper();
        /// <summary>
        /// Last GainInfo given to SetGainInfo. GetGainInfo refreshes this same object and returns
        /// it, and creates a new one if none has been set.
        /// </summary>
        private GainInfo _gainInfo;
        /// <summary>
        /// Backs SynAdjustEnable. When true, setting any one of the three current gains copies the
        /// same step to the other two.
        /// </summary>
        private bool synAdjustEnable = false;

        /// <summary>
        /// True only while UpdateLanguage swaps the combo lists. It stops SelectedEnergyModeR/G/B
        /// from rewriting their bit sub-properties and stops SelectedDisplayMode from emitting, so
        /// a language switch sends nothing to the registers.
        /// </summary>
        private bool _isEnableLanguage = false;

        /// <summary>
        /// Shadow elimination level per channel, kept as the user sees it; the register field holds
        /// 31 minus this value.
        /// </summary>
        private byte _rShadowEliminationLevel;
        private byte _gShadowEliminationLevel;
        private byte _bShadowEliminationLevel;

        /// <summary>
        /// Shadow elimination time per channel; the value is written unchanged into a 5-bit field,
        /// so it ranges 0..31.
        /// </summary>
        private byte _rShadowEliminationTime;
        private byte _gShadowEliminationTime;
        private byte _bShadowEliminationTime;

        /// <summary>
        /// A single red field is enough here because its setter writes the same code to all
        /// channels with RGBType.All.
        /// </summary>
        private byte _rLowAshUniformity;

        /// <summary>
        /// First-sweep dark compensation per channel, in bits 6..2 of register 18 (0..31). It
        /// shares that register with the first-line values below.
        /// </summary>
        private byte _rTheFirstSweepDarkCompensation;
        private byte _gTheFirstSweepDarkCompensation;
        private byte _bTheFirstSweepDarkCompensation;

        /// <summary>
        /// Register groups supplied through SetAllRegisterToNormalMode. MaxCoupling reads element
        /// 5, SetRegisterDefaultValue overwrites these objects in place, and when the list is null
        /// SetUCPropertyValue does nothing.
        /// </summary>
        public List<Register> RegisterList { get; set; }

        /// <summary>
        /// Receives every register edit: each setter passes a batch of bit-field changes here. When
        /// it is null the property still changes and the binding updates, but no register change
        /// leaves the view model.
        /// </summary>
        public Action<List<UCPropertyNotifyModel>> UCPropertyNotify { get; set; }

        /// <summary>
        /// Other register controls driven by this view model type. SetUCPropertyValue copies shared
        /// values into each of them: the sync flag for gain errors, the three gain-error bytes, and
        /// the failure-LED enable.
        /// </summary>
        public List<RegisterModel> ListTransfer { get; set; }

        /// <summary>
        /// First-line values per channel, in bits 1..0 of register 18 (0..3).
        /// </summary>
        private byte _rTheFirstLine;
        private byte _gTheFirstLine;
        private byte _bTheFirstLine;

        /// <summary>
        /// Dark compensation time for the first-line slant per channel, in register 8 bits 4..0
        /// (0..31).
        /// </summary>
        private byte _rTheFirstLineSlantsDarkCompensationTime;
        private byte _gTheFirstLineSlantsDarkCompensationTime;
        private byte _bTheFirstLineSlantsDarkCompensationTime;

        /// <summary>
        /// Tuning1 values per channel, in the high nibble of register 49 (0..15). Their enable bits
        /// are kept separately in register 45.
        /// </summary>
        private byte _rTheFirstLineSlantsDarkCompensationTuning1;
        private byte _gTheFirstLineSlantsDarkCompensationTuning1;
        private byte _bTheFirstLineSlantsDarkCompensationTuning1;

        private bool _rTheFirstLineSlantsDarkCompensationTuning1En;
        private bool _gTheFirstLineSlantsDarkCompensationTuning1En;
        private bool _bTheFirstLineSlantsDarkCompensationTuning1En;

        /// <summary>
        /// Tuning2 values per channel, in the low nibble of register 49. A single enable flag
        /// serves all channels.
        /// </summary>
        private byte _rTheFirstLineSlantsDarkCompensationTuning2;
        private byte _gTheFirstLineSlantsDarkCompensationTuning2;
        private byte _bTheFirstLineSlantsDarkCompensationTuning2;
        private bool _rTheFirstLineSlantsDarkCompensationTuning2En;

        /// <summary>
        /// Coupling enable flags per channel, each in bit 6 of register 23.
        /// </summary>
        private bool _rEnableCoupling;
        private bool _gEnableCoupling;
        private bool _bEnableCoupling;
        /// <summary>
        /// Cached coupling ceiling taken from RegisterList[5].R. Every MaxCoupling read refreshes
        /// it, as does the start of each SetUCPropertyValue call, and the CrossCouplingToAdjust
        /// setters compare against it. At its initial 0, every nonzero input takes the clamp
        /// branch, and the live read there decides the result.
        /// </summary>
        private int _maxCoupling = 0;
        private byte _rCrossCouplingToAdjust;
        private byte _gCrossCouplingToAdjust;
        private byte _bCrossCouplingToAdjust;

        /// <summary>
        /// Second coupling adjustment per channel, in bits 6..2 of register 34 (0..31).
        /// </summary>
        private byte _rCouplingToAdjust2;
        private byte _gCouplingToAdjust2;
        private byte _bCouplingToAdjust2;

        private bool _rEnableCouplingToAdjust;
        private bool _gEnableCouplingToAdjust;
        private bool _bEnableCouplingToAdjust;

        /// <summary>
        /// Slow-open level per channel, kept as level 1..8. The register holds the remapped 3-bit
        /// code from GetSlowOpenNewValue.
        /// </summary>
        private byte _rSlowOpen;
        private byte _gSlowOpen;
        private byte _bSlowOpen;

        /// <summary>
        /// Knee voltage per channel, in bits 3..2 of register 20, next to the slow-open code in
        /// bits 7..5.
        /// </summary>
        private byte _rKneeVoltage;
        private byte _gKneeVoltage;
        private byte _bKneeVoltage;

        /// <summary>
        /// Register 27 is written only with RGBType.All, so the gradient, low-refresh and
        /// Tuning2-enable settings exist only as red fields.
        /// </summary>
        private bool _rGradientoptimizationPro;

        private byte _rLowAshColorCompensation;
        private byte _gLowAshColorCompensation;
        private byte _bLowAshColorCompensation;

        private byte _rLowRefershMode;

        /// <summary>
        /// Per-channel value in bits 5..4 of register 55 (0..3), sharing that register with the
        /// low-gray state in bits 2..1.
        /// </summary>
        private byte _rEleAmend;
        private byte _gEleAmend;
        private byte _bEleAmend;

        private bool _rLowAdujustEn;

        /// <summary>
        /// Five 4-bit low adjustments per channel, packed into registers 46 to 48: values 1 and 2
        /// fill the low and high nibble of register 46, values 3 and 4 those of register 47, and
        /// value 5 the low nibble of register 48.
        /// </summary>
        private byte _rLowAdujust1;
        private byte _gLowAdujust1;
        private byte _bLowAdujust1;

        private byte _rLowAdujust2;
        private byte _gLowAdujust2;
        private byte _bLowAdujust2;

        private byte _rLowAdujust3;
        private byte _gLowAdujust3;
        private byte _bLowAdujust3;

        private byte _rLowAdujust4;
        private byte _gLowAdujust4;
        private byte _bLowAdujust4;

        private byte _rLowAdujust5;
        private byte _gLowAdujust5;
        private byte _bLowAdujust5;

        private byte _rLowGray;
        private byte _gLowGray;
        private byte _bLowGray;

        /// <summary>
        /// Vertical improve option per channel. One option drives fields in registers 25, 31 and 35
        /// together.
        /// </summary>
        private byte _rVerticalImprove;
        private byte _gVerticalImprove;
        private byte _bVerticalImprove;

        private bool _rTestGainEn;

        /// <summary>
        /// Scan type per channel, in bits 5..0 of register 0 (0..63).
        /// </summary>
        private byte _rScanType;
        private byte _gScanType;
        private byte _bScanType;

        private bool _failureLEDEliminationEn;

        /// <summary>
        /// Items for the energy combo. Their order defines the 0..2 index that
        /// SelectedEnergyModeR/G/B map onto register bits.
        /// </summary>
        private ObservableCollection<string> _blackScreenEnergyList;
        /// <summary>
        /// Combined energy selection per channel, derived from and written to the two flag pairs
        /// below.
        /// </summary>
        private int _selectedEnergyModeR;
        private int _selectedEnergyModeG;
        private int _selectedEnergyModeB;

        /// <summary>
        /// Energy flags per channel: the 0 flag is written to bits 2 and 4 of register 13, the 1
        /// flag to bit 6 of register 35.
        /// </summary>
        private int _selectedEnergyModeR0;
        private int _selectedEnergyModeR1;
        private int _selectedEnergyModeG0;
        private int _selectedEnergyModeG1;
        private int _selectedEnergyModeB0;
        private int _selectedEnergyModeB1;

        private ObservableCollection<string> _displayModeList;

        /// <summary>
        /// Display mode combo index, 0 or 1, written to the red part of bit 3 in register 13.
        /// </summary>
        private int _selectedDisplayMode;

        /// <summary>
        /// Current gain per channel as a step from 0 to 171. It is not the raw register code;
        /// CurrentGainToRegValue produces that.
        /// </summary>
        private ushort _rCurrentGain;
        private ushort _gCurrentGain;
        private ushort _bCurrentGain;

        /// <summary>
        /// Gain-error bytes for the three channels, held in bits 15..8 of the V word of registers
        /// 2, 3 and 4.
        /// </summary>
        private byte _rCurrentGainErr;
        private byte _gCurrentGainErr;
        private byte _bCurrentGainErr;

        public CurrentGainStepInfo CurrentGainStepInfo2
        {
            get
            {
                return _CurrentGainStepInfo2;
            }

            // Unlike the register setters below, this one has no equality check and emits nothing;
            // it only refreshes the binding.
            set
            {
                _CurrentGainStepInfo2 = value;
                RaisePropertyChanged("CurrentGainStepInfo2");
            }
        }

        /// <summary>
        /// Each channel setter below follows one pattern: return if the value is unchanged, store
        /// it, emit the bit-field change through UCPropertyNotify, then raise PropertyChanged. Only
        /// the register index, the bit range and the encoding of the value differ.
        /// </summary>
        public byte RShadowEliminationLevel
        {
            get { return _rShadowEliminationLevel; }
            set
            {
                // Skipping equal values matters when SetUCPropertyValue reloads registers. It
                // assigns every decoded field, and this check keeps fields that did not change
                // from being emitted again.
                if (value == _rShadowEliminationLevel)
                    return;

                _rShadowEliminationLevel = value;

                var models = new List<UCPropertyNotifyModel>();
                // The level is stored inverted in a 5-bit field: level 0 writes 31 and level 31
                // writes 0, and case 21 of SetUCPropertyValue reverses this the same way. Five
                // bits limit the level to 0..31.
                models.Add(new UCPropertyNotifyModel { Index = 21, RGBType = RGBType.Red, StartBitIndex = 4, EndBitIndex = 0, Value = 31 - value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte GShadowEliminationLevel
        {
            get { return _gShadowEliminationLevel; }
            set
            {
                if (value == _gShadowEliminationLevel)
                    return;

                _gShadowEliminationLevel = value;

                var models = new List<UCPropertyNotifyModel>();
                // The green part of register 21 uses the same inversion: level 10 writes 21.
                models.Add(new UCPropertyNotifyModel { Index = 21, RGBType = RGBType.Green, StartBitIndex = 4, EndBitIndex = 0, Value = 31 - value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte BShadowEliminationLevel
        {
            get { return _bShadowEliminationLevel; }
            set
            {
                if (value == _bShadowEliminationLevel)
                    return;

                _bShadowEliminationLevel = value;

                var models = new List<UCPropertyNotifyModel>();
                // The blue part of register 21 is inverted the same way; case 21 restores all
                // three channels from their own words.
                models.Add(new UCPropertyNotifyModel { Index = 21, RGBType = RGBType.Blue, StartBitIndex = 4, EndBitIndex = 0, Value = 31 - value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte RShadowEliminationTime
        {
            get { return _rShadowEliminationTime; }
            set
            {
                if (value == _rShadowEliminationTime)
                    return;

                _rShadowEliminationTime = value;

                var models = new List<UCPropertyNotifyModel>();
                // The time value is sent unchanged to the red part of register 7, and case 7 reads
                // it back from the same five bits.
                models.Add(new UCPropertyNotifyModel { Index = 7, RGBType = RGBType.Red, StartBitIndex = 4, EndBitIndex = 0, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte GShadowEliminationTime
        {
            get { return _gShadowEliminationTime; }
            set
            {
                if (value == _gShadowEliminationTime)
                    return;

                _gShadowEliminationTime = value;

                var models = new List<UCPropertyNotifyModel>();
                // Green counterpart of the register 7 time field, with the same 0..31 range.
                models.Add(new UCPropertyNotifyModel { Index = 7, RGBType = RGBType.Green, StartBitIndex = 4, EndBitIndex = 0, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte BShadowEliminationTime
        {
            get { return _bShadowEliminationTime; }
            set
            {
                if (value == _bShadowEliminationTime)
                    return;

                _bShadowEliminationTime = value;

                var models = new List<UCPropertyNotifyModel>();
                // Blue counterpart of the register 7 time field; its round trip is the identity.
                models.Add(new UCPropertyNotifyModel { Index = 7, RGBType = RGBType.Blue, StartBitIndex = 4, EndBitIndex = 0, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// One property covers all channels: the RGBType.All write puts the same code into bits
        /// 7..5 of register 10 for red, green and blue.
        /// </summary>
        public byte RLowAshUniformity
        {
            get { return _rLowAshUniformity; }
            set
            {
                if (value == _rLowAshUniformity)
                    return;

                _rLowAshUniformity = value;

                // UI levels 0..4 map to the 3-bit codes 0, 2, 4, 6 and 7; any other level leaves
                // newValue at 0. Case 10 of SetUCPropertyValue maps 0, 2, 4, 6 and 7 back to 0..4,
                // and decodes the odd codes 1, 3 and 5 as level 0.
                byte newValue = 0;
                switch (value)
                {
                    case 0:
                        {
                            newValue = 0;
                            break;
                        }

                    case 1:
                        {
                            newValue = 2;
                            break;
                        }

                    case 2:
                        {
                            newValue = 4;
                            break;
                        }

                    case 3:
                        {
                            newValue = 6;
                            break;
                        }

                    case 4:
                        {
                            newValue = 7;
                            break;
                        }
                }

                var models = new List<UCPropertyNotifyModel>();
                models.Add(new UCPropertyNotifyModel { Index = 10, RGBType = RGBType.All, StartBitIndex = 7, EndBitIndex = 5, Value = newValue });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Shares register 18 with RTheFirstLine. This setting owns bits 6..2 and the first-line
        /// setting owns bits 1..0, so their writes never overlap, and case 18 decodes both from one
        /// word.
        /// </summary>
        public byte RTheFirstSweepDarkCompensation
        {
            get { return _rTheFirstSweepDarkCompensation; }
            set
            {
                if (value == _rTheFirstSweepDarkCompensation)
                    return;

                _rTheFirstSweepDarkCompensation = value;

                var models = new List<UCPropertyNotifyModel>();
                // Five bits from bit 6 down to bit 2, so the value ranges 0..31.
                models.Add(new UCPropertyNotifyModel { Index = 18, RGBType = RGBType.Red, StartBitIndex = 6, EndBitIndex = 2, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte GTheFirstSweepDarkCompensation
        {
            get { return _gTheFirstSweepDarkCompensation; }
            set
            {
                if (value == _gTheFirstSweepDarkCompensation)
                    return;

                _gTheFirstSweepDarkCompensation = value;

                var models = new List<UCPropertyNotifyModel>();
                // Green part of the register 18 sweep field; case 18 reads it from register.G bits
                // 6..2.
                models.Add(new UCPropertyNotifyModel { Index = 18, RGBType = RGBType.Green, StartBitIndex = 6, EndBitIndex = 2, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte BTheFirstSweepDarkCompensation
        {
            get { return _bTheFirstSweepDarkCompensation; }
            set
            {
                if (value == _bTheFirstSweepDarkCompensation)
                    return;

                _bTheFirstSweepDarkCompensation = value;

                var models = new List<UCPropertyNotifyModel>();
                // Blue part of the register 18 sweep field.
                models.Add(new UCPropertyNotifyModel { Index = 18, RGBType = RGBType.Blue, StartBitIndex = 6, EndBitIndex = 2, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte RTheFirstLine
        {
            get { return _rTheFirstLine; }
            set
            {
                if (value == _rTheFirstLine)
                    return;

                _rTheFirstLine = value;

                var models = new List<UCPropertyNotifyModel>();
                // Two bits, so the first-line value ranges 0..3.
                models.Add(new UCPropertyNotifyModel { Index = 18, RGBType = RGBType.Red, StartBitIndex = 1, EndBitIndex = 0, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte GTheFirstLine
        {
            get { return _gTheFirstLine; }
            set
            {
                if (value == _gTheFirstLine)
                    return;

                _gTheFirstLine = value;

                var models = new List<UCPropertyNotifyModel>();
                // Green first-line bits, decoded from register.G bits 1..0.
                models.Add(new UCPropertyNotifyModel { Index = 18, RGBType = RGBType.Green, StartBitIndex = 1, EndBitIndex = 0, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte BTheFirstLine
        {
            get { return _bTheFirstLine; }
            set
            {
                if (value == _bTheFirstLine)
                    return;

                _bTheFirstLine = value;

                var models = new List<UCPropertyNotifyModel>();
                // Blue first-line bits, decoded from register.B bits 1..0.
                models.Add(new UCPropertyNotifyModel { Index = 18, RGBType = RGBType.Blue, StartBitIndex = 1, EndBitIndex = 0, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte RTheFirstLineSlantsDarkCompensationTime
        {
            get { return _rTheFirstLineSlantsDarkCompensationTime; }
            set
            {
                if (value == _rTheFirstLineSlantsDarkCompensationTime)
                    return;

                _rTheFirstLineSlantsDarkCompensationTime = value;

                var models = new List<UCPropertyNotifyModel>();
                // Red part of register 8 bits 4..0, decoded by case 8 of SetUCPropertyValue.
                models.Add(new UCPropertyNotifyModel { Index = 8, RGBType = RGBType.Red, StartBitIndex = 4, EndBitIndex = 0, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte GTheFirstLineSlantsDarkCompensationTime
        {
            get { return _gTheFirstLineSlantsDarkCompensationTime; }
            set
            {
                if (value == _gTheFirstLineSlantsDarkCompensationTime)
                    return;

                _gTheFirstLineSlantsDarkCompensationTime = value;

                var models = new List<UCPropertyNotifyModel>();
                // Green part of register 8; the range is 0..31 like the red part.
                models.Add(new UCPropertyNotifyModel { Index = 8, RGBType = RGBType.Green, StartBitIndex = 4, EndBitIndex = 0, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte BTheFirstLineSlantsDarkCompensationTime
        {
            get { return _bTheFirstLineSlantsDarkCompensationTime; }
            set
            {
                if (value == _bTheFirstLineSlantsDarkCompensationTime)
                    return;

                _bTheFirstLineSlantsDarkCompensationTime = value;

                var models = new List<UCPropertyNotifyModel>();
                // Blue part of register 8.
                models.Add(new UCPropertyNotifyModel { Index = 8, RGBType = RGBType.Blue, StartBitIndex = 4, EndBitIndex = 0, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Register 49 is split into two 4-bit halves: Tuning1 in bits 7..4 and Tuning2 in bits
        /// 3..0, each ranging 0..15. Case 49 reads both halves in a single pass.
        /// </summary>
        public byte RTheFirstLineSlantsDarkCompensationTuning1
        {
            get { return _rTheFirstLineSlantsDarkCompensationTuning1; }
            set
            {
                if (value == _rTheFirstLineSlantsDarkCompensationTuning1)
                    return;

                _rTheFirstLineSlantsDarkCompensationTuning1 = value;

                var models = new List<UCPropertyNotifyModel>();
                // High nibble of the red word: value 9 sets bits 7..4 to 1001 and leaves Tuning2's
                // low nibble to its own setter.
                models.Add(new UCPropertyNotifyModel { Index = 49, RGBType = RGBType.Red, StartBitIndex = 7, EndBitIndex = 4, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte GTheFirstLineSlantsDarkCompensationTuning1
        {
            get { return _gTheFirstLineSlantsDarkCompensationTuning1; }
            set
            {
                if (value == _gTheFirstLineSlantsDarkCompensationTuning1)
                    return;

                _gTheFirstLineSlantsDarkCompensationTuning1 = value;

                var models = new List<UCPropertyNotifyModel>();
                // Green high nibble of register 49.
                models.Add(new UCPropertyNotifyModel { Index = 49, RGBType = RGBType.Green, StartBitIndex = 7, EndBitIndex = 4, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte BTheFirstLineSlantsDarkCompensationTuning1
        {
            get { return _bTheFirstLineSlantsDarkCompensationTuning1; }
            set
            {
                if (value == _bTheFirstLineSlantsDarkCompensationTuning1)
                    return;

                _bTheFirstLineSlantsDarkCompensationTuning1 = value;

                var models = new List<UCPropertyNotifyModel>();
                // Blue high nibble of register 49.
                models.Add(new UCPropertyNotifyModel { Index = 49, RGBType = RGBType.Blue, StartBitIndex = 7, EndBitIndex = 4, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The enable bit is in a different register (45, bit 4) from the value it enables (49,
        /// bits 7..4), so the two are decoded by different cases.
        /// </summary>
        public bool RTheFirstLineSlantsDarkCompensationTuning1En
        {
            get { return _rTheFirstLineSlantsDarkCompensationTuning1En; }
            set
            {
                if (value == _rTheFirstLineSlantsDarkCompensationTuning1En)
                    return;

                _rTheFirstLineSlantsDarkCompensationTuning1En = value;

                var models = new List<UCPropertyNotifyModel>();
                // A boolean goes out as 1 or 0 in a one-bit range, where the start and end bits
                // are equal.
                models.Add(new UCPropertyNotifyModel { Index = 45, RGBType = RGBType.Red, StartBitIndex = 4, EndBitIndex = 4, Value = value ? 1 : 0 });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public bool GTheFirstLineSlantsDarkCompensationTuning1En
        {
            get { return _gTheFirstLineSlantsDarkCompensationTuning1En; }
            set
            {
                if (value == _gTheFirstLineSlantsDarkCompensationTuning1En)
                    return;

                _gTheFirstLineSlantsDarkCompensationTuning1En = value;

                var models = new List<UCPropertyNotifyModel>();
                // Green enable bit in register 45.
                models.Add(new UCPropertyNotifyModel { Index = 45, RGBType = RGBType.Green, StartBitIndex = 4, EndBitIndex = 4, Value = value ? 1 : 0 });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public bool BTheFirstLineSlantsDarkCompensationTuning1En
        {
            get { return _bTheFirstLineSlantsDarkCompensationTuning1En; }
            set
            {
                if (value == _bTheFirstLineSlantsDarkCompensationTuning1En)
                    return;

                _bTheFirstLineSlantsDarkCompensationTuning1En = value;

                var models = new List<UCPropertyNotifyModel>();
                // Blue enable bit in register 45.
                models.Add(new UCPropertyNotifyModel { Index = 45, RGBType = RGBType.Blue, StartBitIndex = 4, EndBitIndex = 4, Value = value ? 1 : 0 });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte RTheFirstLineSlantsDarkCompensationTuning2
        {
            get { return _rTheFirstLineSlantsDarkCompensationTuning2; }
            set
            {
                if (value == _rTheFirstLineSlantsDarkCompensationTuning2)
                    return;

                _rTheFirstLineSlantsDarkCompensationTuning2 = value;

                var models = new List<UCPropertyNotifyModel>();
                // Low nibble of the red word of register 49.
                models.Add(new UCPropertyNotifyModel { Index = 49, RGBType = RGBType.Red, StartBitIndex = 3, EndBitIndex = 0, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte GTheFirstLineSlantsDarkCompensationTuning2
        {
            get { return _gTheFirstLineSlantsDarkCompensationTuning2; }
            set
            {
                if (value == _gTheFirstLineSlantsDarkCompensationTuning2)
                    return;

                _gTheFirstLineSlantsDarkCompensationTuning2 = value;

                var models = new List<UCPropertyNotifyModel>();
                // Green low nibble of register 49.
                models.Add(new UCPropertyNotifyModel { Index = 49, RGBType = RGBType.Green, StartBitIndex = 3, EndBitIndex = 0, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte BTheFirstLineSlantsDarkCompensationTuning2
        {
            get { return _bTheFirstLineSlantsDarkCompensationTuning2; }
            set
            {
                if (value == _bTheFirstLineSlantsDarkCompensationTuning2)
                    return;

                _bTheFirstLineSlantsDarkCompensationTuning2 = value;

                var models = new List<UCPropertyNotifyModel>();
                // Blue low nibble of register 49.
                models.Add(new UCPropertyNotifyModel { Index = 49, RGBType = RGBType.Blue, StartBitIndex = 3, EndBitIndex = 0, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Only one Tuning2 enable exists. It drives bit 3 of register 27 for all channels, next to
        /// RGradientoptimizationPro in bits 1..0 and RLowRefershMode in bits 5..4, and case 27
        /// decodes all three from the red word.
        /// </summary>
        public bool RTheFirstLineSlantsDarkCompensationTuning2En
        {
            get { return _rTheFirstLineSlantsDarkCompensationTuning2En; }
            set
            {
                if (value == _rTheFirstLineSlantsDarkCompensationTuning2En)
                    return;

                _rTheFirstLineSlantsDarkCompensationTuning2En = value;

                var models = new List<UCPropertyNotifyModel>();
                models.Add(new UCPropertyNotifyModel { Index = 27, RGBType = RGBType.All, StartBitIndex = 3, EndBitIndex = 3, Value = value ? 1 : 0 });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Per-channel coupling switch in bit 6 of register 23, decoded by case 23.
        /// </summary>
        public bool REnableCoupling
        {
            get { return _rEnableCoupling; }
            set
            {
                if (value == _rEnableCoupling)
                    return;

                _rEnableCoupling = value;

                var models = new List<UCPropertyNotifyModel>();
                // Sent as 1 or 0 into bit 6 of the red word.
                models.Add(new UCPropertyNotifyModel { Index = 23, RGBType = RGBType.Red, StartBitIndex = 6, EndBitIndex = 6, Value = value ? 1 : 0 });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public bool GEnableCoupling
        {
            get { return _gEnableCoupling; }
            set
            {
                if (value == _gEnableCoupling)
                    return;

                _gEnableCoupling = value;

                var models = new List<UCPropertyNotifyModel>();
                // Green coupling bit of register 23.
                models.Add(new UCPropertyNotifyModel { Index = 23, RGBType = RGBType.Green, StartBitIndex = 6, EndBitIndex = 6, Value = value ? 1 : 0 });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public bool BEnableCoupling
        {
            get { return _bEnableCoupling; }
            set
            {
                if (value == _bEnableCoupling)
                    return;

                _bEnableCoupling = value;

                var models = new List<UCPropertyNotifyModel>();
                // Blue coupling bit of register 23.
                models.Add(new UCPropertyNotifyModel { Index = 23, RGBType = RGBType.Blue, StartBitIndex = 6, EndBitIndex = 6, Value = value ? 1 : 0 });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 最大耦合电压
        /// </summary>
        public int MaxCoupling
        {
            get
            {
                // Reads the ceiling live from bits 7..0 of RegisterList[5].R on every access and
                // stores it in _maxCoupling as a side effect, so RegisterList must be set and hold
                // at least six entries. The setter only overwrites the cache until the next read.
                _maxCoupling = (int)UIntOperation.GetBitsValue(RegisterList[5].R, 7, 0);
                return _maxCoupling;
            }

            set
            {
                _maxCoupling = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 串扰调整
        /// </summary>
        public byte RCrossCouplingToAdjust
        {
            get { return _rCrossCouplingToAdjust; }
            set
            {
                if (value == _rCrossCouplingToAdjust)
                    return;

                _rCrossCouplingToAdjust = value;

                // A value above the cached ceiling is cut to it, and the clamp reads MaxCoupling
                // afresh. With a ceiling of 200, an input of 230 is stored and written to register
                // 6 bits 7..0 as 200.
                if (_rCrossCouplingToAdjust > _maxCoupling)
                {
                    value = (byte)MaxCoupling;
                    _rCrossCouplingToAdjust = (byte)MaxCoupling;
                }

                var models = new List<UCPropertyNotifyModel>();
                // value was replaced by the clamped number above, so the register receives the
                // same number the field now holds.
                models.Add(new UCPropertyNotifyModel { Index = 6, RGBType = RGBType.Red, StartBitIndex = 7, EndBitIndex = 0, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte GCrossCouplingToAdjust
        {
            get { return _gCrossCouplingToAdjust; }
            set
            {
                if (value == _gCrossCouplingToAdjust)
                    return;

                _gCrossCouplingToAdjust = value;

                // The same clamp applies to the green channel, against the same register 5 ceiling
                // shared by all channels.
                if (_gCrossCouplingToAdjust > _maxCoupling)
                {
                    value = (byte)MaxCoupling;
                    _gCrossCouplingToAdjust = (byte)MaxCoupling;
                }

                var models = new List<UCPropertyNotifyModel>();
                models.Add(new UCPropertyNotifyModel { Index = 6, RGBType = RGBType.Green, StartBitIndex = 7, EndBitIndex = 0, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte BCrossCouplingToAdjust
        {
            get { return _bCrossCouplingToAdjust; }
            set
            {
                if (value == _bCrossCouplingToAdjust)
                    return;

                _bCrossCouplingToAdjust = value;

                // The blue channel is clamped like red and green.
                if (_bCrossCouplingToAdjust > _maxCoupling) //避免最大电压超过255不生效
                {
                    value = (byte)MaxCoupling;
                    _bCrossCouplingToAdjust = (byte)MaxCoupling;
                }

                var models = new List<UCPropertyNotifyModel>();
                models.Add(new UCPropertyNotifyModel { Index = 6, RGBType = RGBType.Blue, StartBitIndex = 7, EndBitIndex = 0, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Second coupling adjustment in bits 6..2 of register 34 (0..31), decoded by case 34.
        /// </summary>
        public byte RCouplingToAdjust2
        {
            get { return _rCouplingToAdjust2; }
            set
            {
                if (value == _rCouplingToAdjust2)
                    return;

                _rCouplingToAdjust2 = value;

                var models = new List<UCPropertyNotifyModel>();
                // Red part of the register 34 field.
                models.Add(new UCPropertyNotifyModel { Index = 34, RGBType = RGBType.Red, StartBitIndex = 6, EndBitIndex = 2, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte GCouplingToAdjust2
        {
            get { return _gCouplingToAdjust2; }
            set
            {
                if (value == _gCouplingToAdjust2)
                    return;

                _gCouplingToAdjust2 = value;

                var models = new List<UCPropertyNotifyModel>();
                // Green part of the register 34 field.
                models.Add(new UCPropertyNotifyModel { Index = 34, RGBType = RGBType.Green, StartBitIndex = 6, EndBitIndex = 2, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte BCouplingToAdjust2
        {
            get { return _bCouplingToAdjust2; }
            set
            {
                if (value == _bCouplingToAdjust2)
                    return;

                _bCouplingToAdjust2 = value;

                var models = new List<UCPropertyNotifyModel>();
                // Blue part of the register 34 field.
                models.Add(new UCPropertyNotifyModel { Index = 34, RGBType = RGBType.Blue, StartBitIndex = 6, EndBitIndex = 2, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Per-channel enable for the coupling adjustment, in bit 5 of register 22, decoded by case
        /// 22.
        /// </summary>
        public bool REnableCouplingToAdjust
        {
            get { return _rEnableCouplingToAdjust; }
            set
            {
                if (value == _rEnableCouplingToAdjust)
                    return;

                _rEnableCouplingToAdjust = value;

                var models = new List<UCPropertyNotifyModel>();
                // Red enable bit of register 22.
                models.Add(new UCPropertyNotifyModel { Index = 22, RGBType = RGBType.Red, StartBitIndex = 5, EndBitIndex = 5, Value = value ? 1 : 0 });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public bool GEnableCouplingToAdjust
        {
            get { return _gEnableCouplingToAdjust; }
            set
            {
                if (value == _gEnableCouplingToAdjust)
                    return;

                _gEnableCouplingToAdjust = value;

                var models = new List<UCPropertyNotifyModel>();
                // Green enable bit of register 22.
                models.Add(new UCPropertyNotifyModel { Index = 22, RGBType = RGBType.Green, StartBitIndex = 5, EndBitIndex = 5, Value = value ? 1 : 0 });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public bool BEnableCouplingToAdjust
        {
            get { return _bEnableCouplingToAdjust; }
            set
            {
                if (value == _bEnableCouplingToAdjust)
                    return;

                _bEnableCouplingToAdjust = value;

                var models = new List<UCPropertyNotifyModel>();
                // Blue enable bit of register 22.
                models.Add(new UCPropertyNotifyModel { Index = 22, RGBType = RGBType.Blue, StartBitIndex = 5, EndBitIndex = 5, Value = value ? 1 : 0 });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The user level 1..8 is stored in the field, while bits 7..5 of register 20 receive the
        /// code from GetSlowOpenNewValue.
        /// </summary>
        public byte RSlowOpen
        {
            get { return _rSlowOpen; }
            set
            {
                if (value == _rSlowOpen)
                    return;

                _rSlowOpen = value;

                // Level 5 becomes code 1, so the field and the register bits differ for most
                // levels.
                var newValue = GetSlowOpenNewValue(value);
                var models = new List<UCPropertyNotifyModel>();
                models.Add(new UCPropertyNotifyModel { Index = 20, RGBType = RGBType.Red, StartBitIndex = 7, EndBitIndex = 5, Value = newValue });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Maps slow-open level 1..8 to a 3-bit code: levels 1..4 give the even codes 0, 2, 4, 6
        /// and levels 5..8 give the odd codes 1, 3, 5, 7. Any level outside 1..8, including 0,
        /// falls through to code 0, the same code as level 1.
        /// </summary>
        private int GetSlowOpenNewValue(byte value)
        {
            var newValue = 0;
            switch (value)
            {
                case 1:
                    {
                        newValue = 0;
                        break;
                    }

                case 2:
                    {
                        newValue = 2;
                        break;
                    }

                case 3:
                    {
                        newValue = 4;
                        break;
                    }

                case 4:
                    {
                        newValue = 6;
                        break;
                    }

                case 5:
                    {
                        newValue = 1;
                        break;
                    }

                case 6:
                    {
                        newValue = 3;
                        break;
                    }

                case 7:
                    {
                        newValue = 5;
                        break;
                    }

                case 8:
                    {
                        newValue = 7;
                        break;
                    }
            }

            return newValue;
        }

        /// <summary>
        /// Inverse of GetSlowOpenNewValue for every 3-bit code: code 5 gives level 7, and
        /// GetSlowOpenNewValue(7) gives 5 again. The initial 1 would only remain for a code above
        /// 7, which three bits cannot hold.
        /// </summary>
        private byte GetSlowOpenNewValueBack(byte value)
        {
            var newValue = (int)1;
            switch (value)
            {
                case 0:
                    {
                        newValue = 1;
                        break;
                    }

                case 1:
                    {
                        newValue = 5;
                        break;
                    }

                case 2:
                    {
                        newValue = 2;
                        break;
                    }

                case 3:
                    {
                        newValue = 6;
                        break;
                    }

                case 4:
                    {
                        newValue = 3;
                        break;
                    }

                case 5:
                    {
                        newValue = 7;
                        break;
                    }

                case 6:
                    {
                        newValue = 4;
                        break;
                    }

                case 7:
                    {
                        newValue = 8;
                        break;
                    }
            }

            return (byte)newValue;
        }

        public byte GSlowOpen
        {
            get { return _gSlowOpen; }
            set
            {
                if (value == _gSlowOpen)
                    return;

                _gSlowOpen = value;

                // Green uses the same level-to-code table as red.
                var newValue = GetSlowOpenNewValue(value);
                var models = new List<UCPropertyNotifyModel>();
                models.Add(new UCPropertyNotifyModel { Index = 20, RGBType = RGBType.Green, StartBitIndex = 7, EndBitIndex = 5, Value = newValue });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte BSlowOpen
        {
            get { return _bSlowOpen; }
            set
            {
                if (value == _bSlowOpen)
                    return;

                _bSlowOpen = value;

                // Blue uses the same level-to-code table as red.
                var newValue = GetSlowOpenNewValue(value);
                var models = new List<UCPropertyNotifyModel>();
                models.Add(new UCPropertyNotifyModel { Index = 20, RGBType = RGBType.Blue, StartBitIndex = 7, EndBitIndex = 5, Value = newValue });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Knee voltage in bits 3..2 of register 20 (0..3). Its bits sit beside the slow-open code,
        /// and case 20 decodes both.
        /// </summary>
        public byte RKneeVoltage
        {
            get { return _rKneeVoltage; }
            set
            {
                if (value == _rKneeVoltage)
                    return;

                _rKneeVoltage = value;

                var models = new List<UCPropertyNotifyModel>();
                // Red knee bits, written without remapping.
                models.Add(new UCPropertyNotifyModel { Index = 20, RGBType = RGBType.Red, StartBitIndex = 3, EndBitIndex = 2, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte GKneeVoltage
        {
            get { return _gKneeVoltage; }
            set
            {
                if (value == _gKneeVoltage)
                    return;

                _gKneeVoltage = value;

                var models = new List<UCPropertyNotifyModel>();
                // Green knee bits of register 20.
                models.Add(new UCPropertyNotifyModel { Index = 20, RGBType = RGBType.Green, StartBitIndex = 3, EndBitIndex = 2, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte BKneeVoltage
        {
            get { return _bKneeVoltage; }
            set
            {
                if (value == _bKneeVoltage)
                    return;

                _bKneeVoltage = value;

                var models = new List<UCPropertyNotifyModel>();
                // Blue knee bits of register 20.
                models.Add(new UCPropertyNotifyModel { Index = 20, RGBType = RGBType.Blue, StartBitIndex = 3, EndBitIndex = 2, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// A single switch for both bits 1..0 of register 27: true writes 3 (both bits set) and
        /// false writes 0. On reading, any nonzero pair (1, 2 or 3) counts as on.
        /// </summary>
        public bool RGradientoptimizationPro
        {
            get { return _rGradientoptimizationPro; }
            set
            {
                if (value == _rGradientoptimizationPro)
                    return;

                _rGradientoptimizationPro = value;

                var models = new List<UCPropertyNotifyModel>();
                models.Add(new UCPropertyNotifyModel { Index = 27, RGBType = RGBType.All, StartBitIndex = 1, EndBitIndex = 0, Value = value ? 3 : 0 });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The 5-bit compensation value is split across two registers, and both halves are sent in
        /// the same batch.
        /// </summary>
        public byte RLowAshColorCompensation
        {
            get { return _rLowAshColorCompensation; }
            set
            {
                if (value == _rLowAshColorCompensation)
                    return;

                _rLowAshColorCompensation = value;

                var models = new List<UCPropertyNotifyModel>();
                // The low nibble goes to register 26 bits 3..0 and bit 4 goes to register 9 bit 4.
                // For example, value 21 (0x15) sends 5 to register 26 and 1 to register 9.
                models.Add(new UCPropertyNotifyModel { Index = 26, RGBType = RGBType.Red, StartBitIndex = 3, EndBitIndex = 0, Value = value & 0xf });
                models.Add(new UCPropertyNotifyModel { Index = 9, RGBType = RGBType.Red, StartBitIndex = 4, EndBitIndex = 4, Value = (value & 0x10) >> 4 });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte GLowAshColorCompensation
        {
            get { return _gLowAshColorCompensation; }
            set
            {
                if (value == _gLowAshColorCompensation)
                    return;

                _gLowAshColorCompensation = value;

                var models = new List<UCPropertyNotifyModel>();
                // Green value split the same way over registers 26 and 9.
                models.Add(new UCPropertyNotifyModel { Index = 26, RGBType = RGBType.Green, StartBitIndex = 3, EndBitIndex = 0, Value = value & 0xf });
                models.Add(new UCPropertyNotifyModel { Index = 9, RGBType = RGBType.Green, StartBitIndex = 4, EndBitIndex = 4, Value = (value & 0x10) >> 4 });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte BLowAshColorCompensation
        {
            get { return _bLowAshColorCompensation; }
            set
            {
                if (value == _bLowAshColorCompensation)
                    return;

                _bLowAshColorCompensation = value;

                var models = new List<UCPropertyNotifyModel>();
                // Blue value split the same way over registers 26 and 9.
                models.Add(new UCPropertyNotifyModel { Index = 26, RGBType = RGBType.Blue, StartBitIndex = 3, EndBitIndex = 0, Value = value & 0xf });
                models.Add(new UCPropertyNotifyModel { Index = 9, RGBType = RGBType.Blue, StartBitIndex = 4, EndBitIndex = 4, Value = (value & 0x10) >> 4 });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte RLowRefershMode
        {
            get { return _rLowRefershMode; }
            set
            {
                if (value == _rLowRefershMode)
                    return;

                _rLowRefershMode = value;

                var models = new List<UCPropertyNotifyModel>();
                // UI modes 1, 2 and 3 become field codes 0, 1 and 3; code 2 is never produced.
                // Case 27 adds 1 to the field and turns 4 into 3, so codes 0, 1, 2 and 3 read back
                // as modes 1, 2, 3 and 3.
                models.Add(new UCPropertyNotifyModel { Index = 27, RGBType = RGBType.All, StartBitIndex = 5, EndBitIndex = 4, Value = (value - 1) == 2 ? 3 : (value - 1) });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Value in bits 5..4 of register 55 (0..3), decoded by case 55 together with the low-gray
        /// state.
        /// </summary>
        public byte REleAmend
        {
            get { return _rEleAmend; }
            set
            {
                if (value == _rEleAmend)
                    return;

                _rEleAmend = value;

                var models = new List<UCPropertyNotifyModel>();
                // Red bits 5..4 of register 55.
                models.Add(new UCPropertyNotifyModel { Index = 55, RGBType = RGBType.Red, StartBitIndex = 5, EndBitIndex = 4, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte GEleAmend
        {
            get { return _gEleAmend; }
            set
            {
                if (value == _gEleAmend)
                    return;

                _gEleAmend = value;

                var models = new List<UCPropertyNotifyModel>();
                // Green bits 5..4 of register 55.
                models.Add(new UCPropertyNotifyModel { Index = 55, RGBType = RGBType.Green, StartBitIndex = 5, EndBitIndex = 4, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte BEleAmend
        {
            get { return _bEleAmend; }
            set
            {
                if (value == _bEleAmend)
                    return;

                _bEleAmend = value;

                var models = new List<UCPropertyNotifyModel>();
                // Blue bits 5..4 of register 55.
                models.Add(new UCPropertyNotifyModel { Index = 55, RGBType = RGBType.Blue, StartBitIndex = 5, EndBitIndex = 4, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public bool RLowAdujustEn
        {
            get { return _rLowAdujustEn; }
            set
            {
                if (value == _rLowAdujustEn)
                    return;

                _rLowAdujustEn = value;

                var models = new List<UCPropertyNotifyModel>();
                // Bit 3 of register 31 for all channels. Case 31 reads it from the red word and,
                // in the same case, restores VerticalImprove from bits 6..5.
                models.Add(new UCPropertyNotifyModel { Index = 31, RGBType = RGBType.All, StartBitIndex = 3, EndBitIndex = 3, Value = value ? 1 : 0 });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte RLowAdujust1
        {
            get { return _rLowAdujust1; }
            set
            {
                if (value == _rLowAdujust1)
                    return;

                _rLowAdujust1 = value;

                var models = new List<UCPropertyNotifyModel>();
                // Low nibble of register 46 (0..15); RLowAdujust2 owns the high nibble of the same
                // word.
                models.Add(new UCPropertyNotifyModel { Index = 46, RGBType = RGBType.Red, StartBitIndex = 3, EndBitIndex = 0, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte GLowAdujust1
        {
            get { return _gLowAdujust1; }
            set
            {
                if (value == _gLowAdujust1)
                    return;

                _gLowAdujust1 = value;

                var models = new List<UCPropertyNotifyModel>();
                // Green low nibble of register 46.
                models.Add(new UCPropertyNotifyModel { Index = 46, RGBType = RGBType.Green, StartBitIndex = 3, EndBitIndex = 0, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte BLowAdujust1
        {
            get { return _bLowAdujust1; }
            set
            {
                if (value == _bLowAdujust1)
                    return;

                _bLowAdujust1 = value;

                var models = new List<UCPropertyNotifyModel>();
                // Blue low nibble of register 46.
                models.Add(new UCPropertyNotifyModel { Index = 46, RGBType = RGBType.Blue, StartBitIndex = 3, EndBitIndex = 0, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte RLowAdujust2
        {
            get { return _rLowAdujust2; }
            set
            {
                if (value == _rLowAdujust2)
                    return;

                _rLowAdujust2 = value;

                var models = new List<UCPropertyNotifyModel>();
                // High nibble of register 46; value 12 sets bits 7..4 to 1100.
                models.Add(new UCPropertyNotifyModel { Index = 46, RGBType = RGBType.Red, StartBitIndex = 7, EndBitIndex = 4, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte GLowAdujust2
        {
            get { return _gLowAdujust2; }
            set
            {
                if (value == _gLowAdujust2)
                    return;

                _gLowAdujust2 = value;

                var models = new List<UCPropertyNotifyModel>();
                // Green high nibble of register 46.
                models.Add(new UCPropertyNotifyModel { Index = 46, RGBType = RGBType.Green, StartBitIndex = 7, EndBitIndex = 4, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte BLowAdujust2
        {
            get { return _bLowAdujust2; }
            set
            {
                if (value == _bLowAdujust2)
                    return;

                _bLowAdujust2 = value;

                var models = new List<UCPropertyNotifyModel>();
                // Blue high nibble of register 46.
                models.Add(new UCPropertyNotifyModel { Index = 46, RGBType = RGBType.Blue, StartBitIndex = 7, EndBitIndex = 4, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte RLowAdujust3
        {
            get { return _rLowAdujust3; }
            set
            {
                if (value == _rLowAdujust3)
                    return;

                _rLowAdujust3 = value;

                var models = new List<UCPropertyNotifyModel>();
                // Low nibble of register 47, paired with RLowAdujust4 in the high nibble.
                models.Add(new UCPropertyNotifyModel { Index = 47, RGBType = RGBType.Red, StartBitIndex = 3, EndBitIndex = 0, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte GLowAdujust3
        {
            get { return _gLowAdujust3; }
            set
            {
                if (value == _gLowAdujust3)
                    return;

                _gLowAdujust3 = value;

                var models = new List<UCPropertyNotifyModel>();
                // Green low nibble of register 47.
                models.Add(new UCPropertyNotifyModel { Index = 47, RGBType = RGBType.Green, StartBitIndex = 3, EndBitIndex = 0, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte BLowAdujust3
        {
            get { return _bLowAdujust3; }
            set
            {
                if (value == _bLowAdujust3)
                    return;

                _bLowAdujust3 = value;

                var models = new List<UCPropertyNotifyModel>();
                // Blue low nibble of register 47.
                models.Add(new UCPropertyNotifyModel { Index = 47, RGBType = RGBType.Blue, StartBitIndex = 3, EndBitIndex = 0, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte RLowAdujust4
        {
            get { return _rLowAdujust4; }
            set
            {
                if (value == _rLowAdujust4)
                    return;

                _rLowAdujust4 = value;

                var models = new List<UCPropertyNotifyModel>();
                // High nibble of register 47.
                models.Add(new UCPropertyNotifyModel { Index = 47, RGBType = RGBType.Red, StartBitIndex = 7, EndBitIndex = 4, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte GLowAdujust4
        {
            get { return _gLowAdujust4; }
            set
            {
                if (value == _gLowAdujust4)
                    return;

                _gLowAdujust4 = value;

                var models = new List<UCPropertyNotifyModel>();
                // Green high nibble of register 47.
                models.Add(new UCPropertyNotifyModel { Index = 47, RGBType = RGBType.Green, StartBitIndex = 7, EndBitIndex = 4, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte BLowAdujust4
        {
            get { return _bLowAdujust4; }
            set
            {
                if (value == _bLowAdujust4)
                    return;

                _bLowAdujust4 = value;

                var models = new List<UCPropertyNotifyModel>();
                // Blue high nibble of register 47.
                models.Add(new UCPropertyNotifyModel { Index = 47, RGBType = RGBType.Blue, StartBitIndex = 7, EndBitIndex = 4, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte RLowAdujust5
        {
            get { return _rLowAdujust5; }
            set
            {
                if (value == _rLowAdujust5)
                    return;

                _rLowAdujust5 = value;

                var models = new List<UCPropertyNotifyModel>();
                // Low nibble of register 48; the high nibble is not used by any property here.
                models.Add(new UCPropertyNotifyModel { Index = 48, RGBType = RGBType.Red, StartBitIndex = 3, EndBitIndex = 0, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte GLowAdujust5
        {
            get { return _gLowAdujust5; }
            set
            {
                if (value == _gLowAdujust5)
                    return;

                _gLowAdujust5 = value;

                var models = new List<UCPropertyNotifyModel>();
                // Green low nibble of register 48.
                models.Add(new UCPropertyNotifyModel { Index = 48, RGBType = RGBType.Green, StartBitIndex = 3, EndBitIndex = 0, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte BLowAdujust5
        {
            get { return _bLowAdujust5; }
            set
            {
                if (value == _bLowAdujust5)
                    return;

                _bLowAdujust5 = value;

                var models = new List<UCPropertyNotifyModel>();
                // Blue low nibble of register 48.
                models.Add(new UCPropertyNotifyModel { Index = 48, RGBType = RGBType.Blue, StartBitIndex = 3, EndBitIndex = 0, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte RLowGray
        {
            get { return _rLowGray; }
            set
            {
                if (value == _rLowGray)
                    return;

                _rLowGray = value;

                var models = new List<UCPropertyNotifyModel>();
                // Only two states reach the 2-bit field: value 2 writes 2 and any other value
                // writes 1. Case 55 reads 2 as 2 and everything else as 1, so field values 0 and 3
                // show as 1.
                models.Add(new UCPropertyNotifyModel { Index = 55, RGBType = RGBType.Red, StartBitIndex = 2, EndBitIndex = 1, Value = value == 2 ? 2 : 1 });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte GLowGray
        {
            get { return _gLowGray; }
            set
            {
                if (value == _gLowGray)
                    return;

                _gLowGray = value;

                var models = new List<UCPropertyNotifyModel>();
                // Green field of register 55, using the same two-state rule.
                models.Add(new UCPropertyNotifyModel { Index = 55, RGBType = RGBType.Green, StartBitIndex = 2, EndBitIndex = 1, Value = value == 2 ? 2 : 1 });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte BLowGray
        {
            get { return _bLowGray; }
            set
            {
                if (value == _bLowGray)
                    return;

                _bLowGray = value;

                var models = new List<UCPropertyNotifyModel>();
                // Blue field of register 55, using the same two-state rule.
                models.Add(new UCPropertyNotifyModel { Index = 55, RGBType = RGBType.Blue, StartBitIndex = 2, EndBitIndex = 1, Value = value == 2 ? 2 : 1 });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte RVerticalImprove
        {
            get { return _rVerticalImprove; }
            set
            {
                if (value == _rVerticalImprove)
                    return;

                _rVerticalImprove = value;

                var models = new List<UCPropertyNotifyModel>();
                // One option drives four fields. Option 1 writes register 25 bits 6..5 = 2,
                // register 31 bits 6..5 = 0, register 35 bit 7 = 0 and bits 4..3 = 0. Option 2
                // writes 0, 1, 1 and 3. Any other option, for example 3, writes 0, 2, 0 and 0.
                int tmp = value == 2 ? 1 : 2;
                models.Add(new UCPropertyNotifyModel { Index = 25, RGBType = RGBType.Red, StartBitIndex = 6, EndBitIndex = 5, Value = value == 1 ? 2 : 0 });
                // Register 31 is the only field case 31 decodes, as bits 6..5 plus one: 0 gives
                // option 1, 1 gives option 2 and 2 gives option 3, which matches what each option
                // writes here.
                models.Add(new UCPropertyNotifyModel { Index = 31, RGBType = RGBType.Red, StartBitIndex = 6, EndBitIndex = 5, Value = value == 1 ? 0 : tmp });
                models.Add(new UCPropertyNotifyModel { Index = 35, RGBType = RGBType.Red, StartBitIndex = 7, EndBitIndex = 7, Value = value == 2 ? 1 : 0 });
                models.Add(new UCPropertyNotifyModel { Index = 35, RGBType = RGBType.Red, StartBitIndex = 4, EndBitIndex = 3, Value = value == 2 ? 3 : 0 });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte GVerticalImprove
        {
            get { return _gVerticalImprove; }
            set
            {
                if (value == _gVerticalImprove)
                    return;

                _gVerticalImprove = value;

                var models = new List<UCPropertyNotifyModel>();
                // Green uses the same four-field table as red.
                int tmp = value == 2 ? 1 : 2;
                models.Add(new UCPropertyNotifyModel { Index = 25, RGBType = RGBType.Green, StartBitIndex = 6, EndBitIndex = 5, Value = value == 1 ? 2 : 0 });
                models.Add(new UCPropertyNotifyModel { Index = 31, RGBType = RGBType.Green, StartBitIndex = 6, EndBitIndex = 5, Value = value == 1 ? 0 : tmp });
                models.Add(new UCPropertyNotifyModel { Index = 35, RGBType = RGBType.Green, StartBitIndex = 7, EndBitIndex = 7, Value = value == 2 ? 1 : 0 });
                models.Add(new UCPropertyNotifyModel { Index = 35, RGBType = RGBType.Green, StartBitIndex = 4, EndBitIndex = 3, Value = value == 2 ? 3 : 0 });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte BVerticalImprove
        {
            get { return _bVerticalImprove; }
            set
            {
                if (value == _bVerticalImprove)
                    return;

                _bVerticalImprove = value;

                var models = new List<UCPropertyNotifyModel>();
                // Blue uses the same four-field table as red.
                int tmp = value == 2 ? 1 : 2;
                models.Add(new UCPropertyNotifyModel { Index = 25, RGBType = RGBType.Blue, StartBitIndex = 6, EndBitIndex = 5, Value = value == 1 ? 2 : 0 });
                models.Add(new UCPropertyNotifyModel { Index = 31, RGBType = RGBType.Blue, StartBitIndex = 6, EndBitIndex = 5, Value = value == 1 ? 0 : tmp });
                models.Add(new UCPropertyNotifyModel { Index = 35, RGBType = RGBType.Blue, StartBitIndex = 7, EndBitIndex = 7, Value = value == 2 ? 1 : 0 });
                models.Add(new UCPropertyNotifyModel { Index = 35, RGBType = RGBType.Blue, StartBitIndex = 4, EndBitIndex = 3, Value = value == 2 ? 3 : 0 });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public bool RTestGainEn
        {
            get { return _rTestGainEn; }
            set
            {
                if (value == _rTestGainEn)
                    return;

                _rTestGainEn = value;

                var models = new List<UCPropertyNotifyModel>();
                // Sets bit 7 of both register 2 and register 3 for all channels. Case 2 reads it
                // back from the red word of register 2 only.
                models.Add(new UCPropertyNotifyModel { Index = 2, RGBType = RGBType.All, StartBitIndex = 7, EndBitIndex = 7, Value = value ? 1 : 0 });
                models.Add(new UCPropertyNotifyModel { Index = 3, RGBType = RGBType.All, StartBitIndex = 7, EndBitIndex = 7, Value = value ? 1 : 0 });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte RScanType
        {
            get { return _rScanType; }
            set
            {
                if (value == _rScanType)
                    return;

                _rScanType = value;

                var models = new List<UCPropertyNotifyModel>();
                // Six bits, 0..63. SetRegisterDefaultValue writes the cabinet scan type minus one
                // into this same field for all channels.
                models.Add(new UCPropertyNotifyModel { Index = 0, RGBType = RGBType.Red, StartBitIndex = 5, EndBitIndex = 0, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte GScanType
        {
            get { return _gScanType; }
            set
            {
                if (value == _gScanType)
                    return;

                _gScanType = value;

                var models = new List<UCPropertyNotifyModel>();
                // Green scan-type bits of register 0.
                models.Add(new UCPropertyNotifyModel { Index = 0, RGBType = RGBType.Green, StartBitIndex = 5, EndBitIndex = 0, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        public byte BScanType
        {
            get { return _bScanType; }
            set
            {
                if (value == _bScanType)
                    return;

                _bScanType = value;

                var models = new List<UCPropertyNotifyModel>();
                // Blue scan-type bits of register 0.
                models.Add(new UCPropertyNotifyModel { Index = 0, RGBType = RGBType.Blue, StartBitIndex = 5, EndBitIndex = 0, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Bit 1 of register 16 for all channels. OnUnSetConfig also reads this property to choose
        /// the bytes it sends to the scan boards.
        /// </summary>
        public bool FailureLEDEliminationEn
        {
            get { return _failureLEDEliminationEn; }
            set
            {
                if (_failureLEDEliminationEn == value)
                    return;

                _failureLEDEliminationEn = value;

                var models = new List<UCPropertyNotifyModel>();
                // Convert.ToByte turns true into 1 and false into 0.
                models.Add(new UCPropertyNotifyModel { Index = 16, RGBType = RGBType.All, StartBitIndex = 1, EndBitIndex = 1, Value = Convert.ToByte(_failureLEDEliminationEn) });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Replaced as a whole collection by InitBlackScreenModeList, including on every language
        /// switch.
        /// </summary>
        public ObservableCollection<string> BlackScreenEnergyList
        {
            get { return _blackScreenEnergyList; }
            set
            {
                _blackScreenEnergyList = value;
                RaisePropertyChanged();
            }
        }

        public int SelectedEnergyModeR
        {
            get { return _selectedEnergyModeR; }
            set
            {
                if (value == _selectedEnergyModeR)
                    return;

                _selectedEnergyModeR = value;

                // Skipped during UpdateLanguage, so the temporary +1 selection and its restore
                // never touch the register bits.
                if (!_isEnableLanguage)
                {
                    // The combo index 0..2 is spread over two flags: 2 sets both R0 and R1, 1 sets
                    // only R0, and any other value clears both.
                    if (value == 2)
                    {
                        // Each sub-setter recomputes _selectedEnergyModeR from the flags. Going
                        // from 0 to 2 passes through 1 once R0 is set and settles on 2 once R1 is
                        // set.
                        SelectedEnergyModeR0 = 1;
                        SelectedEnergyModeR1 = 1;
                    }
                    else if (value == 1)
                    {
                        SelectedEnergyModeR0 = 1;
                        SelectedEnergyModeR1 = 0;
                    }
                    else
                    {
                        SelectedEnergyModeR0 = 0;
                        SelectedEnergyModeR1 = 0;
                    }
                }

                RaisePropertyChanged();
            }
        }

        public int SelectedEnergyModeG
        {
            get { return _selectedEnergyModeG; }
            set
            {
                if (value == _selectedEnergyModeG)
                    return;

                _selectedEnergyModeG = value;

                // Green combo index spread over the G0 and G1 flags, with the same table as red.
                if (!_isEnableLanguage)
                {
                    if (value == 2)
                    {
                        SelectedEnergyModeG0 = 1;
                        SelectedEnergyModeG1 = 1;
                    }
                    else if (value == 1)
                    {
                        SelectedEnergyModeG0 = 1;
                        SelectedEnergyModeG1 = 0;
                    }
                    else
                    {
                        SelectedEnergyModeG0 = 0;
                        SelectedEnergyModeG1 = 0;
                    }
                }

                RaisePropertyChanged();
            }
        }

        public int SelectedEnergyModeB
        {
            get { return _selectedEnergyModeB; }
            set
            {
                if (value == _selectedEnergyModeB)
                    return;

                _selectedEnergyModeB = value;

                // Blue combo index spread over the B0 and B1 flags, with the same table as red.
                if (!_isEnableLanguage)
                {
                    if (value == 2)
                    {
                        SelectedEnergyModeB0 = 1;
                        SelectedEnergyModeB1 = 1;
                    }
                    else if (value == 1)
                    {
                        SelectedEnergyModeB0 = 1;
                        SelectedEnergyModeB1 = 0;
                    }
                    else
                    {
                        SelectedEnergyModeB0 = 0;
                        SelectedEnergyModeB1 = 0;
                    }
                }

                RaisePropertyChanged();
            }
        }

        public int SelectedEnergyModeR0
        {
            get { return _selectedEnergyModeR0; }
            set
            {
                if (value == _selectedEnergyModeR0)
                    return;

                _selectedEnergyModeR0 = value;
                var models = new List<UCPropertyNotifyModel>();
                // The same flag goes into two bits of register 13, bits 2 and 4; any positive
                // value counts as 1.
                models.Add(new UCPropertyNotifyModel { Index = 13, RGBType = RGBType.Red, StartBitIndex = 2, EndBitIndex = 2, Value = (byte)(value > 0 ? 1 : 0) });
                models.Add(new UCPropertyNotifyModel { Index = 13, RGBType = RGBType.Red, StartBitIndex = 4, EndBitIndex = 4, Value = (byte)(value > 0 ? 1 : 0) });
                this.UCPropertyNotify?.Invoke(models);

                // Recomputes the combined selection, so the combo follows a flag changed through
                // SetUCPropertyValue. There is no PropertyChanged for R0 itself.
                GetSelectedEnergyModeR();
            }
        }

        public int SelectedEnergyModeR1
        {
            get { return _selectedEnergyModeR1; }
            set
            {
                if (value == _selectedEnergyModeR1)
                    return;

                _selectedEnergyModeR1 = value;
                var models = new List<UCPropertyNotifyModel>();
                // The second flag is bit 6 of register 35, set only for the third combo entry.
                models.Add(new UCPropertyNotifyModel { Index = 35, RGBType = RGBType.Red, StartBitIndex = 6, EndBitIndex = 6, Value = (byte)(value > 0 ? 1 : 0) });
                this.UCPropertyNotify?.Invoke(models);

                GetSelectedEnergyModeR();
            }
        }

        /// <summary>
        /// R1 takes priority: R1 = 1 gives 2 even when R0 is 0, R0 = 1 with R1 = 0 gives 1, and
        /// anything else gives 0. The field is written directly, which avoids re-entering the
        /// combined setter and its flag writes, and the change is then raised by name.
        /// </summary>
        private void GetSelectedEnergyModeR()
        {
            if (SelectedEnergyModeR1 == 1)
            {
                _selectedEnergyModeR = 2;
            }
            else
            {
                if (SelectedEnergyModeR0 == 1)
                {
                    _selectedEnergyModeR = 1;
                }
                else
                {
                    _selectedEnergyModeR = 0;
                }
            }
            RaisePropertyChanged("SelectedEnergyModeR");
        }

        public int SelectedEnergyModeG0
        {
            get { return _selectedEnergyModeG0; }
            set
            {
                if (value == _selectedEnergyModeG0)
                    return;

                _selectedEnergyModeG0 = value;

                var models = new List<UCPropertyNotifyModel>();
                // Green flag into bits 2 and 4 of register 13.
                models.Add(new UCPropertyNotifyModel { Index = 13, RGBType = RGBType.Green, StartBitIndex = 2, EndBitIndex = 2, Value = (byte)(value > 0 ? 1 : 0) });
                models.Add(new UCPropertyNotifyModel { Index = 13, RGBType = RGBType.Green, StartBitIndex = 4, EndBitIndex = 4, Value = (byte)(value > 0 ? 1 : 0) });
                this.UCPropertyNotify?.Invoke(models);

                GetSelectedEnergyModeG();
            }
        }

        public int SelectedEnergyModeG1
        {
            get { return _selectedEnergyModeG1; }
            set
            {
                if (value == _selectedEnergyModeG1)
                    return;

                _selectedEnergyModeG1 = value;

                var models = new List<UCPropertyNotifyModel>();

                // Green second flag, bit 6 of register 35.
                models.Add(new UCPropertyNotifyModel { Index = 35, RGBType = RGBType.Green, StartBitIndex = 6, EndBitIndex = 6, Value = (byte)(value > 0 ? 1 : 0) });
                this.UCPropertyNotify?.Invoke(models);

                GetSelectedEnergyModeG();
            }
        }

        /// <summary>
        /// Same precedence as GetSelectedEnergyModeR, applied to the green flags.
        /// </summary>
        private void GetSelectedEnergyModeG()
        {
            if (SelectedEnergyModeG1 == 1)
            {
                _selectedEnergyModeG = 2;
            }
            else
            {
                if (SelectedEnergyModeG0 == 1)
                {
                    _selectedEnergyModeG = 1;
                }
                else
                {
                    _selectedEnergyModeG = 0;
                }
            }
            RaisePropertyChanged("SelectedEnergyModeG");
        }

        public int SelectedEnergyModeB0
        {
            get { return _selectedEnergyModeB0; }
            set
            {
                if (value == _selectedEnergyModeB0)
                    return;

                _selectedEnergyModeB0 = value;

                var models = new List<UCPropertyNotifyModel>();
                // Blue flag into bits 2 and 4 of register 13.
                models.Add(new UCPropertyNotifyModel { Index = 13, RGBType = RGBType.Blue, StartBitIndex = 2, EndBitIndex = 2, Value = (byte)(value > 0 ? 1 : 0) });
                models.Add(new UCPropertyNotifyModel { Index = 13, RGBType = RGBType.Blue, StartBitIndex = 4, EndBitIndex = 4, Value = (byte)(value > 0 ? 1 : 0) });
                this.UCPropertyNotify?.Invoke(models);

                GetSelectedEnergyModeB();

                // GetSelectedEnergyModeB raises no change itself, so the B setters raise it here.
                RaisePropertyChanged("SelectedEnergyModeB");
            }
        }

        public int SelectedEnergyModeB1
        {
            get { return _selectedEnergyModeB1; }
            set
            {
                if (value == _selectedEnergyModeB1)
                    return;

                _selectedEnergyModeB1 = value;

                var models = new List<UCPropertyNotifyModel>();
                // Blue second flag, bit 6 of register 35.
                models.Add(new UCPropertyNotifyModel { Index = 35, RGBType = RGBType.Blue, StartBitIndex = 6, EndBitIndex = 6, Value = (byte)(value > 0 ? 1 : 0) });
                this.UCPropertyNotify?.Invoke(models);

                GetSelectedEnergyModeB();

                RaisePropertyChanged("SelectedEnergyModeB");
            }
        }

        /// <summary>
        /// Same precedence as GetSelectedEnergyModeR but without a notification; both of its
        /// callers raise SelectedEnergyModeB afterwards.
        /// </summary>
        private void GetSelectedEnergyModeB()
        {
            if (SelectedEnergyModeB1 == 1)
            {
                _selectedEnergyModeB = 2;
            }
            else
            {
                if (SelectedEnergyModeB0 == 1)
                {
                    _selectedEnergyModeB = 1;
                }
                else
                {
                    _selectedEnergyModeB = 0;
                }
            }
        }

        public ObservableCollection<string> DisplayModeList
        {
            get { return _displayModeList; }
            set
            {
                // Replaced as a whole collection by InitDisplayModeList on construction and on
                // each language switch.
                _displayModeList = value;
                RaisePropertyChanged();
            }
        }

        public int SelectedDisplayMode
        {
            get { return _selectedDisplayMode; }
            set
            {
                if (value == _selectedDisplayMode)
                    return;

                _selectedDisplayMode = value;
                if (!_isEnableLanguage)
                {
                    var models = new List<UCPropertyNotifyModel>();
                    // The index (0 or 1 for the two DisplayModeList entries) is cast to byte and
                    // written to bit 3 of register 13 on the red channel only. Case 13 reads it
                    // back from that red bit.
                    models.Add(new UCPropertyNotifyModel { Index = 13, RGBType = RGBType.Red, StartBitIndex = 3, EndBitIndex = 3, Value = (byte)value });
                    this.UCPropertyNotify?.Invoke(models);
                }

                RaisePropertyChanged();
            }
        }

        public ushort RCurrentGain
        {
            get { return _rCurrentGain; }
            set
            {
                if (value == _rCurrentGain)
                    return;

                _rCurrentGain = value;

                var models = new List<UCPropertyNotifyModel>();
                // The stored value is a gain step from 0 to 171, which CurrentGainToRegValue
                // converts to the 8-bit register code. Step 100 writes 184.
                models.Add(new UCPropertyNotifyModel { Index = 19, RGBType = RGBType.Red, StartBitIndex = 7, EndBitIndex = 0, Value = CurrentGainToRegValue(value) });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();

                // With sync on, the other channels receive the same step. Their setters call back
                // into this one, and the equality check stops that, so the cascade ends after one
                // round.
                if (SynAdjustEnable)
                {
                    GCurrentGain = value;
                    BCurrentGain = value;
                }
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

                var models = new List<UCPropertyNotifyModel>();
                // Green gain code into bits 7..0 of register 19.
                models.Add(new UCPropertyNotifyModel { Index = 19, RGBType = RGBType.Green, StartBitIndex = 7, EndBitIndex = 0, Value = CurrentGainToRegValue(value) });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();

                // Copies the green step to red and blue; the red setter's own copy to green
                // returns early on the equal value.
                if (SynAdjustEnable)
                {
                    RCurrentGain = value;
                    BCurrentGain = value;
                }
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

                var models = new List<UCPropertyNotifyModel>();
                // Blue gain code into bits 7..0 of register 19.
                models.Add(new UCPropertyNotifyModel { Index = 19, RGBType = RGBType.Blue, StartBitIndex = 7, EndBitIndex = 0, Value = CurrentGainToRegValue(value) });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();

                // Copies the blue step to red and green, so with sync on the last channel assigned
                // decides all three.
                if (SynAdjustEnable)
                {
                    RCurrentGain = value;
                    GCurrentGain = value;
                }
            }
        }

        public bool SynAdjustEnable
        {
            get { return synAdjustEnable; }
            set
            {
                if (value == synAdjustEnable)
                    return;

                synAdjustEnable = value;

                var models = new List<UCPropertyNotifyModel>();
                // RGBType.Index addresses the register's V word. This is bit 0 of the V word of
                // register 0, the same bit case 0 decodes from register.V.
                models.Add(new UCPropertyNotifyModel { Index = 0, RGBType = RGBType.Index, StartBitIndex = 0, EndBitIndex = 0, Value = value ? 1 : 0 });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Backs SynAdjustEnableErr, which links the three CurrentGainErr bytes the way
        /// SynAdjustEnable links the gains.
        /// </summary>
        private bool _synAdjustEnableErr = false;

        public byte RCurrentGainErr
        {
            get { return _rCurrentGainErr; }
            set
            {
                if (value == _rCurrentGainErr)
                    return;

                _rCurrentGainErr = value;

                var models = new List<UCPropertyNotifyModel>();
                // Bits 15..8 of the V word of register 2; the green and blue gain errors use
                // registers 3 and 4.
                models.Add(new UCPropertyNotifyModel { Index = 2, RGBType = RGBType.Index, StartBitIndex = 15, EndBitIndex = 8, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();

                // The same byte is patched directly into the receiver card's constant register
                // group, in the same bit range, whether or not a UCPropertyNotify handler is
                // attached.
                _reciverCard.ConstData.ChipRegisterGroups[2].VRed = UIntOperation.SetBitsValue(_reciverCard.ConstData.ChipRegisterGroups[2].VRed, 15, 8, value);
                // Copies the byte to green and blue; their own copies back to red stop at the
                // equality check.
                if (SynAdjustEnableErr)
                {
                    GCurrentGainErr = value;
                    BCurrentGainErr = value;
                }
            }
        }

        public byte GCurrentGainErr
        {
            get { return _gCurrentGainErr; }
            set
            {
                if (value == _gCurrentGainErr)
                    return;

                _gCurrentGainErr = value;

                var models = new List<UCPropertyNotifyModel>();
                // Green gain error in the V word of register 3.
                models.Add(new UCPropertyNotifyModel { Index = 3, RGBType = RGBType.Index, StartBitIndex = 15, EndBitIndex = 8, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
                // Mirrors the green byte into ChipRegisterGroups[3].VRed on the receiver card.
                _reciverCard.ConstData.ChipRegisterGroups[3].VRed = UIntOperation.SetBitsValue(_reciverCard.ConstData.ChipRegisterGroups[3].VRed, 15, 8, value);
                if (SynAdjustEnableErr)
                {
                    RCurrentGainErr = value;
                    BCurrentGainErr = value;
                }
            }
        }

        public byte BCurrentGainErr
        {
            get { return _bCurrentGainErr; }
            set
            {
                if (value == _bCurrentGainErr)
                    return;

                _bCurrentGainErr = value;

                var models = new List<UCPropertyNotifyModel>();
                // Blue gain error in the V word of register 4.
                models.Add(new UCPropertyNotifyModel { Index = 4, RGBType = RGBType.Index, StartBitIndex = 15, EndBitIndex = 8, Value = value });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();

                // Mirrors the blue byte into ChipRegisterGroups[4].VRed on the receiver card.
                _reciverCard.ConstData.ChipRegisterGroups[4].VRed = UIntOperation.SetBitsValue(_reciverCard.ConstData.ChipRegisterGroups[4].VRed, 15, 8, value);
                if (SynAdjustEnableErr)
                {
                    RCurrentGainErr = value;
                    GCurrentGainErr = value;
                }
            }
        }

        public bool SynAdjustEnableErr
        {
            get
            {
                return _synAdjustEnableErr;
            }
            set
            {
                // There is no equality guard, so every assignment emits bit 1 of register 0's V
                // word again. That includes the copy made into each ListTransfer control on every
                // load of register 1.
                _synAdjustEnableErr = value;

                var models = new List<UCPropertyNotifyModel>();
                models.Add(new UCPropertyNotifyModel { Index = 0, RGBType = RGBType.Index, StartBitIndex = 1, EndBitIndex = 1, Value = value ? 1 : 0 });
                this.UCPropertyNotify?.Invoke(models);

                RaisePropertyChanged();
            }
        }
        public UC_ICND3065_ND_ExtendViewModel()
        {

            // The backing field is always null on a new instance, so the gain table is built here
            // every time.
            if (CurrentGainStepInfo2 == null)
            {
                CurrentGainStepInfo2 = CreateDefineCurrentGainStepInfo();
            }
            // Fills both combo sources before any selection is restored from registers.
            InitBlackScreenModeList();
            InitDisplayModeList();
            // Removing the handler before adding it leaves at most one subscription from this
            // instance on the static SwitchLanguage event.
            ConstValue.SwitchLanguage -= UpdateLanguage;
            ConstValue.SwitchLanguage += UpdateLanguage;
        }

        ~UC_ICND3065_ND_ExtendViewModel()
        {
            // Drops the same references that ClearReferences drops, and detaches from the static
            // language event.
            RegisterList = null;
            UCPropertyNotify = null;
            ListTransfer = null;
            ConstValue.SwitchLanguage -= UpdateLanguage;
        }

        /// <summary>
        /// Detaches the callback, the register lists and the language handler. Afterwards setters
        /// still update fields but emit nothing, and SetUCPropertyValue returns at once because
        /// RegisterList is null.
        /// </summary>
        public void ClearReferences()
        {
            RegisterList = null;
            UCPropertyNotify = null;
            ListTransfer = null;
            ConstValue.SwitchLanguage -= UpdateLanguage;
        }

        private void UpdateLanguage()
        {
            // Rebuilding the lists replaces the combo items. Each selection is therefore bumped by
            // one first and restored afterwards, so the restore differs from the bumped value,
            // passes the equality check, and raises PropertyChanged, making each combo select the
            // old entry again.
            _isEnableLanguage = true;
            var selectedEnergyModeR = SelectedEnergyModeR;
            var selectedEnergyModeG = SelectedEnergyModeG;
            var selectedEnergyModeB = SelectedEnergyModeB;
            var selectedDisplayMode = SelectedDisplayMode;
            // For example, energy mode 2 becomes 3 here and returns to 2 below; because
            // _isEnableLanguage is set, neither assignment writes register bits.
            SelectedEnergyModeR = SelectedEnergyModeR + 1;
            SelectedEnergyModeG = SelectedEnergyModeG + 1;
            SelectedEnergyModeB = SelectedEnergyModeB + 1;
            SelectedDisplayMode = SelectedDisplayMode + 1;
            InitBlackScreenModeList();
            InitDisplayModeList();
            SelectedEnergyModeR = selectedEnergyModeR;
            SelectedEnergyModeG = selectedEnergyModeG;
            SelectedEnergyModeB = selectedEnergyModeB;
            SelectedDisplayMode = selectedDisplayMode;
            _isEnableLanguage = false;
        }

        /// <summary>
        /// Each command is created on first access and reused after that.
        /// </summary>
        private RelayCommand _btnSettingConfig;

        public RelayCommand BtnSettingConfig
        {
            get
            {
                return _btnSettingConfig ?? (_btnSettingConfig = new RelayCommand(() =>
                {
                    // Hands the current bad-point data to the helper.
                    _getBadPointHelper.OnButtonSetConfig(ChipHelper.GetBadPoint());
                }));
            }
        }

        private RelayCommand _clickFailureLEDEliminationEn;

        public RelayCommand ClickFailureLEDEliminationEn
        {
            get
            {
                return _clickFailureLEDEliminationEn ?? (_clickFailureLEDEliminationEn = new RelayCommand(() =>
                {
                    // Runs OnUnSetConfig, which builds its packets from the current
                    // FailureLEDEliminationEn value.
                    OnUnSetConfig();
                }));
            }
        }

        private RelayCommand _btnSettingDefault;

        public RelayCommand BtnSettingDefault
        {
            get
            {
                return _btnSettingDefault ?? (_btnSettingDefault = new RelayCommand(() =>
                {
                    // Resets the shared RegisterList in place; a null or empty list only produces
                    // a log entry.
                    SetRegisterDefaultValue(RegisterList);
                }));
            }
        }

        /// <summary>
        /// 根据备份寄存器的index值，设置UC内所对应的UCProperty属性,在更新到pannel上
        /// </summary>
        /// <param name="register">Register对象，不能为空且Index应该大于或等于1</param>
        public void SetUCPropertyValue(Register register)
        {
            // RegisterList is needed for MaxCoupling below, and an Index of 0 or less is not a
            // valid one-based register number.
            if (RegisterList == null || register == null || register.Index < 1)
                return;

            // Refreshing the coupling ceiling first lets case 6 clamp against the current register
            // 5 value. The setter raises PropertyChanged on every call.
            MaxCoupling = (int)UIntOperation.GetBitsValue(RegisterList[5].R, 7, 0);

            // The cases use the same zero-based index that the setters put in
            // UCPropertyNotifyModel.Index, so case 21 decodes exactly what the
            // ShadowEliminationLevel setters write. Indices without a case are ignored.
            var index = register.Index - 1;  //从1开始
            int result;
            switch (index)
            {
                case 0 /*0x01*/:
                    {
                        RScanType = (byte)UIntOperation.GetBitsValue(register.R, 5, 0);
                        GScanType = (byte)UIntOperation.GetBitsValue(register.G, 5, 0);
                        BScanType = (byte)UIntOperation.GetBitsValue(register.B, 5, 0);
                        // Both sync flags come from the V word, the word targeted by the
                        // Index-typed writes.
                        SynAdjustEnable = UIntOperation.GetBitsValue(register.V, 0, 0) == 0 ? false : true;
                        SynAdjustEnableErr = UIntOperation.GetBitsValue(register.V, 1, 1) != 0;
                        // Copies the shared flag into every linked control. The cast requires each
                        // control's DataContext to be this view model type, and each linked setter
                        // emits through that control's own callback.
                        if (ListTransfer != null)
                        {
                            for (int i = 0; i < ListTransfer.Count; i++)
                            {
                                var ucRegister = ListTransfer[i].UC_Resister;
                                UC_ICND3065_ND_ExtendViewModel uCGeneral3011 = (UC_ICND3065_ND_ExtendViewModel)ucRegister.DataContext;
                                uCGeneral3011.SynAdjustEnableErr = SynAdjustEnableErr;
                            }
                        }
                        break;
                    }

                case 2 /*0x03*/:
                    {
                        // The test-gain bit is read from the red word only, because its setter
                        // writes all channels alike.
                        RTestGainEn = UIntOperation.GetBitsValue(register.R, 7, 7) > 0;
                        // Bits 15..8 of V become the red gain error; through the setter this also
                        // patches the receiver card and, when linking is on, the green and blue
                        // values.
                        RCurrentGainErr = (byte)UIntOperation.GetBitsValue(register.V, 15, 8);
                        if (ListTransfer != null)
                        {
                            for (int i = 0; i < ListTransfer.Count; i++)
                            {
                                var ucRegister = ListTransfer[i].UC_Resister;
                                UC_ICND3065_ND_ExtendViewModel uCGeneral3011 = (UC_ICND3065_ND_ExtendViewModel)ucRegister.DataContext;
                                uCGeneral3011.RCurrentGainErr = RCurrentGainErr;
                            }
                        }
                        break;
                    }

                case 3 /*0x04*/:
                    {
                        GCurrentGainErr = (byte)UIntOperation.GetBitsValue(register.V, 15, 8);
                        if (ListTransfer != null)
                        {
                            for (int i = 0; i < ListTransfer.Count; i++)
                            {
                                var ucRegister = ListTransfer[i].UC_Resister;
                                UC_ICND3065_ND_ExtendViewModel uCGeneral3011 = (UC_ICND3065_ND_ExtendViewModel)ucRegister.DataContext;
                                uCGeneral3011.GCurrentGainErr = GCurrentGainErr;
                            }
                        }
                        break;
                    }

                case 4 /*0x05*/:
                    {
                        BCurrentGainErr = (byte)UIntOperation.GetBitsValue(register.V, 15, 8);
                        if (ListTransfer != null)
                        {
                            for (int i = 0; i < ListTransfer.Count; i++)
                            {
                                var ucRegister = ListTransfer[i].UC_Resister;
                                UC_ICND3065_ND_ExtendViewModel uCGeneral3011 = (UC_ICND3065_ND_ExtendViewModel)ucRegister.DataContext;
                                uCGeneral3011.BCurrentGainErr = BCurrentGainErr;
                            }
                        }
                        break;
                    }

                case 6 /*0x07*/:
                    {
                        // Assigned through the setters, so values above the refreshed ceiling are
                        // clamped and the clamped value is emitted.
                        RCrossCouplingToAdjust = (byte)UIntOperation.GetBitsValue(register.R, 7, 0);
                        GCrossCouplingToAdjust = (byte)UIntOperation.GetBitsValue(register.G, 7, 0);
                        BCrossCouplingToAdjust = (byte)UIntOperation.GetBitsValue(register.B, 7, 0);
                        break;
                    }

                case 7:
                    {
                        RShadowEliminationTime = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                        GShadowEliminationTime = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                        BShadowEliminationTime = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                        break;
                    }

                case 8:
                    {
                        RTheFirstLineSlantsDarkCompensationTime = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                        GTheFirstLineSlantsDarkCompensationTime = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                        BTheFirstLineSlantsDarkCompensationTime = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                        break;
                    }

                case 9 /*0x0A*/:
                    {
                        // Only bit 4 of the compensation lives in register 9. It is merged with
                        // the low nibble already held and written to the field directly, so
                        // nothing is emitted. Case 26 supplies the low nibble, and applying
                        // registers in list order with 9 before 26 gives the full 5-bit value.
                        _rLowAshColorCompensation = (byte)((UIntOperation.GetBitsValue(register.R, 4, 4) << 4) + (RLowAshColorCompensation & 0xf));
                        RaisePropertyChanged("RLowAshColorCompensation");
                        _gLowAshColorCompensation = (byte)((UIntOperation.GetBitsValue(register.G, 4, 4) << 4) + (GLowAshColorCompensation & 0xf));
                        RaisePropertyChanged("GLowAshColorCompensation");
                        _bLowAshColorCompensation = (byte)((UIntOperation.GetBitsValue(register.B, 4, 4) << 4) + (BLowAshColorCompensation & 0xf));
                        RaisePropertyChanged("BLowAshColorCompensation");
                        break;
                    }

                case 10 /*0x0B*/:
                    {
                        // Inverse of the RLowAshUniformity table: codes 0, 2, 4, 6 and 7 give
                        // levels 0..4, and any other code leaves result at 0.
                        var tmp2 = (byte)UIntOperation.GetBitsValue(register.R, 7, 5);
                        result = 0;
                        switch (tmp2)
                        {
                            case 0:
                                result = 0;
                                break;
                            case 2:
                                result = 1;
                                break;
                            case 4:
                                result = 2;
                                break;
                            case 6:
                                result = 3;
                                break;
                            case 7:
                                result = 4;
                                break;
                        }

                        RLowAshUniformity = (byte)result;
                        break;
                    }

                case 13 /*0x0E*/:
                    {
                        // The display mode comes from the red word's bit 3 only, matching its
                        // red-only write.
                        SelectedDisplayMode = (byte)UIntOperation.GetBitsValue(register.R, 3, 3);
                        // The energy flag is held in bits 2 and 4, so their sum is 0 when both are
                        // clear and 2 when both are set. A sum of 1, where the bits disagree,
                        // leaves the current flag untouched.
                        result = (byte)UIntOperation.GetBitsValue(register.R, 4, 4) + (byte)UIntOperation.GetBitsValue(register.R, 2, 2);
                        if (result == 0)
                        {
                            SelectedEnergyModeR0 = 0;
                        }
                        else if (result == 2)
                        {
                            SelectedEnergyModeR0 = 1;
                        }
                        result = (byte)UIntOperation.GetBitsValue(register.G, 4, 4) + (byte)UIntOperation.GetBitsValue(register.G, 2, 2);
                        if (result == 0)
                        {
                            SelectedEnergyModeG0 = 0;
                        }
                        else if (result == 2)
                        {
                            SelectedEnergyModeG0 = 1;
                        }
                        result = (byte)UIntOperation.GetBitsValue(register.B, 4, 4) + (byte)UIntOperation.GetBitsValue(register.B, 2, 2);
                        if (result == 0)
                        {
                            SelectedEnergyModeB0 = 0;
                        }
                        else if (result == 2)
                        {
                            SelectedEnergyModeB0 = 1;
                        }
                        break;
                    }
                case 0x10:
                    // Case 0x10 is index 16, the register bit that FailureLEDEliminationEn writes.
                    // The value is then copied into every linked control.
                    FailureLEDEliminationEn = UIntOperation.GetBitsValue(register.R, 1, 1) == 0 ? false : true;  //去失效灯使能
                    if (ListTransfer != null)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            var ucRegister = ListTransfer[i].UC_Resister;
                            UC_ICND3065_ND_ExtendViewModel uCGeneral3011 = (UC_ICND3065_ND_ExtendViewModel)ucRegister.DataContext;
                            uCGeneral3011.FailureLEDEliminationEn = FailureLEDEliminationEn;
                        }
                    }
                    break;
                case 18 /*0x13*/:
                    {
                        RTheFirstSweepDarkCompensation = (byte)UIntOperation.GetBitsValue(register.R, 6, 2);
                        GTheFirstSweepDarkCompensation = (byte)UIntOperation.GetBitsValue(register.G, 6, 2);
                        BTheFirstSweepDarkCompensation = (byte)UIntOperation.GetBitsValue(register.B, 6, 2);
                        RTheFirstLine = (byte)UIntOperation.GetBitsValue(register.R, 1, 0);
                        GTheFirstLine = (byte)UIntOperation.GetBitsValue(register.G, 1, 0);
                        BTheFirstLine = (byte)UIntOperation.GetBitsValue(register.B, 1, 0);
                        break;
                    }

                case 19 /*0x14*/:
                    {
                        // Register codes become gain steps again: 42..127 give 0..85 and 170..255
                        // give 86..171. With SynAdjustEnable on (decoded earlier from register 1),
                        // each assignment spreads to the other channels, so all three end at the
                        // blue step.
                        RCurrentGain = RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(register.R, 7, 0));
                        GCurrentGain = RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(register.G, 7, 0));
                        BCurrentGain = RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(register.B, 7, 0));
                        break;
                    }

                case 20 /*0x15*/:
                    {
                        // Bits 7..5 hold the remapped code, which is converted back to level 1..8;
                        // code 1 gives level 5.
                        RSlowOpen = GetSlowOpenNewValueBack((byte)UIntOperation.GetBitsValue(register.R, 7, 5));
                        GSlowOpen = GetSlowOpenNewValueBack((byte)UIntOperation.GetBitsValue(register.G, 7, 5));
                        BSlowOpen = GetSlowOpenNewValueBack((byte)UIntOperation.GetBitsValue(register.B, 7, 5));
                        RKneeVoltage = (byte)UIntOperation.GetBitsValue(register.R, 3, 2);
                        GKneeVoltage = (byte)UIntOperation.GetBitsValue(register.G, 3, 2);
                        BKneeVoltage = (byte)UIntOperation.GetBitsValue(register.B, 3, 2);
                        break;
                    }

                case 21 /*0x16*/:
                    {
                        // Undoes the inversion: a field value of 31 gives level 0.
                        RShadowEliminationLevel = (byte)(31 - UIntOperation.GetBitsValue(register.R, 4, 0));
                        GShadowEliminationLevel = (byte)(31 - UIntOperation.GetBitsValue(register.G, 4, 0));
                        BShadowEliminationLevel = (byte)(31 - UIntOperation.GetBitsValue(register.B, 4, 0));
                        break;
                    }

                case 22 /*0x17*/:
                    {
                        REnableCouplingToAdjust = UIntOperation.GetBitsValue(register.R, 5, 5) == 0 ? false : true;
                        GEnableCouplingToAdjust = UIntOperation.GetBitsValue(register.G, 5, 5) == 0 ? false : true;
                        BEnableCouplingToAdjust = UIntOperation.GetBitsValue(register.B, 5, 5) == 0 ? false : true;
                        break;
                    }

                case 23 /*0x18*/:
                    {
                        REnableCoupling = UIntOperation.GetBitsValue(register.R, 6, 6) == 0 ? false : true;
                        GEnableCoupling = UIntOperation.GetBitsValue(register.G, 6, 6) == 0 ? false : true;
                        BEnableCoupling = UIntOperation.GetBitsValue(register.B, 6, 6) == 0 ? false : true;
                        break;
                    }

                // Register 25 is written by the VerticalImprove setters but decoded through
                // register 31, so nothing is done here.
                case 25 /*0x1A*/:
                    {
                        break;
                    }
                case 26 /*0x1B*/:
                    {
                        // Keeps bit 4 loaded from register 9, adds the new low nibble, and goes
                        // through the setter, which emits both registers 26 and 9 when the
                        // combined value changed.
                        RLowAshColorCompensation = (byte)((RLowAshColorCompensation & 0x10) + UIntOperation.GetBitsValue(register.R, 3, 0));
                        GLowAshColorCompensation = (byte)((GLowAshColorCompensation & 0x10) + UIntOperation.GetBitsValue(register.G, 3, 0));
                        BLowAshColorCompensation = (byte)((BLowAshColorCompensation & 0x10) + UIntOperation.GetBitsValue(register.B, 3, 0));
                        break;
                    }

                case 27 /*0x1C*/:
                    {
                        RTheFirstLineSlantsDarkCompensationTuning2En = UIntOperation.GetBitsValue(register.R, 3, 3) == 0 ? false : true;
                        RGradientoptimizationPro = UIntOperation.GetBitsValue(register.R, 1, 0) == 0 ? false : true;
                        // Field codes 0, 1 and 2 give modes 1, 2 and 3, and code 3 also gives 3,
                        // matching the setter's 0/1/3 encoding.
                        RLowRefershMode = (byte)(((UIntOperation.GetBitsValue(register.R, 5, 4) + 1) == 4) ? 3 : (UIntOperation.GetBitsValue(register.R, 5, 4) + 1));
                        break;
                    }

                case 31 /*0x20*/:
                    {
                        RLowAdujustEn = UIntOperation.GetBitsValue(register.R, 3, 3) == 0 ? false : true;
                        // Vertical improve is restored from register 31 bits 6..5 plus one and set
                        // on the fields directly, so the four-register write in its setters is not
                        // repeated.
                        _rVerticalImprove = (byte)(UIntOperation.GetBitsValue(register.R, 6, 5) + 1);
                        RaisePropertyChanged("RVerticalImprove");
                        _gVerticalImprove = (byte)(UIntOperation.GetBitsValue(register.G, 6, 5) + 1);
                        RaisePropertyChanged("GVerticalImprove");
                        _bVerticalImprove = (byte)(UIntOperation.GetBitsValue(register.B, 6, 5) + 1);
                        RaisePropertyChanged("BVerticalImprove");
                        break;
                    }

                case 34 /*0x23*/:
                    {
                        RCouplingToAdjust2 = (byte)UIntOperation.GetBitsValue(register.R, 6, 2);
                        GCouplingToAdjust2 = (byte)UIntOperation.GetBitsValue(register.G, 6, 2);
                        BCouplingToAdjust2 = (byte)UIntOperation.GetBitsValue(register.B, 6, 2);
                        break;
                    }

                case 35 /*0x24*/:
                    {
                        // Bit 6 feeds the R1, G1 and B1 flags. Each setter then recomputes the
                        // combined combo index together with the 0 flag decoded in case 13.
                        SelectedEnergyModeR1 = (byte)UIntOperation.GetBitsValue(register.R, 6, 6);
                        SelectedEnergyModeG1 = (byte)UIntOperation.GetBitsValue(register.G, 6, 6);
                        SelectedEnergyModeB1 = (byte)UIntOperation.GetBitsValue(register.B, 6, 6);
                        break;
                    }
                case 45 /*0x2E*/:
                    {
                        RTheFirstLineSlantsDarkCompensationTuning1En = UIntOperation.GetBitsValue(register.R, 4, 4) == 0 ? false : true;
                        GTheFirstLineSlantsDarkCompensationTuning1En = UIntOperation.GetBitsValue(register.G, 4, 4) == 0 ? false : true;
                        BTheFirstLineSlantsDarkCompensationTuning1En = UIntOperation.GetBitsValue(register.B, 4, 4) == 0 ? false : true;
                        break;
                    }

                case 46 /*0x2F*/:
                    {
                        RLowAdujust1 = (byte)UIntOperation.GetBitsValue(register.R, 3, 0);
                        GLowAdujust1 = (byte)UIntOperation.GetBitsValue(register.G, 3, 0);
                        BLowAdujust1 = (byte)UIntOperation.GetBitsValue(register.B, 3, 0);
                        RLowAdujust2 = (byte)UIntOperation.GetBitsValue(register.R, 7, 4);
                        GLowAdujust2 = (byte)UIntOperation.GetBitsValue(register.G, 7, 4);
                        BLowAdujust2 = (byte)UIntOperation.GetBitsValue(register.B, 7, 4);
                        break;
                    }

                case 47 /*0x30*/:
                    {
                        RLowAdujust3 = (byte)UIntOperation.GetBitsValue(register.R, 3, 0);
                        GLowAdujust3 = (byte)UIntOperation.GetBitsValue(register.G, 3, 0);
                        BLowAdujust3 = (byte)UIntOperation.GetBitsValue(register.B, 3, 0);
                        RLowAdujust4 = (byte)UIntOperation.GetBitsValue(register.R, 7, 4);
                        GLowAdujust4 = (byte)UIntOperation.GetBitsValue(register.G, 7, 4);
                        BLowAdujust4 = (byte)UIntOperation.GetBitsValue(register.B, 7, 4);
                        break;
                    }

                case 48 /*0x31*/:
                    {
                        RLowAdujust5 = (byte)UIntOperation.GetBitsValue(register.R, 3, 0);
                        GLowAdujust5 = (byte)UIntOperation.GetBitsValue(register.G, 3, 0);
                        BLowAdujust5 = (byte)UIntOperation.GetBitsValue(register.B, 3, 0);
                        break;
                    }

                case 49 /*0x32*/:
                    {
                        // High nibbles are Tuning1 and low nibbles are Tuning2, for each channel's
                        // word.
                        RTheFirstLineSlantsDarkCompensationTuning1 = (byte)UIntOperation.GetBitsValue(register.R, 7, 4);
                        GTheFirstLineSlantsDarkCompensationTuning1 = (byte)UIntOperation.GetBitsValue(register.G, 7, 4);
                        BTheFirstLineSlantsDarkCompensationTuning1 = (byte)UIntOperation.GetBitsValue(register.B, 7, 4);
                        RTheFirstLineSlantsDarkCompensationTuning2 = (byte)UIntOperation.GetBitsValue(register.R, 3, 0);
                        GTheFirstLineSlantsDarkCompensationTuning2 = (byte)UIntOperation.GetBitsValue(register.G, 3, 0);
                        BTheFirstLineSlantsDarkCompensationTuning2 = (byte)UIntOperation.GetBitsValue(register.B, 3, 0);
                        break;
                    }
                case 55 /*0x38*/:
                    {
                        REleAmend = (byte)UIntOperation.GetBitsValue(register.R, 5, 4);
                        GEleAmend = (byte)UIntOperation.GetBitsValue(register.G, 5, 4);
                        BEleAmend = (byte)UIntOperation.GetBitsValue(register.B, 5, 4);
                        // Anything other than 2 in bits 2..1 is shown as state 1.
                        RLowGray = (byte)(UIntOperation.GetBitsValue(register.R, 2, 1) == 2 ? 2 : 1);
                        GLowGray = (byte)(UIntOperation.GetBitsValue(register.G, 2, 1) == 2 ? 2 : 1);
                        BLowGray = (byte)(UIntOperation.GetBitsValue(register.B, 2, 1) == 2 ? 2 : 1);
                        break;
                    }
            }
        }

        public void UpdateDataFromRecvcard()
        {
            // Always throws NotSupportedException; register data reaches this view model through
            // SetAllRegisterToNormalMode or SetUCPropertyValue.
            throw new NotSupportedException();
        }

        public void SetAllRegisterToNormalMode(List<Register> registers)
        {
            // Null or empty input returns before RegisterList is replaced, so the current list
            // stays in place.
            if (registers == null || registers.Count <= 0)
                return;

            // Adopted as RegisterList, which MaxCoupling and the default command also use; the
            // registers are then decoded in list order.
            RegisterList = registers;

            foreach (var register in registers)
            {
                SetUCPropertyValue(register);
            }
        }

        public void SetGainInfo(GainInfo gainInfo)
        {
            // A null argument is ignored and the previous GainInfo is kept.
            if (gainInfo == null)
                return;
            this._gainInfo = gainInfo;
            // SynAdjustEnable is applied before the gains, so with sync on each gain assignment
            // overwrites all three: RGain 10, GGain 20 and BGain 30 leave every channel at 30.
            SynAdjustEnable = _gainInfo.IsSynAdjust;
            RCurrentGain = (ushort)_gainInfo.RGain;
            GCurrentGain = (ushort)_gainInfo.GGain;
            BCurrentGain = (ushort)_gainInfo.BGain;
        }

        public GainInfo GetGainInfo()
        {
            // The cached object is updated in place, so a caller holding an earlier result sees
            // the new values.
            if (_gainInfo == null)
                _gainInfo = new GainInfo();
            _gainInfo.IsSynAdjust = this.SynAdjustEnable;
            _gainInfo.RGain = RCurrentGain;
            _gainInfo.GGain = GCurrentGain;
            _gainInfo.BGain = BCurrentGain;

            // 171 and 0 are the limits of the step range that CurrentGainToRegValue and
            // RegValueToCurrentGain cover.
            _gainInfo.MaxGain = 171;
            _gainInfo.MinGain = 0;

            return _gainInfo;
        }

        private void InitBlackScreenModeList()
        {
            // The list order fixes the combo index: entries 0, 1 and 2 are the indices the
            // SelectedEnergyMode setters map to register bits.
            BlackScreenEnergyList = new ObservableCollection<string>()
            {
                LangStrResource.ModeBase.GetLangStrEx("效果优先", "chip_EffectFirst"),
                LangStrResource.ModeBase.GetLangStrEx("性能优先", "chip_EffectFirst1"),
                LangStrResource.ModeBase.GetLangStrEx("节能优先", "chip_EffectFirst2")
            };
        }

        private void InitDisplayModeList()
        {
            // Entry 0 or 1 is the value SelectedDisplayMode writes to bit 3 of register 13.
            DisplayModeList = new ObservableCollection<string>()
            {
                LangStrResource.ModeBase.GetLangStrEx("帧同步模式", "chip_EffectFirst3"),
                LangStrResource.ModeBase.GetLangStrEx("去帧间隔模式", "chip_EffectFirst4")
            };
        }

        /// <summary>
        /// 电流增益
        /// </summary>
        public CurrentGainStepInfo CreateDefineCurrentGainStepInfo()
        {
            var gainStep = new CurrentGainStepInfo();
            // 172 steps, 0..171, one for each gain step CurrentGainToRegValue accepts.
            gainStep.TotalStep = 172;
            for (var i = 0; i < gainStep.TotalStep; i++)
            {
                var registorGainMapping = new RegistorGainMapping();
                // RegistorValue holds the step index, not the register code.
                registorGainMapping.RegistorValue = i;
                if (i <= 85)
                {
                    // Lower segment: 0.2205 + i × 0.00525 equals (i + 42) × 0.00525, the register
                    // code times 0.00525. Step 0 gives 0.2205 and step 85 (code 127) gives about
                    // 0.6668.
                    registorGainMapping.CurrentGain = 0.2205f + i * 0.00525f;
                }
                else
                {
                    // Upper segment: (i + 84 − 127) × 0.0156 is the register code minus 127, times
                    // 0.0156. Step 86 (code 170) gives 0.6708 and step 171 (code 255) gives
                    // 1.9968.
                    registorGainMapping.CurrentGain = (i + 84 - 127) * 0.0156f;
                }

                gainStep.GainStepMapping.Add(i, registorGainMapping);
            }

            return gainStep;
        }

        public CurrentGainStepInfo GetGainStepInfo()
        {
            // Returns the backing field, which is the table the constructor built unless
            // CurrentGainStepInfo2 has been replaced since.
            return _CurrentGainStepInfo2;
        }

        public DefaultGain GetDefaultGain()
        {
            // Step 108 for every channel, which CurrentGainToRegValue turns into register code
            // 192.
            return new DefaultGain
            {
                RLevel = 108,
                GLevel = 108,
                BLevel = 108,
            };
        }

        private ushort CurrentGainToRegValue(ushort gain)
        {
            // Two-segment mapping from step 0..171 to an 8-bit code. Steps 0..85 add 42, giving
            // codes 42..127; steps above 85 add 84, so 86 gives 170 and 171 gives 255. Codes
            // 128..169 are never produced, and 171 is the last step that fits in eight bits.
            if (gain <= 85)
            {
                return (ushort)(gain + 42);
            }
            else
            {
                return (ushort)(gain + 84);
            }
        }

        private ushort RegValueToCurrentGain(ushort regValue)
        {
            // Inverse of CurrentGainToRegValue: codes 42..127 give steps 0..85 and codes 170..255
            // give 86..171. Codes below 42 give 0 and codes above 255 give 171, the step limits.
            if (regValue >= 42 && regValue <= 127)
            {
                return (ushort)(regValue - 42);
            }
            else if (regValue >= 170 && regValue <= 255)
            {
                return (ushort)(regValue - 84);
            }
            else if (regValue > 255)//前端写入到寄存器中的值最大寄存器值才有255的大小
            {
                return 171;
            }
            else if (regValue > 127 && regValue < 170)
            {
                return (ushort)(regValue - 42);
            }
            else
            {
                return 0;
            }
        }
        private void OnUnSetConfig()
        {
            // Without a scan-board accessor nothing can be sent, so the method only logs an error
            // and returns.
            if (SendScanBoardParameters.Instance.Accessor == null)
            {
                Common.Log.LogHelper.WriteLog(new MsgInfo
                {
                    Caption = "SendScanBoardParameters.Instance.Accessor为空",
                    Content = "Function = 勾选去坏点",
                    ErrLevel = ErrLevel.Error,
                }); return;
            }

            // Takes the register model list of the chip selected on the receiver card. The casts
            // require ChipList to be a List<object> whose selected entry is this chip's
            // ChipAbstract type.
            var registerModels = ((Nova.PDLayer.Plugins.ChipCommon.Abstracts.ChipAbstract<Chip_ICND3065_ND_Pro.SupportFrequency.Chip_ICND3065_ND_Capability>)((List<object>)CommonConstValue.Instance.ReceiverCardInstance.ChipList)[CommonConstValue.Instance.ReceiverCardInstance.SelectChipModelIndex]).Register;
            // Each register group i is packed by GetSpecialGroupBytes and sent to an address that
            // grows by i × 2 × 4096, or 8192 per group. Only the later packets stop the method on
            // failure.
            for (int i = 0; i < registerModels.Count; i++)
            {
                var registers = registerModels[i].Registers;
                var result = ChipRegisterHelper.GetSpecialGroupBytes(registers);
                SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3
                {
                    ScanboardAddr = (uint)(922747904 + (i * 2) * 4096),
                    DataThree = result,
                }, true);
            }

            // Six fixed packets that differ only in their leading bytes; the last byte of each is
            // 0x02 when failure-LED elimination is on and 0x00 when it is off.
            byte[][] arr =
            {
                new byte[] { 0x80, 0x00, 0x00, 0x1B, 0xFD, (byte)(FailureLEDEliminationEn ? 0x02 : 0x00) },
                new byte[] { 0x82, 0x00, 0x00, 0x1B, 0xFD, (byte)(FailureLEDEliminationEn ? 0x02 : 0x00) },
                new byte[] { 0x84, 0x00, 0x00, 0x1B, 0xFD, (byte)(FailureLEDEliminationEn ? 0x02 : 0x00) },
                new byte[] { 0x00, 0x0F, 0x20, 0x37, 0xFD, (byte)(FailureLEDEliminationEn ? 0x02 : 0x00) },
                new byte[] { 0x02, 0x0F, 0x20, 0x37, 0xFD, (byte)(FailureLEDEliminationEn ? 0x02 : 0x00) },
                new byte[] { 0x04, 0x0F, 0x20, 0x37, 0xFD, (byte)(FailureLEDEliminationEn ? 0x02 : 0x00) },
            };
            foreach (var bytes in arr)
            {
                var result = SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3
                {
                    ScanboardAddr = 0x010000B5,
                    DataThree = bytes
                }, true, null);
                // On the first failed send, the status splash is shown for one second, blocking
                // the calling thread, and the method returns; the remaining packets and the final
                // one are not sent.
                if (result != PackageResult.Success)
                {
                    Splasher.Status = LangStrResource.ModeBase.GetLangStrEx("发送失败，请检查设备连接状态！", "Device_SendFialPleaseLink");
                    Splasher.Show(typeof(WaitWindow));
                    Thread.Sleep(1000);
                    Splasher.Close();
                    return;
                }
            }
            // Closing one-byte write: 0x55 when failure-LED elimination is enabled and 0x54 when
            // it is disabled.
            SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3
            {
                ScanboardAddr = 0x020001A9,
                DataThree = new byte[] { FailureLEDEliminationEn ? (byte)0x55 : (byte)0x54 }
            }, true);
        }

        private void SetRegisterDefaultValue(List<Register> registers)
        {
            // With no registers there is nothing to reset, so the method only logs.
            if (registers == null || registers.Count == 0)
            {
                Common.Log.LogHelper.WriteLog(new MsgInfo
                {
                    Caption = "3065_ND芯片RegisterList为空",
                    Content = "Function = OnRestoreDefault",
                    ErrLevel = ErrLevel.Info,
                });
                return;
            }

            // Default register values come from the receiver card model that matches the driver
            // chip of the first module.
            var driveId = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
            var receiver =
                 FourthChipLoader.GetFourthGenerationReceiverCard(ModuleChipTypeHelpher.Parse(driveId));
            if (receiver == null)
            {
                Common.Log.LogHelper.WriteLog(new MsgInfo
                {
                    Caption = "3065_ND芯片未拿到默认接收卡对象",
                    Content = "Function = SetRegisterDefaultValue",
                    ErrLevel = ErrLevel.Info,
                });
                return;
            }
            // The values read below are saved from the current registers before the defaults
            // overwrite them, and written back afterwards, so a reset keeps scan type, brightness,
            // gamma, data clock, dead-point enable and the gain limits. Reading up to
            // registers[31] requires a list of at least 32 entries.
            var scanType = (int)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            var redLight = (int)UIntOperation.GetBitsValue(registers[3].R, 4, 0);
            var blueLight = (int)UIntOperation.GetBitsValue(registers[2].R, 4, 0);
            var greenLight = (int)UIntOperation.GetBitsValue(registers[4].R, 1, 0);
            var redGamma = (int)UIntOperation.GetBitsValue(registers[5].R, 7, 0);
            var lowDataFrenqucy = (int)UIntOperation.GetBitsValue(registers[31].R, 1, 0);
            var deadPointEnable = (int)UIntOperation.GetBitsValue(registers[2].V, 1, 1);
            var maxGain = (int)UIntOperation.GetBitsValue(registers[5].V, 7, 0);
            var minGain = (int)UIntOperation.GetBitsValue(registers[5].V, 15, 8);
            var dataGain = (int)UIntOperation.GetBitsValue(registers[6].V, 0, 0);
            var regValues = receiver.ConstData.ChipRegisterGroups;
            // Copies only as many groups as both sides hold; registers beyond the default table
            // keep their current values.
            var valueLength = Math.Min(registers.Count, regValues.Length);
            for (var i = 0; i < valueLength; i++)
            {
                registers[i].R = regValues[i].Red;
                registers[i].G = regValues[i].Green;
                registers[i].B = regValues[i].Blue;
                registers[i].V = regValues[i].VRed;
            }
            // The scan type comes from the cabinet module info, not from the registers, and is
            // written minus one, so type 1 becomes field value 0.
            WriteRegisterHelper.WriteRegister(registers, RGBType.All, 0, 5, 0, (byte)(scanType - 1));//扫描方式
            WriteRegisterHelper.WriteRegister(registers, RGBType.All, 3, 4, 0, (byte)redLight);//R亮度
            WriteRegisterHelper.WriteRegister(registers, RGBType.All, 2, 4, 0, (byte)blueLight);//B亮度
            WriteRegisterHelper.WriteRegister(registers, RGBType.All, 4, 1, 0, (byte)greenLight);//G亮度
            WriteRegisterHelper.WriteRegister(registers, RGBType.All, 5, 7, 0, (byte)redGamma);//Red的Gamma值
            WriteRegisterHelper.WriteRegister(registers, RGBType.All, 31, 1, 0, (byte)lowDataFrenqucy);//数据时钟频率：低频/高频
            // Index-type writes target the V words, matching where deadPointEnable, maxGain,
            // minGain and dataGain were read.
            WriteRegisterHelper.WriteRegister(registers, RGBType.Index, 2, 1, 1, (byte)deadPointEnable); //使能去坏点
            WriteRegisterHelper.WriteRegister(registers, RGBType.Index, 5, 7, 0, (byte)maxGain);//电流增益计算最大值
            WriteRegisterHelper.WriteRegister(registers, RGBType.Index, 5, 15, 8, (byte)minGain); //电流增益计算最小值
            WriteRegisterHelper.WriteRegister(registers, RGBType.Index, 6, 0, 0, (byte)dataGain);//数据增益（产测时将电流增益寄存器数值写到此寄存器，实现速度快）

            // Decoding the reset registers refreshes every property, and setters whose value
            // changed emit their bits again.
            SetAllRegisterToNormalMode(registers);
            NovaMessageBox.Show(LangStrResource.ModeBase.GetLangStrEx("恢复默认值成功!", "Chip_RestoreDefaultSuccess"));
        }
    }
}
