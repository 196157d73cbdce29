/*
 * Holds per-channel (R, G, B) chip settings for a bound view and turns each edit into register
 * bit-field writes. A setter that sends values stores its field, builds a list of
 * UCPropertyNotifyModel entries (Index, channel or COM, bit range, value), hands it to the
 * UCPropertyNotify callback, then raises PropertyChanged for the binding. Each channel's gamma
 * smoothing pair, the jumping-optimization level and the low level, is packed into index 5 and
 * index 19 bytes by SetGammaSmoothingRegValue and SetGammaSmoothingRegValueLow. Their layout
 * depends on K_ADD, K_STEP, the Reg0x17 flags and the GAMMAOPT bits of RegisterList[5], so those
 * must hold their final values before a level is set. The per-channel enable flags gate that
 * encoding, and GammaSmoothnessLowSync ties each pair so that setting one level also sets the
 * other through its setter.
 */
using ChipCommon.Interfaces;
using ChipCommon.Model;
using GalaSoft.MvvmLight;
using System;
using System.Collections.Generic;

namespace Nova.PDLayer.Plugins.ChipCommon.MVVM
{
    public partial class UC_DP3370S_ExtendViewModel : ViewModelBase, IUCPropertyNotify, IChipCurrentGain
    {
        /// <summary>
        /// Blue inflection grade written to bits 7..5 of index 9. This setter has no equality
        /// guard, so assigning the current value sends the entry again and recomputes
        /// BCurOutputRange.
        /// </summary>
        public int BConstantCurrentOutputInflectionPointGrade
        {
            get
            {
                return _bConstantCurrentOutputInflectionPointGrade;
            }
            set
            {
                _bConstantCurrentOutputInflectionPointGrade = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel { Index = 9, RGBType = RGBType.B, StartBitIndex = 7, EndBitIndex = 5, Value = value });
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("BConstantCurrentOutputInflectionPointGrade");

                // BCurOutputRange is refreshed only after the register entry is sent and the
                // grade's own PropertyChanged is raised, so the range label always follows the
                // latest grade.
                BCurOutputRange = GetCurOutputRange(value);
            }
        }

        /// <summary>
        /// Display strings only: these setters raise PropertyChanged but send nothing through
        /// UCPropertyNotify.
        /// </summary>
        public string RCurOutputRange
        {
            get
            {
                return _rCurOutputRange;
            }
            set
            {
                _rCurOutputRange = value;
                RaisePropertyChanged("RCurOutputRange");
            }
        }
        public string GCurOutputRange
        {
            get
            {
                return _gCurOutputRange;
            }
            set
            {
                _gCurOutputRange = value;
                RaisePropertyChanged("GCurOutputRange");
            }
        }
        public string BCurOutputRange
        {
            get
            {
                return _bCurOutputRange;
            }
            set
            {
                _bCurOutputRange = value;
                RaisePropertyChanged("BCurOutputRange");
            }
        }
        /// <summary>
        /// Two-bit field (bits 2..1 of index 8) for one channel. The equality guard makes repeated
        /// assignments of the same value send nothing.
        /// </summary>
        public int RLowGreyPittingOptimization
        {
            get
            {
                return _rLowGreyPittingOptimization;
            }
            set
            {
                if (value == _rLowGreyPittingOptimization) return;
                _rLowGreyPittingOptimization = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel { Index = 8, RGBType = RGBType.R, StartBitIndex = 2, EndBitIndex = 1, Value = value });
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("RLowGreyPittingOptimization");
            }
        }
        public int GLowGreyPittingOptimization
        {
            get
            {
                return _gLowGreyPittingOptimization;
            }
            set
            {
                if (value == _gLowGreyPittingOptimization) return;
                _gLowGreyPittingOptimization = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel { Index = 8, RGBType = RGBType.G, StartBitIndex = 2, EndBitIndex = 1, Value = value });
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("GLowGreyPittingOptimization");
            }
        }
        public int BLowGreyPittingOptimization
        {
            get
            {
                return _bLowGreyPittingOptimization;
            }
            set
            {
                if (value == _bLowGreyPittingOptimization) return;
                _bLowGreyPittingOptimization = value;
                var list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel { Index = 8, RGBType = RGBType.B, StartBitIndex = 2, EndBitIndex = 1, Value = value });
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("BLowGreyPittingOptimization");
            }
        }

        /// <summary>
        /// Read by the level setters and by SetGammaSmoothingRegValue at every write. Zero selects
        /// the mode where bit 7 depends on both levels and where the low level is also written to
        /// index 19. Changing it raises no notification and re-encodes nothing already sent.
        /// </summary>
        public int K_ADD { get;set; }

        /// <summary>
        /// Minimum accepted smoothing level while smoothing is enabled, and the selector used by
        /// STEPR, STEPG and STEPB: 0 gives step 8, 1 defers to the Reg0x17 flag, any other value
        /// gives step 4.
        /// </summary>
        public int K_STEP { get; set; }


        /// <summary>
        /// Low two bits of RegisterList[5].V, read fresh on each access. Zero makes the encoders
        /// store quotient minus one instead of the quotient, and GetGammaSmoothing undoes it in the
        /// matching way.
        /// </summary>
        private int GAMMAOPT
        {
            get
            {
                return
                    (int)UIntOperation.GetBitsValue(RegisterList[5].V, 1, 0);
            }
        }

        /// <summary>
        /// When switched on, it first sends bit 0 of index 16 and then copies each channel's low
        /// level into its jumping-optimization level through the public setters. Those setters send
        /// their own index 0, 1 or 4 and index 5 entries as separate notifications.
        /// </summary>
        public bool GammaSmoothnessLowSync
        {
            get
            {
                return _gammaSmoothnessLowSync;
            }
            set
            {
                if (value == _gammaSmoothnessLowSync) return;
                _gammaSmoothnessLowSync = value;
                var list = new List<UCPropertyNotifyModel>();

                list.Add(new UCPropertyNotifyModel { Index = 16, RGBType = RGBType.COM, StartBitIndex = 0, EndBitIndex = 0, Value = value ? 1 : 0 });
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("GammaSmoothnessLowSync");

                if (value)
                {
                    RGammaSmoothingLevelToGrayLevelJumpingOptimization = RGammaSmoothingLevelLow;
                    GGammaSmoothingLevelToGrayLevelJumpingOptimization = GGammaSmoothingLevelLow;
                    BGammaSmoothingLevelToGrayLevelJumpingOptimization = BGammaSmoothingLevelLow;
                }
            }
        }
        /// <summary>
        /// Per-channel flags consulted only when K_STEP is 1, where a value of 1 selects step 8 and
        /// anything else selects step 4. They raise PropertyChanged but write no register.
        /// </summary>
        public int Reg0x17R
        {
            get
            {
                return _reg0x17R;
            }
            set
            {
                if (value == _reg0x17R) return;
                _reg0x17R = value;

                RaisePropertyChanged("Reg0x17R");
            }
        }
        public int Reg0x17G
        {
            get
            {
                return _reg0x17G;
            }
            set
            {
                if (value == _reg0x17G) return;
                _reg0x17G = value;

                RaisePropertyChanged("Reg0x17G");
            }
        }
        public int Reg0x17B
        {
            get
            {
                return _reg0x17B;
            }
            set
            {
                if (value == _reg0x17B) return;
                _reg0x17B = value;

                RaisePropertyChanged("Reg0x17B");
            }
        }

        /// <summary>
        /// Computes the step on every read and, as a side effect, sets MaxRegSetR to four steps (32
        /// for step 8, 16 for step 4), raising its PropertyChanged each time. The result is always
        /// 4 or 8, so the modulo and division in the encoders never see zero.
        /// </summary>
        public int STEPR
        {
            get
            {
                if (K_STEP == 0)
                {
                    _stepR = 8;
                }
                else if (K_STEP == 1)
                {
                    _stepR = Reg0x17R == 1 ? 8 : 4;
                }
                else
                {
                    _stepR = 4;
                }
                MaxRegSetR = 4 * _stepR;
                return _stepR;
            }
        }

        public int STEPG
        {
            get
            {
                if (K_STEP == 0)
                {
                    _stepG = 8;
                }
                else if (K_STEP == 1)
                {
                    _stepG = Reg0x17G == 1 ? 8 : 4;
                }
                else
                {
                    _stepG = 4;
                }
                MaxRegSetG = 4 * _stepG;
                return _stepG;
            }
        }

        public int STEPB
        {
            get
            {
                if (K_STEP == 0)
                {
                    _stepB = 8;
                }
                else if (K_STEP == 1)
                {
                    _stepB = Reg0x17B == 1 ? 8 : 4;
                }
                else
                {
                    _stepB = 4;
                }
                MaxRegSetB = 4 * _stepB;
                return _stepB;
            }
        }

        /// <summary>
        /// Upper bound exposed to the view for each channel's level, kept in step with the latest
        /// STEPR, STEPG or STEPB read rather than set independently.
        /// </summary>
        public int MaxRegSetR { get => _maxRegSetR; set { _maxRegSetR = value; RaisePropertyChanged("MaxRegSetR"); } }
        public int MaxRegSetG { get => _maxRegSetG; set { _maxRegSetG = value; RaisePropertyChanged("MaxRegSetG"); } }
        public int MaxRegSetB { get => _maxRegSetB; set { _maxRegSetB = value; RaisePropertyChanged("MaxRegSetB"); } }

        /// <summary>
        /// Red high smoothing level. When enabled it is raised to at least K_STEP, sent as bits
        /// 15..7 of COM index 0, and packed with the low level into index 5. When disabled, the
        /// unclamped value is kept but index 5 gets 0.
        /// </summary>
        public byte RGammaSmoothingLevelToGrayLevelJumpingOptimization
        {
            get
            {
                return _rGammaSmoothingLevelToGrayLevelJumpingOptimization;
            }
            set
            {
                if (value == _rGammaSmoothingLevelToGrayLevelJumpingOptimization) return;

                // The field is written before the enable check, so a value stored while disabled
                // is kept as given and reappears unclamped through the getter.
                _rGammaSmoothingLevelToGrayLevelJumpingOptimization = value;

                var list = new List<UCPropertyNotifyModel>();

                if (GammaSmoothEnableR)
                {
                    // Example: K_STEP 2 and value 1 becomes 2. Because of this clamp, value is
                    // always at least K_STEP in the branches below.
                    value = value < K_STEP ? (byte)K_STEP : value;

                    _rGammaSmoothingLevelToGrayLevelJumpingOptimization = value;

                    // Under sync, the low setter runs first and sends its own index 19 list. Its
                    // call back into this setter stops at the equality guard because the field
                    // already holds value, so the index 5 entry below is built with the synced low
                    // level.
                    if (GammaSmoothnessLowSync)
                    {
                        RGammaSmoothingLevelLow = value;
                    }

                    list.Add(new UCPropertyNotifyModel { Index = 0, RGBType = RGBType.COM, StartBitIndex = 15, EndBitIndex = 7, Value = value });
                    // This entry is kept at position 1 of the list so the branch below can
                    // overwrite it in place once the low level has been adjusted.
                    list.Add(new UCPropertyNotifyModel { Index = 5, RGBType = RGBType.R, StartBitIndex = 7, EndBitIndex = 0, Value = SetGammaSmoothingRegValue(value, RGammaSmoothingLevelLow, STEPR) });
                    if (GammaSmoothnessLowSync)
                    {
                        RGammaSmoothingLevelLow = value;
                    }
                    else if (K_ADD == 0 && (value >= K_STEP || RGammaSmoothingLevelLow >= K_STEP))
                    {
                        // The low field is written directly, bypassing its setter, so no second
                        // sync or notification runs. It is raised to K_STEP because the index 5
                        // bits for parity and range depend on it.
                        _rGammaSmoothingLevelLow = (byte)(RGammaSmoothingLevelLow < K_STEP ? K_STEP : RGammaSmoothingLevelLow);
                        // Re-encodes index 5 with the adjusted low level. Example: value 21, low
                        // 16, step 8, K_ADD 0 and GAMMAOPT 0 give 0xD9.
                        list[1] = new UCPropertyNotifyModel { Index = 5, RGBType = RGBType.R, StartBitIndex = 7, EndBitIndex = 0, Value = SetGammaSmoothingRegValue(value, _rGammaSmoothingLevelLow, STEPR) };
                        // With K_ADD 0, the low level's index 19 byte travels in the same
                        // notification as the index 0 and index 5 entries.
                        list.Add(new UCPropertyNotifyModel { Index = 19, RGBType = RGBType.R, StartBitIndex = 7, EndBitIndex = 0, Value = SetGammaSmoothingRegValueLow(_rGammaSmoothingLevelLow, STEPR) });
                    }
                    else if (K_ADD == 0 && K_STEP == 2)
                    {
                        _rGammaSmoothingLevelLow = (byte)(RGammaSmoothingLevelLow % K_STEP != 0 ? RGammaSmoothingLevelLow + 1 : RGammaSmoothingLevelLow);
                    }

                    RaisePropertyChanged("RGammaSmoothingLevelLow");
                }
                else
                {
                    // Disabled: only index 5 is cleared. The COM index 0 bits and the low level's
                    // index 19 byte are not touched here.
                    list.Add(new UCPropertyNotifyModel { Index = 5, RGBType = RGBType.R, StartBitIndex = 7, EndBitIndex = 0, Value = 0 });
                }
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("RGammaSmoothingLevelToGrayLevelJumpingOptimization");
            }
        }
        /// <summary>
        /// Green copy of the red setter, writing COM index 1 for the high level and the G slot of
        /// index 5 and index 19, with the same clamp, sync and K_ADD rules.
        /// </summary>
        public byte GGammaSmoothingLevelToGrayLevelJumpingOptimization
        {
            get
            {
                return _gGammaSmoothingLevelToGrayLevelJumpingOptimization;
            }
            set
            {
                if (value == _gGammaSmoothingLevelToGrayLevelJumpingOptimization) return;

                _gGammaSmoothingLevelToGrayLevelJumpingOptimization = value;

                var list = new List<UCPropertyNotifyModel>();

                if (GammaSmoothEnableG)
                {
                    value = value < K_STEP ? (byte)K_STEP : value;

                    _gGammaSmoothingLevelToGrayLevelJumpingOptimization = value;

                    if (GammaSmoothnessLowSync)
                    {
                        GGammaSmoothingLevelLow = value;
                    }

                    list.Add(new UCPropertyNotifyModel { Index = 1, RGBType = RGBType.COM, StartBitIndex = 15, EndBitIndex = 7, Value = value });
                    list.Add(new UCPropertyNotifyModel { Index = 5, RGBType = RGBType.G, StartBitIndex = 7, EndBitIndex = 0, Value = SetGammaSmoothingRegValue(value, GGammaSmoothingLevelLow, STEPG) });
                    if (GammaSmoothnessLowSync)
                    {
                        GGammaSmoothingLevelLow = value;
                    }
                    else if (K_ADD == 0 && (value >= K_STEP || GGammaSmoothingLevelLow >= K_STEP))
                    {
                        _gGammaSmoothingLevelLow = (byte)(GGammaSmoothingLevelLow < K_STEP ? K_STEP : GGammaSmoothingLevelLow);
                        list[1] = new UCPropertyNotifyModel { Index = 5, RGBType = RGBType.G, StartBitIndex = 7, EndBitIndex = 0, Value = SetGammaSmoothingRegValue(value, _gGammaSmoothingLevelLow, STEPG) };
                        list.Add(new UCPropertyNotifyModel { Index = 19, RGBType = RGBType.G, StartBitIndex = 7, EndBitIndex = 0, Value = SetGammaSmoothingRegValueLow(_gGammaSmoothingLevelLow, STEPG) });
                    }
                    else if (K_ADD == 0 && K_STEP == 2)
                    {
                        _gGammaSmoothingLevelLow = (byte)(GGammaSmoothingLevelLow % K_STEP != 0 ? GGammaSmoothingLevelLow + 1 : GGammaSmoothingLevelLow);
                    }

                    RaisePropertyChanged("GGammaSmoothingLevelLow");
                }
                else
                {
                    list.Add(new UCPropertyNotifyModel { Index = 5, RGBType = RGBType.G, StartBitIndex = 7, EndBitIndex = 0, Value = 0 });
                }
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("GGammaSmoothingLevelToGrayLevelJumpingOptimization");
            }
        }
        /// <summary>
        /// Blue copy of the red setter, writing COM index 4 for the high level and the B slot of
        /// index 5 and index 19.
        /// </summary>
        public byte BGammaSmoothingLevelToGrayLevelJumpingOptimization
        {
            get
            {
                return _bGammaSmoothingLevelToGrayLevelJumpingOptimization;
            }
            set
            {
                if (value == _bGammaSmoothingLevelToGrayLevelJumpingOptimization) return;

                _bGammaSmoothingLevelToGrayLevelJumpingOptimization = value;

                var list = new List<UCPropertyNotifyModel>();

                if (GammaSmoothEnableB)
                {
                    value = value < K_STEP ? (byte)K_STEP : value;
                    _bGammaSmoothingLevelToGrayLevelJumpingOptimization = value;

                    if (GammaSmoothnessLowSync)
                    {
                        BGammaSmoothingLevelLow = value;
                    }

                    list.Add(new UCPropertyNotifyModel { Index = 4, RGBType = RGBType.COM, StartBitIndex = 15, EndBitIndex = 7, Value = value });
                    list.Add(new UCPropertyNotifyModel { Index = 5, RGBType = RGBType.B, StartBitIndex = 7, EndBitIndex = 0, Value = SetGammaSmoothingRegValue(value, BGammaSmoothingLevelLow, STEPB) });
                    if (GammaSmoothnessLowSync)
                    {
                        BGammaSmoothingLevelLow = value;
                    }
                    else if (K_ADD == 0 && (value >= K_STEP || BGammaSmoothingLevelLow >= K_STEP))
                    {
                        _bGammaSmoothingLevelLow = (byte)(BGammaSmoothingLevelLow < K_STEP ? K_STEP : BGammaSmoothingLevelLow);
                        list[1] = new UCPropertyNotifyModel { Index = 5, RGBType = RGBType.B, StartBitIndex = 7, EndBitIndex = 0, Value = SetGammaSmoothingRegValue(value, _bGammaSmoothingLevelLow, STEPB) };
                        list.Add(new UCPropertyNotifyModel { Index = 19, RGBType = RGBType.B, StartBitIndex = 7, EndBitIndex = 0, Value = SetGammaSmoothingRegValueLow(_bGammaSmoothingLevelLow, STEPB) });
                    }
                    else if (K_ADD == 0 && K_STEP == 2)
                    {
                        _bGammaSmoothingLevelLow = (byte)(BGammaSmoothingLevelLow % K_STEP != 0 ? BGammaSmoothingLevelLow + 1 : BGammaSmoothingLevelLow);
                    }

                    RaisePropertyChanged("BGammaSmoothingLevelLow");
                }
                else
                {
                    list.Add(new UCPropertyNotifyModel { Index = 5, RGBType = RGBType.B, StartBitIndex = 7, EndBitIndex = 0, Value = 0 });
                }
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("BGammaSmoothingLevelToGrayLevelJumpingOptimization");
            }
        }

        /// <summary>
        /// Packs a high level regSet and low level regSet1 into one byte. Bit 7 is the odd flag,
        /// bit 3 is set when either level reaches step, the remainder regSet % step goes from bit 4
        /// up, and a quotient field is ORed into the low bits. Trace for 21, 16, step 8, K_ADD 0,
        /// GAMMAOPT 0: odd gives 0x80, bigger gives 0x08, 5 &lt;&lt; 4 gives 0x50, quotient 2 - 1
        /// gives 0x01, result 0xD9.
        /// </summary>
        private byte SetGammaSmoothingRegValue(byte regSet, byte regSet1, int step)
        {
            byte regSetByte = 0;
            var isEven = regSet % step == 0 && regSet1 % step == 0;
            var isEven1 = regSet % step == 0;
            var isBigger = regSet >= step || regSet1 >= step;
            // With K_ADD 0, the flag is clear only when both levels are multiples of step.
            // Otherwise only regSet's parity counts.
            byte isGammaSmoothing = (byte)(K_ADD == 0 ? (isEven ? 0 : 1) : (isEven1 ? 0 : 1));
            regSetByte = (byte)(isGammaSmoothing << 7);
            regSetByte |= (byte)((isBigger ? 1 : 0) << 3);
            // The remainder is below step, so it spans bits 4..6 for step 8 and bits 4..5 for step
            // 4.
            regSetByte |= (byte)((regSet % step) << 4);
            // Levels below step store 0. Otherwise GAMMAOPT 0 stores one less than the quotient,
            // so 8..15 with step 8 store 0 and 16..23 store 1.
            var regSetByte1 = (byte)(regSet < step ? 0 : (GAMMAOPT == 0 ? (regSet / step) - 1 : regSet / step));
            regSetByte |= regSetByte1;
            return regSetByte;
        }

        /// <summary>
        /// Rebuilds a high level from an index 5 byte, reading bits 2..0 as the quotient field,
        /// bits 6..4 as the remainder and bit 3 as the range flag. Trace of 0xD9 with reg1 21, step
        /// 8 and GAMMAOPT 0: fields 1, 5 and 1 give 5 + 8 + 8 = 21, matching the encoder's input.
        /// </summary>
        private byte GetGammaSmoothing(byte reg, byte reg1, int step)
        {
            byte gammaSmoothing;
            byte regLowL = ByteOperation.GetBitsValue(reg, 2, 0);
            byte regHigh = ByteOperation.GetBitsValue(reg, 6, 4);
            byte midMI = ByteOperation.GetBitsValue(reg, 3, 3);

            // An empty quotient with a clear range flag means the level was below step, so the
            // remainder alone is the level.
            if (midMI == 0 && regLowL == 0)
            {
                gammaSmoothing = regHigh;
            }
            else
            {
                // reg1 / step is zero when reg1 is below step; then only the remainder is used,
                // whatever the other fields hold.
                if (GAMMAOPT == 0)
                {
                    if (reg1 / step == 0)
                        gammaSmoothing = regHigh;
                    else
                        gammaSmoothing = (byte)(regHigh + (regLowL * step) + (midMI * step));
                }
                else
                {
                    // GAMMAOPT nonzero stores the full quotient, so one step is taken off the
                    // quotient field before the range flag adds it back.
                    if (reg1 / step == 0)
                        gammaSmoothing = regHigh;
                    else
                        gammaSmoothing = (byte)(regHigh + ((regLowL - 1) * step) + (midMI * step));
                }
            }
            return gammaSmoothing;
        }

        /// <summary>
        /// Red low smoothing level, sent only as index 19. It follows the same enable gate and
        /// K_STEP clamp as the high level, and under sync it pushes its value into the high level
        /// through that setter.
        /// </summary>
        public byte RGammaSmoothingLevelLow
        {
            get
            {
                return _rGammaSmoothingLevelLow;
            }
            set
            {
                if (value == _rGammaSmoothingLevelLow) return;

                _rGammaSmoothingLevelLow = value;

                var list = new List<UCPropertyNotifyModel>();

                if (GammaSmoothEnableR)
                {
                    value = value < K_STEP ? (byte)K_STEP : value;
                    _rGammaSmoothingLevelLow = value;


                    // Under sync, the high setter runs before the index 19 entry is added, so its
                    // index 0 and index 5 list is delivered before this setter's own list.
                    if (GammaSmoothnessLowSync)
                    {
                        RGammaSmoothingLevelToGrayLevelJumpingOptimization = value;
                    }

                    // Only index 19 is sent here. The index 5 byte, which also depends on this
                    // level, is re-encoded only when the high level's setter runs.
                    list.Add(new UCPropertyNotifyModel { Index = 19, RGBType = RGBType.R, StartBitIndex = 7, EndBitIndex = 0, Value = SetGammaSmoothingRegValueLow(value, STEPR) });
                    if (GammaSmoothnessLowSync)
                    {
                        RGammaSmoothingLevelToGrayLevelJumpingOptimization = value;
                    }
                    else if (K_ADD == 0 && (value >= K_STEP || RGammaSmoothingLevelToGrayLevelJumpingOptimization >= K_STEP))
                    {
                        // The high field is raised to K_STEP directly, without calling its setter,
                        // so nothing is sent for it. Its PropertyChanged below lets the view pick
                        // up the adjusted value.
                        _rGammaSmoothingLevelToGrayLevelJumpingOptimization = (byte)(RGammaSmoothingLevelToGrayLevelJumpingOptimization < K_STEP ? K_STEP : RGammaSmoothingLevelToGrayLevelJumpingOptimization);
                    }
                    else if (K_ADD == 0 && K_STEP == 2)
                    {
                        _rGammaSmoothingLevelToGrayLevelJumpingOptimization = (byte)(RGammaSmoothingLevelToGrayLevelJumpingOptimization % K_STEP != 0 ? RGammaSmoothingLevelToGrayLevelJumpingOptimization + 1 : RGammaSmoothingLevelToGrayLevelJumpingOptimization);
                    }

                    RaisePropertyChanged("RGammaSmoothingLevelToGrayLevelJumpingOptimization");
                }
                else
                {
                    // Disabled: the low byte at index 19 is cleared while the stored field keeps
                    // the value as given.
                    list.Add(new UCPropertyNotifyModel { Index = 19, RGBType = RGBType.R, StartBitIndex = 7, EndBitIndex = 0, Value = 0 });
                }
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged("RGammaSmoothingLevelLow");
            }
        }
        /// <summary>
        /// Green copy of the red low-level setter, writing the G slot of index 19.
        /// </summary>
        public byte GGammaSmoothingLevelLow
        {
            get
            {
                return _gGammaSmoothingLevelLow;
            }
            set
            {
                if (value == _gGammaSmoothingLevelLow) return;

                _gGammaSmoothingLevelLow = value;

                var list = new List<UCPropertyNotifyModel>();

                if (GammaSmoothEnableG)
                {
                    value = value < K_STEP ? (byte)K_STEP : value;
                    _gGammaSmoothingLevelLow = value;

                    if (GammaSmoothnessLowSync)
                    {
                        GGammaSmoothingLevelToGrayLevelJumpingOptimization = value;
                    }

                    list.Add(new UCPropertyNotifyModel { Index = 19, RGBType = RGBType.G, StartBitIndex = 7, EndBitIndex = 0, Value = SetGammaSmoothingRegValueLow(value, STEPG) });
                    if (GammaSmoothnessLowSync)
                    {
                        GGammaSmoothingLevelToGrayLevelJumpingOptimization = value;
                    }
                    else if (K_ADD == 0 && (value >= K_STEP || GGammaSmoothingLevelToGrayLevelJumpingOptimization >= K_STEP))
                    {
                        _gGammaSmoothingLevelToGrayLevelJumpingOptimization = (byte)(GGammaSmoothingLevelToGrayLevelJumpingOptimization < K_STEP ? K_STEP : GGammaSmoothingLevelToGrayLevelJumpingOptimization);
                    }
                    else if (K_ADD == 0 && K_STEP == 2)
                    {
                        _gGammaSmoothingLevelToGrayLevelJumpingOptimization = (byte)(GGammaSmoothingLevelToGrayLevelJumpingOptimization % K_STEP != 0 ? GGammaSmoothingLevelToGrayLevelJumpingOptimization + 1 : GGammaSmoothingLevelToGrayLevelJumpingOptimization);
                    }

                    RaisePropertyChanged("GGammaSmoothingLevelToGrayLevelJumpingOptimization");
                }
                else
                {
                    list.Add(new UCPropertyNotifyModel { Index = 19, RGBType = RGBType.G, StartBitIndex = 7, EndBitIndex = 0, Value = 0 });
                }
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("GGammaSmoothingLevelLow");
            }
        }
        /// <summary>
        /// Blue copy of the red low-level setter, writing the B slot of index 19.
        /// </summary>
        public byte BGammaSmoothingLevelLow
        {
            get
            {
                return _bGammaSmoothingLevelLow;
            }
            set
            {
                if (value == _bGammaSmoothingLevelLow) return;

                _bGammaSmoothingLevelLow = value;

                var list = new List<UCPropertyNotifyModel>();

                if (GammaSmoothEnableB)
                {
                    value = value < K_STEP ? (byte)K_STEP : value;
                    _bGammaSmoothingLevelLow = value;

                    if (GammaSmoothnessLowSync)
                    {
                        BGammaSmoothingLevelToGrayLevelJumpingOptimization = value;
                    }

                    list.Add(new UCPropertyNotifyModel { Index = 19, RGBType = RGBType.B, StartBitIndex = 7, EndBitIndex = 0, Value = SetGammaSmoothingRegValueLow(value, STEPB) });

                    if (GammaSmoothnessLowSync)
                    {
                        BGammaSmoothingLevelToGrayLevelJumpingOptimization = value;
                    }
                    else if (K_ADD == 0 && (value >= K_STEP || BGammaSmoothingLevelToGrayLevelJumpingOptimization >= K_STEP))
                    {
                        _bGammaSmoothingLevelToGrayLevelJumpingOptimization = (byte)(BGammaSmoothingLevelToGrayLevelJumpingOptimization < K_STEP ? K_STEP : BGammaSmoothingLevelToGrayLevelJumpingOptimization);
                    }
                    else if (K_ADD == 0 && (value % K_STEP != 0 || BGammaSmoothingLevelToGrayLevelJumpingOptimization % K_STEP != 0))
                    {
                        _bGammaSmoothingLevelToGrayLevelJumpingOptimization = (byte)(BGammaSmoothingLevelToGrayLevelJumpingOptimization % K_STEP != 0
                            ? BGammaSmoothingLevelToGrayLevelJumpingOptimization
                            : BGammaSmoothingLevelToGrayLevelJumpingOptimization + 1);
                    }

                    RaisePropertyChanged("BGammaSmoothingLevelToGrayLevelJumpingOptimization");
                }
                else
                {
                    list.Add(new UCPropertyNotifyModel { Index = 19, RGBType = RGBType.B, StartBitIndex = 7, EndBitIndex = 0, Value = 0 });
                }
                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("BGammaSmoothingLevelLow");
            }
        }
        /// <summary>
        /// Enabling or disabling sends bit 3 of index 21 and bit 6 of index 23 for red. Enabling
        /// does not re-send the stored levels; because of the level setters' equality guards,
        /// assigning the same level again also sends nothing.
        /// </summary>
        public bool GammaSmoothEnableR
        {
            get
            {
                return _gammaSmoothEnableR;
            }
            set
            {
                if (value == _gammaSmoothEnableR) return;

                _gammaSmoothEnableR = value;

                var list = new List<UCPropertyNotifyModel>();

                list.Add(new UCPropertyNotifyModel { Index = 21, RGBType = RGBType.R, StartBitIndex = 3, EndBitIndex = 3, Value = value ? 1 : 0 });
                list.Add(new UCPropertyNotifyModel { Index = 23, RGBType = RGBType.R, StartBitIndex = 6, EndBitIndex = 6, Value = value ? 1 : 0 });

                // On disable, both smoothing bytes for the channel are zeroed in the same
                // notification as the flag bits.
                if (!_gammaSmoothEnableR)
                {
                    list.Add(new UCPropertyNotifyModel { Index = 19, RGBType = RGBType.R, StartBitIndex = 7, EndBitIndex = 0, Value = 0 });
                    list.Add(new UCPropertyNotifyModel { Index = 5, RGBType = RGBType.R, StartBitIndex = 7, EndBitIndex = 0, Value = 0 });
                }

                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("GammaSmoothEnableR");
            }
        }
        /// <summary>
        /// Green counterpart of GammaSmoothEnableR, writing the G slots of indexes 21, 23, 19 and
        /// 5.
        /// </summary>
        public bool GammaSmoothEnableG
        {
            get
            {
                return _gammaSmoothEnableG;
            }
            set
            {
                if (value == _gammaSmoothEnableG) return;

                _gammaSmoothEnableG = value;

                var list = new List<UCPropertyNotifyModel>();

                list.Add(new UCPropertyNotifyModel { Index = 21, RGBType = RGBType.G, StartBitIndex = 3, EndBitIndex = 3, Value = value ? 1 : 0 });
                list.Add(new UCPropertyNotifyModel { Index = 23, RGBType = RGBType.G, StartBitIndex = 6, EndBitIndex = 6, Value = value ? 1 : 0 });
                if (!_gammaSmoothEnableG)
                {
                    list.Add(new UCPropertyNotifyModel { Index = 19, RGBType = RGBType.G, StartBitIndex = 7, EndBitIndex = 0, Value = 0 });
                    list.Add(new UCPropertyNotifyModel { Index = 5, RGBType = RGBType.G, StartBitIndex = 7, EndBitIndex = 0, Value = 0 });
                }

                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("GammaSmoothEnableG");
            }
        }
        /// <summary>
        /// Blue counterpart of GammaSmoothEnableR, writing the B slots of indexes 21, 23, 19 and 5.
        /// </summary>
        public bool GammaSmoothEnableB
        {
            get
            {
                return _gammaSmoothEnableB;
            }
            set
            {
                if (value == _gammaSmoothEnableB) return;

                _gammaSmoothEnableB = value;

                var list = new List<UCPropertyNotifyModel>();

                list.Add(new UCPropertyNotifyModel { Index = 21, RGBType = RGBType.B, StartBitIndex = 3, EndBitIndex = 3, Value = value ? 1 : 0 });
                list.Add(new UCPropertyNotifyModel { Index = 23, RGBType = RGBType.B, StartBitIndex = 6, EndBitIndex = 6, Value = value ? 1 : 0 });
                if (!_gammaSmoothEnableB)
                {
                    list.Add(new UCPropertyNotifyModel { Index = 19, RGBType = RGBType.B, StartBitIndex = 7, EndBitIndex = 0, Value = 0 });
                    list.Add(new UCPropertyNotifyModel { Index = 5, RGBType = RGBType.B, StartBitIndex = 7, EndBitIndex = 0, Value = 0 });
                }

                UCPropertyNotify?.Invoke(list);

                RaisePropertyChanged("GammaSmoothEnableB");
            }
        }

        /// <summary>
        /// Packs the low level into the index 19 byte: bit 0 when it reaches step, bit 1 when it is
        /// not a multiple of step, the remainder from bit 5 up, and the quotient field from bit 2.
        /// Example with 21, step 8 and GAMMAOPT 0: bit 0 gives 1, bit 1 gives 2, 5 &lt;&lt; 5 gives
        /// 160, (2 - 1) &lt;&lt; 2 gives 4, result 167 (0xA7).
        /// </summary>
        private byte SetGammaSmoothingRegValueLow(byte regSet1, int step)
        {
            byte regSetByte = 0;
            regSetByte |= (byte)((regSet1 % step == 0 ? 0 : 1) << 1);
            regSetByte |= (byte)((regSet1 < step ? 0 : 1));
            regSetByte |= (byte)((regSet1 % step) << 5);
            // Same quotient rule as the index 5 encoder. Levels below step give 0, and GAMMAOPT 0
            // subtracts one, so 16 with step 8 gives 1, shifted into bit 2 for a byte of 0x05 in
            // all.
            var regSetByte1 = (byte)(regSet1 < step ? 0 : (GAMMAOPT == 0 ? (regSet1 / step) - 1 : regSet1 / step));
            regSetByte |= (byte)(regSetByte1 << 2);
            return regSetByte;
        }
    }
}
