/*
 * Acts as the view model behind a chip-parameter panel for an LED driver chip. It maps a
 * zero-based list of Register objects, each holding R, G, B and V words, onto bindable properties.
 * SetAllRegisterToNormalMode stores the list and calls SetUCPropertyValue for each register, which
 * extracts bit fields into the properties. Each property setter sends the affected register index,
 * channel, bit range and value through the UCPropertyNotify callback, so whoever owns the register
 * list can apply the edit. Command handlers restore defaults from the fourth-generation loader and
 * build scan-board packets from the stored list. A 64-step current-gain table and a GainInfo
 * exchange serve the IChipCurrentGain side.
 */
using ChipCommon;
using ChipCommon.Enums;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Controls.MessageBox;
using FourthGenProtocolLib;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using LangStrResource;
using Newtonsoft.Json;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ChipCommonData;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.XxController;
using Nova.PDLayer.Plugins;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.PDLayer.Plugins.ChipsLoader;
using Nova.SampleFrameWork.Utilities;
using ProtocalLibComomon;
using ScanBoardAccessor;
using SI.ControllerMode;
using SI.ControllerMode.Equipment;
using System;
using System.Collections.Generic;
using System.IO.Packaging;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Shell;
using ThirdGenProtocolLib;
using Singleton;
using Application = System.Windows.Application;
using MessageBox = Controls.MessageBox.NovaMessageBox;
using System.Windows.Controls;
using Newtonsoft.Json.Linq;

namespace Chip_SM16380SH_ND_Pro.ExtendProperties
{
    /// <summary>
    /// 扩展文件的格式一定是***ExtendViewModel，***必须是对应UC的名字
    /// *****************
    /// 这个是芯片参数修改的界面
    /// </summary>   
    public class UC_SM16380SH_ND_ExtendViewModel : ViewModelBase, IUCPropertyNotify, IDisposable, IChipCurrentGain
    {
        #region other

        /// <summary>
        /// Register list handed in by SetAllRegisterToNormalMode and held by reference, not copied,
        /// so later writes to its elements by the owner are seen here. It is indexed by zero-based
        /// position. The restore-default command, GetMySpecialGroupBytes and GetRemoveBadRegsBytes
        /// read it, and SetUCPropertyValue does nothing while it is null. ClearReferences sets it
        /// back to null.
        /// </summary>
        private List<Register> _registerList;
        #endregion
        #region 灰度档位映射信息
        private CurrentGainStepInfo _gainStepInfo;
        /// <summary>
        /// Holds the 64-step gain table built once by InitData. GetGainStepInfo and the
        /// IChipCurrentGain method do not return this instance; each call builds a fresh table.
        /// </summary>
        public CurrentGainStepInfo GainStepInfo
        {
            get
            {
                return _gainStepInfo;
            }
            set
            {
                _gainStepInfo = value;
                RaisePropertyChanged(nameof(GainStepInfo));
            }
        }
        #endregion
        /// <summary>
        /// The only set-up the constructor does is build the gain table. Register-backed properties
        /// start at their field defaults, which are all zero or false here, until
        /// SetAllRegisterToNormalMode supplies real register data.
        /// </summary>
        public UC_SM16380SH_ND_ExtendViewModel()
        {
            InitData();
        }

        /// <summary>
        /// Callback through which every register-backed setter reports its edit as a list of
        /// UCPropertyNotifyModel entries. It is marked JsonIgnore, so Json.NET skips it when the
        /// view model is serialized. While it is null, setters still update the field and raise
        /// PropertyChanged, but no register change leaves this class.
        /// </summary>
        [JsonIgnore]
        public Action<List<UCPropertyNotifyModel>> UCPropertyNotify { get; set; }
        /// <summary>
        /// The null check makes the call idempotent, so calling it again keeps the existing table
        /// instead of replacing it.
        /// </summary>
        private void InitData()
        {
            if (null == _gainStepInfo)
            {
                _gainStepInfo = CreateDefineCurrentGainStepInfo();
            }
        }



        /// <summary>
        /// Sets the buffer sizes below. With a value of 4, GetMySpecialGroupBytes allocates 4 × 2 =
        /// 8 bytes for R, G, B and V at two bytes each, and GetRemoveBadRegsBytes allocates 4 × 12
        /// = 48 bytes.
        /// </summary>
        public const int RGBCODE_LEN = 4;
        #region 寄存器参数属性

        /// <summary>
        /// 空白等级_R
        /// 寄存器：23  RGB	位域：[ 2: 0 ] 缺省值：1	地址数据类型：UNSIGNED_INT
        /// </summary> 
        private byte blankingLevR;
        public byte BlankingLevR
        {
            get { return blankingLevR; }
            // Every single-field setter below uses the same shape. It returns early when the value
            // is unchanged, stores the value, sends one notification and then raises
            // PropertyChanged. The early return means that loading an identical value from the
            // device does not send a notification again.
            set
            {
                if (value == blankingLevR)
                    return;
                blankingLevR = value;
                // In each notification StartBitIndex is the high bit and EndBitIndex is the low
                // bit of the field. Here the field covers bits 2..0 of register index 23 on the R
                // channel, so the value must fit in three bits (0–7). The byte is widened to int
                // for the model.
                var notifys = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel{
                        Index = 23, RGBType = RGBType.R, StartBitIndex = 2, EndBitIndex = 0, Value = (int)value
                    }
                };
                // The notification is sent before PropertyChanged is raised, so the register owner
                // has received the edit before any binding reacts to the new value.
                UCPropertyNotify?.Invoke(notifys);
                RaisePropertyChanged(nameof(BlankingLevR));
            }
        }
        /// <summary>
        /// 空白等级_G
        /// 寄存器：23  RGB	位域：[ 2: 0 ] 缺省值：1	地址数据类型：UNSIGNED_INT
        /// </summary> 
        private byte blankingLevG;
        /// <summary>
        /// The G and B variants target the same register index and bit range as R and differ only
        /// in RGBType. Each channel is therefore edited on its own, and nothing here keeps the
        /// three channels equal.
        /// </summary>
        public byte BlankingLevG
        {
            get { return blankingLevG; }
            set
            {
                if (value == blankingLevG)
                    return;
                blankingLevG = value;
                var notifys = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel{
                        Index = 23, RGBType = RGBType.G, StartBitIndex = 2, EndBitIndex = 0, Value = (int)value
                    }
                };
                UCPropertyNotify?.Invoke(notifys);
                RaisePropertyChanged(nameof(BlankingLevG));
            }
        }
        /// <summary>
        /// 空白等级_B
        /// 寄存器：23  RGB	位域：[ 2: 0 ] 缺省值：1	地址数据类型：UNSIGNED_INT
        /// </summary> 
        private byte blankingLevB;
        public byte BlankingLevB
        {
            get { return blankingLevB; }
            set
            {
                if (value == blankingLevB)
                    return;
                blankingLevB = value;
                var notifys = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel{
                        Index = 23, RGBType = RGBType.B, StartBitIndex = 2, EndBitIndex = 0, Value = (int)value
                    }
                };
                UCPropertyNotify?.Invoke(notifys);
                RaisePropertyChanged(nameof(BlankingLevB));
            }
        }

        /// <summary>
        /// 消除字符鬼影等级
        /// 寄存器：22 RGB	位域：[ 1： 0 ] 缺省值：2	地址数据类型：UNSIGNED_INT
        /// </summary> 
        private byte eliminateCharactersGhostLevelR;
        /// <summary>
        /// Two-bit field, bits 1..0 of register index 22, so values 0–3 fit. Register 22 also
        /// carries the V-channel field written by EletricLevel. The two do not overlap because they
        /// target different RGBType channels.
        /// </summary>
        public byte EliminateCharactersGhostLevelR
        {
            get { return eliminateCharactersGhostLevelR; }
            set
            {
                if (value == eliminateCharactersGhostLevelR)
                    return;
                eliminateCharactersGhostLevelR = value;
                var notifys = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel{
                        Index = 22, RGBType = RGBType.R, StartBitIndex = 1, EndBitIndex = 0, Value = (int)value
                    }
                };
                UCPropertyNotify?.Invoke(notifys);
                RaisePropertyChanged(nameof(EliminateCharactersGhostLevelR));
            }
        }

        private byte eliminateCharactersGhostLevelG;
        public byte EliminateCharactersGhostLevelG
        {
            get { return eliminateCharactersGhostLevelG; }
            set
            {
                if (value == eliminateCharactersGhostLevelG)
                    return;
                eliminateCharactersGhostLevelG = value;
                var notifys = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel{
                        Index = 22, RGBType = RGBType.G, StartBitIndex = 1, EndBitIndex = 0, Value = (int)value
                    }
                };
                UCPropertyNotify?.Invoke(notifys);
                RaisePropertyChanged(nameof(EliminateCharactersGhostLevelG));
            }
        }

        private byte eliminateCharactersGhostLevelB;
        public byte EliminateCharactersGhostLevelB
        {
            get { return eliminateCharactersGhostLevelB; }
            set
            {
                if (value == eliminateCharactersGhostLevelB)
                    return;
                eliminateCharactersGhostLevelB = value;
                var notifys = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel{
                        Index = 22, RGBType = RGBType.B, StartBitIndex = 1, EndBitIndex = 0, Value = (int)value
                    }
                };
                UCPropertyNotify?.Invoke(notifys);
                RaisePropertyChanged(nameof(EliminateCharactersGhostLevelB));
            }
        }


        /// <summary>
        /// 首行暗补偿档位_R
        /// 寄存器：24 RGB	位域：[ 2：0 ] 缺省值：2	地址数据类型：NSIGNED_INT
        /// </summary> 
        private byte firstLineDarkCompensationGradeR;
        /// <summary>
        /// Three-bit field in bits 2..0 of register index 24, so values 0–7 fit. SetUCPropertyValue
        /// fills it when it handles case 24.
        /// </summary>
        public byte FirstLineDarkCompensationGradeR
        {
            get { return firstLineDarkCompensationGradeR; }
            set
            {
                if (value == firstLineDarkCompensationGradeR)
                    return;
                firstLineDarkCompensationGradeR = value;
                var notifys = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel {
                        Index = 24, RGBType = RGBType.R, StartBitIndex = 2, EndBitIndex = 0, Value = (int)value
                    }
                };
                UCPropertyNotify?.Invoke(notifys);
                RaisePropertyChanged(nameof(FirstLineDarkCompensationGradeR));
            }
        }
        /// <summary>
        /// 首行暗补偿档位_G
        /// 寄存器：24 RGB	位域：[ 2：0 ] 缺省值：2	地址数据类型：NSIGNED_INT
        /// </summary> 
        private byte firstLineDarkCompensationGradeG;
        public byte FirstLineDarkCompensationGradeG
        {
            get { return firstLineDarkCompensationGradeG; }
            set
            {
                if (value == firstLineDarkCompensationGradeG)
                    return;
                firstLineDarkCompensationGradeG = value;
                var notifys = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel {
                        Index = 24, RGBType = RGBType.G, StartBitIndex = 2, EndBitIndex = 0, Value = (int)value
                    }
                };
                UCPropertyNotify?.Invoke(notifys);
                RaisePropertyChanged(nameof(FirstLineDarkCompensationGradeG));
            }
        }
        /// <summary>
        /// 首行暗补偿档位_B
        /// 寄存器：24 RGB	位域：[ 2：0 ] 缺省值：2	地址数据类型：NSIGNED_INT
        /// </summary> 
        private byte firstLineDarkCompensationGradeB;
        public byte FirstLineDarkCompensationGradeB
        {
            get { return firstLineDarkCompensationGradeB; }
            set
            {
                if (value == firstLineDarkCompensationGradeB)
                    return;
                firstLineDarkCompensationGradeB = value;
                var notifys = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel {
                        Index = 24, RGBType = RGBType.B, StartBitIndex = 2, EndBitIndex = 0, Value = (int)value
                    }
                };
                UCPropertyNotify?.Invoke(notifys);
                RaisePropertyChanged(nameof(FirstLineDarkCompensationGradeB));
            }
        }

        /// <summary>
        /// 低灰Balance_R
        /// 寄存器：9	RGB	位域：[ 3: 2 ]	缺省值：1	地址数据类型：UNSIGNED_INT
        /// </summary> 

        private byte lowGrayBlanceR;
        /// <summary>
        /// Two-bit field at bits 3..2 of register index 9. The same register also holds the two
        /// high bits of CrossBoardOptimization in bits 1..0, and on the R channel it holds the
        /// dynamic-save flag in bit 5. Notifications name their exact bit range, so each field can
        /// be written without disturbing the others.
        /// </summary>
        public byte LowGrayBlanceR
        {
            get { return lowGrayBlanceR; }
            set
            {
                if (value == lowGrayBlanceR)
                    return;
                lowGrayBlanceR = value;
                var notifys = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel {
                        Index = 9, RGBType = RGBType.R, StartBitIndex = 3, EndBitIndex = 2, Value = (int)value
                    }
                };
                UCPropertyNotify?.Invoke(notifys);
                RaisePropertyChanged(nameof(LowGrayBlanceR));
            }
        }
        /// <summary>
        /// 低灰Balance_G
        /// 寄存器：9	RGB	位域：[ 3: 2 ]	缺省值：1	地址数据类型：UNSIGNED_INT
        /// </summary> 
        private byte lowGrayBlanceG;
        public byte LowGrayBlanceG
        {
            get { return lowGrayBlanceG; }
            set
            {
                if (value == lowGrayBlanceG)
                    return;
                lowGrayBlanceG = value;
                var notifys = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel {
                        Index = 9, RGBType = RGBType.G, StartBitIndex = 3, EndBitIndex = 2, Value = (int)value
                    }
                };
                UCPropertyNotify?.Invoke(notifys);
                RaisePropertyChanged(nameof(LowGrayBlanceG));
            }
        }
        /// <summary>
        /// 低灰Balance_B
        /// 寄存器：9	RGB	位域：[ 3: 2 ]	缺省值：1	地址数据类型：UNSIGNED_INT
        /// </summary> 
        private byte lowGrayBlanceB;
        public byte LowGrayBlanceB
        {
            get { return lowGrayBlanceB; }
            set
            {
                if (value == lowGrayBlanceB)
                    return;
                lowGrayBlanceB = value;
                var notifys = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel {
                        Index = 9, RGBType = RGBType.B, StartBitIndex = 3, EndBitIndex = 2, Value = (int)value
                    }
                };
                UCPropertyNotify?.Invoke(notifys);
                RaisePropertyChanged(nameof(LowGrayBlanceB));
            }
        }


        /// <summary>
        /// 低灰补偿1_R
        /// 寄存器：18 RGB	位域：[ 7：4 ] 缺省值：9	地址数据类型：UNSIGNED_INT
        /// </summary> 
        private byte lowGrayCompensation1R;
        /// <summary>
        /// Four-bit field in bits 7..4 of register index 18, so values 0–15 fit. Register 18 also
        /// holds EliminateLevel in bits 2..0 and the open-circuit protection flag in bit 3, which
        /// together use the whole low byte.
        /// </summary>
        public byte LowGrayCompensation1R
        {
            get { return lowGrayCompensation1R; }
            set
            {
                if (value == lowGrayCompensation1R)
                    return;
                lowGrayCompensation1R = value;
                var notifys = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel {
                        Index = 18, RGBType = RGBType.R, StartBitIndex = 7, EndBitIndex = 4, Value = (int)value
                    }
                };
                UCPropertyNotify?.Invoke(notifys);
                RaisePropertyChanged(nameof(LowGrayCompensation1R));
            }
        }
        /// <summary>
        /// 低灰补偿1_G
        /// 寄存器：18 RGB	位域：[ 7：4 ] 缺省值：9	地址数据类型：UNSIGNED_INT
        /// </summary> 
        private byte lowGrayCompensation1G;
        public byte LowGrayCompensation1G
        {
            get { return lowGrayCompensation1G; }
            set
            {
                if (value == lowGrayCompensation1G)
                    return;
                lowGrayCompensation1G = value;
                var notifys = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel {
                        Index = 18, RGBType = RGBType.G, StartBitIndex = 7, EndBitIndex = 4, Value = (int)value
                    }
                };
                UCPropertyNotify?.Invoke(notifys);
                RaisePropertyChanged(nameof(LowGrayCompensation1G));
            }
        }
        /// <summary>
        /// 低灰补偿1_B
        /// 寄存器：18 RGB	位域：[ 7：4 ] 缺省值：9	地址数据类型：UNSIGNED_INT
        /// </summary> 
        private byte lowGrayCompensation1B;
        public byte LowGrayCompensation1B
        {
            get { return lowGrayCompensation1B; }
            set
            {
                if (value == lowGrayCompensation1B)
                    return;
                lowGrayCompensation1B = value;
                var notifys = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel {
                        Index = 18, RGBType = RGBType.B, StartBitIndex = 7, EndBitIndex = 4, Value = (int)value
                    }
                };
                UCPropertyNotify?.Invoke(notifys);
                RaisePropertyChanged(nameof(LowGrayCompensation1B));
            }
        }
        /// <summary>
        /// 低灰补偿2_R
        /// 寄存器：19 RGB	位域：[ 6：4 ] 缺省值：3	地址数据类型：UNSIGNED_INT
        /// </summary> 
        private byte lowGrayCompensation2R;
        /// <summary>
        /// Three-bit field at bits 6..4 of register index 19. Bit 7 and bits 3..0 of that register
        /// are not touched by any property in this class.
        /// </summary>
        public byte LowGrayCompensation2R
        {
            get { return lowGrayCompensation2R; }
            set
            {
                if (value == lowGrayCompensation2R)
                    return;
                lowGrayCompensation2R = value;
                var notifys = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel {
                        Index = 19, RGBType = RGBType.R, StartBitIndex = 6, EndBitIndex = 4, Value = (int)value
                    }
                };
                UCPropertyNotify?.Invoke(notifys);
                RaisePropertyChanged(nameof(LowGrayCompensation2R));
            }
        }
        /// <summary>
        /// 低灰补偿2_G
        /// 寄存器：19 RGB	位域：[ 6：4 ] 缺省值：3	地址数据类型：UNSIGNED_INT
        /// </summary> 
        private byte lowGrayCompensation2G;
        public byte LowGrayCompensation2G
        {
            get { return lowGrayCompensation2G; }
            set
            {
                if (value == lowGrayCompensation2G)
                    return;
                lowGrayCompensation2G = value;
                var notifys = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel {
                        Index = 19, RGBType = RGBType.G, StartBitIndex = 6, EndBitIndex = 4, Value = (int)value
                    }
                };
                UCPropertyNotify?.Invoke(notifys);
                RaisePropertyChanged(nameof(LowGrayCompensation2G));
            }
        }
        /// <summary>
        /// 低灰补偿2_B
        /// 寄存器：19 RGB	位域：[ 6：4 ] 缺省值：3	地址数据类型：UNSIGNED_INT
        /// </summary> 
        private byte lowGrayCompensation2B;
        public byte LowGrayCompensation2B
        {
            get { return lowGrayCompensation2B; }
            set
            {
                if (value == lowGrayCompensation2B)
                    return;
                lowGrayCompensation2B = value;
                var notifys = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel {
                        Index = 19, RGBType = RGBType.B, StartBitIndex = 6, EndBitIndex = 4, Value = (int)value
                    }
                };
                UCPropertyNotify?.Invoke(notifys);
                RaisePropertyChanged(nameof(LowGrayCompensation2B));
            }
        }

        /// <summary>
        /// 每3轮刷新检测1_R
        /// 寄存器：13 RGB	位域：[ 7：6 ] 缺省值：0	地址数据类型：UNSIGNED_INT
        /// </summary> 
        private byte refreshFanCheck3R = 0;
        /// <summary>
        /// Two-bit field at bits 7..6 of register index 13. The backing fields start at an explicit
        /// 0, so the first value read from the device sends a notification unless that value is
        /// also 0.
        /// </summary>
        public byte RefreshFanCheck3R
        {
            get { return refreshFanCheck3R; }
            set
            {
                if (value == refreshFanCheck3R)
                    return;
                refreshFanCheck3R = value;
                var notifys = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel {
                        Index = 13, RGBType = RGBType.R, StartBitIndex = 7, EndBitIndex = 6, Value = (int)value
                    }
                };
                UCPropertyNotify?.Invoke(notifys);
                RaisePropertyChanged(nameof(RefreshFanCheck3R));
            }
        }
        /// <summary>
        /// 每3轮刷新检测1_G
        /// 寄存器：13 RGB	位域：[ 7：6 ] 缺省值：0	地址数据类型：UNSIGNED_INT
        /// </summary> 
        private byte refreshFanCheck3G = 0;
        public byte RefreshFanCheck3G
        {
            get { return refreshFanCheck3G; }
            set
            {
                if (value == refreshFanCheck3G)
                    return;
                refreshFanCheck3G = value;
                var notifys = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel {
                        Index = 13, RGBType = RGBType.G, StartBitIndex = 7, EndBitIndex = 6, Value = (int)value
                    }
                };
                UCPropertyNotify?.Invoke(notifys);
                RaisePropertyChanged(nameof(RefreshFanCheck3G));
            }
        }
        /// <summary>
        /// 每3轮刷新检测1_B
        /// 寄存器：13 RGB	位域：[ 7：6 ] 缺省值：0	地址数据类型：UNSIGNED_INT
        /// </summary> 
        private byte refreshFanCheck3B = 0;
        public byte RefreshFanCheck3B
        {
            get { return refreshFanCheck3B; }
            set
            {
                if (value == refreshFanCheck3B)
                    return;
                refreshFanCheck3B = value;
                var notifys = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel {
                        Index = 13, RGBType = RGBType.B, StartBitIndex = 7, EndBitIndex = 6, Value = (int)value
                    }
                };
                UCPropertyNotify?.Invoke(notifys);
                RaisePropertyChanged(nameof(RefreshFanCheck3B));
            }
        }

        /// <summary>
        /// 耦合优化模式_R
        /// 寄存器：5	RGB	位域：[ 1: 0 ]	缺省值：1	地址数据类型：UNSIGNED_INT
        /// </summary> 
        private byte couplingOptimizeModeR;
        /// <summary>
        /// Two-bit field at bits 1..0 of register index 5. SynScanToRegilist separately copies bits
        /// 7..5 of register 5 from the receiver card, so these two writers cover disjoint bits of
        /// the same register.
        /// </summary>
        public byte CouplingOptimizeModeR
        {
            get { return couplingOptimizeModeR; }
            set
            {
                if (value == couplingOptimizeModeR) return;
                couplingOptimizeModeR = value;
                var notifys = new List<UCPropertyNotifyModel> {
                    new UCPropertyNotifyModel {
                        Index = 5, RGBType = RGBType.R, StartBitIndex =1, EndBitIndex = 0, Value =(int)value
                    }
                };
                UCPropertyNotify?.Invoke(notifys);
                RaisePropertyChanged(nameof(CouplingOptimizeModeR));
            }
        }

        /// <summary>
        ///  耦合优化模式_G
        /// </summary>
        private byte couplingOptimizeModeG;
        public byte CouplingOptimizeModeG
        {
            get { return couplingOptimizeModeG; }
            set
            {
                if (value == couplingOptimizeModeG) return;
                couplingOptimizeModeG = value;
                var notifys = new List<UCPropertyNotifyModel> {
                    new UCPropertyNotifyModel {
                        Index = 5, RGBType = RGBType.G, StartBitIndex =1, EndBitIndex = 0, Value =(int)value
                    }
                };
                UCPropertyNotify?.Invoke(notifys);
                RaisePropertyChanged(nameof(CouplingOptimizeModeG));
            }
        }
        /// <summary>
        ///  耦合优化模式_B
        /// </summary>
        private byte couplingOptimizeModeB;
        public byte CouplingOptimizeModeB
        {
            get { return couplingOptimizeModeB; }
            set
            {
                if (value == couplingOptimizeModeB) return;
                couplingOptimizeModeB = value;
                var notifys = new List<UCPropertyNotifyModel> {
                    new UCPropertyNotifyModel {
                        Index = 5, RGBType = RGBType.B, StartBitIndex =1, EndBitIndex = 0, Value =(int)value
                    }
                };
                UCPropertyNotify?.Invoke(notifys);
                RaisePropertyChanged(nameof(CouplingOptimizeModeB));
            }
        }

        /// <summary>
        /// 跨板优化系数_R
        /// 寄存器：9-10	RGB	位域：9[ 1: 0 ] 10【7:0】	缺省值：1000	地址数据类型：UNSIGNED_INT
        /// </summary> 
        private int crossBoardOptimizationR;
        /// <summary>
        /// Combined ten-bit value whose high two bits sit in register index 9 bits 1..0 and whose
        /// low eight bits fill register index 10. The setter sends nothing itself and hands the
        /// split halves to the _High and _Low setters, which each send their own notification.
        /// </summary>
        public int CrossBoardOptimizationR
        {
            get { return crossBoardOptimizationR; }
            set
            {
                if (value == crossBoardOptimizationR) return;
                crossBoardOptimizationR = value;
                // Example for 1000: the high part is 1000 >> 8 = 3 and the low part is 1000 & 0xFF
                // = 232. The _High setter briefly rebuilds the field from the new high part and
                // the old low part, and the _Low setter then restores (3 << 8) | 232 = 1000.
                CrossBoardOptimizationR_High = value >> 8;
                CrossBoardOptimizationR_Low = value & 0xFF;
                RaisePropertyChanged(nameof(CrossBoardOptimizationR));
            }
        }

        private int crossBoardOptimizationR_High;
        /// <summary>
        /// Receives the top bits of the combined value, either from the combined setter or from
        /// SetUCPropertyValue reading register 9. Only bits 1..0 are declared in its notification,
        /// so values above 3 cannot be represented in that field.
        /// </summary>
        public int CrossBoardOptimizationR_High
        {
            get { return crossBoardOptimizationR_High; }
            set
            {
                if (value == crossBoardOptimizationR_High) return;
                crossBoardOptimizationR_High = value;
                var notifys = new List<UCPropertyNotifyModel> {
                    new UCPropertyNotifyModel {
                        Index = 9, RGBType = RGBType.R, StartBitIndex =1, EndBitIndex = 0, Value =value
                    }
                };
                UCPropertyNotify?.Invoke(notifys);
                // The backing field is written, not the property, so the combined setter does not
                // run again and no loop forms. A separate PropertyChanged for the combined value
                // keeps its binding in step when only one half changes.
                crossBoardOptimizationR = (CrossBoardOptimizationR_High << 8) | CrossBoardOptimizationR_Low;
                RaisePropertyChanged(nameof(CrossBoardOptimizationR));
            }
        }

        private int crossBoardOptimizationR_Low;
        /// <summary>
        /// Receives the low byte, either from the combined setter or from register 10 on a load. It
        /// rebuilds the combined value the same way the _High setter does, so a load that sets high
        /// then low ends with the full value.
        /// </summary>
        public int CrossBoardOptimizationR_Low
        {
            get { return crossBoardOptimizationR_Low; }
            set
            {
                if (value == crossBoardOptimizationR_Low) return;
                crossBoardOptimizationR_Low = value;
                var notifys = new List<UCPropertyNotifyModel> {
                    new UCPropertyNotifyModel {
                        Index = 10, RGBType = RGBType.R, StartBitIndex =7, EndBitIndex = 0, Value =value
                    }
                };
                UCPropertyNotify?.Invoke(notifys);
                crossBoardOptimizationR = (CrossBoardOptimizationR_High << 8) | CrossBoardOptimizationR_Low;
                RaisePropertyChanged(nameof(CrossBoardOptimizationR));
            }
        }

        /// <summary>
        /// 跨板优化系数_G
        /// 寄存器：9-10	RGB	位域：9[ 1: 0 ] 10【7:0】	缺省值：1000	地址数据类型：UNSIGNED_INT
        /// </summary> 
        private int crossBoardOptimizationG;
        /// <summary>
        /// G channel copy of the split-value logic, with the same register pair (9 and 10) and the
        /// same example: 1000 gives a high part of 3 and a low part of 232.
        /// </summary>
        public int CrossBoardOptimizationG
        {
            get { return crossBoardOptimizationG; }
            set
            {
                if (value == crossBoardOptimizationG) return;
                crossBoardOptimizationG = value;
                CrossBoardOptimizationG_High = value >> 8;
                CrossBoardOptimizationG_Low = value & 0xFF;
                RaisePropertyChanged(nameof(CrossBoardOptimizationG));
            }
        }

        private int crossBoardOptimizationG_High;
        public int CrossBoardOptimizationG_High
        {
            get { return crossBoardOptimizationG_High; }
            set
            {
                if (value == crossBoardOptimizationG_High) return;
                crossBoardOptimizationG_High = value;
                var notifys = new List<UCPropertyNotifyModel> {
                    new UCPropertyNotifyModel {
                        Index = 9, RGBType = RGBType.G, StartBitIndex =1, EndBitIndex = 0, Value =value
                    }
                };
                UCPropertyNotify?.Invoke(notifys);
                crossBoardOptimizationG = (CrossBoardOptimizationG_High << 8) | CrossBoardOptimizationG_Low;
                RaisePropertyChanged(nameof(CrossBoardOptimizationG));
            }
        }

        private int crossBoardOptimizationG_Low;
        public int CrossBoardOptimizationG_Low
        {
            get { return crossBoardOptimizationG_Low; }
            set
            {
                if (value == crossBoardOptimizationG_Low) return;
                crossBoardOptimizationG_Low = value;
                var notifys = new List<UCPropertyNotifyModel> {
                    new UCPropertyNotifyModel {
                        Index = 10, RGBType = RGBType.G, StartBitIndex =7, EndBitIndex = 0, Value =value
                    }
                };
                UCPropertyNotify?.Invoke(notifys);
                crossBoardOptimizationG = (CrossBoardOptimizationG_High << 8) | CrossBoardOptimizationG_Low;
                RaisePropertyChanged(nameof(CrossBoardOptimizationG));
            }
        }

        /// <summary>
        /// 跨板优化系数_B
        /// 寄存器：9-10	RGB	位域：9[ 1: 0 ] 10【7:0】	缺省值：1000	地址数据类型：UNSIGNED_INT
        /// </summary> 
        private int crossBoardOptimizationB;
        /// <summary>
        /// B channel copy of the split-value logic. The order of the high and low assignments
        /// matters in the same way as for R and G.
        /// </summary>
        public int CrossBoardOptimizationB
        {
            get { return crossBoardOptimizationB; }
            set
            {
                if (value == crossBoardOptimizationB) return;
                crossBoardOptimizationB = value;
                CrossBoardOptimizationB_High = value >> 8;
                CrossBoardOptimizationB_Low = value & 0xFF;
                RaisePropertyChanged(nameof(CrossBoardOptimizationB));
            }
        }

        private int crossBoardOptimizationB_High;
        public int CrossBoardOptimizationB_High
        {
            get { return crossBoardOptimizationB_High; }
            set
            {
                if (value == crossBoardOptimizationB_High) return;
                crossBoardOptimizationB_High = value;
                var notifys = new List<UCPropertyNotifyModel> {
                    new UCPropertyNotifyModel {
                        Index = 9, RGBType = RGBType.B, StartBitIndex =1, EndBitIndex = 0, Value =value
                    }
                };
                UCPropertyNotify?.Invoke(notifys);
                crossBoardOptimizationB = (CrossBoardOptimizationB_High << 8) | CrossBoardOptimizationB_Low;
                RaisePropertyChanged(nameof(CrossBoardOptimizationB));
            }
        }

        private int crossBoardOptimizationB_Low;
        public int CrossBoardOptimizationB_Low
        {
            get { return crossBoardOptimizationB_Low; }
            set
            {
                if (value == crossBoardOptimizationB_Low) return;
                crossBoardOptimizationB_Low = value;
                var notifys = new List<UCPropertyNotifyModel> {
                    new UCPropertyNotifyModel {
                        Index = 10, RGBType = RGBType.B, StartBitIndex =7, EndBitIndex = 0, Value =value
                    }
                };
                UCPropertyNotify?.Invoke(notifys);
                crossBoardOptimizationB = (CrossBoardOptimizationB_High << 8) | CrossBoardOptimizationB_Low;
                RaisePropertyChanged(nameof(CrossBoardOptimizationB));
            }
        }

        /*************************第四寄存器区***************************/
        /// <summary>
        /// 消隐档位
        /// 寄存器：18 RGB	位域：[ 2：0 ] 缺省值：3	地址数据类型：UNSIGNED_INT
        /// </summary> 
        private byte eliminateLevelR;
        /// <summary>
        /// Three-bit field at bits 2..0 of register index 18. When this view model handles a load
        /// of register 18, SetUCPropertyValue also copies the values to every ListTransfer view
        /// model.
        /// </summary>
        public byte EliminateLevelR
        {
            get { return eliminateLevelR; }
            set
            {
                if (value == eliminateLevelR)
                    return;
                eliminateLevelR = value;
                var notifys = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel {
                        Index = 18, RGBType = RGBType.R, StartBitIndex = 2, EndBitIndex = 0, Value = (int)value
                    }
                };
                UCPropertyNotify?.Invoke(notifys);
                RaisePropertyChanged(nameof(EliminateLevelR));
            }
        }
        /// <summary>
        /// 消隐档位
        /// 寄存器：18 RGB	位域：[ 2：0 ] 缺省值：3	地址数据类型：UNSIGNED_INT
        /// </summary> 
        private byte eliminateLevelG;
        public byte EliminateLevelG
        {
            get { return eliminateLevelG; }
            set
            {
                if (value == eliminateLevelG)
                    return;
                eliminateLevelG = value;
                var notifys = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel {
                        Index = 18, RGBType = RGBType.G, StartBitIndex = 2, EndBitIndex = 0, Value = (int)value
                    }
                };
                UCPropertyNotify?.Invoke(notifys);
                RaisePropertyChanged(nameof(EliminateLevelG));
            }
        }
        /// <summary>
        /// 消隐档位
        /// 寄存器：18 RGB	位域：[ 2：0 ] 缺省值：3	地址数据类型：UNSIGNED_INT
        /// </summary> 
        private byte eliminateLevelB;
        public byte EliminateLevelB
        {
            get { return eliminateLevelB; }
            set
            {
                if (value == eliminateLevelB)
                    return;
                eliminateLevelB = value;
                var notifys = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel {
                        Index = 18, RGBType = RGBType.B, StartBitIndex = 2, EndBitIndex = 0, Value = (int)value
                    }
                };
                UCPropertyNotify?.Invoke(notifys);
                RaisePropertyChanged(nameof(EliminateLevelB));
            }
        }

        private byte _eletricLevel;
        /// <summary>
        /// Single level selector stored as 1–4. It is written as a six-bit code into bits 5..0 of
        /// register index 22 on the V channel rather than on R, G or B.
        /// </summary>
        public byte EletricLevel
        {
            get => _eletricLevel;
            set
            {
                if (value == _eletricLevel)
                    return;
                _eletricLevel = value;
                // Maps the level to a code: 1 gives 0x1F (31), 3 gives 0x07 (7), 4 gives 0b11 (3),
                // and any other value, including 2, gives 0x0F (15). SetUCPropertyValue reverses
                // this mapping and turns any unrecognised code into level 2.
                var val = (byte)(value == 1 ? 0x1F : (value == 3 ? 0x7 : (value == 4 ? 0b11 : 0xf)));
                var notifys = new List<UCPropertyNotifyModel>
                {
                    new UCPropertyNotifyModel {
                        Index = 22, RGBType = RGBType.V, StartBitIndex = 5, EndBitIndex = 0, Value = (int)val
                    }
                };
                UCPropertyNotify?.Invoke(notifys);
                RaisePropertyChanged(nameof(EletricLevel));
            }
        }

        private bool openCircuitProtectionEnable = false;
        /// <summary>
        /// Unlike the other setters, this one has no equality check, so every assignment sends a
        /// notification and raises PropertyChanged, even when the value is the same. The flag is
        /// written to bit 3 of register index 18 with RGBType.ShortEffect, as 1 when true and 0
        /// when false.
        /// </summary>
        public bool OpenCircuitProtectionEnable
        {
            get => openCircuitProtectionEnable;
            set
            {
                // Also mirrors the value into the shared receiver-card instance's Scanboard02Info,
                // but only when both the instance and that info object exist. Any other view model
                // or command reading IsCommonStarSwipPoint sees the latest assignment.
                if (CommonConstValue.Instance.ReceiverCardInstance != null && CommonConstValue.Instance.ReceiverCardInstance?.Scanboard02Info != null)
                {
                    CommonConstValue.Instance.ReceiverCardInstance.Scanboard02Info.IsCommonStarSwipPoint = value;
                }

                openCircuitProtectionEnable = value;
                var notify = new UCPropertyNotifyModel
                {
                    Index = 18,
                    RGBType = RGBType.ShortEffect,
                    StartBitIndex = 3,
                    EndBitIndex = 3,
                    Value = value ? 1 : 0
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { notify });
                RaisePropertyChanged(nameof(OpenCircuitProtectionEnable));
            }
        }

        private bool _isEnabledStandbyMode = false;
        /// <summary>
        /// The bit is inverted: enabling standby writes 0 to bit 7 of register index 8 and
        /// disabling writes 1. SetUCPropertyValue treats a 0 in that bit as enabled, so reading
        /// back and writing stay consistent.
        /// </summary>
        public bool IsEnabledStandbyMode
        {
            get => _isEnabledStandbyMode;
            set
            {
                if (_isEnabledStandbyMode == value)
                    return;
                _isEnabledStandbyMode = value;
                var notify = new UCPropertyNotifyModel
                {
                    Index = 8,
                    RGBType = RGBType.ShortEffect,
                    StartBitIndex = 7,
                    EndBitIndex = 7,
                    Value = value ? 0 : 1
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { notify });
                RaisePropertyChanged(nameof(IsEnabledStandbyMode));
            }
        }

        private bool _isEnabledDynamicSave = false;
        /// <summary>
        /// Raises PropertyChanged before sending the register notification, which is the reverse of
        /// the other setters. The flag goes to bit 5 of register index 9 as 1 when true.
        /// </summary>
        public bool IsEnabledDynamicSave
        {
            get => _isEnabledDynamicSave;
            set
            {
                if (_isEnabledDynamicSave == value)
                    return;
                _isEnabledDynamicSave = value;
                RaisePropertyChanged(nameof(IsEnabledDynamicSave));
                var notify = new UCPropertyNotifyModel
                {
                    Index = 9,
                    RGBType = RGBType.ShortEffect,
                    StartBitIndex = 5,
                    EndBitIndex = 5,
                    Value = value ? 1 : 0
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { notify });
            }
        }

        /// <summary>
        /// 寄存器：20 RGB	位域：[ 5：0 ] 缺省值：0x20 ~0x3f	地址类型数据类型：UNSIGNED_INT
        /// </summary> 
        private ushort _rCurrentGain;

        /// <summary>
        /// Six-bit current-gain field, bits 5..0 of register index 20, so values 0–63 fit. This
        /// matches the 64 entries of the gain table. The notification is built by Utils.NotifyModel
        /// and sent through the NotifyModels extension instead of an inline list.
        /// </summary>
        public ushort RCurrentGain
        {
            get => _rCurrentGain;
            set
            {
                if (value == _rCurrentGain)
                    return;
                _rCurrentGain = value;
                // Passes register 20, the channel, bits 5..0 and the value. SetGainInfo assigns
                // all three channel gains through these setters, so applying a GainInfo produces
                // one notification for each changed channel.
                this.NotifyModels(Utils.NotifyModel(20, RGBType.R, 5, 0, value));
                RaisePropertyChanged(nameof(RCurrentGain));
            }
        }

        private ushort _gCurrentGain;

        public ushort GCurrentGain
        {
            get => _gCurrentGain;
            set
            {
                if (value == _gCurrentGain)
                    return;
                _gCurrentGain = value;
                this.NotifyModels(Utils.NotifyModel(20, RGBType.G, 5, 0, value));
                RaisePropertyChanged(nameof(GCurrentGain));
            }
        }

        private ushort _bCurrentGain;

        public ushort BCurrentGain
        {
            get => _bCurrentGain;
            set
            {
                if (value == _bCurrentGain)
                    return;
                _bCurrentGain = value;
                this.NotifyModels(Utils.NotifyModel(20, RGBType.B, 5, 0, value));
                RaisePropertyChanged(nameof(BCurrentGain));
            }
        }

        private bool synAdjustEnable =false;
        /// <summary>
        /// Has no register behind it and sends no notification. It only stores the flag, and
        /// GetGainInfo copies it into GainInfo.IsSynAdjust.
        /// </summary>
        public bool SynAdjustEnable
        {
            get { return synAdjustEnable; }
            set
            {
                synAdjustEnable = value;
                RaisePropertyChanged(nameof(SynAdjustEnable));
            }
        }


        #endregion
        #region ---灰度细节---

        /// <summary>
        /// 初始化当前增益档位信息
        /// </summary>
        /// <returns></returns> 
        private CurrentGainStepInfo CreateDefineCurrentGainStepInfo()
        {
            // Builds 64 entries grouped into four runs of 16. Each run starts at double the
            // previous run's start and climbs linearly towards the next run's start, so the
            // register value in each run is one sixteenth of a doubling.
            CurrentGainStepInfo gainStepInfo = new CurrentGainStepInfo();
            gainStepInfo.TotalStep = 64;
            for (int i = 0; i < gainStepInfo.TotalStep; i++)
            {
                RegistorGainMapping mapping = new RegistorGainMapping();
                mapping.RegistorValue = (byte)i;
                if (i >= 0 && i < 16)
                {
                    // Worked values: i = 0 gives 12.5 / 100 = 0.125, i = 15 gives (12.5 + 12.5 ×
                    // 15 / 16) / 100 ≈ 0.2422, i = 16 gives 0.25, i = 32 gives 0.5, i = 48 gives
                    // 1.0 and i = 63 gives (100 + 100 × 15 / 16) / 100 = 1.9375.
                    mapping.CurrentGain = (12.5f + 12.5f * i / 16) / 100;
                }
                else if (i >= 16 && i < 32)
                {
                    mapping.CurrentGain = (25 + 25f * (i - 16) / 16) / 100;
                }
                else if (i >= 32 && i < 48)
                {
                    mapping.CurrentGain = (50 + 50f * (i - 32) / 16) / 100;
                }
                else if (i >= 48 && i < 64)
                {
                    mapping.CurrentGain = (100 + 100f * (i - 48) / 16) / 100;
                }
                // The dictionary key equals the register value, so a six-bit gain read from
                // register 20 can be used as the key directly.
                gainStepInfo.GainStepMapping.Add(i, mapping);
            }
            return gainStepInfo;
        }
        #endregion
        #region 获取返回逻辑档位/寄存器值

        /// <summary>
        /// A null argument is ignored and leaves the earlier GainInfo in place. Otherwise the
        /// instance itself is kept, not a copy, and the gain values are cast to ushort before going
        /// through the current-gain setters.
        /// </summary>
        public void SetGainInfo(GainInfo gainInfo)
        {
            if (null == gainInfo)
                return;
            _gainInfo = gainInfo;
            SynAdjustEnable = _gainInfo.IsSynAdjust;
            RCurrentGain = (ushort)_gainInfo.RGain;
            GCurrentGain = (ushort)_gainInfo.GGain;
            BCurrentGain = (ushort)_gainInfo.BGain;

        }

        /// <summary>
        /// Creates a GainInfo only when none has been set yet. It then overwrites the sync flag and
        /// all three gains from the current properties and returns the same instance each time, so
        /// every caller holds one shared object.
        /// </summary>
        public GainInfo GetGainInfo()
        {
            if (null == _gainInfo)
            {
                _gainInfo = new GainInfo();
            }
            _gainInfo.IsSynAdjust = SynAdjustEnable;
            _gainInfo.RGain = RCurrentGain;
            _gainInfo.GGain = GCurrentGain;
            _gainInfo.BGain = BCurrentGain;
            return _gainInfo;
        }

        /// <summary>
        /// Shared between SetGainInfo and GetGainInfo. Whatever a caller passes in is later written
        /// back into and returned by GetGainInfo.
        /// </summary>
        private GainInfo _gainInfo = null;
        
        #endregion

        #region 按键事件

        /// <summary>
        /// 批量操作进入换面器来设置寄存器的时候需要使用
        /// </summary>
        public List<RegisterModel> ListTransfer { get; set; }

        private RelayCommand _btnSettingConfig;

        /// <summary>
        /// Created lazily on first access and reused afterwards. Executing it calls OnSetConfig,
        /// which does nothing unless the connection-mode check passes.
        /// </summary>
        public RelayCommand BtnSettingConfig
        {
            get
            {
                if (_btnSettingConfig == null)
                {
                    _btnSettingConfig = new RelayCommand(() => OnSetConfig());
                }
                return _btnSettingConfig;
            }
        }

        private RelayCommand _checkSettingConfig;
        /// <summary>
        /// Lazily created through the null-coalescing assignment, so every access after the first
        /// returns the same command. It runs CheckBox_Click.
        /// </summary>
        public RelayCommand CheckSettingConfig
        {
            get
            {
                return _checkSettingConfig ?? (_checkSettingConfig = new RelayCommand(() =>
                {
                    this.CheckBox_Click();
                }));
            }
        }

        private RelayCommand _btnSettingDefault;
        /// <summary>
        /// The lambda reads _registerList when the command runs, not when the command is created. A
        /// list supplied later through SetAllRegisterToNormalMode is therefore the one that gets
        /// reset.
        /// </summary>
        public RelayCommand BtnSettingDefault
        {
            get
            {
                if (_btnSettingDefault == null)
                {
                    _btnSettingDefault = new RelayCommand(() => OnSetConfigDefault(_registerList));
                }
                return _btnSettingDefault;
            }
        }
        /// <summary>
        /// 读取默认数据值
        /// </summary>
        /// <param name="registers"></param>
        private void OnSetConfigDefault(List<Register> registers)
        {
            // An empty or missing list ends the call before any dialog appears. The list is edited
            // in place, so the caller's register objects are the ones that receive the defaults.
            if (registers == null || registers.Count == 0)
                return;
            // Uses the driver chip type of the first module only and loads the matching
            // fourth-generation receiver-card description. When no description is found, the
            // method returns silently.
            var chipType = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
            var iReceiverCard = FourthChipLoader.GetFourthGenerationReceiverCard(ModuleChipTypeHelpher.Parse(chipType));
            if (iReceiverCard == null)
            {
                return;
            }
            // The user must confirm with Yes. Any other answer leaves every register unchanged.
            if (!MessageBox.Show(ModeBase.GetLangStrEx("是否恢复默认值？", "chip_IsResetDefaultValue"), System.Windows.MessageBoxButton.YesNo))
            {
                return;
            }
            //本次读取到的参数                
            var defRegRGBs = iReceiverCard.ConstData.ChipRegisterGroups;
            // Copies only as many groups as both lists have. For example, with 32 registers and 30
            // default groups, registers 30 and 31 keep their current words until SynScanToRegilist
            // runs.
            var minCount = Math.Min(defRegRGBs.Count(), registers.Count);
            for (var i = 0; i < minCount; i++)
            {
                registers[i].R = defRegRGBs[i].Red;
                registers[i].G = defRegRGBs[i].Green;
                registers[i].B = defRegRGBs[i].Blue;
                // The V word takes the VRed value of the default group. No separate green or blue
                // V value is read.
                registers[i].V = defRegRGBs[i].VRed;
            }

            // The global fields are synchronised before the UI is refreshed. Otherwise
            // SetUCPropertyValue would briefly show the raw defaults for registers that
            // SynScanToRegilist then overwrites.
            SynScanToRegilist(registers);
            foreach (var item in registers)
            {
                this.SetUCPropertyValue(item);
            }
            MessageBox.Show(ModeBase.GetLangStrEx("恢复默认值成功!", "Chip_RestoreDefaultSuccess"));
        }

        /// <summary>
        /// 同步一些全局的参数
        /// </summary>
        private static void SynScanToRegilist(System.Collections.Generic.List<Register> registers)
        {
            // Returns unchanged when the list holds fewer than 10 registers or when the receiver
            // card or its cabinet construction info is missing.
            if (registers == null || registers.Count < 10 || CommonConstValue.Instance.ReceiverCardInstance == null
                || CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo == null)
            {
                return;
            }
            var scanType = (int)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            // Writes the scan type minus one into bits 5..0 of register 0 on all three channels.
            // For example, a scan type of 32 stores 31 (0x1F), and the mask keeps the result
            // within six bits.
            registers[0].R = registers[0].R.SetBitsValue(5, 0, (ushort)((scanType - 1) & 0x3F));
            registers[0].G = registers[0].G.SetBitsValue(5, 0, (ushort)((scanType - 1) & 0x3F));
            registers[0].B = registers[0].B.SetBitsValue(5, 0, (ushort)((scanType - 1) & 0x3F));

            uint data;
            // Each block after this reads a bit field from the red word of the receiver card's
            // current register group and copies it into the same bits of R, G and B. The live
            // value always comes from the red channel.
            data = CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[1].Red.GetBitsValue(7, 6);
            registers[1].R = registers[1].R.SetBitsValue(7, 6, data);
            registers[1].G = registers[1].G.SetBitsValue(7, 6, data);
            registers[1].B = registers[1].B.SetBitsValue(7, 6, data);

            data = CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[30].Red.GetBitsValue(7, 6);
            registers[30].R = registers[30].R.SetBitsValue(7, 6, data);
            registers[30].G = registers[30].G.SetBitsValue(7, 6, data);
            registers[30].B = registers[30].B.SetBitsValue(7, 6, data);

            data = CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[31].Red.GetBitsValue(2, 0);
            registers[31].R = registers[31].R.SetBitsValue(2, 0, data);
            registers[31].G = registers[31].G.SetBitsValue(2, 0, data);
            registers[31].B = registers[31].B.SetBitsValue(2, 0, data);

            //刷新检测
            data = CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[17].Red.GetBitsValue(3, 3);
            // Register 17 is patched twice, first bit 3 and then bit 4. Each copy rereads its own
            // bit, so the second write does not disturb the first.
            registers[17].R = registers[17].R.SetBitsValue(3, 3, data);
            registers[17].G = registers[17].G.SetBitsValue(3, 3, data);
            registers[17].B = registers[17].B.SetBitsValue(3, 3, data);

            // Second single bit of register 17, taken separately from the same live red word.
            data = CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[17].Red.GetBitsValue(4, 4);
            registers[17].R = registers[17].R.SetBitsValue(4, 4, data);
            registers[17].G = registers[17].G.SetBitsValue(4, 4, data);
            registers[17].B = registers[17].B.SetBitsValue(4, 4, data);

            // Register 28 takes all eight bits, bits 7..0, so its low byte on every channel
            // becomes a copy of the live red low byte.
            data = CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[28].Red.GetBitsValue(7, 0);
            registers[28].R = registers[28].R.SetBitsValue(7, 0, data);
            registers[28].G = registers[28].G.SetBitsValue(7, 0, data);
            registers[28].B = registers[28].B.SetBitsValue(7, 0, data);

            data = CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[5].Red.GetBitsValue(7, 5);
            registers[5].R = registers[5].R.SetBitsValue(7, 5, data);
            registers[5].G = registers[5].G.SetBitsValue(7, 5, data);
            registers[5].B = registers[5].B.SetBitsValue(7, 5, data);
        }
        /// <summary>
        /// Only sends when the selected connection mode's enum value is at most SerialPort. Higher
        /// enum values return without any feedback.
        /// </summary>
        private void OnSetConfig()
        {
            // The comparison relies on the numeric order of EquipmentConnectionMode values, not on
            // a list of allowed modes.
            if (Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode > EquipmentConnectionMode.SerialPort)
            {
                return;
            }
            SendRemoveBadPointsDataV3();
        }
        /// <summary>
        /// Guarded by the same connection-mode comparison as OnSetConfig and then sends the
        /// open-circuit protection packets.
        /// </summary>
        private void CheckBox_Click()
        {
            if (Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode > EquipmentConnectionMode.SerialPort)
            {
                return;
            }
            SendRemoveCheckBadPointsDataV3();
        }

        //开路保护去闪点
        private void SendRemoveCheckBadPointsDataV3()
        {
            // Returns quietly when no scan-board accessor exists. The receiver card instance is
            // not checked here.
            if (SendScanBoardParameters.Instance.Accessor == null)
            {
                return;
            }
            //清之前所有寄存器中开路保护位
            //再根据当前界面所配置开路保护的值写入所有寄存器
            var chipList = CommonConstValue.Instance.ReceiverCardInstance.ChipList;
            // For every chip, each register group is packed and written to its own scan-board
            // address. The results of these writes are not checked. Only the later six-packet loop
            // stops on failure.
            foreach (IChipCommon chip in chipList)
            {
                // An array of register lists with one slot per register group of the chip. Each
                // slot refers to that group's existing Registers list.
                var registerList = new List<Register>[chip.Register.Count];
                for (int i = 0; i < chip.Register.Count; i++)
                {
                    registerList[i] = chip.Register[i].Registers;
                    // Each group's packed bytes go to 0x37000400 plus 0x2000 times the group
                    // position. For example, group 2 is written to 0x37004400.
                    var data = ChipRegisterHelper.GetSpecialGroupBytes(registerList[i]);
                    //按第3代协议组包发送
                    SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
                    {
                        ScanboardAddr = 0x37000400u + (uint)(i * 0x2000),
                        DataThree = data
                    });
                }
            }
            // Six fixed six-byte packets. Only the last byte varies, set to 8 when open-circuit
            // protection is enabled and to 0 otherwise. All six go to the same scan-board address.
            byte[][] dataList = new[]
            {
                new byte[]{0x90, 0x0, 0x0, 0x1B, 0xf7, OpenCircuitProtectionEnable ? (byte)8 : (byte)0},
                new byte[]{0x92, 0x0, 0x0, 0x1B, 0xf7, OpenCircuitProtectionEnable ? (byte)8 : (byte)0},
                new byte[]{0x94, 0x0, 0x0, 0x1B, 0xf7, OpenCircuitProtectionEnable ? (byte)8 : (byte)0},
                new byte[]{0x10, 0xF, 0x20, 0x37, 0xf7, OpenCircuitProtectionEnable ? (byte)8 : (byte)0},
                new byte[]{0x12, 0xF, 0x20, 0x37, 0xf7, OpenCircuitProtectionEnable ? (byte)8 : (byte)0},
                new byte[]{0x14, 0xF, 0x20, 0x37, 0xf7, OpenCircuitProtectionEnable ? (byte)8 : (byte)0},
            };

            // Packets are sent in array order. The first failure ends the method, so later packets
            // and the final one-byte write are skipped.
            foreach (var item in dataList)
            {
                var result = SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
                {
                    ScanboardAddr = 0x010000B5u,
                    DataThree = item
                });
                // On failure, a wait window shows the send-failure text. Thread.Sleep(1000) then
                // blocks the calling thread for one second before the window closes.
                if (result != PackageResult.Success)
                {
                    Nova.Base.SplashToWPF.Splasher.Status = ModeBase.GetLangStrEx("发送失败，请检查设备连接状态！", "Device_SendFialPleaseLink");
                    Nova.Base.SplashToWPF.Splasher.Show(typeof(Nova.Base.SplashToWPF.WaitWindow));
                    Thread.Sleep(1000);
                    Nova.Base.SplashToWPF.Splasher.Close();
                    return;
                }

            }
            //开路保护默认全部通道去闪点
            SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3()
            {
                ScanboardAddr = 0x020001A9u,
                DataThree = new byte[] { (byte)(OpenCircuitProtectionEnable ? 0x55 : 0x54) },
            });
        }

        /// <summary>
        /// Sends two packets in order: the 48-byte sequence from GetRemoveBadRegsBytes and then a
        /// single 0x02 byte to a second address. A failure on the first packet shows an error and
        /// skips the second.
        /// </summary>
        private void SendRemoveBadPointsDataV3()
        {
            //根据当前界面所配置开路保护的值写入所有寄存器

            var chipList = CommonConstValue.Instance.ReceiverCardInstance.ChipList;
            // The payload depends on _registerList entries 18 and 22, so the list must have been
            // supplied with at least 23 entries.
            var data = GetRemoveBadRegsBytes();
            var list = new List<PackageRequestV3>()
            {
                //按第3代协议组包发送
                 new PackageRequestV3()
                {
                    ScanboardAddr = 0x37204C00u, DataThree = data,SleepTime=50
                },
                new PackageRequestV3()
                {
                     ScanboardAddr = 0x0100009Eu, DataThree = new byte[]{0x02 }
                }
            };

            // Only when both sends return Success does the success message appear. Exactly one
            // message box is shown per run.
            foreach (var item in list)
            {
                var result = SendScanBoardParameters.Instance.Accessor.SendData(item);
                if (result != PackageResult.Success)
                {
                    MessageBox.ShowError(ModeBase.GetLangStrEx("去除坏点失败", "Chip_RemoveFail"));
                    return;
                }

            }
            MessageBox.ShowSuccess(ModeBase.GetLangStrEx("去除坏点成功", "Chip_RemoveSuccess"));
        }

        //开路保护去闪点
        private void SendRemoveCheckBadPointsDataV4()
        {
            // Both the singleton and its accessor are checked here, unlike the third-generation
            // path, and the send result is ignored.
            if (SendScanBoardParameters.Instance == null || SendScanBoardParameters.Instance.Accessor == null)
            {
                return;
            }
            
            // Sends the eight packed bytes of register position 18 as a fourth-generation request
            // with tag 0x1C and offset 152.
            SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV4()
            {
                DataFour = GetMySpecialGroupBytes(18),
                TagAddr = 0x1C,
                Offset = 152
            });           
        }

        /// <summary>
        /// Single fourth-generation write of 0x01 to tag 0x96 with offset -1. Success or failure is
        /// reported in a message box.
        /// </summary>
        private void SendRemoveBadPointsDataV4()
        {
            if (SendScanBoardParameters.Instance == null || SendScanBoardParameters.Instance.Accessor == null)
            {
                return;
            }
            var result = SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV4()
            {
                DataFour = new byte[] { 0x01 },
                TagAddr = 0x96,
                Offset = -1
            });
            // The two checks exclude each other, so exactly one message box appears.
            if (result == PackageResult.Success)
            {
                MessageBox.ShowSuccess(ModeBase.GetLangStrEx("去除坏点成功", "Chip_RemoveSuccess"));
            }
            if (result != PackageResult.Success)
            {
                MessageBox.ShowError(ModeBase.GetLangStrEx("去除坏点失败", "Chip_RemoveFail"));
                return;
            }
        }

        /// <summary>
        /// Packs one register as eight bytes, low byte first, in R, G, B, V order. For example, R =
        /// 0x0123 gives bytes[0] = 0x23 and bytes[1] = 0x01. _registerList must be set and must
        /// have an element at this index.
        /// </summary>
        private byte[] GetMySpecialGroupBytes(int index)
        {
            byte[] bytes = new byte[RGBCODE_LEN * 2];
            bytes[0] = (byte)_registerList[index].R;
            bytes[1] = (byte)((_registerList[index].R >> 8));
            bytes[2] = (byte)_registerList[index].G;
            bytes[3] = (byte)((_registerList[index].G >> 8));
            bytes[4] = (byte)_registerList[index].B;
            bytes[5] = (byte)((_registerList[index].B >> 8));
            bytes[6] = (byte)_registerList[index].V;
            bytes[7] = (byte)((_registerList[index].V >> 8));

            return bytes;
        }

        private  byte[] GetRemoveBadRegsBytes()
        {
            // Forty-eight bytes made of six eight-byte blocks at offsets 0, 8, 16, 24, 32 and 40.
            // In each block only the R, G and B byte pairs are filled, and bytes 6 and 7 of every
            // block stay zero.
            byte[] bytes = new byte[RGBCODE_LEN * 12];
            //寄存器1，配置地址模式
            bytes[0] = 0xaa;
            bytes[1] = 0x00;
            bytes[2] = 0xaa;
            bytes[3] = 0x00;
            bytes[4] = 0xaa;
            bytes[5] = 0x00;
            //寄存器2，写入单次刷新信号
            bytes[8] = 0xaa;
            bytes[9] = 0x01;
            bytes[10] = 0xaa;
            bytes[11] = 0x01;
            bytes[12] = 0xaa;
            bytes[13] = 0x01;
            //寄存器10
            var value = (byte)_registerList[22].V.GetBitsValue( 5, 0);
            // The low byte of each pair takes the six-bit V field of register 22, the code
            // EletricLevel writes. With level 3 it is 0x07, and the high byte is fixed at 0x16.
            bytes[16] = value;
            bytes[17] = 0x16;
            bytes[18] = value;
            bytes[19] = 0x16;
            bytes[20] = value;
            bytes[21] = 0x16;
            //寄存器4，逐个通道测试是否去闪，开启去闪      
          var myDate=  GetMySpecialGroupBytes(18);
            // Keeps bits 2..0 of register 18's low byte and forces bit 3 on. For example, a low
            // byte of 0xF5 becomes (0x5 | 0x8) = 0x0D, and the high byte is copied unchanged.
            bytes[24] = (byte)((myDate[0] & 0x7) | (1 << 3));
            bytes[25] = myDate[1];
            bytes[26] = (byte)((myDate[2] & 0x7) | (1 << 3));
            bytes[27] = myDate[3];
            bytes[28] = (byte)((myDate[4] & 0x7) | (1 << 3));
            bytes[29] = myDate[5];
            //寄存器1，配置数据模式
            bytes[32] = 0x55;
            bytes[33] = 0x00;
            bytes[34] = 0x55;
            bytes[35] = 0x00;
            bytes[36] = 0x55;
            bytes[37] = 0x00;
            //寄存器2，写入单次刷新信号
            bytes[40] = 0x55;
            bytes[41] = 0x01;
            bytes[42] = 0x55;
            bytes[43] = 0x01;
            bytes[44] = 0x55;
            bytes[45] = 0x01;

            // The result depends on the stored register list at the time of the call, so a change
            // made through the setters reaches it only if the owner has updated those Register
            // objects.
            return bytes;
        }

        #endregion
        #region 设置值到UI
        /// <summary>
        /// Makes Dispose(bool) act only on its first call. Repeated Dispose calls or a later
        /// finalizer run do nothing.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// 根据下位机返回数据还原UI界面参数
        /// </summary>
        /// <param name="register"></param>
        public void SetUCPropertyValue(Register register)
        {
            // Nothing happens until SetAllRegisterToNormalMode has stored a list, even if the
            // register passed in is valid.
            if (_registerList == null || register == null)
            {
                return;
            }

            if (register.Index < 1)
                return;

            // Register.Index is one-based and the switch uses zero-based positions. For example,
            // Index 19 becomes 18 and fills the register-18 properties. An Index of 0 or less was
            // already rejected above.
            var tempIndex = register.Index - 1;

            // Positions with no case are ignored, and setters whose value is unchanged send
            // nothing. A full reload therefore sends notifications only for fields that differ
            // from the current state.
            switch (tempIndex)
            {
                case 5:
                    this.CouplingOptimizeModeR = (byte)register.R.GetBitsValue(1, 0);
                    this.CouplingOptimizeModeG = (byte)register.G.GetBitsValue(1, 0);
                    this.CouplingOptimizeModeB = (byte)register.B.GetBitsValue(1, 0);
                    break;
                case 8:
                    // A 0 in bit 7 of the R word means standby is enabled, mirroring the inverted
                    // write in IsEnabledStandbyMode.
                    this.IsEnabledStandbyMode = (byte)(register.R.GetBitsValue(7, 7)) == 0;
                    break;
                case 9:
                    // High parts are set here from position 9 and low parts from position 10.
                    // Loading in list order therefore finishes with the low part, and the combined
                    // value is correct after both halves have been processed.
                    this.CrossBoardOptimizationR_High = (int)register.R.GetBitsValue(1, 0);
                    this.CrossBoardOptimizationG_High = (int)register.G.GetBitsValue(1, 0);
                    this.CrossBoardOptimizationB_High = (int)register.B.GetBitsValue(1, 0);
                    this.LowGrayBlanceR = (byte)register.R.GetBitsValue(3, 2);
                    this.LowGrayBlanceG = (byte)register.G.GetBitsValue(3, 2);
                    this.LowGrayBlanceB = (byte)register.B.GetBitsValue(3, 2);
                    // The dynamic-save flag is read from the R channel only and is true when bit 5
                    // is 1.
                    this.IsEnabledDynamicSave = (byte)(register.R.GetBitsValue(5, 5)) == 1;
                    break;
                case 10:
                    this.CrossBoardOptimizationR_Low = (int)register.R.GetBitsValue(7, 0);
                    this.CrossBoardOptimizationG_Low = (int)register.G.GetBitsValue(7, 0);
                    this.CrossBoardOptimizationB_Low = (int)register.B.GetBitsValue(7, 0);
                    break;
                case 13:
                    this.RefreshFanCheck3R = (byte)register.R.GetBitsValue(7, 6);
                    this.RefreshFanCheck3G = (byte)register.G.GetBitsValue(7, 6);
                    this.RefreshFanCheck3B = (byte)register.B.GetBitsValue(7, 6);
                    break;
                case 18:
                    this.EliminateLevelR = (byte)register.R.GetBitsValue(2, 0);
                    this.EliminateLevelG = (byte)register.G.GetBitsValue(2, 0);
                    this.EliminateLevelB = (byte)register.B.GetBitsValue(2, 0);
                    // Copies the three elimination levels to every view model in ListTransfer, so
                    // batch editing keeps them equal. Each copy runs its own setter and sends
                    // through its own callback.
                    if (ListTransfer != null)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            var tempUc = ListTransfer[i].UC_Resister;
                            // Each transferred control's DataContext is cast directly to this view
                            // model type, so a control bound to anything else throws
                            // InvalidCastException.
                            var tempExtendViewModel = (UC_SM16380SH_ND_ExtendViewModel)tempUc.DataContext;
                            tempExtendViewModel.EliminateLevelR = this.EliminateLevelR;
                            tempExtendViewModel.EliminateLevelG = this.EliminateLevelG;
                            tempExtendViewModel.EliminateLevelB = this.EliminateLevelB;
                        }
                    }
                    // Read from bit 3 of the R word. Because this setter has no equality check,
                    // every load sends the flag notification again and updates the shared
                    // Scanboard02Info, both here and in each transferred view model.
                    this.OpenCircuitProtectionEnable = (byte)register.R.GetBitsValue(3, 3) == 1;
                    if (ListTransfer != null)
                    {
                        for (int i = 0; i < ListTransfer.Count; i++)
                        {
                            var tempUc = ListTransfer[i].UC_Resister;
                            var tempExtendViewModel = (UC_SM16380SH_ND_ExtendViewModel)tempUc.DataContext;
                            tempExtendViewModel.OpenCircuitProtectionEnable = this.OpenCircuitProtectionEnable;
                        }
                    }
                    this.LowGrayCompensation1R = (byte)register.R.GetBitsValue(7, 4);
                    this.LowGrayCompensation1G = (byte)register.G.GetBitsValue(7, 4);
                    this.LowGrayCompensation1B = (byte)register.B.GetBitsValue(7, 4);
                    break;
                case 19:
                    this.LowGrayCompensation2R = (byte)register.R.GetBitsValue(6, 4);
                    this.LowGrayCompensation2G = (byte)register.G.GetBitsValue(6, 4);
                    this.LowGrayCompensation2B = (byte)register.B.GetBitsValue(6, 4);
                    break;
                case 20:
                    this.RCurrentGain = (ushort)register.R.GetBitsValue(5, 0);
                    this.GCurrentGain = (ushort)register.G.GetBitsValue(5, 0);
                    this.BCurrentGain = (ushort)register.B.GetBitsValue(5, 0);
                    break;
                case 22:
                    this.EliminateCharactersGhostLevelR = (byte)register.R.GetBitsValue(1, 0);
                    this.EliminateCharactersGhostLevelG = (byte)register.G.GetBitsValue(1, 0);
                    this.EliminateCharactersGhostLevelB = (byte)register.B.GetBitsValue(1, 0);
                    // Reverses the EletricLevel encoding: 31 gives 1, 7 gives 3 and 3 gives 4.
                    // Every level chosen here is also written to each ListTransfer view model.
                    switch ((byte)register.V.GetBitsValue(5, 0))
                    {
                        case 31:
                            this.EletricLevel = 1;
                            if (ListTransfer != null)
                            {
                                for (int i = 0; i < ListTransfer.Count; i++)
                                {
                                    var tempUc = ListTransfer[i].UC_Resister;
                                    var tempExtendViewModel = (UC_SM16380SH_ND_ExtendViewModel)tempUc.DataContext;
                                    tempExtendViewModel.EletricLevel = 1;
                                }
                            }
                            break;
                        case 7:
                            this.EletricLevel = 3;
                            if (ListTransfer != null)
                            {
                                for (int i = 0; i < ListTransfer.Count; i++)
                                {
                                    var tempUc = ListTransfer[i].UC_Resister;
                                    var tempExtendViewModel = (UC_SM16380SH_ND_ExtendViewModel)tempUc.DataContext;
                                    tempExtendViewModel.EletricLevel = 3;
                                }
                            }
                            break;
                        case 3:
                            this.EletricLevel = 4;
                            if (ListTransfer != null)
                            {
                                for (int i = 0; i < ListTransfer.Count; i++)
                                {
                                    var tempUc = ListTransfer[i].UC_Resister;
                                    var tempExtendViewModel = (UC_SM16380SH_ND_ExtendViewModel)tempUc.DataContext;
                                    tempExtendViewModel.EletricLevel = 4;
                                }
                            }
                            break;
                        // Any other code, including the 15 that level 2 writes, maps to level 2.
                        default:
                            this.EletricLevel = 2;
                            if (ListTransfer != null)
                            {
                                for (int i = 0; i < ListTransfer.Count; i++)
                                {
                                    var tempUc = ListTransfer[i].UC_Resister;
                                    var tempExtendViewModel = (UC_SM16380SH_ND_ExtendViewModel)tempUc.DataContext;
                                    tempExtendViewModel.EletricLevel = 2;
                                }
                            }
                            break;
                    }
                    break;
                case 23:
                    this.BlankingLevR = (byte)register.R.GetBitsValue(2, 0);
                    this.BlankingLevG = (byte)register.G.GetBitsValue(2, 0);
                    this.BlankingLevB = (byte)register.B.GetBitsValue(2, 0);
                    break;
                case 24:
                    this.FirstLineDarkCompensationGradeR = (byte)register.R.GetBitsValue(2, 0);
                    this.FirstLineDarkCompensationGradeG = (byte)register.G.GetBitsValue(2, 0);
                    this.FirstLineDarkCompensationGradeB = (byte)register.B.GetBitsValue(2, 0);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// A null or empty list returns before replacing _registerList, so an earlier list stays
        /// active.
        /// </summary>
        public void SetAllRegisterToNormalMode(List<Register> registers)
        {
            if (!(registers?.Count > 0))
            {
                return;
            }
            // The reference must be stored before the loop, because SetUCPropertyValue does
            // nothing while _registerList is null.
            _registerList = registers;                      
            foreach (var item in registers)
            {
                SetUCPropertyValue(item);
            }
        }
        #endregion
        #region 资源释放
        public void UpdateDataFromRecvcard()
        {
        }

        /// <summary>
        /// Standard dispose pattern with nothing to release. Both paths only set disposedValue.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    //释放托管状态(托管对象)
                }

                disposedValue = true;
            }
        }

        // “~UC_SM16380SH_ND_ExtendViewModel()”只有在“Dispose(bool disposing)”中具有用于释放未托管资源的代码时才替代终结器
        ~UC_SM16380SH_ND_ExtendViewModel()
        {
            //不更改此代码。请在“Dispose(bool disposing)”中放置清理代码
            Dispose(false);
        }

        /// <summary>
        /// Suppressing finalization after Dispose(true) stops the finalizer from running
        /// Dispose(false) later.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Drops the register list, the batch list and the notification callback. Setters called
        /// afterwards still update fields and bindings, but their register edits no longer reach
        /// any owner.
        /// </summary>
        public void ClearReferences()
        {
            _registerList = null;
            ListTransfer = null;
            UCPropertyNotify = null;
        }

        /// <summary>
        /// Explicit interface implementation that builds a new 64-step table on each call.
        /// </summary>
        CurrentGainStepInfo IChipCurrentGain.CreateDefineCurrentGainStepInfo()
        {
            return CreateDefineCurrentGainStepInfo();
        }

        /// <summary>
        /// 获取当前的增益步级信息
        /// </summary>
        /// <returns></returns>
        public CurrentGainStepInfo GetGainStepInfo()
        {
            // Returns a new table instead of the GainStepInfo instance, so changes made to that
            // property's object are not reflected here.
            return CreateDefineCurrentGainStepInfo();
        }

        /// <summary>
        /// Returns a new DefaultGain with level 124 on each of the three channels every time it is
        /// called.
        /// </summary>
        public DefaultGain GetDefaultGain()
        {
            return new DefaultGain()
            {
                RLevel = 124,
                GLevel = 124,
                BLevel = 124
            };
        }
        #endregion
    }
}
