/*
 * Turns one chip's extended settings into bit-field writes and turns register values back into
 * bindable properties. Each setter skips unchanged values, stores the new one, builds
 * UCPropertyNotifyModel entries naming a zero-based register index, a colour channel and a bit
 * range, hands them to UCPropertyNotify, and raises change notification. The reverse path runs
 * through SetAllRegisterToNormalMode and SetUCPropertyValue, which assign decoded fields through
 * those same setters, so decoding re-emits every changed value. Several setters fan out:
 * synchronised gain channels copy into one another, fine-tuning enables route one displayed value
 * to one of two bit layouts, and some decoders copy values into the view models held in
 * ListTransfer. The commands send failure-LED settings to the scan board, pass bad-point data to a
 * helper, or reset the registers from a default receiver card while keeping selected fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Common.Params;
using Controls.MessageBox;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ChipCommonData;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Object.XxController;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.PDLayer.Plugins.ChipsLoader;
using ScanBoardAccessor;
using Common.Log;
using Nova.Base.SplashToWPF;
using Nova.SampleFrameWork.Utilities;
using ProtocalLibComomon;
using ThirdGenProtocolLib;
using UC = System.Windows.Controls.UserControl;
using System.Threading;

namespace Chip_ICND2055_ND_Pro.ExtendProperties
{
    /// <summary>
    /// Holds one chip's extended settings as bindable properties and exchanges current-gain data
    /// through IChipCurrentGain. The Index values in its notify models use the same zero-based
    /// numbering as the switch in SetUCPropertyValue: a field written with Index 28 is read back by
    /// case 28, which handles the register whose Index is 29. RGBType.R, G and B target one channel
    /// of a register, while WholeRegister and RGB target the register as a whole.
    /// </summary>
    public class UC_ICND2055_ND_ExtendViewModel : ViewModelBase, IUCPropertyNotify, IChipCurrentGain
    {
        #region 字段

        /// <summary>
        /// Read from CommonConstValue once, while the field initializers run. The gain-correction
        /// setters therefore update VRed in this card object even if CommonConstValue later holds a
        /// different receiver card. OnUnSetConfig and SetRegisterDefaultValue read the current
        /// instance directly instead of this field.
        /// </summary>
        private readonly ReceiverCard _reciverCard = CommonConstValue.Instance.ReceiverCardInstance;
        /// <summary>
        /// One helper instance for this view model, reused by every run of BtnSettingConfig.
        /// </summary>
        private readonly GetBadPointHelper _getBadPointHelper = new GetBadPointHelper();

        #endregion 字段

        /// <summary>
        /// Builds the default gain step table, fills the four selector lists and subscribes to
        /// language switching. Nothing here reads registers, so every setting property starts at
        /// its type default (zero or false) until SetAllRegisterToNormalMode decodes a register
        /// list.
        /// </summary>
        public UC_ICND2055_ND_ExtendViewModel()
        {
            // The backing field has no initializer, so during construction this check finds null
            // and the default table of 172 steps is installed. A table assigned later through
            // CurrentGainStepInfo2 replaces it.
            if (CurrentGainStepInfo2 == null)
            {
                CurrentGainStepInfo2 = CreateDefineCurrentGainStepInfo();
            }
            // None of the lists depend on register contents. The black-screen and display-mode
            // lists hold localized text and are rebuilt by UpdateLanguage; the slow-start and
            // knee-voltage lists hold fixed values.
            InitSlowOpenItemList();
            InitBlackScreenModeList();
            InitDisplayModeList();
            InitKneeVoltageItemList();
            // Removing the handler before adding it leaves exactly one subscription for this
            // instance even if the handler was already attached. ClearReferences and the finalizer
            // remove it again.
            ConstValue.SwitchLanguage -= UpdateLanguage;
            ConstValue.SwitchLanguage += UpdateLanguage;
        }

        #region 绑定属性

        /// <summary>
        /// Whole register list of the chip, set by SetAllRegisterToNormalMode. SetUCPropertyValue,
        /// the MaxCoupling getter and the CouplingOptimizationFirst clamps all index entry 5, so
        /// the list needs at least six entries before decoding. BtnSettingDefault resets this list
        /// in place.
        /// </summary>
        public List<Register> RegisterList { get; set; }

        /// <summary>
        /// Receives every bit-field change; each setter passes a freshly built list, mostly with
        /// one entry and with two for SelectedEnergyMode. When it is null, setters still store
        /// their values and raise change notification, but no write leaves this view model.
        /// </summary>
        public Action<List<UCPropertyNotifyModel>> UCPropertyNotify { get; set; }

        /// <summary>
        /// Other panels linked to this one. Decoding registers at cases 0, 2, 3, 4 and 20 copies
        /// the decoded value into the DataContext of each entry's UC_Resister, and the cast there
        /// throws InvalidCastException if a DataContext is not this view model type.
        /// </summary>
        public List<RegisterModel> ListTransfer { get; set; }

        /// <summary>
        /// Backing field for the gain step table that GetGainStepInfo returns. The constructor
        /// fills it through the property, so binding listeners see the table as soon as it exists.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        private CurrentGainStepInfo _CurrentGainStepInfo2;
        /// <summary>
        /// 获取电流增益步进信息
        /// </summary>
        public CurrentGainStepInfo CurrentGainStepInfo2
        {
            get { return _CurrentGainStepInfo2; }
            set
            {
                _CurrentGainStepInfo2 = value;
                RaisePropertyChanged(() => this.CurrentGainStepInfo2);
            }
        }

        /// <summary>
        /// Object last passed to SetGainInfo, or created on first call to GetGainInfo. GetGainInfo
        /// overwrites its fields and returns the same instance, so a caller that keeps the
        /// reference sees values from later calls.
        /// </summary>
        private GainInfo _gainInfo;

        #region R,G,B失控操作寄存器

        private byte _rShadowEliminationLevel;
        /// <summary>
        /// Level is stored inverted in the five-bit field at register 28 bits 4..0 of R: the field
        /// holds 31 minus the level, so level 0 writes 31, level 10 writes 21 and level 31 writes
        /// 0. Case 28 applies the same subtraction when reading, so levels 0 to 31 round-trip
        /// unchanged.
        /// </summary>
        public byte RShadowEliminationLevel
        {
            get { return _rShadowEliminationLevel; }
            set
            {
                // The equality check stops decoding from re-sending a value that is already
                // stored, and ends the fan-out when several setters assign one another.
                if (value == _rShadowEliminationLevel) return;
                _rShadowEliminationLevel = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//R
                {
                    Index = 28,
                    RGBType = RGBType.R,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = (1 << 5) - 1 - value
                });
                // The null-conditional call skips the write when no callback is attached; the
                // stored value and the change notification below still take effect.
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => RShadowEliminationLevel);
            }
        }



        private byte _gShadowEliminationLevel;

        /// <summary>
        /// Same inverted five-bit field as RShadowEliminationLevel, written to the G channel of
        /// register 28; a G level of 7 sends 24.
        /// </summary>
        public byte GShadowEliminationLevel
        {
            get
            {
                return _gShadowEliminationLevel;
            }
            set
            {
                if (value == _gShadowEliminationLevel) return;
                _gShadowEliminationLevel = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//G
                {
                    Index = 28,
                    RGBType = RGBType.G,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = (1 << 5) - 1 - value
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => GShadowEliminationLevel);
            }
        }

        private byte _bShadowEliminationLevel;
        /// <summary>
        /// Same inverted five-bit field as RShadowEliminationLevel, written to the B channel of
        /// register 28; case 28 reverses it from the B value.
        /// </summary>
        public byte BShadowEliminationLevel
        {
            get
            {
                return _bShadowEliminationLevel;
            }
            set
            {
                if (value == _bShadowEliminationLevel) return;
                _bShadowEliminationLevel = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//B
                {
                    Index = 28,
                    RGBType = RGBType.B,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = (1 << 5) - 1 - value
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => BShadowEliminationLevel);
            }
        }

        private byte _rShadowEliminationTime;

        /// <summary>
        /// Written unchanged into register 11 bits 4..0 of R, without the inversion the elimination
        /// level uses. Case 11 reads the same bits, so values 0 to 31 round-trip.
        /// </summary>
        public byte RShadowEliminationTime
        {
            get { return _rShadowEliminationTime; }
            set
            {
                if (value == _rShadowEliminationTime) return;
                _rShadowEliminationTime = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//R
                {
                    Index = 11,
                    RGBType = RGBType.R,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => RShadowEliminationTime);
            }
        }

        private byte _gShadowEliminationTime;
        /// <summary>
        /// Shadow elimination time for G, written unchanged to register 11 bits 4..0 of the G
        /// channel and read back by case 11.
        /// </summary>
        public byte GShadowEliminationTime
        {
            get { return _gShadowEliminationTime; }
            set
            {
                if (value == _gShadowEliminationTime) return;
                _gShadowEliminationTime = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//G
                {
                    Index = 11,
                    RGBType = RGBType.G,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => GShadowEliminationTime);
            }
        }

        private byte _bShadowEliminationTime;
        /// <summary>
        /// Shadow elimination time for B, written unchanged to register 11 bits 4..0 of the B
        /// channel and read back by case 11.
        /// </summary>
        public byte BShadowEliminationTime
        {
            get { return _bShadowEliminationTime; }
            set
            {
                if (value == _bShadowEliminationTime) return;
                _bShadowEliminationTime = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//B
                {
                    Index = 11,
                    RGBType = RGBType.B,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => BShadowEliminationTime);
            }
        }

        private byte _lowAshUniformity;

        /// <summary>
        /// Two-bit field at register 14 bits 7..6, written to the whole register rather than one
        /// channel. Case 14 decodes it from the R value only, giving 0 to 3.
        /// </summary>
        public byte LowAshUniformity
        {
            get => _lowAshUniformity;
            set
            {
                if (value == _lowAshUniformity) return;
                _lowAshUniformity = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel
                {
                    Index = 14,
                    RGBType = RGBType.WholeRegister,
                    StartBitIndex = 7,
                    EndBitIndex = 6,
                    Value = value
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => LowAshUniformity);
            }
        }

        private bool _couplingEnhancedMode;

        /// <summary>
        /// Single flag at register 30 bit 6 for the whole register; true writes 1 and false writes
        /// 0. The same register carries the per-channel CouplingOptimizationSecond values in bits
        /// 4..0, and case 30 decodes both from it.
        /// </summary>
        public bool CouplingEnhancedMode
        {
            get => _couplingEnhancedMode;
            set
            {
                if (_couplingEnhancedMode == value) return;
                _couplingEnhancedMode = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel
                {
                    Index = 30,
                    RGBType = RGBType.WholeRegister,
                    StartBitIndex = 6,
                    EndBitIndex = 6,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => CouplingEnhancedMode);
            }
        }
        #endregion

        private byte _rLowGrayFirstLineDarkCompsention;
        /// <summary>
        /// 串色归因不可调
        /// </summary>
        public byte RLowGrayFirstLineDarkCompsention
        {
            get
            {
                return _rLowGrayFirstLineDarkCompsention;
            }
            set
            {
                _rLowGrayFirstLineDarkCompsention = value;
                RaisePropertyChanged(() => RLowGrayFirstLineDarkCompsention);

                #region 串色归因可调
                if (this.RFineTuningEnable)
                {
                    // Comparing with the active target instead of this property's own field stops
                    // a write when the target already holds the value, which is the case whenever
                    // RFineTuningEnable pushes the target's own value back through this setter.
                    if (value == this.RLowGrayFirstLineDarkCompsentionFineTuning)
                    {
                        return;
                    }
                    this.RLowGrayFirstLineDarkCompsentionFineTuning = value;

                }
                else
                {
                    if (value == this.RLowGrayFirstLineDarkCompsentionNoFineTuning)
                    {
                        return;
                    }
                    this.RLowGrayFirstLineDarkCompsentionNoFineTuning = value;
                }
                #endregion


            }
        }
        private byte _rLowGrayFirstLineDarkCompsentionFineTuning;

        /// <summary>
        /// 串色归因可调
        /// </summary>
        public byte RLowGrayFirstLineDarkCompsentionFineTuning
        {
            get { return _rLowGrayFirstLineDarkCompsentionFineTuning; }
            set
            {
                if (value == _rLowGrayFirstLineDarkCompsentionFineTuning) return;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//R
                {
                    Index = 23,
                    RGBType = RGBType.R,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                });
                _rLowGrayFirstLineDarkCompsentionFineTuning = value;
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => RLowGrayFirstLineDarkCompsentionFineTuning);
            }
        }

        /// <summary>
        /// 串色归因不可调
        /// </summary>
        public byte RLowGrayFirstLineDarkCompsentionNoFineTuning
        {
            get
            {
                return (byte)((this.RLowGrayFirstLineDarkCompsentionNoFineTuningHigh << 3) | (this.RLowGrayFirstLineDarkCompsentionNoFineTuningLow));
            }
            set
            {
                RLowGrayFirstLineDarkCompsentionNoFineTuningHigh = (byte)((value & 0x18) >> 3);
                RLowGrayFirstLineDarkCompsentionNoFineTuningLow = (byte)(value & 7);
                RaisePropertyChanged(() => this.RLowGrayFirstLineDarkCompsentionNoFineTuning);
            }
        }

        private byte _rLowGrayFirstLineDarkCompsentionNoFineTuningHigh;

        /// <summary>
        /// Two-bit upper part of the non-fine-tuning value, written to register 22 bits 5..4 of R.
        /// Case 22 reads the same bits and joins them with the stored Low part.
        /// </summary>
        public byte RLowGrayFirstLineDarkCompsentionNoFineTuningHigh
        {
            get
            {
                return _rLowGrayFirstLineDarkCompsentionNoFineTuningHigh;
            }
            set
            {
                if (value == _rLowGrayFirstLineDarkCompsentionNoFineTuningHigh) return;
                _rLowGrayFirstLineDarkCompsentionNoFineTuningHigh = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//R
                {
                    Index = 22,
                    RGBType = RGBType.R,
                    StartBitIndex = 5,
                    EndBitIndex = 4,
                    Value = value
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => RLowGrayFirstLineDarkCompsentionNoFineTuningHigh);
            }
        }
        private byte _rLowGrayFirstLineDarkCompsentionNoFineTuningLow;

        /// <summary>
        /// Three-bit lower part of the non-fine-tuning value, written to register 23 bits 7..5 of
        /// R, above the fine-tuning field in bits 4..0 of that register. The value is masked to
        /// three bits before sending, so 13 sends 5 while the property keeps 13.
        /// </summary>
        public byte RLowGrayFirstLineDarkCompsentionNoFineTuningLow
        {
            get { return _rLowGrayFirstLineDarkCompsentionNoFineTuningLow; }
            set
            {
                if (value == _rLowGrayFirstLineDarkCompsentionNoFineTuningLow) return;
                _rLowGrayFirstLineDarkCompsentionNoFineTuningLow = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//R
                {
                    Index = 23,
                    RGBType = RGBType.R,
                    StartBitIndex = 7,
                    EndBitIndex = 5,
                    Value = (value & 7)
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => RLowGrayFirstLineDarkCompsentionNoFineTuningLow);
            }
        }

        private byte _gLowGrayFirstLineDarkCompsention;

        /// <summary>
        /// 串色归因不可调
        /// </summary>
        public byte GLowGrayFirstLineDarkCompsention
        {
            get
            {
                return _gLowGrayFirstLineDarkCompsention;
            }
            set
            {
                _gLowGrayFirstLineDarkCompsention = value;
                RaisePropertyChanged(() => GLowGrayFirstLineDarkCompsention);
                #region 串色归因可调
                if (this.GFineTuningEnable)
                {
                    // The early return skips a write when the active G target already holds the
                    // value, which happens when GFineTuningEnable re-applies the stored value.
                    if (value == this.GLowGrayFirstLineDarkCompsentionFineTuning)
                    {
                        return;
                    }
                    this.GLowGrayFirstLineDarkCompsentionFineTuning = value;

                }
                else
                {
                    if (value == this.GLowGrayFirstLineDarkCompsentionNoFineTuning)
                    {
                        return;
                    }
                    this.GLowGrayFirstLineDarkCompsentionNoFineTuning = value;
                }
                #endregion
            }
        }
        private byte _gLowGrayFirstLineDarkCompsentionFineTuning;
        /// <summary>
        /// 串色归因可调
        /// </summary>
        public byte GLowGrayFirstLineDarkCompsentionFineTuning
        {
            get
            {
                return _gLowGrayFirstLineDarkCompsentionFineTuning;
            }
            set
            {
                if (value == _gLowGrayFirstLineDarkCompsentionFineTuning) return;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//G
                {
                    Index = 23,
                    RGBType = RGBType.G,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                });
                _gLowGrayFirstLineDarkCompsentionFineTuning = value;
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => GLowGrayFirstLineDarkCompsentionFineTuning);
            }
        }
        /// <summary>
        /// 串色归因不可调
        /// </summary>
        public byte GLowGrayFirstLineDarkCompsentionNoFineTuning
        {
            get
            {
                return (byte)((this.GLowGrayFirstLineDarkCompsentionNoFineTuningHigh << 3) | (this.GLowGrayFirstLineDarkCompsentionNoFineTuningLow));
            }
            set
            {
                GLowGrayFirstLineDarkCompsentionNoFineTuningHigh = (byte)((value & 0x18) >> 3);
                GLowGrayFirstLineDarkCompsentionNoFineTuningLow = (byte)(value & 7);
                RaisePropertyChanged(() => this.GLowGrayFirstLineDarkCompsentionNoFineTuning);
            }
        }

        private byte _gLowGrayFirstLineDarkCompsentionNoFineTuningHigh;

        /// <summary>
        /// Two-bit upper part for G, written to register 22 bits 5..4 of the G channel and read
        /// back by case 22.
        /// </summary>
        public byte GLowGrayFirstLineDarkCompsentionNoFineTuningHigh
        {
            get
            {
                return _gLowGrayFirstLineDarkCompsentionNoFineTuningHigh;
            }
            set
            {
                if (value == _gLowGrayFirstLineDarkCompsentionNoFineTuningHigh) return;
                _gLowGrayFirstLineDarkCompsentionNoFineTuningHigh = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//G
                {
                    Index = 22,
                    RGBType = RGBType.G,
                    StartBitIndex = 5,
                    EndBitIndex = 4,
                    Value = value
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => GLowGrayFirstLineDarkCompsentionNoFineTuningHigh);
            }
        }

        private byte _gLowGrayFirstLineDarkCompsentionNoFineTuningLow;

        /// <summary>
        /// Three-bit lower part for G, masked to three bits and written to register 23 bits 7..5 of
        /// the G channel.
        /// </summary>
        public byte GLowGrayFirstLineDarkCompsentionNoFineTuningLow
        {
            get { return _gLowGrayFirstLineDarkCompsentionNoFineTuningLow; }
            set
            {
                if (value == _gLowGrayFirstLineDarkCompsentionNoFineTuningLow) return;
                _gLowGrayFirstLineDarkCompsentionNoFineTuningLow = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//G
                {
                    Index = 23,
                    RGBType = RGBType.G,
                    StartBitIndex = 7,
                    EndBitIndex = 5,
                    Value = (value & 7)
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => GLowGrayFirstLineDarkCompsentionNoFineTuningLow);
            }
        }


        private byte _bLowGrayFirstLineDarkCompsention;

        /// <summary>
        /// 串色归因不可调
        /// </summary>
        public byte BLowGrayFirstLineDarkCompsention
        {
            get
            {
                return _bLowGrayFirstLineDarkCompsention;
            }
            set
            {
                _bLowGrayFirstLineDarkCompsention = value;
                RaisePropertyChanged(() => BLowGrayFirstLineDarkCompsention);
                #region 串色归因可调
                if (this.BFineTuningEnable)
                {
                    // The early return skips a write when the active B target already holds the
                    // value, which happens when BFineTuningEnable re-applies the stored value.
                    if (value == this.BLowGrayFirstLineDarkCompsentionFineTuning)
                    {
                        return;
                    }
                    this.BLowGrayFirstLineDarkCompsentionFineTuning = value;

                }
                else
                {
                    if (value == this.BLowGrayFirstLineDarkCompsentionNoFineTuning)
                    {
                        return;
                    }
                    this.BLowGrayFirstLineDarkCompsentionNoFineTuning = value;
                }
                #endregion
            }
        }
        private byte _bLowGrayFirstLineDarkCompsentionFineTuning;
        /// <summary>
        /// 串色归因可调
        /// </summary>
        public byte BLowGrayFirstLineDarkCompsentionFineTuning
        {
            get { return _bLowGrayFirstLineDarkCompsentionFineTuning; }
            set
            {
                if (value == _bLowGrayFirstLineDarkCompsentionFineTuning) return;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//B
                {
                    Index = 23,
                    RGBType = RGBType.B,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                });
                _bLowGrayFirstLineDarkCompsentionFineTuning = value;
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => BLowGrayFirstLineDarkCompsentionFineTuning);
            }
        }
        /// <summary>
        /// 串色归因不可调
        /// </summary>
        public byte BLowGrayFirstLineDarkCompsentionNoFineTuning
        {
            get
            {
                return (byte)((this.BLowGrayFirstLineDarkCompsentionNoFineTuningHigh << 3) | (this.BLowGrayFirstLineDarkCompsentionNoFineTuningLow));
            }
            set
            {
                BLowGrayFirstLineDarkCompsentionNoFineTuningHigh = (byte)((value & 0x18) >> 3);
                BLowGrayFirstLineDarkCompsentionNoFineTuningLow = (byte)(value & 7);
                RaisePropertyChanged(() => this.BLowGrayFirstLineDarkCompsentionNoFineTuning);
            }
        }

        private byte _bLowGrayFirstLineDarkCompsentionNoFineTuningHigh;

        /// <summary>
        /// Two-bit upper part for B, written to register 22 bits 5..4 of the B channel and read
        /// back by case 22.
        /// </summary>
        public byte BLowGrayFirstLineDarkCompsentionNoFineTuningHigh
        {
            get
            {
                return _bLowGrayFirstLineDarkCompsentionNoFineTuningHigh;
            }
            set
            {
                if (value == _bLowGrayFirstLineDarkCompsentionNoFineTuningHigh) return;
                _bLowGrayFirstLineDarkCompsentionNoFineTuningHigh = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//B
                {
                    Index = 22,
                    RGBType = RGBType.B,
                    StartBitIndex = 5,
                    EndBitIndex = 4,
                    Value = value
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => BLowGrayFirstLineDarkCompsentionNoFineTuningHigh);
            }
        }

        private byte _bLowGrayFirstLineDarkCompsentionNoFineTuningLow;

        /// <summary>
        /// Three-bit lower part for B, masked to three bits and written to register 23 bits 7..5 of
        /// the B channel.
        /// </summary>
        public byte BLowGrayFirstLineDarkCompsentionNoFineTuningLow
        {
            get { return _bLowGrayFirstLineDarkCompsentionNoFineTuningLow; }
            set
            {
                if (value == _bLowGrayFirstLineDarkCompsentionNoFineTuningLow) return;
                _bLowGrayFirstLineDarkCompsentionNoFineTuningLow = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//B
                {
                    Index = 23,
                    RGBType = RGBType.B,
                    StartBitIndex = 7,
                    EndBitIndex = 5,
                    Value = (value & 7)
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => BLowGrayFirstLineDarkCompsentionNoFineTuningLow);
            }
        }

        private bool _rFineTuningEnable;
        /// <summary>
        /// R串色归因使能位
        /// </summary>
        public bool RFineTuningEnable
        {
            get { return _rFineTuningEnable; }
            set
            {
                if (value == _rFineTuningEnable) return;
                _rFineTuningEnable = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//R
                {
                    Index = 45,
                    RGBType = RGBType.R,
                    StartBitIndex = 0,
                    EndBitIndex = 0,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => RFineTuningEnable);
                // The mode field is already updated here, so the display setter routes to the
                // newly active target.
                if (_rFineTuningEnable)
                {
                    RLowGrayFirstLineDarkCompsention = this.RLowGrayFirstLineDarkCompsentionFineTuning;
                }
                else
                {
                    RLowGrayFirstLineDarkCompsention = this.RLowGrayFirstLineDarkCompsentionNoFineTuning;
                }
            }
        }

        private bool _gFineTuningEnable;
        /// <summary>
        /// G串色归因使能位
        /// </summary>
        public bool GFineTuningEnable
        {
            get { return _gFineTuningEnable; }
            set
            {
                if (value == _gFineTuningEnable) return;
                _gFineTuningEnable = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//G
                {
                    Index = 45,
                    RGBType = RGBType.G,
                    StartBitIndex = 0,
                    EndBitIndex = 0,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => GFineTuningEnable);
                if (value)
                {
                    GLowGrayFirstLineDarkCompsention = this.GLowGrayFirstLineDarkCompsentionFineTuning;
                }
                else
                {
                    GLowGrayFirstLineDarkCompsention = this.GLowGrayFirstLineDarkCompsentionNoFineTuning;
                }
            }
        }

        private bool _bFineTuningEnable;
        /// <summary>
        /// B串色归因使能位
        /// </summary>
        public bool BFineTuningEnable
        {
            get { return _bFineTuningEnable; }
            set
            {
                if (value == _bFineTuningEnable) return;
                _bFineTuningEnable = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//B
                {
                    Index = 45,
                    RGBType = RGBType.B,
                    StartBitIndex = 0,
                    EndBitIndex = 0,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => BFineTuningEnable);
                if (value)
                {
                    BLowGrayFirstLineDarkCompsention = this.BLowGrayFirstLineDarkCompsentionFineTuning;
                }
                else
                {
                    BLowGrayFirstLineDarkCompsention = this.BLowGrayFirstLineDarkCompsentionNoFineTuning;
                }
            }
        }

        private byte _rLowGrayFirstLineDarkCompsentionTime;

        /// <summary>
        /// Written unchanged into register 12 bits 4..0 of R; case 12 reads the same bits, so
        /// values 0 to 31 round-trip.
        /// </summary>
        public byte RLowGrayFirstLineDarkCompsentionTime
        {
            get { return _rLowGrayFirstLineDarkCompsentionTime; }
            set
            {
                if (value == _rLowGrayFirstLineDarkCompsentionTime) return;
                _rLowGrayFirstLineDarkCompsentionTime = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//R
                {
                    Index = 12,
                    RGBType = RGBType.R,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => RLowGrayFirstLineDarkCompsentionTime);
            }
        }

        private byte _gLowGrayFirstLineDarkCompsentionTime;
        /// <summary>
        /// Compensation time for G, written unchanged to register 12 bits 4..0 of the G channel and
        /// read back by case 12.
        /// </summary>
        public byte GLowGrayFirstLineDarkCompsentionTime
        {
            get { return _gLowGrayFirstLineDarkCompsentionTime; }
            set
            {
                if (value == _gLowGrayFirstLineDarkCompsentionTime) return;
                _gLowGrayFirstLineDarkCompsentionTime = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//G
                {
                    Index = 12,
                    RGBType = RGBType.G,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => GLowGrayFirstLineDarkCompsentionTime);
            }
        }

        private byte _bLowGrayFirstLineDarkCompsentionTime;

        /// <summary>
        /// Compensation time for B, written unchanged to register 12 bits 4..0 of the B channel and
        /// read back by case 12.
        /// </summary>
        public byte BLowGrayFirstLineDarkCompsentionTime
        {
            get { return _bLowGrayFirstLineDarkCompsentionTime; }
            set
            {
                if (value == _bLowGrayFirstLineDarkCompsentionTime) return;
                _bLowGrayFirstLineDarkCompsentionTime = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//B
                {
                    Index = 12,
                    RGBType = RGBType.B,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => BLowGrayFirstLineDarkCompsentionTime);
            }
        }

        private byte _rLowAshColorCompensation;

        /// <summary>
        /// Four-bit field at register 44 bits 3..0 of R. Case 44 reads the same bits, giving 0 to
        /// 15.
        /// </summary>
        public byte RLowAshColorCompensation
        {
            get => _rLowAshColorCompensation;
            set
            {
                if (value == _rLowAshColorCompensation) return;
                _rLowAshColorCompensation = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//R
                {
                    Index = 44,
                    RGBType = RGBType.R,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => RLowAshColorCompensation);
            }
        }

        private byte _gLowAshColorCompensation;

        /// <summary>
        /// Four-bit G field at register 44 bits 3..0 of the G channel, decoded by case 44.
        /// </summary>
        public byte GLowAshColorCompensation
        {
            get => _gLowAshColorCompensation;
            set
            {
                if (value == _gLowAshColorCompensation) return;
                _gLowAshColorCompensation = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//G
                {
                    Index = 44,
                    RGBType = RGBType.G,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => GLowAshColorCompensation);
            }
        }

        private byte _bLowAshColorCompensation;

        /// <summary>
        /// Four-bit B field at register 44 bits 3..0 of the B channel, decoded by case 44.
        /// </summary>
        public byte BLowAshColorCompensation
        {
            get => _bLowAshColorCompensation;
            set
            {
                if (value == _bLowAshColorCompensation) return;
                _bLowAshColorCompensation = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//B
                {
                    Index = 44,
                    RGBType = RGBType.B,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => BLowAshColorCompensation);
            }
        }

        /// <summary>
        /// Upper limit for the three CouplingOptimizationFirst values. Their setters compare
        /// against this cached field, which SetUCPropertyValue refreshes at the start of every
        /// decode.
        /// </summary>
        private int _maxCoupling;

        /// <summary>
        /// Each read extracts bits 7..0 of RegisterList[5].R again and overwrites the cache, so
        /// reading it throws when RegisterList is null or holds fewer than six entries. The setter
        /// only stores and announces the value; it sends nothing to the chip.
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
                RaisePropertyChanged(() => MaxCoupling);
            }
        }

        private byte _rCouplingOptimizationFirst;

        /// <summary>
        /// Full eight-bit field at register 10 of R, limited to MaxCoupling. With a limit of 40,
        /// assigning 60 stores and sends 40, while assigning 30 passes unchanged. The equality
        /// check runs before the limit is applied, so it compares the requested value with the
        /// stored one.
        /// </summary>
        public byte RCouplingOptimizationFirst
        {
            get => _rCouplingOptimizationFirst;
            set
            {
                if (value == _rCouplingOptimizationFirst) return;
                _rCouplingOptimizationFirst = value;
                // The comparison uses the cached limit, and the replacement reads MaxCoupling
                // through its getter, which reloads the limit from RegisterList[5] at that moment.
                if (_rCouplingOptimizationFirst > _maxCoupling)
                {
                    value = (byte)MaxCoupling;
                    _rCouplingOptimizationFirst = (byte)MaxCoupling;
                }
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//R
                {
                    Index = 10,
                    RGBType = RGBType.R,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => RCouplingOptimizationFirst);
            }
        }

        private byte _gCouplingOptimizationFirst;

        /// <summary>
        /// Same limited eight-bit field as RCouplingOptimizationFirst, written to register 10 of
        /// the G channel.
        /// </summary>
        public byte GCouplingOptimizationFirst
        {
            get => _gCouplingOptimizationFirst;
            set
            {
                if (value == _gCouplingOptimizationFirst) return;
                _gCouplingOptimizationFirst = value;
                if (_gCouplingOptimizationFirst > _maxCoupling)
                {
                    value = (byte)MaxCoupling;
                    _gCouplingOptimizationFirst = (byte)MaxCoupling;
                }
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//G
                {
                    Index = 10,
                    RGBType = RGBType.G,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => GCouplingOptimizationFirst);
            }
        }

        private byte _bCouplingOptimizationFirst;

        /// <summary>
        /// Same limited eight-bit field as RCouplingOptimizationFirst, written to register 10 of
        /// the B channel.
        /// </summary>
        public byte BCouplingOptimizationFirst
        {
            get => _bCouplingOptimizationFirst;
            set
            {
                if (value == _bCouplingOptimizationFirst) return;
                _bCouplingOptimizationFirst = value;
                if (_bCouplingOptimizationFirst > _maxCoupling)
                {
                    value = (byte)MaxCoupling;
                    _bCouplingOptimizationFirst = (byte)MaxCoupling;
                }
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//B
                {
                    Index = 10,
                    RGBType = RGBType.B,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => BCouplingOptimizationFirst);
            }
        }

        private byte _rCouplingOptimizationSecond;

        /// <summary>
        /// Five-bit field at register 30 bits 4..0 of R, beside the enhanced-mode flag in bit 6 of
        /// the same register. Unlike the first optimization value it has no upper limit here; case
        /// 30 reads it back unchanged.
        /// </summary>
        public byte RCouplingOptimizationSecond
        {
            get => _rCouplingOptimizationSecond;
            set
            {
                if (value == _rCouplingOptimizationSecond) return;
                _rCouplingOptimizationSecond = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//R
                {
                    Index = 30,
                    RGBType = RGBType.R,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => RCouplingOptimizationSecond);
            }
        }

        private byte _gCouplingOptimizationSecond;

        /// <summary>
        /// Five-bit G field at register 30 bits 4..0 of the G channel, decoded by case 30.
        /// </summary>
        public byte GCouplingOptimizationSecond
        {
            get => _gCouplingOptimizationSecond;
            set
            {
                if (value == _gCouplingOptimizationSecond) return;
                _gCouplingOptimizationSecond = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//G
                {
                    Index = 30,
                    RGBType = RGBType.G,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => GCouplingOptimizationSecond);
            }
        }

        private byte _bCouplingOptimizationSecond;

        /// <summary>
        /// Five-bit B field at register 30 bits 4..0 of the B channel, decoded by case 30.
        /// </summary>
        public byte BCouplingOptimizationSecond
        {
            get => _bCouplingOptimizationSecond;
            set
            {
                if (value == _bCouplingOptimizationSecond) return;
                _bCouplingOptimizationSecond = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//B
                {
                    Index = 30,
                    RGBType = RGBType.B,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => BCouplingOptimizationSecond);
            }
        }

        #region R,G,B耦合失衡调节使能

        private bool _rEnableCouplingToAdjust;
        /// <summary>
        /// 耦合失衡调节R
        /// </summary>
        public bool REnableCouplingToAdjust
        {
            get { return _rEnableCouplingToAdjust; }
            set
            {
                if (value == _rEnableCouplingToAdjust) return;
                _rEnableCouplingToAdjust = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel
                {
                    Index = 29,
                    RGBType = RGBType.R,
                    StartBitIndex = 5,
                    EndBitIndex = 5,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => REnableCouplingToAdjust);
            }
        }

        private bool _gEnableCouplingToAdjust;
        /// <summary>
        /// 耦合失衡调节G
        /// </summary>
        public bool GEnableCouplingToAdjust
        {
            get { return _gEnableCouplingToAdjust; }
            set
            {
                if (value == _gEnableCouplingToAdjust) return;
                _gEnableCouplingToAdjust = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel
                {
                    Index = 29,
                    RGBType = RGBType.G,
                    StartBitIndex = 5,
                    EndBitIndex = 5,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => GEnableCouplingToAdjust);
            }
        }

        private bool _bEnableCouplingToAdjust;
        /// <summary>
        /// 耦合失衡调节B
        /// </summary>
        public bool BEnableCouplingToAdjust
        {
            get { return _bEnableCouplingToAdjust; }
            set
            {
                if (value == _bEnableCouplingToAdjust) return;
                _bEnableCouplingToAdjust = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//B
                {
                    Index = 29,
                    RGBType = RGBType.B,
                    StartBitIndex = 5,
                    EndBitIndex = 5,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => BEnableCouplingToAdjust);
            }
        }
        #endregion
        #region R,G,B缓启动控制

        private ObservableCollection<int> _rSlowlyOpenItemList;
        /// <summary>
        /// Filled with 1, 2, 3 and 4 by InitSlowOpenItemList; the setter replaces the whole
        /// collection and announces it.
        /// </summary>
        public ObservableCollection<int> RSlowlyOpenItemList
        {
            get
            {
                return _rSlowlyOpenItemList;
            }
            set
            {
                _rSlowlyOpenItemList = value;
                RaisePropertyChanged(() => RSlowlyOpenItemList);
            }
        }

        private int _selectedRSlowlyOpen;
        /// <summary>
        /// 缓启动R
        /// </summary>
        public int SelectedRSlowlyOpen
        {
            get
            {
                return _selectedRSlowlyOpen;
            }
            set
            {
                if (value == _selectedRSlowlyOpen) return;
                _selectedRSlowlyOpen = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//R
                {
                    Index = 27,
                    RGBType = RGBType.R,
                    StartBitIndex = 7,
                    EndBitIndex = 4,
                    Value = (byte)(_selectedRSlowlyOpen << 2)
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => SelectedRSlowlyOpen);
            }
        }

        private ObservableCollection<int> _gSlowlyOpenItemList;
        /// <summary>
        /// Same 1 to 4 list as RSlowlyOpenItemList, for the G channel.
        /// </summary>
        public ObservableCollection<int> GSlowlyOpenItemList
        {
            get
            {
                return _gSlowlyOpenItemList;
            }
            set
            {
                _gSlowlyOpenItemList = value;
                RaisePropertyChanged(() => GSlowlyOpenItemList);
            }
        }

        private int _selectedGSlowlyOpen;
        /// <summary>
        /// 缓启动G
        /// </summary>
        public int SelectedGSlowlyOpen
        {
            get
            {
                return _selectedGSlowlyOpen;
            }
            set
            {
                if (value == _selectedGSlowlyOpen) return;
                _selectedGSlowlyOpen = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//G
                {
                    Index = 27,
                    RGBType = RGBType.G,
                    StartBitIndex = 7,
                    EndBitIndex = 4,
                    Value = (byte)(_selectedGSlowlyOpen << 2)
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => SelectedGSlowlyOpen);
            }
        }

        private ObservableCollection<int> _bSlowlyOpenItemList;
        /// <summary>
        /// Same 1 to 4 list as RSlowlyOpenItemList, for the B channel.
        /// </summary>
        public ObservableCollection<int> BSlowlyOpenItemList
        {
            get
            {
                return _bSlowlyOpenItemList;
            }
            set
            {
                _bSlowlyOpenItemList = value;
                RaisePropertyChanged(() => BSlowlyOpenItemList);
            }
        }
        private int _selectedBSlowlyOpen;
        /// <summary>
        /// 缓启动B
        /// </summary>
        public int SelectedBSlowlyOpen
        {
            get
            {
                return _selectedBSlowlyOpen;
            }
            set
            {
                if (value == _selectedBSlowlyOpen) return;
                _selectedBSlowlyOpen = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//B
                {
                    Index = 27,
                    RGBType = RGBType.B,
                    StartBitIndex = 7,
                    EndBitIndex = 4,
                    Value = (byte)(_selectedBSlowlyOpen << 2)
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => SelectedBSlowlyOpen);
            }
        }
        #endregion
        #region R,G,B灰阶钳位电压

        private ObservableCollection<string> _rKneeVoltageItemList;
        /// <summary>
        /// Four voltage labels from 0.16V in steps of 0.08V, built by InitKneeVoltageItemList.
        /// </summary>
        public ObservableCollection<string> RKneeVoltageItemList
        {
            get
            {
                return _rKneeVoltageItemList;
            }
            set
            {
                _rKneeVoltageItemList = value;
                RaisePropertyChanged(() => RKneeVoltageItemList);
            }
        }

        private int _selectedRKneeVoltage;
        /// <summary>
        /// 灰阶钳位电压R
        /// </summary>
        public int SelectedRKneeVoltage
        {
            get
            {
                return _selectedRKneeVoltage;
            }
            set
            {
                if (value == _selectedRKneeVoltage) return;
                _selectedRKneeVoltage = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//R
                {
                    Index = 27,
                    RGBType = RGBType.R,
                    StartBitIndex = 3,
                    EndBitIndex = 2,
                    Value = (byte)(_selectedRKneeVoltage & 3)
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => SelectedRKneeVoltage);
            }
        }

        private ObservableCollection<string> _gKneeVoltageItemList;
        /// <summary>
        /// Same four voltage labels as RKneeVoltageItemList, for the G channel.
        /// </summary>
        public ObservableCollection<string> GKneeVoltageItemList
        {
            get
            {
                return _gKneeVoltageItemList;
            }
            set
            {
                _gKneeVoltageItemList = value;
                RaisePropertyChanged(() => GKneeVoltageItemList);
            }
        }
        private int _selectedGKneeVoltage;
        /// <summary>
        /// 灰阶钳位电压G
        /// </summary>
        public int SelectedGKneeVoltage
        {
            get
            {
                return _selectedGKneeVoltage;
            }
            set
            {
                if (value == _selectedGKneeVoltage) return;
                _selectedGKneeVoltage = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//G
                {
                    Index = 27,
                    RGBType = RGBType.G,
                    StartBitIndex = 3,
                    EndBitIndex = 2,
                    Value = (byte)(_selectedGKneeVoltage & 3)
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => SelectedGKneeVoltage);
            }
        }

        private ObservableCollection<string> _bKneeVoltageItemList;
        /// <summary>
        /// Same four voltage labels as RKneeVoltageItemList, for the B channel.
        /// </summary>
        public ObservableCollection<string> BKneeVoltageItemList
        {
            get
            {
                return _bKneeVoltageItemList;
            }
            set
            {
                _bKneeVoltageItemList = value;
                RaisePropertyChanged(() => BKneeVoltageItemList);
            }
        }
        private int _selectedBKneeVoltage;
        /// <summary>
        /// 灰阶钳位电压B
        /// </summary>
        public int SelectedBKneeVoltage
        {
            get
            {
                return _selectedBKneeVoltage;
            }
            set
            {
                if (value == _selectedBKneeVoltage) return;
                _selectedBKneeVoltage = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//B
                {
                    Index = 27,
                    RGBType = RGBType.B,
                    StartBitIndex = 3,
                    EndBitIndex = 2,
                    Value = (byte)(_selectedBKneeVoltage & 3)
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => SelectedBKneeVoltage);
            }
        }
        #endregion

        private bool _failureLEDEliminationEn;

        /// <summary>
        /// 死灯消除
        /// </summary>
        public bool FailureLEDEliminationEn
        {
            get { return _failureLEDEliminationEn; }
            set
            {
                if (_failureLEDEliminationEn == value) return;
                _failureLEDEliminationEn = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel
                {
                    Index = 20,
                    RGBType = RGBType.WholeRegister,
                    StartBitIndex = 1,
                    EndBitIndex = 1,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => FailureLEDEliminationEn);
            }
        }

        private ObservableCollection<string> _blackScreenEnergyList;
        /// <summary>
        /// Two localized labels whose positions 0 and 1 are the values SelectedEnergyMode takes.
        /// </summary>
        public ObservableCollection<string> BlackScreenEnergyList
        {
            get
            {
                return _blackScreenEnergyList;
            }
            set
            {
                _blackScreenEnergyList = value;
                RaisePropertyChanged(() => BlackScreenEnergyList);
            }
        }

        private int _selectedEnergyMode;
        /// <summary>
        /// 黑屏模式
        /// </summary>
        public int SelectedEnergyMode
        {
            get
            {
                return _selectedEnergyMode;
            }
            set
            {
                if (value == _selectedEnergyMode) return;
                _selectedEnergyMode = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//R
                {
                    Index = 17,
                    RGBType = RGBType.R,
                    StartBitIndex = 2,
                    EndBitIndex = 2,
                    Value = (byte)value
                });
                listModel.Add(new UCPropertyNotifyModel//R
                {
                    Index = 17,
                    RGBType = RGBType.R,
                    StartBitIndex = 4,
                    EndBitIndex = 4,
                    Value = (byte)value
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => SelectedEnergyMode);
            }
        }

        private ObservableCollection<string> _displayModeList;
        /// <summary>
        /// Two localized labels whose positions 0 and 1 are the values SelectedDisplayMode takes.
        /// </summary>
        public ObservableCollection<string> DisplayModeList
        {
            get
            {
                return _displayModeList;
            }
            set
            {
                _displayModeList = value;
                RaisePropertyChanged(() => DisplayModeList);
            }
        }

        private int _selectedDisplayMode;
        /// <summary>
        /// 显示模式
        /// </summary>
        public int SelectedDisplayMode
        {
            get
            {
                return _selectedDisplayMode;
            }
            set
            {
                if (value == _selectedDisplayMode) return;
                _selectedDisplayMode = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel
                {
                    Index = 17,
                    RGBType = RGBType.WholeRegister,
                    StartBitIndex = 3,
                    EndBitIndex = 3,
                    Value = (byte)value
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => SelectedDisplayMode);
            }
        }

        /// <summary>
        /// Creates new collections and fills each with 1, 2, 3 and 4, the same numbers for all
        /// three channels.
        /// </summary>
        private void InitSlowOpenItemList()
        {
            RSlowlyOpenItemList = new ObservableCollection<int>();
            GSlowlyOpenItemList = new ObservableCollection<int>();
            BSlowlyOpenItemList = new ObservableCollection<int>();
            for (int i = 0; i < 4; i++)
            {
                RSlowlyOpenItemList.Add(i + 1);
                GSlowlyOpenItemList.Add(i + 1);
                BSlowlyOpenItemList.Add(i + 1);
            }
        }

        /// <summary>
        /// Assigns a new collection through the property, so its change notification tells bindings
        /// to reload. Each label is fetched from LangStrResource by its key, which is why
        /// UpdateLanguage can call this again after a language switch.
        /// </summary>
        private void InitBlackScreenModeList()
        {
            BlackScreenEnergyList = new ObservableCollection<string>
            {
                LangStrResource.ModeBase.GetLangStrEx("效果优先","chip_EffectFirst"),
                LangStrResource.ModeBase.GetLangStrEx("节能优先","chip_EffectFirst2")
            };
        }

        /// <summary>
        /// Rebuilds the display-mode labels the same way as InitBlackScreenModeList, as a new
        /// collection announced through its property.
        /// </summary>
        private void InitDisplayModeList()
        {
            DisplayModeList = new ObservableCollection<string>
            {
                LangStrResource.ModeBase.GetLangStrEx("帧同步模式","chip_EffectFirst3"),
                LangStrResource.ModeBase.GetLangStrEx("去帧间隔模式","chip_EffectFirst4")
            };
        }

        /// <summary>
        /// For i = 0 to 3 each label is 0.16 + i * 0.08 formatted with two decimals and a V suffix:
        /// 0.16V, 0.24V, 0.32V and 0.40V. The "f2" format uses the current culture's decimal
        /// separator.
        /// </summary>
        private void InitKneeVoltageItemList()
        {
            RKneeVoltageItemList = new ObservableCollection<string>();
            GKneeVoltageItemList = new ObservableCollection<string>();
            BKneeVoltageItemList = new ObservableCollection<string>();
            for (int i = 0; i < 4; i++)
            {
                RKneeVoltageItemList.Add(((0.16 + i * 0.08).ToString("f2") + "V"));
                GKneeVoltageItemList.Add(((0.16 + i * 0.08).ToString("f2") + "V"));
                BKneeVoltageItemList.Add(((0.16 + i * 0.08).ToString("f2") + "V"));
            }
        }
        #endregion

        #region 电流增益
        /// <summary>
        /// Gain sync flag; while true, each current-gain setter copies its value to the other two
        /// channels.
        /// </summary>
        private bool synAdjustEnable = false;

        /// <summary>
        /// 红绿蓝三色通道失调增益调节是否同步
        /// </summary>
        public bool SynAdjustEnable
        {
            get { return synAdjustEnable; }
            set
            {
                if (value == synAdjustEnable) return;
                synAdjustEnable = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//同步调节使能位  
                {
                    Index = 0,
                    RGBType = RGBType.RGB,
                    StartBitIndex = 0,
                    EndBitIndex = 0,
                    Value = value ? 1 : 0
                });


                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => SynAdjustEnable);
            }
        }

        private ushort _rCurrentGain;
        /// <summary>
        /// A gain step from 0 to 171, converted by CurrentGainToRegValue into register 26 bits 7..0
        /// of R. With sync on, setting R to 100 writes R, then G, whose own copy back to R stops at
        /// the equality check, then B; the final B assignment in this setter finds 100 already
        /// stored, so each channel is written once.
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
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//R
                {
                    Index = 26,
                    RGBType = RGBType.R,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = CurrentGainToRegValue(value)
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => RCurrentGain);
                if (SynAdjustEnable)
                {
                    GCurrentGain = value;
                    BCurrentGain = value;
                }
            }
        }

        private ushort _gCurrentGain;
        /// <summary>
        /// Gain step for G, converted by CurrentGainToRegValue into register 26 bits 7..0 of the G
        /// channel, with the same sync fan-out as RCurrentGain.
        /// </summary>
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
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();

                listModel.Add(new UCPropertyNotifyModel//G
                {
                    Index = 26,
                    RGBType = RGBType.G,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = CurrentGainToRegValue(value)
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => GCurrentGain);
                if (SynAdjustEnable)
                {
                    RCurrentGain = value;
                    BCurrentGain = value;
                }
            }
        }

        private ushort _bCurrentGain;
        /// <summary>
        /// Gain step for B, converted by CurrentGainToRegValue into register 26 bits 7..0 of the B
        /// channel, with the same sync fan-out as RCurrentGain.
        /// </summary>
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
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//B
                {
                    Index = 26,
                    RGBType = RGBType.B,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = CurrentGainToRegValue(value)
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => BCurrentGain);
                if (SynAdjustEnable)
                {
                    RCurrentGain = value;
                    GCurrentGain = value;
                }
            }
        }

        private byte _rCurrentGainErr;
        /// <summary>
        /// Eight-bit correction value written with RGBType.RGB to register 2 bits 7..0; G uses
        /// register 3 and B register 4, so each colour has its own register. It also sets bits 7..0
        /// of VRed in group 2 of the captured receiver card, keeping that value's other bits.
        /// </summary>
        public byte RCurrentGainErr
        {
            get
            {
                return _rCurrentGainErr;
            }
            set
            {
                if (value == _rCurrentGainErr) return;
                _rCurrentGainErr = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//R
                {
                    Index = 2,
                    RGBType = RGBType.RGB,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => RCurrentGainErr);

                //对增益V红对应的值进行赋值,用于保存接收卡
                _reciverCard.ConstData.ChipRegisterGroups[2].VRed = (uint)UIntOperation.SetBitsValue(_reciverCard.ConstData.ChipRegisterGroups[2].VRed, 7, 0, value);
                // The sync copy runs after the receiver-card update, so each channel reached
                // through it writes its own register and its own group's VRed too.
                if (SynAdjustEnableErr)
                {
                    GCurrentGainErr = value;
                    BCurrentGainErr = value;
                }
            }
        }

        private byte _gCurrentGainErr;
        /// <summary>
        /// Correction value for G in register 3 bits 7..0, mirrored into VRed of group 3 of the
        /// captured card and spread to R and B while SynAdjustEnableErr is on.
        /// </summary>
        public byte GCurrentGainErr
        {
            get
            {
                return _gCurrentGainErr;
            }
            set
            {
                if (value == _gCurrentGainErr) return;
                _gCurrentGainErr = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//G
                {
                    Index = 3,
                    RGBType = RGBType.RGB,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => GCurrentGainErr);

                //对增益V绿对应的值进行赋值,用于保存接收卡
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
        /// Correction value for B in register 4 bits 7..0, mirrored into VRed of group 4 of the
        /// captured card and spread to R and G while SynAdjustEnableErr is on.
        /// </summary>
        public byte BCurrentGainErr
        {
            get
            {
                return _bCurrentGainErr;
            }
            set
            {
                if (value == _bCurrentGainErr) return;
                _bCurrentGainErr = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//B
                {
                    Index = 4,
                    RGBType = RGBType.RGB,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => BCurrentGainErr);

                //对增益V蓝对应的值进行赋值,用于保存接收卡
                _reciverCard.ConstData.ChipRegisterGroups[4].VRed = (uint)UIntOperation.SetBitsValue(_reciverCard.ConstData.ChipRegisterGroups[4].VRed, 7, 0, value);
                if (SynAdjustEnableErr)
                {
                    RCurrentGainErr = value;
                    GCurrentGainErr = value;
                }
            }
        }

        private bool _synAdjustEnableErr = false;
        /// <summary>
        /// 红绿蓝三色矫正是否同步
        /// </summary>
        public bool SynAdjustEnableErr
        {
            get { return _synAdjustEnableErr; }
            set
            {
                _synAdjustEnableErr = value;
                List<UCPropertyNotifyModel> listModel = new List<UCPropertyNotifyModel>();
                listModel.Add(new UCPropertyNotifyModel//是否同步
                {
                    Index = 0,
                    RGBType = RGBType.RGB,
                    StartBitIndex = 1,
                    EndBitIndex = 1,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(listModel);
                RaisePropertyChanged(() => SynAdjustEnableErr);
            }
        }
        #endregion

        #region 命令
        /// <summary>
        /// Built on first read and cached in _btnSettingConfig. Each run fetches the current
        /// bad-point data and hands it to the helper shared by this view model.
        /// </summary>
        public RelayCommand BtnSettingConfig
        {
            get
            {
                return _btnSettingConfig ??
                       (_btnSettingConfig = new RelayCommand(() =>
                       {
                           var chipBadItem = ChipHelper.GetBadPoint();

                           this._getBadPointHelper.OnButtonSetConfig(chipBadItem);
                       }));
            }
        }

        private RelayCommand _btnSettingConfig;

        /// <summary>
        /// Runs OnUnSetConfig, which sends the selected chip's register groups and then the
        /// failure-LED packets built from the current FailureLEDEliminationEn.
        /// </summary>
        public RelayCommand ClickFailureLEDEliminationEn
        {
            get
            {
                return _clickFailureLEDEliminationEn ??
                       (_clickFailureLEDEliminationEn = new RelayCommand(() =>
                       {
                           this.OnUnSetConfig();
                       }));
            }
        }

        private RelayCommand _clickFailureLEDEliminationEn;

        /// <summary>
        /// Resets RegisterList in place from the default receiver card and then decodes it; when
        /// RegisterList is null or empty, SetRegisterDefaultValue only logs.
        /// </summary>
        public RelayCommand BtnSettingDefault
        {
            get
            {
                return _btnSettingDefault ??
                       (_btnSettingDefault = new RelayCommand(() =>
                       {
                           SetRegisterDefaultValue(this.RegisterList);
                       }));
            }
        }
        private RelayCommand _btnSettingDefault;
        #endregion

        #region 公开方法
        /// <summary>
        /// Decodes one register into the properties stored in it, picking the case by Index minus
        /// one. Every assignment goes through a property setter, so each changed value is also sent
        /// through UCPropertyNotify and fans out like a user edit. Zero-based indices without a
        /// case, such as 1 or 5 to 9, change nothing.
        /// </summary>
        public void SetUCPropertyValue(Register register)
        {
            // An Index of 0 or below would give a negative case index, so such registers and null
            // entries are skipped before RegisterList is touched.
            if (register == null || register.Index <= 0)
            {
                return;
            }

            // Without RegisterList the limit refresh below has nothing to read, so nothing is
            // decoded.
            if (this.RegisterList == null)
            {
                return;
            }

            // Refreshing the limit first means the CouplingOptimizationFirst limit in case 10 uses
            // whatever RegisterList[5] holds at this call; this also needs at least six entries in
            // the list.
            this.MaxCoupling = (int)UIntOperation.GetBitsValue(this.RegisterList[5].R, 7, 0);

            int index = register.Index - 1;
            switch (index)
            {
                case 0:
                    // Both sync flags come from the V value of register 0: bit 0 for the gain sync
                    // and bit 1 for the correction sync. A V value of 3 turns both on.
                    this.SynAdjustEnable = (UIntOperation.GetBitsValue(register.V, 0, 0) != 0);
                    this.SynAdjustEnableErr = (UIntOperation.GetBitsValue(register.V, 1, 1) != 0);

                    // Copies the correction sync flag into every linked panel so that they all
                    // spread corrections across channels the same way.
                    if (ListTransfer != null)
                    {
                        for (int j = 0; j < ListTransfer.Count; j++)
                        {
                            UC uc = ListTransfer[j].UC_Resister;
                            UC_ICND2055_ND_ExtendViewModel parseModel = (UC_ICND2055_ND_ExtendViewModel)uc.DataContext;
                            parseModel.SynAdjustEnableErr = SynAdjustEnableErr;
                        }
                    }
                    break;

                // Correction values come from the V value of registers 2, 3 and 4, one per colour,
                // and each decoded value is copied into every linked panel.
                case 2:
                    this.RCurrentGainErr = (byte)UIntOperation.GetBitsValue(register.V, 7, 0);
                    if (ListTransfer != null)
                    {
                        for (int j = 0; j < ListTransfer.Count; j++)
                        {
                            UC uc = ListTransfer[j].UC_Resister;
                            UC_ICND2055_ND_ExtendViewModel parseModel = (UC_ICND2055_ND_ExtendViewModel)uc.DataContext;
                            parseModel.RCurrentGainErr = RCurrentGainErr;
                        }
                    }
                    break;

                case 3:
                    this.GCurrentGainErr = (byte)UIntOperation.GetBitsValue(register.V, 7, 0);
                    if (ListTransfer != null)
                    {
                        for (int j = 0; j < ListTransfer.Count; j++)
                        {
                            UC uc = ListTransfer[j].UC_Resister;
                            UC_ICND2055_ND_ExtendViewModel parseModel = (UC_ICND2055_ND_ExtendViewModel)uc.DataContext;
                            parseModel.GCurrentGainErr = GCurrentGainErr;
                        }
                    }
                    break;

                case 4:
                    this.BCurrentGainErr = (byte)UIntOperation.GetBitsValue(register.V, 7, 0);
                    if (ListTransfer != null)
                    {
                        for (int j = 0; j < ListTransfer.Count; j++)
                        {
                            UC uc = ListTransfer[j].UC_Resister;
                            UC_ICND2055_ND_ExtendViewModel parseModel = (UC_ICND2055_ND_ExtendViewModel)uc.DataContext;
                            parseModel.BCurrentGainErr = BCurrentGainErr;
                        }
                    }
                    break;

                #region 修改成顺序列出来，提高程序处理效率（一般数量多的会放到前面来）
                // Register 27 packs slow start in bits 7..4 and knee voltage in bits 3..2 of each
                // channel. A slow-start field of 8 gives selection 2, and knee bits 01 give index
                // 1, shown as 0.24V.
                case 27:
                    this.SelectedRSlowlyOpen = ((byte)UIntOperation.GetBitsValue(register.R, 7, 4)) >> 2;
                    this.SelectedGSlowlyOpen = ((byte)UIntOperation.GetBitsValue(register.G, 7, 4)) >> 2;
                    this.SelectedBSlowlyOpen = ((byte)UIntOperation.GetBitsValue(register.B, 7, 4)) >> 2;
                    this.SelectedRKneeVoltage = (int)UIntOperation.GetBitsValue(register.R, 3, 2);
                    this.SelectedGKneeVoltage = (int)UIntOperation.GetBitsValue(register.G, 3, 2);
                    this.SelectedBKneeVoltage = (int)UIntOperation.GetBitsValue(register.B, 3, 2);
                    break;

                // Each enable that changes here also swaps the displayed dark-compensation value
                // to the stored value of the newly active mode, without sending another write for
                // it.
                case 45:
                    this.RFineTuningEnable = UIntOperation.GetBitsValue(register.R, 0, 0) != 0;
                    this.GFineTuningEnable = UIntOperation.GetBitsValue(register.G, 0, 0) != 0;
                    this.BFineTuningEnable = UIntOperation.GetBitsValue(register.B, 0, 0) != 0;
                    break;

                // Each channel's register byte is turned back into a gain step, e.g. 200 gives 116
                // and 100 gives 58. With SynAdjustEnable on, the three assignments copy into one
                // another, so when R, G and B differ the B value ends up in all three.
                case 26:
                    this.RCurrentGain = RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(register.R, 7, 0));
                    this.GCurrentGain = RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(register.G, 7, 0));
                    this.BCurrentGain = RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(register.B, 7, 0));
                    break;

                // Only the half belonging to the active mode is decoded. With fine tuning on, bits
                // 4..0 become the displayed value; with it off, bits 7..5 are joined with the High
                // part already held from register 22, so High 2 and bits 7..5 equal to 5 give (2
                // << 3) | 5 = 21.
                case 23:
                    #region 普通模式
                    if (this.RFineTuningEnable)//根据使能位设置血色归因可调还是不可调值
                    {
                        //串色归因可调模式(R)
                        this.RLowGrayFirstLineDarkCompsention = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                    }
                    else
                    {
                        //串色归因不可调模式(R)
                        this.RLowGrayFirstLineDarkCompsention = (byte)((this.RLowGrayFirstLineDarkCompsentionNoFineTuningHigh << 3) | UIntOperation.GetBitsValue(register.R, 7, 5));
                    }

                    if (this.GFineTuningEnable)//根据使能位设置血色归因可调还是不可调值
                    {
                        //串色归因可调(G)
                        this.GLowGrayFirstLineDarkCompsention = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                    }
                    else
                    {
                        //串色归因不可调(G)
                        this.GLowGrayFirstLineDarkCompsention = (byte)((this.GLowGrayFirstLineDarkCompsentionNoFineTuningHigh << 3) | UIntOperation.GetBitsValue(register.G, 7, 5));
                    }

                    if (this.BFineTuningEnable)//根据使能位设置血色归因可调还是不可调值
                    {
                        //串色归因可调(B)
                        this.BLowGrayFirstLineDarkCompsention = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    }
                    else
                    {
                        //串色归因不可调(B)
                        this.BLowGrayFirstLineDarkCompsention = (byte)((this.BLowGrayFirstLineDarkCompsentionNoFineTuningHigh << 3) | UIntOperation.GetBitsValue(register.B, 7, 5));
                    }
                    #endregion

                    break;
                // Undoes the inversion the level setters apply: a field of 31 gives level 0, a
                // field of 21 gives level 10 and a field of 0 gives level 31.
                case 28:
                    this.RShadowEliminationLevel = (byte)((1 << 5) - 1 - UIntOperation.GetBitsValue(register.R, 4, 0));
                    this.GShadowEliminationLevel = (byte)((1 << 5) - 1 - UIntOperation.GetBitsValue(register.G, 4, 0));
                    this.BShadowEliminationLevel = (byte)((1 << 5) - 1 - UIntOperation.GetBitsValue(register.B, 4, 0));
                    break;
                // Bit 5 of each channel gives that channel's coupling adjustment flag; a channel
                // value of 0x20 turns it on.
                case 29:
                    this.REnableCouplingToAdjust = (UIntOperation.GetBitsValue(register.R, 5, 5) != 0);
                    this.GEnableCouplingToAdjust = (UIntOperation.GetBitsValue(register.G, 5, 5) != 0);
                    this.BEnableCouplingToAdjust = (UIntOperation.GetBitsValue(register.B, 5, 5) != 0);
                    break;
                // Bit 6 is read from the R value only, since the enhanced-mode flag is written to
                // the whole register; bits 4..0 are read per channel.
                case 30:
                    this.CouplingEnhancedMode = UIntOperation.GetBitsValue(register.R, 6, 6) != 0;
                    this.RCouplingOptimizationSecond = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                    this.GCouplingOptimizationSecond = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                    this.BCouplingOptimizationSecond = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    break;
                // Bits 3..0 of each channel give that channel's compensation value, 0 to 15.
                case 44:
                    this.RLowAshColorCompensation = (byte)UIntOperation.GetBitsValue(register.R, 3, 0);
                    this.GLowAshColorCompensation = (byte)UIntOperation.GetBitsValue(register.G, 3, 0);
                    this.BLowAshColorCompensation = (byte)UIntOperation.GetBitsValue(register.B, 3, 0);
                    break;
                // Decoded values pass through the limit in their setters, so a stored byte above
                // the limit read from RegisterList[5] is shown as the limit and sent back as the
                // limit.
                case 10:
                    this.RCouplingOptimizationFirst = (byte)UIntOperation.GetBitsValue(register.R, 7, 0);
                    this.GCouplingOptimizationFirst = (byte)UIntOperation.GetBitsValue(register.G, 7, 0);
                    this.BCouplingOptimizationFirst = (byte)UIntOperation.GetBitsValue(register.B, 7, 0);
                    break;
                // Bits 4..0 of each channel give that channel's shadow elimination time without
                // inversion.
                case 11:
                    this.RShadowEliminationTime = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                    this.GShadowEliminationTime = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                    this.BShadowEliminationTime = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    break;
                // Bits 4..0 of each channel give that channel's dark-compensation time.
                case 12:
                    this.RLowGrayFirstLineDarkCompsentionTime = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                    this.GLowGrayFirstLineDarkCompsentionTime = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                    this.BLowGrayFirstLineDarkCompsentionTime = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    break;
                // Bits 7..6 of the R value give the two-bit uniformity setting.
                case 14:
                    this.LowAshUniformity = (byte)UIntOperation.GetBitsValue(register.R, 7, 6);
                    break;
                // Energy mode comes from bit 2 alone and is left as it is while isEnableLanguage
                // is set; the display mode is bit 3 of the R value.
                case 17:
                    if (!isEnableLanguage)
                    {
                        if ((register.R & 0x04) == 0x04)
                        {
                            this.SelectedEnergyMode = 1;
                        }
                        else
                        {
                            this.SelectedEnergyMode = 0;
                        }
                    }

                    this.SelectedDisplayMode = (int)UIntOperation.GetBitsValue(register.R, 3, 3);
                    break;
                // Bit 1 of the R value gives the failure-LED elimination flag, which is then
                // copied into every linked panel.
                case 20:
                    this.FailureLEDEliminationEn = UIntOperation.GetBitsValue(register.R, 1, 1) != 0;
                    if (ListTransfer != null)
                    {
                        for (int j = 0; j < ListTransfer.Count; j++)
                        {
                            UC uc = ListTransfer[j].UC_Resister;
                            UC_ICND2055_ND_ExtendViewModel parseModel = (UC_ICND2055_ND_ExtendViewModel)uc.DataContext;
                            parseModel.FailureLEDEliminationEn = FailureLEDEliminationEn;
                        }
                    }
                    break;
                // Used only for channels with fine tuning off: bits 5..4 become the High part and
                // are joined with the Low part already held. With bits 5..4 equal to 2 and Low 0,
                // the displayed value becomes 16, which sets High to 2 and keeps Low at 0 until
                // case 23 supplies it.
                case 22:

                    #region 普通模式
                    if (!this.RFineTuningEnable)//根据使能位设置血色归因可调还是不可调值
                    {
                        //串色归因不可调高位(R)
                        this.RLowGrayFirstLineDarkCompsention = (byte)(UIntOperation.GetBitsValue(register.R, 5, 4) << 3 | (this.RLowGrayFirstLineDarkCompsentionNoFineTuningLow & 7));
                    }

                    if (!this.GFineTuningEnable)//根据使能位设置血色归因可调还是不可调值
                    {
                        //串色归因不可调高位(G)
                        this.GLowGrayFirstLineDarkCompsention = (byte)(UIntOperation.GetBitsValue(register.G, 5, 4) << 3 | (this.GLowGrayFirstLineDarkCompsentionNoFineTuningLow & 7));
                    }

                    if (!this.BFineTuningEnable)//根据使能位设置血色归因可调还是不可调值
                    {
                        //串色归因不可调高位(B)
                        this.BLowGrayFirstLineDarkCompsention = (byte)(UIntOperation.GetBitsValue(register.B, 5, 4) << 3 | (this.BLowGrayFirstLineDarkCompsentionNoFineTuningLow & 7));
                    }
                    #endregion

                    break;
                // These two indices are recognised, and nothing is decoded from them.
                case 24:
                case 25:
                    break;
                #endregion
            }
        }

        /// <summary>
        /// 从接收卡取得所有参数并刷新界面（未实现） 
        /// </summary>
        public void UpdateDataFromRecvcard()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Set only while UpdateLanguage rebuilds the mode lists; case 17 checks it and leaves
        /// SelectedEnergyMode untouched during that time.
        /// </summary>
        bool isEnableLanguage = false;

        /// <summary>
        /// Keeps the list as RegisterList before decoding, because the MaxCoupling read and the
        /// coupling clamp index into it. The fine-tuning enable register (46) is decoded first so
        /// that cases 22 and 23 see the chip's state; all registers then follow in list order.
        /// </summary>
        public void SetAllRegisterToNormalMode(List<Register> registers)
        {
            // Null or empty input leaves RegisterList and every property as they are.
            if (registers == null || registers.Count <= 0)
            {
                return;
            }

            // The caller's list object is kept, not copied, so SetRegisterDefaultValue later
            // changes the caller's register entries in place.
            RegisterList = registers;
            // Index 46 entries are decoded again by the loop below; by then their setters find
            // equal values and send nothing.
            foreach (Register register in registers.Where(r => r != null && r.Index == 46))
            {
                this.SetUCPropertyValue(register);
            }
            foreach (Register register in registers)
            {
                this.SetUCPropertyValue(register);
            }
        }

        #region IChipCurrentGain Members

        /// <summary>
        /// 设置增益
        /// </summary>
        /// <param name="gainInfo"></param>
        public void SetGainInfo(GainInfo gainInfo)
        {
            // Null input leaves the stored gain object and every gain property unchanged.
            if (gainInfo == null)
            {
                return;
            }
            _gainInfo = gainInfo;

            // The sync flag is applied first, so with sync on each following channel assignment
            // copies into all three: R 10, G 20 and B 30 leave every channel at 30. With sync off
            // each channel keeps its own value.
            this.SynAdjustEnable = _gainInfo.IsSynAdjust;
            this.RCurrentGain = (ushort)_gainInfo.RGain;
            this.GCurrentGain = (ushort)_gainInfo.GGain;
            this.BCurrentGain = (ushort)_gainInfo.BGain;
        }

        /// <summary>
        /// 读取增益
        /// </summary>
        /// <returns></returns>
        public GainInfo GetGainInfo()
        {
            // A missing object is created here, so the method does not return null.
            if (_gainInfo == null)
            {
                _gainInfo = new GainInfo();
            }
            _gainInfo.IsSynAdjust = SynAdjustEnable;
            _gainInfo.RGain = RCurrentGain;
            _gainInfo.GGain = GCurrentGain;
            _gainInfo.BGain = BCurrentGain;
            // 171 is the highest gain step, matching the 172 entries, steps 0 to 171, built by
            // CreateDefineCurrentGainStepInfo.
            _gainInfo.MaxGain = 171;
            _gainInfo.MinGain = 0;
            return _gainInfo;
        }

        #endregion

        #endregion

        #region 私有方法

        /// <summary>
        /// 创建默认电流增益步进信息
        /// </summary>
        /// <returns></returns>
        public CurrentGainStepInfo CreateDefineCurrentGainStepInfo()
        {
            // Maps each gain step to a current gain factor. Steps 0 to 85 rise from 0.2205 by
            // 0.00525 per step to 0.66675 at step 85. Steps 86 to 171 use (step - 43) * 0.0156,
            // where step + 84 is the byte CurrentGainToRegValue produces, so step 86 gives 0.6708
            // and step 171 gives 1.9968. RegistorValue holds the step number, not the encoded
            // byte.
            CurrentGainStepInfo mCurrentGainStepInfo = new CurrentGainStepInfo();
            mCurrentGainStepInfo.TotalStep = 172;
            Nova.DMLayer.Object.ChipCommonData.RegistorGainMapping tmp;
            for (int i = 0; i < mCurrentGainStepInfo.TotalStep; i++)
            {
                tmp = new Nova.DMLayer.Object.ChipCommonData.RegistorGainMapping();
                tmp.RegistorValue = i;
                if (i <= 85)
                {
                    tmp.CurrentGain = 0.2205f + (i * 0.00525f);
                }
                else
                {
                    tmp.CurrentGain = (i + 84 - 127) * 0.0156f;
                }
                mCurrentGainStepInfo.GainStepMapping.Add(i, tmp);
            }

            return mCurrentGainStepInfo;
        }

        /// <summary>
        /// 获取电流增益步进信息
        /// </summary>
        /// <returns></returns>
        public CurrentGainStepInfo GetGainStepInfo()
        {
            // Returns the field directly, so a table assigned through CurrentGainStepInfo2 comes
            // back instead of the default.
            return _CurrentGainStepInfo2;
        }

      

        /// <summary>
        /// 获取默认增益
        /// </summary>
        /// <returns></returns>
        public DefaultGain GetDefaultGain()
        {
            // Step 124 for every channel; CurrentGainToRegValue turns it into byte 208, and the
            // step table gives (124 - 43) * 0.0156 = 1.2636.
            var gdefGain = new DefaultGain();
            gdefGain.RLevel = (ushort)124;
            gdefGain.GLevel = (ushort)124;
            gdefGain.BLevel = (ushort)124;
            return gdefGain;
        }

        /// <summary>
        /// 电流增益转寄存器值
        /// </summary>
        /// <param name="gain"></param>
        /// <returns></returns>
        static ushort CurrentGainToRegValue(ushort gain)
        {
            // Steps 0 to 85 become bytes 42 to 127 and steps 86 to 171 become bytes 170 to 255, so
            // bytes 0 to 41 and 128 to 169 are not produced from steps in that range. For example,
            // step 50 gives 92 and step 116 gives 200.
            if (gain <= 85)
            {
                return (ushort)(gain + 42);
            }
            return (ushort)(gain + 84);
        }

        /// <summary>
        /// 寄存器值转电流增益
        /// </summary>
        /// <param name="regValue"></param>
        /// <returns></returns>
        static ushort RegValueToCurrentGain(ushort regValue)
        {
            // Reverses CurrentGainToRegValue over its two output ranges: 42 to 127 minus 42 gives
            // 0 to 85, and 170 to 255 minus 84 gives 86 to 171. Other inputs are also mapped:
            // below 42 gives 0, above 255 gives the top step 171, and 128 to 169 minus 42 gives 86
            // to 127.
            if ((regValue >= 0 && regValue <= 127) && regValue >= 42)
            {
                return (ushort)(regValue - 42);
            }
            else if (regValue >= 170 && regValue <= 255)
            {
                return (ushort)(regValue - 84);
            }
            else if (regValue > 255)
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

        /// <summary>
        /// Sends the selected chip's register groups and then the failure-LED packets to the scan
        /// board. Without an accessor nothing is sent. The cast needs the receiver card's selected
        /// chip to be this chip's ChipAbstract type.
        /// </summary>
        private void OnUnSetConfig()
        {
            if (SendScanBoardParameters.Instance.Accessor == null)
            {
                return;
            }
            var registers = ((ChipAbstract<Chip_ICND2055_ND_Pro.SupportFrequency.Chip_ICND2055_ND_Capability>)CommonConstValue.Instance.ReceiverCardInstance.ChipList[CommonConstValue.Instance.ReceiverCardInstance.SelectChipModelIndex]).Register;
            // Group i is serialised by ChipRegisterHelper and sent to 0x37000400 plus i * 0x2000,
            // so group 0 goes to 0x37000400 and group 1 to 0x37002400. Each group is sent whatever
            // the previous send returned.
            for (int i = 0; i < registers.Count; i++)
            {
                var regs = registers[i].Registers;
                byte[] data3 = ChipRegisterHelper.GetSpecialGroupBytes(regs);
                SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
                {
                    ScanboardAddr = (uint)(0x37000400 + i * 0x2000),
                    DataThree = data3
                }, true);
            }

            // Six fixed six-byte packets sent to one address; only their last byte depends on the
            // setting.
            byte[][] script =
            {
                new byte[] {0xA0, 0x00, 0x00, 0x1B, 0xFD, 0x00},
                new byte[] {0xA2, 0x00, 0x00, 0x1B, 0xFD, 0x00},
                new byte[] {0xA4, 0x00, 0x00, 0x1B, 0xFD, 0x00},
                new byte[] {0x20, 0x0F, 0x20, 0x37, 0xFD, 0x00},
                new byte[] {0x22, 0x0F, 0x20, 0x37, 0xFD, 0x00},
                new byte[] {0x24, 0x0F, 0x20, 0x37, 0xFD, 0x00}
            };

            // Byte 5 of each packet becomes 2 when FailureLEDEliminationEn is true and 0 when it
            // is false.
            script[0][5] = (byte)(FailureLEDEliminationEn ? 2 : 0);
            script[1][5] = (byte)(FailureLEDEliminationEn ? 2 : 0);
            script[2][5] = (byte)(FailureLEDEliminationEn ? 2 : 0);
            script[3][5] = (byte)(FailureLEDEliminationEn ? 2 : 0);
            script[4][5] = (byte)(FailureLEDEliminationEn ? 2 : 0);
            script[5][5] = (byte)(FailureLEDEliminationEn ? 2 : 0);

            // Packets go out in order. The first send that does not return Success shows a status
            // message, holds the calling thread for one second in Thread.Sleep, closes the message
            // and returns, so the remaining packets and the closing byte are not sent.
            foreach (var data3 in script)
            {
                PackageResult result = SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
                {
                    ScanboardAddr = 0x010000B5,
                    DataThree = data3
                }, true);
                if (result != PackageResult.Success)
                {
                    Splasher.Status = LangStrResource.ModeBase.GetLangStrEx("发送失败，请检查设备连接状态！", "Device_SendFialPleaseLink");
                    Splasher.Show(typeof(WaitWindow), false);
                    System.Threading.Thread.Sleep(1000);
                    Splasher.Close();
                    return;
                }
            }
            // Reached only when all six packets returned Success; the single byte is 0x55 with
            // elimination on and 0x54 with it off.
            SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
            {
                ScanboardAddr = 0x020001A9,
                DataThree = new byte[] { (byte)(this.FailureLEDEliminationEn ? 0x55 : 0x54) }
            }, true);
        }
        /// <summary>
        /// 设置寄存器为默认值
        /// </summary>
        /// <param name="registers"></param>
        private void SetRegisterDefaultValue(List<Register> registers)
        {
            // Null or empty input is logged as an error, and nothing changes.
            if (registers == null || registers.Count == 0)
            {
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = "2055_ND芯片RegisterList为空",
                    Content = "Function = OnRestoreDefault",
                    ErrLevel = ErrLevel.Error
                });
                return;
            }

            // The driver chip type of module 0 chooses which default receiver card is loaded; a
            // null card is logged and leaves the registers unchanged.
            int chipType = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
            ReceiverCard tempCard = FourthChipLoader.GetFourthGenerationReceiverCard(ModuleChipTypeHelpher.Parse(chipType));
            if (tempCard == null)
            {
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = "2055_ND芯片未拿到默认接收卡对象",
                    Content = "Function = SetRegisterDefaultValue",
                    ErrLevel = ErrLevel.Error
                });
                return;
            }

            //保存需要保留的寄存器值
            var tempScanMode = (ushort)(CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType);//扫描类型
            // These fields, with the scan type read just before, are captured before the reset
            // overwrites the list. Entries 2 to 6 are read, so the list must hold at least seven
            // registers.
            var tempFailOverLights = (byte)(UIntOperation.GetBitsValue(registers[3].R, 4, 0)); //掉屏灯数
            var tempFailAsh = (byte)(UIntOperation.GetBitsValue(registers[2].R, 4, 0)); //掉屏灰度
            var tempFailAshSelect = (byte)(UIntOperation.GetBitsValue(registers[4].R, 1, 0)); //常亮灰度消隐心跳选择
            var tempMaxCoupling = (UIntOperation.GetBitsValue(registers[5].R, 7, 0)); //耦合失衡最大限制
            var tempMaxCouplingAttenuation = (UIntOperation.GetBitsValue(registers[6].R, 7, 0)); //耦合失衡最大衰减
            var tempVRGain = (UIntOperation.GetBitsValue(registers[5].V, 7, 0)); //增益V红
            var tempVGGain = (UIntOperation.GetBitsValue(registers[5].V, 15, 8)); //增益V绿
            var tempFailAshSelectV = (UIntOperation.GetBitsValue(registers[6].V, 0, 0)); //死灰灰度消隐心跳选择

            //初始化寄存器
            var registerValues = (tempCard.ConstData.ChipRegisterGroups);
            // Only as many entries as both the list and the default groups hold are reset; entries
            // past that count keep their current values.
            var groupCount = Math.Min(registers.Count, registerValues.Length);
            for (int j = 0; j < groupCount; j++)
            {
                // Each entry takes its default group's Red, Green, Blue and VRed as its R, G, B
                // and V values.
                registers[j].R = (uint)registerValues[j].Red;
                registers[j].G = (uint)registerValues[j].Green;
                registers[j].B = (uint)registerValues[j].Blue;
                registers[j].V = (uint)registerValues[j].VRed;
            }

            //恢复到以前的值
            WriteRegisterHelper.WriteRegister(registers, RGBType.WholeRegister, (ushort)0, 5, 0, (byte)(tempScanMode - 1));
            // The saved fields go back to the list positions and bit ranges they were read from.
            // The call before this one writes the module's scan type minus one into register 0
            // bits 5..0 instead of a saved field, so a scan type of 16 writes 15.
            WriteRegisterHelper.WriteRegister(registers, RGBType.WholeRegister, (ushort)3, 4, 0, tempFailOverLights);
            WriteRegisterHelper.WriteRegister(registers, RGBType.WholeRegister, (ushort)2, 4, 0, tempFailAsh);
            WriteRegisterHelper.WriteRegister(registers, RGBType.WholeRegister, (ushort)4, 1, 0, tempFailAshSelect);
            WriteRegisterHelper.WriteRegister(registers, RGBType.WholeRegister, (ushort)5, 7, 0, tempMaxCoupling);
            WriteRegisterHelper.WriteRegister(registers, RGBType.WholeRegister, (ushort)6, 7, 0, tempMaxCouplingAttenuation);
            WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, (ushort)5, 7, 0, tempVRGain);
            WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, (ushort)5, 15, 8, tempVGGain);
            WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, (ushort)6, 0, 0, tempFailAshSelectV);
            // Decoding the rebuilt list refreshes every property, and each setter that sees a
            // changed value sends it through UCPropertyNotify.
            foreach (var value in registers)
            {
                this.SetUCPropertyValue(value);
            }
            // The success message appears after all registers have been decoded.
            NovaMessageBox.Show(LangStrResource.ModeBase.GetLangStrEx("恢复默认值成功!", "Chip_RestoreDefaultSuccess"), NovaMessageBoxImage.Information);
        }
        #endregion

        /// <summary>
        /// Rebuilds both localized mode lists and restores the selections saved beforehand. If
        /// replacing a list changed a selection through its binding, the restore writes the saved
        /// index back through its setter; otherwise the equality checks make the restore send
        /// nothing. isEnableLanguage stays true meanwhile so that case 17 leaves the energy mode
        /// alone.
        /// </summary>
        private void UpdateLanguage()
        {
            isEnableLanguage = true;
            int energyMode = SelectedEnergyMode;
            int displayMode = SelectedDisplayMode;
            InitBlackScreenModeList();
            InitDisplayModeList();
            SelectedEnergyMode = energyMode;
            SelectedDisplayMode = displayMode;
            isEnableLanguage = false;
        }

        /// <summary>
        /// Drops the register list, the callback and the linked panels, and unsubscribes from
        /// language switching. Afterwards setters still store values but send nothing, and
        /// SetUCPropertyValue returns early because RegisterList is null.
        /// </summary>
        public void ClearReferences()
        {

            this.RegisterList = null;

            this.UCPropertyNotify = null;

            this.ListTransfer = null;
            ConstValue.SwitchLanguage -= UpdateLanguage;
        }

        /// <summary>
        /// Performs the same release steps as ClearReferences when the object is finalized.
        /// </summary>
        ~UC_ICND2055_ND_ExtendViewModel()
        {
            RegisterList = null;
            UCPropertyNotify = null;
            ListTransfer = null;
            ConstValue.SwitchLanguage -= UpdateLanguage;
        }
    }
}
