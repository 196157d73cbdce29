/*
 * Connects one receiver card's chip registers and capability data to a settings page for DCLK
 * clock, phase and duty, gray depth, the low-gray flag, refresh multiple and the PLL ratio, and
 * shows the resulting refresh rate, GCLK frequency and end blanking time. Init builds the option
 * lists and then reads current values from Registers and _receiverCard.ConstData. Each property
 * setter first resolves the chosen row back to its list instance, then writes the matching bits to
 * both the local Registers copy and the receiver card, and then rebuilds any lists that depend on
 * it. Most setters end in UpdateCapability. That method asks _caculator for new derived values,
 * then updates the error colouring and enables or disables the PLL controls.
 */
using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Chip_CFD977B_ND_Pro.SmartSettings;
using Chip_CFD977B_ND_Pro.SupportFrequency2_1;
using Common.Log;
using Common.Params;
using GalaSoft.MvvmLight;
using LangStrResource;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.UI.Wpf.Controls;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;

namespace Chip_CFD977B_ND_Pro.SupportFrequency
{
    [ChipChild("Chip_CFD977B_ND_Pro.ViewModel.UC_CFD977B_ND_Extend")]
    public class Chip_CDF977B_ND_Capability : Chip_CapabilityBase
    {
        /// <summary>
        /// The PLL ratios R = PLLM / PLLN (PLLM 1..64, PLLN 1..4) the chip can make, each once in
        /// lowest terms, ascending: 171 rows, so the custom entry after them has Key 171.
        /// </summary>
        PMNRStruct[] PMNRStruct8Data = Enumerable.Range(1, 4).SelectMany(n => Enumerable.Range(1, 64).Select(m => new PMNRStruct { R = (float)Math.Round(1.0 * m / n, 2), M = (byte)m, N = (byte)n }))
            .GroupBy(p => p.R).Select(g => g.First()).OrderBy(p => p.R).ToArray();
        /// <summary>
        /// Holds the chip object passed to Init; UpdateCapability does nothing past its first step
        /// while this is null, for example after ClearReferences.
        /// </summary>
        private object Chip;
        /// <summary>
        /// Does the chip-specific timing maths: capability parameters, the scan sequence word, the
        /// end blanking time and the lowest allowed DCLK frequency.
        /// </summary>
        private readonly Chip_CDF977B_ND_Caculator _caculator = new Chip_CDF977B_ND_Caculator();
        private ReceiverCardConstData _receiverConstData => _receiverCard.ConstData;
        /// <summary>
        /// Stores the module scan count minus one in the given bit range of the Red word at the
        /// given register index. This is the same minus-one encoding that UpdateCapability undoes
        /// when it reads bits 5..0 and adds 1.
        /// </summary>
        public override void SetScanCountToRegister(List<Register> registers, ushort index = 0, byte startBit = 5, byte endBit = 0)
        {
            // A null or empty register list leaves everything unchanged.
            if (registers == null || registers.Count < 1)
            {
                return;
            }
            byte scanType = (byte)_receiverCard.ConstData.CabinetConstructionInfo.ModuleScanType;
            // Example: a scan type of 16 is written as 15.
            WriteRegisterHelper.SaveRegister(_receiverCard, registers, RGBType.Red, (ushort)index, startBit, endBit, (uint)(ushort)(scanType - 1));
        }

        /// <summary>
        /// 用于释放Chip R
        /// </summary>
        public void ClearReferences()
        {
            // Dropping Chip makes any later UpdateCapability call return right after it sets
            // MaxScanCount. Dropping FrequencyModel makes SetControlRed do nothing.
            Chip = null;
            FrequencyModel = null;
            // Detaches the handler that rebuilds the PMN list when the UI language changes.
            Common.Params.ConstValue.SwitchLanguage -= UpdateLanguage;
        }

        #region ItemSourse属性

        private ObservableCollection<KeyAndValue> _refershMult_ItemSourse = new ObservableCollection<KeyAndValue>();

        public ObservableCollection<KeyAndValue> RefershMult1_ItemSourse
        {
            get { return _refershMult_ItemSourse; }
            set
            {
                _refershMult_ItemSourse = value;
                RaisePropertyChanged("RefershMult1_ItemSourse");
            }
        }
        private ObservableCollection<KeyAndValue> _grayDepth_ItemSourse = new ObservableCollection<KeyAndValue>();

        public ObservableCollection<KeyAndValue> GrayDepth_ItemSourse
        {
            get { return _grayDepth_ItemSourse; }
            set
            {
                _grayDepth_ItemSourse = value;
                RaisePropertyChanged("GrayDepth_ItemSourse");
            }
        }
        /// <summary>
        /// One row per distinct DCLK frequency, keyed by its divider of 125 MHz. Json.NET's Replace
        /// handling makes deserialization assign a new collection to this property instead of
        /// adding rows to the existing one.
        /// </summary>
        private ObservableCollection<KeyAndValue> _dclkClock_ItemSourse = new ObservableCollection<KeyAndValue>();

        /// <summary>
        /// DCLK时钟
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

        /// <summary>
        /// Allowed DCLK phase steps, 0 up to DclkUnitCycle - 1, rebuilt whenever the DCLK divider
        /// changes.
        /// </summary>
        private ObservableCollection<int> _dclkPhase_ItemSourse = new ObservableCollection<int>();
        public ObservableCollection<int> DclkPhase_ItemSourse
        {
            get { return _dclkPhase_ItemSourse; }
            set
            {
                _dclkPhase_ItemSourse = value;
                RaisePropertyChanged("DclkPhase_ItemSourse");
            }
        }

        #endregion
        #region 新的属性

        /// <summary>
        /// The calculator's refreshes per frame times the frame rate used in UpdateCapability,
        /// truncated to an int.
        /// </summary>
        private int _refreshRate;
        /// <summary>
        /// 刷新率
        /// </summary>
        public int RefreshRate
        {
            get { return _refreshRate; }
            set
            {
                _refreshRate = value;
                RaisePropertyChanged("RefreshRate");
            }
        }

        private KeyAndValue _grayDepth;

        /// <summary>
        /// Selected gray depth row. Its Key is the raw value of Red bits 15..14 of register 0, and
        /// the real bit depth is 16 - Key.
        /// </summary>
        public KeyAndValue GrayDepth
        {
            get { return _grayDepth; }
            set
            {
                // The comparison is by reference, so an equal row from a rebuilt list still passes
                // through and is saved again.
                if (_grayDepth == value || GrayDepth_ItemSourse == null)
                {
                    return;
                }
                if (value == null)
                {
                    return;
                }
                if (IsItemSourceNullOrEmpty(GrayDepth_ItemSourse))
                {
                    InitGrayDepthList();
                }
                // Stores the list's own instance with the same Key. If no row has that Key, this
                // is null and SaveGrayDepth skips the write.
                _grayDepth = GrayDepth_ItemSourse.FirstOrDefault(x => value.Key == x.Key);

                RaisePropertyChanged("GrayDepth");
                // Saving first matters: UpdateRefershMult rebuilds the refresh-multiple options
                // from the gray bits that were just written.
                SaveGrayDepth();
                UpdateRefershMult();
                UpdateCapability();
            }
        }

        private bool _lowGrayRefreshMutiEn;

        /// <summary>
        /// Red bit 13 of register 0. When it is set, the gray list drops the 16Bit row and the gray
        /// key is shifted by one so that the selected depth stays valid.
        /// </summary>
        public bool LowGrayRefreshMutiEn
        {
            get { return _lowGrayRefreshMutiEn; }
            set
            {
                if (GrayDepth_ItemSourse == null || _lowGrayRefreshMutiEn == value)
                {
                    return;
                }
                // The old gray key is read before bit 13 is saved and the list is rebuilt, so it
                // is used as the starting point for the shift.
                int grayDepthResult = (int)UIntOperation.GetBitsValue(Registers[0].R, 15, 14);
                _lowGrayRefreshMutiEn = value;
                SaveLowGrayRefreshMutiEn();
                InitGrayDepthList();
                // Turning the flag on moves the selection one key deeper: for example 16Bit (key
                // 0) becomes 15Bit (key 1). Turning it off moves one key back: 14Bit (key 2)
                // becomes 15Bit (key 1). From 13Bit (key 3) there is no key 4, so the depth stays
                // unchanged.
                if (value)
                {
                    var treeResultGrayDepth = GrayDepth_ItemSourse.FirstOrDefault(item => (uint)item.Key == grayDepthResult + 1);
                    if (treeResultGrayDepth != null)
                    {
                        GrayDepth = treeResultGrayDepth;
                    }
                }
                else
                {
                    var oneResultGrayDepth = GrayDepth_ItemSourse.FirstOrDefault(item => (uint)item.Key == grayDepthResult - 1);
                    if (oneResultGrayDepth != null)
                    {
                        GrayDepth = oneResultGrayDepth;
                    }
                }
                // Re-reads bits 15..14, which the GrayDepth setter may just have rewritten, and
                // reselects the matching row from the rebuilt list.
                UpdateGrayDepth();
                RaisePropertyChanged("LowGrayRefreshMutiEn");
            }
        }



        private decimal _brightEfficiency;

        /// <summary>
        /// 亮度效率（单位为%）
        /// </summary>
        public decimal BrightEfficiency
        {
            get { return _brightEfficiency; }
            set
            {
                // Rounds through a two-decimal string: 87.456 is stored as 87.46.
                _brightEfficiency = (decimal)float.Parse(value.ToString("f2"));
                RaisePropertyChanged("BrightEfficiency");
            }
        }
        private KeyAndValue _dclkClock;

        /// <summary>
        /// Selected DCLK row. Its Key is the divider, so the frequency is 125 / Key MHz: for
        /// example Key 10 gives 12.50 MHz. This setter has no equality check, so every assignment
        /// runs the full save-and-rebuild chain.
        /// </summary>
        public KeyAndValue DclkClock
        {
            get { return _dclkClock; }
            set
            {
                if (value == null)
                {
                    return;
                }
                if (DclkClock_ItemSourse == null)
                {
                    return;
                }
                if (IsItemSourceNullOrEmpty(DclkClock_ItemSourse))
                {
                    InitDclkItemList();
                }
                // The row is resolved by Key in the current list; an unknown Key leaves the field
                // null.
                _dclkClock = DclkClock_ItemSourse.FirstOrDefault(x => value.Key == x.Key);

                RaisePropertyChanged("DclkClock");
                // The order matters. SaveDclkFreq stores the new divider in DclkUnitCycle before
                // InitDclkPhaseItemList reads it to size the phase list. UpdatePMN rebuilds the
                // ratio list, whose length depends on the new frequency, before GCLK and
                // capability are recomputed.
                SaveDclkFreq();
                UpdatePMN();
                InitDclkPhaseItemList();
                UpdateGclkX();
                UpdateCapability();
            }
        }

        private int _dclkPhase;

        public int DclkPhase
        {
            get { return _dclkPhase; }
            set
            {
                if (_dclkPhase == value || DclkPhase_ItemSourse == null)
                {
                    return;
                }
                _dclkPhase = value;

                RaisePropertyChanged("DclkPhase");
                // The phase is stored only in CapabilityParam.DclkPhase; no register bits are
                // written for it.
                SaveDclkPhase();
            }
        }

        private int _dclkDuty;
        /// <summary>
        /// DCLK占空比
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
                // Besides writing the duty bits, this also recomputes DclkHigh from the current
                // divider.
                SaveDclkHighRatio();
            }
        }

        private string _gclkx;
        /// <summary>
        /// GCLK时钟
        /// </summary>
        public string Gclkx
        {
            get { return _gclkx; }
            set
            {
                _gclkx = value;
                RaisePropertyChanged("Gclkx");
            }
        }

        /// <summary>
        /// Ratio rows taken from PMNRStruct8Data in ascending order, plus a final custom row with
        /// Key 171 and Value 255.
        /// </summary>
        private ObservableCollection<KeyAndValue> _pMN_ItemSourse = new ObservableCollection<KeyAndValue>();
        public ObservableCollection<KeyAndValue> PMN_ItemSourse
        {
            get { return _pMN_ItemSourse; }
            set
            {
                _pMN_ItemSourse = value;
                RaisePropertyChanged("PMN_ItemSourse");
            }
        }

        private KeyAndValue _pMN;
        /// <summary>
        ///PMN频率校准
        /// </summary>
        public KeyAndValue PMN
        {
            get { return _pMN; }
            set
            {
                if (value == null)
                {
                    return;
                }
                if (PMN_ItemSourse == null)
                {
                    return;
                }
                // The row is resolved by Key so that the stored instance belongs to the current
                // list.
                _pMN = PMN_ItemSourse.FirstOrDefault(x => value.Key == x.Key);

                RaisePropertyChanged("PMN");
                SavePMN();
                // SetControlEnable runs after SavePMN, so the PLL combo boxes are enabled or
                // disabled according to the row just saved.
                SetControlEnable();
                UpdateCapability();
            }
        }

        private ObservableCollection<int> _PLLN_ItemSourse;

        public ObservableCollection<int> PLLN_ItemSourse
        {
            get { return _PLLN_ItemSourse; }
            set
            {
                _PLLN_ItemSourse = value;
                RaisePropertyChanged("PLLN_ItemSourse");
            }
        }
        /// <summary>
        /// PLL multiplier, 1..64, stored as PLLM - 1 in Green bits 5..0 of register 0. Each change
        /// saves the value and recomputes Gclkx and the capability.
        /// </summary>
        private int _pLLM;

        /// <summary>
        /// 高频传输PLL分频值 PLLM
        /// </summary>
        public int PLLM
        {
            get { return _pLLM; }
            set
            {
                if (_pLLM == value)
                {
                    return;
                }
                _pLLM = value;
                RaisePropertyChanged("PLLM");
                SavePLLM();
                UpdateGclkX();
                UpdateCapability();

            }
        }

        private int _PLLN;

        /// <summary>
        /// 高频传输PLL倍频值 PLLN
        /// </summary>
        public int PLLN
        {
            get { return _PLLN; }
            set
            {
                if (_PLLN == value)
                {
                    return;
                }
                _PLLN = value;
                RaisePropertyChanged("PLLN");
                SavePLLN();
                UpdateGclkX();
                UpdateCapability();
            }
        }
        private ObservableCollection<int> _PLLM_ItemSourse;

        public ObservableCollection<int> PLLM_ItemSourse
        {
            get { return _PLLM_ItemSourse; }
            set
            {
                _PLLM_ItemSourse = value;
                RaisePropertyChanged("PLLM_ItemSourse");
            }
        }



        private KeyAndValue _refershMult;
        /// <summary>
        /// 每刷新率下的亮行数
        /// </summary>
        public KeyAndValue RefershMult1
        {
            // Selected refresh multiple. Its Key is the raw value of Red bits 7..6 of register 0,
            // and the displayed count is 2^(Key+1).
            get { return _refershMult; }
            set
            {
                if (_refershMult == value || RefershMult1_ItemSourse == null)
                    return;
                if (value == null)
                    return;
                if (IsItemSourceNullOrEmpty(RefershMult1_ItemSourse))
                {
                    InitPartNumPerRefList();
                }
                // The row is resolved by Key in the current list; the list may have been rebuilt
                // for a different gray depth since the value was picked.
                _refershMult = RefershMult1_ItemSourse.FirstOrDefault(x => value.Key == x.Key);

                RaisePropertyChanged("RefershMult1");
                SaveRefershMult();
                UpdateCapability();
            }
        }
        private string _endBlackTime;
        /// <summary>
        /// 结尾消隐时间
        /// </summary>
        public string EndBlackTime
        {
            // Holds the calculator's blanking value followed by "us"; SetControlRed removes those
            // two characters before parsing.
            get { return _endBlackTime; }
            set
            {
                _endBlackTime = value;
                RaisePropertyChanged("EndBlackTime");
            }
        }



        public int Line2Col4Empty { get; set; }
        public int Line4Col4Empty { get; set; }

        public override int BlankTime { get; set; }
        public override int RowCtrlEndCbb { get; set; }

        public override int RowChangPointEndLabCbb { get; set; }

        private string _scanSequence;
        public string ScanSequence
        {
            get { return _scanSequence; }
            set
            {
                _scanSequence = value;
                RaisePropertyChanged("ScanSequence");
            }
        }
        #endregion
        /// <summary>
        /// Loads UI values from the card. DCLK is loaded first because its setter rebuilds the PMN
        /// and phase lists. Bit 13 is read before the gray depth because it decides which gray rows
        /// exist. Gray depth comes before the refresh multiple, whose options depend on it.
        /// </summary>
        public override void UpdateReceiverCardToUIParam()
        {
            UpdateDclkClock();
            UpdateDclkPhase();
            UpdateDclkDuty();
            UpdateLowGrayRefreshMutiEn();
            UpdateGrayDepth();
            UpdateRefershMult();
            UpdateMUI();
            UpdateNUI();
            UpdateSelectedPMN();
            UpdateScanSequence();
        }

        private void UpdateLowGrayRefreshMutiEn()
        {
            if (Registers == null)
            {
                return;
            }
            // Sets the field directly so that loading does not run the setter's save-and-shift
            // logic.
            _lowGrayRefreshMutiEn = UIntOperation.GetBitsValue(Registers[0].R, 13, 13) != 0;
            RaisePropertyChanged("LowGrayRefreshMutiEn");
        }

        /// <summary>
        /// Recomputes the GCLK frequency as DCLK MHz × PLLM / PLLN. Example: Key 10 gives 12.50
        /// MHz; with PLLM 8 and PLLN 1 the result is "100.00".
        /// </summary>
        private void UpdateGclkX()
        {
            if (DclkClock == null)
                return;

            double ret = 0;
            float duc = (float)Math.Round(125.0 / DclkClock.Key, 2);
            ret = Math.Round(duc * PLLM * 1.0 / PLLN, 2);
            Gclkx = ret.ToString("F2");
        }

        private void UpdateScanSequence()
        {
            // Shows the calculator's scan word for the module scan type as four hex digits, for
            // example 255 shown as "00FF".
            if (_receiverCard == null) return;
            byte scanType = (byte)_receiverCard.ConstData.CabinetConstructionInfo.ModuleScanType;
            ushort scanTo02AddrRegiser = _caculator.GetScanTo02AddrRegiser(scanType);
            ScanSequence = scanTo02AddrRegiser.ToString("X4");
        }

        /// <summary>
        /// Selects the PMN row that matches the ratio stored in the registers.
        /// </summary>
        private void UpdateSelectedPMN()
        {
            if (_receiverCard == null || PMN_ItemSourse == null || Registers == null || !(Registers.Count > 0)) { return; }
            // Bit 0 of register 2 marks a custom ratio, so the custom row (always the last one) is
            // selected without looking at M and N.
            if (UIntOperation.GetBitsValue(Registers[2].V, 0, 0) == 1)//自定义
            {
                PMN = PMN_ItemSourse.LastOrDefault();
                return;
            }
            bool isFindPMN = false;
            // The register fields hold PLLM - 1 and PLLN - 1, so 1 is added back to each. Example:
            // field values 4 and 1 give PLLM 5 and PLLN 2.
            byte pllm = (byte)(UIntOperation.GetBitsValue(Registers[0].G, 5, 0) + 1);
            byte plln = (byte)(UIntOperation.GetBitsValue(Registers[0].G, 7, 6) + 1);

            // Ratios are compared as hundredths: 5 / 2 gives 2.5, which becomes 250, and that
            // matches the row whose Value is 2.5.
            float currentR = (float)Math.Round(1.0 * pllm / plln, 2) * 100f;
            foreach (KeyAndValue item in PMN_ItemSourse)
            {
                if ((float.Parse(item.Value.ToString()) * 100f).Equals(currentR))
                {
                    PMN = item;
                    isFindPMN = true;
                    break;
                }
            }
            // A ratio that is not in the list, for example one past the row count allowed for the
            // current DCLK, selects the custom row. Through the PMN setter, that also writes 1
            // into the custom bit.
            if (!isFindPMN)
            {
                PMN = PMN_ItemSourse.LastOrDefault();
            }


        }

        /// <summary>
        /// Keeps the same ratio selected after the PMN list is rebuilt for a new DCLK frequency.
        /// </summary>
        private void UpdatePMN()
        {
            if (_receiverCard == null || PMN_ItemSourse == null || PMN == null) { return; }
            // The current ratio is captured before InitPMNList clears the list.
            float currentR = float.Parse(PMN.Value.ToString());

            InitPMNList();
            // While the custom bit is set, the custom row stays selected whatever the new list
            // holds.
            if (UIntOperation.GetBitsValue(Registers[2].V, 0, 0) != 0)//自定义
            {

                PMN = PMN_ItemSourse[PMN_ItemSourse.Count - 1];
                return;
            }

            KeyAndValue selePMN = PMN_ItemSourse.FirstOrDefault(x => Convert.ToSingle(x.Value) == currentR);
            if (selePMN != null)
            {
                PMN = selePMN;
            }
            else
            {
                // If the old ratio is no longer offered, the first row is chosen, which is the
                // smallest ratio, 0.25 (1 / 4). Example: going from 12.50 MHz (60 rows) to 31.25
                // MHz (40 rows) drops rows 40 and above.
                PMN = PMN_ItemSourse[0];
            }
        }

        private void UpdateMUI()
        {
            if (_receiverCard == null || Registers == null || PLLM_ItemSourse == null)
            {
                return;
            }
            // The field holds PLLM - 1. Since the list holds 1..64, indexing by the field returns
            // the real value. Out-of-range fields fall back to 1.
            int valueM = (int)UIntOperation.GetBitsValue(Registers[0].G, 5, 0);
            if (valueM < PLLM_ItemSourse.Count)
            {
                PLLM = PLLM_ItemSourse[valueM];
            }
            else
            {
                PLLM = PLLM_ItemSourse[0];
            }
        }

        private void UpdateNUI()
        {
            if (_receiverCard == null || Registers == null || PLLN_ItemSourse == null)
            {
                return;
            }
            // Same scheme for PLLN: field 0..3 maps to list values 1..4.
            int valueN = (int)UIntOperation.GetBitsValue(Registers[0].G, 7, 6);
            if (valueN < PLLN_ItemSourse.Count)
            {
                PLLN = PLLN_ItemSourse[valueN];
            }
            else
            {
                PLLN = PLLN_ItemSourse[0];
            }

        }

        /// <summary>
        /// Selects the DCLK row whose divider equals CapabilityParam.DclkUnitCycle.
        /// </summary>
        private void UpdateDclkClock()
        {
            if (_receiverCard == null || DclkClock_ItemSourse == null)
            {
                return;
            }

            foreach (KeyAndValue kvalue in DclkClock_ItemSourse)
            {
                if (kvalue.Key == _receiverCard.ConstData.CapabilityParam.DclkUnitCycle)
                {
                    DclkClock = kvalue;
                    break;
                }
            }

            // The first row is used only if nothing is selected yet. That row is divider 64, about
            // 1.95 MHz. An earlier selection is kept when no row matches.
            if (DclkClock == null)
            {
                DclkClock = DclkClock_ItemSourse[0];
            }
        }

        private void UpdateDclkPhase()
        {
            if (_receiverCard == null || DclkPhase_ItemSourse == null)
            {
                return;
            }

            // A stored phase larger than the last step is clamped to that step. Example: phase 12
            // with steps 0..9 becomes 9.
            if (_receiverCard.ConstData.CapabilityParam.DclkPhase > DclkPhase_ItemSourse[DclkPhase_ItemSourse.Count - 1])
            {
                DclkPhase = DclkPhase_ItemSourse[DclkPhase_ItemSourse.Count - 1];//当Class3中的DclkPhase值大于DclkPhase_ItemSourse[DclkPhase_ItemSourse.Count - 1]]时，DclkPhase值为DclkPhase_ItemSourse的最大值
            }
            else
            {
                DclkPhase = (int)_receiverCard.ConstData.CapabilityParam.DclkPhase;
            }
        }

        private void UpdateDclkDuty()
        {
            if (Registers == null)
            {
                return;
            }
            // Blue-agnostic V bits 6..0 of register 1 hold the duty as a percentage, 0..127.
            DclkDuty = (int)UIntOperation.GetBitsValue(Registers[1].V, 6, 0);
        }

        /// <summary>
        /// 更新灰度级
        /// </summary>
        private void UpdateGrayDepth()
        {
            if (_receiverCard == null || GrayDepth_ItemSourse == null)
            {
                return;
            }

            // Bits 15..14 hold the gray key; the list is rebuilt first so that it matches bit 13.
            int grayDepthResult = (int)UIntOperation.GetBitsValue(Registers[0].R, 15, 14);
            InitGrayDepthList();
            KeyAndValue kvalue = GrayDepth_ItemSourse.FirstOrDefault(item => (uint)item.Key == grayDepthResult);
            if (kvalue != null)
            {
                GrayDepth = kvalue;
            }
        }
        /// <summary>
        /// 更新每刷新率下的亮行数
        /// </summary>
        private void UpdateRefershMult()
        {
            if (RefershMult1_ItemSourse == null || Registers == null)
            {
                return;
            }
            // Red bits 7..6 hold the refresh-multiple key. If the rebuilt list lacks it, the first
            // row (2) is chosen.
            int valueMult = (int)UIntOperation.GetBitsValue(Registers[0].R, 7, 6);
            InitPartNumPerRefList();
            KeyAndValue kvalue = RefershMult1_ItemSourse.FirstOrDefault(x => x.Key == valueMult);
            if (kvalue != null)
            {
                RefershMult1 = kvalue;
            }
            else
            {
                RefershMult1 = RefershMult1_ItemSourse[0];
            }
        }
        /// <summary>
        /// Maps a DCLK frequency in MHz to the number of ratio rows offered. Faster clocks get
        /// fewer rows. Example: 12.5 falls in [12.5, 20.8) and gives 60 rows; 31.25 gives 40.
        /// Values below 2.0, such as 1.95, also give 40.
        /// </summary>
        private int GetItemCount(float fValue)
        {
            if (fValue >= 2.0f && fValue < 4.0f)
                return 157;
            else if (fValue >= 4.0f && fValue < 6.9)
                return 135;
            else if (fValue >= 6.9 && fValue < 12.5)
                return 96;
            else if (fValue >= 12.5 && fValue < 20.8)
                return 60;

            return 40;
        }
     
        
        /// <summary>
        /// 初始化PMN列表
        /// </summary>
        private void InitPMNList()
        {
            // The row count depends on the DCLK frequency, so the list stays untouched until a
            // DCLK row is selected.
            if (DclkClock == null)
                return;

            float fValue;
            // A DCLK text that cannot be parsed, or a value of zero or less, is treated as 12.5
            // MHz, which gives 60 rows.
            if (!float.TryParse(DclkClock.Value.ToString(), out fValue) || fValue <= 0f)
                fValue = 12.5f;
            PMN_ItemSourse.Clear();
            // Rows get Keys 0..n-1 in ascending ratio. The custom row keeps Key 171 even when
            // fewer rows are listed.
            int nItemCount = GetItemCount(fValue);

            for (int i = 0; i < nItemCount; i++)
                PMN_ItemSourse.Add(new KeyAndValue { Key = i, Value = PMNRStruct8Data[i].R, DispalyName = PMNRStruct8Data[i].R.ToString() });
            // The custom row's Value of 255 is what SetControlEnable and SavePMN check. Its name
            // is re-read in the current language each time the list is rebuilt.
            PMN_ItemSourse.Add(new KeyAndValue() { Key = 171, Value = 255, DispalyName = LangStrResource.ModeBase.GetLangStrEx("自定义","chip_Custom") });
        }
        /// <summary>
        /// 初始化每通道刷新点数列表
        /// </summary>
        private void InitPartNumPerRefList()
        {
            RefershMult1_ItemSourse.Clear();
            int valueResult;
            // When bit 13 is set, the gray key is one higher than the real depth index, so 1 is
            // subtracted to get the effective index.
            if (UIntOperation.GetBitsValue(Registers[0].R, 13, 13) != 0)
            {
                valueResult = (int)UIntOperation.GetBitsValue(Registers[0].R, 15, 14) - 1;
            }
            else
            {
                valueResult = (int)UIntOperation.GetBitsValue(Registers[0].R, 15, 14);
            }

            // Deeper gray depth gives fewer choices. Index 0 (16 bit) allows 2 and 4. Index 1 adds
            // 8. Indexes 2 and 3 add 16. Any other value leaves the list empty. Example: bit 13
            // set with key 2 gives index 1, so the choices are 2, 4 and 8.
            switch (valueResult)
            {
                case 0:
                    RefershMult1_ItemSourse.Add(new KeyAndValue { Key = 0, Value = 1, DispalyName = "2" });
                    RefershMult1_ItemSourse.Add(new KeyAndValue { Key = 1, Value = 2, DispalyName = "4" });
                    break;
                case 1:
                    RefershMult1_ItemSourse.Add(new KeyAndValue { Key = 0, Value = 1, DispalyName = "2" });
                    RefershMult1_ItemSourse.Add(new KeyAndValue { Key = 1, Value = 2, DispalyName = "4" });
                    RefershMult1_ItemSourse.Add(new KeyAndValue { Key = 2, Value = 3, DispalyName = "8" });
                    break;
                case 2:
                case 3:
                    RefershMult1_ItemSourse.Add(new KeyAndValue { Key = 0, Value = 1, DispalyName = "2" });
                    RefershMult1_ItemSourse.Add(new KeyAndValue { Key = 1, Value = 2, DispalyName = "4" });
                    RefershMult1_ItemSourse.Add(new KeyAndValue { Key = 2, Value = 3, DispalyName = "8" });
                    RefershMult1_ItemSourse.Add(new KeyAndValue { Key = 3, Value = 4, DispalyName = "16" });
                    break;
            }
        }

        #region 初始化ItemSourse属性

        /// <summary>
        /// 灰度列表
        /// </summary>
        private void InitGrayDepthList()
        {
            GrayDepth_ItemSourse.Clear();
            // With bit 13 set, the 16Bit row (key 0) is not offered.
            if (UIntOperation.GetBitsValue(Registers[0].R, 13, 13) != 0)
            {
                GrayDepth_ItemSourse.Add(new KeyAndValue { Key = 1, Value = 15, DispalyName = "15Bit" });
                GrayDepth_ItemSourse.Add(new KeyAndValue { Key = 2, Value = 14, DispalyName = "14Bit" });
                GrayDepth_ItemSourse.Add(new KeyAndValue { Key = 3, Value = 13, DispalyName = "13Bit" });
            }
            else
            {
                GrayDepth_ItemSourse.Add(new KeyAndValue { Key = 0, Value = 16, DispalyName = "16Bit" });
                GrayDepth_ItemSourse.Add(new KeyAndValue { Key = 1, Value = 15, DispalyName = "15Bit" });
                GrayDepth_ItemSourse.Add(new KeyAndValue { Key = 2, Value = 14, DispalyName = "14Bit" });
                GrayDepth_ItemSourse.Add(new KeyAndValue { Key = 3, Value = 13, DispalyName = "13Bit" });
            }
        }

        private void InitDclkItemList()
        {
            DclkClock_ItemSourse.Clear();
            byte DclkMin = 4;
            byte nDclkMax = 64;

            List<KeyAndValue> keyAndValueList = new List<KeyAndValue>();
            List<string> valueList = new List<string>();
            // Dividers run from 64 down to 4, so rows come out in ascending frequency, 1.95 MHz to
            // 31.25 MHz. Each row's Value is the frequency formatted to two decimals.
            for (int i = nDclkMax; i >= DclkMin; i--)
            {
                float fclk = 125f / i;
                string strDclk = fclk.ToString("f2");
                // Skips any divider whose two-decimal text has already been added.
                if (!valueList.Contains(strDclk))
                {
                    keyAndValueList.Add(new KeyAndValue { Key = i, Value = strDclk, DispalyName = strDclk + " MHz" });
                    valueList.Add(strDclk);
                }
            }
            // Assigns a new collection, so the setter raises a change for bindings.
            DclkClock_ItemSourse = new ObservableCollection<KeyAndValue>(keyAndValueList);
        }

        /// <summary>
        /// Rebuilds the phase steps from the stored DCLK divider and keeps the stored phase,
        /// clamped to the new range.
        /// </summary>
        public void InitDclkPhaseItemList()         //初始化DCLK相位
        {
            if (_receiverCard == null || DclkPhase_ItemSourse == null)
            {
                return;
            }

            List<int> lsit = new List<int>();
            var dclkPhaseBefore = (int)_receiverCard.ConstData.CapabilityParam.DclkPhase;       //获取Class3中的DclkPhase值
            // One step per divider count: divider 10 gives steps 0..9.
            for (byte i = 0; i < _receiverCard.ConstData.CapabilityParam.DclkUnitCycle; i++)
            {
                lsit.Add(i);
            }
            DclkPhase_ItemSourse = new ObservableCollection<int>(lsit);

            if (dclkPhaseBefore > DclkPhase_ItemSourse[DclkPhase_ItemSourse.Count - 1])
            {
                dclkPhaseBefore = DclkPhase_ItemSourse[DclkPhase_ItemSourse.Count - 1];            //当Class3中的DclkPhase值大于DclkPhase_ItemSourse的最大值时，取该最大值
            }
            // The field is set directly, so the clamped phase is shown but not saved until the
            // DclkPhase setter or SaveDclkPhase runs.
            _dclkPhase = DclkPhase_ItemSourse.FirstOrDefault(x => x == dclkPhaseBefore);
            RaisePropertyChanged("DclkPhase");
        }


        private void InitPLLNItemSourse()
        {
            List<int> lsit = new List<int>();
            for (int i = 0; i < 4; i++)
            {
                lsit.Add(i + 1);
            }
            // PLLN options 1..4, matching the two-bit field that stores PLLN - 1.
            PLLN_ItemSourse = new ObservableCollection<int>(lsit);
        }
        private void InitPLLMItemSourse()
        {
            List<int> lsit = new List<int>();
            for (int i = 0; i < 64; i++)
            {
                lsit.Add(i + 1);
            }
            // PLLM options 1..64, matching the six-bit field that stores PLLM - 1.
            PLLM_ItemSourse = new ObservableCollection<int>(lsit);
        }

        #endregion
        /// <summary>
        /// Registers, Chip and FrequencyModel must be assigned before anything else, because every
        /// list builder and loader reads them.
        /// </summary>
        public override void Init(object chipTemp, List<Register> regs, AddFrequencyModel frequencyModel, bool isFirst = true)
        {
            Registers = regs;
            Chip = chipTemp;
            FrequencyModel = frequencyModel;
            // Lists are built only on the first call; later calls reuse them and just reload the
            // values.
            if (isFirst)
            {
                // The DCLK list must exist before the phase list, and InitPMNList only fills in
                // once a DCLK row is selected.
                InitDclkItemList();
                InitDclkPhaseItemList();
                InitPartNumPerRefList();
                InitGrayDepthList();
                InitPLLNItemSourse();
                InitPLLMItemSourse();
                InitPMNList();
            }
            UpdateReceiverCardToUIParam();
            UpdateCapability();
        }

        /// <summary>
        /// Writes every current UI value back. SavePMN runs after SavePLLN and SavePLLM, so for a
        /// non-custom ratio the ratio's M and N replace the directly chosen PLL values.
        /// </summary>
        public override void SaveUIParamToReceiverCard()
        {
            SaveDclkFreq();
            SaveDclkPhase();
            SaveDclkHighRatio();
            SaveGrayDepth();
            SaveRefershMult();
            SavePLLN();
            SavePLLM();
            SavePMN();
            SaveLowGrayRefreshMutiEn();
        }

        public void SetControlEnable()
        {

            if (_receiverCard == null || PMN == null || GrayDepth == null)
            {
                return;
            }
            // Each control is looked up by name in group 3. If any of them is missing, no enabled
            // state is changed.
            NovaComboBox cboPLLM = ExpandHelper.FindFrequencyControl("PLLM", FreqyencyGroupEnum.Group3) as NovaComboBox;
            if (cboPLLM == null)
            {
                return;
            }
            NovaComboBox cboPLLN = ExpandHelper.FindFrequencyControl("PLLN", FreqyencyGroupEnum.Group3) as NovaComboBox;
            if (cboPLLN == null)
            {
                return;
            }

            NovaCheckBox chkLowGrayRefreshMutiEn = ExpandHelper.FindFrequencyControl("LowGrayRefreshMutiEn", FreqyencyGroupEnum.Group3) as NovaCheckBox;
            if (chkLowGrayRefreshMutiEn == null)
            {
                return;
            }
            // The low-gray checkbox is disabled at 13 bits while the flag is off, because turning
            // it on there would need key 4, which does not exist.
            bool en13GrayDepth = Convert.ToInt32(GrayDepth.Value) == 13 && !LowGrayRefreshMutiEn;
            // The PLL combo boxes are editable only while the custom ratio (Value 255) is
            // selected.
            bool enPMN = Convert.ToInt32(PMN.Value) == 255;//选择的是自定义PMN值
            ComboxControlOperation.SetControlEnableValue(cboPLLN, enPMN);
            ComboxControlOperation.SetControlEnableValue(cboPLLM, enPMN);
            chkLowGrayRefreshMutiEn.IsEnabled = !en13GrayDepth;
        }

        /// <summary>
        /// Looks up the M and N of the row whose ratio matches the selected PMN Value. Both are
        /// compared in thousandths, for example 2.5 becomes 2500 and gives M 5, N 2. No match
        /// leaves both outputs at 0.
        /// </summary>
        private void GetSelectPMN(PMNRStruct[] PMNRs, out byte outN, out byte outM)
        {
            outN = 0;
            outM = 0;
            foreach (PMNRStruct pmnr in PMNRs)
            {
                if ((int)(pmnr.R * 1000) == (int)(float.Parse(PMN.Value.ToString()) * 1000))
                {
                    outN = pmnr.N;
                    outM = pmnr.M;
                }
            }
        }

        private void SavePMN()
        {
            if (_receiverCard == null || PMN == null || Registers == null || PMNRStruct8Data == null)
                return;

            // Sets bit 0 of register 2 to 1 for the custom row (Key 171) and to 0 otherwise, both
            // locally and on the card.
            WriteRegisterHelper.WriteRegister(Registers, RGBType.All, 2, 0, 0, (byte)(PMN.Key == 171 ? 1 : 0));
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.All, 2, 0, 0, (byte)(PMN.Key == 171 ? 1 : 0));
            // For the custom ratio, PLLM and PLLN are kept as the user set them.
            if (Convert.ToInt32(PMN.Value) == 255)//选择的是自定义PMN值
            {
                return;
            }

            byte plln = 0, pllm = 0;

            // The first out receives N and the second receives M. So the local pllm holds N and
            // plln holds M, and GclkFreqN, GclkFreqM, PLLM and PLLN each end up with the matching
            // value.
            GetSelectPMN(PMNRStruct8Data, out pllm, out plln);
            
            _receiverCard.ConstData.CapabilityParam.GclkFreqN = pllm;
            _receiverCard.ConstData.CapabilityParam.GclkFreqM = plln;

            // Each assignment runs its own setter, which writes the register bits and recomputes
            // Gclkx and the capability.
            PLLM = plln;
            PLLN = pllm;
        }

        private void SavePLLN()
        {
            if (_receiverCard == null || Registers == null)
            {
                return;
            }
            // Writes PLLN - 1 into Green bits 7..6, so PLLN 4 is stored as 3.
            WriteRegisterHelper.WriteRegister(Registers, RGBType.G, 0, 7, 6, (ushort)(PLLN - 1));
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.G, 0, 7, 6, (ushort)(PLLN - 1));
        }

        private void SavePLLM()
        {
            if (_receiverCard == null || Registers == null)
            {
                return;
            }
            // Writes PLLM - 1 into Green bits 5..0, so PLLM 64 is stored as 63.
            WriteRegisterHelper.WriteRegister(Registers, RGBType.G, 0, 5, 0, (ushort)(PLLM - 1));
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.G, 0, 5, 0, (ushort)(PLLM - 1));
        }

        private void SaveLowGrayRefreshMutiEn()
        {
            if (_receiverCard == null || Registers == null)
            {
                return;
            }
            // Writes the flag into Red bit 13 of register 0.
            WriteRegisterHelper.WriteRegister(Registers, RGBType.Red, 0, 13, 13, (ushort)(LowGrayRefreshMutiEn ? 1 : 0));
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.Red, 0, 13, 13, (ushort)(LowGrayRefreshMutiEn ? 1 : 0));
        }

        private void SaveDclkFreq()
        {
            if (DclkClock == null || _receiverCard == null || DclkClock == null)
            {
                return;
            }
            // Stores the divider itself, for example 10 for 12.50 MHz, and not the frequency.
            _receiverCard.ConstData.CapabilityParam.DclkUnitCycle = (uint)DclkClock.Key;
        }

        private void SaveDclkPhase()
        {
            if (_receiverCard == null)
            {
                return;
            }
            _receiverCard.ConstData.CapabilityParam.DclkPhase = (uint)DclkPhase;
        }

        private void SaveDclkHighRatio()
        {
            if (_receiverCard == null || Registers == null)
            {
                return;
            }
            // Writes the duty percentage into bits 6..0 of register 1 for all colours.
            WriteRegisterHelper.WriteRegister(Registers, RGBType.All, 1, 6, 0, (uint)DclkDuty);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.All, 1, 6, 0, (uint)DclkDuty);
            // DclkHigh is the high part of the DCLK period in divider units, truncated. Example:
            // divider 10 with duty 50 gives 5.
            _receiverCard.ConstData.CapabilityParam.DclkHigh = (uint)(_receiverCard.ConstData.CapabilityParam.DclkUnitCycle * DclkDuty / 100.0f);
        }

        private void SaveGrayDepth()
        {
            if (_receiverCard == null || Registers == null || GrayDepth == null)
            {
                return;
            }
            // Example: key 2 stores a gray depth of 14 in CapabilityParam and writes 2 into Red
            // bits 15..14.
            _receiverCard.ConstData.CapabilityParam.GrayDepth = (uint)(16 - GrayDepth.Key);
            WriteRegisterHelper.WriteRegister(Registers, RGBType.Red, 0, 15, 14, (byte)GrayDepth.Key);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.Red, 0, 15, 14, (byte)GrayDepth.Key);
        }

        private void SaveRefershMult()
        {
            if (_receiverCard == null || Registers == null || RefershMult1 == null)
            {
                return;
            }
            // Writes the refresh-multiple key into Red bits 7..6 of register 0.
            WriteRegisterHelper.WriteRegister(Registers, RGBType.Red, 0, 7, 6, (byte)RefershMult1.Key);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.Red, 0, 7, 6, (byte)RefershMult1.Key);
        }
        /// <summary>
        /// Nothing happens without cabinet and module information.
        /// </summary>
        public override void RegisterUpdateCapability(float vsfreq = -1)
        {
            if (_receiverCard.ConstData.CabinetConstructionInfo == null || _receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos == null)
            {
                return;
            }
            // Only a frame rate equal to this model's fixed value resyncs the registers and
            // recomputes the capability; other rates are ignored.
            if (vsfreq == FrequencyModel.FixedValue)
            {
                SyncRegisterData();
                UpdateCapability();
            }
        }

        public override AddFrequencyModel GetFrequencyModel()
        {
            Chip_CDF977B_ND chip = (Chip_CDF977B_ND)ChipCommon.ConstValue.NowSelectChipCommon;
            // This object's position in the chip's CardParam list picks the matching entry in
            // FrequencyDefaults. It returns null if this object is not in the list or there is no
            // entry at that position.
            int i = chip.CardParam.IndexOf(this);
            if (i < 0)
            {
                return null;
            }
            if (i >= chip.FrequencyDefaults.Count)
            {
                return null;
            }
            return chip.FrequencyDefaults[i];
        }

        public override void UpdateCapability(float vsfreq = -1)
        {

            // The frame rate is 60 by default, replaced by the model's fixed value when a model is
            // set, and then by vsfreq unless it is -1. The cabinet's maximum scan count is set
            // first, from Red bits 5..0 of the first chip register group plus 1, even when the
            // guard below returns.
            float fresh = 60.0f;
            //箱体最大扫描数设置
            Chip_CDF977B_ND_AutoSetProperty.MaxScanCount = (int)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Red, 5, 0) + 1;
            if (Chip == null || _receiverCard == null || Registers == null)
            {
                return;
            }
            if (FrequencyModel != null)
            {
                fresh = FrequencyModel.FixedValue;
            }
            if (vsfreq != -1)
            {
                fresh = vsfreq;
            }
            // The calculator fills the derived capability values that the following lines read.
            _caculator.UpdateCapability<ModuleChipType>(_receiverCard, fresh, false);
            try
            {
                // Example: 32 refreshes per frame at 60 Hz gives 1920.
                RefreshRate = (int)(_receiverCard.ConstData.CapabilityParam.RefNumPerVs * fresh);

                // The calculator gives a fraction; it is shown as a percentage, for example 0.8732
                // becomes 87.32. A value of zero or less leaves the previous display.
                if (_receiverConstData.CapabilityParam.BrightEfficiency > 0)
                {
                    BrightEfficiency = decimal.Parse((_receiverCard.ConstData.CapabilityParam.BrightEfficiency * 100).ToString("f2"));
                }

                EndBlackTime = _caculator.GetBlackgood(_receiverCard) + "us";
            }
            catch (DivideByZeroException ex)
            {
                // Only division by zero is caught and logged; any other exception goes to the
                // caller.
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = "计算参数错误",
                    Content = "Function = UpdateCapability, Exception=" + ex.StackTrace,
                    ErrLevel = ErrLevel.Error
                });
            }
            // Colouring and enabling are refreshed from the newly computed values.
            SetControlStatus();
            SetControlEnable();
        }

        public override void SetControlStatus()
        {
            // Error colouring is skipped while data is being sent.
            if (!Nova.DMLayer.Object.CommonConstValue.Instance.IsSending)
            {
                SetControlRed();
            }
        }
        private void UpdateLanguage()
        {
            // Rebuilding the list re-reads the custom row's name in the new language.
            InitPMNList();
            // The row is reselected by Key straight into the field, so no register writes or
            // capability updates run.
            _pMN = PMN_ItemSourse.FirstOrDefault(x => x.Key == _pMN.Key);
            RaisePropertyChanged("PMN");
        }

        public void SetControlRed()
        {
            NovaComboBox cboDclkClock = ExpandHelper.FindFrequencyControl("DclkClock", FreqyencyGroupEnum.Group3) as NovaComboBox;
            NovaTextBlock txtEndBlackTime = ExpandHelper.FindFrequencyControl("EndBlackTime", FreqyencyGroupEnum.Group3) as NovaTextBlock;
            NovaTextBlock txtPCLKXXXMHz = ExpandHelper.FindFrequencyControl("Gclkx", FreqyencyGroupEnum.Group3) as NovaTextBlock;

            // Nothing is coloured until DCLK, its combo box, the card and the frequency model are
            // all present.
            if (DclkClock == null || cboDclkClock == null || _receiverCard == null || FrequencyModel == null)
            {
                return;
            }
            //结尾消隐显示红色
            string strEndBlackTime = EndBlackTime.Substring(0, EndBlackTime.Length - 2);
            double endBlackTime;
            double.TryParse(strEndBlackTime, out endBlackTime);
            // A negative blanking time is marked as an error. If the text cannot be parsed, it
            // reads as 0 and is not marked.
            txtEndBlackTime.IsError = endBlackTime < 0;

            //Gclkx显示红色
            double gclkx;
            double.TryParse(Gclkx, out gclkx);
            // The GCLK frequency is accepted from 2 to 210 MHz. If the text cannot be parsed, it
            // reads as 0 and is marked.
            if (gclkx < 2 || gclkx > 210)
            {
                txtPCLKXXXMHz.IsError = true;
            }
            else
            {
                txtPCLKXXXMHz.IsError = false;
            }
            //DCLK时钟显示红色
            double dDclkFreq = _caculator.GetDclkFreMin(_receiverCard, FrequencyModel.FixedValue);
            // The DCLK combo box is marked when 125 / divider is below the calculator's minimum
            // for the fixed frame rate. Example: divider 64 (1.95 MHz) is marked against a 2.0 MHz
            // minimum.
            cboDclkClock.IsError = (125f / DclkClock.Key) < dDclkFreq;
        }
        /// <summary>
        /// True for a null list or a list with no items; the setters use this to rebuild a list
        /// before resolving a Key.
        /// </summary>
        public static bool IsItemSourceNullOrEmpty<T>(ObservableCollection<T> itemSource)
        {
            return itemSource == null || !(itemSource.Count > 0);
        }
    }

}
