/*
 * Backs the advanced frequency panel for one LED driver chip. It reads chip register bit fields
 * into bindable properties and writes user changes back into two copies of the same registers. It
 * also recomputes derived figures such as refresh rate, brightness efficiency and the GCLK
 * frequency. Most setters follow one path: store the value, raise the change notification, write
 * the field into both the register list given to Init and the receiver card's ChipRegisterGroups,
 * then call UpdateCapability. UpdateCapability runs the calculator and re-marks out-of-range
 * controls. While _isInitial is set, register writes and recalculation are skipped. UI controls
 * are found by name through ExpandHelper, and a lookup that returns null is skipped.
 */
namespace Chip_MBS7264_ND_Pro.SupportFrequency
{
    using Chip_MBS7264_ND_Pro.Capability.SupportFrequencyV2_1;
    using Chip_MBS7264_ND_Pro.CommonClass;
    using ChipCommon.Attributes;
    using Common.Log;
    using Nova.PDLayer.Plugins.ChipCommon;
    using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
    using Nova.PDLayer.Plugins.ChipCommon.Helper;
    using Nova.SampleFrameWork.Log;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows;

    /// <summary>
    /// Derives from Chip_CapabilityBase, which supplies _receiverCard, RaisePropertyChanged,
    /// CapParamChangeComplete, the row timing properties and UpdateReceiverCardToUIParam used
    /// below. An instance is built, then loaded through Init with its register list, and finally
    /// released with ClearReferences, which also detaches the static language handler.
    /// </summary>
    [ChipChild("Chip_MBS7264_ND_Pro.UC_7264Drive")]
    public class Chip_MBS7264_ND_Capability : Chip_CapabilityBase
    {
        /// <remarks />
        public ChipCommon.Model.AddFrequencyModel FrequencyModel { get; set; }

        /// <summary>
        /// Item lists bound to combo boxes. The gray depth choices 13 to 16 and the part numbers 1,
        /// 2, 4, 8 are filled only when Init runs with isFirst set, so they stay null until then.
        /// </summary>
        private ObservableCollection<int> grayDepth_ItemSourse;

        private int grayDepth;

        private ObservableCollection<int> partNumPerRef_ItemSourse;

        /// <summary>
        /// Holds a percentage rounded to two decimals. UpdateCapability fills it from
        /// CapabilityParam.BrightEfficiency times 100, and SetControlRed marks values outside (0,
        /// 100] as errors.
        /// </summary>
        private decimal brightEfficiency;
        private ObservableCollection<ChipCommon.Model.KeyAndValue> dclkDclock_ItemSourse;

        private ChipCommon.Model.KeyAndValue dclkDclock;

        private ObservableCollection<int> dclkPhase_ItemSourse;

        /// <summary>
        /// Is 0 or 1 and mirrors bit 12 of register group 2 on the colour channels. While it is 1,
        /// the displayed GrayDepth is one above the depth actually encoded in the registers, as
        /// SaveGrayDepth shows.
        /// </summary>
        private int grayEnable;

        /// <summary>
        /// framePro and frameUltra mirror bits 12 and 13 of group 2's V channel. InitParamUI
        /// assigns these backing fields directly, so loading them does not rerun the register
        /// shifts in UpdateProFrameRegister.
        /// </summary>
        private bool framePro;

        private bool frameUltra;

        private bool advanceFunction;

        /// <summary>
        /// The selected PLL preset. Key 0xFF is the custom entry, which unlocks manual M, N, Div
        /// and P. Any other key loads M and N from PMNRStructTypeData and locks those fields.
        /// </summary>
        private ChipCommon.Model.KeyAndValue pMN;

        // 判断是否是3.1机芯
        private bool IsChoice3_1 = ChipCommon.ConstValue.NowSelectChipCommon is Chip_MBS7264_ND_Pro.SupportFrequencyV3_1.Chip_MBS7264_ND;

        /// <summary>
        /// The receiver
        /// </summary>
        private Nova.DMLayer.Object.ScanBoard.ReceiverCard receiver = Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance;

        /// <summary>
        /// The list given to Init, kept by reference, so writes here are seen by whoever owns the
        /// list. Fields used here: group 0 bits 3..2 hold log2 of the part number, 6..5 the gray
        /// depth code and 12..7 the scan count minus one. Group 1 V bit 13 is the custom PLL flag.
        /// Group 2 bits 10..8 hold P minus one. Group 4 bits 6..0 hold M, 11..7 hold N and 13..12
        /// hold three minus log2 Div. Group 8 bits 3..0 hold full refresh, 14..12 the refresh
        /// multiple minus one, and bit 15 the advance flag.
        /// </summary>
        private List<ChipCommon.Model.Register> _registers = null;

        /// <summary>
        /// Second copy of the same fields, in the receiver card's ChipRegisterGroups, where R, G, B
        /// and V correspond to Red, Green, Blue and VRed. Most save methods return early while this
        /// is null, which is the state after ClearReferences.
        /// </summary>
        private Nova.DMLayer.Object.ScanBoard.ReceiverCardConstData receiverConstData = Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance.ConstData;

        /// <summary>
        /// The is initial
        /// </summary>
        private bool _isInitial = false;

        /// <summary>
        /// The refresh rate
        /// </summary>
        private int refreshRate = 1920;

        /// <summary>
        /// The part number per refresh.
        /// </summary>
        private int partNumPerRef = 1;

        /// <summary>
        /// The synchronize dclk
        /// </summary>
        private int _dclkDuty = 50;

        /// <summary>
        /// The dclk phase
        /// </summary>
        private int dclkPhase = 2;

        /// <summary>
        /// The m
        /// </summary>
        private int m = 2;

        /// <summary>
        /// The n
        /// </summary>
        private int n = 5;

        /// <summary>
        /// The p
        /// </summary>
        private int p = 0;

        /// <summary>
        /// The div
        /// </summary>
        private int div = 1;
        /// <summary>
        /// The n times refresh fun
        /// </summary>
        private int nTimesRefreshFun = 1;
        /// <summary>
        /// The fullrefresh
        /// </summary>
        private int fullrefresh = 0;

        /// <summary>The _pmn_ item sourse</summary>
        private ObservableCollection<ChipCommon.Model.KeyAndValue> _pMN_ItemSourse = new ObservableCollection<ChipCommon.Model.KeyAndValue>();

        /// <summary>Initializes a new instance of the <see cref="T:System.Object" /> class. </summary>
        /// <remarks />
        public Chip_MBS7264_ND_Capability()
        {
            // UpdateLanguage is static, so its delegate compares equal across instances. Removing
            // before adding keeps repeated construction from stacking handlers on the static
            // SwitchLanguage event.
            Common.Params.ConstValue.SwitchLanguage -= UpdateLanguage;
            Common.Params.ConstValue.SwitchLanguage += UpdateLanguage;
        }

        /// <summary>
        /// Detaches the language handler and drops the references to the frequency model and the
        /// receiver card data. After this, the guarded save and update methods return early because
        /// receiverConstData is null.
        /// </summary>
        public void ClearReferences()
        {
            Common.Params.ConstValue.SwitchLanguage -= UpdateLanguage;
            FrequencyModel = null;
            receiverConstData = null;
            receiver = null;
        }

        /// <summary>
        /// Interface implementation：Indicates the capability object initialization.
        /// </summary>
        /// <param name="chipTemp">The chip temporary.</param>
        /// <param name="frequencyModel">The frequency model.</param>
        /// <param name="isFirst">The isFirst.</param>
        /// <remarks />
        public override void Init(object chipTemp, List<ChipCommon.Model.Register> regs, ChipCommon.Model.AddFrequencyModel frequencyModel, bool isFirst = true)
        {
            // Set for the whole set-up, so setters and helpers called while the item lists are
            // built skip register writes and UpdateCapability. It is cleared before InitParamUI,
            // so that step does write values back.
            _isInitial = true;
            // Stores the module scan count minus one, masked to six bits, in bits 12..7 of group 0
            // on all three colour channels. SetScanCountToRegister targets the same field.
            // Example: scan type 16 stores 15.
            var ModuleScanType = (byte)receiver.ConstData.CabinetConstructionInfo.ModuleScanType;
            receiver.ConstData.ChipRegisterGroups[0].Red = receiver.ConstData.ChipRegisterGroups[0].Red.SetBitsValue(12, 7, (uint)(((ushort)(ModuleScanType - 1)) & 0x3F));
            receiver.ConstData.ChipRegisterGroups[0].Green = receiver.ConstData.ChipRegisterGroups[0].Green.SetBitsValue(12, 7, (uint)(((ushort)(ModuleScanType - 1)) & 0x3F));
            receiver.ConstData.ChipRegisterGroups[0].Blue = receiver.ConstData.ChipRegisterGroups[0].Blue.SetBitsValue(12, 7, (uint)(((ushort)(ModuleScanType - 1)) & 0x3F));

            // Keeps the caller's list and copies all of it into the base receiver card data before
            // anything reads the register groups, so InitParamUI later reads the list's values.
            _registers = regs;
            SyncRegisterDataToReceiverCard(this._receiverCard.ConstData);
            FrequencyModel = frequencyModel;
            receiverConstData = this.receiver.ConstData;
            // Replaces SixthConfigRegister with a new three-element array, whose entries start at
            // zero, on every Init.
            this.receiver.Scanboard02Info.SixthConfigRegister = new short[3];
            // The item lists are built only on the first call. Later calls with isFirst false
            // reuse the existing lists and skip loading the default registers.
            if (isFirst)
            {
                GrayDepth_ItemSourse = new ObservableCollection<int>()
                                           {
                                               13, 14, 15, 16
                                           };
                PartNumPerRef_ItemSourse = new ObservableCollection<int>()
                                               {
                                                    1, 2, 4, 8
                                               };
                InitDclkItemList();
                InitDclkPhaseItemList();
                
                CommonFunc.Instance.GetDefaultRegister(receiverConstData);
            }
            _isInitial = false;

            // Order matters here. InitParamUI selects DclkClock from its item list, InitPMNList
            // needs that clock, and InitGclkStr needs the PMN list. Only after that are the values
            // saved and the derived figures recomputed.
            this.InitParamUI();
            InitPMNList();
            InitGclkStr();
            SaveUIParamToReceiverCard();

            this.UpdateCapability();
        }

        /// <summary>The init gclk str.</summary>
        /// <remarks />
        private void InitGclkStr()
        {
            // Returns when the card, the PMN list or the register list is missing, or when the
            // list is empty.
            if (!(_receiverCard != null && PMN_ItemSourse != null && _registers != null) || !(_registers.Count > 0))
            {
                return;
            }

            // Rebuilds the PLL ratio from groups 4 and 2. M / N divides two byte values, so it is
            // an integer quotient before Div and P are applied. Example: M 60, N 4, Div field 3
            // (Div 1) and P field 0 (P 1) give 15 / 1 / 1 = 15.
            var M = (byte)_registers[4].R.GetBitsValue(6, 0);
            var N = (byte)_registers[4].R.GetBitsValue(11, 7);
            var Div = (byte)Math.Pow(2.0, 3 - (_registers[4].R.GetBitsValue(13, 12)));
            var P = (byte)(_registers[2].R.GetBitsValue(10, 8) + 1);
            var freq = Math.Round((M / N) / Div / P * 1d);

            // When the custom flag in group 1's V bit 13 is set, the last entry is taken;
            // InitPMNList appends the 0xFF entry after the presets. Otherwise the computed ratio
            // is matched against the keys, falling back to that last entry.
            uint isperfect = _registers[1].V.GetBitsValue(13, 13);
            if (isperfect == 1)
            {
                PMN = PMN_ItemSourse.LastOrDefault();
            }
            else
            {
                PMN = PMN_ItemSourse.FirstOrDefault(x => ChipCommon.Helper.WriteRegisterHelper.Equals((double)x.Key, freq, 1e-10)) ?? PMN_ItemSourse.LastOrDefault();
            }

            // A custom selection shows the frequency computed by GetGclkRate. A preset shows its
            // key with an MHz suffix, for example "15MHz".
            if (PMN.Key == 255)
            {
                GclkClockstr = GetGclkRate();
            }
            else 
            {
              GclkClockstr = PMN.Key.ToString() + "MHz";   
            }
        }

        /// <summary>The update language.</summary>
        /// <remarks />
        private static void UpdateLanguage()
        {
            // Only for modules with a non-zero ModuleDriverTypePro does the GradientTransTime
            // control take its title, tooltip and description from the chip_FirstDarkTime
            // resource. This also runs at the end of UpdateDecodeParamRange.
            if (Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleDriverTypePro != 0)
            {
                var fegNumControl = ExpandHelper.FindFrequencyControl("GradientTransTime", ChipCommon.Enums.FreqyencyGroupEnum.Advance) as Common.Controls.NovaNumberField;
                if (fegNumControl != null)
                {
                    fegNumControl.Title = LangStrResource.ModeBase.GetLangStrEx("第一行偏暗补偿时间：", "chip_FirstDarkTime");
                    fegNumControl.ToolTip = LangStrResource.ModeBase.GetLangStrEx("第一行偏暗补偿时间：", "chip_FirstDarkTime");
                    fegNumControl.NumberFieldDesc = LangStrResource.ModeBase.GetLangStrEx("第一行偏暗补偿时间：", "chip_FirstDarkTime");   
                }
            }
        }

        /// <summary>
        /// The save self test
        /// </summary>
        /// <param name="value">The value.</param>
        private void SaveSelfTest(uint value)
        {
            // Writes the custom PLL flag into bit 13 of group 1's VRed. When the list has at least
            // two entries, it also writes the same bit of _registers[1].V, which is the copy
            // InitGclkStr reads back.
            this._receiverCard.ConstData.ChipRegisterGroups[1].VRed = this._receiverCard.ConstData.ChipRegisterGroups[1].VRed.SetBitsValue(13, 13, value);
            if (_registers != null && _registers.Count > 1)
            {
                _registers[1].V = _registers[1].V.SetBitsValue(13, 13, value);
            }
        }    

        /// <summary>
        /// 根据M、N、Div、P计算GCLK频率字符串，并记录目标GCLK
        /// </summary>
        private string GetGclkRate()
        {
            // Returns "0MHz" when there is no data object or no selected clock. Any exception
            // while reading the registers, such as from a short or null list, gives the same
            // result.
            if (receiverConstData == null || DclkClock == null)
            {
                return "0MHz";
            }

            try
            {
                // DclkClock.Key is a cycle count, and 125 divided by it is the figure shown in the
                // DCLK list, so Cycle is that figure in MHz. Example: Key 10 gives 12.5.
                float Cycle = 125f / DclkClock.Key;//dclk周期
                var st_m = (byte)this._registers[4].R.GetBitsValue(6, 0);//M

                var st_n = (byte)this._registers[4].R.GetBitsValue(11, 7);//N

                byte div = (byte)Math.Pow(2, (3 - this._registers[4].R.GetBitsValue(13, 12)));//div

                int sta_p = (byte)(this._registers[2].R.GetBitsValue(10, 8) + 1);//P

                // Divides in double here, rounds the ratio to two places, then scales it by the
                // clock and stores the product as TargetGclk. Example: M 60, N 4, Div 1, P 1 and
                // Key 10 give 15 × 12.5, shown as 187.50MHz.
                double gclkFeq = Math.Round((double)(st_m / (st_n * div * sta_p * 1d)), 2);
                this._receiverCard.ConstData.CapabilityParam.TargetGclk = (float)gclkFeq * Cycle;
                return ((double)gclkFeq * Cycle).ToString("F2") + "MHz";
            }
            catch (Exception)
            {
                return "0MHz";
            }
        }

        /// <summary>
        /// The initialize fegNum item list
        /// </summary>
        private void InitDclkItemList()
        {
            // 显示4.03MHz~17.86MHz的选项
            byte maxCycle = 7;
            // Walks cycle counts from 31 down to 7, so frequencies rise from 125/31 to 125/7. An
            // entry is skipped when its two-decimal text repeats an earlier one. Key and Value
            // both hold the cycle count, not the frequency.
            byte minCycle = 31;
            List<ChipCommon.Model.KeyAndValue> keyAndValueList = new List<ChipCommon.Model.KeyAndValue>();
            List<string> keyAndValueList1 = new List<string>();
            for (int cycle = minCycle; cycle >= maxCycle; cycle--)
            {
                float num = 125f / (cycle * 1f);
                string freq = num.ToString("f2");
                if (!keyAndValueList1.Contains(freq))
                {
                    keyAndValueList.Add(new ChipCommon.Model.KeyAndValue
                                        {
                                            Key = cycle,
                                            Value = (uint)cycle,
                                            DispalyName = freq + " MHz"
                                        });
                    keyAndValueList1.Add(freq); 
                }
            }

            DclkClock_ItemSourse = new ObservableCollection<ChipCommon.Model.KeyAndValue>(keyAndValueList);
        }

        /// <summary>
        /// The initialize dclkPhaseItemList item list
        /// </summary>
        private void InitDclkPhaseItemList()
        {
            List<int> list = new List<int>();
            // The phase choices are the integers 0 to 36 inclusive, 37 entries.
            for (int i = 0; i <= 36; i++)
            {
                list.Add(i);
            }

            DclkPahse_ItemSourse = new ObservableCollection<int>(list);
        }

        /// <summary>
        /// Gets or sets the refresh rate.
        /// </summary>
        /// <value>
        /// The refresh rate.
        /// </value>
        public int RefreshRate
        {
            get
            {
                return this.refreshRate;
            }

            set
            {
                this.refreshRate = value;
                this.RaisePropertyChanged("RefreshRate");
            }
        }

        /// <summary>
        /// Gets or sets the gray depth item sourse
        /// </summary>
        public ObservableCollection<int> GrayDepth_ItemSourse
        {
            get
            {
                return this.grayDepth_ItemSourse;
            }

            set
            {
                this.grayDepth_ItemSourse = value;
                this.RaisePropertyChanged("GrayDepth_ItemSourse");
            }
        }

        /// <summary>
        /// Gets or sets the gray depth. 
        /// </summary>
        /// <value>
        /// The gray depth.
        /// </value>
        /// <remarks />
        public int GrayDepth
        {
            get
            {
                return this.grayDepth;
            }

            set
            {
                // UI updates run first, then the register write, then base UI values are pulled
                // and everything is recomputed. UpdateGrayEnable calls this setter to step the
                // depth by one.
                if (this.grayDepth == value)
                {
                    return;
                }

                this.grayDepth = value;

                UpdateGrayDepth(this.grayDepth);
                
                UpdateFrameStatus();
                this.RaisePropertyChanged("GrayDepth");
                
                SaveGrayDepth();
                this.UpdateReceiverCardToUIParam();
                this.UpdateCapability();
            }
        }

        /// <summary>
        /// The save gray depth
        /// </summary>
        private void SaveGrayDepth()
        {
            if (!(receiverConstData != null && !_isInitial && _registers != null))
            {
                return;
            }

            // Clamps the stored depth to 13..16. No further GrayDepth notification is raised after
            // the clamp.
            if (grayDepth < 13)
            {
                grayDepth = 13;
            }

            if (grayDepth > 16)
            {
                grayDepth = 16;
            }

            var depth = this.grayDepth;

            // With gray enable on, the registers encode one step less than the displayed depth.
            // The code is 3 minus (depth minus 13), so 13 gives 3 and 16 gives 0. Example: a
            // displayed 16 with gray enable gives depth 15 and code 1. CapabilityParam.GrayDepth
            // keeps the displayed value.
            if (this.GrayEnable > 0)
            {
                depth--;
            }

            _registers[0].R = _registers[0].R.SetBitsValue(6, 5, (byte)(3 - (depth - 13)));
            _registers[0].G = _registers[0].G.SetBitsValue(6, 5, (byte)(3 - (depth - 13)));
            _registers[0].B = _registers[0].B.SetBitsValue(6, 5, (byte)(3 - (depth - 13)));
            _registers[0].V = _registers[0].V.SetBitsValue(6, 5, (byte)(3 - (depth - 13)));

            // The same code goes to all four channels here, including VRed. UpdateProFrameRegister
            // later reads that VRed copy to restore the depth once the frame modes are off.
            receiverConstData.ChipRegisterGroups[0].Red = receiverConstData.ChipRegisterGroups[0].Red.SetBitsValue(6, 5, (byte)(3 - (depth - 13)));
            receiverConstData.ChipRegisterGroups[0].Green = receiverConstData.ChipRegisterGroups[0].Green.SetBitsValue(6, 5, (byte)(3 - (depth - 13)));
            receiverConstData.ChipRegisterGroups[0].Blue = receiverConstData.ChipRegisterGroups[0].Blue.SetBitsValue(6, 5, (byte)(3 - (depth - 13)));
            receiverConstData.ChipRegisterGroups[0].VRed = receiverConstData.ChipRegisterGroups[0].VRed.SetBitsValue(6, 5, (byte)(3 - (depth - 13)));
            this.receiverConstData.CapabilityParam.GrayDepth = (uint)this.grayDepth;
        }

        /// <summary>
        /// Gets or sets the part number per refresh item sourse.
        /// </summary>
        /// <value>
        /// The part number per refresh item sourse.
        /// </value>
        /// <remarks />
        public ObservableCollection<int> PartNumPerRef_ItemSourse
        {
            get
            {
                return this.partNumPerRef_ItemSourse;
            }

            set
            {
                this.partNumPerRef_ItemSourse = value;
                this.RaisePropertyChanged("PartNumPerRef_ItemSourse");
            }
        }

        /// <summary>
        /// Gets or sets the part number per refresh.
        /// </summary>
        /// <value>
        /// The part number per refresh.
        /// </value>
        /// <remarks />
        public int PartNumPerRef
        {
            get
            {
                return this.partNumPerRef;
            }

            set
            {
                // UpdateFrameStatus runs before the register write, so the frame check boxes are
                // judged on the new part number.
                if (this.partNumPerRef == value)
                {
                    return;
                }

                this.partNumPerRef = value;
                this.RaisePropertyChanged("PartNumPerRef");
                UpdateFrameStatus();
                this.savePartNum(this.partNumPerRef);
                  this.UpdateCapability();
            }
        }

        private void savePartNum(int partNumPerRef)
        {
            if (!(receiverConstData != null && !_isInitial && _registers != null))
            {
                return;
            }

            // The register stores log2 of the part number: 1 gives 0, 2 gives 1, 4 gives 2 and 8
            // gives 3. A value that is not a power of two is truncated by the cast, so 3 stores 1.
            // SubFields keeps the plain number.
            this.receiverConstData.CapabilityParam.SubFields = (byte)partNumPerRef;
            _registers[0].R = _registers[0].R.SetBitsValue(3, 2, (uint)Math.Log(partNumPerRef, 2));
            _registers[0].G = _registers[0].G.SetBitsValue(3, 2, (uint)Math.Log(partNumPerRef, 2));
            _registers[0].B = _registers[0].B.SetBitsValue(3, 2, (uint)Math.Log(partNumPerRef, 2));
            _registers[0].V = _registers[0].V.SetBitsValue(3, 2, (uint)Math.Log(partNumPerRef, 2));

            this.receiverConstData.ChipRegisterGroups[0].Red = this.receiverConstData.ChipRegisterGroups[0].Red.SetBitsValue(3, 2, (uint)Math.Log(partNumPerRef, 2));
            this.receiverConstData.ChipRegisterGroups[0].Green = this.receiverConstData.ChipRegisterGroups[0].Green.SetBitsValue(3, 2, (uint)Math.Log(partNumPerRef, 2));
            this.receiverConstData.ChipRegisterGroups[0].Blue = this.receiverConstData.ChipRegisterGroups[0].Blue.SetBitsValue(3, 2, (uint)Math.Log(partNumPerRef, 2));
            this.receiverConstData.ChipRegisterGroups[0].VRed = this.receiverConstData.ChipRegisterGroups[0].VRed.SetBitsValue(3, 2, (uint)Math.Log(partNumPerRef, 2));
        }

        /// <summary>
        /// Gets or sets the bright efficiency.
        /// </summary>
        /// <value>
        /// The bright efficiency.
        /// </value>
        /// <remarks />
        public decimal BrightEfficiency
        {
            get
            {
                return this.brightEfficiency;
            }

            set
            {
                // Rounds to two decimals by formatting and reparsing through float, so 87.456
                // becomes 87.46. There is no equality check, so every assignment, including the
                // one in each UpdateCapability run, raises the change and calls
                // CapParamChangeComplete.
                this.brightEfficiency = (decimal)float.Parse(value.ToString("f2"));
                this.RaisePropertyChanged("BrightEfficiency");
                this.CapParamChangeComplete(ChipCommon.Enums.ReceiverParamEnum.BrightEfficiency, (Common.Public.Enums.MessengerToken)19);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [line0 col3 empty].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [line0 col3 empty]; otherwise, <c>false</c>.
        /// </value>
        /// <remarks />
        public int Line0Col3Empty { get; set; }

        /// <summary>
        /// Gets or sets the fegNum item sourse.
        /// </summary>
        /// <value>
        /// The fegNum item sourse.
        /// </value>
        /// <remarks />
        public ObservableCollection<ChipCommon.Model.KeyAndValue> DclkClock_ItemSourse
        {
            get
            {
                return this.dclkDclock_ItemSourse;
            }

            set
            {
                this.dclkDclock_ItemSourse = value;
                this.RaisePropertyChanged("DclkClock_ItemSourse");
            }
        }

        /// <summary>
        /// Gets or sets the FEG number.
        /// </summary>
        /// <value>
        /// The FEG number.
        /// </value>
        /// <remarks />
        public ChipCommon.Model.KeyAndValue DclkClock
        {
            get
            {
                return this.dclkDclock;
            }

            set
            {
                // A null value or a missing list leaves the selection as it was. Otherwise the
                // list's own item with the same Key is stored, so a key that is not in the list
                // stores null.
                if (value == null || DclkClock_ItemSourse == null)
                {
                    return;
                }

                this.dclkDclock = this.DclkClock_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                this.RaisePropertyChanged("DclkClock");
                // After the cycle count is stored, the PMN list is rebuilt and the preset is
                // chosen again, because the preset ranges in InitPMNList depend on the clock.
                SaveDclk();
                InitPMNList();
                InitGclkStr();
                this.UpdateCapability();
                this.CapParamChangeComplete(ChipCommon.Enums.ReceiverParamEnum.DclkUnitCycle, (Common.Public.Enums.MessengerToken)19);
            }
        }

        /// <summary>
        /// Gets or sets the dclk pahse item sourse.
        /// </summary>
        /// <value>
        /// The dclk pahse item sourse.
        /// </value>
        /// <remarks />
        public ObservableCollection<int> DclkPahse_ItemSourse
        {
            get
            {
                return this.dclkPhase_ItemSourse;
            }

            set
            {
                this.dclkPhase_ItemSourse = value;
                this.RaisePropertyChanged("DclkPahse_ItemSourse");
            }
        }

        /// <summary>
        /// Gets or sets the dclk pahse.
        /// </summary>
        /// <value>
        /// The dclk pahse.
        /// </value>
        /// <remarks />
        public int DclkPahse
        {
            get
            {
                return this.dclkPhase;
            }

            set
            {
                if (this.dclkPhase == value)
                {
                    return;
                }

                this.dclkPhase = value;
                this.RaisePropertyChanged("DclkPahse");
                // Phase and duty changes write only CapabilityParam fields and do not run
                // UpdateCapability here; they report through CapParamChangeComplete instead.
                SaveDclkPhase();
                this.CapParamChangeComplete(ChipCommon.Enums.ReceiverParamEnum.DclkPhase, (Common.Public.Enums.MessengerToken)20);
            }
        }

        /// <summary>
        /// Gets or sets the synchronize dclk.
        /// </summary>
        /// <value>
        /// The synchronize dclk.
        /// </value>
        /// <remarks />
        public int DclkDuty
        {
            get
            {
                return this._dclkDuty;
            }

            set
            {
                if (this._dclkDuty == value)
                {
                    return;
                }

                this._dclkDuty = value;
                this.RaisePropertyChanged("DclkDuty");
                SaveDclkDuty();
                this.CapParamChangeComplete(ChipCommon.Enums.ReceiverParamEnum.DclkHighRatio, (Common.Public.Enums.MessengerToken)20);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [line1 col3 empty].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [line1 col3 empty]; otherwise, <c>false</c>.
        /// </value>
        /// <remarks />
        public int Line1Col3Empty { get; set; }

        /// <summary>
        /// Gets or sets the M.
        /// </summary>
        /// <value>
        /// The M.
        /// </value>
        /// <remarks />
        public int M
        {
            get
            {
                return this.m;
            }

            set
            {
                if (this.m == value)
                {
                    return;
                }

                this.m = value;
                this.RaisePropertyChanged("M");
                // M, N and P each write their own field and recompute at once.
                // UpdatePllNumControlState sets all four PLL values in a row, so the calculator
                // runs once for each value that changes.
                SaveM();
                UpdateCapability();
            }
        }

        /// <summary>
        /// The save m
        /// </summary>
        private void SaveM()
        {
            if (!(receiverConstData != null && !_isInitial && _registers != null))
            {
                return;
            }

            // M takes bits 6..0 of group 4, so 0 to 127. Only Red, Green and Blue are written, in
            // both copies; VRed is left alone.
            receiverConstData.ChipRegisterGroups[4].Red = receiverConstData.ChipRegisterGroups[4].Red.SetBitsValue(6, 0, (byte)M);
            receiverConstData.ChipRegisterGroups[4].Green = receiverConstData.ChipRegisterGroups[4].Green.SetBitsValue(6, 0, (byte)M);
            receiverConstData.ChipRegisterGroups[4].Blue = receiverConstData.ChipRegisterGroups[4].Blue.SetBitsValue(6, 0, (byte)M);
            this.receiverConstData.CapabilityParam.GclkFreqM = (byte)M;

            _registers[4].R = _registers[4].R.SetBitsValue(6, 0, (byte)M);
            _registers[4].G = _registers[4].G.SetBitsValue(6, 0, (byte)M);
            _registers[4].B = _registers[4].B.SetBitsValue(6, 0, (byte)M);
        }

        /// <summary>
        /// The save mnp
        /// </summary>
        private void SaveMnp()
        {
            if (!(receiverConstData != null && !_isInitial && _registers != null))
            {
                return;
            }

            // Writes M, N and P together in one pass, the same fields that SaveM, SaveN and SaveP
            // write one at a time. SaveUIParamToReceiverCard uses it to push the current values.
            this.receiverConstData.ChipRegisterGroups[4].Red = this.receiverConstData.ChipRegisterGroups[4].Red.SetBitsValue(6, 0, (byte)M);
            this.receiverConstData.ChipRegisterGroups[4].Green = this.receiverConstData.ChipRegisterGroups[4].Green.SetBitsValue(6, 0, (byte)M);
            this.receiverConstData.ChipRegisterGroups[4].Blue = this.receiverConstData.ChipRegisterGroups[4].Blue.SetBitsValue(6, 0, (byte)M);
            this.receiverConstData.CapabilityParam.GclkFreqM = (byte)M;
            _registers[4].R = _registers[4].R.SetBitsValue(6, 0, (byte)M);
            _registers[4].G = _registers[4].G.SetBitsValue(6, 0, (byte)M);
            _registers[4].B = _registers[4].B.SetBitsValue(6, 0, (byte)M);

            this.receiverConstData.ChipRegisterGroups[4].Red = this.receiverConstData.ChipRegisterGroups[4].Red.SetBitsValue(11, 7, (byte)N);
            this.receiverConstData.ChipRegisterGroups[4].Green = this.receiverConstData.ChipRegisterGroups[4].Green.SetBitsValue(11, 7, (byte)N);
            this.receiverConstData.ChipRegisterGroups[4].Blue = this.receiverConstData.ChipRegisterGroups[4].Blue.SetBitsValue(11, 7, (byte)N);

            _registers[4].R = _registers[4].R.SetBitsValue(11, 7, (byte)N);
            _registers[4].G = _registers[4].G.SetBitsValue(11, 7, (byte)N);
            _registers[4].B = _registers[4].B.SetBitsValue(11, 7, (byte)N);
            this.receiverConstData.CapabilityParam.GclkFreqN = (byte)N;

            this.receiverConstData.ChipRegisterGroups[2].Red = this.receiverConstData.ChipRegisterGroups[2].Red.SetBitsValue(10, 8, (byte)(P - 1));
            this.receiverConstData.ChipRegisterGroups[2].Green = this.receiverConstData.ChipRegisterGroups[2].Green.SetBitsValue(10, 8, (byte)(P - 1));
            this.receiverConstData.ChipRegisterGroups[2].Blue = this.receiverConstData.ChipRegisterGroups[2].Blue.SetBitsValue(10, 8, (byte)(P - 1));

            _registers[2].R = _registers[2].R.SetBitsValue(10, 8, (byte)(P - 1));
            _registers[2].G = _registers[2].G.SetBitsValue(10, 8, (byte)(P - 1));
            _registers[2].B = _registers[2].B.SetBitsValue(10, 8, (byte)(P - 1));
            this.receiverConstData.CapabilityParam.GclkFreqP = (byte)this.P;
        }

        /// <summary>
        /// Gets or sets the n.
        /// </summary>
        /// <value>
        /// The n.
        /// </value>
        /// <remarks />
        public int N
        {
            get
            {
                return this.n;
            }

            set
            {
                if (this.n == value)
                {
                    return;
                }

                this.n = value;
                this.RaisePropertyChanged("N");
                SaveN();
                this.UpdateCapability();
            }
        }

        /// <summary>
        /// The save n
        /// </summary>
        private void SaveN()
        {
            if (!(receiverConstData != null && !_isInitial && _registers != null))
            {
                return;
            }

            // N takes bits 11..7, five bits, so 0 to 31.
            this.receiverConstData.ChipRegisterGroups[4].Red = this.receiverConstData.ChipRegisterGroups[4].Red.SetBitsValue(11, 7, (byte)N);
            this.receiverConstData.ChipRegisterGroups[4].Green = this.receiverConstData.ChipRegisterGroups[4].Green.SetBitsValue(11, 7, (byte)N);
            this.receiverConstData.ChipRegisterGroups[4].Blue = this.receiverConstData.ChipRegisterGroups[4].Blue.SetBitsValue(11, 7, (byte)N);
            _registers[4].R = _registers[4].R.SetBitsValue(11, 7, (byte)N);
            _registers[4].G = _registers[4].G.SetBitsValue(11, 7, (byte)N);
            _registers[4].B = _registers[4].B.SetBitsValue(11, 7, (byte)N);
            this.receiverConstData.CapabilityParam.GclkFreqN = (byte)this.N;
        }

        /// <summary>
        /// Gets or sets the p.
        /// </summary>
        /// <value>
        /// The p.
        /// </value>
        /// <remarks />
        public int P
        {
            get
            {
                return this.p;
            }

            set
            {
                if (value == this.p)
                {
                    return;
                }

                this.p = value;
                this.RaisePropertyChanged("P");
                SaveP();
                this.UpdateCapability();
            }
        }

        /// <summary>
        /// The save p
        /// </summary>
        private void SaveP()
        {
            if (!(receiverConstData != null && !_isInitial && _registers != null))
            {
                return;
            }

            // The field holds P minus one in three bits, so P from 1 to 8 maps to 0 to 7.
            // InitParamUI and the PLL readers add the one back.
            this.receiverConstData.ChipRegisterGroups[2].Red = this.receiverConstData.ChipRegisterGroups[2].Red.SetBitsValue(10, 8, (byte)(P - 1));
            this.receiverConstData.ChipRegisterGroups[2].Green = this.receiverConstData.ChipRegisterGroups[2].Green.SetBitsValue(10, 8, (byte)(P - 1));
            this.receiverConstData.ChipRegisterGroups[2].Blue = this.receiverConstData.ChipRegisterGroups[2].Blue.SetBitsValue(10, 8, (byte)(P - 1));
            _registers[2].R = _registers[2].R.SetBitsValue(10, 8, (byte)(P - 1));
            _registers[2].G = _registers[2].G.SetBitsValue(10, 8, (byte)(P - 1));
            _registers[2].B = _registers[2].B.SetBitsValue(10, 8, (byte)(P - 1));
            this.receiverConstData.CapabilityParam.GclkFreqP = (byte)this.P;
        }

        /// <summary>
        /// Gets or sets the div.
        /// </summary>
        /// <value>
        /// The div.
        /// </value>
        /// <remarks />
        public int Div
        {
            get
            {
                return this.div;
            }

            set
            {
                if (value == this.div)
                {
                    return;
                }

                // A value outside 1, 2, 4, 8 makes FirstOrDefault return 0, which is then stored
                // as the divider.
                this.div = this.Div_ItemSourse.FirstOrDefault(x => value == x);
                this.RaisePropertyChanged("Div");
                SaveDiv();
                this.UpdateCapability();
            }
        }

        /// <summary>
        /// The save div
        /// </summary>
        private void SaveDiv()
        {
            if (!(receiverConstData != null && !_isInitial && _registers != null))
            {
                return;
            }

            // The two-bit field holds 3 minus log2 Div: Div 1 gives 3, 2 gives 2, 4 gives 1 and 8
            // gives 0. Readers invert it with 2 to the power of (3 minus field).
            byte addvalue = (byte)(3 - Math.Log(this.Div, 2));
            this.receiverConstData.ChipRegisterGroups[4].Red = this.receiverConstData.ChipRegisterGroups[4].Red.SetBitsValue(13, 12, addvalue);
            this.receiverConstData.ChipRegisterGroups[4].Green = this.receiverConstData.ChipRegisterGroups[4].Green.SetBitsValue(13, 12, addvalue);
            this.receiverConstData.ChipRegisterGroups[4].Blue = this.receiverConstData.ChipRegisterGroups[4].Blue.SetBitsValue(13, 12, addvalue);
            _registers[4].R = _registers[4].R.SetBitsValue(13, 12, addvalue);
            _registers[4].G = _registers[4].G.SetBitsValue(13, 12, addvalue);
            _registers[4].B = _registers[4].B.SetBitsValue(13, 12, addvalue);
            this.receiverConstData.CapabilityParam.GclkFreqDIV = (byte)this.Div;
        }

        public ObservableCollection<int> Div_ItemSourse
        {
            get
            {
                // Each get builds a new collection holding 1, 2, 4, 8 and stores it in the private
                // property before returning it.
                div_ItemSourse = new ObservableCollection<int>()
                                    {
                                        1, 2, 4, 8
                                    };

                return div_ItemSourse;
            }

            set
            {
                div_ItemSourse = value;
            }
        }

        private ObservableCollection<int> div_ItemSourse
        {
            get;
            set;
        }


        /// <summary>
        /// Gets or sets the gray enable.
        /// </summary>
        /// <value>
        /// The gray enable.
        /// </value>
        /// <remarks />
        public int GrayEnable
        {
            get
            {
                return this.grayEnable;
            }

            set
            {
                if (value == this.grayEnable)
                {
                    return;
                }

                this.grayEnable = value;
                // UpdateGrayEnable may step GrayDepth through its setter, which already sees the
                // new grayEnable, so SaveGrayDepth applies the minus-one rule. Example: depth 15
                // (code 1) with enable turned on shows 16, saves as 15, and the code stays 1.
                this.UpdateGrayEnable(this.grayEnable);
                SaveGray();
                this.UpdateCapability();
                this.RaisePropertyChanged("GrayEnable");
            }
        }

        /// <summary>
        /// The save gray
        /// </summary>
        private void SaveGray()
        {
            if (!(receiverConstData != null && !_isInitial && _registers != null))
            {
                return;
            }

            // Gray enable is bit 12 of group 2 on Red, Green and Blue. Bit 12 of the V channel is
            // the FramePro flag, so the two share a bit position on different channels.
            var data = (uint)GrayEnable;

            this.receiverConstData.ChipRegisterGroups[2].Red = this.receiverConstData.ChipRegisterGroups[2].Red.SetBitsValue(12, 12, data);
            this.receiverConstData.ChipRegisterGroups[2].Green = this.receiverConstData.ChipRegisterGroups[2].Green.SetBitsValue(12, 12, data);
            this.receiverConstData.ChipRegisterGroups[2].Blue = this.receiverConstData.ChipRegisterGroups[2].Blue.SetBitsValue(12, 12, data);

            _registers[2].R = _registers[2].R.SetBitsValue(12, 12, data);
            _registers[2].G = _registers[2].G.SetBitsValue(12, 12, data);
            _registers[2].B = _registers[2].B.SetBitsValue(12, 12, data);
        }

        /// <summary>
        /// Updates the registers for the frame pro / frame ultra modes.
        /// </summary>
        private void UpdateProFrameRegister()
        {
            if (receiverConstData == null)
            {
                return;
            }

            // With either frame mode on, the part number, gray depth, refresh multiple and full
            // refresh are shifted from their current register values. With both off, they are
            // reloaded from the VRed copies, which the shift methods never write. The reload goes
            // through the public setters, so each value is saved again on all channels.
            if (this.FramePro || this.FrameUltra)
            {
                this.PerRefNumer();
                this.PreGrayDepth();
                this.PreNTimesRefreshFun();
                this.PreFullrefresh();
            }
            else
            {
                double partmep = Math.Pow(2, receiverConstData.ChipRegisterGroups[0].VRed.GetBitsValue(3, 2));
                this.PartNumPerRef = this.PartNumPerRef_ItemSourse.FirstOrDefault(x => x == partmep);
                this.GrayDepth = 16 - (int)receiverConstData.ChipRegisterGroups[0].VRed.GetBitsValue(6, 5);
                this.NTimesRefreshFun = (int)receiverConstData.ChipRegisterGroups[8].VRed.GetBitsValue(14, 12) + 1;
                this.Fullrefresh = (ushort)receiverConstData.ChipRegisterGroups[8].VRed.GetBitsValue(3, 0);
                RefreshRateAdvanceFunction = receiverConstData.ChipRegisterGroups[8].VRed.GetBitsValue(15, 15) == 1;
            }
        }

        /// <summary>
        /// Pers the reference numer.
        /// </summary>
        private void PerRefNumer()
        {
            if (!(receiverConstData != null && !_isInitial && _registers != null))
            {
                return;
            }

            // Pro halves the part number by lowering its log2 field by one, and Ultra lowers it by
            // two. Example: part 8 (field 3) becomes 4 with Pro or 2 with Ultra. The result goes
            // to the backing field, so savePartNum and its VRed write are skipped.
            var op = _registers[0].R.GetBitsValue(3, 2) - 1;
            if (FrameUltra)
            {
                op = _registers[0].R.GetBitsValue(3, 2) - 2;
            }

            _registers[0].R = _registers[0].R.SetBitsValue(3, 2, op);
            _registers[0].G = _registers[0].G.SetBitsValue(3, 2, op);
            _registers[0].B = _registers[0].B.SetBitsValue(3, 2, op);
            receiverConstData.ChipRegisterGroups[0].Red = receiverConstData.ChipRegisterGroups[0].Red.SetBitsValue(3, 2, op);
            receiverConstData.ChipRegisterGroups[0].Green = receiverConstData.ChipRegisterGroups[0].Green.SetBitsValue(3, 2, op);
            receiverConstData.ChipRegisterGroups[0].Blue = receiverConstData.ChipRegisterGroups[0].Blue.SetBitsValue(3, 2, op);

            this.partNumPerRef = (int)Math.Pow(2, op);
            this.RaisePropertyChanged("PartNumPerRef");
        }

        /// <summary>
        /// Pres the gray depth.
        /// </summary>
        private void PreGrayDepth()
        {
            if (!(receiverConstData != null && !_isInitial && _registers != null))
            {
                return;
            }

            // Pro raises the depth code by one and Ultra by two, which lowers the depth: 16 (code
            // 0) becomes 15 or 14. Only Red, Green and Blue change.
            var op = (byte)(_registers[0].R.GetBitsValue(6, 5) + 1);
            if (FrameUltra)
            {
                op = (byte)(_registers[0].R.GetBitsValue(6, 5) + 2);
            }

            _registers[0].R = _registers[0].R.SetBitsValue(6, 5, op);
            _registers[0].G = _registers[0].G.SetBitsValue(6, 5, op);
            _registers[0].B = _registers[0].B.SetBitsValue(6, 5, op);

            receiverConstData.ChipRegisterGroups[0].Red = receiverConstData.ChipRegisterGroups[0].Red.SetBitsValue(6, 5, op);
            receiverConstData.ChipRegisterGroups[0].Green = receiverConstData.ChipRegisterGroups[0].Green.SetBitsValue(6, 5, op);
            receiverConstData.ChipRegisterGroups[0].Blue = receiverConstData.ChipRegisterGroups[0].Blue.SetBitsValue(6, 5, op);

            this.grayDepth = (int)(16 - op);
            this.RaisePropertyChanged("GrayDepth");
        }

        /// <summary>
        /// Pres the n times refresh fun.
        /// </summary>
        private void PreNTimesRefreshFun()
        {
            if (!(receiverConstData != null && !_isInitial && _registers != null))
            {
                return;
            }

            ushort op;
            // If the advance flag is already on, the current multiple field plus two is used.
            // Otherwise the flag is turned on, as bit 15 on Red, Green and Blue but not VRed, and
            // 1 is used. Example: with the flag off, the field becomes 1 and NTimesRefreshFun
            // becomes 2.
            if (RefreshRateAdvanceFunction)
            {
                op = (ushort)(receiverConstData.ChipRegisterGroups[8].Red.GetBitsValue(14, 12) + 2);
            }
            else
            {
                this.advanceFunction = true;

                ushort op1 = 1;
                receiverConstData.ChipRegisterGroups[8].Red = receiverConstData.ChipRegisterGroups[8].Red.SetBitsValue(15, 15, op1);
                receiverConstData.ChipRegisterGroups[8].Green = receiverConstData.ChipRegisterGroups[8].Green.SetBitsValue(15, 15, op1);
                receiverConstData.ChipRegisterGroups[8].Blue = receiverConstData.ChipRegisterGroups[8].Blue.SetBitsValue(15, 15, op1);

                _registers[8].R = _registers[8].R.SetBitsValue(15, 15, op1);
                _registers[8].G = _registers[8].G.SetBitsValue(15, 15, op1);
                _registers[8].B = _registers[8].B.SetBitsValue(15, 15, op1);

                this.RaisePropertyChanged("RefreshRateAdvanceFunction");
                op = 1;
            }

            // Ultra replaces the value above with 7 or 3, depending on bit 15 of the list's V
            // channel, which UpdateAdvanceFunctionReg maintains. Field 7 gives a multiple of 8 and
            // field 3 a multiple of 4.
            uint F = _registers[8].V.GetBitsValue(15, 15);
            if (FrameUltra)
            {
               if (F== 1)
                {
                    op = 7;
                }
                else
                {
                    op = 3;
                    this.RaisePropertyChanged("RefreshRateAdvanceFunction");
                }
            }
            
            receiverConstData.ChipRegisterGroups[8].Red = receiverConstData.ChipRegisterGroups[8].Red.SetBitsValue(14, 12, op);
            receiverConstData.ChipRegisterGroups[8].Green = receiverConstData.ChipRegisterGroups[8].Green.SetBitsValue(14, 12, op);
            receiverConstData.ChipRegisterGroups[8].Blue = receiverConstData.ChipRegisterGroups[8].Blue.SetBitsValue(14, 12, op);

            _registers[8].R = _registers[8].R.SetBitsValue(14, 12, op);
            _registers[8].G = _registers[8].G.SetBitsValue(14, 12, op);
            _registers[8].B = _registers[8].B.SetBitsValue(14, 12, op);


            this.nTimesRefreshFun = op + 1;
            this.RaisePropertyChanged("NTimesRefreshFun");
        }

        private void PreFullrefresh()
        {
            if (!(receiverConstData != null && !_isInitial && _registers != null))
            {
                return;
            }

            // Pro halves the full refresh field and Ultra quarters it, with integer division, so 6
            // becomes 3 or 1.
            var op = (ushort)(receiverConstData.ChipRegisterGroups[8].Red.GetBitsValue(3, 0) / 2);
            if (FrameUltra)
            {
                op = (ushort)(receiverConstData.ChipRegisterGroups[8].Red.GetBitsValue(3, 0) / 4);
            }

            receiverConstData.ChipRegisterGroups[8].Red = receiverConstData.ChipRegisterGroups[8].Red.SetBitsValue(3, 0, op);
            receiverConstData.ChipRegisterGroups[8].Green = receiverConstData.ChipRegisterGroups[8].Green.SetBitsValue(3, 0, op);
            receiverConstData.ChipRegisterGroups[8].Blue = receiverConstData.ChipRegisterGroups[8].Blue.SetBitsValue(3, 0, op);

            _registers[8].R = _registers[8].R.SetBitsValue(3, 0, op);
            _registers[8].G = _registers[8].G.SetBitsValue(3, 0, op);
            _registers[8].B = _registers[8].B.SetBitsValue(3, 0, op);

            this.fullrefresh = op;
            this.RaisePropertyChanged("Fullrefresh");
        }

        /// <summary>
        /// Updates the frame status.
        /// </summary>
        private void UpdateFrameStatus()
        {
            // These lists hold refresh multiples that disable the check boxes. Without the advance
            // flag the only entry is 9, which multiples read from the three-bit field (1 to 8) do
            // not reach, so only the gray and part conditions apply. With the flag on, FramePro is
            // blocked for 1, 5, 6, 7 and 8, and FrameUltra also for 3 and 4.
            List<int> deviceBlockTypes = new List<int> { 9 };
            List<int> deviceBlockTypesTwo = new List<int> { 9 };
            if (this.RefreshRateAdvanceFunction)
            {
                deviceBlockTypes = new List<int> { 1, 5, 6, 7, 8 };
                deviceBlockTypesTwo = new List<int> { 1, 3, 4, 5, 6, 7, 8 };
            }

            var FramePro = ExpandHelper.FindFrequencyControl("FramePro", ChipCommon.Enums.FreqyencyGroupEnum.Advance) as Nova.SampleFrameWork.UI.Wpf.Controls.NovaCheckBox;
            if (FramePro != null)
            {
                if (deviceBlockTypes.Contains( this.nTimesRefreshFun) || this.Condition())
                {
                    FramePro.IsEnabled = false;
                }
                else
                {
                    FramePro.IsEnabled = true;
                }

                // A box that is already checked stays enabled whatever the conditions, so it can
                // still be cleared.
                if (this.FramePro)
                {
                    FramePro.IsEnabled = true;
                }
            }

            var FrameUltra = ExpandHelper.FindFrequencyControl("FrameUltra", ChipCommon.Enums.FreqyencyGroupEnum.Advance) as Nova.SampleFrameWork.UI.Wpf.Controls.NovaCheckBox;
            if (FrameUltra != null)
            {
                if (deviceBlockTypesTwo.Contains(this.nTimesRefreshFun) || this.ConditonTow())
                {
                    FrameUltra.IsEnabled = false;
                }
                else
                {
                    FrameUltra.IsEnabled = true;
                }

                if (this.FrameUltra)
                {
                    FrameUltra.IsEnabled = true;
                }
            }
        }

        private void UpdateFrameStatu()
        {
            // While either frame mode is on, the gray depth, part number, refresh multiple and
            // full refresh controls that the mode shifts are locked, along with the gray enable
            // box.
            if (this.FrameUltra || this.FramePro)
            {
                this.ControlStatus(false);
            }
            else
            {
                this.ControlStatus(true);
            }
        }

        private bool Condition()
        {
            // True, which blocks FramePro, when the depth is 13, the part number is 1, FrameUltra
            // is on, or gray enable is set. Depth 13 is code 3 and part 1 is field 0, values that
            // PreGrayDepth and PerRefNumer cannot shift by one within their two-bit fields.
            return !((grayDepth != 13) && (partNumPerRef != 1) && !frameUltra) || this.grayEnable == 1;
        }

        private bool ConditonTow()
        {
            // The same test for FrameUltra, which shifts by two, so depth 14 and part 2 are
            // blocked as well, and an active FramePro also blocks it.
            return !((grayDepth != 13) && (partNumPerRef != 1) && !framePro && (grayDepth != 14) && (partNumPerRef != 2)) || this.grayEnable == 1;
        }

        private void ControlStatus(bool Isenabled)
        {
            var cmb2 = ExpandHelper.FindFrequencyControl("GrayDepth", ChipCommon.Enums.FreqyencyGroupEnum.Advance) as Nova.SampleFrameWork.UI.Wpf.Controls.NovaComboBox;
            if (cmb2 != null)
            {
                // The gray depth combo also stays locked while gray enable is on, even with both
                // frame modes off.
                cmb2.IsEnabled = Isenabled && this.grayEnable == 0;
            }

            var cmb3 = ExpandHelper.FindFrequencyControl("PartNumPerRef", ChipCommon.Enums.FreqyencyGroupEnum.Advance) as Nova.SampleFrameWork.UI.Wpf.Controls.NovaComboBox;
            if (cmb3 != null)
            {
                cmb3.IsEnabled = Isenabled;
            }

            var num1 = ExpandHelper.FindFrequencyControl("NTimesRefreshFun", ChipCommon.Enums.FreqyencyGroupEnum.Advance) as Common.Controls.NovaNumberField;
            if (num1 != null)
            {
                num1.IsEnabled = Isenabled;
            }

            var num2 = ExpandHelper.FindFrequencyControl("Fullrefresh", ChipCommon.Enums.FreqyencyGroupEnum.Advance) as Common.Controls.NovaNumberField;
            if (num2 != null)
            {
                num2.IsEnabled = Isenabled;
            }

            var check1 = ExpandHelper.FindFrequencyControl("GrayEnable", ChipCommon.Enums.FreqyencyGroupEnum.Advance) as Nova.SampleFrameWork.UI.Wpf.Controls.NovaCheckBox;
            if (check1 != null)
            {
                check1.IsEnabled = Isenabled;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [frame pro].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [frame pro]; otherwise, <c>false</c>.
        /// </value>
        /// <remarks />
        public bool FramePro
        {
            get
            {
                return this.framePro;
            }

            set
            {
                if (this.framePro == value)
                {
                    return;
                }

                this.framePro = value;
                // The flag is written first, then the dependent controls are locked or unlocked.
                // Only then are the register values shifted or restored, and finally everything is
                // recomputed.
                this.SaveFramePro(value);
                this.RaisePropertyChanged("FramePro");
                UpdateFrameStatu();
                UpdateFrameStatus();
                UpdateProFrameRegister();
                this.UpdateCapability();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [frame ultra].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [frame ultra]; otherwise, <c>false</c>.
        /// </value>
        /// <remarks />
        public bool FrameUltra
        {
            get
            {
                return this.frameUltra;
            }

            set
            {
                if (this.frameUltra == value)
                {
                    return;
                }

                this.frameUltra = value;

                this.SaveFrameUltra(value);
                this.RaisePropertyChanged("FrameUltra");
                UpdateFrameStatu();
                UpdateFrameStatus();
                UpdateProFrameRegister();
                this.UpdateCapability();
            }
        }

        /// <summary>
        /// The save frame pro
        /// </summary>
        /// <param name="temp3">if set to <c>true</c> [temp3].</param>
        /// <remarks />
        private void SaveFramePro(bool temp3)
        {
            if (!(receiverConstData != null && !_isInitial && _registers != null))
            {
                return;
            }

            // FramePro is bit 12 and FrameUltra bit 13 of group 2, on the V channel only.
            this.receiverConstData.ChipRegisterGroups[2].VRed = this.receiverConstData.ChipRegisterGroups[2].VRed.SetBitsValue(12, 12, (uint)(temp3 ? 1 : 0));

            _registers[2].V = _registers[2].V.SetBitsValue(12, 12, (uint)(temp3 ? 1 : 0));
        }

        private void SaveFrameUltra(bool temp3)
        {
            if (!(receiverConstData != null && !_isInitial && _registers != null))
            {
                return;
            }

            this.receiverConstData.ChipRegisterGroups[2].VRed = this.receiverConstData.ChipRegisterGroups[2].VRed.SetBitsValue(13, 13, (uint)(temp3 ? 1 : 0));
            _registers[2].V = _registers[2].V.SetBitsValue(13, 13, (uint)(temp3 ? 1 : 0));
        }

        public bool RefreshRateAdvanceFunction
        {
            get
            {
                return this.advanceFunction;
            }

            set
            {
                // The setter only changes the flag and notifies. The register bit is written by
                // UpdateAdvanceFunctionReg and PreNTimesRefreshFun.
                if (this.advanceFunction == value)
                {
                    return;
                }

                this.advanceFunction = value;

                this.RaisePropertyChanged("RefreshRateAdvanceFunction");
            }
        }

        /// <summary>
        /// The save advance function reg
        /// </summary>
        /// <param name="nTimesRefreshFun">The n times refresh fun.</param>
        private void UpdateAdvanceFunctionReg(int nTimesRefreshFun)
        {
            if (!(receiverConstData != null && !_isInitial && _registers != null))
            {
                return;
            }

            // A multiple above 1 sets bit 15 of group 8 on all four channels in both copies; a
            // multiple of 1 or less clears it.
            this.RefreshRateAdvanceFunction = nTimesRefreshFun > 1;
            ushort op = (ushort)(nTimesRefreshFun > 1 ? 1 : 0);
            receiverConstData.ChipRegisterGroups[8].Red = receiverConstData.ChipRegisterGroups[8].Red.SetBitsValue(15, 15, op);
            receiverConstData.ChipRegisterGroups[8].Green = receiverConstData.ChipRegisterGroups[8].Green.SetBitsValue(15, 15, op);
            receiverConstData.ChipRegisterGroups[8].Blue = receiverConstData.ChipRegisterGroups[8].Blue.SetBitsValue(15, 15, op);
            receiverConstData.ChipRegisterGroups[8].VRed = receiverConstData.ChipRegisterGroups[8].VRed.SetBitsValue(15, 15, op);

            _registers[8].R = _registers[8].R.SetBitsValue(15, 15, op);
            _registers[8].G = _registers[8].G.SetBitsValue(15, 15, op);
            _registers[8].B = _registers[8].B.SetBitsValue(15, 15, op);
            _registers[8].V = _registers[8].V.SetBitsValue(15, 15, op);
        }

        /// <summary>
        /// Gets or sets the n times refresh fun.
        /// </summary>
        /// <value>
        /// The n times refresh fun.
        /// </value>
        /// <remarks />
        public int NTimesRefreshFun
        {
            get
            {
                return this.nTimesRefreshFun;
            }

            set
            {
                if (this.nTimesRefreshFun == value)
                {
                    return;
                }

                this.nTimesRefreshFun = value;
                this.RaisePropertyChanged("NTimesRefreshFun");
                // The field and the flag are both updated before UpdateFrameStatus checks the
                // block lists against the new multiple.
                this.SaveNTimesRefreshFun(this.nTimesRefreshFun);
                this.UpdateAdvanceFunctionReg(this.nTimesRefreshFun);
                UpdateFrameStatus();
                this.UpdateCapability();
            }
        }

        /// <summary>
        /// Saves the n times refresh fun.
        /// </summary>
        /// <param name="nTimesRefreshFun">The n times refresh fun.</param>
        /// <remarks />
        private void SaveNTimesRefreshFun(int nTimesRefreshFun)
        {
            if (!(receiverConstData != null && !_isInitial && _registers != null))
            {
                return;
            }

            // The field is the multiple minus one in bits 14..12, so multiples 1 to 8 map to 0 to
            // 7.
            ushort op = (ushort)(nTimesRefreshFun - 1);
            this.receiverConstData.ChipRegisterGroups[8].Red = receiverConstData.ChipRegisterGroups[8].Red.SetBitsValue(14, 12, op);
            this.receiverConstData.ChipRegisterGroups[8].Green = receiverConstData.ChipRegisterGroups[8].Green.SetBitsValue(14, 12, op);
            this.receiverConstData.ChipRegisterGroups[8].Blue = receiverConstData.ChipRegisterGroups[8].Blue.SetBitsValue(14, 12, op);
            this.receiverConstData.ChipRegisterGroups[8].VRed = receiverConstData.ChipRegisterGroups[8].VRed.SetBitsValue(14, 12, op);

            _registers[8].R = _registers[8].R.SetBitsValue(14, 12, op);
            _registers[8].G = _registers[8].G.SetBitsValue(14, 12, op);
            _registers[8].B = _registers[8].B.SetBitsValue(14, 12, op);
            _registers[8].V = _registers[8].V.SetBitsValue(14, 12, op);
        }

        /// <summary>
        /// Gets or sets a value indicating whether [line5 col4 empty].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [line5 col4 empty]; otherwise, <c>false</c>.
        /// </value>
        /// <remarks />
        public int Line5Col4Empty { get; set; }

        /// <summary>
        /// Gets or sets the fullrefresh.
        /// </summary>
        /// <value>
        /// The fullrefresh.
        /// </value>
        /// <remarks />
        public int Fullrefresh
        {
            get
            {
                return this.fullrefresh;
            }

            set
            {
                if (this.fullrefresh == value)
                {
                    return;
                }

                this.fullrefresh = value;
                this.RaisePropertyChanged("Fullrefresh");
                this.SaveAdaptiveRefresh(value);
                UpdateFrameStatus();
                this.UpdateCapability();
            }
        }

        /// <summary>
        /// Saves the adaptive refresh.
        /// </summary>
        /// <param name="fullrefresh">The fullrefresh.</param>
        /// <remarks />
        private void SaveAdaptiveRefresh(int fullrefresh)
        {
            if (!(receiverConstData != null && !_isInitial && _registers != null))
            {
                return;
            }

            // Full refresh takes bits 3..0, so 0 to 15, written to all four channels in both
            // copies.
            ushort op = (ushort)fullrefresh;
            this.receiverConstData.ChipRegisterGroups[8].Red = receiverConstData.ChipRegisterGroups[8].Red.SetBitsValue(3, 0, op);
            this.receiverConstData.ChipRegisterGroups[8].Green = receiverConstData.ChipRegisterGroups[8].Green.SetBitsValue(3, 0, op);
            this.receiverConstData.ChipRegisterGroups[8].Blue = receiverConstData.ChipRegisterGroups[8].Blue.SetBitsValue(3, 0, op);
            this.receiverConstData.ChipRegisterGroups[8].VRed = receiverConstData.ChipRegisterGroups[8].VRed.SetBitsValue(3, 0, op);

            _registers[8].R = _registers[8].R.SetBitsValue(3, 0, op);
            _registers[8].G = _registers[8].G.SetBitsValue(3, 0, op);
            _registers[8].B = _registers[8].B.SetBitsValue(3, 0, op);
            _registers[8].V = _registers[8].V.SetBitsValue(3, 0, op);
        }

        /// <summary>
        /// Saves the synchronize dclk.
        /// </summary>
        /// <remarks />
        private void SaveDclk()
        {
            if (DclkClock == null || receiverConstData == null)
            {
                return;
            }

            // DclkUnitCycle stores the cycle count of the selected item, the same number that
            // divides 125 elsewhere.
            this.receiver.ConstData.CapabilityParam.DclkUnitCycle = (uint)this.DclkClock.Key;
        }

        /// <summary>
        /// Saves the synchronize dclk.
        /// </summary>
        /// <remarks />
        private void SaveDclkDuty()
        {
            if (receiverConstData == null)
            {
                return;
            }

            this.receiver.ConstData.CapabilityParam.DclkHighRatio = (uint)this.DclkDuty;
            // DclkHigh is the share of the unit cycle set by the duty percentage, truncated: cycle
            // 10 at 50 gives 5, and cycle 7 at 50 gives 3. Because it reads DclkUnitCycle,
            // SaveDclk has to run first, as it does in SaveUIParamToReceiverCard.
            this.receiver.ConstData.CapabilityParam.DclkHigh = (uint)(((this.receiver.ConstData.CapabilityParam.DclkUnitCycle) * this.DclkDuty) / 100f);
        }

        /// <summary>
        /// Saves the dclk phase.
        /// </summary>
        /// <remarks />
        private void SaveDclkPhase()
        {
            if (receiver == null)
            {
                return;
            }

            this.receiver.ConstData.CapabilityParam.DclkPhase = (uint)this.DclkPahse;
        }

        /// <summary>
        /// Saves the UI parameter to the receiver card.
        /// </summary>
        public override void SaveUIParamToReceiverCard()
        {
            // Does nothing while Init is setting up. Afterwards it pushes the base values, then
            // the DCLK and PLL fields, the gray enable bit and the depth, with SaveDclk running
            // before SaveDclkDuty.
            if (this._receiverCard == null || _isInitial)
            {
                return;
            }

            base.SaveUIParamToReceiverCard();
            this.SaveDclk();
            this.SaveDclkDuty();
            this.SaveDclkPhase();
            this.SaveDiv();
            this.SaveMnp();
            this.SaveGray();
            this.SaveGrayDepth();
            this.UpdateDecodeParamRange();
        }

        /// <summary>
        /// 发送寄存器配置信息到硬件板卡后需要及时刷新
        /// </summary>
        public override void RegisterUpdateCapability(float vsfreq = -1)
        {
            // Runs only when the cabinet info, its module list and the frequency model all exist
            // and vsfreq equals the model's FixedValue. A call with the default -1 therefore
            // passes only when FixedValue is -1.
            if (!(this._receiverCard.ConstData.CabinetConstructionInfo != null && this.FrequencyModel != null && vsfreq == this.FrequencyModel.FixedValue) || this._receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos == null)
            {
                return;
            }

            this.SyncRegisterData();
            this.UpdateCapability();
        }

        /// <summary>
        /// Initializes the parameter UI.
        /// </summary>
        public void InitParamUI()
        {
            if (receiverConstData == null)
            {
                return;
            }

            #region Control Receive Control Register
            // Assigned through the backing field, so no UI or register writes run yet. Codes 0 to
            // 3 map back to depths 16 to 13.
            this.grayDepth = 3 - (int)(receiverConstData.ChipRegisterGroups[0].Red.GetBitsValue(6, 5)) + 13;

            // GrayEnable, M, N, Div, P and PartNumPerRef go through their setters, so each one
            // that changes saves its field back and recomputes. framePro and frameUltra bypass
            // their setters.
            GrayEnable = (receiverConstData.ChipRegisterGroups[2].Red.GetBitsValue(12, 12) <= 0) ? 0 : 1;
            this.framePro = receiverConstData.ChipRegisterGroups[2].VRed.GetBitsValue(12, 12) != 0;
            this.RaisePropertyChanged("FramePro");
            this.frameUltra = receiverConstData.ChipRegisterGroups[2].VRed.GetBitsValue(13, 13) != 0;
            this.RaisePropertyChanged("FrameUltra");

            M = (byte)receiverConstData.ChipRegisterGroups[4].Red.GetBitsValue(6, 0);
            N = (byte)receiverConstData.ChipRegisterGroups[4].Red.GetBitsValue(11, 7);
            Div = (byte)Math.Pow(2, 3 - (receiverConstData.ChipRegisterGroups[4].Red.GetBitsValue(13, 12)));
            P = (byte)(receiverConstData.ChipRegisterGroups[2].Red.GetBitsValue(10, 8) + 1);

            Div = this.Div_ItemSourse.FirstOrDefault(x => x == this.Div);

            double partmep = Math.Pow(2, receiverConstData.ChipRegisterGroups[0].Red.GetBitsValue(3, 2));
            this.PartNumPerRef = this.PartNumPerRef_ItemSourse.FirstOrDefault(x => x == partmep);

            // Undoes the minus-one rule of SaveGrayDepth for codes that decode to 14 or 15, giving
            // 15 or 16. Depths 13 and 16 are left unchanged.
            if (this.grayEnable > 0)
            {
                if (this.GrayDepth == 14 || this.GrayDepth == 15)
                {
                    grayDepth = this.GrayDepth + 1;
                }
            }

            #endregion

            #region Control Decode register

            // Picks the item whose cycle count matches the stored DclkUnitCycle. With no match and
            // no earlier selection, the first item is used (cycle 31, 4.03 MHz).
            foreach (var item in DclkClock_ItemSourse)
            {
                if (item.Key == this.receiverConstData.CapabilityParam.DclkUnitCycle)
                {
                    this.DclkClock = item;
                    break;
                }
            }

            if (this.DclkClock == null)
            {
                this.DclkClock = DclkClock_ItemSourse[0];
            }

            // Assigns the matching phase through the setter. A stored phase outside 0..36 leaves
            // the previous value.
            foreach (var item in DclkPahse_ItemSourse)
            {
                if (item == this.receiverConstData.CapabilityParam.DclkPhase)
                {
                    this.DclkPahse = item;
                }
            }

            this.DclkDuty = (int)this.receiverConstData.CapabilityParam.DclkHighRatio;

            // The advance flag, refresh multiple and full refresh are read from the Red channel of
            // group 8.
            RefreshRateAdvanceFunction = (receiverConstData.ChipRegisterGroups[8].Red.GetBitsValue(15, 15) != 0);
            NTimesRefreshFun = (int)receiverConstData.ChipRegisterGroups[8].Red.GetBitsValue(14, 12) + 1;
            this.Fullrefresh = (int)receiverConstData.ChipRegisterGroups[8].Red.GetBitsValue(3, 0);
            #endregion

            // Row timing values are copied from CapabilityParam into base properties.
            // UpdateDecodeParamRange copies them back and derives the control limits.
            this.RowBlankingTime = (int)receiverConstData.CapabilityParam.BlankUintNumPerScan;
            this.CtrEndPoint = (int)receiverConstData.CapabilityParam.CtrlEndPoint;
            this.RowChangPoint = (int)receiverConstData.CapabilityParam.RowChangePoint;
            this.UpdateFrameStatu();
            this.UpdateReceiverCardToUIParam();
        }

        /// <summary>
        /// Updates the capability.
        /// </summary>
        public override void UpdateCapability(float vsfreq = -1f)
        {
            // Reads the currently selected chip on every call, not only when the instance was
            // built.
            IsChoice3_1 = ChipCommon.ConstValue.NowSelectChipCommon is Chip_MBS7264_ND_Pro.SupportFrequencyV3_1.Chip_MBS7264_ND; 
            if (!(receiverConstData != null && !_isInitial && _registers != null))
            {
                return;
            }

            // 60 is the fallback frame frequency when there is no model or its FixedValue is not
            // positive.
            float frequency = 60;
            if (this.FrequencyModel != null)
            {
                if (this.FrequencyModel.FixedValue > 0)
                {
                    frequency = this.FrequencyModel.FixedValue;
                }
            }

            try
            {
                // The calculator fills CapabilityParam from the receiver and the frequency, and
                // the lines after it read those results. RefreshRate is RefNumPerVs times the
                // frequency, for example 32 × 60 = 1920, the field's initial value. An exception
                // anywhere in this block is logged and the rest of the update is skipped.
                Chip_MBS7264_ND_Caculator computeParameters = new Chip_MBS7264_ND_Caculator();
                computeParameters.UpdateParameters(receiver, frequency);

                this.BrightEfficiency = (decimal)(receiverConstData.CapabilityParam.BrightEfficiency * 100);
                this.RefreshRate = (int)(receiverConstData.CapabilityParam.RefNumPerVs * frequency);

                GclkClockstr = GetGclkRate();
                
                SaveVsDely();
                
                SetControlRed();
            }
            catch (Exception ex)
            {
	            LogHelper.WriteLog(
		            new MsgInfo
			            {
				            Caption = "Chip_MBS7264_Capability",
				            Content = "UpdateCapability出现异常" + ex.Message,
				            ErrLevel = ErrLevel.Error
			            });
            }
        }

        private void SaveVsDely()
        {
            if (!(receiverConstData != null && !_isInitial && _registers != null))
            {
                return;
            }

            // Clears bits 9..0 of group 6 on Red, Green and Blue in both copies on every
            // capability update.
            uint vsDely = 0; 
            this.receiverConstData.ChipRegisterGroups[6].Red = receiverConstData.ChipRegisterGroups[6].Red.SetBitsValue(9, 0, vsDely);
            this.receiverConstData.ChipRegisterGroups[6].Green = receiverConstData.ChipRegisterGroups[6].Green.SetBitsValue(9, 0, vsDely);
            this.receiverConstData.ChipRegisterGroups[6].Blue = receiverConstData.ChipRegisterGroups[6].Blue.SetBitsValue(9, 0, vsDely);

            _registers[6].R = _registers[6].R.SetBitsValue(9, 0, vsDely);
            _registers[6].G = _registers[6].G.SetBitsValue(9, 0, vsDely);
            _registers[6].B = _registers[6].B.SetBitsValue(9, 0, vsDely);
        }

        public override void SetScanCountToRegister(List<ChipCommon.Model.Register> registers, ushort index = 0, byte startBit = 5, byte endBit = 0)
        {
            // Ignores the index and bit range passed in and targets group 0, bits 12..7, the field
            // Init fills from the module scan type.
            base.SetScanCountToRegister(registers, 0, 12, 7);
        }

        /// <summary>
        /// Updates the decode parameter range.
        /// </summary>
        public override void UpdateDecodeParamRange()
        {
            // Copies the row timings into CapabilityParam, then caps CtrEndPoint at
            // RowBlankingTime minus 1 and RowChangPoint at RowBlankingTime minus 2. With 10 blank
            // units the limits are 9 and 8.
            this.receiverConstData.CapabilityParam.BlankUintNumPerScan = (uint)this.RowBlankingTime;
            this.receiverConstData.CapabilityParam.CtrlEndPoint = (uint)this.CtrEndPoint;
            this.receiverConstData.CapabilityParam.RowChangePoint = (uint)this.RowChangPoint;

            var ctrEndPointEnum = ExpandHelper.FindFrequencyControl("CtrEndPoint", ChipCommon.Enums.FreqyencyGroupEnum.Advance) as Common.Controls.NovaNumberField;
            if (ctrEndPointEnum != null)
            {
                NovaNumFiledControlOperation.SetControlMaxValue(ctrEndPointEnum, this.RowBlankingTime - 1);
            }

            var rowChangPointEnum = ExpandHelper.FindFrequencyControl("RowChangPoint", ChipCommon.Enums.FreqyencyGroupEnum.Advance) as Common.Controls.NovaNumberField;
            if (rowChangPointEnum != null)
            {
                NovaNumFiledControlOperation.SetControlMaxValue(rowChangPointEnum, this.RowBlankingTime - 2);
            }

            UpdateLanguage();
        }

        /// <summary>
        /// 将register参数应该发送到接收卡中
        /// </summary>
        public void SyncRegisterDataToReceiverCard(Nova.DMLayer.Object.ScanBoard.ReceiverCardConstData constData)
        {
            try
            {
                // Copies each group by index for as many groups as the card data holds. If the
                // list is shorter, the index exception is logged, and the groups already copied
                // keep their new values.
                if (this._registers != null && this._registers.Count > 0)
                {
                    int registerGroupsLength = constData.ChipRegisterGroups.Length;
                    for (int i = 0; i < registerGroupsLength; i++)
                    {
                        constData.ChipRegisterGroups[i].Red = this._registers[i].R;
                        constData.ChipRegisterGroups[i].Green = this._registers[i].G;
                        constData.ChipRegisterGroups[i].Blue = this._registers[i].B;
                        constData.ChipRegisterGroups[i].VRed = this._registers[i].V;
                    }
                }
            }
            catch (Exception ex)
            {
                DefaultLogger.Instance.Log("Chip_MBS7264_ND_Capability",
                    String.Format("SyncRegisterDataToReceiverCard Exception={0}", ex));
            }
        }

        /// <summary>
        /// The update gray depth
        /// </summary>
        /// <param name="depth">The depth.</param>
        private void UpdateGrayDepth(int depth)
        {
            // The gray enable box stays enabled while the option is on. Otherwise it is disabled
            // only when the depth is above 15.
            var grayEnable = ExpandHelper.FindFrequencyControl("GrayEnable", ChipCommon.Enums.FreqyencyGroupEnum.Advance) as Nova.SampleFrameWork.UI.Wpf.Controls.NovaCheckBox;
            if (grayEnable != null)
            {
                if (this.grayEnable > 0)
                {
                    grayEnable.IsEnabled = true;
                }
                else
                {
                    if (depth > 15)
                    {
                        grayEnable.IsEnabled = false;
                    }
                    else
                    {
                        grayEnable.IsEnabled = true;
                    }
                }
                this.RaisePropertyChanged("GrayEnable");
            }

            // With gray enable on, the depth combo is enabled only at depth 13.
            var grayDepthEnum = ExpandHelper.FindFrequencyControl("GrayDepth", ChipCommon.Enums.FreqyencyGroupEnum.Advance) as Nova.SampleFrameWork.UI.Wpf.Controls.NovaComboBox;
            if (grayDepthEnum != null)
            {
                bool isEnable;
                if (this.grayEnable > 0)
                {
                    isEnable = this.GrayDepth == 13;
                }
                else
                {
                    isEnable = true;
                }

                ComboxControlOperation.SetControlEnableValue(grayDepthEnum, isEnable);
                this.RaisePropertyChanged("GrayDepth");
            }
        }

        /// <summary>
        /// The update gray enable
        /// </summary>
        /// <param name="enabledInt">The enabled int.</param>
        private void UpdateGrayEnable(int enabledInt)
        {
            var grayDepthEnum = ExpandHelper.FindFrequencyControl("GrayDepth", ChipCommon.Enums.FreqyencyGroupEnum.Advance) as Nova.SampleFrameWork.UI.Wpf.Controls.NovaComboBox;
            if (grayDepthEnum != null)
            {
                bool isEnable = true;
                // Turning gray enable on steps the displayed depth up by one unless it is already
                // 16, and locks the combo. Turning it off steps the depth down unless it is 13.
                // Both steps go through the GrayDepth setter, and they happen only when the combo
                // control is found.
                if (enabledInt > 0)
                {
                    if (this.GrayDepth != 16)
                    {
                        this.GrayDepth += 1;

                        isEnable = false;
                    }
                }
                else
                {
                    if (this.GrayDepth != 13)
                    {
                        this.GrayDepth -= 1;
                    }
                }

                ComboxControlOperation.SetControlEnableValue(grayDepthEnum, isEnable);
            }
        }

        public override void SetControlStatus()
        {
            // Refreshes the frame-mode check boxes and the controls they lock, then the error
            // marks, then PLL field enablement. The last step is skipped while no preset is
            // chosen.
            this.UpdateFrameStatus();
            this.UpdateFrameStatu();

            SetControlRed();

            if (pMN != null)
            {
                UpdatePllNumControlState(pMN.Key == 0xFF);
            }
        }

        /// <summary>The set control red.</summary>
        /// <remarks />
        private void SetControlRed()
        {
            // Returns when there is no selected clock or its key is negative.
            if (DclkClock == null || (DclkClock.Key < 0))
            {
                return;
            }

            // Trace: Key 10 gives Cycle 12.5. With M 60, N 4, P 1 and Div 1, the ratio 187.5
            // exceeds 180 and marks M, N and Div. Cycle/N×10 is 31.25, above 25, so N stays
            // marked. The line frequency 187.5 lies inside 60..300, so the later check clears M
            // and N, leaving only Div marked. Each check sets or clears its controls, so the last
            // check that touches a control decides its mark.
            float Cycle = 125f / DclkClock.Key;
            float preFreq = Cycle * M / ((float)N * P * (byte)Div);
            if (preFreq > 180f)
            {
                this.SetMIsRed(true);
                this.SetNIsRed(true);
                this.SetDivIsRed(true);
            }
            else
            {
                this.SetMIsRed(false);
                this.SetNIsRed(false);
                this.SetDivIsRed(false);
            }

            if (Cycle / N * 10f > 25f || Cycle / N * 10f < 7f)
            {
                this.SetNIsRed(true);
            }
            else
            {
                this.SetNIsRed(false);
            }

            byte div = (byte)Div;
            float LineFrequency = (Cycle * M) / N;
            // The line-frequency test applies only when Div is 1. With any other divider, this
            // branch clears the M and N marks.
            if (div == 1 && ((LineFrequency <= 60f) || (LineFrequency >= 300f)))
            {
                this.SetMIsRed(true);
                this.SetNIsRed(true);
            }
            else
            {
                this.SetMIsRed(false);
                this.SetNIsRed(false);
            }

            // The DCLK list is marked when total units fall short of shift units. The GCLK text is
            // marked when the total GCLK count per scan is below the count needed.
            if (receiverConstData.CapabilityParam.TotalUnitCount < receiverConstData.CapabilityParam.ShiftUnitCount)
            {
                this.SetDclkIsRed(true);
            }
            else
            {
                this.SetDclkIsRed(false);
            }

            if (receiverConstData.CapabilityParam.TotalGclkUintCountPerScan < receiverConstData.CapabilityParam.GclkCountPerScan)
            {
                this.SetGclkIsRed(true);
            }
            else
            {
                this.SetGclkIsRed(false);
            }

            if (div == 1 && ((LineFrequency <= 60f) || (LineFrequency >= 300f)))
            {
                this.SetMIsRed(true);
                this.SetNIsRed(true);
            }
            else
            {
                this.SetMIsRed(false);
                this.SetNIsRed(false);
            }

            var fullref = (Nova.SampleFrameWork.UI.Wpf.Controls.NovaTextBlock)ExpandHelper.FindFrequencyControl("BrightEfficiency", ChipCommon.Enums.FreqyencyGroupEnum.Advance);
            if (fullref != null)
            {
                if (this.BrightEfficiency <= 0.00M || this.BrightEfficiency > 100M)
                {
                    fullref.IsError = true;
                    this.RaisePropertyChanged("BrightEfficiency");
                }
                else
                {
                    fullref.IsError = false;
                    this.RaisePropertyChanged("BrightEfficiency");
                }
            }

            var btEnum = ExpandHelper.FindFrequencyControl("BlankTime", ChipCommon.Enums.FreqyencyGroupEnum.Advance) as Common.Controls.NovaNumberField;
            if (btEnum != null)
            {
                // Marks BlankTime when spare GCLK units plus the blank time, multiplied by the
                // unit cycle and by 8, come to less than 600. Example: (100 − 90 + 5) × 10 × 8 =
                // 1200, so no mark.
                var error = (((this._receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan
                    - this._receiverCard.ConstData.CapabilityParam.GclkCountPerScan) + this._receiverCard.ConstData.DecodeParamCBB.BlankTime) * this.receiver.ConstData.CapabilityParam.DclkUnitCycle) * 8 < 600;
                btEnum.IsError = error;
            }

            // With the 3.1 chip selected, both frame-mode boxes and the refresh multiple field are
            // disabled. The multiple is forced to 1 through the backing field and saved as field
            // 0; the advance flag is not touched here.
            if (this.IsChoice3_1)
            { 
                // 3.1 禁用此功能
                var twoThreeEnum = ExpandHelper.FindFrequencyControl("FramePro", ChipCommon.Enums.FreqyencyGroupEnum.Advance) as Nova.SampleFrameWork.UI.Wpf.Controls.NovaCheckBox;
                if (twoThreeEnum != null)
                {
                    twoThreeEnum.IsEnabled = false;
                }

                // 3.1 禁用此功能
                var fourthEnum = ExpandHelper.FindFrequencyControl("FrameUltra", ChipCommon.Enums.FreqyencyGroupEnum.Advance) as Nova.SampleFrameWork.UI.Wpf.Controls.NovaCheckBox;
                if (fourthEnum != null)
                {
                    fourthEnum.IsEnabled = false;
                }

                // 3.1 禁用此功能，恒定1刷
                var ReFresh = ExpandHelper.FindFrequencyControl("NTimesRefreshFun", ChipCommon.Enums.FreqyencyGroupEnum.Advance) as Common.Controls.NovaNumberField;
                if (ReFresh != null)
                {
                    ReFresh.IsEnabled = false;
                    this.nTimesRefreshFun = 1;
                    this.RaisePropertyChanged("NTimesRefreshFun");
                    this.SaveNTimesRefreshFun(this.nTimesRefreshFun);
                }
            }
        }

        /// <summary>
        /// The each PMN
        /// </summary>
        /// <param name="start">Start Key value</param>
        /// <param name="end">End Key value</param>
        /// <param name="PMNRStructtoData">The array of struct data containing PMNR parameters. </param>
        /// <remarks />
        public void EachPmn(int start, int end, Nova.PDLayer.Plugins.ChipCommon.PMNRStruct[] PMNRStructtoData)
        {
            List<ChipCommon.Model.KeyAndValue> keyAndValueList = new List<ChipCommon.Model.KeyAndValue>();
            // Keys and values run from start to end inclusive; 0x0f to 0x15 gives 15 to 21, seven
            // presets. The list is replaced rather than appended to. The array is cloned, so
            // replacing entries in the source array does not affect PMNRStructTypeData.
            for (int i = start; i <= end; i++)
            {
                keyAndValueList.Add(new ChipCommon.Model.KeyAndValue
                                        {
                                            Key = i,
                                            Value = i,
                                            DispalyName = (i).ToString()
                                        });
            }

            PMN_ItemSourse = new ObservableCollection<ChipCommon.Model.KeyAndValue>(keyAndValueList);
            PMNRStructTypeData = (Nova.PDLayer.Plugins.ChipCommon.PMNRStruct[])PMNRStructtoData.Clone();
        }

        public Nova.PDLayer.Plugins.ChipCommon.PMNRStruct[] PMNRStructTypeData { get; set; }

        /// <summary>The init PMN list.</summary>
        /// <remarks />
        private void InitPMNList()
        {
            // Needs a clock with a positive key and an existing list.
            if (!(DclkClock != null && PMN_ItemSourse != null) || !(DclkClock.Key > 0))
            {
                return;
            }

            // With cycle counts from 7 to 31, the value lies between about 4.03 and 17.86. Key 15
            // and above (8.33 or less after rounding) gives presets 15 to 21, keys 10 to 14 give 8
            // to 14, and keys 7 to 9 give 5 to 10.
            float gclkcycle = 125f / DclkClock.Key;
            if (gclkcycle <= 0)
            {
                gclkcycle = 12.5f;
            }

            if (PMN_ItemSourse != null)
                PMN_ItemSourse.Clear();

            if (Math.Round(gclkcycle, 2) <= 8.33)
            {
                this.EachPmn(0x0f, 0x15, CommonFunc.PMNRStruct4to8Data);
            }
            else if (gclkcycle <= 12.5)
            {
                this.EachPmn(8, 14, CommonFunc.PMNRStruct8to12Data);
            }
            else if (gclkcycle <= 18d)
            {
                this.EachPmn(5, 10, CommonFunc.OptimizePMNRStruct12to17Data);
            }
           

            // The custom entry with Key 0xFF is added after whichever presets were loaded.
            // InitGclkStr takes the last item when the custom flag is set.
            this.PMN_ItemSourse.Add(new ChipCommon.Model.KeyAndValue { Key = 0xFF, Value = 0xFF, DispalyName = LangStrResource.ModeBase.GetLangStrEx("自定义", "chip_Custom") });

        }
        /// <summary>
        /// Gets or sets the fegNum.
        /// </summary>
        /// <value>
        /// The fegNum.
        /// </value>
        /// <remarks />
        public ChipCommon.Model.KeyAndValue PMN
        {
            get
            {
                return this.pMN;
            }

            set
            {
                if (value == null || PMN_ItemSourse == null)
                {
                    return;
                }

                // Stores the list's own item with the same key, or null if none matches. It then
                // writes the custom flag, locks or unlocks the PLL fields, and recomputes.
                this.pMN = this.PMN_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                this.RaisePropertyChanged("PMN");
                this.SavePMN();
                this.UpdateCapability();
            }
        }

        /// <summary>The save pmn.</summary>
        /// <remarks />
        private void SavePMN()
        {
            if (!(_receiverCard != null && PMN != null && _registers != null) || !(_registers.Count > 0))
            {
                return;
            }

            // The custom entry sets the group 1 flag and unlocks M, N, Div and P. A preset clears
            // the flag and, through UpdatePllNumControlState, loads that preset's M and N.
            if (pMN.Key == 0xFF)
            {
                SaveSelfTest(1);
                UpdatePllNumControlState(true);
            }
            else
            {
                SaveSelfTest(0);
                UpdatePllNumControlState(false);
            }
        }

        /// <summary>
        /// Gets or sets the fegNum item sourse.
        /// </summary>
        /// <value>
        /// The fegNum item sourse.
        /// </value>
        /// <remarks />
        public ObservableCollection<ChipCommon.Model.KeyAndValue> PMN_ItemSourse
        {
            get
            {
                return this._pMN_ItemSourse;
            }

            set
            {
                this._pMN_ItemSourse = value;
                this.RaisePropertyChanged("PMN_ItemSourse");
            }
        }

        /// <summary>The _gclk clockstr.</summary>
        /// <remarks />
        private string _gclkClockstr;

        /// <summary>
        /// Gets or sets the GCLK clock string.
        /// </summary>
        /// <value>
        /// The GCLK clock string.
        /// </value>
        /// <remarks />
        public string GclkClockstr
        {
            get
            {
                return this._gclkClockstr;
            }

            set
            {
                if (value==null)
                {
                    return;
                }
                // Strips one trailing segment in full-width parentheses, so "12.50MHz（x）" becomes
                // "12.50MHz". A null value is ignored.
                this._gclkClockstr = Regex.Replace(value, @"（[^）]*）$", "");

                this.RaisePropertyChanged("GclkClockstr");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [line2 col3 empty].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [line2 col3 empty]; otherwise, <c>false</c>.
        /// </value>
        /// <remarks />
        public int Line2Col3Empty { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [line2 col2 empty].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [line2 col2 empty]; otherwise, <c>false</c>.
        /// </value>
        /// <remarks />
        public int Line2Col2Empty
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [line5 col3 empty].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [line5 col3 empty]; otherwise, <c>false</c>.
        /// </value>
        /// <remarks />
        public int Line5Col3Empty
        {
            get; set;
        }

        /// <summary>The update pll num control state.</summary>
        /// <param name="manusetOpen">manuset state.</param>
        /// <remarks />
        private void UpdatePllNumControlState(bool manusetOpen)
        {
            var MEnum = ExpandHelper.FindFrequencyControl("M", ChipCommon.Enums.FreqyencyGroupEnum.Advance) as Common.Controls.NovaNumberField;
            if (MEnum != null)
            {
                NovaNumFiledControlOperation.SetControlEnableValue(MEnum, manusetOpen);
            }

            var NEnum = ExpandHelper.FindFrequencyControl("N", ChipCommon.Enums.FreqyencyGroupEnum.Advance) as Common.Controls.NovaNumberField;
            if (NEnum != null)
            {
                NovaNumFiledControlOperation.SetControlEnableValue(NEnum, manusetOpen);
            }

            var DivEnum = ExpandHelper.FindFrequencyControl("Div", ChipCommon.Enums.FreqyencyGroupEnum.Advance) as System.Windows.Controls.ComboBox;
            if (DivEnum != null)
            {
                DivEnum.IsEnabled = manusetOpen;
            }

            var PEnum = ExpandHelper.FindFrequencyControl("P", ChipCommon.Enums.FreqyencyGroupEnum.Advance) as Common.Controls.NovaNumberField;
            if (PEnum != null)
            {
                NovaNumFiledControlOperation.SetControlEnableValue(PEnum, manusetOpen);
            }

            // When locking, the preset's table entry is found by matching its R to the selected
            // key within 1e-10. If none matches, M 60 and N 4 are used. Div and P are reset to 1,
            // and each assignment runs that property's save and recompute.
            if (!manusetOpen && PMNRStructTypeData != null)
            {
                PMNRStruct tem4 = PMNRStructTypeData.FirstOrDefault(item => ChipCommon.Helper.WriteRegisterHelper.Equals((double)item.R, (double)pMN.Key, 1e-10));
                if (tem4 == null)
                {
                    tem4 = new PMNRStruct
                    { M = 60,
                        N = 4,
                    };
                }

                var m = tem4.M;
                var n = tem4.N;

                M = m;
                N = n;
                Div = 1;
                P = 1;
            }
        }

        /// <summary>
        /// Gets the frequency model.
        /// </summary>
        /// <returns></returns>
        /// <remarks />
        public override ChipCommon.Model.AddFrequencyModel GetFrequencyModel()
        {
            if (ChipCommon.ConstValue.NowSelectChipCommon is Chip_MBS7264_ND_Pro.SupportFrequencyV3_1.Chip_MBS7264_ND)
            {
                var chip = ChipCommon.ConstValue.NowSelectChipCommon as Chip_MBS7264_ND_Pro.SupportFrequencyV3_1.Chip_MBS7264_ND;

                // Picks the model by this instance's position in the chip's CardParam. An instance
                // that is not in the list, or whose position is past the end of FrequencyDefaults,
                // gets null. Both branches read the same chip type.
                var index = chip.CardParam.IndexOf(this);
                if (index < 0 || index >= chip.FrequencyDefaults.Count)
                {
                    return null;
                }
                return chip.FrequencyDefaults[index];
            }
            else
            {
                var chip = (SupportFrequencyV3_1.Chip_MBS7264_ND)ChipCommon.ConstValue.NowSelectChipCommon;

                var index = chip.CardParam.IndexOf(this);
                if (index < 0 || index >= chip.FrequencyDefaults.Count)
                {
                    return null;
                }
                return chip.FrequencyDefaults[index];
            }    
        }

        /// <summary>
        /// The set m is red.
        /// </summary>
        /// <param name="isRed">The is red.</param>
        /// <remarks />
        private void SetMIsRed(bool isRed)
        {
            // Each of these marking helpers finds its control by name, sets IsError and raises a
            // change for the bound property. Nothing happens when the control is not found.
            var MEnum = ExpandHelper.FindFrequencyControl("M", ChipCommon.Enums.FreqyencyGroupEnum.Advance) as Common.Controls.NovaNumberField;
            if (MEnum != null)
            {
                MEnum.IsError = isRed;
                this.RaisePropertyChanged("M");
            }
        }

        /// <summary>
        /// Sets the n is red.
        /// </summary>
        /// <param name="isRed">if set to <c>true</c> [is red].</param>
        /// <remarks />
        private void SetNIsRed(bool isRed)
        {
            var NEnum = ExpandHelper.FindFrequencyControl("N", ChipCommon.Enums.FreqyencyGroupEnum.Advance) as Common.Controls.NovaNumberField;
            if (NEnum != null)
            {
                NEnum.IsError = isRed;
                this.RaisePropertyChanged("N");
            }
        }

        /// <summary>
        /// The set div is red.
        /// </summary>
        /// <param name="isRed">if set to <c>true</c> [is red].</param>
        /// <remarks />
        private void SetDivIsRed(bool isRed)
        {
            var DivEnum = ExpandHelper.FindFrequencyControl("Div", ChipCommon.Enums.FreqyencyGroupEnum.Advance) as Nova.SampleFrameWork.UI.Wpf.Controls.NovaComboBox;
            if (DivEnum != null)
            {
                DivEnum.IsError = isRed;
                this.RaisePropertyChanged("Div");
            }
        }

        /// <summary>
        /// The set synchronize is red.
        /// </summary>
        /// <param name="isRed">if set to <c>true</c> [is red].</param>
        /// <remarks />
        private void SetDclkIsRed(bool isRed)
        {
            var DclkEnum = ExpandHelper.FindFrequencyControl("DclkClock", ChipCommon.Enums.FreqyencyGroupEnum.Advance) as Nova.SampleFrameWork.UI.Wpf.Controls.NovaComboBox;
            if (DclkEnum != null)
            {
                DclkEnum.IsError = isRed;
                this.RaisePropertyChanged("DclkClock");
            }
        }

        /// <summary>
        /// The set GCLK is red.
        /// </summary>
        /// <param name="isRed">if set to <c>true</c> [is red].</param>
        /// <remarks />
        private void SetGclkIsRed(bool isRed)
        {
            var GclkEnum = ExpandHelper.FindFrequencyControl("GclkClockstr", ChipCommon.Enums.FreqyencyGroupEnum.Advance) as Nova.SampleFrameWork.UI.Wpf.Controls.NovaTextBlock;
            if (GclkEnum != null)
            {
                GclkEnum.IsError = isRed;
                this.RaisePropertyChanged("GclkClockstr");
            }
        }
    }
}
