/*
 * Backs the extended-properties panel for an SM16519S-type LED driver chip. Each bindable property
 * mirrors one bit field of a numbered register group, on the R, G or B channel or on the shared
 * Other/V field. Setters store the value, report the change as UCPropertyNotifyModel entries
 * through the UCPropertyNotify callback and raise PropertyChanged; a few also write the shared
 * receiver-card data directly. SetAllRegisterToNormalMode keeps RegisterList and passes every
 * register to SetUCPropertyValue, which decodes bit fields back into the properties and copies
 * some shared settings into the view models in ListTransfer. Separate commands send bad-point
 * enable packets to the scan board, start bad-point calculation and restore chip defaults while
 * keeping selected bits.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using LangStrResource;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ChipCommonData;
using Nova.PDLayer.Plugins.ChipCommon;
using ProtocalLibComomon;
using ThirdGenProtocolLib;
using Controls.MessageBox;

namespace Chip_SM16519S_Pro.ExtendProperties
{
    using Nova.Base.SplashToWPF;
    using Common.Log;

    ///  <summary>
    ///  UC_SM16519S_Extend.xaml 的交互逻辑
    ///  </summary>
    public class UC_SM16519S_ExtendViewModel : ViewModelBase, ChipCommon.Interfaces.IUCPropertyNotify,
        ChipCommon.Interfaces.IChipCurrentGain
    {


        #region //寄存器信息列表

        /// <summary>
        ///     列车获取的寄存器集合
        /// </summary>
        public List<ChipCommon.Model.RegisterModel> ListTransfer { get; set; }

        /// <summary>
        ///     属性改变通知（左右同步）成员
        /// </summary>
        public Action<List<ChipCommon.Interfaces.UCPropertyNotifyModel>> UCPropertyNotify { get; set; }

        /// <summary>
        ///     接收卡寄存器集合
        /// </summary>
        readonly Nova.DMLayer.Object.ScanBoard.ReceiverCardConstData _recieverConstData =
            Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance.ConstData;

        /// <summary>
        /// The receiver-card object itself, while _recieverConstData above points at its ConstData
        /// for direct bit edits. The FirstDarkCompensationTime setters and OnBtnDefaultParamCmd
        /// pass this object to WriteReceiverRegister, so their changes reach the receiver card
        /// without waiting for the notification callback.
        /// </summary>
        readonly Nova.DMLayer.Object.ScanBoard.ReceiverCard _receiverCard =
            Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance;

        /// <summary>
        ///     后端寄存器界面显示寄存器集合
        /// </summary>
        public List<ChipCommon.Model.Register> RegisterList { get; set; }

        #endregion

        #region 私有变量

        /// <summary>
        /// One helper per view model. Only BtnBadPointRemoveCommond uses it, and each run of that
        /// command passes it ChipHelper.GetBadPoint().
        /// </summary>
        readonly Nova.PDLayer.Plugins.ChipCommon.Helper.GetBadPointHelper _getBadPointHelper =
            new Nova.PDLayer.Plugins.ChipCommon.Helper.GetBadPointHelper();

        /// <summary>
        ///     发送的数据集合
        /// </summary>
        List<IPackage> listPackage = null;

        /// <summary>
        ///     增益信息
        /// </summary>
        private Nova.DMLayer.Object.XxController.GainInfo _gainInfo;

        /// <summary>
        ///     电流增益步进信息
        /// </summary>
        private CurrentGainStepInfo _gainStepInfo;

        /// <summary>
        ///     恢复默认参数命令
        /// </summary>
        private RelayCommand<string> _btnDefaultParamCmd;


        #endregion

        #region //画面级修改寄存器属性值（增益调节）
        /// <summary>
        /// The bad-point gains for R, G and B start at 0x20 (32). They are sent to the V field of
        /// groups 3, 4 and 5 at bits 5-0, a six-bit field that holds 0 to 63. SetUCPropertyValue
        /// overwrites these starting values when it decodes groups 3 to 5.
        /// </summary>
        private ushort _rRemoveBadPointGain = 0x20;
        private ushort _gRemoveBadPointGain = 0x20;
        private ushort _bRemoveBadPointGain = 0x20;

        #endregion

        #region //画面级修改寄存器属性值（其他设置）

        /// <summary>
        ///     R系数亮色调整开关
        /// </summary>
        private byte _rlowpointgood;

        /// <summary>
        ///     G系数亮色调整开关
        /// </summary>
        private byte _glowpointgood;

        /// <summary>
        ///     B系数亮色调整开关
        /// </summary>
        private byte _blowpointgood;

        /// <summary>
        ///     R低边消隐级数2使能
        /// </summary>
        private bool _rblank2En;

        /// <summary>
        ///     G低边消隐级数2使能
        /// </summary>
        private bool _gblank2En;

        /// <summary>
        ///     B低边消隐级数2使能
        /// </summary>
        private bool _bblank2En;

        /// <summary>
        ///     R低边消隐级数2
        /// </summary>
        private byte _rblank2;

        /// <summary>
        ///     G低边消隐级数2
        /// </summary>
        private byte _gblank2;

        /// <summary>
        ///     B低边消隐级数2
        /// </summary>
        private byte _bblank2;

        /// <summary>
        ///     R消鬼影1等级
        /// </summary>
        private byte _rEliminateGhostLevel1;

        /// <summary>
        ///     G消鬼影1等级
        /// </summary>
        private byte _gEliminateGhostLevel1;

        /// <summary>
        ///     B消鬼影1等级
        /// </summary>
        private byte _bEliminateGhostLevel1;

        /// <summary>
        ///     R消除汉字鬼影等级
        /// </summary>
        private byte _rEliminateCharactersGhostLevel;

        /// <summary>
        ///     G消除汉字鬼影等级
        /// </summary>
        private byte _gEliminateCharactersGhostLevel;

        /// <summary>
        ///     B消除汉字鬼影等级
        /// </summary>
        private byte _bEliminateCharactersGhostLevel;

        /// <summary>
        ///     R首次亮不行补偿级数
        /// </summary>
        private byte _rFirstDarkCompensationLevel;

        /// <summary>
        ///     G首次亮不行补偿级数
        /// </summary>
        private byte _gFirstDarkCompensationLevel;

        /// <summary>
        ///     B首次亮不行补偿级数
        /// </summary>
        private byte _bFirstDarkCompensationLevel;

        /// <summary>
        ///     R首次变灰阶亮灭不行补偿时间
        /// </summary>
        private byte _rFirstDarkCompensationTime;

        /// <summary>
        ///     G首次变灰阶亮灭不行补偿时间
        /// </summary>
        private byte _gFirstDarkCompensationTime;

        /// <summary>
        ///     B首次变灰阶亮灭不行补偿时间
        /// </summary>
        private byte _bFirstDarkCompensationTime;

        /// <summary>
        ///     R低灰度亮暗线改善
        /// </summary>
        private byte _rLowGrayUniformity;

        /// <summary>
        ///     G低灰度亮暗线改善
        /// </summary>
        private byte _gLowGrayUniformity;

        /// <summary>
        ///     B低灰度亮暗线改善
        /// </summary>
        private byte _bLowGrayUniformity;

        /// <summary>
        ///     R低灰度补偿1
        /// </summary>
        private byte _rLowGrayCompensation1;

        /// <summary>
        ///     G低灰度补偿1
        /// </summary>
        private byte _gLowGrayCompensation1;

        /// <summary>
        ///     B低灰度补偿1
        /// </summary>
        private byte _bLowGrayCompensation1;

        /// <summary>
        ///     R低灰度补偿2
        /// </summary>
        private byte _rLowGrayCompensation2;

        /// <summary>
        ///     G低灰度补偿2
        /// </summary>
        private byte _gLowGrayCompensation2;

        /// <summary>
        ///     B低灰度补偿2
        /// </summary>
        private byte _bLowGrayCompensation2;

        /// <summary>
        ///     ROutResRegulation1
        /// </summary>
        private byte _rOutResRegulation1;

        /// <summary>
        ///     GOutResRegulation1
        /// </summary>
        private byte _gOutResRegulation1;

        /// <summary>
        ///     BOutResRegulation1
        /// </summary>
        private byte _bOutResRegulation1;

        /// <summary>
        ///     ROutResRegulation2
        /// </summary>
        private byte _rOutResRegulation2;

        /// <summary>
        ///     GOutResRegulation2
        /// </summary>
        private byte _gOutResRegulation2;

        /// <summary>
        ///     BOutResRegulation2
        /// </summary>
        private byte _bOutResRegulation2;

        #endregion

        #region //画面级修改寄存器属性值（高级选项）

        /// <summary>
        ///     R LED短路检测选项1
        /// </summary>
        private byte _rLEDShortCircuitOptl;

        /// <summary>
        ///     G LED短路检测选项1
        /// </summary>
        private byte _gLEDShortCircuitOpt1;

        /// <summary>
        ///     B LED短路检测选项1
        /// </summary>
        private byte _bLEDShortCircuitOpt1;

        /// <summary>
        ///     R LED短路检测选项1时间
        /// </summary>
        private byte _rLEDShortCircuitOpt1Time;

        /// <summary>
        ///     G LED短路检测选项1时间
        /// </summary>
        private byte _gLEDShortCircuitOpt1Time;

        /// <summary>
        ///     B LED短路检测选项1时间
        /// </summary>
        private byte _bLEDShortCircuitOpt1Time;

        /// <summary>
        ///     R行方向耦合处理1
        /// </summary>
        private byte _rCouplingOptimization1;

        /// <summary>
        ///     G行方向耦合处理1
        /// </summary>
        private byte _gCouplingOptimization1;

        /// <summary>
        ///     B行方向耦合处理1
        /// </summary>
        private byte _bCouplingOptimization1;

        /// <summary>
        ///     R行方向耦合处理2
        /// </summary>
        private byte _rCouplingOptimization2;

        /// <summary>
        ///     G行方向耦合处理2
        /// </summary>
        private byte _gCouplingOptimization2;

        /// <summary>
        ///     B行方向耦合处理2
        /// </summary>
        private byte _bCouplingOptimization2;

        /// <summary>
        ///     R跨板处理2使能
        /// </summary>
        private bool _rCrossBoardOptimization2En;

        /// <summary>
        ///     G跨板处理2使能
        /// </summary>
        private bool _gCrossBoardOptimization2En;

        /// <summary>
        ///     B跨板处理2使能
        /// </summary>
        private bool _bCrossBoardOptimization2En;

        /// <summary>
        ///     R跨板处理2
        /// </summary>
        private ushort _rCrossBoardOptimization2;

        /// <summary>
        ///     G跨板处理2
        /// </summary>
        private ushort _gCrossBoardOptimization2;

        /// <summary>
        ///     B跨板处理2
        /// </summary>
        private ushort _bCrossBoardOptimization2;

        /// <summary>
        ///     R红添加VDS电压值项列表
        /// </summary>
        private ObservableCollection<string> _rVDSVoltageItemList;

        /// <summary>
        ///     G绿添加VDS电压值项列表
        /// </summary>
        private ObservableCollection<string> _gVDSVoltageItemList;

        /// <summary>
        ///     B蓝添加VDS电压值项列表
        /// </summary>
        private ObservableCollection<string> _bVDSVoltageItemList;

        /// <summary>
        ///     R红添加的VDS电压值Selected选项
        /// </summary>
        private int _selectedRVDSVoltage;

        /// <summary>
        ///     G绿添加的VDS电压值Selected选项
        /// </summary>
        private int _selectedGVDSVoltage;

        /// <summary>
        ///     B蓝添加的VDS电压值Selected选项
        /// </summary>
        private int _selectedBVDSVoltage;

        /// <summary>
        ///     RLED短路检测选项2
        /// </summary>
        private byte _rLEDShortCircuitOpt2;

        /// <summary>
        ///     GLED短路检测选项2
        /// </summary>
        private byte _gLEDShortCircuitOpt2;

        /// <summary>
        ///     BLED短路检测选项2
        /// </summary>
        private byte _bLEDShortCircuitOpt2;

        /// <summary>
        ///     R过蓝边级数值
        /// </summary>
        private byte _rLEDShortCircuitOpt3;

        /// <summary>
        ///     G过蓝边级数值
        /// </summary>
        private byte _gLEDShortCircuitOpt3;

        /// <summary>
        ///     B过蓝边级数值
        /// </summary>
        private byte _bLEDShortCircuitOpt3;

        /// <summary>
        ///     R过蓝边使能
        /// </summary>
        private bool _rLEDShortCircuitOpt3En;

        /// <summary>
        ///     G过蓝边使能
        /// </summary>
        private bool _gLEDShortCircuitOpt3En;

        /// <summary>
        ///     B过蓝边使能
        /// </summary>
        private bool _bLEDShortCircuitOpt3En;

        /// <summary>
        ///     R行方向耦合选项
        /// </summary>
        private byte _rCouplingOptimizationType;

        /// <summary>
        ///     G行方向耦合选项
        /// </summary>
        private byte _gCouplingOptimizationType;

        /// <summary>
        ///     B行方向耦合选项
        /// </summary>
        private byte _bCouplingOptimizationType;

        /// <summary>
        ///     R跨板处理1
        /// </summary>
        private ushort _rCrossBoardOptimization1;

        /// <summary>
        ///     G跨板处理1
        /// </summary>
        private ushort _gCrossBoardOptimization1;

        /// <summary>
        ///     B跨板处理1
        /// </summary>
        private ushort _bCrossBoardOptimization1;

        /// <summary>
        ///     R跨板处理1Low
        /// </summary>
        private byte _rCrossBoardOptimization1Low;

        /// <summary>
        ///     G跨板处理1Low
        /// </summary>
        private byte _gCrossBoardOptimization1Low;

        /// <summary>
        ///     B跨板处理1Low
        /// </summary>
        private byte _bCrossBoardOptimization1Low;

        /// <summary>
        ///     R跨板处理1HIGH
        /// </summary>
        private byte _rCrossBoardOptimization1High;

        /// <summary>
        ///     G跨板处理1HIGH
        /// </summary>
        private byte _gCrossBoardOptimization1High;

        /// <summary>
        ///     B跨板处理1HIGH
        /// </summary>
        private byte _bCrossBoardOptimization1High;

        /// <summary>
        ///     R耐压精度值项列表
        /// </summary>
        private ObservableCollection<string> _rResistorSelectItemList;

        /// <summary>
        ///     G耐压精度值项列表
        /// </summary>
        private ObservableCollection<string> _gResistorSelectItemList;

        /// <summary>
        ///     B耐压精度值项列表
        /// </summary>
        private ObservableCollection<string> _bResistorSelectItemList;

        /// <summary>
        ///     R耐压精度值选项值
        /// </summary>
        private int _selectedRResistorSelect;


        /// <summary>
        ///     G耐压精度值选项值
        /// </summary>
        private int _selectedGResistorSelect;


        /// <summary>
        ///     B耐压精度值选项值
        /// </summary>
        private int _selectedBResistorSelect;


        #endregion

        #region 坏点相关
        /// <summary>
        ///     R坏点阈值等级
        /// </summary>
        private byte _rRemoveBadPointLevel;

        /// <summary>
        ///     G坏点阈值等级
        /// </summary>
        private byte _gRemoveBadPointLevel;

        /// <summary>
        ///     B坏点阈值等级
        /// </summary>
        private byte _bRemoveBadPointLevel;

        /// <summary>
        ///     省电模式使能
        /// </summary>
        private bool _standbyMode;

        /// <summary>
        ///     智能节能
        /// </summary>
        private bool _SmartEnergySave;


        /// <summary>
        ///     坏点侦查等级
        /// </summary>
        private bool _removeBadPointEn;

        #endregion
        #region           电流增益

        /// <summary>
        ///     red增益值
        /// </summary>
        private ushort _rCurrentGain;

        /// <summary>
        ///     green增益值
        /// </summary>
        private ushort _gCurrentGain;

        /// <summary>
        ///     blue增益值
        /// </summary>
        private ushort _bCurrentGain;

        /// <summary>
        ///     同步调节
        /// </summary>
        private bool _synAdjustEnable;

        /// <summary>
        /// Mirrors bit 1 of the V field in group 0. While it is true, setting any one of the three
        /// bad-point gains copies the same value to the other two through their guarded setters.
        /// </summary>
        private bool _removeBadPointGainSync;



        #endregion

        public UC_SM16519S_ExtendViewModel()
        {
            // The field has no initializer, so on a new instance it is still null and this branch
            // runs every time. It builds the default 64-step table through the GainStepInfo
            // setter, which also raises PropertyChanged.
            if (GainStepInfo == null)
            {
                GainStepInfo = CreateDefineCurrentGainStepInfo();
            }
            // Both kinds of list get four entries each. That matches the two-bit register fields
            // (values 0 to 3) behind the VDS and resistor selections, so a decoded register value
            // is used directly as the index of the selected list entry.
            InitVDSVoltageItemList();
            InitResistorSelectItemList();
        }

        /// <summary>
        ///     清除引用
        /// </summary>
        public void ClearReferences()
        {
            // Clearing these two members stops propagation. Setters still update their fields and
            // raise PropertyChanged, but the ?. invocation then sends nothing, and
            // SetUCPropertyValue skips every ListTransfer copy loop because each one checks for
            // null first.
            ListTransfer = null;
            UCPropertyNotify = null;
        }

        #region UI属性

        /// <summary>
        ///     R系数亮色调整开关
        /// </summary>
        public byte RLowPointGood
        {
            get => _rlowpointgood;
            set
            {
                // This equality guard is shared by the register-backed setters. Assigning the
                // value already held sends nothing and raises nothing. It also ends the mutual
                // re-entry between the synchronized gain setters, and it keeps SetUCPropertyValue
                // from re-notifying values that are unchanged.
                if (_rlowpointgood == value)
                    return;
                _rlowpointgood = value;
                // This targets group 28, R channel, bits 3 down to 0. StartBitIndex is the high
                // bit and EndBitIndex the low bit, so the field is four bits wide and holds 0 to
                // 15. Index is the same zero-based group number used by the case labels in
                // SetUCPropertyValue, where case 28 reads these bits back.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 28,
                    RGBType = ChipCommon.Interfaces.RGBType.R,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = value
                };
                // The callback takes a list so that one UI change can describe several register
                // fields at once, as SmartEnergySave and RemoveBadPointEn do. Here the list has a
                // single entry.
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                // Called without an argument, it uses the calling property's name, so only the
                // RLowPointGood binding refreshes.
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     G系数亮色调整开关
        /// </summary>
        public byte GLowPointGood
        {
            get => _glowpointgood;
            set
            {
                if (_glowpointgood == value)
                    return;
                _glowpointgood = value;
                // Same layout as RLowPointGood (group 28, bits 3-0), but on the G channel.
                // SetUCPropertyValue fills it from register.G.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 28,
                    RGBType = ChipCommon.Interfaces.RGBType.G,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }


        /// <summary>
        ///     B系数亮色调整开关
        /// </summary>
        public byte BLowPointGood
        {
            get => _blowpointgood;
            set
            {
                if (_blowpointgood == value)
                    return;
                _blowpointgood = value;
                // Same layout as RLowPointGood (group 28, bits 3-0), but on the B channel.
                // SetUCPropertyValue fills it from register.B.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 28,
                    RGBType = ChipCommon.Interfaces.RGBType.B,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     红跨板处理2
        /// </summary>
        public ushort RCrossBoardOptimization2
        {
            get => _rCrossBoardOptimization2;
            set
            {
                if (_rCrossBoardOptimization2 == value)
                    return;
                _rCrossBoardOptimization2 = value;
                // This targets group 25 bits 3-0 on R, a four-bit field holding 0 to 15 even
                // though the property is a ushort. Bit 7 of the same group is the separate
                // RCrossBoardOptimization2En flag, so value and enable share one register byte
                // without overlapping.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 25,
                    RGBType = ChipCommon.Interfaces.RGBType.R,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     green跨板处理2
        /// </summary>
        public ushort GCrossBoardOptimization2
        {
            get => _gCrossBoardOptimization2;
            set
            {
                if (_gCrossBoardOptimization2 == value)
                    return;
                _gCrossBoardOptimization2 = value;
                // Same group 25 bits 3-0 as the R property, on the G channel. Bit 7 of the G byte
                // is GCrossBoardOptimization2En.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 25,
                    RGBType = ChipCommon.Interfaces.RGBType.G,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     blue跨板处理2
        /// </summary>
        public ushort BCrossBoardOptimization2
        {
            get => _bCrossBoardOptimization2;
            set
            {
                if (_bCrossBoardOptimization2 == value)
                    return;
                _bCrossBoardOptimization2 = value;
                // Same group 25 bits 3-0 as the R property, on the B channel. Bit 7 of the B byte
                // is BCrossBoardOptimization2En.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 25,
                    RGBType = ChipCommon.Interfaces.RGBType.B,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     R跨板处理2
        /// </summary>
        public bool RCrossBoardOptimization2En
        {
            get => _rCrossBoardOptimization2En;
            set
            {
                if (_rCrossBoardOptimization2En == value)
                    return;
                _rCrossBoardOptimization2En = value;
                // Single-bit field at bit 7 of group 25 on R; true is sent as 1 and false as 0.
                // When decoding, SetUCPropertyValue sets the flag only if that bit reads exactly
                // 1.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 25,
                    RGBType = ChipCommon.Interfaces.RGBType.R,
                    StartBitIndex = 7,
                    EndBitIndex = 7,
                    Value = value ? 1 : 0
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     green跨板处理2
        /// </summary>
        public bool GCrossBoardOptimization2En
        {
            get => _gCrossBoardOptimization2En;
            set
            {
                if (_gCrossBoardOptimization2En == value)
                    return;
                _gCrossBoardOptimization2En = value;
                // G-channel copy of the group 25 bit 7 enable.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 25,
                    RGBType = ChipCommon.Interfaces.RGBType.G,
                    StartBitIndex = 7,
                    EndBitIndex = 7,
                    Value = value ? 1 : 0
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     blue跨板处理2
        /// </summary>
        public bool BCrossBoardOptimization2En
        {
            get => _bCrossBoardOptimization2En;
            set
            {
                if (_bCrossBoardOptimization2En == value)
                    return;
                _bCrossBoardOptimization2En = value;
                // B-channel copy of the group 25 bit 7 enable.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 25,
                    RGBType = ChipCommon.Interfaces.RGBType.B,
                    StartBitIndex = 7,
                    EndBitIndex = 7,
                    Value = value ? 1 : 0
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     R行方向耦合处理1
        /// </summary>
        public byte RCouplingOptimization1
        {
            get => _rCouplingOptimization1;
            set
            {
                if (_rCouplingOptimization1 == value)
                    return;
                _rCouplingOptimization1 = value;
                // This is group 30, R channel, bits 7-4, the upper four bits;
                // RCouplingOptimization2 uses bits 3-0 of the same byte. For example, a register
                // byte of 0x5A decodes to 5 here and to 0xA (10) for the second property.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 30,
                    RGBType = ChipCommon.Interfaces.RGBType.R,
                    StartBitIndex = 7,
                    EndBitIndex = 4,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     G行方向耦合处理1
        /// </summary>
        public byte GCouplingOptimization1
        {
            get => _gCouplingOptimization1;
            set
            {
                if (_gCouplingOptimization1 == value)
                    return;
                _gCouplingOptimization1 = value;
                // Upper four bits (7-4) of group 30 on the G channel.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 30,
                    RGBType = ChipCommon.Interfaces.RGBType.G,
                    StartBitIndex = 7,
                    EndBitIndex = 4,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     B行方向耦合处理1
        /// </summary>
        public byte BCouplingOptimization1
        {
            get => _bCouplingOptimization1;
            set
            {
                if (_bCouplingOptimization1 == value)
                    return;
                _bCouplingOptimization1 = value;
                // Upper four bits (7-4) of group 30 on the B channel.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 30,
                    RGBType = ChipCommon.Interfaces.RGBType.B,
                    StartBitIndex = 7,
                    EndBitIndex = 4,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     R行方向耦合处理2
        /// </summary>
        public byte RCouplingOptimization2
        {
            get => _rCouplingOptimization2;
            set
            {
                if (_rCouplingOptimization2 == value)
                    return;
                _rCouplingOptimization2 = value;
                // Lower four bits (3-0) of group 30 on R, next to RCouplingOptimization1 in bits
                // 7-4. A decoded byte of 0x5A gives 10 here.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 30,
                    RGBType = ChipCommon.Interfaces.RGBType.R,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     G行方向耦合处理2
        /// </summary>
        public byte GCouplingOptimization2
        {
            get => _gCouplingOptimization2;
            set
            {
                if (_gCouplingOptimization2 == value)
                    return;
                _gCouplingOptimization2 = value;
                // Lower four bits (3-0) of group 30 on the G channel.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 30,
                    RGBType = ChipCommon.Interfaces.RGBType.G,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     B行方向耦合处理2
        /// </summary>
        public byte BCouplingOptimization2
        {
            get => _bCouplingOptimization2;
            set
            {
                if (_bCouplingOptimization2 == value)
                    return;
                _bCouplingOptimization2 = value;
                // Lower four bits (3-0) of group 30 on the B channel.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 30,
                    RGBType = ChipCommon.Interfaces.RGBType.B,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        private RelayCommand _chkBoxBadPointRemoveEnCommond;

        /// <summary>
        ///     坏点侦查等级选择框命令
        /// </summary>
        public RelayCommand ChkBoxBadPointRemoveEnCommond
        {
            get
            {
                // Created on first read and cached, so every binding that reads the property gets
                // the same RelayCommand wrapping RemoveBadPointsEnable.
                if (null == _chkBoxBadPointRemoveEnCommond)
                {
                    _chkBoxBadPointRemoveEnCommond = new RelayCommand(RemoveBadPointsEnable);
                }
                return _chkBoxBadPointRemoveEnCommond;
            }
        }


        /// <summary>
        ///     换页时候先调用坏点使能函数发送
        /// </summary>
        private void RemoveBadPointsEnable()
        {
            // Without a scan-board accessor there is no link to send on, so the command returns
            // without sending anything.
            if (null == ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor)
            {
                return;
            }
            // Finds the object for the selected chip model. ChipList is cast to List<object>, the
            // entry at SelectChipModelIndex is cast to the SM16519S chip abstract, and its
            // Register list supplies one register model per send below. Any other object at that
            // index makes the cast throw InvalidCastException.
            var receiverCardInstance = Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance;
            var registerModelList =
                ((Nova.PDLayer.Plugins.ChipCommon.Abstracts.ChipAbstract<SupportFrequency.Chip_SM16519S_Capability>)
                    ((List<object>)receiverCardInstance.ChipList)[receiverCardInstance.SelectChipModelIndex]).Register;
            // Each register model i is packed by GetSpecialGroupBytes and written to its own
            // address, 0x2000 apart, starting at 0x37000400. For example, i = 0 gives 0x37000400,
            // i = 1 gives 0x37002400 and i = 2 gives 0x37004400.
            for (var i = 0; i < registerModelList.Count; i++)
            {
                var regList = registerModelList[i].Registers;
                var data = ChipCommon.Helper.ChipRegisterHelper.GetSpecialGroupBytes(regList);
                var request = new PackageRequestV3
                {
                    ScanboardAddr = (uint)(0x37000400 + i * 0x2000),
                    DataThree = data
                };

                ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(request);
            }

            // Twelve six-byte packets, all sent below to a single address. Bytes 0 to 4 of each
            // row are fixed here; only byte 5 starts at 0 and is filled in from RemoveBadPointEn.
            // The rows form two blocks of six with the same shape that differ in their first four
            // bytes.
            var mData = new byte[][]
            {
                new byte[] { 0x88, 0x00, 0x00, 0x1B, 0xDF, 0 },
                new byte[] { 0x8A, 0x00, 0x00, 0x1B, 0xDF, 0 },
                new byte[] { 0x8C, 0x00, 0x00, 0x1B, 0xDF, 0 },
                new byte[] { 0x90, 0x00, 0x00, 0x1B, 0xF7, 0 },
                new byte[] { 0x92, 0x00, 0x00, 0x1B, 0xF7, 0 },
                new byte[] { 0x94, 0x00, 0x00, 0x1B, 0xF7, 0 },

                new byte[] { 0x08, 0x0F, 0x20, 0x37, 0xdf, 0 },
                new byte[] { 0x0A, 0x0F, 0x20, 0x37, 0xdf, 0 },
                new byte[] { 0x0C, 0x0F, 0x20, 0x37, 0xdf, 0 },
                new byte[] { 0x10, 0x0F, 0x20, 0x37, 0xF7, 0 },
                new byte[] { 0x12, 0x0F, 0x20, 0x37, 0xF7, 0 },
                new byte[] { 0x14, 0x0F, 0x20, 0x37, 0xF7, 0 },
            };

            // Rows whose byte 4 is 0xDF (0-2 and 6-8) get 0x20 when enabled, and rows whose byte 4
            // is 0xF7 (3-5 and 9-11) get 0x08; when disabled every row gets 0. For example, with
            // RemoveBadPointEn true, row 3 becomes { 0x90, 0x00, 0x00, 0x1B, 0xF7, 0x08 }.
            mData[0x00][5] = (byte)(RemoveBadPointEn ? 0x20 : 0x00);
            mData[0x01][5] = (byte)(RemoveBadPointEn ? 0x20 : 0x00);
            mData[0x02][5] = (byte)(RemoveBadPointEn ? 0x20 : 0x00);
            mData[0x03][5] = (byte)(RemoveBadPointEn ? 0x08 : 0x00);
            mData[0x04][5] = (byte)(RemoveBadPointEn ? 0x08 : 0x00);
            mData[0x05][5] = (byte)(RemoveBadPointEn ? 0x08 : 0x00);
            mData[0x06][5] = (byte)(RemoveBadPointEn ? 0x20 : 0x00);
            mData[0x07][5] = (byte)(RemoveBadPointEn ? 0x20 : 0x00);
            mData[0x08][5] = (byte)(RemoveBadPointEn ? 0x20 : 0x00);
            mData[0x09][5] = (byte)(RemoveBadPointEn ? 0x08 : 0x00);
            mData[0x0A][5] = (byte)(RemoveBadPointEn ? 0x08 : 0x00);
            mData[0x0B][5] = (byte)(RemoveBadPointEn ? 0x08 : 0x00);

            // Packets go out in table order to address 0x10000B5. The loop returns at the first
            // result that is not Success, so the rows after a failure and the closing enable byte
            // are not sent.
            foreach (var t in mData)
            {
                var res = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(
                    new PackageRequestV3
                    {
                        ScanboardAddr = 0x10000B5,
                        DataThree = t
                    });
                // The accessor's return value is cast to PackageResult, and any value other than
                // Success counts as a failure.
                if ((PackageResult)res != PackageResult.Success)
                {
                    // The failure text is localized through ModeBase.GetLangStrEx and shown in a
                    // WaitWindow splash. Thread.Sleep holds it for one second on the calling
                    // thread before Splasher.Close, so the caller is blocked for that second.
                    Splasher.Status = ModeBase.GetLangStrEx("发送失败，请检查设备连接状态！", "Device_SendFialPleaseLink");
                    Splasher.Show(typeof(WaitWindow));
                    Thread.Sleep(1000);
                    Splasher.Close();
                    return;
                }
            }
            // Reached only when all twelve packets returned Success. A single byte goes to
            // 0x20001A9: 0x55 when bad-point removal is enabled and 0x54 when it is not.
            ProtocalLibComomon.IDataAccessor da = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor;
            da.SendData(new PackageRequestV3
            {
                ScanboardAddr = 0x20001A9,
                DataThree = new[] { (RemoveBadPointEn ? (byte)0x55 : (byte)0x54) }
            });

        }

        /// <summary>
        ///     坏点计算按钮命令
        /// </summary>
        private RelayCommand _btnBadPointRemoveCommond;
        /// <summary>
        ///     坏点计算按钮属性
        /// </summary>
        public RelayCommand BtnBadPointRemoveCommond
        {
            get
            {
                // Created on first read and cached. Each execution asks the shared
                // _getBadPointHelper to configure with the chip's bad-point settings from
                // ChipHelper.GetBadPoint() and a null second argument.
                if (null == _btnBadPointRemoveCommond)
                {
                    _btnBadPointRemoveCommond = new RelayCommand(() =>
                        {
                            _getBadPointHelper.OnButtonSetConfig(
                                ChipHelper.GetBadPoint(), null
                                );
                        });
                }
                return _btnBadPointRemoveCommond;
            }
        }

        /// <summary>
        ///     R低边消隐级数2
        /// </summary>
        public byte RBlank2
        {
            get => _rblank2;
            set
            {
                if (_rblank2 == value)
                    return;
                _rblank2 = value;
                // This is group 26 R bits 3-0, a four-bit level from 0 to 15. Bit 7 of the same
                // byte is the RBlank2En flag, so level and enable share one register byte.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 26,
                    RGBType = ChipCommon.Interfaces.RGBType.R,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     G低边消隐级数2
        /// </summary>
        public byte GBlank2
        {
            get => _gblank2;
            set
            {
                if (_gblank2 == value)
                    return;
                _gblank2 = value;
                // G-channel copy of the group 26 bits 3-0 level.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 26,
                    RGBType = ChipCommon.Interfaces.RGBType.G,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     B低边消隐级数2
        /// </summary>
        public byte BBlank2
        {
            get => _bblank2;
            set
            {
                if (_bblank2 == value)
                    return;
                _bblank2 = value;
                // B-channel copy of the group 26 bits 3-0 level.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 26,
                    RGBType = ChipCommon.Interfaces.RGBType.B,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     R低边消隐级数2使能
        /// </summary>
        public bool RBlank2En
        {
            get => _rblank2En;
            set
            {
                if (_rblank2En == value)
                    return;
                _rblank2En = value;
                // Group 26 bit 7 on R. Convert.ToInt32(bool) turns true into 1 and false into 0,
                // the same result as the ?: form used by the cross-board enables.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 26,
                    RGBType = ChipCommon.Interfaces.RGBType.R,
                    StartBitIndex = 7,
                    EndBitIndex = 7,
                    Value = Convert.ToInt32(value)
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     G低边消隐级数2使能
        /// </summary>
        public bool GBlank2En
        {
            get => _gblank2En;
            set
            {
                if (_gblank2En == value)
                    return;
                _gblank2En = value;
                // G-channel copy of the group 26 bit 7 enable.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 26,
                    RGBType = ChipCommon.Interfaces.RGBType.G,
                    StartBitIndex = 7,
                    EndBitIndex = 7,
                    Value = Convert.ToInt32(value)
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     B低边消隐级数2使能
        /// </summary>
        public bool BBlank2En
        {
            get => _bblank2En;
            set
            {
                if (_bblank2En == value)
                    return;
                _bblank2En = value;
                // B-channel copy of the group 26 bit 7 enable.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 26,
                    RGBType = ChipCommon.Interfaces.RGBType.B,
                    StartBitIndex = 7,
                    EndBitIndex = 7,
                    Value = Convert.ToInt32(value)
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     R消鬼影1等级
        /// </summary>
        public byte REliminateGhostLevel1
        {
            get => _rEliminateGhostLevel1;
            set
            {
                if (_rEliminateGhostLevel1 == value)
                    return;
                _rEliminateGhostLevel1 = value;
                // This is group 23 R bits 3-0, values 0 to 15. Bits 6-4 of the same byte hold
                // REliminateCharactersGhostLevel, so the two ghost settings share one register
                // byte.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 23,
                    RGBType = ChipCommon.Interfaces.RGBType.R,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     G消鬼影1等级
        /// </summary>
        public byte GEliminateGhostLevel1
        {
            get => _gEliminateGhostLevel1;
            set
            {
                if (_gEliminateGhostLevel1 == value)
                    return;
                _gEliminateGhostLevel1 = value;
                // G-channel copy of group 23 bits 3-0.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 23,
                    RGBType = ChipCommon.Interfaces.RGBType.G,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     B消鬼影1等级
        /// </summary>
        public byte BEliminateGhostLevel1
        {
            get => _bEliminateGhostLevel1;
            set
            {
                if (_bEliminateGhostLevel1 == value)
                    return;
                _bEliminateGhostLevel1 = value;
                // B-channel copy of group 23 bits 3-0.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 23,
                    RGBType = ChipCommon.Interfaces.RGBType.B,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     R消除汉字鬼影等级
        /// </summary>
        public byte REliminateCharactersGhostLevel
        {
            get => _rEliminateCharactersGhostLevel;
            set
            {
                if (_rEliminateCharactersGhostLevel == value)
                    return;
                _rEliminateCharactersGhostLevel = value;
                // This is a three-bit field, group 23 R bits 6-4, so 0 to 7 fits. For example, a
                // register byte of 0x35 decodes to 3 here and to 5 for REliminateGhostLevel1 in
                // bits 3-0.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 23,
                    RGBType = ChipCommon.Interfaces.RGBType.R,
                    StartBitIndex = 6,
                    EndBitIndex = 4,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     G消除汉字鬼影等级
        /// </summary>
        public byte GEliminateCharactersGhostLevel
        {
            get => _gEliminateCharactersGhostLevel;
            set
            {
                if (_gEliminateCharactersGhostLevel == value)
                    return;
                _gEliminateCharactersGhostLevel = value;
                // G-channel copy of group 23 bits 6-4, range 0 to 7.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 23,
                    RGBType = ChipCommon.Interfaces.RGBType.G,
                    StartBitIndex = 6,
                    EndBitIndex = 4,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     B消除汉字鬼影等级
        /// </summary>
        public byte BEliminateCharactersGhostLevel
        {
            get => _bEliminateCharactersGhostLevel;
            set
            {
                if (_bEliminateCharactersGhostLevel == value)
                    return;
                _bEliminateCharactersGhostLevel = value;
                // B-channel copy of group 23 bits 6-4, range 0 to 7.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 23,
                    RGBType = ChipCommon.Interfaces.RGBType.B,
                    StartBitIndex = 6,
                    EndBitIndex = 4,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     R首次变灰阶亮灭不行补偿级数
        /// </summary>
        public byte RFirstDarkCompensationLevel
        {
            get => _rFirstDarkCompensationLevel;
            set
            {
                if (_rFirstDarkCompensationLevel == value)
                    return;
                _rFirstDarkCompensationLevel = value;
                // This is group 24 R bits 3-0, a four-bit level from 0 to 15. SetUCPropertyValue
                // reads it back in case 24, the only property it decodes from that group.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 24,
                    RGBType = ChipCommon.Interfaces.RGBType.R,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     G首次变灰阶亮灭不行补偿级数
        /// </summary>
        public byte GFirstDarkCompensationLevel
        {
            get => _gFirstDarkCompensationLevel;
            set
            {
                if (_gFirstDarkCompensationLevel == value)
                    return;
                _gFirstDarkCompensationLevel = value;
                // G-channel copy of group 24 bits 3-0.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 24,
                    RGBType = ChipCommon.Interfaces.RGBType.G,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     B首次变灰阶亮灭不行补偿级数
        /// </summary>
        public byte BFirstDarkCompensationLevel
        {
            get => _bFirstDarkCompensationLevel;
            set
            {
                if (_bFirstDarkCompensationLevel == value)
                    return;
                _bFirstDarkCompensationLevel = value;
                // B-channel copy of group 24 bits 3-0.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 24,
                    RGBType = ChipCommon.Interfaces.RGBType.B,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     R首次变灰阶亮灭不行补偿时间
        /// </summary>
        public byte RFirstDarkCompensationTime
        {
            get => _rFirstDarkCompensationTime;
            set
            {
                if (_rFirstDarkCompensationTime == value)
                    return;
                _rFirstDarkCompensationTime = value;
                // This is group 15 R bits 7-4, the upper four bits of the byte, values 0 to 15.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 15,
                    RGBType = ChipCommon.Interfaces.RGBType.R,
                    StartBitIndex = 7,
                    EndBitIndex = 4,
                    Value = value
                };

                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> { un });
                // Besides the notification, this setter writes the same bits of group 15 straight
                // into the receiver card through WriteReceiverRegister, so the receiver-card data
                // changes right away. Most other setters in this class only notify.
                ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(
                    _receiverCard,
                    ChipCommon.Interfaces.RGBType.R,
                    15,
                    7,
                    4,
                    value
                    );
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     G首次变灰阶亮灭不行补偿时间
        /// </summary>
        public byte GFirstDarkCompensationTime
        {
            get => _gFirstDarkCompensationTime;
            set
            {
                if (_gFirstDarkCompensationTime == value)
                    return;
                _gFirstDarkCompensationTime = value;
                // G-channel copy of group 15 bits 7-4.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 15,
                    RGBType = ChipCommon.Interfaces.RGBType.G,
                    StartBitIndex = 7,
                    EndBitIndex = 4,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> { un });
                // Writes the same G bits of group 15 into the receiver card directly, like the R
                // setter.
                ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(
                    _receiverCard,
                    ChipCommon.Interfaces.RGBType.G,
                    15,
                    7,
                    4,
                    value
                    );
              
                 
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     B首次变灰阶亮灭不行补偿时间
        /// </summary>
        public byte BFirstDarkCompensationTime
        {
            get => _bFirstDarkCompensationTime;
            set
            {
                if (_bFirstDarkCompensationTime == value)
                    return;
                _bFirstDarkCompensationTime = value;
                // B-channel copy of group 15 bits 7-4.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 15,
                    RGBType = ChipCommon.Interfaces.RGBType.B,
                    StartBitIndex = 7,
                    EndBitIndex = 4,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> { un });


                // Writes the same B bits of group 15 into the receiver card directly, like the R
                // and G setters.
                ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(
                   _receiverCard,
                   ChipCommon.Interfaces.RGBType.B,
                   15,
                   7,
                   4,
                   value
                   );
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     R低灰度亮暗线改善
        /// </summary>
        public byte RLowGrayUniformity
        {
            get => _rLowGrayUniformity;
            set
            {
                if (_rLowGrayUniformity == value)
                    return;
                _rLowGrayUniformity = value;
                // This is group 9 R bits 4-2, a three-bit field from 0 to 7. Group 9 also carries
                // RCrossBoardOptimization1High in bits 1-0 and the smart-energy bit 5 on the
                // shared channel. For example, a byte of 0x15 decodes to 5 here and to 1 for the
                // cross-board high bits.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 9,
                    RGBType = ChipCommon.Interfaces.RGBType.R,
                    StartBitIndex = 4,
                    EndBitIndex = 2,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     G低灰度亮暗线改善
        /// </summary>
        public byte GLowGrayUniformity
        {
            get => _gLowGrayUniformity;
            set
            {
                if (_gLowGrayUniformity == value)
                    return;
                _gLowGrayUniformity = value;
                // G-channel copy of group 9 bits 4-2.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 9,
                    RGBType = ChipCommon.Interfaces.RGBType.G,
                    StartBitIndex = 4,
                    EndBitIndex = 2,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     B低灰度亮暗线改善
        /// </summary>
        public byte BLowGrayUniformity
        {
            get => _bLowGrayUniformity;
            set
            {
                if (_bLowGrayUniformity == value)
                    return;
                _bLowGrayUniformity = value;
                // B-channel copy of group 9 bits 4-2.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 9,
                    RGBType = ChipCommon.Interfaces.RGBType.B,
                    StartBitIndex = 4,
                    EndBitIndex = 2,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     R低灰度补偿1
        /// </summary>
        public byte RLowGrayCompensation1
        {
            get => _rLowGrayCompensation1;
            set
            {
                if (_rLowGrayCompensation1 == value)
                    return;
                _rLowGrayCompensation1 = value;
                // This is group 18 R bits 6-4, values 0 to 7. Bits 2-0 of the same group hold
                // RRemoveBadPointLevel. On the shared channel, bit 3 of group 18 is one of the two
                // bits that RemoveBadPointEn writes.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 18,
                    RGBType = ChipCommon.Interfaces.RGBType.R,
                    StartBitIndex = 6,
                    EndBitIndex = 4,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     G低灰度补偿1
        /// </summary>
        public byte GLowGrayCompensation1
        {
            get => _gLowGrayCompensation1;
            set
            {
                if (_gLowGrayCompensation1 == value)
                    return;
                _gLowGrayCompensation1 = value;
                // G-channel copy of group 18 bits 6-4.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 18,
                    RGBType = ChipCommon.Interfaces.RGBType.G,
                    StartBitIndex = 6,
                    EndBitIndex = 4,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     B低灰度补偿1
        /// </summary>
        public byte BLowGrayCompensation1
        {
            get => _bLowGrayCompensation1;
            set
            {
                if (_bLowGrayCompensation1 == value)
                    return;
                _bLowGrayCompensation1 = value;
                // B-channel copy of group 18 bits 6-4.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 18,
                    RGBType = ChipCommon.Interfaces.RGBType.B,
                    StartBitIndex = 6,
                    EndBitIndex = 4,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     R低灰度补偿2
        /// </summary>
        public byte RLowGrayCompensation2
        {
            get => _rLowGrayCompensation2;
            set
            {
                if (_rLowGrayCompensation2 == value)
                    return;
                _rLowGrayCompensation2 = value;
                // This is group 21 R bits 7-4, the upper four bits, values 0 to 15. Case 21 of
                // SetUCPropertyValue decodes only this field from the group.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 21,
                    RGBType = ChipCommon.Interfaces.RGBType.R,
                    StartBitIndex = 7,
                    EndBitIndex = 4,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     G低灰度补偿2
        /// </summary>
        public byte GLowGrayCompensation2
        {
            get => _gLowGrayCompensation2;
            set
            {
                if (_gLowGrayCompensation2 == value)
                    return;
                _gLowGrayCompensation2 = value;
                // G-channel copy of group 21 bits 7-4.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 21,
                    RGBType = ChipCommon.Interfaces.RGBType.G,
                    StartBitIndex = 7,
                    EndBitIndex = 4,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     B低灰度补偿2
        /// </summary>
        public byte BLowGrayCompensation2
        {
            get => _bLowGrayCompensation2;
            set
            {
                if (_bLowGrayCompensation2 == value)
                    return;
                _bLowGrayCompensation2 = value;
                // B-channel copy of group 21 bits 7-4.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 21,
                    RGBType = ChipCommon.Interfaces.RGBType.B,
                    StartBitIndex = 7,
                    EndBitIndex = 4,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     ROutResRegulation1
        /// </summary>
        public byte ROutResRegulation1
        {
            get => _rOutResRegulation1;
            set
            {
                if (_rOutResRegulation1 == value)
                    return;
                _rOutResRegulation1 = value;
                // This is group 13 R bits 5-4, a two-bit field from 0 to 3; ROutResRegulation2
                // takes bits 1-0 of the same byte. For example, a byte of 0x23 decodes to 2 here
                // and to 3 there.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 13,
                    RGBType = ChipCommon.Interfaces.RGBType.R,
                    StartBitIndex = 5,
                    EndBitIndex = 4,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     GOutResRegulation1
        /// </summary>
        public byte GOutResRegulation1
        {
            get => _gOutResRegulation1;
            set
            {
                if (_gOutResRegulation1 == value)
                    return;
                _gOutResRegulation1 = value;
                // G-channel copy of group 13 bits 5-4.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 13,
                    RGBType = ChipCommon.Interfaces.RGBType.G,
                    StartBitIndex = 5,
                    EndBitIndex = 4,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     BOutResRegulation1
        /// </summary>
        public byte BOutResRegulation1
        {
            get => _bOutResRegulation1;
            set
            {
                if (_bOutResRegulation1 == value)
                    return;
                _bOutResRegulation1 = value;
                // B-channel copy of group 13 bits 5-4.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 13,
                    RGBType = ChipCommon.Interfaces.RGBType.B,
                    StartBitIndex = 5,
                    EndBitIndex = 4,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     ROutResRegulation2
        /// </summary>
        public byte ROutResRegulation2
        {
            get => _rOutResRegulation2;
            set
            {
                if (_rOutResRegulation2 == value)
                    return;
                _rOutResRegulation2 = value;
                // This is group 13 R bits 1-0, a two-bit field from 0 to 3, below
                // ROutResRegulation1 in bits 5-4 of the same byte.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 13,
                    RGBType = ChipCommon.Interfaces.RGBType.R,
                    StartBitIndex = 1,
                    EndBitIndex = 0,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     GOutResRegulation2
        /// </summary>
        public byte GOutResRegulation2
        {
            get => _gOutResRegulation2;
            set
            {
                if (_gOutResRegulation2 == value)
                    return;
                _gOutResRegulation2 = value;
                // G-channel copy of group 13 bits 1-0.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 13,
                    RGBType = ChipCommon.Interfaces.RGBType.G,
                    StartBitIndex = 1,
                    EndBitIndex = 0,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     BOutResRegulation2
        /// </summary>
        public byte BOutResRegulation2
        {
            get => _bOutResRegulation2;
            set
            {
                if (_bOutResRegulation2 == value)
                    return;
                _bOutResRegulation2 = value;
                // B-channel copy of group 13 bits 1-0.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 13,
                    RGBType = ChipCommon.Interfaces.RGBType.B,
                    StartBitIndex = 1,
                    EndBitIndex = 0,
                    Value = value
                }; UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        #region VDS电压值

        /// <summary>
        ///     R红VDSVoltageItemList
        /// </summary>
        public ObservableCollection<string> RVDSVoltageItemList
        {
            get => _rVDSVoltageItemList;
            set
            {
                // The list setters only swap the collection and raise PropertyChanged. They have
                // no equality guard and send nothing toward the chip.
                _rVDSVoltageItemList = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     R选项值
        /// </summary>
        public int SelectedRVDSVoltage
        {
            get => _selectedRVDSVoltage;
            set
            {
                // The selected index is the two-bit register value itself. Index 0 picks the first
                // string of RVDSVoltageItemList and index 3 the last.
                if (value == _selectedRVDSVoltage) return;
                _selectedRVDSVoltage = value;
                var models = new List<ChipCommon.Interfaces.UCPropertyNotifyModel>();
                // This is group 20 R bits 7-6. Bits 5-0 of the same group are RCurrentGain, so the
                // VDS choice and the current gain share one register byte. The int index is cast
                // to byte before it is sent.
                models.Add(new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 20,
                    RGBType = ChipCommon.Interfaces.RGBType.R,
                    StartBitIndex = 7,
                    EndBitIndex = 6,
                    Value = (byte)value
                }
                    );
                UCPropertyNotify?.Invoke(models)
                    ;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     GVDSVoltageItemList
        /// </summary>
        public ObservableCollection<string> GVDSVoltageItemList
        {
            get => _gVDSVoltageItemList;
            set
            {
                _gVDSVoltageItemList = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     G选项值
        /// </summary>
        public int SelectedGVDSVoltage
        {
            get => _selectedGVDSVoltage;
            set
            {
                if (value == _selectedGVDSVoltage) return;
                _selectedGVDSVoltage = value;
                var models = new List<ChipCommon.Interfaces.UCPropertyNotifyModel>();
                // G-channel copy of group 20 bits 7-6, indexed into GVDSVoltageItemList.
                models.Add(new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 20,
                    RGBType = ChipCommon.Interfaces.RGBType.G,
                    StartBitIndex = 7,
                    EndBitIndex = 6,
                    Value = (byte)value
                }
                    );
                UCPropertyNotify?.Invoke(models);
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     BVDSVoltageItemList
        /// </summary>
        public ObservableCollection<string> BVDSVoltageItemList
        {
            get => _bVDSVoltageItemList;
            set
            {
                _bVDSVoltageItemList = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     B选项值
        /// </summary>
        public int SelectedBVDSVoltage
        {
            get => _selectedBVDSVoltage;
            set
            {
                if (value == _selectedBVDSVoltage) return;
                _selectedBVDSVoltage = value;
                var models = new List<ChipCommon.Interfaces.UCPropertyNotifyModel>();
                // B-channel copy of group 20 bits 7-6, indexed into BVDSVoltageItemList.
                models.Add(new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 20,
                    RGBType = ChipCommon.Interfaces.RGBType.B,
                    StartBitIndex = 7,
                    EndBitIndex = 6,
                    Value = (byte)value
                }
                   );
                UCPropertyNotify?.Invoke(models)
                    ;
                RaisePropertyChanged();
            }
        }

        #endregion

        /// <summary>
        ///     R LED短路检测选项1
        /// </summary>
        public byte RLEDShortCircuitOpt1
        {
            get => _rLEDShortCircuitOptl;
            set
            {
                if (_rLEDShortCircuitOptl == value)
                    return;
                _rLEDShortCircuitOptl = value;
                // This is group 29 R bits 3-0, values 0 to 15. Case 29 of SetUCPropertyValue reads
                // it back from register.R.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 29,
                    RGBType = ChipCommon.Interfaces.RGBType.R,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     G LED短路检测选项1
        /// </summary>
        public byte GLEDShortCircuitOpt1
        {
            get => _gLEDShortCircuitOpt1;
            set
            {
                if (_gLEDShortCircuitOpt1 == value)
                    return;
                _gLEDShortCircuitOpt1 = value;
                // G-channel copy of group 29 bits 3-0.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 29,
                    RGBType = ChipCommon.Interfaces.RGBType.G,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     B LED短路检测选项1
        /// </summary>
        public byte BLEDShortCircuitOpt1
        {
            get => _bLEDShortCircuitOpt1;
            set
            {
                if (_bLEDShortCircuitOpt1 == value)
                    return;
                _bLEDShortCircuitOpt1 = value;
                // B-channel copy of group 29 bits 3-0.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 29,
                    RGBType = ChipCommon.Interfaces.RGBType.B,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     R LED 短路检测选项1 时间
        /// </summary>
        public byte RLEDShortCircuitOpt1Time
        {
            get => _rLEDShortCircuitOpt1Time;
            set
            {
                if (_rLEDShortCircuitOpt1Time == value)
                    return;
                _rLEDShortCircuitOpt1Time = value;
                // This is group 12 R bits 1-0, with an offset of one. The UI value 1 to 4 is sent
                // as 0 to 3, and SetUCPropertyValue adds 1 when reading. For example, a register
                // value of 2 shows as 3, and choosing 3 sends 2 again.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 12,
                    RGBType = ChipCommon.Interfaces.RGBType.R,
                    StartBitIndex = 1,
                    EndBitIndex = 0,
                    Value = value - 1
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     G LED 短路检测选项1 时间
        /// </summary>
        public byte GLEDShortCircuitOpt1Time
        {
            get => _gLEDShortCircuitOpt1Time;
            set
            {
                if (_gLEDShortCircuitOpt1Time == value)
                    return;
                _gLEDShortCircuitOpt1Time = value;
                // G-channel copy of group 12 bits 1-0 with the same minus-one offset.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 12,
                    RGBType = ChipCommon.Interfaces.RGBType.G,
                    StartBitIndex = 1,
                    EndBitIndex = 0,
                    Value = value - 1
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     B LED 短路检测选项1 时间
        /// </summary>
        public byte BLEDShortCircuitOpt1Time
        {
            get => _bLEDShortCircuitOpt1Time;
            set
            {
                if (_bLEDShortCircuitOpt1Time == value)
                    return;
                _bLEDShortCircuitOpt1Time = value;
                // B-channel copy of group 12 bits 1-0 with the same minus-one offset.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 12,
                    RGBType = ChipCommon.Interfaces.RGBType.B,
                    StartBitIndex = 1,
                    EndBitIndex = 0,
                    Value = value - 1
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }


        /// <summary>
        ///     RLED短路检测选项2
        /// </summary>
        public byte RLEDShortCircuitOpt2
        {
            get => _rLEDShortCircuitOpt2;
            set
            {
                if (_rLEDShortCircuitOpt2 == value)
                    return;
                _rLEDShortCircuitOpt2 = value;
                // This is group 22 R bits 7-4, the upper four bits, values 0 to 15.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 22,
                    RGBType = ChipCommon.Interfaces.RGBType.R,
                    StartBitIndex = 7,
                    EndBitIndex = 4,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     GLED短路检测选项2
        /// </summary>
        public byte GLEDShortCircuitOpt2
        {
            get => _gLEDShortCircuitOpt2;
            set
            {
                if (_gLEDShortCircuitOpt2 == value)
                    return;
                _gLEDShortCircuitOpt2 = value;
                // G-channel copy of group 22 bits 7-4.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 22,
                    RGBType = ChipCommon.Interfaces.RGBType.G,
                    StartBitIndex = 7,
                    EndBitIndex = 4,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     BLED短路检测选项2
        /// </summary>
        public byte BLEDShortCircuitOpt2
        {
            get => _bLEDShortCircuitOpt2;
            set
            {
                if (_bLEDShortCircuitOpt2 == value)
                    return;
                _bLEDShortCircuitOpt2 = value;
                // B-channel copy of group 22 bits 7-4.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 22,
                    RGBType = ChipCommon.Interfaces.RGBType.B,
                    StartBitIndex = 7,
                    EndBitIndex = 4,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     R过蓝边级数值
        /// </summary>
        public byte RLEDShortCircuitOpt3
        {
            get => _rLEDShortCircuitOpt3;
            set
            {
                if (_rLEDShortCircuitOpt3 == value)
                    return;
                _rLEDShortCircuitOpt3 = value;
                // This is group 27 R bits 3-0, values 0 to 15. Bit 7 of the same byte is
                // RLEDShortCircuitOpt3En, so the level and its enable share one byte.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 27,
                    RGBType = ChipCommon.Interfaces.RGBType.R,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     G过蓝边级数值
        /// </summary>
        public byte GLEDShortCircuitOpt3
        {
            get => _gLEDShortCircuitOpt3;
            set
            {
                if (_gLEDShortCircuitOpt3 == value)
                    return;
                _gLEDShortCircuitOpt3 = value;
                // G-channel copy of group 27 bits 3-0.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 27,
                    RGBType = ChipCommon.Interfaces.RGBType.G,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = value
                };UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }


        /// <summary>
        ///     B过蓝边级数值
        /// </summary>
        public byte BLEDShortCircuitOpt3
        {
            get => _bLEDShortCircuitOpt3;
            set
            {
                if (_bLEDShortCircuitOpt3 == value)
                    return;
                _bLEDShortCircuitOpt3 = value;
                // B-channel copy of group 27 bits 3-0.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel()
                {
                    Index = 27,
                    RGBType = ChipCommon.Interfaces.RGBType.B,
                    StartBitIndex = 3,
                    EndBitIndex = 0,
                    Value = value
                }
                    ;
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> { un });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     R过蓝边使能
        /// </summary>
        public bool RLEDShortCircuitOpt3En
        {
            get => _rLEDShortCircuitOpt3En;
            set
            {
                if (_rLEDShortCircuitOpt3En == value)
                    return;
                _rLEDShortCircuitOpt3En = value;
                // Group 27 bit 7 on R; true is sent as 1 and false as 0. When decoding,
                // SetUCPropertyValue sets the flag only if the bit reads exactly 1.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 27,
                    RGBType = ChipCommon.Interfaces.RGBType.R,
                    StartBitIndex = 7,
                    EndBitIndex = 7,
                    Value = Convert.ToInt32(value)
                };UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     G过蓝边使能
        /// </summary>
        public bool GLEDShortCircuitOpt3En
        {
            get => _gLEDShortCircuitOpt3En;
            set
            {
                if (_gLEDShortCircuitOpt3En == value)
                    return;
                _gLEDShortCircuitOpt3En = value;
                // G-channel copy of the group 27 bit 7 enable.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 27,
                    RGBType = ChipCommon.Interfaces.RGBType.G,
                    StartBitIndex = 7,
                    EndBitIndex = 7,
                    Value = Convert.ToInt32(value)
                };UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     B过蓝边使能
        /// </summary>
        public bool BLEDShortCircuitOpt3En
        {
            get => _bLEDShortCircuitOpt3En;
            set
            {
                if (_bLEDShortCircuitOpt3En == value)
                    return;
                _bLEDShortCircuitOpt3En = value;
                // B-channel copy of the group 27 bit 7 enable.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 27,
                    RGBType = ChipCommon.Interfaces.RGBType.B,
                    StartBitIndex = 7,
                    EndBitIndex = 7,
                    Value = Convert.ToInt32(value)
                };UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     R行方向耦合选项
        /// </summary>
        public byte RCouplingOptimizationType
        {
            get => _rCouplingOptimizationType;
            set
            {
                if (_rCouplingOptimizationType == value)
                    return;
                _rCouplingOptimizationType = value;
                // This is group 7 R bit 5, a single bit, so only 0 and 1 make sense for this byte
                // property. Bit 7 of group 7 is one of the four bits that SmartEnergySave writes.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 7,
                    RGBType = ChipCommon.Interfaces.RGBType.R,
                    StartBitIndex = 5,
                    EndBitIndex = 5,
                    Value = Convert.ToInt32(value)
                };UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }


        /// <summary>
        ///     G行方向耦合选项
        /// </summary>
        public byte GCouplingOptimizationType
        {
            get => _gCouplingOptimizationType;
            set
            {
                if (_gCouplingOptimizationType == value)
                    return;
                _gCouplingOptimizationType = value;
                // G-channel copy of group 7 bit 5.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 7,
                    RGBType = ChipCommon.Interfaces.RGBType.G,
                    StartBitIndex = 5,
                    EndBitIndex = 5,
                    Value = Convert.ToInt32(value)
                };UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     B行方向耦合选项
        /// </summary>
        public byte BCouplingOptimizationType
        {
            get => _bCouplingOptimizationType;
            set
            {
                if (_bCouplingOptimizationType == value)
                    return;
                _bCouplingOptimizationType = value;
                // B-channel copy of group 7 bit 5.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 7,
                    RGBType = ChipCommon.Interfaces.RGBType.B,
                    StartBitIndex = 5,
                    EndBitIndex = 5,
                    Value = Convert.ToInt32(value)
                }; UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> { un });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     R跨板处理1
        /// </summary>
        public ushort RCrossBoardOptimization1
        {
            get => _rCrossBoardOptimization1;
            set
            {
                if (_rCrossBoardOptimization1 == value)
                    return;
                _rCrossBoardOptimization1 = value;
                // Splits a ten-bit value into two parts. The high part is bits 9-8, stored in
                // group 9 bits 1-0, and the low part is bits 7-0, stored in group 10. For example,
                // 677 = 0x2A5 gives High = 2 and Low = 0xA5. Bits above 9 are masked off, so 0x4A5
                // gives High = 0. High is set before Low, and each half's setter sends its own
                // notification and recomputes the combined field.
                RCrossBoardOptimization1High = (byte)((value >> 8) & 0x3);
                RCrossBoardOptimization1Low = (byte)(value & 0xFF);
                // Raised after both halves are assigned; each half also raises this property by
                // name.
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     R跨板处理1Low
        /// </summary>
        public byte RCrossBoardOptimization1Low
        {
            get => _rCrossBoardOptimization1Low;
            set
            {
                if (_rCrossBoardOptimization1Low == value)
                    return;
                _rCrossBoardOptimization1Low = value;
                // This writes the whole byte of group 10 on R, bits 7 to 0.
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel>
                {
                    new ChipCommon.Interfaces.UCPropertyNotifyModel
                    {
                        Index = 10,
                        RGBType = ChipCommon.Interfaces.RGBType.R,
                        StartBitIndex = 7,
                        EndBitIndex = 0,
                        Value = value
                    }}
                );
                // Rebuilds the combined value from RegisterList rather than from the two half
                // fields. Bits 1-0 of RegisterList[9].R become bits 9-8, and RegisterList[10].R
                // supplies the low byte, so the result follows whatever RegisterList holds at this
                // moment. RegisterList must be set first (SetAllRegisterToNormalMode), or this
                // line throws NullReferenceException.
                _rCrossBoardOptimization1 = (ushort)(UIntOperation.GetBitsValue(RegisterList[9].R, 1, 0) << 8
                                                     |
                                                     UIntOperation.GetBitsValue(RegisterList[10].R, 7, 0));
                // Raised by name so that bindings to the combined ten-bit property pick up the
                // value just rebuilt.
                RaisePropertyChanged("RCrossBoardOptimization1");
            }
        }

        /// <summary>
        ///     R跨板处理1HIGH
        /// </summary>
        public byte RCrossBoardOptimization1High
        {
            get => _rCrossBoardOptimization1High;
            set
            {
                if (_rCrossBoardOptimization1High == value)
                    return;
                _rCrossBoardOptimization1High = value;
                // This is group 9 R bits 1-0, the top two bits of the ten-bit cross-board value.
                // Bits 4-2 of the same byte belong to RLowGrayUniformity.
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel>
                {
                    new ChipCommon.Interfaces.UCPropertyNotifyModel
                    {
                        Index = 9,
                        RGBType = ChipCommon.Interfaces.RGBType.R,
                        StartBitIndex = 1,
                        EndBitIndex = 0,
                        Value = value
                    }}
                );
                // Same rebuild from RegisterList[9] and [10] as the Low setter, so it also needs
                // RegisterList to be set.
                _rCrossBoardOptimization1 = (ushort)(UIntOperation.GetBitsValue(RegisterList[9].R, 1, 0) << 8
                                                     |
                                                     UIntOperation.GetBitsValue(RegisterList[10].R, 7, 0));
                RaisePropertyChanged("RCrossBoardOptimization1");
            }
        }

        /// <summary>
        ///     G跨板处理1
        /// </summary>
        public ushort GCrossBoardOptimization1
        {
            get => _gCrossBoardOptimization1;
            set
            {
                if (_gCrossBoardOptimization1 == value)
                    return;
                _gCrossBoardOptimization1 = value;
                // G-channel split: bits 9-8 go to group 9 bits 1-0, and bits 7-0 go to group 10.
                // High is set first, then Low.
                GCrossBoardOptimization1High = (byte)((value >> 8) & 0x3);
                GCrossBoardOptimization1Low = (byte)(value & 0xFF);
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     G跨板处理1Low
        /// </summary>
        public byte GCrossBoardOptimization1Low
        {
            get => _gCrossBoardOptimization1Low;
            set
            {
                if (_gCrossBoardOptimization1Low == value)
                    return;
                _gCrossBoardOptimization1Low = value;
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel>
                {
                    new ChipCommon.Interfaces.UCPropertyNotifyModel
                    {
                        Index = 10,
                        RGBType = ChipCommon.Interfaces.RGBType.G,
                        StartBitIndex = 7,
                        EndBitIndex = 0,
                        Value = value
                    }}
                );
                // Rebuilds the G combined value from RegisterList[9].G bits 1-0 and
                // RegisterList[10].G bits 7-0.
                _gCrossBoardOptimization1 = (ushort)(UIntOperation.GetBitsValue(RegisterList[9].G, 1, 0) << 8
                                                     |
                                                     UIntOperation.GetBitsValue(RegisterList[10].G, 7, 0));
                RaisePropertyChanged("GCrossBoardOptimization1");
            }
        }

        /// <summary>
        ///     G跨板处理1HIGH
        /// </summary>
        public byte GCrossBoardOptimization1High
        {
            get => _gCrossBoardOptimization1High;
            set
            {
                if (_gCrossBoardOptimization1High == value)
                    return;
                _gCrossBoardOptimization1High = value;
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel>
                {
                    new ChipCommon.Interfaces.UCPropertyNotifyModel
                    {
                        Index = 9,
                        RGBType = ChipCommon.Interfaces.RGBType.G,
                        StartBitIndex = 1,
                        EndBitIndex = 0,
                        Value = value
                    }}
                );
                // Same G rebuild after the high half changes.
                _gCrossBoardOptimization1 = (ushort)(UIntOperation.GetBitsValue(RegisterList[9].G, 1, 0) << 8
                                                     |
                                                     UIntOperation.GetBitsValue(RegisterList[10].G, 7, 0));
                RaisePropertyChanged("GCrossBoardOptimization1");
            }
        }

        /// <summary>
        ///     B跨板处理1
        /// </summary>
        public ushort BCrossBoardOptimization1
        {
            get => _bCrossBoardOptimization1;
            set
            {
                if (_bCrossBoardOptimization1 == value)
                    return;
                _bCrossBoardOptimization1 = value;
                // B-channel split of the ten-bit value, with High set before Low.
                BCrossBoardOptimization1High = (byte)((value >> 8) & 0x3);
                BCrossBoardOptimization1Low = (byte)(value & 0xFF);
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     B跨板处理1Low
        /// </summary>
        public byte BCrossBoardOptimization1Low
        {
            get => _bCrossBoardOptimization1Low;
            set
            {
                if (_bCrossBoardOptimization1Low == value)
                    return;
                _bCrossBoardOptimization1Low = value;
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel>
                {
                    new ChipCommon.Interfaces.UCPropertyNotifyModel
                    {
                        Index = 10,
                        RGBType = ChipCommon.Interfaces.RGBType.B,
                        StartBitIndex = 7,
                        EndBitIndex = 0,
                        Value = value
                    }}
                );
                // Rebuilds the B combined value from RegisterList[9].B and RegisterList[10].B.
                _bCrossBoardOptimization1 = (ushort)(UIntOperation.GetBitsValue(RegisterList[9].B, 1, 0) << 8
                                                     |
                                                     UIntOperation.GetBitsValue(RegisterList[10].B, 7, 0));
                RaisePropertyChanged("BCrossBoardOptimization1");
            }
        }

        /// <summary>
        ///     B跨板处理1HIGH
        /// </summary>
        public byte BCrossBoardOptimization1High
        {
            get => _bCrossBoardOptimization1High;
            set
            {
                if (_bCrossBoardOptimization1High == value)
                    return;
                _bCrossBoardOptimization1High = value;
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel>
                {
                    new ChipCommon.Interfaces.UCPropertyNotifyModel
                    {
                        Index = 9,
                        RGBType = ChipCommon.Interfaces.RGBType.B,
                        StartBitIndex = 1,
                        EndBitIndex = 0,
                        Value = value
                    }}
                );
                // Same B rebuild after the high half changes; RegisterList must already be set.
                _bCrossBoardOptimization1 = (ushort)(UIntOperation.GetBitsValue(RegisterList[9].B, 1, 0) << 8
                                                     | UIntOperation.GetBitsValue(RegisterList[10].B, 7, 0));
                RaisePropertyChanged("BCrossBoardOptimization1");
            }
        }

        /// <summary>
        ///     R耐压精度值
        /// </summary>
        public ObservableCollection<string> RResistorSelectItemList
        {
            get => _rResistorSelectItemList;
            set
            {
                // Only swaps the list and raises PropertyChanged; nothing is sent.
                _rResistorSelectItemList = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     R耐压精度值选项值
        /// </summary>
        public int SelectedRResistorSelect
        {
            get => _selectedRResistorSelect;
            set
            {
                if (value == _selectedRResistorSelect) return;
                _selectedRResistorSelect = value;
                var models = new List<ChipCommon.Interfaces.UCPropertyNotifyModel>();
                // This is group 31 R bits 5-4, two bits from 0 to 3, matching the four entries of
                // RResistorSelectItemList. OnBtnDefaultParamCmd preserves group 31 bits 2-0, which
                // do not overlap this field.
                models.Add(new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 31,
                    RGBType = ChipCommon.Interfaces.RGBType.R,
                    StartBitIndex = 5,
                    EndBitIndex = 4,
                    Value = (byte)value
                }
                    );
                UCPropertyNotify?.Invoke(models);
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     G耐压精度值
        /// </summary>
        public ObservableCollection<string> GResistorSelectItemList
        {
            get => _gResistorSelectItemList;
            set
            {
                _gResistorSelectItemList = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     G耐压精度值选项值
        /// </summary>
        public int SelectedGResistorSelect
        {
            get => _selectedGResistorSelect;
            set
            {
                if (value == _selectedGResistorSelect) return;
                _selectedGResistorSelect = value;
                var models = new List<ChipCommon.Interfaces.UCPropertyNotifyModel>();
                // G-channel copy of group 31 bits 5-4.
                models.Add(new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 31,
                    RGBType = ChipCommon.Interfaces.RGBType.G,
                    StartBitIndex = 5,
                    EndBitIndex = 4,
                    Value = (byte)value
                }
                    );
                UCPropertyNotify?.Invoke(models)
                    ;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     B耐压精度值
        /// </summary>
        public ObservableCollection<string> BResistorSelectItemList
        {
            get => _bResistorSelectItemList;
            set
            {
                _bResistorSelectItemList = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     B耐压精度值选项值
        /// </summary>
        public int SelectedBResistorSelect
        {
            get => _selectedBResistorSelect;
            set
            {
                if (value == _selectedBResistorSelect) return;
                _selectedBResistorSelect = value;
                var models = new List<ChipCommon.Interfaces.UCPropertyNotifyModel>();
                // B-channel copy of group 31 bits 5-4.
                models.Add(new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 31,
                    RGBType = ChipCommon.Interfaces.RGBType.B,
                    StartBitIndex = 5,
                    EndBitIndex = 4,
                    Value = (byte)value
                }
                    );
                UCPropertyNotify?.Invoke(models)
                    ;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     R坏点阈值等级
        /// </summary>
        public byte RRemoveBadPointLevel
        {
            get => _rRemoveBadPointLevel;
            set
            {
                if (_rRemoveBadPointLevel == value)
                    return;
                _rRemoveBadPointLevel = value;
                // This is group 18 R bits 2-0, a three-bit level from 0 to 7, below
                // RLowGrayCompensation1 in bits 6-4.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 18,
                    RGBType = ChipCommon.Interfaces.RGBType.R,
                    StartBitIndex = 2,
                    EndBitIndex = 0,
                    Value = value
                };UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }


        /// <summary>
        ///     G坏点阈值等级
        /// </summary>
        public byte GRemoveBadPointLevel
        {
            get => _gRemoveBadPointLevel;
            set
            {
                if (_gRemoveBadPointLevel == value)
                    return;
                _gRemoveBadPointLevel = value;
                // G-channel copy of group 18 bits 2-0.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 18,
                    RGBType = ChipCommon.Interfaces.RGBType.G,
                    StartBitIndex = 2,
                    EndBitIndex = 0,
                    Value = value
                };UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }


        /// <summary>
        ///     B坏点阈值等级
        /// </summary>
        public byte BRemoveBadPointLevel
        {
            get => _bRemoveBadPointLevel;
            set
            {
                if (_bRemoveBadPointLevel == value)
                    return;
                _bRemoveBadPointLevel = value;
                // B-channel copy of group 18 bits 2-0.
                var un = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 18,
                    RGBType = ChipCommon.Interfaces.RGBType.B,
                    StartBitIndex = 2,
                    EndBitIndex = 0,
                    Value = value
                };UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> {un});
                RaisePropertyChanged();
            }
        }


        /// <summary>
        ///     省电模式使能
        /// </summary>
        public bool SmartEnergySave
        {
            get => _SmartEnergySave;
            set
            {
                if (_SmartEnergySave == value)
                    return;
                _SmartEnergySave = value;
                var models = new List<ChipCommon.Interfaces.UCPropertyNotifyModel>();
                // Four shared-channel bits change together: group 16 bit 6, group 9 bit 5, group 8
                // bit 7 and group 7 bit 7. Enabling writes 0, 1, 0 and 0 to them, and disabling
                // writes 1, 0, 1 and 1. getsmart tests for exactly the enabled pattern, while
                // SetUCPropertyValue decodes only bit 7 of group 7 (0 means enabled).
                models.Add(new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 16,
                    RGBType = ChipCommon.Interfaces.RGBType.Other,
                    StartBitIndex = 6,
                    EndBitIndex = 6,
                    Value = (value ? (byte)0 : (byte)1)
                }
                    );
                models.Add(new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 9,
                    RGBType = ChipCommon.Interfaces.RGBType.Other,
                    StartBitIndex = 5,
                    EndBitIndex = 5,
                    Value = value ? 1 : 0
                }
                    );
                models.Add(new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 8,
                    RGBType = ChipCommon.Interfaces.RGBType.Other,
                    StartBitIndex = 7,
                    EndBitIndex = 7,
                    Value = value ? 0 : 1
                }
                    );
                models.Add(new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 7,
                    RGBType = ChipCommon.Interfaces.RGBType.Other,
                    StartBitIndex = 7,
                    EndBitIndex = 7,
                    Value = value ? 0 : 1
                }
                    );
                UCPropertyNotify?.Invoke(models);
                RaisePropertyChanged();
            }
        }


        /// <summary>
        ///     坏点侦查等级
        /// </summary>
        public bool RemoveBadPointEn
        {
            get => _removeBadPointEn;
            set
            {
                if (_removeBadPointEn == value)
                    return;
                _removeBadPointEn = value;
                // Sets two shared-channel bits to the same value in one notification: group 18 bit
                // 3 and group 17 bit 5. SetUCPropertyValue reads back only group 17 bit 5.
                // RemoveBadPointsEnable reads the current value of this property when it fills its
                // packets.
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel>
                    {
                        new ChipCommon.Interfaces.UCPropertyNotifyModel
                        {
                            Index = 18,
                            RGBType = ChipCommon.Interfaces.RGBType.Other,
                            StartBitIndex = 3,
                            EndBitIndex = 3,
                            Value = value ? 1:0
                        },
                        new ChipCommon.Interfaces.UCPropertyNotifyModel
                        {
                            Index = 17,
                            RGBType = ChipCommon.Interfaces.RGBType.Other,
                            StartBitIndex = 5,
                            EndBitIndex = 5,
                            Value = value ? 1:0
                        }
                    }
                   );
                RaisePropertyChanged();
            }
        }




        /// <summary>
        ///     red
        /// </summary>
        public ushort RCurrentGain
        {
            get => _rCurrentGain;
            set
            {
                if (value == _rCurrentGain) return;
                _rCurrentGain = value;
                // This is group 20 R bits 5-0, six bits from 0 to 63, matching the 64
                // RegistorValue entries of the default gain step table. Bits 7-6 of the same byte
                // hold the VDS selection.
                var models = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 20,
                    RGBType = ChipCommon.Interfaces.RGBType.R,
                    StartBitIndex = 5,
                    EndBitIndex = 0,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> { models});
                // 更新接收卡参数
                _recieverConstData.ChipRegisterGroups[20].Red = UIntOperation.SetBitsValue(
                    _recieverConstData.ChipRegisterGroups[20].Red,
                    5, 0, value);
                RaisePropertyChanged();
                // While SynAdjustEnable is set, the value is copied to G and B. The sibling
                // setters copy back, but the equality guards end the chain. For example, R = 30
                // sets G = 30; G's sync finds R unchanged and sets B = 30; B's sync finds R and G
                // already 30. The final BCurrentGain = value then returns at once.
                if (SynAdjustEnable)
                {
                    GCurrentGain = value;
                    BCurrentGain = value;
                }
            }
        }


        /// <summary>
        ///     green
        /// </summary>
        public ushort GCurrentGain
        {
            get => _gCurrentGain;
            set
            {
                if (value == _gCurrentGain) return;
                _gCurrentGain = value;
                // G-channel copy of group 20 bits 5-0; the same bits are also written into
                // _recieverConstData group 20 Green below.
                var models = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 20,
                    RGBType = ChipCommon.Interfaces.RGBType.G,
                    StartBitIndex = 5,
                    EndBitIndex = 0,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> { models });
                // 更新接收卡参数
                _recieverConstData.ChipRegisterGroups[20].Green = UIntOperation.SetBitsValue(
                    _recieverConstData.ChipRegisterGroups[20].Green,
                    5, 0, value);
                RaisePropertyChanged();
                // Same guarded mutual copy as the R setter, this time to R and B; the guards stop
                // it after one pass.
                if (SynAdjustEnable)
                {
                    RCurrentGain = value;
                    BCurrentGain = value;
                }
            }
        }



        /// <summary>
        ///     blue
        /// </summary>
        public ushort BCurrentGain
        {
            get => _bCurrentGain;
            set
            {
                if (value == _bCurrentGain) return;
                _bCurrentGain = value;
                // B-channel copy of group 20 bits 5-0, also written into _recieverConstData group
                // 20 Blue.
                var models = new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 20,
                    RGBType = ChipCommon.Interfaces.RGBType.B,
                    StartBitIndex = 5,
                    EndBitIndex = 0,
                    Value = value
                };
                UCPropertyNotify?.Invoke(new List<ChipCommon.Interfaces.UCPropertyNotifyModel> { models });
                // 更新接收卡参数
                _recieverConstData.ChipRegisterGroups[20].Blue = UIntOperation.SetBitsValue(
                    _recieverConstData.ChipRegisterGroups[20].Blue,
                    5, 0, value);
                RaisePropertyChanged();
                // Same guarded copy to R and G; equal values return early, so the recursion ends.
                if (SynAdjustEnable)
                {
                    RCurrentGain = value;
                    GCurrentGain = value;
                }
            }
        }

        /// <summary>
        ///     同步调节使能
        /// </summary>
        public bool SynAdjustEnable
        {
            get => _synAdjustEnable;
            set
            {
                if (_synAdjustEnable == value)
                    return;
                _synAdjustEnable = value;
                var models = new List<ChipCommon.Interfaces.UCPropertyNotifyModel>();
                // This is group 0 V field bit 0. In this class RGBType.CurrentGain marks the V
                // field, as case 0 of SetUCPropertyValue reads it from register.V. Turning sync on
                // sends only the flag and does not align the three gains.
                models.Add(new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 0,
                    RGBType = ChipCommon.Interfaces.RGBType.CurrentGain,
                    StartBitIndex = 0,
                    EndBitIndex = 0,
                    Value = value ? 1 : 0
                }
                    );
                UCPropertyNotify?.Invoke(models);
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 红坏点详细增益值
        /// </summary>
        public ushort RRemoveBadPointGain
        {
            get => _rRemoveBadPointGain;
            set
            {
                if (value == _rRemoveBadPointGain) return;
                _rRemoveBadPointGain = value;
                // This is group 3 V field bits 5-0, values 0 to 63. The G and B bad-point gains
                // use groups 4 and 5 at the same bits.
                var models = new List<ChipCommon.Interfaces.UCPropertyNotifyModel>
                {
                    new ChipCommon.Interfaces.UCPropertyNotifyModel
                    {
                        Index = 3,
                        RGBType = ChipCommon.Interfaces.RGBType.CurrentGain,
                        StartBitIndex = 5,
                        EndBitIndex = 0,
                        Value = value
                    }
                };
              UCPropertyNotify?.Invoke(models)
                   ;

                RaisePropertyChanged();
                // Same guarded mutual copy as the current gains, but controlled by
                // RemoveBadPointGainSync instead of SynAdjustEnable.
                if (RemoveBadPointGainSync)
                {
                    GRemoveBadPointGain = value;
                    BRemoveBadPointGain = value;
                }
            }
        }


        /// <summary>
        ///     GRemoveBadPointGain
        /// </summary>
        public ushort GRemoveBadPointGain
        {
            get => _gRemoveBadPointGain;
            set
            {
                if (value == _gRemoveBadPointGain) return;
                _gRemoveBadPointGain = value;
                // G bad-point gain goes to group 4 V field bits 5-0.
                var models = new List<ChipCommon.Interfaces.UCPropertyNotifyModel>
                {
                    new ChipCommon.Interfaces.UCPropertyNotifyModel
                    {
                        Index = 4,
                        RGBType = ChipCommon.Interfaces.RGBType.CurrentGain,
                        StartBitIndex = 5,
                        EndBitIndex = 0,
                        Value = value
                    }
                };
                UCPropertyNotify?.Invoke(models);
                RaisePropertyChanged();
                // Copies to R and B when bad-point gain sync is on; equal values stop the chain.
                if (RemoveBadPointGainSync)
                {
                    RRemoveBadPointGain = value;
                    BRemoveBadPointGain = value;
                }
            }
        }

        /// <summary>
        ///     BRemoveBadPointGain
        /// </summary>
        public ushort BRemoveBadPointGain
        {
            get => _bRemoveBadPointGain;
            set
            {
                if (value == _bRemoveBadPointGain) return;
                _bRemoveBadPointGain = value;
                // B bad-point gain goes to group 5 V field bits 5-0.
                var models = new List<ChipCommon.Interfaces.UCPropertyNotifyModel>
                {
                    new ChipCommon.Interfaces.UCPropertyNotifyModel
                    {
                        Index = 5,
                        RGBType = ChipCommon.Interfaces.RGBType.CurrentGain,
                        StartBitIndex = 5,
                        EndBitIndex = 0,
                        Value = value
                    }
                };
               UCPropertyNotify?.Invoke(models)
                   ;
                RaisePropertyChanged();
                // Copies to R and G when bad-point gain sync is on; the guards end the recursion.
                if (RemoveBadPointGainSync)
                {
                    RRemoveBadPointGain = value;
                    GRemoveBadPointGain = value;
                }
            }
        }

        /// <summary>
        ///     增益属性坏点详细是否同步调节
        /// </summary>
        public bool RemoveBadPointGainSync
        {
            get => _removeBadPointGainSync;
            set
            {
                if (_removeBadPointGainSync == value)
                    return;
                _removeBadPointGainSync = value;
                var models = new List<ChipCommon.Interfaces.UCPropertyNotifyModel>();
                // This is group 0 V field bit 1, next to SynAdjustEnable in bit 0. Like that flag,
                // changing it does not itself align the gains.
                models.Add(new ChipCommon.Interfaces.UCPropertyNotifyModel
                {
                    Index = 0,
                    RGBType = ChipCommon.Interfaces.RGBType.CurrentGain,
                    StartBitIndex = 1,
                    EndBitIndex = 1,
                    Value = value ? 1 : 0
                }
                    );
               UCPropertyNotify?.Invoke(models);
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     电流增益步进信息
        /// </summary>
        public CurrentGainStepInfo GainStepInfo
        {
            get => _gainStepInfo;
            set
            {
                // No equality guard: every assignment raises PropertyChanged, and nothing is sent
                // to the chip.
                _gainStepInfo = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     恢复默认参数命令
        /// </summary>
        public RelayCommand<string> BtnDefaultParamCmd
        {
            get
            {
                // Created on first read and cached; it runs OnBtnDefaultParamCmd with the command
                // parameter string.
                if (null == _btnDefaultParamCmd)
                {
                    _btnDefaultParamCmd = new RelayCommand<string>(OnBtnDefaultParamCmd);
                }
                return _btnDefaultParamCmd;
            }
        }
        #endregion

        #region 寄存器读写

        /// <summary>
        ///     是否处于智能节能状态
        /// </summary>
        public bool getsmart()
        {
            // Smart energy save counts as on only when all four bits agree: group 7 bit 7,
            // group 8 bit 7 and group 16 bit 6 are clear, and group 9 bit 5 is set. Single-&
            // evaluates every read.
            var group7Cleared = UIntOperation.GetBitsValue(_recieverConstData.ChipRegisterGroups[7].Red, 7, 7) == 0;
            var group8Cleared = UIntOperation.GetBitsValue(_recieverConstData.ChipRegisterGroups[8].Red, 7, 7) == 0;
            var group9Set = UIntOperation.GetBitsValue(_recieverConstData.ChipRegisterGroups[9].Red, 5, 5) == 1;
            var group16Cleared = UIntOperation.GetBitsValue(_recieverConstData.ChipRegisterGroups[16].Red, 6, 6) == 0;
            // Reads _recieverConstData, the shared receiver-card data, rather than the
            // SmartEnergySave field or RegisterList. It looks only at the Red member of each of
            // the four groups.
            return group7Cleared & group8Cleared & group9Set & group16Cleared;
        }

        /// <summary>
        ///     根据寄存器值刷新界面属性
        /// </summary>
        public void SetUCPropertyValue(ChipCommon.Model.Register register)
        {
            // Register.Index is one-based. Entries below 1 are skipped, and the switch works on
            // Index - 1, so a register with Index 21 lands in case 20. RegisterList must be set
            // because the cross-board setters reached from cases 9 and 10 index it.
            if (RegisterList == null || register == null || register.Index < 1)
                return;
            // Groups with no case here (1, 2, 6, 8, 11, 14, 16 and 19) are not decoded. Any other
            // group number between 0 and 31 updates its properties through their normal setters,
            // so each change is also notified.
            switch (register.Index - 1)
            {
                case 0:
                    // Group 0 carries only the two V-field flags: bit 1 for bad-point gain sync
                    // and bit 0 for current gain sync. In a list ordered by index, these flags are
                    // set before the gain cases that depend on them.
                    RemoveBadPointGainSync = UIntOperation.GetBitsValue(register.V, 1, 1) != 0;
                    // Each ListTransfer entry's control DataContext is cast to this view-model
                    // type and given the same flag. A DataContext of another type makes the cast
                    // throw. The assignment goes through that view model's own setter, so it
                    // notifies through its own UCPropertyNotify.
                    if (ListTransfer != null)
                    {
                        for (var i = 0; i < ListTransfer.Count; i++)
                        {
                            var vm = (UC_SM16519S_ExtendViewModel)ListTransfer[i].UC_Resister.DataContext;
                            vm.RemoveBadPointGainSync = RemoveBadPointGainSync;
                        }
                    }
                    // Current gain sync comes from bit 0 of the same V value and is copied to
                    // every ListTransfer view model in the same way.
                    SynAdjustEnable = UIntOperation.GetBitsValue(register.V, 0, 0) != 0;
                    if (ListTransfer != null)
                    {
                        for (var i = 0; i < ListTransfer.Count; i++)
                        {
                            var vm = (UC_SM16519S_ExtendViewModel)ListTransfer[i].UC_Resister.DataContext;
                            vm.SynAdjustEnable = SynAdjustEnable;
                        }
                    }
                    break;
                case 3:
                    // Reads V field bits 5-0. If RemoveBadPointGainSync is already true, this
                    // assignment also copies the value to G and B until cases 4 and 5 overwrite
                    // them.
                    RRemoveBadPointGain = (ushort)UIntOperation.GetBitsValue(register.V, 5, 0);
                    if (ListTransfer != null)
                    {
                        for (var i = 0; i < ListTransfer.Count; i++)
                        {
                            var vm = (UC_SM16519S_ExtendViewModel)ListTransfer[i].UC_Resister.DataContext;
                            vm.RRemoveBadPointGain = RRemoveBadPointGain;
                        }
                    }
                    break;
                case 4:
                    // G bad-point gain from group 4 V bits 5-0, copied to every ListTransfer view
                    // model.
                    GRemoveBadPointGain = (ushort)UIntOperation.GetBitsValue(register.V, 5, 0);
                    if (ListTransfer != null)
                    {
                        for (var i = 0; i < ListTransfer.Count; i++)
                        {
                            var vm = (UC_SM16519S_ExtendViewModel)ListTransfer[i].UC_Resister.DataContext;
                            vm.GRemoveBadPointGain = GRemoveBadPointGain;
                        }
                    }
                    break;
                case 5:
                    // B bad-point gain from group 5 V bits 5-0, copied to every ListTransfer view
                    // model.
                    BRemoveBadPointGain = (ushort)UIntOperation.GetBitsValue(register.V, 5, 0);
                    if (ListTransfer != null)
                    {
                        for (var i = 0; i < ListTransfer.Count; i++)
                        {
                            var vm = (UC_SM16519S_ExtendViewModel)ListTransfer[i].UC_Resister.DataContext;
                            vm.BRemoveBadPointGain = BRemoveBadPointGain;
                        }
                    }
                    break;
                case 7:
                    // Each of R, G and B carries its own coupling type in bit 5, while bit 7 of
                    // the R byte alone decides SmartEnergySave, with 0 meaning enabled.
                    RCouplingOptimizationType = (byte)UIntOperation.GetBitsValue(register.R, 5, 5);
                    GCouplingOptimizationType = (byte)UIntOperation.GetBitsValue(register.G, 5, 5);
                    BCouplingOptimizationType = (byte)UIntOperation.GetBitsValue(register.B, 5, 5);
                    SmartEnergySave = UIntOperation.GetBitsValue(register.R, 7, 7) == 0;
                    if (ListTransfer != null)
                    {
                        for (var i = 0; i < ListTransfer.Count; i++)
                        {
                            var vm = (UC_SM16519S_ExtendViewModel)ListTransfer[i].UC_Resister.DataContext;
                            vm.SmartEnergySave = SmartEnergySave;
                        }
                    }
                    break;
                case 9:
                    // The high parts are set first. Each setter rebuilds its combined cross-board
                    // value from RegisterList[9] and [10], so it reads whatever group 10 holds in
                    // RegisterList at this point.
                    RCrossBoardOptimization1High = (byte)UIntOperation.GetBitsValue(register.R, 1, 0);
                    GCrossBoardOptimization1High = (byte)UIntOperation.GetBitsValue(register.G, 1, 0);
                    BCrossBoardOptimization1High = (byte)UIntOperation.GetBitsValue(register.B, 1, 0);
                    // Bits 4-2 of the same group 9 bytes give the three low-gray uniformity
                    // levels.
                    RLowGrayUniformity = (byte)UIntOperation.GetBitsValue(register.R, 4, 2);
                    GLowGrayUniformity = (byte)UIntOperation.GetBitsValue(register.G, 4, 2);
                    BLowGrayUniformity = (byte)UIntOperation.GetBitsValue(register.B, 4, 2);
                    break;
                case 10:
                    // Whole-byte low parts from group 10. Each setter again rebuilds the combined
                    // ten-bit value from RegisterList.
                    RCrossBoardOptimization1Low = (byte)UIntOperation.GetBitsValue(register.R, 7, 0);
                    GCrossBoardOptimization1Low = (byte)UIntOperation.GetBitsValue(register.G, 7, 0);
                    BCrossBoardOptimization1Low = (byte)UIntOperation.GetBitsValue(register.B, 7, 0);
                    break;
                case 12:
                    // Adding 1 undoes the offset that the Opt1Time setters subtract, so a field
                    // value of 0 shows as 1 and 3 shows as 4.
                    RLEDShortCircuitOpt1Time = (byte)(UIntOperation.GetBitsValue(register.R, 1, 0) + 1);
                    GLEDShortCircuitOpt1Time = (byte)(UIntOperation.GetBitsValue(register.G, 1, 0) + 1);
                    BLEDShortCircuitOpt1Time = (byte)(UIntOperation.GetBitsValue(register.B, 1, 0) + 1);
                    break;
                case 13:
                    // Group 13 splits into bits 5-4 and bits 1-0 per channel, giving two
                    // independent two-bit settings.
                    ROutResRegulation1 = (byte)UIntOperation.GetBitsValue(register.R, 5, 4);
                    GOutResRegulation1 = (byte)UIntOperation.GetBitsValue(register.G, 5, 4);
                    BOutResRegulation1 = (byte)UIntOperation.GetBitsValue(register.B, 5, 4);
                    ROutResRegulation2 = (byte)UIntOperation.GetBitsValue(register.R, 1, 0);
                    GOutResRegulation2 = (byte)UIntOperation.GetBitsValue(register.G, 1, 0);
                    BOutResRegulation2 = (byte)UIntOperation.GetBitsValue(register.B, 1, 0);
                    break;
                case 15:
                    // When a value differs, these assignments also write group 15 into the
                    // receiver card through the setters' WriteReceiverRegister calls.
                    RFirstDarkCompensationTime = (byte)UIntOperation.GetBitsValue(register.R, 7, 4);
                    GFirstDarkCompensationTime = (byte)UIntOperation.GetBitsValue(register.G, 7, 4);
                    BFirstDarkCompensationTime = (byte)UIntOperation.GetBitsValue(register.B, 7, 4);
                    break;
                case 17:
                    // Only bit 5 of the R byte is read. The companion group 18 bit 3, which
                    // RemoveBadPointEn also writes, is not consulted.
                    RemoveBadPointEn = UIntOperation.GetBitsValue(register.R, 5, 5) == 1;
                    if (ListTransfer != null)
                    {
                        for (var i = 0; i < ListTransfer.Count; i++)
                        {
                            var vm = (UC_SM16519S_ExtendViewModel)ListTransfer[i].UC_Resister.DataContext;
                            vm.RemoveBadPointEn = RemoveBadPointEn;
                        }
                    }
                    break;
                case 18:
                    // The three bad-point levels are copied to every ListTransfer view model. The
                    // low-gray compensation fields decoded from the same group just below are not
                    // copied.
                    RRemoveBadPointLevel = (byte)UIntOperation.GetBitsValue(register.R, 2, 0);
                    GRemoveBadPointLevel = (byte)UIntOperation.GetBitsValue(register.G, 2, 0);
                    BRemoveBadPointLevel = (byte)UIntOperation.GetBitsValue(register.B, 2, 0);
                    if (ListTransfer != null)
                    {
                        for (var i = 0; i < ListTransfer.Count; i++)
                        {
                            var vm = (UC_SM16519S_ExtendViewModel)ListTransfer[i].UC_Resister.DataContext;
                            vm.RRemoveBadPointLevel = RRemoveBadPointLevel;
                            vm.GRemoveBadPointLevel = GRemoveBadPointLevel;
                            vm.BRemoveBadPointLevel = BRemoveBadPointLevel;
                        }
                    }
                    RLowGrayCompensation1 = (byte)UIntOperation.GetBitsValue(register.R, 6, 4);
                    GLowGrayCompensation1 = (byte)UIntOperation.GetBitsValue(register.G, 6, 4);
                    BLowGrayCompensation1 = (byte)UIntOperation.GetBitsValue(register.B, 6, 4);
                    break;
                case 20:
                    // Bits 7-6 give the list index 0 to 3 directly, with no offset.
                    SelectedRVDSVoltage = (int)UIntOperation.GetBitsValue(register.R, 7, 6);
                    SelectedGVDSVoltage = (int)UIntOperation.GetBitsValue(register.G, 7, 6);
                    SelectedBVDSVoltage = (int)UIntOperation.GetBitsValue(register.B, 7, 6);
                    // Order matters while SynAdjustEnable is on: R, G and B are set in turn and
                    // each spreads to the others. For example, register values R = 10, G = 20 and
                    // B = 30 leave all three at 30.
                    RCurrentGain = (ushort)UIntOperation.GetBitsValue(register.R, 5, 0);
                    GCurrentGain = (ushort)UIntOperation.GetBitsValue(register.G, 5, 0);
                    BCurrentGain = (ushort)UIntOperation.GetBitsValue(register.B, 5, 0);
                    break;
                case 21:
                    // Upper four bits of group 21 per channel.
                    RLowGrayCompensation2 = (byte)UIntOperation.GetBitsValue(register.R, 7, 4);
                    GLowGrayCompensation2 = (byte)UIntOperation.GetBitsValue(register.G, 7, 4);
                    BLowGrayCompensation2 = (byte)UIntOperation.GetBitsValue(register.B, 7, 4);
                    break;
                case 22:
                    RLEDShortCircuitOpt2 = (byte)UIntOperation.GetBitsValue(register.R, 7, 4);
                    GLEDShortCircuitOpt2 = (byte)UIntOperation.GetBitsValue(register.G, 7, 4);
                    BLEDShortCircuitOpt2 = (byte)UIntOperation.GetBitsValue(register.B, 7, 4);
                    break;
                case 23:
                    // Group 23 supplies two fields per channel: ghost level 1 in bits 3-0 and the
                    // character ghost level in bits 6-4.
                    REliminateGhostLevel1 = (byte)UIntOperation.GetBitsValue(register.R, 3, 0);
                    GEliminateGhostLevel1 = (byte)UIntOperation.GetBitsValue(register.G, 3, 0);
                    BEliminateGhostLevel1 = (byte)UIntOperation.GetBitsValue(register.B, 3, 0);
                    REliminateCharactersGhostLevel = (byte)UIntOperation.GetBitsValue(register.R, 6, 4);
                    GEliminateCharactersGhostLevel = (byte)UIntOperation.GetBitsValue(register.G, 6, 4);
                    BEliminateCharactersGhostLevel = (byte)UIntOperation.GetBitsValue(register.B, 6, 4);
                    break;
                case 24:
                    RFirstDarkCompensationLevel = (byte)UIntOperation.GetBitsValue(register.R, 3, 0);
                    GFirstDarkCompensationLevel = (byte)UIntOperation.GetBitsValue(register.G, 3, 0);
                    BFirstDarkCompensationLevel = (byte)UIntOperation.GetBitsValue(register.B, 3, 0);
                    break;
                case 25:
                    // The cross-board 2 values (bits 3-0) and their enables (bit 7) come from the
                    // same byte per channel. An enable is true only when its bit equals 1.
                    RCrossBoardOptimization2 = (ushort)UIntOperation.GetBitsValue(register.R, 3, 0);
                    GCrossBoardOptimization2 = (ushort)UIntOperation.GetBitsValue(register.G, 3, 0);
                    BCrossBoardOptimization2 = (ushort)UIntOperation.GetBitsValue(register.B, 3, 0);
                    RCrossBoardOptimization2En = UIntOperation.GetBitsValue(register.R, 7, 7) == 1;
                    GCrossBoardOptimization2En = UIntOperation.GetBitsValue(register.G, 7, 7) == 1;
                    BCrossBoardOptimization2En = UIntOperation.GetBitsValue(register.B, 7, 7) == 1;
                    break;
                case 26:
                    // Blank level 2 in bits 3-0 and its enable in bit 7, per channel.
                    RBlank2 = (byte)UIntOperation.GetBitsValue(register.R, 3, 0);
                    GBlank2 = (byte)UIntOperation.GetBitsValue(register.G, 3, 0);
                    BBlank2 = (byte)UIntOperation.GetBitsValue(register.B, 3, 0);
                    RBlank2En = UIntOperation.GetBitsValue(register.R, 7, 7) == 1;
                    GBlank2En = UIntOperation.GetBitsValue(register.G, 7, 7) == 1;
                    BBlank2En = UIntOperation.GetBitsValue(register.B, 7, 7) == 1;
                    break;
                case 27:
                    // Opt3 level in bits 3-0 and its enable in bit 7, per channel.
                    RLEDShortCircuitOpt3 = (byte)UIntOperation.GetBitsValue(register.R, 3, 0);
                    GLEDShortCircuitOpt3 = (byte)UIntOperation.GetBitsValue(register.G, 3, 0);
                    BLEDShortCircuitOpt3 = (byte)UIntOperation.GetBitsValue(register.B, 3, 0);
                    RLEDShortCircuitOpt3En = UIntOperation.GetBitsValue(register.R, 7, 7) == 1;
                    GLEDShortCircuitOpt3En = UIntOperation.GetBitsValue(register.G, 7, 7) == 1;
                    BLEDShortCircuitOpt3En = UIntOperation.GetBitsValue(register.B, 7, 7) == 1;
                    break;
                case 28:
                    // Group 28 bits 3-0 per channel.
                    RLowPointGood = (byte)UIntOperation.GetBitsValue(register.R, 3, 0);
                    GLowPointGood = (byte)UIntOperation.GetBitsValue(register.G, 3, 0);
                    BLowPointGood = (byte)UIntOperation.GetBitsValue(register.B, 3, 0);
                    break;
                case 29:
                    RLEDShortCircuitOpt1 = (byte)UIntOperation.GetBitsValue(register.R, 3, 0);
                    GLEDShortCircuitOpt1 = (byte)UIntOperation.GetBitsValue(register.G, 3, 0);
                    BLEDShortCircuitOpt1 = (byte)UIntOperation.GetBitsValue(register.B, 3, 0);
                    break;
                case 30:
                    // Group 30 supplies coupling setting 1 from bits 7-4 and setting 2 from bits
                    // 3-0.
                    RCouplingOptimization1 = (byte)UIntOperation.GetBitsValue(register.R, 7, 4);
                    GCouplingOptimization1 = (byte)UIntOperation.GetBitsValue(register.G, 7, 4);
                    BCouplingOptimization1 = (byte)UIntOperation.GetBitsValue(register.B, 7, 4);
                    RCouplingOptimization2 = (byte)UIntOperation.GetBitsValue(register.R, 3, 0);
                    GCouplingOptimization2 = (byte)UIntOperation.GetBitsValue(register.G, 3, 0);
                    BCouplingOptimization2 = (byte)UIntOperation.GetBitsValue(register.B, 3, 0);
                    break;
                case 31:
                    // Bits 5-4 of group 31 per channel, used as the resistor list index 0 to 3.
                    SelectedRResistorSelect = (int)UIntOperation.GetBitsValue(register.R, 5, 4);
                    SelectedGResistorSelect = (int)UIntOperation.GetBitsValue(register.G, 5, 4);
                    SelectedBResistorSelect = (int)UIntOperation.GetBitsValue(register.B, 5, 4);
                    break;
            }
        }

        /// <summary>
        ///     用全部寄存器刷新界面
        /// </summary>
        public void SetAllRegisterToNormalMode(List<ChipCommon.Model.Register> registers)
        {
            // A null list or one with fewer than 32 registers is rejected, and nothing changes.
            // The switch handles groups up to 31, and the cross-board setters index
            // RegisterList[9] and [10].
            if (registers == null || registers.Count < 32)
                return;
            // RegisterList is stored before the loop so the cross-board setters reached from cases
            // 9 and 10 can already read it.
            RegisterList = registers;
            // Registers are decoded in list order. Each one goes through SetUCPropertyValue and so
            // through the normal setters, which notify every value that changed.
            foreach (var register in registers)
            {
                SetUCPropertyValue(register);
            }
        }

        public void UpdateDataFromRecvcard()
        {
        }

        #endregion

        #region 电流增益接口

        /// <summary>
        ///     设置增益信息
        /// </summary>
        public void SetGainInfo(Nova.DMLayer.Object.XxController.GainInfo gainInfo)
        {
            // A null gainInfo leaves every property unchanged.
            if (gainInfo == null)
                return;
            // The object is kept, and GetGainInfo later writes into this same instance.
            _gainInfo = gainInfo;
            // Both sync flags take IsSynAdjust and are set before the gains. With sync on, each
            // gain assignment spreads to the other two, so the last one wins: RGain 20, GGain 25
            // and BGain 30 end with all three at 30.
            SynAdjustEnable = _gainInfo.IsSynAdjust;
            RemoveBadPointGainSync = _gainInfo.IsSynAdjust;
            RCurrentGain = (ushort)_gainInfo.RGain;
            GCurrentGain = (ushort)_gainInfo.GGain;
            BCurrentGain = (ushort)_gainInfo.BGain;
        }

        /// <summary>
        ///     获取增益信息
        /// </summary>
        public Nova.DMLayer.Object.XxController.GainInfo GetGainInfo()
        {
            // Creates a new GainInfo only when SetGainInfo never supplied one. Otherwise the
            // stored instance is updated in place and returned, so every caller gets the same
            // object.
            if (_gainInfo == null)
            {
                _gainInfo = new Nova.DMLayer.Object.XxController.GainInfo();
            }
            // Only IsSynAdjust and the three current gains are refreshed; RemoveBadPointGainSync
            // and the bad-point gains are not written back.
            _gainInfo.IsSynAdjust = SynAdjustEnable;
            _gainInfo.RGain = RCurrentGain;
            _gainInfo.GGain = GCurrentGain;
            _gainInfo.BGain = BCurrentGain;
            return _gainInfo;
        }

        /// <summary>
        ///     生成默认电流增益步进表
        /// </summary>
        public CurrentGainStepInfo CreateDefineCurrentGainStepInfo()
        {
            var stepInfo = new CurrentGainStepInfo();
            // There are 64 steps, one for each value of the six-bit gain field in group 20 bits
            // 5-0.
            stepInfo.TotalStep = 64;
            for (var i = 0; i < stepInfo.TotalStep; i++)
            {
                var mapping = new RegistorGainMapping { RegistorValue = i };
                // Each step's gain is coarse × middle × fine. Coarse is 0.25 below 32 and 1 from
                // 32 on. Middle is 0.5 for steps 0-15 and 32-47 and 1 otherwise. Fine is 1 + (i &
                // 0x0F)/16, from 1 to 1.9375. Worked values: 0 → 0.125, 15 → 0.2421875, 16 → 0.25,
                // 32 → 0.5, 48 → 1, 63 → 1.9375. Each block of 16 steps starts at twice the
                // previous block's start.
                var coarseFactor = i < 32 ? 0.25f : 1f;
                var middleFactor = (i < 16 || (i > 31 && i < 48)) ? 0.5f : 1f;
                var fineFactor = (float)(1d + (i & 0x0F) / 16d);
                mapping.CurrentGain = coarseFactor * middleFactor * fineFactor;
                // Keyed by the register value i, from 0 to 63, in ascending order.
                stepInfo.GainStepMapping.Add(i, mapping);
            }
            return stepInfo;
        }

        /// <summary>
        ///     默认增益
        /// </summary>
        public Nova.DMLayer.Object.XxController.DefaultGain GetDefaultGain()
        {
            // Level 27 for each channel. In the default step table, 27 maps to 0.25 × 1 × (1 +
            // 11/16) = 0.421875.
            return new Nova.DMLayer.Object.XxController.DefaultGain
            {
                RLevel = 27,
                GLevel = 27,
                BLevel = 27
            };
        }

        /// <summary>
        ///     获取电流增益步进信息
        /// </summary>
        public CurrentGainStepInfo GetGainStepInfo()
        {
            // Returns the stored table: the default one built in the constructor, unless
            // GainStepInfo was assigned since.
            return _gainStepInfo;
        }

        #endregion

        #region 默认参数

        /// <summary>
        ///     恢复默认参数
        /// </summary>
        public void OnBtnDefaultParamCmd(string paramType)
        {
            // 先保留当前需要维持的寄存器值
            var group4BlueHigh = (int)UIntOperation.GetBitsValue(_recieverConstData.ChipRegisterGroups[4].Blue, 3, 2);
            // Each preserved value is one bit range of one group and channel, read from the live
            // receiver-card data before the defaults are copied, so it can be written back
            // unchanged at the end.
            var group2Blue = (int)UIntOperation.GetBitsValue(_recieverConstData.ChipRegisterGroups[2].Blue, 4, 0);
            var group3Blue = (int)UIntOperation.GetBitsValue(_recieverConstData.ChipRegisterGroups[3].Blue, 4, 0);
            var group4BlueLow = (int)UIntOperation.GetBitsValue(_recieverConstData.ChipRegisterGroups[4].Blue, 1, 0);
            var group1VRed = (int)UIntOperation.GetBitsValue(_recieverConstData.ChipRegisterGroups[1].VRed, 1, 1);
            var group17Red = (int)UIntOperation.GetBitsValue(_recieverConstData.ChipRegisterGroups[17].Red, 3, 3);
            var group31Red = (int)UIntOperation.GetBitsValue(_recieverConstData.ChipRegisterGroups[31].Red, 2, 0);
            var group6Blue = (int)UIntOperation.GetBitsValue(_recieverConstData.ChipRegisterGroups[6].Blue, 7, 0);
            var group33Red = (int)UIntOperation.GetBitsValue(_recieverConstData.ChipRegisterGroups[33].Red, 7, 0);
            var group1Red = (int)UIntOperation.GetBitsValue(_recieverConstData.ChipRegisterGroups[1].Red, 7, 0);
            // Unlike the others, this value comes from the first module's ScanType minus one, not
            // from a register. It is written to group 0 bits 5-0 below.
            var scanType = (int)_recieverConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType - 1;
            var group2VRed = (int)UIntOperation.GetBitsValue(_recieverConstData.ChipRegisterGroups[2].VRed, 7, 0);
            // These three values use _receiverCard.ConstData, the object that _recieverConstData
            // was also taken from when the fields were initialized.
            var group16RedBit3 = (int)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[16].Red, 3, 3);
            var group16RedBit2 = (int)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[16].Red, 2, 2);
            var group11Red = (int)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[11].Red, 7, 5);

            // The default receiver card is chosen by the driver chip type of the first module.
            var driverChipType = Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance.ConstData
                .CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
            var defaultReceiverCard = Nova.PDLayer.Plugins.ChipsLoader.FourthChipLoader.GetFourthGenerationReceiverCard(
                Nova.PDLayer.Plugins.ChipsLoader.ModuleChipTypeHelpher.Parse(driverChipType));
            // With no default card, the method logs and returns before touching RegisterList or
            // the receiver card, so the values read above are dropped.
            if (defaultReceiverCard == null)
            {
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = "2055_ND芯片未拿到默认接收卡对象",
                    Content = "Function = SetRegisterDefaultValue",
                    ErrLevel = default(ErrLevel)
                });
                return;
            }

            // Copies the default group values into RegisterList entry by entry, up to the shorter
            // of the two lengths. Red, Green, Blue and VRed map to R, G, B and V. RegisterList
            // must already be set, or reading Count throws.
            var defaultGroups = defaultReceiverCard.ConstData.ChipRegisterGroups;
            var count = Math.Min(RegisterList.Count, defaultGroups.Length);
            for (var i = 0; i < count; i++)
            {
                RegisterList[i].R = defaultGroups[i].Red;
                RegisterList[i].G = defaultGroups[i].Green;
                RegisterList[i].B = defaultGroups[i].Blue;
                RegisterList[i].V = defaultGroups[i].VRed;
            }

            // Writes the preserved fields back into the receiver card. The V values of groups 1
            // and 2 go through RGBType.CurrentGain, which this class uses for the V field, and the
            // rest go through RGBType.Other.
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, ChipCommon.Interfaces.RGBType.Other, 0, 5, 0, (uint)scanType);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, ChipCommon.Interfaces.RGBType.Other, 4, 3, 2, (uint)group4BlueHigh);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, ChipCommon.Interfaces.RGBType.Other, 2, 4, 0, (uint)group2Blue);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, ChipCommon.Interfaces.RGBType.Other, 3, 4, 0, (uint)group3Blue);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, ChipCommon.Interfaces.RGBType.Other, 4, 1, 0, (uint)group4BlueLow);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, ChipCommon.Interfaces.RGBType.CurrentGain, 1, 1, 1, (uint)group1VRed);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, ChipCommon.Interfaces.RGBType.Other, 17, 3, 3, (uint)group17Red);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, ChipCommon.Interfaces.RGBType.Other, 6, 7, 0, (uint)group6Blue);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, ChipCommon.Interfaces.RGBType.Other, 31, 2, 0, (uint)group31Red);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, ChipCommon.Interfaces.RGBType.Other, 33, 7, 0, (uint)group33Red);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, ChipCommon.Interfaces.RGBType.Other, 1, 7, 0, (uint)group1Red);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, ChipCommon.Interfaces.RGBType.CurrentGain, 2, 7, 0, (uint)group2VRed);
            // Bits 3 and 2 of group 16 are restored with two separate one-bit writes, in the same
            // form they were read.
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, ChipCommon.Interfaces.RGBType.Other, 16, 3, 3, (uint)group16RedBit3);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, ChipCommon.Interfaces.RGBType.Other, 16, 2, 2, (uint)group16RedBit2);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, ChipCommon.Interfaces.RGBType.Other, 11, 7, 5, (uint)group11Red);

            // The localized success message is shown after the last write-back.
            NovaMessageBox.Show(ModeBase.GetLangStrEx("恢复默认值成功！", "Chip_RestoreDefaultSuccess"), default(NovaMessageBoxImage));
        }

        /// <summary>
        ///     初始化VDS电压值选项
        /// </summary>
        private void InitVDSVoltageItemList()
        {
            // Four voltage labels, in the order of the two-bit register value 0 to 3 that the VDS
            // selections use as their index.
            RVDSVoltageItemList = new ObservableCollection<string> { "0.15V", "0.20V", "0.25V", "0.35V" };
            GVDSVoltageItemList = new ObservableCollection<string> { "0.15V", "0.20V", "0.25V", "0.35V" };
            BVDSVoltageItemList = new ObservableCollection<string> { "0.15V", "0.20V", "0.25V", "0.35V" };
        }

        /// <summary>
        ///     初始化耐压精度值选项
        /// </summary>
        private void InitResistorSelectItemList()
        {
            // Four resistor-range labels, indexed by the two-bit value in group 31 bits 5-4.
            RResistorSelectItemList = new ObservableCollection<string> { "5K<Rext<= 10K", "2.5K<=Rext<=5K", "1K<Rext<=2.5K", "Rext<=1K" };
            GResistorSelectItemList = new ObservableCollection<string> { "5K<Rext<= 10K", "2.5K<=Rext<=5K", "1K<Rext<=2.5K", "Rext<=1K" };
            BResistorSelectItemList = new ObservableCollection<string> { "5K<Rext<= 10K", "2.5K<=Rext<=5K", "1K<Rext<=2.5K", "Rext<=1K" };
        }

        #endregion
    }
}
