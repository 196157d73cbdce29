/*
 * Connects a chip register panel's bound properties to that chip's register words, in both
 * directions. SetAllRegisterToNormalMode stores the register list and passes each register to
 * SetUCPropertyValue. That method cuts bit fields out of the R, G and B words and assigns them
 * through the property setters. A setter that sees a new value sends a UCPropertyNotifyModel
 * (slot, colour, bit range, value) through UCPropertyNotify and raises PropertyChanged. Gain
 * settings also move in and out as GainInfo objects. Three commands use the stored list: one
 * restores defaults, one sends a per-colour bad-point block, and one sends chip parameters plus a
 * detection switch to the scan board.
 */
using ChipCommon;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Common.Params;
using Controls.MessageBox;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using LangStrResource;
using Newtonsoft.Json;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ChipCommonData;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Object.XxController;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.PDLayer.Plugins.ChipsLoader;
using ProtocalLibComomon;
using ScanBoardAccessor;
using Singleton;
using SI.ControllerMode;
using SI.ControllerMode.Equipment;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ThirdGenProtocolLib;
using ConstValue = Common.Params.ConstValue;

namespace Chip_CFD325E_Pro.ExtendProperties
{
    /// <summary>
    /// Implements IUCPropertyNotify through the UCPropertyNotify delegate, IChipCurrentGain through
    /// GetGainStepInfo and GetDefaultGain, and IDisposable. The constructor subscribes
    /// UpdateLanguage to a static event. That event therefore keeps the instance reachable until
    /// ClearReferences removes the handler.
    /// </summary>
    public class UC_CFD325E_ExtendViewModel : ViewModelBase, IUCPropertyNotify, IDisposable, IChipCurrentGain
    {
        /// <summary>
        /// Read once when the instance is built, so building the view model needs
        /// ReceiverCardInstance to be non-null. From then on the current gain setters always write
        /// into this same ConstData object, even if the singleton later exposes a different
        /// receiver card.
        /// </summary>
        private readonly ReceiverCardConstData _recieverConstData = CommonConstValue.Instance.ReceiverCardInstance.ConstData;
        /// <summary>
        /// Set by Dispose(bool) so that its body runs at most once per instance.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// 芯片上所有寄存器集合
        /// </summary>
        private List<Register> _registerList;

        #region 阻抗设置

        /// <summary>
        /// 阻抗值Step信息
        /// </summary>
        private CurrentGainStepInfo _gainStepInfo;

        /// <summary>
        /// 阻抗值Step信息
        /// </summary>
        public CurrentGainStepInfo GainStepInfo
        {
            get
            {
                return _gainStepInfo;
            }
            set
            {
                // This setter has no equality check. Assigning the same instance again still
                // raises PropertyChanged.
                _gainStepInfo = value;
                RaisePropertyChanged(() => GainStepInfo);
            }
        }

        /// <summary>
        /// 阻抗值Step信息
        /// </summary>
        private CurrentGainStepInfo _gainStepInfo2;

        /// <summary>
        /// 阻抗值Step信息
        /// </summary>
        public CurrentGainStepInfo GainStepInfo2
        {
            get
            {
                // GetGainStepInfo returns only the first table, never this second one. This table
                // is reachable only through this property.
                return _gainStepInfo2;
            }
            set
            {
                _gainStepInfo2 = value;
                RaisePropertyChanged(() => GainStepInfo2);
            }
        }

        /// <summary>
        /// InitData runs before the language subscription. The option lists therefore exist before
        /// UpdateLanguage can try to clear and rebuild them.
        /// </summary>
        public UC_CFD325E_ExtendViewModel()
        {
            InitData();
            // Removing the handler before adding it means this line can never leave two
            // UpdateLanguage subscriptions for one instance. The event is reached through the
            // type, so it holds this object until ClearReferences removes the handler.
            ConstValue.SwitchLanguage -= UpdateLanguage;
            ConstValue.SwitchLanguage += UpdateLanguage;
        }

        /// <summary>
        /// Receives a one-item list for each changed register field. Every setter calls it with the
        /// null-conditional operator, so with no subscriber the values change locally and nothing
        /// is sent. JsonIgnore keeps the delegate out of JSON output.
        /// </summary>
        [JsonIgnore]
        public Action<List<UCPropertyNotifyModel>> UCPropertyNotify { get; set; }//控件属性发送模型

        //初始化参数
        private void InitData()
        {
            // Each ComboBoxDataSet carries the raw field code that the matching byte property
            // holds. InitConstantCurrentInflectionPointList shows the pairing: it saves and
            // restores ColumShadowEliminationRange and LowGrayCompsentionMode around this
            // two-entry list, whose codes 0 and 1 fit their single-bit fields.
            ConstantCurrentInflectionPointList = new ObservableCollection<ComboBoxDataSet>() {
                new ComboBoxDataSet(ModeBase.GetLangStrEx("模式1", "chip_Module1"), 0),
                new ComboBoxDataSet(ModeBase.GetLangStrEx("模式2", "chip_Module2"), 1) };

            // Codes 0 to 3 fill the two-bit field at bits 13..12 of slot 2 that
            // ConstantCurrentInflectionPointR, G and B hold. Code 0 is the 0.5V entry and code 3
            // is the 0.2V entry. These labels are fixed text and do not go through the language
            // lookup.
            ConstantCurrentInflectionPointList2 = new ObservableCollection<ComboBoxDataSet>() {
                new ComboBoxDataSet("0.5V", 0),
                new ComboBoxDataSet("0.4V", 1),
                new ComboBoxDataSet("0.3V", 2),
                new ComboBoxDataSet("0.2V", 3)
            };

            // Codes 0 to 3 match bits 9..8 of slot 2 held by OpenTestVoltageR, G and B. Code 0 is
            // the 0.3V entry and code 3 is the 1.2V entry.
            OpenTestVoltageList = new ObservableCollection<ComboBoxDataSet>() {
                new ComboBoxDataSet("0.3V", 0),
                new ComboBoxDataSet("0.6V", 1),
                new ComboBoxDataSet("1.0V", 2),
                new ComboBoxDataSet("1.2V", 3) };

            // Four translated mode entries with codes 0 to 3, paired with the two-bit
            // OutputPosition fields at bits 1..0 of slot 2.
            ConstantCurrentInflectionPointList3 = new ObservableCollection<ComboBoxDataSet>() {
                new ComboBoxDataSet(ModeBase.GetLangStrEx("模式1", "chip_Module1"), 0),
                new ComboBoxDataSet(ModeBase.GetLangStrEx("模式2", "chip_Module2"), 1),
                new ComboBoxDataSet(ModeBase.GetLangStrEx("模式3", "chip_Module3"), 2),
                new ComboBoxDataSet(ModeBase.GetLangStrEx("模式4", "chip_Module4"), 3)};

            // The null checks keep any table that is already present. On a new instance both
            // fields are null, so each gets its own default 64-step table. Changing one table
            // leaves the other as it is.
            if (null == _gainStepInfo)
            {
                _gainStepInfo = this.CreateDefineCurrentGainStepInfo();
            }

            if (null == _gainStepInfo2)
            {
                _gainStepInfo2 = this.CreateDefineCurrentGainStepInfo();
            }
        }

        #region 低灰平衡  0行1,2,3列

        public const int RGBCODE_LEN = 4;
        /// <summary>
        /// 索引1 R位数 15,14
        /// </summary>
        private byte _lowGrayBlanceR = 0;
        /// <summary>
        /// 索引1 G位数 15,14
        /// </summary>
        private byte _lowGrayBlanceG = 0;

        /// <summary>
        /// 索引1 B位数 15,14
        /// </summary>
        private byte _lowGrayBlanceB = 0;
        /// <summary>
        /// 索引1 R位数 15,14
        /// </summary>
        public byte LowGrayBlanceR
        {
            get => _lowGrayBlanceR;
            set
            {
                // The equality guard stops a reload from echoing back. When SetUCPropertyValue
                // assigns a value the property already holds, nothing is sent and PropertyChanged
                // is not raised. A new value is sent as Index 0, the zero-based slot that case 0
                // of SetUCPropertyValue reads, on the red channel at bits 15 to 14. A two-bit
                // field holds 0 to 3.
                if (value == _lowGrayBlanceR)
                    return;
                _lowGrayBlanceR = value;
                // A fresh one-item list is built on every change, so each call of UCPropertyNotify
                // carries exactly one field of one colour.
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 0,
                    RGBType = RGBType.R,
                    StartBitIndex = 15,
                    EndBitIndex = 14,
                    Value = value,
                });
                // The field is updated before both the register notification and PropertyChanged.
                // A handler that reads the property back during either one sees the new value.
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => LowGrayBlanceR);
            }
        }
        /// <summary>
        ///索引1 G位数 15,14
        /// </summary>
        public byte LowGrayBlanceG
        {
            get => _lowGrayBlanceG;
            set
            {
                if (value == _lowGrayBlanceG)
                    return;
                // Same guard and message as LowGrayBlanceR, for the green word of slot 0, bits 15
                // to 14.
                _lowGrayBlanceG = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 0,
                    RGBType = RGBType.G,
                    StartBitIndex = 15,
                    EndBitIndex = 14,
                    Value = value,
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => LowGrayBlanceG);
            }
        }

        /// <summary>
        /// 索引 1 B位数 15,14
        /// </summary>
        public byte LowGrayBlanceB
        {
            get => _lowGrayBlanceB;
            set
            {
                if (value == _lowGrayBlanceB)
                    return;
                // Blue word of slot 0, bits 15 to 14. Case 0 of SetUCPropertyValue reads the same
                // bits from register.B.
                _lowGrayBlanceB = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 0,
                    RGBType = RGBType.B,
                    StartBitIndex = 15,
                    EndBitIndex = 14,
                    Value = value,
                });

                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => LowGrayBlanceB);
            }
        }
        #endregion

        #region 行变化消影 0行 13,14,15

        /// <summary>
        /// 索引1 R位数 13,14,15
        /// </summary>
        private byte _rowChangeShadowEliminationLeveR = 0;
        /// <summary>
        /// 索引1 G位数13,14,15
        /// </summary>
        private byte _rowChangeShadowEliminationLeveG = 0;
        /// <summary>
        /// 索引1 B位数 13,14,15
        /// </summary>
        private byte _rowChangeShadowEliminationLeveB = 0;

        #region 行变化消影范围

        /// <summary>
        /// 索引1 R位数 13,14,15
        /// </summary>
        public byte RowChangeShadowEliminationLeveR
        {
            get => _rowChangeShadowEliminationLeveR;
            set
            {
                // Sent as slot 1, bits 15 down to 13. These three bits hold 0 to 7, and case 1 of
                // SetUCPropertyValue reads them back from the same place.
                if (value == _rowChangeShadowEliminationLeveR)
                    return;
                _rowChangeShadowEliminationLeveR = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 1,
                    RGBType = RGBType.R,
                    StartBitIndex = 15,
                    EndBitIndex = 13,
                    Value = value,
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => RowChangeShadowEliminationLeveR);
            }
        }
        /// <summary>
        ///索引1 G位数 13,14,15
        /// </summary>
        public byte RowChangeShadowEliminationLeveG
        {
            get => _rowChangeShadowEliminationLeveG;
            set
            {
                if (value == _rowChangeShadowEliminationLeveG)
                    return;
                // Green word of slot 1, bits 15 to 13. Only a changed value is sent.
                _rowChangeShadowEliminationLeveG = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 1,
                    RGBType = RGBType.G,
                    StartBitIndex = 15,
                    EndBitIndex = 13,
                    Value = value,
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => RowChangeShadowEliminationLeveG);
            }
        }

        /// <summary>
        /// 索引 1 B位数 13,14,15
        /// </summary>
        public byte RowChangeShadowEliminationLeveB
        {
            get => _rowChangeShadowEliminationLeveB;
            set
            {
                if (value == _rowChangeShadowEliminationLeveB)
                    return;
                // Blue word of slot 1, bits 15 to 13, with the same guard as the red and green
                // setters.
                _rowChangeShadowEliminationLeveB = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 1,
                    RGBType = RGBType.B,
                    StartBitIndex = 15,
                    EndBitIndex = 13,
                    Value = value,
                });

                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => RowChangeShadowEliminationLeveB);
            }
        }
        #endregion

        #region 数耦合混影消除

        /// <summary>
        /// 索引1 R位数 10,11,12
        /// </summary>
        private byte _couplingShadowEliminationLevelR = 0;
        /// <summary>
        /// 索引1 G位数 10,11,12
        /// </summary>
        private byte _couplingShadowEliminationLevelG = 0;
        /// <summary>
        /// 索引1 B位数 10,11,12
        /// </summary>
        private byte _couplingShadowEliminationLevelB = 0;

        /// <summary>
        /// 索引1 R位数 10,11,12
        /// </summary>
        public byte CouplingShadowEliminationLevelR
        {
            get => _couplingShadowEliminationLevelR;
            set
            {
                // Slot 1, bits 12 down to 10, directly below the row change field. Three bits give
                // values 0 to 7.
                if (value == _couplingShadowEliminationLevelR)
                    return;
                _couplingShadowEliminationLevelR = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 1,
                    RGBType = RGBType.R,
                    StartBitIndex = 12,
                    EndBitIndex = 10,
                    Value = value,
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => CouplingShadowEliminationLevelR);
            }
        }
        /// <summary>
        ///索引1 G位数 10,11,12
        /// </summary>
        public byte CouplingShadowEliminationLevelG
        {
            get => _couplingShadowEliminationLevelG;
            set
            {
                if (value == _couplingShadowEliminationLevelG)
                    return;
                // Green counterpart at slot 1, bits 12 to 10.
                _couplingShadowEliminationLevelG = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 1,
                    RGBType = RGBType.G,
                    StartBitIndex = 12,
                    EndBitIndex = 10,
                    Value = value,
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => CouplingShadowEliminationLevelG);
            }
        }

        /// <summary>
        /// 索引 1 B位数 10,11,12
        /// </summary>
        public byte CouplingShadowEliminationLevelB
        {
            get => _couplingShadowEliminationLevelB;
            set
            {
                if (value == _couplingShadowEliminationLevelB)
                    return;
                // Blue counterpart at slot 1, bits 12 to 10.
                _couplingShadowEliminationLevelB = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 1,
                    RGBType = RGBType.B,
                    StartBitIndex = 12,
                    EndBitIndex = 10,
                    Value = value,
                });

                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => CouplingShadowEliminationLevelB);
            }
        }
        #endregion

        #region 行变化消影范围

        /// <summary>
        /// 恒定电流拐点电压
        /// </summary>
        private ObservableCollection<ComboBoxDataSet> _ConstantCurrentInflectionPointList = null;
        /// <summary>
        /// 恒定电流拐点电压
        /// </summary>
        public ObservableCollection<ComboBoxDataSet> ConstantCurrentInflectionPointList
        {
            get => _ConstantCurrentInflectionPointList;
            set
            {
                // Replacing the collection raises PropertyChanged.
                // InitConstantCurrentInflectionPointList uses this setter to hand the view a new
                // list after a language switch.
                _ConstantCurrentInflectionPointList = value;
                RaisePropertyChanged(() => ConstantCurrentInflectionPointList);
            }
        }

        /// <summary>
        /// 索引1 R位数 9
        /// </summary>
        private byte _columShadowEliminationRangeR = 0;
        /// <summary>
        /// 索引1 G位数9
        /// </summary>
        private byte _columShadowEliminationRangeG = 0;
        /// <summary>
        /// 索引1 B位数 9
        /// </summary>
        private byte _columShadowEliminationRangeB = 0;
        /// <summary>
        /// 索引1 R位数 9
        /// </summary>
        public byte ColumShadowEliminationRangeR
        {
            get => _columShadowEliminationRangeR;
            set
            {
                // A single bit, bit 9 of slot 1, so only 0 and 1 fit. These codes match the two
                // entries of ConstantCurrentInflectionPointList.
                if (value == _columShadowEliminationRangeR)
                    return;
                _columShadowEliminationRangeR = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 1,
                    RGBType = RGBType.R,
                    StartBitIndex = 9,
                    EndBitIndex = 9,
                    Value = value,
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => ColumShadowEliminationRangeR);
            }
        }
        /// <summary>
        ///索引1 G位数 9
        /// </summary>
        public byte ColumShadowEliminationRangeG
        {
            get => _columShadowEliminationRangeG;
            set
            {
                if (value == _columShadowEliminationRangeG)
                    return;
                // Green word of slot 1, bit 9.
                _columShadowEliminationRangeG = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 1,
                    RGBType = RGBType.G,
                    StartBitIndex = 9,
                    EndBitIndex = 9,
                    Value = value,
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => ColumShadowEliminationRangeG);
            }
        }

        /// <summary>
        /// 索引 1 B位数 9
        /// </summary>
        public byte ColumShadowEliminationRangeB
        {
            get => _columShadowEliminationRangeB;
            set
            {
                if (value == _columShadowEliminationRangeB)
                    return;
                // Blue word of slot 1, bit 9.
                _columShadowEliminationRangeB = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 1,
                    RGBType = RGBType.B,
                    StartBitIndex = 9,
                    EndBitIndex = 9,
                    Value = value,
                });

                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => ColumShadowEliminationRangeB);
            }
        }
        #endregion

        #region 恒流档位 0行 14,15
        /// <summary>
        /// 索引1 R位数14,15
        /// </summary>
        private byte _currentGearR = 0;
        /// <summary>
        /// 索引1 G位数14,15
        /// </summary>
        private byte _currentGearG = 0;
        /// <summary>
        /// 索引1 B位数 14,15
        /// </summary>
        private byte _currentGearB = 0;

        /// <summary>
        /// 索引1 R位数 14,15
        /// </summary>
        public byte CurrentGearR
        {
            get => _currentGearR;
            set
            {
                if (value == _currentGearR)
                    return;
                _currentGearR = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                // The property holds a one-based gear, and the register field gets that value
                // minus one. Gear 1 sends 0 and gear 4 sends 3 into bits 15..14 of slot 2. Case 2
                // of SetUCPropertyValue adds the 1 back when it reads the field.
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 2,
                    RGBType = RGBType.R,
                    StartBitIndex = 15,
                    EndBitIndex = 14,
                    Value = value - 1,
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => CurrentGearR);
            }
        }
        /// <summary>
        ///索引1 G位数14,15
        /// </summary>
        public byte CurrentGearG
        {
            get => _currentGearG;
            set
            {
                if (value == _currentGearG)
                    return;
                _currentGearG = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                // Green gear, using the same minus-one encoding into slot 2, bits 15 to 14.
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 2,
                    RGBType = RGBType.G,
                    StartBitIndex = 15,
                    EndBitIndex = 14,
                    Value = value - 1,
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => CurrentGearG);
            }
        }

        /// <summary>
        /// 索引 1 B位数 14,15
        /// </summary>
        public byte CurrentGearB
        {
            get => _currentGearB;
            set
            {
                if (value == _currentGearB)
                    return;
                _currentGearB = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                // Blue gear, using the same minus-one encoding into slot 2, bits 15 to 14.
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 2,
                    RGBType = RGBType.B,
                    StartBitIndex = 15,
                    EndBitIndex = 14,
                    Value = value - 1,
                });

                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => CurrentGearB);
            }
        }
        #endregion

        #region 恒流拐点电压 0行 12,13
        /// <summary>
        /// 恒定电流拐点电压
        /// </summary>
        private ObservableCollection<ComboBoxDataSet> _constantCurrentInflectionPointList2 = null;
        /// <summary>
        /// 恒定电流拐点电压
        /// </summary>
        public ObservableCollection<ComboBoxDataSet> ConstantCurrentInflectionPointList2
        {
            get => _constantCurrentInflectionPointList2;
            set
            {
                // Replaced as a whole during a language switch. The new collection reaches the
                // view through the PropertyChanged raised here.
                _constantCurrentInflectionPointList2 = value;
                RaisePropertyChanged(() => ConstantCurrentInflectionPointList2);
            }
        }
        /// <summary>
        /// 索引1 R位数 12,13
        /// </summary>
        private byte _constantCurrentInflectionPointR = 0;
        /// <summary>
        /// 索引1 G位数12,13
        /// </summary>
        private byte _constantCurrentInflectionPointG = 0;
        /// <summary>
        /// 索引1 B位数 12,13
        /// </summary>
        private byte _constantCurrentInflectionPointB = 0;

        /// <summary>
        /// 索引1 R位数 12,13
        /// </summary>
        public byte ConstantCurrentInflectionPointR
        {
            get => _constantCurrentInflectionPointR;
            set
            {
                // Slot 2, bits 13 to 12, sent unchanged. The code is the index into
                // ConstantCurrentInflectionPointList2: 0 selects 0.5V and 3 selects 0.2V.
                if (value == _constantCurrentInflectionPointR)
                    return;
                _constantCurrentInflectionPointR = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 2,
                    RGBType = RGBType.R,
                    StartBitIndex = 13,
                    EndBitIndex = 12,
                    Value = value,
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => ConstantCurrentInflectionPointR);
            }
        }
        /// <summary>
        ///索引1 G位数 12,13
        /// </summary>
        public byte ConstantCurrentInflectionPointG
        {
            get => _constantCurrentInflectionPointG;
            set
            {
                if (value == _constantCurrentInflectionPointG)
                    return;
                // Green word of slot 2, bits 13 to 12.
                _constantCurrentInflectionPointG = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 2,
                    RGBType = RGBType.G,
                    StartBitIndex = 13,
                    EndBitIndex = 12,
                    Value = value,
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => ConstantCurrentInflectionPointG);
            }
        }

        /// <summary>
        /// 索引 1 B位数 12,13
        /// </summary>
        public byte ConstantCurrentInflectionPointB
        {
            get => _constantCurrentInflectionPointB;
            set
            {
                if (value == _constantCurrentInflectionPointB)
                    return;
                // Blue word of slot 2, bits 13 to 12.
                _constantCurrentInflectionPointB = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 2,
                    RGBType = RGBType.B,
                    StartBitIndex = 13,
                    EndBitIndex = 12,
                    Value = value,
                });

                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => ConstantCurrentInflectionPointB);
            }
        }
        #endregion

        #region 开路侦测电压

        /// <summary>
        /// 开路侦测电压
        /// </summary>
        private ObservableCollection<ComboBoxDataSet> _openTestVoltageList = null;
        /// <summary>
        /// 开路侦测电压
        /// </summary>
        public ObservableCollection<ComboBoxDataSet> OpenTestVoltageList
        {
            get => _openTestVoltageList;
            set
            {
                // Set from InitData and again from InitConstantCurrentInflectionPointList on each
                // language switch.
                _openTestVoltageList = value;
                RaisePropertyChanged(() => OpenTestVoltageList);
            }
        }
        /// <summary>
        /// 索引1 R位数 8,9
        /// </summary>
        private byte _openTestVoltageR = 0;
        /// <summary>
        /// 索引1 G位数8,9
        /// </summary>
        private byte _openTestVoltageG = 0;
        /// <summary>
        /// 索引1 B位数 8,9
        /// </summary>
        private byte _openTestVoltageB = 0;
        /// <summary>
        /// 索引 1 R位数 8,9
        /// </summary>
        public byte OpenTestVoltageR
        {
            get => _openTestVoltageR;
            set
            {
                // Slot 2, bits 9 to 8. Code 0 pairs with the 0.3V entry and code 3 with the 1.2V
                // entry in OpenTestVoltageList.
                if (value == _openTestVoltageR)
                    return;
                _openTestVoltageR = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 2,
                    RGBType = RGBType.R,
                    StartBitIndex = 9,
                    EndBitIndex = 8,
                    Value = value,
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => OpenTestVoltageR);
            }
        }
        /// <summary>
        ///索引 1 G位数 8,9
        /// </summary>
        public byte OpenTestVoltageG
        {
            get => _openTestVoltageG;
            set
            {
                if (value == _openTestVoltageG)
                    return;
                // Green word of slot 2, bits 9 to 8.
                _openTestVoltageG = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 2,
                    RGBType = RGBType.G,
                    StartBitIndex = 9,
                    EndBitIndex = 8,
                    Value = value,
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => OpenTestVoltageG);
            }
        }

        /// <summary>
        /// 索引 1 B位数 8,9
        /// </summary>
        public byte OpenTestVoltageB
        {
            get => _openTestVoltageB;
            set
            {
                if (value == _openTestVoltageB)
                    return;
                // Blue word of slot 2, bits 9 to 8.
                _openTestVoltageB = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 2,
                    RGBType = RGBType.B,
                    StartBitIndex = 9,
                    EndBitIndex = 8,
                    Value = value,
                });

                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => OpenTestVoltageB);
            }
        }
        #endregion

        #region 拐点切换电压耦合优化

        /// <summary>
        /// 索引1 R位数 7
        /// </summary>
        private byte _couplingOptimizationR = 0;
        /// <summary>
        /// 索引1 G位数7
        /// </summary>
        private byte _couplingOptimizationG = 0;
        /// <summary>
        /// 索引1 B位数 7
        /// </summary>
        private byte _couplingOptimizationB = 0;
        /// <summary>
        /// 索引1 R位数 7
        /// </summary>
        public byte CouplingOptimizationR
        {
            get => _couplingOptimizationR;
            set
            {
                // A single flag at bit 7 of slot 2, so 0 or 1.
                if (value == _couplingOptimizationR)
                    return;
                _couplingOptimizationR = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 2,
                    RGBType = RGBType.R,
                    StartBitIndex = 7,
                    EndBitIndex = 7,
                    Value = value,
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => CouplingOptimizationR);
            }
        }
        /// <summary>
        ///索引1 G位数7
        /// </summary>
        public byte CouplingOptimizationG
        {
            get => _couplingOptimizationG;
            set
            {
                if (value == _couplingOptimizationG)
                    return;
                // Green word of slot 2, bit 7.
                _couplingOptimizationG = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 2,
                    RGBType = RGBType.G,
                    StartBitIndex = 7,
                    EndBitIndex = 7,
                    Value = value,
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => CouplingOptimizationG);
            }
        }

        /// <summary>
        /// 索引 1 B位数7
        /// </summary>
        public byte CouplingOptimizationB
        {
            get => _couplingOptimizationB;
            set
            {
                if (value == _couplingOptimizationB)
                    return;
                // Blue word of slot 2, bit 7.
                _couplingOptimizationB = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 2,
                    RGBType = RGBType.B,
                    StartBitIndex = 7,
                    EndBitIndex = 7,
                    Value = value,
                });

                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => CouplingOptimizationB);
            }
        }
        #endregion

        #region 输出位置 0行 0,1

        /// <summary>
        /// 输出位置
        /// </summary>
        private ObservableCollection<ComboBoxDataSet> _ConstantCurrentInflectionPointList3 = null;
        /// <summary>
        /// 输出位置
        /// </summary>
        public ObservableCollection<ComboBoxDataSet> ConstantCurrentInflectionPointList3
        {
            get => _ConstantCurrentInflectionPointList3;
            set
            {
                // Despite the field name, this list carries the four output position modes. It is
                // paired with OutputPositionR, G and B when the language changes.
                _ConstantCurrentInflectionPointList3 = value;
                RaisePropertyChanged(() => ConstantCurrentInflectionPointList3);
            }
        }

        /// <summary>
        /// 索引1 R位数 0,1
        /// </summary>
        private byte _outputPositionR = 0;
        /// <summary>
        /// 索引1 G位数0,1
        /// </summary>
        private byte _outputPositionG = 0;
        /// <summary>
        /// 索引1 B位数 0,1
        /// </summary>
        private byte _outputPositionB = 0;
        /// <summary>
        /// 索引1 R位数 0,1
        /// </summary>
        public byte OutputPositionR
        {
            get => _outputPositionR;
            set
            {
                // Slot 2, bits 1 to 0. The four codes 0 to 3 match the four entries of
                // ConstantCurrentInflectionPointList3.
                if (value == _outputPositionR)
                    return;
                _outputPositionR = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 2,
                    RGBType = RGBType.R,
                    StartBitIndex = 1,
                    EndBitIndex = 0,
                    Value = value,
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => OutputPositionR);
            }
        }
        /// <summary>
        ///索引1 G位数 0,1
        /// </summary>
        public byte OutputPositionG
        {
            get => _outputPositionG;
            set
            {
                if (value == _outputPositionG)
                    return;
                // Green word of slot 2, bits 1 to 0.
                _outputPositionG = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 2,
                    RGBType = RGBType.G,
                    StartBitIndex = 1,
                    EndBitIndex = 0,
                    Value = value,
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => OutputPositionG);
            }
        }

        /// <summary>
        /// 索引 1 B位数 0,1
        /// </summary>
        public byte OutputPositionB
        {
            get => _outputPositionB;
            set
            {
                if (value == _outputPositionB)
                    return;
                // Blue word of slot 2, bits 1 to 0.
                _outputPositionB = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 2,
                    RGBType = RGBType.B,
                    StartBitIndex = 1,
                    EndBitIndex = 0,
                    Value = value,
                });

                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => OutputPositionB);
            }
        }
        #endregion

        #region 低灰补偿模式 0行  14
        /// <summary>
        /// 索引1 R位数 
        /// </summary>
        private byte _lowGrayCompsentionModeR = 0;
        /// <summary>
        /// 索引1 G位数
        /// </summary>
        private byte _lowGrayCompsentionModeG = 0;
        /// <summary>
        /// 索引1 B位数 
        /// </summary>
        private byte _lowGrayCompsentionModeB = 0;

        /// <summary>
        /// 索引1 R位数
        /// </summary>
        public byte LowGrayCompsentionModeR
        {
            get => _lowGrayCompsentionModeR;
            set
            {
                // The single bit 14 of slot 3, so 0 or 1. Its value is saved and restored around
                // the list rebuild in InitConstantCurrentInflectionPointList.
                if (value == _lowGrayCompsentionModeR)
                    return;
                _lowGrayCompsentionModeR = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 3,
                    RGBType = RGBType.R,
                    StartBitIndex = 14,
                    EndBitIndex = 14,
                    Value = value,
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => LowGrayCompsentionModeR);
            }
        }
        /// <summary>
        ///索引1 G位数
        /// </summary>
        public byte LowGrayCompsentionModeG
        {
            get => _lowGrayCompsentionModeG;
            set
            {
                if (value == _lowGrayCompsentionModeG)
                    return;
                // Green word of slot 3, bit 14.
                _lowGrayCompsentionModeG = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 3,
                    RGBType = RGBType.G,
                    StartBitIndex = 14,
                    EndBitIndex = 14,
                    Value = value,
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => LowGrayCompsentionModeG);
            }
        }

        /// <summary>
        /// 索引 1 B位数 
        /// </summary>
        public byte LowGrayCompsentionModeB
        {
            get => _lowGrayCompsentionModeB;
            set
            {
                if (value == _lowGrayCompsentionModeB)
                    return;
                // Blue word of slot 3, bit 14.
                _lowGrayCompsentionModeB = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 3,
                    RGBType = RGBType.B,
                    StartBitIndex = 14,
                    EndBitIndex = 14,
                    Value = value,
                });

                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => LowGrayCompsentionModeB);
            }
        }
        #endregion

        #region 低灰补偿等级

        /// <summary>
        /// 索引1 R位数 11,10,9,8
        /// </summary>
        private byte _lowGrayCompsentionLevelR = 0;
        /// <summary>
        /// 索引1 G位数11,10,9,8
        /// </summary>
        private byte _lowGrayCompsentionLevelG = 0;
        /// <summary>
        /// 索引1 B位数 11,10,9,8
        /// </summary>
        private byte _lowGrayCompsentionLevelB = 0;

        /// <summary>
        /// 索引1 R位数 11,10,9,8
        /// </summary>
        public byte LowGrayCompsentionLevelR
        {
            get => _lowGrayCompsentionLevelR;
            set
            {
                if (value == _lowGrayCompsentionLevelR)
                    return;
                _lowGrayCompsentionLevelR = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                // The property holds a one-based level, and bits 11..8 of slot 3 receive that
                // value minus one. Level 1 sends 0 and level 16 sends 15, the largest value four
                // bits hold. Case 3 of SetUCPropertyValue adds 1 when it reads the field back.
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 3,
                    RGBType = RGBType.R,
                    StartBitIndex = 11,
                    EndBitIndex = 8,
                    Value = value - 1,
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => LowGrayCompsentionLevelR);
            }
        }
        /// <summary>
        ///索引1 G位数11,10,9,8
        /// </summary>
        public byte LowGrayCompsentionLevelG
        {
            get => _lowGrayCompsentionLevelG;
            set
            {
                if (value == _lowGrayCompsentionLevelG)
                    return;
                // Green level, sent with the same minus-one encoding.
                _lowGrayCompsentionLevelG = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 3,
                    RGBType = RGBType.G,
                    StartBitIndex = 11,
                    EndBitIndex = 8,
                    Value = value - 1,
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => LowGrayCompsentionLevelG);
            }
        }

        /// <summary>
        /// 索引 1 B位数 11,10,9,8
        /// </summary>
        public byte LowGrayCompsentionLevelB
        {
            get => _lowGrayCompsentionLevelB;
            set
            {
                if (value == _lowGrayCompsentionLevelB)
                    return;
                // Blue level, sent with the same minus-one encoding.
                _lowGrayCompsentionLevelB = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 3,
                    RGBType = RGBType.B,
                    StartBitIndex = 11,
                    EndBitIndex = 8,
                    Value = value - 1,
                });

                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => LowGrayCompsentionLevelB);
            }
        }
        #endregion

        #region 坏点侦测电流 0行 0,1
        /// <summary>
        /// 索引1 R位数0,1
        /// </summary>
        private byte _badPixelDetectionCurrentR = 0;
        /// <summary>
        /// 索引1 G位数0,1
        /// </summary>
        private byte _badPixelDetectionCurrentG = 0;
        /// <summary>
        /// 索引1 B位数 0,1
        /// </summary>
        private byte _badPixelDetectionCurrentB = 0;

        /// <summary>
        /// 索引1 R位数 0,1
        /// </summary>
        public byte BadPixelDetectionCurrentR
        {
            get => _badPixelDetectionCurrentR;
            set
            {
                // Slot 3, bits 1 to 0, so values 0 to 3, sent unchanged.
                if (value == _badPixelDetectionCurrentR)
                    return;
                _badPixelDetectionCurrentR = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 3,
                    RGBType = RGBType.R,
                    StartBitIndex = 1,
                    EndBitIndex = 0,
                    Value = value,
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => BadPixelDetectionCurrentR);
            }
        }
        /// <summary>
        ///索引1 G位数 0,1
        /// </summary>
        public byte BadPixelDetectionCurrentG
        {
            get => _badPixelDetectionCurrentG;
            set
            {
                if (value == _badPixelDetectionCurrentG)
                    return;
                // Green word of slot 3, bits 1 to 0.
                _badPixelDetectionCurrentG = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 3,
                    RGBType = RGBType.G,
                    StartBitIndex = 1,
                    EndBitIndex = 0,
                    Value = value,
                });
                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => BadPixelDetectionCurrentG);
            }
        }

        /// <summary>
        /// 索引 1 B位数 0,1
        /// </summary>
        public byte BadPixelDetectionCurrentB
        {
            get => _badPixelDetectionCurrentB;
            set
            {
                if (value == _badPixelDetectionCurrentB)
                    return;
                // Blue word of slot 3, bits 1 to 0.
                _badPixelDetectionCurrentB = value;
                List<UCPropertyNotifyModel> list = new List<UCPropertyNotifyModel>();
                list.Add(new UCPropertyNotifyModel
                {
                    Index = 3,
                    RGBType = RGBType.B,
                    StartBitIndex = 1,
                    EndBitIndex = 0,
                    Value = value,
                });

                UCPropertyNotify?.Invoke(list);
                RaisePropertyChanged(() => BadPixelDetectionCurrentB);
            }
        }

        #endregion
        #endregion

        #region  通用星用整版开路保护
        /// <summary>
        /// Backing flag for OpenCircuitProtectionEnable. SendRemoveCheckBadPointsDataV3 also reads
        /// it to choose the byte it sends.
        /// </summary>
        bool openCircuitProtectionEnable = false;
        /// <summary>
        /// 整版开路保护
        /// </summary>
        public bool OpenCircuitProtectionEnable
        {
            get
            {
                return openCircuitProtectionEnable;
            }
            set
            {
                // This setter has no equality guard. Every assignment sends a notification and,
                // when the receiver card and its Scanboard02Info both exist, copies the flag into
                // IsCommonStarSwipPoint. That includes each reload through case 1 of
                // SetUCPropertyValue and each copy pushed to ListTransfer controls.
                if (CommonConstValue.Instance.ReceiverCardInstance != null && CommonConstValue.Instance.ReceiverCardInstance?.Scanboard02Info != null)
                {
                    CommonConstValue.Instance.ReceiverCardInstance.Scanboard02Info.IsCommonStarSwipPoint = value;    
                }
                openCircuitProtectionEnable = value;
                // Encoded as slot 1, channel C, bit 4: true sends 1 and false sends 0. Reading
                // goes the other way: case 1 of SetUCPropertyValue takes the flag only from bit 4
                // of the red word.
                var notifyModel = new UCPropertyNotifyModel()
                {
                    Index = 1,
                    RGBType = RGBType.C,
                    StartBitIndex = 4,
                    EndBitIndex = 4,
                    Value = value ? 1 : 0
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>() { notifyModel });
                RaisePropertyChanged(() => OpenCircuitProtectionEnable);
            }
        }
        #endregion
        /***************************阻抗*/

        /// <summary>
        /// 阻抗
        /// </summary>
        private ushort _rBadCurrentGain;

        /// <summary>
        /// 阻抗
        /// </summary>
        public ushort RBadCurrentGain
        {
            get
            {
                return _rBadCurrentGain;
            }
            set
            {
                if (value == _rBadCurrentGain)
                {
                    return;
                }
                _rBadCurrentGain = value;

                // Unlike the current gain setters, the property keeps the gain step but the
                // message carries the CurrentGainToRegValue code. It goes to slot 14, channel V,
                // bits 6 to 0; green and blue use slots 15 and 16. Step 10 sends 42.
                // SetUCPropertyValue never reads these slots, so SetGainInfo2 is their only loader
                // here.
                Utils.NotifyModels(this, Utils.NotifyModel(14, RGBType.V, 6, 0, CurrentGainToRegValue(value)));
                RaisePropertyChanged(() => RBadCurrentGain);
            }
        }

        /// <summary>
        /// 阻抗
        /// </summary>
        private ushort _gBadCurrentGain;

        /// <summary>
        /// 阻抗
        /// </summary>
        public ushort GBadCurrentGain
        {
            get
            {
                return _gBadCurrentGain;
            }
            set
            {
                if (value == _gBadCurrentGain)
                {
                    return;
                }
                _gBadCurrentGain = value;

                // Green uses slot 15, with the same conversion of the step into a seven-bit code.
                Utils.NotifyModels(this, Utils.NotifyModel(15, RGBType.V, 6, 0, CurrentGainToRegValue(value)));
                RaisePropertyChanged(() => GBadCurrentGain);
            }
        }

        /// <summary>
        /// 阻抗
        /// </summary>
        private ushort _bBadCurrentGain;

        /// <summary>
        /// 阻抗
        /// </summary>
        public ushort BBadCurrentGain
        {
            get
            {
                return _bBadCurrentGain;
            }
            set
            {
                if (value == _bBadCurrentGain)
                {
                    return;
                }
                _bBadCurrentGain = value;

                // Blue uses slot 16, with the same conversion of the step into a seven-bit code.
                Utils.NotifyModels(this, Utils.NotifyModel(16, RGBType.V, 6, 0, CurrentGainToRegValue(value)));
                RaisePropertyChanged(() => BBadCurrentGain);
            }
        }

        /// <summary>
        /// Stored only for SetGainInfo2 and GetGainInfo2 to round-trip. Changing it sends no
        /// register notification.
        /// </summary>
        private bool synAdjustEnable2 = false;
        /// <summary>
        /// 开启RGB同步调节
        /// </summary>
        public bool SynAdjustEnable2
        {
            get
            {
                return synAdjustEnable2;
            }
            set
            {
                synAdjustEnable2 = value;
                RaisePropertyChanged(() => SynAdjustEnable2);
            }
        }

        /******************************/

        /*********************电流增益*/
        /// <summary>
        /// 电流增益
        /// </summary>
        private ushort _rCurrentGain;

        /// <summary>
        /// 电流增益
        /// </summary>
        public ushort RCurrentGain
        {
            get
            {
                return _rCurrentGain;
            }
            set
            {
                if (value == _rCurrentGain)
                {
                    return;
                }
                _rCurrentGain = value;

                // The step goes out unconverted into bits 5..0 of slot 0 red, so it fits 0 to 63.
                // The same bits are then written into ChipRegisterGroups[0].Red of the ConstData
                // held in _recieverConstData, so that copy follows the panel. Green and blue do
                // the same on their own words.
                Utils.NotifyModels(this, Utils.NotifyModel(0, RGBType.R, 5, 0, value));
                _recieverConstData.ChipRegisterGroups[0].Red = UIntOperation.SetBitsValue(_recieverConstData.ChipRegisterGroups[0].Red, 5, 0, value);
                RaisePropertyChanged(() => RCurrentGain);
            }
        }

        /// <summary>
        /// 电流增益
        /// </summary>
        private ushort _gCurrentGain;

        /// <summary>
        /// 电流增益
        /// </summary>
        public ushort GCurrentGain
        {
            get
            {
                return _gCurrentGain;
            }
            set
            {
                if (value == _gCurrentGain)
                {
                    return;
                }
                _gCurrentGain = value;

                Utils.NotifyModels(this, Utils.NotifyModel(0, RGBType.G, 5, 0, value));
                // Green updates the Green word of the same group 0, so the three colours never
                // overwrite each other.
                _recieverConstData.ChipRegisterGroups[0].Green = UIntOperation.SetBitsValue(_recieverConstData.ChipRegisterGroups[0].Green, 5, 0, value);
                RaisePropertyChanged(() => GCurrentGain);
            }
        }

        /// <summary>
        /// 电流增益
        /// </summary>
        private ushort _bCurrentGain;

        /// <summary>
        /// 电流增益
        /// </summary>
        public ushort BCurrentGain
        {
            get
            {
                return _bCurrentGain;
            }
            set
            {
                if (value == _bCurrentGain)
                {
                    return;
                }
                _bCurrentGain = value;

                Utils.NotifyModels(this, Utils.NotifyModel(0, RGBType.B, 5, 0, value));
                // Blue updates the Blue word of group 0. Only bits 5 to 0 change, and the other
                // bits of that word are passed through to SetBitsValue as they were.
                _recieverConstData.ChipRegisterGroups[0].Blue = UIntOperation.SetBitsValue(_recieverConstData.ChipRegisterGroups[0].Blue, 5, 0, value);
                RaisePropertyChanged(() => BCurrentGain);
            }
        }

        /***************************电流增益*/
        private bool synAdjustEnable = false;
        /// <summary>
        /// 开启RGB同步调节
        /// </summary>
        public bool SynAdjustEnable
        {
            get
            {
                return synAdjustEnable;
            }
            set
            {
                // Like SynAdjustEnable2, this only stores the flag for GetGainInfo and
                // SetGainInfo. Nothing is sent to the chip.
                synAdjustEnable = value;
                RaisePropertyChanged(() => SynAdjustEnable);
            }
        }
        /**************值转换***********/
        /// <summary>
        /// 电流增益档位值转换为寄存器值
        /// </summary>
        /// <param name="gain"></param>
        /// <returns></returns>
        private ushort CurrentGainToRegValue(ushort gain)
        {
            // Steps 0 to 31 become codes 32 to 63, and steps 32 and up get 64 added. For steps 32
            // to 63 that gives 96 to 127, which fits the seven bits 6..0 that the bad-current
            // setters send. For example, 10 gives 42 and 40 gives 104.
            if (gain < 32)
            {
                return (ushort)(gain + 32);
            }
            else
            {
                return (ushort)(gain + 64);
            }
        }

        /// <summary>
        /// 创建默认电流增益步进定义
        /// </summary>
        /// <returns></returns>
        public CurrentGainStepInfo CreateDefineCurrentGainStepInfo()
        {
            CurrentGainStepInfo gainStepInfo = new CurrentGainStepInfo();
            // One entry for each six-bit register code from 0 to 63, keyed by the code itself,
            // matching the six-bit field at bits 5..0 used by the current gain setters.
            gainStepInfo.TotalStep = 64;

            for (int i = 0; i < gainStepInfo.TotalStep; i++)
            {
                // Bit 5 of the code weighs 16, bit 4 weighs 8, and so on down to bit 0 at 0.5. The
                // weighted sum is therefore i/2, and the gain is (i/2 + 8.5)/40, or (i + 17)/80.
                // Code 0 gives 0.2125, code 32 gives 0.6125 and code 63 gives exactly 1.0.
                byte value = (byte)((i >> 5) & 0x01);
                byte v1 = (byte)((i >> 4) & 0x01);
                byte v2 = (byte)((i >> 3) & 0x01);
                byte v3 = (byte)((i >> 2) & 0x01);
                byte v4 = (byte)((i >> 1) & 0x01);
                byte v5 = (byte)((i >> 0) & 0x01);

                RegistorGainMapping regGainMapping = new RegistorGainMapping();
                /* 寄存器值 */
                regGainMapping.RegistorValue = (byte)i;
                /* 电流增益值 */
                regGainMapping.CurrentGain = (value * 16 + v1 * 8 + v2 * 4 + v3 * 2 + v4 + v5 * 0.5f + 8.5f) / 40f;

                // Each key from 0 to 63 is added exactly once per call, and every call builds a
                // new CurrentGainStepInfo.
                gainStepInfo.GainStepMapping.Add(i, regGainMapping);
            }

            return gainStepInfo;
        }

        /// <summary>
        /// 电流增益信息
        /// </summary>
        private GainInfo _gainInfo;

        /// <summary>
        /// 阻抗增益信息
        /// </summary>
        private GainInfo _gainInfo2;

        /// <summary>
        /// CalibrationService接收的格式为IPESGainInfo
        /// </summary>
        /// <param name="gainInfo"></param>
        public void SetGainInfo(GainInfo gainInfo)
        {
            // A null argument changes nothing, including the stored reference. Otherwise the
            // object is kept, and its gains pass through the property setters. Each channel that
            // differs sends its slot-0 notification and updates ChipRegisterGroups[0]; unchanged
            // channels send nothing.
            if (null == gainInfo)
            {
                return;
            }

            this._gainInfo = gainInfo;

            this.SynAdjustEnable = this._gainInfo.IsSynAdjust;
            // Each gain is cast to ushort before assignment. The setter then places it in bits 5
            // to 0 without any further range handling here.
            this.RCurrentGain = (ushort)this._gainInfo.RGain;
            this.GCurrentGain = (ushort)this._gainInfo.GGain;
            this.BCurrentGain = (ushort)this._gainInfo.BGain;
        }

        /// <summary>
        /// CalibrationService需要返回的格式为IPESGainInfo
        /// </summary>
        /// <returns></returns>
        public GainInfo GetGainInfo()
        {
            // Returns the held object, not a copy. The object is created on the first call if
            // SetGainInfo never supplied one; otherwise it is the very object last passed in, and
            // its fields are overwritten with the current property values.
            if (null == this._gainInfo)
            {
                this._gainInfo = new GainInfo();
            }

            this._gainInfo.IsSynAdjust = this.SynAdjustEnable;
            this._gainInfo.RGain = this.RCurrentGain;
            this._gainInfo.GGain = this.GCurrentGain;
            this._gainInfo.BGain = this.BCurrentGain;

            return this._gainInfo;
        }

        /// <summary>
        /// CalibrationService接收的格式为IPESGainInfo
        /// </summary>
        /// <param name="gainInfo"></param>
        public void SetGainInfo2(GainInfo gainInfo)
        {
            if (null == gainInfo)
            {
                return;
            }

            // Mirrors SetGainInfo for the second set, except that its setters convert each step
            // with CurrentGainToRegValue and send to slots 14 to 16.
            this._gainInfo2 = gainInfo;

            this.SynAdjustEnable2 = this._gainInfo2.IsSynAdjust;
            this.RBadCurrentGain = (ushort)this._gainInfo2.RGain;
            this.GBadCurrentGain = (ushort)this._gainInfo2.GGain;
            this.BBadCurrentGain = (ushort)this._gainInfo2.BGain;
        }

        /// <summary>
        /// CalibrationService需要返回的格式为IPESGainInfo
        /// </summary>
        /// <returns></returns>
        public GainInfo GetGainInfo2()
        {
            // Returns the held second object, created on first use and refreshed from
            // SynAdjustEnable2 and the three bad-current gains on each call.
            if (null == this._gainInfo2)
            {
                this._gainInfo2 = new GainInfo();
            }

            this._gainInfo2.IsSynAdjust = this.SynAdjustEnable2;
            this._gainInfo2.RGain = this.RBadCurrentGain;
            this._gainInfo2.GGain = this.GBadCurrentGain;
            this._gainInfo2.BGain = this.BBadCurrentGain;

            return this._gainInfo2;
        }

        #endregion

        /// <summary>
        /// 值传递
        /// </summary>
        public List<RegisterModel> ListTransfer { get; set; }

        #region  IChipCurrentGain 成员

        /// <summary>
        /// 获取当前设置的Step
        /// </summary>
        /// <returns></returns>
        public CurrentGainStepInfo GetGainStepInfo()
        {
            // After construction this returns the table that InitData filled, unless GainStepInfo
            // has been set to something else since.
            return this._gainStepInfo;
        }

        /// <summary>
        /// 获取默认的电流增益档位
        /// </summary>
        /// <returns></returns>
        public DefaultGain GetDefaultGain()
        {
            // Builds a new object on every call, with 64 for each of the three channel levels.
            DefaultGain defaultGain = new DefaultGain()
            {
                RLevel = 64,
                GLevel = 64,
                BLevel = 64
            };
            return defaultGain;
        }
        #endregion

        #region 去除坏点

        /// <summary>
        /// These fields back the three command properties. Each command is created on first access
        /// and then reused.
        /// </summary>
        private RelayCommand _btnSettingConfig;
        private RelayCommand _checkSettingConfig;
        private RelayCommand _btnSettingDefault;

        /// <summary>
        /// 待发送的芯片参数包
        /// </summary>
        private List<IPackage> listPackage = null;

        /// <summary>
        /// 去除坏点
        /// </summary>
        public RelayCommand BtnSettingConfig
        {
            get
            {
                // Created once and cached, so repeated bindings get the same RelayCommand
                // instance.
                if (_btnSettingConfig == null)
                {
                    _btnSettingConfig = new RelayCommand(() => OnSetConfig());
                }
                return _btnSettingConfig;
            }
        }

        /// <summary>
        /// 坏点检测
        /// </summary>
        public RelayCommand CheckSettingConfig
        {
            get
            {
                if (_checkSettingConfig == null)
                {
                    // Runs CheckBox_Click, which applies the connection mode check before sending
                    // anything.
                    _checkSettingConfig = new RelayCommand(() => CheckBox_Click());
                }
                return _checkSettingConfig;
            }
        }

        /// <summary>
        /// 恢复默认值
        /// </summary>
        public RelayCommand BtnSettingDefault
        {
            get
            {
                if (_btnSettingDefault == null)
                {
                    // The lambda reads _registerList when it runs, not when the command is built.
                    // It therefore acts on whatever list SetAllRegisterToNormalMode stored last,
                    // or does nothing after ClearReferences sets it to null.
                    _btnSettingDefault = new RelayCommand(() => OnSetConfigDefault(_registerList));
                }
                return _btnSettingDefault;
            }
        }

        /// <summary>
        /// 恢复寄存器默认值
        /// </summary>
        /// <param name="registers"></param>
        private void OnSetConfigDefault(List<Register> registers)
        {
            // A null or empty list returns before any lookup or prompt is made.
            if (registers == null || registers.Count == 0)
            {
                return;
            }

            // The default card is chosen by the driver chip type of the first module only. This
            // step needs CabinetConstructionInfo and at least one entry in ModuleInfos.
            int driverChipType = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
            ReceiverCard defaultCard = FourthChipLoader.GetFourthGenerationReceiverCard(ModuleChipTypeHelpher.Parse(driverChipType));
            if (defaultCard == null)
            {
                return;
            }

            // The user is asked only after a default card is found, so a missing card returns
            // without any prompt. Answering no leaves every register untouched.
            if (!NovaMessageBox.Show(ModeBase.GetLangStrEx("是否恢复默认值？", "chip_IsResetDefaultValue"), MessageBoxButton.YesNo))
            {
                return;
            }

            RegValueGroup[] defaultGroups = defaultCard.ConstData.ChipRegisterGroups;
            // Only as many groups are copied as both sides have. With 3 default groups and 4
            // registers, register index 3 keeps its values. The V word takes the VRed value of
            // each default group.
            int count = Math.Min(defaultGroups.Count(), registers.Count);
            for (int i = 0; i < count; i++)
            {
                registers[i].R = defaultGroups[i].Red;
                registers[i].G = defaultGroups[i].Green;
                registers[i].B = defaultGroups[i].Blue;
                registers[i].V = defaultGroups[i].VRed;
            }

            // Scan-related bits are written back from the live receiver card after the defaults
            // are copied, so registers 0 to 2 keep the card's scan settings. Each register is then
            // reloaded through the setters, which send notifications only for fields whose values
            // changed.
            SynScanToRegilist(registers);
            foreach (var item in registers)
                this.SetUCPropertyValue(item);
        }

        /// <summary>
        /// 将接收卡的扫描相关参数同步到寄存器集合
        /// </summary>
        /// <param name="registers"></param>
        private static void SynScanToRegilist(List<Register> registers)
        {
            // Needs at least four registers, plus a receiver card with cabinet information. After
            // that it reads ModuleInfos[0] and ChipRegisterGroups[0] to [2] without further
            // checks.
            if (registers == null || registers.Count < 4 || CommonConstValue.Instance.ReceiverCardInstance == null
                || CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo == null)
            {
                return;
            }

            ReceiverCard receiverCard = CommonConstValue.Instance.ReceiverCardInstance;
            int scanType = (int)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            // Bits 9..6 of register 0 get the scan type minus one, cut to four bits. Scan type 8
            // gives 7, while 17 gives 16 & 0x0F, which is 0.
            uint scanValue = (ushort)((scanType - 1) & 0x0F);
            registers[0].R = UIntOperation.SetBitsValue(registers[0].R, 9, 6, scanValue);
            registers[0].G = UIntOperation.SetBitsValue(registers[0].G, 9, 6, scanValue);
            registers[0].B = UIntOperation.SetBitsValue(registers[0].B, 9, 6, scanValue);

            // The red word of the card's group 0 is the source for all three colours. R, G and B
            // of register 0 therefore end with equal bits 11..10.
            uint value0 = UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red, 11, 10);
            registers[0].R = UIntOperation.SetBitsValue(registers[0].R, 11, 10, value0);
            registers[0].G = UIntOperation.SetBitsValue(registers[0].G, 11, 10, value0);
            registers[0].B = UIntOperation.SetBitsValue(registers[0].B, 11, 10, value0);

            // Bits 1..0 of register 1 are copied from the card's group 1 red word, again into all
            // three colours.
            ushort value1 = (ushort)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[1].Red, 1, 0);
            registers[1].R = UIntOperation.SetBitsValue(registers[1].R, 1, 0, value1);
            registers[1].G = UIntOperation.SetBitsValue(registers[1].G, 1, 0, value1);
            registers[1].B = UIntOperation.SetBitsValue(registers[1].B, 1, 0, value1);

            // Bits 11..10 of register 2 come from the card's group 2 red word.
            ushort value2 = (ushort)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].Red, 11, 10);
            registers[2].R = UIntOperation.SetBitsValue(registers[2].R, 11, 10, value2);
            registers[2].G = UIntOperation.SetBitsValue(registers[2].G, 11, 10, value2);
            registers[2].B = UIntOperation.SetBitsValue(registers[2].B, 11, 10, value2);
        }

        private void OnSetConfig()
        {
            // Goes on only when the numeric value of the selected connection mode is 3 or less.
            // Any higher mode returns silently.
            EquipmentConnectionMode connectionMode = NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode;
            if ((int)connectionMode > 3)
            {
                return;
            }
            SendRemoveBadPointsDataV3();
        }

        private void CheckBox_Click()
        {
            // Same connection mode check as OnSetConfig before the detection switch is sent.
            EquipmentConnectionMode connectionMode = NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode;
            if ((int)connectionMode > 3)
            {
                return;
            }
            SendRemoveCheckBadPointsDataV3();
        }

        /// <summary>
        /// 发送坏点检测开关
        /// </summary>
        private void SendRemoveCheckBadPointsDataV3()
        {
            // Chip parameters are sent first. Then one byte goes to the address below: 0x5A when
            // OpenCircuitProtectionEnable is true, 0x54 when it is false. The result of that send
            // is not inspected, and no message is shown.
            SendBadPointICparam();
            IDataAccessor accessor = SendScanBoardParameters.Instance.Accessor;
            PackageRequestV3 package = new PackageRequestV3();
            package.ScanboardAddr = 0x020001A9;
            package.DataThree = new byte[] { (byte)(OpenCircuitProtectionEnable ? 0x5A : 0x54) };
            accessor.SendData(package, true, null, false, 30000, false);
        }

        /// <summary>
        /// 发送去除坏点数据
        /// </summary>
        private void SendRemoveBadPointsDataV3()
        {
            // The same 96-byte block goes to two scan board addresses, each with SleepTime 50.
            // After that, the single byte 2 goes to a third address. The loop stops at the first
            // result other than Success and shows the failure message, so the packages after it
            // are not sent. The success message appears only after all three succeed.
            byte[] data = GetRemoveBadRegsBytes();
            List<PackageRequestV3> packages = new List<PackageRequestV3>();
            packages.Add(new PackageRequestV3() { ScanboardAddr = 0x37204C00, DataThree = data, SleepTime = 50 });
            packages.Add(new PackageRequestV3() { ScanboardAddr = 0x37200E80, DataThree = data, SleepTime = 50 });
            packages.Add(new PackageRequestV3() { ScanboardAddr = 0x0100009E, DataThree = new byte[] { 2 } });

            foreach (var package in packages)
            {
                PackageResult result = SendScanBoardParameters.Instance.Accessor.SendData(package, true, null, false, 30000, false);
                if (result != PackageResult.Success)
                {
                    NovaMessageBox.ShowError(ModeBase.GetLangStrEx("去除坏点失败", "Chip_RemoveFail"));
                    return;
                }
            }
            NovaMessageBox.ShowSuccess(ModeBase.GetLangStrEx("去除坏点成功", "Chip_RemoveSuccess"));
        }

        /// <summary>
        /// 发送芯片参数
        /// </summary>
        private void SendBadPointICparam()
        {
            // Created on first use and reused; the Clear at the end of this method empties it
            // again.
            if (listPackage == null)
            {
                listPackage = new List<IPackage>();
            }

            // The foreach casts each ChipList entry to IChipCommon, so an entry of another type
            // throws InvalidCastException. Each chip's register lists are gathered in the chip's
            // own order, and the shared listPackage is handed to the helper along with them.
            List<object> chipList = CommonConstValue.Instance.ReceiverCardInstance.ChipList;
            foreach (IChipCommon chip in chipList)
            {
                List<Register>[] registerGroups = new List<Register>[chip.Register.Count];
                for (int i = 0; i < chip.Register.Count; i++)
                {
                    registerGroups[i] = chip.Register[i].Registers;
                }
                ChipRegisterHelper.GetSpecialNormalGroupPackages2_1(registerGroups, chip, listPackage);
            }

            // Every package is sent in order and results are not checked. The list is cleared
            // afterwards, so the next call starts empty instead of sending these packages again.
            foreach (var package in listPackage)
            {
                SendScanBoardParameters.Instance.Accessor.SendData(package, true, null, false, 30000, false);
            }
            listPackage.Clear();
        }

        /// <summary>
        /// 生成去除坏点寄存器数据，R、G、B三组依次开启寄存器2的第3位
        /// </summary>
        /// <returns></returns>
        private byte[] GetRemoveBadRegsBytes()
        {
            // 3 groups of 4 registers, with 8 bytes for each register: 3 × 32 = 96 bytes. Only 6
            // of each 8 bytes are written (R, G and B as two bytes each), so bytes 6 and 7 of
            // every slot stay 0.
            byte[] data = new byte[96];
            for (int group = 0; group < 3; group++)
            {
                for (int regIndex = 0; regIndex < 4; regIndex++)
                {
                    // Needs _registerList from SetAllRegisterToNormalMode, holding at least four
                    // registers. Entries 0 to 3 are used in each of the three groups.
                    Register register = _registerList[regIndex];
                    uint[] values = { register.R, register.G, register.B };
                    // Group 1, register 2, blue gives offset 32 + 16 = 48 and bytes 52 and 53.
                    int offset = group * 32 + regIndex * 8;
                    for (int color = 0; color < 3; color++)
                    {
                        uint value = values[color];
                        if (regIndex == 1)
                        {
                            // Only register 1 is changed. Its word is cut to the low 16 bits, and
                            // bit 3 is set to 1 only for the colour whose index equals the group.
                            // Group 0 thus enables red alone, group 1 green alone and group 2 blue
                            // alone. The other registers are copied as they are.
                            value = UIntOperation.SetBitsValue(UIntOperation.GetBitsValue(value, 15, 0), 3, 3, color == group ? 1u : 0u);
                        }
                        // Low byte first, then high byte. Bits above 15 of any word are not
                        // carried over.
                        data[offset + color * 2] = (byte)UIntOperation.GetBitsValue(value, 7, 0);
                        data[offset + color * 2 + 1] = (byte)UIntOperation.GetBitsValue(value, 15, 8);
                    }
                }
            }
            return data;
        }

        #endregion

        #region 刷新UI
        /// <summary>
        /// 传入当前寄存器集合,与ucvbinding绑定解析
        /// </summary>
        /// <param name="registers"></param>
        public void SetAllRegisterToNormalMode(List<Register> registers)
        {
            // Null or empty input is ignored. Otherwise the list object itself is stored, not a
            // copy, so a later default restore changes the same list the caller holds.
            if (registers == null || registers.Count <= 0)
            {
                return;
            }
            _registerList = registers;
            foreach (var item in registers)
                this.SetUCPropertyValue(item);
        }

        public void UpdateDataFromRecvcard()
        {
        }


        /// <summary>
        /// 刷新单个寄存器属性
        /// </summary>
        /// <param name="register"></param>
        public void SetUCPropertyValue(Register register)
        {
            // Does nothing until SetAllRegisterToNormalMode has stored a list. Index 0 and below
            // are ignored.
            if (_registerList == null || register == null || register.Index < 1) return;
            // register.Index is one-based: Index 1 reaches case 0 and Index 4 reaches case 3.
            // Index 5 and above match no case and change nothing.
            int index = register.Index - 1;
            switch (index)
            {
                case 0:
                    this.LowGrayBlanceR = (byte)UIntOperation.GetBitsValue(register.R, 15, 14);
                    this.LowGrayBlanceG = (byte)UIntOperation.GetBitsValue(register.G, 15, 14);
                    this.LowGrayBlanceB = (byte)UIntOperation.GetBitsValue(register.B, 15, 14);
                    // The current gains are read from bits 5..0. Through their setters, a changed
                    // value is also written back into ChipRegisterGroups[0] of the held ConstData.
                    this.RCurrentGain = (ushort)UIntOperation.GetBitsValue(register.R, 5, 0);
                    this.GCurrentGain = (ushort)UIntOperation.GetBitsValue(register.G, 5, 0);
                    this.BCurrentGain = (ushort)UIntOperation.GetBitsValue(register.B, 5, 0);
                    break;
                case 1:
                    this.RowChangeShadowEliminationLeveR = (byte)UIntOperation.GetBitsValue(register.R, 15, 13);
                    this.RowChangeShadowEliminationLeveG = (byte)UIntOperation.GetBitsValue(register.G, 15, 13);
                    this.RowChangeShadowEliminationLeveB = (byte)UIntOperation.GetBitsValue(register.B, 15, 13);
                    this.CouplingShadowEliminationLevelR = (byte)UIntOperation.GetBitsValue(register.R, 12, 10);
                    this.CouplingShadowEliminationLevelG = (byte)UIntOperation.GetBitsValue(register.G, 12, 10);
                    this.CouplingShadowEliminationLevelB = (byte)UIntOperation.GetBitsValue(register.B, 12, 10);
                    this.ColumShadowEliminationRangeR = (byte)UIntOperation.GetBitsValue(register.R, 9, 9);
                    this.ColumShadowEliminationRangeG = (byte)UIntOperation.GetBitsValue(register.G, 9, 9);
                    this.ColumShadowEliminationRangeB = (byte)UIntOperation.GetBitsValue(register.B, 9, 9);
                    // Only the red word's bit 4 is read. Because that setter has no guard, this
                    // assignment always sends a notification and touches Scanboard02Info.
                    this.OpenCircuitProtectionEnable = (byte)UIntOperation.GetBitsValue(register.R, 4, 4) == 1 ? true : false;
                    if (ListTransfer != null)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            UserControl mytestCtrl = ListTransfer[i].UC_Resister;
                            // Every ListTransfer control must have a UC_CFD325E_ExtendViewModel as
                            // its DataContext, otherwise this cast throws. Each target then runs
                            // the unguarded setter and sends its own notification.
                            UC_CFD325E_ExtendViewModel ctrlModel = (UC_CFD325E_ExtendViewModel)mytestCtrl.DataContext;
                            ctrlModel.OpenCircuitProtectionEnable = OpenCircuitProtectionEnable;
                        }
                    }
                    break;
                case 2:
                    // Adds 1 to turn the two-bit field back into the one-based gear the setter
                    // expects. Field 0 gives gear 1.
                    this.CurrentGearR = (byte)(UIntOperation.GetBitsValue(register.R, 15, 14) + 1);
                    this.CurrentGearG = (byte)(UIntOperation.GetBitsValue(register.G, 15, 14) + 1);
                    this.CurrentGearB = (byte)(UIntOperation.GetBitsValue(register.B, 15, 14) + 1);

                    this.ConstantCurrentInflectionPointR = (byte)UIntOperation.GetBitsValue(register.R, 13, 12);
                    this.ConstantCurrentInflectionPointG = (byte)UIntOperation.GetBitsValue(register.G, 13, 12);
                    this.ConstantCurrentInflectionPointB = (byte)UIntOperation.GetBitsValue(register.B, 13, 12);

                    this.OpenTestVoltageR = (byte)UIntOperation.GetBitsValue(register.R, 9, 8);
                    this.OpenTestVoltageG = (byte)UIntOperation.GetBitsValue(register.G, 9, 8);
                    this.OpenTestVoltageB = (byte)UIntOperation.GetBitsValue(register.B, 9, 8);

                    this.CouplingOptimizationR = (byte)UIntOperation.GetBitsValue(register.R, 7, 7);
                    this.CouplingOptimizationG = (byte)UIntOperation.GetBitsValue(register.G, 7, 7);
                    this.CouplingOptimizationB = (byte)UIntOperation.GetBitsValue(register.B, 7, 7);

                    this.OutputPositionR = (byte)UIntOperation.GetBitsValue(register.R, 1, 0);
                    this.OutputPositionG = (byte)UIntOperation.GetBitsValue(register.G, 1, 0);
                    this.OutputPositionB = (byte)UIntOperation.GetBitsValue(register.B, 1, 0);
                    break;
                case 3:
                    this.LowGrayCompsentionModeR = (byte)UIntOperation.GetBitsValue(register.R, 14, 14);
                    this.LowGrayCompsentionModeG = (byte)UIntOperation.GetBitsValue(register.G, 14, 14);
                    this.LowGrayCompsentionModeB = (byte)UIntOperation.GetBitsValue(register.B, 14, 14);
                    // Adds 1 to turn the four-bit field back into the one-based level. Field 15
                    // gives level 16.
                    this.LowGrayCompsentionLevelR = (byte)(UIntOperation.GetBitsValue(register.R, 11, 8) + 1);
                    this.LowGrayCompsentionLevelG = (byte)(UIntOperation.GetBitsValue(register.G, 11, 8) + 1);
                    this.LowGrayCompsentionLevelB = (byte)(UIntOperation.GetBitsValue(register.B, 11, 8) + 1);
                    this.BadPixelDetectionCurrentR = (byte)UIntOperation.GetBitsValue(register.R, 1, 0);
                    this.BadPixelDetectionCurrentG = (byte)UIntOperation.GetBitsValue(register.G, 1, 0);
                    this.BadPixelDetectionCurrentB = (byte)UIntOperation.GetBitsValue(register.B, 1, 0);
                    break;
            }
        }

        #endregion

        #region  IDisposable

        protected virtual void Dispose(bool disposing)
        {
            // The disposedValue check makes repeat calls do nothing. The SwitchLanguage handler is
            // removed by ClearReferences, not here.
            if (!disposedValue)
            {
                if (disposing)
                {

                }
                disposedValue = true;
            }
        }

        /// <summary>
        /// The finalizer passes false, so only the disposedValue bookkeeping runs on that path.
        /// </summary>
        ~UC_CFD325E_ExtendViewModel()
        {
            // 不要更改此代码。请将清理代码放入“Dispose(bool disposing)”方法中
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            // SuppressFinalize after an explicit Dispose means the finalizer does not run this
            // path a second time.
            GC.SuppressFinalize(this);
        }

        private void UpdateLanguage()
        {
            // Rebuilds the option lists so that labels from GetLangStrEx use the newly selected
            // language.
            InitConstantCurrentInflectionPointList();
        }
        private void InitConstantCurrentInflectionPointList()
        {
            // The current selections are copied before the lists are cleared and replaced. They
            // are assigned back afterwards, so they end with their earlier values whatever happens
            // to them while the lists change.
            var value11 = ColumShadowEliminationRangeR;
            var value12 = ColumShadowEliminationRangeG;
            var value13 = ColumShadowEliminationRangeB;
            var value25 = LowGrayCompsentionModeR;
            var value26 = LowGrayCompsentionModeG;
            var value27 = LowGrayCompsentionModeB;

            // Empties the collection the view currently holds before a new one is assigned. This
            // needs InitData to have created it, which the constructor ensures.
            _ConstantCurrentInflectionPointList.Clear();
            ObservableCollection<ComboBoxDataSet> constantCurrentInflectionPointList = new ObservableCollection<ComboBoxDataSet>() {
                new ComboBoxDataSet(ModeBase.GetLangStrEx("模式1", "chip_Module1"), 0),
                new ComboBoxDataSet(ModeBase.GetLangStrEx("模式2", "chip_Module2"), 1) };
            // A new collection built from the freshly translated entries replaces the old one, and
            // the setter raises PropertyChanged for it.
            ConstantCurrentInflectionPointList = new ObservableCollection<ComboBoxDataSet>(constantCurrentInflectionPointList);

            ColumShadowEliminationRangeR = value11;
            ColumShadowEliminationRangeG = value12;
            ColumShadowEliminationRangeB = value13;
            LowGrayCompsentionModeR = value25;
            LowGrayCompsentionModeG = value26;
            LowGrayCompsentionModeB = value27;

            //恒定电流拐点电压
            var value21 = ConstantCurrentInflectionPointR;
            var value22 = ConstantCurrentInflectionPointG;
            var value23 = ConstantCurrentInflectionPointB;
            // The voltage labels are fixed text, but this list is still rebuilt and its selections
            // are restored like the translated lists.
            _constantCurrentInflectionPointList2.Clear();
            ObservableCollection<ComboBoxDataSet> constantCurrentInflectionPointList2 = new ObservableCollection<ComboBoxDataSet>() {
                new ComboBoxDataSet("0.5V", 0),
                new ComboBoxDataSet("0.4V", 1),
                new ComboBoxDataSet("0.3V", 2),
                new ComboBoxDataSet("0.2V", 3)
            };
            ConstantCurrentInflectionPointList2 = new ObservableCollection<ComboBoxDataSet>(constantCurrentInflectionPointList2);
            ConstantCurrentInflectionPointR = value21;
            ConstantCurrentInflectionPointG = value22;
            ConstantCurrentInflectionPointB = value23;

            //开路侦测电压
            var value1 = OpenTestVoltageR;
            var value2 = OpenTestVoltageG;
            var value3 = OpenTestVoltageB;
            _openTestVoltageList.Clear();
            ObservableCollection<ComboBoxDataSet> openTestVoltageList = new ObservableCollection<ComboBoxDataSet>() {
                new ComboBoxDataSet("0.3V", 0),
                new ComboBoxDataSet("0.6V", 1),
                new ComboBoxDataSet("1.0V", 2),
                new ComboBoxDataSet("1.2V", 3) };

            OpenTestVoltageList = new ObservableCollection<ComboBoxDataSet>(openTestVoltageList);
            OpenTestVoltageR = value1;
            OpenTestVoltageG = value2;
            OpenTestVoltageB = value3;

            //输出位置
            var value31 = OutputPositionR;
            var value32 = OutputPositionG;
            var value33 = OutputPositionB;

            // The four mode labels are looked up again, and the saved OutputPosition values are
            // restored afterwards.
            _ConstantCurrentInflectionPointList3.Clear();
            ObservableCollection<ComboBoxDataSet> constantCurrentInflectionPointList3 = new ObservableCollection<ComboBoxDataSet>() {
                new ComboBoxDataSet(ModeBase.GetLangStrEx("模式1", "chip_Module1"), 0),
                new ComboBoxDataSet(ModeBase.GetLangStrEx("模式2", "chip_Module2"), 1),
                new ComboBoxDataSet(ModeBase.GetLangStrEx("模式3", "chip_Module3"), 2),
                new ComboBoxDataSet(ModeBase.GetLangStrEx("模式4", "chip_Module4"), 3)};
            ConstantCurrentInflectionPointList3 = new ObservableCollection<ComboBoxDataSet>(constantCurrentInflectionPointList3);

            OutputPositionR = value31;
            OutputPositionG = value32;
            OutputPositionB = value33;

            // When a restored value equals what the property already holds, its setter raises
            // nothing. Raising these names explicitly makes the view read every selection again
            // against the new lists.
            List<string> keys = new List<string>() { "ColumShadowEliminationRangeR", "ColumShadowEliminationRangeG",
            "ColumShadowEliminationRangeB", "ConstantCurrentInflectionPointR", "ConstantCurrentInflectionPointG", "ConstantCurrentInflectionPointB",
            "OpenTestVoltageR", "OpenTestVoltageG", "OpenTestVoltageB", "OutputPositionR","OutputPositionG","OutputPositionB" ,
            "LowGrayCompsentionModeR", "LowGrayCompsentionModeG", "LowGrayCompsentionModeB"};

            foreach (var key in keys)
            {
                RaisePropertyChanged(key);
            }
        }
        #endregion

        public void ClearReferences()
        {
            // After this, SetUCPropertyValue returns early and the default and bad-point paths
            // lose their register list. Changed fields are no longer sent anywhere, and the static
            // event stops holding this instance.
            this._registerList = null;
            this.ListTransfer = null;

            this.UCPropertyNotify = null;

            //取消调用事件
            ConstValue.SwitchLanguage -= UpdateLanguage;
        }
    }

}
