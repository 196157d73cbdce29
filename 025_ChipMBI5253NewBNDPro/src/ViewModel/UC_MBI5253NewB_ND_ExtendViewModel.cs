/*
 * Exposes a driver chip's per-channel register fields as bindable properties and keeps them in
 * step with a host and the receiver card. Each setter ignores an unchanged value; otherwise it
 * sends the host, through UCPropertyNotify, the register group index, colour channel and bit range
 * the field occupies, then raises PropertyChanged. SetAllRegisterToNormalMode and
 * SetUCPropertyValue work in the other direction: they unpack raw register words into those
 * properties and, when real-time sending is on, push the stored RegisterList to the selected scan
 * boards. The three current-gain properties share a 64-step table that turns a six-bit code into a
 * percentage, and SynAdjustEnable can lock them together. Two commands send a fixed bad-point
 * sequence to the device and restore chip defaults while keeping five chosen fields.
 */
using Chip_MBI5253NewB_ND_Pro.SupportFrequency;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Common.Log;
using Common.Params;
using Common.Public.Enums;
using Controls.MessageBox;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using LangStrResource;
using Newtonsoft.Json;
using Nova.Base.SplashToWPF;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ChipCommonData;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Object.XxController;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipsLoader;
using Nova.SILayer.HardwareWrapper;
using ProtocalLibComomon;
using ScanBoardAccessor;
using Singleton;
using SI.ControllerMode.Equipment;
using ThirdGenProtocolLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Chip_MBI5253NewB_ND_Pro.ViewModel
{
    /// <summary>
    /// UC视图模型
    /// </summary>
    public class UC_MBI5253NewB_ND_ExtendViewModel : ViewModelBase, ChipCommon.Interfaces.IUCPropertyNotify, IChipCurrentGain
    {
        /// <summary>
        /// 通知宿主属性值发生改变
        /// </summary>
        [JsonIgnore]
        public Action<List<UCPropertyNotifyModel>> UCPropertyNotify { get; set; }

        /// <summary>
        /// Backing field for GainStepInfo. The Update*CurrentGainPercent helpers read it and may
        /// refill it directly, and that path raises no GainStepInfo change.
        /// </summary>
        private CurrentGainStepInfo _currentGainStepInfo;
        /// <summary>
        /// Bindable gain table. Replacing it changes how later gain codes are turned into percent
        /// text, but it does not recompute the texts already shown.
        /// </summary>
        public CurrentGainStepInfo GainStepInfo
        {
            get => _currentGainStepInfo;
            set
            {
                _currentGainStepInfo = value;
                RaisePropertyChanged("GainStepInfo");
            }
        }

        /// <summary>
        /// Returns 63 for each channel, the highest code of the 64-step table built by
        /// CreateDefineCurrentGainStepInfo. Code 63 maps to a gain of 1.0, which is shown as
        /// 100.00%.
        /// </summary>
        public DefaultGain GetDefaultGain()
        {
            return new DefaultGain
            {
                RLevel = 63,
                BLevel = 63,
                GLevel = 63
            };
        }

        /// <summary>
        /// 原始数据群
        /// </summary>
        public List<Register> RegisterList { get; set; } = new List<Register>();


        /// <summary>
        /// Register layout used by the setters and by SetUCPropertyValue. Group 0 holds stripe
        /// elimination in bit 14, failure LED in bit 13 and gain in bits 5..0. Group 1 holds
        /// low-ash compensation in bits 4..1 and Advanced2 in bits 13..11. Group 2 holds dark-block
        /// fields in 14..10, 9..5 and 4..0. Group 3 holds first sweep in 14..10, Advanced1 in 9..5
        /// and Advanced3 in 4..0. Group 4 holds under-ghost in 4..0 and bad-point grade in 7..5.
        /// Group 5 holds gradient fields in 2..1 and 6..3, and the sync flag in VRed bit 10.
        /// </summary>
        private byte _rDarkBlockCompensationOne;
        private byte _gDarkBlockCompensationOne;
        private byte _bDarkBlockCompensationOne;
        private byte _rDarkBlockCompensationTwo;
        private byte _gDarkBlockCompensationTwo;
        private byte _bDarkBlockCompensationTwo;
        private byte _rDarkBlockCompensationThree;
        private byte _gDarkBlockCompensationThree;
        private byte _bDarkBlockCompensationThree;
        private byte _rFirstSweepElimination;
        private byte _gFirstSweepElimination;
        private byte _bFirstSweepElimination;
        private byte _rUnderEliminateGhost;
        private byte _gUnderEliminateGhost;
        private byte _bUnderEliminateGhost;
        private bool _rGrayHorizontalStripesEliminateEn;
        private bool _gGrayHorizontalStripesEliminateEn;
        private bool _bGrayHorizontalStripesEliminateEn;
        private byte _rLowAshColorCompensation;
        private byte _gLowAshColorCompensation;
        private byte _bLowAshColorCompensation;
        private byte _rAdvancedRLowAshColorCastCompensation1;
        private byte _gAdvancedRLowAshColorCastCompensation1;
        private byte _bAdvancedRLowAshColorCastCompensation1;
        private byte _rAdvancedRLowAshColorCastCompensation2;
        private byte _gAdvancedRLowAshColorCastCompensation2;
        private byte _bAdvancedRLowAshColorCastCompensation2;
        private byte _rAdvancedRLowAshColorCastCompensation3;
        private byte _gAdvancedRLowAshColorCastCompensation3;
        private byte _bAdvancedRLowAshColorCastCompensation3;
        private byte _rGradientCompensation;
        private byte _gGradientCompensation;
        private byte _bGradientCompensation;
        private byte _rGradientCompensation1;
        private byte _gGradientCompensation1;
        private byte _bGradientCompensation1;
        private byte _rDislodgeBadPointsGrade;
        private byte _gDislodgeBadPointsGrade;
        private byte _bDislodgeBadPointsGrade;
        /// <summary>
        /// One flag for all three channels. It is stored in bit 13 of group 0 and notified with
        /// RGBType.RGB rather than once per channel.
        /// </summary>
        private bool _failureLEDEliminationEn;
        /// <summary>
        /// Six-bit current-gain codes from 0 to 63, one per channel. Each change also refreshes the
        /// matching percent text.
        /// </summary>
        private ushort _rCurrentGain;
        private ushort _gCurrentGain;
        private ushort _bCurrentGain;
        /// <summary>
        /// Display strings derived from the gain codes. They stay "0%" until a gain setter first
        /// stores a changed value.
        /// </summary>
        private string _rCurrentGainPercent = "0%";
        private string _gCurrentGainPercent = "0%";
        private string _bCurrentGainPercent = "0%";
        /// <summary>
        /// When true, setting any one channel's gain also copies that value to the other two
        /// channels.
        /// </summary>
        private bool synAdjustEnable = false;
        private RelayCommand _clickFailureLEDEliminationEn;
        /// <summary>
        /// Holds the last GainInfo passed in or handed out. GetGainInfo updates and returns this
        /// same instance.
        /// </summary>
        private GainInfo _gainInfo;
        private RelayCommand _btnDefaultParamCmd;

        /// <summary>
        /// Builds the gain table when the object is constructed, so the percent helpers normally
        /// find it ready.
        /// </summary>
        public UC_MBI5253NewB_ND_ExtendViewModel()
        {
            GainStepInfo = CreateDefineCurrentGainStepInfo();
        }

        /// <summary>
        /// Finalizer that drops the host callback, the register list and the transfer list, as
        /// ClearReferences does.
        /// </summary>
        ~UC_MBI5253NewB_ND_ExtendViewModel()
        {
            RegisterList = null;
            UCPropertyNotify = null;
            ListTransfer = null;
        }

        /// <summary>
        /// After this call, setters still store their values but reach no host, because the invoke
        /// is null-conditional. SetUCPropertyValue also skips the real-time send, because
        /// RegisterList is null, and the ListTransfer loops are skipped. FailureLEDEliminationEn
        /// still writes the shared receiver-card flag.
        /// </summary>
        public void ClearReferences()
        {
            RegisterList = null;
            UCPropertyNotify = null;
            ListTransfer = null;
        }

        /// <summary>
        /// Top five-bit field of group 2 (bits 14..10), so meaningful values run from 0 to 31. The
        /// byte is forwarded to the host without masking. On load, a register with Index 3 (group
        /// 2) fills this field from the red word's bits 14..10.
        /// </summary>
        public byte RDarkBlockCompensationOne
        {
            get { return _rDarkBlockCompensationOne; }
            set
            {
                // Equality guard. Re-assigning the current value sends nothing to the host and
                // raises no change, so reloading an unchanged register is silent for this field.
                if (value == _rDarkBlockCompensationOne)
                    return;
                _rDarkBlockCompensationOne = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 2, RGBType = RGBType.Red,StartBitIndex=14,EndBitIndex=10,Value=value}
                };
                // The host is told first and the binding second. With no host attached, only the
                // binding updates.
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("RDarkBlockCompensationOne");
            }
        }

        /// <summary>
        /// Same field as the red one, but taken from the green channel word of group 2. It is
        /// notified and loaded independently of red and blue.
        /// </summary>
        public byte GDarkBlockCompensationOne
        {
            get { return _gDarkBlockCompensationOne; }
            set
            {
                if (value == _gDarkBlockCompensationOne)
                    return;
                _gDarkBlockCompensationOne = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 2, RGBType = RGBType.Green,StartBitIndex=14,EndBitIndex=10,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("GDarkBlockCompensationOne");
            }
        }

        /// <summary>
        /// Blue counterpart of the top dark-block field, using the same bits 14..10 of group 2 in
        /// the blue word.
        /// </summary>
        public byte BDarkBlockCompensationOne
        {
            get { return _bDarkBlockCompensationOne; }
            set
            {
                if (value == _bDarkBlockCompensationOne)
                    return;
                _bDarkBlockCompensationOne = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 2, RGBType = RGBType.Blue,StartBitIndex=14,EndBitIndex=10,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("BDarkBlockCompensationOne");
            }
        }

        /// <summary>
        /// Middle five-bit field of group 2 (bits 9..5). Together with One (14..10) and Three
        /// (4..0) it covers bits 14..0 of each channel word and leaves bit 15 untouched.
        /// </summary>
        public byte RDarkBlockCompensationTwo
        {
            get { return _rDarkBlockCompensationTwo; }
            set
            {
                if (value == _rDarkBlockCompensationTwo)
                    return;
                _rDarkBlockCompensationTwo = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 2, RGBType = RGBType.Red,StartBitIndex=9,EndBitIndex=5,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("RDarkBlockCompensationTwo");
            }
        }

        /// <summary>
        /// Green word of group 2, bits 9..5, range 0 to 31.
        /// </summary>
        public byte GDarkBlockCompensationTwo
        {
            get { return _gDarkBlockCompensationTwo; }
            set
            {
                if (value == _gDarkBlockCompensationTwo)
                    return;
                _gDarkBlockCompensationTwo = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 2, RGBType = RGBType.Green,StartBitIndex=9,EndBitIndex=5,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("GDarkBlockCompensationTwo");
            }
        }

        /// <summary>
        /// Blue word of group 2, bits 9..5, range 0 to 31.
        /// </summary>
        public byte BDarkBlockCompensationTwo
        {
            get { return _bDarkBlockCompensationTwo; }
            set
            {
                if (value == _bDarkBlockCompensationTwo)
                    return;
                _bDarkBlockCompensationTwo = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 2, RGBType = RGBType.Blue,StartBitIndex=9,EndBitIndex=5,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("BDarkBlockCompensationTwo");
            }
        }

        /// <summary>
        /// Lowest field of group 2 (bits 4..0). For example, a red word of 0x7FFF unpacks to 31 for
        /// each of the three red dark-block fields.
        /// </summary>
        public byte RDarkBlockCompensationThree
        {
            get { return _rDarkBlockCompensationThree; }
            set
            {
                if (value == _rDarkBlockCompensationThree)
                    return;
                _rDarkBlockCompensationThree = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 2, RGBType = RGBType.Red,StartBitIndex=4,EndBitIndex=0,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("RDarkBlockCompensationThree");
            }
        }

        public byte GDarkBlockCompensationThree
        {
            get { return _gDarkBlockCompensationThree; }
            set
            {
                if (value == _gDarkBlockCompensationThree)
                    return;
                _gDarkBlockCompensationThree = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 2, RGBType = RGBType.Green,StartBitIndex=4,EndBitIndex=0,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("GDarkBlockCompensationThree");
            }
        }

        public byte BDarkBlockCompensationThree
        {
            get { return _bDarkBlockCompensationThree; }
            set
            {
                if (value == _bDarkBlockCompensationThree)
                    return;
                _bDarkBlockCompensationThree = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 2, RGBType = RGBType.Blue,StartBitIndex=4,EndBitIndex=0,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("BDarkBlockCompensationThree");
            }
        }

        /// <summary>
        /// Group 3, bits 14..10. These are the same bit positions as the top dark-block field, but
        /// in the next register group.
        /// </summary>
        public byte RFirstSweepElimination
        {
            get { return _rFirstSweepElimination; }
            set
            {
                if (value == _rFirstSweepElimination)
                    return;
                _rFirstSweepElimination = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 3, RGBType = RGBType.Red,StartBitIndex=14,EndBitIndex=10,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("RFirstSweepElimination");
            }
        }

        /// <summary>
        /// Green word of group 3, bits 14..10.
        /// </summary>
        public byte GFirstSweepElimination
        {
            get { return _gFirstSweepElimination; }
            set
            {
                if (value == _gFirstSweepElimination)
                    return;
                _gFirstSweepElimination = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 3, RGBType = RGBType.Green,StartBitIndex=14,EndBitIndex=10,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("GFirstSweepElimination");
            }
        }

        /// <summary>
        /// Blue word of group 3, bits 14..10.
        /// </summary>
        public byte BFirstSweepElimination
        {
            get { return _bFirstSweepElimination; }
            set
            {
                if (value == _bFirstSweepElimination)
                    return;
                _bFirstSweepElimination = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 3, RGBType = RGBType.Blue,StartBitIndex=14,EndBitIndex=10,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("BFirstSweepElimination");
            }
        }

        /// <summary>
        /// Group 4, bits 4..0. Group 4 also carries DislodgeBadPointsGrade in bits 7..5, so
        /// SetUCPropertyValue fills both from the same register.
        /// </summary>
        public byte RUnderEliminateGhost
        {
            get { return _rUnderEliminateGhost; }
            set
            {
                if (value == _rUnderEliminateGhost)
                    return;
                _rUnderEliminateGhost = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 4, RGBType = RGBType.Red,StartBitIndex=4,EndBitIndex=0,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("RUnderEliminateGhost");
            }
        }

        public byte GUnderEliminateGhost
        {
            get { return _gUnderEliminateGhost; }
            set
            {
                if (value == _gUnderEliminateGhost)
                    return;
                _gUnderEliminateGhost = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 4, RGBType = RGBType.Green,StartBitIndex=4,EndBitIndex=0,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("GUnderEliminateGhost");
            }
        }

        public byte BUnderEliminateGhost
        {
            get { return _bUnderEliminateGhost; }
            set
            {
                if (value == _bUnderEliminateGhost)
                    return;
                _bUnderEliminateGhost = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 4, RGBType = RGBType.Blue,StartBitIndex=4,EndBitIndex=0,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("BUnderEliminateGhost");
            }
        }

        /// <summary>
        /// Single-bit flag at bit 14 of group 0. True is sent as 1 and false as 0, so the host
        /// receives an int rather than a bool.
        /// </summary>
        public bool RGrayHorizontalStripesEliminateEn
        {
            get { return _rGrayHorizontalStripesEliminateEn; }
            set
            {
                if (value == _rGrayHorizontalStripesEliminateEn)
                    return;
                _rGrayHorizontalStripesEliminateEn = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index =0,RGBType=RGBType.Red,StartBitIndex=14,EndBitIndex=14,Value=value?1:0}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("RGrayHorizontalStripesEliminateEn");

            }
        }

        public bool GGrayHorizontalStripesEliminateEn
        {
            get { return _gGrayHorizontalStripesEliminateEn; }
            set
            {
                if (value == _gGrayHorizontalStripesEliminateEn)
                    return;
                _gGrayHorizontalStripesEliminateEn = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index =0,RGBType=RGBType.Green,StartBitIndex=14,EndBitIndex=14,Value=value?1:0}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("GGrayHorizontalStripesEliminateEn");

            }
        }

        public bool BGrayHorizontalStripesEliminateEn
        {
            get { return _bGrayHorizontalStripesEliminateEn; }
            set
            {
                if (value == _bGrayHorizontalStripesEliminateEn)
                    return;
                _bGrayHorizontalStripesEliminateEn = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index =0,RGBType=RGBType.Blue,StartBitIndex=14,EndBitIndex=14,Value=value?1:0}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("BGrayHorizontalStripesEliminateEn");

            }
        }

        /// <summary>
        /// Group 1, bits 4..1, which is four bits and therefore a range of 0 to 15. This class
        /// never reads or writes bit 0 of this group.
        /// </summary>
        public byte RLowAshColorCompensation
        {
            get { return _rLowAshColorCompensation; }
            set
            {
                if (value == _rLowAshColorCompensation)
                    return;
                _rLowAshColorCompensation = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 1, RGBType = RGBType.Red,StartBitIndex=4,EndBitIndex=1,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("RLowAshColorCompensation");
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
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 1, RGBType = RGBType.Green,StartBitIndex=4,EndBitIndex=1,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("GLowAshColorCompensation");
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
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 1, RGBType = RGBType.Blue,StartBitIndex=4,EndBitIndex=1,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("BLowAshColorCompensation");
            }
        }

        /// <summary>
        /// The three Advanced fields do not share one group. Fields 1 and 3 live in group 3 (bits
        /// 9..5 and 4..0), while field 2 sits in group 1 (bits 13..11).
        /// </summary>
        public byte RAdvancedRLowAshColorCastCompensation1
        {
            get { return _rAdvancedRLowAshColorCastCompensation1; }
            set
            {
                if (value == _rAdvancedRLowAshColorCastCompensation1)
                    return;
                _rAdvancedRLowAshColorCastCompensation1 = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 3, RGBType = RGBType.Red,StartBitIndex=9,EndBitIndex=5,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("RAdvancedRLowAshColorCastCompensation1");
            }
        }

        public byte GAdvancedRLowAshColorCastCompensation1
        {
            get { return _gAdvancedRLowAshColorCastCompensation1; }
            set
            {
                if (value == _gAdvancedRLowAshColorCastCompensation1)
                    return;
                _gAdvancedRLowAshColorCastCompensation1 = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 3, RGBType = RGBType.Green,StartBitIndex=9,EndBitIndex=5,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("GAdvancedRLowAshColorCastCompensation1");
            }
        }

        public byte BAdvancedRLowAshColorCastCompensation1
        {
            get { return _bAdvancedRLowAshColorCastCompensation1; }
            set
            {
                if (value == _bAdvancedRLowAshColorCastCompensation1)
                    return;
                _bAdvancedRLowAshColorCastCompensation1 = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 3, RGBType = RGBType.Blue,StartBitIndex=9,EndBitIndex=5,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("BAdvancedRLowAshColorCastCompensation1");
            }
        }

        /// <summary>
        /// Group 1, bits 13..11, which is three bits, so values run from 0 to 7.
        /// </summary>
        public byte RAdvancedRLowAshColorCastCompensation2
        {
            get { return _rAdvancedRLowAshColorCastCompensation2; }
            set
            {
                if (value == _rAdvancedRLowAshColorCastCompensation2)
                    return;
                _rAdvancedRLowAshColorCastCompensation2 = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 1, RGBType = RGBType.Red,StartBitIndex=13,EndBitIndex=11,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("RAdvancedRLowAshColorCastCompensation2");
            }
        }

        public byte GAdvancedRLowAshColorCastCompensation2
        {
            get { return _gAdvancedRLowAshColorCastCompensation2; }
            set
            {
                if (value == _gAdvancedRLowAshColorCastCompensation2)
                    return;
                _gAdvancedRLowAshColorCastCompensation2 = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 1, RGBType = RGBType.Green,StartBitIndex=13,EndBitIndex=11,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("GAdvancedRLowAshColorCastCompensation2");
            }
        }

        public byte BAdvancedRLowAshColorCastCompensation2
        {
            get { return _bAdvancedRLowAshColorCastCompensation2; }
            set
            {
                if (value == _bAdvancedRLowAshColorCastCompensation2)
                    return;
                _bAdvancedRLowAshColorCastCompensation2 = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 1, RGBType = RGBType.Blue,StartBitIndex=13,EndBitIndex=11,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("BAdvancedRLowAshColorCastCompensation2");
            }
        }

        /// <summary>
        /// Group 3, bits 4..0. Together with FirstSweepElimination (14..10) and Compensation1
        /// (9..5) it fills bits 14..0 of group 3.
        /// </summary>
        public byte RAdvancedRLowAshColorCastCompensation3
        {
            get { return _rAdvancedRLowAshColorCastCompensation3; }
            set
            {
                if (value == _rAdvancedRLowAshColorCastCompensation3)
                    return;
                _rAdvancedRLowAshColorCastCompensation3 = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 3, RGBType = RGBType.Red,StartBitIndex=4,EndBitIndex=0,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("RAdvancedRLowAshColorCastCompensation3");
            }
        }

        public byte GAdvancedRLowAshColorCastCompensation3
        {
            get { return _gAdvancedRLowAshColorCastCompensation3; }
            set
            {
                if (value == _gAdvancedRLowAshColorCastCompensation3)
                    return;
                _gAdvancedRLowAshColorCastCompensation3 = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 3, RGBType = RGBType.Green,StartBitIndex=4,EndBitIndex=0,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("GAdvancedRLowAshColorCastCompensation3");
            }
        }

        public byte BAdvancedRLowAshColorCastCompensation3
        {
            get { return _bAdvancedRLowAshColorCastCompensation3; }
            set
            {
                if (value == _bAdvancedRLowAshColorCastCompensation3)
                    return;
                _bAdvancedRLowAshColorCastCompensation3 = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 3, RGBType = RGBType.Blue,StartBitIndex=4,EndBitIndex=0,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("BAdvancedRLowAshColorCastCompensation3");
            }
        }

        /// <summary>
        /// Group 5, bits 2..1, which is two bits, so values run from 0 to 3.
        /// </summary>
        public byte RGradientCompensation
        {
            get { return _rGradientCompensation; }
            set
            {
                if (value == _rGradientCompensation)
                    return;
                _rGradientCompensation = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 5, RGBType = RGBType.Red,StartBitIndex=2,EndBitIndex=1,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("RGradientCompensation");

            }
        }

        public byte GGradientCompensation
        {
            get { return _gGradientCompensation; }
            set
            {
                if (value == _gGradientCompensation)
                    return;
                _gGradientCompensation = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 5, RGBType = RGBType.Green,StartBitIndex=2,EndBitIndex=1,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("GGradientCompensation");

            }
        }

        public byte BGradientCompensation
        {
            get { return _bGradientCompensation; }
            set
            {
                if (value == _bGradientCompensation)
                    return;
                _bGradientCompensation = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 5, RGBType = RGBType.Blue,StartBitIndex=2,EndBitIndex=1,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("BGradientCompensation");

            }
        }

        /// <summary>
        /// Group 5, bits 6..3, which is four bits, so values run from 0 to 15. These bits sit
        /// directly above GradientCompensation's bits 2..1.
        /// </summary>
        public byte RGradientCompensation1
        {
            get { return _rGradientCompensation1; }
            set
            {
                if (value == _rGradientCompensation1)
                    return;
                _rGradientCompensation1 = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 5, RGBType = RGBType.Red,StartBitIndex=6,EndBitIndex=3,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("RGradientCompensation1");

            }
        }

        public byte GGradientCompensation1
        {
            get { return _gGradientCompensation1; }
            set
            {
                if (value == _gGradientCompensation1)
                    return;
                _gGradientCompensation1 = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 5, RGBType = RGBType.Green,StartBitIndex=6,EndBitIndex=3,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("GGradientCompensation1");

            }
        }

        public byte BGradientCompensation1
        {
            get { return _bGradientCompensation1; }
            set
            {
                if (value == _bGradientCompensation1)
                    return;
                _bGradientCompensation1 = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 5, RGBType = RGBType.Blue,StartBitIndex=6,EndBitIndex=3,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("BGradientCompensation1");

            }
        }

        /// <summary>
        /// Group 4, bits 7..5, which is three bits, so values run from 0 to 7. When group 4 is
        /// loaded, the three channel values are also pushed to every view model in ListTransfer.
        /// </summary>
        public byte RDislodgeBadPointsGrade
        {
            get { return _rDislodgeBadPointsGrade; }
            set
            {
                if (value == _rDislodgeBadPointsGrade)
                    return;
                _rDislodgeBadPointsGrade = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 4, RGBType = RGBType.Red,StartBitIndex=7,EndBitIndex=5,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("RDislodgeBadPointsGrade");
            }
        }

        public byte GDislodgeBadPointsGrade
        {
            get { return _gDislodgeBadPointsGrade; }
            set
            {
                if (value == _gDislodgeBadPointsGrade)
                    return;
                _gDislodgeBadPointsGrade = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 4, RGBType = RGBType.Green,StartBitIndex=7,EndBitIndex=5,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("GDislodgeBadPointsGrade");
            }
        }

        public byte BDislodgeBadPointsGrade
        {
            get { return _bDislodgeBadPointsGrade; }
            set
            {
                if (value == _bDislodgeBadPointsGrade)
                    return;
                _bDislodgeBadPointsGrade = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 4, RGBType = RGBType.Blue,StartBitIndex=7,EndBitIndex=5,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("BDislodgeBadPointsGrade");
            }
        }

        /// <summary>
        /// Unlike the per-channel fields, this flag notifies with RGBType.RGB. It also writes a
        /// flag on the shared receiver-card scan-board info, so every user of that singleton sees
        /// the change.
        /// </summary>
        public bool FailureLEDEliminationEn
        {
            get => _failureLEDEliminationEn;
            set
            {
                if (_failureLEDEliminationEn == value)
                    return;
                _failureLEDEliminationEn = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 0, RGBType = RGBType.RGB,StartBitIndex=13,EndBitIndex=13,Value=value?1:0}
                };
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("FailureLEDEliminationEn");
                // Runs after the host and the binding are updated, including when the change comes
                // from SetUCPropertyValue reading a register.
                CommonConstValue.Instance.ReceiverCardInstance.Scanboard02Info.IsCommonStarSwipPoint = _failureLEDEliminationEn;
            }
        }

        /// <summary>
        /// Group 0, bits 5..0, which is six bits, so values run from 0 to 63. That range matches
        /// the 64 steps of the gain table, so every loaded code has a percent entry.
        /// </summary>
        public ushort RCurrentGain
        {
            get { return _rCurrentGain; }
            set
            {
                if (value == _rCurrentGain)
                    return;
                _rCurrentGain = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 0, RGBType = RGBType.Red,StartBitIndex=5,EndBitIndex=0,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                UpdateRCurrentGainPercent(value);
                // With sync on, the equality guards stop the mutual setter calls from recursing.
                // Setting R to 10 stores 10, then sets G to 10. G's setter tries R (already 10,
                // returns) and sets B to 10, and B's setter finds R and G already equal. R's own B
                // assignment then returns early.
                if (SynAdjustEnable)
                {
                    GCurrentGain = value;
                    BCurrentGain = value;
                }
                // PropertyChanged for R is raised last, after any synced G and B changes have
                // already raised their own.
                RaisePropertyChanged("RCurrentGain");
            }
        }

        /// <summary>
        /// Green gain code in group 0, bits 5..0. With sync on, it drives R and B just as
        /// RCurrentGain drives G and B.
        /// </summary>
        public ushort GCurrentGain
        {
            get { return _gCurrentGain; }
            set
            {
                if (value == _gCurrentGain)
                    return;
                _gCurrentGain = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 0, RGBType = RGBType.Green,StartBitIndex=5,EndBitIndex=0,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                UpdateGCurrentGainPercent(value);
                // The same sync cascade as in RCurrentGain, started from green.
                if (SynAdjustEnable)
                {
                    RCurrentGain = value;
                    BCurrentGain = value;
                }
                RaisePropertyChanged("GCurrentGain");
            }
        }

        /// <summary>
        /// Blue gain code in group 0, bits 5..0. When several gains are assigned in a row with sync
        /// on, the last one assigned decides the final value of all three.
        /// </summary>
        public ushort BCurrentGain
        {
            get { return _bCurrentGain; }
            set
            {
                if (value == _bCurrentGain)
                    return;
                _bCurrentGain = value;
                var model = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 0, RGBType = RGBType.Blue,StartBitIndex=5,EndBitIndex=0,Value=value}
                };
                UCPropertyNotify?.Invoke(model);
                UpdateBCurrentGainPercent(value);
                // Copies blue to red and green. Each of those setters finds the other channels
                // already equal and stops there.
                if (SynAdjustEnable)
                {
                    RCurrentGain = value;
                    GCurrentGain = value;
                }
                RaisePropertyChanged("BCurrentGain");
            }
        }

        /// <summary>
        /// Plain display property with no equality guard. In this class it is set only by
        /// UpdateRCurrentGainPercent.
        /// </summary>
        public string RCurrentGainPercent
        {
            get => _rCurrentGainPercent;
            set
            {
                _rCurrentGainPercent = value;
                RaisePropertyChanged("RCurrentGainPercent");
            }
        }

        public string GCurrentGainPercent
        {
            get => _gCurrentGainPercent;
            set
            {
                _gCurrentGainPercent = value;
                RaisePropertyChanged("GCurrentGainPercent");
            }
        }

        public string BCurrentGainPercent
        {
            get => _bCurrentGainPercent;
            set
            {
                _bCurrentGainPercent = value;
                RaisePropertyChanged("BCurrentGainPercent");
            }
        }

        /// <summary>
        /// Stored in bit 10 of the VRed word of group 5. Unlike the other setters, this one raises
        /// the binding before notifying the host. Turning it on does not equalize the three gains;
        /// only the next gain change does.
        /// </summary>
        public bool SynAdjustEnable
        {
            get { return synAdjustEnable; }
            set
            {
                if (value == synAdjustEnable)
                    return;
                synAdjustEnable = value;
                RaisePropertyChanged("SynAdjustEnable");
                // Uses RGBType.VRed, the only notification in this class that targets the VRed
                // word for a single field.
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel { Index = 5, RGBType = RGBType.VRed,StartBitIndex=10,EndBitIndex=10,Value=value?1:0}
                });
            }
        }

        /// <summary>
        /// Created once on first access and then reused. Executing it runs OnSetConfig, and there
        /// is no can-execute check.
        /// </summary>
        public RelayCommand ClickFailureLEDEliminationEn
        {
            get
            {
                if (_clickFailureLEDEliminationEn == null)
                {
                    _clickFailureLEDEliminationEn = new RelayCommand(() =>
                    {
                        OnSetConfig();
                    });
                }
                return _clickFailureLEDEliminationEn;
            }
        }

        public void UpdateDataFromRecvcard()
        {
        }

        /// <summary>
        /// 根据寄存器设置属性值
        /// </summary>
        /// <param name="register"></param>
        public void SetUCPropertyValue(Register register)
        {
            // Register.Index is 1-based. Null registers and indexes below 1 are ignored outright,
            // which also skips the real-time send below.
            if (register == null || register.Index < 1)
                return;

            // Index 1 maps to group 0, and so on up to Index 6 for group 5, matching the Index
            // values the setters report to the host. An Index above 6 matches no case but still
            // reaches the send step.
            switch (register.Index - 1)
            {
                case 0:
                    // Each assignment goes through the property setter. Changed fields are
                    // therefore echoed back to the host as notifications, and unchanged ones are
                    // skipped.
                    FailureLEDEliminationEn = register.R.GetBitsValue(13, 13) != 0;
                    RGrayHorizontalStripesEliminateEn = register.R.GetBitsValue(14, 14) != 0;
                    GGrayHorizontalStripesEliminateEn = register.G.GetBitsValue(14, 14) != 0;
                    BGrayHorizontalStripesEliminateEn = register.B.GetBitsValue(14, 14) != 0;
                    // Loaded in the order R, G, B. If sync is already on, the cascade leaves all
                    // three at the blue code: R=5, G=7, B=9 ends at 9, 9, 9. The sync bit itself
                    // is only read from group 5.
                    RCurrentGain = (ushort)register.R.GetBitsValue(5, 0);
                    GCurrentGain = (ushort)register.G.GetBitsValue(5, 0);
                    BCurrentGain = (ushort)register.B.GetBitsValue(5, 0);
                    // Propagates the failure-LED flag to every view model in the transfer list.
                    // The cast requires each UC_Resister's DataContext to be of this type. An
                    // entry whose flag already matches returns early.
                    if (ListTransfer != null)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            var uc = ListTransfer[i].UC_Resister;
                            var uc_vm = (UC_MBI5253NewB_ND_ExtendViewModel)uc.DataContext;
                            uc_vm.FailureLEDEliminationEn = FailureLEDEliminationEn;
                        }
                    }
                    break;
                case 1:
                    // Four-bit values from bits 4..1, so a word whose low five bits are 0b11110
                    // loads as 15.
                    RLowAshColorCompensation = (byte)register.R.GetBitsValue(4, 1);
                    GLowAshColorCompensation = (byte)register.G.GetBitsValue(4, 1);
                    BLowAshColorCompensation = (byte)register.B.GetBitsValue(4, 1);
                    // Three-bit values from bits 13..11, range 0 to 7.
                    RAdvancedRLowAshColorCastCompensation2 = (byte)register.R.GetBitsValue(13, 11);
                    GAdvancedRLowAshColorCastCompensation2 = (byte)register.G.GetBitsValue(13, 11);
                    BAdvancedRLowAshColorCastCompensation2 = (byte)register.B.GetBitsValue(13, 11);
                    break;
                case 2:
                    // Five-bit values, 0 to 31 each, taken from the three slices of bits 14..0.
                    RDarkBlockCompensationOne = (byte)register.R.GetBitsValue(14, 10);
                    GDarkBlockCompensationOne = (byte)register.G.GetBitsValue(14, 10);
                    BDarkBlockCompensationOne = (byte)register.B.GetBitsValue(14, 10);
                    RDarkBlockCompensationTwo = (byte)register.R.GetBitsValue(9, 5);
                    GDarkBlockCompensationTwo = (byte)register.G.GetBitsValue(9, 5);
                    BDarkBlockCompensationTwo = (byte)register.B.GetBitsValue(9, 5);
                    RDarkBlockCompensationThree = (byte)register.R.GetBitsValue(4, 0);
                    GDarkBlockCompensationThree = (byte)register.G.GetBitsValue(4, 0);
                    BDarkBlockCompensationThree = (byte)register.B.GetBitsValue(4, 0);
                    break;
                case 3:
                    // Group 3 is unpacked with the same 14..10, 9..5 and 4..0 slices as group 2.
                    RFirstSweepElimination = (byte)register.R.GetBitsValue(14, 10);
                    GFirstSweepElimination = (byte)register.G.GetBitsValue(14, 10);
                    BFirstSweepElimination = (byte)register.B.GetBitsValue(14, 10);
                    RAdvancedRLowAshColorCastCompensation1 = (byte)register.R.GetBitsValue(9, 5);
                    GAdvancedRLowAshColorCastCompensation1 = (byte)register.G.GetBitsValue(9, 5);
                    BAdvancedRLowAshColorCastCompensation1 = (byte)register.B.GetBitsValue(9, 5);
                    RAdvancedRLowAshColorCastCompensation3 = (byte)register.R.GetBitsValue(4, 0);
                    GAdvancedRLowAshColorCastCompensation3 = (byte)register.G.GetBitsValue(4, 0);
                    BAdvancedRLowAshColorCastCompensation3 = (byte)register.B.GetBitsValue(4, 0);

                    break;
                case 4:
                    // Two independent fields from one word: bits 4..0 for under-ghost and bits
                    // 7..5 for the bad-point grade.
                    RUnderEliminateGhost = (byte)register.R.GetBitsValue(4, 0);
                    GUnderEliminateGhost = (byte)register.G.GetBitsValue(4, 0);
                    BUnderEliminateGhost = (byte)register.B.GetBitsValue(4, 0);
                    RDislodgeBadPointsGrade = (byte)register.R.GetBitsValue(7, 5);
                    GDislodgeBadPointsGrade = (byte)register.G.GetBitsValue(7, 5);
                    BDislodgeBadPointsGrade = (byte)register.B.GetBitsValue(7, 5);
                    // The bad-point grades loaded from this register are copied to every view
                    // model in the transfer list, in the order blue, green, red. Each copy goes
                    // through that view model's setters and so notifies its own host.
                    if (ListTransfer != null)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            var uc = ListTransfer[i].UC_Resister;
                            var uc_vm = (UC_MBI5253NewB_ND_ExtendViewModel)uc.DataContext;
                            uc_vm.BDislodgeBadPointsGrade = BDislodgeBadPointsGrade;
                            uc_vm.GDislodgeBadPointsGrade = GDislodgeBadPointsGrade;
                            uc_vm.RDislodgeBadPointsGrade = RDislodgeBadPointsGrade;

                        }
                    }
                    break;
                case 5:
                    // Bits 2..1 and 6..3 of each channel word.
                    RGradientCompensation = (byte)register.R.GetBitsValue(2, 1);
                    GGradientCompensation = (byte)register.G.GetBitsValue(2, 1);
                    BGradientCompensation = (byte)register.B.GetBitsValue(2, 1);
                    RGradientCompensation1 = (byte)register.R.GetBitsValue(6, 3);
                    GGradientCompensation1 = (byte)register.G.GetBitsValue(6, 3);
                    BGradientCompensation1 = (byte)register.B.GetBitsValue(6, 3);
                    // Reads bit 10 of the V word. Turning sync on here does not change gains that
                    // were already loaded from group 0 earlier in the same pass.
                    SynAdjustEnable = (byte)register.V.GetBitsValue(10, 10) == 1;
                    break;
            }
            // After every call, including calls where no property changed, the whole RegisterList
            // (not just this register) is packaged and sent when real-time sending is enabled.
            if (CommonConstValue.Instance.IsDriverChipParamsSendRealTime)
            {
                // Skips sending when there is no chip list, an edit is in progress, no equipment
                // is selected, or no register list has been stored.
                if (CommonConstValue.Instance.ReceiverCardInstance.ChipList == null || ConstValue.Instance.IsEditing ||
                NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList.Count <= 0 || RegisterList == null)
                    return;
                // Uses the chip at SelectChipModelIndex. The cast requires that chip to implement
                // IChipCommon.
                var chipCommon = (IChipCommon)CommonConstValue.Instance.ReceiverCardInstance.ChipList[CommonConstValue.Instance.ReceiverCardInstance.SelectChipModelIndex];
                //发送寄存器
                SendScanBoardParameters.Instance.Accessor.SendData(ChipRegisterHelper.GetSpecialGroupPackage(RegisterList, chipCommon));
                //频率切换
                if (chipCommon.ChipPlugin.VsFreqVersion == FreVerionEnum.V230_Fram_Vsync)
                {
                    // Only chips whose plugin reports the V230_Fram_Vsync frequency version get
                    // this extra frame package, and it is sent after the registers.
                    SendScanBoardParameters.Instance.Accessor.SendData(ChipRegisterHelper.GetFramChage());
                }
            }
        }

        /// <summary>
        /// 将所有设置正常
        /// </summary>
        /// <param name="registers"></param>
        public void SetAllRegisterToNormalMode(List<Register> registers)
        {
            // Null or empty input returns early and keeps the previous RegisterList.
            if (registers == null || registers.Count <= 0)
                return;
            // Stored before the loop so that SetUCPropertyValue's real-time send uses the new
            // list. Because that send runs once per register, a six-register list may be sent six
            // times.
            RegisterList = registers;
            // Registers are applied in list order, so group 5's sync bit only affects gain writes
            // that come after it in the list or in later calls.
            foreach (var reg in registers)
            {
                SetUCPropertyValue(reg);
            }
        }

        /// <summary>
        /// 设置增益信息
        /// </summary>
        /// <param name="gainInfo"></param>
        public void SetGainInfo(GainInfo gainInfo)
        {
            // Null is ignored, which keeps the previous gains and the previous _gainInfo.
            if (gainInfo == null)
                return;
            _gainInfo = gainInfo;
            // Sync is set before the gains. When IsSynAdjust is true, each gain assignment
            // overwrites the others, so R=10, G=20, B=30 ends with all three at 30.
            SynAdjustEnable = _gainInfo.IsSynAdjust;
            RCurrentGain = (ushort)_gainInfo.RGain;
            GCurrentGain = (ushort)_gainInfo.GGain;
            BCurrentGain = (ushort)_gainInfo.BGain;
        }

        /// <summary>
        /// Writes the current property values into the cached object, creating it on first use.
        /// Callers get the same instance every time, so a later call changes objects they already
        /// hold.
        /// </summary>
        public GainInfo GetGainInfo()
        {
            // Also covers the case where SetGainInfo was never called or received only null.
            if (_gainInfo == null)
                _gainInfo = new GainInfo();
            _gainInfo.IsSynAdjust = SynAdjustEnable;
            _gainInfo.RGain = RCurrentGain;
            _gainInfo.GGain = GCurrentGain;
            _gainInfo.BGain = BCurrentGain;
            return _gainInfo;
        }
        /// <summary>
        /// 存放数据的集合
        /// </summary>
        public List<RegisterModel> ListTransfer { get; set; }


        /// <summary>
        /// 配置
        /// </summary>
        private void OnSetConfig()
        {
            //去点测试
            if (SendScanBoardParameters.Instance.Accessor == null)
                return;
            // Three six-byte commands that differ only in their first byte. The last byte is
            // filled from the failure-LED flag just before sending.
            var orders = new byte[][]{
              new byte[] { 0x01, 0x00, 0x00, 0x1B, 0xDF, 0x00 },
              new byte[] { 0x03, 0x00, 0x00, 0x1B, 0xDF, 0x00 },
              new byte[] { 0x05, 0x00, 0x00, 0x1B, 0xDF, 0x00 },
            };
            orders[0][5] = (byte)(FailureLEDEliminationEn ? 0x20 : 0x00);
            orders[1][5] = (byte)(FailureLEDEliminationEn ? 0x20 : 0x00);
            orders[2][5] = (byte)(FailureLEDEliminationEn ? 0x20 : 0x00);
            // Sent in order. The first nonzero result shows a failure splash and aborts, so none
            // of the later register, bad-point or enable writes happen.
            foreach (var item in orders)
            {
                var state = SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3() { ScanboardAddr = 0x0100_00B5, DataThree = item });
                if ((int)state != 0)
                {
                    // The status text is set before the splash opens, so the wait window shows the
                    // localized send-failure message.
                    Splasher.Status = ModeBase.GetLangStrEx("发送失败，请检查设备连接状态！", "Device_SendFialPleaseLink");
                    Splasher.Show(typeof(Nova.Base.SplashToWPF.WaitWindow));
                    // Blocks the calling thread for one second so the splash stays visible before
                    // it is closed.
                    Thread.Sleep(1000);
                    Splasher.Close();
                    return;
                }
            }

            // The cast requires the selected chip to be a ChipAbstract over this chip's capability
            // type. Each entry supplies one register set to send.
            var chips = ((ChipAbstract<Chip_MBI5253NewB_ND_Capability>)CommonConstValue.Instance.ReceiverCardInstance.ChipList[CommonConstValue.Instance.ReceiverCardInstance.SelectChipModelIndex]).Register;
            for (int i = 0; i < chips.Count; i++)
            {
                var registers = chips[i].Registers;
                byte[] sends = ChipRegisterHelper.GetSpecialGroupBytes(registers);
                // Each set's block starts 8192 bytes after the previous one: i = 1 gives
                // 0x37000400 + 0x2000 = 0x37002400. The hex string round trip produces the same
                // number as adding i * 8192 directly. The results of these sends are not checked.
                SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3() { ScanboardAddr = Convert.ToUInt32("37000400", 16) + Convert.ToUInt32((i * 4096 * 2).ToString("X"), 16), DataThree = sends });
            }
            // This check runs again here, after the register blocks have already been sent.
            if (SendScanBoardParameters.Instance.Accessor == null || ChipCommon.ConstValue.NowSelectChipCommon == null)
                return;
            // Joins the bad-point arrays into one buffer. For example, arrays of 3 and 5 bytes
            // give an 8-byte buffer, with the second array copied at offset 3. An empty list gives
            // a zero-length buffer.
            List<byte[]> reg = ChipHelper.GetBadPoint();
            int len = reg.Sum(arr => arr.Length);
            byte[] ret = new byte[len];
            int offset = 0;
            foreach (var arr in reg)
            {
                Buffer.BlockCopy(arr, 0, ret, offset, arr.Length);
                offset += arr.Length;
            }
            // result1 is kept for the success check below, which only runs when the flag is on.
            var result1 = SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3() { ScanboardAddr = 0x3720_4C00, DataThree = ret });
            // Sends 0x55 when the flag is on and 0x54 when it is off. With the flag off, this is
            // the last write and no message box is shown.
            var result2 = SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3() { ScanboardAddr = 0x0200_01A9, DataThree = new byte[] { (byte)(FailureLEDEliminationEn ? 0x55 : 0x54) } });
            if (FailureLEDEliminationEn)
            {
                // Waits 50 ms between the enable byte and the follow-up command. The follow-up
                // result replaces result2, so the enable-byte result is never checked.
                Thread.Sleep(50);
                result2 = SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3() { ScanboardAddr = 0x0100_009E, DataThree = new byte[] { 0x02 } });
                // Success requires both the bad-point buffer write and the follow-up write to
                // return PackageResult.Success. Otherwise the localized error box is shown.
                if (result2 != PackageResult.Success || result1 != PackageResult.Success)
                {
                    NovaMessageBox.ShowError(ModeBase.GetLangStrEx("去除坏点失败", "Chip_RemoveFail"));
                }
                else
                {
                    NovaMessageBox.ShowSuccess(ModeBase.GetLangStrEx("去除坏点成功", "Chip_RemoveSuccess"));
                }
            }
        }

        /// <summary>
        /// Looks the code up in the gain table and formats the fraction times 100 with two decimals
        /// in the current culture. For example, code 32 gives about 0.5694 and the text 56.94%.
        /// Codes at or above TotalStep (64) leave the previous text unchanged. The table is rebuilt
        /// first if it was cleared.
        /// </summary>
        private void UpdateRCurrentGainPercent(ushort rGain)
        {
            if (_currentGainStepInfo == null)
            {
                _currentGainStepInfo = CreateDefineCurrentGainStepInfo();
            }
            if (rGain < 0 || rGain >= _currentGainStepInfo.TotalStep) return;
            RCurrentGainPercent = (_currentGainStepInfo.GainStepMapping[rGain].CurrentGain * 100
                ).ToString("f2") + "%";
        }
        /// <summary>
        /// Same lookup and formatting as for red, writing GCurrentGainPercent instead.
        /// </summary>
        private void UpdateGCurrentGainPercent(ushort gGain)
        {
            if (_currentGainStepInfo == null)
            {
                _currentGainStepInfo = CreateDefineCurrentGainStepInfo();
            }
            if (gGain < 0 || gGain >= _currentGainStepInfo.TotalStep) return;
            GCurrentGainPercent = (_currentGainStepInfo.GainStepMapping[gGain].CurrentGain * 100
                ).ToString("f2") + "%";
        }
        /// <summary>
        /// Same lookup and formatting as for red, writing BCurrentGainPercent instead.
        /// </summary>
        private void UpdateBCurrentGainPercent(ushort bGain)
        {
            if (_currentGainStepInfo == null)
            {
                _currentGainStepInfo = CreateDefineCurrentGainStepInfo();
            }
            if (bGain < 0 || bGain >= _currentGainStepInfo.TotalStep) return;
            BCurrentGainPercent = (_currentGainStepInfo.GainStepMapping[bGain].CurrentGain * 100).ToString("f2") + "%";

        }
        /// <summary>
        /// Builds a 64-entry table that maps code i to a linear current gain, from 12.5% at code 0
        /// to 100% at code 63. Each call returns a new instance, so the constructor and the percent
        /// helpers never share a half-built table.
        /// </summary>
        public CurrentGainStepInfo CreateDefineCurrentGainStepInfo()
        {
            CurrentGainStepInfo currentGainStepInfo = new CurrentGainStepInfo();
            currentGainStepInfo.TotalStep = 64;
            for (int i = 0; i < currentGainStepInfo.TotalStep; ++i)
            {
                RegistorGainMapping registorGainMapping = new RegistorGainMapping();
                registorGainMapping.RegistorValue = (byte)i;
                // Gain = (12.5 + i / 63 * 87.5) / 100, so code 0 gives 0.125, code 63 gives 1.0,
                // and code 32 gives about 0.5694. The 63f forces floating-point division; integer
                // division would map every code below 63 to 0.125.
                registorGainMapping.CurrentGain = (12.5f + i / 63f * (100 - 12.5f)) / 100;
                // Keys are the codes 0 to 63, so a gain code indexes the mapping directly.
                currentGainStepInfo.GainStepMapping.Add(i, registorGainMapping);
            }

            return currentGainStepInfo;
        }

        /// <summary>
        /// Returns the live table, not a copy. Changes a caller makes to it affect the percent
        /// texts computed later.
        /// </summary>
        public CurrentGainStepInfo GetGainStepInfo()
        {
            return _currentGainStepInfo;
        }

        /// <summary>
        /// Created once on first access and bound to OnBtnDefaultParamCmd.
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
        /// 恢复芯片默认值
        /// </summary>
        public void OnBtnDefaultParamCmd()
        {
            // Restores chip defaults while keeping five fields. Those fields are read from the
            // current groups first, the defaults are pushed, and then the saved values are
            // notified to the host again and written to the receiver registers.
            var receiverCard = CommonConstValue.Instance.ReceiverCardInstance;
            var contData = receiverCard?.ConstData;
            var chipRegisterGroups = contData?.ChipRegisterGroups;
            // At least five groups are needed because group 4 is read below. With no const data,
            // nothing happens.
            if (contData == null || (chipRegisterGroups != null && chipRegisterGroups.Length < 5))
                return;
            // Captured before SetDefaultParametr runs, so the values put back afterwards are the
            // ones present before the restore.
            uint gammaCurveOffset = chipRegisterGroups.ElementAtOrDefault(0).Red.GetBitsValue(12, 8);
            uint brightnessCorrectionLevel = chipRegisterGroups.ElementAtOrDefault(4).Red.GetBitsValue(11, 9);
            uint displayRefreshRateRefresh = chipRegisterGroups.ElementAtOrDefault(0).Red.GetBitsValue(6, 6);
            uint zoomClockOutputDelayRegular = chipRegisterGroups.ElementAtOrDefault(1).Red.GetBitsValue(10, 10);
            uint offNdStrSelfTrimmingCount = chipRegisterGroups.ElementAtOrDefault(0).Red.GetBitsValue(7, 7);
            // If no default receiver card is found, this returns without notifying or writing
            // anything, so the five saved fields are left alone too.
            if (!SetDefaultParametr(chipRegisterGroups?.Length ?? 0))
            {
                return;
            }
            // Uses RGBType.All with the same group and bit ranges as the reads above. These
            // notifications follow the whole-word defaults, so they reach the host last.
            List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>
            {
                new UCPropertyNotifyModel { Index=0,RGBType= RGBType.All,StartBitIndex=12,EndBitIndex=8,Value=(int)gammaCurveOffset},
                new UCPropertyNotifyModel { Index=4,RGBType= RGBType.All,StartBitIndex=11,EndBitIndex=9,Value=(int)brightnessCorrectionLevel},
                new UCPropertyNotifyModel { Index=0,RGBType= RGBType.All,StartBitIndex=6,EndBitIndex=6,Value=(int)displayRefreshRateRefresh},
                new UCPropertyNotifyModel { Index=1,RGBType= RGBType.All,StartBitIndex=10,EndBitIndex=10,Value=(int)zoomClockOutputDelayRegular},
                new UCPropertyNotifyModel { Index=0,RGBType= RGBType.All,StartBitIndex=7,EndBitIndex=7,Value=(int)offNdStrSelfTrimmingCount},
            };
            UCPropertyNotify?.Invoke(ucPropertyList);
            // Each saved field is also written directly to the receiver card, mirroring the five
            // notifications in the same order.
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.All, 0, 12, 8, gammaCurveOffset);
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.All, 4, 11, 9, brightnessCorrectionLevel);
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.All, 0, 6, 6, displayRefreshRateRefresh);
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.All, 1, 10, 10, zoomClockOutputDelayRegular);
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.All, 0, 7, 7, offNdStrSelfTrimmingCount);

        }

        /// <summary>
        /// 设置恢复默认值
        /// </summary>
        private bool SetDefaultParametr(int registerCount)
        {
            // The default values come from a reference receiver card, chosen by the driver chip
            // type of the first module.
            var driverIc = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
            ReceiverCard defaultRecvCard = FourthChipLoader.GetFourthGenerationReceiverCard(ModuleChipTypeHelpher.Parse(driverIc));
            // Logs and returns false so the caller skips the rest of the restore.
            if (defaultRecvCard == null)
            {
                LogHelper.WriteLog(new MsgInfo { Caption = "mbi5253newb芯片未拿到默认接收卡对象", Content = "Function = OnRestoreDefault", ErrLevel = ErrLevel.ErrFile });
                return false;
            }
            // These are the default card's groups, not the current ones. Only their channel words
            // are used below.
            RegValueGroup[] groups = defaultRecvCard.ConstData.ChipRegisterGroups;

            // Restores no more groups than the current card holds. For example, 8 default groups
            // against 6 current groups restores groups 0 to 5.
            int count = Math.Min(groups.Count(), registerCount);
            for (int i = 0; i < count; i++)
            {
                // Each group's four channel words, VRed included, are sent as whole 16-bit values
                // through one notification call per group.
                SetRegDefaultValue(i, (ushort)groups[i].Red, (ushort)groups[i].Green, (ushort)groups[i].Blue, (ushort)groups[i].VRed);
            }
            return true;
        }
        /// <summary>
        /// Builds one notification per channel covering bits 15..0 of the given group, in the order
        /// red, green, blue and, when supplied, VRed. The host is then invoked once with the whole
        /// list.
        /// </summary>
        private void SetRegDefaultValue(int index, ushort redRegValue, ushort greenRegValue, ushort blueRegValue, ushort? vRedRegValue = null)
        {
            List<UCPropertyNotifyModel> ucPropertyList = new List<UCPropertyNotifyModel>();
            List<RGBType> rgbTypeList = new List<RGBType> { RGBType.Red, RGBType.Green, RGBType.Blue };
            List<ushort> regValueList = new List<ushort> { redRegValue, greenRegValue, blueRegValue };

            // VRed is optional, and without it only three entries are sent. SetDefaultParametr
            // always passes it, so that path yields four entries per group.
            if (vRedRegValue != null)
            {
                rgbTypeList.Add(RGBType.VRed);
                regValueList.Add((ushort)vRedRegValue);
            }

            // Both lists have the same length and order, so entry i pairs a channel type with its
            // value.
            for (int i = 0; i < regValueList.Count; i++)
            {
                ucPropertyList.Add(new UCPropertyNotifyModel
                {
                    Index = index,
                    RGBType = rgbTypeList[i],
                    StartBitIndex = 15,
                    EndBitIndex = 0,
                    Value = (int)regValueList[i]
                });
            }
            // With no host attached, nothing happens. This method does not change any of this
            // class's own properties.
            UCPropertyNotify?.Invoke(ucPropertyList);
        }
    }
}
