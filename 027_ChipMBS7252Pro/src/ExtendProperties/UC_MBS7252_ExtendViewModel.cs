/*
 * A view model that maps bit fields of a list of chip register groups to bindable properties and
 * back. SetAllRegisterToNormalMode stores the shared register list and passes each Register to
 * SetUCPropertyValue, which pulls bit ranges out of its R, G, B and V words into the properties.
 * When a property setter sees a new value, it reports the field's register Index, channel, bit
 * range and value through the UCPropertyNotify callback. Some properties are coupled: the two band
 * flags rewrite the low two bits of register 0 and enable or disable each other, and the current
 * gain, Vrext percentage, resistance and VDD values chain into a gain-band choice. Commands
 * restore defaults from a receiver card's constant register table, and send register packages and
 * one-byte requests to the scan board.
 */
using ChipCommon.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using Chip_MBS7252_Pro;
using ChipCommon.Model;
using Nova.DMLayer.Object.RegValue;
using ChipCommon.Interfaces;
using GalaSoft.MvvmLight;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipsLoader;
using Nova.PDLayer.Plugins.ChipCommon;
using SI.ControllerMode.Equipment;
using ProtocalLibComomon;
using ThirdGenProtocolLib;
using Singleton;
using Controls.MessageBox;
using LangStrResource;
using ScanBoardAccessor;
using Common.Params;

namespace Chip_MBS7252_Pro.ExtendProperties
{
    /// <summary>
    /// Implements IUCPropertyNotify so a host can attach UCPropertyNotify and push registers in.
    /// Disposal here only sets a flag.
    /// </summary>
    public class UC_MBS7252_ExtendViewModel : ViewModelBase, IUCPropertyNotify, IDisposable
    {
        private bool disposedValue;
        /// <summary>
        /// Shared with the caller of SetAllRegisterToNormalMode, not copied; SetRegister and
        /// OnSetConfigDefault write into its elements in place. While it is null,
        /// SetUCPropertyValue and the setters that check it return without doing anything.
        /// </summary>
        private List<Register> _registerList = null;
        private bool _xdeBand;
        private bool _xAIDeBand;

        /// <summary>
        /// The sink for register-field changes. Each UCPropertyNotifyModel names a register Index,
        /// a channel, an inclusive bit range written high bit first (StartBitIndex is at least
        /// EndBitIndex in every model built here) and the field value. It is skipped in JSON and
        /// called with the null-conditional operator, so with no handler attached, changes stay
        /// local.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public Action<List<UCPropertyNotifyModel>> UCPropertyNotify { get; set; }
        /// <summary>
        /// Sets bit 15 of Index 10 on channel A, and is ignored until a register list is present.
        /// The field is stored before UpdateXAIBandControlStatu and SetUIRegister run because both
        /// read XdeBand through the getter. The recomputed low-ash bits are written into register 0
        /// before the flag notification goes out.
        /// </summary>
        public bool XdeBand
        {
            get { return _xdeBand; }
            set
            {
                if (value == _xdeBand|| _registerList == null)
                    return;
                _xdeBand = value;
                var updateModle = new UCPropertyNotifyModel()
                {
                    Index = 10,
                    RGBType = RGBType.A,
                    StartBitIndex = 15,
                    EndBitIndex = 15,
                    Value = value ? 1 : 0
                };
                UpdateXAIBandControlStatu();
                SetUIRegister();

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { updateModle });

                RaisePropertyChanged(nameof(XdeBand));

            }
        }
        /// <summary>
        /// Follows the same sequence as XdeBand, but on bit 14. When both flags are true,
        /// SetUIRegister takes the XdeBand branch, so this flag then affects only the enable
        /// states.
        /// </summary>
        public bool XAIDeBand
        {
            get { return _xAIDeBand; }
            set
            {
                if (value == _xAIDeBand|| _registerList == null)
                    return;
                _xAIDeBand = value;
                var updateModle = new UCPropertyNotifyModel()
                {
                    Index = 10,
                    RGBType = RGBType.A,
                    StartBitIndex = 14,
                    EndBitIndex = 14,
                    Value = value ? 1 : 0
                };
                UpdateXAIBandControlStatu();
                SetUIRegister();

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { updateModle });

                RaisePropertyChanged(nameof(XAIDeBand));


            }

        }



        private bool _xdeBanden = false;
        /// <summary>
        /// Enable state for the XdeBand control, computed by UpdateXAIBandControlStatu. It has no
        /// equality check, so every assignment raises PropertyChanged. It is never sent to the
        /// register sink.
        /// </summary>
        public bool XdeBandEn
        {
            get { return _xdeBanden; }
            set
            {
                _xdeBanden = value;
                RaisePropertyChanged(nameof(XdeBandEn));
            }
        }
        private bool _xAIDeBanden = false;
        /// <summary>
        /// Enable state for the XAIDeBand control, set only by UpdateXAIBandControlStatu; like
        /// XdeBandEn it raises on every assignment.
        /// </summary>
        public bool XAIDeBandEn
        {
            get { return _xAIDeBanden; }
            set
            {
                _xAIDeBanden = value;
                RaisePropertyChanged(nameof(XAIDeBandEn));
            }
        }

        /// <summary>
        /// Recomputes the enable states from the base low-ash code, which is bits 1..0 of register
        /// 0's V plus one, so 1 to 4. XAIDeBand is offered for 1 or 2 while XdeBand is off, and
        /// XdeBand for 1, 2 or 4 while XAIDeBand is off. Example: V bits equal to 3 give 4, so
        /// XAIDeBandEn becomes false and XdeBandEn is true only if XAIDeBand is off. Needs at least
        /// one element in _registerList.
        /// </summary>
        private void UpdateXAIBandControlStatu()
        {
            byte regValue = (byte)(UIntOperation.GetBitsValue(_registerList[0].V, 1, 0) + 1);
            var notSupportValue = new List<int> { 1, 2, 4 };
            var notSupportValues = new List<int> { 1, 2 };

            if (notSupportValues.Contains(regValue) && XdeBand == false)
            {
                XAIDeBandEn = true;
            }
            else
            {
                XAIDeBandEn = false;
            }
            if (notSupportValue.Contains(regValue) && XAIDeBand == false)
            {
                XdeBandEn = true;
            }
            else
            {
                XdeBandEn = false;
            }

            // The low-ash selector is locked while either band flag is on, because SetUIRegister
            // then derives the written code from V instead of from the selector.
            if (XdeBand|| XAIDeBand)
            {
                LowAshUniformityImprovedEn = false;
            }
            else
            {
                LowAshUniformityImprovedEn = true;
            }
        }
        /// <summary>
        /// Derives the low-ash code written to R, G and B from the base code in V bits 1..0. With
        /// XdeBand on: 0 becomes 3, 1 becomes 0, and 2 or 3 become 2. With only XAIDeBand on, the
        /// base plus 2, so 1 becomes 3. With neither, the base code is written unchanged, which
        /// copies V back into R, G and B. V itself is not touched, so it keeps the base code across
        /// flag toggles.
        /// </summary>
        private void SetUIRegister()
        {
            byte regValue = (byte)UIntOperation.GetBitsValue(_registerList[0].V, 1, 0);

            if (XdeBand)
            {
                if (regValue == 0)
                {
                    SetRegister(3);
                }
                else
                    SetRegister((byte)(regValue == 1 ? 0 : 2));

            }
            else if (XAIDeBand)
            {
                SetRegister((byte)(regValue + 2));
            }
            else
                SetRegister(regValue);
        }
        /// <summary>
        /// Sets the backing field instead of calling the LowAshUniformityImproved1 setter, so no
        /// Index 0 notification is sent and UpdateXAIBandControlStatu is not entered again; the UI
        /// still gets PropertyChanged with the 1-based value val + 1. Bits 1..0 of register 0's R,
        /// G and B receive val; V is left alone.
        /// </summary>
        private void SetRegister(byte val)
        {
            _LowAshUniformityImproved1 = (byte)(val + 1);
            
            RaisePropertyChanged("LowAshUniformityImproved1");

            _registerList[0].R = UIntOperation.SetBitsValue(_registerList[0].R, 1, 0, val);
            _registerList[0].G = UIntOperation.SetBitsValue(_registerList[0].G, 1, 0, val);
            _registerList[0].B = UIntOperation.SetBitsValue(_registerList[0].B, 1, 0, val);
        }

        private byte _LowAshUniformityImproved1;
        /// <summary>
        /// A 1-based selector for the 2-bit field at bits 1..0 of Index 0 on all three colour
        /// channels. The register receives value - 1, so selector 1 writes 0 and selector 4 writes
        /// 3. It is ignored without a register list. After notifying, it refreshes the band enable
        /// states.
        /// </summary>
        public byte LowAshUniformityImproved1
        {
            get { return _LowAshUniformityImproved1; }
            set
            {
                if (value == _LowAshUniformityImproved1|| _registerList == null)
                    return;
                _LowAshUniformityImproved1 = value;
                var newModel = new UCPropertyNotifyModel()
                {
                    Index = 0,
                    RGBType = RGBType.RGB,
                    StartBitIndex = 1,
                    EndBitIndex = 0,
                    Value = value - 1
                };

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>() { newModel });
                RaisePropertyChanged(nameof(LowAshUniformityImproved1));

                UpdateXAIBandControlStatu();
            }
        }
        /// <summary>
        /// True by default. UpdateXAIBandControlStatu sets it to false only while XdeBand or
        /// XAIDeBand is on.
        /// </summary>
        private bool _lowAshUniformityImprovedEn = true;
        public bool LowAshUniformityImprovedEn
        {
            get { return _lowAshUniformityImprovedEn; }
            set
            {
                if (value == _lowAshUniformityImprovedEn)
                    return;
                _lowAshUniformityImprovedEn = value;
                RaisePropertyChanged(nameof(LowAshUniformityImprovedEn));
            }
        }

        //扫描同步模式
        private byte _rowScanningSynchronizationMode;
        /// <summary>
        /// A single bit, bit 15 of Index 1, on all channels; SetUCPropertyValue reads it back from
        /// R bit 15. The byte is forwarded to the sink as it is.
        /// </summary>
        public byte RowScanningSynchronizationMode
        {
            get { return _rowScanningSynchronizationMode; }
            set
            {
                if (value == _rowScanningSynchronizationMode)
                    return;
                _rowScanningSynchronizationMode = value;
                var newModel = new UCPropertyNotifyModel()
                {
                    Index = 1,
                    RGBType = RGBType.All,
                    StartBitIndex = 15,
                    EndBitIndex = 15,
                    Value = value
                };

                var newModes = new List<UCPropertyNotifyModel> { newModel };
                UCPropertyNotify?.Invoke(newModes);

                RaisePropertyChanged("RowScanningSynchronizationMode");
            }
        }

        //TDead
        private ushort _tdeadtime = 0;
        /// <summary>
        /// A 10-bit field, bits 9..0 of Index 1, read back from G. The display string is computed
        /// from value + 2, so a raw 8 is converted as 10. Tdead is updated before the register
        /// notification goes out.
        /// </summary>
        public ushort Tdeadtime
        {
            get { return _tdeadtime; }
            set
            {
                if (value == _tdeadtime)
                    return;
                _tdeadtime = value;
                List<UCPropertyNotifyModel> newModel = new List<UCPropertyNotifyModel>();
                newModel.Add(new UCPropertyNotifyModel()
                {
                    Index = 1,
                    RGBType = RGBType.All,
                    StartBitIndex = 9,
                    EndBitIndex = 0,
                    Value = value
                });
                Tdead = CaclTdead(value + 2);

                UCPropertyNotify?.Invoke(newModel);
                RaisePropertyChanged("Tdeadtime");
            }
        }

        private string _tdead = "";
        /// <summary>
        /// Display-only text such as "(8ns)" produced by CaclTdead; it is not a register field.
        /// </summary>
        public string Tdead
        {
            get { return _tdead; }
            set
            {
                if (value == _tdead)
                    return;
                _tdead = value;
                RaisePropertyChanged("Tdead");
            }
        }

        /// <summary>
        /// Converts a count to nanoseconds using the receiver card's clock parameters. The ratio
        /// GclkFreqM / (GclkFreqN × GclkFreqG × GclkFreqDIV) is computed in float, the count is
        /// divided by it, multiplied by 8 and DclkUnitCycle, and rounded to a whole number.
        /// Example: M 100 with N, G and DIV of 1, 1 and 2 gives 50; count 10 with DclkUnitCycle 5
        /// gives 10 / 50 × 8 × 5 = 8, returned as "(8ns)". It reads the singleton on every call.
        /// </summary>
        private static string CaclTdead(int value)
        {
            var recv = CommonConstValue.Instance.ReceiverCardInstance;
            var gTime50 = ((float)recv.ConstData.CapabilityParam.GclkFreqM / (recv.ConstData.CapabilityParam.GclkFreqN * recv.ConstData.CapabilityParam.GclkFreqG * recv.ConstData.CapabilityParam.GclkFreqDIV));
            var newValue = Math.Round((value / gTime50) * 8d * recv.ConstData.CapabilityParam.DclkUnitCycle, 0);

            return $"({newValue}ns)";
        }

        private bool _enableToRemoveBadPoints;
        /// <summary>
        /// Bit 11 of Index 2, read back from G. SendRemoveCheckBadPointsDataV3 also uses this flag
        /// to choose the byte it sends and to decide whether a second request follows.
        /// </summary>
        public bool EnableToRemoveBadPoints
        {
            get { return _enableToRemoveBadPoints; }
            set
            {
                if (value == _enableToRemoveBadPoints)
                    return;
                _enableToRemoveBadPoints = value;
                List<UCPropertyNotifyModel> newModels = new List<UCPropertyNotifyModel>();
                newModels.Add(new UCPropertyNotifyModel()
                {
                    Index = 2,
                    RGBType = RGBType.All,
                    StartBitIndex = 11,
                    EndBitIndex = 11,
                    Value = value ? 1 : 0
                });

                UCPropertyNotify?.Invoke(newModels);
                RaisePropertyChanged("EnableToRemoveBadPoints");
            }
        }


        //Tdummytime
        private byte _Tdummytime = 0;
        /// <summary>
        /// An 8-bit field, bits 7..0 of Index 2, read back from G. Its display string goes to
        /// Tdeadtimse with the same value + 2 conversion as Tdeadtime, and is set before the model
        /// list is built.
        /// </summary>
        public byte Tdummytime
        {
            get { return _Tdummytime; }
            set
            {
                if (value == _Tdummytime)
                    return;
                _Tdummytime = value;
                Tdeadtimse = CaclTdead(value + 2);

                var newModels = new List<UCPropertyNotifyModel>() {
                    new UCPropertyNotifyModel(){Index=2,RGBType=RGBType.All,
                    StartBitIndex=7,EndBitIndex=0,Value=value } };

                UCPropertyNotify?.Invoke(newModels);
                RaisePropertyChanged("Tdummytime");
            }

        }
        private string _tdeadtimse = "";
        /// <summary>
        /// Display text for Tdummytime, in the same "(Nns)" form; it is not a register field.
        /// </summary>
        public string Tdeadtimse
        {
            get { return _tdeadtimse; }
            set
            {
                if (value == _tdeadtimse)
                    return;
                _tdeadtimse = value;
                RaisePropertyChanged("Tdeadtimse");
            }
        }

        private bool _resetSetting;//重置设置
        /// <summary>
        /// Bit 15 of Index 5 on all channels, read back from R bit 15.
        /// </summary>
        public bool ResetSetting
        {
            get { return _resetSetting; }
            set
            {
                if (value == _resetSetting) return;
                _resetSetting = value;
                var newModel = new List<UCPropertyNotifyModel>() {
                new UCPropertyNotifyModel(){
                Index=5, RGBType=RGBType.All,StartBitIndex=15,
                EndBitIndex=15,Value=value?1:0 }};

                UCPropertyNotify?.Invoke(newModel);
                RaisePropertyChanged("ResetSetting");
            }
        }
        private bool _rOpentestThresholdValue1;//开路检测阈值
        /// <summary>
        /// Bit 1 of Index 5, read back from R bit 1 in the same switch case as ResetSetting.
        /// </summary>
        public bool ROpentestThresholdValue1
        {
            get { return _rOpentestThresholdValue1; }
            set
            {
                if (value == _rOpentestThresholdValue1) return;
                _rOpentestThresholdValue1 = value;
                var newModel = new List<UCPropertyNotifyModel>() {
                new UCPropertyNotifyModel(){
                Index=5, RGBType=RGBType.All,
                StartBitIndex=1,
                EndBitIndex=1,
                Value=value?1:0 }};

                UCPropertyNotify?.Invoke(newModel);
                RaisePropertyChanged(nameof(ROpentestThresholdValue1));
            }
        }

        private byte _DarkblockoR = 0;
        /// <summary>
        /// Index 8 holds three 5-bit fields on each channel: bits 14..10 (Darkblocko), 9..5
        /// (DarkblockoTwo) and 4..0 (DarkblockoThr). Each of the nine properties writes only its
        /// own channel and range. Values read back by SetUCPropertyValue fall between 0 and 31.
        /// </summary>
        public byte DarkblockoR
        {
            get { return _DarkblockoR; }
            set
            {
                if (value == _DarkblockoR)
                    return;
                _DarkblockoR = value;
                var newModel = new List<UCPropertyNotifyModel>() {new UCPropertyNotifyModel(){Index=8,RGBType=RGBType.R,StartBitIndex=14,EndBitIndex=10,Value=value } };
                UCPropertyNotify?.Invoke(newModel);
               RaisePropertyChanged("DarkblockoR");
            }
        }

        private byte _DarkblockoG = 0;
        public byte DarkblockoG
        {
            get { return _DarkblockoG; }
            set
            {
                if (value == _DarkblockoG)
                    return;
                _DarkblockoG = value;
                var newModle = new List<UCPropertyNotifyModel>() { new UCPropertyNotifyModel() { Index = 8, RGBType = RGBType.G, StartBitIndex = 14, EndBitIndex = 10, Value = value } };
                UCPropertyNotify?.Invoke(newModle);
                RaisePropertyChanged(nameof(DarkblockoG));
            }
        }

        private byte _DarkblockoB = 0;
        public byte DarkblockoB
        {
            get { return _DarkblockoB; }
            set
            {
                if (value == _DarkblockoB)
                    return;
                _DarkblockoB = value;
                var newModle = new List<UCPropertyNotifyModel>() { new UCPropertyNotifyModel() { Index = 8, RGBType = RGBType.B, StartBitIndex = 14, EndBitIndex = 10, Value = value } };
                UCPropertyNotify?.Invoke(newModle);
                RaisePropertyChanged(nameof(DarkblockoB));
            }
        }

        private byte _DarkblockoTwoR = 0;
        public byte DarkblockoTwoR
        {
            get { return _DarkblockoTwoR; }
            set
            {
                if (value == _DarkblockoTwoR)
                    return;
                _DarkblockoTwoR = value;
                var newModle = new List<UCPropertyNotifyModel>() { new UCPropertyNotifyModel() { Index = 8, RGBType = RGBType.R, StartBitIndex = 9, EndBitIndex = 5, Value = value } };
                UCPropertyNotify?.Invoke(newModle);
                RaisePropertyChanged(nameof(DarkblockoTwoR));
            }
        }

        private byte _DarkblockoTwoG = 0;
        public byte DarkblockoTwoG
        {
            get { return _DarkblockoTwoG; }
            set
            {
                if (value == _DarkblockoTwoG)
                    return;
                _DarkblockoTwoG = value;
                var newModle = new List<UCPropertyNotifyModel>() { new UCPropertyNotifyModel() { Index = 8, RGBType = RGBType.G, StartBitIndex = 9, EndBitIndex = 5, Value = value } };
                UCPropertyNotify?.Invoke(newModle);
                RaisePropertyChanged(nameof(DarkblockoTwoG));
            }
        }

        private byte _DarkblockoTwoB = 0;
        public byte DarkblockoTwoB
        {
            get { return _DarkblockoTwoB; }
            set
            {
                if (value == _DarkblockoTwoB)
                    return;
                _DarkblockoTwoB = value;
                var newModle = new List<UCPropertyNotifyModel>() { new UCPropertyNotifyModel() { Index = 8, RGBType = RGBType.B, StartBitIndex = 9, EndBitIndex = 5, Value = value } };
                UCPropertyNotify?.Invoke(newModle);
                RaisePropertyChanged(nameof(DarkblockoTwoB));
            }
        }

        private byte _DarkblockoThrR = 0;
        public byte DarkblockoThrR
        {
            get { return _DarkblockoThrR; }
            set
            {
                if (value == _DarkblockoThrR)
                    return;
                _DarkblockoThrR = value;
                var newModle = new List<UCPropertyNotifyModel>() { new UCPropertyNotifyModel() { Index = 8, RGBType = RGBType.R, StartBitIndex = 4, EndBitIndex = 0, Value = value } };
                UCPropertyNotify?.Invoke(newModle);
                RaisePropertyChanged(nameof(DarkblockoThrR));
            }
        }
        private byte _DarkblockoThrG = 0;
        public byte DarkblockoThrG
        {
            get { return _DarkblockoThrG; }
            set
            {
                if (value == _DarkblockoThrG)
                    return;
                _DarkblockoThrG = value;
                var newModle = new List<UCPropertyNotifyModel>() { new UCPropertyNotifyModel() { Index = 8, RGBType = RGBType.G, StartBitIndex = 4, EndBitIndex = 0, Value = value } };
                UCPropertyNotify?.Invoke(newModle);
                RaisePropertyChanged(nameof(DarkblockoThrG));
            }
        }

        private byte _DarkblockoThrB = 0;
        public byte DarkblockoThrB
        {
            get { return _DarkblockoThrB; }
            set
            {
                if (value == _DarkblockoThrB)
                    return;
                _DarkblockoThrB = value;
                var newModle = new List<UCPropertyNotifyModel>() { new UCPropertyNotifyModel() { Index = 8, RGBType = RGBType.B, StartBitIndex = 4, EndBitIndex = 0, Value = value } };
                UCPropertyNotify?.Invoke(newModle);
                RaisePropertyChanged(nameof(DarkblockoThrB));
            }
        }

        #region 暗场补偿和刷新辅助检测
        //暗场补偿和刷新辅助检测首次
        private int theFirstScanDarkCompensationR = 0;//暗场补偿和刷新辅助检测首次
        /// <summary>
        /// Index 9 uses the same three 5-bit layout per channel as Index 8:
        /// TheFirstScanDarkCompensation at bits 14..10, RefreshFanCheckUp1 at 9..5 and
        /// ConditionText at 4..0. These properties are int, but SetUCPropertyValue casts each read
        /// through byte.
        /// </summary>
        public int TheFirstScanDarkCompensationR
        {
            get { return theFirstScanDarkCompensationR; }
            set
            {
                if (value == theFirstScanDarkCompensationR)
                    return;
                theFirstScanDarkCompensationR = value;
                var newModel = new List<UCPropertyNotifyModel>() { new UCPropertyNotifyModel() { Index = 9, RGBType = RGBType.R, StartBitIndex = 14, EndBitIndex = 10, Value = value } };
                UCPropertyNotify?.Invoke(newModel);
                RaisePropertyChanged(nameof(TheFirstScanDarkCompensationR));
            }
        }
        private int theFirstScanDarkCompensationG = 0;
        public int TheFirstScanDarkCompensationG
        {
            get { return theFirstScanDarkCompensationG; }
            set
            {
                if (value == theFirstScanDarkCompensationG)
                    return;
                theFirstScanDarkCompensationG = value;
                var newModel = new List<UCPropertyNotifyModel>() { new UCPropertyNotifyModel() { Index = 9, RGBType = RGBType.G, StartBitIndex = 14, EndBitIndex = 10, Value = value } };
                UCPropertyNotify?.Invoke(newModel);
                RaisePropertyChanged(nameof(TheFirstScanDarkCompensationG));
            }
        }
        private int theFirstScanDarkCompensationB = 0;
        public int TheFirstScanDarkCompensationB
        {
            get { return theFirstScanDarkCompensationB; }
            set
            {
                if (value == theFirstScanDarkCompensationB)
                    return;
                theFirstScanDarkCompensationB = value;
                var newModel = new List<UCPropertyNotifyModel>() { new UCPropertyNotifyModel() { Index = 9, RGBType = RGBType.B, StartBitIndex = 14, EndBitIndex = 10, Value = value } };
                UCPropertyNotify?.Invoke(newModel);
                RaisePropertyChanged(nameof(TheFirstScanDarkCompensationB));
            }
        }

        private int refreshFanCheckUp1R = 0;//刷新辅助检测上1
        /// <summary>
        /// The middle 5-bit field of Index 9 on R; the G and B variants below differ only in
        /// channel.
        /// </summary>
        public int RefreshFanCheckUp1R
        {
            get { return refreshFanCheckUp1R; }
            set
            {
                if (value == refreshFanCheckUp1R)
                    return;
                refreshFanCheckUp1R = value;
                var newModel = new List<UCPropertyNotifyModel>();
                newModel.Add(new UCPropertyNotifyModel() { Index = 9, RGBType = RGBType.R, StartBitIndex = 9, EndBitIndex = 5, Value = value });
                UCPropertyNotify?.Invoke(newModel);
                RaisePropertyChanged(nameof(RefreshFanCheckUp1R));
            }
        }
        private int refreshFanCheckUp1G = 0;
        public int RefreshFanCheckUp1G
        {
            get { return refreshFanCheckUp1G; }
            set
            {
                if (value == refreshFanCheckUp1G)
                    return;
                refreshFanCheckUp1G = value;
                var newModel = new List<UCPropertyNotifyModel>();
                newModel.Add(new UCPropertyNotifyModel() { Index = 9, RGBType = RGBType.G, StartBitIndex = 9, EndBitIndex = 5, Value = value });
                UCPropertyNotify?.Invoke(newModel);
                RaisePropertyChanged(nameof(RefreshFanCheckUp1G));
            }
        }
        private int refreshFanCheckUp1B = 0;
        public int RefreshFanCheckUp1B
        {
            get { return refreshFanCheckUp1B; }
            set
            {
                if (value == refreshFanCheckUp1B)
                    return;
                refreshFanCheckUp1B = value;
                var newModel = new List<UCPropertyNotifyModel>();
                newModel.Add(new UCPropertyNotifyModel() { Index = 9, RGBType = RGBType.B, StartBitIndex = 9, EndBitIndex = 5, Value = value });
                UCPropertyNotify?.Invoke(newModel);
                RaisePropertyChanged(nameof(RefreshFanCheckUp1B));
            }
        }

        private int conditionTextR = 0;//暗场补偿和刷新辅助检测下1
        /// <summary>
        /// The low 5-bit field of Index 9 on R, read back together with the other Index 9 fields in
        /// case 9.
        /// </summary>
        public int ConditionTextR
        {
            get { return conditionTextR; }
            set
            {
                if (value == conditionTextR)
                    return;
                conditionTextR = value;
                var newModel = new List<UCPropertyNotifyModel>() { new UCPropertyNotifyModel() { Index = 9, RGBType = RGBType.R, StartBitIndex = 4, EndBitIndex = 0, Value = value } };
                UCPropertyNotify?.Invoke(newModel);
                RaisePropertyChanged(nameof(ConditionTextR));
            }
        }
        private int conditionTextG = 0;
        public int ConditionTextG
        {
            get { return conditionTextG; }
            set
            {
                if (value == conditionTextG)
                    return;
                conditionTextG = value;
                var newModel = new List<UCPropertyNotifyModel>() { new UCPropertyNotifyModel() { Index = 9, RGBType = RGBType.G, StartBitIndex = 4, EndBitIndex = 0, Value = value } };
                UCPropertyNotify?.Invoke(newModel);
                RaisePropertyChanged(nameof(ConditionTextG));
            }
        }
        private int conditionTextB = 0;
        public int ConditionTextB
        {
            get { return conditionTextB; }
            set
            {
                if (value == conditionTextB)
                    return;
                conditionTextB = value;
                var newModel = new List<UCPropertyNotifyModel>() { new UCPropertyNotifyModel() { Index = 9, RGBType = RGBType.B, StartBitIndex = 4, EndBitIndex = 0, Value = value } };
                UCPropertyNotify?.Invoke(newModel);
                RaisePropertyChanged(nameof(ConditionTextB));
            }
        }
        #endregion


        //保护设置
        private byte _protectionSettingR = 0;
        /// <summary>
        /// A 2-bit field, bits 9..8 of Index 10, on each colour channel, so read-back values are 0
        /// to 3.
        /// </summary>
        public byte ProtectionSettingR
        {
            get { return _protectionSettingR; }
            set
            {
                if (value == _protectionSettingR)
                    return;
                _protectionSettingR = value;
                List<UCPropertyNotifyModel> registers = new List<UCPropertyNotifyModel>();
                registers.Add(new UCPropertyNotifyModel() { Index = 10, RGBType = RGBType.R, StartBitIndex = 9, EndBitIndex = 8, Value = value });
                UCPropertyNotify?.Invoke(registers);
                RaisePropertyChanged(nameof(ProtectionSettingR));
            }
        }
        private byte _protectionSettingG = 0;
        public byte ProtectionSettingG
        {
            get { return _protectionSettingG; }
            set
            {
                if (value == _protectionSettingG)
                    return;
                _protectionSettingG = value;
                List<UCPropertyNotifyModel> registers = new List<UCPropertyNotifyModel>();
                registers.Add(new UCPropertyNotifyModel() { Index = 10, RGBType = RGBType.G, StartBitIndex = 9, EndBitIndex = 8, Value = value });
                UCPropertyNotify?.Invoke(registers);
                RaisePropertyChanged(nameof(ProtectionSettingG));
            }
        }
        private byte _protectionSettingB = 0;
        public byte ProtectionSettingB
        {
            get { return _protectionSettingB; }
            set
            {
                if (value == _protectionSettingB)
                    return;
                _protectionSettingB = value;
                List<UCPropertyNotifyModel> registers = new List<UCPropertyNotifyModel>();
                registers.Add(new UCPropertyNotifyModel() { Index = 10, RGBType = RGBType.B, StartBitIndex = 9, EndBitIndex = 8, Value = value });
                UCPropertyNotify?.Invoke(registers);
                RaisePropertyChanged(nameof(ProtectionSettingB));
            }
        }

        #region 增益可调
        private int _VDDR = 0;
        /// <summary>
        /// A one-bit selector at bit 12 of Index 11 on each colour channel, read back from bit 12
        /// of R, G and B. Its value decides between the two-band and three-band rules in
        /// SetGainSettingReg.
        /// </summary>
        public int VDDR
        {
            get { return _VDDR; }
            set
            {
                if (value == _VDDR)
                    return;
                // The gain band is re-chosen from the new VDD before the VDD bit is sent. Here the
                // VrextR percentage is passed as gain and GainR as the channel gain.
                SetGainSettingReg(value, VrextR, GainR, RGBType.R);
                _VDDR = value;
                var newModel = new List<UCPropertyNotifyModel>() { new UCPropertyNotifyModel() { Index = 11, RGBType = RGBType.R, StartBitIndex = 12, EndBitIndex = 12, Value = value } };
                UCPropertyNotify?.Invoke(newModel);
                RaisePropertyChanged(nameof(VDDR));
            }
        }
        private int _VDDG = 0;
        public int VDDG
        {
            get { return _VDDG; }
            set
            {
                if (value == _VDDG)
                    return;
                SetGainSettingReg(value, VrextG, GainG, RGBType.G);
                _VDDG = value;
                var newModle = new List<UCPropertyNotifyModel>() { new UCPropertyNotifyModel() { Index = 11, RGBType = RGBType.G, StartBitIndex = 12, EndBitIndex = 12, Value = value } };
                UCPropertyNotify?.Invoke(newModle);
                RaisePropertyChanged(nameof(VDDG));
            }
        }
        private int _VDDB = 0;
        /// <summary>
        /// Same as VDDR for the B channel. Because the new value is passed straight to
        /// SetGainSettingReg, storing the field first does not change the band choice.
        /// </summary>
        public int VDDB
        {
            get { return _VDDB; }
            set
            {
                if (value == _VDDB)
                    return;
                _VDDB = value;
                SetGainSettingReg(value, VrextB, GainB, RGBType.B);
                var newModle = new List<UCPropertyNotifyModel>() { new UCPropertyNotifyModel() { Index = 11, RGBType = RGBType.B, StartBitIndex = 12, EndBitIndex = 12, Value = value } };
                UCPropertyNotify?.Invoke(newModle);
                RaisePropertyChanged(nameof(VDDB));
            }
        }



        private int _maxCoupling = 0;
        /// <summary>
        /// The upper bound for the three Textragclkdummy3 values. It is refreshed from bits 15..0
        /// of the receiver card's group 5 VRed at the start of each SetUCPropertyValue call, and it
        /// has no equality check.
        /// </summary>
        public int MaxCoupling
        {
            get { return _maxCoupling; }
            set
            {
                _maxCoupling = value;
                RaisePropertyChanged(nameof(MaxCoupling));
            }
        }
        // 耦合补偿
        private ushort _textragclkdummy3R = 0;
        /// <summary>
        /// A 10-bit field, bits 9..0 of Index 11, on each colour channel. The equality test runs
        /// before clamping, so an over-limit entry is cut to MaxCoupling, then stored, sent and
        /// raised, which moves the bound control back. Example: with MaxCoupling at 300, an input
        /// of 512 writes 300. MaxCoupling starts at 0, so until SetUCPropertyValue runs every value
        /// becomes 0.
        /// </summary>
        public ushort Textragclkdummy3R
        {
            get { return _textragclkdummy3R; }
            set
            {
                if (value == _textragclkdummy3R)
                    return;
                if (value > MaxCoupling)
                {
                    value = (ushort)MaxCoupling;
                }

                _textragclkdummy3R = value;
                var newModle = new List<UCPropertyNotifyModel>() { new UCPropertyNotifyModel() { Index = 11, RGBType = RGBType.R, StartBitIndex = 9, EndBitIndex = 0, Value = value } };
                UCPropertyNotify?.Invoke(newModle);
                RaisePropertyChanged(nameof(Textragclkdummy3R));
            }
        }
        private ushort _textragclkdummy3G = 0;
        /// <summary>
        /// Applies the same clamp to MaxCoupling as the R channel, here on G.
        /// </summary>
        public ushort Textragclkdummy3G
        {
            get { return _textragclkdummy3G; }
            set
            {
                if (value == _textragclkdummy3G)
                    return;
                if (value > _maxCoupling)
                {
                    value = (ushort)MaxCoupling;
                }
                _textragclkdummy3G = value;
                var newModle = new List<UCPropertyNotifyModel>() { new UCPropertyNotifyModel() { Index = 11, RGBType = RGBType.G, StartBitIndex = 9, EndBitIndex = 0, Value = value } };
                UCPropertyNotify?.Invoke(newModle);
                RaisePropertyChanged(nameof(Textragclkdummy3G));
            }
        }
        private ushort _textragclkdummy3B = 0;
        public ushort Textragclkdummy3B
        {
            get { return _textragclkdummy3B; }
            set
            {
                if (value == _textragclkdummy3B)
                    return;
                if (value > _maxCoupling)
                {
                    value = (ushort)MaxCoupling;
                }
                _textragclkdummy3B = value;
                var newModle = new List<UCPropertyNotifyModel>() { new UCPropertyNotifyModel() { Index = 11, RGBType = RGBType.B, StartBitIndex = 9, EndBitIndex = 0, Value = value } };
                UCPropertyNotify?.Invoke(newModle);
                RaisePropertyChanged(nameof(Textragclkdummy3B));
            }
        }


        //刷新首次差分检测配置
        private int refreshFanCheckFirstR = 0;
        /// <summary>
        /// A 6-bit field, bits 15..10 of Index 12, on each colour channel; it is read back in case
        /// 12 together with ResistanceB.
        /// </summary>
        public int RefreshFanCheckFirstR
        {
            get { return refreshFanCheckFirstR; }
            set
            {
                if (value == refreshFanCheckFirstR)
                    return;
                refreshFanCheckFirstR = value;
                var newModel = new List<UCPropertyNotifyModel>() { new UCPropertyNotifyModel() { Index = 12, RGBType = RGBType.R, StartBitIndex = 15, EndBitIndex = 10, Value = value } };
                UCPropertyNotify?.Invoke(newModel);
                RaisePropertyChanged(nameof(RefreshFanCheckFirstR));
            }
        }
        private int refreshFanCheckFirstG = 0;
        public int RefreshFanCheckFirstG
        {
            get { return refreshFanCheckFirstG; }
            set
            {
                if (value == refreshFanCheckFirstG)
                    return;
                refreshFanCheckFirstG = value;
                var newModel = new List<UCPropertyNotifyModel>() { new UCPropertyNotifyModel() { Index = 12, RGBType = RGBType.G, StartBitIndex = 15, EndBitIndex = 10, Value = value } };
                UCPropertyNotify?.Invoke(newModel);
                RaisePropertyChanged(nameof(RefreshFanCheckFirstG));
            }
        }
        private int refreshFanCheckFirstB = 0;
        public int RefreshFanCheckFirstB
        {
            get { return refreshFanCheckFirstB; }
            set
            {
                if (value == refreshFanCheckFirstB)
                    return;
                refreshFanCheckFirstB = value;
                var newModel = new List<UCPropertyNotifyModel>() { new UCPropertyNotifyModel() { Index = 12, RGBType = RGBType.B, StartBitIndex = 15, EndBitIndex = 10, Value = value } };
                UCPropertyNotify?.Invoke(newModel);
                RaisePropertyChanged(nameof(RefreshFanCheckFirstB));
            }
        }

        #endregion

        #region 亮度补偿
        private byte _rCurrentGain = 0;
        /// <summary>
        /// An 8-bit gain code at bits 7..0 of Index 14. Codes 128 to 169 are never stored: a value
        /// in that range moves by 42 in the direction of change from the stored code. Stepping up
        /// from 127 to 128 stores and sends 170, and stepping down from 170 to 169 stores and sends
        /// 127. Each stored code also recomputes VrextR through UpdateGainVrext, which carries on
        /// into GainR and the R gain band.
        /// </summary>
        public byte RCurrentGain
        {
            get { return _rCurrentGain; }
            set
            {
                if (value == _rCurrentGain)
                    return;
                if (value < 128 || value > 169)
                {
                    _rCurrentGain = value;
                    var newModel = new List<UCPropertyNotifyModel> { new UCPropertyNotifyModel() { Index = 14, RGBType = RGBType.R, StartBitIndex = 7, EndBitIndex = 0, Value = value } };
                    // VrextR is set before this notification, so when it changes, the Index 4 and
                    // Index 15 notifications from the band choice go out before this Index 14 one.
                    VrextR = UpdateGainVrext(value);
                    UCPropertyNotify?.Invoke(newModel);
                }
                else
                {
                    if (value > _rCurrentGain)
                    {
                        _rCurrentGain = (byte)(value + 42);
                        var newModel = new List<UCPropertyNotifyModel> { new UCPropertyNotifyModel() { Index = 14, RGBType = RGBType.R, StartBitIndex = 7, EndBitIndex = 0, Value = value + 42 } };
                        VrextR = UpdateGainVrext((byte)(value + 42));
                        UCPropertyNotify?.Invoke(newModel);
                    }
                    else
                    {
                        _rCurrentGain = (byte)(value - 42);
                        var newModel = new List<UCPropertyNotifyModel> { new UCPropertyNotifyModel() { Index = 14, RGBType = RGBType.R, StartBitIndex = 7, EndBitIndex = 0, Value = value - 42 } };
                        VrextR = UpdateGainVrext((byte)(value - 42));
                        UCPropertyNotify?.Invoke(newModel);
                    }
                }
                RaisePropertyChanged(nameof(RCurrentGain));
            }
        }
        private byte _gCurrentGain = 0;
        /// <summary>
        /// Follows the same rule for skipping 128 to 169 as RCurrentGain, for the G channel, and
        /// feeds VrextG.
        /// </summary>
        public byte GCurrentGain
        {
            get { return _gCurrentGain; }
            set
            {
                if (value == _gCurrentGain)
                    return;
                if (value < 128 || value > 169)
                {
                    _gCurrentGain = value;
                    var newModel = new List<UCPropertyNotifyModel> { new UCPropertyNotifyModel() { Index = 14, RGBType = RGBType.G, StartBitIndex = 7, EndBitIndex = 0, Value = value } };
                    VrextG = UpdateGainVrext(value);
                    UCPropertyNotify?.Invoke(newModel);
                }
                else
                {
                    if (value > _gCurrentGain)
                    {
                        _gCurrentGain = (byte)(value + 42);
                        var newModel = new List<UCPropertyNotifyModel> { new UCPropertyNotifyModel() { Index = 14, RGBType = RGBType.G, StartBitIndex = 7, EndBitIndex = 0, Value = value + 42 } };
                        VrextG = UpdateGainVrext((byte)(value + 42));
                        UCPropertyNotify?.Invoke(newModel);
                    }
                    else
                    {
                        _gCurrentGain = (byte)(value - 42);
                        var newModel = new List<UCPropertyNotifyModel> { new UCPropertyNotifyModel() { Index = 14, RGBType = RGBType.G, StartBitIndex = 7, EndBitIndex = 0, Value = value - 42 } };
                        VrextG = UpdateGainVrext((byte)(value - 42));
                        UCPropertyNotify?.Invoke(newModel);
                    }
                }
                RaisePropertyChanged(nameof(GCurrentGain));
            }
        }
        private byte _bCurrentGain = 0;
        /// <summary>
        /// Follows the same rule for skipping 128 to 169 as RCurrentGain, for the B channel, and
        /// feeds VrextB.
        /// </summary>
        public byte BCurrentGain
        {
            get { return _bCurrentGain; }
            set
            {
                if (value == _bCurrentGain)
                    return;
                if (value < 128 || value > 169)
                {
                    _bCurrentGain = value;
                    var newModel = new List<UCPropertyNotifyModel> { new UCPropertyNotifyModel() { Index = 14, RGBType = RGBType.B, StartBitIndex = 7, EndBitIndex = 0, Value = value } };

                    VrextB = UpdateGainVrext(value);
                    UCPropertyNotify?.Invoke(newModel);
                }
                else
                {
                    if (value > _bCurrentGain)
                    {
                        _bCurrentGain = (byte)(value + 42);
                        var newModel = new List<UCPropertyNotifyModel> { new UCPropertyNotifyModel() { Index = 14, RGBType = RGBType.B, StartBitIndex = 7, EndBitIndex = 0, Value = value + 42 } };
                        VrextB = UpdateGainVrext((byte)(value + 42));
                        UCPropertyNotify?.Invoke(newModel);
                    }
                    else
                    {
                        _bCurrentGain = (byte)(value - 42);
                        var newModel = new List<UCPropertyNotifyModel> { new UCPropertyNotifyModel() { Index = 14, RGBType = RGBType.B, StartBitIndex = 7, EndBitIndex = 0, Value = value - 42 } };
                        VrextB = UpdateGainVrext((byte)(value - 42));
                        UCPropertyNotify?.Invoke(newModel);
                    }
                }
                RaisePropertyChanged(nameof(BCurrentGain));
            }
        }
        private int _gainSettingR = 0;
        /// <summary>
        /// A band index from 0 to 2 that selects this channel's label from CurrentGearItemListOne,
        /// so it must stay in that range for the lookup. The 2-bit field at bits 13..12 of Index 15
        /// stores index 2 as 3, so the written codes are 0, 1 and 3; SetUCPropertyValue maps 3 back
        /// to 2.
        /// </summary>
        public int GainSettingR
        {
            get { return _gainSettingR; }
            set
            {
                if (value == _gainSettingR)
                    return;

                _gainSettingR = value;
                var newModel = new List<UCPropertyNotifyModel>() { new UCPropertyNotifyModel() { Index = 15, RGBType = RGBType.R, StartBitIndex = 13, EndBitIndex = 12, Value = value == 2 ? 3 : value } };
                GainSettingstrR = CurrentGearItemListOne[value];
                UCPropertyNotify?.Invoke(newModel);
            }
        }
        private string _gainSettingstrR = "";
        /// <summary>
        /// Localized label for the R band; UpdateLanguage refreshes it when the language switches.
        /// </summary>
        public string GainSettingstrR
        {
            get { return _gainSettingstrR; }
            set
            {
                if (value == _gainSettingstrR)
                    return;
                _gainSettingstrR = value;
                RaisePropertyChanged(nameof(GainSettingstrR));
            }
        }

        private int _gainSettingG = 0;
        public int GainSettingG
        {
            get { return _gainSettingG; }
            set
            {
                if (value == _gainSettingG)
                    return;

                _gainSettingG = value;
                var newModel = new List<UCPropertyNotifyModel>() { new UCPropertyNotifyModel() { Index = 15, RGBType = RGBType.G, StartBitIndex = 13, EndBitIndex = 12, Value = value == 2 ? 3 : value } };
                GainSettingstrG = CurrentGearItemListOne[value];
                UCPropertyNotify?.Invoke(newModel);
            }
        }
        private string _gainSettingstrG = "";
        public string GainSettingstrG
        {
            get { return _gainSettingstrG; }
            set
            {
                if (value == _gainSettingstrG)
                    return;
                _gainSettingstrG = value;
                RaisePropertyChanged(nameof(GainSettingstrG));
            }
        }

        private int _gainSettingB = 0;
        public int GainSettingB
        {
            get { return _gainSettingB; }
            set
            {
                if (value == _gainSettingB)
                    return;

                _gainSettingB = value;
                var newModel = new List<UCPropertyNotifyModel>() { new UCPropertyNotifyModel() { Index = 15, RGBType = RGBType.B, StartBitIndex = 13, EndBitIndex = 12, Value = value == 2 ? 3 : value } };
                GainSettingstrB = CurrentGearItemListOne[value];
                UCPropertyNotify?.Invoke(newModel);
            }
        }
        private string _gainSettingstrB = "";
        public string GainSettingstrB
        {
            get { return _gainSettingstrB; }
            set
            {
                if (value == _gainSettingstrB)
                    return;
                _gainSettingstrB = value;
                RaisePropertyChanged(nameof(GainSettingstrB));
            }
        }

        private List<string> m_CurrentGearItemListOne = null;
        /// <summary>
        /// Three localized labels in band-index order 0, 1 and 2, rebuilt by InitDataSource. The
        /// GainSetting setters and UpdateLanguage index into it.
        /// </summary>
        public List<string> CurrentGearItemListOne
        {
            get { return m_CurrentGearItemListOne; }
            set
            {
                m_CurrentGearItemListOne = value;
                RaisePropertyChanged("CurrentGearItemListOne");
            }
        }

        private double _vrextR = 0;
        /// <summary>
        /// A percentage derived from RCurrentGain. Changes smaller than 0.000001 are ignored to
        /// absorb floating-point noise. A real change recomputes GainR from the percentage and
        /// ResistanceR via UpdateIout, which also re-selects the R gain band. It then updates text
        /// in the "52.45 %" style.
        /// </summary>
        public double VrextR
        {
            get { return _vrextR; }
            set
            {
                const double epsilon = 0.000001;
                if (Math.Abs(value - VrextR) < epsilon)
                    return;
                _vrextR = value;
                GainR = UpdateIout(value, _resistanceR, RGBType.R);

                VrextRstr = string.Format("{0} %", _vrextR);
                RaisePropertyChanged(nameof(VrextR));
            }
        }

        private string vrextRstr = "";
        /// <summary>
        /// Display text only, with no equality check; VrextR is the only writer here.
        /// </summary>
        public string VrextRstr
        {
            get { return vrextRstr; }
            set
            {
                vrextRstr = value;
                RaisePropertyChanged(nameof(VrextRstr));
            }
        }


        private double _vrextG = 0;
        /// <summary>
        /// Same chain as VrextR, using ResistanceG and ending in GainG and the G band.
        /// </summary>
        public double VrextG
        {
            get { return _vrextG; }
            set
            {
                const double epsilon = 0.000001;
                if (Math.Abs(value - VrextG) < epsilon)
                    return;

                _vrextG = value;

                GainG = UpdateIout(value, _resistanceG, RGBType.G);

                VrextGstr = string.Format("{0} %", _vrextG);
                RaisePropertyChanged(nameof(VrextG));
            }
        }
        private string vrextGstr = "";
        public string VrextGstr
        {
            get { return vrextGstr; }
            set
            {
                vrextGstr = value;

                RaisePropertyChanged(nameof(VrextGstr));
            }
        }
        private double _vrextB = 0;
        public double VrextB
        {
            get { return _vrextB; }
            set
            {
                const double epsilon = 0.000001;
                if (Math.Abs(value - VrextB) < epsilon)
                    return;
                _vrextB = value;
                GainB = UpdateIout(value, _resistanceB, RGBType.B);

                VrextBstr = string.Format("{0} %", _vrextB);
                RaisePropertyChanged(nameof(VrextB));
            }
        }
        private string vrextBstr = "";
        public string VrextBstr
        {
            get { return vrextBstr; }
            set
            {
                vrextBstr = value;

                RaisePropertyChanged(nameof(VrextBstr));
            }
        }


        private int _resistanceR = 0;
        /// <summary>
        /// A 13-bit value at bits 12..0 on channel A of the Index given in its model. After sending
        /// it, GainR is recomputed from the stored VrextR and the new resistance, which can also
        /// change the R gain band. The resistance is the divisor in UpdateIout.
        /// </summary>
        public int ResistanceR
        {
            get { return _resistanceR; }
            set
            {
                if (value == _resistanceR)
                    return;
                _resistanceR = value;
                var newModle = new List<UCPropertyNotifyModel>();
                newModle.Add(new UCPropertyNotifyModel() { Index = 8, RGBType = RGBType.A, StartBitIndex = 12, EndBitIndex = 0, Value = value });

                UCPropertyNotify?.Invoke(newModle);
                GainR = UpdateIout(_vrextR, value, RGBType.R);
                RaisePropertyChanged(nameof(ResistanceR));
            }
        }

        private int _resistanceG = 0;
        /// <summary>
        /// Same as ResistanceR for the G channel; it recomputes GainG from VrextG.
        /// </summary>
        public int ResistanceG
        {
            get { return _resistanceG; }
            set
            {
                if (value == _resistanceG)
                    return;
                _resistanceG = value;
                var newModle = new List<UCPropertyNotifyModel>();
                newModle.Add(new UCPropertyNotifyModel() { Index = 9, RGBType = RGBType.A, StartBitIndex = 12, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(newModle);
                GainG = UpdateIout(_vrextG, value, RGBType.G);
                RaisePropertyChanged(nameof(ResistanceG));
            }
        }

        private int _resistanceB = 0;
        /// <summary>
        /// Same as ResistanceR for the B channel; it recomputes GainB from VrextB.
        /// </summary>
        public int ResistanceB
        {
            get { return _resistanceB; }
            set
            {
                if (value == _resistanceB)
                    return;
                _resistanceB = value;
                var newModle = new List<UCPropertyNotifyModel>();
                newModle.Add(new UCPropertyNotifyModel() { Index = 11, RGBType = RGBType.A, StartBitIndex = 12, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(newModle);

                GainB = UpdateIout(_vrextB, value, RGBType.B);
                RaisePropertyChanged(nameof(ResistanceB));
            }

        }

        private double _gainR = 0;
        /// <summary>
        /// Channel gain computed by UpdateIout. It is shown only, is not a register field, and has
        /// no equality check.
        /// </summary>
        public double GainR
        {
            get { return _gainR; }
            set
            {
                _gainR = value;
                RaisePropertyChanged(nameof(GainR));
            }
        }

        private double _gainG = 0;
        public double GainG
        {
            get { return _gainG; }
            set
            {
                _gainG = value;
                RaisePropertyChanged(nameof(GainG));
            }
        }

        private double _gainB = 0;
        public double GainB
        {
            get { return _gainB; }
            set
            {
                _gainB = value;
                RaisePropertyChanged(nameof(GainB));
            }
        }
        #endregion
        /// <summary>
        /// Builds the label list and subscribes UpdateLanguage to the static language-switch event.
        /// Removing before adding leaves this instance with one subscription from the constructor.
        /// </summary>
        public UC_MBS7252_ExtendViewModel()
        {
            InitDataSource();
            ConstValue.SwitchLanguage -= new System.Action(UpdateLanguage);
            ConstValue.SwitchLanguage += new System.Action(UpdateLanguage);
        }
        /// <summary>
        /// Replaces the label list on each call and raises PropertyChanged for it; the order must
        /// match the band indices 0, 1 and 2.
        /// </summary>
        private void InitDataSource()
        {                 
            CurrentGearItemListOne = new List<string>() { 
                LangStrResource.ModeBase.GetLangStrEx("大电流","Cabinet_bigGain"),
                LangStrResource.ModeBase.GetLangStrEx("中电流","Cabinet_modGain"),
                LangStrResource.ModeBase.GetLangStrEx("小电流","Cabinet_smallGain") };
        }
        /// <summary>
        /// Loads properties from one register group. register.Index is 1-based, so Index 1 is case
        /// 0. A null register, an Index below 1 or a missing list returns early. Because values go
        /// through the setters, every field that differs from the current property is also pushed
        /// to UCPropertyNotify. Shifted indices 3, 4, 6, 7, 13 and anything above 15 have no case
        /// and are ignored.
        /// </summary>
        public void SetUCPropertyValue(Register register)
        {
            if (_registerList == null || register == null || register.Index < 1)
                return;
            // MaxCoupling is refreshed first so the Textragclkdummy3 clamps in case 11 use the
            // card's current bound. It reads the receiver card's group 5, not the register passed
            // in.
            MaxCoupling = (int)UIntOperation.GetBitsValue(CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[5].VRed, 15, 0);
            int _index = register.Index - 1;
            switch (_index)
            {
                case 0:

                    // Bits 1..0 of V hold the base low-ash code, while R holds the band-adjusted
                    // code that the selector shows. V's bits are written back after the setter
                    // chain, so they end equal to what was read here.
                    byte lowAshValue = (byte)UIntOperation.GetBitsValue(register.V, 1, 0);
                    LowAshUniformityImproved1 = (byte)(UIntOperation.GetBitsValue(register.R, 1, 0) + 1);
                    register.V = UIntOperation.SetBitsValue(register.V, 1, 0, lowAshValue);//xde_xaide处理完成后，需要恢复基础数据。

                    break;

                case 1:
                    // Index 1 carries two fields read from different words: the sync bit from R
                    // and the dead time from G.
                    RowScanningSynchronizationMode = (byte)UIntOperation.GetBitsValue(register.R, 15, 15);
                    Tdeadtime = (ushort)UIntOperation.GetBitsValue(register.G, 9, 0);

                    break;
                case 2:
                    Tdummytime = (byte)UIntOperation.GetBitsValue(register.G, 7, 0);
                    EnableToRemoveBadPoints = UIntOperation.GetBitsValue(register.G, 11, 11) == 1;
                    break;
                case 5:
                    ResetSetting = UIntOperation.GetBitsValue(register.R, 15, 15) == 1;
                    ROpentestThresholdValue1 = (byte)UIntOperation.GetBitsValue(register.R, 1, 1) == 1;
                    break;
                case 8:
                    DarkblockoR = (byte)UIntOperation.GetBitsValue(register.R, 14, 10);
                    DarkblockoG = (byte)UIntOperation.GetBitsValue(register.G, 14, 10);
                    DarkblockoB = (byte)UIntOperation.GetBitsValue(register.B, 14, 10);
                    DarkblockoTwoR = (byte)UIntOperation.GetBitsValue(register.R, 9, 5);
                    DarkblockoTwoG = (byte)UIntOperation.GetBitsValue(register.G, 9, 5);
                    DarkblockoTwoB = (byte)UIntOperation.GetBitsValue(register.B, 9, 5);
                    DarkblockoThrR = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                    DarkblockoThrG = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                    DarkblockoThrB = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    break;
                case 9:
                    TheFirstScanDarkCompensationR = (byte)UIntOperation.GetBitsValue(register.R, 14, 10);
                    TheFirstScanDarkCompensationG = (byte)UIntOperation.GetBitsValue(register.G, 14, 10);
                    TheFirstScanDarkCompensationB = (byte)UIntOperation.GetBitsValue(register.B, 14, 10);
                    RefreshFanCheckUp1R = (byte)UIntOperation.GetBitsValue(register.R, 9, 5);
                    RefreshFanCheckUp1G = (byte)UIntOperation.GetBitsValue(register.G, 9, 5);
                    RefreshFanCheckUp1B = (byte)UIntOperation.GetBitsValue(register.B, 9, 5);
                    ConditionTextR = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                    ConditionTextG = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                    ConditionTextB = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    // ResistanceR is read from V of this group; cases 10 and 12 read ResistanceG
                    // and ResistanceB from V in the same way.
                    ResistanceR = (ushort)UIntOperation.GetBitsValue(register.V, 12, 0);
                    break;
                case 10:
                    ProtectionSettingR = (byte)UIntOperation.GetBitsValue(register.R, 9, 8);
                    ProtectionSettingG = (byte)UIntOperation.GetBitsValue(register.G, 9, 8);
                    ProtectionSettingB = (byte)UIntOperation.GetBitsValue(register.B, 9, 8);
                    ResistanceG = (ushort)UIntOperation.GetBitsValue(register.V, 12, 0);
                    break;
                case 11:
                    // VDD bits are read before the coupling values, and the band flags come last.
                    // XAIDeBand is set before XdeBand, so when both change, the second setter
                    // recomputes the enable states and register 0 with both flags at their new
                    // values.
                    VDDR = (byte)UIntOperation.GetBitsValue(register.R, 12, 12);
                    VDDG = (byte)UIntOperation.GetBitsValue(register.G, 12, 12);
                    VDDB = (byte)UIntOperation.GetBitsValue(register.B, 12, 12);
                    Textragclkdummy3R = (ushort)UIntOperation.GetBitsValue(register.R, 9, 0);
                    Textragclkdummy3G = (ushort)UIntOperation.GetBitsValue(register.G, 9, 0);
                    Textragclkdummy3B = (ushort)UIntOperation.GetBitsValue(register.B, 9, 0);
                    XAIDeBand = UIntOperation.GetBitsValue(register.V, 14, 14) != 0;
                    XdeBand = UIntOperation.GetBitsValue(register.V, 15, 15) != 0;
                    break;
                case 12:
                    ResistanceB = (ushort)UIntOperation.GetBitsValue(register.V, 12, 0);
                    RefreshFanCheckFirstR = (byte)UIntOperation.GetBitsValue(register.R, 15, 10);
                    RefreshFanCheckFirstG = (byte)UIntOperation.GetBitsValue(register.G, 15, 10);
                    RefreshFanCheckFirstB = (byte)UIntOperation.GetBitsValue(register.B, 15, 10);
                    break;
                case 14:
                    // Reverses the 42-step skip of the CurrentGain setters for codes 128 to 169,
                    // taking the direction from the current property value. Example: an R code of
                    // 150 with RCurrentGain at 100 gives 108, which is outside 128..169 and is
                    // stored as it is. With RCurrentGain at 200, it gives 192.
                    if (UIntOperation.GetBitsValue(register.R, 7, 0) < 128 || UIntOperation.GetBitsValue(register.R, 7, 0) > 169)
                    {
                        RCurrentGain = (byte)UIntOperation.GetBitsValue(register.R, 7, 0);
                    }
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
                    if (UIntOperation.GetBitsValue(register.G, 7, 0) < 128 || UIntOperation.GetBitsValue(register.G, 7, 0) > 169)
                    {
                        GCurrentGain = (byte)UIntOperation.GetBitsValue(register.G, 7, 0);
                    }
                    else
                    {
                        if (UIntOperation.GetBitsValue(register.G, 7, 0) > GCurrentGain)
                        {
                            GCurrentGain = (byte)(UIntOperation.GetBitsValue(register.G, 7, 0) - 42);
                        }
                        else
                        {
                            GCurrentGain = (byte)(UIntOperation.GetBitsValue(register.G, 7, 0) + 42);
                        }
                    }
                    if (UIntOperation.GetBitsValue(register.B, 7, 0) < 128 || UIntOperation.GetBitsValue(register.B, 7, 0) > 169)
                    {
                        BCurrentGain = (byte)UIntOperation.GetBitsValue(register.B, 7, 0);
                    }
                    else
                    {
                        if (UIntOperation.GetBitsValue(register.B, 7, 0) > BCurrentGain)
                        {
                            BCurrentGain = (byte)(UIntOperation.GetBitsValue(register.B, 7, 0) - 42);
                        }
                        else
                        {
                            BCurrentGain = (byte)(UIntOperation.GetBitsValue(register.B, 7, 0) + 42);
                        }
                    }
                    break;
                case 15:
                    // Folds register code 3 to band index 2 so the value can index the three
                    // labels; a code of 2 also stays 2.
                    GainSettingR = (byte)(UIntOperation.GetBitsValue(register.R, 13, 12) == 3 ? 2 : UIntOperation.GetBitsValue(register.R, 13, 12));
                    GainSettingG = (byte)(UIntOperation.GetBitsValue(register.G, 13, 12) == 3 ? 2 : UIntOperation.GetBitsValue(register.G, 13, 12));
                    GainSettingB = (byte)(UIntOperation.GetBitsValue(register.B, 13, 12) == 3 ? 2 : UIntOperation.GetBitsValue(register.B, 13, 12));
                    break;

            }
        }
        /// <summary>
        /// Entry point for a register list; null or empty leaves the previous list in place. The
        /// reference is stored before the loop because SetUCPropertyValue and the guarded setters
        /// do nothing without it. Elements are handled in list order, so register 0's low-ash value
        /// is loaded before the band flags of Index 11 adjust it.
        /// </summary>
        public void SetAllRegisterToNormalMode(List<Register> registers)
        {
            if (!(registers?.Count > 0))
            {
                return;
            }
            _registerList = registers;
            foreach (var item in registers)
            {
                SetUCPropertyValue(item);
            }

        }
        public void UpdateDataFromRecvcard()
        {
        }
        /// <summary>
        /// Only sets disposedValue; later calls do nothing further.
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
        /// Runs Dispose(false) and removes UpdateLanguage from the static language event.
        /// </summary>
        ~UC_MBS7252_ExtendViewModel()
        {
            Dispose(disposing: false);
            ConstValue.SwitchLanguage -= new System.Action(UpdateLanguage);
        }
        /// <summary>
        /// Rebuilds the labels in the new language, then re-selects each channel's label from the
        /// stored band index. It uses backing fields because the GainSetting setters return early
        /// when the index is unchanged.
        /// </summary>
        private void UpdateLanguage()
        {
            InitDataSource();    
            GainSettingstrR = CurrentGearItemListOne[_gainSettingR];
            GainSettingstrG = CurrentGearItemListOne[_gainSettingG];
            GainSettingstrB = CurrentGearItemListOne[_gainSettingB];
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Maps an 8-bit gain code to a Vrext percentage with two linear segments, rounded to two
        /// decimals. Below 170 the result is 22 + (code - 42) × 0.525, and from 170 it is 66 +
        /// (code - 170) × 1.56. Examples: 100 gives 52.45, 170 gives 66 and 200 gives 112.8.
        /// </summary>
        private static double UpdateGainVrext(byte Lagin)
        {
            double gainData = 42D;
            double gain = 0.525;
            int vrext = 22;
            if (Lagin >= 170)
            {
                gain = 1.56;
                gainData = 170;
                vrext = 66;
            }
            double iout = Math.Round(vrext + (Lagin - gainData) * gain, 2);
            return iout;
        }

        /// <summary>
        /// 更新GainVrext 
        /// </summary>
        /// <param name="Vrext">百分比单位（%）0~100</param>
        private double UpdateIout(double Vrext, int rext, RGBType rGBType)
        {
            // The channel gain is 18 divided by the resistance, times the percentage as a
            // fraction, rounded to two places. Example: rext 3 and 52.45 % give 6 × 0.5245 =
            // 3.147, so 3.15. The band is then re-chosen with the channel's stored VDD. RGBType
            // values other than R, G and B skip the band step but still return the gain.
            double gainData = Math.Round(18.0 / rext * (Vrext / 100), 2);
            switch (rGBType)
            {
                case RGBType.R:
                    SetGainSettingReg(VDDR, Vrext, gainData, RGBType.R);
                    break;
                case RGBType.G:
                    SetGainSettingReg(VDDG, Vrext, gainData, RGBType.G);
                    break;
                case RGBType.B:
                    SetGainSettingReg(VDDB, Vrext, gainData, RGBType.B);
                    break;
            }
            return gainData;
        }
        /// <summary>
        /// Picks the gain band from the channel gain. With vdd 1 and gain at most 66 there are two
        /// bands, split at 3.7; otherwise there are three, split at 6 and 11. gain is the Vrext
        /// percentage. Example: vdd 1, 52.45 % and channel gain 3.15 select SetGainReg(1, 1).
        /// </summary>
        private void SetGainSettingReg(int vdd, double gain, double channelGain, RGBType rgbType)
        {
            if (vdd == 1 && gain <= 66)
            {
                if (channelGain < 3.7)
                {
                    SetGainReg(1, 1, rgbType);
                }
                else
                {
                    SetGainReg(3, 0, rgbType);
                }
            }
            else
            {
                // Under the three-band rule, a channel gain of 8 selects SetGainReg(1, 1) and 12
                // selects SetGainReg(3, 0).
                if (channelGain < 6)
                {
                    SetGainReg(0, 2, rgbType);
                }
                else if (channelGain < 11)
                {
                    SetGainReg(1, 1, rgbType);
                }
                else
                {
                    SetGainReg(3, 0, rgbType);
                }
            }
        }

        /// <summary>
        /// Sends value1 to bits 15..14 of Index 4 on the given channel, then sets that channel's
        /// band index to value2, which notifies Index 15 and updates the label. The pairs used are
        /// (1, 1), (3, 0) and (0, 2). Other channel types get only the Index 4 notification.
        /// </summary>
        private void SetGainReg(int value1, int value2, RGBType rgbType)
        {
            var updateModle = new List<UCPropertyNotifyModel>()
            {
                new UCPropertyNotifyModel()
                {
                    Index = 4,
                    RGBType = rgbType,
                    StartBitIndex = 15,
                    EndBitIndex = 14,
                    Value = value1
                }
            };

            UCPropertyNotify?.Invoke(updateModle);

            switch (rgbType)
            {
                case RGBType.R:
                    GainSettingR = value2;
                    break;

                case RGBType.G:
                    GainSettingG = value2;
                    break;

                case RGBType.B:
                    GainSettingB = value2;
                    break;

            }
        }

        private static bool IsEqual(double a, double b)
        {
            return Math.Abs(a - b) < 0.000001;
        }

        #region 恢复默认值

        /// <summary>
        /// Each command is created on first get and cached, so later gets return the same instance.
        /// </summary>
        private GalaSoft.MvvmLight.Command.RelayCommand _btnSettingConfig;
        private GalaSoft.MvvmLight.Command.RelayCommand _checkSettingConfig;
        private GalaSoft.MvvmLight.Command.RelayCommand _btnSettingDefault;


        #region 恢复默认值
        public GalaSoft.MvvmLight.Command.RelayCommand BtnSettingConfig
        {
            get
            {
                if (_btnSettingConfig == null)
                {
                    _btnSettingConfig
                       = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                       {
                           OnSetConfig();
                       }
                       );
                }
                return _btnSettingConfig;
            }
        }
        public GalaSoft.MvvmLight.Command.RelayCommand CheckSettingConfig
        {
            get
            {
                if (_checkSettingConfig == null)
                {
                    _checkSettingConfig
                       = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                       {
                           CheckBox_Click();
                       }
               );
                }
                return _checkSettingConfig;
            }
        }

        public GalaSoft.MvvmLight.Command.RelayCommand BtnSettingDefault
        {
            get
            {
                if (_btnSettingDefault == null)
                {
                    _btnSettingDefault
                       = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                       {
                           // Passes the live list, so defaults are written straight into the
                           // registers shared with the host.
                           OnSetConfigDefault(_registerList);
                       }
                       );
                }
                return _btnSettingDefault;
            }
        }


        /// <summary>
        /// Restores defaults in these steps. It builds a receiver card for the driver chip type of
        /// the first module and asks the user to confirm. It copies that card's constant register
        /// groups into the list up to the shorter of the two lengths, re-applies the scan and frame
        /// bits, and reloads every property. Reloading through the setters sends a notification for
        /// each field that changed.
        /// </summary>
        private void OnSetConfigDefault(List<ChipCommon.Model.Register> registers)
        {
            if (!(registers?.Count > 0))
                return;
            // Requires at least one module info on the current receiver card.
            int chipType = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
            ReceiverCard recvCard = FourthChipLoader.GetFourthGenerationReceiverCard(ModuleChipTypeHelpher.Parse(chipType));
            if (recvCard == null)
            {
                return;
            }
            if (!NovaMessageBox.Show(ModeBase.GetLangStrEx("是否恢复默认值？", "chip_IsResetDefaultValue"), System.Windows.MessageBoxButton.YesNo))
            {
                return;
            }
            RegValueGroup[] regGroup = recvCard.ConstData.ChipRegisterGroups;
            // Only the overlap is copied, so extra registers keep their values; for example, 16
            // defaults and 20 registers update the first 16.
            var count = Math.Min(regGroup.Count(), registers.Count);
            for (int i = 0; i < count; i++)
            {
                registers[i].R = regGroup[i].Red;
                registers[i].G = regGroup[i].Green;
                registers[i].B = regGroup[i].Blue;
                registers[i].V = regGroup[i].VRed;
            }
            // Runs after the copy, so the scan and frame bits come from the connected card's
            // configuration rather than from the defaults table.
            SynScanToRegilist(registers);

            foreach (var register in registers)
            {
                SetUCPropertyValue(register);
            }
        }
        /// <summary>
        /// 扫描模式和两倍频数据需要与回读的数据一致，需要特殊处理下
        /// </summary>
        private static void SynScanToRegilist(List<ChipCommon.Model.Register> registers)
        {
            // Does nothing when there are fewer than 10 registers, or when the receiver card or
            // its cabinet info is null.
            if (registers == null || registers.Count < 10 || CommonConstValue.Instance.ReceiverCardInstance == null || CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo == null)
            {
                return;
            }
            int scanType = (int)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;

            int select_doubleFrame = (int)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CapabilityParam.SubFields;
            // doubleFrame is 1 only when SubFields equals 128. Example: scanType 16 writes 15 into
            // bits 10..7 of register 0's R, G and B, and doubleFrame goes into bit 2 of each.
            byte doubleFrame = (byte)(select_doubleFrame == 128 ? 1 : 0);
            //0寄存器
            //提取出从第 10 位到第 7 位的扫描模式
            //第2位的2倍场情况
            registers[0].R = UIntOperation.SetBitsValue(registers[0].R, 10, 7, (ushort)((scanType - 1) & 0x3F));
            registers[0].G = UIntOperation.SetBitsValue(registers[0].G, 10, 7, (ushort)((scanType - 1) & 0x3F));
            registers[0].B = UIntOperation.SetBitsValue(registers[0].B, 10, 7, (ushort)((scanType - 1) & 0x3F));
            registers[0].R = UIntOperation.SetBitsValue(registers[0].R, 2, 2, (ushort)(doubleFrame & 0x01));
            registers[0].G = UIntOperation.SetBitsValue(registers[0].G, 2, 2, (ushort)(doubleFrame & 0x01));
            registers[0].B = UIntOperation.SetBitsValue(registers[0].B, 2, 2, (ushort)(doubleFrame & 0x01));

            //第5个寄存器
            ushort scanValue = (ushort)UIntOperation.GetBitsValue(CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[5].VRed, 11, 0);
            // Copies bits 11..0 of register 5's V from the connected card's group 5 VRed, the same
            // group word whose bits 15..0 feed MaxCoupling.
            registers[5].V = UIntOperation.SetBitsValue(registers[5].V, 11, 0, scanValue);
        }
        /// <summary>
        /// Sends the bad-point request only for Ethernet2 and Send001 connections; the other two
        /// listed modes and any unlisted mode do nothing.
        /// </summary>
        private void OnSetConfig()
        {
            var currentConnectionMode = SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode;
            switch (currentConnectionMode)
            {
                case SI.ControllerMode.EquipmentConnectionMode.NovastarHub:
                case SI.ControllerMode.EquipmentConnectionMode.Optical2:
                    {
                        break;
                    }

                case SI.ControllerMode.EquipmentConnectionMode.Ethernet2:
                case SI.ControllerMode.EquipmentConnectionMode.Send001:
                    {
                        this.SendRemoveBadPointsDataV3();
                        break;
                    }
            }
        }
        /// <summary>
        /// All four listed connection modes send the bad-point configuration; any other mode does
        /// nothing.
        /// </summary>
        private void CheckBox_Click()
        {
            var currentConnectionMode = SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode;
            switch (currentConnectionMode)
            {
                case SI.ControllerMode.EquipmentConnectionMode.NovastarHub:
                case SI.ControllerMode.EquipmentConnectionMode.Optical2:
                case SI.ControllerMode.EquipmentConnectionMode.Ethernet2:
                case SI.ControllerMode.EquipmentConnectionMode.Send001:
                    {
                        SendRemoveCheckBadPointsDataV3();
                        break;
                    }
            }
        }

        /// <summary>
        /// Sends the register packages first, then a one-byte request to the first address, with
        /// the byte chosen by EnableToRemoveBadPoints. Only when the flag is set does it wait and
        /// send a second request.
        /// </summary>
        private void SendRemoveCheckBadPointsDataV3()
        {
            SendBadPointICparam();
            var result = SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
            {
                ScanboardAddr = (uint)
                  0x020001A9,
                DataThree = new byte[] { EnableToRemoveBadPoints ? (byte)0x55 : (byte)0x54 }
            });
            if (EnableToRemoveBadPoints)
            {
                // The 50 ms pause comes between the two requests; the second request is the same
                // one SendRemoveBadPointsDataV3 sends.
                System.Threading.Thread.Sleep(50);
                result = SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
                {
                    ScanboardAddr = (uint)
                     0x0100009E,
                    DataThree = new byte[] { 0x02 }
                });
            }
        }

        /// <summary>
        /// Builds packages from the current register list for every chip on the receiver card into
        /// the reusable listPackage. It sends them one by one in list order, then clears the list
        /// so the next call starts empty.
        /// </summary>
        private void SendBadPointICparam()
        {
            if (listPackage == null)
            {
                listPackage = new List<IPackage>();
            }
            var allIC = CommonConstValue.Instance.ReceiverCardInstance.ChipList;

            foreach (IChipCommon ic in allIC)
            {
                ChipRegisterHelper.GetSpecialNormalGroupPackages2_1(_registerList, ic, listPackage);
            }

            //开始发送清除坏点的寄存器
            foreach (IPackage p in this.listPackage)
            {
                SendScanBoardParameters.Instance.Accessor.SendData(p);
            }
            listPackage.Clear();
        }

        /// <summary>
        /// Sends one request and reports the outcome in a localized message box; any result other
        /// than Success is shown as failure.
        /// </summary>
        private void SendRemoveBadPointsDataV3()
        {

            var accessor = SendScanBoardParameters.Instance.Accessor;

            ProtocalLibComomon.PackageResult result = accessor.SendData(new PackageRequestV3()
            {
                ScanboardAddr = (uint)
                   0x0100009E,
                DataThree = new byte[] { 0x02 }
            });
            if (result != PackageResult.Success)
            {
                NovaMessageBox.ShowError(LangStrResource.ModeBase.GetLangStrEx("去除坏点失败", "Chip_RemoveFail"));
                return;
            }
            NovaMessageBox.ShowSuccess(LangStrResource.ModeBase.GetLangStrEx("去除坏点成功", "Chip_RemoveSuccess"));
        }


        /// <summary>
        /// Packs register groups into a fixed 1024-byte buffer, 8 bytes per group in the order R,
        /// G, B, VRed, each low byte first. Example: group 1 with Red 0x1234 puts 0x34 in byte 8
        /// and 0x12 in byte 9. Null entries stay zero, null or empty input gives an all-zero
        /// buffer, and the buffer holds at most 128 groups.
        /// </summary>
        public static byte[] ChipRegValuesToBytes(RegValueGroup[] chipRegGroupList)
        {
            if (chipRegGroupList == null || chipRegGroupList.Length == 0)
            {
                return new byte[1024];
            }
            byte[] arr = new byte[1024];
            for (int i = 0; i < chipRegGroupList.Length; i++)
            {
                if (chipRegGroupList[i] == null)
                {
                    continue;
                }
                arr[8 * i] = (byte)(chipRegGroupList[i].Red & 0xFF);
                arr[8 * i + 1] = (byte)((chipRegGroupList[i].Red >> 8) & 0xFF);
                arr[8 * i + 2] = (byte)(chipRegGroupList[i].Green & 0xFF);
                arr[8 * i + 3] = (byte)((chipRegGroupList[i].Green >> 8) & 0xFF);
                arr[8 * i + 4] = (byte)(chipRegGroupList[i].Blue & 0xFF);
                arr[8 * i + 5] = (byte)((chipRegGroupList[i].Blue >> 8) & 0xFF);
                arr[8 * i + 6] = (byte)(chipRegGroupList[i].VRed & 0xFF);
                arr[8 * i + 7] = (byte)((chipRegGroupList[i].VRed >> 8) & 0xFF);
            }
            return arr;
        }

        /// <summary>
        /// Reused across SendBadPointICparam calls and emptied after each send.
        /// </summary>
        private List<IPackage> listPackage = null;
        #endregion
        #endregion
        /// <summary>
        /// Detaches the view model. With the list null, the guarded setters and SetUCPropertyValue
        /// return early; with the callback null, the other setters still update the UI but send
        /// nothing.
        /// </summary>
        public void ClearReferences()
        {
            _registerList = null;
            UCPropertyNotify = null;
        }
    }
}
