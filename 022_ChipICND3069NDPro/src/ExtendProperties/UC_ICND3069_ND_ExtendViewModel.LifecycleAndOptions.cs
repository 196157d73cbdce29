/*
 * Sets up the chip's extended-settings view model and turns its property changes into register
 * updates. The constructor builds the missing gain step tables, the three black screen energy
 * saving option lists and the Iref option list, then subscribes UpdateLanguage to
 * ConstValue.SwitchLanguage. Most setters return early on an unchanged value; otherwise each
 * describes the change as UCPropertyNotifyModel entries (register Index, channel, high and low
 * bit, value), passes them to UCPropertyNotify and then raises PropertyChanged for the bound
 * control. The three error gain setters also write their byte into the shared receiver card's
 * ChipRegisterGroups, and while SynAdjustEnableErr is on, a change to any one of them ends with
 * all three holding the same value. Lookup tables pair codes with positions, and lazily built
 * commands start bad point handling and default restore.
 */
using Chip_ICND3069_ND_Pro.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using ChipCommon.Params;
using Common.Params;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using ICND3069_ND_Helper;
using Newtonsoft.Json;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ChipCommonData;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.PDLayer.Plugins.ChipCommon.Item;
using Nova.PDLayer.Plugins.ChipCommonUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;

namespace Chip_ICND3069_ND_Pro.ExtendProperties
{
    public partial class UC_ICND3069_ND_ExtendViewModel : ViewModelBase, IUCPropertyNotify, IChipCurrentGain
    {
        /// <summary>
        /// 芯片寄存器数据
        /// </summary>
        private readonly ReceiverCard _reciverCard = CommonConstValue.Instance.ReceiverCardInstance;

        /// <summary>
        /// One helper instance lives as long as the view model, and BtnSettingConfig hands it fresh
        /// bad point data each time the command runs.
        /// </summary>
        private readonly GetBadPointHelper _getBadPointHelper = new GetBadPointHelper();

        /// <summary>
        /// These start empty; the constructor and UpdateLanguage replace them with new collections
        /// whose items carry the codes 0, 1 and 2.
        /// </summary>
        private ObservableCollection<ComboBoxDataSet> _blackScreenEnergySavingR_ItemSource = new ObservableCollection<ComboBoxDataSet>();
        private ObservableCollection<ComboBoxDataSet> _blackScreenEnergySavingG_ItemSource = new ObservableCollection<ComboBoxDataSet>();
        private ObservableCollection<ComboBoxDataSet> _blackScreenEnergySavingB_ItemSource = new ObservableCollection<ComboBoxDataSet>();

        public UC_ICND3069_ND_ExtendViewModel()
        {
            // The null checks keep step tables that already exist, so only missing ones are built
            // from the CreateDefine methods.
            if (CurrentGainStepInfo == null)
            {
                CurrentGainStepInfo = CreateDefineCurrentGainStepInfo();
            }
            if (CurrentGainStepInfo2 == null)
            {
                CurrentGainStepInfo2 = CreateDefineCurrentGainStepInfo2();
            }

            BlackScreenEnergySavingR_ItemSource.Clear();
            BlackScreenEnergySavingG_ItemSource.Clear();
            BlackScreenEnergySavingB_ItemSource.Clear();
            // The selected item's Data holds the code 0, 1 or 2, and only the labels come from the
            // language resources, so codes stay the same across languages.
            var tempList = new List<ComboBoxDataSet>
            {
               new ComboBoxDataSet(LangStrResource.ModeBase.GetLangStrEx("效果优先", nameof(LangStrResource.ModeBase.chip_EffectFirst)), 0),
               new ComboBoxDataSet(LangStrResource.ModeBase.GetLangStrEx("性能优先", nameof(LangStrResource.ModeBase.chip_EffectFirst1)), 1),
               new ComboBoxDataSet(LangStrResource.ModeBase.GetLangStrEx("节能优先", nameof(LangStrResource.ModeBase.chip_EffectFirst2)), 2)
            };
            // Each channel gets its own collection built from the same list, so the three combo
            // boxes are not bound to one shared collection object.
            BlackScreenEnergySavingR_ItemSource = new ObservableCollection<ComboBoxDataSet>(tempList);
            BlackScreenEnergySavingG_ItemSource = new ObservableCollection<ComboBoxDataSet>(tempList);
            BlackScreenEnergySavingB_ItemSource = new ObservableCollection<ComboBoxDataSet>(tempList);

            // Code 0 is labelled 0.06 and code 1 is labelled 0.08; the Iref setter later turns
            // code 0 into 110 and any other code into 126.
            var irefList = new List<ComboBoxDataSet>
            {
               new ComboBoxDataSet("0.06", 0),
               new ComboBoxDataSet("0.08", 1)
            };
            IrefGain_ItemSource = new ObservableCollection<ComboBoxDataSet>(irefList);

            // Removing before adding leaves this handler subscribed exactly once, even if it was
            // already attached.
            ConstValue.SwitchLanguage -= UpdateLanguage;
            ConstValue.SwitchLanguage += UpdateLanguage;
        }

        /// <summary>
        /// Releases the same references as ClearReferences if the object is finalized without that
        /// method having been called.
        /// </summary>
        ~UC_ICND3069_ND_ExtendViewModel()
        {
            RegisterList = null;
            UCPropertyNotify = null;
            ListTransfer = null;
            ConstValue.SwitchLanguage -= UpdateLanguage;
        }

        /// <summary>
        /// Call this when the view is torn down. With UCPropertyNotify null, the setters' ?.Invoke
        /// calls send nothing, but RegisterList is also null, and BtnSettingDefault passes it on.
        /// </summary>
        public void ClearReferences()
        {
            RegisterList = null;
            UCPropertyNotify = null;
            ListTransfer = null;
            ConstValue.SwitchLanguage -= UpdateLanguage;
        }

        #region 黑屏节能调整需求映射
        /// <summary>
        /// 更新语言集
        /// </summary>
        private void UpdateLanguage()
        {
            // The current codes are saved first because the lists are about to be rebuilt with
            // labels in the new language, and the selections must be put back afterwards.
            var backEnergySavingR = BlackEnergySavingR;
            var backEnergySavingG = BlackEnergySavingG;
            var backEnergySavingB = BlackEnergySavingB;

            BlackScreenEnergySavingR_ItemSource.Clear();
            BlackScreenEnergySavingG_ItemSource.Clear();
            BlackScreenEnergySavingB_ItemSource.Clear();
            var tempList = new List<ComboBoxDataSet>
            {
               new ComboBoxDataSet(LangStrResource.ModeBase.GetLangStrEx("效果优先", nameof(LangStrResource.ModeBase.chip_EffectFirst)), 0),
               new ComboBoxDataSet(LangStrResource.ModeBase.GetLangStrEx("性能优先", nameof(LangStrResource.ModeBase.chip_EffectFirst1)), 1),
               new ComboBoxDataSet(LangStrResource.ModeBase.GetLangStrEx("节能优先", nameof(LangStrResource.ModeBase.chip_EffectFirst2)), 2)
            };
            BlackScreenEnergySavingR_ItemSource = new ObservableCollection<ComboBoxDataSet>(tempList);
            BlackScreenEnergySavingG_ItemSource = new ObservableCollection<ComboBoxDataSet>(tempList);
            BlackScreenEnergySavingB_ItemSource = new ObservableCollection<ComboBoxDataSet>(tempList);

            // The backing fields are written directly, so restoring a selection does not run the
            // property setters. A saved code found among the item Data values is kept, and
            // anything else falls back to 0 through ?? 0. Example: a saved 2 matches the item with
            // Data 2 and stays 2, while a saved 7 matches nothing and becomes 0.
            _blackEnergySavingR = (byte)(int)(BlackScreenEnergySavingR_ItemSource.FirstOrDefault(x => Convert.ToInt32(x.Data) == backEnergySavingR)?.Data ?? 0);
            _blackEnergySavingG = (byte)(int)(BlackScreenEnergySavingR_ItemSource.FirstOrDefault(x => Convert.ToInt32(x.Data) == backEnergySavingG)?.Data ?? 0);
            _blackEnergySavingB = (byte)(int)(BlackScreenEnergySavingR_ItemSource.FirstOrDefault(x => Convert.ToInt32(x.Data) == backEnergySavingB)?.Data ?? 0);

            // Raising the notifications afterwards lets the bound combo boxes find their item
            // again in the rebuilt lists.
            RaisePropertyChanged(() => BlackEnergySavingR);
            RaisePropertyChanged(() => BlackEnergySavingG);
            RaisePropertyChanged(() => BlackEnergySavingB);
        }
        #endregion

        /// <summary>
        /// Red error gain byte: it is reported as Index 2 on the V channel, bits 15 to 8, and also
        /// written into register group 2's VRed. Green and blue use Index and group 3 and 4 with
        /// the same bits.
        /// </summary>
        public byte RCurrentGainErr
        {
            get => _rCurrentGainErr;
            set
            {
                // This guard also ends the sync chain below: once a channel already holds the
                // value, setting it again returns here instead of recursing.
                if (value == _rCurrentGainErr)
                {
                    return;
                }
                _rCurrentGainErr = value;
                List<UCPropertyNotifyModel> lstModel = new List<UCPropertyNotifyModel>();
                lstModel.Add(new UCPropertyNotifyModel()
                {
                    Index = 2,
                    RGBType = RGBType.V,
                    StartBitIndex = 15,
                    EndBitIndex = 8,
                    Value = value
                });

                // Listeners are told first, then the UI, and last the receiver card taken from
                // CommonConstValue, whose register groups other code reading that instance also
                // sees.
                UCPropertyNotify?.Invoke(lstModel);
                RaisePropertyChanged(() => RCurrentGainErr);
                // UIntOperation.SetBitsValue places the byte into bits 15 to 8 of group 2's VRed,
                // and the result is stored back into the same group.
                _reciverCard.ConstData.ChipRegisterGroups[2].VRed =
                    UIntOperation.SetBitsValue(_reciverCard.ConstData.ChipRegisterGroups[2].VRed, 15, 8, value);

                // With sync on, the red value is copied to green and blue, and each of those
                // setters notifies and writes its own register group.
                switch (_synAdjustEnableErr)
                {
                    case true:
                        GCurrentGainErr = value;
                        BCurrentGainErr = value;
                        break;
                }
            }
        }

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

                List<UCPropertyNotifyModel> lstModel = new List<UCPropertyNotifyModel>();
                lstModel.Add(new UCPropertyNotifyModel()
                {
                    Index = 3,
                    RGBType = RGBType.V,
                    StartBitIndex = 15,
                    EndBitIndex = 8,
                    Value = value
                });

                UCPropertyNotify?.Invoke(lstModel);
                RaisePropertyChanged(() => GCurrentGainErr);
                _reciverCard.ConstData.ChipRegisterGroups[3].VRed =
                    UIntOperation.SetBitsValue(_reciverCard.ConstData.ChipRegisterGroups[3].VRed, 15, 8, value);

                // With sync on, setting green again is stopped by the guard, and blue is brought
                // to the same value.
                switch (_synAdjustEnableErr)
                {
                    case true:
                        GCurrentGainErr = value;
                        BCurrentGainErr = value;
                        break;
                }
            }
        }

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

                List<UCPropertyNotifyModel> lstModel = new List<UCPropertyNotifyModel>();
                lstModel.Add(new UCPropertyNotifyModel()
                {
                    Index = 4,
                    RGBType = RGBType.V,
                    StartBitIndex = 15,
                    EndBitIndex = 8,
                    Value = value
                });

                UCPropertyNotify?.Invoke(lstModel);
                RaisePropertyChanged(() => BCurrentGainErr);
                _reciverCard.ConstData.ChipRegisterGroups[4].VRed =
                    UIntOperation.SetBitsValue(_reciverCard.ConstData.ChipRegisterGroups[4].VRed, 15, 8, value);

                // With sync on, green is set to this value; green's own sync step then sets blue,
                // which already matches and returns at the guard.
                switch (_synAdjustEnableErr)
                {
                    case true:
                        GCurrentGainErr = value;
                        BCurrentGainErr = value;
                        break;
                }
            }
        }


        /// <summary>
        /// Decides whether a change to one error gain channel is copied to the others; its setter
        /// also reports the flag as bit 1 of Index 0 on the V channel.
        /// </summary>
        private bool _synAdjustEnableErr = false;

        public bool SynAdjustEnableErr
        {
            get { return _synAdjustEnableErr; }
            set
            {
                // This setter has no equality guard, so every assignment notifies listeners, even
                // when the value has not changed.
                _synAdjustEnableErr = value;
                List<UCPropertyNotifyModel> lstModel = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 0,
                        RGBType = RGBType.V,
                        StartBitIndex = 1,
                        EndBitIndex = 1,
                        Value =value?1:0
                    }
                };

                UCPropertyNotify?.Invoke(lstModel);
                RaisePropertyChanged(() => SynAdjustEnableErr);
            }
        }

        /// <summary>
        /// Holds the list code from IrefGain_ItemSource, not the register value: code 0 sends 110,
        /// and any other code sends 126 into bits 7 to 0 of Index 23. Example: choosing the 0.08
        /// item (code 1) sends 126.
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
                List<UCPropertyNotifyModel> lstModel = new List<UCPropertyNotifyModel>();
                var rgbType = (int)RGBType.Others;
                lstModel.Add(new UCPropertyNotifyModel()
                {
                    Index = 23,
                    RGBType = (RGBType)rgbType,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = value == 0 ? 110 : 126
                });
                UCPropertyNotify?.Invoke(lstModel);
                RaisePropertyChanged(() => Iref);
            }
        }
        /// <summary>
        /// 在线插拔模组
        /// </summary>
        public bool OpenHotSwapProtect
        {
            get => _openHotSwapProtect;
            set
            {
                if (value == _openHotSwapProtect)
                {
                    return;
                }
                _openHotSwapProtect = value;
                List<UCPropertyNotifyModel> lstModel = new List<UCPropertyNotifyModel>();
                var rgbType = (int)RGBType.Others;
                // This flag shares Index 18 with EnableToRemoveBadPoints; this one uses bit 2 and
                // that one bit 1, so each notification names only its own bit.
                lstModel.Add(new UCPropertyNotifyModel()
                {
                    Index = 18,
                    RGBType = (RGBType)rgbType,
                    StartBitIndex = 2,
                    EndBitIndex = 2,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(lstModel);
                RaisePropertyChanged(() => OpenHotSwapProtect);
            }
        }
        /// <summary>
        /// 自动剔除坏点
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
                List<UCPropertyNotifyModel> lstModel = new List<UCPropertyNotifyModel>();
                var rgbType = (int)RGBType.Others;
                // Bit 1 of Index 18 in the Others group, sent as 1 for on and 0 for off.
                lstModel.Add(new UCPropertyNotifyModel()
                {
                    Index = 18,
                    RGBType = (RGBType)rgbType,
                    StartBitIndex = 1,
                    EndBitIndex = 1,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(lstModel);
                RaisePropertyChanged(() => EnableToRemoveBadPoints);
            }
        }

        /// <summary>
        /// 自动补偿横开路改善
        /// </summary>
        public bool HorizontalStripesImproveEn
        {
            get => _horizontalStripesImproveEn;
            set
            {
                if (_horizontalStripesImproveEn == value)
                {
                    return;
                }
                _horizontalStripesImproveEn = value;
                List<UCPropertyNotifyModel> lstModel = new List<UCPropertyNotifyModel>();
                var rgbType = (int)RGBType.Others;
                // A single bit, 6 of Index 17 in the Others group, sent as 1 for on and 0 for off.
                lstModel.Add(new UCPropertyNotifyModel()
                {
                    Index = 17,
                    RGBType = (RGBType)rgbType,
                    StartBitIndex = 6,
                    EndBitIndex = 6,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(lstModel);
                RaisePropertyChanged(() => HorizontalStripesImproveEn);
            }
        }

        /// <summary>
        /// 横开路改善
        /// </summary>
        public bool CouplingToAdjustTimeEnR
        {
            get => _couplingToAdjustTimeEnR;
            set
            {
                if (value == _couplingToAdjustTimeEnR)
                {
                    return;
                }
                _couplingToAdjustTimeEnR = value;
                List<UCPropertyNotifyModel> lstModel = new List<UCPropertyNotifyModel>();
                var rgbType = (int)RGBType.R;
                // The R, G and B coupling flags all name Index 29, bit 6, so only RGBType keeps
                // the three channel settings apart.
                lstModel.Add(new UCPropertyNotifyModel()
                {
                    Index = 29,
                    RGBType = (RGBType)rgbType,
                    StartBitIndex = 6,
                    EndBitIndex = 6,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(lstModel);
                RaisePropertyChanged(() => CouplingToAdjustTimeEnR);
            }
        }

        public bool CouplingToAdjustTimeEnG
        {
            get => _couplingToAdjustTimeEnG;
            set
            {
                if (value == _couplingToAdjustTimeEnG)
                {
                    return;
                }
                _couplingToAdjustTimeEnG = value;
                List<UCPropertyNotifyModel> lstModel = new List<UCPropertyNotifyModel>();
                var rgbType = (int)RGBType.G;
                lstModel.Add(new UCPropertyNotifyModel()
                {
                    Index = 29,
                    RGBType = (RGBType)rgbType,
                    StartBitIndex = 6,
                    EndBitIndex = 6,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(lstModel);
                RaisePropertyChanged(() => CouplingToAdjustTimeEnG);
            }
        }

        public bool CouplingToAdjustTimeEnB
        {
            get => _couplingToAdjustTimeEnB;
            set
            {
                if (value == _couplingToAdjustTimeEnB)
                {
                    return;
                }
                _couplingToAdjustTimeEnB = value;
                List<UCPropertyNotifyModel> lstModel = new List<UCPropertyNotifyModel>();
                var rgbType = (int)RGBType.B;
                lstModel.Add(new UCPropertyNotifyModel()
                {
                    Index = 29,
                    RGBType = (RGBType)rgbType,
                    StartBitIndex = 6,
                    EndBitIndex = 6,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(lstModel);
                RaisePropertyChanged(() => CouplingToAdjustTimeEnB);
            }
        }

        /// <summary>
        /// 横开路改善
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
                List<UCPropertyNotifyModel> lstModel = new List<UCPropertyNotifyModel>();
                var rgbType = (int)RGBType.R;
                // Follows the same pattern as the coupling flags, but at Index 7, bit 7, with one
                // notification for each of the channels R, G and B.
                lstModel.Add(new UCPropertyNotifyModel()
                {
                    Index = 7,
                    RGBType = (RGBType)rgbType,
                    StartBitIndex = 7,
                    EndBitIndex = 7,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(lstModel);
                RaisePropertyChanged(() => RCrossOptimization);
            }
        }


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
                List<UCPropertyNotifyModel> lstModel = new List<UCPropertyNotifyModel>();
                var rgbType = (int)RGBType.G;
                lstModel.Add(new UCPropertyNotifyModel()
                {
                    Index = 7,
                    RGBType = (RGBType)rgbType,
                    StartBitIndex = 7,
                    EndBitIndex = 7,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(lstModel);
                RaisePropertyChanged(() => GCrossOptimization);
            }
        }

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
                List<UCPropertyNotifyModel> lstModel = new List<UCPropertyNotifyModel>();
                var rgbType = (int)RGBType.B;
                lstModel.Add(new UCPropertyNotifyModel()
                {
                    Index = 7,
                    RGBType = (RGBType)rgbType,
                    StartBitIndex = 7,
                    EndBitIndex = 7,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(lstModel);
                RaisePropertyChanged(() => BCrossOptimization);
            }
        }

        #region 条数模式映射
        /// <summary>
        /// 条数模式映射表
        /// </summary>
        private readonly Dictionary<byte, byte> mapping = new Dictionary<byte, byte>
        {
            [0x00] = 0x00,
            [0x02] = 0x01,
            [0x04] = 0x02,
            [0x03] = 0x03,
            [0x05] = 0x04,
            [0x07] = 0x05,
        };
        /// <summary>
        /// Turns a position back into a code: index i gives the code whose entry in mapping is i.
        /// Example: mapping[0x04] is 0x02 and reverseMapping[2] is 0x04. The codes are not in
        /// ascending order, because 0x04 sits before 0x03.
        /// </summary>
        private readonly byte[] reverseMapping = new byte[] { 0x00, 0x02, 0x04, 0x03, 0x05, 0x07 };
        #endregion
        #region 斜组电流调整需求
        /// <summary>
        /// Maps the codes 0x3, 0x4 and 0x5 to 0x1, 0x2 and 0x3. Any other key is absent, and the
        /// Dictionary indexer throws KeyNotFoundException for an absent key.
        /// </summary>
        private readonly Dictionary<byte, byte> ElectricityAmendRmapping = new Dictionary<byte, byte>
        {
            [0x3] = 0x1,
            [0x4] = 0x2,
            [0x5] = 0x3,
        };
        /// <summary>
        /// Indexed by position: positions 0 and 1 give 0x00, and positions 2 to 5 give 0x04 to
        /// 0x07.
        /// </summary>
        private readonly byte[] reverseMapping0x10 = new byte[] { 0x00, 0x00, 0x04, 0x05, 0x06, 0x07 };
        #endregion

        /// <summary>
        /// Position 1 gives 0x01, and every other position gives 0x00.
        /// </summary>
        private readonly byte[] reverseMapping0x17 = new byte[] { 0x00, 0x01, 0x00, 0x00, 0x00, 0x00 };

        #region 坏点检测相关
        /// <summary>
        /// 坏点检测
        /// </summary>
        public RelayCommand BtnSettingConfig
        {
            get
            {
                // The command is built on first read and cached in its backing field, so each
                // later read returns the same instance.
                if (_btnSettingConfig != null) return _btnSettingConfig;
                _btnSettingConfig = new RelayCommand(() =>
                {
                    // ChipHelper.GetBadPoint is called each time the command runs, so the helper
                    // gets current data rather than a value captured when the command was built.
                    _getBadPointHelper.OnButtonSetConfig(ChipHelper.GetBadPoint());
                });
                return _btnSettingConfig;
            }
        }

        /// <summary>
        /// 点击解除(满屏常亮)
        /// </summary>
        public RelayCommand ClickFailureLEDEliminationEn
        {
            get
            {
                // Built lazily and cached in the same way as BtnSettingConfig.
                if (_clickFailureLEDEliminationEn != null) return _clickFailureLEDEliminationEn;
                _clickFailureLEDEliminationEn = new RelayCommand(() =>
                {
                    OnUnSetConfig();
                });
                return _clickFailureLEDEliminationEn;
            }
        }
        #endregion

        #region 校正数据读取
        #region 默认值
        /// <summary>
        /// 默认值
        /// </summary>
        public RelayCommand BtnSettingDefault
        {
            get
            {
                // Built lazily and cached in the same way as the other commands.
                if (_btnSettingDefault != null) return _btnSettingDefault;
                _btnSettingDefault = new RelayCommand(() =>
                {
                    // RegisterList is read when the command runs, not when it is built, so the
                    // command uses whatever list is assigned at that moment.
                    SetRegisterDefaultValue(RegisterList);
                });
                return _btnSettingDefault;
            }
        }
        #endregion

        #endregion
    }
}
