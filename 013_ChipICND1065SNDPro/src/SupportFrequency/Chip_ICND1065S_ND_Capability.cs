/*
 * Backs the driver-frequency settings of one receiver-card chip configuration: bound properties
 * hold the dot clock, the PMN clock ratio with its P, M and N parts, the enhance flag, the
 * split-count selection and a custom refresh rate. Most setters write their value into both the
 * local Registers list and the receiver card through WriteRegisterHelper, then call
 * UpdateCapability. UpdateCapability runs the calculator, derives refresh rate, GCLK frequency,
 * gray depth and brightness efficiency, and marks out-of-range controls red. The Update* methods
 * run the other way, decoding register bit fields back into the properties. Init has to run first,
 * because UpdateCapability returns while Chip or Registers is null.
 */
using ChipCommon.Model;
using Common.Controls;
using Common.Public.Log;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.SampleFrameWork.UI.Wpf.Controls;
using MessengerToken = Common.Public.Enums.MessengerToken;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ConstValue = Common.Params.ConstValue;
using Register = ChipCommon.Model.Register;
using Chip_ICND1065S_ND_Pro.SupportFrequency2_1;
using Common.Log;

namespace Chip_ICND1065S_ND_Pro.SupportFrequency
{
    /// <summary>
    /// In each of the four PMNR tables every row satisfies R = P / (M * N). For example, 7 / (1 *
    /// 4) = 1.75 and 7 / (2 * 4) = 0.875. SavePMN relies on this to turn a selected ratio into
    /// register values, and UpdateSelectedPMN relies on it to turn register values back into a
    /// ratio.
    /// </summary>
    [ChipChild("Chip_ICND1065S_ND_Pro.ViewModel.UC_ICND1065S_ND_Extend")]
    public class Chip_ICND1065S_ND_Capability : Chip_CapabilityBaseV2_1
    {
        public const byte SHIFT_UNIT_MIN = 4;
        public const byte SHIFT_UNIT_MAX = 64;

        /// <summary>
        /// PMNR转PNM R值和对应的pnm 数据索引。 8位模式
        /// </summary>
        public PMNRStruct[] PMNRStruct8TypeData { get; set; }
        /// <summary>
        /// PMNR转PNM R值和对应的pnm 数据索引。
        /// </summary>
        public PMNRStruct[] PMNRStruct16TypeData { get; set; }

        /// <summary>
        /// Holds the chip passed to Init. UpdateCapability does nothing while it is null.
        /// RegisterUpdateCapability compares its ModeName with the chip selected on the receiver
        /// card.
        /// </summary>
        private object Chip;

        /// <summary>
        /// One calculator per instance. UpdateCapability runs its UpdateCapability first and then
        /// reads LittleRefNumPerVs and GetGclkFreq from it. SetControlRed asks it for the minimum
        /// dot clock.
        /// </summary>
        private readonly Chip_ICND1065S_ND_Caculator _caculator = new Chip_ICND1065S_ND_Caculator();

        /// <summary>
        /// Captured once at construction from the shared receiver-card singleton, not from
        /// _receiverCard. UpdateCapability uses it only to decide whether BrightEfficiency is
        /// computed.
        /// </summary>
        private readonly ReceiverCardConstData _receiverConstData = CommonConstValue.Instance.ReceiverCardInstance.ConstData;

        /// <summary>
        /// 8位/10位模式下的pnmr
        /// </summary>
        private readonly PMNRStruct[] PMNRStruct8Data = new PMNRStruct[]
        { new PMNRStruct(){ R=1.75f,P=7,M=1,N=4},
            new PMNRStruct(){R=2,P=8,M=1,N=4},
            new PMNRStruct(){R=2.5f,P=10,M=1,N=4},
            new PMNRStruct(){R=3,P=12,M=1,N=4},
            new PMNRStruct(){R=3.5f,P=7,M=1,N=2},
            new PMNRStruct(){R=4,P=8,M=1,N=2},
            new PMNRStruct(){R=4.5f,P=9,M=1,N=2},
            new PMNRStruct(){R=5,P=10,M=1,N=2},
            new PMNRStruct(){R=5.5f,P=11,M=1,N=2},
            new PMNRStruct(){R=6,P=12,M=1,N=2},
            new PMNRStruct(){R=7,P=7,M=1,N=1},
            new PMNRStruct(){R=8,P=8,M=1,N=1},
            new PMNRStruct(){R=9,P=9,M=1,N=1},
            new PMNRStruct(){R=10,P=10,M=1,N=1},
        };

        /// <summary>
        /// 16位模式下的pnmr
        /// </summary>
        private readonly PMNRStruct[] PMNRStruct16Data = new PMNRStruct[]
        {
            new PMNRStruct(){R=0.875f,P=7,M=2,N=4},
            new PMNRStruct(){R=1,P=8,M=2,N=4},
            new PMNRStruct(){R=1.25f,P=10,M=2,N=4},
            new PMNRStruct(){R=1.5f,P=12,M=2,N=4},
            new PMNRStruct(){R=1.75f,P=7,M=2,N=2},
            new PMNRStruct(){R=2,P=8,M=2,N=2},
            new PMNRStruct(){R=2.5f,P=10,M=2,N=2},
            new PMNRStruct(){R=3,P=12,M=2,N=2},
            new PMNRStruct(){R=3.5f,P=7,M=2,N=1},
            new PMNRStruct(){R=4,P=8,M=2,N=1},
            new PMNRStruct(){R=4.5f,P=9,M=2,N=1},
            new PMNRStruct(){R=5,P=10,M=2,N=1},
            new PMNRStruct(){R=5.5f,P=11,M=2,N=1},
        };

        /// <summary>
        /// PMNR转PNM R值和对应的数据。 8位优化模式
        /// </summary>
        private readonly PMNRStruct[] OptimizePMNRStruct8Data = new PMNRStruct[]
        { new PMNRStruct(){ R=1.75f,P=7,M=4,N=1},
            new PMNRStruct(){R=2,P=4,M=2,N=1},
            new PMNRStruct(){R=2.5f,P=5,M=2,N=1},
            new PMNRStruct(){R=3,P=6,M=2,N=1},
            new PMNRStruct(){R=3.5f,P=7,M=2,N=1},
            new PMNRStruct(){R=4,P=8,M=2,N=1},
            new PMNRStruct(){R=4.5f,P=9,M=2,N=1},
            new PMNRStruct(){R=5,P=10,M=2,N=1},
            new PMNRStruct(){R=5.5f,P=11,M=2,N=1},
            new PMNRStruct(){R=6,P=12,M=2,N=1},
            new PMNRStruct(){R=7,P=7,M=1,N=1},
            new PMNRStruct(){R=8,P=8,M=1,N=1},
            new PMNRStruct(){R=9,P=9,M=1,N=1},
            new PMNRStruct(){R=10,P=10,M=1,N=1},
        };

        /// <summary>
        /// PMNR转PNM R值和对应的数据。 16位优化模式
        /// </summary>
        private readonly PMNRStruct[] OptimizePMNRStruct16Data = new PMNRStruct[]
        {
            new PMNRStruct(){R=0.875f,P=7,M=8,N=1},
            new PMNRStruct(){R=1,P=4,M=4,N=1},
            new PMNRStruct(){R=1.25f,P=5,M=4,N=1},
            new PMNRStruct(){R=1.5f,P=6,M=4,N=1},
            new PMNRStruct(){R=1.75f,P=7,M=4,N=1},
            new PMNRStruct(){R=2,P=4,M=2,N=1},
            new PMNRStruct(){R=2.5f,P=5,M=2,N=1},
            new PMNRStruct(){R=3,P=6,M=2,N=1},
            new PMNRStruct(){R=3.5f,P=7,M=2,N=1},
            new PMNRStruct(){R=4,P=8,M=2,N=1},
            new PMNRStruct(){R=4.5f,P=9,M=2,N=1},
            new PMNRStruct(){R=5,P=10,M=2,N=1},
            new PMNRStruct(){R=5.5f,P=11,M=2,N=1},
            new PMNRStruct(){R=6,P=12,M=2,N=1},
        };

        #region 字段

        /// <summary>
        /// Kept as a single collection that InitPMNList clears and refills in place. The PMN
        /// setter's key lookup and UpdatePMN's reselection therefore always see the rebuilt
        /// entries.
        /// </summary>
        private ObservableCollection<KeyAndValue> pMN_ItemSourse = new ObservableCollection<KeyAndValue>();


        #endregion 字段

        /// <summary>
        /// Removing the handler before adding it leaves exactly one subscription on the static
        /// SwitchLanguage, even if it was already attached. ClearReferences removes it again.
        /// </summary>
        public Chip_ICND1065S_ND_Capability()
        {
            ConstValue.SwitchLanguage -= UpdateLanguage;
            ConstValue.SwitchLanguage += UpdateLanguage;
        }

        #region 方法

        /// <summary>
        /// 清除引用。防止内存泄露
        /// </summary>
        public void ClearReferences()
        {
            // Once Chip is null, UpdateCapability returns early, so a cleared instance stops
            // recomputing.
            Chip = null;
            FrequencyModel = null;
            ConstValue.SwitchLanguage -= UpdateLanguage;
        }

        #endregion 方法

        #region 属性

        /// <summary>
        /// PMN项
        /// </summary>
        public ObservableCollection<KeyAndValue> PMN_ItemSourse
        {
            get => pMN_ItemSourse;
            set
            {
                pMN_ItemSourse = value;
                RaisePropertyChanged("PMN_ItemSourse");
            }
        }

        private ObservableCollection<int> _n_ItemSourse;

        /// <summary>
        /// N项
        /// </summary>
        public ObservableCollection<int> N_ItemSourse
        {
            get => _n_ItemSourse;
            set
            {
                // Reference comparison: assigning the same collection raises no change
                // notification.
                if (_n_ItemSourse == value)
                {
                    return;
                }

                _n_ItemSourse = value;
                RaisePropertyChanged("N_ItemSourse");
            }
        }

        private ObservableCollection<KeyAndValue> _partNumPerRef_ItemSourse;

        /// <summary>
        /// 面分屏驱动项
        /// </summary>
        public ObservableCollection<KeyAndValue> PartNumPerRef_ItemSourse
        {
            get => _partNumPerRef_ItemSourse;
            set
            {
                _partNumPerRef_ItemSourse = value;
                RaisePropertyChanged("PartNumPerRef_ItemSourse");
            }
        }

        private int _grayDepth;

        /// <summary>
        /// 灰度值
        /// </summary>
        public int GrayDepth
        {
            get => _grayDepth;
            set
            {
                _grayDepth = value;
                RaisePropertyChanged("GrayDepth");
            }
        }

        private KeyAndValue _dclkClock;

        /// <summary>
        /// 点时钟
        /// </summary>
        public override KeyAndValue DclkClock
        {
            get => _dclkClock;
            set
            {
                // A null value or a missing list leaves the current selection untouched. An empty
                // list is rebuilt first so that the key lookup has entries to search.
                if (value == null || DclkClock_ItemSourse == null)
                {
                    return;
                }
                if (IsItemSourceNullOrEmpty(DclkClock_ItemSourse))
                {
                    InitDclkItemList();
                }

                // Stores the list's own item with the same Key, so a KeyAndValue taken from an
                // older list still maps to the current entry.
                _dclkClock = DclkClock_ItemSourse.FirstOrDefault(x => value.Key == x.Key);

                RaisePropertyChanged("DclkClock");
                SaveDclkFreq();

                // The PMN list is rebuilt for the new dot clock, because InitPMNList picks its
                // range from DclkClock.Value. The previous ratio is reselected if the new range
                // still contains it; otherwise the first entry is used.
                UpdatePMN();
                InitDclkPhaseItemList();
                UpdateCapability();
                CapParamChangeComplete(ReceiverParamEnum.DCLK, MessengerToken.DCLK_Change);
            }
        }

        private string _gclkFreq;

        /// <summary>
        /// Gclk Freq
        /// </summary>
        public string GclkFreq
        {
            get => _gclkFreq;
            set
            {
                _gclkFreq = value;
                RaisePropertyChanged("GclkFreq");
                // The value comes from the calculator in UpdateCapability. SaveGclk turns it into
                // a number on the card, and enabling the controls is skipped while a send is in
                // progress.
                SaveGclk();

                if (!CommonConstValue.Instance.IsSending)
                {
                    SetControlEnable();
                }
            }
        }

        private KeyAndValue pMN;

        /// <summary>
        /// PMN
        /// </summary>
        public KeyAndValue PMN
        {
            get => pMN;
            set
            {
                if (value == null || PMN_ItemSourse == null)
                    return;
                // Resolved by Key against the current list. When the key is absent, pMN becomes
                // null, and SavePMN then returns without writing anything.
                pMN = PMN_ItemSourse.FirstOrDefault(x => value.Key == x.Key);

                RaisePropertyChanged("PMN");
                // SavePMN may assign P, M and N through their properties. Each changed value
                // triggers its own save and recompute before the UpdateCapability call below runs.
                SavePMN();

                UpdateCapability();
            }
        }

        private int pMNEnable;

        /// <summary>
        /// PMN增强
        /// </summary>
        public int PMNEnable
        {
            get => pMNEnable;
            set
            {
                if (pMNEnable == value)
                {
                    return;
                }

                pMNEnable = value;
                // SavePMNEnhance runs before UpdatePMN so the PMNR tables already match the new
                // flag when UpdatePMN reassigns PMN and SavePMN looks the ratio up. The rebuild is
                // needed because, for dot clock values of 8 or more, enabling adds the 6 entry
                // (key 13) and disabling drops it.
                SavePMNEnhance();

                UpdatePMN();

                RaisePropertyChanged("PMNEnable");
            }
        }

        private int _p;

        /// <summary>
        /// P
        /// </summary>
        public int P
        {
            get => _p;
            set
            {
                // The equality guard stops the SavePMN-driven assignment from writing and
                // recomputing when P is already the table value. M and N are guarded the same way.
                if (_p == value)
                {
                    return;
                }

                _p = value;

                RaisePropertyChanged("P");
                SaveP();

                UpdateCapability();
            }
        }

        private int _m;

        /// <summary>
        /// M
        /// </summary>
        public int M
        {
            get => _m;
            set
            {
                if (_m == value)
                {
                    return;
                }

                _m = value;

                RaisePropertyChanged("M");
                SaveM();

                UpdateCapability();
            }
        }

        private int _n;

        /// <summary>
        /// N
        /// </summary>
        public int N
        {
            get => _n;
            set
            {
                if (_n == value)
                {
                    return;
                }

                _n = value;

                RaisePropertyChanged("N");
                SaveN();

                UpdateCapability();
            }
        }

        /// <summary>
        /// 2行4列的空块数
        /// </summary>
        public int Line2Col4Empty { get; set; }

        /// <summary>
        /// 3行4列的空块数
        /// </summary>
        public int Line3Col4Empty { get; set; }

        /// <summary>
        /// 4行4列的空块数
        /// </summary>
        public int Line4Col4Empty { get; set; }

        /// <summary>
        /// 5行3列的空块数
        /// </summary>
        public int Line5Col3Empty { get; set; }

        /// <summary>
        /// 5行4列的空块数
        /// </summary>
        public int Line5Col4Empty { get; set; }

        private int _customRefreshRate;

        /// <summary>
        /// 自定义刷新率
        /// </summary>
        public int CustomRefreshRate
        {
            get => _customRefreshRate;
            set
            {
                // The equality guard avoids a rewrite when UpdatePartNumPerRef loads the same rate
                // back from the registers.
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

        private KeyAndValue _partNumPerRef;

        /// <summary>
        /// 面分屏驱动
        /// </summary>
        public KeyAndValue PartNumPerRef
        {
            get => _partNumPerRef;
            set
            {
                // A null value leaves the selection unchanged. This is why UpdatePartNumPerRef,
                // when it reads a key with no list entry (anything above 5), keeps the previous
                // choice.
                if (value == null || PartNumPerRef_ItemSourse == null)
                    return;

                _partNumPerRef = _partNumPerRef_ItemSourse.FirstOrDefault(x => x.Key == value.Key);
                RaisePropertyChanged("PartNumPerRef");
                SavePartNumPerRef();

                UpdateCapability();
            }
        }

        /// <summary>
        /// 初始化面分屏的下拉列表
        /// </summary>
        private void InitPartNumPerRefList()
        {
            // Keys 0 to 4 carry split counts 1, 2, 4, 8 and 16 as Value. Key 5 is the custom
            // entry; its Value 255 is never used as a count, since SavePartNumPerRef branches on
            // key 5. A new collection is built on each call, which lets UpdateLanguage refresh the
            // translated label.
            PartNumPerRef_ItemSourse = new ObservableCollection<KeyAndValue>();
            PartNumPerRef_ItemSourse.Add(new KeyAndValue() { Key = 0, Value = 1, DispalyName = "1" });
            PartNumPerRef_ItemSourse.Add(new KeyAndValue() { Key = 1, Value = 2, DispalyName = "2" });
            PartNumPerRef_ItemSourse.Add(new KeyAndValue() { Key = 2, Value = 4, DispalyName = "4" });
            PartNumPerRef_ItemSourse.Add(new KeyAndValue() { Key = 3, Value = 8, DispalyName = "8" });
            PartNumPerRef_ItemSourse.Add(new KeyAndValue() { Key = 4, Value = 16, DispalyName = "16" });
            PartNumPerRef_ItemSourse.Add(new KeyAndValue() { Key = 5, Value = 255, DispalyName = LangStrResource.ModeBase.GetLangStrEx("自定义", "chip_Custom") });
        }

        /// <summary>
        /// 初始化N项
        /// </summary>
        private void InitNItemList()
        {
            // N values 1, 2 and 4 correspond to register field values 1, 2 and 3 through SaveN and
            // UpdateNUI.
            N_ItemSourse = new ObservableCollection<int>() { 1, 2, 4 };
        }

        /// <summary>
        /// 初始化PMN项
        /// </summary>
        private void InitPMNList()
        {
            // Cleared first. With no dot clock selected, the list stays empty and later key
            // lookups find nothing.
            PMN_ItemSourse.Clear();
            if (DclkClock == null)
            {
                return;
            }
            // Parsed through the value's string form. Zero or a negative result falls back to
            // 12.5, which selects the upper range below.
            var dclkCycle = float.Parse(DclkClock.Value.ToString());

            //因为没有默认的点时钟，dclkCycle给出一个默认值。
            if (dclkCycle <= 0)
            {
                dclkCycle = 12.5F;
            }

            // Below 8, keys 0 to 13 hold 1.75, then 2 to 6 in steps of 0.5 (keys 1 to 9), then 7
            // to 10 (keys 10 to 13). This is exactly the R column of the 8-bit PMNR tables.
            if (dclkCycle < 8f)
            {
                var pmn = 1.75F;
                PMN_ItemSourse.Add(new KeyAndValue() { Key = 0, Value = pmn, DispalyName = pmn.ToString() });
                for (int i = 0; i < 9; i++)
                {
                    pmn = 2 + (0.5F * i);
                    PMN_ItemSourse.Add(new KeyAndValue() { Key = i + 1, Value = pmn, DispalyName = pmn.ToString() });
                }

                for (int i = 0; i < 4; i++)
                {
                    pmn = 7 + (1 * i);
                    PMN_ItemSourse.Add(new KeyAndValue() { Key = i + 10, Value = pmn, DispalyName = pmn.ToString() });
                }
            }
            else
            {
                // From 8 upward the list holds 0.875, then 1 to 2 in steps of 0.25 (keys 1 to 5),
                // then 2.5 upward in steps of 0.5 from key 6. It ends at 5.5 (key 12), or at 6
                // (key 13) with PMNEnable set, matching the R column of the plain and optimized
                // 16-bit tables.
                var pmn = 0.875F;
                PMN_ItemSourse.Add(new KeyAndValue() { Key = 0, Value = pmn, DispalyName = pmn.ToString() });
                for (int i = 0; i < 5; i++)
                {
                    pmn = 1 + (0.25F * i);
                    PMN_ItemSourse.Add(new KeyAndValue() { Key = i + 1, Value = pmn, DispalyName = pmn.ToString() });
                }
                if (PMNEnable > 0)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        pmn = 2.5F + (0.5F * i);
                        PMN_ItemSourse.Add(new KeyAndValue() { Key = i + 6, Value = pmn, DispalyName = pmn.ToString() });
                    }
                }
                else
                {
                    for (int i = 0; i < 7; i++)
                    {
                        pmn = 2.5F + (0.5F * i);
                        PMN_ItemSourse.Add(new KeyAndValue() { Key = i + 6, Value = pmn, DispalyName = pmn.ToString() });
                    }
                }
            }

            // The custom entry always has key 20 and Value 255. SavePMN sets the custom bit from
            // key 20, SavePMN and SetControlEnable treat Value 255 as custom, and
            // UpdateSelectedPMN reaches it as the last item.
            PMN_ItemSourse.Add(new KeyAndValue() { Key = 20, Value = 255, DispalyName = LangStrResource.ModeBase.GetLangStrEx("自定义", "chip_Custom") });
        }

        /// <summary>
        /// 更新面分屏驱动
        /// <para>Registers:6</para>
        /// </summary>
        private void UpdatePartNumPerRef()
        {
            if (_receiverCard == null || !(Registers != null && Registers.Count > 0) || IsItemSourceNullOrEmpty(PartNumPerRef_ItemSourse))
            {
                return;
            }

            // The selection key comes from Registers[5].V bits 7..0 and the custom rate from bits
            // 15..8. For example, V = 0x3205 gives key 5 (custom) and rate 0x32 = 50. Assigning
            // the properties runs their saves, which write the same values back.
            var count = (byte)UIntOperation.GetBitsValue(Registers[5].V, 7, 0);
            PartNumPerRef = PartNumPerRef_ItemSourse.FirstOrDefault(x => x.Key == count);
            CustomRefreshRate = (byte)UIntOperation.GetBitsValue(Registers[5].V, 15, 8);
        }

        /// <summary>
        /// 更新Gclk 倍频使能
        /// </summary>
        private void UpdatePMNEnable()
        {
            if (_receiverCard == null || Registers == null || Registers.Count <= 0)
            {
                return;
            }
            // Bit 1 of Registers[6].V. The setter acts only on a change, and then it swaps the
            // PMNR tables and rebuilds the PMN list.
            this.PMNEnable = (byte)UIntOperation.GetBitsValue(this.Registers[6].V, 1, 1);
        }

        /// <summary>
        /// 更新Gclk 倍频选择
        /// </summary>
        private void UpdateSelectedPMN()
        {
            if (_receiverCard == null || PMN_ItemSourse == null || Registers == null || Registers.Count <= 0)
            {
                return;
            }

            // When bit 0 of Registers[6].V is set, the custom entry is selected and the P, M and N
            // fields are left for UpdatePUI, UpdateMUI and UpdateNUI to show as they are.
            if (UIntOperation.GetBitsValue(Registers[6].V, 0, 0) == 1) //PMN自定义使能
            {
                PMN = PMN_ItemSourse.LastOrDefault();
            }
            else
            {
                bool flag = false;
                byte p = (byte)UIntOperation.GetBitsValue(Registers[3].R, 4, 0);
                byte m = (byte)UIntOperation.GetBitsValue(Registers[2].R, 4, 0);
                byte sub_field = (byte)UIntOperation.GetBitsValue(Registers[4].R, 1, 0);
                byte gclk_freq_n = ChipHelper.RegValueToGclkFreqN(sub_field);

                // The ratio is truncated to three decimals and compared with list values scaled by
                // 1000. For example, p 7, m 2 and gclk_freq_n 4 give 7 / 8 = 0.875, which becomes
                // 875 and picks the 0.875 entry. A ratio with no matching entry falls back to the
                // custom entry.
                var pmn = Convert.ToSingle((int)((p * 1.0 / (m * gclk_freq_n * 1.0)) * 1000) / 1000.0);
                foreach (var tmp in PMN_ItemSourse)
                {
                    if (float.Parse(tmp.Value.ToString()) * 1000 == (int)(pmn * 1000))
                    {
                        PMN = tmp;
                        flag = true;
                        break;
                    }
                }
                if (!flag)
                {
                    PMN = PMN_ItemSourse.LastOrDefault();
                }
            }
        }

        /// <summary>
        /// 更新选择的pmn
        /// </summary>
        private void UpdatePMN()
        {
            // The current ratio is remembered before InitPMNList clears the list, because the old
            // PMN item is no longer in the rebuilt list.
            if (_receiverCard == null || PMN_ItemSourse == null || PMN == null)
                return;
            //重新保存当前R值
            var currentR = float.Parse(PMN.Value.ToString());
            InitPMNList();
            // Matched by Value rather than Key, because keys shift between the two ranges. For
            // example, 2.5 is key 2 in the lower range but key 6 in the upper one.
            var selectPNM = PMN_ItemSourse.FirstOrDefault(x => Convert.ToSingle(x.Value) == currentR);
            if (selectPNM != null)
            {
                PMN = selectPNM;
            }
            else
            {
                PMN = PMN_ItemSourse[0];
            }
        }

        /// <summary>
        /// 更新Gclk P
        /// <para>Registers:3</para>
        /// </summary>
        private void UpdatePUI()
        {
            if (_receiverCard == null || Registers == null || Registers.Count <= 0)
            {
                return;
            }
            // Clamped to at least 1, so a zero field never produces P = 0. UpdateMUI does the same
            // for M, which keeps the divisions by M in SetControlRed finite.
            P = (int)Math.Max(UIntOperation.GetBitsValue(Registers[3].R, 4, 0), 1);
        }

        /// <summary>
        /// 更新Gclk M
        /// <para>Registers:2</para>
        /// </summary>
        private void UpdateMUI()
        {
            if (_receiverCard == null || Registers == null || Registers.Count <= 0)
            {
                return;
            }
            M = (int)Math.Max(UIntOperation.GetBitsValue(Registers[2].R, 4, 0), 1);
        }

        /// <summary>
        /// 更新点时钟倍频
        /// </summary>
        private void UpdateNUI()
        {
            if (_receiverCard == null ||
                Registers == null || Registers.Count <= 0
                || N_ItemSourse == null)
                return;
            // The field value minus one is the exponent of two: field 1 gives N 1, 2 gives 2, 3
            // gives 4, and 0 is clamped to N 1. If 2 to that power is not in N_ItemSourse,
            // FirstOrDefault yields 0.
            int x = (int)UIntOperation.GetBitsValue(Registers[4].R, 1, 0) - 1;
            x = x < 0 ? 0 : x;
            N = (int)N_ItemSourse.FirstOrDefault(x1 => x1 == (int)Math.Pow(2, x));
        }

        /// <summary>
        /// 保存面分屏驱动
        /// <para>Registers:6,7</para>
        /// </summary>
        private void SavePartNumPerRef()
        {
            if (_receiverCard == null || Registers == null || Registers.Count <= 0)
            {
                return;
            }

            // The key goes to B index 5 bits 7..0. For keys 0 to 4, the count (1 to 16) becomes
            // CapabilityParam.SubFields, and the R field receives ChipHelper.GetGclkNumBySubField
            // of it. For custom key 5, the R field receives CustomRefreshRate instead, cast to a
            // byte, so 300 would become 44.
            WriteRegisterHelper.WriteRegister(Registers, RGBType.B, 5, 7, 0, (uint)PartNumPerRef.Key);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.B, 5, 7, 0, (uint)PartNumPerRef.Key);

            if (PartNumPerRef.Key != 5)
            {
                var partGclk = Convert.ToByte(PartNumPerRef.Value);
                _receiverCard.ConstData.CapabilityParam.SubFields = partGclk;
                WriteRegisterHelper.WriteRegister(Registers, RGBType.R, 5, 7, 0, (uint)ChipHelper.GetGclkNumBySubField(partGclk));
                WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.R, 5, 7, 0, (uint)ChipHelper.GetGclkNumBySubField(partGclk));
            }
            else
            {
                WriteRegisterHelper.WriteRegister(Registers, RGBType.R, 5, 7, 0, (byte)CustomRefreshRate);
                WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.R, 5, 7, 0, (byte)CustomRefreshRate);
            }
        }

        /// <summary>
        /// 保存自定义刷新率
        /// <para>Registers:6,7</para>
        /// </summary>
        private void SaveCustomRefreshRate()
        {
            if (_receiverCard == null || Registers == null || Registers.Count <= 0)
            {
                return;
            }

            // The rate always goes to B bits 15..8. It is also copied to R bits 7..0 only when
            // Registers[5].V bits 7..0 read 5, which mirrors the custom branch of
            // SavePartNumPerRef.
            WriteRegisterHelper.WriteRegister(Registers, RGBType.B, 5, 15, 8, (byte)CustomRefreshRate);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.B, 5, 15, 8, (byte)CustomRefreshRate);

            if (UIntOperation.GetBitsValue(Registers[5].V, 7, 0) == 5)
            {
                WriteRegisterHelper.WriteRegister(Registers, RGBType.R, 5, 7, 0, (byte)CustomRefreshRate);
                WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.R, 5, 7, 0, (byte)CustomRefreshRate);
            }
        }

        /// <summary>
        /// 保存PMN增强
        /// <para>Registers:6</para>
        /// </summary>
        private void SavePMNEnhance()
        {
            if (_receiverCard == null || Registers == null || Registers.Count <= 0)
            {
                return;
            }

            // The flag goes to B index 6 bit 1, and then the tables are swapped. Optimized rows
            // reach the same R with N = 1 and a larger M. For example, R 1.75 becomes P 7, M 4, N
            // 1 instead of P 7, M 1, N 4.
            WriteRegisterHelper.WriteRegister(Registers, RGBType.B, 6, 1, 1, (byte)this.pMNEnable);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.B, 6, 1, 1, (byte)this.pMNEnable);

            if (PMNEnable > 0)
            {
                this.PMNRStruct8TypeData = OptimizePMNRStruct8Data;
                this.PMNRStruct16TypeData = OptimizePMNRStruct16Data;
            }
            else
            {
                this.PMNRStruct8TypeData = PMNRStruct8Data;
                this.PMNRStruct16TypeData = PMNRStruct16Data;
            }
        }

        /// <summary>
        /// 保存Gclk倍频
        /// <para>Registers:6</para>
        /// </summary>
        private void SavePMN()
        {
            if (_receiverCard == null || PMN == null || Registers == null || Registers.Count <= 0 || PMNRStruct8TypeData == null)
            {
                return;
            }

            // Defaults used when no table row matches the selected ratio; they equal the 1.75 row
            // of the plain 8-bit table.
            byte P = 7;
            byte M = 1;
            byte N = 4;

            // The custom flag (B index 6 bit 0) is written before the 255 check. Choosing the
            // custom entry therefore sets the flag and leaves P, M and N as the user entered them.
            WriteRegisterHelper.WriteRegister(Registers, RGBType.B, 6, 0, 0, (byte)(PMN.Key == 20 ? 1 : 0));
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.B, 6, 0, 0, (byte)(PMN.Key == 20 ? 1 : 0));

            if (Convert.ToInt32(PMN.Value) == 255)
            {
                return;
            }

            // Table choice compares 125 / DclkUnitCycle with 8, the same threshold InitPMNList
            // applies to DclkClock.Value. For example, a DclkUnitCycle of 25 gives 5, so the 8-bit
            // table is used.
            if (125.0f / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle < 8)
            {
                foreach (var tmp in this.PMNRStruct8TypeData)
                {
                    // Ratios are compared as truncated thousandths rather than raw floats. The
                    // loop has no break, so the last matching row wins, but each table has only
                    // one row per R.
                    if ((int)(tmp.R * 1000) == (int)(float.Parse(PMN.Value.ToString()) * 1000))
                    {
                        P = tmp.P;
                        M = tmp.M;
                        N = tmp.N;
                    }
                }
            }
            else
            {
                foreach (var tmp in PMNRStruct16TypeData)
                {
                    if ((int)(tmp.R * 1000) == (int)(float.Parse(PMN.Value.ToString()) * 1000))
                    {
                        P = tmp.P;
                        M = tmp.M;
                        N = tmp.N;
                    }
                }
            }

            // The card's capability parameters get the table values directly, independent of the
            // property guards below.
            _receiverCard.ConstData.CapabilityParam.GclkFreqP = P;
            _receiverCard.ConstData.CapabilityParam.GclkFreqM = M;
            _receiverCard.ConstData.CapabilityParam.GclkFreqN = N;

            // Assigned through the properties, which the byte locals shadow, so each changed value
            // also runs SaveP, SaveM or SaveN and UpdateCapability.
            this.P = P;
            this.M = M;
            this.N = N;
        }

        /// <summary>
        /// SaveGclk
        /// </summary>
        public void SaveGclk()
        {
            if (_receiverCard == null || DclkClock == null || _gclkFreq == null)
                return;
            // GclkUnitCycle takes the dot clock Key. A display string such as "12.5MHz" is
            // stripped to "12.5" and parsed. An unparsable string leaves TargetGclk unchanged.
            _receiverCard.ConstData.CapabilityParam.GclkUnitCycle = (uint)DclkClock.Key;
            string gclk = _gclkFreq.Replace("MHz", "");
            if (float.TryParse(gclk, out float gclkValue))
            {
                _receiverCard.ConstData.CapabilityParam.TargetGclk = gclkValue;
            }
        }

        /// <summary>
        /// 保存P值
        /// <para>Registers:3</para>
        /// </summary>
        private void SaveP()
        {
            // The local list and the card are written independently, so one is still updated when
            // the other is missing.
            if (this.Registers!=null)
            {
                WriteRegisterHelper.WriteRegister(Registers, RGBType.R, 3, 4, 0, (uint)this._p);
            }
            if (this._receiverCard!=null)
            {
                WriteRegisterHelper.WriteReceiverRegister(_receiverCard,RGBType.R, 3, 4, 0, (uint)this._p);
            }
        }

        /// <summary>
        /// 保存M值
        /// <para>Registers:2</para>
        /// </summary>
        private void SaveM()
        {
            if (this.Registers!=null&&this.Registers.Count>0)
            {
                WriteRegisterHelper.WriteRegister(Registers, RGBType.R, 2, 4, 0, (uint)this._m);
            }

            if (this._receiverCard!=null)
            {
                WriteRegisterHelper.WriteReceiverRegister(_receiverCard,RGBType.R, 2, 4, 0, (uint)this._m);
            }
        }

        /// <summary>
        /// 保存N值
        /// <para>Registers:4</para>
        /// </summary>
        private void SaveN()
        {
         
            // Inverse of UpdateNUI: log2(N) + 1 maps N 1, 2 and 4 to field values 1, 2 and 3.
            uint val = ((uint)(Math.Log(N, 2)) + 1);
            if (this.Registers!=null)
            {
                WriteRegisterHelper.WriteRegister(Registers, RGBType.R, 4, 1, 0, val);
            }

            if (this._receiverCard!=null)
            {
                WriteRegisterHelper.WriteReceiverRegister(_receiverCard,RGBType.R, 4, 1, 0, val);
            }
        }

        #endregion 方法

        /// <summary>
        /// Stores the registers, chip and frequency model and picks the PMNR tables. It builds the
        /// dropdown lists only on the first call; later calls keep the existing lists and
        /// selections. It then decodes register values into the properties and recomputes the
        /// capability. InitPMNList follows InitDclkItemList because it reads DclkClock. The
        /// register decoding comes after the lists so that the setters' key lookups find entries.
        /// </summary>
        public override void Init(object chipTemp, List<Register> regs, AddFrequencyModel frequencyModel, bool isFirst = true)
        {
            Registers = regs;
            this.Chip = chipTemp;
            FrequencyModel = frequencyModel;

            // The tables follow the current enhance bit until SavePMNEnhance or UpdatePMNEnable
            // switches them.
            PMNRStruct8TypeData = PMNEnable > 0 ? OptimizePMNRStruct8Data : PMNRStruct8Data;
            PMNRStruct16TypeData = PMNEnable > 0 ? OptimizePMNRStruct16Data : PMNRStruct16Data;

            if (isFirst)
            {
                InitDclkItemList();
                InitDclkPhaseItemList();
                InitNItemList();
                InitPMNList();
                InitPartNumPerRefList();
            }

            UpdateReceiverCardToUIParam();
            UpdateCapability();
        }

        #region override

        /// <summary>
        /// 根据锁存行列数设置寄存器参数
        /// </summary>
        /// <param name="registers"></param>
        /// <param name="index"></param>
        /// <param name="startBit"></param>
        /// <param name="endBit"></param>
        public override void SetScanCountToRegister(List<Register> registers, ushort index = 0, byte startBit = 5, byte endBit = 0)
        {
            // Ignores the caller's index and bit range and always passes index 0, bits 5..0.
            base.SetScanCountToRegister(registers, 0, 5, 0);
        }

        public override void RegisterUpdateCapability(float vsfreq = -1.0F)
        {
            // Proceeds only when vsfreq equals FrequencyModel.FixedValue, so the default of -1
            // passes only if FixedValue is also -1. It also stops while sending or while chip
            // parameters are being calculated.
            if (this._receiverCard.ConstData.CabinetConstructionInfo == null ||
                     this._receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos == null ||
                     vsfreq != FrequencyModel.FixedValue ||
                     CommonConstValue.Instance.IsSending || CommonConstValue.Instance.IsCaculateChipParam)
                return;
            //计算的寄存器，加入芯片换类型判断
            var Chip_SelectChip = _receiverCard.ChipList?[_receiverCard.SelectChipModelIndex] as IChipCommon;
            var currentChip = this.Chip as IChipCommon;

            // Also stops when the receiver card's selected chip has a different ModeName from the
            // chip given to Init.
            if (Chip_SelectChip == null || currentChip == null || Chip_SelectChip.ModeName != currentChip.ModeName)
            {
                return;
            }
            this.SyncRegisterData();
            UpdateCapability();
        }

        public override AddFrequencyModel GetFrequencyModel()
        {
            // Expects the selected chip to be a Chip_ICND1065S_ND; the direct cast throws
            // InvalidCastException otherwise. This instance's position in CardParam indexes
            // FrequencyDefaults, and a missing instance or an index past the end returns null.
            var chip = (Chip_ICND1065S_ND)ChipCommon.ConstValue.NowSelectChipCommon;
            var index = chip.CardParam.IndexOf(this);
            if (index < 0 || index >= chip.FrequencyDefaults.Count)
            {
                return null;
            }
            return chip.FrequencyDefaults[index];
        }

        public override void SaveUIParamToReceiverCard()
        {
            if (_receiverCard == null)
            {
                return;
            }
            base.SaveUIParamToReceiverCard();
            // SavePMNEnhance comes before SavePMN so the ratio is looked up in tables that match
            // the enhance flag. SavePartNumPerRef comes before SaveCustomRefreshRate, whose
            // R-field copy depends on the selection field in Registers[5].V.
            SavePMNEnhance();
            SavePMN();
            SaveP();
            SaveM();
            SaveN();
            SaveGclk();
            SavePartNumPerRef();
            SaveCustomRefreshRate();
        }

        public override void UpdateReceiverCardToUIParam()
        {
            UpdatePartNumPerRef();
            // PMNEnable is loaded before the selected PMN because changing it rebuilds the PMN
            // list. P, M and N are read after the PMN selection, so the register values override
            // whatever SavePMN derived from the tables along the way.
            UpdatePMNEnable();
            UpdateSelectedPMN();
            UpdatePUI();
            UpdateMUI();
            UpdateNUI();
            base.UpdateReceiverCardToUIParam();
        }

        public override void UpdateCapability(float vsfreq = -1)
        {
            // Rate priority: an explicit vsfreq first, then FrequencyModel.FixedValue, then 60.
            var frefreshRate = 60.0F;

            if (Chip == null || _receiverCard == null || Registers == null)
            {
                return;
            }

            if (FrequencyModel != null)
            {
                frefreshRate = FrequencyModel.FixedValue;
            }

            if (vsfreq != -1)
            {
                frefreshRate = vsfreq;
            }

            // The calculator works on _receiverCard. Its LittleRefNumPerVs is written to R index 1
            // bits 6..0 in both the local list and the card.
            _caculator.UpdateCapability<ModuleChipType>(_receiverCard, frefreshRate, false);
            WriteRegisterHelper.WriteRegister(Registers, RGBType.R, 1, 6, 0, (uint)_caculator.LittleRefNumPerVs);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.R, 1, 6, 0, (uint)_caculator.LittleRefNumPerVs);

            try
            {
                // For example, RefNumPerVs 8 at rate 60 gives RefreshRate 480; the int cast drops
                // any fraction.
                RefreshRate = (int)(_receiverCard.ConstData.CapabilityParam.RefNumPerVs * frefreshRate);

                if (DclkClock != null && DclkClock.Value != null)
                {
                    // Setting GclkFreq also runs SaveGclk and, when not sending, SetControlEnable.
                    GclkFreq = _caculator.GetGclkFreq(_receiverCard, 125.0F / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
                }

                GrayDepth = (int)_receiverCard.ConstData.CapabilityParam.GrayDepth;

                if (_receiverConstData.CapabilityParam.BrightEfficiency > 0)
                {
                    // Shown as a percentage with two decimals, for example 0.87654 becomes 87.65.
                    // The guard reads the singleton's constant data, while the value itself comes
                    // from _receiverCard.
                    BrightEfficiency = decimal.Parse(((float)(_receiverCard.ConstData.CapabilityParam.BrightEfficiency * 100)).ToString("f2"));
                }
            }
            catch (DivideByZeroException ex)
            {
                // Only DivideByZeroException is caught and logged; any other exception propagates.
                // SetControlStatus still runs after a logged failure.
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = "计算参数错误",
                    Content = $"Function = UpdateCapability, Exception={ex.StackTrace}",
                    ErrLevel = ErrLevel.Error
                });
            }

            SetControlStatus();
        }

        /// <summary>
        /// 设置参数是否超过该芯片的最大表示范围。超过范围红色提示。
        /// </summary>
        public override void SetControlStatus()
        {
            // The error flags and enable states are left as they are while a send is in progress.
            if (!CommonConstValue.Instance.IsSending)
            {
                SetControlRed();
                SetControlEnable();
            }
        }

        /// <summary>
        /// 超出范围红色提示
        /// </summary>
        public override void SetControlRed()
        {
            if (_receiverCard == null)
            {
                return;
            }

            // The dot clock control is optional. The split-count check needs both the
            // PartNumPerRef and CustomRefreshRate controls and returns without them, which skips
            // every later check.
            var dclkControl = ExpandHelper.FindFrequencyControl("DclkClock", FreqyencyGroupEnum.Driver) as NovaComboBox;
            var partNumPerRefControl = ExpandHelper.FindFrequencyControl("PartNumPerRef", FreqyencyGroupEnum.Driver) as NovaComboBox;
            var customRefreshRateControl = ExpandHelper.FindFrequencyControl("CustomRefreshRate", FreqyencyGroupEnum.Driver) as NovaNumberField;
            if (partNumPerRefControl == null || customRefreshRateControl == null)
            {
                return;
            }

            // The largest of the R, G and B values in bits 7..0 of Registers[6].
            var subField = Math.Max(Math.Max(
                UIntOperation.GetBitsValue(Registers[6].R, 7, 0),
                UIntOperation.GetBitsValue(Registers[6].G, 7, 0)),
                UIntOperation.GetBitsValue(Registers[6].B, 7, 0));

            // Which control can turn red depends on whether group 5's VRed selection field holds
            // the custom key 5. The other control is cleared, and the active one turns red when
            // subField exceeds group 5's Red bits 7..0.
            if (UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[5].VRed, 7, 0) != 5)
            {
                customRefreshRateControl.IsError = false;
                partNumPerRefControl.IsError = subField > UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, 0);
            }

            if (UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[5].VRed, 7, 0) == 5)
            {
                partNumPerRefControl.IsError = false;
                customRefreshRateControl.IsError = subField > UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, 0);
            }

            var dclkCycle = 125.0F / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
            if (dclkControl != null && DclkClock != null && FrequencyModel != null)
            {
                var dclkMin = _caculator.GetDclkFreMin(_receiverCard, FrequencyModel.FixedValue);
                // For example, Key 10 gives 12.5. The control is red when that is below the
                // calculator's minimum for the fixed frequency, or when 125 / DclkUnitCycle falls
                // under 4.
                dclkControl.IsError = 125.0F / DclkClock.Key < dclkMin || dclkCycle < 4;
            }

            if (ExpandHelper.FindFrequencyControl("BrightEfficiency", FreqyencyGroupEnum.Driver) is NovaTextBlock brightEfficiencyControl)
            {
                brightEfficiencyControl.IsError = BrightEfficiency > 100;
            }

            if (ExpandHelper.FindFrequencyControl("P", FreqyencyGroupEnum.Driver) is NovaNumberField NovaP
                && ExpandHelper.FindFrequencyControl("M", FreqyencyGroupEnum.Driver) is NovaNumberField NovaM)
            {
                // With d = 125 / DclkUnitCycle, P is red when d * P / M leaves 7..88 or when P /
                // (M * N) drops under 0.875, the smallest ratio in the tables. M is also red when
                // d / M leaves 1..10. Example: d 12.5, P 7, M 1 gives 87.5 and is accepted, while
                // P 8 gives 100 and is red.
                NovaP.IsError = ((dclkCycle * P / M) > 88 || (dclkCycle * P / M) < 7) || ((P * 1.0f) / (M * N) < 0.875);
                NovaM.IsError = ((dclkCycle / M) > 10 || (dclkCycle / M) < 1) || ((dclkCycle * P / M) > 88 || (dclkCycle * P / M) < 7) || ((P * 1.0f) / (M * N) < 0.875);
            }

            // Raised after the flags are set so bound views re-read P and M.
            RaisePropertyChanged("P");
            RaisePropertyChanged("M");
            if (ExpandHelper.FindFrequencyControl("GclkFreq", FreqyencyGroupEnum.Driver) is NovaTextBlock gclk)
            {
                // Red when group 1's Red bits 6..0 plus one is under 16, for example 14 + 1 = 15.
                gclk.IsError = UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[1].Red, 6, 0) + 1 < 16;
            }
        }

        /// <summary>
        /// 设置控件可编辑状态
        /// </summary>
        public override void SetControlEnable()
        {
            if (_receiverCard == null || PMN == null)
            {
                return;
            }

            var NovaLineStartTime = ExpandHelper.FindFrequencyControl("LineStartTime", FreqyencyGroupEnum.Driver) as NovaNumberField;
            // The maximum line start time is BlankTime divided by DclkUnitCycle, rounded up. For
            // example, 100 / 8 = 12.5 gives 13.
            var maxValue = (int)Math.Ceiling((1.0 * _receiverCard.ConstData.DecodeParamCBB.BlankTime) / (1.0 * _receiverCard.ConstData.CapabilityParam.DclkUnitCycle));
            if (NovaLineStartTime != null)
            {
                NovaNumFiledControlOperation.SetControlMaxValue(NovaLineStartTime, maxValue);
            }

            var NovaCustomRefreshRate = ExpandHelper.FindFrequencyControl("CustomRefreshRate", FreqyencyGroupEnum.Driver) as NovaNumberField;
            // Each missing control returns early, which skips the enable settings after it.
            if (NovaCustomRefreshRate == null || PartNumPerRef == null)
            {
                return;
            }
            var bIsEnable = PartNumPerRef.Key == 5;  //是否自定义刷新率
            NovaNumFiledControlOperation.SetControlEnableValue(NovaCustomRefreshRate, bIsEnable);
            var novaP = ExpandHelper.FindFrequencyControl("P", FreqyencyGroupEnum.Driver) as NovaNumberField;
            if (novaP == null)
            {
                return;
            }
            var novaM = ExpandHelper.FindFrequencyControl("M", FreqyencyGroupEnum.Driver) as NovaNumberField;
            if (novaM == null)
            {
                return;
            }
            var novaN = ExpandHelper.FindFrequencyControl("N", FreqyencyGroupEnum.Driver) as NovaComboBox;
            if (novaN == null)
            {
                return;
            }

            // Outside the custom entry, SavePMN fills P, M and N from the tables, so the fields
            // stay read-only.
            bIsEnable = Convert.ToInt32(PMN.Value) == 255;   //是否自定义PMN
            NovaNumFiledControlOperation.SetControlEnableValue(novaP, bIsEnable);
            NovaNumFiledControlOperation.SetControlEnableValue(novaM, bIsEnable);
            ComboxControlOperation.SetControlEnableValue(novaN, bIsEnable);
        }

        /// <summary>
        /// 更新语言切换
        /// </summary>
        public override void UpdateLanguage()
        {
            // Both lists are rebuilt to pick up the translated custom label. Selections are
            // restored by key directly on the backing fields, so no save, table lookup or
            // recompute runs, only change notifications.
            if (PartNumPerRef == null || PMN == null || PartNumPerRef_ItemSourse == null || PMN_ItemSourse == null)
            {
                return;
            }

            InitPartNumPerRefList();
            _partNumPerRef = PartNumPerRef_ItemSourse.FirstOrDefault(x => x.Key == _partNumPerRef.Key);
            RaisePropertyChanged("PartNumPerRef");

            InitPMNList();
            pMN = PMN_ItemSourse.FirstOrDefault(x => x.Key == pMN.Key);
            RaisePropertyChanged("PMN");
        }
        #endregion
    }
}
