/*
 * Backs a frequency-settings page. Bindable properties cover the DCLK divisor, phase and duty, the
 * GCLK ratio (as a preset R or as raw P, M, N), PartNumPerRef with its custom refresh count, and
 * three mode bits. Most setters at once write the new value into the local Registers list and into
 * the shared receiver card's registers or CapabilityParam, then recompute. Init stores the chip,
 * registers and frequency model and builds the option lists. UpdateReceiverCardToUIParam then
 * reads register values back into the properties, and UpdateCapability recomputes GCLK, refresh
 * rate, gray depth and brightness efficiency through a fresh calculator before CheckData and
 * SetControlEnable refresh the page controls.
 */
using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using ChipCommon.Serialization;
using Common.Controls;
using Common.Log;
using Common.Params;
using GalaSoft.MvvmLight;
using LangStrResource;
using Newtonsoft.Json;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.SampleFrameWork.UI.Wpf.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Chip_ICND2069S_Pro.SupportFrequency
{
    [ChipChild("Chip_ICND2069S_Pro.ExtendProperties.UC_ICND2069S_Extend")]
    public class Chip_ICND2069S_Capability : Chip_CapabilityBase
    {
        /// <summary>
        /// One preset row: the ratio R always equals P / (M * N), so R = 2.5 with P = 10, M = 1, N
        /// = 4 gives 10 / 4.
        /// </summary>
        class PMNRStruct
        {
            public float R;
            public byte P;
            public byte M;
            public byte N;
        }

        /// <summary>
        /// Replaced by a new calculator on every UpdateCapability call; Set0x03ToGrayDepth reads
        /// GetGrayDepth from it, so it must not run before the first UpdateCapability.
        /// </summary>
        private Chip_ICND2069S_Pro.SupportFrequency2_1.Chip_ICND2069S_Caculator capability;

        ObservableCollection<KeyAndValue> _dclkClock_ItemSourse;
        ObservableCollection<int> _dclkPhase_ItemSourse;
        ObservableCollection<int> _n_ItemSourse;

        public List<Register> Registers { get; set; }

        public AddFrequencyModel FrequencyModel { get; set; }

        /// <summary>
        /// Init points these three at the readonly tables below; SavePMN picks one by the current
        /// DCLK frequency and looks up the chosen R in it.
        /// </summary>
        private PMNRStruct[] PMNRStruct8TypeData { get; set; }
        private PMNRStruct[] PMNRStruct16TypeData { get; set; }
        private PMNRStruct[] PMNRStruct30TypeData { get; set; }

        /// <summary>
        /// Set by Init and cleared by ClearReferences; while null, UpdateCapability does nothing,
        /// and RegisterUpdateCapability compares its ModeName with the chip selected on the card.
        /// </summary>
        private object Chip = null;
        /// <summary>
        /// Taken from the shared CommonConstValue instance when the object is built, so every
        /// capability object edits the same card until ClearReferences sets it to null.
        /// </summary>
        private ReceiverCard receiverCard = CommonConstValue.Instance.ReceiverCardInstance;

        /// <summary>
        /// Used when 125 / DclkUnitCycle is below 8 MHz, that is for divisors of 16 and up; the 14
        /// R values match the first branch of InitPMNList one for one.
        /// </summary>
        private readonly PMNRStruct[] PMNRStruct8Data = new PMNRStruct[]
        {
            new PMNRStruct{R = 1.75f, P = 7, M = 1, N = 4},
            new PMNRStruct{R = 2f, P = 8, M = 1, N = 4},
            new PMNRStruct{R = 2.5f, P = 10, M = 1, N = 4},
            new PMNRStruct{R = 3f, P = 12, M = 1, N = 4},
            new PMNRStruct{R = 3.5f, P = 7, M = 1, N = 2},
            new PMNRStruct{R = 4f, P = 8, M = 1, N = 2},
            new PMNRStruct{R = 4.5f, P = 9, M = 1, N = 2},
            new PMNRStruct{R = 5f, P = 10, M = 1, N = 2},
            new PMNRStruct{R = 5.5f, P = 11, M = 1, N = 2},
            new PMNRStruct{R = 6f, P = 12, M = 1, N = 2},
            new PMNRStruct{R = 7f, P = 7, M = 1, N = 1},
            new PMNRStruct{R = 8f, P = 8, M = 1, N = 1},
            new PMNRStruct{R = 9f, P = 9, M = 1, N = 1},
            new PMNRStruct{R = 10f, P = 10, M = 1, N = 1},
        };

        /// <summary>
        /// Used when 125 / DclkUnitCycle is from 8 up to below 16 MHz, that is divisors 8 to 15;
        /// the 13 R values match the second branch of InitPMNList.
        /// </summary>
        private readonly PMNRStruct[] PMNRStruct16Data = new PMNRStruct[]
        {
            new PMNRStruct{R = 0.875f, P = 7, M = 2, N = 4},
            new PMNRStruct{R = 1f, P = 8, M = 2, N = 4 },
            new PMNRStruct{R = 1.25f, P = 10, M = 2, N = 4 },
            new PMNRStruct{R = 1.5f, P = 12, M = 2, N = 4},
            new PMNRStruct{R = 1.75f, P = 7, M = 2, N = 2},
            new PMNRStruct{R = 2f, P = 8, M = 2, N = 2},
            new PMNRStruct{R = 2.5f, P = 10, M = 2, N = 2},
            new PMNRStruct{R = 3f, P = 12, M = 2, N = 2},
            new PMNRStruct{R = 3.5f, P = 7, M = 2, N = 1},
            new PMNRStruct{R = 4f, P = 8, M = 2, N = 1},
            new PMNRStruct{R = 4.5f, P = 9, M = 2, N = 1},
            new PMNRStruct{R = 5f, P = 10, M = 2, N = 1},
            new PMNRStruct{R = 5.5f, P = 11, M = 2, N = 1},
        };

        /// <summary>
        /// Used for 16 MHz and above, which among the offered clocks means divisors 5, 6 and 7; its
        /// 8 R values are the rList of InitPMNList.
        /// </summary>
        private readonly PMNRStruct[] PMNRStruct30Data = new PMNRStruct[]
        {
            new PMNRStruct{R = 0.5f, P = 4, M = 2, N = 4},
            new PMNRStruct{R = 0.625f, P = 5, M = 2, N = 4 },
            new PMNRStruct{R = 0.75f, P = 6, M = 2, N = 4},
            new PMNRStruct{R = 1f, P = 4, M = 2, N = 2},
            new PMNRStruct{R = 1.25f, P = 5, M = 2, N = 2},
            new PMNRStruct{R = 1.5f, P = 6, M = 2, N = 2},
            new PMNRStruct{R = 2f, P = 4, M = 2, N = 1},
            new PMNRStruct{R= 2.5f, P = 5, M = 2, N = 1},
        };

        public Chip_ICND2069S_Capability()
        {
            // Removing before adding keeps this instance's handler subscribed once even if the
            // constructor path runs again; ClearReferences removes it.
            ConstValue.SwitchLanguage -= UpdateLanguage;
            ConstValue.SwitchLanguage += UpdateLanguage;
        }

        /// <summary>
        /// With Replace, Newtonsoft builds a new collection on deserialization instead of adding
        /// items to the existing one, so restored lists do not grow duplicates.
        /// </summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public ObservableCollection<KeyAndValue> DclkClock_ItemSourse
        {
            get { return _dclkClock_ItemSourse; }
            set
            {
                _dclkClock_ItemSourse = value;
                RaisePropertyChanged("DclkClock_ItemSourse");
            }
        }
        public ObservableCollection<int> DclkPhase_ItemSourse
        {
            get { return _dclkPhase_ItemSourse; }
            set
            {
                _dclkPhase_ItemSourse = value;
                RaisePropertyChanged("DclkPhase_ItemSourse");
            }
        }

        /// <summary>
        /// Created once here and afterwards only cleared and refilled by InitPMNList, so the bound
        /// collection instance stays the same.
        /// </summary>
        ObservableCollection<KeyAndValue> pMN_ItemSourse = new ObservableCollection<KeyAndValue>();
        public ObservableCollection<KeyAndValue> PMN_ItemSourse
        {
            get { return pMN_ItemSourse; }
            set
            {
                pMN_ItemSourse = value;
                RaisePropertyChanged("PMN_ItemSourse");
            }
        }
        /// <summary>
        /// Like the PMN list, refilled in place by InitPMNList's sibling
        /// InitPartNumPerRefItemSourse rather than replaced.
        /// </summary>
        ObservableCollection<KeyAndValue> _partNumPerRef_ItemSourse = new ObservableCollection<KeyAndValue>();
        public ObservableCollection<KeyAndValue> PartNumPerRef_ItemSourse
        {
            get { return _partNumPerRef_ItemSourse; }
            set
            {
                _partNumPerRef_ItemSourse = value;
                RaisePropertyChanged("PartNumPerRef_ItemSourse");
            }
        }
        /// <summary>
        /// Assigned only by InitNItemList with the values 1, 2 and 4, which are the N values the
        /// register encoding in SaveN and UpdateNUI can express.
        /// </summary>
        public ObservableCollection<int> N_ItemSourse
        {
            get { return _n_ItemSourse; }
            set
            {
                if (_n_ItemSourse == value) return;
                _n_ItemSourse = value;
                RaisePropertyChanged("N_ItemSourse");
            }
        }

        /// <summary>
        /// Output only: UpdateCapability sets it to RefNumPerVs times the frame rate, for example
        /// 12 * 60 = 720.
        /// </summary>
        int _refreshRate = 720;
        public int RefreshRate
        {
            get { return _refreshRate; }
            set { _refreshRate = value; RaisePropertyChanged("RefreshRate"); }
        }

        int _grayDepth = 14;
        public int GrayDepth
        {
            get { return _grayDepth; }
            set
            {
                if (_grayDepth == value) return;
                _grayDepth = value;
                RaisePropertyChanged("GrayDepth");
            }
        }

        decimal _brightEfficiency;
        public decimal BrightEfficiency
        {
            get { return _brightEfficiency; }
            set
            {
                // Rounds to two decimals through a string, so 87.456 becomes 87.46; the value
                // shown is a percentage (UpdateCapability multiplies by 100).
                _brightEfficiency = (decimal)float.Parse(value.ToString("f2"));
                RaisePropertyChanged("BrightEfficiency");
            }
        }

        KeyAndValue _dclkClock;
        public KeyAndValue DclkClock
        {
            get { return _dclkClock; }
            set
            {
                // An item from another list is mapped to the matching item of DclkClock_ItemSourse
                // by Key, so the ComboBox sees its own instance; if no key matches, the field
                // becomes null.
                if (value == null || DclkClock_ItemSourse == null) return;
                _dclkClock = DclkClock_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                RaisePropertyChanged("DclkClock");
                // Order matters: SaveDclkClock writes DclkUnitCycle to the card first, and
                // UpdatePMN then rebuilds the ratio list and SavePMN picks its P, M, N table from
                // that new cycle.
                SaveDclkClock();
                UpdatePMN();
                UpdateCapability();
            }
        }

        /// <summary>
        /// Phase index within one DCLK cycle; its valid range is 0 to DclkUnitCycle - 1, rebuilt by
        /// InitDclkPhaseItemSourse.
        /// </summary>
        int _dclkPhase = 2;
        public int DclkPhase
        {
            get { return _dclkPhase; }
            set
            {
                if (_dclkPhase == value) return;
                _dclkPhase = value;
                RaisePropertyChanged("DclkPhase");
                SaveDclkPhase();
            }
        }

        /// <summary>
        /// 0x32 is 50; SaveDclkDuty treats it as a percentage of the cycle when deriving DclkHigh.
        /// </summary>
        int _dclkDuty = 0x32;
        public int DclkDuty
        {
            get { return _dclkDuty; }
            set
            {
                if (_dclkDuty == value) return;
                _dclkDuty = value;
                RaisePropertyChanged("DclkDuty");
                SaveDclkDuty();
            }
        }

        string _gclkClock;
        public string GclkClock
        {
            get { return _gclkClock; }
            set
            {
                _gclkClock = value;
                RaisePropertyChanged("GclkClock");

                // Stores the text as TargetGclk, so a value that does not parse as a float leaves
                // the previous target on the card.
                SaveGclk();

                // Control enabling is skipped while a send is in progress.
                if (!CommonConstValue.Instance.IsSending)
                {
                    SetControlEnable();
                }
            }
        }

        bool _doubleGclkEnable = false;
        public bool DoubleGclkEnable
        {
            get { return _doubleGclkEnable; }
            set
            {
                // Returning on an equal value stops UpdateGclkDouble from rewriting the bit and
                // recomputing when nothing changed.
                if (value == _doubleGclkEnable) return;
                _doubleGclkEnable = value;
                RaisePropertyChanged("DoubleGclkEnable");
                SaveGclkDouble();
                UpdateCapability();
            }
        }

        KeyAndValue pMN;
        public KeyAndValue PMN
        {
            get { return pMN; }
            set
            {
                if (value == null || PMN_ItemSourse == null) return;
                // Resolved by Key the same way as DclkClock; the custom entry always has Key 0x14.
                pMN = PMN_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                RaisePropertyChanged("PMN");
                // SavePMN may set P, M and N, each of which saves and recomputes on its own before
                // the final UpdateCapability here.
                SavePMN();

                UpdateCapability();
            }
        }

        int _p;
        public int P
        {
            get { return _p; }
            set
            {
                // The equality checks on P, M and N keep SavePMN from triggering writes and
                // recomputes for values that are already set.
                if (_p == value) return;
                _p = value;
                RaisePropertyChanged("P");
                SaveP();

                UpdateCapability();
            }
        }

        int _m;
        public int M
        {
            get { return _m; }
            set
            {
                if (_m == value) return;
                _m = value;
                RaisePropertyChanged("M");
                SaveM();

                UpdateCapability();
            }
        }

        int _n;
        public int N
        {
            get { return _n; }
            set
            {
                if (_n == value) return;
                _n = value;
                RaisePropertyChanged("N");
                SaveN();

                UpdateCapability();
            }
        }


        KeyAndValue _partNumPerRef;
        public KeyAndValue PartNumPerRef
        {
            get { return _partNumPerRef; }
            set
            {
                if (value == null || PartNumPerRef_ItemSourse == null) return;
                // Keys 0 to 4 are fixed part counts and Key 5 is the custom entry that hands the
                // count to CustomRefreshRate.
                _partNumPerRef = PartNumPerRef_ItemSourse.FirstOrDefault(x => x.Key == value.Key);
                RaisePropertyChanged("PartNumPerRef");
                SavePartNumPerRef();

                UpdateCapability();
            }
        }

        /// <summary>
        /// A 10-bit count kept in bits 15..6 of register 6's V plane; it only reaches the RGB
        /// part-count fields while PartNumPerRef is the custom entry.
        /// </summary>
        ushort _customRefreshRate = 16;
        public ushort CustomRefreshRate
        {
            get { return _customRefreshRate; }
            set
            {
                if (_customRefreshRate == value) return;
                _customRefreshRate = value;
                RaisePropertyChanged("CustomRefreshRate");
                SaveCustomRefreshRate();

                UpdateCapability();
            }
        }

        bool _interpolationFrameMode;
        public bool InterpolationFrameMode
        {
            get { return _interpolationFrameMode; }
            set
            {
                if (_interpolationFrameMode == value) return;
                _interpolationFrameMode = value;
                // InterpolationFrameMode and DoubleFrameRateGrayMode exclude each other; turning
                // one on turns the other off through its setter, which saves and recomputes, and
                // turning one off never touches the other, so the setters cannot loop.
                if (InterpolationFrameMode)
                {
                    DoubleFrameRateGrayMode = false;
                }
                RaisePropertyChanged("InterpolationFrameMode");
                SaveInterpolationFrameMode();
                UpdateCapability();
            }
        }

        bool _doubleFrameRateGrayMode;
        public bool DoubleFrameRateGrayMode
        {
            get { return _doubleFrameRateGrayMode; }
            set
            {
                if (_doubleFrameRateGrayMode == value) return;
                _doubleFrameRateGrayMode = value;
                RaisePropertyChanged("DoubleFrameRateGrayMode");
                if (DoubleFrameRateGrayMode)
                {
                    InterpolationFrameMode = false;
                }

                SaveDoubleFrameRateGrayMode();

                UpdateCapability();
            }
        }

        public int Line1Col4Empty { get; set; }

        public int Line2Col4Empty { get; set; }

        public int Line3Col4Empty { get; set; }

        public int Line4Col4Empty { get; set; }

        /// <summary>
        /// Call order matters: the option lists must exist before UpdateReceiverCardToUIParam
        /// selects items from them, and UpdateCapability needs the chip and registers stored here;
        /// isFirst = false keeps the lists already built.
        /// </summary>
        public override void Init(object chipTemp, List<Register> regs, AddFrequencyModel frequencyModel, bool isFirst = true)
        {
            Chip = chipTemp;
            Registers = regs;
            FrequencyModel = frequencyModel;

            // The tables are readonly instance arrays, so these properties share them rather than
            // copying.
            PMNRStruct8TypeData = PMNRStruct8Data;
            PMNRStruct16TypeData = PMNRStruct16Data;
            PMNRStruct30TypeData = PMNRStruct30Data;

            if (isFirst)
            {
                InitDclkClockItemSourse();
                InitDclkPhaseItemSourse();
                InitNItemList();
                InitPartNumPerRefItemSourse();
                InitPMNList();
            }
            // Runs on every Init, so the ratio list follows the DCLK selection carried over from
            // an earlier call.
            InitPMNList();
            UpdateReceiverCardToUIParam();
            UpdateCapability();
        }

        public override void UpdateReceiverCardToUIParam()
        {
            // Order matters: UpdateDclkClock rebuilds the PMN list that UpdateSelectedPMN then
            // searches, and UpdateLanguage only relabels once PartNumPerRef and PMN have values;
            // many of these assignments go through setters that save and recompute.
            UpdatePartNumPerRef();
            UpdateDclkClock();
            UpdateDclkPhase();
            UpdateDclkDuty();
            UpdateLanguage();
            UpdateSelectedPMN();
            UpdatePUI();
            UpdateMUI();
            UpdateNUI();
            UpdateInterpolationFrameMode();
            UpdateGclkDouble();
            UpdateDoubleFrameRateGrayMode();
            base.UpdateReceiverCardToUIParam();
        }

        public override void SaveUIParamToReceiverCard()
        {
            // Writes the base values first, then every property of this page back to the registers
            // and the card.
            base.SaveUIParamToReceiverCard();
            SaveDclkClock();
            SaveDclkPhase();
            SaveDclkDuty();
            SavePMN();
            SaveP();
            SaveM();
            SaveN();
            SavePartNumPerRef();
            SaveCustomRefreshRate();
            SaveGclk();
            SaveInterpolationFrameMode();
            SaveGclkDouble();
            SaveDoubleFrameRateGrayMode();
        }

        public override void SetScanCountToRegister(List<Register> registers, ushort index = 0, byte startBit = 5, byte endBit = 0)
        {
            base.SetScanCountToRegister(registers);
        }

        #region capability

        public override void RegisterUpdateCapability(float vsfreq = -1)
        {
            // Only handles the recompute for this object's own frequency value, and never during a
            // send or while chip parameters are being calculated.
            if (_receiverCard.ConstData.CabinetConstructionInfo == null || _receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos == null || vsfreq != FrequencyModel.FixedValue || CommonConstValue.Instance.IsSending || CommonConstValue.Instance.IsCaculateChipParam)
                return;

            // Registers are re-synced only when the chip model selected on the card has the same
            // ModeName as the chip given to Init.
            var newCard = _receiverCard.ChipList?[_receiverCard.SelectChipModelIndex] as IChipCommon;
            var curCard = Chip as IChipCommon;

            if (newCard != null && curCard != null && newCard.ModeName == curCard.ModeName)
            {
                SyncRegisterData();
                UpdateCapability();
            }
        }

        public override void UpdateCapability(float vsfreq = -1)
        {
            // The frame rate comes from an explicit vsfreq if one is given, otherwise from the
            // frequency model, otherwise 60.
            float vsfreq_ = 60f;
            if (FrequencyModel != null)
                vsfreq_ = FrequencyModel.FixedValue;

            if (receiverCard == null || Chip == null) return;

            if (vsfreq != -1f)
                vsfreq_ = vsfreq;

            // A fresh calculator fills receiverCard.ConstData.CapabilityParam, which all the
            // values below read.
            capability = new SupportFrequency2_1.Chip_ICND2069S_Caculator();
            capability.UpdateCapability<ModuleChipType>(receiverCard, vsfreq_, false);

            try {
                // GCLK in MHz is 125 / DclkUnitCycle * P / (M * N); with a divisor of 10, P = 8, M
                // = 1 and N = 4 this is 12.5 * 2 = 25.00, and 50.00 when GCLK doubling is on.
                double dclkClock = 125.0 / receiverCard.ConstData.CapabilityParam.DclkUnitCycle * ((float)receiverCard.ConstData.CapabilityParam.GclkFreqP / (receiverCard.ConstData.CapabilityParam.GclkFreqM * receiverCard.ConstData.CapabilityParam.GclkFreqN));
                if (DoubleGclkEnable) dclkClock *= 2;
                GclkClock = dclkClock.ToString("f2");
                GrayDepth = (int)receiverCard.ConstData.CapabilityParam.GrayDepth;
                RefreshRate = (int)(receiverCard.ConstData.CapabilityParam.RefNumPerVs * vsfreq_);
                // The efficiency is kept as a fraction on the card and shown as a percentage; a
                // value of zero or below leaves the previous display.
                if (receiverCard.ConstData.CapabilityParam.BrightEfficiency > 0)
                    BrightEfficiency = decimal.Parse((_receiverCard.ConstData.CapabilityParam.BrightEfficiency * 100).ToString("f2"));
                // Must follow the calculator call, since it reuses RefNumPerVs and the
                // calculator's GetGrayDepth.
                Set0x03ToGrayDepth();
            }
            catch (DivideByZeroException ex)
            {
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = "计算参数错误",
                    Content = "Function = UpdateCapability, Exception=" + ex.StackTrace,
                    ErrLevel = ErrLevel.Error
                });

            }
            SetControlStatus();
        }
        #endregion

        /// <summary>
        /// Error flags and enable states are left unchanged while a send is in progress.
        /// </summary>
        public override void SetControlStatus()
        {
            if (!CommonConstValue.Instance.IsSending)
            {
                CheckData();
                SetControlEnable();
            }
        }

        /// <summary>
        /// Relabels the custom entries after a language switch, rebuilding both lists and
        /// reselecting by Key; it assigns the fields and raises change events directly, so nothing
        /// is saved or recomputed.
        /// </summary>
        public void UpdateLanguage()
        {
            if (_partNumPerRef == null || pMN == null || PartNumPerRef_ItemSourse == null || PMN_ItemSourse == null) return;

            InitPartNumPerRefItemSourse();
            _partNumPerRef = PartNumPerRef_ItemSourse.FirstOrDefault(x => x.Key == _partNumPerRef.Key);
            RaisePropertyChanged("PartNumPerRef");

            InitPMNList();
            pMN = PMN_ItemSourse.FirstOrDefault(x => x.Key == pMN.Key);
            RaisePropertyChanged("PMN");
        }

        #region init
        /// <summary>
        /// Offers 125 MHz divided by 64 down to 4, keeping only 4 to 30 MHz: 64 gives 1.95 and 32
        /// gives 3.91, both dropped, 31 gives 4.03 and 5 gives 25.00, both kept, and 4 gives 31.25,
        /// dropped, so divisors 31 to 5 remain, with the divisor as both Key and Value.
        /// </summary>
        void InitDclkClockItemSourse()
        {
            byte dclkMin = 4;
            byte dclkMax = 64;
            List<KeyAndValue> itemSource = new List<KeyAndValue>();
            List<string> cacheItemSource = new List<string>();
            for (int i = dclkMax; i >= dclkMin; i--)
            {
                float dclkValue = 125.0f / i;
                string key = dclkValue.ToString("f2");
                byte value = (byte)i;
                if (dclkValue > 30.0 || dclkValue < 4)
                {
                    continue;
                }
                // Skips a divisor whose two-decimal text is already listed, so no two entries show
                // the same frequency.
                if (!cacheItemSource.Contains(key))
                {
                    itemSource.Add(new KeyAndValue { Key = value, Value = (uint)value, DispalyName = key + "MHz" });
                    cacheItemSource.Add(key);
                }
            }
            DclkClock_ItemSourse = new ObservableCollection<KeyAndValue>(itemSource);
        }

        /// <summary>
        /// One entry per phase step, from 0 to DclkUnitCycle - 1; a cycle of 10 gives 0..9.
        /// </summary>
        void InitDclkPhaseItemSourse()
        {
            if (receiverCard == null) return;
            List<int> itemSource = new List<int>();
            for (int i = 0; i < receiverCard.ConstData.CapabilityParam.DclkUnitCycle; i++)
            {
                itemSource.Add(i);
            }
            DclkPhase_ItemSourse = new ObservableCollection<int>(itemSource);
        }

        void InitPartNumPerRefItemSourse()
        {
            PartNumPerRef_ItemSourse.Clear();
            PartNumPerRef_ItemSourse.Add(new KeyAndValue { Key = 0, Value = 1, DispalyName = "1" });
            PartNumPerRef_ItemSourse.Add(new KeyAndValue { Key = 1, Value = 2, DispalyName = "2" });
            PartNumPerRef_ItemSourse.Add(new KeyAndValue { Key = 2, Value = 4, DispalyName = "4" });
            PartNumPerRef_ItemSourse.Add(new KeyAndValue { Key = 3, Value = 8, DispalyName = "8" });
            PartNumPerRef_ItemSourse.Add(new KeyAndValue { Key = 4, Value = 16, DispalyName = "16" });
            // Value 255 marks the custom choice, which unlocks CustomRefreshRate in
            // SetControlEnable and makes SavePartNumPerRef write that count.
            PartNumPerRef_ItemSourse.Add(new KeyAndValue { Key = 5, Value = 255, DispalyName = "自定义".GetLangStrEx("chip_Custom") });
        }

        /// <summary>
        /// Builds the ratio presets for the current DCLK, in the same order and with the same R
        /// values as the matching PMNRStruct table, plus a custom entry; while no DCLK is selected
        /// the list stays empty.
        /// </summary>
        void InitPMNList()
        {
            PMN_ItemSourse.Clear();
            if (DclkClock == null) return;

            // The item's Value is the divisor, so 125 / dclkClock below is the frequency in MHz.
            float dclkClock = float.Parse(DclkClock.Value.ToString());
            if (dclkClock <= 0)
            {
                // A divisor of 0 or less is treated as 12.5, which gives 10 MHz and so the middle
                // branch.
                dclkClock = 12.5f;
            }

            // Divisor 20 gives 6.25 MHz and the 14-entry branch; divisor 10 gives 12.5 MHz and the
            // 13-entry branch; divisor 5 gives 25 MHz and the 8-entry branch.
            if (125.0 / dclkClock < 8)  // 8bit
            {
                float r;
                r = 1.75f;
                PMN_ItemSourse.Add(new KeyAndValue { Key = 0, Value = r, DispalyName = r.ToString() });
                for (int i = 0; i < 9; i++)
                {
                    r = 2 + 0.5f * i;
                    PMN_ItemSourse.Add(new KeyAndValue { Key = i + 1, Value = r, DispalyName = r.ToString() });
                }
                for (int i = 0; i < 4; i++)
                {
                    r = 7 + 1.0f * i;
                    PMN_ItemSourse.Add(new KeyAndValue { Key = i + 10, Value = r, DispalyName = r.ToString() });
                }
            }
            else if (125.0 / dclkClock < 16) // 16bit
            {
                float r;
                r = 0.875f;
                PMN_ItemSourse.Add(new KeyAndValue { Key = 0, Value = r, DispalyName = r.ToString() });

                for (int i = 0; i < 5; i++)
                {
                    r = 1 + 0.25f * i;
                    PMN_ItemSourse.Add(new KeyAndValue { Key = i + 1, Value = r, DispalyName = r.ToString() });
                }
                for (int i = 0; i < 7; i++)
                {
                    r = 2.5f + 0.5f * i;
                    PMN_ItemSourse.Add(new KeyAndValue { Key = i + 6, Value = r, DispalyName = r.ToString() });
                }

            }
            else        // 30bit
            {
                var rList = new float[] { 0.5f, 0.625f, 0.75f, 1, 1.25f, 1.5f, 2f, 2.5f };
                foreach (var r in rList)
                {
                    // Keys here run 0 to 7 in step with the list count.
                    PMN_ItemSourse.Add(new KeyAndValue { Key = PMN_ItemSourse.Count, Value = r, DispalyName = r.ToString() });
                }
            }

            // Key 0x14 with Value 255 is the custom entry in every branch; SavePMN sets the custom
            // flag for Key 0x14 and skips the table lookup for Value 255.
            PMN_ItemSourse.Add(new KeyAndValue { Key = 0x14, Value = 255, DispalyName = "自定义".GetLangStrEx("chip_Custom") });

        }

        void InitNItemList()
        {
            N_ItemSourse = new ObservableCollection<int> { 1, 2, 4 };
        }
        #endregion

        #region update
        /// <summary>
        /// Selects the entry whose divisor equals the card's DclkUnitCycle by writing the field
        /// directly, so nothing is saved back to the card.
        /// </summary>
        void UpdateDclkClock()
        {
            if (receiverCard == null) return;

            foreach (var item in DclkClock_ItemSourse)
            {
                if (item.Key == receiverCard.ConstData.CapabilityParam.DclkUnitCycle)
                {
                    _dclkClock = item;
                    RaisePropertyChanged("DclkClock");
                    break;
                }
            }
            // If the card's cycle is not offered, the first entry is taken, which is divisor 31
            // (about 4.03 MHz).
            if (DclkClock == null)
            {
                _dclkClock = DclkClock_ItemSourse[0];
                RaisePropertyChanged("DclkClock");
            }
            // The ratios offered follow the clock, as when the clock is chosen on the page.
            InitPMNList();
        }

        /// <summary>
        /// Goes through the DclkPhase setter, so the matched phase is also written back to the
        /// card.
        /// </summary>
        void UpdateDclkPhase()
        {
            if (receiverCard == null) return;

            bool isFindDclkPhase = false;
            for (int i = 0; i < _dclkPhase_ItemSourse.Count; i++)
            {
                if (_dclkPhase_ItemSourse[i] == (int)receiverCard.ConstData.CapabilityParam.DclkPhase)
                {
                    DclkPhase = _dclkPhase_ItemSourse[i];
                    isFindDclkPhase = true;
                    break;
                }
            }
            if (!isFindDclkPhase)
            {
                // An unknown phase falls back to the last entry, the largest phase in the current
                // cycle.
                DclkPhase = _dclkPhase_ItemSourse[_dclkPhase_ItemSourse.Count - 1];
            }
        }

        void UpdateDclkDuty()
        {
            if (receiverCard == null) return;

            // The duty lives in bits 8..2 of register 0's V plane, the same field SaveDclkDuty
            // writes.
            DclkDuty = (int)UIntOperation.GetBitsValue(Registers[0].V, 0x08, 0x02);
        }

        void UpdateSelectedPMN()
        {
            if (receiverCard == null || PMN_ItemSourse == null || Registers == null || Registers.Count == 0)
                return;

            // Bit 0 of register 6's V plane is the custom flag written by SavePMN; when set, the
            // custom entry, which InitPMNList always adds last, is selected.
            if (UIntOperation.GetBitsValue(Registers[6].V, 0, 0) == 1)
            {
                PMN = PMN_ItemSourse.LastOrDefault();
            }
            else
            {

                bool isFoundR = false;
                // The value named M comes from register 3, which SaveP writes, and the value named
                // P from register 2, which SaveM writes, so R below works out as the stored P over
                // M times N.
                byte M = (byte)UIntOperation.GetBitsValue(Registers[3].R, 4, 0);
                byte P = (byte)UIntOperation.GetBitsValue(Registers[2].R, 4, 0);
                byte reg4bit0 = (byte)UIntOperation.GetBitsValue(Registers[4].R, 1, 0);
                byte N = RegValueToGclkFreqN(reg4bit0);
                // R is cut to three decimals: register 3 = 8, register 2 = 1 and field value 3 (N
                // = 4) give 8 / 4 = 2.000, which matches the preset 2.
                float R = Convert.ToSingle((int)(((M * 1.0) / (P * N * 1.0)) * 1000) / 1000.0);
                foreach (var p in PMN_ItemSourse)
                {
                    // Compares at thousandths so float values such as 0.875 or 0.625 match despite
                    // rounding.
                    if ((float.Parse(p.Value.ToString()) * 1000).Equals((int)(R * 1000)))
                    {
                        PMN = p;
                        isFoundR = true;
                        break;
                    }
                }
                if (!isFoundR)
                {
                    // A register combination that matches no preset is shown as custom.
                    PMN = PMN_ItemSourse.LastOrDefault();
                }
            }
        }

        /// <summary>
        /// Called after a DCLK change: keeps the same R if the new list has it, otherwise falls
        /// back to the first preset, and the PMN setter then rewrites P, M and N from the new
        /// table.
        /// </summary>
        void UpdatePMN()
        {
            if (_receiverCard == null || PMN_ItemSourse == null || PMN == null) return;

            float currentR = float.Parse(PMN.Value.ToString());
            InitPMNList();
            var equal = PMN_ItemSourse.FirstOrDefault(x => Convert.ToSingle(x.Value) == currentR);
            if (equal != null)
            {
                PMN = equal;
            }
            else
            {
                // Index 0 is the lowest preset ratio in each branch.
                PMN = PMN_ItemSourse[0];
            }
        }



        void UpdatePUI()
        {
            if (_receiverCard == null || Registers == null || Registers.Count <= 0) return;
            // Reads bits 4..0 of register 3, the field SaveP writes, and clamps to at least 1 so a
            // zero field never becomes P = 0.
            P = (int)Math.Max(UIntOperation.GetBitsValue(Registers[3].R, 4, 0), 1);
        }

        void UpdateMUI()
        {
            if (_receiverCard == null || Registers == null || Registers.Count <= 0) return;
            // Same for M from register 2.
            M = (int)Math.Max(UIntOperation.GetBitsValue(Registers[2].R, 4, 0), 1);
        }

        void UpdateNUI()
        {
            if (_receiverCard == null || Registers == null || Registers.Count <= 0 || N_ItemSourse == null) return;

            // The field stores log2(N) + 1: 1 gives 2^0 = 1, 2 gives 2, 3 gives 4, and 0 is
            // clamped to give 1.
            int bitsValue = (int)UIntOperation.GetBitsValue(Registers[4].R, 1, 0) - 1;
            if (bitsValue < 0)
                bitsValue = 0;
            N = N_ItemSourse.FirstOrDefault(x => x == (int)Math.Pow(2, bitsValue));
        }

        void UpdatePartNumPerRef()
        {
            if (_receiverCard == null || Registers == null || Registers.Count <= 0 || PartNumPerRef_ItemSourse == null) return;
            // The V plane of register 5 holds the PartNumPerRef Key; assigning through the setter
            // saves, which for the custom Key writes the current CustomRefreshRate into the RGB
            // fields.
            byte tmp = (byte)UIntOperation.GetBitsValue(Registers[5].V, 7, 0);
            PartNumPerRef = PartNumPerRef_ItemSourse.FirstOrDefault(x => x.Key == tmp);
            // Set after PartNumPerRef so that, when it changes, SaveCustomRefreshRate sees Key 5
            // in register 5 and rewrites the RGB fields with this value.
            CustomRefreshRate = (ushort)UIntOperation.GetBitsValue(Registers[6].V, 15, 6);
        }

        void UpdateInterpolationFrameMode()
        {
            if (Registers == null) return;
            // Bit 0 of register 43's red plane; the setter switches off the double-rate gray mode
            // when this is on.
            InterpolationFrameMode = UIntOperation.GetBitsValue(Registers[43].R, 0, 0) != 0;
        }

        void UpdateGclkDouble()
        {
            if (Registers == null) return;
            DoubleGclkEnable = UIntOperation.GetBitsValue(Registers[11].R, 6, 6) != 0;
        }

        void UpdateDoubleFrameRateGrayMode()
        {
            if (Registers == null) return;
            DoubleFrameRateGrayMode = UIntOperation.GetBitsValue(Registers[20].R, 7, 7) != 0;
        }

        #endregion

        #region save
        /// <summary>
        /// Stores the divisor as the card's DclkUnitCycle, then rebuilds the phase list for the new
        /// cycle.
        /// </summary>
        void SaveDclkClock()
        {
            if (receiverCard == null || DclkClock == null) return;
            receiverCard.ConstData.CapabilityParam.DclkUnitCycle = (uint)DclkClock.Key;

            int tempPhase = DclkPhase;
            InitDclkPhaseItemSourse();
            // Keeps the phase if it fits the new cycle, otherwise takes the last phase; with phase
            // 12 and a new cycle of 10 the phase becomes 9.
            if (tempPhase >= _receiverCard.ConstData.CapabilityParam.DclkUnitCycle)
            {
                DclkPhase = DclkPhase_ItemSourse[DclkPhase_ItemSourse.Count - 1];
            }
            else
            {
                DclkPhase = tempPhase;
            }
        }

        void SaveDclkPhase()
        {
            if (receiverCard == null) return;
            receiverCard.ConstData.CapabilityParam.DclkPhase = (uint)DclkPhase;
        }

        void SaveDclkDuty()
        {
            if (receiverCard == null || Registers == null || Registers.Count <= 0) return;
            // The duty is written to the card parameters and to the same bits of local and card
            // registers, so both copies agree.
            receiverCard.ConstData.CapabilityParam.DclkHighRatio = (uint)DclkDuty;
            WriteRegisterHelper.WriteRegister(Registers, RGBType.V, 0, 8, 2, (uint)DclkDuty);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.V, 0, 8, 2, (uint)DclkDuty);

            // DclkHigh is the high part of the cycle in counts: a cycle of 10 at 50 percent gives
            // 5.
            receiverCard.ConstData.CapabilityParam.DclkHigh = (uint)(receiverCard.ConstData.CapabilityParam.DclkUnitCycle * DclkDuty / 100f);

        }

        void SavePartNumPerRef()
        {
            if (receiverCard == null || Registers == null || Registers.Count == 0 || PartNumPerRef == null) return;

            // Register 5's V plane keeps the Key, which UpdatePartNumPerRef and
            // SaveCustomRefreshRate read back.
            WriteRegisterHelper.WriteRegister(Registers, RGBType.V, 5, 7, 0, (uint)PartNumPerRef.Key);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.V, 5, 7, 0, (uint)PartNumPerRef.Key);
            if (PartNumPerRef.Key != 0x05)
            {
                // For a fixed choice the Value becomes SubFields, and its part count is split into
                // a low byte in register 5 bits 7..0 and two high bits in register 12 bits 7..6;
                // Value 2 gives 512 = 0x200, so 0x00 and 2, and Value 1 gives 1023, so 0xFF and 3.
                byte tmpSubFiled = Convert.ToByte(PartNumPerRef.Value);
                _receiverCard.ConstData.CapabilityParam.SubFields = tmpSubFiled;
                WriteRegisterHelper.WriteRegister(Registers, RGBType.RGB, 5, 7, 0, (byte)(GetPartNumBySubField(tmpSubFiled) & 0xff));
                WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.RGB, 5, 7, 0, (byte)(GetPartNumBySubField(tmpSubFiled) & 0xff));
                WriteRegisterHelper.WriteRegister(Registers, RGBType.RGB, 12, 7, 6, (byte)((GetPartNumBySubField(tmpSubFiled) >> 8) & 0x3));
                WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.RGB, 12, 7, 6, (byte)((GetPartNumBySubField(tmpSubFiled) >> 8) & 0x3));
            }
            else
            {
                // For the custom choice the same two fields take CustomRefreshRate instead, split
                // the same way.
                WriteRegisterHelper.WriteRegister(Registers, RGBType.RGB, 5, 7, 0, (byte)(CustomRefreshRate & 0xff));
                WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.RGB, 5, 7, 0, (byte)(CustomRefreshRate & 0xff));
                WriteRegisterHelper.WriteRegister(Registers, RGBType.RGB, 12, 7, 6, (byte)(CustomRefreshRate >> 8));
                WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.RGB, 12, 7, 6, (byte)(CustomRefreshRate >> 8));
            }
        }

        void SaveCustomRefreshRate()
        {
            if (_receiverCard == null || Registers == null || Registers.Count <= 0) return;
            // The 10-bit count is kept in bits 15..6 of register 6's V plane, where
            // UpdatePartNumPerRef reads it back.
            WriteRegisterHelper.WriteRegister(Registers, RGBType.V, 6, 0xf, 6, (uint)CustomRefreshRate);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.V, 6, 0xf, 6, (uint)CustomRefreshRate);

            // Only when the saved PartNumPerRef Key is 5 does the count also replace the RGB
            // part-count fields.
            if (UIntOperation.GetBitsValue(Registers[5].V, 7, 0) == 5)
            {
                WriteRegisterHelper.WriteRegister(Registers, RGBType.RGB, 5, 7, 0, (byte)(CustomRefreshRate & 0xff));
                WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.RGB, 5, 7, 0, (byte)(CustomRefreshRate & 0xff));
                WriteRegisterHelper.WriteRegister(Registers, RGBType.RGB, 12, 7, 6, (byte)(CustomRefreshRate >> 8));
                WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.RGB, 12, 7, 6, (byte)(CustomRefreshRate >> 8));
            }
        }

        /// <summary>
        /// Writes the custom flag, then, for a preset, looks up P, M and N by R in the table for
        /// the current DclkUnitCycle and saves them to the card and the P, M and N properties.
        /// </summary>
        void SavePMN()
        {
            if (PMN == null || Registers == null || Registers.Count == 0 || PMNRStruct8TypeData == null) return;
            WriteRegisterHelper.WriteRegister(Registers, RGBType.V, 6, 0, 0, (byte)(PMN.Key == 0x14 ? 1 : 0));
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.V, 6, 0, 0, (byte)(PMN.Key == 0x14 ? 1 : 0));

            byte p = 7, m = 1, n = 4;
            // For the custom entry P, M and N are left as set by hand.
            if (Convert.ToInt32(PMN.Value) == 255) return;

            // The same MHz thresholds as InitPMNList, here computed from the saved DclkUnitCycle,
            // so the table agrees with the list the preset came from.
            if (125.0 / receiverCard.ConstData.CapabilityParam.DclkUnitCycle < 8)
            {
                foreach (var item in PMNRStruct8TypeData)
                {
                    // Compares at thousandths; with no match the defaults 7, 1, 4 (R = 1.75) are
                    // kept.
                    if ((int)(item.R * 1000) == (int)(float.Parse(PMN.Value.ToString()) * 1000))
                    {
                        p = item.P;
                        m = item.M;
                        n = item.N;
                    }
                }
            }
            else if (125.0 / receiverCard.ConstData.CapabilityParam.DclkUnitCycle < 16)
            {
                foreach (var item in PMNRStruct16TypeData)
                {
                    if ((int)(item.R * 1000) == (int)(float.Parse(PMN.Value.ToString()) * 1000))
                    {
                        p = item.P;
                        m = item.M;
                        n = item.N;
                    }
                }
            }
            else
            {
                foreach (var item in PMNRStruct30TypeData)
                {
                    if ((int)(item.R * 1000) == (int)(float.Parse(PMN.Value.ToString()) * 1000))
                    {
                        p = item.P;
                        m = item.M;
                        n = item.N;
                    }
                }
            }

            // Written before the properties so the UpdateCapability each property setter triggers
            // already sees the new values.
            receiverCard.ConstData.CapabilityParam.GclkFreqP = p;
            receiverCard.ConstData.CapabilityParam.GclkFreqM = m;
            receiverCard.ConstData.CapabilityParam.GclkFreqN = n;

            P = p;
            M = m;
            N = n;
        }

        public void SaveGclk()
        {
            if (_receiverCard == null || DclkClock == null || _gclkClock == null) return;
            // GclkUnitCycle takes the DCLK divisor; the GCLK text is stored as TargetGclk with any
            // "MHz" suffix removed.
            _receiverCard.ConstData.CapabilityParam.GclkUnitCycle = (uint)DclkClock.Key;
            var tempGclk = _gclkClock.Replace("MHz", "");
            if (float.TryParse(tempGclk, out float targetGclk))
            {
                _receiverCard.ConstData.CapabilityParam.TargetGclk = targetGclk;
            }
        }

        void SaveP()
        {
            if (Registers != null)
            {
                // P goes into bits 4..0 of register 3 in all colour planes, locally and on the
                // card.
                WriteRegisterHelper.WriteRegister(Registers, RGBType.RGB, 3, 4, 0, (uint)_p);
            }
            if (_receiverCard != null)
            {
                WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.RGB, 3, 4, 0, (uint)_p);
            }
        }

        void SaveM()
        {
            if (Registers != null && Registers.Count > 0)
            {
                // M goes into bits 4..0 of register 2 in all colour planes.
                WriteRegisterHelper.WriteRegister(Registers, RGBType.RGB, 2, 4, 0, (uint)_m);
            }
            if (_receiverCard != null)
            {
                WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.RGB, 2, 4, 0, (uint)_m);
            }
        }

        void SaveN()
        {
            // Encodes N as log2(N) + 1: N = 1 gives 1, 2 gives 2 and 4 gives 3, in bits 1..0 of
            // register 4.
            uint value = (uint)Math.Log(N, 2) + 1;
            if (Registers != null)
            {
                WriteRegisterHelper.WriteRegister(Registers, RGBType.RGB, 4, 1, 0, value);
            }

            if (_receiverCard != null)
            {
                WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.RGB, 4, 1, 0, value);
            }
        }
        void SaveInterpolationFrameMode()
        {
            if (receiverCard == null || Registers == null || Registers.Count <= 0) return;
            // Bit 0 of register group 43 is set in the red, green and blue planes on the card and
            // then in the local registers, which Set0x03ToGrayDepth reads.
            receiverCard.ConstData.ChipRegisterGroups[43].Red = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[43].Red, 0, 0, (byte)(InterpolationFrameMode ? 1 : 0));
            receiverCard.ConstData.ChipRegisterGroups[43].Green = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[43].Green, 0, 0, (byte)(InterpolationFrameMode ? 1 : 0));
            receiverCard.ConstData.ChipRegisterGroups[43].Blue = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[43].Blue, 0, 0, (byte)(InterpolationFrameMode ? 1 : 0));

            Registers[43].R = UIntOperation.SetBitsValue(Registers[43].R, 0, 0, (byte)(InterpolationFrameMode ? 1 : 0));
            Registers[43].G = UIntOperation.SetBitsValue(Registers[43].G, 0, 0, (byte)(InterpolationFrameMode ? 1 : 0));
            Registers[43].B = UIntOperation.SetBitsValue(Registers[43].B, 0, 0, (byte)(InterpolationFrameMode ? 1 : 0));
        }

        void SaveGclkDouble()
        {
            if (receiverCard == null || Registers == null || Registers.Count <= 0) return;
            // Bit 6 of register 11 in every colour plane; Set0x03ToGrayDepth doubles MaxGamma when
            // it is set.
            receiverCard.ConstData.ChipRegisterGroups[11].Red = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[11].Red, 6, 6, (byte)(DoubleGclkEnable ? 1 : 0));
            receiverCard.ConstData.ChipRegisterGroups[11].Green = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[11].Green, 6, 6, (byte)(DoubleGclkEnable ? 1 : 0));
            receiverCard.ConstData.ChipRegisterGroups[11].Blue = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[11].Blue, 6, 6, (byte)(DoubleGclkEnable ? 1 : 0));

            Registers[11].R = UIntOperation.SetBitsValue(Registers[11].R, 6, 6, (byte)(DoubleGclkEnable ? 1 : 0));
            Registers[11].G = UIntOperation.SetBitsValue(Registers[11].G, 6, 6, (byte)(DoubleGclkEnable ? 1 : 0));
            Registers[11].B = UIntOperation.SetBitsValue(Registers[11].B, 6, 6, (byte)(DoubleGclkEnable ? 1 : 0));
        }

        void SaveDoubleFrameRateGrayMode()
        {
            if (receiverCard == null || Registers == null || Registers.Count <= 0) return;
            // Bit 7 of register 20 in every colour plane; Set0x03ToGrayDepth checks it first when
            // deriving the repeat count.
            receiverCard.ConstData.ChipRegisterGroups[20].Red = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[20].Red, 7, 7, (byte)(DoubleFrameRateGrayMode ? 1 : 0));
            receiverCard.ConstData.ChipRegisterGroups[20].Green = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[20].Green, 7, 7, (byte)(DoubleFrameRateGrayMode ? 1 : 0));
            receiverCard.ConstData.ChipRegisterGroups[20].Blue = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[20].Blue, 7, 7, (byte)(DoubleFrameRateGrayMode ? 1 : 0));

            Registers[20].R = UIntOperation.SetBitsValue(Registers[20].R, 7, 7, (byte)(DoubleFrameRateGrayMode ? 1 : 0));
            Registers[20].G = UIntOperation.SetBitsValue(Registers[20].G, 7, 7, (byte)(DoubleFrameRateGrayMode ? 1 : 0));
            Registers[20].B = UIntOperation.SetBitsValue(Registers[20].B, 7, 7, (byte)(DoubleFrameRateGrayMode ? 1 : 0));
        }

        #endregion


        /// <summary>
        /// Drops the chip, card and frequency model and the language handler; with the card null,
        /// most save and update methods return early.
        /// </summary>
        public void ClearReferences()
        {
            Chip = null;
            receiverCard = null;
            FrequencyModel = null;
            ConstValue.SwitchLanguage -= UpdateLanguage;

        }

        public void Update(ReceiverCard receiver, AddFrequencyModel model)
        {
            // Takes the new frequency model, then re-reads the card into the page and recomputes
            // with that model's frame rate.
            FrequencyModel = model;
            UpdateReceiverCardToUIParam();
            UpdateCapability();
        }

        public AddFrequencyModel GetFrequencyModel()
        {
            // The hard cast throws if the selected chip is of another type; the defaults are taken
            // at the same index as this object in CardParam, and null is returned when it is not
            // listed.
            var chipModel = (Chip_ICND2069S)ChipCommon.ConstValue.NowSelectChipCommon;
            int index = chipModel.CardParam.IndexOf(this);
            if (index < 0) return null;
            return chipModel.FrequencyDefaults[index];
        }

        #region GclkFreqNConvert

        /// <summary>
        /// 4→3，其余不变
        /// </summary>
        /// <param name="regVal">第4行BIT[0:1]</param>
        /// <returns></returns>
        static uint RegValueFromGclkFreqN(byte regVal)
        {
            if (regVal == 4) return 3;
            return regVal;
        }

        /// <summary>
        /// 3→4，其余不变
        /// </summary>
        /// <param name="regVal">第4行BIT[0:1]</param>
        /// <returns></returns>
        internal static byte RegValueToGclkFreqN(byte regVal)
        {
            // UpdateSelectedPMN uses this so that field value 3 counts as N = 4 when computing the
            // ratio.
            if (regVal == 3) return 4;
            return regVal;
        }
        #endregion

        /// <summary>
        /// Maps a SubFields value to the part count written by SavePartNumPerRef: 1 gives 1023, 2
        /// gives 512, 4 gives 256, 8 gives 128, 16 gives 64, and any other value gives 0.
        /// </summary>
        ushort GetPartNumBySubField(byte partNumPerRef)
        {
            ushort parktNum = 0;

            switch (partNumPerRef)
            {
                case 1:
                    parktNum = 1024 - 1;
                    break;
                case 2:
                    parktNum = 512;
                    break;
                case 4:
                    parktNum = 256;
                    break;
                case 8:
                    parktNum = 128;
                    break;
                case 16:
                    parktNum = 64;
                    break;
            }
            return parktNum;
        }

        #region 更新灰度
        /// <summary>
        /// Derives the repeat count from RefNumPerVs and the mode bits, writes it into register 1,
        /// recomputes MaxGamma from it and updates GrayDepth through the calculator.
        /// </summary>
        public void Set0x03ToGrayDepth()
        {
            byte rptcnt;
            // With RefNumPerVs = 12, double-rate gray mode gives 11, interpolation gives 6 and
            // neither gives 12; the double-rate check wins if both bits are set.
            if (UIntOperation.GetBitsValue(Registers[20].R, 7, 7) == 1)
            {
                rptcnt = (byte)(receiverCard.ConstData.CapabilityParam.RefNumPerVs - 1);
            }
            else if (UIntOperation.GetBitsValue(Registers[43].R, 0, 0) == 1)
            {
                rptcnt = (byte)(receiverCard.ConstData.CapabilityParam.RefNumPerVs / 2);
            }
            else
            {
                rptcnt = (byte)receiverCard.ConstData.CapabilityParam.RefNumPerVs;
            }
            // Capped at 128 because the field below holds rptcnt - 1 in seven bits (0 to 127).
            rptcnt = rptcnt > 128 ? (byte)128 : rptcnt;
            receiverCard.ConstData.ChipRegisterGroups[1].Red = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[1].Red, 6, 0, (byte)(rptcnt - 1));
            receiverCard.ConstData.ChipRegisterGroups[1].Green = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[1].Green, 6, 0, (byte)(rptcnt - 1));
            receiverCard.ConstData.ChipRegisterGroups[1].Blue = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[1].Blue, 6, 0, (byte)(rptcnt - 1));
            Registers[1].R = UIntOperation.SetBitsValue(Registers[1].R, 6, 0, (byte)(rptcnt - 1));
            Registers[1].G = UIntOperation.SetBitsValue(Registers[1].G, 6, 0, (byte)(rptcnt - 1));
            Registers[1].B = UIntOperation.SetBitsValue(Registers[1].B, 6, 0, (byte)(rptcnt - 1));

            // The part count is read back from register 12 bits 7..6 (high) and register 5 bits
            // 7..0 (low) on the card, as SavePartNumPerRef wrote it.
            int highext = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[12].Red, 7, 6);
            int extpre = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, 0);
            // Repeat count times part count: field 11 (12 repeats) with high bits 2 and low byte 0
            // gives 12 * 512 = 6144, and 12288 with GCLK doubling.
            long DeltaPulse = (UIntOperation.GetBitsValue(Registers[1].R, 6, 0) + 1) * (highext * 256 + extpre);
            if (UIntOperation.GetBitsValue(Registers[11].R, 6, 6) == 1) DeltaPulse *= 2;
            receiverCard.ConstData.CapabilityParam.MaxGamma = (uint)DeltaPulse;
            // The calculator computes gray depth from the card after MaxGamma is updated, so this
            // must come last.
            receiverCard.ConstData.CapabilityParam.GrayDepth = (uint)capability.GetGrayDepth(receiverCard);
            GrayDepth = (int)receiverCard.ConstData.CapabilityParam.GrayDepth;
        }
        #endregion

        #region 更新界面显示、控件使能
        /// <summary>
        /// 根据PMN和Gclk Chip软设计中重新计算，需要检测是否错误
        /// </summary>
        void CheckData()
        {
            // Controls are looked up by property name in the display parameter group; a missing
            // control skips its check.
            var dclkClockControl = ExpandHelper.FindFrequencyControl("DclkClock", FreqyencyGroupEnum.显示采集参数) as NovaComboBox;
            var partNumPerRefControl = ExpandHelper.FindFrequencyControl("PartNumPerRef", FreqyencyGroupEnum.显示采集参数) as NovaComboBox;
            var brightEfficiencyControl = ExpandHelper.FindFrequencyControl("BrightEfficiency", FreqyencyGroupEnum.显示采集参数) as NovaTextBlock;
            var gclkClockControl = ExpandHelper.FindFrequencyControl("GclkClock", FreqyencyGroupEnum.显示采集参数) as NovaTextBlock;
            if (dclkClockControl != null && PMN != null)
            {
                // Flags the DCLK when the card's total GCLK units per scan fall below
                // GclkCountPerScan divided by the chosen R.
                dclkClockControl.IsError = _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan < _receiverCard.ConstData.CapabilityParam.GclkCountPerScan / Convert.ToDouble(PMN.Value);
                RaisePropertyChanged("DclkClock");
            }

            //Bright Efficiency > 100
            if (brightEfficiencyControl != null)
            {
                brightEfficiencyControl.IsError = BrightEfficiency > 100;
                RaisePropertyChanged("BrightEfficiency");
            }

            if (partNumPerRefControl != null)
            {
                // Sums the part-count and related fields of registers 12, 5, 6, 11 and 13 and
                // flags PartNumPerRef when the total is 24 or less.
                partNumPerRefControl.IsError = UIntOperation.GetBitsValue(Registers[12].R, 5, 0) + UIntOperation.GetBitsValue(Registers[12].R, 7, 6) * 256 + UIntOperation.GetBitsValue(Registers[5].R, 7, 0) + UIntOperation.GetBitsValue(Registers[6].R, 5, 0) + UIntOperation.GetBitsValue(Registers[11].R, 5, 0) + UIntOperation.GetBitsValue(Registers[13].R, 5, 0) <= 24;
                RaisePropertyChanged("PartNumPerRef");
            }

            //GCLK频率不能超过180
            if (gclkClockControl != null)
            {
                // Text that does not parse becomes 0 and so is not flagged.
                float.TryParse(GclkClock, out float val);
                gclkClockControl.IsError = val > 180;
                RaisePropertyChanged("GclkClock");
            }
        }

        /// <summary>
        /// RR、PP、MM、N使能设置
        /// partnumPerRef==0x05，RR可设置；model.ref==255，PP、MM、N可设置
        /// </summary>
        public void SetControlEnable()
        {
            // Each lookup returns early when its control is missing, so later controls keep their
            // previous enable state.
            if (_receiverCard == null || PMN == null) return;

            var customRefreshRateControl = ExpandHelper.FindFrequencyControl("CustomRefreshRate", FreqyencyGroupEnum.显示采集参数) as NovaNumberField;
            if (customRefreshRateControl == null || PartNumPerRef == null) return;
            // Only the custom PartNumPerRef entry (Key 5) unlocks CustomRefreshRate.
            bool rrEnable = PartNumPerRef.Key == 0x05;
            customRefreshRateControl.SetControlEnableValue(rrEnable);

            var pControl = ExpandHelper.FindFrequencyControl("P", FreqyencyGroupEnum.显示采集参数) as NovaNumberField;
            if (pControl == null) return;
            var mControl = ExpandHelper.FindFrequencyControl("M", FreqyencyGroupEnum.显示采集参数) as NovaNumberField;
            if (mControl == null) return;
            var nControl = ExpandHelper.FindFrequencyControl("N", FreqyencyGroupEnum.显示采集参数) as NovaComboBox;
            if (nControl == null) return;
            // P, M and N are editable only while the custom ratio (Value 255) is selected;
            // otherwise SavePMN fills them from the table.
            bool pmnEnable = Convert.ToInt32(PMN.Value) == 255;
            pControl.SetControlEnableValue(pmnEnable);
            mControl.SetControlEnableValue(pmnEnable);
            nControl.SetControlEnableValue(pmnEnable);

        }
        #endregion
    }
}
