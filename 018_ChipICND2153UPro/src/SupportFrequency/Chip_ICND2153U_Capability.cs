/*
 * Holds the frequency and capability settings for one receiver-card chip and shows them through
 * bindable option lists: the DCLK divider, the edge mode, the P/M ratio presets, gray data Q,
 * subfields per refresh and a custom refresh count. Each selection is stored as bit fields in two
 * places, the local register list and the receiver card, and can be read back from the registers.
 * Init stores the registers, the chip and the frequency model, and builds the lists on the first
 * call. It then pulls the register values into the properties and recomputes. Most setters save
 * their own field and then call UpdateCapability, which runs the calculator, writes the derived
 * register fields, refreshes the shown rates and flags out-of-range controls. _receiverCard,
 * Registers and FrequencyModel are state shared by nearly every method.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using ChipCommon;
using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Chip_ICND2153U_Pro.SupportFrequency2_1;
using Chip_ICND2153U_Pro.ViewModel;
using Common.Controls;
using Common.CsiGamemaAdjuster;
using Common.Log;
using Common.Params;
using Common.Public.Enums;
using Common.Public.Models;
using LangStrResource;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Utility;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommon.Models;
using Nova.SampleFrameWork.UI.Wpf.Controls;
using Nova.SILayer.HardwareWrapper;
using ScanBoardMonFactory;
using Common.Locallytions;
using Nova.DMLayer.Data.Enum;
using ChipCommon.Extention;
using Nova.DMLayer.Object.CabinetConstruction;
using GalaSoft.MvvmLight;
using KeyAndValue = ChipCommon.Model.KeyAndValue;

namespace Chip_ICND2153U_Pro.SupportFrequency
{
    [ChipChild("Chip_ICND2153U_Pro.ViewModel.UC_ICND2153U_Extend")]
    public class Chip_ICND2153U_Capability : Chip_CapabilityBaseV2_1
    {
       

        /// <summary>
        /// Smallest DCLK divider that InitDclkItemList offers. With the 125 base it gives 125 / 4 =
        /// 31.25 MHz, the fastest entry. It is raised to 8 when the edge-mode bit is set.
        /// </summary>
        public const byte SHIFT_UNIT_MIN = 4;

        /// <summary>
        /// 移位时钟周期最大值。
        /// </summary>
        public const byte SHIFT_UNIT_MAX = 64;

        /// <summary>
        /// Ratio table that SavePMN searches to turn a ratio into P and M. Init points it at
        /// PMNRStruct8Data, and SavePMN does nothing while it is still null.
        /// </summary>
        public PMNRStruct[] PMNRStruct8TypeData { get; set; }

        #region 构造方法

        #region 构造方法
       
        /// <summary>
        /// Sets up the calculator and the fixed ratio table, then attaches the language handler.
        /// The handler is removed before it is added, so this instance never holds two
        /// subscriptions.
        /// </summary>
        public Chip_ICND2153U_Capability()
        {
            Chip = null;
            _caculator = new Chip_ICND2153U_Caculator(); 
            _receiverConstData = CommonConstValue.Instance.ReceiverCardInstance.ConstData;
            // Every row keeps R = P / M, for example 1.25 = 5 / 4 and 5.5 = 11 / 2. SavePMN takes
            // P and M from the row whose R matches the chosen ratio to three decimals.
            PMNRStruct8Data = new []
            {
                new PMNRStruct{R = 0.75f, P=3, M=4 },
                new PMNRStruct{R = 1f, P=1, M=1 },
                new PMNRStruct{R = 1.25f, P=5, M=4 },
                new PMNRStruct{R = 1.5f, P=3, M=2 },
                new PMNRStruct{R = 2f, P=2, M=1 },
                new PMNRStruct{R = 2.5f, P=5, M=2 },
                new PMNRStruct{R = 3f, P=3, M=1 },
                new PMNRStruct{R = 3.5f, P=7, M=2 },
                new PMNRStruct{R = 4f, P=4, M=1 },
                new PMNRStruct{R = 4.5f, P=9, M=2 },
                new PMNRStruct{R = 5f, P=5, M=1 },
                new PMNRStruct{R = 5.5f, P=11, M=2 },
                new PMNRStruct{R = 6f, P=6, M=1 },
                new PMNRStruct{R = 7f, P=7, M=1 },
                new PMNRStruct{R = 8f, P=8, M=1 },
                new PMNRStruct{R = 9f, P=9, M=1 },
                new PMNRStruct{R = 10f, P=10, M=1 }
            };
            // Created empty here so the PMN setter and InitPMNList can use the same collection
            // before Init runs; InitPMNList later fills it in place.
            pMN_ItemSourse = new ObservableCollection<KeyAndValue>();
            Common.Params.ConstValue.SwitchLanguage -= UpdateLanguage;
            Common.Params.ConstValue.SwitchLanguage += UpdateLanguage;
        }
        #endregion 构造方法
        #endregion 构造方法

        #region 字段

        /// <summary>
        /// Chip object passed to Init. UpdateCapability returns at once while it is null, and
        /// RegisterUpdateCapability compares its ModeName with the chip the card has selected.
        /// </summary>
        private object Chip;

        private readonly Chip_ICND2153U_Caculator _caculator;

        /// <summary>
        /// Captured once at construction. Only its BrightEfficiency is read, as the guard before
        /// UpdateCapability copies the card's value.
        /// </summary>
        private readonly ReceiverCardConstData _receiverConstData;

        private readonly PMNRStruct[] PMNRStruct8Data;

        private ObservableCollection<KeyAndValue> pMN_ItemSourse;

        #endregion 字段

        /// <summary>
        /// Drops the chip and the frequency model and detaches the language handler. After this,
        /// UpdateCapability returns without work and language switches no longer reach this
        /// instance.
        /// </summary>
        public void ClearReferences()
        {
            Chip = null;
            FrequencyModel = null;
            Common.Params.ConstValue.SwitchLanguage -= UpdateLanguage;
        }

        #region 属性

        /// <summary>
        /// Ratio presets: keys 1 to 17 hold 0.75 to 10, and key 20 with value 255 marks a custom P
        /// and M.
        /// </summary>
        public ObservableCollection<KeyAndValue> PMN_ItemSourse
        {
            get { return pMN_ItemSourse; }
            set
            {
                pMN_ItemSourse = value;
                RaisePropertyChanged("PMN_ItemSourse");
            }
        }

        private ObservableCollection<int> _m_ItemSourse;

        /// <summary>
        /// Choices for M. SaveM stores them as log2(M) + 1, so 1, 2 and 4 become codes 1, 2 and 3.
        /// </summary>
        public ObservableCollection<int> M_ItemSourse
        {
            get { return _m_ItemSourse; }
            set
            {

                if (_m_ItemSourse == value) return;
                _m_ItemSourse = value;
                RaisePropertyChanged("M_ItemSourse");
            }
        }

        private ObservableCollection<KeyAndValue> _partNumPerRef_ItemSourse;

        /// <summary>
        /// Subfield options. Key is the code written to register 5 bits 7..0, and Value is the
        /// subfield count.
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

        private ObservableCollection<KeyAndValue> drivedDclkMode_ItemSourse;

        public ObservableCollection<KeyAndValue> DrivedDclkMode_ItemSourse
        {
            get { return drivedDclkMode_ItemSourse; }
            set
            {
                drivedDclkMode_ItemSourse = value;
                RaisePropertyChanged("DrivedDclkMode_ItemSourse");
            }
        }

        private ObservableCollection<int> _grayDataQ_ItemSourse;

        public ObservableCollection<int> GrayDataQ_ItemSourse
        {
            get => _grayDataQ_ItemSourse;
            set
            {
                _grayDataQ_ItemSourse = value;
                RaisePropertyChanged("GrayDataQ_ItemSourse");
            }
        }

        private int _grayDepth;

        /// <summary>
        /// Copy of the calculated gray depth, refreshed by each UpdateCapability call for display.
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
        /// Takes the item from DclkClock_ItemSourse with the same Key rather than the passed
        /// object, so bindings see the list instance. A key missing from the list stores null.
        /// After saving, the PMN list is rebuilt with the same ratio, the phase list is rebuilt,
        /// and the capability is recomputed before the change is announced.
        /// </summary>
        public override KeyAndValue DclkClock
        {
            get => _dclkClock;
            set
            {
                if ((value == null) || DclkClock_ItemSourse == null) return;
                if (IsItemSourceNullOrEmpty(DclkClock_ItemSourse))
                    InitDclkItemList();
                _dclkClock = DclkClock_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                RaisePropertyChanged("DclkClock");
                SaveDclkFreq();
                //设置PMN。
                UpdatePMN();
                InitDclkPhaseItemList();
                UpdateCapability();
                CapParamChangeComplete(ReceiverParamEnum.DclkClock,MessengerToken.MainAndWindow);
            }
        }

        private string _gclkFreq;

        /// <summary>
        /// Setting this also copies the divider and the parsed target frequency into the card
        /// through SaveGclk. Control enabling is skipped while a send is in progress.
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
                    SetControlEnable();
            }
        }

        /// <summary>  
        /// PMN预设值。  
        /// </summary>  
        private KeyAndValue pMN;

        /// <summary>
        /// Has no equality check, so assigning the current item again still saves and recomputes.
        /// Through SavePMN, a preset ratio also overwrites P and M.
        /// </summary>
        public KeyAndValue PMN
        {
            get => pMN;
            set
            {
                if ((value == null) || (PMN_ItemSourse == null)) return;
                pMN = PMN_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                RaisePropertyChanged("PMN");
                SavePMN();
                UpdateCapability();
            }
        }

        private int _p;

        /// <summary>
        /// The equality check stops repeated writes. A new value goes to register 2 bits 7..3 and
        /// the capability is recomputed.
        /// </summary>
        public int P
        {
            get => _p;
            set
            {
                if (_p == value) return;
                _p = value;
                RaisePropertyChanged("P");
                SaveP();
                UpdateCapability();
            }
        }

        private int _m;

        /// <summary>
        /// The equality check stops repeated writes. A new value is saved as its log2 code in
        /// register 2 bits 2..1.
        /// </summary>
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

        private int _customRefreshRate;

        /// <summary>
        /// Stored in register 5 bits 15..8. While the subfield code is 5 (custom), it is also
        /// written as the subfield count.
        /// </summary>
        public int CustomRefreshRate
        {
            get => _customRefreshRate;
            set
            {
                if (_customRefreshRate == value) return;
                _customRefreshRate = value;
                RaisePropertyChanged("CustomRefreshRate");
                SaveCustomRefreshRate();
                UpdateCapability();
            }
        }

        private KeyAndValue _partNumPerRef;

        /// <summary>
        /// Selects by Key from the list, so an unknown key stores null; null input is ignored.
        /// Saving writes both the code and the resulting subfield count.
        /// </summary>
        public KeyAndValue PartNumPerRef
        {
            get => _partNumPerRef;
            set
            {
                if ((value == null) || (PartNumPerRef_ItemSourse == null)) return;
                _partNumPerRef = _partNumPerRef_ItemSourse.FirstOrDefault(x => x.Key == value.Key);
                RaisePropertyChanged("PartNumPerRef");
                SavePartNumPerRef();
                UpdateCapability();
            }
        }

        private int _frameInsertMode;

        /// <summary>
        /// Frame insertion flag kept in register 19 bit 0. UpdateInsertFrame can force it to 1.
        /// </summary>
        public int FrameInsertMode
        {
            get => _frameInsertMode;
            set
            {
                if (_frameInsertMode == value) return;
                _frameInsertMode = value;
                RaisePropertyChanged("FrameInsertMode");
                SaveFrameInsertMode(value);
                UpdateCapability();
            }
        }

        private int _grayDataQ;

        /// <summary>
        /// A value not found in GrayDataQ_ItemSourse makes FirstOrDefault return 0, and 0 is then
        /// stored and saved. The equality check runs before the lookup.
        /// </summary>
        public int GrayDataQ
        {
            get => _grayDataQ;
            set
            {
                if (value == _grayDataQ) return;
                if (GrayDataQ_ItemSourse == null) return;
                _grayDataQ = GrayDataQ_ItemSourse.FirstOrDefault((int x) => x == value);
                RaisePropertyChanged("GrayDataQ");
                SaveGrayDataQ();
                UpdateCapability();
            }
        }

        private KeyAndValue drivedDclkMode;

        /// <summary>
        /// Returns when the key is unchanged. The divider list is rebuilt after saving because
        /// InitDclkItemList reads the edge bit from the card's register group 6 to pick its minimum
        /// divider.
        /// </summary>
        public KeyAndValue DrivedDclkMode
        {
            get { return drivedDclkMode; }
            set
            {
                if (value == null || DrivedDclkMode_ItemSourse == null) return;
                if (drivedDclkMode != null && drivedDclkMode.Key == value.Key) return;
                drivedDclkMode = DrivedDclkMode_ItemSourse.FirstOrDefault(x => x.Key == value.Key);
                RaisePropertyChanged("DrivedDclkMode");
                SaveDrivedDclkMode();
                InitDclkItemList();
                // Keeps the current divider if the rebuilt list still offers it, or else falls
                // back to divider 10 (12.50 MHz). For example, a divider of 4 disappears once the
                // minimum rises to 8.
                if (DclkClock_ItemSourse.FirstOrDefault(x => x.Key == _receiverCard.ConstData.CapabilityParam.DclkUnitCycle) ==
                    null)
                {
                    DclkClock =
                        DclkClock_ItemSourse.FirstOrDefault(
                            x => x.Key == 10);
                }
                else
                {
                    DclkClock =
                    DclkClock_ItemSourse.FirstOrDefault(
                        x => x.Key == _receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
                }
                UpdateCapability();
                CapParamChangeComplete(ReceiverParamEnum.IsDCLK, MessengerToken.MainAndWindow);
            }
        }

        #endregion 属性
        /// <summary>
        /// 时钟来源。0为单沿，1为双沿。
        /// </summary>
        private void InitDrivedDclkModeList()
        {
            // Key and Value are the bit written to register 6 bit 2: 0 is single edge and 1 is
            // double edge.
            var singlelist = new ObservableCollection<KeyAndValue>()
            {
                new KeyAndValue { Key=0, Value=0, DispalyName= ModeBase.GetLangStrEx("单沿" ,"chip_SingleEdge")} ,
                new KeyAndValue { Key=1, Value=1, DispalyName= ModeBase.GetLangStrEx("双沿" ,"chip_DoubleEdge")} ,
            };
            DrivedDclkMode_ItemSourse = new ObservableCollection<KeyAndValue>(singlelist);
            // Writes the backing field directly, so rebuilding the list keeps the previous
            // selection by key without the setter's save and divider-list rebuild.
            if (DrivedDclkMode == null)
                drivedDclkMode = DrivedDclkMode_ItemSourse[0];
            else
                drivedDclkMode =
                    DrivedDclkMode_ItemSourse.FirstOrDefault(r => r.Key == DrivedDclkMode.Key);
            RaisePropertyChanged("DrivedDclkMode");
        }

        /// <summary>
        /// Lists dividers from 64 down to the minimum, showing 125 / i with two decimals, so
        /// frequencies rise down the list. For example, i = 64 gives 1.95 MHz, i = 10 gives 12.50
        /// MHz and i = 4 gives 31.25 MHz. An entry whose text already appeared is skipped, keeping
        /// the larger divider.
        /// </summary>
        public override void InitDclkItemList()
        {
            if (_receiverCard == null) return;
            DclkClock_ItemSourse.Clear();
            byte min = SHIFT_UNIT_MIN;
            byte max = SHIFT_UNIT_MAX;
            // Bit 2 of group 6 is the edge-mode bit. When it is 1, the smallest divider becomes 8,
            // so the top entry is 125 / 8 = 15.625 MHz.
            if (Nova.PDLayer.Plugins.ChipCommon.UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[6].VRed, 2, (byte)2) == 1)
                min = 8;
            var dclkClock = new List<KeyAndValue>();
            var existStrs = new List<string>();

            for (int i = max; i >= min; i--)
            {
                var temp = 125 * 1.0f / i;
                var temp2 = temp.ToString("f2");
                if (!existStrs.Contains(temp2))
                {
                    dclkClock.Add(new KeyAndValue
                    {
                        Key = i,
                        Value = temp2,
                        DispalyName = temp2 + " MHz"
                    });
                    existStrs.Add(temp2);
                }
            }
                
            // A new collection replaces the cleared one, so bound controls see a property change
            // rather than item-by-item updates.
            DclkClock_ItemSourse = new ObservableCollection<KeyAndValue>(dclkClock);
        }

        /// <summary>
        /// Codes 0 to 4 map to 1, 2, 4, 8 and 16 subfields. Code 5 with value 255 means custom, and
        /// then CustomRefreshRate supplies the count.
        /// </summary>
        private void InitPartNumPerRefList()
        {
            PartNumPerRef_ItemSourse = new ObservableCollection<KeyAndValue>
            {
                new KeyAndValue { Key = 0, Value = 1, DispalyName = "1" },
                new KeyAndValue { Key = 1, Value = 2, DispalyName = "2" },
                new KeyAndValue { Key = 2, Value = 4, DispalyName = "4" },
                new KeyAndValue { Key = 3, Value = 8, DispalyName = "8" },
                new KeyAndValue { Key = 4, Value = 16, DispalyName = "16" },
                new KeyAndValue { Key = 5, Value = 255, DispalyName = ModeBase.GetLangStrEx("自定义" ,"chip_Custom")}
            };
        }

        private void InitMItemList()
        {
            M_ItemSourse = new ObservableCollection<int>
            {
                1,2,4
            };
        }

        /// <summary>
        /// Fills the existing collection in three runs: keys 1–4 with 0.75–1.5 in steps of 0.25,
        /// keys 5–13 with 2–6 in steps of 0.5, and keys 14–17 with 7–10 in steps of 1. Key 20 is
        /// appended last as the custom entry, so LastOrDefault always finds it.
        /// </summary>
        private void InitPMNList()
        {
            PMN_ItemSourse.Clear();
            float temp;
            for (int i = 0; i < 4; i++)
            {
                temp = 0.75f + 0.25f * i;
                PMN_ItemSourse.Add(new KeyAndValue
                {
                    Key = i + 1,
                    Value = temp,
                    DispalyName = temp.ToString()
                });
            }
            for (int i = 0; i < 9; i++)
            {
                temp = 2 + 0.5f * i;
                PMN_ItemSourse.Add(new KeyAndValue
                {
                    Key = i + 5,
                    Value = temp,
                    DispalyName = temp.ToString()
                });
            }
            for (int i = 0; i < 4; i++)
            {
                temp = 7 + 1 * i;
                PMN_ItemSourse.Add(new KeyAndValue
                {
                    Key = i + 14,
                    Value = temp,
                    DispalyName = temp.ToString()
                });
            }
            PMN_ItemSourse.Add(new KeyAndValue
            {
                Key = 20,
                Value = 255,
                DispalyName = ModeBase.GetLangStrEx("自定义", "chip_Custom")
            });
        }

        /// <summary>
        /// Q choices. ChipHelper converts them to and from the two-bit code in register 6 bits
        /// 6..5.
        /// </summary>
        private void InitGrayDataQList()
        {
            GrayDataQ_ItemSourse = new ObservableCollection<int>
            {
                1, 2, 4
            };
        }

        /// <summary>  
        /// 更新驱动DCLK模式。  
        /// </summary>  
        private void UpdateDrivedDclkMode()
        {
            if (_receiverCard == null)
            {
                return;
            }
            if (Registers == null || Registers.Count <= 0)
            {
                return;
            }
            if (IsItemSourceNullOrEmpty(DrivedDclkMode_ItemSourse))
            {
                return;
            }

            // Reads the edge bit from register 6 bit 2. The setter ignores an unchanged key and
            // otherwise saves it and rebuilds the divider list.
            uint temp = Nova.PDLayer.Plugins.ChipCommon.UIntOperation.GetBitsValue(Registers[6].V, 2, (byte)2);
            DrivedDclkMode = DrivedDclkMode_ItemSourse.FirstOrDefault(x => x.Key == temp);
        }

        private void UpdatePartNumPerRef()
        {
            if (_receiverCard == null)
            {
                return;
            }
            if (Registers == null || Registers.Count <= 0)
            {
                return;
            }
            if (IsItemSourceNullOrEmpty(PartNumPerRef_ItemSourse))
            {
                return;
            }
            // A code outside 0 to 5 finds no item. The setter ignores the resulting null and keeps
            // the previous selection.
            byte temp = (byte)Nova.PDLayer.Plugins.ChipCommon.UIntOperation.GetBitsValue(Registers[5].V, 7, (byte)0);
            PartNumPerRef = PartNumPerRef_ItemSourse.FirstOrDefault(x => x.Key == temp);
            // The custom count is always loaded from bits 15..8, whatever the code, so switching
            // to custom later shows the stored value.
            CustomRefreshRate = (byte)Nova.PDLayer.Plugins.ChipCommon.UIntOperation.GetBitsValue(Registers[5].V, 15, (byte)8);
        }

        /// <summary>
        /// Picks the PMN item matching the registers. When the custom flag (register 6 bit 0) is
        /// set, it selects the last (custom) entry. Otherwise it rebuilds the ratio P / M from
        /// register 2 and searches for it.
        /// </summary>
        private void UpdateSelectedPMN()
        {
            if (_receiverCard == null || PMN_ItemSourse == null || Registers == null || Registers.Count <= 0)
                return;

            if (Nova.PDLayer.Plugins.ChipCommon.UIntOperation.GetBitsValue(Registers[6].V, 0, (byte)0) == 1)
            {
                PMN = PMN_ItemSourse.LastOrDefault();
                return;
            }
            bool selected = false;

            byte port6_YB_7 = (byte)Nova.PDLayer.Plugins.ChipCommon.UIntOperation.GetBitsValue(Registers[2].R, 7, 3);
            byte port6_YB_2 = (byte)Nova.PDLayer.Plugins.ChipCommon.UIntOperation.GetBitsValue(Registers[2].R, 2, 1);
            var M = ChipHelper.RegValueToGclkFreqM(port6_YB_2);


            // The ratio is truncated to three decimals. For example, P = 5 with M = 4 from
            // RegValueToGclkFreqM gives 1.25.
            float r = Convert.ToSingle((int)(port6_YB_7 * 1.0 / (M * 1.0) * 1000) / 1000d);

            foreach (var item in PMN_ItemSourse)
            {
                // Compares in thousandths. 1.25 becomes 1250 on both sides and selects key 3; a
                // ratio without a preset falls through to custom.
                if ((float.Parse(item.Value.ToString()) * 1000).Equals((int)(r * 1000)))
                {
                    PMN = item;
                    selected = true;
                    break;
                }
            }

            if (!selected)
                PMN = PMN_ItemSourse.LastOrDefault();
        }

        /// <summary>
        /// Rebuilds the ratio list and reselects the item with the same numeric value. If none
        /// matches, it uses the first entry (0.75). The value is read before InitPMNList clears the
        /// collection.
        /// </summary>
        private void UpdatePMN()
        {
            if (_receiverCard == null || PMN_ItemSourse == null)
                return;
            if (PMN == null)
                return;

            var currentR = float.Parse(PMN.Value.ToString());
            InitPMNList();

            var temp = PMN_ItemSourse.FirstOrDefault(x => Convert.ToSingle(x.Value) == currentR);
            if (temp != null)
                PMN = temp;
            else
                PMN = PMN_ItemSourse[0];
        }
        private void UpdatePUI()
        {
            if (_receiverCard == null || Registers == null)
            {
                return;
            }
            if (Registers.Count <= 0)
            {
                return;
            }
            // P comes from register 2 bits 7..3, and a stored 0 is raised to 1.
            P = (int)Math.Max(Nova.PDLayer.Plugins.ChipCommon.UIntOperation.GetBitsValue(Registers[2].R, 7, (byte)3), 1);
        }

        private void UpdateMUI()
        {
            if (_receiverCard == null || Registers == null || Registers.Count <= 0)
                return;
            if (M_ItemSourse == null)
                return;
            // The code in register 2 bits 2..1 is decoded as 2^(code − 1), with codes 0 and 1 both
            // giving 1. For example, code 3 gives 4. This inverts SaveM.
            var temp = (int)Nova.PDLayer.Plugins.ChipCommon.UIntOperation.GetBitsValue(Registers[2].R, 2, (byte)1) - 1;
            temp = temp < 0 ? 0 : temp;
            M = M_ItemSourse.FirstOrDefault(x => x == (int)Math.Pow(2, temp));
        }

        private void UpdateGrayDataQ()
        {
            if (_receiverCard == null || Registers == null || Registers.Count <= 0)
            {
                return;
            }
            if (IsItemSourceNullOrEmpty(GrayDataQ_ItemSourse))
            {
                return;
            }

            // The two-bit Q code from register 6 bits 6..5 is converted to its Q value, and that
            // value is then looked up in the list.
            byte temp = ChipHelper.RegValueToGclkFreqQ((byte)Nova.PDLayer.Plugins.ChipCommon.UIntOperation.GetBitsValue(Registers[6].R, 6, (byte)5));
            GrayDataQ = GrayDataQ_ItemSourse.FirstOrDefault(x => x == temp);
        }

        private void UpdateFrameInsertMode()
        {
            if (_receiverCard == null || Registers == null)
                return;
            if (Registers.Count <= 0)
                return;
            FrameInsertMode = (int)Nova.PDLayer.Plugins.ChipCommon.UIntOperation.GetBitsValue(Registers[19].R, 0, (byte)0);
        }

        /// <summary>
        /// Forces frame insertion on, and greys out its checkbox, when RefreshRate divided by the
        /// frame rate exceeds 256. Called from UpdateCapability without vsfreq, that ratio is about
        /// RefNumPerVs. Otherwise the checkbox is enabled again and the flag is reloaded from
        /// register 19.
        /// </summary>
        private void UpdateInsertFrame()
        {
            var check = ExpandHelper.FindFrequencyControl("FrameInsertMode", FreqyencyGroupEnum.DisplayPara) as NovaCheckBox;

            if (RefreshRate / FrequencyModel.FixedValue > 256)
            {
                if (check != null)
                {
                    check.IsEnabled = false;
                }
                    

                FrameInsertMode = 1;
                // Saved explicitly because the setter skips the write when FrameInsertMode was
                // already 1.
                SaveFrameInsertMode(1);
            }
            else
            {
                if (check != null)
                    check.IsEnabled = true;
                FrameInsertMode = (int)Nova.PDLayer.Plugins.ChipCommon.UIntOperation.GetBitsValue(Registers[19].R, 0, (byte)0);
            }
        }

        /// <summary>
        /// Writes the code into register 5 bits 7..0 of both targets. For a preset, the subfield
        /// count is also written to the card's SubFields and converted by GetGclkNumBySubField into
        /// the outs field; for example, code 3 stores 8. Custom writes CustomRefreshRate there
        /// instead.
        /// </summary>
        private void SavePartNumPerRef()
        {
            if (_receiverCard == null || Registers == null)
                return;
            if (Registers.Count <= 0)
                return;
            WriteRegisterHelper.WriteRegister(Registers, RGBType.OUT000, 5, 7, (byte)0, (uint)PartNumPerRef.Key);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.OUT000, 5, 7, (byte)0, (uint)PartNumPerRef.Key);
            if (PartNumPerRef.Key != 5)
            {
                var temp = Convert.ToByte(PartNumPerRef.Value);
                _receiverCard.ConstData.CapabilityParam.SubFields = temp;
                WriteRegisterHelper.WriteRegister(Registers, RGBType.outs, 5, 7, (byte)0, ChipHelper.GetGclkNumBySubField(temp));
                WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.outs, 5, 7, (byte)0, ChipHelper.GetGclkNumBySubField(temp));
            }
            else
            {
                WriteRegisterHelper.WriteRegister(Registers, RGBType.outs, 5, 7, (byte)0, (byte)CustomRefreshRate);
                WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.outs, 5, 7, (byte)0, (byte)CustomRefreshRate);
            }
        }

        /// <summary>
        /// Keeps the custom count in bits 15..8. It also writes the count into bits 7..0 of the
        /// outs field when the current code in Registers[5] is 5.
        /// </summary>
        private void SaveCustomRefreshRate()
        {
            if (_receiverCard == null || Registers == null)
                return;
            if (Registers.Count <= 0)
                return;
            WriteRegisterHelper.WriteRegister(Registers, RGBType.OUT000, 5, 15, 8, (byte)CustomRefreshRate);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.OUT000, 5, 15, 8, (byte)CustomRefreshRate);
            if (Nova.PDLayer.Plugins.ChipCommon.UIntOperation.GetBitsValue(Registers[5].V, 7, 0) == 5)
            {
                WriteRegisterHelper.WriteRegister(Registers, RGBType.outs, 5, 7, (byte)0, (byte)CustomRefreshRate);
                WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.outs, 5, 7, (byte)0, (byte)CustomRefreshRate);
            }

        }

        /// <summary>
        /// Sets the custom flag (register 6 bit 0) only for key 20, then stops for the custom value
        /// 255 so P and M stay user-editable. A preset looks up P and M by ratio, for example 2.5
        /// gives P = 5 and M = 2. Without a match it keeps the defaults P = 7 and M = 1. The P and
        /// M setters then save and recompute.
        /// </summary>
        private void SavePMN()
        {
            if (_receiverCard == null || PMN == null || Registers == null || Registers.Count <= 0 || PMNRStruct8TypeData == null)
                return;
            WriteRegisterHelper.WriteRegister(Registers, RGBType.OUT000, 6, 0, 0, (byte)(PMN.Key == 20 ? 1 : 0));
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.OUT000, 6, 0, 0, (byte)(PMN.Key == 20 ? 1 : 0));

            byte tempP = (byte)7;
            byte tempM = 1;
            if (Convert.ToInt32(PMN.Value) == 255)
                return;
            foreach (var t in PMNRStruct8TypeData)
            {
                if ((int)(t.R * 1000) == (int)(float.Parse(PMN.Value.ToString())*1000))
                {
                    tempP = t.P;
                    tempM = t.M;
                }
                
            }

            _receiverCard.ConstData.CapabilityParam.GclkFreqP = tempP;
            _receiverCard.ConstData.CapabilityParam.GclkFreqM = tempM;
            P = tempP;
            M = tempM;
        }

        private void SaveDrivedDclkMode()
        {
            if (_receiverCard == null || Registers == null)
                return;
            if (Registers.Count <= 0)
                return;

            // Writes the edge bit to register 6 bit 2 of both the local list and the card.
            WriteRegisterHelper.WriteRegister(Registers, RGBType.OUT000, 6, 2, 2, (byte)DrivedDclkMode.Key);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.OUT000, 6, 2, 2, (byte)DrivedDclkMode.Key);
        }

        /// <summary>
        /// Each target is written on its own, so P still reaches the card when the local register
        /// list is null.
        /// </summary>
        private void SaveP()
        {
            if (Registers != null)
            {
                WriteRegisterHelper.WriteRegister(Registers, RGBType.outs, 2, 7, (byte)3, (uint)_p);
            }
            if (_receiverCard != null)
            {
                WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.outs, 2, 7, (byte)3, (uint)_p);
            } 
        }

        private void SaveM()
        { 
            // Encodes M as log2(M) + 1: 1, 2 and 4 become 1, 2 and 3 in register 2 bits 2..1.
            var temp = (uint)Math.Log(M, 2) + 1;
            if (Registers != null)
            {
                WriteRegisterHelper.WriteRegister(Registers, RGBType.outs, 2, 2, 1, temp);
            }
              
            if (_receiverCard != null)
            {
                WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.outs, 2, 2, 1, temp);
            }
        }

        /// <summary>
        /// 保存灰度时钟参数。
        /// </summary>
        public void SaveGclk()
        {
            if (_receiverCard == null || DclkClock == null || _gclkFreq == null)
                return;
            // Stores the divider key as GclkUnitCycle. The shown frequency has its unit text
            // removed and is parsed, so "12.5MHz" becomes 12.5. Text that does not parse leaves
            // TargetGclk unchanged.
            _receiverCard.ConstData.CapabilityParam.GclkUnitCycle = (uint)DclkClock.Key;
            string temp = _gclkFreq.Replace("MHz", "");
            if (float.TryParse(temp, out float value))
            {
                _receiverCard.ConstData.CapabilityParam.TargetGclk = value;
            };
        }


        /// <summary>  
        /// 保存灰度数据Q值。保存到寄存器6的[6:5]位中。  
        /// </summary>  
        private void SaveGrayDataQ()
        {
            if (_receiverCard == null || Registers == null)
            {
                return;
            }
            if (Registers.Count <= 0)
            {
                return;
            }
            // The Q value is converted to its two-bit code before being written to both targets.
            var regVal = ChipHelper.GclkFreqQToRegValue((byte)GrayDataQ);
            WriteRegisterHelper.WriteRegister(Registers, RGBType.outs, 6, 6, 5, regVal);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.outs, 6, 6, 5, regVal);
        }

        /// <summary>
        /// Takes the value as a parameter so UpdateInsertFrame can write 1 even when the property
        /// already holds it.
        /// </summary>
        private void SaveFrameInsertMode(int value)
        {
            if (_receiverCard == null || Registers == null)
                return;
            if (Registers.Count <= 0)
                return;
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.outs, 19, 0, 0, (uint)value);
            WriteRegisterHelper.WriteRegister(Registers, RGBType.outs, 19, 0, 0, (uint)value);
        }


        /// <summary>
        /// Stores the registers and the model before anything else, because the list builders and
        /// the register readers depend on them. Lists are built only when isFirst is true, so later
        /// calls keep their collections. The cast does not change virtual dispatch, so this class's
        /// UpdateReceiverCardToUIParam runs. Its setters save and recompute, and one final
        /// UpdateCapability follows.
        /// </summary>
        public override void Init(object chipTemp, List<Register> regs, AddFrequencyModel frequencyModel, bool isFirst = true)
        {
            Registers = regs;
            Chip = chipTemp;
            FrequencyModel = frequencyModel;
            PMNRStruct8TypeData = PMNRStruct8Data;
            if (isFirst)
            {
                InitDrivedDclkModeList();
                InitDclkItemList();
                InitDclkPhaseItemList();
                InitMItemList();
                InitPartNumPerRefList();
                InitPMNList();
                InitGrayDataQList();
            }
            ((Chip_CapabilityBase)this).UpdateReceiverCardToUIParam();
            UpdateCapability();
        }

        /// <summary>
        /// Ignores the passed index and bits and always stores the scan count in register 0 bits
        /// 4..0.
        /// </summary>
        public override void SetScanCountToRegister(List<Register> registers, ushort index = 0, byte startBit = 5, byte endBit = 0)
        {
            base.SetScanCountToRegister(registers, 0, 4, 0);
        }

        /// <summary>
        /// Recomputes only when the card has module info, vsfreq equals the model's frame rate,
        /// nothing is sending or being calculated, and this chip's ModeName matches the card's
        /// selected chip. With the default vsfreq of −1 it returns unless the frame rate is also
        /// −1.
        /// </summary>
        public override void RegisterUpdateCapability(float vsfreq = -1)
        {
            if (_receiverCard.ConstData.CabinetConstructionInfo == null || _receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos == null || vsfreq != FrequencyModel.FixedValue || CommonConstValue.Instance.IsSending)
                return;
            if (CommonConstValue.Instance.IsCaculateChipParam)
                return;

            IChipCommon selectChipCommon = _receiverCard.ChipList?[_receiverCard.SelectChipModelIndex] as IChipCommon;
            IChipCommon chipModel = this.Chip as IChipCommon;
            if (!(selectChipCommon != null && chipModel != null && selectChipCommon.ModeName == chipModel.ModeName))
            {
                return;
            }
            SyncRegisterData();
            UpdateCapability();

        }

        /// <summary>
        /// Uses this instance's position in the selected chip's CardParam as an index into
        /// FrequencyDefaults. It returns null when the instance is absent or the index is out of
        /// range.
        /// </summary>
        public override AddFrequencyModel GetFrequencyModel()
        {
            var temp = (Chip_ICND2153U)ChipCommon.ConstValue.NowSelectChipCommon;
            var index = temp.CardParam.IndexOf(this);
            if (index < 0 || index >= temp.FrequencyDefaults.Count)
                return null;
            return temp.FrequencyDefaults[index];
        }

        /// <summary>
        /// Base values go first. SavePMN may set P and M through their setters, which skip
        /// unchanged values, so SaveP and SaveM write them again. SaveCustomRefreshRate follows
        /// SavePartNumPerRef because, in custom mode, both write the same subfield field.
        /// </summary>
        public override void SaveUIParamToReceiverCard()
        {
            if (_receiverCard == null)
            {
                return;
            }
            base.SaveUIParamToReceiverCard();
            SaveDrivedDclkMode();
            SavePMN();
            SaveP();
            SaveM();
            SaveGclk();
            SaveGrayDataQ();
            SavePartNumPerRef();
            SaveCustomRefreshRate();


        }

        /// <summary>
        /// Order matters. Selecting a preset PMN resets P and M, so UpdatePUI and UpdateMUI then
        /// restore the register values. The edge mode comes last, because its setter rebuilds the
        /// divider list and reselects DclkClock.
        /// </summary>
        public override void UpdateReceiverCardToUIParam()
        {
            UpdatePartNumPerRef();
            UpdateSelectedPMN();
            UpdatePUI();
            UpdateMUI();
            UpdateGrayDataQ();
            UpdateFrameInsertMode();
            UpdateDrivedDclkMode();
            base.UpdateReceiverCardToUIParam();
        }

       
        /// <summary>
        /// The frame rate is 60 by default, replaced by the model's FixedValue and then by vsfreq
        /// unless vsfreq is −1. The calculator's LittleRefNumPerVs goes to register 1 bits 7..0.
        /// </summary>
        public override void UpdateCapability(float vsfreq = -1)
        {
            float freq = 60;
            if (Chip == null || _receiverCard == null || Registers==null)
                return;
            if (FrequencyModel != null)
            {
                freq = FrequencyModel.FixedValue;
            }
            if (vsfreq != -1)
            {
                freq = vsfreq;
            }
            _caculator.UpdateCapability<ModuleChipType>(new object[] { _receiverCard, freq, false });
            WriteRegisterHelper.WriteRegister(Registers, RGBType.outs, 1, 7, (byte)0, (uint)_caculator.LittleRefNumPerVs);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.outs, 1, 7, (byte)0, (uint)_caculator.LittleRefNumPerVs); 
            try
            {
                // The refresh rate is refreshes per frame times the frame rate, truncated. For
                // example, 64 × 60 gives 3840.
                RefreshRate = (int)((float)_receiverCard.ConstData.CapabilityParam.RefNumPerVs * freq);
                if (DclkClock != null && DclkClock.Value != null)
                {
                    // The DCLK frequency is 125 / DclkUnitCycle, for example 12.5 for divider 10.
                    // Assigning GclkFreq also runs SaveGclk, and register 2 bit 0 is set when the
                    // calculated GCLK count exceeds 40.
                    GclkFreq =_caculator.GetGclkFreq(_receiverCard, 125f / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
                    float refPerVs2 = _caculator.GetGclkFreqNum(_receiverCard, 125f / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
                    WriteRegisterHelper.WriteRegister(Registers, RGBType.outs, 2, 0, 0, refPerVs2 > 40 ? 1u : 0u); 
                    WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.outs, 2, 0, 0, refPerVs2 > 40 ? 1u : 0u);
                 
                }
                GrayDepth = (int)_receiverCard.ConstData.CapabilityParam.GrayDepth;
                // Shown as a percentage with two decimals, for example 0.8532 becomes 85.32.
                if (_receiverConstData.CapabilityParam.BrightEfficiency > 0 && _receiverConstData.CapabilityParam.BrightEfficiency != float.PositiveInfinity)
                    BrightEfficiency = decimal.Parse((_receiverCard.ConstData.CapabilityParam.BrightEfficiency * 100f).ToString("f2"));

            }
            catch (DivideByZeroException ex)
            {
               
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "计算参数错误",
                    Content = "Function = UpdateCapability, Exception=" + ex.StackTrace,
                    ErrLevel = ErrLevel.Warn
                });
            }

            // These run even after the logged exception, so the frame-insert state and the control
            // flags always refresh.
            UpdateInsertFrame();

            SetControlStatus();
        }

        /// <summary>
        /// Skipped entirely while sending.
        /// </summary>
        public override void SetControlStatus()
        {
            if (CommonConstValue.Instance.IsSending)
            {
                return;
            }
            SetControlRed();
            SetControlEnable();
        }

        /// <summary>
        /// Marks invalid controls. The largest low byte across R, G and B of register 7, and of
        /// register 11, is compared with the low byte of group 5 Red. When the group 5 code is 5,
        /// the custom count field shows this error; otherwise the subfield box does.
        /// </summary>
        public override void SetControlRed()
        {
            if (_receiverCard == null)
                return;
            var db = ExpandHelper.FindFrequencyControl("DclkClock", FreqyencyGroupEnum.DisplayPara) as NovaComboBox;
            var pc = ExpandHelper.FindFrequencyControl("PartNumPerRef", FreqyencyGroupEnum.DisplayPara) as NovaComboBox;
            var bc = ExpandHelper.FindFrequencyControl("CustomRefreshRate", FreqyencyGroupEnum.DisplayPara) as NovaNumberField;
            if (pc == null || bc == null)
            {
                return;
            }
            var aaa = Math.Max(Math.Max(
                Nova.PDLayer.Plugins.ChipCommon.UIntOperation.GetBitsValue(Registers[7].R, 7, (byte)0),
               Nova.PDLayer.Plugins.ChipCommon.UIntOperation.GetBitsValue(Registers[7].G, 7, (byte)0)),
              Nova.PDLayer.Plugins.ChipCommon.UIntOperation.GetBitsValue(Registers[7].B, 7, (byte)0));

            var bb = Math.Max(Math.Max(
                Nova.PDLayer.Plugins.ChipCommon.UIntOperation.GetBitsValue(Registers[11].R, 7, (byte)0),
               Nova.PDLayer.Plugins.ChipCommon.UIntOperation.GetBitsValue(Registers[11].G, 7, (byte)0)),
              Nova.PDLayer.Plugins.ChipCommon.UIntOperation.GetBitsValue(Registers[11].B, 7, (byte)0));
            if (Nova.PDLayer.Plugins.ChipCommon.UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[5].VRed, 7, (byte)0) != 5)
            {
                bc.IsError = false;
                pc.IsError = aaa > Nova.PDLayer.Plugins.ChipCommon.UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, (byte)0) ||
                             bb > Nova.PDLayer.Plugins.ChipCommon.UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, (byte)0);

            }


            if (Nova.PDLayer.Plugins.ChipCommon.UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[5].VRed, 7, (byte)0) == 5)
            {
                pc.IsError = false;
                bc.IsError = aaa > Nova.PDLayer.Plugins.ChipCommon.UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, (byte)0) ||
                             bb > Nova.PDLayer.Plugins.ChipCommon.UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, (byte)0);
            }
            // Current DCLK in MHz. The divider box is flagged below the calculator's minimum for
            // this frame rate, or outside 4 to 20. For example, divider 4 (31.25) is flagged and
            // divider 10 (12.5) passes.
            var temp = 125 * 1.0f / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
            if (db != null && DclkClock != null && FrequencyModel !=null)
            {
                double dclkItemMinFreq = _caculator.GetDclkFreMin(_receiverCard, FrequencyModel.FixedValue);
                db.IsError = (125f / DclkClock.Key < dclkItemMinFreq)||(temp<4) || temp > 20;

            }
            var be = ExpandHelper.FindFrequencyControl("BrightEfficiency", FreqyencyGroupEnum.DisplayPara) as NovaTextBlock;
            if (be != null)
            {
                be.IsError = BrightEfficiency > 100;
            }

            var p = ExpandHelper.FindFrequencyControl("P", FreqyencyGroupEnum.DisplayPara) as NovaNumberField;
            var m = ExpandHelper.FindFrequencyControl("M", FreqyencyGroupEnum.DisplayPara) as NovaComboBox;

            if (p != null && m != null)
            {
                // DCLK × P / M must stay between 10 and 80. For example, 12.5 × 5 / 4 = 15.625
                // passes, while 12.5 × 7 / 1 = 87.5 flags both P and M.
                p.IsError = ((temp * P / M) > 80) || ((temp * P / M) < 10);
                m.IsError = ((temp * P / M) > 80) || ((temp * P / M) < 10);
            }


            RaisePropertyChanged("P");
            RaisePropertyChanged("M");
        }


        /// <summary>
        /// Caps the line start time at ceil(BlankTime / DclkUnitCycle), for example 100 / 8 gives
        /// 13. The custom count is enabled only for subfield code 5, and P and M only for the
        /// custom PMN (255). A missing control ends the method early and skips the later steps.
        /// </summary>
        public override void SetControlEnable()
        {
            if (_receiverCard == null || PMN == null)
                return;
            NovaNumberField count =
                ExpandHelper.FindFrequencyControl("LineStartTime", FreqyencyGroupEnum.DisplayPara) as NovaNumberField;

            int value = (int)Math.Ceiling(_receiverCard.ConstData.DecodeParamCBB.BlankTime * 1.0 / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
            if (count != null)
            {
                NovaNumFiledControlOperation.SetControlMaxValue(count, value);
            }

            NovaNumberField grayDepth =
                ExpandHelper.FindFrequencyControl("CustomRefreshRate", FreqyencyGroupEnum.DisplayPara) as NovaNumberField;

            if (grayDepth == null || PartNumPerRef == null)
            {
                return;
            }
            bool increaseSet = PartNumPerRef.Key == 5;
            NovaNumFiledControlOperation.SetControlEnableValue(grayDepth, increaseSet);

            NovaNumberField pu =
                ExpandHelper.FindFrequencyControl("P", FreqyencyGroupEnum.DisplayPara) as NovaNumberField;
            if (pu == null)
            {
                return;
            }

            NovaComboBox mu =
                ExpandHelper.FindFrequencyControl("M", FreqyencyGroupEnum.DisplayPara) as NovaComboBox;
            if (mu == null)
            {
                return;
            }
            bool isCustom = Convert.ToInt32(PMN.Value) == 255;

            NovaNumFiledControlOperation.SetControlEnableValue(pu, isCustom);
            ComboxControlOperation.SetControlEnableValue(mu, isCustom);
        }

        /// <summary>
        /// Needs all three selections and their lists, or it does nothing. The lists are rebuilt
        /// with translated names, and selections are restored by key through the backing fields.
        /// This avoids the setters' register writes and recomputation, and each change is then
        /// announced.
        /// </summary>
        public override void UpdateLanguage()
        {
            if (_partNumPerRef == null || pMN == null || drivedDclkMode == null ||
                DrivedDclkMode_ItemSourse == null || PartNumPerRef_ItemSourse == null ||
                PMN_ItemSourse == null) return;
            InitDrivedDclkModeList();
            drivedDclkMode = DrivedDclkMode_ItemSourse.FirstOrDefault(x => x.Key == drivedDclkMode.Key);
            RaisePropertyChanged("DrivedDclkMode");
            InitPartNumPerRefList();
            _partNumPerRef = PartNumPerRef_ItemSourse.FirstOrDefault(x => x.Key == _partNumPerRef.Key);
            RaisePropertyChanged("PartNumPerRef");
            InitPMNList();
            pMN = PMN_ItemSourse.FirstOrDefault(x => x.Key == pMN.Key);
            RaisePropertyChanged("PMN");
        }

    }
}
