/*
 * Holds the right-hand panel state of the image quality correction screen: correction mode, colour
 * gamut list and selection, gamut grid and chart points, brightness results, bit width, bit depth
 * and gray level options, all raised to a WPF view through MvvmLight. Init looks in the receiver
 * card's ChipListImageQuality dictionary for an entry whose key has the caller's ModeName and
 * CollectHz, then either loads the stored ImageEngineCollectInfo through InitParamsByFile or falls
 * back to InitParams. InitParamsByFile fills the mode flags, gamut list and selection, and
 * brightness and chip options, and InitLEDColorGamut turns the LED gamut into grid rows and chart
 * points. State is shared with the ON_OFF_State and CommonConstValue singletons. The constructor
 * subscribes to the static language-switch event, and ClearReference removes that subscription.
 */
using Common.Params;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using LiveCharts;
using LiveCharts.Configurations;
using System;
using System.Windows;
using Commom.Helper;
using Common.ImageQuality.CommonData;
using Common.Public.Models;
using LangStrResource;
using Nova.DMLayer.Object;
using System.Windows.Media;
using Newtonsoft.Json;
using Common.ImageQuality.Enum;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Nova.DMLayer.Object.ScanBoard;

namespace ImageQualityEngine.MVVM
{
    /// <summary>
    /// 图像处理右侧UI的业务逻辑类
    /// </summary>
    public partial class ImageQualityRight_VM : ViewModelBase, IDisposable
    {
        private ImageQualityLeft_VM imageQualityLeft_VM;
        /// <summary>
        /// Link to the left panel's view model; setting it raises a change notification so bindings
        /// to the left panel refresh.
        /// </summary>
        public ImageQualityLeft_VM ImageQualityLeft_VM
        {
            get { return imageQualityLeft_VM; }
            set { imageQualityLeft_VM = value; RaisePropertyChanged(nameof(ImageQualityLeft_VM)); }
        }
        /// <summary>
        /// 色域坐标系设置
        /// </summary>
        public bool OriginalGamutIsSHow
        {
            get => originalGamutIsSHow;
            set
            {
                originalGamutIsSHow = value;
                RaisePropertyChanged(nameof(OriginalGamutIsSHow));
            }
        }
        byte[] _backUpData;
        /// <summary>
        /// 橙色
        /// </summary>
        private SolidColorBrush yellowBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF9E2D"));
        /// <summary>
        /// 色域跳转Y数据
        /// </summary>
        public ColorGamut O_DefaultColorGamut;
        /// <summary>
        /// Fixed default gamut; this file only sets it, in the constructor.
        /// </summary>
        private ColorGamut _defaultColorGamut;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelect { get; set; } = false;
        /// <summary>
        /// 是否为亮度导入
        /// </summary>
        private bool brightnessBur = false;
        /// <summary>
        /// 违背信息事件
        /// </summary>
        public event EventHandler SysSelectColourGamut;
        /// <summary>
        /// 同步设置信息
        /// </summary>
        public Action<bool, CollectFunEnum, List<CollectTypeEnum>, System.Windows.Point, Tuple<double, double>, List<Tuple<CollectTypeEnum, bool>>> SynSettingEvent;


        /// <summary>
        /// 是否同步设定
        /// </summary>
        private bool _synSetting = true;
        /// <summary>
        /// 图像引擎校正的属性相关信息
        /// </summary>
        private ImageEngineCollectInfo imageEngineCollectInfo;
        /// <summary>
        /// 编辑状态
        /// </summary>
        private bool isEnbleEdit = false;
        /// <summary>
        /// 填写日志tag
        /// </summary>
        private const string Tag = "ColorAssessReady";
        /// <summary>
        /// 默认色域x值
        /// </summary>
        private double x = 0.3127;
        /// <summary>
        /// 默认色域Y值
        /// </summary>
        private double y = 0.329;
        /// <summary>
        /// 伽玛曲线基础数据
        /// </summary>
        private ChartValues<GrayLineDataModel> phaseChartValues;
        /// <summary>
        /// Blue and green series kept beside phaseChartValues, one chart series per colour.
        /// </summary>
        private ChartValues<GrayLineDataModel> phaseChartValuesBlue;
        private ChartValues<GrayLineDataModel> phaseChartValuesGreen;
        /// <summary>
        /// 校正后的亮度值
        /// </summary>
        private double brightnessAfter;
        /// <summary>
        /// 校正前的亮度值
        /// </summary>
        private double brightnessBefore;
        /// <summary>
        /// 颜色评估命令
        /// </summary>
        private RelayCommand _colorAssess;
        /// <summary>
        /// 命令
        /// </summary>
        private RelayCommand _colorcustom;
        /// <summary>
        /// 有属性是否同步设定值
        /// </summary>
        private RelayCommand _synSettingCommand;
        /// <summary>
        /// 当前色温状态：true：已标定，false：未标定
        /// </summary>
        private string isColorTempreture = ModeBase.GetLangStrEx("未标定", "img_Nostandardization");
        private bool? isColorTempreture2 = null;
        /// <summary>
        /// 是否显示白点
        /// </summary>
        private bool isShowWhitePoint = false;
        /// <summary>
        /// 色域下拉列表
        /// </summary>
        private ObservableCollection<KeyAndValue> colourGamut_ItemSource;
        /// <summary>
        /// 选择的色域
        /// </summary>
        private KeyAndValue selectColourGamut;
        /// <summary>
        /// 选择色域数据来源
        /// </summary>
        private List<ColorGamutGrid> colorGamutGridSource;
        /// <summary>
        /// 选择色域数据来源
        /// </summary>
        private List<ColorGamutGrid> colorGamutGridSource_Manual;
        /// <summary>
        /// 色域覆盖率
        /// </summary>
        private string colorCoverage;
        /// <summary>
        /// 色域使用率
        /// </summary>
        private string colorUtilizationRate;
        /// <summary>
        /// 当前白色中心点坐标
        /// </summary>
        private string whiteDotCoordinate;
        /// <summary>
        /// 当前白色中心点坐标
        /// </summary>
        private Point whiteDotCoordinatePoint;
        /// <summary>
        /// 当前亮度
        /// </summary>
        private double whiteLum;
        /// <summary>
        /// 当前亮度
        /// </summary>
        private string whiteLumStr;
        /// <summary>
        /// 校色信息
        /// </summary>
        private LEDColorGamutInfo lEDColorGamutInfo = null;
        /// <summary>
        /// 色域校色时间
        /// </summary>
        private string colorGamutaddDate;
        /// <summary>
        /// 灰度校正写入时间
        /// </summary>
        private string grayAddDate;
        /// <summary>
        /// 亮度写入时间
        /// </summary>
        private string isBrightTime;
        /// <summary>
        /// 图像引擎每次计算目标色域坐标用到的R值
        /// </summary>
        private Point r_TargetGamut;
        /// <summary>
        /// 图像引擎每次计算目标色域坐标用到的G值
        /// </summary>
        private Point g_TargetGamut;
        /// <summary>
        /// 图像引擎每次计算目标色域坐标用到的B值
        /// </summary>
        private Point b_TargetGamut;
        /// <summary>
        /// 当前原始色域R坐标
        /// </summary>
        private Point r_OriginalGamut;
        /// <summary>
        /// 当前原始色域G坐标
        /// </summary>
        private Point g_OriginalGamut;
        /// <summary>
        /// 当前原始色域B坐标
        /// </summary>
        private Point b_OriginalGamut;
        /// <summary>
        /// 亮度过驱动是否选中
        /// </summary>
        private bool _isBrightnessOverDiveChecked;

        /// <summary>
        /// Set in InitParamsByFile from LEDBrightInfo.MaxBrightness with the fraction cut off.
        /// </summary>
        private int max_Brightness = 0;

        /// <summary>
        /// Set in InitParamsByFile from the stored LEDBrightInfo.PeakBrightness.
        /// </summary>
        private double peakBrightness = 0;

        private bool _isBrightnessOverDiveEnable = false;

        /// <summary>
        /// PAM初始化是否完成
        /// </summary>
        private bool isPAMChecked;

        private bool isOpenMagicGray = false;

        /// <summary>
        /// 是否开启灰阶校正
        /// </summary>
        private bool isOpenGrayscale = false;

        private bool isOpen22bit = false;
        
        /// <summary>
        /// 发送22Bit
        /// </summary>
        private RelayCommand send22bit;

        /// <summary>
        /// 发送灰阶
        /// </summary>
        private RelayCommand sendGrayscale;

        /// <summary>
        /// 发送18Bit
        /// </summary>
        private bool send18Bit;

        /// <summary>
        /// 发送DY引擎
        /// </summary>
        private bool isOpenDyEngine = false;

        /// <summary>
        /// 图像引擎开启强度
        /// </summary>
        private int strengLevel = 8;

        /// <summary>
        /// 调色温值
        /// </summary>
        private int colorTemptureValue = 6500;

        private bool colorTemptureEnable = false;
        private bool originalGamutIsSHow = false;
        /// <summary>
        /// 是否开启调色温加速
        /// </summary>
        private bool _isColourTemperatureSpeedUp;
        private bool SendCommand = true;

        /// <summary>
        /// Flag for the dispose pattern that Dispose() enters through Dispose(bool).
        /// </summary>
        private bool disposedValue;

        #region 属性设置
        
        /// <summary>
        /// 芯片位宽数据
        /// </summary>
        private ObservableCollection<int> bitWideItemSource;

        /// <summary>
        /// 芯片位宽默认选择
        /// </summary>
        private int selectBitWide;
        
        /// <summary>
        /// 芯片深度数据
        /// </summary>
        private ObservableCollection<string> bitDepthItemSource;

        /// <summary>
        /// 芯片深度绑定值
        /// </summary>
        private string selectBitDepthItem;
        /// <summary>
        /// 芯片深度默认选择值
        /// </summary>
        private int selectBitDepth;

        private bool isCheckStartGrayLevel = false;
        
        /// <summary>
        /// 灰度等级数据
        /// </summary>
        private ObservableCollection<int> grayLevelItemSource;
        /// <summary>
        /// 灰度等级默认选择
        /// </summary>
        private int selectGrayLevelR;
        /// <summary>
        ///  灰度等级默认选择
        /// </summary>
        private int selectGrayLevelG;
        /// <summary>
        ///  灰度等级默认选择
        /// </summary>
        private int selectGrayLevelB;

        #endregion

        /// <summary>
        /// 调节baby系统所需要的参数
        /// </summary>
        private bool _isReturnReault = false;


        #region 属性及变量
        /// <summary>
        /// 构造
        /// </summary>
        public ImageQualityRight_VM()
        {
            //线条数据
            var mapper = Mappers.Xy<MeauureModel>().X(model => model.Dou1).Y(model => model.Dou2);
            // Registers a global LiveCharts mapper, so every chart that plots MeauureModel takes X
            // from Dou1 and Y from Dou2.
            Charting.For<MeauureModel>(mapper, SeriesOrientation.All);
            // These are the same fixed points InitLEDColorGamutInfo uses. White is the mix of the
            // three: their luminances added, at the chromaticity of their sum.
            _defaultColorGamut = new ColorGamut
            {
                RedPoint = new OneColorPoint { X = 0.69000, Y = 0.30000, Lum = 809.06 },
                GreenPoint = new OneColorPoint { X = 0.17000, Y = 0.73000, Lum = 1796.57 },
                BluePoint = new OneColorPoint { X = 0.13000, Y = 0.08000, Lum = 291.38 },
                WhitePoint = new OneColorPoint { X = 0.31280, Y = 0.32920, Lum = 2897.01 },

            };
            //语言切换，
            Common.Params.ConstValue.SwitchLanguage -= UpdateSwitchLanguage;
            // Removing the handler before adding it keeps at most one subscription per instance.
            // The static event holds this view model alive until ClearReference removes it.
            Common.Params.ConstValue.SwitchLanguage += UpdateSwitchLanguage;

            // Option lists for the combo boxes; each selection below starts at the first entry, so
            // bit width 6, depth "18bit" and gray level 0 for R, G and B.
            BitWideItemSource = new ObservableCollection<int>() { 6, 5, 4,3,2 };
            BitDepthItemSource = new ObservableCollection<string>() { "18bit", "17bit", "16bit", "15bit" };
            GrayLevelItemSource = new ObservableCollection<int>() { 0, 1, 2, 3, 4 };
            SelectBitWide = BitWideItemSource[0];
            SelectBitDepthItem = BitDepthItemSource[0];
            SelectGrayLevelR = GrayLevelItemSource[0];
            SelectGrayLevelG = GrayLevelItemSource[0];
            SelectGrayLevelB = GrayLevelItemSource[0];
            // PAM controls are shown only in the cabinet tool and only for driver chip type 245;
            // if any link of the ?. chain is null the comparison is false and they stay collapsed.
            IsPAMVisibility = ConstValue.Instance.IsCabinetTool && CommonConstValue.Instance.ReceiverCardInstance?.ConstData?.CabinetConstructionInfo?.ModuleDriverChipType == 245 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// 清除比较多的引用,合理释放内存，释放需要释放的引用
        /// </summary>
        public void ClearReference()
        {
            // Without this unsubscription the static event keeps calling UpdateSwitchLanguage on a
            // view model the view no longer uses and keeps it from being collected.
            ConstValue.SwitchLanguage -= UpdateSwitchLanguage;
        }
        #endregion

        #region 图像引擎
        public void Dispose()
        {
            Dispose(disposing: true);
            // Dispose(true) has already run the cleanup, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Handler for the language switch: relabels the original-gamut entry, rebuilds the gamut
        /// grids with names in the new language, and makes the view re-read the colour temperature
        /// text.
        /// </summary>
        private void UpdateSwitchLanguage()
        {
            if (ColourGamut_ItemSource == null)
            {
                return;
            }
           
            // The entry with Key 0 is the original gamut; it has no coverage suffix, so only its
            // name is replaced.
            var temp= ColourGamut_ItemSource.FirstOrDefault(x => x.Key == 0);
            temp.DispalyName = ModeBase.GetLangStrEx("原始色域", "img_OriginGamut");

            // The grids are rebuilt only when a target gamut is loaded, because InitLEDColorGamut
            // reads lEDColorGamutInfo.
            if (LedColorGamutInfo != null && LedColorGamutInfo.TargetColorGamnut != null)
            {
                // Recreates ColorGamutGridSource so the red, green, blue and white row names come
                // from the current language.
                InitLEDColorGamut();
                //更新参考色域表头
                InitColorGamutGridSource_Manual();
            }

            // The property's text is language dependent, so the view is told to fetch it again.
            RaisePropertyChanged(nameof(IsColorTempreture));
        }

        /// <summary>
        /// 初始化动态库色域列表
        /// </summary>
        private void InitColorGamutGridSource_Manual()
        {
            // Renames the manual reference rows by position: rows 0 to 3 get the red, green, blue
            // and white names, in the order InitLEDColorGamut builds its rows, and any further
            // rows keep their names.
            List<ColorGamutGrid> colorGamutGridSource = new List<ColorGamutGrid>();
            if (ColorGamutGridSource_Manual != null)
            {
                for (int i = 0; i < ColorGamutGridSource_Manual.Count; i++)
                {
                    ColorGamutGrid gridSource = new ColorGamutGrid();
                    // The row object just created is dropped; the existing row is renamed in place
                    // and added to the new list.
                    gridSource = ColorGamutGridSource_Manual[i];
                    switch (i)
                    {
                        case 0:
                            gridSource.ColorName = ModeBase.GetLangStrEx("红", "img_Red");
                            break;
                        case 1:
                            gridSource.ColorName = ModeBase.GetLangStrEx("绿", "img_Green");
                            break;
                        case 2:
                            gridSource.ColorName = ModeBase.GetLangStrEx("蓝", "img_Blue");
                            break;
                        case 3:
                            gridSource.ColorName = ModeBase.GetLangStrEx("白", "img_White");
                            break;
                    }

                    colorGamutGridSource.Add(gridSource);
                }
                // The old list is emptied and replaced by the new list that holds the same,
                // renamed row objects.
                ColorGamutGridSource_Manual.Clear();
                ColorGamutGridSource_Manual = colorGamutGridSource;
            }
        }
        /// <summary>
        /// 初始化图像引擎
        /// </summary>
        /// <param name="temp"></param>
        /// <param name="extendItemSource"></param>
        /// <returns></returns>
        public virtual bool Init(CollectModel temp, ObservableCollection<KeyAndValue> extendItemSource = null)
        {
            // Proceeds only when the card has stored entries; otherwise everything is rebuilt
            // through InitParams.
            if (CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality != null && CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality.Count > 0)
            {//声明并获取字典第一个节点
                // Only the first key is checked. If it is not a CollectModel, every key and value
                // is read back from its JSON text; entries whose key does not parse are dropped,
                // and any parsed value that is not an ImageEngineCollectInfo is kept as is.
                if (CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality.FirstOrDefault().Key as CollectModel == null)
                {
                    Dictionary<CollectModel, ImageEngineCollectInfo> newChipList = new Dictionary<CollectModel, ImageEngineCollectInfo>();
                    foreach (var imageInfo in CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality)
                    {
                        var collectInfo = JsonHelper.FromJson<CollectModel>(imageInfo.Key.ToString());
                        if (collectInfo != null)
                        {
                            newChipList[collectInfo] = JsonHelper.FromJson<ImageEngineCollectInfo>(imageInfo.Value.ToString());
                        }
                    }

                    // The dictionary is cleared and refilled from the parsed copy, so afterwards
                    // every key is a CollectModel; this is needed because the lookups below cast
                    // each key.
                    CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality?.Clear();
                    foreach (var item in newChipList)
                    {
                        CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality[item.Key] = item.Value;
                    }
                }
                //选择字典中的指定参数返回KeyValuePair
                var chipItem = CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality.FirstOrDefault(x => ((CollectModel)x.Key).ModeName == temp.ModeName && ((CollectModel)x.Key).CollectHz == temp.CollectHz);
                //选择的条件满足，继续操作
                if (chipItem.Key != null)
                {
                    //找到的条件中的完成标志赋值
                    temp.IsComplete = ((CollectModel)chipItem.Key).IsComplete;
                    //检测如果完成标志有值，且值等于真，获取选择条件KEY的值转化为图像引擎参数
                    if (temp.isComplete.HasValue && temp.isComplete.Value)
                    {
                        // A stored complete flag is trusted only if the data backs it: fine gray
                        // info with at least one blue coefficient and an LED gamut with a red
                        // point. For example, IsComplete true with an empty BGrayCoeffs becomes
                        // false.
                        ImageEngineCollectInfo imageEngine = chipItem.Value as ImageEngineCollectInfo;
                        //图像有灰度校正参数，且灰度校正计算有返回值，且里面色域校正信息有值，且色域中的红色点有值的情况
                        if (imageEngine?.FineGrayInfo != null && imageEngine.FineGrayInfo.BGrayCoeffs != null && imageEngine.FineGrayInfo.BGrayCoeffs.Count() > 0 && imageEngine.ColorGamutInfo != null && imageEngine.ColorGamutInfo.LEDColorGamnut != null && imageEngine.ColorGamutInfo.LEDColorGamnut.RedPoint != null)
                        {
                            //完成标志设置为true
                            temp.IsComplete = true;
                        }
                        else temp.IsComplete = false;
                    }
                    //校正模式选项加选择状态及完成状态赋值(Key是获取的选择集合的key，Value对应的是Key中的第几零属性)
                    // The old key is removed first: when it is temp itself, removing it after the
                    // write would drop the entry just written.
                    CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality.Remove(chipItem.Key);
                    // The entry is filed under the caller's CollectModel, so the key object now
                    // carries the updated IsComplete. The lookup after this finds that entry; a
                    // value that is not an ImageEngineCollectInfo, or no match at all, sends
                    // control to InitParams.
                    CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality[temp] = chipItem.Value;
                }
                //获取双参数的属性所在的值
                var valueImage = CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality.FirstOrDefault(x => (CollectModel)x.Key != null && ((CollectModel)x.Key).ModeName == temp.ModeName && ((CollectModel)x.Key).CollectHz == temp.CollectHz).Value;
                //如果返回值不为空
                if (valueImage != null)
                {
                    //转化属性为图像引擎属性
                    ImageEngineCollectInfo value = valueImage as ImageEngineCollectInfo;
                    //转化值不为空(只有在读取卡的非Flash校正记录中读取的参数能转化为空)
                    if (value != null)
                    {
                        //赋值图像引擎图像属性
                        InitParamsByFile(value);
                    }
                    else
                    {
                        //重新初始化图像属性（读取Flash中的参数传入 ，读取最近一次的自动保存的记录，分为自动图像校正界面参数记录，调色温既图像高级校正界面记录）
                        InitParams(temp, extendItemSource);
                    }
                }
                else
                {
                    //重新初始化图像属性（读取Flash中的参数传入 ，读取最近一次的自动保存的记录，分为自动图像校正界面参数记录，调色温既图像高级校正界面记录）
                    InitParams(temp, extendItemSource);
                }
            }
            else
            {
                //重新初始化图像属性（读取Flash中的参数传入 ，读取最近一次的自动保存的记录，分为自动图像校正界面参数记录，调色温既图像高级校正界面记录）
                InitParams(temp, extendItemSource);
            }
            // The result is true on every path; whether stored data was found shows only in which
            // initializer ran.
            return true;
        }

        /// <summary>
        /// 图像引擎初始化
        /// </summary>
        /// <param name="tempValue"></param>
        public void InitParamsByFile(ImageEngineCollectInfo tempValue)
        {
            //历史采集初始化
            InitHisCollect();

            // Kept for the low gray check in manual mode below, which reads its FineGrayInfo.
            imageEngineCollectInfo = tempValue;
            //获取图像配置信息
            ImageQualityConfig imageQualityConfig = tempValue.ImageQualityConfig;
            //定义一个rev
            var rev = CommonConstValue.Instance.ReceiverCardInstance;
            //如果卡对象不为空且驱动芯片为245(A6Pro芯片)，该工具是否为模组工具
            if (rev != null && rev.ConstData?.CabinetConstructionInfo?.ModuleDriverChipType == 245 && ConstValue.Instance.IsCabinetTool)
            {
                // Low gray enhancement is offered only to the cabinet tool with driver chip 245,
                // and its tick is reset to false on each load.
                IsLowGrayMGVisibility = System.Windows.Visibility.Visible;
                //低灰增强是否勾选?
                IsLowGrayMGSelect = false;
                //如果自己拥有的灰度对象值为空且灰度等级没有被选择
                if (imageEngineCollectInfo == null || imageEngineCollectInfo.FineGrayInfo == null)
                {
                    if (!IsGrayLevelSelect)
                    {
                        // Disabled only when no fine gray data exists and gray level correction is
                        // not selected; otherwise the earlier enabled state is left as it was.
                        IsLowGrayMGEnable = false;
                    }

                }
            }
            else
            {
                IsLowGrayMGVisibility = System.Windows.Visibility.Collapsed;
                IsLowGrayMGSelect = false;
            }
            //如果卡对象不为空且驱动芯片为245(A6Pro芯片)，该工具是否为模组工具
            if (ConstValue.Instance.IsCabinetTool && CommonConstValue.Instance.ReceiverCardInstance?.ConstData?.CabinetConstructionInfo?.ModuleDriverChipType == 245)
            {
                // Same chip and tool rule as in the constructor, checked again because the card
                // may have changed since then.
                IsPAMVisibility = System.Windows.Visibility.Visible;
            }
            else
            {
                IsPAMVisibility = System.Windows.Visibility.Collapsed;
            }
            //图像校正参数不为空
            if (imageQualityConfig != null)
            {
                //赋值色域下拉列表,如果使用自动模式没有更新色域值
                ColourGamut_ItemSource = imageQualityConfig.ColourGamut_ItemSource;

                // A list of more than two entries whose second entry has no gamut data is treated
                // as incomplete and replaced by the default list.
                if (ColourGamut_ItemSource != null && ColourGamut_ItemSource.Count > 2 && ColourGamut_ItemSource[1].Value == null)
                {
                    //初始化色域的表格数据
                    ColourGamut_ItemSource = InitGolorGamutItemSource();
                }
                if (ColourGamut_ItemSource != null)
                {
                    foreach (var t in ColourGamut_ItemSource)
                    {
                        // Stored names are in the language of the time they were saved, so the
                        // original-gamut entry is renamed to the current language.
                        if (t.Key == 0)
                        {
                            t.DispalyName = ModeBase.GetLangStrEx("原始色域", "img_OriginGamut");
                        }
                    }
                    //色域跳转图xy数据(写死)
                    O_DefaultColorGamut = imageQualityConfig.O_DefaultColorGamut;
                    foreach (var temp7 in ColourGamut_ItemSource)
                    {
                        // Values read from JSON are not ColorGamut objects, so each one is turned
                        // back into a ColorGamut through its JSON text; the casts to ColorGamut
                        // further down depend on this.
                        if (temp7.Value != null && temp7.Value.GetType() != typeof(ColorGamut))
                            temp7.Value = temp7.Value == null ? null : JsonHelper.FromJson<ColorGamut>(temp7.Value.ToString());
                    }
                }
                //高级模式被选中？
                if (imageQualityConfig.CollectFun == CollectFunEnum.Advance)
                {
                    // Any mode other than Advance or Auto, including an unknown value, selects
                    // manual mode.
                    IsAdvanceSelect = true;
                }
                //自动模式被选中？
                else if (imageQualityConfig.CollectFun == CollectFunEnum.Auto)
                {
                    IsAutoSelect = true;
                }
                else
                {
                    IsManualSelect = true;
                }

                IsOpenDyEngine = imageQualityConfig.IsOpenDyEngine;
                StrengLevel = imageQualityConfig.StrengLevel;
                IsColourTemperatureSpeedUp = imageQualityConfig.IsColorTemperatureSpeedUp;
                // In auto mode every sub check box is ticked and the stored sub-selections are
                // ignored.
                if (IsAutoSelect)
                {
                    SelectAllSubCheckBoxes();
                }
                else
                {
                    IsBrightnessSelect = imageQualityConfig.IsBrightnessSelect;
                    IsColorTemperatureOverwriteSelect = imageQualityConfig.IsColorTemperatureOverwriteSelect;
                    IsColorTemperatureSelect = imageQualityConfig.IsColorTemperatureSelect;
                    IsColourGamutSelect = imageQualityConfig.IsColourGamutSelect;
                    IsGrayLevelSelect = imageQualityConfig.IsGrayLevelSelect;
                    // In other modes low gray enhancement is enabled only if it is visible and
                    // either fine gray magnitudes exist or gray level correction is selected.
                    if (((imageEngineCollectInfo.FineGrayInfo != null && imageEngineCollectInfo.FineGrayInfo.Magnitudes != null && imageEngineCollectInfo.FineGrayInfo.Magnitudes.Count() > 0) || IsGrayLevelSelect) && IsLowGrayMGVisibility == System.Windows.Visibility.Visible)
                    {
                        IsLowGrayMGEnable = true;
                    }
                    else
                    {
                        IsLowGrayMGEnable = false;
                    }
                }
                X = imageQualityConfig.X;
                Y = imageQualityConfig.Y;
                // These three switches can only be turned on from the file, never off: if IsXbitEN
                // is already true and the file's IsO22bit is false, it stays true.
                if (!ON_OFF_State.Instance.IsGrayCoefficientEN) ON_OFF_State.Instance.IsGrayCoefficientEN = imageQualityConfig.IsOGrayscale;
                if (!ON_OFF_State.Instance.IsXbitEN) ON_OFF_State.Instance.IsXbitEN = imageQualityConfig.IsO22bit;
                if (!ON_OFF_State.Instance.Bit18Switch) ON_OFF_State.Instance.Bit18Switch = imageQualityConfig.Is18Bit;
                // The stored gamut index replaces the shared one without a check; it is
                // range-checked below before it is used.
                ON_OFF_State.Instance.ColorIndex = imageQualityConfig.Colorindex;
                ColorGamutAddDate = imageQualityConfig.ColorGamutAddDate;
                GrayAddDate = imageQualityConfig.GrayAddDate;
                IsBrightTime = imageQualityConfig.IsBrightTime;
            }
            else
            {
                // Without a stored config the default gamut list is built, its first entry is
                // selected and auto mode is chosen.
                ColourGamut_ItemSource = InitGolorGamutItemSource();
                if (ColourGamut_ItemSource != null)
                {
                    foreach (var t in ColourGamut_ItemSource)
                    {
                        if (t.Key == 0)
                        {
                            t.DispalyName = ModeBase.GetLangStrEx("原始色域", "img_OriginGamut");
                        }
                    }
                    if (ColourGamut_ItemSource.Count > 0)
                    {
                        SelectColourGamut = ColourGamut_ItemSource[0];
                    }
                }
                IsAutoSelect = true;
            }

            LedColorGamutInfo = tempValue.ColorGamutInfo;
            // Coverage labels need both the measured LED gamut and a target gamut.
            if (lEDColorGamutInfo != null && lEDColorGamutInfo.TargetColorGamnut != null)
            {
                InitLEDColorGamut();
                // If the list is empty it is rebuilt so that coverage labels can be attached.
                if (ColourGamut_ItemSource == null || ColourGamut_ItemSource.Count <= 0)
                {
                    ColourGamut_ItemSource = InitGolorGamutItemSource();
                }
                foreach (var item in ColourGamut_ItemSource)
                {
                    // Each reference gamut (Key above 0 with data) gets the coverage of the
                    // measured LED gamut against it; the original gamut entry keeps its plain
                    // name.
                    if (item.Key > 0 && item.Value != null)
                    {
                        var ICCgamutCoverge = ColorManagerCoefConvert.GetICCgamutCoverge(new LEDColorGamutInfo { LEDColorGamnut = lEDColorGamutInfo.LEDColorGamnut, TargetColorGamnut = (ColorGamut)item.Value });
                        if (ICCgamutCoverge != null)
                        {
                            // Coverage is a fraction shown as a percentage with two decimals, so
                            // an Item2 of 0.8534 gives a label such as "Name(85.34%)".
                            item.DispalyName = ((ColorGamut)item.Value).Name + "(" + (ICCgamutCoverge.Item2 * 100).ToString("N2") + "%)";
                        }
                    }
                }
            }

            if (ColourGamut_ItemSource != null && ColourGamut_ItemSource.Count > 0)
            {
                //通过属性值校正色域下拉列表选择第几项 
                if (ON_OFF_State.Instance.ColorIndex >= ColourGamut_ItemSource?.Count)
                {
                    // An index past the end of the list, such as 5 with three entries, falls back
                    // to the first entry.
                    ON_OFF_State.Instance.ColorIndex = 0;
                }
                // Selecting by the shared index keeps this panel on the same gamut entry as
                // ON_OFF_State.
                SelectColourGamut = ColourGamut_ItemSource[ON_OFF_State.Instance.ColorIndex];
            }

            if (tempValue.LEDBrightInfo != null)
            {
                //亮度校正前的值
                BrightnessBefore = tempValue.LEDBrightInfo.BeforeCorrectBrightness;
                //亮度校正后的值
                BrightnessAfter = tempValue.LEDBrightInfo.AfterCorrectBrightness;
                //峰值亮度
                PeakBrightness = tempValue.LEDBrightInfo.PeakBrightness;
                // Over-drive is shown as checked only when the brightness super-drive feature is
                // on; otherwise it is false whatever the file says.
                IsBrightnessOverDiveChecked = ConstFunctionList.Instance.IsBrightnessSuperDrive ? tempValue.LEDBrightInfo.IsBrightnessOverDive : false;
                // The cast drops the fraction, so 1234.9 becomes 1234.
                Max_Brightness = (int)tempValue.LEDBrightInfo.MaxBrightness;
            }

            // Runs after the brightness values above are set, so it sees the loaded values.
            DealBrightnessError();

            if (tempValue.ImageQualityConfig != null)
            {

                IsCheckStartGrayLevel = tempValue.ImageQualityConfig.IsCheckStartGrayLevel;

                // In each of these settings zero means not set and gives the first list entry; any
                // other value is used as stored without checking it against the list.
                if (tempValue.ImageQualityConfig.SelectBitWide == 0)
                {
                    SelectBitWide = BitWideItemSource[0];
                }
                else
                {
                    SelectBitWide = tempValue.ImageQualityConfig.SelectBitWide;
                }

                if (tempValue.ImageQualityConfig.SelectBitDepth == 0)
                {
                    // Zero depth selects the "18bit" text item; a stored depth goes to the numeric
                    // SelectBitDepth instead of the text item.
                    SelectBitDepthItem = BitDepthItemSource[0];
                }
                else
                {
                    SelectBitDepth = tempValue.ImageQualityConfig.SelectBitDepth;
                }

                if (tempValue.ImageQualityConfig.SelectGrayLevelB == 0)
                {
                    SelectGrayLevelB = GrayLevelItemSource[0];
                }
                else
                {
                    SelectGrayLevelB = tempValue.ImageQualityConfig.SelectGrayLevelB;
                }

                if (tempValue.ImageQualityConfig.SelectGrayLevelG == 0)
                {
                    SelectGrayLevelG = GrayLevelItemSource[0];
                }
                else
                {
                    SelectGrayLevelG = tempValue.ImageQualityConfig.SelectGrayLevelG;
                }

                if (tempValue.ImageQualityConfig.SelectGrayLevelR == 0)
                {
                    SelectGrayLevelR = GrayLevelItemSource[0];
                }
                else
                {
                    SelectGrayLevelR = tempValue.ImageQualityConfig.SelectGrayLevelR;
                }
            }
        }




        /// <summary>
        /// 初始化校准目标
        /// </summary>
        private void InitLEDColorGamutInfo()
        {
            // Builds a fresh calibration target from the fixed red, green, blue and white points
            // used in the constructor and stamps it with the local time in the current culture's
            // format.
            lEDColorGamutInfo = new LEDColorGamutInfo();
            lEDColorGamutInfo.LEDColorGamnut = new ColorGamut();
            lEDColorGamutInfo.LEDColorGamnut.RedPoint = new OneColorPoint { X = 0.69000, Y = 0.30000, Lum = 809.06 };
            lEDColorGamutInfo.LEDColorGamnut.GreenPoint = new OneColorPoint { X = 0.17000, Y = 0.73000, Lum = 1796.57 };
            lEDColorGamutInfo.LEDColorGamnut.BluePoint = new OneColorPoint { X = 0.13000, Y = 0.08000, Lum = 291.38 };
            lEDColorGamutInfo.LEDColorGamnut.WhitePoint = new OneColorPoint { X = 0.31280, Y = 0.32920, Lum = 2897.01 };
            lEDColorGamutInfo.Time = DateTime.Now.ToString();
        }

        /// <summary>
        /// 更新当前色域坐标
        /// </summary>
        public void InitLEDColorGamut()
        {
            try
            {
                // Rows are added red, green, blue, white, the order that
                // InitColorGamutGridSource_Manual relies on when it renames rows by index.
                ColorGamutGridSource = new List<ColorGamutGrid>();
                ColorGamutGridSource.Add(new ColorGamutGrid { ColorName = ModeBase.GetLangStrEx("红", "img_Red"), Lum = lEDColorGamutInfo.LEDColorGamnut.RedPoint.Lum, Cx = lEDColorGamutInfo.LEDColorGamnut.RedPoint.X, Cy = lEDColorGamutInfo.LEDColorGamnut.RedPoint.Y });
                ColorGamutGridSource.Add(new ColorGamutGrid { ColorName = ModeBase.GetLangStrEx("绿", "img_Green"), Lum = lEDColorGamutInfo.LEDColorGamnut.GreenPoint.Lum, Cx = lEDColorGamutInfo.LEDColorGamnut.GreenPoint.X, Cy = lEDColorGamutInfo.LEDColorGamnut.GreenPoint.Y });
                ColorGamutGridSource.Add(new ColorGamutGrid { ColorName = ModeBase.GetLangStrEx("蓝", "img_Blue"), Lum = lEDColorGamutInfo.LEDColorGamnut.BluePoint.Lum, Cx = lEDColorGamutInfo.LEDColorGamnut.BluePoint.X, Cy = lEDColorGamutInfo.LEDColorGamnut.BluePoint.Y });
                ColorGamutGridSource.Add(new ColorGamutGrid { ColorName = ModeBase.GetLangStrEx("白", "img_White"), Lum = lEDColorGamutInfo.LEDColorGamnut.WhitePoint.Lum, Cx = lEDColorGamutInfo.LEDColorGamnut.WhitePoint.X, Cy = lEDColorGamutInfo.LEDColorGamnut.WhitePoint.Y });
                ColorGamutGridSource = ColorGamutGridSource;
                // Chromaticity is scaled by 400 into chart coordinates, so red at (0.69, 0.30) is
                // drawn at (276, 120).
                R_OriginalGamut = new Point(lEDColorGamutInfo.LEDColorGamnut.RedPoint.X * 400, lEDColorGamutInfo.LEDColorGamnut.RedPoint.Y * 400);
                G_OriginalGamut = new Point(lEDColorGamutInfo.LEDColorGamnut.GreenPoint.X * 400, lEDColorGamutInfo.LEDColorGamnut.GreenPoint.Y * 400);
                B_OriginalGamut = new Point(lEDColorGamutInfo.LEDColorGamnut.BluePoint.X * 400, lEDColorGamutInfo.LEDColorGamnut.BluePoint.Y * 400);

                // The original gamut is shown only when the red point is non-zero on both axes;
                // this method never hides it again.
                if (R_OriginalGamut.X != 0 && R_OriginalGamut.Y != 0)
                {
                    // Any exception in this method is caught and ignored, so the grid and points
                    // keep whatever was set before the failing step.
                    OriginalGamutIsSHow = true;
                }
            }
            catch (System.Exception)
            {
            }

        }

        #endregion
    }
}
