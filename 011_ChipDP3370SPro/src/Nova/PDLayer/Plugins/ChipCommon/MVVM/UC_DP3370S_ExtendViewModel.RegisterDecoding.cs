/*
 * Decodes raw chip register words into the view model's bindable settings and rebuilds two option
 * lists that the settings bind to. SetAllRegisterToNormalMode stores the register list first and
 * then passes every entry to SetUCPropertyValue, because many settings are split across two
 * registers and are read back through RegisterList. SetUCPropertyValue chooses a decoding branch
 * by the register's Index, takes bit fields from the R, G, B and V words, and writes them to
 * properties. The option-list builders save the current selections before clearing a list and
 * restore them afterwards.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Nova.DMLayer.Common;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Controls.MessageBox;
using System.Collections.Generic;
using Common.SmartSetting;

namespace Nova.PDLayer.Plugins.ChipCommon.MVVM
{
    public partial class UC_DP3370S_ExtendViewModel : GalaSoft.MvvmLight.ViewModelBase,
        IUCPropertyNotify,
        IChipCurrentGain
    {
        #region 重写接口

        /// <summary>
        /// 设置基础对象属性
        /// </summary>
        /// <param name="register"></param>
        public void SetUCPropertyValue(Register register)
        {
            // Index is one-based; an Index below 1, a null register or no stored list leaves every
            // property unchanged.
            if (RegisterList == null || register == null || register.Index < 1)
            {
                return;
            }
            // Runs on every call, whatever the register, so RegisterList must hold at least 23
            // entries or this line throws. Bits 6..0 of entry 2 give 0..127, bit 3 of entry 18
            // adds 128, and bits 7..5 of entry 22 add multiples of 256. For example, 127 + 1*128 +
            // 3*256 = 1023; the largest result is 2047.
            MaxGrayLevel = (int)UIntOperation.GetBitsValue(RegisterList[2].R, 6, 0) + (int)UIntOperation.GetBitsValue(RegisterList[18].R, 3, 3) * 128 + (int)UIntOperation.GetBitsValue(RegisterList[22].R, 7, 5) * 256;
            // Also refreshed on every call from bit 0 of entry 16's V word; case 16 sets the same
            // flag from the register passed in.
            GammaSmoothnessLowSync = (byte)UIntOperation.GetBitsValue(RegisterList[16].V, 0, 0) == 1;
            // Index 1 maps to case 0. Cases 23 and 28, and any index above 30, match no case and
            // change nothing beyond the two lines above.
            switch (register.Index - 1)
            {
                case 0:
                    // Case 7 also writes IsExternalResistor, from R bit 7, so whichever of the two
                    // registers is decoded last sets the value.
                    IsExternalResistor = (int)UIntOperation.GetBitsValue(register.V, 2, 2);
                    break;
                case 1:
                    break;
                case 2:
                    // The R current-gain error is the low 7 bits of V, from 0 to 127.
                    RCurrentGainErr = (byte)UIntOperation.GetBitsValue(register.V, 6, 0);
                    break;
                case 3:
                    if (RegisterList != null)
                    {
                        // The shadow-elimination time is 6 bits: the low nibble comes from this
                        // register and bits 5..4 of entry 21 supply the upper two bits. For
                        // example, a nibble of 5 and a high part of 2 give 5 + 2*16 = 37. Case 21
                        // builds the same value from the other side.
                        RShadowEliminationTime = (int)UIntOperation.GetBitsValue(register.R, 3, 0) + (int)UIntOperation.GetBitsValue(RegisterList[21].R, 5, 4) * 16;
                        GShadowEliminationTime = (int)UIntOperation.GetBitsValue(register.G, 3, 0) + (int)UIntOperation.GetBitsValue(RegisterList[21].G, 5, 4) * 16;
                        BShadowEliminationTime = (int)UIntOperation.GetBitsValue(register.B, 3, 0) + (int)UIntOperation.GetBitsValue(RegisterList[21].B, 5, 4) * 16;
                    }
                    if (RegisterList != null)
                    {
                        // The moment uses bits 7..4 of this register as the low nibble and bits
                        // 7..6 of entry 21 as the high part, which gives a range of 0..63.
                        RShadowEliminationMoment = (byte)(UIntOperation.GetBitsValue(register.R, 7, 4) + UIntOperation.GetBitsValue(RegisterList[21].R, 7, 6) * 16);
                        GShadowEliminationMoment = (byte)(UIntOperation.GetBitsValue(register.G, 7, 4) + UIntOperation.GetBitsValue(RegisterList[21].G, 7, 6) * 16);
                        BShadowEliminationMoment = (byte)(UIntOperation.GetBitsValue(register.B, 7, 4) + UIntOperation.GetBitsValue(RegisterList[21].B, 7, 6) * 16);
                    }
                    GCurrentGainErr = (byte)UIntOperation.GetBitsValue(register.V, 6, 0);
                    break;
                case 4:
                    // A 5-bit coefficient (0..31) for each channel, taken from bits 7..3.
                    CouplingCoefficientR = (byte)UIntOperation.GetBitsValue(register.R, 7, 3);
                    CouplingCoefficientG = (byte)UIntOperation.GetBitsValue(register.G, 7, 3);
                    CouplingCoefficientB = (byte)UIntOperation.GetBitsValue(register.B, 7, 3);
                    BCurrentGainErr = (byte)UIntOperation.GetBitsValue(register.V, 6, 0);
                    break;
                case 5:
                    // The enable flag is true when any bit of the channel's low byte is set. The
                    // same byte is then passed on as the smoothing level.
                    GammaSmoothEnableR = UIntOperation.GetBitsValue(register.R, 7, 0) != 0;
                    GammaSmoothEnableG = UIntOperation.GetBitsValue(register.G, 7, 0) != 0;
                    GammaSmoothEnableB = UIntOperation.GetBitsValue(register.B, 7, 0) != 0;
                    // GetGammaSmoothing combines the channel's low byte with bits 15..7 of a V
                    // word from another entry (0 for R, 1 for G, 4 for B) and with that channel's
                    // step constant.
                    RGammaSmoothingLevelToGrayLevelJumpingOptimization = GetGammaSmoothing(
                        (byte)UIntOperation.GetBitsValue(register.R, 7, 0), (byte)UIntOperation.GetBitsValue(RegisterList[0].V, 15, 7), STEPR);
                    GGammaSmoothingLevelToGrayLevelJumpingOptimization = GetGammaSmoothing(
                        (byte)UIntOperation.GetBitsValue(register.G, 7, 0), (byte)UIntOperation.GetBitsValue(RegisterList[1].V, 15, 7), STEPG);
                    BGammaSmoothingLevelToGrayLevelJumpingOptimization = GetGammaSmoothing(
                        (byte)UIntOperation.GetBitsValue(register.B, 7, 0), (byte)UIntOperation.GetBitsValue(RegisterList[4].V, 15, 7), STEPB);
                    // Ireferr comes from V bits 14..9 and Iref from R bits 14..9, which is a 6-bit
                    // field in each case.
                    Ireferr = (int)UIntOperation.GetBitsValue(register.V, 14, 9);
                    Iref = (byte)UIntOperation.GetBitsValue(register.R, 14, 9);
                    break;
                case 6:
                    // Only the low byte of each channel is converted; RegValueToUICurrentValue
                    // maps the register code to the displayed current value.
                    RCurrentGain = RegValueToUICurrentValue((ushort)UIntOperation.GetBitsValue(register.R, 7, 0));
                    GCurrentGain = RegValueToUICurrentValue((ushort)UIntOperation.GetBitsValue(register.G, 7, 0));
                    BCurrentGain = RegValueToUICurrentValue((ushort)UIntOperation.GetBitsValue(register.B, 7, 0));
                    break;
                case 7:
                    IsExternalResistor = (int)UIntOperation.GetBitsValue(register.R, 7, 7);
                    CoupledOptimization1R = (int)UIntOperation.GetBitsValue(register.R, 4, 0);
                    CoupledOptimization1G = (int)UIntOperation.GetBitsValue(register.G, 4, 0);
                    CoupledOptimization1B = (int)UIntOperation.GetBitsValue(register.B, 4, 0);
                    RNoResistanceGain = (int)UIntOperation.GetBitsValue(register.V, 7, 0);
                    // Selects the list item whose Key equals the decoded bit. FirstOrDefault
                    // yields the default value when no item has that key.
                    IsExternalResistorItem = IsExternalResistor_ItemSource.FirstOrDefault(e => e.Key == IsExternalResistor);
                    if (RegisterList != null)
                    {
                        // The open speed is 3 bits: bit 2 of entry 10 counts as 4 and bits 6..5 of
                        // this register give 0..3. For example, 1*4 + 2 = 6. Case 10 rebuilds the
                        // same value from the other half.
                        RChannelOpenSpeed = (byte)(UIntOperation.GetBitsValue(RegisterList[10].R, 2, 2) * 4 + UIntOperation.GetBitsValue(register.R, 6, 5));
                        GChannelOpenSpeed = (byte)(UIntOperation.GetBitsValue(RegisterList[10].G, 2, 2) * 4 + UIntOperation.GetBitsValue(register.G, 6, 5));
                        BChannelOpenSpeed = (byte)(UIntOperation.GetBitsValue(RegisterList[10].B, 2, 2) * 4 + UIntOperation.GetBitsValue(register.B, 6, 5));
                    }
                    break;
                case 8:
                    // Each R, G and B byte packs several flags: bit 0 enables low-gray
                    // enhancement, bits 2..1 hold the pitting level (0..3), bit 3 enables coupling
                    // optimization, bit 4 enables shadow-elimination level, and bits 7..6 hold the
                    // enhance mode.
                    LowGrayDisplayEnhanceR = UIntOperation.GetBitsValue(register.R, 0, 0) == 1;
                    LowGrayDisplayEnhanceG = UIntOperation.GetBitsValue(register.G, 0, 0) == 1;
                    LowGrayDisplayEnhanceB = UIntOperation.GetBitsValue(register.B, 0, 0) == 1;
                    RLowGreyPittingOptimization = (int)UIntOperation.GetBitsValue(register.R, 2, 1);
                    GLowGreyPittingOptimization = (int)UIntOperation.GetBitsValue(register.G, 2, 1);
                    BLowGreyPittingOptimization = (int)UIntOperation.GetBitsValue(register.B, 2, 1);
                    RShadowEliminationLevelEnable = UIntOperation.GetBitsValue(register.R, 4, 4) != 0;
                    GShadowEliminationLevelEnable = UIntOperation.GetBitsValue(register.G, 4, 4) != 0;
                    BShadowEliminationLevelEnable = UIntOperation.GetBitsValue(register.B, 4, 4) != 0;
                    CouplingOptimizationEnableR = UIntOperation.GetBitsValue(register.R, 3, 3) != 0;
                    CouplingOptimizationEnableG = UIntOperation.GetBitsValue(register.G, 3, 3) != 0;
                    CouplingOptimizationEnableB = UIntOperation.GetBitsValue(register.B, 3, 3) != 0;
                    CouplingEnhanceModeR = (int)UIntOperation.GetBitsValue(register.R, 7, 6);
                    CouplingEnhanceModeG = (int)UIntOperation.GetBitsValue(register.G, 7, 6);
                    CouplingEnhanceModeB = (int)UIntOperation.GetBitsValue(register.B, 7, 6);
                    LowGrayDisplayEnhanceR = UIntOperation.GetBitsValue(register.R, 0, 0) == 1;
                    LowGrayDisplayEnhanceG = UIntOperation.GetBitsValue(register.G, 0, 0) == 1;
                    LowGrayDisplayEnhanceB = UIntOperation.GetBitsValue(register.B, 0, 0) == 1;
                    // The G no-resistance gain is the low byte of V; case 7 gives R and case 9
                    // gives B in the same way.
                    GNoResistanceGain = (int)UIntOperation.GetBitsValue(register.V, 7, 0);
                    break;
                case 9:
                    // Bits 7..5 hold the inflection-point grade (0..7). InitConstantCurrentGrade
                    // offers only keys 0..4, or 3..4 when K_CORNER is 0.
                    RConstantCurrentOutputInflectionPointGrade = (byte)UIntOperation.GetBitsValue(register.R, 7, 5);
                    GConstantCurrentOutputInflectionPointGrade = (byte)UIntOperation.GetBitsValue(register.G, 7, 5);
                    BConstantCurrentOutputInflectionPointGrade = (byte)UIntOperation.GetBitsValue(register.B, 7, 5);
                    // Bits 4..0 hold the shadow-elimination level, from 0 to 31; bit 4 of case 8's
                    // register is the enable flag for this level.
                    RShadowEliminationLevel = (int)UIntOperation.GetBitsValue(register.R, 4, 0);
                    GShadowEliminationLevel = (int)UIntOperation.GetBitsValue(register.G, 4, 0);
                    BShadowEliminationLevel = (int)UIntOperation.GetBitsValue(register.B, 4, 0);
                    BNoResistanceGain = (int)UIntOperation.GetBitsValue(register.V, 7, 0);
                    break;
                case 10:
                    // This 2-bit field means off when it is 0. Values 1..3 turn the feature on
                    // with a level one lower. For example, 2 turns it on with
                    // BlackScreenEnergySaving = 1.
                    int value = (int)UIntOperation.GetBitsValue(register.R, 5, 4);
                    if (value == 0)
                    {
                        BlackScreenEnergySavingEnable = false;
                        // The "Contrary" flag is always set to the opposite of the enable flag.
                        BlackScreenEnergySavingContraryEnable = true;
                        BlackScreenEnergySaving = 0;
                        // The list is looked up by the key 0, so the selected item matches the
                        // reset level.
                        BlackScreenEnergySavingItem = BlackScreenEnergySaving_ItemSource.FirstOrDefault(e => e.Key == BlackScreenEnergySaving);
                    }
                    else
                    {
                        BlackScreenEnergySavingEnable = true;
                        BlackScreenEnergySavingContraryEnable = false;
                        BlackScreenEnergySaving = value - 1;
                        BlackScreenEnergySavingItem = BlackScreenEnergySaving_ItemSource.FirstOrDefault(e => e.Key == BlackScreenEnergySaving);
                    }
                    if (RegisterList != null)
                    {
                        // This is the mirror of case 7: bit 2 here counts as 4, and the low two
                        // bits come from bits 6..5 of entry 7.
                        RChannelOpenSpeed = (byte)(UIntOperation.GetBitsValue(register.R, 2, 2) * 4 + UIntOperation.GetBitsValue(RegisterList[7].R, 6, 5));
                        GChannelOpenSpeed = (byte)(UIntOperation.GetBitsValue(register.G, 2, 2) * 4 + UIntOperation.GetBitsValue(RegisterList[7].G, 6, 5));
                        BChannelOpenSpeed = (byte)(UIntOperation.GetBitsValue(register.B, 2, 2) * 4 + UIntOperation.GetBitsValue(RegisterList[7].B, 6, 5));
                    }
                    if (RegisterList != null)
                    {
                        // The enhanced open speed is 2 bits (0..3). Bit 3 here is the low bit and
                        // bit 0 of entry 14 is the high bit; case 14 computes the mirror.
                        RChannelOpenSpeedEnhanced = (byte)(UIntOperation.GetBitsValue(register.R, 3, 3) + UIntOperation.GetBitsValue(RegisterList[14].R, 0, 0) * 2);
                        GChannelOpenSpeedEnhanced = (byte)(UIntOperation.GetBitsValue(register.G, 3, 3) + UIntOperation.GetBitsValue(RegisterList[14].G, 0, 0) * 2);
                        BChannelOpenSpeedEnhanced = (byte)(UIntOperation.GetBitsValue(register.B, 3, 3) + UIntOperation.GetBitsValue(RegisterList[14].B, 0, 0) * 2);
                    }
                    // Only the R word carries this flag, in bit 1.
                    FailureLEDEliminationEn = UIntOperation.GetBitsValue(register.R, 1, 1) == 1;
                    break;
                case 11:
                    // Bits 7..6 hold the coupling mode. InitCouplingModes lists keys 0..2.
                    CouplingModeR = (byte)UIntOperation.GetBitsValue(register.R, 7, 6);
                    CouplingModeG = (byte)UIntOperation.GetBitsValue(register.G, 7, 6);
                    CouplingModeB = (byte)UIntOperation.GetBitsValue(register.B, 7, 6);
                    // Bit 5 enables the grade and bits 4..0 hold the grade (0..31), for each
                    // channel.
                    CouplingOptimizationGradeEnableG = UIntOperation.GetBitsValue(register.G, 5, 5) == 1;
                    CouplingOptimizationGradeEnableB = UIntOperation.GetBitsValue(register.B, 5, 5) == 1;
                    CouplingOptimizationGradeEnableR = UIntOperation.GetBitsValue(register.R, 5, 5) == 1;
                    CouplingOptimizationGradeR = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                    CouplingOptimizationGradeG = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                    CouplingOptimizationGradeB = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    break;
                case 12:
                    // Bits 4..0 hold the second coupled-optimization value and bit 5 holds its
                    // enable flag.
                    CoupledOptimization2R = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                    CoupledOptimization2G = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                    CoupledOptimization2B = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    CoupledOptimization2EnabledR = UIntOperation.GetBitsValue(register.R, 5, 5) == 1;
                    CoupledOptimization2EnabledG = UIntOperation.GetBitsValue(register.G, 5, 5) == 1;
                    CoupledOptimization2EnabledB = UIntOperation.GetBitsValue(register.B, 5, 5) == 1;
                    Reg0x0E = (int)UIntOperation.GetBitsValue(register.R, 7, 6);
                    Reg0x0E = (int)UIntOperation.GetBitsValue(register.G, 7, 6);
                    Reg0x0E = (int)UIntOperation.GetBitsValue(register.B, 7, 6);
                    break;
                case 13:
                    // The low 7 bits give a count from 0 to 127 for each channel.
                    RCurrentGainNum = (int)UIntOperation.GetBitsValue(register.R, 6, 0);
                    GCurrentGainNum = (int)UIntOperation.GetBitsValue(register.G, 6, 0);
                    BCurrentGainNum = (int)UIntOperation.GetBitsValue(register.B, 6, 0);
                    break;
                case 14:

                    if (RegisterList != null)
                    {
                        // This mirrors case 10: bit 0 here is the high bit (times 2) and bit 3 of
                        // entry 10 is the low bit. For example, 1*2 + 1 = 3.
                        RChannelOpenSpeedEnhanced = (byte)(UIntOperation.GetBitsValue(RegisterList[10].R, 3, 3) + UIntOperation.GetBitsValue(register.R, 0, 0) * 2);
                        GChannelOpenSpeedEnhanced = (byte)(UIntOperation.GetBitsValue(RegisterList[10].G, 3, 3) + UIntOperation.GetBitsValue(register.G, 0, 0) * 2);
                        BChannelOpenSpeedEnhanced = (byte)(UIntOperation.GetBitsValue(RegisterList[10].B, 3, 3) + UIntOperation.GetBitsValue(register.B, 0, 0) * 2);
                    }
                    break;
                case 15:
                    // Bit 7 enables the first coupled optimization; its 5-bit value is decoded in
                    // case 7.
                    CoupledOptimization1EnableR = UIntOperation.GetBitsValue(register.R, 7, 7) == 1;
                    CoupledOptimization1EnableG = UIntOperation.GetBitsValue(register.G, 7, 7) == 1;
                    CoupledOptimization1EnableB = UIntOperation.GetBitsValue(register.B, 7, 7) == 1;
                    break;
                case 16:
                    GammaSmoothnessLowSync = (byte)UIntOperation.GetBitsValue(register.V, 0, 0) == 1;
                    break;
                case 17:
                    // Bits 5..0 give a 6-bit value (0..63) for each channel.
                    GrayLevelR1 = (int)UIntOperation.GetBitsValue(register.R, 5, 0);
                    GrayLevelG1 = (int)UIntOperation.GetBitsValue(register.G, 5, 0);
                    GrayLevelB1 = (int)UIntOperation.GetBitsValue(register.B, 5, 0);
                    break;
                case 18:
                    Reg0x14 = (int)UIntOperation.GetBitsValue(register.R, 2, 1);
                    Reg0x14 = (int)UIntOperation.GetBitsValue(register.G, 2, 1);
                    Reg0x14 = (int)UIntOperation.GetBitsValue(register.B, 2, 1);
                    break;
                case 19:
                    if (RegisterList != null)
                    {
                        // Only this register's low byte and the channel's step constant are used;
                        // the V word of another entry is not read, unlike in case 5.
                        RGammaSmoothingLevelLow = GetGammaSmoothingLow((byte)UIntOperation.GetBitsValue(register.R, 7, 0), STEPR);
                        GGammaSmoothingLevelLow = GetGammaSmoothingLow((byte)UIntOperation.GetBitsValue(register.G, 7, 0), STEPG);
                        BGammaSmoothingLevelLow = GetGammaSmoothingLow((byte)UIntOperation.GetBitsValue(register.B, 7, 0), STEPB);
                    }
                    break;
                case 20:
                    // A single bit, bit 3, gives 0 or 1.
                    GrayLevelR2 = (int)UIntOperation.GetBitsValue(register.R, 3, 3);
                    GrayLevelG2 = (int)UIntOperation.GetBitsValue(register.G, 3, 3);
                    GrayLevelB2 = (int)UIntOperation.GetBitsValue(register.B, 3, 3);
                    break;
                case 21:
                    if (RegisterList != null)
                    {
                        // This is the reverse of case 3: bits 5..4 here count as 16, and the low
                        // nibble comes from entry 3. Both branches produce the same value from the
                        // stored pair.
                        RShadowEliminationTime = (byte)(UIntOperation.GetBitsValue(register.R, 5, 4) * 16 + UIntOperation.GetBitsValue(RegisterList[3].R, 3, 0));
                        GShadowEliminationTime = (byte)(UIntOperation.GetBitsValue(register.G, 5, 4) * 16 + UIntOperation.GetBitsValue(RegisterList[3].G, 3, 0));
                        BShadowEliminationTime = (byte)(UIntOperation.GetBitsValue(register.B, 5, 4) * 16 + UIntOperation.GetBitsValue(RegisterList[3].B, 3, 0));
                    }
                    if (RegisterList != null)
                    {
                        // The moment combines bits 7..6 of this register (times 16) with bits 7..4
                        // of entry 3.
                        RShadowEliminationMoment = (byte)(UIntOperation.GetBitsValue(register.R, 7, 6) * 16 + UIntOperation.GetBitsValue(RegisterList[3].R, 7, 4));
                        GShadowEliminationMoment = (byte)(UIntOperation.GetBitsValue(register.G, 7, 6) * 16 + UIntOperation.GetBitsValue(RegisterList[3].G, 7, 4));
                        BShadowEliminationMoment = (byte)(UIntOperation.GetBitsValue(register.B, 7, 6) * 16 + UIntOperation.GetBitsValue(RegisterList[3].B, 7, 4));
                    }
                    // Bits 3 and 2 of each channel are single flags, so the values are 0 or 1.
                    Reg0x17R = (int)UIntOperation.GetBitsValue(register.R, 3, 3);
                    Reg0x17G = (int)UIntOperation.GetBitsValue(register.G, 3, 3);
                    Reg0x17B = (int)UIntOperation.GetBitsValue(register.B, 3, 3);
                    GrayLevelR3 = (int)UIntOperation.GetBitsValue(register.R, 2, 2);
                    GrayLevelG3 = (int)UIntOperation.GetBitsValue(register.G, 2, 2);
                    GrayLevelB3 = (int)UIntOperation.GetBitsValue(register.B, 2, 2);
                    break;
                case 22:
                    // Bit 4 gives 0 or 1. Bits 7..5 of this same entry's R word feed MaxGrayLevel
                    // at the top of the method.
                    GrayLevelR4 = (int)UIntOperation.GetBitsValue(register.R, 4, 4);
                    GrayLevelG4 = (int)UIntOperation.GetBitsValue(register.G, 4, 4);
                    GrayLevelB4 = (int)UIntOperation.GetBitsValue(register.B, 4, 4);
                    break;
                case 24:
                    // The enable flag exists only in R bit 3; each channel has its own coefficient
                    // mode in bits 5..4 (0..3).
                    ColorTemperatureEnable = UIntOperation.GetBitsValue(register.R, 3, 3) == 1;
                    RColorTemperatureCoefficientMode = (byte)UIntOperation.GetBitsValue(register.R, 5, 4);
                    GColorTemperatureCoefficientMode = (byte)UIntOperation.GetBitsValue(register.G, 5, 4);
                    BColorTemperatureCoefficientMode = (byte)UIntOperation.GetBitsValue(register.B, 5, 4);
                    break;
                case 25:
                    if (RegisterList != null)
                    {
                        // The gray-level-3 compensation is 3 bits: bits 1..0 here are doubled and
                        // bit 7 of entry 26 is added. For example, 3*2 + 1 = 7. Case 26 computes
                        // the same value from the other side.
                        GrayLevel3RedCompensation = (byte)(UIntOperation.GetBitsValue(register.R, 1, 0) * 2 + UIntOperation.GetBitsValue(RegisterList[26].R, 7, 7));
                        GrayLevel3GreenCompensation = (byte)(UIntOperation.GetBitsValue(register.G, 1, 0) * 2 + UIntOperation.GetBitsValue(RegisterList[26].G, 7, 7));
                        GrayLevel3BlueCompensation = (byte)(UIntOperation.GetBitsValue(register.B, 1, 0) * 2 + UIntOperation.GetBitsValue(RegisterList[26].B, 7, 7));
                    }
                    // Grades 1 and 2 are each 3 bits (0..7) and sit entirely in this register.
                    GrayLevel1RedCompensation = (byte)UIntOperation.GetBitsValue(register.R, 7, 5);
                    GrayLevel1GreenCompensation = (byte)UIntOperation.GetBitsValue(register.G, 7, 5);
                    GrayLevel1BlueCompensation = (byte)UIntOperation.GetBitsValue(register.B, 7, 5);
                    GrayLevel2RedCompensation = (byte)UIntOperation.GetBitsValue(register.R, 4, 2);
                    GrayLevel2GreenCompensation = (byte)UIntOperation.GetBitsValue(register.G, 4, 2);
                    GrayLevel2BlueCompensation = (byte)UIntOperation.GetBitsValue(register.B, 4, 2);
                    break;
                case 26:
                    if (RegisterList != null)
                    {
                        // This is the mirror of case 25: bits 1..0 of entry 25 are doubled and bit
                        // 7 from here is added.
                        GrayLevel3RedCompensation = (byte)(UIntOperation.GetBitsValue(RegisterList[25].R, 1, 0) * 2 + UIntOperation.GetBitsValue(register.R, 7, 7));
                        GrayLevel3GreenCompensation = (byte)(UIntOperation.GetBitsValue(RegisterList[25].G, 1, 0) * 2 + UIntOperation.GetBitsValue(register.G, 7, 7));
                        GrayLevel3BlueCompensation = (byte)(UIntOperation.GetBitsValue(RegisterList[25].B, 1, 0) * 2 + UIntOperation.GetBitsValue(register.B, 7, 7));
                    }
                    // Grades 4 and 5 are each 3 bits and sit entirely in this register.
                    GrayLevel4GreenCompensation = (byte)UIntOperation.GetBitsValue(register.G, 6, 4);
                    GrayLevel4BlueCompensation = (byte)UIntOperation.GetBitsValue(register.B, 6, 4);
                    GrayLevel4RedCompensation = (byte)UIntOperation.GetBitsValue(register.R, 6, 4);
                    GrayLevel5RedCompensation = (byte)UIntOperation.GetBitsValue(register.R, 3, 1);
                    GrayLevel5GreenCompensation = (byte)UIntOperation.GetBitsValue(register.G, 3, 1);
                    GrayLevel5BlueCompensation = (byte)UIntOperation.GetBitsValue(register.B, 3, 1);
                    if (RegisterList != null)
                    {
                        // The grade-6 compensation is 3 bits: bit 0 here counts as 4 and bits 7..6
                        // of entry 27 supply the rest. For example, 1*4 + 2 = 6.
                        GrayLevel6RedCompensation = (byte)(UIntOperation.GetBitsValue(register.R, 0, 0) * 4 + UIntOperation.GetBitsValue(RegisterList[27].R, 7, 6));
                        GrayLevel6GreenCompensation = (byte)(UIntOperation.GetBitsValue(register.G, 0, 0) * 4 + UIntOperation.GetBitsValue(RegisterList[27].G, 7, 6));
                        GrayLevel6BlueCompensation = (byte)(UIntOperation.GetBitsValue(register.B, 0, 0) * 4 + UIntOperation.GetBitsValue(RegisterList[27].B, 7, 6));
                    }
                    break;
                case 27:
                    if (RegisterList != null)
                    {
                        // This is the mirror of case 26: bit 0 of entry 26 times 4, plus bits 7..6
                        // from here.
                        GrayLevel6RedCompensation = (byte)(UIntOperation.GetBitsValue(RegisterList[26].R, 0, 0) * 4 + UIntOperation.GetBitsValue(register.R, 7, 6));
                        GrayLevel6GreenCompensation = (byte)(UIntOperation.GetBitsValue(RegisterList[26].G, 0, 0) * 4 + UIntOperation.GetBitsValue(register.G, 7, 6));
                        GrayLevel6BlueCompensation = (byte)(UIntOperation.GetBitsValue(RegisterList[26].B, 0, 0) * 4 + UIntOperation.GetBitsValue(register.B, 7, 6));
                    }
                    // Grades 7 and 8 are 3-bit fields packed into bits 5..3 and 2..0.
                    GrayLevel7RedCompensation = (byte)UIntOperation.GetBitsValue(register.R, 5, 3);
                    GrayLevel7GreenCompensation = (byte)UIntOperation.GetBitsValue(register.G, 5, 3);
                    GrayLevel7BlueCompensation = (byte)UIntOperation.GetBitsValue(register.B, 5, 3);
                    GrayLevel8RedCompensation = (byte)UIntOperation.GetBitsValue(register.R, 2, 0);
                    GrayLevel8GreenCompensation = (byte)UIntOperation.GetBitsValue(register.G, 2, 0);
                    GrayLevel8BlueCompensation = (byte)UIntOperation.GetBitsValue(register.B, 2, 0);
                    break;
                case 29:
                    // The low nibble gives 0..15 for each channel.
                    RBlackScreenPowerOptimization = (byte)UIntOperation.GetBitsValue(register.R, 3, 0);
                    GBlackScreenPowerOptimization = (byte)UIntOperation.GetBitsValue(register.G, 3, 0);
                    BBlackScreenPowerOptimization = (byte)UIntOperation.GetBitsValue(register.B, 3, 0);
                    break;
                case 30:
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Decodes a whole register set. It returns without changes when the list is null or empty,
        /// because a null Count makes the comparison false.
        /// </summary>
        public void SetAllRegisterToNormalMode(List<Register> registers)
        {
            if (!(registers?.Count > 0))
            {
                return;
            }
            // The list must be stored before the loop, because each decode reads partner fields
            // from RegisterList.
            RegisterList = registers;
            // Split fields are decoded twice, once from each half. Both use the stored list, so
            // the final value does not depend on the order of the loop.
            foreach (var register in registers)
            {
                SetUCPropertyValue(register);
            }
            // Runs after every register has been decoded, so it sees the whole list.
            UpDataIsExternalResistor(registers);
        }
        /// <summary>
        /// 处理从控制器读到的数据
        /// </summary>
        public void UpdateDataFromRecvcard()
        {
        }

        #endregion
        /// <summary>
        /// Rebuilds the inflection-point grade choices to match K_CORNER. A K_CORNER of 0 gives
        /// only grades 3 and 4; any other value gives grades 0 through 4.
        /// </summary>
        private void InitConstantCurrentGrade()
        {
            // Saves the three grades before the list is cleared, so the rebuild cannot leave them
            // changed.
            var RConstantCurrentOutputInflectionPointGradeIndex = RConstantCurrentOutputInflectionPointGrade;
            var GConstantCurrentOutputInflectionPointGradeIndex = GConstantCurrentOutputInflectionPointGrade;
            var BConstantCurrentOutputInflectionPointGradeIndex = BConstantCurrentOutputInflectionPointGrade;
            if (K_CORNER == 0)
            {
                ConstantCurrentOutputInflectionPointGrade_ItemSource.Clear();
                // The display name is the grade number followed by the localized level text.
                ConstantCurrentOutputInflectionPointGrade_ItemSource.Add(new KeyAndValue { Key = 3, DispalyName = 3 + LangStrResource.ModeBase.GetLangStrEx("级", "chip_level1") });
                ConstantCurrentOutputInflectionPointGrade_ItemSource.Add(new KeyAndValue { Key = 4, DispalyName = 4 + LangStrResource.ModeBase.GetLangStrEx("级", "chip_level1") });
            }
            else
            {
                ConstantCurrentOutputInflectionPointGrade_ItemSource.Clear();
                ConstantCurrentOutputInflectionPointGrade_ItemSource.Add(new KeyAndValue { Key = 0, DispalyName = 0 + LangStrResource.ModeBase.GetLangStrEx("级", "chip_level1") });
                ConstantCurrentOutputInflectionPointGrade_ItemSource.Add(new KeyAndValue { Key = 1, DispalyName = 1 + LangStrResource.ModeBase.GetLangStrEx("级", "chip_level1") });
                ConstantCurrentOutputInflectionPointGrade_ItemSource.Add(new KeyAndValue { Key = 2, DispalyName = 2 + LangStrResource.ModeBase.GetLangStrEx("级", "chip_level1") });
                ConstantCurrentOutputInflectionPointGrade_ItemSource.Add(new KeyAndValue { Key = 3, DispalyName = 3 + LangStrResource.ModeBase.GetLangStrEx("级", "chip_level1") });
                ConstantCurrentOutputInflectionPointGrade_ItemSource.Add(new KeyAndValue { Key = 4, DispalyName = 4 + LangStrResource.ModeBase.GetLangStrEx("级", "chip_level1") });
            }
            // Writes the saved grades back once the new choices exist. A grade that is missing
            // from the new list is restored as it was.
            RConstantCurrentOutputInflectionPointGrade = RConstantCurrentOutputInflectionPointGradeIndex;
            GConstantCurrentOutputInflectionPointGrade = GConstantCurrentOutputInflectionPointGradeIndex;
            BConstantCurrentOutputInflectionPointGrade = BConstantCurrentOutputInflectionPointGradeIndex;
        }

        /// <summary>
        /// Rebuilds the coupling-mode choices. Keys 0..2 are shown as modes 1..3, so the key that
        /// case 11 decodes is one less than the number displayed.
        /// </summary>
        private void InitCouplingModes()
        {
            // Saves the decoded modes before the list is cleared and writes them back after it is
            // refilled.
            var RCouplingModeIndex = CouplingModeR;
            var GCouplingModeIndex = CouplingModeG;
            var BCouplingModeIndex = CouplingModeB;
            CouplingModes.Clear();
            CouplingModes.Add(new KeyAndValue { Key = 0, DispalyName = 1 + LangStrResource.ModeBase.GetLangStrEx("模式", "Burn_Mode") });
            CouplingModes.Add(new KeyAndValue { Key = 1, DispalyName = 2 + LangStrResource.ModeBase.GetLangStrEx("模式", "Burn_Mode") });
            CouplingModes.Add(new KeyAndValue { Key = 2, DispalyName = 3 + LangStrResource.ModeBase.GetLangStrEx("模式", "Burn_Mode") });
            CouplingModeR = RCouplingModeIndex;
            CouplingModeG = GCouplingModeIndex;
            CouplingModeB = BCouplingModeIndex;
        }
        /// <summary>
        /// The finalizer drops the stored list and references and removes the language-switch
        /// handler from the static event.
        /// </summary>
        ~UC_DP3370S_ExtendViewModel()
        {
            RegisterList = null;
            UCPropertyNotify = null;
            _receiverCard = null;
            Common.Params.ConstValue.SwitchLanguage -= UpdateSwitchLanguage;
        }
    }
}
