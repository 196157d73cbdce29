/*
 * Exposes a receiver chip's clock and refresh settings to a WPF frequency panel and keeps them in
 * step with a register list and the receiver card. Setters for Dclk, the PMN ratio, P, M, N, the
 * refresh multiple and the custom refresh rate write their bits into both the local Registers and
 * the receiver card, then call UpdateCapability. UpdateCapability runs the calculator, writes its
 * per-Vs count back, refreshes derived values and re-evaluates control error and enable states.
 * Init must run before the rest works: it stores registers, chip and frequency model, builds
 * option lists, reads registers back into properties and recalculates. One assignment can cascade:
 * setting PMN sets P, M and N, and each of those triggers its own save and recalculation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Chip_FM6565E_ND_Pro.SupportFrequency2_1;
using ChipCommon;
using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Common.Controls;
using Common.Log;
using Common.Params;
using LangStrResource;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.PDLayer.Plugins.ChipCommon.IP.Parameters;
using Nova.SampleFrameWork.UI.Wpf.Controls;

namespace Chip_FM6565E_ND_Pro.SupportFrequency
{
    /// <summary>
    /// 频率相关的属性及方法
    /// </summary>
    [ChipChild("Chip_FM6565E_ND_Pro.ViewModel.UC_FM6565E_ND_Extend")]
    public class Chip_FM6565E_ND_Capability : Chip_CapabilityBaseV2_1
    {
        /// <summary>
        /// Builds the two ratio tables. In every row R equals P / (M * N). For example, 7 / (1 * 4)
        /// = 1.75 in the first table and 7 / (2 * 4) = 0.875 in the second. The PMN list is filled
        /// from one table, and the selected R is mapped back to its P, M and N.
        /// </summary>
        public Chip_FM6565E_ND_Capability()
        {
            Chip = null;
            _caculator = new Chip_FM6565E_ND_Caculator();
            _receiverConstData = CommonConstValue.Instance.ReceiverCardInstance.ConstData;

            // Rows for the low-Dclk case with M = 1. InitPMNList uses this table when the Dclk
            // value is below 8.
            pMNRStruct8Data = new PMNRStruct[]
            {
                new PMNRStruct {R = 1.75f, P = 7, M = 1, N = 4},
                new PMNRStruct {R = 2f, P = 8, M = 1, N = 4},
                new PMNRStruct {R = 2.5f, P = 10, M = 1, N = 4},
                new PMNRStruct {R = 3f, P = 12, M = 1, N = 4},
                new PMNRStruct {R = 3.5f, P = 7, M = 1, N = 2},
                new PMNRStruct {R = 4f, P = 8, M = 1, N = 2},
                new PMNRStruct {R = 4.5f, P = 9, M = 1, N = 2},
                new PMNRStruct {R = 5f, P = 10, M = 1, N = 2},
                new PMNRStruct {R = 5.5f, P = 11, M = 1, N = 2},
                new PMNRStruct {R = 6f, P = 12, M = 1, N = 2},
                new PMNRStruct {R = 7f, P = 7, M = 1, N = 1},
                new PMNRStruct {R = 8f, P = 8, M = 1, N = 1},
                new PMNRStruct {R = 9f, P = 9, M = 1, N = 1},
                new PMNRStruct {R = 10f, P = 10, M = 1, N = 1}
            };

            // Rows with M = 2, which halve R compared with the same P and N in the first table.
            // They are used when Dclk is 8 or more.
            pMNRStruct16Data = new PMNRStruct[]
            {
                new PMNRStruct {R = 0.875f, P = 7, M = 2, N = 4},
                new PMNRStruct {R = 1f, P = 8, M = 2, N = 4},
                new PMNRStruct {R = 1.25f, P = 10, M = 2, N = 4},
                new PMNRStruct {R = 1.5f, P = 12, M = 2, N = 4},
                new PMNRStruct {R = 1.75f, P = 7, M = 2, N = 2},
                new PMNRStruct {R = 2f, P = 8, M = 2, N = 2},
                new PMNRStruct {R = 2.5f, P = 10, M = 2, N = 2},
                new PMNRStruct {R = 3f, P = 12, M = 2, N = 2},
                new PMNRStruct {R = 3.5f, P = 7, M = 2, N = 1},
                new PMNRStruct {R = 4f, P = 8, M = 2, N = 1},
                new PMNRStruct {R = 4.5f, P = 9, M = 2, N = 1},
                new PMNRStruct {R = 5f, P = 10, M = 2, N = 1},
                new PMNRStruct {R = 5.5f, P = 11, M = 2, N = 1},
                new PMNRStruct {R = 6f, P = 12, M = 2, N = 1}
            };
            // Created empty so InitPMNList can call Clear and Add on it without a null check.
            pMN_ItemSourse = new ObservableCollection<KeyAndValue>();

            // 多语言
            Common.Params.ConstValue.SwitchLanguage -= UpdateLanguage;
            // Removing before adding keeps at most one subscription of this instance's handler.
            // The event source holds a reference to this instance until ClearReferences detaches
            // it.
            Common.Params.ConstValue.SwitchLanguage += UpdateLanguage;
        }

        public const byte SHIFT_UNIT_MIN = 4;
        public const byte SHIFT_UNIT_MAX = 64;
        /// <summary>
        /// The chip object handed to Init. UpdateCapability does nothing while it is null, and
        /// RegisterUpdateCapability compares its ModeName with the card's selected chip.
        /// </summary>
        private object Chip;
        private readonly Chip_FM6565E_ND_Caculator _caculator;
        /// <summary>
        /// Constant data taken from the shared receiver card instance at construction.
        /// SetControlStatus reads the driver type from it, and UpdateCapability checks its bright
        /// efficiency.
        /// </summary>
        private readonly ReceiverCardConstData _receiverConstData;
        private readonly PMNRStruct[] pMNRStruct8Data;
        private readonly PMNRStruct[] pMNRStruct16Data;
        public PMNRStruct[] PMNRStruct8Data { get; set; }

        public PMNRStruct[] PMNRStruct16Data { get; set; }

        /// <summary>
        ///     消除引用
        /// </summary>
        public void ClearReferences()
        {
            // Clearing Chip makes UpdateCapability return early, so a detached instance stops
            // writing registers. The event unsubscription releases the reference held by the
            // language event.
            Chip = null;
            FrequencyModel = null;
            Common.Params.ConstValue.SwitchLanguage -= UpdateLanguage;
        }

        /// <summary>
        ///     PMN选择项源
        /// </summary>
        private ObservableCollection<KeyAndValue> pMN_ItemSourse;

        /// <summary>
        ///     PMN选择项源
        /// </summary>
        public ObservableCollection<KeyAndValue> PMN_ItemSourse

        {
            // Replaced wholesale by a setter, but InitPMNList only clears and refills the existing
            // collection, so bound views see item changes rather than a new instance.
            get => pMN_ItemSourse;

            set
            {
                pMN_ItemSourse = value;
                RaisePropertyChanged("PMN_ItemSourse");
            }
        }

        private ObservableCollection<int> _n_ItemSourse;

        public ObservableCollection<int> N_ItemSourse
        {
            get => _n_ItemSourse;

            set
            {
                // A reference comparison, so assigning the same collection object raises no
                // notification.
                if (_n_ItemSourse == value) return;

                _n_ItemSourse = value;
                RaisePropertyChanged("N_ItemSourse");
            }
        }

        #region partNumPerRef 用于给mn寄存器赋值使用， 6565是频点切换方案

        /// <summary>
        /// Option list built by InitPartNumPerRefList. Keys 0 to 5 carry multiples 1 to 32, and key
        /// 6 is the custom entry that switches writes to CustomRefreshRate.
        /// </summary>
        private ObservableCollection<KeyAndValue> _partNumPerRef_ItemSourse;

        public ObservableCollection<KeyAndValue> PartNumPerRef_ItemSourse
        {
            get => _partNumPerRef_ItemSourse;
            set
            {
                _partNumPerRef_ItemSourse = value;
                RaisePropertyChanged("PartNumPerRef_ItemSourse");
            }
        }

        #endregion

        private int _grayDepth;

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
        ///     dclk
        /// </summary>
        public override KeyAndValue DclkClock
        {
            get => _dclkClock;
            set
            {
                // An incoming null is ignored. The list is rebuilt when it is empty, and the
                // stored item is the list's own instance with the same Key, not the passed object.
                if (value == null || DclkClock_ItemSourse == null) return;
                if (IsItemSourceNullOrEmpty(DclkClock_ItemSourse)) InitDclkItemList();

                _dclkClock = DclkClock_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                RaisePropertyChanged("DclkClock");
                // Order matters here. The Dclk is saved first, then UpdatePMN rebuilds the PMN
                // list because the ratio table depends on the new Dclk, then the phase list is
                // refreshed, and only then are capability and listeners updated.
                SaveDclkFreq();
                UpdatePMN();
                InitDclkPhaseItemList();
                UpdateCapability();
                CapParamChangeComplete(ReceiverParamEnum.DclkClock, Common.Public.Enums.MessengerToken.Default);
            }
        }

        private string _gclkFreq;

        /// <summary>
        ///     gclk频率
        /// </summary>
        public string GclkFreq
        {
            get => _gclkFreq;
            set
            {
                // SaveGclk parses this text, so the stored string must keep a number optionally
                // followed by "MHz".
                _gclkFreq = value;
                RaisePropertyChanged("GclkFreq");
                SaveGclk();
                // Enable states are not touched while a send is in progress, matching
                // SetControlStatus.
                if (!CommonConstValue.Instance.IsSending) SetControlEnable();
            }
        }

        private KeyAndValue pMN;

        public KeyAndValue PMN
        {
            get => pMN;
            set
            {
                // The value is matched by Key against the current PMN list. Key 20 is the custom
                // entry. If no item has that key, pMN becomes null and SavePMN then does nothing.
                if (value == null || PMN_ItemSourse == null) return;
                pMN = PMN_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                RaisePropertyChanged("PMN");
                // SavePMN may assign P, M and N, and each of those runs its own save and
                // UpdateCapability before the final UpdateCapability here.
                SavePMN();
                UpdateCapability();
            }
        }

        /// <summary>
        ///     站位文本框
        /// </summary>
        public int Line3Col3Empty { get; set; }

        /// <summary>
        ///     站位文本框
        /// </summary>
        public int Line3Col4Empty { get; set; }

        private int _p;

        public int P
        {
            get => _p;
            set
            {
                // Assigning an unchanged value returns early, so reapplying the same P causes no
                // register write or recalculation. M and N follow the same rule.
                if (_p == value) return;
                _p = value;
                RaisePropertyChanged("P");
                SaveP();
                UpdateCapability();
            }
        }

        private int _m;

        public int M
        {
            get => _m;
            set
            {
                if (_m == value) return;
                _m = value;
                RaisePropertyChanged("M");
                SaveM();
                UpdateCapability();
            }
        }

        private int _n;

        public int N
        {
            get => _n;
            set
            {
                if (_n == value) return;
                _n = value;
                RaisePropertyChanged("N");
                SaveN();
                UpdateCapability();
            }
        }

        /// <summary>
        ///     站位文本框
        /// </summary>
        public int Line2Col4Empty { get; set; }

        /// <summary>
        ///     站位文本框
        /// </summary>
        public int Line4Col4Empty { get; set; }

        private KeyAndValue _partNumPerRef;

        /// <summary>
        ///     控制器刷新率
        /// </summary>
        public KeyAndValue PartNumPerRef
        {
            get => _partNumPerRef;
            set
            {
                // The item is looked up by Key in the current list so that the selection is always
                // an item of the bound collection.
                if (value == null || PartNumPerRef_ItemSourse == null) return;
                _partNumPerRef = _partNumPerRef_ItemSourse.FirstOrDefault(x => x.Key == value.Key);
                RaisePropertyChanged("PartNumPerRef");
                SavePartNumPerRef();
                UpdateCapability();
            }
        }

        private int _customRefreshRate;

        /// <summary>
        ///     自定义刷新率
        /// </summary>
        public int CustomRefreshRate
        {
            get => _customRefreshRate;
            set
            {
                // The early return stops a write cascade when UpdatePartNumPerRef reads back a
                // value already held.
                if (_customRefreshRate == value) return;
                _customRefreshRate = value;
                RaisePropertyChanged("CustomRefreshRate");
                SaveCustomRefreshRate();
                UpdateCapability();
            }
        }

        /// <summary>
        ///     站位文本框
        /// </summary>
        public int Line5Col3Empty { get; set; }

        /// <summary>
        ///     站位文本框
        /// </summary>
        public int Line5Col4Empty { get; set; }

        /// <summary>
        /// Looks the control up by name within the capability group of the frequency panel. The
        /// result may be null or of another type, so callers cast with as.
        /// </summary>
        private static object FindFrequencyControl(string controlName)
        {
            return ExpandHelper.FindFrequencyControl(controlName, FreqyencyGroupEnum.Capability);
        }

        /// <summary>
        ///     根据驱动类型初始化UI
        /// </summary>
        /// <param name="driverTypePro">驱动类型高级属性 0-没有选择分频 1-其他标准类型 2-其他类型 3-83DS</param>
        private void InitUIByDriverChipTypePro(byte driverTypePro)
        {
            // All nine controls must be found. If any is missing, the method returns without
            // changing visibility or the tip.
            var line2Col4 = FindFrequencyControl("Line2Col4Empty") as NovaTextBlock;
            var line3Col3 = FindFrequencyControl("Line3Col3Empty") as NovaTextBlock;
            var line3Col4 = FindFrequencyControl("Line3Col4Empty") as NovaTextBlock;
            var Line4Col4Empty = FindFrequencyControl("Line4Col4Empty") as NovaTextBlock;
            var pmn = FindFrequencyControl("PMN") as NovaComboBox;
            var p = FindFrequencyControl("P") as NovaNumberField;
            var m = FindFrequencyControl("M") as NovaNumberField;
            var n = FindFrequencyControl("N") as NovaComboBox;
            var gclkFreq = FindFrequencyControl("GclkFreq") as NovaTextBlock;
            if (line3Col3 == null || line3Col4 == null || line2Col4 == null || Line4Col4Empty == null || gclkFreq == null ||
                pmn == null || p == null || m == null || n == null)
                return;
            // Mode 0 uses Hidden so the placeholders still reserve layout space beside the visible
            // PMN, P, M and N inputs. Modes 1 and 2 use Collapsed so the whole block takes no
            // space. Any other value, such as 3, leaves the layout as it was.
            switch (driverTypePro)
            {
                case 0:
                    line3Col3.Visibility = Visibility.Hidden;
                    line3Col4.Visibility = Visibility.Hidden;
                    line2Col4.Visibility = Visibility.Hidden;
                    Line4Col4Empty.Visibility = Visibility.Hidden;
                    pmn.Visibility = Visibility.Visible;
                    p.Visibility = Visibility.Visible;
                    m.Visibility = Visibility.Visible;
                    n.Visibility = Visibility.Visible;
                    gclkFreq.DescTip = "Gclk = Dclk * P / (H * K)";
                    break;
                case 1:
                case 2:
                    line3Col3.Visibility = Visibility.Collapsed;
                    line3Col4.Visibility = Visibility.Collapsed;
                    line2Col4.Visibility = Visibility.Collapsed;
                    Line4Col4Empty.Visibility = Visibility.Collapsed;
                    pmn.Visibility = Visibility.Collapsed;
                    p.Visibility = Visibility.Collapsed;
                    m.Visibility = Visibility.Collapsed;
                    n.Visibility = Visibility.Collapsed;
                    gclkFreq.DescTip = "Gclk = Dclk * 2";
                    break;
            }
        }

        /// <summary>
        ///     刷新时长谎
        /// </summary>
        private void InitPartNumPerRefList()
        {
            // Keys 0 to 5 map to the multiples 1, 2, 4, 8, 16 and 32, which SavePartNumPerRef
            // stores as SubFields. Key 6 with value 255 is the custom choice. Its display text is
            // localized, which is why UpdateLanguage rebuilds this list.
            PartNumPerRef_ItemSourse = new ObservableCollection<KeyAndValue>
            {
                new KeyAndValue {Key = 0, Value = 1, DispalyName = "1"},
                new KeyAndValue {Key = 1, Value = 2, DispalyName = "2"},
                new KeyAndValue {Key = 2, Value = 4, DispalyName = "4"},
                new KeyAndValue {Key = 3, Value = 8, DispalyName = "8"},
                new KeyAndValue {Key = 4, Value = 16, DispalyName = "16"},
                new KeyAndValue {Key = 5, Value = 32, DispalyName = "32"},
                new KeyAndValue { Key = 6, Value = 255, DispalyName = ModeBase.GetLangStrEx("自定义","chip_Custom") }
            };
        }

        private void InitNItemList()
        {
            // Only 1, 2 and 4 are offered. SaveN encodes them as 1, 2 and 3.
            N_ItemSourse = new ObservableCollection<int> { 1, 2, 4 };
        }

        private void InitPMNList()
        {
            // Without a selected Dclk the previous list is left untouched.
            if (DclkClock == null) return;

            var dclk = float.Parse(DclkClock.Value.ToString());
            // A non-positive Dclk falls back to 12.5, which selects the second table.
            if (dclk <= 0) dclk = 12.5f;
            PMN_ItemSourse.Clear();
            // The table is chosen from the Dclk value. For example, a Dclk of 6 lists R values
            // 1.75 to 10, while a Dclk of 12.5 lists 0.875 to 6. Each item's Key is the row index
            // within the chosen table.
            if (dclk < 8)
            {
                for (var i = 0; i < pMNRStruct8Data.Length; i++)
                    PMN_ItemSourse.Add(new KeyAndValue
                    {
                        Key = i,
                        Value = pMNRStruct8Data[i].R,
                        DispalyName = pMNRStruct8Data[i].R.ToString()
                    });
            }
            else
            {
                for (var i = 0; i < pMNRStruct16Data.Length; i++)
                    PMN_ItemSourse.Add(new KeyAndValue
                    {
                        Key = i,
                        Value = pMNRStruct16Data[i].R,
                        DispalyName = pMNRStruct16Data[i].R.ToString()
                    });
            }

            // The custom entry is always appended last with Key 20 and Value 255.
            // UpdateSelectedPMN relies on this by using LastOrDefault for the custom case.
            PMN_ItemSourse.Add(new KeyAndValue() { Key = 20, Value = 255, DispalyName = ModeBase.GetLangStrEx("自定义", "chip_Custom") });
        }


        /// <summary>
        ///     刷新时长
        /// </summary>
        private void UpdatePartNumPerRef()
        {
            // Returns unless there is a card, a non-empty register list and a populated option
            // list, because index 5 is read directly.
            if (_receiverCard == null || Registers == null || !(Registers.Count > 0) ||
                IsItemSourceNullOrEmpty(PartNumPerRef_ItemSourse)) return;
            // The low byte of register 5 is the selected option key, as SavePartNumPerRef writes
            // it. The next byte holds the custom rate, as SaveCustomRefreshRate writes it.
            var temp = (byte)Registers[5].V.GetBitsValue(7, 0);
            PartNumPerRef = PartNumPerRef_ItemSourse.FirstOrDefault(x => x.Key == temp);
            CustomRefreshRate = (byte)Registers[5].V.GetBitsValue(15, 8);
        }

        private void UpdateSelectedPMN()
        {
            if (_receiverCard == null || PMN_ItemSourse == null || Registers == null || !(Registers.Count > 0)) return;

            // Bit 0 of register 6 is the custom flag written by SavePMN. When it is set, the
            // custom entry is selected and no ratio is computed.
            if (Registers[6].V.GetBitsValue(0, 0) == 1)
            {
                PMN = PMN_ItemSourse.LastOrDefault();
                return;
            }

            var isFindPMN = false;
            // Register 3 holds P and register 2 holds M, as SaveP and SaveM write them, so r below
            // is P / (M * N), the same ratio as the table's R column.
            var n = (byte)Registers[3].R.GetBitsValue(4, 0);
            var p = (byte)Registers[2].R.GetBitsValue(4, 0);
            var wrn = (byte)Registers[4].R.GetBitsValue(1, 0);
            // 真正的 n
            var trueN = ChipHelper.RegValueToGclkFreqN(wrn);
            // The ratio is truncated to three decimals. For example, P = 8, M = 2 and N = 2 give 8
            // / 4 = 2.0, which matches the item whose value is 2. P = 7, M = 1 and N = 3 would
            // give 2.333, which matches no item.
            var r = Convert.ToSingle((int) (n * 1.0 / (p * trueN * 1.0) * 1000.0) / 1000.0);

            foreach (var kv in PMN_ItemSourse)
                if (((float.Parse(kv.Value.ToString()) * 1000f).Equals((int)(r * 1000f))))
                {
                    PMN = kv;
                    isFindPMN = true;
                    break;
                }

            // When no listed ratio fits the register values, the custom entry is chosen so P, M
            // and N remain editable.
            if (!isFindPMN)
                PMN = PMN_ItemSourse.LastOrDefault();
        }

        private void UpdatePMN()
        {
            if (_receiverCard == null || PMN_ItemSourse == null) return;
            if (PMN == null) return;
            // The current ratio is captured before InitPMNList clears the list, because the
            // selected item belongs to the old list.
            var currentR = float.Parse(PMN.Value.ToString());
            InitPMNList();


            // The same ratio is reselected if the new table has it. For example, 1.75 exists in
            // both tables. Otherwise the first item is taken, so 10 becomes 0.875 when switching
            // to the second table. The custom value 255 is in both lists and so survives.
            var str = PMN_ItemSourse.FirstOrDefault(x => Convert.ToSingle(x.Value) == currentR);
            if (str != null)
            {
                PMN = str;
                return;
            }
            else
            {
                PMN = PMN_ItemSourse[0];
            }

        }

        private void UpdatePUI()
        {
            if (_receiverCard == null || Registers == null || !(Registers.Count > 0)) return;
            // A register value of 0 is shown as 1, so P never drops below 1. UpdateMUI treats M
            // the same way.
            P = (int)Math.Max(Registers[3].R.GetBitsValue(4, 0), 1);
        }

        private void UpdateMUI()
        {
            if (_receiverCard == null || Registers == null || !(Registers.Count > 0)) return;
            M = (int)Math.Max(Registers[2].R.GetBitsValue(4, 0), 1);
        }

        private void UpdateNUI()
        {
            if (_receiverCard == null || Registers == null || !(Registers.Count > 0)) return;
            if (N_ItemSourse == null) return;


            // The register stores N as log2(N) + 1. Values 1, 2 and 3 become 1, 2 and 4, and a
            // value of 0 is clamped to give 1.
            var temp = (int)Registers[4].R.GetBitsValue(1, 0) - 1;
            if (temp < 0) temp = 0;
            N = N_ItemSourse.FirstOrDefault(x => x == (int)Math.Pow(2, temp));
        }

        private void SavePartNumPerRef()
        {
            if (_receiverCard == null || Registers == null || !(Registers.Count > 0)) return;

            // The option key goes into the low byte of the RG copy of register 5. The GB copy gets
            // the actual count written below.
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, RGBType.RG, 5, 7, 0, (uint) PartNumPerRef.Key);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.RG, 5, 7, 0, (uint) PartNumPerRef.Key);

            // A fixed multiple is saved as SubFields, and the GB copy receives the count the
            // helper derives from it. The custom key 6 writes CustomRefreshRate directly instead.
            if (PartNumPerRef.Key != 6)
            {
                var temp = Convert.ToByte(PartNumPerRef.Value);
                _receiverCard.ConstData.CapabilityParam.SubFields = temp;
                ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, RGBType.GB, 5, 7, 0, (uint)ChipHelper.GetGclkNumBySubField(temp));
                ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.GB, 5, 7, 0, (uint)ChipHelper.GetGclkNumBySubField(temp));

            }
            else
            {
                ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, RGBType.GB, 5, 7, 0, (byte)CustomRefreshRate);
                ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.GB, 5, 7, 0, (byte)CustomRefreshRate);
            }
        }

        private void SaveCustomRefreshRate()
        {
            if (_receiverCard == null || Registers == null || !(Registers.Count > 0)) return;
            // The custom rate sits in bits 15 to 8 of the RG copy of register 5, next to the
            // option key in bits 7 to 0.
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, RGBType.RG, 5, 15, 8, (byte)CustomRefreshRate);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.RG, 5, 15, 8, (byte)CustomRefreshRate);
            // 刷新倍数为6,走G-B寄存器
            if (Registers[5].V.GetBitsValue(7, 0) == 6)
            {
                ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, RGBType.GB, 5, 7, 0, (byte)CustomRefreshRate);
                ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.GB, 5, 7, 0, (byte)CustomRefreshRate);
            }

        }

        private void SavePMN()
        {
            if (_receiverCard == null || PMN == null || Registers == null || !(Registers.Count > 0) ||
                pMNRStruct8Data == null || pMNRStruct16Data == null) return;
            // Bit 0 of register 6 is set to 1 only for the custom entry, Key 20. UpdateSelectedPMN
            // reads this flag first.
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, RGBType.RG, 6, 0, 0, (byte) (PMN.Key == 20 ? 1 : 0));
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.RG, 6, 0, 0, (byte) (PMN.Key == 20 ? 1 : 0));

            // For the custom entry, P, M and N are left as the user typed them.
            if (Convert.ToInt32(PMN.Value) == 255)
                return;
            byte p;
            byte m;
            byte n;
            // The table is picked from 125 / DclkUnitCycle rather than from the Dclk list value
            // used by InitPMNList.
            if ((125f / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle) < 8f)
                GetSelectPMN(pMNRStruct8Data, out p, out m, out n);
            else
                GetSelectPMN(pMNRStruct16Data, out p, out m, out n);
            // The chosen values are stored on the card parameters. Assigning the properties then
            // runs SaveP, SaveM and SaveN, but only for values that changed.
            _receiverCard.ConstData.CapabilityParam.GclkFreqP = p;
            _receiverCard.ConstData.CapabilityParam.GclkFreqM = m;
            _receiverCard.ConstData.CapabilityParam.GclkFreqN = n;

            P = p;
            M = m;
            N = n;
        }

        private void GetSelectPMN(PMNRStruct[] PMNRs, out byte p, out byte m, out byte n)
        {
            p = 0;
            m = 0;
            n = 0;
            // Rows are matched on R scaled by 1000 and truncated. If no row matches, p, m and n
            // stay 0 and are assigned as they are.
            foreach (var pmnr in PMNRs)
                if ((int) (pmnr.R * 1000f) == (int) (float.Parse(PMN.Value.ToString()) * 1000f))
                {
                    p = pmnr.P;
                    m = pmnr.M;
                    n = pmnr.N;
                }
        }

        /// <summary>
        ///     保存输出时钟
        /// </summary>
        public void SaveGclk()
        {
            // Both the Dclk selection and the text must be present. Otherwise nothing is saved.
            if (_receiverCard == null || DclkClock == null || _gclkFreq == null) return;
            _receiverCard.ConstData.CapabilityParam.GclkUnitCycle = (uint) DclkClock.Key;
            // The unit is stripped before parsing, so "50MHz" becomes 50. Text that still fails to
            // parse leaves the previous TargetGclk in place.
            var tempGclkFreq = _gclkFreq.Replace("MHz", "");
            if (float.TryParse(tempGclkFreq, out var dGclkFreq))
                _receiverCard.ConstData.CapabilityParam.TargetGclk = dGclkFreq; //保存预置
        }

        private void SaveP()
        {
            if (Registers != null)
                ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, RGBType.GB, 3, 4, 0, (uint) _p);
            if (_receiverCard != null)
                ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.GB, 3, 4, 0, (uint) _p);
        }

        private void SaveM()
        {
            if (Registers != null && Registers.Count > 0)
                ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, RGBType.GB, 2, 4, 0, (uint) _m);
            if (_receiverCard != null)
                ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.GB, 2, 4, 0, (uint) _m);
        }

        private void SaveN()
        {
            // N is encoded as log2(N) + 1, so 1, 2 and 4 become 1, 2 and 3. This is the inverse of
            // UpdateNUI.
            var n = (uint) Math.Log(N, 2) + 1;
            if (Registers != null)
                ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, RGBType.GB, 4, 1, 0, n);
            if (_receiverCard != null)
                ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.GB, 4, 1, 0, n);
        }

        #region 芯片特征提取

        /// <summary>
        ///     初始化频率定义信息
        /// </summary>
        /// <param name="chipTemp"></param>
        /// <param name="regs"></param>
        /// <param name="frequencyModel"></param>
        /// <param name="isFirst"></param>
        public override void Init(object chipTemp, List<Register> regs , AddFrequencyModel frequencyModel, bool isFirst = true)
        {
            // These assignments come before everything else, because every update and save method
            // returns early without registers or a chip.
            Registers = regs;
            Chip = chipTemp;
            FrequencyModel = frequencyModel;

            var chipCommon = chipTemp as IChipCommon;
            // On the first call the lists are built in this order. The Dclk list comes first
            // because InitPMNList returns when DclkClock is null. Later calls keep the existing
            // lists and only reread and recalculate.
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

        public override void SetScanCountToRegister(List<Register> registers, ushort index = 0, byte startBit = 5, byte endBit = 0)
        {
            // The arguments are ignored. Index 0, bits 5 to 0 are always used.
            base.SetScanCountToRegister(registers, 0, 5, 0);
        }

        public override void RegisterUpdateCapability(float vsfreq = -1)
        {
            // Recalculates only for the frequency this instance models, and not while sending or
            // while chip parameters are being calculated.
            if (_receiverCard.ConstData.CabinetConstructionInfo == null ||
                _receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos == null ||
                vsfreq != FrequencyModel.FixedValue || CommonConstValue.Instance.IsSending ||
                CommonConstValue.Instance.IsCaculateChipParam)
            {
                return;
            }

            // A selected chip index outside the card's chip list ends the call before the list is
            // indexed.
            if (_receiverCard.ChipList == null ||
                _receiverCard.SelectChipModelIndex < 0 ||
                _receiverCard.SelectChipModelIndex >= _receiverCard.ChipList.Count)
            {
                return;
            }

            var chipCommon = _receiverCard.ChipList?[(int)_receiverCard.SelectChipModelIndex] as IChipCommon;
            var currCommon = Chip as IChipCommon;
            // Only runs when the card's selected chip has the same mode name as this instance's
            // chip, so a panel for a different chip does not overwrite registers.
            if (chipCommon == null ||
                currCommon == null ||
                chipCommon.ModeName != currCommon.ModeName)
            {
                return;
            }
            SyncRegisterData();
            UpdateCapability();
        }

        /// <summary>
        /// 获取频率
        /// </summary>
        /// <returns></returns>
        public override AddFrequencyModel GetFrequencyModel()
        {
            // Assumes the globally selected chip is of this chip's type. A different type makes
            // the cast throw. The default returned is the one at this instance's position in
            // CardParam.
            var chip = (Chip_FM6565E_ND)ChipCommon.ConstValue.NowSelectChipCommon;
            var index = chip.CardParam.IndexOf(this);
            // Returns null when this instance is not in CardParam or has no matching default.
            if (index < 0 || index >= chip.FrequencyDefaults.Count) return null;
            return chip.FrequencyDefaults[index];
        }

        #endregion

        /// <summary>
        ///     保存UI参数
        /// </summary>
        public override void SaveUIParamToReceiverCard()
        {
            if (_receiverCard == null) return;
            base.SaveUIParamToReceiverCard();
            // SavePMN can assign P, M and N, so it must run before SaveP and SaveM. Otherwise
            // those would write the old values and then be overwritten.
            SavePMN(); // 必须在 P M 前面
            SaveP();
            SaveM();
            SaveN();
            SaveGclk();
            SavePartNumPerRef();
            SaveCustomRefreshRate();
        }

        /// <summary>
        ///     更新UI参数
        /// </summary>
        public override void UpdateReceiverCardToUIParam()
        {
            // The refresh option is read first. UpdateSelectedPMN may set P, M and N through
            // SavePMN, and the three reads after it then replace them with the register values.
            UpdatePartNumPerRef();
            UpdateSelectedPMN();
            UpdatePUI();
            UpdateMUI();
            UpdateNUI();
            base.UpdateReceiverCardToUIParam();
        }

        /// <summary>
        ///     更新属性
        /// </summary>
        public override void UpdateCapability(float vsfreq = -1f)
        {
            // The refresh base defaults to 60, is replaced by the frequency model's fixed value,
            // and is replaced again by an explicit vsfreq. The value -1 means none was given.
            var fixedValue = 60f;
            if (Chip == null || _receiverCard == null || Registers == null) return;

            if (FrequencyModel != null)
                fixedValue = FrequencyModel.FixedValue;
            if (vsfreq != -1)
                fixedValue = vsfreq;
            // The calculator updates the card's capability parameters. The values read back below
            // depend on this call.
            _caculator.UpdateCapability<ModuleChipType>(_receiverCard, fixedValue, false);

            // 直接写寄存器
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, RGBType.GB, 1, 6, 0, (uint)_caculator.LittleRefNumPerVs);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.GB, 1, 6, 0, (uint)_caculator.LittleRefNumPerVs);
            try
            {
                // The result is truncated. For example, 16 refreshes per Vs at 60 gives 960.
                RefreshRate = (int) (_receiverCard.ConstData.CapabilityParam.RefNumPerVs * fixedValue);
                if (DclkClock != null && DclkClock.Value != null)
                    GclkFreq = _caculator.GetGclkFreq(_receiverCard,
                        125f / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle);

                GrayDepth = (int) _receiverCard.ConstData.CapabilityParam.GrayDepth;
                // The condition reads the constant data captured in the constructor, while the
                // displayed value comes from this card and is scaled to a percentage with two
                // decimals.
                if (_receiverConstData.CapabilityParam.BrightEfficiency > 0f)
                    BrightEfficiency =
                        decimal.Parse((_receiverCard.ConstData.CapabilityParam.BrightEfficiency * 100f).ToString("f2"));
            }
            catch (DivideByZeroException e)
            {
                LogHelper.WriteLog(new MsgInfo
                                       {Caption = "计算参数错误", Content = "Function = UpdateCapability, Exception=" + e.StackTrace});
            }

            // Control states are refreshed even after a logged division error. Other exception
            // types are not caught.
            SetControlStatus();
        }


        /// <summary>
        ///     设置控件状态
        /// </summary>
        public override void SetControlStatus()
        {
            if (CommonConstValue.Instance.IsSending) return;
            SetControlRed();
            SetControlEnable();
            // The driver type comes from the shared constant data and decides which PMN controls
            // are shown.
            InitUIByDriverChipTypePro(_receiverConstData.CabinetConstructionInfo.ModuleDriverTypePro);
        }

        /// <summary>
        ///     设置控件属性标红
        /// </summary>
        public override void SetControlRed()
        {
            if (_receiverCard == null) return;
            var combo_dclk = FindFrequencyControl("DclkClock") as NovaComboBox;

            var customRefreshRate = FindFrequencyControl("CustomRefreshRate") as NovaNumberField;
            if (customRefreshRate == null) return;
            // The largest low byte among the R, G and B copies of register 6 is the lower bound
            // for the custom rate. The custom field is marked as an error when the rate is below
            // it, but only when the field is enabled and key 6 is selected.
            var tempRefresh = Math.Max(Math.Max(Registers[6].R.GetBitsValue(7, 0), Registers[6].G.GetBitsValue(7, 0)), Registers[6].B.GetBitsValue(7, 0));
            if (tempRefresh > CustomRefreshRate && customRefreshRate.IsEnabled && PartNumPerRef.Key == 6)
            {
                customRefreshRate.IsError = true;
            }
            else
            {
                customRefreshRate.IsError = false;
            }

            // Derived from DclkUnitCycle and used as the base for the range checks below.
            var gclkClock = (float)125 / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
            
            if (combo_dclk != null && DclkClock != null && FrequencyModel != null)
            {
                var dclkMin = _caculator.GetDclkFreMin(_receiverCard, FrequencyModel.FixedValue);
                // Dclk is flagged when 125 / Key is below the calculator's minimum for the fixed
                // frequency, or when the derived clock is below 4.
                combo_dclk.IsError = ((125f / DclkClock.Key) < dclkMin || gclkClock < 4);
            }
            var p = FindFrequencyControl("P") as NovaNumberField;
            var m = FindFrequencyControl("M") as NovaNumberField;
            if (p != null && m != null)
            {
                // gclkClock * P / M must lie between 25 and 100. M is also flagged when gclkClock
                // / M leaves the range 4 to 10. For example, a clock of 12.5 with P = 8 and M = 2
                // gives 50 and 6.25, which is valid. P = 2 gives 12.5, so both fields are flagged.
                p.IsError = (gclkClock * P / M > 100) || (gclkClock * P / M < 25);
                m.IsError = ((gclkClock / M > 10) || (gclkClock / M < 4) || gclkClock * P / M > 100) || (gclkClock * P / M < 25);
            }

            // Raised so the bound fields re-render with their new error state.
            RaisePropertyChanged("P");

            RaisePropertyChanged("M");
        }

        /// <summary>
        ///     设置控件使能
        /// </summary>
        public override void SetControlEnable()
        {
            if (_receiverCard == null || PMN == null) return;
            var lineStartTime = FindFrequencyControl("LineStartTime") as NovaNumberField;
            // The maximum is the blank time divided by the Dclk cycle, rounded up. For example,
            // 100 / 8 = 12.5 becomes 13.
            var lineStartMaxValue = (int) Math.Ceiling((double) _receiverCard.ConstData.DecodeParamCBB.BlankTime /
                                                       (int) _receiverCard.ConstData.CapabilityParam
                                                           .DclkUnitCycle);
            if (lineStartTime != null)
                NovaNumFiledControlOperation.SetControlMaxValue(lineStartTime, lineStartMaxValue);

            var customRefreshRate = FindFrequencyControl("CustomRefreshRate") as NovaNumberField;
            if (customRefreshRate == null || PartNumPerRef == null) return;
            // The custom rate is editable only while the custom option, key 6, is selected.
            var cusRefreshRateEnable = PartNumPerRef.Key == 6;
            NovaNumFiledControlOperation.SetControlEnableValue(customRefreshRate, cusRefreshRateEnable);

            var p = FindFrequencyControl("P") as NovaNumberField;
            if (p == null) return;
            var m = FindFrequencyControl("M") as NovaNumberField;
            if (m == null) return;
            var n = FindFrequencyControl("N") as NovaComboBox;
            if (n == null) return;
            // P, M and N are editable only for the custom PMN entry, value 255. Otherwise they
            // come from the chosen table row.
            var pmnEnable = Convert.ToInt32(PMN.Value) == 255;
            NovaNumFiledControlOperation.SetControlEnableValue(p, pmnEnable);
            NovaNumFiledControlOperation.SetControlEnableValue(m, pmnEnable);
            ComboxControlOperation.SetControlEnableValue(n, pmnEnable);
        }

        public override void UpdateLanguage()
        {
            // Returns until both selections exist, because they are reselected by key after the
            // rebuild.
            if (_partNumPerRef == null || PartNumPerRef_ItemSourse == null ||
                PMN_ItemSourse == null || pMN == null) return;
            // The localized lists are rebuilt and the backing fields reassigned directly. This
            // skips the setters, so a language change writes no registers and runs no
            // recalculation.
            InitPartNumPerRefList();
            _partNumPerRef = PartNumPerRef_ItemSourse.FirstOrDefault(x => x.Key == _partNumPerRef.Key);
            RaisePropertyChanged("PartNumPerRef");
            InitPMNList();
            pMN = PMN_ItemSourse.FirstOrDefault(x => x.Key == pMN.Key);
            RaisePropertyChanged("PMN");
        }
    }
}
