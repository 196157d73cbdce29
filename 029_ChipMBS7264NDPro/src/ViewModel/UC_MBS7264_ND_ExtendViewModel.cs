#region << 版 本 注 释 >>
/*----------------------------------------------------------------
 * 文件名：UC_MBS7264_ND_ExtendViewModel
 * 文件功能描述：扩展参数
 *----------------------------------------------------------------*/
#endregion

#region using

using ChipCommon;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Controls.MessageBox;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.XxController;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipsLoader;
using Nova.SampleFrameWork.Log;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using LangStrResource;
using Newtonsoft.Json;
using Nova.DMLayer.Object.ChipCommonData;
using ProtocalLibComomon;
using Singleton;
using Common.Params;
using SI.ControllerMode;
using SI.ControllerMode.Equipment;
#endregion

namespace Chip_MBS7264_ND_Pro.ViewModel
{
    public class UC_MBS7264_ND_ExtendViewModel : ViewModelBase, IUCPropertyNotify, IChipCurrentGain
    {
        /// <summary>
        /// Taken from the ScanBoardAccessor singleton once in the constructor. The two command
        /// handlers fetch it again if it is null before they send anything.
        /// </summary>
        private IDataAccessor dataAccessor;
        #region IUCPropertyNotify成员

        /// <summary>
        /// 修改UC属性时将变更通知IChipCommon  
        /// </summary>
        [JsonIgnore]
        public Action<List<UCPropertyNotifyModel>> UCPropertyNotify { get; set; }

        #endregion

        #region 字段

        //存放逻辑上的电流增益信息
        private CurrentGainStepInfo _currentGainStepInfo;
        //存放增益信息
        private GainInfo _gainInfo;
        /// <summary>
        /// Holds the same list object that was passed to SetAllRegisterToNormalMode, not a copy.
        /// Writes made by SetRegister therefore change the caller's Register objects. XdeBand,
        /// XAIDeBand and LowAshUniformityImproved1 return early while it is null.
        /// CheckShadowErrorControlStatus, SetUIRegister and UpdateXAIBandControlStatu index rows 0,
        /// 2 and 4 of it directly.
        /// </summary>
        private List<Register> _registerList; //寄存器的地址0XEX：X为行地址（0-15），E=0~8（R0~R8寄存器）
        private Visibility _visibility6869;
        private ObservableCollection<string> _rOpentestThresholdValueList;//开路检测状态码  门限
        /// <summary>
        /// Usually holds the three-bit code that goes to row 5 bits 2..0, which is 0, 1, 2 or 4,
        /// because list index 3 is stored as 4. The getter rewrites a stored 4 back to 3 in place,
        /// so this field can also hold 3.
        /// </summary>
        private byte _rOpentestThresholdValue;
        private ObservableCollection<string> _rOpentestVolateList;//电压
        private byte _rOpentestVolateValue;
        /// <summary>
        /// The value shown in the UI. Row 2 bits 7..0 hold this value minus 2 once it is 3 or more.
        /// </summary>
        private int gradientTransTime; //缓变过渡时间
        /// <summary>
        /// The value shown in the UI. Row 1 bits 9..0 hold this value minus 2 once it is 3 or more.
        /// </summary>
        private int shadowEliminationTime; //影子消除时间
        /// <summary>
        /// Set only by CheckShadowErrorControlStatus from a timing product. No register bit is
        /// written for it.
        /// </summary>
        private bool _shadowError = false;
        private bool _gradientError = false;
        /// <summary>
        /// Backing field for the V-word bit 15 of row 10. While it is true, SetUIRegister moves the
        /// low-grey mode bits of row 0.
        /// </summary>
        private bool _xdeBand = false;
        private bool _xAIDeBand = false;
        private bool _rFirstSweepEliminationEn;
        private bool _gFirstSweepEliminationEn;
        private bool _bFirstSweepEliminationEn;
        private byte _rFirstSweepElimination;//增益
        private byte _gFirstSweepElimination;//增益
        private byte _bFirstSweepElimination;//增益
        private byte _rUnderEliminateGhost;
        private byte _gUnderEliminateGhost;
        private byte _bUnderEliminateGhost;
        private bool _rDarkBlockCompensationOneEn;
        private bool _gDarkBlockCompensationOneEn;
        private bool _bDarkBlockCompensationOneEn;
        private byte _rDarkBlockCompensationOne;
        private byte _gDarkBlockCompensationOne;
        private byte _bDarkBlockCompensationOne;
        private byte _rDarkBlockCompensationTwo;
        private byte _gDarkBlockCompensationTwo;
        private byte _bDarkBlockCompensationTwo;
        private byte _rDarkBlockCompensationThree;
        private byte _gDarkBlockCompensationThree;
        private byte _bDarkBlockCompensationThree;
        private byte _rLowAshColorCastCompensation; //中低灰颜色偏补偿 	
        private byte _gLowAshColorCastCompensation;//中低灰颜色偏补偿 	
        private byte _bLowAshColorCastCompensation;//中低灰颜色偏补偿 	
        private bool _rLowGrayEn;
        private bool _gLowGrayEn;
        private bool _bLowGrayEn;
        private bool _rOpenLowGrayEn;
        private bool _gOpenLowGrayEn;
        private bool _bOpenLowGrayEn;
        private byte _rAdvancedRLowAshColorCastCompensation1; //对于R通道PWM占空比小于6'b011111的时候给出实际输出补偿值	
        private byte _gAdvancedRLowAshColorCastCompensation1;//对于R通道PWM占空比小于6'b011111的时候给出实际输出补偿值	
        private byte _bAdvancedRLowAshColorCastCompensation1;//对于R通道PWM占空比小于6'b011111的时候给出实际输出补偿值
        private byte _StaggeredChannels;
        private byte _StaggeredChannelsG;
        private byte _StaggeredChannelsB;
        private byte _ChannelsStartSpeed;
        private byte _ChannelsStartSpeedG;
        private byte _ChannelsStartSpeedB;
        private byte _rAdvancedRLowAshColorCastCompensation2; //对于R通道PWM在(1-M1)个时钟数到M1*(1-2)之间的补偿参数	
        private byte _gAdvancedRLowAshColorCastCompensation2;//对于G通道PWM在(1-M1)个时钟数到M1*(1-2)之间的补偿参数	
        private byte _bAdvancedRLowAshColorCastCompensation2;//对于B通道PWM在(1-M1)个时钟数到M1*(1-2)之间的补偿参数	
        private byte _rAdvancedRLowAshColorCastCompensation3;//对于R通道PWM占空比大于M1*2的时候给出实际输出补偿值	
        private byte _gAdvancedRLowAshColorCastCompensation3;//对于G通道PWM占空比大于M1*2的时候给出实际输出补偿值
        private byte _bAdvancedRLowAshColorCastCompensation3;//对于B通道PWM占空比大于M1*2的时候给出实际输出补偿值	
        private byte _LowAshUniformityImproved1;//低灰亮度均匀性改善				
        private byte _rLowAshUniformityImproved2;//低灰亮度均匀性改善	
        private byte _gLowAshUniformityImproved2;//低灰亮度均匀性改善	
        private byte _bLowAshUniformityImproved2;//低灰亮度均匀性改善				
        private byte _rDislodgeBadPointsGrade;//驱动通道坏点评级设置，用于匹配去坏点评级     				
        private byte _gDislodgeBadPointsGrade;//驱动通道坏点评级设置，用于匹配去坏点评级	
        private byte _bDislodgeBadPointsGrade;//驱动通道坏点评级设置，用于匹配去坏点评级	
        private byte _rCurrentGain;//电流增益
        private byte _gCurrentGain;//电流增益
        private byte _bCurrentGain;//电流增益
        private double _RCurrentGainP;//电流增益%
        private double _GCurrentGainP;//电流增益%
        private double _BCurrentGainP;//电流增益%
        /// <summary>
        /// Display text that stays "0%" until the first gain change runs UpdateRCurrentGainPercent.
        /// </summary>
        private string _rCurrentGainPercent = "0%";
        private string _gCurrentGainPercent = "0%";
        private string _bCurrentGainPercent = "0%";
        private bool _rLGSx2;//级联输出信号保护使能
        private bool _gLGSx2;//级联输出信号保护使能
        private bool _bLGSx2;//级联输出信号保护使能
        private byte _rLGS1;//消影持续时间
        private byte _gLGS1;//消影持续时间
        private byte _bLGS1;//消影持续时间
        private byte _rLGS2;//缓变处理持续时间
        private byte _gLGS2;//缓变处理持续时间
        private byte _bLGS2;//缓变处理持续时间	
        private byte _rLGS3;//数据等待结束时间
        private byte _gLGS3;//数据等待结束时间	
        private byte _bLGS3;//数据等待结束时间	
        private byte _rLGS4;//共阴极颜色坏点补偿强度		
        private byte _gLGS4;//共阴极颜色坏点补偿强度		
        private byte _bLGS4;//共阴极颜色坏点补偿强度		
        private byte _rLGS5;//失效灯驱动通道输出电流上限	
        private byte _gLGS5;//失效灯驱动通道输出电流上限	
        private byte _bLGS5;//失效灯驱动通道输出电流上限 		
        private byte _rLGS6;//均匀一致性亮度高位3bit及低位3bit		
        private byte _gLGS6;//均匀一致性亮度高位3bit及低位3bit	
        private byte _bLGS6;//均匀一致性亮度高位3bit及低位3bit	
        /// <summary>
        /// Bit 3 of the four-bit composite held in _rLGS6. It is stored at row 16 bit 7, while the
        /// low three bits are stored at row 17 bits 10..8.
        /// </summary>
        private byte _rLGS6High;
        private byte _gLGS6High;
        private byte _bLGS6High;
        private byte _rLGS6Low;
        private byte _gLGS6Low;
        private byte _bLGS6Low;
        private byte _rLGS7;//恒流输出时间		
        private byte _gLGS7;//恒流输出时间		
        private byte _bLGS7;//恒流输出时间				
        private byte _rLGS8;//恒流输出前的开关输出延时时间		
        private byte _gLGS8;//恒流输出前的开关输出延时时间		
        private byte _bLGS8;//恒流输出前的开关输出延时时间		
        private bool _rGradientEnhance;//驱动IC缓变增强模式  
        private bool _gGradientEnhance;//驱动IC缓变增强模式  
        private bool _bGradientEnhance;//驱动IC缓变增强模式
        /// <summary>
        /// A five-bit count written to row 1 bits 14..10. CheckShadowErrorControlStatus compares it
        /// against the largest third-stage compensation value.
        /// </summary>
        private int addedGCLKNum;
        /// <summary>
        /// True when AddedGCLKNum is below the largest of the three
        /// AdvancedRLowAshColorCastCompensation3 values. It is recomputed on every
        /// CheckShadowErrorControlStatus call.
        /// </summary>
        private bool addedGCLKNumEn;
        private bool _failureLEDEliminationEn = false;
        private bool _failureResetEn = false;
        /// <summary>
        /// A buffer reused across SendBadPointICparam calls. It is filled per chip, sent, and then
        /// cleared.
        /// </summary>
        private List<IPackage> listPackage = null;

        /// <summary>
        /// True only while UpdateLanguage runs. It lifts the equality guard in
        /// ROpentestThresholdValue's setter, and it stops SetUCPropertyValue from overwriting that
        /// value from a register.
        /// </summary>
        private bool isEnableLanguage = false;
        #endregion

        #region 构造方法
        /// <summary>
        /// 初始化相关命令的执行方法
        /// </summary>
        public UC_MBS7264_ND_ExtendViewModel()
        {
            // The accessor is captured here so that the reset and bad-point commands can send
            // packages without looking it up again.
            dataAccessor = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor;
            InitOpentestThresholdValueList();
            InitvoltageValueList();
            // Removing before adding does nothing on a new instance, and it keeps this handler
            // registered exactly once on the static SwitchLanguage event.
            Common.Params.ConstValue.SwitchLanguage -= UpdateLanguage;
            Common.Params.ConstValue.SwitchLanguage += UpdateLanguage;
        }

        #endregion

        #region 属性

        /// <summary>
        /// Starts as true, so the low-grey uniformity control is usable until
        /// UpdateXAIBandControlStatu finds a band mode switched on.
        /// </summary>
        private bool _lowAshUniformityImprovedEn = true;

        /// <summary>
        /// 当前电流增益值
        /// </summary>
        public CurrentGainStepInfo GainStepInfo
        {
            get { return _currentGainStepInfo; }
            set
            {
                // Replaces the step table that GetNearIndex and the percent helpers read.
                // Percentages already on screen are only recomputed on the next gain change.
                _currentGainStepInfo = value;
                RaisePropertyChanged(() => GainStepInfo);
            }
        }

        private void InitOpentestThresholdValueList()
        {
            // The order of these four entries defines list indexes 0 to 3. The
            // ROpentestThresholdValue accessors translate index 3 to hardware code 4 and back.
            ROpentestThresholdValueList = new ObservableCollection<string>()
            {
                ModeBase.GetLangStrEx("关闭", "Module_close"),
                ModeBase.GetLangStrEx("动态节能+", "chip_DynamicEnergySaveAdd"),
                ModeBase.GetLangStrEx("动态节能模式1", "chip_DynamicEnergySaveMode1"),
                ModeBase.GetLangStrEx("动态节能模式2", "chip_DynamicEnergySaveMode2")
            };
        }
        private void InitvoltageValueList()
        {
            // A list index of 0 to 3 is written unchanged into the two-bit field at row 4 bits
            // 15..14, so the order here must follow the hardware codes.
            List<string> strs = new List<string> { "0.8V", "1.2V", "1.5V", "1.8V" };
            ROpentestVolateList = new ObservableCollection<string>(strs);
        }

        public Visibility Visibility6869
        {
            get { return _visibility6869; }
            set
            {
                _visibility6869 = value;
                RaisePropertyChanged(() => Visibility6869);
            }
        }
        public ObservableCollection<string> ROpentestThresholdValueList
        {
            get { return _rOpentestThresholdValueList; }
            set
            {
                _rOpentestThresholdValueList = value;
                RaisePropertyChanged(() => ROpentestThresholdValueList);
            }
        }

        /// <summary>
        /// Bound to the selected index of the threshold list. It reads and writes row 5 bits 2..0
        /// in all four words.
        /// </summary>
        public byte ROpentestThresholdValue
        {
            get
            {
                // A stored hardware code of 4 is turned back into list index 3, and the field
                // itself is decremented, so later reads also return 3.
                if (_rOpentestThresholdValue == 4)
                {
                    _rOpentestThresholdValue--;
                }
                return _rOpentestThresholdValue;
            }
            set
            {
                // The usual equality guard is skipped during a language switch. This lets
                // UpdateLanguage resend the same selection after the list has been rebuilt.
                if (value == _rOpentestThresholdValue && isEnableLanguage == false) return;
                // List index 3 maps to hardware code 4, and indexes 0, 1 and 2 pass through
                // unchanged. For example, picking the fourth entry notifies the value 4 for bits
                // 2..0.
                if (value == 3)
                {
                    value++;
                }
                _rOpentestThresholdValue = value;
                // RAndGAndBAndV targets the R, G, B and V words of row 5 together, so all four get
                // the same threshold code.
                var a = new List<UCPropertyNotifyModel>();
                a.Add(new UCPropertyNotifyModel()
                {
                    Index = 5,
                    RGBType = RGBType.RAndGAndBAndV,
                    StartBitIndex = 2,
                    EndBitIndex = 0,
                    Value = (int)value
                });
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => ROpentestThresholdValue);
            }
        }
        public ObservableCollection<string> ROpentestVolateList
        {
            get { return _rOpentestVolateList; }
            set
            {
                _rOpentestVolateList = value;
                RaisePropertyChanged(() => ROpentestVolateList);
            }
        }

        public byte ROpentestVolateValue
        {
            get { return _rOpentestVolateValue; }
            set
            {
                // The selected voltage index is written as-is into row 4 bits 15..14 of all four
                // words. For example, "1.5V" at index 2 is written as binary 10.
                if (value == _rOpentestVolateValue) return;
                _rOpentestVolateValue = value;
                var a = new List<UCPropertyNotifyModel>();
                a.Add(new UCPropertyNotifyModel()
                {
                    Index = 4,
                    RGBType = RGBType.RAndGAndBAndV,
                    StartBitIndex = 15,
                    EndBitIndex = 14,
                    Value = (int)value
                });
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => ROpentestVolateValue);
            }
        }
        public int GradientTransTime
        {
            get
            {
                return gradientTransTime;
            }
            set
            {
                if (value == gradientTransTime)
                {
                    return;
                }
                gradientTransTime = value;
                // Values from 3 up are written minus 2, and values below 3 are written unchanged.
                // For example, 10 is written as 8, and SetUCPropertyValue reads 8 back as 8 + 2 =
                // 10. The field is row 2 bits 7..0 in the R, G and B words only.
                var a = new UCPropertyNotifyModel()
                {
                    Index = 2,
                    Value = value >= 3 ? value - 2 : value,
                    RGBType = RGBType.RAndGAndB,
                    StartBitIndex = 7,
                    EndBitIndex = 0
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => GradientTransTime);
            }
        }
        public int ShadowEliminationTime
        {
            get
            {
                return shadowEliminationTime;
            }
            set
            {
                if (value == shadowEliminationTime)
                {
                    return;
                }
                shadowEliminationTime = value;
                // Uses the same offset of 2 as GradientTransTime, but in the ten-bit field at row
                // 1 bits 9..0. For example, 300 is written as 298. Bits 14..10 of the same row
                // belong to AddedGCLKNum.
                var a = new UCPropertyNotifyModel()
                {
                    Index = 1,
                    Value = value >= 3 ? value - 2 : value,
                    RGBType = RGBType.RAndGAndB,
                    StartBitIndex = 9,
                    EndBitIndex = 0
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => ShadowEliminationTime);
            }
        }
        /// <summary>
        /// A pure display flag. CheckShadowErrorControlStatus assigns it, and no notification is
        /// produced for it.
        /// </summary>
        public bool ShadowError
        {
            get
            {
                return _shadowError;
            }
            set
            {
                if (value == _shadowError)
                {
                    return;
                }
                _shadowError = value;
                RaisePropertyChanged(() => ShadowError);
            }
        }
        public bool GradientError
        {
            get
            {
                return _gradientError;
            }
            set
            {
                if (value == _gradientError)
                {
                    return;
                }
                _gradientError = value;
                RaisePropertyChanged(() => GradientError);
            }
        }
        /// <summary>
        /// X>X带调节
        /// </summary>
        public bool XdeBand
        {
            get
            {
                return _xdeBand;
            }
            set
            {
                // Besides ignoring unchanged values, the null check drops any assignment made
                // before a register list is attached. The value is not stored either, so it does
                // not take effect later.
                if (value == _xdeBand || _registerList == null)  //初始化的时候也会。。。这样写不会减少遍历
                {
                    return;
                }
                _xdeBand = value;
                // This is the V word's bit 15 in row 10. The R, G and B words' bit 15 in the same
                // row are the first-sweep enables.
                var a = new UCPropertyNotifyModel()
                {
                    Index = 10,
                    Value = value ? 1 : 0,
                    RGBType = RGBType.VOnly,
                    StartBitIndex = 15,
                    EndBitIndex = 15
                };
                // The field is updated first, so both helpers see the new state.
                // UpdateXAIBandControlStatu recomputes which band controls are usable.
                // SetUIRegister then rewrites row 0 bits 1..0 of R, G and B directly, and only
                // after that is the V bit change itself notified.
                UpdateXAIBandControlStatu();
                SetUIRegister();
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => XdeBand);
            }
        }
        /// <summary>
        /// X>X带调节
        /// </summary>
        public bool XAIDeBand
        {
            get
            {
                return _xAIDeBand;
            }
            set
            {
                if (value == _xAIDeBand || _registerList == null)  //初始化的时候也会。。。这样写不会减少遍历
                {
                    return;
                }
                _xAIDeBand = value;
                // This is the V word's bit 14 in row 10, which sits next to XdeBand's bit 15. It
                // uses the same sequence of enable recalculation, row 0 rewrite and notification.
                var a = new UCPropertyNotifyModel()
                {
                    Index = 10,
                    Value = value ? 1 : 0,
                    RGBType = RGBType.VOnly,
                    StartBitIndex = 14,
                    EndBitIndex = 14
                };
                UpdateXAIBandControlStatu();
                SetUIRegister();
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });

                RaisePropertyChanged(() => XAIDeBand);
            }
        }
        /// <summary>
        /// Tells the UI whether XdeBand may be switched on. UpdateXAIBandControlStatu computes it.
        /// There is no equality guard, so every assignment raises PropertyChanged.
        /// </summary>
        public bool XdeBandEn
        {
            get
            {
                return _xdeBanden;
            }
            set
            {
                _xdeBanden = value;
                RaisePropertyChanged(() => XdeBandEn);
            }
        }
        /// <summary>
        /// Tells the UI whether XAIDeBand may be switched on. UpdateXAIBandControlStatu computes
        /// it, and there is no equality guard.
        /// </summary>
        public bool XAIDeBandEn
        {
            get
            {
                return _xAIDeBanden;
            }
            set
            {
                _xAIDeBanden = value;
                RaisePropertyChanged(() => XAIDeBandEn);
            }
        }
        /// <summary>
        /// R 去坏点 
        /// </summary>
        public bool RFirstSweepEliminationEn
        {
            get
            {
                return _rFirstSweepEliminationEn;
            }
            set
            {
                if (value == _rFirstSweepEliminationEn)
                {
                    return;
                }
                _rFirstSweepEliminationEn = value;
                // Row 10 bit 15 of the R word only. The G and B setters below write the same bit
                // in their own words, and row 10's V bit 15 belongs to XdeBand.
                var a = new UCPropertyNotifyModel()
                {
                    Index = 10,
                    Value = value ? 1 : 0,
                    RGBType = RGBType.ROnly,
                    StartBitIndex = 15,
                    EndBitIndex = 15
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => RFirstSweepEliminationEn);
            }
        }
        /// <summary>
        /// G 去坏点 
        /// </summary>
        public bool GFirstSweepEliminationEn
        {
            get
            {
                return _gFirstSweepEliminationEn;
            }
            set
            {
                if (value == _gFirstSweepEliminationEn)
                {
                    return;
                }
                _gFirstSweepEliminationEn = value;
                var a = new UCPropertyNotifyModel()
                {
                    Index = 10,
                    Value = value ? 1 : 0,
                    RGBType = RGBType.GOnly,
                    StartBitIndex = 15,
                    EndBitIndex = 15
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => GFirstSweepEliminationEn);
            }
        }
        /// <summary>
        /// B 去坏点 
        /// </summary>
        public bool BFirstSweepEliminationEn
        {
            get
            {
                return _bFirstSweepEliminationEn;
            }
            set
            {
                if (value == _bFirstSweepEliminationEn)
                {
                    return;
                }
                _bFirstSweepEliminationEn = value;
                var a = new UCPropertyNotifyModel()
                {
                    Index = 10,
                    Value = value ? 1 : 0,
                    RGBType = RGBType.BOnly,
                    StartBitIndex = 15,
                    EndBitIndex = 15
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => BFirstSweepEliminationEn);
            }
        }

        /// <summary>
        /// R 增益         
        /// </summary>
        public byte RFirstSweepElimination
        {
            get
            {
                return _rFirstSweepElimination;
            }
            set
            {
                if (value == _rFirstSweepElimination)
                {
                    return;
                }
                _rFirstSweepElimination = value;
                // A five-bit field at row 10 bits 14..10 with range 0 to 31. The setter passes the
                // byte without a range check.
                var a = new UCPropertyNotifyModel()
                {
                    Index = 10,
                    Value = value,
                    RGBType = RGBType.ROnly,
                    StartBitIndex = 14,
                    EndBitIndex = 10
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => RFirstSweepElimination);
            }
        }

        /// <summary>
        /// G 增益         
        /// </summary>
        public byte GFirstSweepElimination
        {
            get
            {
                return _gFirstSweepElimination;
            }
            set
            {
                if (value == _gFirstSweepElimination)
                {
                    return;
                }
                _gFirstSweepElimination = value;
                var a = new UCPropertyNotifyModel()
                {
                    Index = 10,
                    Value = value,
                    RGBType = RGBType.GOnly,
                    StartBitIndex = 14,
                    EndBitIndex = 10
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => GFirstSweepElimination);
            }
        }
        /// <summary>
        /// B 增益         
        /// </summary>
        public byte BFirstSweepElimination
        {
            get
            {
                return _bFirstSweepElimination;
            }
            set
            {
                if (value == _bFirstSweepElimination)
                {
                    return;
                }
                _bFirstSweepElimination = value;
                var a = new UCPropertyNotifyModel()
                {
                    Index = 10,
                    Value = value,
                    RGBType = RGBType.BOnly,
                    StartBitIndex = 14,
                    EndBitIndex = 10
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => BFirstSweepElimination);
            }
        }
        /// <summary>
        /// R 缓变计数控制信号         
        /// </summary>
        public byte RUnderEliminateGhost
        {
            get
            {
                return _rUnderEliminateGhost;
            }
            set
            {
                if (value == _rUnderEliminateGhost)
                {
                    return;
                }
                _rUnderEliminateGhost = value;
                // Row 10 bits 4..0 of this channel's word. Row 10 bits 9..5 hold
                // AdvancedRLowAshColorCastCompensation2.
                var a = new UCPropertyNotifyModel()
                {
                    Index = 10,
                    Value = value,
                    RGBType = RGBType.ROnly,
                    StartBitIndex = 4,
                    EndBitIndex = 0
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => RUnderEliminateGhost);
            }
        }
        /// <summary>
        /// G 缓变计数控制信号         
        /// </summary>
        public byte GUnderEliminateGhost
        {
            get
            {
                return _gUnderEliminateGhost;
            }
            set
            {
                if (value == _gUnderEliminateGhost)
                {
                    return;
                }
                _gUnderEliminateGhost = value;
                var a = new UCPropertyNotifyModel()
                {
                    Index = 10,
                    Value = value,
                    RGBType = RGBType.GOnly,
                    StartBitIndex = 4,
                    EndBitIndex = 0
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => GUnderEliminateGhost);
            }
        }
        /// <summary>
        /// B 缓变计数控制信号         
        /// </summary>
        public byte BUnderEliminateGhost
        {
            get
            {
                return _bUnderEliminateGhost;
            }
            set
            {
                if (value == _bUnderEliminateGhost)
                {
                    return;
                }
                _bUnderEliminateGhost = value;
                var a = new UCPropertyNotifyModel()
                {
                    Index = 10,
                    Value = value,
                    RGBType = RGBType.BOnly,
                    StartBitIndex = 4,
                    EndBitIndex = 0
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => BUnderEliminateGhost);
            }
        }
        /// <summary>
        /// R 灰度暗区的补偿启动信号         
        /// </summary>
        public bool RDarkBlockCompensationOneEn
        {
            get
            {
                return _rDarkBlockCompensationOneEn;
            }
            set
            {
                if (value == _rDarkBlockCompensationOneEn)
                {
                    return;
                }
                _rDarkBlockCompensationOneEn = value;
                // Row 9 holds the dark-area compensation for each colour. Bit 15 is this enable,
                // bits 14..10 are stage one, bits 9..5 are stage two and bits 4..0 are stage
                // three. Each colour uses its own word with the same layout.
                var a = new UCPropertyNotifyModel()
                {
                    Index = 9,
                    Value = value ? 1 : 0,
                    RGBType = RGBType.ROnly,
                    StartBitIndex = 15,
                    EndBitIndex = 15
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => RDarkBlockCompensationOneEn);
            }
        }
        /// <summary>
        /// G 灰度暗区的补偿启动信号         
        /// </summary>
        public bool GDarkBlockCompensationOneEn
        {
            get
            {
                return _gDarkBlockCompensationOneEn;
            }
            set
            {
                if (value == _gDarkBlockCompensationOneEn)
                {
                    return;
                }
                _gDarkBlockCompensationOneEn = value;
                var a = new UCPropertyNotifyModel()
                {
                    Index = 9,
                    Value = value ? 1 : 0,
                    RGBType = RGBType.GOnly,
                    StartBitIndex = 15,
                    EndBitIndex = 15
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => GDarkBlockCompensationOneEn);
            }
        }
        /// <summary>
        /// B 灰度暗区的补偿启动信号         
        /// </summary>
        public bool BDarkBlockCompensationOneEn
        {
            get
            {
                return _bDarkBlockCompensationOneEn;
            }
            set
            {
                if (value == _bDarkBlockCompensationOneEn)
                {
                    return;
                }
                _bDarkBlockCompensationOneEn = value;
                var a = new UCPropertyNotifyModel()
                {
                    Index = 9,
                    Value = value ? 1 : 0,
                    RGBType = RGBType.BOnly,
                    StartBitIndex = 15,
                    EndBitIndex = 15
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => BDarkBlockCompensationOneEn);
            }
        }
        /// <summary>
        /// R 用于设置灰度暗区补偿第一阶段是PWM的偏移临界值         
        /// </summary>
        public byte RDarkBlockCompensationOne
        {
            get
            {
                return _rDarkBlockCompensationOne;
            }
            set
            {
                if (value == _rDarkBlockCompensationOne)
                {
                    return;
                }
                _rDarkBlockCompensationOne = value;
                // Stage one of row 9, a five-bit field with range 0 to 31, written to this
                // channel's word only.
                var a = new UCPropertyNotifyModel()
                {
                    Index = 9,
                    Value = value,
                    RGBType = RGBType.ROnly,
                    StartBitIndex = 14,
                    EndBitIndex = 10
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => RDarkBlockCompensationOne);
            }
        }
        /// <summary>
        /// G 用于设置灰度暗区补偿第一阶段是PWM的偏移临界值         
        /// </summary>
        public byte GDarkBlockCompensationOne
        {
            get
            {
                return _gDarkBlockCompensationOne;
            }
            set
            {
                if (value == _gDarkBlockCompensationOne)
                {
                    return;
                }
                _gDarkBlockCompensationOne = value;
                var a = new UCPropertyNotifyModel()
                {
                    Index = 9,
                    Value = value,
                    RGBType = RGBType.GOnly,
                    StartBitIndex = 14,
                    EndBitIndex = 10
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => GDarkBlockCompensationOne);
            }
        }
        /// <summary>
        /// B 用于设置灰度暗区补偿第一阶段是PWM的偏移临界值         
        /// </summary>
        public byte BDarkBlockCompensationOne
        {
            get
            {
                return _bDarkBlockCompensationOne;
            }
            set
            {
                if (value == _bDarkBlockCompensationOne)
                {
                    return;
                }
                _bDarkBlockCompensationOne = value;
                var a = new UCPropertyNotifyModel()
                {
                    Index = 9,
                    Value = value,
                    RGBType = RGBType.BOnly,
                    StartBitIndex = 14,
                    EndBitIndex = 10
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => BDarkBlockCompensationOne);
            }
        }
        /// <summary>
        /// R 用于设置灰度暗区补偿第二阶段是PWM的偏移临界值         
        /// </summary>
        public byte RDarkBlockCompensationTwo
        {
            get
            {
                return _rDarkBlockCompensationTwo;
            }
            set
            {
                if (value == _rDarkBlockCompensationTwo)
                {
                    return;
                }
                _rDarkBlockCompensationTwo = value;
                // Stage two of row 9 sits directly below stage one, at bits 9..5.
                var a = new UCPropertyNotifyModel()
                {
                    Index = 9,
                    Value = value,
                    RGBType = RGBType.ROnly,
                    StartBitIndex = 9,
                    EndBitIndex = 5
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => RDarkBlockCompensationTwo);
            }
        }
        /// <summary>
        /// G 用于设置灰度暗区补偿第二阶段是PWM的偏移临界值         
        /// </summary>
        public byte GDarkBlockCompensationTwo
        {
            get
            {
                return _gDarkBlockCompensationTwo;
            }
            set
            {
                if (value == _gDarkBlockCompensationTwo)
                {
                    return;
                }
                _gDarkBlockCompensationTwo = value;
                var a = new UCPropertyNotifyModel()
                {
                    Index = 9,
                    Value = value,
                    RGBType = RGBType.GOnly,
                    StartBitIndex = 9,
                    EndBitIndex = 5
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => GDarkBlockCompensationTwo);
            }
        }
        /// <summary>
        /// B 用于设置灰度暗区补偿第二阶段是PWM的偏移临界值         
        /// </summary>
        public byte BDarkBlockCompensationTwo
        {
            get
            {
                return _bDarkBlockCompensationTwo;
            }
            set
            {
                if (value == _bDarkBlockCompensationTwo)
                {
                    return;
                }
                _bDarkBlockCompensationTwo = value;
                var a = new UCPropertyNotifyModel()
                {
                    Index = 9,
                    Value = value,
                    RGBType = RGBType.BOnly,
                    StartBitIndex = 9,
                    EndBitIndex = 5
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => BDarkBlockCompensationTwo);
            }
        }
        /// <summary>
        /// R 用于设置灰度暗区补偿第三阶段是PWM的偏移临界值         
        /// </summary>
        public byte RDarkBlockCompensationThree
        {
            get
            {
                return _rDarkBlockCompensationThree;
            }
            set
            {
                if (value == _rDarkBlockCompensationThree)
                {
                    return;
                }
                _rDarkBlockCompensationThree = value;
                // Stage three occupies the lowest five bits of row 9.
                var a = new UCPropertyNotifyModel()
                {
                    Index = 9,
                    Value = value,
                    RGBType = RGBType.ROnly,
                    StartBitIndex = 4,
                    EndBitIndex = 0
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => RDarkBlockCompensationThree);
            }
        }
        /// <summary>
        /// G 用于设置灰度暗区补偿第三阶段是PWM的偏移临界值         
        /// </summary>
        public byte GDarkBlockCompensationThree
        {
            get
            {
                return _gDarkBlockCompensationThree;
            }
            set
            {
                if (value == _gDarkBlockCompensationThree)
                {
                    return;
                }
                _gDarkBlockCompensationThree = value;
                var a = new UCPropertyNotifyModel()
                {
                    Index = 9,
                    Value = value,
                    RGBType = RGBType.GOnly,
                    StartBitIndex = 4,
                    EndBitIndex = 0
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => GDarkBlockCompensationThree);
            }
        }
        /// <summary>
        /// B 用于设置灰度暗区补偿第三阶段是PWM的偏移临界值         
        /// </summary>
        public byte BDarkBlockCompensationThree
        {
            get
            {
                return _bDarkBlockCompensationThree;
            }
            set
            {
                if (value == _bDarkBlockCompensationThree)
                {
                    return;
                }
                _bDarkBlockCompensationThree = value;
                var a = new UCPropertyNotifyModel()
                {
                    Index = 9,
                    Value = value,
                    RGBType = RGBType.BOnly,
                    StartBitIndex = 4,
                    EndBitIndex = 0
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => BDarkBlockCompensationThree);
            }
        }
        /// <summary>
        /// R 中低灰颜色偏补偿 	
        /// </summary>
        public byte RLowAshColorCastCompensation
        {
            get
            {
                return _rLowAshColorCastCompensation;
            }
            set
            {
                if (value == _rLowAshColorCastCompensation)
                {
                    return;
                }
                _rLowAshColorCastCompensation = value;
                // A six-bit field with range 0 to 63 at row 13 bits 15..10. Bits 7..4 and 3..0 of
                // the same row belong to LGS1 and LGS2.
                var a = new UCPropertyNotifyModel()
                {
                    Index = 13,
                    Value = value,
                    RGBType = RGBType.ROnly,
                    StartBitIndex = 15,
                    EndBitIndex = 10
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => RLowAshColorCastCompensation);
            }
        }
        /// <summary>
        /// G 中低灰颜色偏补偿 	
        /// </summary>
        public byte GLowAshColorCastCompensation
        {
            get
            {
                return _gLowAshColorCastCompensation;
            }
            set
            {
                if (value == _gLowAshColorCastCompensation)
                {
                    return;
                }
                _gLowAshColorCastCompensation = value;
                var a = new UCPropertyNotifyModel()
                {
                    Index = 13,
                    Value = value,
                    RGBType = RGBType.GOnly,
                    StartBitIndex = 15,
                    EndBitIndex = 10
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => GLowAshColorCastCompensation);
            }
        }
        /// <summary>
        /// B 中低灰颜色偏补偿 	
        /// </summary>
        public byte BLowAshColorCastCompensation
        {
            get
            {
                return _bLowAshColorCastCompensation;
            }
            set
            {
                if (value == _bLowAshColorCastCompensation)
                {
                    return;
                }
                _bLowAshColorCastCompensation = value;
                var a = new UCPropertyNotifyModel()
                {
                    Index = 13,
                    Value = value,
                    RGBType = RGBType.BOnly,
                    StartBitIndex = 15,
                    EndBitIndex = 10
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => BLowAshColorCastCompensation);
            }
        }

        /// <summary>
        /// R  带嵌位调整使能	
        /// </summary>
        public bool RLowGrayEn
        {
            get
            {
                return _rLowGrayEn;
            }
            set
            {
                if (value == _rLowGrayEn)
                {
                    return;
                }
                _rLowGrayEn = value;
                // The field is two bits wide (row 11 bits 9..8). True writes 1 and false writes 0.
                // When the register is read back, only a field value of exactly 1 counts as
                // enabled, so 2 or 3 show as off.
                var a = new UCPropertyNotifyModel()
                {
                    Index = 11,
                    Value = value ? 1 : 0,
                    RGBType = RGBType.ROnly,
                    StartBitIndex = 9,
                    EndBitIndex = 8
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => RLowGrayEn);
            }
        }
        /// <summary>
        /// G  带嵌位调整使能	
        /// </summary>
        public bool GLowGrayEn
        {
            get
            {
                return _gLowGrayEn;
            }
            set
            {
                if (value == _gLowGrayEn)
                {
                    return;
                }
                _gLowGrayEn = value;
                var a = new UCPropertyNotifyModel()
                {
                    Index = 11,
                    Value = value ? 1 : 0,
                    RGBType = RGBType.GOnly,
                    StartBitIndex = 9,
                    EndBitIndex = 8
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => GLowGrayEn);
            }
        }
        /// <summary>
        /// B  带嵌位调整使能	
        /// </summary>
        public bool BLowGrayEn
        {
            get
            {
                return _bLowGrayEn;
            }
            set
            {
                if (value == _bLowGrayEn)
                {
                    return;
                }
                _bLowGrayEn = value;
                var a = new UCPropertyNotifyModel()
                {
                    Index = 11,
                    Value = value ? 1 : 0,
                    RGBType = RGBType.BOnly,
                    StartBitIndex = 9,
                    EndBitIndex = 8
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => BLowGrayEn);
            }
        }
        /// <summary>
        /// R	 带嵌位调整输出开启	
        /// </summary>
        public bool ROpenLowGrayEn
        {
            get
            {
                return _rOpenLowGrayEn;
            }
            set
            {
                if (value == _rOpenLowGrayEn)
                {
                    return;
                }
                _rOpenLowGrayEn = value;
                // A single bit at row 11 bit 6 of this channel's word. A read treats the bit value
                // 1 as on.
                var a = new UCPropertyNotifyModel()
                {
                    Index = 11,
                    Value = value ? 1 : 0,
                    RGBType = RGBType.ROnly,
                    StartBitIndex = 6,
                    EndBitIndex = 6
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => ROpenLowGrayEn);
            }
        }
        /// <summary>
        /// G	 带嵌位调整输出开启	
        /// </summary>
        public bool GOpenLowGrayEn
        {
            get
            {
                return _gOpenLowGrayEn;
            }
            set
            {
                if (value == _gOpenLowGrayEn)
                {
                    return;
                }
                _gOpenLowGrayEn = value;
                var a = new UCPropertyNotifyModel()
                {
                    Index = 11,
                    Value = value ? 1 : 0,
                    RGBType = RGBType.GOnly,
                    StartBitIndex = 6,
                    EndBitIndex = 6
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => GOpenLowGrayEn);
            }
        }
        /// <summary>
        /// B	 带嵌位调整输出开启	
        /// </summary>
        public bool BOpenLowGrayEn
        {
            get
            {
                return _bOpenLowGrayEn;
            }
            set
            {
                if (value == _bOpenLowGrayEn)
                {
                    return;
                }
                _bOpenLowGrayEn = value;
                var a = new UCPropertyNotifyModel()
                {
                    Index = 11,
                    Value = value ? 1 : 0,
                    RGBType = RGBType.BOnly,
                    StartBitIndex = 6,
                    EndBitIndex = 6
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => BOpenLowGrayEn);
            }
        }
        /// <summary>
        /// R 对于R通道PWM占空比小于6'b011111的时候给出实际输出补偿值		
        /// </summary>
        public byte RAdvancedRLowAshColorCastCompensation1
        {
            get
            {
                return _rAdvancedRLowAshColorCastCompensation1;
            }
            set
            {
                if (value == _rAdvancedRLowAshColorCastCompensation1)
                {
                    return;
                }
                _rAdvancedRLowAshColorCastCompensation1 = value;
                // Row 11 bits 4..0 with range 0 to 31. Bits 14..10 of the same row hold
                // AdvancedRLowAshColorCastCompensation3.
                var a = new UCPropertyNotifyModel()
                {
                    Index = 11,
                    Value = value,
                    RGBType = RGBType.ROnly,
                    StartBitIndex = 4,
                    EndBitIndex = 0
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => RAdvancedRLowAshColorCastCompensation1);
            }
        }
        /// <summary>
        /// R 对于R通道PWM占空比小于6'b011111的时候给出实际输出补偿值		
        /// </summary>
        public byte GAdvancedRLowAshColorCastCompensation1
        {
            get
            {
                return _gAdvancedRLowAshColorCastCompensation1;
            }
            set
            {
                if (value == _gAdvancedRLowAshColorCastCompensation1)
                {
                    return;
                }
                _gAdvancedRLowAshColorCastCompensation1 = value;
                var a = new UCPropertyNotifyModel()
                {
                    Index = 11,
                    Value = value,
                    RGBType = RGBType.GOnly,
                    StartBitIndex = 4,
                    EndBitIndex = 0
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => GAdvancedRLowAshColorCastCompensation1);
            }
        }
        /// <summary>
        /// B 对于R通道PWM占空比小于6'b011111的时候给出实际输出补偿值		
        /// </summary>
        public byte BAdvancedRLowAshColorCastCompensation1
        {
            get
            {
                return _bAdvancedRLowAshColorCastCompensation1;
            }
            set
            {
                if (value == _bAdvancedRLowAshColorCastCompensation1)
                {
                    return;
                }
                _bAdvancedRLowAshColorCastCompensation1 = value;
                var a = new UCPropertyNotifyModel()
                {
                    Index = 11,
                    Value = value,
                    RGBType = RGBType.BOnly,
                    StartBitIndex = 4,
                    EndBitIndex = 0
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => BAdvancedRLowAshColorCastCompensation1);
            }
        }

        /// <summary>
        /// 数据错位补偿次数
        /// </summary>
        public byte StaggeredChannels
        {
            get { return _StaggeredChannels; }
            set
            {
                if (value == _StaggeredChannels)
                {
                    return;
                }
                _StaggeredChannels = value;

                // Row 5 bits 9..8 of the R word. The G and B versions below write the same bits in
                // their own words. Row 5 also carries the threshold code in bits 2..0 and
                // FailureResetEn in bit 15.
                var item = new UCPropertyNotifyModel()
                {
                    Index = 5,
                    Value = (int)value,
                    RGBType = RGBType.ROnly,
                    StartBitIndex = 9,
                    EndBitIndex = 8
                };

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { item });
                RaisePropertyChanged(() => StaggeredChannels);
            }
        }

        /// <summary>
        /// 数据错位补偿次数G
        /// </summary>
        public byte StaggeredChannelsG
        {
            get { return _StaggeredChannelsG; }
            set
            {
                if (value == _StaggeredChannelsG)
                {
                    return;
                }
                _StaggeredChannelsG = value;

                var item = new UCPropertyNotifyModel()
                {
                    Index = 5,
                    Value = (int)value,
                    RGBType = RGBType.GOnly,
                    StartBitIndex = 9,
                    EndBitIndex = 8
                };

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { item });
                RaisePropertyChanged(() => StaggeredChannelsG);
            }
        }

        /// <summary>
        /// 数据错位补偿次数B
        /// </summary>
        public byte StaggeredChannelsB
        {
            get { return _StaggeredChannelsB; }
            set
            {
                if (value == _StaggeredChannelsB)
                {
                    return;
                }
                _StaggeredChannelsB = value;

                var item = new UCPropertyNotifyModel()
                {
                    Index = 5,
                    Value = (int)value,
                    RGBType = RGBType.BOnly,
                    StartBitIndex = 9,
                    EndBitIndex = 8
                };

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { item });
                RaisePropertyChanged(() => StaggeredChannelsB);
            }
        }

        /// <summary>
        /// 通道启动速度
        /// </summary>
        public byte ChannelsStartSpeed
        {
            get { return _ChannelsStartSpeed; }
            set
            {
                if (value == _ChannelsStartSpeed)
                {
                    return;
                }
                _ChannelsStartSpeed = value;

                // A three-bit field with range 0 to 7 at row 7 bits 11..9, here in the R word
                // only.
                var item = new UCPropertyNotifyModel()
                {
                    Index = 7,
                    Value = (int)value,
                    RGBType = RGBType.ROnly,
                    StartBitIndex = 11,
                    EndBitIndex = 9
                };

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { item });
                RaisePropertyChanged(() => ChannelsStartSpeed);
            }
        }

        /// <summary>
        /// 通道启动速度G
        /// </summary>
        public byte ChannelsStartSpeedG
        {
            get { return _ChannelsStartSpeedG; }
            set
            {
                if (value == _ChannelsStartSpeedG)
                {
                    return;
                }
                _ChannelsStartSpeedG = value;

                var item = new UCPropertyNotifyModel()
                {
                    Index = 7,
                    Value = (int)value,
                    RGBType = RGBType.GOnly,
                    StartBitIndex = 11,
                    EndBitIndex = 9
                };

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { item });
                RaisePropertyChanged(() => ChannelsStartSpeedG);
            }
        }

        /// <summary>
        /// 通道启动速度B
        /// </summary>
        public byte ChannelsStartSpeedB
        {
            get { return _ChannelsStartSpeedB; }
            set
            {
                if (value == _ChannelsStartSpeedB)
                {
                    return;
                }
                _ChannelsStartSpeedB = value;

                var item = new UCPropertyNotifyModel()
                {
                    Index = 7,
                    Value = (int)value,
                    RGBType = RGBType.BOnly,
                    StartBitIndex = 11,
                    EndBitIndex = 9
                };

                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { item });
                RaisePropertyChanged(() => ChannelsStartSpeedB);
            }
        }

        /// <summary>
        /// 对于R通道PWM在(1-M1)个时钟数到M1*(1-2)之间的补偿参数		
        /// </summary>
        public byte RAdvancedRLowAshColorCastCompensation2
        {
            get
            {
                return _rAdvancedRLowAshColorCastCompensation2;
            }
            set
            {
                if (value == _rAdvancedRLowAshColorCastCompensation2)
                {
                    return;
                }
                _rAdvancedRLowAshColorCastCompensation2 = value;
                // Row 10 bits 9..5. It shares row 10 with the first-sweep fields above it and
                // UnderEliminateGhost below it.
                var a = new UCPropertyNotifyModel()
                {
                    Index = 10,
                    Value = value,
                    RGBType = RGBType.ROnly,
                    StartBitIndex = 9,
                    EndBitIndex = 5
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => RAdvancedRLowAshColorCastCompensation2);
            }
        }
        /// <summary>
        /// 对于G通道PWM在(1-M1)个时钟数到M1*(1-2)之间的补偿参数		
        /// </summary>
        public byte GAdvancedRLowAshColorCastCompensation2
        {
            get
            {
                return _gAdvancedRLowAshColorCastCompensation2;
            }
            set
            {
                if (value == _gAdvancedRLowAshColorCastCompensation2)
                {
                    return;
                }
                _gAdvancedRLowAshColorCastCompensation2 = value;
                var a = new UCPropertyNotifyModel()
                {
                    Index = 10,
                    Value = value,
                    RGBType = RGBType.GOnly,
                    StartBitIndex = 9,
                    EndBitIndex = 5
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => GAdvancedRLowAshColorCastCompensation2);
            }
        }
        /// <summary>
        /// 对于B通道PWM在(1-M1)个时钟数到M1*(1-2)之间的补偿参数		
        /// </summary>
        public byte BAdvancedRLowAshColorCastCompensation2
        {
            get
            {
                return _bAdvancedRLowAshColorCastCompensation2;
            }
            set
            {
                if (value == _bAdvancedRLowAshColorCastCompensation2)
                {
                    return;
                }
                _bAdvancedRLowAshColorCastCompensation2 = value;
                var a = new UCPropertyNotifyModel()
                {
                    Index = 10,
                    Value = value,
                    RGBType = RGBType.BOnly,
                    StartBitIndex = 9,
                    EndBitIndex = 5
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => BAdvancedRLowAshColorCastCompensation2);
            }
        }
        /// <summary>
        /// R 对于R通道PWM占空比大于M1*2的时候给出实际输出补偿值		
        /// </summary>
        public byte RAdvancedRLowAshColorCastCompensation3
        {
            get
            {
                return _rAdvancedRLowAshColorCastCompensation3;
            }
            set
            {
                if (value == _rAdvancedRLowAshColorCastCompensation3)
                {
                    return;
                }
                _rAdvancedRLowAshColorCastCompensation3 = value;
                // Row 11 bits 14..10. CheckShadowErrorControlStatus takes the largest of the three
                // channel values and compares AddedGCLKNum against it.
                var a = new UCPropertyNotifyModel()
                {
                    Index = 11,
                    Value = value,
                    RGBType = RGBType.ROnly,
                    StartBitIndex = 14,
                    EndBitIndex = 10
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => RAdvancedRLowAshColorCastCompensation3);
            }
        }
        /// <summary>
        /// G 对于G通道PWM占空比大于M1*2的时候给出实际输出补偿值		
        /// </summary>
        public byte GAdvancedRLowAshColorCastCompensation3
        {
            get
            {
                return _gAdvancedRLowAshColorCastCompensation3;
            }
            set
            {
                if (value == _gAdvancedRLowAshColorCastCompensation3)
                {
                    return;
                }
                _gAdvancedRLowAshColorCastCompensation3 = value;
                var a = new UCPropertyNotifyModel()
                {
                    Index = 11,
                    Value = value,
                    RGBType = RGBType.GOnly,
                    StartBitIndex = 14,
                    EndBitIndex = 10
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => GAdvancedRLowAshColorCastCompensation3);
            }
        }
        /// <summary>
        /// B 对于B通道PWM占空比大于M1*2的时候给出实际输出补偿值		
        /// </summary>
        public byte BAdvancedRLowAshColorCastCompensation3
        {
            get
            {
                return _bAdvancedRLowAshColorCastCompensation3;
            }
            set
            {
                if (value == _bAdvancedRLowAshColorCastCompensation3)
                {
                    return;
                }
                _bAdvancedRLowAshColorCastCompensation3 = value;
                var a = new UCPropertyNotifyModel()
                {
                    Index = 11,
                    Value = value,
                    RGBType = RGBType.BOnly,
                    StartBitIndex = 14,
                    EndBitIndex = 10
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => BAdvancedRLowAshColorCastCompensation3);
            }
        }
        /// <summary>
        /// 低灰亮度均匀性改善				
        /// </summary>
        public byte LowAshUniformityImproved1
        {
            get
            {
                return _LowAshUniformityImproved1;
            }
            set
            {
                // Assignments made before a register list is attached are dropped. Later,
                // SetRegister can change the backing field without passing through this setter.
                if (value == _LowAshUniformityImproved1 || _registerList == null) //初始化的时候也会。。。这样写不会减少遍历
                {
                    return;
                }
                _LowAshUniformityImproved1 = value;
                // The UI range is 1 to 4 and row 0 bits 1..0 hold 0 to 3. The value 3 is therefore
                // written as 2, and SetUCPropertyValue adds the 1 back. The write goes to all four
                // words, including V.
                var a = new UCPropertyNotifyModel()
                {
                    Index = 0,
                    Value = value - 1,
                    RGBType = RGBType.RAndGAndBAndV,
                    StartBitIndex = 1,
                    EndBitIndex = 0
                };
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { a });
                RaisePropertyChanged(() => LowAshUniformityImproved1);
                // Runs after the notification, so the enable flags are recomputed from row 0's V
                // bits as they currently stand.
                UpdateXAIBandControlStatu();
            }
        }

        /// <summary>
        /// 低灰亮度均匀性改善使能
        /// </summary>
        public bool LowAshUniformityImprovedEn
        {
            // Assigned only by UpdateXAIBandControlStatu. It is false while either band mode is
            // on, which locks the control that SetRegister drives.
            get { return _lowAshUniformityImprovedEn; }
            set
            {
                if (value == _lowAshUniformityImprovedEn)
                {
                    return;
                }
                _lowAshUniformityImprovedEn = value;
                RaisePropertyChanged(() => LowAshUniformityImprovedEn);
            }
        }
        /// <summary>
        /// 低灰亮度均匀性改善				
        /// </summary>
        public byte RLowAshUniformityImproved2
        {
            get
            {
                return _rLowAshUniformityImproved2;
            }
            set
            {
                if (_rLowAshUniformityImproved2 == value)
                {
                    return;
                }
                _rLowAshUniformityImproved2 = value;
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        // Row 17 bits 14..13, a two-bit field. Row 17 also holds LGS6Low, LGS7 and
                        // LGS8.
                        Index = 17,
                        Value = value,
                        RGBType = RGBType.ROnly,
                        StartBitIndex = 14,
                        EndBitIndex = 13
                    }
                };
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => RLowAshUniformityImproved2);
            }
        }
        /// <summary>
        /// 低灰亮度均匀性改善				
        /// </summary>
        public byte GLowAshUniformityImproved2
        {
            get
            {
                return _gLowAshUniformityImproved2;
            }
            set
            {
                if (_gLowAshUniformityImproved2 == value)
                {
                    return;
                }
                _gLowAshUniformityImproved2 = value;
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 17,
                        Value = value,
                        RGBType = RGBType.GOnly,
                        StartBitIndex = 14,
                        EndBitIndex = 13
                    }
                };
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => GLowAshUniformityImproved2);
            }
        }
        /// <summary>
        /// 低灰亮度均匀性改善				
        /// </summary>
        public byte BLowAshUniformityImproved2
        {
            get
            {
                return _bLowAshUniformityImproved2;
            }
            set
            {
                if (_bLowAshUniformityImproved2 == value)
                {
                    return;
                }
                _bLowAshUniformityImproved2 = value;
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 17,
                        Value = value,
                        RGBType = RGBType.BOnly,
                        StartBitIndex = 14,
                        EndBitIndex = 13
                    }
                };
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => BLowAshUniformityImproved2);
            }
        }

        /// <summary>
        /// 驱动通道坏点评级设置，用于匹配去坏点评级     				
        /// </summary>
        public byte RDislodgeBadPointsGrade
        {
            get
            {
                return _rDislodgeBadPointsGrade;
            }
            set
            {
                if (value == _rDislodgeBadPointsGrade)
                {
                    return;
                }
                _rDislodgeBadPointsGrade = value;
                var a = new List<UCPropertyNotifyModel>();
                // A three-bit grade with range 0 to 7 at row 14 bits 8..6. Bit 10 of that row is
                // GradientEnhance and bits 15..12 are LGS3.
                a.Add(new UCPropertyNotifyModel()
                {
                    Index = 14,
                    Value = value,
                    RGBType = RGBType.ROnly,
                    StartBitIndex = 8,
                    EndBitIndex = 6
                });
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => RDislodgeBadPointsGrade);
            }
        }
        /// <summary>
        /// 驱动通道坏点评级设置，用于匹配去坏点评级     	
        /// </summary>
        public byte GDislodgeBadPointsGrade
        {
            get
            {
                return _gDislodgeBadPointsGrade;
            }
            set
            {
                if (value == _gDislodgeBadPointsGrade)
                {
                    return;
                }
                _gDislodgeBadPointsGrade = value;
                var a = new List<UCPropertyNotifyModel>();
                a.Add(new UCPropertyNotifyModel()
                {
                    Index = 14,
                    Value = value,
                    RGBType = RGBType.GOnly,
                    StartBitIndex = 8,
                    EndBitIndex = 6
                });
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => GDislodgeBadPointsGrade);
            }
        }
        /// <summary>
        /// 驱动通道坏点评级设置，用于匹配去坏点评级      
        /// </summary>
        public byte BDislodgeBadPointsGrade
        {
            get
            {
                return _bDislodgeBadPointsGrade;
            }
            set
            {
                if (value == _bDislodgeBadPointsGrade)
                {
                    return;
                }
                _bDislodgeBadPointsGrade = value;
                var a = new List<UCPropertyNotifyModel>();
                a.Add(new UCPropertyNotifyModel()
                {
                    Index = 14,
                    Value = value,
                    RGBType = RGBType.BOnly,
                    StartBitIndex = 8,
                    EndBitIndex = 6
                });
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => BDislodgeBadPointsGrade);
            }
        }
        /// <summary>
        /// 电流增益,用于匹配红灰绿模组色差
        /// </summary> //暂时只显示Select的颜色
        public byte RCurrentGain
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
                // Six bits at row 16 bits 5..0 give register values 0 to 63. That matches the
                // 64-entry step table and the 0 to 63 bounds reported by GetGainInfo.
                var memo = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 16,
                        Value = value,
                        RGBType = RGBType.ROnly,
                        StartBitIndex = 5,
                        EndBitIndex = 0
                    }
                };
                UCPropertyNotify?.Invoke(memo);
                RaisePropertyChanged(() => RCurrentGain);
                // Updates the percent text and RCurrentGainP. RCurrentGainP's setter then snaps
                // back to this same step, and assigning the same gain stops at the equality guard.
                // For example, gain 27 shows "50.00%" and GetNearIndex(50) returns 27 again.
                UpdateRCurrentGainPercent(value);
                // With sync on, the other two channels receive the same value, and the equality
                // guards end the chain. For example, setting R to 20 sets B to 20. B's setter then
                // finds R already at 20 and sets G to 20, and G's setter finds R and B already at
                // 20.
                if (SynAdjustEnable)
                {
                    BCurrentGain = value;
                    GCurrentGain = value;
                }

            }
        }

        /// <summary>
        /// 电流增益,用于匹配红灰绿模组色差
        /// </summary> //暂时只显示Select的颜色
        public byte GCurrentGain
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
                var memo = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 16,
                        Value = value,
                        RGBType = RGBType.GOnly,
                        StartBitIndex = 5,
                        EndBitIndex = 0
                    }
                };
                UCPropertyNotify?.Invoke(memo);
                RaisePropertyChanged(() => GCurrentGain);
                UpdateGCurrentGainPercent(value);
                if (SynAdjustEnable)
                {
                    RCurrentGain = value;
                    BCurrentGain = value;
                }

            }
        }
        /// <summary>
        /// 电流增益,用于匹配红灰绿模组色差
        /// </summary> //暂时只显示Select的颜色
        public byte BCurrentGain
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
                var memo = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 16,
                        Value = value,
                        RGBType = RGBType.BOnly,
                        StartBitIndex = 5,
                        EndBitIndex = 0
                    }
                };
                UCPropertyNotify?.Invoke(memo);
                RaisePropertyChanged(() => BCurrentGain);
                UpdateBCurrentGainPercent(value);
                if (SynAdjustEnable)
                {
                    RCurrentGain = value;
                    GCurrentGain = value;
                }

            }
        }
        /// <summary>
        /// 获取最近的下标
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private int GetNearIndex(double value)
        {
            // A linear scan for the step whose percentage (CurrentGain × 100) is closest to value.
            // The strict comparison means a tie goes to the lower index, and an empty table yields
            // 0. Entries are read as GainStepMapping[i] for i from 0 to Count - 1, so the keys
            // must run from 0 upward, as CreateDefineCurrentGainStepInfo builds them.
            var target = 0;
            var mindiff = double.MaxValue;
            for (var i = 0; i < _currentGainStepInfo.GainStepMapping.Count; i++)
            {
                var mapping = _currentGainStepInfo.GainStepMapping[i];
                var diff = Math.Abs((mapping.CurrentGain * 100) - value);
                if (mindiff > diff)
                {
                    mindiff = diff;
                    target = i;
                }
            }
            return target;
        }
        /// <summary>
        /// R电流增益值百分比
        /// </summary>
        public double RCurrentGainP
        {
            get
            {
                return _RCurrentGainP;
            }
            set
            {
                // The tolerance compare stops the call that UpdateRCurrentGainPercent makes with
                // an unchanged percentage from doing any work.
                if (IsEqual(value, RCurrentGainP))
                {
                    return;
                }

                // Any typed percentage is snapped to a step. For example, 50.4 picks step 27
                // (50.00) over step 28 (about 51.39). This needs _currentGainStepInfo, which is
                // created on the first gain change or supplied through GainStepInfo.
                var index = GetNearIndex(value);
                // The display keeps the step's own percentage rounded to two places, not the value
                // that was typed.
                _RCurrentGainP = Math.Round((_currentGainStepInfo.GainStepMapping[index].CurrentGain * 100), 2);
                RaisePropertyChanged(() => RCurrentGainP);
                // Passing the chosen step's register value through RCurrentGain sends the register
                // notification and, with sync on, moves the other channels too.
                RCurrentGain = (byte)_currentGainStepInfo.GainStepMapping[index].RegistorValue;

            }
        }
        /// <summary>
        /// G电流增益值百分比
        /// </summary>
        public double GCurrentGainP
        {
            get
            {
                return _GCurrentGainP;
            }
            set
            {
                if (IsEqual(value, GCurrentGainP))
                {
                    return;
                }


                var index = GetNearIndex(value);
                _GCurrentGainP = Math.Round((_currentGainStepInfo.GainStepMapping[index].CurrentGain * 100), 2);
                RaisePropertyChanged(() => GCurrentGainP);
                GCurrentGain = (byte)_currentGainStepInfo.GainStepMapping[index].RegistorValue;

            }
        }
        /// <summary>
        /// B电流增益值百分比
        /// </summary>
        public double BCurrentGainP
        {
            get
            {
                return _BCurrentGainP;
            }
            set
            {
                if (IsEqual(value, BCurrentGainP))
                {
                    return;
                }
                var index = GetNearIndex(value);//简单判断离哪个近
                _BCurrentGainP = Math.Round((_currentGainStepInfo.GainStepMapping[index].CurrentGain * 100), 2);
                RaisePropertyChanged(() => BCurrentGainP);
                BCurrentGain = (byte)_currentGainStepInfo.GainStepMapping[index].RegistorValue;

            }
        }
        /// <summary>
        /// R-电流增益值
        /// </summary>
        public string RCurrentGainPercent
        {
            get
            {
                return _rCurrentGainPercent;
            }
            set
            {
                // There is no equality guard here. The percent helpers assign this on every gain
                // change, and each assignment raises PropertyChanged.
                _rCurrentGainPercent = value;
                RaisePropertyChanged(() => RCurrentGainPercent);
            }
        }
        /// <summary>
        /// G-电流增益值
        /// </summary>
        public string GCurrentGainPercent
        {
            get
            {
                return _gCurrentGainPercent;
            }
            set
            {
                _gCurrentGainPercent = value;
                RaisePropertyChanged(() => GCurrentGainPercent);
            }
        }
        /// <summary>
        /// B-电流增益值
        /// </summary>
        public string BCurrentGainPercent
        {
            get
            {
                return _bCurrentGainPercent;
            }
            set
            {
                _bCurrentGainPercent = value;
                RaisePropertyChanged(() => BCurrentGainPercent);
            }
        }

        /// <summary>
        /// R 级联输出信号保护使能
        /// </summary>
        public bool RLGSx2
        {
            get
            {
                return _rLGSx2;
            }
            set
            {
                if (_rLGSx2 == value)
                {
                    return;
                }
                _rLGSx2 = value;
                // Row 8 bit 8 of this channel's word. A read treats the bit value 1 as on.
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 8,
                        Value = value ? 1 : 0,
                        RGBType = RGBType.ROnly,
                        StartBitIndex = 8,
                        EndBitIndex = 8
                    }
                };
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => RLGSx2);
            }
        }
        /// <summary>
        /// G 级联输出信号保护使能
        /// </summary>
        public bool GLGSx2
        {
            get
            {
                return _gLGSx2;
            }
            set
            {
                if (_gLGSx2 == value)
                {
                    return;
                }
                _gLGSx2 = value;
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 8,
                        Value = value ? 1 : 0,
                        RGBType = RGBType.GOnly,
                        StartBitIndex = 8,
                        EndBitIndex = 8
                    }
                };
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => GLGSx2);
            }
        }
        /// <summary>
        /// B 级联输出信号保护使能
        /// </summary>
        public bool BLGSx2
        {
            get
            {
                return _bLGSx2;
            }
            set
            {
                if (_bLGSx2 == value)
                {
                    return;
                }
                _bLGSx2 = value;
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 8,
                        Value = value ? 1 : 0,
                        RGBType = RGBType.BOnly,
                        StartBitIndex = 8,
                        EndBitIndex = 8
                    }
                };
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => BLGSx2);
            }
        }

        /// <summary>
        /// R 消影持续时间
        /// </summary>
        public byte RLGS1
        {
            get
            {
                return _rLGS1;
            }
            set
            {
                if (_rLGS1 == value)
                {
                    return;
                }
                _rLGS1 = value;
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        // A four-bit field at row 13 bits 7..4, with range 0 to 15.
                        Index = 13,
                        Value = value,
                        RGBType = RGBType.ROnly,
                        StartBitIndex = 7,
                        EndBitIndex = 4
                    }
                };
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => RLGS1);
            }
        }
        /// <summary>
        /// G 消影持续时间
        /// </summary>
        public byte GLGS1
        {
            get
            {
                return _gLGS1;
            }
            set
            {
                if (_gLGS1 == value)
                {
                    return;
                }
                _gLGS1 = value;
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 13,
                        Value = value,
                        RGBType = RGBType.GOnly,
                        StartBitIndex = 7,
                        EndBitIndex = 4
                    }
                };
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => GLGS1);
            }
        }
        /// <summary>
        /// B 消影持续时间
        /// </summary>
        public byte BLGS1
        {
            get
            {
                return _bLGS1;
            }
            set
            {
                if (_bLGS1 == value)
                {
                    return;
                }
                _bLGS1 = value;
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 13,
                        Value = value,
                        RGBType = RGBType.BOnly,
                        StartBitIndex = 7,
                        EndBitIndex = 4
                    }
                };
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => BLGS1);
            }
        }
        /// <summary>
        /// R 缓变处理持续时间
        /// </summary>
        public byte RLGS2
        {
            get
            {
                return _rLGS2;
            }
            set
            {
                if (_rLGS2 == value)
                {
                    return;
                }
                _rLGS2 = value;
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        // Row 13 bits 3..0, directly below LGS1.
                        Index = 13,
                        Value = value,
                        RGBType = RGBType.ROnly,
                        StartBitIndex = 3,
                        EndBitIndex = 0
                    }
                };
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => RLGS2);
            }
        }
        /// <summary>
        /// G 缓变处理持续时间
        /// </summary>
        public byte GLGS2
        {
            get
            {
                return _gLGS2;
            }
            set
            {
                if (_gLGS2 == value)
                {
                    return;
                }
                _gLGS2 = value;
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 13,
                        Value = value,
                        RGBType = RGBType.GOnly,
                        StartBitIndex = 3,
                        EndBitIndex = 0
                    }
                };
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => GLGS2);
            }
        }
        /// <summary>
        /// B 缓变处理持续时间
        /// </summary>
        public byte BLGS2
        {
            get
            {
                return _bLGS2;
            }
            set
            {
                if (_bLGS2 == value)
                {
                    return;
                }
                _bLGS2 = value;
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 13,
                        Value = value,
                        RGBType = RGBType.BOnly,
                        StartBitIndex = 3,
                        EndBitIndex = 0
                    }
                };
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => BLGS2);
            }
        }
        /// <summary>
        /// R 数据等待结束时间
        /// </summary>
        public byte RLGS3
        {
            get
            {
                return _rLGS3;
            }
            set
            {
                if (_rLGS3 == value)
                {
                    return;
                }
                _rLGS3 = value;
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        // Row 14 bits 15..12, a four-bit field.
                        Index = 14,
                        Value = value,
                        RGBType = RGBType.ROnly,
                        StartBitIndex = 15,
                        EndBitIndex = 12
                    }
                };
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => RLGS3);
            }
        }
        /// <summary>
        /// G 数据等待结束时间
        /// </summary>
        public byte GLGS3
        {
            get
            {
                return _gLGS3;
            }
            set
            {
                if (_gLGS3 == value)
                {
                    return;
                }
                _gLGS3 = value;
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 14,
                        Value = value,
                        RGBType = RGBType.GOnly,
                        StartBitIndex = 15,
                        EndBitIndex = 12
                    }
                };
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => GLGS3);
            }
        }
        /// <summary>
        /// B 数据等待结束时间
        /// </summary>
        public byte BLGS3
        {
            get
            {
                return _bLGS3;
            }
            set
            {
                if (_bLGS3 == value)
                {
                    return;
                }
                _bLGS3 = value;
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 14,
                        Value = value,
                        RGBType = RGBType.BOnly,
                        StartBitIndex = 15,
                        EndBitIndex = 12
                    }
                };
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => BLGS3);
            }
        }
        /// <summary>
        /// R 共阴极颜色坏点补偿强度		
        /// </summary>
        public byte RLGS4
        {
            get
            {
                return _rLGS4;
            }
            set
            {
                if (_rLGS4 == value)
                {
                    return;
                }
                _rLGS4 = value;
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        // Row 16 bits 15..12. Row 16 also carries LGS5 in bits 11..8, LGS6High in
                        // bit 7 and the current gain in bits 5..0.
                        Index = 16,
                        Value = value,
                        RGBType = RGBType.ROnly,
                        StartBitIndex = 15,
                        EndBitIndex = 12
                    }
                };
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => RLGS4);
            }
        }
        /// <summary>
        /// G 共阴极颜色坏点补偿强度		
        /// </summary>
        public byte GLGS4
        {
            get
            {
                return _gLGS4;
            }
            set
            {
                if (_gLGS4 == value)
                {
                    return;
                }
                _gLGS4 = value;
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 16,
                        Value = value,
                        RGBType = RGBType.GOnly,
                        StartBitIndex = 15,
                        EndBitIndex = 12
                    }
                };
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => GLGS4);
            }
        }
        /// <summary>
        /// B 共阴极颜色坏点补偿强度		
        /// </summary>
        public byte BLGS4
        {
            get
            {
                return _bLGS4;
            }
            set
            {
                if (_bLGS4 == value)
                {
                    return;
                }
                _bLGS4 = value;
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 16,
                        Value = value,
                        RGBType = RGBType.BOnly,
                        StartBitIndex = 15,
                        EndBitIndex = 12
                    }
                };
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => BLGS4);
            }
        }
        /// <summary>
        /// R 失效灯驱动通道输出电流上限	
        /// </summary>
        public byte RLGS5
        {
            get
            {
                return _rLGS5;
            }
            set
            {
                if (_rLGS5 == value)
                {
                    return;
                }
                _rLGS5 = value;
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        // Row 16 bits 11..8, with range 0 to 15.
                        Index = 16,
                        Value = value,
                        RGBType = RGBType.ROnly,
                        StartBitIndex = 11,
                        EndBitIndex = 8
                    }
                };
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => RLGS5);
            }
        }
        /// <summary>
        /// G 失效灯驱动通道输出电流上限	
        /// </summary>
        public byte GLGS5
        {
            get
            {
                return _gLGS5;
            }
            set
            {
                if (_gLGS5 == value)
                {
                    return;
                }
                _gLGS5 = value;
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 16,
                        Value = value,
                        RGBType = RGBType.GOnly,
                        StartBitIndex = 11,
                        EndBitIndex = 8
                    }
                };
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => GLGS5);
            }
        }
        /// <summary>
        /// B 失效灯驱动通道输出电流上限	
        /// </summary>
        public byte BLGS5
        {
            get
            {
                return _bLGS5;
            }
            set
            {
                if (_bLGS5 == value)
                {
                    return;
                }
                _bLGS5 = value;
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 16,
                        Value = value,
                        RGBType = RGBType.BOnly,
                        StartBitIndex = 11,
                        EndBitIndex = 8
                    }
                };
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => BLGS5);
            }
        }
        /// <summary>
        /// R 均匀一致性亮度高位3bit及低位3bit		
        /// </summary>
        public byte RLGS6
        {
            get
            {
                return _rLGS6;
            }
            set
            {
                if (_rLGS6 == value)
                {
                    return;
                }
                // A composite four-bit value whose two parts live in different rows. This setter
                // sends nothing itself. The High and Low setters below each notify their own
                // field.
                _rLGS6 = value;
                // The split works like this: 11 (binary 1011) gives High = 1 and Low = 3. Values
                // above 15 lose their upper bits through the masks.
                RLGS6High = (byte)((value >> 3) & 0x1);
                RLGS6Low = (byte)(value & 0x7);
                RaisePropertyChanged(() => RLGS6);
            }
        }
        /// <summary>
        /// G 均匀一致性亮度高位3bit及低位3bit		
        /// </summary>
        public byte GLGS6
        {
            get
            {
                return _gLGS6;
            }
            set
            {
                if (_gLGS6 == value)
                {
                    return;
                }
                _gLGS6 = value;
                GLGS6High = (byte)((value >> 3) & 0x1);
                GLGS6Low = (byte)(value & 0x7);
                RaisePropertyChanged(() => GLGS6);
            }
        }
        /// <summary>
        /// B 均匀一致性亮度高位3bit及低位3bit		
        /// </summary>
        public byte BLGS6
        {
            get
            {
                return _bLGS6;
            }
            set
            {
                if (_bLGS6 == value)
                {
                    return;
                }
                _bLGS6 = value;
                BLGS6High = (byte)((value >> 3) & 0x1);
                BLGS6Low = (byte)(value & 0x7);
                RaisePropertyChanged(() => BLGS6);
            }
        }
        /// <summary>
        /// R 均匀一致性亮度高位3bit及低位3bit		
        /// </summary>
        public byte RLGS6High
        {
            get
            {
                return _rLGS6High;
            }
            set
            {
                if (_rLGS6High == value)
                {
                    return;
                }
                _rLGS6High = value;
                // High is a single bit at row 16 bit 7 of the R word.
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 16,
                        Value = value,
                        RGBType = RGBType.ROnly,
                        StartBitIndex = 7,
                        EndBitIndex = 7
                    }
                };
                UCPropertyNotify?.Invoke(a);
                // The composite is rebuilt into the backing field rather than through RLGS6's
                // setter, so it is not split again. For example, High 1 and Low 3 give (1 << 3) |
                // 3 = 11.
                _rLGS6 = (byte)((RLGS6High << 3) | RLGS6Low);
                RaisePropertyChanged(() => RLGS6);
            }
        }
        /// <summary>
        /// G 均匀一致性亮度高位3bit及低位3bit		
        /// </summary>
        public byte GLGS6High
        {
            get
            {
                return _gLGS6High;
            }
            set
            {
                if (_gLGS6High == value)
                {
                    return;
                }
                _gLGS6High = value;
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 16,
                        Value = value,
                        RGBType = RGBType.GOnly,
                        StartBitIndex = 7,
                        EndBitIndex = 7
                    }
                };
                UCPropertyNotify?.Invoke(a);
                _gLGS6 = (byte)((GLGS6High << 3) | GLGS6Low);
                RaisePropertyChanged(() => GLGS6);
            }
        }
        /// <summary>
        /// B 均匀一致性亮度高位3bit及低位3bit		
        /// </summary>
        public byte BLGS6High
        {
            get
            {
                return _bLGS6High;
            }
            set
            {
                if (_bLGS6High == value)
                {
                    return;
                }
                _bLGS6High = value;
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 16,
                        Value = value,
                        RGBType = RGBType.BOnly,
                        StartBitIndex = 7,
                        EndBitIndex = 7
                    }
                };
                UCPropertyNotify?.Invoke(a);
                _bLGS6 = (byte)((BLGS6High << 3) | BLGS6Low);
                RaisePropertyChanged(() => BLGS6);
            }
        }
        /// <summary>
        /// R 均匀一致性亮度高位3bit及低位3bit		
        /// </summary>
        public byte RLGS6Low
        {
            get
            {
                return _rLGS6Low;
            }
            set
            {
                if (_rLGS6Low == value)
                {
                    return;
                }
                _rLGS6Low = value;
                // Low is three bits at row 17 bits 10..8. After it changes, the composite is
                // rebuilt with the current High bit.
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 17,
                        Value = value,
                        RGBType = RGBType.ROnly,
                        StartBitIndex = 10,
                        EndBitIndex = 8
                    }
                };
                UCPropertyNotify?.Invoke(a);
                _rLGS6 = (byte)((RLGS6High << 3) | RLGS6Low);
                RaisePropertyChanged(() => RLGS6);
            }
        }
        /// <summary>
        /// G 均匀一致性亮度高位3bit及低位3bit		
        /// </summary>
        public byte GLGS6Low
        {
            get
            {
                return _gLGS6Low;
            }
            set
            {
                if (_gLGS6Low == value)
                {
                    return;
                }
                _gLGS6Low = value;
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 17,
                        Value = value,
                        RGBType = RGBType.GOnly,
                        StartBitIndex = 10,
                        EndBitIndex = 8
                    }
                };
                UCPropertyNotify?.Invoke(a);
                _gLGS6 = (byte)((GLGS6High << 3) | GLGS6Low);
                RaisePropertyChanged(() => GLGS6);
            }
        }
        /// <summary>
        /// B 均匀一致性亮度高位3bit及低位3bit		
        /// </summary>
        public byte BLGS6Low
        {
            get
            {
                return _bLGS6Low;
            }
            set
            {
                if (_bLGS6Low == value)
                {
                    return;
                }
                _bLGS6Low = value;
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 17,
                        Value = value,
                        RGBType = RGBType.BOnly,
                        StartBitIndex = 10,
                        EndBitIndex = 8
                    }
                };
                UCPropertyNotify?.Invoke(a);
                _bLGS6 = (byte)((BLGS6High << 3) | BLGS6Low);
                RaisePropertyChanged(() => BLGS6);
            }
        }
        /// <summary>
        /// R 恒流输出时间		
        /// </summary>
        public byte RLGS7
        {
            get
            {
                return _rLGS7;
            }
            set
            {
                if (_rLGS7 == value)
                {
                    return;
                }
                _rLGS7 = value;
                // Row 17 bits 7..4, a four-bit field.
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 17,
                        Value = value,
                        RGBType = RGBType.ROnly,
                        StartBitIndex = 7,
                        EndBitIndex = 4
                    }
                };
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => RLGS7);
            }
        }
        /// <summary>
        /// G 恒流输出时间		
        /// </summary>
        public byte GLGS7
        {
            get
            {
                return _gLGS7;
            }
            set
            {
                if (_gLGS7 == value)
                {
                    return;
                }
                _gLGS7 = value;
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 17,
                        Value = value,
                        RGBType = RGBType.GOnly,
                        StartBitIndex = 7,
                        EndBitIndex = 4
                    }
                };
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => GLGS7);
            }
        }
        /// <summary>
        /// B 恒流输出时间		
        /// </summary>
        public byte BLGS7
        {
            get
            {
                return _bLGS7;
            }
            set
            {
                if (_bLGS7 == value)
                {
                    return;
                }
                _bLGS7 = value;
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 17,
                        Value = value,
                        RGBType = RGBType.BOnly,
                        StartBitIndex = 7,
                        EndBitIndex = 4
                    }
                };
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => BLGS7);
            }
        }
        /// <summary>
        /// R 恒流输出前的开关输出延时时间		
        /// </summary>
        public byte RLGS8
        {
            get
            {
                return _rLGS8;
            }
            set
            {
                if (_rLGS8 == value)
                {
                    return;
                }
                _rLGS8 = value;
                // Row 17 bits 3..0, the lowest bits of that row.
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 17,
                        Value = value,
                        RGBType = RGBType.ROnly,
                        StartBitIndex = 3,
                        EndBitIndex = 0
                    }
                };
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => RLGS8);
            }
        }
        /// <summary>
        /// G 恒流输出前的开关输出延时时间		
        /// </summary>
        public byte GLGS8
        {
            get
            {
                return _gLGS8;
            }
            set
            {
                if (_gLGS8 == value)
                {
                    return;
                }
                _gLGS8 = value;
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 17,
                        Value = value,
                        RGBType = RGBType.GOnly,
                        StartBitIndex = 3,
                        EndBitIndex = 0
                    }
                };
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => GLGS8);
            }
        }
        /// <summary>
        /// B 恒流输出前的开关输出延时时间		
        /// </summary>
        public byte BLGS8
        {
            get
            {
                return _bLGS8;
            }
            set
            {
                if (_bLGS8 == value)
                {
                    return;
                }
                _bLGS8 = value;
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 17,
                        Value = value,
                        RGBType = RGBType.BOnly,
                        StartBitIndex = 3,
                        EndBitIndex = 0
                    }
                };
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => BLGS8);
            }
        }
        /// <summary>
        /// R 驱动IC缓变增强模式  
        /// </summary>
        public bool RGradientEnhance
        {
            get
            {
                return _rGradientEnhance;
            }
            set
            {
                if (_rGradientEnhance == value)
                {
                    return;
                }
                _rGradientEnhance = value;
                // Row 14 bit 10 of this channel's word. A read treats the bit value 1 as on.
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 14,
                        Value = value?1:0,
                        RGBType = RGBType.ROnly,
                        StartBitIndex = 10,
                        EndBitIndex = 10
                    }
                };
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => RGradientEnhance);
            }
        }
        /// <summary>
        /// G 驱动IC缓变增强模式
        /// </summary>
        public bool GGradientEnhance
        {
            get
            {
                return _gGradientEnhance;
            }
            set
            {
                if (_gGradientEnhance == value)
                {
                    return;
                }
                _gGradientEnhance = value;
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 14,
                        Value = value?1:0,
                        RGBType = RGBType.GOnly,
                        StartBitIndex = 10,
                        EndBitIndex = 10
                    }
                };
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => GGradientEnhance);
            }
        }
        /// <summary>
        /// B 驱动IC缓变增强模式
        /// </summary>
        public bool BGradientEnhance
        {
            get
            {
                return _bGradientEnhance;
            }
            set
            {
                if (_bGradientEnhance == value)
                {
                    return;
                }
                _bGradientEnhance = value;
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 14,
                        Value = value?1:0,
                        RGBType = RGBType.BOnly,
                        StartBitIndex = 10,
                        EndBitIndex = 10
                    }
                };
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => BGradientEnhance);
            }
        }
        /// <summary>
        /// 同调
        /// </summary>
        private bool synAdjustEnable = false;
        public bool SynAdjustEnable
        {
            get
            {
                return synAdjustEnable;
            }
            set
            {
                if (value == synAdjustEnable)
                {
                    return;
                }
                synAdjustEnable = value;
                // Stored at row 0 bit 9 of the V word only. Switching it on does not align the
                // three gains by itself. They align on the next change to any one of them.
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 0,
                        Value = value?1:0,
                        RGBType = RGBType.VOnly,
                        StartBitIndex = 9,
                        EndBitIndex = 9
                    }
                });
                RaisePropertyChanged(() => SynAdjustEnable);
            }
        }

        /// <summary>
        /// 附加GCLK数
        /// </summary>
        public int AddedGCLKNum
        {
            get
            {
                return addedGCLKNum;
            }
            set
            {
                if (addedGCLKNum == value)
                {
                    return;
                }
                addedGCLKNum = value;
                // Row 1 bits 14..10, a five-bit field with range 0 to 31, written to R, G and B.
                // It shares row 1 with ShadowEliminationTime in bits 9..0.
                var a = new List<UCPropertyNotifyModel>()
                {
                    new UCPropertyNotifyModel()
                    {
                        Index = 1,
                        Value = value,
                        RGBType = RGBType.RAndGAndB,
                        StartBitIndex = 14,
                        EndBitIndex = 10
                    }
                };
                UCPropertyNotify?.Invoke(a);
                RaisePropertyChanged(() => AddedGCLKNum);
            }
        }

        /// <summary>
        /// 附加GCLK数是否小于补偿最大值
        /// </summary>
        public bool AddedGCLKNumEn
        {
            // CheckShadowErrorControlStatus computes this flag. Assigning it writes no register.
            get
            {
                return addedGCLKNumEn;
            }
            set
            {
                if (addedGCLKNumEn == value)
                {
                    return;
                }
                addedGCLKNumEn = value;
                RaisePropertyChanged(() => AddedGCLKNumEn);
            }
        }
        #endregion

        #region 方法

        /// <summary>
        /// 释放资源
        /// </summary>
        ~UC_MBS7264_ND_ExtendViewModel()
        {

            // Drops the same references that ClearReferences drops, including the handler on the
            // static language event.
            _registerList = null;
            UCPropertyNotify = null;
            ListTransfer = null;
            Common.Params.ConstValue.SwitchLanguage -= UpdateLanguage;
        }

        /// <summary>
        /// 升级功能初始化读数据
        /// </summary>
        public void UpdateDataFromRecvcard()
        {
            // Callers must not use this method, because it throws NotSupportedException on every
            // call.
            throw new NotSupportedException();
        }

        /// <summary>
        /// 将寄存器设为普通模式
        /// </summary>
        /// <param name="registers"></param>
        public void SetAllRegisterToNormalMode(List<Register> registers)
        {
            // A null or empty list is ignored, and the list attached earlier stays in place.
            if (registers == null || registers.Count <= 0)
            {
                return;
            }
            // The list is attached before the loop runs, so setters that return early on a null
            // list take effect during this first decode.
            _registerList = registers;
            foreach (var u in registers)
            {
                // Each register is decoded on its own. When real-time sending is on, each decoded
                // row can also send the whole list.
                SetUCPropertyValue(u);
            }

        }

        /// <summary>
        /// 清除内存引用
        /// </summary>
        public void ClearReferences()
        {
            // After this call, setters still update fields and raise PropertyChanged, but
            // UCPropertyNotify is null, so no register changes go out. The setters that check
            // _registerList return early.
            _registerList = null;
            UCPropertyNotify = null;
            ListTransfer = null;
            Common.Params.ConstValue.SwitchLanguage -= UpdateLanguage;
        }

        /// <summary>
        /// 移动面板时重新检查状态
        /// </summary>
        void CheckShadowErrorControlStatus()
        {
            // Reads timing fields from rows 4 and 2 of the register list, so the list must hold at
            // least five rows.
            if (_registerList == null) return;
            // Row 4 bits 6..0 are the divisor. A raw 0 is replaced with 1, which keeps the
            // division below from dividing by zero.
            var u1 = UIntOperation.GetBitsValue(_registerList[4].R, 6, 0) == 0 ? 1 : UIntOperation.GetBitsValue(_registerList[4].R, 6, 0);
            var u2 = UIntOperation.GetBitsValue(_registerList[4].R, 11, 7);
            // The result is 2 raised to (3 - field), so field 0 gives 8 and field 3 gives 1.
            // Math.Pow returns a double, which makes the division below floating-point.
            var u3 = Math.Pow(2, (3 - UIntOperation.GetBitsValue(_registerList[4].R, 13, 12)));
            // Row 2 bits 10..8 plus 1, so the factor ranges from 1 to 8.
            var u4 = UIntOperation.GetBitsValue(_registerList[2].R, 10, 8) + 1;
            var dclk = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CapabilityParam.DclkUnitCycle * 8;
            // Both checks use the same product. For example, with DclkUnitCycle 5 (dclk 40), u2 =
            // 3, u4 = 2, u3 = 4 and u1 = 12, a ShadowEliminationTime of 10 gives 10×40×3×2×4/12 =
            // 800, so ShadowError is false (800 is not ≤ 300). A GradientTransTime of 10 gives 800
            // ≤ 800, so GradientError is true.
            ShadowError = ((ShadowEliminationTime * dclk * u2 * u4 * u3) / u1) <= 300;
            GradientError = ((GradientTransTime * dclk * u2 * u4 * u3) / u1) <= 800;
            // The byte properties are compared after implicit widening. For example, third-stage
            // values 4, 9 and 6 allow AddedGCLKNum values up to 8.
            var maximum = Math.Max(RAdvancedRLowAshColorCastCompensation3, Math.Max(BAdvancedRLowAshColorCastCompensation3, GAdvancedRLowAshColorCastCompensation3));
            AddedGCLKNumEn = AddedGCLKNum < maximum;
        }

        /// <summary>
        /// 根据数据更新UI属性
        /// </summary>
        /// <param name="register"></param>
        public void SetUCPropertyValue(Register register)
        {
            // Register indexes start at 1. Null registers and indexes below 1 are ignored before
            // any state is touched.
            if (register == null || register.Index < 1)
            {
                return;
            }
            // Read once at the start of the call. Only the gain row (case 16) uses it.
            var flag = ChipCommon.ConstValue.NowSelectChipCommon.ChipPlugin.VsFreqVersion == Common.Public.Enums.FreVerionEnum.ICNSRAM;
            // Runs before this register is decoded, so it sees the property values left by earlier
            // rows, not the row being applied now.
            CheckShadowErrorControlStatus();
            // The zero-based row number. It matches the Index that the setters put into their
            // notifications, so reading and writing address the same row.
            var index = register.Index - 1;
            switch (index)
            {
                case 0:
                    // V bits 1..0 are saved before the setters below run their notifications.
                    var vi = UIntOperation.GetBitsValue(register.V, 1, 0);
                    SynAdjustEnable = UIntOperation.GetBitsValue(register.V, 9, 9) == 1;
                    // The two-bit field is shown as 1 to 4. For example, a raw 2 is shown as 3.
                    LowAshUniformityImproved1 = (byte)(UIntOperation.GetBitsValue(register.R, 1, 0) + 1);
                    // Restores V bits 1..0 to the value read on entry. Whatever the notification
                    // sent for LowAshUniformityImproved1 does to V, this register keeps its
                    // original V bits.
                    register.V = UIntOperation.SetBitsValue(register.V, 1, 0, vi);
                    break;
                case 1:
                    AddedGCLKNum = (byte)UIntOperation.GetBitsValue(register.R, 14, 10);
                    // Adds the offset of 2 back and shows at least 3. Raw 0 and raw 1 both show as
                    // 3, and raw 5 shows as 7.
                    ShadowEliminationTime = (int)(UIntOperation.GetBitsValue(register.R, 9, 0) + 2 < 3 ? 3 : UIntOperation.GetBitsValue(register.R, 9, 0) + 2);
                    break;
                case 2:
                    // Uses the same offset and minimum as ShadowEliminationTime, applied to the
                    // eight-bit field at row 2 bits 7..0.
                    GradientTransTime = (int)(UIntOperation.GetBitsValue(register.R, 7, 0) + 2 < 3 ? 3 : UIntOperation.GetBitsValue(register.R, 7, 0) + 2);
                    FailureLEDEliminationEn = UIntOperation.GetBitsValue(register.R, 11, 11) == 1;
                    // Copies the flag to every other panel in ListTransfer. The loop rechecks
                    // ListTransfer against null on each pass.
                    for (int i = 0; ListTransfer != null && i < ListTransfer.Count; i++)
                    {
                        var item = ListTransfer[i].UC_Resister;
                        // Each entry's DataContext is assumed to be this view model type. Any
                        // other type makes the cast throw InvalidCastException.
                        var vm = (UC_MBS7264_ND_ExtendViewModel)item.DataContext;
                        vm.FailureLEDEliminationEn = FailureLEDEliminationEn;
                    }
                    break;
                case 4:
                    ROpentestVolateValue = (byte)UIntOperation.GetBitsValue(register.R, 15, 14);
                    break;
                case 5:
                    StaggeredChannels = (byte)UIntOperation.GetBitsValue(register.R, 9, 8);
                    StaggeredChannelsG = (byte)UIntOperation.GetBitsValue(register.G, 9, 8);
                    StaggeredChannelsB = (byte)UIntOperation.GetBitsValue(register.B, 9, 8);
                    // Skipped during a language switch, so UpdateLanguage's restored selection is
                    // not overwritten from the register.
                    if (!isEnableLanguage)
                    {
                        ROpentestThresholdValue = (byte)UIntOperation.GetBitsValue(register.R, 2, 0);
                    }
                    FailureResetEn = UIntOperation.GetBitsValue(register.R, 15, 15) == 1;
                    break;
                case 7:
                    ChannelsStartSpeed = (byte)UIntOperation.GetBitsValue(register.R, 11, 9);
                    ChannelsStartSpeedG = (byte)UIntOperation.GetBitsValue(register.G, 11, 9);
                    ChannelsStartSpeedB = (byte)UIntOperation.GetBitsValue(register.B, 11, 9);
                    break;
                case 8:
                    RLGSx2 = UIntOperation.GetBitsValue(register.R, 8, 8) == 1;
                    GLGSx2 = UIntOperation.GetBitsValue(register.G, 8, 8) == 1;
                    BLGSx2 = UIntOperation.GetBitsValue(register.B, 8, 8) == 1;
                    break;
                case 9:
                    RDarkBlockCompensationOneEn = UIntOperation.GetBitsValue(register.R, 15, 15) != 0;
                    GDarkBlockCompensationOneEn = UIntOperation.GetBitsValue(register.G, 15, 15) != 0;
                    BDarkBlockCompensationOneEn = UIntOperation.GetBitsValue(register.B, 15, 15) != 0;
                    RDarkBlockCompensationOne = (byte)UIntOperation.GetBitsValue(register.R, 14, 10);
                    GDarkBlockCompensationOne = (byte)UIntOperation.GetBitsValue(register.G, 14, 10);
                    BDarkBlockCompensationOne = (byte)UIntOperation.GetBitsValue(register.B, 14, 10);
                    RDarkBlockCompensationTwo = (byte)UIntOperation.GetBitsValue(register.R, 9, 5);
                    GDarkBlockCompensationTwo = (byte)UIntOperation.GetBitsValue(register.G, 9, 5);
                    BDarkBlockCompensationTwo = (byte)UIntOperation.GetBitsValue(register.B, 9, 5);
                    RDarkBlockCompensationThree = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                    GDarkBlockCompensationThree = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                    BDarkBlockCompensationThree = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    break;
                case 10:
                    // Both setters return early without a register list, so outside a
                    // SetAllRegisterToNormalMode pass these bits are only applied when a list is
                    // already attached.
                    XAIDeBand = UIntOperation.GetBitsValue(register.V, 14, 14) != 0;
                    XdeBand = UIntOperation.GetBitsValue(register.V, 15, 15) != 0;
                    RFirstSweepEliminationEn = UIntOperation.GetBitsValue(register.R, 15, 15) != 0;
                    GFirstSweepEliminationEn = UIntOperation.GetBitsValue(register.G, 15, 15) != 0;
                    BFirstSweepEliminationEn = UIntOperation.GetBitsValue(register.B, 15, 15) != 0;
                    RFirstSweepElimination = (byte)UIntOperation.GetBitsValue(register.R, 14, 10);
                    GFirstSweepElimination = (byte)UIntOperation.GetBitsValue(register.G, 14, 10);
                    BFirstSweepElimination = (byte)UIntOperation.GetBitsValue(register.B, 14, 10);
                    RAdvancedRLowAshColorCastCompensation2 = (byte)UIntOperation.GetBitsValue(register.R, 9, 5);
                    GAdvancedRLowAshColorCastCompensation2 = (byte)UIntOperation.GetBitsValue(register.G, 9, 5);
                    BAdvancedRLowAshColorCastCompensation2 = (byte)UIntOperation.GetBitsValue(register.B, 9, 5);
                    RUnderEliminateGhost = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                    GUnderEliminateGhost = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                    BUnderEliminateGhost = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    break;
                case 11:
                    // The values loaded here are what the next CheckShadowErrorControlStatus call
                    // compares AddedGCLKNum against.
                    RAdvancedRLowAshColorCastCompensation3 = (byte)UIntOperation.GetBitsValue(register.R, 14, 10);
                    GAdvancedRLowAshColorCastCompensation3 = (byte)UIntOperation.GetBitsValue(register.G, 14, 10);
                    BAdvancedRLowAshColorCastCompensation3 = (byte)UIntOperation.GetBitsValue(register.B, 14, 10);
                    // The fields are two bits wide, and only exactly 1 counts as enabled.
                    RLowGrayEn = UIntOperation.GetBitsValue(register.R, 9, 8) == 1;
                    GLowGrayEn = UIntOperation.GetBitsValue(register.G, 9, 8) == 1;
                    BLowGrayEn = UIntOperation.GetBitsValue(register.B, 9, 8) == 1;
                    ROpenLowGrayEn = UIntOperation.GetBitsValue(register.R, 6, 6) == 1;
                    GOpenLowGrayEn = UIntOperation.GetBitsValue(register.G, 6, 6) == 1;
                    BOpenLowGrayEn = UIntOperation.GetBitsValue(register.B, 6, 6) == 1;
                    RAdvancedRLowAshColorCastCompensation1 = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
                    GAdvancedRLowAshColorCastCompensation1 = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
                    BAdvancedRLowAshColorCastCompensation1 = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
                    break;
                case 13:
                    RLowAshColorCastCompensation = (byte)UIntOperation.GetBitsValue(register.R, 15, 10);
                    GLowAshColorCastCompensation = (byte)UIntOperation.GetBitsValue(register.G, 15, 10);
                    BLowAshColorCastCompensation = (byte)UIntOperation.GetBitsValue(register.B, 15, 10);
                    //RLGS
                    RLGS1 = (byte)UIntOperation.GetBitsValue(register.R, 7, 4);
                    GLGS1 = (byte)UIntOperation.GetBitsValue(register.G, 7, 4);
                    BLGS1 = (byte)UIntOperation.GetBitsValue(register.B, 7, 4);
                    RLGS2 = (byte)UIntOperation.GetBitsValue(register.R, 3, 0);
                    GLGS2 = (byte)UIntOperation.GetBitsValue(register.G, 3, 0);
                    BLGS2 = (byte)UIntOperation.GetBitsValue(register.B, 3, 0);
                    break;
                case 14:
                    //RLGS
                    RLGS3 = (byte)UIntOperation.GetBitsValue(register.R, 15, 12);
                    GLGS3 = (byte)UIntOperation.GetBitsValue(register.G, 15, 12);
                    BLGS3 = (byte)UIntOperation.GetBitsValue(register.B, 15, 12);
                    RGradientEnhance = UIntOperation.GetBitsValue(register.R, 10, 10) == 1;
                    GGradientEnhance = UIntOperation.GetBitsValue(register.G, 10, 10) == 1;
                    BGradientEnhance = UIntOperation.GetBitsValue(register.B, 10, 10) == 1;
                    RDislodgeBadPointsGrade = (byte)UIntOperation.GetBitsValue(register.R, 8, 6);
                    GDislodgeBadPointsGrade = (byte)UIntOperation.GetBitsValue(register.G, 8, 6);
                    BDislodgeBadPointsGrade = (byte)UIntOperation.GetBitsValue(register.B, 8, 6);
                    break;
                case 16:
                    // With sync on, these three assignments can overwrite one another through the
                    // gain setters. A later channel whose value differs pulls the others to it.
                    RCurrentGain = (byte)UIntOperation.GetBitsValue(register.R, 5, 0);
                    GCurrentGain = (byte)UIntOperation.GetBitsValue(register.G, 5, 0);
                    BCurrentGain = (byte)UIntOperation.GetBitsValue(register.B, 5, 0);
                    // Only for the ICNSRAM frequency version are the gains copied to every panel
                    // in ListTransfer, using the same DataContext cast as in case 2.
                    if (ListTransfer != null & flag)
                    {
                        for (int i = 0; ListTransfer != null && i < ListTransfer.Count; i++)
                        {
                            var item = ListTransfer[i].UC_Resister;
                            var vm = (UC_MBS7264_ND_ExtendViewModel)item.DataContext;
                            vm.RCurrentGain = (byte)RCurrentGain;
                            vm.GCurrentGain = (byte)GCurrentGain;
                            vm.BCurrentGain = (byte)BCurrentGain;
                        }
                    }
                    RLGS4 = (byte)UIntOperation.GetBitsValue(register.R, 15, 12);
                    GLGS4 = (byte)UIntOperation.GetBitsValue(register.G, 15, 12);
                    BLGS4 = (byte)UIntOperation.GetBitsValue(register.B, 15, 12);
                    RLGS5 = (byte)UIntOperation.GetBitsValue(register.R, 11, 8);
                    GLGS5 = (byte)UIntOperation.GetBitsValue(register.G, 11, 8);
                    BLGS5 = (byte)UIntOperation.GetBitsValue(register.B, 11, 8);
                    // Each High assignment rebuilds the composite LGS6 with the current Low. Row
                    // 17, handled by case 17, then supplies Low and rebuilds it again.
                    RLGS6High = (byte)UIntOperation.GetBitsValue(register.R, 7, 7);
                    GLGS6High = (byte)UIntOperation.GetBitsValue(register.G, 7, 7);
                    BLGS6High = (byte)UIntOperation.GetBitsValue(register.B, 7, 7);
                    break;
                case 17:
                    RLowAshUniformityImproved2 = (byte)UIntOperation.GetBitsValue(register.R, 14, 13);
                    GLowAshUniformityImproved2 = (byte)UIntOperation.GetBitsValue(register.G, 14, 13);
                    BLowAshUniformityImproved2 = (byte)UIntOperation.GetBitsValue(register.B, 14, 13);
                    // Low arrives in row 17, so after both rows have been applied, LGS6 holds
                    // (High << 3) | Low.
                    RLGS6Low = (byte)UIntOperation.GetBitsValue(register.R, 10, 8);
                    GLGS6Low = (byte)UIntOperation.GetBitsValue(register.G, 10, 8);
                    BLGS6Low = (byte)UIntOperation.GetBitsValue(register.B, 10, 8);
                    RLGS7 = (byte)UIntOperation.GetBitsValue(register.R, 7, 4);
                    GLGS7 = (byte)UIntOperation.GetBitsValue(register.G, 7, 4);
                    BLGS7 = (byte)UIntOperation.GetBitsValue(register.B, 7, 4);
                    RLGS8 = (byte)UIntOperation.GetBitsValue(register.R, 3, 0);
                    GLGS8 = (byte)UIntOperation.GetBitsValue(register.G, 3, 0);
                    BLGS8 = (byte)UIntOperation.GetBitsValue(register.B, 3, 0);
                    break;
                // Rows 3, 6, 12 and 15, and any row above 17, return here without refreshing
                // properties and without a real-time send.
                default:
                    return;
            }
            // Sends only when real-time sending is on, a chip list exists, no edit is in progress,
            // at least one device is selected and a register list is attached.
            if (CommonConstValue.Instance.IsDriverChipParamsSendRealTime && CommonConstValue.Instance.ReceiverCardInstance.ChipList != null
                && !Common.Params.ConstValue.Instance.IsEditing && SelectedEquipmentManager.Instance.SelectedEquipmentList.Count > 0 && _registerList != null)
            {
                // The chip model picked by SelectChipModelIndex packages the whole attached
                // register list, not just the row decoded in this call.
                var chip = (IChipCommon)CommonConstValue.Instance.ReceiverCardInstance.ChipList[CommonConstValue.Instance.ReceiverCardInstance.SelectChipModelIndex];
                ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(ChipRegisterHelper.GetSpecialGroupPackage(_registerList, chip));
                // Chips with the FramChange frequency version get a second package after the
                // register data.
                if (chip.ChipPlugin.VsFreqVersion == Common.Public.Enums.FreVerionEnum.FramChange)
                {
                    ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(ChipRegisterHelper.GetFramChage());
                }
            }
        }

        /// <summary>
        /// 设定增益信息
        /// </summary>
        public void SetGainInfo(GainInfo gainInfo)
        {
            // A null argument is ignored. Otherwise the object is kept and handed back, updated,
            // by GetGainInfo.
            if (gainInfo == null)
            {
                return;
            }
            _gainInfo = gainInfo;
            // Sync is set before the gains, so with sync on, each gain that differs from the
            // current one pulls the other two along. For example, R = 10, G = 12, B = 15 ends with
            // all three channels at 15.
            SynAdjustEnable = _gainInfo.IsSynAdjust;
            RCurrentGain = (byte)_gainInfo.RGain;
            GCurrentGain = (byte)_gainInfo.GGain;
            BCurrentGain = (byte)_gainInfo.BGain;

        }
        /// <summary>
        /// 获取增益信息
        /// </summary>
        /// <returns></returns>
        public GainInfo GetGainInfo()
        {
            // Creates a GainInfo only on the first call. Each later call overwrites and returns
            // the same instance, so callers share it with this view model.
            if (_gainInfo == null)
            {
                _gainInfo = new GainInfo();
            }
            _gainInfo.IsSynAdjust = SynAdjustEnable;
            _gainInfo.RGain = RCurrentGain;
            _gainInfo.GGain = GCurrentGain;
            _gainInfo.BGain = BCurrentGain;
            // These bounds match the six-bit gain field, which holds 0 to 63.
            _gainInfo.MaxGain = 63;
            _gainInfo.MinGain = 0;
            return _gainInfo;
        }

        /// <summary>
        /// 模组级显示的集合
        /// </summary>
        public List<RegisterModel> ListTransfer { get; set; }

        #region 电流增益百分比显示

        /// <summary>
        /// 更新电流增益的的百分比显示，结果保留2位小数点
        /// R通道
        /// </summary>
        /// <param name="rGain"></param>
        private void UpdateRCurrentGainPercent(byte rGain)
        {
            // The default 64-step table is created here on first use, if none was supplied through
            // GainStepInfo.
            if (_currentGainStepInfo == null)
            {
                _currentGainStepInfo = CreateDefineCurrentGainStepInfo();
            }
            // Values from 64 up leave the display unchanged. A byte is never below 0, so the first
            // test never holds.
            if (rGain < 0 || rGain >= 64)
            {
                return;
            }
            // Formatted with two decimals. For example, gain 0 shows "12.50%" and gain 63 shows
            // "100.00%".
            RCurrentGainPercent = ((_currentGainStepInfo.GainStepMapping[rGain].CurrentGain) * 100).ToString("f2") + "%";
            // Keeps the numeric percentage in step with the text. RCurrentGainP's setter maps it
            // back to the same gain without a further change.
            RCurrentGainP = Math.Round((_currentGainStepInfo.GainStepMapping[rGain].CurrentGain * 100), 2);
        }

        /// <summary>
        /// 更新电流增益的的百分比显示，结果保留2位小数点
        /// G通道
        /// </summary>
        /// <param name="gGain"></param>
        private void UpdateGCurrentGainPercent(byte gGain)
        {
            if (_currentGainStepInfo == null)
            {
                _currentGainStepInfo = CreateDefineCurrentGainStepInfo();
            }
            if (gGain < 0 || gGain >= 64)
            {
                return;
            }
            GCurrentGainPercent = ((_currentGainStepInfo.GainStepMapping[gGain].CurrentGain) * 100).ToString("f2") + "%";
            GCurrentGainP = Math.Round((_currentGainStepInfo.GainStepMapping[gGain].CurrentGain * 100), 2);
        }

        /// <summary>
        /// 更新电流增益的的百分比显示，结果保留2位小数点
        /// B通道
        /// </summary>
        /// <param name="bGain"></param>
        private void UpdateBCurrentGainPercent(byte bGain)
        {
            if (_currentGainStepInfo == null)
            {
                _currentGainStepInfo = CreateDefineCurrentGainStepInfo();
            }
            if (bGain < 0 || bGain >= 64)
            {
                return;
            }
            BCurrentGainPercent = ((_currentGainStepInfo.GainStepMapping[bGain].CurrentGain) * 100).ToString("f2") + "%";
            BCurrentGainP = Math.Round((_currentGainStepInfo.GainStepMapping[bGain].CurrentGain * 100), 2);
        }

        /// <summary>
        /// 创建默认的电流增益模型
        /// </summary>
        private CurrentGainStepInfo CreateDefineCurrentGainStepInfo()
        {
            // Builds 64 evenly spaced steps from 12.5% at register value 0 to 100% at value 63,
            // stored under keys 0 to 63.
            var info = new CurrentGainStepInfo();
            info.TotalStep = 64;

            for (int i = 0; i < info.TotalStep;i++ )
            {
                RegistorGainMapping mapping = new RegistorGainMapping();
                mapping.RegistorValue = (byte)i;
                // A linear interpolation in float arithmetic. For example, i = 27 gives (12.5 +
                // 27/63 × 87.5)/100 = 0.5, and i = 32 gives about 0.5694, shown as "56.94%".
                mapping.CurrentGain = (12.50f + (((float)i / 63) * 87.50f)) / 100;
                info.GainStepMapping.Add(i, mapping);
            }

            return info;
        }

        /// <summary>
        /// The explicit interface member hands out the same default table builder.
        /// </summary>
        CurrentGainStepInfo IChipCurrentGain.CreateDefineCurrentGainStepInfo()
        {
            return CreateDefineCurrentGainStepInfo();
        }

        #endregion
        private RelayCommand _btnSettingDefault;

        /// <summary>
        /// 默认值命令
        /// </summary>
        public RelayCommand BtnSettingDefault
        {
            get
            {
                // The lambda reads _registerList each time the command runs, so it acts on
                // whichever list is attached at click time.
                return _btnSettingDefault ??
                       (_btnSettingDefault = new RelayCommand(() => OnSetConfigDefault(_registerList)));
            }
        }

        /// <summary>
        /// paraset命令
        /// </summary>
        /// <param name="registers"></param>
        private void OnSetConfigDefault(List<Register> registers)
        {
            // Restores the driver's default register values while keeping the scan, clock, shadow
            // and gain-flag fields already in use. It then re-decodes every row so the UI and any
            // real-time send follow.
            if (registers == null || registers.Count == 0)
            {
                return;
            }
            // The driver type of the first module selects the default table. If no loader matches,
            // the method returns before any dialog appears.
            var val = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType; //Int32
            var driver = FourthChipLoader.GetFourthGenerationReceiverCard(ModuleChipTypeHelpher.Parse(val));
            if (driver == null)
            {
                return;
            }
            // Declining the confirmation returns before any register changes.
            if (!NovaMessageBox.Show(ModeBase.GetLangStrEx("是否恢复默认值？", "chip_IsResetDefaultValue"), MessageBoxButton.YesNo))
            {
                return;
            }
            // These fields are captured before the defaults overwrite the registers, and they are
            // written back afterwards. The list must hold at least nine rows because row 8 is
            // read.
            int scantype = (int)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            int line = (int)UIntOperation.GetBitsValue(registers[0].R, 3, 2);
            int useLight = (int)UIntOperation.GetBitsValue(registers[0].R, 6, 5);
            int clkPress2 = (int)UIntOperation.GetBitsValue(registers[2].R, 0, 0);
            int startDelayBelow = (int)UIntOperation.GetBitsValue(registers[4].R, 13, 12);
            int startDelayBelowTime = (int)UIntOperation.GetBitsValue(registers[4].R, 11, 7);
            int clkAmend = (int)UIntOperation.GetBitsValue(registers[4].R, 6, 0);
            int clkDelaysLeft = (int)UIntOperation.GetBitsValue(registers[2].R, 10, 8);
            int shadowErrorEn = (int)UIntOperation.GetBitsValue(registers[8].R, 15, 15);
            int shadowElim = (int)UIntOperation.GetBitsValue(registers[8].R, 14, 12);
            int shadowTime = (int)UIntOperation.GetBitsValue(registers[8].R, 3, 0);
            int shadowErrorOnly = (int)UIntOperation.GetBitsValue(registers[8].V, 15, 15);
            int shadowElimOnly = (int)UIntOperation.GetBitsValue(registers[8].V, 14, 12);
            int shadowTimeOnly = (int)UIntOperation.GetBitsValue(registers[8].V, 3, 0);

            int currentGainEnOnly = (int)UIntOperation.GetBitsValue(registers[2].V, 12, 12);
            int currentGainErrorOnly = (int)UIntOperation.GetBitsValue(registers[2].V, 13, 13);

            var rv = driver.ConstData.ChipRegisterGroups;
            // Only rows present in both lists are overwritten. Extra rows in either list keep
            // their current values.
            int count = Math.Min(rv.Length, registers.Count);
            // The V word takes the default table's VRed entry.
            for (int i = 0; i < count; i++)
            {
                registers[i].R = rv[i].Red;
                registers[i].G = rv[i].Green;
                registers[i].B = rv[i].Blue;
                registers[i].V = rv[i].VRed;
            }
            // The module's scan type is stored minus 1 in row 0 bits 12..7. For example, ScanType
            // 16 is written as 15. The following calls put back each captured field at the same
            // row and bit range it was read from.
            WriteRegisterHelper.WriteRegister(registers, RGBType.RAndGAndB, 0, 12, 7, (byte)(scantype - 1));
            WriteRegisterHelper.WriteRegister(registers, RGBType.RAndGAndB, 0, 3, 2, (byte)line);
            WriteRegisterHelper.WriteRegister(registers, RGBType.RAndGAndB, 0, 6, 5, (byte)useLight);
            WriteRegisterHelper.WriteRegister(registers, RGBType.RAndGAndB, 2, 0, 0, (byte)clkPress2);
            WriteRegisterHelper.WriteRegister(registers, RGBType.RAndGAndB, 4, 13, 12, (byte)startDelayBelow);
            WriteRegisterHelper.WriteRegister(registers, RGBType.RAndGAndB, 4, 11, 7, (byte)startDelayBelowTime);
            WriteRegisterHelper.WriteRegister(registers, RGBType.RAndGAndB, 4, 6, 0, (byte)clkAmend);
            WriteRegisterHelper.WriteRegister(registers, RGBType.RAndGAndB, 2, 10, 8, (byte)clkDelaysLeft);
            WriteRegisterHelper.WriteRegister(registers, RGBType.RAndGAndB, 8, 15, 15, (byte)shadowErrorEn);
            WriteRegisterHelper.WriteRegister(registers, RGBType.RAndGAndB, 8, 14, 12, (byte)shadowElim);
            WriteRegisterHelper.WriteRegister(registers, RGBType.RAndGAndB, 8, 3, 0, (byte)shadowTime);
            // The V-word fields captured separately are restored with VOnly, so R, G and B are not
            // affected.
            WriteRegisterHelper.WriteRegister(registers, RGBType.VOnly, 8, 15, 15, (byte)shadowErrorOnly);
            WriteRegisterHelper.WriteRegister(registers, RGBType.VOnly, 8, 14, 12, (byte)shadowElimOnly);
            WriteRegisterHelper.WriteRegister(registers, RGBType.VOnly, 8, 3, 0, (byte)shadowTimeOnly);
            WriteRegisterHelper.WriteRegister(registers, RGBType.VOnly, 2, 12, 12, (byte)currentGainEnOnly);
            WriteRegisterHelper.WriteRegister(registers, RGBType.VOnly, 2, 13, 13, (byte)currentGainErrorOnly);

            // Re-decoding each row refreshes every bound property from the restored values, and it
            // can send the list once per recognised row.
            foreach (var g in registers)
            {
                SetUCPropertyValue(g);
            }
            NovaMessageBox.Show(ModeBase.GetLangStrEx("恢复默认值成功!", "Chip_RestoreDefaultSuccess"), NovaMessageBoxImage.Confirmation);
        }
        /// <summary>
        /// 更新语言
        /// </summary>
        private void UpdateLanguage()
        {
            // Lifts the setter's equality guard and stops SetUCPropertyValue from overwriting the
            // value while the list is rebuilt.
            isEnableLanguage = true;
            // Read through the getter, so a stored code of 4 is captured as list index 3.
            var ROpentestThresholdValue_ = ROpentestThresholdValue;
            // A new collection with the same four entries, in the same order, in the current
            // language.
            ROpentestThresholdValueList = new ObservableCollection<string>()
            {
                ModeBase.GetLangStrEx("关闭", "Module_close"),
                ModeBase.GetLangStrEx("动态节能+", "chip_DynamicEnergySaveAdd"),
                ModeBase.GetLangStrEx("动态节能模式1", "chip_DynamicEnergySaveMode1"),
                ModeBase.GetLangStrEx("动态节能模式2", "chip_DynamicEnergySaveMode2")
            };
            // Writing the same index back still fires the notification and PropertyChanged because
            // of the lifted guard, so the selection is re-announced against the new list.
            ROpentestThresholdValue = ROpentestThresholdValue_;
            isEnableLanguage = false;
        }
        /// <summary>
        /// 设置UI 寄存器类型，动态节能等，根据此设置去获取低灰亮度使能
        /// </summary>
        private void SetUIRegister()
        {
            // Row 0 V bits 1..0 plus 1, giving 1 to 4. It is read from V, so the mode stored there
            // is unaffected by SetRegister, which writes only to R, G and B.
            var flag = UIntOperation.GetBitsValue(_registerList[0].V, 1, 0) + 1;  //： 0：切到XDE 1：切到XAI 2：X>XDE附加模式 3：X>XAI附加模式
            // The value written to R, G and B depends on the band mode. XdeBand writes flag - 2,
            // so V = 2 (flag 3) writes 1. XAIDeBand writes 3 when V = 0 and 0 otherwise. With
            // neither mode on, the V value itself is copied across, for example V = 3 writes 3.
            if (XdeBand)
            {
                SetRegister((byte)(flag - 1 - 1));
            }
            else if (XAIDeBand)
            {
                SetRegister((byte)(flag == 1? 3: 0));
            }
            else
                SetRegister((byte)(flag - 1));
        }

        private void SetRegister(byte val)
        {
            // Does nothing without a register list. V bits are never touched here.
            if (_registerList == null) return;

            // The backing field is set directly, so there is no UCPropertyNotify call and no
            // UpdateXAIBandControlStatu run. Only the display is refreshed, again with the value
            // plus 1.
            _LowAshUniformityImproved1 = (byte)(val + 1);
            RaisePropertyChanged(() => LowAshUniformityImproved1);
            // The list entries are modified in place, which changes the Register objects passed to
            // SetAllRegisterToNormalMode.
            _registerList[0].R = UIntOperation.SetBitsValue(_registerList[0].R, 1, 0, val);
            _registerList[0].G = UIntOperation.SetBitsValue(_registerList[0].G, 1, 0, val);
            _registerList[0].B = UIntOperation.SetBitsValue(_registerList[0].B, 1, 0, val);
        }
        #region[断坏点]ND_型

        #region 字段
        private RelayCommand _clickFailureResetEn;
        private RelayCommand _clickFailureLEDEliminationEn;
        #endregion
        /// <summary>
        /// 失效灯消除使能
        /// </summary>
        public bool FailureLEDEliminationEn
        {
            get { return _failureLEDEliminationEn; }
            set
            {
                if (value == _failureLEDEliminationEn) return;
                _failureLEDEliminationEn = value;
                // Row 2 bit 11 in all four words. Row 2 bits 7..0 hold GradientTransTime, and bits
                // 10..8 feed the u4 factor in CheckShadowErrorControlStatus.
                var item = new List<UCPropertyNotifyModel>()
                {
                  new UCPropertyNotifyModel
                  {
                      Index = 2,
                      Value = value?1:0,
                      RGBType = RGBType.RAndGAndBAndV,
                      StartBitIndex = 11,
                      EndBitIndex = 11
                  }
                };
                UCPropertyNotify?.Invoke(item);
                RaisePropertyChanged(() => FailureLEDEliminationEn);
            }
        }

        /// <summary>
        /// 失效灯删除恢复
        /// </summary>
        public bool FailureResetEn
        {
            get { return _failureResetEn; }
            set
            {
                if (value == _failureResetEn) return;
                _failureResetEn = value;
                // Row 5 bit 15 in all four words, next to the staggered-channel bits 9..8 and the
                // threshold code in bits 2..0.
                var item = new List<UCPropertyNotifyModel>()
                {
                  new UCPropertyNotifyModel
                  {
                      Index = 5,
                      Value = value?1:0,
                      RGBType = RGBType.RAndGAndBAndV,
                      StartBitIndex = 15,
                      EndBitIndex = 15
                  }
                };
                UCPropertyNotify?.Invoke(item);
                RaisePropertyChanged(() => FailureResetEn);
            }
        }

        /// <summary>
        /// 是否复位
        /// </summary>
        public RelayCommand ClickFailureResetEn
        {
            get
            {
                return _clickFailureResetEn ?? (_clickFailureResetEn = new RelayCommand(OnClickFailureResetEn));
            }
        }

        /// <summary>
        /// Sends a single-byte package to a fixed address and then reports success. Any exception
        /// is logged, and no message box appears in that case.
        /// </summary>
        private void OnClickFailureResetEn()
        {
            try
            {
                // Re-fetched in case the cached accessor is null.
                if (dataAccessor == null)
                {
                    dataAccessor = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor;
                }
                dataAccessor.SendData(SendPackageHelper.GetPackageThird(new byte[] { 0x01 }, 0x01000090, 50));
                NovaMessageBox.Show(ModeBase.GetLangStrEx("复位成功", "Chip_ResetSuccess"), NovaMessageBoxImage.Confirmation);
            }
            catch (Exception ex)
            {
                ChipLogger.Instance.Log("", $"OnClickFailureLEDEliminationEn Exception={ex}");
            }
        }

        /// <summary>
        /// 断坏点
        /// </summary>
        public RelayCommand ClickFailureLEDEliminationEn
        {
            get
            {
                return _clickFailureLEDEliminationEn ?? (_clickFailureLEDEliminationEn = new RelayCommand(OnClickFailureLEDEliminationEn));
            }
        }

        private void OnClickFailureLEDEliminationEn()
        {
            try
            {
                if (dataAccessor == null) dataAccessor = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor;
                // The scan-board state flag is set before any package goes out, and it is set
                // whatever the connection mode.
                CommonConstValue.Instance.ReceiverCardInstance.Scanboard02Info.IsStarSwipPoint = FailureLEDEliminationEn; //断坏点使能
                var connectionMode = SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode;
                // Packages are sent only for COM, Net and USB connections. The confirmation
                // message below is shown in every case.
                if (connectionMode == EquipmentConnectionMode.COM || connectionMode == EquipmentConnectionMode.Net || connectionMode == EquipmentConnectionMode.USB)
                {
                    // The chip parameters have to go out before the command byte, so the board
                    // already holds them when the command arrives.
                    SendBadPointICparam();//先发送参数数据
                    // The one-byte payload is the character 'U' when the feature is enabled and
                    // 'T' when it is disabled.
                    dataAccessor.SendData(SendPackageHelper.GetPackageThird(new byte[] { (byte)(FailureLEDEliminationEn ? 'U' : 'T') },
                        0x020001A9, 50));
                    if (FailureLEDEliminationEn)
                    {
                        // Enabling adds a second one-byte package, and the calling thread pauses
                        // 50 ms between the two sends.
                        Thread.Sleep(50);
                        dataAccessor.SendData(SendPackageHelper.GetPackageThird(new byte[] { 2 }, 0x0100009E, 10));
                    }
                }

                var message = FailureLEDEliminationEn ? ModeBase.GetLangStrEx("去除坏点成功", "Chip_RemoveSuccess") : ModeBase.GetLangStrEx("取消去除坏点成功！", "Chip_CancelRemoveSuccess");
                NovaMessageBox.Show(message, NovaMessageBoxImage.Confirmation);
            }
            catch (Exception ex)
            {
                ChipLogger.Instance.Log("", $"OnClickFailureLEDEliminationEn Exception={ex}");
            }
        }

        /// <summary>
        /// 发送去坏点相关的芯片参数
        /// </summary>
        private void SendBadPointICparam()
        {
            // The buffer is created on first use and reused on later calls.
            if (listPackage == null)
            {
                listPackage = new List<IPackage>();
            }
            var chipList = CommonConstValue.Instance.ReceiverCardInstance.ChipList;
            // Each chip in the receiver card's chip list appends its packages for the attached
            // register list into the shared buffer.
            foreach (IChipCommon chip in chipList)
            {
                ChipRegisterHelper.GetSpecialNormalGroupPackages2_1(_registerList, chip, listPackage);
            }
            foreach (var package in listPackage)
            {
                ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(package);
            }
            // Clearing after sending keeps the next call from resending these packages.
            listPackage.Clear();
        }

        #endregion

        #region XAI>XAIDe带调节231中的修改


        private bool _xdeBanden = false;
        private bool _xAIDeBanden = false;

        /// <summary>
        /// 查看三色中是否+1为2或者3， 此时说明选择了XDE需要+1调节 为了防止只有R一个地方使能没有立刻生效
        /// </summary>
        private void UpdateXAIBandControlStatu()
        {
            // Row 0 V bits 1..0 plus 1. The inline comment at SetUIRegister lists what raw values
            // 0 to 3 select.
            var mymath = (byte)(UIntOperation.GetBitsValue(_registerList[0].V, 1, 0) + 1);
            var forXDELight = new List<int> { 2, 3 };
            var forXAILight = new List<int> { 1, 3 };
            // XAI is allowed for values 1 and 3 (raw 0 or 2) while XdeBand is off. XDE is allowed
            // for values 2 and 3 (raw 1 or 2) while XAIDeBand is off. With raw 2 either mode can
            // be chosen, but turning one on disables the other. Raw 3 allows neither.
            if (forXAILight.Contains(mymath) && !XdeBand)  //XAI可以选择
            {
                XAIDeBandEn = true;
            }
            else
            {
                XAIDeBandEn = false;
            }
            // The test against XAIDeBand makes the two band modes mutually exclusive in the UI.
            if (forXDELight.Contains(mymath) && !XAIDeBand)//XDE可以选择
            {
                XdeBandEn = true;
            }
            else
            {
                XdeBandEn = false;
            }
            // While either band mode is on, the low-grey uniformity control is locked, because
            // SetRegister drives the field that control shows.
            if (XdeBand || XAIDeBand)
            {
                LowAshUniformityImprovedEn = false;
            }
            else
            {
                LowAshUniformityImprovedEn = true;
            }
        }

        #endregion

        #region 获取增益(替换)

        /// <summary>
        /// 获取增益的变化数据
        /// </summary>
        public CurrentGainStepInfo GetGainStepInfo()
        {
            // Returns a new default table on each call. It ignores any table supplied through
            // GainStepInfo.
            return CreateDefineCurrentGainStepInfo();
        }

        /// <summary>
        /// default iConfigInfo
        /// </summary>
        public DefaultGain GetDefaultGain()
        {
            // Returns a new object with fixed per-channel levels on each call, so callers can
            // modify it without affecting later calls.
            var gainInfo = new DefaultGain
            {
                RLevel = 6,
                GLevel = 6,
                BLevel = 9
            };
            return gainInfo;
        }
        #endregion
        private static bool IsEqual(double a, double b)
        {
            // Doubles are compared with a tolerance of 0.000001, so a percentage that went through
            // rounding still matches the stored value.
            return Math.Abs(a - b) < 0.000001;
        }
        #endregion
    }
}
