/*
 * Backs the ICND2153S_ND extended-properties panel by turning chip register words into per-colour
 * UI values and turning UI edits back into bit-field write requests. Each property setter packs
 * its value into UCPropertyNotifyModel entries (register index, channel, bit range, value) and
 * passes the list to UCPropertyNotify, so the host decides how the bits are applied.
 * SetAllRegisterToNormalMode stores the register table and replays each register through
 * SetUCPropertyValue, which decodes fields and assigns the properties; because it goes through the
 * setters, changed values are also re-emitted as write requests. Several values span two registers
 * and are rebuilt from RegisterList, so that table must be set before single-register updates
 * arrive. The only direct device sends are in the failure-LED command.
 */
#region using

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using ChipCommonUI.Interface;
using Common.Log;
using Common.Params;
using Controls.MessageBox;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using LangStrResource;
using Newtonsoft.Json;
using Nova.Base.SplashToWPF;
using Nova.DMLayer.Common.Global;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ChipCommonData;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Object.XxController;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.PDLayer.Plugins.ChipsLoader;
using Nova.SampleFrameWork.Utilities;
using Nova.SampleFrameWork.UI.Wpf.Common;
using ProtocalLibComomon;
using ScanBoardAccessor;
using SI.ControllerMode.Equipment;
using ThirdGenProtocolLib;
using ChipConstData = Nova.PDLayer.Plugins.ChipsLoader.FourthChipLoader;
using UCPropertyNotifyModel = ChipCommon.Interfaces.UCPropertyNotifyModel;
using ChipCommon.Operation;

#endregion

namespace Chip_ICND2153S_ND_Pro.ExtendProperties
{
    /// <summary>
    /// ICND2153S_ND特有的扩展属性
    /// </summary>
    public class UC_ICND2153S_ND_ExtendViewModel : ViewModelBase, IUCPropertyNotify, IChipCurrentGain
    {
        #region 属性

        /// <summary>
        /// Register table of the chip, indexed from 0. SetAllRegisterToNormalMode sets it, and
        /// SetUCPropertyValue, MaxCoupling and the restore-default command read it to rebuild
        /// values split over registers 9/24 and 15/16 and to fetch the coupling limit from entry 5.
        /// Code that touches entries up to 24 needs at least 25 entries here.
        /// </summary>
        public List<Register> RegisterList { get; set; }

        /// <summary>
        /// UC属性变更通知
        /// </summary>
        public Action<List<UCPropertyNotifyModel>> UCPropertyNotify { get; set; }

        /// <summary>
        /// Other register panels whose DataContext is this view model type. SetUCPropertyValue
        /// copies the fault-gain sync flag, the three fault gains and the failure-LED switch to
        /// each of them, so all panels show the same chip-wide settings. When it is null, nothing
        /// is propagated.
        /// </summary>
        public List<RegisterModel> ListTransfer { get; set; }

        /// <summary>
        /// 配置界面中控制面板的当前值
        /// </summary>
        [JsonIgnore]
        private CurrentGainStepInfo _CurrentGainStepInfo2;

        /// <summary>
        /// 配置界面中控制面板的当前值
        /// </summary>
        public CurrentGainStepInfo CurrentGainStepInfo2 {
            get { return _CurrentGainStepInfo2; }
            set {
                _CurrentGainStepInfo2 = value;
                RaisePropertyChanged(nameof(CurrentGainStepInfo2));
            }
        }

        /// <summary>
        /// Last gain object passed to SetGainInfo. GetGainInfo refreshes and returns this same
        /// instance, and creates one only when none was set.
        /// </summary>
        private GainInfo _gainInfo;

        /// <summary>
        /// Shared receiver-card object, read once when the instance is created. The fault-gain
        /// setters patch bits 7..0 of its ChipRegisterGroups[2..4].VRed in place, so the stored
        /// constant data follows the UI and not only the write requests.
        /// </summary>
        private readonly ReceiverCard _reciverCard = Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance;

        /// <summary>
        /// Helper used by BtnSettingConfig to open the bad-point configuration.
        /// </summary>
        private readonly GetBadPointHelper _getBadPointHelper = new GetBadPointHelper();
        #region 消影电平
        /// <summary>
        /// 消影电平
        /// </summary>
        private byte _rShadowEliminationLevel;

        /// <summary>
        /// 消影电平
        /// </summary>
        public byte RShadowEliminationLevel
        {
            get { return _rShadowEliminationLevel; }
            set
            {
                // The equality guard stops a rebind or a reload of the same value from sending a
                // redundant register write and a redundant PropertyChanged.
                if (value == _rShadowEliminationLevel) return;
                _rShadowEliminationLevel = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                // The register field holds the complement of the UI level within the five-bit
                // range 0..31. Level 5 is written as 31 - 5 = 26, and case 19 of
                // SetUCPropertyValue turns the stored 26 back into 31 - 26 = 5.
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 19,
                    RGBType = RGBType.Red,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = (int)(31 - value)
                });
                // Null-conditional invoke: when no host has subscribed, the value is only stored
                // and shown, and no write request leaves the view model.
                UCPropertyNotify?.Invoke(modelist);

                RaisePropertyChanged(nameof(RShadowEliminationLevel));
            }
        }

        /// <summary>
        /// 消影电平
        /// </summary>
        private byte _gShadowEliminationLevel;

        /// <summary>
        /// 消影电平
        /// </summary>
        public byte GShadowEliminationLevel
        {
            get { return _gShadowEliminationLevel; }
            set
            {
                if (value == _gShadowEliminationLevel) return;
                _gShadowEliminationLevel = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                // Same complement mapping as red, but on the green word of register 19, bits 4..0.
                // Level 0 is stored as 31 and level 31 as 0.
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 19,
                    RGBType = RGBType.Green,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = (int)(31 - value)
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(GShadowEliminationLevel));
            }
        }

        /// <summary>
        /// 消影电平
        /// </summary>
        private byte _bShadowEliminationLevel;

        /// <summary>
        /// 消影电平
        /// </summary>
        public byte BShadowEliminationLevel
        {
            get { return _bShadowEliminationLevel; }
            set
            {
                if (value == _bShadowEliminationLevel) return;
                _bShadowEliminationLevel = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                // Blue uses the same complement mapping on the blue word of register 19.
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 19,
                    RGBType = RGBType.Blue,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = (int)(31 - value)
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(BShadowEliminationLevel));
            }
        }
        #endregion

        #region 消影时间
        /// <summary>
        /// 消影时间
        /// </summary>
        private byte _rShadowEliminationTime;

        /// <summary>
        /// 消影时间
        /// </summary>
        public byte RShadowEliminationTime
        {
            get { return _rShadowEliminationTime; }
            set
            {
                if (value == _rShadowEliminationTime) return;
                _rShadowEliminationTime = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                // Time is written unchanged into register 7, bits 4..0. The field is five bits
                // wide, so it covers 0..31, and case 7 reads it back from the same bits with no
                // conversion.
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 7,
                    RGBType = RGBType.Red,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(RShadowEliminationTime));
            }
        }

        /// <summary>
        /// 消影时间
        /// </summary>
        private byte _gShadowEliminationTime;

        /// <summary>
        /// 消影时间
        /// </summary>
        public byte GShadowEliminationTime
        {
            get { return _gShadowEliminationTime; }
            set
            {
                if (value == _gShadowEliminationTime) return;
                _gShadowEliminationTime = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                // Green time goes to the same bit range of register 7 as red, only on the green
                // word.
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 7,
                    RGBType = RGBType.Green,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(GShadowEliminationTime));
            }
        }

        /// <summary>
        /// 消影时间
        /// </summary>
        private byte _bShadowEliminationTime;

        /// <summary>
        /// 消影时间
        /// </summary>
        public byte BShadowEliminationTime
        {
            get { return _bShadowEliminationTime; }
            set
            {
                if (value == _bShadowEliminationTime) return;
                _bShadowEliminationTime = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                // Blue time goes to register 7, bits 4..0, on the blue word.
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 7,
                    RGBType = RGBType.Blue,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(BShadowEliminationTime));
            }
        }
        #endregion

        #region 低灰一致性
        /// <summary>
        /// 低灰一致性
        /// </summary>
        private byte _rLowAshUniformity;

        /// <summary>
        /// 低灰一致性
        /// </summary>
        public byte RLowAshUniformity
        {
            get => _rLowAshUniformity;
            set
            {
                // Unlike most setters here, this one has no equality check. Every assignment, even
                // of the current value, therefore sends a write request for register 10, bits
                // 7..6, on the Chip channel.
                _rLowAshUniformity = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                // The two-bit field takes 0..3. Case 10 of SetUCPropertyValue reads it back from
                // the red word of register 10, which also holds the band-optimisation bit 5.
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 10,
                    RGBType = RGBType.Chip,
                    StartBitIndex = 7,
                    EndBitIndex = 6,
                    Value = value
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(RLowAshUniformity));
            }
        }

        #endregion

        #region 首列插值补偿
        /// <summary>
        /// 首列插值补偿
        /// </summary>
        private byte _rTheFirstSweepDarkCompensation;
        /// <summary>
        /// 首列插值补偿
        /// </summary>
        public byte RTheFirstSweepDarkCompensation
        {
            get { return _rTheFirstSweepDarkCompensation; }
            set
            {
                // The equality guard comes first, so reloading the same combined value from either
                // half-register sends nothing.
                if (_rTheFirstSweepDarkCompensation == value) return;
                _rTheFirstSweepDarkCompensation = value;
                // The five-bit value is split across two registers. value >> 3 goes to register
                // 15, bits 5..4, and value & 0x07 goes to register 16, bits 7..5. For 18 (binary
                // 10010) both parts are 2, and reading back gives (2 << 3) + 2 = 18. Both halves
                // travel in one notification list, so they change together.
                List<UCPropertyNotifyModel> modelist = new()
            {
                new()
                {
                    Index = 15,
                    RGBType = RGBType.Red,
                    StartBitIndex = 5,
                    EndBitIndex = 4,
                    Value = value >> 3
                },
                new()
                {
                    Index = 16,
                    RGBType = RGBType.Red,
                    StartBitIndex = 7,
                    EndBitIndex = 5,
                    Value = value &0x07
                }
            };
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(RTheFirstSweepDarkCompensation));
            }

        }

        /// <summary>
        /// 首列插值补偿
        /// </summary>
        private byte _gTheFirstSweepDarkCompensation;

        /// <summary>
        /// 首列插值补偿
        /// </summary>
        public byte GTheFirstSweepDarkCompensation
        {
            get { return _gTheFirstSweepDarkCompensation; }
            set
            {
                if (_gTheFirstSweepDarkCompensation == value) return;
                _gTheFirstSweepDarkCompensation = value;
                // Green uses the same split on the green words of registers 15 and 16. For 10
                // (binary 01010) that is 1 in register 15 and 2 in register 16.
                List<UCPropertyNotifyModel> modelist = new()
            {
                new()
                {
                    Index = 15,
                    RGBType = RGBType.Green,
                    StartBitIndex = 5,
                    EndBitIndex = 4,
                    Value = value >> 3
                },
                new()
                {
                    Index = 16,
                    RGBType = RGBType.Green,
                    StartBitIndex = 7,
                    EndBitIndex = 5,
                    Value = value & 0x07
                }
            };
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(GTheFirstSweepDarkCompensation));
            }
        }

        /// <summary>
        /// 首列插值补偿
        /// </summary>
        private byte _bTheFirstSweepDarkCompensation;

        /// <summary>
        /// 首列插值补偿
        /// </summary>
        public byte BTheFirstSweepDarkCompensation
        {
            get { return _bTheFirstSweepDarkCompensation; }
            set
            {
                if (_bTheFirstSweepDarkCompensation == value) return;
                _bTheFirstSweepDarkCompensation = value;
                // Blue uses the same split. For example, 16 becomes 2 in register 15 and 0 in
                // register 16.
                List<UCPropertyNotifyModel> modelist = new()
                {
                    new()
                    {
                        Index = 15,
                        RGBType = RGBType.Blue,
                        StartBitIndex = 5,
                        EndBitIndex = 4,
                        Value = value >> 3
                    },
                    new()
                    {
                        Index = 16,
                        RGBType = RGBType.Blue,
                        StartBitIndex = 7,
                        EndBitIndex = 5,
                        Value = value & 0x07
                    }
                };
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(BTheFirstSweepDarkCompensation));
            }
        }
        #endregion

        #region 首行插值补偿时间
        /// <summary>
        /// 首行插值补偿时间
        /// </summary>
        private byte _rLowGrayFirstLineDarkCompsentionTime;

        /// <summary>
        /// 首行插值补偿时间
        /// </summary>
        public byte RLowGrayFirstLineDarkCompsentionTime
        {
            get => _rLowGrayFirstLineDarkCompsentionTime;
            set
            {
                // The guard means a reload of an unchanged register 8 value stays silent.
                if (value == _rLowGrayFirstLineDarkCompsentionTime) return;
                _rLowGrayFirstLineDarkCompsentionTime = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                // Written unchanged into register 8, bits 4..0, so the range is 0..31. Case 8
                // reads the same five bits back.
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 8,
                    RGBType = RGBType.Red,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(RLowGrayFirstLineDarkCompsentionTime));
            }
        }

        /// <summary>
        /// 首行插值补偿时间
        /// </summary>
        private byte _gLowGrayFirstLineDarkCompsentionTime;

        /// <summary>
        /// 首行插值补偿时间
        /// </summary>
        public byte GLowGrayFirstLineDarkCompsentionTime
        {
            get => _gLowGrayFirstLineDarkCompsentionTime;
            set
            {
                if (value == _gLowGrayFirstLineDarkCompsentionTime) return;
                _gLowGrayFirstLineDarkCompsentionTime = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                // Green goes to the same five-bit field of register 8 on the green word.
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 8,
                    RGBType = RGBType.Green,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(GLowGrayFirstLineDarkCompsentionTime));
            }
        }

        /// <summary>
        /// 首行插值补偿时间
        /// </summary>
        private byte _bLowGrayFirstLineDarkCompsentionTime;

        /// <summary>
        /// 首行插值补偿时间
        /// </summary>
        public byte BLowGrayFirstLineDarkCompsentionTime
        {
            get => _bLowGrayFirstLineDarkCompsentionTime;
            set
            {
                if (value == _bLowGrayFirstLineDarkCompsentionTime) return;
                _bLowGrayFirstLineDarkCompsentionTime = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                // Blue goes to register 8, bits 4..0, on the blue word.
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 8,
                    RGBType = RGBType.Blue,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(BLowGrayFirstLineDarkCompsentionTime));
            }
        }
        #endregion

        #region 低灰色坐标补偿
        /// <summary>
        /// 低灰色坐标补偿
        /// </summary>
        private byte _rLowAshColorCompensation;
        /// <summary>
        /// 低灰色坐标补偿
        /// </summary>
        public byte RLowAshColorCompensation
        {
            get => _rLowAshColorCompensation;
            set
            {
                if (_rLowAshColorCompensation == value) return;
                _rLowAshColorCompensation = value;
                // The value is split across register 9, bits 5..4 (value >> 3), and register 24,
                // bits 3..1 (value & 0x07). For 13 (binary 01101) that is 1 and 5. Cases 9 and 24
                // of SetUCPropertyValue rebuild (1 << 3) + 5 = 13, each taking the other half from
                // RegisterList.
                List<UCPropertyNotifyModel> modelist = new()
                {
                    new()
                    {
                        Index = 9,
                        RGBType = RGBType.Red,
                        StartBitIndex = 5,
                        EndBitIndex = 4,
                        Value = value>> 3
                    },
                    new()
                    {
                        Index = 24,
                        RGBType = RGBType.Red,
                        StartBitIndex = 3,
                        EndBitIndex = 1,
                        Value = value& 0x07
                    },
                };
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(RLowAshColorCompensation));
            }
        }

        /// <summary>
        /// 低灰色坐标补偿
        /// </summary>
        private byte _gLowAshColorCompensation;

        /// <summary>
        /// 低灰色坐标补偿
        /// </summary>
        public byte GLowAshColorCompensation
        {
            get => _gLowAshColorCompensation;
            set
            {
                if (_gLowAshColorCompensation == value) return;
                _gLowAshColorCompensation = value;
                // Green uses the same split between the green words of registers 9 and 24.
                List<UCPropertyNotifyModel> modelist = new()
                {
                    new()
                    {
                        Index = 9,
                        RGBType = RGBType.Green,
                        StartBitIndex = 5,
                        EndBitIndex = 4,
                        Value = value>> 3
                    },
                    new()
                    {
                        Index = 24,
                        RGBType = RGBType.Green,
                        StartBitIndex = 3,
                        EndBitIndex = 1,
                        Value = value& 0x07
                    },
                };
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(GLowAshColorCompensation));
            }
        }

        /// <summary>
        /// 低灰色坐标补偿
        /// </summary>
        private byte _bLowAshColorCompensation;

        /// <summary>
        /// 低灰色坐标补偿
        /// </summary>
        public byte BLowAshColorCompensation
        {
            get => _bLowAshColorCompensation;
            set
            {
                if (_bLowAshColorCompensation == value) return;
                _bLowAshColorCompensation = value;
                // Blue uses the same split between the blue words of registers 9 and 24. Register
                // 24 bits 4 and 7 belong to other settings and are written separately.
                List<UCPropertyNotifyModel> modelist = new()
                {
                    new()
                    {
                        Index = 9,
                        RGBType = RGBType.Blue,
                        StartBitIndex = 5,
                        EndBitIndex = 4,
                        Value = value>> 3
                    },
                    new()
                    {
                        Index = 24,
                        RGBType = RGBType.Blue,
                        StartBitIndex = 3,
                        EndBitIndex = 1,
                        Value = value& 0x07
                    },
                };
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(BLowAshColorCompensation));
            }
        }
        #endregion

        #region 耦合优化
        /// <summary>
        /// 耦合优化一
        /// </summary>
        private int _maxCoupling;
        /// <summary>
        /// 获取表格里面最大限制动态死区
        /// </summary>
        public int MaxCoupling
        {
            get
            {
                // Each read fetches bits 7..0 of the red word of RegisterList entry 5. It replaces
                // whatever the setter last stored, so it needs RegisterList to be set and to hold
                // at least six entries.
                _maxCoupling = (int)UIntOperation.GetBitsValue(RegisterList[5].R,7,0);
                return _maxCoupling;
            }
            set
            {
                // The setter only stores the value and raises PropertyChanged. The next get
                // overwrites the stored value with the register content again.
                _maxCoupling = value;
                RaisePropertyChanged(nameof(MaxCoupling));
            }
        }


        /// <summary>
        /// 耦合优化一
        /// </summary>
        private byte _rCouplingOptimizationFirst;

        /// <summary>
        /// 耦合优化一
        /// </summary>
        public byte RCouplingOptimizationFirst
        {
            get => _rCouplingOptimizationFirst;
            set
            {
                if (_rCouplingOptimizationFirst == value) return;
                _rCouplingOptimizationFirst = value;
                // Clamp step: the new value is compared with the cached _maxCoupling, then
                // MaxCoupling is read again from register 5 to get the clamped value. With a limit
                // of 20, assigning 30 stores and writes 20. The clamp runs after the equality
                // guard, so the guard compares against the unclamped input.
                if (_rCouplingOptimizationFirst > _maxCoupling)
                {
                    value = (byte)MaxCoupling;
                    _rCouplingOptimizationFirst = (byte)MaxCoupling;
                } List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                // value was reassigned to the limit above when the clamp applied, so the write
                // request to register 6, bits 7..0, carries the limited number.
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 6,
                    RGBType = RGBType.Red,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(RCouplingOptimizationFirst));
            }
        }

        /// <summary>
        /// 耦合优化一
        /// </summary>
        private byte _gCouplingOptimizationFirst;

        /// <summary>
        /// 耦合优化一
        /// </summary>
        public byte GCouplingOptimizationFirst
        {
            get => _gCouplingOptimizationFirst;
            set
            {
                if (_gCouplingOptimizationFirst == value) return;
                _gCouplingOptimizationFirst = value;
                // Green uses the same clamp against the register 5 limit before writing register 6
                // on the green word.
                if (_gCouplingOptimizationFirst > _maxCoupling)
                {
                    value = (byte)MaxCoupling;
                    _gCouplingOptimizationFirst = (byte)MaxCoupling;
                }
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 6,
                    RGBType = RGBType.Green,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(GCouplingOptimizationFirst));
            }
        }

        /// <summary>
        /// 耦合优化一
        /// </summary>
        private byte _bCouplingOptimizationFirst;

        /// <summary>
        /// 耦合优化一
        /// </summary>
        public byte BCouplingOptimizationFirst
        {
            get => _bCouplingOptimizationFirst;
            set
            {
                if (_bCouplingOptimizationFirst == value) return;
                _bCouplingOptimizationFirst = value;
                // Blue uses the same clamp and the same register 6 field on the blue word.
                if (_bCouplingOptimizationFirst > _maxCoupling)
                {
                    value = (byte)MaxCoupling;
                    _bCouplingOptimizationFirst = (byte)MaxCoupling;
                }
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 6,
                    RGBType = RGBType.Blue,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(BCouplingOptimizationFirst));
            }
        }

        /// <summary>
        /// 耦合优化二
        /// </summary>
        private byte _rCouplingOptimizationSecond;

        /// <summary>
        /// 耦合优化二
        /// </summary>
        public byte RCouplingOptimizationSecond
        {
            get => _rCouplingOptimizationSecond;
            set
            {
                if (_rCouplingOptimizationSecond == value) return;
                _rCouplingOptimizationSecond = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                // The second coupling value goes into register 21, bits 4..0, as-is, with no limit
                // check, unlike the first coupling value. Its range is therefore set only by the
                // five-bit field, 0..31.
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 21,
                    RGBType = RGBType.Red,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(RCouplingOptimizationSecond));
            }
        }

        /// <summary>
        /// 耦合优化二
        /// </summary>
        private byte _gCouplingOptimizationSecond;

        /// <summary>
        /// 耦合优化二
        /// </summary>
        public byte GCouplingOptimizationSecond
        {
            get => _gCouplingOptimizationSecond;
            set
            {
                if (_gCouplingOptimizationSecond == value) return;
                _gCouplingOptimizationSecond = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                // Green goes to register 21, bits 4..0, on the green word.
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 21,
                    RGBType = RGBType.Green,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(GCouplingOptimizationSecond));
            }
        }

        /// <summary>
        /// 耦合优化二
        /// </summary>
        private byte _bCouplingOptimizationSecond;

        /// <summary>
        /// 耦合优化二
        /// </summary>
        public byte BCouplingOptimizationSecond
        {
            get => _bCouplingOptimizationSecond;
            set
            {
                if (_bCouplingOptimizationSecond == value) return;
                _bCouplingOptimizationSecond = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                // Blue goes to register 21, bits 4..0, on the blue word.
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 21,
                    RGBType = RGBType.Blue,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(BCouplingOptimizationSecond));
            }
        }

        /// <summary>
        /// 耦合优化二
        /// </summary>
        private bool _rCouplingOptimizationSecondEnable;

        /// <summary>
        /// 耦合优化二
        /// </summary>
        public bool RCouplingOptimizationSecondEnable
        {
            get => _rCouplingOptimizationSecondEnable;
            set
            {
                if (_rCouplingOptimizationSecondEnable == value) return;
                _rCouplingOptimizationSecondEnable = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                // The enable flag is a single bit, register 20 bit 5: true writes 1 and false
                // writes 0. Case 20 decodes it with == 1, so any set bit shows as enabled.
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 20,
                    RGBType = RGBType.Red,
                    StartBitIndex = 5,
                    EndBitIndex = 5,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(RCouplingOptimizationSecondEnable));
            }
        }

        /// <summary>
        /// 耦合优化二
        /// </summary>
        private bool _gCouplingOptimizationSecondEnable;

        /// <summary>
        /// 耦合优化二
        /// </summary>
        public bool GCouplingOptimizationSecondEnable
        {
            get => _gCouplingOptimizationSecondEnable;
            set
            {
                if (_gCouplingOptimizationSecondEnable == value) return;
                _gCouplingOptimizationSecondEnable = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                // Green enable uses bit 5 of the green word of register 20.
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 20,
                    RGBType = RGBType.Green,
                    StartBitIndex = 5,
                    EndBitIndex = 5,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(GCouplingOptimizationSecondEnable));
            }
        }

        /// <summary>
        /// 耦合优化二
        /// </summary>
        private bool _bCouplingOptimizationSecondEnable;

        /// <summary>
        /// 耦合优化二
        /// </summary>
        public bool BCouplingOptimizationSecondEnable
        {
            get => _bCouplingOptimizationSecondEnable;
            set
            {
                if (_bCouplingOptimizationSecondEnable == value) return;
                _bCouplingOptimizationSecondEnable = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                // Blue enable uses bit 5 of the blue word of register 20.
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 20,
                    RGBType = RGBType.Blue,
                    StartBitIndex = 5,
                    EndBitIndex = 5,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(BCouplingOptimizationSecondEnable));
            }
        }

        /// <summary>
        /// 芯片耦合优化二增强
        /// </summary>
        private bool _CouplingOptimizationSecondEnhace;

        /// <summary>
        /// 芯片耦合优化二增强
        /// </summary>
        public bool CouplingOptimizationSecondEnhace
        {
            get => _CouplingOptimizationSecondEnhace;
            set
            {
                if (_CouplingOptimizationSecondEnhace == value) return;
                _CouplingOptimizationSecondEnhace = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                // Chip-wide switch in register 23, bit 1. Case 23 decodes only the red word, so
                // one value stands for all colours.
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 23,
                    RGBType = RGBType.Chip,
                    StartBitIndex = 1,
                    EndBitIndex = 1,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(CouplingOptimizationSecondEnhace));
            }
        }
        #endregion

        #region 渐亮，非渐亮模式
        /// <summary>
        /// 渐亮模式
        /// </summary>
        private byte _rSlowlyOpen = 1;

        /// <summary>
        /// 渐亮模式
        /// </summary>
        public byte RSlowlyOpen
        {
            get => _rSlowlyOpen;
            set
            {
                if (value == _rSlowlyOpen) return;
                _rSlowlyOpen = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                // The UI step 1..8 is translated by SlowlyOpeningToRegValue into the three-bit
                // field 7..5 of register 18. For example, step 6 is stored as code 3, and case 18
                // turns 3 back into 6.
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 18,
                    RGBType = RGBType.Red,
                    StartBitIndex = 7,
                    EndBitIndex = 5,
                    Value = SlowlyOpeningToRegValue(value)
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(RSlowlyOpen));
            }
        }

        /// <summary>
        /// 渐亮模式
        /// </summary>
        private byte _gSlowlyOpen = 1;

        /// <summary>
        /// 渐亮模式
        /// </summary>
        public byte GSlowlyOpen
        {
            get => _gSlowlyOpen;
            set
            {
                if (value == _gSlowlyOpen) return;
                _gSlowlyOpen = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                // Green uses the same step-to-code table on the green word of register 18.
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 18,
                    RGBType = RGBType.Green,
                    StartBitIndex = 7,
                    EndBitIndex = 5,
                    Value = SlowlyOpeningToRegValue(value)
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(GSlowlyOpen));
            }
        }

        /// <summary>
        /// 渐亮模式
        /// </summary>
        private byte _bSlowlyOpen = 1;

        /// <summary>
        /// 渐亮模式
        /// </summary>
        public byte BSlowlyOpen
        {
            get => _bSlowlyOpen;
            set
            {
                if (value == _bSlowlyOpen) return;
                _bSlowlyOpen = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                // Blue uses the same step-to-code table on the blue word of register 18.
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 18,
                    RGBType = RGBType.Blue,
                    StartBitIndex = 7,
                    EndBitIndex = 5,
                    Value = SlowlyOpeningToRegValue(value)
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(BSlowlyOpen));
            }
        }



        /// <summary>
        /// 渐亮开关
        /// </summary>
        private bool _rSlowlyOpenEnable;

        /// <summary>
        /// 渐亮开关
        /// </summary>
        public bool RSlowlyOpenEnable
        {
            get => _rSlowlyOpenEnable;
            set
            {
                if (_rSlowlyOpenEnable == value) return;
                _rSlowlyOpenEnable = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                // The gradual-brightening switch is register 24, bit 4. Register 24 also holds the
                // low bits of the colour compensation (3..1) and the energy-saving bit (7), so
                // each setting writes only its own bit range.
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 24,
                    RGBType = RGBType.Red,
                    StartBitIndex = 4,
                    EndBitIndex = 4,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(RSlowlyOpenEnable));
            }
        }

        /// <summary>
        /// 渐亮开关
        /// </summary>
        private bool _gSlowlyOpenEnable;

        /// <summary>
        /// 渐亮开关
        /// </summary>
        public bool GSlowlyOpenEnable
        {
            get => _gSlowlyOpenEnable;
            set
            {
                if (_gSlowlyOpenEnable == value) return;
                _gSlowlyOpenEnable = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                // Green switch is bit 4 of the green word of register 24.
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 24,
                    RGBType = RGBType.Green,
                    StartBitIndex = 4,
                    EndBitIndex = 4,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(GSlowlyOpenEnable));
            }
        }

        /// <summary>
        /// 渐亮开关
        /// </summary>
        private bool _bSlowlyOpenEnable;

        /// <summary>
        /// 渐亮开关
        /// </summary>
        public bool BSlowlyOpenEnable
        {
            get => _bSlowlyOpenEnable;
            set
            {
                if (_bSlowlyOpenEnable == value) return;
                _bSlowlyOpenEnable = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                // Blue switch is bit 4 of the blue word of register 24.
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 24,
                    RGBType = RGBType.Blue,
                    StartBitIndex = 4,
                    EndBitIndex = 4,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(BSlowlyOpenEnable));
            }
        }
        #endregion

        #region 拐点电压

        /// <summary>
        /// Choices offered for the red knee voltage. InitKneeVoltageItemList fills it once when the
        /// instance is created.
        /// </summary>
        private ObservableCollection<int> _rKneeVoltageItemList;
        /// <summary>
        /// 红色拐点电压列表
        /// </summary>
        public ObservableCollection<int> RKneeVoltageItemList
        {
            // Replacing the collection raises PropertyChanged, so bound controls pick up the new
            // instance.
            get { return _rKneeVoltageItemList; }
            set
            {
                _rKneeVoltageItemList = value;
                RaisePropertyChanged(nameof(RKneeVoltageItemList));
            }
        }

        /// <summary>
        /// 拐点电压
        /// </summary>
        private int _selectedRKneeVoltage;

        /// <summary>
        /// 拐点电压
        /// </summary>
        public int SelectedRKneeVoltage
        {
            get => _selectedRKneeVoltage;
            set
            {
                if (value == _selectedRKneeVoltage) return;
                _selectedRKneeVoltage = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                // Stored directly in the two-bit field, register 18 bits 3..2. It shares register
                // 18 with the gradual-brightening code in bits 7..5, and case 18 decodes both from
                // the same word.
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 18,
                    RGBType = RGBType.Red,
                    StartBitIndex = 3,
                    EndBitIndex = 2,
                    Value = value
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(SelectedRKneeVoltage));
            }
        }

        private ObservableCollection<int> _gKneeVoltageItemList;

        /// <summary>
        /// Choices for the green knee voltage, holding the same four entries as red.
        /// </summary>
        public ObservableCollection<int> GKneeVoltageItemList
        {
            get { return _gKneeVoltageItemList; }
            set
            {
                _gKneeVoltageItemList = value;
                RaisePropertyChanged(nameof(GKneeVoltageItemList));
            }
        }

        /// <summary>
        /// 拐点电压
        /// </summary>
        private int _selectedGKneeVoltage;

        /// <summary>
        /// 拐点电压
        /// </summary>
        public int SelectedGKneeVoltage
        {
            get => _selectedGKneeVoltage;
            set
            {
                if (value == _selectedGKneeVoltage) return;
                _selectedGKneeVoltage = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                // Green knee voltage goes to bits 3..2 of the green word of register 18.
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 18,
                    RGBType = RGBType.Green,
                    StartBitIndex = 3,
                    EndBitIndex = 2,
                    Value = value
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(SelectedGKneeVoltage));
            }
        }

        private ObservableCollection<int> _bKneeVoltageItemList;

        /// <summary>
        /// Choices for the blue knee voltage, holding the same four entries as red.
        /// </summary>
        public ObservableCollection<int> BKneeVoltageItemList
        {
            get { return _bKneeVoltageItemList; }
            set
            {
                _bKneeVoltageItemList = value;
                RaisePropertyChanged(nameof(BKneeVoltageItemList));
            }
        }

        /// <summary>
        /// 拐点电压
        /// </summary>
        private int _selectedBKneeVoltage;

        /// <summary>
        /// 拐点电压
        /// </summary>
        public int SelectedBKneeVoltage
        {
            get => _selectedBKneeVoltage;
            set
            {
                if (value == _selectedBKneeVoltage) return;
                _selectedBKneeVoltage = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                // Blue knee voltage goes to bits 3..2 of the blue word of register 18.
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 18,
                    RGBType = RGBType.Blue,
                    StartBitIndex = 3,
                    EndBitIndex = 2,
                    Value = value
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(SelectedBKneeVoltage));
            }
        }
        #endregion

        #region 黑屏省电模式选择

        /// <summary>
        /// 红色黑屏下省电模式选择
        /// </summary>
        private ObservableCollection<string> _rBlackScreenEnergyList;
        /// <summary>
        /// 红色黑屏下省电模式选择
        /// </summary>
        public ObservableCollection<string> RBlackScreenEnergyList
        {
            // The list instance is replaced on every language switch, and the setter announces the
            // replacement.
            get { return _rBlackScreenEnergyList; }
            set
            {
                _rBlackScreenEnergyList = value;
                RaisePropertyChanged(nameof(RBlackScreenEnergyList));
            }
        }
        /// <summary>
        /// Defaults to mode 1. The number is also the position in RBlackScreenEnergyList, range
        /// 0..2, matching what GetSelectedEnergyMode returns.
        /// </summary>
        private int _rSelectedEnergyMode = 1;
        /// <summary>
        /// 红色黑屏下省电模式选择
        /// </summary>
        public int RSelectedEnergyMode
        {
            get => _rSelectedEnergyMode;
            set
            {
                if (_rSelectedEnergyMode == value) return;
                _rSelectedEnergyMode = value;
                // A mode sets three bits at once through EnergySavingModeToRegValue. During a
                // language switch that helper sends nothing, so only PropertyChanged is raised.
                EnergySavingModeToRegValue(RGBType.Red, value);
                RaisePropertyChanged(nameof(RSelectedEnergyMode));
            }
        }

        /// <summary>
        /// 绿色黑屏下省电模式选择
        /// </summary>
        private ObservableCollection<string> _gBlackScreenEnergyList;
        /// <summary>
        /// 绿色黑屏下省电模式选择
        /// </summary>
        public ObservableCollection<string> GBlackScreenEnergyList
        {
            get { return _gBlackScreenEnergyList; }
            set
            {
                _gBlackScreenEnergyList = value;
                RaisePropertyChanged(nameof(GBlackScreenEnergyList));
            }
        }


        /// <summary>
        /// Green mode, with the same 0..2 meaning and default 1 as red.
        /// </summary>
        private int _gSelectedEnergyMode = 1;
        /// <summary>
        /// 绿色黑屏下省电模式选择
        /// </summary>
        public int GSelectedEnergyMode
        {
            get => _gSelectedEnergyMode;
            set
            {
                if (_gSelectedEnergyMode == value) return;
                _gSelectedEnergyMode = value;
                // Green bits of registers 13 and 24 are written through the same helper.
                EnergySavingModeToRegValue(RGBType.Green, value);
                RaisePropertyChanged(nameof(GSelectedEnergyMode));
            }
        }


        /// <summary>
        /// 蓝色黑屏下省电模式选择
        /// </summary>
        private ObservableCollection<string> _bBlackScreenEnergyList;
        /// <summary>
        /// 蓝色黑屏下省电模式选择
        /// </summary>
        public ObservableCollection<string> BBlackScreenEnergyList
        {
            get { return _bBlackScreenEnergyList; }
            set
            {
                _bBlackScreenEnergyList = value;
                RaisePropertyChanged(nameof(BBlackScreenEnergyList));
            }
        }


        /// <summary>
        /// Blue mode, with the same 0..2 meaning and default 1 as red.
        /// </summary>
        private int _bSelectedEnergyMode = 1;
        /// <summary>
        /// 蓝色黑屏下省电模式选择
        /// </summary>
        public int BSelectedEnergyMode
        {
            get => _bSelectedEnergyMode;
            set
            {
                if (_bSelectedEnergyMode == value) return;
                _bSelectedEnergyMode = value;
                // Blue bits of registers 13 and 24 are written through the same helper.
                EnergySavingModeToRegValue(RGBType.Blue, value);
                RaisePropertyChanged(nameof(BSelectedEnergyMode));
            }
        }
        #endregion

        #region 测试增益调节
        /// <summary>
        /// 测试增益调节
        /// </summary>
        private bool _testGainEnable;

        /// <summary>
        /// 测试增益调节
        /// </summary>
        public bool TestGainEnable
        {
            get => _testGainEnable;
            set
            {
                if (_testGainEnable == value) return;
                _testGainEnable = value;
                // Writes bit 7 of registers 2, 3, 11 and 12 together. SetAllRegisterToNormalMode
                // sets this flag true only when all four red words have bit 7 set.
                TestGainEnableToRegValue(TestGainEnable ? 1 : 0);
                RaisePropertyChanged(nameof(TestGainEnable));
            }
        }

        /// <summary>
        /// 亮带优化开关
        /// </summary>
        private bool _photoBandOptimizationEnable;

        /// <summary>
        /// 亮带优化开关
        /// </summary>
        public bool PhotoBandOptimizationEnable
        {
            get => _photoBandOptimizationEnable;
            set
            {
                if (_photoBandOptimizationEnable == value) return;
                _photoBandOptimizationEnable = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                // Inverted bit: enabling writes 0 to register 10, bit 5, and disabling writes 1.
                // Case 10 decodes it with == 0 to match, so the UI and the register stay
                // consistent.
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 10,
                    RGBType = RGBType.Chip,
                    StartBitIndex = 5,
                    EndBitIndex = 5,
                    Value = value ? 0 : 1
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(PhotoBandOptimizationEnable));
            }
        }

        #region 死灯消除
        /// <summary>
        /// 失效灯点消除
        /// </summary>
        private bool _failureLEDEliminationEn;

        /// <summary>
        /// 失效灯点消除
        /// </summary>
        public bool FailureLEDEliminationEn
        {
            get => _failureLEDEliminationEn;
            set
            {
                if (_failureLEDEliminationEn == value) return;
                _failureLEDEliminationEn = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                // Register 14, bit 1, on the Chip channel. Changing the checkbox only queues the
                // bit. The device sequence that applies it is sent by the
                // ClickFailureLEDEliminationEn command, which reads this flag.
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 14,
                    RGBType = RGBType.Chip,
                    StartBitIndex = 1,
                    EndBitIndex = 1,
                    Value = value ? (byte)1 : 0
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(FailureLEDEliminationEn));
            }
        }
        #endregion

        #region 电流增益
        /// <summary>
        /// 电流增益
        /// </summary>
        private ushort _rCurrentGain;

        /// <summary>
        /// 电流增益
        /// </summary>
        public ushort RCurrentGain
        {
            get { return _rCurrentGain; }
            set
            {
                if (value == _rCurrentGain) return;
                _rCurrentGain = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                // The gain is converted by CurrentGainToRegValue before it is written to register
                // 17, bits 7..0. For example, gain 10 becomes code 74 and gain 64 becomes 192.
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 17,
                    RGBType = RGBType.Red,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = CurrentGainToRegValue(value)
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(RCurrentGain));
                // With sync on, the other two channels follow. Their setters call back into this
                // one, but the equality guard stops the chain once all three hold the same value.
                if (SynAdjustEnable)
                {
                    GCurrentGain = value;
                    BCurrentGain = value;
                }
            }
        }

        /// <summary>
        /// 电流增益
        /// </summary>
        private ushort _gCurrentGain;

        /// <summary>
        /// 电流增益
        /// </summary>
        public ushort GCurrentGain
        {
            get { return _gCurrentGain; }
            set
            {
                if (value == _gCurrentGain) return;
                _gCurrentGain = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 17,
                    RGBType = RGBType.Green,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = CurrentGainToRegValue(value)
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(GCurrentGain));
                // Green is the sync source here: it pushes its value to red and blue, and the
                // guards end the mutual calls.
                if (SynAdjustEnable)
                {
                    RCurrentGain = value;
                    BCurrentGain = value;
                }
            }
        }

        /// <summary>
        /// 电流增益
        /// </summary>
        private ushort _bCurrentGain;

        /// <summary>
        /// 电流增益
        /// </summary>
        public ushort BCurrentGain
        {
            get { return _bCurrentGain; }
            set
            {
                if (value == _bCurrentGain) return;
                _bCurrentGain = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 17,
                    RGBType = RGBType.Blue,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = CurrentGainToRegValue(value)
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(BCurrentGain));
                // Blue is the sync source here, with the same guard-limited back-and-forth.
                if (SynAdjustEnable)
                {
                    RCurrentGain = value;
                    GCurrentGain = value;
                }
            }
        }

        /// <summary>
        /// 同步调节开关
        /// </summary>
        private bool synAdjustEnable = false;

        /// <summary>
        /// 同步调节开关
        /// </summary>
        public bool SynAdjustEnable
        {
            get { return synAdjustEnable; }
            set
            {
                if (value == synAdjustEnable) return;
                synAdjustEnable = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                // The sync flag is stored in bit 0 of the VRed word of register 0. The fault-gain
                // sync flag shares that word in bit 1, and case 0 decodes both.
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 0,
                    RGBType = RGBType.VRed,
                    StartBitIndex = 0,
                    EndBitIndex = 0,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(SynAdjustEnable));
            }
        }
        #endregion

        #region 坏点增益
        /// <summary>
        /// 坏点增益
        /// </summary>
        private byte _rCurrentGainErr;
        /// <summary>
        /// 坏点增益
        /// </summary>
        public byte RCurrentGainErr
        {
            get { return _rCurrentGainErr; }
            set
            {
                if (value == _rCurrentGainErr) return;
                _rCurrentGainErr = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                // The red fault gain goes to the VRed word, bits 7..0, of register 2. Green and
                // blue use registers 3 and 4.
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 2,
                    RGBType = RGBType.VRed,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(RCurrentGainErr));
                //修改故障电流的值
                _reciverCard.ConstData.ChipRegisterGroups[2].VRed = UIntOperation.SetBitsValue(_reciverCard.ConstData.ChipRegisterGroups[2].VRed, 7, 0, value);

                // After the write request and the in-memory patch of ChipRegisterGroups[2], sync
                // copies the value to the other colours. The equality guard in each setter ends
                // the mutual calls.
                if (SynAdjustEnableErr)
                {
                    GCurrentGainErr = value;
                    BCurrentGainErr = value;
                }
            }
        }

        /// <summary>
        /// 坏点增益
        /// </summary>
        private byte _gCurrentGainErr;

        /// <summary>
        /// 坏点增益
        /// </summary>
        public byte GCurrentGainErr
        {
            get { return _gCurrentGainErr; }
            set
            {
                if (value == _gCurrentGainErr) return;
                _gCurrentGainErr = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                // The green fault gain goes to the VRed word of register 3, bits 7..0.
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 3,
                    RGBType = RGBType.VRed,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(GCurrentGainErr));
                //修改故障电流的值

                _reciverCard.ConstData.ChipRegisterGroups[3].VRed = UIntOperation.SetBitsValue(_reciverCard.ConstData.ChipRegisterGroups[3].VRed, 7, 0, value);

                if (SynAdjustEnableErr)
                {
                    RCurrentGainErr = value;
                    BCurrentGainErr = value;
                }
            }
        }

        /// <summary>
        /// 坏点增益
        /// </summary>
        private byte _bCurrentGainErr;

        /// <summary>
        /// 坏点增益
        /// </summary>
        public byte BCurrentGainErr
        {
            get { return _bCurrentGainErr; }
            set
            {
                if (value == _bCurrentGainErr) return;
                _bCurrentGainErr = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                // The blue fault gain goes to the VRed word of register 4, bits 7..0.
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 4,
                    RGBType = RGBType.VRed,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = value
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(BCurrentGainErr));
                //修改故障电流的值
                _reciverCard.ConstData.ChipRegisterGroups[4].VRed = UIntOperation.SetBitsValue(_reciverCard.ConstData.ChipRegisterGroups[4].VRed, 7, 0, value);
                if (SynAdjustEnableErr)
                {
                    RCurrentGainErr = value;
                    GCurrentGainErr = value;
                }
            }
        }

        /// <summary>
        /// 坏点增益
        /// </summary>
        private bool _synAdjustEnableErr = false;

        /// <summary>
        /// 坏点增益
        /// </summary>
        public bool SynAdjustEnableErr
        {
            get { return _synAdjustEnableErr; }
            set
            {
                // There is no equality check here. Each assignment, including the copies
                // SetUCPropertyValue pushes to every panel in ListTransfer, emits a write for
                // register 0, VRed bit 1.
                _synAdjustEnableErr = value;
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 0,
                    RGBType = RGBType.VRed,
                    StartBitIndex = 1,
                    EndBitIndex = 1,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(modelist);
                RaisePropertyChanged(nameof(SynAdjustEnableErr));
            }
        }
        #endregion

        #endregion

        #endregion

        #region 构造函数
        /// <summary>
        /// Builds the gain-step table and the knee-voltage and energy-mode choice lists, then
        /// subscribes to language switches. RegisterList and UCPropertyNotify stay null until the
        /// host sets them, so any setter run before then only updates the UI.
        /// </summary>
        public UC_ICND2153S_ND_ExtendViewModel()
        {
            // On a new instance the step info is still null, so the 128-step table from
            // CreateDefineCurrentGainStepInfo is installed.
            if (null == CurrentGainStepInfo2)
            {
                CurrentGainStepInfo2 = CreateDefineCurrentGainStepInfo();
            }
            InitKneeVoltageItemList();
            InitBlackScreenModeList();
            // Removing the handler before adding it keeps it attached exactly once for this
            // instance.
            ConstValue.SwitchLanguage -= UpdateLanguage;
            ConstValue.SwitchLanguage += UpdateLanguage;
        }
        #endregion
        #region 析构函数
        /// <summary>
        /// 析构方法
        /// </summary>
        ~UC_ICND2153S_ND_ExtendViewModel()
        {
            // The finalizer drops references and detaches from the static SwitchLanguage event. As
            // long as that static event still holds the handler, the instance stays reachable, so
            // ClearReferences is the call that releases it.
            RegisterList = null;
            UCPropertyNotify = null;
            ListTransfer = null;
            ConstValue.SwitchLanguage -= UpdateLanguage;
        }
        #endregion

        #region 切换语言事件
        /// <summary>
        /// Set while UpdateLanguage rebuilds the mode lists, so EnergySavingModeToRegValue sends no
        /// register writes for the temporary mode changes.
        /// </summary>
        private bool isEnableLanguage;
        /// <summary>
        /// Rebuilds the localized energy-mode lists without changing the chip. Each mode is moved
        /// off its value and back, so the setters pass their equality guards and raise
        /// PropertyChanged after the new lists are bound. For example, mode 2 goes to 3, the lists
        /// are replaced, then it returns to 2. isEnableLanguage suppresses the register writes
        /// during both steps.
        /// </summary>
        private void UpdateLanguage()
        {
            isEnableLanguage = true;
            // The current selections are saved first so the same modes can be restored once the
            // lists are replaced.
            int temp_r = RSelectedEnergyMode;
            int temp_g = GSelectedEnergyMode;
            int temp_b = BSelectedEnergyMode;
            RSelectedEnergyMode++;
            GSelectedEnergyMode++;
            BSelectedEnergyMode++;
            InitBlackScreenModeList();
            RSelectedEnergyMode = temp_r;
            GSelectedEnergyMode = temp_g;
            BSelectedEnergyMode = temp_b;
            isEnableLanguage = false;

        }
        #endregion

        #region 按钮点击事件
        private RelayCommand _btnCouplingPresetParameterOne;

        /// <summary>
        /// Preset one sets first-column compensation to 10/10/16 and coupling two to 2/2/9. Each
        /// assignment goes through its setter, so only values that differ from the current ones
        /// produce writes.
        /// </summary>
        public RelayCommand BtnCouplingPresetParameterOne
        {
            get
            {
                return _btnCouplingPresetParameterOne ?? (_btnCouplingPresetParameterOne = new RelayCommand(()=>
                {
                    RTheFirstSweepDarkCompensation = 10;
                    GTheFirstSweepDarkCompensation = 10;
                    BTheFirstSweepDarkCompensation = 16;

                    RCouplingOptimizationSecond = 2;
                    GCouplingOptimizationSecond = 2;
                    BCouplingOptimizationSecond = 9;
                }, false));
            }
        }

        private RelayCommand _btnCouplingPresetParameterTwo;

        /// <summary>
        /// Preset two also sets coupling one to 16/8/30. These values are clamped by the limit read
        /// from register 5, so the stored value can be lower than the preset.
        /// </summary>
        public RelayCommand BtnCouplingPresetParameterTwo
        {
            get
            {
                return _btnCouplingPresetParameterTwo ?? (_btnCouplingPresetParameterTwo = new RelayCommand(()=>
                {
                    RTheFirstSweepDarkCompensation = 10;
                    GTheFirstSweepDarkCompensation = 16;
                    BTheFirstSweepDarkCompensation = 18;

                    RCouplingOptimizationFirst = 16;
                    GCouplingOptimizationFirst = 8;
                    BCouplingOptimizationFirst = 30;

                    RCouplingOptimizationSecond = 8;
                    GCouplingOptimizationSecond = 12;
                    BCouplingOptimizationSecond = 12;
                }, false));
            }
        }
        #region 点击坏点前的配置
        private RelayCommand _btnSettingConfig;

        /// <summary>
        /// Opens the bad-point configuration through the helper, passing the result of
        /// ChipHelper.GetBadPoint() and null.
        /// </summary>
        public RelayCommand BtnSettingConfig
        {
            get
            {
                return _btnSettingConfig ?? (_btnSettingConfig = new RelayCommand(()=>
                {
                    _getBadPointHelper.OnButtonSetConfig(ChipHelper.GetBadPoint(),null);
                }, false));
            }
        }
        #endregion
        #region 点击失效灯点消除，发送一行指令
        private RelayCommand _clickFailureLEDEliminationEn;

        /// <summary>
        /// Sends the register groups and the failure-LED command rows to the device through
        /// OnUnSetConfig, using the current FailureLEDEliminationEn value.
        /// </summary>
        public RelayCommand ClickFailureLEDEliminationEn
        {
            get
            {
                return _clickFailureLEDEliminationEn ?? (_clickFailureLEDEliminationEn = new RelayCommand(()=>
                {
                    OnUnSetConfig();
                }, false));
            }
        }
        #endregion
        #region 恢复默认值
        private RelayCommand _btnSettingDefault;

        /// <summary>
        /// 恢复默认值
        /// </summary>
        public RelayCommand BtnSettingDefault
        {
            // Restores default values into the current RegisterList. A null or empty list is only
            // logged.
            get
            {
                return _btnSettingDefault ?? (_btnSettingDefault = new RelayCommand(()=>
                {
                    SetRegisterDefaultValue(RegisterList);
                }, false));
            }
        }
        #endregion
        #endregion
        #region 设置UI

        /// <summary>
        /// Decodes one register into the UI properties. It returns without effect for a null
        /// register, an Index below 1, or a missing or empty RegisterList. Index is 1-based while
        /// the switch uses 0-based numbers, so Index 20 is handled by case 19. Every assignment
        /// goes through a setter, so changed values are also sent back out through
        /// UCPropertyNotify. Cases 9 and 16 read RegisterList[24] and [16], so they need at least
        /// 25 entries.
        /// </summary>
        public void SetUCPropertyValue(Register register)
        {
            if (null == register || register.Index < 1 || null == RegisterList || RegisterList.Count == 0)
            {
                return;
            }
            //获取表格里面的值
            MaxCoupling = (int)UIntOperation.GetBitsValue(RegisterList[5].R, 7, 0);
            // 芯片寄存器序号从0开始
            int regIndex = register.Index - 1;
            // Scratch values for the split fields handled in cases 9, 15, 16 and 24.
            byte tempValue;
            byte tempValueLowByte;
            byte tempValueHighByte;
            byte tempValue1;
            byte tempValue2;
            byte tempValue3;
            switch (regIndex)
            {
                // Register 0 holds both sync flags in its VRed word. Only the fault-gain sync flag
                // is copied to the other panels.
                case 0: //设置芯片模块中的调节使能开关等
                    SynAdjustEnable = UIntOperation.GetBitsValue(register.V, 0, 0) != 0;
                    SynAdjustEnableErr = UIntOperation.GetBitsValue(register.V, 1, 1) != 0;
                    // Each panel's DataContext is cast to this type, so a panel bound to another
                    // type makes the cast throw.
                    if (null != ListTransfer)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            UserControl uc = ListTransfer[i].UC_Resister;
                            UC_ICND2153S_ND_ExtendViewModel ucvm = (UC_ICND2153S_ND_ExtendViewModel)uc.DataContext;
                            ucvm.SynAdjustEnableErr = SynAdjustEnableErr;
                        }
                    }
                    break;
                //电流增益坏点设置
                case 2:
                    // Fault gains are read from the VRed word, bits 7..0, and pushed to every
                    // panel in ListTransfer.
                    RCurrentGainErr = (byte)(UIntOperation.GetBitsValue(register.V, 7, 0));
                    if (null != ListTransfer)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            UserControl uc = ListTransfer[i].UC_Resister;
                            UC_ICND2153S_ND_ExtendViewModel ucvm = (UC_ICND2153S_ND_ExtendViewModel)uc.DataContext;
                            ucvm.RCurrentGainErr = RCurrentGainErr;
                        }
                    }
                    break;
                case 3:
                    GCurrentGainErr = (byte)(UIntOperation.GetBitsValue(register.V, 7, 0));
                    if (null != ListTransfer)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            UserControl uc = ListTransfer[i].UC_Resister;
                            UC_ICND2153S_ND_ExtendViewModel ucvm = (UC_ICND2153S_ND_ExtendViewModel)uc.DataContext;
                            ucvm.GCurrentGainErr = GCurrentGainErr;
                        }
                    }
                    break;
                case 4:
                    BCurrentGainErr = (byte)(UIntOperation.GetBitsValue(register.V, 7, 0));
                    if (null != ListTransfer)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            UserControl uc = ListTransfer[i].UC_Resister;
                            UC_ICND2153S_ND_ExtendViewModel ucvm = (UC_ICND2153S_ND_ExtendViewModel)uc.DataContext;
                            ucvm.BCurrentGainErr = BCurrentGainErr;
                        }
                    }
                    break;
                case 6:
                    // Assigning these runs the clamp against the MaxCoupling value refreshed at
                    // the start of the method.
                    RCouplingOptimizationFirst = (byte)(UIntOperation.GetBitsValue(register.R, 7, 0));
                    GCouplingOptimizationFirst = (byte)(UIntOperation.GetBitsValue(register.G, 7, 0));
                    BCouplingOptimizationFirst = (byte)(UIntOperation.GetBitsValue(register.B, 7, 0));
                    break;
                case 7:
                    RShadowEliminationTime = (byte)(UIntOperation.GetBitsValue(register.R, 4, 0));
                    GShadowEliminationTime = (byte)(UIntOperation.GetBitsValue(register.G, 4, 0));
                    BShadowEliminationTime = (byte)(UIntOperation.GetBitsValue(register.B, 4, 0));
                    break;
                case 8:
                    RLowGrayFirstLineDarkCompsentionTime = (byte)(UIntOperation.GetBitsValue(register.R, 4, 0));
                    GLowGrayFirstLineDarkCompsentionTime = (byte)(UIntOperation.GetBitsValue(register.G, 4, 0));
                    BLowGrayFirstLineDarkCompsentionTime = (byte)(UIntOperation.GetBitsValue(register.B, 4, 0));
                    break;
                case 9:
                    // Register 9 supplies the upper two bits, shifted left by 3, and
                    // RegisterList[24] bits 3..1 supply the lower three. For example, field 1 with
                    // partner 5 gives 8 + 5 = 13.
                    tempValue = (byte)(UIntOperation.GetBitsValue(register.R, 5, 4) << 3);
                    tempValueLowByte = (byte)(UIntOperation.GetBitsValue(register.G, 5, 4) << 3);
                    tempValueHighByte = (byte)(UIntOperation.GetBitsValue(register.B, 5, 4) << 3);
                    RLowAshColorCompensation = (byte)(tempValue + UIntOperation.GetBitsValue(RegisterList[24].R, 3, 1));
                    GLowAshColorCompensation = (byte)(tempValueLowByte + UIntOperation.GetBitsValue(RegisterList[24].G, 3, 1));
                    BLowAshColorCompensation = (byte)(tempValueHighByte + UIntOperation.GetBitsValue(RegisterList[24].B, 3, 1));
                    break;
                case 10:
                    // Low-gray uniformity and band optimisation share register 10, and only the
                    // red word is read.
                    RLowAshUniformity = (byte)(UIntOperation.GetBitsValue(register.R, 7, 6));
                    PhotoBandOptimizationEnable = UIntOperation.GetBitsValue(register.R, 5, 5) == 0;
                    break;
                case 14:
                    // The failure-LED flag comes from register 14, bit 1, and is copied to all
                    // panels.
                    FailureLEDEliminationEn = (UIntOperation.GetBitsValue(register.R, 1, 1) == 1);
                    if (null != ListTransfer)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            UserControl uc = ListTransfer[i].UC_Resister;
                            UC_ICND2153S_ND_ExtendViewModel ucvm = (UC_ICND2153S_ND_ExtendViewModel)uc.DataContext;
                            ucvm.FailureLEDEliminationEn = FailureLEDEliminationEn;
                        }
                    }
                    break;
                case 15:
                    // The upper bits from register 15 are combined with bits 7..5 of
                    // RegisterList[16].
                    tempValue1 = (byte)(UIntOperation.GetBitsValue(register.R, 5, 4) << 3);
                    tempValue2 = (byte)(UIntOperation.GetBitsValue(register.G, 5, 4) << 3);
                    tempValue3 = (byte)(UIntOperation.GetBitsValue(register.B, 5, 4) << 3);
                    RTheFirstSweepDarkCompensation = (byte)(tempValue1 + UIntOperation.GetBitsValue(RegisterList[16].R, 7, 5));
                    GTheFirstSweepDarkCompensation = (byte)(tempValue2 + UIntOperation.GetBitsValue(RegisterList[16].G, 7, 5));
                    BTheFirstSweepDarkCompensation = (byte)(tempValue3 + UIntOperation.GetBitsValue(RegisterList[16].B, 7, 5));
                    break;
                case 16:
                    // Mirror of case 15: this register gives the low three bits and
                    // RegisterList[15] gives the upper two. Whichever register is decoded second
                    // yields the complete value.
                    tempValue1 = (byte)(UIntOperation.GetBitsValue(register.R, 7, 5));
                    tempValue2 = (byte)(UIntOperation.GetBitsValue(register.G, 7, 5));
                    tempValue3 = (byte)(UIntOperation.GetBitsValue(register.B, 7, 5));
                    RTheFirstSweepDarkCompensation = (byte)(tempValue1 + (UIntOperation.GetBitsValue(RegisterList[15].R, 5, 4) << 3));
                    GTheFirstSweepDarkCompensation = (byte)(tempValue2 + (UIntOperation.GetBitsValue(RegisterList[15].G, 5, 4) << 3));
                    BTheFirstSweepDarkCompensation = (byte)(tempValue3 + (UIntOperation.GetBitsValue(RegisterList[15].B, 5, 4) << 3));
                    break;
                case 17:
                    // Reverse of CurrentGainToRegValue: field 74 gives gain 10, and 228 gives 100.
                    RCurrentGain = RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(register.R, 7, 0));
                    GCurrentGain = RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(register.G, 7, 0));
                    BCurrentGain = RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(register.B, 7, 0));
                    break;
                case 18:
                    // The mode field, bits 7..5, maps through RegValueToSlowlyOpening. The knee
                    // voltage, bits 3..2, is taken as-is.
                    RSlowlyOpen = RegValueToSlowlyOpening((byte)UIntOperation.GetBitsValue(register.R, 7, 5));
                    GSlowlyOpen = RegValueToSlowlyOpening((byte)UIntOperation.GetBitsValue(register.G, 7, 5));
                    BSlowlyOpen = RegValueToSlowlyOpening((byte)UIntOperation.GetBitsValue(register.B, 7, 5));
                    SelectedRKneeVoltage = (byte)UIntOperation.GetBitsValue(register.R, 3, 2);
                    SelectedGKneeVoltage = (byte)UIntOperation.GetBitsValue(register.G, 3, 2);
                    SelectedBKneeVoltage = (byte)UIntOperation.GetBitsValue(register.B, 3, 2);
                    break;
                case 19:
                    // Undo the complement: field 26 shows as level 5.
                    RShadowEliminationLevel = (byte)(31 - UIntOperation.GetBitsValue(register.R, 4, 0));
                    GShadowEliminationLevel = (byte)(31 - UIntOperation.GetBitsValue(register.G, 4, 0));
                    BShadowEliminationLevel = (byte)(31 - UIntOperation.GetBitsValue(register.B, 4, 0));
                    break;
                case 20:
                    // Bit 5 of each colour word of register 20.
                    RCouplingOptimizationSecondEnable = UIntOperation.GetBitsValue(register.R, 5, 5) == 1;
                    GCouplingOptimizationSecondEnable = UIntOperation.GetBitsValue(register.G, 5, 5) == 1;
                    BCouplingOptimizationSecondEnable = UIntOperation.GetBitsValue(register.B, 5, 5) == 1;
                    break;
                case 21:
                    RCouplingOptimizationSecond = (byte)(UIntOperation.GetBitsValue(register.R, 4, 0));
                    GCouplingOptimizationSecond = (byte)(UIntOperation.GetBitsValue(register.G, 4, 0));
                    BCouplingOptimizationSecond = (byte)(UIntOperation.GetBitsValue(register.B, 4, 0));
                    break;
                // Only the red word of register 23 is read.
                case 23:
                    CouplingOptimizationSecondEnhace = UIntOperation.GetBitsValue(register.R, 1, 1) == 1;
                    break;
                case 24:
                    // Register 24 gives the low bits of the colour compensation (bits 3..1) and
                    // the brightening enable (bit 4), and the upper bits come from
                    // RegisterList[9]. Bit 7 is decoded by GetSelectedEnergyMode instead.
                    tempValue1 = (byte)(UIntOperation.GetBitsValue(register.R, 3, 1));
                    tempValue2 = (byte)(UIntOperation.GetBitsValue(register.G, 3, 1));
                    tempValue3 = (byte)(UIntOperation.GetBitsValue(register.B, 3, 1));
                    RLowAshColorCompensation = (byte)(tempValue1 + (UIntOperation.GetBitsValue(RegisterList[9].R, 5, 4) << 3));
                    GLowAshColorCompensation = (byte)(tempValue2 + (UIntOperation.GetBitsValue(RegisterList[9].G, 5, 4) << 3));
                    BLowAshColorCompensation = (byte)(tempValue3 + (UIntOperation.GetBitsValue(RegisterList[9].B, 5, 4) << 3));
                    RSlowlyOpenEnable = UIntOperation.GetBitsValue(register.R, 4, 4) == 1;
                    GSlowlyOpenEnable = UIntOperation.GetBitsValue(register.G, 4, 4) == 1;
                    BSlowlyOpenEnable = UIntOperation.GetBitsValue(register.B, 4, 4) == 1;
                    break;
            }
        }

        public void UpdateDataFromRecvcard()
        {
            throw new System.NotSupportedException();
        }
        /// <summary>
        /// 当其他aip的芯片参数全部读取完成后，调用该方法，确定该芯片处在Normal模式下
        /// 确定该芯片处在Normal模式的标准如下：
        /// 1、Register[3].bit7=1,Register[11].bit7=1,Register[2].bit7=1,Register[12].bit7=1
        /// </summary>
        /// <param name="registers"></param>
        public void SetAllRegisterToNormalMode(List<Register> registers)
        {
            // Null or empty input leaves all state unchanged, including RegisterList.
            if (null == registers || registers.Count <= 0)
            {
                return;
            }
            // RegisterList must be set before the loop, because SetUCPropertyValue refuses to work
            // without it and reads partner registers from it.
            RegisterList = registers;
            foreach (var register in registers)
            {
                SetUCPropertyValue(register);
            }
            // Test gain counts as on only when bit 7 of the red word is 1 in all four of registers
            // 2, 3, 11 and 12. Any zero turns it off, and when the flag changes its setter
            // rewrites all four bits to match.
            if (UIntOperation.GetBitsValue(registers[2].R, 7, 7) == 1 &&
                UIntOperation.GetBitsValue(registers[3].R, 7, 7) == 1 &&
                UIntOperation.GetBitsValue(registers[11].R, 7, 7) == 1 &&
                UIntOperation.GetBitsValue(registers[12].R, 7, 7) == 1)
            {
                TestGainEnable = true;
            }
            else
            {
                TestGainEnable = false;
            }

            // Energy modes combine bits from registers 13 and 24, so they are decoded here rather
            // than in a single-register case.
            RSelectedEnergyMode = GetSelectedEnergyMode(registers, RGBType.Red);
            GSelectedEnergyMode = GetSelectedEnergyMode(registers, RGBType.Green);
            BSelectedEnergyMode = GetSelectedEnergyMode(registers, RGBType.Blue);


            // The split values are recomputed from both halves at once, regardless of the order in
            // which the loop visited registers 15/16 and 9/24.
            RTheFirstSweepDarkCompensation = (byte)((UIntOperation.GetBitsValue(registers[15].R, 5, 4) << 3) + (UIntOperation.GetBitsValue(registers[16].R, 7, 5)));
            GTheFirstSweepDarkCompensation = (byte)((UIntOperation.GetBitsValue(registers[15].G, 5, 4) << 3) + (UIntOperation.GetBitsValue(registers[16].G, 7, 5)));
            BTheFirstSweepDarkCompensation = (byte)((UIntOperation.GetBitsValue(registers[15].B, 5, 4) << 3) + (UIntOperation.GetBitsValue(registers[16].B, 7, 5)));

            RLowAshColorCompensation = (byte)((UIntOperation.GetBitsValue(registers[9].R, 5, 4) << 3) + UIntOperation.GetBitsValue(registers[24].R, 3, 1));
            GLowAshColorCompensation = (byte)((UIntOperation.GetBitsValue(registers[9].G, 5, 4) << 3) + UIntOperation.GetBitsValue(registers[24].G, 3, 1));
            BLowAshColorCompensation = (byte)((UIntOperation.GetBitsValue(registers[9].B, 5, 4) << 3) + UIntOperation.GetBitsValue(registers[24].B, 3, 1));
        }

        /// <summary>
        /// Applies a gain object. SynAdjustEnable is set first, so with sync on each gain
        /// assignment spreads to all channels and the last one wins: gains 10/20/30 end as 30 on
        /// every channel. Null input is ignored and keeps the previous object.
        /// </summary>
        public void SetGainInfo(GainInfo gainInfo)
        {
            if (null == gainInfo)
            {
                return;
            }
            _gainInfo = gainInfo;
            SynAdjustEnable = _gainInfo.IsSynAdjust;
            RCurrentGain = (ushort)(_gainInfo.RGain);
            GCurrentGain = (ushort)(_gainInfo.GGain);
            BCurrentGain = (ushort)(_gainInfo.BGain);
        }

        /// <summary>
        /// Copies the current gains and sync flag into the stored object, creating it if needed.
        /// Each call also sets the range to 0..171.
        /// </summary>
        public GainInfo GetGainInfo()
        {
            if (null == _gainInfo)
            {
                _gainInfo = new GainInfo();
            }

            _gainInfo.IsSynAdjust = SynAdjustEnable;
            _gainInfo.RGain = (uint)RCurrentGain;
            _gainInfo.GGain = (uint)GCurrentGain;
            _gainInfo.BGain = (uint)BCurrentGain;
            _gainInfo.MaxGain = 171;
            _gainInfo.MinGain = 0;
            return _gainInfo;
        }
        /// <summary>
        /// 4.2.4	黑屏省电模式设置-GCLK
        /// </summary>
        /// <param name="registers"></param>
        /// <param name="rGBType"></param>
        /// <returns></returns>
        private int GetSelectedEnergyMode(List<Register> registers, RGBType rGBType)
        {
            // Picks the colour's words from registers 13 and 24. Any type other than Green or
            // Blue, Red included, reads the red words.
            uint tempValue = 0;
            uint value18 = 0;
            switch (rGBType)
            {
                case RGBType.Green:
                    tempValue = registers[13].G;
                    value18 = registers[24].G;
                    break;
                case RGBType.Blue:
                    tempValue = registers[13].B;
                    value18 = registers[24].B;
                    break;
                default:
                    tempValue = registers[13].R;
                    value18 = registers[24].R;
                    break;
            }

            // Inverse of EnergySavingModeToRegValue: bits 13.4, 13.2 and 24.7 all 0 give mode 0,
            // and 1, 1, 0 give mode 1. Every other combination, including the 1, 1, 1 written for
            // mode 2, gives 2.
            if (UIntOperation.GetBitsValue(tempValue, 4, 4) == 0 &&
                UIntOperation.GetBitsValue(tempValue, 2, 2) == 0 &&
                UIntOperation.GetBitsValue(value18, 7, 7) == 0)
            {
                return 0;
            }

            if (UIntOperation.GetBitsValue(tempValue, 4, 4) == 1 &&
                UIntOperation.GetBitsValue(tempValue, 2, 2) == 1 &&
                UIntOperation.GetBitsValue(value18, 7, 7) == 0)
            {
                return 1;
            }

            return 2;
        }
        #endregion
        #region 初始化拐点电压列表和黑屏下节能模式列表
        /// <summary>
        /// 初始化拐点电压列表
        /// </summary>
        private void InitKneeVoltageItemList()
        {
            // Four entries, 1 to 4, per colour, matching the count of values a two-bit
            // knee-voltage field can hold.
            RKneeVoltageItemList = new ObservableCollection<int>();
            GKneeVoltageItemList = new ObservableCollection<int>();
            BKneeVoltageItemList = new ObservableCollection<int>();
            for (int i = 1; i < 5; i++)
            {
                RKneeVoltageItemList.Add(i);
                GKneeVoltageItemList.Add(i);
                BKneeVoltageItemList.Add(i);
            }
        }

        /// <summary>
        /// Builds three identical localized lists whose order matches mode numbers 0, 1 and 2. Each
        /// language switch calls it again to replace the lists with new translations.
        /// </summary>
        private void InitBlackScreenModeList()
        {
            RBlackScreenEnergyList = new ObservableCollection<string>()
            {
                ModeBase.GetLangStrEx("效果优先","chip_EffectFirst"),
                ModeBase.GetLangStrEx("性能优先","chip_EffectFirst1"),
                ModeBase.GetLangStrEx("节能优先","chip_EffectFirst2"),
            };
            GBlackScreenEnergyList = new ObservableCollection<string>()
            {
                ModeBase.GetLangStrEx("效果优先","chip_EffectFirst"),
                ModeBase.GetLangStrEx("性能优先","chip_EffectFirst1"),
                ModeBase.GetLangStrEx("节能优先","chip_EffectFirst2"),
            };
            BBlackScreenEnergyList = new ObservableCollection<string>()
            {
                ModeBase.GetLangStrEx("效果优先","chip_EffectFirst"),
                ModeBase.GetLangStrEx("性能优先","chip_EffectFirst1"),
                ModeBase.GetLangStrEx("节能优先", "chip_EffectFirst2"),
            };
        }
        #endregion

        #region 控制面板视图值转换为寄存器值

        /// <summary>
        /// Maps UI step 1..8 to a three-bit code. Steps 1-4 go to the even codes 0, 2, 4, 6, steps
        /// 5-7 go to the odd codes 1, 3, 5, and any other step goes to 7. RegValueToSlowlyOpening
        /// inverts it, so a step of 0 reads back as 8.
        /// </summary>
        private static byte SlowlyOpeningToRegValue(byte value)
        {
            switch (value)
            {
                case 1: return 0;
                case 2: return 2;
                case 3: return 4;
                case 4: return 6;
                case 5: return 1;
                case 6: return 3;
                case 7: return 5;
                default: return 7;
            }
        }

        /// <summary>
        /// Builds three bit writes for one colour: mode 0 gives 13.4=0, 13.2=0, 24.7=0; mode 1
        /// gives 1, 1, 0; mode 2 gives 1, 1, 1. All three go in one list so the combination changes
        /// together. Nothing is sent while isEnableLanguage is set.
        /// </summary>
        private void EnergySavingModeToRegValue(RGBType rGBType, int value)
        {
            if (!isEnableLanguage)
            {
                List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 13,
                    RGBType = rGBType,
                    StartBitIndex = 4,
                    EndBitIndex = 4,
                    Value = value == 0 ? 0 : 1,
                });
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 13,
                    RGBType = rGBType,
                    StartBitIndex = 2,
                    EndBitIndex = 2,
                    Value = value == 0 ? 0 : 1,
                });
                modelist.Add(new UCPropertyNotifyModel
                {
                    Index = 24,
                    RGBType = rGBType,
                    StartBitIndex = 7,
                    EndBitIndex = 7,
                    Value = (value == 2 ? 1 : 0),
                });
                UCPropertyNotify?.Invoke(modelist);
            }
        }
        /// <summary>
        /// Writes the same value to bit 7 of registers 2, 3, 11 and 12 on the Chip channel, in one
        /// notification.
        /// </summary>
        private void TestGainEnableToRegValue(int value)
        {
            List<UCPropertyNotifyModel> modelist = new List<UCPropertyNotifyModel>();
            modelist.Add(new UCPropertyNotifyModel
            {
                Index = 2,
                RGBType = RGBType.Chip,
                StartBitIndex = 7,
                EndBitIndex = 7,
                Value = value
            });
            modelist.Add(new UCPropertyNotifyModel
            {
                Index = 3,
                RGBType = RGBType.Chip,
                StartBitIndex = 7,
                EndBitIndex = 7,
                Value = value
            });
            modelist.Add(new UCPropertyNotifyModel
            {
                Index = 11,
                RGBType = RGBType.Chip,
                StartBitIndex = 7,
                EndBitIndex = 7,
                Value = value
            });
            modelist.Add(new UCPropertyNotifyModel
            {
                Index = 12,
                RGBType = RGBType.Chip,
                StartBitIndex = 7,
                EndBitIndex = 7,
                Value = value
            });
            UCPropertyNotify?.Invoke(modelist);
        }
        #endregion
        #region 寄存器值转换为控制面板视图值
        /// <summary>
        /// Inverse of SlowlyOpeningToRegValue: codes 0, 2, 4, 6 give steps 1-4, codes 1, 3, 5 give
        /// 5-7, and 7 or any other code gives 8.
        /// </summary>
        private static byte RegValueToSlowlyOpening(ushort regValue)
        {
            switch (regValue)
            {
                case 0: return 1;
                case 2: return 2;
                case 4: return 3;
                case 6: return 4;
                case 1: return 5;
                case 3: return 6;
                case 5: return 7;
                default: return 8;
            }
        }

        /// <summary>
        /// 创建定制化的电流增益值
        /// </summary>
        /// <returns></returns>
        public CurrentGainStepInfo CreateDefineCurrentGainStepInfo()
        {

            // Builds 128 steps keyed 0..127 in two linear pieces. Steps 0-63 start at 0.5 and rise
            // 0.00793 each, so step 63 is 0.99959. Steps 64-127 are i × 0.0159, so step 64 is
            // 1.0176 and step 127 is 2.0193.
            CurrentGainStepInfo info = new CurrentGainStepInfo();
            //设置调节组件的最大值
            info.TotalStep = 128;
            for (int i = 0; i < info.TotalStep; i++)
            {
                RegistorGainMapping rgm = new RegistorGainMapping();
                if (i <= 63)
                {
                    rgm.CurrentGain = (float)(0.5 + (i * 0.00793));
                }
                else
                {
                    // The second piece is measured from zero rather than continuing from step 63,
                    // so there is a jump of about 0.018 between steps 63 and 64.
                    rgm.CurrentGain = (float)(i * 0.0159);
                }
                info.GainStepMapping.Add(i, rgm);
            }
            return info;
        }
        //点击推流界面的Gammat时获取的信息
        public CurrentGainStepInfo GetGainStepInfo()
        {
            // Returns the table built in the constructor, unless CurrentGainStepInfo2 has been
            // replaced since.
            return _CurrentGainStepInfo2;
        }
        /// <summary>
        /// Returns a new object on each call, with the same level, 0x7C, for all three channels.
        /// </summary>
        public DefaultGain GetDefaultGain()
        {
            return new DefaultGain
            {
                RLevel = 0X7C,
                GLevel = 0X7C,
                BLevel = 0X7C
            };
        }
        /// <summary>
        /// Offsets the gain into the register code: add 64 below 64, otherwise add 128. Gain 10
        /// gives 74, 63 gives 127 and 64 gives 192, so codes 128..191 are never produced.
        /// </summary>
        private static ushort CurrentGainToRegValue(ushort gain)
        {
            return (ushort)(gain < 64 ? gain + 64 : gain + 128);
        }

        /// <summary>
        /// Inverse: codes below 128 subtract 64, and others subtract 128. For example, 74 gives 10
        /// and 192 gives 64.
        /// </summary>
        private static ushort RegValueToCurrentGain(ushort regValue)
        {
            return (ushort)(regValue < 128 ? regValue - 64 : regValue - 128);
        }
        #endregion
        #region 点击失效灯点消除后，发送的一行指令


        /// <summary>
        /// 主要功能是点击后发送一行非标指令
        /// 打开失效灯点消除最后发送0x55，不打开失效灯点消除就是0x54
        /// </summary>
        private void OnUnSetConfig()
        {
            // Without an accessor nothing is sent, and the case is logged as an error.
            if (null == SendScanBoardParameters.Instance.Accessor)
            {
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = "SendScanBoardParameters.Instance.Accessor为空",
                    Content = "Function = 勾选去坏点",
                    ErrLevel = ErrLevel.ERROR
                });
                return;
            }

            // The selected chip is cast to the ICND2153S_ND Pro chip type to read its register
            // groups, so another chip type at that index makes the cast throw.
            var registerInfo =
                ((ChipAbstract<Chip_ICND2153S_ND_Pro.SupportFrequency.Chip_ICND2153S_ND_Capability>)
                    CommonConstValue.Instance.ReceiverCardInstance.ChipList[
                        CommonConstValue.Instance.ReceiverCardInstance.SelectChipModelIndex]).Register;
            // Each register group goes to its own block at 0x3700_0400 plus i × 8192. For example,
            // group 1 goes to 0x3700_2400.
            for (int i = 0; i < registerInfo.Count; i++)
            {//往下发送数据，每次间隔8Kb
                List<Register> registers = registerInfo[i].Registers;
                var registerValueBytes = ChipRegisterHelper.GetSpecialGroupBytes(registers);
                SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
                {
                    ScanboardAddr = (uint)(0x3700_0400 + i * 8 * 1024),
                    DataThree = registerValueBytes
                });
            }

            // Six fixed command rows, of which only the last byte of each changes.
            byte[][] dataThrees = {
                new byte[] {0x70,0, 0, 0x1b, 0xfd, 0},//第一行
                new byte[] {0x72, 0, 0, 0x1b, 0xfd, 0},//第二行
                new byte[] {0x74, 0, 0, 0x1b, 0xfd, 0},//第三行
                new byte[] {0xf0, 0x0e,0x20,0x37,0xfd,0},//清除动态死区 红第十五行
                new byte[]{0xf2,0x0e,0x20,0x37,0xfd,0}, //清除动态死区 红第十六行
                new byte[]{0xf4,0x0e,0x20,0x37,0xfd,0}
            };
            // The last byte of each row is 2 when failure-LED elimination is on and 0 when it is
            // off.
            dataThrees[0][5] = (byte)(FailureLEDEliminationEn ? 2 : 0);
            dataThrees[1][5] = (byte)(FailureLEDEliminationEn ? 2 : 0);
            dataThrees[2][5] = (byte)(FailureLEDEliminationEn ? 2 : 0);
            dataThrees[3][5] = (byte)(FailureLEDEliminationEn ? 2 : 0);
            dataThrees[4][5] = (byte)(FailureLEDEliminationEn ? 2 : 0);
            dataThrees[5][5] = (byte)(FailureLEDEliminationEn ? 2 : 0);
            // Rows are sent in order to the same address. A non-zero result stops the sequence,
            // shows a failure notice for about one second, and skips the final enable write.
            foreach (var dataThree in dataThrees)
            {
                var dr = SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
                {
                    ScanboardAddr = 0x0100_00B5,
                    DataThree = dataThree
                });
                if (dr != 0)
                {
                    Splasher.Status = ModeBase.GetLangStrEx("发送失败，请检查设备连接状态！", "Device_SendFialPleaseLink");
                    Splasher.Show(typeof(WaitWindow), false);
                    System.Threading.Thread.Sleep(1000);
                    Splasher.Close();
                    return;
                }
            }

            //最后使能
            SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
            {
                ScanboardAddr = 0x0200_01A9,
                DataThree = new byte[] { (byte)(FailureLEDEliminationEn ? 0x55 : 0x54), }
            });
        }
        #endregion

        #region 恢复默认值
        /// <summary>
        /// 恢复默认值
        /// </summary>
        private void SetRegisterDefaultValue(List<Register> registers)
        {
            // A null or empty list is logged at debug level and nothing changes.
            if (registers == null || registers.Count == 0)
            {
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = "2153S_ND芯片RegisterList为空",
                    Content = "Function = OnRestoreDefault",
                    ErrLevel = ErrLevel.DEBUG
                });
                return;
            }
            // 获取芯片类型
            int chipType = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;

            // Default register values come from the fourth-generation receiver card for the
            // module's driver chip type, which is taken from the first module only.
            ReceiverCard defaultReceiverCard = ChipConstData.GetFourthGenerationReceiverCard(ModuleChipTypeHelpher.Parse(chipType));
            if (null == defaultReceiverCard)
            {
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = "2153S_ND芯片未拿到默认接收卡对象",
                    Content = "Function = SetRegisterDefaultValue",
                    ErrLevel = ErrLevel.DEBUG
                });
                return;
            }
            // Board-specific fields are read from the current registers before the defaults
            // overwrite them, then written back afterwards.
            int scanline = (int)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            int dturmsr5_cp = (int)UIntOperation.GetBitsValue(registers[3].R, 4, 0);
            int dturmsr4_cp = (int)UIntOperation.GetBitsValue(registers[2].R, 4, 0);
            int mute_onoff = (int)UIntOperation.GetBitsValue(registers[4].R, 1, 0);
            int dpd_select = (int)UIntOperation.GetBitsValue(registers[5].R, 7, 0);
            int chip_pwm_lut = (int)UIntOperation.GetBitsValue(registers[1].V, 15, 0);
            int gorclk_delay = (int)UIntOperation.GetBitsValue(registers[6].V, 1, 1);
            int dpd_enable = (int)UIntOperation.GetBitsValue(registers[5].V, 7, 0);
            int test_gain_select = (int)UIntOperation.GetBitsValue(registers[5].V, 15, 8);
            int data2ram_ena_reg = (int)UIntOperation.GetBitsValue(registers[6].V, 0, 0);

            //恢复默认值
            var defaultRegValueGroups = defaultReceiverCard.ConstData.ChipRegisterGroups;
            // Copies only as many groups as both sides have, so any extra registers keep their
            // values.
            var minLength = Math.Min(registers.Count, defaultRegValueGroups.Length);
            for (int i = 0; i < minLength; i++)
            {
                registers[i].R = defaultRegValueGroups[i].Red;
                registers[i].G = defaultRegValueGroups[i].Green;
                registers[i].B = defaultRegValueGroups[i].Blue;
                registers[i].V = defaultRegValueGroups[i].VRed;
            }

            //这部分的寄存器值需要保存
            WriteRegisterHelper.WriteRegister(registers, RGBType.Chip, 0, 5, 0, (byte)(scanline - 1));
            // The scan count has already been written as scanline - 1 into register 0 bits 5..0,
            // so a 32-scan module stores 31. The remaining saved fields return to their original
            // registers and bit ranges.
            WriteRegisterHelper.WriteRegister(registers, RGBType.Chip, 3, 4, 0, (byte)dturmsr5_cp);
            WriteRegisterHelper.WriteRegister(registers, RGBType.Chip, 2, 4, 0, (byte)dturmsr4_cp);
            WriteRegisterHelper.WriteRegister(registers, RGBType.Chip, 4, 1, 0, (byte)mute_onoff);
            WriteRegisterHelper.WriteRegister(registers, RGBType.Chip, 5, 7, 0, (byte)dpd_select);
            WriteRegisterHelper.WriteRegister(registers, RGBType.VRed, 1, 15, 0, (uint)chip_pwm_lut);
            WriteRegisterHelper.WriteRegister(registers, RGBType.VRed, 6, 1, 1, (byte)gorclk_delay);
            WriteRegisterHelper.WriteRegister(registers, RGBType.VRed, 5, 7, 0, (byte)dpd_enable);
            WriteRegisterHelper.WriteRegister(registers, RGBType.VRed, 5, 15, 8, (byte)test_gain_select);
            WriteRegisterHelper.WriteRegister(registers, RGBType.VRed, 6, 0, 0, (byte)data2ram_ena_reg);
            // Reloads the UI from the restored registers, which also recomputes test gain and
            // energy modes, before showing the success message.
            SetAllRegisterToNormalMode(registers);
            NovaMessageBox.Show(ModeBase.GetLangStrEx("恢复默认值成功!", "Chip_RestoreDefaultSuccess"), NovaMessageBoxImage.Information);
        }
        #endregion

        #region 清除内存
        /// <summary>
        /// 清除内存
        /// </summary>
        public void ClearReferences()
        {
            // Same cleanup as the finalizer. Detaching from SwitchLanguage here is what lets the
            // static event release this instance.
            RegisterList = null;
            UCPropertyNotify = null;
            ListTransfer = null;
            ConstValue.SwitchLanguage -= UpdateLanguage;
        }
        #endregion
    }
}
