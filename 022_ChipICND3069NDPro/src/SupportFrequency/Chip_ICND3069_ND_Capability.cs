/*
 * Holds the frequency and capability settings of one receiver-card chip entry as bindable
 * properties, and keeps them in step with a list of chip register values and with the receiver
 * card's own register copy. Init stores the register list, the chip object and the frequency
 * model, fills the option lists on the first call, reads the registers back into the properties
 * and then recalculates. Most setters match the new value against their option list, write the
 * matching bits into both the local Registers list and the receiver card, and then call
 * UpdateCapability. UpdateCapability reruns the calculator, refreshes the derived values and flags
 * or enables controls. Settings depend on each other: a DCLK choice rebuilds the P/M ratio list, a
 * ratio choice sets P and M, and the two frame modes switch each other off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;

using Nova.SampleFrameWork.UI.Wpf;
using Nova.SampleFrameWork.UI.Wpf.Controls;


using Nova.Base.SplashToWPF;
using System.Windows.Controls;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.PDLayer.Plugins.ChipCommon.Interfaces;
using Nova.PDLayer.Plugins.ChipCommon.Params;
using ChipCommon.Helper;
using System.Collections.ObjectModel;
using ChipCommon.Model;
using Common.Params;
using ChipCommon.Enums;
using ChipCommon.Interfaces;
using Chip_ICND3069_ND_Pro.SupportFrequency;

using Common.Log;
using System.Windows;
using Common.Public.Helper;
using Common.Public;
using ChipCommon.Attributes;
using Common.Public.Enums;
using Common.Public.Controls;
using Common.Controls;
using ChipCommon;
using LangStrResource;
using Nova.PDLayer.Plugins.ChipCommon.Base.Helper;
using Chip_ICND3069_ND_Pro.SupportFrequency2_1;

namespace Chip_ICND3069_ND_Pro.SupportFrequency
{
    /// <summary>
    /// Bindable capability model for this chip; the attribute names a child view model type by its
    /// full name as a string.
    /// </summary>
    [ChipChild("Chip_ICND3069_ND_Pro.ViewModel.UC_ICND3069_ND_Extend")]
    public class Chip_ICND3069_ND_Capability : Chip_CapabilityBaseV2_1
    {

        /// <summary>
        /// Ratio table that SavePMN searches. It stays null until Init copies PMNRStruct8Data into
        /// it, and SavePMN returns early while it is null.
        /// </summary>
        public PMNRStruct[] PMNRStruct8TypeData { get; set; }
        

        /// <summary>
        /// 在载入UC控件时候调用
        /// </summary>
        public Chip_ICND3069_ND_Capability()
        {

            // Chip stays null until Init runs, and UpdateCapability returns at once while it is
            // null, so setters used before Init write nothing through the calculator.
            Chip = null;
            // Each capability object owns its own calculator, and UpdateCapability reads
            // LittleRefNumPerVs back from it after every recalculation.
            _caculator = new Chip_ICND3069_ND_Caculator();
            // Shared constant data from the singleton; UpdateCapability uses it only to decide
            // whether to refresh BrightEfficiency.
            _receiverConstData = CommonConstValue.Instance.ReceiverCardInstance.ConstData;
            // The table maps each clock ratio R to a P/M pair with R = P / M. For example,
            // 2.50 = 5 / 2 and 0.875 = 7 / 8. SavePMN looks pairs up by R compared to three
            // decimals, so any R added here must match a value that InitPMNList produces.
            PMNRStruct8Data = new PMNRStruct[]{
                new PMNRStruct(){R=0.875f,P=7,M=8},
                new PMNRStruct(){R=1.00f,P=4,M=4},
                new PMNRStruct(){R=1.25f,P=5,M=4},
                new PMNRStruct(){R=1.50f,P=6,M=4},
                new PMNRStruct(){R=1.75f,P=7,M=4},
                new PMNRStruct(){R=2.00f,P=4,M=2},
                new PMNRStruct(){R=2.50f,P=5,M=2},
                new PMNRStruct(){R=3.00f,P=6,M=2},
                new PMNRStruct(){R=3.50f,P=7,M=2},
                new PMNRStruct(){R=4.00f,P=8,M=2},
                new PMNRStruct(){R=4.50f,P=9,M=2},
                new PMNRStruct(){R=5.00f,P=10,M=2},
                new PMNRStruct(){R=5.50f,P=11,M=2},
                new PMNRStruct(){R=6.00f,P=12,M=2},
                new PMNRStruct(){R=7.00f,P=7,M=1},
                new PMNRStruct(){R=8.00f,P=8,M=1},
                new PMNRStruct(){R=9.00f,P=9,M=1},
                new PMNRStruct(){R=10.00f,P=10,M=1},
                new PMNRStruct(){R=11.00f,P=11,M=1},
                new PMNRStruct(){R=12.00f,P=12,M=1},
            };
            // Created empty because InitPMNList clears and refills this collection in place rather
            // than replacing it, so it must exist before the first call.
            pMN_ItemSourse = new ObservableCollection<KeyAndValue>();
            // Removing the handler before adding it keeps this instance from being subscribed
            // twice; ClearReferences removes it again so the static event stops holding this
            // object.
            Common.Params.ConstValue.SwitchLanguage -= UpdateLanguage;
            Common.Params.ConstValue.SwitchLanguage += UpdateLanguage;
        }


        


        private object Chip;
        private readonly Chip_ICND3069_ND_Caculator _caculator;
        private readonly ReceiverCardConstData _receiverConstData;
        /// <summary>
        /// Readonly source table; Init hands the same array to PMNRStruct8TypeData.
        /// </summary>
        private readonly PMNRStruct[] PMNRStruct8Data;


        /// <summary>
        /// After this runs, UpdateCapability returns early because Chip is null, and language
        /// switches no longer rebuild the lists.
        /// </summary>
        public void ClearReferences()
        {
            Chip = null;
            FrequencyModel = null;
            Common.Params.ConstValue.SwitchLanguage -= UpdateLanguage;
        }

        private ObservableCollection<KeyAndValue> pMN_ItemSourse;

        /// <summary>
        /// InitPMNList changes this collection through Clear and Add, so bindings rely on the
        /// collection's own change notifications rather than on this setter.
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

        private ObservableCollection<KeyAndValue> _partNumPerRef_ItemSourse;

        /// <summary>
        /// InitPartNumPerRefList assigns a new collection through this setter each time, which
        /// raises the change notification for the whole list.
        /// </summary>
        public ObservableCollection<KeyAndValue> PartNumPerRef_ItemSourse
        {
            get { return _partNumPerRef_ItemSourse; }
            set
            {
                _partNumPerRef_ItemSourse = value;
                RaisePropertyChanged("PartNumPerRef_ItemSourse");
            }
        }

        private ObservableCollection<int> _grayDataQ_ItemSourse;

        public ObservableCollection<int> GrayDataQ_ItemSourse
        {
            get { return _grayDataQ_ItemSourse; }
            set
            {
                _grayDataQ_ItemSourse = value;
                RaisePropertyChanged("GrayDataQ_ItemSourse");
            }
        }

        private int _grayDepth;

        /// <summary>
        /// Display only: UpdateCapability copies the calculated gray depth here, and the setter
        /// writes nothing to registers.
        /// </summary>
        public int GrayDepth
        {
            get { return _grayDepth; }
            set
            {
                _grayDepth = value;
                RaisePropertyChanged("GrayDepth");
            }
        }

        private KeyAndValue _dclkClock;

        /// <summary>
        /// No equality check, so every assignment reruns the whole chain below. A null value, or a
        /// missing option list, is ignored. An empty list is rebuilt before matching, and the
        /// stored item is the list's own instance with the same Key, or null when no Key matches.
        /// </summary>
        public override KeyAndValue DclkClock
        {
            get
            {
                return _dclkClock;
            }
            set
            {
                if (value == null || DclkClock_ItemSourse == null)
                {
                    return;
                }
                if (IsItemSourceNullOrEmpty(DclkClock_ItemSourse))
                {
                    this.InitDclkItemList();
                }
                _dclkClock = DclkClock_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                RaisePropertyChanged("DclkClock");
                // Order: save the DCLK frequency, rebuild and reselect the P/M ratio for the new
                // clock, rebuild the phase list, recalculate, and then report the change with the
                // IcndGclkChanged token.
                this.SaveDclkFreq();
                this.UpdatePMN();
                this.InitDclkPhaseItemList();
                this.UpdateCapability();
                CapParamChangeComplete(ReceiverParamEnum.DCLK, MessengerToken.IcndGclkChanged);
            }
        }
        private string _gclkFreq;

        /// <summary>
        /// Filled by UpdateCapability with text from the calculator. SaveGclk parses the number out
        /// of it into the capability parameters, and the control enables are refreshed only while
        /// nothing is being sent.
        /// </summary>
        public string GclkFreq
        {
            get
            {
                return _gclkFreq;
            }
            set
            {
                _gclkFreq = value;
                RaisePropertyChanged("GclkFreq");
                this.SaveGclk();
                if (!CommonConstValue.Instance.IsSending)
                {
                    SetControlEnable();
                }
            }
        }

        private KeyAndValue pMN;

        /// <summary>
        /// A null value or a missing list is ignored, and the value is matched by Key. SavePMN may
        /// assign P and M, and each of them recalculates when it changes; UpdateCapability then
        /// runs once more for the ratio itself.
        /// </summary>
        public KeyAndValue PMN
        {
            get
            {
                return pMN;
            }
            set
            {
                if (value == null || PMN_ItemSourse == null) 
                {
                    return;
                }
                pMN = PMN_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                RaisePropertyChanged("PMN");
                this.SavePMN();
                this.UpdateCapability();
            }
        }

        private int _p;

        /// <summary>
        /// The equality guard stops repeated writes. SaveP stores the value in bits 4..0 of
        /// register 3 for R, G and B, and UpdatePUI reads it back from the R channel.
        /// </summary>
        public int P
        {
            get
            {
                return _p;
            }
            set
            {
                if (_p == value)
                {
                    return;
                }
                _p = value;
                RaisePropertyChanged("P");
                this.SaveP();
                this.UpdateCapability();
            }
        }

        private int _m;

        /// <summary>
        /// Same pattern as P, backed by bits 4..0 of register 2.
        /// </summary>
        public int M
        {
            get
            {
                return _m;
            }
            set
            {
                if (_m == value)
                {
                    return;
                }
                _m = value;
                RaisePropertyChanged("M");
                this.SaveM();
                this.UpdateCapability();
            }
        }

        public int Line2Col4Empty { get; set; }

        public int Line3Col3Empty { get; set; }
        public int Line3Col4Empty { get; set; }

        public int Line5Col4Empty { get; set; }

        private bool _interpolationFrameMode;

        /// <summary>
        /// The two frame modes exclude each other. Turning this one on first sets
        /// DoubleFrameRateGrayMode to false, which clears bit 7 of register 18 before bit 0 of
        /// register 38 is set here. The equality guards in both setters stop them from calling each
        /// other without end.
        /// </summary>
        public bool InterpolationFrameMode
        {
            get
            {
                return _interpolationFrameMode;
            }
            set
            {
                if (_interpolationFrameMode == value)
                {
                    return;
                }
                _interpolationFrameMode = value;
                if (InterpolationFrameMode)
                {
                    DoubleFrameRateGrayMode = false;//条件改写为比特，修改点1：interpolationFrameMode属性修改了DoubleFrameRateGrayMod属性
                }
                RaisePropertyChanged("InterpolationFrameMode");
                this.SaveInterpolationFrameMode();
                this.UpdateCapability();
            }
        }

        private bool _doubleFrameRateGrayMode;

        /// <summary>
        /// Counterpart of InterpolationFrameMode, backed by bit 7 of register 18. Turning it on
        /// clears the other mode after this property's change has already been raised.
        /// </summary>
        public bool DoubleFrameRateGrayMode
        {
            get
            {
                return _doubleFrameRateGrayMode;
            }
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
                    InterpolationFrameMode = false;//条件改写为比特，修改点2：DoubleFrameRateGrayMod属性修改了interpolationFrameMode属性
                }
                this.SaveDoubleFrameRateGrayMode();
                this.UpdateCapability();
            }
        }

        private int _customRefreshRate;
        /// <summary>
        /// Stored in bits 15..6 of register 5's V field, which holds values 0..1023.
        /// SaveCustomRefreshRate also copies it into the GCLK count registers when the custom
        /// subfield entry is selected.
        /// </summary>
        public int CustomRefreshRate
        {
            get { return _customRefreshRate; }
            set
            {
                if (_customRefreshRate == value)
                    return;

                _customRefreshRate = value;
                RaisePropertyChanged("CustomRefreshRate");
                this.SaveCustomRefreshRate();
                this.UpdateCapability();
            }
        }

        private KeyAndValue _partNumPerRef;

        /// <summary>
        /// Matched by Key against the option list; a Key with no entry stores null.
        /// </summary>
        public KeyAndValue PartNumPerRef
        {
            get
            {
                return _partNumPerRef;
            }
            set
            {
                if (value == null || PartNumPerRef_ItemSourse == null)
                {
                    return;
                }
                _partNumPerRef = PartNumPerRef_ItemSourse.FirstOrDefault(x => x.Key == value.Key);
                RaisePropertyChanged("PartNumPerRef");
                this.SavePartNumPerRef();
                this.UpdateCapability();
            }
        }

        private int _grayDataQ;

        /// <summary>
        /// Returns when the value is unchanged. A value missing from the list is stored as 0, the
        /// default of FirstOrDefault for int, before SaveGrayDataQ runs.
        /// </summary>
        public int GrayDataQ
        {
            get
            {
                return _grayDataQ;
            }
            set
            {
                if (value == _grayDataQ || GrayDataQ_ItemSourse == null)
                {
                    return;
                }
                _grayDataQ = GrayDataQ_ItemSourse.FirstOrDefault(x => x == value);
                RaisePropertyChanged("GrayDataQ");
                this.SaveGrayDataQ();
                this.UpdateCapability();
            }
        }

        /// <summary>
        /// Key is the code stored in bits 2..0 of register 5's V field, and Value is the subfield
        /// count. Key 4 marks the custom entry, which SavePartNumPerRef, SetControlEnable and
        /// SetControlRed test for, and its name is fetched in the current language.
        /// </summary>
        private void InitPartNumPerRefList()
        {
            PartNumPerRef_ItemSourse = new ObservableCollection<KeyAndValue>()
            {
                new KeyAndValue(){Key=0,Value=2,DispalyName="2"},
                new KeyAndValue(){Key=1,Value=4,DispalyName="4"},
                new KeyAndValue(){Key=2,Value=8,DispalyName="8"},
                new KeyAndValue(){Key=3,Value=16,DispalyName="16"},
                new KeyAndValue(){Key=4,Value=1023,DispalyName=ModeBase.GetLangStrEx("自定义", "chip_Custom")}
            };
        }

        /// <summary>
        /// Only powers of two, so SaveGrayDataQ can store the exponent in two bits and
        /// UpdateGrayDataQ can rebuild the value with 2^n.
        /// </summary>
        private void InitGrayDataQList()
        {
            GrayDataQ_ItemSourse = new ObservableCollection<int>()
            {
                1,
                2,
                4,
                8
            };
        }

        /// <summary>
        /// 根据DclkClock总频率，刷新P/M列表
        /// </summary>
        private void InitPMNList()
        {
            // With no DCLK chosen, the ratio list is left exactly as it was.
            if (DclkClock == null) 
            {
                return;	    
            }
            // A non-positive clock falls back to 12.5, so the divisions for Rmin and Rmax below
            // stay finite.
            float DclkClock_Fre = float.Parse(DclkClock.Value.ToString());
            if (DclkClock_Fre <= 0)
            {
                DclkClock_Fre = 12.5f;
            }
            List<KeyAndValue> allPMNList = new List<KeyAndValue>();

            PMN_ItemSourse.Clear();
            // Builds 20 candidate ratios: 0.875 (key 0), 1.00 to 2.00 in steps of 0.25 (keys 1-5),
            // 2.5 to 6.0 in steps of 0.5 (keys 6-13) and 7 to 12 in steps of 1 (keys 14-19). These
            // match the R values of the constructor's table.
            float r_t = 0.875f;
            allPMNList.Add(new KeyAndValue() { Key = 0, Value = r_t, DispalyName = r_t.ToString() });
            for (int i = 0; i < 5; i++)
            {
                r_t = 1.0f + 0.25f * i;
                allPMNList.Add(new KeyAndValue() { Key = i + 1, Value = r_t, DispalyName = r_t.ToString() });
            }
            for (int i = 0; i < 8; i++)
            {
                r_t = 2.5f + 0.5f * i;
                allPMNList.Add(new KeyAndValue() { Key = i + 6, Value = r_t, DispalyName = r_t.ToString() });
            }
            for (int i = 0; i < 6; i++)
            {
                r_t = 7.0f + 1.0f * i;
                allPMNList.Add(new KeyAndValue() { Key = i + 14, Value = r_t, DispalyName = r_t.ToString() });
            }

            // Keeps the ratios R with 7 <= F·R <= 96. With F = 12.5, Rmin is 0.56 and Rmax is
            // 7.68, so 0.875 through 7.00 remain (15 entries) and 8 to 12 are dropped. With F =
            // 25, only 0.875 through 3.5 remain (9 entries).
            float Rmin = 7.0f / DclkClock_Fre;
            float Rmax = 96.0f / DclkClock_Fre;

            int mid = 0;
            var changRColl = allPMNList.Where(item => Convert.ToSingle(item.Value) >= Rmin && Convert.ToSingle(item.Value) <= Rmax);

            foreach (KeyAndValue keyValue in changRColl)
            {
                // Keys are renumbered from 0 in filtered order, so a Key only identifies an entry
                // within one build of the list. UpdatePMN therefore matches by ratio value across
                // rebuilds.
                PMN_ItemSourse.Add(new KeyAndValue() { Key = mid, Value = keyValue.Value, DispalyName = keyValue.Value.ToString() });
                mid++;
            }
            // The custom entry is always last, with Key 20 and Value 255. SavePMN derives the
            // custom flag from Key 20, SetControlEnable tests Value 255, and UpdateSelectedPMN
            // selects the custom entry as the list's last item.
            PMN_ItemSourse.Add(new KeyAndValue() { Key = 20, Value = 255, DispalyName = ModeBase.GetLangStrEx("自定义", "chip_Custom") });

        }

        /// <summary>
        /// Needs the receiver card, registers and a non-empty option list.
        /// </summary>
        private void UpdatePartNumPerRef()
        {
            if (!(_receiverCard != null && Registers != null && Registers.Count > 0 && !IsItemSourceNullOrEmpty(PartNumPerRef_ItemSourse)))
            {
                return;
            }
            // The code in bits 2..0 of register 5's V field selects the entry by Key. Codes 5 to 7
            // have no entry, so the assignment is ignored. Assigning PartNumPerRef saves it
            // straight back, so in the custom case the old CustomRefreshRate is written first.
            byte tmp = (byte)UIntOperation.GetBitsValue(Registers[5].V, 2, 0);
            PartNumPerRef = this.PartNumPerRef_ItemSourse.FirstOrDefault(x => x.Key == tmp);
            // Bits 15..6 hold the custom count. When this differs from the current value, its
            // setter rewrites the GCLK count registers with it.
            CustomRefreshRate = (int)UIntOperation.GetBitsValue(Registers[5].V, 15, 6);
        }

        private void UpdateGrayDataQ()
        {
            if (!(_receiverCard != null && Registers != null && Registers.Count > 0 && !IsItemSourceNullOrEmpty(GrayDataQ_ItemSourse)))
            {
                return;
            }
            // Bits 7..6 of register 11 (R) hold the exponent n, and the chosen value is 2^n: 0
            // gives 1 and 3 gives 8.
            uint tmp = UIntOperation.GetBitsValue(Registers[11].R, 7, 6);
            GrayDataQ = GrayDataQ_ItemSourse.FirstOrDefault(x => x == Math.Pow(2, tmp));

        }

        private void UpdateSelectedPMN()
        {
            if (!(_receiverCard != null && PMN_ItemSourse != null && Registers != null && Registers.Count > 0))
            {
                return;
            }
            // Bit 0 of register 6's V field is the custom flag that SavePMN writes, so when it is
            // 1 the last entry (custom) is chosen.
            if (UIntOperation.GetBitsValue(Registers[6].V, 0, 0) == 1)
            {
                PMN = PMN_ItemSourse.LastOrDefault();
            }
            else
            {
                bool isFind = false;
                byte tmpP = (byte)UIntOperation.GetBitsValue(Registers[3].R, 4, 0);
                byte tmpM = (byte)UIntOperation.GetBitsValue(Registers[2].R, 4, 0);
                // The ratio is truncated to three decimals and compared as thousandths. For
                // example, P=7 and M=8 give 0.875, or 875, which matches the first entry, and P=5
                // and M=2 give 2500, which matches 2.5.
                float v = Convert.ToSingle((int)((tmpP * 1.0 / (tmpM * 1.0)) * 1000.0) / 1000.0);
                foreach (var item in this.PMN_ItemSourse)
                {
                    if ((float.Parse(item.Value.ToString()) * 1000).Equals((float)(int)(v * 1000)))
                    {
                        this.PMN = item;
                        isFind = true;
                        break;
                    }
                }
                // A P/M pair whose ratio is not in the current list, such as one filtered out by
                // the DCLK range, falls back to the custom entry.
                if (isFind == false)
                {
                    this.PMN = this.PMN_ItemSourse.LastOrDefault();
                }
            }
        }

        /// <summary>
        /// Keeps the chosen ratio across a list rebuild when the new DCLK still allows it.
        /// Otherwise it takes the first entry, which is the lowest allowed ratio, or the custom
        /// entry when no ratio is in range.
        /// </summary>
        private void UpdatePMN()
        {
            if (!(_receiverCard != null && PMN_ItemSourse != null && PMN != null))
            {
                return;
            }

            // For the custom entry this is 255, which matches the rebuilt custom entry's Value, so
            // a custom choice survives the rebuild.
            float currentR = float.Parse(PMN.Value.ToString());
            InitPMNList();
            var pmn = PMN_ItemSourse.FirstOrDefault(x => Convert.ToSingle(x.Value) == currentR);
            if (pmn != null)
            {
                PMN = pmn;
            }
            else
            {
                PMN = PMN_ItemSourse[0];
            }
        }

        private void UpdatePUI()
        {
            if (!(_receiverCard != null && Registers != null && Registers.Count > 0))
            {
                return;
            }
            // The register value is raised to at least 1. For M this keeps the divisions by M in
            // SetControlRed finite.
            P = (int)Math.Max(UIntOperation.GetBitsValue(Registers[3].R, 4, 0), 1u);
        }

        private void UpdateMUI()
        {
            if (!(_receiverCard != null && Registers != null && Registers.Count > 0))
            {
                return;
            }
            M = (int)Math.Max(UIntOperation.GetBitsValue(Registers[2].R, 4, 0), 1u);
        }

        private void UpdateInterpolationFrameMode()
        {
            if (Registers == null || !(Registers.Count > 0))
            {
                return;
            }
            // Interpolation mode is on only when bit 0 of register 38 is 1 and bit 7 of register
            // 18 is 0. When both bits are equal, both modes read as off.
            InterpolationFrameMode = UIntOperation.GetBitsValue(Registers[38].R, 0, 0) == 1 && UIntOperation.GetBitsValue(Registers[18].R,7,7) == 0;//条件改写为比特     
        }

        private void UpdateDoubleFrameRateGrayMode()
        {
            if (Registers == null || !(Registers.Count > 0))
            {
                return;
            }
            DoubleFrameRateGrayMode = UIntOperation.GetBitsValue(Registers[38].R, 0, 0) == 0 && UIntOperation.GetBitsValue(Registers[18].R, 7, 7) == 1;//条件改写为比特           
        }

        private void SavePartNumPerRef()
        {
            if (!(_receiverCard != null && Registers != null && Registers.Count > 0))
            {
                return;
            }
            // The selection code goes to bits 2..0 of register 5's V field, where
            // UpdatePartNumPerRef and SaveCustomRefreshRate read it.
            WriteRegisterHelper.WriteRegister(Registers, RGBType.V, 5, 2, 0, (uint)this.PartNumPerRef.Key);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.V, 5, 2, 0, (uint)this.PartNumPerRef.Key);

            // A preset entry stores its subfield count in the capability parameters and writes the
            // GCLK count for it, split in two. The low 8 bits go to bits 7..0 of register 5 and
            // the next bits go to bits 7..6 of register 12. For example, 700 writes 188 and 2.
            if (this.PartNumPerRef.Key != 4)
            {
                byte tmp = Convert.ToByte(this.PartNumPerRef.Value);
                _receiverCard.ConstData.CapabilityParam.SubFields = tmp;
                WriteRegisterHelper.WriteRegister(Registers, RGBType.RGB, 5, 7, 0, (byte)ChipHelper.GetGclkNumBySubField(tmp));
                WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.RGB, 5, 7, 0, (byte)ChipHelper.GetGclkNumBySubField(tmp));
                WriteRegisterHelper.WriteRegister(Registers, RGBType.RGB, 12, 7, 6, (byte)(ChipHelper.GetGclkNumBySubField(tmp) >> 8));
                WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.RGB, 12, 7, 6, (byte)(ChipHelper.GetGclkNumBySubField(tmp) >> 8));
            }
            else
            {
                // The custom entry writes CustomRefreshRate with the same split and leaves
                // SubFields unchanged.
                WriteRegisterHelper.WriteRegister(Registers, RGBType.RGB, 5, 7, 0, (byte)CustomRefreshRate);
                WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.RGB, 5, 7, 0, (byte)CustomRefreshRate);
                WriteRegisterHelper.WriteRegister(Registers, RGBType.RGB, 12, 7, 6, (byte)(CustomRefreshRate >> 8));
                WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.RGB, 12, 7, 6, (byte)(CustomRefreshRate >> 8));
           }
        }

        /// <summary>
        /// Needs the receiver card and a non-empty register list.
        /// </summary>
        private void SaveCustomRefreshRate()
        {
            if (!(_receiverCard != null && Registers != null && Registers.Count > 0))
            {
                return;
            }
            WriteRegisterHelper.WriteRegister(Registers, RGBType.V, 5, 15, 6, (uint)this.CustomRefreshRate);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.V, 5, 15, 6, (uint)this.CustomRefreshRate);

            // Reads the selection code from the register rather than from the property.
            // SaveUIParamToReceiverCard therefore runs SavePartNumPerRef first, so that this sees
            // the current code.
            if (UIntOperation.GetBitsValue(Registers[5].V, 2, 0) == 4)
            {
                WriteRegisterHelper.WriteRegister(Registers, RGBType.RGB, 5, 7, 0, (byte)this.CustomRefreshRate);
                WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.RGB, 5, 7, 0, (byte)this.CustomRefreshRate);
                WriteRegisterHelper.WriteRegister(Registers, RGBType.RGB, 12, 7, 6, (byte)(this.CustomRefreshRate >> 8));
                WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.RGB, 12, 7, 6, (byte)(this.CustomRefreshRate >> 8));
            }
        }

        private void SavePMN()
        {
            if (!(_receiverCard != null && PMN != null && Registers != null && Registers.Count > 0) || PMNRStruct8TypeData == null)
            {
                return;
            }
            // The custom flag is written before the early return below. Choosing custom only sets
            // the flag, and leaves P, M and the capability parameters for the user to edit.
            WriteRegisterHelper.WriteRegister(Registers, RGBType.V, 6, 0, 0, (byte)(PMN.Key == 20 ? 1 : 0));
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.V, 6, 0, 0, (byte)(PMN.Key == 20 ? 1 : 0));
            byte tmpP = 7;
            byte tmpM = 1;
            if (Convert.ToInt32(this.PMN.Value) == 255)
            {
                return;
            }
            // Matches on R in thousandths, truncated. No match leaves the default pair of 7 and 1.
            // For example, ratio 2.5 yields P=5 and M=2.
            foreach (var item in PMNRStruct8TypeData)
            {
                if ((int)(item.R * 1000) == (int)(float.Parse(PMN.Value.ToString()) * 1000))
                {
                    tmpP = (byte)item.P;
                    tmpM = (byte)item.M;
                }
            }
            _receiverCard.ConstData.CapabilityParam.GclkFreqP = tmpP;
            _receiverCard.ConstData.CapabilityParam.GclkFreqM = tmpM;

            // These go through the setters, so registers 3 and 2 are written and the capability is
            // recalculated only when P or M actually changes.
            P = (int)tmpP;
            M = (int)tmpM;
        }

        private void SaveGrayDataQ()
        {
            if (!(_receiverCard != null && Registers != null && Registers.Count > 0))
            {
                return;
            }
            // Stores the exponent n with 2^n equal to GrayDataQ in bits 7..6 of register 11, which
            // UpdateGrayDataQ turns back into a value.
            uint n = (uint)Math.Log(GrayDataQ, 2);//条件改写为比特，修改点3
            WriteRegisterHelper.WriteRegister(Registers, RGBType.RGB, 11, 7, 6, n);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.RGB, 11, 7, 6, n);
        }

        private void SaveP()
        {
            // P is only written while a ratio is selected; before that, a change stays in memory.
            if (!(Registers != null && Registers.Count > 0 && _receiverCard != null &&  PMN != null))
            {
                return;
            }
            WriteRegisterHelper.WriteRegister(Registers, RGBType.RGB, 3, 4, 0, (uint)_p);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.RGB, 3, 4, 0, (uint)_p);
        }

        private void SaveM()
        {
            if (!(Registers != null && Registers.Count > 0 && _receiverCard != null && PMN != null))
            {
                return;
            }
            WriteRegisterHelper.WriteRegister(Registers, RGBType.RGB, 2, 4, 0, (uint)_m);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.RGB, 2, 4, 0, (uint)_m);
        }
        public void SaveGclk()
        {
            // Public, and also called from the GclkFreq setter, so it runs every time
            // UpdateCapability sets the frequency text.
            if (!(_receiverCard != null && DclkClock != null && _gclkFreq != null))
            {
                return;
            }
            // The DCLK entry's Key is stored as GclkUnitCycle.
            _receiverCard.ConstData.CapabilityParam.GclkUnitCycle = (uint)DclkClock.Key;
            // Text that does not parse after "MHz" is removed leaves TargetGclk unchanged.
            var str = _gclkFreq.Replace("MHz", "");
            float F;
            if (float.TryParse(str, out F))
            {
                _receiverCard.ConstData.CapabilityParam.TargetGclk = F;
            }
        }

        private void SaveInterpolationFrameMode()
        {
            if (!(_receiverCard != null && Registers != null && Registers.Count > 0))
            {
                return;
            }
            // Bit 0 of register 38, written the same way to the local list and to the receiver
            // card.
            WriteRegisterHelper.WriteRegister(Registers, RGBType.RGB, 38, 0, 0, (byte)(InterpolationFrameMode ? 1 : 0));
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.RGB, 38, 0, 0, (byte)(InterpolationFrameMode ? 1 : 0));
        }

        private void SaveDoubleFrameRateGrayMode()
        {
            if (!(_receiverCard != null && Registers != null && Registers.Count > 0))
            {
                return;
            }
            // Bit 7 of register 18; UpdateDoubleFrameRateGrayMode reads it back together with bit
            // 0 of register 38.
            WriteRegisterHelper.WriteRegister(Registers, RGBType.RGB, 18, 7, 7, (byte)(DoubleFrameRateGrayMode ? 1 : 0));//条件改写为比特，修改点5                     
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.RGB, 18, 7, 7, (byte)(DoubleFrameRateGrayMode ? 1 : 0));
        }

        /// <summary>
        /// 由ModeControl categoury调用第一次初始化数据
        /// 对DclkClock DclkPhase PMN PartNumPerRef 相关控件进行实例化，协助后续控件调用
        /// </summary>
        /// <param name="regs">对应的寄存器数据组</param>
        public override void Init(object chipTemp, List<Register> regs, AddFrequencyModel frequencyModel,bool isFirst =true)
        {
            // The register list is kept by reference, so every later save writes into the caller's
            // list.
            this.Registers = regs;
            this.Chip = chipTemp;
            this.FrequencyModel = frequencyModel;
            // Assigned before the register read-back below. That read-back can set PMN, and
            // SavePMN returns early while this table is null.
            this.PMNRStruct8TypeData = PMNRStruct8Data;
            // When isFirst is false, the option lists from an earlier call are kept. They are
            // built before the read-back because the Update methods match register values against
            // them and skip when the lists are empty.
            if (isFirst)
            {
                InitDclkItemList();
                InitDclkPhaseItemList();
                InitPartNumPerRefList();
                InitPMNList();
                InitGrayDataQList();
            }


            //初始化参数合集
            this.UpdateReceiverCardToUIParam();
            this.UpdateCapability();
        }


        public override void SetScanCountToRegister(List<Register> registers, ushort index = 0, byte startBit = 5, byte endBit = 0)
        {
            // Whatever index and bit range the caller passes, the scan count is written to bits
            // 6..0 of register 0.
            base.SetScanCountToRegister(registers, 0, 6, 0);
        }

        public override AddFrequencyModel GetFrequencyModel()
        {

            // This object's position in the selected chip's CardParam list picks the matching
            // entry of FrequencyDefaults. A position of -1 or one past the end gives null.
            if(ChipCommon.ConstValue.NowSelectChipCommon is Chip_ICND3069_ND_Pro.SupportFrequency3_1.Chip_ICND3069_ND)
            {
                Chip_ICND3069_ND_Pro.SupportFrequency3_1.Chip_ICND3069_ND instance = (Chip_ICND3069_ND_Pro.SupportFrequency3_1.Chip_ICND3069_ND)ChipCommon.ConstValue.NowSelectChipCommon;
                int index = instance.CardParam.IndexOf(this);
                if (index < 0 || index >= instance.FrequencyDefaults.Count)// 由于界面问题存在可能性,需加上界面
                {
                    return null;
                }
                else
                {
                    return instance.FrequencyDefaults[index];
                }
            }
            else
            {
                // This branch casts the selected chip directly, so any other chip type throws
                // here.
                Chip_ICND3069_ND instance = (Chip_ICND3069_ND)ChipCommon.ConstValue.NowSelectChipCommon;
                int index = instance.CardParam.IndexOf(this);
                if (index < 0 || index >= instance.FrequencyDefaults.Count)// 由于界面问题存在可能性,需加上界面
                {
                    return null;
                }
                else
                {
                    return instance.FrequencyDefaults[index];
                }

            }
           
           
        }

        public override void SaveUIParamToReceiverCard()
        {
            if (_receiverCard == null)
            {
                return ;
            }
            // SavePMN runs before SaveP and SaveM because it may assign P and M from the ratio
            // table. SavePartNumPerRef runs before SaveCustomRefreshRate because the latter reads
            // the selection code from register 5.
            base.SaveUIParamToReceiverCard();
            this.SavePMN();
            this.SaveP();
            this.SaveM();
            this.SaveGclk();
            this.SaveGrayDataQ();
            this.SavePartNumPerRef();
            this.SaveCustomRefreshRate();
            this.SaveInterpolationFrameMode();
            this.SaveDoubleFrameRateGrayMode();

        }

        /// <summary>
        /// Reads every register-backed setting into the UI. Each assignment can write back and
        /// recalculate through its setter. PMN runs before P and M so that, when SavePMN sets P and
        /// M from the table, UpdatePUI and UpdateMUI then restore the exact register values. The
        /// base method runs last.
        /// </summary>
        public override void UpdateReceiverCardToUIParam()
        {
            UpdatePartNumPerRef();
            UpdateGrayDataQ();
            UpdateSelectedPMN();//更改点3：此处需要放在UpdateP()/M之前
            UpdatePUI();
            UpdateMUI();
            UpdateInterpolationFrameMode();
            UpdateDoubleFrameRateGrayMode();

            base.UpdateReceiverCardToUIParam();
        }

        public override void UpdateCapability(float vsfreq = -1)
        {
            // The refresh rate comes from vsfreq when it is given, otherwise from the frequency
            // model, and otherwise stays at 60.
            float fixedValue = 60f;            //默认60Hz刷新率计算;
            if (this.Chip == null || _receiverCard == null || Registers == null)
            {
                return;
            }
            if (FrequencyModel != null)
            {
                fixedValue = FrequencyModel.FixedValue;
            }
            if (vsfreq != -1)
            {
                fixedValue = vsfreq;
            }
            // The calculator updates the receiver card's capability parameters, which the lines
            // below read.
            _caculator.UpdateCapability<ModuleChipType>(this._receiverCard, fixedValue, false);
            // The small refresh count per frame goes to register 1 bits 6..0 of R, G and B after
            // each recalculation.
            WriteRegisterHelper.WriteRegister(Registers, RGBType.RGB, 1, 6, 0, (uint)_caculator.LittleRefNumPerVs);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.RGB, 1, 6, 0, (uint)_caculator.LittleRefNumPerVs);

            #region 更新控件
            try
            {
                // The rate is truncated to an int. For example, a RefNumPerVs of 32 at 60 Hz gives
                // 1920.
                RefreshRate = (int)(_receiverCard.ConstData.CapabilityParam.RefNumPerVs * fixedValue);
                if (DclkClock != null && DclkClock.Value != null)
                {
                    // The frequency passed in is 125 divided by DclkUnitCycle, so a cycle of 10
                    // gives 12.5. Setting GclkFreq also runs SaveGclk.
                    GclkFreq = _caculator.GetGclkFreq(_receiverCard, (125.0f / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle));//2015-06-09根据寄存器说明书v0.3修改
                }
                GrayDepth = (int)_receiverCard.ConstData.CapabilityParam.GrayDepth;
                // The check reads the shared constant data, while the value shown comes from this
                // receiver card. It is scaled to a percentage with two decimals, so 0.8765 becomes
                // 87.65.
                if (_receiverConstData.CapabilityParam.BrightEfficiency > 0)
                {
                    BrightEfficiency = decimal.Parse((_receiverCard.ConstData.CapabilityParam.BrightEfficiency * 100).ToString("f2"));
                }
            }
            catch(System.DivideByZeroException ex)
            {
                // A division by zero in the block above is only logged at debug level, and control
                // still reaches SetControlStatus.
                MsgInfo msgInfo = new MsgInfo()
                {
                    Caption = "计算参数错误",
                    Content = "Function = UpdateCapability, Exception=" + ex.StackTrace,
                    ErrLevel = ErrLevel.Debug
                };
                LogHelper.WriteLog(msgInfo);

            }

            #endregion
            SetControlStatus();
        }

        public override void SetControlStatus()
        {
            // While sending, the control flags and enables are left unchanged.
            if (!CommonConstValue.Instance.IsSending)
            {
                SetControlRed();
                SetControlEnable();
            }
        } 

        public override void RegisterUpdateCapability(float vsfreq = -1)
        {

            // Recalculates only when module info exists, vsfreq equals the frequency model's
            // FixedValue, nothing is being sent and no chip parameter calculation is running.
            if (!(_receiverCard.ConstData.CabinetConstructionInfo != null && _receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos != null && vsfreq == FrequencyModel.FixedValue && !CommonConstValue.Instance.IsSending) || CommonConstValue.Instance.IsCaculateChipParam)
            {
                return;
            }
            // Only when the receiver card's selected chip has the same ModeName as this object's
            // chip.
            IChipCommon tmp1 = _receiverCard.ChipList?[_receiverCard.SelectChipModelIndex] as IChipCommon;
            IChipCommon tmp2 = Chip as IChipCommon;
            if (!(tmp1 != null && tmp2 != null && tmp1.ModeName == tmp2.ModeName))
            {
                return;
            }
            // Registers are synchronised first, so the recalculation sees current register data.
            this.SyncRegisterData();
            UpdateCapability();

        }

        public override void SetControlRed()
        {
            if (_receiverCard == null)
            {
                return;
            }
            // Controls are looked up by property name in Group2. Nothing is flagged unless both
            // the subfield and custom refresh controls exist.
            NovaComboBox NovaDclkClockControl = ExpandHelper.FindFrequencyControl("DclkClock", FreqyencyGroupEnum.Group2) as NovaComboBox;   
            NovaComboBox NovaPartNumPerRefControl = ExpandHelper.FindFrequencyControl("PartNumPerRef", FreqyencyGroupEnum.Group2) as NovaComboBox;
            NovaNumberField NovaCustomRefreshRateControl = ExpandHelper.FindFrequencyControl("CustomRefreshRate", FreqyencyGroupEnum.Group2) as NovaNumberField;
            if (NovaPartNumPerRefControl == null || NovaCustomRefreshRateControl == null)
            {
                return;
            }
            //由C0/B0改为F7 / F8

            uint tmpGCLKF7 = Math.Max(Math.Max(((UIntOperation.GetBitsValue(Registers[13].R, 7, 6) << 8) + UIntOperation.GetBitsValue(Registers[10].R, 7, 0)),
                ((UIntOperation.GetBitsValue(Registers[13].G, 7, 6) << 8) + UIntOperation.GetBitsValue(Registers[10].G, 7, 0))),
                ((UIntOperation.GetBitsValue(Registers[13].B, 7, 6) << 8) + UIntOperation.GetBitsValue(Registers[10].B, 7, 0)));
            // The count compared is the largest of R, G and B, each built as (bits 7..6 of
            // register 13 shifted left 8) plus bits 7..0 of register 10. The limit is the GCLK
            // count SavePartNumPerRef wrote to registers 12 and 5. The error goes to whichever
            // control set that count: the custom field when the code is 4, otherwise the subfield
            // list.
            if (UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[5].VRed, 2, 0) != 4)
            {
                NovaCustomRefreshRateControl.IsError = false;
                NovaPartNumPerRefControl.IsError = tmpGCLKF7 > (UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[12].Red, 7, 6) << 8) + UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, 0);
            }
            if (UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[5].VRed, 2, 0) == 4)
            {
                NovaPartNumPerRefControl.IsError = false;
                NovaCustomRefreshRateControl.IsError = tmpGCLKF7 > (UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[12].Red, 7, 6) << 8) + UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, 0);
            }


            //Gclk
            float nowGCLKFreq = 125.0f / (_receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
            // The DCLK list turns red when 125 divided by the selected Key is below the
            // calculator's minimum, or when 125 divided by DclkUnitCycle is outside 4..30.
            if (NovaDclkClockControl != null && DclkClock != null && FrequencyModel != null)
            {
                double dclkFreMin = _caculator.GetDclkFreMin(_receiverCard, FrequencyModel.FixedValue);
                NovaDclkClockControl.IsError = (125.0f / DclkClock.Key < dclkFreMin || nowGCLKFreq < 4 || nowGCLKFreq > 30);
            }

            // BrightEfficiency is the percentage set by UpdateCapability, so anything above 100 is
            // flagged.
            var NovaBrightEfficiency = ExpandHelper.FindFrequencyControl("BrightEfficiency", FreqyencyGroupEnum.Group2) as NovaTextBlock;
            if (NovaBrightEfficiency != null)
            {
                NovaBrightEfficiency.IsError = BrightEfficiency > 100;
            }
            //P
            var NovaPControl = ExpandHelper.FindFrequencyControl("P", FreqyencyGroupEnum.Group2) as NovaNumberField;
            //M
            var NovaMControl = ExpandHelper.FindFrequencyControl("M", FreqyencyGroupEnum.Group2) as NovaNumberField;
            // With f = 125 / DclkUnitCycle, f·P/M must lie within 7..96, the same bounds
            // InitPMNList uses, and M also needs f/M within 1..10. For example, f = 12.5, P = 5
            // and M = 2 give 31.25 and 6.25, both valid. P = 1 gives 6.25 and flags both fields.
            if (NovaPControl != null && NovaMControl != null)
            {
                NovaPControl.IsError = ((nowGCLKFreq * P / M) > 96 || (nowGCLKFreq * P / M) < 7);
                NovaMControl.IsError = ((nowGCLKFreq / M) > 10 || (nowGCLKFreq / M) < 1 || ((nowGCLKFreq * P / M) > 96) ||  ((nowGCLKFreq * P / M) < 7));
            }
            RaisePropertyChanged("P");
            RaisePropertyChanged("M");
            
        }

        public override void SetControlEnable()
        {
            // Needs a selected ratio, because the P and M enables below depend on it.
            if (_receiverCard == null||PMN==null)
            {
                return;
            }

            NovaNumberField NovaLineStartTimeContro = ExpandHelper.FindFrequencyControl("LineStartTime", FreqyencyGroupEnum.Group2) as NovaNumberField;

            // The line start time is capped at BlankTime divided by the DCLK cycle and rounded up,
            // so 100 and 8 give 13.
            int maxDclkClockDelay = (int)Math.Ceiling((double)_receiverCard.ConstData.DecodeParamCBB.BlankTime / (double)(int)_receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
            if (NovaLineStartTimeContro != null)
            {
                NovaNumFiledControlOperation.SetControlMaxValue(NovaLineStartTimeContro, maxDclkClockDelay);
            }
            //条件GclkFreq
            NovaNumberField NovaCustomRefreshRateControl = ExpandHelper.FindFrequencyControl("CustomRefreshRate", FreqyencyGroupEnum.Group2) as NovaNumberField;
            // Each missing control ends the method, so the controls after it are left unchanged.
            if (NovaCustomRefreshRateControl == null || PartNumPerRef == null)
            {
                return;
            }
            // The custom refresh field is editable only when the custom subfield entry (Key 4) is
            // selected.
            bool isCanEditCustomRefreshRate = PartNumPerRef.Key == 4;

            NovaNumFiledControlOperation.SetControlEnableValue(NovaCustomRefreshRateControl, isCanEditCustomRefreshRate);

            //GclkCustomP GclkCustomM
            var NovaGclkCustomPControl = ExpandHelper.FindFrequencyControl("P", FreqyencyGroupEnum.Group2) as NovaNumberField;
            if (NovaGclkCustomPControl == null)
            {
                return;
            }
            var NovaGclkCustomMControl = ExpandHelper.FindFrequencyControl("M", FreqyencyGroupEnum.Group2) as NovaNumberField;
            if (NovaGclkCustomMControl == null)
            {
                return;
            }
            // P and M are editable only when the custom ratio entry (Value 255) is selected,
            // because SavePMN leaves them alone in that case.
            bool isCanEditGclk = Convert.ToInt32(this.PMN.Value) == 255;
            NovaNumFiledControlOperation.SetControlEnableValue(NovaGclkCustomPControl, isCanEditGclk);
            NovaNumFiledControlOperation.SetControlEnableValue(NovaGclkCustomMControl, isCanEditGclk);
        }

        /// <summary>
        /// Runs on every language switch while subscribed, and does nothing until both selections
        /// and both lists exist.
        /// </summary>
        public override void UpdateLanguage()
        {
            if (_partNumPerRef != null && pMN != null && PartNumPerRef_ItemSourse != null && PMN_ItemSourse != null)
            {
                // The lists are rebuilt so the custom entries get their names in the new language.
                // The backing fields are then reassigned by Key without using the setters, so no
                // registers are written and nothing is recalculated.
                this.InitPartNumPerRefList();//显示状态切换
                _partNumPerRef = PartNumPerRef_ItemSourse.FirstOrDefault(x => x.Key == _partNumPerRef.Key);
                RaisePropertyChanged("PartNumPerRef");
                // The ratio list is rebuilt against the current DCLK. With the clock unchanged,
                // the positional keys line up again, so pMN finds the same ratio.
                this.InitPMNList();//显示状态切换
                pMN = PMN_ItemSourse.FirstOrDefault(x => x.Key == pMN.Key);
                RaisePropertyChanged("PMN");
            }
        }
    }
}
