/*
 * Keeps the MBI5264 ND drive parameters shown on a configuration page in step with the receiver
 * card data and the chip register list. These parameters are the DCLK divisor, phase and duty,
 * gray depth and gray enable, subfield count, the PMN/PWM ratio with M, N and Div, and extra GCLK
 * count. Init builds the selectable item lists, then UpdateReceiverCardToUIParam loads each
 * property from the registers and CapabilityParam. Most setters call their Save method and
 * UpdateCapability, so loading a value also writes it back. Most Save methods write one register
 * bit field both to the receiver card and to Registers. UpdateCapability runs
 * Chip_MBI5264_ND_Caculator, refreshes the derived refresh rate, efficiency and GCLK text, and
 * flags out-of-range controls through ParamsValidation.
 */
using Chip_MBI5264_Pro.CommonClass;
using ChipCommon;
using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using CommClass.Range;
using Common.Controls;
using Common.Params;
using DM.Helper_ScanBoard;
using GalaSoft.MvvmLight;
using LangStrResource;
using Newtonsoft.Json;
using Nova.DMLayer.Common;
using Nova.DMLayer.Common.TypeData;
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
using System.Windows;
using System.Windows.Controls;

namespace Chip_MBI5264_Pro.SupportFrequency2_1
{
    /// <summary>
    /// UC_5264功能卡能力集
    /// </summary>
    [ChipChild("Chip_MBI5264_Pro.UC_5264Drive")]
    public class Chip_MBI5264_ND_Capability : Chip_CapabilityBase
    {
        #region 变量
        /// <summary>
        /// Register list for this configuration, indexed by group number (0, 1, 6, 7 and 12 are
        /// used below); each Save method returns early while it is null.
        /// </summary>
        public List<Register> Registers { get; set; }

        /// <summary>
        /// Frequency entry this configuration belongs to; its FixedValue is the default frame rate
        /// in UpdateCapability and the match value in RegisterUpdateCapability.
        /// </summary>
        public AddFrequencyModel FrequencyModel { get; set; }

        /// <summary>
        /// PMN結構體類型
        /// </summary>
        public PMNRStruct[] PMNRStructTypeData { get; set; } = null;

        /// <summary>
        /// Taken from the shared singleton when the instance is created; ClearReferences sets it to
        /// null, after which the Save methods that dereference it would fail.
        /// </summary>
        private ReceiverCard receiver = CommonConstValue.Instance.ReceiverCardInstance;
        /// <summary>
        /// Refreshed from receiver.ConstData in every Init call, so the calculations below read the
        /// current constant data rather than the one seen at construction.
        /// </summary>
        private ReceiverCardConstData receiverConstData = CommonConstValue.Instance.ReceiverCardInstance.ConstData;

        /// <summary>
        /// Non-null only between Init (or construction) and ClearReferences; most Save methods skip
        /// all register writes while it is null.
        /// </summary>
        object chip = null;

        #region 组态参数
        /// <summary>
        ///刷新率（Hz）
        /// </summary>
        int refreshRate = 1920;
        /// <summary>
        /// 灰度等级
        /// </summary>
        ObservableCollection<int> grayDepth_ItemSourse = null;
        /// <summary>
        /// Supported range is 13 to 16 bits, matching GrayDepth_ItemSourse and the clamp in
        /// SaveGrayDepth.
        /// </summary>
        int grayDepth = 0;
        /// <summary>
        /// 亮度效率
        /// </summary>
        decimal brightEfficiency = 0;
        /// <summary>
        /// 分场LED颗数
        /// </summary>
        ObservableCollection<int> partNumPerRef_ItemSourse = null;
        /// <summary>
        /// LED count per subfield, 1 or 2; stored in register group 1 bit 10 as the count minus
        /// one.
        /// </summary>
        int partNumPerRef = 1;
        /// <summary>
        /// DCLK频率（MHz，DCLK频率）
        /// </summary>
        ObservableCollection<KeyAndValue> dclkDclock_ItemSourse = null;
        /// <summary>
        /// Selected item of DclkClock_ItemSourse; its Key is the DCLK divisor of a 125 MHz base and
        /// its display name is the resulting frequency in MHz.
        /// </summary>
        KeyAndValue dclkDclock = null;
        /// <summary>
        /// DCLK占空比
        /// </summary>
        int _dclkDuty = 50;
        /// <summary>
        /// DCLK相位
        /// </summary>
        ObservableCollection<int> dclkPhase_ItemSourse = null;
        /// <summary>
        /// Index into DclkPahse_ItemSourse, which runs from 0 to 36.
        /// </summary>
        int dclkPhase = 2;
        /// <summary>
        /// GCLK频率（MHz，GCLK频率）
        /// </summary>
        string gclkDclock = null;
        /// <summary>
        /// PWM频率
        /// </summary>
        int m = 2;
        /// <summary>
        /// PWM频率
        /// </summary>
        int n = 50;
        /// <summary>
        /// PWM频率
        /// </summary>
        int div = 1;
        /// <summary>
        /// 额外增加GCLK数量
        /// </summary>
        int addedGCLKNum = 1;
        /// <summary>
        /// PWM频率
        /// </summary>
        ObservableCollection<KeyAndValue> pMN_ItemSourse = null;
        /// <summary>
        /// Selected PWM ratio entry; a Key of 255 is the custom entry that unlocks M, N and Div for
        /// manual editing.
        /// </summary>
        KeyAndValue pMN = null;
        #endregion
        #endregion
        /// <summary>
        /// The cast throws if the currently selected chip is not a Chip_MBI5264_ND. Removing the
        /// handler before adding it keeps this instance subscribed once, even if the constructor
        /// path runs again.
        /// </summary>
        public Chip_MBI5264_ND_Capability()
        {
            chip = (Chip_MBI5264_ND)ChipCommon.ConstValue.NowSelectChipCommon;
            Common.Params.ConstValue.SwitchLanguage -= UpdateLanguage;
            Common.Params.ConstValue.SwitchLanguage += UpdateLanguage;
        }

        /// <summary>
        /// Drops the references and the language subscription so the instance can be released; Init
        /// must be called again before the setters can save anything.
        /// </summary>
        public void ClearReferences()
        {
            this.FrequencyModel = null;
            this.receiverConstData = null;
            this.receiver = null;
            Common.Params.ConstValue.SwitchLanguage -= UpdateLanguage;
            chip = null;
        }
        #region 加载
        /// <summary>
        /// On the first call (isFirst) the item lists are built before anything selects from them.
        /// Later calls keep the lists and only reload values, re-derive the GCLK text and recompute
        /// the capability.
        /// </summary>
        public override void Init(object chipTemp, List<Register> regs, AddFrequencyModel frequencyModel, bool isFirst = true)
        {
            this.chip = chipTemp;
            Registers = regs;
            FrequencyModel = frequencyModel;
            receiverConstData = receiver.ConstData;
            // While DclkClock is still unset, InitPMNList returns without building PMN_ItemSourse;
            // the list is built when UpdateDclkClock later assigns DclkClock and its setter calls
            // InitPMNList.
            if (isFirst)
            {
                GrayDepth_ItemSourse = new ObservableCollection<int>() {13, 14, 15, 16 };

                PartNumPerRef_ItemSourse = new ObservableCollection<int> { 1, 2 };
                Div_ItemSourse = new ObservableCollection<int> { 1, 2, 4, 8 };
                InitDclkItemList();
                InitDclkPhaseItemList();
                InitPMNList();
            }
            // Must run before InitGclkStr, because InitGclkStr needs the PMN list that selecting a
            // DCLK produces.
            UpdateReceiverCardToUIParam();         
            InitGclkStr();
            UpdateCapability();
        }
        /// <summary>
        /// Builds the DCLK choices from divisors 64 down to 4 of 125 MHz, so the list is ordered by
        /// rising frequency: 64 gives "1.95", 10 gives "12.50" and 4 gives "31.25".
        /// </summary>
        private void InitDclkItemList()
        {
            byte minValue = 4;
            byte maxValue = 64;
            float feq;
            string feqStr;
            var dataSource = new List<KeyAndValue>();
            List<string> feqLists = new List<string>();
            // The loop stops once the byte counter drops below 4, so it cannot wrap around through
            // zero.
            for (byte dclkTemp = maxValue; dclkTemp >= minValue; dclkTemp--)
            {
                feq = 125f / dclkTemp;
                feqStr = feq.ToString("f2");
                // Divisors whose two-decimal frequency text already appears are skipped; the first
                // (larger) divisor with that text is kept.
                if (!feqLists.Contains(feqStr))
                {
                    dataSource.Add(new KeyAndValue
                    {
                        Key = dclkTemp,
                        Value = (uint)dclkTemp,
                        DispalyName = feqStr
                    });
                    feqLists.Add(feqStr);
                }
            }
            DclkClock_ItemSourse = new ObservableCollection<KeyAndValue>(dataSource);
        }

        /// <summary>
        /// Phase choices are the integers 0 through 36 inclusive (37 entries).
        /// </summary>
        private void InitDclkPhaseItemList()
        {
            var dataSource = new List<int>();
            for (int i = 0; i <= 36; i++)
            {
                dataSource.Add(i);
            }
            DclkPahse_ItemSourse = new ObservableCollection<int>(dataSource);
        }

        /// <summary>
        /// Chooses the PMN table from the DCLK frequency in MHz (125 divided by the divisor held in
        /// Value). Divisor 15 gives 8.33, which selects keys 8 to 12 with the 4-to-8 table. Divisor
        /// 10 gives 12.5, which selects keys 1 to 6 with the 8-to-12 table.
        /// </summary>
        private void InitPMNList()
        {
            if (DclkClock == null)
            {
                return;
            }
            float PMNValueTemp = 125 / float.Parse(DclkClock.Value.ToString());
            if (PMNValueTemp <= 0)
            {
                PMNValueTemp = 12.5f;
            }
            // The comparison uses the value rounded to two decimals, so 125/15 = 8.333… counts as
            // 8.33 and falls into the lower range.
            if (Math.Round(PMNValueTemp, 2) <= 8.33)
            {
                EachPmn(8, 12, CommonFunc.PMNRStruct4to8Data);

            }
            else
            {
                EachPmn(1, 6, CommonFunc.PMNRStruct8to12Data);
            }
            //自定义PMN有定制屏有这个设置要求
            PMN_ItemSourse.Add(new KeyAndValue { Key = 255, Value = 255, DispalyName = ModeBase.GetLangStrEx("自定义", "chip_Custom") });
        }

        /// <summary>
        /// Replaces PMN_ItemSourse with entries start..end inclusive, each with Key = Value = i. It
        /// also takes a clone of the given struct array, so later lookups in
        /// UpdatePllNumControlState use the table that matches the current range.
        /// </summary>
        public void EachPmn(int start, int end, PMNRStruct[] PMNRStructtoData)
        {
            if ((PMN_ItemSourse != null && PMN_ItemSourse.Count > 0))
                PMN_ItemSourse.Clear();
            var dataSource = new List<KeyAndValue>();
            for (int i = start; i <= end; i++)
            {
                dataSource.Add(new KeyAndValue
                {
                    Key = i,
                    Value = i,
                    DispalyName = i.ToString()
                });
            }
            PMN_ItemSourse = new ObservableCollection<KeyAndValue>(dataSource);
            // Array.Clone copies the array itself; element objects are shared with the source
            // table.
            PMNRStructTypeData = (PMNRStruct[])PMNRStructtoData.Clone();
        }
        /// <summary>
        /// Picks the PMN entry that matches the ratio stored in register group 12 and sets the GCLK
        /// display from it. It does nothing until Registers and the PMN list exist.
        /// </summary>
        private void InitGclkStr()
        {
            float gclkFeq;
            if (receiver == null || PMN_ItemSourse == null || Registers == null || Registers.Count <= 0)
            {
                return;
            }
            // Bits 13..7 hold the value that UpdatePwmM loads into M and bits 6..2 the value
            // UpdatePwmN loads into N; the ratio below is the bits 13..7 field over (bits 6..2
            // field × divider).
            byte gclkNValue = (byte)UIntOperation.GetBitsValue(Registers[12].R, 13, 7);
            byte gclkMValue = (byte)UIntOperation.GetBitsValue(Registers[12].R, 6, 2);
            // A two-bit code maps to the divider as 2^(3 − code): code 3 gives 1, code 0 gives 8.
            byte gclkDiv = (byte)(Math.Pow(2, 3 - UIntOperation.GetBitsValue(Registers[12].R, 1, 0)));
            // Example: bits 13..7 = 10, bits 6..2 = 2, code 3 (divider 1) gives 5, which matches
            // PMN key 5 in the 1..6 list.
            gclkFeq = (gclkNValue * 1f) / (gclkMValue * gclkDiv);
            uint selfTestValue = UIntOperation.GetBitsValue(Registers[1].V, 13, 13);
            // Register group 1 bit 13 set means the custom PMN is active, so the last item (the
            // custom entry added by InitPMNList) is selected regardless of the ratio.
            if (selfTestValue == 1)
            {
                PMN = PMN_ItemSourse.LastOrDefault();
            }
            else
            {
                // A ratio that matches no listed key also falls back to the custom entry.
                // Assigning PMN runs its setter, which saves the self-test bit and updates the
                // M/N/Div controls.
                PMN = PMN_ItemSourse.FirstOrDefault(x => WriteRegisterHelper.ApproximatelyEqual(x.Key, gclkFeq)) ?? PMN_ItemSourse.LastOrDefault();
            }
            // Standard entries show their key as the GCLK text; the custom entry shows the
            // frequency computed from the stored register fields.
            this.GclkClock = PMN.Key == 255 ? GetGclkRate() : PMN.Key.ToString();
        }
        /// <summary>
        /// Computes the GCLK frequency as 125 / DclkUnitCycle × (bits 13..7) / (bits 6..2 ×
        /// divider) from the red value of register group 12. It rounds to one decimal and formats
        /// with two. Example: DclkUnitCycle 10, fields 48 and 4, divider 1 gives 12.5 × 48 / 4 =
        /// 150, shown as "150.00".
        /// </summary>
        private string GetGclkRate()
        {
            if (receiverConstData == null)
            {
                return "0";
            }
            try
            {
                var dclkUnitCycle = receiverConstData.CapabilityParam.DclkUnitCycle;
                var gclkNValue = (byte)UIntOperation.GetBitsValue(receiverConstData.ChipRegisterGroups[12].Red, 13, 7);
                var gclkMValue = (byte)UIntOperation.GetBitsValue(receiverConstData.ChipRegisterGroups[12].Red, 6, 2);
                var gclkDiv = (byte)(Math.Pow(2, 3 - UIntOperation.GetBitsValue(receiverConstData.ChipRegisterGroups[12].Red, 1, 0)));
                return ((float)Math.Round(125f / dclkUnitCycle * gclkNValue / (gclkMValue * gclkDiv), 1)).ToString("F2");
            }
            catch (Exception ex)
            {
                // Any exception during the lookup or calculation yields "0" instead of propagating
                // to the UI binding.
                return "0";
            }

        }
        #endregion

        #region 组态显示
        /// <summary>
        /// ：刷新率
        /// </summary>
        public int RefreshRate { get => refreshRate; set { refreshRate = value; RaisePropertyChanged("RefreshRate"); } }
        /// <summary>
        /// ：灰度等级，数据源
        /// </summary>
        public ObservableCollection<int> GrayDepth_ItemSourse { get => grayDepth_ItemSourse; set { grayDepth_ItemSourse = value; RaisePropertyChanged("GrayDepth_ItemSourse"); } }

        /// <summary>
        /// ：灰度等级
        /// </summary>
        public int GrayDepth { get => grayDepth; set { if (grayDepth == value) return; grayDepth = value; UpdateGrayDepthEnStatu(); RaisePropertyChanged("GrayDepth"); SaveGrayDepth(); UpdateCapability(); } }
        /// <summary>
        /// ：亮度效率(%)
        /// </summary>
        public decimal BrightEfficiency { get => brightEfficiency; set { brightEfficiency = (decimal)float.Parse(value.ToString("f2")); RaisePropertyChanged("BrightEfficiency"); } }
        /// <summary>
        /// ：分场LED颗数，数据源
        /// </summary>
        public ObservableCollection<int> PartNumPerRef_ItemSourse { get => partNumPerRef_ItemSourse; set { partNumPerRef_ItemSourse = value; RaisePropertyChanged("PartNumPerRef_ItemSourse"); } }

        /// <summary>
        /// ：分场子场LED颗数
        /// </summary>
        public int PartNumPerRef
        {
            // The setters below that have an equality guard skip saving and recomputing when the
            // value is unchanged; those without one (DclkClock, PMN) always save and recompute.
            get =>
                partNumPerRef;
            // Stores the subfield count, writes register group 1 bit 10 and recomputes the
            // capability.
            set { if (partNumPerRef == value) return; partNumPerRef = value; RaisePropertyChanged("PartNumPerRef"); SavePartNumPerRef(); UpdateCapability(); }
        }
        /// <summary>
        /// DCLK频率（MHz，DCLK频率）数据源
        /// </summary>
        public ObservableCollection<KeyAndValue> DclkClock_ItemSourse { get => dclkDclock_ItemSourse; set { dclkDclock_ItemSourse = value; RaisePropertyChanged("DclkClock_ItemSourse"); } }
        /// <summary>
        /// DCLK频率（MHz，DCLK频率）
        /// </summary>
        public KeyAndValue DclkClock
        {
            get => dclkDclock;
            // The incoming item is replaced by the list item with the same Key, so the selection
            // is always an instance from DclkClock_ItemSourse, or null if no key matches.
            set
            {
                if (value == null || DclkClock_ItemSourse == null) return;
                dclkDclock = DclkClock_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                // Order matters: the divisor is saved first, then the PMN list is rebuilt for the
                // new frequency range, and only then is the PMN re-matched and the GCLK text
                // recomputed.
                RaisePropertyChanged("DclkClock"); SaveDclkClock(); InitPMNList(); InitGclkStr(); UpdateCapability();
            }
        }
        /// <summary>
        /// DCLK相位，数据源
        /// </summary>
        public ObservableCollection<int> DclkPahse_ItemSourse { get => dclkPhase_ItemSourse; set { dclkPhase_ItemSourse = value; RaisePropertyChanged("DclkPahse_ItemSourse"); } }

        /// <summary>
        /// DCLK相位
        /// </summary>
        public int DclkPahse
        {
            get => dclkPhase;
            set
            { if (dclkPhase == value) return; dclkPhase = value; RaisePropertyChanged("DclkPahse"); SaveDclkPhase(); UpdateCapability(); }
        }
        /// <summary>
        /// DCLK占空比
        /// </summary>
        public int DclkDuty
        {
            // Duty is a percentage written into register group 0 bits 6..0, which holds 0 to 127.
            get => _dclkDuty; set { if (_dclkDuty == value) return; _dclkDuty = value; RaisePropertyChanged("DclkDuty"); SaveDclkDuty(); UpdateCapability(); }
        }
        /// <summary>
        /// 空行占位
        /// </summary>
        public int Line1Col4Empty { get; set; }

        /// <summary>
        /// GCLK频率（MHz，GCLK频率）
        /// </summary>
        public string GclkClock { get => gclkDclock; set { gclkDclock = value; RaisePropertyChanged("GclkClock"); } }
        /// <summary>
        /// PWM频率，数据源
        /// </summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public ObservableCollection<KeyAndValue> PMN_ItemSourse { get => pMN_ItemSourse; set { pMN_ItemSourse = value; RaisePropertyChanged("PMN_ItemSourse"); } }

        /// <summary>
        /// PWM频率
        /// </summary>
        public KeyAndValue PMN { get => pMN; set { if (value == null || PMN_ItemSourse == null) return; pMN = PMN_ItemSourse.FirstOrDefault(x => value.Key == x.Key); RaisePropertyChanged("PMN"); SavePMN(); UpdateCapability(); } }

        /// <summary>
        /// PWM频率
        /// </summary>
        public int M { get => m; set { if (m == value) return; m = value; RaisePropertyChanged("M"); SaveM(); UpdateCapability(); } }
        /// <summary>
        /// PWM频率
        /// </summary>
        public int N { get => n; set { if (n == value) return; n = value; RaisePropertyChanged("N"); SaveN(); UpdateCapability(); } }
        /// <summary>
        /// PWM频率
        /// </summary>
        public int Div { get => div; set { if (div == value) return; div = value; RaisePropertyChanged("Div"); SaveDiv(); UpdateCapability(); } }
       /// <summary>
       /// PWM频率Items
       /// </summary>
        public ObservableCollection<int> Div_ItemSourse { get => div_ItemSourse; set { div_ItemSourse = value; RaisePropertyChanged("Div_ItemSourse"); } }
        /// <summary>
        /// Divider choices 1, 2, 4 and 8, which are the four values the two-bit code in register
        /// group 12 can represent.
        /// </summary>
        ObservableCollection<int> div_ItemSourse = null;
 

        /// <summary>
        /// 空行占位
        /// </summary>
        public int Line3Col1Empty { get; set; }
        /// <summary>
        /// 空行占位
        /// </summary>
        public int Line3Col2Empty { get; set; }
        /// <summary>
        /// 空行占位
        /// </summary>
        public int Line3Col3Empty { get; set; }

        /// <summary>
        /// 额外增加GCLK数量
        /// </summary>
        public int AddedGCLKNum { get => addedGCLKNum; set { if (addedGCLKNum == value) return; addedGCLKNum = value; RaisePropertyChanged("AddedGCLKNum"); SaveAddedGclkNum(); UpdateCapability(); } }
        /// <summary>
        /// Adjusts the gray depth for the new enable state before saving, so SaveGrayEnable and
        /// UpdateCapability see the adjusted depth.
        /// </summary>
        public int GrayEnable { get => grayEnable; set { if (grayEnable == value) return; grayEnable = value; UpdateGrayByGrayEnable(); SaveGrayEnable(); UpdateCapability(); RaisePropertyChanged("GrayEnable"); } }
        int grayEnable = 0;
        /// <summary>
        /// 空行占位
        /// </summary>
        public int Line4Col2Empty { get; set; }
        /// <summary>
        /// 空行占位
        /// </summary>
        public int Line4Col3Empty { get; set; }

        #endregion
        #region 把组态参数保存到接收卡
        /// <summary>
        /// Writes every UI parameter to the receiver card and register list in one pass;
        /// SaveDclkClock comes before SaveDclkDuty because the duty's high count is derived from
        /// the saved DclkUnitCycle.
        /// </summary>
        public override void SaveUIParamToReceiverCard()
        {
            SaveDclkClock();
            SaveDclkPhase();
            SaveDclkDuty();
            SaveGrayDepth();
            SavePartNumPerRef();
            SaveM();
            SaveN();
            SaveDiv();
            SaveAddedGclkNum();
            SaveGrayEnable();
        }
        /// <summary>
        /// Encodes the depth as code = 3 − (depth − 13), so 16 gives 0 and 13 gives 3. Bit 0 of the
        /// code goes to register group 0 bit 7 and bit 1 to group 1 bit 14. Example: depth 14 gives
        /// code 2, writing 0 and 1.
        /// </summary>
        private void SaveGrayDepth()
        {
            if (receiver.ConstData == null)
            {
                return;
            }
            // The value written is taken before the clamp below, so the clamp only changes the
            // stored field.
            ushort depthAdjustTemp = (ushort)grayDepth;
            if (grayDepth < 13)
            {
                grayDepth = 13;
            }
            if (grayDepth > 16)
            {
                grayDepth = 16;
            }
            // With gray enable on, depths 15 and 16 are encoded as one step lower. Depth 16 is
            // written as code 1, and UpdateGrayValueByGrayEnable restores 16 on reload when enable
            // is read back as set.
            if (GrayEnable > 0)
            {
                if (GrayDepth == 15 || GrayDepth == 16)
                    depthAdjustTemp -= 1;
            }
            //灰度等级是15、16 的时候硬件配置有不一样，因此会拆成两个寄存器
            receiver.ConstData.ChipRegisterGroups[1].Red = UIntOperation.SetBitsValue(receiver.ConstData.ChipRegisterGroups[1].Red, 14, 14, (ushort)((3 - (depthAdjustTemp - 13)) >> 1 & 1));
            ////协议直接下发,最低位
            WriteRegisterHelper.WriteReceiverRegister(receiver, RGBType.ALL, 0, 7, 7, (ushort)((byte)(3 - (depthAdjustTemp - 13) & 1)));
            // The high bit is also set directly on ChipRegisterGroups[1].Red just above, so the
            // receiver-side register group reflects it even before this write.
            WriteRegisterHelper.WriteReceiverRegister(receiver, RGBType.ALL, 1, 14, 14, (ushort)((3 - (depthAdjustTemp - 13)) >> 1 & 1));
            if (chip != null && Registers != null)
            {
                //下发
                WriteRegisterHelper.WriteRegister(Registers, RGBType.ALL, 0, 7, 7, (ushort)((byte)(3 - (depthAdjustTemp - 13) & 1)));
                WriteRegisterHelper.WriteRegister(Registers, RGBType.ALL, 1, 14, 14, (ushort)((3 - (depthAdjustTemp - 13)) >> 1 & 1));
            }
            // CapabilityParam keeps the displayed depth, not the lowered value written to the
            // registers.
            receiver.ConstData.CapabilityParam.GrayDepth = (uint)GrayDepth;
        }

        /// <summary>
        /// Stores the subfield count and writes count − 1 to register group 1 bit 10: 1 LED writes
        /// 0, 2 LEDs write 1.
        /// </summary>
        private void SavePartNumPerRef()
        {
            if (receiver.ConstData == null || chip == null || Registers == null)
            {
                return;
            }
            //记下一路分场的LED灯珠数
            receiver.ConstData.CapabilityParam.SubFields = (byte)partNumPerRef;
            //协议直接下发
            WriteRegisterHelper.WriteReceiverRegister(receiver, RGBType.ALL, 1, 10, 10, (uint)(partNumPerRef - 1));
            if (chip != null && Registers != null)
            {
                //下发
                WriteRegisterHelper.WriteRegister(Registers, RGBType.ALL, 1, 10, 10, (uint)(partNumPerRef - 1));
            }
        }

        /// <summary>
        /// Saves the DCLK divisor (the item Key, not the MHz text) as DclkUnitCycle and into
        /// register group 0 bits 14..7 of the red-voltage channel.
        /// </summary>
        private void SaveDclkClock()
        {
            if (receiver.ConstData == null || DclkClock == null || Registers == null || Registers.Count <= 0)
            {
                return;
            }
            receiver.ConstData.CapabilityParam.DclkUnitCycle = (uint)(DclkClock?.Key ?? 0);
            //协议下发
            WriteRegisterHelper.WriteReceiverRegister(receiver, RGBType.VRed, 0, 14, 7, (uint)(DclkClock?.Key ?? 0));
            //下發
            WriteRegisterHelper.WriteRegister(Registers, RGBType.VRed, 0, 14, 7, (uint)(DclkClock?.Key ?? 0));
        }

        private void SaveDclkPhase()
        {
            if (receiver.ConstData == null)
            {
                return;
            }
            receiver.ConstData.CapabilityParam.DclkPhase = (uint)DclkPahse;
        }
        /// <summary>
        /// Stores the duty ratio and derives DclkHigh, the number of high cycles within one DCLK
        /// period.
        /// </summary>
        private void SaveDclkDuty()
        {
            if (receiver == null || chip == null || Registers == null)
            {
                return;
            }
            byte dclkdutyTemp = (byte)DclkDuty;
            receiver.ConstData.CapabilityParam.DclkHighRatio = dclkdutyTemp;
            // Example: duty 50 with DclkUnitCycle 10 gives 5 high cycles.
            byte Highstart = Convert.ToByte(dclkdutyTemp * receiver.ConstData.CapabilityParam.DclkUnitCycle / 100);
            // The high count is capped one below the period, so duty 100 with DclkUnitCycle 10
            // yields 9 rather than 10.
            Highstart = (byte)Math.Min(Highstart, receiver.ConstData.CapabilityParam.DclkUnitCycle - 1);
            receiver.ConstData.CapabilityParam.DclkHigh = Highstart;
            //协议下发
            WriteRegisterHelper.WriteReceiverRegister(receiver, RGBType.VRed, 0, 6, 0, (uint)DclkDuty);
            //下發
            WriteRegisterHelper.WriteRegister(Registers, RGBType.VRed, 0, 6, 0, (uint)DclkDuty);
        }

        /// <summary>
        /// Writes M to register group 12 bits 13..7 (0 to 127) and records it as GclkFreqM.
        /// </summary>
        private void SaveM()
        {
            if (receiver.ConstData == null || chip == null || Registers == null)
            {
                return;
            }
            //协议下发
            WriteRegisterHelper.WriteReceiverRegister(receiver, RGBType.ALL, 12, 13, 7, (uint)m);
            //下发
            WriteRegisterHelper.WriteRegister(Registers, RGBType.ALL, 12, 13, 7, (uint)m);
            receiver.ConstData.CapabilityParam.GclkFreqM = (byte)m;
        }

        /// <summary>
        /// Writes N to register group 12 bits 6..2 (0 to 31) and records it as GclkFreqN.
        /// </summary>
        private void SaveN()
        {
            if (receiver.ConstData == null || chip == null || Registers == null)
            {
                return;
            }
            //协议下发
            WriteRegisterHelper.WriteReceiverRegister(receiver, RGBType.ALL, 12, 6, 2, (uint)n);
            //下发
            WriteRegisterHelper.WriteRegister(Registers, RGBType.ALL, 12, 6, 2, (uint)n);
            receiver.ConstData.CapabilityParam.GclkFreqN = (byte)n;
        }

        /// <summary>
        /// Converts the divider to its two-bit code through 3 − log2(Div); UpdatePwmDiv performs
        /// the inverse when loading.
        /// </summary>
        private void SaveDiv()
        {
            if (receiver.ConstData == null || chip == null || Registers == null)
            {
                return;
            }
            //按照IC文档 00（/8）  01（/ 4）  10（/ 2）  11（/ 1，默认
            var tempValue = (byte)(3 - Math.Log(Div, 2));
            //协议下发
            WriteRegisterHelper.WriteReceiverRegister(receiver, RGBType.ALL, 12, 1, 0, (uint)tempValue);
            //下发
            WriteRegisterHelper.WriteRegister(Registers, RGBType.ALL, 12, 1, 0, (uint)tempValue);
            // CapabilityParam keeps the divider value itself (1, 2, 4 or 8), not the register
            // code.
            receiver.ConstData.CapabilityParam.GclkFreqDIV = (byte)Div;
        }

        /// <summary>
        /// Writes the extra GCLK count to register group 7 bits 4..0, which holds 0 to 31.
        /// </summary>
        private void SaveAddedGclkNum()
        {
            if (receiver.ConstData == null || chip == null || Registers == null)
            {
                return;
            }
            byte tempValue = (byte)AddedGCLKNum;
            //协议下发
            WriteRegisterHelper.WriteReceiverRegister(receiver, RGBType.ALL, 7, 4, 0, tempValue);
            //下发
            WriteRegisterHelper.WriteRegister(Registers, RGBType.ALL, 7, 4, 0, tempValue);
        }

        /// <summary>
        /// Writes the gray enable flag to register group 7 bit 15.
        /// </summary>
        private void SaveGrayEnable()
        {
            if (receiver.ConstData == null || chip == null || Registers == null)
            {
                return;
            }
            ushort tempValue = (ushort)GrayEnable;
            //协议下发
            WriteRegisterHelper.WriteReceiverRegister(receiver, RGBType.ALL, 7, 15, 15, tempValue);
            //下发
            WriteRegisterHelper.WriteRegister(Registers, RGBType.ALL, 7, 15, 15, tempValue);
        }

        /// <summary>
        /// Writes no PMN register itself. It sets the self-test bit that marks the custom mode and
        /// switches the M/N/Div controls between editable and table-driven.
        /// </summary>
        private void SavePMN()
        {
            if (receiver == null || PMN == null || chip == null || Registers.Count <= 0)
            {
                return;
            }
            // Key 255 is the custom entry added by InitPMNList.
            if (pMN.Key == 255)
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
        /// Sets bit 13 of register group 1 in the receiver's red-voltage value and, when present,
        /// in Registers[1].V, which InitGclkStr later reads to restore the custom selection.
        /// </summary>
        private void SaveSelfTest(ushort value)
        {
            receiver.ConstData.ChipRegisterGroups[1].VRed = UIntOperation.SetBitsValue(receiver.ConstData.ChipRegisterGroups[1].VRed, 13, 13, value);
            if (chip != null && Registers != null && Registers.Count > 1)
            {
                Registers[1].V = UIntOperation.SetBitsValue(Registers[1].V, 13, 13, value);
            }
        }
        #endregion
        #region 更新能力集,把能力集参数应用了
        /// <summary>
        /// 根据UI的配置计算PWM频率等等参数到receiver.constData.CapabilityParameter
        /// </summary>
        public override void UpdateCapability(float vsfreq = -1)
        {
            // Frame rate used when no frequency model or explicit value is given.
            float tempValue = 60;
            if (chip == null || _receiverCard == null || Registers == null)
            {
                return;
            }
            if (FrequencyModel != null)
            {
                tempValue = FrequencyModel.FixedValue;
            }
            // An explicit vsfreq overrides FrequencyModel.FixedValue; -1 means no explicit value.
            if (!WriteRegisterHelper.ApproximatelyEqual(vsfreq, -1))
            {
                tempValue = vsfreq;
            }
            Chip_MBI5264_ND_Caculator _chip_MBI9112_Caculator = new Chip_MBI5264_ND_Caculator();
            // The calculator reads the saved parameters from the receiver and fills
            // CapabilityParam, which the following lines read back.
            _chip_MBI9112_Caculator.UpdateCapability<ModuleChipType>(new object[] { receiver, tempValue, false });
            BrightEfficiency = (decimal)(receiverConstData.CapabilityParam.BrightEfficiency * 100);
            // Example: 32 refreshes per frame at 60 Hz gives a displayed refresh rate of 1920 Hz.
            RefreshRate = (int)(receiverConstData.CapabilityParam.RefNumPerVs * tempValue);
            GclkClock = GetGclkRate();//更新GCLK频率
            //GCLK时钟和DCLK时钟保持一致
            receiverConstData.CapabilityParam.GclkUnitCycle = receiverConstData.CapabilityParam.DclkUnitCycle;
            ParamsValidation();
        }

        /// <summary>
        /// Returns the frequency default at the same position as this object in the selected chip's
        /// CardParam list, or null when that position is missing or out of range.
        /// </summary>
        public override AddFrequencyModel GetFrequencyModel()
        {
            var chip = (Chip_MBI5264_ND)ChipCommon.ConstValue.NowSelectChipCommon;
            var indexOf = chip.CardParam.IndexOf(this);
            //防止初始化该集合时，先出发UpdateCapability;
            if (indexOf < 0 || indexOf >= chip.FrequencyDefaults.Count) return null;
            return chip.FrequencyDefaults[indexOf];
        }

        /// <summary>
        /// Writes the module scan count minus one into two places. The low five bits go to register
        /// group 0 bits 12..8 and bit 5 to group 6 bit 2. Example: scan 64 gives 63, writing 31 and
        /// 1; scan 32 gives 31, writing 31 and 0.
        /// </summary>
        public override void SetScanCountToRegister(List<Register> registers, ushort index = 0, byte startBit = 5, byte endBit = 0)
        {
            if (registers == null || registers.Count < 1)
            {
                return;
            }
            byte temp = (byte)(_receiverCard.ConstData.CabinetConstructionInfo.ModuleScanType);
            WriteRegisterHelper.WriteRegister(registers, RGBType.ALL, 0, 12, 8, (uint)((temp - 1) & 31));
            WriteRegisterHelper.WriteRegister(registers, RGBType.ALL, 6, 2, 2, (uint)(((temp - 1) >> 5) & 1));
        }
        #endregion

        #region 刷新频率字段，以Common层为准,重写
        /// <summary>
        /// 刷新频率字段，以Common层为准
        /// </summary>
        public override void RegisterUpdateCapability(float vsfreq = -1)
        {
            // Returns without cabinet or module info, since the calculation needs them.
            if (_receiverCard.ConstData.CabinetConstructionInfo == null || _receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos == null)
                return;
            //频率发生变化（切到当前组态，切到当前组态，刷新组态，以及上面相关参数发生变化）
            if (vsfreq == FrequencyModel.FixedValue)
            {
                // Registers are synced before recomputing only when vsfreq equals this
                // configuration's fixed frequency exactly, so other frequencies' configurations
                // are left untouched.
                SyncRegisterData();
                UpdateCapability();
            }
        }
        /// <summary>
        /// While sending is in progress, the error flags and gray control states are left as they
        /// are.
        /// </summary>
        public override void SetControlStatus()
        {
            if (!CommonConstValue.Instance.IsSending)
            {
                ParamsValidation();
                UpdateGrayDepthEnStatu();
            }
        }
        /// <summary>
        /// Looks up each bound control by name and sets its error flag; a control that is not found
        /// is skipped.
        /// </summary>
        private void ParamsValidation()
        {
            // The PMN check is evaluated once and the same flag is applied to the M, N and Div
            // controls.
            var pMNtest = !ParamValidation();
            //DCLK
            if (!float.TryParse(dclkDclock?.DispalyName?.ToString() ?? "0", out float DclkValue))
                return;
            NovaComboBox DclkComboBox = ExpandHelper.FindFrequencyControl("DclkClock", FreqyencyGroupEnum.ThirdDriver) as NovaComboBox;
            if (DclkComboBox != null)
            {
                // DCLK is valid from 2.5 to 12.5 MHz inclusive: divisor 10 gives 12.50 and passes,
                // 9 gives 13.89 and fails, 50 gives 2.50 and passes, 51 gives 2.45 and fails.
                DclkComboBox.IsError = (DclkValue > 12.5 || DclkValue < 2.5);
                RaisePropertyChanged("DclkClock");
            }
            //PMN
            NovaNumberField pMmComboBox = ExpandHelper.FindFrequencyControl("M", FreqyencyGroupEnum.ThirdDriver) as NovaNumberField;
            if (pMmComboBox != null)
            {
                pMmComboBox.IsError = pMNtest;
                RaisePropertyChanged("M");

            }
            NovaNumberField pNComboBox = ExpandHelper.FindFrequencyControl("N", FreqyencyGroupEnum.ThirdDriver) as NovaNumberField;
            if (pNComboBox != null)
            {
                pNComboBox.IsError = pMNtest;
                RaisePropertyChanged("N");
            }
            NovaComboBox pDivComboBox = ExpandHelper.FindFrequencyControl("Div", FreqyencyGroupEnum.ThirdDriver) as NovaComboBox;
            if (pDivComboBox != null)
            {
                pDivComboBox.IsError = pMNtest;
                RaisePropertyChanged("Div");
            }
            //效率
            NovaTextBlock BrightEfficiencyComboBox = (NovaTextBlock)ExpandHelper.FindFrequencyControl("BrightEfficiency", FreqyencyGroupEnum.ThirdDriver);
            if (BrightEfficiencyComboBox != null)
            {
                if (this.BrightEfficiency <= 0 || this.BrightEfficiency > 100)
                {
                    BrightEfficiencyComboBox.IsError = true;
                    RaisePropertyChanged("BrightEfficiency");
                }
                else
                {
                    BrightEfficiencyComboBox.IsError = false;
                    RaisePropertyChanged("BrightEfficiency");
                }
            }
            //GCLK
            NovaTextBlock GclkComboBox = (NovaTextBlock)ExpandHelper.FindFrequencyControl("GclkClock", FreqyencyGroupEnum.ThirdDriver);
            if (GclkComboBox != null)
            {
                // GCLK is marked in error when the available GCLK units per scan are fewer than
                // the GCLK count a scan requires.
                GclkComboBox.IsError = receiverConstData.CapabilityParam.TotalGclkUintCountPerScan < receiverConstData.CapabilityParam.GclkCountPerScan;
                RaisePropertyChanged("GclkClock");
            }
        }

        /// <summary>
        /// 校驗配置的PMN參數是否最佳
        /// 如果參數是不最佳的情況下，UI會畫紅色
        /// </summary>
        /// <returns></returns>
        public bool ParamValidation()
        {
            // Any failed check returns false immediately; reaching the end means every check
            // passed.
            bool isGolden = true;//是否按照公式最佳方案子增加的默認爲true
            if (!float.TryParse(dclkDclock?.DispalyName?.ToString() ?? "0", out float DclkValue)) //频率好像不能为负，且最大值为125，目前没有频率格式定义,帮测试报的问题
                return false;
            byte tempDiv = (byte)Div;
            if (N == 0 || Div == 0)
            {
                return false;
            }
            // DCLK divided by N must lie between 0.5 and 2.0. Example: 12.5 MHz with N = 10 gives
            // 12.5 and passes; N = 30 gives about 4.2 and fails.
            if (DclkValue / N * 10 > 20 || DclkValue / N * 10 < 5)
            {
                return false;
            }
            // With divider 1 the GCLK value DCLK × M / N must be strictly between 60 and 200.
            // Example: 12.5 × 100 / 10 = 125 passes; M = 200 gives 250 and fails.
            float temp = DclkValue * M / N;
            //第一点，在DIV=1 part<=4 的情况下，GCLK取值范围需要满足【60，200】
            if (tempDiv == 1 && (temp <= 60 || temp >= 200))
                return false;
            //第二点，计算结果小于200的情况才为最佳，参考文档： 4.2.1 达到最佳CMP 评估时机
            float judge = (DclkValue * M) / (N * (float)tempDiv);
            // With the divider applied the value must not exceed 200. Example: 12.5 × 200 / 10 =
            // 250 fails with divider 1 but gives 125 with divider 2; the 60–200 check above
            // applies only to divider 1, so this case passes.
            if (judge > 200)
                return false;
            return isGolden;
        }
        #endregion

        #region 把接收卡的参数赋值给组态参数
        /// <summary>
        /// 把接收卡的参数赋值给组态参数
        /// </summary>
        public override void UpdateReceiverCardToUIParam()
        {
            //Item源最后读来算,因为其有的会引用其它属性值
            base.UpdateReceiverCardToUIParam();
            // DCLK is loaded first because its setter rebuilds the PMN list that later steps
            // depend on. Each assignment below goes through a setter that saves and recomputes
            // when the value changes.
            UpdateDclkClock();
            UpdateDclkPhase();
            UpdateDclkDuty();
            UpdateRefersh();
            UpdatePwmM();
            UpdatePwmN();
            UpdatePwmDiv();
            UpdateHighGrayLevel();
            UpdateGrayDepth();            
            UpdateGrayEn();
            UpdateGrayValueByGrayEnable();
            UpdateLanguage();
        }

        /// <summary>
        /// Selects the DCLK item whose divisor matches the stored DclkUnitCycle.
        /// </summary>
        private void UpdateDclkClock()
        {
            if (_receiverCard == null || DclkClock_ItemSourse == null)
            {
                return;
            }
            foreach (var item in DclkClock_ItemSourse)
            {
                if (item.Key == (int)_receiverCard.ConstData.CapabilityParam.DclkUnitCycle)
                {
                    DclkClock = item;
                    break;
                }
            }
            //当前频率的Dclk不存在的情况，探测中使用
            if (DclkClock == null)
            {
                // With no match and no earlier selection, the first item is used, which is divisor
                // 64 (the lowest frequency).
                DclkClock = DclkClock_ItemSourse[0];
            }
        }

        /// <summary>
        /// Loads the stored phase, clamped to the last list value (36).
        /// </summary>
        private void UpdateDclkPhase()
        {
            if (_receiverCard == null || DclkPahse_ItemSourse == null)
            {
                return;
            }
            if (_receiverCard.ConstData.CapabilityParam.DclkPhase > (uint)DclkPahse_ItemSourse[DclkPahse_ItemSourse.Count - 1])
            {
                DclkPahse = DclkPahse_ItemSourse[DclkPahse_ItemSourse.Count - 1];
            }
            else
            {
                DclkPahse = (int)_receiverCard.ConstData.CapabilityParam.DclkPhase;
            }
        }

        /// <summary>
        /// Reads the duty percentage from register group 0 bits 6..0 of the V value, the field
        /// SaveDclkDuty writes.
        /// </summary>
        private void UpdateDclkDuty()
        {
            if (Registers == null)
            {
                return;
            }
            DclkDuty = (int)UIntOperation.GetBitsValue(Registers[0].V, 6, 0);
        }
        /// <summary>
        /// Sets which gray controls can be edited, based on the current enable flag and depth.
        /// </summary>
        public void UpdateGrayDepthEnStatu()
        {
            NovaCheckBox grayEnableConboBox = ExpandHelper.FindFrequencyControl("GrayEnable", FreqyencyGroupEnum.ThirdDriver) as NovaCheckBox;
            if (grayEnableConboBox != null)
            {
                // The enable checkbox stays editable once enabled, so it can always be turned off
                // again.
                if (grayEnable > 0)
                {
                    grayEnableConboBox.IsEnabled = true;
                }
                else
                {                                      
                    // When not enabled, the checkbox can only be turned on at depth 14 or 15, the
                    // two depths that enabling shifts up by one.
                    if (grayDepth < 14 || grayDepth > 15)
                    {                                               
                        grayEnableConboBox.IsEnabled = false;
                    }
                    else
                    {                       
                        grayEnableConboBox.IsEnabled = true;
                    }
                }
                RaisePropertyChanged("GrayEnable");
            }
            NovaComboBox grayDepthComboBox = ExpandHelper.FindFrequencyControl("GrayDepth", FreqyencyGroupEnum.ThirdDriver) as NovaComboBox;
            if (grayDepthComboBox != null)
            {
                bool visTemp;
                // With enable on, depths 15 and 16 lock the depth combo box; other depths keep it
                // editable.
                if (grayEnable > 0)
                {
                    if (GrayDepth == 15 || GrayDepth == 16)
                    {
                        visTemp = false;
                    }
                    else
                    {
                        visTemp = true;                      
                    }
                }
                else
                {                                   
                        visTemp = true;                                    
                }
                ComboxControlOperation.SetControlEnableValue(grayDepthComboBox, visTemp); 
                RaisePropertyChanged("GrayDepth");
            }
        }
        /// <summary>
        /// Reads register group 1 bit 10 plus one as the subfield count, using the first list item
        /// when the count is not in the list.
        /// </summary>
        private void UpdateRefersh()
        {
            if (PartNumPerRef_ItemSourse == null || Registers == null)
            {
                return;
            }
            uint prtNumPerRefTemp = UIntOperation.GetBitsValue(Registers[1].R, 10, 10) + 1;
            int tempValue = PartNumPerRef_ItemSourse.FirstOrDefault(item => item == prtNumPerRefTemp);
            // FirstOrDefault yields 0 for a missing int, and 0 is never a valid count, so 0
            // signals no match.
            if (tempValue != 0)
            {
                PartNumPerRef = tempValue;
            }
            else
            {
                PartNumPerRef = PartNumPerRef_ItemSourse[0];
            }
        }

        /// <summary>
        /// Loads M from register group 12 bits 13..7, the field SaveM writes.
        /// </summary>
        private void UpdatePwmM()
        {
            if (Registers == null)
            {
                return;
            }
            M = (int)UIntOperation.GetBitsValue(Registers[12].R, 13, 7);
        }

        /// <summary>
        /// Loads N from register group 12 bits 6..2, the field SaveN writes.
        /// </summary>
        private void UpdatePwmN()
        {
            if (Registers == null)
            {
                return;
            }
            N = (int)UIntOperation.GetBitsValue(Registers[12].R, 6, 2);
        }

        /// <summary>
        /// Decodes the two-bit divider code as 2^(3 − code), so code 2 gives 2.
        /// </summary>
        private void UpdatePwmDiv()
        {
            uint temp;
            if (Registers == null)
            {
                return;
            }
            temp = (uint)(Math.Pow(2, 3 - UIntOperation.GetBitsValue(Registers[12].R, 1, 0)));
            Div = Div_ItemSourse.FirstOrDefault(item => item == temp);
            // A zero result means the decoded divider is not in the list, so the first item (1) is
            // used.
            if (Div == 0)
            {
                Div = Div_ItemSourse[0];
            }
        }

        /// <summary>
        /// Loads the extra GCLK count from register group 7 bits 4..0.
        /// </summary>
        private void UpdateHighGrayLevel()
        {
            if (Registers == null)
            {
                return;
            }
            AddedGCLKNum = (int)UIntOperation.GetBitsValue(Registers[7].R, 4, 0);
        }

        /// <summary>
        /// Loads the gray enable flag from register group 7 bit 15; its setter runs
        /// UpdateGrayByGrayEnable and the save.
        /// </summary>
        private void UpdateGrayEn()
        {
            if (Registers == null)
            {
                return;
            }
            GrayEnable = (int)UIntOperation.GetBitsValue(Registers[7].R, 15, 15);
        }

        /// <summary>
        /// Reverses the encoding in SaveGrayDepth: bit 7 of group 0 plus twice bit 14 of group 1 is
        /// subtracted from 16. Example: bits 0 and 1 give 2, so depth 14.
        /// </summary>
        private void UpdateGrayDepth()
        {
            if (Registers == null)
            {
                return;
            }
            var greyCnt = UIntOperation.GetBitsValue(Registers[0].R, 7, 7) + (UIntOperation.GetBitsValue(Registers[1].R, 14, 14) << 1);
            GrayDepth = (byte)(16 - greyCnt);
        }

        /// <summary>
        /// Enabling moves depth 14 to 15 and 15 to 16, and disabling moves 15 and 16 down one. The
        /// field is written rather than the property, so GrayDepth's own save and recompute do not
        /// run here.
        /// </summary>
        public void UpdateGrayByGrayEnable()
        {
            //导入文件不更新
            if (Common.Params.ConstValue.Instance.IsEditing)
            {
                return;
            }
            NovaComboBox grayDepthComboBox = ExpandHelper.FindFrequencyControl("GrayDepth", FreqyencyGroupEnum.ThirdDriver) as NovaComboBox;
            if (grayDepthComboBox != null)
            {
                // Runs only when the GrayDepth control exists, so without the page loaded the
                // depth is left unchanged.
                if (grayEnable > 0)
                {
                    if (GrayDepth == 14 || GrayDepth == 15)
                        grayDepth = GrayDepth + 1;
                }
                else
                {
                    if (GrayDepth == 15 || GrayDepth == 16)
                        grayDepth = GrayDepth - 1;
                }
                // The depth combo box is locked while enable equals 1.
                ComboxControlOperation.SetControlEnableValue(grayDepthComboBox, grayEnable != 1);
                RaisePropertyChanged("GrayDepth");
            }
        }
        /// <summary>
        /// 导入文件处理Grey参数更新
        /// </summary>
        public void UpdateGrayValueByGrayEnable()
        {
            // Applies the same depth shift as UpdateGrayByGrayEnable without the editing check or
            // the control lookup, so it also takes effect while a file is being imported.
            if (grayEnable > 0)
            {
                if (GrayDepth == 14 || GrayDepth == 15)
                    grayDepth = GrayDepth + 1;
            }
            else
            {
                if (GrayDepth == 15 || GrayDepth == 16)
                    grayDepth = GrayDepth - 1;
            }
            RaisePropertyChanged("GrayDepth");
        }
        /// <summary>
        /// 根据PMN是否自定义，设置M、N、Div的可编辑状态，对PMN进行特殊处理
        /// </summary>
        private void UpdatePllNumControlState(bool manusetOpen)
        {
            // Each control is enabled only for the custom PMN and locked otherwise; missing
            // controls are skipped.
            NovaNumberField pMmComboBox = ExpandHelper.FindFrequencyControl("M", FreqyencyGroupEnum.ThirdDriver) as NovaNumberField;
            if (pMmComboBox != null)
            {
                NovaNumFiledControlOperation.SetControlEnableValue(pMmComboBox, manusetOpen);
            }
            NovaNumberField pNComboBox = ExpandHelper.FindFrequencyControl("N", FreqyencyGroupEnum.ThirdDriver) as NovaNumberField;
            if (pNComboBox != null)
            {
                NovaNumFiledControlOperation.SetControlEnableValue(pNComboBox, manusetOpen);
            }
            NovaComboBox pDivComboBox = ExpandHelper.FindFrequencyControl("Div", FreqyencyGroupEnum.ThirdDriver) as NovaComboBox;
            if (pDivComboBox != null)
            {
                ComboxControlOperation.SetControlEnableValue(pDivComboBox, manusetOpen);
            }
            // For a standard PMN, M, N and Div are taken from the copied struct table entry whose
            // R matches the PMN key; each assignment runs its setter and saves.
            if (!manusetOpen)
            {
                if (PMNRStructTypeData == null || Div_ItemSourse == null)
                {
                    return;
                }
                //查找符合配置的PMN到窗口,R对应PMN Key 值
                PMNRStruct pmnstruectemp = PMNRStructTypeData.FirstOrDefault(item => WriteRegisterHelper.ApproximatelyEqual(item.R, (float)pMN.Key));
                if (pmnstruectemp == null)
                {
                    // With no matching table entry, M = 60 and N = 4 are used, and Div is left to
                    // the lookup below.
                    pmnstruectemp = new PMNRStruct();
                    pmnstruectemp.M = 60;
                    pmnstruectemp.N = 4;
                }
                M = pmnstruectemp.M;
                N = pmnstruectemp.N;
                // A divider not found in the list yields 0, which is replaced with 1.
                int tempPMN = Div_ItemSourse.FirstOrDefault(item => WriteRegisterHelper.ApproximatelyEqual(item, pmnstruectemp.DIV));
                if (tempPMN == 0)
                    Div = 1;
                else
                    Div = tempPMN;
            }

        }
        /// <summary>
        /// CminiLEd文字不通用，需要根据C 重新刷新界面，替换对应的文字
        /// </summary>
        public void UpdateLanguage()
        {
            // Runs on the language switch event as well as at the end of loading; it does nothing
            // until a PMN is selected and the lists exist.
            if (pMN == null || PartNumPerRef_ItemSourse == null || PMN_ItemSourse == null)
            {
                return;
            }
            // Rebuilding the list re-creates the custom entry with its name in the current
            // language.
            InitPMNList();
            // The selection is re-pointed by key at the new list through the field, so SavePMN and
            // the recompute in the PMN setter are not triggered by a language change.
            pMN = PMN_ItemSourse.FirstOrDefault(x => x.Key == pMN.Key);
            RaisePropertyChanged("PMN");
        }
        #endregion
    }
}
