/*
 * Turns edits of the coupling-adjust and LowAshColorCastCompensation settings into register field
 * writes, with one property per colour channel. Every setter follows the same path. It returns
 * early on an unchanged value and stores the new one in its backing field. It then builds a list
 * of UCPropertyNotifyModel entries, each naming a register index, a channel, a bit range from
 * StartBitIndex down to EndBitIndex, and the field value. If a handler is subscribed, the list is
 * passed to UCPropertyNotify, and PropertyChanged is raised last for the binding. Values wider
 * than one field are split over two registers, low bits first, and the colour variants of one
 * setting share register and bit range, differing only in RGBType.
 */
using ChipCommon.Interfaces;
using GalaSoft.MvvmLight;
using System;
using System.Collections.Generic;

namespace Chip_ICND3069_ND_Pro.ExtendProperties
{
    /// <summary>
    /// 特性选项卡界面数据逻辑层
    /// </summary>
    public partial class UC_ICND3069_ND_ExtendViewModel : ViewModelBase, IUCPropertyNotify,IChipCurrentGain
    {
        #region 数据
        /// <summary>
        /// Green first-stage coupling value, a ten-bit number split over two registers: bits 7..0
        /// go to register 0x0A and bits 9..8 to bits 7..6 of register 0x0D. Together with its blue
        /// twin, it is the only setter in this file that limits its input, clamping anything above
        /// MaxCoupling before the split.
        /// </summary>
        public int CouplingToAdjust1G
        {
            get { return _couplingToAdjust1G; }
            set
            {
                // The guard compares the raw input with the stored, possibly clamped value.
                // Entering an over-limit number a second time therefore still passes the guard and
                // resends the clamped fields.
                if (value == _couplingToAdjust1G)
                    return;

                _couplingToAdjust1G = value;
                // The raw input is stored first and then clamped to MaxCoupling.
                if (_couplingToAdjust1G > MaxCoupling)
                {
                    // Overwriting value as well as the field matters because the register split
                    // below reads value. Without this step the unclamped number would be sent
                    // while the getter reported the clamped one.
                    value = (ushort)MaxCoupling;
                    _couplingToAdjust1G = (ushort)MaxCoupling;
                }
                // Both halves of the ten-bit number go into one list, so a single handler call
                // receives them together, low byte first.
                List<UCPropertyNotifyModel> regList = new List<UCPropertyNotifyModel>();
                {
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x0A,
                        RGBType = RGBType.G,
                        StartBitIndex = 7,
                        EndBitIndex = 0,
                        Value = (ushort)(value & 0xff)
                    });
                    // Mask 0x300 keeps bits 9..8, and the shift moves them down to fit the two-bit
                    // field. Example: 0x2C5 gives 0xC5 for register 0x0A and 2 here. Any bit above
                    // 9 is dropped by the two masks.
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x0D,
                        RGBType = RGBType.G,
                        StartBitIndex = 7,
                        EndBitIndex = 6,
                        Value = (ushort)((value & 0x300) >> 8)
                    });
                }
                // The null-conditional call sends nothing when no handler is attached, yet the
                // backing field has already changed and PropertyChanged still fires.
                UCPropertyNotify?.Invoke(regList);
                // Raised after clamping, so a bound view rereads the getter and shows MaxCoupling
                // rather than the number typed.
                RaisePropertyChanged("CouplingToAdjust1G");
            }
        }


        /// <summary>
        /// Blue counterpart of CouplingToAdjust1G. It uses the same registers 0x0A and 0x0D, the
        /// same clamp to MaxCoupling and the same byte split, tagged with RGBType.B.
        /// </summary>
        public int CouplingToAdjust1B
        {
            get { return _couplingToAdjust1B; }
            set
            {
                if (value == _couplingToAdjust1B)
                    return;

                _couplingToAdjust1B = value;
                if (_couplingToAdjust1B > MaxCoupling)
                {
                    // As in the green setter, value is clamped too, because the entries below are
                    // built from value and not from the field.
                    value = (ushort)MaxCoupling;
                    _couplingToAdjust1B = (ushort)MaxCoupling;
                }
                List<UCPropertyNotifyModel> regList = new List<UCPropertyNotifyModel>();
                {
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x0A,
                        RGBType = RGBType.B,
                        StartBitIndex = 7,
                        EndBitIndex = 0,
                        Value = (ushort)(value & 0xff)
                    });
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x0D,
                        RGBType = RGBType.B,
                        StartBitIndex = 7,
                        EndBitIndex = 6,
                        Value = (ushort)((value & 0x300) >> 8)
                    });
                }
                UCPropertyNotify?.Invoke(regList);
                RaisePropertyChanged("CouplingToAdjust1B");
            }
        }


        /// <summary>
        /// One-bit switch for the red first-stage coupling adjustment, written to bit 7 of register
        /// 0x15 as 1 for true and 0 for false. A StartBitIndex equal to EndBitIndex marks a one-bit
        /// field.
        /// </summary>
        public bool EnableCouplingToAdjust1R
        {
            get { return _enableCouplingToAdjust1R; }
            set
            {
                if (value == _enableCouplingToAdjust1R)
                    return;

                // The field is set before the handler runs, so code that reads this property from
                // inside UCPropertyNotify already sees the new state.
                _enableCouplingToAdjust1R = value;
                List<UCPropertyNotifyModel> regList = new List<UCPropertyNotifyModel>();
                {
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x15,
                        RGBType = RGBType.R,
                        StartBitIndex = 7,
                        EndBitIndex = 7,
                        Value = value ? 1 : 0
                    });
                }
                UCPropertyNotify?.Invoke(regList);
                RaisePropertyChanged("EnableCouplingToAdjust1R");
            }
        }

        /// <summary>
        /// Green form of the register 0x15 bit 7 switch; only RGBType differs from the red one.
        /// </summary>
        public bool EnableCouplingToAdjust1G
        {
            get { return _enableCouplingToAdjust1G; }
            set
            {
                if (value == _enableCouplingToAdjust1G)
                    return;

                _enableCouplingToAdjust1G = value;
                List<UCPropertyNotifyModel> regList = new List<UCPropertyNotifyModel>();
                {
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x15,
                        RGBType = RGBType.G,
                        StartBitIndex = 7,
                        EndBitIndex = 7,
                        Value = value ? 1 : 0
                    });
                }
                UCPropertyNotify?.Invoke(regList);
                RaisePropertyChanged("EnableCouplingToAdjust1G");
            }
        }


        /// <summary>
        /// Blue form of the register 0x15 bit 7 switch.
        /// </summary>
        public bool EnableCouplingToAdjust1B
        {
            get { return _enableCouplingToAdjust1B; }
            set
            {
                if (value == _enableCouplingToAdjust1B)
                    return;

                _enableCouplingToAdjust1B = value;
                List<UCPropertyNotifyModel> regList = new List<UCPropertyNotifyModel>();
                {
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x15,
                        RGBType = RGBType.B,
                        StartBitIndex = 7,
                        EndBitIndex = 7,
                        Value = value ? 1 : 0
                    });
                }
                UCPropertyNotify?.Invoke(regList);
                RaisePropertyChanged("EnableCouplingToAdjust1B");
            }
        }


        /// <summary>
        /// Red first-stage coupling time, an eleven-bit value from 0 to 2047 with no clamp. Bits
        /// 7..0 go to register 0x21 and bits 10..8 to bits 2..0 of register 0x22. The property
        /// reads and writes the field _EnableCouplingToAdjust1A.
        /// </summary>
        public int EnableCouplingToAdjust1TimeR
        {
            get { return _EnableCouplingToAdjust1A; }
            set
            {
                if (value == _EnableCouplingToAdjust1A)
                    return;

                _EnableCouplingToAdjust1A = value;
                List<UCPropertyNotifyModel> regList = new List<UCPropertyNotifyModel>();
                {
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x21,
                        RGBType = RGBType.R,
                        StartBitIndex = 7,
                        EndBitIndex = 0,
                        Value = (ushort)(value & 0xff)
                    });
                    // Mask 0x700 keeps three bits, one more than the coupling values carry in
                    // their upper part. Example: 0x5A3 sends 0xA3 to register 0x21 and 5 here.
                    // Bits from 11 upward are discarded.
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x22,
                        RGBType = RGBType.R,
                        StartBitIndex = (2),
                        EndBitIndex = 0,
                        Value = (ushort)((value & 0x700) >> 8)
                    });
                }
                UCPropertyNotify?.Invoke(regList);
                RaisePropertyChanged("EnableCouplingToAdjust1TimeR");
            }
        }

        /// <summary>
        /// Green time value, split over registers 0x21 and 0x22 the same way as the red one and
        /// backed by _EnableCouplingToAdjust1G.
        /// </summary>
        public int EnableCouplingToAdjust1TimeG
        {
            get { return _EnableCouplingToAdjust1G; }
            set
            {
                if (value == _EnableCouplingToAdjust1G)
                    return; 

                _EnableCouplingToAdjust1G = value;
                List<UCPropertyNotifyModel> regList = new List<UCPropertyNotifyModel>();
                {
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x21,
                        RGBType = RGBType.G,
                        StartBitIndex = 7,
                        EndBitIndex = 0,
                        Value = (ushort)(value & 0xff)
                    });
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x22,
                        RGBType = RGBType.G,
                        StartBitIndex = (2),
                        EndBitIndex = 0,
                        Value = (ushort)((value & 0x700) >> 8)
                    });
                }
                UCPropertyNotify?.Invoke(regList);
                RaisePropertyChanged("EnableCouplingToAdjust1TimeG");
            }
        }

        /// <summary>
        /// Blue time value on registers 0x21 and 0x22, backed by _EnableCouplingToAdjust1B.
        /// </summary>
        public int EnableCouplingToAdjust1TimeB
        {
            get { return _EnableCouplingToAdjust1B; }
            set
            {
                if (value == _EnableCouplingToAdjust1B)
                    return;

                _EnableCouplingToAdjust1B = value;
                List<UCPropertyNotifyModel> regList = new List<UCPropertyNotifyModel>();
                {
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x21,
                        RGBType = RGBType.B,
                        StartBitIndex = 7,
                        EndBitIndex = 0,
                        Value = (ushort)(value & 0xff)
                    });
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x22,
                        RGBType = RGBType.B,
                        StartBitIndex = (2),
                        EndBitIndex = 0,
                        Value = (ushort)((value & 0x700) >> 8)
                    });
                }
                UCPropertyNotify?.Invoke(regList);
                RaisePropertyChanged("EnableCouplingToAdjust1TimeB");
            }
        }

        /// <summary>
        /// One-bit switch for the red second-stage adjustment, stored at bit 5 of register 0x1A as
        /// 1 or 0.
        /// </summary>
        public bool EnableCouplingToAdjust2R
        {
            get { return _enableCouplingToAdjust2R; }
            set
            {
                if (value == _enableCouplingToAdjust2R)
                    return;

                _enableCouplingToAdjust2R = value;
                List<UCPropertyNotifyModel> regList = new List<UCPropertyNotifyModel>();
                {
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x1A,
                        RGBType = RGBType.R,
                        StartBitIndex = 5,
                        EndBitIndex = 5,
                        Value = value ? 1 : 0
                    });
                }
                UCPropertyNotify?.Invoke(regList);
                RaisePropertyChanged("EnableCouplingToAdjust2R");
            }
        }

        /// <summary>
        /// Green form of the register 0x1A bit 5 switch.
        /// </summary>
        public bool EnableCouplingToAdjust2G
        {
            get { return _enableCouplingToAdjust2G; }
            set
            {
                if (value == _enableCouplingToAdjust2G)
                    return; 

                _enableCouplingToAdjust2G = value;
                List<UCPropertyNotifyModel> regList = new List<UCPropertyNotifyModel>();
                {
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x1A,
                        RGBType = RGBType.G,
                        StartBitIndex = 5,
                        EndBitIndex = 5,
                        Value = value ? 1 : 0
                    });
                }
                UCPropertyNotify?.Invoke(regList);
                RaisePropertyChanged("EnableCouplingToAdjust2G");
            }
        }


        /// <summary>
        /// Blue form of the register 0x1A bit 5 switch.
        /// </summary>
        public bool EnableCouplingToAdjust2B
        {
            get { return _enableCouplingToAdjust2B; }
            set
            {
                if (value == _enableCouplingToAdjust2B)
                    return;

                _enableCouplingToAdjust2B = value;
                List<UCPropertyNotifyModel> regList = new List<UCPropertyNotifyModel>();
                {
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x1A,
                        RGBType = RGBType.B,
                        StartBitIndex = 5,
                        EndBitIndex = 5,
                        Value = value ? 1 : 0
                    });
                }
                UCPropertyNotify?.Invoke(regList);
                RaisePropertyChanged("EnableCouplingToAdjust2B");
            }
        }


        /// <summary>
        /// Red second-stage coupling amount, backed by _couplingToAdjust2A and written to bits 5..0
        /// of register 0x24. That six-bit field spans 0 to 63, and the byte is passed on whole,
        /// without masking or clamping.
        /// </summary>
        public byte CouplingToAdjust2R
        {
            get { return _couplingToAdjust2A; }
            set
            {
                if (value == _couplingToAdjust2A)
                    return;

                _couplingToAdjust2A = value;
                List<UCPropertyNotifyModel> regList = new List<UCPropertyNotifyModel>();
                {
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x24,
                        RGBType = RGBType.R,
                        StartBitIndex = 5,
                        EndBitIndex = 0,
                        Value = value
                    });
                }
                UCPropertyNotify?.Invoke(regList);
                RaisePropertyChanged("CouplingToAdjust2R");
            }
        }

        /// <summary>
        /// Green form writing register 0x24 bits 5..0; the byte is passed whole as in the red
        /// setter.
        /// </summary>
        public byte CouplingToAdjust2G
        {
            get { return _couplingToAdjust2G; }
            set
            {
                if (value == _couplingToAdjust2G)
                    return;

                _couplingToAdjust2G = value;
                List<UCPropertyNotifyModel> regList = new List<UCPropertyNotifyModel>();
                {
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x24,
                        RGBType = RGBType.G,
                        StartBitIndex = 5,
                        EndBitIndex = 0,
                        Value = value
                    });
                }
                UCPropertyNotify?.Invoke(regList);
                RaisePropertyChanged("CouplingToAdjust2G");
            }
        }


        /// <summary>
        /// Blue form writing register 0x24 bits 5..0.
        /// </summary>
        public byte CouplingToAdjust2B
        {
            get { return _couplingToAdjust2B; }
            set
            {
                if (value == _couplingToAdjust2B)
                    return;

                _couplingToAdjust2B = value;
                List<UCPropertyNotifyModel> regList = new List<UCPropertyNotifyModel>();
                {
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x24,
                        RGBType = RGBType.B,
                        StartBitIndex = 5,
                        EndBitIndex = 0,
                        Value = value
                    });
                }
                UCPropertyNotify?.Invoke(regList);

                RaisePropertyChanged("CouplingToAdjust2B");
            }
        }

        /// <summary>
        /// Second-stage red coupling time. The low byte goes to register 0x16, and the bits
        /// selected by 0x300 are shifted down and placed in the field at bits 4..3 of register 0x9.
        /// </summary>
        public int EnableCouplingToAdjust2TimeR
        {
            get { return _EnableCouplingToAdjust2A; }
            set
            {
                if (value == _EnableCouplingToAdjust2A)
                    return;

                _EnableCouplingToAdjust2A = value;
                List<UCPropertyNotifyModel> regList = new List<UCPropertyNotifyModel>();
                {
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x16,
                        RGBType = RGBType.R,
                        StartBitIndex = (7),
                        EndBitIndex = 0,
                        Value = (ushort)(value & 0xff)
                    });
                    // The value taken here comes from bits 9..8 of the input. For 0x5A3 it is 1.
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x9,
                        RGBType = RGBType.R,
                        StartBitIndex = (4),
                        EndBitIndex = 3,
                        Value = (ushort)((value & 0x300) >> 8)
                    });
                }
                // Both entries reach the handler in one call, low byte first, matching the order
                // used for the first-stage times.
                UCPropertyNotify?.Invoke(regList);
                RaisePropertyChanged("EnableCouplingToAdjust2TimeR");
            }
        }

        /// <summary>
        /// Green second-stage time, split like the red one: the low byte goes to register 0x16, and
        /// bits 9..8 go into bits 4..3 of register 0x9. Bits 10 and above are masked away, so only
        /// 0 to 1023 is carried, a narrower range than the first-stage times.
        /// </summary>
        public int EnableCouplingToAdjust2TimeG
        {
            get { return _EnableCouplingToAdjust2G; }
            set
            {
                if (value == _EnableCouplingToAdjust2G)
                    return;

                _EnableCouplingToAdjust2G = value;
                List<UCPropertyNotifyModel> regList = new List<UCPropertyNotifyModel>();
                {
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x16,
                        RGBType = RGBType.G,
                        StartBitIndex = (7),
                        EndBitIndex = 0,
                        Value = (ushort)(value & 0xff)
                    });
                    // Only two upper bits survive here, against three for register 0x22 in the
                    // first-stage times.
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x9,
                        RGBType = RGBType.G,
                        StartBitIndex = (4),
                        EndBitIndex = 3,
                        Value = (ushort)((value & 0x300) >> 8)
                    });
                }
                UCPropertyNotify?.Invoke(regList);
                RaisePropertyChanged("EnableCouplingToAdjust2TimeG");
            }
        }


        /// <summary>
        /// Blue second-stage time on registers 0x16 and 0x9, backed by _EnableCouplingToAdjust2B.
        /// </summary>
        public int EnableCouplingToAdjust2TimeB
        {
            get { return _EnableCouplingToAdjust2B; }
            set
            {
                if (value == _EnableCouplingToAdjust2B)
                    return;

                _EnableCouplingToAdjust2B = value;
                List<UCPropertyNotifyModel> regList = new List<UCPropertyNotifyModel>();
                {
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x16,
                        RGBType = RGBType.B,
                        StartBitIndex = (7),
                        EndBitIndex = 0,
                        Value = (ushort)(value & 0xff)
                    });
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x9,
                        RGBType = RGBType.B,
                        StartBitIndex = (4),
                        EndBitIndex = 3,
                        Value = (ushort)((value & 0x300) >> 8)
                    });
                }
                UCPropertyNotify?.Invoke(regList);
                RaisePropertyChanged("EnableCouplingToAdjust2TimeB");
            }
        }


        /// <summary>
        /// Red setting for the two-bit field at bits 4..3 of register 0x13, written in reverse: the
        /// field receives 2 minus the property value.
        /// </summary>
        public byte LowAshColorCastCompensationFronR
        {
            get { return _LowAshColorCastCompensationFronR; }
            set
            {
                if (value == _LowAshColorCastCompensationFronR)
                    return;

                _LowAshColorCastCompensationFronR = value;
                List<UCPropertyNotifyModel> regList = new List<UCPropertyNotifyModel>();
                {
                    // The inversion maps inputs 0, 1 and 2 to field values 2, 1 and 0. The getter
                    // still returns the value as entered, so the property and the register count
                    // in opposite directions.
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x13,
                        RGBType = RGBType.R,
                        StartBitIndex = (4),
                        EndBitIndex = 3,
                        Value = 2 - value
                    });
                }
                UCPropertyNotify?.Invoke(regList);
                RaisePropertyChanged("LowAshColorCastCompensationFronR");
            }
        }

        /// <summary>
        /// Green form of the inverted register 0x13 field.
        /// </summary>
        public byte LowAshColorCastCompensationFronG
        {
            get { return _LowAshColorCastCompensationFronG; }
            set
            {
                if (value == _LowAshColorCastCompensationFronG)
                    return;

                _LowAshColorCastCompensationFronG = value;
                List<UCPropertyNotifyModel> regList = new List<UCPropertyNotifyModel>();
                {
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x13,
                        RGBType = RGBType.G,
                        StartBitIndex = (4),
                        EndBitIndex = 3,
                        Value = 2 - value
                    });
                }
                UCPropertyNotify?.Invoke(regList);
                RaisePropertyChanged("LowAshColorCastCompensationFronG");
            }
        }

        /// <summary>
        /// Blue form of the inverted register 0x13 field.
        /// </summary>
        public byte LowAshColorCastCompensationFronB
        {
            get { return _LowAshColorCastCompensationFronB; }
            set
            {
                if (value == _LowAshColorCastCompensationFronB)
                    return; 

                _LowAshColorCastCompensationFronB = value;
                List<UCPropertyNotifyModel> regList = new List<UCPropertyNotifyModel>();
                {
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x13,
                        RGBType = RGBType.B,
                        StartBitIndex = (4),
                        EndBitIndex = 3,
                        Value = 2 - value
                    });
                }
                UCPropertyNotify?.Invoke(regList);
                RaisePropertyChanged("LowAshColorCastCompensationFronB");
            }
        }

        /// <summary>
        /// Red setting sent to the five-bit field at bits 4..0 of register 0x1E, which spans 0 to
        /// 31.
        /// </summary>
        public byte LowAshColorCastCompensationFron1R
        {
            get { return _LowAshColorCastCompensationFron1R; }
            set
            {
                if (value == _LowAshColorCastCompensationFron1R)
                    return; 

                _LowAshColorCastCompensationFron1R = value;
                List<UCPropertyNotifyModel> regList = new List<UCPropertyNotifyModel>();
                {
                    // The cast to ushort does no masking, so any bit of the byte above bit 4 is
                    // passed on as well.
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x1E,
                        RGBType = RGBType.R,
                        StartBitIndex = (4),
                        EndBitIndex = 0,
                        Value = (ushort)(value)
                    });
                }
                UCPropertyNotify?.Invoke(regList);
                RaisePropertyChanged("LowAshColorCastCompensationFron1R");
            }
        }

        /// <summary>
        /// Green form of the register 0x1E bits 4..0 field.
        /// </summary>
        public byte LowAshColorCastCompensationFron1G
        {
            get { return _LowAshColorCastCompensationFron1G; }
            set
            {
                if (value == _LowAshColorCastCompensationFron1G)
                    return; 

                _LowAshColorCastCompensationFron1G = value;
                List<UCPropertyNotifyModel> regList = new List<UCPropertyNotifyModel>();
                {
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x1E,
                        RGBType = RGBType.G,
                        StartBitIndex = (4),
                        EndBitIndex = 0,
                        Value = (ushort)(value)
                    });
                }
                UCPropertyNotify?.Invoke(regList);
                RaisePropertyChanged("LowAshColorCastCompensationFron1G");
            }
        }

        /// <summary>
        /// Blue form of the register 0x1E bits 4..0 field.
        /// </summary>
        public byte LowAshColorCastCompensationFron1B
        {
            get { return _LowAshColorCastCompensationFron1B; }
            set
            {
                if (value == _LowAshColorCastCompensationFron1B)
                    return; 

                _LowAshColorCastCompensationFron1B = value;
                List<UCPropertyNotifyModel> regList = new List<UCPropertyNotifyModel>();
                {
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x1E,
                        RGBType = RGBType.B,
                        StartBitIndex = (4),
                        EndBitIndex = 0,
                        Value = (ushort)(value)
                    });
                }
                UCPropertyNotify?.Invoke(regList);
                RaisePropertyChanged("LowAshColorCastCompensationFron1B");
            }
        }

        /// <summary>
        /// Red setting written unchanged to bits 3..0 of register 0x07, a four-bit field spanning 0
        /// to 15.
        /// </summary>
        public byte LowAshColorCastCompensationFron2R
        {
            get { return _LowAshColorCastCompensationFron2R; }
            set
            {
                if (value == _LowAshColorCastCompensationFron2R)
                    return;

                _LowAshColorCastCompensationFron2R = value;
                List<UCPropertyNotifyModel> regList = new List<UCPropertyNotifyModel>();
                {
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x07,
                        RGBType = RGBType.R,
                        StartBitIndex = (3),
                        EndBitIndex = 0,
                        Value = (ushort)(value)
                    });
                }
                UCPropertyNotify?.Invoke(regList);
                RaisePropertyChanged("LowAshColorCastCompensationFron2R");
            }
        }

        /// <summary>
        /// Green form of the register 0x07 bits 3..0 field.
        /// </summary>
        public byte LowAshColorCastCompensationFron2G
        {
            get { return _LowAshColorCastCompensationFron2G; }
            set
            {
                if (value == _LowAshColorCastCompensationFron2G)
                    return;

                _LowAshColorCastCompensationFron2G = value;
                List<UCPropertyNotifyModel> regList = new List<UCPropertyNotifyModel>();
                {
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x07,
                        RGBType = RGBType.G,
                        StartBitIndex = (3),
                        EndBitIndex = 0,
                        Value = (ushort)(value)
                    });
                }
                UCPropertyNotify?.Invoke(regList);
                RaisePropertyChanged("LowAshColorCastCompensationFron2G");
            }
        }

        /// <summary>
        /// Blue form of the register 0x07 bits 3..0 field.
        /// </summary>
        public byte LowAshColorCastCompensationFron2B
        {
            get { return _LowAshColorCastCompensationFron2B; }
            set
            {
                if (value == _LowAshColorCastCompensationFron2B)
                    return;

                _LowAshColorCastCompensationFron2B = value;
                List<UCPropertyNotifyModel> regList = new List<UCPropertyNotifyModel>();
                {
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x07,
                        RGBType = RGBType.B,
                        StartBitIndex = (3),
                        EndBitIndex = 0,
                        Value = (ushort)(value)
                    });
                }
                UCPropertyNotify?.Invoke(regList);
                RaisePropertyChanged("LowAshColorCastCompensationFron2B");
            }
        }

        /// <summary>
        /// Red five-bit compensation, 0 to 31, split across two registers: the low nibble goes to
        /// bits 3..0 of register 0x35 and bit 4 to bit 3 of register 0x30. The
        /// LowAshColorCastCompensation2 properties use the high nibble of 0x35 and bit 2 of 0x30,
        /// so the two settings share both registers without overlapping fields.
        /// </summary>
        public byte LowAshColorCastCompensation1R
        {
            get { return _lowAshColorCastCompensation1R; }
            set
            {
                if (value == _lowAshColorCastCompensation1R)
                    return;

                _lowAshColorCastCompensation1R = value;
                List<UCPropertyNotifyModel> regList = new List<UCPropertyNotifyModel>();
                {
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x35,
                        RGBType = RGBType.R,
                        StartBitIndex = 3,
                        EndBitIndex = 0,
                        Value = (ushort)(value & 0xf)
                    });
                    // Example: 23 (0x17) sends 7 to register 0x35 and 1 here. Bits 5 to 7 of the
                    // byte pass neither mask and are dropped.
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x30,
                        RGBType = RGBType.R,
                        StartBitIndex = (3),
                        EndBitIndex = 3,
                        Value = (ushort)((value & 0x10) >> 4)
                    });
                }
                UCPropertyNotify?.Invoke(regList);
                RaisePropertyChanged("LowAshColorCastCompensation1R");
            }
        }

        /// <summary>
        /// Green form, using the low nibble of register 0x35 and bit 3 of register 0x30.
        /// </summary>
        public byte LowAshColorCastCompensation1G
        {
            get { return _lowAshColorCastCompensation1G; }
            set
            {
                if (value == _lowAshColorCastCompensation1G)
                    return;

                _lowAshColorCastCompensation1G = value;
                List<UCPropertyNotifyModel> regList = new List<UCPropertyNotifyModel>();
                {
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x35,
                        RGBType = RGBType.G,
                        StartBitIndex = 3,
                        EndBitIndex = 0,
                        Value = (ushort)(value & 0xf)
                    });
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x30,
                        RGBType = RGBType.G,
                        StartBitIndex = (3),
                        EndBitIndex = 3,
                        Value = (ushort)((value & 0x10) >> 4)
                    });
                }
                UCPropertyNotify?.Invoke(regList);
                RaisePropertyChanged("LowAshColorCastCompensation1G");
            }
        }

        /// <summary>
        /// Blue form, using the low nibble of register 0x35 and bit 3 of register 0x30.
        /// </summary>
        public byte LowAshColorCastCompensation1B
        {
            get { return _lowAshColorCastCompensation1B; }
            set
            {
                if (value == _lowAshColorCastCompensation1B)
                    return;

                _lowAshColorCastCompensation1B = value;
                List<UCPropertyNotifyModel> regList = new List<UCPropertyNotifyModel>();
                {
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x35,
                        RGBType = RGBType.B,
                        StartBitIndex = 3,
                        EndBitIndex = 0,
                        Value = (ushort)(value & 0xf)
                    });
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x30,
                        RGBType = RGBType.B,
                        StartBitIndex = (3),
                        EndBitIndex = 3,
                        Value = (ushort)((value & 0x10) >> 4)
                    });
                }
                UCPropertyNotify?.Invoke(regList);
                RaisePropertyChanged("LowAshColorCastCompensation1B");
            }
        }

        /// <summary>
        /// Red second five-bit compensation, packed into the high nibble of register 0x35 (bits
        /// 7..4) and bit 2 of register 0x30.
        /// </summary>
        public byte LowAshColorCastCompensation2R
        {
            get
            {
                return _lowAshColorCastCompensation2R;
            }
            set
            {
                // The equality test is written field-first here, but it has the same effect as in
                // the other setters.
                if (_lowAshColorCastCompensation2R == value)
                    return;

                _lowAshColorCastCompensation2R = value;
                List<UCPropertyNotifyModel> regList = new List<UCPropertyNotifyModel>();
                {
                    // As in every entry in this file, Value holds the bits right-aligned and
                    // unshifted, while StartBitIndex and EndBitIndex carry the position. Example:
                    // 28 (0x1C) gives 0xC for bits 7..4 of register 0x35 and 1 for the next entry.
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x35,
                        RGBType = RGBType.R,
                        StartBitIndex = (7),
                        EndBitIndex = 4,
                        Value = (ushort)(value & 0xf)
                    });
                    // Index 48 is decimal for 0x30, the same register that
                    // LowAshColorCastCompensation1R writes at bit 3.
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 48,
                        RGBType = RGBType.R,
                        StartBitIndex = (2),
                        EndBitIndex = 2,
                        Value = (ushort)((value & 0x10) >> 4)
                    });
                }
                UCPropertyNotify?.Invoke(regList);
                RaisePropertyChanged("LowAshColorCastCompensation2R");
            }
        }

        /// <summary>
        /// Green form, using the high nibble of register 0x35 and bit 2 of register 0x30 (written
        /// as 48).
        /// </summary>
        public byte LowAshColorCastCompensation2G
        {
            get
            {
                return _lowAshColorCastCompensation2G;
            }
            set
            {
                if (_lowAshColorCastCompensation2G == value)
                    return;

                _lowAshColorCastCompensation2G = value;
                List<UCPropertyNotifyModel> regList = new List<UCPropertyNotifyModel>();
                {
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 0x35,
                        RGBType = RGBType.G,
                        StartBitIndex = (7),
                        EndBitIndex = 4,
                        Value = (ushort)(value & 0xf)
                    });
                    regList.Add(new UCPropertyNotifyModel()
                    {
                        Index = 48,
                        RGBType = RGBType.G,
                        StartBitIndex = (2),
                        EndBitIndex = 2,
                        Value = (ushort)((value & 0x10) >> 4)
                    });
                }
                UCPropertyNotify?.Invoke(regList);
                RaisePropertyChanged("LowAshColorCastCompensation2G");
            }
        }
        #endregion
    }
}
