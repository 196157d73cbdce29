using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Chip_MBI5264_Pro.CommonClass;
using Chip_MBI5264_Pro.SupportFrequency2_1;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Controls.MessageBox;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using LangStrResource;
using Newtonsoft.Json;
using Nova.Base.SplashToWPF;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ChipCommonData;
using Nova.DMLayer.Object.PersonalDefineData;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Object.XxController;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommon.UI;
using Nova.PDLayer.Plugins.ChipsLoader;
using ProtocalLibComomon;
using ScanBoardAccessor;
using SI.ControllerMode;
using ThirdGenProtocolLib;

namespace Chip_MBI5264_Pro.ViewModel
{
    public class UC_5264ViewModel : ViewModelBase, IUCPropertyNotify, IChipCurrentGain
    {
        CurrentGainStepInfo _currentGainStepInfo;
        private GainInfo _gainInfo;

        private string _rCurrentGainPercent = "0%";
        private string _gCurrentGainPercent = "0%";
        private string _bCurrentGainPercent = "0%";
        private bool synAdjustEnable = false;

        /// <summary>
        /// 部分模组没有灰度均匀性寄存器
        /// </summary>
        private readonly int _driverTypePro;

        public UC_5264ViewModel()
        {
            // A driver type of 0 hides the register set that not every module has. The same value
            // also picks the 800 or 1500 time limit in SetUCPropertyValue.
            _driverTypePro = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleDriverTypePro;
            if (_driverTypePro == 0)
            {
                Visibility6869 = Visibility.Collapsed;
            }
            else
            {
                Visibility6869 = Visibility.Visible;
            }
        }

        /// <summary>
        /// The finalizer releases the same references as ClearReferences, so it does the same job
        /// if that method is never called.
        /// </summary>
        ~UC_5264ViewModel()
        {
            RegisterList = null;
            UCPropertyNotify = null;
            ListTransfer = null;
        }
        /// <summary>
        /// This drops the register list, the notify callback and the transfer pages so other pages
        /// are no longer held. Notifications stop until UCPropertyNotify is set again.
        /// </summary>
        public void ClearReferences()
        {
            RegisterList = null;
            UCPropertyNotify = null;
            ListTransfer = null;
        }
        public void UpdateDataFromRecvcard()
        {
        }

        /// <summary>
        /// A null or empty list is ignored, and the previous RegisterList is kept. Otherwise the
        /// list reference is stored and every register is applied in list order.
        /// </summary>
        public void SetAllRegisterToNormalMode(List<Register> registers)
        {
            if (registers == null || registers.Count <= 0)
                return;
            RegisterList = registers;

            foreach (var item in registers)
            {
                SetUCPropertyValue(item);
            }
        }
        public void SetUCPropertyValue(Register register)
        {
            // A null register or an index below 1 is ignored.
            if (register == null || register.Index < 1)
                return;
            ReceiverCard rcd = CommonConstValue.Instance.ReceiverCardInstance;
            uint dTotalCla = rcd.ConstData.ChipRegisterGroups[12].Red.GetBitsValue(13,7);
            uint ulScanPulseWidth = rcd.ConstData.ChipRegisterGroups[12].Red.GetBitsValue(6, 2);
            // Bits 1..0 choose a power of two counting down. 0 gives 8, 1 gives 4, 2 gives 2 and 3
            // gives 1. The field is two bits wide, so 3 minus it never goes below zero.
            uint ulClkCofficient = (uint)Math.Pow(2, 3 - rcd.ConstData.ChipRegisterGroups[12].Red.GetBitsValue(1,0));

            // The blank time is built from the register-12 fields of the receiver card's constant
            // data, not from the register passed in. BlankLabR, ulScanPulseWidth, ulClkCofficient
            // and dTotalCla are all uint, so the division truncates before the float factors
            // apply. For example, 100 * 4 * 2 / 16 = 50, which is then multiplied by DclkUnitCycle
            // and 8. A zero cycle field in bits 13..7 makes this uint division throw.
            float blankLabTime = BlankLabR * ulScanPulseWidth * ulClkCofficient / dTotalCla * rcd.ConstData.CapabilityParam.DclkUnitCycle * 8;
            float gradientLabTime = GradientTransitionOptimizationTimeR * ulScanPulseWidth * ulClkCofficient / dTotalCla * rcd.ConstData.CapabilityParam.DclkUnitCycle * 8;
            // The time limit depends on the module type read in the constructor: 800 when the
            // register set is hidden, 1500 when it is shown. Both flags are recomputed on every
            // call from the values held before this register is applied. So while the registers
            // are loaded in a pass, the flags keep changing until indexes 11 and 12 have been
            // read.
            if (Visibility6869 == Visibility.Collapsed)
            {
                BlankLabREn = blankLabTime < 800;
                OptimizationTimen = gradientLabTime < 800;
            }
            else
            {
                BlankLabREn = blankLabTime < 1500;
                OptimizationTimen = gradientLabTime < 1500;
            }

            // Incoming register indexes start at 1, but every notification uses index minus one.
            // For example, register 1 feeds word 0 and register 11 feeds word 10.
            if (register.Index == 1)
            {
                RCurrentGain = (byte)register.R.GetBitsValue(5, 0);
                GCurrentGain = (byte)register.G.GetBitsValue(5, 0);
                BCurrentGain = (byte)register.B.GetBitsValue(5, 0);
                SynAdjustEnable = register.V.GetBitsValue(15, 15) == 1;
                FailureLEDEliminationEn = register.R.GetBitsValue(13, 13) == 1;
                // Every page in ListTransfer has its own view-model behind UC_Resister. This
                // copies the flag to each of them, and each copy goes through the setter and sends
                // its own notification.
                if (ListTransfer != null)
                {
                    for (int k = 0; k < ListTransfer.Count; k++)
                    {
                        UC_5264ViewModel viewmodel = (UC_5264ViewModel)ListTransfer[k].UC_Resister.DataContext;
                        viewmodel.FailureLEDEliminationEn = FailureLEDEliminationEn;
                    }
                }
                RGrayHorizontalStripesEliminateEn = register.R.GetBitsValue(14, 14) == 1;
                GGrayHorizontalStripesEliminateEn = register.G.GetBitsValue(14, 14) == 1;
                BGrayHorizontalStripesEliminateEn = register.B.GetBitsValue(14, 14) == 1;

                // This two-bit value is split across two words. Bit 15 of word 0 holds the low bit
                // and bit 15 of word 1 holds the high bit. Here only the low bit is new, so it is
                // joined with the high bit cached earlier. Example: cached high 1 and new low 0
                // give 2.
                RLowAshUniformityImproved1 = (byte)((_rLowAshUniformityImproved1High << 1) | register.R.GetBitsValue(15, 15));
                GLowAshUniformityImproved1 = (byte)((_gLowAshUniformityImproved1High << 1) | register.G.GetBitsValue(15, 15));
                BLowAshUniformityImproved1 = (byte)((_bLowAshUniformityImproved1High << 1) | register.B.GetBitsValue(15, 15));
            }
            else if (register.Index == 2)
            {
                // This is the mirror of register 1: the new high bit is joined with the cached low
                // bit. Reading either register alone keeps the other half from the last time it
                // was read.
                RLowAshUniformityImproved1 = (byte)((register.R.GetBitsValue(15, 15) << 1) | (byte)(_rLowAshUniformityImproved1Low & 0X01));
                GLowAshUniformityImproved1 = (byte)((register.G.GetBitsValue(15, 15) << 1) | (byte)(_gLowAshUniformityImproved1Low & 0X01));
                BLowAshUniformityImproved1 = (byte)((register.B.GetBitsValue(15, 15) << 1) | (byte)(_bLowAshUniformityImproved1Low & 0X01));

                RAdvancedRLowAshColorCastCompensation2 = (byte)register.R.GetBitsValue(13, 11);
                GAdvancedRLowAshColorCastCompensation2 = (byte)register.G.GetBitsValue(13, 11);
                BAdvancedRLowAshColorCastCompensation2 = (byte)register.B.GetBitsValue(13, 11);
            }
            else if (register.Index == 3)
            {
                RDarkBlockCompensationOneEn = register.R.GetBitsValue(15, 15) != 0;
                GDarkBlockCompensationOneEn = register.G.GetBitsValue(15, 15) != 0;
                BDarkBlockCompensationOneEn = register.B.GetBitsValue(15, 15) != 0;

                RDarkBlockCompensationOne = (byte)register.R.GetBitsValue(14, 10);
                GDarkBlockCompensationOne = (byte)register.G.GetBitsValue(14, 10);
                BDarkBlockCompensationOne = (byte)register.B.GetBitsValue(14, 10);

                RDarkBlockCompensationTwo = (byte)register.R.GetBitsValue(9, 5);
                GDarkBlockCompensationTwo = (byte)register.G.GetBitsValue(9, 5);
                BDarkBlockCompensationTwo = (byte)register.B.GetBitsValue(9, 5);

                RDarkBlockCompensationThree = (byte)register.R.GetBitsValue(4, 0);
                GDarkBlockCompensationThree = (byte)register.G.GetBitsValue(4, 0);
                BDarkBlockCompensationThree = (byte)register.B.GetBitsValue(4, 0);
            }
            else if (register.Index == 4)
            {
                RFirstSweepEliminationEn = register.R.GetBitsValue(15, 15) != 0;
                GFirstSweepEliminationEn = register.G.GetBitsValue(15, 15) != 0;
                BFirstSweepEliminationEn = register.B.GetBitsValue(15, 15) != 0;

                RFirstSweepElimination = (byte)register.R.GetBitsValue(14, 10);
                GFirstSweepElimination = (byte)register.G.GetBitsValue(14, 10);
                BFirstSweepElimination = (byte)register.B.GetBitsValue(14, 10);

                RAdvancedRLowAshColorCastCompensation1 = (byte)register.R.GetBitsValue(9, 5);
                GAdvancedRLowAshColorCastCompensation1 = (byte)register.G.GetBitsValue(9, 5);
                BAdvancedRLowAshColorCastCompensation1 = (byte)register.B.GetBitsValue(9, 5);

                RAdvancedRLowAshColorCastCompensation3 = (byte)register.R.GetBitsValue(4, 0);
                GAdvancedRLowAshColorCastCompensation3 = (byte)register.G.GetBitsValue(4, 0);
                BAdvancedRLowAshColorCastCompensation3 = (byte)register.B.GetBitsValue(4, 0);
            }
            else if (register.Index == 5)
            {
                RUnderEliminateGhost = (byte)register.R.GetBitsValue(4, 0);
                GUnderEliminateGhost = (byte)register.G.GetBitsValue(4, 0);
                BUnderEliminateGhost = (byte)register.B.GetBitsValue(4, 0);

                RLowAshUniformityImproved2 = (byte)register.R.GetBitsValue(13, 12);
                GLowAshUniformityImproved2 = (byte)register.G.GetBitsValue(13, 12);
                BLowAshUniformityImproved2 = (byte)register.B.GetBitsValue(13, 12);

                RDislodgeBadPointsGrade = (byte)register.R.GetBitsValue(7, 5);
                GDislodgeBadPointsGrade = (byte)register.G.GetBitsValue(7, 5);
                BDislodgeBadPointsGrade = (byte)register.B.GetBitsValue(7, 5);
                // The bad-point grades are copied to every page in the transfer list, so all pages
                // show the same grade after register 5 is read.
                if (ListTransfer != null)
                {
                    for (int k = 0; k < ListTransfer.Count; k++)
                    {
                        UC_5264ViewModel viewmodel = (UC_5264ViewModel)ListTransfer[k].UC_Resister.DataContext;
                        viewmodel.RDislodgeBadPointsGrade = RDislodgeBadPointsGrade;
                        viewmodel.GDislodgeBadPointsGrade = GDislodgeBadPointsGrade;
                        viewmodel.BDislodgeBadPointsGrade = BDislodgeBadPointsGrade;
                    }
                }
            }
            else if (register.Index == 7)
            {
                CabinetResetOpen = register.R.GetBitsValue(6, 6) == 1;
            }
            else if (register.Index == 8)
            {
                RGradientCompensationEnable = register.R.GetBitsValue(12, 12) == 1;
                GGradientCompensationEnable = register.G.GetBitsValue(12, 12) == 1;
                BGradientCompensationEnable = register.B.GetBitsValue(12, 12) == 1;
            }
            else if (register.Index == 10)
            {

                RChannelsStartSpeed = (byte)register.R.GetBitsValue(1, 0);
                GChannelsStartSpeed = (byte)register.G.GetBitsValue(1, 0);
                BChannelsStartSpeed = (byte)register.B.GetBitsValue(1, 0);

                RChannelsCloseSpeed = (byte)register.R.GetBitsValue(3, 2);
                GChannelsCloseSpeed = (byte)register.G.GetBitsValue(3, 2);
                BChannelsCloseSpeed = (byte)register.B.GetBitsValue(3, 2);

                InflectionVoltage = (byte)register.R.GetBitsValue(13,12);
            }
            else if (register.Index == 11)
            {
                // The field stores the count minus one. Raw 0..1023 is shown as 1..1024, and the
                // setter subtracts the one again before notifying.
                BlankLabR = register.R.GetBitsValue(9, 0) + 1;
            }
            else if (register.Index == 12)
            {
                RLowAshColorCastCompensation = (byte)register.R.GetBitsValue(15, 10);
                GLowAshColorCastCompensation = (byte)register.G.GetBitsValue(15, 10);
                BLowAshColorCastCompensation = (byte)register.B.GetBitsValue(15, 10);

                // Like BlankLabR, the field is stored minus one. Raw 0x71 is shown as 0x72.
                GradientTransitionOptimizationTimeR = register.R.GetBitsValue(9, 0) + 1;
            }
        }
        public void SetGainInfo(GainInfo gainInfo)
        {
            if (gainInfo == null)
                return;

            _gainInfo = gainInfo;

            // Sync is set before the gains on purpose. While sync is on, every gain assignment
            // that changes a value is copied to the other channels. So the three channels end up
            // equal, taking the last value that differed.
            SynAdjustEnable = _gainInfo.IsSynAdjust;

            RCurrentGain = (byte)_gainInfo.RGain;
            GCurrentGain = (byte)_gainInfo.GGain;
            BCurrentGain = (byte)_gainInfo.BGain;
        }
        /// <summary>
        /// Any existing _gainInfo is reused and overwritten. The caller gets the same instance each
        /// time.
        /// </summary>
        public GainInfo GetGainInfo()
        {
            if (_gainInfo == null)
            {
                _gainInfo = new GainInfo();
            }

            _gainInfo.IsSynAdjust = SynAdjustEnable;
            _gainInfo.RGain = RCurrentGain;
            _gainInfo.GGain = GCurrentGain;
            _gainInfo.BGain = BCurrentGain;
            // These limits match the 6-bit gain field in bits 5..0, which gives steps 0 to 63.
            _gainInfo.MaxGain = 0x3F;
            _gainInfo.MinGain = 0x00;

            return _gainInfo;
        }
        #region IChipCurrentGain 成员
        public CurrentGainStepInfo GetGainStepInfo()
        {
            return _currentGainStepInfo;
        }
        #endregion
        public List<RegisterModel> ListTransfer { get; set; }

        private void UpdateRCurrentGainPercent(byte rGain)
        {
            // The step table is created lazily so that a gain can be shown before GainStepInfo is
            // set.
            if (_currentGainStepInfo == null)
                _currentGainStepInfo = CreateDefineCurrentGainStepInfo();

            // A byte is never negative. Values from 0x40 upward fall outside the 6-bit table, and
            // for them the percentage text is left as it was.
            if (rGain < 0 || rGain >= 0x40)
                return;

            RCurrentGainPercent = (_currentGainStepInfo.GainStepMapping[rGain].CurrentGain * 100).ToString("f2") + "%";
            RCurrentGainP = Math.Round(_currentGainStepInfo.GainStepMapping[rGain].CurrentGain * 100, 2);
        }
        private void UpdateGCurrentGainPercent(byte gGain)
        {
            if (_currentGainStepInfo == null)
                _currentGainStepInfo = CreateDefineCurrentGainStepInfo();

            if (gGain < 0 || gGain >= 0x40)
                return;

            GCurrentGainPercent = (_currentGainStepInfo.GainStepMapping[gGain].CurrentGain * 100).ToString("f2") + "%";
            GCurrentGainP = Math.Round(_currentGainStepInfo.GainStepMapping[gGain].CurrentGain * 100, 2);
        }
        private void UpdateBCurrentGainPercent(byte bGain)
        {
            if (_currentGainStepInfo == null)
                _currentGainStepInfo = CreateDefineCurrentGainStepInfo();

            if (bGain < 0 || bGain >= 0x40)
                return;

            BCurrentGainPercent = (_currentGainStepInfo.GainStepMapping[bGain].CurrentGain * 100).ToString("f2") + "%";
            BCurrentGainP = Math.Round(_currentGainStepInfo.GainStepMapping[bGain].CurrentGain * 100, 2);
        }
        /// <summary>
        /// This builds a new 64-entry table each time, with register value i mapped to its
        /// current-gain fraction.
        /// </summary>
        public CurrentGainStepInfo CreateDefineCurrentGainStepInfo()
        {
            CurrentGainStepInfo cgsInfo = new CurrentGainStepInfo();

            cgsInfo.TotalStep = 64;
            for (int i = 0; i < cgsInfo.TotalStep; i++)
            {
                RegistorGainMapping rgm = new RegistorGainMapping();
                rgm.RegistorValue = (byte)i;
                // The 64 steps run linearly from 12.5% up to 100%. For example, step 0 gives
                // 0.125, step 32 gives (12.5 + 32/63 * 87.5)/100 ≈ 0.5694 (shown as "56.94%"), and
                // step 63 gives 1.0.
                rgm.CurrentGain = (12.5f + ((float)i / (cgsInfo.TotalStep - 1)) * 87.5f) / 100;
                cgsInfo.GainStepMapping.Add(i, rgm);
            }

            return cgsInfo;
        }

        /// <summary>
        /// This needs _currentGainStepInfo to exist already. It is created on the first gain update
        /// or through GainStepInfo, and calling this before then throws. A strict comparison means
        /// a tie keeps the lower step. Example: 50 picks step 27, because 12.5 + 27/63 * 87.5 =
        /// 50.0.
        /// </summary>
        private int GetNearIndex(double value)
        {
            int nIndex = 0;
            double difRemind = Double.MaxValue;
            for (int i = 0; i < _currentGainStepInfo.GainStepMapping.Count; i++)
            {
                RegistorGainMapping rgm = _currentGainStepInfo.GainStepMapping[i];
                double dif = Math.Abs(rgm.CurrentGain * 100 - value);

                if (difRemind > dif)
                {
                    difRemind = dif;
                    nIndex = i;
                }
            }
            return nIndex;
        }
        public double RCurrentGainP
        {
            get { return _RCurrentGainP; }
            set
            {
                if (value == _RCurrentGainP)
                    return;

                // The entered percentage is snapped to the nearest step, so arbitrary input is
                // stored as a value the chip can represent. Setting the gain byte afterwards calls
                // the percent update, which assigns the same snapped value back. The equality
                // check then ends that loop.
                int nIndex = GetNearIndex(value);
                _RCurrentGainP = Math.Round(_currentGainStepInfo.GainStepMapping[nIndex].CurrentGain * 100, 2);

                RaisePropertyChanged("RCurrentGainP");
                RCurrentGain = (byte)_currentGainStepInfo.GainStepMapping[nIndex].RegistorValue;
            }
        }
        public double GCurrentGainP
        {
            get { return _GCurrentGainP; }
            set
            {
                if (value == _GCurrentGainP)
                    return;

                int nIndex = GetNearIndex(value);
                _GCurrentGainP = Math.Round(_currentGainStepInfo.GainStepMapping[nIndex].CurrentGain * 100, 2);

                RaisePropertyChanged("GCurrentGainP");
                GCurrentGain = (byte)_currentGainStepInfo.GainStepMapping[nIndex].RegistorValue;
            }
        }
        public double BCurrentGainP
        {
            get { return _BCurrentGainP; }
            set
            {
                if (value == _BCurrentGainP)
                    return;

                int nIndex = GetNearIndex(value);
                _BCurrentGainP = Math.Round(_currentGainStepInfo.GainStepMapping[nIndex].CurrentGain * 100, 2);

                RaisePropertyChanged("BCurrentGainP");
                BCurrentGain = (byte)_currentGainStepInfo.GainStepMapping[nIndex].RegistorValue;
            }
        }
        #region IUCPropertyNotify 成员

        /// <summary>
        /// 虚拟寄存器通知消息委托(IUCPropertyNotify成员)(显示隐藏前端没有的属性)
        /// </summary>
        [JsonIgnore]
        public Action<List<UCPropertyNotifyModel>> UCPropertyNotify { get; set; }

        /// <summary>
        /// 显示亮度校正系数
        /// </summary>
        public CurrentGainStepInfo GainStepInfo
        {
            get
            {
                return _currentGainStepInfo;
            }
            set
            {
                // Replacing the table also changes what GetNearIndex and the percentage texts use.
                // The percentages already shown are not recomputed.
                _currentGainStepInfo = value;
                RaisePropertyChanged("GainStepInfo");
            }
        }
        #endregion
        /// <summary>
        /// 绑定对应的寄存器类，
        /// </summary>
        public List<Register> RegisterList { get; set; }

        private Visibility _visibility6869;
        /// <summary>
        /// 霍尔mosfet选用设置的显示
        /// </summary>
        public Visibility Visibility6869
        {
            get { return _visibility6869; }
            set 
            { 
                _visibility6869 = value;
                RaisePropertyChanged("Visibility6869");
            }
        }

        #region 第2字
        private bool _rFirstSweepEliminationEn;
        private bool _gFirstSweepEliminationEn;
        private bool _bFirstSweepEliminationEn;
        private byte _rFirstSweepElimination;
        private byte _gFirstSweepElimination;
        private byte _bFirstSweepElimination;

        private byte _rUnderEliminateGhost;
        private byte _gUnderEliminateGhost;
        private byte _bUnderEliminateGhost;
        #endregion
        #region 第3字
        private bool _rDarkBlockCompensationOneEn;
        private bool _gDarkBlockCompensationOneEn;
        private bool _bDarkBlockCompensationOneEn;
        private byte _rDarkBlockCompensationOne;
        private byte _gDarkBlockCompensationOne;
        private byte _bDarkBlockCompensationOne;
        private byte _rDarkBlockCompensationTwo;
        private byte _gDarkBlockCompensationTwo;
        private byte _bDarkBlockCompensationTwo;
        private byte _rDarkBlockCompensationThree;
        private byte _gDarkBlockCompensationThree;
        private byte _bDarkBlockCompensationThree;

        private byte _rLowAshColorCastCompensation;
        private byte _gLowAshColorCastCompensation;
        private byte _bLowAshColorCastCompensation;

        private byte _rAdvancedRLowAshColorCastCompensation1;
        private byte _gAdvancedRLowAshColorCastCompensation1;
        private byte _bAdvancedRLowAshColorCastCompensation1;

        private uint _gradientTransitionOptimizationTimeR;
        #endregion
        #region 第4字
        private uint _blankLabR;
        private bool _blankLabREn;
        private byte _rChannelsStartSpeed;
        private byte _gChannelsStartSpeed;
        private byte _bChannelsStartSpeed;
        private byte _rChannelsCloseSpeed;
        private byte _gChannelsCloseSpeed;
        private byte _bChannelsCloseSpeed;

        private byte _rAdvancedRLowAshColorCastCompensation2;
        private byte _gAdvancedRLowAshColorCastCompensation2;
        private byte _bAdvancedRLowAshColorCastCompensation2;

        private byte _rAdvancedRLowAshColorCastCompensation3;
        private byte _gAdvancedRLowAshColorCastCompensation3;
        private byte _bAdvancedRLowAshColorCastCompensation3;

        private byte _inflectionVoltage;

        #endregion
        #region 第8字
        private bool _rGradientCompensationEnable;
        private bool _gGradientCompensationEnable;
        private bool _bGradientCompensationEnable;
        #endregion
        #region 第9字
        private bool _rGrayHorizontalStripesEliminateEn;
        private bool _gGrayHorizontalStripesEliminateEn;
        private bool _bGrayHorizontalStripesEliminateEn;
        private byte _rLowAshUniformityImproved1;
        private byte _rLowAshUniformityImproved1Low;
        private byte _rLowAshUniformityImproved1High;
        private byte _gLowAshUniformityImproved1;
        private byte _gLowAshUniformityImproved1Low;
        private byte _gLowAshUniformityImproved1High;
        private byte _bLowAshUniformityImproved1;
        private byte _bLowAshUniformityImproved1Low;
        private byte _bLowAshUniformityImproved1High;


        private byte _rLowAshUniformityImproved2;
        private byte _gLowAshUniformityImproved2;
        private byte _bLowAshUniformityImproved2;
        private byte _rDislodgeBadPointsGrade;
        private byte _gDislodgeBadPointsGrade;
        private byte _bDislodgeBadPointsGrade;
        #endregion
        #region 第10字
        private byte _rCurrentGain;
        private byte _gCurrentGain;
        private byte _bCurrentGain;
        private double _RCurrentGainP;
        private double _GCurrentGainP;
        private double _BCurrentGainP;
        private bool _cabinetResetOpen;
        private bool _optimizationTimen;
        #endregion
        #region 通过消息来设置模组属性值
        /// <summary>
        /// 第0字 行扫黑线橙线消除开关
        /// </summary>
        public bool RGrayHorizontalStripesEliminateEn
        {
            get { return _rGrayHorizontalStripesEliminateEn; }
            set
            {
                if (value == _rGrayHorizontalStripesEliminateEn)
                    return;

                _rGrayHorizontalStripesEliminateEn = value;

                // Every register setter sends one model naming the word, the colour register and
                // the bit range. The value goes into the notify callback before the property
                // change is raised.
                UCPropertyNotifyModel model = new UCPropertyNotifyModel()
                {
                    Index = 0,
                    RGBType = RGBType.RedReg,
                    StartBitIndex = 14,
                    EndBitIndex = 14,
                    Value = value ? 1 : 0
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(model);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("RGrayHorizontalStripesEliminateEn");
            }
        }
        public bool GGrayHorizontalStripesEliminateEn
        {
            get { return _gGrayHorizontalStripesEliminateEn; }
            set
            {
                if (value == _gGrayHorizontalStripesEliminateEn)
                    return;

                _gGrayHorizontalStripesEliminateEn = value;

                UCPropertyNotifyModel model = new UCPropertyNotifyModel()
                {
                    Index = 0,
                    RGBType = RGBType.GreenReg,
                    StartBitIndex = 14,
                    EndBitIndex = 14,
                    Value = value ? 1 : 0
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(model);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("GGrayHorizontalStripesEliminateEn");
            }
        }
        public bool BGrayHorizontalStripesEliminateEn
        {
            get { return _bGrayHorizontalStripesEliminateEn; }
            set
            {
                if (value == _bGrayHorizontalStripesEliminateEn)
                    return;

                _bGrayHorizontalStripesEliminateEn = value;

                UCPropertyNotifyModel model = new UCPropertyNotifyModel()
                {
                    Index = 0,
                    RGBType = RGBType.BlueReg,
                    StartBitIndex = 14,
                    EndBitIndex = 14,
                    Value = value ? 1 : 0
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(model);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("BGrayHorizontalStripesEliminateEn");
            }
        }
        
        /// <summary>
        /// 复位均匀性改善
        /// </summary>
        public byte RLowAshUniformityImproved1
        {
            get { return _rLowAshUniformityImproved1; }
            set
            {
                if (_rLowAshUniformityImproved1 == value)
                    return;

                // The combined value is stored before the halves are set. Each half setter
                // rebuilds the combined value, and the equality check stops it from going round
                // again. Example: 3 sets the high bit to 1 and the low bit to 1.
                _rLowAshUniformityImproved1 = value;
                RLowAshUniformityImproved1High = (byte)((value & 0x02) >> 1);
                RLowAshUniformityImproved1Low = (byte)(value & 0x01);
                RaisePropertyChanged("RLowAshUniformityImproved1");
            }
        }
        public byte RLowAshUniformityImproved1Low
        {
            get { return _rLowAshUniformityImproved1Low; }
            set
            {
                if (_rLowAshUniformityImproved1Low == value)
                    return;

                _rLowAshUniformityImproved1Low = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 0,
                        RGBType = RGBType.RedReg,
                        StartBitIndex = 15,
                        EndBitIndex = 15,
                        Value = (byte)(value & 0x01)
                    }
                };
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("RLowAshUniformityImproved1Low");
                // After one bit changes, the two-bit value is rebuilt from both halves. Example:
                // high 1 and low 0 give 2.
                RLowAshUniformityImproved1 = (byte)((RLowAshUniformityImproved1High << 1) | RLowAshUniformityImproved1Low);
            }
        }
        public byte RLowAshUniformityImproved1High
        {
            get { return _rLowAshUniformityImproved1High; }
            set
            {
                if (_rLowAshUniformityImproved1High == value)
                    return;

                _rLowAshUniformityImproved1High = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        // The high bit is stored in word 1, not word 0, and sits in the same bit
                        // 15 position as the low bit.
                        Index = 1,
                        RGBType = RGBType.RedReg,
                        StartBitIndex = 15,
                        EndBitIndex = 15,
                        Value = (byte)(value & 0x01)
                    }
                };
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("RLowAshUniformityImproved1High");
                RLowAshUniformityImproved1 = (byte)((RLowAshUniformityImproved1High << 1) | RLowAshUniformityImproved1Low);
            }
        }
        public byte GLowAshUniformityImproved1
        {
            get { return _gLowAshUniformityImproved1; }
            set
            {
                if (_gLowAshUniformityImproved1 == value)
                    return;

                _gLowAshUniformityImproved1 = value;
                GLowAshUniformityImproved1High = (byte)((value & 0x02) >> 1);
                GLowAshUniformityImproved1Low = (byte)(value & 0x01);
                RaisePropertyChanged("GLowAshUniformityImproved1");
            }
        }
        public byte GLowAshUniformityImproved1Low
        {
            get { return _gLowAshUniformityImproved1Low; }
            set
            {
                if (_gLowAshUniformityImproved1Low == value)
                    return;

                _gLowAshUniformityImproved1Low = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 0,
                        RGBType = RGBType.GreenReg,
                        StartBitIndex = 15,
                        EndBitIndex = 15,
                        Value = (byte)(value & 0x01)
                    }
                };
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("GLowAshUniformityImproved1Low");
                GLowAshUniformityImproved1 = (byte)((GLowAshUniformityImproved1High << 1) | GLowAshUniformityImproved1Low);
            }
        }
        public byte GLowAshUniformityImproved1High
        {
            get { return _gLowAshUniformityImproved1High; }
            set
            {
                if (_gLowAshUniformityImproved1High == value)
                    return;

                _gLowAshUniformityImproved1High = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 1,
                        RGBType = RGBType.GreenReg,
                        StartBitIndex = 15,
                        EndBitIndex = 15,
                        Value = (byte)(value & 0x01)
                    }
                };
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("GLowAshUniformityImproved1High");
                GLowAshUniformityImproved1 = (byte)((GLowAshUniformityImproved1High << 1) | GLowAshUniformityImproved1Low);
            }
        }
        public byte BLowAshUniformityImproved1
        {
            get { return _bLowAshUniformityImproved1; }
            set
            {
                if (_bLowAshUniformityImproved1 == value)
                    return;

                _bLowAshUniformityImproved1 = value;
                BLowAshUniformityImproved1High = (byte)((value & 0x02) >> 1);
                BLowAshUniformityImproved1Low = (byte)(value & 0x01);
                RaisePropertyChanged("BLowAshUniformityImproved1");
            }
        }
        public byte BLowAshUniformityImproved1Low
        {
            get { return _bLowAshUniformityImproved1Low; }
            set
            {
                if (_bLowAshUniformityImproved1Low == value)
                    return;

                _bLowAshUniformityImproved1Low = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0,
                    RGBType = RGBType.BlueReg,
                    StartBitIndex = 15,
                    EndBitIndex = 15,
                    Value = (byte)(value & 0x01)
                });
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("BLowAshUniformityImproved1Low");
                BLowAshUniformityImproved1 = (byte)((BLowAshUniformityImproved1High << 1) | BLowAshUniformityImproved1Low);
            }
        }
        public byte BLowAshUniformityImproved1High
        {
            get { return _bLowAshUniformityImproved1High; }
            set
            {
                if (_bLowAshUniformityImproved1High == value)
                    return;

                _bLowAshUniformityImproved1High = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 1,
                        RGBType = RGBType.BlueReg,
                        StartBitIndex = 15,
                        EndBitIndex = 15,
                        Value = (byte)(value & 0x01)
                    }
                };
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("BLowAshUniformityImproved1High");
                BLowAshUniformityImproved1 = (byte)((BLowAshUniformityImproved1High << 1) | BLowAshUniformityImproved1Low);
            }
        }
        public uint GradientTransitionOptimizationTimeR
        {
            get { return _gradientTransitionOptimizationTimeR; }
            set
            {
                if (value == _gradientTransitionOptimizationTimeR)
                    return;

                _gradientTransitionOptimizationTimeR = value;

                // Blank-time and gradient values are stored here minus one, matching how they were
                // read. A value of 0 would send -1.
                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 11,
                    RGBType = RGBType.RedReg,
                    StartBitIndex = 9,
                    EndBitIndex = 0,
                    Value = (int)value - 1
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);

                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("GradientTransitionOptimizationTimeR");
            }
        }
        public uint BlankLabR
        {
            get { return _blankLabR; }
            set
            {
                if (value == _blankLabR)
                    return;

                _blankLabR = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 10,
                    RGBType = RGBType.RedReg,
                    StartBitIndex = 9,
                    EndBitIndex = 0,
                    Value = (int)value - 1
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("BlankLabR");
            }
        }
        public bool BlankLabREn
        {
            get { return _blankLabREn; }
            set
            {
                if (value == _blankLabREn)
                    return;

                _blankLabREn = value;

                RaisePropertyChanged("BlankLabREn");
            }
        }
        /// <summary>
        ///第10字 各通道开启速度配置
        /// </summary>
        public byte RChannelsStartSpeed
        {
            get { return _rChannelsStartSpeed; }
            set
            {
                if (value == _rChannelsStartSpeed)
                    return;

                _rChannelsStartSpeed = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 9,
                    RGBType = RGBType.RedReg,
                    StartBitIndex = 1,
                    EndBitIndex = 0,
                    Value = value
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("RChannelsStartSpeed");
            }
        }
        public byte GChannelsStartSpeed
        {
            get { return _gChannelsStartSpeed; }
            set
            {
                if (value == _gChannelsStartSpeed)
                    return;

                _gChannelsStartSpeed = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 9,
                    RGBType = RGBType.GreenReg,
                    StartBitIndex = 1,
                    EndBitIndex = 0,
                    Value = value
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("GChannelsStartSpeed");
            }
        }
        public byte BChannelsStartSpeed
        {
            get { return _bChannelsStartSpeed; }
            set
            {
                if (value == _bChannelsStartSpeed)
                    return;

                _bChannelsStartSpeed = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 9,
                    RGBType = RGBType.BlueReg,
                    StartBitIndex = 1,
                    EndBitIndex = 0,
                    Value = value
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("BChannelsStartSpeed");
            }
        }
        public byte RChannelsCloseSpeed
        {
            get { return _rChannelsCloseSpeed; }
            set
            {
                if (value == _rChannelsCloseSpeed)
                    return;

                _rChannelsCloseSpeed = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 9,
                    RGBType = RGBType.RedReg,
                    StartBitIndex = 3,
                    EndBitIndex = 2,
                    Value = value
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("RChannelsCloseSpeed");
            }
        }
        public byte GChannelsCloseSpeed
        {
            get { return _gChannelsCloseSpeed; }
            set
            {
                if (value == _gChannelsCloseSpeed)
                    return;

                _gChannelsCloseSpeed = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 9,
                    RGBType = RGBType.GreenReg,
                    StartBitIndex = 3,
                    EndBitIndex = 2,
                    Value = value
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("GChannelsCloseSpeed");
            }
        }
        public byte BChannelsCloseSpeed
        {
            get { return _bChannelsCloseSpeed; }
            set
            {
                if (value == _bChannelsCloseSpeed)
                    return;

                _bChannelsCloseSpeed = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 9,
                    RGBType = RGBType.BlueReg,
                    StartBitIndex = 3,
                    EndBitIndex = 2,
                    Value = value
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("BChannelsCloseSpeed");
            }
        }

        /// <summary>
        ///高级 R 低灰偏色补偿2
        /// </summary>
        public byte RAdvancedRLowAshColorCastCompensation2
        {
            get { return _rAdvancedRLowAshColorCastCompensation2; }
            set
            {
                if (value == _rAdvancedRLowAshColorCastCompensation2)
                    return;

                _rAdvancedRLowAshColorCastCompensation2 = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 1,
                    RGBType = RGBType.RedReg,
                    StartBitIndex = 13,
                    EndBitIndex = 11,
                    Value = value
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("RAdvancedRLowAshColorCastCompensation2");
            }
        }

        public byte GAdvancedRLowAshColorCastCompensation2
        {
            get { return _gAdvancedRLowAshColorCastCompensation2; }
            set
            {
                if (value == _gAdvancedRLowAshColorCastCompensation2)
                    return;

                _gAdvancedRLowAshColorCastCompensation2 = value;


                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 1,
                    RGBType = RGBType.GreenReg,
                    StartBitIndex = 13,
                    EndBitIndex = 11,
                    Value = value
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("GAdvancedRLowAshColorCastCompensation2");
            }
        }

        public byte BAdvancedRLowAshColorCastCompensation2
        {
            get { return _bAdvancedRLowAshColorCastCompensation2; }
            set
            {
                if (value == _bAdvancedRLowAshColorCastCompensation2)
                    return;

                _bAdvancedRLowAshColorCastCompensation2 = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 1,
                    RGBType = RGBType.BlueReg,
                    StartBitIndex = 13,
                    EndBitIndex = 11,
                    Value = value
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("BAdvancedRLowAshColorCastCompensation2");
            }
        }

        /// <summary>
        ///高级 R 低灰偏色补偿3
        /// </summary>
        public byte RAdvancedRLowAshColorCastCompensation3
        {
            get { return _rAdvancedRLowAshColorCastCompensation3; }
            set
            {
                if (value == _rAdvancedRLowAshColorCastCompensation3)
                    return;

                _rAdvancedRLowAshColorCastCompensation3 = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 3,
                    RGBType = RGBType.RedReg,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("RAdvancedRLowAshColorCastCompensation3");
            }
        }
        public byte GAdvancedRLowAshColorCastCompensation3
        {
            get { return _gAdvancedRLowAshColorCastCompensation3; }
            set
            {
                if (value == _gAdvancedRLowAshColorCastCompensation3)
                    return;

                _gAdvancedRLowAshColorCastCompensation3 = value;


                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 3,
                    RGBType = RGBType.GreenReg,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("GAdvancedRLowAshColorCastCompensation3");
            }
        }
        public byte BAdvancedRLowAshColorCastCompensation3
        {
            get { return _bAdvancedRLowAshColorCastCompensation3; }
            set
            {
                if (value == _bAdvancedRLowAshColorCastCompensation3)
                    return;

                _bAdvancedRLowAshColorCastCompensation3 = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 3,
                    RGBType = RGBType.BlueReg,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("BAdvancedRLowAshColorCastCompensation3");
            }
        }

        public byte InflectionVoltage
        {
            get { return _inflectionVoltage; }
            set
            {
                if (value == _inflectionVoltage)
                    return;

                _inflectionVoltage = value;

                // AllReg writes bits 13..12 to all colour registers at once. The value is read
                // back from the red register only.
                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 9,
                    RGBType = RGBType.AllReg,
                    StartBitIndex = 13,
                    EndBitIndex = 12,
                    Value = value
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("InflectionVoltage");
            }
        }


        /// <summary>
        ///第8字 RGB渐变扶正开关
        /// </summary>
        public bool RGradientCompensationEnable
        {
            get { return _rGradientCompensationEnable; }
            set
            {
                if (value == _rGradientCompensationEnable)
                    return;

                _rGradientCompensationEnable = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 7,
                    RGBType = RGBType.RedReg,
                    StartBitIndex = 12,
                    EndBitIndex = 12,
                    Value = value ? 1 : 0
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("RGradientCompensationEnable");
            }
        }
        public bool GGradientCompensationEnable
        {
            get { return _gGradientCompensationEnable; }
            set
            {
                if (value == _gGradientCompensationEnable)
                    return;

                _gGradientCompensationEnable = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 7,
                    RGBType = RGBType.GreenReg,
                    StartBitIndex = 12,
                    EndBitIndex = 12,
                    Value = value ? 1 : 0
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("GGradientCompensationEnable");
            }
        }
        public bool BGradientCompensationEnable
        {
            get { return _bGradientCompensationEnable; }
            set
            {
                if (value == _bGradientCompensationEnable)
                    return;

                _bGradientCompensationEnable = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 7,
                    RGBType = RGBType.BlueReg,
                    StartBitIndex = 12,
                    EndBitIndex = 12,
                    Value = value ? 1 : 0
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("BGradientCompensationEnable");
            }
        }


        /// <summary>
        ///第12字 阈值 X3
        /// </summary>
        public byte RLowAshColorCastCompensation
        {
            get { return _rLowAshColorCastCompensation; }
            set
            {
                if (value == _rLowAshColorCastCompensation)
                    return;

                _rLowAshColorCastCompensation = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 11,
                    RGBType = RGBType.RedReg,
                    StartBitIndex = 15,
                    EndBitIndex = 10,
                    Value = value
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("RLowAshColorCastCompensation");
            }
        }
        public byte GLowAshColorCastCompensation
        {
            get { return _gLowAshColorCastCompensation; }
            set
            {
                if (value == _gLowAshColorCastCompensation)
                    return;

                _gLowAshColorCastCompensation = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 11,
                    RGBType = RGBType.GreenReg,
                    StartBitIndex = 15,
                    EndBitIndex = 10,
                    Value = value
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("GLowAshColorCastCompensation");
            }
        }
        public byte BLowAshColorCastCompensation
        {
            get { return _bLowAshColorCastCompensation; }
            set
            {
                if (value == _bLowAshColorCastCompensation)
                    return;

                _bLowAshColorCastCompensation = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 11,
                    RGBType = RGBType.BlueReg,
                    StartBitIndex = 15,
                    EndBitIndex = 10,
                    Value = value
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("BLowAshColorCastCompensation");
            }
        }

        public byte RAdvancedRLowAshColorCastCompensation1
        {
            get { return _rAdvancedRLowAshColorCastCompensation1; }
            set
            {
                if (value == _rAdvancedRLowAshColorCastCompensation1)
                    return;

                _rAdvancedRLowAshColorCastCompensation1 = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 3,
                    RGBType = RGBType.RedReg,
                    StartBitIndex = 9,
                    EndBitIndex = 5,
                    Value = value
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("RAdvancedRLowAshColorCastCompensation1");
            }
        }

        public byte GAdvancedRLowAshColorCastCompensation1
        {
            get { return _gAdvancedRLowAshColorCastCompensation1; }
            set
            {
                if (value == _gAdvancedRLowAshColorCastCompensation1)
                    return;

                _gAdvancedRLowAshColorCastCompensation1 = value;


                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 3,
                    RGBType = RGBType.GreenReg,
                    StartBitIndex = 9,
                    EndBitIndex = 5,
                    Value = value
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("GAdvancedRLowAshColorCastCompensation1");
            }
        }

        public byte BAdvancedRLowAshColorCastCompensation1
        {
            get { return _bAdvancedRLowAshColorCastCompensation1; }
            set
            {
                if (value == _bAdvancedRLowAshColorCastCompensation1)
                    return;

                _bAdvancedRLowAshColorCastCompensation1 = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 3,
                    RGBType = RGBType.BlueReg,
                    StartBitIndex = 9,
                    EndBitIndex = 5,
                    Value = value
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("BAdvancedRLowAshColorCastCompensation1");
            }
        }

        /// <summary>
        ///第3字 暗块补偿1
        /// </summary>
        public bool RDarkBlockCompensationOneEn
        {
            get { return _rDarkBlockCompensationOneEn; }
            set
            {
                if (value == _rDarkBlockCompensationOneEn)
                    return;

                _rDarkBlockCompensationOneEn = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 2,
                    RGBType = RGBType.RedReg,
                    StartBitIndex = 15,
                    EndBitIndex = 15,
                    Value = value ? 1 : 0
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("RDarkBlockCompensationOneEn");
            }
        }
        public bool GDarkBlockCompensationOneEn
        {
            get { return _gDarkBlockCompensationOneEn; }
            set
            {
                if (value == _gDarkBlockCompensationOneEn)
                    return;

                _gDarkBlockCompensationOneEn = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 2,
                    RGBType = RGBType.GreenReg,
                    StartBitIndex = 15,
                    EndBitIndex = 15,
                    Value = value ? 1 : 0
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("GDarkBlockCompensationOneEn");
            }
        }
        public bool BDarkBlockCompensationOneEn
        {
            get { return _bDarkBlockCompensationOneEn; }
            set
            {
                if (value == _bDarkBlockCompensationOneEn)
                    return;

                _bDarkBlockCompensationOneEn = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 2,
                    RGBType = RGBType.BlueReg,
                    StartBitIndex = 15,
                    EndBitIndex = 15,
                    Value = value ? 1 : 0
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("BDarkBlockCompensationOneEn");
            }
        }


        public byte RDarkBlockCompensationOne
        {
            get { return _rDarkBlockCompensationOne; }
            set
            {
                if (value == _rDarkBlockCompensationOne)
                    return;

                _rDarkBlockCompensationOne = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 2,
                    RGBType = RGBType.RedReg,
                    StartBitIndex = 14,
                    EndBitIndex = 10,
                    Value = value
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("RDarkBlockCompensationOne");
            }
        }
        public byte GDarkBlockCompensationOne
        {
            get { return _gDarkBlockCompensationOne; }
            set
            {
                if (value == _gDarkBlockCompensationOne)
                    return;

                _gDarkBlockCompensationOne = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 2,
                    RGBType = RGBType.GreenReg,
                    StartBitIndex = 14,
                    EndBitIndex = 10,
                    Value = value
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("GDarkBlockCompensationOne");
            }
        }
        public byte BDarkBlockCompensationOne
        {
            get { return _bDarkBlockCompensationOne; }
            set
            {
                if (value == _bDarkBlockCompensationOne)
                    return;

                _bDarkBlockCompensationOne = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 2,
                    RGBType = RGBType.BlueReg,
                    StartBitIndex = 14,
                    EndBitIndex = 10,
                    Value = value
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("BDarkBlockCompensationOne");
            }
        }
        public byte RDarkBlockCompensationTwo
        {
            get { return _rDarkBlockCompensationTwo; }
            set
            {
                if (value == _rDarkBlockCompensationTwo)
                    return;

                _rDarkBlockCompensationTwo = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 2,
                    RGBType = RGBType.RedReg,
                    StartBitIndex = 9,
                    EndBitIndex = 5,
                    Value = value
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("RDarkBlockCompensationTwo");
            }
        }
        public byte GDarkBlockCompensationTwo
        {
            get { return _gDarkBlockCompensationTwo; }
            set
            {
                if (value == _gDarkBlockCompensationTwo)
                    return;

                _gDarkBlockCompensationTwo = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 2,
                    RGBType = RGBType.GreenReg,
                    StartBitIndex = 9,
                    EndBitIndex = 5,
                    Value = value
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("GDarkBlockCompensationTwo");
            }
        }
        public byte BDarkBlockCompensationTwo
        {
            get { return _bDarkBlockCompensationTwo; }
            set
            {
                if (value == _bDarkBlockCompensationTwo)
                    return;

                _bDarkBlockCompensationTwo = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 2,
                    RGBType = RGBType.BlueReg,
                    StartBitIndex = 9,
                    EndBitIndex = 5,
                    Value = value
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("BDarkBlockCompensationTwo");
            }
        }
        public byte RDarkBlockCompensationThree
        {
            get { return _rDarkBlockCompensationThree; }
            set
            {
                if (value == _rDarkBlockCompensationThree)
                    return;

                _rDarkBlockCompensationThree = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 2,
                    RGBType = RGBType.RedReg,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("RDarkBlockCompensationThree");
            }
        }
        public byte GDarkBlockCompensationThree
        {
            get { return _gDarkBlockCompensationThree; }
            set
            {
                if (value == _gDarkBlockCompensationThree)
                    return;

                _gDarkBlockCompensationThree = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 2,
                    RGBType = RGBType.GreenReg,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("GDarkBlockCompensationThree");
            }
        }
        public byte BDarkBlockCompensationThree
        {
            get { return _bDarkBlockCompensationThree; }
            set
            {
                if (value == _bDarkBlockCompensationThree)
                    return;

                _bDarkBlockCompensationThree = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 2,
                    RGBType = RGBType.BlueReg,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("BDarkBlockCompensationThree");
            }
        }

        /// <summary>
        ///第4字 首扫消除开关
        /// </summary>
        public bool RFirstSweepEliminationEn
        {
            get { return _rFirstSweepEliminationEn; }
            set
            {
                if (value == _rFirstSweepEliminationEn)
                    return;

                _rFirstSweepEliminationEn = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 3,
                    RGBType = RGBType.RedReg,
                    StartBitIndex = 15,
                    EndBitIndex = 15,
                    Value = value ? 1 : 0
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("RFirstSweepEliminationEn");
            }
        }
        public bool GFirstSweepEliminationEn
        {
            get { return _gFirstSweepEliminationEn; }
            set
            {
                if (value == _gFirstSweepEliminationEn)
                    return;

                _gFirstSweepEliminationEn = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 3,
                    RGBType = RGBType.GreenReg,
                    StartBitIndex = 15,
                    EndBitIndex = 15,
                    Value = value ? 1 : 0
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("GFirstSweepEliminationEn");
            }
        }
        public bool BFirstSweepEliminationEn
        {
            get { return _bFirstSweepEliminationEn; }
            set
            {
                if (value == _bFirstSweepEliminationEn)
                    return;

                _bFirstSweepEliminationEn = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 3,
                    RGBType = RGBType.BlueReg,
                    StartBitIndex = 15,
                    EndBitIndex = 15,
                    Value = value ? 1 : 0
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("BFirstSweepEliminationEn");
            }
        }
        public byte RFirstSweepElimination
        {
            get { return _rFirstSweepElimination; }
            set
            {
                if (value == _rFirstSweepElimination)
                    return;

                _rFirstSweepElimination = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 3,
                    RGBType = RGBType.RedReg,
                    StartBitIndex = 14,
                    EndBitIndex = 10,
                    Value = value
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("RFirstSweepElimination");
            }
        }
        public byte GFirstSweepElimination
        {
            get { return _gFirstSweepElimination; }
            set
            {
                if (value == _gFirstSweepElimination)
                    return;

                _gFirstSweepElimination = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 3,
                    RGBType = RGBType.GreenReg,
                    StartBitIndex = 14,
                    EndBitIndex = 10,
                    Value = value
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("GFirstSweepElimination");
            }
        }
        public byte BFirstSweepElimination
        {
            get { return _bFirstSweepElimination; }
            set
            {
                if (value == _bFirstSweepElimination)
                    return;

                _bFirstSweepElimination = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 3,
                    RGBType = RGBType.BlueReg,
                    StartBitIndex = 14,
                    EndBitIndex = 10,
                    Value = value
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("BFirstSweepElimination");
            }
        }

        /// <summary>
        ///第5字 消鬼影
        /// </summary>
        public byte RUnderEliminateGhost
        {
            get { return _rUnderEliminateGhost; }
            set
            {
                if (value == _rUnderEliminateGhost)
                    return;

                _rUnderEliminateGhost = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 4,
                    RGBType = RGBType.RedReg,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("RUnderEliminateGhost");
            }
        }
        public byte GUnderEliminateGhost
        {
            get { return _gUnderEliminateGhost; }
            set
            {
                if (value == _gUnderEliminateGhost)
                    return;

                _gUnderEliminateGhost = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 4,
                    RGBType = RGBType.GreenReg,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("GUnderEliminateGhost");
            }
        }
        public byte BUnderEliminateGhost
        {
            get { return _bUnderEliminateGhost; }
            set
            {
                if (value == _bUnderEliminateGhost)
                    return;

                _bUnderEliminateGhost = value;

                UCPropertyNotifyModel m = new UCPropertyNotifyModel()
                {
                    Index = 4,
                    RGBType = RGBType.BlueReg,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = value
                };

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(m);
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("BUnderEliminateGhost");
            }
        }

        /// <summary>
        ///第5字 低灰增强均匀性
        /// </summary>
        public byte RLowAshUniformityImproved2
        {
            get { return _rLowAshUniformityImproved2; }
            set
            {
                if (value == _rLowAshUniformityImproved2)
                    return;

                _rLowAshUniformityImproved2 = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 4,
                    RGBType = RGBType.RedReg,
                    StartBitIndex = 13,
                    EndBitIndex = 12,
                    Value = value
                });

                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("RLowAshUniformityImproved2");
            }
        }
        public byte GLowAshUniformityImproved2
        {
            get { return _gLowAshUniformityImproved2; }
            set
            {
                if (value == _gLowAshUniformityImproved2)
                    return;

                _gLowAshUniformityImproved2 = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 4,
                    RGBType = RGBType.GreenReg,
                    StartBitIndex = 13,
                    EndBitIndex = 12,
                    Value = value
                });

                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("GLowAshUniformityImproved2");
            }
        }
        public byte BLowAshUniformityImproved2
        {
            get { return _bLowAshUniformityImproved2; }
            set
            {
                if (value == _bLowAshUniformityImproved2)
                    return;

                _bLowAshUniformityImproved2 = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 4,
                    RGBType = RGBType.BlueReg,
                    StartBitIndex = 13,
                    EndBitIndex = 12,
                    Value = value
                });

                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("BLowAshUniformityImproved2");
            }
        }
        public byte RDislodgeBadPointsGrade
        {
            get { return _rDislodgeBadPointsGrade; }
            set
            {
                if (value == _rDislodgeBadPointsGrade)
                    return;

                _rDislodgeBadPointsGrade = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 4,
                    RGBType = RGBType.RedReg,
                    StartBitIndex = 7,
                    EndBitIndex = 5,
                    Value = value
                });

                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("RDislodgeBadPointsGrade");
            }
        }
        public byte GDislodgeBadPointsGrade
        {
            get { return _gDislodgeBadPointsGrade; }
            set
            {
                if (value == _gDislodgeBadPointsGrade)
                    return;

                _gDislodgeBadPointsGrade = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 4,
                    RGBType = RGBType.GreenReg,
                    StartBitIndex = 7,
                    EndBitIndex = 5,
                    Value = value
                });

                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("GDislodgeBadPointsGrade");
            }
        }
        public byte BDislodgeBadPointsGrade
        {
            get { return _bDislodgeBadPointsGrade; }
            set
            {
                if (value == _bDislodgeBadPointsGrade)
                    return;

                _bDislodgeBadPointsGrade = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 4,
                    RGBType = RGBType.BlueReg,
                    StartBitIndex = 7,
                    EndBitIndex = 5,
                    Value = value
                });

                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("BDislodgeBadPointsGrade");
            }
        }
        /// <summary>
        ///第1字
        /// </summary>
        public byte RCurrentGain
        {
            get { return _rCurrentGain; }
            set
            {
                if (value == _rCurrentGain)
                    return;

                _rCurrentGain = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0,
                    RGBType = RGBType.RedReg,
                    StartBitIndex = 5,
                    EndBitIndex = 0,
                    Value = value
                });

                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("RCurrentGain");

                UpdateRCurrentGainPercent(value);
                // With sync enabled, the value is copied to the other two channels. Each of those
                // setters copies it back, but the equality check stops the chain after one round.
                if (SynAdjustEnable)
                {
                    BCurrentGain = value;
                    GCurrentGain = value;
                }
            }
        }
        public byte GCurrentGain
        {
            get { return _gCurrentGain; }
            set
            {
                if (value == _gCurrentGain)
                    return;

                _gCurrentGain = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0,
                    RGBType = RGBType.GreenReg,
                    StartBitIndex = 5,
                    EndBitIndex = 0,
                    Value = value
                });

                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("GCurrentGain");

                UpdateGCurrentGainPercent(value);
                if (SynAdjustEnable)
                {
                    RCurrentGain = value;
                    BCurrentGain = value;
                }
            }
        }
        public byte BCurrentGain
        {
            get { return _bCurrentGain; }
            set
            {
                if (value == _bCurrentGain)
                    return;

                _bCurrentGain = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0,
                    RGBType = RGBType.BlueReg,
                    StartBitIndex = 5,
                    EndBitIndex = 0,
                    Value = value
                });

                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("BCurrentGain");

                UpdateBCurrentGainPercent(value);
                if (SynAdjustEnable)
                {
                    RCurrentGain = value;
                    GCurrentGain = value;
                }
            }
        }
        

        public string RCurrentGainPercent
        {
            get { return _rCurrentGainPercent; }
            set
            {
                _rCurrentGainPercent = value;
                RaisePropertyChanged("RCurrentGainPercent");
            }
        }

        public string GCurrentGainPercent
        {
            get { return _gCurrentGainPercent; }
            set
            {
                _gCurrentGainPercent = value;
                RaisePropertyChanged("GCurrentGainPercent");
            }
        }

        public string BCurrentGainPercent
        {
            get { return _bCurrentGainPercent; }
            set
            {
                _bCurrentGainPercent = value;
                RaisePropertyChanged("BCurrentGainPercent");
            }
        }

        public bool SynAdjustEnable
        {
            get { return synAdjustEnable; }
            set
            {
                if (value == synAdjustEnable)
                    return;

                synAdjustEnable = value;
                // The sync flag is kept in the red V register, bit 15 of word 0.
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 0,
                        RGBType = RGBType.Red_Vreg,
                        StartBitIndex = 15,
                        EndBitIndex = 15,
                        Value = value ? 1 : 0
                    }
                });
                RaisePropertyChanged("SynAdjustEnable");
            }
        }
        /// <summary>
        ///第7字 机箱复位开关
        /// </summary>
        public bool CabinetResetOpen
        {
            get { return _cabinetResetOpen; }
            set
            {
                if (value == _cabinetResetOpen)
                    return;

                _cabinetResetOpen = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 6,
                        RGBType = RGBType.Green_Vreg,
                        StartBitIndex = 6,
                        EndBitIndex = 6,
                        Value = value ? 1 : 0
                    }
                };
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("CabinetResetOpen");
            }
        }

        /// <summary>
        ///控制点优化时间小于800us才能设置为true
        /// </summary>
        public bool OptimizationTimen
        {
            get { return _optimizationTimen; }
            set
            {
                if (value == _optimizationTimen)
                    return;

                _optimizationTimen = value;
                RaisePropertyChanged("OptimizationTimen");
            }
        }

        private bool _failureLEDEliminationEn;
        /// <summary>
        /// 失效亮点使能
        /// </summary>
        public bool FailureLEDEliminationEn
        {
            get { return _failureLEDEliminationEn;}
            set
            {
                if (value == _failureLEDEliminationEn)
                    return;
                _failureLEDEliminationEn = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0,
                    RGBType = RGBType.Green_Vreg,
                    StartBitIndex = 13,
                    EndBitIndex = 13,
                    Value = value ? 1 : 0
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("FailureLEDEliminationEn");
            }
        }

        private RelayCommand _clickFailureLEDEliminationEn;
        public RelayCommand ClickFailureLEDEliminationEn
        {
            get
            {
                // The command is created once and cached, and each run sends the register groups,
                // the enable packets and then the bad-point data.
                return _clickFailureLEDEliminationEn ?? (_clickFailureLEDEliminationEn = new RelayCommand(() =>
                {
                    OnClickFailureLEDEliminationEn();
                }));
            }
        }

        private void OnClickFailureLEDEliminationEn()
        {
            var accessor = SendScanBoardParameters.Instance.Accessor;
            if (accessor == null)
            {
                return;
            }
            var receiver = CommonConstValue.Instance.ReceiverCardInstance;
            // This assumes the selected chip entry is a ChipAbstract of Chip_MBI5264_ND_Capability
            // inside a List<object>. Any other chip type or list type throws an invalid cast here.
            List<RegisterModel> registerList = ((ChipAbstract<Chip_MBI5264_ND_Capability>)((List<object>)receiver.ChipList)[receiver.SelectChipModelIndex]).Register;
            for (var i = 0; i < registerList.Count; i++)
            {
                var specialBytes = ChipRegisterHelper.GetSpecialGroupBytes(registerList[i].Registers);

                // Each register group is sent to its own block, 0x2000 apart. Group 0 goes to
                // 0x37000400 and group 1 to 0x37002400. The results of these sends are not
                // checked.
                accessor.SendData(new PackageRequestV3
                {
                    ScanboardAddr = 0x37000400 + (uint)i * 0x2000,
                    DataThree = specialBytes,
                }, true);
            }

            byte[][] datas = new byte[6][];

            datas[0] = new byte[] { 0x01, 0x00, 0x00, 0x1B, 0xDF, 0x00 };
            // All six packets carry the same enable byte in position 5. Only the first five bytes
            // differ between them.
            datas[0][5] = (byte)(FailureLEDEliminationEn ? 0x20 : 0x00);//失效亮点使能： 0x20 使能   0x00不使能
            datas[1] = new byte[] { 0x03, 0x00, 0x00, 0x1B, 0xDF, 0x00 };
            datas[1][5] = (byte)(FailureLEDEliminationEn ? 0x20 : 0x00);//失效亮点使能： 0x20 使能   0x00不使能
            datas[2] = new byte[] { 0x05, 0x00, 0x00, 0x1B, 0xDF, 0x00 };
            datas[2][5] = (byte)(FailureLEDEliminationEn ? 0x20 : 0x00);//失效亮点使能： 0x20 使能   0x00不使能
            datas[3] = new byte[] { 0x81, 0x0E, 0x20, 0x37, 0xFD, 0x00 };
            datas[3][5] = (byte)(FailureLEDEliminationEn ? 0x20 : 0x00);//失效亮点使能： 0x20 使能   0x00不使能
            datas[4] = new byte[] { 0x83, 0x0E, 0x20, 0x37, 0xFD, 0x00 };
            datas[4][5] = (byte)(FailureLEDEliminationEn ? 0x20 : 0x00);//失效亮点使能： 0x20 使能   0x00不使能
            datas[5] = new byte[] { 0x85, 0x0E, 0x20, 0x37, 0xFD, 0x00 };
            datas[5][5] = (byte)(FailureLEDEliminationEn ? 0x20 : 0x00);//失效亮点使能： 0x20 使能   0x00不使能
            // The six packets are sent in order. The first failure shows the error splash for one
            // second and stops, so the final enable write and the bad-point removal are skipped.
            foreach (var data in datas)
            {
                var ret = accessor.SendData(new PackageRequestV3
                {
                    ScanboardAddr = 0x010000B5,
                    DataThree = data,
                }, true);
                if (ret != PackageResult.Success)
                {
                    // The splash blocks the calling thread for one second before closing.
                    Splasher.Status = ModeBase.GetLangStrEx("发送失败，请检查设备连接状态！", "Device_SendFialPleaseLink");
                    Splasher.Show(typeof(WaitWindow), false);
                    System.Threading.Thread.Sleep(1000);
                    Splasher.Close();
                    return;
                }
            }
            // This write's result is not checked. Bad-point removal always follows.
            accessor.SendData(new PackageRequestV3
            {
                ScanboardAddr = 0x020001A9,
                DataThree = new byte[] { (byte)(FailureLEDEliminationEn ? 0x55 : 0x54) },
            }, true);
            OnSetConfig();
        }
        private void OnSetConfig()
        {
            var accessor = SendScanBoardParameters.Instance.Accessor;
            if (accessor == null)
            {
                return;
            }
            //去除坏点
            var cutBad = CommonFunc.GetBadPoint();
            // The bad-point arrays are joined in order into one buffer. An empty list sends a
            // zero-length payload.
            int sum = cutBad.Sum(arr => arr.Length);
            byte[] combinedArr = new byte[sum];
            int offset = 0;
            foreach (byte[] arr in cutBad)
            {
                System.Buffer.BlockCopy(arr, 0, combinedArr, offset, arr.Length);
                offset += arr.Length;
            }
            var ret = accessor.SendData(new PackageRequestV3
            {
                ScanboardAddr = 0x37204C00,
                DataThree = combinedArr,
            }, true);
            if (FailureLEDEliminationEn)
            {
                // There is a short pause after the bad-point data, before the trigger write. The
                // outcome of both writes is reported only when elimination is enabled. When it is
                // disabled, the result of the data send is ignored.
                System.Threading.Thread.Sleep(50);

                var ret2 = accessor.SendData(new PackageRequestV3
                {
                    ScanboardAddr = 0x0100009E,
                    DataThree = new byte[] { 0x02 },
                }, true);
                if (ret2 != PackageResult.Success || ret != PackageResult.Success)
                {
                    NovaMessageBox.ShowError(ModeBase.GetLangStrEx("去除坏点失败", "Chip_RemoveFail"));
                    return;
                }
                NovaMessageBox.ShowSuccess(ModeBase.GetLangStrEx("去除坏点成功", "Chip_RemoveSuccess"));
            }
            return;
        }
        #endregion

        #region [出厂设置：一键恢复默认值]
        private RelayCommand _defaultParamSettingCmd;
        public RelayCommand DefaultParamSettingCmd
        {
            get
            {
                return _defaultParamSettingCmd ?? (_defaultParamSettingCmd = new RelayCommand(() =>
                {
                    OnDefaultParamSeted();
                }));
            }
        }
        void OnDefaultParamSeted()
        {
            // Nothing changes unless the user confirms.
            bool bReslut;
            bReslut = NovaMessageBox.Show(ModeBase.GetLangStrEx("提示", "CabinetStr_Tip"),
                ModeBase.GetLangStrEx("确认将当前帧频寄存器参数恢复至默认吗？", "Cabinet_SendanryConfirm"), MessageBoxButton.OKCancel);
            if (!bReslut)
                return;

            // The default groups come from the loader for the first module's driver chip. If that
            // chip type has no entry, nothing is changed.
            var driverType = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
            ReceiverCard receiverCard = FourthChipLoader.GetFourthGenerationReceiverCard(ModuleChipTypeHelpher.Parse(driverType));
            if (null == receiverCard)
            {
                return;
            }

            // These fields are captured from the current registers before defaults overwrite them,
            // and written back afterwards. The reads reach index 12, so RegisterList must hold at
            // least 13 entries.
            uint dclkFrequenceStart = RegisterList[0].R.GetBitsValue(12, 8);
            uint scanLineWidth = RegisterList[6].R.GetBitsValue(2, 2);
            uint scanHalfMode = RegisterList[0].R.GetBitsValue(7, 7);
            uint enhanceEvenness = RegisterList[1].R.GetBitsValue(14, 14);
            uint underEliminateHorizontalNoordinaryLine = RegisterList[1].R.GetBitsValue(10, 10);
            uint adjustGhostPrecharged = RegisterList[12].R.GetBitsValue(1, 0);
            uint advancedRLowAshColorCastCompensation3 = RegisterList[7].R.GetBitsValue(4, 0);
            uint outputStateCyc = RegisterList[12].R.GetBitsValue(13, 7);
            uint latchDelay = RegisterList[12].R.GetBitsValue(6, 2);
            uint oeForceOff = RegisterList[7].R.GetBitsValue(15, 15);

            RegValueGroup[] chipRegisterGroups = receiverCard.ConstData.ChipRegisterGroups;
            // Only the groups present in both lists are replaced. Extra entries on either side are
            // left as they were.
            int nCount = Math.Min(chipRegisterGroups.Count(), RegisterList.Count);
            for (int i = 0; i < nCount; ++i)
            {
                RegisterList[i].R = chipRegisterGroups[i].Red;
                RegisterList[i].G = chipRegisterGroups[i].Green;
                RegisterList[i].B = chipRegisterGroups[i].Blue;
                RegisterList[i].V = chipRegisterGroups[i].VRed;
            }

            // This step must follow the copy loop above, or the default groups would overwrite the
            // kept fields.
            WriteRegisterHelper.WriteRegister(RegisterList, RGBType.AllReg, 0, 12, 8, dclkFrequenceStart);//Dclk Frequence Start
            WriteRegisterHelper.WriteRegister(RegisterList, RGBType.AllReg, 6, 2, 2, scanLineWidth);//Scan Line Width
            WriteRegisterHelper.WriteRegister(RegisterList, RGBType.AllReg, 0, 7, 7, scanHalfMode);//Scan Half Mode

            WriteRegisterHelper.WriteRegister(RegisterList, RGBType.AllReg, 1, 14, 14, enhanceEvenness);//Enhance Evenness
            WriteRegisterHelper.WriteRegister(RegisterList, RGBType.AllReg, 1, 10, 10, underEliminateHorizontalNoordinaryLine);//Under Eliminate Horizontal Noordinary Line

            WriteRegisterHelper.WriteRegister(RegisterList, RGBType.AllReg, 12, 1, 0, adjustGhostPrecharged);//Adjust Ghost Precharged
            WriteRegisterHelper.WriteRegister(RegisterList, RGBType.AllReg, 7, 4, 0, advancedRLowAshColorCastCompensation3);//Advanced R Low Ash Color Cast Compensation3
            WriteRegisterHelper.WriteRegister(RegisterList, RGBType.AllReg, 12, 13, 7, outputStateCyc);//Output State Cycle
            WriteRegisterHelper.WriteRegister(RegisterList, RGBType.AllReg, 12, 6, 2, latchDelay);//Latch Delay
            WriteRegisterHelper.WriteRegister(RegisterList, RGBType.AllReg, 7, 15, 15, oeForceOff);//OeForce Off
        }
        #endregion[恢复默认值]
        #region 厂家恢复默认值
        public RelayCommand<string> BtnDefaultParamCmd
        {
            get
            {
                return _btnDefaultParamCmd ?? (_btnDefaultParamCmd = new RelayCommand<string>(opType => OnBtnDefaultParamCmd(opType)));
            }
        }
        private RelayCommand<string> _btnDefaultParamCmd;


        public void OnBtnDefaultParamCmd(string opType)
        {
            bool bReslut;
            bReslut = NovaMessageBox.Show(ModeBase.GetLangStrEx("提示", "CabinetStr_Tip"),
                ModeBase.GetLangStrEx("确认将当前帧频寄存器参数恢复至默认吗？", "Cabinet_SendanryConfirm"), MessageBoxButton.OKCancel);
            if (!bReslut)
                return;

            var ret = CommonConstValue.Instance.ReceiverCardInstance;
            ReceiverCardConstData rcdConstData = ret?.ConstData;
            RegValueGroup[] chip2_0RegisterGroups = rcdConstData?.ChipRegisterGroups;
            // Defaults are applied only when the constant data exists and has at least five
            // groups. The reads below still reach group 12.
            if (rcdConstData == null || (chip2_0RegisterGroups != null && chip2_0RegisterGroups.Length < 5))
                return;

            // These fields are taken from the receiver card before the defaults are applied. They
            // are re-sent afterwards, so the default words do not change them.
            uint dclkFrequenceStart = chip2_0RegisterGroups.ElementAtOrDefault(0).Red.GetBitsValue(12, 8);
            uint scanLineWidth = chip2_0RegisterGroups.ElementAtOrDefault(6).Red.GetBitsValue(2, 2);
            uint scanHalfMode = chip2_0RegisterGroups.ElementAtOrDefault(0).Red.GetBitsValue(7, 7);
            uint enhanceEvenness = chip2_0RegisterGroups.ElementAtOrDefault(1).Red.GetBitsValue(14, 14);
            uint underEliminateHorizontalNoordinaryLine = chip2_0RegisterGroups.ElementAtOrDefault(1).Red.GetBitsValue(10, 10);
            uint adjustGhostPrecharged = chip2_0RegisterGroups.ElementAtOrDefault(12).Red.GetBitsValue(1, 0);
            uint advancedRLowAshColorCastCompensation3 = chip2_0RegisterGroups.ElementAtOrDefault(7).Red.GetBitsValue(4, 0);
            uint outputStateCyc = chip2_0RegisterGroups.ElementAtOrDefault(12).Red.GetBitsValue(13, 7);
            uint latchDelay = chip2_0RegisterGroups.ElementAtOrDefault(12).Red.GetBitsValue(6, 2);
            uint oeForceOff = chip2_0RegisterGroups.ElementAtOrDefault(7).Red.GetBitsValue(15, 15);

            // Modules with a non-zero driver type use the fixed table. The others read a default
            // file chosen by opType. If the file fails, the method returns early without sending
            // the kept fields or showing any message.
            if (CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleDriverTypePro != 0)
            {
                SetDefaultParameterFM6864();
            }
            else
            {
                if (!SetDefaultParametr(opType))
                {
                    return;
                }
            }

            // These notifications come after the full default words, so each kept bit field
            // overrides the value the defaults just wrote.
            UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
            {
                new UCPropertyNotifyModel
                {
                    Index = 0,
                    RGBType = RGBType.AllReg,
                    StartBitIndex = 12,
                    EndBitIndex = 8,
                    Value = (int)dclkFrequenceStart
                },
                new UCPropertyNotifyModel
                {
                    Index = 6,
                    RGBType = RGBType.AllReg,
                    StartBitIndex = 2,
                    EndBitIndex = 2,
                    Value = (int)scanLineWidth
                },
                new UCPropertyNotifyModel
                {
                    Index = 0,
                    RGBType = RGBType.AllReg,
                    StartBitIndex = 7,
                    EndBitIndex = 7,
                    Value = (int)scanHalfMode
                },
                new UCPropertyNotifyModel
                {
                    Index = 1,
                    RGBType = RGBType.AllReg,
                    StartBitIndex = 14,
                    EndBitIndex = 14,
                    Value = (int)enhanceEvenness,
                },
                new UCPropertyNotifyModel
                {
                    Index = 1,
                    RGBType = RGBType.AllReg,
                    StartBitIndex = 10,
                    EndBitIndex = 10,
                    Value = (int)underEliminateHorizontalNoordinaryLine
                },
                new UCPropertyNotifyModel
                {
                    Index = 12,
                    RGBType = RGBType.AllReg,
                    StartBitIndex = 1,
                    EndBitIndex = 0,
                    Value = (int)adjustGhostPrecharged
                },
                new UCPropertyNotifyModel
                {
                    Index = 7,
                    RGBType = RGBType.AllReg,
                    StartBitIndex = 4,
                    EndBitIndex = 0,
                    Value = (int)advancedRLowAshColorCastCompensation3
                },
                new UCPropertyNotifyModel
                {
                    Index = 12,
                    RGBType = RGBType.AllReg,
                    StartBitIndex = 13,
                    EndBitIndex = 7,
                    Value = (int)outputStateCyc
                },
                new UCPropertyNotifyModel
                {
                    Index = 12,
                    RGBType = RGBType.AllReg,
                    StartBitIndex = 6,
                    EndBitIndex = 2,
                    Value = (int)latchDelay
                },
                new UCPropertyNotifyModel
                {
                    Index = 7,
                    RGBType = RGBType.AllReg,
                    StartBitIndex = 15,
                    EndBitIndex = 15,
                    Value = (int)oeForceOff
                }
            });
            // The same kept fields are also written into the receiver card's own register data, so
            // it matches what was sent.
            WriteRegisterHelper.WriteReceiverRegister(ret, RGBType.AllReg, 0, 12, 8, dclkFrequenceStart);
            WriteRegisterHelper.WriteReceiverRegister(ret, RGBType.AllReg, 6, 2, 2, scanLineWidth);
            WriteRegisterHelper.WriteReceiverRegister(ret, RGBType.AllReg, 0, 7, 7, scanHalfMode);
            WriteRegisterHelper.WriteReceiverRegister(ret, RGBType.AllReg, 1, 14, 14, enhanceEvenness);
            WriteRegisterHelper.WriteReceiverRegister(ret, RGBType.AllReg, 1, 10, 10, underEliminateHorizontalNoordinaryLine);
            WriteRegisterHelper.WriteReceiverRegister(ret, RGBType.AllReg, 12, 1, 0, adjustGhostPrecharged);
            WriteRegisterHelper.WriteReceiverRegister(ret, RGBType.AllReg, 7, 4, 0, advancedRLowAshColorCastCompensation3);
            WriteRegisterHelper.WriteReceiverRegister(ret, RGBType.AllReg, 12, 13, 7, outputStateCyc);
            WriteRegisterHelper.WriteReceiverRegister(ret, RGBType.AllReg, 12, 6, 2, latchDelay);
            WriteRegisterHelper.WriteReceiverRegister(ret, RGBType.AllReg, 7, 15, 15, oeForceOff);
            NovaMessageBox.Show(ModeBase.GetLangStrEx("恢复默认值成功!", "Chip_RestoreDefaultSuccess"), NovaMessageBoxImage.Tips);
        }

        /// <summary>
        /// FM6864驱动的模组只设置显示的寄存器
        /// </summary>
        void SetDefaultParameterFM6864()
        {
            #region 第一字
            // These fixed words are sent as whole R, G, B words, with no V word.
            SetRegDefaultValue(0, 0x8CB3, 0x8CB7, 0x8CB7);//Dclk Frequence Start
            #endregion
            #region 第二字
            SetRegDefaultValue(1, 0x8201, 0x8201, 0x8201);//Enhance Evenness 
            #endregion
            #region 第三字
            SetRegDefaultValue(2, 0xF739, 0xD9CF, 0xF20F);//DarkBlockCompensationOneEn
            #endregion
            #region 第四字
            SetRegDefaultValue(3, 0xC01F, 0xA800, 0x901F);//FirstSweepEliminationEn
            #endregion
            #region 第五字
            SetRegDefaultValue(4, 0x625F, 0x7250, 0x724C);//UnderEliminateGhost
            #endregion
            #region 第六字
            SetRegDefaultValue(5, 0x4000, 0x4000, 0x4000);
            #endregion
            #region 第七字
            SetRegDefaultValue(6, 0x8A04, 0x8C04, 0x8E04);//RedVScanBlankOptimization
            #endregion
            #region 第八字
            SetRegDefaultValue(7, 0x9013, 0x9033, 0x9033);//Gradient Compensation Enable 
            #endregion
            #region 第九字
            SetRegDefaultValue(8, 0x0321, 0x0321, 0x0321);
            #endregion
            #region 第10字
            SetRegDefaultValue(9, 0x0200, 0x0200, 0x0200);//Channels'Start-up speeds
            #endregion
            #region 第11字
            SetRegDefaultValue(10, 0x049D, 0x049D, 0x049D);//Blank lab R
            #endregion
            #region 第12字
            SetRegDefaultValue(11, 0x72, 0x72, 0x72);//Gradient Transition Optimization TimeR
            #endregion
            #region 第13字
            SetRegDefaultValue(12, 0x9E93, 0x9E93, 0x9E93);
            #endregion
            #region 第14字
            SetRegDefaultValue(13, 0x49, 0x49, 0x49);
            #endregion
            #region 第15字
            SetRegDefaultValue(14, 0x0000, 0x0000, 0x0000);//R低增强均匀性改善
            #endregion
            #region 第16字
            SetRegDefaultValue(15, 0x0000, 0x0000, 0x0000);//同号暗线电流偏差改善
            #endregion
        }
        /// <summary>
        /// Each call replaces whole 16-bit words, bits 15 to 0. The fourth (V) word is sent only
        /// when a value is passed in, and the fixed table never passes one.
        /// </summary>
        void SetRegDefaultValue(int index, ushort redRegValue, ushort greenRegValue, ushort blueRegValue,
            ushort? vRedRegValue = default)
        {
            List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();

            List<RGBType> setList = new List<RGBType>()
            {
                RGBType.RedReg,RGBType.GreenReg,RGBType.BlueReg
            };
            List<ushort> setValueList = new List<ushort>() { redRegValue, greenRegValue, blueRegValue };

            if (vRedRegValue != null)
            {
                setList.Add(RGBType.Red_Vreg);
                setValueList.Add(vRedRegValue.Value);
            }
            // Models are sent in R, G, B and then V order, all in one callback call.
            for (int i = 0; i < setValueList.Count; i++)
            {
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = index,
                    RGBType = setList[i],
                    StartBitIndex = 15,
                    EndBitIndex = 0,
                    Value = setValueList[i]
                });
            }

            UCPropertyNotify?.Invoke(list);
        }
        private byte[] ReadFile(string filePath, int length)
        {
            if (File.Exists(filePath))
            {
                // A read failure is logged and the method falls through to the empty result.
                try
                {
                    byte[] bytes = File.ReadAllBytes(filePath);
                    // Only the first length bytes are returned. A shorter file comes back whole,
                    // not padded.
                    length = Math.Min(length, bytes?.Length ?? 0);
                    return bytes?.Take(length)?.ToArray();
                }
                catch (Exception ex)
                {
                    Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo
                    {
                        Caption = nameof(ReadFile),
                        Content = "读取寄存器默认值文件异常" + ex.Message,
                        ErrLevel = Common.Log.ErrLevel.Normal
                    });
                }
            }
            // A missing file and a read error both end here with an empty array, and callers treat
            // that as failure.
            return new byte[] { };
        }

        /// <summary>
        /// 设置默认参数
        /// </summary>
        bool SetDefaultParametr(string opType)
        {
            //厂家恢复默认值，部分自带MOS管的模组要特殊设置
            if (opType == "6")
            {
                opType = "1";
            }

            // The file name is the driver prefix followed by opType, for example
            // "MBI5264_Default1.txt" under the common data folder.
            string filePath = ChipCommon.ConstValue.ChipCommonData + (_driverTypePro == 0 ? "\\MBI5264_Default" + opType + ".txt" : "\\FM6864_Default" + opType + ".txt");
            // The file is expected to hold 16 words of 8 bytes each: four little-endian ushorts
            // per word, for R, G, B and V. A missing or unreadable file gives an empty array, and
            // the method then returns false.
            byte[] vs = ReadFile(filePath, 16 * 8);
            if (vs == null || !vs.Any())
            {
                return false;
            }
            try
            {
                #region 第一字
                // Example of the byte order: bytes 0x34 then 0x12 make 0x1234. A file shorter than
                // 128 bytes throws on the first index past its end. That exception is caught and
                // logged, but the words sent before that point are not undone.
                SetRegDefaultValue(0,
                    (ushort)(vs[0 * 8 + 0] | (vs[0 * 8 + 1] << 8)),
                    (ushort)(vs[0 * 8 + 2] | (vs[0 * 8 + 3] << 8)),
                    (ushort)(vs[0 * 8 + 4] | (vs[0 * 8 + 5] << 8)),
                    (ushort)(vs[0 * 8 + 6] | (vs[0 * 8 + 7] << 8)));//Dclk Frequence Start
                #endregion
                #region 第二字
                SetRegDefaultValue(1,
                    (ushort)(vs[1 * 8 + 0] | (vs[1 * 8 + 1] << 8)),
                    (ushort)(vs[1 * 8 + 2] | (vs[1 * 8 + 3] << 8)),
                    (ushort)(vs[1 * 8 + 4] | (vs[1 * 8 + 5] << 8)),
                    (ushort)(vs[1 * 8 + 6] | (vs[1 * 8 + 7] << 8)));
                #endregion
                #region 第三字
                SetRegDefaultValue(2,
                    (ushort)(vs[2 * 8 + 0] | (vs[2 * 8 + 1] << 8)),
                    (ushort)(vs[2 * 8 + 2] | (vs[2 * 8 + 3] << 8)),
                    (ushort)(vs[2 * 8 + 4] | (vs[2 * 8 + 5] << 8)),
                    (ushort)(vs[2 * 8 + 6] | (vs[2 * 8 + 7] << 8)));
                #endregion
                #region 第四字
                SetRegDefaultValue(3,
                    (ushort)(vs[3 * 8 + 0] | (vs[3 * 8 + 1] << 8)),
                    (ushort)(vs[3 * 8 + 2] | (vs[3 * 8 + 3] << 8)),
                    (ushort)(vs[3 * 8 + 4] | (vs[3 * 8 + 5] << 8)),
                    (ushort)(vs[3 * 8 + 6] | (vs[3 * 8 + 7] << 8)));
                #endregion
                #region 第五字
                SetRegDefaultValue(4,
                    (ushort)(vs[4 * 8 + 0] | (vs[4 * 8 + 1] << 8)),
                    (ushort)(vs[4 * 8 + 2] | (vs[4 * 8 + 3] << 8)),
                    (ushort)(vs[4 * 8 + 4] | (vs[4 * 8 + 5] << 8)),
                    (ushort)(vs[4 * 8 + 6] | (vs[4 * 8 + 7] << 8)));
                #endregion
                #region 第六字
                SetRegDefaultValue(5,
                    (ushort)(vs[5 * 8 + 0] | (vs[5 * 8 + 1] << 8)),
                    (ushort)(vs[5 * 8 + 2] | (vs[5 * 8 + 3] << 8)),
                    (ushort)(vs[5 * 8 + 4] | (vs[5 * 8 + 5] << 8)),
                    (ushort)(vs[5 * 8 + 6] | (vs[5 * 8 + 7] << 8))
                    );
                #endregion
                #region 第七字
                SetRegDefaultValue(6,
                    (ushort)(vs[6 * 8 + 0] | (vs[6 * 8 + 1] << 8)),
                    (ushort)(vs[6 * 8 + 2] | (vs[6 * 8 + 3] << 8)),
                    (ushort)(vs[6 * 8 + 4] | (vs[6 * 8 + 5] << 8)),
                    (ushort)(vs[6 * 8 + 6] | (vs[6 * 8 + 7] << 8))
                    );
                #endregion
                #region 第八字
                SetRegDefaultValue(7,
                    (ushort)(vs[7 * 8 + 0] | (vs[7 * 8 + 1] << 8)),
                    (ushort)(vs[7 * 8 + 2] | (vs[7 * 8 + 3] << 8)),
                    (ushort)(vs[7 * 8 + 4] | (vs[7 * 8 + 5] << 8)),
                    (ushort)(vs[7 * 8 + 6] | (vs[7 * 8 + 7] << 8))
                    );
                #endregion
                #region 第九字
                SetRegDefaultValue(8,
                    (ushort)(vs[8 * 8 + 0] | (vs[8 * 8 + 1] << 8)),
                    (ushort)(vs[8 * 8 + 2] | (vs[8 * 8 + 3] << 8)),
                    (ushort)(vs[8 * 8 + 4] | (vs[8 * 8 + 5] << 8)),
                    (ushort)(vs[8 * 8 + 6] | (vs[8 * 8 + 7] << 8))
                    );
                #endregion
                #region 第十字
                SetRegDefaultValue(9,
                    (ushort)(vs[9 * 8 + 0] | (vs[9 * 8 + 1] << 8)),
                    (ushort)(vs[9 * 8 + 2] | (vs[9 * 8 + 3] << 8)),
                    (ushort)(vs[9 * 8 + 4] | (vs[9 * 8 + 5] << 8)),
                    (ushort)(vs[9 * 8 + 6] | (vs[9 * 8 + 7] << 8)));
                #endregion
                #region 第十一字
                SetRegDefaultValue(10,
                    (ushort)(vs[10 * 8 + 0] | (vs[10 * 8 + 1] << 8)),
                    (ushort)(vs[10 * 8 + 2] | (vs[10 * 8 + 3] << 8)),
                    (ushort)(vs[10 * 8 + 4] | (vs[10 * 8 + 5] << 8)),
                    (ushort)(vs[10 * 8 + 6] | (vs[10 * 8 + 7] << 8)));
                #endregion
                #region 第十二字
                SetRegDefaultValue(11,
                    (ushort)(vs[11 * 8 + 0] | (vs[11 * 8 + 1] << 8)),
                    (ushort)(vs[11 * 8 + 2] | (vs[11 * 8 + 3] << 8)),
                    (ushort)(vs[11 * 8 + 4] | (vs[11 * 8 + 5] << 8)),
                    (ushort)(vs[11 * 8 + 6] | (vs[11 * 8 + 7] << 8)));//Gradient Transition Optimization TimeR
                #endregion
                #region 第十三字
                SetRegDefaultValue(12,
                    (ushort)(vs[12 * 8 + 0] | (vs[12 * 8 + 1] << 8)),
                    (ushort)(vs[12 * 8 + 2] | (vs[12 * 8 + 3] << 8)),
                    (ushort)(vs[12 * 8 + 4] | (vs[12 * 8 + 5] << 8)),
                    (ushort)(vs[12 * 8 + 6] | (vs[12 * 8 + 7] << 8)));
                #endregion
                #region 第十四字
                SetRegDefaultValue(13,
                    (ushort)(vs[13 * 8 + 0] | (vs[13 * 8 + 1] << 8)),
                    (ushort)(vs[13 * 8 + 2] | (vs[13 * 8 + 3] << 8)),
                    (ushort)(vs[13 * 8 + 4] | (vs[13 * 8 + 5] << 8)),
                    (ushort)(vs[13 * 8 + 6] | (vs[13 * 8 + 7] << 8)));
                #endregion
                #region 第十五字
                SetRegDefaultValue(14,
                    (ushort)(vs[14 * 8 + 0] | (vs[14 * 8 + 1] << 8)),
                    (ushort)(vs[14 * 8 + 2] | (vs[14 * 8 + 3] << 8)),
                    (ushort)(vs[14 * 8 + 4] | (vs[14 * 8 + 5] << 8)),
                    (ushort)(vs[14 * 8 + 6] | (vs[14 * 8 + 7] << 8)));
                #endregion
                #region 第十六字
                SetRegDefaultValue(15,
                    (ushort)(vs[15 * 8 + 0] | (vs[15 * 8 + 1] << 8)),
                    (ushort)(vs[15 * 8 + 2] | (vs[15 * 8 + 3] << 8)),
                    (ushort)(vs[15 * 8 + 4] | (vs[15 * 8 + 5] << 8)),
                    (ushort)(vs[15 * 8 + 6] | (vs[15 * 8 + 7] << 8)));
                #endregion
            }
            catch (Exception ex)
            {
                // The exception is logged and reported as false. Words already sent stay as they
                // are.
                Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo
                {
                    Caption = nameof(SetDefaultParametr),
                    Content = "恢复寄存器默认值异常" + ex.Message,
                    ErrLevel = Common.Log.ErrLevel.Normal
                });
                return false;
            }
            return true;
        }
        #endregion
        /// <summary>
        /// 亮度自动校正
        /// </summary>
        /// <returns></returns>
        public DefaultGain GetDefaultGain()
        {
            // Level 63 is the highest step of the 6-bit gain field.
            return new DefaultGain()
            {
                RLevel = 63,
                BLevel = 63,
                GLevel = 63
            };
        }
    }
}
