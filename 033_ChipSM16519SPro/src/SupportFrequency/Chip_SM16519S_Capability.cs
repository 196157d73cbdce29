/*
 * Binds one chip's clock, grey-scale and low-grey settings to WPF controls and keeps three copies
 * of each value in step: the property backing fields, the Registers list handed to Init, and the
 * receiver card's register groups and CapabilityParam. Init builds the option lists and then pulls
 * current values out of the registers through the Update*UI methods. Each setter that changes a
 * value writes it back through its Save* method and most then call UpdateCapability.
 * UpdateCapability runs the calculator for the current frame rate, writes its counts into
 * registers, and refreshes derived values such as RefreshRate, GclkFreq, GrayDepth and
 * StartRefresh. SetControlStatus then sets enable and error states on controls looked up by name,
 * except while a send is in progress.
 */
using ChipCommon.Enums;
using ChipCommon.Model;
using Common.Controls;
using Common.Params;
using Common.Public.Enums;
using Common.Public.Models;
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
using System.Text.RegularExpressions;
using LangStrResource;
using Common.Log;
using Chip_SM16519S_Pro.SupportFrequency2_1;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Attributes;
using KeyAndValue = ChipCommon.Model.KeyAndValue;


namespace Chip_SM16519S_Pro.SupportFrequency
    {
    /// <summary>
    /// One set of capability settings for this chip. Most setters write straight through to both
    /// register copies, so assigning a property is never display-only unless noted.
    /// </summary>
    [ChipChild("Chip_SM16519S_Pro.ViewModel.UC_SM16519S_Extend")]
    public class Chip_SM16519S_Capability : Chip_CapabilityBase
        {
        /// <summary>
        /// Same range as the literal bounds 64 and 4 of the divider loop in InitDclkFreqItemList,
        /// which does not read these constants.
        /// </summary>
        public const byte SHIFT_UNIT_MIN = 4;
        public const byte SHIFT_UNIT_MAX = 64;

        /// <summary>
        /// Supplies FixedValue, the frame rate UpdateCapability uses instead of 60 and that
        /// RegisterUpdateCapability compares vsfreq against. Set by Init and Update, cleared by
        /// ClearReferences.
        /// </summary>
        public AddFrequencyModel FrequencyModel { get; set; }
        /// <summary>
        /// Chip object from Init, or from NowSelectChipCommon in Update. UpdateCapability does
        /// nothing while it is null, and RegisterUpdateCapability compares its ModeName with the
        /// receiver card's selected chip.
        /// </summary>
        private dynamic Chip = null;
        /// <summary>
        /// Kept for the object's lifetime so that LittleRefNumPerVs, LittlePeriodCount and the
        /// other results of the latest calculation can be read right after UpdateCapability calls
        /// it.
        /// </summary>
        private readonly Chip_SM16519S_Caculator _caculator = new Chip_SM16519S_Caculator();
        /// <summary>
        /// Evaluated once when the object is built. Methods here read through both this field and
        /// _receiverCard.ConstData.
        /// </summary>
        private readonly ReceiverCardConstData _receiverConstData = CommonConstValue.Instance.ReceiverCardInstance.ConstData;
        /// <summary>
        /// Register list from Init. It is indexed directly at 0 and 6 and written through
        /// WriteRegisterHelper by group index. Most Update*UI methods bail out unless it has at
        /// least as many entries as the card has register groups.
        /// </summary>
        private List<Register> Registers = null;

        //SM16519S 支持8翻16
        public List<List<int>> PLookUpTable;
        /// <summary>
        /// 16 rows, one per key 0 to 15 of the P list used when DclkUnitCycle is above 10.
        /// </summary>
        private readonly List<List<int>> pLookUpTalbe8 = new List<List<int>>
            {
            new List<int>{ 1, 5, 2 },
            new List<int>{ 1, 11, 4 },
            new List<int>{ 1, 3, 1 },
            new List<int>{ 1, 13, 4 },
            new List<int>{ 1, 7, 2 },
            new List<int>{ 1, 15, 4 },
            new List<int>{ 1, 4, 1 },
            new List<int>{ 1, 17, 4 },
            new List<int>{ 1, 9, 2 },
            new List<int>{ 1, 5, 1 },
            new List<int>{ 1, 11, 2 },
            new List<int>{ 1, 6, 1 },
            new List<int>{ 1, 7, 1 },
            new List<int>{ 1, 8, 1 },
            new List<int>{ 1, 9, 1 },
            new List<int>{ 1, 10, 1 }
            };
        /// <summary>
        /// 22 rows, one per key 0 to 21 of the P list used when DclkUnitCycle is 10 or less. Its
        /// rows from index 8 onward repeat the first 14 rows of the other table.
        /// </summary>
        private readonly List<List<int>> pLookUpTable16 = new List<List<int>>
            {
            new List<int>{ 1, 1, 2 },
            new List<int>{ 1, 3, 4 },
            new List<int>{ 1, 1, 1 },
            new List<int>{ 1, 5, 4 },
            new List<int>{ 1, 3, 2 },
            new List<int>{ 1, 7, 4 },
            new List<int>{ 1, 2, 1 },
            new List<int>{ 1, 9, 4 },
            new List<int>{ 1, 5, 2 },
            new List<int>{ 1, 11, 4 },
            new List<int>{ 1, 3, 1 },
            new List<int>{ 1, 13, 4 },
            new List<int>{ 1, 7, 2 },
            new List<int>{ 1, 15, 4 },
            new List<int>{ 1, 4, 1 },
            new List<int>{ 1, 17, 4 },
            new List<int>{ 1, 9, 2 },
            new List<int>{ 1, 5, 1 },
            new List<int>{ 1, 11, 2 },
            new List<int>{ 1, 6, 1 },
            new List<int>{ 1, 7, 1 },
            new List<int>{ 1, 8, 1 }
            };
        /// <summary>
        /// Key of the extra last P entry. Choosing it keeps P1, P2 and P3 as they are and unlocks
        /// their controls in SetControlEnable. It has no row in PLookUpTable, so the key check in
        /// the P setter is what stops it from indexing past the table.
        /// </summary>
        public const int CUSTOME_KEY = 999;

        /// <summary>
        /// Removing the handler before adding it keeps it attached at most once. SwitchLanguage is
        /// reached through the type name, so it is a static event and holds this instance reachable
        /// until ClearReferences detaches it.
        /// </summary>
        public Chip_SM16519S_Capability()
            {
            Common.Params.ConstValue.SwitchLanguage -= UpdateLanguage;
            Common.Params.ConstValue.SwitchLanguage += UpdateLanguage;
            }

        /// <summary>
        /// After this, UpdateCapability returns at once because Chip is null, and language switches
        /// no longer rebuild this object's lists.
        /// </summary>
        public void ClearReferences()
            {
            Chip = null;
            FrequencyModel = null;
            Common.Params.ConstValue.SwitchLanguage -= UpdateLanguage;
            }

        #region Itemsoures
        /// <summary>
        /// Filled in place by InitDclkFreqItemList with Clear and Add rather than replaced, so a
        /// bound view keeps the same collection.
        /// </summary>
        private ObservableCollection<KeyAndValue> _dclkDclock_ItemSourse = new ObservableCollection<KeyAndValue>();
        public ObservableCollection<KeyAndValue> DclkFreq_ItemSourse
            {
            get => _dclkDclock_ItemSourse;
            set
                {
                _dclkDclock_ItemSourse = value;
                RaisePropertyChanged("DclkFreq_ItemSourse");
                }
            }

        /// <summary>
        /// Filled in place by InitDclkPhaseItemList with phases 0 to DclkUnitCycle - 1.
        /// </summary>
        private ObservableCollection<uint> _dclkPhase_ItemSourse = new ObservableCollection<uint>();
        public ObservableCollection<uint> DclkPhase_ItemSourse
            {
            get => _dclkPhase_ItemSourse;
            set
                {
                _dclkPhase_ItemSourse = value;
                RaisePropertyChanged("DclkPhase_ItemSourse");
                }
            }

        private ObservableCollection<KeyAndValue> drivedDclkMode_ItemSourse = new ObservableCollection<KeyAndValue>();
        public ObservableCollection<KeyAndValue> DrivedDclkMode_ItemSourse
            {
            get => drivedDclkMode_ItemSourse;
            set
                {
                drivedDclkMode_ItemSourse = value;
                RaisePropertyChanged("DrivedDclkMode_ItemSourse");
                }
            }

        /// <summary>
        /// Holds 1, 2 and 4 from InitP3ItemList. It must exist before the P setter runs, because
        /// that setter looks P3 up in it.
        /// </summary>
        private ObservableCollection<int> _p3_ItemSourse;
        public ObservableCollection<int> P3_ItemSourse
            {
            get => _p3_ItemSourse;
            set
                {
                if (_p3_ItemSourse == value)
                    return;
                _p3_ItemSourse = value;
                RaisePropertyChanged("P3_ItemSourse");
                }
            }

        /// <summary>
        /// 0 to 512 in steps of 4, 129 values, matching a register field that stores the setting
        /// divided by 4.
        /// </summary>
        private ObservableCollection<int> _rowScanGrayScale_ItemSourse;
        public ObservableCollection<int> RowScanGrayScale_ItemSourse
            {
            get => _rowScanGrayScale_ItemSourse;
            set
                {
                if (_rowScanGrayScale_ItemSourse == value)
                    return;
                _rowScanGrayScale_ItemSourse = value;
                RaisePropertyChanged("RowScanGrayScale_ItemSourse");
                }
            }

        private ObservableCollection<int> _lowGrayHighRef_ItemSourse;
        public ObservableCollection<int> LowGrayHighRef_ItemSourse
            {
            get => _lowGrayHighRef_ItemSourse;
            set
                {
                _lowGrayHighRef_ItemSourse = value;
                RaisePropertyChanged("LowGrayHighRef_ItemSourse");
                }
            }

        private ObservableCollection<int> _lowGrayInsertFrame_ItemSourse;
        public ObservableCollection<int> LowGrayInsertFrame_ItemSourse
            {
            get => _lowGrayInsertFrame_ItemSourse;
            set
                {
                _lowGrayInsertFrame_ItemSourse = value;
                RaisePropertyChanged("LowGrayInsertFrame_ItemSourse");
                }
            }

        /// <summary>
        /// Rebuilt by InitPItemList with one of two key sets. The entry order must stay aligned
        /// with the rows of PLookUpTable, because the P setter maps by position.
        /// </summary>
        private ObservableCollection<KeyAndValue> _p_ItemSourse;
        public ObservableCollection<KeyAndValue> P_ItemSourse
            {
            get => _p_ItemSourse;
            set
                {
                _p_ItemSourse = value;
                RaisePropertyChanged("P_ItemSourse");
                }
            }

        /// <summary>
        /// Order matters: the position 0, 1 or 2 is what SaveGclkSelection writes and
        /// UpdateGclkSelectionUI reads back as an index.
        /// </summary>
        private ObservableCollection<string> _gclkSelection_ItemSourse;
        public ObservableCollection<string> GclkSelection_ItemSourse
            {
            get => _gclkSelection_ItemSourse;
            set
                {
                _gclkSelection_ItemSourse = value;
                RaisePropertyChanged("GclkSelection_ItemSourse");
                }
            }

        /// <summary>
        /// Backing field of GrayDepthtwo, stored as bit 4 of group 4 on all channels.
        /// </summary>
        private bool _grayDepthtwo;
        #endregion


        /// <summary>
        /// Derived in UpdateCapability as RefNumPerVs times the frame rate. Nothing here writes it
        /// to a register.
        /// </summary>
        private int _refreshRate;
        public int RefreshRate
            {
            get => _refreshRate;
            set
                {
                _refreshRate = value;
                RaisePropertyChanged("RefreshRate");
                }
            }

        private int _grayDepth;
        /// <summary>
        /// Set from CapabilityParam.GrayDepth near the end of UpdateCapability. The setter
        /// refreshes control enable states because the GrayDepthtwo checkbox depends on whether
        /// this is 16.
        /// </summary>
        public int GrayDepth
            {
            get => _grayDepth;
            set
                {
                _grayDepth = value;
                SetControlEnable();
                RaisePropertyChanged("GrayDepth");
                }
            }

        private KeyAndValue _dclkFreq;
        /// <summary>
        /// Setting this cascades. The stored instance is re-resolved by key from the list, becoming
        /// null if the key is absent. Then DclkUnitCycle is saved, the phase list is rebuilt within
        /// the new cycle, and the P list and table are re-chosen on the 10-cycle threshold with P
        /// reloaded from its register. Finally capability is recalculated. There is no equality
        /// check, so reassigning the same entry repeats all of it.
        /// </summary>
        public KeyAndValue DclkFreq
            {
            get => _dclkFreq;
            set
                {
                if (value == null)
                    return;

                // Building the list on demand lets this setter run before Init has filled it, as
                // long as Registers is already set.
                if (IsItemSourceNullOrEmpty(this.DclkFreq_ItemSourse))
                    InitDclkFreqItemList();

                _dclkFreq = DclkFreq_ItemSourse.FirstOrDefault(x => x.Key == value.Key);
                RaisePropertyChanged("DclkFreq");

                // Saved first because the phase and P rebuilds below size themselves by
                // DclkUnitCycle.
                SaveDclkFreqToReceiverCard();
                InitDclkPhaseItemList();
                InitPItemList();
                UpdateCapability();

                CapParamChangeComplete(ReceiverParamEnum.Dclkfreq);
                }
            }

        private uint _dclkPhase;
        /// <summary>
        /// Only stored in CapabilityParam, not in a register. The list is built before the equality
        /// check so a phase set early still has choices to bind to.
        /// </summary>
        public uint DclkPhase
            {
            get
                {
                return _dclkPhase;
                }
            set
                {
                if (IsItemSourceNullOrEmpty(DclkPhase_ItemSourse))
                    InitDclkPhaseItemList();

                if (_dclkPhase == value)
                    {
                    return;
                    }

                _dclkPhase = value;
                RaisePropertyChanged("DclkPhase");
                SaveDclkPhaseToReceiverCard();
                }
            }

        private byte _dclkHighRatio;
        /// <summary>
        /// Written to register 0 bits 8..2 and used as a percentage of DclkUnitCycle when
        /// SaveDclkHighRatioToReceiverCard derives DclkHigh.
        /// </summary>
        public byte DclkHighRatio
            {
            get => _dclkHighRatio;
            set
                {
                if (_dclkHighRatio == value)
                    return;

                _dclkHighRatio = value;
                RaisePropertyChanged("DclkHighRatio");
                SaveDclkHighRatioToReceiverCard();
                }
            }

        private KeyAndValue drivedDclkMode;
        /// <summary>
        /// Switches between the single-edge and double-edge options, which changes the frequency
        /// every divider stands for.
        /// </summary>
        public KeyAndValue DrivedDclkMode
            {
            get => drivedDclkMode;
            set
                {
                // Skips null, a missing list, and reselecting the current key, so the cascade
                // below runs only on a real change.
                if (value == null || DrivedDclkMode_ItemSourse == null || (drivedDclkMode != null && drivedDclkMode.Key == value.Key))
                    return;

                drivedDclkMode = DrivedDclkMode_ItemSourse.FirstOrDefault(x => x.Key == value.Key);
                // The register bit is written before InitDclkFreqItemList because that method
                // reads the edge factor from Registers[6] bit 2. Swapping the two calls would
                // build the list for the old mode. For example, key 1 makes divider 5 list as
                // 12.50MHz instead of 25.00MHz.
                SaveDrivedDclkModeList();
                InitDclkFreqItemList();
                // Reselects by the stored DclkUnitCycle, so the divider stays the same while its
                // displayed frequency changes.
                DclkFreq = DclkFreq_ItemSourse.FirstOrDefault(x => x.Key == _receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
                RaisePropertyChanged("DrivedDclkMode");

                UpdateCapability();
                CapParamChangeComplete(ReceiverParamEnum.DrivedDclkMode, MessengerToken.DrivedDclkMode);
                CapParamChangeComplete(ReceiverParamEnum.RefreshRate);
                }
            }

        private string _gclkFreq;
        /// <summary>
        /// UpdateCapability assigns the backing field directly and raises the change itself. This
        /// setter and its SaveGclk therefore run only when the property is assigned from outside,
        /// such as by a binding.
        /// </summary>
        public string GclkFreq
            {
            get => _gclkFreq;
            set
                {
                _gclkFreq = value;
                RaisePropertyChanged("GclkFreq");
                SaveGclk();
                if (!CommonConstValue.Instance.IsSending)
                    {
                    SetControlEnable();
                    SetControlRed();
                    }
                }
            }

        private string _gclkSelection;
        /// <summary>
        /// Null and unchanged values are ignored. A change is encoded into two registers by
        /// SaveGclkSelection and then the capability is recalculated.
        /// </summary>
        public string GclkSelection
            {
            get => _gclkSelection;
            set
                {
                if (value == null || _gclkSelection == value)
                    return;
                _gclkSelection = value;
                RaisePropertyChanged("GclkSelection");
                SaveGclkSelection();
                UpdateCapability();
                }
            }

        private KeyAndValue _p;
        /// <summary>
        /// Picks a preset of P1, P2 and P3, or the custom entry that leaves them editable.
        /// </summary>
        public KeyAndValue P
            {
            get => _p;
            set
                {
                if (P == value || value == null)
                    return;
                _p = value;
                RaisePropertyChanged("P");
                // IndexOf gives the PLookUpTable row. A P not taken from the current list yields
                // -1 and leaves P1 to P3 untouched.
                int index = _p_ItemSourse.IndexOf(_p);

                // Example with the list for cycles above 10: key 1 ("2.75") is index 1, row {1,
                // 11, 4}, so P1 = 1, P2 = 11 and P3 = 4. Each of P1, P2 and P3 saves and
                // recalculates in its own setter, so one change of P can run UpdateCapability up
                // to four times.
                if (index != -1 && value?.Key != CUSTOME_KEY)
                    {
                    P1 = PLookUpTable[index][0];
                    P2 = PLookUpTable[index][1];
                    // Every P3 in both tables is 1, 2 or 4, so the lookup in the P3 list finds it
                    // rather than falling back to 0.
                    P3 = P3_ItemSourse.FirstOrDefault(x => x == PLookUpTable[index][2]);
                    }

                SaveP();
                if (!CommonConstValue.Instance.IsSending)
                    SetControlEnable();
                UpdateCapability();
                }
            }

        /// <summary>
        /// Bit 4 of group 4 on all channels. UpdateGrayDepthtwo reads it back from the Red channel.
        /// </summary>
        public bool GrayDepthtwo
            {
            get { return _grayDepthtwo; }
            set
                {
                if (_grayDepthtwo == value)
                    return;
                _grayDepthtwo = value;
                RaisePropertyChanged("GrayDepthtwo");
                SaveGrayDepthtwo();
                UpdateCapability();
                }
            }

        private int _p1;
        /// <summary>
        /// Bits 4..0 of group 2 on all channels. UpdateP1UI shows a stored 0 as 1.
        /// </summary>
        public int P1
            {
            get => _p1;
            set
                {
                if (_p1 == value)
                    return;
                _p1 = value;
                RaisePropertyChanged("P1");
                SaveP1();
                UpdateCapability();
                }
            }

        private int _p2;
        /// <summary>
        /// Bits 4..0 of group 3 on all channels. UpdateP2UI shows a stored 0 as 1.
        /// </summary>
        public int P2
            {
            get => _p2;
            set
                {
                if (_p2 == value)
                    return;
                _p2 = value;
                RaisePropertyChanged("P2");
                SaveP2();
                UpdateCapability();
                }
            }

        private int _p3;
        /// <summary>
        /// Holds the divisor itself, 1, 2 or 4. SaveP3 stores it in encoded form.
        /// </summary>
        public int P3
            {
            get => _p3;
            set
                {
                if (_p3 == value)
                    return;
                _p3 = value;
                RaisePropertyChanged("P3");
                SaveP3();
                UpdateCapability();
                }
            }

        public int Line4Col4Empty { get; set; }

        private int _rowScanGrayScale;
        /// <summary>
        /// Snaps to a list entry. A value not in the list, meaning not a multiple of 4 or above
        /// 512, becomes 0 because FirstOrDefault returns the int default. For example, 130 is
        /// stored as 0. The setter returns without saving while the list is null.
        /// </summary>
        public int RowScanGrayScale
            {
            get => _rowScanGrayScale;
            set
                {
                if (RowScanGrayScale_ItemSourse == null)
                    return;
                _rowScanGrayScale = RowScanGrayScale_ItemSourse.FirstOrDefault(x => x == value);
                RaisePropertyChanged("RowScanGrayScale");
                SaveRowScanGrayScale();
                UpdateCapability();
                }
            }

        private float _brightnessEfficiency;
        /// <summary>
        /// Shown as a percentage with two decimals. SetControlRed flags it above 100.
        /// </summary>
        public float BrightEfficiency
            {
            get => _brightnessEfficiency;
            set
                {
                _brightnessEfficiency = value;
                RaisePropertyChanged("BrightEfficiency");
                CapParamChangeComplete(ReceiverParamEnum.BrightnessEfficiency, MessengerToken.BrightnessEfficiency);
                }
            }

        private bool _photoOptimizeEn;
        /// <summary>
        /// While this is on, the IndependentRefreshFun control is enabled. While it is off, the
        /// LowGrayHighRefEnable checkbox is enabled (see SetControlEnable).
        /// </summary>
        public bool PhotoOptimizeEn
            {
            get => _photoOptimizeEn;
            set
                {
                if (_photoOptimizeEn == value)
                    return;

                _photoOptimizeEn = value;
                SavePhotoOptimizeEn();
                SetIndependentRefreshFunControl();
                RaisePropertyChanged("PhotoOptimizeEn");
                UpdateCapability();
                }
            }

        private int _independentRefreshFun;
        /// <summary>
        /// Saved to group 2 VRed bits 7..0. Unlike most setters it does not recalculate capability.
        /// SetIndependentRefreshFunControl caps its control at RefNumPerVs.
        /// </summary>
        public int IndependentRefreshFun
            {
            get => _independentRefreshFun;
            set
                {
                if (_independentRefreshFun == value)
                    return;

                _independentRefreshFun = value;
                SaveIndependentRefreshFun();
                RaisePropertyChanged("IndependentRefreshFun");
                }
            }


        /// <summary>
        /// Both low-grey values start at 1, the same value LowGrayHighRef falls back to when its
        /// enable is cleared.
        /// </summary>
        private int _lowGrayHighRef = 1;
        private bool _lowGrayHighRefEnable;
        private int _lowGrayInsertFrame = 1;
        public bool LowGrayHighRefEnable
            {
            get => _lowGrayHighRefEnable;
            set
                {
                if (_lowGrayHighRefEnable == value)
                    return;

                _lowGrayHighRefEnable = value;
                SaveLowGrayHighRefEn();

                // Clearing the enable forces the value back to 1 through its setter, which also
                // writes 1 into group 32.
                if (!_lowGrayHighRefEnable)
                    {
                    LowGrayHighRef = 1;
                    }

                RaisePropertyChanged("LowGrayHighRefEnable");
                SetLowGrayHighControl();
                UpdateCapability();
                }
            }
        /// <summary>
        /// Bits 2..0 of group 32 on all channels. The offered values are 1, 2 and 4.
        /// </summary>
        public int LowGrayHighRef
            {
            get => _lowGrayHighRef;
            set
                {
                if (_lowGrayHighRef == value)
                    return;

                _lowGrayHighRef = value;
                SaveLowGrayHighRef();
                RaisePropertyChanged("LowGrayHighRef");
                UpdateCapability();
                }
            }
        /// <summary>
        /// Bits 7..5 of group 11 on all channels, so values 0 to 7.
        /// </summary>
        public int LowGrayInsertFrame
            {
            get => _lowGrayInsertFrame;
            set
                {
                if (_lowGrayInsertFrame == value)
                    return;

                _lowGrayInsertFrame = value;
                SaveLowGrayInsertFrame();
                RaisePropertyChanged("LowGrayInsertFrame");
                UpdateCapability();
                }
            }
        private int _startRefresh;
        /// <summary>
        /// Computed by the calculator from frame rate, LowGrayHighRef and LowGrayInsertFrame.
        /// Display only, it is never saved.
        /// </summary>
        public int StartRefresh
            {
            get => _startRefresh;
            set
                {
                if (_startRefresh == value)
                    return;

                _startRefresh = value;
                RaisePropertyChanged("StartRefresh");
                }
            }


        /// <summary>
        /// Rebuilds the two edge options with display names in the current language. It keeps the
        /// current key if one was chosen, otherwise it takes the first entry. It assigns the
        /// backing field directly, so no register is written.
        /// </summary>
        private void InitDrivedDclkModeList()
            {
            var items = new ObservableCollection<KeyAndValue>
                {
                new KeyAndValue {Key = 0, Value = 0, DispalyName =  ModeBase.GetLangStrEx("单沿", "chip_SingleEdge")},
                new KeyAndValue {Key = 1, Value = 1, DispalyName =  ModeBase.GetLangStrEx("双沿", "chip_DoubleEdge")}
                };

            DrivedDclkMode_ItemSourse = new ObservableCollection<KeyAndValue>(items);

            if (DrivedDclkMode == null)
                {
                drivedDclkMode = DrivedDclkMode_ItemSourse[0];
                }
            else
                {
                drivedDclkMode = DrivedDclkMode_ItemSourse.FirstOrDefault(r => r.Key == DrivedDclkMode.Key);
                }

            RaisePropertyChanged("DrivedDclkMode");
            }
        /// <summary>
        /// Lists dividers 64 down to 4 as frequency 125 / (divider × edge factor), where the edge
        /// factor is 1 when Registers[6] bit 2 is 0 and 2 otherwise. Key and Value are the divider,
        /// so the list runs from lowest to highest frequency. For example, divider 64 single-edge
        /// gives 1.95MHz and divider 5 gives 25.00MHz. It returns with the list untouched when
        /// Registers is null.
        /// </summary>
        private void InitDclkFreqItemList()
            {
            if (_receiverConstData == null || Registers == null)
                return;

            _dclkDclock_ItemSourse.Clear();

            float tempFreq;
            float drivedDclkMode;
            string strValue;

            int i = 64;
            while (i >= 4)
                {
                if (Registers[6].V.GetBitsValue(2, 2) == 0)
                    {
                    drivedDclkMode = 1;
                    }
                else
                    {
                    drivedDclkMode = 2;
                    }

                tempFreq = 125.0f / (i * drivedDclkMode);

                // The "MHz" suffix is exactly three characters. UpdateCapability and SetControlRed
                // cut it off by length and parse the number back with float.Parse, which uses the
                // same current culture as this ToString.
                strValue = tempFreq.ToString("f2");
                KeyAndValue keyAndValue = new KeyAndValue
                    {
                    DispalyName = strValue + "MHz",
                    Value = (uint)i,
                    Key = i
                    };

                bool aa = _dclkDclock_ItemSourse.Any(x => x.DispalyName.Equals(strValue));
                if (!aa)
                    _dclkDclock_ItemSourse.Add(keyAndValue);

                i--;
                }

            RaisePropertyChanged("DclkFreq_ItemSourse");
            }
        /// <summary>
        /// Offers phases 0 to DclkUnitCycle - 1 and keeps the previous phase, clamped to the new
        /// maximum. For example, phase 9 with a new cycle of 6 becomes 5. A cycle of 0 gives an
        /// empty list and phase 0.
        /// </summary>
        private void InitDclkPhaseItemList()
            {
            if (_receiverConstData == null)
                return;

            uint dclkPhaseBefore = _receiverCard.ConstData.CapabilityParam.DclkPhase;

            _dclkPhase_ItemSourse.Clear();
            for (byte i = 0; i < _receiverCard.ConstData.CapabilityParam.DclkUnitCycle; i++)
                {
                _dclkPhase_ItemSourse.Add(i);
                }

            DclkPhase_ItemSourse = _dclkPhase_ItemSourse;

            if (DclkPhase_ItemSourse.Count > 0 && dclkPhaseBefore > DclkPhase_ItemSourse[DclkPhase_ItemSourse.Count - 1])
                {
                dclkPhaseBefore = DclkPhase_ItemSourse[DclkPhase_ItemSourse.Count - 1];
                }

            // Only the backing field is assigned, so CapabilityParam.DclkPhase keeps its old value
            // until DclkPhase is set or SaveUIParamToReceiverCard runs.
            _dclkPhase = DclkPhase_ItemSourse.FirstOrDefault(x => x == dclkPhaseBefore);
            RaisePropertyChanged("DclkPhase");
            }
        /// <summary>
        /// Chooses one of two P lists on DclkUnitCycle &gt; 10 and points PLookUpTable at the
        /// matching table. It then restores the key stored in group 9 VRed bits 15..0, or the first
        /// entry if that key is absent. Because P is assigned through its setter, P1 to P3 and the
        /// register are written again.
        /// </summary>
        private void InitPItemList()
            {
            int previousKey = (int)_receiverCard.ConstData.ChipRegisterGroups[9].VRed.GetBitsValue(15, 0);
            if (_receiverCard.ConstData.CapabilityParam.DclkUnitCycle > 10)
                {
                P_ItemSourse = new ObservableCollection<KeyAndValue>()
                    {
                    new KeyAndValue() { Key = 0, DispalyName = "2.5"},
                    new KeyAndValue() { Key = 1, DispalyName = "2.75"},
                    new KeyAndValue() { Key = 2, DispalyName = "3"},
                    new KeyAndValue() { Key = 3, DispalyName = "3.25"},
                    new KeyAndValue() { Key = 4, DispalyName = "3.5"},
                    new KeyAndValue() { Key = 5, DispalyName = "3.75"},
                    new KeyAndValue() { Key = 6, DispalyName = "4"},
                    new KeyAndValue() { Key = 7, DispalyName = "4.25"},
                    new KeyAndValue() { Key = 8, DispalyName = "4.5"},
                    new KeyAndValue() { Key = 9, DispalyName = "5"},
                    new KeyAndValue() { Key = 10, DispalyName = "5.5"},
                    new KeyAndValue() { Key = 11, DispalyName = "6"},
                    new KeyAndValue() { Key = 12, DispalyName = "7"},
                    new KeyAndValue() { Key = 13, DispalyName = "8"},
                    new KeyAndValue() { Key = 14, DispalyName = "9"},
                    new KeyAndValue() { Key = 15, DispalyName = "10"},
                    new KeyAndValue() { Key = CUSTOME_KEY, DispalyName = ModeBase.GetLangStrEx("自定义", "chip_Custom")},
                };
                PLookUpTable = pLookUpTalbe8;
                }
            else
                {
                P_ItemSourse = new ObservableCollection<KeyAndValue>()
                    {
                    new KeyAndValue() { Key = 0, DispalyName = "0.5"},
                    new KeyAndValue() { Key = 1, DispalyName = "0.75"},
                    new KeyAndValue() { Key = 2, DispalyName = "1"},
                    new KeyAndValue() { Key = 3, DispalyName = "1.25"},
                    new KeyAndValue() { Key = 4, DispalyName = "1.5"},
                    new KeyAndValue() { Key = 5, DispalyName = "1.75"},
                    new KeyAndValue() { Key = 6, DispalyName = "2"},
                    new KeyAndValue() { Key = 7, DispalyName = "2.25"},
                    new KeyAndValue() { Key = 8, DispalyName = "2.5"},
                    new KeyAndValue() { Key = 9, DispalyName = "2.75"},
                    new KeyAndValue() { Key = 10, DispalyName = "3"},
                    new KeyAndValue() { Key = 11, DispalyName = "3.25"},
                    new KeyAndValue() { Key = 12, DispalyName = "3.5"},
                    new KeyAndValue() { Key = 13, DispalyName = "3.75"},
                    new KeyAndValue() { Key = 14, DispalyName = "4"},
                    new KeyAndValue() { Key = 15, DispalyName = "4.25"},
                    new KeyAndValue() { Key = 16, DispalyName = "4.5"},
                    new KeyAndValue() { Key = 17, DispalyName = "5"},
                    new KeyAndValue() { Key = 18, DispalyName = "5.5"},
                    new KeyAndValue() { Key = 19, DispalyName = "6"},
                    new KeyAndValue() { Key = 20, DispalyName = "7"},
                    new KeyAndValue() { Key = 21, DispalyName = "8"},
                    new KeyAndValue() { Key = CUSTOME_KEY, DispalyName =  ModeBase.GetLangStrEx("自定义", "chip_Custom")},
                };
                PLookUpTable = pLookUpTable16;
                }

            // Example: a stored key 18 ("5.5" in the short-cycle list) does not exist in the list
            // for cycles above 10, so P becomes "2.5" there.
            KeyAndValue kv = P_ItemSourse.FirstOrDefault(x => x.Key == previousKey);
            if (kv != null)
                {
                P = kv;
                }
            else
                {
                P = P_ItemSourse[0];
                }
            }
        private void InitP3ItemList()
            {
            P3_ItemSourse = new ObservableCollection<int>()
                {
                1,2,4
                };
            }
        private void InitRowScanGrayScaleItemList()
            {
            RowScanGrayScale_ItemSourse = new ObservableCollection<int>();
            for (int i = 0; i <= 512; i += 4)
                {
                RowScanGrayScale_ItemSourse.Add(i);
                }
            }
        private void InitLowGrayHighRefItemList()
            {
            LowGrayHighRef_ItemSourse = new ObservableCollection<int>()
                {
                1,2,4
                };
            }
        /// <summary>
        /// Eight values matching the three-bit field at group 11 bits 7..5.
        /// </summary>
        private void InitLowGrayInsertFrameList()
            {
            LowGrayInsertFrame_ItemSourse = new ObservableCollection<int>()
                {
                0, 1,2,3,4,5,6,7
                };
            }
        /// <summary>
        /// The position of each name is the selector code, 0 to 2, used by SaveGclkSelection.
        /// </summary>
        private void InitGclkSelection()
            {
            GclkSelection_ItemSourse = new ObservableCollection<string>()
                {
                "PLL", "1X", "2X"
                };
            }

        /// <summary>
        /// Reads the edge mode from Registers[6] bit 2. Through the setter this also rebuilds the
        /// frequency list and reselects DclkFreq, but only when the key differs from the current
        /// one.
        /// </summary>
        private void UpdateDrivedDclkMode()
            {
            if (_receiverCard == null || Registers == null || Registers.Count <= 0 || IsItemSourceNullOrEmpty(DrivedDclkMode_ItemSourse))
                return;

            var tmp = Registers[6].V.GetBitsValue(2, 2);
            DrivedDclkMode = DrivedDclkMode_ItemSourse.FirstOrDefault(x => x.Key == tmp);
            }
        private void UpdateDclkFreqUI()
            {
            if (_receiverConstData == null ||
                IsItemSourceNullOrEmpty(DclkFreq_ItemSourse))
                return;

            // This guard, repeated in the Update*UI methods, requires at least as many registers
            // as the card has register groups, since values are then read from the card's groups
            // by fixed index.
            if (_receiverCard == null || Registers == null || Registers.Count < _receiverCard.ConstData.ChipRegisterGroups.Length)
                return;

            // A DclkUnitCycle outside 4 to 64 finds no entry, and the resulting null is ignored by
            // the DclkFreq setter, leaving the previous selection.
            DclkFreq = DclkFreq_ItemSourse.FirstOrDefault(x => x.Key == (int)_receiverConstData.CapabilityParam.DclkUnitCycle);
            }
        private void UpdateDclkPhaseUI()
            {
            if (_receiverCard == null || Registers == null || Registers.Count < _receiverCard.ConstData.ChipRegisterGroups.Length)
                return;

            DclkPhase = _receiverConstData.CapabilityParam.DclkPhase;
            }
        private void UpdateDclkHighRatioUI()
            {
            if (_receiverCard == null || Registers == null || Registers.Count < _receiverCard.ConstData.ChipRegisterGroups.Length)
                return;

            // Bits 8..2 form a seven-bit field, so ratios up to 127 read back intact.
            DclkHighRatio = (byte)Registers[0].V.GetBitsValue(8, 2);
            }
        private void UpdatePUI()
            {
            if (_receiverCard == null || Registers == null || Registers.Count < _receiverCard.ConstData.ChipRegisterGroups.Length)
                return;

            int key = (int)_receiverConstData.ChipRegisterGroups[9].VRed.GetBitsValue(15, 0);
            P = P_ItemSourse.FirstOrDefault(p => p.Key == key);
            }
        private void UpdateP1UI()
            {
            if (_receiverCard == null || Registers == null || Registers.Count < _receiverCard.ConstData.ChipRegisterGroups.Length)
                return;

            // Math.Max turns a stored 0 into 1, so the control never shows 0.
            P1 = (int)Math.Max(_receiverConstData.ChipRegisterGroups[2].Red.GetBitsValue(4, 0), 1);
            }
        private void UpdateGrayDepthtwo()
            {
            if (_receiverCard == null || Registers == null || Registers.Count < _receiverCard.ConstData.ChipRegisterGroups.Length)
                return;
            GrayDepthtwo = _receiverConstData.ChipRegisterGroups[4].Red.GetBitsValue(4, 4) != 0;
            }
        private void UpdateP2UI()
            {
            if (_receiverCard == null || Registers == null || Registers.Count < _receiverCard.ConstData.ChipRegisterGroups.Length)
                return;

            P2 = (int)Math.Max(_receiverConstData.ChipRegisterGroups[3].Red.GetBitsValue(4, 0), 1);
            }
        private void UpdateP3UI()
            {
            if (_receiverCard == null || Registers == null || Registers.Count < _receiverCard.ConstData.ChipRegisterGroups.Length || P3_ItemSourse == null)
                return;

            // Reverses SaveP3: stored 1, 2 and 3 give 1, 2 and 4. A stored 0 is clamped to
            // exponent 0 and also gives 1.
            var temp = (int)_receiverConstData.ChipRegisterGroups[4].Red.GetBitsValue(1, 0) - 1;
            if (temp < 0)
            {
                temp = 0;
            }
            P3 = P3_ItemSourse.FirstOrDefault(x => x == (int)Math.Pow(2, temp));
            }
        private void UpdateRowScanGrayScaleUI()
            {
            if (_receiverCard == null || Registers == null || Registers.Count < _receiverCard.ConstData.ChipRegisterGroups.Length)
                return;

            // The register holds a quarter of the setting, so 100 in the field shows as 400.
            RowScanGrayScale = (int)_receiverConstData.ChipRegisterGroups[6].Red.GetBitsValue(7, 0) * 4;
            }
        private void UpdateIndependentRefreshFun()
            {
            if (_receiverCard == null || Registers == null || Registers.Count < _receiverCard.ConstData.ChipRegisterGroups.Length)
                return;

            IndependentRefreshFun = (int)_receiverConstData.ChipRegisterGroups[2].VRed.GetBitsValue(7, 0);
            }
        private void UpdatePhotoOptimizeEn()
            {
            if (_receiverCard == null || Registers == null || Registers.Count < _receiverCard.ConstData.ChipRegisterGroups.Length)
                return;

            PhotoOptimizeEn = _receiverConstData.ChipRegisterGroups[11].Blue.GetBitsValue(4, 4) == 1;
            }
        private void UpdateLowGrayHighRefEn()
            {
            if (_receiverCard == null || Registers == null || Registers.Count < _receiverCard.ConstData.ChipRegisterGroups.Length)
                return;

            LowGrayHighRefEnable = _receiverConstData.ChipRegisterGroups[17].Blue.GetBitsValue(3, 3) == 1;
            }
        private void UpdateLowGrayHighRef()
            {
            if (_receiverCard == null || Registers == null || Registers.Count < _receiverCard.ConstData.ChipRegisterGroups.Length)
                return;

            LowGrayHighRef = (int)_receiverConstData.ChipRegisterGroups[32].Blue.GetBitsValue(2, 0);
            }
        private void UpdateLowGrayInsertFrame()
            {
            if (_receiverCard == null || Registers == null || Registers.Count < _receiverCard.ConstData.ChipRegisterGroups.Length)
                return;

            LowGrayInsertFrame = (int)_receiverConstData.ChipRegisterGroups[11].Blue.GetBitsValue(7, 5);
            }
        private void UpdateGclkSelectionUI()
            {
            if (_receiverCard == null || Registers == null || Registers.Count < _receiverCard.ConstData.ChipRegisterGroups.Length)
                return;

            // The two-bit field is used directly as the list index: 0 is PLL, 1 is 1X, 2 is 2X.
            int temp = (int)_receiverConstData.ChipRegisterGroups[5].VRed.GetBitsValue(11, 10);
            GclkSelection = GclkSelection_ItemSourse[temp];
            }

        /// <summary>
        /// Stores the edge mode key in bit 2 of register 6 on the VRed channel, in Registers and on
        /// the card. InitDclkFreqItemList reads this same bit.
        /// </summary>
        private void SaveDrivedDclkModeList()
            {
            if (_receiverCard == null || Registers == null || Registers.Count <= 0)
                return;
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, RGBType.VRed, 6, 2, 2, (byte)DrivedDclkMode.Key);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.VRed, 6, 2, 2, (byte)DrivedDclkMode.Key);
            }
        /// <summary>
        /// Like the other Save methods below, writes the same field into the local Registers list
        /// and into the receiver card, each skipped on its own when null.
        /// </summary>
        private void SaveLowGrayHighRef()
            {
            if (Registers != null)
            {
                ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, RGBType.All, 32, 2, 0, (uint)_lowGrayHighRef);
            }
            if (_receiverCard != null)
            {
                ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.All, 32, 2, 0, (uint)_lowGrayHighRef);
            }
            }
        private void SaveLowGrayHighRefEn()
            {
            if (Registers != null)
            {
                ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, RGBType.All, 17, 3, 3, (uint)(_lowGrayHighRefEnable ? 1 : 0));
            }
            if (_receiverCard != null)
            {
                ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.All, 17, 3, 3, (uint)(_lowGrayHighRefEnable ? 1 : 0));
            }
            }
        private void SaveLowGrayInsertFrame()
            {
            if (Registers != null)
            {
                ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, RGBType.All, 11, 7, 5, (uint)_lowGrayInsertFrame);
            }
            if (_receiverCard != null)
            {
                ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.All, 11, 7, 5, (uint)_lowGrayInsertFrame);
            }
        } 
        private void SavePhotoOptimizeEn()
            {
            if (Registers != null)
            {
                ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, RGBType.All, 11, 4, 4, (uint)(_photoOptimizeEn ? 1 : 0));
            }
            if (_receiverCard != null)
            {
                ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.All, 11, 4, 4, (uint)(_photoOptimizeEn ? 1 : 0));
            }
            }
        private void SaveIndependentRefreshFun()
            {
            if (Registers != null)
            {
                ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, RGBType.VRed, 2, 7, 0, (uint)_independentRefreshFun);
            }
            if (_receiverCard != null)
            {
                ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.VRed, 2, 7, 0, (uint)_independentRefreshFun);
            }
             }
        /// <summary>
        /// Copies the divider into GclkUnitCycle and the displayed GCLK text, minus its "MHz", into
        /// TargetGclk. Text that fails to parse leaves TargetGclk unchanged.
        /// </summary>
        private void SaveGclk()
            {
            if (_receiverCard == null || this.DclkFreq == null)
                return;

            _receiverCard.ConstData.CapabilityParam.GclkUnitCycle = (uint)this.DclkFreq.Key;

            var removeMHZ = _gclkFreq.Replace("MHz", "");
            float result;
            if (float.TryParse(removeMHZ, out result))
                {
                _receiverCard.ConstData.CapabilityParam.TargetGclk = result;
                }
            }
        private void SaveDclkFreqToReceiverCard()
            {
            if (_receiverConstData == null)
                return;

            if (DclkFreq != null)
                {
                _receiverConstData.CapabilityParam.DclkUnitCycle = (uint)DclkFreq.Key;
                }
            }
        private void SaveDclkPhaseToReceiverCard()
            {
            if (_receiverConstData == null)
                return;

            _receiverConstData.CapabilityParam.DclkPhase = DclkPhase;
            }
        /// <summary>
        /// Records the ratio in CapabilityParam and in register 0 bits 8..2, then derives DclkHigh
        /// from it.
        /// </summary>
        private void SaveDclkHighRatioToReceiverCard()
            {
            if (_receiverConstData == null || Registers == null || Registers.Count <= 0)
                return;

            _receiverConstData.CapabilityParam.DclkHighRatio = DclkHighRatio;

            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, RGBType.VRed, 0, 8, 2, DclkHighRatio);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.VRed, 0, 8, 2, DclkHighRatio);

            // DclkHigh is the ratio's share of the cycle in whole units with integer division,
            // capped one below the cycle. Example: ratio 50 with cycle 8 gives 400 / 100 = 4.
            // Ratio 100 with cycle 8 gives 8, which is capped to 7.
            var calcDclkHigh = Convert.ToByte(DclkHighRatio * _receiverConstData.CapabilityParam.DclkUnitCycle / 100u);
            calcDclkHigh = (byte)Math.Min(calcDclkHigh, (uint)(_receiverConstData.CapabilityParam.DclkUnitCycle - 1));
            _receiverConstData.CapabilityParam.DclkHigh = calcDclkHigh;
            }
        private void SaveP()
            {
            if (Registers != null)
            {
                ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, RGBType.VRed, 9, 15, 0, (uint)P.Key);
            }
            if (_receiverCard != null)
            {
                ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.VRed, 9, 15, 0, (uint)P.Key);
            }    
        }
        private void SaveP1()
            {
            if (Registers != null)
            {
                ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, RGBType.All, 2, 4, 0, (uint)_p1);
            }
            if (_receiverCard != null)
            {
                ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.All, 2, 4, 0, (uint)_p1);
            }    
            }
        private void SaveP2()
            {
            if (Registers != null && Registers.Count > 0)
            {
                ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, RGBType.All, 3, 4, 0, (uint)_p2);
            }
            if (_receiverCard != null)
            {
                ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.All, 3, 4, 0, (uint)_p2);
            }
            }
        private void SaveGrayDepthtwo()
            {
            if (Registers != null && Registers.Count > 0)
            {
                ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, RGBType.All, 4, 4 ,4, (uint)(_grayDepthtwo? 1 : 0) );
            }
            if (_receiverCard != null)
            {
                ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.All, 4, 4, 4, (uint)(_grayDepthtwo ? 1 : 0));
            }
            }
        /// <summary>
        /// Stores log2(P3) + 1 in bits 1..0 of group 4: 1 becomes 1, 2 becomes 2 and 4 becomes 3.
        /// </summary>
        private void SaveP3()
            {
            uint tempBits = (uint)(Math.Log(P3, 2) +1);
            if (Registers != null)
            {
                ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, RGBType.All, 4, 1, 0, tempBits);
            }
            if (_receiverCard != null)
            {
                ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.All, 4, 1, 0, tempBits);
            }
            }
        /// <summary>
        /// Dividing by 4 lets 0 to 512 fit the eight-bit field. For example, 512 is stored as 128.
        /// </summary>
        private void SaveRowScanGrayScale()
            {
            if (Registers != null)
            {
                ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, RGBType.All, 6, 7, 0, (uint)(_rowScanGrayScale / 4));
            }
            if (_receiverCard != null)
            {
                ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.All, 6, 7, 0, (uint)(_rowScanGrayScale / 4));
            }          
            }
        /// <summary>
        /// Only updates CapabilityParam. UpdateCapability overwrites GrayDepth from the calculator
        /// on its next run.
        /// </summary>
        private void SaveGrayDepth()
            {
            if (_receiverCard == null)
                return;

            _receiverCard.ConstData.CapabilityParam.GrayDepth = (ushort)GrayDepth;
            }

        /// <summary>
        /// Encodes the selection twice: as two bits of register 16 (bit 2 set for 2X, bit 3 set for
        /// 1X, both clear for PLL) and as the index in group 5 VRed bits 11..10. A selection not
        /// found in the list is written as PLL.
        /// </summary>
        private void SaveGclkSelection()
            {
            if (Registers == null && _receiverCard == null)
                return;
            int j = GclkSelection_ItemSourse.IndexOf(GclkSelection);

            j = j == -1 ? 0 : j;

            switch (j)
                {
                case 0:
                    ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, RGBType.All, 16, 2, 2, 0);
                    ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, RGBType.All, 16, 3, 3, 0);
                    ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.All, 16, 2, 2, 0u);
                    ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.All, 16, 3, 3, 0u);
                    break;

                case 1:
                    ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, RGBType.All, 16, 2, 2, 0);
                    ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, RGBType.All, 16, 3, 3, 1);
                    ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.All, 16, 2, 2, 0u);
                    ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.All, 16, 3, 3, 1u);
                    break;

                case 2:
                    ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, RGBType.All, 16, 2, 2, 1);
                    ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, RGBType.All, 16, 3, 3, 0);
                    ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.All, 16, 2, 2, 1u);
                    ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.All, 16, 3, 3, 0u);
                    break;
                }

            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, RGBType.VRed, 5, 11, 10, (uint)j);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.VRed, 5, 11, 10, (uint)j);
            RaisePropertyChanged("GclkClock");
            }

        /// <summary>
        /// With isFirst every option list is built. Registers is assigned first because
        /// InitDclkFreqItemList reads the edge bit from it, and InitP3ItemList runs before
        /// InitPItemList because the P setter needs the P3 list. Later calls with isFirst false
        /// only swap in new registers, chip and model, then reload the UI from them and
        /// recalculate.
        /// </summary>
        public override void Init(dynamic chipTemp, List<Register> regs, AddFrequencyModel frequencyModel, bool isFirst = true)
            {
            Registers = regs;
            Chip = chipTemp;
            FrequencyModel = frequencyModel;

            if (isFirst)
                {
                InitDrivedDclkModeList();
                InitDclkFreqItemList();
                InitDclkPhaseItemList();
                InitGclkSelection();
                InitP3ItemList();
                InitPItemList();
                InitRowScanGrayScaleItemList();
                InitLowGrayHighRefItemList();
                InitLowGrayInsertFrameList();
                }

            UpdateReceiverCardToUIParam();
            UpdateCapability();
            }

        /// <summary>
        /// Ignores the caller's index and bit range and always uses register 0, bits 5..0.
        /// </summary>
        public override void SetScanCountToRegister(List<Register> registers, ushort index = 0, byte startBit = 5, byte endBit = 0)
            {
            base.SetScanCountToRegister(registers, 0, 5, 0);
            }

        /// <summary>
        /// Recalculates only when the card has construction and module info, a model is set, vsfreq
        /// equals the model's FixedValue, and neither a send nor a chip-parameter calculation is
        /// running.
        /// </summary>
        public override void RegisterUpdateCapability(float vsfreq = -1)
            {
            if (!(_receiverCard.ConstData.CabinetConstructionInfo != null && _receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos != null && FrequencyModel != null && vsfreq == FrequencyModel.FixedValue) || CommonConstValue.Instance.IsSending || CommonConstValue.Instance.IsCaculateChipParam)
                {
                return;
                }

            // Also requires the card's selected chip to share this chip's ModeName, so settings
            // for another chip model are left alone. A null ChipList leaves chip1 null and
            // returns.
            var chip1 = _receiverCard.ChipList?[_receiverCard.SelectChipModelIndex] as IChipCommon;
            var chip2 = Chip as IChipCommon;
            if (chip1 == null || chip2 == null || chip1.ModeName != chip2.ModeName)
                {
                return;
                }
            SyncRegisterData();
            UpdateCapability(-1);
            }

        /// <summary>
        /// Finds this object's position in the current chip's CardParam and returns the frequency
        /// default at the same position, or null when out of range. The direct cast throws
        /// InvalidCastException if the selected chip is not a Chip_SM16519S.
        /// </summary>
        public override AddFrequencyModel GetFrequencyModel()
            {
            Chip_SM16519S chip = (Chip_SM16519S)ChipCommon.ConstValue.NowSelectChipCommon;
            var index = chip.CardParam.IndexOf(this);
            if (index < 0 || index >= chip.FrequencyDefaults.Count)
                {
                return null;
                }
            return chip.FrequencyDefaults[index];
            }

        /// <summary>
        /// Pushes every field to the card after the base save, and returns without saving when
        /// there is no card. SaveGclk skips itself while DclkFreq is null.
        /// </summary>
        public override void SaveUIParamToReceiverCard()
            {
            if (_receiverCard == null)
                return;
            base.SaveUIParamToReceiverCard();
            SaveDclkFreqToReceiverCard();
            SaveDclkPhaseToReceiverCard();
            SaveDclkHighRatioToReceiverCard();
            SaveDrivedDclkModeList();
            SaveGclkSelection();
            SaveP();
            SaveP1();
            SaveP2();
            SaveP3();
            SaveGrayDepth();
            SaveRowScanGrayScale();
            SavePhotoOptimizeEn();
            SaveIndependentRefreshFun();
            SaveLowGrayHighRef();
            SaveLowGrayHighRefEn();
            SaveLowGrayInsertFrame();
            SaveGclk();
            SaveGrayDepthtwo();
            }

        /// <summary>
        /// Pulls each setting from the registers through the property setters, so any value that
        /// differs from the field is saved back and most of them trigger UpdateCapability. Edge
        /// mode is read first because the DclkFreq list depends on it, and again near the end after
        /// the other setters have run. UpdateLanguage comes last to refresh the localized names.
        /// </summary>
        public override void UpdateReceiverCardToUIParam()
            {
            UpdateDrivedDclkMode();
            UpdateDclkFreqUI();
            UpdateDclkPhaseUI();
            UpdateDclkHighRatioUI();
            UpdatePUI();
            UpdateP1UI();
            UpdateP2UI();
            UpdateP3UI();//获取P3
            UpdateRowScanGrayScaleUI();
            UpdatePhotoOptimizeEn();
            UpdateIndependentRefreshFun();
            UpdateLowGrayHighRef();
            UpdateLowGrayHighRefEn();
            UpdateLowGrayInsertFrame();
            UpdateGclkSelectionUI();
            UpdateDrivedDclkMode();
            UpdateGrayDepthtwo();
            base.UpdateReceiverCardToUIParam();
            UpdateLanguage();
            }
        public override void UpdateCapability(float vsfreq = -1)
            {
            // The frame rate starts at 60, is replaced by FrequencyModel.FixedValue, and then by
            // vsfreq unless vsfreq is -1.
            float fixedvalue = 60;
            if (Chip == null || _receiverCard == null || Registers == null)
                return;

            if (FrequencyModel != null)
                {
                fixedvalue = FrequencyModel.FixedValue;
                }
            if (vsfreq != -1)
                {
                fixedvalue = vsfreq;
                }

            // The calculator works from the card's data. Its two per-frame counts are written to
            // register 1 and register 33, bits 7..0 on all channels.
            _caculator.UpdateCapability<ModuleChipType>(_receiverCard, fixedvalue, false);
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, RGBType.All, 1, 7, 0, (uint)_caculator.LittleRefNumPerVs);
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, RGBType.All, 33, 7, 0, (uint)_caculator.LittlePeriodCount);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.All, 33, 7, 0, (uint)_caculator.LittlePeriodCount);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.All, 1, 7, 0, (uint)_caculator.LittleRefNumPerVs);
            _receiverCard.ConstData.CapabilityParam.GrayDepth = (uint)_caculator.GetGrayDepth(_receiverCard);
            try
                {
                // Example: RefNumPerVs 8 at 60 gives RefreshRate 480.
                RefreshRate = (int)((float)_receiverCard.ConstData.CapabilityParam.RefNumPerVs * fixedvalue);

                if (this.DclkFreq != null && DclkFreq.Value != null)
                    {
                    // Strips the three-character "MHz" to recover the DCLK number, for example
                    // "25.00MHz" becomes 25.00.
                    string freqStrNum = this.DclkFreq.DispalyName.Substring(0, this.DclkFreq.DispalyName.Length - 3);
                    _gclkFreq = _caculator.GetGclkFreq(float.Parse(freqStrNum));
                    RaisePropertyChanged("GclkFreq");
                    float dclk = _caculator.GetGclkFreqNum(_receiverCard, float.Parse(freqStrNum));
                    // Bit 6 of group 9 is set when the value from GetGclkFreqNum is above 60, and
                    // cleared otherwise.
                    ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, RGBType.All, 9, 6, 6, (uint)(dclk > 60 ? 1 : 0));
                    ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.All, 9, 6, 6, (uint)(dclk > 60 ? 1 : 0));
                    }
                    GrayDepth = (int)_receiverCard.ConstData.CapabilityParam.GrayDepth;
                    
                    // A negative efficiency leaves the displayed value as it was. Otherwise the
                    // fraction is shown as a percentage, so 0.8567 shows as 85.67.
                    if (_receiverConstData.CapabilityParam.BrightEfficiency >= 0)
                        BrightEfficiency = (float)Math.Round((_receiverConstData.CapabilityParam.BrightEfficiency) * 100, 2);

                    StartRefresh = _caculator.GetStartRefresh(fixedvalue, LowGrayHighRef, LowGrayInsertFrame);
                }
                catch (DivideByZeroException ex)
                    {
                    // Only DivideByZeroException is caught. It is logged, the remaining steps of
                    // the try block are skipped, and SetControlStatus below still runs.
                    LogHelper.WriteLog(new MsgInfo
                        {
                        Caption = "计算参数错误",
                        Content = $"Function = UpdateCapability, Exception={ex.StackTrace}",
                        ErrLevel = ErrLevel.errcomunication
                        });
                    }
            SetControlStatus();
            }

        /// <summary>
        /// Returns the first number in the text, allowing a sign, decimals and an exponent. For
        /// example, "1.95MHz" gives 1.95, "-1.5e3Hz" gives -1500 and "x2y3" gives 2. Text with no
        /// number throws ArgumentException.
        /// </summary>
        public static double ExtractNumber(string input)
            {
            Match match = Regex.Match(input, @"[-+]?\d*\.?\d+([eE][-+]?\d+)?");
            if (match.Success && double.TryParse(match.Value, out double result))
                {
                return result;
                }
            else
                {
                throw new ArgumentException("字符串中未找到有效的数字");
                }
            }

        /// <summary>
        /// Does nothing while CommonConstValue.Instance.IsSending is true, leaving every control
        /// state as it was.
        /// </summary>
        public override void SetControlStatus()
            {
            if (!CommonConstValue.Instance.IsSending)
                {
                SetControlRed();
                SetControlEnable();
                SetIndependentRefreshFunControl();
                }
            }

        /// <summary>
        /// Marks the GCLK text in error when the calculated GCLK is above 120 or below 5,
        /// brightness efficiency when above 100, and the DCLK box when its frequency is under the
        /// calculator's minimum for the frame rate.
        /// </summary>
        public void SetControlRed()
            {
            if (_receiverCard == null)
                return;

            var gclkItem = ExpandHelper.FindFrequencyControl("GclkFreq", FreqyencyGroupEnum.FreqGroup) as NovaTextBlock;
            var dclkfreqItem = ExpandHelper.FindFrequencyControl("DclkFreq", FreqyencyGroupEnum.FreqGroup) as NovaComboBox;

            if (gclkItem != null && DclkFreq != null)
                {
                var gclkvalue = DclkFreq.DispalyName.Substring(0, this.DclkFreq.DispalyName.Length - 3);
                float result = _caculator.GetGclkFreqNum(_receiverCard, float.Parse(gclkvalue));
                gclkItem.IsError = (((result > 120) || (result < 5)));
                }

            var brightItem = ExpandHelper.FindFrequencyControl("BrightEfficiency", FreqyencyGroupEnum.FreqGroup) as NovaTextBlock;
            if (brightItem != null)
                {
                brightItem.IsError = (BrightEfficiency > 100);
                }
            if (dclkfreqItem != null && DclkFreq != null && FrequencyModel != null)
                {
                double Dclk = _caculator.GetDclkFreMin(_receiverCard, FrequencyModel.FixedValue);
                // 125 / divider is the entry's single-edge frequency. For example, divider 4 gives
                // 31.25, which is flagged if GetDclkFreMin returns more than that.
                dclkfreqItem.IsError = (125.0f / DclkFreq.Key < Dclk);
                }
            return;
            }

        /// <summary>
        /// Rebinds to the currently selected chip and the given model, then reloads the UI from the
        /// registers and recalculates.
        /// </summary>
        public void Update(ReceiverCard receiver, AddFrequencyModel model)
            {
            Chip = ChipCommon.ConstValue.NowSelectChipCommon;
            FrequencyModel = model;
            UpdateReceiverCardToUIParam();
            UpdateCapability();
            }
        /// <summary>
        /// Returns early if the P1, P2 or P3 control is missing, which also skips every later
        /// control. The locals below share names with properties and hide them, so for example
        /// LowGrayHighRef here is the combo box.
        /// </summary>
        public void SetControlEnable()
            {
            var p1Item = ExpandHelper.FindFrequencyControl("P1", FreqyencyGroupEnum.FreqGroup) as NovaNumberField;
            if (p1Item == null)
                return;

            var p2Item = ExpandHelper.FindFrequencyControl("P2", FreqyencyGroupEnum.FreqGroup) as NovaNumberField;
            if (p2Item == null)
                return;

            var p3Item = ExpandHelper.FindFrequencyControl("P3", FreqyencyGroupEnum.FreqGroup) as NovaComboBox;
            if (p3Item == null)
                return;

            // P1, P2 and P3 are editable only with the custom P entry, because preset entries
            // overwrite them from PLookUpTable.
            p1Item.SetControlEnableValue(P?.Key == CUSTOME_KEY);
            p2Item.SetControlEnableValue(P?.Key == CUSTOME_KEY);
            p3Item.SetControlEnableValue(P?.Key == CUSTOME_KEY);

            var LowGrayHighRef = ExpandHelper.FindFrequencyControl("LowGrayHighRef", FreqyencyGroupEnum.FreqGroup) as NovaComboBox;
            if (LowGrayHighRef != null)
                LowGrayHighRef.SetControlEnableValue(_lowGrayHighRefEnable);

            var PhotoOptimizeEn = ExpandHelper.FindFrequencyControl("PhotoOptimizeEn", FreqyencyGroupEnum.FreqGroup) as NovaCheckBox;
            // PhotoOptimizeEn and LowGrayHighRefEnable each lock the other's checkbox while on,
            // which keeps the user from switching both on.
            if (PhotoOptimizeEn != null)
                PhotoOptimizeEn.IsEnabled = !_lowGrayHighRefEnable;

            var LowGrayHighRefEnable = ExpandHelper.FindFrequencyControl("LowGrayHighRefEnable", FreqyencyGroupEnum.FreqGroup) as NovaCheckBox;
            if (LowGrayHighRefEnable != null)
                LowGrayHighRefEnable.IsEnabled = !_photoOptimizeEn;

            var GrayDepthtwo = ExpandHelper.FindFrequencyControl("GrayDepthtwo", FreqyencyGroupEnum.FreqGroup) as NovaCheckBox;
            // The GrayDepthtwo checkbox is disabled only when gray depth is 16 and bit 4 of group
            // 4 is clear, so a bit already set can still be turned off.
            if (GrayDepthtwo != null)
                GrayDepthtwo.IsEnabled = ((_grayDepth != 16) || (_receiverConstData.ChipRegisterGroups[4].Red.GetBitsValue(4, 4) != 0));

            var rowScanGrayScale = ExpandHelper.FindFrequencyControl("IndependentRefreshFun", FreqyencyGroupEnum.FreqGroup) as NovaNumberField;
            if (rowScanGrayScale == null)
                return;

            rowScanGrayScale.SetControlEnableValue(_photoOptimizeEn);
            }
        /// <summary>
        /// Enables the LowGrayHighRef combo box only while its enable flag is on. It does nothing
        /// when the control is not found.
        /// </summary>
        public void SetLowGrayHighControl()
            {
            var LowGrayHighRef = ExpandHelper.FindFrequencyControl("LowGrayHighRef", FreqyencyGroupEnum.FreqGroup) as NovaComboBox;
            if (LowGrayHighRef != null)
                LowGrayHighRef.SetControlEnableValue(_lowGrayHighRefEnable);
            }
        /// <summary>
        /// Besides enabling the control with PhotoOptimizeEn, it caps the control's maximum at the
        /// card's RefNumPerVs, which changes with each recalculation.
        /// </summary>
        private void SetIndependentRefreshFunControl()
            {
            var independentRefreshFun = ExpandHelper.FindFrequencyControl("IndependentRefreshFun", FreqyencyGroupEnum.FreqGroup) as NovaNumberField;
            if (independentRefreshFun == null)
                return;

            independentRefreshFun.SetControlEnableValue(_photoOptimizeEn);
            independentRefreshFun.SetControlMaxValue(_receiverCard.ConstData.CapabilityParam.RefNumPerVs);
            }
        private static bool IsItemSourceNullOrEmpty<T>(ObservableCollection<T> itemSource)
            {
            return itemSource == null || itemSource.Count <= 0;
            }
        /// <summary>
        /// Runs on a language switch and at the end of UpdateReceiverCardToUIParam, and returns
        /// until P and edge mode have been chosen. Rebuilding the P list also sets P from its
        /// register through the setter, and each selection is then re-resolved by key against its
        /// new list so bound combo boxes hold an item they contain.
        /// </summary>
        private void UpdateLanguage()
            {
            if (P == null || drivedDclkMode == null || this.DrivedDclkMode_ItemSourse == null || P_ItemSourse == null)
                return;

            InitDrivedDclkModeList();
            drivedDclkMode = DrivedDclkMode_ItemSourse.FirstOrDefault(x => x.Key == this.drivedDclkMode.Key);
            RaisePropertyChanged("DrivedDclkMode");

            InitPItemList();
            _p = P_ItemSourse.FirstOrDefault(x => x.Key == this.P.Key);
            RaisePropertyChanged("P");
            }
        }
    }
