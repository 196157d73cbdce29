/*
 * Backs the frequency-settings page for one chip. It turns the receiver card's capability
 * parameters and a list of chip registers into bindable selections: DCLK clock, phase and duty,
 * the P/M/N dividers and their ratio, the GCLK rate, the subfield count and the frame modes. It
 * writes every change back to both stores. Most property setters store the value, raise change
 * notification, call a matching Save method that writes the local Registers and the card, and then
 * call UpdateCapability, which recomputes GCLK, gray depth, refresh rate and efficiency through
 * the calculator. Init must run first so that Registers and the item lists exist, and the DCLK
 * selection must be made before the P/M/N lists are built, because those builders return early
 * without it. UpdateReceiverCardToUIParam loads state from the registers into properties,
 * SaveUIParamToReceiverCard pushes it all back, and controls looked up by name are enabled or
 * flagged to match the current choices.
 */
using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Common.Controls;
using Common.Log;
using GalaSoft.MvvmLight.Command;
using LangStrResource;
using Newtonsoft.Json;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.SampleFrameWork.UI.Wpf.Controls;
using Nova.SampleFrameWork.Utilities;
using NcfPackageUtils = Nova.SampleFrameWork.Utilities.NcfPackageUtils;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Chip_ICND2163S_Pro.Capability.SupportFrequencyV2_1
{
    /// <summary>
    /// Each setting is kept in two places: in Registers, the list passed to Init, and in the
    /// receiver card's ConstData. Save methods write to both so that they stay in step, and Update
    /// methods read mostly from Registers.
    /// </summary>
    [ChipChild("Chip_ICND2163S_Pro.ExtendProperties.UC_ICND2163S_Extend")]
    public class Chip_ICND2163S_Capability : Chip_CapabilityBase
    {
        #region 自动给出cs文件里对象属性

        /// <summary>
        /// R is the ratio P/(M×N), taken from the raw register fields by InitSelectedPMN. CheckData
        /// runs its per-scan count check only while R is nonzero.
        /// </summary>
        private decimal R;
        private decimal _brightEfficiency;
        private KeyAndValue _partNumPerRef;
        private KeyAndValue _dclkClock;
        /// <summary>
        /// Backing field of ManuSetLab. It is mirrored in bit 0 of register 1's V by SaveManuSetLab
        /// and read back by UpdateManuSetLab.
        /// </summary>
        private bool manuSetLab;
        private ObservableCollection<KeyAndValue> _gclkClock_ItemSourse;
        private KeyAndValue _gclkClock;
        private decimal _gclkClockText;
        private RelayCommand _btnSettingConfig;
        /// <summary>
        /// The selected ratio entry. UpdateLanguage assigns it directly, so reselecting it after a
        /// language switch writes no registers.
        /// </summary>
        private KeyAndValue pMN;
        private int _frequencyDivisionCoeffP;
        private int _frequencyDivisionCoeffM;
        private int _frequencyDivisionCoeffN;

        /// <summary>
        /// Candidate GCLK rates built by InitGclkRateList. Item1 is the display label, Item2 the
        /// rate in MHz, Item3 and Item4 the values later used as P and M, and Item5 the N value,
        /// which is always 1 here. The list is replaced and re-sorted by rate on each rebuild.
        /// </summary>
        private List<Tuple<string, double,  int,  int,  int>>         gclkTuple                  = new List<Tuple<string, double, int, int, int>>();
        /// <summary>
        /// A shared card instance captured when the object is created. The register writes and the
        /// capability calculations below go through its ConstData.
        /// </summary>
        private readonly ReceiverCard                                  receiverCard               = CommonConstValue.Instance.ReceiverCardInstance;
        /// <summary>
        /// Ratio table used when the DCLK clock is below 8 MHz. In every row R equals P/(M×N), for
        /// example 7/(4×1) = 1.75. P stays within 4 to 12 and M within 1 to 4, which fits the
        /// divider lists InitPMNItemSourse builds for that clock range.
        /// </summary>
        private readonly PMNRStruct[]                                  pMNRStruct8Data            = new PMNRStruct[]
        {
            new PMNRStruct { R = 1.75f, P = 7,  M = 4,  N = 1 },
            new PMNRStruct { R = 2,     P = 4,  M = 2,  N = 1 },
            new PMNRStruct { R = 2.5f,  P = 5,  M = 2,  N = 1 },
            new PMNRStruct { R = 3,     P = 6,  M = 2,  N = 1 },
            new PMNRStruct { R = 3.5f,  P = 7,  M = 2,  N = 1 },
            new PMNRStruct { R = 4,     P = 8,  M = 2,  N = 1 },
            new PMNRStruct { R = 4.5f,  P = 9,  M = 2,  N = 1 },
            new PMNRStruct { R = 5,     P = 10, M = 2,  N = 1 },
            new PMNRStruct { R = 5.5f,  P = 11, M = 2,  N = 1 },
            new PMNRStruct { R = 6,     P = 12, M = 2,  N = 1 },
            new PMNRStruct { R = 7,     P = 7,  M = 1,  N = 1 },
            new PMNRStruct { R = 8,     P = 8,  M = 1,  N = 1 },
            new PMNRStruct { R = 9,     P = 9,  M = 1,  N = 1 },
            new PMNRStruct { R = 10,    P = 10, M = 1,  N = 1 },
        };

        /// <summary>
        /// Ratio table used at 8 MHz and above; again R = P/(M×N), for example 7/(8×1) = 0.875. It
        /// adds the ratios below 1.75 and drops those above 5.5, so a ratio picked in one table may
        /// be missing after the clock crosses 8 MHz, and UpdatePMN then falls back to the first
        /// row.
        /// </summary>
        private readonly PMNRStruct[] pMNRStruct16Data = new PMNRStruct[]
        {
            new PMNRStruct { R = 0.875f,    P = 7,  M = 8,  N = 1 },
            new PMNRStruct { R = 1,         P = 4,  M = 4,  N = 1 },
            new PMNRStruct { R = 1.25f,     P = 5,  M = 4,  N = 1 },
            new PMNRStruct { R = 1.5f,      P = 6,  M = 4,  N = 1 },
            new PMNRStruct { R = 1.75f,     P = 7,  M = 4,  N = 1 },
            new PMNRStruct { R = 2,         P = 4,  M = 2,  N = 1 },
            new PMNRStruct { R = 2.5f,      P = 5,  M = 2,  N = 1 },
            new PMNRStruct { R = 3,         P = 6,  M = 2,  N = 1 },
            new PMNRStruct { R = 3.5f,      P = 7,  M = 2,  N = 1 },
            new PMNRStruct { R = 4,         P = 8,  M = 2,  N = 1 },
            new PMNRStruct { R = 4.5f,      P = 9,  M = 2,  N = 1 },
            new PMNRStruct { R = 5,         P = 10, M = 2,  N = 1 },
            new PMNRStruct { R = 5.5f,      P = 11, M = 2,  N = 1 },
        };

        /// <summary>
        /// DCLK choices. Key and Value both hold the DCLK period in units, and DispalyName shows
        /// 125 divided by that period in MHz.
        /// </summary>
        private ObservableCollection<KeyAndValue> _dclkclock_ItemSourse            = new ObservableCollection<KeyAndValue>();
        private ObservableCollection<KeyAndValue> _partNumPerRef_ItemSourse        = new ObservableCollection<KeyAndValue>();
        private ObservableCollection<int>         _dclkPhase_ItemSourse            = new ObservableCollection<int>();

        private ConcurrentDictionary<decimal, PMNRStruct> _gclkclockWithR_ItemSourse     = new ConcurrentDictionary<decimal, PMNRStruct>();
        private ObservableCollection<int>                 _gclkPhase_ItemSourse          = new ObservableCollection<int>();
        private ObservableCollection<KeyAndValue>         pMN_ItemSourse                 = new ObservableCollection<KeyAndValue>();
        /// <summary>
        /// Allowed divider values. SavePMN replaces any P, M or N that is not in these lists with 1
        /// before it writes them.
        /// </summary>
        private ObservableCollection<int>                 _frequencyDivisionCoeffP_ItemSourse=new ObservableCollection<int>();
        private ObservableCollection<int>                 _frequencyDivisionCoeffM_ItemSourse=new ObservableCollection<int>();
        private ObservableCollection<int>                 _frequencyDivisionCoeffN_ItemSourse=new ObservableCollection<int>();

        /// <summary>
        /// Working register list set by Init. The code indexes entries 1 to 7, 0x17 and 0x19
        /// directly.
        /// </summary>
        public List<Register> Registers { get; set; }

        /// <summary>
        /// Source of the default VS frequency used by UpdateCapability. ClearReferences sets it to
        /// null.
        /// </summary>
        public AddFrequencyModel FrequencyModel { get; set; }

        public Nova.PDLayer.Plugins.ChipCommon.PMNRStruct[] PMNRStruct8Data { get; set; }

        public Nova.PDLayer.Plugins.ChipCommon.PMNRStruct[] PMNRStruct16Data { get; set; }


        #endregion

        #region 属性

        public Chip_ICND2163S_Capability()
        {
            // Removing the handler before adding it keeps one subscription even if the handler was
            // already attached. ClearReferences detaches it; while it stays attached, the static
            // event keeps this instance reachable.
            Common.Params.ConstValue.SwitchLanguage -= UpdateLanguage;
            Common.Params.ConstValue.SwitchLanguage += UpdateLanguage;
        }

        /// <summary>
        /// Rebuilds the ratio list so the localized custom label is refreshed, then reselects the
        /// previous entry by key through the field. This bypasses the PMN setter, so nothing is
        /// saved or recalculated. Without a previous selection key 1 is used, and a key that is no
        /// longer in the list leaves PMN null.
        /// </summary>
        private void UpdateLanguage()
        {
            int temp = 1;
            if (this.PMN != null)
            {
                temp = this.PMN.Key;
            }
            this.InitPMNList();
            this.pMN = this.PMN_ItemSourse.FirstOrDefault(item => item.Key == temp);
            RaisePropertyChanged("PMN");
        }

        public void ClearReferences()
        {
            this.FrequencyModel = null;
            Common.Params.ConstValue.SwitchLanguage -= UpdateLanguage;
        }

        public int Line1Col4Empty { get; set; }

        public int Line2Col4Empty { get; set; }

        public int Line5Col3Empty { get; set; }

        public int Line5Col4Empty { get; set; }

        public ObservableCollection<KeyAndValue> DclkClock_ItemSourse
        {
            get { return _dclkclock_ItemSourse; }
            set
            {
                _dclkclock_ItemSourse = value;
                RaisePropertyChanged("DclkClock_ItemSourse");
            }
        }

        /// <summary>
        /// With Replace, deserialization assigns a new collection instead of adding items to the
        /// one the field initializer created, so the lists do not double up on load.
        /// </summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public ObservableCollection<KeyAndValue> PartNumPerRef_ItemSourse
        {
            get { return _partNumPerRef_ItemSourse; }
            set
            {
                _partNumPerRef_ItemSourse = value;
                RaisePropertyChanged("PartNumPerRef_ItemSourse");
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

        public ConcurrentDictionary<decimal, PMNRStruct> GclkclockWithR_ItemSourse
        {
            get { return _gclkclockWithR_ItemSourse; }
            set
            {
                _gclkclockWithR_ItemSourse = value;
                RaisePropertyChanged("GclkclockWithR_ItemSourse");
            }
        }

        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public ObservableCollection<int> GclkPhase_ItemSourse
        {
            get { return _gclkPhase_ItemSourse; }
            set
            {
                _gclkPhase_ItemSourse = value;
                RaisePropertyChanged("GclkPhase_ItemSourse");
            }
        }

        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public ObservableCollection<KeyAndValue> PMN_ItemSourse
        {
            get { return pMN_ItemSourse; }
            set
            {
                pMN_ItemSourse = value;
                RaisePropertyChanged("PMN_ItemSourse");
            }
        }

        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public ObservableCollection<int> FrequencyDivisionCoeffP_ItemSourse
        {
            get { return _frequencyDivisionCoeffP_ItemSourse; }
            set
            {
                _frequencyDivisionCoeffP_ItemSourse = value;
                RaisePropertyChanged("FrequencyDivisionCoeffP_ItemSourse");
            }
        }

        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public ObservableCollection<int> FrequencyDivisionCoeffM_ItemSourse
        {
            get { return _frequencyDivisionCoeffM_ItemSourse; }
            set
            {
                _frequencyDivisionCoeffM_ItemSourse = value;
                RaisePropertyChanged("FrequencyDivisionCoeffM_ItemSourse");
            }
        }

        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public ObservableCollection<int> FrequencyDivisionCoeffN_ItemSourse
        {

            get { return _frequencyDivisionCoeffN_ItemSourse; }
            set
            {
                _frequencyDivisionCoeffN_ItemSourse = value;
                RaisePropertyChanged("FrequencyDivisionCoeffN_ItemSourse");
            }
        }

        private int _refreshRate = 1920;

        public int RefreshRate
        {
            get { return _refreshRate; }
            set
            {
                _refreshRate = value;
                RaisePropertyChanged("RefreshRate");
            }
        }

        private int _grayDepth = 14;

        /// <summary>
        /// Ignores an unchanged value, so notification only fires on a real change.
        /// UpdateCapability sets it from the card's computed gray depth.
        /// </summary>
        public int GrayDepth
        {
            get { return _grayDepth; }
            set
            {
                if (_grayDepth == value)
                {
                    return;
                }
                _grayDepth = value;
                RaisePropertyChanged("GrayDepth");
            }
        }

        /// <summary>
        /// The setter rounds through a two-decimal string and a float, so 87.456 becomes "87.46"
        /// and then 87.46. Notification is raised even when the value does not change.
        /// </summary>
        public decimal BrightEfficiency
        {
            get { return _brightEfficiency; }
            set
            {
                _brightEfficiency = (decimal)(float.Parse(value.ToString("f2")));
                RaisePropertyChanged("BrightEfficiency");
            }
        }

        /// <summary>
        /// Ignores null and the same instance. On a change it writes the subfield registers,
        /// enables or disables the custom refresh field, and then recomputes, so the calculator
        /// sees the updated SubFields value.
        /// </summary>
        public KeyAndValue PartNumPerRef
        {
            get { return _partNumPerRef; }
            set
            {
                if (value == null || _partNumPerRef == value)
                {
                    return;
                }
                _partNumPerRef = value;
                RaisePropertyChanged("PartNumPerRef");

                SavePartNumPerRef();
                UpdatePartNumPerRefUIShow();
                UpdateCapability();
            }
        }

        private bool manualSetting = false;

        /// <summary>
        /// Unlike most setters here, this one writes nothing. The flag reaches register 7 only
        /// through SaveUIParamToReceiverCard.
        /// </summary>
        public bool ManualSetting
        {
            get { return manualSetting; }
            set
            {
                manualSetting = value;
                RaisePropertyChanged("ManualSetting");
            }
        }

        /// <summary>
        /// Writes bit 0 of register 7's V in both the card's register group and the local list. It
        /// is skipped while Registers is null or empty.
        /// </summary>
        private void SaveMannualSetting()
        {
            if (receiverCard == null || Registers == null || Registers.Count <= 0)
                return;
            receiverCard.ConstData.ChipRegisterGroups[7].VRed = receiverCard.ConstData.ChipRegisterGroups[7].VRed.SetBitsValue(0, 0, (uint)(ManualSetting ? 1 : 0));
            Registers[7].V = Registers[7].V.SetBitsValue(0, 0, (uint)(ManualSetting ? 1 : 0));
        }

        /// <summary>
        /// Loads the manual flag from bit 0 of register 7's V. Going through the setter only raises
        /// notification and does not save.
        /// </summary>
        private void UpdateMannualSetting()
        {
            if (Registers == null)
                return;
            ManualSetting = (Registers[7].V.GetBitsValue(0, 0) != 0);
        }

        private byte _customRefreshRate = 32;

        /// <summary>
        /// Stored in bits 15..8 of register 5's V. When the subfield key in bits 7..0 is the custom
        /// value 255, the same value also becomes the GCLK count in the RGB field, which
        /// SaveCustomRefreshRate handles.
        /// </summary>
        public byte CustomRefreshRate
        {
            get { return _customRefreshRate; }
            set
            {
                if (_customRefreshRate == value)
                {
                    return;
                }
                _customRefreshRate = value;
                RaisePropertyChanged("CustomRefreshRate");
                SaveCustomRefreshRate();
                UpdateCapability();
            }
        }

        /// <summary>
        /// Looks up the value by Key to get the list's own instance, so a value not in the list
        /// stores null. The steps run in this order: save the cycle, which also rebuilds and clamps
        /// the phase list; rebuild the P/M/N lists; pick the ratio again from the table for the new
        /// clock; refresh the phases; recompute.
        /// </summary>
        public KeyAndValue DclkClock
        {
            get { return _dclkClock; }
            set
            {
                if (value == null || DclkClock_ItemSourse == null)
                    return;


                _dclkClock = DclkClock_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                RaisePropertyChanged("DclkClock");
                SaveDclkClock();
                InitPMNItemSourse();
                UpdatePMN();
                UpdateDclkPhaseItemList();//根据选择的单元时间更新相位的取值范围
                UpdateCapability();
            }
        }

        int _dclkPhase = 2;

        /// <summary>
        /// Resolves the value against the phase list. A value outside the list resolves to 0, the
        /// default of int, and that 0 is then saved to the card.
        /// </summary>
        public int DclkPhase
        {
            get { return _dclkPhase; }
            set
            {
                if (_dclkPhase == value || DclkPhase_ItemSourse == null)
                {
                    return;
                }
                _dclkPhase = DclkPhase_ItemSourse.FirstOrDefault(x => x == value);
                RaisePropertyChanged("DclkPhase");
                SaveDclkPhase();
                UpdateCapability();
            }
        }

        int _dclkDuty = 50;

        /// <summary>
        /// The duty is a percentage. SaveDclkDuty also converts it into a high time measured in
        /// cycle units.
        /// </summary>
        public int DclkDuty
        {
            get { return _dclkDuty; }
            set
            {
                if (_dclkDuty == value)
                {
                    return;
                }
                _dclkDuty = value;
                RaisePropertyChanged("DclkDuty");
                SaveDclkDuty();
                UpdateCapability();
            }
        }

        #region GclkClock

        /// <summary>
        /// Counts the entries that already hold the same rate. InitGclkRateList appends this count
        /// to the label so that repeated rates can be told apart: the second 25.00 becomes
        /// "25.00MHz1", while the first stays "25.00MHz".
        /// </summary>
        private static int CountDoubleValueOccurrences(List<Tuple<string, double,  int,  int,  int>> gclkTuple, double targetValue)
        {
            int count = 0;

            foreach (var item in gclkTuple)
            {
                if (Math.Abs(item.Item2 - targetValue) < 1e-6) // 浮点数比较时通常使用一个小的阈值来处理舍入误差
                {
                    count++;
                }
            }

            return count;
        }


        /// <summary>
        /// Rebuilds gclkTuple with every N/M pair whose GCLK rate lies within the allowed band and
        /// passes the per-scan count check. A DCLK above 8 MHz widens the search to M up to 8 and
        /// raises the upper limit from 80 to 88 MHz.
        /// </summary>
        public void InitGclkRateList(double dclkRate)
        {
            // The tuple list is reused between calls, so it is emptied first.
            // InitGclkRateItemSourse expects it to hold only the entries from this run.
            if (gclkTuple.Count != 0)
                gclkTuple.Clear();

            // Band limits in MHz are 7 to 80 by default. A clock above 8 MHz, which means a cycle
            // below 15.625, uses 11 steps for the first factor and up to 8 for the divisor, and
            // raises the upper limit to 88.
            double ethernet_300M = 80;
            double PHY           = 7;
            int    stepCount     = 12;
            int    m             = 4;

            if (125 / dclkRate > 8)
            {
                stepCount = 11;
                m = 8;
                ethernet_300M = 88;
            }

            List<int> stepN = new List<int>();
            List<int> stepM = new List<int>();
            double    gclkClock;
            string    str;

            for (int i = 1; i <= stepCount; i++)
            {
                stepN.Add(i);
            }
            for (int i = 1; i <= m; i++)
            {
                stepM.Add(i);
            }

            // The argument is the DCLK unit cycle, and this line turns it into a clock in MHz. The
            // test above converts the cycle the same way. Example: a cycle of 10 gives
            // 12.5 MHz; then N=3 and M=2 give 12.5*3/2 = 18.75 MHz.
            dclkRate = 125 / dclkRate;

            // The outer value nl is stored as Item3 and ms as Item4. ConvertManufacturerList and
            // SaveGclk read these as P and M.
            foreach (var nl in stepN)
            {
                foreach (var ms in stepM)
                {
                    // Rounding to two decimals before the band test and the duplicate count makes
                    // equal products compare the same. For example, with cycle 10 both nl 2, ms 1
                    // and nl 4, ms 2 give 25.00.
                    gclkClock = Convert.ToDouble((dclkRate * nl / ms).ToString("f2"));

                    //2.2Gclk的范围是7~88M
                    if ((gclkClock < PHY) || (gclkClock > ethernet_300M))
                        continue;

                    //2.3检查单个subfield内计数器的最大计数值 所取得GclkClock
                    double tempValue = _receiverCard.ConstData.CapabilityParam.GclkCountPerScan / (Convert.ToDouble(nl) / ms);

                    // The per-scan GCLK count is divided by nl/ms and compared with the total
                    // units per scan. For example, a count of 64 with nl 4, ms 2 gives 64 / 2 =
                    // 32, and the pair is kept only if the total is at least 32.
                    if (_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan < tempValue)
                        continue;//过滤不符合条件的组合
                    int resultNumber = CountDoubleValueOccurrences(gclkTuple, gclkClock);

                    str = $"{gclkClock:f2}MHz";
                    if (resultNumber != 0)
                    {
                        str = $"{gclkClock:f2}MHz{resultNumber}";
                    }

                    // Item5 is fixed at 1, so every candidate built here has N = 1 when it is
                    // shown in the dialog.
                    gclkTuple.Add(new Tuple<string, double,  int,  int,  int>(str, gclkClock, nl, ms, 1));
                }
            }

            // 3、对tupleItemList 按Item2 数值排序；
            gclkTuple = gclkTuple.OrderBy(item => item.Item2).ToList();
        }

        /// <summary>
        /// Rebuilds the candidate list from the card's current cycle and exposes it to the combo
        /// box. Each key is the entry's index in the sorted list, so keys change whenever the list
        /// is rebuilt. The count suffix keeps labels distinct, so IndexOf finds each entry's own
        /// position.
        /// </summary>
        private void InitGclkRateItemSourse()
        {
            if (receiverCard == null)
                return;
            var gclkRateItemSource = new List<KeyAndValue>();
            InitGclkRateList(this.receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
            foreach (var item in gclkTuple)
            {
                gclkRateItemSource.Add(new KeyAndValue
                {
                    Key        = gclkTuple.IndexOf(item),
                    Value      = item.Item2,
                    DispalyName = item.Item1
                });
            }

            GclkClock_ItemSourse = new ObservableCollection<KeyAndValue>(gclkRateItemSource);
        }

        public ObservableCollection<KeyAndValue> GclkClock_ItemSourse
        {
            get { return _gclkClock_ItemSourse; }
            set
            {
                _gclkClock_ItemSourse = value;
                RaisePropertyChanged("GclkClock_ItemSourse");
            }
        }

        /// <summary>
        /// Resolves the value by key and, through SaveGclk, copies P and M from the matching
        /// candidate unless ManuSetLab is on. This setter raises no change notification for
        /// GclkClock itself.
        /// </summary>
        public KeyAndValue GclkClock
        {
            get { return _gclkClock; }
            set
            {
                if (_gclkClock != value && GclkClock_ItemSourse != null && value != null)
                {
                    if (_gclkClock == value)
                        return;

                    _gclkClock = GclkClock_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                    SaveGclk();
                }
            }
        }

        public decimal GclkClockText
        {
            get { return _gclkClockText; }
            set
            {
                if (_gclkClockText == value)
                {
                    return;
                }
                _gclkClockText = value;
                RaisePropertyChanged("GclkClockText");
            }
        }

        public RelayCommand BtnSettingConfig
        {
            get
            {
                // The command is created on first access and then reused. It only opens the
                // rate-selection dialog.
                return _btnSettingConfig ?? (_btnSettingConfig = new RelayCommand(() =>
                {
                    NovaButton_Click();
                }));
            }
        }

        /// <summary>
        /// Shows the candidate rates together with their P, M and N. The chosen label is matched
        /// back to an item by display name, and an empty choice, for example when the dialog is
        /// closed, leaves everything unchanged.
        /// </summary>
        void NovaButton_Click()
        {
            var villigar = new Common.Controls.SelectGclkRate(ConvertManufacturerList(gclkTuple), "Gclk = P/M*N");
            villigar.ShowDialog();
            if (string.IsNullOrEmpty(villigar.SelectName))
                return;
            else
                GclkClock = GclkClock_ItemSourse.FirstOrDefault(x => villigar.SelectName == x.DispalyName);
        }

        /// <summary>
        /// Maps each candidate to a dialog row: its label, plus a "P:x , M:y , N:z" text built from
        /// Item3, Item4 and Item5.
        /// </summary>
        public static List<NcfPackageUtils.GclkRateMode> ConvertManufacturerList(List<Tuple<string, double, int, int, int>> tupleGclk)
        {
            var manufacturerList = new List<NcfPackageUtils.GclkRateMode>();
            foreach (var item in tupleGclk)
            {
                NcfPackageUtils.GclkRateMode villigar = new NcfPackageUtils.GclkRateMode();
                villigar.gclkRatename = item.Item1;
                villigar.PMNname = string.Format("P:{0} , M:{1} , N:{2}", item.Item3, item.Item4, item.Item5);
                manufacturerList.Add(villigar);
            }
            return manufacturerList;
        }

        #endregion

        /// <summary>
        /// UpdatePllNumControlState assigns this property again from PMN, so a non-null PMN decides
        /// the final value. Setting true while PMN is not the custom entry flips the flag back to
        /// false in the nested call, and false is what gets saved. The divider combos and the rate
        /// button are switched to match.
        /// </summary>
        public bool ManuSetLab
        {
            get { return manuSetLab; }
            set
            {
                if (manuSetLab == value)
                    return;

                manuSetLab = value;
                UpdatePllNumControlState();
                SaveManuSetLab();
                RaisePropertyChanged("ManuSetLab");
                UpdateCapability();
            }
        }

        /// <summary>
        /// Resolves the value by key to the list's own instance; a missing key stores null, which
        /// SavePMN then ignores. SavePMN rewrites P, M and N from the ratio tables before the
        /// recompute.
        /// </summary>
        public KeyAndValue PMN
        {
            get { return pMN; }
            set
            {
                if (value == null || PMN_ItemSourse == null)
                {
                    return;
                }
                pMN = PMN_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                RaisePropertyChanged("PMN");
                SavePMN();
                UpdateCapability();
            }
        }

        // 行有效开始时间
        private int _lineStartTime = 3;

        /// <summary>
        /// Values of 0 or less are ignored. There is no equality check, so assigning the same value
        /// again still rewrites register 3 and recomputes.
        /// </summary>
        public int FrequencyDivisionCoeffP
        {
            get { return _frequencyDivisionCoeffP; }
            set
            {
                if (value <= 0)
                    return;


                _frequencyDivisionCoeffP = value;
                RaisePropertyChanged("FrequencyDivisionCoeffP");
                SaveP();

                UpdateCapability();
            }
        }

        /// <summary>
        /// Same rule as P: a value of 0 or less is ignored, and any other value rewrites register 2
        /// and recomputes.
        /// </summary>
        public int FrequencyDivisionCoeffM
        {
            get { return _frequencyDivisionCoeffM; }
            set
            {
                if (value <= 0)
                    return;
                _frequencyDivisionCoeffM = value;
                RaisePropertyChanged("FrequencyDivisionCoeffM");
                SaveM();

                UpdateCapability();
            }
        }

        /// <summary>
        /// Same rule as P and M. The value is the real divider (1, 2 or 4), and SaveN encodes it
        /// into two register bits.
        /// </summary>
        public int FrequencyDivisionCoeffN
        {
            get { return _frequencyDivisionCoeffN; }
            set
            {
                if (value <= 0)
                    return;
                _frequencyDivisionCoeffN = value;
                RaisePropertyChanged("FrequencyDivisionCoeffN");
                SaveN();

                UpdateCapability();
            }
        }

        /// <summary>
        /// Bit 5 of register index 0x17. SaveGclkDouble uses this address, and UpdateGclkDouble
        /// reads the same bit through literals.
        /// </summary>
        private readonly Address GclkDoubleEnablAddress = new Address
        {
            RegiterAdd = 0x22,
            RegiterIndex = 0x17,
            BitSIndex = 5,
            BitEIndex = 5
        };

        private bool _doubleGclkEnable = false;

        /// <summary>
        /// When on, UpdateCapability doubles the displayed GCLK and CheckData doubles its upper
        /// limit. SetGrayDepth enables the checkbox only below 16 bits of gray depth.
        /// </summary>
        public bool DoubleGclkEnable
        {
            get { return _doubleGclkEnable; }
            set
            {
                if (value == _doubleGclkEnable)
                {
                    return;
                }
                _doubleGclkEnable = value;
                RaisePropertyChanged("DoubleGclkEnable");
                SaveGclkDouble();
                UpdateCapability();
            }
        }

        /// <summary>
        /// Bit 1 of register index 0x19, which is read and written in all three color channels.
        /// </summary>
        private readonly Address DoubleFrameRateGrayModeAddress = new Address
        {
            RegiterAdd = 0x24,
            RegiterIndex = 0x19,
            BitSIndex = 1,
            BitEIndex = 1
        };

        /// <summary>
        /// Bit 6 of register index 0x17. It shares that register with the GCLK doubling bit, so
        /// both are written as single-bit fields to leave the other bit alone.
        /// </summary>
        private readonly Address InsertFrameModeAddress = new Address
        {
            RegiterAdd = 0x22,
            RegiterIndex = 0x17,
            BitSIndex = 6,
            BitEIndex = 6
        };

        private bool _insertFrameMode = false;

        public bool InsertFrameMode
        {
            get { return _insertFrameMode; }
            set
            {
                if (_insertFrameMode == value)
                {
                    return;
                }
                _insertFrameMode = value;
                RaisePropertyChanged("InsertFrameMode");
                SaveInterpolationFrameMode();
                UpdateCapability();
            }
        }

        private bool _doubleFrameRateGrayMode = false;

        /// <summary>
        /// Turning this mode on clears InsertFrameMode first, and that setter saves its own bit.
        /// Turning it off leaves InsertFrameMode unchanged.
        /// </summary>
        public bool DoubleFrameRateGrayMode
        {
            get { return _doubleFrameRateGrayMode; }
            set
            {
                if (_doubleFrameRateGrayMode == value)
                {
                    return;
                }
                _doubleFrameRateGrayMode = value;
                RaisePropertyChanged("DoubleFrameRateGrayMode");

                if (DoubleFrameRateGrayMode)
                {
                    InsertFrameMode = false;
                }
                SaveDoubleFrameRateGrayMode();
                UpdateCapability();
            }
        }
		
		/// <summary>
		/// The value is always stored and saved. Only when it exceeds RowBlankingTime does the
		/// setter reset the control's maximum to ceil(BlankTime / cycle); for example, 100 / 8 =
		/// 12.5 gives 13.
		/// </summary>
		public int LineStartTime
        {
            get { return _lineStartTime; }
            set
            {
                _lineStartTime = value;
                if (value > RowBlankingTime)
                {
                    Common.Controls.NovaNumberField lineStartTime = ExpandHelper.FindFrequencyControl("LineStartTime", FreqyencyGroupEnum.ExtendGroup0) as Common.Controls.NovaNumberField;
                    int maxValue = (int)Math.Ceiling((double)receiverCard.ConstData.DecodeParamCBB.BlankTime / (int)receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
                    if (lineStartTime != null)
                    {
                        NovaNumFiledControlOperation.SetControlMaxValue(lineStartTime, maxValue);
                    }
                }
                RaisePropertyChanged("LineStartTime");
                SaveLineStartTime();
            }
        }

        #endregion

        #region ICaptcaity

        /// <summary>
        /// When isFirst is true, the item lists are built. The DCLK selection is made before the
        /// P/M/N and ratio lists, because both builders return early while DclkClock is null. The
        /// GCLK candidates are rebuilt on every call so they follow the card's current cycle; then
        /// the registers are read into properties and capability is recomputed.
        /// </summary>
        public override void Init(object chipTemp, List<Register> regs, AddFrequencyModel frequencyModel, bool isFirst = true)
        {
            this.Registers = regs;
            this.FrequencyModel = frequencyModel;
            if (isFirst)
            {
                InitDclkClockItemSourse();
                InitDclkPhaseItemSourse();
                UpdateDclkClock();

                InitPMNItemSourse();
                InitPartNumPerRefItemSourse();
                
                InitGclkRateItemSourse();
                InitPMNList();            
            }
            InitGclkRateItemSourse();
            this.UpdateReceiverCardToUIParam();
            this.UpdateCapability();
        }

        /// <summary>
        /// Refills lists that are missing or short (fewer than the five subfield entries), then
        /// loads each setting from the registers. Many of these loads go through setters that save
        /// back and recompute, so loading also normalizes stored values; for example, a table ratio
        /// is rewritten with its table P, M and N. UpdateLanguage runs last and rebuilds the ratio
        /// list for the final clock while keeping the selected key.
        /// </summary>
        public override void UpdateReceiverCardToUIParam()
        {
            if (PMN_ItemSourse == null || PMN_ItemSourse.Count <= 0)
            {
                InitPMNList();
            }
            if (PartNumPerRef_ItemSourse == null || PartNumPerRef_ItemSourse?.Count < 5)
            {
                InitPartNumPerRefItemSourse();
            }
            base.UpdateReceiverCardToUIParam();

            UpdateMannualSetting();
            UpdatePartNumPerRef();
            UpdateDclkClock();
            UpdateDclkPhase();
            UpdateDclkDuty();
            UpdateSelectedPMN();
            UpdateInterpolationFrameMode();
            UpdateGclkDouble();
            UpdateDoubleFrameRateGrayMode();
            UpdatePartNumPerRefUIShow();
            UpdateLineStartTime();
            UpdateManuSetLab();
            UpdateLanguage();
        }

        /// <summary>
        /// Pushes every setting back to the registers and the card. SavePMN assigns the divider
        /// properties, so this path also triggers recomputes.
        /// </summary>
        public override void SaveUIParamToReceiverCard()
        {
            base.SaveUIParamToReceiverCard();
            SaveDclkClock();
            SaveDclkPhase();
            SaveDclkDuty();
            SavePMN();
            SaveMannualSetting();
            SaveCustomRefreshRate();
            SavePartNumPerRef();
            SaveInterpolationFrameMode();
            SaveGclkDouble();
            SaveDoubleFrameRateGrayMode();
        }

        /// <summary>
        /// A vsfreq of -1 means no value was given: the model's FixedValue is used, or 60 if there
        /// is no model. The calculator first updates the card's capability parameters, and the
        /// displayed values are then read from them.
        /// </summary>
        public override void UpdateCapability(float vsfreq = -1)
        {
            float nowVsFreq = 60;
            if (FrequencyModel != null)
            {
                nowVsFreq = FrequencyModel.FixedValue;
            }

            if (receiverCard == null) return;

            if (vsfreq != -1)
            {
                nowVsFreq = vsfreq;
            }

            var cLcaulate = new Chip_ICND2163S_Caculator();
            cLcaulate.UpdateCapability<ModuleChipType>(receiverCard, nowVsFreq, false);
            try
            {
                // Displayed GCLK = DCLK clock × ratio, rounded to two decimals. For example, cycle
                // 10 with ratio 2.5 gives 12.5 × 2.5 = 31.25, or 62.50 when doubling is on.
                GclkClockText = Convert.ToDecimal((125d / receiverCard.ConstData.CapabilityParam.DclkUnitCycle * cLcaulate.GetR(receiverCard)).ToString("f2"));
                if (this.DoubleGclkEnable)
                {
                    this.GclkClockText *= 2;
                }

                GrayDepth = (int)receiverCard.ConstData.CapabilityParam.GrayDepth;
                // Refresh rate = refreshes per VS × VS frequency, truncated to an int; for
                // example, 32 × 60 = 1920.
                RefreshRate = (int)(receiverCard.ConstData.CapabilityParam.RefNumPerVs * nowVsFreq);
                // Efficiency is shown as a percentage, so a fraction of 0.875 shows as 87.5.
                BrightEfficiency = (decimal)(receiverCard.ConstData.CapabilityParam.BrightEfficiency * 100);
                SetGrayDepth();
            }
            catch (DivideByZeroException e)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "计算参数错误",
                    Content = $"Function = UpdateCapability, Exception={e.StackTrace}",
                    ErrLevel = ErrLevel.Error
                });
            }

            SetControlStatus();
        }

        /// <summary>
        /// While a send is in progress, validation flags and enable states are left as they are.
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
        /// The custom refresh field is enabled only for subfield key 255. The double-frame checkbox
        /// is disabled while insert-frame mode is on.
        /// </summary>
        public void UpdatePartNumPerRefUIShow()
        {
            bool isCustom = false;
            if (null != PartNumPerRef && PartNumPerRef.Key == 255)
            {
                isCustom = true;
            }

            Common.Controls.NovaNumberField control = ExpandHelper.FindFrequencyControl("CustomRefreshRate", FreqyencyGroupEnum.ExtendGroup0) as Common.Controls.NovaNumberField;
            if (control != null)
            {
                control.SetControlEnableValue(isCustom);
            }
            
            var checkBox = ExpandHelper.FindFrequencyControl("DoubleFrameRateGrayMode", FreqyencyGroupEnum.ExtendGroup0) as NovaCheckBox;
            if (null != checkBox)
            {
                checkBox.IsEnabled = !InsertFrameMode;
            }

        }

        /// <summary>
        /// Copies the 7-bit field in bits 6..0 of the card's register group 1 into all three
        /// channels of local register 1. The GCLK doubling checkbox is then enabled only while the
        /// gray depth is below 16.
        /// </summary>
        public void SetGrayDepth()
        {
            byte value = (byte)receiverCard.ConstData.ChipRegisterGroups[1].Red.GetBitsValue(6, 0);
            Registers[1].R = Registers[1].R.SetBitsValue(6, 0, value);
            Registers[1].G = Registers[1].G.SetBitsValue(6, 0, value);
            Registers[1].B = Registers[1].B.SetBitsValue(6, 0, value);
            var ctl = ExpandHelper.FindFrequencyControl("DoubleGclkEnable", FreqyencyGroupEnum.ExtendGroup0) as NovaCheckBox;
            if (ctl != null)
            {
                ctl.IsEnabled = this.GrayDepth < 16;
            }
        }

        private void CheckData()
        {
            // 设置了超出指定范围
            NovaComboBox control = ExpandHelper.FindFrequencyControl("DclkClock", FreqyencyGroupEnum.ExtendGroup0) as NovaComboBox;
            NovaComboBox control1 = ExpandHelper.FindFrequencyControl("FrequencyDivisionCoeffP", FreqyencyGroupEnum.ExtendGroup0) as NovaComboBox;
            NovaComboBox control2 = ExpandHelper.FindFrequencyControl("FrequencyDivisionCoeffM", FreqyencyGroupEnum.ExtendGroup0) as NovaComboBox;
            NovaComboBox control3 = ExpandHelper.FindFrequencyControl("FrequencyDivisionCoeffN", FreqyencyGroupEnum.ExtendGroup0) as NovaComboBox;
            // The DCLK combo is flagged when the per-scan count scaled by the ratio exceeds the
            // total units per scan. InitGclkRateList uses the same comparison to filter its
            // candidates.
            if (control != null && R != 0)
            {
                double tempValue = _receiverCard.ConstData.CapabilityParam.GclkCountPerScan / Convert.ToDouble((FrequencyDivisionCoeffP / (FrequencyDivisionCoeffM * FrequencyDivisionCoeffN)));
                control.IsError = _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan < tempValue;
                RaisePropertyChanged("DclkClock");
            }

            if (DclkClock == null || control1 == null) return;
            // DclkClock.Value is the period, so 125 / Value gives the clock. For example, period
            // 10 gives 12.5 MHz, an upper limit of 88, or 176 with doubling. The three divider
            // combos share one error flag for a GCLK outside the range from 7 to that limit.
            int value = int.Parse(DclkClock.Value.ToString());
            float dclkFreq = 125f / value;
            int index = 80;
            int minFreq = 7;
            if (dclkFreq > 8) index = 88;
            if (DoubleGclkEnable) index *= 2;
            control1.IsError = GclkClockText > index || GclkClockText < minFreq;
            if (control2 != null) control2.IsError = control1.IsError;
            if (control3 != null) control3.IsError = control1.IsError;
        }

        /// <summary>
        /// The P, M and N combos are editable only when the selected ratio is the custom entry,
        /// whose Value is 255. Without a card, a ratio or any of the three controls, nothing
        /// changes.
        /// </summary>
        public void SetControlEnable()
        {
            if (this._receiverCard == null || this.PMN == null)
            {
                return;
            }
            NovaComboBox control1 = ExpandHelper.FindFrequencyControl("FrequencyDivisionCoeffP", FreqyencyGroupEnum.ExtendGroup0) as NovaComboBox;
            if (control1 == null)
            {
                return;
            }
            NovaComboBox control2 = ExpandHelper.FindFrequencyControl("FrequencyDivisionCoeffM", FreqyencyGroupEnum.ExtendGroup0) as NovaComboBox;
            if (control2 == null)
            {
                return;
            }
            NovaComboBox control3 = ExpandHelper.FindFrequencyControl("FrequencyDivisionCoeffN", FreqyencyGroupEnum.ExtendGroup0) as NovaComboBox;
            if (control3 == null)
            {
                return;
            }

            bool isEnable = Convert.ToInt32(this.PMN.Value) == 255;

            control1.SetControlEnableValue(isEnable);
            control2.SetControlEnableValue(isEnable);
            control3.SetControlEnableValue(isEnable);

        }
        #endregion

        #region 读取参数信息

        /// <summary>
        /// Walks the periods from 64 down to 4 and keeps those whose clock 125 / period lies
        /// between 4 and 25 MHz. Period 32 gives 3.9 and is skipped, 31 gives 4.03 and is the first
        /// kept, 5 gives exactly 25 and is kept, and 4 gives 31.25 and is skipped. Labels that
        /// round to the same one decimal keep only the longest period.
        /// </summary>
        private void InitDclkClockItemSourse()
        {
            byte minPeriod = 4;
            byte maxPeriod = 64;
            float mhz;
            string mhzDispLay;
            var dclkClockItemSourse = new List<KeyAndValue>();
            var iLists = new List<string>();

            for (int i = maxPeriod; i >= minPeriod; i--)
            {
                mhz = 125f / i;
                mhzDispLay = mhz.ToString("f1");
                byte value = (byte)i;


                if (mhz > 25 || mhz < 4)
                    continue;
                if (!iLists.Contains(mhzDispLay))
                {
                    dclkClockItemSourse.Add(new KeyAndValue
                    {
                        Key = value,
                        Value = (uint)value,
                        DispalyName = mhzDispLay + "MHz"
                    });
                    iLists.Add(mhzDispLay);

                }
            }

            DclkClock_ItemSourse = new ObservableCollection<KeyAndValue>(dclkClockItemSourse);
        }


        //根据单元时间生成相位值
        private void InitDclkPhaseItemSourse()
        {
            if (receiverCard == null)
                return;

            // Phases run from 0 to cycle − 1; for example, cycle 8 gives 0..7.
            var dclkPhaseItemSource = new List<int>();
            for (int i = 0; i < receiverCard.ConstData.CapabilityParam.DclkUnitCycle; i++)
            {
                dclkPhaseItemSource.Add(i);
            }

            DclkPhase_ItemSourse = new ObservableCollection<int>(dclkPhaseItemSource);
        }

        //根据单元时间生成相位值
        public virtual void UpdateDclkPhaseItemList()
        {
            if (_receiverCard == null)
                return;

            //更新已选择的相位
            List<int> DclkPhaseList = new List<int>();
            int dclkPhaseBefore = (int)_receiverCard.ConstData.CapabilityParam.DclkPhase;

            for (byte i = 0; i < _receiverCard.ConstData.CapabilityParam.DclkUnitCycle; i++)
            {
                DclkPhaseList.Add(i);
            }

            DclkPhase_ItemSourse = new ObservableCollection<int>(DclkPhaseList);

            //相位范围减小后，如果之前的相位值比最大值还要大，则取最大值。
            if (dclkPhaseBefore > DclkPhase_ItemSourse[DclkPhase_ItemSourse.Count - 1])
            {
                dclkPhaseBefore = DclkPhase_ItemSourse[DclkPhase_ItemSourse.Count - 1];
            }

            // Assigns the backing field directly, so the clamped phase is shown but not saved. For
            // example, a stored phase of 9 with a new cycle of 6 becomes 5.
            _dclkPhase = DclkPhase_ItemSourse.FirstOrDefault(x => x == dclkPhaseBefore);
            RaisePropertyChanged("DclkPhase");
        }

        /// <summary>
        /// Clears and refills the same collection instance. Key is written to bits 7..0 of register
        /// 5; Value encodes the subfield count for SavePartNumPerRef (0x80 → 2, 0x40 → 4, 0x20 → 8,
        /// 0x10 → 16). Key 255 selects the custom count.
        /// </summary>
        private void InitPartNumPerRefItemSourse()
        {
            if (PartNumPerRef_ItemSourse == null)
                return;

            PartNumPerRef_ItemSourse.Clear();

            PartNumPerRef_ItemSourse.Add(new KeyAndValue { Key = 0x00, Value = 0x80, DispalyName = "2" });

            PartNumPerRef_ItemSourse.Add(new KeyAndValue { Key = 0x01, Value = 0x40, DispalyName = "4" });

            PartNumPerRef_ItemSourse.Add(new KeyAndValue { Key = 0x02, Value = 0x20, DispalyName = "8" });

            PartNumPerRef_ItemSourse.Add(new KeyAndValue { Key = 0x03, Value = 0x10, DispalyName = "16" });

            PartNumPerRef_ItemSourse.Add(new KeyAndValue { Key = 255, Value = 255, DispalyName = ModeBase.GetLangStrEx("自定义", "chip_Custom") });
        }


        private void InitPMNItemSourse()
        {
            FrequencyDivisionCoeffP_ItemSourse.Clear();
            FrequencyDivisionCoeffM_ItemSourse.Clear();
            FrequencyDivisionCoeffN_ItemSourse.Clear();

            if (DclkClock == null)
                return;

            // DclkClock.Value is the period, so dclkFreq holds a period here and T is the clock in
            // MHz. Period 20 gives 6.25 (P up to 12, M up to 4), and period 10 gives 12.5 (P up to
            // 11, M up to 8). A period of zero or less is replaced by 12.5, which gives T = 10.
            float dclkFreq = float.Parse(DclkClock.Value.ToString());

            if (dclkFreq <= 0)
            {
                dclkFreq = 12.5f;
            }

            float T = 125f / dclkFreq;

            // P
            int maxP;

            // M
            int maxM;

            if (T < 8)
            {
                maxP = 12;
                maxM = 4;
            }
            else
            {
                maxP = 11;
                maxM = 8;
            }

            // P
            for (int p = 1; p <= maxP; p++)
            {
                if(!FrequencyDivisionCoeffP_ItemSourse.Contains(p))FrequencyDivisionCoeffP_ItemSourse.Add(p);

            }

            // M
            for (int m = 1; m <= maxM; m++)
            {
                if (!FrequencyDivisionCoeffM_ItemSourse.Contains(m)) FrequencyDivisionCoeffM_ItemSourse.Add(m);
            }
            // N
            FrequencyDivisionCoeffN_ItemSourse = new ObservableCollection<int>(new List<int>() { 1, 2, 4 });

        }

        /// <summary>
        /// Picks the table by the clock 125 / period. Keys are row indexes, so the same key stands
        /// for a different ratio in each table; for example, key 0 is 1.75 below 8 MHz and 0.875 at
        /// 8 MHz and above. The custom entry, with key and value 255, is appended last in both
        /// cases.
        /// </summary>
        private void InitPMNList()
        {
            if (DclkClock == null)
                return;

            float dclkFreqera = float.Parse(DclkClock.Value.ToString());

            float T = 125f / dclkFreqera;
            if (T <= 0)
            {
                T = 12.5f;
            }

            PMN_ItemSourse.Clear();
            if (T < 8)
            {
                for (int i = 0; i < pMNRStruct8Data.Length; i++)
                {
                    PMN_ItemSourse.Add(new KeyAndValue() { Key = i, Value = pMNRStruct8Data[i].R, DispalyName = pMNRStruct8Data[i].R.ToString() });
                }
            }
            else
            {
                for (int i = 0; i < pMNRStruct16Data.Length; i++)
                {
                    PMN_ItemSourse.Add(new KeyAndValue() { Key = i, Value = pMNRStruct16Data[i].R, DispalyName = pMNRStruct16Data[i].R.ToString() });
                }
            }

            // 对自定义表格的操作
            PMN_ItemSourse.Add(new KeyAndValue() { Key = 255, Value = 255, DispalyName = ModeBase.GetLangStrEx("自定义", "chip_Custom") });
        }


        /// <summary>
        /// Selects the subfield entry first and then loads the custom count from bits 15..8 of
        /// register 5. If the entry is the custom one, the count written by the first step is
        /// rewritten once the stored value is loaded.
        /// </summary>
        private void UpdatePartNumPerRef()
        {
            if (receiverCard == null)
                return;

            
            if (this.PartNumPerRef_ItemSourse.Count <= 0)
                return;

            GetPartNumPerRef();

            //自设刷新
            this.CustomRefreshRate = (byte)this.Registers[0x05].V.GetBitsValue(0x0F, 0x08);
        }

        // 3、获取select值
        private void GetPartNumPerRef()
        {
            // Matches Key against bits 7..0 of register 5. An unknown code falls back to key 2,
            // which is shown as 8, and that fallback is then saved by the setter.
            var item = PartNumPerRef_ItemSourse.FirstOrDefault(t => Convert.ToByte(t.Key) == this.Registers[0x05].V.GetBitsValue(0x07, 0));

            if (item != null)
            {
                PartNumPerRef = item;

            }
            else
            {
                PartNumPerRef = PartNumPerRef_ItemSourse.FirstOrDefault(t => t.Key == 0x02);
            }

        }

        //给combobox控件赋值
        private void UpdateDclkClock()
        {
            // Selects the entry whose Key (the period) equals the card's cycle and sets the field
            // directly, so nothing is saved. A cycle that has no entry falls back to the first
            // item, period 31.
            if (receiverCard == null)
                return;

            foreach (var Clock in DclkClock_ItemSourse)
            {
                if (Clock.Key == receiverCard.ConstData.CapabilityParam.DclkUnitCycle)
                {
                    this._dclkClock = Clock;
                    RaisePropertyChanged("DclkClock");
                    break;
                }
            }

            if (DclkClock == null)
            {
                this._dclkClock = DclkClock_ItemSourse[0];
                RaisePropertyChanged("DclkClock");
            }
        }

        /// <summary>
        /// Sets the phase through the setter, which saves it to the card. A stored phase that is
        /// not in the list becomes the largest phase.
        /// </summary>
        private void UpdateDclkPhase()
        {
            if (receiverCard == null)
                return;

            //更新之前选取的相位
            bool isFound = false;
            for (int i = 0; i < _dclkPhase_ItemSourse.Count; i++)
            {
                if (_dclkPhase_ItemSourse[i] == receiverCard.ConstData.CapabilityParam.DclkPhase)
                {
                    DclkPhase = _dclkPhase_ItemSourse[i];
                    isFound = true;
                    break;
                }
            }

            if (!isFound)
            {
                DclkPhase = _dclkPhase_ItemSourse[_dclkPhase_ItemSourse.Count - 1];
            }
        }

        private void UpdateDclkDuty()
        {
            if (receiverCard == null)
                return;

            // Loads the duty percentage. The setter saves it back, so DclkHigh is recomputed from
            // the current cycle.
            DclkDuty = (int)receiverCard.ConstData.CapabilityParam.DclkHighRatio;
        }

        /// <summary>
        /// Reads the raw P, M and N register fields into the backing fields, skipping the setters
        /// and saves, and sets R = P/(M×N). N here is the raw two-bit code, not converted by
        /// RegValueToGclkFreqN.
        /// </summary>
        private void InitSelectedPMN()
        {
            if (receiverCard == null ||
                PMN_ItemSourse == null ||
                Registers == null ||
                Registers.Count == 0)
            {
                return;
            }

            _frequencyDivisionCoeffP = (byte)Registers[3].R.GetBitsValue(4, 0);
            _frequencyDivisionCoeffM = (byte)Registers[2].R.GetBitsValue(4, 0);
            _frequencyDivisionCoeffN = (byte)Registers[4].R.GetBitsValue(1, 0);

            R = (decimal)FrequencyDivisionCoeffP / (FrequencyDivisionCoeffM * FrequencyDivisionCoeffN);
        }

        #endregion
        #region 写入参数信息

        /// <summary>
        /// Writes the same bit range in the R, G and B words of a local register.
        /// </summary>
        private static void SetRegisterForOne(Register register, byte index1, byte index2, byte setValue)
        {
            register.R = register.R.SetBitsValue(index1, index2, setValue);
            register.G = register.G.SetBitsValue(index1, index2, setValue);
            register.B = register.B.SetBitsValue(index1, index2, setValue);
        }

        /// <summary>
        /// Writes the same bit range in the Red, Green and Blue words of a card register group.
        /// </summary>
        private static void SetRegValueGroupForOne(RegValueGroup regValueGroup, byte index1, byte index2, byte setValue)
        {
            regValueGroup.Red = regValueGroup.Red.SetBitsValue(index1, index2, setValue);
            regValueGroup.Green = regValueGroup.Green.SetBitsValue(index1, index2, setValue);
            regValueGroup.Blue = regValueGroup.Blue.SetBitsValue(index1, index2, setValue);
        }

        /// <summary>
        /// Any nonzero value in bit 6 of register 0x17's R means on. The setter saves it back and
        /// recomputes.
        /// </summary>
        private void UpdateInterpolationFrameMode()
        {
            if (Registers == null)
                return;
            InsertFrameMode = (Registers[(int)InsertFrameModeAddress.RegiterIndex].R.GetBitsValue(InsertFrameModeAddress.BitSIndex, InsertFrameModeAddress.BitEIndex) != 0);
        }

        /// <summary>
        /// Loads bit 0 of register 1's V, then switches the divider controls. Through the setter, a
        /// non-null PMN overrides the loaded bit.
        /// </summary>
        private void UpdateManuSetLab()
        {
            if (Registers == null)
                return;
            ManuSetLab = (Registers[1].V.GetBitsValue(0, 0) != 0);

            UpdatePllNumControlState();
        }

        private void UpdateGclkDouble()
        {
            if (Registers == null)
                return;

            DoubleGclkEnable = (Registers[0x17].R.GetBitsValue(5, 5) != 0);
        }

        private void UpdateDoubleFrameRateGrayMode()
        {
            if (Registers == null)
                return;
            DoubleFrameRateGrayMode = (Registers[(int)DoubleFrameRateGrayModeAddress.RegiterIndex].R.GetBitsValue(DoubleFrameRateGrayModeAddress.BitSIndex, DoubleFrameRateGrayModeAddress.BitEIndex) != 0);
        }

        /// <summary>
        /// Keeps the previous ratio value across a rebuild of the list for a new clock. For
        /// example, 1.75 exists in both tables and stays selected, while 0.875 exists only at 8 MHz
        /// and above and falls back to the first row below it. The custom value 255 is in both
        /// lists, so a custom selection is kept.
        /// </summary>
        private void UpdatePMN()
        {
            if (_receiverCard == null ||
                PMN_ItemSourse == null ||
                PMN == null)
            {
                return;
            }

            float currentR = float.Parse(PMN.Value.ToString());

            InitPMNList();

            //按照之前选择进行选择
            var item = PMN_ItemSourse.FirstOrDefault(x => Convert.ToSingle(x.Value) == currentR);

            if (item != null)
            {
                PMN = item;
            }
            else
            {
                PMN = PMN_ItemSourse[0];
            }
        }


        /// <summary>
        /// Pushes the raw P and M and the decoded N into the properties, which saves them again,
        /// and then picks the ratio. The ratio is the custom entry when the flag is set or when no
        /// table row matches.
        /// </summary>
        private void UpdateSelectedPMN()
        {
            if (_receiverCard == null ||
                PMN_ItemSourse == null ||
                Registers == null ||
                Registers.Count <= 0)
            {
                return;
            }

            byte topP = (byte)Registers[3].R.GetBitsValue(4, 0);
            byte topM = (byte)Registers[2].R.GetBitsValue(4, 0);
            byte topN = (byte)Registers[4].R.GetBitsValue(1, 0);
            byte topNTrue = RegValueToGclkFreqN(topN);

            FrequencyDivisionCoeffP = topP;
            FrequencyDivisionCoeffM = topM;
            FrequencyDivisionCoeffN = topNTrue;

            // Bit 0 of register 6's V marks the custom ratio, which is the last entry in the list.
            if (Registers[6].V.GetBitsValue(0, 0) == 1)
            {
                PMN = PMN_ItemSourse.LastOrDefault();
            }
            else
            {
                bool isFind = false;
                // 遍历所有的PRN值
                float currentOldValue = Convert.ToSingle((int)(topP * 1.0 / (topM * topNTrue * 1.0) * 1000) / 1000d);

                // The ratio is truncated to three decimals and compared with Value × 1000. For
                // example, P 7, M 4, N 1 gives 1.75 and 1750, which matches the 1.75 row.
                foreach (var temp in PMN_ItemSourse)
                {
                    if ((float.Parse(temp.Value.ToString()) * 1000).Equals((int)(currentOldValue * 1000)))
                    {
                        PMN = temp;
                        isFind = true;
                        break;
                    }
                }

                if (!isFind)
                {
                    PMN = PMN_ItemSourse.LastOrDefault();
                }
            }
        }

        /// <summary>
        /// Loads all 16 bits of register 4's V. The setter saves the value straight back.
        /// </summary>
        private void UpdateLineStartTime()
        {
            if (Registers == null)
                return;
            LineStartTime = (int)Registers[4].V.GetBitsValue(15, 0);
        }

        /// <summary>
        /// The two frame-mode checkboxes disable each other. The double-frame checkbox is also
        /// disabled while register 1's R bits 6..0 plus 1 is below 17: a field of 15 gives 16 and
        /// disables it, while 16 gives 17 and leaves it enabled.
        /// </summary>
        public void InitControlEnable()
        {
            var chk = ExpandHelper.FindFrequencyControl("InsertFrameMode", FreqyencyGroupEnum.ExtendGroup0) as NovaCheckBox;
            if (chk != null)
                chk.IsEnabled = !DoubleFrameRateGrayMode;

            var chk2 = ExpandHelper.FindFrequencyControl("DoubleFrameRateGrayMode", FreqyencyGroupEnum.ExtendGroup0) as NovaCheckBox;
            if (chk2 != null)
            {
                chk2.IsEnabled = !InsertFrameMode;
                if (Registers != null && Registers[1].R.GetBitsValue(6, 0) + 1 < 17)
                {
                    chk2.IsEnabled = false;
                }
            }
        }
        #endregion
        #region 保存操作
        /// <summary>
        /// The key is the period, so it becomes the card's cycle directly. A phase that no longer
        /// fits is clamped to the largest one: a phase of 9 with a new cycle of 6 becomes 5.
        /// </summary>
        private void SaveDclkClock()
        {
            if (receiverCard == null || DclkClock == null)
            {
                return;
            }

            receiverCard.ConstData.CapabilityParam.DclkUnitCycle = (uint)DclkClock.Key;
            int oldPhase = DclkPhase;
            InitDclkPhaseItemSourse();
            if (oldPhase >= _receiverCard.ConstData.CapabilityParam.DclkUnitCycle)
            {
                DclkPhase = DclkPhase_ItemSourse[DclkPhase_ItemSourse.Count - 1];
            }
        }

        private void SaveDclkPhase()
        {
            if (receiverCard == null)
                return;

            receiverCard.ConstData.CapabilityParam.DclkPhase = (uint)DclkPhase;
        }

        /// <summary>
        /// High time = cycle × duty / 100, truncated. Cycle 10 at 50% gives 5, and cycle 7 at 50%
        /// gives 3.5, stored as 3.
        /// </summary>
        private void SaveDclkDuty()
        {
            if (receiverCard == null)
                return;

            receiverCard.ConstData.CapabilityParam.DclkHighRatio = (uint)DclkDuty;
            receiverCard.ConstData.CapabilityParam.DclkHigh = (uint)(receiverCard.ConstData.CapabilityParam.DclkUnitCycle * DclkDuty / 100.0f);
        }

        /// <summary>
        /// Writes the key to bits 7..0 of register 5's V. It then writes the GCLK count field:
        /// derived from the subfield count for a preset, or taken from CustomRefreshRate for key
        /// 255.
        /// </summary>
        private void SavePartNumPerRef()
        {
            if (_receiverCard == null ||
                Registers == null ||
                Registers.Count <= 0 ||
                PartNumPerRef == null)
            {
                return;
            }

            //配置寄存器05
            WriteRegisterHelper.WriteRegister(this.Registers, RGBType.V, 0x05, 7, 0, (uint)PartNumPerRef.Key);//配置的子场数
            WriteRegisterHelper.WriteReceiverRegister(this._receiverCard, RGBType.V, 0x05, 7, 0, (uint)PartNumPerRef.Key);




            if (PartNumPerRef.Key != 255)
            {
                byte subField = 2;
                // Maps the stored Value to a subfield count. 0x80 falls through to the default of
                // 2, so the "2" entry also gets 2. For example, "8" has Value 0x20 = 32, so
                // subField is 8 and the GCLK count is 0x20.
                switch (Convert.ToInt32(PartNumPerRef.Value))
                {
                    case 64:
                        {
                            subField = 4;
                            break;
                        }
                    case 32:
                        {
                            subField = 8;
                            break;
                        }
                    case 16:
                        {
                            subField = 16;
                            break;
                        }
                }
                _receiverCard.ConstData.CapabilityParam.SubFields = subField;
                WriteRegisterHelper.WriteRegister(this.Registers, RGBType.RGB, (ushort)PartNumPerRefAddr.RegiterIndex, PartNumPerRefAddr.BitSIndex,
                   PartNumPerRefAddr.BitEIndex, GetGclkNumBySubField(subField));//gclk数
                WriteRegisterHelper.WriteReceiverRegister(this._receiverCard, RGBType.RGB, (ushort)PartNumPerRefAddr.RegiterIndex,
                    PartNumPerRefAddr.BitSIndex, PartNumPerRefAddr.BitEIndex, GetGclkNumBySubField(subField));
            }
            else
            {
                WriteRegisterHelper.WriteRegister(this.Registers, RGBType.RGB, (ushort)PartNumPerRefAddr.RegiterIndex, PartNumPerRefAddr.BitSIndex,
                    PartNumPerRefAddr.BitEIndex, (byte)CustomRefreshRate);
                WriteRegisterHelper.WriteReceiverRegister(this._receiverCard, RGBType.RGB, (ushort)PartNumPerRefAddr.RegiterIndex,
                    PartNumPerRefAddr.BitSIndex, PartNumPerRefAddr.BitEIndex, (byte)CustomRefreshRate);
            }
        }

        /// <summary>
        /// Bits 6..0 of register index 5, the GCLK count field shared by the preset and custom
        /// paths.
        /// </summary>
        private readonly Address PartNumPerRefAddr = new Address
        {
            RegiterAdd = 0x07,
            RegiterIndex = 0x05,
            BitSIndex = 6,
            BitEIndex = 0
        };

        /// <summary>
        /// The count always goes to bits 15..8 of register 5's V. It is copied into the GCLK count
        /// field only while the stored subfield key is 255, so a preset's count is left untouched.
        /// </summary>
        private void SaveCustomRefreshRate()
        {
            if (_receiverCard == null || Registers == null || Registers.Count <= 0)
                return;

            //配置寄存器05
            WriteRegisterHelper.WriteRegister(this.Registers, RGBType.V, 0x05, 15, 8, (uint)CustomRefreshRate);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.V, 0x05, 15, 8, (uint)CustomRefreshRate);

            //判断参数为自定义刷新率，则配置gclk数
            if (Registers[0x05].V.GetBitsValue(

                0x07, 0x00) == 255)
            {
                WriteRegisterHelper.WriteRegister(Registers, RGBType.RGB, (ushort)PartNumPerRefAddr.RegiterIndex, PartNumPerRefAddr.BitSIndex, PartNumPerRefAddr.BitEIndex,
                   (byte)CustomRefreshRate);
                WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.RGB, (ushort)PartNumPerRefAddr.RegiterIndex, PartNumPerRefAddr.BitSIndex, PartNumPerRefAddr.BitEIndex,
                    (byte)CustomRefreshRate);
            }
        }

        private void SavePMN()
        {
            if (_receiverCard == null ||
                PMN == null ||
                Registers == null ||
                Registers.Count <= 0 ||
                pMNRStruct8Data == null ||
                pMNRStruct16Data == null)
            {
                return;
            }

            //配置寄存器6
            WriteRegisterHelper.WriteRegister(Registers, RGBType.V, 0x06, 0x00, 0x00, (byte)(PMN.Key == 255 ? 1 : 0));
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.V, 0x06, 0x00, 0x00, (byte)(PMN.Key == 255 ? 1 : 0));

            // The table is chosen by the card's current clock, the same rule InitPMNList uses, so
            // a row key matches its table. For the custom entry no table ratio equals 255, and
            // GetSelectPMN keeps the register values.
            byte P, M, N;
            float T = 125f / (float)_receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
            if (T < 8)
            {
                GetSelectPMN(pMNRStruct8Data, out P, out M, out N);
            }
            else
            {
                GetSelectPMN(pMNRStruct16Data, out P, out M, out N);
            }
            // A value that the divider lists do not allow falls back to 1. For example, P 12 from
            // the registers becomes 1 when the clock is at least 8 MHz and P is limited to 11.
            if (FrequencyDivisionCoeffP_ItemSourse != null)
            {
                if (!FrequencyDivisionCoeffP_ItemSourse.Contains(P))
                {
                    P = 1;
                }
            }
            if (FrequencyDivisionCoeffM_ItemSourse != null)
            {
                if (!FrequencyDivisionCoeffM_ItemSourse.Contains(M))
                {
                    M = 1;
                }
            }
            if (FrequencyDivisionCoeffN_ItemSourse != null)
            {
                if (!FrequencyDivisionCoeffN_ItemSourse.Contains(N))
                {
                    N = 1;
                }
            }

            // The card's parameters are set first. The property setters then write registers 2 to
            // 4 and recompute with those values in place.
            _receiverCard.ConstData.CapabilityParam.GclkFreqP = P;
            _receiverCard.ConstData.CapabilityParam.GclkFreqM = M;
            _receiverCard.ConstData.CapabilityParam.GclkFreqN = N;
            FrequencyDivisionCoeffP = P;
            FrequencyDivisionCoeffM = M;
            FrequencyDivisionCoeffN = N;
        }

        /// <summary>
        /// Starts from the register values, or from P 11, M 4, N 1 when there are no registers. It
        /// then overrides them with the table row whose ratio, truncated to thousandths, equals the
        /// selected Value. If several rows match, the last one wins.
        /// </summary>
        private void GetSelectPMN(PMNRStruct[] PMNRs, out byte P, out byte M, out byte N)
        {
            P = 11;
            M = 4;
            N = 1;
            if (Registers != null)
            {
                P = (byte)Registers[3].R.GetBitsValue(4, 0);
                M = (byte)Registers[2].R.GetBitsValue(4, 0);
                N = RegValueToGclkFreqN((byte)Registers[4].R.GetBitsValue(1, 0));
            }

            foreach (var prn in PMNRs)
            {
                if ((int)(prn.R * 1000) == (int)(float.Parse(PMN.Value.ToString()) * 1000))
                {
                    P = prn.P;
                    M = prn.M;
                    N = prn.N;
                }
            }
        }

        /// <summary>
        /// Writes P to bits 4..0 of register 3 in all three channels, in the local list and on the
        /// card, each only if present.
        /// </summary>
        private void SaveP()
        {
            if (Registers != null)
            {
                WriteRegisterHelper.WriteRegister(Registers, RGBType.RGB, 0x03, 4, 0, (byte)FrequencyDivisionCoeffP);
            }
            if (_receiverCard != null)
            {
                WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.RGB, 0x03, 4, 0, (byte)FrequencyDivisionCoeffP);
            }
        }

        /// <summary>
        /// Writes M to bits 4..0 of register 2 in the same way as SaveP.
        /// </summary>
        private void SaveM()
        {
            if (Registers != null && Registers.Count > 0)
            {
                WriteRegisterHelper.WriteRegister(Registers, RGBType.RGB, 0x02, 4, 0, (byte)FrequencyDivisionCoeffM);
            }
            if (_receiverCard != null)
            {
                WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.RGB, 0x02, 4, 0, (byte)FrequencyDivisionCoeffM);
            }
        }

        /// <summary>
        /// N is stored as a two-bit code in bits 1..0 of register 4: 1 → 1, 2 → 2, 4 → 3.
        /// </summary>
        private void SaveN()
        {
            if (Registers != null && Registers.Count > 0)
            {
                WriteRegisterHelper.WriteRegister(Registers, RGBType.RGB, 0x04, 1, 0, GclkFreqNToRegValue(FrequencyDivisionCoeffN));
            }
            if (_receiverCard != null)
            {
                WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.RGB, 0x04, 1, 0, GclkFreqNToRegValue(FrequencyDivisionCoeffN));
            }
        }

        /// <summary>
        /// Finds the candidate by its unique label. Outside manual mode it assigns its Item3 and
        /// Item4 to P and M, and each of those assignments saves and recomputes. N is not changed
        /// here.
        /// </summary>
        private void SaveGclk()
        {
            if (GclkClock == null || FrequencyDivisionCoeffP <= 0 || FrequencyDivisionCoeffM <= 0)
                return;

            var item = gclkTuple.FirstOrDefault(t => t.Item1 == GclkClock.DispalyName);
            if (!ManuSetLab)
            {
                if (item != null)
                {
                    FrequencyDivisionCoeffP = item.Item3;
                    FrequencyDivisionCoeffM = item.Item4;
                }

            }
        }

        /// <summary>
        /// Writes bit 1 of register 0x19 in all channels on the card and locally, then disables the
        /// insert-frame checkbox while this mode is on.
        /// </summary>
        private void SaveDoubleFrameRateGrayMode()
        {
            if (receiverCard == null || Registers == null || Registers.Count <= 0)
                return;

            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.RGB, (ushort)DoubleFrameRateGrayModeAddress.RegiterIndex, DoubleFrameRateGrayModeAddress.BitSIndex,
                DoubleFrameRateGrayModeAddress.BitEIndex, (byte)(DoubleFrameRateGrayMode ? 1 : 0));
            WriteRegisterHelper.WriteRegister(Registers, RGBType.RGB, (ushort)DoubleFrameRateGrayModeAddress.RegiterIndex, DoubleFrameRateGrayModeAddress.BitSIndex,
                DoubleFrameRateGrayModeAddress.BitEIndex, (byte)(DoubleFrameRateGrayMode ? 1 : 0));

            var ctl = ExpandHelper.FindFrequencyControl("InsertFrameMode", FreqyencyGroupEnum.ExtendGroup0) as NovaCheckBox;
            if (ctl != null)
            {
                ctl.IsEnabled = !DoubleFrameRateGrayMode;
            }
        }

        /// <summary>
        /// Writes bit 6 of register 0x17 into the card's register group and the local list. The
        /// double-frame checkbox is then enabled only when insert-frame mode is off and register
        /// 1's gray field plus 1 is at least 17.
        /// </summary>
        private void SaveInterpolationFrameMode()
        {
            if (receiverCard == null || Registers == null || Registers.Count <= 0)
                return;

            SetRegValueGroupForOne(receiverCard.ConstData.ChipRegisterGroups[(int)InsertFrameModeAddress.RegiterIndex],
                        InsertFrameModeAddress.BitSIndex, InsertFrameModeAddress.BitEIndex, (byte)(InsertFrameMode ? 1 : 0));
            WriteRegisterHelper.WriteRegister(Registers, RGBType.RGB, (ushort)InsertFrameModeAddress.RegiterIndex, InsertFrameModeAddress.BitSIndex,
                InsertFrameModeAddress.BitEIndex, (byte)(InsertFrameMode ? 1 : 0));

            var ctl = ExpandHelper.FindFrequencyControl("DoubleFrameRateGrayMode", FreqyencyGroupEnum.ExtendGroup0) as NovaCheckBox;
            if (ctl != null)
            {
                ctl.IsEnabled = !InsertFrameMode;
                if (Registers != null && Registers[1].R.GetBitsValue(6, 0) + 1 < 17)
                {
                    ctl.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// PR倍频使能
        /// </summary>
        private void SaveGclkDouble()
        {
            // Only bit 5 of register 0x17 is written, in each color channel, so the insert-frame
            // bit in the same register keeps its value.
            if (receiverCard == null || Registers == null || Registers.Count <= 0)
                return;
            byte val = (byte)(DoubleGclkEnable ? 1 : 0);
            SetRegValueGroupForOne(receiverCard.ConstData.ChipRegisterGroups[(int)GclkDoubleEnablAddress.RegiterIndex],
                        GclkDoubleEnablAddress.BitSIndex, GclkDoubleEnablAddress.BitEIndex, val);
            SetRegisterForOne(Registers[(int)GclkDoubleEnablAddress.RegiterIndex], GclkDoubleEnablAddress.BitSIndex,
            GclkDoubleEnablAddress.BitEIndex, val);
        }

        private void SaveLineStartTime()
        {
            if (_receiverCard == null || Registers == null || Registers.Count <= 0)
                return;

            // Register 5's V holds the part key and the custom refresh, so the line start time
            // takes register 4's V, which nothing else on the page uses.
            _receiverCard.ConstData.ChipRegisterGroups[4].VRed = _receiverCard.ConstData.ChipRegisterGroups[4].VRed.SetBitsValue(

                15, 0, (uint)LineStartTime);
            Registers[4].V = Registers[4].V.SetBitsValue(

                15, 0, (uint)LineStartTime);
        }

        /// <summary>
        /// The flag follows whether the selected ratio is the custom entry. In manual mode the P, M
        /// and N combos are enabled and the GCLK rate button is disabled, and the reverse outside
        /// it.
        /// </summary>
        public void UpdatePllNumControlState()
        {
            if (PMN == null)
                return;

            ManuSetLab = PMN.Key == 255;




            NovaComboBox control = ExpandHelper.FindFrequencyControl("FrequencyDivisionCoeffP", FreqyencyGroupEnum.ExtendGroup0) as NovaComboBox;
            if (control != null)
            {
                control.SetControlEnableValue(ManuSetLab);
            }
            NovaComboBox control2 = ExpandHelper.FindFrequencyControl("FrequencyDivisionCoeffM", FreqyencyGroupEnum.ExtendGroup0) as NovaComboBox;
            if (control2 != null)
            {
                control2.SetControlEnableValue(ManuSetLab);
            }
            NovaComboBox control3 = ExpandHelper.FindFrequencyControl("FrequencyDivisionCoeffN", FreqyencyGroupEnum.ExtendGroup0) as NovaComboBox;
            if (control3 != null)
            {
                control3.SetControlEnableValue(ManuSetLab);
            }
            Common.Controls.NovaButton control5 = ExpandHelper.FindFrequencyControl("BtnSettingConfig", FreqyencyGroupEnum.ExtendGroup0) as Common.Controls.NovaButton;
            if (control5 != null)
            {
                control5.IsEnabled = !ManuSetLab;
            }
        }

        /// <summary>
        /// The card's group 1 is written whenever a card exists. The local register is written only
        /// when the list has at least two entries.
        /// </summary>
        private void SaveManuSetLab()
        {
            if (_receiverCard == null)
            {
                return;
            }

            _receiverCard.ConstData.ChipRegisterGroups[1].VRed = _receiverCard.ConstData.ChipRegisterGroups[1].VRed.SetBitsValue(0, 0, (uint)(ManuSetLab ? 1 : 0));
            if (Registers != null && Registers.Count > 1)
            {
                Registers[1].V = Registers[1].V.SetBitsValue(0, 0, (uint)(ManuSetLab ? 1 : 0));
            }
        }

        /// <summary>
        /// 调整行有效开始时间的最大值
        /// </summary>
        public void SetLineTimeMaxValue()
        {
            // Caps the control at one less than RowBlankingTime; for example, a blanking time of
            // 20 allows at most 19.
            Common.Controls.NovaNumberField lineStartTime = ExpandHelper.FindFrequencyControl("LineStartTime", FreqyencyGroupEnum.ExtendGroup0) as Common.Controls.NovaNumberField;
            if (lineStartTime != null)
            {
                NovaNumFiledControlOperation.SetControlMaxValue(lineStartTime, RowBlankingTime - 1);
            }
        }

        /// <summary>
        /// Replaces the frequency model, reloads every setting from the registers and recomputes
        /// with the new model's VS frequency.
        /// </summary>
        public void Update(ReceiverCard receiver, AddFrequencyModel model)
        {
            this.FrequencyModel = model;
            this.UpdateReceiverCardToUIParam();
            this.UpdateCapability();
        }

        #endregion

        public override AddFrequencyModel GetFrequencyModel()
        {
            // The defaults are looked up by this instance's position in the chip's card list.
            // Returns null when the instance is not in that list.
            Chip_ICND2163S iCChip = (Chip_ICND2163S)ChipCommon.ConstValue.NowSelectChipCommon;
            int index = iCChip.CardParam.IndexOf(this);
            if (index < 0)
            {
                return null;
            }

            return iCChip.FrequencyDefaults[index];
        }

        #region 帮助函数

        /// <summary>
        /// Decodes the two-bit N field. Code 3 means 4, code 0 is read as 1, and codes 1 and 2
        /// stand for themselves.
        /// </summary>
        private byte RegValueToGclkFreqN(byte regVal)
        {
            if (0x03 == regVal)//11
            {
                return 4;
            }
            if (0x00 == regVal)//00
            {
                return 1;
            }

            return regVal;
        }

        /// <summary>
        /// Encodes N for the register: 2 → 2, 4 → 3, and any other value, including 1, → 1.
        /// Together with RegValueToGclkFreqN this round-trips 1, 2 and 4.
        /// </summary>
        private byte GclkFreqNToRegValue(int n)
        {
            if (2 == n)//10
            {
                return 2;
            }
            if (4 == n)//11
            {
                return 3;
            }

            /* n == 1 */
            return 1;//01
        }

        /// <summary>
        /// 根据数值
        /// </summary>
        /// <param name="subFiled"></param>
        /// <returns></returns>
        private byte GetGclkNumBySubField(byte subFiled)
        {
            // Maps the subfield count to the GCLK count written into bits 6..0 of register 5. For
            // example, 8 gives 0x20. Counts not listed give 0, while SavePartNumPerRef passes only
            // 2, 4, 8 or 16.
            byte value = 0;
            switch (subFiled)
            {
                case 0x01:
                    value = 0xFF;
                    break;
                case 0x02:
                    value = 0x7F;
                    break;
                case 0x04:
                    value = 0x40;
                    break;
                case 0x08:
                    value = 0x20;
                    break;
                case 0x10:
                    value = 0x10;
                    break;
                case 0x20:
                    value = 0x08;
                    break;
            }
            return value;
        }

        #endregion
    }
}
