/*
 * Holds one driver chip's extended per-channel register settings as bindable view-model
 * properties, and turns each edit into a bit-field change. Every setter skips unchanged values,
 * hands a UCPropertyNotifyModel naming the register group, channel and bit range to the
 * UCPropertyNotify callback, and then raises PropertyChanged. SetAllRegisterToNormalMode stores
 * the register list and feeds each register through SetUCPropertyValue, which unpacks the fields
 * back into the same properties, so loading also fires the callbacks. Gain values index a 64-step
 * table. Two commands either push the failure-LED setting and bad-point data to the scan board, or
 * restore defaults while keeping the scan and current fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using Chip_MBI5251_ND_Pro.SupportFrequency;
using ChipCommon;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Common.Log;
using Controls.MessageBox;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Nova.Base.SplashToWPF;
using Nova.DMLayer.Object.ChipCommonData;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Object.XxController;
using Nova.DMLayer.Object;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipsLoader;
using ProtocalLibComomon;
using Nova.PDLayer.Plugins.ChipCommon;
using ScanBoardAccessor;
using ThirdGenProtocolLib;
using Newtonsoft.Json;

namespace Chip_MBI5251_ND_Pro.ExtendProperties
{
    public class UC_MBI5251_ND_ExtendViewModel : ViewModelBase, IUCPropertyNotify, IChipCurrentGain
    {
        /// <summary>
        /// Last GainInfo passed to SetGainInfo, left out of JSON serialization. GetGainInfo
        /// refreshes and returns this same instance, creating one if none was set.
        /// </summary>
        [JsonIgnore] private GainInfo _gainInfo;
        private readonly ReceiverCard _reciverCard = CommonConstValue.Instance.ReceiverCardInstance;
        /// <summary>
        /// Gain step table behind CurrentGainStepInfo; the constructor fills it with
        /// CreateDefineCurrentGainStepInfo.
        /// </summary>
        private CurrentGainStepInfo _currentGainStepInfo;
        /// <summary>
        /// Red first-sweep value, stored in bits 14 to 10 of register group 3. The setter accepts a
        /// value only if it is listed in the red collection below.
        /// </summary>
        private byte _redFirstSweepElimination = 0;
        /// <summary>
        /// Allowed red first-sweep values. It stays empty until InitFirstSweepDimFirstCollection
        /// fills it with 0 to 31, and while it is empty the red setter drops every new value.
        /// </summary>
        private ObservableCollection<byte> _redFirstSweepDimFirstCollection = new ObservableCollection<byte>();

        /// <summary>
        /// The green and blue first-sweep values and their allowed lists follow the same rules as
        /// the red pair.
        /// </summary>
        private byte _greenFirstSweepElimination = 0;
        private ObservableCollection<byte> _greenFirstSweepDimFirstCollection = new ObservableCollection<byte>();

        private byte _blueFirstSweepElimination;
        private ObservableCollection<byte> _blueFirstSweepDimFirstCollection = new ObservableCollection<byte>();

        /// <summary>
        /// Under-ghost value per channel, in bits 4 to 0 of group 4: a 5-bit field holding 0 to 31.
        /// </summary>
        private byte _rUnderEliminateGhost;
        private byte _gUnderEliminateGhost;
        private byte _bUnderEliminateGhost;

        /// <summary>
        /// One-bit flag per channel for bit 14 of group 0; the setters send it as 1 or 0.
        /// </summary>
        private bool _rGrayHorizontalStripesEliminateLow = false;
        private bool _gGrayHorizontalStripesEliminateLow = false;
        private bool _bGrayHorizontalStripesEliminateLow = false;

        /// <summary>
        /// Value per channel for bits 4 to 1 of group 1: a 4-bit field holding 0 to 15.
        /// </summary>
        private byte _rLowAshColorCastCompensation;
        private byte _gLowAshColorCastCompensation;
        private byte _bLowAshColorCastCompensation;

        /// <summary>
        /// The three advanced sets live at group 3 bits 9 to 5, group 1 bits 13 to 11, and group 3
        /// bits 4 to 0, in that order.
        /// </summary>
        private byte _rAdvancedRLowAshColorCastCompensation1;
        private byte _gAdvancedRLowAshColorCastCompensation1;
        private byte _bAdvancedRLowAshColorCastCompensation1;

        private byte _rAdvancedRLowAshColorCastCompensation2;
        private byte _gAdvancedRLowAshColorCastCompensation2;
        private byte _bAdvancedRLowAshColorCastCompensation2;

        private byte _rAdvancedRLowAshColorCastCompensation3;
        private byte _gAdvancedRLowAshColorCastCompensation3;
        private byte _bAdvancedRLowAshColorCastCompensation3;

        /// <summary>
        /// Current gain step per channel, in bits 5 to 0 of group 0, used as an index into the
        /// 64-entry step table.
        /// </summary>
        private ushort _rCurrentGain;
        private ushort _gCurrentGain;
        private ushort _bCurrentGain;


        /// <summary>
        /// Failure-LED flag, read from bit 13 of the red word in group 0. OnSetConfig also uses it
        /// to choose several of the bytes it sends.
        /// </summary>
        private bool _failureLEDEliminationEn = false;

        /// <summary>
        /// Value per channel for bits 7 to 5 of group 4: a 3-bit field holding 0 to 7.
        /// </summary>
        private byte _rDislodgeBadPointsGrade;
        private byte _gDislodgeBadPointsGrade;
        private byte _bDislodgeBadPointsGrade;

        private RelayCommand _clickSetConfigLEDEliminationEn;
        /// <summary>
        /// Created on the first read of BtnSettingDefault and reused after that.
        /// </summary>
        private RelayCommand _btnSettingDefault;
        /// <summary>
        /// When true, writing any one of the three current gains copies the value to the other two.
        /// </summary>
        private bool synAdjustEnable = false;
        
        /// <summary>
        /// Chip类型界面需要的寄存器集合
        /// </summary>
        public List<Register> RegisterList { get; set; }

        /// <summary>
        /// 回传其他的逻辑
        /// </summary>
        public Action<List<UCPropertyNotifyModel>> UCPropertyNotify { get; set; }
        
        /// <summary>
        /// Other register user controls whose DataContext is cast to this view-model type.
        /// SetUCPropertyValue pushes the failure-LED flag and the bad-point grades to each of them.
        /// </summary>
        public List<RegisterModel> ListTransfer { get; set; }

        /// <summary>
        /// 当前芯片的电流档位信息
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

        /// <summary>
        /// RGB灯珠消除第一个扫描暗电平的延长时间
        /// 14-10
        /// </summary>
        public byte RedFirstSweepElimination
        {
            get { return _redFirstSweepElimination; }
            set
            {
                // The equality check stops a repeated load from sending another notification for
                // the same value.
                if (_redFirstSweepElimination == value)
                    return;
                // Only values in the allowed collection are taken. After construction that is 0 to
                // 31, which matches the range of the 5-bit field at bits 14 to 10.
                if (!_redFirstSweepDimFirstCollection.Contains(value))
                    return;
                _redFirstSweepElimination = value;
                // Index is the zero-based register group, the same number SetUCPropertyValue
                // switches on, so a register whose Index is 4 lands in case 3. The model names the
                // red word and bits 14 to 10 for the callback to update.
                UCPropertyNotifyModel model = new UCPropertyNotifyModel()
                {
                    Index = 3,
                    RGBType = RGBType.R,
                    StartBitIndex = 14,
                    EndBitIndex = 10,
                    Value = value
                };
                // The callback runs before PropertyChanged, so the register side gets the new
                // value before bound views refresh. With no callback attached, only the view
                // updates.
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>() { model });
                RaisePropertyChanged("RedFirstSweepElimination");
            }
        }

        /// <summary>
        /// RGB灯珠消除第一个扫描暗电平的延长时间的集合
        /// </summary>
        public ObservableCollection<byte> RedFirstSweepDimFirstCollection
        {
            get { return _redFirstSweepDimFirstCollection; }
            set
            {
                _redFirstSweepDimFirstCollection = value;
                RaisePropertyChanged(" RedFirstSweepDimFirstCollection");
            }
        }

        /// <summary>
        /// RGB灯珠消除第一个扫描暗电平的延长时间
        /// 14-10
        /// </summary>
        public byte GreenFirstSweepElimination
        {
            get { return _greenFirstSweepElimination; }
            set
            {
                if (_greenFirstSweepElimination == value)
                    return;
                // Same allowed-value rule as the red setter.
                if (!_greenFirstSweepDimFirstCollection.Contains(value))
                    return;
                _greenFirstSweepElimination = value;

                UCPropertyNotifyModel model = new UCPropertyNotifyModel()
                {
                    Index = 3,
                    RGBType = RGBType.G,
                    StartBitIndex = 14,
                    EndBitIndex = 10,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>() { model });

                RaisePropertyChanged("GreenFirstSweepElimination");
            }
        }

        /// <summary>
        /// RGB灯珠消除第一个扫描暗电平的延长时间的集合
        /// </summary>
        public ObservableCollection<byte> GreenFirstSweepDimFirstCollection
        {
            get { return _greenFirstSweepDimFirstCollection; }
            set
            {
                _greenFirstSweepDimFirstCollection = value;
                RaisePropertyChanged("GreenFirstSweepDimFirstCollection");
            }
        }

        /// <summary>
        /// 14-10
        /// </summary>
        public byte BlueFirstSweepElimination
        {
            get { return _blueFirstSweepElimination; }
            set
            {
                if (_blueFirstSweepElimination == value)
                    return;
                if (!_blueFirstSweepDimFirstCollection.Contains(value))
                    return;
                _blueFirstSweepElimination = value;

                UCPropertyNotifyModel model = new UCPropertyNotifyModel()
                {
                    Index = 3,
                    RGBType = RGBType.B,
                    StartBitIndex = 14,
                    EndBitIndex = 10,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>() { model });

                RaisePropertyChanged("BlueFirstSweepElimination");
            }
        }

        /// <summary>
        /// RGB灯珠消除第一个扫描暗电平的延长时间的集合
        /// </summary>
        public ObservableCollection<byte> BlueFirstSweepDimFirstCollection
        {
            get { return _blueFirstSweepDimFirstCollection; }
            set
            {
                _blueFirstSweepDimFirstCollection = value;
                RaisePropertyChanged("BlueFirstSweepDimFirstCollection");
            }
        }

        public byte RUnderEliminateGhost
        {
            get { return _rUnderEliminateGhost; }
            set
            {
                if (_rUnderEliminateGhost == value)
                    return;
                _rUnderEliminateGhost = value;
                // Group 4, bits 4 to 0. The dislodge grade shares this word in bits 7 to 5.
                UCPropertyNotifyModel model = new UCPropertyNotifyModel()
                {
                    Index = 4,
                    RGBType = RGBType.R,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>() { model });

                RaisePropertyChanged("RUnderEliminateGhost");
            }
        }

        public byte GUnderEliminateGhost
        {
            get { return _gUnderEliminateGhost; }
            set
            {
                if (_gUnderEliminateGhost == value)
                    return;
               
                _gUnderEliminateGhost = value;
                UCPropertyNotifyModel model = new UCPropertyNotifyModel()
                {
                    Index = 4,
                    RGBType = RGBType.G,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>() { model });

                RaisePropertyChanged("GUnderEliminateGhost");
            }
        }

        public byte BUnderEliminateGhost
        {
            get { return _bUnderEliminateGhost; }
            set
            {
                if (_bUnderEliminateGhost == value)
                    return;
                _bUnderEliminateGhost = value;
                UCPropertyNotifyModel model = new UCPropertyNotifyModel()
                {
                    Index = 4,
                    RGBType = RGBType.B,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>() { model });

                RaisePropertyChanged("BUnderEliminateGhost");
            }
        }

        /// <summary>
        /// 灰线
        /// </summary>
        public bool RGrayHorizontalStripesEliminateLow
        {
            get { return _rGrayHorizontalStripesEliminateLow; }
            set
            {
                if (_rGrayHorizontalStripesEliminateLow == value)
                    return;
                _rGrayHorizontalStripesEliminateLow = value;
                // The bool becomes 1 or 0 for the single bit 14 of group 0 on this channel. A
                // start bit equal to the end bit marks a one-bit field.
                UCPropertyNotifyModel model = new UCPropertyNotifyModel()
                {
                    Index = 0,
                    RGBType = RGBType.R,
                    StartBitIndex = 14,
                    EndBitIndex = 14,
                    Value = (value ? 1 : 0)
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>() { model });
                RaisePropertyChanged("RGrayHorizontalStripesEliminateLow");
            }
        }

        /// <summary>
        /// 灰线
        /// </summary>
        public bool GGrayHorizontalStripesEliminateLow
        {
            get { return _gGrayHorizontalStripesEliminateLow; }
            set
            {
                if (_gGrayHorizontalStripesEliminateLow == value)
                    return;
                _gGrayHorizontalStripesEliminateLow = value;

                UCPropertyNotifyModel model = new UCPropertyNotifyModel()
                {
                    Index = 0,
                    RGBType = RGBType.G,
                    StartBitIndex = 14,
                    EndBitIndex = 14,
                    Value = (value ? 1 : 0)
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>() { model });
                RaisePropertyChanged("GGrayHorizontalStripesEliminateLow");
            }
        }

        /// <summary>
        /// 灰线
        /// </summary>
        public bool BGrayHorizontalStripesEliminateLow
        {
            get { return _bGrayHorizontalStripesEliminateLow; }
            set
            {
                if (_bGrayHorizontalStripesEliminateLow == value)
                    return;
                _bGrayHorizontalStripesEliminateLow = value;
                UCPropertyNotifyModel model = new UCPropertyNotifyModel()
                {
                    Index = 0,
                    RGBType = RGBType.B,
                    StartBitIndex = 14,
                    EndBitIndex = 14,
                    Value = (value ? 1 : 0)
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>() { model });

                RaisePropertyChanged("BGrayHorizontalStripesEliminateLow");
            }
        }

        /// <summary>
        /// 控制色偏压制
        /// </summary>
        public byte RLowAshColorCastCompensation
        {
            get { return _rLowAshColorCastCompensation; }
            set
            {
                if (_rLowAshColorCastCompensation == value)
                    return;
                _rLowAshColorCastCompensation = value;
                // Group 1, bits 4 to 1: four bits, so values 0 to 15. The advanced second value
                // shares this word in bits 13 to 11.
                UCPropertyNotifyModel model = new UCPropertyNotifyModel()
                {
                    Index = 1,
                    RGBType = RGBType.R,
                    StartBitIndex = 4,
                    EndBitIndex = 1,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>() { model });
                RaisePropertyChanged("RLowAshColorCastCompensation");
            }
        }

        /// <summary>
        /// 控制色偏压制
        /// </summary>
        public byte GLowAshColorCastCompensation
        {
            get { return _gLowAshColorCastCompensation; }
            set
            {
                if (_gLowAshColorCastCompensation == value)
                    return;
                _gLowAshColorCastCompensation = value;

                UCPropertyNotifyModel model = new UCPropertyNotifyModel()
                {
                    Index = 1,
                    RGBType = RGBType.G,
                    StartBitIndex = 4,
                    EndBitIndex = 1,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>() { model });
                RaisePropertyChanged("GLowAshColorCastCompensation");
            }
        }

        public byte BLowAshColorCastCompensation
        {
            get { return _bLowAshColorCastCompensation; }
            set
            {
                if (_bLowAshColorCastCompensation == value)
                    return;
                _bLowAshColorCastCompensation = value;
                UCPropertyNotifyModel model = new UCPropertyNotifyModel()
                {
                    Index = 1,
                    RGBType = RGBType.B,
                    StartBitIndex = 4,
                    EndBitIndex = 1,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>() { model });

                RaisePropertyChanged("BLowAshColorCastCompensation");
            }
        }

        /// <summary>
        /// 高级R控制色偏压制
        /// </summary>
        public byte RAdvancedRLowAshColorCastCompensation1
        {
            get { return _rAdvancedRLowAshColorCastCompensation1; }
            set
            {
                if (_rAdvancedRLowAshColorCastCompensation1 == value)
                    return;
                _rAdvancedRLowAshColorCastCompensation1 = value;
                // The first advanced value sits in group 3, bits 9 to 5, between the first-sweep
                // field above it and the third advanced value below it.
                UCPropertyNotifyModel model = new UCPropertyNotifyModel()
                {
                    Index = 3,
                    RGBType = RGBType.R,
                    StartBitIndex = 9,
                    EndBitIndex = 5,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>() { model });
                RaisePropertyChanged("RAdvancedRLowAshColorCastCompensation1");
            }
        }

        /// <summary>
        /// 高级R控制色偏压制
        /// </summary>
        public byte GAdvancedRLowAshColorCastCompensation1
        {
            get { return _gAdvancedRLowAshColorCastCompensation1; }
            set
            {
                if (_gAdvancedRLowAshColorCastCompensation1 == value)
                    return;
                _gAdvancedRLowAshColorCastCompensation1 = value;

                UCPropertyNotifyModel model = new UCPropertyNotifyModel()
                {
                    Index = 3,
                    RGBType = RGBType.G,
                    StartBitIndex = 9,
                    EndBitIndex = 5,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>() { model });
                RaisePropertyChanged("GAdvancedRLowAshColorCastCompensation1");
            }
        }

        /// <summary>
        /// 高级R控制色偏压制
        /// </summary>
        public byte BAdvancedRLowAshColorCastCompensation1
        {
            get { return _bAdvancedRLowAshColorCastCompensation1; }
            set
            {
                if (_bAdvancedRLowAshColorCastCompensation1 == value)
                    return;
                _bAdvancedRLowAshColorCastCompensation1 = value;
                UCPropertyNotifyModel model = new UCPropertyNotifyModel()
                {
                    Index = 3,
                    RGBType = RGBType.B,
                    StartBitIndex = 9,
                    EndBitIndex = 5,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>() { model });

                RaisePropertyChanged("BAdvancedRLowAshColorCastCompensation1");
            }
        }

        /// <summary>
        /// 高级R控制色偏压制
        /// </summary>
        public byte RAdvancedRLowAshColorCastCompensation2
        {
            get { return _rAdvancedRLowAshColorCastCompensation2; }
            set
            {
                if (_rAdvancedRLowAshColorCastCompensation2 == value)
                    return;
                _rAdvancedRLowAshColorCastCompensation2 = value;
                // The second advanced value sits in group 1, bits 13 to 11: a 3-bit field holding
                // 0 to 7.
                UCPropertyNotifyModel model = new UCPropertyNotifyModel()
                {
                    Index = 1,
                    RGBType = RGBType.R,
                    StartBitIndex = 13,
                    EndBitIndex = 11,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>() { model });
                RaisePropertyChanged("RAdvancedRLowAshColorCastCompensation2");
            }
        }

        /// <summary>
        /// 高级R控制色偏压制
        /// </summary>
        public byte GAdvancedRLowAshColorCastCompensation2
        {
            get { return _gAdvancedRLowAshColorCastCompensation2; }
            set
            {
                if (_gAdvancedRLowAshColorCastCompensation2 == value)
                    return;
                _gAdvancedRLowAshColorCastCompensation2 = value;
                UCPropertyNotifyModel model = new UCPropertyNotifyModel()
                {
                    Index = 1,
                    RGBType = RGBType.G,
                    StartBitIndex = 13,
                    EndBitIndex = 11,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>() { model });
                RaisePropertyChanged("GAdvancedRLowAshColorCastCompensation2");
            }
        }

        /// <summary>
        /// 高级R控制色偏压制
        /// </summary>
        public byte BAdvancedRLowAshColorCastCompensation2
        {
            get { return _bAdvancedRLowAshColorCastCompensation2; }
            set
            {
                if (_bAdvancedRLowAshColorCastCompensation2 == value)
                    return;
                _bAdvancedRLowAshColorCastCompensation2 = value;
                UCPropertyNotifyModel model = new UCPropertyNotifyModel()
                {
                    Index = 1,
                    RGBType = RGBType.B,
                    StartBitIndex = 13,
                    EndBitIndex = 11,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>() { model });
                RaisePropertyChanged("BAdvancedRLowAshColorCastCompensation2");
            }
        }

        /// <summary>
        /// 高级R控制色偏压制
        /// </summary>
        public byte RAdvancedRLowAshColorCastCompensation3
        {
            get { return _rAdvancedRLowAshColorCastCompensation3; }
            set
            {
                if (_rAdvancedRLowAshColorCastCompensation3 == value)
                    return;
                _rAdvancedRLowAshColorCastCompensation3 = value;
                // The third advanced value sits in group 3, bits 4 to 0, the lowest five bits of
                // that word.
                UCPropertyNotifyModel model = new UCPropertyNotifyModel()
                {
                    Index = 3,
                    RGBType = RGBType.R,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>() { model });
                RaisePropertyChanged("RAdvancedRLowAshColorCastCompensation3");
            }
        }

        /// <summary>
        /// 高级R控制色偏压制
        /// </summary>
        public byte GAdvancedRLowAshColorCastCompensation3
        {
            get { return _gAdvancedRLowAshColorCastCompensation3; }
            set
            {
                if (_gAdvancedRLowAshColorCastCompensation3 == value)
                    return;
                _gAdvancedRLowAshColorCastCompensation3 = value;

                UCPropertyNotifyModel model = new UCPropertyNotifyModel()
                {
                    Index = 3,
                    RGBType = RGBType.G,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>() { model });
                RaisePropertyChanged("GAdvancedRLowAshColorCastCompensation3");
            }
        }

        /// <summary>
        /// 高级R控制色偏压制
        /// </summary>
        public byte BAdvancedRLowAshColorCastCompensation3
        {
            get { return _bAdvancedRLowAshColorCastCompensation3; }
            set
            {
                if (_bAdvancedRLowAshColorCastCompensation3 == value)
                    return;
                _bAdvancedRLowAshColorCastCompensation3 = value;
                UCPropertyNotifyModel model = new UCPropertyNotifyModel()
                {
                    Index = 3,
                    RGBType = RGBType.B,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>() { model });

                RaisePropertyChanged("BAdvancedRLowAshColorCastCompensation3");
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
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                // The gain occupies group 0 bits 5 to 0, so 0 to 63, the same span as the step
                // table and the limits set in GetGainInfo.
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0,
                    RGBType = RGBType.R,
                    StartBitIndex = 5,
                    EndBitIndex = 0,
                    Value = value
                });
                this.UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("RCurrentGain");

                // The sync copy runs after this channel's own notification, and the equality guard
                // in each setter ends the chain. Example with sync on and all gains at 0: setting
                // R to 10 notifies R. G then becomes 10 and notifies, and G's copy back to R stops
                // at the guard. B becomes 10 and notifies. R's own later write to B also stops, so
                // three notifications are sent in all.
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
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0,
                    RGBType = RGBType.G,
                    StartBitIndex = 5,
                    EndBitIndex = 0,
                    Value = value
                });
                this.UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("GCurrentGain");

                // Same mirroring as RCurrentGain, here starting from green.
                if (SynAdjustEnable)
                {
                    RCurrentGain = value;
                    BCurrentGain = value;
                }
            }
        }

        /// <summary>
        /// 是否为失效灯珠消隐(RGB)
        /// </summary>
        public bool FailureLEDEliminationEn
        {
            get => _failureLEDEliminationEn;
            set
            {
                if (_failureLEDEliminationEn == value)
                    return;
                _failureLEDEliminationEn = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                // One notification covers the whole flag, on the GCLK_CLK_INPUT channel at bit 13
                // of group 0, instead of one notification per colour.
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0,
                    RGBType = RGBType.GCLK_CLK_INPUT,
                    StartBitIndex = 13,
                    EndBitIndex = 13,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("FailureLEDEliminationEn");
            }
        }

        /// <summary>
        /// The blue gain follows the same field layout and sync rules as RCurrentGain.
        /// </summary>
        public ushort BCurrentGain
        {
            get { return _bCurrentGain; }
            set
            {
                if (value == _bCurrentGain)
                    return;
                _bCurrentGain = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0,
                    RGBType = RGBType.B,
                    StartBitIndex = 5,
                    EndBitIndex = 0,
                    Value = value
                });
                this.UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("BCurrentGain");

                // Mirrors to R and G, so with sync on the last gain written decides all three.
                if (SynAdjustEnable)
                {
                    RCurrentGain = value;
                    GCurrentGain = value;
                }
            }
        }

        public byte RDislodgeBadPointsGrade
        {
            get { return _rDislodgeBadPointsGrade; }
            set
            {
                if(_rDislodgeBadPointsGrade == value)
                    return;
                _rDislodgeBadPointsGrade = value;
                // Group 4, bits 7 to 5: three bits holding 0 to 7. When group 4 is loaded,
                // SetUCPropertyValue also copies these grades to every view model in ListTransfer.
                UCPropertyNotifyModel model = new UCPropertyNotifyModel()
                {
                    Index = 4,
                    RGBType = RGBType.R,
                    StartBitIndex = 7,
                    EndBitIndex = 5,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>() { model });
                RaisePropertyChanged("RDislodgeBadPointsGrade");
            }
        }

        public byte GDislodgeBadPointsGrade
        {
            get { return _gDislodgeBadPointsGrade; }
            set
            {
                if(_gDislodgeBadPointsGrade == value)
                    return;
                _gDislodgeBadPointsGrade = value;

                UCPropertyNotifyModel model = new UCPropertyNotifyModel()
                {
                    Index = 4,
                    RGBType = RGBType.G,
                    StartBitIndex = 7,
                    EndBitIndex = 5,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>() { model });
                RaisePropertyChanged("GDislodgeBadPointsGrade");
            }
        }

        public byte BDislodgeBadPointsGrade 
        {
            get { return _bDislodgeBadPointsGrade; }
            set
            {
                if(_bDislodgeBadPointsGrade == value)
                    return;

                _bDislodgeBadPointsGrade = value;
                UCPropertyNotifyModel model = new UCPropertyNotifyModel()
                {
                    Index = 4,
                    RGBType = RGBType.B,
                    StartBitIndex = 7,
                    EndBitIndex = 5,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>() { model });
                RaisePropertyChanged("BDislodgeBadPointsGrade");
            }
        }

        /// <summary>
        /// 初始化第一个扫描消隐
        /// </summary>
        private void InitFirstSweepDimFirstCollection()
        {
            // Clearing first lets the method run again without duplicating entries.
            this.RedFirstSweepDimFirstCollection.Clear();
            this.GreenFirstSweepDimFirstCollection.Clear();
            this.BlueFirstSweepDimFirstCollection.Clear();

            // 32 entries, 0 to 31, one for each value of the 5-bit field at bits 14 to 10.
            for (int i = 0; i < 32; i++)
            {
                this.RedFirstSweepDimFirstCollection.Add((byte)i);
                this.GreenFirstSweepDimFirstCollection.Add((byte)i);
                this.BlueFirstSweepDimFirstCollection.Add((byte)i);
            }
        }

        /// <summary>
        /// Toggling this changes only later gain writes. Gains already set stay unequal until one
        /// of them is written again.
        /// </summary>
        public bool SynAdjustEnable
        {
            get
            {
                return synAdjustEnable;
            }

            set
            {
                if (value == synAdjustEnable)
                    return;

                synAdjustEnable = value;
                RaisePropertyChanged("SynAdjustEnable");
            }
        }

        public UC_MBI5251_ND_ExtendViewModel()
        {
            // The backing field is always null at this point in construction, so the 64-step table
            // is always built here.
            if (CurrentGainStepInfo == null)
            {
                CurrentGainStepInfo = CreateDefineCurrentGainStepInfo();
            }

            // This must run before any first-sweep setter is used, because an empty allowed list
            // rejects every value.
            InitFirstSweepDimFirstCollection();
        }

        /// <summary>
        /// The finalizer drops the same three references as ClearReferences.
        /// </summary>
        ~UC_MBI5251_ND_ExtendViewModel()
        {
            this.RegisterList = null;
            this.UCPropertyNotify = null;
            this.ListTransfer = null;
        }

        /// <summary>
        /// 获取当前档位信息
        /// </summary>
        /// <returns></returns>
        public CurrentGainStepInfo GetGainStepInfo()
        {
            // Returns the same instance that CurrentGainStepInfo exposes.
            return _currentGainStepInfo;
        }

        /// <summary>
        /// Fixed level 27 for each channel. In the step table that maps to (12.5 + 27/63 × 87.5) /
        /// 100 = (12.5 + 37.5) / 100 = 0.5.
        /// </summary>
        public DefaultGain GetDefaultGain()
        {
            return new DefaultGain()
            {
                RLevel = 27,
                GLevel = 27,
                BLevel = 27
            };
        }
        #region 命令

        /// <summary>
        /// 配置是否为失效灯珠消隐
        /// </summary>
        public RelayCommand ClickSetConfigLEDEliminationEn
        {
            get
            {
                // A new RelayCommand wrapping OnSetConfig is built on every read of this property.
                _clickSetConfigLEDEliminationEn = new RelayCommand(() => { OnSetConfig(); });
                return _clickSetConfigLEDEliminationEn;
            }
        }

        /// <summary>
        /// 恢复默认
        /// </summary>
        public RelayCommand BtnSettingDefault
        {
            get
            {
                if (_btnSettingDefault == null)
                {
                    // The lambda reads RegisterList when the command runs, so it restores whatever
                    // list SetAllRegisterToNormalMode stored last, or logs and stops if none was
                    // stored.
                    _btnSettingDefault = new RelayCommand(() =>
                    {
                        SetRegisterDefaultValue(RegisterList);
                    });
                }
                return _btnSettingDefault;
            }
        }
        #endregion

        /// <summary>
        /// Unpacks one register into the properties of its group. Each property setter then
        /// notifies UCPropertyNotify for every field that changed, so loading sends changes out by
        /// the same path as a user edit.
        /// </summary>
        public void SetUCPropertyValue(Register register)
        {
            if (register == null)
                return;
            // Index is one-based. Values of 0 or less are ignored, and the rest are shifted to the
            // zero-based group numbers used in every notification model.
            if (register.Index < 1)
                return;
            // Nothing is loaded until a register list is stored, which SetAllRegisterToNormalMode
            // does before calling here.
            if (this.RegisterList == null)
                return;
            int index = register.Index - 1;
            // Only groups 0, 1, 3 and 4 carry fields here. Group 2 and anything above 4 fall to
            // default and change nothing.
            switch (index)
            {
                case 0:
                    // A nonzero bit 14 in each colour word sets that channel's flag.
                    this.RGrayHorizontalStripesEliminateLow = UIntOperation.GetBitsValue(register.R, 14, 14) != 0;
                    
                    this.GGrayHorizontalStripesEliminateLow = UIntOperation.GetBitsValue(register.G, 14, 14) != 0;
                    
                    this.BGrayHorizontalStripesEliminateLow = UIntOperation.GetBitsValue(register.B, 14, 14) != 0;
                    
                    // With SynAdjustEnable on, each gain write mirrors to the others, so after
                    // these three lines all gains equal the blue field. For example, fields of
                    // R=5, G=6, B=7 end as 7, 7, 7.
                    this.RCurrentGain = (ushort)UIntOperation.GetBitsValue(register.R, 5, 0);
                    
                    this.GCurrentGain = (ushort)UIntOperation.GetBitsValue(register.G, 5, 0);
                    
                    this.BCurrentGain = (ushort)UIntOperation.GetBitsValue(register.B, 5, 0);
                    // The flag comes from bit 13 of the red word only.
                    FailureLEDEliminationEn = UIntOperation.GetBitsValue(register.R,13,13)!= 0;
                    // Pushes this flag to every control in ListTransfer so all pages show the same
                    // failure-LED setting. Each assignment there goes through the target's own
                    // setter and its notification.
                    if (ListTransfer != null)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            UserControl control =  ListTransfer[i].UC_Resister;
                            // Direct cast: a DataContext of another type throws
                            // InvalidCastException.
                            UC_MBI5251_ND_ExtendViewModel model = (UC_MBI5251_ND_ExtendViewModel)control.DataContext;

                            model.FailureLEDEliminationEn = this.FailureLEDEliminationEn;
                        }
                    }
                    break;
                case 1:
                    // Bits 4 to 1 of each colour word are read as a number from 0 to 15. For
                    // example, a red word of 0x001A (binary 11010) gives bits 1101, which is 13.
                    this.RLowAshColorCastCompensation = (byte)UIntOperation.GetBitsValue(register.R, 4, 1);

                    this.GLowAshColorCastCompensation = (byte)UIntOperation.GetBitsValue(register.G, 4, 1);

                    this.BLowAshColorCastCompensation = (byte)UIntOperation.GetBitsValue(register.B, 4, 1);

                    // Bits 13 to 11 are three bits, values 0 to 7.
                    this.RAdvancedRLowAshColorCastCompensation2 = (byte)UIntOperation.GetBitsValue(register.R, 13,
                        11);

                    this.GAdvancedRLowAshColorCastCompensation2 = (byte)UIntOperation.GetBitsValue(register.G, 13,
                        11);

                    this.BAdvancedRLowAshColorCastCompensation2 = (byte)UIntOperation.GetBitsValue(register.B, 13,
                        11);
                    break;
                case 3:
                    // Bits 14 to 10 are five bits, 0 to 31, and all of these are in the allowed
                    // lists the constructor fills.
                    this.RedFirstSweepElimination = (byte)UIntOperation.GetBitsValue(register.R, 14, 10);

                    this.GreenFirstSweepElimination = (byte)UIntOperation.GetBitsValue(register.G, 14, 10);

                    this.BlueFirstSweepElimination = (byte)UIntOperation.GetBitsValue(register.B, 14, 10);

                    this.RAdvancedRLowAshColorCastCompensation1 = (byte)UIntOperation.GetBitsValue(register.R, 9, 5);

                    this.GAdvancedRLowAshColorCastCompensation1 = (byte)UIntOperation.GetBitsValue(register.G, 9, 5);

                    this.BAdvancedRLowAshColorCastCompensation1 = (byte)UIntOperation.GetBitsValue(register.B, 9, 5);

                    this.RAdvancedRLowAshColorCastCompensation3 = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);

                    this.GAdvancedRLowAshColorCastCompensation3 = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);

                    this.BAdvancedRLowAshColorCastCompensation3 = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    break;
                case 4:
                    // Group 4 splits each colour word into bits 4 to 0 and bits 7 to 5.
                    this.RUnderEliminateGhost = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);

                    this.GUnderEliminateGhost = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);

                    this.BUnderEliminateGhost = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);

                    this.RDislodgeBadPointsGrade = (byte)UIntOperation.GetBitsValue(register.R, 7, 5);

                    this.GDislodgeBadPointsGrade = (byte)UIntOperation.GetBitsValue(register.G, 7, 5);

                    this.BDislodgeBadPointsGrade = (byte)UIntOperation.GetBitsValue(register.B, 7, 5);

                    // From this group, only the bad-point grades are shared with the other
                    // controls.
                    if (ListTransfer != null)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            UserControl control =  ListTransfer[i].UC_Resister;
                            UC_MBI5251_ND_ExtendViewModel model = (UC_MBI5251_ND_ExtendViewModel)control.DataContext;
                                
                            model.BDislodgeBadPointsGrade = this.BDislodgeBadPointsGrade;
                            model.GDislodgeBadPointsGrade = this.GDislodgeBadPointsGrade;
                            model.RDislodgeBadPointsGrade = this.RDislodgeBadPointsGrade;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        public void UpdateDataFromRecvcard()
        {
        }

        /// <summary>
        /// Entry point for a full load. The list must be stored before the loop, because
        /// SetUCPropertyValue ignores registers while RegisterList is null.
        /// </summary>
        public void SetAllRegisterToNormalMode(List<Register> registers)
        {
            if (registers == null)
                return;
            if (registers.Count <= 0)
                return;
            RegisterList = registers;
            foreach (var register in registers)
            {
                // Registers are applied in list order; with sync on, the gains end as described in
                // SetUCPropertyValue.
                SetUCPropertyValue(register);
            }
        }

        /// <summary>
        /// Applies a saved gain state. The sync flag is set first so that, when it is on, each of
        /// the three writes mirrors to the others and the last one, blue, decides all three.
        /// </summary>
        public void SetGainInfo(GainInfo gainInfo)
        {
            if (gainInfo == null)
                return;
            // Keeps the reference so GetGainInfo later updates this same object.
            this._gainInfo = gainInfo;
            this.SynAdjustEnable = _gainInfo.IsSynAdjust;
            this.RCurrentGain = (ushort)_gainInfo.RGain;
            this.GCurrentGain = (ushort)_gainInfo.GGain;
            this.BCurrentGain = (ushort)_gainInfo.BGain;
        }

        /// <summary>
        /// Writes the live property values into the stored GainInfo and returns it, so a caller
        /// holding the object passed to SetGainInfo sees it change.
        /// </summary>
        public GainInfo GetGainInfo()
        {
            if (this._gainInfo == null)
                _gainInfo = new GainInfo();

            _gainInfo.IsSynAdjust = this.SynAdjustEnable;
            _gainInfo.RGain = this.RCurrentGain;
            _gainInfo.GGain = this.GCurrentGain;
            _gainInfo.BGain = this.BCurrentGain;
            // Range 0–63: the step table's 64 entries, the register field bits 5–0.
            _gainInfo.MaxGain = 63;
            _gainInfo.MinGain = 0;
            return _gainInfo;
        }

        /// <summary>
        /// Builds the 64-step table, mapping each register value from 0 to 63 to a gain fraction
        /// from 0.125 up to 1.0 in equal steps of 87.5/63 percent, about 1.39 percent each.
        /// </summary>
        public CurrentGainStepInfo CreateDefineCurrentGainStepInfo()
        {
            CurrentGainStepInfo info = new CurrentGainStepInfo();

            info.TotalStep = 64;
            for (int i = 0; i < info.TotalStep; i++)
            {
                RegistorGainMapping mapping = new RegistorGainMapping();
                mapping.RegistorValue = (byte)i;
                // Linear map: i = 0 gives 12.5 / 100 = 0.125, i = 63 gives (12.5 + 87.5) / 100 =
                // 1.0, and i = 31 gives about (12.5 + 43.06) / 100 ≈ 0.556.
                mapping.CurrentGain = (12.5f + (i / 63.0f) * 87.5f) / 100.0f;

                // Entries are keyed by i, the same value stored in RegistorValue.
                info.GainStepMapping.Add(i, mapping);
            }

            return info;
        }
        #region  UI Binding

        /// <summary>
        /// Sends the failure-LED setting and related data to the scan board in a fixed order: three
        /// parameter packets, every register group of the selected chip, the combined bad-point
        /// data, a one-byte write chosen by the flag, and, only when the flag is on, a last
        /// one-byte write after a short wait. Only the first three packets end the method on
        /// failure, and a result message appears only when the flag is on.
        /// </summary>
        private void OnSetConfig()
        {
            // Without an accessor, nothing is sent.
            if (SendScanBoardParameters.Instance.Accessor == null)
                return;
            // Three six-byte packets that differ only in their first byte; the last byte is filled
            // from the flag below.
            byte[][] bytesArr = new byte[][]
            {
                new byte[] { 1, 0, 0, 0x1B, 0xDF, 0 },
                new byte[] { 3, 0, 0, 0x1B, 0xDF, 0 },
                new byte[] { 5, 0, 0, 0x1B, 0xDF, 0 },
            };
            // The last byte becomes 0x20 when the flag is on and 0 when it is off, the same for
            // all three packets.
            bytesArr[0][5] = (byte)(this.FailureLEDEliminationEn ? 0x20 : 0);
            bytesArr[1][5] = (byte)(this.FailureLEDEliminationEn ? 0x20 : 0);
            bytesArr[2][5] = (byte)(this.FailureLEDEliminationEn ? 0x20 : 0);
            foreach (var bytses in bytesArr)
            {
                // Sent one at a time. The first failure ends the whole method, so the later
                // packets, register groups and bad-point data are not sent.
                var result = SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
                {
                    ScanboardAddr = 0x10000B5,
                    DataThree = bytses
                });
                if (result != PackageResult.Success)
                {
                    // Shows the failure text in a wait splash, blocks this thread for one second,
                    // then closes the splash.
                    Splasher.Status = LangStrResource.ModeBase.GetLangStrEx("发送失败，请检查设备连接状态！",
                        "Device_SendFialPleaseLink");
                    Splasher.Show(typeof(WaitWindow));
                    Thread.Sleep(1000);
                    Splasher.Close();
                    return;
                }
            }

            // Reads the register groups of the chip selected on the shared receiver card. The cast
            // throws if that chip is not of this chip's capability type.
            var registerModels =
                ((ChipAbstract<Chip_MBI5251_ND_Capability>)CommonConstValue.Instance.ReceiverCardInstance.ChipList[
                    CommonConstValue.Instance.ReceiverCardInstance.SelectChipModelIndex])
                .Register;

            for (int i = 0; i < registerModels.Count; i++)
            {
                // Each group goes to its own address, 0x2000 apart: group 0 at 0x37000000, group 1
                // at 0x37002000, group 2 at 0x37004000.
                SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
                {
                    ScanboardAddr = (uint)(0x37000000 + (i * 0x2000)),
                    DataThree = ChipRegisterHelper.GetSpecialGroupBytes(registerModels[i].Registers)
                });
            }

            // This second guard also requires a selected chip before the bad-point data is
            // gathered.
            if (SendScanBoardParameters.Instance.Accessor == null || ChipCommon.ConstValue.NowSelectChipCommon == null)
                return;
            var badPointArr = ChipHelper.GetBadPoint();
            // All arrays from GetBadPoint are joined end to end into one buffer. For lengths 3 and
            // 5, the total is 8 and the second array starts at offset 3.
            int totalLength = badPointArr.Sum(arr => arr.Length);
            byte[] combinedArr = new byte[totalLength];

            int offset = 0;
            foreach (var arr in badPointArr)
            {
                Buffer.BlockCopy(arr, 0, combinedArr, offset, arr.Length);
                offset += arr.Length;
            }


            // The result is kept and, when the flag is on, checked together with the last write
            // further down.
            var result1 = SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
            {
                ScanboardAddr = 0x37204C00,
                DataThree = combinedArr
            });
            // One byte whose value depends on the flag, sent whether the flag is on or off.
            SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
            {
                ScanboardAddr = 0x20001A9,
                DataThree = new byte[1] { (byte)(this.FailureLEDEliminationEn ? 0x55 : 0x54) }
            });
            // The extra write and any message happen only when the flag is on; with it off, the
            // method ends without a message.
            if (this.FailureLEDEliminationEn)
            {
                // A 50 ms pause between the flag byte above and this last write.
                Thread.Sleep(50);
                PackageResult result =
                    SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
                    {
                        ScanboardAddr = 0x100009E,
                        DataThree = new byte[1] { (byte)(0x02) }
                    });
                // Success needs both the bad-point send and this last write to succeed.
                if (result != PackageResult.Success || result1 != PackageResult.Success)
                {
                    NovaMessageBox.ShowError(LangStrResource.ModeBase.GetLangStrEx("去除坏点失败", "Chip_RemoveFail"));
                    return;
                }
                else
                {
                    NovaMessageBox.ShowSuccess(LangStrResource.ModeBase.GetLangStrEx("去除坏点成功", "Chip_RemoveSuccess"));
                    return;
                }
            }
        }


        /// <summary>
        /// Restores default register values for the chip type of the first module, while keeping
        /// the scan settings and current fields read from the registers as they are now.
        /// </summary>
        private void SetRegisterDefaultValue(List<Register> registers)
        {
            if (registers == null || registers.Count == 0)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "5251_ND芯片RegisterList为空",
                    Content = "Function = OnRestoreDefault",
                    ErrLevel = ErrLevel.Error
                });
                return;
            }

            // The driver chip type of the first module picks which default receiver card to load,
            // so ModuleInfos must hold at least one entry.
            int flagScanNum = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
            ReceiverCard card = FourthChipLoader.GetFourthGenerationReceiverCard(ModuleChipTypeHelpher.Parse(flagScanNum));
            if (card == null)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "5251_ND芯片未拿到默认接收卡对象",
                    Content = "Function = SetRegisterDefaultValue",
                    ErrLevel = ErrLevel.Error
                });
                return;
            }


            //逆扫寄存器
            int scanType =
                (int)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0]
                    .ScanType;
            // These reads index positions 0 to 4 directly, so the list needs at least five
            // registers. A shorter non-empty list throws ArgumentOutOfRangeException.
            uint revertedScan = UIntOperation.GetBitsValue(registers[1].R, 10, 10);
            uint brightCorrect = UIntOperation.GetBitsValue(registers[0].R, 7, 6);
            uint ScrambledBrightness = UIntOperation.GetBitsValue(registers[1].R, 9, 9);

            //电流档位
            int currentVRed = (int)UIntOperation.GetBitsValue(registers[0].V, 6, 0);
            // The current fields are saved here, before the defaults overwrite them, and are
            // written back further down.
            int currentVBlue = (int)UIntOperation.GetBitsValue(registers[1].V, 6, 0);
            uint currentVGroupRed = UIntOperation.GetBitsValue(registers[2].V, 7, 0);
            uint currentVGroupGreen = UIntOperation.GetBitsValue(registers[3].V, 7, 0);
            uint currentVGroupBlue = UIntOperation.GetBitsValue(registers[4].V, 7, 0);

            var defaultRegs = card.ConstData.ChipRegisterGroups;
            // Only positions present in both lists are replaced. With 6 registers and 5 defaults,
            // the sixth register keeps its value.
            int len = Math.Min(registers.Count, defaultRegs.Length);
            for (int i = 0; i < len; i++)
            {
                registers[i].R = defaultRegs[i].Red;
                registers[i].G = defaultRegs[i].Green;
                registers[i].B = defaultRegs[i].Blue;
                // The V of every register takes the VRed default of the same position.
                registers[i].V = defaultRegs[i].VRed;
            }

            //逆扫寄存器
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.GCLK_CLK_INPUT, 0, 10, 8,
                (byte)scanType);
            // Writing the saved fields after the default copy is what preserves them; reversing
            // these steps would lose them to the defaults.
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.GCLK_CLK_INPUT, 1, 10, 10,
                (byte)revertedScan);
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.GCLK_CLK_INPUT, 0, 7, 6,
                (byte)brightCorrect);
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.GCLK_CLK_INPUT, 1, 9, 9,
                (byte)ScrambledBrightness);

            //电流档位
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.V, 0, 6, 0,
                (byte)currentVRed);
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.V, 1, 6, 0,
                (byte)currentVBlue);
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.V, 2, 7, 0,
                (byte)currentVGroupRed);
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.V, 3, 7, 0,
                (byte)currentVGroupGreen);
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.V, 4, 7, 0,
                (byte)currentVGroupBlue);

            // Reloads every register into the properties, which also sends a notification for each
            // field that changed.
            foreach (var register in registers)
            {
                SetUCPropertyValue(register);
            }

            NovaMessageBox.Show(
                LangStrResource.ModeBase.GetLangStrEx("恢复默认值成功!", "Chip_RestoreDefaultSuccess"));
        }
        #endregion

        #region 清理对象

        /// <summary>
        /// 关闭窗口时清空该ViewModel释放引用
        /// </summary>
        public void ClearReferences()
        {
            // These are the same three references the finalizer drops. After this,
            // SetUCPropertyValue ignores every register until a new list is stored.
            RegisterList = null;
            UCPropertyNotify = null;
            ListTransfer = null;
        }
        #endregion
    }
}
