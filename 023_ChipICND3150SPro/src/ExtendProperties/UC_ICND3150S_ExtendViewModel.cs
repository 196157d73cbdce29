/*
 * Keeps one driver chip's extended register settings as bindable properties and moves them between
 * register words and the UI. When a property setter gets a new value, it passes a one-entry list
 * to UCPropertyNotify and then raises PropertyChanged. That entry names the register index, the
 * colour word (R, G, B, X or Err) and the field's high and low bit. SetUCPropertyValue does the
 * reverse and unpacks a Register's bit fields into the same properties. SetAllRegisterToNormalMode
 * must run first, because it stores the register list that loading, restoring defaults and the V4
 * fault check read. The commands restore defaults from the receiver card's chip configuration, or
 * send bad-point removal and fault-check packets in V3 or V4 form depending on the connection
 * mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using ProtocalLibComomon;
using Singleton;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Object.XxController;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipsLoader;
using Nova.SampleFrameWork.Common;
using LangStrResource;
using Nova.SampleFrameWork.Utilities;
using Controls.MessageBox;
using ThirdGenProtocolLib;
using FourthGenProtocolLib;
using SI.ControllerMode;
using SI.ControllerMode.Equipment;
using ScanBoardAccessor;

namespace Chip_ICND3150S_Pro.ExtendProperties
{
    /// <summary>
    /// Every register property follows one pattern. StartBitIndex is the high bit and EndBitIndex
    /// the low bit of its field, the same (high, low) order SetUCPropertyValue passes to
    /// GetBitsValue. The model Index always equals the zero-based case number in
    /// SetUCPropertyValue, so a field notified with Index 9 is read back under case 9. On load, X
    /// fields are taken from the R word and Err fields from the V word of the register.
    /// </summary>
    public class UC_ICND3150S_ExtendViewModel : ViewModelBase,IUCPropertyNotify,IDisposable
    {
        #region 属性

        /// <summary>
        /// 【R/G/B】
        ///【X】
        ///bit0
        ///低灰均匀性调节
        ///默认“0”
        ///“0”：正常模式
        ///“1”：某灰阶下均匀色偏补偿使能
        ///bit1
        ///灌电流接反检测
        ///默认“0”
        ///“0”：不使能
        ///“1”：使能
        ///bit[2:0]
        ///低灰色偏补偿调整量
        ///默认“0”
        ///当bit[X]=1，bit[2:0]最大调色偏补偿阈值
        /// </summary>
        public byte LowAshUniformity
        {
            // A two-bit X field at bits 7:6 of index 1, read back in case 1 from bits 7:6 of the R
            // word. The setter does not mask the value, so a byte above 3 is handed to
            // UCPropertyNotify unchanged.
            get => _lowAshUniformity;
            set
            {
                // An equal value returns before any notification. Reloading a register whose
                // fields did not change therefore sends nothing to UCPropertyNotify and raises no
                // PropertyChanged.
                if (value == _lowAshUniformity)
                    return;
                _lowAshUniformity = value;
                // Each change builds a fresh single-entry list. The backing field is assigned
                // before the callback, so a listener that reads this view model during
                // UCPropertyNotify already sees the new value.
                List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index = 1,
                    RGBType = RGBType.X,
                    StartBitIndex = 7,
                    EndBitIndex = 6,
                    Value = value
                });
                // Because of the null-conditional call, the setter also works before a listener is
                // attached and after ClearReferences removes it. In that case the value is only
                // stored and raised to bindings.
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("LowAshUniformity");
            }
        }

        /// <summary>
        /// bit5
        //  消影极性调整
        //  默认“0”
        //  “0”：正常模式
        //  “1”：负派
        /// </summary>
        public bool ReverseGrowthR
        {
            // A per-channel one-bit field at bit 5 of index 1. True sends 1 and false sends 0, and
            // case 1 sets the property true only when R bit 5 reads 1.
            get => _reverseGrowthR;
            set
            {
                if (value == _reverseGrowthR)
                    return;
                _reverseGrowthR = value;
                List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index = 1,
                    RGBType = RGBType.R,
                    StartBitIndex = 5,
                    EndBitIndex = 5,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("ReverseGrowthR");
            }
        }

        /// <summary>
        /// bit5
        /// 消影极性调整
        //  默认“0”
        //  “0”：正常模式
        //  “1”：负派
        /// </summary>
        public bool ReverseGrowthG
        {
            // The same bit 5 of index 1 as ReverseGrowthR, but in the G word. Each channel's bit
            // is independent, so changing one colour sends nothing for the other two.
            get => _reverseGrowthG;
            set
            {
                if (value == _reverseGrowthG)
                    return;
                _reverseGrowthG = value;
                List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index = 1,
                    RGBType = RGBType.G,
                    StartBitIndex = 5,
                    EndBitIndex = 5,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("ReverseGrowthG");
            }
        }
        
        /// <summary>
        /// bit5
        //  消影极性调整
        //  默认“0”
        //  “0”：正常模式
        //  “1”：负派
        /// </summary>
        public bool ReverseGrowthB
        {
            // Completes the per-channel set for bit 5. Case 1 loads R, G and B from their own
            // words, so the three can disagree.
            get => _reverseGrowthB;
            set
            {
                if (value == _reverseGrowthB)
                    return;
                _reverseGrowthB = value;
                List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index = 1,
                    RGBType = RGBType.B,
                    StartBitIndex = 5,
                    EndBitIndex = 5,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("ReverseGrowthB");
            }
        }
        
        /// <summary>
        /// bit[2:0]
        //  低灰色偏补偿调整量
        //  默认“0”_R
        /// </summary>
        public byte LowAshColorCastCompensationFronR
        {
            // A three-bit value in bits 2:0 of the R word of index 1. That word also carries
            // ReverseGrowthR at bit 5 and the bits 7:6 that case 1 reads as LowAshUniformity.
            // Values 0 to 7 fit the field; larger bytes are passed on unmasked.
            get => _LowAshColorCastCompensationFronR;
            set
            {
                if (value == _LowAshColorCastCompensationFronR)
                    return;
                _LowAshColorCastCompensationFronR = value;
                List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index = 1,
                    RGBType = RGBType.R,
                    StartBitIndex = 2,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("LowAshColorCastCompensationFronR");
            }
        }
        
        /// <summary>
        /// bit[2:0]
        //  低灰色偏补偿调整量
        //  默认“0”_G
        /// </summary>
        public byte LowAshColorCastCompensationFronG
        {
            get => _LowAshColorCastCompensationFronG;
            set
            {
                if (value == _LowAshColorCastCompensationFronG)
                    return;
                _LowAshColorCastCompensationFronG = value;
                List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index = 1,
                    RGBType = RGBType.G,
                    StartBitIndex = 2,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("LowAshColorCastCompensationFronG");
            }
        }
        
        /// <summary>
        /// bit[2:0]
        //  低灰色偏补偿调整量
        //  默认“0”_B
        /// </summary>
        public byte LowAshColorCastCompensationFronB
        {
            get => _LowAshColorCastCompensationFronB;
            set
            {
                if (value == _LowAshColorCastCompensationFronB)
                    return;
                _LowAshColorCastCompensationFronB = value;
                List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index = 1,
                    RGBType = RGBType.B,
                    StartBitIndex = 2,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("LowAshColorCastCompensationFronB");
            }
        }
        
        /// <summary>
        /// bit0
        /// 消低灰色偏使能
        //  默认“0”
        //  “0”：不使能
        //  “1”：使能
        /// </summary>
        public bool LowAshColorCastEnR
        {
            // Bit 0 of index 7. The same word holds ChannelSpeedAdjustment at bits 4:1,
            // ShortCircuitVoltage at 10:8 and KneeVoltage at 14:13. None of these ranges overlap,
            // so each property owns its own bits of that word.
            get => _LowAshColorCastEnR;
            set
            {
                if (value == _LowAshColorCastEnR)
                    return;
                _LowAshColorCastEnR = value;
                List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index = 7,
                    RGBType = RGBType.R,
                    StartBitIndex = 0,
                    EndBitIndex = 0,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("LowAshColorCastEnR");
            }
        }
        
        /// <summary>
        /// bit0
        /// 消低灰色偏使能
        //  默认“0”
        //  “0”：不使能
        //  “1”：使能
        /// </summary>
        public bool LowAshColorCastEnG
        {
            // Case 7 loads this G flag before the R and B flags. Each setter notifies only its own
            // field, so that order changes only the order in which notifications arrive.
            get => _LowAshColorCastEnG;
            set
            {
                if (value == _LowAshColorCastEnG)
                    return;
                _LowAshColorCastEnG = value;
                List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index = 7,
                    RGBType = RGBType.G,
                    StartBitIndex = 0,
                    EndBitIndex = 0,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("LowAshColorCastEnG");
            }
        }
        
        /// <summary>
        /// bit0
        /// 消低灰色偏使能
        //  默认“0”
        //  “0”：不使能
        //  “1”：使能
        /// </summary>
        public bool LowAshColorCastEnB
        {
            get => _LowAshColorCastEnB;
            set
            {
                if (value == _LowAshColorCastEnB)
                    return;
                _LowAshColorCastEnB = value;
                List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index = 7,
                    RGBType = RGBType.B,
                    StartBitIndex = 0,
                    EndBitIndex = 0,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("LowAshColorCastEnB");
            }
        }
        
        /// <summary>
        /// bit[4:1] 通道跳变速度调整 R
        //  控制消影关闭后N通道起到N+1通道的跳变速度。
        //  bit[4:1]  档位
        //  0x0   电路默认
        //  0x1   3us
        //  0x2   5us
        //  0x3   10us
        //  0x4   15us
        //  0x5   20us
        //  0x6   25us
        //  0x7   30us
        //  0x8   35us
        //  0x9   40us
        //  0xa   45us
        //  0xb   50us
        //  0xc   60us
        //  0xd   70us
        //  0xe   80us
        //  0xf   90us
        /// </summary>
        public byte ChannelSpeedAdjustmentR
        {
            // Four-bit code in bits 4:1, so 0x0 to 0xF fill the field exactly. Case 7 reads the
            // field from each colour word separately, which lets R, G and B hold different speeds.
            get => _channelSpeedAdjustmentR;
            set
            {
                if (value == _channelSpeedAdjustmentR)
                    return;
                _channelSpeedAdjustmentR = value;
                List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index = 7,
                    RGBType = RGBType.R,
                    StartBitIndex = 4,
                    EndBitIndex = 1,
                    Value = value
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("ChannelSpeedAdjustmentR");
            }
        }
        
        /// <summary>
        /// bit[4:1] 通道跳变速度调整 G
        //  控制消影关闭后N通道起到N+1通道的跳变速度。
        //  bit[4:1]  档位
        //  0x0   电路默认
        //  0x1   3us
        //  0x2   5us
        //  0x3   10us
        //  0x4   15us
        //  0x5   20us
        //  0x6   25us
        //  0x7   30us
        //  0x8   35us
        //  0x9   40us
        //  0xa   45us
        //  0xb   50us
        //  0xc   60us
        //  0xd   70us
        //  0xe   80us
        //  0xf   90us
        /// </summary>
        public byte ChannelSpeedAdjustmentG
        {
            get => _channelSpeedAdjustmentG;
            set
            {
                if (value == _channelSpeedAdjustmentG)
                    return;
                _channelSpeedAdjustmentG = value;
                List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index = 7,
                    RGBType = RGBType.G,
                    StartBitIndex = 4,
                    EndBitIndex = 1,
                    Value = value
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("ChannelSpeedAdjustmentG");
            }
        }
        
        /// <summary>
        /// bit[4:1] 通道跳变速度调整B
        //  控制消影关闭后N通道起到N+1通道的跳变速度。
        //  bit[4:1]  档位
        //  0x0   电路默认
        //  0x1   3us
        //  0x2   5us
        //  0x3   10us
        //  0x4   15us
        //  0x5   20us
        //  0x6   25us
        //  0x7   30us
        //  0x8   35us
        //  0x9   40us
        //  0xa   45us
        //  0xb   50us
        //  0xc   60us
        //  0xd   70us
        //  0xe   80us
        //  0xf   90us
        /// </summary>
        public byte ChannelSpeedAdjustmentB
        {
            get => _channelSpeedAdjustmentB;
            set
            {
                if (value == _channelSpeedAdjustmentB)
                    return;
                _channelSpeedAdjustmentB = value;
                List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index = 7,
                    RGBType = RGBType.B,
                    StartBitIndex = 4,
                    EndBitIndex = 1,
                    Value = value
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("ChannelSpeedAdjustmentB");
            }
        }
        
        /// <summary>
        /// bit[14:13]
        //  拐点电压选择R
        //  “0”：800mV
        //  “1”：600mV
        //  “2”：400mV
        //  “3”：200mV
        /// </summary>
        public byte KneeVoltageR
        {
            // Two-bit selector at bits 14:13 of index 7. Codes 0 to 3 fit; a byte of 4 or more is
            // not clipped here and reaches the listener as is.
            get => _kneeVoltageR;
            set
            {
                if (value == _kneeVoltageR)
                    return;
                _kneeVoltageR = value;
                List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index = 7,
                    RGBType = RGBType.R,
                    StartBitIndex = 14,
                    EndBitIndex = 13,
                    Value = value
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("KneeVoltageR");
            }
        }
        
        /// <summary>
        /// bit[14:13]
        //  拐点电压选择R
        //  “0”：800mV
        //  “1”：600mV
        //  “2”：400mV
        //  “3”：200mV
        /// </summary>
        public byte KneeVoltageG
        {
            get => _kneeVoltageG;
            set
            {
                if (value == _kneeVoltageG)
                    return;
                _kneeVoltageG = value;
                List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index = 7,
                    RGBType = RGBType.G,
                    StartBitIndex = 14,
                    EndBitIndex = 13,
                    Value = value
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("KneeVoltageG");
            }
        }
        
        /// <summary>
        /// bit[14:13]
        //  拐点电压选择R
        //  “0”：800mV
        //  “1”：600mV
        //  “2”：400mV
        //  “3”：200mV
        /// </summary>
        public byte KneeVoltageB
        {
            get => _kneeVoltageB;
            set
            {
                if (value == _kneeVoltageB)
                    return;
                _kneeVoltageB = value;
                List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index = 7,
                    RGBType = RGBType.B,
                    StartBitIndex = 14,
                    EndBitIndex = 13,
                    Value = value
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("KneeVoltageB");
            }
        }

        /// <summary>
        /// bit5,消坏点
        //  “0”：不消除坏点
        //  “1”：消除坏点
        /// </summary>
        public bool EnableToRemoveBadPoints
        {
            // A chip-wide X flag at bit 5 of index 5, read back from the R word. Besides its
            // register notification, its value chooses the payload of both fault-check sends: 0x55
            // or 0x54 for V3, and 5 or 4 for V4. Case 5 also copies it to every view model in
            // ListTransfer.
            get => _enableToRemoveBadPoints;
            set
            {
                if (value == _enableToRemoveBadPoints)
                    return;
                _enableToRemoveBadPoints = value;
                List<UCPropertyNotifyModel> model=new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index =5,
                    RGBType = RGBType.X,
                    StartBitIndex = 5,
                    EndBitIndex = 5,
                    Value =value?1:0
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("EnableToRemoveBadPoints");
            }
        }

        /// <summary>
        /// bit[10:8] 短路电压选择 R
        //  chip功能已经去除，此处设定废弃
        /// </summary>
        public int ShortCircuitVoltageR
        {
            // The type is int rather than byte, but case 7 assigns it through a byte cast of bits
            // 10:8. Values loaded from registers therefore stay between 0 and 7. Values set from
            // elsewhere pass unmasked.
            get => _shortCircuitVoltageR;
            set
            {
                if (value == _shortCircuitVoltageR)
                    return;
                _shortCircuitVoltageR = value;
                List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index =7,
                    RGBType = RGBType.R,
                    StartBitIndex = 10,
                    EndBitIndex = 8,
                    Value =value
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("ShortCircuitVoltageR");
            }
        }

        /// <summary>
        /// bit[10:8] 短路电压选择 R
        //  chip功能已经去除，此处设定废弃
        /// </summary>
        public int ShortCircuitVoltageG
        {
            get => _ShortCircuitVoltageG;
            set
            {
                if (value == _ShortCircuitVoltageG)
                    return;
                _ShortCircuitVoltageG = value;
                List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index = 7,
                    RGBType = RGBType.G,
                    StartBitIndex = 10,
                    EndBitIndex = 8,
                    Value = value
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("ShortCircuitVoltageG");
            }
        }
        
        /// <summary>
        /// bit[10:8] 短路电压选择 R
        //  chip功能已经去除，此处设定废弃
        /// </summary>
        public int ShortCircuitVoltageB
        {
            get => _ShortCircuitVoltageB;
            set
            {
                if (value == _ShortCircuitVoltageB)
                    return;
                _ShortCircuitVoltageB = value;
                List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index = 7,
                    RGBType = RGBType.B,
                    StartBitIndex = 10,
                    EndBitIndex = 8,
                    Value = value
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("ShortCircuitVoltageB");
            }
        }
        
        /// <summary>
        /// bit[11:9]  消影强度调节
        //  消影关闭后，降低通道前后单灌电流差值，减少光斑
        //  “000”   不消光斑
        //  “001”   弱消光斑
        //  “011”   中消光斑
        //  “111”   强消光斑
        /// </summary>
        public byte ShadowEliminationLevelR
        {
            // Three-bit level at bits 11:9 of index 9. The listed patterns 000, 001, 011 and 111
            // are the values 0, 1, 3 and 7. Other codes such as 2 or 5 are not rejected by the
            // setter.
            get => _shadowEliminationLevelR;
            set
            {
                if (value == _shadowEliminationLevelR)
                    return;
                _shadowEliminationLevelR = value;
                List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index =9,
                    RGBType = RGBType.R,
                    StartBitIndex = 11,
                    EndBitIndex = 9,
                    Value =value
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("ShadowEliminationLevelR");
            }
        }
        
        /// <summary>
        /// bit[11:9]  消影强度调节
        //  消影关闭后，降低通道前后单灌电流差值，减少光斑
        //  “000”   不消光斑
        //  “001”   弱消光斑
        //  “011”   中消光斑
        //  “111”   强消光斑
        /// </summary>
        public byte ShadowEliminationLevelG
        {
            get => _shadowEliminationLevelG;
            set
            {
                if (value == _shadowEliminationLevelG)
                    return;
                _shadowEliminationLevelG = value;
                List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index =9,
                    RGBType =RGBType.G,
                    StartBitIndex = 11,
                    EndBitIndex = 9,
                    Value =value
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("ShadowEliminationLevelG");
            }
        }
        
        /// <summary>
        /// bit[11:9]  消影强度调节
        //  消影关闭后，降低通道前后单灌电流差值，减少光斑
        //  “000”   不消光斑
        //  “001”   弱消光斑
        //  “011”   中消光斑
        //  “111”   强消光斑
        /// </summary>
        public byte ShadowEliminationLevelB
        {
            get => _shadowEliminationLevelB;
            set
            {
                if (value == _shadowEliminationLevelB)
                    return;
                _shadowEliminationLevelB = value;
                List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index =9,
                    RGBType = RGBType.B,
                    StartBitIndex = 11,
                    EndBitIndex = 9,
                    Value = value
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("ShadowEliminationLevelB");
            }
        }
        
        /// <summary>
        /// bit12  消影消除极性
        //  默认“0”
        //  “0”：消正极性光斑
        //  “1”：消负点光斑
        /// </summary>
        public bool ShadowEliminationEnR
        {
            // Bit 12 of index 9, directly above the 11:9 level field. Index 9 also holds
            // CasedDelayMatching at 6:5, ProtectionRever at 4:3 and ProtectionSetting at 2:0, and
            // all of these ranges are disjoint.
            get => _shadowEliminationEnR;
            set
            {
                if (value == _shadowEliminationEnR)
                    return;
                _shadowEliminationEnR = value;
                List<UCPropertyNotifyModel> model=new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index = 9,
                    RGBType = RGBType.R,
                    StartBitIndex = 12,
                    EndBitIndex = 12,
                    Value =value?1:0
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("ShadowEliminationEnR");
            }
        }
        
        /// <summary>
        /// bit12  消影消除极性
        //  默认“0”
        //  “0”：消正极性光斑
        //  “1”：消负点光斑
        /// </summary>
        public bool ShadowEliminationEnG
        {
            get => _shadowEliminationEnG;
            set
            {
                if (value == _shadowEliminationEnG)
                    return;
                _shadowEliminationEnG = value;
                List<UCPropertyNotifyModel> model=new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index = 9,
                    RGBType = RGBType.G,
                    StartBitIndex = 12,
                    EndBitIndex = 12,
                    Value =value?1:0
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("ShadowEliminationEnG");
            }
        }
        
        /// <summary>
        /// bit12  消影消除极性
        //  默认“0”
        //  “0”：消正极性光斑
        //  “1”：消负点光斑
        /// </summary>
        public bool ShadowEliminationEnB
        {
            get => _shadowEliminationEnB;
            set
            {
                if (value == _shadowEliminationEnB)
                    return;
                _shadowEliminationEnB = value;
                List<UCPropertyNotifyModel> model=new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index = 9,
                    RGBType = RGBType.B,
                    StartBitIndex = 12,
                    EndBitIndex = 12,
                    Value =value?1:0
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("ShadowEliminationEnB");
            }
        }
        
        /// <summary>
        /// bit[6:5] 行时刻配时微调
        //  用于解决灌电流错开行引起的画面横向偏移问题
        //  默认“0”
        //  “0”：不微调
        //  “1”：第1组和第3组错开1行
        //  “2”：第1组和第3组错开2行
        //   “3”：第1组和第3组错开3行
        /// </summary>
        public int CasedDelayMatchingR
        {
            // Backed by _casedDelayMatching. That field has no colour suffix but only this R
            // property uses it. It is a two-bit field at 6:5, int-typed, and is read back as int
            // in case 9.
            get => _casedDelayMatching;
            set
            {
                if (value == _casedDelayMatching)
                    return;
                _casedDelayMatching = value;
                List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index =9,
                    RGBType = RGBType.R,
                    StartBitIndex = 6,
                    EndBitIndex = 5,
                    Value =value
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("CasedDelayMatchingR");
            }
        }
        
        /// <summary>
        /// bit[6:5] 行时刻配时微调
        //  用于解决灌电流错开行引起的画面横向偏移问题
        //  默认“0”
        //  “0”：不微调
        //  “1”：第1组和第3组错开1行
        //  “2”：第1组和第3组错开2行
        //   “3”：第1组和第3组错开3行
        /// </summary>
        public int CasedDelayMatchingG
        {
            // Values 0 to 3 fit the two bits. As an int property it can also receive negative
            // numbers or numbers above 3, and the setter passes them on unmasked.
            get => _CasedDelayMatchingG;
            set
            {
                if (value == _CasedDelayMatchingG)
                    return;
                _CasedDelayMatchingG = value;
                List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index = 9,
                    RGBType = RGBType.G,
                    StartBitIndex = 6,
                    EndBitIndex = 5,
                    Value = value
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("CasedDelayMatchingG");
            }
        }
        
        /// <summary>
        /// bit[6:5] 行时刻配时微调
        //  用于解决灌电流错开行引起的画面横向偏移问题
        //  默认“0”
        //  “0”：不微调
        //  “1”：第1组和第3组错开1行
        //  “2”：第1组和第3组错开2行
        //   “3”：第1组和第3组错开3行
        /// </summary>
        public int CasedDelayMatchingB
        {
            get => _CasedDelayMatchingB;
            set
            {
                if (value == _CasedDelayMatchingB)
                    return;
                _CasedDelayMatchingB = value;
                List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index = 9,
                    RGBType = RGBType.B,
                    StartBitIndex = 6,
                    EndBitIndex = 5,
                    Value = value
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("CasedDelayMatchingB");
            }
        }
        
        /// <summary>
        /// bit[1:0]
        //  消影恒消变模式
        //  默认“0”
        //  “00”：黑场恒消


        // “11”：黑场消变

        // 该模式下黑场消变，大能耗灰阶和白场恒消
        /// </summary>
        public bool BlackEnergySavingR
        {
            // A bool that covers the two-bit field 1:0 of index 5: true writes 3 (binary 11) and
            // false writes 0. Case 5 sets it true only when the field equals 3. A register holding
            // 1 or 2 therefore loads as false, and toggling it afterwards replaces that value with
            // 3 or 0.
            get => _blackEnergySavingR;
            set
            {
                if (value == _blackEnergySavingR)
                    return;
                _blackEnergySavingR = value;
                
                List<UCPropertyNotifyModel> model=new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index =5,
                    RGBType = RGBType.R,
                    StartBitIndex = 1,
                    EndBitIndex = 0,
                    Value =value?3:0
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("BlackEnergySavingR");
            }
        }
        
        /// <summary>
        /// bit[1:0]
        //  消影恒消变模式
        //  默认“0”
        //  “00”：黑场恒消


        // “11”：黑场消变

        // 该模式下黑场消变，大能耗灰阶和白场恒消
        /// </summary>
        public bool BlackEnergySavingG
        {
            get => _blackEnergySavingG;
            set
            {
                if (value == _blackEnergySavingG)
                    return;
                _blackEnergySavingG = value;
                
                List<UCPropertyNotifyModel> model=new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index =5,
                    RGBType = RGBType.G,
                    StartBitIndex = 1,
                    EndBitIndex = 0,
                    Value =value?3:0
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("BlackEnergySavingG");
            }
        }
        
        /// <summary>
        /// bit[1:0]
        //  消影恒消变模式
        //  默认“0”
        //  “00”：黑场恒消


        // “11”：黑场消变

        // 该模式下黑场消变，大能耗灰阶和白场恒消
        /// </summary>
        public bool BlackEnergySavingB
        {
            get => _blackEnergySavingB;
            set
            {
                if (value == _blackEnergySavingB)
                    return;
                _blackEnergySavingB = value;
                
                List<UCPropertyNotifyModel> model=new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index =5,
                    RGBType = RGBType.B,
                    StartBitIndex = 1,
                    EndBitIndex = 0,
                    Value =value?3:0
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("BlackEnergySavingB");
            }
        }

        /// <summary>
        /// bit[2：1]
        //  快速关断使能
        //  00：常开
        //  01：增强电流输出，增大500pF负载能力
        //  10：增强电流输出，增大1000pF负载能力
        //  11：增强电流输出，增大2000pF负载能力
        // 默认整颗Chip开启
        // “0”：不开启
        // “1”：开启
        /// </summary>
        public bool Protection
        {
            // Maps a bool onto the two-bit X field 2:1 of index 11 with inverted sense: true
            // writes 0 and false writes 2. Case 11 reads true only when the field is 0, so 1, 2
            // and 3 all load as false. A field holding 3 becomes 2 after toggling to true and
            // back.
            get => _protection;
            set
            {
                if (value == _protection)
                    return;
                _protection = value;
                List<UCPropertyNotifyModel> model=new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index =11,
                    RGBType = RGBType.X,
                    StartBitIndex = 2,
                    EndBitIndex = 1,
                    Value =value?0:2
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("Protection");
            }
        }
        
        /// <summary>
        /// bit[2:0]
        /// 防红绿
        //  0：默认值
        //  1：降低update拉平阈值
        //  2：降低微弱灌电流
        //  3：update拉平阈值，和微弱灌电流都降低
        //  4：增加os益
        //  5：增加os益+update拉平降低阈值
        //  6：增加os益+灌电流降低
        //  7：增加os益+update拉平降低阈值+灌电流降低
        /// </summary>
        public byte ProtectionSettingR
        {
            // Three-bit code 0 to 7 at bits 2:0 of index 9. In the listed codes, bits 0, 1 and 2
            // each add one adjustment. For example, 5 is 4 plus 1, and 7 combines all three.
            get => _protectionSettingR;
            set
            {
                if (value == _protectionSettingR)
                    return;
                _protectionSettingR = value;
                List<UCPropertyNotifyModel> model=new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index =9,
                    RGBType = RGBType.R,
                    StartBitIndex = 2,
                    EndBitIndex = 0,
                    Value =value
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("ProtectionSettingR");
            }
        }
        
        /// <summary>
        /// bit[2:0]
        /// 防红绿
        //  0：默认值
        //  1：降低update拉平阈值
        //  2：降低微弱灌电流
        //  3：update拉平阈值，和微弱灌电流都降低
        //  4：增加os益
        //  5：增加os益+update拉平降低阈值
        //  6：增加os益+灌电流降低
        //  7：增加os益+update拉平降低阈值+灌电流降低
        /// </summary>
        public byte ProtectionSettingG
        {
            get => _protectionSettingG;
            set
            {
                if (value == _protectionSettingG)
                    return;
                _protectionSettingG = value;
                List<UCPropertyNotifyModel> model=new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index =9,
                    RGBType = RGBType.G,
                    StartBitIndex = 2,
                    EndBitIndex = 0,
                    Value =value
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("ProtectionSettingG");
            }
        }
        
        /// <summary>
        /// bit[2:0]
        /// 防红绿
        //  0：默认值
        //  1：降低update拉平阈值
        //  2：降低微弱灌电流
        //  3：update拉平阈值，和微弱灌电流都降低
        //  4：增加os益
        //  5：增加os益+update拉平降低阈值
        //  6：增加os益+灌电流降低
        //  7：增加os益+update拉平降低阈值+灌电流降低
        /// </summary>
        public byte ProtectionSettingB
        {
            get => _protectionSettingB;
            set
            {
                if (value == _protectionSettingB)
                    return;
                _protectionSettingB = value;
                List<UCPropertyNotifyModel> model=new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index =9,
                    RGBType = RGBType.B,
                    StartBitIndex = 2,
                    EndBitIndex = 0,
                    Value =value
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("ProtectionSettingB");
            }
        }
        
        /// <summary>
        /// 746
        //  bit[4:3] r 消影差值方向
        //     默认“0”
        //     “0”：正常模式
        //     “1”：反向 
        /// </summary>
        public byte ProtectionReverR
        {
            // Two-bit field 4:3 of index 9. The summary lists only 0 and 1, but the setter passes
            // 2 or 3 on as well.
            get => _protectionReverR;
            set
            {
                if (value == _protectionReverR)
                    return;
                _protectionReverR = value;
                List<UCPropertyNotifyModel> model=new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index =9,
                    RGBType = RGBType.R,
                    StartBitIndex = 4,
                    EndBitIndex = 3,
                    Value =value
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("ProtectionReverR");
            }
        }
        
        /// <summary>
        /// 746
        //  bit[4:3] r 消影差值方向
        //     默认“0”
        //     “0”：正常模式
        //     “1”：反向 
        /// </summary>
        public byte ProtectionReverG
        {
            get => _protectionReverG;
            set
            {
                if (value == _protectionReverG)
                    return;
                _protectionReverG = value;
                List<UCPropertyNotifyModel> model=new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index =9,
                    RGBType = RGBType.G,
                    StartBitIndex = 4,
                    EndBitIndex = 3,
                    Value =value
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("ProtectionReverG");
            }
        }
        
        /// <summary>
        /// 746
        //  bit[4:3] r 消影差值方向
        //     默认“0”
        //     “0”：正常模式
        //     “1”：反向 
        /// </summary>
        public byte ProtectionReverB
        {
            get => _protectionReverB;
            set
            {
                if (value == _protectionReverB)
                    return;
                _protectionReverB = value;
                List<UCPropertyNotifyModel> model=new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index =9,
                    RGBType = RGBType.B,
                    StartBitIndex = 4,
                    EndBitIndex = 3,
                    Value =value
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("ProtectionReverB");
            }
        }

        /// <summary>
        /// bit[15]
        //  电磁干扰抑制功能
        //  默认“0”
        //   “0”：不调整
        //   “1”：上电时，错开通道启动EMI
        /// </summary>
        public bool ChannelEMI
        {
            // A single chip-wide bit 15 of index 11, stored in _channelEMIR. Case 11 reads it from
            // the R word only.
            get => _channelEMIR;
            set
            {
                if (value == _channelEMIR)
                    return;
                _channelEMIR= value;
                List<UCPropertyNotifyModel> model=new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index =11,
                    RGBType = RGBType.X,
                    StartBitIndex = 15,
                    EndBitIndex = 15,
                    Value =value?1:0
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("ChannelEMI");
            }
        }
        
        /// <summary>
        /// bit[11:9]  消影强度调节
        //  消影关闭后，降低通道前后单灌电流差值，减少光斑
        //  “000”   不消光斑
        //  “001”   弱消光斑
        //  “011”   中消光斑
        //  “111”   强消光斑
        /// </summary>
        public byte StringEditR
        {
            // Three-bit field 11:9 of index 11. It is separate from the ShadowEliminationLevel
            // field at the same bit positions of index 9, because the notified Index differs.
            get => _stringEditR;
            set
            {
                if (value == _stringEditR)
                    return;
                _stringEditR = value;
                List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index = 11,
                    RGBType = RGBType.R,
                    StartBitIndex = 11,
                    EndBitIndex = 9,
                    Value = value
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("StringEditR");
            }
        }
        
        /// <summary>
        /// bit[11:9]  消影强度调节
        //  消影关闭后，降低通道前后单灌电流差值，减少光斑
        //  “000”   不消光斑
        //  “001”   弱消光斑
        //  “011”   中消光斑
        //  “111”   强消光斑
        /// </summary>
        public byte StringEditG
        {
            get => _stringEditG;
            set
            {
                if (value == _stringEditG)
                    return;
                _stringEditG = value;
                List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index = 11,
                    RGBType = RGBType.G,
                    StartBitIndex = 11,
                    EndBitIndex = 9,
                    Value = value
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("StringEditG");
            }
        }
        
        /// <summary>
        /// bit[11:9]  消影强度调节
        //  消影关闭后，降低通道前后单灌电流差值，减少光斑
        //  “000”   不消光斑
        //  “001”   弱消光斑
        //  “011”   中消光斑
        //  “111”   强消光斑
        /// </summary>
        public byte StringEditB
        {
            get => _stringEditB;
            set
            {
                if (value == _stringEditB)
                    return;
                _stringEditB = value;
                List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index = 11,
                    RGBType = RGBType.B,
                    StartBitIndex = 11,
                    EndBitIndex = 9,
                    Value = value
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("StringEditB");
            }
        }

        /// <summary>
        /// bit0
        ///低功耗模式
        ///默认“0”
        ///“0”：正常模式
        ///“1”：低功耗模式
        /// </summary>
        public bool SleepMode
        {
            // The only field handled for index 13: X bit 0, read back in case 13 from R bit 0.
            get => _sleepMode;
            set
            {
                if (value == _sleepMode)
                    return;
                _sleepMode = value;
                List<UCPropertyNotifyModel> model=new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index =13,
                    RGBType = RGBType.X,
                    StartBitIndex = 0,
                    EndBitIndex = 0,
                    Value =value?1:0
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("SleepMode");
            }
        }

        /// <summary>
        /// 画质修正灌电流大小，6+1bit，[6:0]
        /// </summary>
        public byte RCurrentGain
        {
            // Seven-bit gain at bits 14:8 of the R word of index 3. In UpdateGainRG, bit 6 of the
            // value adds 61 units and bits 5:0 add one unit each.
            get => _rCurrentGain;
            set
            {
                if (value == _rCurrentGain)
                    return;

                _rCurrentGain = value;
                List<UCPropertyNotifyModel> model=new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index=3,
                    RGBType = RGBType.R,
                    StartBitIndex = 14,
                    EndBitIndex = 8,
                    Value = value
                });
                UCPropertyNotify?.Invoke(model);
                // The milliamp text is recomputed with the current Iref after the notification. If
                // Iref changes later, its setter recomputes all three texts, so loading case 3
                // before case 5 does not leave them stale.
                GainsR = UpdateGainRG(value, (byte)Iref);
                RaisePropertyChanged("RCurrentGain");
            }
        }
        
        /// <summary>
        /// 画质修正灌电流大小，6+1bit，[6:0]
        /// </summary>
        public byte GCurrentGain
        {
            // Same layout as RCurrentGain, but in the G word. The G Err gain is loaded in the same
            // case 3, from the V word of that register.
            get => _gCurrentGain;
            set
            {
                if (value == _gCurrentGain)
                    return;

                _gCurrentGain = value;
                List<UCPropertyNotifyModel> model=new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index=3,
                    RGBType = RGBType.G,
                    StartBitIndex = 14,
                    EndBitIndex = 8,
                    Value = value
                });
                UCPropertyNotify?.Invoke(model);
                GainsG = UpdateGainRG(value, (byte)Iref);
                RaisePropertyChanged("GCurrentGain");
            }
        }
        
        /// <summary>
        /// 画质修正灌电流大小，6+1bit，[6:0]
        /// </summary>
        public byte BCurrentGain
        {
            get => _bCurrentGain;
            set
            {
                if (value == _bCurrentGain)
                    return;

                _bCurrentGain = value;
                List<UCPropertyNotifyModel> model=new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index=3,
                    RGBType = RGBType.B,
                    StartBitIndex = 14,
                    EndBitIndex = 8,
                    Value = value
                });
                UCPropertyNotify?.Invoke(model);
                GainsB = UpdateGainRG(value, (byte)Iref);
                RaisePropertyChanged("BCurrentGain");
            }
        }
        
        

        /// <summary>
        /// 低功耗电流大小，[6:0]
        /// </summary>
        public byte RCurrentGainErr
        {
            // Err gains are 7-bit values at bits 6:0 of the V word. R, G and B sit on separate
            // indexes 2, 3 and 4, not in separate colour words, and cases 2, 3 and 4 each read one
            // of them.
            get { return _rCurrentGainErr; }
            set
            {
                if(value == _rCurrentGainErr)
                    return;
                _rCurrentGainErr = value;
                List<UCPropertyNotifyModel> model=new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index =2,
                    RGBType=RGBType.Err,
                    StartBitIndex = 6,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(model);
                // Uses Ireferr, not Iref, as the reference. The Ireferr setter recomputes these
                // three texts whenever it changes.
                GainserrR = UpdateGainRG(value, (byte)Ireferr);
                // The expression overload raises the same change notice as passing the name as a
                // string, but is checked by the compiler against the property.
                RaisePropertyChanged(() => RCurrentGainErr);
            }
        }
        /// <summary>
        /// 低功耗电流大小，[6:0]
        /// </summary>
        public byte GCurrentGainErr
        {
            // Index 3 also carries RCurrentGain, GCurrentGain, BCurrentGain and SmallGainAdd in
            // the R, G and B words. This Err field uses the V word of that register, so the fields
            // do not collide.
            get { return _gCurrentGainErr; }
            set
            {
                if(value == _gCurrentGainErr)
                    return;
                _gCurrentGainErr = value;
                List<UCPropertyNotifyModel> model=new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index =3,
                    RGBType=RGBType.Err,
                    StartBitIndex = 6,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(model);
                GainserrG = UpdateGainRG(value, (byte)Ireferr);
                RaisePropertyChanged(() => GCurrentGainErr);
            }
        }
        /// <summary>
        /// 低功耗电流大小，[6:0]
        /// </summary>
        public byte BCurrentGainErr
        {
            // Among the properties here, index 4 holds only this field.
            get { return _bCurrentGainErr; }
            set
            {
                if(value == _bCurrentGainErr)
                    return;
                _bCurrentGainErr = value;
                List<UCPropertyNotifyModel> model=new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index = 4,
                    RGBType=RGBType.Err,
                    StartBitIndex = 6,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(model);
                GainserrB = UpdateGainRG(value, (byte)Ireferr);
                RaisePropertyChanged(() => BCurrentGainErr);
            }
        }
        /// <summary>
        /// 基准灌电流，[14:9]
        /// </summary>
        public int Iref
        {
            // Six-bit reference at bits 14:9 of the X word of index 5, read back from R bits 14:9.
            // Callers cast it to byte for UpdateGainRG, and a 6-bit value (0 to 63) fits without
            // loss.
            get { return _iref; }
            set
            {
                if(value == _iref)
                    return;
                _iref = value;
                List<UCPropertyNotifyModel> model=new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index =5,
                    RGBType=RGBType.X,
                    StartBitIndex = 14,
                    EndBitIndex = 9,
                    Value = value
                });
                UCPropertyNotify?.Invoke(model);
                // Each GainsX is recomputed from its stored gain byte. Changing Iref alone
                // therefore refreshes all three texts even though no gain changed.
                GainsR = UpdateGainRG(RCurrentGain, (byte)Iref);
                GainsG = UpdateGainRG(GCurrentGain, (byte)Iref);
                GainsB = UpdateGainRG(BCurrentGain, (byte)Iref);
                RaisePropertyChanged("Iref");
            }
        }
        /// <summary>
        /// 基准灌电流，[14:9]
        /// </summary>
        public int Ireferr
        {
            // Uses the same bits 14:9 of index 5 as Iref, but is tagged Err and so lives in the V
            // word. Case 5 reads it from V before Iref is read from R.
            get { return _ireferr; }
            set
            {
                if(value == _ireferr)
                    return;
                _ireferr = value;
                List<UCPropertyNotifyModel> model=new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index =5,
                    RGBType=RGBType.Err,
                    StartBitIndex = 14,
                    EndBitIndex = 9,
                    Value = value
                });
                UCPropertyNotify?.Invoke(model);
                // Uses the incoming value cast to byte. Since the field was already assigned, this
                // equals Ireferr at this point.
                GainserrR = UpdateGainRG(RCurrentGainErr, (byte)value);
                GainserrG = UpdateGainRG(GCurrentGainErr, (byte)value);
                GainserrB = UpdateGainRG(BCurrentGainErr, (byte)value);
                RaisePropertyChanged("Ireferr");
            }
        }

        /// <summary>
        /// 增加灌电流，rgb每通道独立可调
        /// </summary>
        public byte SmallGainAddR
        {
            // Three-bit field 6:4 of index 3, below the 14:8 gain field in the same word. It plays
            // no part in UpdateGainRG, so it changes no milliamp text.
            get { return _smallGainAddR; }
            set
            {
                if(value == _smallGainAddR)
                    return;
                _smallGainAddR = value;
                List<UCPropertyNotifyModel> model=new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index =3,
                    RGBType=RGBType.R,
                    StartBitIndex =6,
                    EndBitIndex =4,
                    Value = value
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("SmallGainAddR");
            }
        }
        
        /// <summary>
        /// 增加灌电流，rgb每通道独立可调
        /// </summary>
        public byte SmallGainAddG
        {
            get { return _smallGainAddG; }
            set
            {
                if(value == _smallGainAddG)
                    return;
                _smallGainAddG = value;
                List<UCPropertyNotifyModel> model=new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index =3,
                    RGBType=RGBType.G,
                    StartBitIndex =6,
                    EndBitIndex =4,
                    Value = value
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("SmallGainAddG");
            }
        }
        
        /// <summary>
        /// 增加灌电流，rgb每通道独立可调
        /// </summary>
        public byte SmallGainAddB
        {
            get { return _smallGainAddB; }
            set
            {
                if(value == _smallGainAddB)
                    return;
                _smallGainAddB = value;
                List<UCPropertyNotifyModel> model=new List<UCPropertyNotifyModel>();
                model.Add(new UCPropertyNotifyModel
                {
                    Index =3,
                    RGBType=RGBType.B,
                    StartBitIndex =6,
                    EndBitIndex =4,
                    Value = value
                });
                UCPropertyNotify?.Invoke(model);
                RaisePropertyChanged("SmallGainAddB");
            }
        }
        
        /// <summary>
        /// Other register controls whose DataContext is this view model type. Case 5 of
        /// SetUCPropertyValue pushes EnableToRemoveBadPoints into each, keeping the flag equal
        /// across them. When it is null, that step is skipped.
        /// </summary>
        public List<RegisterModel> ListTransfer { get; set; }
        #endregion
        
        /// <summary>
        /// Holds the caller's list itself, as set by SetAllRegisterToNormalMode. OnSetConfigDefault
        /// overwrites its entries in place, and GetMySpecialGroupBytes and SendBadPointICparam read
        /// from it, so every holder of the list sees those changes.
        /// </summary>
        private List<Register> _registerList;
        /// <summary>
        /// Numeric text from UpdateGainRG without a unit; the public getters append mA.
        /// </summary>
        private string gainsR;
        private string gainsG;
        private string gainsB;
        private string gainserrR;
        private string gainserrG;
        private string gainserrB;
        private bool _enableToRemoveBadPoints;
        private byte _shadowEliminationLevelR;
        private byte _shadowEliminationLevelG;
        private byte _shadowEliminationLevelB;
        private bool _shadowEliminationEnR;
        private bool _shadowEliminationEnG;
        private bool _shadowEliminationEnB;
        private byte _lowAshUniformity;
        private bool _reverseGrowthR;
        private bool _reverseGrowthG;
        private bool _reverseGrowthB;
        private byte _LowAshColorCastCompensationFronR;
        private byte _LowAshColorCastCompensationFronG;
        private byte _LowAshColorCastCompensationFronB;
        private bool _LowAshColorCastEnR;
        private bool _LowAshColorCastEnG;
        private bool _LowAshColorCastEnB;
        private byte _channelSpeedAdjustmentR;
        private byte _channelSpeedAdjustmentG;
        private byte _channelSpeedAdjustmentB;
        private byte _kneeVoltageR;
        private byte _kneeVoltageG;
        private byte _kneeVoltageB;
        private int _shortCircuitVoltageR;
        private int _ShortCircuitVoltageG;
        private int _ShortCircuitVoltageB;
        private int _casedDelayMatching;
        private int _CasedDelayMatchingG;
        private int _CasedDelayMatchingB;
        private bool _blackEnergySavingR;
        private bool _blackEnergySavingG;
        private bool _blackEnergySavingB;
        private bool _protection;
        private byte _protectionSettingR;
        private byte _protectionSettingG;
        private byte _protectionSettingB;
        private byte _protectionReverR;
        private byte _protectionReverG;
        private byte _protectionReverB;
        private bool _channelEMIR;
        private byte _stringEditR;
        private byte _stringEditG;
        private byte _stringEditB;
        private bool _sleepMode;
        private byte _rCurrentGain;
        private byte _gCurrentGain;
        private byte _bCurrentGain;
        private byte _rCurrentGainErr;
        private byte _gCurrentGainErr;
        private byte _bCurrentGainErr;
        private int _iref;
        private int _ireferr;
        private byte _smallGainAddR;
        private byte _smallGainAddG;
        private byte _smallGainAddB;
        /// <summary>
        /// The command fields are created on the first read of their properties and reused
        /// afterwards.
        /// </summary>
        private RelayCommand _btnSettingConfig;


        private RelayCommand _checkSettingConfig;


        private RelayCommand _btnSettingDefault;


        #region 信号处理
        /// <summary>
        /// Json.NET skips this delegate when the view model is serialized. Whoever sets it receives
        /// one list per changed register property, with StartBitIndex as the field's high bit and
        /// EndBitIndex as its low bit.
        /// </summary>
        [JsonIgnore] public Action<List<UCPropertyNotifyModel>> UCPropertyNotify { get; set; }

        /// <summary>
        /// 灌电流正值
        /// </summary>
        public string GainsR
        {
            // Concatenating a null field with "mA" yields just "mA", which is what shows before
            // the first gain is computed.
            get => gainsR+"mA";
            set
            {
                // Unlike the register properties, there is no equality check, so every assignment
                // raises PropertyChanged. That includes the recomputes triggered by Iref.
                gainsR = value;
                RaisePropertyChanged(nameof(GainsR));
            }
        }
        
        /// <summary>
        /// 灌电流正值
        /// </summary>
        public string GainsG
        {
            get => gainsG+"mA";
            set
            {
                gainsG = value;
                RaisePropertyChanged(nameof(GainsG));
            }
        }
        
        /// <summary>
        /// 灌电流正值
        /// </summary>
        public string GainsB
        {
            get => gainsB+"mA";
            set
            {
                gainsB = value;
                RaisePropertyChanged(nameof(GainsB));
            }
        }
        
        /// <summary>
        /// 灌电流负值
        /// </summary>
        public string GainserrR
        {
            // Text for the Err gains, built from the Err gain byte and Ireferr. Like GainsR, it
            // reads "mA" alone until first computed.
            get => gainserrR+"mA";
            set
            {
                gainserrR = value;
                RaisePropertyChanged(nameof(GainserrR));
            }
        }
        
        /// <summary>
        /// 灌电流负值
        /// </summary>
        public string GainserrG
        {
            get => gainserrG+"mA";
            set
            {
                gainserrG = value;
                RaisePropertyChanged(nameof(GainserrG));
            }
        }
        
        /// <summary>
        /// 灌电流负值
        /// </summary>
        public string GainserrB
        {
            get => gainserrB+"mA";
            set
            {
                gainserrB = value;
                RaisePropertyChanged(nameof(GainserrB));
            }
        }
        
        #region 配置芯片
        public RelayCommand BtnSettingConfig
        {
            get
            {
                // The command is created once and the same RelayCommand is returned on every later
                // get. It has no CanExecute, so it is always enabled, and the mode switch in
                // OnSetConfig decides what is sent.
                if (_btnSettingConfig is null)
                    _btnSettingConfig = new RelayCommand(() => { OnSetConfig(); });
                return _btnSettingConfig;
            }
        }
        
        public RelayCommand CheckSettingConfig
        {
            get
            {
                // Goes through CheckBox_Click to the V3 or V4 fault-check send, chosen by the
                // current connection mode.
                if (_checkSettingConfig is null)
                    _checkSettingConfig = new RelayCommand(() => { CheckBox_Click(); });
                return _checkSettingConfig;
            }
        }
        #endregion

        #region 恢复默认
        public RelayCommand BtnSettingDefault
        {
            get
            {
                // The lambda reads _registerList when it runs, not when it is created. A list
                // stored later by SetAllRegisterToNormalMode is therefore the one that gets
                // restored.
                if (_btnSettingDefault is null)
                    _btnSettingDefault = new RelayCommand(() => { OnSetConfigDefault(_registerList); });
                return _btnSettingDefault;
            }
        }
        #endregion
        #endregion

        #region Method

        /// <summary>
        /// 恢复配置项
        /// </summary>
        /// <param name="registers"></param>
        private void OnSetConfigDefault(List<Register> registers)
        {
            // A missing or empty list means no registers have been supplied, so nothing is
            // restored and no dialog appears.
            if (registers == null || registers.Count == 0)
                return;

            #region 获取默认值
            // Defaults come from the chip type of the first module only, so ModuleInfos must hold
            // at least one entry.
            int recvType = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
            // Looks up the fourth-generation receiver card configuration for that chip type.
            // Without one there are no defaults, and the method returns before asking the user.
            ReceiverCard recvConfig = FourthChipLoader.GetFourthGenerationReceiverCard(ModuleChipTypeHelpher.Parse(recvType));
            if(recvConfig is null)
                return;
            // The confirmation appears only after defaults are known to exist. Answering no leaves
            // every register untouched.
            if (!NovaMessageBox.Show(ModeBase.GetLangStrEx("是否恢复默认值？", "chip_IsResetDefaultValue"), MessageBoxButton.YesNo))
                return;
            RegValueGroup[] defaultRegisters = recvConfig.ConstData.ChipRegisterGroups;
            // Copies only as many groups as both lists hold. For example, 20 defaults and 16
            // registers copy entries 0 to 15, while 12 defaults and 16 registers leave entries 12
            // to 15 unchanged.
            var count = Math.Min(defaultRegisters.Count(), registers.Count);
            for (int i = 0; i < count; i++)
            {
                registers[i].R = defaultRegisters[i].Red;
                registers[i].G = defaultRegisters[i].Green;
                registers[i].B = defaultRegisters[i].Blue;
                registers[i].V = defaultRegisters[i].VRed;
            }
            // Runs after the copy, so the scan, short-scan and refresh fields in register 1
            // reflect the live receiver card instead of the stored defaults.
            SynScanToRegilist(registers);
            // Each register is then unpacked into the properties. Every value that changed fires
            // UCPropertyNotify, which sends the restored fields back out to the listener.
            foreach (var item in registers)
            {
                SetUCPropertyValue(item);
            }
            #endregion
        }
        
        /// <summary>
        /// 同步扫描
        /// </summary>
        /// <param name="registers"></param>
        private static void SynScanToRegilist(List<Register> registers)
        {
            // Needs at least 10 registers and a loaded receiver card with cabinet information;
            // otherwise register 1 is left as it is.
            if (registers == null || registers.Count < 10 || CommonConstValue.Instance.ReceiverCardInstance == null ||
                CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo == null)
                return;
            // Scan line count taken from the first module. For example, if its integer value is
            // 16, then 16 minus 1 is 15, which goes into bits 11:8.
            var line = (int)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            var shortScan = (int)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CapabilityParam.SubFields;
            // For example, SubFields 2 gives 3 - 1 = 2, and SubFields 8 gives 0. SubFields 16
            // gives -1, which Math.Max raises to 0. SubFields 3 gives about 1.42, which the byte
            // cast truncates to 1.
            byte shortScanTemp = (byte)Math.Max(0.0, 3- Math.Log(shortScan, 2));//0:1/16行为线，1:1/8行为线 2:1/4行为线 3:1/2行为线
            int middleGrayCount = (int)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CapabilityParam.RefNumPerVs;// 中灰图层数
            // The refresh count, as the timing page writes it: 64 gives log2(64 / 32) = 1, and
            // 128 gives 2.
            byte middleGrayCountTemp = (byte)Math.Log(middleGrayCount / 32.0, 2);

            // All three colour words of register 1 receive the same scan fields, and the V word is
            // not touched. SetBitsValue's result is assigned back to the word each time.
            registers[1].R = registers[1].R.SetBitsValue(11, 8, (ushort)((line - 1) & 0b00111111));
            registers[1].G = registers[1].G.SetBitsValue(11, 8, (ushort)((line - 1) & 0b00111111));
            registers[1].B = registers[1].B.SetBitsValue(11, 8, (ushort)((line - 1) & 0b00111111));

            registers[1].R = registers[1].R.SetBitsValue(13, 12, (ushort)(shortScanTemp & 0b11));
            registers[1].G = registers[1].G.SetBitsValue(13, 12, (ushort)(shortScanTemp & 0b11));
            registers[1].B = registers[1].B.SetBitsValue(13, 12, (ushort)(shortScanTemp & 0b11));

            // The 0b11 mask keeps two bits. A refresh count of 32 gives log2(1) = 0, and 512 gives
            // log2(16) = 4, which the mask turns into 0.
            registers[1].R = registers[1].R.SetBitsValue(15, 14, (ushort)(middleGrayCountTemp & 0b11));
            registers[1].G = registers[1].G.SetBitsValue(15, 14, (ushort)(middleGrayCountTemp & 0b11));
            registers[1].B = registers[1].B.SetBitsValue(15, 14, (ushort)(middleGrayCountTemp & 0b11));
        }

        /// <summary>
        /// 根据连接模式下发去坏点指令
        /// </summary>
        private void OnSetConfig()
        {

            // Normal and ToolMode use V4 packets, and Universal and Universal08 use V3. Any other
            // connection mode sends nothing and shows no message.
            switch (Singleton.NormalSingleton<SI.ControllerMode.Equipment.SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
            {
                case SI.ControllerMode.EquipmentConnectionMode.Normal:
                case SI.ControllerMode.EquipmentConnectionMode.ToolMode:
                    SendRemoveBadPointsDataV4();
                    break;
                case SI.ControllerMode.EquipmentConnectionMode.Universal:
                case SI.ControllerMode.EquipmentConnectionMode.Universal08:
                    SendRemoveBadPointsDataV3();
                    break;
            }

        }
        
        private void CheckBox_Click()
        {
            // Uses the same mode split as OnSetConfig, but for the fault-check send. Neither
            // branch reports a result to the user.
            switch (Singleton.NormalSingleton<SI.ControllerMode.Equipment.SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
            {
                case SI.ControllerMode.EquipmentConnectionMode.Normal:
                case SI.ControllerMode.EquipmentConnectionMode.ToolMode:
                    SendRemoveCheckBadPointsDataV4();
                    break;
                case SI.ControllerMode.EquipmentConnectionMode.Universal:
                case SI.ControllerMode.EquipmentConnectionMode.Universal08:
                    SendRemoveCheckBadPointsDataV3();
                    break;
            }

        }

        /// <summary>
        /// 下发故障检测去坏点指令
        /// </summary>
        private void SendRemoveCheckBadPointsDataV3()
        {
            // Without an accessor nothing is sent at all, including the per-chip register
            // packages.
            if (ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor is null)
                return;
            // The chip register packages go out first, then the single flag byte. The payloads
            // 0x55 and 0x54 differ only in bit 0, which follows EnableToRemoveBadPoints.
            this.SendBadPointICparam();


            IDataAccessor accessor = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor;
            PackageRequestV3 package = new PackageRequestV3();
            package.ScanboardAddr = 33554857;
            package.DataThree = new byte[] { EnableToRemoveBadPoints ? (byte)0x55 : (byte)0x54 };
            // The SendData result is discarded, so a failed send produces no message.
            accessor.SendData(package, true, null, false, 30000);
        }


        /// <summary>
        /// 下发去坏点指令
        /// </summary>
        private void SendRemoveBadPointsDataV3()
        {
            if (ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor is null)
                return;
            PackageResult result;
            IDataAccessor accessor = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor;
            // Sends the single byte 0x02 to the address noted on the assignment and reports the
            // outcome in a message box.
            PackageRequestV3 package = new PackageRequestV3();
            package.ScanboardAddr = 16777374; //0x0100009E
            package.DataThree = new byte[] { 0x02 };
            result = accessor.SendData(package, true, null, false, 30000);
            // Any result other than Success shows the failure message. The else-if branch
            // therefore covers exactly Success, and one message always appears.
            if (result != PackageResult.Success)
            {
                NovaMessageBox.ShowError(ModeBase.GetLangStrEx("去除坏点失败", "Chip_RemoveFail"));
            }
            else if (result == PackageResult.Success)
            {
                NovaMessageBox.ShowSuccess(ModeBase.GetLangStrEx("去除坏点成功", "Chip_RemoveSuccess"));

            }
        }

        /// <summary>
        /// 下发CheckBox故障检测复选框go(V4)
        /// </summary>
        private void SendRemoveCheckBadPointsDataV4()
        {
            if (ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor is null)
                return;

            // Two sends, in order. First the eight bytes of register group 18 go to tag 28 at
            // offset 0x98. Then the flag byte goes to tag 0xa0 at offset 0x1A9: 5 when removing
            // bad points, otherwise 4, differing only in bit 0. Both results are ignored.
            ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV4
            {
                DataFour = this.GetMySpecialGroupBytes(18),
                TagAddr = 28,
                Offset = 0x98
            }, true, null, false, 30000);

            IDataAccessor accessor = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor;
            accessor.SendData(new PackageRequestV4
            {
                DataFour = new byte[] { EnableToRemoveBadPoints ? (byte)5 : (byte)4 },
                TagAddr = 0xa0,//160
                Offset = 0x1A9,//425
            }, true, null, false, 30000);
            
        }

        /// <summary>
        /// 下发故障检测去坏点指令(V4)
        /// </summary>
        private void SendRemoveBadPointsDataV4()
        {
            if (ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor is null)
                return;
            PackageResult result;
            IDataAccessor accessor = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor;
            // Sends the single byte 1 to tag 150 with offset -1. The two following ifs are
            // complementary, so exactly one message is shown.
            result = accessor.SendData(new PackageRequestV4
            {
                DataFour = new byte[] { 1 },
                TagAddr = 150,//0x96
                Offset = -1,
            }, true, null, false, 30000);
            if (result == PackageResult.Success)
            {
                NovaMessageBox.ShowSuccess(ModeBase.GetLangStrEx("去除坏点成功", "Chip_RemoveSuccess"));
            }
            if (result != PackageResult.Success)
            {
                NovaMessageBox.ShowError(ModeBase.GetLangStrEx("去除坏点失败", "Chip_RemoveFail"));
            }
        }

        /// <summary>
        /// Buffer reused by SendBadPointICparam. It is created on first use and emptied after each
        /// send round.
        /// </summary>
        private List<IPackage> listPackage = null;

        private void SendBadPointICparam()
        {
            if (listPackage is null)
            {
                listPackage = new List<IPackage>();
            }

            // ChipList comes from the receiver card, and each entry must implement IChipCommon for
            // the cast in the loop to succeed.
            var chiplist = CommonConstValue.Instance.ReceiverCardInstance.ChipList;
            foreach (var chip in chiplist)
            {
                // The helper receives the shared _registerList and the buffer. Whatever it places
                // in listPackage for all chips is sent together after this loop.
                ChipRegisterHelper.GetSpecialNormalGroupPackages2_1(_registerList, (IChipCommon)chip, listPackage);
            }
            foreach (var package in listPackage)
            {
                // Results are not checked, so every package is attempted even when an earlier one
                // returns a failure result.
                var result = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(package, true, null, false, 30000);
            }

            // Clearing makes the next call start from an empty buffer instead of resending this
            // round's packages.
            listPackage.Clear();
        }

        /// <summary>
        /// 获取指定的字节数组
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private byte[] GetMySpecialGroupBytes(int index)
        {
            // Packs one register group into 8 bytes in the order R, G, B, V, each low byte first.
            // For example, R = 0x1234 and G = 0x00FF give 34 12 FF 00. The list must already be
            // set and must contain the given index, which means at least 19 entries for the call
            // with 18.
            var count = 1;
            var data = new byte[count * 8];

            for (int i = 0; i < count; i++)
            {
                var registerRed = _registerList[index + i].R;
                var registerGreen = _registerList[index + i].G;
                var registerBlue = _registerList[index + i].B;
                var registerV = _registerList[index + i].V;
                data[8 * i + 0] = (byte)registerRed;
                data[8 * i + 1] = (byte)(registerRed >> 8);
                data[8 * i + 2] = (byte)registerGreen;
                data[8 * i + 3] = (byte)(registerGreen >> 8);
                data[8 * i + 4] = (byte)registerBlue;
                data[8 * i + 5] = (byte)(registerBlue >> 8);
                data[8 * i + 6] = (byte)registerV;
                data[8 * i + 7] = (byte)(registerV >> 8);
            }

            return data;
        }

        #endregion



        /// <summary>
        /// 寄存器信息获取后进行ViewModel更新
        /// </summary>
        /// <param name="register"></param>
        public void SetUCPropertyValue(Register register)
        {
            // Does nothing until SetAllRegisterToNormalMode has stored a list, and ignores
            // registers whose Index is below 1. Index is one-based, so a register with Index 6 is
            // handled by case 5.
            if (_registerList == null || register == null || register.Index < 1)
                return;
            var index = register.Index - 1;
         
            // Only zero-based indexes 1, 2, 3, 4, 5, 7, 9, 11 and 13 carry properties. All others
            // match no case and have no effect.
            switch (index)
            {
                case 1:
                    // Assignments go through the property setters, so each field that differs from
                    // its stored value is also sent to UCPropertyNotify and raised to bindings.
                    LowAshUniformity = (byte)register.R.GetBitsValue(7, 6);
                    ReverseGrowthR = register.R.GetBitsValue(5, 5) == 1;
                    ReverseGrowthG = register.G.GetBitsValue(5, 5) == 1;
                    ReverseGrowthB = register.B.GetBitsValue(5, 5) == 1;
                    LowAshColorCastCompensationFronR = (byte)register.R.GetBitsValue(2, 0);
                    LowAshColorCastCompensationFronG = (byte)register.G.GetBitsValue(2, 0);
                    LowAshColorCastCompensationFronB = (byte)register.B.GetBitsValue(2, 0);
                    break;
                case 2:
                    // Each Err gain sits in its own register's V word: R in case 2, G in case 3
                    // and B in case 4.
                    RCurrentGainErr = (byte)register.V.GetBitsValue(6, 0);
                    break;
                case 3:
                    GCurrentGainErr = (byte)register.V.GetBitsValue(6, 0);
                    SmallGainAddR = (byte)register.R.GetBitsValue(6, 4);
                    SmallGainAddG = (byte)register.G.GetBitsValue(6, 4);
                    SmallGainAddB = (byte)register.B.GetBitsValue(6, 4);
                    // These gain assignments compute milliamp text with whatever Iref holds now.
                    // Case 5, which comes later in a load ordered by index, recomputes the texts
                    // if Iref changes.
                    RCurrentGain = (byte)register.R.GetBitsValue(14, 8);
                    GCurrentGain = (byte)register.G.GetBitsValue(14, 8);
                    BCurrentGain = (byte)register.B.GetBitsValue(14, 8);
                    break;
                case 4:
                    BCurrentGainErr = (byte)register.V.GetBitsValue(6, 0);
                    break;
                case 5:
                    EnableToRemoveBadPoints = register.R.GetBitsValue(5, 5) == 1;
                    // Ireferr is read from the V word and Iref from the R word of the same
                    // register, both at bits 14:9.
                    Ireferr = (int)register.V.GetBitsValue(14, 9);
                    // The loop runs after EnableToRemoveBadPoints is updated, so every linked
                    // control receives the value just read. An entry that is this instance returns
                    // early in the setter because the value is already equal.
                    if (ListTransfer != null)  
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            System.Windows.Controls.UserControl uc = ListTransfer[i].UC_Resister;
                            // Each UC_Resister's DataContext must be a non-null instance of this
                            // view model type. Another type makes the cast throw
                            // InvalidCastException, and null fails on the assignment below.
                            UC_ICND3150S_ExtendViewModel temp = (UC_ICND3150S_ExtendViewModel)uc.DataContext;

                            temp.EnableToRemoveBadPoints = EnableToRemoveBadPoints;
                        } 
                    
                    BlackEnergySavingG = register.G.GetBitsValue(1, 0) == 3;
                    BlackEnergySavingB = register.B.GetBitsValue(1, 0) == 3;
                    BlackEnergySavingR = register.R.GetBitsValue(1, 0) == 3;
                    // The byte cast keeps the 6-bit value unchanged (0 to 63) before it is stored
                    // in the int property.
                    Iref = (byte)register.R.GetBitsValue(14, 9);
                    break;
                case 7:
                    // R, G and B are read separately, so the channels may differ. The order within
                    // the case matters only for the order of notifications, because the fields are
                    // independent.
                    LowAshColorCastEnG = (byte)register.G.GetBitsValue(0, 0)==1;
                    LowAshColorCastEnR = (byte)register.R.GetBitsValue(0, 0)==1;
                    LowAshColorCastEnB = (byte)register.B.GetBitsValue(0, 0)==1;
                    ChannelSpeedAdjustmentR = (byte)register.R.GetBitsValue(4, 1);
                    ChannelSpeedAdjustmentG = (byte)register.G.GetBitsValue(4, 1);
                    ChannelSpeedAdjustmentB = (byte)register.B.GetBitsValue(4, 1);
                    KneeVoltageR = (byte)register.R.GetBitsValue(14, 13);
                    KneeVoltageG = (byte)register.G.GetBitsValue(14, 13);
                    KneeVoltageB = (byte)register.B.GetBitsValue(14, 13);
                    // The ShortCircuitVoltage properties are int; the byte cast keeps the 3-bit
                    // value intact.
                    ShortCircuitVoltageR = (byte)register.R.GetBitsValue(10, 8);
                    ShortCircuitVoltageG = (byte)register.G.GetBitsValue(10, 8);
                    ShortCircuitVoltageB = (byte)register.B.GetBitsValue(10, 8);
                    break;
                case 9:
                    // Reads all five per-channel fields of index 9 from each colour word. Their
                    // bit ranges 12, 11:9, 6:5, 4:3 and 2:0 are disjoint.
                    ShadowEliminationEnR = register.R.GetBitsValue(12, 12) == 1;
                    ShadowEliminationEnG = register.G.GetBitsValue(12, 12) == 1;
                    ShadowEliminationEnB = register.B.GetBitsValue(12, 12) == 1;
                    ShadowEliminationLevelR = (byte)register.R.GetBitsValue(11, 9);
                    ShadowEliminationLevelG = (byte)register.G.GetBitsValue(11, 9);
                    ShadowEliminationLevelB = (byte)register.B.GetBitsValue(11, 9);
                    CasedDelayMatchingR = (int)register.R.GetBitsValue(6, 5);
                    CasedDelayMatchingG = (int)register.G.GetBitsValue(6, 5);
                    CasedDelayMatchingB = (int)register.B.GetBitsValue(6, 5);
                    ProtectionSettingR = (byte)register.R.GetBitsValue(2, 0);
                    ProtectionSettingG = (byte)register.G.GetBitsValue(2, 0);
                    ProtectionSettingB = (byte)register.B.GetBitsValue(2, 0);
                    ProtectionReverR = (byte)register.R.GetBitsValue(4, 3);
                    ProtectionReverG = (byte)register.G.GetBitsValue(4, 3);
                    ProtectionReverB = (byte)register.B.GetBitsValue(4, 3);
                    break;
                case 11:
                    // True only when bits 2:1 of the R word are 00, matching the setter, which
                    // writes 0 for true.
                    Protection = register.R.GetBitsValue(2, 1) == 0;
                    ChannelEMI = register.R.GetBitsValue(15, 15) ==1;
                    StringEditR = (byte)register.R.GetBitsValue(11, 9);
                    StringEditG = (byte)register.G.GetBitsValue(11, 9);
                    StringEditB = (byte)register.B.GetBitsValue(11, 9);
                    break;
                case 13:
               
                    // Case 13 reads only bit 0 of the R word.
                    SleepMode = register.R.GetBitsValue(0, 0) == 1;
                    break;
            }
        }

        /// <summary>
        /// 点击配置芯片按钮发送给芯片的寄存器值记了给viewmodel的bool byte等
        /// </summary>
        /// <param name="registers"></param>
        public void SetAllRegisterToNormalMode(List<Register> registers)
        {
            // A null list and an empty list both return here, leaving any earlier _registerList in
            // place.
            if (!(registers?.Count > 0))
                return;
            // The list must be stored before the loop, because SetUCPropertyValue returns early
            // while _registerList is null.
            _registerList = registers;
            foreach (var register in registers)
            {
                SetUCPropertyValue(register);
            }

        }

        public void UpdateDataFromRecvcard()
        {

        }

        #region Dispose

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes every Dispose call after the first return without doing anything.
            if (!disposedValue)
            {
                if (disposing)
                {
                }

                disposedValue = true;
            }
        }


        /// <summary>
        /// Runs only when Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~UC_ICND3150S_ExtendViewModel()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization after the explicit dispose stops the finalizer from running
            // Dispose(false) a second time.
            GC.SuppressFinalize(this);
        }
        #endregion Dispose
        
        private static string UpdateGainRG(byte IRFE, byte Lagin)
        {
            // GC is bit 6 and GF is bits 5:0 of the gain byte. The result is (61*GC + GF + 36)
            // times (1 + 0.8*(Lagin - 1)), divided by 160. For example, gain 127 gives GC 1 and GF
            // 63, so the sum is 160: with Lagin 1 the text is 1.00, and with Lagin 11 it is 9.00.
            // Gain 4 with Lagin 1 gives 40/160 = 0.25.
            byte GC = IRFE.GetBitsValue(6, 6);
            byte GF = IRFE.GetBitsValue(5, 0);
            // Lagin - 1 is computed as int, so Lagin 0 gives a factor of 0.2 instead of wrapping.
            // F2 formats with two decimals using the current culture's separator.
            return ((61 * GC + GF + 36) * ((Lagin - 1) * 0.8f + 1.0f) / 160.0f).ToString("F2");
        }

        /// <summary>
        /// Drops the register list, the linked controls and the listener. Afterwards
        /// SetUCPropertyValue does nothing, the restore command returns at once, and setters only
        /// update bindings.
        /// </summary>
        public void ClearReferences()
        {
            this._registerList = null;
            this.ListTransfer = null;
            this.UCPropertyNotify = null;
        }

        public void SetGainInfo(Nova.DMLayer.Object.XxController.GainInfo gainInfo)
        {
        }

        public Nova.DMLayer.Object.XxController.GainInfo GetGainInfo()
        {
            return null;
        }

        /// <summary>
        /// Set on the first Dispose call and checked so that later calls skip the body.
        /// </summary>
        private bool disposedValue;
    }
}
