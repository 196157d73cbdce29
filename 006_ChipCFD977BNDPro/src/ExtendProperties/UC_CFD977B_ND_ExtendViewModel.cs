/*
 * Binds the bit fields of five chip register words to properties for a driver-chip settings panel.
 * Each setter stores its value, sends a one-item list through UCPropertyNotify, and raises
 * PropertyChanged. That list names the register index, colour channel, bit range and encoded
 * value. SetAllRegisterToNormalMode and SetUCPropertyValue go the other way: they decode fields
 * from Register words and assign them through the same setters, so loading re-emits every field's
 * notification. RegisterList must hold at least the first two words before decoding, because the
 * horizontal blanking fields are always read from it. The restore-default command and the gain
 * methods both rely on that decode path and on the channel-sync flag.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Nova.DMLayer.Object;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object.ChipCommonData;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Object.XxController;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipsLoader;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Common.Log;
using Controls.MessageBox;
using LangStrResource;
using Common.Params;
using System.Windows.Controls;

namespace Chip_CFD977B_ND_Pro.ExtendProperties
{
    /// <summary>
    /// Setters here use register indices 0 to 4, while Register.Index passed to SetUCPropertyValue
    /// is one higher (1 to 5). Encoded values are offset per field (minus 5, minus 1 or raw), and
    /// the decode path adds the same offsets back.
    /// </summary>
    public class UC_CFD977B_ND_ExtendViewModel : ViewModelBase, IUCPropertyNotify, IChipCurrentGain
    {
        /// <summary>
        /// Holds the GainInfo last given to SetGainInfo; GetGainInfo refreshes and returns this
        /// same object, creating one if it is still null. JsonIgnore keeps it out of Json.NET
        /// serialization of the view model.
        /// </summary>
        [JsonIgnore] private GainInfo _gainInfo;

        /// <summary>
        /// Shared register words. SetUCPropertyValue reads entries 0 and 1 on every call, and the
        /// default-restore command rewrites entries in place.
        /// </summary>
        private List<Register> _registerList;

        /// <summary>
        /// The setter raises no PropertyChanged, so replacing the list does not refresh any
        /// displayed field until SetUCPropertyValue or SetAllRegisterToNormalMode runs.
        /// </summary>
        public List<Register> RegisterList
        {
            get { return _registerList; }
            set { _registerList = value; }
        }

        #region 接口实现函数

        /// <summary>
        /// Called by every field setter with a list holding one UCPropertyNotifyModel. The call is
        /// null-conditional, so with no subscriber a setter only updates its field and the UI.
        /// </summary>
        public Action<List<UCPropertyNotifyModel>> UCPropertyNotify { get; set; }
        ///<summary>
        /// 普通界面通知.
        ///</summary>
        public Action<object[]> RegNormalUCPropertyNotify { get; set; }
        /// <summary>
        /// SetUCPropertyValue casts each entry's UC_Resister.DataContext to this view model type
        /// without a check and copies open-test settings into it. Every control listed here must
        /// use this type as its DataContext, or the cast throws.
        /// </summary>
        public List<RegisterModel> ListTransfer { get; set; } 
        #endregion

        #region 界面绑定数据

        #region 前置参数

        #region Hblanking Control

        private short _hblankingPeriod;
        /// <summary>
        /// Encoded as period minus 5 into register 0 blue bits 7..0. For example, a period of 40
        /// sends 35, and decoding 35 adds 5 back to give 40. There is no equality guard, so
        /// assigning the same value notifies again.
        /// </summary>
        public short HblankingPeriod {
            get { return _hblankingPeriod; }
            set {
                _hblankingPeriod = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 0, RGBType = RGBType.Blue, StartBitIndex = 7, EndBitIndex = 0, Value = (int)(value - 5)
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("HblankingPeriod");
                // The period must exceed the current blanking end. Only this setter re-evaluates
                // BlankingError, so a later change to HblankingEnd leaves the flag as it was last
                // computed here.
                if (_hblankingPeriod > _hblankingEnd)
                {
                    BlankingError = false;
                }
                else
                {
                    BlankingError = true;
                }
            }
        }
        private bool _BlankingError = false;
        /// <summary>
        /// Raises PropertyChanged only when the flag actually flips. The three other error flags
        /// follow the same pattern.
        /// </summary>
        public bool BlankingError
        {
            get { return _BlankingError; }
            set
            {
                if (_BlankingError == value)
                    return;
                _BlankingError = value;
                RaisePropertyChanged("BlankingError");
            }
        }

        /// <summary>
        /// Items 8, 16, 32 and 64 line up with stored indices 0 to 3, matching the 2^index*8 value
        /// computed in the HblankingStart and Htime setters.
        /// </summary>
        private ObservableCollection<string> _hblankingStarteList;

        public ObservableCollection<string> HblankingStartList {
            get => _hblankingStarteList;
            set {
                _hblankingStarteList = value;
                RaisePropertyChanged("HblankingStartList");
            }
        }

        private short _hblankingStart;

        /// <summary>
        /// Holds the list index rather than the displayed number. The index goes unchanged into
        /// register 1 red bits 3..2.
        /// </summary>
        public short HblankingStart {
            get => _hblankingStart;
            set {
                _hblankingStart = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 1, RGBType = RGBType.Red, StartBitIndex = 3, EndBitIndex = 2, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("HblankingStart");
                var temp = _hblankingStart;
                // Turns the index into the displayed start value: index 0 gives 8, and index 2
                // gives 2^2*8 = 32. StartError clears only while Htime is above that value, for
                // example Htime 40 against 32.
                int number = (int)Math.Pow(2, temp) * 8;
                if (_htime > number)
                {
                    StartError = false;
                }
                else
                {
                    StartError = true;
                }
            }
        }
        private bool _startError = false;
        public bool StartError
        {
            get { return _startError; }
            set
            {
                if (_startError == value)
                    return;
                _startError = value;
                RaisePropertyChanged("StartError");
            }
        }

        private short _hblankingEnd;

        /// <summary>
        /// Encoded as end minus 1 into register 1 green bits 7..0, so an end of 30 sends 29.
        /// </summary>
        public short HblankingEnd {
            get { return _hblankingEnd; }
            set {
                _hblankingEnd = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 1, RGBType = RGBType.Green, StartBitIndex = 7, EndBitIndex = 0, Value = value - 1
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("HblankingEnd");
                // The end must sit strictly between Htime and the period. For example, period 40,
                // end 30 and Htime 20 clears EndError, while an end of 40 or 20 sets it.
                if (_hblankingPeriod > _hblankingEnd && _hblankingEnd > _htime)
                {
                    EndError = false;
                }
                else
                {
                    EndError = true;
                }
            }
        }
        private bool _endError = false;
        public bool EndError
        {
            get { return _endError; }
            set
            {
                if (_endError == value)
                    return;
                _endError = value;
                RaisePropertyChanged("EndError");
            }
        }

        private short _htime;

        /// <summary>
        /// Encoded as Htime minus 1 into register 0 blue bits 15..8. Decoding adds 1 back, so a
        /// field of 19 reads as 20.
        /// </summary>
        public short Htime {
            get => _htime;
            set {
                _htime = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 0, RGBType = RGBType.Blue, StartBitIndex = 15, EndBitIndex = 8, Value = value - 1
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("Htime");
                var temp = _hblankingStart;
                int number = (int)Math.Pow(2, temp) * 8;
                // Htime must be below the blanking end and above the start value. For example,
                // with start index 1 (16), end 30 and Htime 20, TimeError is false; with Htime 16
                // it is true, because the start comparison is strict.
                if (_hblankingEnd > _htime && number < _htime)
                {
                    TimeError = false;
                }
                else
                {
                    TimeError = true;
                }
            }
        }
        private bool _timeError = false;
        public bool TimeError
        {
            get { return _timeError; }
            set
            {
                if (_timeError == value)
                    return;
                _timeError = value;
                RaisePropertyChanged("TimeError");
            }
        }

        private byte _hcurrent;

        /// <summary>
        /// Raw 2-bit value in register 0 green bits 12..11; unchanged assignments are ignored.
        /// </summary>
        public byte Hcurrent {
            get => _hcurrent;
            set {
                if (_hcurrent == value)
                    return;
                _hcurrent = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 0, RGBType = RGBType.Green, StartBitIndex = 12, EndBitIndex = 11, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("Hcurrent");
            }
        }

        #endregion

        #region Low Ash Enhance Uniformity

        private byte _rLowAshEnhanceUniformity;

        /// <summary>
        /// Raw 2-bit value in register 2 bits 15..14 on the red word. The green and blue properties
        /// below use the same bits of their own words.
        /// </summary>
        public byte RLowAshEnhanceUniformity {
            get => _rLowAshEnhanceUniformity;
            set {
                if (_rLowAshEnhanceUniformity == value)
                    return;
                _rLowAshEnhanceUniformity = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 2, RGBType = RGBType.Red, StartBitIndex = 15, EndBitIndex = 14, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("RLowAshEnhanceUniformity");
            }
        }

        private byte _gLowAshEnhanceUniformity;

        public byte GLowAshEnhanceUniformity {
            get => _gLowAshEnhanceUniformity;
            set {
                if (_gLowAshEnhanceUniformity == value)
                    return;
                _gLowAshEnhanceUniformity = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 2, RGBType = RGBType.Green, StartBitIndex = 15, EndBitIndex = 14, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("GLowAshEnhanceUniformity");
            }
        }

        private byte _bLowAshEnhanceUniformity;

        public byte BLowAshEnhanceUniformity {
            get => _bLowAshEnhanceUniformity;
            set {
                if (_bLowAshEnhanceUniformity == value)
                    return;
                _bLowAshEnhanceUniformity = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 2, RGBType = RGBType.Blue, StartBitIndex = 15, EndBitIndex = 14, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("BLowAshEnhanceUniformity");
            }
        }

        #endregion

        #region Coupling Elimination Mode

        private byte _rCouplingOptimizeSetting;

        /// <summary>
        /// Register 2 bits 13..12 per channel. This setter and its green and blue twins have no
        /// equality guard, so reloading an unchanged register still sends a notification for each
        /// channel.
        /// </summary>
        public byte RCouplingOptimizeSetting {
            get => _rCouplingOptimizeSetting;
            set {
                _rCouplingOptimizeSetting = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 2, RGBType = RGBType.Red, StartBitIndex = 13, EndBitIndex = 12, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("RCouplingOptimizeSetting");
            }
        }

        private byte _gCouplingOptimizeSetting;

        public byte GCouplingOptimizeSetting {
            get => _gCouplingOptimizeSetting;
            set {
                _gCouplingOptimizeSetting = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 2, RGBType = RGBType.Green, StartBitIndex = 13, EndBitIndex = 12, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("GCouplingOptimizeSetting");
            }
        }

        private byte _bCouplingOptimizeSetting;

        public byte BCouplingOptimizeSetting {
            get => _bCouplingOptimizeSetting;
            set {
                _bCouplingOptimizeSetting = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 2, RGBType = RGBType.Blue, StartBitIndex = 13, EndBitIndex = 12, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("BCouplingOptimizeSetting");
            }
        }


        private byte _rCouplingEliminationMode;

        /// <summary>
        /// Single bit 13 of register 4 per channel. Only 0 or 1 fits in the field, although the
        /// byte property accepts larger values.
        /// </summary>
        public byte RCouplingEliminationMode {
            get => _rCouplingEliminationMode;
            set {
                _rCouplingEliminationMode = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 4, RGBType = RGBType.Red, StartBitIndex = 13, EndBitIndex = 13, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("RCouplingEliminationMode");
            }
        }

        private byte _gCouplingEliminationMode;

        public byte GCouplingEliminationMode {
            get => _gCouplingEliminationMode;
            set {
                _gCouplingEliminationMode = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 4, RGBType = RGBType.Green, StartBitIndex = 13, EndBitIndex = 13, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("GCouplingEliminationMode");
            }
        }

        private byte _bCouplingEliminationMode;

        public byte BCouplingEliminationMode {
            get => _bCouplingEliminationMode;
            set {
                _bCouplingEliminationMode = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 4, RGBType = RGBType.Blue, StartBitIndex = 13, EndBitIndex = 13, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("BCouplingEliminationMode");
            }
        }


        private byte _rRowChangeEliminationMode;

        /// <summary>
        /// Single bit 12 of register 4 per channel, directly below the coupling elimination mode
        /// bit.
        /// </summary>
        public byte RRowChangeEliminationMode {
            get => _rRowChangeEliminationMode;
            set {
                _rRowChangeEliminationMode = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 4, RGBType = RGBType.Red, StartBitIndex = 12, EndBitIndex = 12, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("RRowChangeEliminationMode");
            }
        }

        private byte _gRowChangeEliminationMode;

        public byte GRowChangeEliminationMode {
            get => _gRowChangeEliminationMode;
            set {
                _gRowChangeEliminationMode = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 4, RGBType = RGBType.Green, StartBitIndex = 12, EndBitIndex = 12, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("GRowChangeEliminationMode");
            }
        }

        private byte _bRowChangeEliminationMode;

        public byte BRowChangeEliminationMode {
            get => _bRowChangeEliminationMode;
            set {
                _bRowChangeEliminationMode = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 4, RGBType = RGBType.Blue, StartBitIndex = 12, EndBitIndex = 12, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("BRowChangeEliminationMode");
            }
        }

        #endregion

        #region Coupling Shadow Elimination Level

        private byte _rCouplingShadowEliminationLevel;

        /// <summary>
        /// 4-bit level, 0 to 15, in register 3 bits 11..8 per channel.
        /// </summary>
        public byte RCouplingShadowEliminationLevel {
            get => _rCouplingShadowEliminationLevel;
            set {
                if (_rCouplingShadowEliminationLevel == value)
                    return;
                _rCouplingShadowEliminationLevel = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 3, RGBType = RGBType.Red, StartBitIndex = 11, EndBitIndex = 8, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("RCouplingShadowEliminationLevel");
            }
        }

        private byte _gCouplingShadowEliminationLevel;

        public byte GCouplingShadowEliminationLevel {
            get => _gCouplingShadowEliminationLevel;
            set {
                if (_gCouplingShadowEliminationLevel == value)
                    return;
                _gCouplingShadowEliminationLevel = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 3, RGBType = RGBType.Green, StartBitIndex = 11, EndBitIndex = 8, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("GCouplingShadowEliminationLevel");
            }
        }

        private byte _bCouplingShadowEliminationLevel;

        public byte BCouplingShadowEliminationLevel {
            get => _bCouplingShadowEliminationLevel;
            set {
                if (_bCouplingShadowEliminationLevel == value)
                    return;
                _bCouplingShadowEliminationLevel = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 3, RGBType = RGBType.Blue, StartBitIndex = 11, EndBitIndex = 8, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("BCouplingShadowEliminationLevel");
            }
        }

        #endregion

        #region Row Shadow Elimination Level

        private byte _rRowChangeShadowEliminationLevel;

        /// <summary>
        /// 4-bit level in register 3 bits 15..12, the upper nibble above the coupling shadow level.
        /// </summary>
        public byte RRowChangeShadowEliminationLevel {
            get => _rRowChangeShadowEliminationLevel;
            set {
                if (_rRowChangeShadowEliminationLevel == value)
                    return;
                _rRowChangeShadowEliminationLevel = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 3, RGBType = RGBType.Red, StartBitIndex = 15, EndBitIndex = 12, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("RRowChangeShadowEliminationLevel");
            }
        }

        private byte _gRowChangeShadowEliminationLevel;

        public byte GRowChangeShadowEliminationLevel {
            get => _gRowChangeShadowEliminationLevel;
            set {
                if (_gRowChangeShadowEliminationLevel == value)
                    return;
                _gRowChangeShadowEliminationLevel = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 3, RGBType = RGBType.Green, StartBitIndex = 15, EndBitIndex = 12, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("GRowChangeShadowEliminationLevel");
            }
        }

        private byte _bRowChangeShadowEliminationLevel;

        public byte BRowChangeShadowEliminationLevel {
            get => _bRowChangeShadowEliminationLevel;
            set {
                if (_bRowChangeShadowEliminationLevel == value)
                    return;
                _bRowChangeShadowEliminationLevel = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 3, RGBType = RGBType.Blue, StartBitIndex = 15, EndBitIndex = 12, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("BRowChangeShadowEliminationLevel");
            }
        }

        #endregion

        #region  Coupling Elimination Range

        private byte _rCouplingShadowEmliminationRange;

        /// <summary>
        /// Displayed range 1 to 4, stored minus 1 in register 4 bits 15..14. A range of 3 writes 2,
        /// and decoding adds 1 back.
        /// </summary>
        public byte RCouplingShadowEmliminationRange {
            get => _rCouplingShadowEmliminationRange;
            set {
                if (_rCouplingShadowEmliminationRange == value)
                    return;
                _rCouplingShadowEmliminationRange = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 4, RGBType = RGBType.Red, StartBitIndex = 15, EndBitIndex = 14, Value = value - 1
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("RCouplingShadowEmliminationRange");
            }
        }

        private byte _gCouplingShadowEmliminationRange;

        public byte GCouplingShadowEmliminationRange {
            get => _gCouplingShadowEmliminationRange;
            set {
                if (_gCouplingShadowEmliminationRange == value)
                    return;
                _gCouplingShadowEmliminationRange = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 4, RGBType = RGBType.Green, StartBitIndex = 15, EndBitIndex = 14, Value = value - 1
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("GCouplingShadowEmliminationRange");
            }
        }

        private byte _bCouplingShadowEmliminationRange;

        public byte BCouplingShadowEmliminationRange {
            get => _bCouplingShadowEmliminationRange;
            set {
                if (_bCouplingShadowEmliminationRange == value)
                    return;
                _bCouplingShadowEmliminationRange = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 4, RGBType = RGBType.Blue, StartBitIndex = 15, EndBitIndex = 14, Value = value - 1
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("BCouplingShadowEmliminationRange");
            }
        }

        #endregion

        #region Output Response Setting

        private byte _rOutputResponseSetting;

        /// <summary>
        /// Single bit 9 of register 2. Only the red setter has an equality guard; the green and
        /// blue setters notify on every assignment.
        /// </summary>
        public byte ROutputResponseSetting {
            get => _rOutputResponseSetting;
            set {
                if (_rOutputResponseSetting == value)
                    return;
                _rOutputResponseSetting = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 2, RGBType = RGBType.Red, StartBitIndex = 9, EndBitIndex = 9, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("ROutputResponseSetting");
            }
        }

        private byte _gOutputResponseSetting;

        public byte GOutputResponseSetting {
            get => _gOutputResponseSetting;
            set {
                _gOutputResponseSetting = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 2, RGBType = RGBType.Green, StartBitIndex = 9, EndBitIndex = 9, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("GOutputResponseSetting");
            }
        }

        private byte _bOutputResponseSetting;

        public byte BOutputResponseSetting {
            get => _bOutputResponseSetting;
            set {
                _bOutputResponseSetting = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 2, RGBType = RGBType.Blue, StartBitIndex = 9, EndBitIndex = 9, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("BOutputResponseSetting");
            }
        }

        #endregion

        #region Pre-Drive Level

        private byte _rPreDriveLevel;

        /// <summary>
        /// Displayed level 1 to 32, stored minus 1 in register 4 bits 4..0. For example, level 16
        /// writes 15.
        /// </summary>
        public byte RPreDriveLevel {
            get => _rPreDriveLevel;
            set {
                _rPreDriveLevel = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 4, RGBType = RGBType.Red, StartBitIndex = 4, EndBitIndex = 0, Value = value - 1
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("RPreDriveLevel");
            }
        }

        private byte _gPreDriveLevel;

        public byte GPreDriveLevel {
            get => _gPreDriveLevel;
            set {
                _gPreDriveLevel = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 4, RGBType = RGBType.Green, StartBitIndex = 4, EndBitIndex = 0, Value = value - 1
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("GPreDriveLevel");
            }
        }

        private byte _bPreDriveLevel;

        public byte BPreDriveLevel {
            get => _bPreDriveLevel;
            set {
                _bPreDriveLevel = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 4, RGBType = RGBType.Blue, StartBitIndex = 4, EndBitIndex = 0, Value = value - 1
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("BPreDriveLevel");
            }
        }

        #endregion

        #region Pre-Driver Mode

        private byte _rPerDriverMode;

        /// <summary>
        /// Single bit 5 of register 4 per channel, next to the 5-bit pre-drive level in bits 4..0.
        /// </summary>
        public byte RPerDriverMode {
            get => _rPerDriverMode;
            set {
                if (value == _rPerDriverMode) return;
                _rPerDriverMode = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 4, RGBType = RGBType.Red, StartBitIndex = 5, EndBitIndex = 5, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("RPerDriverMode");
            }
        }

        private byte _gPerDriverMode;

        public byte GPerDriverMode {
            get => _gPerDriverMode;
            set {
                if (value == _gPerDriverMode) return;
                _gPerDriverMode = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 4, RGBType = RGBType.Green, StartBitIndex = 5, EndBitIndex = 5, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("GPerDriverMode");
            }
        }

        private byte _bPerDriverMode;

        public byte BPerDriverMode {
            get => _bPerDriverMode;
            set {
                if (value == _bPerDriverMode) return;
                _bPerDriverMode = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 4, RGBType = RGBType.Blue, StartBitIndex = 5, EndBitIndex = 5, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("BPerDriverMode");
            }
        }

        #endregion

        #region Low Gray Compsention Mode

        private byte _rLowGrayCompsentionMode;

        /// <summary>
        /// Single bit 11 of register 4 per channel.
        /// </summary>
        public byte RLowGrayCompsentionMode {
            get => _rLowGrayCompsentionMode;
            set {
                if (value == _rLowGrayCompsentionMode) return;
                _rLowGrayCompsentionMode = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 4, RGBType = RGBType.Red, StartBitIndex = 11, EndBitIndex = 11, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("RLowGrayCompsentionMode");
            }
        }

        private byte _gLowGrayCompsentionMode;

        public byte GLowGrayCompsentionMode {
            get => _gLowGrayCompsentionMode;
            set {
                if (value == _gLowGrayCompsentionMode) return;
                _gLowGrayCompsentionMode = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 4, RGBType = RGBType.Green, StartBitIndex = 11, EndBitIndex = 11, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("GLowGrayCompsentionMode");
            }
        }

        private byte _bLowGrayCompsentionMode;

        public byte BLowGrayCompsentionMode {
            get => _bLowGrayCompsentionMode;
            set {
                if (value == _bLowGrayCompsentionMode) return;
                _bLowGrayCompsentionMode = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 4, RGBType = RGBType.Blue, StartBitIndex = 11, EndBitIndex = 11, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("BLowGrayCompsentionMode");
            }
        }

        private byte _rLowGrayCompsentionLevel;

        /// <summary>
        /// Displayed level stored minus 1 in register 3 bits 4..0, so 1 to 32 maps to 0 to 31. Note
        /// that this is register 3, not register 4 where the mode bit lives.
        /// </summary>
        public byte RLowGrayCompsentionLevel {
            get => _rLowGrayCompsentionLevel;
            set {
                if (value == _rLowGrayCompsentionLevel) return;
                _rLowGrayCompsentionLevel = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 3, RGBType = RGBType.Red, StartBitIndex = 4, EndBitIndex = 0, Value = value - 1
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("RLowGrayCompsentionLevel");
            }
        }

        private byte _gLowGrayCompsentionLevel;

        public byte GLowGrayCompsentionLevel {
            get => _gLowGrayCompsentionLevel;
            set {
                if (value == _gLowGrayCompsentionLevel) return;
                _gLowGrayCompsentionLevel = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 3, RGBType = RGBType.Green, StartBitIndex = 4, EndBitIndex = 0, Value = value - 1
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("GLowGrayCompsentionLevel");
            }
        }

        private byte _bLowGrayCompsentionLevel;

        public byte BLowGrayCompsentionLevel {
            get => _bLowGrayCompsentionLevel;
            set {
                if (value == _bLowGrayCompsentionLevel) return;
                _bLowGrayCompsentionLevel = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 3, RGBType = RGBType.Blue, StartBitIndex = 4, EndBitIndex = 0, Value = value - 1
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("BLowGrayCompsentionLevel");
            }
        }


        #endregion

        #endregion

        #region 芯片模式

        #region Open-Test Hang-Up Mode

        private bool _openTestHangUpEn;

        /// <summary>
        /// Only one register controls this: register 1 red bit 14, written as 1 for true and 0 for
        /// false. SetUCPropertyValue also copies it into every view model in ListTransfer.
        /// </summary>
        public bool OpenTestHangUpEn {
            get => _openTestHangUpEn;
            set {
                if (value == _openTestHangUpEn) return;
                _openTestHangUpEn = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 1, RGBType = RGBType.Red, StartBitIndex = 14, EndBitIndex = 14, Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("OpenTestHangUpEn");
            }
        }

        #endregion

        #region Open Protect Enable

        private bool _rOpenProtectEnable;

        /// <summary>
        /// Register 3 bit 5 per channel, written as 1 when enabled.
        /// </summary>
        public bool ROpenProtectEnable {
            get => _rOpenProtectEnable;
            set {
                if (value == _rOpenProtectEnable) return;
                _rOpenProtectEnable = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 3, RGBType = RGBType.Red, StartBitIndex = 5, EndBitIndex = 5, Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("ROpenProtectEnable");
            }
        }

        private bool _gOpenProtectEnable;

        public bool GOpenProtectEnable {
            get => _gOpenProtectEnable;
            set {
                if (value == _gOpenProtectEnable) return;
                _gOpenProtectEnable = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 3, RGBType = RGBType.Green, StartBitIndex = 5, EndBitIndex = 5, Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("GOpenProtectEnable");
            }
        }

        private bool _bOpenProtectEnable;

        public bool BOpenProtectEnable {
            get => _bOpenProtectEnable;
            set {
                if (value == _bOpenProtectEnable) return;
                _bOpenProtectEnable = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 3, RGBType = RGBType.Blue, StartBitIndex = 5, EndBitIndex = 5, Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("BOpenProtectEnable");
            }
        }

        #endregion

        #region Open-Test Voltage

        private ObservableCollection<string> _rOpentestVoltageList;
        /// <summary>
        /// Choices 0.2, 0.4, 0.6 and 1.2 are shown in list order, so the selected index is the
        /// value stored in the voltage field.
        /// </summary>
        public ObservableCollection<string> ROpentestVlotageList
        {
            get => _rOpentestVoltageList;
            set { _rOpentestVoltageList = value; RaisePropertyChanged("ROpentestVlotageList"); }
        }

        private byte _rOpentestVoltage;
        /// <summary>
        /// List index 0 to 3 written raw into register 3 bits 7..6. For example, choosing "0.6"
        /// writes 2.
        /// </summary>
        public byte ROpentestVoltage
        {
            get => _rOpentestVoltage; set
            {
                if (value == _rOpentestVoltage) return;
                _rOpentestVoltage = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 3, RGBType = RGBType.Red, StartBitIndex = 7, EndBitIndex = 6, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("ROpentestVoltage");
            }
        }

        private ObservableCollection<string> _gOpentestVoltageList;
        public ObservableCollection<string> GOpentestVlotageList
        {
            get => _gOpentestVoltageList;
            set { _gOpentestVoltageList = value; RaisePropertyChanged("GOpentestVlotageList"); }
        }

        private byte _gOpentestVoltage;
        public byte GOpentestVoltage
        {
            get => _gOpentestVoltage; set
            {
                if (value == _gOpentestVoltage) return;
                _gOpentestVoltage = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 3, RGBType = RGBType.Green, StartBitIndex = 7, EndBitIndex = 6, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("GOpentestVoltage");
            }
        }

        private ObservableCollection<string> _bOpentestVoltageList;
        public ObservableCollection<string> BOpentestVlotageList
        {
            get => _bOpentestVoltageList;
            set { _bOpentestVoltageList = value; RaisePropertyChanged("BOpentestVlotageList"); }
        }

        private byte _bOpentestVoltage;
        public byte BOpentestVoltage
        {
            get => _bOpentestVoltage; set
            {
                if (value == _bOpentestVoltage) return;
                _bOpentestVoltage = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 3, RGBType = RGBType.Blue, StartBitIndex = 7, EndBitIndex = 6, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("BOpentestVoltage");
            }
        }

        #endregion

        #region Current Gear

        private ObservableCollection<string> _rCurrentGearList;

        /// <summary>
        /// Labels "1" to "4" stand for stored gears 0 to 3.
        /// </summary>
        public ObservableCollection<string> RCurrentGearList {
            get => _rCurrentGearList;
            set {
                _rCurrentGearList = value;
                RaisePropertyChanged("RCurrentGearList");
            }
        }

        private byte _rCurrentGear;

        /// <summary>
        /// Gear index written raw into register 2 bits 11..10.
        /// </summary>
        public byte RCurrentGear {
            get => _rCurrentGear;
            set {
                if (value == _rCurrentGear) return;
                _rCurrentGear = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 2, RGBType = RGBType.Red, StartBitIndex = 11, EndBitIndex = 10, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("RCurrentGear");
            }
        }

        private ObservableCollection<string> _gCurrentGearList;

        public ObservableCollection<string> GCurrentGearList {
            get => _gCurrentGearList;
            set {
                _gCurrentGearList = value;
                RaisePropertyChanged("GCurrentGearList");
            }
        }

        private byte _gCurrentGear;

        public byte GCurrentGear {
            get => _gCurrentGear;
            set {
                if (value == _gCurrentGear) return;
                _gCurrentGear = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 2, RGBType = RGBType.Green, StartBitIndex = 11, EndBitIndex = 10, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("GCurrentGear");
            }
        }

        private ObservableCollection<string> _bCurrentGearList;

        public ObservableCollection<string> BCurrentGearList { 
            get => _bCurrentGearList;
            set {
                _bCurrentGearList = value;
                RaisePropertyChanged("BCurrentGearList");
            }
        }

        private byte _bCurrentGear;

        public byte BCurrentGear {
            get => _bCurrentGear;
            set {
                if (value == _bCurrentGear) return;
                _bCurrentGear = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 2, RGBType = RGBType.Blue, StartBitIndex = 11, EndBitIndex = 10, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("BCurrentGear");
            }
        }

        #endregion

        #region Constant Current Inflection Point

        private ObservableCollection<ComboBoxDataSet> _rConstantCurrentInflectionPointList;

        /// <summary>
        /// Entries pair a voltage label with a byte value 0 to 3. The three channel collections are
        /// separate objects that hold the same ComboBoxDataSet instances.
        /// </summary>
        public ObservableCollection<ComboBoxDataSet> RConstantCurrentInflectionPointList {
            get => _rConstantCurrentInflectionPointList;
            set {
                _rConstantCurrentInflectionPointList = value;
                RaisePropertyChanged("RConstantCurrentInflectionPointList");
            }
        }

        private byte _rConstantCurrentInflectionPoint;

        /// <summary>
        /// Register 2 bits 8..7 per channel, which straddles the byte boundary at bit 8. There is
        /// no equality guard, so every assignment notifies.
        /// </summary>
        public byte RConstantCurrentInflectionPoint {
            get => _rConstantCurrentInflectionPoint;
            set {
                _rConstantCurrentInflectionPoint = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 2, RGBType = RGBType.Red, StartBitIndex = 8, EndBitIndex = 7, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("RConstantCurrentInflectionPoint");
            }
        }

        private ObservableCollection<ComboBoxDataSet> _gConstantCurrentInflectionPointList;

        public ObservableCollection<ComboBoxDataSet> GConstantCurrentInflectionPointList {
            get => _gConstantCurrentInflectionPointList;
            set {
                _gConstantCurrentInflectionPointList = value;
                RaisePropertyChanged("GConstantCurrentInflectionPointList");
            }
        }

        private byte _gConstantCurrentInflectionPoint;

        public byte GConstantCurrentInflectionPoint {
            get => _gConstantCurrentInflectionPoint;
            set {
                _gConstantCurrentInflectionPoint = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 2, RGBType = RGBType.Green, StartBitIndex = 8, EndBitIndex = 7, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("GConstantCurrentInflectionPoint");
            }
        }

        private ObservableCollection<ComboBoxDataSet> _bConstantCurrentInflectionPointList;

        public ObservableCollection<ComboBoxDataSet> BConstantCurrentInflectionPointList {
            get => _bConstantCurrentInflectionPointList;
            set {
                _bConstantCurrentInflectionPointList = value;
                RaisePropertyChanged("BConstantCurrentInflectionPointList");
            }
        }

        private byte _bConstantCurrentInflectionPoint;

        public byte BConstantCurrentInflectionPoint {
            get => _bConstantCurrentInflectionPoint;
            set {
                _bConstantCurrentInflectionPoint = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 2, RGBType = RGBType.Blue, StartBitIndex = 8, EndBitIndex = 7, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("BConstantCurrentInflectionPoint");
            }
        }

        #endregion

        #region Line Scan Mode

        private ObservableCollection<string> _lineScanModeList;

        /// <summary>
        /// Two localized entries, "not enabled" then "enabled", rebuilt by UpdateLanguage when the
        /// language changes.
        /// </summary>
        public ObservableCollection<string> LineScanModeList {
            get => _lineScanModeList;
            set {
                _lineScanModeList = value;
                RaisePropertyChanged("LineScanModeList");
            }
        }

        private byte _lineScanMode;

        /// <summary>
        /// List index 0 or 1 written to register 1 red bit 6.
        /// </summary>
        public byte LineScanMode {
            get => _lineScanMode;
            set {
                if (value == _lineScanMode) return;
                _lineScanMode = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 1, RGBType = RGBType.Red, StartBitIndex = 6, EndBitIndex = 6, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("LineScanMode");
            }
        }

        #endregion

        #region Energy Saving

        private bool _blackScreenEnergySavingEn;

        /// <summary>
        /// Inverted bit: true writes 0 and false writes 1 to register 0 green bit 10. Decoding maps
        /// a 0 bit back to true.
        /// </summary>
        public bool BlackScreenEnergySavingEn {
            get => _blackScreenEnergySavingEn;
            set {
                if (value == _blackScreenEnergySavingEn) return;
                _blackScreenEnergySavingEn = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 0, RGBType = RGBType.Green, StartBitIndex = 10, EndBitIndex = 10, Value = value ? 0 : 1
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("BlackScreenEnergySavingEn");
            }
        }

        private bool _rDynamicEnergySavingEn;

        /// <summary>
        /// Also inverted: enabling dynamic energy saving clears register 4 bit 10 on this channel's
        /// word.
        /// </summary>
        public bool RDynamicEnergySavingEn {
            get => _rDynamicEnergySavingEn;
            set {
                if (value == _rDynamicEnergySavingEn) return;
                _rDynamicEnergySavingEn = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 4, RGBType = RGBType.Red, StartBitIndex = 10, EndBitIndex = 10, Value = value ? 0 : 1
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("RDynamicEnergySavingEn");
            }
        }

        private bool _gDynamicEnergySavingEn;

        public bool GDynamicEnergySavingEn {
            get => _gDynamicEnergySavingEn;
            set {
                if (value == _gDynamicEnergySavingEn) return;
                _gDynamicEnergySavingEn = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 4, RGBType = RGBType.Green, StartBitIndex = 10, EndBitIndex = 10, Value = value ? 0 : 1
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("GDynamicEnergySavingEn");
            }
        }

        private bool _bDynamicEnergySavingEn;

        public bool BDynamicEnergySavingEn {
            get => _bDynamicEnergySavingEn;
            set {
                if (value == _bDynamicEnergySavingEn) return;
                _bDynamicEnergySavingEn = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 4, RGBType = RGBType.Blue, StartBitIndex = 10, EndBitIndex = 10, Value = value ? 0 : 1
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("BDynamicEnergySavingEn");
            }
        }

        #endregion

        #region Low Gray Refreash Muti Enable

        private bool _lowGrayRefreshMutiEn;

        /// <summary>
        /// Register 0 red bit 13, written as 1 when enabled. Unlike the other setters, it also
        /// reports the new value through RegNormalUCPropertyNotify after PropertyChanged.
        /// </summary>
        public bool LowGrayRefreshMutiEn {
            get => _lowGrayRefreshMutiEn;
            set {
                if (_lowGrayRefreshMutiEn == value) return;
                _lowGrayRefreshMutiEn = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 0, RGBType = RGBType.Red, StartBitIndex = 13, EndBitIndex = 13, Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("LowGrayRefreshMutiEn");
                RegNormalUCPropertyNotify?.Invoke(new object[] { _lowGrayRefreshMutiEn });
            }
        }

        #endregion

        #region Gain

        private ushort _rCurrentGain;

        /// <summary>
        /// 7-bit gain, 0 to 127, in register 2 bits 6..0. When sync is on, the other two channels
        /// are set to the same value. The equality guards end the mutual calls: setting R to 50
        /// sets G to 50, G then finds R already 50 and sets B, and B finds both equal. Each channel
        /// notifies once.
        /// </summary>
        public ushort RCurrentGain {
            get { return _rCurrentGain; }
            set {
                if (value == _rCurrentGain)
                    return;
                _rCurrentGain = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 2, RGBType = RGBType.Red, StartBitIndex = 6, EndBitIndex = 0, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("RCurrentGain");
                // With sync on, a sequence of R, G and B assignments ends with all three holding
                // the last assigned value. SetUCPropertyValue and SetGainInfo assign blue last, so
                // blue wins whenever the three differ.
                if (SynAdjustEnable)
                {
                    GCurrentGain = value;
                    BCurrentGain = value;
                }
            }
        }

        private ushort _gCurrentGain;

        public ushort GCurrentGain {
            get { return _gCurrentGain; }
            set {
                if (value == _gCurrentGain)
                    return;
                _gCurrentGain = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 2, RGBType = RGBType.Green, StartBitIndex = 6, EndBitIndex = 0, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("GCurrentGain");
                if (SynAdjustEnable)
                {
                    RCurrentGain = value;
                    BCurrentGain = value;
                }
            }
        }

        private ushort _bCurrentGain;

        public ushort BCurrentGain {
            get { return _bCurrentGain; }
            set {
                if (value == _bCurrentGain)
                    return;
                _bCurrentGain = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 2, RGBType = RGBType.Blue, StartBitIndex = 6, EndBitIndex = 0, Value = value
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("BCurrentGain");
                if (SynAdjustEnable)
                {
                    RCurrentGain = value;
                    GCurrentGain = value;
                }
            }
        }
        #endregion

        #endregion

        #region 其他

        #region 接收卡电流增益参数

        private CurrentGainStepInfo _currentGainStepInfo;

        /// <summary>
        /// Shares its backing field with GainStepInfo. Each property raises only its own name, so
        /// setting one does not notify bindings to the other.
        /// </summary>
        public CurrentGainStepInfo CurrentGainStepInfo {
            get => _currentGainStepInfo;
            set {
                _currentGainStepInfo = value;
                RaisePropertyChanged("CurrentGainStepInfo");
            }
        }

        public CurrentGainStepInfo GainStepInfo {
            get { return _currentGainStepInfo; }
            set {
                _currentGainStepInfo = value;
                RaisePropertyChanged("GainStepInfo");
            }
        }

        #endregion

        #region 同步调整

        private bool synAdjustEnable = false;
        /// <summary>
        /// Read by the three gain setters; changing the flag alone does not align the gains already
        /// stored.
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
            }
        }

        #endregion 

        #endregion

        #endregion

        #region ctor

        /// <summary>
        /// The handler is removed before it is added so this instance stays subscribed exactly once
        /// to the static SwitchLanguage event.
        /// </summary>
        public UC_CFD977B_ND_ExtendViewModel()
        {
            // The default mapping covers 128 steps, matching the 7-bit gain field written by the
            // gain setters.
            GainStepInfo = CreateDefineCurrentGainStepInfo();
            InitOpentestVlotageList();
            InitConstantCurrentInflectionPointList();
            InitCurrentGearList();
            InitLineScanModeList();
            InitHblankingStartList();
            ConstValue.SwitchLanguage -= UpdateLanguage;
            ConstValue.SwitchLanguage += UpdateLanguage;
        }

        /// <summary>
        /// Performs the same detaching as ClearReferences.
        /// </summary>
        ~UC_CFD977B_ND_ExtendViewModel()
        {
            RegNormalUCPropertyNotify = null;
            RegisterList = null;
            UCPropertyNotify = null;
            ListTransfer = null;
            ConstValue.SwitchLanguage -= UpdateLanguage;
        }

        #endregion

        #region 命令

        private RelayCommand _btnSettingDefault;

        /// <summary>
        /// Created on first access and cached. Running it restores defaults into whatever
        /// RegisterList holds at that moment.
        /// </summary>
        public RelayCommand BtnSettingDefault {
            get {
                if (_btnSettingDefault == null)
                {
                    _btnSettingDefault = new RelayCommand(() =>
                    {
                        SetRegisterDefaultValue(RegisterList);
                    });
                }
                return _btnSettingDefault;
            }
        }

        #endregion

        #region 设置界面属性

        /// <summary>
        /// 单个属性设置
        /// </summary>
        /// <param name="register"></param>
        public void SetUCPropertyValue(Register register)
        {
            // Register.Index is 1-based, so an index below 1 is ignored, and index 1 selects case
            // 0.
            if (register == null || register.Index < 1)
                return;
            // Without a register list there is nothing to decode the horizontal fields from, so
            // the call does nothing.
            if (RegisterList == null || RegisterList.Count == 0) return;
            int index = register.Index - 1;
            #region Chip配置属性

            // The horizontal blanking fields are re-read from RegisterList entries 0 and 1 on
            // every call, whichever register was passed, so the list needs at least two entries.
            // For example, RegisterList[0].B = 0x1323 gives bits 7..0 = 35, so the period is 40,
            // and bits 15..8 = 19, so Htime is 20.
            HblankingPeriod = (short)(UIntOperation.GetBitsValue(RegisterList[0].B, 7, 0) + 5);
            Htime = (short)(UIntOperation.GetBitsValue(RegisterList[0].B, 15, 8) + 1);
            Hcurrent = (byte)UIntOperation.GetBitsValue(RegisterList[0].G, 12, 11);
            // The period and Htime are assigned before the end, and the end before the start. Each
            // error flag is computed against whatever values were already assigned at that point.
            HblankingEnd = (short)(UIntOperation.GetBitsValue(RegisterList[1].G, 7, 0) + 1);
            HblankingStart = (byte)UIntOperation.GetBitsValue(RegisterList[1].R, 3, 2);

            // Fields here come from the register passed in, not from RegisterList. An index above
            // 5 matches no case, so only the horizontal fields above are refreshed.
            switch (index)
            {
                case 0:
                    LowGrayRefreshMutiEn = UIntOperation.GetBitsValue(register.R, 13, 13) != 0;
                    // The bit is inverted: a 0 bit means black-screen energy saving is enabled.
                    BlackScreenEnergySavingEn = UIntOperation.GetBitsValue(register.G, 10, 10) == 0;
                    break;
                case 1:
                    OpenTestHangUpEn = UIntOperation.GetBitsValue(register.R, 14, 14) != 0;
                    // Copies the decoded hang-up flag into each listed view model through its
                    // setter, which sends that view model's own register notification.
                    if (ListTransfer != null)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            var uc = ListTransfer[i].UC_Resister;
                            var vm = (UC_CFD977B_ND_ExtendViewModel)uc.DataContext;
                            vm.OpenTestHangUpEn = OpenTestHangUpEn;
                        }
                    }
                    LineScanMode = (byte)UIntOperation.GetBitsValue(register.R, 6, 6);
                    break;
                case 2:
                    RLowAshEnhanceUniformity = (byte)UIntOperation.GetBitsValue(register.R, 15, 14);
                    GLowAshEnhanceUniformity = (byte)UIntOperation.GetBitsValue(register.G, 15, 14);
                    BLowAshEnhanceUniformity = (byte)UIntOperation.GetBitsValue(register.B, 15, 14);

                    RCouplingOptimizeSetting = (byte)UIntOperation.GetBitsValue(register.R, 13, 12);
                    GCouplingOptimizeSetting = (byte)UIntOperation.GetBitsValue(register.G, 13, 12);
                    BCouplingOptimizeSetting = (byte)UIntOperation.GetBitsValue(register.B, 13, 12);

                    RCurrentGear = (byte)UIntOperation.GetBitsValue(register.R, 11, 10);
                    GCurrentGear = (byte)UIntOperation.GetBitsValue(register.G, 11, 10);
                    BCurrentGear = (byte)UIntOperation.GetBitsValue(register.B, 11, 10);

                    ROutputResponseSetting = (byte)UIntOperation.GetBitsValue(register.R, 9, 9);
                    GOutputResponseSetting = (byte)UIntOperation.GetBitsValue(register.G, 9, 9);
                    BOutputResponseSetting = (byte)UIntOperation.GetBitsValue(register.B, 9, 9);

                    RConstantCurrentInflectionPoint = (byte)UIntOperation.GetBitsValue(register.R, 8, 7);
                    GConstantCurrentInflectionPoint = (byte)UIntOperation.GetBitsValue(register.G, 8, 7);
                    BConstantCurrentInflectionPoint = (byte)UIntOperation.GetBitsValue(register.B, 8, 7);

                    // With SynAdjustEnable on, these three assignments leave all channels at the
                    // blue word's gain. For example, R=10, G=20 and B=30 ends as 30 on all three.
                    RCurrentGain = (ushort)UIntOperation.GetBitsValue(register.R, 6, 0);
                    GCurrentGain = (ushort)UIntOperation.GetBitsValue(register.G, 6, 0);
                    BCurrentGain = (ushort)UIntOperation.GetBitsValue(register.B, 6, 0);
                    break;
                case 3:
                    RRowChangeShadowEliminationLevel = (byte)UIntOperation.GetBitsValue(register.R, 15, 12);
                    GRowChangeShadowEliminationLevel = (byte)UIntOperation.GetBitsValue(register.G, 15, 12);
                    BRowChangeShadowEliminationLevel = (byte)UIntOperation.GetBitsValue(register.B, 15, 12);

                    RCouplingShadowEliminationLevel = (byte)UIntOperation.GetBitsValue(register.R, 11, 8);
                    GCouplingShadowEliminationLevel = (byte)UIntOperation.GetBitsValue(register.G, 11, 8);
                    BCouplingShadowEliminationLevel = (byte)UIntOperation.GetBitsValue(register.B, 11, 8);

                    ROpentestVoltage = (byte)UIntOperation.GetBitsValue(register.R, 7, 6);
                    GOpentestVoltage = (byte)UIntOperation.GetBitsValue(register.G, 7, 6);
                    BOpentestVoltage = (byte)UIntOperation.GetBitsValue(register.B, 7, 6);

                    ROpenProtectEnable = UIntOperation.GetBitsValue(register.R, 5, 5) != 0;
                    GOpenProtectEnable = UIntOperation.GetBitsValue(register.G, 5, 5) != 0;
                    BOpenProtectEnable = UIntOperation.GetBitsValue(register.B, 5, 5) != 0;
                    // Open-test voltage and open-protect settings are copied to every view model
                    // in ListTransfer, as the hang-up flag is in case 1.
                    if (ListTransfer != null)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            var uc = ListTransfer[i].UC_Resister;
                            var vm = (UC_CFD977B_ND_ExtendViewModel)uc.DataContext;
                            vm.ROpentestVoltage = ROpentestVoltage;
                            vm.GOpentestVoltage = GOpentestVoltage;
                            vm.BOpentestVoltage = BOpentestVoltage;
                            vm.ROpenProtectEnable = ROpenProtectEnable;
                            vm.GOpenProtectEnable = GOpenProtectEnable;
                            vm.BOpenProtectEnable = BOpenProtectEnable;
                        }
                    }
                    // Adds 1 back to the stored level, so a field of 0 reads as level 1.
                    RLowGrayCompsentionLevel = (byte)(UIntOperation.GetBitsValue(register.R, 4, 0) + 1);
                    GLowGrayCompsentionLevel = (byte)(UIntOperation.GetBitsValue(register.G, 4, 0) + 1);
                    BLowGrayCompsentionLevel = (byte)(UIntOperation.GetBitsValue(register.B, 4, 0) + 1);
                    break;
                case 4:
                    // A stored range of 0 to 3 becomes a displayed range of 1 to 4.
                    RCouplingShadowEmliminationRange = (byte)(UIntOperation.GetBitsValue(register.R, 15, 14) + 1);
                    GCouplingShadowEmliminationRange = (byte)(UIntOperation.GetBitsValue(register.G, 15, 14) + 1);
                    BCouplingShadowEmliminationRange = (byte)(UIntOperation.GetBitsValue(register.B, 15, 14) + 1);

                    RCouplingEliminationMode = (byte)UIntOperation.GetBitsValue(register.R, 13, 13);
                    GCouplingEliminationMode = (byte)UIntOperation.GetBitsValue(register.G, 13, 13);
                    BCouplingEliminationMode = (byte)UIntOperation.GetBitsValue(register.B, 13, 13);

                    RRowChangeEliminationMode = (byte)UIntOperation.GetBitsValue(register.R, 12, 12);
                    GRowChangeEliminationMode = (byte)UIntOperation.GetBitsValue(register.G, 12, 12);
                    BRowChangeEliminationMode = (byte)UIntOperation.GetBitsValue(register.B, 12, 12);

                    RLowGrayCompsentionMode = (byte)UIntOperation.GetBitsValue(register.R, 11, 11);
                    GLowGrayCompsentionMode = (byte)UIntOperation.GetBitsValue(register.G, 11, 11);
                    BLowGrayCompsentionMode = (byte)UIntOperation.GetBitsValue(register.B, 11, 11);

                    // Inverted like the black-screen bit: a 0 bit in bit 10 means dynamic energy
                    // saving is enabled.
                    RDynamicEnergySavingEn = UIntOperation.GetBitsValue(register.R, 10, 10) == 0;
                    GDynamicEnergySavingEn = UIntOperation.GetBitsValue(register.G, 10, 10) == 0;
                    BDynamicEnergySavingEn = UIntOperation.GetBitsValue(register.B, 10, 10) == 0;

                    RPerDriverMode = (byte)UIntOperation.GetBitsValue(register.R, 5, 5);
                    GPerDriverMode = (byte)UIntOperation.GetBitsValue(register.G, 5, 5);
                    BPerDriverMode = (byte)UIntOperation.GetBitsValue(register.B, 5, 5);

                    // Stored 0 to 31 becomes a displayed pre-drive level of 1 to 32.
                    RPreDriveLevel = (byte)(UIntOperation.GetBitsValue(register.R, 4, 0) + 1);
                    GPreDriveLevel = (byte)(UIntOperation.GetBitsValue(register.G, 4, 0) + 1);
                    BPreDriveLevel = (byte)(UIntOperation.GetBitsValue(register.B, 4, 0) + 1);
                    break;
            }
            #endregion
        }

        #endregion

        #region 从接收卡读取数据

        public void UpdateDataFromRecvcard()
        {
        }

        #endregion

        #region 公共方法

        /// <summary>
        /// A null or empty list is ignored, and the previous RegisterList is kept. Otherwise the
        /// list is stored before decoding, because SetUCPropertyValue reads entries 0 and 1 from it
        /// for every register.
        /// </summary>
        public void SetAllRegisterToNormalMode(List<Register> registers)
        {
            if (registers == null || registers.Count == 0)
                return;
            RegisterList = registers;
            foreach (var model in registers)
            {
                // Each decode re-runs the setters, so subscribers receive a notification for every
                // changed field. Fields without an equality guard notify even when unchanged.
                SetUCPropertyValue(model);
            }
        }

        #endregion

        #region 内部方法

        private void InitCurrentGearList()
        {
            // The three channel collections are built separately from the same strings.
            List<string> list = new List<string> { "1", "2", "3", "4" };
            RCurrentGearList = new ObservableCollection<string>(list);
            GCurrentGearList = new ObservableCollection<string>(list);
            BCurrentGearList = new ObservableCollection<string>(list);
        }

        private void InitHblankingStartList()
        {
            // Order matters: position n must equal 2^n*8 for the blanking checks to match the
            // displayed value.
            List<string> list = new List<string> { "8", "16", "32", "64" };
            HblankingStartList = new ObservableCollection<string>(list);
        }

        private void InitConstantCurrentInflectionPointList()
        {
            var comboBoxData = new List<ComboBoxDataSet>();
            // Byte values 0 to 3 are the raw contents of the 2-bit field, and the labels run
            // downward from 0.5V as the value rises.
            comboBoxData.Add(new ComboBoxDataSet("0.5V", (byte)0));
            comboBoxData.Add(new ComboBoxDataSet("0.4V", (byte)1));
            comboBoxData.Add(new ComboBoxDataSet("0.3V", (byte)2));
            comboBoxData.Add(new ComboBoxDataSet("0.2V", (byte)3));
            RConstantCurrentInflectionPointList = new ObservableCollection<ComboBoxDataSet>(comboBoxData);
            GConstantCurrentInflectionPointList = new ObservableCollection<ComboBoxDataSet>(comboBoxData);
            BConstantCurrentInflectionPointList = new ObservableCollection<ComboBoxDataSet>(comboBoxData);
        }

        private void InitOpentestVlotageList()
        {
            // Position in this list is the stored 2-bit voltage code.
            List<string> list = new List<string> { "0.2", "0.4", "0.6", "1.2" };
            ROpentestVlotageList = new ObservableCollection<string>(list);
            GOpentestVlotageList = new ObservableCollection<string>(list);
            BOpentestVlotageList = new ObservableCollection<string>(list);
        }

        private void InitLineScanModeList()
        {
            // Labels are looked up through the language resource with a fallback key. Index 0 is
            // "not enabled" and index 1 is "enabled".
            List<string> list = new List<string>
            {
               LangStrResource.ModeBase.GetLangStrEx("不启用", "Chip_UnEnable"),
               LangStrResource.ModeBase.GetLangStrEx("启用", "Chip_Enable")

            };
            LineScanModeList = new ObservableCollection<string>(list);
        }

        /// <summary>
        /// Runs on SwitchLanguage to rebuild the mode labels in the current language.
        /// </summary>
        private void UpdateLanguage()
        {
            // The mode is saved first and put back directly into the field. This bypasses the
            // setter, so no register notification goes out even if rebinding the new list changed
            // the selection. PropertyChanged then makes bindings re-read the value against the new
            // items.
            var temp= LineScanMode;
            List<string> list = new List<string>
            {
               LangStrResource.ModeBase.GetLangStrEx("不启用", "Chip_UnEnable"),
               LangStrResource.ModeBase.GetLangStrEx("启用", "Chip_Enable")

            };
            LineScanModeList = new ObservableCollection<string>(list);
            _lineScanMode = temp;
            RaisePropertyChanged("LineScanMode");
        }
        #region 创建默认的电流增益信息
        /// <summary>
        /// 创建默认的电流增益信息
        /// </summary>
        /// <returns></returns>
        public CurrentGainStepInfo CreateDefineCurrentGainStepInfo()
        {
            CurrentGainStepInfo info = new CurrentGainStepInfo();
            // One entry per value of the 7-bit gain field, 0 to 127.
            info.TotalStep = 128;
            for (int i = 0; i < info.TotalStep; i++)
            {
                RegistorGainMapping data = new RegistorGainMapping();
                // The seven extracted bits are weighted by their powers of two and added back
                // together, which gives i again. The cast to byte cannot truncate, because i stays
                // below 128.
                byte B6 = (byte)(((byte)i >> 6) & 0x01);
                byte B5 = (byte)(((byte)i >> 5) & 0x01);
                byte B4 = (byte)(((byte)i >> 4) & 0x01);
                byte B3 = (byte)(((byte)i >> 3) & 0x01);
                byte B2 = (byte)(((byte)i >> 2) & 0x01);
                byte B1 = (byte)(((byte)i >> 1) & 0x01);
                byte B0 = (byte)((byte)i & 0x01);
                data.RegistorValue = (byte) i;
                // The gain works out to (i + 1) / 128. For example, i = 0 gives about 0.0078, i =
                // 63 gives 0.5, and i = 127 gives 1.0, so the full register value means unit gain.
                data.CurrentGain = (float) (((B6*1*Math.Pow(2, 6)) + (B5*1*Math.Pow(2, 5)) + (B4*1*Math.Pow(2, 4)) + (B3*1*Math.Pow(2, 3)) + (B2*1*Math.Pow(2, 2)) +
                    (B1*1*Math.Pow(2, 1)) + (B0*1*Math.Pow(2, 0)) + 1.0)/(Math.Pow(2, 7)));
                // Keyed by step number, and each step's RegistorValue equals that same key.
                info.GainStepMapping.Add(i, data);
            }
            return info;
        }
        #endregion

        #region 设置电流增益信息
        /// <summary>
        /// 设置电流增益信息 该步骤需要在公共页面加载之前进行调用
        /// </summary>
        /// <param name="gainInfo"></param>
        public void SetGainInfo(GainInfo gainInfo)
        {
            // A null argument leaves the current gains and sync flag untouched.
            if (gainInfo == null)
                return;

            _gainInfo = gainInfo;
            // The sync flag is applied before the gains so the gain setters see it. With sync on
            // and differing values, all three channels end at BGain.
            SynAdjustEnable = _gainInfo.IsSynAdjust;
            // The values are cast to ushort without range checks. The gain field keeps only bits
            // 6..0, while the property holds the full value.
            RCurrentGain = (ushort)_gainInfo.RGain;
            GCurrentGain = (ushort)_gainInfo.GGain;
            BCurrentGain = (ushort)_gainInfo.BGain;

        }
        #endregion

        #region 获取电流增益信息
        public GainInfo GetGainInfo()
        {
            // The same object is returned on every call and is updated in place, so callers
            // holding an earlier result see the new values.
            if (_gainInfo == null)
            {
                _gainInfo = new GainInfo();
            }
            _gainInfo.IsSynAdjust = SynAdjustEnable;
            _gainInfo.RGain = RCurrentGain;
            _gainInfo.GGain = GCurrentGain;
            _gainInfo.BGain = BCurrentGain;
            // 127 is the largest value the 7-bit gain field can hold, and 0 the smallest.
            _gainInfo.MaxGain = 127;
            _gainInfo.MinGain = 0;
            return _gainInfo;
        }
        #endregion

        #region 都已非默认值 设置为默认值
        private void SetRegisterDefaultValue(List<Register> registers)
        {
            // Logs an error and returns without touching any register when the list is null or
            // empty.
            if (registers == null || registers.Count == 0)
            {
                LogHelper.WriteLog(new MsgInfo { Caption = "5251_ND芯片RegisterList为空", Content = "Function = OnRestoreDefault", ErrLevel = ErrLevel.Error });
                return;
            }
            // The chip type and scan type are taken from the first module of the receiver card's
            // cabinet construction info.
            int chipType = (int)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
            // The default register contents come from the receiver card object returned for this
            // chip type; if none is found, the error is logged and nothing changes.
            var receiver = FourthChipLoader.GetFourthGenerationReceiverCard(ModuleChipTypeHelpher.Parse(chipType));
            if (receiver == null)
            {
                LogHelper.WriteLog(new MsgInfo { Caption = "5251_ND芯片未拿到默认接收卡对象", Content = "Function = SetRegisterDefaultValue", ErrLevel = ErrLevel.Error });
                return;
            }
            // ScanType is converted to the zero-based code written back below. For example, a
            // ScanType of 16 gives 15.
            int scanCode = (int)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType - 1;
            uint gGainValue = UIntOperation.GetBitsValue(registers[0].R, 7, 6);//读取out现有的最大电流
            uint rGainValue = UIntOperation.GetBitsValue(registers[0].R, 15, 14);//读取risetime的现有值
            int vVoltageValue = (int)UIntOperation.GetBitsValue(registers[1].V, 6, 0);//读取vglow现有值
            int vredCurentValue = (int)UIntOperation.GetBitsValue(registers[0].G, 7, 6);//读取温度补偿
            int vredGainValue = (int)UIntOperation.GetBitsValue(registers[0].G, 5, 0);//读取vred现有值
            // The fields read above are captured before this overwrite so they survive the reset.
            var originalValueArray =receiver.ConstData.ChipRegisterGroups;
            // Only as many registers as both lists hold are reset; any extra entries in registers
            // keep their current words.
            int len = Math.Min(registers.Count, originalValueArray.Length);
            for (int i = 0;i< len;i++)
            {
                registers[i].R = originalValueArray[i].Red;
                registers[i].G = originalValueArray[i].Green;
                registers[i].B = originalValueArray[i].Blue;
                registers[i].V = originalValueArray[i].VRed;
            } 
            // Each call writes one bit range using the same channel, index, high-bit, low-bit
            // order as the reads above. This one puts the scan code into register 0 red bits 5..0
            // and the next lines restore the captured fields.
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.Red, 0, 5, 0, (uint)(byte)scanCode);//恢复扫描类型
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.Red, 0, 7, 6, gGainValue);//取出现有的current
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.Red, 0, 15, 14, rGainValue);//取出现有的risetime
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.VRed, 1, 6, 0, (uint)vVoltageValue);//vglow
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.Green, 0, 7, 6, (uint)vredCurentValue);
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.Green, 0, 5, 0, (uint)vredGainValue);//vred
            // Refreshes every displayed field from the restored words. Each changed value goes
            // back out through UCPropertyNotify via the setters.
            foreach (var item in registers)
            {
                SetUCPropertyValue(item);
            }
            // The success message is shown once all words are restored and the display refreshed.
            NovaMessageBox.Show(LangStrResource.ModeBase.GetLangStrEx("恢复默认值成功!", "Chip_RestoreDefaultSuccess"));
        }
        #endregion

        ///<summary>
        /// 清理引用
        ///</summary>
        public void ClearReferences()
        {
            // After clearing, setters still update fields and raise PropertyChanged, but no one
            // receives register notifications. SetUCPropertyValue returns early because
            // RegisterList is null.
            RegNormalUCPropertyNotify = null;
            RegisterList = null;
            UCPropertyNotify = null;
            ListTransfer = null;
            ConstValue.SwitchLanguage -= UpdateLanguage;
        }

        public CurrentGainStepInfo GetGainStepInfo()
        {
            // Returns the same object exposed through GainStepInfo and CurrentGainStepInfo, not a
            // copy.
            return _currentGainStepInfo;
        }

        public DefaultGain GetDefaultGain()
        {
            // Returns a new, default-constructed DefaultGain on every call.
            return new DefaultGain();
        }
        #endregion
    }
}
