/*
 * Decodes a chip's register groups into bindable properties for a settings page, and turns each
 * edit back into a bit-field change. SetAllRegisterToNormalMode must run first. It keeps the
 * register list and passes each register to SetUCPropertyValue, whose setters send (group,
 * channel, bit range, value) through UCPropertyNotify for the host to apply. Several setters are
 * linked: gain codes skip a band and recompute voltage and current text, the XdeBand pair rewrites
 * bits 1..0 of group 0 directly, and three threshold bits fold into one selector. Commands send
 * packages through the scan-board accessor and restore default register values.
 */
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Chip_MBS7253_Pro.SupportFrequency;
using Common.Params;
using Controls.MessageBox;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using LangStrResource;
using Newtonsoft.Json;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ChipCommonData;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Object.XxController;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipsLoader;
using Nova.SampleFrameWork.Log;
using ProtocalLibComomon;
using Singleton;
using SI.ControllerMode;
using SI.ControllerMode.Equipment;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ThirdGenProtocolLib;

namespace Chip_MBS7253_Pro.ExtendProperties
{
    /// <summary>
    /// Each instance holds one page's decoded values. Almost every setter compares with the stored
    /// value first, so assigning an unchanged value sends nothing. Re-decoding the same registers
    /// is therefore quiet, except for the few setters that compute display text before that check.
    /// Peer pages reached through ListTransfer are other instances of this same type, and some
    /// decoded values are copied onto them.
    /// </summary>
    public class UC_MBS7253_ExtendViewModel : ViewModelBase, IUCPropertyNotify, IDisposable, IChipCurrentGain
    {

        /// <summary>
        /// Set once by Dispose(bool); later calls see it and skip the body.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// Read from the singleton once, when the instance is built, because field initializers run
        /// before the constructor body. ValidateFrameRate takes the frequency version from this
        /// captured card, while the other methods fetch the singleton's card afresh each time.
        /// </summary>
        private readonly ReceiverCard _reciverCard = CommonConstValue.Instance.ReceiverCardInstance;

        #region 外部回调/页面相互传递
        /// <summary>
        /// Each entry's UC_Resister must have a DataContext of this view model type.
        /// SetUCPropertyValue casts it without a check in order to copy decoded values onto those
        /// peer pages, so any other DataContext makes that cast throw.
        /// </summary>
        public List<RegisterModel> ListTransfer { get; set; }


        /// <summary>
        /// Host callback for edits. Each list item names a zero-based register group (the same
        /// numbering as the switch in SetUCPropertyValue), a channel, a bit range from
        /// StartBitIndex down to EndBitIndex, and the value for those bits. It is left out of JSON
        /// output. While it is null, edits only update the page.
        /// </summary>
        [JsonIgnore]
        public Action<List<UCPropertyNotifyModel>> UCPropertyNotify { get; set; } //外部回调
        /// <summary>
        /// Fetched once in the constructor. Only OnClickFailureResetEn uses this copy; the other
        /// send methods fetch the accessor again each time they run.
        /// </summary>
        private readonly IDataAccessor dataAccessor;
        /// <summary>
        /// Builds the two selector lists only. No register data exists yet, so every decoded
        /// property keeps its default until SetAllRegisterToNormalMode is called.
        /// </summary>
        public UC_MBS7253_ExtendViewModel()
        {
            dataAccessor = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor;
            InitOpentestThresholdValueList();
            InitDataSource();
        }

        /// <summary>
        /// Fills the choices for the three-way threshold selector. Positions 0, 1 and 2 in the list
        /// match the three values the ROpentestThresholdValue setter translates into bits.
        /// </summary>
        private void InitOpentestThresholdValueList()
        {
            // Kept and written back around the list replacement. The value written back is the
            // same one, so the setter returns at its equality check and sends nothing.
            byte temp = ROpentestThresholdValue;
            ROpentestThresholdValueList = new ObservableCollection<string>
            {
               "Close",
               "ChipSleep",
               "Sleep Monitor",
            };
            ROpentestThresholdValue = temp;
        }

        /// <summary>
        /// Two four-entry choice lists, so positions 0 to 3 cover every value of a two-bit field.
        /// In both lists, positions 1 and 2 carry the same text.
        /// </summary>
        private void InitDataSource()
        {
            CurrentGearItemListOne = new ObservableCollection<string>(new List<string>
            {
                "0.7~5mA",
                "5~10mA",
                "5~10mA",
                "10~15mA",
            });

            CurrentGearItemListTwo = new ObservableCollection<string>(new List<string>
            {
                "0.7~1.5mA",
                "1.5~5mA",
                "1.5~5mA",
                "5~15mA",
            });

        }
        #endregion

        #region 外部传呼
        /// <summary>
        /// 设置UC属性值  
        /// </summary>
        public void SetUCPropertyValue(Register register)
        {
            // The list from SetAllRegisterToNormalMode is needed, because Tdummytime below always
            // reads group 2 of it. Register.Index is one-based, so 0 or a negative index is
            // ignored along with a null register.
            if (
                    (_registerList == null)
                    || (register == null)
                    || (register.Index < 1)
                )
            {
                return;
            }

            // Decides whether decoded resistances and gain codes are copied to the peer pages in
            // ListTransfer. The remove-bad-points switch in case 2 is copied whatever this is.
            bool isZuoDa = ChipCommon.ConstValue.NowSelectChipCommon.ChipPlugin.VsFreqVersion == Common.Public.Enums.FreVerionEnum.V4;

            // Refreshed from the card's group 5 on every call, so the Textragclkdummy3 clamps use
            // the card's current limit. Before the first call it is 0, and any positive value
            // entered into those fields is clamped to 0.
            MaxCoupling = (int)UIntOperation.GetBitsValue(CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[5].VRed, 15, 0);

            // Turns the one-based Index into the zero-based group number used by the cases below
            // and by every notification's Index. For example, a register with Index 11 reaches
            // case 10.
            int index = register.Index - 1;

            // Read from group 2 of the stored list on every call, not only when group 2 itself
            // arrives. Each register passed in therefore also refreshes Tdummytime and its
            // nanosecond text.
            Tdummytime = (byte)UIntOperation.GetBitsValue(_registerList[2].G, 7, 0);

            // Each case feeds bit fields of one group into property setters. Every property
            // assigned here raises UCPropertyNotify for the same bits when its value differs, so
            // decoding echoes changes back through the host callback. Groups without a case are
            // skipped.
            switch (index)
            {
                case 0:
                    // The page shows this two-bit field plus one, so raw 0..3 appears as 1..4.
                    byte temp0 = (byte)UIntOperation.GetBitsValue(register.V, 1, 0);
                    LowAshUniformityImproved1 = (byte)(UIntOperation.GetBitsValue(register.V, 1, 0) + 1);
                    // Writes the same two bits back, so register.V is left exactly as read.
                    register.V = UIntOperation.SetBitsValue(register.V, 1, 0, temp0);
                    // Goes through ProtectionSetting1R, whose setter also recomputes which band
                    // switches are enabled from group 0 of the stored list.
                    ProtectionSetting1R = (byte)UIntOperation.GetBitsValue(register.R, 1, 0);
                    break;
                case 1:
                    // Group 1 carries a single bit in R's bit 15 and two timing fields in G: bits
                    // 14..10 (0..31) and bits 9..0 (0..1023).
                    RowScanningSynchronizationMode = (byte)UIntOperation.GetBitsValue(register.R, 15, 15);
                    Tallextragclk = (byte)UIntOperation.GetBitsValue(register.G, 14, 10);
                    // Tdeadtime's setter refreshes Tdead with 16 added to this value before
                    // converting it to nanoseconds.
                    Tdeadtime = (ushort)UIntOperation.GetBitsValue(register.G, 9, 0);
                    break;
                case 2:
                    // Already read at the top of the method from the stored list; here it is read
                    // again from the incoming register itself.
                    Tdummytime = (byte)UIntOperation.GetBitsValue(register.G, 7, 0);
                    // Bit 11 of R feeds EnableToRemoveBadPoints, which the loop below copies to
                    // every peer page.
                    EnableToRemoveBadPoints = UIntOperation.GetBitsValue(register.R, 11, 11) != 0;
                    // Unlike the later copies, this one does not depend on isZuoDa. Each peer's
                    // setter sends its own notification when its value differs.
                    if (ListTransfer != null)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            UserControl Mbs7252PoweronParmSetUC = ListTransfer[i].UC_Resister;
                            UC_MBS7253_ExtendViewModel scanRegGroword = (UC_MBS7253_ExtendViewModel)Mbs7252PoweronParmSetUC.DataContext;
                            scanRegGroword.EnableToRemoveBadPoints = EnableToRemoveBadPoints;
                        }
                    }
                    break;

                case 5:
                    // Each of the three single bits goes through its own setter, and each setter
                    // folds all three back into ROpentestThresholdValue. The last of the three
                    // leaves the final choice. For example, R bits 1, 6 and 3 equal to 1, 1 and 0
                    // give choice 1.
                    ROpentestThresholdValue1 = (byte)UIntOperation.GetBitsValue(register.R, 1, 1);
                    ROpentestThresholdValue2 = (byte)UIntOperation.GetBitsValue(register.R, 6, 6);
                    ROpentestThresholdValue3 = (byte)UIntOperation.GetBitsValue(register.R, 3, 3);
                    break;

                case 7:
                    // Its setter refreshes TbegainTimes from the raw value, without the 16 that
                    // the other two timing texts add.
                    Tvsyncdeadtime = (byte)UIntOperation.GetBitsValue(register.G, 7, 0);
                    break;
                case 9:
                    // Group 9, read alike for R, G and B: bit 15 is a per-channel switch, and bits
                    // 14..10 and 9..5 are two five-bit fields (0..31).
                    BlackOptimizeR = UIntOperation.GetBitsValue(register.R, 15, 15) == 1;
                    BlackOptimizeG = UIntOperation.GetBitsValue(register.G, 15, 15) == 1;
                    BlackOptimizeB = UIntOperation.GetBitsValue(register.B, 15, 15) == 1;
                    // Only bits 14..10 are read here, although the Darkblocko setters write the
                    // same value to bits 4..0 as well.
                    DarkblockoR = (byte)UIntOperation.GetBitsValue(register.R, 14, 10);
                    DarkblockoG = (byte)UIntOperation.GetBitsValue(register.G, 14, 10);
                    DarkblockoB = (byte)UIntOperation.GetBitsValue(register.B, 14, 10);
                    DarkblockoTwoR = (byte)UIntOperation.GetBitsValue(register.R, 9, 5);
                    DarkblockoTwoG = (byte)UIntOperation.GetBitsValue(register.G, 9, 5);
                    DarkblockoTwoB = (byte)UIntOperation.GetBitsValue(register.B, 9, 5);
                    break;
                case 10:
                    // Group 10 splits each colour word the same way and adds a five-bit field in
                    // bits 4..0. Its V word carries the red resistance in bits 12..0 and the two
                    // band switches in bits 14 and 15.
                    ConditionTextEnR = UIntOperation.GetBitsValue(register.R, 15, 15) == 1;
                    ConditionTextEnG = UIntOperation.GetBitsValue(register.G, 15, 15) == 1;
                    ConditionTextEnB = UIntOperation.GetBitsValue(register.B, 15, 15) == 1;
                    TheFirstScanDarkCompensationR = (byte)UIntOperation.GetBitsValue(register.R, 14, 10);
                    TheFirstScanDarkCompensationG = (byte)UIntOperation.GetBitsValue(register.G, 14, 10);
                    TheFirstScanDarkCompensationB = (byte)UIntOperation.GetBitsValue(register.B, 14, 10);
                    RefreshFanCheckUp1R = (byte)UIntOperation.GetBitsValue(register.R, 9, 5);
                    RefreshFanCheckUp1G = (byte)UIntOperation.GetBitsValue(register.G, 9, 5);
                    RefreshFanCheckUp1B = (byte)UIntOperation.GetBitsValue(register.B, 9, 5);
                    ConditionTextR = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                    ConditionTextG = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                    ConditionTextB = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    // Thirteen bits, so 0..8191. The setter also recomputes GainR from this
                    // resistance and the stored red voltage.
                    ResistanceR = (ushort)UIntOperation.GetBitsValue(register.V, 12, 0);
                    // The & evaluates both sides. With two plain bools the outcome matches &&, so
                    // peers are touched only when the list exists and isZuoDa is true.
                    if (ListTransfer != null & isZuoDa)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            UserControl Mbs7252PoweronParmSetUC = ListTransfer[i].UC_Resister;
                            UC_MBS7253_ExtendViewModel scanRegGroword = (UC_MBS7253_ExtendViewModel)Mbs7252PoweronParmSetUC.DataContext;
                            scanRegGroword.ResistanceR = ResistanceR;
                        }
                    }
                    // Assigned after the resistance. A band switch whose value differs reads group
                    // 0 of the stored list and rewrites its low two bits, so decoding group 10 can
                    // also change group 0 of the shared list.
                    XAIDeBand = UIntOperation.GetBitsValue(register.V, 14, 14) != 0;
                    XdeBand = UIntOperation.GetBitsValue(register.V, 15, 15) != 0;
                    break;
                case 11:
                    // Group 11 holds per-channel fields in R, G and B, plus the green resistance
                    // in V bits 12..0.
                    TextragclkdummyR = (byte)UIntOperation.GetBitsValue(register.R, 14, 10);
                    TextragclkdummyG = (byte)UIntOperation.GetBitsValue(register.G, 14, 10);
                    TextragclkdummyB = (byte)UIntOperation.GetBitsValue(register.B, 14, 10);

                    RScanModeR = UIntOperation.GetBitsValue(register.R, 5, 5) == 1;
                    RScanModeG = UIntOperation.GetBitsValue(register.G, 5, 5) == 1;
                    RScanModeB = UIntOperation.GetBitsValue(register.B, 5, 5) == 1;

                    RScanMode2R = UIntOperation.GetBitsValue(register.R, 6, 6) == 1;
                    RScanMode2G = UIntOperation.GetBitsValue(register.G, 6, 6) == 1;
                    RScanMode2B = UIntOperation.GetBitsValue(register.B, 6, 6) == 1;

                    // Only the R word's bits 9..8 are read. The setter reports them on the
                    // Scanning channel.
                    ProtectionSettingR = (byte)UIntOperation.GetBitsValue(register.R, 9, 8);

                    RefreshFanCheckUp2R = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                    RefreshFanCheckUp2G = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                    RefreshFanCheckUp2B = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    // The green resistance lives in group 11's V word and the blue one in group
                    // 12's, matching the Index each resistance setter reports.
                    ResistanceG = (ushort)UIntOperation.GetBitsValue(register.V, 12, 0);
                    if (ListTransfer != null & isZuoDa)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            UserControl Mbs7252PoweronParmSetUC = ListTransfer[i].UC_Resister;
                            UC_MBS7253_ExtendViewModel scanRegGroword = (UC_MBS7253_ExtendViewModel)Mbs7252PoweronParmSetUC.DataContext;
                            scanRegGroword.ResistanceG = ResistanceG;
                        }
                    }
                    break;
                case 12:

                    // Twelve-bit fields, 0..4095. Each setter clamps to MaxCoupling, which was
                    // refreshed at the top of this call.
                    Textragclkdummy3R = (ushort)UIntOperation.GetBitsValue(register.R, 11, 0);
                    Textragclkdummy3G = (ushort)UIntOperation.GetBitsValue(register.G, 11, 0);
                    Textragclkdummy3B = (ushort)UIntOperation.GetBitsValue(register.B, 11, 0);
                    ResistanceB = (ushort)UIntOperation.GetBitsValue(register.V, 12, 0);
                    if (ListTransfer != null & isZuoDa)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            UserControl Mbs7252PoweronParmSetUC = ListTransfer[i].UC_Resister;
                            UC_MBS7253_ExtendViewModel scanRegGroword = (UC_MBS7253_ExtendViewModel)Mbs7252PoweronParmSetUC.DataContext;
                            scanRegGroword.ResistanceB = ResistanceB;
                        }
                    }
                    break;
                case 13:
                    // Top four bits of each colour word, 0..15.
                    RefreshFanCheckFirstR = (byte)UIntOperation.GetBitsValue(register.R, 15, 12);
                    RefreshFanCheckFirstG = (byte)UIntOperation.GetBitsValue(register.G, 15, 12);
                    RefreshFanCheckFirstB = (byte)UIntOperation.GetBitsValue(register.B, 15, 12);
                    break;
                case 14:
                    // Single bit 13 per channel, kept as an int of 0 or 1.
                    VDDR = (byte)UIntOperation.GetBitsValue(register.R, 13, 13);
                    VDDG = (byte)UIntOperation.GetBitsValue(register.G, 13, 13);
                    VDDB = (byte)UIntOperation.GetBitsValue(register.B, 13, 13);
                    break;
                case 16:
                    // Group 16: bits 9..8 hold a two-bit setting and bits 7..0 the gain code, for
                    // each channel.
                    GainSettingR = (byte)UIntOperation.GetBitsValue(register.R, 9, 8);
                    GainSettingG = (byte)UIntOperation.GetBitsValue(register.G, 9, 8);
                    GainSettingB = (byte)UIntOperation.GetBitsValue(register.B, 9, 8);
                    // Raw codes outside 128..169 are taken as they are. Inside that band, the code
                    // is shifted 42 away: down when it exceeds the current gain, up otherwise. For
                    // example, current 100 and raw 150 give 108, while current 200 and raw 150
                    // give 192. The setter then stores the shifted value unchanged, because it
                    // lies outside the band.
                    if (UIntOperation.GetBitsValue(register.R, 7, 0) < 128 || UIntOperation.GetBitsValue(register.R, 7, 0) > 169)
                        RCurrentGain = (byte)UIntOperation.GetBitsValue(register.R, 7, 0);
                    else
                    {
                        if (UIntOperation.GetBitsValue(register.R, 7, 0) > RCurrentGain)
                        {
                            RCurrentGain = (byte)(UIntOperation.GetBitsValue(register.R, 7, 0) - 42);
                        }
                        else
                        {
                            RCurrentGain = (byte)(UIntOperation.GetBitsValue(register.R, 7, 0) + 42);
                        }
                    }
                    // Same rule for green, compared with the green gain held before this call.
                    if (UIntOperation.GetBitsValue(register.G, 7, 0) < 128 || UIntOperation.GetBitsValue(register.G, 7, 0) > 169)
                        GCurrentGain = (byte)UIntOperation.GetBitsValue(register.G, 7, 0);
                    else
                    {
                        if (UIntOperation.GetBitsValue(register.G, 7, 0) > GCurrentGain)
                            GCurrentGain = (byte)(UIntOperation.GetBitsValue(register.G, 7, 0) - 42);
                        else
                            GCurrentGain = (byte)(UIntOperation.GetBitsValue(register.G, 7, 0) + 42);
                    }

                    // Same rule for blue, compared with the blue gain held before this call.
                    if (UIntOperation.GetBitsValue(register.B, 7, 0) < 128 || UIntOperation.GetBitsValue(register.B, 7, 0) > 169)
                        BCurrentGain = (byte)UIntOperation.GetBitsValue(register.B, 7, 0);
                    else
                    {
                        if (UIntOperation.GetBitsValue(register.B, 7, 0) > BCurrentGain)
                        {
                            BCurrentGain = (byte)(UIntOperation.GetBitsValue(register.B, 7, 0) - 42);
                        }
                        else
                            BCurrentGain = (byte)(UIntOperation.GetBitsValue(register.B, 7, 0) + 42);
                    }
                    // Copies all three gain codes to the peers. The values already lie outside
                    // 128..169, so each peer's setter stores them unchanged unless they equal what
                    // it holds.
                    if (ListTransfer != null & isZuoDa)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            UserControl Mbs7252PoweronParmSetUC = ListTransfer[i].UC_Resister;
                            UC_MBS7253_ExtendViewModel scanRegGroword = (UC_MBS7253_ExtendViewModel)Mbs7252PoweronParmSetUC.DataContext;
                            scanRegGroword.RCurrentGain = RCurrentGain;
                            scanRegGroword.GCurrentGain = GCurrentGain;
                            scanRegGroword.BCurrentGain = BCurrentGain;
                        }
                    }
                    break;
                case 17:
                    // Group 17: a two-bit field at bits 11..10 for each channel.
                    GainSetting2R = (byte)UIntOperation.GetBitsValue(register.R, 11, 10);
                    GainSetting2G = (byte)UIntOperation.GetBitsValue(register.G, 11, 10);
                    GainSetting2B = (byte)UIntOperation.GetBitsValue(register.B, 11, 10);
                    break;



            }
        }
        /// <summary>
        /// Entry point for loading a page. It keeps the list as the shared register state and
        /// decodes each entry in order. A null or empty list returns before anything is stored, so
        /// any earlier list stays in use.
        /// </summary>
        public void SetAllRegisterToNormalMode(List<Register> registers)
        {
            // Null and empty both fail this test, since a null Count is not greater than 0 under
            // lifted comparison.
            if (!(registers?.Count > 0))
            {
                return;
            }

            // Stored before decoding because SetUCPropertyValue and the band setters read groups 0
            // and 2 from this list. The list is held by reference, so later bit writes land in the
            // caller's own Register objects.
            _registerList = registers;

            // Decodes in list order. Every call rereads group 2, and group 10's band switches may
            // rewrite group 0, so the page ends up matching the list as it stands after the last
            // entry.
            foreach (Register register in registers)
            {
                SetUCPropertyValue(register);
            }
        }
        #endregion

        #region 设置UC属性值返回的外部值
        public void UpdateDataFromRecvcard() { }

        /// <summary>
        /// Takes gain codes from the host. Null is ignored. The codes pass through the gain
        /// setters, so a code in 128..169 is shifted by 42, and GetGainInfo can later return a
        /// different number than was given.
        /// </summary>
        public void SetGainInfo(GainInfo gainInfo)
        {

            if (gainInfo == null)
            {
                return;
            }
            // The given object is kept and reused by GetGainInfo, so the caller's instance later
            // receives the page's gain codes.
            _gainInfo = gainInfo;
            RCurrentGain = (byte)_gainInfo.RGain;
            GCurrentGain = (byte)_gainInfo.GGain;
            BCurrentGain = (byte)_gainInfo.BGain;
        }

        /// <summary>
        /// The register list shared with the host. SetAllRegisterToNormalMode sets it and
        /// ClearReferences clears it. Methods that index group 0 need it set and non-empty.
        /// </summary>
        private List<Register> _registerList;
        #region 增益相关
        private GainInfo _gainInfo;
        /// <summary>
        /// Creates the object only if none is held, then overwrites it with the three stored gain
        /// codes. Repeated calls therefore return the same instance with fresh values.
        /// </summary>
        public GainInfo GetGainInfo()
        {
            if (_gainInfo == null)
            {
                _gainInfo = new GainInfo();
            }
            _gainInfo.RGain = RCurrentGain;
            _gainInfo.GGain = GCurrentGain;
            _gainInfo.BGain = BCurrentGain;
            return _gainInfo;
        }

        private CurrentGainStepInfo _currentGainStepInfo;

        /// <summary>
        /// Builds a fresh 256-step table mapping register code n to n × 0.003921. For example, step
        /// 128 gives 0.501888 and step 255 gives 0.999855. The table is returned without being
        /// cached. Keys 0..255 are each added once, and GainStepMapping must already exist on a new
        /// CurrentGainStepInfo.
        /// </summary>
        public CurrentGainStepInfo CreateDefineCurrentGainStepInfo()
        {
            CurrentGainStepInfo currentGainStepInfo = new CurrentGainStepInfo();
            // Fixed at 256 steps, one per eight-bit gain code.
            currentGainStepInfo.TotalStep = 256;

            for (int stepIndex = 0; stepIndex < currentGainStepInfo.TotalStep; stepIndex++)
            {
                RegistorGainMapping registorGainMapping = new RegistorGainMapping();
                registorGainMapping.RegistorValue = stepIndex;
                registorGainMapping.CurrentGain = stepIndex * 0.003921f;
                currentGainStepInfo.GainStepMapping.Add(stepIndex, registorGainMapping);
            }
            return currentGainStepInfo;
        }

        public CurrentGainStepInfo GetGainStepInfo()
        {
            return _currentGainStepInfo;
        }
        /// <summary>
        /// Code 124 on each channel lies below the skipped band, so the gain setter keeps it.
        /// UpdateGainVrext turns it into 0.491 + 82/85, which rounds to 1.46 volt.
        /// </summary>
        public DefaultGain GetDefaultGain()
        {
            return new DefaultGain()
            {
                RLevel = 124,
                GLevel = 124,
                BLevel = 124
            };
        }
        #endregion

        #endregion

        #region 以下是iC特有的代码
        /// <summary>
        /// Read from bit 15 of group 10's V word and reported on the Vdd channel.
        /// </summary>
        private bool _xdeBand;
        public bool XdeBand
        {
            get
            {
                return _xdeBand;
            }
            set
            {
                if (value == _xdeBand)
                    return;

                _xdeBand = value;

                UCPropertyNotifyModel uCPropertyNotifyModel = new UCPropertyNotifyModel()
                {
                    Index = 10,
                    RGBType = RGBType.Vdd,
                    StartBitIndex = 15,
                    EndBitIndex = 15,
                    Value = value ? 1 : 0
                };

                // Runs before SetUIRegister. With both switches off, the enable flags are
                // therefore computed from group 0's bits as they were before this edit.
                UpdateXAIBandControlStatu();

                // Rewrites group 0's low two bits through SetRegister. SetUIRegister documents the
                // mapping from the old value to the new one.
                SetUIRegister(1);

                // Only bit 15 reaches the host here. The low two bits of group 0 changed just
                // above are written straight into the shared Register objects, without a
                // notification.
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { uCPropertyNotifyModel });

                RaisePropertyChanged(() => XdeBand);
            }
        }

        /// <summary>
        /// Read from bit 14 of group 10's V word. It mirrors XdeBand, but passes 2 so SetUIRegister
        /// applies the other mapping.
        /// </summary>
        private bool _xAIDeBand;
        public bool XAIDeBand
        {
            get
            {
                return _xAIDeBand;
            }
            set
            {
                if (value == _xAIDeBand)
                    return;

                _xAIDeBand = value;

                UCPropertyNotifyModel uCPropertyNotifyModel = new UCPropertyNotifyModel()
                {
                    Index = 10,
                    RGBType = RGBType.Vdd,
                    StartBitIndex = 14,
                    EndBitIndex = 14,
                    Value = value ? 1 : 0
                };

                UpdateXAIBandControlStatu();

                SetUIRegister(2);

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { uCPropertyNotifyModel });

                RaisePropertyChanged(() => XAIDeBand);
            }
        }

        /// <summary>
        /// Enable flags for the two band switches. Only UpdateXAIBandControlStatu sets them, and
        /// they raise a change on every assignment because there is no equality check.
        /// </summary>
        private bool _xdeBanden = false;
        public bool XdeBandEn
        {
            get
            {
                return _xdeBanden;
            }
            set
            {
                _xdeBanden = value;

                RaisePropertyChanged(() => XdeBandEn);
            }
        }

        private bool _xAIDeBanden = false;
        public bool XAIDeBandEn
        {
            get
            {
                return _xAIDeBanden;


            }
            set
            {
                _xAIDeBanden = value;

                RaisePropertyChanged(() => XAIDeBandEn);
            }
        }

        /// <summary>
        /// Decides which band switches and the LowAsh selector can be edited. With a switch on,
        /// only that switch stays enabled and the selector is locked; if both are on, XdeBand is
        /// handled last and wins. With both off, the low two bits of group 0's R decide: 0 enables
        /// neither switch, 1 only XAIDeBand, and 2 or 3 both. The selector is then unlocked.
        /// </summary>
        private void UpdateXAIBandControlStatu()
        {
            // Indexes group 0 of the stored list, so it must not run before
            // SetAllRegisterToNormalMode or after ClearReferences.
            byte valueTemp = (byte)UIntOperation.GetBitsValue(_registerList[0].R, 1, 0);
            List<int> listValueXAiband = new List<int>() { 2, 3 };
            List<int> listValueXband = new List<int>() { 1, 2, 3 };

            if (XAIDeBand || XdeBand)
            {
                if (XAIDeBand)
                {
                    XdeBandEn = false;
                    XAIDeBandEn = true;
                }
                if (XdeBand)
                {
                    XdeBandEn = true;
                    XAIDeBandEn = false;
                }

                LowAshUniformityImprovedEn = false;
            }
            else
            {
                // In this branch both switches are off, so the !XdeBand and !XAIDeBand tests
                // always hold and only the list lookups decide.
                if (listValueXband.Contains(valueTemp) && !XdeBand)
                {
                    XAIDeBandEn = true;
                }
                else
                {
                    XAIDeBandEn = false;
                }
                if (listValueXAiband.Contains(valueTemp) && !XAIDeBand)
                {
                    XdeBandEn = true;
                }
                else
                {
                    XdeBandEn = false;
                }
                LowAshUniformityImprovedEn = true;

            }

        }



        /// <summary>
        /// Computes group 0's new two-bit value when a band switch flips. For index 1 (XdeBand),
        /// turning on gives the value minus one, so 2 becomes 1 and 3 becomes 2; turning off gives
        /// 2 from 1 and 3 from anything else. For index 2 (XAIDeBand), turning on gives 1 from 3
        /// and 0 otherwise; turning off gives 3 from 1 and 1 otherwise.
        /// </summary>
        private void SetUIRegister(int index)
        {
            byte value = (byte)UIntOperation.GetBitsValue(_registerList[0].R, 1, 0);


            if (index == 1)
            {
                byte temp = XdeBand ? (byte)(value - 1) : (byte)(value == 1 ? 2 : 3);
                SetRegister(temp);
            }
            else
            {

                byte temp = XAIDeBand ? (byte)(value == 3 ? 1 : 0) : (byte)(value == 1 ? 3 : 1);
                SetRegister(temp);
            }
        }

        /// <summary>
        /// Writes val into bits 1..0 of group 0's R, G and B words; V is left alone. When no list
        /// is held, it returns before changing anything.
        /// </summary>
        private void SetRegister(byte val)
        {
            if (_registerList == null)
                return;

            // Written to the field, not the property. LowAshUniformityImproved1's setter therefore
            // does not run: it neither sends a Vdd notification nor recomputes the enable flags.
            // Only the page is told of the change.
            _LowAshUniformityImproved1 = (byte)(val + 1);
            RaisePropertyChanged(() => LowAshUniformityImproved1);
            _registerList[0].R = UIntOperation.SetBitsValue(_registerList[0].R, 1, 0, val);
            _registerList[0].G = UIntOperation.SetBitsValue(_registerList[0].G, 1, 0, val);
            _registerList[0].B = UIntOperation.SetBitsValue(_registerList[0].B, 1, 0, val);
        }

        private byte _LowAshUniformityImproved1;
        /// <summary>
        /// Shows group 0's two-bit field plus one, so 1..4 on screen stand for 0..3 in the bits.
        /// The notification subtracts the one again; choosing 3, for example, sends 2 for bits 1..0
        /// of group 0 on the Vdd channel.
        /// </summary>
        public byte LowAshUniformityImproved1
        {
            get
            {
                return _LowAshUniformityImproved1;
            }
            set
            {
                if (value == _LowAshUniformityImproved1)
                    return;

                _LowAshUniformityImproved1 = value;
                UCPropertyNotifyModel uCPropertyNotifyModel = new UCPropertyNotifyModel()
                {
                    Index = 0,
                    RGBType = RGBType.Vdd,
                    StartBitIndex = 1,
                    EndBitIndex = 0,
                    Value = (int)value - 1
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { uCPropertyNotifyModel });
                RaisePropertyChanged(() => LowAshUniformityImproved1);

                // Recomputed after the host has been told. It reads group 0's R word, which this
                // setter does not change itself.
                UpdateXAIBandControlStatu();
            }
        }

        /// <summary>
        /// Starts enabled. It is cleared while either band switch is on.
        /// </summary>
        private bool _lowAshUniformityImprovedEn = true;
        public bool LowAshUniformityImprovedEn
        {
            get
            {
                return _lowAshUniformityImprovedEn;
            }
            set
            {
                if (value == _lowAshUniformityImprovedEn)
                    return;

                _lowAshUniformityImprovedEn = value;
                RaisePropertyChanged(() => LowAshUniformityImprovedEn);
            }
        }


        #region Page 2 扫描工作过程配置
        /// <summary>
        /// Five-bit field of group 1, 0..31, reported on the Scanning channel.
        /// </summary>
        private byte _tallextragclk;
        public byte Tallextragclk
        {
            get => _tallextragclk;
            set
            {
                if (value == _tallextragclk)
                    return;

                _tallextragclk = value;

                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 1,
                        RGBType = RGBType.Scanning,
                        StartBitIndex =14,
                        EndBitIndex = 10,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);

                RaisePropertyChanged(() => Tallextragclk);
            }
        }

        /// <summary>
        /// Group 11, bits 14..10 of the red word. The G and B versions below differ only in the
        /// channel they report.
        /// </summary>
        private byte _textragclkdummyR;
        public byte TextragclkdummyR
        {
            get => _textragclkdummyR;
            set
            {
                if (value == _textragclkdummyR)
                    return;

                _textragclkdummyR = value;

                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 11,
                        RGBType = RGBType.Red,
                        StartBitIndex =14,
                        EndBitIndex = 10,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => TextragclkdummyR);
            }
        }

        private byte _textragclkdummyG;
        public byte TextragclkdummyG
        {
            get => _textragclkdummyG;
            set
            {
                if (value == _textragclkdummyG)
                    return;

                _textragclkdummyG = value;

                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 11,
                        RGBType = RGBType.Green,
                        StartBitIndex =14,
                        EndBitIndex = 10,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => TextragclkdummyG);
            }
        }

        private byte _textragclkdummyB;
        public byte TextragclkdummyB
        {
            get => _textragclkdummyB;
            set
            {
                if (value == _textragclkdummyB)
                    return;

                _textragclkdummyB = value;

                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 11,
                        RGBType = RGBType.Blue,
                        StartBitIndex =14,
                        EndBitIndex = 10,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => TextragclkdummyB);
            }
        }

        /// <summary>
        /// Ten-bit field of group 1, 0..1023.
        /// </summary>
        private ushort _tdeadtime;
        public ushort Tdeadtime
        {
            get => _tdeadtime;
            set
            {
                // Computed before the equality check, so reassigning the same value still
                // refreshes the nanosecond text, for instance after the card's clock parameters
                // change. The field value plus 16 is what gets converted.
                Tdead = CaclTdead(value + 16);
                if (value == _tdeadtime)
                    return;

                _tdeadtime = value;

                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>();
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 1,
                    RGBType = RGBType.Scanning,
                    StartBitIndex = 9,
                    EndBitIndex = 0,
                    Value = value
                });

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => Tdeadtime);
            }
        }

        /// <summary>
        /// Display text only; it is never sent to the host.
        /// </summary>
        private string _tdead;
        public string Tdead
        {
            get => _tdead;
            set
            {
                if (value == _tdead)
                    return;

                _tdead = value;
                RaisePropertyChanged(() => Tdead);
            }
        }

        /// <summary>
        /// Converts a count to nanosecond text. The divisor is GclkFreqM / (GclkFreqN × GclkFreqG ×
        /// GclkFreqDIV), and the result is count / divisor × 8 × DclkUnitCycle, rounded to a whole
        /// number. Example with M = 100, N = G = DIV = 1 and DclkUnitCycle = 10: a count of 116
        /// gives 116 / 100 × 80 = 92.8, shown as (93ns).
        /// </summary>
        private static string CaclTdead(int value)
        {
            var card = CommonConstValue.Instance.ReceiverCardInstance;
            float valueCalc = card.ConstData.CapabilityParam.GclkFreqM * 1f / (card.ConstData.CapabilityParam.GclkFreqN * card.ConstData.CapabilityParam.GclkFreqG * card.ConstData.CapabilityParam.GclkFreqDIV);

            // Math.Round with zero digits uses round-half-to-even, so an exact 92.5 becomes 92 and
            // 93.5 becomes 94.
            double tdead = Math.Round(value / valueCalc * 8d * card.ConstData.CapabilityParam.DclkUnitCycle, 0);
            return string.Format("({0}ns)", tdead);
        }
        #endregion

        #region Page 3 坏死点相关
        /// <summary>
        /// Bit 11 of group 2. ValidateFrameRate flips this switch when its check fails, which sends
        /// the inverted bit through this setter too.
        /// </summary>
        private bool _enableToRemoveBadPoints;
        public bool EnableToRemoveBadPoints
        {
            get => _enableToRemoveBadPoints;
            set
            {
                if (value == _enableToRemoveBadPoints)
                    return;
                _enableToRemoveBadPoints = value;

                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>();
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 2,
                    RGBType = RGBType.Scanning,
                    StartBitIndex = 11,
                    EndBitIndex = 11,
                    Value = value ? 1 : 0
                });

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => EnableToRemoveBadPoints);
            }
        }

        /// <summary>
        /// Bit 15 of group 5, reported on the Scanning channel. It starts false.
        /// </summary>
        private bool _resetSetting = false;
        public bool ResetSetting
        {
            get => _resetSetting;
            set
            {
                if (value == _resetSetting)
                    return;
                _resetSetting = value;

                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 5,
                        RGBType = RGBType.Scanning,
                        StartBitIndex = 15,
                        EndBitIndex = 15,
                        Value = value ? 1 : 0
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => ResetSetting);
            }
        }

        /// <summary>
        /// Eight-bit field of group 2, 0..255.
        /// </summary>
        private byte _Tdummytime;
        public byte Tdummytime
        {
            get => _Tdummytime;
            set
            {
                // Like Tdeadtime, computed before the equality check and with 16 added, but the
                // text goes to Tdeadtimse.
                Tdeadtimse = CaclTdead(value + 16);
                if (value == _Tdummytime)
                    return;

                _Tdummytime = value;

                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 2,
                        RGBType = RGBType.Scanning,
                        StartBitIndex = 7,
                        EndBitIndex = 0,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => Tdummytime);
            }
        }

        private string _tdeadtimse;
        public string Tdeadtimse
        {
            get => _tdeadtimse;
            set
            {
                if (value == _tdeadtimse)
                    return;

                _tdeadtimse = value;
                RaisePropertyChanged(() => Tdeadtimse);
            }
        }

        /// <summary>
        /// Group 7, bits 7..0.
        /// </summary>
        private byte _Tvsyncdeadtime;
        public byte Tvsyncdeadtime
        {
            get => _Tvsyncdeadtime;
            set
            {
                // Converted without the 16 offset. With the divisor and cycle values from
                // CaclTdead's example, 100 gives (80ns).
                TbegainTimes = CaclTdead(value);
                if (value == _Tvsyncdeadtime)
                    return;

                _Tvsyncdeadtime = value;

                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>();
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 7,
                    RGBType = RGBType.Scanning,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = value
                });

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => Tvsyncdeadtime);
            }
        }

        private string _tbegainTimes;
        public string TbegainTimes
        {
            get => _tbegainTimes;
            set
            {
                if (value == _tbegainTimes)
                    return;

                _tbegainTimes = value;
                RaisePropertyChanged(() => TbegainTimes);
            }
        }

        /// <summary>
        /// Writes the same five-bit value to two fields of group 9's red word, bits 14..10 and bits
        /// 4..0, in one callback. The G and B setters do the same for their channels.
        /// </summary>
        private byte _DarkblockoR;
        public byte DarkblockoR
        {
            get => _DarkblockoR;
            set
            {
                if (value == _DarkblockoR)
                    return;

                _DarkblockoR = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 9,
                        RGBType = RGBType.Red,
                        StartBitIndex = 14,
                        EndBitIndex = 10,
                        Value = value
                    },
                    new UCPropertyNotifyModel
                    {
                        Index = 9,
                        RGBType = RGBType.Red,
                        StartBitIndex = 4,
                        EndBitIndex = 0,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => DarkblockoR);
            }
        }

        private byte _DarkblockoG;
        public byte DarkblockoG
        {
            get => _DarkblockoG;
            set
            {
                if (value == _DarkblockoG)
                    return;

                _DarkblockoG = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 9,
                        RGBType = RGBType.Green,
                        StartBitIndex = 14,
                        EndBitIndex = 10,
                        Value = value
                    },
                    new UCPropertyNotifyModel
                    {
                        Index = 9,
                        RGBType = RGBType.Green,
                        StartBitIndex = 4,
                        EndBitIndex = 0,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => DarkblockoG);
            }
        }

        private byte _DarkblockoB;
        public byte DarkblockoB
        {
            get => _DarkblockoB;
            set
            {
                if (value == _DarkblockoB)
                    return;

                _DarkblockoB = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 9,
                        RGBType = RGBType.Blue,
                        StartBitIndex = 14,
                        EndBitIndex = 10,
                        Value = value
                    },
                    new UCPropertyNotifyModel
                    {
                        Index = 9,
                        RGBType = RGBType.Blue,
                        StartBitIndex = 4,
                        EndBitIndex = 0,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => DarkblockoB);
            }
        }

        /// <summary>
        /// Group 9, bits 9..5 for each channel.
        /// </summary>
        private byte _DarkblockoTwoR;
        public byte DarkblockoTwoR
        {
            get => _DarkblockoTwoR;
            set
            {
                if (value == _DarkblockoTwoR)
                    return;

                _DarkblockoTwoR = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 9,
                        RGBType = RGBType.Red,
                        StartBitIndex = 9,
                        EndBitIndex = 5,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => DarkblockoTwoR);
            }
        }

        private byte _DarkblockoTwoG;
        public byte DarkblockoTwoG
        {
            get => _DarkblockoTwoG;
            set
            {
                if (value == _DarkblockoTwoG)
                    return;

                _DarkblockoTwoG = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 9,
                        RGBType = RGBType.Green,
                        StartBitIndex = 9,
                        EndBitIndex = 5,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => DarkblockoTwoG);
            }
        }

        private byte _DarkblockoTwoB;
        public byte DarkblockoTwoB
        {
            get => _DarkblockoTwoB;
            set
            {
                if (value == _DarkblockoTwoB)
                    return;

                _DarkblockoTwoB = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 9,
                        RGBType = RGBType.Blue,
                        StartBitIndex = 9,
                        EndBitIndex = 5,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => DarkblockoTwoB);
            }
        }

        /// <summary>
        /// Group 10, bits 14..10 for each channel. It is held as an int, although the decoder feeds
        /// it byte values.
        /// </summary>
        private int theFirstScanDarkCompensationR;
        public int TheFirstScanDarkCompensationR
        {
            get
            {
                return theFirstScanDarkCompensationR;
            }
            set
            {
                if (value == theFirstScanDarkCompensationR)
                    return;

                theFirstScanDarkCompensationR = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 10,
                        RGBType = RGBType.Red,
                        StartBitIndex = 14,
                        EndBitIndex = 10,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => TheFirstScanDarkCompensationR);
            }
        }

        private int theFirstScanDarkCompensationG;
        public int TheFirstScanDarkCompensationG
        {
            get
            {
                return theFirstScanDarkCompensationG;
            }
            set
            {
                if (value == theFirstScanDarkCompensationG)
                    return;

                theFirstScanDarkCompensationG = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 10,
                        RGBType = RGBType.Green,
                        StartBitIndex = 14,
                        EndBitIndex = 10,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => TheFirstScanDarkCompensationG);
            }
        }

        private int theFirstScanDarkCompensationB;
        public int TheFirstScanDarkCompensationB
        {
            get
            {
                return theFirstScanDarkCompensationB;
            }
            set
            {
                if (value == theFirstScanDarkCompensationB)
                    return;

                theFirstScanDarkCompensationB = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 10,
                        RGBType = RGBType.Blue,
                        StartBitIndex = 14,
                        EndBitIndex = 10,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => TheFirstScanDarkCompensationB);
            }
        }

        /// <summary>
        /// Group 10, bits 9..5 for each channel.
        /// </summary>
        private int refreshFanCheckUp1R;
        public int RefreshFanCheckUp1R
        {
            get
            {
                return refreshFanCheckUp1R;
            }
            set
            {
                if (value == refreshFanCheckUp1R)
                    return;

                refreshFanCheckUp1R = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>();
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 10,
                    RGBType = RGBType.Red,
                    StartBitIndex = 9,
                    EndBitIndex = 5,
                    Value = value
                });

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => RefreshFanCheckUp1R);
            }
        }

        private int refreshFanCheckUp1G;
        public int RefreshFanCheckUp1G
        {
            get
            {
                return refreshFanCheckUp1G;
            }
            set
            {
                if (value == refreshFanCheckUp1G)
                    return;

                refreshFanCheckUp1G = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>();
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 10,
                    RGBType = RGBType.Green,
                    StartBitIndex = 9,
                    EndBitIndex = 5,
                    Value = value
                });

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => RefreshFanCheckUp1G);
            }
        }

        private int refreshFanCheckUp1B;
        public int RefreshFanCheckUp1B
        {
            get
            {
                return refreshFanCheckUp1B;
            }
            set
            {
                if (value == refreshFanCheckUp1B)
                    return;

                refreshFanCheckUp1B = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>();
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 10,
                    RGBType = RGBType.Blue,
                    StartBitIndex = 9,
                    EndBitIndex = 5,
                    Value = value
                });

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => RefreshFanCheckUp1B);
            }
        }

        /// <summary>
        /// Group 10, bits 4..0 for each channel.
        /// </summary>
        private int conditionTextR;
        public int ConditionTextR
        {
            get
            {
                return conditionTextR;
            }
            set
            {
                if (value == conditionTextR)
                    return;

                conditionTextR = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 10,
                        RGBType = RGBType.Red,
                        StartBitIndex = 4,
                        EndBitIndex = 0,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => ConditionTextR);
            }
        }

        private int conditionTextG;
        public int ConditionTextG
        {
            get
            {
                return conditionTextG;
            }
            set
            {
                if (value == conditionTextG)
                    return;

                conditionTextG = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 10,
                        RGBType = RGBType.Green,
                        StartBitIndex = 4,
                        EndBitIndex = 0,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => ConditionTextG);
            }
        }

        private int conditionTextB;
        public int ConditionTextB
        {
            get
            {
                return conditionTextB;
            }
            set
            {
                if (value == conditionTextB)
                    return;

                conditionTextB = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 10,
                        RGBType = RGBType.Blue,
                        StartBitIndex = 4,
                        EndBitIndex = 0,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => ConditionTextB);
            }
        }

        /// <summary>
        /// Group 10, bit 15 of each colour word. Bit 15 of the same group on the Vdd channel
        /// belongs to XdeBand.
        /// </summary>
        private bool _conditionTextEnR;
        public bool ConditionTextEnR
        {
            get
            {
                return _conditionTextEnR;
            }
            set
            {
                if (value == _conditionTextEnR)
                    return;
                _conditionTextEnR = value;

                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>();
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 10,
                    RGBType = RGBType.Red,
                    StartBitIndex = 15,
                    EndBitIndex = 15,
                    Value = value ? 1 : 0
                });

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => ConditionTextEnR);
            }
        }
        private bool _conditionTextEnG;
        public bool ConditionTextEnG
        {
            get
            {
                return _conditionTextEnG;
            }
            set
            {
                if (value == _conditionTextEnG)
                    return;

                _conditionTextEnG = value;

                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>();
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 10,
                    RGBType = RGBType.Green,
                    StartBitIndex = 15,
                    EndBitIndex = 15,
                    Value = value ? 1 : 0
                });

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => ConditionTextEnG);
            }
        }
        private bool _conditionTextEnB;
        public bool ConditionTextEnB
        {
            get
            {
                return _conditionTextEnB;
            }
            set
            {
                if (value == _conditionTextEnB)
                    return;
                _conditionTextEnB = value;

                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>();
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 10,
                    RGBType = RGBType.Blue,
                    StartBitIndex = 15,
                    EndBitIndex = 15,
                    Value = value ? 1 : 0
                });

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => ConditionTextEnB);
            }
        }

        /// <summary>
        /// Bits 1..0 of group 0's R word, reported on the Scanning channel.
        /// </summary>
        private byte _protectionSetting1R;
        /// <summary>
        /// low-ash-uniformity-improved-R
        /// </summary>
        public byte ProtectionSetting1R
        {
            get => _protectionSetting1R;
            set
            {
                if (value == _protectionSetting1R)
                    return;

                _protectionSetting1R = value;

                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>();
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 0,
                    RGBType = RGBType.Scanning,
                    StartBitIndex = 1,
                    EndBitIndex = 0,
                    Value = value
                });

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => ProtectionSetting1R);

                // Recomputes the band enable flags after the host has been told about the new
                // bits. Like the band setters, it needs the stored list.
                UpdateXAIBandControlStatu();
            }
        }

        /// <summary>
        /// Same bits 1..0 of group 0, on the green channel. Unlike the red version, it leaves the
        /// band enable flags alone.
        /// </summary>
        private byte _protectionSetting1G;
        public byte ProtectionSetting1G
        {
            get => _protectionSetting1G;
            set
            {
                if (value == _protectionSetting1G)
                    return;

                _protectionSetting1G = value;

                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>();
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 0,
                    RGBType = RGBType.Green,
                    StartBitIndex = 1,
                    EndBitIndex = 0,
                    Value = value
                });

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => ProtectionSetting1G);
            }
        }

        private byte _protectionSetting1B;
        public byte ProtectionSetting1B
        {
            get => _protectionSetting1B;
            set
            {
                if (value == _protectionSetting1B)
                    return;

                _protectionSetting1B = value;

                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>();
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 0,
                    RGBType = RGBType.Blue,
                    StartBitIndex = 1,
                    EndBitIndex = 0,
                    Value = value
                });

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => ProtectionSetting1B);
            }
        }

        /// <summary>
        /// Group 11, bit 5 for each channel.
        /// </summary>
        private bool _rScanModeR;
        public bool RScanModeR
        {
            get
            {
                return _rScanModeR;
            }
            set
            {
                if (value == _rScanModeR)
                    return;

                _rScanModeR = value;

                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>();
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 11,
                    RGBType = RGBType.Red,
                    StartBitIndex = 5,
                    EndBitIndex = 5,
                    Value = value ? 1 : 0
                });

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => RScanModeR);
            }
        }

        private bool _rScanModeG;
        public bool RScanModeG
        {
            get
            {
                return _rScanModeG;
            }
            set
            {
                if (value == _rScanModeG)
                    return;

                _rScanModeG = value;

                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>();
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 11,
                    RGBType = RGBType.Green,
                    StartBitIndex = 5,
                    EndBitIndex = 5,
                    Value = value ? 1 : 0
                });

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => RScanModeG);
            }
        }

        private bool _rScanModeB;
        public bool RScanModeB
        {
            get
            {
                return _rScanModeB;
            }
            set
            {
                if (value == _rScanModeB)
                    return;

                _rScanModeB = value;

                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>();
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 11,
                    RGBType = RGBType.Blue,
                    StartBitIndex = 5,
                    EndBitIndex = 5,
                    Value = value ? 1 : 0
                });

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => RScanModeB);
            }
        }

        /// <summary>
        /// Group 9, bit 15 for each channel.
        /// </summary>
        private bool  _blackOptimizeR;
        public bool BlackOptimizeR
        {
            get
            {
                return _blackOptimizeR;
            }
            set
            {
                if (value == _blackOptimizeR)
                    return;

                _blackOptimizeR = value;

                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>();
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 9,
                    RGBType = RGBType.Red,
                    StartBitIndex = 15,
                    EndBitIndex = 15,
                    Value = value ? 1 : 0
                });

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => BlackOptimizeR);
            }
        }

        private bool _blackOptimizeG;
        public bool BlackOptimizeG
        {
            get
            {
                return _blackOptimizeG;
            }
            set
            {
                if (value == _blackOptimizeG)
                    return;

                _blackOptimizeG = value;

                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>();
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 9,
                    RGBType = RGBType.Green,
                    StartBitIndex = 15,
                    EndBitIndex = 15,
                    Value = value ? 1 : 0
                });

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => BlackOptimizeG);
            }
        }
        private bool _blackOptimizeB;
        public bool BlackOptimizeB
        {
            get
            {
                return _blackOptimizeB;
            }
            set
            {
                if (value == _blackOptimizeB)
                    return;

                _blackOptimizeB = value;

                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>();
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 9,
                    RGBType = RGBType.Blue,
                    StartBitIndex = 15,
                    EndBitIndex = 15,
                    Value = value ? 1 : 0
                });

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => BlackOptimizeB);
            }
        }

        /// <summary>
        /// Group 11, bits 9..8, reported on the Scanning channel.
        /// </summary>
        private byte _protectionSettingR;
        public byte ProtectionSettingR
        {
            get => _protectionSettingR;
            set
            {
                if (value == _protectionSettingR)
                    return;

                _protectionSettingR = value;

                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>();
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 11,
                    RGBType = RGBType.Scanning,
                    StartBitIndex = 9,
                    EndBitIndex = 8,
                    Value = value
                });

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => ProtectionSettingR);
            }
        }

        /// <summary>
        /// Group 11, bit 6 for each channel.
        /// </summary>
        private bool _rScanMode2R;
        public bool RScanMode2R
        {
            get
            {
                return _rScanMode2R;
            }
            set
            {
                if (value == _rScanMode2R)
                    return;

                _rScanMode2R = value;

                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>();
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 11,
                    RGBType = RGBType.Red,
                    StartBitIndex = 6,
                    EndBitIndex = 6,
                    Value = value ? 1 : 0
                });

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => RScanMode2R);
            }
        }

        private bool _rScanMode2G;
        public bool RScanMode2G
        {
            get
            {
                return _rScanMode2G;
            }
            set
            {
                if (value == _rScanMode2G)
                    return;

                _rScanMode2G = value;

                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>();
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 11,
                    RGBType = RGBType.Green,
                    StartBitIndex = 6,
                    EndBitIndex = 6,
                    Value = value ? 1 : 0
                });

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => RScanMode2G);
            }
        }

        private bool _rScanMode2B;
        public bool RScanMode2B
        {
            get
            {
                return _rScanMode2B;
            }
            set
            {
                if (value == _rScanMode2B)
                    return;

                _rScanMode2B = value;

                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>();
                propertyNotifyModels.Add(new UCPropertyNotifyModel
                {
                    Index = 11,
                    RGBType = RGBType.Blue,
                    StartBitIndex = 6,
                    EndBitIndex = 6,
                    Value = value ? 1 : 0
                });

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => RScanMode2B);
            }
        }

        /// <summary>
        /// Group 11, bits 4..0 for each channel.
        /// </summary>
        private int refreshFanCheckUp2R;
        public int RefreshFanCheckUp2R
        {
            get
            {
                return refreshFanCheckUp2R;
            }
            set
            {
                if (value == refreshFanCheckUp2R)
                    return;

                refreshFanCheckUp2R = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 11,
                        RGBType = RGBType.Red,
                        StartBitIndex = 4,
                        EndBitIndex = 0,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => RefreshFanCheckUp2R);
            }
        }

        private int refreshFanCheckUp2G;
        public int RefreshFanCheckUp2G
        {
            get
            {
                return refreshFanCheckUp2G;
            }
            set
            {
                if (value == refreshFanCheckUp2G)
                    return;

                refreshFanCheckUp2G = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 11,
                        RGBType = RGBType.Green,
                        StartBitIndex = 4,
                        EndBitIndex = 0,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => RefreshFanCheckUp2G);
            }
        }

        private int refreshFanCheckUp2B;
        public int RefreshFanCheckUp2B
        {
            get
            {
                return refreshFanCheckUp2B;
            }
            set
            {
                if (value == refreshFanCheckUp2B)
                    return;

                refreshFanCheckUp2B = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 11,
                        RGBType = RGBType.Blue,
                        StartBitIndex = 4,
                        EndBitIndex = 0,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => RefreshFanCheckUp2B);
            }
        }

        /// <summary>
        /// Upper limit for the Textragclkdummy3 fields, set from the card on every
        /// SetUCPropertyValue call. Its setter raises a change on each assignment and sends nothing
        /// to the host.
        /// </summary>
        private int _maxCoupling;


        public int MaxCoupling
        {
            get { return _maxCoupling; }
            set
            {
                _maxCoupling = value;
                RaisePropertyChanged(() => MaxCoupling);
            }
        }

        /// <summary>
        /// Group 12, bits 11..0 for each channel, capped at MaxCoupling.
        /// </summary>
        private ushort _textragclkdummy3R;
        public ushort Textragclkdummy3R
        {
            get => _textragclkdummy3R;
            set
            {
                if (value == _textragclkdummy3R)
                    return;
                // The clamp runs after the equality check, so the clamped value is what is stored
                // and reported. With MaxCoupling 1000, entering 1500 stores and sends 1000, and
                // the page rereads 1000.
                if (value > MaxCoupling) value = (ushort)MaxCoupling;
                _textragclkdummy3R = value;

                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 12,
                        RGBType = RGBType.Red,
                        StartBitIndex =11,
                        EndBitIndex = 0,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => Textragclkdummy3R);
            }
        }

        private ushort _textragclkdummy3G;
        public ushort Textragclkdummy3G
        {
            get => _textragclkdummy3G;
            set
            {
                if (value == _textragclkdummy3G)
                    return;
                // Compares with the field rather than the property; both hold the same number.
                if (value > _maxCoupling) value = (ushort)MaxCoupling;
                _textragclkdummy3G = value;

                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 12,
                        RGBType = RGBType.Green,
                        StartBitIndex =11,
                        EndBitIndex = 0,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => Textragclkdummy3G);
            }
        }

        private ushort _textragclkdummy3B;
        public ushort Textragclkdummy3B
        {
            get => _textragclkdummy3B;
            set
            {
                if (value == _textragclkdummy3B)
                    return;
                if (value > _maxCoupling) value = (ushort)MaxCoupling;
                _textragclkdummy3B = value;

                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 12,
                        RGBType = RGBType.Blue,
                        StartBitIndex =11,
                        EndBitIndex = 0,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => Textragclkdummy3B);
            }
        }

        /// <summary>
        /// Group 13, bits 15..12 for each channel, 0..15.
        /// </summary>
        private int refreshFanCheckFirstR;
        public int RefreshFanCheckFirstR
        {
            get
            {
                return refreshFanCheckFirstR;
            }
            set
            {
                if (value == refreshFanCheckFirstR)
                    return;

                refreshFanCheckFirstR = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 13,
                        RGBType = RGBType.Red,
                        StartBitIndex = 15,
                        EndBitIndex = 12,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => RefreshFanCheckFirstR);
            }
        }

        private int refreshFanCheckFirstG;
        public int RefreshFanCheckFirstG
        {
            get
            {
                return refreshFanCheckFirstG;
            }
            set
            {
                if (value == refreshFanCheckFirstG)
                    return;

                refreshFanCheckFirstG = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 13,
                        RGBType = RGBType.Green,
                        StartBitIndex = 15,
                        EndBitIndex = 12,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => RefreshFanCheckFirstG);
            }
        }

        private int refreshFanCheckFirstB;
        public int RefreshFanCheckFirstB
        {
            get
            {
                return refreshFanCheckFirstB;
            }
            set
            {
                if (value == refreshFanCheckFirstB)
                    return;

                refreshFanCheckFirstB = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 13,
                        RGBType = RGBType.Blue,
                        StartBitIndex = 15,
                        EndBitIndex = 12,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => RefreshFanCheckFirstB);
            }
        }

        /// <summary>
        /// Group 14, bit 13 for each channel.
        /// </summary>
        private int _VDDR;
        public int VDDR
        {
            get
            {
                return _VDDR;
            }
            set
            {
                if (value == _VDDR)
                    return;

                _VDDR = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 14,
                        RGBType = RGBType.Red,
                        StartBitIndex = 13,
                        EndBitIndex = 13,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => VDDR);
            }
        }

        private int _VDDG;
        public int VDDG
        {
            get
            {
                return _VDDG;
            }
            set
            {
                if (value == _VDDG)
                    return;

                _VDDG = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 14,
                        RGBType = RGBType.Green,
                        StartBitIndex = 13,
                        EndBitIndex = 13,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => VDDG);
            }
        }

        private int _VDDB;
        public int VDDB
        {
            get
            {
                return _VDDB;
            }
            set
            {
                if (value == _VDDB)
                    return;

                _VDDB = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 14,
                        RGBType = RGBType.Blue,
                        StartBitIndex = 13,
                        EndBitIndex = 13,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => VDDB);
            }
        }

        /// <summary>
        /// Eight-bit gain code of group 16's red word, bits 7..0. The stored code never falls in
        /// 128..169, and every accepted change also recomputes VrextR and, through it, GainR.
        /// </summary>
        private byte _rCurrentGain;
        public byte RCurrentGain
        {
            get => _rCurrentGain;
            set
            {
                if (value == _rCurrentGain)
                    return;



                // Codes outside 128..169 are stored and sent as given, and VrextR follows from
                // them.
                if (value < 128 || value > 169)
                {
                    _rCurrentGain = value;

                    List<UCPropertyNotifyModel> propertyNotifyModels1 = new List<UCPropertyNotifyModel>{new UCPropertyNotifyModel
                            {
                                Index = 16,
                                RGBType = RGBType.Red,
                                StartBitIndex = 7,
                                EndBitIndex = 0,
                                Value = value
                            }
                        };
                    // VrextR is assigned after the field, so its setter computes GainR from this
                    // new code rather than the previous one.
                    VrextR = UpdateGainVrext(value);
                    UCPropertyNotify?.Invoke(propertyNotifyModels1);
                }
                else
                {
                    // Codes inside 128..169 are never stored. Stepping up from below jumps 42
                    // higher, and stepping down from above jumps 42 lower. For example, stored 127
                    // with 128 entered stores and sends 170; stored 170 with 169 entered stores
                    // and sends 127.
                    if (value > _rCurrentGain)
                    {
                        _rCurrentGain = (byte)(value + 42);

                        List<UCPropertyNotifyModel> propertyNotifyModels1 = new List<UCPropertyNotifyModel>{new UCPropertyNotifyModel
                            {
                                Index = 16,
                                RGBType = RGBType.Red,
                                StartBitIndex = 7,
                                EndBitIndex = 0,
                                Value = value + 42
                            }
                        };
                        VrextR = UpdateGainVrext((byte)(value + 42));
                        UCPropertyNotify?.Invoke(propertyNotifyModels1);
                    }
                    else
                    {
                        _rCurrentGain = (byte)(value - 42);

                        List<UCPropertyNotifyModel> propertyNotifyModels1 = new List<UCPropertyNotifyModel>
                        {
                            new UCPropertyNotifyModel
                            {
                                Index = 16,
                                RGBType = RGBType.Red,
                                StartBitIndex = 7,
                                EndBitIndex = 0,
                                Value = value - 42
                            }
                        };
                        VrextR = UpdateGainVrext((byte)(value - 42));
                        UCPropertyNotify?.Invoke(propertyNotifyModels1);
                    }

                }
                // The page rereads the property, so it shows the shifted code rather than the one
                // typed.
                RaisePropertyChanged(() => RCurrentGain);
            }
        }

        private byte _gCurrentGain;
        public byte GCurrentGain
        {
            get => _gCurrentGain;
            set
            {
                if (value == _gCurrentGain)
                    return;
                // Same band rule as RCurrentGain, applied to the green code and VrextG.
                if (value < 128 || value > 169)
                {
                    _gCurrentGain = value;

                    List<UCPropertyNotifyModel> propertyNotifyModels1 = new List<UCPropertyNotifyModel>{new UCPropertyNotifyModel
                            {
                                Index = 16,
                                RGBType = RGBType.Green,
                                StartBitIndex = 7,
                                EndBitIndex = 0,
                                Value = value
                            }
                        };
                    VrextG = UpdateGainVrext(value);
                    UCPropertyNotify?.Invoke(propertyNotifyModels1);
                }

                else
                {
                    if (value > _gCurrentGain)
                    {
                        _gCurrentGain = (byte)(value + 42);

                        List<UCPropertyNotifyModel> propertyNotifyModels1 = new List<UCPropertyNotifyModel>{new UCPropertyNotifyModel
                            {
                                Index = 16,
                                RGBType = RGBType.Green,
                                StartBitIndex = 7,
                                EndBitIndex = 0,
                                Value = value + 42
                            }
                        };
                        VrextG = UpdateGainVrext((byte)(value + 42));
                        UCPropertyNotify?.Invoke(propertyNotifyModels1);
                    }
                    else
                    {
                        _gCurrentGain = (byte)(value - 42);

                        List<UCPropertyNotifyModel> propertyNotifyModels1 = new List<UCPropertyNotifyModel>
                        {
                            new UCPropertyNotifyModel
                            {
                                Index = 16,
                                RGBType = RGBType.Green,
                                StartBitIndex = 7,
                                EndBitIndex = 0,
                                Value = value - 42
                            }
                        };
                        VrextG = UpdateGainVrext((byte)(value - 42));
                        UCPropertyNotify?.Invoke(propertyNotifyModels1);
                    }
                }
                RaisePropertyChanged(() => GCurrentGain);
            }
        }

        private byte _bCurrentGain;
        public byte BCurrentGain
        {
            get => _bCurrentGain;
            set
            {
                if (value == _bCurrentGain)
                    return;
                // Same band rule as RCurrentGain, applied to the blue code and VrextB.
                if (value < 128 || value > 169)
                {
                    _bCurrentGain = value;

                    List<UCPropertyNotifyModel> propertyNotifyModels1 = new List<UCPropertyNotifyModel>{new UCPropertyNotifyModel
                            {
                                Index = 16,
                                RGBType = RGBType.Blue,
                                StartBitIndex = 7,
                                EndBitIndex = 0,
                                Value = value
                            }
                        };
                    VrextB = UpdateGainVrext(value);
                    UCPropertyNotify?.Invoke(propertyNotifyModels1);
                }
                else
                {
                    if (value > _bCurrentGain)
                    {
                        _bCurrentGain = (byte)(value + 42);

                        List<UCPropertyNotifyModel> propertyNotifyModels1 = new List<UCPropertyNotifyModel>{new UCPropertyNotifyModel
                            {
                                Index = 16,
                                RGBType = RGBType.Blue,
                                StartBitIndex = 7,
                                EndBitIndex = 0,
                                Value = value + 42
                            }
                        };
                        VrextB = UpdateGainVrext((byte)(value + 42));
                        UCPropertyNotify?.Invoke(propertyNotifyModels1);
                    }
                    else
                    {
                        _bCurrentGain = (byte)(value - 42);

                        List<UCPropertyNotifyModel> propertyNotifyModels1 = new List<UCPropertyNotifyModel>
                        {
                            new UCPropertyNotifyModel
                            {
                                Index = 16,
                                RGBType = RGBType.Blue,
                                StartBitIndex = 7,
                                EndBitIndex = 0,
                                Value = value - 42
                            }
                        };
                        VrextB = UpdateGainVrext((byte)(value - 42));
                        UCPropertyNotify?.Invoke(propertyNotifyModels1);
                    }
                }
                RaisePropertyChanged(() => BCurrentGain);
            }
        }

        /// <summary>
        /// Voltage derived from the red gain code by UpdateGainVrext and rounded to two places. It
        /// is shown as text in VrextRstr.
        /// </summary>
        private double _vrextR;
        public double VrextR
        {
            get => _vrextR;
            set
            {
                // Differences under 1e-6 count as no change, and the setter then leaves GainR and
                // VrextRstr as they are, unless the gain code's multiplier changes GainR.
                if (IsEqual(value, VrextR) && GainR == UpdateIout(RCurrentGain, value, _resistanceR))
                    return;
                _vrextR = value;
                // Uses the gain code already stored and the red resistance, so GainR reflects
                // whichever of the three inputs changed last.
                GainR = UpdateIout(RCurrentGain, value, _resistanceR);
                VrextRstr = string.Format("{0} volt", _vrextR);
                RaisePropertyChanged(() => VrextR);
            }
        }

        /// <summary>
        /// Display text such as "1.46 volt". The number is formatted with the current culture.
        /// </summary>
        private string vrextRstr;

        public string VrextRstr
        {
            get { return vrextRstr; }
            set
            {
                vrextRstr = value;
                RaisePropertyChanged(() => VrextRstr);
            }
        }

        private double _vrextG;
        public double VrextG
        {
            get => _vrextG;
            set
            {
                // Same guard as the red channel, using green's gain code and resistance.
                if (IsEqual(value, VrextG) && GainG == UpdateIout(GCurrentGain, value, _resistanceG))
                    return;

                _vrextG = value;
                GainG = UpdateIout(GCurrentGain, value, _resistanceG);
                VrextGstr = string.Format("{0} volt", _vrextG);
                RaisePropertyChanged(() => VrextG);
            }
        }

        private string vrextGstr;

        public string VrextGstr
        {
            get { return vrextGstr; }
            set
            {
                vrextGstr = value;
                RaisePropertyChanged(() => VrextGstr);
            }
        }

        private double _vrextB;
        public double VrextB
        {
            get => _vrextB;
            set
            {
                // Same guard as the red channel, using blue's gain code and resistance.
                if (IsEqual(value, VrextB) && GainB == UpdateIout(BCurrentGain, value, _resistanceB))
                    return;

                _vrextB = value;
                GainB = UpdateIout(BCurrentGain, value, _resistanceB);
                VrextBstr = string.Format("{0} volt", _vrextB);
                RaisePropertyChanged(() => VrextB);
            }
        }

        private string vrextBstr;

        public string VrextBstr
        {
            get { return vrextBstr; }
            set
            {
                vrextBstr = value;
                RaisePropertyChanged(() => VrextBstr);
            }
        }

        /// <summary>
        /// Thirteen-bit value, 0..8191, in group 10's V word, reported on the Vdd channel. Changing
        /// it recomputes GainR with the stored voltage but leaves VrextR untouched.
        /// </summary>
        private int _resistanceR;
        public int ResistanceR
        {
            get
            {
                return _resistanceR;
            }
            set
            {
                if (value == _resistanceR)
                    return;

                _resistanceR = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 10,
                        RGBType = RGBType.Vdd,
                        StartBitIndex = 12,
                        EndBitIndex = 0,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);

                // Uses the field _vrextR, so the voltage shown before this change feeds the new
                // current text.
                GainR = UpdateIout(RCurrentGain, _vrextR, value);

                RaisePropertyChanged(() => ResistanceR);
            }
        }

        /// <summary>
        /// Group 11's V word, bits 12..0. Changing it recomputes GainG.
        /// </summary>
        private int _resistanceG;
        public int ResistanceG
        {
            get
            {
                return _resistanceG;
            }
            set
            {
                if (value == _resistanceG)
                    return;

                _resistanceG = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 11,
                        RGBType = RGBType.Vdd,
                        StartBitIndex = 12,
                        EndBitIndex = 0,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);

                GainG = UpdateIout(GCurrentGain, _vrextG, value);

                RaisePropertyChanged(() => ResistanceG);
            }
        }

        /// <summary>
        /// Group 12's V word, bits 12..0. Changing it recomputes GainB.
        /// </summary>
        private int _resistanceB;
        public int ResistanceB
        {
            get
            {
                return _resistanceB;
            }
            set
            {
                if (value == _resistanceB)
                    return;

                _resistanceB = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 12,
                        RGBType = RGBType.Vdd,
                        StartBitIndex = 12,
                        EndBitIndex = 0,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);

                GainB = UpdateIout(BCurrentGain, _vrextB, value);

                RaisePropertyChanged(() => ResistanceB);
            }
        }

        /// <summary>
        /// Current text from UpdateIout, such as "11.92 mA". It raises a change on every
        /// assignment.
        /// </summary>
        private string _gainR;
        public string GainR
        {
            get => _gainR;
            set
            {
                _gainR = value;
                RaisePropertyChanged(() => GainR);
            }
        }

        private string _gainG;
        public string GainG
        {
            get => _gainG;
            set
            {
                _gainG = value;
                RaisePropertyChanged(() => GainG);
            }
        }

        private string _gainB;
        public string GainB
        {
            get => _gainB;
            set
            {
                _gainB = value;
                RaisePropertyChanged(() => GainB);
            }
        }

        /// <summary>
        /// Group 16, bits 9..8 for each channel, 0..3.
        /// </summary>
        private int _gainSettingR;
        public int GainSettingR
        {
            get
            {
                return _gainSettingR;
            }
            set
            {
                if (value == _gainSettingR)
                    return;

                _gainSettingR = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 16,
                        RGBType = RGBType.Red,
                        StartBitIndex = 9,
                        EndBitIndex = 8,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => GainSettingR);
            }
        }

        private int _gainSettingG;
        public int GainSettingG
        {
            get
            {
                return _gainSettingG;
            }
            set
            {
                if (value == _gainSettingG)
                    return;

                _gainSettingG = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 16,
                        RGBType = RGBType.Green,
                        StartBitIndex = 9,
                        EndBitIndex = 8,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => GainSettingG);
            }
        }

        private int _gainSettingB;
        public int GainSettingB
        {
            get
            {
                return _gainSettingB;
            }
            set
            {
                if (value == _gainSettingB)
                    return;

                _gainSettingB = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 16,
                        RGBType = RGBType.Blue,
                        StartBitIndex = 9,
                        EndBitIndex = 8,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => GainSettingB);
            }
        }


        private ObservableCollection<string> m_CurrentGearItemListOne;
        public ObservableCollection<string> CurrentGearItemListOne
        {
            get => m_CurrentGearItemListOne;

            set
            {
                m_CurrentGearItemListOne = value;
                RaisePropertyChanged(() => CurrentGearItemListOne);
            }
        }

        private ObservableCollection<string> _rOpentestThresholdValueList;
        public ObservableCollection<string> ROpentestThresholdValueList
        {
            get => _rOpentestThresholdValueList;
            set
            {
                _rOpentestThresholdValueList = value;
                RaisePropertyChanged(() => ROpentestThresholdValueList);
            }
        }

        /// <summary>
        /// Selector over three single bits of group 5. 0 clears bits 1, 6 and 3; 1 sets bits 1 and
        /// 6 and clears bit 3; 2 sets all three. Values above 2 change no bits but are still stored
        /// and sent.
        /// </summary>
        private byte _rOpentestThresholdValue;
        public byte ROpentestThresholdValue
        {
            get
            {
                return _rOpentestThresholdValue;
            }
            set
            {
                if (value == _rOpentestThresholdValue)
                    return;

                _rOpentestThresholdValue = value;

                // Each sub-setter that changes also recomputes this field from the partial state.
                // Going from 0 to 2 passes through 2, then 1, then back to 2. After the third
                // assignment the field matches value for 0, 1 and 2.
                switch (value)
                {
                    case 0:
                        ROpentestThresholdValue1 = 0;
                        ROpentestThresholdValue2 = 0;
                        ROpentestThresholdValue3 = 0;
                        break;
                    case 1:
                        ROpentestThresholdValue1 = 1;
                        ROpentestThresholdValue2 = 1;
                        ROpentestThresholdValue3 = 0;
                        break;
                    case 2:
                        ROpentestThresholdValue1 = 1;
                        ROpentestThresholdValue2 = 1;
                        ROpentestThresholdValue3 = 1;
                        break;
                    default:
                        break;

                }
                // Also reports the choice itself as bits 1..0 of group 5 on the Vdd channel, after
                // the three bit notifications have gone out.
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 5,
                        RGBType = RGBType.Vdd,
                        StartBitIndex = 1,
                        EndBitIndex = 0,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => ROpentestThresholdValue);
            }
        }

        /// <summary>
        /// Bit 1 of group 5. The three single-bit setters fold the bits back into the selector:
        /// 0,0,0 gives 0, 1,1,0 gives 1, and any other mix gives 2. They write the selector's field
        /// directly, so the selector's own Vdd notification is not sent.
        /// </summary>
        private byte _rOpentestThresholdValue1;
        public byte ROpentestThresholdValue1
        {
            get
            {
                return _rOpentestThresholdValue1;
            }
            set
            {
                if (value == _rOpentestThresholdValue1)
                    return;

                _rOpentestThresholdValue1 = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 5,
                        RGBType = RGBType.Scanning,
                        StartBitIndex = 1,
                        EndBitIndex = 1,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                // Reads the other two bits as they stand. During a decode of group 5, the bits not
                // yet assigned still hold their old values.
                if (ROpentestThresholdValue1 == 0 && ROpentestThresholdValue2 == 0 && ROpentestThresholdValue3 == 0)
                {
                    _rOpentestThresholdValue = 0;
                }
                else if (ROpentestThresholdValue1 == 1 && ROpentestThresholdValue2 == 1 && ROpentestThresholdValue3 == 0)
                {
                    _rOpentestThresholdValue = 1;
                }
                else
                {
                    _rOpentestThresholdValue = 2;
                }
                RaisePropertyChanged(() => ROpentestThresholdValue);
            }
        }

        /// <summary>
        /// Bit 6 of group 5, folded into the selector the same way as ROpentestThresholdValue1.
        /// </summary>
        private byte _rOpentestThresholdValue2;
        public byte ROpentestThresholdValue2
        {
            get
            {
                return _rOpentestThresholdValue2;
            }
            set
            {
                if (value == _rOpentestThresholdValue2)
                    return;

                _rOpentestThresholdValue2 = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 5,
                        RGBType = RGBType.Scanning,
                        StartBitIndex =6,
                        EndBitIndex = 6,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                if (ROpentestThresholdValue1 == 0 && ROpentestThresholdValue2 == 0 && ROpentestThresholdValue3 == 0)
                {
                    _rOpentestThresholdValue = 0;
                }
                else if (ROpentestThresholdValue1 == 1 && ROpentestThresholdValue2 == 1 && ROpentestThresholdValue3 == 0)
                {
                    _rOpentestThresholdValue = 1;
                }
                else
                {
                    _rOpentestThresholdValue = 2;
                }
                RaisePropertyChanged(() => ROpentestThresholdValue);
            }
        }

        /// <summary>
        /// Bit 3 of group 5. It is the only bit that separates choice 1 from choice 2.
        /// </summary>
        private byte _rOpentestThresholdValue3;
        public byte ROpentestThresholdValue3
        {
            get
            {
                return _rOpentestThresholdValue3;
            }
            set
            {
                if (value == _rOpentestThresholdValue3)
                    return;

                _rOpentestThresholdValue3 = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 5,
                        RGBType = RGBType.Scanning,
                        StartBitIndex = 3,
                        EndBitIndex = 3,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                if (ROpentestThresholdValue1 == 0 && ROpentestThresholdValue2 == 0 && ROpentestThresholdValue3 == 0)
                {
                    _rOpentestThresholdValue = 0;
                }
                else if (ROpentestThresholdValue1 == 1 && ROpentestThresholdValue2 == 1 && ROpentestThresholdValue3 == 0)
                {
                    _rOpentestThresholdValue = 1;
                }
                else
                {
                    _rOpentestThresholdValue = 2;
                }
                RaisePropertyChanged(() => ROpentestThresholdValue);
            }
        }

        /// <summary>
        /// Group 17, bits 11..10 for each channel, 0..3.
        /// </summary>
        private int _gainSetting2R;
        public int GainSetting2R
        {
            get
            {
                return _gainSetting2R;
            }
            set
            {
                if (value == _gainSetting2R)
                    return;

                _gainSetting2R = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 17,
                        RGBType = RGBType.Red,
                        StartBitIndex = 11,
                        EndBitIndex = 10,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => GainSetting2R);
            }
        }

        private int _gainSetting2G;
        public int GainSetting2G
        {
            get
            {
                return _gainSetting2G;
            }
            set
            {
                if (value == _gainSetting2G)
                    return;

                _gainSetting2G = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 17,
                        RGBType = RGBType.Green,
                        StartBitIndex = 11,
                        EndBitIndex = 10,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => GainSetting2G);
            }
        }

        private int _gainSetting2B;
        public int GainSetting2B
        {
            get
            {
                return _gainSetting2B;
            }
            set
            {
                if (value == _gainSetting2B)
                    return;

                _gainSetting2B = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 17,
                        RGBType = RGBType.Blue,
                        StartBitIndex = 11,
                        EndBitIndex = 10,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => GainSetting2B);
            }
        }

        private ObservableCollection<string> m_CurrentGearItemListTwo;
        public ObservableCollection<string> CurrentGearItemListTwo
        {
            get => m_CurrentGearItemListTwo;

            set
            {
                m_CurrentGearItemListTwo = value;
                RaisePropertyChanged(() => CurrentGearItemListTwo);
            }
        }

        /// <summary>
        /// Group 1, bit 15 of the R word, held as a byte of 0 or 1.
        /// </summary>
        private byte _rowScanningSynchronizationMode;
        public byte RowScanningSynchronizationMode
        {
            get
            {
                return _rowScanningSynchronizationMode;
            }
            set
            {
                if (value == _rowScanningSynchronizationMode)
                    return;

                _rowScanningSynchronizationMode = value;
                List<UCPropertyNotifyModel> propertyNotifyModels = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel
                    {
                        Index = 1,
                        RGBType = RGBType.Scanning,
                        StartBitIndex = 15,
                        EndBitIndex = 15,
                        Value = value
                    }
                };

                UCPropertyNotify?.Invoke(propertyNotifyModels);
                RaisePropertyChanged(() => RowScanningSynchronizationMode);
            }
        }
        #endregion 

        #region 命令
        /// <summary>
        /// Commands are created on first read and reused afterwards.
        /// </summary>
        private RelayCommand _btnSettingConfig;
        public RelayCommand BtnSettingConfig
        {
            get
            {
                return _btnSettingConfig ?? (_btnSettingConfig = new RelayCommand(() =>
                {
                    OnSetConfig();
                }));
            }
        }

        /// <summary>
        /// Runs the switch path: register packages first, then the on or off byte.
        /// </summary>
        private RelayCommand _checkSettingConfig;
        public RelayCommand CheckSettingConfig
        {
            get
            {
                return _checkSettingConfig ?? (_checkSettingConfig = new RelayCommand(() =>
                {
                    CheckBox_Click();
                }));
            }
        }

        private RelayCommand _btnSettingDefault;
        /// <summary>
        /// 默认设置
        /// </summary>
        public RelayCommand BtnSettingDefault
        {
            get
            {
                return _btnSettingDefault ?? (_btnSettingDefault = new RelayCommand(() =>
                {
                    // The lambda reads _registerList when it runs, so it uses whichever list is
                    // stored at click time.
                    OnSetConfigDefault(_registerList);
                }));
            }
        }

        /// <summary>
        /// Pulses one scan-board address through OnClickFailureResetEn.
        /// </summary>
        private RelayCommand _clickFailureResetEn;
        public RelayCommand ClickFailureResetEn
        {
            get
            {
                return _clickFailureResetEn ?? (_clickFailureResetEn = new RelayCommand(() =>
                {
                    OnClickFailureResetEn();
                }));
            }
        }

        /// <summary>
        /// Sends 1 and then 0 to the same scan-board address, 10 ms apart, then shows the success
        /// text. The PackageResult of each send is not examined, so the message follows any run
        /// that does not throw. An exception is logged and no message is shown.
        /// </summary>
        private void OnClickFailureResetEn()
        {
            try
            {
                dataAccessor.SendData(SendPackageHelper.GetPackageThird(new byte[] { 1 }, 0x100009Au, 0, 0, 0, 0));
                Thread.Sleep(10);
                dataAccessor.SendData(SendPackageHelper.GetPackageThird(new byte[1], 0x100009Au, 0, 0, 0, 0));
                NovaMessageBox.Show(ModeBase.GetLangStrEx("复位成功", "Chip_ResetSuccess"), default(NovaMessageBoxImage));
            }
            catch (Exception ex)
            {
                ChipLogger.Instance.Log("", string.Format("OnClickFailureLEDEliminationEn Exception={0}", ex));
            }
        }

        /// <summary>
        /// Restores default register values. It reads the fields to keep from the live card and
        /// loads default groups for the first module's driver chip. It overwrites the shared
        /// registers, writes the kept and derived fields to both the list and the live card, then
        /// redecodes. It stops on an empty list, when no default card is found, or when the user
        /// answers No.
        /// </summary>
        private void OnSetConfigDefault(List<Register> registers)
        {
            if (registers == null || registers.Count == 0)
            {
                return;
            }
            // Only the first module's driver chip type is used, so ModuleInfos must hold at least
            // one entry.
            var driverChipType = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
            // When the lookup finds no card, the method ends before the user is asked.
            var receiverCard = FourthChipLoader.GetFourthGenerationReceiverCard(ModuleChipTypeHelpher.Parse(driverChipType));
            if (receiverCard == null)
            {
                return;
            }
            // Asked only after a default card is found, so a missing card and a declined prompt
            // both leave the registers untouched.
            if (!NovaMessageBox.Show(ModeBase.GetLangStrEx("是否恢复默认值？", "chip_IsResetDefaultValue"), MessageBoxButton.YesNo))
            {
                return;
            }

            // Written below as scanType minus 1 into bits 11..7 of group 0; a scan type of 16
            // writes 15.
            var scanType = (int)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;

            int scanRate = (int)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CapabilityParam.SubFields;
            // 3 minus log2(SubFields), floored at 0 and truncated by the byte cast. SubFields 1
            // gives 3, 2 gives 2, 4 gives 1, and 8 or more gives 0. A value of 3 gives 1.415,
            // stored as 1.
            byte scanRateDefault = (byte)Math.Max(0.0, 3 - Math.Log(scanRate, 2));

            int agitprop = (int)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CapabilityParam.SubFields;
            // log2(SubFields / 32), truncated to a byte: 32 gives 0, 64 gives 1, 128 gives 2 and
            // 256 gives 3; below 32 gives 0. Only the low two bits are written.
            byte agitpropDefault = (byte)Math.Max(0.0, Math.Log(agitprop / 32d, 2));

            // These three fields come from the live card before anything is written, so the
            // corresponding bits of groups 3 and 4 keep their present values across the reset.
            int off = (int)UIntOperation.GetBitsValue(CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[3].Red, 15, 14);
            int addressHC = (int)UIntOperation.GetBitsValue(CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[3].Red, 11, 5);
            int pwmStartTime = (int)UIntOperation.GetBitsValue(CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[4].Red, 4, 0);

            // The default values come from the looked-up card, not from the live one.
            var registerGroupValues = receiverCard.ConstData.ChipRegisterGroups;

            // Only overlapping groups are copied. Registers beyond the default card's group count
            // keep their values.
            int count = Math.Min(registerGroupValues.Count(), registers.Count);

            for (int i = 0; i < count; i++)
            {
                registers[i].R = registerGroupValues[i].Red;
                registers[i].G = registerGroupValues[i].Green;
                registers[i].B = registerGroupValues[i].Blue;
                // All four words of each group come from the default card, V included.
                registers[i].V = registerGroupValues[i].VRed;
            }
            // 设置扫描方式，//带宽,帧频关系,扫描方式
            WriteRegisterHelper.WriteRegister(registers, RGBType.Scanning, index: 0, startBit: 11, endBit: 7, value: (uint)((scanType - 1) & 0x3F));
            // Each field is written twice: into the shared list and into the live card's register
            // groups, so both agree after the reset.
            WriteRegisterHelper.WriteReceiverRegister(CommonConstValue.Instance.ReceiverCardInstance, RGBType.Scanning, index: 0, startBit: 11, endBit: 7, value: (uint)((scanType - 1) & 0x3F));

            // 设置扫描频率的
            WriteRegisterHelper.WriteRegister(registers, RGBType.Scanning, index: 1, startBit: 13, endBit: 12, value: (uint)(scanRateDefault & 0x3));
            // Bits 13..12 of group 1 take the scan-rate default. Only its low two bits fit, which
            // the 0..3 range above already satisfies.
            WriteRegisterHelper.WriteReceiverRegister(CommonConstValue.Instance.ReceiverCardInstance, RGBType.Scanning, index: 1, startBit: 13, endBit: 12, value: (uint)(scanRateDefault & 0x3));

            WriteRegisterHelper.WriteRegister(registers, RGBType.Scanning, index: 1, startBit: 15, endBit: 14, value: (uint)(agitpropDefault & 0x3));
            WriteRegisterHelper.WriteReceiverRegister(CommonConstValue.Instance.ReceiverCardInstance, RGBType.Scanning, index: 1, startBit: 15, endBit: 14, value: (uint)(agitpropDefault & 0x3));


            WriteRegisterHelper.WriteRegister(registers, RGBType.Scanning, index: 3, startBit: 11, endBit: 5, value: (uint)addressHC);
            // Puts back bits 11..5 of group 3, as read from the live card at the start.
            WriteRegisterHelper.WriteReceiverRegister(CommonConstValue.Instance.ReceiverCardInstance, RGBType.Scanning, index: 3, startBit: 11, endBit: 5, value: (uint)addressHC);

            // 设置PWM启动时间
            WriteRegisterHelper.WriteRegister(registers, RGBType.Scanning, index: 4, startBit: 4, endBit: 0, value: (uint)pwmStartTime);
            // Bits 4..0 of group 4 are restored from the live card's value read at the start.
            WriteRegisterHelper.WriteReceiverRegister(CommonConstValue.Instance.ReceiverCardInstance, RGBType.Scanning, index: 4, startBit: 4, endBit: 0, value: (uint)pwmStartTime);

            //设置场信号死区时间
            WriteRegisterHelper.WriteRegister(registers, RGBType.Scanning, index: 3, startBit: 15, endBit: 14, value: (uint)off);
            // Bits 15..14 of group 3 are likewise kept from the live card.
            WriteRegisterHelper.WriteReceiverRegister(CommonConstValue.Instance.ReceiverCardInstance, RGBType.Scanning, index: 3, startBit: 15, endBit: 14, value: (uint)off);

            // Redecodes every register, so the page, and the host through every setter whose value
            // changed, see the restored values. _registerList itself is not replaced.
            foreach (var data in registers)
            {

                SetUCPropertyValue(data);
            }

        }

        /// <summary>
        /// Writes derived scan fields into group 1 for R, G and B, and copies bits 11..0 of the
        /// live card's group 5 V word into group 5's V. It needs at least 10 registers, a live card
        /// and that card's construction info; otherwise it returns without writing.
        /// </summary>
        private static void SynScanToRegilist(List<Register> registers)
        {
            // The && inside the parentheses stops evaluation before the construction-info test
            // when the card is null, so that test only runs on a present card.
            if (!(registers != null && registers.Count >= 10 && CommonConstValue.Instance.ReceiverCardInstance != null) || CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo == null)
            {
                return;
            }

            var scanType = (int)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            int scanRate = (int)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CapabilityParam.SubFields;
            // Same derivations as in OnSetConfigDefault; for example, 4 sub-fields give a
            // scan-rate default of 1 and a value of 0 for bits 15..14.
            byte scanRateDefault = (byte)Math.Max(0.0, 3 - Math.Log(scanRate, 2));

            int agitprop = (int)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CapabilityParam.SubFields;
            byte agitpropDefault = (byte)Math.Max(0.0, Math.Log(agitprop / 32d, 2));

            //设置扫描方式
            registers[1].R = UIntOperation.SetBitsValue(registers[1].R, 11, 7, (ushort)((scanType - 1) & 0x3F));
            // The same value goes into the G and B words, so all three colour words of group 1
            // agree.
            registers[1].G = UIntOperation.SetBitsValue(registers[1].G, 11, 7, (ushort)((scanType - 1) & 0x3F));
            registers[1].B = UIntOperation.SetBitsValue(registers[1].B, 11, 7, (ushort)((scanType - 1) & 0x3F));

            //设置扫描频率的RGB配置值
            registers[1].R = UIntOperation.SetBitsValue(registers[1].R, 13, 12, (ushort)(scanRateDefault & 0x3));
            registers[1].G = UIntOperation.SetBitsValue(registers[1].G, 13, 12, (ushort)(scanRateDefault & 0x3));
            registers[1].B = UIntOperation.SetBitsValue(registers[1].B, 13, 12, (ushort)(scanRateDefault & 0x3));

            registers[1].R = UIntOperation.SetBitsValue(registers[1].R, 15, 14, (ushort)(agitpropDefault & 0x3));
            registers[1].G = UIntOperation.SetBitsValue(registers[1].G, 15, 14, (ushort)(agitpropDefault & 0x3));
            registers[1].B = UIntOperation.SetBitsValue(registers[1].B, 15, 14, (ushort)(agitpropDefault & 0x3));

            // Only bits 11..0 are copied, while MaxCoupling reads bits 15..0 of the same word.
            ushort Hfreqcoupling = (ushort)UIntOperation.GetBitsValue(CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[5].VRed, 11, 0);
            registers[5].V = UIntOperation.SetBitsValue(registers[5].V, 11, 0, Hfreqcoupling);
        }

        /// <summary>
        /// Both branches call the same sender, so the connection mode does not change what is sent.
        /// </summary>
        private void OnSetConfig()
        {

            switch (Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
            {
                case EquipmentConnectionMode.Tcp:
                    SendRemoveBadPointsDataV3();//新版协议
                    break;
                default:
                    SendRemoveBadPointsDataV3();
                    break;
            }

        }

        /// <summary>
        /// As in OnSetConfig, both connection modes take the same path.
        /// </summary>
        private void CheckBox_Click()
        {

            switch (Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
            {
                case EquipmentConnectionMode.Tcp:
                    SendRemoveCheckBadPointsDataV3();//新版协议
                    break;
                default:
                    SendRemoveCheckBadPointsDataV3();
                    break;
            }

        }


        /// <summary>
        /// True only when both the scan-board accessor and the selected chip exist.
        /// </summary>
        private bool ValidateInstances()
        {
            if (ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor == null
                || ChipCommon.ConstValue.NowSelectChipCommon == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the current frame rate against the selected frequency entry. V4 needs it within
        /// the inclusive RangeValueMin..RangeValueMax, V3 needs it within 0.000001 of FixedValue,
        /// and any other version passes. On failure it flips EnableToRemoveBadPoints and shows an
        /// error.
        /// </summary>
        private bool ValidateFrameRate()
        {
            IChipCommon nowChipCommon = ChipCommon.ConstValue.NowSelectChipCommon;

            double currentFrame = ConstValue.Instance.CurrentFrame;

            // SelectIndex must be a valid position in FrequencyDefaults.
            AddFrequencyModel selectedFrequency = nowChipCommon.FrequencyDefaults[nowChipCommon.SelectIndex];

            bool isFrameRateValid = true;

            // Takes the version from the card captured when this instance was built.
            if (_reciverCard.FreqVersion == Common.Public.Enums.FreVerionEnum.V4)
            {
                isFrameRateValid = currentFrame >= selectedFrequency.RangeValueMin && currentFrame <= selectedFrequency.RangeValueMax;
            }
            else if (_reciverCard.FreqVersion == Common.Public.Enums.FreVerionEnum.V3)
            {
                isFrameRateValid = Math.Abs((float)currentFrame - selectedFrequency.FixedValue) <= 0.000001f;
            }
            if (!isFrameRateValid)
            {
                // Flipping the switch sends the inverted bit 11 of group 2 through its setter and
                // the host callback.
                EnableToRemoveBadPoints = !EnableToRemoveBadPoints;
                NovaMessageBox.ShowError(ModeBase.GetLangStrEx("当前帧频与所选帧频不匹配，请重新选择帧频！", "Chip_RemoveFail2"));
                return false;
            }

            return true;
        }



        /// <summary>
        /// Sends every register model of the selected chip, one package per model, built from that
        /// model's registers. The selected chip must be a
        /// ChipAbstract&lt;Chip_MBS7253_Capability&gt;; otherwise the cast throws.
        /// </summary>
        private void SendFrequencyData()
        {
            // The models are taken from the receiver card's chip list at SelectChipModelIndex.
            List<RegisterModel> registerModels = ((ChipAbstract<Chip_MBS7253_Capability>)CommonConstValue.Instance.ReceiverCardInstance.ChipList[CommonConstValue.Instance.ReceiverCardInstance.SelectChipModelIndex]).Register;

            for (int i = 0; i < registerModels.Count; i++)
            {
                List<Register> registersEnum = registerModels[i].Registers;
                byte[] chipGroupBytes = ChipRegisterHelper.GetSpecialGroupBytes(registersEnum);

                // Model i goes to 0x37000400 plus i shifted left by 13, that is i × 0x2000. Model
                // 0 goes to 0x37000400, model 1 to 0x37002400 and model 2 to 0x37004400.
                IPackage package = new PackageRequestV3
                {
                    ScanboardAddr = (uint)(0x37000400 + (i << 13)),
                    DataThree = chipGroupBytes
                };
                ProtocalLibComomon.PackageResult packageResult = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(package);
            }
        }

        #endregion

        #region 读去除坏点数据

        /// <summary>
        /// Sends the single byte 2 to address 0x100009E and reports the outcome in a message box.
        /// </summary>
        private void SendRemoveBadPointsDataV3()
        {
            IDataAccessor dataAccessor = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor;
            IPackage package = new PackageRequestV3
            {
                ScanboardAddr = 0x100009Eu,
                DataThree = new byte[] { 2 }
            };

            PackageResult packageResult = dataAccessor.SendData(package);
            // Any result other than Success shows the failure text; the success box appears only
            // after a Success.
            if (packageResult != PackageResult.Success)
            {
                NovaMessageBox.ShowError(ModeBase.GetLangStrEx("去除坏点失败", "Chip_RemoveFail"));
                return;
            }
            NovaMessageBox.ShowSuccess(ModeBase.GetLangStrEx("去除坏点成功", "Chip_RemoveSuccess"));
        }

        /// <summary>
        /// Reused buffer for SendBadPointICparam, created on first use and emptied after each send.
        /// </summary>
        private List<IPackage> listPackage = null;
        /// <summary>
        /// Collects packages for every chip in the card's chip list from the shared registers,
        /// sends them in order and clears the buffer. Each element of ChipList must be an
        /// IChipCommon, since foreach casts it.
        /// </summary>
        private void SendBadPointICparam()
        {
            if (listPackage == null)
            {
                listPackage = new List<IPackage>();
            }

            List<object> chipList = CommonConstValue.Instance.ReceiverCardInstance.ChipList;
            foreach (IChipCommon chipCommon in chipList)
            {
                ChipRegisterHelper.GetSpecialNormalGroupPackages2_1(_registerList, chipCommon, listPackage);
            }

            foreach (var package in listPackage)
            {
                ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(package);
            }
            // Cleared so the next call starts with an empty buffer rather than resending these
            // packages.
            listPackage.Clear();
        }

        /// <summary>
        /// 勾选/取消  去除坏点选项
        /// </summary>
        private void SendRemoveCheckBadPointsDataV3()
        {
            // Runs first, so the switch byte below follows the register packages.
            SendBadPointICparam();
            IDataAccessor dataAccessor = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor;
            // Sends 0x55 when the switch is on and 0x54 when it is off, to address 0x20001A9.
            IPackage package = new PackageRequestV3
            {
                ScanboardAddr = 0x20001A9u,
                DataThree = new byte[] { (byte)(EnableToRemoveBadPoints ? 0x55 : 0x54) }
            };
            PackageResult packageResult = dataAccessor.SendData(package);

            // Only when switching on: after a 50 ms pause, it sends the same byte 2 to 0x100009E
            // that SendRemoveBadPointsDataV3 sends, without the message box.
            if (EnableToRemoveBadPoints)
            {
                Thread.Sleep(50);
                package = new PackageRequestV3
                {
                    ScanboardAddr = 0x100009Eu,
                    DataThree = new byte[] { 2 }
                };
                dataAccessor.SendData(package);
            }
        }
        /// <summary>
        /// Packs register groups into a fixed 1024-byte buffer, eight bytes per group in the order
        /// Red, Green, Blue, VRed, each low byte first. Group 1 with Red 0x1234 fills bytes 8 and 9
        /// with 0x34 and 0x12. Callers must pass at most 128 groups; a 129th would index past the
        /// buffer.
        /// </summary>
        public static byte[] ChipRegValuesToBytes(RegValueGroup[] chipRegGroupList)
        {
            // Null or empty input yields an all-zero buffer of the same size.
            if (chipRegGroupList == null || chipRegGroupList.Length == 0)
            {
                return new byte[1024];
            }

            byte[] bytes = new byte[1024];

            for (int i = 0; i < chipRegGroupList.Length; i++)
            {
                // A null entry leaves its eight bytes at zero, and later groups keep their
                // positions.
                if (chipRegGroupList[i] == null)
                {
                    continue;
                }

                bytes[i * 8 + 0] = (byte)((chipRegGroupList[i].Red >> 8 * 0) & 0xff); // 第0位8位
                bytes[i * 8 + 1] = (byte)((chipRegGroupList[i].Red >> 8 * 1) & 0xff); // 第1位8位
                bytes[i * 8 + 2] = (byte)((chipRegGroupList[i].Green >> 8 * 0) & 0xff); // 第2位8位
                bytes[i * 8 + 3] = (byte)((chipRegGroupList[i].Green >> 8 * 1) & 0xff); // 第3位8位
                bytes[i * 8 + 4] = (byte)((chipRegGroupList[i].Blue >> 8 * 0) & 0xff); // 第4位8位
                bytes[i * 8 + 5] = (byte)((chipRegGroupList[i].Blue >> 8 * 1) & 0xff); // 第5位8位
                bytes[i * 8 + 6] = (byte)((chipRegGroupList[i].VRed >> 8 * 0) & 0xff); // 第6位8位
                bytes[i * 8 + 7] = (byte)((chipRegGroupList[i].VRed >> 8 * 1) & 0xff); // 第7位8位
            }
            return bytes;
        }
        #endregion

        #region Dispose
        /// <summary>
        /// 清除本页面的引用
        /// </summary>
        public void ClearReferences()
        {
            // After this, setters still update the page but tell no one. The band setters,
            // LowAshUniformityImproved1 and ProtectionSetting1R index the list, so
            // SetAllRegisterToNormalMode must run again before they are used.
            _registerList = null;
            UCPropertyNotify = null;
        }

        /// <summary>
        /// The instance holds no resources of its own. The disposing branch is empty and only the
        /// flag is set, so a second call does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                }
                disposedValue = true;
            }
        }

        /// <summary>
        /// Finalizer path. It calls Dispose(false), which only sets the flag.
        /// </summary>
        ~UC_MBS7253_ExtendViewModel()
        {
            Dispose(disposing: false);
        }

        /// <summary>
        /// GC.SuppressFinalize follows, so a disposed instance skips the finalizer.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Voltage for a gain code: 0.4910 + (code − base) × 0.011764705882352941 (which is 1/85),
        /// rounded to two places. The base is 42 for codes below 170 and 170 from there up. For
        /// example, 42 gives 0.49, 127 gives 1.49, 170 gives 0.49 again, 211 gives 0.97 and 255
        /// gives 1.49.
        /// </summary>
        private static double UpdateGainVrext(byte Lagin)
        {
            // The initial 42 is always replaced by one of the two branches below.
            int temp_Lagin = 42;
            if (Lagin < 170)
            {
                temp_Lagin = 42;
            }
            else
            {
                temp_Lagin = 170;
            }

            var routVlue = Math.Round((double)(0.4910 + 0.011764705882352941 * ((double)Lagin - temp_Lagin)), 2);
            return routVlue;
        }

        /// <summary>
        /// Current text: Vrext / rext × 1000 × multiplier, rounded to two places. The multiplier is
        /// 8 for gain codes below 170 and 24 from 170 up. For example, 1.49 volt over 1000 at code
        /// 127 gives 11.92 mA, and the same voltage at code 255 gives 35.76 mA.
        /// </summary>
        private static string UpdateIout(byte gain, double Vrext, int rext)
        {
            int gainValue = 24;
            if (gain < 170)
            {
                gainValue = 8;
            }
            // rext is an int but Vrext is a double, so the division is floating point. A
            // resistance of 0 therefore yields infinity or NaN instead of an exception.
            var Iout = Math.Round((Vrext / rext * 1000 * gainValue), 2);

            return string.Format("{0} mA", Iout);
        }

        /// <summary>
        /// Tolerance comparison for the Vrext setters. Values from UpdateGainVrext are rounded to
        /// two places, so any two distinct ones differ by far more than 1e-6.
        /// </summary>
        private static bool IsEqual(double a, double b)
        {
            return Math.Abs(a - b) < 1e-6;
        }
        #endregion
    }
}
#endregion
