/*
 * Exposes the chip's extended register fields as per-channel bindable properties for a WPF view
 * and keeps them in step with the register list the owner supplies. Register data comes in through
 * SetAllRegisterToNormalMode and SetUCPropertyValue, which cut bit fields out of each register's
 * R, G, B or V column and assign the matching properties. Each setter reports its field back
 * through the UCPropertyNotify callback as register slot, channel, bit range and value, then
 * raises PropertyChanged. Current gain is handled as a step number 0..171 that is converted to and
 * from register bytes, mirrored into the shared receiver-card constants and optionally kept equal
 * across channels. Commands send the failure-LED setting to the scan board, restore chip defaults
 * into the same list, and configure bad points. RegisterList must be set before the energy-save
 * setters run, and ClearReferences drops the owner's objects and the language-switch subscription.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows.Controls;
using Chip_FM6565E_ND_Pro.SupportFrequency;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Common.Log;
using Common.Params;
using Controls.MessageBox;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using LangStrResource;
using Newtonsoft.Json;
using Nova.Base.SplashToWPF;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ChipCommonData;
using Nova.DMLayer.Object.CommonData;
using Nova.DMLayer.Object.ScanBoard;
using RegValue = Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.XxController;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.PDLayer.Plugins.ChipsLoader;
using ProtocalLibComomon;
using ScanBoardAccessor;
using ThirdGenProtocolLib;

namespace Chip_FM6565E_ND_Pro.ExtendProperties
{
    /// <summary>
    /// Nearly every bound property follows one pattern: return on an unchanged value, store it,
    /// send a single UCPropertyNotifyModel whose Index is the zero-based register slot (the same
    /// number as the case in SetUCPropertyValue, which is register.Index minus one), whose
    /// StartBitIndex is the high bit and EndBitIndex the low bit of the field, then raise
    /// PropertyChanged. Bool fields are sent as 1 or 0. The owner supplies RegisterList,
    /// UCPropertyNotify and ListTransfer; this class never creates them.
    /// </summary>
    public class UC_FM6565E_ND_ExtendViewModel : ViewModelBase, IUCPropertyNotify, IChipCurrentGain
    {
        #region 公共IUcCommonViewModel

        /// <summary>
        /// ucView使用的寄存器列表
        /// </summary>
        public List<Register> RegisterList { get; set; }

        /// <summary>
        /// 属性设置后通知Chip，Chip处理。
        /// 比如多个内部寄存器合成一个字段，然后把最终值设置到某红或某绿
        /// </summary>
        public Action<List<UCPropertyNotifyModel>> UCPropertyNotify { get; set; }

        /// <summary>
        /// 规则转移控件
        /// </summary>
        public List<RegisterModel> ListTransfer { get; set; }
        
        /// <summary>
        /// Read once when the instance is created from
        /// CommonConstValue.Instance.ReceiverCardInstance; the current-gain setters write into this
        /// object's ChipRegisterGroups, so a receiver card assigned to the singleton later is not
        /// seen through this field.
        /// </summary>
        private readonly ReceiverCard _reciverCard = CommonConstValue.Instance.ReceiverCardInstance;

        /// <summary>
        /// 一次可写入128字节(每行) 不读
        /// </summary>
        private readonly GetBadPointHelper _getBadPointHelper = new GetBadPointHelper();

        /// <summary>
        /// Backing field for the gain step table; the constructor fills it from
        /// CreateDefineCurrentGainStepInfo and GetGainStepInfo returns this same object.
        /// </summary>
        [JsonIgnore]
        private CurrentGainStepInfo _GainStepInfo;
        [JsonIgnore]
        public CurrentGainStepInfo GainStepInfo
        {
            // The setter raises PropertyChanged on every assignment, even when the same table is
            // assigned again, because it has no equality check.
            get => _GainStepInfo;
            set
            {
                _GainStepInfo = value;
                RaisePropertyChanged(nameof(GainStepInfo));
            }
        }

        /// <summary>
        /// Kept between SetGainInfo and GetGainInfo so the same GainInfo object is refreshed and
        /// handed back rather than a new one each time, unless SetGainInfo was never called.
        /// </summary>
        private GainInfo _gainInfo;

        /// <summary>
        /// 切换语言时强制刷新下拉选择
        /// </summary>
        private bool isEnableLanguage;

        /// <summary>
        /// 输出电流范围文本
        /// </summary>
        private string[] OutputCurrentStr;
        #endregion

        #region 构造
        /// <summary>
        /// Order matters: InitUIByDriverTypePro must run before InitOutputCurrent, because it is
        /// what creates OutputCurrentStr; at this point the three inflection index fields are still
        /// 0, so each channel starts with the first output current text. No field initializer sets
        /// GainStepInfo, so the null check always builds the table here.
        /// </summary>
        public UC_FM6565E_ND_ExtendViewModel()
        {
            if (GainStepInfo == null)
                GainStepInfo = CreateDefineCurrentGainStepInfo();
            InitUIByDriverTypePro();
            // Builds the two-entry energy-save list in the current language; UpdateLanguage
            // rebuilds it in the same way later.
            InitDynamicEnergySaveModeItemList();
            InitOutputCurrent();
            // Removing before adding leaves exactly one subscription for this instance, so
            // UpdateLanguage runs once per language switch even if this line were reached twice.
            ConstValue.SwitchLanguage -= UpdateLanguage;
            ConstValue.SwitchLanguage += UpdateLanguage;
        }

        /// <summary>
        /// Clears the same references as ClearReferences and detaches from the static
        /// SwitchLanguage event.
        /// </summary>
        ~UC_FM6565E_ND_ExtendViewModel()
        {
            RegisterList = null;
            UCPropertyNotify = null;
            ListTransfer = null;
            ConstValue.SwitchLanguage -= UpdateLanguage;
        }
        #endregion

        #region 绑定属性

        #region 其他设置
        /// <summary>
        /// 消影幅度-红
        /// </summary>
        private byte _shadowEliminationLevelR;
        /// <summary>
        /// Four-bit field, bits 3..0 of slot 24 on the red channel; SetUCPropertyValue loads it
        /// from register.R of that slot, so loaded values span 0..15.
        /// </summary>
        public byte ShadowEliminationLevelR
        {
            get => _shadowEliminationLevelR;
            set
            {
                // Returning here keeps a reload of an unchanged register from sending the same
                // field back through UCPropertyNotify.
                if (value == _shadowEliminationLevelR)
                    return;
                _shadowEliminationLevelR = value;
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 24,
                        RGBType = RGBType.Red,
                        StartBitIndex = 3,
                        EndBitIndex = 0,
                        Value = value
                    }
                };
                // Nothing is sent while the owner has not yet assigned UCPropertyNotify; the value
                // is still stored and PropertyChanged still fires.
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 消影幅度-绿
        /// </summary>
        private byte _shadowEliminationLevelG;
        /// <summary>
        /// Green counterpart of ShadowEliminationLevelR: same slot 24 and bits 3..0, loaded from
        /// register.G.
        /// </summary>
        public byte ShadowEliminationLevelG
        {
            get => _shadowEliminationLevelG;
            set
            {
                if (value == _shadowEliminationLevelG)
                    return;
                _shadowEliminationLevelG = value;
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 24,
                        RGBType = RGBType.Green,
                        StartBitIndex = 3,
                        EndBitIndex = 0,
                        Value = value
                    }
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 消影幅度-蓝
        /// </summary>
        private byte _shadowEliminationLevelB;
        /// <summary>
        /// Blue counterpart of ShadowEliminationLevelR: same slot 24 and bits 3..0, loaded from
        /// register.B.
        /// </summary>
        public byte ShadowEliminationLevelB
        {
            get => _shadowEliminationLevelB;
            set
            {
                if (value == _shadowEliminationLevelB)
                    return;
                _shadowEliminationLevelB = value;
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 24,
                        RGBType = RGBType.Blue,
                        StartBitIndex = 3,
                        EndBitIndex = 0,
                        Value = value
                    }
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 消影时间-红 15
        /// </summary>
        private byte _shadowEliminationTimeR;
        /// <summary>
        /// Five-bit field, bits 4..0 of slot 7 on the red channel, so loaded values span 0..31.
        /// </summary>
        public byte ShadowEliminationTimeR
        {
            get => _shadowEliminationTimeR;
            set
            {
                if (value == _shadowEliminationTimeR)
                    return;
                _shadowEliminationTimeR = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 7,
                        RGBType = RGBType.Red,
                        StartBitIndex = 4,
                        EndBitIndex = 0,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 消影时间-绿 15
        /// </summary>
        private byte _shadowEliminationTimeG;
        /// <summary>
        /// Green counterpart of ShadowEliminationTimeR, slot 7 bits 4..0, loaded from register.G.
        /// </summary>
        public byte ShadowEliminationTimeG
        {
            get => _shadowEliminationTimeG;
            set
            {
                if (value == _shadowEliminationTimeG)
                    return;
                _shadowEliminationTimeG = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 7,
                        RGBType = RGBType.Green,
                        StartBitIndex = 4,
                        EndBitIndex = 0,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 消影时间-蓝
        /// </summary>
        private byte _shadowEliminationTimeB;
        /// <summary>
        /// Blue counterpart of ShadowEliminationTimeR, slot 7 bits 4..0, loaded from register.B.
        /// </summary>
        public byte ShadowEliminationTimeB
        {
            get => _shadowEliminationTimeB;
            set
            {
                if (value == _shadowEliminationTimeB)
                    return;
                _shadowEliminationTimeB = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 7,
                        RGBType = RGBType.Blue,
                        StartBitIndex = 4,
                        EndBitIndex = 0,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 低灰斑点开关 ND   0x0A
        /// </summary>
        private byte _lowGrayMottling;
        /// <summary>
        /// Two-bit field, bits 7..6 of slot 10, sent with RGBType.Str rather than one channel;
        /// SetUCPropertyValue reads it from register.R only, so one property covers all three
        /// colours and loaded values span 0..3.
        /// </summary>
        public byte LowGrayMottling
        {
            get => _lowGrayMottling;
            set
            {
                if (value == _lowGrayMottling)
                    return;
                _lowGrayMottling = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 10,
                        RGBType = RGBType.Str,
                        StartBitIndex = 7,
                        EndBitIndex = 6,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }
        #endregion

        #region 充电增强

        /// <summary>
        /// 切灭管脚检测电压-总值
        /// 0.23/0.30/0.37/0.55  11
        /// </summary>
        public ushort RechargeVoltageR
        {
            // Rebuilds a four-bit value from the two stored parts: High supplies bit 3 and Low
            // supplies bits 2..0, so High 1 and Low 3 give (1 << 3) | 3 = 11.
            get => (byte)((RechargeVoltageRHigh << 3) | (RechargeVoltageRLow));
            set
            {
                // Splits the value back into its parts: 11 (binary 1011) gives High (11 & 0x08) >>
                // 3 = 1 and Low 11 & 0x07 = 3. Bits above bit 3 are dropped, so assigning 20 reads
                // back as 4. Each part setter sends its own notify, so one assignment here can
                // send two register updates, one for slot 18 and one for slot 19.
                RechargeVoltageRHigh = (byte)((value & 0x08) >> 3);
                RechargeVoltageRLow = (byte)((value & 0x07));
                // The part setters already raise RechargeVoltageR when they change; this raise
                // also fires when neither part changed, so bindings resynchronise after any
                // assignment.
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 切灭管脚检测电压-高位值 00
        /// </summary>
        private byte _rechargeVoltageRHigh;
        /// <summary>
        /// One bit, bit 4 of slot 18 on the red channel; it raises RechargeVoltageR instead of its
        /// own name so that bindings on the combined value refresh.
        /// </summary>
        public byte RechargeVoltageRHigh
        {
            get => _rechargeVoltageRHigh;
            set
            {
                if (value == _rechargeVoltageRHigh)
                    return;
                _rechargeVoltageRHigh = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 18,
                        RGBType = RGBType.Red,
                        StartBitIndex = 4,
                        EndBitIndex = 4,
                        Value = value
                    }
                });
                RaisePropertyChanged(nameof(RechargeVoltageR));
            }
        }

        /// <summary>
        /// 切灭管脚检测电压-低位值
        /// </summary>
        private byte _rechargeVoltageRLow;
        /// <summary>
        /// Three bits, bits 7..5 of slot 19 on the red channel (values 0..7); slot 19 also carries
        /// LowGrayEffectOptimizationEnableR at bit 0.
        /// </summary>
        public byte RechargeVoltageRLow
        {
            get => _rechargeVoltageRLow;
            set
            {
                if (value == _rechargeVoltageRLow)
                    return;
                _rechargeVoltageRLow = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 19,
                        RGBType = RGBType.Red,
                        StartBitIndex = 7,
                        EndBitIndex = 5,
                        Value = value
                    }
                });
                RaisePropertyChanged(nameof(RechargeVoltageR));
            }
        }

        /// <summary>
        /// 切灭管脚检测电压-总值
        /// 0.23/0.30/0.37/0.55  [9:5]
        /// </summary>
        public ushort RechargeVoltageG
        {
            // Same composition as RechargeVoltageR, on the green channel: High gives bit 3, Low
            // gives bits 2..0.
            get => (byte)((RechargeVoltageGHigh << 3) | (RechargeVoltageGLow));
            set
            {
                // Same split as RechargeVoltageR; values above 15 lose their upper bits, and each
                // part setter notifies its own slot.
                RechargeVoltageGHigh = (byte)((value & 0x08) >> 3);
                RechargeVoltageGLow = (byte)((value & 0x07));
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 切灭管脚检测电压-高位值 00
        /// </summary>
        private byte _rechargeVoltageGHigh;
        /// <summary>
        /// Green bit 4 of slot 18; raises the combined RechargeVoltageG.
        /// </summary>
        public byte RechargeVoltageGHigh
        {
            get => _rechargeVoltageGHigh;
            set
            {
                if (value == _rechargeVoltageGHigh)
                    return;
                _rechargeVoltageGHigh = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 18,
                        RGBType = RGBType.Green,
                        StartBitIndex = 4,
                        EndBitIndex = 4,
                        Value = value
                    }
                });
                RaisePropertyChanged(nameof(RechargeVoltageG));
            }
        }

        /// <summary>
        /// 切灭管脚检测电压-低位值
        /// </summary>
        private byte _rechargeVoltageGLow;
        /// <summary>
        /// Green bits 7..5 of slot 19; raises the combined RechargeVoltageG.
        /// </summary>
        public byte RechargeVoltageGLow
        {
            get => _rechargeVoltageGLow;
            set
            {
                if (value == _rechargeVoltageGLow)
                    return;
                _rechargeVoltageGLow = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 19,
                        RGBType = RGBType.Green,
                        StartBitIndex = 7,
                        EndBitIndex = 5,
                        Value = value
                    }
                });
                RaisePropertyChanged(nameof(RechargeVoltageG));
            }
        }

        /// <summary>
        /// 切灭管脚检测电压
        /// 0.23/0.30/0.37/0.55  [9:5]
        /// </summary>
        public ushort RechargeVoltageB
        {
            // Same composition as RechargeVoltageR, on the blue channel.
            get => (byte)((RechargeVoltageBHigh << 3) | (RechargeVoltageBLow));
            set
            {
                // Same split as RechargeVoltageR: bit 3 goes to slot 18, bits 2..0 go to slot 19.
                RechargeVoltageBHigh = (byte)((value & 0x08) >> 3);
                RechargeVoltageBLow = (byte)((value & 0x07));
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 切灭管脚检测电压-高位值 00
        /// </summary>
        private byte _rechargeVoltageBHigh;
        /// <summary>
        /// Blue bit 4 of slot 18; raises the combined RechargeVoltageB.
        /// </summary>
        public byte RechargeVoltageBHigh
        {
            get => _rechargeVoltageBHigh;
            set
            {
                if (value == _rechargeVoltageBHigh)
                    return;
                _rechargeVoltageBHigh = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 18,
                        RGBType = RGBType.Blue,
                        StartBitIndex = 4,
                        EndBitIndex = 4,
                        Value = value
                    }
                });
                RaisePropertyChanged(nameof(RechargeVoltageB));
            }
        }

        /// <summary>
        /// 切灭管脚检测电压-低位值
        /// </summary>
        private byte _rechargeVoltageBLow;
        /// <summary>
        /// Blue bits 7..5 of slot 19; raises the combined RechargeVoltageB.
        /// </summary>
        public byte RechargeVoltageBLow
        {
            get => _rechargeVoltageBLow;
            set
            {
                if (value == _rechargeVoltageBLow)
                    return;
                _rechargeVoltageBLow = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 19,
                        RGBType = RGBType.Blue,
                        StartBitIndex = 7,
                        EndBitIndex = 5,
                        Value = value
                    }
                });
                RaisePropertyChanged(nameof(RechargeVoltageB));
            }
        }
        /// <summary>
        /// 充电时间-红 19
        /// </summary>
        private byte _rechargeTimeR;
        /// <summary>
        /// Five-bit field, bits 4..0 of slot 8 on the red channel, so loaded values span 0..31.
        /// </summary>
        public byte RechargeTimeR
        {
            get => _rechargeTimeR;
            set
            {
                if (value == _rechargeTimeR)
                    return;
                _rechargeTimeR = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 8,
                        RGBType = RGBType.Red,
                        StartBitIndex = 4,
                        EndBitIndex = 0,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 充电时间-绿 17
        /// </summary>
        private byte _rechargeTimeG;
        /// <summary>
        /// Green counterpart of RechargeTimeR, slot 8 bits 4..0.
        /// </summary>
        public byte RechargeTimeG
        {
            get => _rechargeTimeG;
            set
            {
                if (value == _rechargeTimeG)
                    return;
                _rechargeTimeG = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 8,
                        RGBType = RGBType.Green,
                        StartBitIndex = 4,
                        EndBitIndex = 0,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 充电时间-蓝  17
        /// </summary>
        private byte _rechargeTimeB;
        /// <summary>
        /// Blue counterpart of RechargeTimeR, slot 8 bits 4..0.
        /// </summary>
        public byte RechargeTimeB
        {
            get => _rechargeTimeB;
            set
            {
                if (value == _rechargeTimeB)
                    return;
                _rechargeTimeB = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 8,
                        RGBType = RGBType.Blue,
                        StartBitIndex = 4,
                        EndBitIndex = 0,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 低灰显示进位-红  // 29
        /// </summary>
        private byte _lowGrayShowAddR;
        /// <summary>
        /// Three bits, bits 2..0 of slot 29 on the red channel (values 0..7); its enable flag is
        /// stored apart, in bit 4 of slot 9.
        /// </summary>
        public byte LowGrayShowAddR
        {
            get => _lowGrayShowAddR;
            set
            {
                if (value == _lowGrayShowAddR)
                    return;
                _lowGrayShowAddR = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 29,
                        RGBType = RGBType.Red,
                        StartBitIndex = 2,
                        EndBitIndex = 0,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Bool held as bit 4 of slot 9 and sent as 1 or 0; SetUCPropertyValue sets it true only
        /// when that bit reads 1.
        /// </summary>
        private bool _lowGrayShowAddEnabledR;

        /// <summary>
        /// 低灰显示进位使能-红
        /// </summary>
        public bool LowGrayShowAddEnabledR
        {
            get => _lowGrayShowAddEnabledR;
            set
            {
                if (value == _lowGrayShowAddEnabledR)
                    return;
                _lowGrayShowAddEnabledR = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 9,
                        RGBType = RGBType.Red,
                        StartBitIndex = 4,
                        EndBitIndex = 4,
                        Value = value ? 1 : 0
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 低灰显示进位-绿  //29
        /// </summary>
        private byte _lowGrayShowAddG;

        /// <summary>
        /// Green counterpart of LowGrayShowAddR, slot 29 bits 2..0.
        /// </summary>
        public byte LowGrayShowAddG
        {
            get => _lowGrayShowAddG;
            set
            {
                if (value == _lowGrayShowAddG)
                    return;
                _lowGrayShowAddG = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 29,
                        RGBType = RGBType.Green,
                        StartBitIndex = 2,
                        EndBitIndex = 0,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Green enable flag, bit 4 of slot 9, paired with LowGrayShowAddG in slot 29.
        /// </summary>
        private bool _lowGrayShowAddEnabledG;

        /// <summary>
        /// 低灰显示进位值-绿
        /// </summary>
        public bool LowGrayShowAddEnabledG
        {
            get => _lowGrayShowAddEnabledG;
            set
            {
                if (value == _lowGrayShowAddEnabledG)
                    return;
                _lowGrayShowAddEnabledG = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 9,
                        RGBType = RGBType.Green,
                        StartBitIndex = 4,
                        EndBitIndex = 4,
                        Value = value ? 1 : 0
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 低灰显示进位-蓝  
        /// </summary>
        [JsonIgnore]
        private byte _lowGrayShowAddB;
        /// <summary>
        /// Blue counterpart of LowGrayShowAddR, slot 29 bits 2..0.
        /// </summary>
        public byte LowGrayShowAddB
        {
            get => _lowGrayShowAddB;
            set
            {
                if (value == _lowGrayShowAddB)
                    return;
                _lowGrayShowAddB = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 29,
                        RGBType = RGBType.Blue,
                        StartBitIndex = 2,
                        EndBitIndex = 0,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Blue enable flag, bit 4 of slot 9, paired with LowGrayShowAddB in slot 29.
        /// </summary>
        [JsonIgnore]
        private bool _lowGrayShowAddEnabledB;

        /// <summary>
        /// 低灰显示进位使能-蓝
        /// </summary>
        public bool LowGrayShowAddEnabledB
        {
            get => _lowGrayShowAddEnabledB;
            set
            {
                if (value == _lowGrayShowAddEnabledB)
                    return;
                _lowGrayShowAddEnabledB = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 9,
                        RGBType = RGBType.Blue,
                        StartBitIndex = 4,
                        EndBitIndex = 4,
                        Value = value ? 1 : 0
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Single flag at bit 6 of slot 26, sent with RGBType.Str and loaded from register.R only;
        /// the same slot carries the per-channel CouplingStrengthAdjust values in bits 3..0.
        /// </summary>
        [JsonIgnore]
        private bool _couplingOptimizationMode;
        public bool CouplingOptimizationMode
        {
            get => _couplingOptimizationMode;
            set
            {
                if (value == _couplingOptimizationMode)
                    return;
                _couplingOptimizationMode = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 26,
                        RGBType = RGBType.Str,
                        StartBitIndex = 6,
                        EndBitIndex = 6,
                        Value = value ? 1 : 0
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Full byte, bits 7..0 of slot 6 on the red channel. SetUCPropertyValue compares it with
        /// bits 7..0 of group 5's Red entry in the receiver-card constants to set
        /// CouplingGradeIsErrorR; that comparison runs at the start of each call, before the
        /// switch, so it uses the grades held when the call began.
        /// </summary>
        private byte _couplingOptimizationGradeR;
        public byte CouplingOptimizationGradeR
        {
            get => _couplingOptimizationGradeR;
            set
            {
                if (value == _couplingOptimizationGradeR)
                    return;
                _couplingOptimizationGradeR = value;
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 6,
                        RGBType = RGBType.Red,
                        StartBitIndex = 7,
                        EndBitIndex = 0,
                        Value = value
                    }
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Green grade, full byte of slot 6; compared against the same group 5 maximum as the red
        /// grade.
        /// </summary>
        private byte _couplingOptimizationGradeG;
        public byte CouplingOptimizationGradeG
        {
            get => _couplingOptimizationGradeG;
            set
            {
                if (value == _couplingOptimizationGradeG)
                    return;
                _couplingOptimizationGradeG = value;
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 6,
                        RGBType = RGBType.Green,
                        StartBitIndex = 7,
                        EndBitIndex = 0,
                        Value = value
                    }
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Blue grade, full byte of slot 6; compared against the same group 5 maximum as the red
        /// grade.
        /// </summary>
        private byte _couplingOptimizationGradeB;
        public byte CouplingOptimizationGradeB
        {
            get => _couplingOptimizationGradeB;
            set
            {
                if (value == _couplingOptimizationGradeB)
                    return;
                _couplingOptimizationGradeB = value;
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 6,
                        RGBType = RGBType.Blue,
                        StartBitIndex = 7,
                        EndBitIndex = 0,
                        Value = value
                    }
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 耦合强度调节值-红 26
        /// </summary>
        private byte _couplingStrengthAdjustR;
        /// <summary>
        /// Four bits, bits 3..0 of slot 26 on the red channel (values 0..15), next to the shared
        /// CouplingOptimizationMode flag at bit 6.
        /// </summary>
        public byte CouplingStrengthAdjustR
        {
            get => _couplingStrengthAdjustR;
            set
            {
                if (value == _couplingStrengthAdjustR)
                    return;
                _couplingStrengthAdjustR = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 26,
                        RGBType = RGBType.Red,
                        StartBitIndex = 3,
                        EndBitIndex = 0,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 第一道红   25
        /// </summary>
        private bool _couplingStrengthAdjustEnabledR;
        /// <summary>
        /// Bit 5 of slot 25 on the red channel; slot 25 also holds DarkBlockCouplingAdjustmentR in
        /// bits 3..0, so both are loaded in the same case.
        /// </summary>
        public bool CouplingStrengthAdjustEnabledR
        {
            get => _couplingStrengthAdjustEnabledR;
            set
            {
                if (value == _couplingStrengthAdjustEnabledR)
                    return;
                _couplingStrengthAdjustEnabledR = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 25,
                        RGBType = RGBType.Red,
                        StartBitIndex = 5,
                        EndBitIndex = 5,
                        Value = value? 1:0
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 耦合强度调节值-绿
        /// </summary>
        private byte _couplingStrengthAdjustG;
        /// <summary>
        /// Green strength value, slot 26 bits 3..0.
        /// </summary>
        public byte CouplingStrengthAdjustG
        {
            get => _couplingStrengthAdjustG;
            set
            {
                if (value == _couplingStrengthAdjustG)
                    return;
                _couplingStrengthAdjustG = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 26,
                        RGBType = RGBType.Green,
                        StartBitIndex = 3,
                        EndBitIndex = 0,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 第一道绿
        /// </summary>
        private bool _couplingStrengthAdjustEnabledG;
        /// <summary>
        /// Green enable flag, bit 5 of slot 25.
        /// </summary>
        public bool CouplingStrengthAdjustEnabledG
        {
            get => _couplingStrengthAdjustEnabledG;
            set
            {
                if (value == _couplingStrengthAdjustEnabledG)
                    return;
                _couplingStrengthAdjustEnabledG = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 25,
                        RGBType = RGBType.Green,
                        StartBitIndex = 5,
                        EndBitIndex = 5,
                        Value = value ? 1 : 0
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 耦合强度调节值-蓝
        /// </summary>
        private byte _couplingStrengthAdjustB;
        /// <summary>
        /// Blue strength value, slot 26 bits 3..0.
        /// </summary>
        public byte CouplingStrengthAdjustB
        {
            get => _couplingStrengthAdjustB;
            set
            {
                if (value == _couplingStrengthAdjustB)
                    return;
                _couplingStrengthAdjustB = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 26,
                        RGBType = RGBType.Blue,
                        StartBitIndex = 3,
                        EndBitIndex = 0,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// 第一道蓝
        /// </summary>
        [JsonIgnore]
        private bool _couplingStrengthAdjustEnabledB;
        /// <summary>
        /// Blue enable flag, bit 5 of slot 25.
        /// </summary>
        public bool CouplingStrengthAdjustEnabledB
        {
            get => _couplingStrengthAdjustEnabledB;
            set
            {
                if (value == _couplingStrengthAdjustEnabledB)
                    return;
                _couplingStrengthAdjustEnabledB = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 25,
                        RGBType = RGBType.Blue,
                        StartBitIndex = 5,
                        EndBitIndex = 5,
                        Value = value ? 1 : 0
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 暗块耦合调节值-红 26
        /// </summary>
        [JsonIgnore]
        private byte _darkBlockCouplingAdjustmentR;
        /// <summary>
        /// Four bits, bits 3..0 of slot 25 on the red channel (values 0..15), sharing the slot with
        /// the coupling strength enable at bit 5.
        /// </summary>
        public byte DarkBlockCouplingAdjustmentR
        {
            get => _darkBlockCouplingAdjustmentR;
            set
            {
                if (value == _darkBlockCouplingAdjustmentR)
                    return;
                _darkBlockCouplingAdjustmentR = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 25,
                        RGBType = RGBType.Red,
                        StartBitIndex = 3,
                        EndBitIndex = 0,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 暗块耦合调节值-绿
        /// </summary>
        [JsonIgnore]
        private byte _darkBlockCouplingAdjustmentG;
        /// <summary>
        /// Green counterpart, slot 25 bits 3..0.
        /// </summary>
        public byte DarkBlockCouplingAdjustmentG
        {
            get => _darkBlockCouplingAdjustmentG;
            set
            {
                if (value == _darkBlockCouplingAdjustmentG)
                    return;
                _darkBlockCouplingAdjustmentG = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 25,
                        RGBType = RGBType.Green,
                        StartBitIndex = 3,
                        EndBitIndex = 0,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 暗块耦合调节值-蓝
        /// </summary>
        [JsonIgnore]
        private byte _darkBlockCouplingAdjustmentB;
        /// <summary>
        /// Blue counterpart, slot 25 bits 3..0.
        /// </summary>
        public byte DarkBlockCouplingAdjustmentB
        {
            get => _darkBlockCouplingAdjustmentB;
            set
            {
                if (value == _darkBlockCouplingAdjustmentB)
                    return;
                _darkBlockCouplingAdjustmentB = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 25,
                        RGBType = RGBType.Blue,
                        StartBitIndex = 3,
                        EndBitIndex = 0,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 拉伸速度选择-红 23
        /// </summary>
        private byte _openSpeedR;
        /// <summary>
        /// Two bits, bits 7..6 of slot 23 on the red channel (values 0..3). Slot 23 packs three
        /// fields per channel: this speed, CloseSpeed in bits 5..4 and the inflection voltage index
        /// in bits 3..2.
        /// </summary>
        public byte OpenSpeedR
        {
            get => _openSpeedR;
            set
            {
                if (value == _openSpeedR)
                    return;
                _openSpeedR = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 23,
                        RGBType = RGBType.Red,
                        StartBitIndex = 7,
                        EndBitIndex = 6,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>保存是集合赋值
        /// 23拉伸速度选择-绿 [7:6]
        /// </summary>
        private byte _openSpeedG;
        /// <summary>
        /// Green opening speed, slot 23 bits 7..6.
        /// </summary>
        public byte OpenSpeedG
        {
            get => _openSpeedG;
            set
            {
                if (value == _openSpeedG)
                    return;
                _openSpeedG = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 23,
                        RGBType = RGBType.Green,
                        StartBitIndex = 7,
                        EndBitIndex = 6,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 23拉伸速度选择-蓝
        /// </summary>
        private byte _openSpeedB;
        /// <summary>
        /// Blue opening speed, slot 23 bits 7..6.
        /// </summary>
        public byte OpenSpeedB
        {
            get => _openSpeedB;
            set
            {
                if (value == _openSpeedB)
                    return;
                _openSpeedB = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 23,
                        RGBType = RGBType.Blue,
                        StartBitIndex = 7,
                        EndBitIndex = 6,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 23 切灭速度选择-红
        /// </summary>
        private byte _closeSpeedR;
        /// <summary>
        /// Two bits, bits 5..4 of slot 23 on the red channel (values 0..3).
        /// </summary>
        public byte CloseSpeedR
        {
            get => _closeSpeedR;
            set
            {
                if (value == _closeSpeedR)
                    return;
                _closeSpeedR = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 23,
                        RGBType = RGBType.Red,
                        StartBitIndex = 5,
                        EndBitIndex = 4,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 切灭速度选择-绿
        /// </summary>
        private byte _closeSpeedG;
        /// <summary>
        /// Green closing speed, slot 23 bits 5..4.
        /// </summary>
        public byte CloseSpeedG
        {
            get => _closeSpeedG;
            set
            {
                if (value == _closeSpeedG)
                    return;
                _closeSpeedG = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 23,
                        RGBType = RGBType.Green,
                        StartBitIndex = 5,
                        EndBitIndex = 4,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 23切灭速度选择-蓝
        /// </summary>
        private byte _closeSpeedB;
        /// <summary>
        /// Blue closing speed, slot 23 bits 5..4.
        /// </summary>
        public byte CloseSpeedB
        {
            get => _closeSpeedB;
            set
            {
                if (value == _closeSpeedB)
                    return;
                _closeSpeedB = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 23,
                        RGBType = RGBType.Blue,
                        StartBitIndex = 5,
                        EndBitIndex = 4,
                        Value = value
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 19[0] 低灰效果优化使能-红
        /// </summary>
        private bool _lowGrayEffectOptimizationEnableR;
        /// <summary>
        /// Bit 0 of slot 19 on the red channel, sent as 1 or 0; bits 7..5 of the same slot hold
        /// RechargeVoltageRLow.
        /// </summary>
        public bool LowGrayEffectOptimizationEnableR
        {
            get => _lowGrayEffectOptimizationEnableR;
            set
            {
                if (_lowGrayEffectOptimizationEnableR == value)
                    return;
                _lowGrayEffectOptimizationEnableR = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 19,
                        RGBType = RGBType.Red,
                        StartBitIndex = 0,
                        EndBitIndex = 0,
                        Value = value ? 1 : 0
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///  19[0] 低灰效果优化使能-绿
        /// </summary>
        private bool _lowGrayEffectOptimizationEnableG;
        /// <summary>
        /// Green flag, bit 0 of slot 19.
        /// </summary>
        public bool LowGrayEffectOptimizationEnableG
        {
            get => _lowGrayEffectOptimizationEnableG;
            set
            {
                if (_lowGrayEffectOptimizationEnableG == value)
                    return;
                _lowGrayEffectOptimizationEnableG = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 19,
                        RGBType = RGBType.Green,
                        StartBitIndex = 0,
                        EndBitIndex = 0, 
                        Value = value ? 1 : 0
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///  19[0] 低灰效果优化使能-蓝
        /// </summary>
        private bool _lowGrayEffectOptimizationEnableB;
        /// <summary>
        /// Blue flag, bit 0 of slot 19.
        /// </summary>
        public bool LowGrayEffectOptimizationEnableB
        {
            get => _lowGrayEffectOptimizationEnableB;
            set
            {
                if (_lowGrayEffectOptimizationEnableB == value)
                    return;
                _lowGrayEffectOptimizationEnableB = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 19,
                        RGBType = RGBType.Blue,
                        StartBitIndex = 0,
                        EndBitIndex = 0,
                        Value = value ? 1 : 0
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Filled by InitUIByDriverTypePro with four voltages for driver type 0 and two for types 1
        /// and 2; it stays null for any other type or when no module information exists.
        /// </summary>
        private ObservableCollection<string> _inflectionVoltageItemList;
        /// <summary>
        /// 拐点电压选择列表
        /// </summary>
        [JsonIgnore]
        public ObservableCollection<string> InflectionVoltageItemList
        {
            get => _inflectionVoltageItemList;
            set
            {
                _inflectionVoltageItemList = value;
                RaisePropertyChanged(nameof(InflectionVoltageItemList));
            }
        }

        /// <summary>
        /// Index in bits 3..2 of slot 23 on the red channel, so loaded values span 0..3; the same
        /// index also selects the OutputCurrentR text from OutputCurrentStr.
        /// </summary>
        private int _inflectionVoltageSelectedIndexR;
        /// <summary>
        /// 拐点电压选择Index-红  23
        /// </summary>
        [JsonIgnore]
        public int InflectionVoltageSelectedIndexR
        {
            get => _inflectionVoltageSelectedIndexR;
            set
            {
                if (value == _inflectionVoltageSelectedIndexR)
                    return;
                _inflectionVoltageSelectedIndexR = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 23,
                        RGBType = RGBType.Red,
                        StartBitIndex = 3,
                        EndBitIndex = 2,
                        Value = value
                    }
                });

                // The range check keeps an index without a text entry from throwing: for driver
                // types 1 and 2 OutputCurrentStr has two entries, so index 2 or 3 still sends the
                // register bits but leaves OutputCurrentR at its previous text. A null
                // OutputCurrentStr counts as length 0.
                if (value >= 0 && value < (OutputCurrentStr?.Length ?? 0))
                    OutputCurrentR = OutputCurrentStr[value];
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Green index, bits 3..2 of slot 23; also drives OutputCurrentG.
        /// </summary>
        private int _inflectionVoltageSelectedIndexG;

        /// <summary>
        /// 拐点电压选择Index-绿   23
        /// </summary>
        [JsonIgnore]
        public int InflectionVoltageSelectedIndexG
        {
            get => _inflectionVoltageSelectedIndexG;
            set
            {
                if (value == _inflectionVoltageSelectedIndexG)
                    return;
                _inflectionVoltageSelectedIndexG = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 23,
                        RGBType = RGBType.Green,
                        StartBitIndex = 3,
                        EndBitIndex = 2,
                        Value = value
                    }
                });

                // Same guard as the red index; an out-of-range index leaves OutputCurrentG
                // unchanged.
                if (value >= 0 && value < (OutputCurrentStr?.Length ?? 0))
                    OutputCurrentG = OutputCurrentStr[value];
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Blue index, bits 3..2 of slot 23; also drives OutputCurrentB.
        /// </summary>
        private int _inflectionVoltageSelectedIndexB;

        /// <summary>
        /// 拐点电压选择Index-蓝
        /// </summary>
        [JsonIgnore]
        public int InflectionVoltageSelectedIndexB
        {
            get => _inflectionVoltageSelectedIndexB;
            set
            {
                if (value == _inflectionVoltageSelectedIndexB)
                    return;
                _inflectionVoltageSelectedIndexB = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 23,
                        RGBType = RGBType.Blue,
                        StartBitIndex = 3,
                        EndBitIndex = 2,
                        Value = value
                    }
                });

                // Same guard as the red index; an out-of-range index leaves OutputCurrentB
                // unchanged.
                if (value >= 0 && value < (OutputCurrentStr?.Length ?? 0))
                    OutputCurrentB = OutputCurrentStr[value];
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Display-only text: this property sends no register notify and changes only through the
        /// inflection index setters and InitOutputCurrent.
        /// </summary>
        [JsonIgnore]
        private string _outputCurrentR;
        /// <summary>
        /// 输出电流
        /// ucDriver,电流增益选项改变后，通过代码改变这个文本
        /// </summary>
        [JsonIgnore]
        public string OutputCurrentR
        {
            get => _outputCurrentR;
            set
            {
                if (value == _outputCurrentR)
                    return;
                _outputCurrentR = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Green display text, set from OutputCurrentStr by InflectionVoltageSelectedIndexG.
        /// </summary>
        [JsonIgnore]
        private string _outputCurrentG;
        /// <summary>
        /// 输出电流-绿
        /// ucDriver,电流增益选项改变后，通过代码改变这个文本
        /// </summary>
        [JsonIgnore]
        public string OutputCurrentG
        {
            get => _outputCurrentG;
            set
            {
                if (value == _outputCurrentG)
                    return;
                _outputCurrentG = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Blue display text, set from OutputCurrentStr by InflectionVoltageSelectedIndexB.
        /// </summary>
        [JsonIgnore]
        private string _outputCurrentB;
        /// <summary>
        /// 输出电流-蓝
        /// ucDriver,电流增益选项改变后，通过代码改变这个文本
        /// </summary>
        [JsonIgnore]
        public string OutputCurrentB
        {
            get => _outputCurrentB;
            set
            {
                if (value == _outputCurrentB)
                    return;
                _outputCurrentB = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Two entries, index 0 and 1, rebuilt by InitDynamicEnergySaveModeItemList and
        /// UpdateLanguage; the selected-index setters encode those two choices into bits 4..2 of
        /// slot 13.
        /// </summary>
        [JsonIgnore]
        private ObservableCollection<string> _dynamicEnergySaveModeItemList;
        /// <summary>
        /// 效果节能模式下拉列表
        /// </summary>
        [JsonIgnore]
        public ObservableCollection<string> DynamicEnergySaveModeItemList
        {
            get => _dynamicEnergySaveModeItemList;
            set
            {
                _dynamicEnergySaveModeItemList = value;
                RaisePropertyChanged(nameof(DynamicEnergySaveModeItemList));
            }
        }
        /// <summary>
        /// Selected index 0 or 1 for the red channel, stored in bits 4 and 2 of slot 13.
        /// </summary>
        [JsonIgnore]
        private int _dynamicEnergySaveModeSelectedIndexR;
        /// <summary>
        /// 第一道红    动态节能模式
        /// </summary>
        [JsonIgnore]
        public int DynamicEnergySaveModeSelectedIndexR
        {
            get => _dynamicEnergySaveModeSelectedIndexR;
            set
            {
                // isEnableLanguage lets UpdateLanguage push an unchanged index through again, so
                // the notify and PropertyChanged still fire after the item list is replaced.
                if (value == _dynamicEnergySaveModeSelectedIndexR && !isEnableLanguage)
                    return;
                _dynamicEnergySaveModeSelectedIndexR = value;
                // Starts from the current bits 4..2 of RegisterList[13].R, so RegisterList must be
                // set and hold at least 14 entries before this setter runs;
                // SetAllRegisterToNormalMode assigns the list before loading, and UpdateLanguage
                // only reassigns the index when the list is non-null.
                byte databit1 = (byte)UIntOperation.GetBitsValue(RegisterList[13].R, 4, 2);
                // Index 0 keeps only the middle bit (AND 2) and any other index sets the two outer
                // bits (OR 5). With bits 4..2 reading 011 (3), index 0 sends 010 (2) and index 1
                // sends 111 (7). SetUCPropertyValue maps back to 1 only when bits 4 and 2 are both
                // 1, so 7 loads as 1 and 2 loads as 0.
                if (value == 0) databit1 &= 2;
                else databit1 |= 5;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 13,
                        RGBType = RGBType.Red,
                        StartBitIndex = 4,
                        EndBitIndex = 2,
                        Value = databit1
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Selected index for the green channel, encoded the same way in slot 13.
        /// </summary>
        [JsonIgnore]
        private int _dynamicEnergySaveModeSelectedIndexG;
        /// <summary>
        /// 动态节能模式-绿
        /// </summary>
        [JsonIgnore]
        public int DynamicEnergySaveModeSelectedIndexG
        {
            get => _dynamicEnergySaveModeSelectedIndexG;
            set
            {
                if (value == _dynamicEnergySaveModeSelectedIndexG && !isEnableLanguage)
                    return;
                _dynamicEnergySaveModeSelectedIndexG = value;
                // Same encoding as the red setter, starting from RegisterList[13].G; index 0 keeps
                // bit 3, index 1 sets bits 4 and 2.
                byte databit2 = (byte)UIntOperation.GetBitsValue(RegisterList[13].G, 4, 2);
                if (value == 0) databit2 &= 2;
                else databit2 |= 5;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 13,
                        RGBType = RGBType.Green,
                        StartBitIndex = 4,
                        EndBitIndex = 2,
                        Value = databit2
                    }
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Selected index for the blue channel, encoded the same way in slot 13.
        /// </summary>
        [JsonIgnore]
        private int _dynamicEnergySaveModeSelectedIndexB;
        /// <summary>
        /// 动态节能模式-蓝
        /// </summary>
        [JsonIgnore]
        public int DynamicEnergySaveModeSelectedIndexB
        {
            get => _dynamicEnergySaveModeSelectedIndexB;
            set
            {
                if (value == _dynamicEnergySaveModeSelectedIndexB && !isEnableLanguage)
                    return;
                _dynamicEnergySaveModeSelectedIndexB = value;
                // Same encoding as the red setter, starting from RegisterList[13].B.
                byte databit3 = (byte)UIntOperation.GetBitsValue(RegisterList[13].B, 4, 2);
                if (value == 0) databit3 &= 2;
                else databit3 |= 5;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 13,
                        RGBType = RGBType.Blue,
                        StartBitIndex = 4,
                        EndBitIndex = 2,
                        Value = databit3
                    }
                });
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Holds a gain step 0..171, not a register byte; CurrentGainToRegValue converts it for
        /// slot 22, so step 100 is sent as 184 and step 50 as 92.
        /// </summary>
        [JsonIgnore]
        private ushort _currentGainR;
        /// <summary>
        /// 电流增益红，原始数据没有这个属性
        /// </summary>
        [JsonIgnore]
        public ushort CurrentGainR
        {
            get => _currentGainR;
            set
            {
                if (value == _currentGainR)
                    return;
                _currentGainR = value;
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 22,
                        RGBType = RGBType.Red,
                        StartBitIndex = 7,
                        EndBitIndex = 0,
                        Value = CurrentGainToRegValue(value)
                    }
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged();

                // Also records the value in bits 7..0 of group 22's Red entry in the receiver-card
                // constants; the value written there is the step passed to this setter.
                _reciverCard.ConstData.ChipRegisterGroups[22].Red = UIntOperation.SetBitsValue(
                _reciverCard.ConstData.ChipRegisterGroups[22].Red, 7, 0, value);

                // With SynAdjustEnable on, the other channels follow. The recursion stops through
                // the equality guards: R = 100 sets G = 100, whose own sync assigns R (unchanged,
                // returns) and B = 100; back in the red setter, G and B already hold 100 and
                // return at once.
                if (SynAdjustEnable)//关联调整使能 打开
                {
                    CurrentGainG = value;
                    CurrentGainB = value;
                }
            }
        }
        /// <summary>
        /// 电流增益绿，原始数据没有这个属性
        /// </summary>
        [JsonIgnore]
        private ushort _currentGainG;
        /// <summary>
        /// 电流增益绿，原始数据没有这个属性
        /// </summary>
        [JsonIgnore]
        public ushort CurrentGainG
        {
            // Green gain step; sent to slot 22 as a converted byte and mirrored into group 22
            // Green of the constants.
            get => _currentGainG;
            set
            {
                if (value == _currentGainG)
                    return;
                _currentGainG = value;
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 22,
                        RGBType = RGBType.Green,
                        StartBitIndex = 7,
                        EndBitIndex = 0,
                        Value = CurrentGainToRegValue(value)
                    }
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged();

                _reciverCard.ConstData.ChipRegisterGroups[22].Green =
                UIntOperation.SetBitsValue(_reciverCard.ConstData.ChipRegisterGroups[22].Green, 7, 0, value);
                // Same synchronisation as CurrentGainR, ended by the same equality guards.
                if (SynAdjustEnable)//关联调整使能 打开
                {
                    CurrentGainR = value;
                    CurrentGainB = value;
                }
            }
        }
        /// <summary>
        /// 电流增益蓝，原始数据没有这个属性
        /// </summary>
        private ushort _currentGainB;
        /// <summary>
        /// 电流增益蓝，原始数据没有这个属性
        /// </summary>
        [JsonIgnore]
        public ushort CurrentGainB
        {
            // Blue gain step; sent to slot 22 as a converted byte and mirrored into group 22 Blue
            // of the constants.
            get => _currentGainB;
            set
            {
                if (value == _currentGainB)
                    return;
                _currentGainB = value;
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 22,
                        RGBType = RGBType.Blue,
                        StartBitIndex = 7,
                        EndBitIndex = 0,
                        Value = CurrentGainToRegValue(value)
                    }
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged();

                _reciverCard.ConstData.ChipRegisterGroups[22].Blue =
                UIntOperation.SetBitsValue(_reciverCard.ConstData.ChipRegisterGroups[22].Blue, 7, 0, value);

                // Same synchronisation as CurrentGainR, ended by the same equality guards.
                if (SynAdjustEnable)//关联调整使能 打开
                {
                    CurrentGainR = value;
                    CurrentGainG = value;
                }
            }
        }
        /// <summary>
        /// Flag stored in bit 0 of VRed in slot 0. Switching it on does not equalise the channels;
        /// it only makes later gain assignments copy to the other two.
        /// </summary>
        [JsonIgnore]
        private bool synAdjustEnable = false;
        /// <summary>
        /// 关联调整使能  PublicData[0] DMTel中的SynAdjustEnable没有地方在使用
        /// </summary>
        [JsonIgnore]
        public bool SynAdjustEnable
        {
            get => synAdjustEnable;
            set
            {
                if (value == synAdjustEnable)
                    return;
                synAdjustEnable = value;
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 0,
                        RGBType = RGBType.VRed,
                        StartBitIndex = 0,
                        EndBitIndex = 0,
                        Value = value ? 1 : 0
                    }
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Bit 1 of slot 16, sent with RGBType.Str. Changing it only sends the register notify; the
        /// ClickFailureLEDEliminationEn command is what sends the setting to the scan board.
        /// </summary>
        [JsonIgnore]
        private bool _failureLEDEliminationEn;
        /// <summary>
        /// 灭灯消漏使能
        /// </summary>
        [JsonIgnore]
        public bool FailureLEDEliminationEn
        {
            get => _failureLEDEliminationEn;
            set
            {
                if (_failureLEDEliminationEn == value)
                    return;
                _failureLEDEliminationEn = value;
                var ls = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 16,
                        RGBType = RGBType.Str,
                        StartBitIndex = 1,
                        EndBitIndex = 1,
                        Value = (byte)(value ? 1 : 0)
                    }
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged();
            }
        }


        /// <summary>
        /// Same step encoding as CurrentGainR, but each channel has its own slot: red in slot 2,
        /// green in slot 3, blue in slot 4, all in the VRed column bits 7..0; SetUCPropertyValue
        /// loads them from register.V.
        /// </summary>
        [JsonIgnore]
        private ushort _currentGainErrR;
        /// <summary>
        /// 误差电流增益控制红   
        /// </summary>
        [JsonIgnore]
        public ushort CurrentGainErrR
        {
            get => _currentGainErrR;
            set
            {
                if (value == _currentGainErrR)
                    return;
                _currentGainErrR = value;
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 2,
                        RGBType = RGBType.VRed,
                        StartBitIndex = 7,
                        EndBitIndex = 0,
                        Value = CurrentGainToRegValue(value)
                    }
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged();
                // Mirrors the step into the VRed entry of group 2 in the receiver-card constants,
                // bits 7..0.
                _reciverCard.ConstData.ChipRegisterGroups[2].VRed =
                UIntOperation.SetBitsValue(_reciverCard.ConstData.ChipRegisterGroups[2].VRed, 7, 0, value);
                // Uses SynAdjustEnableErr rather than SynAdjustEnable; the equality guards end the
                // mutual assignments as they do for CurrentGainR.
                if (SynAdjustEnableErr)//关联调整使能 打开
                {
                    CurrentGainErrG = value;
                    CurrentGainErrB = value;
                }
            }
        }
        /// <summary>
        /// Green error gain step, slot 3 VRed, mirrored into group 3 VRed of the constants.
        /// </summary>
        [JsonIgnore]
        private ushort _currentGainErrG;
        /// <summary>
        /// 误差电流增益控制绿
        /// </summary>
        [JsonIgnore]
        public ushort CurrentGainErrG
        {
            get => _currentGainErrG;
            set
            {
                if (value == _currentGainErrG)
                    return;
                _currentGainErrG = value;
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 3,
                        RGBType = RGBType.VRed,
                        StartBitIndex = 7,
                        EndBitIndex = 0,
                        Value = CurrentGainToRegValue(value)
                    }
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged();
                _reciverCard.ConstData.ChipRegisterGroups[3].VRed =
                 UIntOperation.SetBitsValue(_reciverCard.ConstData.ChipRegisterGroups[3].VRed, 7, 0, value);
                if (SynAdjustEnableErr)//关联调整使能 打开
                {
                    CurrentGainErrR = value;
                    CurrentGainErrB = value;
                }
            }
        }
        /// <summary>
        /// Blue error gain step, slot 4 VRed, mirrored into group 4 VRed of the constants.
        /// </summary>
        [JsonIgnore]
        private ushort _currentGainErrB;
        /// <summary>
        /// 误差电流增益控制蓝
        /// </summary>
        [JsonIgnore]
        public ushort CurrentGainErrB
        {
            get => _currentGainErrB;
            set
            {
                if (value == _currentGainErrB)
                    return;
                _currentGainErrB = value;
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 4,
                        RGBType = RGBType.VRed,
                        StartBitIndex = 7,
                        EndBitIndex = 0,
                        Value = CurrentGainToRegValue(value)
                    }
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged();
                _reciverCard.ConstData.ChipRegisterGroups[4].VRed =
                UIntOperation.SetBitsValue(_reciverCard.ConstData.ChipRegisterGroups[4].VRed, 7, 0, value);
                if (SynAdjustEnableErr)//关联调整使能 打开
                {
                    CurrentGainErrR = value;
                    CurrentGainErrG = value;
                }
            }
        }

        /// <summary>
        /// Bit 1 of VRed in slot 0, next to SynAdjustEnable at bit 0. Unlike most setters it has no
        /// equality check, so every assignment, even of an unchanged value, sends a notify and
        /// raises PropertyChanged.
        /// </summary>
        private bool _synAdjustEnableErr = false;
        /// <summary>
        /// 误差电流关联调整使能
        /// </summary>
        [JsonIgnore]
        public bool SynAdjustEnableErr
        {
            get => _synAdjustEnableErr;
            set
            {
                _synAdjustEnableErr = value;
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 0,
                        RGBType = RGBType.VRed,
                        StartBitIndex = 1,
                        EndBitIndex = 1,
                        Value = value ? 1 : 0
                    }
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Set only by SetUCPropertyValue; with no equality check, each register load raises
        /// PropertyChanged for all three flags.
        /// </summary>
        [JsonIgnore]
        private bool _couplingGradeIsErrorR = false;
        /// <summary>
        /// 电流耦合调节档位数大于Reg5寄存器最大位模式的Max显示
        /// </summary>
        [JsonIgnore]
        public bool CouplingGradeIsErrorR
        {
            get => _couplingGradeIsErrorR;
            set
            {
                _couplingGradeIsErrorR = value;
                RaisePropertyChanged();
            }
        }

        [JsonIgnore]
        private bool _couplingGradeIsErrorG = false;
        /// <summary>
        /// 电流耦合调节档位数大于Reg5寄存器最大位模式的Max显示
        /// </summary>
        [JsonIgnore]
        public bool CouplingGradeIsErrorG
        {
            get => _couplingGradeIsErrorG;
            set
            {
                _couplingGradeIsErrorG = value;
                RaisePropertyChanged();
            }
        }

        private bool _couplingGradeIsErrorB = false;
        /// <summary>
        /// 电流耦合调节档位数大于Reg5寄存器最大位模式的Max显示
        /// </summary>
        [JsonIgnore]
        public bool CouplingGradeIsErrorB
        {
            get => _couplingGradeIsErrorB;
            set
            {
                _couplingGradeIsErrorB = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Changed only by InitUIByDriverTypePro: 31 for driver type 0, 15 for types 1 and 2; any
        /// other type keeps this default of 31.
        /// </summary>
        private int _blankTimeMaxValue = 31;
        /// <summary>
        /// bank时间范围Max值
        /// </summary>
        [JsonIgnore]
        public int BlankTimeMaxValue
        {
            get => _blankTimeMaxValue;
            set
            {
                if (value == _blankTimeMaxValue)
                    return;
                _blankTimeMaxValue = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Changed only by InitUIByDriverTypePro: 31 for driver type 0, 15 for types 1 and 2,
        /// otherwise this default.
        /// </summary>
        private int _rechargeTimeMaxValue = 31;
        /// <summary>
        /// 充电时间范围Max值
        /// </summary>
        [JsonIgnore]
        public int RechargeTimeMaxValue
        {
            get => _rechargeTimeMaxValue;
            set
            {
                if (value == _rechargeTimeMaxValue)
                    return;
                _rechargeTimeMaxValue = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Changed only by InitUIByDriverTypePro: 3 for driver type 0, 1 for types 1 and 2,
        /// otherwise this default.
        /// </summary>
        private int _openSpeedMaxValue = 3;
        /// <summary>
        /// 高灰显示速度范围Max值
        /// </summary>
        [JsonIgnore]
        public int OpenSpeedMaxValue
        {
            get => _openSpeedMaxValue;
            set
            {
                if (value == _openSpeedMaxValue)
                    return;
                _openSpeedMaxValue = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Changed only by InitUIByDriverTypePro: 3 for driver type 0, 1 for types 1 and 2,
        /// otherwise this default.
        /// </summary>
        private int _closeSpeedMaxValue = 3;
        /// <summary>
        /// 低灰显示速度范围Max值
        /// </summary>
        [JsonIgnore]
        public int CloseSpeedMaxValue
        {
            get => _closeSpeedMaxValue;
            set
            {
                if (value == _closeSpeedMaxValue)
                    return;
                _closeSpeedMaxValue = value;
                RaisePropertyChanged();
            }
        }

        #endregion
        #endregion

        #region 绑定指令

        private RelayCommand _btnSettingConfig;
        /// <summary>
        /// 设置坏点
        /// </summary>
        [JsonIgnore]
        public RelayCommand BtnSettingConfig
        {
            get
            {
                // Created on first access and cached; each execution passes the result of
                // ChipHelper.GetBadPoint to the helper held in _getBadPointHelper.
                return _btnSettingConfig ?? (_btnSettingConfig = new RelayCommand(() =>
                {
                    _getBadPointHelper.OnButtonSetConfig(ChipHelper.GetBadPoint());

                }));
            }
        }

        private RelayCommand _clickFailureLEDEliminationEn;
        /// <summary>
        ///  灭灯消漏使能
        /// </summary>
        [JsonIgnore]
        public RelayCommand ClickFailureLEDEliminationEn
        {
            get
            {
                // Reads FailureLEDEliminationEn when executed, so the bound value must already be
                // set before the command runs; all sending is done in OnUnSetConfig.
                return _clickFailureLEDEliminationEn ?? (_clickFailureLEDEliminationEn = new RelayCommand(() =>
                {
                    OnUnSetConfig();

                }));
            }
        }

        private RelayCommand _btnSettingDefault;
        /// <summary>
        /// 恢复默认值,恢复默认寄存器值，并更新UI
        /// </summary>
        [JsonIgnore]
        public RelayCommand BtnSettingDefault
        {
            get
            {
                return _btnSettingDefault ?? (_btnSettingDefault = new RelayCommand(() =>
                {
                    // Restores defaults into the RegisterList object itself, so the owner that
                    // shares that list sees the new register values.
                    SetRegisterDefaultValue(RegisterList);

                }));
            }
        }
        #endregion

        #region 设置属性
        /// <summary>
        /// 在这里听属性通知。
        /// 1、如果是通用属性，设置通用属性。
        /// 2、如果是芯片属性，设置芯片属性。
        /// 3、如果不是本ucView关心的，放弃处理
        /// </summary>
        /// <param name="register">属性</param>
        public void SetUCPropertyValue(Register register)
        {
            // Register.Index is treated as one-based: the switch uses Index minus one, so a
            // register with Index 25 is handled by case 24. An Index of 0 or less, a null register
            // or a missing RegisterList returns before any property changes.
            if (register == null || register.Index <= 0 || RegisterList == null)
            {
                return;
            }

            // The maximum grade is reread from the shared constants on every call, group 5 Red
            // bits 7..0; with a maximum of 8, a red grade of 9 sets CouplingGradeIsErrorR and a
            // grade of 8 clears it.
            byte CouplingOptimizationGradeMaxValue = (byte)UIntOperation.GetBitsValue(CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[5].Red, 7, 0);
            CouplingGradeIsErrorR = CouplingOptimizationGradeR > CouplingOptimizationGradeMaxValue;

            CouplingGradeIsErrorG = CouplingOptimizationGradeG > CouplingOptimizationGradeMaxValue;
            CouplingGradeIsErrorB = CouplingOptimizationGradeB > CouplingOptimizationGradeMaxValue;

            // Each case cuts bit fields out of the register's columns and assigns properties;
            // because those setters notify on change, any loaded value that differs from the
            // cached one is also sent back through UCPropertyNotify. Slots not listed fall through
            // to default and change nothing.
            switch (register.Index - 1)
            {
                //2号寄存器为误差电流增益控制，Red
                case 2:
                    // The error gain cases read the VRed column (register.V), not R, G or B, and
                    // convert the byte back to a step with RegValueToCurrentGain.
                    CurrentGainErrR = RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(register.V, 7, 0));


                    // Copies the new value into the view model of every control in ListTransfer;
                    // each control's DataContext must be this view-model type, because the cast
                    // throws otherwise.
                    if (ListTransfer != null)
                    {
                        foreach (RegisterModel item in ListTransfer)
                        {
                            UserControl uc = item.UC_Resister;
                            UC_FM6565E_ND_ExtendViewModel ucView = (UC_FM6565E_ND_ExtendViewModel)uc.DataContext;
                            ucView.CurrentGainErrR = CurrentGainErrR;
                        }
                    }
                    break;
                case 3:
                    // Green error gain from slot 3's VRed byte, copied to the transfer controls
                    // the same way.
                    CurrentGainErrG = RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(register.V, 7, 0));

                    if (ListTransfer != null)
                    {
                        foreach (RegisterModel item in ListTransfer)
                        {
                            UserControl uc = item.UC_Resister;
                            UC_FM6565E_ND_ExtendViewModel ucView = (UC_FM6565E_ND_ExtendViewModel)uc.DataContext;
                            ucView.CurrentGainErrG = CurrentGainErrG;
                        }
                    }
                    break;
                case 4:
                    // Blue error gain from slot 4's VRed byte, copied to the transfer controls the
                    // same way.
                    CurrentGainErrB = RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(register.V, 7, 0));
                    if (ListTransfer != null)
                    {
                        foreach (RegisterModel item in ListTransfer)
                        {
                            UserControl uc = item.UC_Resister;
                            UC_FM6565E_ND_ExtendViewModel ucView = (UC_FM6565E_ND_ExtendViewModel)uc.DataContext;
                            ucView.CurrentGainErrB = CurrentGainErrB;
                        }
                    }
                    break;

                //0x18 寄存器，0x0F
                case 24:
                    ShadowEliminationLevelR = (byte)UIntOperation.GetBitsValue(register.R, 3, 0);
                    ShadowEliminationLevelG = (byte)UIntOperation.GetBitsValue(register.G, 3, 0);
                    ShadowEliminationLevelB = (byte)UIntOperation.GetBitsValue(register.B, 3, 0);
                    break;
                //0x07  16灰阶 消影时间 0x0F 32灰阶 消影时间 0x1F  ploy_m==3
                case 7:
                    ShadowEliminationTimeR = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                    ShadowEliminationTimeG = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                    ShadowEliminationTimeB = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    break;
                //C8芯片的寄存器0x0A的bit7~bit6代表低灰斑点，红绿蓝一起改变
                case 10:
                    // Only the red column is read; the one property stands for all three channels.
                    LowGrayMottling = (byte)UIntOperation.GetBitsValue(register.R, 7, 6);
                    break;
                //0x12
                case 18:
                    // Slots 18 and 19 carry the two parts of each RechargeVoltage; once both are
                    // loaded the combined getters return high << 3 | low.
                    RechargeVoltageRHigh = (byte)UIntOperation.GetBitsValue(register.R, 4, 4);
                    RechargeVoltageGHigh = (byte)UIntOperation.GetBitsValue(register.G, 4, 4);
                    RechargeVoltageBHigh = (byte)UIntOperation.GetBitsValue(register.B, 4, 4);
                    break;
                //0x13
                case 19:

                    RechargeVoltageRLow = (byte)UIntOperation.GetBitsValue(register.R, 7, 5);
                    RechargeVoltageGLow = (byte)UIntOperation.GetBitsValue(register.G, 7, 5);
                    RechargeVoltageBLow = (byte)UIntOperation.GetBitsValue(register.B, 7, 5);

                    // Bit 0 of slot 19 becomes a bool: true only when it reads 1.
                    LowGrayEffectOptimizationEnableR = (byte)UIntOperation.GetBitsValue(register.R, 0, 0) == 1;
                    LowGrayEffectOptimizationEnableG = (byte)UIntOperation.GetBitsValue(register.G, 0, 0) == 1;
                    LowGrayEffectOptimizationEnableB = (byte)UIntOperation.GetBitsValue(register.B, 0, 0) == 1;
                    break;
                //0x08
                case 8:
                    RechargeTimeR = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                    RechargeTimeG = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                    RechargeTimeB = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    break;
                //0x1D
                case 29:
                    LowGrayShowAddR = (byte)UIntOperation.GetBitsValue(register.R, 2, 0);
                    LowGrayShowAddG = (byte)UIntOperation.GetBitsValue(register.G, 2, 0);
                    LowGrayShowAddB = (byte)UIntOperation.GetBitsValue(register.B, 2, 0);
                    break;
                //0x09
                case 9:
                    LowGrayShowAddEnabledR = (byte)UIntOperation.GetBitsValue(register.R, 4, 4) == 1;
                    LowGrayShowAddEnabledG = (byte)UIntOperation.GetBitsValue(register.G, 4, 4) == 1;
                    LowGrayShowAddEnabledB = (byte)UIntOperation.GetBitsValue(register.B, 4, 4) == 1;
                    break;
                //0x1A
                case 26:
                    // The mode flag is read from the red column only, while the strength values
                    // come from each channel's own column.
                    CouplingOptimizationMode = (byte)UIntOperation.GetBitsValue(register.R, 6, 6) == 1;
                    CouplingStrengthAdjustR = (byte)UIntOperation.GetBitsValue(register.R, 3, 0);
                    CouplingStrengthAdjustG = (byte)UIntOperation.GetBitsValue(register.G, 3, 0);
                    CouplingStrengthAdjustB = (byte)UIntOperation.GetBitsValue(register.B, 3, 0);
                    break;
                //0x06
                case 6:
                    // Grades are loaded after the error flags were computed above, so the flags
                    // follow these new grades only on the next call.
                    CouplingOptimizationGradeR = (byte)UIntOperation.GetBitsValue(register.R, 7, 0);
                    CouplingOptimizationGradeG = (byte)UIntOperation.GetBitsValue(register.G, 7, 0);
                    CouplingOptimizationGradeB = (byte)UIntOperation.GetBitsValue(register.B, 7, 0);
                    break;
                //0x19
                case 25:
                    CouplingStrengthAdjustEnabledR = (byte)UIntOperation.GetBitsValue(register.R, 5, 5) == 1;
                    CouplingStrengthAdjustEnabledG = (byte)UIntOperation.GetBitsValue(register.G, 5, 5) == 1;
                    CouplingStrengthAdjustEnabledB = (byte)UIntOperation.GetBitsValue(register.B, 5, 5) == 1;

                    DarkBlockCouplingAdjustmentR = (byte)UIntOperation.GetBitsValue(register.R, 3, 0);
                    DarkBlockCouplingAdjustmentG = (byte)UIntOperation.GetBitsValue(register.G, 3, 0);
                    DarkBlockCouplingAdjustmentB = (byte)UIntOperation.GetBitsValue(register.B, 3, 0);
                    break;
                //0x17
                case 23:
                    OpenSpeedR = (byte)UIntOperation.GetBitsValue(register.R, 7, 6);
                    OpenSpeedG = (byte)UIntOperation.GetBitsValue(register.G, 7, 6);
                    OpenSpeedB = (byte)UIntOperation.GetBitsValue(register.B, 7, 6);

                    CloseSpeedR = (byte)UIntOperation.GetBitsValue(register.R, 5, 4);
                    CloseSpeedG = (byte)UIntOperation.GetBitsValue(register.G, 5, 4);
                    CloseSpeedB = (byte)UIntOperation.GetBitsValue(register.B, 5, 4);

                    // Assigning an index also refreshes the output current text when
                    // OutputCurrentStr has an entry at that position.
                    InflectionVoltageSelectedIndexR = (byte)UIntOperation.GetBitsValue(register.R, 3, 2);
                    InflectionVoltageSelectedIndexG = (byte)UIntOperation.GetBitsValue(register.G, 3, 2);
                    InflectionVoltageSelectedIndexB = (byte)UIntOperation.GetBitsValue(register.B, 3, 2);
                    break;
                //0x0D
                case 13:
                    // Index 1 only when both bit 4 and bit 2 are 1: bits 4..2 of 101 or 111 give
                    // 1, while 100 or 001 give 0. These setters read RegisterList[13], so
                    // RegisterList must already be assigned.
                    DynamicEnergySaveModeSelectedIndexR = (UIntOperation.GetBitsValue(register.R, 4, 4) == 1 && UIntOperation.GetBitsValue(register.R, 2, 2) == 1) ? 1 : 0;
                    DynamicEnergySaveModeSelectedIndexG = (UIntOperation.GetBitsValue(register.G, 4, 4) == 1 && UIntOperation.GetBitsValue(register.G, 2, 2) == 1) ? 1 : 0;
                    DynamicEnergySaveModeSelectedIndexB = (UIntOperation.GetBitsValue(register.B, 4, 4) == 1 && UIntOperation.GetBitsValue(register.B, 2, 2) == 1) ? 1 : 0;
                    break;
                //0x16
                case 22:

                    // A register byte 184 becomes step 100, and every result lies in 0..171. With
                    // SynAdjustEnable on, each assignment pulls the other channels along, so after
                    // these three lines all channels end up equal to the blue value.
                    CurrentGainR = RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(register.R, 7, 0));
                    CurrentGainG = RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(register.G, 7, 0));
                    CurrentGainB = RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(register.B, 7, 0));

                    break;
                //0x10 
                case 16:
                    // Bit 1 of the red column, then copied into every transfer control's view
                    // model as the error gains are.
                    FailureLEDEliminationEn = UIntOperation.GetBitsValue(register.R, 1, 1) == 1;
                    if (ListTransfer != null)
                    {
                        foreach (RegisterModel item in ListTransfer)
                        {
                            UserControl uc = item.UC_Resister;
                            UC_FM6565E_ND_ExtendViewModel ucView = (UC_FM6565E_ND_ExtendViewModel)uc.DataContext;
                            ucView.FailureLEDEliminationEn = FailureLEDEliminationEn;
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region  绑定传递属性
        #region 接收相关属性
        /// <summary>
        /// 新从接收卡获取当前芯片扩展页面的非默认属性,兼容功能
        /// </summary>
        public void UpdateDataFromRecvcard()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Adopts the list as RegisterList before loading, because the energy-save setters reached
        /// through SetUCPropertyValue read RegisterList[13]; a null or empty list leaves the
        /// current state unchanged.
        /// </summary>
        public void SetAllRegisterToNormalMode(List<Register> registers)
        {
            if (registers == null || registers.Count <= 0)
                return;
            RegisterList = registers;

            foreach (Register register in registers)
            {
                this.SetUCPropertyValue(register);
            }
        }
        //获取当前增益信息
        public void SetGainInfo(GainInfo gainInfo)
        {
            // SynAdjustEnable is applied first, so the channel assignments follow it. With sync on
            // and gains 10, 20, 30, the red assignment pulls G and B to 10, green then sets all
            // three to 20, and blue leaves all at 30. Gains are cast to ushort, and the object is
            // kept for GetGainInfo.
            if (gainInfo == null)
                return;
            _gainInfo = gainInfo;
            SynAdjustEnable = _gainInfo.IsSynAdjust;
            CurrentGainR = (ushort)_gainInfo.RGain;
            CurrentGainG = (ushort)_gainInfo.GGain;
            CurrentGainB = (ushort)_gainInfo.BGain;
        }

        /// <summary>
        /// 获取当前芯片增益信息
        /// </summary>
        public GainInfo GetGainInfo()
        {
            // Reuses the object from SetGainInfo when there is one and overwrites its fields with
            // the current values; the range 0..171 matches the 172 steps built by
            // CreateDefineCurrentGainStepInfo.
            if (_gainInfo == null)
                _gainInfo = new GainInfo();
            _gainInfo.IsSynAdjust = SynAdjustEnable;
            _gainInfo.RGain = CurrentGainR;
            _gainInfo.GGain = CurrentGainG;
            _gainInfo.BGain = CurrentGainB;
            _gainInfo.MaxGain = 171;
            _gainInfo.MinGain = 0;
            return _gainInfo;
        }

        #endregion

        #endregion

        #region 其他内部方法

        /// <summary>
        /// 切换语言后刷新效果节能模式下拉列表并保持选中项
        /// </summary>
        private void UpdateLanguage()
        {
            // The three indexes are captured before the list is replaced, because replacing a
            // bound item source can change the selection; they are then assigned back while
            // isEnableLanguage is set, so the setters' equality guards let them through.
            isEnableLanguage = true;
            int indexR = DynamicEnergySaveModeSelectedIndexR;
            int indexG = DynamicEnergySaveModeSelectedIndexG;
            int indexB = DynamicEnergySaveModeSelectedIndexB;
            DynamicEnergySaveModeItemList = new ObservableCollection<string>
            {
                ModeBase.GetLangStrEx("效果优先", "chip_EffectFirst"),
                ModeBase.GetLangStrEx("节能优先", "chip_EffectFirst2"),
            };
            // The setters read RegisterList[13], so without a list only PropertyChanged is raised
            // for the three indexes and no register notify is sent.
            if (RegisterList != null)
            {
                DynamicEnergySaveModeSelectedIndexR = indexR;
                DynamicEnergySaveModeSelectedIndexG = indexG;
                DynamicEnergySaveModeSelectedIndexB = indexB;
            }
            else
            {
                RaisePropertyChanged(nameof(DynamicEnergySaveModeSelectedIndexR));
                RaisePropertyChanged(nameof(DynamicEnergySaveModeSelectedIndexG));
                RaisePropertyChanged(nameof(DynamicEnergySaveModeSelectedIndexB));
            }
            // Cleared so that later assignments of an unchanged index return early again.
            isEnableLanguage = false;
        }

        /// <summary>
        /// 根据面板初始化的型号来判断初始化的生学习模式调节值RangeMax值，拐点电压选择和输出电流的值
        /// </summary>
        private void InitUIByDriverTypePro()
        {
            // With no module information the method logs and returns, leaving the 31/31/3/3
            // limits, a null InflectionVoltageItemList and a null OutputCurrentStr, which
            // InitOutputCurrent then skips.
            if (CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos.Length == 0)
            {
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = nameof(UC_FM6565E_ND_ExtendViewModel),
                    Content = "ModuleInfos.Length = 0",
                    ErrLevel = ErrLevel.NormalErr
                });
                return;
            }
            // Only the first module's DriverTypePro is examined; any value other than 0, 1 or 2
            // leaves every field unchanged.
            var DriverTypePro = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverTypePro;
            switch (DriverTypePro)
            {
                //恒流驱动器增大导通时间
                case 0:
                    BlankTimeMaxValue = 31;
                    RechargeTimeMaxValue = 31;
                    OpenSpeedMaxValue = 3;
                    CloseSpeedMaxValue = 3;

                    InflectionVoltageItemList = new ObservableCollection<string>
                    {
                        "0.23V",
                        "0.30V",
                        "0.37V",
                        "0.55V"
                    };
                    // Kept in the same order as InflectionVoltageItemList, so the inflection index
                    // selects both: index 2 pairs 0.37V with 0.5mA~25mA.
                    OutputCurrentStr = new[]
                    {
                        "0.5mA~15mA",
                        "0.5mA~20mA",
                        "0.5mA~25mA",
                        "0.5mA~30mA"
                    };
                    break;
                //恒流驱动器不增大导通时间
                case 1:
                // Types 1 and 2 share lower time limits of 15, single-bit speed limits and
                // two-entry voltage and current lists.
                case 2:
                    BlankTimeMaxValue = 15;
                    RechargeTimeMaxValue = 15;
                    OpenSpeedMaxValue = 1;
                    CloseSpeedMaxValue = 1;

                    InflectionVoltageItemList = new ObservableCollection<string>
                    {
                        "0.35V",
                        "0.5V"
                    };
                    OutputCurrentStr = new[]
                    {
                        "0.5mA~18mA",
                        "0.5mA~25mA"
                    };
                    break;
            }
        }

        /// <summary>
        /// 效果节能模式 效果优先在原来标准基础之上，最大输出电流在原来基础之上提高约2倍
        /// 节能优先 在原来标准基础之上，增大导通时间寄存器值
        /// </summary>
        private void InitDynamicEnergySaveModeItemList()
        {
            // Texts come from ModeBase.GetLangStrEx in the current language; position 0 and 1
            // match the two encodings used by the energy-save setters.
            DynamicEnergySaveModeItemList = new ObservableCollection<string>
            {
                ModeBase.GetLangStrEx("效果优先", "chip_EffectFirst"),
                ModeBase.GetLangStrEx("节能优先", "chip_EffectFirst2"),
            };
        }

        /// <summary>
        /// 初始化输出电流范围
        /// </summary>
        private void InitOutputCurrent()
        {
            // The index fields are read directly rather than through the properties; at
            // construction they are 0, so each channel shows the first range.
            if (OutputCurrentStr == null)
                return;
            OutputCurrentR = OutputCurrentStr[_inflectionVoltageSelectedIndexR];
            OutputCurrentG = OutputCurrentStr[_inflectionVoltageSelectedIndexG];
            OutputCurrentB = OutputCurrentStr[_inflectionVoltageSelectedIndexB];
        }

        /// <summary>
        /// 创建电流增益步进信息（根据芯片自定义即可）
        /// </summary>
        public CurrentGainStepInfo CreateDefineCurrentGainStepInfo()
        {
            // Builds 172 steps in two straight segments. Steps 0..85 use register 42 + i with gain
            // register * 0.00525 (step 0: 42 gives 0.2205; step 85: 127 gives 0.66675). Steps
            // 86..171 use register i + 84 with gain (register - 127) * 0.0156 (step 86: 170 gives
            // 0.6708; step 171: 255 gives 1.9968). Registers 128..169 are never produced.
            CurrentGainStepInfo gainStepInfo = new CurrentGainStepInfo();

            gainStepInfo.TotalStep = 172;

            for (int i = 0; i < gainStepInfo.TotalStep; i++)
            {
                RegistorGainMapping mapping = new RegistorGainMapping();

                if (i <= 85)
                {
                    // (61 - 19) is 42, the register value for step 0, the same offset
                    // CurrentGainToRegValue adds below step 86.
                    mapping.RegistorValue = (61 - 19) + i;

                    mapping.CurrentGain = mapping.RegistorValue * 0.00525f;
                }
                else
                {
                    // (170 + i) - 86 equals i + 84, the same offset CurrentGainToRegValue adds
                    // from step 86 upward.
                    mapping.RegistorValue = (170 + i) - 86;

                    mapping.CurrentGain = (mapping.RegistorValue - 127) * 0.0156f;
                }

                // Keyed by step number, so entries run from key 0 to key 171.
                gainStepInfo.GainStepMapping.Add(i, mapping);
            }

            return gainStepInfo;
        }

        public CurrentGainStepInfo GetGainStepInfo()
        {
            // Returns the table built in the constructor, the same object exposed through
            // GainStepInfo.
            return _GainStepInfo;
        }

        public DefaultGain GetDefaultGain()
        {
            return new DefaultGain()
            {
                RLevel = 0x7C,//124
                GLevel = 0x7C,
                BLevel = 0x7C
            };
        }

        /// <summary>
        /// 0-127步 为小电流范围 128-255为大电流范围
        /// 所以0-127：红色50步为1.575mA-2.1mA步长为0.01mA  51-127为2.1mA~8.925mA步长为0.0525mA
        /// 128-255   204~255:15.6mA~20.4mA步长为0.0156mA，128~203：20.7mA~29.475mA步长为0.042mA
        /// </summary>
        private static ushort CurrentGainToRegValue(ushort gain)
        {
            // Steps 0..85 map to 42..127 and steps from 86 upward map to 170 and beyond: step 0
            // gives 42, 85 gives 127, 86 gives 170, 171 gives 255. No upper clamp is applied, so
            // step 172 would give 256.
            if (gain <= 85)
                return (ushort)(gain + 42);
            return (ushort)(gain + 84);
        }
        /// <summary>
        /// 读取芯片反馈的增益寄存器轨迹范围时，计算出步长，范围是0~171
        /// </summary>
        private static ushort RegValueToCurrentGain(ushort regValue)
        {
            // Reverses CurrentGainToRegValue on its two ranges: 42..127 gives 0..85 and 170..255
            // gives 86..171. Values above 255 clamp to 171, values below 42 give 0, and values
            // 128..169, which no step produces, give regValue minus 42, that is 86..127.
            if (regValue >= 42 && regValue <= 127)
            {
                return (ushort)(regValue - 42);
            }
            if (regValue >= 170 && regValue <= 255)
            {
                return (ushort)(regValue - 84);
            }
            if (regValue > 255)
            {
                return 171;
            }
            if (regValue > 127 && regValue < 170)
            {
                return (ushort)(regValue - 42);
            }
            return (ushort)0;
        }

        /// <summary>
        /// 灭灯消漏使能
        /// </summary>
        private void OnUnSetConfig()
        {
            // Without a scan-board accessor nothing is sent.
            if (ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor == null)
            {
                return;
            }

            // Takes the register groups from the chip at SelectChipModelIndex in the receiver
            // card's ChipList, cast to the FM6565E_ND chip type; the cast throws if another chip
            // type is selected there.
            List<RegisterModel> registerModels = ((ChipAbstract<Chip_FM6565E_ND_Capability>)CommonConstValue.Instance.ReceiverCardInstance.ChipList[CommonConstValue.Instance.ReceiverCardInstance.SelectChipModelIndex]).Register;

            //先将寄存器值写入
            for (int g = 0; g < registerModels.Count; g++)
            {
                // Each group is packed by ChipRegisterHelper.GetSpecialGroupBytes and written to a
                // base address that advances 0x2000 per group: group 0 goes to 0x37000400, group 1
                // to 0x37002400, group 2 to 0x37004400.
                List<Register> registers = registerModels[g].Registers;

                //特殊写入
                byte[] datas = ChipRegisterHelper.GetSpecialGroupBytes(registers);

                ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
                {
                    ScanboardAddr = (uint)(0x37000400 + g * 0x2000),
                    DataThree = datas
                }, true, null, false, 30000, false);

            }

            #region 设置寄存器值
            // Six packets of six bytes, one per level and group as labelled; only the last byte
            // depends on FailureLEDEliminationEn, 0x02 when enabled and 0x00 otherwise.
            byte[][] bytesArr = new byte[][]
            {
                new byte[] { 0x80, 0x00, 0x00, 0x1B, 0xFD, (byte)(FailureLEDEliminationEn == true ? 0x02 : 0x00)}, // level1 A组

                new byte[] { 0x82, 0x00, 0x00, 0x1B, 0xFD, (byte)(FailureLEDEliminationEn == true ? 0x02 : 0x00) }, // level1 B组

                new byte[] { 0x84, 0x00, 0x00, 0x1B, 0xFD, (byte)(FailureLEDEliminationEn == true ? 0x02 : 0x00)}, // level1 C组

                new byte[] { 0x00, 0x0F, 0x20, 0x37, 0xFD, (byte)(FailureLEDEliminationEn == true ? 0x02 : 0x00)}, // level2 A组

                new byte[] { 0x02, 0x0F, 0x20, 0x37, 0xFD, (byte)(FailureLEDEliminationEn == true ? 0x02 : 0x00) }, // level2 B组

                new byte[] { 0x04, 0x0F, 0x20, 0x37, 0xFD, (byte)(FailureLEDEliminationEn == true ? 0x02 : 0x00)}, // level2 C组
            };

            // All six are sent to address 0x10000B5 in order; once they all succeed, a single
            // byte, 0x55 when enabled or 0x54 otherwise, is sent to 0x20001A9 to store the
            // setting.
            foreach (var bytes in bytesArr)
            {
                var result = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
                {
                    ScanboardAddr = 0x10000B5,
                    DataThree = bytes
                }, true, null, false, 30000, false);
                // On the first failed packet a status window is shown for about one second,
                // blocking the calling thread in Thread.Sleep, and the method returns before the
                // remaining packets and the final store write are sent.
                if (result != PackageResult.Succ)
                {
                    Splasher.Status = ModeBase.GetLangStrEx("发送失败，请检查设备连接状态！", "Device_SendFialPleaseLink");//文字状态显示
                    Splasher.Show(typeof(WaitWindow), isNoTaskBar: false);//显示窗口
                    Thread.Sleep(1000);
                    Splasher.Close();
                    return;
                }
            }
            #endregion

            //发送指令写入flash。
            ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
            {
                ScanboardAddr = 0x20001A9,
                DataThree = new[] { (byte)(FailureLEDEliminationEn == true ? 0x55 : 0x54) }
            }, true, null, false, 30000, false);
        }

        /// <summary>
        /// 恢复芯片默认值
        /// </summary>
        private void SetRegisterDefaultValue(List<Register> registers)
        {
            // Works on the caller's list in place. registers must hold at least seven entries,
            // because slots 2..6 are read below, and ModuleInfos must be non-empty, because index
            // 0 is read.
            if (registers == null || registers.Count == 0)
            {
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = "FM6565E_ND芯片RegisterList为空",
                    Content = "Function = OnRestoreDefault",
                    ErrLevel = ErrLevel.NormalErr
                });
                return;
            }
            //当前配置的扫描类型
            var DriverChipType = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
            // Defaults come from a receiver card loaded for the configured driver chip type; if
            // none is found, the list is left unchanged and only a log entry is written.
            var currentChipRecv = FourthChipLoader.GetFourthGenerationReceiverCard(ModuleChipTypeHelpher.Parse(DriverChipType));
            if (currentChipRecv == null)
            {
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = "FM6565E_ND芯片未拿到默认接收卡对象",
                    Content = "Function = SetRegisterDefaultValue",
                    ErrLevel = ErrLevel.NormalErr
                });
                return;
            }
            //当前配置的扫描类型
            var scanType = (int)(CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType);
            //保存特殊字段
            var Reg3_0 = (int)UIntOperation.GetBitsValue(registers[3].R, 4, 0);
            // These fields are captured before the defaults overwrite the list and are written
            // back afterwards, so a restore keeps them: red bits 4..0 of slots 2 and 3, red bits
            // 1..0 of slot 4, the red byte of slot 5, both VRed bytes of slot 5 and VRed bit 0 of
            // slot 6.
            var Reg2_0 = (int)UIntOperation.GetBitsValue(registers[2].R, 4, 0);
            var Reg4_1_0 = (int)UIntOperation.GetBitsValue(registers[4].R, 1, 0);
            var Reg5_7_0 = (int)UIntOperation.GetBitsValue(registers[5].R, 7, 0);
            var Reg5_Init_7_0 = (int)UIntOperation.GetBitsValue(registers[5].V, 7, 0);
            var Reg5_Init_15_8 = (int)UIntOperation.GetBitsValue(registers[5].V, 15, 8);
            var Reg6_0 = (int)UIntOperation.GetBitsValue(registers[6].V, 0, 0);
            //获取默认寄存器值
            RegValue.RegValueGroup[] fregs = currentChipRecv.ConstData.ChipRegisterGroups;
            // Copies only as many entries as both lists have; registers beyond the default table
            // keep their current values.
            var initlength = Math.Min(registers.Count, fregs.Length);
            for (int j = 0; j < initlength; j++)
            {
                registers[j].R = fregs[j].Red;
                registers[j].G = fregs[j].Green;
                registers[j].B = fregs[j].Blue;
                registers[j].V = fregs[j].VRed;
            }
            //更新特殊字段
            WriteRegisterHelper.WriteRegister(registers, RGBType.Str, 0, 5, 0, (byte)(scanType - 1));
            // The line above stores the scan type minus one in slot 0 bits 5..0 (scan type 16
            // gives 15); these lines put the saved fields back into the same bit ranges they were
            // read from.
            WriteRegisterHelper.WriteRegister(registers, RGBType.Str, 3, 4, 0, (byte)Reg3_0);
            WriteRegisterHelper.WriteRegister(registers, RGBType.Str, 2, 4, 0, (byte)Reg2_0);
            WriteRegisterHelper.WriteRegister(registers, RGBType.Str, 4, 1, 0, (byte)Reg4_1_0);
            WriteRegisterHelper.WriteRegister(registers, RGBType.Str, 5, 7, 0, (byte)Reg5_7_0);
            WriteRegisterHelper.WriteRegister(registers, RGBType.VRed, 5, 7, 0, (byte)Reg5_Init_7_0);
            WriteRegisterHelper.WriteRegister(registers, RGBType.VRed, 5, 15, 8, (byte)Reg5_Init_15_8);
            WriteRegisterHelper.WriteRegister(registers, RGBType.VRed, 6, 0, 0, (byte)Reg6_0);
            // Reloads every property from the restored list so the view shows the defaults; the
            // setters also send each changed field through UCPropertyNotify.
            foreach (var item in registers)
            {
                SetUCPropertyValue(item);
            }
            // Success is reported once the properties are refreshed; this method itself writes
            // nothing to the device.
            NovaMessageBox.Show(ModeBase.GetLangStrEx("恢复默认值成功!", "Chip_RestoreDefaultSuccess"), NovaMessageBoxImage.None);
        }

        #endregion
        #region 释放内存
        /// <summary>
        /// Breaks the links to the owner's list, callback and transfer controls and detaches from
        /// the static language event, which otherwise keeps this instance reachable and keeps
        /// UpdateLanguage running on each switch.
        /// </summary>
        public void ClearReferences()
        {
            RegisterList = null;
            UCPropertyNotify = null;
            ListTransfer = null;
            ConstValue.SwitchLanguage -= UpdateLanguage;
        }
        #endregion
    }
}
