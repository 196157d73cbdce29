/*
 * Decodes one chip register into the view model's bound properties. SetUCPropertyValue turns the
 * register's 1-based Index into a zero-based case number, pulls bit fields out of the register's
 * R, G, B or V values, and assigns the matching properties. Fields split across two registers are
 * rebuilt by reading the partner entry from RegisterList at the same zero-based position the
 * switch uses, so the result is the same whichever half is decoded. Some cases also copy the
 * decoded value into the view model behind each ListTransfer entry's control. Two derived coupling
 * values are recomputed from RegisterList, one before the switch and one after it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

using System.Windows.Media.Effects;
using ChipCommon;
using ChipCommon.ViewModels;
using Nova.PDLayer.Plugins.ChipCommon;
using ChipCommon.Model;
using ChipCommon.Controls.MessageBox;
using ChipCommon.Convert;
using Common.Public;
using ProtocalLibComomon;
using ThirdGenProtocolLib.ProtocalUtility;
using Common.Public.Model;
using Log;
using ChipCommon.Interfaces;

namespace Chip_ICND3069_ND_Pro.ExtendProperties
{
    public partial class UC_ICND3069_ND_ExtendViewModel : ViewModelBase, IUCPropertyNotify, IChipCurrentGain
    {
        /// <summary>
        /// Only the indices listed in the switch change decoded properties. Any other index leaves
        /// them as they were, except MaxCoupling, which is recomputed first. Every call that passes
        /// the guard reads RegisterList positions 5 and 12, and decoded cases also read 10 and 13.
        /// Some cases read as far as position 54, so the list must be at least that long when those
        /// registers arrive.
        /// </summary>
        public void SetUCPropertyValue(Register register)
        {
            // An Index below 1 would make the zero-based case number negative. A null list or
            // register leaves nothing to decode. In each of these cases the method returns without
            // touching any property.
            if (RegisterList == null || register == null || register.Index < 1)
            {
                return;
            }
            // True when the selected chip plugin reports the coupling frequency version. It only
            // gates copying SynAdjustEnable and the three current gains to the ListTransfer view
            // models; the decoding itself does not depend on it.
            bool isSWSupportCoupling = ConstValue.NowSelectChipCommon.ChipPlugin.VsFreqVersion == Common.Public.Enums.FreVerionEnum.CouplingFreq;
            // MaxCoupling is rebuilt on every accepted call, even for indices that fall through to
            // default. Bits 7..6 of RegisterList[12].R become bits 9..8, and bits 7..0 of
            // RegisterList[5].R form the low byte. Example: high field 3 and low byte 0x10 give 3
            // << 8 + 16 = 784.
            MaxCoupling = (int)(UIntOperation.GetBitsValue(RegisterList[12].R, 7, 6) << 8) + (int)(UIntOperation.GetBitsValue(RegisterList[5].R, 7, 0));
            // Register.Index counts from 1 while the cases and RegisterList positions count from
            // 0, so a register with Index 10 is handled by case 9.
            int index = register.Index - 1;
            switch (index)
            {
                case 0:
                    // Unlike most cases, this one reads the V value rather than a colour channel.
                    // Bit 0 is the enable flag and bit 1 is its error flag, each becoming true
                    // when set.
                    SynAdjustEnable = UIntOperation.GetBitsValue(register.V, 0, 0) != 0;
                    SynAdjustEnableErr = UIntOperation.GetBitsValue(register.V, 1, 1) != 0;
                    // The error flag is pushed to every linked view model. The enable flag is
                    // pushed only when the coupling frequency version is active; otherwise the
                    // linked view models keep their own SynAdjustEnable.
                    if (ListTransfer != null)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            UserControl u = ListTransfer[i].UC_Resister;
                            UC_ICND3069_ND_ExtendViewModel vm = u.DataContext as UC_ICND3069_ND_ExtendViewModel;
                            vm.SynAdjustEnableErr = this.SynAdjustEnableErr;
                            if (isSWSupportCoupling)
                            {
                                vm.SynAdjustEnable = this.SynAdjustEnable;
                            }
                        }
                    }
                    
                    break;
              
                case 2:
                    // Cases 2 and 3 both set TestGainEn from bit 7 of R, so whichever of the two
                    // registers is decoded last decides it.
                    this.TestGainEn = UIntOperation.GetBitsValue(register.R, 7, 7) != 0;
                    // The error value is the upper byte of V, bits 15..8. For V = 0x2A00 it is
                    // 0x2A, which is 42.
                    this.RCurrentGainErr = (byte)(UIntOperation.GetBitsValue(register.V, 15, 8));
   
                    // Each view model reached through ListTransfer is given this view model's red
                    // error value.
                    if (ListTransfer != null)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            UserControl u = ListTransfer[i].UC_Resister;
                            UC_ICND3069_ND_ExtendViewModel vm = u.DataContext as UC_ICND3069_ND_ExtendViewModel;
                            vm.RCurrentGainErr = this.RCurrentGainErr;
                        }
                    }
                    break;

                // Same layout as case 2, for green: TestGainEn comes from R bit 7 and the error
                // value from bits 15..8 of V, which is then copied to every linked view model.
                case 3:
                    this.TestGainEn = UIntOperation.GetBitsValue(register.R, 7, 7) != 0;
                    this.GCurrentGainErr = (byte)(UIntOperation.GetBitsValue(register.V, 15, 8));
                    if (ListTransfer != null)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            UserControl u = ListTransfer[i].UC_Resister;
                            UC_ICND3069_ND_ExtendViewModel vm = u.DataContext as UC_ICND3069_ND_ExtendViewModel;
                            vm.GCurrentGainErr = this.GCurrentGainErr;
                        }
                    }
                    break;

                // Blue follows the same error-value rule, but this register does not touch
                // TestGainEn.
                case 4:
                    this.BCurrentGainErr = (byte)(UIntOperation.GetBitsValue(register.V, 15, 8));
                    if (ListTransfer != null)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            UserControl u = ListTransfer[i].UC_Resister;
                            UC_ICND3069_ND_ExtendViewModel vm = u.DataContext as UC_ICND3069_ND_ExtendViewModel;
                            vm.BCurrentGainErr = this.BCurrentGainErr;
                        }
                    }
                    break;
                    

                case 7:
                    // Bit 7 of each channel is a per-colour flag, and bits 4..0 hold a value from
                    // 0 to 31. Case 29 also writes LowAshColorCastCompensationFron2 from the same
                    // bit range, so the register decoded later wins.
                    this.RCrossOptimization = UIntOperation.GetBitsValue(register.R, 7, 7) != 0;
                    this.GCrossOptimization = UIntOperation.GetBitsValue(register.G, 7, 7) != 0;
                    this.BCrossOptimization = UIntOperation.GetBitsValue(register.B, 7, 7) != 0;
                    this.LowAshColorCastCompensationFron2R = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                    this.LowAshColorCastCompensationFron2G = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                    this.LowAshColorCastCompensationFron2B = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    break;
                    

                // Builds a 10-bit value spread over two registers. Bits 4..3 of this register
                // become bits 9..8, and RegisterList[22] supplies bits 7..0. Example: field 2 and
                // low byte 0x34 give 512 + 52 = 564. Case 22 builds the same value from the other
                // side.
                case 9:
                    //R
                    this.EnableCouplingToAdjust2TimeR = (int)(UIntOperation.GetBitsValue(register.R, 4, 3) << 8) + (int)(UIntOperation.GetBitsValue(RegisterList[22].R, 7, 0));
                    //G
                    this.EnableCouplingToAdjust2TimeG = (int)(UIntOperation.GetBitsValue(register.G, 4, 3) << 8) + (int)(UIntOperation.GetBitsValue(RegisterList[22].G, 7, 0));

                    //B
                    this.EnableCouplingToAdjust2TimeB = (int)(UIntOperation.GetBitsValue(register.B, 4, 3) << 8) + (int)(UIntOperation.GetBitsValue(RegisterList[22].B, 7, 0));
                    break;

                    

                case 11:
                    // Bits 5..0 of each channel give a value from 0 to 63; this case does not read
                    // bits 7..6.
                    this.ShadowEliminationTimeR = (byte)UIntOperation.GetBitsValue(register.R, 5, 0);
                    this.ShadowEliminationTimeG = (byte)UIntOperation.GetBitsValue(register.G, 5, 0);
                    this.ShadowEliminationTimeB = (byte)UIntOperation.GetBitsValue(register.B, 5, 0);
                    break;

                   

                case 12:
                    // Same 6-bit layout as case 11, giving values from 0 to 63 per colour.
                    this.TheFirstLineSlantsDarkCompensationTimeR = (byte)UIntOperation.GetBitsValue(register.R, 5, 0);
                    this.TheFirstLineSlantsDarkCompensationTimeG = (byte)UIntOperation.GetBitsValue(register.G, 5, 0);
                    this.TheFirstLineSlantsDarkCompensationTimeB = (byte)UIntOperation.GetBitsValue(register.B, 5, 0);
                    break;

                    

                case 14:
                    byte ashuniformity;
                    // The R bits 7..5 field, 0 to 7, is translated through the mapping table
                    // rather than used directly.
                    mapping.TryGetValue((byte)UIntOperation.GetBitsValue(register.R, 7, 5), out ashuniformity);
                    this.LowAshUniformity = ashuniformity;

                    // R bits 2..0 decide HighRefreshMode only while bit 7 of RegisterList[19].R is
                    // clear.
                    if (UIntOperation.GetBitsValue(RegisterList[19].R, 7, 7) != 1)
                    {
                        // Field values 0 to 3 all give mode 0. Values 4 to 7 are shifted down by
                        // 2, so 4 gives 2 and 7 gives 5.
                        this.HighRefreshMode = (byte)(UIntOperation.GetBitsValue(register.R, 2, 0) < 4 ? 0 : UIntOperation.GetBitsValue(register.R, 2, 0) - 2);
                    }
                    break;
                    

                case 17:
                    // Bit 4 of each channel is the Low flag and bit 2 is the Mid flag, each 0 or
                    // 1. The matching High flag is bit 7 of the register handled by case 25.
                    this.BlackEnergySavingRLow = (byte)UIntOperation.GetBitsValue(register.R, 4, 4);
                    this.BlackEnergySavingRMid = (byte)UIntOperation.GetBitsValue(register.R, 2, 2);

   
                    this.BlackEnergySavingGLow = (byte)UIntOperation.GetBitsValue(register.G, 4, 4);
                    this.BlackEnergySavingGMid = (byte)UIntOperation.GetBitsValue(register.G, 2, 2);

   
                    this.BlackEnergySavingBLow = (byte)UIntOperation.GetBitsValue(register.B, 4, 4);
                    this.BlackEnergySavingBMid = (byte)UIntOperation.GetBitsValue(register.B, 2, 2);
                    // Only the red channel carries this enable, in bit 6.
                    this.HorizontalStripesImproveEn = UIntOperation.GetBitsValue(register.R, 6, 6) != 0;
                    break;
                   

                case 18:
                    // Bit 1 of R is the bad-point enable and bit 2 is the hot-swap flag. Only the
                    // first is copied to the linked view models.
                    this.EnableToRemoveBadPoints = UIntOperation.GetBitsValue(register.R, 1, 1) != 0;
                    if (ListTransfer != null)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            UserControl u = ListTransfer[i].UC_Resister;
                            UC_ICND3069_ND_ExtendViewModel vm = u.DataContext as UC_ICND3069_ND_ExtendViewModel;
                            vm.EnableToRemoveBadPoints = this.EnableToRemoveBadPoints;
                        }
                    }
                    this.OpenHotSwapProtect = UIntOperation.GetBitsValue(register.R, 2, 2) != 0;
                    break;
                    

                case 19:
                    // The 2-bit field is stored counted down from 2: raw 0 gives 2, raw 1 gives 1
                    // and raw 2 gives 0.
                    this.LowAshColorCastCompensationFronR = (byte)(2 - UIntOperation.GetBitsValue(register.R, 4, 3));
                    this.LowAshColorCastCompensationFronG = (byte)(2 - UIntOperation.GetBitsValue(register.G, 4, 3));
                    this.LowAshColorCastCompensationFronB = (byte)(2 - UIntOperation.GetBitsValue(register.B, 4, 3));
                    // When R bit 7 is set, HighRefreshMode is set to 1. Case 14 checks this same
                    // bit through RegisterList[19] and stops writing the mode while it is set.
                    // When the bit is clear, this case leaves the mode alone.
                    if (UIntOperation.GetBitsValue(register.R, 7, 7) == 1)
                    {
                        this.HighRefreshMode = (byte)(UIntOperation.GetBitsValue(register.R, 7, 7));
                    }
                    break;
                    

                case 21:
                    // Bits 6..0 give 0 to 127 per colour, and bit 7 is a separate per-colour
                    // enable flag.
                    this.TheFirstSweepDarkCompensationR = (byte)(UIntOperation.GetBitsValue(register.R, 6, 0));
                    this.TheFirstSweepDarkCompensationG = (byte)(UIntOperation.GetBitsValue(register.G, 6, 0));
                    this.TheFirstSweepDarkCompensationB = (byte)(UIntOperation.GetBitsValue(register.B, 6, 0));


                    this.EnableCouplingToAdjust1R = UIntOperation.GetBitsValue(register.R, 7, 7) != 0;
                    this.EnableCouplingToAdjust1G = UIntOperation.GetBitsValue(register.G, 7, 7) != 0;
                    this.EnableCouplingToAdjust1B = UIntOperation.GetBitsValue(register.B, 7, 7) != 0;
                    break;
                    
                case 22:
                    // Mirror of case 9: the low byte comes from this register and bits 9..8 come
                    // from bits 4..3 of RegisterList[9]. Decoding either register therefore yields
                    // the same combined value.
                    this.EnableCouplingToAdjust2TimeR = (byte)(UIntOperation.GetBitsValue(register.R, 7, 0)) + (int)(UIntOperation.GetBitsValue(RegisterList[9].R, 4, 3) << 8);
                    this.EnableCouplingToAdjust2TimeG = (byte)(UIntOperation.GetBitsValue(register.G, 7, 0)) + (int)(UIntOperation.GetBitsValue(RegisterList[9].G, 4, 3) << 8);
                    this.EnableCouplingToAdjust2TimeB = (byte)(UIntOperation.GetBitsValue(register.B, 7, 0)) + (int)(UIntOperation.GetBitsValue(RegisterList[9].B, 4, 3) << 8);
                    break;
                    

                case 23:
                    // Iref is 1 only when the whole R byte equals 0x7E; every other byte,
                    // including 0, gives 0.
                    this.Iref = (byte)(UIntOperation.GetBitsValue(register.R, 7, 0) == 0x7E ? 1 : 0);
                    break;
                    

                case 24:
                    // Bits 2..1 give 0 to 3 and bits 5..3 give 0 to 7; bit 0 is not read.
                    this.KneeVoltageR = (byte)(UIntOperation.GetBitsValue(register.R, 2, 1));
                    this.KneeVoltageG = (byte)(UIntOperation.GetBitsValue(register.G, 2, 1));
                    this.KneeVoltageB = (byte)(UIntOperation.GetBitsValue(register.B, 2, 1));

                    this.SlowlyOpenR = (byte)(UIntOperation.GetBitsValue(register.R, 5, 3));
                    this.SlowlyOpenG = (byte)(UIntOperation.GetBitsValue(register.G, 5, 3));
                    this.SlowlyOpenB = (byte)(UIntOperation.GetBitsValue(register.B, 5, 3));
                    break;
                    

                case 25:
                    // The 5-bit field is inverted against 0x1F: raw 0 gives 31 and raw 31 gives 0,
                    // so a larger raw value means a smaller level.
                    this.ShadowEliminationLevelR = (byte)(0x1F - UIntOperation.GetBitsValue(register.R, 4, 0));
                    this.ShadowEliminationLevelG = (byte)(0x1F - UIntOperation.GetBitsValue(register.G, 4, 0));
                    this.ShadowEliminationLevelB = (byte)(0x1F - UIntOperation.GetBitsValue(register.B, 4, 0));

                    // Bit 7 of each channel supplies the High flag that pairs with the Low and Mid
                    // flags decoded in case 17.
                    this.BlackEnergySavingRHigh = (byte)UIntOperation.GetBitsValue(register.R, 7, 7);
                    this.BlackEnergySavingGHigh = (byte)UIntOperation.GetBitsValue(register.G, 7, 7);
                    this.BlackEnergySavingBHigh = (byte)UIntOperation.GetBitsValue(register.B, 7, 7);
                    break;
                    

                case 26:
                    // Only bit 5 of each channel is read here.
                    this.EnableCouplingToAdjust2R = UIntOperation.GetBitsValue(register.R, 5, 5) != 0;
                    this.EnableCouplingToAdjust2G = UIntOperation.GetBitsValue(register.G, 5, 5) != 0;
                    this.EnableCouplingToAdjust2B = UIntOperation.GetBitsValue(register.B, 5, 5) != 0;
                    break;
                    

                case 27:
                    // Coupling as a whole is enabled by bit 6 of R alone; G and B are not read.
                    this.EnableCoupling = UIntOperation.GetBitsValue(register.R, 6, 6) != 0;
                    break;
                    
                case 29:
                    // Bits 4..0 overwrite the same Fron2 values that case 7 decodes. Bit 6 of each
                    // channel is a per-colour enable.
                    this.LowAshColorCastCompensationFron2R = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);

                    this.LowAshColorCastCompensationFron2G = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);

                    this.LowAshColorCastCompensationFron2B = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);

                    this.CouplingToAdjustTimeEnR = UIntOperation.GetBitsValue(register.R, 6, 6) != 0;

                    this.CouplingToAdjustTimeEnG = UIntOperation.GetBitsValue(register.G, 6, 6) != 0;

                    this.CouplingToAdjustTimeEnB = UIntOperation.GetBitsValue(register.B, 6, 6) != 0;
                    break;
                    

                case 30:
                    // Bits 4..0 of each channel give a value from 0 to 31.
                    this.LowAshColorCastCompensationFron1R = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
 
                    this.LowAshColorCastCompensationFron1G = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);

                    this.LowAshColorCastCompensationFron1B = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    break;
                    

                case 31:
                    // Only bit 3 of R is read.
                    this.TheFirstLineEn = UIntOperation.GetBitsValue(register.R, 3, 3) != 0;
                    break;
                    

                // Builds an 11-bit value: this register's byte is the low part, and bits 2..0 of
                // RegisterList[34] become bits 10..8. Example: low byte 0xFF with high field 7
                // gives 1792 + 255 = 2047, the largest possible value.
                case 33:
                    //R
                    this.EnableCouplingToAdjust1TimeR = (int)(UIntOperation.GetBitsValue(register.R, 7, 0)) + (int)(UIntOperation.GetBitsValue(RegisterList[34].R, 2, 0) << 8);
                    //G
                    this.EnableCouplingToAdjust1TimeG = (int)(UIntOperation.GetBitsValue(register.G, 7, 0)) + (int)(UIntOperation.GetBitsValue(RegisterList[34].G, 2, 0) << 8);
                    //B
                    this.EnableCouplingToAdjust1TimeB = (int)(UIntOperation.GetBitsValue(register.B, 7, 0)) + (int)(UIntOperation.GetBitsValue(RegisterList[34].B, 2, 0) << 8);
                    break;

                // Mirror of case 33: the high bits come from this register and the low byte from
                // RegisterList[33], so either register yields the same value.
                case 34:
                    //R
                    this.EnableCouplingToAdjust1TimeR = (int)(UIntOperation.GetBitsValue(register.R, 2, 0) << 8) + (int)(UIntOperation.GetBitsValue(RegisterList[33].R, 7, 0));
                    //G
                    this.EnableCouplingToAdjust1TimeG = (int)(UIntOperation.GetBitsValue(register.G, 2, 0) << 8) + (int)(UIntOperation.GetBitsValue(RegisterList[33].G, 7, 0));
                    //B
                    this.EnableCouplingToAdjust1TimeB = (int)(UIntOperation.GetBitsValue(register.B, 2, 0) << 8) + (int)(UIntOperation.GetBitsValue(RegisterList[33].B, 7, 0));
                    break;
                    
                case 35:
                    // The stored gain is the raw byte minus one, so raw 1 gives 0 and raw 64 gives
                    // 63.
                    this.RCurrentGain = (byte)(UIntOperation.GetBitsValue(register.R, 7, 0) - 1);
                    this.GCurrentGain = (byte)(UIntOperation.GetBitsValue(register.G, 7, 0) - 1);
                    this.BCurrentGain = (byte)(UIntOperation.GetBitsValue(register.B, 7, 0) - 1);
                    // The three gains are pushed to the linked view models only when the coupling
                    // frequency version is active.
                    if (ListTransfer != null && isSWSupportCoupling)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            UserControl u = ListTransfer[i].UC_Resister;
                            UC_ICND3069_ND_ExtendViewModel vm = u.DataContext as UC_ICND3069_ND_ExtendViewModel;
                            vm.RCurrentGain = RCurrentGain;
                            vm.GCurrentGain = GCurrentGain;
                            vm.BCurrentGain = BCurrentGain;
                        }
                    }
                    break;
                    

                case 36:
                    // Bits 5..0 give 0 to 63 per colour, and bit 6 is the per-colour
                    // SlowlyOpenEnable flag.
                    this.CouplingToAdjust2R = (byte)UIntOperation.GetBitsValue(register.R, 5, 0);

                    this.CouplingToAdjust2G = (byte)UIntOperation.GetBitsValue(register.G, 5, 0);

                    this.CouplingToAdjust2B = (byte)UIntOperation.GetBitsValue(register.B, 5, 0);



                    this.SlowlyOpenEnableR = UIntOperation.GetBitsValue(register.R, 6, 6) != 0;
                    this.SlowlyOpenEnableG = UIntOperation.GetBitsValue(register.G, 6, 6) != 0;
                    this.SlowlyOpenEnableB = UIntOperation.GetBitsValue(register.B, 6, 6) != 0;
                    break;
                    

                case 48:
                    // This register holds bit 4 of seven 5-bit values per colour; their bits 3..0
                    // sit in nibbles of RegisterList[53], [54], [49] and [50]. Bits 3, 2, 1 and 0
                    // belong to colour-cast compensation 1 to 4. Example: bit 3 set and a low
                    // nibble of 5 in RegisterList[53].R give 16 + 5 = 21.
                    this.LowAshColorCastCompensation1R = (byte)((UIntOperation.GetBitsValue(register.R, 3, 3) << 4) + (byte)UIntOperation.GetBitsValue(RegisterList[53].R, 3, 0));
                    this.LowAshColorCastCompensation1G = (byte)((UIntOperation.GetBitsValue(register.G, 3, 3) << 4) + (byte)UIntOperation.GetBitsValue(RegisterList[53].G, 3, 0));
                    this.LowAshColorCastCompensation1B = (byte)((UIntOperation.GetBitsValue(register.B, 3, 3) << 4) + (byte)UIntOperation.GetBitsValue(RegisterList[53].B, 3, 0));

                    this.LowAshColorCastCompensation2R = (byte)((UIntOperation.GetBitsValue(register.R, 2, 2) << 4) + (byte)UIntOperation.GetBitsValue(RegisterList[53].R, 7, 4));
                    this.LowAshColorCastCompensation2G = (byte)((UIntOperation.GetBitsValue(register.G, 2, 2) << 4) + (byte)UIntOperation.GetBitsValue(RegisterList[53].G, 7, 4));
                    this.LowAshColorCastCompensation2B = (byte)((UIntOperation.GetBitsValue(register.B, 2, 2) << 4) + (byte)UIntOperation.GetBitsValue(RegisterList[53].B, 7, 4));

                    this.LowAshColorCastCompensation3R = (byte)((UIntOperation.GetBitsValue(register.R, 1, 1) << 4) + (byte)UIntOperation.GetBitsValue(RegisterList[54].R, 3, 0));
                    this.LowAshColorCastCompensation3G = (byte)((UIntOperation.GetBitsValue(register.G, 1, 1) << 4) + (byte)UIntOperation.GetBitsValue(RegisterList[54].G, 3, 0));
                    this.LowAshColorCastCompensation3B = (byte)((UIntOperation.GetBitsValue(register.B, 1, 1) << 4) + (byte)UIntOperation.GetBitsValue(RegisterList[54].B, 3, 0));

                    this.LowAshColorCastCompensation4R = (byte)((UIntOperation.GetBitsValue(register.R, 0, 0) << 4) + (byte)UIntOperation.GetBitsValue(RegisterList[54].R, 7, 4));
                    this.LowAshColorCastCompensation4G = (byte)((UIntOperation.GetBitsValue(register.G, 0, 0) << 4) + (byte)UIntOperation.GetBitsValue(RegisterList[54].G, 7, 4));
                    this.LowAshColorCastCompensation4B = (byte)((UIntOperation.GetBitsValue(register.B, 0, 0) << 4) + (byte)UIntOperation.GetBitsValue(RegisterList[54].B, 7, 4));

                    // The two-level values use the upper three bits of this register. Bit 7 pairs
                    // with RegisterList[49] bits 3..0, bit 6 with RegisterList[49] bits 7..4, and
                    // bit 5 with RegisterList[50] bits 3..0.
                    this.LowAshTwoLevelCompensation1R = (byte)((UIntOperation.GetBitsValue(register.R, 7, 7) << 4) + (byte)UIntOperation.GetBitsValue(RegisterList[49].R, 3, 0));
                    this.LowAshTwoLevelCompensation1G = (byte)((UIntOperation.GetBitsValue(register.G, 7, 7) << 4) + (byte)UIntOperation.GetBitsValue(RegisterList[49].G, 3, 0));
                    this.LowAshTwoLevelCompensation1B = (byte)((UIntOperation.GetBitsValue(register.B, 7, 7) << 4) + (byte)UIntOperation.GetBitsValue(RegisterList[49].B, 3, 0));

                    this.LowAshTwoLevelCompensation2R = (byte)((UIntOperation.GetBitsValue(register.R, 6, 6) << 4) + (byte)UIntOperation.GetBitsValue(RegisterList[49].R, 7, 4));
                    this.LowAshTwoLevelCompensation2G = (byte)((UIntOperation.GetBitsValue(register.G, 6, 6) << 4) + (byte)UIntOperation.GetBitsValue(RegisterList[49].G, 7, 4));
                    this.LowAshTwoLevelCompensation2B = (byte)((UIntOperation.GetBitsValue(register.B, 6, 6) << 4) + (byte)UIntOperation.GetBitsValue(RegisterList[49].B, 7, 4));

                    this.LowAshTwoLevelCompensation3R = (byte)((UIntOperation.GetBitsValue(register.R, 5, 5) << 4) + (byte)UIntOperation.GetBitsValue(RegisterList[50].R, 3, 0));
                    this.LowAshTwoLevelCompensation3G = (byte)((UIntOperation.GetBitsValue(register.G, 5, 5) << 4) + (byte)UIntOperation.GetBitsValue(RegisterList[50].G, 3, 0));
                    this.LowAshTwoLevelCompensation3B = (byte)((UIntOperation.GetBitsValue(register.B, 5, 5) << 4) + (byte)UIntOperation.GetBitsValue(RegisterList[50].B, 3, 0));
                    break;
                    

                case 49:
                    // The low nibble is value 1 and the high nibble is value 2, each topped by its
                    // bit 4 from bits 7 and 6 of RegisterList[48]. Example: 0xB2 with both high
                    // bits clear gives 2 and 11.
                    this.LowAshTwoLevelCompensation1R = (byte)((UIntOperation.GetBitsValue(register.R, 3, 0)) +
                                                               (UIntOperation.GetBitsValue(RegisterList[48].R, 7, 7) << 4));
                    this.LowAshTwoLevelCompensation1G = (byte)((UIntOperation.GetBitsValue(register.G, 3, 0)) +
                                                               (UIntOperation.GetBitsValue(RegisterList[48].G, 7, 7) << 4));
                    this.LowAshTwoLevelCompensation1B = (byte)((UIntOperation.GetBitsValue(register.B, 3, 0)) +
                                                               (UIntOperation.GetBitsValue(RegisterList[48].B, 7, 7) << 4));

                    this.LowAshTwoLevelCompensation2R = (byte)((UIntOperation.GetBitsValue(register.R, 7, 4)) +
                                                               (UIntOperation.GetBitsValue(RegisterList[48].R, 6, 6) << 4));
                    this.LowAshTwoLevelCompensation2G = (byte)((UIntOperation.GetBitsValue(register.G, 7, 4)) +
                                                               (UIntOperation.GetBitsValue(RegisterList[48].G, 6, 6) << 4));
                    this.LowAshTwoLevelCompensation2B = (byte)((UIntOperation.GetBitsValue(register.B, 7, 4)) +
                                                               (UIntOperation.GetBitsValue(RegisterList[48].B, 6, 6) << 4));
                    break;
                    

                case 50:
                    // Only the low nibble is used, combined with bit 5 of RegisterList[48] as bit
                    // 4; bits 7..4 of this register are not read.
                    this.LowAshTwoLevelCompensation3R = (byte)((UIntOperation.GetBitsValue(register.R, 3, 0)) +
                                                               (UIntOperation.GetBitsValue(RegisterList[48].R, 5, 5) << 4));
                    this.LowAshTwoLevelCompensation3G = (byte)((UIntOperation.GetBitsValue(register.G, 3, 0)) +
                                                               (UIntOperation.GetBitsValue(RegisterList[48].G, 5, 5) << 4));
                    this.LowAshTwoLevelCompensation3B = (byte)((UIntOperation.GetBitsValue(register.B, 3, 0)) +
                                                               (UIntOperation.GetBitsValue(RegisterList[48].B, 5, 5) << 4));
                    break;

                case 52:
                    // The upper nibble is the first tuning value and the lower nibble the second,
                    // each 0 to 15; 0xA3 gives 10 and 3.
                    this.TheFirstLineSlantsDarkCompensationTuning1R = (byte)UIntOperation.GetBitsValue(register.R, 7, 4);
                    this.TheFirstLineSlantsDarkCompensationTuning1G = (byte)UIntOperation.GetBitsValue(register.G, 7, 4);
                    this.TheFirstLineSlantsDarkCompensationTuning1B = (byte)UIntOperation.GetBitsValue(register.B, 7, 4);
                    this.TheFirstLineSlantsDarkCompensationTuning2R = (byte)UIntOperation.GetBitsValue(register.R, 3, 0);
                    this.TheFirstLineSlantsDarkCompensationTuning2G = (byte)UIntOperation.GetBitsValue(register.G, 3, 0);
                    this.TheFirstLineSlantsDarkCompensationTuning2B = (byte)UIntOperation.GetBitsValue(register.B, 3, 0);
                    break;
                    

                case 53:
                    // The low nibble feeds compensation 1, with bit 4 taken from RegisterList[48]
                    // bit 3. The high nibble feeds compensation 2, with bit 4 taken from bit 2.
                    // This matches the split that case 48 rebuilds.
                    this.LowAshColorCastCompensation1R = (byte)((UIntOperation.GetBitsValue(register.R, 3, 0)) +
                                                         (UIntOperation.GetBitsValue(RegisterList[48].R, 3, 3) << 4));
                    this.LowAshColorCastCompensation1G = (byte)((UIntOperation.GetBitsValue(register.G, 3, 0)) +
                                                         (UIntOperation.GetBitsValue(RegisterList[48].G, 3, 3) << 4));
                    this.LowAshColorCastCompensation1B = (byte)((UIntOperation.GetBitsValue(register.B, 3, 0)) +
                                                         (UIntOperation.GetBitsValue(RegisterList[48].B, 3, 3) << 4));

                    this.LowAshColorCastCompensation2R = (byte)((UIntOperation.GetBitsValue(register.R, 7, 4)) +
                                                    (UIntOperation.GetBitsValue(RegisterList[48].R, 2, 2) << 4));
                    this.LowAshColorCastCompensation2G = (byte)((UIntOperation.GetBitsValue(register.G, 7, 4)) +
                                                    (UIntOperation.GetBitsValue(RegisterList[48].G, 2, 2) << 4));
                    this.LowAshColorCastCompensation2B = (byte)((UIntOperation.GetBitsValue(register.B, 7, 4)) +
                                                    (UIntOperation.GetBitsValue(RegisterList[48].B, 2, 2) << 4));
                    break;

                    
                case 54:
                    // Same split as case 53, for compensations 3 and 4, taking their bit 4 from
                    // bits 1 and 0 of RegisterList[48].
                    this.LowAshColorCastCompensation3R = (byte)((UIntOperation.GetBitsValue(register.R, 3, 0)) +
                                                         (UIntOperation.GetBitsValue(RegisterList[48].R, 1, 1) << 4));
                    this.LowAshColorCastCompensation3G = (byte)((UIntOperation.GetBitsValue(register.G, 3, 0)) +
                                                         (UIntOperation.GetBitsValue(RegisterList[48].G, 1, 1) << 4));
                    this.LowAshColorCastCompensation3B = (byte)((UIntOperation.GetBitsValue(register.B, 3, 0)) +
                                                         (UIntOperation.GetBitsValue(RegisterList[48].B, 1, 1) << 4));

                    this.LowAshColorCastCompensation4R = (byte)((UIntOperation.GetBitsValue(register.R, 7, 4)) +
                                                    (UIntOperation.GetBitsValue(RegisterList[48].R, 0, 0) << 4));
                    this.LowAshColorCastCompensation4G = (byte)((UIntOperation.GetBitsValue(register.G, 7, 4)) +
                                                    (UIntOperation.GetBitsValue(RegisterList[48].G, 0, 0) << 4));
                    this.LowAshColorCastCompensation4B = (byte)((UIntOperation.GetBitsValue(register.B, 7, 4)) +
                                                    (UIntOperation.GetBitsValue(RegisterList[48].B, 0, 0) << 4));
                    break;
                    

                case 55:
                    // Cases 55 and 73 to 77 share one layout: bits 4..0 of each channel, 0 to 31,
                    // for compensations 5 to 10 in turn.
                    this.LowAshColorCastCompensation5R = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                    this.LowAshColorCastCompensation5G = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                    this.LowAshColorCastCompensation5B = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    break;

                    
                case 73:
                    this.LowAshColorCastCompensation6R = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                    this.LowAshColorCastCompensation6G = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                    this.LowAshColorCastCompensation6B = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    break;
                    
                case 74:
                    this.LowAshColorCastCompensation7R = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                    this.LowAshColorCastCompensation7G = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                    this.LowAshColorCastCompensation7B = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    break;
                    
                case 75:
                    this.LowAshColorCastCompensation8R = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                    this.LowAshColorCastCompensation8G = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                    this.LowAshColorCastCompensation8B = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    break;
                    
                case 76:
                    this.LowAshColorCastCompensation9R = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                    this.LowAshColorCastCompensation9G = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                    this.LowAshColorCastCompensation9B = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    break;
                    
                case 77:
                    this.LowAshColorCastCompensation10R = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                    this.LowAshColorCastCompensation10G = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                    this.LowAshColorCastCompensation10B = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    break;
                    
                case 80:
                    byte electricityAmend;
                    // Bits 6..4 of each channel, 0 to 7, are translated through
                    // ElectricityAmendRmapping. All three colours use this one table, and the same
                    // local receives each lookup in turn.
                    ElectricityAmendRmapping.TryGetValue((byte)UIntOperation.GetBitsValue(register.R, 6, 4), out electricityAmend);
                    this.ElectricityAmendR = electricityAmend;

                    ElectricityAmendRmapping.TryGetValue((byte)UIntOperation.GetBitsValue(register.G, 6, 4), out electricityAmend);
                    this.ElectricityAmendG = electricityAmend;

                    ElectricityAmendRmapping.TryGetValue((byte)UIntOperation.GetBitsValue(register.B, 6, 4), out electricityAmend);
                    this.ElectricityAmendB = electricityAmend;
                    break;

                default:
                    // Unhandled indices return here and skip the CouplingToAdjust1 recompute
                    // below; MaxCoupling has already been refreshed by then.
                    return;
            }

            // Recomputed after every decoded case, not only when registers 10 or 13 change. Bits
            // 7..6 of RegisterList[13] become bits 9..8 above the low byte from RegisterList[10].
            // Example: high field 1 and low byte 0x20 give 256 + 32 = 288.
            CouplingToAdjust1R = (int)(UIntOperation.GetBitsValue(RegisterList[10].R, 7, 0)) + (int)(UIntOperation.GetBitsValue(RegisterList[13].R, 7, 6) << 8);
            CouplingToAdjust1G = (int)(UIntOperation.GetBitsValue(RegisterList[10].G, 7, 0)) + (int)(UIntOperation.GetBitsValue(RegisterList[13].G, 7, 6) << 8);
            CouplingToAdjust1B = (int)(UIntOperation.GetBitsValue(RegisterList[10].B, 7, 0)) + (int)(UIntOperation.GetBitsValue(RegisterList[13].B, 7, 6) << 8);
        }

    }
}
