/*
 * Maps blank-point gray level, black-screen energy saving, channel open speed and color
 * temperature settings onto bit fields of per-channel chip registers. Most setters store their
 * backing field, then build a list of UCPropertyNotifyModel entries and pass the whole list to
 * UCPropertyNotify in one call. Each entry gives a register index, a channel (R, G, B, or RGB for
 * all three), a bit range with the high bit first, and a value. With no handler attached the
 * register write is skipped, but the property still changes and raises its notification.
 * RegisterList is the shared state read back: MaxGrayLevel and the GrayLevelB total are rebuilt
 * from it rather than from the backing fields. Registers 10, 24, 25 and 26 are shared by several
 * properties, so each entry names only its own bit range.
 */
using ChipCommon.Interfaces;
using ChipCommon.Model;
using GalaSoft.MvvmLight;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Nova.PDLayer.Plugins.ChipCommon.MVVM
{
    public partial class UC_DP3370S_ExtendViewModel : ViewModelBase, IUCPropertyNotify, IChipCurrentGain
    {
        /// <summary>
        /// 空白点灰度值
        /// </summary>
        public int GrayLevelB
        {
            get
            {
                // May hold the clamped value or a total rebuilt from RegisterList by one of the
                // part setters, whichever ran last.
                return _grayLevelB;
            }
            set
            {
                // The value is stored first and then clamped. MaxGrayLevel recomputes its limit
                // from RegisterList on every read, so the clamp follows whatever those registers
                // hold now; with a limit of 484, a request of 600 becomes 484.
                _grayLevelB = value;
                if (_grayLevelB > MaxGrayLevel)
                {
                    _grayLevelB = MaxGrayLevel;
                }

                // The low six bits go to register 17. For example, 75 & 0x3F = 11. The other parts
                // are taken from the clamped value, shifted right by 6, 7 and 8.
                GrayLevelB1 = (byte)(_grayLevelB & 0x3F);
                // Each part setter returns early when its part is unchanged, so only parts that
                // actually moved reach the register handler.
                GrayLevelB2 = (byte)(_grayLevelB >> 6);
                GrayLevelB3 = (byte)(_grayLevelB >> 7);
                // Each part assignment sends its own entry and then overwrites _grayLevelB with
                // the total read back from RegisterList. After these lines the stored total
                // reflects the registers, which need not equal the clamped value.
                GrayLevelB4 = (byte)(_grayLevelB >> 8);

                // Raised even when no part changed, so bindings pick up the clamped value after an
                // over-range entry.
                RaisePropertyChanged("GrayLevelB");
            }
        }

        /// <summary>
        /// Low part of the blank-point total, written to the B channel of register 17 only.
        /// </summary>
        public int GrayLevelB1
        {
            get
            {
                return _grayLevelB1;
            }
            set
            {
                // An unchanged value sends nothing and leaves the total as it was.
                if (_grayLevelB1 == value) return;
                _grayLevelB1 = value;
                // The range runs high to low: StartBitIndex 5 and EndBitIndex 0 cover six bits,
                // values 0 to 63.
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>()
                {
                   new UCPropertyNotifyModel(){Index = 17 ,RGBType = RGBType.B ,StartBitIndex = 5 ,EndBitIndex = 0 ,Value = value}
                });
                // The total is rebuilt from the register copies after the notify rather than from
                // the fields, so it shows whatever the handler left in RegisterList. The parts are
                // bits 5..0 of register 17 B, plus bit 3 of register 20 B times 64, bit 2 of
                // register 21 B times 128, and bit 4 of register 22 B times 256. For example, a
                // low field of 10 with only the register 20 bit set gives 10 + 64 = 74.
                _grayLevelB = (int)(UIntOperation.GetBitsValue(RegisterList[17].B, 5, 0) + UIntOperation.GetBitsValue(RegisterList[20].B, 3, 3) * 64u + UIntOperation.GetBitsValue(RegisterList[21].B, 2, 2) * 128u + UIntOperation.GetBitsValue(RegisterList[22].B, 4, 4) * 256u);
                // Only the total is announced; no change is raised under this part's own name.
                RaisePropertyChanged("GrayLevelB");
            }
        }

        /// <summary>
        /// Part of the total held in the single bit 3 of register 20 on the B channel, worth 64 in
        /// the rebuilt sum.
        /// </summary>
        public int GrayLevelB2
        {
            get
            {
                return _grayLevelB2;
            }
            set
            {
                // A repeated value skips both the register entry and the rebuild of the total.
                if (_grayLevelB2 == value) return;
                _grayLevelB2 = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>()
                {
                   new UCPropertyNotifyModel(){Index = 20 ,RGBType = RGBType.B ,StartBitIndex = 3 ,EndBitIndex = 3 ,Value = value}
                });
                // This is the same four-part rebuild as in GrayLevelB1, so every part setter
                // leaves the same total for the same register contents.
                _grayLevelB = (int)(UIntOperation.GetBitsValue(RegisterList[17].B, 5, 0) + UIntOperation.GetBitsValue(RegisterList[20].B, 3, 3) * 64u + UIntOperation.GetBitsValue(RegisterList[21].B, 2, 2) * 128u + UIntOperation.GetBitsValue(RegisterList[22].B, 4, 4) * 256u);
                RaisePropertyChanged("GrayLevelB");
            }
        }

        /// <summary>
        /// Part of the total held in bit 2 of register 21 on the B channel, worth 128. Bit 3 of
        /// that register is written by ColorTemperatureEnable for all channels.
        /// </summary>
        public int GrayLevelB3
        {
            get
            {
                return _grayLevelB3;
            }
            set
            {
                // A repeated value skips both the register entry and the rebuild.
                if (_grayLevelB3 == value) return;
                _grayLevelB3 = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>()
                {
                   new UCPropertyNotifyModel(){Index = 21 ,RGBType = RGBType.B ,StartBitIndex = 2 ,EndBitIndex = 2 ,Value = value}
                });
                _grayLevelB = (int)(UIntOperation.GetBitsValue(RegisterList[17].B, 5, 0) + UIntOperation.GetBitsValue(RegisterList[20].B, 3, 3) * 64u + UIntOperation.GetBitsValue(RegisterList[21].B, 2, 2) * 128u + UIntOperation.GetBitsValue(RegisterList[22].B, 4, 4) * 256u);
                RaisePropertyChanged("GrayLevelB");
            }
        }

        /// <summary>
        /// Part of the total held in bit 4 of register 22 on the B channel, worth 256. Bits 7..5 of
        /// the same register's R channel feed MaxGrayLevel instead.
        /// </summary>
        public int GrayLevelB4
        {
            get
            {
                return _grayLevelB4;
            }
            set
            {
                // A repeated value skips both the register entry and the rebuild.
                if (_grayLevelB4 == value) return;
                _grayLevelB4 = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>()
                {
                   new UCPropertyNotifyModel(){Index = 22 ,RGBType = RGBType.B ,StartBitIndex = 4 ,EndBitIndex = 4 ,Value = value}
                });
                _grayLevelB = (int)(UIntOperation.GetBitsValue(RegisterList[17].B, 5, 0) + UIntOperation.GetBitsValue(RegisterList[20].B, 3, 3) * 64u + UIntOperation.GetBitsValue(RegisterList[21].B, 2, 2) * 128u + UIntOperation.GetBitsValue(RegisterList[22].B, 4, 4) * 256u);
                RaisePropertyChanged("GrayLevelB");
            }
        }

        /// <summary>
        /// 最大灰度值
        /// </summary>
        public int MaxGrayLevel
        {
            get
            {
                // Recomputed on every read: bits 6..0 of register 2 R (0 to 127), plus bit 3 of
                // register 18 R times 128, plus bits 7..5 of register 22 R times 256. For example,
                // 100 + 1×128 + 1×256 = 484.
                _maxGrayLevel = (int)UIntOperation.GetBitsValue(RegisterList[2].R, 6, 0) + (int)UIntOperation.GetBitsValue(RegisterList[18].R, 3, 3) * 128 + (int)UIntOperation.GetBitsValue(RegisterList[22].R, 7, 5) * 256;
                return _maxGrayLevel;
            }
            set
            {
                // The stored value is replaced the next time the getter runs, so setting this does
                // not change the limit used by GrayLevelB.
                _maxGrayLevel = value;
                RaisePropertyChanged("MaxGrayLevel");
            }
        }

        /// <summary>
        /// 黑屏节能
        /// </summary>
        public bool BlackScreenEnergySavingEnable
        {
            get => _blackScreenEnergySavingEnable;
            set
            {
                // A duplicate value returns before any register entry is sent.
                if (value == _blackScreenEnergySavingEnable) return;
                _blackScreenEnergySavingEnable = value;

                // The field is set before the update, so the register gets the new state. Turning
                // this off writes 0 to the field; turning it back on writes level + 1.
                UpdateBlackScreenEnergySaving();
                RaisePropertyChanged("BlackScreenEnergySavingEnable");
            }
        }

        /// <summary>
        /// 黑色变反色
        /// </summary>
        public bool BlackScreenEnergySavingContraryEnable
        {
            get => _blackScreenEnergySavingContraryEnable;
            set
            {
                if (value == _blackScreenEnergySavingContraryEnable) return;
                // Only stored and announced; this setter sends no register entry.
                _blackScreenEnergySavingContraryEnable = value;
                RaisePropertyChanged("BlackScreenEnergySavingContraryEnable");
            }
        }

        /// <summary>
        /// 节能
        /// </summary>
        public int BlackScreenEnergySaving
        {
            get => _blackScreenEnergySaving;
            set
            {
                if (value == _blackScreenEnergySaving) return;
                _blackScreenEnergySaving = value;

                // While energy saving is disabled, a level change still sends an entry, but its
                // value stays 0.
                UpdateBlackScreenEnergySaving();
                RaisePropertyChanged("BlackScreenEnergySaving");
            }
        }

        /// <summary>
        /// Encodes both the enable flag and the level into bits 5..4 of register 10 for all three
        /// channels. Open speed bit 2 and enhanced bit 3 in the same register are written
        /// elsewhere.
        /// </summary>
        private void UpdateBlackScreenEnergySaving()
        {
            // The two-bit field holds 0 to 3. Here 0 means off, and 1 to 3 stand for levels 0 to
            // 2; enabled at level 2 gives 3.
            var triggerList = new List<UCPropertyNotifyModel>()
            {
                new UCPropertyNotifyModel(){Index = 10 ,RGBType = RGBType.RGB ,StartBitIndex = 5 ,EndBitIndex = 4 ,Value = BlackScreenEnergySavingEnable?BlackScreenEnergySaving+1:0}
            };

            UCPropertyNotify?.Invoke(triggerList);
        }

        /// <summary>
        /// 节能,显示使用
        /// </summary>
        public KeyAndValue BlackScreenEnergySavingItem
        {
            get => _BlackScreenEnergySavingItem;
            set
            {
                // A null selection keeps the current item and level unchanged.
                if(value == null)
                    return;
                // The item stored is the collection's own instance with the same Key, not the
                // passed object, and becomes null when none matches. A null item source makes
                // FirstOrDefault throw.
                _BlackScreenEnergySavingItem = BlackScreenEnergySaving_ItemSource.FirstOrDefault(x => value.Key == x.Key);
                // Routed through BlackScreenEnergySaving so its setter writes the register; an
                // equal level sends nothing.
                BlackScreenEnergySaving = value.Key;
                RaisePropertyChanged("BlackScreenEnergySavingItem");
            }
        }

        /// <summary>
        /// 节能选择.Item源
        /// </summary>
        public ObservableCollection<KeyAndValue> BlackScreenEnergySaving_ItemSource
        {
            get => _blackScreenEnergySaving_ItemSource;
            set
            {
                // There is no equality check, so assigning the same collection raises a change
                // again.
                _blackScreenEnergySaving_ItemSource = value;
                RaisePropertyChanged("BlackScreenEnergySaving_ItemSource");
            }
        }

        /// <summary>
        /// Per-channel value in bits 3..0 of register 29, which hold 0 to 15. The G and B
        /// properties below use the same register and bits on their own channels.
        /// </summary>
        public byte RBlackScreenPowerOptimization
        {
            get => _rBlackScreenPowerOptimization;
            set
            {
                if (value == _rBlackScreenPowerOptimization)
                    return;
                _rBlackScreenPowerOptimization = value;

                var triggerList = new List<UCPropertyNotifyModel>();
                // A single entry on the R channel only; the G and B bits in register 29 are left
                // to their own properties.
                triggerList.Add(new UCPropertyNotifyModel() { Index = 29, RGBType = RGBType.R, StartBitIndex = 3, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(triggerList);
                RaisePropertyChanged("RBlackScreenPowerOptimization");
            }
        }

        /// <summary>
        /// 黑屏省电定值-G通道
        /// </summary>
        public byte GBlackScreenPowerOptimization
        {
            get => _gBlackScreenPowerOptimization;
            set
            {
                if (value == _gBlackScreenPowerOptimization)
                    return;
                _gBlackScreenPowerOptimization = value;

                var triggerList = new List<UCPropertyNotifyModel>();
                // Same register 29 bits 3..0 as the R setting, on the G channel.
                triggerList.Add(new UCPropertyNotifyModel() { Index = 29, RGBType = RGBType.G, StartBitIndex = 3, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(triggerList);
                RaisePropertyChanged("GBlackScreenPowerOptimization");
            }
        }

        /// <summary>
        /// 黑屏省电定值-B通道
        /// </summary>
        public byte BBlackScreenPowerOptimization
        {
            get => _bBlackScreenPowerOptimization;
            set
            {
                if (value == _bBlackScreenPowerOptimization)
                    return;
                _bBlackScreenPowerOptimization = value;

                var triggerList = new List<UCPropertyNotifyModel>();
                // Same register 29 bits 3..0 as the R setting, on the B channel.
                triggerList.Add(new UCPropertyNotifyModel() { Index = 29, RGBType = RGBType.B, StartBitIndex = 3, EndBitIndex = 0, Value = value });
                UCPropertyNotify?.Invoke(triggerList);
                RaisePropertyChanged("BBlackScreenPowerOptimization");
            }
        }

        /// <summary>
        /// R通道开通速度设置
        /// </summary>
        public int RChannelOpenSpeed
        {
            get => _rChannelOpenSpeed;
            set
            {
                if (value == _rChannelOpenSpeed)
                    return;
                _rChannelOpenSpeed = value;
                // No range check here, unlike the enhanced settings; the helper keeps bits 2..0 of
                // the value.
                UpdateChannelOpenSpeedRegister(RGBType.R, value);
                RaisePropertyChanged("RChannelOpenSpeed");
            }
        }

        /// <summary>
        /// G通道开通速度设置
        /// </summary>
        public int GChannelOpenSpeed
        {
            get => _gChannelOpenSpeed;
            set
            {
                if (value == _gChannelOpenSpeed)
                    return;
                _gChannelOpenSpeed = value;
                // Same split as the R channel, applied to the G channel's register bits.
                UpdateChannelOpenSpeedRegister(RGBType.G, value);
                RaisePropertyChanged("GChannelOpenSpeed");
            }
        }

        /// <summary>
        /// B通道开通速度设置
        /// </summary>
        public int BChannelOpenSpeed
        {
            get => _bChannelOpenSpeed;
            set
            {
                if (value == _bChannelOpenSpeed)
                    return;
                _bChannelOpenSpeed = value;
                // Same split as the R channel, applied to the B channel's register bits.
                UpdateChannelOpenSpeedRegister(RGBType.B, value);
                RaisePropertyChanged("BChannelOpenSpeed");
            }
        }

        /// <summary>
        /// R通道开通速度增强设置
        /// </summary>
        public int RChannelOpenSpeedEnhanced
        {
            get => _rChannelOpenSpeedEnhanced;
            set
            {
                // Values outside 0 to 3 are dropped silently, leaving the field and registers
                // unchanged.
                if (value < 0 || value > 3)
                    return;
                if (value == _rChannelOpenSpeedEnhanced)
                    return;
                _rChannelOpenSpeedEnhanced = value;
                // The value is split across two registers by
                // UpdateChannelOpenSpeedEnhancedRegister.
                UpdateChannelOpenSpeedEnhancedRegister(RGBType.R, value);
                RaisePropertyChanged("RChannelOpenSpeedEnhanced");
            }
        }

        /// <summary>
        /// G通道开通速度增强设置
        /// </summary>
        public int GChannelOpenSpeedEnhanced
        {
            get => _gChannelOpenSpeedEnhanced;
            set
            {
                // Same 0 to 3 bound as the R channel.
                if (value < 0 || value > 3)
                    return;
                if (value == _gChannelOpenSpeedEnhanced)
                    return;
                _gChannelOpenSpeedEnhanced = value;
                UpdateChannelOpenSpeedEnhancedRegister(RGBType.G, value);
                RaisePropertyChanged("GChannelOpenSpeedEnhanced");
            }
        }

        /// <summary>
        /// B通道开通速度增强设置
        /// </summary>
        public int BChannelOpenSpeedEnhanced
        {
            get => _bChannelOpenSpeedEnhanced;
            set
            {
                // Same 0 to 3 bound as the R channel.
                if (value < 0 || value > 3)
                    return;
                if (value == _bChannelOpenSpeedEnhanced)
                    return;
                _bChannelOpenSpeedEnhanced = value;
                UpdateChannelOpenSpeedEnhancedRegister(RGBType.B, value);
                RaisePropertyChanged("BChannelOpenSpeedEnhanced");
            }
        }

        /// <summary>
        /// 更新开通速度寄存器
        /// </summary>  
        private void UpdateChannelOpenSpeedRegister(RGBType rgbType, int regSet)
        {
            // Bit 2 of the setting: for 6, 6 / 4 = 1 and 1 & 1 = 1.
            var open_speed_full = (byte)(regSet / 4 & 0x1);
            // Bits 1..0 of the setting: 6 & 3 = 2. Together the two fields carry settings 0 to 7.
            var open_speed_half = (byte)(regSet & 0x3);
            var triggerList = new List<UCPropertyNotifyModel>();
            // The high bit goes to bit 2 of register 10 on the given channel.
            triggerList.Add(new UCPropertyNotifyModel() { Index = 10, RGBType = rgbType, StartBitIndex = 2, EndBitIndex = 2, Value = open_speed_full });
            // The low two bits go to bits 6..5 of register 7.
            triggerList.Add(new UCPropertyNotifyModel() { Index = 7, RGBType = rgbType, StartBitIndex = 6, EndBitIndex = 5, Value = open_speed_half });
            // Both entries travel in one call, so the handler receives the whole setting at once.
            UCPropertyNotify?.Invoke(triggerList);
        }

        /// <summary>
        /// 更新开通速度增强寄存器
        /// </summary>  
        private void UpdateChannelOpenSpeedEnhancedRegister(RGBType rgbType, int regSet)
        {
            // Bit 1 of the setting: for 3, 3 / 2 = 1 and 1 & 1 = 1, sent to register 14 bit 0.
            var open_speed_enhanced_full = (byte)(regSet / 2 & 0x1);
            // Bit 0 of the setting: for 3, 3 & 1 = 1, sent to register 10 bit 3. A setting of 2
            // gives 1 and 0.
            var open_speed_enhanced_half = (byte)(regSet & 0x1);

            var triggerList = new List<UCPropertyNotifyModel>();
            triggerList.Add(new UCPropertyNotifyModel() { Index = 14, RGBType = rgbType, StartBitIndex = 0, EndBitIndex = 0, Value = open_speed_enhanced_full });
            triggerList.Add(new UCPropertyNotifyModel() { Index = 10, RGBType = rgbType, StartBitIndex = 3, EndBitIndex = 3, Value = open_speed_enhanced_half });
            // Both bits are sent together in one list.
            UCPropertyNotify?.Invoke(triggerList);
        }

        /// <summary>
        /// 色温补偿
        /// </summary>
        public int KColor
        {
            get => _kColor;
            set
            {
                if (_kColor == value)
                    return;
                _kColor = value;
                // This setter writes no register. UpdateColorTemperatureAdjustmentVisibility runs
                // after the field is stored, so it sees the new value.
                UpdateColorTemperatureAdjustmentVisibility();
                RaisePropertyChanged("KColor");
            }
        }

        /// <summary>
        /// 色温调整使能开关
        /// </summary>
        public bool ColorTemperatureEnable
        {
            get => _colorTemperatureEnable;
            set
            {
                if (_colorTemperatureEnable == value) return;
                _colorTemperatureEnable = value;
                var triggerList = new List<UCPropertyNotifyModel>();
                // The same 0 or 1 goes to three registers on all channels: register 21 bit 3,
                // register 23 bit 6 and register 24 bit 3.
                triggerList.Add(new UCPropertyNotifyModel() { Index = 21, RGBType = RGBType.RGB, StartBitIndex = 3, EndBitIndex = 3, Value = value ? 1 : 0 });
                triggerList.Add(new UCPropertyNotifyModel() { Index = 23, RGBType = RGBType.RGB, StartBitIndex = 6, EndBitIndex = 6, Value = value ? 1 : 0 });
                triggerList.Add(new UCPropertyNotifyModel() { Index = 24, RGBType = RGBType.RGB, StartBitIndex = 3, EndBitIndex = 3, Value = value ? 1 : 0 });

                // The three entries are sent in one call, so the handler receives them together.
                UCPropertyNotify?.Invoke(triggerList);
                RaisePropertyChanged("ColorTemperatureEnable");
            }
        }

        /// <summary>
        /// Per-channel two-bit mode, 0 to 3, in bits 5..4 of register 24. Bit 3 of that register
        /// belongs to ColorTemperatureEnable.
        /// </summary>
        public byte RColorTemperatureCoefficientMode
        {
            get => _rColorTemperatureCoefficientMode;
            set
            {
                if (value == _rColorTemperatureCoefficientMode)
                    return;
                _rColorTemperatureCoefficientMode = value;
                var triggerList = new List<UCPropertyNotifyModel>();
                // R channel only; the G and B modes below use the same bits on their own channels.
                triggerList.Add(new UCPropertyNotifyModel() { Index = 24, RGBType = RGBType.R, StartBitIndex = 5, EndBitIndex = 4, Value = value });
                UCPropertyNotify?.Invoke(triggerList);
                RaisePropertyChanged("RColorTemperatureCoefficientMode");
            }

        }

        public byte GColorTemperatureCoefficientMode
        {
            get => _gColorTemperatureCoefficientMode;
            set
            {
                if (value == _gColorTemperatureCoefficientMode)
                    return;
                _gColorTemperatureCoefficientMode = value;
                var triggerList = new List<UCPropertyNotifyModel>();
                triggerList.Add(new UCPropertyNotifyModel() { Index = 24, RGBType = RGBType.G, StartBitIndex = 5, EndBitIndex = 4, Value = value });
                UCPropertyNotify?.Invoke(triggerList);
                RaisePropertyChanged("GColorTemperatureCoefficientMode");
            }

        }

        public byte BColorTemperatureCoefficientMode
        {
            get => _bColorTemperatureCoefficientMode;
            set
            {
                if (value == _bColorTemperatureCoefficientMode)
                    return;
                _bColorTemperatureCoefficientMode = value;
                var triggerList = new List<UCPropertyNotifyModel>();
                triggerList.Add(new UCPropertyNotifyModel() { Index = 24, RGBType = RGBType.B, StartBitIndex = 5, EndBitIndex = 4, Value = value });
                UCPropertyNotify?.Invoke(triggerList);
                RaisePropertyChanged("BColorTemperatureCoefficientMode");
            }
        }

        /// <summary>
        /// 一灰R通道补偿
        /// </summary>
        public int GrayLevel1RedCompensation
        {
            // Register 25 is shared by the first three gray-level compensations on each channel:
            // level 1 takes bits 7..5, level 2 bits 4..2, and level 3 bits 1..0.
            get => _grayLevel1RedCompensation;
            set
            {
                if (_grayLevel1RedCompensation == value)
                    return;
                _grayLevel1RedCompensation = value;
                var triggerList = new List<UCPropertyNotifyModel>();
                // Three bits, so this field holds 0 to 7.
                triggerList.Add(new UCPropertyNotifyModel() { Index = 25, RGBType = RGBType.R, StartBitIndex = 7, EndBitIndex = 5, Value = value });
                UCPropertyNotify?.Invoke(triggerList);
                RaisePropertyChanged("GrayLevel1RedCompensation");
            }
        }

        /// <summary>
        /// 一灰G通道补偿
        /// </summary>
        public int GrayLevel1GreenCompensation
        {
            get => _grayLevel1GreenCompensation;
            set
            {
                if (_grayLevel1GreenCompensation == value)
                    return;
                _grayLevel1GreenCompensation = value;
                var triggerList = new List<UCPropertyNotifyModel>();
                // Same register 25 bits 7..5 as the R channel, on G.
                triggerList.Add(new UCPropertyNotifyModel() { Index = 25, RGBType = RGBType.G, StartBitIndex = 7, EndBitIndex = 5, Value = value });
                UCPropertyNotify?.Invoke(triggerList);
                RaisePropertyChanged("GrayLevel1GreenCompensation");
            }
        }

        /// <summary>
        /// 一灰B通道补偿
        /// </summary>
        public int GrayLevel1BlueCompensation
        {
            get => _grayLevel1BlueCompensation;
            set
            {
                if (_grayLevel1BlueCompensation == value)
                    return;
                _grayLevel1BlueCompensation = value;
                var triggerList = new List<UCPropertyNotifyModel>();
                // Same register 25 bits 7..5 as the R channel, on B.
                triggerList.Add(new UCPropertyNotifyModel() { Index = 25, RGBType = RGBType.B, StartBitIndex = 7, EndBitIndex = 5, Value = value });
                UCPropertyNotify?.Invoke(triggerList);
                RaisePropertyChanged("GrayLevel1BlueCompensation");
            }
        }

        /// <summary>
        ///  二灰R通道补偿
        /// </summary>
        public int GrayLevel2RedCompensation
        {
            get => _grayLevel2RedCompensation;
            set
            {
                if (_grayLevel2RedCompensation == value)
                    return;
                _grayLevel2RedCompensation = value;
                var triggerList = new List<UCPropertyNotifyModel>();
                // Three bits, 4..2, in register 25, holding 0 to 7.
                triggerList.Add(new UCPropertyNotifyModel() { Index = 25, RGBType = RGBType.R, StartBitIndex = 4, EndBitIndex = 2, Value = value });
                UCPropertyNotify?.Invoke(triggerList);
                RaisePropertyChanged("GrayLevel2RedCompensation");
            }
        }

        /// <summary>
        /// 二灰G通道补偿
        /// </summary>
        public int GrayLevel2GreenCompensation
        {
            get => _grayLevel2GreenCompensation;
            set
            {
                if (_grayLevel2GreenCompensation == value)
                    return;
                _grayLevel2GreenCompensation = value;
                var triggerList = new List<UCPropertyNotifyModel>();
                // Same register 25 bits 4..2 as the R channel, on G.
                triggerList.Add(new UCPropertyNotifyModel() { Index = 25, RGBType = RGBType.G, StartBitIndex = 4, EndBitIndex = 2, Value = value });
                UCPropertyNotify?.Invoke(triggerList);
                RaisePropertyChanged("GrayLevel2GreenCompensation");
            }
        }

        /// <summary>
        /// 二灰B通道补偿
        /// </summary>
        public int GrayLevel2BlueCompensation
        {
            get => _grayLevel2BlueCompensation;
            set
            {
                if (_grayLevel2BlueCompensation == value)
                    return;
                _grayLevel2BlueCompensation = value;
                var triggerList = new List<UCPropertyNotifyModel>();
                // Same register 25 bits 4..2 as the R channel, on B.
                triggerList.Add(new UCPropertyNotifyModel() { Index = 25, RGBType = RGBType.B, StartBitIndex = 4, EndBitIndex = 2, Value = value });
                UCPropertyNotify?.Invoke(triggerList);
                RaisePropertyChanged("GrayLevel2BlueCompensation");
            }
        }

        /// <summary>
        ///  三灰R通道补偿
        /// </summary>
        public int GrayLevel3RedCompensation
        {
            get => _grayLevel3RedCompensation;
            set
            {
                if (_grayLevel3RedCompensation == value)
                    return;
                _grayLevel3RedCompensation = value;
                var triggerList = new List<UCPropertyNotifyModel>();
                // Level 3 does not fit in register 25, so it is split. For 5 (binary 101), (5 >>
                // 1) & 3 = 2 goes to register 25 bits 1..0, and 5 & 1 = 1 goes to register 26 bit
                // 7.
                triggerList.Add(new UCPropertyNotifyModel() { Index = 25, RGBType = RGBType.R, StartBitIndex = 1, EndBitIndex = 0, Value = (value >> 1) & 0x3 });
                triggerList.Add(new UCPropertyNotifyModel() { Index = 26, RGBType = RGBType.R, StartBitIndex = 7, EndBitIndex = 7, Value = value & 0x1 });
                UCPropertyNotify?.Invoke(triggerList);
                RaisePropertyChanged("GrayLevel3RedCompensation");
            }
        }

        /// <summary>
        /// 三灰G通道补偿
        /// </summary>
        public int GrayLevel3GreenCompensation
        {
            get => _grayLevel3GreenCompensation;
            set
            {
                if (_grayLevel3GreenCompensation == value)
                    return;
                _grayLevel3GreenCompensation = value;
                var triggerList = new List<UCPropertyNotifyModel>();
                // Same split across registers 25 and 26 as the R channel, on G.
                triggerList.Add(new UCPropertyNotifyModel() { Index = 25, RGBType = RGBType.G, StartBitIndex = 1, EndBitIndex = 0, Value = (value >> 1) & 0x3 });
                triggerList.Add(new UCPropertyNotifyModel() { Index = 26, RGBType = RGBType.G, StartBitIndex = 7, EndBitIndex = 7, Value = value & 0x1 });
                UCPropertyNotify?.Invoke(triggerList);
                RaisePropertyChanged("GrayLevel3GreenCompensation");
            }
        }

        /// <summary>
        /// 三灰B通道补偿
        /// </summary>
        public int GrayLevel3BlueCompensation
        {
            get => _grayLevel3BlueCompensation;
            set
            {
                if (_grayLevel3BlueCompensation == value)
                    return;
                _grayLevel3BlueCompensation = value;
                var triggerList = new List<UCPropertyNotifyModel>();
                // Same split across registers 25 and 26 as the R channel, on B.
                triggerList.Add(new UCPropertyNotifyModel() { Index = 25, RGBType = RGBType.B, StartBitIndex = 1, EndBitIndex = 0, Value = (value >> 1) & 0x3 });
                triggerList.Add(new UCPropertyNotifyModel() { Index = 26, RGBType = RGBType.B, StartBitIndex = 7, EndBitIndex = 7, Value = value & 0x1 });
                UCPropertyNotify?.Invoke(triggerList);
                RaisePropertyChanged("GrayLevel3BlueCompensation");
            }
        }

        /// <summary>
        /// 四灰R通道补偿
        /// </summary>
        public int GrayLevel4RedCompensation
        {
            get => _grayLevel4RedCompensation;
            set
            {
                if (_grayLevel4RedCompensation == value)
                    return;
                _grayLevel4RedCompensation = value;
                var triggerList = new List<UCPropertyNotifyModel>();
                // Level 4 uses bits 6..4 of register 26, just below the bit 7 that holds level 3's
                // low bit.
                triggerList.Add(new UCPropertyNotifyModel() { Index = 26, RGBType = RGBType.R, StartBitIndex = 6, EndBitIndex = 4, Value = value });
                UCPropertyNotify?.Invoke(triggerList);
                RaisePropertyChanged("GrayLevel4RedCompensation");
            }
        }

        /// <summary>
        /// 四灰G通道补偿
        /// </summary>
        public int GrayLevel4GreenCompensation
        {
            get => _grayLevel4GreenCompensation;
            set
            {
                if (_grayLevel4GreenCompensation == value)
                    return;
                _grayLevel4GreenCompensation = value;
                var triggerList = new List<UCPropertyNotifyModel>();
                // Same register 26 bits 6..4 as the R channel, on G.
                triggerList.Add(new UCPropertyNotifyModel() { Index = 26, RGBType = RGBType.G, StartBitIndex = 6, EndBitIndex = 4, Value = value });
                UCPropertyNotify?.Invoke(triggerList);
                RaisePropertyChanged("GrayLevel4GreenCompensation");
            }
        }

        /// <summary>
        /// 四灰B通道补偿
        /// </summary>
        public int GrayLevel4BlueCompensation
        {
            get => _grayLevel4BlueCompensation;
            set
            {
                if (_grayLevel4BlueCompensation == value)
                    return;
                _grayLevel4BlueCompensation = value;
                var triggerList = new List<UCPropertyNotifyModel>();
                // Same register 26 bits 6..4 as the R channel, on B.
                triggerList.Add(new UCPropertyNotifyModel() { Index = 26, RGBType = RGBType.B, StartBitIndex = 6, EndBitIndex = 4, Value = value });
                UCPropertyNotify?.Invoke(triggerList);
                RaisePropertyChanged("GrayLevel4BlueCompensation");
            }
        }
    }
}
