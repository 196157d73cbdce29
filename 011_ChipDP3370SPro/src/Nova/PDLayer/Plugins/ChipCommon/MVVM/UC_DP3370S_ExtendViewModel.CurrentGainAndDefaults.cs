/*
 * Maps the chip's gray-level compensation fields onto bit ranges of registers 26 and 27 for each
 * colour. Each change is announced through UCPropertyNotify and then raised as a property change.
 * The class also exposes gain display strings, a 108-step current gain lookup table, and get and
 * set of gain info through the shared _gainInfo object. Its commands include a restore-defaults
 * path: it reads selected bit fields from the current register list, overwrites the list with the
 * receiver card's defaults, writes the scan type and those fields back, and clears the gamma
 * smoothing flags. _chipSetting's K_MUL and K_GAMMAOPT decide which bit locations that path keeps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using LangStrResource;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ArrayOfDPChipsSetting;
using Nova.DMLayer.Object.ChipCommonData;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Object.XxController;
using Nova.PDLayer.Plugins.ChipsLoader;
using Nova.SILayer.HardwareWrapper;

namespace Nova.PDLayer.Plugins.ChipCommon.MVVM
{
    public partial class UC_DP3370S_ExtendViewModel : ViewModelBase, IUCPropertyNotify, IChipCurrentGain
    {
        #region IChipCurrentGain实现

        /// <summary>
        /// Each compensation setter stores the value, then passes UCPropertyNotify a list of
        /// register bit ranges to update, with StartBitIndex as the high bit and EndBitIndex as the
        /// low bit. Here that is bits 3..1 of register 26 for red. Assigning the value the field
        /// already holds sends nothing and raises no change.
        /// </summary>
        public int GrayLevel5RedCompensation
        {
            get => _grayLevel5RedCompensation;
            set
            {
                if (_grayLevel5RedCompensation != value)
                {
                    _grayLevel5RedCompensation = value;

                    // With no subscriber, the field still changes and the view is still notified,
                    // but no register update is requested.
                    UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                    {
                        new UCPropertyNotifyModel
                        {
                            Index = 26,
                            RGBType = RGBType.Red,
                            StartBitIndex = 3,
                            EndBitIndex = 1,
                            Value = value
                        }
                    });
                    // The property change is raised after the register request, so listeners of
                    // either see the new field value.
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Uses the same bits 3..1 of register 26 as the red and blue variants; only RGBType tells
        /// them apart and picks the colour's copy of the register.
        /// </summary>
        public int GrayLevel5GreenCompensation
        {
            get => _grayLevel5GreenCompensation;
            set
            {
                if (_grayLevel5GreenCompensation != value)
                {
                    _grayLevel5GreenCompensation = value;
                    UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                    {
                        new UCPropertyNotifyModel
                        {
                            Index = 26,
                            RGBType = RGBType.Green,
                            StartBitIndex = 3,
                            EndBitIndex = 1,
                            Value = value
                        }
                    });
                    RaisePropertyChanged();
                }
            }
        }

        public int GrayLevel5BlueCompensation
        {
            get => _grayLevel5BlueCompensation;
            set
            {
                if (_grayLevel5BlueCompensation != value)
                {
                    _grayLevel5BlueCompensation = value;
                    UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                    {
                        new UCPropertyNotifyModel
                        {
                            Index = 26,
                            RGBType = RGBType.Blue,
                            StartBitIndex = 3,
                            EndBitIndex = 1,
                            Value = value
                        }
                    });
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// The 3-bit value straddles two registers: its top bit goes to bit 0 of register 26 and
        /// its low two bits to bits 7..6 of register 27. For example, 5 (binary 101) sends 1 to
        /// register 26 and 1 (binary 01) to register 27. Both entries travel in one list, so the
        /// pair is requested together.
        /// </summary>
        public int GrayLevel6RedCompensation
        {
            get => _grayLevel6RedCompensation;
            set
            {
                if (_grayLevel6RedCompensation != value)
                {
                    _grayLevel6RedCompensation = value;
                    UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                    {
                        new UCPropertyNotifyModel
                        {
                            // For inputs 0..7, value >> 2 keeps only bit 2; the second entry masks
                            // with 3 to keep bits 1..0.
                            Index = 26,
                            RGBType = RGBType.Red,
                            StartBitIndex = 0,
                            EndBitIndex = 0,
                            Value = value >> 2
                        },
                        new UCPropertyNotifyModel
                        {
                            Index = 27,
                            RGBType = RGBType.Red,
                            StartBitIndex = 7,
                            EndBitIndex = 6,
                            Value = value & 3
                        }
                    });
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Same split across registers 26 and 27 as the red variant, for the green channel.
        /// </summary>
        public int GrayLevel6GreenCompensation
        {
            get => _grayLevel6GreenCompensation;
            set
            {
                if (_grayLevel6GreenCompensation != value)
                {
                    _grayLevel6GreenCompensation = value;
                    UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                    {
                        new UCPropertyNotifyModel
                        {
                            Index = 26,
                            RGBType = RGBType.Green,
                            StartBitIndex = 0,
                            EndBitIndex = 0,
                            Value = value >> 2
                        },
                        new UCPropertyNotifyModel
                        {
                            Index = 27,
                            RGBType = RGBType.Green,
                            StartBitIndex = 7,
                            EndBitIndex = 6,
                            Value = value & 3
                        }
                    });
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Same split across registers 26 and 27 as the red variant, for the blue channel.
        /// </summary>
        public int GrayLevel6BlueCompensation
        {
            get => _grayLevel6BlueCompensation;
            set
            {
                if (_grayLevel6BlueCompensation != value)
                {
                    _grayLevel6BlueCompensation = value;
                    UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                    {
                        new UCPropertyNotifyModel
                        {
                            Index = 26,
                            RGBType = RGBType.Blue,
                            StartBitIndex = 0,
                            EndBitIndex = 0,
                            Value = value >> 2
                        },
                        new UCPropertyNotifyModel
                        {
                            Index = 27,
                            RGBType = RGBType.Blue,
                            StartBitIndex = 7,
                            EndBitIndex = 6,
                            Value = value & 3
                        }
                    });
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Fills bits 5..3 of register 27, just below the low part of level 6, so levels 6, 7 and 8
        /// together cover all eight bits of register 27.
        /// </summary>
        public int GrayLevel7RedCompensation
        {
            get => _grayLevel7RedCompensation;
            set
            {
                if (_grayLevel7RedCompensation != value)
                {
                    _grayLevel7RedCompensation = value;
                    UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                    {
                        new UCPropertyNotifyModel
                        {
                            Index = 27,
                            RGBType = RGBType.Red,
                            StartBitIndex = 5,
                            EndBitIndex = 3,
                            Value = value
                        }
                    });
                    RaisePropertyChanged();
                }
            }
        }

        public int GrayLevel7GreenCompensation
        {
            get => _grayLevel7GreenCompensation;
            set
            {
                if (_grayLevel7GreenCompensation != value)
                {
                    _grayLevel7GreenCompensation = value;
                    UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                    {
                        new UCPropertyNotifyModel
                        {
                            Index = 27,
                            RGBType = RGBType.Green,
                            StartBitIndex = 5,
                            EndBitIndex = 3,
                            Value = value
                        }
                    });
                    RaisePropertyChanged();
                }
            }
        }

        public int GrayLevel7BlueCompensation
        {
            get => _grayLevel7BlueCompensation;
            set
            {
                if (_grayLevel7BlueCompensation != value)
                {
                    _grayLevel7BlueCompensation = value;
                    UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                    {
                        new UCPropertyNotifyModel
                        {
                            Index = 27,
                            RGBType = RGBType.Blue,
                            StartBitIndex = 5,
                            EndBitIndex = 3,
                            Value = value
                        }
                    });
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Takes the lowest three bits, 2..0, of register 27.
        /// </summary>
        public int GrayLevel8RedCompensation
        {
            get => _grayLevel8RedCompensation;
            set
            {
                if (_grayLevel8RedCompensation != value)
                {
                    _grayLevel8RedCompensation = value;
                    UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                    {
                        new UCPropertyNotifyModel
                        {
                            Index = 27,
                            RGBType = RGBType.Red,
                            StartBitIndex = 2,
                            EndBitIndex = 0,
                            Value = value
                        }
                    });
                    RaisePropertyChanged();
                }
            }
        }

        public int GrayLevel8GreenCompensation
        {
            get => _grayLevel8GreenCompensation;
            set
            {
                if (_grayLevel8GreenCompensation != value)
                {
                    _grayLevel8GreenCompensation = value;
                    UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                    {
                        new UCPropertyNotifyModel
                        {
                            Index = 27,
                            RGBType = RGBType.Green,
                            StartBitIndex = 2,
                            EndBitIndex = 0,
                            Value = value
                        }
                    });
                    RaisePropertyChanged();
                }
            }
        }

        public int GrayLevel8BlueCompensation
        {
            get => _grayLevel8BlueCompensation;
            set
            {
                if (_grayLevel8BlueCompensation != value)
                {
                    _grayLevel8BlueCompensation = value;
                    UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>
                    {
                        new UCPropertyNotifyModel
                        {
                            Index = 27,
                            RGBType = RGBType.Blue,
                            StartBitIndex = 2,
                            EndBitIndex = 0,
                            Value = value
                        }
                    });
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// A KColor of zero hides the colour temperature controls and any other value shows them.
        /// The visibility is only recomputed when this method runs.
        /// </summary>
        private void UpdateColorTemperatureAdjustmentVisibility()
        {
            ColorTemperatureAdjustmentVisibility = KColor == 0 ? Visibility.Collapsed : Visibility.Visible;
        }

        public Visibility ColorTemperatureAdjustmentVisibility
        {
            get => _colorTemperatureAdjustmentVisibility;
            set
            {
                // The early return skips the change notification when the visibility is unchanged.
                if (_colorTemperatureAdjustmentVisibility == value) return;
                _colorTemperatureAdjustmentVisibility = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The getter appends the unit on every read and the setter stores the text as given, so
        /// values set here should be bare numbers. Writing the getter's output back would add the
        /// unit a second time.
        /// </summary>
        public string GainsR
        {
            get => this.gainsR + "mA";
            set
            {
                this.gainsR = value;
                RaisePropertyChanged();
            }
        }

        public string GainsG
        {
            get => this.gainsG + "mA";
            set
            {
                this.gainsG = value;
                RaisePropertyChanged();
            }
        }

        public string GainsB
        {
            get => this.gainsB + "mA";
            set
            {
                this.gainsB = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Same pattern as GainsR for the error values: a bare number goes in and the number with
        /// its unit comes out.
        /// </summary>
        public string GainserrR
        {
            get => this.gainserrR + "mA";
            set
            {
                this.gainserrR = value;
                RaisePropertyChanged();
            }
        }

        public string GainserrG
        {
            get => this.gainserrG + "mA";
            set
            {
                this.gainserrG = value;
                RaisePropertyChanged();
            }
        }

        public string GainserrB
        {
            get => gainserrB + "mA";
            set
            {
                this.gainserrB = value;
                RaisePropertyChanged();
            }
        }
        #endregion

        /// <summary>
        /// 创建用来总增益的查找表
        /// </summary>
        /// <returns></returns>
        public CurrentGainStepInfo CreateDefineCurrentGainStepInfo()
        {

            // Each kept raw value's gain is its low six bits plus one, times its top two bits plus
            // one (a factor of 1 to 4), divided by 128.
            CurrentGainStepInfo currentGainStepInfo = new CurrentGainStepInfo();

            // 108 is the count of raw values kept: 39 in 25..63, 32 in 96..127, 21 in 171..191 and
            // 16 in 240..255.
            currentGainStepInfo.TotalStep = 108;

            // All 256 byte values are visited, but only the four ranges below enter the table.
            for (int index = 0; index < 256; index++)
            {
                var registorGainMapping = new RegistorGainMapping();
                // Index 25 gives (25+1)*1/128 = 0.203125 and 63 gives 64/128 = 0.5. For 96, the
                // low bits are 32 and the top bits 1, so the gain is 33*2/128 = 0.515625, just
                // above 0.5. Likewise 127 gives 1.0, 171 gives 44*3/128 = 1.03125, 191 gives 1.5,
                // 240 gives 49*4/128 = 1.53125 and 255 gives 2.0, so the gain rises with the step
                // key across all four ranges.
                if (index >= 25 && index <= 63)
                {
                    registorGainMapping.RegistorValue = (byte)index;
                    // Step keys are contiguous from 0 to 107, matching TotalStep = 108: raw
                    // indices 25..63 give keys 0..38, 96..127 give 39..70, 171..191 give 71..91
                    // and 240..255 give 92..107. RegistorValue is the raw index, not the step key.
                    registorGainMapping.CurrentGain = ((index & 0x3F) + 1) * (((index >> 6) & 3) + 1) / 128.0f;
                    currentGainStepInfo.GainStepMapping.Add(index - 25, registorGainMapping);
                }
                else if (index >= 96 && index <= 127)
                {
                    registorGainMapping.RegistorValue = (byte)index;
                    registorGainMapping.CurrentGain = ((index & 0x3F) + 1) * (((index >> 6) & 3) + 1) / 128.0f;
                    currentGainStepInfo.GainStepMapping.Add(index - 57, registorGainMapping);
                }
                else if (index >= 171 && index <= 191)
                {
                    registorGainMapping.RegistorValue = (byte)index;
                    registorGainMapping.CurrentGain = ((index & 0x3F) + 1) * (((index >> 6) & 3) + 1) / 128.0f;
                    currentGainStepInfo.GainStepMapping.Add(index - 100, registorGainMapping);
                }
                else if (index >= 240 && index <= 255)
                {
                    registorGainMapping.RegistorValue = (byte)index;
                    registorGainMapping.CurrentGain = ((index & 0x3F) + 1) * (((index >> 6) & 3) + 1) / 128.0f;
                    currentGainStepInfo.GainStepMapping.Add(index - 148, registorGainMapping);
                }
            }
            return currentGainStepInfo;
        }


        /// <summary>
        /// 设置增益信息
        /// </summary>
        /// <param name="gainInfo"> 增益信息 </param>
        public void SetGainInfo(GainInfo gainInfo)
        {
            // A null argument leaves both the held gain info and the current gain properties as
            // they were.
            if (gainInfo == null)
            {
                return;
            }
            // The held object is the one GetGainInfo later fills and returns; the gains are cast
            // to ushort to fit the current gain properties.
            _gainInfo = gainInfo;
            this.SynAdjustEnable = _gainInfo.IsSynAdjust;
            this.RCurrentGain = (ushort)_gainInfo.RGain;
            this.GCurrentGain = (ushort)_gainInfo.GGain;
            this.BCurrentGain = (ushort)_gainInfo.BGain;
        }

        /// <summary>
        /// 获取增益信息
        /// </summary>
        /// <returns></returns>
        public GainInfo GetGainInfo()
        {
            // Creating the object on demand lets this run before any SetGainInfo call; fields not
            // assigned below then keep GainInfo's own defaults.
            if (_gainInfo == null)
            {
                _gainInfo = new GainInfo();
            }
            // All four fields are refreshed from the view model on every call, so the result
            // reflects edits made since SetGainInfo.
            _gainInfo.IsSynAdjust = this.SynAdjustEnable;
            _gainInfo.RGain = this.RCurrentGain;
            _gainInfo.GGain = this.GCurrentGain;
            _gainInfo.BGain = this.BCurrentGain;
            return _gainInfo;
        }

        /// <summary>
        /// 当前增益查找表索引
        /// </summary>
        /// <returns></returns>
        public CurrentGainStepInfo GetGainStepInfo()
        {
            // Returns the held table without building one; CreateDefineCurrentGainStepInfo builds
            // and returns a new table but does not store it in this field.
            return this._currentGainStepInfo;
        }

        /// <summary>
        /// 获取默认增益
        /// </summary>
        /// <returns></returns>
        public DefaultGain GetDefaultGain()
        {
            // Returns a new object on each call, so a caller can change it without affecting what
            // other callers receive.
            return new DefaultGain()
            {
                RLevel = 63,
                GLevel = 63,
                BLevel = 63,
            };
        }

        /// <summary>
        /// 联动调节使能
        /// </summary>
        public bool SynAdjustEnable
        {
            get
            {
                return this._synAdjustEnable;
            }
            set
            {
                // Unlike the compensation setters, there is no equality check, so every assignment
                // raises a change, including the one SetGainInfo makes.
                this._synAdjustEnable = value;
                RaisePropertyChanged("SynAdjustEnable");
            }
        }


        /// <summary>
        /// 红色当前增益百分比（控制器增益）
        /// </summary>
        public string RCurrentGainPercent
        {
            get
            {
                return this._rCurrentGainPercent;
            }
            // Stores the display text as given; no percentage is computed in this setter.
            set
            {
                this._rCurrentGainPercent = value;
                RaisePropertyChanged("RCurrentGainPercent");
            }
        }

        /// <summary>
        /// 绿色当前增益百分比（控制器增益）
        /// </summary>
        public string GCurrentGainPercent
        {
            get
            {
                return this._gCurrentGainPercent;
            }
            set
            {
                this._gCurrentGainPercent = value;
                RaisePropertyChanged("GCurrentGainPercent");
            }
        }

        /// <summary>
        /// 蓝色当前增益百分比（控制器增益）
        /// </summary>
        public string BCurrentGainPercent
        {
            get
            {
                return this._bCurrentGainPercent;
            }
            set
            {
                this._bCurrentGainPercent = value;
                RaisePropertyChanged("BCurrentGainPercent");
            }
        }

        public RelayCommand BtnSettingConfig
        {
            get
            {
                // Created on first read and then cached, so every binding gets the same command
                // instance.
                if (_btnSettingConfig == null)
                {
                    _btnSettingConfig = new RelayCommand(() => { OnSetConfig(); });
                }
                return _btnSettingConfig;
            }
        }

        public RelayCommand CheckSettingConfig
        {
            get
            {
                if (_checkSettingConfig == null)
                {
                    // The cached command runs CheckBox_Click, which sends through
                    // SendRemoveCheckBadPointsDataV3.
                    _checkSettingConfig = new RelayCommand(() => { CheckBox_Click(); });
                }
                return _checkSettingConfig;
            }
        }
        public RelayCommand BtnSettingDefault
        {
            get
            {
                if (_btnSettingDefault == null)
                {
                    // The lambda reads RegisterList when the command runs, not when it is created,
                    // so a list assigned later is the one reset.
                    _btnSettingDefault = new RelayCommand(() => { OnSetConfigDefault(RegisterList); });
                }
                return _btnSettingDefault;
            }
        }

        private void OnSetConfigDefault(List<Register> registers)
        {
            // A missing or empty list resets nothing. Past this check the method indexes registers
            // up to 29, so the list needs at least 30 entries.
            if (registers == null || registers.Count == 0)
            {
                return;
            }
            // The driver chip type, and below the scan type, come from the first module only, so
            // ModuleInfos must hold at least one entry.
            int driverChipType = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
            ReceiverCard receiverCard = FourthChipLoader.GetFourthGenerationReceiverCard(ModuleChipTypeHelpher.Parse(driverChipType));
            // Without a matching receiver card there are no defaults, so the registers stay
            // unchanged and no message is shown.
            if (receiverCard == null)
            {
                return;
            }
            int scanType = (int)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            // These reads must come before the copy loop, which overwrites the whole list; each
            // captured bit field is written back afterwards so it survives the reset. Bit
            // positions are given high then low, as in bits 2..0 of register 20's red byte.
            int vsyncDelay = (int)UIntOperation.GetBitsValue(registers[20].R, 2, 0);
            int engR_Instr_03_modify = (int)UIntOperation.GetBitsValue(registers[29].R, 6, 6);
            int engR_Instr_13_modify, engR_Instr_13_blank_4modify;
            // This field is assigned only in the non-zero K_MUL branch. It is still initialised
            // because the compiler cannot tie that branch to the matching branch where it is
            // written back.
            int engR_Instr_13_blank_2modify = 0;
            // K_MUL decides where these fields live. With zero, they are a 3-bit field at register
            // 4 bits 2..0 and one bit at register 29 bit 7. Otherwise, they are a 2-bit field at
            // bits 1..0, one bit at register 18 bit 0 and another at register 29 bit 7. The
            // write-back uses the same test, so each value returns to where it was read.
            if (_chipSetting.K_MUL == 0)
            {
                engR_Instr_13_modify = (int)UIntOperation.GetBitsValue(registers[4].R, 2, 0);
                engR_Instr_13_blank_4modify = (int)UIntOperation.GetBitsValue(registers[29].R, 7, 7);
            }
            else
            {
                engR_Instr_13_modify = (int)UIntOperation.GetBitsValue(registers[4].R, 1, 0);
                engR_Instr_13_blank_4modify = (int)UIntOperation.GetBitsValue(registers[18].R, 0, 0);
                engR_Instr_13_blank_2modify = (int)UIntOperation.GetBitsValue(registers[29].R, 7, 7);
            }
            int data_delay = (int)UIntOperation.GetBitsValue(registers[10].R, 7, 6);
            // pre_ck_n, and below it otp_lp and offLevel, are read from the wider V value rather
            // than the red byte, and are written back through RGBType.VRed.
            int pre_ck_n = (int)UIntOperation.GetBitsValue(registers[10].V, 8, 0);
            int reg_sck6modify = (int)UIntOperation.GetBitsValue(registers[13].R, 7, 7);
            int crd_sclk_cnt = (int)UIntOperation.GetBitsValue(registers[1].R, 6, 0);
            int crl_sclk_cnt = (int)UIntOperation.GetBitsValue(registers[2].R, 6, 0);
            int reg_slp_rst_keep = (int)UIntOperation.GetBitsValue(registers[18].R, 3, 3);
            int adc_LP = (int)UIntOperation.GetBitsValue(registers[22].R, 7, 5);
            int otp_lp = (int)UIntOperation.GetBitsValue(registers[5].V, 1, 0);
            int regAutoVrange;
            // A K_GAMMAOPT of 1 keeps register 16 bit 7 and 2 keeps register 22 bits 3..2. Any
            // other value keeps nothing, and the default stays because the matching write-back is
            // skipped too.
            if (_chipSetting.K_GAMMAOPT == 1)
            {
                regAutoVrange = (int)UIntOperation.GetBitsValue(registers[16].R, 7, 7);
            }
            else if (_chipSetting.K_GAMMAOPT == 2)
            {
                regAutoVrange = (int)UIntOperation.GetBitsValue(registers[22].R, 3, 2);
            }
            else
            {
                regAutoVrange = 0;
            }
            int offLevel = (int)UIntOperation.GetBitsValue(registers[11].V, 15, 14);
            int repair_width = (int)UIntOperation.GetBitsValue(registers[20].R, 5, 4);
            // Register 16 bit 7 is read here as well as for K_GAMMAOPT 1. Both reads hold the bit
            // from before the reset, so the two write-backs agree and this bit is kept in every
            // case.
            int sleeppen_wsby_reset_en = (int)UIntOperation.GetBitsValue(registers[16].R, 7, 7);
            RegValueGroup[] regValueDefault = receiverCard.ConstData.ChipRegisterGroups;
            // Only as many registers as both lists hold are reset. If the defaults are shorter,
            // trailing registers keep their current values; extra defaults are ignored.
            var length = Math.Min(regValueDefault.Count(), registers.Count);
            for (int i = 0; i < length; i++)
            {
                registers[i].R = regValueDefault[i].Red;
                registers[i].G = regValueDefault[i].Green;
                registers[i].B = regValueDefault[i].Blue;
                // V takes the VRed default, so the wide value is reset along with the three colour
                // bytes.
                registers[i].V = regValueDefault[i].VRed;
            }
            // Bits 6..0 of register 0 get the scan type minus one on all three colours; for
            // example, a scan type of 32 writes 31.
            WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, 0, 6, 0, (byte)(scanType - 1));
            WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, 20, 2, 0, (byte)vsyncDelay);
            WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, 29, 6, 6, (byte)engR_Instr_03_modify);

            if (_chipSetting.K_MUL == 0)
            {
                WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, 4, 2, 0, (byte)engR_Instr_13_modify);
                WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, 29, 7, 7, (byte)engR_Instr_13_blank_4modify);
            }
            else
            {
                WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, 4, 1, 0, (byte)engR_Instr_13_modify);
                WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, 18, 0, 0, (byte)engR_Instr_13_blank_4modify);
                WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, 29, 7, 7, (byte)engR_Instr_13_blank_2modify);
            }

            WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, 10, 7, 6, (byte)data_delay);
            WriteRegisterHelper.WriteRegister(registers, RGBType.VRed, 10, 8, 0, (ushort)pre_ck_n);
            WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, 13, 7, 7, (byte)reg_sck6modify);
            WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, 1, 6, 0, (byte)crd_sclk_cnt);
            WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, 2, 6, 0, (byte)crl_sclk_cnt);
            WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, 18, 3, 3, (byte)reg_slp_rst_keep);
            WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, 22, 7, 5, (byte)adc_LP);
            WriteRegisterHelper.WriteRegister(registers, RGBType.VRed, 5, 1, 0, (byte)otp_lp);

            if (_chipSetting.K_GAMMAOPT == 1)
            {
                WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, 16, 7, 7, (byte)regAutoVrange);
            }
            else if (_chipSetting.K_GAMMAOPT == 2)
            {
                WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, 22, 3, 2, (byte)regAutoVrange);
            }
            WriteRegisterHelper.WriteRegister(registers, RGBType.VRed, 11, 15, 14, (ushort)offLevel);
            WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, 20, 5, 4, (byte)repair_width);
            WriteRegisterHelper.WriteRegister(registers, RGBType.RGB, 16, 7, 7, (byte)sleeppen_wsby_reset_en);
            // Runs only after the list holds its final values, so it sees the restored registers.
            this.UpDataIsExternalResistor(registers);
            // The gamma smoothing flags are cleared, and the success message appears only after
            // every write has been made.
            this.GammaSmoothEnableR = false;
            this.GammaSmoothEnableG = false;
            this.GammaSmoothEnableB = false;
            Controls.MessageBox.NovaMessageBox.Show(ModeBase.GetLangStrEx("恢复默认值成功!", "Chip_RestoreDefaultSuccess"));
        }

        /// <summary>
        /// Bound through BtnSettingConfig; it sends through SendRemoveBadPointsDataV3 with no
        /// checks of its own.
        /// </summary>
        private void OnSetConfig()
        {
            this.SendRemoveBadPointsDataV3();
        }

        /// <summary>
        /// 删除坏点检测被点击
        /// </summary>
        private void CheckBox_Click()
        {
            // Bound through CheckSettingConfig and runs with no checks of its own.
            this.SendRemoveCheckBadPointsDataV3();

        }
    }
}
