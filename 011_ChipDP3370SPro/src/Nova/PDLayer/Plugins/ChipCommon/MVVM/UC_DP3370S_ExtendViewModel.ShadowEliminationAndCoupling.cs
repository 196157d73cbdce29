/*
 * Links the red, green and blue shadow-elimination and coupling settings to chip register fields
 * through bindable properties. Each setter stores its value in a backing field. It then builds a
 * list of UCPropertyNotifyModel entries naming a register index, a channel and a bit range from
 * StartBitIndex down to EndBitIndex. The list goes to the UCPropertyNotify delegate when one is
 * attached, and PropertyChanged is raised after that. The moment and duration setters share
 * registers 21 and 3 and are range-checked against K_MAXDISSHD, which must be assigned before
 * them. GetGammaSmoothingLow works the other way, decoding a register byte into a level that
 * depends on GAMMAOPT.
 */
using GalaSoft.MvvmLight;
using ChipCommon.Model;
using Nova.SampleFrameWork.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ChipCommon.Interfaces;

namespace Nova.PDLayer.Plugins.ChipCommon.MVVM
{
    /// <summary>
    /// 芯片附加页面的视图模型
    /// </summary>
    public partial class UC_DP3370S_ExtendViewModel : ViewModelBase, IUCPropertyNotify, IChipCurrentGain
    {
        /// <summary>
        /// Decodes a level from a register byte. The field read with bit indices 7 and 5 is the
        /// base, the field read with 4 and 2 counts extra steps, and bit 0 adds one more step.
        /// GAMMAOPT chooses between two offsets, so it must hold its current value when this is
        /// called. Worked with step 4, base 3, A 2 and B 1: GAMMAOPT 0 gives 3 + 8 + 4 = 15, and
        /// any other GAMMAOPT gives 3 + 4 + 4 = 11.
        /// </summary>
        private byte GetGammaSmoothingLow(byte reglow, int step)
        {
            byte result;
            byte A = ByteOperation.GetBitsValue(reglow, 4, 2);//第二档差按
            byte a = ByteOperation.GetBitsValue(reglow, 7, 5);//第一档
            // B comes from a single bit, so it is 0 or 1 and adds at most one step.
            byte B = ByteOperation.GetBitsValue(reglow, 0, 0);
            // When both step fields are zero the base is returned as it is. With A 0 and B 1 the
            // else branch still runs; under a nonzero GAMMAOPT it computes a - step + step, which
            // is again the base.
            if (B == 0 && A == 0)
            {
                result = a;
            }
            else
            {
                // With GAMMAOPT 0 every unit of A adds a full step. Otherwise the first unit of A
                // adds nothing, so A 1 with B 0 returns the base.
                if (GAMMAOPT == 0)
                {
                    // The sum is computed as an int and then cast to byte. In the default
                    // unchecked context a total above 255 keeps only its low eight bits: 7 + 7 *
                    // 40 + 40 = 327 becomes 71.
                    result = (byte)(a + A * step + step * B);
                }
                else
                {
                    // A is at least 1 here unless B is 1, because the both-zero case returned
                    // earlier. With A 0 and B 1 the negative step and the B step cancel each
                    // other.
                    result = (byte)(a + (A - 1) * step + step * B);
                }
            }
            return result;
        }

        #region LED去影调节
        /// <summary>
        /// 红色通道去影占空比LED增长调节
        /// </summary>
        public int RShadowEliminationLevel
        {
            get { return _rShadowEliminationLevel; }
            set
            {
                // Setting the current value returns before any register notification or
                // PropertyChanged, so rebinding the same level sends nothing to the chip.
                if (value == _rShadowEliminationLevel)
                    return;

                // The backing field keeps the unmasked number, while the register receives only
                // its low five bits. A level of 37 therefore reads back as 37 here while 5 is
                // sent.
                _rShadowEliminationLevel = value;
                // The register notification goes out before PropertyChanged. If the
                // UCPropertyNotify handler throws, the field is already updated but the view is
                // not told.
                UpdateShadowEliminationRegister(RGBType.RED,  value);
                RaisePropertyChanged(() => RShadowEliminationLevel);
            }
        }
        /// <summary>
        /// 绿色通道去影占空比LED增长调节
        /// </summary>
        public int GShadowEliminationLevel
        {
            // Green follows the red setter exactly and differs only in the channel passed to the
            // register update.
            get { return _gShadowEliminationLevel; }
            set
            {
                if (value == _gShadowEliminationLevel)
                    return;

                _gShadowEliminationLevel = value;
                UpdateShadowEliminationRegister(RGBType.GREEN,  value);
                RaisePropertyChanged(() => GShadowEliminationLevel);
            }
        }
        /// <summary>
        /// 蓝色通道去影占空比LED增长调节
        /// </summary>
        public int BShadowEliminationLevel
        {
            get { return _bShadowEliminationLevel; }
            set
            {
                if (value == _bShadowEliminationLevel)
                    return;

                _bShadowEliminationLevel = value;
                UpdateShadowEliminationRegister(RGBType.BLUE,  value);
                RaisePropertyChanged(() => BShadowEliminationLevel);
            }
        }

        /// <summary>
        /// Builds a one-entry notification for the given channel's level field and hands it to
        /// UCPropertyNotify. The null-conditional call means nothing is sent, and no error occurs,
        /// when no handler is attached.
        /// </summary>
        private void UpdateShadowEliminationRegister(RGBType rgbType, int regSet1)
        {
            List<UCPropertyNotifyModel> lstNotify = new List<UCPropertyNotifyModel>();
            // Masking with 0x1F keeps the value inside the five-bit field 4..0 of register 9, so
            // 37 is sent as 5 and 32 as 0. Negative input also keeps only its low five bits, so -1
            // becomes 31.
            lstNotify.Add(new UCPropertyNotifyModel { Index = 9, RGBType = rgbType, StartBitIndex = 4, EndBitIndex = 0, Value = ((regSet1 & 0x1F)) });
            UCPropertyNotify?.Invoke(lstNotify);
        }
        /// <summary>
        /// 红色使能LED占空比增长调节
        /// </summary>
        public bool RShadowEliminationLevelEnable
        {
            get { return _rShadowEliminationLevelEnable; }
            set
            {
                if (value == _rShadowEliminationLevelEnable)
                    return;

                // Each channel's enable is stored and sent on its own. The three enable setters
                // differ only in the RGBType they pass.
                _rShadowEliminationLevelEnable = value;
                UpdateShadowEliminationEnableRegister(RGBType.RED,  value);
                RaisePropertyChanged(() => RShadowEliminationLevelEnable);
            }
        }
        /// <summary>
        /// 绿色使能LED占空比增长调节
        /// </summary>
        public bool GShadowEliminationLevelEnable
        {
            get { return _gShadowEliminationLevelEnable; }
            set
            {
                if (value == _gShadowEliminationLevelEnable)
                    return;

                _gShadowEliminationLevelEnable = value;
                UpdateShadowEliminationEnableRegister(RGBType.GREEN,  value);
                RaisePropertyChanged(() => GShadowEliminationLevelEnable);
            }
        }
        /// <summary>
        /// 蓝色使能LED占空比增长调节
        /// </summary>
        public bool BShadowEliminationLevelEnable
        {
            get { return _bShadowEliminationLevelEnable; }
            set
            {
                if (value == _bShadowEliminationLevelEnable)
                    return;

                _bShadowEliminationLevelEnable = value;
                UpdateShadowEliminationEnableRegister(RGBType.BLUE,  value);
                RaisePropertyChanged(() => BShadowEliminationLevelEnable);
            }
        }
        /// <summary>
        /// Sends a single-bit notification for bit 4 of register 8, with true mapped to 1 and false
        /// to 0. Register 8 also carries the coupling-optimization enable at bit 3 and the coupling
        /// enhance mode at bits 7..6. Each writer names only its own bits.
        /// </summary>
        private void UpdateShadowEliminationEnableRegister(RGBType rgbType, bool enable)
        {
            List<UCPropertyNotifyModel> lstNotify = new List<UCPropertyNotifyModel>()
            {
                new UCPropertyNotifyModel()
                {
                    Index=8,
                    RGBType=rgbType,
                    StartBitIndex=4,
                    EndBitIndex=4,
                    Value=enable?1:0,
                },
            };
            UCPropertyNotify?.Invoke(lstNotify);
        }
        #endregion


        /// <summary>
        /// 去影最大值
        /// </summary>
        public int K_MAXDISSHD
        {
            // Upper bound for the moment and duration checks below. As an int auto-property it
            // starts at 0, so until it is assigned only 0 passes those checks. Changing it raises
            // no PropertyChanged.
            get;set;
        }
        #region 去影时刻调节
        /// <summary>
        /// 红色去影时刻
        /// </summary>
        public int RShadowEliminationMoment
        {
            get { return _rShadowEliminationMoment; }
            set
            {
                // Same unchanged-value guard as the level properties. The range check below runs
                // only when the value actually changes.
                if (value == _rShadowEliminationMoment)
                    return;

                // The new value goes on to be validated and split into register fields. An
                // ArgumentOutOfRangeException raised there propagates out of this setter, so
                // PropertyChanged is not raised.
                _rShadowEliminationMoment = value;
                UpdateShadowEliminationMomentRegister(RGBType.RED,  value);
                RaisePropertyChanged(() => RShadowEliminationMoment);
            }
        }
        /// <summary>
        /// 绿色去影时刻
        /// </summary>
        public int GShadowEliminationMoment
        {
            get { return _gShadowEliminationMoment; }
            set
            {
                if (value == _gShadowEliminationMoment)
                    return;

                _gShadowEliminationMoment = value;
                UpdateShadowEliminationMomentRegister(RGBType.GREEN,  value);
                RaisePropertyChanged(() => GShadowEliminationMoment);
            }
        }
        /// <summary>
        /// 蓝色去影时刻
        /// </summary>
        public int BShadowEliminationMoment
        {
            get { return _bShadowEliminationMoment; }
            set
            {
                if (value == _bShadowEliminationMoment)
                    return;

                _bShadowEliminationMoment = value;
                UpdateShadowEliminationMomentRegister(RGBType.BLUE,  value);
                RaisePropertyChanged(() => BShadowEliminationMoment);
            }
        }

        /// <summary>
        /// 红色去影持续时间
        /// </summary>
        public int RShadowEliminationTime
        {
            get { return _rShadowEliminationTime; }
            set
            {
                if (value == _rShadowEliminationTime)
                    return;

                // Duration uses the same bound and the same split by 16 as the moment, but writes
                // the lower halves of the same two registers.
                _rShadowEliminationTime = value;
                UpdateShadowEliminationTimeRegister(RGBType.RED,  value);
                RaisePropertyChanged(() => RShadowEliminationTime);
            }
        }
        /// <summary>
        /// 绿色去影持续时间
        /// </summary>
        public int GShadowEliminationTime
        {
            get { return _gShadowEliminationTime; }
            set
            {
                if (value == _gShadowEliminationTime)
                    return;

                _gShadowEliminationTime = value;
                UpdateShadowEliminationTimeRegister(RGBType.GREEN,  value);
                RaisePropertyChanged(() => GShadowEliminationTime);
            }
        }
        /// <summary>
        /// 蓝色去影持续时间
        /// </summary>
        public int BShadowEliminationTime
        {
            get { return _bShadowEliminationTime; }
            set
            {
                if (value == _bShadowEliminationTime)
                    return;

                _bShadowEliminationTime = value;
                UpdateShadowEliminationTimeRegister(RGBType.BLUE,  value);
                RaisePropertyChanged(() => BShadowEliminationTime);
            }
        }

        /// <summary>
        /// Splits a moment value into its quotient and remainder by 16 and sends both fields in one
        /// notification list, so the handler receives the pair together.
        /// </summary>
        private void UpdateShadowEliminationMomentRegister(RGBType rgbType, int regSet)
        {
            // Rejects anything below 0 or above K_MAXDISSHD before any register notification is
            // built. The exception names the parameter regSet and quotes the current bound.
            if (regSet < 0 || regSet > K_MAXDISSHD)
            {
                throw new ArgumentOutOfRangeException("regSet", string.Format("Value must be between 0 and {0}.", K_MAXDISSHD));
            }

            // The quotient is masked to two bits, so only values up to 63 keep their full meaning.
            // 37 gives 2, and 64 would wrap to 0 if K_MAXDISSHD allowed it.
            byte regInt = (byte)((regSet / 16) & 0x03);
            // For the non-negative values that pass the check, the remainder already lies in
            // 0..15, so the 0x0F mask changes nothing. 37 gives 5, since 37 = 2 * 16 + 5.
            byte regFloat = (byte)((regSet % 16) & 0x0F);

            // The quotient goes to bits 7..6 of register 21 and the remainder to bits 7..4 of
            // register 3. The duration path uses bits 5..4 and 3..0 of the same registers, so the
            // two settings share each byte without overlapping.
            List<UCPropertyNotifyModel> lstNotify = new List<UCPropertyNotifyModel>()
            {
                new UCPropertyNotifyModel() { Index = 21, RGBType = rgbType, StartBitIndex = 7, EndBitIndex = 6, Value = regInt},
                new UCPropertyNotifyModel() { Index = 3, RGBType = rgbType, StartBitIndex = 7, EndBitIndex = 4, Value = regFloat},
            };
            UCPropertyNotify?.Invoke(lstNotify);
        }
        /// <summary>
        /// Same validation and split as the moment path, aimed at the lower fields. For example, 20
        /// becomes 1 at bits 5..4 of register 21 and 4 at bits 3..0 of register 3.
        /// </summary>
        private void UpdateShadowEliminationTimeRegister(RGBType rgbType, int regSet)
        {
            if (regSet < 0 || regSet > K_MAXDISSHD)
            {
                throw new ArgumentOutOfRangeException("regSet", string.Format("Value must be between 0 and {0}.", K_MAXDISSHD));
            }

            // The same 63 ceiling applies here: a bound above 63 would let the two-bit quotient
            // wrap.
            byte regInt = (byte)((regSet / 16) & 0x03);
            byte regFloat = (byte)((regSet % 16) & 0x0F);

            List<UCPropertyNotifyModel> lstNotify = new List<UCPropertyNotifyModel>()
            {
                new UCPropertyNotifyModel() { Index = 21, RGBType = rgbType, StartBitIndex = 5, EndBitIndex = 4, Value = regInt},
                new UCPropertyNotifyModel() { Index = 3, RGBType = rgbType, StartBitIndex = 3, EndBitIndex = 0, Value = regFloat},
            };
            UCPropertyNotify?.Invoke(lstNotify);
        }

        /// <summary>
        /// combox数据源
        /// </summary>
        public ObservableCollection<KeyAndValue> CouplingModes
        {
            get => this._couplingModes;
            set
            {
                // There is no equality check here, so assigning even the same collection raises
                // PropertyChanged and bound controls are notified every time.
                this._couplingModes = value;
                this.RaisePropertyChanged("CouplingModes");
            }
        }
        /// <summary>
        /// A plain auto-property, so replacing the collection raises no PropertyChanged and an
        /// existing binding keeps the old instance. Adding or removing items is still reported by
        /// the ObservableCollection itself.
        /// </summary>
        public ObservableCollection<KeyValuePair<int,string>> CouplingEnhanceModes
        {
            get;set;
        }
        /// <summary>
        /// Turns coupling optimization on or off for red through bit 3 of register 8. The green and
        /// blue versions below differ only in channel and property name.
        /// </summary>
        public bool CouplingOptimizationEnableR {
            get => this._couplingOptimizationEnableR;
            set
            {
                if (value == this._couplingOptimizationEnableR) return;
                this._couplingOptimizationEnableR = value;
                // The notification is built inline in each setter, so register index, bits and
                // channel are spelled out per property. Moving a field means editing all three
                // channel setters.
                List<UCPropertyNotifyModel> lstNotify = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index=8,
                        RGBType=RGBType.RED,
                        StartBitIndex=3,
                        EndBitIndex=3,
                        Value=value?1:0,
                    },
                };
                UCPropertyNotify?.Invoke(lstNotify);
                // The property name is passed as a string here. If the property is renamed without
                // updating this string, the view stops refreshing.
                this.RaisePropertyChanged("CouplingOptimizationEnableR");
            }
        }
        public bool CouplingOptimizationEnableG
        {
            get => this._couplingOptimizationEnableG;
            set
            {
                if (value == this._couplingOptimizationEnableG) return;
                this._couplingOptimizationEnableG = value;
                List<UCPropertyNotifyModel> lstNotify = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index=8,
                        RGBType=RGBType.GREEN,
                        StartBitIndex=3,
                        EndBitIndex=3,
                        Value=value?1:0,
                    },
                };
                UCPropertyNotify?.Invoke(lstNotify);
                this.RaisePropertyChanged("CouplingOptimizationEnableG");
            }
        }
        public bool CouplingOptimizationEnableB
        {
            get => this._couplingOptimizationEnableB;
            set
            {
                if (value == this._couplingOptimizationEnableB) return;
                this._couplingOptimizationEnableB = value;
                List<UCPropertyNotifyModel> lstNotify = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index=8,
                        RGBType=RGBType.BLUE,
                        StartBitIndex=3,
                        EndBitIndex=3,
                        Value=value?1:0,
                    },
                };
                UCPropertyNotify?.Invoke(lstNotify);
                this.RaisePropertyChanged("CouplingOptimizationEnableB");
            }
        }

        /// <summary>
        /// Writes the enhance mode into bits 7..6 of register 8 without masking, so only 0 to 3 fit
        /// the two-bit field.
        /// </summary>
        public int CouplingEnhanceModeR
        {
            get => this._couplingEnhanceModeR;
            set
            {
                if (value == this._couplingEnhanceModeR) return;
                this._couplingEnhanceModeR = value;
                List<UCPropertyNotifyModel> lstNotify = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index=8,
                        RGBType=RGBType.RED,
                        StartBitIndex=7,
                        EndBitIndex=6,
                        Value=value,
                    },
                };
                UCPropertyNotify?.Invoke(lstNotify);
                this.RaisePropertyChanged("CouplingEnhanceModeR");
            }
        }

        /// <summary>
        /// Green counterpart, using the same two bits of register 8 for its own channel.
        /// </summary>
        public int CouplingEnhanceModeG
        {
            get => this._couplingEnhanceModeG;
            set
            {
                if (value == this._couplingEnhanceModeG) return;
                this._couplingEnhanceModeG = value;
                List<UCPropertyNotifyModel> lstNotify = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index=8,
                        RGBType=RGBType.GREEN,
                        StartBitIndex=7,
                        EndBitIndex=6,
                        Value=value,
                    },
                };
                UCPropertyNotify?.Invoke(lstNotify);
                this.RaisePropertyChanged("CouplingEnhanceModeG");
            }
        }

        /// <summary>
        /// Blue counterpart, using the same two bits of register 8 for its own channel.
        /// </summary>
        public int CouplingEnhanceModeB
        {
            get => this._couplingEnhanceModeB;
            set
            {
                if (value == this._couplingEnhanceModeB) return;
                this._couplingEnhanceModeB = value;
                List<UCPropertyNotifyModel> lstNotify = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index=8,
                        RGBType=RGBType.BLUE,
                        StartBitIndex=7,
                        EndBitIndex=6,
                        Value=value,
                    },
                };
                UCPropertyNotify?.Invoke(lstNotify);
                this.RaisePropertyChanged("CouplingEnhanceModeB");
            }
        }


        /// <summary>
        /// Coupling mode occupies bits 7..6 of register 11. Unlike the neighbouring setters there
        /// is no unchanged-value guard, so assigning the current value still sends a register
        /// notification and raises PropertyChanged.
        /// </summary>
        public int CouplingModeR
        {
            get => this._couplingModeR;
            set
            {
                this._couplingModeR = value;
                List<UCPropertyNotifyModel> lstNotify = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index=11,
                        RGBType=RGBType.RED,
                        StartBitIndex=7,
                        EndBitIndex=6,
                        Value=value,
                    },
                };
                UCPropertyNotify?.Invoke(lstNotify);
                this.RaisePropertyChanged("CouplingModeR");
            }
        }
        /// <summary>
        /// Same unguarded write as the red mode, for the green channel.
        /// </summary>
        public int CouplingModeG
        {
            get => this._couplingModeG;
            set
            {
                this._couplingModeG = value;
                List<UCPropertyNotifyModel> lstNotify = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index=11,
                        RGBType=RGBType.GREEN,
                        StartBitIndex=7,
                        EndBitIndex=6,
                        Value=value,
                    },
                };
                UCPropertyNotify?.Invoke(lstNotify);
                this.RaisePropertyChanged("CouplingModeG");
            }
        }
        /// <summary>
        /// Same unguarded write as the red mode, for the blue channel.
        /// </summary>
        public int CouplingModeB
        {
            get => this._couplingModeB;
            set
            {
                this._couplingModeB = value;
                List<UCPropertyNotifyModel> lstNotify = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index=11,
                        RGBType=RGBType.BLUE,
                        StartBitIndex=7,
                        EndBitIndex=6,
                        Value=value,
                    },
                };
                UCPropertyNotify?.Invoke(lstNotify);
                this.RaisePropertyChanged("CouplingModeB");
            }
        }
        /// <summary>
        /// The grade uses bits 4..0 of register 11, so values 0 to 31 fit. Together with the grade
        /// enable at bit 5 and the mode at bits 7..6, all eight bits of register 11 belong to these
        /// three settings.
        /// </summary>
        public int CouplingOptimizationGradeR {
            get => this._couplingOptimizationGradeR;
            set
            {
                if (value == this._couplingOptimizationGradeR) return;
                this._couplingOptimizationGradeR = value;
                List<UCPropertyNotifyModel> lstNotify = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index=11,
                        RGBType=RGBType.RED,
                        StartBitIndex=4,
                        EndBitIndex=0,
                        Value=value,
                    },
                };
                UCPropertyNotify?.Invoke(lstNotify);
                this.RaisePropertyChanged("CouplingOptimizationGradeR");
            }
        }
        public int CouplingOptimizationGradeG
        {
            get => this._couplingOptimizationGradeG;
            set
            {
                if (value == this._couplingOptimizationGradeG) return;
                this._couplingOptimizationGradeG = value;
                List<UCPropertyNotifyModel> lstNotify = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index=11,
                        RGBType=RGBType.GREEN,
                        StartBitIndex=4,
                        EndBitIndex=0,
                        Value=value,
                    },
                };
                UCPropertyNotify?.Invoke(lstNotify);
                this.RaisePropertyChanged("CouplingOptimizationGradeG");
            }
        }
        public int CouplingOptimizationGradeB
        {
            get => this._couplingOptimizationGradeB;
            set
            {
                if (value == this._couplingOptimizationGradeB) return;
                this._couplingOptimizationGradeB = value;
                List<UCPropertyNotifyModel> lstNotify = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index=11,
                        RGBType=RGBType.BLUE,
                        StartBitIndex=4,
                        EndBitIndex=0,
                        Value=value,
                    },
                };
                UCPropertyNotify?.Invoke(lstNotify);
                this.RaisePropertyChanged("CouplingOptimizationGradeB");
            }
        }

        /// <summary>
        /// A single-bit enable at bit 5 of register 11 for each channel, between the mode field and
        /// the grade field.
        /// </summary>
        public bool CouplingOptimizationGradeEnableR {
            get => this._couplingOptimizationGradeEnableR;
            set
            {
                if (value == this._couplingOptimizationGradeEnableR) return;
                this._couplingOptimizationGradeEnableR = value;
                List<UCPropertyNotifyModel> lstNotify = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index=11,
                        RGBType=RGBType.RED,
                        StartBitIndex=5,
                        EndBitIndex=5,
                        Value=value?1:0,
                    },
                };
                UCPropertyNotify?.Invoke(lstNotify);
                this.RaisePropertyChanged("CouplingOptimizationGradeEnableR");
            }
        }
        public bool CouplingOptimizationGradeEnableG
        {
            get => this._couplingOptimizationGradeEnableG;
            set
            {
                if (value == this._couplingOptimizationGradeEnableG) return;
                this._couplingOptimizationGradeEnableG = value;
                List<UCPropertyNotifyModel> lstNotify = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index=11,
                        RGBType=RGBType.GREEN,
                        StartBitIndex=5,
                        EndBitIndex=5,
                        Value=value?1:0,
                    },
                };
                UCPropertyNotify?.Invoke(lstNotify);
                this.RaisePropertyChanged("CouplingOptimizationGradeEnableG");
            }
        }
        public bool CouplingOptimizationGradeEnableB
        {
            get => this._couplingOptimizationGradeEnableB;
            set
            {
                if (value == this._couplingOptimizationGradeEnableB) return;
                this._couplingOptimizationGradeEnableB = value;
                List<UCPropertyNotifyModel> lstNotify = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index=11,
                        RGBType=RGBType.BLUE,
                        StartBitIndex=5,
                        EndBitIndex=5,
                        Value=value?1:0,
                    },
                };
                UCPropertyNotify?.Invoke(lstNotify);
                this.RaisePropertyChanged("CouplingOptimizationGradeEnableB");
            }
        }

        /// <summary>
        /// The coefficient fills bits 7..3 of register 4, a five-bit field that holds 0 to 31. The
        /// value is passed as the field value, not shifted into position beforehand.
        /// </summary>
        public int CouplingCoefficientR {
            get => this._couplingCoefficientR;
            set
            {
                if (value == this._couplingCoefficientR) return;
                this._couplingCoefficientR = value;
                List<UCPropertyNotifyModel> lstNotify = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index=4,
                        RGBType=RGBType.RED,
                        StartBitIndex=7,
                        EndBitIndex=3,
                        Value=value,
                    },
                };
                UCPropertyNotify?.Invoke(lstNotify);
                this.RaisePropertyChanged("CouplingCoefficientR");
            }
        }
        public int CouplingCoefficientG
        {
            get => this._couplingCoefficientG;
            set
            {
                if (value == this._couplingCoefficientG) return;
                this._couplingCoefficientG = value;
                List<UCPropertyNotifyModel> lstNotify = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index=4,
                        RGBType=RGBType.GREEN,
                        StartBitIndex=7,
                        EndBitIndex=3,
                        Value=value,
                    },
                };
                UCPropertyNotify?.Invoke(lstNotify);
                this.RaisePropertyChanged("CouplingCoefficientG");
            }
        }
        public int CouplingCoefficientB
        {
            get => this._couplingCoefficientB;
            set
            {
                if (value == this._couplingCoefficientB) return;
                this._couplingCoefficientB = value;
                List<UCPropertyNotifyModel> lstNotify = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index=4,
                        RGBType=RGBType.BLUE,
                        StartBitIndex=7,
                        EndBitIndex=3,
                        Value=value,
                    },
                };
                UCPropertyNotify?.Invoke(lstNotify);
                this.RaisePropertyChanged("CouplingCoefficientB");
            }
        }
        /// <summary>
        /// First coupled-optimization value, written to bits 4..0 of register 7. The field is five
        /// bits wide and the value is not masked.
        /// </summary>
        public int CoupledOptimization1R {
            get => this._coupledOptimization1R;
            set
            {
                if (value == this._coupledOptimization1R) return;
                this._coupledOptimization1R = value;
                List<UCPropertyNotifyModel> lstNotify = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index=7,
                        RGBType=RGBType.RED,
                        StartBitIndex=4,
                        EndBitIndex=0,
                        Value=value,
                    },
                };
                UCPropertyNotify?.Invoke(lstNotify);
                this.RaisePropertyChanged("CoupledOptimization1R");
            }
        }
        public int CoupledOptimization1G
        {
            get => this._coupledOptimization1G;
            set
            {
                if (value == this._coupledOptimization1G) return;
                this._coupledOptimization1G = value;
                List<UCPropertyNotifyModel> lstNotify = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index=7,
                        RGBType=RGBType.GREEN,
                        StartBitIndex=4,
                        EndBitIndex=0,
                        Value=value,
                    },
                };
                UCPropertyNotify?.Invoke(lstNotify);
                this.RaisePropertyChanged("CoupledOptimization1G");
            }
        }
        public int CoupledOptimization1B
        {
            get => this._coupledOptimization1B;
            set
            {
                if (value == this._coupledOptimization1B) return;
                this._coupledOptimization1B = value;
                List<UCPropertyNotifyModel> lstNotify = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index=7,
                        RGBType=RGBType.BLUE,
                        StartBitIndex=4,
                        EndBitIndex=0,
                        Value=value,
                    },
                };
                UCPropertyNotify?.Invoke(lstNotify);
                this.RaisePropertyChanged("CoupledOptimization1B");
            }
        }

        /// <summary>
        /// This enable lives in a different register from its value, bit 7 of register 15. When
        /// both change, they are sent as two separate notifications.
        /// </summary>
        public bool CoupledOptimization1EnableR {
            get => this._coupledOptimization1EnableR;
            set
            {
                if (value == this._coupledOptimization1EnableR) return;
                this._coupledOptimization1EnableR = value;
                List<UCPropertyNotifyModel> lstNotify = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index=15,
                        RGBType=RGBType.RED,
                        StartBitIndex=7,
                        EndBitIndex=7,
                        Value=value?1:0,
                    },
                };
                UCPropertyNotify?.Invoke(lstNotify);
                this.RaisePropertyChanged("CoupledOptimization1EnableR");
            }
        }
        public bool CoupledOptimization1EnableG
        {
            get => this._coupledOptimization1EnableG;
            set
            {
                if (value == this._coupledOptimization1EnableG) return;
                this._coupledOptimization1EnableG = value;
                List<UCPropertyNotifyModel> lstNotify = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index=15,
                        RGBType=RGBType.GREEN,
                        StartBitIndex=7,
                        EndBitIndex=7,
                        Value=value?1:0,
                    },
                };
                UCPropertyNotify?.Invoke(lstNotify);
                this.RaisePropertyChanged("CoupledOptimization1EnableG");
            }
        }
        public bool CoupledOptimization1EnableB
        {
            get => this._coupledOptimization1EnableB;
            set
            {
                if (value == this._coupledOptimization1EnableB) return;
                this._coupledOptimization1EnableB = value;
                List<UCPropertyNotifyModel> lstNotify = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index=15,
                        RGBType=RGBType.BLUE,
                        StartBitIndex=7,
                        EndBitIndex=7,
                        Value=value?1:0,
                    },
                };
                UCPropertyNotify?.Invoke(lstNotify);
                this.RaisePropertyChanged("CoupledOptimization1EnableB");
            }
        }
        /// <summary>
        /// Second coupled-optimization value, written to bits 4..0 of register 12, with the same
        /// width and unmasked passing as the first.
        /// </summary>
        public int CoupledOptimization2R {
            get => this._coupledOptimization2R;
            set
            {
                if (value == this._coupledOptimization2R) return;
                this._coupledOptimization2R = value;
                List<UCPropertyNotifyModel> lstNotify = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index=12,
                        RGBType=RGBType.RED,
                        StartBitIndex=4,
                        EndBitIndex=0,
                        Value=value,
                    },
                };
                UCPropertyNotify?.Invoke(lstNotify);
                this.RaisePropertyChanged("CoupledOptimization2R");
            }
        }
        /// <summary>
        /// Green counterpart, differing only in the RGBType in its notification.
        /// </summary>
        public int CoupledOptimization2G
        {
            get => this._coupledOptimization2G;
            set
            {
                if (value == this._coupledOptimization2G) return;
                this._coupledOptimization2G = value;
                List<UCPropertyNotifyModel> lstNotify = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index=12,
                        RGBType=RGBType.GREEN,
                        StartBitIndex=4,
                        EndBitIndex=0,
                        Value=value,
                    },
                };
                UCPropertyNotify?.Invoke(lstNotify);
                this.RaisePropertyChanged("CoupledOptimization2G");
            }
        }
        #endregion
    }
}
