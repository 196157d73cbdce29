/*
 * Turns per-channel chip settings edited in the view model into bit-field writes on the chip's
 * registers, and keeps the bound view in step. Each setter does the same steps in order. It
 * returns if the value is unchanged, stores the value in its backing field, builds a list of
 * UCPropertyNotifyModel entries, raises UCPropertyNotify with that list if anyone subscribes, then
 * raises PropertyChanged. Each entry names a register index, a colour channel, an upper and lower
 * bit bound and the value. Some settings span two bit fields and send both entries in one list.
 * The black-screen energy-saving mode is held both as a per-channel summary and as three separate
 * bits, and each bit setter rebuilds the summary by reading RegisterList back. The current-gain
 * setters copy their value to the other two channels while SynAdjustEnable is on.
 */
using System;
using System.Collections.Generic;
using ChipCommon.Interfaces;
using GalaSoft.MvvmLight;
using Nova.PDLayer.Plugins.ChipCommon;

namespace Chip_ICND3069_ND_Pro.ExtendProperties
{
    public partial class UC_ICND3069_ND_ExtendViewModel : ViewModelBase, IUCPropertyNotify, IChipCurrentGain
    {
        #region 属性

        #region 低灰1.5/2.5先降压补偿开关
        /// <summary>
        /// A five-bit value for the R channel is split across two registers: bits 3..0 go to bits
        /// 3..0 of register 0x32, and bit 4 goes to bit 5 of register 0x30. For 23 (0x17) the two
        /// entries carry 7 and 1; any bits above bit 4 are dropped by the masks.
        /// </summary>
        public byte LowAshTwoLevelCompensation3R
        {
            get => _lowAshTwoLevelCompensation3R;
            set
            {
                // Assigning the current value sends nothing to the chip and raises no change
                // event, so a rewrite of an unchanged value cannot be forced through this setter.
                if (value == _lowAshTwoLevelCompensation3R)
                    return;

                // The field is stored before the event is raised, so a synchronous handler that
                // reads the property back sees the new value.
                _lowAshTwoLevelCompensation3R = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                // In every entry StartBitIndex is the upper bound and EndBitIndex the lower bound
                // of the field, here the low nibble 3..0.
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0x32,
                    RGBType = RGBType.R,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = (ushort)(value & 0x0f),
                });
                // (value & 0x10) >> 4 isolates bit 4 as 0 or 1 for the one-bit field at bit 5.
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0x30,
                    RGBType = RGBType.R,
                    StartBitIndex = 5,
                    EndBitIndex = 5,
                    Value = (ushort)(((value & 0x10) >> 4)),
                });

                // Both halves go out in one call, so a subscriber receives the split value as a
                // single change; with no subscriber the field and the view still update but
                // nothing is written.
                UCPropertyNotify?.Invoke(list);

                // Raised after the register event, so the view is told of the change only once the
                // write request has been made.
                RaisePropertyChanged(() => LowAshTwoLevelCompensation3R);
            }
        }

        /// <summary>
        /// Same split and same registers as the R version, addressed to the G channel.
        /// </summary>
        public byte LowAshTwoLevelCompensation3G
        {
            get => _lowAshTwoLevelCompensation3G;
            set
            {
                if (value == _lowAshTwoLevelCompensation3G)
                    return;

                _lowAshTwoLevelCompensation3G = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0x32,
                    RGBType = RGBType.G,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = (ushort)(value & 0x0f),
                });
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0x30,
                    RGBType = RGBType.G,
                    StartBitIndex = 5,
                    EndBitIndex = 5,
                    Value = (ushort)(((value & 0x10) >> 4)),
                });

                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged(() => LowAshTwoLevelCompensation3G);
            }
        }

        /// <summary>
        /// Same split and same registers as the R version, addressed to the B channel.
        /// </summary>
        public byte LowAshTwoLevelCompensation3B
        {
            get => _lowAshTwoLevelCompensation3B;
            set
            {
                if (value == _lowAshTwoLevelCompensation3B)
                    return;

                _lowAshTwoLevelCompensation3B = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0x32,
                    RGBType = RGBType.B,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = (ushort)(value & 0x0f),
                });
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0x30,
                    RGBType = RGBType.B,
                    StartBitIndex = 5,
                    EndBitIndex = 5,
                    Value = (ushort)(((value & 0x10) >> 4)),
                });

                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged(() => LowAshTwoLevelCompensation3B);
            }
        }
        #endregion

        #region 低灰1.5/2.5缓开延迟
        /// <summary>
        /// Three-bit field, bits 5..3 of register 0x18 for the R channel. The byte is sent
        /// unmasked, and the values that fit the field are 0 to 7.
        /// </summary>
        public byte SlowlyOpenR
        {
            get => _slowlyOpenR;
            set
            {
                if (value == _slowlyOpenR)
                    return;

                _slowlyOpenR = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                // Register 0x18 also carries KneeVoltage in bits 2..1; the distinct bit bounds let
                // both settings share the register without overlapping.
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0x18,
                    RGBType = RGBType.R,
                    StartBitIndex = 5,
                    EndBitIndex = 3,
                    Value = value,
                });

                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged(() => SlowlyOpenR);
            }
        }

        /// <summary>
        /// Same field, bits 5..3 of register 0x18, for the G channel.
        /// </summary>
        public byte SlowlyOpenG
        {
            get => _slowlyOpenG;
            set
            {
                if (value == _slowlyOpenG)
                    return;

                _slowlyOpenG = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0x18,
                    RGBType = RGBType.G,
                    StartBitIndex = 5,
                    EndBitIndex = 3,
                    Value = value,
                });

                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged(() => SlowlyOpenG);
            }
        }

        /// <summary>
        /// Same field, bits 5..3 of register 0x18, for the B channel.
        /// </summary>
        public byte SlowlyOpenB
        {
            get => _slowlyOpenB;
            set
            {
                if (value == _slowlyOpenB)
                    return;

                _slowlyOpenB = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0x18,
                    RGBType = RGBType.B,
                    StartBitIndex = 5,
                    EndBitIndex = 3,
                    Value = value,
                });

                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged(() => SlowlyOpenB);
            }
        }
        #endregion

        #region 缓开使能
        /// <summary>
        /// The bool becomes 1 or 0 in bit 6 of register 0x24 for the R channel.
        /// </summary>
        public bool SlowlyOpenEnableR
        {
            get => _slowlyOpenEnableR;
            set
            {
                if (value == _slowlyOpenEnableR)
                    return;

                _slowlyOpenEnableR = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0x24,
                    RGBType = RGBType.R,
                    StartBitIndex = 6,
                    EndBitIndex = 6,
                    Value = value ? 1 : 0,
                });

                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged(() => SlowlyOpenEnableR);
            }
        }

        /// <summary>
        /// Bit 6 of register 0x24 for the G channel.
        /// </summary>
        public bool SlowlyOpenEnableG
        {
            get => _slowlyOpenEnableG;
            set
            {
                if (value == _slowlyOpenEnableG)
                    return;

                _slowlyOpenEnableG = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0x24,
                    RGBType = RGBType.G,
                    StartBitIndex = 6,
                    EndBitIndex = 6,
                    Value = value ? 1 : 0,
                });

                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged(() => SlowlyOpenEnableG);
            }
        }

        /// <summary>
        /// Bit 6 of register 0x24 for the B channel.
        /// </summary>
        public bool SlowlyOpenEnableB
        {
            get => _slowlyOpenEnableB;
            set
            {
                if (value == _slowlyOpenEnableB)
                    return;

                _slowlyOpenEnableB = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0x24,
                    RGBType = RGBType.B,
                    StartBitIndex = 6,
                    EndBitIndex = 6,
                    Value = value ? 1 : 0,
                });

                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged(() => SlowlyOpenEnableB);
            }
        }
        #endregion

        #region 拐点电压
        /// <summary>
        /// Two-bit field, bits 2..1 of register 0x18 for the R channel, so the values that fit are
        /// 0 to 3.
        /// </summary>
        public byte KneeVoltageR
        {
            get => _kneeVoltageR;
            set
            {
                if (value == _kneeVoltageR)
                    return;

                _kneeVoltageR = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0x18,
                    RGBType = RGBType.R,
                    StartBitIndex = 2,
                    EndBitIndex = 1,
                    Value = value,
                });

                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged(() => KneeVoltageR);
            }
        }

        /// <summary>
        /// Bits 2..1 of register 0x18 for the G channel.
        /// </summary>
        public byte KneeVoltageG
        {
            get => _kneeVoltageG;
            set
            {
                if (value == _kneeVoltageG)
                    return;

                _kneeVoltageG = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0x18,
                    RGBType = RGBType.G,
                    StartBitIndex = 2,
                    EndBitIndex = 1,
                    Value = value,
                });

                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged(() => KneeVoltageG);
            }
        }

        /// <summary>
        /// Bits 2..1 of register 0x18 for the B channel.
        /// </summary>
        public byte KneeVoltageB
        {
            get => _kneeVoltageB;
            set
            {
                if (value == _kneeVoltageB)
                    return;

                _kneeVoltageB = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0x18,
                    RGBType = RGBType.B,
                    StartBitIndex = 2,
                    EndBitIndex = 1,
                    Value = value,
                });

                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged(() => KneeVoltageB);
            }
        }
        #endregion

        #region 测试模式下电流系数使能开关
        /// <summary>
        /// One switch covers all channels. It is kept in _testGainEnR and written with
        /// RGBType.Whole to bit 7 of both register 0x02 and register 0x03.
        /// </summary>
        public bool TestGainEn
        {
            get => _testGainEnR;
            set
            {
                if (value == _testGainEnR)
                    return;

                _testGainEnR = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0x02,
                    RGBType = RGBType.Whole,
                    StartBitIndex = 7,
                    EndBitIndex = 7,
                    Value = value ? 1 : 0,
                });
                // The second register receives the same bit in the same list, so both registers
                // change together.
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0x03,
                    RGBType = RGBType.Whole,
                    StartBitIndex = 7,
                    EndBitIndex = 7,
                    Value = value ? 1 : 0,
                });

                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged(() => TestGainEn);
            }
        }
        #endregion

        #region 电流矫正比例

        /// <summary>
        /// The register gets the view value plus two, in the three-bit field at bits 6..4 of
        /// register 0x50. A view value of 0 becomes 2, and 5 becomes 7, the largest value the field
        /// holds.
        /// </summary>
        public byte ElectricityAmendR
        {
            get => _electricityAmendR;
            set
            {
                if (value == _electricityAmendR)
                    return;

                _electricityAmendR = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                // The offset is applied only to the outgoing entry; the backing field and the
                // getter keep the unshifted view value.
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0x50,
                    RGBType = RGBType.R,
                    StartBitIndex = 6,
                    EndBitIndex = 4,
                    Value = value + 2,
                });

                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged(() => ElectricityAmendR);
            }
        }

        /// <summary>
        /// Same offset and field, bits 6..4 of register 0x50, for the G channel.
        /// </summary>
        public byte ElectricityAmendG
        {
            get => _electricityAmendG;
            set
            {
                if (value == _electricityAmendG)
                    return;

                _electricityAmendG = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0x50,
                    RGBType = RGBType.G,
                    StartBitIndex = 6,
                    EndBitIndex = 4,
                    Value = value + 2,
                });

                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged(() => ElectricityAmendG);
            }
        }

        /// <summary>
        /// Same offset and field, bits 6..4 of register 0x50, for the B channel.
        /// </summary>
        public byte ElectricityAmendB
        {
            get => _electricityAmendB;
            set
            {
                if (value == _electricityAmendB)
                    return;

                _electricityAmendB = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0x50,
                    RGBType = RGBType.B,
                    StartBitIndex = 6,
                    EndBitIndex = 4,
                    Value = value + 2,
                });

                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged(() => ElectricityAmendB);
            }
        }

        #endregion

        #region 黑画面节能模式（3个RGB）

        /// <summary>
        /// Summary mode for R, set through three bits. 0 clears low, mid and high. 2 sets all
        /// three. Any other non-zero value, such as 1, sets low and mid and clears high.
        /// </summary>
        public byte BlackEnergySavingR
        {
            get => _blackEnergySavingR;
            set
            {
                if (value == _blackEnergySavingR)
                    return;

                // The field is set first, but every bit setter that actually runs overwrites it
                // from RegisterList, so the value that remains is the one the registers give back.
                _blackEnergySavingR = value;

                // Each bit setter acts only if its own bit changes. Going from 1 to 2 leaves low
                // and mid untouched and writes only the high bit.
                BlackEnergySavingRLow = (byte)(value == 0 ? 0 : 1);
                BlackEnergySavingRMid = (byte)(value == 0 ? 0 : 1);
                BlackEnergySavingRHigh = (byte)(value == 2 ? 1 : 0);

                // Raised after the bit setters, each of which may already have raised the same
                // notification.
                RaisePropertyChanged(() => BlackEnergySavingR);
            }
        }

        /// <summary>
        /// Low bit of the R summary, bit 4 of register 0x11. After its write it rebuilds the
        /// summary instead of trusting the summary setter.
        /// </summary>
        public byte BlackEnergySavingRLow
        {
            get => _blackEnergySavingRLow;
            set
            {
                if (_blackEnergySavingRLow == value)
                    return;

                _blackEnergySavingRLow = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        RGBType = RGBType.R,
                        Index = 0x11,
                        StartBitIndex = 4,
                        EndBitIndex = 4,
                        Value = value,
                    },
                });
                // (bit 4 + bit 2) / 2 is integer division, so it is 1 only when both bits are set;
                // bit 7 of register 0x19 is added on top. Bits 1,1,1 give 2, bits 1,1,0 give 1,
                // and 1,0,0 gives 0. The values come from RegisterList, not the backing fields, so
                // the new bit counts only if the event handling has updated RegisterList before
                // this line runs.
                _blackEnergySavingR = (byte)(
                    (RegisterList[0x11].R.GetBitsValue(4, 4) + RegisterList[0x11].R.GetBitsValue(2, 2)) / 2 +
                    RegisterList[0x19].R.GetBitsValue(7, 7));

                // Only the summary property is announced; no change notification is raised for
                // BlackEnergySavingRLow itself.
                RaisePropertyChanged(() => BlackEnergySavingR);
            }
        }

        /// <summary>
        /// Mid bit of the R summary, bit 2 of register 0x11, followed by the same rebuild as the
        /// low bit.
        /// </summary>
        public byte BlackEnergySavingRMid
        {
            get => _blackEnergySavingRMid;
            set
            {
                if (_blackEnergySavingRMid == value)
                    return;
                _blackEnergySavingRMid = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        RGBType = RGBType.R,
                        Index = 0x11,
                        StartBitIndex = 2,
                        EndBitIndex = 2,
                        Value = value,
                    },
                });

                // Same read-back formula as in the low-bit setter, so either bit setter leaves the
                // summary consistent with the registers.
                _blackEnergySavingR = (byte)(
                    (RegisterList[0x11].R.GetBitsValue(4, 4) + RegisterList[0x11].R.GetBitsValue(2, 2)) / 2 +
                    RegisterList[0x19].R.GetBitsValue(7, 7));
                RaisePropertyChanged(() => BlackEnergySavingR);
            }
        }

        /// <summary>
        /// High bit of the R summary, bit 7 of register 0x19; it alone separates mode 2 from mode
        /// 1.
        /// </summary>
        public byte BlackEnergySavingRHigh
        {
            get => _blackEnergySavingRHigh;
            set
            {
                if (_blackEnergySavingRHigh == value)
                    return;

                _blackEnergySavingRHigh = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        RGBType = RGBType.R,
                        Index = 0x19,
                        StartBitIndex = 7,
                        EndBitIndex = 7,
                        Value = value,
                    },
                });

                // Bit 7 of 0x19 is the added term of the formula, so setting it raises the summary
                // by one when low and mid are both set.
                _blackEnergySavingR = (byte)(
                    (RegisterList[0x11].R.GetBitsValue(4, 4) + RegisterList[0x11].R.GetBitsValue(2, 2)) / 2 +
                    RegisterList[0x19].R.GetBitsValue(7, 7));
                RaisePropertyChanged(() => BlackEnergySavingR);
            }
        }

        /// <summary>
        /// G summary with the same mode-to-bit mapping as R: 0 gives 0,0,0, 2 gives 1,1,1, and
        /// other non-zero values give 1,1,0.
        /// </summary>
        public byte BlackEnergySavingG
        {
            get => _blackEnergySavingG;
            set
            {
                if (value == _blackEnergySavingG)
                    return;

                _blackEnergySavingG = value;

                BlackEnergySavingGLow = (byte)(value == 0 ? 0 : 1);
                BlackEnergySavingGMid = (byte)(value == 0 ? 0 : 1);
                BlackEnergySavingGHigh = (byte)(value == 2 ? 1 : 0);
                RaisePropertyChanged(() => BlackEnergySavingG);
            }
        }

        /// <summary>
        /// Bit 4 of register 0x11 for the G channel, followed by the read-back rebuild of the G
        /// summary.
        /// </summary>
        public byte BlackEnergySavingGLow
        {
            get => _blackEnergySavingGLow;
            set
            {
                if (_blackEnergySavingGLow == value)
                    return;

                _blackEnergySavingGLow = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        RGBType = RGBType.G,
                        Index = 0x11,
                        StartBitIndex = 4,
                        EndBitIndex = 4,
                        Value = value,
                    },
                });

                // Reads the G lanes of registers 0x11 and 0x19 with the same formula as the R
                // channel.
                _blackEnergySavingG = (byte)(
                    (RegisterList[0x11].G.GetBitsValue(4, 4) + RegisterList[0x11].G.GetBitsValue(2, 2)) / 2 +
                    RegisterList[0x19].G.GetBitsValue(7, 7));
                RaisePropertyChanged(() => BlackEnergySavingG);
            }
        }

        /// <summary>
        /// Bit 2 of register 0x11 for the G channel, followed by the same rebuild.
        /// </summary>
        public byte BlackEnergySavingGMid
        {
            get => _blackEnergySavingGMid;
            set
            {
                if (_blackEnergySavingGMid == value)
                    return;
                _blackEnergySavingGMid = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        RGBType = RGBType.G,
                        Index = 0x11,
                        StartBitIndex = 2,
                        EndBitIndex = 2,
                        Value = value,
                    },
                });
                _blackEnergySavingG = (byte)(
                    (RegisterList[0x11].G.GetBitsValue(4, 4) + RegisterList[0x11].G.GetBitsValue(2, 2)) / 2 +
                    RegisterList[0x19].G.GetBitsValue(7, 7));
                RaisePropertyChanged(() => BlackEnergySavingG);
            }
        }

        /// <summary>
        /// Bit 7 of register 0x19 for the G channel, followed by the same rebuild.
        /// </summary>
        public byte BlackEnergySavingGHigh
        {
            get => _blackEnergySavingGHigh;
            set
            {
                if (_blackEnergySavingGHigh == value)
                    return;
                _blackEnergySavingGHigh = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        RGBType = RGBType.G,
                        Index = 0x19,
                        StartBitIndex = 7,
                        EndBitIndex = 7,
                        Value = value,
                    },
                });
                _blackEnergySavingG = (byte)(
                    (RegisterList[0x11].G.GetBitsValue(4, 4) + RegisterList[0x11].G.GetBitsValue(2, 2)) / 2 +
                    RegisterList[0x19].G.GetBitsValue(7, 7));
                RaisePropertyChanged(() => BlackEnergySavingG);
            }
        }

        /// <summary>
        /// B summary with the same mode-to-bit mapping as R and G.
        /// </summary>
        public byte BlackEnergySavingB
        {
            get => _blackEnergySavingB;
            set
            {
                if (value == _blackEnergySavingB)
                    return;

                _blackEnergySavingB = value;
                BlackEnergySavingBLow = (byte)(value == 0 ? 0 : 1);
                BlackEnergySavingBMid = (byte)(value == 0 ? 0 : 1);
                BlackEnergySavingBHigh = (byte)(value == 2 ? 1 : 0);
                RaisePropertyChanged(() => BlackEnergySavingB);
            }
        }

        /// <summary>
        /// Bit 4 of register 0x11 for the B channel, followed by the read-back rebuild of the B
        /// summary.
        /// </summary>
        public byte BlackEnergySavingBLow
        {
            get => _blackEnergySavingBLow;
            set
            {
                if (_blackEnergySavingBLow == value)
                    return;

                _blackEnergySavingBLow = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        RGBType = RGBType.B,
                        Index = 0x11,
                        StartBitIndex = 4,
                        EndBitIndex = 4,
                        Value = value,
                    },
                });
                // Reads the B lanes of registers 0x11 and 0x19 with the same formula as the other
                // channels.
                _blackEnergySavingB = (byte)(
                    (RegisterList[0x11].B.GetBitsValue(4, 4) + RegisterList[0x11].B.GetBitsValue(2, 2)) / 2 +
                    RegisterList[0x19].B.GetBitsValue(7, 7));
                RaisePropertyChanged(() => BlackEnergySavingB);
            }
        }

        /// <summary>
        /// Bit 2 of register 0x11 for the B channel, followed by the same rebuild.
        /// </summary>
        public byte BlackEnergySavingBMid
        {
            get => _blackEnergySavingBMid;
            set
            {
                if (_blackEnergySavingBMid == value)
                    return;
                _blackEnergySavingBMid = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        RGBType = RGBType.B,
                        Index = 0x11,
                        StartBitIndex = 2,
                        EndBitIndex = 2,
                        Value = value,
                    },
                });
                _blackEnergySavingB = (byte)(
                    (RegisterList[0x11].B.GetBitsValue(4, 4) + RegisterList[0x11].B.GetBitsValue(2, 2)) / 2 +
                    RegisterList[0x19].B.GetBitsValue(7, 7));
                RaisePropertyChanged(() => BlackEnergySavingB);
            }
        }

        /// <summary>
        /// Bit 7 of register 0x19 for the B channel, followed by the same rebuild.
        /// </summary>
        public byte BlackEnergySavingBHigh
        {
            get => _blackEnergySavingBHigh;
            set
            {
                if (_blackEnergySavingBHigh == value)
                    return;
                _blackEnergySavingBHigh = value;

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        RGBType = RGBType.B,
                        Index = 0x19,
                        StartBitIndex = 7,
                        EndBitIndex = 7,
                        Value = value,
                    },
                });
                _blackEnergySavingB = (byte)(
                    (RegisterList[0x11].B.GetBitsValue(4, 4) + RegisterList[0x11].B.GetBitsValue(2, 2)) / 2 +
                    RegisterList[0x19].B.GetBitsValue(7, 7));
                RaisePropertyChanged(() => BlackEnergySavingB);
            }
        }
        #endregion

        #region 内部高刷新率模式
        /// <summary>
        /// One mode for all channels, kept in _highRefreshModeR. The value is used directly as the
        /// index into reverseMapping0x10 and reverseMapping0x17, whose results go to bits 2..0 of
        /// register 0x0E and bit 7 of register 0x13.
        /// </summary>
        public byte HighRefreshMode
        {
            get => _highRefreshModeR;
            set
            {
                if (value == _highRefreshModeR)
                    return;

                // The field is stored before either table lookup runs.
                _highRefreshModeR = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                // Three-bit field of register 0x0E, written with RGBType.Whole so it applies to
                // the whole register rather than one colour.
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0x0E,
                    RGBType = RGBType.Whole,
                    StartBitIndex = 2,
                    EndBitIndex = 0,
                    Value = reverseMapping0x10[value],
                });
                // The second lookup feeds a single bit, and both entries go out in one list.
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0x13,
                    RGBType = RGBType.Whole,
                    StartBitIndex = 7,
                    EndBitIndex = 7,
                    Value = reverseMapping0x17[value],
                });

                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged(() => HighRefreshMode);
            }
        }
        #endregion

        #region 电流系数
        /// <summary>
        /// Full byte, bits 7..0 of register 0x23, written as the view value plus one. A view value
        /// of 0 becomes 1, and 254 becomes 255.
        /// </summary>
        public ushort RCurrentGain
        {
            get => _rCurrentGain;
            set
            {
                if (value == _rCurrentGain)
                    return;

                _rCurrentGain = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0x23,
                    RGBType = RGBType.R,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = value + 1,
                });

                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged(() => RCurrentGain);

                // While sync is on, the value spreads to the other channels. The equality guards
                // end the recursion: setting R to 5 sets G to 5, and G's own copy back to R is a
                // no-op; G then sets B to 5, and B's copies to R and G are no-ops; R's own copy to
                // B then finds B already at 5.
                if (SynAdjustEnable)
                {
                    GCurrentGain = value;
                    BCurrentGain = value;
                }
            }
        }

        /// <summary>
        /// Same register and +1 offset as the R gain, addressed to the G channel.
        /// </summary>
        public ushort GCurrentGain
        {
            get => _gCurrentGain;
            set
            {
                if (value == _gCurrentGain)
                    return;

                _gCurrentGain = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0x23,
                    RGBType = RGBType.G,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = value + 1,
                });

                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged(() => GCurrentGain);

                // The same spread as in the R setter, starting from G; the equality guards stop
                // the cycle.
                if (SynAdjustEnable)
                {
                    RCurrentGain = value;
                    BCurrentGain = value;
                }
            }
        }

        /// <summary>
        /// Same register and +1 offset as the R gain, addressed to the B channel.
        /// </summary>
        public ushort BCurrentGain
        {
            get => _bCurrentGain;
            set
            {
                if (value == _bCurrentGain)
                    return;

                _bCurrentGain = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0x23,
                    RGBType = RGBType.B,
                    StartBitIndex = 7,
                    EndBitIndex = 0,
                    Value = value + 1,
                });

                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged(() => BCurrentGain);

                // The same spread as in the R setter, starting from B; the equality guards stop
                // the cycle.
                if (SynAdjustEnable)
                {
                    RCurrentGain = value;
                    GCurrentGain = value;
                }
            }
        }

        #endregion

        #region UI


        /// <summary>
        /// RGB各项同步选中
        /// </summary>
        public bool SynAdjustEnable
        {
            get => synAdjustEnable;
            set
            {
                if (value == synAdjustEnable)
                    return;

                // Turning sync on changes no gain by itself; channels that already differ stay
                // different until one of the gain setters runs.
                synAdjustEnable = value;

                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                // The flag travels through the same event as register writes, marked with
                // RGBType.SynEnable at index 0 and bit 0, so subscribers are told of the mode
                // change.
                list.Add(new UCPropertyNotifyModel()
                {
                    Index = 0,
                    RGBType = RGBType.SynEnable,
                    StartBitIndex = 0,
                    EndBitIndex = 0,
                    Value = value ? 1 : 0,
                });

                UCPropertyNotify?.Invoke(list);

                // Raised after the event, in the same order as every other setter in this class.
                RaisePropertyChanged(() => SynAdjustEnable);
            }
        }
        #endregion

        #endregion
    }
}
