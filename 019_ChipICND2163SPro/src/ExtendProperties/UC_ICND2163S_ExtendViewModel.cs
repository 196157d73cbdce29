/*
 * Bridges a list of driver-chip registers and the bindable settings of an extended chip panel, in
 * both directions. SetAllRegisterToNormalMode first builds a table of encoder functions and the
 * RegisterAddress wrappers that use it. SetUCPropertyValue then decodes each register's bit fields
 * into properties. Later property changes are encoded back into bit-field edits (list position,
 * channel, bit range, value) and handed to the UCPropertyNotify callback. Current gains are shown
 * as steps and converted to register bytes through CurrentGainStepInfo tables, which are 128
 * entries long by default. Three commands restore defaults or send bad-point data directly to the
 * scan board through the SendScanBoardParameters accessor.
 */
using ChipCommon.Interfaces;
using ChipCommon.Model;
using LangStrResource;
using ProtocalLibComomon;
using SI.ControllerMode.Equipment;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

using Common.Params;
using System.Threading;

using Common.Log;
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ChipCommonData;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Object.XxController;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipsLoader;
using ScanBoardAccessor;
using ThirdGenProtocolLib;
using Controls.MessageBox;
using GalaSoft.MvvmLight;
using ChipCommon.Helper;

namespace Chip_ICND2163S_Pro.ExtendProperties
{
    /// <summary>
    /// The UI binds to these properties, and every change leaves as an edit to a bit field rather
    /// than as a whole register value.
    /// </summary>
    public class UC_ICND2163S_ExtendViewModel : ViewModelBase,  IUCPropertyNotify, IChipCurrentGain, IDisposable
    {
        /// <summary>
        /// Register list that is decoded and edited in place. List position N is what
        /// SetUCPropertyValue's switch calls case N (Register.Index minus one). Decoding reads
        /// positions up to 24, and OnRestoreDefault reads position 25.
        /// </summary>
        public List<Register> RegisterList { get; set; }

        /// <summary>
        /// Captured once when the view model is built. RemoveBadPointCheckBox_Click records the
        /// bad-point flag on this instance, while other methods re-read
        /// CommonConstValue.Instance.ReceiverCardInstance on every call.
        /// </summary>
        readonly ReceiverCard _receiverCard = CommonConstValue.Instance.ReceiverCardInstance;

        private bool synAdjustEnable;
        /// <summary>
        /// When true, setting any one of RCurrentGain, GCurrentGain or BCurrentGain copies the
        /// value into the other two. This setter has no equality check, so it raises the change
        /// every time.
        /// </summary>
        public bool SynAdjustEnable
        {
            get { return synAdjustEnable; }
            set
            {
                synAdjustEnable = value;
                this.RaisePropertyChanged("SynAdjustEnable");
            }
        }

        /// <summary>
        /// The items carry the values 0, 1 and 2, the same three cases that the BlackEnergySaving
        /// encoder tells apart. Init fills the list and UpdateSwitchLanguage rebuilds it with
        /// translated labels.
        /// </summary>
        private ObservableCollection<ComboBoxDataSet> _blackScreenEnergySavingR_ItemSource = new ObservableCollection<ComboBoxDataSet>();
        public ObservableCollection<ComboBoxDataSet> BlackScreenEnergySavingR_ItemSource
        {
            get => _blackScreenEnergySavingR_ItemSource;
            set { _blackScreenEnergySavingR_ItemSource = value; RaisePropertyChanged("BlackScreenEnergySavingR_ItemSource"); }
        }

        private ObservableCollection<ComboBoxDataSet> _channelOpenSpeedRegulation_ItemSource = new ObservableCollection<ComboBoxDataSet>();
        /// <summary>
        /// Labels "1" to "4" map to values 0 to 3, which fit the two-bit field at bits 7..6 of
        /// position 18. For example, label "3" stores value 2, binary 10, there.
        /// </summary>
        public ObservableCollection<ComboBoxDataSet> ChannelOpenSpeedRegulation_ItemSource
        {
            get => _channelOpenSpeedRegulation_ItemSource;
            set { _channelOpenSpeedRegulation_ItemSource = value; RaisePropertyChanged("ChannelOpenSpeedRegulation_ItemSource"); }
        }

        private ObservableCollection<ComboBoxDataSet> _channelCloseSpeedRegulation_ItemSource = new ObservableCollection<ComboBoxDataSet>();
        public ObservableCollection<ComboBoxDataSet> ChannelCloseSpeedRegulation_ItemSource
        {
            get => _channelCloseSpeedRegulation_ItemSource;
            set { _channelCloseSpeedRegulation_ItemSource = value; RaisePropertyChanged("ChannelCloseSpeedRegulation_ItemSource"); }
        }
        /// <summary>
        /// Per-channel value wrapper that stays null until InitUCPropertyNotifyModelDic creates it,
        /// and is re-created on every SetAllRegisterToNormalMode call. Its encoder stores the value
        /// XOR 31 in bits 4..0 of position 19, and case 19 undoes it: 5 is stored as 26, and 26
        /// reads back as 5.
        /// </summary>
        public RegisterAddress ShadowEliminationLevel { get; set; }
        /// <summary>
        /// Starts at 3, with both bits set, until position 10 is decoded. The field is two bits
        /// wide, so it holds 0 to 3.
        /// </summary>
        private byte _lowAshUniformityR = 3;
        public byte LowAshUniformity
        {
            get => _lowAshUniformityR;
            set
            {
                if (value == _lowAshUniformityR) return;
                _lowAshUniformityR = value;
                // Each edit names the list position, the channel, the bit range from high bit to
                // low bit, and the value. Decoding in SetUCPropertyValue also goes through this
                // setter, so a decoded value that differs from the stored one is sent to
                // UCPropertyNotify as well.
                List<UCPropertyNotifyModel> m = new List<UCPropertyNotifyModel>();
                m.Add(new UCPropertyNotifyModel() { Index = 10, RGBType = RGBType.All, StartBitIndex = 7, EndBitIndex = 6, Value = value });
                UCPropertyNotify?.Invoke(m);
                RaisePropertyChanged("LowAshUniformity");
            }
        }

        private bool _photoBandOptimizationEnable;
        public bool PhotoBandOptimizationEnable
        {
            get => _photoBandOptimizationEnable;
            set
            {
                if (_photoBandOptimizationEnable == value) return;
                _photoBandOptimizationEnable = value;
                List<UCPropertyNotifyModel> m = new List<UCPropertyNotifyModel>();
                // The polarity is inverted. Enabling writes 0 to bit 5 of position 10, and case 10
                // reads a 0 there as enabled.
                m.Add(new UCPropertyNotifyModel() { Index = 10, RGBType = RGBType.All, StartBitIndex = 5, EndBitIndex = 5, Value = value == true ? 0 : 1 });
                UCPropertyNotify?.Invoke(m);
                RaisePropertyChanged("PhotoBandOptimizationEnable");
            }
        }

        /// <summary>
        /// A five-bit value split across two registers. Value bits 4..3 go to bits 5..4 of position
        /// 15, and value bits 2..0 go to bits 7..5 of position 16. For example, 13 (01101b) is
        /// written as 1 and 5, and cases 15 and 16 rebuild (1&lt;&lt;3)+5 = 13 from either
        /// register.
        /// </summary>
        public RegisterAddress FirstSweepDarkCompensation { get; set; }
        /// <summary>
        /// Its encoder writes bits 4..0 of position 8, and case 8 reads the same range back.
        /// </summary>
        public RegisterAddress FirstSweepDarkCompensationTime { get; set; }
        /// <summary>
        /// Split the same way as FirstSweepDarkCompensation: value&gt;&gt;3 goes to bits 5..4 of
        /// position 9, and value&amp;7 goes to bits 3..1 of position 24. For example, 22 is stored
        /// as 2 and 6. Cases 9 and 24 both recombine it, so a change to either register refreshes
        /// it.
        /// </summary>
        public RegisterAddress LowGrayCompensateGrade { get; set; }

        /// <summary>
        /// Upper bound for CouplingToAdjust1. It is reloaded from bits 6..0 of RegisterList[5].R at
        /// the start of every SetUCPropertyValue call and stays 0 until the first decode.
        /// </summary>
        private byte _maxCoupling;
        public byte MaxCoupling
        {
            get { return _maxCoupling; }
            set
            {
                _maxCoupling = value;
                RaisePropertyChanged("MaxCoupling");
            }
        }
        /// <summary>
        /// The encoder clamps the value to MaxCoupling before writing bits 6..0 of position 6. With
        /// MaxCoupling at 40, a value of 50 is written as 40. Decoding in case 6 does not clamp.
        /// </summary>
        public RegisterAddress CouplingToAdjust1 { get; set; }
        /// <summary>
        /// Five-bit field at bits 4..0 of position 21, written and read per channel.
        /// </summary>
        public RegisterAddress CouplingToAdjust2 { get; set; }
        /// <summary>
        /// Two-bit field at bits 7..6 of position 18. That register also holds
        /// ChannelCloseSpeedRegulation and KneeVoltage, and its V channel carries GCurrentGainErr.
        /// </summary>
        public RegisterAddress ChannelOpenSpeedRegulation { get; set; }

        private bool _channelOpenSpeedRegulaOPEnable;
        public bool ChannelOpenSpeedRegulaOPEnable
        {
            get => _channelOpenSpeedRegulaOPEnable;
            set
            {
                if (_channelOpenSpeedRegulaOPEnable == value) return;
                _channelOpenSpeedRegulaOPEnable = value;
                List<UCPropertyNotifyModel> m = new List<UCPropertyNotifyModel>();
                // Bit 4 of position 24, the same register that holds the low part of
                // LowGrayCompensateGrade. Case 24 decodes both.
                m.Add(new UCPropertyNotifyModel() { Index = 24, RGBType = RGBType.All, StartBitIndex = 4, EndBitIndex = 4, Value = value == true ? 1 : 0 });
                UCPropertyNotify?.Invoke(m);
                RaisePropertyChanged("ChannelOpenSpeedRegulaOPEnable");
            }
        }
        /// <summary>
        /// Two-bit field at bits 5..4 of position 18, decoded in case 18 together with its
        /// neighbours.
        /// </summary>
        public RegisterAddress ChannelCloseSpeedRegulation { get; set; }

        /// <summary>
        /// Two-bit field at bits 3..2 of position 18. Its enable flag is stored separately, in bit
        /// 6 of position 25.
        /// </summary>
        public RegisterAddress KneeVoltage { get; set; }
        private bool _kneeVoltageOPEnable;
        public bool KneeVoltageOPEnable
        {
            get => _kneeVoltageOPEnable;
            set
            {
                if (_kneeVoltageOPEnable == value) return;
                _kneeVoltageOPEnable = value;
                List<UCPropertyNotifyModel> m = new List<UCPropertyNotifyModel>();
                m.Add(new UCPropertyNotifyModel() { Index = 25, RGBType = RGBType.All, StartBitIndex = 6, EndBitIndex = 6, Value = value == true ? 1 : 0 });
                UCPropertyNotify?.Invoke(m);
                RaisePropertyChanged("KneeVoltageOPEnable");
            }
        }

        private bool _testGainEnR;
        public bool TestGainEn
        {
            get => _testGainEnR;
            set
            {
                if (value == _testGainEnR) return;
                _testGainEnR = value;
                List<UCPropertyNotifyModel> m = new List<UCPropertyNotifyModel>();
                // The same bit 7 is written in positions 2, 3, 11 and 12 as one batch. Decoding
                // reads position 3 only, so the other three copies do not affect the displayed
                // value.
                m.Add(new UCPropertyNotifyModel() { Index = 2, RGBType = RGBType.All, StartBitIndex = 7, EndBitIndex = 7, Value = value == true ? 1 : 0 });
                m.Add(new UCPropertyNotifyModel() { Index = 3, RGBType = RGBType.All, StartBitIndex = 7, EndBitIndex = 7, Value = value == true ? 1 : 0 });
                m.Add(new UCPropertyNotifyModel() { Index = 11, RGBType = RGBType.All, StartBitIndex = 7, EndBitIndex = 7, Value = value == true ? 1 : 0 });
                m.Add(new UCPropertyNotifyModel() { Index = 12, RGBType = RGBType.All, StartBitIndex = 7, EndBitIndex = 7, Value = value == true ? 1 : 0 });
                UCPropertyNotify?.Invoke(m);
                RaisePropertyChanged("TestGainEn");

            }
        }

        /// <summary>
        /// A three-state setting spread over three bits. Value 0 clears bits 4 and 2 of position 13
        /// and bit 7 of position 24. Value 1 sets only the two bits of position 13, and value 2
        /// sets all three. Any value other than 0 or 2 is written the same way as 1.
        /// </summary>
        public RegisterAddress BlackEnergySaving { get; set; }

        private byte _rCurrentGain;
        public byte RCurrentGain
        {
            get => _rCurrentGain;
            set
            {
                if (value == _rCurrentGain) return;
                _rCurrentGain = value;
                List<UCPropertyNotifyModel> m = new List<UCPropertyNotifyModel>();
                // The UI holds a gain step, not a register byte. The step is converted through
                // GainStepInfo1 and written to all 8 bits of the R channel at position 17. For
                // example, step 72 is written as 200.
                m.Add(new UCPropertyNotifyModel()
                {
                    Index = 17,
                    RGBType = RGBType.R,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = CovertToGainRegistorValue(GainStepInfo1, value)
                });
                UCPropertyNotify?.Invoke(m);
                RaisePropertyChanged("RCurrentGain");
                // The copying stops because each setter returns before notifying when its value
                // already matches. Setting R to 100 sets G, whose own sync finds R unchanged and
                // then sets B. Back here, B is already 100 and returns at once.
                if (SynAdjustEnable)
                {
                    GCurrentGain = value;
                    BCurrentGain = value;
                }
            }
        }
        private byte _gCurrentGain;
        public byte GCurrentGain
        {
            get => _gCurrentGain;
            set
            {
                if (value == _gCurrentGain) return;
                _gCurrentGain = value;
                List<UCPropertyNotifyModel> m = new List<UCPropertyNotifyModel>();
                // Same scheme as RCurrentGain, on the G channel of position 17 through
                // GainStepInfo1.
                m.Add(new UCPropertyNotifyModel()
                {
                    Index = 17,
                    RGBType = RGBType.G,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = CovertToGainRegistorValue(GainStepInfo1, value)
                });
                UCPropertyNotify?.Invoke(m);
                RaisePropertyChanged("GCurrentGain");
                if (SynAdjustEnable)
                {
                    RCurrentGain = value;
                    BCurrentGain = value;
                }
            }
        }

        private byte _bCurrentGain;
        public byte BCurrentGain
        {
            get => _bCurrentGain;
            set
            {
                if (value == _bCurrentGain) return;
                _bCurrentGain = value;
                List<UCPropertyNotifyModel> m = new List<UCPropertyNotifyModel>();
                // Same scheme as RCurrentGain, on the B channel of position 17 through
                // GainStepInfo1.
                m.Add(new UCPropertyNotifyModel()
                {
                    Index = 17,
                    RGBType = RGBType.B,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = CovertToGainRegistorValue(GainStepInfo1, value)
                });
                UCPropertyNotify?.Invoke(m);
                RaisePropertyChanged("BCurrentGain");
                if (SynAdjustEnable)
                {
                    RCurrentGain = value;
                    GCurrentGain = value;
                }
            }
        }

        private CurrentGainStepInfo _gainStepInfo1;
        /// <summary>
        /// Step table for the R, G and B gains. Init fills it from CreateDefineCurrentGainStepInfo,
        /// and GetGainStepInfo hands it out.
        /// </summary>
        public CurrentGainStepInfo GainStepInfo1
        {
            get { return _gainStepInfo1; }
            set
            {
                _gainStepInfo1 = value;
                RaisePropertyChanged("GainStepInfo1");
            }
        }

        private CurrentGainStepInfo _gainStepInfo2;
        /// <summary>
        /// Separate step table for the three *Err gains. Init builds it the same way, so its
        /// contents match GainStepInfo1 unless it is replaced through this setter.
        /// </summary>
        public CurrentGainStepInfo GainStepInfo2
        {
            get { return _gainStepInfo2; }
            set
            {
                _gainStepInfo2 = value;
                RaisePropertyChanged("GainStepInfo2");
            }
        }

        /// <summary>
        /// The interface member exposes only the first table, not the one used for the *Err gains.
        /// </summary>
        public CurrentGainStepInfo GetGainStepInfo()
        {
            return _gainStepInfo1;
        }

        public DefaultGain GetDefaultGain()
        {
            // Returns a fixed 128 for each channel, whatever the step tables contain.
            return new DefaultGain() { RLevel = 128, GLevel = 128, BLevel = 128 };
        }

        private byte _rCurrentGainErr;
        public byte RCurrentGainErr
        {
            get { return _rCurrentGainErr; }
            set
            {
                if (value == _rCurrentGainErr) return;
                _rCurrentGainErr = value;
                List<UCPropertyNotifyModel> m = new List<UCPropertyNotifyModel>();
                // Written to the V channel of position 17 through GainStepInfo2. The G and B
                // counterparts use the V channel of positions 18 and 19, so each colour's error
                // gain sits in its own register.
                m.Add(new UCPropertyNotifyModel()
                {
                    Index = 17,
                    RGBType = RGBType.V,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = CovertToGainRegistorValue(GainStepInfo2, value)
                });
                UCPropertyNotify?.Invoke(m);
                RaisePropertyChanged("RCurrentGainErr");
                // Uses the same self-terminating cross-copy as SynAdjustEnable, governed here by
                // SynAdjustEnableErr.
                if (SynAdjustEnableErr)
                {
                    GCurrentGainErr = value;
                    BCurrentGainErr = value;
                }
            }
        }

        private byte _gCurrentGainErr;
        public byte GCurrentGainErr
        {
            get { return _gCurrentGainErr; }
            set
            {
                if (value == _gCurrentGainErr) return;
                _gCurrentGainErr = value;
                List<UCPropertyNotifyModel> m = new List<UCPropertyNotifyModel>();
                // Uses the V channel of position 18. The R, G and B channels of that register hold
                // the three two-bit fields.
                m.Add(new UCPropertyNotifyModel()
                {
                    Index = 18,
                    RGBType = RGBType.V,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = CovertToGainRegistorValue(GainStepInfo2, value)
                });
                UCPropertyNotify?.Invoke(m);
                RaisePropertyChanged("GCurrentGainErr");
                if (SynAdjustEnableErr)
                {
                    RCurrentGainErr = value;
                    BCurrentGainErr = value;
                }
            }
        }

        private byte _bCurrentGainErr;
        public byte BCurrentGainErr
        {
            get { return _bCurrentGainErr; }
            set
            {
                if (value == _bCurrentGainErr) return;
                _bCurrentGainErr = value;
                List<UCPropertyNotifyModel> m = new List<UCPropertyNotifyModel>();
                // Uses the V channel of position 19. The R, G and B channels of that register hold
                // ShadowEliminationLevel.
                m.Add(new UCPropertyNotifyModel()
                {
                    Index = 19,
                    RGBType = RGBType.V,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = CovertToGainRegistorValue(GainStepInfo2, value)
                });
                UCPropertyNotify?.Invoke(m);
                RaisePropertyChanged("BCurrentGainErr");
                if (SynAdjustEnableErr)
                {
                    RCurrentGainErr = value;
                    GCurrentGainErr = value;
                }
            }
        }

        private bool _synAdjustEnableErr = false;
        /// <summary>
        /// Couples the three *Err gains. It starts false, and this setter raises the change on
        /// every assignment.
        /// </summary>
        public bool SynAdjustEnableErr
        {
            get { return _synAdjustEnableErr; }
            set
            {
                _synAdjustEnableErr = value;
                RaisePropertyChanged("SynAdjustEnableErr");
            }
        }

        private bool _removeBadPointCheck;
        public bool RemoveBadPointCheck
        {
            get
            {
                return _removeBadPointCheck;
            }
            set
            {
                if (value == _removeBadPointCheck) return;
                _removeBadPointCheck = value;
                List<UCPropertyNotifyModel> m = new List<UCPropertyNotifyModel>();
                // Bit 1 of position 14 on all channels. This setter only reports the bit edit;
                // RemoveBadPointCheckBox_Click is what sends the register and the flag byte to the
                // scan board.
                m.Add(new UCPropertyNotifyModel() { Index = 14, RGBType = RGBType.All, StartBitIndex = 1, EndBitIndex = 1, Value = value == true ? 1 : 0 });
                UCPropertyNotify?.Invoke(m);
                RaisePropertyChanged("RemoveBadPointCheck");
            }
        }


        /// <summary>
        /// Receives every bit-field edit. Direct setters call it when a change happens. The
        /// RegisterAddress wrappers are given its value at the moment InitUCPropertyNotifyModelDic
        /// runs, so it needs to be assigned before SetAllRegisterToNormalMode. While it is null,
        /// the direct setters' calls do nothing.
        /// </summary>
        public Action<List<UCPropertyNotifyModel>> UCPropertyNotify { get; set; }

        /// <summary>
        /// Other entries whose UC_Resister.DataContext must be this same view model type. Case 14
        /// copies RemoveBadPointCheck into each of them.
        /// </summary>
        public List<RegisterModel> ListTransfer { get; set; }

        /// <summary>
        /// Set only by Dispose(bool).
        /// </summary>
        bool disposedValue;

        /// <summary>
        /// Entry point for a full register load; a null or empty list changes nothing. Otherwise
        /// the encoder table and wrappers are rebuilt before RegisterList is replaced, because
        /// SetUCPropertyValue writes into those wrappers. Values spanning two registers read their
        /// partner directly from RegisterList, so the result does not depend on list order.
        /// </summary>
        public void SetAllRegisterToNormalMode(List<Register> registers)
        {
            if (!(registers?.Count > 0)) return;
            InitUCPropertyNotifyModelDic();
            RegisterList = registers;

            foreach (Register register in registers)
            {
                SetUCPropertyValue(register);
            }
        }

        /// <summary>
        /// 初始化属性通知模型集合
        /// </summary>
        private void InitUCPropertyNotifyModelDic()
        {
            // Maps each wrapper name to an encoder that turns one value and one channel into
            // bit-field edits. The keys are the nameof strings used below, and Dictionary.Add
            // throws on a duplicate key, so each name may appear only once. A new table is built
            // on every call.
            UCPropertyNotifyModelDic = new Dictionary<string, Func<byte, RGBType, List<UCPropertyNotifyModel>>>();
            UCPropertyNotifyModelDic.Add("ShadowEliminationLevel", (value, type) =>
            {
                // Inverts the low five bits; for example, 5 becomes 26 (11010b).
                byte value2 = (byte)(value ^ (byte)31);
                List<UCPropertyNotifyModel> m = new List<UCPropertyNotifyModel>();
                m.Add(new UCPropertyNotifyModel() { Index = 19, RGBType = type, StartBitIndex = 4, EndBitIndex = 0, Value = value2 });
                return m;
            });

            UCPropertyNotifyModelDic.Add("FirstSweepDarkCompensation", (value, type) =>
            {
                List<UCPropertyNotifyModel> m = new List<UCPropertyNotifyModel>();
                int value1_2 = value >> 3;
                int value2_3 = value & 7;
                m.Add(new UCPropertyNotifyModel() { Index = 15, RGBType = type, StartBitIndex = 5, EndBitIndex = 4, Value = value1_2 });
                m.Add(new UCPropertyNotifyModel() { Index = 16, RGBType = type, StartBitIndex = 7, EndBitIndex = 5, Value = value2_3 });
                return m;
            });
            UCPropertyNotifyModelDic.Add("FirstSweepDarkCompensationTime", (value, type) =>
            {
                List<UCPropertyNotifyModel> m = new List<UCPropertyNotifyModel>();
                m.Add(new UCPropertyNotifyModel() { Index = 8, RGBType = type, StartBitIndex = 4, EndBitIndex = 0, Value = value });
                return m;
            });
            UCPropertyNotifyModelDic.Add("LowGrayCompensateGrade", (value, type) =>
            {
                int value1_2 = value >> 3;
                int value2_3 = value & 7;
                List<UCPropertyNotifyModel> m = new List<UCPropertyNotifyModel>();
                m.Add(new UCPropertyNotifyModel() { Index = 9, RGBType = type, StartBitIndex = 5, EndBitIndex = 4, Value = value1_2 });
                m.Add(new UCPropertyNotifyModel() { Index = 24, RGBType = type, StartBitIndex = 3, EndBitIndex = 1, Value = value2_3 });
                return m;
            });
            UCPropertyNotifyModelDic.Add("KneeVoltage", (value, type) =>
            {
                List<UCPropertyNotifyModel> m = new List<UCPropertyNotifyModel>();
                m.Add(new UCPropertyNotifyModel() { Index = 18, RGBType = type, StartBitIndex = 3, EndBitIndex = 2, Value = value });
                return m;
            });
            UCPropertyNotifyModelDic.Add("ChannelOpenSpeedRegulation", (value, type) =>
            {
                List<UCPropertyNotifyModel> m = new List<UCPropertyNotifyModel>();
                m.Add(new UCPropertyNotifyModel() { Index = 18, RGBType = type, StartBitIndex = 7, EndBitIndex = 6, Value = value });
                return m;
            });
            UCPropertyNotifyModelDic.Add("ChannelCloseSpeedRegulation", (value, type) =>
            {
                List<UCPropertyNotifyModel> m = new List<UCPropertyNotifyModel>();
                m.Add(new UCPropertyNotifyModel() { Index = 18, RGBType = type, StartBitIndex = 5, EndBitIndex = 4, Value = value });
                return m;
            });
            UCPropertyNotifyModelDic.Add("BlackEnergySaving", (value, type) =>
            {
                List<UCPropertyNotifyModel> m = new List<UCPropertyNotifyModel>();
                byte value1_2 = 0;
                byte value2_3 = 0;
                byte value3 = 0;
                // value1_2 and value3 apply the same on/off test and are stored in two separate
                // bits of position 13; value2_3 is set only for value 2.
                value1_2 = value == 0 ? (byte)0 : (byte)1;
                value3 = value == 0 ? (byte)0 : (byte)1;
                value2_3 = value == 2 ? (byte)1 : (byte)0;
                m.Add(new UCPropertyNotifyModel() { Index = 13, RGBType = type, StartBitIndex = 4, EndBitIndex = 4, Value = value1_2 });
                m.Add(new UCPropertyNotifyModel() { Index = 13, RGBType = type, StartBitIndex = 2, EndBitIndex = 2, Value = value3 });
                m.Add(new UCPropertyNotifyModel() { Index = 24, RGBType = type, StartBitIndex = 7, EndBitIndex = 7, Value = value2_3 });
                return m;
            });
            UCPropertyNotifyModelDic.Add("CouplingToAdjust2", (value, type) =>
            {
                List<UCPropertyNotifyModel> m = new List<UCPropertyNotifyModel>();
                m.Add(new UCPropertyNotifyModel() { Index = 21, RGBType = type, StartBitIndex = 4, EndBitIndex = 0, Value = value });
                return m;
            });
            UCPropertyNotifyModelDic.Add("CouplingToAdjust1", (value, type) =>
            {
                // Compares against MaxCoupling as most recently loaded by SetUCPropertyValue.
                if (value > MaxCoupling)
                {
                    value = MaxCoupling;
                }
                List<UCPropertyNotifyModel> m = new List<UCPropertyNotifyModel>();
                m.Add(new UCPropertyNotifyModel() { Index = 6, RGBType = type, StartBitIndex = 6, EndBitIndex = 0, Value = value });
                return m;
            });
            // Each wrapper receives the callback as it is now, the shared table, and its own name,
            // which selects its encoder.
            ShadowEliminationLevel = new RegisterAddress(UCPropertyNotify, UCPropertyNotifyModelDic, nameof(ShadowEliminationLevel));
            FirstSweepDarkCompensation = new RegisterAddress(UCPropertyNotify, UCPropertyNotifyModelDic, nameof(FirstSweepDarkCompensation));
            FirstSweepDarkCompensationTime = new RegisterAddress(UCPropertyNotify, UCPropertyNotifyModelDic, nameof(FirstSweepDarkCompensationTime));
            LowGrayCompensateGrade = new RegisterAddress(UCPropertyNotify, UCPropertyNotifyModelDic, nameof(LowGrayCompensateGrade));
            ChannelOpenSpeedRegulation = new RegisterAddress(UCPropertyNotify, UCPropertyNotifyModelDic, nameof(ChannelOpenSpeedRegulation));
            ChannelCloseSpeedRegulation = new RegisterAddress(UCPropertyNotify, UCPropertyNotifyModelDic, nameof(ChannelCloseSpeedRegulation));
            KneeVoltage = new RegisterAddress(UCPropertyNotify, UCPropertyNotifyModelDic, nameof(KneeVoltage));
            BlackEnergySaving = new RegisterAddress(UCPropertyNotify, UCPropertyNotifyModelDic, nameof(BlackEnergySaving));
            CouplingToAdjust1 = new RegisterAddress(UCPropertyNotify, UCPropertyNotifyModelDic, nameof(CouplingToAdjust1));
            CouplingToAdjust2 = new RegisterAddress(UCPropertyNotify, UCPropertyNotifyModelDic, nameof(CouplingToAdjust2));
        }

        /// <summary>
        /// Decodes one register into the matching properties. It returns early when RegisterList or
        /// register is null, or when Index is below 1. The switch uses Index minus one, the same
        /// 0-based position that the edits carry.
        /// </summary>
        public void SetUCPropertyValue(Register register)
        {
            if (!(RegisterList != null && register != null) || register.Index < 1) return;
            // Reads RegisterList[5] on every call, whatever register is being decoded. So
            // RegisterList needs at least six entries, and CouplingToAdjust1 always clamps against
            // the current list.
            MaxCoupling = (byte)UIntOperation.GetBitsValue(RegisterList[5].R, 6, 0);
            switch (register.Index - 1)
            {
                // Positions 2, 4, 7, 11, 12 and 20 have no property in this class.
                case 2:
                    break;
                case 3:
                    TestGainEn = UIntOperation.GetBitsValue(register.R, 7, 7) == 0 ? false : true;
                    break;
                case 4:
                    break;
                case 6:
                    CouplingToAdjust1.R = (byte)UIntOperation.GetBitsValue(register.R, 6, 0);
                    CouplingToAdjust1.G = (byte)UIntOperation.GetBitsValue(register.G, 6, 0);
                    CouplingToAdjust1.B = (byte)UIntOperation.GetBitsValue(register.B, 6, 0);
                    break;
                case 7:
                    break;
                case 8:
                    FirstSweepDarkCompensationTime.GetValue(register, 4, 0);
                    break;
                case 9:
                    // Recombined from both registers so the value is right whichever of positions
                    // 9 and 24 changed. For example, 2 in bits 5..4 and 6 in bits 3..1 give
                    // (2<<3)+6 = 22.
                    LowGrayCompensateGrade.R = (byte)((byte)(UIntOperation.GetBitsValue(RegisterList[9].R, 5, 4) << 3) + (byte)UIntOperation.GetBitsValue(RegisterList[24].R, 3, 1));
                    LowGrayCompensateGrade.G = (byte)((byte)(UIntOperation.GetBitsValue(RegisterList[9].G, 5, 4) << 3) + (byte)UIntOperation.GetBitsValue(RegisterList[24].G, 3, 1));
                    LowGrayCompensateGrade.B = (byte)((byte)(UIntOperation.GetBitsValue(RegisterList[9].B, 5, 4) << 3) + (byte)UIntOperation.GetBitsValue(RegisterList[24].B, 3, 1));
                    break;
                case 10:
                    LowAshUniformity = (byte)UIntOperation.GetBitsValue(register.R, 7, 6);
                    PhotoBandOptimizationEnable = UIntOperation.GetBitsValue(register.R, 5, 5) == 0;
                    break;
                case 11:
                    break;
                case 12:
                    break;
                case 13:
                    // Bit 7 of the R channel at position 24 chooses between 1 and 2 for every
                    // channel. Bit 4 of position 13, read per channel, decides whether the value
                    // is 0 at all.
                    int value1 = (byte)UIntOperation.GetBitsValue(RegisterList[24].R, 7, 7) == 1 ? 2 : 1;
                    BlackEnergySaving.R = (byte)((byte)UIntOperation.GetBitsValue(RegisterList[13].R, 4, 4) == 1 ? value1 : 0);
                    BlackEnergySaving.G = (byte)((byte)UIntOperation.GetBitsValue(RegisterList[13].G, 4, 4) == 1 ? value1 : 0);
                    BlackEnergySaving.B = (byte)((byte)UIntOperation.GetBitsValue(RegisterList[13].B, 4, 4) == 1 ? value1 : 0);
                    break;
                case 14:
                    // Copying the flag into the other view models runs their setters, which notify
                    // their own callbacks when the value differs. The hard cast fails if any
                    // DataContext is of another type.
                    RemoveBadPointCheck = UIntOperation.GetBitsValue(register.R, 1, 1) == 0 ? false : true;
                    //UC更新
                    if (ListTransfer != null)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            var xx = ListTransfer[i];
                            var uC_Resister = xx.UC_Resister;
                            var extendView = (UC_ICND2163S_ExtendViewModel)uC_Resister.DataContext;
                            extendView.RemoveBadPointCheck = RemoveBadPointCheck;
                        }
                    }
                    break;
                // Both halves are decoded together from positions 15 and 16, so a change to either
                // register refreshes the whole value.
                case 15:
                case 16:
                    FirstSweepDarkCompensation.R = (byte)((byte)(UIntOperation.GetBitsValue(RegisterList[15].R, 5, 4) << 3) + (byte)UIntOperation.GetBitsValue(RegisterList[16].R, 7, 5));
                    FirstSweepDarkCompensation.G = (byte)((byte)(UIntOperation.GetBitsValue(RegisterList[15].G, 5, 4) << 3) + (byte)UIntOperation.GetBitsValue(RegisterList[16].G, 7, 5));
                    FirstSweepDarkCompensation.B = (byte)((byte)(UIntOperation.GetBitsValue(RegisterList[15].B, 5, 4) << 3) + (byte)UIntOperation.GetBitsValue(RegisterList[16].B, 7, 5));
                    break;
                case 17:
                    // Order matters when SynAdjustEnable is on, because each setter copies into
                    // the other two. After R, G and B are set in turn, all three end at the
                    // decoded B step: 10, 20, 30 decode as 30, 30, 30. A register byte with no
                    // matching entry decodes as step 0.
                    RCurrentGainErr = (byte)CovertToGainStep(GainStepInfo2, (byte)UIntOperation.GetBitsValue(register.V, 7, 0));
                    RCurrentGain = (byte)CovertToGainStep(GainStepInfo1, (byte)UIntOperation.GetBitsValue(register.R, 7, 0));
                    GCurrentGain = (byte)CovertToGainStep(GainStepInfo1, (byte)UIntOperation.GetBitsValue(register.G, 7, 0));
                    BCurrentGain = (byte)CovertToGainStep(GainStepInfo1, (byte)UIntOperation.GetBitsValue(register.B, 7, 0));
                    // Raised explicitly because BCurrentGain's setter returns without raising when
                    // the decoded step equals the stored one.
                    RaisePropertyChanged("BCurrentGain");
                    break;
                case 18:
                    ChannelOpenSpeedRegulation.GetValue(register, 7, 6);
                    ChannelCloseSpeedRegulation.GetValue(register, 5, 4);
                    KneeVoltage.GetValue(register, 3, 2);
                    // The V channel of position 18 holds the G error gain, separate from the three
                    // fields in its R, G and B channels.
                    GCurrentGainErr = (byte)CovertToGainStep(GainStepInfo2, (byte)UIntOperation.GetBitsValue(register.V, 7, 0));
                    break;
                case 19:
                    // Undoes the XOR 31 that the encoder applies.
                    ShadowEliminationLevel.R = (byte)(UIntOperation.GetBitsValue(register.R, 4, 0) ^ 31);
                    ShadowEliminationLevel.G = (byte)(UIntOperation.GetBitsValue(register.G, 4, 0) ^ 31);
                    ShadowEliminationLevel.B = (byte)(UIntOperation.GetBitsValue(register.B, 4, 0) ^ 31);
                    BCurrentGainErr = (byte)CovertToGainStep(GainStepInfo2, (byte)UIntOperation.GetBitsValue(register.V, 7, 0));
                    break;
                case 20:
                    break;
                case 21:
                    CouplingToAdjust2.R = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                    CouplingToAdjust2.G = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                    CouplingToAdjust2.B = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    break;
                case 24:
                    ChannelOpenSpeedRegulaOPEnable = (byte)UIntOperation.GetBitsValue(register.R, 4, 4) == 1;
                    LowGrayCompensateGrade.R = (byte)((byte)(UIntOperation.GetBitsValue(RegisterList[9].R, 5, 4) << 3) + (byte)UIntOperation.GetBitsValue(RegisterList[24].R, 3, 1));
                    LowGrayCompensateGrade.G = (byte)((byte)(UIntOperation.GetBitsValue(RegisterList[9].G, 5, 4) << 3) + (byte)UIntOperation.GetBitsValue(RegisterList[24].G, 3, 1));
                    LowGrayCompensateGrade.B = (byte)((byte)(UIntOperation.GetBitsValue(RegisterList[9].B, 5, 4) << 3) + (byte)UIntOperation.GetBitsValue(RegisterList[24].B, 3, 1));
                    break;
                case 25:
                    KneeVoltageOPEnable = (byte)UIntOperation.GetBitsValue(register.R, 6, 6) == 1;
                    break;
                default:
                    break;
            }
        }

        public void UpdateDataFromRecvcard()
        {
        }

        public void Dispose()
        {
            // Removes the handler that Init attached. A static event holds a reference to each
            // handler's target, so without this the view model stays reachable.
            ConstValue.SwitchLanguage -= UpdateSwitchLanguage;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the finalizer calls this overload; it records disposal and releases nothing.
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

        ~UC_ICND2163S_ExtendViewModel()
        {
            Dispose(false);
        }

        /// <summary>
        /// ClearReferences
        /// </summary>
        public void ClearReferences()
        {
            // Afterwards, SetUCPropertyValue returns at its guard and the direct setters stop
            // notifying, until these references are set again.
            RegisterList = null;
            UCPropertyNotify = null;
            ListTransfer = null;
        }

        /// <summary>
        /// Encoder table shared by reference with every RegisterAddress created in
        /// InitUCPropertyNotifyModelDic.
        /// </summary>
        public Dictionary<string, Func<byte, RGBType, List<UCPropertyNotifyModel>>> UCPropertyNotifyModelDic { get; set; }

        #region G7
        /// <summary>
        /// A null argument is ignored. The sync flag is applied before the gains, so with
        /// IsSynAdjust true and gains 10, 20, 30, all three end at 30. Each uint gain is cast to
        /// byte, which in an unchecked context keeps only the low 8 bits: 300 becomes 44.
        /// </summary>
        public void SetGainInfo(GainInfo gainInfo)
        {
            if (gainInfo == null)
            {
                return;
            }
            _gainInfo = gainInfo;
            SynAdjustEnable = _gainInfo.IsSynAdjust;
            RCurrentGain = (byte)_gainInfo.RGain;
            GCurrentGain = (byte)_gainInfo.GGain;
            BCurrentGain = (byte)_gainInfo.BGain;
        }

        /// <summary>
        /// Created on first use. It returns the stored instance itself after overwriting its fields
        /// with the current state, so a caller holding an earlier result sees it change on the next
        /// call.
        /// </summary>
        public GainInfo GetGainInfo()
        {
            if(_gainInfo == null)
            {
                _gainInfo = new GainInfo();
            }
            _gainInfo.IsSynAdjust = SynAdjustEnable;
            _gainInfo.RGain = (uint)RCurrentGain;
            _gainInfo.GGain = (uint)GCurrentGain;
            _gainInfo.BGain = (uint)BCurrentGain;
            return _gainInfo;
        }
        private GainInfo _gainInfo;
        #endregion

        #region Command
        RelayCommand _btnRestoreDefault;

        /// <summary>
        /// Built on first access; restores defaults on the current RegisterList.
        /// </summary>
        public RelayCommand BtnRestoreDefault => _btnRestoreDefault
                                ?? (_btnRestoreDefault = new RelayCommand(
                                    () =>
                                    {
                                        OnRestoreDefault(RegisterList);
                                    }));

        RelayCommand _btnSettingConfig;

        /// <summary>
        /// Built on first access; sends the fixed bad-point blocks together with the current gains.
        /// </summary>
        public RelayCommand BtnSettingConfig => _btnSettingConfig
                                ?? (_btnSettingConfig = new RelayCommand(
                                    () =>
                                    {
                                        SendRemoveBadPointsData();
                                    }));

        RelayCommand _checkSettingConfig;

        /// <summary>
        /// Built on first access; sends the bad-point checkbox state and its registers.
        /// </summary>
        public RelayCommand CheckSettingConfig => _checkSettingConfig
                                ?? (_checkSettingConfig = new RelayCommand(
                                    () =>
                                    {
                                        RemoveBadPointCheckBox_Click();
                                    }));

        /// <summary>
        /// 恢复默认值
        /// </summary>
        private void OnRestoreDefault(List<Register> registers)
        {
            // Nothing is changed when the list is missing or empty; only a warning is logged.
            if (registers == null || registers.Count == 0)
            {
                LogHelper.WriteLog(new MsgInfo() { Caption = "2163S芯片RegisterList为空", Content = "Function = OnRestoreDefault", ErrLevel = ErrLevel.Warning });
                return;
            }
            //获取默认值
            int defaultChipType = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
            ReceiverCard defaultReceiveCardInfo = FourthChipLoader.GetFourthGenerationReceiverCard(ModuleChipTypeHelpher.Parse(defaultChipType));
            if (defaultReceiveCardInfo == null)
            {
                LogHelper.WriteLog(new Common.Log.MsgInfo() { Caption = "2163S芯片未拿到默认接收卡对象", Content = "Function = OnRestoreDefault", ErrLevel = ErrLevel.Warning });
                return;
            }
            // Written back later minus one into bits 5..0 of position 0; for example, a ScanType
            // of 16 is stored as 15.
            int scanMode_default = (int)Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;//扫描方式
            // These eight fields are saved before the defaults overwrite the list and written back
            // afterwards, so a restore keeps them. For example, if bits 6..0 of registers[1].R
            // were 20, they are 20 again afterwards. The list needs at least 26 entries.
            int swipLevel_default = (int)registers[1].R.GetBitsValue(6, 0);            //去鬼影强度
            int maxSwipPoint_default = (int)registers[3].R.GetBitsValue(4, 0);         //鬼影点上限
            int swipLow_default = (int)registers[2].R.GetBitsValue(4, 0);              //去鬼影灰阶上限
            int interceptPoint_default = (int)registers[4].R.GetBitsValue(1, 0);       //鬼影点截取
            bool energySave_default = registers[23].R.GetBitsValue(6, 6) != 0;         //节能模式OE002延时打开
            bool kneeVoltage_default = registers[23].R.GetBitsValue(5, 5) != 0;        //关管压点保护电路
            bool checkBoxBad_default = registers[25].R.GetBitsValue(1, 1) != 0;        //去除亮度坏点
            //赋值默认值
            var needs = defaultReceiveCardInfo.ConstData.ChipRegisterGroups;
            // Copies only as many entries as both lists have. Extra registers on either side keep
            // their current values.
            int ic = Math.Min(needs.Count(), registers.Count);
            for (int i = 0; i < ic; i++)
            {
                registers[i].R = needs[i].Red;
                registers[i].G = needs[i].Green;
                registers[i].B = needs[i].Blue;
                registers[i].V = needs[i].VRed;
            }
            //刷新默认值
            WriteRegisterHelper.WriteRegister(registers, RGBType.All, 0, 5, 0, (byte)(scanMode_default - 1));

            // Each call writes a saved field back to the position and bit range it came from. A
            // value read from the R channel is applied to all channels.
            WriteRegisterHelper.WriteRegister(registers, RGBType.All, 1, 6, 0, (byte)swipLevel_default);

            WriteRegisterHelper.WriteRegister(registers, RGBType.All, 3, 4, 0, (byte)maxSwipPoint_default);

            WriteRegisterHelper.WriteRegister(registers, RGBType.All, 2, 4, 0, (byte)swipLow_default);

            WriteRegisterHelper.WriteRegister(registers, RGBType.All, 4, 1, 0, (byte)interceptPoint_default);

            WriteRegisterHelper.WriteRegister(registers, RGBType.All, 23, 6, 6, (byte)(energySave_default ? 1 : 0));

            WriteRegisterHelper.WriteRegister(registers, RGBType.All, 23, 5, 5, (byte)(kneeVoltage_default ? 1 : 0));

            WriteRegisterHelper.WriteRegister(registers, RGBType.All, 25, 1, 1, (byte)(checkBoxBad_default ? 1 : 0));
            // Re-decodes every register through the existing wrappers so the bound properties
            // match the restored list. Each changed property also goes out through
            // UCPropertyNotify.
            foreach (var item in registers)
            {
                SetUCPropertyValue(item);
            }
            NovaMessageBox.Show(LangStrResource.ModeBase.GetLangStrEx("恢复默认值成功!", "Chip_RestoreDefaultSuccess"));
        }

        /// <summary>
        /// 去除坏点 涉及到多个寄存器需要设置
        /// </summary>
        private void RemoveBadPointCheckBox_Click()
        {
            // Without a connected accessor, an error box is shown and nothing is sent.
            if (SendScanBoardParameters.Instance.Accessor == null)
            {
                NovaMessageBox.ShowError(LangStrResource.ModeBase.GetLangStrEx("请连接设备", "CabinetStr_PleaseChooseEq"));
                return;
            }
            // Sends position 14, which holds the RemoveBadPointCheck bit, packed by
            // GetMySpecialGroupBytes to two scan-board addresses. The chip packages follow, then
            // one flag byte chosen by the checkbox.
            SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3() { ScanboardAddr = 0x1B000070, DataThree = GetMySpecialGroupBytes(14) });
            SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3() { ScanboardAddr = 0x37200EF0, DataThree = GetMySpecialGroupBytes(14) });
            SendBadPointICparam();
            SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3() { ScanboardAddr = 0x20001A9, DataThree = new byte[] { (RemoveBadPointCheck ? (byte)0x55 : (byte)0x54) } });
            // Stored on the receiver card captured at construction, not on a freshly read
            // instance.
            _receiverCard.Scanboard02Info.IsCommonStarSwipPoint = RemoveBadPointCheck;

        }

        /// <summary>
        /// 发送去除坏点数据
        /// </summary>
        private void SendRemoveBadPointsData()
        {
            if (SendScanBoardParameters.Instance.Accessor == null)
            {
                NovaMessageBox.ShowError(LangStrResource.ModeBase.GetLangStrEx("请连接设备", "CabinetStr_PleaseChooseEq"));
                return;
            }
            byte[] data16 = new byte[] { 0x10 };
            // A single byte is written first. Sixteen blocks follow at addresses 8 apart, from
            // 0x37204C00 to 0x37204C78.
            SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3() { ScanboardAddr = 0x3720507B, DataThree = data16 });
            byte[] data1 = new byte[] { 0xAA, 0x00, 0xAA, 0x00, 0xAA, 0x00, 0x00, 0x00 };  //亮度坏点寄存器1
            byte[] data2 = new byte[] { 0xAA, 0x01, 0xAA, 0x01, 0xAA, 0x01, 0x00, 0x00 };  //亮度坏点寄存器2
            // Carries the three error gains converted through GainStepInfo2, each followed by a
            // fixed byte, so this block is 6 bytes long rather than 8.
            byte[] data3 = new byte[] { (byte)CovertToGainRegistorValue(GainStepInfo2, RCurrentGainErr), 0x1c, (byte)CovertToGainRegistorValue(GainStepInfo2, GCurrentGainErr), 0x1c, (byte)CovertToGainRegistorValue(GainStepInfo2, BCurrentGainErr), 0x1c };  //亮度坏点寄存器3

            byte[] data4 = new byte[] { 0x55, 0x00, 0x55, 0x00, 0x55, 0x00, 0x00, 0x00 };  //亮度坏点寄存器4
            byte[] data5 = new byte[] { 0x55, 0x01, 0x55, 0x01, 0x55, 0x01, 0x00, 0x00 };  //亮度坏点寄存器5
            byte[] data6 = new byte[] { 0xAA, 0x00, 0xAA, 0x00, 0xAA, 0x00, 0x00, 0x00 };  //亮度坏点寄存器6
            byte[] data7 = new byte[] { 0xAA, 0x01, 0xAA, 0x01, 0xAA, 0x01, 0x00, 0x00 };  //亮度坏点寄存器7
            byte[] data8 = new byte[] { 0x01, 0x16, 0x01, 0x16, 0x01, 0x16, 0x00, 0x00 };  //亮度坏点寄存器8


            byte[] data9 = new byte[] { 0x55, 0x00, 0x55, 0x00, 0x55, 0x00, 0x00, 0x00 };  //亮度坏点寄存器9
            byte[] data10 = new byte[] { 0x55, 0x01, 0x55, 0x01, 0x55, 0x01, 0x00, 0x00 }; //亮度坏点寄存器10
            byte[] data11 = new byte[] { 0xAA, 0x00, 0xAA, 0x00, 0xAA, 0x00, 0x00, 0x00 }; //亮度坏点寄存器11
            byte[] data12 = new byte[] { 0xAA, 0x01, 0xAA, 0x01, 0xAA, 0x01, 0x00, 0x00 }; //亮度坏点寄存器12
            byte[] data13 = new byte[] { 0x02, 0x16, 0x02, 0x16, 0x02, 0x16, 0x00, 0x00 }; //亮度坏点寄存器13
            // Carries the three main gains converted through GainStepInfo1, laid out the same way
            // as block 3.
            byte[] data14 = new byte[] { (byte)CovertToGainRegistorValue(GainStepInfo1, RCurrentGain), 0x1c, (byte)CovertToGainRegistorValue(GainStepInfo1, GCurrentGain), 0x1c, (byte)CovertToGainRegistorValue(GainStepInfo1, BCurrentGain), 0x1c }; //亮度坏点寄存器14
            byte[] data15 = new byte[] { 0x55, 0x00, 0x55, 0x00, 0x55, 0x00, 0x00, 0x00 };  //亮度坏点寄存器15
            byte[] data16_1 = new byte[] { 0x55, 0x01, 0x55, 0x01, 0x55, 0x01, 0x00, 0x00 }; //亮度坏点寄存器16
            SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3() { ScanboardAddr = 0x37204C00, DataThree = data1 });
            SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3() { ScanboardAddr = 0x37204C08, DataThree = data2 });
            SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3() { ScanboardAddr = 0x37204C10, DataThree = data3 });
            SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3() { ScanboardAddr = 0x37204C18, DataThree = data4 });
            SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3() { ScanboardAddr = 0x37204C20, DataThree = data5 });
            SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3() { ScanboardAddr = 0x37204C28, DataThree = data6 });
            SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3() { ScanboardAddr = 0x37204C30, DataThree = data7 });
            SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3() { ScanboardAddr = 0x37204C38, DataThree = data8 });
            SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3() { ScanboardAddr = 0x37204C40, DataThree = data9 });
            SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3() { ScanboardAddr = 0x37204C48, DataThree = data10 });
            SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3() { ScanboardAddr = 0x37204C50, DataThree = data11 });
            SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3() { ScanboardAddr = 0x37204C58, DataThree = data12 });
            SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3() { ScanboardAddr = 0x37204C60, DataThree = data13 });
            SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3() { ScanboardAddr = 0x37204C68, DataThree = data14 });
            SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3() { ScanboardAddr = 0x37204C70, DataThree = data15 });
            SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3() { ScanboardAddr = 0x37204C78, DataThree = data16_1 });
            // Pauses 50 ms between the block writes and the final one-byte write.
            Thread.Sleep(50);
            var packageResult = SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3() { ScanboardAddr = 0x100009E, DataThree = new byte[] { 0x02 } });
            // Only the final write's result is checked. Any other result shows nothing, and the
            // earlier results are not inspected.
            if (packageResult == PackageResult.Success)
            {
                NovaMessageBox.ShowSuccess(LangStrResource.ModeBase.GetLangStrEx("去除坏点成功", "Chip_RemoveSuccess"));
            }
        }
        /// <summary>
        /// 根据寄存器发送去除坏点
        /// </summary>
        private void SendBadPointICparam()
        {
            // Returns silently without an accessor, unlike the two command handlers.
            if (SendScanBoardParameters.Instance.Accessor == null) return;
            // Created on first use and cleared after sending, so each call starts with an empty
            // list.
            if (listPackage == null) { listPackage = new List<IPackage>(); }
            var list = CommonConstValue.Instance.ReceiverCardInstance.ChipList;
            foreach (IChipCommon item in list)
            {
                // The helper is handed RegisterList, each chip from the shared receiver card, and
                // the shared list to fill.
                ChipRegisterHelper.GetSpecialNormalGroupPackages2_1(RegisterList, item, listPackage);
            }
            foreach (var package in listPackage)
            {
                SendScanBoardParameters.Instance.Accessor.SendData(package);
            }
            listPackage.Clear();
        }

        //清除坏点寄存器Package
        private List<IPackage> listPackage = null;

        /// <summary>
        /// Packs one register into 8 bytes, low byte first, for each of R, G, B and V in turn; R =
        /// 0x1234 gives 0x34, then 0x12. The index must be a valid position in RegisterList.
        /// </summary>
        private byte[] GetMySpecialGroupBytes(int index)
        {
            byte[] arrMyData = new byte[8];
            arrMyData[0] = (byte)RegisterList[index].R;
            arrMyData[1] = (byte)(RegisterList[index].R >> 8);
            arrMyData[2] = (byte)RegisterList[index].G;
            arrMyData[3] = (byte)(RegisterList[index].G >> 8);
            arrMyData[4] = (byte)RegisterList[index].B;
            arrMyData[5] = (byte)(RegisterList[index].B >> 8);
            arrMyData[6] = (byte)RegisterList[index].V;
            arrMyData[7] = (byte)(RegisterList[index].V >> 8);
            return arrMyData;
        }
        #endregion

        #region CurrentGain
        /// <summary>
        /// Builds a 128-step table that maps UI steps to register bytes. Steps 0..63 map to bytes
        /// 64..127 with gain (64+i)*0.00793; step 0 gives byte 64 and gain about 0.508. Steps
        /// 64..127 map to bytes 192..255 with gain step*0.0159; step 64 gives byte 192 and gain
        /// about 1.018. Bytes 0..63 and 128..191 have no step.
        /// </summary>
        public CurrentGainStepInfo CreateDefineCurrentGainStepInfo()
        {
            CurrentGainStepInfo gainStepInfo = new CurrentGainStepInfo();
            gainStepInfo.TotalStep = 128;
            //前面64个
            for (int i = 0; i < gainStepInfo.TotalStep - 64; i++)
            {
                RegistorGainMapping registor = new RegistorGainMapping();
                registor.RegistorValue = i;
                // Step i maps to byte 64+i; step 63 gives byte 127 and gain about 1.007.
                registor = new RegistorGainMapping() { RegistorValue = 64 + i, CurrentGain = (float)((64 + i) * 0.793 * 0.01) };
                gainStepInfo.GainStepMapping.Add(i, registor);
            }
            //后面64个
            for (int i = 64; i < gainStepInfo.TotalStep; i++)
            {
                // Step i maps to byte 128+i; step 127 gives byte 255 and gain about 2.019.
                RegistorGainMapping registor = new RegistorGainMapping() { RegistorValue = 192 + i - 64, CurrentGain = (float)((64 + i - 64) * 1.59 * 0.01) };
                gainStepInfo.GainStepMapping.Add(i, registor);
            }
            return gainStepInfo;
        }
        #endregion

        /// <summary>
        /// Builds the tables and item sources and subscribes to language switches; Dispose() is the
        /// only place that subscription is removed.
        /// </summary>
        public UC_ICND2163S_ExtendViewModel()
        {
            Init();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // Both fields are null when this runs from the constructor, so two separate tables are
            // built here.
            if (_gainStepInfo1 == null)
            {
                GainStepInfo1 = CreateDefineCurrentGainStepInfo();
            }
            if (_gainStepInfo2 == null)
            {
                GainStepInfo2 = CreateDefineCurrentGainStepInfo();
            }
            BlackScreenEnergySavingR_ItemSource.Clear();
            List<ComboBoxDataSet> items = new List<ComboBoxDataSet>();
            items.Add(new ComboBoxDataSet(LangStrResource.ModeBase.GetLangStrEx("效果优先", "chip_EffectFirst"), 0));
            items.Add(new ComboBoxDataSet(LangStrResource.ModeBase.GetLangStrEx("性能优先", "chip_EffectFirst1"), 1));
            items.Add(new ComboBoxDataSet(LangStrResource.ModeBase.GetLangStrEx("节能优先", "chip_EffectFirst2"), 2));
            BlackScreenEnergySavingR_ItemSource = new ObservableCollection<ComboBoxDataSet>(items);
            List<ComboBoxDataSet> datas = new List<ComboBoxDataSet>();
            datas.Add(new ComboBoxDataSet("1", 0));
            datas.Add(new ComboBoxDataSet("2", 1));
            datas.Add(new ComboBoxDataSet("3", 2));
            datas.Add(new ComboBoxDataSet("4", 3));
            ChannelOpenSpeedRegulation_ItemSource = new ObservableCollection<ComboBoxDataSet>(datas);
            ConstValue.SwitchLanguage += UpdateSwitchLanguage;
        }
        /// <summary>
        /// 切换语言
        /// </summary>
        private void UpdateSwitchLanguage()
        {
            // The real-time sending flag is saved and cleared for the rebuild, then restored to
            // its saved value at the end. Anything that consults it while the items and
            // BlackEnergySaving are re-raised sees false.
            bool flag = CommonConstValue.Instance.IsDriverChipParamsSendRealTime;
            CommonConstValue.Instance.IsDriverChipParamsSendRealTime = false;
            BlackScreenEnergySavingR_ItemSource.Clear();
            List<ComboBoxDataSet> items = new List<ComboBoxDataSet>();
            items.Add(new ComboBoxDataSet(LangStrResource.ModeBase.GetLangStrEx("效果优先", "chip_EffectFirst"), 0));
            items.Add(new ComboBoxDataSet(LangStrResource.ModeBase.GetLangStrEx("性能优先", "chip_EffectFirst1"), 1));
            items.Add(new ComboBoxDataSet(LangStrResource.ModeBase.GetLangStrEx("节能优先", "chip_EffectFirst2"), 2));
            BlackScreenEnergySavingR_ItemSource = new ObservableCollection<ComboBoxDataSet>(items);
            RaisePropertyChanged("BlackScreenEnergySavingR_ItemSource");
            // Null-conditional because BlackEnergySaving exists only after the first
            // SetAllRegisterToNormalMode call.
            BlackEnergySaving?.RePropertyChanged();
            CommonConstValue.Instance.IsDriverChipParamsSendRealTime = flag;
        }
        /// <summary>
        ///寄存器值转增益
        /// </summary>
        /// <param name="info"></param>
        /// <param name="registerValue"></param>
        /// <returns></returns>
        private int CovertToGainStep(CurrentGainStepInfo info, byte registerValue)
        {
            // Searches linearly for a matching register byte. With no match, FirstOrDefault
            // returns the default pair, whose Key is 0. So 150 reads as step 0, while 200 reads as
            // step 72 and 100 as step 36.
            return info.GainStepMapping.FirstOrDefault(t => t.Value.RegistorValue == registerValue).Key;
        }
        /// <summary>
        /// 增益转寄存器值
        /// </summary>
        /// <param name="info"></param>
        /// <param name="gainStep"></param>
        /// <returns></returns>
        private int CovertToGainRegistorValue(CurrentGainStepInfo info, int gainStep)
        {
            // Direct key lookup, so step 72 gives 200. The step must be a key in the table, which
            // is 0..127 for the default tables.
            return info.GainStepMapping[gainStep].RegistorValue;
        }
    }
}
