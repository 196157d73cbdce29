/*
 * Binds the settings of one chip configuration panel to bit fields in a receiver card's chip
 * register groups, and derives refresh rate, brightness efficiency and a clock rate from them.
 * Init loads default registers, copies them into every register set of the chip object, and reads
 * them back into the properties while _isInitial is set, so the save and capability methods return
 * at once. It then clears the flag, writes every field once, and recomputes. After that, most
 * value setters call SaveUIParamToReceiverCard, which writes each field into both
 * receiverConstData.ChipRegisterGroups and the _registers list, and then call UpdateCapability; a
 * few setters write only their own field. Helper methods find controls by name to set their
 * limits, enabled state and error marks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ChipCommon.Enums;
using ChipCommon.Comm.Model;
using ChipCommon.Const;
using Nova.SampleFrameWork.Log;
using Nova.SampleFrameWork.UI.Wpf.Controls;
using ChipCommon.Model;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using System.Collections.ObjectModel;
using Nova.DMLayer.Object.RegValue;
using ChipCommon.Attributes;
using ChipCommon.Binary.Common;
using Common.Controls;
using ChipCommon.Helper;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using ProtocalLibComomon.ThirdGenProtocol.Helper;
using Chip_MBS7264_Pro.Capability.SupportFrequencyV1;
using Nova.PDLayer.Plugins.ChipCommon;
using ThirdGeneration.Chip.Base;
using ChipCommon.ModeView.Control;

namespace Chip_MBS7264_Pro.NoSupportFrequency
{
    //ChipChild属性，表示本Control所属的父
    [ChipChild("Chip_MBS7264_Pro.UC_7264Drive")]
    public class Chip_MBS7264_Capability : Nova.PDLayer.Plugins.ChipCommon.Abstracts.Chip_CapabilityBase
    {
        /// <summary>
        /// Supplies the frame rate for UpdateCapability: a positive FixedValue is used, and null or
        /// a value of zero or less falls back to 60. Init replaces it and ClearReferences sets it
        /// to null.
        /// </summary>
        public AddFrequencyModel FrequencyModel { get; set; }

        /// <summary>
        /// Chip object whose register sets are mirrored by the two Sync methods, and whose
        /// CardParam and FrequencyDefaults lists are indexed by HeadToArray and GetFrequencyModel;
        /// it is taken from NowSelectChipCommon at construction and replaced by the object passed
        /// to Init.
        /// </summary>
        private Chip_MBS7264 chip = null;

        /// <summary>
        /// Register list handed to Init; the save methods write the same bit fields here as in
        /// ChipRegisterGroups so both copies stay in step, using entries 0, 1, 2, 4 and 8, so at
        /// least nine entries are needed. While it is null, the save methods and UpdateCapability
        /// do nothing.
        /// </summary>
        private List<Register> _registers = null;

        /// <summary>
        /// Captured from the shared CommonConstValue instance when the object is created; the Dclk
        /// save methods and the calculator in UpdateCapability work on this object, while the other
        /// save methods go through receiverConstData.
        /// </summary>
        ReceiverCard receiver = CommonConstValue.Instance.ReceiverCardInstance;
        /// <summary>
        /// Reassigned from receiver.ConstData in Init; most save methods and UpdateCapability check
        /// this for null, so after ClearReferences they return without effect.
        /// </summary>
        ReceiverCardConstData receiverConstData = CommonConstValue.Instance.ReceiverCardInstance.ConstData;

        /// <summary>
        /// True only while Init runs: the save methods and UpdateCapability return at once, so
        /// property assignments made by InitParamUI only update fields and controls, and Init
        /// writes everything once after clearing it.
        /// </summary>
        private bool _isInitial = false;
        #region MBS7264属性
        private System.Collections.ObjectModel.ObservableCollection<int> grayDepth_ItemSourse;
        /// <summary>
        /// Display value only; UpdateCapability overwrites it with RefNumPerVs times the frame
        /// rate.
        /// </summary>
        private int refreshRate = 1920;
        private int partNumPerRef = 1;
        /// <summary>
        /// Percent value: SaveDclkDuty stores it as DclkHighRatio and derives DclkHigh as
        /// DclkUnitCycle times this value divided by 100.
        /// </summary>
        private int _dclkDuty = 50;
        /// <summary>
        /// Default phase; the valid choices are the 0 to 36 list built by InitDclkPhaseItemList.
        /// </summary>
        private int dclkPhase = 2;

        public Chip_MBS7264_Capability()
        {
            //单例的芯片读写类
            chip = (Chip_MBS7264)ChipCommon.ConstValue.NowSelectChipCommon;
            
            // Removing before adding keeps this instance's handler registered at most once;
            // ClearReferences removes it again so the static event stops holding the object.
            Common.Params.ConstValue.SwitchLanguage -= UpdateLanguage;
            Common.Params.ConstValue.SwitchLanguage += UpdateLanguage;
        }
        /// <summary>
        /// Detaches from the static language event and drops the references; afterwards the methods
        /// that check receiverConstData return early, and members that read chip, such as
        /// HeadToArray, cannot be used until Init supplies a new chip.
        /// </summary>
        public void ClearReferences()
        {
            Common.Params.ConstValue.SwitchLanguage -= UpdateLanguage;
            FrequencyModel = null;
            receiverConstData = null;
            receiver = null;
            chip = null;
        }

        /// <summary>
        /// 初始化C#控件
        /// </summary>
        /// <param name="chipTemp">芯片对象</param>
        /// <param name="regs">芯片寄存器</param>
        /// <param name="frequencyModel">帧频模型</param>
        /// <param name="isFirst">是否第一次初始化</param>
        public override void Init(object chipTemp, List<Register> regs, AddFrequencyModel frequencyModel, bool isFirst = true)
        {
            // Set first so that every setter triggered below skips register writes and capability
            // updates until all data is loaded.
            _isInitial = true;
            this.chip = (Chip_MBS7264)chipTemp;
            byte ModuleScanType = (byte)receiver.ConstData.CabinetConstructionInfo.ModuleScanType;

            // The scan type minus one, masked to six bits, goes into bits 12..7 of group 0 for all
            // three colours, e.g. 32 gives 31; a type of 0 wraps to 63. SetScanCountToRegister
            // targets the same field.
            receiver.ConstData.ChipRegisterGroups[0].Red = receiver.ConstData.ChipRegisterGroups[0].Red.SetBitsValue(12, 7, (uint)(ushort)((ModuleScanType - 1) & 0x3F));
            receiver.ConstData.ChipRegisterGroups[0].Green = receiver.ConstData.ChipRegisterGroups[0].Green.SetBitsValue(12, 7, (uint)(ushort)((ModuleScanType - 1) & 0x3F));
            receiver.ConstData.ChipRegisterGroups[0].Blue = receiver.ConstData.ChipRegisterGroups[0].Blue.SetBitsValue(12, 7, (uint)(ushort)((ModuleScanType - 1) & 0x3F));

            // _registers is assigned after the scan-type write above, so that write reaches only
            // ChipRegisterGroups and not this list.
            _registers = regs;
			
            FrequencyModel = frequencyModel;
            // Refreshes the cached ConstData reference, which ClearReferences may have set to
            // null.
            receiverConstData = receiver.ConstData;

            #region 写写死的寄存器	
                // Replaced with a new three-element array of zeros on every Init, whatever isFirst
                // is.
                receiver.Scanboard02Info.SixthConfigRegister = new short[3];
            #endregion
            // Defaults, item lists and control values are rebuilt only on the first
            // initialisation; later calls keep the current property values and only write them
            // back and recompute below.
            if (isFirst)
            {
                // Goes through the property setter, which updates the gray-enable and gray-depth
                // controls; its save and recompute steps return because _isInitial is true.
                GrayDepth = 14;

                GrayDepth_ItemSourse = new System.Collections.ObjectModel.ObservableCollection<int> {
                    13,14,15,16
                };
                PartNumPerRef_ItemSourse = new System.Collections.ObjectModel.ObservableCollection<int> {
                    1,2,4,8
                };
                partNumPerRef = PartNumPerRef_ItemSourse.FirstOrDefault(x => x == 1);

                InitDclkItemList();
                InitDclkPhaseItemList();

                //设置默认的寄存器值
                CommonClass.CommonFunc.Instance.GetDefaultRegister(receiverConstData);
                // Order matters: defaults are loaded into ChipRegisterGroups, copied into every
                // chip register set, and only then read back into the properties by InitParamUI;
                // SetControlDisable then uses the loaded advance-function values.
                SyncReceiverToRegisterData();
                InitParamUI();
                SetControlDisable();
            }
            // Clearing the flag before the two calls below lets SaveUIParamToReceiverCard write
            // all loaded values into both register copies and lets UpdateCapability compute the
            // derived values once.
            this._isInitial = false;
            SaveUIParamToReceiverCard();
            UpdateCapability();
        }


        /// <summary>
        /// Returns without change when the cabinet's Pro driver type is Mbs7265; otherwise the
        /// GradientTransTime control, if found, gets its title, tooltip and description from the
        /// chip_FirstDarkTime language entry. UpdateDecodeParamRange calls this on every save, so
        /// the text is reapplied after each change.
        /// </summary>
        private void UpdateLanguage()
        {
            if ((ModuleDriverType)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleDriverTypePro == ModuleDriverType.Mbs7265)
            {
                return;
            }
            NovaNumberField numberfield = ExpandHelper.FindFrequencyControl("GradientTransTime", FreqyencyGroupEnum.FullRefresh) as NovaNumberField;
            if (numberfield != null)
            {
                numberfield.Title = LangStrResource.ModeBase.GetLangStrEx("第一行偏暗补偿时间：", "chip_FirstDarkTime");
                numberfield.ToolTip = LangStrResource.ModeBase.GetLangStrEx("第一行偏暗补偿时间：", "chip_FirstDarkTime");
                numberfield.NumberFieldDesc = LangStrResource.ModeBase.GetLangStrEx("第一行偏暗补偿时间：", "chip_FirstDarkTime");
            }
        }
        /// <summary>
        /// 从ReceiverCard的ConstData的寄存器表中，
        /// 复制寄存器的值到MBS7264的C#芯片的寄存器表，用于更新界面显示
        /// </summary>
        private void SyncReceiverToRegisterData()
        {
            // Every register set of the chip gets the same red, green and blue values, group by
            // group; VRed is not copied. Each set must hold at least as many entries as
            // ChipRegisterGroups, and nothing here catches the exception if it does not.
            for (int i = 0; i < this.chip.Register.Count; i++)
            {
                for (int j = 0; j < this.receiverConstData.ChipRegisterGroups.Count(); j++)
                {
                    this.chip.Register[i].Registers[j].R = this.receiverConstData.ChipRegisterGroups[j].Red;
                    this.chip.Register[i].Registers[j].G = this.receiverConstData.ChipRegisterGroups[j].Green;
                    this.chip.Register[i].Registers[j].B = this.receiverConstData.ChipRegisterGroups[j].Blue;
                }
            }
        }

        /// <summary>
        /// Reads the register list rather than the properties: 125 / DclkUnitCycle times the bits
        /// 6..0 field of entry 4, divided by (bits 11..7) times 2^(3 - bits 13..12) times (bits
        /// 10..8 of entry 2, plus 1), rounded to one decimal. Example: cycle 5, field 60, field 5,
        /// bits 13..12 = 0 giving 8, P field 0 giving 1: 125/5*60 = 1500, and 1500/(5*8*1) = 37.5.
        /// Returns 0 when no constant data is loaded or any exception occurs.
        /// </summary>
        private float GetGclkRate()
        {
            if (receiverConstData == null) return 0;
            try
            {
                uint fCLK1 = receiverConstData.CapabilityParam.DclkUnitCycle;
                byte m = (byte)_registers[4].R.GetBitsValue(6, 0);
                byte n = (byte)_registers[4].R.GetBitsValue(11, 7);
                byte div = (byte)Math.Pow(2, (3 - _registers[4].R.GetBitsValue(13, 12)));
                int p = (byte)_registers[2].R.GetBitsValue(10, 8) + 1;
                float rate = (float)Math.Round((125 / (float)fCLK1 * (float)m) / (n * div * p), 1);
                return rate;
            }
            catch (Exception) {
                return 0;
            }
        }

        /// <summary>
        /// 初始化PixelClock的Combox值
        /// </summary>
        private void InitDclkItemList()
        {
            
            // One entry per divisor from 64 down to 4, so the list runs from 125/64 shown as 1.95
            // to 125/4 shown as 31.25. Key and Value hold the divisor, which SaveDclk stores as
            // DclkUnitCycle, and the display name holds the quotient to two decimals.
            byte MinPNum = 4; //144/36=4
            byte MaxPNum = 64;
            //125/64=1.95
            //125/4=31.25
            List<KeyAndValue> model = new List<KeyAndValue>();
            List<string> tps = new List<string>();
            for (int i = MaxPNum; i >= MinPNum; i--)
            {
                float val1 = 125f / (i * 1.0f);
                var valstring = val1.ToString("f2");

                // A divisor whose two-decimal text equals one already added is skipped, so each
                // display name appears once; ParamValidation parses this text back as the clock
                // value.
                if (!tps.Contains(valstring)) 
                {
                    model.Add(new KeyAndValue()
                    {
                        Key = i,
                        Value = (uint)i,
                        DispalyName = valstring
                    });

                    tps.Add(valstring);
                }
            }
            this.DclkClock_ItemSourse = new ObservableCollection<KeyAndValue>(model);
        }

        /// <summary>
        /// initiallize the pixelclock offset items
        /// </summary>
        private void InitDclkPhaseItemList()
        {
            List<int> model = new List<int>();
            // Phases 0 through 36 inclusive, 37 entries; InitParamUI selects the one equal to the
            // stored DclkPhase.
            for (int i = 0; i <= 36; i++)
            {
                model.Add(i);
            }
            this.DclkPahse_ItemSourse = new ObservableCollection<int>(model);
        }

        /// <summary>
        /// Display only: UpdateCapability sets it to RefNumPerVs times the frame rate, truncated,
        /// e.g. 32 at 60 gives 1920; setting it writes nothing to the card.
        /// </summary>
        public int RefreshRate
        {
            get { return refreshRate; }
            set { refreshRate = value; RaisePropertyChanged("RefreshRate"); }
        }
        public ObservableCollection<int> GrayDepth_ItemSourse
        {
            get { return grayDepth_ItemSourse; }
            set
            {
                grayDepth_ItemSourse = value;
                RaisePropertyChanged("GrayDepth_ItemSourse");
            }
        }
        /// <summary>
        /// Shown gray depth; SaveGrayDepth clamps it to 13..16 and UpdateGrayEnable shifts it by
        /// one.
        /// </summary>
        int grayDepth;
        /// <summary>
        /// The setter updates the enabled state of the gray controls for the new depth, saves all
        /// fields (SaveGrayDepth clamps and encodes the depth), lets the base class refresh UI
        /// parameters from the card, and recomputes capability.
        /// </summary>
        public int GrayDepth
        {
            get { return this.grayDepth; }
            set
            {
                this.grayDepth = value;
                UpdateGrayDepth(grayDepth);

                RaisePropertyChanged("GrayDepth");

                SaveUIParamToReceiverCard();
                UpdateReceiverCardToUIParam();
                UpdateCapability();
            }
        }
        /// <summary>
        /// Writes 3 - (depth - 13) into bits 6..5 of entry 0 in both register copies, after
        /// clamping grayDepth itself into 13..16; with gray enable on, one less than the shown
        /// depth is encoded. Examples: depth 14 with enable off gives 2, and depth 16 with enable
        /// on gives 15 and then 1. CapabilityParam.GrayDepth keeps the shown depth. InitParamUI
        /// reverses this: field 1 gives 15, raised to 16 when enable is on.
        /// </summary>
        private void SaveGrayDepth()
        {
            if (this.receiverConstData == null || this._isInitial) return;
            if (this._registers == null) return;
            if (grayDepth < 13)
            {
                grayDepth = 13;
            }
            if (grayDepth > 16)
            {
                grayDepth = 16;
            }
            int tmpgrayDepth = grayDepth;
            if (GrayEnable > 0)
            {
                tmpgrayDepth = tmpgrayDepth - 1;
            }
            this._registers[0].R = this._registers[0].R.SetBitsValue(6, 5, (uint)(byte)(3 - (tmpgrayDepth - 13)));     // 寄存器0
            this._registers[0].G = this._registers[0].G.SetBitsValue(6, 5, (uint)(byte)(3 - (tmpgrayDepth - 13)));     // 寄存器0
            this._registers[0].B = this._registers[0].B.SetBitsValue(6, 5, (uint)(byte)(3 - (tmpgrayDepth - 13)));     // 寄存器0

            this.receiverConstData.ChipRegisterGroups[0].Red = this.receiverConstData.ChipRegisterGroups[0].Red.SetBitsValue(6, 5, (uint)(byte)(3 - (tmpgrayDepth - 13)));
            this.receiverConstData.ChipRegisterGroups[0].Green = this.receiverConstData.ChipRegisterGroups[0].Green.SetBitsValue(6, 5, (uint)(byte)(3 - (tmpgrayDepth - 13)));
            this.receiverConstData.ChipRegisterGroups[0].Blue = this.receiverConstData.ChipRegisterGroups[0].Blue.SetBitsValue(6, 5, (uint)(byte)(3 - (tmpgrayDepth - 13)));

            this.receiverConstData.CapabilityParam.GrayDepth = (uint)grayDepth;
        }
        ObservableCollection<int> partNumPerRef_ItemSourse;
        public ObservableCollection<int> PartNumPerRef_ItemSourse
        {
            get { return partNumPerRef_ItemSourse; }
            set
            {
                partNumPerRef_ItemSourse = value;
                RaisePropertyChanged("PartNumPerRef_ItemSourse");
            }
        }
        /// <summary>
        /// An unchanged value returns early. Otherwise the Fullrefresh control's maximum becomes
        /// value*16 - 1, e.g. 1 gives 15 and 4 gives 63, before all fields are saved and capability
        /// is recomputed.
        /// </summary>
        public int PartNumPerRef
        {
            get { return this.partNumPerRef; }
            set
            {
                if (partNumPerRef == value)
                    return;
                this.partNumPerRef = value;
                RaisePropertyChanged("PartNumPerRef");

                NovaNumberField RefreshRate = ExpandHelper.FindFrequencyControl("Fullrefresh", FreqyencyGroupEnum.FullRefresh) as NovaNumberField;
                if (RefreshRate != null)
                    RefreshRate.SetControlMaxValue((decimal)(value * 8 * 2 - 1));

                SaveUIParamToReceiverCard();
                UpdateCapability();
            }
        }
        /// <summary>
        /// Stores the count in SubFields and its base-2 logarithm in bits 3..2 of entry 0, e.g. 8
        /// gives 3 and 4 gives 2; only the powers of two offered by PartNumPerRef_ItemSourse give
        /// whole logarithms. InitParamUI reverses this as 2^field.
        /// </summary>
        private void savePartNum()
        {
            if (this.receiverConstData == null || this._isInitial) return;
            if (this._registers == null) return;
            
            this.receiverConstData.CapabilityParam.SubFields = (uint)(byte)partNumPerRef;
            this._registers[0].R = this._registers[0].R.SetBitsValue(3, 2, (uint)(Math.Log(partNumPerRef, 2)));
            this._registers[0].G = this._registers[0].G.SetBitsValue(3, 2, (uint)(Math.Log(partNumPerRef, 2)));
            this._registers[0].B = this._registers[0].B.SetBitsValue(3, 2, (uint)(Math.Log(partNumPerRef, 2)));

            this.receiverConstData.ChipRegisterGroups[0].Red = this.receiverConstData.ChipRegisterGroups[0].Red.SetBitsValue(3, 2, (uint)(Math.Log(partNumPerRef, 2)));
            this.receiverConstData.ChipRegisterGroups[0].Green = this.receiverConstData.ChipRegisterGroups[0].Green.SetBitsValue(3, 2, (uint)(Math.Log(partNumPerRef, 2)));
            this.receiverConstData.ChipRegisterGroups[0].Blue = this.receiverConstData.ChipRegisterGroups[0].Blue.SetBitsValue(3, 2, (uint)(Math.Log(partNumPerRef, 2)));
        }

        /// <summary>
        /// 亮度效率
        /// </summary>
        decimal brightEfficiency;
        public decimal BrightEfficiency
        {
            get
            {
                return brightEfficiency;
            }
            set
            {
                // Rounded to two decimals by formatting and reparsing, e.g. 87.456 becomes 87.46;
                // SetControlRed marks the control as an error when the value is 0 or less or above
                // 100.
                brightEfficiency = (decimal)float.Parse(value.ToString("f2"));
                RaisePropertyChanged("BrightEfficiency");
            }
        }

        /// <summary>
        /// pixelclock combox值
        /// </summary>
        ObservableCollection<KeyAndValue> dclkDclock_ItemSourse;
        public ObservableCollection<KeyAndValue> DclkClock_ItemSourse
        {
            get { return dclkDclock_ItemSourse; }
            set
            {
                dclkDclock_ItemSourse = value;
                RaisePropertyChanged("DclkClock_ItemSourse");
            }
        }

        KeyAndValue dclkDclock;
        /// <summary>
        /// PixelClock (基准时钟) 可选的值为125.00M除以 4 到 64 的正整数
        /// </summary>
        public KeyAndValue DclkClock
        {
            get { return this.dclkDclock; }
            set
            {
                // A null value, or a call before the item list exists, leaves the selection
                // unchanged; otherwise the stored item is the list entry with the same Key, or
                // null when none matches, in which case SaveDclk writes nothing.
                if(value == null || DclkClock_ItemSourse == null) return;
                this.dclkDclock = DclkClock_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                
                RaisePropertyChanged("DclkClock");

                SaveUIParamToReceiverCard();
                UpdateCapability();
            }
        }

        ObservableCollection<int> dclkPhase_ItemSourse;
        public ObservableCollection<int> DclkPahse_ItemSourse
        {
            get { return dclkPhase_ItemSourse; }
            set
            {
                dclkPhase_ItemSourse = value;
                RaisePropertyChanged("DclkPahse_ItemSourse");
            }
        }
        /// <summary>
        /// Dclk相位值
        /// </summary>
        public int DclkPahse
        {
            get { return this.dclkPhase; }
            set
            {
                // Unchanged values return before the save and recompute, as in DclkDuty and
                // AddedGCLKNum; M, N, P, Div and the gray settings save and recompute even when
                // the value is the same.
                if (dclkPhase == value)
                    return;
                this.dclkPhase = value;
                RaisePropertyChanged("DclkPahse");

                SaveUIParamToReceiverCard();
                UpdateCapability();
            }
        }

        public int DclkDuty
        {
            get
            {
                return this._dclkDuty;
            }
            set
            {
                if (this._dclkDuty == value)
                    return;
                this._dclkDuty = value;

                RaisePropertyChanged("DclkDuty");

                SaveUIParamToReceiverCard();
                UpdateCapability();

            }
        }

        /// <summary>
        /// Display value only, set by UpdateCapability from GetGclkRate, which reads the register
        /// list rather than M, N, P and Div.
        /// </summary>
        float gclkDclock = 0;
        /// <summary>
        /// GclkClock
        /// </summary>
        public float GclkClock
        {
            get { return this.gclkDclock; }
            set
            {
                this.gclkDclock = value;
                RaisePropertyChanged("GclkClock");
            }
        }
        /// <summary>
        /// M值
        /// </summary>
        int m = 2;
        public int M
        {
            get { return this.m; }
            set
            {
                this.m = value;
                RaisePropertyChanged("M");

                SaveUIParamToReceiverCard();
                UpdateCapability();
            }
        }
        /// <summary>
        /// Writes M into bits 6..0 and N into bits 11..7 of entry 4, and P - 1 into bits 10..8 of
        /// entry 2, in both register copies, and keeps the plain M, N and P in CapabilityParam.
        /// Example: P 3 is encoded as 2, and InitParamUI adds the 1 back. Each value is cast to
        /// byte before the write.
        /// </summary>
        private void SaveMnp()
        {
            if (this.receiverConstData == null || this._isInitial) return;
            if (this._registers == null) return;
            
            // M
            this.receiverConstData.ChipRegisterGroups[4].Red = this.receiverConstData.ChipRegisterGroups[4].Red.SetBitsValue(6, 0, (byte)M);
            this.receiverConstData.ChipRegisterGroups[4].Green = this.receiverConstData.ChipRegisterGroups[4].Green.SetBitsValue(6, 0, (byte)M);
            this.receiverConstData.ChipRegisterGroups[4].Blue = this.receiverConstData.ChipRegisterGroups[4].Blue.SetBitsValue(6, 0, (byte)M);
            this.receiverConstData.CapabilityParam.GclkFreqM = (byte)M;
            this._registers[4].R = this._registers[4].R.SetBitsValue(6, 0, (byte)M);
            this._registers[4].G = this._registers[4].G.SetBitsValue(6, 0, (byte)M);
            this._registers[4].B = this._registers[4].B.SetBitsValue(6, 0, (byte)M);
            // N
            this.receiverConstData.ChipRegisterGroups[4].Red = this.receiverConstData.ChipRegisterGroups[4].Red.SetBitsValue(11, 7, (byte)N);
            this.receiverConstData.ChipRegisterGroups[4].Green = this.receiverConstData.ChipRegisterGroups[4].Green.SetBitsValue(11, 7, (byte)N);
            this.receiverConstData.ChipRegisterGroups[4].Blue = this.receiverConstData.ChipRegisterGroups[4].Blue.SetBitsValue(11, 7, (byte)N);
            this._registers[4].R = this._registers[4].R.SetBitsValue(11, 7, (byte)N);
            this._registers[4].G = this._registers[4].G.SetBitsValue(11, 7, (byte)N);
            this._registers[4].B = this._registers[4].B.SetBitsValue(11, 7, (byte)N);
            this.receiverConstData.CapabilityParam.GclkFreqN = (byte)N;
            // P
            this.receiverConstData.ChipRegisterGroups[2].Red = this.receiverConstData.ChipRegisterGroups[2].Red.SetBitsValue(10, 8, (byte)(P - 1));
            this.receiverConstData.ChipRegisterGroups[2].Green = this.receiverConstData.ChipRegisterGroups[2].Green.SetBitsValue(10, 8, (byte)(P - 1));
            this.receiverConstData.ChipRegisterGroups[2].Blue = this.receiverConstData.ChipRegisterGroups[2].Blue.SetBitsValue(10, 8, (byte)(P - 1));
            this._registers[2].R = this._registers[2].R.SetBitsValue(10, 8, (byte)(P - 1));
            this._registers[2].G = this._registers[2].G.SetBitsValue(10, 8, (byte)(P - 1));
            this._registers[2].B = this._registers[2].B.SetBitsValue(10, 8, (byte)(P - 1));
            this.receiverConstData.CapabilityParam.GclkFreqP = (byte)P;
        }
        /// <summary>
        /// N值
        /// </summary>
        int n = 5;
        public int N
        {
            get { return this.n; }
            set
            {
                this.n = value;
                RaisePropertyChanged("N");

                SaveUIParamToReceiverCard();
                UpdateCapability();
            }
        }
        /// <summary>
        /// P值
        /// </summary>
        int p = 0;
        public int P
        {
            get { return this.p; }
            set
            {
                this.p = value;
                RaisePropertyChanged("P");

                SaveUIParamToReceiverCard();
                UpdateCapability();
            }
        }

        int div = 1;
        /// <summary>
        /// PHI值
        /// </summary>
        public int Div
        {
            get { return this.div; }
            set
            {
                // Only 8, 4, 2 or 1 is kept; any other value becomes 0 through FirstOrDefault, and
                // ParamValidation rejects a Div of 0.
                this.div = Div_ItemSourse.FirstOrDefault(x => value == x);
                RaisePropertyChanged("Div");

                SaveUIParamToReceiverCard();
                UpdateCapability();
            }
        }
        /// <summary>
        /// Encodes Div as 3 - log2(Div) in bits 13..12 of entry 4: 8 gives 0, 4 gives 1, 2 gives 2,
        /// 1 gives 3. GetGclkRate and InitParamUI decode it as 2^(3 - field).
        /// CapabilityParam.GclkFreqDIV keeps the plain divisor.
        /// </summary>
        private void SaveDiv()
        {
            if (this.receiverConstData == null || this._isInitial) return;
            if (this._registers == null) return;
            
            byte setting = (byte)(3 - Math.Log(Div, 2));
            this.receiverConstData.ChipRegisterGroups[4].Red = this.receiverConstData.ChipRegisterGroups[4].Red.SetBitsValue(13, 12, (byte)setting);
            this.receiverConstData.ChipRegisterGroups[4].Green = this.receiverConstData.ChipRegisterGroups[4].Green.SetBitsValue(13, 12, (byte)setting);
            this.receiverConstData.ChipRegisterGroups[4].Blue = this.receiverConstData.ChipRegisterGroups[4].Blue.SetBitsValue(13, 12, (byte)setting);
            this.receiverConstData.CapabilityParam.GclkFreqDIV = (byte)Div;
            this._registers[4].R = this._registers[4].R.SetBitsValue(13, 12, (byte)setting);
            this._registers[4].G = this._registers[4].G.SetBitsValue(13, 12, (byte)setting);
            this._registers[4].B = this._registers[4].B.SetBitsValue(13, 12, (byte)setting);
        }
        ObservableCollection<int> div_ItemSourse;
        public ObservableCollection<int> Div_ItemSourse
        {
            // The getter builds a new 8, 4, 2, 1 collection on each read and returns it, replacing
            // whatever the setter stored.
            get
            {
                div_ItemSourse = new ObservableCollection<int>
                {
                  8,4,2,1
                };
                return div_ItemSourse;
            }
            set
            {
                div_ItemSourse = value;
            }
        }
        /// <summary>
        /// AddGCLK
        /// </summary>
        int addedGCLKNum = 0;
        public int AddedGCLKNum
        {
            get { return this.addedGCLKNum; }
            set
            {
                if (addedGCLKNum == value)
                    return;
                this.addedGCLKNum = value;
                RaisePropertyChanged("AddedGCLKNum");

                SaveUIParamToReceiverCard();
                UpdateCapability();
            }
        }
        /// <summary>
        /// Writes the count into bits 14..10 of entry 1, a five-bit field, in both register copies;
        /// InitParamUI reads it back from the same bits.
        /// </summary>
        private void SaveAddGrak()
        {
            if (this.receiverConstData == null || this._isInitial) return;
            if (this._registers == null) return;

            byte tmpRed = (byte)addedGCLKNum;

            this.receiverConstData.ChipRegisterGroups[1].Red = this.receiverConstData.ChipRegisterGroups[1].Red.SetBitsValue(14, 10, tmpRed);
            this.receiverConstData.ChipRegisterGroups[1].Green = this.receiverConstData.ChipRegisterGroups[1].Green.SetBitsValue(14, 10, tmpRed);
            this.receiverConstData.ChipRegisterGroups[1].Blue = this.receiverConstData.ChipRegisterGroups[1].Blue.SetBitsValue(14, 10, tmpRed);

            this._registers[1].R = this._registers[1].R.SetBitsValue(14, 10, tmpRed);
            this._registers[1].G = this._registers[1].G.SetBitsValue(14, 10, tmpRed);
            this._registers[1].B = this._registers[1].B.SetBitsValue(14, 10, tmpRed);
        }

        private int grayEnable;
        /// <summary>
        /// GrayEN
        /// </summary>
        public int GrayEnable
        {
            get { return this.grayEnable; }
            set
            {
                this.grayEnable = value;

                UpdateGrayEnable(grayEnable);

                SaveUIParamToReceiverCard();
                UpdateCapability();

                RaisePropertyChanged("GrayEnable");
            }
        }
        /// <summary>
        /// Bit 12 of entry 2 holds the enable; the value is written as given, so it is meant to be
        /// 0 or 1, which is what InitParamUI produces.
        /// </summary>
        private void SaveGray()
        {
            if (this.receiverConstData == null || this._isInitial) return;
            if (this._registers == null) return;

            uint tmpGrayEnable = (uint)GrayEnable;
            this.receiverConstData.ChipRegisterGroups[2].Red = this.receiverConstData.ChipRegisterGroups[2].Red.SetBitsValue(12, 12, tmpGrayEnable);
            this.receiverConstData.ChipRegisterGroups[2].Green = this.receiverConstData.ChipRegisterGroups[2].Green.SetBitsValue(12, 12, tmpGrayEnable);
            this.receiverConstData.ChipRegisterGroups[2].Blue = this.receiverConstData.ChipRegisterGroups[2].Blue.SetBitsValue(12, 12, tmpGrayEnable);
            
            this._registers[2].R = this._registers[2].R.SetBitsValue(12, 12, tmpGrayEnable);
            this._registers[2].G = this._registers[2].G.SetBitsValue(12, 12, tmpGrayEnable);
            this._registers[2].B = this._registers[2].B.SetBitsValue(12, 12, tmpGrayEnable);
        }


        /// <summary>
        /// Default 168; SaveGrad stores it as 166.
        /// </summary>
        private int gradientTransTime = 168;
        /// <summary>
        /// 渐变亮度过渡时间等级
        /// </summary>
        public int GradientTransTime
        {
            get { return this.gradientTransTime; }
            set
            {
                this.gradientTransTime = value;
                RaisePropertyChanged("GradientTransTime");

                SaveUIParamToReceiverCard();
                UpdateCapability();
            }
        }
        /// <summary>
        /// Values of 3 or more are stored minus 2 in bits 7..0 of entry 2, e.g. 168 gives 166; 0, 1
        /// and 2 are stored unchanged. InitParamUI adds 2 back and raises anything below 3 to 3, so
        /// a stored 166 returns as 168.
        /// </summary>
        private void SaveGrad()
        {
            if (this.receiverConstData == null || this._isInitial) return;
            if (this._registers == null) return;

            uint temp = (uint)GradientTransTime;
            if (temp >= 3)
            {
                temp = temp - 2;
            }
            this.receiverConstData.ChipRegisterGroups[2].Red = this.receiverConstData.ChipRegisterGroups[2].Red.SetBitsValue(7, 0, temp);
            this.receiverConstData.ChipRegisterGroups[2].Green = this.receiverConstData.ChipRegisterGroups[2].Green.SetBitsValue(7, 0, temp);
            this.receiverConstData.ChipRegisterGroups[2].Blue = this.receiverConstData.ChipRegisterGroups[2].Blue.SetBitsValue(7, 0, temp);
            
            this._registers[2].R = this._registers[2].R.SetBitsValue(7, 0, temp);
            this._registers[2].G = this._registers[2].G.SetBitsValue(7, 0, temp);
            this._registers[2].B = this._registers[2].B.SetBitsValue(7, 0, temp);
        }

        private int shadowEliminationTime;
        /// <summary>
        /// 消隐去鬼时间控制
        /// </summary>
        public int ShadowEliminationTime
        {
            get { return this.shadowEliminationTime; }
            set
            {
                this.shadowEliminationTime = value;
                RaisePropertyChanged("ShadowEliminationTime");

                SaveUIParamToReceiverCard();
                UpdateCapability();
            }
        }
        /// <summary>
        /// Same offset rule as SaveGrad, but on bits 9..0 of entry 1: 10 is stored as 8, and values
        /// under 3 are stored as they are.
        /// </summary>
        private void SetShadowElimination()
        {
            if (this.receiverConstData == null || this._isInitial) return;
            if (this._registers == null) return;

            uint temp = (uint)ShadowEliminationTime;
            if (temp >= 3)
            {
                temp = temp - 2;
            }
            this.receiverConstData.ChipRegisterGroups[1].Red = this.receiverConstData.ChipRegisterGroups[1].Red.SetBitsValue(9, 0, temp);
            this.receiverConstData.ChipRegisterGroups[1].Green = this.receiverConstData.ChipRegisterGroups[1].Green.SetBitsValue(9, 0, temp);
            this.receiverConstData.ChipRegisterGroups[1].Blue = this.receiverConstData.ChipRegisterGroups[1].Blue.SetBitsValue(9, 0, temp);
            
            this._registers[1].R = this._registers[1].R.SetBitsValue(9, 0, temp);
            this._registers[1].G = this._registers[1].G.SetBitsValue(9, 0, temp);
            this._registers[1].B = this._registers[1].B.SetBitsValue(9, 0, temp);
        }

        /// <summary>
        /// 刷新率高级功能
        /// </summary>
        private bool advanceFunction = false;
        /// <summary>
        /// Unlike most setters, this writes only its own bit through SaveAdvanceFunction, then
        /// updates the enabled state of NaddScr and NTimesRefreshFun before recomputing.
        /// </summary>
        public bool RefreshRateAdvanceFunction
        {
            get
            {
                return this.advanceFunction;
            }
            set
            {
                if (this.advanceFunction == value)
                    return;
                this.advanceFunction = value;
                RaisePropertyChanged("RefreshRateAdvanceFunction");
                SaveAdvanceFunction();
                SetControlDisable();

                UpdateCapability();
            }
        }
        /// <summary>
        /// Bit 15 of entry 8 holds the flag as 1 or 0; InitParamUI treats any nonzero value as on.
        /// </summary>
        private void SaveAdvanceFunction()
        {
            if (this.receiverConstData == null || this._isInitial) return;
            if (this._registers == null) return;
            ushort tempagRefreshRateFun = (ushort)(this.advanceFunction == true ? 1 : 0);
            this.receiverConstData.ChipRegisterGroups[8].Red = this.receiverConstData.ChipRegisterGroups[8].Red.SetBitsValue(15, 15, tempagRefreshRateFun);
            this.receiverConstData.ChipRegisterGroups[8].Green = this.receiverConstData.ChipRegisterGroups[8].Green.SetBitsValue(15, 15, tempagRefreshRateFun);
            this.receiverConstData.ChipRegisterGroups[8].Blue = this.receiverConstData.ChipRegisterGroups[8].Blue.SetBitsValue(15, 15, tempagRefreshRateFun);

            this._registers[8].R = this._registers[8].R.SetBitsValue(15, 15, tempagRefreshRateFun);
            this._registers[8].G = this._registers[8].G.SetBitsValue(15, 15, tempagRefreshRateFun);
            this._registers[8].B = this._registers[8].B.SetBitsValue(15, 15, tempagRefreshRateFun);
        }

        /// <summary>
        /// 刷新率高级功能
        /// </summary>
        private int nTimesRefreshFun = 1;
        /// <summary>
        /// Writes only its own field, then refreshes control states so that NaddScr is usable only
        /// when this value is 1; capability is recomputed only while the advance function is on.
        /// </summary>
        public int NTimesRefreshFun
        {
            get
            {
                return this.nTimesRefreshFun;
            }
            set
            {
                if (this.nTimesRefreshFun == value)
                    return;
                this.nTimesRefreshFun = value;
                RaisePropertyChanged("NTimesRefreshFun");
                SaveNTimesRefreshFun();
                SetControlDisable();

                if (RefreshRateAdvanceFunction)
                {
                    UpdateCapability();
                }
            }
        }

        /// <summary>
        /// Stored minus one in bits 14..12 of entry 8, e.g. 4 gives 3; InitParamUI adds the one
        /// back.
        /// </summary>
        private void SaveNTimesRefreshFun()
        {
            if (this.receiverConstData == null || this._isInitial) return;
            if (this._registers == null) return;
            ushort tempNTimesRefreshFun = (ushort)((this.nTimesRefreshFun) - 1);
            this.receiverConstData.ChipRegisterGroups[8].Red = this.receiverConstData.ChipRegisterGroups[8].Red.SetBitsValue(14, 12, tempNTimesRefreshFun);
            this.receiverConstData.ChipRegisterGroups[8].Green = this.receiverConstData.ChipRegisterGroups[8].Green.SetBitsValue(14, 12, tempNTimesRefreshFun);
            this.receiverConstData.ChipRegisterGroups[8].Blue = receiverConstData.ChipRegisterGroups[8].Blue.SetBitsValue(14, 12, tempNTimesRefreshFun);

            this._registers[8].R = this._registers[8].R.SetBitsValue(14, 12, tempNTimesRefreshFun);
            this._registers[8].G = this._registers[8].G.SetBitsValue(14, 12, tempNTimesRefreshFun);
            this._registers[8].B = this._registers[8].B.SetBitsValue(14, 12, tempNTimesRefreshFun);

        }

        /// <summary>
        /// 刷新率高级功能
        /// </summary>
        private int fullrefresh = 0;
        /// <summary>
        /// Writes only its own field and always recomputes; the PartNumPerRef setter sets this
        /// control's maximum.
        /// </summary>
        public int Fullrefresh
        {
            get
            {
                return this.fullrefresh;
            }
            set
            {
                if (this.fullrefresh == value)
                    return;
                this.fullrefresh = value;
                RaisePropertyChanged("Fullrefresh");
                SaveAdaptiveRefresh();
                UpdateCapability();
            }
        }

        /// <summary>
        /// Stores the value unchanged in bits 3..0 of entry 8.
        /// </summary>
        private void SaveAdaptiveRefresh()
        {
            if (this.receiverConstData == null || this._isInitial) return;
            if (this._registers == null) return;
            ushort tempNTimesRefreshFun = (ushort)(this.fullrefresh);
            this.receiverConstData.ChipRegisterGroups[8].Red = this.receiverConstData.ChipRegisterGroups[8].Red.SetBitsValue(3, 0, tempNTimesRefreshFun);
            this.receiverConstData.ChipRegisterGroups[8].Green = this.receiverConstData.ChipRegisterGroups[8].Green.SetBitsValue(3, 0, tempNTimesRefreshFun);
            this.receiverConstData.ChipRegisterGroups[8].Blue = receiverConstData.ChipRegisterGroups[8].Blue.SetBitsValue(3, 0, tempNTimesRefreshFun);

            this._registers[8].R = this._registers[8].R.SetBitsValue(3, 0, tempNTimesRefreshFun);
            this._registers[8].G = this._registers[8].G.SetBitsValue(3, 0, tempNTimesRefreshFun);
            this._registers[8].B = this._registers[8].B.SetBitsValue(3, 0, tempNTimesRefreshFun);

        }

        private int naddScr = 0;
        /// <summary>
        /// 高级功能调节行数参数
        /// </summary>
        public int NaddScr
        {
            get
            {
                return this.naddScr;
            }
            set
            {
                if (this.naddScr == value)
                    return;
                this.naddScr = value;
                SaveNaddScr();
                RaisePropertyChanged("NaddScr");
                if (RefreshRateAdvanceFunction)
                {
                    UpdateCapability();
                }
            }
        }
        /// <summary>
        /// The only setting kept in the V channel: all 16 bits of VRed in group 2 and of V in entry
        /// 2. SyncRegisterDataToReceiverCard copies V back to VRed, but SyncReceiverToRegisterData
        /// does not copy it the other way.
        /// </summary>
        private void SaveNaddScr()
        {
            if (this.receiverConstData == null || this._isInitial) return;
            if (this._registers == null) return;
            
            ushort tmpNaddScr = (ushort)this.naddScr;
            this.receiverConstData.ChipRegisterGroups[2].VRed = this.receiverConstData.ChipRegisterGroups[2].VRed.SetBitsValue(15, 0, tmpNaddScr);
            this._registers[2].V = this._registers[2].V.SetBitsValue(15, 0, tmpNaddScr);
        }

        private int rowBlankingTime;
        /// <summary>
        /// 行消隐时间
        /// </summary>
        public int RowBlankingTime
        {
            get { return this.rowBlankingTime; }
            set
            {
                this.rowBlankingTime = value;

                NovaNumberField scanctrbreaktime = ExpandHelper.FindFrequencyControl("CtrEndPoint", FreqyencyGroupEnum.FullRefresh) as NovaNumberField;
                if (scanctrbreaktime != null)
                    scanctrbreaktime.SetControlMaxValue((decimal)(value - 1));

                NovaNumberField ScanRowBreakTime = ExpandHelper.FindFrequencyControl("RowChangPoint", FreqyencyGroupEnum.FullRefresh) as NovaNumberField;
                if (ScanRowBreakTime != null)
                    ScanRowBreakTime.SetControlMaxValue((decimal)(value - 2));

                RaisePropertyChanged("RowBlankingTime");

                SaveUIParamToReceiverCard();
                UpdateCapability();
            }
        }

        private int ctrEndPoint;
        /// <summary>
        /// Clamped to 1..RowBlankingTime - 1, e.g. 20 with blanking 10 gives 9, and 0 gives 1; when
        /// RowBlankingTime is 1 or less, the lower bound wins and 1 is stored.
        /// </summary>
        public int CtrEndPoint
        {
            get { return this.ctrEndPoint; }
            set
            {
                int tempRowBlankingTime = value > RowBlankingTime - 1 ? RowBlankingTime - 1 : value;
                tempRowBlankingTime = tempRowBlankingTime < 1 ? 1 : tempRowBlankingTime;

                this.ctrEndPoint = tempRowBlankingTime;
                RaisePropertyChanged("CtrEndPoint");
                SaveUIParamToReceiverCard();
                UpdateCapability();
            }
        }

        int rowChangPoint = 5;
        /// <summary>
        /// 行切换点
        /// </summary>
        public int RowChangPoint
        {
            get { return this.rowChangPoint; }
            set
            {
                int tempRowChangPoint = value > RowBlankingTime - 2 ? RowBlankingTime - 2 : value;
                tempRowChangPoint = tempRowChangPoint < 1 ? 1 : tempRowChangPoint;

                this.rowChangPoint = tempRowChangPoint;
                RaisePropertyChanged("RowChangPoint");

                SaveUIParamToReceiverCard();
                UpdateCapability();
            }
        }
        /// <summary>
        /// Stores the selected divisor, the item's Key, as DclkUnitCycle on the receiver's constant
        /// data; nothing is written while no clock item is selected.
        /// </summary>
        private void SaveDclk()
        {
            if (this.DclkClock == null || this.receiverConstData == null)
                return;
            receiver.ConstData.CapabilityParam.DclkUnitCycle = (uint)DclkClock.Key;
        }
        /// <summary>
        /// Reads DclkUnitCycle, so it must run after SaveDclk: cycle 5 at duty 50 gives 5*50/100 =
        /// 2.5, truncated to 2.
        /// </summary>
        private void SaveDclkDuty()
        {
            if (this.receiverConstData == null)
                return;
            receiver.ConstData.CapabilityParam.DclkHighRatio = (UInt32)DclkDuty;
            receiver.ConstData.CapabilityParam.DclkHigh = (uint)((receiver.ConstData.CapabilityParam.DclkUnitCycle) * DclkDuty / 100.0f);
        }
        /// <summary>
        /// Guards on receiver rather than receiverConstData, and stores the phase unchanged.
        /// </summary>
        private void SaveDclkPhase()
        {
            if (receiver == null)
                return;
            receiver.ConstData.CapabilityParam.DclkPhase = (uint)DclkPahse;
        }
        #endregion

        /// <summary>
        /// 重写这个函数，把界面参数写入数据区。
        /// </summary>
        public override void SaveUIParamToReceiverCard()
        {
            // 初始化时是有数据的，必须加上这两个条件。
            if(_receiverCard == null || _isInitial) return;
            // After the base class saves its part, the Dclk values go first because SaveDclkDuty
            // depends on the DclkUnitCycle just written. Each later step rewrites its own bit
            // field in both register copies, and UpdateDecodeParamRange finally copies the
            // blanking values into CapabilityParam and refreshes the control limits.
            base.SaveUIParamToReceiverCard();

            SaveDclk();
            SaveDclkDuty();
            SaveDclkPhase();

            SaveGrayDepth();
            savePartNum();
            SaveDiv();
            SaveMnp();
            SaveAddGrak();
            SetShadowElimination();
            SaveGrad();
            SaveGray();
            SaveNaddScr();
            SaveAdaptiveRefresh();
            SaveNTimesRefreshFun();
            UpdateDecodeParamRange();
        }
        /// <summary>
        /// 初始化控件值
        /// </summary>
        public void InitParamUI()
        {
            // Reads every setting back from the register groups and CapabilityParam, undoing the
            // offsets the save methods apply. It is meant to run while _isInitial is true, as Init
            // does; at other times each property assignment below would save and recompute on its
            // own.
            if (this.receiverConstData == null) return;

            byte Partnum;

            // The field is stored as 3 - (depth - 13), so field 2 reads back as 14.
            grayDepth = (3 - (int)this.receiverConstData.ChipRegisterGroups[0].Red.GetBitsValue(6, 5)) + 13;
            // Gray enable is read from bit 12 of group 2.
            this.grayEnable = this.receiverConstData.ChipRegisterGroups[2].Red.GetBitsValue(12, 12) > 0 ? 1 : 0;
            RaisePropertyChanged("GrayEnable");
            // With enable on, the encoded depth is one less than the shown one, so 14 or 15 is
            // raised by one; it is assigned to the field directly to bypass the setter.
            if (this.grayEnable > 0 && (GrayDepth == 14 || GrayDepth == 15))
            {
                grayDepth = GrayDepth + 1;
            }

            // Selects the item whose divisor matches the stored DclkUnitCycle; with no match, the
            // first entry, divisor 64, is used.
            foreach (KeyAndValue item in DclkClock_ItemSourse)
            {
                if (item.Key == receiverConstData.CapabilityParam.DclkUnitCycle)
                {
                    DclkClock = item;
                    break;
                }
            }
            if (this.DclkClock == null)
            {
                DclkClock = DclkClock_ItemSourse[0];
            }
            // There is no break, but list values are distinct, so at most one item matches; an
            // unmatched phase leaves the current value.
            foreach (int item in DclkPahse_ItemSourse)
            {
                if (item == receiverConstData.CapabilityParam.DclkPhase)
                {
                    DclkPahse = item;
                }
            }
            DclkDuty = (int)this.receiverConstData.CapabilityParam.DclkHighRatio;
            M = (byte)this.receiverConstData.ChipRegisterGroups[4].Red.GetBitsValue(6, 0);
            N = (byte)this.receiverConstData.ChipRegisterGroups[4].Red.GetBitsValue(11, 7);
            // Decoded as 2^(3 - field), the inverse of SaveDiv; P adds back the one that SaveMnp
            // subtracts.
            Div = (byte)Math.Pow(2, (3 - this.receiverConstData.ChipRegisterGroups[4].Red.GetBitsValue(13, 12)));
            P = (byte)(this.receiverConstData.ChipRegisterGroups[2].Red.GetBitsValue(10, 8) + 1);

            ushort tmpGradientTransTime = (ushort)(this.receiverConstData.ChipRegisterGroups[2].Red.GetBitsValue(7, 0) + 2);
            // Adds back the 2 removed on save; results below 3 become 3, and the same applies to
            // ShadowEliminationTime.
            GradientTransTime = tmpGradientTransTime >= 3 ? tmpGradientTransTime : 3;
            ushort tmpShadowEliminationTime = (ushort)(this.receiverConstData.ChipRegisterGroups[1].Red.GetBitsValue(9, 0) + 2);
            ShadowEliminationTime = tmpShadowEliminationTime >= 3 ? tmpShadowEliminationTime : 3;
            AddedGCLKNum = (byte)this.receiverConstData.ChipRegisterGroups[1].Red.GetBitsValue(14, 10);
            RefreshRateAdvanceFunction = this.receiverConstData.ChipRegisterGroups[8].Red.GetBitsValue(15, 15) == 0 ? false : true;
            NaddScr = (int)this.receiverConstData.ChipRegisterGroups[2].VRed.GetBitsValue(15, 0);

            NTimesRefreshFun = (int)this.receiverConstData.ChipRegisterGroups[8].Red.GetBitsValue(14, 12) + 1;
            Fullrefresh = (int)this.receiverConstData.ChipRegisterGroups[8].Red.GetBitsValue(3, 0);
            // RowBlankingTime is set before CtrEndPoint and RowChangPoint because their setters
            // clamp against it.
            RowBlankingTime = (int)this.receiverConstData.CapabilityParam.BlankUintNumPerScan;
            CtrEndPoint = (int)this.receiverConstData.CapabilityParam.CtrlEndPoint;
            RowChangPoint = (int)this.receiverConstData.CapabilityParam.RowChangePoint;

            Partnum = (byte)this.receiverConstData.ChipRegisterGroups[0].Red.GetBitsValue(3, 2);
            // Field values 0 to 3 map to 1, 2, 4 or 8, e.g. 2 gives 4; the PartNumPerRef setter
            // also sets the Fullrefresh control's maximum.
            PartNumPerRef = PartNumPerRef_ItemSourse.FirstOrDefault(x => x == Math.Pow(2, Partnum));

            if (CommonConstValue.Instance.IsReadParamFromScan)
            {
                // When parameters were read from the scan card, Div is decoded again from the same
                // bits through the fixed item list.
                Div = Div_ItemSourse.FirstOrDefault(x => x == (Int32)Math.Pow(2, 3 - (byte)this.receiverConstData.ChipRegisterGroups[4].Red.GetBitsValue(13, 12)));
            }
        }

        /// <summary>
        /// 计算帧频
        /// </summary>
        /// <param name="vsfreq">垂直扫描频率</param>
        public override void UpdateCapability(float vsfreq = -1)
        {
            // A new calculator processes the receiver for the chosen frame rate, and the displayed
            // values are then read from CapabilityParam: BrightEfficiency is the fraction times
            // 100 (0.85 gives 85), RefreshRate is RefNumPerVs times the frame rate, and GclkClock
            // comes from GetGclkRate. Any exception is logged, and the displayed values keep their
            // previous state.
            if (this.receiverConstData == null || this._isInitial) return;
            if (this._registers == null) return;

            float FrameRate = 60;
            if (this.FrequencyModel != null && this.FrequencyModel.FixedValue > 0)
            {
                FrameRate = this.FrequencyModel.FixedValue;
            }

            Chip_MBS7264_Caculator capability = new Chip_MBS7264_Caculator();
            try
            {
                capability.UpdateParameters(receiver, FrameRate);
                BrightEfficiency = (decimal)(receiverConstData.CapabilityParam.BrightEfficiency * 100);
                RefreshRate = (int)((float)receiverConstData.CapabilityParam.RefNumPerVs * FrameRate);
                GclkClock = GetGclkRate();

                SetControlRed();
            }
            catch (Exception ex)
            {
                Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo() { Caption = "Chip_MBS7264_Capability", Content = "UpdateCapability出现异常" + ex.Message, ErrLevel = Common.Log.ErrLevel.Error });
            }
        }

        /// <summary>
        /// 设置扫描数
        /// </summary>
        /// <param name="index">行数值</param>
        public override void SetScanCountToRegister(List<Register> registers, ushort index = 0, byte startBit = 5, byte endBit = 0)
        {
            // Ignores the caller's index and bit range and always uses entry 0, bits 12..7, the
            // same field Init fills with the scan type minus one.
            base.SetScanCountToRegister(registers, 0, 12, 7);
        }

        /// <summary>
        /// 通用设置，更新解码所依赖的寄存器数据范围数据区中，需要根据屏体特性重设的数据。
        /// </summary>
        public override void UpdateDecodeParamRange()
        {
            // Copies the three blanking properties into CapabilityParam, resets the CtrEndPoint
            // and RowChangPoint limits to RowBlankingTime - 1 and - 2, and reapplies the language
            // text; SaveUIParamToReceiverCard calls this last.
            receiverConstData.CapabilityParam.BlankUintNumPerScan = (uint)RowBlankingTime;
            receiverConstData.CapabilityParam.CtrlEndPoint = (uint)CtrEndPoint;
            receiverConstData.CapabilityParam.RowChangePoint = (uint)RowChangPoint;

            NovaNumberField scanctrbreaktime = ExpandHelper.FindFrequencyControl("CtrEndPoint", FreqyencyGroupEnum.FullRefresh) as NovaNumberField;
            if (scanctrbreaktime != null)
                scanctrbreaktime.SetControlMaxValue((decimal)(RowBlankingTime - 1));
            NovaNumberField ScanRowBreakTime = ExpandHelper.FindFrequencyControl("RowChangPoint", FreqyencyGroupEnum.FullRefresh) as NovaNumberField;
            if (ScanRowBreakTime != null)
                ScanRowBreakTime.SetControlMaxValue((decimal)(RowBlankingTime - 2));
            UpdateLanguage();
        }


        /// <summary>
        /// Copies R, G, B and V of one chip register set into the given constant data, group by
        /// group; a selectindex of -1 means the chip's SelectIndex. An empty set changes nothing,
        /// and any exception, such as a set with fewer entries than ChipRegisterGroups, is logged
        /// and leaves the copy part done.
        /// </summary>
        public void SyncRegisterDataToReceiverCard(Nova.DMLayer.Object.ScanBoard.ReceiverCardConstData constData, int selectindex = -1)
        {
            try
            {
                if (selectindex == -1)
                {
                    selectindex = chip.SelectIndex;
                }
                if (chip.Register[selectindex].Registers != null && chip.Register[selectindex].Registers.Count > 0)
                {
                    for (int i = 0; i < constData.ChipRegisterGroups.Length; i++)
                    {
                        constData.ChipRegisterGroups[i].Red = chip.Register[selectindex].Registers[i].R;
                        constData.ChipRegisterGroups[i].Green = chip.Register[selectindex].Registers[i].G;
                        constData.ChipRegisterGroups[i].Blue = chip.Register[selectindex].Registers[i].B;
                        constData.ChipRegisterGroups[i].VRed = chip.Register[selectindex].Registers[i].V;
                    }
                }
            }
            catch (Exception ex)
            {
                DefaultLogger.Instance.Log("Chip_MBS7264_Capability", "SyncRegisterDataToReceiverCard Exception=" + ex.ToString());
            }
        }

        #region 普通方法 (界面样式设置)
        /// <summary>
        /// The enable checkbox stays usable while gray enable is on, and otherwise only for depths
        /// up to 15, so depth 16 with enable off locks it. The depth combo is usable when enable is
        /// off, or when enable is on and the depth is 13.
        /// </summary>
        private void UpdateGrayDepth(int depth)
        {
            NovaCheckBox grayEN = ExpandHelper.FindFrequencyControl("GrayEnable", FreqyencyGroupEnum.FullRefresh) as NovaCheckBox;
            if (grayEN != null)
            {
                if (grayEnable > 0)
                {
                    grayEN.IsEnabled = true;
                }
                else
                {
                    if (depth > 15)
                    {
                        grayEN.IsEnabled = false;
                    }
                    else
                    {
                        grayEN.IsEnabled = true;
                    }
                }

                RaisePropertyChanged("GrayEnable");
            }

            NovaComboBox GrayDepth = ExpandHelper.FindFrequencyControl("GrayDepth", FreqyencyGroupEnum.FullRefresh) as NovaComboBox;
            if (GrayDepth != null)
            {
                bool IsEnable;
                if (grayEnable > 0)
                {
                    IsEnable = this.GrayDepth == 13 ? true : false;
                }
                else
                {
                    IsEnable = true;
                }
                GrayDepth.SetControlEnableValue(IsEnable);
                RaisePropertyChanged("GrayDepth");
            }
        }
        /// <summary>
        /// 更新UI上的灰度使能
        /// </summary>
        /// <param name="enabledInt"></param>
        private void UpdateGrayEnable(int enabledInt)
        {
            NovaComboBox grayDepth = ExpandHelper.FindFrequencyControl("GrayDepth", FreqyencyGroupEnum.FullRefresh) as NovaComboBox;
            if (grayDepth != null)
            {
                bool IsEnable = true;
                // 含C，16bit灰度时，灰度使能要置1
                if (enabledInt > 0)   //这里value为true或false，false要传0，true要传1
                {
                    if (GrayDepth != 16)
                    {
                        this.grayDepth = GrayDepth + 1;
                        IsEnable = false;
                    }

                }
                else
                {
                    if (GrayDepth != 13)
                    {
                        this.grayDepth = GrayDepth - 1;
                    }
                }
                grayDepth.SetControlEnableValue(IsEnable);
                RaisePropertyChanged("GrayDepth");
            }
        }
        #endregion
        #region
        /// <summary>
        /// Reapplies error marks and enabled states together.
        /// </summary>
        public override void SetControlStatus()
        {
            SetControlRed();
            SetControlDisable();
        }
        /// <summary>
        /// One ParamValidation result marks or clears the error state on the clock, M, N, Div,
        /// shadow-elimination and gradient controls together; brightness efficiency is checked
        /// separately against the range above 0 up to 100.
        /// </summary>
        private void SetControlRed()
        {
            bool shouldRed = ParamValidation() ? false : true;

            NovaComboBox DvlkClock = (ExpandHelper.FindFrequencyControl("DclkClock", FreqyencyGroupEnum.FullRefresh) as NovaComboBox);
            if (DvlkClock != null)
            {
                DvlkClock.IsError = shouldRed;
                RaisePropertyChanged("DclkClock");
            }

            NovaNumberField _M = ExpandHelper.FindFrequencyControl("M", FreqyencyGroupEnum.FullRefresh) as NovaNumberField;
            if (_M != null)
            {
                _M.IsError = shouldRed;
                RaisePropertyChanged("M");
            }

            NovaNumberField _N = ExpandHelper.FindFrequencyControl("N", FreqyencyGroupEnum.FullRefresh) as NovaNumberField;
            if (_N != null)
            {
                _N.IsError = shouldRed;
                RaisePropertyChanged("N");
            }

            NovaComboBox _Div = (ExpandHelper.FindFrequencyControl("Div", FreqyencyGroupEnum.FullRefresh) as NovaComboBox);
            if (_Div != null)
            {
                _Div.IsError = shouldRed;
                RaisePropertyChanged("Div");
            }

            NovaNumberField shadowEliminationTime = ExpandHelper.FindFrequencyControl("ShadowEliminationTime", FreqyencyGroupEnum.FullRefresh) as NovaNumberField;
            if (shadowEliminationTime != null)
            {
                shadowEliminationTime.IsError = shouldRed;
                RaisePropertyChanged("ShadowEliminationTime");
            }
            NovaNumberField gradientTransTime = ExpandHelper.FindFrequencyControl("GradientTransTime", FreqyencyGroupEnum.FullRefresh) as NovaNumberField;
            if (gradientTransTime != null)
            {
                gradientTransTime.IsError = shouldRed;
                RaisePropertyChanged("GradientTransTime");
            }


            NovaTextBlock brightEfficiency = (NovaTextBlock)ExpandHelper.FindFrequencyControl("BrightEfficiency", FreqyencyGroupEnum.FullRefresh);
            if (brightEfficiency != null)
            {
                if (BrightEfficiency <= 0 || BrightEfficiency > 100)
                {
                    brightEfficiency.IsError = true;
                    RaisePropertyChanged("BrightEfficiency");
                }
                else
                {
                    brightEfficiency.IsError = false;
                    RaisePropertyChanged("BrightEfficiency");
                }
            }

            NovaNumberField RowChangPoint = ExpandHelper.FindFrequencyControl("RowChangPoint", FreqyencyGroupEnum.FullRefresh) as NovaNumberField;
            if (RowChangPoint != null)
            {
                // Limits are set only when RowBlankingTime - 2 exceeds 1, that is for
                // RowBlankingTime of 4 or more; e.g. 10 gives the range 1 to 8.
                int temp = RowBlankingTime - 2;
                if (temp > 1)
                {
                    RowChangPoint.SetControlMaxValue(temp);
                    RowChangPoint.SetControlMinValue(1);
                }
            }
        }

        /// <summary>
        /// 根据刷新率高级功能和倍频数设置相关控件的可用状态
        /// </summary>
        private void SetControlDisable()
        {
            // With the advance function off, both controls are disabled; with it on,
            // NTimesRefreshFun is enabled, and NaddScr is enabled only while NTimesRefreshFun is
            // 1.
            bool adddscrEnable;
            bool NTimesRefreshFunEnable;

            if (!RefreshRateAdvanceFunction)
            {
                NTimesRefreshFunEnable = false;
                adddscrEnable = false;
            }
            else
            {
                NTimesRefreshFunEnable = true;
                adddscrEnable = this.NTimesRefreshFun == 1 ? true : false;
            }

            NovaNumberField NaddScr = ExpandHelper.FindFrequencyControl("NaddScr", FreqyencyGroupEnum.FullRefresh) as NovaNumberField;
            if (NaddScr != null)
            {
                NaddScr.IsEnabled = adddscrEnable;
            }

            NovaNumberField NTimesRefreshFun = ExpandHelper.FindFrequencyControl("NTimesRefreshFun", FreqyencyGroupEnum.FullRefresh) as NovaNumberField;
            if (NTimesRefreshFun != null)
            {
                NTimesRefreshFun.IsEnabled = NTimesRefreshFunEnable;
            }
        }

        /// <summary>
        /// 参数验证函数
        /// </summary>
        /// <returns>true 验证通过 </returns>
        public bool ParamValidation()
        {
            // Returns false at the first failed check. The clock value is the selected item's
            // display text parsed back to a number; no selection parses as 0 and then fails the
            // range check, and unparsable text also gives false. Passing example: clock 5.00
            // (divisor 25), N 5, M 100, Div 1 gives 10 in 7..25, a rate of 100 in 60..300, and
            // 100/(5*1)*5 = 100 below 180.
            bool IsError = false;
            //22-31% Frame Rate
            //PvA = PA/(PAs*M/N*div)
            //PvA = PA/(M/N*div)
            float PixelClockValue;
            if (!float.TryParse(dclkDclock?.DispalyName?.ToString() ?? "0", out PixelClockValue))
            {
                return IsError;
            }
            byte Div_ = (byte)Div;
            if (N == 0 || Div == 0) return false;
            float Fpvclk1 = (PixelClockValue * M / (N * (byte)Div));

            //EUT MHZ
            if (PixelClockValue / N * 10 > 25 || PixelClockValue / N * 10 < 7)
            {
                return false;
            }
            float GclkRate = PixelClockValue * M / N;
            //div ==1说明是正常状态，当div为1的时候。不能调出60mhz-300mhz 否则xilinx的时钟会不工作
            if (Div_ == 1 && (GclkRate <= 60 || GclkRate >= 300))
                return false;
            // The divided rate, clock * M / (N * Div), must stay below 180.
            if (Fpvclk1 >= 180)
            {
                return false;
            }

            // Also fails when TotalGclkUintCountPerScan is below GclkCountPerScan in
            // CapabilityParam.
            if (receiverConstData.CapabilityParam.TotalGclkUintCountPerScan < receiverConstData.CapabilityParam.GclkCountPerScan) { return false; }


            return true;
        }

        #endregion

        /// <summary>
        /// Builds a 16-byte header from the FixedValue in FrequencyDefaults at this object's
        /// position in chip.CardParam. Byte 0 is the low byte of the whole part, byte 1 holds the
        /// hundredths, bytes 2 and 3 are the fixed values 0x55 and 0xaa, byte 4 is the next byte of
        /// the whole part, and the rest stay zero. Examples: 60.5 gives 60, 50; 300.25 gives 44, 25
        /// with byte 4 set to 1. An object not in CardParam gives index -1, and the list access
        /// throws.
        /// </summary>
        public byte[] HeadToArray()
        {
            int index = chip.CardParam.IndexOf(this);
            byte[] array = new byte[16];
            int tmpA = (int)Math.Truncate(chip.FrequencyDefaults[index].FixedValue);
            int tmpB = (int)(Math.Round(chip.FrequencyDefaults[index].FixedValue - Math.Truncate(chip.FrequencyDefaults[index].FixedValue), 2) * 100);
            array[0] = (byte)tmpA;
            array[1] = (byte)tmpB;
            array[2] = 0x55;
            array[3] = 0xaa;
            array[4] = (byte)(tmpA >> 8);
            return array;
        }
        /// <summary>
        /// Returns the FrequencyDefaults entry at this object's position in chip.CardParam; any
        /// exception, such as the object not being in the list, is logged and returns null.
        /// </summary>
        public AddFrequencyModel GetFrequencyModel()
        {
            try
            {
                int index = chip.CardParam.IndexOf(this);
                return chip.FrequencyDefaults[index];
            }
            catch
            {
                Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo() { Caption = "MBS7264获取帧频异常", Content = "Function = GetFrequencyModel", ErrLevel = Common.Log.ErrLevel.Error }); return null;
            }

        }
    }
   
}
