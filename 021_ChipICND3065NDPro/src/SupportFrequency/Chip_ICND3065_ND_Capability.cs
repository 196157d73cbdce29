/*
 * Backs a chip frequency settings panel in which each bindable property mirrors a register bit
 * field. When a property is set, its value is written both into the Registers list and to the
 * receiver card, and the capability calculation then reruns. Init builds the option lists, reads
 * the registers back into the properties, and then calls UpdateCapability. UpdateCapability runs
 * the calculator, publishes the derived values, marks out-of-range controls red, and enables the
 * custom fields. The selected PMN ratio is turned into P, M and N through one of four lookup
 * tables, chosen by the PMN enhance bit and the clock band. The IsSending and IsCaculateChipParam
 * flags on CommonConstValue.Instance are shared state that gate control updates and block
 * re-entrant recalculation.
 */
namespace Chip_ICND3065_ND_Pro.SupportFrequency
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using ChipCommon;
    using ChipCommon.Attributes;
    using ChipCommon.Enums;
    using ChipCommon.Helper;
    using ChipCommon.Interfaces;
    using ChipCommon.Model;
    using Chip_ICND3065_ND_Pro.SupportFrequency2_1;
    using Common.Controls;
    using Common.Log;
    using Common.Params;
    using Common.Public.Enums;
    using LangStrResource;
    using Nova.DMLayer.Object;
    using Nova.DMLayer.Object.ScanBoard;
    using Nova.PDLayer.Plugins.ChipCommon;
    using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
    using Nova.PDLayer.Plugins.ChipCommon.Helper;
    using Nova.SampleFrameWork.UI.Wpf.Controls;

    [ChipChildAttribute("Chip_ICND3065_ND_Pro.ViewModel.UC_ICND3065_ND_Extend")]
    public class Chip_ICND3065_ND_Capability : Chip_CapabilityBaseV2_1
    {
        public const byte SHIFT_UNIT_MIN = 4;
        public const byte SHIFT_UNIT_MAX = 64;
        /// <summary>
        /// Holds the chip object passed to Init. UpdateCapability does nothing while this is null,
        /// and RegisterUpdateCapability compares its ModeName with the chip currently selected on
        /// the receiver card.
        /// </summary>
        private object Chip;
        /// <summary>
        /// Runs the capability calculation and supplies LittleRefNumPerVs, the gclk frequency text
        /// and the minimum dclk frequency used by UpdateCapability and SetControlRed.
        /// </summary>
        private readonly Chip_ICND3065_ND_Caculator _caculator;
        /// <summary>
        /// Read once at construction from CommonConstValue. Its only use is the BrightEfficiency
        /// check in UpdateCapability, which reads the value itself from _receiverCard.
        /// </summary>
        private readonly ReceiverCardConstData _receiverConstData;
        /// <summary>
        /// Every row in all four tables keeps R = P / (M × N). For example, 1.75 = 7 / (1 × 4) and
        /// 5.5 = 11 / (1 × 2). SavePMN searches a table for the selected ratio R to get the
        /// register values. This table serves the band where 125 / DclkUnitCycle is below 8.
        /// </summary>
        private readonly PMNRStruct[] PMNRStruct8Data;
        private readonly PMNRStruct[] PMNRStruct16Data;
        private readonly PMNRStruct[] OptimizePMNRStruct8Data;
        private readonly PMNRStruct[] OptimizePMNRStruct16Data;

        public Chip_ICND3065_ND_Capability()
        {
            this.Chip = null;
            this._caculator = new Chip_ICND3065_ND_Caculator();
            this._receiverConstData = CommonConstValue.Instance.ReceiverCardInstance.ConstData;
            PMNRStruct8Data = new[]
               {
                   new PMNRStruct() { R = 1.75f, P = 7, M = 1, N = 4 },
                   new PMNRStruct() { R = 2, P = 8, M = 1, N = 4 },
                   new PMNRStruct() { R = 2.5f, P = 10, M = 1, N = 4 },
                   new PMNRStruct() { R = 3, P = 12, M = 1, N = 4 },
                   new PMNRStruct() { R = 3.5f, P = 7, M = 1, N = 2 },
                   new PMNRStruct() { R = 4, P = 8, M = 1, N = 2 },
                   new PMNRStruct() { R = 4.5f, P = 9, M = 1, N = 2 },
                   new PMNRStruct() { R = 5, P = 10, M = 1, N = 2 },
                   new PMNRStruct() { R = 5.5f, P = 11, M = 1, N = 2 },
                   new PMNRStruct() { R = 6, P = 12, M = 1, N = 2 },
                   new PMNRStruct() { R = 7, P = 7, M = 1, N = 1 },
                   new PMNRStruct() { R = 8, P = 8, M = 1, N = 1 },
                   new PMNRStruct() { R = 9, P = 9, M = 1, N = 1 },
                   new PMNRStruct() { R = 10, P = 10, M = 1, N = 1 },
               };
            // Same P and N pattern as the 8 table, but M is 2, so each ratio is half the matching
            // 8-table row. For example, 7 / (2 × 4) = 0.875. The R values match the list
            // InitPMNList builds for clocks of 8 and above.
            PMNRStruct16Data = new[]
                {
                    new PMNRStruct() { R = 0.875f, P = 7, M = 2, N = 4 },
                    new PMNRStruct() { R = 1, P = 8, M = 2, N = 4 },
                    new PMNRStruct() { R = 1.25f, P = 10, M = 2, N = 4 },
                    new PMNRStruct() { R = 1.5f, P = 12, M = 2, N = 4 },
                    new PMNRStruct() { R = 1.75f, P = 7, M = 2, N = 2 },
                    new PMNRStruct() { R = 2, P = 8, M = 2, N = 2 },
                    new PMNRStruct() { R = 2.5f, P = 10, M = 2, N = 2 },
                    new PMNRStruct() { R = 3, P = 12, M = 2, N = 2 },
                    new PMNRStruct() { R = 3.5f, P = 7, M = 2, N = 1 },
                    new PMNRStruct() { R = 4f, P = 8, M = 2, N = 1 },
                    new PMNRStruct() { R = 4.5f, P = 9, M = 2, N = 1 },
                    new PMNRStruct() { R = 5, P = 10, M = 2, N = 1 },
                    new PMNRStruct() { R = 5.5f, P = 11, M = 2, N = 1 },
                    new PMNRStruct() { R = 6, P = 12, M = 2, N = 1 },
                };
            // Used while PMNEnable is set. It covers the same ratios as PMNRStruct8Data, but N
            // stays at 1 and M does the dividing instead. For example, 2 = 4 / (2 × 1) rather than
            // 8 / (1 × 4).
            this.OptimizePMNRStruct8Data = new[]
                {
                    new PMNRStruct() { R = 1.75f, P = 7, M = 4, N = 1 },
                    new PMNRStruct() { R = 2, P = 4, M = 2, N = 1 },
                    new PMNRStruct() { R = 2.5f, P = 5, M = 2, N = 1 },
                    new PMNRStruct() { R = 3, P = 6, M = 2, N = 1 },
                    new PMNRStruct() { R = 3.5f, P = 7, M = 2, N = 1 },
                    new PMNRStruct() { R = 4f, P = 8, M = 2, N = 1 },
                    new PMNRStruct() { R = 4.5f, P = 9, M = 2, N = 1 },
                    new PMNRStruct() { R = 5, P = 10, M = 2, N = 1 },
                    new PMNRStruct() { R = 5.5f, P = 11, M = 2, N = 1 },
                    new PMNRStruct() { R = 6, P = 12, M = 2, N = 1 },
                    new PMNRStruct() { R = 7, P = 7, M = 1, N = 1 },
                    new PMNRStruct() { R = 8, P = 8, M = 1, N = 1 },
                    new PMNRStruct() { R = 9, P = 9, M = 1, N = 1 },
                    new PMNRStruct() { R = 10, P = 10, M = 1, N = 1 }
                };
            // Enhanced counterpart of PMNRStruct16Data. N is always 1, and M goes up to 8 for the
            // smallest ratio: 0.875 = 7 / 8.
            this.OptimizePMNRStruct16Data = new[]
                {
                    new PMNRStruct() { R = 0.875f, P = 7, M = 8, N = 1 },
                    new PMNRStruct() { R = 1, P = 4, M = 4, N = 1 },
                    new PMNRStruct() { R = 1.25f, P = 5, M = 4, N = 1 },
                    new PMNRStruct() { R = 1.5f, P = 6, M = 4, N = 1 },
                    new PMNRStruct() { R = 1.75f, P = 7, M = 4, N = 1 },
                    new PMNRStruct() { R = 2, P = 4, M = 2, N = 1 },
                    new PMNRStruct() { R = 2.5f, P = 5, M = 2, N = 1 },
                    new PMNRStruct() { R = 3, P = 6, M = 2, N = 1 },
                    new PMNRStruct() { R = 3.5f, P = 7, M = 2, N = 1 },
                    new PMNRStruct() { R = 4f, P = 8, M = 2, N = 1 },
                    new PMNRStruct() { R = 4.5f, P = 9, M = 2, N = 1 },
                    new PMNRStruct() { R = 5, P = 10, M = 2, N = 1 },
                    new PMNRStruct() { R = 5.5f, P = 11, M = 2, N = 1 },
                    new PMNRStruct() { R = 6, P = 12, M = 2, N = 1 },
                };

            // Created empty here and filled by InitPMNList. That method clears and refills this
            // same collection instead of replacing it.
            this.pMN_ItemSourse = new ObservableCollection<KeyAndValue>();
            // Removing before adding means this instance is never subscribed twice to the language
            // switch. ClearReferences removes the handler again.
            Common.Params.ConstValue.SwitchLanguage -= this.UpdateLanguage;
            Common.Params.ConstValue.SwitchLanguage += this.UpdateLanguage;
        }

        /// <summary>
        /// The active table pair. Init and SavePMNEnhance point these at either the plain or the
        /// optimized arrays, depending on PMNEnable. SavePMN returns without writing while
        /// PMNRStruct8TypeData is null.
        /// </summary>
        public PMNRStruct[] PMNRStruct8TypeData { get; set; }

        public PMNRStruct[] PMNRStruct16TypeData { get; set; }


        /// <summary>
        /// Drops the chip and frequency model and unsubscribes from language switches. After this,
        /// UpdateCapability returns early because Chip is null.
        /// </summary>
        public void ClearReferences()
        {
            this.Chip = null;
            this.FrequencyModel = null;
            Common.Params.ConstValue.SwitchLanguage -= this.UpdateLanguage;
        }


        public ObservableCollection<KeyAndValue> PMN_ItemSourse { get { return this.pMN_ItemSourse; } set { this.pMN_ItemSourse = value; this.RaisePropertyChanged("PMN_ItemSourse"); } }
        /// <summary>
        /// The setter skips notification when the same collection reference is assigned again. A
        /// different collection with equal contents still raises the change.
        /// </summary>
        public ObservableCollection<int> N_ItemSourse
        {
            get { return this._n_ItemSourse; }

            set
            {
                if (this._n_ItemSourse == value)
                {
                    return;
                }

                this._n_ItemSourse = value;

                this.RaisePropertyChanged("N_ItemSourse");
            }
        }

        public ObservableCollection<KeyAndValue> PartNumPerRef_ItemSourse
        {
            get => this._partNumPerRef_ItemSourse;

            set
            {
                this._partNumPerRef_ItemSourse = value;

                this.RaisePropertyChanged("PartNumPerRef_ItemSourse");
            }
        }

        public ObservableCollection<int> GrayDataQ_ItemSourse
        {
            get => this._grayDataQ_ItemSourse;

            set
            {
                this._grayDataQ_ItemSourse = value;

                this.RaisePropertyChanged("GrayDataQ_ItemSourse");
            }
        }

        public int GrayDepth
        {
            get
            {
                return this._grayDepth;
            }

            set
            {
                this._grayDepth = value;

                this.RaisePropertyChanged("GrayDepth");
            }
        }
        private ObservableCollection<KeyAndValue> pMN_ItemSourse;
        private ObservableCollection<KeyAndValue> _partNumPerRef_ItemSourse;
        private ObservableCollection<int> _n_ItemSourse;
        private ObservableCollection<int> _grayDataQ_ItemSourse;
        private int _grayDepth;
        private KeyAndValue _dclkClock;
        private string _gclkFreq;
        private KeyAndValue pMN;
        private int pMNEnable;
        private int _p;
        private int _m;
        private int _n;
        private int _customRefreshRate;
        private KeyAndValue _partNumPerRef;
        private int _grayDataQ;

        /// <summary>
        /// The new selection is matched by Key against DclkClock_ItemSourse. If the list exists but
        /// is empty, it is filled first. A key with no match leaves _dclkClock null.
        /// </summary>
        public override KeyAndValue DclkClock { get { return this._dclkClock; } set
            {
                if (value == null)
                {
                    return;
                }

                if (this.DclkClock_ItemSourse == null)
                {
                    return;
                }

                if (IsItemSourceNullOrEmpty(this.DclkClock_ItemSourse))
                {
                    this.InitDclkItemList();
                }

                this._dclkClock = this.DclkClock_ItemSourse.FirstOrDefault(x => value.Key == x.Key);

                this.RaisePropertyChanged("DclkClock");

                this.SaveDclkFreq();
                // _dclkClock must be assigned before these calls, because UpdatePMN rebuilds the
                // ratio list from DclkClock.Value. The phase list, recalculation and sync message
                // then follow from the new clock.
                this.UpdatePMN();
                this.InitDclkPhaseItemList();
                this.UpdateCapability();
                this.CapParamChangeComplete(ReceiverParamEnum.DCLKPHASE, MessengerToken.KU_2021_80_SYNC_CBB);
            } }

        /// <summary>
        /// Stores the text that UpdateCapability gets from the calculator. SaveGclk strips "MHz"
        /// and saves the parsed number as TargetGclk. Control enabling is refreshed only when no
        /// send is in progress.
        /// </summary>
        public string GclkFreq
        {
            get
            {
                return this._gclkFreq;
            }

            set
            {
                this._gclkFreq = value;

                this.RaisePropertyChanged("GclkFreq");

                this.SaveGclk();
                if (!CommonConstValue.Instance.IsSending)
                {
                    this.SetControlEnable();
                }
            }
        }

        /// <summary>
        /// There is no equality check, so every assignment writes the custom bit and the P, M and N
        /// values. The item is re-resolved by Key from PMN_ItemSourse, so the stored object is
        /// always a list member or null.
        /// </summary>
        public KeyAndValue PMN
        {
            get
            {
                return this.pMN;
            }

            set
            {
                if (value == null || this.PMN_ItemSourse == null)
                {
                    return;
                }


                this.pMN = this.PMN_ItemSourse.FirstOrDefault(x => value.Key == x.Key);

                this.RaisePropertyChanged("PMN");

                this.SavePMN();
                this.UpdateCapability();
            }
        }

        /// <summary>
        /// SavePMNEnhance must run before UpdatePMN. It writes the enhance bit and swaps in the
        /// matching table pair, and UpdatePMN then reassigns PMN, whose setter looks up P, M and N
        /// in the new tables.
        /// </summary>
        public int PMNEnable
        {
            get
            {
                return this.pMNEnable;
            }

            set
            {
                if (this.pMNEnable == value)
                {
                    return;
                }

                this.pMNEnable = value;


                this.SavePMNEnhance();
                this.UpdatePMN();
                this.RaisePropertyChanged("PMNEnable");
            }
        }

        /// <summary>
        /// Set directly by the user when PMN is custom, or by SavePMN from the table row. Each real
        /// change writes the RGB field of register 3 and recalculates. Assigning the current value
        /// does nothing.
        /// </summary>
        public int P { get { return this._p; } set
            {
                if (this._p == value)
                {
                    return;
                }

                this._p = value;


                this.RaisePropertyChanged("P");
                this.SaveP();
                this.UpdateCapability();
            } }

        /// <summary>
        /// Mirrors the RGB bits 4..0 of register 2. Like P, it only saves and recalculates when the
        /// value actually changes.
        /// </summary>
        public int M { get { return this._m; } set
            {
                if (this._m == value)
                {
                    return;
                }

                this._m = value;
                this.RaisePropertyChanged("M");
                this.SaveM();
                this.UpdateCapability();
            } }

        /// <summary>
        /// Holds 1, 2 or 4. SaveN stores it as log2(N) + 1, so 1, 2 and 4 become 1, 2 and 3 in the
        /// two-bit field of register 4.
        /// </summary>
        public int N { get { return this._n; } set
            {
                if (this._n == value)
                {
                    return;
                }

                this._n = value;


                this.RaisePropertyChanged("N");
                this.SaveN();
                this.UpdateCapability();
            } }

        public int Line2Col4Empty { get; set; }

        public int Line3Col4Empty { get; set; }

        public int Line4Col4Empty { get; set; }

        public int Line5Col4Empty { get; set; }

        /// <summary>
        /// Kept in the V bits 15..8 of register 5. Only the low 8 bits are written, so 300 would be
        /// stored as 44. The value reaches the colour fields only while the custom part count (Key
        /// 6) is selected.
        /// </summary>
        public int CustomRefreshRate
        {
            get => this._customRefreshRate;

            set
            {
                if (this._customRefreshRate == value)
                {
                    return;
                }

                this._customRefreshRate = value;

                this.RaisePropertyChanged("CustomRefreshRate");

                this.SaveCustomRefreshRate();
                this.UpdateCapability();
            }
        }

        /// <summary>
        /// Resolved by Key against the item list, so the stored object is a list member. Saving
        /// writes the Key into the V field of register 5 and the derived count into the colour
        /// fields.
        /// </summary>
        public KeyAndValue PartNumPerRef
        {
            get
            {
                return this._partNumPerRef;
            }

            set
            {
                if (value == null || this.PartNumPerRef_ItemSourse == null)
                {
                    return;
                }

                this._partNumPerRef = this._partNumPerRef_ItemSourse.FirstOrDefault(x => x.Key == value.Key);

                this.RaisePropertyChanged("PartNumPerRef");

                this.SavePartNumPerRef();
                this.UpdateCapability();
            }
        }

        /// <summary>
        /// Exits early on the current value or a missing list. A value not in the list resolves to
        /// 0, since FirstOrDefault on ints returns 0.
        /// </summary>
        public int GrayDataQ
        {
            get
            {
                return this._grayDataQ;
            }

            set
            {
                if (value == this._grayDataQ || this.GrayDataQ_ItemSourse == null)
                {
                    return;
                }

                this._grayDataQ = this._grayDataQ_ItemSourse.FirstOrDefault(x => x == value);

                this.RaisePropertyChanged("GrayDataQ");

                this.SaveGrayDataQ();
                this.UpdateCapability();
            }
        }

        /// <summary>
        /// Key is what goes into the V bits 7..0 of register 5. Value is the sub-field count passed
        /// to GetGclkNumBySubField. Key 6 with Value 255 is the custom entry, which hands the count
        /// over to CustomRefreshRate.
        /// </summary>
        private void InitPartNumPerRefList()
        {
            this.PartNumPerRef_ItemSourse = new ObservableCollection<KeyAndValue>()
                {
                    new KeyAndValue() { Key = 0, Value=1, DispalyName= "1" },
                    new KeyAndValue() { Key = 1, Value=2, DispalyName= "2" },
                    new KeyAndValue() { Key = 2, Value=4, DispalyName= "4" },
                    new KeyAndValue() { Key = 3, Value=8, DispalyName= "8" },
                    new KeyAndValue() { Key = 4, Value=16, DispalyName= "16" },
                    new KeyAndValue() { Key = 5, Value=32, DispalyName= "32" },
                    new KeyAndValue() { Key = 6, Value=255, DispalyName= "自定义".GetLangStrEx("chip_Custom") }
                };
        }

        /// <summary>
        /// Powers of two whose exponent, 0 to 3, fits the two-bit field of register 31. For
        /// example, 8 is stored as 3.
        /// </summary>
        private void InitGrayDataQList()
        {
            this.GrayDataQ_ItemSourse = new ObservableCollection<int>()
                {
                    1,2,4,8
                };
        }

        /// <summary>
        /// Rebuilds the ratio choices for the current dclk band. Below 8 it yields 1.75, 2 to 6 in
        /// steps of 0.5, and 7 to 10. Otherwise it yields 0.875, 1 to 2 in steps of 0.25, and 2.5
        /// to 6 in steps of 0.5. Both bands end with the custom entry.
        /// </summary>
        private void InitPMNList()
        {
            this.PMN_ItemSourse.Clear();
            if (this.DclkClock == null)
            {
                return;
            }

            // A zero or negative clock value is treated as 12.5, which falls in the 8-and-above
            // band.
            float dclkFreq = float.Parse(this.DclkClock.Value.ToString());
            if (dclkFreq <= 0)
            {
                dclkFreq = 12.5f;
            }

            if (dclkFreq < 8)
            {
                float tmp = 1.75f;
                this.PMN_ItemSourse.Add(new KeyAndValue() { Key = 0, Value = tmp, DispalyName = tmp.ToString() });
                // The loop runs with i = 0..8, giving Keys 1..9 for 2.0 to 6.0 (2 + 0.5 × 8 = 6).
                // The next loop adds Keys 10..13 for 7, 8, 9 and 10.
                for (int i = 0; i < 9; i++)
                {
                    tmp = 2 + 0.5f * i;
                    this.PMN_ItemSourse.Add(new KeyAndValue() { Key = i + 1, Value = tmp, DispalyName = tmp.ToString() });
                }

                for (int i = 0; i < 4; i++)
                {
                    tmp = 7 + 1 * i;
                    this.PMN_ItemSourse.Add(new KeyAndValue() { Key = i + 10, Value = tmp, DispalyName = tmp.ToString() });
                }
            }
            else
            {
                float tmp = 0.875f;
                this.PMN_ItemSourse.Add(new KeyAndValue() { Key = 0, Value = tmp, DispalyName = tmp.ToString() });
                // Keys 1..5 hold 1, 1.25, 1.5, 1.75 and 2. The next loop adds Keys 6..13 for 2.5
                // up to 6 (2.5 + 0.5 × 7).
                for (int i = 0; i < 5; i++)
                {
                    tmp = 1 + 0.25f * i;
                    this.PMN_ItemSourse.Add(new KeyAndValue() { Key = i + 1, Value = tmp, DispalyName = tmp.ToString() });
                }

                for (int i = 0; i < 8; i++)
                {
                    tmp = 2.5f + 0.5f * i;
                    this.PMN_ItemSourse.Add(new KeyAndValue() { Key = i + 6, Value = tmp, DispalyName = tmp.ToString() });
                }
            }

            // Key 20 with Value 255 marks the custom ratio in both bands. SavePMN sets the V bit 0
            // of register 6 for it, and SetControlEnable unlocks P, M and N for it.
            this.PMN_ItemSourse.Add(new KeyAndValue() { Key = 20, Value = 255, DispalyName = "自定义".GetLangStrEx("chip_Custom") });
        }

        /// <summary>
        /// These values are 2^0, 2^1 and 2^2, which UpdateNUI and SaveN map to the register field
        /// values 1, 2 and 3.
        /// </summary>
        private void InitNItemList()
        {
            this.N_ItemSourse = new ObservableCollection<int>()
                {
                    1,2,4
                };
        }

        /// <summary>
        /// Reads the selected part count from the V bits 7..0 of register 5 and the custom count
        /// from bits 15..8. Both go through their setters, so each one writes back and
        /// recalculates.
        /// </summary>
        private void UpdatePartNumPerRef()
        {
            if (this._receiverCard == null || this.Registers == null || this.Registers.Count <= 0 || IsItemSourceNullOrEmpty(this.PartNumPerRef_ItemSourse))
            {
                return;
            }

            byte temp = (byte)this.Registers[5].V.GetBitsValue(7, 0);
            this.PartNumPerRef = this.PartNumPerRef_ItemSourse.FirstOrDefault(x => x.Key == temp);


            this.CustomRefreshRate = (byte)(this.Registers[5].V.GetBitsValue(15, 8));
        }

        /// <summary>
        /// Turns the stored exponent into the list value. For example, field value 2 gives 2^2 = 4.
        /// </summary>
        private void UpdateGrayDataQ()
        {
            if (this._receiverCard == null || this.Registers == null || this.Registers.Count <= 0 ||
                IsItemSourceNullOrEmpty(this.GrayDataQ_ItemSourse))
            {
                return;
            }

            uint tempQ = this.Registers[31].R.GetBitsValue(1, 0);
            this.GrayDataQ = this.GrayDataQ_ItemSourse.FirstOrDefault(x => x == Math.Pow(2, tempQ));
        }

        /// <summary>
        /// Reads the enhance flag from the V bit 1 of register 6. The setter then switches the
        /// table pair and rebuilds the ratio list.
        /// </summary>
        private void UpdatePMNEnable()
        {
            if (this._receiverCard == null || this.Registers == null || this.Registers.Count <= 0)
            {
                return;
            }


            this.PMNEnable = (byte)(this.Registers[6].V.GetBitsValue(1, 1));
        }

        /// <summary>
        /// If the custom bit (V bit 0 of register 6) is set, the last list entry is chosen, which
        /// is the custom item. Otherwise the ratio is rebuilt from P, M and N in the registers and
        /// matched against the list.
        /// </summary>
        private void UpdateSelectedPMN()
        {
            if (this._receiverCard == null || this.PMN_ItemSourse == null || this.Registers == null || this.Registers.Count <= 0)
            {
                return;
            }

            if (this.Registers[6].V.GetBitsValue(0, 0) == 1)
            {
                this.PMN = this.PMN_ItemSourse.LastOrDefault();
            }
            else
            {
                bool isFind = false;

                byte txpr = (byte)this.Registers[3].R.GetBitsValue(4, 0);
                byte txpm = (byte)this.Registers[2].R.GetBitsValue(4, 0);
                byte txgcn = (byte)this.Registers[4].R.GetBitsValue(1, 0);
                byte gclkFreqN = ChipHelper.RegValueToGclkFreqN(txgcn);

                // The ratio is P / (M × N) truncated to three decimals. For example, P = 10, M = 2
                // and an N of 2 give 10 / 4 = 2.5, which matches the 2.5 entry.
                float gclkFreq = Convert.ToSingle((int)(((txpr * 1.0) / (txpm * gclkFreqN * 1.0)) * 1000) / 1000.0);
                foreach (KeyAndValue pmn in this.PMN_ItemSourse)
                {
                    // Both sides are scaled by 1000 before comparing, so ratios such as 0.875
                    // match despite float rounding.
                    if ((float.Parse(pmn.Value.ToString()) * 1000f).Equals((float)(int)(gclkFreq * 1000f)))
                    {
                        this.PMN = pmn;
                        isFind = true;
                        break;
                    }
                }

                // A ratio missing from the current band's list falls back to the custom entry.
                if (!isFind)
                {
                    this.PMN = this.PMN_ItemSourse.LastOrDefault();
                }
            }
        }

        /// <summary>
        /// Keeps the selected ratio when the list is rebuilt for a new clock band. If that ratio is
        /// missing from the new band, the first entry is chosen instead. For example, 7 selected
        /// and then a switch to the 8-and-above band gives 0.875. The custom value 255 exists in
        /// both bands, so a custom selection survives.
        /// </summary>
        private void UpdatePMN()
        {
            if (this._receiverCard == null || this.PMN_ItemSourse == null)
            {
                return;
            }

            if (this.PMN == null)
            {
                return;
            }

            float currentR = float.Parse(this.PMN.Value.ToString());
            this.InitPMNList();
            KeyAndValue temp = this.PMN_ItemSourse.FirstOrDefault(x => Convert.ToSingle(x.Value) == currentR);
            if (temp != null)
            {
                this.PMN = temp;
            }
            else
            {
                this.PMN = this.PMN_ItemSourse[0];
            }
        }

        /// <summary>
        /// A zero field is read as 1.
        /// </summary>
        private void UpdatePUI()
        {
            if (this._receiverCard == null || this.Registers == null || this.Registers.Count <= 0)
            {
                return;
            }

            this.P = (int)(Math.Max(this.Registers[3].R.GetBitsValue(4, 0), 1));
        }

        /// <summary>
        /// Clamped to at least 1, because SetControlRed divides by M.
        /// </summary>
        private void UpdateMUI()
        {
            if (this._receiverCard == null || this.Registers == null || this.Registers.Count <= 0)
            {
                return;
            }

            this.M = (int)(Math.Max(this.Registers[2].R.GetBitsValue(4, 0), 1));
        }

        /// <summary>
        /// Reverses SaveN. The field value minus 1, floored at 0, is the exponent. For example,
        /// field 3 gives 2^2 = 4, and field 0 gives 2^0 = 1.
        /// </summary>
        private void UpdateNUI()
        {
            if (this._receiverCard == null || this.Registers == null || this.Registers.Count <= 0 || this.N_ItemSourse == null)
            {
                return;
            }

            int temp = (int)(this.Registers[4].R.GetBitsValue(1, 0)) - 1;
            if (temp < 0)
            {
                temp = 0;
            }

            this.N = this.N_ItemSourse.FirstOrDefault(x => x == Math.Pow(2, temp));
        }

        #region SaveValue

        /// <summary>
        /// The V field of register 5 gets the list Key. The RGB field gets either the gclk count
        /// derived from the sub-field number or the custom count. Each value is written both to
        /// Registers and through WriteReceiverRegister with the same group and bits.
        /// </summary>
        private void SavePartNumPerRef()
        {
            if (this._receiverCard == null || this.Registers == null || this.Registers.Count <= 0)
            {
                return;
            }

            this.Registers.WriteRegister(RGBType.V, 5, 7, 0, (uint)this.PartNumPerRef.Key);
            this._receiverCard.WriteReceiverRegister(RGBType.V, 5, 7, 0, (uint)this.PartNumPerRef.Key);

            // Key 6 is the custom entry, so the colour fields get the custom refresh count instead
            // of the count derived from the sub-field number.
            if (this.PartNumPerRef.Key != 6)
            {
                // For non-custom entries, Value is the sub-field count. It is also stored as
                // SubFields in the capability parameters that the calculator reads.
                byte temp = Convert.ToByte(this.PartNumPerRef.Value);
                this._receiverCard.ConstData.CapabilityParam.SubFields = temp;
                this.Registers.WriteRegister(RGBType.RGB, 5, 7, 0, (uint)temp.GetGclkNumBySubField());
                this._receiverCard.WriteReceiverRegister(RGBType.RGB, 5, 7, 0, (uint)temp.GetGclkNumBySubField());
            }
            else
            {
                this.Registers.WriteRegister(RGBType.RGB, 5, 7, 0, (uint)(byte)this.CustomRefreshRate);
                this._receiverCard.WriteReceiverRegister(RGBType.RGB, 5, 7, 0, (uint)(byte)this.CustomRefreshRate);
            }
        }

        /// <summary>
        /// Runs after SavePartNumPerRef in SaveUIParamToReceiverCard, so the Key check below sees
        /// the part count that was just written.
        /// </summary>
        private void SaveCustomRefreshRate()
        {
            if (this._receiverCard == null || this.Registers == null || this.Registers.Count <= 0)
            {
                return;
            }


            this.Registers.WriteRegister(RGBType.V, 5, 15, 8, (uint)(byte)this.CustomRefreshRate);
            this._receiverCard.WriteReceiverRegister(RGBType.V, 5, 15, 8, (uint)(byte)this.CustomRefreshRate);

            // The custom count is copied into the colour fields only while the custom part count is
            // selected. In other modes SavePartNumPerRef owns that field.
            if (this.Registers[5].V.GetBitsValue(7, 0) == 6)
            {
                this.Registers.WriteRegister(RGBType.RGB, 5, 7, 0, (uint)(byte)this.CustomRefreshRate);
                this._receiverCard.WriteReceiverRegister(RGBType.RGB, 5, 7, 0, (uint)(byte)this.CustomRefreshRate);
            }
        }

        /// <summary>
        /// Writes the enhance bit and selects the table pair that SavePMN will search. A value
        /// above 0 selects the optimized tables.
        /// </summary>
        private void SavePMNEnhance()
        {
            if (this._receiverCard == null || this.Registers == null || this.Registers.Count <= 0)
            {
                return;
            }


            this.Registers.WriteRegister(RGBType.V, 6, 1, 1, (uint)(byte)this.PMNEnable);
            this._receiverCard.WriteReceiverRegister(RGBType.V, 6, 1, 1, (uint)(byte)this.PMNEnable);

            if (this.PMNEnable > 0)
            {
                this.PMNRStruct8TypeData = this.OptimizePMNRStruct8Data;
                this.PMNRStruct16TypeData = this.OptimizePMNRStruct16Data;
            }
            else
            {
                this.PMNRStruct8TypeData = this.PMNRStruct8Data;
                this.PMNRStruct16TypeData = this.PMNRStruct16Data;
            }
        }

        /// <summary>
        /// Writes the custom bit, then converts the chosen ratio into P, M and N. The results go
        /// into the capability parameters and through the P, M and N setters, each of which writes
        /// its register and recalculates if the value changed.
        /// </summary>
        private void SavePMN()
        {
            if (this._receiverCard == null || this.PMN == null || this.Registers == null || this.Registers.Count <= 0 || this.PMNRStruct8TypeData == null)
            {
                return;
            }

            this.Registers.WriteRegister(RGBType.V, 6, 0, 0, (byte)(this.PMN.Key == 20 ? 1 : 0));
            this._receiverCard.WriteReceiverRegister(RGBType.V, 6, 0, 0, (byte)(this.PMN.Key == 20 ? 1 : 0));


            // If no table row matches, these defaults are used: 7 / (1 × 4) = 1.75, the first
            // ratio of the 8 table.
            byte txpr = 7;
            byte txpm = 1;
            byte txgcn = 0b100;

            // A custom ratio leaves P, M and N as the user set them. Only the custom bit above is
            // written.
            if (Convert.ToInt32(this.PMN.Value) == 255)
            {
                return;
            }

            // The band is chosen from 125 / DclkUnitCycle. InitPMNList uses DclkClock.Value
            // instead. For example, a unit cycle of 20 gives 6.25, which selects the 8 table.
            if (125.0f / this._receiverCard.ConstData.CapabilityParam.DclkUnitCycle < 8)
            {
                foreach (PMNRStruct pmnrStruct8 in this.PMNRStruct8TypeData)
                {
                    // Comparing at three decimals makes 1.75 match 1.75f exactly. The loop does
                    // not break, so the last matching row would win, but each table lists every
                    // ratio only once.
                    if ((int)(pmnrStruct8.R * 1000) == (int)(float.Parse(this.PMN.Value.ToString()) * 1000))
                    {
                        txpr = pmnrStruct8.P;
                        txpm = pmnrStruct8.M;
                        txgcn = pmnrStruct8.N;
                    }
                }
            }
            else
            {
                foreach (PMNRStruct pmnrStruct16 in this.PMNRStruct16TypeData)
                {
                    if ((int)(pmnrStruct16.R * 1000) == (int)(float.Parse(this.PMN.Value.ToString()) * 1000))
                    {
                        txpr = pmnrStruct16.P;
                        txpm = pmnrStruct16.M;
                        txgcn = pmnrStruct16.N;
                    }
                }
            }

            this._receiverCard.ConstData.CapabilityParam.GclkFreqP = txpr;
            this._receiverCard.ConstData.CapabilityParam.GclkFreqM = txpm;
            this._receiverCard.ConstData.CapabilityParam.GclkFreqN = txgcn;

            // These go through the property setters, so equal values skip the register write and
            // the recalculation.
            this.P = txpr;
            this.M = txpm;
            this.N = txgcn;
        }

        /// <summary>
        /// The DclkClock Key is stored as GclkUnitCycle. The gclk text is saved as TargetGclk only
        /// if it parses as a number once "MHz" is removed.
        /// </summary>
        public void SaveGclk()
        {
            if (this._receiverCard == null || this.DclkClock == null || this._gclkFreq == null)
            {
                return;
            }

            this._receiverCard.ConstData.CapabilityParam.GclkUnitCycle = (uint)this.DclkClock.Key;
            string value = this._gclkFreq.Replace("MHz", "");
            if (float.TryParse(value, out float result))
            {
                this._receiverCard.ConstData.CapabilityParam.TargetGclk = result;
            }
        }

        /// <summary>
        /// Stores log2 of the chosen value. For example, 8 is stored as 3 in the RGB bits 1..0 of
        /// register 31.
        /// </summary>
        private void SaveGrayDataQ()
        {
            if (this._receiverCard == null || this.Registers == null || this.Registers.Count <= 0)
            {
                return;
            }

            uint windowDataQ = (uint)Math.Log(this.GrayDataQ, 2);

            this.Registers.WriteRegister(RGBType.RGB, 31, 1, 0, windowDataQ);
            this._receiverCard.WriteReceiverRegister(RGBType.RGB, 31, 1, 0, windowDataQ);
        }

        /// <summary>
        /// The two targets are written independently. The list is written even when _receiverCard
        /// is null, and the card is written even when Registers is null.
        /// </summary>
        private void SaveP()
        {
            if (this.Registers != null)
            {
                this.Registers.WriteRegister(RGBType.RGB, 3, 4, 0, (uint)this._p);
            }

            if (this._receiverCard != null)
            {
                this._receiverCard.WriteReceiverRegister(RGBType.RGB, 3, 4, 0, (uint)this._p);
            }
        }

        private void SaveM()
        {
            if (this.Registers != null && this.Registers.Count > 0)
            {
                this.Registers.WriteRegister(RGBType.RGB, 2, 4, 0, (uint)this._m);
            }

            if (this._receiverCard != null)
            {
                this._receiverCard.WriteReceiverRegister(RGBType.RGB, 2, 4, 0, (uint)this._m);
            }
        }

        /// <summary>
        /// Computed as log2(N) + 1. For example, N = 4 gives log2(4) + 1 = 3 in the RGB bits 1..0
        /// of register 4.
        /// </summary>
        private void SaveN()
        {
            uint temp = (uint)(Math.Log(this.N, 2) + 1);

            if (this.Registers != null)
            {
                this.Registers.WriteRegister(RGBType.RGB, 4, 1, 0, temp);
            }

            if (this._receiverCard != null)
            {
                this._receiverCard.WriteReceiverRegister(RGBType.RGB, 4, 1, 0, temp);
            }
        }
        #endregion

        #region UI CASE

        /// <summary>
        /// Binds the registers, chip and frequency model, then fills the option lists if isFirst is
        /// true. It then reads the registers into the properties and recalculates. Calling it with
        /// isFirst set to false reuses the existing lists.
        /// </summary>
        public override void Init(
            object chipTemp,
            List<Register> regs,
            AddFrequencyModel frequencyModel,
            bool isFirst = true)
        {
            this.Registers = regs;
            this.Chip = chipTemp;
            this.FrequencyModel = frequencyModel;

            // The tables follow the current enhance switch until the PMNEnable setter switches
            // them.
            this.PMNRStruct8TypeData = this.PMNEnable > 0 ? this.OptimizePMNRStruct8Data : PMNRStruct8Data;
            this.PMNRStruct16TypeData = this.PMNEnable > 0 ? this.OptimizePMNRStruct16Data : PMNRStruct16Data;

            // The ratio list depends on DclkClock, so it is built after the dclk list.
            if (isFirst)
            {
                this.InitDclkItemList();
                this.InitDclkPhaseItemList();
                this.InitNItemList();
                this.InitPartNumPerRefList();
                this.InitPMNList();
                this.InitGrayDataQList();
            }

            // Reads the registers into the properties before recalculating, so the calculation
            // sees the stored settings.
            this.UpdateReceiverCardToUIParam();
            this.UpdateCapability();
        }

        /// <summary>
        /// The caller's index and bit range are ignored. The scan count always goes to register 0,
        /// bits 6..0, a 7-bit field instead of the default bits 5..0.
        /// </summary>
        public override void SetScanCountToRegister(List<Register> registers, ushort index = 0, byte startBit = 5, byte endBit = 0)
        {
            base.SetScanCountToRegister(registers, 0, 6, 0);
        }

        /// <summary>
        /// This object's position in the selected chip's CardParam list picks the matching
        /// FrequencyDefaults entry. If it is not found, or the index is out of range, the result is
        /// null.
        /// </summary>
        public override AddFrequencyModel GetFrequencyModel()
        {
            Chip_ICND3065_ND chip_ICND3065 = (Chip_ICND3065_ND)ChipCommon.ConstValue.NowSelectChipCommon;
            int index = chip_ICND3065.CardParam.IndexOf(this);
            if (index < 0 || index >= chip_ICND3065.FrequencyDefaults.Count)
            {
                return null;
            }

            return chip_ICND3065.FrequencyDefaults[index];
        }

        /// <summary>
        /// SavePMNEnhance comes before SavePMN so the lookup uses the right tables.
        /// SavePartNumPerRef comes before SaveCustomRefreshRate so the custom check reads the Key
        /// that was just saved.
        /// </summary>
        public override void SaveUIParamToReceiverCard()
        {
            if (this._receiverCard == null)
            {
                return;
            }


            base.SaveUIParamToReceiverCard();
            this.SavePMNEnhance();
            this.SavePMN();
            this.SaveP();
            this.SaveM();
            this.SaveN();
            this.SaveGclk();
            this.SaveGrayDataQ();
            this.SavePartNumPerRef();
            this.SaveCustomRefreshRate();
        }

        /// <summary>
        /// PMNEnable is read before the selected ratio, so the table pair is switched before the
        /// PMN setter looks up P, M and N. P, M and N are then read from the registers after that
        /// selection.
        /// </summary>
        public override void UpdateReceiverCardToUIParam()
        {
            this.UpdatePartNumPerRef();
            this.UpdatePMNEnable();
            this.UpdateSelectedPMN();
            this.UpdateGrayDataQ();
            this.UpdatePUI();
            this.UpdateMUI();
            this.UpdateNUI();
            base.UpdateReceiverCardToUIParam();
        }

        /// <summary>
        /// The field frequency is 60 by default. It is replaced by the model's FixedValue when a
        /// model exists, and by vsfreq when one is passed. After the calculation, the per-VS count
        /// is written to the RGB bits 6..0 of register 1 and the derived values are published.
        /// </summary>
        public override void UpdateCapability(float vsfreq = -1)
        {
            const float LOW_FRE = 60f;

            if (this.Chip == null || this._receiverCard == null || this.Registers == null)
            {
                return;
            }

            float freq = LOW_FRE;
            if (this.FrequencyModel != null)
            {
                freq = this.FrequencyModel.FixedValue;
            }

            if (vsfreq != -1)
            {
                freq = vsfreq;
            }

            // This flag stays set during the calculation. RegisterUpdateCapability checks it and
            // returns while it is set.
            CommonConstValue.Instance.IsCaculateChipParam = true;
            this._caculator.UpdateCapability<Nova.DMLayer.Common.ModuleChipType>(this._receiverCard, freq, false);
            this.Registers.WriteRegister(RGBType.RGB, 1, 6, 0, (uint)this._caculator.LittleRefNumPerVs);
            this._receiverCard.WriteReceiverRegister(RGBType.RGB, 1, 6, 0, (uint)this._caculator.LittleRefNumPerVs);
            try
            {
                // The refresh rate is the number of refreshes per VS times the field frequency.
                // For example, 64 × 60 gives 3840.
                this.RefreshRate = (int)((float)this._receiverCard.ConstData.CapabilityParam.RefNumPerVs * freq);
                if (this.DclkClock != null && this.DclkClock.Value != null)
                {
                    this.GclkFreq = this._caculator.GetGclkFreq(this._receiverCard, 125f / (float)this._receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
                }

                this.GrayDepth = (int)this._receiverCard.ConstData.CapabilityParam.GrayDepth;

                if (this._receiverConstData.CapabilityParam.BrightEfficiency > 0)
                {
                    // The ratio is shown as a percentage with two decimals. For example, 0.8567
                    // becomes 85.67.
                    this.BrightEfficiency = decimal.Parse((this._receiverCard.ConstData.CapabilityParam.BrightEfficiency * 100f).ToString("f2"));
                }
                CommonConstValue.Instance.IsCaculateChipParam = false;
            }
            catch (DivideByZeroException exc)
            {
                // A division by zero in the derived values clears the flag and logs the stack
                // trace. Control status is still refreshed below.
                CommonConstValue.Instance.IsCaculateChipParam = false;
                LogHelper.WriteLog(new MsgInfo() { Caption = "计算参数错误", Content = "Function = UpdateCapability, Exception=" + exc.StackTrace, ErrLevel = ErrLevel.ERROR });
            }

            this.SetControlStatus();
        }

        /// <summary>
        /// The red marks and the enable states are both skipped while a send is in progress.
        /// </summary>
        public override void SetControlStatus()
        {
            if (!CommonConstValue.Instance.IsSending)
            {
                this.SetControlRed();
                this.SetControlEnable();
            }
        }

        /// <summary>
        /// Recalculates after a register change only under these conditions: the cabinet module
        /// info exists, vsfreq equals the model's fixed frequency, no send or calculation is
        /// running, and the card's selected chip has the same ModeName as this chip.
        /// </summary>
        public override void RegisterUpdateCapability(float vsfreq = -1)
        {
            if (this._receiverCard.ConstData.CabinetConstructionInfo == null || this._receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos == null
                || vsfreq != this.FrequencyModel.FixedValue || CommonConstValue.Instance.IsSending || CommonConstValue.Instance.IsCaculateChipParam)
            {
                return;
            }

            IChipCommon tempChipCommon = this._receiverCard.ChipList?[this._receiverCard.SelectChipModelIndex] as IChipCommon;
            IChipCommon currentChipCommon = this.Chip as IChipCommon;
            if (tempChipCommon == null || currentChipCommon == null || tempChipCommon.ModeName != currentChipCommon.ModeName)
            {
                return;
            }

            // The registers are synced before recalculating, so the calculation uses the new
            // register data.
            this.SyncRegisterData();
            this.UpdateCapability();
        }

        #endregion UI CASE

        /// <summary>
        /// Marks out-of-range settings. Only one of the part-count list and the custom count field
        /// is checked at a time, depending on whether Key 6 is stored. Dclk, efficiency, P and M
        /// are each checked against fixed limits.
        /// </summary>
        public override void SetControlRed()
        {
            if (this._receiverCard == null)
            {
                return;
            }

            NovaComboBox dclkCtl = ExpandHelper.FindFrequencyControl("DclkClock", FreqyencyGroupEnum.Chip) as NovaComboBox;
            NovaComboBox partNumPerRefControl = ExpandHelper.FindFrequencyControl("PartNumPerRef", FreqyencyGroupEnum.Chip) as NovaComboBox;
            NovaNumberField customRefreshRateControl = ExpandHelper.FindFrequencyControl("CustomRefreshRate", FreqyencyGroupEnum.Chip) as NovaNumberField;

            if (partNumPerRefControl == null || customRefreshRateControl == null)
            {
                return;
            }

            // The largest of the R, G and B counts in bits 7..0 of register 6 is compared with the
            // count SavePartNumPerRef wrote to the Red bits of register group 5.
            uint maxGclkNum = Math.Max(Math.Max(this.Registers[6].R.GetBitsValue(7, 0), this.Registers[6].G.GetBitsValue(7, 0)), this.Registers[6].B.GetBitsValue(7, 0));
            if (this._receiverCard.ConstData.ChipRegisterGroups[5].VRed.GetBitsValue(7, 0) != 6)
            {
                customRefreshRateControl.IsError = false;
                partNumPerRefControl.IsError = maxGclkNum > this._receiverCard.ConstData.ChipRegisterGroups[5].Red.GetBitsValue(7, 0);
            }

            if (this._receiverCard.ConstData.ChipRegisterGroups[5].VRed.GetBitsValue(7, 0) == 6)
            {
                partNumPerRefControl.IsError = false;
                customRefreshRateControl.IsError = maxGclkNum > this._receiverCard.ConstData.ChipRegisterGroups[5].Red.GetBitsValue(7, 0);
            }
            float gclkFreq = 125.0f / this._receiverCard.ConstData.CapabilityParam.DclkUnitCycle;

            if (dclkCtl != null && this.DclkClock != null && this.FrequencyModel != null)
            {
                double gclkFreqMin = this._caculator.GetDclkFreMin(this._receiverCard, this.FrequencyModel.FixedValue);
                // The dclk Key divides 125. For example, Key 10 gives 12.5. It is an error if that
                // falls below the calculator's minimum for the fixed frequency, or if the current
                // gclk frequency is under 4.
                dclkCtl.IsError = (125f / this.DclkClock.Key < gclkFreqMin) || gclkFreq < 4.0;
            }

            NovaTextBlock percentage = ExpandHelper.FindFrequencyControl("BrightEfficiency", FreqyencyGroupEnum.Chip) as NovaTextBlock;
            if (percentage != null)
            {
                percentage.IsError = this.BrightEfficiency > 100;
            }

            NovaNumberField pControl = ExpandHelper.FindFrequencyControl("P", FreqyencyGroupEnum.Chip) as NovaNumberField;
            NovaNumberField mControl = ExpandHelper.FindFrequencyControl("M", FreqyencyGroupEnum.Chip) as NovaNumberField;
            if (pControl != null && mControl != null)
            {
                // gclk × P / M must stay within 7..96, and M additionally needs gclk / M within
                // 1..10. For example, 12.5 with P = 10 and M = 2 gives 62.5 and 6.25, both in
                // range.
                pControl.IsError = ((gclkFreq * this.P) / this.M > 96) || ((gclkFreq * this.P) / this.M < 7);
                mControl.IsError = ((gclkFreq / this.M > 10) || (gclkFreq / this.M < 1) || ((gclkFreq * this.P) / this.M > 96) || ((gclkFreq * this.P) / this.M < 7));
            }

            // Notified again so the bound controls redraw with their new error state.
            this.RaisePropertyChanged("P");
            this.RaisePropertyChanged("M");
        }

        /// <summary>
        /// Sets the line start time limit, then enables the custom count and P, M and N only for
        /// their custom selections. A missing control ends the method, so the controls after it are
        /// left unchanged.
        /// </summary>
        public override void SetControlEnable()
        {
            if (this._receiverCard == null || this.PMN == null)
            {
                return;
            }


            NovaNumberField lineStartTimeControl = ExpandHelper.FindFrequencyControl("LineStartTime", FreqyencyGroupEnum.Chip) as NovaNumberField;
            // The limit is the blank time divided by the dclk unit cycle, rounded up. For example,
            // 100 / 8 = 12.5 gives 13.
            int maxLineStartTime = (int)Math.Ceiling((double)this._receiverCard.ConstData.DecodeParamCBB.BlankTime / (int)this._receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
            if (lineStartTimeControl != null)
            {
                lineStartTimeControl.SetControlMaxValue(maxLineStartTime);
            }

            NovaNumberField customRefreshRateControl = ExpandHelper.FindFrequencyControl("CustomRefreshRate", FreqyencyGroupEnum.Chip) as NovaNumberField;
            if (customRefreshRateControl == null || this.PartNumPerRef == null)
            {
                return;
            }

            bool isEnabled = this.PartNumPerRef.Key == 6;
            customRefreshRateControl.SetControlEnableValue(isEnabled);

            NovaNumberField pControl = ExpandHelper.FindFrequencyControl("P", FreqyencyGroupEnum.Chip) as NovaNumberField;
            if (pControl == null)
            {
                return;
            }

            NovaNumberField mControl = ExpandHelper.FindFrequencyControl("M", FreqyencyGroupEnum.Chip) as NovaNumberField;
            if (mControl == null)
            {
                return;
            }

            NovaComboBox nControl = ExpandHelper.FindFrequencyControl("N", FreqyencyGroupEnum.Chip) as NovaComboBox;
            if (nControl == null)
            {
                return;
            }

            // P, M and N are editable only while the custom ratio, Value 255, is selected.
            // Otherwise SavePMN fills them from the table.
            bool pmnEnable = Convert.ToInt32(this.PMN.Value) == 255;
            pControl.SetControlEnableValue(pmnEnable);
            mControl.SetControlEnableValue(pmnEnable);
            nControl.SetControlEnableValue(pmnEnable);
        }

        /// <summary>
        /// Rebuilds both lists so their custom labels are re-translated, then reselects the same
        /// Keys. The selection is assigned to the backing fields directly, so no register write or
        /// recalculation runs.
        /// </summary>
        public override void UpdateLanguage()
        {
            if (this._partNumPerRef == null || this.pMN == null || this.PartNumPerRef_ItemSourse == null || this.PMN_ItemSourse == null)
            {
                return;
            }

            this.InitPartNumPerRefList();
            this._partNumPerRef = this.PartNumPerRef_ItemSourse.FirstOrDefault(x => x.Key == this._partNumPerRef.Key);
            this.RaisePropertyChanged("PartNumPerRef");

            this.InitPMNList();
            this.pMN = this.PMN_ItemSourse.FirstOrDefault(x => x.Key == this.pMN.Key);
            this.RaisePropertyChanged("PMN");
        }
    }
}
