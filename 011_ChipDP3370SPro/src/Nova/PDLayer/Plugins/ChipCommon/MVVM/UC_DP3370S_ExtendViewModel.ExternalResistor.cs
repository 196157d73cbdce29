/*
 * Maps the DP3370S extended settings shown in the UI to chip register bit fields. Each bindable
 * setter stores its value, sends a list of UCPropertyNotifyModel entries (register index, colour
 * channel, bit range, value) through UCPropertyNotify, and raises PropertyChanged. The
 * external-resistor block converts between a per-channel resistance and the 8-bit gain in register
 * 6, reading the level and second-stage gain bits from RegisterList and writing the result
 * straight back into it. UpDataIsExternalResistor runs the reverse path from a register list. The
 * gray-level properties split one value across four registers and rebuild it from RegisterList
 * after each piece is sent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using GalaSoft.MvvmLight;

namespace Nova.PDLayer.Plugins.ChipCommon.MVVM
{
    public partial class UC_DP3370S_ExtendViewModel : ViewModelBase, IUCPropertyNotify, IChipCurrentGain
    {
        /// <summary>
        /// Sends the value to register 12, blue channel, bits 4 down to 0, so values 0 to 31 fit
        /// the field. The same register and channel also carry CoupledOptimization2EnabledB in bit
        /// 5.
        /// </summary>
        public int CoupledOptimization2B
        {
            get
            {
                return _coupledOptimization2B;
            }

            set
            {
                // Returning on an unchanged value keeps a rebinding from sending a redundant
                // register write.
                if (value == _coupledOptimization2B)
                {
                    return;
                }

                _coupledOptimization2B = value;
                // A one-element list gives the receiver the register index, the channel, the bit
                // range from StartBitIndex (high end) down to EndBitIndex (low end), and the
                // value.
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel{Index = 12,RGBType = RGBType.B,StartBitIndex = 4,EndBitIndex = 0,Value = value }
                };
                // With no subscriber nothing is sent, yet the field and the change notification
                // still update.
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(nameof(CoupledOptimization2B));
            }
        }

        /// <summary>
        /// Each enable flag writes 1 or 0 into bit 5 of register 12 for its own channel. The R, G
        /// and B setters differ only in the channel.
        /// </summary>
        public bool CoupledOptimization2EnabledR
        {
            get
            {
                return _coupledOptimization2EnableR;
            }

            set
            {
                if (value == _coupledOptimization2EnableR)
                {
                    return;
                }

                _coupledOptimization2EnableR = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel{Index = 12,RGBType = RGBType.R,StartBitIndex = 5,EndBitIndex = 5,Value = value?1:0 }
                };
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(nameof(CoupledOptimization2EnabledR));
            }
        }

        public bool CoupledOptimization2EnabledG
        {
            get
            {
                return _coupledOptimization2EnableG;
            }

            set
            {
                if (value == _coupledOptimization2EnableG)
                {
                    return;
                }

                _coupledOptimization2EnableG = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel{Index = 12,RGBType = RGBType.G,StartBitIndex = 5,EndBitIndex = 5,Value = value?1:0 }
                };
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(nameof(CoupledOptimization2EnabledG));
            }
        }

        public bool CoupledOptimization2EnabledB
        {
            get
            {
                return _coupledOptimization2EnableB;
            }

            set
            {
                if (value == _coupledOptimization2EnableB)
                {
                    return;
                }

                _coupledOptimization2EnableB = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel{Index = 12,RGBType = RGBType.B,StartBitIndex = 5,EndBitIndex = 5,Value = value?1:0 }
                };
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(nameof(CoupledOptimization2EnabledB));
            }
        }

        /// <summary>
        /// Only drives the visibility of the coupled-optimization controls; no register write is
        /// sent from here.
        /// </summary>
        public int K_PRECHA
        {
            get
            {
                return _K_PRECHA;
            }

            set
            {
                if (value == _K_PRECHA)
                {
                    return;
                }

                _K_PRECHA = value;
                // Visibility is recomputed before K_PRECHA's own change is raised.
                UpdateCoupledOptimization2Visibility();
                RaisePropertyChanged(nameof(K_PRECHA));
            }
        }

        /// <summary>
        /// True exactly when K_PRECHA is 1; any other value, such as 0 or 2, hides the group.
        /// </summary>
        public bool CoupledOptimization2Visibility
        {
            get { return _coupledOptimization2Visibility; }
            set
            {
                if (value != _coupledOptimization2Visibility)
                {
                    _coupledOptimization2Visibility = value;
                    RaisePropertyChanged("CoupledOptimization2Visibility");
                }
            }
        }

        /// <summary>
        /// The setter raises only when the value flips, so the extra RaisePropertyChanged here
        /// makes bindings re-read the flag on every K_PRECHA change.
        /// </summary>
        private void UpdateCoupledOptimization2Visibility()
        {
            CoupledOptimization2Visibility = K_PRECHA == 1;
            RaisePropertyChanged("CoupledOptimization2Visibility");
        }

        /// <summary>
        /// Writes register 13 bits 6 down to 0 (0 to 127) for the red channel. SaveResistanceRed
        /// reads these same bits as the second-stage gain, but changing this value does not
        /// recompute the resistance-derived gain in register 6.
        /// </summary>
        public int RCurrentGainNum
        {
            get { return _rCurrentGainNum; }
            set
            {
                if (value != _rCurrentGainNum)
                {
                    _rCurrentGainNum = value;
                    List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>
                    {
                          new UCPropertyNotifyModel{Index = 13,RGBType = RGBType.R,StartBitIndex = 6,EndBitIndex = 0,Value = value }
                    };
                    UCPropertyNotify?.Invoke(list);
                    RaisePropertyChanged("RCurrentGainNum");
                }
            }
        }

        public int GCurrentGainNum
        {
            get { return _gCurrentGainNum; }
            set
            {
                if (value != _gCurrentGainNum)
                {
                    _gCurrentGainNum = value;
                    List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>
                    {
                          new UCPropertyNotifyModel{Index = 13,RGBType = RGBType.G,StartBitIndex = 6,EndBitIndex = 0,Value = value }
                    };
                    UCPropertyNotify?.Invoke(list);
                    RaisePropertyChanged("GCurrentGainNum");
                }
            }
        }

        public int BCurrentGainNum
        {
            get { return _bCurrentGainNum; }
            set
            {
                if (value != _bCurrentGainNum)
                {
                    _bCurrentGainNum = value;
                    List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>
                    {
                          new UCPropertyNotifyModel{Index = 13,RGBType = RGBType.B,StartBitIndex = 6,EndBitIndex = 0,Value = value }
                    };
                    UCPropertyNotify?.Invoke(list);
                    RaisePropertyChanged("BCurrentGainNum");
                }
            }
        }

        /// <summary>
        /// Setting this reruns UpdateUIVisibility, which assigns it again from IsExternalResistor.
        /// The equality check ends that nesting after one pass.
        /// </summary>
        public bool IsExternalResistorEnable
        {
            get { return _isExternalResistorEnable; }
            set
            {
                if (value != _isExternalResistorEnable)
                {
                    _isExternalResistorEnable = value;
                    UpdateUIVisibility();
                    RaisePropertyChanged(nameof(IsExternalResistorEnable));
                }
            }
        }

        /// <summary>
        /// One value fans out to bit 7 of register 7 on all three channels, so the
        /// external-resistor mode switches for R, G and B together.
        /// </summary>
        public int IsExternalResistor
        {
            get { return _isExternalResistor; }
            set
            {
                if (value != _isExternalResistor)
                {
                    _isExternalResistor = value;
                    List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>
                    {
                          new UCPropertyNotifyModel{Index = 7,RGBType = RGBType.R,StartBitIndex = 7,EndBitIndex = 7,Value = value },
                          new UCPropertyNotifyModel{Index = 7,RGBType = RGBType.G,StartBitIndex = 7,EndBitIndex = 7,Value = value },
                          new UCPropertyNotifyModel{Index = 7,RGBType = RGBType.B,StartBitIndex = 7,EndBitIndex = 7,Value = value },
                    };
                    UCPropertyNotify?.Invoke(list);
                    // Only 1 enables the resistor controls; 0 or any other value leaves them
                    // disabled.
                    IsExternalResistorEnable = value == 1;
                    RaisePropertyChanged(nameof(IsExternalResistor));
                }
            }
        }

        /// <summary>
        /// Assigning always raises the change, even for the same instance, so the bound list
        /// rebinds.
        /// </summary>
        public ObservableCollection<KeyAndValue> IsExternalResistor_ItemSource
        {
            get
            {
                return _isExternalResistor_ItemSource;
            }
            set
            {
                _isExternalResistor_ItemSource = value;
                RaisePropertyChanged(nameof(IsExternalResistor_ItemSource));
            }
        }

        /// <summary>
        /// A null selection is ignored and leaves both the item and IsExternalResistor unchanged.
        /// </summary>
        public KeyAndValue IsExternalResistorItem
        {
            get { return _isExternalResistorItem; }
            set
            {
                if (value == null) return;


                // Stores the matching instance from IsExternalResistor_ItemSource, found by Key,
                // rather than the argument itself, so the binding sees an element of its own list.
                // If no key matches, null is stored while IsExternalResistor still takes
                // value.Key.
                _isExternalResistorItem = IsExternalResistor_ItemSource.FirstOrDefault(x => value.Key == x.Key);
                // Assigning IsExternalResistor sends the three register 7 bit-7 writes and updates
                // the enabled state.
                IsExternalResistor = value.Key;
                RaisePropertyChanged(nameof(IsExternalResistorItem));
            }
        }

        /// <summary>
        /// Per-channel resistance. A change is turned at once into the register 6 gain by
        /// SaveResistanceRed, which writes RegisterList directly instead of going through
        /// UCPropertyNotify.
        /// </summary>
        public float RResistance
        {
            get { return _rResistance; }
            set
            {
                if (_rResistance != value)
                {
                    _rResistance = value;
                    RaisePropertyChanged(nameof(RResistance));
                    // Runs after the notification, so the saved gain combines the new resistance
                    // with whatever RNoResistanceGain and the register 9 and 13 bits hold at this
                    // moment.
                    SaveResistanceRed();
                }
            }
        }

        /// <summary>
        /// Green counterpart of RResistance; a change writes RegisterList[6].G through
        /// SaveResistanceGreen.
        /// </summary>
        public float GResistance
        {
            get { return _gResistance; }
            set
            {
                if (_gResistance != value)
                {
                    _gResistance = value;
                    RaisePropertyChanged(nameof(GResistance));
                    SaveResistanceGreen();
                }
            }
        }

        /// <summary>
        /// Blue counterpart; a change writes RegisterList[6].B through SaveResistanceBlue.
        /// </summary>
        public float BResistance
        {
            get { return _bResistance; }
            set
            {
                if (_bResistance != value)
                {
                    _bResistance = value;
                    RaisePropertyChanged(nameof(BResistance));
                    SaveResistanceBlue();
                }
            }
        }

        /// <summary>
        /// First-stage gain without the resistor, sent as the full byte of register 7 under the K
        /// channel; green and blue use registers 8 and 9. It is the gainOne input of the resistance
        /// conversion, but changing it does not reapply the gain in register 6.
        /// </summary>
        public int RNoResistanceGain
        {
            get { return _rNoResistanceGain; }
            set
            {
                if (_rNoResistanceGain != value)
                {
                    _rNoResistanceGain = value;
                    List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>
                    {
                          new UCPropertyNotifyModel{Index = 7,RGBType = RGBType.K,StartBitIndex = 7,EndBitIndex = 0,Value = value },

                    };
                    UCPropertyNotify?.Invoke(list);
                    RaisePropertyChanged(nameof(RNoResistanceGain));
                }
            }
        }

        /// <summary>
        /// Same write as RNoResistanceGain, aimed at register 8.
        /// </summary>
        public int GNoResistanceGain
        {
            get { return _gNoResistanceGain; }
            set
            {
                if (_gNoResistanceGain != value)
                {
                    _gNoResistanceGain = value;
                    List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>
                    {
                          new UCPropertyNotifyModel{Index = 8,RGBType = RGBType.K,StartBitIndex = 7,EndBitIndex = 0,Value = value },

                    };
                    UCPropertyNotify?.Invoke(list);
                    RaisePropertyChanged(nameof(GNoResistanceGain));
                }
            }
        }

        /// <summary>
        /// Same write as RNoResistanceGain, aimed at register 9.
        /// </summary>
        public int BNoResistanceGain
        {
            get { return _bNoResistanceGain; }
            set
            {
                if (_bNoResistanceGain != value)
                {
                    _bNoResistanceGain = value;
                    List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>
                    {
                          new UCPropertyNotifyModel{Index = 9,RGBType = RGBType.K,StartBitIndex = 7,EndBitIndex = 0,Value = value },

                    };
                    UCPropertyNotify?.Invoke(list);
                    RaisePropertyChanged(nameof(BNoResistanceGain));
                }
            }
        }

        /// <summary>
        /// Setting this reruns UpdateUIVisibility, which can assign it again from K_IR. Each setter
        /// returns early on an equal value, so the chain stops.
        /// </summary>
        public bool IsExternalResistorSupported
        {
            get { return _isExternalResistorSupported; }
            set
            {
                if (_isExternalResistorSupported != value)
                {
                    _isExternalResistorSupported = value;
                    UpdateUIVisibility();
                    RaisePropertyChanged(nameof(IsExternalResistorSupported));
                }
            }
        }

        /// <summary>
        /// The setter tests K_IR == 1, while UpdateUIVisibility treats every nonzero K_IR as
        /// supported. For K_IR = 2 with support currently true, this setter sets it false, the
        /// nested UpdateUIVisibility sets it back to true, and support ends true.
        /// </summary>
        public int K_IR
        {
            get { return _k_ir; }
            set
            {
                if (_k_ir != value)
                {
                    _k_ir = value;
                    IsExternalResistorSupported = value == 1;
                    RaisePropertyChanged(nameof(K_IR));
                }
            }
        }

        /// <summary>
        /// Recomputes both visibility flags from K_IR and IsExternalResistor, then raises both
        /// names even when nothing changed, so bound controls refresh.
        /// </summary>
        private void UpdateUIVisibility()
        {
            if (K_IR == 0)
            {
                IsExternalResistorSupported = false;
            }
            else
            {
                IsExternalResistorSupported = true;
                // Enable is derived only when support exists; with K_IR 0 the previous enable
                // value stays as it was.
                IsExternalResistorEnable = IsExternalResistor == 1;
            }
            RaisePropertyChanged(nameof(IsExternalResistorSupported));
            RaisePropertyChanged(nameof(IsExternalResistorEnable));
        }

        /// <summary>
        /// Reads the red level bit (register 9 bit 5) and the second-stage gain (register 13 bits
        /// 6..0), converts RResistance to a gain, and stores it in bits 7..0 of register 6.
        /// </summary>
        private void SaveResistanceRed()
        {
            byte constantCurrentOutputInflectPointLevel =
                (byte) UIntOperation.GetBitsValue(RegisterList[9].R, 5, 5);//恒流输出拐点等级
            byte currentGainTwo = (byte) UIntOperation.GetBitsValue(RegisterList[13].R, 6, 0);
            var gainRed = ExternalResistanceToIRedGain(RResistance, RNoResistanceGain, constantCurrentOutputInflectPointLevel, currentGainTwo);
            RegisterList[6].R = UIntOperation.SetBitsValue(RegisterList[6].R, 7, 0, (uint)gainRed);
        }

        /// <summary>
        /// Same steps as SaveResistanceRed on the green channel, using GResistance and
        /// GNoResistanceGain.
        /// </summary>
        private void SaveResistanceGreen()
        {
            byte constantCurrentOutputInflectPointLevel =
                (byte)UIntOperation.GetBitsValue(RegisterList[9].G, 5, 5);//恒流输出拐点等级
            byte currentGainTwo = (byte)UIntOperation.GetBitsValue(RegisterList[13].G, 6, 0);
            var gainGreen = ExternalResistanceToIRedGain(GResistance, GNoResistanceGain, constantCurrentOutputInflectPointLevel, currentGainTwo);
            RegisterList[6].G = UIntOperation.SetBitsValue(RegisterList[6].G, 7, 0, (uint)gainGreen);
        }

        /// <summary>
        /// Same steps on the blue channel, using BResistance and BNoResistanceGain.
        /// </summary>
        private void SaveResistanceBlue()
        {
            byte constantCurrentOutputInflectPointLevel =
                (byte)UIntOperation.GetBitsValue(RegisterList[9].B, 5, 5);//恒流输出拐点等级
            byte currentGainTwo = (byte)UIntOperation.GetBitsValue(RegisterList[13].B, 6, 0);
            var gainBlue = ExternalResistanceToIRedGain(BResistance, BNoResistanceGain, constantCurrentOutputInflectPointLevel, currentGainTwo);
            RegisterList[6].B = UIntOperation.SetBitsValue(RegisterList[6].B, 7, 0, (uint)gainBlue);
        }

        /// <summary>
        /// Gain = 18600 / resistance × (gainOne / 100) / ((1 + 0.5 × level) × (70 + 0.4 × (gainTwo
        /// − 32))). With resistance 10, gainOne 100, level 0 and gainTwo 32: 1860 / 70 ≈ 26.57, and
        /// the ushort cast truncates this to 26. Level 1 multiplies the divisor by 1.5, and each
        /// step of gainTwo above 32 adds 0.4 to the 70.
        /// </summary>
        private static ushort ExternalResistanceToIRedGain(float resistant,float gainOne, byte constantCurrentOutputInflectPointLevel,
            byte currentGainTwo)
        {
            return (ushort)(18600F / resistant * (gainOne*0.01F) / ((1 + 0.5 * constantCurrentOutputInflectPointLevel) *
                    (70 + 0.4 * (currentGainTwo - 32))));
        }

        /// <summary>
        /// Reverse direction from a register list. When IsExternalResistor is 0, the register 6
        /// bytes become RCurrentGain, GCurrentGain and BCurrentGain. Otherwise each channel's
        /// resistance is solved from the stored gains.
        /// </summary>
        private void UpDataIsExternalResistor(List<Register> registers)
        {
            if (IsExternalResistor == 0)
            {
                // In current mode the register 6 byte goes through the band mapping; for example,
                // byte 107 is shown as 50.
                RCurrentGain = RegValueToUICurrentValue((ushort)UIntOperation.GetBitsValue(registers[6].R, 7, 0));
                GCurrentGain = RegValueToUICurrentValue((ushort)UIntOperation.GetBitsValue(registers[6].G, 7, 0));
                BCurrentGain = RegValueToUICurrentValue((ushort)UIntOperation.GetBitsValue(registers[6].B, 7, 0));
            }
            else
            {
                // First-stage gains come from the full byte of registers 7, 8 and 9, the same
                // indexes the NoResistanceGain setters write.
                byte K_IRRed = (byte)UIntOperation.GetBitsValue(registers[7].V, 7, 0);
                byte K_IRGreen = (byte)UIntOperation.GetBitsValue(registers[8].V, 7, 0);
                byte K_IRBlue = (byte)UIntOperation.GetBitsValue(registers[9].V, 7, 0);

                // The level bit and the second-stage gain come from the same bits SaveResistance
                // reads, so the reverse solve uses the same divisor as the forward conversion.
                byte constantCurrentOutputInflectPointLevelRed = (byte)UIntOperation.GetBitsValue(registers[9].R, 5, 5);//恒流输出拐点等级
                byte constantCurrentOutputInflectPointLevelGreen = (byte)UIntOperation.GetBitsValue(registers[9].G, 5, 5);
                byte constantCurrentOutputInflectPointLevelBlue = (byte)UIntOperation.GetBitsValue(registers[9].B, 5, 5);

                byte currentGainTwoRed = (byte)UIntOperation.GetBitsValue(registers[13].R, 6, 0);//两级gain R
                byte currentGainTwoGreen = (byte)UIntOperation.GetBitsValue(registers[13].G, 6, 0);//两级gain
                byte currentGainTwoBlue = (byte)UIntOperation.GetBitsValue(registers[13].B, 6, 0);//两级gain

                byte iRedGain = (byte)UIntOperation.GetBitsValue(registers[6].R, 7, 0);
                byte iGreenGain = (byte)UIntOperation.GetBitsValue(registers[6].G, 7, 0);
                byte iBlueGain = (byte)UIntOperation.GetBitsValue(registers[6].B, 7, 0);

                // Assigning through the property runs SaveResistanceRed, which recomputes a gain
                // from the rounded resistance and writes it back into RegisterList[6].R.
                RResistance = GetResistance(K_IRRed, constantCurrentOutputInflectPointLevelRed, 
                    currentGainTwoRed, iRedGain);
                GResistance = GetResistance(K_IRGreen, constantCurrentOutputInflectPointLevelGreen, currentGainTwoGreen, iGreenGain);
                BResistance = GetResistance(K_IRBlue, constantCurrentOutputInflectPointLevelBlue, currentGainTwoBlue, iBlueGain);
            }
        }
        /// <summary>
        /// Maps a UI current to a register code in four bands: 0..38 add 25 (giving 25..63), 39..70
        /// add 57 (96..127), 71..91 add 100 (171..191), and above 91 add 148. For example, 50
        /// becomes 107.
        /// </summary>
        private static ushort UICurrentValueToRegValue(ushort current)
        {
            if (current <= 38)
            {
                return (ushort) (current + 25);
            }else if (current <= 70)
            {
                return (ushort) (current + 57);
            }
            else if(current <= 91)
            {
                return (ushort) (current + 100);
            }
            else
            {
                return (ushort) (current + 148);
            }
        }
        /// <summary>
        /// Inverse band mapping by register code: up to 63 subtract 25, up to 127 subtract 57, up
        /// to 191 subtract 100, and above that subtract 148. Code 107 gives back 50, and 240 gives
        /// 92.
        /// </summary>
        private static ushort RegValueToUICurrentValue(ushort current)
        {
            
            if (current <= 63)
            {
                return (ushort) (current - 25);
            }
            else if(current <= 127)
            {
                return (ushort) (current - 57);
            }
            else if (current <= 191)
            {
                return (ushort) (current - 100);
            }
            else
            {
                return (ushort) (current - 148);
            }
        }
        /// <summary>
        /// 获取外接电阻
        /// </summary>
        /// <param name="withourResistantGainOne">不加电阻，一级gain</param> 
        /// <param name="constantCurrentOutputInflectPointLevel">恒流拐点</param> 
        /// <param name="currentGainTwo">两级gain</param> 
        /// <param name="gainNo">恒流值</param> 
        /// <returns></returns>
        private static float GetResistance(byte withourResistantGainOne, int constantCurrentOutputInflectPointLevel,byte currentGainTwo, byte gainNo)
        {
            // Solves the same relation for resistance: 18600 × gainOne / 100, divided by the level
            // factor, the second-stage factor and the stored gain, rounded to three decimals. Gain
            // 26 with gainOne 100, level 0 and gainTwo 32 gives 18600 / 1820 ≈ 10.220. The
            // arithmetic is in double, so a zero gain yields Infinity rather than an exception.
            return (float)Math.Round(18600D * withourResistantGainOne*0.01F / ((1 + 0.5 * constantCurrentOutputInflectPointLevel) *
                    (70 + 0.4 * (currentGainTwo - 32)) * gainNo), 3);
        }

        /// <summary>
        /// Low-gray enhancement flags go to bit 0 of register 8 for their own channel through
        /// UpdateRegister.
        /// </summary>
        public bool LowGrayDisplayEnhanceR
        {
            get { return _lowGrayDisplayEnhanceR; }
            set
            {
                if (value == _lowGrayDisplayEnhanceR)
                {
                    return;
                }
                _lowGrayDisplayEnhanceR = value;
                UpdateRegister(RGBType.R, value);
                RaisePropertyChanged("LowGrayDisplayEnhanceR");
            }
        }

        public bool LowGrayDisplayEnhanceG
        {
            get { return _lowGrayDisplayEnhanceG; }
            set
            {
                if (value == _lowGrayDisplayEnhanceG)
                {
                    return;
                }
                _lowGrayDisplayEnhanceG = value;
                UpdateRegister(RGBType.G, value);
                RaisePropertyChanged("LowGrayDisplayEnhanceG");
            }
        }

        public bool LowGrayDisplayEnhanceB
        {
            get { return _lowGrayDisplayEnhanceB; }
            set
            {
                if (value == _lowGrayDisplayEnhanceB)
                {
                    return;
                }
                _lowGrayDisplayEnhanceB = value;
                UpdateRegister(RGBType.B, value);
                RaisePropertyChanged("LowGrayDisplayEnhanceB");
            }
        }

        /// <summary>
        /// Shared by the three LowGrayDisplayEnhance setters; the channel is the only part of the
        /// write that varies.
        /// </summary>
        private void UpdateRegister(RGBType rgbType, bool value)
        {
            var list = new List<UCPropertyNotifyModel>
            {
                new UCPropertyNotifyModel{Index = 8,RGBType = rgbType,StartBitIndex = 0,EndBitIndex = 0,Value = value?1:0}
            };
            UCPropertyNotify?.Invoke(list);
        }

        /// <summary>
        /// Composite gray level of up to 9 bits: bits 0..5 go to register 17 bits 5..0, bit 6 to
        /// register 20 bit 3, bit 7 to register 21 bit 2, and bit 8 to register 22 bit 4. Unlike
        /// the pieces, this setter has no equality check, so every assignment re-splits the value
        /// and raises GrayLevelR.
        /// </summary>
        public int GrayLevelR
        {
            get
            {
                return _grayLevelR;
            }

            set
            {
                _grayLevelR = value;
                // The stored field is clamped to MaxGrayLevel. The sub-field setters below
                // receive parts of the clamped value.
                if (_grayLevelR > MaxGrayLevel)
                {
                    _grayLevelR = MaxGrayLevel;
                }
                // Each piece setter sends its own write only if that piece changed, so assigning
                // the same total again sends nothing.
                GrayLevelR1 = (byte)(_grayLevelR & 0b0000000000111111);
                GrayLevelR2 = (byte)(_grayLevelR >> 6);
                GrayLevelR3 = (byte)(_grayLevelR >> 7);
                GrayLevelR4 = (byte)(_grayLevelR >> 8);
                RaisePropertyChanged("GrayLevelR");
            }
        }

        public int GrayLevelR1
        {
            get { return _grayLevelR1; }
            set
            {
                if (_grayLevelR1 != value)
                {
                    _grayLevelR1 = value;
                    UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>()
                    {
                        new UCPropertyNotifyModel
                        {
                            Index = 17, RGBType = RGBType.R, StartBitIndex = 5, EndBitIndex = 0, Value = value
                        }
                    });
                    // Rebuilds the total from RegisterList rather than from the piece fields,
                    // weighting the four fields by 1, 64, 128 and 256. Pieces 44, 0, 0, 1 give
                    // 300, and the largest sum is 63 + 64 + 128 + 256 = 511. The result reflects
                    // RegisterList as it stands after the notification above returns.
                    _grayLevelR = (int) (UIntOperation.GetBitsValue(RegisterList[17].R, 5, 0) +
                                          UIntOperation.GetBitsValue(RegisterList[20].R, 3, 3) * 64 +
                                          UIntOperation.GetBitsValue(RegisterList[21].R, 2, 2) * 128 +
                                          UIntOperation.GetBitsValue(RegisterList[22].R, 4, 4) * 256);
                    // Raises GrayLevelR without passing through its setter, so the MaxGrayLevel
                    // clamp is not applied to a total rebuilt here.
                    RaisePropertyChanged("GrayLevelR");
                }
            }
        }

        /// <summary>
        /// Single-bit piece for bit 6 of the total, sent to register 20 bit 3.
        /// </summary>
        public int GrayLevelR2
        {
            get { return _grayLevelR2; }
            set
            {
                if (_grayLevelR2 != value)
                {
                    _grayLevelR2 = value;
                    UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>()
                    {
                        new UCPropertyNotifyModel
                        {
                            Index = 20, RGBType = RGBType.R, StartBitIndex = 3, EndBitIndex = 3, Value = value
                        }
                    });
                    _grayLevelR = (int) (UIntOperation.GetBitsValue(RegisterList[17].R, 5, 0) +
                                          UIntOperation.GetBitsValue(RegisterList[20].R, 3, 3) * 64 +
                                          UIntOperation.GetBitsValue(RegisterList[21].R, 2, 2) * 128 +
                                          UIntOperation.GetBitsValue(RegisterList[22].R, 4, 4) * 256);
                    RaisePropertyChanged("GrayLevelR");
                }
            }
        }

        /// <summary>
        /// Single-bit piece for bit 7 of the total, sent to register 21 bit 2.
        /// </summary>
        public int GrayLevelR3
        {
            get { return _grayLevelR3; }
            set
            {
                if (_grayLevelR3 != value)
                {
                    _grayLevelR3 = value;
                    UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>()
                    {
                        new UCPropertyNotifyModel
                        {
                            Index = 21, RGBType = RGBType.R, StartBitIndex = 2, EndBitIndex = 2, Value = value
                        }
                    });
                    _grayLevelR = (int) (UIntOperation.GetBitsValue(RegisterList[17].R, 5, 0) +
                                          UIntOperation.GetBitsValue(RegisterList[20].R, 3, 3) * 64 +
                                          UIntOperation.GetBitsValue(RegisterList[21].R, 2, 2) * 128 +
                                          UIntOperation.GetBitsValue(RegisterList[22].R, 4, 4) * 256);
                    RaisePropertyChanged("GrayLevelR");
                }
            }
        }

        /// <summary>
        /// Single-bit piece for bit 8 of the total, sent to register 22 bit 4.
        /// </summary>
        public int GrayLevelR4
        {
            get { return _grayLevelR4; }
            set
            {
                if (_grayLevelR4 != value)
                {
                    _grayLevelR4 = value;
                    UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>()
                    {
                        new UCPropertyNotifyModel
                        {
                            Index = 22, RGBType = RGBType.R, StartBitIndex = 4, EndBitIndex = 4, Value = value
                        }
                    });
                    _grayLevelR = (int) (UIntOperation.GetBitsValue(RegisterList[17].R, 5, 0) +
                                          UIntOperation.GetBitsValue(RegisterList[20].R, 3, 3) * 64 +
                                          UIntOperation.GetBitsValue(RegisterList[21].R, 2, 2) * 128 +
                                          UIntOperation.GetBitsValue(RegisterList[22].R, 4, 4) * 256);
                    RaisePropertyChanged("GrayLevelR");
                }
            }
        }

        /// <summary>
        /// Green counterpart of GrayLevelR, using the same register indexes and bit positions on
        /// the G channel, with the same clamp to MaxGrayLevel.
        /// </summary>
        public int GrayLevelG
        {
            get
            {
                return _grayLevelG;
            }

            set
            {
                _grayLevelG = value;
                if (_grayLevelG > MaxGrayLevel)
                {
                    _grayLevelG = MaxGrayLevel;
                }
                GrayLevelG1 = (byte)(_grayLevelG & 0b0000000000111111);
                GrayLevelG2 = (byte)(_grayLevelG >> 6);
                GrayLevelG3 = (byte)(_grayLevelG >> 7);
                GrayLevelG4 = (byte)(_grayLevelG >> 8);
                RaisePropertyChanged("GrayLevelG");
            }
        }

        /// <summary>
        /// The green pieces mirror the red ones: each sends one field and rebuilds _grayLevelG from
        /// the green bits of registers 17, 20, 21 and 22.
        /// </summary>
        public int GrayLevelG1
        {
            get { return _grayLevelG1; }
            set
            {
                if (_grayLevelG1 != value)
                {
                    _grayLevelG1 = value;
                    UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>()
                    {
                        new UCPropertyNotifyModel
                        {
                            Index = 17, RGBType = RGBType.G, StartBitIndex = 5, EndBitIndex = 0, Value = value
                        }
                    });
                    _grayLevelG = (int) (UIntOperation.GetBitsValue(RegisterList[17].G, 5, 0) +
                                          UIntOperation.GetBitsValue(RegisterList[20].G, 3, 3) * 64 +
                                          UIntOperation.GetBitsValue(RegisterList[21].G, 2, 2) * 128 +
                                          UIntOperation.GetBitsValue(RegisterList[22].G, 4, 4) * 256);
                    RaisePropertyChanged("GrayLevelG");
                }
            }
        }

        public int GrayLevelG2
        {
            get { return _grayLevelG2; }
            set
            {
                if (_grayLevelG2 != value)
                {
                    _grayLevelG2 = value;
                    UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>()
                    {
                        new UCPropertyNotifyModel
                        {
                            Index = 20, RGBType = RGBType.G, StartBitIndex = 3, EndBitIndex = 3, Value = value
                        }
                    });
                    _grayLevelG = (int) (UIntOperation.GetBitsValue(RegisterList[17].G, 5, 0) +
                                          UIntOperation.GetBitsValue(RegisterList[20].G, 3, 3) * 64 +
                                          UIntOperation.GetBitsValue(RegisterList[21].G, 2, 2) * 128 +
                                          UIntOperation.GetBitsValue(RegisterList[22].G, 4, 4) * 256);
                    RaisePropertyChanged("GrayLevelG");
                }
            }
        }

        public int GrayLevelG3
        {
            get { return _grayLevelG3; }
            set
            {
                if (_grayLevelG3 != value)
                {
                    _grayLevelG3 = value;
                    UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>()
                    {
                        new UCPropertyNotifyModel
                        {
                            Index = 21, RGBType = RGBType.G, StartBitIndex = 2, EndBitIndex = 2, Value = value
                        }
                    });
                    _grayLevelG = (int) (UIntOperation.GetBitsValue(RegisterList[17].G, 5, 0) +
                                          UIntOperation.GetBitsValue(RegisterList[20].G, 3, 3) * 64 +
                                          UIntOperation.GetBitsValue(RegisterList[21].G, 2, 2) * 128 +
                                          UIntOperation.GetBitsValue(RegisterList[22].G, 4, 4) * 256);
                    RaisePropertyChanged("GrayLevelG");
                }
            }
        }

        /// <summary>
        /// Last green piece, carrying bit 8 of the total in register 22 bit 4, which adds 256 when
        /// set.
        /// </summary>
        public int GrayLevelG4
        {
            get { return _grayLevelG4; }
            set
            {
                if (_grayLevelG4 != value)
                {
                    _grayLevelG4 = value;
                    UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>()
                    {
                        new UCPropertyNotifyModel
                        {
                            Index = 22, RGBType = RGBType.G, StartBitIndex = 4, EndBitIndex = 4, Value = value
                        }
                    });
                    _grayLevelG = (int) (UIntOperation.GetBitsValue(RegisterList[17].G, 5, 0) +
                                          UIntOperation.GetBitsValue(RegisterList[20].G, 3, 3) * 64 +
                                          UIntOperation.GetBitsValue(RegisterList[21].G, 2, 2) * 128 +
                                          UIntOperation.GetBitsValue(RegisterList[22].G, 4, 4) * 256);
                    RaisePropertyChanged("GrayLevelG");
                }
            }
        }
    }
}
