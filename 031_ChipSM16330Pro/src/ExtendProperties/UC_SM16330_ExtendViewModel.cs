/*
 * Backs a WPF panel for one driver chip's register settings. Most settable properties store a
 * value and hand a list of UCPropertyNotifyModel entries (group index, channel or shared type,
 * high and low bit, value) to the UCPropertyNotify callback; a few do this through the Utils
 * helpers instead. Each then raises PropertyChanged. SetUCPropertyValue runs the other way: it
 * decodes bit fields of one Register into those properties, so loading registers reports every
 * changed field again. IsRGBMode decides whether the mode-dependent R, G and B values share one
 * group's three channels or go to three consecutive groups under CommonStartSwipPoint. The
 * register list comes in through SetAllRegisterToNormalMode, is rewritten in place by the
 * restore-defaults command, and feeds the scan-board packages the send commands transmit, while
 * several members also read or write the shared receiver card in CommonConstValue.Instance.
 */
using ChipCommon;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Controls.MessageBox;
using FourthGenProtocolLib;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using LangStrResource;
using Newtonsoft.Json;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ChipCommonData;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.PDLayer.Plugins.ChipsLoader;
using Nova.SampleFrameWork.Utilities;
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
using ThirdGenProtocolLib;

namespace Chip_SM16330_Pro.ExtendProperties
{
    /// <summary>
    /// 特有属性ViewModel
    /// </summary>
    public class UC_SM16330_ExtendViewModel : ViewModelBase, IUCPropertyNotify, IDisposable, IChipCurrentGain
    {
        /// <summary>
        /// Set by the first Dispose(bool) call so that a second Dispose, or the finalizer, does
        /// nothing more.
        /// </summary>
        private bool disposedValue;
        /// <summary>
        /// The register list passed to SetAllRegisterToNormalMode. It is the caller's own list
        /// object, not a copy, so OnSetConfigDefault's writes and SynScanToRegilist's bit merges
        /// are visible to the caller. It is null until that call and again after ClearReferences.
        /// While it is null, SetUCPropertyValue and OnSetConfigDefault return at once, but the send
        /// paths need it set because they index it directly.
        /// </summary>
        private List<Register> _registerList;

        #region 电流增益参数设置

        /// <summary>
        /// The step table returned by GetGainStepInfo. InitData fills it once with the 64-step
        /// default table if it is still empty.
        /// </summary>
        private CurrentGainStepInfo _gainStepInfo;

        /// <summary>
        /// Replacing the table through this property raises PropertyChanged, whereas InitData
        /// writes the field directly during construction.
        /// </summary>
        public CurrentGainStepInfo GainStepInfo
        {
            get => _gainStepInfo;
            set
            {
                _gainStepInfo = value;
                RaisePropertyChanged(nameof(GainStepInfo));
            }
        }

        #endregion 电流增益参数设置

        /// <summary>
        /// 通知UI属性变化 (参数分别对应 索引,偏移量,颜色类型,属性值)  第一个参数对应界面显示的编号,第二个参数是对应的寄存器组数值,第三个参数值的颜色,第四个参数需要写入的值,多个值以逗号分隔
        /// </summary>
        [JsonIgnore]
        public Action<List<UCPropertyNotifyModel>> UCPropertyNotify { get; set; }

        /// <summary>
        /// Number of 2-bit fields the ChannelColorSetting setter takes from the high byte of a
        /// channel colour word: four fields of 2 bits cover all 8 bits of that byte.
        /// </summary>
        public const int RGBCODE_LEN = 4;
        /// <summary>
        /// Called only from the constructor. It fills the four Rext choices, whose Data values 0..3
        /// are the numbers SetUCPropertyValue compares with bits 7..6 of group 20 and that
        /// RextResistorSelectionR writes back. It then builds the channel colour choices and their
        /// lookup table, and creates the default gain table.
        /// </summary>
        private void InitData()
        {
            ObservableCollection<ComboBoxDataSet> lst = new ObservableCollection<ComboBoxDataSet>()
            {
                new ComboBoxDataSet(
                "5K < Rext <= 10K"
                ,(object)0),
                new ComboBoxDataSet(
                "2.5K < Rext <= 5K"
                ,(object)1),
                new ComboBoxDataSet(
                "1K < Rext <= 2.5K"
                ,(object)2),
                new ComboBoxDataSet(
                "Rext <= 1K"
                ,(object)3),

            };
            ConstantCurrentInflectionPointList = lst;
            InitChannelRegSetting();
            // A table already present is kept, so a caller that assigned GainStepInfo earlier is
            // not overwritten. From the constructor the field is still null here, so the default
            // is built.
            if (_gainStepInfo == null)
            {
                _gainStepInfo = CreateDefineCurrentGainStepInfo();
            }
        }
        /// <summary>
        /// Builds the 18 channel colour choices and the parallel ChannelColorTuple table. The two
        /// must keep the same order and count, because the ChannelColorSetting setter uses Data - 1
        /// as the tuple index: choice 1 reads tuple 0 and choice 18 reads tuple 17. Adding a choice
        /// without adding a tuple at the same position shifts every lookup after it.
        /// </summary>
        private void InitChannelRegSetting()
        {

            #region 控制器R13~R15
            // Data values start at 1, not 0. Group 3 stores Data - 1, so the first entry
            // corresponds to a register value of 0.
            ObservableCollection<ComboBoxDataSet> lst6 = new ObservableCollection<ComboBoxDataSet>()
            {
                new ComboBoxDataSet(
                "1.DATA_Rn:RGB、DATA_Gn:GBR、Data_Bn:BRG"
                ,(object)1),
                new ComboBoxDataSet(
                "2.DATA_Rn:GBR、DATA_Gn:BRG、Data_Bn:RGB"
                ,(object)2),
                new ComboBoxDataSet(
                "3.DATA_Rn:BRG、DATA_Gn:RGB、Data_Bn:GBR"
                ,(object)3),
                new ComboBoxDataSet(
                "4.DATA_Rn:RBG、DATA_Gn:GRB、Data_Bn:BGR"
                ,(object)4),
                new ComboBoxDataSet(
                "5.DATA_Rn:GRB、DATA_Gn:BGR、Data_Bn:RBG"
                ,(object)5),
                new ComboBoxDataSet(
                "6.DATA_Rn:BGR、DATA_Gn:RBG、Data_Bn:GRB"
                ,(object)6),
                new ComboBoxDataSet(
                "7.DATA_Rn:RGB、DATA_Gn:BRG、Data_Bn:GBR"
                ,(object)7),
                new ComboBoxDataSet(
                "8.DATA_Rn:GBR、DATA_Gn:RGB、Data_Bn:BRG"
                ,(object)8),
                new ComboBoxDataSet(
                "9.DATA_Rn:BRG、DATA_Gn:GBR、Data_Bn:RGB"
                ,(object)9),
                new ComboBoxDataSet(
                "10.DATA_Rn:RBG、DATA_Gn:BGR、Data_Bn:GRB"
                ,(object)10),
                new ComboBoxDataSet(
                "11.DATA_Rn:GRB、DATA_Gn:RBG、Data_Bn:BGR"
                ,(object)11),
                new ComboBoxDataSet(
                "12.DATA_Rn:BGR、DATA_Gn:GRB、Data_Bn:RBG"
                ,(object)12),
                new ComboBoxDataSet(
                "13.DATA_Rn:RRR、DATA_Gn:GGG、DATA_Bn:BBB"
                ,(object)13),
                new ComboBoxDataSet(
                "14.DATA_Rn:RRR、DATA_Gn:BBB、DATA_Bn:GGG"
                ,(object)14),
                new ComboBoxDataSet(
                "15.DATA_Rn:GGG、DATA_Gn:RRR、DATA_Bn:BBB"
                ,(object)15),
                new ComboBoxDataSet(
                "16.DATA_Rn:GGG、DATA_Gn:BBB、DATA_Bn:RRR"
                ,(object)16),
                new ComboBoxDataSet(
                "17.DATA_Rn:BBB、DATA_Gn:RRR、DATA_Bn:GGG"
                ,(object)17),
                new ComboBoxDataSet(
                "18.DATA_Rn:BBB、DATA_Gn:GGG、DATA_Bn:RRR"
                ,(object)18),
            };
            ChannelColorList = lst6;

            #region 配置列表直接写死数据

            // Tuple layout as used by the ChannelColorSetting setter. Item1 goes to
            // CapabilityParam.ParallelMode. The low byte of Item2 goes to DataRGBCode, and its
            // high byte is split into module 0's RgbCode array. Bits 7..6 of Item3, Item4 and
            // Item5 become group 11 bits 7..6 on R, G and B. Entries 1-6, 7-12 and 13-18 carry
            // Item1 values 1, 2 and 3.
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort>(1, 0xE4E4, 0x0B58, 0x0B98, 0x0BD8));
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort>(1, 0xE4C9, 0x0B98, 0x0BD8, 0x0B58));
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort>(1, 0xE4D2, 0x0BD8, 0x0B58, 0x0B98));
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort>(1, 0xE4D8, 0x0B58, 0x0B98, 0x0BD8));
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort>(1, 0xE4E1, 0x0B98, 0x0BD8, 0x0B58));
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort>(1, 0xE4C6, 0x0BD8, 0x0B58, 0x0B98));
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort>(2, 0xE4E4, 0x0B58, 0x0BD8, 0x0B98));
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort>(2, 0xE4C9, 0x0B98, 0x0B58, 0x0BD8));
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort>(2, 0xE4D2, 0x0BD8, 0x0B98, 0x0B58));
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort>(2, 0xE4D8, 0x0B58, 0x0BD8, 0x0B98));
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort>(2, 0xE4E1, 0x0B98, 0x0B58, 0x0BD8));
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort>(2, 0xE4C6, 0x0BD8, 0x0B98, 0x0B58));
            // The last six entries share identical channel words and differ only in Item2, so for
            // them all three channels get the same group 11 bits 7..6.
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort>(3, 0xE4FF, 0x0B18, 0x0B18, 0x0B18));
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort>(3, 0xD8FF, 0x0B18, 0x0B18, 0x0B18));
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort>(3, 0xE1FF, 0x0B18, 0x0B18, 0x0B18));
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort>(3, 0xC9FF, 0x0B18, 0x0B18, 0x0B18));
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort>(3, 0xD2FF, 0x0B18, 0x0B18, 0x0B18));
            ChannelColorTuple.Add(new Tuple<int, ushort, ushort, ushort, ushort>(3, 0xC6FF, 0x0B18, 0x0B18, 0x0B18));
            #endregion 配置列表直接写死数据
            #endregion 控制器R13~R15

            // 如果有通过注册表传进来的对象，设置选中值，不要用直接赋值
            if (ChannelColorList != null && ChannelColorSetting != null && _registerList != null)
            {
                // Group 3's V word holds the choice as Data - 1, so adding 1 maps it back: V = 4
                // selects the entry with Data 5. Assigning the property rather than the field runs
                // its setter, which also updates the shared receiver card and reports group 3
                // again. This only happens when a selection and a register list already exist;
                // called from the constructor, both are still null and nothing is selected.
                ChannelColorSetting = ChannelColorList.FirstOrDefault(s => Convert.ToByte(s.Data) == (byte)UIntOperation.GetBitsValue(_registerList[3].V, 15, 0) + 1);
            }
        }

        /// <summary>
        /// Backing values for the byte settings below. Each changes only through its property
        /// setter, either from the UI or from SetUCPropertyValue decoding a register.
        /// </summary>
        private byte blankingLevR;
        private byte blankingLevG;
        private byte blankingLevB;
        private byte eliminateCharactersGhostLevelR;
        private byte eliminateCharactersGhostLevelG;
        private byte eliminateCharactersGhostLevelB;
        private byte firstLineDarkCompensationGradeR;
        private byte firstLineDarkCompensationGradeG;
        private byte firstLineDarkCompensationGradeB;
        private byte lowGrayBlanceR;
        private byte lowGrayBlanceG;
        private byte lowGrayBlanceB;
        private byte lowGrayCompensation1R;
        private byte lowGrayCompensation1G;
        private byte lowGrayCompensation1B;
        private byte lowGrayCompensation2R;
        private byte lowGrayCompensation2G;
        private byte lowGrayCompensation2B;
        private byte portResponseAdjustment1R;
        private byte portResponseAdjustment1G;
        private byte portResponseAdjustment1B;
        private byte portResponseAdjustment2R;
        private byte portResponseAdjustment2G;
        private byte portResponseAdjustment2B;
        private byte refreshFanCheck3R;
        private byte refreshFanCheck3G;
        private byte refreshFanCheck3B;
        private byte couplingOptimizeModeR;
        private byte couplingOptimizeModeG;
        private byte couplingOptimizeModeB;
        private byte crossBoardOptimizationR;
        private byte crossBoardOptimizationG;
        private byte crossBoardOptimizationB;
        private byte eliminateLevelR;
        private byte eliminateLevelG;
        private byte eliminateLevelB;

        /// <summary>
        /// Pattern shared by the byte settings. An unchanged value returns before anything is sent,
        /// so decoding the same register twice reports nothing the second time. Otherwise the field
        /// is stored, one entry for group 25, channel R, bits 2..0 (high bit first in
        /// StartBitIndex) goes to the callback, and PropertyChanged follows. The whole byte is
        /// passed as Value; this class does not mask it to the field width.
        /// </summary>
        public byte BlankingLevR
        {
            get => blankingLevR;
            set
            {
                if (value == blankingLevR)
                {
                    return;
                }

                blankingLevR = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                param.Add(new UCPropertyNotifyModel()
                {
                    Index = 25,
                    RGBType = RGBType.R,
                    StartBitIndex = 2,
                    EndBitIndex = 0,
                    Value = (int)value
                });
                // Null-conditional call: with no callback attached, either before wiring or after
                // ClearReferences, only the property change is raised.
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(BlankingLevR));
            }
        }

        /// <summary>
        /// Same field as BlankingLevR (group 25, bits 2..0) but on channel G; SetUCPropertyValue
        /// fills it from the register's G word.
        /// </summary>
        public byte BlankingLevG
        {
            get => blankingLevG;
            set
            {
                if (value == blankingLevG)
                {
                    return;
                }

                blankingLevG = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                param.Add(new UCPropertyNotifyModel()
                {
                    Index = 25,
                    RGBType = RGBType.G,
                    StartBitIndex = 2,
                    EndBitIndex = 0,
                    Value = (int)value
                });
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(BlankingLevG));
            }
        }

        /// <summary>
        /// Same group 25 bits 2..0 on channel B, decoded from the register's B word.
        /// </summary>
        public byte BlankingLevB
        {
            get => blankingLevB;
            set
            {
                if (value == blankingLevB)
                {
                    return;
                }

                blankingLevB = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                param.Add(new UCPropertyNotifyModel()
                {
                    Index = 25,
                    RGBType = RGBType.B,
                    StartBitIndex = 2,
                    EndBitIndex = 0,
                    Value = (int)value
                });
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(BlankingLevB));
            }
        }

        /// <summary>
        /// Two-bit field in group 25, bits 5..4, on R, so values 0..3 fit. It shares group 25 with
        /// BlankingLev without overlapping it; bit 3 and bits 7..6 of that group are not written by
        /// this panel.
        /// </summary>
        public byte EliminateCharactersGhostLevelR
        {
            get => eliminateCharactersGhostLevelR;
            set
            {
                if (value == eliminateCharactersGhostLevelR)
                {
                    return;
                }

                eliminateCharactersGhostLevelR = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                param.Add(new UCPropertyNotifyModel()
                {
                    Index = 25,
                    RGBType = RGBType.R,
                    StartBitIndex = 5,
                    EndBitIndex = 4,
                    Value = (int)value
                });
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(EliminateCharactersGhostLevelR));
            }
        }

        /// <summary>
        /// Group 25 bits 5..4 on channel G, read back from the G word.
        /// </summary>
        public byte EliminateCharactersGhostLevelG
        {
            get => eliminateCharactersGhostLevelG;
            set
            {
                if (value == eliminateCharactersGhostLevelG)
                {
                    return;
                }

                eliminateCharactersGhostLevelG = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                param.Add(new UCPropertyNotifyModel()
                {
                    Index = 25,
                    RGBType = RGBType.G,
                    StartBitIndex = 5,
                    EndBitIndex = 4,
                    Value = (int)value
                });
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(EliminateCharactersGhostLevelG));
            }
        }

        /// <summary>
        /// Group 25 bits 5..4 on channel B, read back from the B word.
        /// </summary>
        public byte EliminateCharactersGhostLevelB
        {
            get => eliminateCharactersGhostLevelB;
            set
            {
                if (value == eliminateCharactersGhostLevelB)
                {
                    return;
                }

                eliminateCharactersGhostLevelB = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                param.Add(new UCPropertyNotifyModel()
                {
                    Index = 25,
                    RGBType = RGBType.B,
                    StartBitIndex = 5,
                    EndBitIndex = 4,
                    Value = (int)value
                });
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(EliminateCharactersGhostLevelB));
            }
        }

        /// <summary>
        /// Mode-dependent setting. In RGB mode, R, G and B go to groups 26, 27 and 28 under
        /// CommonStartSwipPoint, each on bits 2..0; otherwise all three use group 26 and pick their
        /// channel through RGBType. IsRGBMode is read when the value is set, so a value set before
        /// a mode change keeps the target chosen at that time.
        /// </summary>
        public byte FirstLineDarkCompensationGradeR
        {
            get => firstLineDarkCompensationGradeR;
            set
            {
                if (value == firstLineDarkCompensationGradeR)
                {
                    return;
                }

                firstLineDarkCompensationGradeR = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                if (IsRGBMode)
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 26,
                        RGBType = RGBType.CommonStartSwipPoint,
                        StartBitIndex = 2,
                        EndBitIndex = 0,
                        Value = (int)value
                    });
                }
                else
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 26,
                        RGBType = RGBType.R,
                        StartBitIndex = 2,
                        EndBitIndex = 0,
                        Value = (int)value
                    });
                }
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(FirstLineDarkCompensationGradeR));
            }
        }

        /// <summary>
        /// RGB mode sends this to group 27, otherwise to group 26 on channel G. SetUCPropertyValue
        /// mirrors this by reading group 27's R word in RGB mode.
        /// </summary>
        public byte FirstLineDarkCompensationGradeG
        {
            get => firstLineDarkCompensationGradeG;
            set
            {
                if (value == firstLineDarkCompensationGradeG)
                {
                    return;
                }

                firstLineDarkCompensationGradeG = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                if (IsRGBMode)
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 27,
                        RGBType = RGBType.CommonStartSwipPoint,
                        StartBitIndex = 2,
                        EndBitIndex = 0,
                        Value = (int)value
                    });
                }
                else
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 26,
                        RGBType = RGBType.G,
                        StartBitIndex = 2,
                        EndBitIndex = 0,
                        Value = (int)value
                    });
                }
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(FirstLineDarkCompensationGradeG));
            }
        }

        /// <summary>
        /// RGB mode sends this to group 28, otherwise to group 26 on channel B. It is decoded from
        /// group 28's R word in RGB mode.
        /// </summary>
        public byte FirstLineDarkCompensationGradeB
        {
            get => firstLineDarkCompensationGradeB;
            set
            {
                if (value == firstLineDarkCompensationGradeB)
                {
                    return;
                }

                firstLineDarkCompensationGradeB = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                if (IsRGBMode)
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 28,
                        RGBType = RGBType.CommonStartSwipPoint,
                        StartBitIndex = 2,
                        EndBitIndex = 0,
                        Value = (int)value
                    });
                }
                else
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 26,
                        RGBType = RGBType.B,
                        StartBitIndex = 2,
                        EndBitIndex = 0,
                        Value = (int)value
                    });
                }
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(FirstLineDarkCompensationGradeB));
            }
        }

        /// <summary>
        /// Group 11 bits 3..1 on R; values 0..7 fit. Group 11 also carries bits 7..6 written by
        /// ChannelColorSetting and bit 5 written by IsEnabledDynamicSave. These writers cover
        /// separate bits, so none of them overwrites another's field.
        /// </summary>
        public byte LowGrayBlanceR
        {
            get => lowGrayBlanceR;
            set
            {
                if (value == lowGrayBlanceR)
                {
                    return;
                }

                lowGrayBlanceR = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                param.Add(new UCPropertyNotifyModel()
                {
                    Index = 11,
                    RGBType = RGBType.R,
                    StartBitIndex = 3,
                    EndBitIndex = 1,
                    Value = (int)value
                });
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(LowGrayBlanceR));
            }
        }

        /// <summary>
        /// Group 11 bits 3..1 on channel G, not affected by IsRGBMode.
        /// </summary>
        public byte LowGrayBlanceG
        {
            get => lowGrayBlanceG;
            set
            {
                if (value == lowGrayBlanceG)
                {
                    return;
                }

                lowGrayBlanceG = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                param.Add(new UCPropertyNotifyModel()
                {
                    Index = 11,
                    RGBType = RGBType.G,
                    StartBitIndex = 3,
                    EndBitIndex = 1,
                    Value = (int)value
                });
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(LowGrayBlanceG));
            }
        }

        /// <summary>
        /// Group 11 bits 3..1 on channel B, not affected by IsRGBMode.
        /// </summary>
        public byte LowGrayBlanceB
        {
            get => lowGrayBlanceB;
            set
            {
                if (value == lowGrayBlanceB)
                {
                    return;
                }

                lowGrayBlanceB = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                param.Add(new UCPropertyNotifyModel()
                {
                    Index = 11,
                    RGBType = RGBType.B,
                    StartBitIndex = 3,
                    EndBitIndex = 1,
                    Value = (int)value
                });
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(LowGrayBlanceB));
            }
        }

        /// <summary>
        /// Group 16 bits 2..0. In RGB mode the G and B counterparts move to groups 17 and 18, while
        /// this R value stays in group 16 but is sent under CommonStartSwipPoint instead of R.
        /// </summary>
        public byte LowGrayCompensation1R
        {
            get => lowGrayCompensation1R;
            set
            {
                if (value == lowGrayCompensation1R)
                {
                    return;
                }

                lowGrayCompensation1R = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                if (IsRGBMode)
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 16,
                        RGBType = RGBType.CommonStartSwipPoint,
                        StartBitIndex = 2,
                        EndBitIndex = 0,
                        Value = (int)value
                    });
                }
                else
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 16,
                        RGBType = RGBType.R,
                        StartBitIndex = 2,
                        EndBitIndex = 0,
                        Value = (int)value
                    });
                }
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(LowGrayCompensation1R));
            }
        }

        /// <summary>
        /// RGB mode targets group 17 bits 2..0; otherwise group 16 on channel G.
        /// </summary>
        public byte LowGrayCompensation1G
        {
            get => lowGrayCompensation1G;
            set
            {
                if (value == lowGrayCompensation1G)
                {
                    return;
                }

                lowGrayCompensation1G = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                if (IsRGBMode)
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 17,
                        RGBType = RGBType.CommonStartSwipPoint,
                        StartBitIndex = 2,
                        EndBitIndex = 0,
                        Value = (int)value
                    });
                }
                else
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 16,
                        RGBType = RGBType.G,
                        StartBitIndex = 2,
                        EndBitIndex = 0,
                        Value = (int)value
                    });
                }
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(LowGrayCompensation1G));
            }
        }

        /// <summary>
        /// RGB mode targets group 18 bits 2..0; otherwise group 16 on channel B.
        /// </summary>
        public byte LowGrayCompensation1B
        {
            get => lowGrayCompensation1B;
            set
            {
                if (value == lowGrayCompensation1B)
                {
                    return;
                }

                lowGrayCompensation1B = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                if (IsRGBMode)
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 18,
                        RGBType = RGBType.CommonStartSwipPoint,
                        StartBitIndex = 2,
                        EndBitIndex = 0,
                        Value = (int)value
                    });
                }
                else
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 16,
                        RGBType = RGBType.B,
                        StartBitIndex = 2,
                        EndBitIndex = 0,
                        Value = (int)value
                    });
                }
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(LowGrayCompensation1B));
            }
        }

        /// <summary>
        /// Bits 5..3 of the same group or groups as LowGrayCompensation1 (16, or 16/17/18 in RGB
        /// mode). CouplingOptimizeMode uses bit 7 of those groups, and bit 6 is not written by this
        /// panel.
        /// </summary>
        public byte LowGrayCompensation2R
        {
            get => lowGrayCompensation2R;
            set
            {
                if (value == lowGrayCompensation2R)
                {
                    return;
                }

                lowGrayCompensation2R = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                if (IsRGBMode)
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 16,
                        RGBType = RGBType.CommonStartSwipPoint,
                        StartBitIndex = 5,
                        EndBitIndex = 3,
                        Value = (int)value
                    });
                }
                else
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 16,
                        RGBType = RGBType.R,
                        StartBitIndex = 5,
                        EndBitIndex = 3,
                        Value = (int)value
                    });
                }
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(LowGrayCompensation2R));
            }
        }

        /// <summary>
        /// RGB mode targets group 17 bits 5..3; otherwise group 16 on channel G.
        /// </summary>
        public byte LowGrayCompensation2G
        {
            get => lowGrayCompensation2G;
            set
            {
                if (value == lowGrayCompensation2G)
                {
                    return;
                }

                lowGrayCompensation2G = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                if (IsRGBMode)
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 17,
                        RGBType = RGBType.CommonStartSwipPoint,
                        StartBitIndex = 5,
                        EndBitIndex = 3,
                        Value = (int)value
                    });
                }
                else
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 16,
                        RGBType = RGBType.G,
                        StartBitIndex = 5,
                        EndBitIndex = 3,
                        Value = (int)value
                    });
                }
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(LowGrayCompensation2G));
            }
        }

        /// <summary>
        /// RGB mode targets group 18 bits 5..3; otherwise group 16 on channel B.
        /// </summary>
        public byte LowGrayCompensation2B
        {
            get => lowGrayCompensation2B;
            set
            {
                if (value == lowGrayCompensation2B)
                {
                    return;
                }

                lowGrayCompensation2B = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                if (IsRGBMode)
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 18,
                        RGBType = RGBType.CommonStartSwipPoint,
                        StartBitIndex = 5,
                        EndBitIndex = 3,
                        Value = (int)value
                    });
                }
                else
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 16,
                        RGBType = RGBType.B,
                        StartBitIndex = 5,
                        EndBitIndex = 3,
                        Value = (int)value
                    });
                }
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(LowGrayCompensation2B));
            }
        }

        /// <summary>
        /// Group 15 bits 7..6 on R, independent of IsRGBMode. Only 0..3 fits the two bits.
        /// </summary>
        public byte PortResponseAdjustment1R
        {
            get => portResponseAdjustment1R;
            set
            {
                if (value == portResponseAdjustment1R)
                {
                    return;
                }

                portResponseAdjustment1R = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                param.Add(new UCPropertyNotifyModel()
                {
                    Index = 15,
                    RGBType = RGBType.R,
                    StartBitIndex = 7,
                    EndBitIndex = 6,
                    Value = (int)value
                });
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(PortResponseAdjustment1R));
            }
        }

        /// <summary>
        /// Group 15 bits 7..6 on channel G.
        /// </summary>
        public byte PortResponseAdjustment1G
        {
            get => portResponseAdjustment1G;
            set
            {
                if (value == portResponseAdjustment1G)
                {
                    return;
                }

                portResponseAdjustment1G = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                param.Add(new UCPropertyNotifyModel()
                {
                    Index = 15,
                    RGBType = RGBType.G,
                    StartBitIndex = 7,
                    EndBitIndex = 6,
                    Value = (int)value
                });
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(PortResponseAdjustment1G));
            }
        }

        /// <summary>
        /// Group 15 bits 7..6 on channel B.
        /// </summary>
        public byte PortResponseAdjustment1B
        {
            get => portResponseAdjustment1B;
            set
            {
                if (value == portResponseAdjustment1B)
                {
                    return;
                }

                portResponseAdjustment1B = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                param.Add(new UCPropertyNotifyModel()
                {
                    Index = 15,
                    RGBType = RGBType.B,
                    StartBitIndex = 7,
                    EndBitIndex = 6,
                    Value = (int)value
                });
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(PortResponseAdjustment1B));
            }
        }

        /// <summary>
        /// Group 15 bits 3..2 on R. SetUCPropertyValue decodes this before PortResponseAdjustment1,
        /// but the two cover separate bits, so the order does not change the reported fields.
        /// </summary>
        public byte PortResponseAdjustment2R
        {
            get => portResponseAdjustment2R;
            set
            {
                if (value == portResponseAdjustment2R)
                {
                    return;
                }

                portResponseAdjustment2R = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                param.Add(new UCPropertyNotifyModel()
                {
                    Index = 15,
                    RGBType = RGBType.R,
                    StartBitIndex = 3,
                    EndBitIndex = 2,
                    Value = (int)value
                });
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(PortResponseAdjustment2R));
            }
        }

        /// <summary>
        /// Group 15 bits 3..2 on channel G.
        /// </summary>
        public byte PortResponseAdjustment2G
        {
            get => portResponseAdjustment2G;
            set
            {
                if (value == portResponseAdjustment2G)
                {
                    return;
                }

                portResponseAdjustment2G = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                param.Add(new UCPropertyNotifyModel()
                {
                    Index = 15,
                    RGBType = RGBType.G,
                    StartBitIndex = 3,
                    EndBitIndex = 2,
                    Value = (int)value
                });
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(PortResponseAdjustment2G));
            }
        }

        /// <summary>
        /// Group 15 bits 3..2 on channel B.
        /// </summary>
        public byte PortResponseAdjustment2B
        {
            get => portResponseAdjustment2B;
            set
            {
                if (value == portResponseAdjustment2B)
                {
                    return;
                }

                portResponseAdjustment2B = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                param.Add(new UCPropertyNotifyModel()
                {
                    Index = 15,
                    RGBType = RGBType.B,
                    StartBitIndex = 3,
                    EndBitIndex = 2,
                    Value = (int)value
                });
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(PortResponseAdjustment2B));
            }
        }

        /// <summary>
        /// Bits 5..3 of the same groups as FirstLineDarkCompensationGrade: 26, 27 and 28 in RGB
        /// mode, otherwise group 26 per channel. Together they fill bits 5..0.
        /// </summary>
        public byte RefreshFanCheck3R
        {
            get => refreshFanCheck3R;
            set
            {
                if (value == refreshFanCheck3R)
                {
                    return;
                }

                refreshFanCheck3R = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                if (IsRGBMode)
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 26,
                        RGBType = RGBType.CommonStartSwipPoint,
                        StartBitIndex = 5,
                        EndBitIndex = 3,
                        Value = (int)value
                    });
                }
                else
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 26,
                        RGBType = RGBType.R,
                        StartBitIndex = 5,
                        EndBitIndex = 3,
                        Value = (int)value
                    });
                }
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(RefreshFanCheck3R));
            }
        }

        /// <summary>
        /// RGB mode targets group 27 bits 5..3; otherwise group 26 on channel G.
        /// </summary>
        public byte RefreshFanCheck3G
        {
            get => refreshFanCheck3G;
            set
            {
                if (value == refreshFanCheck3G)
                {
                    return;
                }

                refreshFanCheck3G = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                if (IsRGBMode)
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 27,
                        RGBType = RGBType.CommonStartSwipPoint,
                        StartBitIndex = 5,
                        EndBitIndex = 3,
                        Value = (int)value
                    });
                }
                else
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 26,
                        RGBType = RGBType.G,
                        StartBitIndex = 5,
                        EndBitIndex = 3,
                        Value = (int)value
                    });
                }
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(RefreshFanCheck3G));
            }
        }

        /// <summary>
        /// RGB mode targets group 28 bits 5..3; otherwise group 26 on channel B.
        /// </summary>
        public byte RefreshFanCheck3B
        {
            get => refreshFanCheck3B;
            set
            {
                if (value == refreshFanCheck3B)
                {
                    return;
                }

                refreshFanCheck3B = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                if (IsRGBMode)
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 28,
                        RGBType = RGBType.CommonStartSwipPoint,
                        StartBitIndex = 5,
                        EndBitIndex = 3,
                        Value = (int)value
                    });
                }
                else
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 26,
                        RGBType = RGBType.B,
                        StartBitIndex = 5,
                        EndBitIndex = 3,
                        Value = (int)value
                    });
                }
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(RefreshFanCheck3B));
            }
        }

        /// <summary>
        /// Single bit 7 of group 16 (groups 16/17/18 in RGB mode). The property is a byte, not a
        /// bool: decoding only ever yields 0 or 1, but any byte set here is passed on unchanged.
        /// </summary>
        public byte CouplingOptimizeModeR
        {
            get => couplingOptimizeModeR;
            set
            {
                if (value == couplingOptimizeModeR)
                {
                    return;
                }

                couplingOptimizeModeR = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                if (IsRGBMode)
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 16,
                        RGBType = RGBType.CommonStartSwipPoint,
                        StartBitIndex = 7,
                        EndBitIndex = 7,
                        Value = (int)value
                    });
                }
                else
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 16,
                        RGBType = RGBType.R,
                        StartBitIndex = 7,
                        EndBitIndex = 7,
                        Value = (int)value
                    });
                }
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(CouplingOptimizeModeR));
            }
        }

        /// <summary>
        /// RGB mode targets group 17 bit 7; otherwise group 16 bit 7 on channel G.
        /// </summary>
        public byte CouplingOptimizeModeG
        {
            get => couplingOptimizeModeG;
            set
            {
                if (value == couplingOptimizeModeG)
                {
                    return;
                }

                couplingOptimizeModeG = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                if (IsRGBMode)
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 17,
                        RGBType = RGBType.CommonStartSwipPoint,
                        StartBitIndex = 7,
                        EndBitIndex = 7,
                        Value = (int)value
                    });
                }
                else
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 16,
                        RGBType = RGBType.G,
                        StartBitIndex = 7,
                        EndBitIndex = 7,
                        Value = (int)value
                    });
                }
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(CouplingOptimizeModeG));
            }
        }

        /// <summary>
        /// RGB mode targets group 18 bit 7; otherwise group 16 bit 7 on channel B.
        /// </summary>
        public byte CouplingOptimizeModeB
        {
            get => couplingOptimizeModeB;
            set
            {
                if (value == couplingOptimizeModeB)
                {
                    return;
                }

                couplingOptimizeModeB = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                if (IsRGBMode)
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 18,
                        RGBType = RGBType.CommonStartSwipPoint,
                        StartBitIndex = 7,
                        EndBitIndex = 7,
                        Value = (int)value
                    });
                }
                else
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 16,
                        RGBType = RGBType.B,
                        StartBitIndex = 7,
                        EndBitIndex = 7,
                        Value = (int)value
                    });
                }
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(CouplingOptimizeModeB));
            }
        }

        /// <summary>
        /// Whole bits 7..0 of group 12, or of groups 12, 13 and 14 in RGB mode, so any byte value
        /// 0..255 fits.
        /// </summary>
        public byte CrossBoardOptimizationR
        {
            get => crossBoardOptimizationR;
            set
            {
                if (value == crossBoardOptimizationR)
                {
                    return;
                }

                crossBoardOptimizationR = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                if (IsRGBMode)
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 12,
                        RGBType = RGBType.CommonStartSwipPoint,
                        StartBitIndex = 7,
                        EndBitIndex = 0,
                        Value = (int)value
                    });
                }
                else
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 12,
                        RGBType = RGBType.R,
                        StartBitIndex = 7,
                        EndBitIndex = 0,
                        Value = (int)value
                    });
                }
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(CrossBoardOptimizationR));
            }
        }

        /// <summary>
        /// RGB mode sends this to group 13 bits 7..0; otherwise group 12 on channel G.
        /// </summary>
        public byte CrossBoardOptimizationG
        {
            get => crossBoardOptimizationG;
            set
            {
                if (value == crossBoardOptimizationG)
                {
                    return;
                }

                crossBoardOptimizationG = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                if (IsRGBMode)
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 13,
                        RGBType = RGBType.CommonStartSwipPoint,
                        StartBitIndex = 7,
                        EndBitIndex = 0,
                        Value = (int)value
                    });
                }
                else
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 12,
                        RGBType = RGBType.G,
                        StartBitIndex = 7,
                        EndBitIndex = 0,
                        Value = (int)value
                    });
                }
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(CrossBoardOptimizationG));
            }
        }

        /// <summary>
        /// RGB mode sends this to group 14 bits 7..0; otherwise group 12 on channel B.
        /// </summary>
        public byte CrossBoardOptimizationB
        {
            get => crossBoardOptimizationB;
            set
            {
                if (value == crossBoardOptimizationB)
                {
                    return;
                }

                crossBoardOptimizationB = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                if (IsRGBMode)
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 14,
                        RGBType = RGBType.CommonStartSwipPoint,
                        StartBitIndex = 7,
                        EndBitIndex = 0,
                        Value = (int)value
                    });
                }
                else
                {
                    param.Add(new UCPropertyNotifyModel()
                    {
                        Index = 12,
                        RGBType = RGBType.B,
                        StartBitIndex = 7,
                        EndBitIndex = 0,
                        Value = (int)value
                    });
                }
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(CrossBoardOptimizationB));
            }
        }

        /// <summary>
        /// Group 20 bits 2..0 on R, independent of IsRGBMode. Group 20 also carries bit 3 from
        /// OpenCircuitProtectionEnable and bits 7..6 from RextResistorSelectionR, and those two are
        /// only sent under CommonStartSwipPoint.
        /// </summary>
        public byte EliminateLevelR
        {
            get => eliminateLevelR;
            set
            {
                if (value == eliminateLevelR)
                {
                    return;
                }

                eliminateLevelR = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                param.Add(new UCPropertyNotifyModel()
                {
                    Index = 20,
                    RGBType = RGBType.R,
                    StartBitIndex = 2,
                    EndBitIndex = 0,
                    Value = (int)value
                });
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(EliminateLevelR));
            }
        }

        /// <summary>
        /// Group 20 bits 2..0 on channel G.
        /// </summary>
        public byte EliminateLevelG
        {
            get => eliminateLevelG;
            set
            {
                if (value == eliminateLevelG)
                {
                    return;
                }

                eliminateLevelG = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                param.Add(new UCPropertyNotifyModel()
                {
                    Index = 20,
                    RGBType = RGBType.G,
                    StartBitIndex = 2,
                    EndBitIndex = 0,
                    Value = (int)value
                });
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(EliminateLevelG));
            }
        }

        /// <summary>
        /// Group 20 bits 2..0 on channel B.
        /// </summary>
        public byte EliminateLevelB
        {
            get => eliminateLevelB;
            set
            {
                if (value == eliminateLevelB)
                {
                    return;
                }

                eliminateLevelB = value;
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                param.Add(new UCPropertyNotifyModel()
                {
                    Index = 20,
                    RGBType = RGBType.B,
                    StartBitIndex = 2,
                    EndBitIndex = 0,
                    Value = (int)value
                });
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(EliminateLevelB));
            }
        }

        /// <summary>
        /// Holds the four choices from InitData, with Data 0..3; RextResistorSelectionR and
        /// SetUCPropertyValue look items up by that Data.
        /// </summary>
        private ObservableCollection<ComboBoxDataSet> _ConstantCurrentInflectionPointList;

        // 恒流拐点列表
        public ObservableCollection<ComboBoxDataSet> ConstantCurrentInflectionPointList
        {
            get => _ConstantCurrentInflectionPointList;
            set
            {
                _ConstantCurrentInflectionPointList = value;
                RaisePropertyChanged(nameof(ConstantCurrentInflectionPointList));
            }
        }

        private ComboBoxDataSet _rextResistorSelectionR;

        public ComboBoxDataSet RextResistorSelectionR
        {
            get => _rextResistorSelectionR;
            // Sends the chosen item's Data (0..3) to group 20 bits 7..6 under CommonStartSwipPoint
            // via Utils. A null value passes the equality check only while nothing is selected;
            // otherwise it reaches value.Data. Decoding never supplies null, because the four
            // items cover every 2-bit value.
            set
            {
                if (value == _rextResistorSelectionR)
                {
                    return;
                }

                _rextResistorSelectionR = value;
                Utils.NotifyModels(this, Utils.NotifyModel(20, RGBType.CommonStartSwipPoint, 7, 6, Convert.ToByte(value.Data)));
                RaisePropertyChanged(nameof(RextResistorSelectionR));
            }
        }

        /// <summary>
        /// Starts false, so all mode-dependent settings target per-channel groups until group 6 is
        /// decoded or the UI switches the mode.
        /// </summary>
        private bool _isRGBMode = false;

        /// <summary>
        /// 模组模式
        /// </summary>
        public bool IsRGBMode
        {
            get
            {
                return _isRGBMode;
            }
            // Writes group 6 bit 0 (1 for RGB mode), then calls OnSetConfigDefault with the
            // current list. That call returns at once without a list; otherwise it asks the user
            // before reloading defaults. Because SetUCPropertyValue assigns this property from
            // group 6, a loaded mode that differs from the current one also reaches that prompt.
            // The equality check stops re-entry once the reloaded group 6 agrees with the new
            // mode.
            set
            {
                if (_isRGBMode == value)
                {
                    return;
                }

                _isRGBMode = value;
                UCPropertyNotifyModel param1 = new UCPropertyNotifyModel()
                {
                    Index = 6,
                    RGBType = RGBType.Site,
                    StartBitIndex = 0,
                    EndBitIndex = 0,
                    Value = value ? 1 : 0
                };

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>() { param1 });
                RaisePropertyChanged(nameof(IsRGBMode));
                // Runs after _isRGBMode is updated, so the defaults and the mode-dependent
                // decoding that follows use the new mode.
                OnSetConfigDefault(_registerList);
            }
        }

        /// <summary>
        /// Initialised with the field, so it already exists when the constructor body runs
        /// InitData. It is filled only by InitChannelRegSetting and indexed only by
        /// ChannelColorSetting with Data - 1.
        /// </summary>
        private readonly List<Tuple<int, ushort, ushort, ushort, ushort>> ChannelColorTuple = new List<Tuple<int, ushort, ushort, ushort, ushort>>();

        /// <summary>
        /// Holds the 18 colour choices, Data 1..18; the selection is looked up in it by Data.
        /// </summary>
        private ObservableCollection<ComboBoxDataSet> _ChannelColorList;

        // 色槽设置列表
        public ObservableCollection<ComboBoxDataSet> ChannelColorList
        {
            get => _ChannelColorList;
            set
            {
                _ChannelColorList = value;
                RaisePropertyChanged(nameof(ChannelColorList));
            }
        }

        /// <summary>
        /// Null until a selection is made from the UI or decoded from group 3.
        /// </summary>
        private ComboBoxDataSet _ChannelColorSetting;

        public ComboBoxDataSet ChannelColorSetting
        {
            get => _ChannelColorSetting;
            // Besides reporting register fields, this setter rewrites parts of the shared receiver
            // card. It therefore requires CommonConstValue.Instance.ReceiverCardInstance to be set
            // and, as noted below, must not run before the UI has finished initialising. Null is
            // accepted only while nothing is selected, because the equality check then returns;
            // any other null reaches value.Data, which is why SetUCPropertyValue falls back to the
            // current selection.
            set
            {
                if (value == _ChannelColorSetting)
                {
                    return;
                }

                _ChannelColorSetting = value;
                // Data is 1-based, so the first choice gives index 0; Data must be 1..18 to index
                // ChannelColorTuple.
                int colorSettingIdx = (int)value.Data - 1;

                // 如果放在这里添加，需要放在界面开始初始化之后，否则会影响初始化
                ReceiverCard dataOfReceiverCard = CommonConstValue.Instance.ReceiverCardInstance;
                // Keeps only the high byte of Item2, bits 15..8; the loop below splits it into
                // RgbCode.
                byte temp1ByteRgbCode = (byte)UShortOperation.GetBitsValue(ChannelColorTuple[colorSettingIdx].Item2, 15, 8);
                byte[] tempRgbCode = new byte[RGBCODE_LEN];
                // These writes change the shared receiver card directly, so later code reading
                // ParallelMode, DataRGBCode or module 0's RgbCode sees this choice, not just this
                // view.
                dataOfReceiverCard.ConstData.CapabilityParam.ParallelMode = (byte)(ChannelColorTuple[colorSettingIdx].Item1);
                dataOfReceiverCard.ConstData.CapabilityParam.DataRGBCode = (byte)UShortOperation.GetBitsValue(ChannelColorTuple[colorSettingIdx].Item2, 7, 0);
                // Splits the high byte into four 2-bit fields, lowest pair first. A high byte of
                // 0x1B (binary 00 01 10 11) gives the array {3, 2, 1, 0}.
                for (int i = 0; i < RGBCODE_LEN; i++)
                {
                    tempRgbCode[i] = (ByteOperation.GetBitsValue(temp1ByteRgbCode, 1, 0));
                    temp1ByteRgbCode >>= 2;
                }
                // Assigns a new array to module 0 instead of editing its existing one in place.
                dataOfReceiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].RgbCode = tempRgbCode;
                // Bits 7..6 of each channel word become group 11 bits 7..6 on that channel: a word
                // whose low byte is 0x80 gives (0x80 & 0xC0) >> 6 = 2.
                Utils.NotifyModels(this, Utils.NotifyModel(11, RGBType.R, 7, 6, (byte)((ChannelColorTuple[colorSettingIdx].Item3 & 0xc0) >> 6)));
                Utils.NotifyModels(this, Utils.NotifyModel(11, RGBType.G, 7, 6, (byte)((ChannelColorTuple[colorSettingIdx].Item4 & 0xc0) >> 6)));
                Utils.NotifyModels(this, Utils.NotifyModel(11, RGBType.B, 7, 6, (byte)((ChannelColorTuple[colorSettingIdx].Item5 & 0xc0) >> 6)));
                // Stores the 0-based choice in group 3 bits 15..0, the value that
                // SetUCPropertyValue and InitChannelRegSetting read back and add 1 to.
                Utils.NotifyModels(this, Utils.NotifyModel(3, RGBType.Site, 15, 0, (byte)colorSettingIdx));

                RaisePropertyChanged(nameof(ChannelColorSetting));
            }
        }

        /// <summary>
        /// Level 1..4 as shown in the UI, not the register pattern; the setter translates between
        /// them.
        /// </summary>
        private byte _eletricLevel;

        public byte EletricLevel
        {
            get => _eletricLevel;
            // Maps the level to a 6-bit pattern for group 22 bits 5..0 under the Site type: 1 →
            // 31, 3 → 7, 4 → 3, and 2 or any other value → 15. An unlisted level such as 7 is kept
            // as 7 locally but sent as 15. SetUCPropertyValue inverts the mapping from group 22's
            // V word.
            set
            {
                if (value == _eletricLevel)
                {
                    return;
                }

                _eletricLevel = value;
                byte reg;
                switch (value)
                {
                    case 1:
                        reg = 31;
                        break;

                    case 3:
                        reg = 7;
                        break;

                    case 4:
                        reg = 3;
                        break;

                    case 2:
                    default:
                        reg = 15;
                        break;
                }
                List<UCPropertyNotifyModel> param = new List<UCPropertyNotifyModel>();
                param.Add(new UCPropertyNotifyModel()
                {
                    Index = 22,
                    RGBType = RGBType.Site,
                    StartBitIndex = 5,
                    EndBitIndex = 0,
                    Value = reg
                });
                UCPropertyNotify?.Invoke(param);
                RaisePropertyChanged(nameof(EletricLevel));
            }
        }

        /// <summary>
        /// Also read by SendRemoveCheckBadPointsDataV3 to pick the byte it sends.
        /// </summary>
        private bool openCircuitProtectionEnable = false;

        public bool OpenCircuitProtectionEnable
        {
            get
            {
                return openCircuitProtectionEnable;
            }
            // There is no equality check, so every assignment sends the bit and raises
            // PropertyChanged, including repeated decoding of the same group 20. When the shared
            // receiver card and its Scanboard02Info exist, the value is also copied into
            // IsCommonStarSwipPoint there; otherwise only the local field and register bit change.
            set
            {
                if (CommonConstValue.Instance.ReceiverCardInstance != null && CommonConstValue.Instance.ReceiverCardInstance?.Scanboard02Info != null)
                {
                    CommonConstValue.Instance.ReceiverCardInstance.Scanboard02Info.IsCommonStarSwipPoint = value;
                }
                openCircuitProtectionEnable = value;
                // Group 20 bit 3; GetRemoveBadRegsBytes sets this same bit in its group 20 bytes
                // regardless of this flag.
                UCPropertyNotifyModel param = new UCPropertyNotifyModel()
                {
                    Index = 20,
                    RGBType = RGBType.CommonStartSwipPoint,
                    StartBitIndex = 3,
                    EndBitIndex = 3,
                    Value = value ? 1 : 0
                };

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>() { param });
                RaisePropertyChanged(nameof(OpenCircuitProtectionEnable));
            }
        }

        /// <summary>
        /// Decoded from group 10 by SetUCPropertyValue and written back to the same group as two
        /// bits.
        /// </summary>
        private bool _isEnabledStandbyMode = false;

        public bool IsEnabledStandbyMode
        {
            get
            {
                return _isEnabledStandbyMode;
            }
            // Sends two bits of group 10 under CommonStartSwipPoint in one callback call: bit 4
            // takes the flag and bit 7 takes its inverse, so enabling sends 1 and 0 and disabling
            // sends 0 and 1. Decoding treats the flag as on only when bit 7 of the R word is 0 and
            // bit 4 of the G word is 1.
            set
            {
                if (_isEnabledStandbyMode == value)
                {
                    return;
                }

                _isEnabledStandbyMode = value;
                UCPropertyNotifyModel param1 = new UCPropertyNotifyModel()
                {
                    Index = 10,
                    RGBType = RGBType.CommonStartSwipPoint,
                    StartBitIndex = 4,
                    EndBitIndex = 4,
                    Value = value ? 1 : 0
                };
                UCPropertyNotifyModel param2 = new UCPropertyNotifyModel()
                {
                    Index = 10,
                    RGBType = RGBType.CommonStartSwipPoint,
                    StartBitIndex = 7,
                    EndBitIndex = 7,
                    Value = value ? 0 : 1
                };

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>() { param1 , param2 });
                RaisePropertyChanged(nameof(IsEnabledStandbyMode));
            }
        }

        /// <summary>
        /// Mirrors group 11 bit 5 of the R word when decoded.
        /// </summary>
        private bool _isEnabledDynamicSave = false;

        public bool IsEnabledDynamicSave
        {
            get
            {
                return _isEnabledDynamicSave;
            }
            // Group 11 bit 5 under CommonStartSwipPoint. Here PropertyChanged is raised before the
            // callback, the reverse of the other setters.
            set
            {
                if (_isEnabledDynamicSave == value)
                {
                    return;
                }

                _isEnabledDynamicSave = value;
                RaisePropertyChanged(nameof(IsEnabledDynamicSave));
                UCPropertyNotifyModel param1 = new UCPropertyNotifyModel()
                {
                    Index = 11,
                    RGBType = RGBType.CommonStartSwipPoint,
                    StartBitIndex = 5,
                    EndBitIndex = 5,
                    Value = value ? 1 : 0
                };

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>() { param1 });
            }
        }

        /// <summary>
        /// Gain register value for R. Only bits 5..0 are used, giving 0..63, the same range as the
        /// 64-step table from CreateDefineCurrentGainStepInfo.
        /// </summary>
        private ushort _rCurrentGain;

        public ushort RCurrentGain
        {
            get
            {
                return _rCurrentGain;
            }
            // In RGB mode this goes to group 22 under CommonStartSwipPoint, with G and B using
            // groups 23 and 24; otherwise all three go to group 22 per channel. EletricLevel
            // writes the same bit range of group 22 under the Site type and is decoded from the V
            // word instead.
            set
            {
                if (value == _rCurrentGain)
                {
                    return;
                }

                _rCurrentGain = value;
                if (IsRGBMode)
                {
                    Utils.NotifyModels(this, Utils.NotifyModel(22, RGBType.CommonStartSwipPoint, 5, 0, value));
                }
                else
                {
                    Utils.NotifyModels(this, Utils.NotifyModel(22, RGBType.R, 5, 0, value));
                }
                RaisePropertyChanged(nameof(RCurrentGain));
            }
        }

        private ushort _gCurrentGain;

        public ushort GCurrentGain
        {
            get
            {
                return _gCurrentGain;
            }
            // RGB mode targets group 23 bits 5..0; otherwise group 22 on channel G.
            set
            {
                if (value == _gCurrentGain)
                {
                    return;
                }

                _gCurrentGain = value;
                if (IsRGBMode)
                {
                    Utils.NotifyModels(this, Utils.NotifyModel(23, RGBType.CommonStartSwipPoint, 5, 0, value));
                }
                else
                {
                    Utils.NotifyModels(this, Utils.NotifyModel(22, RGBType.G, 5, 0, value));
                }
                RaisePropertyChanged(nameof(GCurrentGain));
            }
        }

        private ushort _bCurrentGain;

        public ushort BCurrentGain
        {
            get
            {
                return _bCurrentGain;
            }
            // RGB mode targets group 24 bits 5..0; otherwise group 22 on channel B.
            set
            {
                if (value == _bCurrentGain)
                {
                    return;
                }

                _bCurrentGain = value;
                if (IsRGBMode)
                {
                    Utils.NotifyModels(this, Utils.NotifyModel(24, RGBType.CommonStartSwipPoint, 5, 0, value));
                }
                else
                {
                    Utils.NotifyModels(this, Utils.NotifyModel(22, RGBType.B, 5, 0, value));
                }
                RaisePropertyChanged(nameof(BCurrentGain));
            }
        }

        private bool synAdjustEnable = false;

        public bool SynAdjustEnable
        {
            get
            {
                return synAdjustEnable;
            }
            // Only stored and announced; no register field is sent for it. It round-trips through
            // SetGainInfo and GetGainInfo as IsSynAdjust.
            set
            {
                synAdjustEnable = value;
                RaisePropertyChanged(nameof(SynAdjustEnable));
            }
        }

        /// <summary>
        /// Builds a 64-entry table mapping register value i (0..63) to a gain of (i + 1) × 2 / 64,
        /// rounded to 4 decimals. The six extracted bits reassemble exactly to i. So i = 0 gives
        /// 0.03125, which rounds to 0.0313 (midpoint away from zero); i = 31 gives 1.0; and i = 63
        /// gives 2.0.
        /// </summary>
        public CurrentGainStepInfo CreateDefineCurrentGainStepInfo()
        {
            CurrentGainStepInfo gainStepInfo = new CurrentGainStepInfo();
            gainStepInfo.TotalStep = 64;
            for (int i = 0; i < gainStepInfo.TotalStep; i++)
            {
                RegistorGainMapping map = new RegistorGainMapping();

                byte bit5 = (byte)((i >> 5) & 0x1);
                byte bit4 = (byte)((i >> 4) & 0x1);
                byte bit3 = (byte)((i >> 3) & 0x1);
                byte bit2 = (byte)((i >> 2) & 0x1);
                byte bit1 = (byte)((i >> 1) & 0x1);
                byte bit0 = (byte)(i & 0x1);
                map.RegistorValue = (byte)i;
                map.CurrentGain = (float)Math.Round((((bit5 * 32 + bit4 * 16 + bit3 * 8 + bit2 * 4 + bit1 * 2 + bit0) + 1) * 2.0f / 64), 4, MidpointRounding.AwayFromZero);

                // Keys are 0..63, each used once and equal to RegistorValue, so the Add never
                // meets a duplicate key.
                gainStepInfo.GainStepMapping.Add(i, map);
            }
            return gainStepInfo;
        }
        /// <summary>
        /// Returns fixed levels, 6 for R and G and 9 for B, in a new object each call.
        /// </summary>
        public Nova.DMLayer.Object.XxController.DefaultGain GetDefaultGain()
        {
            Nova.DMLayer.Object.XxController.DefaultGain defaultGain = new Nova.DMLayer.Object.XxController.DefaultGain();
            defaultGain.RLevel = 6;
            defaultGain.GLevel = 6;
            defaultGain.BLevel = 9;
            return defaultGain;
        }

        /// <summary>
        /// Returns the held table itself, not a copy, so a caller that edits it changes what later
        /// callers see.
        /// </summary>
        public CurrentGainStepInfo GetGainStepInfo()
        {
            return _gainStepInfo;
        }

        /// <summary>
        /// A null argument leaves everything unchanged. Otherwise the object is kept for
        /// GetGainInfo, and its gains are cast to ushort and assigned through the setters, so
        /// changed values are reported for the current mode. The cast keeps only the low 16 bits:
        /// 65600 becomes 64.
        /// </summary>
        public void SetGainInfo(Nova.DMLayer.Object.XxController.GainInfo gainInfo)
        {
            if (gainInfo == null)
            {
                return;
            }
            _gainInfo = gainInfo;
            SynAdjustEnable = _gainInfo.IsSynAdjust;
            RCurrentGain = (ushort)_gainInfo.RGain;
            GCurrentGain = (ushort)_gainInfo.GGain;
            BCurrentGain = (ushort)_gainInfo.BGain;
        }
        /// <summary>
        /// 特有属性ViewModel
        /// </summary>
        public UC_SM16330_ExtendViewModel()
        {
            // Runs before any caller can attach UCPropertyNotify or pass registers, so nothing is
            // reported to the hardware side here.
            InitData();
        }

        /// <summary>
        /// The last object passed to SetGainInfo, or the one GetGainInfo creates. GetGainInfo
        /// overwrites its four fields on each call, so an object handed in earlier is updated in
        /// place.
        /// </summary>
        private Nova.DMLayer.Object.XxController.GainInfo _gainInfo;

        /// <summary>
        /// Creates the object on first use, then copies the current sync flag and the three gains
        /// into it, widening each ushort gain to uint.
        /// </summary>
        public Nova.DMLayer.Object.XxController.GainInfo GetGainInfo()
        {
            if (_gainInfo == null)
            {
                _gainInfo = new Nova.DMLayer.Object.XxController.GainInfo();
            }
            _gainInfo.IsSynAdjust = SynAdjustEnable;
            _gainInfo.RGain = (uint)RCurrentGain;
            _gainInfo.GGain = (uint)GCurrentGain;
            _gainInfo.BGain = (uint)BCurrentGain;
            return _gainInfo;
        }

        public List<ChipCommon.Model.RegisterModel> ListTransfer { get; set; }

        private RelayCommand _btnSettingConfig;

        /// <summary>
        /// Created on first access and cached, so bindings reuse one command instance; executing it
        /// runs OnSetConfig.
        /// </summary>
        public RelayCommand BtnSettingConfig
        {
            get
            {
                return _btnSettingConfig
                    ?? (_btnSettingConfig = new RelayCommand(() =>
                    {
                        OnSetConfig();
                    }));
            }
        }

        private RelayCommand _checkSettingConfig;

        /// <summary>
        /// Cached like BtnSettingConfig; executing it runs CheckBox_Click.
        /// </summary>
        public RelayCommand CheckSettingConfig
        {
            get
            {
                return _checkSettingConfig
                    ?? (_checkSettingConfig = new RelayCommand(() =>
                    {
                        CheckBox_Click();
                    }));
            }
        }

        private RelayCommand _btnSettingDefault;

        /// <summary>
        /// Cached like the other commands; it restores defaults into the current list after
        /// confirmation.
        /// </summary>
        public RelayCommand BtnSettingDefault
        {
            get
            {
                return _btnSettingDefault
                    ?? (_btnSettingDefault = new RelayCommand(() =>
                    {
                        OnSetConfigDefault(_registerList);
                    }));
            }
        }

        /// <summary>
        /// Restores default register values into the given list, in this order: return on a null or
        /// empty list; find the fourth-generation receiver card for module 0's driver chip type;
        /// return if none is found; ask Yes/No; in RGB mode overwrite groups 6, 11-14, 16-18, 20
        /// and 23-28 with the fixed values below; copy R, G, B and V into the list by position;
        /// merge live fields through SynScanToRegilist; then decode every register, which reports
        /// each changed setting.
        /// </summary>
        private void OnSetConfigDefault(List<Register> registers)
        {
            if (registers == null || registers.Count == 0)
            {
                return;
            }

            // Requires the shared receiver card and its module 0 entry; the chip type read here
            // selects which default register table is used.
            int tmp = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
            ReceiverCard fourthReceiver = FourthChipLoader.GetFourthGenerationReceiverCard(ModuleChipTypeHelpher.Parse(tmp));
            if (fourthReceiver == null)
            {
                return;
            }
            // 是否要恢复默认值
            if (!NovaMessageBox.Show(ModeBase.GetLangStrEx("是否恢复默认值？", "chip_IsResetDefaultValue"), MessageBoxButton.YesNo))
            {
                // Declining the prompt leaves the list and every property untouched.
                return;
            }
            // The RGB-mode writes below go into the array obtained from this card.
            RegValueGroup[] regValue = fourthReceiver.ConstData.ChipRegisterGroups;
            if (IsRGBMode)
            {
                // Group 6 V = 1 keeps RGB mode set when group 6 is decoded at the end, so
                // IsRGBMode does not flip during the reload.
                regValue[6].VRed = 1;
                regValue[11].Red = 0xb58;
                regValue[11].Green = 0xb98;
                regValue[11].Blue = 0xbd8;
                regValue[12].Red = 0xc02;
                regValue[12].Green = 0xc02;
                regValue[12].Blue = 0xc02;
                regValue[13].Red = 0xd06;
                regValue[13].Green = 0xd06;
                regValue[13].Blue = 0xd06;
                regValue[14].Red = 0xe0c;
                regValue[14].Green = 0xe0c;
                regValue[14].Blue = 0xe0c;
                regValue[16].Red = 0x1001;
                regValue[16].Green = 0x1001;
                regValue[16].Blue = 0x1001;
                regValue[17].Red = 0x1102;
                regValue[17].Green = 0x1102;
                regValue[17].Blue = 0x1102;
                regValue[18].Red = 0x1203;
                regValue[18].Green = 0x1203;
                regValue[18].Blue = 0x1203;
                regValue[20].Red = 0x1482;
                regValue[20].Green = 0x1482;
                regValue[20].Blue = 0x1482;
                regValue[23].Red = 0x171f;
                regValue[23].Green = 0x171f;
                regValue[23].Blue = 0x171f;
                regValue[24].Red = 0x180f;
                regValue[24].Green = 0x180f;
                regValue[24].Blue = 0x180f;
                regValue[25].Red = 0x1934;
                regValue[25].Green = 0x1934;
                regValue[25].Blue = 0x1934;
                regValue[26].Red = 0x1a03;
                regValue[26].Green = 0x1a03;
                regValue[26].Blue = 0x1a03;
                regValue[27].Red = 0x1b01;
                regValue[27].Green = 0x1b01;
                regValue[27].Blue = 0x1b01;
                regValue[28].Red = 0x1c01;
                regValue[28].Green = 0x1c01;
                regValue[28].Blue = 0x1c01;
            }
            // List position i is treated as group i, and entries beyond the shorter length are
            // left alone: 40 default groups and 36 registers copy 36.
            int iCount = Math.Min(regValue.Count(), registers.Count);
            for (int i = 0; i < iCount; i++)
            {
                registers[i].R = regValue[i].Red;
                registers[i].G = regValue[i].Green;
                registers[i].B = regValue[i].Blue;
                registers[i].V = regValue[i].VRed;
            }
            // Runs after the copy so the live card's fields replace the defaults, and before
            // decoding so the UI shows the merged values.
            SynScanToRegilist(registers);
            // Each register goes through SetUCPropertyValue, so group 6 is applied before the
            // mode-dependent groups only when the list is in index order.
            foreach (Register item in registers)
            {
                SetUCPropertyValue(item);
            }
        }

        /// <summary>
        /// Merges fields that depend on the connected card into a register list. It returns when
        /// the list has fewer than 10 entries or the shared card or its cabinet info is missing.
        /// Otherwise it writes the scan type minus one into group 2 bits 5..0. It then copies
        /// chosen bit fields from the card's register groups into all three channels of groups 3,
        /// 32, 34, 19, 7 and 9, leaving the other bits of those words as they were.
        /// </summary>
        private static void SynScanToRegilist(List<Register> registers)
        {
            if (registers == null || registers.Count < 10 || CommonConstValue.Instance.ReceiverCardInstance == null || CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo == null) { return; }
            var scanType = (int)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;

            // The scan type minus one is masked to 6 bits: scan type 16 stores 15, and scan type 0
            // wraps to (-1 & 0x3F) = 63.
            registers[2].R = UIntOperation.SetBitsValue(registers[2].R, 5, 0, (ushort)((scanType - 1) & 0x3F));
            registers[2].G = UIntOperation.SetBitsValue(registers[2].G, 5, 0, (ushort)((scanType - 1) & 0x3F));
            registers[2].B = UIntOperation.SetBitsValue(registers[2].B, 5, 0, (ushort)((scanType - 1) & 0x3F));

            uint val07;

            // Only the card's Red word is read for each group, and that single value goes to R, G
            // and B in the list.
            val07 = UIntOperation.GetBitsValue(CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[3].Red, 7, 6);

            registers[3].R = UIntOperation.SetBitsValue(registers[3].R, 7, 6, val07);
            registers[3].G = UIntOperation.SetBitsValue(registers[3].G, 7, 6, val07);
            registers[3].B = UIntOperation.SetBitsValue(registers[3].B, 7, 6, val07);

            val07 = UIntOperation.GetBitsValue(CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[32].Red, 7, 6);

            registers[32].R = UIntOperation.SetBitsValue(registers[32].R, 7, 6, val07);
            registers[32].G = UIntOperation.SetBitsValue(registers[32].G, 7, 6, val07);
            registers[32].B = UIntOperation.SetBitsValue(registers[32].B, 7, 6, val07);

            val07 = UIntOperation.GetBitsValue(CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[34].Red, 2, 0);

            registers[34].R = UIntOperation.SetBitsValue(registers[34].R, 2, 0, val07);
            registers[34].G = UIntOperation.SetBitsValue(registers[34].G, 2, 0, val07);
            registers[34].B = UIntOperation.SetBitsValue(registers[34].B, 2, 0, val07);

            val07 = UIntOperation.GetBitsValue(CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[19].Red, 3, 3);
            registers[19].R = UIntOperation.SetBitsValue(registers[19].R, 3, 3, val07);
            registers[19].G = UIntOperation.SetBitsValue(registers[19].G, 3, 3, val07);
            registers[19].B = UIntOperation.SetBitsValue(registers[19].B, 3, 3, val07);

            // Group 7 bit 0 comes from the card's VRed word but is written into the list's R, G
            // and B words, not into V.
            val07 = UIntOperation.GetBitsValue(CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[7].VRed, 0, 0);
            registers[7].R = UIntOperation.SetBitsValue(registers[7].R, 0, 0, val07);
            registers[7].G = UIntOperation.SetBitsValue(registers[7].G, 0, 0, val07);
            registers[7].B = UIntOperation.SetBitsValue(registers[7].B, 0, 0, val07);

            val07 = UIntOperation.GetBitsValue(CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[19].Red, 5, 5);
            registers[19].R = UIntOperation.SetBitsValue(registers[19].R, 5, 5, val07);
            registers[19].G = UIntOperation.SetBitsValue(registers[19].G, 5, 5, val07);
            registers[19].B = UIntOperation.SetBitsValue(registers[19].B, 5, 5, val07);
            val07 = UIntOperation.GetBitsValue(CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[9].Red, 7, 0);
            registers[9].R = UIntOperation.SetBitsValue(registers[9].R, 7, 0, val07);
            registers[9].G = UIntOperation.SetBitsValue(registers[9].G, 7, 0, val07);
            registers[9].B = UIntOperation.SetBitsValue(registers[9].B, 7, 0, val07);
            // Group 7 is written twice, bit 0 and then bits 7..5; group 19 is likewise written at
            // bit 3 and bit 5. The ranges do not overlap, so the order between them does not
            // matter.
            val07 = UIntOperation.GetBitsValue(CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[7].Red, 7, 5);
            registers[7].R = UIntOperation.SetBitsValue(registers[7].R, 7, 5, val07);
            registers[7].G = UIntOperation.SetBitsValue(registers[7].G, 7, 5, val07);
            registers[7].B = UIntOperation.SetBitsValue(registers[7].B, 7, 5, val07);
        }

        /// <summary>
        /// Acts only when the selected equipment is connected in normal or auto-search mode; any
        /// other mode returns without a message.
        /// </summary>
        private void OnSetConfig()
        {
            var mode = Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode;
            if (mode != EquipmentConnectionMode.CM_NORMAL && mode != EquipmentConnectionMode.CM_AUTO_SEARCH)
            {
                return;
            }
            SendRemoveBadPointsDataV3();
        }

        /// <summary>
        /// Uses the same connection-mode gate as OnSetConfig, then sends the chip parameters
        /// followed by the one-byte switch.
        /// </summary>
        private void CheckBox_Click()
        {
            var mode = Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode;
            if (mode != EquipmentConnectionMode.CM_NORMAL && mode != EquipmentConnectionMode.CM_AUTO_SEARCH)
            {
                return;
            }
            SendRemoveCheckBadPointsDataV3();
        }

        /// <summary>
        /// Sends the per-chip register packages first, then one V3 package whose single byte is 85
        /// when OpenCircuitProtectionEnable is on and 84 when it is off. It uses the same SendData
        /// arguments as the other send paths.
        /// </summary>
        private void SendRemoveCheckBadPointsDataV3()
        {
            SendBadPointICparam();
            ProtocalLibComomon.IDataAccessor dataAccessor = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor;
            var package = new PackageRequestV3() { ScanboardAddr = 0x20001A9, DataThree = new byte[] { OpenCircuitProtectionEnable ? (byte)85 : (byte)84 } };
            dataAccessor.SendData(package, true, null, false, 30000, false);
        }

        /// <summary>
        /// Sends the 64-byte table from GetRemoveBadRegsBytes, then a one-byte package holding 2,
        /// in that order; the first package also sets SleepTime to 50.
        /// </summary>
        private void SendRemoveBadPointsDataV3()
        {
            byte[] matrixBytes = GetRemoveBadRegsBytes();
            var listPackages = new List<PackageRequestV3>()
            {
                new PackageRequestV3() { ScanboardAddr = 0x37204C00, DataThree = matrixBytes ,SleepTime= 50 },
               new PackageRequestV3(){ ScanboardAddr = 0x100009E, DataThree = new byte[] { 2 } }
            };
            foreach (PackageRequestV3 package in listPackages)
            {
                ProtocalLibComomon.PackageResult result = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(package, true, null, false, 30000, false);
                // The first result other than Success shows the failure message and stops, so the
                // second package is not sent when the first fails.
                if (result != PackageResult.Success)
                {
                    NovaMessageBox.ShowError(ModeBase.GetLangStrEx("去除坏点失败", "Chip_RemoveFail"));
                    return;
                }
            }
            // Reached only after both packages have returned Success.
            NovaMessageBox.ShowSuccess(ModeBase.GetLangStrEx("去除坏点成功", "Chip_RemoveSuccess"));
        }

        private void SendRemoveCheckBadPointsDataV4()
        {
            if (ScanBoardAccessor.SendScanBoardParameters.Instance == null || ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor == null)
            {
                return;
            }
            ProtocalLibComomon.IDataAccessor dataAccessor = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor;
            var package2 = new PackageRequestV4() { TagAddr = 28, Offset = 0x98, DataFour = GetMySpecialGroupBytes(18) };
            dataAccessor.SendData(package2, true, null, false, 30000, false);
        }

        /// <summary>
        /// Reusable buffer for SendBadPointICparam: created on first use, filled for every chip,
        /// sent, then cleared so the next call starts empty.
        /// </summary>
        private List<IPackage> listPackage = null;

        /// <summary>
        /// Builds packages for every chip in the shared card's ChipList from the current register
        /// list, then sends them, so all packages are built before any is sent. Each ChipList
        /// element must be an IChipCommon, because the cast throws otherwise.
        /// </summary>
        private void SendBadPointICparam()
        {
            if (listPackage == null)
            {
                listPackage = new List<IPackage>();
            }
            var list = CommonConstValue.Instance.ReceiverCardInstance.ChipList;
            foreach (var item in list)
            {
                ChipCommon.Interfaces.IChipCommon chipCommon = (ChipCommon.Interfaces.IChipCommon)item;
                ChipRegisterHelper.GetSpecialNormalGroupPackages2_1(_registerList, chipCommon, listPackage);
            }
            foreach (var item in listPackage)
            {
                ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(item, true, null, false, 30000, false);
            }
            listPackage.Clear();
        }

        /// <summary>
        /// Packs one group from the register list as eight bytes, low byte first, for R, G, B and V
        /// in that order; only the low 16 bits of each word are kept. For example, R = 0x1402 gives
        /// bytes 0x02 and 0x14.
        /// </summary>
        private byte[] GetMySpecialGroupBytes(int index)
        {
            byte[] dataResult = new byte[8];
            dataResult[0] = (byte)_registerList[index].R;
            dataResult[1] = (byte)(_registerList[index].R >> 8);
            dataResult[2] = (byte)_registerList[index].G;
            dataResult[3] = (byte)(_registerList[index].G >> 8);
            dataResult[4] = (byte)_registerList[index].B;
            dataResult[5] = (byte)(_registerList[index].B >> 8);
            dataResult[6] = (byte)_registerList[index].V;
            dataResult[7] = (byte)(_registerList[index].V >> 8);
            return dataResult;
        }

        /// <summary>
        /// Fills a 64-byte buffer as eight 8-byte rows. In each row, bytes 0-1, 2-3 and 4-5 hold
        /// one pair per channel, and bytes 6-7 stay 0. Rows 0-1 and 6-7 are fixed pairs; rows 2-4
        /// pair a value taken from group 22 with a fixed second byte; row 5 comes from group 20 of
        /// the register list.
        /// </summary>
        private byte[] GetRemoveBadRegsBytes()
        {
            byte[] bytes = new byte[64];
            bytes[0] = 0xAA; bytes[1] = 0x00; bytes[2] = 0xAA; bytes[3] = 0x00; bytes[4] = 0xAA; bytes[5] = 0x00;
            bytes[8] = 0xAA; bytes[9] = 0x01; bytes[10] = 0xAA; bytes[11] = 0x01; bytes[12] = 0xAA; bytes[13] = 0x01;
            // Taken from the same V bits 5..0 that SetUCPropertyValue decodes into EletricLevel,
            // so a code of 7 corresponds to level 3.
            byte code = (byte)(UIntOperation.GetBitsValue(_registerList[22].V, 5, 0));
            bytes[16] = code; bytes[17] = 0x16; bytes[18] = code; bytes[19] = 0x16; bytes[20] = code; bytes[21] = 0x16;
            bytes[24] = code; bytes[25] = 0x17; bytes[26] = code; bytes[27] = 0x17; bytes[28] = code; bytes[29] = 0x17;
            bytes[32] = code; bytes[33] = 0x18; bytes[34] = code; bytes[35] = 0x18; bytes[36] = code; bytes[37] = 0x18;
            byte[] outData2 = GetMySpecialGroupBytes(20);
            // Bit 3 is forced on in each channel's low byte, the bit OpenCircuitProtectionEnable
            // writes in group 20; a low byte of 0x02 becomes 0x0A. Only the buffer changes, not
            // the register list.
            bytes[40] = (byte)(outData2[0] | 0x8); bytes[41] = outData2[1];
            bytes[42] = (byte)(outData2[2] | 0x8); bytes[43] = outData2[3];
            bytes[44] = (byte)(outData2[4] | 0x8); bytes[45] = outData2[5];
            bytes[48] = 0x55; bytes[49] = 0x00; bytes[50] = 0x55; bytes[51] = 0x00; bytes[52] = 0x55; bytes[53] = 0x00;
            bytes[56] = 0x55; bytes[57] = 0x01; bytes[58] = 0x55; bytes[59] = 0x01; bytes[60] = 0x55; bytes[61] = 0x01;
            return bytes;
        }

        /// <summary>
        /// 根据注册表信息设置UI控件可见性或默认值
        /// </summary>
        /// <param name="register"></param>
        public void SetUCPropertyValue(Register register)
        {
            // Decodes one register into the matching properties, using Index - 1 as the group
            // number (Index 4 → case 3). It returns when no list is held, the register is null, or
            // Index is below 1, and groups without a case are ignored. Every assignment goes
            // through a setter, so changed values are reported again. The mode-dependent cases
            // read IsRGBMode at call time.
            if (_registerList == null || register == null || register.Index < 1)
            {
                return;
            }
            int index = register.Index - 1;
            switch (index)
            {
                case 3:
                    // Falls back to the current selection when no entry matches, so this path
                    // never hands null to the ChannelColorSetting setter. A V value of 17 matches
                    // the last entry (Data 18).
                    ChannelColorSetting = ChannelColorList.FirstOrDefault(s => Convert.ToByte(s.Data) == (byte)UIntOperation.GetBitsValue(register.V, 15, 0) + 1) ?? ChannelColorSetting;
                    break;

                case 6:
                    // Only bit 0 of V counts, and assigning the mode can start OnSetConfigDefault
                    // through the IsRGBMode setter.
                    IsRGBMode = (byte)UIntOperation.GetBitsValue(register.V, 0, 0) == 1;
                    break;

                case 10:
                    IsEnabledStandbyMode = (byte)(UIntOperation.GetBitsValue(register.R, 7, 7)) == 0
                        && (byte)(UIntOperation.GetBitsValue(register.G, 4, 4)) == 1;
                    break;

                case 11:
                    LowGrayBlanceR = (byte)UIntOperation.GetBitsValue(register.R, 3, 1);
                    LowGrayBlanceG = (byte)UIntOperation.GetBitsValue(register.G, 3, 1);
                    LowGrayBlanceB = (byte)UIntOperation.GetBitsValue(register.B, 3, 1);

                    // Only the R word's bit 5 is read for this flag.
                    IsEnabledDynamicSave = (byte)UIntOperation.GetBitsValue(register.R, 5, 5) == 1;
                    break;

                // In RGB mode only R is read here, and G and B come from the R word of groups 13
                // and 14.
                case 12:
                    if (IsRGBMode == false)
                    {
                        CrossBoardOptimizationR = (byte)UIntOperation.GetBitsValue(register.R, 7, 0);
                        CrossBoardOptimizationG = (byte)UIntOperation.GetBitsValue(register.G, 7, 0);
                        CrossBoardOptimizationB = (byte)UIntOperation.GetBitsValue(register.B, 7, 0);
                    }
                    else
                    {
                        CrossBoardOptimizationR = (byte)UIntOperation.GetBitsValue(register.R, 7, 0);
                    }
                    break;

                case 13:
                    if (IsRGBMode)
                    {
                        CrossBoardOptimizationG = (byte)UIntOperation.GetBitsValue(register.R, 7, 0);
                    }
                    break;

                case 14:
                    if (IsRGBMode)
                    {
                        CrossBoardOptimizationB = (byte)UIntOperation.GetBitsValue(register.R, 7, 0);
                    }
                    break;

                // Not mode-dependent: every channel word is decoded into its own R, G or B
                // property.
                case 15:
                    PortResponseAdjustment2R = (byte)UIntOperation.GetBitsValue(register.R, 3, 2);
                    PortResponseAdjustment2G = (byte)UIntOperation.GetBitsValue(register.G, 3, 2);
                    PortResponseAdjustment2B = (byte)UIntOperation.GetBitsValue(register.B, 3, 2);
                    PortResponseAdjustment1R = (byte)UIntOperation.GetBitsValue(register.R, 7, 6);
                    PortResponseAdjustment1G = (byte)UIntOperation.GetBitsValue(register.G, 7, 6);
                    PortResponseAdjustment1B = (byte)UIntOperation.GetBitsValue(register.B, 7, 6);
                    break;

                // In RGB mode only the R word of group 16 is used here; the G and B values come
                // from groups 17 and 18.
                case 16:
                    if (IsRGBMode == false)
                    {
                        LowGrayCompensation1R = (byte)UIntOperation.GetBitsValue(register.R, 2, 0);
                        LowGrayCompensation1G = (byte)UIntOperation.GetBitsValue(register.G, 2, 0);
                        LowGrayCompensation1B = (byte)UIntOperation.GetBitsValue(register.B, 2, 0);
                        LowGrayCompensation2R = (byte)UIntOperation.GetBitsValue(register.R, 5, 3);
                        LowGrayCompensation2G = (byte)UIntOperation.GetBitsValue(register.G, 5, 3);
                        LowGrayCompensation2B = (byte)UIntOperation.GetBitsValue(register.B, 5, 3);
                        CouplingOptimizeModeR = (byte)UIntOperation.GetBitsValue(register.R, 7, 7);
                        CouplingOptimizeModeG = (byte)UIntOperation.GetBitsValue(register.G, 7, 7);
                        CouplingOptimizeModeB = (byte)UIntOperation.GetBitsValue(register.B, 7, 7);
                    }
                    else
                    {
                        LowGrayCompensation1R = (byte)UIntOperation.GetBitsValue(register.R, 2, 0);
                        LowGrayCompensation2R = (byte)UIntOperation.GetBitsValue(register.R, 5, 3);
                        CouplingOptimizeModeR = (byte)UIntOperation.GetBitsValue(register.R, 7, 7);
                    }
                    break;

                case 17:
                    if (IsRGBMode)
                    {
                        LowGrayCompensation1G = (byte)UIntOperation.GetBitsValue(register.R, 2, 0);
                        LowGrayCompensation2G = (byte)UIntOperation.GetBitsValue(register.R, 5, 3);
                        CouplingOptimizeModeG = (byte)UIntOperation.GetBitsValue(register.R, 7, 7);
                    }
                    break;

                case 18:
                    if (IsRGBMode)
                    {
                        LowGrayCompensation1B = (byte)UIntOperation.GetBitsValue(register.R, 2, 0);
                        LowGrayCompensation2B = (byte)UIntOperation.GetBitsValue(register.R, 5, 3);
                        CouplingOptimizeModeB = (byte)UIntOperation.GetBitsValue(register.R, 7, 7);
                    }
                    break;

                case 20:
                    EliminateLevelR = (byte)UIntOperation.GetBitsValue(register.R, 2, 0);
                    EliminateLevelG = (byte)UIntOperation.GetBitsValue(register.G, 2, 0);
                    EliminateLevelB = (byte)UIntOperation.GetBitsValue(register.B, 2, 0);
                    OpenCircuitProtectionEnable = (byte)UIntOperation.GetBitsValue(register.R, 3, 3) == 1;
                    // FirstOrDefault always finds a match here, because Data 0..3 covers every
                    // value of the 2-bit field.
                    RextResistorSelectionR = ConstantCurrentInflectionPointList.FirstOrDefault(s => Convert.ToByte(s.Data) == (byte)UIntOperation.GetBitsValue(register.R, 7, 6));
                    break;

                // The gains come from bits 5..0 of the channel words (only R in RGB mode, with G
                // and B taken from groups 23 and 24). EletricLevel comes from bits 5..0 of V.
                case 22:
                    if (IsRGBMode == false)
                    {
                        RCurrentGain = (ushort)UIntOperation.GetBitsValue(register.R, 5, 0);
                        GCurrentGain = (ushort)UIntOperation.GetBitsValue(register.G, 5, 0);
                        BCurrentGain = (ushort)UIntOperation.GetBitsValue(register.B, 5, 0);
                    }
                    else
                    {
                        RCurrentGain = (ushort)UIntOperation.GetBitsValue(register.R, 5, 0);
                    }
                    // Inverse of the EletricLevel setter: 0x1F → 1, 0x07 → 3, 0x03 → 4, and 0x0F
                    // or any other pattern → 2.
                    switch ((byte)UIntOperation.GetBitsValue(register.V, 5, 0))
                    {
                        case 0x1F:
                            EletricLevel = 1;
                            break;

                        case 0x07:

                            EletricLevel = 3;
                            break;

                        case 0x03:
                            EletricLevel = 4;
                            break;

                        case 0x0F:
                        default:

                            EletricLevel = 2;
                            break;
                    }
                    break;

                case 23:
                    if (IsRGBMode)
                    {
                        // In RGB mode this reads group 23's G word, and the B gain below reads
                        // group 24's B word.
                        GCurrentGain = (ushort)UIntOperation.GetBitsValue(register.G, 5, 0);
                    }
                    break;

                case 24:
                    if (IsRGBMode)
                    {
                        BCurrentGain = (ushort)UIntOperation.GetBitsValue(register.B, 5, 0);
                    }
                    break;

                // Not mode-dependent; each channel word gives bits 2..0 for blanking and bits 5..4
                // for the ghost level.
                case 25:
                    BlankingLevR = (byte)UIntOperation.GetBitsValue(register.R, 2, 0);
                    BlankingLevG = (byte)UIntOperation.GetBitsValue(register.G, 2, 0);
                    BlankingLevB = (byte)UIntOperation.GetBitsValue(register.B, 2, 0);
                    EliminateCharactersGhostLevelR = (byte)UIntOperation.GetBitsValue(register.R, 5, 4);
                    EliminateCharactersGhostLevelG = (byte)UIntOperation.GetBitsValue(register.G, 5, 4);
                    EliminateCharactersGhostLevelB = (byte)UIntOperation.GetBitsValue(register.B, 5, 4);
                    break;

                // In RGB mode only the R word is decoded here; G and B come from the R word of
                // groups 27 and 28.
                case 26:
                    if (IsRGBMode == false)
                    {
                        FirstLineDarkCompensationGradeR = (byte)UIntOperation.GetBitsValue(register.R, 2, 0);
                        FirstLineDarkCompensationGradeG = (byte)UIntOperation.GetBitsValue(register.G, 2, 0);
                        FirstLineDarkCompensationGradeB = (byte)UIntOperation.GetBitsValue(register.B, 2, 0);
                        RefreshFanCheck3R = (byte)UIntOperation.GetBitsValue(register.R, 5, 3);
                        RefreshFanCheck3G = (byte)UIntOperation.GetBitsValue(register.G, 5, 3);
                        RefreshFanCheck3B = (byte)UIntOperation.GetBitsValue(register.B, 5, 3);
                    }
                    else
                    {
                        FirstLineDarkCompensationGradeR = (byte)UIntOperation.GetBitsValue(register.R, 2, 0);
                        RefreshFanCheck3R = (byte)UIntOperation.GetBitsValue(register.R, 5, 3);
                    }
                    break;

                case 27:
                    if (IsRGBMode)
                    {
                        FirstLineDarkCompensationGradeG = (byte)UIntOperation.GetBitsValue(register.R, 2, 0);
                        RefreshFanCheck3G = (byte)UIntOperation.GetBitsValue(register.R, 5, 3);
                    }
                    break;

                case 28:
                    if (IsRGBMode)
                    {
                        FirstLineDarkCompensationGradeB = (byte)UIntOperation.GetBitsValue(register.R, 2, 0);
                        RefreshFanCheck3B = (byte)UIntOperation.GetBitsValue(register.R, 5, 3);
                    }
                    break;
            }
        }

        /// <summary>
        /// 用于将驱动对象全部设置为普通模式
        /// </summary>
        /// <param name="registers"></param>
        public void SetAllRegisterToNormalMode(List<Register> registers)
        {
            // Null or empty input returns before anything changes, so any earlier list is kept.
            // Otherwise the list object itself is kept for later restores and sends, and every
            // register is decoded in list order.
            if (!(registers?.Count > 0))
            {
                return;
            }
            _registerList = registers;
            foreach (Register register in registers)
            {
                SetUCPropertyValue(register);
            }
        }

        public void UpdateDataFromRecvcard()
        {
        }

        /// <summary>
        /// There are no resources to release; this only records that disposal has happened, so
        /// repeated calls have no further effect.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// Runs only if Dispose() was never called, because Dispose suppresses finalization.
        /// </summary>
        ~UC_SM16330_ExtendViewModel()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            // 不更改此代码。请将清理代码放入“Dispose(bool disposing)”方法中
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Drops the register list, ListTransfer and the callback. Afterwards the setters still
        /// update fields and raise PropertyChanged but report nothing, SetUCPropertyValue and
        /// OnSetConfigDefault return at once, and the send commands need a new list from
        /// SetAllRegisterToNormalMode before use.
        /// </summary>
        public void ClearReferences()
        {
            _registerList = null;
            ListTransfer = null;
            UCPropertyNotify = null;
        }
    }
}
