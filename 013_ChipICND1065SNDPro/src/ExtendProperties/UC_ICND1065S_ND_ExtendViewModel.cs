/*
 * Serves as the view model for a chip's extended settings panel. It unpacks packed register bit
 * fields into bindable per-color properties and packs edits back into bit-field write requests.
 * Loading goes through SetAllRegisterToNormalMode, which stores the register list, derives the
 * energy modes from registers 13 and 24, and passes each register to SetUCPropertyValue, where the
 * 1-based register index picks the fields to unpack. Each setter describes its write as register
 * index, color channel and bit range, hands it to the UCPropertyNotify callback and raises
 * PropertyChanged. Some values are also mirrored into other panels' view models or into the shared
 * receiver card, and two commands send data to the scan board or restore default registers.
 */
using Controls.MessageBox;
using System;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Chip_ICND1065S_ND_Pro.SupportFrequency;
using System.Windows.Controls;
using Nova.DMLayer.Object.ChipCommonData;
using Nova.DMLayer.Object.CommonData.Advengine;
using Nova.DMLayer.Object.Console;
using Nova.DMLayer.Object.CommonData.ControlApi;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Object.XxController;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;


using LangStrResource;

using Nova.SILayer.HardwareWrapper.ScreenCommunication;
using Common.Log;
using System.Threading;
using Nova.DMLayer.Object;
using SI.ControllerMode.Equipment;
using ProtocalLibComomon;
using ThirdGenProtocolLib;
using Nova.PDLayer.Plugins.ChipsLoader;
using Nova.DMLayer.Object.UcsControl;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.DMLayer.Object.RegEditor;
using Common.Params;
using System.Windows;
using Nova.Base.SplashToWPF;
using ScanBoardAccessor;

namespace Chip_ICND1065S_ND_Pro.ExtendProperties
{
    /// <summary>
    /// Implements IUCPropertyNotify and IChipCurrentGain. Every entry in ListTransfer must be a
    /// UserControl whose DataContext is of this same type, because SetUCPropertyValue casts that
    /// DataContext directly and an entry of any other type throws InvalidCastException. State lives
    /// in the backing fields below, and the register list is only read, never owned: it comes in
    /// through SetAllRegisterToNormalMode or from the caller.
    /// </summary>
    public class UC_ICND1065S_ND_ExtendViewModel : ViewModelBase, IUCPropertyNotify, IChipCurrentGain
    {
        #region IUCPropertyNotify Member
        /// <summary>
        /// UcPropertyValue Set Model
        /// </summary>
        public List<Register> RegisterList { get; set; }
        /// <summary>
        /// Receives every register write a setter produces. Each call passes a list of models
        /// giving the 0-based register index, the color channel, the high and low bit of the field,
        /// and the raw value. Setters invoke it with the null-conditional operator, so with no
        /// callback attached an edit only updates the field and raises PropertyChanged.
        /// </summary>
        public Action<List<UCPropertyNotifyModel>> UCPropertyNotify { get; set; }
        /// <summary>
        /// Holds the other panels that share a few flags. SetUCPropertyValue copies the
        /// gain-cascade sync flag, the three cascade bytes and the LED elimination flag into each
        /// entry's view model. When this is null, nothing is copied.
        /// </summary>
        public List<RegisterModel> ListTransfer { get; set; }

        #endregion

        /// <summary>
        /// Holds the receiver card singleton for the life of this view model. The three cascade
        /// setters write their value into the low byte of ChipRegisterGroups[2..4].VRed here, in
        /// addition to notifying the panel.
        /// </summary>
        private readonly ReceiverCard _reciverCard = CommonConstValue.Instance.ReceiverCardInstance;
        /// <summary>
        /// Used only by BtnSettingConfig, which calls its OnButtonSetConfig with
        /// ChipHelper.GetBadPoint() and a null second argument.
        /// </summary>
        private readonly GetBadPointHelper _getBadPointHelper = new GetBadPointHelper();

        #region Chip_ICND1065S_ND_Pro Properties


        /// <summary>
        /// Gain step table returned by GetGainStepInfo. The constructor fills it from
        /// CreateDefineCurrentGainStepInfo.
        /// </summary>
        [JsonIgnore] private CurrentGainStepInfo _currentGainStepInfo;
        public CurrentGainStepInfo CurrentGainStepInfo
        {
            set
            {
                _currentGainStepInfo = value;
                RaisePropertyChanged(() => CurrentGainStepInfo);
            }
            get
            {
                return _currentGainStepInfo;
            }
        }
        /// <summary>
        /// A second table, built the same way by the constructor. GetGainStepInfo never returns it,
        /// so it is reachable only through this property.
        /// </summary>
        private CurrentGainStepInfo _CurrentGainStepInfo2;
        public CurrentGainStepInfo CurrentGainStepInfo2
        {
            set
            {
                _CurrentGainStepInfo2 = value;
                RaisePropertyChanged(() => CurrentGainStepInfo2);
            }
            get
            {
                return _CurrentGainStepInfo2;
            }
        }
        /// <summary>
        /// Holds the last object passed to SetGainInfo, or the one GetGainInfo creates. GetGainInfo
        /// refreshes this same instance and returns it, so a caller that kept an earlier result
        /// sees it change on later calls.
        /// </summary>
        private GainInfo _gainInfo = null;

        /// <summary>
        /// Each backing field holds the UI value, which can differ from the raw register bits. For
        /// example, shadow levels are stored here non-inverted but written to the register
        /// inverted. All fields start at zero until registers are loaded.
        /// </summary>
        private byte _rShadowEliminationLevel = 0;
        private byte _gShadowEliminationLevel = 0;
        private byte _bShadowEliminationLevel = 0;
        private byte _rShadowEliminationTime = 0;
        private byte _gShadowEliminationTime = 0;
        private byte _bShadowEliminationTime = 0;
        private byte _rLowAshUniformity = 0;

        /// <summary>
        /// First-sweep dark compensation is split across two registers. High holds bits 5..4 of
        /// register 15 and Low holds bits 7..5 of register 16. The combined property is High
        /// &lt;&lt; 3 | Low, giving a 5-bit total of 0..31.
        /// </summary>
        private byte _rTheFirstSweepDarkCompensationHigh = 0;
        private byte _rTheFirstSweepDarkCompensationLow = 0;
        private byte _gTheFirstSweepDarkCompensationHigh = 0;
        private byte _gTheFirstSweepDarkCompensationLow = 0;
        private byte _bTheFirstSweepDarkCompensationHigh = 0;
        private byte _bTheFirstSweepDarkCompensationLow = 0;


        /// <summary>
        /// Five-bit times taken from bits 4..0 of register 8, one per color.
        /// </summary>
        private byte _rLowGrayFirstLineDarkCompsentionTime = 0;
        private byte _gLowGrayFirstLineDarkCompsentionTime = 0;
        private byte _bLowGrayFirstLineDarkCompsentionTime = 0;

        /// <summary>
        /// Slow-open levels use the 1..8 scale of RegValueToSlowlyOpening, so the starting value is
        /// 1 (register code 0) rather than zero. The slow-open flags start true.
        /// </summary>
        private byte _rSlowlyOpen = 1;
        private byte _gSlowlyOpen = 1;
        private byte _bSlowlyOpen = 1;
        private bool _rSlowlyOpenEn = true; 
        private bool _gSlowlyOpenEn = true; 
        private bool _bSlowlyOpenEn = true;

        /// <summary>
        /// Low-gray even-line compensation. High is bits 5..4 of register 9 and Low is bits 3..1 of
        /// register 24. The combined field is High &lt;&lt; 3 | Low, rebuilt from RegisterList by
        /// the High and Low setters.
        /// </summary>
        private byte _rLowAshColorCompensation = 0;
        private byte _rLowAshColorCompensationLow = 0;
        private byte _rLowAshColorCompensationHigh = 0;
        private byte _gLowAshColorCompensation = 0;
        private byte _gLowAshColorCompensationLow = 0;
        private byte _gLowAshColorCompensationHigh = 0;
        private byte _bLowAshColorCompensation = 0;
        private byte _bLowAshColorCompensationLow = 0;
        private byte _bLowAshColorCompensationHigh = 0;
        /// <summary>
        /// Caches the limit for the first coupling optimisation. It is refreshed from
        /// RegisterList[5].R on every read of MaxCoupling, and the CouplingOptimizationFirst
        /// setters compare against it.
        /// </summary>
        private int _maxCoupling = 0;

        /// <summary>
        /// Bits 7..0 of register 6 per color, capped at the coupling limit whenever they are set.
        /// </summary>
        private byte _rCouplingOptimizationFirst = 0;
        private byte _gCouplingOptimizationFirst = 0;
        private byte _bCouplingOptimizationFirst = 0;

        /// <summary>
        /// Bits 4..0 of register 21 per color, with the matching enable flags in bit 1 of register
        /// 23.
        /// </summary>
        private byte _rCouplingOptimizationSecond = 0;
        private byte _gCouplingOptimizationSecond = 0;
        private byte _bCouplingOptimizationSecond = 0;
        private bool _rCouplingOptimizationSecondEnable;
        private bool _gCouplingOptimizationSecondEnable;
        private bool _bCouplingOptimizationSecondEnable;

       

        /// <summary>
        /// Bit 0 of register 0. While true, a change to any one of the red, green or blue current
        /// gains is copied to the other two.
        /// </summary>
        private bool synAdjustEnable = false;

        /// <summary>
        /// Bit 1 of register 0. While true, a change to one cascade byte is copied to the other
        /// two.
        /// </summary>
        private bool _synAdjustEnableErr = false;





        /// <summary>
        /// The knee voltage lists show "1" to "4". The selected index 0..3 is written unchanged
        /// into bits 3..2 of register 18.
        /// </summary>
        private ObservableCollection<string> _rKneeVoltageItemList = null;
        private int _selectedRKneeVoltage = 0;
        private ObservableCollection<string> _gKneeVoltageItemList = null;
        private int _selectedGKneeVoltage = 0;
        private ObservableCollection<string> _bKneeVoltageItemList = null;
        private int _selectedBKneeVoltage = 0;



        /// <summary>
        /// Three localized energy mode names per color. The selected index 0, 1 or 2 is encoded in
        /// bits 4 and 2 of register 13 and bit 7 of register 24.
        /// </summary>
        private ObservableCollection<string> _rBlackScreenEnergyList = null;
        private int _rSelectedEnergyMode = 0;

        private ObservableCollection<string> _gBlackScreenEnergyList = null;
        private int _gSelectedEnergyMode = 0;

        private ObservableCollection<string> _bBlackScreenEnergyList = null;
        private int _bSelectedEnergyMode = 0;

       

        /// <summary>
        /// Written to bit 7 of registers 2, 3, 11 and 12 for all colors. On load it is read back
        /// only from bit 7 of register 2's red value.
        /// </summary>
        private bool _testGainEnable = false;

        /// <summary>
        /// Bit 1 of register 14, written for all colors at once.
        /// </summary>
        private bool _failureLEDEliminationEn = false;

        /// <summary>
        /// Current gains in UI units. CurrentGainToRegValue converts them before they reach bits
        /// 7..0 of register 17.
        /// </summary>
        private ushort _rCurrentGain = 0;
        private ushort _gCurrentGain = 0;
        private ushort _bCurrentGain = 0;

        /// <summary>
        /// Cascade bytes held in the V value of registers 2, 3 and 4.
        /// </summary>
        private byte _rCurrentGainErr = 0;
        private byte _gCurrentGainErr = 0;
        private byte _bCurrentGainErr = 0;






        #endregion
        /// <summary>
        /// Both step tables are always null at this point, since nothing assigns them before the
        /// constructor body, so both get built. Removing the language handler before adding it
        /// leaves at most one subscription for this instance.
        /// </summary>
        public UC_ICND1065S_ND_ExtendViewModel()
        {
            if (CurrentGainStepInfo == null)
            {
                CurrentGainStepInfo = CreateDefineCurrentGainStepInfo();
            }

            if (CurrentGainStepInfo2 == null)
            {
                CurrentGainStepInfo2 = CreateDefineCurrentGainStepInfo();
            }

            // Builds the localized energy mode names and the four knee voltage items.
            // UpdateLanguage later rebuilds only the energy lists, because the knee items are
            // plain digits that do not depend on language.
            InitBlackScreenModeList();

            InitKneeVoltageItemList();

            ConstValue.SwitchLanguage -= UpdateLanguage;
            ConstValue.SwitchLanguage += UpdateLanguage;
        }

        /// <summary>
        /// Drops the interface references and detaches the language handler. ClearReferences does
        /// the same work when called directly.
        /// </summary>
        ~UC_ICND1065S_ND_ExtendViewModel()
        {
            RegisterList = null;
            UCPropertyNotify = null;
            ListTransfer = null;

            ConstValue.SwitchLanguage -= UpdateLanguage;
        }
        /// <summary>
        /// Runs on each language switch. The three selected indexes are captured before the lists
        /// are replaced and assigned back afterwards, so any index pushed through the setters while
        /// the lists are swapped is overwritten with the earlier choice. If the restored index
        /// equals the current field, the setter returns without sending a write.
        /// </summary>
        private void UpdateLanguage()
        {
            int tempR = RSelectedEnergyMode;
            int tempG = GSelectedEnergyMode;
            int tempB = BSelectedEnergyMode;
            InitBlackScreenModeList();
            RSelectedEnergyMode = tempR;
            GSelectedEnergyMode = tempG;
            BSelectedEnergyMode = tempB;

        }


        /// <summary>
        /// ChipConfigButton
        /// </summary>
        #region BtnSettingConfig

        private RelayCommand _btnSettingConfig;
        public RelayCommand BtnSettingConfig
        {
            get
            {
                // Created on first read and cached in its field, as with the other commands.
                // Bindings that read the property more than once get the same command.
                return _btnSettingConfig ?? (_btnSettingConfig = new RelayCommand(() =>
                {
                    _getBadPointHelper.OnButtonSetConfig(ChipHelper.GetBadPoint(), null);
                }));
            }
        }
        private RelayCommand _clickFailureLEDEliminationEn;
        public RelayCommand ClickFailureLEDEliminationEn
        {
            get
            {
                // Runs OnUnSetConfig, which pushes every register group of the selected chip, then
                // the current FailureLEDEliminationEn choice, to the scan board.
                return _clickFailureLEDEliminationEn ?? (_clickFailureLEDEliminationEn = new RelayCommand(OnUnSetConfig));
            }
        }


        #endregion

        /// <summary>
        /// ChipDefaultButton 
        /// </summary>
        #region BtnSettingDefault

        private RelayCommand _btnSettingDefault;
        public RelayCommand BtnSettingDefault
        {
            get
            {
                // Restores defaults into the list last stored in RegisterList. With no list
                // loaded, SetRegisterDefaultValue logs the problem and returns without changes.
                return _btnSettingDefault ?? (_btnSettingDefault = new RelayCommand(() =>
                {
                    SetRegisterDefaultValue(RegisterList);
                }));
            }
        }

        #endregion

        #region 更新


        /// <summary>
        /// Unpacks one register into the properties it feeds. register.Index is 1-based, while the
        /// switch cases and notify indexes are 0-based, so a register with Index 18 lands in case
        /// 17, the current gains. Values are assigned through the public setters, so each changed
        /// value is also sent back out through UCPropertyNotify. Values equal to the current field
        /// are stopped by the setters' equality checks, except in the few setters that have none.
        /// </summary>
        public void SetUCPropertyValue(Register register)
        {
            // Nothing happens until a register list is set. SetAllRegisterToNormalMode stores the
            // list before calling in here.
            if (RegisterList == null || register == null)
                return;


            // An index below 1 would map to a negative case, so it is ignored. Past this point the
            // coupling limit is reread from RegisterList[5].R on every call, so RegisterList must
            // hold at least six entries.
            if (register.Index < 1)
            {
                return;
            }

            //index 与ucproperty的对应解析 

            MaxCoupling = (int)UIntOperation.GetBitsValue(RegisterList[5].R, 7, 0);

            // Worked example: a register with Index 20 gives index 19 and selects the shadow level
            // case. An index with no matching case changes no field, apart from the first-sweep
            // totals rebuilt after the switch.
            int index = register.Index - 1;
            switch (index)
            {
                case 0:
                    {
                        // Both sync flags come from the V value: bit 0 gives the gain sync flag
                        // and bit 1 the cascade sync flag. The cascade flag is then copied into
                        // every panel in ListTransfer.
                        SynAdjustEnable = UIntOperation.GetBitsValue(register.V, 0, 0) != 0;
                        SynAdjustEnableErr = UIntOperation.GetBitsValue(register.V, 1, 1) != 0;

                        if (ListTransfer != null)
                        {
                            for (int i = 0; i < ListTransfer.Count; i++)
                            {
                                // Each entry's control must be a UserControl whose DataContext is
                                // this view model type; otherwise the casts throw. The same
                                // pattern repeats in the cases for registers 2, 3, 4 and 14.
                                var ucTemp = ListTransfer[i].UC_Resister;
                                UC_ICND1065S_ND_ExtendViewModel ucModel = ((UC_ICND1065S_ND_ExtendViewModel)(((UserControl)ucTemp).DataContext));
                                ucModel.SynAdjustEnableErr = SynAdjustEnableErr;
                            }
                        }

                        break;
                    }
                case 2:
                    {
                        // The test gain flag comes from bit 7 of the red value, and the red
                        // cascade byte from V bits 7..0. The cascade byte is then shared with
                        // every panel in ListTransfer.
                        TestGainEnable = UIntOperation.GetBitsValue(register.R, 7, 7) == 1;
                        RCurrentGainErr = (byte)UIntOperation.GetBitsValue(register.V, 7, 0);

                        if (ListTransfer != null)
                        {
                            for (int i = 0; i < ListTransfer.Count; i++)
                            {
                                var ucTemp = ListTransfer[i].UC_Resister;
                                UC_ICND1065S_ND_ExtendViewModel ucModel = ((UC_ICND1065S_ND_ExtendViewModel)(((UserControl)ucTemp).DataContext));
                                ucModel.RCurrentGainErr = RCurrentGainErr;
                            }
                        }






                        break;
                    }



                case 3:
                    {
                        // Green cascade byte, taken from register 3's V value and shared the same
                        // way as the red one.
                        GCurrentGainErr = (byte)UIntOperation.GetBitsValue(register.V, 7, 0);
                        if (ListTransfer != null)
                        {
                            for (int i = 0; i < ListTransfer.Count; i++)
                            {
                                var ucTemp = ListTransfer[i].UC_Resister;
                                UC_ICND1065S_ND_ExtendViewModel ucModel = ((UC_ICND1065S_ND_ExtendViewModel)(((UserControl)ucTemp).DataContext));
                                ucModel.GCurrentGainErr = GCurrentGainErr;
                            }
                        }
                        break;
                    }
                case 4:
                    {
                        // Blue cascade byte, taken from register 4's V value and shared with every
                        // other panel.
                        BCurrentGainErr = (byte)UIntOperation.GetBitsValue(register.V, 7, 0);
                        if (ListTransfer != null)
                        {
                            for (int i = 0; i < ListTransfer.Count; i++)
                            {
                                var ucTemp = ListTransfer[i].UC_Resister;
                                UC_ICND1065S_ND_ExtendViewModel ucModel = ((UC_ICND1065S_ND_ExtendViewModel)(((UserControl)ucTemp).DataContext));
                                ucModel.BCurrentGainErr = BCurrentGainErr;
                            }
                        }
                        break;
                    }
                // Register 6 holds one full byte per color for the first coupling optimisation.
                // Each setter caps its value at MaxCoupling, so a register value above the limit
                // is replaced and sent back as the limit.
                case 6:
                    {
                        //耦合优化1
                        RCouplingOptimizationFirst = (byte)UIntOperation.GetBitsValue(register.R, 7, 0);

                        GCouplingOptimizationFirst = (byte)UIntOperation.GetBitsValue(register.G, 7, 0);

                        BCouplingOptimizationFirst = (byte)UIntOperation.GetBitsValue(register.B, 7, 0);

                        break;
                    }
                // Register 7 bits 4..0 give a 0..31 shadow elimination time for each color.
                case 7:
                    {
                        //阴影消除时间

                        RShadowEliminationTime = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);

                        GShadowEliminationTime = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);

                        BShadowEliminationTime = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);

                        break;
                    }
                // Register 8 bits 4..0 give the low-gray first-line compensation time per color.
                case 8:
                    {
                        //低灰首行暗场补偿时间
                        RLowGrayFirstLineDarkCompsentionTime = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);

                        GLowGrayFirstLineDarkCompsentionTime = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);

                        BLowGrayFirstLineDarkCompsentionTime = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);

                        break;
                    }
                // Only the high part (bits 5..4) of the even-line compensation comes from register
                // 9. The low part arrives with register 24 in case 24.
                case 9:
                    {
                        //低灰偶数行暗场补偿

                        RLowAshColorCompensationHigh = (byte)UIntOperation.GetBitsValue(register.R, 5, 4);

                        GLowAshColorCompensationHigh = (byte)UIntOperation.GetBitsValue(register.G, 5, 4);

                        BLowAshColorCompensationHigh = (byte)UIntOperation.GetBitsValue(register.B, 5, 4);

                        break;
                    }
                // Register 10 bits 7..5 hold a 3-bit code, read from the red value only.
                // LowGaryEvenFromRegValue folds codes 0..7 into UI levels 0..3; for example, code
                // 5 gives level 2.
                case 10:
                    {
                        //低灰偶数行均匀性

                        RLowAshUniformity = LowGaryEvenFromRegValue((byte)UIntOperation.GetBitsValue(register.R, 7, 5));

                        break;
                    }
                // Bit 1 of register 14's red value sets the LED elimination flag, which is then
                // copied to every panel in ListTransfer.
                case 14:
                    {
                        //消除绿色发光
                        FailureLEDEliminationEn = UIntOperation.GetBitsValue(register.R, 1, 1) != 0;

                        if (ListTransfer != null)
                        {
                            for (int i = 0; i < ListTransfer.Count; i++)
                            {
                                var ucTemp = ListTransfer[i].UC_Resister;
                                UC_ICND1065S_ND_ExtendViewModel ucModel = ((UC_ICND1065S_ND_ExtendViewModel)(((UserControl)ucTemp).DataContext));
                                ucModel.FailureLEDEliminationEn = FailureLEDEliminationEn;
                            }
                        }
                        break;
                    }


                // Register 15 bits 5..4 give the high part of the first-sweep compensation. The
                // combined total is rebuilt after the switch.
                case 15:
                    {
                        //首行暗场补偿

                        RTheFirstSweepDarkCompensationHigh = (byte)UIntOperation.GetBitsValue(register.R, 5, 4);

                        GTheFirstSweepDarkCompensationHigh = (byte)UIntOperation.GetBitsValue(register.G, 5, 4);

                        BTheFirstSweepDarkCompensationHigh = (byte)UIntOperation.GetBitsValue(register.B, 5, 4);

                        break;
                    }
                // Register 16 bits 7..5 give the low three bits of the first-sweep compensation.
                case 16:
                    {
                        //首行暗场补偿
                        RTheFirstSweepDarkCompensationLow = (byte)UIntOperation.GetBitsValue(register.R, 7, 5);

                        GTheFirstSweepDarkCompensationLow = (byte)UIntOperation.GetBitsValue(register.G, 7, 5);

                        BTheFirstSweepDarkCompensationLow = (byte)UIntOperation.GetBitsValue(register.B, 7, 5);
                        break;
                    }
                case 17:
                    {


                        // Register 17 holds the raw 8-bit gain code per color, converted by
                        // RegValueToCurrentGain: code 74 gives 10 and code 198 gives 70. With
                        // SynAdjustEnable on, each assignment is copied to the other colors, so
                        // after this case all three hold the blue value.
                        RCurrentGain = RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(register.R, 7, 0));

                        GCurrentGain = RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(register.G, 7, 0));

                        BCurrentGain = RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(register.B, 7, 0));

                        break;
                    }
                case 18:
                    {
                        //慢开

                        RSlowlyOpen = RegValueToSlowlyOpening((ushort)UIntOperation.GetBitsValue(register.R, 7, 5));

                        GSlowlyOpen = RegValueToSlowlyOpening((ushort)UIntOperation.GetBitsValue(register.G, 7, 5));

                        BSlowlyOpen = RegValueToSlowlyOpening((ushort)UIntOperation.GetBitsValue(register.B, 7, 5));

                        //选择电压

                        SelectedRKneeVoltage = (int)UIntOperation.GetBitsValue(register.R, 3, 2);

                        SelectedGKneeVoltage = (int)UIntOperation.GetBitsValue(register.G, 3, 2);

                        SelectedBKneeVoltage = (int)UIntOperation.GetBitsValue(register.B, 3, 2);



                        break;
                    }
                case 19:
                    {
                        //阴影消除

                        RShadowEliminationLevel = (byte)(31 - UIntOperation.GetBitsValue(register.R, 4, 0));

                        GShadowEliminationLevel = (byte)(31 - UIntOperation.GetBitsValue(register.G, 4, 0));

                        BShadowEliminationLevel = (byte)(31 - UIntOperation.GetBitsValue(register.B, 4, 0));

                        break;
                    }
                case 21:
                    {
                        //耦合优化2

                        RCouplingOptimizationSecond = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);

                        GCouplingOptimizationSecond = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);

                        BCouplingOptimizationSecond = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);

                        break;
                    }
                case 23:
                    {
                        //是否开启耦合优化2

                        RCouplingOptimizationSecondEnable = UIntOperation.GetBitsValue(register.R, 1, 1) == 1;

                        GCouplingOptimizationSecondEnable = UIntOperation.GetBitsValue(register.G, 1, 1) == 1;

                        BCouplingOptimizationSecondEnable = UIntOperation.GetBitsValue(register.B, 1, 1) == 1;

                        break;
                    }
                case 24:
                    {
                        //低灰色彩补偿低四位
                        RLowAshColorCompensationLow = (byte)UIntOperation.GetBitsValue(register.R, 3, 1);

                        GLowAshColorCompensationLow = (byte)UIntOperation.GetBitsValue(register.G, 3, 1);

                        BLowAshColorCompensationLow = (byte)UIntOperation.GetBitsValue(register.B, 3, 1);

                        RSlowlyOpenEn = UIntOperation.GetBitsValue(register.R, 4, 4) == 1;

                        GSlowlyOpenEn = UIntOperation.GetBitsValue(register.G, 4, 4) == 1;

                        BSlowlyOpenEn = UIntOperation.GetBitsValue(register.B, 4, 4) == 1;
                        break;
                    }
            }

            // The combined first-sweep values are rebuilt on every call, whichever register
            // arrived, from the current high and low parts: high 2 and low 5 give 2 << 3 | 5 = 21.
            // The combined setter splits the same value back into the same parts, so the part
            // setters see no change and send nothing, but PropertyChanged for the total is still
            // raised.
            RTheFirstSweepDarkCompensation = (byte)((RTheFirstSweepDarkCompensationHigh << 3) | RTheFirstSweepDarkCompensationLow);
            GTheFirstSweepDarkCompensation = (byte)((GTheFirstSweepDarkCompensationHigh << 3) | GTheFirstSweepDarkCompensationLow);
            BTheFirstSweepDarkCompensation = (byte)((BTheFirstSweepDarkCompensationHigh << 3) | BTheFirstSweepDarkCompensationLow);

        }



        #endregion

        #region 公有方法

        /// <summary>
        /// Loads a complete register list into the panel. The list is stored first because
        /// SetUCPropertyValue returns at once while RegisterList is null, and it reads
        /// RegisterList[5] on each call. A null or empty list leaves the previous list and values
        /// in place.
        /// </summary>
        public void SetAllRegisterToNormalMode(List<Register> registers)
        {
            if (registers == null || registers.Count == 0)
            {
                return;
            }

            RegisterList = registers;

            //刷新节能选着模式
            UpdateSaveingEnergyMode(registers);


            // Each register is unpacked on its own. The first-sweep totals are rebuilt after every
            // register, so they are final once the loop ends.
            foreach (var register in registers)
            {
                SetUCPropertyValue(register);
            }
        }

        /// <summary>
        /// Reading back from the receiving card is not supported by this panel.
        /// </summary>
        public void UpdateDataFromRecvcard()
        {
            throw new NotSupportedException();
        }

        #region 增益开启接口

        #region 向调用者提供的方法

        /// <summary>
        /// 设置UpdateUI界面显示的增益
        /// </summary>
        /// <param name="gainInfo"></param>
        public void SetGainInfo(GainInfo gainInfo)
        {
            // Null input is ignored, and the cached object stays as it was.
            if (gainInfo == null)
            {
                return;
            }

            // The object is cached so GetGainInfo can refresh it in place. The sync flag is set
            // before the gains, so when it is true each gain assignment cascades. The three gains
            // then all end at BGain, because the blue assignment runs last and is copied to red
            // and green.
            _gainInfo = gainInfo;

            SynAdjustEnable = _gainInfo.IsSynAdjust;
            RCurrentGain = (ushort)_gainInfo.RGain;
            GCurrentGain = (ushort)_gainInfo.GGain;
            BCurrentGain = (ushort)_gainInfo.BGain;
        }

        /// <summary>
        /// 获取读取到的增益信息
        /// </summary>
        /// <returns></returns>
        public GainInfo GetGainInfo()
        {
            // Creates the cached object on first use. Otherwise the object from SetGainInfo is
            // reused and overwritten field by field.
            if (_gainInfo == null)
            {
                _gainInfo = new GainInfo();
            }

            // Copies the current panel values, so the result reflects edits made since
            // SetGainInfo. The limits below are reset on every call.
            _gainInfo.IsSynAdjust = SynAdjustEnable;
            _gainInfo.RGain = RCurrentGain;
            _gainInfo.GGain = GCurrentGain;
            _gainInfo.BGain = BCurrentGain;

            _gainInfo.MaxGain = 0xAB;  // 十进制为 171
            _gainInfo.MinGain = 0;

            return _gainInfo;
        }

        #endregion
        #endregion
        #endregion
        #region 私有方法

        private void InitBlackScreenModeList()
        {
            // Each color gets its own collection with the same three localized names in the same
            // order, so index 0, 1 and 2 mean the same mode for every color. New collections are
            // created on each call, which is how UpdateLanguage picks up the current language.
            RBlackScreenEnergyList = new ObservableCollection<string>
            {
                ModeBase.GetLangStrEx("效果优先", "chip_EffectFirst"),
                ModeBase.GetLangStrEx("性能优先", "chip_EffectFirst1"),
                ModeBase.GetLangStrEx("节能优先", "chip_EffectFirst2"),

            };

            GBlackScreenEnergyList = new ObservableCollection<string>
            {
                ModeBase.GetLangStrEx("效果优先", "chip_EffectFirst"),
                ModeBase.GetLangStrEx("性能优先", "chip_EffectFirst1"),
                ModeBase.GetLangStrEx("节能优先", "chip_EffectFirst2"),
            };

            BBlackScreenEnergyList = new ObservableCollection<string>
            {
                ModeBase.GetLangStrEx("效果优先", "chip_EffectFirst"),
                ModeBase.GetLangStrEx("性能优先", "chip_EffectFirst1"),
                ModeBase.GetLangStrEx("节能优先", "chip_EffectFirst2"),
            };
        }

        private void InitKneeVoltageItemList()
        {
            // Item text is 1-based while the stored selection is the 0-based index, so item "1" is
            // register value 0 and item "4" is 3.
            RKneeVoltageItemList = new ObservableCollection<string>();
            GKneeVoltageItemList = new ObservableCollection<string>();
            BKneeVoltageItemList = new ObservableCollection<string>();

            for (int i = 0; i < 4; i++)
            {
                RKneeVoltageItemList.Add((i + 1).ToString());
                GKneeVoltageItemList.Add((i + 1).ToString());
                BKneeVoltageItemList.Add((i + 1).ToString());
            }
        }

        /// <summary>
        /// Derives each color's energy mode from three enable bits: register 13 bits 2 and 4, and
        /// register 24 bit 7. The sum of the bits selects the mode: 0 gives mode 0, 2 gives mode 1,
        /// 3 gives mode 2, which matches what the mode setters write. A sum of 1 matches no mode
        /// and leaves the previous selection. The list needs at least 25 entries.
        /// </summary>
        private void UpdateSaveingEnergyMode(List<Register> regList)
        {
            if (regList == null || regList.Count == 0)
            {
                return;
            }

            //节能模式
            uint kneeEn0 = UIntOperation.GetBitsValue(regList[13].R, 2, 2);
            uint littleKneeEn0 = UIntOperation.GetBitsValue(regList[13].R, 4, 4);
            uint lowGrayFirstSweepDarkEn0 = UIntOperation.GetBitsValue(regList[24].R, 7, 7);
            // Example: bits 1, 1 and 0 sum to 2 and select mode 1, the middle list item. Assigning
            // a mode goes through its setter, which writes the same three bits back.
            uint modelValue0 = kneeEn0 + littleKneeEn0 + lowGrayFirstSweepDarkEn0;
            if (modelValue0 == 2)
            {
                RSelectedEnergyMode = 1;
            }
            else if (modelValue0 == 3)
            {
                RSelectedEnergyMode = 2;
            }
            else if (modelValue0 == 0)
            {
                RSelectedEnergyMode = 0;
            }

            // The green channel uses the same bit positions in the G values.
            uint kneeEn1 = UIntOperation.GetBitsValue(regList[13].G, 2, 2);
            uint littleKneeEn1 = UIntOperation.GetBitsValue(regList[13].G, 4, 4);
            uint lowGrayFirstSweepDarkEn1 = UIntOperation.GetBitsValue(regList[24].G, 7, 7);
            uint modelValue1 = kneeEn1 + littleKneeEn1 + lowGrayFirstSweepDarkEn1;
            if (modelValue1 == 2)
            {
                GSelectedEnergyMode = 1;
            }
            else if (modelValue1 == 3)
            {
                GSelectedEnergyMode = 2;
            }
            else if (modelValue1 == 0)
            {
                GSelectedEnergyMode = 0;
            }

            // The blue channel uses the same bit positions in the B values.
            uint kneeEn2 = UIntOperation.GetBitsValue(regList[13].B, 2, 2);
            uint littleKneeEn2 = UIntOperation.GetBitsValue(regList[13].B, 4, 4);
            uint lowGrayFirstSweepDarkEn2 = UIntOperation.GetBitsValue(regList[24].B, 7, 7);
            uint modelValue2 = kneeEn2 + littleKneeEn2 + lowGrayFirstSweepDarkEn2;
            if (modelValue2 == 2)
            {
                BSelectedEnergyMode = 1;
            }
            else if (modelValue2 == 3)
            {
                BSelectedEnergyMode = 2;
            }
            else if (modelValue2 == 0)
            {
                BSelectedEnergyMode = 0;
            }
        }

        /// <summary>
        /// Builds a 128-entry table that maps each register value to a gain factor. Each call
        /// returns a new object, so the two tables built in the constructor are independent.
        /// </summary>
        public CurrentGainStepInfo CreateDefineCurrentGainStepInfo()
        {
            var currentgainStep = new CurrentGainStepInfo();

            currentgainStep.TotalStep = 128;

            for (int i = 0; i < currentgainStep.TotalStep; i++)
            {
                RegistorGainMapping reg = new RegistorGainMapping();
                reg.RegistorValue = i;
                if (i <= 63)
                {
                    // For values 0..63, gain = 0.5 + i/128, rising from 0.5 to 0.9921875; for
                    // example, i = 32 gives 0.75.
                    reg.CurrentGain = ((float)(1f * 0.5)) + ((float)(i / 128f));
                }
                else
                {
                    // For values 64..127, gain = 2 * i/128, running from 1.0 at 64 to 1.984375 at
                    // 127; for example, i = 96 gives 1.5.
                    reg.CurrentGain = ((float)(1f * 2)) * ((float)(i / 128f));
                }
                currentgainStep.GainStepMapping.Add(i, reg);
            }

            return currentgainStep;
        }

        public CurrentGainStepInfo GetGainStepInfo()
        {
            // Returns the first table only, never CurrentGainStepInfo2.
            return _currentGainStepInfo;
        }


        public DefaultGain GetDefaultGain()
        {
            // Every color defaults to 0x3F, the top of the lower range that CurrentGainToRegValue
            // offsets by 64.
            return new DefaultGain
            {
                RLevel = 0x3F,
                GLevel = 0x3F,
                BLevel = 0x3F,
            };
        }
        //0x3F - 0x7F
        private static ushort CurrentGainToRegValue(ushort gain)
        {
            // UI gains below 64 are offset by 64 and the rest by 128, so 10 becomes code 74 and 70
            // becomes 198. RegValueToCurrentGain removes the same offsets.
            if (gain < 64)
            {
                return (ushort)(gain + 64);
            }
            else
            {
                return (ushort)(gain + 128);

            }
        }
        private static ushort RegValueToCurrentGain(ushort regValue)
        {
            // Codes below 128 drop 64 and the rest drop 128: 74 gives 10 and 198 gives 70.
            return (ushort)((regValue < 128) ? (regValue - 64) : (regValue - 128));

        }

        #endregion

        #region UC_ChipICND1065S_ND_PropertyLowAsh 属性

        public byte RLowAshUniformity
        {
            get => _rLowAshUniformity;
            // Holds one value for all colors (RGBType.RGB), sent to bits 7..5 of register 10 as
            // the code from LowGaryEvenToRegValue. This setter has no equality check, so every
            // assignment sends a write, including each load of register 10.
            set
            {
                _rLowAshUniformity = value;


                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 10,
                        RGBType = RGBType.RGB,
                        StartBitIndex = 7,
                        EndBitIndex = 5,
                        Value = LowGaryEvenToRegValue(value)
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => RLowAshUniformity);
            }
        }
        private static byte LowGaryEvenToRegValue(byte value)
        {
            // Maps UI levels 0, 1 and 2 to odd codes 1, 3 and 5; any other level gives 7.
            // LowGaryEvenFromRegValue maps each pair of codes back, so levels 0..3 survive the
            // round trip.
            switch (value)
            {
                case 0:
                    return 1;
                case 1:
                    return 3;
                case 2:
                    return 5;
            }

            return 7;
        }

        private static byte LowGaryEvenFromRegValue(byte value)
        {
            // Codes 0 and 1 give level 0, codes 2 and 3 give 1, codes 4 and 5 give 2, and anything
            // higher gives 3.
            if (value <= 1)
            {
                return 0;
            }
            else if (value <= 3)
            {
                return 1;
            }
            else if (value <= 5)
            {
                return 2;
            }
            return 3;
        }

        #endregion

        #region UC_ChipICND1065S_ND_PropertyShadow 属性

        public byte RShadowEliminationLevel
        {
            get => _rShadowEliminationLevel;
            set
            {
                // An equal value returns early, so rereading an unchanged register sends nothing
                // and raises no change event. The same guard is what ends the cross-color cascades
                // in the gain setters further down.
                if (value == _rShadowEliminationLevel)
                {
                    return;
                }

                _rShadowEliminationLevel = value;

                // The level is written inverted: level 0 sends 31 to bits 4..0 of register 19, and
                // level 31 sends 0. This is the reverse of case 19 in SetUCPropertyValue, so a
                // value survives the round trip.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 19,
                        RGBType = RGBType.R,
                        StartBitIndex = 4,
                        EndBitIndex = 0,
                        Value = (int)(31 - value)
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => RShadowEliminationLevel);

            }
        }

        public byte GShadowEliminationLevel
        {
            get => _gShadowEliminationLevel;
            set
            {
                if (value == _gShadowEliminationLevel)
                {
                    return;
                }

                _gShadowEliminationLevel = value;

                // Same inverted encoding, on the green channel of register 19.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 19,
                        RGBType = RGBType.G,
                        StartBitIndex = 4,
                        EndBitIndex = 0,
                        Value = (int)(31 - value)
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => GShadowEliminationLevel);

            }
        }

        public byte BShadowEliminationLevel
        {
            get => _bShadowEliminationLevel;
            set
            {
                if (value == _bShadowEliminationLevel)
                {
                    return;
                }

                _bShadowEliminationLevel = value;

                // Same inverted encoding, on the blue channel of register 19.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 19,
                        RGBType = RGBType.B,
                        StartBitIndex = 4,
                        EndBitIndex = 0,
                        Value = (int)(31 - value)
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => BShadowEliminationLevel);

            }
        }

        public byte RShadowEliminationTime
        {
            get => _rShadowEliminationTime;
            set
            {
                if (value == _rShadowEliminationTime)
                {
                    return;
                }
                _rShadowEliminationTime = value;

                // Sent unchanged to bits 4..0 of register 7 for red; values 0..31 fill the field.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 7,
                        RGBType = RGBType.R,
                        StartBitIndex = 4,
                        EndBitIndex = 0,
                        Value = (int)value
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => RShadowEliminationTime);
            }
        }

        public byte GShadowEliminationTime
        {
            get => _gShadowEliminationTime;
            set
            {
                if (value == _gShadowEliminationTime)
                {
                    return;
                }

                _gShadowEliminationTime = value;

                // Sent unchanged to bits 4..0 of register 7 for green.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 7,
                        RGBType = RGBType.G,
                        StartBitIndex = 4,
                        EndBitIndex = 0,
                        Value = (int)value
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => GShadowEliminationTime);
            }
        }

        public byte BShadowEliminationTime
        {
            get => _bShadowEliminationTime;
            set
            {
                if (value == _bShadowEliminationTime)
                {
                    return;
                }

                _bShadowEliminationTime = value;

                // Sent unchanged to bits 4..0 of register 7 for blue.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 7,
                        RGBType = RGBType.B,
                        StartBitIndex = 4,
                        EndBitIndex = 0,
                        Value = (int)value
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => BShadowEliminationTime);
            }
        }

        #endregion

        #region UC_ChipICND1065S_ND_PropertyCurrentGain 属性

        /// <summary>
        /// 首刷+末刷暗场时间：此时间代表第一行黑场 以及第 120 行 / 144 行/ 168 行的结尾部分的额外的黑
        /// 场时间，此黑场的时间同样由<低灰第一行暗场补偿>寄存器控制，对于 PS，该时间还同时
        /// 代表“第一行暗场（五项或六项补偿之外的部分）消失的时间
        /// </summary>
        public byte RLowGrayFirstLineDarkCompsentionTime
        {
            get
            {
                return _rLowGrayFirstLineDarkCompsentionTime;
            }
            set
            {
                if (value == _rLowGrayFirstLineDarkCompsentionTime)
                {
                    return;
                }

                _rLowGrayFirstLineDarkCompsentionTime = value;

                // Sent unchanged to bits 4..0 of register 8 for red.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 8,
                        RGBType = RGBType.R,
                        StartBitIndex = 4,
                        EndBitIndex = 0,
                        Value = (int)value
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => RLowGrayFirstLineDarkCompsentionTime);
            }

        }
        /// <summary>
        /// 首刷+末刷暗场时间：此时间代表第一行黑场 以及第 120 行 / 144 行/ 168 行的结尾部分的额外的黑
        /// 场时间，此黑场的时间同样由<低灰第一行暗场补偿>寄存器控制，对于 PS，该时间还同时
        /// 代表“第一行暗场（五项或六项补偿之外的部分）消失的时间
        /// </summary>
        public byte GLowGrayFirstLineDarkCompsentionTime
        {
            get
            {
                return _gLowGrayFirstLineDarkCompsentionTime;
            }
            set
            {
                if (value == _gLowGrayFirstLineDarkCompsentionTime)
                {
                    return;
                }

                _gLowGrayFirstLineDarkCompsentionTime = value;

                // Sent unchanged to bits 4..0 of register 8 for green.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 8,
                        RGBType = RGBType.G,
                        StartBitIndex = 4,
                        EndBitIndex = 0,
                        Value = (int)value
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => GLowGrayFirstLineDarkCompsentionTime);

            }
        }
        /// <summary>
        /// 首刷+末刷暗场时间：此时间代表第一行黑场 以及第 120 行 / 144 行/ 168 行的结尾部分的额外的黑
        /// 场时间，此黑场的时间同样由<低灰第一行暗场补偿>寄存器控制，对于 PS，该时间还同时
        /// 代表“第一行暗场（五项或六项补偿之外的部分）消失的时间
        /// </summary>
        public byte BLowGrayFirstLineDarkCompsentionTime
        {
            get
            {
                return _bLowGrayFirstLineDarkCompsentionTime;
            }
            set
            {
                if (value == _bLowGrayFirstLineDarkCompsentionTime)
                {
                    return;
                }

                _bLowGrayFirstLineDarkCompsentionTime = value;

                // Sent unchanged to bits 4..0 of register 8 for blue.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 8,
                        RGBType = RGBType.B,
                        StartBitIndex = 4,
                        EndBitIndex = 0,
                        Value = (int)value
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => BLowGrayFirstLineDarkCompsentionTime);

            }
        }

        #endregion

        #region LowAshColorCompensationGroup 低灰偶数行暗场补偿

        public byte RLowAshColorCompensation
        {
            get => _rLowAshColorCompensation;
            set
            {
                if (_rLowAshColorCompensation == value)
                {
                    return;
                }
                // Splits the combined value into High (value >> 3) and Low (value & 0x07) through
                // their setters, and each setter sends its own register write: 21 gives High 2 and
                // Low 5. The field is stored first, and the part setters then replace it with the
                // value rebuilt from RegisterList.
                _rLowAshColorCompensation = value;

                RLowAshColorCompensationHigh = (byte)(value >> 3);
                RLowAshColorCompensationLow = (byte)(value & 0x07);

                RaisePropertyChanged(() => RLowAshColorCompensation);

            }
        }



        public byte RLowAshColorCompensationLow
        {
            get => _rLowAshColorCompensationLow;
            set
            {
                if (_rLowAshColorCompensationLow == value)
                {
                    return;
                }

                _rLowAshColorCompensationLow = value;

                // Bits 3..1 of register 24 for red. After notifying, the combined field is rebuilt
                // from RegisterList[9] and RegisterList[24] rather than from the part fields, so
                // it shows what the register list holds once the callback returns. RegisterList
                // must be set, or that read throws.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 24,
                        RGBType = RGBType.R,
                        StartBitIndex = 3,
                        EndBitIndex = 1,
                        Value = (int)value
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);

                _rLowAshColorCompensation = (byte)(((UIntOperation.GetBitsValue(RegisterList[9].R, 5, 4)) << 3) | (UIntOperation.GetBitsValue(RegisterList[24].R, 3, 1)));
                RaisePropertyChanged(() => RLowAshColorCompensation);

            }
        }

        public byte RLowAshColorCompensationHigh
        {
            get => _rLowAshColorCompensationHigh;
            set
            {
                if (_rLowAshColorCompensationHigh == value)
                {
                    return;
                }

                _rLowAshColorCompensationHigh = value;

                // Bits 5..4 of register 9 for red, followed by the same rebuild of the combined
                // field from the register list.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 9,
                        RGBType = RGBType.R,
                        StartBitIndex = 5,
                        EndBitIndex = 4,
                        Value = (int)value
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);

                _rLowAshColorCompensation = (byte)(((UIntOperation.GetBitsValue(RegisterList[9].R, 5, 4)) << 3) | (UIntOperation.GetBitsValue(RegisterList[24].R, 3, 1)));
                RaisePropertyChanged(() => RLowAshColorCompensation);

            }
        }
        public byte GLowAshColorCompensation
        {
            get => _gLowAshColorCompensation;
            set
            {
                if (_gLowAshColorCompensation == value)
                {
                    return;
                }
                // Green version of the split: High goes to register 9 and Low to register 24, each
                // through its own setter.
                _gLowAshColorCompensation = value;

                GLowAshColorCompensationHigh = (byte)(value >> 3);
                GLowAshColorCompensationLow = (byte)(value & 0x07);

                RaisePropertyChanged(() => GLowAshColorCompensation);

            }
        }



        public byte GLowAshColorCompensationLow
        {
            get => _gLowAshColorCompensationLow;
            set
            {
                if (_gLowAshColorCompensationLow == value)
                {
                    return;
                }

                _gLowAshColorCompensationLow = value;

                // Bits 3..1 of register 24 for green, after which the combined value is rebuilt
                // from the green register values.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 24,
                        RGBType = RGBType.G,
                        StartBitIndex = 3,
                        EndBitIndex = 1,
                        Value = (int)value
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);

                _gLowAshColorCompensation = (byte)(((UIntOperation.GetBitsValue(RegisterList[9].G, 5, 4)) << 3) | (UIntOperation.GetBitsValue(RegisterList[24].G, 3, 1)));
                RaisePropertyChanged(() => GLowAshColorCompensation);

            }
        }

        public byte GLowAshColorCompensationHigh
        {
            get => _gLowAshColorCompensationHigh;
            set
            {
                if (_gLowAshColorCompensationHigh == value)
                {
                    return;
                }

                _gLowAshColorCompensationHigh = value;

                // Bits 5..4 of register 9 for green, with the combined value rebuilt from the
                // register list.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 9,
                        RGBType = RGBType.G,
                        StartBitIndex = 5,
                        EndBitIndex = 4,
                        Value = (int)value
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);

                _gLowAshColorCompensation = (byte)(((UIntOperation.GetBitsValue(RegisterList[9].G, 5, 4)) << 3) | (UIntOperation.GetBitsValue(RegisterList[24].G, 3, 1)));
                RaisePropertyChanged(() => GLowAshColorCompensation);

            }
        }
        public byte BLowAshColorCompensation
        {
            get => _bLowAshColorCompensation;
            set
            {
                if (_bLowAshColorCompensation == value)
                {
                    return;
                }
                // Blue version of the split into register 9 and register 24 parts.
                _bLowAshColorCompensation = value;

                BLowAshColorCompensationHigh = (byte)(value >> 3);
                BLowAshColorCompensationLow = (byte)(value & 0x07);

                RaisePropertyChanged(() => BLowAshColorCompensation);

            }
        }



        public byte BLowAshColorCompensationLow
        {
            get => _bLowAshColorCompensationLow;
            set
            {
                if (_bLowAshColorCompensationLow == value)
                {
                    return;
                }

                _bLowAshColorCompensationLow = value;

                // Bits 3..1 of register 24 for blue, after which the combined value is rebuilt
                // from the blue register values.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 24,
                        RGBType = RGBType.B,
                        StartBitIndex = 3,
                        EndBitIndex = 1,
                        Value = (int)value
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);

                _bLowAshColorCompensation = (byte)(((UIntOperation.GetBitsValue(RegisterList[9].B, 5, 4)) << 3) | (UIntOperation.GetBitsValue(RegisterList[24].B, 3, 1)));
                RaisePropertyChanged(() => BLowAshColorCompensation);

            }
        }


        public byte BLowAshColorCompensationHigh
        {
            get => _bLowAshColorCompensationHigh;
            set
            {
                if (_bLowAshColorCompensationHigh == value)
                {
                    return;
                }

                _bLowAshColorCompensationHigh = value;

                // Bits 5..4 of register 9 for blue, with the combined value rebuilt from the
                // register list.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 9,
                        RGBType = RGBType.B,
                        StartBitIndex = 5,
                        EndBitIndex = 4,
                        Value = (int)value
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);

                _bLowAshColorCompensation = (byte)(((UIntOperation.GetBitsValue(RegisterList[9].B, 5, 4)) << 3) | (UIntOperation.GetBitsValue(RegisterList[24].B, 3, 1)));
                RaisePropertyChanged(() => BLowAshColorCompensation);

            }
        }


        #endregion

        #region CouplingOptimization 耦合优化1 

        /// <summary>
        /// 耦合第一次优化
        /// </summary>
        public int MaxCoupling
        {

            get
            {
                // The getter ignores the stored field and rereads bits 7..0 of RegisterList[5].R
                // on every get. A value set through the setter therefore lasts only until the next
                // read, and RegisterList must hold at least six entries.
                _maxCoupling = ((int)UIntOperation.GetBitsValue(RegisterList[5].R, 7, 0));
                return _maxCoupling;
            }
            set
            {
                // The setter only stores and raises; it sends nothing to the register list.
                _maxCoupling = value;
                RaisePropertyChanged(() => MaxCoupling);
            }


        }

        /// <summary>
        /// 耦合第一次优化红
        /// </summary>
        public byte RCouplingOptimizationFirst
        {
            get => _rCouplingOptimizationFirst;
            set
            {
                if (_rCouplingOptimizationFirst == value)
                {
                    return;
                }
                _rCouplingOptimizationFirst = value;

                // Caps the value at the coupling limit: with register 5 red bits equal to 40,
                // setting 60 stores and sends 40. The comparison uses the cached _maxCoupling,
                // which SetUCPropertyValue refreshes before each register, while the replacement
                // value reads MaxCoupling afresh.
                if (_rCouplingOptimizationFirst > _maxCoupling)
                {
                    value = (byte)MaxCoupling;
                    _rCouplingOptimizationFirst = (byte)MaxCoupling;
                }

                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        // Sends the possibly capped byte to bits 7..0 of register 6 for red.
                        Index = 6,
                        RGBType = RGBType.R,
                        StartBitIndex = 7,
                        EndBitIndex = 0,
                        Value = (int)value
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => RCouplingOptimizationFirst);

            }
        }
        /// <summary>
        /// 耦合第一次优化绿
        /// </summary>
        public byte GCouplingOptimizationFirst
        {
            get => _gCouplingOptimizationFirst;
            set
            {
                if (_gCouplingOptimizationFirst == value)
                {
                    return;
                }
                _gCouplingOptimizationFirst = value;

                // Same cap for green, then written to bits 7..0 of register 6.
                if (_gCouplingOptimizationFirst > _maxCoupling)
                {
                    value = (byte)MaxCoupling;
                    _gCouplingOptimizationFirst = (byte)MaxCoupling;
                }

                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 6,
                        RGBType = RGBType.G,
                        StartBitIndex = 7,
                        EndBitIndex = 0,
                        Value = (int)value
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => GCouplingOptimizationFirst);

            }
        }
        /// <summary>
        /// 耦合第一次优化蓝
        /// </summary>
        public byte BCouplingOptimizationFirst
        {
            get => _bCouplingOptimizationFirst;
            set
            {
                if (_bCouplingOptimizationFirst == value)
                {
                    return;
                }
                _bCouplingOptimizationFirst = value;

                // Same cap for blue, then written to bits 7..0 of register 6.
                if (_bCouplingOptimizationFirst > _maxCoupling)
                {
                    value = (byte)MaxCoupling;
                    _bCouplingOptimizationFirst = (byte)MaxCoupling;
                }

                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 6,
                        RGBType = RGBType.B,
                        StartBitIndex = 7,
                        EndBitIndex = 0,
                        Value = (int)value
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => BCouplingOptimizationFirst);


            }
        }

        #endregion

        #region CouplingOptimization 耦合优化2 

        /// <summary>
        /// 耦合第二次优化:红
        /// </summary>
        public byte RCouplingOptimizationSecond
        {
            get => _rCouplingOptimizationSecond;
            set
            {
                if (_rCouplingOptimizationSecond == value)
                {
                    return;
                }
                _rCouplingOptimizationSecond = value;

                // Sent unchanged to bits 4..0 of register 21 for red.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 21,
                        RGBType = RGBType.R,
                        StartBitIndex = 4,
                        EndBitIndex = 0,
                        Value = (int)value
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => RCouplingOptimizationSecond);

            }
        }
        /// <summary>
        /// 耦合第二次优化:绿
        /// </summary>
        public byte GCouplingOptimizationSecond
        {
            get => _gCouplingOptimizationSecond;
            set
            {
                if (_gCouplingOptimizationSecond == value)
                {
                    return;
                }
                _gCouplingOptimizationSecond = value;

                // Sent unchanged to bits 4..0 of register 21 for green.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 21,
                        RGBType = RGBType.G,
                        StartBitIndex = 4,
                        EndBitIndex = 0,
                        Value = (int)value
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => GCouplingOptimizationSecond);

            }
        }
        /// <summary>
        /// 耦合第二次优化:蓝
        /// </summary>
        public byte BCouplingOptimizationSecond
        {
            get => _bCouplingOptimizationSecond;
            set
            {
                if (_bCouplingOptimizationSecond == value)
                {
                    return;
                }
                _bCouplingOptimizationSecond = value;

                // Sent unchanged to bits 4..0 of register 21 for blue.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 21,
                        RGBType = RGBType.B,
                        StartBitIndex = 4,
                        EndBitIndex = 0,
                        Value = (int)value
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => BCouplingOptimizationSecond);


            }
        }
        /// <summary>
        /// 是否开启耦合第二次优化:红
        /// </summary>
        public bool RCouplingOptimizationSecondEnable
        {
            get => _rCouplingOptimizationSecondEnable;
            set
            {
                if (_rCouplingOptimizationSecondEnable == value)
                {
                    return;
                }
                _rCouplingOptimizationSecondEnable = value;

                // Bit 1 of register 23 for red, sent as 1 or 0.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 23,
                        RGBType = RGBType.R,
                        StartBitIndex = 1,
                        EndBitIndex = 1,
                        Value = value?1:0
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => RCouplingOptimizationSecondEnable);

            }
        }
        /// <summary>
        /// 是否开启耦合第二次优化:绿
        /// </summary>
        public bool GCouplingOptimizationSecondEnable
        {
            get => _gCouplingOptimizationSecondEnable;
            set
            {
                if (_gCouplingOptimizationSecondEnable == value)
                {
                    return;
                }

                _gCouplingOptimizationSecondEnable = value;

                // Bit 1 of register 23 for green, sent as 1 or 0.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 23,
                        RGBType = RGBType.G,
                        StartBitIndex = 1,
                        EndBitIndex = 1,
                        Value = value?1:0
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => GCouplingOptimizationSecondEnable);



            }
        }
        /// <summary>
        /// 是否开启耦合第二次优化:蓝
        /// </summary>
        public bool BCouplingOptimizationSecondEnable
        {
            get => _bCouplingOptimizationSecondEnable;
            set
            {
                if (_bCouplingOptimizationSecondEnable == value)
                {
                    return;
                }

                _bCouplingOptimizationSecondEnable = value;

                // Bit 1 of register 23 for blue, sent as 1 or 0.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 23,
                        RGBType = RGBType.B,
                        StartBitIndex = 1,
                        EndBitIndex = 1,
                        Value = value?1:0
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => BCouplingOptimizationSecondEnable);




            }
        }
        #endregion

        #region FirstSweepDarkCompensation 首行暗场补偿


        public byte RTheFirstSweepDarkCompensation
        {
            // Computed from the two part properties, not stored. The setter splits a value the
            // same way: 21 gives High 2 and Low 5, and each part setter sends a write only if its
            // part changed. The setter always raises PropertyChanged, even when neither part
            // changed.
            get => (byte)((RTheFirstSweepDarkCompensationHigh << 3) | RTheFirstSweepDarkCompensationLow);
            set
            {
                RTheFirstSweepDarkCompensationHigh = (byte)(value >> 3);
                RTheFirstSweepDarkCompensationLow = (byte)(value & 0x07);
                RaisePropertyChanged(() => RTheFirstSweepDarkCompensation);
            }
        }


        public byte RTheFirstSweepDarkCompensationHigh
        {
            get => _rTheFirstSweepDarkCompensationHigh;
            set
            {
                if (value == _rTheFirstSweepDarkCompensationHigh)
                {
                    return;
                }

                _rTheFirstSweepDarkCompensationHigh = value;

                // Bits 5..4 of register 15 for red. The combined property reads this field, so the
                // total changes the next time it is read.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 15,
                        RGBType = RGBType.R,
                        StartBitIndex = 5,
                        EndBitIndex = 4,
                        Value = (int)value
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => RTheFirstSweepDarkCompensationHigh);
            }
        }


        public byte RTheFirstSweepDarkCompensationLow
        {
            get => _rTheFirstSweepDarkCompensationLow;
            set
            {
                if (value == _rTheFirstSweepDarkCompensationLow)
                {
                    return;
                }

                _rTheFirstSweepDarkCompensationLow = value;

                // Bits 7..5 of register 16 for red.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 16,
                        RGBType = RGBType.R,
                        StartBitIndex = 7,
                        EndBitIndex = 5,
                        Value = (int)value
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => RTheFirstSweepDarkCompensationLow);
            }
        }


        public byte GTheFirstSweepDarkCompensation
        {
            // Green total, built from the two green part properties the same way as red.
            get => (byte)((GTheFirstSweepDarkCompensationHigh << 3) | GTheFirstSweepDarkCompensationLow);
            set
            {
                GTheFirstSweepDarkCompensationHigh = (byte)(value >> 3);
                GTheFirstSweepDarkCompensationLow = (byte)(value & 0x07);
                RaisePropertyChanged(() => GTheFirstSweepDarkCompensation);
            }
        }


        public byte GTheFirstSweepDarkCompensationHigh
        {
            get => _gTheFirstSweepDarkCompensationHigh;
            set
            {
                if (value == _gTheFirstSweepDarkCompensationHigh)
                {
                    return;
                }

                _gTheFirstSweepDarkCompensationHigh = value;

                // Bits 5..4 of register 15 for green.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 15,
                        RGBType = RGBType.G,
                        StartBitIndex = 5,
                        EndBitIndex = 4,
                        Value = (int)value
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => GTheFirstSweepDarkCompensationHigh);
            }
        }


        public byte GTheFirstSweepDarkCompensationLow
        {
            get => _gTheFirstSweepDarkCompensationLow;
            set
            {
                if (value == _gTheFirstSweepDarkCompensationLow)
                {
                    return;
                }

                _gTheFirstSweepDarkCompensationLow = value;

                // Bits 7..5 of register 16 for green.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 16,
                        RGBType = RGBType.G,
                        StartBitIndex = 7,
                        EndBitIndex = 5,
                        Value = (int)value
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => GTheFirstSweepDarkCompensationLow);
            }
        }


        public byte BTheFirstSweepDarkCompensation
        {
            // Blue total, built from the two blue part properties the same way as red.
            get => (byte)((BTheFirstSweepDarkCompensationHigh << 3) | BTheFirstSweepDarkCompensationLow);
            set
            {
                BTheFirstSweepDarkCompensationHigh = (byte)(value >> 3);
                BTheFirstSweepDarkCompensationLow = (byte)(value & 0x07);
                RaisePropertyChanged(() => BTheFirstSweepDarkCompensation);
            }
        }

        public byte BTheFirstSweepDarkCompensationHigh
        {
            get => _bTheFirstSweepDarkCompensationHigh;
            set
            {
                if (value == _bTheFirstSweepDarkCompensationHigh)
                {
                    return;
                }

                _bTheFirstSweepDarkCompensationHigh = value;

                // Bits 5..4 of register 15 for blue.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 15,
                        RGBType = RGBType.B,
                        StartBitIndex = 5,
                        EndBitIndex = 4,
                        Value = (int)value
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => BTheFirstSweepDarkCompensationHigh);
            }
        }


        public byte BTheFirstSweepDarkCompensationLow
        {
            get => _bTheFirstSweepDarkCompensationLow;
            set
            {
                if (value == _bTheFirstSweepDarkCompensationLow)
                {
                    return;
                }

                _bTheFirstSweepDarkCompensationLow = value;

                // Bits 7..5 of register 16 for blue.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 16,
                        RGBType = RGBType.B,
                        StartBitIndex = 7,
                        EndBitIndex = 5,
                        Value = (int)value
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => BTheFirstSweepDarkCompensationLow);
            }
        }


        #endregion

        #region SlowlyOpen 慢开

        public byte RSlowlyOpen
        {
            get => _rSlowlyOpen;
            set
            {
                if (value == _rSlowlyOpen)
                {
                    return;
                }

                _rSlowlyOpen = value;

                // Sends the code from SlowlyOpeningToRegValue to bits 7..5 of register 18 for red:
                // level 1 gives code 0, and level 5 gives code 1.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 18,
                        RGBType = RGBType.R,
                        StartBitIndex = 7,
                        EndBitIndex = 5,
                        Value = (int)SlowlyOpeningToRegValue(value)
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => RSlowlyOpen);
            }

        }

        public byte GSlowlyOpen
        {
            get => _gSlowlyOpen;
            set
            {
                if (value == _gSlowlyOpen)
                {
                    return;
                }

                _gSlowlyOpen = value;

                // Same level-to-code mapping, for bits 7..5 of register 18 on green.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 18,
                        RGBType = RGBType.G,
                        StartBitIndex = 7,
                        EndBitIndex = 5,
                        Value = (int)SlowlyOpeningToRegValue(value)
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => GSlowlyOpen);
            }

        }

        public byte BSlowlyOpen
        {
            get => _bSlowlyOpen;
            set
            {
                if (value == _bSlowlyOpen)
                {
                    return;
                }

                _bSlowlyOpen = value;

                // Same level-to-code mapping, for bits 7..5 of register 18 on blue.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 18,
                        RGBType = RGBType.B,
                        StartBitIndex = 7,
                        EndBitIndex = 5,
                        Value = (int)SlowlyOpeningToRegValue(value)
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => BSlowlyOpen);
            }

        }

        private byte SlowlyOpeningToRegValue(byte value)
        {
            // Levels 1..4 map to the even codes 0, 2, 4 and 6, and levels 5..7 to the odd codes 1,
            // 3 and 5. Anything else, including level 8, gives 7. RegValueToSlowlyOpening undoes
            // this, so levels 1..8 survive the round trip.
            switch (value)
            {
                case 1:
                    return 0;
                case 2:
                    return 2;
                case 3:
                    return 4;
                case 4:
                    return 6;
                case 5:
                    return 1;
                case 6:
                    return 3;
                case 7:
                    return 5;
            }

            return 7;
        }

        private byte RegValueToSlowlyOpening(ushort regValue)
        {
            // Inverse of SlowlyOpeningToRegValue. Code 7, and any value outside 0..6, gives level
            // 8.
            switch (regValue)
            {
                case 0:
                    return 1;
                case 2:
                    return 2;
                case 4:
                    return 3;
                case 6:
                    return 4;
                case 1:
                    return 5;
                case 3:
                    return 6;
                case 5:
                    return 7;
            }

            return 8;
        }


        /// <summary>
        /// 是否关闭慢开
        /// </summary>
        public bool RSlowlyOpenEn
        {
            get => _rSlowlyOpenEn;
            set
            {
                if (value == _rSlowlyOpenEn)
                {
                    return;
                }

                _rSlowlyOpenEn = value;

                // Bit 4 of register 24 for red, sent as 1 or 0. The same register also carries the
                // even-line compensation bits and the energy mode bit, each written as its own bit
                // range.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 24,
                        RGBType = RGBType.R,
                        StartBitIndex = 4,
                        EndBitIndex = 4,
                        Value = value?1:0
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => RSlowlyOpenEn);
            }

        }

        /// <summary>
        /// 是否关闭慢开
        /// </summary>
        public bool GSlowlyOpenEn
        {
            get => _gSlowlyOpenEn;
            set
            {
                if (value == _gSlowlyOpenEn)
                {
                    return;
                }

                _gSlowlyOpenEn = value;

                // Bit 4 of register 24 for green, sent as 1 or 0.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 24,
                        RGBType = RGBType.G,
                        StartBitIndex = 4,
                        EndBitIndex = 4,
                        Value = value?1:0
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => GSlowlyOpenEn);
            }

        }
        /// <summary>
        /// 是否关闭慢开
        /// </summary>
        public bool BSlowlyOpenEn
        {
            get => _bSlowlyOpenEn;
            set
            {
                if (value == _bSlowlyOpenEn)
                {
                    return;
                }

                _bSlowlyOpenEn = value;

                // Bit 4 of register 24 for blue, sent as 1 or 0.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 24,
                        RGBType = RGBType.B,
                        StartBitIndex = 4,
                        EndBitIndex = 4,
                        Value = value?1:0
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => BSlowlyOpenEn);
            }

        }

        #endregion

        #region KneeVoltage 选择压缩电压

        /// <summary>
        /// 压缩电压项
        /// </summary>
        public ObservableCollection<string> RKneeVoltageItemList
        {
            get => _rKneeVoltageItemList;
            set
            {
                // Replacing the list raises PropertyChanged, so a bound selector picks up the new
                // items.
                _rKneeVoltageItemList = value;
                RaisePropertyChanged(() => RKneeVoltageItemList);
            }
        }

        /// <summary>
        /// 压缩电压选项选中下标
        /// </summary>
        public int SelectedRKneeVoltage
        {
            get => _selectedRKneeVoltage;
            set
            {
                if (value == _selectedRKneeVoltage)
                {
                    return;
                }

                _selectedRKneeVoltage = value;

                // The index 0..3 is written unchanged to bits 3..2 of register 18 for red, so
                // selecting item "3" writes 2.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 18,
                        RGBType = RGBType.R,
                        StartBitIndex = 3,
                        EndBitIndex = 2,
                        Value = value
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => SelectedRKneeVoltage);
            }
        }
        /// <summary>
        /// 压缩电压项
        /// </summary>
        public ObservableCollection<string> GKneeVoltageItemList
        {
            get => _gKneeVoltageItemList;
            set
            {
                _gKneeVoltageItemList = value;
                RaisePropertyChanged(() => GKneeVoltageItemList);
            }
        }

        /// <summary>
        /// 压缩电压选项选中下标
        /// </summary>
        public int SelectedGKneeVoltage
        {
            get => _selectedGKneeVoltage;
            set
            {
                if (value == _selectedGKneeVoltage)
                {
                    return;
                }

                _selectedGKneeVoltage = value;

                // The green index is written unchanged to bits 3..2 of register 18.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 18,
                        RGBType = RGBType.G,
                        StartBitIndex = 3,
                        EndBitIndex = 2,
                        Value = value
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => SelectedGKneeVoltage);
            }
        }
        /// <summary>
        /// 压缩电压项
        /// </summary>
        public ObservableCollection<string> BKneeVoltageItemList
        {
            get => _bKneeVoltageItemList;
            set
            {
                _bKneeVoltageItemList = value;
                RaisePropertyChanged(() => BKneeVoltageItemList);
            }
        }

        /// <summary>
        /// 压缩电压选项选中下标
        /// </summary>
        public int SelectedBKneeVoltage
        {
            get => _selectedBKneeVoltage;
            set
            {
                if (value == _selectedBKneeVoltage)
                {
                    return;
                }

                _selectedBKneeVoltage = value;

                // The blue index is written unchanged to bits 3..2 of register 18.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 18,
                        RGBType = RGBType.B,
                        StartBitIndex = 3,
                        EndBitIndex = 2,
                        Value = value
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => SelectedBKneeVoltage);
            }
        }

        #endregion

        #region SynchronousEnergyModeGroup 黑场节能模式

        /// <summary>
        /// 黑场五项模式选项
        /// </summary>
        public ObservableCollection<string> RBlackScreenEnergyList
        {
            get => _rBlackScreenEnergyList;
            set
            {
                // Replaced by InitBlackScreenModeList on each language switch. The selected index
                // is kept separately in RSelectedEnergyMode.
                _rBlackScreenEnergyList = value;
                RaisePropertyChanged(() => RBlackScreenEnergyList);
            }
        }

        public int RSelectedEnergyMode
        {
            get => _rSelectedEnergyMode;
            set
            {
                if (_rSelectedEnergyMode == value)
                {
                    return;
                }

                _rSelectedEnergyMode = value;

                // Encodes the mode in three bits within one notification. Modes 1 and 2 set bits 4
                // and 2 of register 13, and only mode 2 sets bit 7 of register 24; mode 0 clears
                // all three. UpdateSaveingEnergyMode reads the same bits back by summing them, so
                // mode 1 sums to 2 and mode 2 sums to 3.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 13,
                        RGBType = RGBType.R,
                        StartBitIndex = 4,
                        EndBitIndex = 4,
                        Value = value == 0 ? 0 : 1
                    } ,
                    new UCPropertyNotifyModel()
                    {
                        Index = 13,
                        RGBType = RGBType.R,
                        StartBitIndex = 2,
                        EndBitIndex = 2,
                        Value = value == 0 ? 0 : 1
                    } ,
                    new UCPropertyNotifyModel()
                    {
                        Index = 24,
                        RGBType = RGBType.R,
                        StartBitIndex = 7,
                        EndBitIndex = 7,
                        Value = value == 2 ? 1 : 0
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);

                RaisePropertyChanged(() => RSelectedEnergyMode);

            }
        }

        /// <summary>
        /// 黑场五项模式选项
        /// </summary>
        public ObservableCollection<string> GBlackScreenEnergyList
        {
            get => _gBlackScreenEnergyList;
            set
            {
                _gBlackScreenEnergyList = value;
                RaisePropertyChanged(() => GBlackScreenEnergyList);
            }
        }

        public int GSelectedEnergyMode
        {
            get => _gSelectedEnergyMode;
            set
            {
                if (_gSelectedEnergyMode == value)
                {
                    return;
                }

                _gSelectedEnergyMode = value;

                // Same three-bit encoding on the green channel of registers 13 and 24.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 13,
                        RGBType = RGBType.G,
                        StartBitIndex = 4,
                        EndBitIndex = 4,
                        Value = value == 0 ? 0 : 1
                    } ,
                    new UCPropertyNotifyModel()
                    {
                        Index = 13,
                        RGBType = RGBType.G,
                        StartBitIndex = 2,
                        EndBitIndex = 2,
                        Value = value == 0 ? 0 : 1
                    } ,
                    new UCPropertyNotifyModel()
                    {
                        Index = 24,
                        RGBType = RGBType.G,
                        StartBitIndex = 7,
                        EndBitIndex = 7,
                        Value = value == 2 ? 1 : 0
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);

                RaisePropertyChanged(() => GSelectedEnergyMode);

            }
        }
        /// <summary>
        /// 黑场五项模式选项
        /// </summary>
        public ObservableCollection<string> BBlackScreenEnergyList
        {
            get => _bBlackScreenEnergyList;
            set
            {
                _bBlackScreenEnergyList = value;
                RaisePropertyChanged(() => BBlackScreenEnergyList);
            }
        }

        public int BSelectedEnergyMode
        {
            get => _bSelectedEnergyMode;
            set
            {
                if (_bSelectedEnergyMode == value)
                {
                    return;
                }

                _bSelectedEnergyMode = value;

                // Same three-bit encoding on the blue channel of registers 13 and 24.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 13,
                        RGBType = RGBType.B,
                        StartBitIndex = 4,
                        EndBitIndex = 4,
                        Value = value == 0 ? 0 : 1
                    } ,
                    new UCPropertyNotifyModel()
                    {
                        Index = 13,
                        RGBType = RGBType.B,
                        StartBitIndex = 2,
                        EndBitIndex = 2,
                        Value = value == 0 ? 0 : 1
                    } ,
                    new UCPropertyNotifyModel()
                    {
                        Index = 24,
                        RGBType = RGBType.B,
                        StartBitIndex = 7,
                        EndBitIndex = 7,
                        Value = value == 2 ? 1 : 0
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);

                RaisePropertyChanged(() => BSelectedEnergyMode);

            }
        }



        #endregion




        #region UC_ICND1065S_ND_PropertyFailureLEDElimination 属性

        /// <summary>
        /// 测试增益开启（测试增益寄存器）
        /// </summary>
        public bool TestGainEnable
        {
            get => _testGainEnable;
            set
            {
                if (_testGainEnable == value)
                    return;

                _testGainEnable = value;

                // Sends one flag to bit 7 of registers 2, 3, 11 and 12 for all colors in a single
                // notification. On load, only bit 7 of register 2's red value is read back, in
                // case 2 of SetUCPropertyValue.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 2,
                        RGBType = RGBType.RGB,
                        StartBitIndex = 7,
                        EndBitIndex = 7,
                        Value = value?1:0
                    } ,
                    new UCPropertyNotifyModel()
                    {
                        Index = 3,
                        RGBType = RGBType.RGB,
                        StartBitIndex = 7,
                        EndBitIndex = 7,
                        Value = value?1:0
                    } ,
                    new UCPropertyNotifyModel()
                    {
                        Index = 11,
                        RGBType = RGBType.RGB,
                        StartBitIndex = 7,
                        EndBitIndex = 7,
                        Value = value?1:0
                    } ,
                    new UCPropertyNotifyModel()
                    {
                        Index = 12,
                        RGBType = RGBType.RGB,
                        StartBitIndex = 7,
                        EndBitIndex = 7,
                        Value = (value?1:0)

                    },
                };
                UCPropertyNotify?.Invoke(ls);

                RaisePropertyChanged(() => TestGainEnable);

            }
        }

        /// <summary>
        /// 消除绿色发光使能
        /// </summary>
        public bool FailureLEDEliminationEn
        {
            get => _failureLEDEliminationEn;
            set
            {
                if (_failureLEDEliminationEn == value)
                {
                    return;
                }

                _failureLEDEliminationEn = value;

                // Bit 1 of register 14 for all colors. OnUnSetConfig reads this flag again when it
                // builds the scan board packets.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 14,
                        RGBType = RGBType.RGB,
                        StartBitIndex = 1,
                        EndBitIndex = 1,
                        Value = value?1:0
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);

                RaisePropertyChanged(() => FailureLEDEliminationEn);
            }
        }

        #endregion

        #region UC_ICND1065S_ND_PropertyCurrentGain 属性

        /// <summary>
        /// 红色电流增益
        /// </summary>
        public ushort RCurrentGain
        {
            get
            {
                return _rCurrentGain;
            }
            set
            {
                if (value == _rCurrentGain)
                {
                    return;
                }

                _rCurrentGain = value;

                // Sends the code to bits 7..0 of register 17 for red, then copies the UI value to
                // green and blue if SynAdjustEnable is on. The cascade ends because each setter
                // returns on an equal value: setting red to 5 sets green to 5, whose own cascade
                // finds red already at 5 and sets blue to 5, whose cascade finds both already
                // equal.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 17,
                        RGBType = RGBType.R,
                        StartBitIndex = 7,
                        EndBitIndex = 0,
                        Value = (int)CurrentGainToRegValue(value)
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => RCurrentGain);

                if (SynAdjustEnable)
                {
                    GCurrentGain = value;
                    BCurrentGain = value;
                }
            }
        }

        /// <summary>
        /// 绿色电流增益
        /// </summary>
        public ushort GCurrentGain
        {
            get
            {
                return _gCurrentGain;
            }
            set
            {
                if (value == _gCurrentGain)
                {
                    return;
                }

                _gCurrentGain = value;

                // Same as red, on the green channel of register 17. With sync on, the value is
                // copied to red and blue.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 17,
                        RGBType = RGBType.G,
                        StartBitIndex = 7,
                        EndBitIndex = 0,
                        Value = (int)CurrentGainToRegValue(value)
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => GCurrentGain);

                if (SynAdjustEnable)
                {
                    RCurrentGain = value;
                    BCurrentGain = value;
                }
            }
        }

        /// <summary>
        /// 蓝色电流增益
        /// </summary>
        public ushort BCurrentGain
        {
            get
            {
                return _bCurrentGain;
            }
            set
            {
                if (value == _bCurrentGain)
                {
                    return;
                }

                _bCurrentGain = value;

                // Same as red, on the blue channel of register 17. With sync on, the value is
                // copied to red and green.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 17,
                        RGBType = RGBType.B,
                        StartBitIndex = 7,
                        EndBitIndex = 0,
                        Value = (int)CurrentGainToRegValue(value)
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => BCurrentGain);

                if (SynAdjustEnable)
                {
                    RCurrentGain = value;
                    GCurrentGain = value;
                }
            }
        }

        /// <summary>
        /// 开启单行同调
        /// </summary>
        public bool SynAdjustEnable
        {
            get { return synAdjustEnable; }
            set
            {
                if (value == synAdjustEnable)
                {
                    return;
                }
                synAdjustEnable = value;

                // Bit 0 of register 0, on the shared channel (RGBType.S). Changing this flag does
                // not realign the three gains; only later gain changes cascade.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 0,
                        RGBType = RGBType.S,
                        StartBitIndex = 0,
                        EndBitIndex = 0,
                        Value = value?1:0
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => SynAdjustEnable);
            }
        }

        #endregion

        #region IChipCurrentGain Member

        #region UC_ICND1065S_ND_PropertyCurrentGain 属性

        /// <summary>
        /// 红色电流控制级联
        /// </summary>
        public byte RCurrentGainErr
        {
            get
            {
                return _rCurrentGainErr;
            }
            set
            {
                if (value == _rCurrentGainErr)
                {
                    return;
                }

                _rCurrentGainErr = value;

                // Sends the cascade byte to bits 7..0 of register 2 on the shared channel and also
                // writes it into the low byte of group 2's VRed on the receiver card. With
                // SynAdjustEnableErr on, it copies the byte to green and blue, and the copying
                // stops through the same equality checks used by the gains.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 2,
                        RGBType = RGBType.S,
                        StartBitIndex = 7,
                        EndBitIndex = 0,
                        Value = value
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);

                RaisePropertyChanged(() => RCurrentGainErr);

                //写级联Red
                _reciverCard.ConstData.ChipRegisterGroups[2].VRed = UIntOperation.SetBitsValue(_reciverCard.ConstData.ChipRegisterGroups[2].VRed, 7, 0, value);

                if (SynAdjustEnableErr)
                {
                    GCurrentGainErr = value;
                    BCurrentGainErr = value;
                }
            }
        }

        /// <summary>
        /// 绿色电流增益
        /// </summary>
        public byte GCurrentGainErr
        {
            get
            {
                return _gCurrentGainErr;
            }
            set
            {
                if (value == _gCurrentGainErr)
                {
                    return;
                }

                _gCurrentGainErr = value;

                // Register 3 on the shared channel for green, and the low byte of group 3's VRed
                // on the receiver card.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 3,
                        RGBType = RGBType.S,
                        StartBitIndex = 7,
                        EndBitIndex = 0,
                        Value = value
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);
                RaisePropertyChanged(() => GCurrentGainErr);

                //写级联Green
                _reciverCard.ConstData.ChipRegisterGroups[3].VRed = UIntOperation.SetBitsValue(_reciverCard.ConstData.ChipRegisterGroups[3].VRed, 7, 0, value);

                if (SynAdjustEnableErr)
                {
                    RCurrentGainErr = value;
                    BCurrentGainErr = value;
                }

            }
        }

        /// <summary>
        /// 蓝色电流增益
        /// </summary>
        public byte BCurrentGainErr
        {
            get
            {
                return _bCurrentGainErr;
            }
            set
            {
                if (value == _bCurrentGainErr)
                {
                    return;
                }

                _bCurrentGainErr = value;

                // Register 4 on the shared channel for blue, and the low byte of group 4's VRed on
                // the receiver card.
                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 4,
                        RGBType = RGBType.S,
                        StartBitIndex = 7,
                        EndBitIndex = 0,
                        Value = value
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);

                RaisePropertyChanged(() => BCurrentGainErr);

                //写级联Blue
                _reciverCard.ConstData.ChipRegisterGroups[4].VRed = UIntOperation.SetBitsValue(_reciverCard.ConstData.ChipRegisterGroups[4].VRed, 7, 0, value);

                if (SynAdjustEnableErr)
                {
                    RCurrentGainErr = value;
                    GCurrentGainErr = value;
                }
            }
        }


        /// <summary>
        /// 开启单行同调
        /// </summary>
        public bool SynAdjustEnableErr
        {
            get
            {
                return _synAdjustEnableErr;
            }
            set
            {
                // This setter has no equality check. Every assignment sends bit 1 of register 0
                // and raises PropertyChanged, including each load of register 0 and each copy from
                // another panel.
                _synAdjustEnableErr = value;

                List<UCPropertyNotifyModel> ls = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 0,
                        RGBType = RGBType.S,
                        StartBitIndex = 1,
                        EndBitIndex = 1,
                        Value = value?1:0
                    } ,
                };
                UCPropertyNotify?.Invoke(ls);

                RaisePropertyChanged(() => SynAdjustEnableErr);

            }
        }

        #endregion

        #endregion
        #region 恢复默认值
        /// <summary>
        /// 清除引用
        /// </summary>
        public void ClearReferences()
        {
            // Clears the callback, the register list and the shared panels, so later setter calls
            // send nothing and SetUCPropertyValue ignores registers until a new list is loaded. It
            // also detaches the language handler.
            RegisterList = null;
            UCPropertyNotify = null;
            ListTransfer = null;

            ConstValue.SwitchLanguage -= UpdateLanguage;
        }
        /// <summary>
        /// 置为不开启发送到屏切换成正常模式（只对8D芯片开放）
        /// </summary>
        private void OnUnSetConfig()
        {
            //发送
            if (ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor == null) return;

            // Takes the chip selected on the shared receiver card, cast to this panel's chip type;
            // any other chip type makes the cast throw. Each register group is turned into bytes
            // by GetSpecialGroupBytes and sent to its own address, 0x2000 apart: group 0 goes to
            // 0x37000400 and group 1 to 0x37002400.
            var chiplist = ((ChipAbstract<Chip_ICND1065S_ND_Capability>)CommonConstValue.Instance.ReceiverCardInstance.ChipList[CommonConstValue.Instance.ReceiverCardInstance.SelectChipModelIndex]).Register;
            for (int i = 0; i < chiplist.Count; i++)
            {
                var item = chiplist[i];

                var item_Register = item.Registers;

                byte[] ByteData = ChipRegisterHelper.GetSpecialGroupBytes(item_Register);

                var ret = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(
                    new PackageRequestV3()
                    {
                        ScanboardAddr = (uint)(0x37000400 + (i * 0x2000)),
                        DataThree = ByteData,
                    },
                    true, null, false, 30000, false);
            }


            // Six fixed packets whose last byte is replaced below; only that byte depends on the
            // panel state.
            byte[][] array = new byte[][]
            {
                new byte[]{0x70,0x00,0x00,0x1B,0xFD,0x00},
                new byte[]{0x72,0x00,0x00,0x1B,0xFD,0x00},
                new byte[]{0x74,0x00,0x00,0x1B,0xFD,0x00},
                new byte[]{0xF0,0x0E,0x20,0x37,0xFD,0x00},
                new byte[]{0xF2,0x0E,0x20,0x37,0xFD,0x00},
                new byte[]{0xF4,0x0E,0x20,0x37,0xFD,0x00},
            };



            // Byte 5 of every packet becomes 2 when LED elimination is on and 0 when it is off.
            array[0][5] = (byte)(FailureLEDEliminationEn ? 2 : 0);
            array[1][5] = (byte)(FailureLEDEliminationEn ? 2 : 0);
            array[2][5] = (byte)(FailureLEDEliminationEn ? 2 : 0);
            array[3][5] = (byte)(FailureLEDEliminationEn ? 2 : 0);
            array[4][5] = (byte)(FailureLEDEliminationEn ? 2 : 0);
            array[5][5] = (byte)(FailureLEDEliminationEn ? 2 : 0);

            // Packets go out in order to the same address. The first one that fails shows a
            // localized failure message in a wait window for one second, blocking the calling
            // thread, and then returns without sending the rest or the final byte.
            foreach (var t in array)
            {
                var ret = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(
                    new PackageRequestV3()
                    {
                        ScanboardAddr = (uint)0x010000B5,
                        DataThree = t,
                    }, true, null, false, 30000, false);

                if (ret != PackageResult.Success)
                {
                    Splasher.Status = ModeBase.GetLangStrEx("发送失败，请检查设备连接状态！", "Device_SendFialPleaseLink");
                    Splasher.Show(typeof(WaitWindow));
                    Thread.Sleep(1000);
                    Splasher.Close();
                    return;
                }
            }


            // The final write is a single byte chosen by the same flag, and it is reached only
            // after all six packets succeed.
            var ret1 = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(
                new PackageRequestV3()
                {
                    ScanboardAddr = (uint)0x020001A9,
                    DataThree = new byte[] { (byte)(FailureLEDEliminationEn ? 0x55 : 0x54) }
                }, true, null, false, 30000, false);

        }

        /// <summary>
        /// 恢复默认值
        /// </summary>
        /// <param name="registers"></param>
        private void SetRegisterDefaultValue(List<Register> registers)
        {
            // Without registers nothing is reset; the failure is logged and the method returns.
            if (registers == null || registers.Count == 0)
            {
                LogHelper.WriteLog(new MsgInfo() { Caption = "2055_ND芯片RegisterList为空", Content = "Function = OnRestoreDefault" });
                return;
            }

            //获取默认寄存器值
            var index = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
            // Default values come from a receiver card built for the driver chip type of the first
            // module. If no card is found, this is logged and the registers stay untouched.
            var recevierCard = FourthChipLoader.GetFourthGenerationReceiverCard(ModuleChipTypeHelpher.Parse(index));
            if (recevierCard == null)
            {
                LogHelper.WriteLog(new MsgInfo() { Caption = "2055_ND芯片未拿到默认接收卡对象", Content = "Function = SetRegisterDefaultValue" });
                return;
            }

            // These values are read from the current registers before the defaults overwrite them,
            // and they are written back after the copy. The scan type goes into bits 5..0 of
            // register 0 as Scantype - 1, so a scan type of 8 writes 7. Values read from red are
            // written back to all three colors, and values read from V are written with RGBType.S.
            var Scantype = (int)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType; //扫描方式
            var RGroupCascadeGainLowFour = (int)UIntOperation.GetBitsValue(registers[3].R, 4, 0); //绿色级联增益的低四位
            var GGroupCascadeGainLowFour = (int)UIntOperation.GetBitsValue(registers[2].R, 4, 0); ;//蓝色级联增益的低四位
            var HighestBitsOfGroupCascadeGain = (int)UIntOperation.GetBitsValue(registers[4].R, 1, 0); ;//级联增益的最高位
            var COUPLING_CONTROL_S = (int)UIntOperation.GetBitsValue(registers[5].R, 7, 0); ;//第一次耦合优化
            var CascadeGain = (int)UIntOperation.GetBitsValue(registers[1].V, 15, 0); ;//级联
            var R_MODEL_F = (int)UIntOperation.GetBitsValue(registers[6].V, 1, 1); ;//是否关闭低灰偶数行优化
            var COUPLING_CONTROL_F = (int)UIntOperation.GetBitsValue(registers[5].V, 7, 0); ;//高级参数第一次优化位低八位
            var COUPLING_CONTROL_F2 = (int)UIntOperation.GetBitsValue(registers[5].V, 15, 8); ;//高级参数第一次优化高八位
            var G_MODEL_F = (int)UIntOperation.GetBitsValue(registers[6].V, 0, 0); //是否关闭低灰奇数行优化


            // Copies as many default groups as both lists hold; any registers beyond the shorter
            // length keep their current values.
            var defRs = recevierCard.ConstData.ChipRegisterGroups;
            int length = Math.Min(registers.Count, defRs.Length);

            for (int i = 0; i < length; i++)
            {
                registers[i].R = defRs[i].Red;
                registers[i].G = defRs[i].Green;
                registers[i].B = defRs[i].Blue;
                registers[i].V = defRs[i].VRed;
            }

            //帧格式
            WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, 0, 5, 0, (byte)(Scantype - 1));

            //是否需要手动设置
            WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, 3, 4, 0, (byte)RGroupCascadeGainLowFour);
            // Puts each saved cascade field back into the register index and bit range it was read
            // from, replacing the default value there.
            WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, 2, 4, 0, (byte)GGroupCascadeGainLowFour);
            WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, 4, 1, 0, (byte)HighestBitsOfGroupCascadeGain);

            #region 高级参数  
            // The coupling limit and the saved V fields go back as they were read, so a reset to
            // defaults keeps these settings.
            WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, 5, 7, 0, (byte)COUPLING_CONTROL_S);
            WriteRegisterHelper.WriteRegister(registers, RGBType.S, 1, 15, 0, (ushort)CascadeGain);

            WriteRegisterHelper.WriteRegister(registers, RGBType.S, 6, 1, 1, (byte)R_MODEL_F);

            WriteRegisterHelper.WriteRegister(registers, RGBType.S, 5, 7, 0, (byte)COUPLING_CONTROL_F);
            WriteRegisterHelper.WriteRegister(registers, RGBType.S, 5, 15, 8, (byte)COUPLING_CONTROL_F2);
            WriteRegisterHelper.WriteRegister(registers, RGBType.S, 6, 0, 0, (byte)G_MODEL_F);


            #endregion

            // Reloads the panel from the restored list, which updates each property and sends
            // every changed value out through UCPropertyNotify before the success message appears.
            SetAllRegisterToNormalMode(registers);

            NovaMessageBox.Show(ModeBase.GetLangStrEx("恢复默认值成功!", "Chip_RestoreDefaultSuccess"));

        }
        #endregion
    }

}
