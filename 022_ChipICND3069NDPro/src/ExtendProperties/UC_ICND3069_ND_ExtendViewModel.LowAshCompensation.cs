/*
 * Holds per-channel low-ash compensation settings for the R, G and B channels and turns each
 * change into register bit-field writes. Every setter follows the same order: skip an unchanged
 * value, store the byte, build a list of UCPropertyNotifyModel entries (register Index, RGBType
 * channel, a bit range from StartBitIndex down to EndBitIndex, and the field value), hand the list
 * to UCPropertyNotify, then raise PropertyChanged for bindings. Two layouts appear. In the split
 * form, a 5-bit value puts its low nibble in one register and its bit 4 in a single bit of
 * register 0x30. In the whole form, the byte goes unchanged into bits 4..0 of one register. The
 * setters do no range checking.
 */
using ChipCommon.Interfaces;
using GalaSoft.MvvmLight;
using System;
using System.Collections.Generic;

namespace Chip_ICND3069_ND_Pro.ExtendProperties
{
    public partial class UC_ICND3069_ND_ExtendViewModel : ViewModelBase, IUCPropertyNotify,IChipCurrentGain
    {
        /// <summary>
        /// Blue-channel value in the split form. Bits 3..0 go to the upper nibble of register 0x35,
        /// and bit 4 goes to bit 2 of register 0x30.
        /// </summary>
        public byte LowAshColorCastCompensation2B
        {
            get
            {
                return _lowAshColorCastCompensation2B;
            }

            set
            {
                // Equality guard. Assigning the value already held sends nothing through
                // UCPropertyNotify and raises no PropertyChanged, so a binding that writes back
                // the same value causes no repeated register writes.
                if (value == _lowAshColorCastCompensation2B)
                {
                    return;
                }

                // The field is stored before any notification. A handler of UCPropertyNotify or
                // PropertyChanged that reads this property back therefore already sees the new
                // value.
                _lowAshColorCastCompensation2B = value;
                // A new list is built for each assignment. Both entries go out in one invoke, so
                // the receiver gets the low nibble and the high bit of the same value together.
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();

                // StartBitIndex is the higher bit and EndBitIndex the lower, so 7..4 is the upper
                // nibble of register 0x35. For a value of 23 (0x17), 0x17 & 0xF gives 7 here.
                list.Add(new UCPropertyNotifyModel { Index = 0x35, RGBType = RGBType.B, StartBitIndex = 7, EndBitIndex = 4, Value = (ushort)(value & 0xF) });

                // Bit 4 is isolated and shifted down to 0 or 1. For 23, (0x17 & 0x10) >> 4 gives
                // 1, which lands in bit 2 of register 0x30. Bits 5..7 are dropped by both masks,
                // so 0x37 and 0x17 send identical writes even though the stored byte differs.
                list.Add(new UCPropertyNotifyModel { Index = 0x30, RGBType = RGBType.B, StartBitIndex = 2, EndBitIndex = 2, Value = (ushort)((value & 0x10) >> 4) });
                // The null-conditional call means that with no subscriber only the register writes
                // are skipped. The field is still updated and PropertyChanged is still raised.
                UCPropertyNotify?.Invoke(list);
                // PropertyChanged is raised only after the register list has been handed off, so
                // the UI update follows the hardware notification.
                RaisePropertyChanged(nameof(LowAshColorCastCompensation2B));
            }
        }

        /// <summary>
        /// Red channel, split form. The low nibble goes to bits 3..0 of register 0x36, and bit 4
        /// goes to bit 1 of register 0x30. The G and B variants use the same register and bits,
        /// told apart only by RGBType.
        /// </summary>
        public byte LowAshColorCastCompensation3R
        {
            get
            {
                return _lowAshColorCastCompensation3R;
            }

            set
            {
                if (value == _lowAshColorCastCompensation3R)
                {
                    return;
                }

                _lowAshColorCastCompensation3R = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();

                // The lower nibble of register 0x36 holds compensation 3, and the upper nibble
                // holds compensation 4 further down. For 0x1A, 0xA is written here.
                list.Add(new UCPropertyNotifyModel { Index = 0x36, RGBType = RGBType.R, StartBitIndex = 3, EndBitIndex = 0, Value = (ushort)(value & 0xF) });

                // For 0x1A, bit 4 is 1, so bit 1 of register 0x30 is set. For any value below 16
                // it is cleared.
                list.Add(new UCPropertyNotifyModel { Index = 0x30, RGBType = RGBType.R, StartBitIndex = 1, EndBitIndex = 1, Value = (ushort)((value & 0x10) >> 4) });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(nameof(LowAshColorCastCompensation3R));
            }
        }

        /// <summary>
        /// Green counterpart of LowAshColorCastCompensation3R. It has the same register 0x36 bits
        /// 3..0 and register 0x30 bit 1, and differs only in RGBType.G.
        /// </summary>
        public byte LowAshColorCastCompensation3G
        {
            get
            {
                return _lowAshColorCastCompensation3G;
            }

            set
            {
                if (value == _lowAshColorCastCompensation3G)
                {
                    return;
                }

                _lowAshColorCastCompensation3G = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();

                // Only the low four bits of the value reach register 0x36. For 0x0F this writes 15
                // and leaves the companion bit in register 0x30 at 0.
                list.Add(new UCPropertyNotifyModel { Index = 0x36, RGBType = RGBType.G, StartBitIndex = 3, EndBitIndex = 0, Value = (ushort)(value & 0xF) });

                list.Add(new UCPropertyNotifyModel { Index = 0x30, RGBType = RGBType.G, StartBitIndex = 1, EndBitIndex = 1, Value = (ushort)((value & 0x10) >> 4) });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(nameof(LowAshColorCastCompensation3G));
            }
        }

        /// <summary>
        /// Blue counterpart of compensation 3. It has the same bit placement as the R and G setters
        /// above it.
        /// </summary>
        public byte LowAshColorCastCompensation3B
        {
            get
            {
                return _lowAshColorCastCompensation3B;
            }

            set
            {
                if (value == _lowAshColorCastCompensation3B)
                {
                    return;
                }

                _lowAshColorCastCompensation3B = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();

                list.Add(new UCPropertyNotifyModel { Index = 0x36, RGBType = RGBType.B, StartBitIndex = 3, EndBitIndex = 0, Value = (ushort)(value & 0xF) });

                // A value of 16 (0x10) writes 0 to the nibble and 1 to bit 1 of register 0x30.
                // This shows that the two entries together carry the full 5-bit value.
                list.Add(new UCPropertyNotifyModel { Index = 0x30, RGBType = RGBType.B, StartBitIndex = 1, EndBitIndex = 1, Value = (ushort)((value & 0x10) >> 4) });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(nameof(LowAshColorCastCompensation3B));
            }
        }


        /// <summary>
        /// Red channel, compensation 4, split form. The low nibble goes to the upper half of
        /// register 0x36, which it shares with compensation 3, and bit 4 goes to bit 0 of register
        /// 0x30.
        /// </summary>
        public byte LowAshColorCastCompensation4R
        {
            get
            {
                return _lowAshColorCastCompensation4R;
            }

            set
            {
                if (value == _lowAshColorCastCompensation4R)
                {
                    return;
                }

                _lowAshColorCastCompensation4R = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();

                // For a value of 9, this writes 9 to bits 7..4 of register 0x36. Bits 3..0 of that
                // register belong to LowAshColorCastCompensation3R and are addressed by its own
                // entry.
                list.Add(new UCPropertyNotifyModel { Index = 0x36, RGBType = RGBType.R, StartBitIndex = 7, EndBitIndex = 4, Value = (ushort)(value & 0xF) });

                // For 9, bit 4 is 0, so bit 0 of register 0x30 is written as 0.
                list.Add(new UCPropertyNotifyModel { Index = 0x30, RGBType = RGBType.R, StartBitIndex = 0, EndBitIndex = 0, Value = (ushort)((value & 0x10) >> 4) });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(nameof(LowAshColorCastCompensation4R));
            }
        }

        /// <summary>
        /// Green version of compensation 4. It uses register 0x36 bits 7..4 and register 0x30 bit
        /// 0.
        /// </summary>
        public byte LowAshColorCastCompensation4G
        {
            get
            {
                return _lowAshColorCastCompensation4G;
            }

            set
            {
                if (value == _lowAshColorCastCompensation4G)
                {
                    return;
                }

                _lowAshColorCastCompensation4G = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();

                list.Add(new UCPropertyNotifyModel { Index = 0x36, RGBType = RGBType.G, StartBitIndex = 7, EndBitIndex = 4, Value = (ushort)(value & 0xF) });

                list.Add(new UCPropertyNotifyModel { Index = 0x30, RGBType = RGBType.G, StartBitIndex = 0, EndBitIndex = 0, Value = (ushort)((value & 0x10) >> 4) });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(nameof(LowAshColorCastCompensation4G));
            }
        }

        /// <summary>
        /// Blue version of compensation 4. It uses the same bit positions as the red and green
        /// setters.
        /// </summary>
        public byte LowAshColorCastCompensation4B
        {
            get
            {
                return _lowAshColorCastCompensation4B;
            }

            set
            {
                if (value == _lowAshColorCastCompensation4B)
                {
                    return;
                }

                _lowAshColorCastCompensation4B = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();

                // For 0x1F, the nibble entry carries 15 and the companion entry below carries 1.
                // This is the largest value the split form can express.
                list.Add(new UCPropertyNotifyModel { Index = 0x36, RGBType = RGBType.B, StartBitIndex = 7, EndBitIndex = 4, Value = (ushort)(value & 0xF) });

                list.Add(new UCPropertyNotifyModel { Index = 0x30, RGBType = RGBType.B, StartBitIndex = 0, EndBitIndex = 0, Value = (ushort)((value & 0x10) >> 4) });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(nameof(LowAshColorCastCompensation4B));
            }
        }

        /// <summary>
        /// Compensation 5 uses the whole form. The byte is sent as one entry covering bits 4..0 of
        /// register 0x37, with no split and no companion bit in register 0x30.
        /// </summary>
        public byte LowAshColorCastCompensation5R
        {
            get
            {
                return _lowAshColorCastCompensation5R;
            }

            set
            {
                if (value == _lowAshColorCastCompensation5R)
                {
                    return;
                }

                _lowAshColorCastCompensation5R = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();

                // The value is not masked. The five bit positions 4..0 hold 0..31, so callers are
                // expected to keep the value in that range. A value of 31 (0x1F) fills the field.
                list.Add(new UCPropertyNotifyModel { Index = 0x37, RGBType = RGBType.R, StartBitIndex = 4, EndBitIndex = 0, Value = (ushort)(value) });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(nameof(LowAshColorCastCompensation5R));
            }
        }

        /// <summary>
        /// Green channel of compensation 5. It is a single entry for register 0x37 bits 4..0.
        /// </summary>
        public byte LowAshColorCastCompensation5G
        {
            get
            {
                return _lowAshColorCastCompensation5G;
            }

            set
            {
                if (value == _lowAshColorCastCompensation5G)
                {
                    return;
                }

                _lowAshColorCastCompensation5G = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();

                // A value of 12 is passed through as 12. It is written exactly as stored, because
                // this layout applies no shift or mask.
                list.Add(new UCPropertyNotifyModel { Index = 0x37, RGBType = RGBType.G, StartBitIndex = 4, EndBitIndex = 0, Value = (ushort)(value) });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(nameof(LowAshColorCastCompensation5G));
            }
        }

        /// <summary>
        /// Blue channel of compensation 5. It is the same single-field write to register 0x37.
        /// </summary>
        public byte LowAshColorCastCompensation5B
        {
            get
            {
                return _lowAshColorCastCompensation5B;
            }

            set
            {
                if (value == _lowAshColorCastCompensation5B)
                {
                    return;
                }

                _lowAshColorCastCompensation5B = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();

                list.Add(new UCPropertyNotifyModel { Index = 0x37, RGBType = RGBType.B, StartBitIndex = 4, EndBitIndex = 0, Value = (ushort)(value) });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(nameof(LowAshColorCastCompensation5B));
            }
        }

        /// <summary>
        /// Compensations 6 through 10 all use the whole form. Each one targets its own register,
        /// 0x49, 0x4A, 0x4B, 0x4C and 0x4D in order, at bits 4..0.
        /// </summary>
        public byte LowAshColorCastCompensation6R
        {
            get
            {
                return _lowAshColorCastCompensation6R;
            }

            set
            {
                if (value == _lowAshColorCastCompensation6R)
                {
                    return;
                }

                _lowAshColorCastCompensation6R = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();

                // A single list entry means one invoke per change. For a value of 5, the receiver
                // gets Index 0x49, channel R, bits 4..0, Value 5.
                list.Add(new UCPropertyNotifyModel { Index = 0x49, RGBType = RGBType.R, StartBitIndex = 4, EndBitIndex = 0, Value = (ushort)(value) });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(nameof(LowAshColorCastCompensation6R));
            }
        }

        /// <summary>
        /// Green channel of compensation 6. It is a single write to register 0x49 bits 4..0.
        /// </summary>
        public byte LowAshColorCastCompensation6G
        {
            get
            {
                return _lowAshColorCastCompensation6G;
            }

            set
            {
                if (value == _lowAshColorCastCompensation6G)
                {
                    return;
                }

                _lowAshColorCastCompensation6G = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();

                list.Add(new UCPropertyNotifyModel { Index = 0x49, RGBType = RGBType.G,  StartBitIndex = 4, EndBitIndex = 0,  Value = (ushort)(value) });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(nameof(LowAshColorCastCompensation6G));
            }
        }

        /// <summary>
        /// Blue channel of compensation 6. It has the same layout as its R and G siblings.
        /// </summary>
        public byte LowAshColorCastCompensation6B
        {
            get
            {
                return _lowAshColorCastCompensation6B;
            }

            set
            {
                if (value == _lowAshColorCastCompensation6B)
                {
                    return;
                }

                _lowAshColorCastCompensation6B = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();

                list.Add(new UCPropertyNotifyModel { Index = 0x49, RGBType = RGBType.B, StartBitIndex = 4, EndBitIndex = 0, Value = (ushort)(value) });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(nameof(LowAshColorCastCompensation6B));
            }
        }

        /// <summary>
        /// Compensation 7, red. It is a whole-value write to register 0x4A bits 4..0.
        /// </summary>
        public byte LowAshColorCastCompensation7R
        {
            get
            {
                return _lowAshColorCastCompensation7R;
            }

            set
            {
                if (value == _lowAshColorCastCompensation7R)
                {
                    return;
                }

                _lowAshColorCastCompensation7R = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();

                // No companion bit exists for this layout. Bit 4 of the value is carried inside
                // the same five-bit field instead of in register 0x30.
                list.Add(new UCPropertyNotifyModel { Index = 0x4A, RGBType = RGBType.R, StartBitIndex = 4, EndBitIndex = 0, Value = (ushort)(value) });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(nameof(LowAshColorCastCompensation7R));
            }
        }

        /// <summary>
        /// Green channel of compensation 7, at register 0x4A.
        /// </summary>
        public byte LowAshColorCastCompensation7G
        {
            get
            {
                return _lowAshColorCastCompensation7G;
            }

            set
            {
                if (value == _lowAshColorCastCompensation7G)
                {
                    return;
                }

                _lowAshColorCastCompensation7G = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();

                list.Add(new UCPropertyNotifyModel { Index = 0x4A, RGBType = RGBType.G,  StartBitIndex = 4, EndBitIndex = 0,  Value = (ushort)(value) });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(nameof(LowAshColorCastCompensation7G));
            }
        }

        /// <summary>
        /// Blue channel of compensation 7, at register 0x4A.
        /// </summary>
        public byte LowAshColorCastCompensation7B
        {
            get
            {
                return _lowAshColorCastCompensation7B;
            }

            set
            {
                if (value == _lowAshColorCastCompensation7B)
                {
                    return;
                }

                _lowAshColorCastCompensation7B = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();

                list.Add(new UCPropertyNotifyModel { Index = 0x4A, RGBType = RGBType.B, StartBitIndex = 4, EndBitIndex = 0, Value = (ushort)(value) });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(nameof(LowAshColorCastCompensation7B));
            }
        }

        /// <summary>
        /// Compensation 8, red. It is a whole-value write to register 0x4B bits 4..0.
        /// </summary>
        public byte LowAshColorCastCompensation8R
        {
            get
            {
                return _lowAshColorCastCompensation8R;
            }

            set
            {
                if (value == _lowAshColorCastCompensation8R)
                {
                    return;
                }

                _lowAshColorCastCompensation8R = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();

                // For a value of 20, the entry carries 20, or 0b10100, across bits 4..0 of
                // register 0x4B.
                list.Add(new UCPropertyNotifyModel { Index = 0x4B, RGBType = RGBType.R, StartBitIndex = 4, EndBitIndex = 0, Value = (ushort)(value) });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(nameof(LowAshColorCastCompensation8R));
            }
        }

        /// <summary>
        /// Green channel of compensation 8, at register 0x4B.
        /// </summary>
        public byte LowAshColorCastCompensation8G
        {
            get
            {
                return _lowAshColorCastCompensation8G;
            }

            set
            {
                if (value == _lowAshColorCastCompensation8G)
                {
                    return;
                }

                _lowAshColorCastCompensation8G = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();

                list.Add(new UCPropertyNotifyModel { Index = 0x4B, RGBType = RGBType.G,  StartBitIndex = 4, EndBitIndex = 0,  Value = (ushort)(value) });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(nameof(LowAshColorCastCompensation8G));
            }
        }

        /// <summary>
        /// Blue channel of compensation 8, at register 0x4B.
        /// </summary>
        public byte LowAshColorCastCompensation8B
        {
            get
            {
                return _lowAshColorCastCompensation8B;
            }

            set
            {
                if (value == _lowAshColorCastCompensation8B)
                {
                    return;
                }

                _lowAshColorCastCompensation8B = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();

                list.Add(new UCPropertyNotifyModel { Index = 0x4B, RGBType = RGBType.B, StartBitIndex = 4, EndBitIndex = 0, Value = (ushort)(value) });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(nameof(LowAshColorCastCompensation8B));
            }
        }

        /// <summary>
        /// Compensation 9, red. It is a whole-value write to register 0x4C bits 4..0.
        /// </summary>
        public byte LowAshColorCastCompensation9R
        {
            get
            {
                return _lowAshColorCastCompensation9R;
            }

            set
            {
                if (value == _lowAshColorCastCompensation9R)
                {
                    return;
                }

                _lowAshColorCastCompensation9R = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();

                list.Add(new UCPropertyNotifyModel { Index = 0x4c, RGBType = RGBType.R, StartBitIndex = 4, EndBitIndex = 0, Value = (ushort)(value) });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(nameof(LowAshColorCastCompensation9R));
            }
        }

        /// <summary>
        /// Green channel of compensation 9, at register 0x4C.
        /// </summary>
        public byte LowAshColorCastCompensation9G
        {
            get
            {
                return _lowAshColorCastCompensation9G;
            }

            set
            {
                if (value == _lowAshColorCastCompensation9G)
                {
                    return;
                }

                _lowAshColorCastCompensation9G = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();

                list.Add(new UCPropertyNotifyModel { Index = 0x4c, RGBType = RGBType.G,  StartBitIndex = 4, EndBitIndex = 0,  Value = (ushort)(value) });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(nameof(LowAshColorCastCompensation9G));
            }
        }

        /// <summary>
        /// Blue channel of compensation 9, at register 0x4C.
        /// </summary>
        public byte LowAshColorCastCompensation9B
        {
            get
            {
                return _lowAshColorCastCompensation9B;
            }

            set
            {
                if (value == _lowAshColorCastCompensation9B)
                {
                    return;
                }

                _lowAshColorCastCompensation9B = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();

                list.Add(new UCPropertyNotifyModel { Index = 0x4c, RGBType = RGBType.B, StartBitIndex = 4, EndBitIndex = 0, Value = (ushort)(value) });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(nameof(LowAshColorCastCompensation9B));
            }
        }

        /// <summary>
        /// Compensation 10, red. It is the last of the whole-value group and writes to register
        /// 0x4D bits 4..0.
        /// </summary>
        public byte LowAshColorCastCompensation10R
        {
            get
            {
                return _lowAshColorCastCompensation10R;
            }

            set
            {
                if (value == _lowAshColorCastCompensation10R)
                {
                    return;
                }

                _lowAshColorCastCompensation10R = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();

                // Zero is a valid value. Setting 0 from a nonzero value sends Value 0 for the
                // field and is not skipped.
                list.Add(new UCPropertyNotifyModel { Index = 0x4d, RGBType = RGBType.R, StartBitIndex = 4, EndBitIndex = 0, Value = (ushort)(value) });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(nameof(LowAshColorCastCompensation10R));
            }
        }

        /// <summary>
        /// Green channel of compensation 10, at register 0x4D.
        /// </summary>
        public byte LowAshColorCastCompensation10G
        {
            get
            {
                return _lowAshColorCastCompensation10G;
            }

            set
            {
                if (value == _lowAshColorCastCompensation10G)
                {
                    return;
                }

                _lowAshColorCastCompensation10G = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();

                list.Add(new UCPropertyNotifyModel { Index = 0x4d, RGBType = RGBType.G,  StartBitIndex = 4, EndBitIndex = 0,  Value = (ushort)(value) });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(nameof(LowAshColorCastCompensation10G));
            }
        }

        /// <summary>
        /// Blue channel of compensation 10, at register 0x4D.
        /// </summary>
        public byte LowAshColorCastCompensation10B
        {
            get
            {
                return _lowAshColorCastCompensation10B;
            }

            set
            {
                if (value == _lowAshColorCastCompensation10B)
                {
                    return;
                }

                _lowAshColorCastCompensation10B = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();

                list.Add(new UCPropertyNotifyModel { Index = 0x4d, RGBType = RGBType.B, StartBitIndex = 4, EndBitIndex = 0, Value = (ushort)(value) });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(nameof(LowAshColorCastCompensation10B));
            }
        }

        /// <summary>
        /// Two-level compensation 1, red, uses the split form again. The low nibble goes to bits
        /// 3..0 of register 0x31, and bit 4 goes to bit 7 of register 0x30.
        /// </summary>
        public byte LowAshTwoLevelCompensation1R
        {
            get
            {
                return _lowAshTwoLevelCompensation1R;
            }

            set
            {
                if (value == _lowAshTwoLevelCompensation1R)
                {
                    return;
                }

                _lowAshTwoLevelCompensation1R = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();

                // For a value of 0x13 (19), 0x13 & 0xF gives 3, written to the lower nibble of
                // register 0x31.
                list.Add(new UCPropertyNotifyModel { Index = 0x31, RGBType = RGBType.R, StartBitIndex = 3, EndBitIndex = 0, Value = (ushort)(value & 0xF) });

                // For 19, bit 4 is 1, so bit 7 of register 0x30 is set.
                list.Add(new UCPropertyNotifyModel { Index = 0x30, RGBType = RGBType.R, StartBitIndex = 7, EndBitIndex = 7, Value = (ushort)((value & 0x10) >> 4) });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(nameof(LowAshTwoLevelCompensation1R));
            }
        }

        /// <summary>
        /// Green channel of two-level compensation 1. It uses register 0x31 bits 3..0 and register
        /// 0x30 bit 7.
        /// </summary>
        public byte LowAshTwoLevelCompensation1G
        {
            get
            {
                return _lowAshTwoLevelCompensation1G;
            }

            set
            {
                if (value == _lowAshTwoLevelCompensation1G)
                {
                    return;
                }

                _lowAshTwoLevelCompensation1G = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();

                list.Add(new UCPropertyNotifyModel { Index = 0x31, RGBType = RGBType.G, StartBitIndex = 3, EndBitIndex = 0, Value = (ushort)(value & 0xF) });

                list.Add(new UCPropertyNotifyModel { Index = 0x30, RGBType = RGBType.G, StartBitIndex = 7, EndBitIndex = 7, Value = (ushort)((value & 0x10) >> 4) });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(nameof(LowAshTwoLevelCompensation1G));
            }
        }

        /// <summary>
        /// Blue channel of two-level compensation 1. It has the same bit positions as red and
        /// green.
        /// </summary>
        public byte LowAshTwoLevelCompensation1B
        {
            get
            {
                return _lowAshTwoLevelCompensation1B;
            }

            set
            {
                if (value == _lowAshTwoLevelCompensation1B)
                {
                    return;
                }

                _lowAshTwoLevelCompensation1B = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();

                list.Add(new UCPropertyNotifyModel { Index = 0x31, RGBType = RGBType.B, StartBitIndex = 3, EndBitIndex = 0, Value = (ushort)(value & 0xF) });

                list.Add(new UCPropertyNotifyModel { Index = 0x30, RGBType = RGBType.B, StartBitIndex = 7, EndBitIndex = 7, Value = (ushort)((value & 0x10) >> 4) });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(nameof(LowAshTwoLevelCompensation1B));
            }
        }

        /// <summary>
        /// Two-level compensation 2, red. The low nibble fills the upper half of register 0x31,
        /// shared with two-level compensation 1, and bit 4 goes to bit 6 of register 0x30. Across
        /// these setters, register 0x30 takes bits 7, 6, 2, 1 and 0 for each channel.
        /// </summary>
        public byte LowAshTwoLevelCompensation2R
        {
            get
            {
                return _lowAshTwoLevelCompensation2R;
            }

            set
            {
                if (value == _lowAshTwoLevelCompensation2R)
                {
                    return;
                }

                _lowAshTwoLevelCompensation2R = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();

                // For 0x1C, this writes 0xC to bits 7..4 of register 0x31.
                list.Add(new UCPropertyNotifyModel { Index = 0x31, RGBType = RGBType.R, StartBitIndex = 7, EndBitIndex = 4, Value = (ushort)(value & 0xF) });

                // For 0x1C, the high bit is 1 and lands in bit 6 of register 0x30, next to bit 7
                // used by two-level compensation 1.
                list.Add(new UCPropertyNotifyModel { Index = 0x30, RGBType = RGBType.R, StartBitIndex = 6, EndBitIndex = 6, Value = (ushort)((value & 0x10) >> 4) });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(nameof(LowAshTwoLevelCompensation2R));
            }
        }

        /// <summary>
        /// Green channel of two-level compensation 2. It uses register 0x31 bits 7..4 and register
        /// 0x30 bit 6.
        /// </summary>
        public byte LowAshTwoLevelCompensation2G
        {
            get
            {
                return _lowAshTwoLevelCompensation2G;
            }

            set
            {
                if (value == _lowAshTwoLevelCompensation2G)
                {
                    return;
                }

                _lowAshTwoLevelCompensation2G = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();

                list.Add(new UCPropertyNotifyModel { Index = 0x31, RGBType = RGBType.G, StartBitIndex = 7, EndBitIndex = 4, Value = (ushort)(value & 0xF) });

                list.Add(new UCPropertyNotifyModel { Index = 0x30, RGBType = RGBType.G, StartBitIndex = 6, EndBitIndex = 6, Value = (ushort)((value & 0x10) >> 4) });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(nameof(LowAshTwoLevelCompensation2G));
            }
        }

        /// <summary>
        /// Blue channel of two-level compensation 2. It has the same layout as the red and green
        /// setters.
        /// </summary>
        public byte LowAshTwoLevelCompensation2B
        {
            get
            {
                return _lowAshTwoLevelCompensation2B;
            }

            set
            {
                if (value == _lowAshTwoLevelCompensation2B)
                {
                    return;
                }

                _lowAshTwoLevelCompensation2B = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();

                // For a value of 8, this writes 8 to the nibble, and the entry below writes 0.
                list.Add(new UCPropertyNotifyModel { Index = 0x31, RGBType = RGBType.B, StartBitIndex = 7, EndBitIndex = 4, Value = (ushort)(value & 0xF) });

                // The high bit comes from bit 4 only. Values 8 and 24 differ solely in this entry,
                // which carries 0 and 1 respectively.
                list.Add(new UCPropertyNotifyModel { Index = 0x30, RGBType = RGBType.B, StartBitIndex = 6, EndBitIndex = 6, Value = (ushort)((value & 0x10) >> 4) });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(nameof(LowAshTwoLevelCompensation2B));
            }
        }
    }
}
