using ChipCommon;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Common.Controls;
using Common.Log;
using Common.Params;
using Common.Public;
using Common.SmartSetting.Options;
using Controls.MessageBox;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using LangStrResource;
using Newtonsoft.Json;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ChipCommonData;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Object.XxController;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommonData.Helper;
using Nova.PDLayer.Plugins.ChipsLoader;
using Nova.SampleFrameWork.UI.Wpf.Converters;
using Nova.SampleFrameWork.Common.Extends;
using ProtocalLibComomon;
using Singleton;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ThirdGenProtocolLib;
using SI.ControllerMode;
using SI.ControllerMode.Equipment;
using System.Threading;
using System.Windows.Controls;
using ScanBoardAccessor;

namespace Chip_ICND2069S_Pro.ExtendProperties
{
    /// <summary>
    /// 2069S芯片特殊功能界面
    /// </summary>
    public class UC_ICND2069S_ExtendViewModel : ViewModelBase, IUCPropertyNotify, IDisposable, IChipCurrentGain
    {

        #region --变量--
        /// <summary>
        /// Set by the first Dispose call so that later calls do nothing; no other resource is
        /// released through it.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// Read once from the shared constant instance when this object is built; the
        /// EnableToRemoveBadPoints setter writes its flag here after a null check.
        /// </summary>
        private readonly ReceiverCard _receiverCard = CommonConstValue.Instance.ReceiverCardInstance;

        /// <summary>
        /// Cached by SetGainInfo, or created by GetGainInfo on first use, so both methods hand out
        /// one shared object.
        /// </summary>
        private GainInfo _gainInfo;
        /// <summary>
        /// Local flag with no register bit behind it; when true, each of the three current gain
        /// setters copies its value to the other two channels.
        /// </summary>
        private bool synAdjustEnable;
        /// <summary>
        /// Gain tables filled once by Init: the first maps register values 1 to 255, the second
        /// register values 0 to 171. GetGainStepInfo returns only the first.
        /// </summary>
        private CurrentGainStepInfo _gainStepInfo1;
        private CurrentGainStepInfo _gainStepInfo2;

        /// <summary>
        /// 标记是否需要锁定变化
        /// </summary>
        private bool _synAdjustEnableErr = false;

        /// <summary>
        /// Backing fields for the per-channel bit fields. Each setter below compares the new value
        /// with its field before notifying, so the field must always hold the last value sent or
        /// decoded, or an edit could be swallowed or sent twice.
        /// </summary>
        private byte _shadowEliminationLevelR;          //消影强度
        private byte _shadowEliminationLevelG;          //消影强度
        private byte _shadowEliminationLevelB;          //消影强度
        private byte _shadowEliminationTimeR;           //消影时间
        private byte _shadowEliminationTimeG;           //消影时间
        private byte _shadowEliminationTimeB;           //消影时间
        /// <summary>
        /// Several fields ending in R back values sent with RGBType.RGB in the notification, so one
        /// field stands for all three channels.
        /// </summary>
        private byte _lowAshUniformityR;                //保灰均匀性
        private byte _theFirstSweepDarkCompensationR;   //首行拉伸补偿
        private byte _theFirstSweepDarkCompensationG;   //首行拉伸补偿
        private byte _theFirstSweepDarkCompensationB;   //首行拉伸补偿
        private byte _theFirstSweepDarkCompensationTimeR;//首行扫描时间
        private byte _theFirstSweepDarkCompensationTimeG;//首行扫描时间
        private byte _theFirstSweepDarkCompensationTimeB;//首行扫描时间
        private bool _theFirstLineEnR;                   //首行扫描优化模块使能
        private bool _rCrossOptimization;               //跨导调整室内屏低灰偏色优化
        private bool _gCrossOptimization;               //跨导调整室内屏低灰偏色优化
        private bool _bCrossOptimization;               //跨导调整室内屏低灰偏色优化
        private bool _horizontalStripesImproveEn;        //缓解横纹使能
        private bool _enableCouplingR;                   //允许耦合参数调整使能
        /// <summary>
        /// Upper bound for the three 10-bit coupling values. It is rebuilt at the start of every
        /// SetUCPropertyValue call from register 12 bits 7 to 6 and register 5 bits 7 to 0, and
        /// stays 0 until that first call.
        /// </summary>
        private int _maxCoupling;       //上限
        /// <summary>
        /// Ten-bit values that the setters split when sending: the low byte goes to register 10 and
        /// the top two bits go to register 13 bits 7 to 6.
        /// </summary>
        private int _couplingToAdjust1A;        //调整耦合参数1
        private int _couplingToAdjust1G;        //调整耦合参数1
        private int _couplingToAdjust1B;        //调整耦合参数1
        private bool _enableCouplingToAdjust2R;//调整耦合参数2使能
        private bool _enableCouplingToAdjust2G;//调整耦合参数2使能
        private bool _enableCouplingToAdjust2B;//调整耦合参数2使能
        private byte _couplingToAdjust2A;      //调整耦合参数2
        private byte _couplingToAdjust2G;      //调整耦合参数2
        private byte _couplingToAdjust2B;      //调整耦合参数2
        private byte _LowAshColorCastCompensationFron1R;    //低灰偏色补偿前参数1
        private byte _LowAshColorCastCompensationFron1G;    //低灰偏色补偿前参数1
        private byte _LowAshColorCastCompensationFron1B;    //低灰偏色补偿前参数1
        private byte _LowAshColorCastCompensationFron2R;    //低灰偏色补偿前参数2
        private byte _LowAshColorCastCompensationFron2G;    //低灰偏色补偿前参数2
        private byte _LowAshColorCastCompensationFron2B;    //低灰偏色补偿前参数2
        private byte _lowAshColorCastCompensation1R;        //低灰偏色补偿参数1
        private byte _lowAshColorCastCompensation1G;        //低灰偏色补偿参数1
        private byte _lowAshColorCastCompensation1B;        //低灰偏色补偿参数1
        private byte _lowAshColorCastCompensation2R;        //低灰偏色补偿参数2
        private byte _lowAshColorCastCompensation2G;        //低灰偏色补偿参数2
        private byte _lowAshColorCastCompensation2B;        //低灰偏色补偿参数2
        private byte _lowAshColorCastCompensation3R;        //低灰偏色补偿参数3
        private byte _lowAshColorCastCompensation3G;        //低灰偏色补偿参数3
        private byte _lowAshColorCastCompensation3B;        //低灰偏色补偿参数3
        private byte _lowAshColorCastCompensation4R;        //低灰偏色补偿参数4
        private byte _lowAshColorCastCompensation4G;        //低灰偏色补偿参数4
        private byte _lowAshColorCastCompensation4B;        //低灰偏色补偿参数4
        private byte _lowAshColorCastCompensation5R;        //低灰偏色补偿参数5
        private byte _lowAshColorCastCompensation5G;        //低灰偏色补偿参数5
        private byte _lowAshColorCastCompensation5B;        //低灰偏色补偿参数5
        private byte _slowlyOpenR;   //慢开启1
        private byte _slowlyOpenG;   //慢开启1
        private byte _slowlyOpenB;   //慢开启1
        private bool _slowlyOpenEnableR;     //慢开启1使能
        private bool _slowlyOpenEnableG;     //慢开启1使能
        private bool _slowlyOpenEnableB;     //慢开启1使能
        private byte _kneeVoltageR;      //开启段电压
        private byte _kneeVoltageG;      //开启段电压
        private byte _kneeVoltageB;      //开启段电压
        private bool _testGainEnR;       //低灰调试档位开关
        private ObservableCollection<ComboBoxDataSet> _electricityAmendR_ItemSource;    //盲亮修正
        /// <summary>
        /// Combo index 0 to 2. The register field holds the index plus 3, so 0, 1 and 2 go out as
        /// 3, 4 and 5.
        /// </summary>
        private byte _electricityAmendR;        
        private ObservableCollection<ComboBoxDataSet> _electricityAmendG_ItemSource; 
        private byte _electricityAmendG;
        private ObservableCollection<ComboBoxDataSet> _electricityAmendB_ItemSource;
        private byte _electricityAmendB;
        /// <summary>
        /// Combo value 0 to 2 built from three bits: register 17 bits 4 and 2, and register 28 bit
        /// 7.
        /// </summary>
        private int _blackEnergySavingR;//黑灰节能
        private byte _blackEnergySavingRLow;
        private byte _blackEnergySavingRMid;
        private byte _blackEnergySavingRHigh;
        /// <summary>
        /// Combo index 0 to 2, used to index the two reverseMapping0x10 arrays.
        /// </summary>
        private int _highRefreshModeR;  //刷新率提升
        private ObservableCollection<ComboBoxDataSet> _highRefreshMode_ItemSource = new ObservableCollection<ComboBoxDataSet>();
        /// <summary>
        /// Decodes register 14 bits 7 to 5 into the uniformity combo index; for example, raw 0x04
        /// gives index 2. Raw codes 1 and 6 have no key, so TryGetValue leaves the index at 0.
        /// </summary>
        private readonly Dictionary<byte, byte> mapping = new Dictionary<byte, byte>()
        {
            {0x00,0x00 },{0x02,0x01 },{0x04,0x02 },{0x03,0x03 },{0x05,0x04 },{0x07,0x05 },
        };
        /// <summary>
        /// Inverse of mapping, indexed by combo position: index 2 sends 0x04 and index 5 sends
        /// 0x07. mapping[reverseMapping[i]] equals i for every i from 0 to 5, so a sent index
        /// decodes back to itself.
        /// </summary>
        private readonly byte[] reverseMapping = { 0x00, 0x02, 0x04, 0x03, 0x05, 0x07 };
        /// <summary>
        /// Decodes register 58 bits 6 to 4: raw 3, 4 and 5 become combo indexes 0, 1 and 2. Any
        /// other raw value has no key and yields 0.
        /// </summary>
        private readonly Dictionary<byte, byte> ElectricityAmendRmapping = new Dictionary<byte, byte>()
        {
            {0x03,0x00 },{0x04,0x01 },{0x05,0x02 }
        };
        /// <summary>
        /// Bit 2 of register 14 for refresh modes 0, 1 and 2. Together with the next array this
        /// gives the pairs (0,0), (1,0) and (1,1), which case 14 of SetUCPropertyValue decodes back
        /// into the mode.
        /// </summary>
        private readonly byte[] reverseMapping0x10_2 = new byte[] { 0, 1, 1 };
        /// <summary>
        /// Bit 0 of register 14 for refresh modes 0, 1 and 2.
        /// </summary>
        private readonly byte[] reverseMapping0x10_0 = new byte[] { 0, 0, 1 };
        /// <summary>
        /// The gain properties hold the register 40 value minus one; the setters add one back when
        /// notifying.
        /// </summary>
        private byte _rCurrentGain;      //亮度调节
        private byte _gCurrentGain;      //亮度调节
        private byte _bCurrentGain;      //亮度调节
        /// <summary>
        /// Error values carried in the V field of registers 2, 3 and 4 for red, green and blue.
        /// </summary>
        private byte _rCurrentGainErr;     //误差调节
        private byte _gCurrentGainErr;     //误差调节
        private byte _bCurrentGainErr;     //误差调节
        /// <summary>
        /// Holds 0 or 1. It is sent as 110 or 126 to register 26, and only 126 decodes back to 1.
        /// </summary>
        private int _iref;               //外部电流调节
        private bool _enableToRemoveBadPoints;
        private RelayCommand _checkSettingConfig;
        private RelayCommand _btnSettingConfig;
        private RelayCommand _btnRestoreDefault;
        /// <summary>
        /// Reused package buffer, created on first use by SendBadPointICparam and cleared after
        /// each send.
        /// </summary>
        private List<IPackage> listPackage = null;
        private ObservableCollection<ComboBoxDataSet> _blackScreenEnergySavingR_ItemSource = new ObservableCollection<ComboBoxDataSet>();
        private ObservableCollection<ComboBoxDataSet> _irefGain_ItemSource;

        #endregion

        /// <summary>
        /// Chip registers read and written by position. Members index it directly at positions such
        /// as 5, 12, 13, 17, 28, 43, 44, 45 and 46, so it must be set, and long enough, before
        /// decoding or running the commands.
        /// </summary>
        public List<Register> RegisterList { get; set; }
        /// <summary>
        /// Other panels whose view DataContext is cast to this same type. SetUCPropertyValue copies
        /// some shared values into them, and a DataContext of another type throws at the cast.
        /// </summary>
        public List<RegisterModel> ListTransfer { get; set; }

        /// <summary>
        /// 事件，当修改值的时候触发
        /// </summary>
        [JsonIgnore]
        public Action<List<UCPropertyNotifyModel>> UCPropertyNotify { get; set; }

        /// <summary>
        /// 属性，灰度表1
        /// </summary>
        public CurrentGainStepInfo GainStepInfo1
        {
            get => _gainStepInfo1;
            set
            {
                // Unlike the register-backed properties there is no equality check here, so every
                // assignment raises PropertyChanged.
                _gainStepInfo1 = value;
                RaisePropertyChanged("GainStepInfo1");
            }
        }

        /// <summary>
        /// 属性，灰度表2
        /// </summary>
        public CurrentGainStepInfo GainStepInfo2
        {
            get => _gainStepInfo2;
            set
            {
                _gainStepInfo2 = value;
                RaisePropertyChanged("GainStepInfo2");
            }
        }

        /// <summary>
        /// 属性，RGB同步调整电流
        /// </summary>
        public bool SynAdjustEnable
        {
            get => synAdjustEnable;
            set
            {
                // Changing this flag sends nothing to the chip; it only decides whether
                // RCurrentGain, GCurrentGain and BCurrentGain copy each other.
                synAdjustEnable = value;
                RaisePropertyChanged("SynAdjustEnable");
            }
        }

        /// <summary>
        /// 属性，消影强度
        /// </summary>
        public byte ShadowEliminationLevelR
        {
            get => _shadowEliminationLevelR;
            set
            {
                // Returning on an equal value keeps a decoded value that matches the cache from
                // being sent again. It also ends the chain of calls between linked setters such as
                // the current gain ones.
                if (value == _shadowEliminationLevelR)
                {
                    return;
                }

                _shadowEliminationLevelR = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                // Bits 4 to 0 of register 28 for red. The value goes out as it is, with no masking
                // to five bits in this class. Throughout, StartBitIndex is the high bit and
                // EndBitIndex the low bit.
                transfer.Add(new UCPropertyNotifyModel() { Index = 28, RGBType = RGBType.R, StartBitIndex = 4, EndBitIndex = 0, Value = value });
                // In every setter here the notification goes out before PropertyChanged is raised.
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("ShadowEliminationLevelR");
            }
        }

        /// <summary>
        /// 属性，消影强度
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
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                // The same field for green: register 28, bits 4 to 0.
                transfer.Add(new UCPropertyNotifyModel() { Index = 28, RGBType = RGBType.G, StartBitIndex = 4, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("ShadowEliminationLevelG");
            }
        }

        /// <summary>
        /// 属性，消影强度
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
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 28, RGBType = RGBType.B, StartBitIndex = 4, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("ShadowEliminationLevelB");
            }
        }

        /// <summary>
        /// 属性，消影时间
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
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                // Register 11 bits 5 to 0, a six-bit field, sent per channel.
                transfer.Add(new UCPropertyNotifyModel() { Index = 11, RGBType = RGBType.R, StartBitIndex = 5, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("ShadowEliminationTimeR");
            }
        }

        /// <summary>
        /// 属性，消影时间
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
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 11, RGBType = RGBType.G, StartBitIndex = 5, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("ShadowEliminationTimeG");
            }
        }

        /// <summary>
        /// 属性，消影时间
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
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 11, RGBType = RGBType.B, StartBitIndex = 5, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("ShadowEliminationTimeB");
            }
        }

        /// <summary>
        /// 属性，保灰均匀性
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
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                // The combo index is translated through reverseMapping before sending: index 2
                // sends 0x04, which lands as 100 in bits 7 to 5 of register 14. An index above 5
                // throws IndexOutOfRangeException.
                transfer.Add(new UCPropertyNotifyModel() { Index = 14, RGBType = RGBType.RGB, StartBitIndex = 7, EndBitIndex = 5, Value = reverseMapping[(int)value] });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("LowAshUniformity");
            }
        }

        /// <summary>
        /// 属性，首行拉伸补偿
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
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                // Register 23 holds a seven-bit field, bits 6 to 0, sent per channel.
                transfer.Add(new UCPropertyNotifyModel() { Index = 23, RGBType = RGBType.R, StartBitIndex = 6, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("TheFirstSweepDarkCompensationR");
            }
        }

        /// <summary>
        /// 属性，首行拉伸补偿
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
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 23, RGBType = RGBType.G, StartBitIndex = 6, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("TheFirstSweepDarkCompensationG");
            }
        }

        /// <summary>
        /// 属性，首行拉伸补偿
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
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 23, RGBType = RGBType.B, StartBitIndex = 6, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("TheFirstSweepDarkCompensationB");
            }
        }

        /// <summary>
        /// 属性，首行扫描时间
        /// </summary>
        public byte TheFirstSweepDarkCompensationTimeR
        {
            get => _theFirstSweepDarkCompensationTimeR;
            set
            {
                if (value == _theFirstSweepDarkCompensationTimeR)
                {
                    return;
                }

                _theFirstSweepDarkCompensationTimeR = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                // Register 12 bits 5 to 0 per channel; bits 7 to 6 of the same register are read
                // for MaxCoupling.
                transfer.Add(new UCPropertyNotifyModel() { Index = 12, RGBType = RGBType.R, StartBitIndex = 5, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("TheFirstSweepDarkCompensationTimeR");
            }
        }

        /// <summary>
        /// 属性，首行扫描时间
        /// </summary>
        public byte TheFirstSweepDarkCompensationTimeG
        {
            get => _theFirstSweepDarkCompensationTimeG;
            set
            {
                if (value == _theFirstSweepDarkCompensationTimeG)
                {
                    return;
                }

                _theFirstSweepDarkCompensationTimeG = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 12, RGBType = RGBType.G, StartBitIndex = 5, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("TheFirstSweepDarkCompensationTimeG");
            }
        }

        /// <summary>
        /// 属性，首行扫描时间
        /// </summary>
        public byte TheFirstSweepDarkCompensationTimeB
        {
            get => _theFirstSweepDarkCompensationTimeB;
            set
            {
                if (value == _theFirstSweepDarkCompensationTimeB)
                {
                    return;
                }

                _theFirstSweepDarkCompensationTimeB = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 12, RGBType = RGBType.B, StartBitIndex = 5, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("TheFirstSweepDarkCompensationTimeB");
            }
        }

        /// <summary>
        /// 属性，首行扫描优化模块使能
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
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                // Booleans are sent as 1 or 0 in a single bit; here that is register 34 bit 3,
                // tagged for all channels.
                transfer.Add(new UCPropertyNotifyModel() { Index = 34, RGBType = RGBType.RGB, StartBitIndex = 3, EndBitIndex = 3, Value = value == true ? 1 : 0 });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("TheFirstLineEn");
            }
        }

        /// <summary>
        /// 属性，跨导调整室内屏低灰偏色优化
        /// </summary>
        public bool RCrossOptimization
        {
            get => _rCrossOptimization;
            set
            {
                if (value == _rCrossOptimization)
                {
                    return;
                }

                _rCrossOptimization = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                // Register 7 bit 7 per channel; the low bits of the same register carry the
                // LowAshColorCastCompensationFron2 values.
                transfer.Add(new UCPropertyNotifyModel() { Index = 7, RGBType = RGBType.R, StartBitIndex = 7, EndBitIndex = 7, Value = value == true ? 1 : 0 });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("RCrossOptimization");
            }
        }

        /// <summary>
        /// 属性，跨导调整室内屏低灰偏色优化
        /// </summary>
        public bool GCrossOptimization
        {
            get => _gCrossOptimization;
            set
            {
                if (value == _gCrossOptimization)
                {
                    return;
                }

                _gCrossOptimization = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 7, RGBType = RGBType.G, StartBitIndex = 7, EndBitIndex = 7, Value = value == true ? 1 : 0 });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("GCrossOptimization");
            }
        }

        /// <summary>
        /// 属性，跨导调整室内屏低灰偏色优化
        /// </summary>
        public bool BCrossOptimization
        {
            get => _bCrossOptimization;
            set
            {
                if (value == _bCrossOptimization)
                {
                    return;
                }

                _bCrossOptimization = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 7, RGBType = RGBType.B, StartBitIndex = 7, EndBitIndex = 7, Value = value == true ? 1 : 0 });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("BCrossOptimization");
            }
        }

        /// <summary>
        /// 属性，缓解横纹使能
        /// </summary>
        public bool HorizontalStripesImproveEn {
            get => _horizontalStripesImproveEn; 
            set
            {
                if (_horizontalStripesImproveEn== value)
                {
                    return;
                }
                _horizontalStripesImproveEn= value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                // Register 17 bit 6, which shares the register with the black energy saving bits 4
                // and 2.
                transfer.Add(new UCPropertyNotifyModel() { Index = 17, RGBType = RGBType.RGB, StartBitIndex = 6, EndBitIndex = 6, Value = value == true ? 1 : 0 });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("HorizontalStripesImproveEn");
            }
        }

        /// <summary>
        /// 属性，允许耦合调整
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
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                // Register 30 bit 6, tagged for all channels.
                transfer.Add(new UCPropertyNotifyModel() { Index = 30, RGBType = RGBType.RGB, StartBitIndex = 6, EndBitIndex = 6, Value = value == true ? 1 : 0 });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("EnableCoupling");
            }
        }

        /// <summary>
        /// 属性，调整耦合参数1的最大值
        /// </summary>
        public int MaxCoupling
        {
            get
            {
                return _maxCoupling;
            }
            set
            {
                // No equality check and no notification: this bound exists only on this side and
                // is refreshed on every SetUCPropertyValue call.
                _maxCoupling = value;
                RaisePropertyChanged("MaxCoupling");
            }
        }

        /// <summary>
        /// 属性，调整耦合参数1
        /// </summary>
        public int CouplingToAdjust1R
        {
            get => _couplingToAdjust1A;
            set
            {
                if (value == _couplingToAdjust1A)
                {
                    return;
                }

                // The clamp runs after the equality check, so the stored value is at most
                // MaxCoupling. While MaxCoupling is still 0, any positive value is stored as 0.
                _couplingToAdjust1A = value;

                if (_couplingToAdjust1A > _maxCoupling)
                {
                    _couplingToAdjust1A = MaxCoupling;
                }

                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                // The 10-bit value is split in two: the low byte goes to register 10, and bits 9
                // to 8 go to register 13 bits 7 to 6. For 700 (0x2BC) the two parts are 188 (0xBC)
                // and 2.
                transfer.Add(new UCPropertyNotifyModel() { Index = 10, RGBType = RGBType.R, StartBitIndex = 7, EndBitIndex = 0, Value = (UInt16)((UInt16)_couplingToAdjust1A & 0x00FF) });
                transfer.Add(new UCPropertyNotifyModel() { Index = 13, RGBType = RGBType.R, StartBitIndex = 7, EndBitIndex = 6, Value = (UInt16)(((UInt16)_couplingToAdjust1A & 0x0300) >> 8) });

                // Both halves travel in one batch, so the subscriber receives the low and high
                // parts together.
                UCPropertyNotify?.Invoke(transfer);

                RaisePropertyChanged("CouplingToAdjust1R");
            }
        }

        /// <summary>
        /// 属性，调整耦合参数1
        /// </summary>
        public int CouplingToAdjust1G
        {
            get => _couplingToAdjust1G;
            set
            {
                if (value == _couplingToAdjust1G)
                {
                    return;
                }

                _couplingToAdjust1G = value;

                // Same clamp as for red, read through the MaxCoupling property.
                if (_couplingToAdjust1G > MaxCoupling)
                {
                    _couplingToAdjust1G = MaxCoupling;
                }

                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 10, RGBType = RGBType.G, StartBitIndex = 7, EndBitIndex = 0, Value = (UInt16)((UInt16)_couplingToAdjust1G & 0x00FF) });
                transfer.Add(new UCPropertyNotifyModel() { Index = 13, RGBType = RGBType.G, StartBitIndex = 7, EndBitIndex = 6, Value = (UInt16)(((UInt16)_couplingToAdjust1G & 0x0300) >> 8) });

                UCPropertyNotify?.Invoke(transfer);

                RaisePropertyChanged("CouplingToAdjust1G");
            }
        }

        /// <summary>
        /// 属性，调整耦合参数1
        /// </summary>
        public int CouplingToAdjust1B
        {
            get => _couplingToAdjust1B;
            set
            {
                if (value == _couplingToAdjust1B)
                {
                    return;
                }

                _couplingToAdjust1B = value;

                if (_couplingToAdjust1B > MaxCoupling)
                {
                    _couplingToAdjust1B = MaxCoupling;
                }

                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 10, RGBType = RGBType.B, StartBitIndex = 7, EndBitIndex = 0, Value = (UInt16)((UInt16)_couplingToAdjust1B & 0x00FF) });
                transfer.Add(new UCPropertyNotifyModel() { Index = 13, RGBType = RGBType.B, StartBitIndex = 7, EndBitIndex = 6, Value = (UInt16)(((UInt16)_couplingToAdjust1B & 0x0300) >> 8) });

                UCPropertyNotify?.Invoke(transfer);

                RaisePropertyChanged("CouplingToAdjust1B");
            }
        }

        /// <summary>
        /// 属性，调整耦合参数2使能
        /// </summary>
        public bool EnableCouplingToAdjust2R
        {
            get => _enableCouplingToAdjust2R;
            set
            {
                if (value == _enableCouplingToAdjust2R)
                {
                    return;
                }

                _enableCouplingToAdjust2R = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                // Register 29 bit 5 per channel.
                transfer.Add(new UCPropertyNotifyModel() { Index = 29, RGBType = RGBType.R, StartBitIndex = 5, EndBitIndex = 5, Value = value == true ? 1 : 0 });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("EnableCouplingToAdjust2R");
            }
        }

        /// <summary>
        /// 属性，调整耦合参数2使能
        /// </summary>
        public bool EnableCouplingToAdjust2G
        {
            get => _enableCouplingToAdjust2G;
            set
            {
                if (value == _enableCouplingToAdjust2G)
                {
                    return;
                }

                _enableCouplingToAdjust2G = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 29, RGBType = RGBType.G, StartBitIndex = 5, EndBitIndex = 5, Value = value == true ? 1 : 0 });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("EnableCouplingToAdjust2G");
            }
        }
        /// <summary>
        /// 属性，调整耦合参数2使能
        /// </summary>
        public bool EnableCouplingToAdjust2B
        {
            get => _enableCouplingToAdjust2B;
            set
            {
                if (value == _enableCouplingToAdjust2B)
                {
                    return;
                }

                _enableCouplingToAdjust2B = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 29, RGBType = RGBType.B, StartBitIndex = 5, EndBitIndex = 5, Value = value == true ? 1 : 0 });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("EnableCouplingToAdjust2B");
            }
        }

        /// <summary>
        /// 属性，调整耦合参数2
        /// </summary>
        public byte CouplingToAdjust2R
        {
            get => _couplingToAdjust2A;
            set
            {
                if (value == _couplingToAdjust2A)
                {
                    return;
                }

                _couplingToAdjust2A = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                // Register 41 bits 5 to 0 per channel; bit 6 of the same register is the
                // SlowlyOpenEnable flag.
                transfer.Add(new UCPropertyNotifyModel() { Index = 41, RGBType = RGBType.R, StartBitIndex = 5, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("CouplingToAdjust2R");
            }
        }

        /// <summary>
        /// 属性，调整耦合参数2
        /// </summary>
        public byte CouplingToAdjust2G
        {
            get => _couplingToAdjust2G;
            set
            {
                if (value == _couplingToAdjust2G)
                {
                    return;
                }

                _couplingToAdjust2G = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 41, RGBType = RGBType.G, StartBitIndex = 5, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("CouplingToAdjust2G");
            }
        }

        /// <summary>
        /// 属性，调整耦合参数2
        /// </summary>
        public byte CouplingToAdjust2B
        {
            get => _couplingToAdjust2B;
            set
            {
                if (value == _couplingToAdjust2B)
                {
                    return;
                }

                _couplingToAdjust2B = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 41, RGBType = RGBType.B, StartBitIndex = 5, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("CouplingToAdjust2B");
            }
        }

        /// <summary>
        /// 属性，低灰偏色补偿前参数1
        /// </summary>
        public byte LowAshColorCastCompensationFron1R
        {
            get => _LowAshColorCastCompensationFron1R;
            set
            {
                if (value == _LowAshColorCastCompensationFron1R)
                {
                    return;
                }

                _LowAshColorCastCompensationFron1R = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                // Register 33 bits 4 to 0 per channel.
                transfer.Add(new UCPropertyNotifyModel() { Index = 33, RGBType = RGBType.R, StartBitIndex = 4, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("LowAshColorCastCompensationFron1R");
            }
        }

        /// <summary>
        /// 属性，低灰偏色补偿前参数1
        /// </summary>
        public byte LowAshColorCastCompensationFron1G
        {
            get => _LowAshColorCastCompensationFron1G;
            set
            {
                if (value == _LowAshColorCastCompensationFron1G)
                {
                    return;
                }

                _LowAshColorCastCompensationFron1G = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 33, RGBType = RGBType.G, StartBitIndex = 4, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("LowAshColorCastCompensationFron1G");
            }
        }

        /// <summary>
        /// 属性，低灰偏色补偿前参数1
        /// </summary>
        public byte LowAshColorCastCompensationFron1B
        {
            get => _LowAshColorCastCompensationFron1B;
            set
            {
                if (value == _LowAshColorCastCompensationFron1B)
                {
                    return;
                }

                _LowAshColorCastCompensationFron1B = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 33, RGBType = RGBType.B, StartBitIndex = 4, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("LowAshColorCastCompensationFron1B");
            }
        }

        /// <summary>
        /// 属性，低灰偏色补偿前参数2
        /// </summary>
        public byte LowAshColorCastCompensationFron2R
        {
            get => _LowAshColorCastCompensationFron2R;
            set
            {
                if (value == _LowAshColorCastCompensationFron2R)
                {
                    return;
                }

                _LowAshColorCastCompensationFron2R = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                // Register 7 bits 3 to 0 per channel; bit 7 of this register is the cross
                // optimization flag.
                transfer.Add(new UCPropertyNotifyModel() { Index = 07, RGBType = RGBType.R, StartBitIndex = 3, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("LowAshColorCastCompensationFron2R");
            }
        }

        /// <summary>
        /// 属性，低灰偏色补偿前参数2
        /// </summary>
        public byte LowAshColorCastCompensationFron2G
        {
            get => _LowAshColorCastCompensationFron2G;
            set
            {
                if (value == _LowAshColorCastCompensationFron2G)
                {
                    return;
                }

                _LowAshColorCastCompensationFron2G = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 07, RGBType = RGBType.G, StartBitIndex = 3, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("LowAshColorCastCompensationFron2G");
            }
        }

        /// <summary>
        /// 属性，低灰偏色补偿前参数2
        /// </summary>
        public byte LowAshColorCastCompensationFron2B
        {
            get => _LowAshColorCastCompensationFron2B;
            set
            {
                if (value == _LowAshColorCastCompensationFron2B)
                {
                    return;
                }

                _LowAshColorCastCompensationFron2B = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 07, RGBType = RGBType.B, StartBitIndex = 3, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("LowAshColorCastCompensationFron2B");
            }
        }

        /// <summary>
        /// 属性，低灰偏色补偿参数1
        /// </summary>
        public byte LowAshColorCastCompensation1R
        {
            get => _lowAshColorCastCompensation1R;
            set
            {
                if (value == _lowAshColorCastCompensation1R)
                {
                    return;
                }

                _lowAshColorCastCompensation1R = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                // A 5-bit value split over two registers: bits 3 to 0 go to register 45 bits 3 to
                // 0, and bit 4 goes to register 44 bit 7. For 21 (binary 10101) the parts are 5
                // and 1.
                transfer.Add(new UCPropertyNotifyModel() { Index = 45, RGBType = RGBType.R, StartBitIndex = 3, EndBitIndex = 0, Value = (UInt16)((UInt16)value & 0x0F) });
                transfer.Add(new UCPropertyNotifyModel() { Index = 44, RGBType = RGBType.R, StartBitIndex = 7, EndBitIndex = 7, Value = (UInt16)(((UInt16)value & 0x10) >> 0x04) });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("LowAshColorCastCompensation1R");
            }
        }

        /// <summary>
        /// 属性，低灰偏色补偿参数1
        /// </summary>
        public byte LowAshColorCastCompensation1G
        {
            get => _lowAshColorCastCompensation1G;
            set
            {
                if (value == _lowAshColorCastCompensation1G)
                {
                    return;
                }

                _lowAshColorCastCompensation1G = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 45, RGBType = RGBType.G, StartBitIndex = 3, EndBitIndex = 0, Value = (UInt16)((UInt16)value & 0x0F) });
                transfer.Add(new UCPropertyNotifyModel() { Index = 44, RGBType = RGBType.G, StartBitIndex = 7, EndBitIndex = 7, Value = (UInt16)(((UInt16)value & 0x10) >> 0x04) });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("LowAshColorCastCompensation1G");
            }
        }

        /// <summary>
        /// 属性，低灰偏色补偿参数1
        /// </summary>
        public byte LowAshColorCastCompensation1B
        {
            get => _lowAshColorCastCompensation1B;
            set
            {
                if (value == _lowAshColorCastCompensation1B)
                {
                    return;
                }

                _lowAshColorCastCompensation1B = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 45, RGBType = RGBType.B, StartBitIndex = 3, EndBitIndex = 0, Value = (UInt16)((UInt16)value & 0x0F) });
                transfer.Add(new UCPropertyNotifyModel() { Index = 44, RGBType = RGBType.B, StartBitIndex = 7, EndBitIndex = 7, Value = (UInt16)(((UInt16)value & 0x10) >> 0x04) });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("LowAshColorCastCompensation1B");
            }
        }

        /// <summary>
        /// 属性，低灰偏色补偿参数2
        /// </summary>
        public byte LowAshColorCastCompensation2R
        {
            get => _lowAshColorCastCompensation2R;
            set
            {
                if (value == _lowAshColorCastCompensation2R)
                {
                    return;
                }

                _lowAshColorCastCompensation2R = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                // Parameter 2 uses the high nibble of register 45 and bit 6 of register 44; for
                // example, 18 (binary 10010) sends 2 and 1.
                transfer.Add(new UCPropertyNotifyModel() { Index = 45, RGBType = RGBType.R, StartBitIndex = 7, EndBitIndex = 4, Value = (UInt16)((UInt16)value & 0x0F) });
                transfer.Add(new UCPropertyNotifyModel() { Index = 44, RGBType = RGBType.R, StartBitIndex = 6, EndBitIndex = 6, Value = (UInt16)(((UInt16)value & 0x10) >> 0x04) });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("LowAshColorCastCompensation2R");
            }
        }

        /// <summary>
        /// 属性，低灰偏色补偿参数2
        /// </summary>
        public byte LowAshColorCastCompensation2G
        {
            get => _lowAshColorCastCompensation2G;
            set
            {
                if (value == _lowAshColorCastCompensation2G)
                {
                    return;
                }

                _lowAshColorCastCompensation2G = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 45, RGBType = RGBType.G, StartBitIndex = 7, EndBitIndex = 4, Value = (UInt16)((UInt16)value & 0x0F) });
                transfer.Add(new UCPropertyNotifyModel() { Index = 44, RGBType = RGBType.G, StartBitIndex = 6, EndBitIndex = 6, Value = (UInt16)(((UInt16)value & 0x10) >> 0x04) });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("LowAshColorCastCompensation2G");
            }
        }

        /// <summary>
        /// 属性，低灰偏色补偿参数2
        /// </summary>
        public byte LowAshColorCastCompensation2B
        {
            get => _lowAshColorCastCompensation2B;
            set
            {
                if (value == _lowAshColorCastCompensation2B)
                {
                    return;
                }

                _lowAshColorCastCompensation2B = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 45, RGBType = RGBType.B, StartBitIndex = 7, EndBitIndex = 4, Value = (UInt16)((UInt16)value & 0x0F) });
                transfer.Add(new UCPropertyNotifyModel() { Index = 44, RGBType = RGBType.B, StartBitIndex = 6, EndBitIndex = 6, Value = (UInt16)(((UInt16)value & 0x10) >> 0x04) });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("LowAshColorCastCompensation2B");
            }
        }

        /// <summary>
        /// 属性，低灰偏色补偿参数3
        /// </summary>
        public byte LowAshColorCastCompensation3R
        {
            get => _lowAshColorCastCompensation3R;
            set
            {
                if (value == _lowAshColorCastCompensation3R)
                {
                    return;
                }

                _lowAshColorCastCompensation3R = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                // Parameter 3 uses register 46 bits 3 to 0 and register 44 bit 5.
                transfer.Add(new UCPropertyNotifyModel() { Index = 46, RGBType = RGBType.R, StartBitIndex = 3, EndBitIndex = 0, Value = (UInt16)((UInt16)value & 0x0F) });
                transfer.Add(new UCPropertyNotifyModel() { Index = 44, RGBType = RGBType.R, StartBitIndex = 5, EndBitIndex = 5, Value = (UInt16)(((UInt16)value & 0x10) >> 0x04) });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("LowAshColorCastCompensation3R");
            }
        }

        /// <summary>
        /// 属性，低灰偏色补偿参数3
        /// </summary>
        public byte LowAshColorCastCompensation3G
        {
            get => _lowAshColorCastCompensation3G;
            set
            {
                if (value == _lowAshColorCastCompensation3G)
                {
                    return;
                }

                _lowAshColorCastCompensation3G = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 46, RGBType = RGBType.G, StartBitIndex = 3, EndBitIndex = 0, Value = (UInt16)((UInt16)value & 0x0F) });
                transfer.Add(new UCPropertyNotifyModel() { Index = 44, RGBType = RGBType.G, StartBitIndex = 5, EndBitIndex = 5, Value = (UInt16)(((UInt16)value & 0x10) >> 0x04) });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("LowAshColorCastCompensation3G");
            }
        }

        /// <summary>
        /// 属性，低灰偏色补偿参数3
        /// </summary>
        public byte LowAshColorCastCompensation3B
        {
            get => _lowAshColorCastCompensation3B;
            set
            {
                if (value == _lowAshColorCastCompensation3B)
                {
                    return;
                }

                _lowAshColorCastCompensation3B = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 46, RGBType = RGBType.B, StartBitIndex = 3, EndBitIndex = 0, Value = (UInt16)((UInt16)value & 0x0F) });
                transfer.Add(new UCPropertyNotifyModel() { Index = 44, RGBType = RGBType.B, StartBitIndex = 5, EndBitIndex = 5, Value = (UInt16)(((UInt16)value & 0x10) >> 0x04) });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("LowAshColorCastCompensation3B");
            }
        }

        /// <summary>
        /// 属性，低灰偏色补偿参数4
        /// </summary>
        public byte LowAshColorCastCompensation4R
        {
            get => _lowAshColorCastCompensation4R;
            set
            {
                if (value == _lowAshColorCastCompensation4R)
                {
                    return;
                }

                _lowAshColorCastCompensation4R = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                // Parameter 4 uses register 46 bits 7 to 4 and register 44 bit 4, so register 44
                // bits 7 to 4 hold the top bits of parameters 1 to 4 in order.
                transfer.Add(new UCPropertyNotifyModel() { Index = 46, RGBType = RGBType.R, StartBitIndex = 7, EndBitIndex = 4, Value = (UInt16)((UInt16)value & 0x0F) });
                transfer.Add(new UCPropertyNotifyModel() { Index = 44, RGBType = RGBType.R, StartBitIndex = 4, EndBitIndex = 4, Value = (UInt16)(((UInt16)value & 0x10) >> 0x04) });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("LowAshColorCastCompensation4R");
            }
        }

        /// <summary>
        /// 属性，低灰偏色补偿参数4
        /// </summary>
        public byte LowAshColorCastCompensation4G
        {
            get => _lowAshColorCastCompensation4G;
            set
            {
                if (value == _lowAshColorCastCompensation4G)
                {
                    return;
                }

                _lowAshColorCastCompensation4G = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 46, RGBType = RGBType.G, StartBitIndex = 7, EndBitIndex = 4, Value = (UInt16)((UInt16)value & 0x0F) });
                transfer.Add(new UCPropertyNotifyModel() { Index = 44, RGBType = RGBType.G, StartBitIndex = 4, EndBitIndex = 4, Value = (UInt16)(((UInt16)value & 0x10) >> 0x04) });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("LowAshColorCastCompensation4G");
            }
        }

        /// <summary>
        /// 属性，低灰偏色补偿参数4
        /// </summary>
        public byte LowAshColorCastCompensation4B
        {
            get => _lowAshColorCastCompensation4B;
            set
            {
                if (value == _lowAshColorCastCompensation4B)
                {
                    return;
                }

                _lowAshColorCastCompensation4B = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 46, RGBType = RGBType.B, StartBitIndex = 7, EndBitIndex = 4, Value = (UInt16)((UInt16)value & 0x0F) });
                transfer.Add(new UCPropertyNotifyModel() { Index = 44, RGBType = RGBType.B, StartBitIndex = 4, EndBitIndex = 4, Value = (UInt16)(((UInt16)value & 0x10) >> 0x04) });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("LowAshColorCastCompensation4B");
            }
        }

        /// <summary>
        /// 属性，低灰偏色补偿参数5
        /// </summary>
        public byte LowAshColorCastCompensation5R
        {
            get => _lowAshColorCastCompensation5R;
            set
            {
                if (value == _lowAshColorCastCompensation5R)
                {
                    return;
                }

                _lowAshColorCastCompensation5R = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                // Parameter 5 fits whole in register 47 bits 4 to 0 and needs no split.
                transfer.Add(new UCPropertyNotifyModel() { Index = 47, RGBType = RGBType.R, StartBitIndex = 4, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("LowAshColorCastCompensation5R");
            }
        }

        /// <summary>
        /// 属性，低灰偏色补偿参数5
        /// </summary>
        public byte LowAshColorCastCompensation5G
        {
            get => _lowAshColorCastCompensation5G;
            set
            {
                if (value == _lowAshColorCastCompensation5G)
                {
                    return;
                }

                _lowAshColorCastCompensation5G = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 47, RGBType = RGBType.G, StartBitIndex = 4, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("LowAshColorCastCompensation5G");
            }
        }

        /// <summary>
        /// 属性，低灰偏色补偿参数5
        /// </summary>
        public byte LowAshColorCastCompensation5B
        {
            get => _lowAshColorCastCompensation5B;
            set
            {
                if (value == _lowAshColorCastCompensation5B)
                {
                    return;
                }

                _lowAshColorCastCompensation5B = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 47, RGBType = RGBType.B, StartBitIndex = 4, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("LowAshColorCastCompensation5B");
            }
        }

        /// <summary>
        /// 属性，慢开启1
        /// </summary>
        public byte SlowlyOpenR
        {
            get => _slowlyOpenR;
            set
            {
                if (value == _slowlyOpenR)
                {
                    return;
                }

                _slowlyOpenR = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                // Register 27 bits 5 to 3, a three-bit field that shares the register with
                // KneeVoltage in bits 2 to 1.
                transfer.Add(new UCPropertyNotifyModel() { Index = 27, RGBType = RGBType.R, StartBitIndex = 5, EndBitIndex = 3, Value = value });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("SlowlyOpenR");
            }
        }

        /// <summary>
        /// 属性，慢开启1
        /// </summary>
        public byte SlowlyOpenG
        {
            get => _slowlyOpenG;
            set
            {
                if (value == _slowlyOpenG)
                {
                    return;
                }

                _slowlyOpenG = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 27, RGBType = RGBType.G, StartBitIndex = 5, EndBitIndex = 3, Value = value });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("SlowlyOpenG");
            }
        }

        /// <summary>
        /// 属性，慢开启1
        /// </summary>
        public byte SlowlyOpenB
        {
            get => _slowlyOpenB;
            set
            {
                if (value == _slowlyOpenB)
                {
                    return;
                }

                _slowlyOpenB = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 27, RGBType = RGBType.B, StartBitIndex = 5, EndBitIndex = 3, Value = value });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("SlowlyOpenB");
            }
        }

        /// <summary>
        /// 属性，慢开启1使能
        /// </summary>
        public bool SlowlyOpenEnableR
        {
            get => _slowlyOpenEnableR;
            set
            {
                if (value == _slowlyOpenEnableR)
                {
                    return;
                }

                _slowlyOpenEnableR = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                // Register 41 bit 6 per channel.
                transfer.Add(new UCPropertyNotifyModel() { Index = 41, RGBType = RGBType.R, StartBitIndex = 6, EndBitIndex = 6, Value = value == true ? 1 : 0 });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("SlowlyOpenEnableR");
            }
        }


        /// <summary>
        /// 属性，慢开启1使能
        /// </summary>
        public bool SlowlyOpenEnableG
        {
            get => _slowlyOpenEnableG;
            set
            {
                if (value == _slowlyOpenEnableG)
                {
                    return;
                }

                _slowlyOpenEnableG = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 41, RGBType = RGBType.G, StartBitIndex = 6, EndBitIndex = 6, Value = value == true ? 1 : 0 });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("SlowlyOpenEnableG");
            }
        }


        /// <summary>
        /// 属性，慢开启1使能
        /// </summary>
        public bool SlowlyOpenEnableB
        {
            get => _slowlyOpenEnableB;
            set
            {
                if (value == _slowlyOpenEnableB)
                {
                    return;
                }

                _slowlyOpenEnableB = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 41, RGBType = RGBType.B, StartBitIndex = 6, EndBitIndex = 6, Value = value == true ? 1 : 0 });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("SlowlyOpenEnableB");
            }
        }


        /// <summary>
        /// 属性，开启段电压
        /// </summary>
        public byte KneeVoltageR
        {
            get => _kneeVoltageR;
            set
            {
                if (value == _kneeVoltageR)
                {
                    return;
                }

                _kneeVoltageR = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                // Register 27 bits 2 to 1 per channel.
                transfer.Add(new UCPropertyNotifyModel() { Index = 27, RGBType = RGBType.R, StartBitIndex = 2, EndBitIndex = 1, Value = value });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("KneeVoltageR");
            }
        }

        /// <summary>
        /// 属性，开启段电压
        /// </summary>
        public byte KneeVoltageG
        {
            get => _kneeVoltageG;
            set
            {
                if (value == _kneeVoltageG)
                {
                    return;
                }

                _kneeVoltageG = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 27, RGBType = RGBType.G, StartBitIndex = 2, EndBitIndex = 1, Value = value });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("KneeVoltageG");
            }
        }

        /// <summary>
        /// 属性，开启段电压
        /// </summary>
        public byte KneeVoltageB
        {
            get => _kneeVoltageB;
            set
            {
                if (value == _kneeVoltageB)
                {
                    return;
                }

                _kneeVoltageB = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 27, RGBType = RGBType.B, StartBitIndex = 2, EndBitIndex = 1, Value = value });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("KneeVoltageB");
            }
        }

        /// <summary>
        /// 属性，低灰调试档位开关
        /// </summary>
        public bool TestGainEn
        {
            get => _testGainEnR;
            set
            {
                if (value == _testGainEnR)
                {
                    return;
                }

                _testGainEnR = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                // The one flag is written to bit 7 of both register 2 and register 3, and cases 2
                // and 3 of SetUCPropertyValue both decode it back.
                transfer.Add(new UCPropertyNotifyModel() { Index = 2, RGBType = RGBType.RGB, StartBitIndex = 7, EndBitIndex = 7, Value = value == true ? 1 : 0 });
                transfer.Add(new UCPropertyNotifyModel() { Index = 3, RGBType = RGBType.RGB, StartBitIndex = 7, EndBitIndex = 7, Value = value == true ? 1 : 0 });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("TestGainEn");
            }
        }

        /// <summary>
        /// 属性，盲亮修正
        /// </summary>
        public ObservableCollection<ComboBoxDataSet> ElectricityAmendR_ItemSource
        {
            get
            {
                return _electricityAmendR_ItemSource;
            }
            set
            {
                _electricityAmendR_ItemSource = value;
                RaisePropertyChanged("ElectricityAmendR_ItemSource");
            }
        }

        /// <summary>
        /// 属性，盲亮修正
        /// </summary>
        public byte ElectricityAmendR
        {
            get => _electricityAmendR;
            set
            {
                if (value == _electricityAmendR)
                {
                    return;
                }

                _electricityAmendR = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                // The combo index plus 3 is sent to register 58 bits 6 to 4: index 0, 1 or 2
                // becomes 3, 4 or 5, which ElectricityAmendRmapping turns back into the index.
                transfer.Add(new UCPropertyNotifyModel() { Index = 58, RGBType = RGBType.R, StartBitIndex = 6, EndBitIndex = 4, Value = (ushort)(value + 3) });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("ElectricityAmendR");
            }
        }

        /// <summary>
        /// 属性，盲亮修正
        /// </summary>
        public ObservableCollection<ComboBoxDataSet> ElectricityAmendG_ItemSource
        {
            get
            {
                return _electricityAmendG_ItemSource;
            }
            set
            {
                _electricityAmendG_ItemSource = value;
                RaisePropertyChanged("ElectricityAmendG_ItemSource");
            }
        }

        /// <summary>
        /// 属性，盲亮修正
        /// </summary>
        public byte ElectricityAmendG
        {
            get => _electricityAmendG;
            set
            {
                if (value == _electricityAmendG)
                {
                    return;
                }

                _electricityAmendG = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 58, RGBType = RGBType.G, StartBitIndex = 6, EndBitIndex = 4, Value = (ushort)(value + 3) });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("ElectricityAmendG");
            }
        }

        /// <summary>
        /// 属性，盲亮修正
        /// </summary>
        public ObservableCollection<ComboBoxDataSet> ElectricityAmendB_ItemSource
        {
            get
            {
                return _electricityAmendB_ItemSource;
            }
            set
            {
                _electricityAmendB_ItemSource = value;
                RaisePropertyChanged("ElectricityAmendB_ItemSource");
            }
        }

        /// <summary>
        /// 属性，盲亮修正
        /// </summary>
        public byte ElectricityAmendB
        {
            get => _electricityAmendB;
            set
            {
                if (value == _electricityAmendB)
                {
                    return;
                }

                _electricityAmendB = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 58, RGBType = RGBType.B, StartBitIndex = 6, EndBitIndex = 4, Value = (ushort)(value + 3) });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("ElectricityAmendB");
            }
        }

        /// <summary>
        /// 属性，黑灰节能
        /// </summary>
        public int BlackEnergySavingR
        {
            get => _blackEnergySavingR;
            set
            {
                if (value == _blackEnergySavingR)
                {
                    return;
                }

                // This setter sends nothing itself. It sets the three bit properties, each of
                // which notifies and then recomputes this field from RegisterList.
                _blackEnergySavingR = value;
                // Combo value to bits: 0 gives low 0, mid 0, high 0; 1 gives 1, 1, 0; 2 gives 1,
                // 1, 1.
                BlackEnergySavingRLow = (byte)((value == 0) ? 0 : 1);
                BlackEnergySavingRMid = (byte)((value == 0) ? 0 : 1);
                BlackEnergySavingRHigh = (byte)((value == 2) ? 1 : 0);

                // By this point the sub-setters may have rebuilt the field from the registers, so
                // it can differ from the value just assigned.
                RaisePropertyChanged("BlackEnergySavingR");
            }
        }

        /// <summary>
        /// 属性，黑灰节能
        /// </summary>
        public byte BlackEnergySavingRLow
        {
            get => _blackEnergySavingRLow;
            set
            {
                // The equality check stops a repeat notification when BlackEnergySavingR sets a
                // bit that is already at that value.
                if (_blackEnergySavingRLow == value)
                {
                    return;
                }

                _blackEnergySavingRLow = value;

                // Register 17 bit 4, tagged for all channels.
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel() { Index = 17, RGBType = RGBType.RGB, StartBitIndex = 4, EndBitIndex = 4, Value = value }
                });

                // Rebuilds the combo value from the register bits as (bit 17.4 + bit 17.2) / 2 +
                // bit 28.7, using integer division: low 1, mid 1, high 1 gives 2, while 1 and 0
                // gives 0. Because it reads RegisterList, it reflects the new bit only if the
                // subscriber has already written it, and it throws when RegisterList is null.
                _blackEnergySavingR = (byte)(((UIntOperation.GetBitsValue(RegisterList[17].R, 4, 4) + UIntOperation.GetBitsValue(RegisterList[17].R, 2, 2)) / 2)
                    + UIntOperation.GetBitsValue(RegisterList[28].R, 7, 7));
                RaisePropertyChanged("BlackEnergySavingR");
            }
        }

        /// <summary>
        /// 属性，黑灰节能
        /// </summary>
        public byte BlackEnergySavingRMid
        {
            get => _blackEnergySavingRMid;
            set
            {
                if (_blackEnergySavingRMid == value)
                {
                    return;
                }

                _blackEnergySavingRMid = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel() { Index = 17, RGBType = RGBType.RGB, StartBitIndex = 2, EndBitIndex = 2, Value = value }
                });

                // Same recomputation as in BlackEnergySavingRLow.
                _blackEnergySavingR = (byte)(((UIntOperation.GetBitsValue(RegisterList[17].R, 4, 4) + UIntOperation.GetBitsValue(RegisterList[17].R, 2, 2)) / 2)
                    + UIntOperation.GetBitsValue(RegisterList[28].R, 7, 7));
                RaisePropertyChanged("BlackEnergySavingR");
            }
        }

        /// <summary>
        /// 属性，黑灰节能
        /// </summary>
        public byte BlackEnergySavingRHigh
        {
            get => _blackEnergySavingRHigh;
            set
            {
                if (_blackEnergySavingRHigh == value)
                {
                    return;
                }

                _blackEnergySavingRHigh = value;

                // Register 28 bit 7, next to the shadow elimination level in bits 4 to 0.
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel() { Index = 28, RGBType = RGBType.RGB, StartBitIndex = 7, EndBitIndex = 7, Value = value }
                });

                _blackEnergySavingR = (byte)(((UIntOperation.GetBitsValue(RegisterList[17].R, 4, 4) + UIntOperation.GetBitsValue(RegisterList[17].R, 2, 2)) / 2)
                    + UIntOperation.GetBitsValue(RegisterList[28].R, 7, 7));
                RaisePropertyChanged("BlackEnergySavingR");
            }
        }

        /// <summary>
        /// 属性，刷新率提升
        /// </summary>
        public ObservableCollection<ComboBoxDataSet> HighRefreshMode_ItemSource
        {
            get
            {
                return _highRefreshMode_ItemSource;
            }
            set
            {
                _highRefreshMode_ItemSource = value;
                RaisePropertyChanged("HighRefreshMode_ItemSource");
            }
        }

        /// <summary>
        /// 属性，刷新率提升
        /// </summary>
        public int HighRefreshMode
        {
            get => _highRefreshModeR;
            set
            {
                if (value == _highRefreshModeR)
                {
                    return;
                }

                _highRefreshModeR = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                // The mode index picks both bits from the two arrays; mode 1 sends bit 2 = 1 and
                // bit 0 = 0. An index above 2 throws IndexOutOfRangeException.
                transfer.Add(new UCPropertyNotifyModel() { Index = 14, RGBType = RGBType.RGB, StartBitIndex = 2, EndBitIndex = 2, Value = (ushort)reverseMapping0x10_2[value] });
                transfer.Add(new UCPropertyNotifyModel() { Index = 14, RGBType = RGBType.RGB, StartBitIndex = 0, EndBitIndex = 0, Value = (ushort)reverseMapping0x10_0[value] });


                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("HighRefreshMode");
            }
        }

        /// <summary>
        /// 属性，亮度调节
        /// </summary>
        public byte RCurrentGain
        {
            get => _rCurrentGain;
            set
            {
                if (value == _rCurrentGain)
                {
                    return;
                }

                _rCurrentGain = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                // Register 40 bits 7 to 0 store the gain plus one, so a UI value of 123 goes out
                // as 124.
                transfer.Add(new UCPropertyNotifyModel() { Index = 40, RGBType = RGBType.R, StartBitIndex = 7, EndBitIndex = 0, Value = value + 1 });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("RCurrentGain");
                // With sync on, the other channels are set to the same value; their setters call
                // back here and the equality check stops the loop. For example, R = 10 sets G =
                // 10, the G setter tries R (equal, so it returns) and sets B = 10, and then R's
                // own B = 10 returns early.
                if (SynAdjustEnable)
                {
                    GCurrentGain = value;
                    BCurrentGain = value;
                }
            }
        }

        /// <summary>
        /// 属性，亮度调节
        /// </summary>
        public byte GCurrentGain
        {
            get => _gCurrentGain;
            set
            {
                if (value == _gCurrentGain)
                {
                    return;
                }

                _gCurrentGain = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 40, RGBType = RGBType.G, StartBitIndex = 7, EndBitIndex = 0, Value = value + 1 });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("GCurrentGain");
                // Same sync rule as RCurrentGain.
                if (SynAdjustEnable)
                {
                    RCurrentGain = value;
                    BCurrentGain = value;
                }
            }
        }

        /// <summary>
        /// 属性，亮度调节
        /// </summary>
        public byte BCurrentGain
        {
            get => _bCurrentGain;
            set
            {
                if (value == _bCurrentGain)
                {
                    return;
                }

                _bCurrentGain = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 40, RGBType = RGBType.B, StartBitIndex = 7, EndBitIndex = 0, Value = value + 1 });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("BCurrentGain");
                // Same sync rule as RCurrentGain, driven from blue.
                if (SynAdjustEnable)
                {
                    RCurrentGain = value;
                    GCurrentGain = value;
                }
            }
        }

        /// <summary>
        /// 属性，误差调节
        /// </summary>
        public byte RCurrentGainErr
        {
            get => _rCurrentGainErr;
            set
            {
                if (value == _rCurrentGainErr)
                {
                    return;
                }

                _rCurrentGainErr = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                // Red error goes to the V field of register 2, bits 7 to 0; green uses register 3
                // and blue register 4.
                transfer.Add(new UCPropertyNotifyModel() { Index = 2, RGBType = RGBType.V, StartBitIndex = 7, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("RCurrentGainErr");
                // Propagation uses SynAdjustEnableErr, not SynAdjustEnable, so the two sync flags
                // work independently.
                if (SynAdjustEnableErr)
                {
                    GCurrentGainErr = value;
                    BCurrentGainErr = value;
                }
            }
        }

        /// <summary>
        /// 属性，误差调节
        /// </summary>
        public byte GCurrentGainErr
        {
            get => _gCurrentGainErr;
            set
            {
                if (value == _gCurrentGainErr)
                {
                    return;
                }

                _gCurrentGainErr = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 3, RGBType = RGBType.V, StartBitIndex = 7, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("GCurrentGainErr");
                if (SynAdjustEnableErr)
                {
                    RCurrentGainErr = value;
                    BCurrentGainErr = value;
                }
            }
        }

        /// <summary>
        /// 属性，误差调节
        /// </summary>
        public byte BCurrentGainErr
        {
            get => _bCurrentGainErr;
            set
            {
                if (value == _bCurrentGainErr)
                {
                    return;
                }

                _bCurrentGainErr = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 4, RGBType = RGBType.V, StartBitIndex = 7, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("BCurrentGainErr");
                if (SynAdjustEnableErr)
                {
                    RCurrentGainErr = value;
                    GCurrentGainErr = value;
                }
            }
        }

        /// <summary>
        /// 属性，RGB同步调整电流
        /// </summary>
        public bool SynAdjustEnableErr
        {
            get
            {
                return _synAdjustEnableErr;
            }
            set
            {
                // No equality check, so every assignment sends register 0 V bit 1 again. That
                // includes the assignment from case 0 of SetUCPropertyValue and the copies pushed
                // to ListTransfer panels.
                _synAdjustEnableErr = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                transfer.Add(new UCPropertyNotifyModel() { Index = 0, RGBType = RGBType.V, StartBitIndex = 1, EndBitIndex = 1, Value = value == true ? 1 : 0 });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("SynAdjustEnableErr");
            }
        }

        /// <summary>
        /// 属性，外部电流调节
        /// </summary>
        public int Iref
        {
            get => _iref;
            set
            {
                if (value == _iref)
                {
                    return;
                }

                _iref = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                // 0 sends 110 and any other value sends 126 to register 26; case 26 decodes 126 as
                // 1 and every other byte as 0.
                transfer.Add(new UCPropertyNotifyModel() { Index = 26, RGBType = RGBType.RGB, StartBitIndex = 7, EndBitIndex = 0, Value = (value == 0 ? 110 : 126) });
                UCPropertyNotify?.Invoke(transfer);
                RaisePropertyChanged("Iref");
            }
        }

        /// <summary>
        /// 属性，去除坏点
        /// </summary>
        public bool EnableToRemoveBadPoints
        {
            get => _enableToRemoveBadPoints;
            set
            {
                if (value == _enableToRemoveBadPoints)
                {
                    return;
                }

                _enableToRemoveBadPoints = value;
                List<UCPropertyNotifyModel> transfer = new List<UCPropertyNotifyModel>();
                // Register 20 bit 1, tagged for all channels.
                transfer.Add(new UCPropertyNotifyModel() { Index = 20, RGBType = RGBType.RGB, StartBitIndex = 1, EndBitIndex = 1, Value = value == true ? 1 : 0 });
                UCPropertyNotify?.Invoke(transfer);

                RaisePropertyChanged("EnableToRemoveBadPoints");

                // Also mirrors the flag into the receiver card's scan board info, when a receiver
                // card existed at construction.
                if (_receiverCard != null)
                {
                    _receiverCard.Scanboard02Info.IsCommonStarSwipPoint = _enableToRemoveBadPoints;
                }
            }
        }

        /// <summary>
        /// 属性，选中复选框
        /// </summary>
        public RelayCommand CheckSettingConfig
        {
            get
            {
                // Commands are created on first access and cached, so the view always binds the
                // same instance.
                return _checkSettingConfig ?? (_checkSettingConfig = new RelayCommand(() =>
                {
                    CheckBox_Click();
                }));
            }
        }

        /// <summary>
        /// 属性，去除坏点配置
        /// </summary>
        public RelayCommand BtnSettingConfig
        {
            get
            {
                return _btnSettingConfig ?? (_btnSettingConfig = new RelayCommand(() =>
                {
                    OnSetConfig();
                }));
            }
        }

        /// <summary>
        /// 属性，恢复默认值
        /// </summary>
        public RelayCommand BtnRestoreDefault
        {
            get
            {
                return _btnRestoreDefault ?? (_btnRestoreDefault = new RelayCommand(() =>
                {
                    // Passes RegisterList itself, so OnRestoreDefault edits the live register
                    // objects in place.
                    OnRestoreDefault(RegisterList);
                }));
            }
        }

        /// <summary>
        /// Two choices carrying data 0 and 1, the values Iref takes.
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
        /// Three choices carrying data 0 to 2, the values BlackEnergySavingR takes;
        /// UpdateSwitchLanguage rebuilds them.
        /// </summary>
        public ObservableCollection<ComboBoxDataSet> BlackScreenEnergySavingR_ItemSource { 
            get=>_blackScreenEnergySavingR_ItemSource; 
            set { _blackScreenEnergySavingR_ItemSource = value; RaisePropertyChanged("BlackScreenEnergySavingR_ItemSource"); } 
        }

        public UC_ICND2069S_ExtendViewModel()
        {
            // All setup happens in Init; RegisterList stays null until SetAllRegisterToNormalMode
            // is called.
            Init();
        }

        /// <summary>
        /// 点击 去除坏点
        /// </summary>
        private void OnSetConfig()
        {
            // The selected connection mode is read on each call. Modes not listed fall through the
            // switch, and then nothing is sent and no message is shown.
            EquipmentConnectionMode mode = SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode;
            switch (mode)
            {
                case EquipmentConnectionMode.TCPV3:
                case EquipmentConnectionMode.TCPV5:
                case EquipmentConnectionMode.UDPV3:
                case EquipmentConnectionMode.UDPV5:   
                    SendRemoveBadPointsDataV3();
                    break;

            }
        }

        private void SendRemoveBadPointsDataV3()
        {
            // First writes the register 20 group bytes from GetMySpecialGroupBytes to one address.
            // If that send fails, an error box is shown and none of the later packets go out.
            var rslt = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor
                .SendData(new PackageRequestV3()
                {
                    ScanboardAddr = 0x1B000098,
                    DataThree = GetMySpecialGroupBytes(20)
                });
            if(rslt != PackageResult.Success)
            {
                NovaMessageBox.ShowError(ModeBase.GetLangStrEx("去除坏点失败", "Chip_RemoveFail"));
                return;
            }

            // The arrays below are payloads for a run of addresses 8 apart, starting at
            // 0x37204C00. Most are fixed eight-byte patterns; the ones named set, and the two
            // built from current properties, carry live values.
            byte[] OldGroupA1 = new byte[] { 0xaa, 0x00, 0xaa, 0x00, 0xaa, 0x00, 0x00, 0x00 };
            byte[] OldGroupA2 = new byte[] { 0xaa, 0x01, 0xaa, 0x01, 0xaa, 0x01, 0x00, 0x00 };
            // Six bytes: each channel's error value followed by 0x2A, taken from the current
            // properties.
            byte[] OldGroupA1ErrData = new byte[] { RCurrentGainErr, 0x2A, GCurrentGainErr, 0x2A, BCurrentGainErr, 0x2A };
            byte[] OldGroupA2DafalutData = new byte[] { 0x55, 0x00, 0x55, 0x00, 0x55, 0x00, 0x00, 0x00 };
            byte[] OldGroupA2DataData = new byte[] { 0x55, 0x01, 0x55, 0x01, 0x55, 0x01, 0x00, 0x00 };

            byte[] OldGroupB1 = new byte[] { 0xaa, 0x00, 0xaa, 0x00, 0xaa, 0x00, 0x00, 0x00 };
            byte[] OldGroupB2 = new byte[] { 0xaa, 0x01, 0xaa, 0x01, 0xaa, 0x01, 0x00, 0x00 };
            // Copy of register 20's bytes with the two low bits of the R, G and B low bytes forced
            // to 01 by (x & 0xFC) + 1, so 0x4E becomes 0x4D. set1 keeps the high bytes at
            // positions 1, 3 and 5 and puts zeros in place of the V bytes.
            byte[] OldGroupB1set = GetMySpecialGroupBytes(20);
            OldGroupB1set[0] = (byte)((OldGroupB1set[0] & 0xFC) + 0x01);
            OldGroupB1set[2] = (byte)((OldGroupB1set[2] & 0xFC) + 0x01);
            OldGroupB1set[4] = (byte)((OldGroupB1set[4] & 0xFC) + 0x01);
            byte[] set1;
            set1 = new byte[] { OldGroupB1set[0], OldGroupB1set[1], OldGroupB1set[2], OldGroupB1set[3], OldGroupB1set[4], OldGroupB1set[5], 0, 0 };
            // Copy of register 43's bytes with bit 2 of each channel's low byte set by (x & 0xFB)
            // + 4, so 0x03 becomes 0x07.
            byte[] OldGroupB2set = GetMySpecialGroupBytes(43);
            OldGroupB2set[0] = (byte)((OldGroupB2set[0] & 0xFB) + 0x04);
            OldGroupB2set[2] = (byte)((OldGroupB2set[2] & 0xFB) + 0x04);
            OldGroupB2set[4] = (byte)((OldGroupB2set[4] & 0xFB) + 0x04);
            byte[] set2;
            set2 = new byte[] { OldGroupB2set[0], OldGroupB2set[1], OldGroupB2set[2], OldGroupB2set[3], OldGroupB2set[4], OldGroupB2set[5], 0, 0 };
            byte[] OldGroupB3 = new byte[] { 0x55, 0x00, 0x55, 0x00, 0x55, 0x00, 0x00, 0x00 };
            byte[] OldGroupB4 = new byte[] { 0x55, 0x01, 0x55, 0x01, 0x55, 0x01, 0x00, 0x00 };
            byte[] OldGroupB5 = new byte[] { 0xaa, 0x00, 0xaa, 0x00, 0xaa, 0x00, 0x00, 0x00 };
            byte[] OldGroupB6 = new byte[] { 0xaa, 0x01, 0xaa, 0x01, 0xaa, 0x01, 0x00, 0x00 };
            // Same as set1, but the two low bits are forced to 10, so 0x4D becomes 0x4E.
            byte[] OldGroupB7set = GetMySpecialGroupBytes(20);
            OldGroupB7set[0] = (byte)((OldGroupB7set[0] & 0xFC) + 0x02);
            OldGroupB7set[2] = (byte)((OldGroupB7set[2] & 0xFC) + 0x02);
            OldGroupB7set[4] = (byte)((OldGroupB7set[4] & 0xFC) + 0x02);
            byte[] set7;
            set7 = new byte[] { OldGroupB7set[0], OldGroupB7set[1], OldGroupB7set[2], OldGroupB7set[3], OldGroupB7set[4], OldGroupB7set[5], 0, 0 };
            // Register 43 again, this time with bit 2 cleared in each channel's low byte, the
            // opposite of set2.
            byte[] OldGroupB8set = GetMySpecialGroupBytes(43);
            OldGroupB8set[0] = (byte)(OldGroupB8set[0] & 0xFB);
            OldGroupB8set[2] = (byte)(OldGroupB8set[2] & 0xFB);
            OldGroupB8set[4] = (byte)(OldGroupB8set[4] & 0xFB);
            byte[] set8;
            set8 = new byte[] { OldGroupB8set[0], OldGroupB8set[1], OldGroupB8set[2], OldGroupB8set[3], OldGroupB8set[4], OldGroupB8set[5], 0, 0 };
            // Six bytes: each channel's current gain property followed by 0x2A. These are the
            // property values, which are the register 40 values minus one.
            byte[] OldGroupB17 = new byte[] { RCurrentGain, 0x2A, GCurrentGain, 0x2A, BCurrentGain, 0x2A };
            byte[] OldGroupB18 = new byte[] { 0x55, 0x00, 0x55, 0x00, 0x55, 0x00, 0x00, 0x00 };
            byte[] OldGroupB19 = new byte[] { 0x55, 0x01, 0x55, 0x01, 0x55, 0x01, 0x00, 0x00 };

            // The sends below go out in this fixed order, and their results are not checked.
            ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
            {
                ScanboardAddr = 0x37204C00,
                DataThree = OldGroupA1
            });
            ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
            {
                ScanboardAddr = 0x37204C08,
                DataThree = OldGroupA2
            });
            ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
            {
                ScanboardAddr = 0x37204C10,
                DataThree = OldGroupA1ErrData
            });
            ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
            {
                ScanboardAddr = 0x37204C18,
                DataThree = OldGroupA2DafalutData
            });
            ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
            {
                ScanboardAddr = 0x37204C20,
                DataThree = OldGroupA2DataData
            });

            ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
            {
                ScanboardAddr = 0x37204C28,
                DataThree = OldGroupB1
            });
            ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
            {
                ScanboardAddr = 0x37204C30,
                DataThree = OldGroupB2
            });
            ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
            {
                ScanboardAddr = 0x37204C38,
                DataThree = set1
            });
            ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
            {
                ScanboardAddr = 0x37204C40,
                DataThree = set2
            });
            ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
            {
                ScanboardAddr = 0x37204C48,
                DataThree = OldGroupB3
            });
            ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
            {
                ScanboardAddr = 0x37204C50,
                DataThree = OldGroupB4
            });
            ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
            {
                ScanboardAddr = 0x37204C58,
                DataThree = OldGroupB5
            });
            ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
            {
                ScanboardAddr = 0x37204C60,
                DataThree = OldGroupB6
            });
            ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
            {
                ScanboardAddr = 0x37204C60,
                DataThree = OldGroupB6
            });
            ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
            {
                ScanboardAddr = 0x37204C68,
                DataThree = set7
            });
            ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
            {
                ScanboardAddr = 0x37204C70,
                DataThree = set8
            });
            ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
            {
                ScanboardAddr = 0x37204C78,
                DataThree = OldGroupB17
            });
            ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
            {
                ScanboardAddr = 0x37204C80,
                DataThree = OldGroupB18
            });
            ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
            {
                ScanboardAddr = 0x37204C88,
                DataThree = OldGroupB19
            });
            // Waits 50 ms on the calling thread before the final one-byte write. Only this last
            // result decides whether the success box appears, and a failure here shows nothing.
            Thread.Sleep(50);
            var rtnData = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
            {
                ScanboardAddr = 0x0100009E,
                DataThree = new byte[] { 0x02 }
            });
            if (rtnData == PackageResult.Success)
            {
                NovaMessageBox.ShowSuccess(ModeBase.GetLangStrEx("去除坏点成功", "Chip_RemoveSuccess"));
            }
        }
        /// <summary>
        /// Runs from the checkbox command. Unlike OnSetConfig, it sends the chip register groups
        /// and then a single on or off byte.
        /// </summary>
        private void CheckBox_Click()
        {
            // Same mode filter as OnSetConfig.
            EquipmentConnectionMode mode = SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode;
            switch (mode)
            {
                case EquipmentConnectionMode.TCPV3:
                case EquipmentConnectionMode.TCPV5:
                case EquipmentConnectionMode.UDPV3:
                case EquipmentConnectionMode.UDPV5:
                    SendRemoveCheckBadPointsDataV3();
                    break;
            }
        }

        private void SendRemoveCheckBadPointsDataV3()
        {
            // Register groups for every chip go out first, then one byte at a fixed address: 0x55
            // when EnableToRemoveBadPoints is true and 0x54 when it is false.
            SendBadPointICparam();

            ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
            {
                ScanboardAddr = 0x020001A9,
                DataThree = new byte[] { (byte)(EnableToRemoveBadPoints ? 0x55 : 0x54) }
            });
        }

        private void SendBadPointICparam()
        {
            // The buffer is created lazily and emptied at the end, so each call sends only the
            // packages built during that call.
            if (listPackage == null)
            {
                listPackage = new List<IPackage>();
            }

            List<object> chipList = CommonConstValue.Instance.ReceiverCardInstance.ChipList;
            // The foreach casts each ChipList element to IChipCommon. The helper appends that
            // chip's packages, built from RegisterList, to the shared buffer.
            foreach (IChipCommon chip in chipList)
            {
                ChipRegisterHelper.GetSpecialNormalGroupPackages2_1(RegisterList, chip, listPackage);
            }

            foreach (IPackage package in listPackage)
            {
                // Send results are ignored.
                ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(package);
            }
            listPackage.Clear();
        }

        /// <summary>
        /// Packs R, G, B and V of one register into 8 bytes, low byte first, so R = 0x1234 becomes
        /// 0x34, 0x12. Only bits 0 to 15 of each field are kept. The index must be a valid
        /// RegisterList position.
        /// </summary>
        private byte[] GetMySpecialGroupBytes(int index)
        {
            byte[] tempBytes = new byte[8];
            tempBytes[0] = (byte)(RegisterList[index].R);
            tempBytes[1] = (byte)(RegisterList[index].R >> 8);
            tempBytes[2] = (byte)(RegisterList[index].G);
            tempBytes[3] = (byte)(RegisterList[index].G >> 8);
            tempBytes[4] = (byte)(RegisterList[index].B);
            tempBytes[5] = (byte)(RegisterList[index].B >> 8);
            tempBytes[6] = (byte)(RegisterList[index].V);
            tempBytes[7] = (byte)(RegisterList[index].V >> 8);
            return tempBytes;
        }

        private void OnRestoreDefault(List<Register> registers)
        {
            // A null or empty register list is only logged; no message is shown to the user.
            if (registers == null || registers.Count == 0)
            {
                LogHelper.WriteLog(new MsgInfo() { Caption = "2069S芯片RegisterList为空", Content = "Function = OnRestoreDefault" });
                return;
            }

            // Default values come from a receiver card built for the driver chip type of the first
            // module, so ModuleInfos needs at least one entry.
            int curSelModuleDriverIc = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
            ReceiverCard receiverCardtmp = FourthChipLoader.GetFourthGenerationReceiverCard(ModuleChipTypeHelpher.Parse(curSelModuleDriverIc));
            // Without a default card the method logs and returns before touching any register.
            if (receiverCardtmp == null)
            {
                LogHelper.WriteLog(new MsgInfo() { Caption = "2069S芯片未拿到默认接收卡对象", Content = "Function = OnRestoreDefault" });
                return;
            }
            
            // The values below are read from the current registers before the defaults overwrite
            // them, and written back afterwards, so these fields keep their settings through the
            // restore. Register 0 receives the scan type minus one, so a scan type of 16 is
            // written as 15.
            var screenTypetmp   = (byte)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;                        //扫描方式
            var R0x0_5_0tmp     = (byte)UIntOperation.GetBitsValue(registers[1].R, 6, 0);                                                    //扫描行数
            var R0x3_3_0tmp     = (byte)UIntOperation.GetBitsValue(registers[3].R, 4, 0);                                                    //扫描线宽
            var R0x2_3_0tmp     = (byte)UIntOperation.GetBitsValue(registers[2].R, 4, 0);                                                    //箱体宽度
            var R0x4_1_0tmp     = (byte)UIntOperation.GetBitsValue(registers[4].R, 1, 0);                                                    //驱动切换速度
            var RdebugGain      = UIntOperation.GetBitsValue(registers[43].R, 0, 0)!=0;                                                      //低灰调试档位开关
            var RIC_Inject      = UIntOperation.GetBitsValue(registers[11].R, 6, 6) != 0;                                                    //IC_Inject_EN
            var R_H_line_en     = UIntOperation.GetBitsValue(registers[20].R, 7, 7) != 0;                                                    //去除行头亮线
            var R5_7_0          = (byte)UIntOperation.GetBitsValue(registers[5].R, 7, 0);                                                    //外部进行先电流调节
            var R12_7_6         = (byte)UIntOperation.GetBitsValue(registers[12].R, 7, 6);                                                   //外部进行先电流调节
            var V5_7_0          = (byte)UIntOperation.GetBitsValue(registers[5].V, 7, 0);                                                    //去除坏点
            var V6_15_6         = (uint)UIntOperation.GetBitsValue(registers[6].V, 15, 6);                                                    //去除坏点
            var V6_0_0          = (byte)UIntOperation.GetBitsValue(registers[6].V, 0, 0);                                                    //去除坏点

            var resultRegValueGroup = receiverCardtmp.ConstData.ChipRegisterGroups;

            // Defaults are copied only over the positions both lists have, so a shorter default
            // table leaves the tail of registers unchanged.
            int count = Math.Min(resultRegValueGroup.Count(), registers.Count);

            for (int ii = 0; ii < count; ii++)
            {
                // The V field takes the default VRed value.
                registers[ii].R = resultRegValueGroup[ii].Red;
                registers[ii].G = resultRegValueGroup[ii].Green;
                registers[ii].B = resultRegValueGroup[ii].Blue;
                registers[ii].V = resultRegValueGroup[ii].VRed;
            }
            //寄存器0x0
            WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, index: 0, 5, 0, (uint)(byte)(screenTypetmp - 1));
            //寄存器0x1
            WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, index: 1, 6, 0, (uint)R0x0_5_0tmp);
            //寄存器0x3
            WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, index: 3, 4, 0, (uint)R0x3_3_0tmp);
            //寄存器0x2
            WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, index: 2, 4, 0, (uint)R0x2_3_0tmp);
            //寄存器0x4
            WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, index: 4, 1, 0, (uint)R0x4_1_0tmp);
            //寄存器0x5
            WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, index: 5, 7, 0, (uint)R5_7_0);
            //寄存器0x12
            WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, index: 12, 7, 6, (uint)R12_7_6);
            //坏点
            WriteRegisterHelper.WriteRegister(registers, RGBType.V, index: 5, 7, 0, (uint)V5_7_0);
            //坏点
            WriteRegisterHelper.WriteRegister(registers, RGBType.V, index: 6, 15, 6, (uint)V6_15_6);
            //坏点
            WriteRegisterHelper.WriteRegister(registers, RGBType.V, index: 6, 0, 0, (uint)V6_0_0);

            // These three flags were saved as booleans and go back as 0 or 1 in single bits of
            // registers 43, 11 and 20.
            WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, index: 43, 0, 0, (byte)(RdebugGain ? 1 : 0));
            WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, index: 11, 6, 6, (byte)(RIC_Inject ? 1 : 0));
            WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, index: 20, 7, 7, (byte)(R_H_line_en ? 1 : 0));

            // Decoding each restored register through SetUCPropertyValue updates the properties.
            // Setters notify only where the decoded value differs from the cached one, since the
            // registers already hold the new data.
            foreach (var tmp in registers)
            {
                //设置属性值
                SetUCPropertyValue(tmp);
            }
            // Shown whenever the method reaches its end; no step after the two guards reports
            // failure.
            NovaMessageBox.Show(ModeBase.GetLangStrEx("恢复默认值成功!", "Chip_RestoreDefaultSuccess"));
        }

        #region --重写实现--

        protected virtual void Dispose(bool disposing)
        {
            // Guarded so that repeated calls do nothing. No managed resources are freed here, and
            // the language switch subscription is removed by ClearReferences rather than by
            // Dispose.
            if (!disposedValue)
            {
                if (disposing)
                {
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// The finalizer path passes false, so only the flag is set.
        /// </summary>
        ~UC_ICND2069S_ExtendViewModel()
        {
            // 不要更改此代码。请将清理代码放入“Dispose(bool disposing)”方法中
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            // 不要更改此代码。请将清理代码放入“Dispose(bool disposing)”方法中
            Dispose(disposing: true);
            // Tells the runtime that the finalizer need not run after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        #endregion

        #region --公共--

        /// <summary>
        /// 方法，设置状态对应属性值
        /// </summary>
        /// <param name="register"></param>
        public void SetUCPropertyValue(Register register)
        {
            // Register.Index is one-based. An index of 0 or less, a null register or a missing
            // RegisterList leaves everything unchanged.
            if (RegisterList == null || register == null || register.Index < 1)
            {
                return;
            }

            // Recomputed before every case as register 12 bits 7 to 6 times 256, plus register 5
            // bits 7 to 0; for example, 2 and 0x10 give 528. Coupling values set in case 10 or 13
            // are then clamped against this bound.
            MaxCoupling = (int)((UIntOperation.GetBitsValue(RegisterList[12].R, 7, 6) * 256) + UIntOperation.GetBitsValue(RegisterList[5].R, 7, 0));

            // Case numbers use zero-based positions, the same numbering the code uses for
            // RegisterList indexes and for the Index values in notifications.
            int index = register.Index - 1;
            // Shared locals for the cases that decode through lookup tables.
            byte value, value0x10_0, value0x10_2, value1, value2, value3;
            switch (index)
            {
                case 0:     //"0X1.1标签2", "标签7", 0x0, 0b00000010, true
                    // Error sync flag from register 0 V bit 1. The copies below go to every panel
                    // in ListTransfer, and each of them notifies its own subscriber again, because
                    // that setter has no equality check.
                    SynAdjustEnableErr = UIntOperation.GetBitsValue(register.V, 1, 1) != 0;
                    if (ListTransfer != null)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            UC_ICND2069S_ExtendViewModel vm = (UC_ICND2069S_ExtendViewModel)ListTransfer[i].UC_Resister.DataContext;
                            vm.SynAdjustEnableErr = SynAdjustEnableErr;
                        }
                    }
                    break;
                // Positions with an empty case have no property on this panel and are skipped.
                case 1: //"0X2.5-0", "RGB常规扫描配置", 0x0, 0b00111111, false
                    break;
                case 2: //"0X3.1标签2", "标签15", 0x0, 0b10000000, false
                    // Cases 2 and 3 both read TestGainEn from bit 7, matching the setter that
                    // writes both registers.
                    TestGainEn = UIntOperation.GetBitsValue(register.R, 7, 7) != 0;//低灰调试档位开关
                    // With SynAdjustEnableErr on, setting the red error here also sets green and
                    // blue.
                    RCurrentGainErr = (byte)UIntOperation.GetBitsValue(register.V, 7, 0);
                    if (ListTransfer != null)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            UC_ICND2069S_ExtendViewModel vm = (UC_ICND2069S_ExtendViewModel)ListTransfer[i].UC_Resister.DataContext;
                            vm.RCurrentGainErr = RCurrentGainErr;
                        }
                    }
                    break;
                case 3: //"0X4.1标签2", "标签15", 0x0, 0b10000000, false
                    TestGainEn = UIntOperation.GetBitsValue(register.R, 7, 7) != 0;//低灰调试档位开关
                    GCurrentGainErr = (byte)UIntOperation.GetBitsValue(register.V, 7, 0);
                    if (ListTransfer != null)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            UC_ICND2069S_ExtendViewModel vm = (UC_ICND2069S_ExtendViewModel)ListTransfer[i].UC_Resister.DataContext;
                            vm.GCurrentGainErr = GCurrentGainErr;
                        }
                    }
                    break;
                case 4: //"0X5.7-0标签15", "标签15", 0x0, 0b11111111, false
                    BCurrentGainErr = (byte)UIntOperation.GetBitsValue(register.V, 7, 0);
                    if (ListTransfer != null)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            UC_ICND2069S_ExtendViewModel vm = (UC_ICND2069S_ExtendViewModel)ListTransfer[i].UC_Resister.DataContext;
                            vm.BCurrentGainErr = BCurrentGainErr;
                        }
                    }
                    break;
                case 5: //"0X6.17-6", "标签12", 0x0, 0b11111111110000, false
                    break;
                case 6: //"0X8.3-2", "标签6", 0x0, 0b1100, false
                    break;
                case 7: //"0X9.7", "标签RGB0x9", 0x0, 0b10000000 || 0b01000000, true
                    // Register 7 holds the cross optimization flag in bit 7 and the Fron2
                    // parameter in its low bits.
                    RCrossOptimization = UIntOperation.GetBitsValue(register.R, 7, 7) != 0;
                    GCrossOptimization = UIntOperation.GetBitsValue(register.G, 7, 7) != 0;
                    BCrossOptimization = UIntOperation.GetBitsValue(register.B, 7, 7) != 0;
                    LowAshColorCastCompensationFron2R = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                    LowAshColorCastCompensationFron2G = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                    LowAshColorCastCompensationFron2B = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    break;
                case 8: //"0XA.7-0", "标签RGB0xA", 0x0, 0b11111111, false
                    break;
                case 9: //"0XB.7-6", "标签7", 0x0, 0b11000000, false
                    break;
                case 10: //"0XD.7-6", "标签RGB0xD", 0x0, 0b11000000, false
                    // Rebuilds the 10-bit coupling value from this register's low byte plus
                    // register 13 bits 7 to 6; for example, low 188 and high 2 give 700, which is
                    // then clamped to MaxCoupling. Case 13 rebuilds it from the other side, so
                    // both give the same value when the register passed in is the list's own
                    // entry.
                    CouplingToAdjust1R = (int)((UIntOperation.GetBitsValue(register.R, 7, 0)) + (UIntOperation.GetBitsValue(RegisterList[13].R, 7, 6) << 8));
                    CouplingToAdjust1G = (int)((UIntOperation.GetBitsValue(register.G, 7, 0)) + (UIntOperation.GetBitsValue(RegisterList[13].G, 7, 6) << 8));
                    CouplingToAdjust1B = (int)((UIntOperation.GetBitsValue(register.B, 7, 0)) + (UIntOperation.GetBitsValue(RegisterList[13].B, 7, 6) << 8));
                    break;
                case 11: //"0XC.5-0", "标签1", 0x0, 0b111111, false
                    ShadowEliminationTimeR = (byte)UIntOperation.GetBitsValue(register.R, 5, 0);
                    ShadowEliminationTimeG = (byte)UIntOperation.GetBitsValue(register.G, 5, 0);
                    ShadowEliminationTimeB = (byte)UIntOperation.GetBitsValue(register.B, 5, 0);
                    break;
                case 12: //"0XD.5-0", "标签1", 0x0, 0b111111, false
                    TheFirstSweepDarkCompensationTimeR = (byte)UIntOperation.GetBitsValue(register.R, 5, 0);
                    TheFirstSweepDarkCompensationTimeG = (byte)UIntOperation.GetBitsValue(register.G, 5, 0);
                    TheFirstSweepDarkCompensationTimeB = (byte)UIntOperation.GetBitsValue(register.B, 5, 0);
                    break;
                case 13: //"0XE.7-6", "标签RGB0xD", 0x0, 0b11000000, false
                    // Case 13 recombines the value from the high side, taking the low byte from
                    // RegisterList position 10.
                    CouplingToAdjust1R = (int)((UIntOperation.GetBitsValue(RegisterList[10].R, 7, 0)) + (UIntOperation.GetBitsValue(register.R, 7, 6) << 8));
                    CouplingToAdjust1G = (int)((UIntOperation.GetBitsValue(RegisterList[10].G, 7, 0)) + (UIntOperation.GetBitsValue(register.G, 7, 6) << 8));
                    CouplingToAdjust1B = (int)((UIntOperation.GetBitsValue(RegisterList[10].B, 7, 0)) + (UIntOperation.GetBitsValue(register.B, 7, 6) << 8));
                    break;
                case 14: //"0XF.7-5", "标签RGB0xF", 0x0, 0b111 || 0b10, false
                    // The raw bits 7 to 5 go through mapping. An unknown raw code leaves value at
                    // 0, which selects the first combo entry.
                    mapping.TryGetValue((byte)UIntOperation.GetBitsValue(register.R, 7, 5), out value);
                    LowAshUniformity = value;
                    value0x10_2 = (byte)UIntOperation.GetBitsValue(register.R, 2, 2);
                    value0x10_0 = (byte)UIntOperation.GetBitsValue(register.R, 0, 0);
                    // Bit 2 and bit 0 select the mode. The pair bit 2 = 0, bit 0 = 1 matches no
                    // branch and leaves HighRefreshMode as it was.
                    if (value0x10_2 == 0 && value0x10_0 == 0)
                    {
                        HighRefreshMode = 0x00;
                    }
                    else if (value0x10_2 == 1 && value0x10_0 == 0)
                    {
                        HighRefreshMode = 0x01;
                    }
                    else if (value0x10_2 == 1 && value0x10_0 == 1)
                    {
                        HighRefreshMode = 0x02;
                    }
                    break;
                case 15: //"0X10.0", "标签8", 0x0, 0b10, false
                    break;
                case 16: //0X10.1", "標範14", 0x0, 0b10, false
                    break;
                case 17: //"0X11.6-0", "标签17 || 标签RGB0x11", 0x0, 0b1000000001110, false
                    // Setting the low and mid bits recomputes BlackEnergySavingR from RegisterList
                    // each time, so the combo follows the register bits; case 28 supplies the high
                    // bit.
                    BlackEnergySavingRLow = (byte)UIntOperation.GetBitsValue(register.R, 4, 4);
                    BlackEnergySavingRMid = (byte)UIntOperation.GetBitsValue(register.R, 2, 2);
                    HorizontalStripesImproveEn = UIntOperation.GetBitsValue(register.R, 6, 6) != 0;
                    break;
                case 18: //"0X12.7-3", "标签1", 0x0, 0b11111000, false
                    break;
                case 19: //"0X13.2-0", "标签3", 0x0, 0b111, false
                    break;
                case 20: //"0X14.1", 0x0, 0b10, false
                    // The decoded value is copied to every panel in ListTransfer, and each of
                    // those setters also writes the receiver card flag.
                    EnableToRemoveBadPoints = UIntOperation.GetBitsValue(register.R, 1, 1) != 0;
                    if (ListTransfer != null)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            UC_ICND2069S_ExtendViewModel vm = (UC_ICND2069S_ExtendViewModel)ListTransfer[i].UC_Resister.DataContext;
                            vm.EnableToRemoveBadPoints = EnableToRemoveBadPoints;
                        }
                    }
                    break;
                case 21: //"0X15.7-0", "标签1", 0x0, 0b11111111, false
                    break;
                case 22: //"0X16.7-0", "标签1", 0x0, 0b11111111, false
                    break;
                case 23: //"0X17.6-0", "标签2", 0x0, 0b1111111, false
                    TheFirstSweepDarkCompensationR = (byte)UIntOperation.GetBitsValue(register.R, 6, 0);
                    TheFirstSweepDarkCompensationG = (byte)UIntOperation.GetBitsValue(register.G, 6, 0);
                    TheFirstSweepDarkCompensationB = (byte)UIntOperation.GetBitsValue(register.B, 6, 0);
                    break;
                case 24: //"0X18.7-0" + "0X19.3-0", "标签11", 0x0, 0b1111111100000000, "0X19.7-4", "标签RGB0x19", 0x0, 0b11111111 || 0b1000000 || 0b110000, false
                    break;
                case 25: //"0X1A.7-0" + "0X1B.3-2", "标签16", 0x0, 0b111111110000, false
                    break;
                case 26: //"0X1A.7-0", "标签19", 0x1, 0b11111111, false
                    // Only a raw 126 decodes to 1; 110 and every other byte give 0.
                    Iref = (byte)(UIntOperation.GetBitsValue(register.R, 7, 0) == 126 ? 1 : 0);
                    break;
                case 27: //"0X1B.5-0", "标签1", 0x0, 0b111111, false
                    // Register 27 carries both the slow open field (bits 5 to 3) and the knee
                    // voltage field (bits 2 to 1).
                    SlowlyOpenR = (byte)UIntOperation.GetBitsValue(register.R, 5, 3);
                    SlowlyOpenG = (byte)UIntOperation.GetBitsValue(register.G, 5, 3);
                    SlowlyOpenB = (byte)UIntOperation.GetBitsValue(register.B, 5, 3);
                    KneeVoltageR = (byte)UIntOperation.GetBitsValue(register.R, 2, 1);
                    KneeVoltageG = (byte)UIntOperation.GetBitsValue(register.G, 2, 1);
                    KneeVoltageB = (byte)UIntOperation.GetBitsValue(register.B, 2, 1);
                    break;
                case 28: //"0X1C.7" + "0X1B.4-0标签1", "标签1", 0x0, 0b11111111, false
                    ShadowEliminationLevelR = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                    ShadowEliminationLevelG = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                    ShadowEliminationLevelB = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    // The high bit of black energy saving shares register 28 with the shadow
                    // elimination level.
                    BlackEnergySavingRHigh = (byte)UIntOperation.GetBitsValue(register.R, 7, 7);
                    break;
                case 29: //"0X1D.5" + 1D.6, "标签RGB0x1D", 0x0, 0b11111 || 0b10, false
                    EnableCouplingToAdjust2R = UIntOperation.GetBitsValue(register.R, 5, 5) != 0;
                    EnableCouplingToAdjust2G = UIntOperation.GetBitsValue(register.G, 5, 5) != 0;
                    EnableCouplingToAdjust2B = UIntOperation.GetBitsValue(register.B, 5, 5) != 0;
                    break;
                case 30: //"0X1E.6" + 0X1D.5-0, "标签RGB0x1D", 0x0, 0b11111 || 0b10, false
                    // Only the red word of register 30 is read, matching the RGB-wide send in
                    // EnableCoupling.
                    EnableCoupling = UIntOperation.GetBitsValue(register.R, 6, 6) != 0;
                    break;
                case 31: //"0X1F.7-0" + "0X20.6-0", "标签RGB0x1F", 0x0, 0b11111111 || 0b111111, false
                    break;
                case 32: //"0X21.7-0" + "0X22.7-0", "标签RGB0x1F", 0x0, 0b11111111 || 0b111111, false
                    break;
                case 33: //"0X21.4-0", "标签RGB0x21", 0x0, 0b11111, false
                    LowAshColorCastCompensationFron1R = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                    LowAshColorCastCompensationFron1G = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                    LowAshColorCastCompensationFron1B = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    break;
                case 34: //"0X22.3", "低灰调试档位开关标签", 0x0, 0b1000, false
                    // Read from the red word only, like the other flags that are sent for all
                    // channels.
                    TheFirstLineEn = UIntOperation.GetBitsValue(register.R, 3, 3) != 0;
                    break;
                case 35: //"0X22.7-0", "标签1", 0x0, 0b11111111, false
                    break;
                case 36: //"0X23.5+0X23.7-3", "标签3", 0x0, 0b110111, false
                    break;
                case 37: //"0X24.2-0", "MUX在行头置时间", 0x0, 0b111, false
                    break;
                case 38: //"0X27.6-0", "标签9", 0x0, 0b1111111, false
                    break;
                case 39: //"0X28.7-0", "标签9", 0x0, 0b111111, false
                    break;
                case 40: //"0X28.7-0" + "0X29.7-0" + "0X2A.7-0", "标签1", 0x0, 0b11111111, false
                    // Register values are stored minus one. With SynAdjustEnable on, each line
                    // overwrites all three channels, so registers holding 11, 21 and 31 end as 30,
                    // 30, 30, and red and green are re-sent as 31.
                    RCurrentGain = (byte)(UIntOperation.GetBitsValue(register.R, 7, 0) - 1);
                    GCurrentGain = (byte)(UIntOperation.GetBitsValue(register.G, 7, 0) - 1);
                    BCurrentGain = (byte)(UIntOperation.GetBitsValue(register.B, 7, 0) - 1);
                    break;
                case 41: //"0X29.5-0", "标签RGB0x29", 0x0, 0b111111, "0X29.6", "标签RGB0x29", 0x0, 0b1000000
                    // Register 41 carries the coupling parameter 2 in bits 5 to 0 and the slow
                    // open enable in bit 6.
                    CouplingToAdjust2R = (byte)UIntOperation.GetBitsValue(register.R, 5, 0);
                    CouplingToAdjust2G = (byte)UIntOperation.GetBitsValue(register.G, 5, 0);
                    CouplingToAdjust2B = (byte)UIntOperation.GetBitsValue(register.B, 5, 0);
                    SlowlyOpenEnableR = UIntOperation.GetBitsValue(register.R, 6, 6) != 0;
                    SlowlyOpenEnableG = UIntOperation.GetBitsValue(register.G, 6, 6) != 0;
                    SlowlyOpenEnableB = UIntOperation.GetBitsValue(register.B, 6, 6) != 0;
                    break;
                case 42: //"0X2A.7-0", "标签1", 0x0, 0b11111111, false
                    break;
                case 43: //"0X2B.1-0", "标签18", 0x0, 0b11, false
                    break;
                case 44: //"0X2C.7-0" + "0X2D.7-0", "标签8-15", 0x0, 0b11111111, false
                    // Each of parameters 1 to 4 is rebuilt from a top bit in register 44 (bits 7,
                    // 6, 5 and 4) plus a nibble from register 45 or 46. For example, bit 7 = 1
                    // with register 45 bits 3 to 0 = 5 gives 21.
                    LowAshColorCastCompensation1R = (byte)((UIntOperation.GetBitsValue(register.R, 7, 7) << 4) + (byte)UIntOperation.GetBitsValue(RegisterList[45].R, 3, 0));
                    LowAshColorCastCompensation1G = (byte)((UIntOperation.GetBitsValue(register.G, 7, 7) << 4) + (byte)UIntOperation.GetBitsValue(RegisterList[45].G, 3, 0));
                    LowAshColorCastCompensation1B = (byte)((UIntOperation.GetBitsValue(register.B, 7, 7) << 4) + (byte)UIntOperation.GetBitsValue(RegisterList[45].B, 3, 0));
                    LowAshColorCastCompensation2R = (byte)((UIntOperation.GetBitsValue(register.R, 6, 6) << 4) + (byte)UIntOperation.GetBitsValue(RegisterList[45].R, 7, 4));
                    LowAshColorCastCompensation2G = (byte)((UIntOperation.GetBitsValue(register.G, 6, 6) << 4) + (byte)UIntOperation.GetBitsValue(RegisterList[45].G, 7, 4));
                    LowAshColorCastCompensation2B = (byte)((UIntOperation.GetBitsValue(register.B, 6, 6) << 4) + (byte)UIntOperation.GetBitsValue(RegisterList[45].B, 7, 4));
                    LowAshColorCastCompensation3R = (byte)((UIntOperation.GetBitsValue(register.R, 5, 5) << 4) + (byte)UIntOperation.GetBitsValue(RegisterList[46].R, 3, 0));
                    LowAshColorCastCompensation3G = (byte)((UIntOperation.GetBitsValue(register.G, 5, 5) << 4) + (byte)UIntOperation.GetBitsValue(RegisterList[46].G, 3, 0));
                    LowAshColorCastCompensation3B = (byte)((UIntOperation.GetBitsValue(register.B, 5, 5) << 4) + (byte)UIntOperation.GetBitsValue(RegisterList[46].B, 3, 0));
                    LowAshColorCastCompensation4R = (byte)((UIntOperation.GetBitsValue(register.R, 4, 4) << 4) + (byte)UIntOperation.GetBitsValue(RegisterList[46].R, 7, 4));
                    LowAshColorCastCompensation4G = (byte)((UIntOperation.GetBitsValue(register.G, 4, 4) << 4) + (byte)UIntOperation.GetBitsValue(RegisterList[46].G, 7, 4));
                    LowAshColorCastCompensation4B = (byte)((UIntOperation.GetBitsValue(register.B, 4, 4) << 4) + (byte)UIntOperation.GetBitsValue(RegisterList[46].B, 7, 4));
                    break;
                case 45: //"0X2C.3-0" + "0X2C.7标签RGB0x2C", 0x0, 0b11111+10000, "0X2C.7标签15" + "0X2C.4标签RGB0x2C", 0x0, 0b10000000 || 0b10000, "0X2C.2-0 " + "0X2C.6标签RGB0x2C", 0x0, 0b111+1000000, "0X2D.7", "标签RGB0x2C", 0x0, 0b10000000 || 0b1000000 || 0b110000000 |, false
                    // Same rebuild from the nibble side: the low and high nibbles of register 45,
                    // with the top bits from register 44 bits 7 and 6.
                    LowAshColorCastCompensation1R = (byte)(UIntOperation.GetBitsValue(register.R, 3, 0) + (UIntOperation.GetBitsValue(RegisterList[44].R, 7, 7) << 4));
                    LowAshColorCastCompensation1G = (byte)(UIntOperation.GetBitsValue(register.G, 3, 0) + (UIntOperation.GetBitsValue(RegisterList[44].G, 7, 7) << 4));
                    LowAshColorCastCompensation1B = (byte)(UIntOperation.GetBitsValue(register.B, 3, 0) + (UIntOperation.GetBitsValue(RegisterList[44].B, 7, 7) << 4));
                    LowAshColorCastCompensation2R = (byte)(UIntOperation.GetBitsValue(register.R, 7, 4) + (UIntOperation.GetBitsValue(RegisterList[44].R, 6, 6) << 4));
                    LowAshColorCastCompensation2G = (byte)(UIntOperation.GetBitsValue(register.G, 7, 4) + (UIntOperation.GetBitsValue(RegisterList[44].G, 6, 6) << 4));
                    LowAshColorCastCompensation2B = (byte)(UIntOperation.GetBitsValue(register.B, 7, 4) + (UIntOperation.GetBitsValue(RegisterList[44].B, 6, 6) << 4));
                    break;
                case 46: //"0X2E.3-0" + "0X2C.5标签RGB0x2C", 0x0, 0b11111+100000, "0X2E.7-4 " + "0X2C.4标签RGB0x2C", 0x0, 0b111+10000, false
                    // Uses the register 46 nibbles with register 44 bits 5 and 4.
                    LowAshColorCastCompensation3R = (byte)(UIntOperation.GetBitsValue(register.R, 3, 0) + (UIntOperation.GetBitsValue(RegisterList[44].R, 5, 5) << 4));
                    LowAshColorCastCompensation3G = (byte)(UIntOperation.GetBitsValue(register.G, 3, 0) + (UIntOperation.GetBitsValue(RegisterList[44].G, 5, 5) << 4));
                    LowAshColorCastCompensation3B = (byte)(UIntOperation.GetBitsValue(register.B, 3, 0) + (UIntOperation.GetBitsValue(RegisterList[44].B, 5, 5) << 4));
                    LowAshColorCastCompensation4R = (byte)(UIntOperation.GetBitsValue(register.R, 7, 4) + (UIntOperation.GetBitsValue(RegisterList[44].R, 4, 4) << 4));
                    LowAshColorCastCompensation4G = (byte)(UIntOperation.GetBitsValue(register.G, 7, 4) + (UIntOperation.GetBitsValue(RegisterList[44].G, 4, 4) << 4));
                    LowAshColorCastCompensation4B = (byte)(UIntOperation.GetBitsValue(register.B, 7, 4) + (UIntOperation.GetBitsValue(RegisterList[44].B, 4, 4) << 4));
                    break;
                case 47: //0X2F.4-0, "标签RGB0x2F", 0x0, 0b11111, false
                    LowAshColorCastCompensation5R = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                    LowAshColorCastCompensation5G = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                    LowAshColorCastCompensation5B = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    break;
                case 48: //"0X30.6-0", "标签RGB0x30", 0x0, 0b1111111, false
                    break;
                case 49: //"0X31.7" + "0X30.7-1", "标签RGB0x31", "标签RGB0x30", 0x0, 0b1 || 0b1111110, false
                    break;
                case 50: //"0X32.7-0", "标签RGB0x31", 0x0, 0b11111111, false
                    break;
                case 51: //"0X33.7-0", "标签RGB0x31", 0x0, 0b11111111, false
                    break;
                case 52: //"0X34.7-0", "标签RGB0x36", 0x0, 0b11111111, false
                    break;
                case 53: //"0X35.7-0", "标签RGB0x35", 0x0, 0b11111111, false
                    break;
                case 54: //"0X35.7-0", "标签RGB0x36", 0x0, 0b11111111, false
                    break;
                case 55: //"0X37.7-0" + "0X38.5-0", "标签RGB0x35", 0x0, 0b11111111 || 0b111111, false
                    break;
                case 56: //"0X37.7-0" + "0X38.5-0", "标签RGB0x35", 0x0, 0b11111111 || 0b111111, false
                    break;
                case 57: //"0X39.7-0" + "0X3A.6-0", "标签RGB0x3A", 0x0, 0b11111111 || 0b1111111, false
                    break;
                case 58: //"0X3A.6-0", "标签10", 0x0, 0b1111111, "0X3A.6-4", "标签RGB0x3A", 0x0, 0b1110000, false
                    // Bits 6 to 4 of each channel go through ElectricityAmendRmapping; raw 4 gives
                    // index 1, and a raw value outside 3 to 5 gives 0.
                    ElectricityAmendRmapping.TryGetValue((byte)UIntOperation.GetBitsValue(register.R, 6, 4), out value1);
                    ElectricityAmendR = value1;
                    ElectricityAmendRmapping.TryGetValue((byte)UIntOperation.GetBitsValue(register.G, 6, 4), out value2);
                    ElectricityAmendG = value2;
                    ElectricityAmendRmapping.TryGetValue((byte)UIntOperation.GetBitsValue(register.B, 6, 4), out value3);
                    ElectricityAmendB = value3;
                    break;
            }
        }

        public void SetAllRegisterToNormalMode(List<Register> registers)
        {
            // A null or empty list is ignored, and the previous RegisterList is kept.
            if (registers != null && registers.Count > 0)
            {
                // The list is stored before decoding because SetUCPropertyValue reads other
                // positions from RegisterList, not only the register passed in.
                RegisterList = registers;
                foreach (var tmp in registers)
                {
                    //设置属性值
                    SetUCPropertyValue(tmp);
                }
            }
        }

        public void UpdateDataFromRecvcard()
        {
        }

        public void ClearReferences()
        {
            // After this, SetUCPropertyValue returns at once and the setters update only local
            // state. The language handler is detached so that the static event no longer
            // references this object.
            RegisterList = null;
            ListTransfer = null;
            UCPropertyNotify = null;
            Common.Params.ConstValue.SwitchLanguage -= UpdateSwitchLanguage;
        }

        public void SetGainInfo(GainInfo gainInfo)
        {
            if (gainInfo == null)
            {
                // A null argument leaves the current gains untouched.
                return;
            }

            _gainInfo = gainInfo;

            // The sync flag is set before the gains, so with sync on each gain line overwrites all
            // three channels, and blue's value ends up in all of them.
            SynAdjustEnable = _gainInfo.IsSynAdjust;
            RCurrentGain = (byte)_gainInfo.RGain;
            GCurrentGain = (byte)_gainInfo.GGain;
            BCurrentGain = (byte)_gainInfo.BGain;
        }

        public GainInfo GetGainInfo()
        {
            // Created on the first call if SetGainInfo was never called. The same object is
            // updated and returned each time, so callers share it.
            if (_gainInfo == null)
            {
                _gainInfo = new GainInfo();
            }

            _gainInfo.IsSynAdjust = SynAdjustEnable;
            _gainInfo.RGain = RCurrentGain;
            _gainInfo.GGain = GCurrentGain;
            _gainInfo.BGain = BCurrentGain;

            return _gainInfo;
        }

        public CurrentGainStepInfo GetGainStepInfo()
        {
            // Returns the table built from register values 1 to 255; the second table is not
            // returned by any method here.
            return _gainStepInfo1;
        }

        public DefaultGain GetDefaultGain()
        {
            // Returns a new object on each call, with level 124 for every channel.
            return new DefaultGain() { RLevel = 124, GLevel = 124, BLevel = 124 };
        }

        #endregion

        #region --处理方法--

        /// <summary>
        /// Runs from the constructor, so Iref is still 0 when the first gain table is built and its
        /// step is 0.06. Tables already present are kept.
        /// </summary>
        private void Init()
        {
            if (_gainStepInfo1 == null)
            {
                _gainStepInfo1 = CreateDefineCurrentGainStepInfo();
            }
            if (_gainStepInfo2 == null)
            {
                _gainStepInfo2 = CreateDefineCurrentGainStepInfoNomal();
            }
            // The energy saving list is cleared and then replaced by a new collection, whose
            // setter raises PropertyChanged; its items carry data 0 to 2.
            this.BlackScreenEnergySavingR_ItemSource.Clear();
            List<ComboBoxDataSet> ds = new List<ComboBoxDataSet>();
            ds.Add(new ComboBoxDataSet(ModeBase.GetLangStrEx("效果优先", "chip_EffectFirst"), 0));
            ds.Add(new ComboBoxDataSet(ModeBase.GetLangStrEx("性能优先", "chip_EffectFirst1"), 1));
            ds.Add(new ComboBoxDataSet(ModeBase.GetLangStrEx("节能优先", "chip_EffectFirst2"), 2));
            BlackScreenEnergySavingR_ItemSource = new ObservableCollection<ComboBoxDataSet>(ds);

            List<ComboBoxDataSet> ds1 = new List<ComboBoxDataSet>();
            ds1.Add(new ComboBoxDataSet("0.5-2mA", 0));
            ds1.Add(new ComboBoxDataSet("2-10mA", 1));
            ds1.Add(new ComboBoxDataSet("10-18mA", 2));
            // Three separate collections are built from one list, so the channels share the item
            // objects but not the collections.
            ElectricityAmendR_ItemSource = new ObservableCollection<ComboBoxDataSet>(ds1);
            ElectricityAmendG_ItemSource = new ObservableCollection<ComboBoxDataSet>(ds1);
            ElectricityAmendB_ItemSource = new ObservableCollection<ComboBoxDataSet>(ds1);

            // The refresh mode entries carry data 0 to 2, matching HighRefreshMode and the
            // reverseMapping0x10 arrays.
            HighRefreshMode_ItemSource.Clear();
            List<ComboBoxDataSet> ds2 = new List<ComboBoxDataSet>();

            ds2.Add(new ComboBoxDataSet(ModeBase.GetLangStrEx("不开启", "chip_UnOpen"), 0));
            ds2.Add(new ComboBoxDataSet(ModeBase.GetLangStrEx("模式1", "chip_Module1"), 1));
            ds2.Add(new ComboBoxDataSet(ModeBase.GetLangStrEx("模式2", "chip_Module2"), 2));
            HighRefreshMode_ItemSource = new ObservableCollection<ComboBoxDataSet>(ds2);

            List<ComboBoxDataSet> ds3 = new List<ComboBoxDataSet>();
            ds3.Add(new ComboBoxDataSet("0.06mA", 0));
            ds3.Add(new ComboBoxDataSet("0.08mA", 1));
            // Iref choices, carrying data 0 and 1.
            IrefGain_ItemSource = new ObservableCollection<ComboBoxDataSet>(ds3);

            // Subscribes to the static language event; ClearReferences removes this handler.
            Common.Params.ConstValue.SwitchLanguage += UpdateSwitchLanguage;
        }

        private void UpdateSwitchLanguage()
        {
            // Real-time sending is switched off while the lists are rebuilt, and restored to its
            // previous value at the end.
            bool temp = CommonConstValue.Instance.IsDriverChipParamsSendRealTime;
            CommonConstValue.Instance.IsDriverChipParamsSendRealTime = false;
            // The current selection is saved before the items are replaced.
            var tmp1 = BlackEnergySavingR;
            this.BlackScreenEnergySavingR_ItemSource.Clear();
            List<ComboBoxDataSet> ds = new List<ComboBoxDataSet>();
            ds.Add(new ComboBoxDataSet(ModeBase.GetLangStrEx("效果优先", "chip_EffectFirst"), 0));
            ds.Add(new ComboBoxDataSet(ModeBase.GetLangStrEx("性能优先", "chip_EffectFirst1"), 1));
            ds.Add(new ComboBoxDataSet(ModeBase.GetLangStrEx("节能优先", "chip_EffectFirst2"), 2));
            BlackScreenEnergySavingR_ItemSource = new ObservableCollection<ComboBoxDataSet>(ds);
            RaisePropertyChanged("BlackScreenEnergySavingR_ItemSource");
            // The backing field is written directly, bypassing the setter, so no register
            // notification goes out. A value not found among the new items falls back to 0.
            _blackEnergySavingR = Convert.ToInt32(BlackScreenEnergySavingR_ItemSource.FirstOrDefault(x => Convert.ToInt32(x.Data) == tmp1)?.Data ?? 0);
            RaisePropertyChanged("BlackEnergySavingR");

            var tmp2 = HighRefreshMode;
            this.HighRefreshMode_ItemSource.Clear();
            List<ComboBoxDataSet> ds2 = new List<ComboBoxDataSet>();
            ds2.Add(new ComboBoxDataSet(ModeBase.GetLangStrEx("不开启", "chip_UnOpen"), 0));
            ds2.Add(new ComboBoxDataSet(ModeBase.GetLangStrEx("模式1", "chip_Module1"), 1));
            ds2.Add(new ComboBoxDataSet(ModeBase.GetLangStrEx("模式2", "chip_Module2"), 2));
            HighRefreshMode_ItemSource = new ObservableCollection<ComboBoxDataSet>(ds2);
            RaisePropertyChanged("HighRefreshMode_ItemSource");
            // Same restore for the refresh mode, which also bypasses the setter.
            _highRefreshModeR = Convert.ToInt32(HighRefreshMode_ItemSource.FirstOrDefault(x => Convert.ToInt32(x.Data) == tmp2)?.Data ?? 0);
            RaisePropertyChanged("HighRefreshMode");
            CommonConstValue.Instance.IsDriverChipParamsSendRealTime = temp;
        }
        #endregion

        #region --特殊方法--
        /// <summary>
        /// 255 steps with keys 0 to 254 and register values 1 to 255, matching the gain-plus-one
        /// encoding of register 40. The gain is (i + 1) * step * 0.01, where step is 0.06 when Iref
        /// equals 0 and 0.08 otherwise. For example, register 125 with 0.08 gives 0.1.
        /// </summary>
        public CurrentGainStepInfo CreateDefineCurrentGainStepInfo()
        {
            CurrentGainStepInfo gainStep = new CurrentGainStepInfo();
            gainStep.TotalStep = 255;

            for (int i = 0; i < gainStep.TotalStep; i++)
            {
                // The multiplier follows Iref at the time of the call and cannot change inside the
                // loop, so every step uses the same value; a table built after Iref becomes 1 uses
                // 0.08 throughout.
                float tmp = Iref == 0 ? 0.06f : 0.08f;

                RegistorGainMapping registorGainMapping = new RegistorGainMapping
                {
                    RegistorValue = i + 1,
                    CurrentGain = Convert.ToSingle((i + 1) * tmp * 0.01)
                };

                gainStep.GainStepMapping.Add(i, registorGainMapping);
            }
            return gainStep;
        }


        /// <summary>
        /// Static and independent of Iref: 172 steps, keyed and valued by register values 0 to 171,
        /// in two linear segments.
        /// </summary>
        public static CurrentGainStepInfo CreateDefineCurrentGainStepInfoNomal()
        {
            CurrentGainStepInfo gainStep = new CurrentGainStepInfo();
            gainStep.TotalStep = 172;

            for (int i = 0; i < gainStep.TotalStep; i++)
            {
                RegistorGainMapping registorGainMapping = new RegistorGainMapping
                {
                    RegistorValue = i
                };

                if (i <= 85)
                {
                    // First segment: 0.2205 plus 0.00525 per step, so i = 85 gives 0.66675.
                    registorGainMapping.CurrentGain = 0.2205f + (i * 0.00525f);
                }
                else
                {
                    // Second segment: (i - 43) times 0.0156, so i = 86 gives 0.6708, slightly
                    // above the end of the first segment, and i = 171 gives 1.9968.
                    registorGainMapping.CurrentGain = (i + 84 - 127) * 0.0156f;
                }

                gainStep.GainStepMapping.Add(i, registorGainMapping);
            }

            return gainStep;
        }

        #endregion
    }
}
