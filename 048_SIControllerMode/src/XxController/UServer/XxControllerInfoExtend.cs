using System.Collections.Generic;
using Frame.Utilities.Helper;
using Newtonsoft.Json;

namespace SI.ControllerMode.XxController.UServer
{
    #region 函数表
    /// <summary>
    /// Property names are lower-case without JsonProperty attributes, so they double as the JSON
    /// keys.
    /// </summary>
    public class CabinetIdObj
    {
        /// <summary>
        /// 槽位序号
        /// </summary>
        public int slotId { get; set; }
        /// <summary>
        /// 画布序号
        /// </summary>
        public int canvasIndex { get; set; }
        /// <summary>
        /// 链路序号
        /// </summary>
        public int connectorId { get; set; }
    }

    /// <summary>
    /// Capability table from the controller; each member is named exactly as its JSON key, and keys
    /// missing from the reply leave the int at 0.
    /// </summary>
    public class FunctionTable
    {
        /// <summary>
        /// 无发现卡UI提示
        /// </summary>
        public int noSender { get; set; }
        /// <summary>
        /// 网口误码检测
        /// </summary>
        public int berDect { get; set; }
        /// <summary>
        /// 备份电源告警检测
        /// </summary>
        public int backupPower { get; set; }

        /// <summary>
        /// 备份卡支持检测
        /// </summary>
        public int backupCard { get; set; }
        /// <summary>
        /// 拼屏模式下的接收卡监控卡数据接口
        /// </summary>
        public int monitorcard { get; set; }

        /// <summary>
        /// No description is given; like the other flags it defaults to 0 when the controller omits
        /// it.
        /// </summary>
        public int hubmonitor { get; set; }
        /// <summary>
        /// 是否支持插件卡
        /// </summary>
        public int smartModule { get; set; }
        /// <summary>
        /// 灯板FLASH
        /// </summary>
        public int moduleFlash { get; set; }
        /// <summary>
        /// LCD背光
        /// </summary>
        public int lcdbacklight { get; set; }
        /// <summary>
        /// 换成卡大QuickSETUP
        /// </summary>
        public int largeLoad { get; set; }
        /// <summary>
        /// 亮度优化1.1：真黑、2.18KGamma、3.扩显色域
        /// </summary>
        public int clearView { get; set; }
        /// <summary>
        /// 亮度优化1.1
        /// 【18bit高灰1.1 】———> 1 计算灰度、亮度及AI标准灰度 2新增高灰数据（解决36校正数据丢失影响的灰度点判定）
        /// </summary>
        public int bit18Plus { get; set; }
        /// <summary>
        /// 白平衡】———> 增加亮度匹配，校正数据从18bit打包转到16bit打包（支持LED屏、LCD无边框、Mini LED）
        /// </summary>
        public int mapping { get; set; }
        /// <summary>
        /// 换行波作用到灰度校正上≥v5.18.17.13 (paratype=4：默认屏体画面，paratype=20： 测试图) (支持无换行波的用法)
        /// </summary>
        public int newline { get; set; }
        /// <summary>
        /// 校正数据保存到控制器中
        /// </summary>
        public int correctionBackup { get; set; }
        /// <summary>
        /// 自适应FPGA 1.0 ≥ v5.18.17.3公开
        /// 是否启用后台暗画面检测；0、不检测   (动作：切帧率等)
        /// </summary>
        public int autoCorrection { get; set; }
        /// <summary>
        /// 自适应FPGA2.0 ≥ v5.19.8.19公开；
        /// </summary>
        public int correctionmode { get; set; }
        /// <summary>
        /// 支持双模式；DenseScreen fineScreen设置对应的灰度参数，
        /// </summary>
        public int xBitGamma { get; set; }
        /// <summary>
        /// 特别针对RTX黑色RTX高灰支持，支持设置两组灰度,分段、分帧率、分色域 （v5.19.12.13≥支持）
        /// </summary>
        public int indepGamma { get; set; }
        /// <summary>
        /// 控制器13-97固件整体刷新能力 单点校正 ，单通道校正，支持矫正航帧，框帧，多模矫正（固件版本>=v5.17.19.15）
        /// </summary>
        public int configbackup { get; set; }
        /// <summary>
        /// 读取当前使用的固件文件
        /// </summary>
        public int firmwareRead { get; set; }
        /// <summary>
        /// 支持硬件、软件hdrmode=1、设置；0、不矫正  （高动态矫正  独立的动作）
        /// </summary>
        public int hdr { get; set; }
        /// <summary>
        /// 控制器说明证书是否支持低延时
        /// ≥ v5.18.22.30作用
        ///  Subsection_save  == 20； 支持打包时候分行超低延时，FPGA也支持行超低延时处理(降低控制器的延时需要支持FPGA及Subsection=20保存)
        /// ≥ v5.18.18.22 作用 
        ///  Dualband、 smartCasacade、 低延时需要接收卡型号是ws或wy  换成卡道理一样
        /// </summary>
        public int lowDelay { get; set; }
        /// <summary>
        /// 支持任意角度旋屏  退页处理每分钟刷新一次版本信息（板卡型号、序列号等）
        /// </summary>
        public int anyRotate { get; set; }
        /// <summary>
        /// 90°旋转
        /// </summary>
        public int ninetyDegreeRotate { get; set; }
        /// <summary>
        /// 分段数量
        /// </summary>
        public int subsection_save { get; set; }
        /// <summary>
        /// 换卡大若小于6.20不能用该函数   线条2.0
        /// 0 = 无效  1 = 有效  205：无效
        /// 2025.3.7新增  自动计算mipi的信号开关矫正提效
        /// </summary>
        public int hwscreenline { get; set; }
        /// <summary>
        /// 1、xBit是7,则low = 0时表示8bit，high == 14时表示15bit
        /// 2、XBitNum为0,xBit是14,则low=0时表示14bit，high==16时表示17bit
        /// </summary>
        public int xBitPlus { get; set; }
        /// <summary>
        /// 色域支持 0 = 不支持 1 = 支持
        /// </summary>
        public int colorspacev1 { get; set; }
        /// <summary>
        /// 速度模式，v4.15.23.13 及之后
        /// 0 = 均衡模式; 1 = 高速模式，1、2模式传输带宽增加，显示卡顿概率减小;
        /// </summary>
        public int correctionspeed { get; set; }
        /// <summary>
        /// 大灰度带宽优化技术, 需要替换无线模组固件
        /// 0 = 无效; 1= 有效 投企业 (补丁机矫正专有工序)
        /// </summary>
        public int grayscaleFirst { get; set; }
        /// <summary>
        /// IP均衡优化技术, 网口IP动态分配，不受线缆长短影响, 需要替换无线模组固件
        /// 0 = 无效  1= 有效
        /// </summary>
        public int ip { get; set; }
        /// <summary>
        ///  精细灰度矫正特性；示功型号 ws ———》 后续工厂规划补丁机点  3% 预覆盖70% 稀疏 IP为主
        /// 0 = 无效  1= 有效
        /// </summary>
        public int fineGrayscale { get; set; }
        /// <summary>
        /// 是否支持扩行矫正  《u2设计文档》
        /// 0 = 无效  1= 有效
        ///  ≥ v5.20.19.2  公开
        /// </summary>
        public int correctioncompress { get; set; }
        /// <summary>
        /// 新版色域函数
        /// 0 = 不支持 1 = 支持
        /// </summary>
        public int colorspacev2 { get; set; }
        /// <summary>
        /// 板卡备份机制是否有效
        /// 0 = 无效  1= 有效
        /// </summary>
        public int factorybackup { get; set; }
        /// <summary>
        /// 0 = 无效  1= 有效
        /// 特殊开关：mobile 模式
        /// </summary>
        public int mobileline { get; set; }
        /// <summary>
        /// 新方案 线条速度支持  4090需要
        /// </summary>
        public int linespeed { get; set; }
        /// <summary>
        /// 多图层线条矫正开关
        /// </summary>
        public int multilayercorrection { get; set; }
        /// <summary>
        /// 多图层线条矫正层数
        /// </summary>
        public int multilayerCorrectionLayer { get; set; }
        /// <summary>
        /// 线条平滑化开关；大屏改名叫做锯齿消除
        /// </summary>
        public int edgeswitch { get; set; }
        /// <summary>
        /// 支持色品共存； 二代12bit色品共存  色域、线条、灰度、均匀
        /// </summary>
        public int linecoefficientread { get; set; }
        /// <summary>
        /// 解决该bug，更新控制器的固件后，仍然支持10KHZ、6.7KHZ图像刷新频率   (GTX /GTY模组刷新能力更新)
        /// 0 = 不支持 1 = 支持
        /// </summary>
        public int correctionspeedv2 { get; set; }
        /// <summary>
        /// 特别定制的屏体多图层矫正
        /// 0 = 无效 1 = 有效
        /// </summary>
        public int boemultilayercorrection { get; set; }
        /// <summary>
        ///  略黑处理，1 = 基于M数据 2 = 基于CG数据
        /// </summary>
        public int magicGray { get; set; }
        /// <summary>
        /// 屏体亮度温度校正 old: 0 = 不支持, 1 = 支持; 亮度矫正  abl = -1   支持所有厂家
        /// new: -1 = 不支持, 2 = 支持
        /// </summary>
        public int abl { get; set; }
        /// <summary>
        /// 支持色品共存；≥5.19.18.3  8Bit
        /// </summary>
        public int correctioncompressv2 { get; set; }
        /// <summary>
        /// 12Bit全遍历高灰压缩  
        /// </summary>
        public int correctioncompressv3 { get; set; }
        /// <summary>
        /// 内部测试使用，显示配置模式 0=4K以下的配置（88s左右）, 1 = 高灰模式（高灰度130s以上）
        /// </summary>
        public int fieldadaptv2 { get; set; }
        /// <summary>
        /// shutter的快门下发方式 mode shutter
        /// 适⽤型号: 03A/03 V5.19.18.1及其之后的软件
        /// 0 正常不不⽀支持, 1 为设置默认shutter快门值, 2 表示不不同⾏行行共存 ,  3 表示不不同⾏行行百分⽐比校正 ,  4 表示行共存20% (目前单通道四行行共存) 
        /// </summary>
        public int shutterSync { get; set; }
        /// <summary>
        /// 支持10bit视频信号格式 0: 不支持    1: 支持
        /// </summary>
        public int video10bit { get; set; }
        /// <summary>
        /// 强制保存亮度相关的信息：亮度、均匀系数等
        /// 0: 按实际保存   1: 强制保存
        /// </summary>
        public int saveabl { get; set; }
        /// <summary>
        /// ic整合，一线已弃用
        /// 部分带通的速度不支持比如LT89375VB
        /// 0:不开启矫正后台  1:开启矫正后台
        /// </summary>
        public int integrateic { get; set; }
        /// <summary>
        /// 自适应fpga3.0  是否支持高动态
        /// ≥ v5.20.24.25公开   二代1.5
        /// </summary>
        public int fieldadaptv3 { get; set; }
        /// <summary>
        /// 高灰度校正
        /// 1 为支持自动配置  2 为强制支持转换参数下发
        /// </summary>
        public int highbitgamma { get; set; }
        /// <summary>
        /// 模块色域
        /// 0 为不启用模块色域   1 为启用模块色域
        /// </summary>
        public int modulecolorspace { get; set; }
        /// <summary>
        /// 特定略黑处理   支持基于m或者cg数据判定
        /// 0: 无效  1: 基于M数据  2: 基于CG数据
        /// </summary>
        public int pointmagicgray { get; set; }
        /// <summary>
        /// 当前数据是否正向各轴云运动校正 0：不支持  1：支持
        /// </summary>
        public int multiplecorrection { get; set; }
        /// <summary>
        /// 当前数据是否正向各轴云运动校正 层数
        /// </summary>
        public int multiplecorrectionLayer { get; set; }
        /// <summary>
        /// 特殊的fpga自动配置需求                                  自适应FPGA 3.0, 特殊开关: 自动切帧、百分比压缩支持
        /// 0: 无效  1: 基于M数据  2: 基于CG数据
        /// </summary>
        public int fpamcorrection { get; set; }
        /// <summary>
        /// 温度补偿系统温度量化范围是0-255
        /// 0: 无信号  1: 基于M数据  2: 基于CG数据
        /// </summary>
        public int thermaCalAmount { get; set; }
        /// <summary>
        /// 老量化值[0-255]   温度量化值[26-127]  温度补偿
        /// 0 = 无信号 1 =  v5.21.3.15 预留
        /// </summary>
        public int thermaCalAmountV3 { get; set; }
        /// <summary>
        /// v5.21.22.15及其之后版本支持
        /// 1 = 演播室模式
        /// </summary>
        public int studioMode { get; set; }
        /// <summary>
        /// ≥V5.22.12.29版本
        /// 是否保存过原始数据
        /// </summary>
        public int isautosavedata { get; set; }
        /// <summary>
        /// 制式自适应
        /// 黑边黑屏消除 ，伪影消除
        /// </summary>
        public int fpgaemcv1 { get; set; }
        /// <summary>
        /// 告警检测
        /// 0 = 不支持
        /// 1 = 支持
        /// </summary>
        public int voltageDect { get; set; }
        /// <summary>
        /// 温度异常检测
        /// [-128,+127]
        /// </summary>
        public int tempDect { get; set; }
        /// <summary>
        /// 源状态检测
        /// 0 = 未连接
        /// 1 = 连接
        /// </summary>
        public int srcStateDect { get; set; }
        /// <summary>
        /// 集线卡湿度异常检测
        /// [-128,+127]
        /// </summary>
        public int hubHumidityDect { get; set; }
        /// <summary>
        /// 集线卡温度异常检测
        /// [-128,+127]
        /// </summary>
        public int hubTempDect { get; set; }
        /// <summary>
        /// 风扇异常检测
        /// [-128,+127]
        /// </summary>
        public int fanDect { get; set; }
        /// <summary>
        /// 烟雾异常检测
        /// [-128,+127]
        /// </summary>
        public int smokeDect { get; set; }
        /// <summary>
        /// 门开关异常检测
        /// [-128,+127]
        /// </summary>
        public int doorDect { get; set; }
        /// <summary>
        ///外部电压异常检测
        /// [-128,+127]
        /// </summary>
        public int externalVolDect { get; set; }
        /// <summary>
        /// 网线质量异常检测
        /// [-128,+127]
        /// </summary>
        public int cableDect { get; set; }
        /// <summary>
        /// 色域支持 0 = 不支持
        /// </summary>
        public int colorspace { get; set; }

        /// <summary>
        /// These two are PascalCase, so their JSON keys start upper-case, unlike the rest of the
        /// table.
        /// </summary>
        public int Bit10RxGamma { get; set; }
        public int Bit12RxGamma { get; set; }
        /// <summary>
        /// 支持坏点修复 《矫正函数表》
        /// 1 ：支持
        /// </summary>
        public int repair { get; set; }
        /// <summary>
        /// ema检测
        /// ≥5.16.10.6≥ 二代1；三代2
        /// 0 = 不支持
        /// 1 = 支持
        /// </summary>
        public int lowPower { get; set; }
        /// <summary>
        /// 无视频信号UI
        /// 老旧和WYWS固件不一致  放到无连接信号上面了
        /// </summary>
        public string noVideoSignalList { get; set; }
        /// <summary>
        /// 无连接信号
        /// </summary>
        public List<int> noLinkSignalList { get; set; }
        /// <summary>
        /// 精细三档频率函数
        /// ≥5.20.3.19 和USERVER接口> ws支持且仅子卡；wy等支持主梯子卡
        /// 0 = 不支持
        /// 1 = 支持 (包含精细三档刷新频率)
        /// </summary>
        public int rate { get; set; }
        /// <summary>
        /// 低灰优化支持性
        /// ≥ v5.13.1.29✅公开；
        /// ≥5.17.17.14支持wy；
        /// ≥v5.17.16.14公开wy/ws
        /// ≥5.13.15.21支持wy
        /// ≥5.20.6.12支持wy正式区计量支持
        /// </summary>
        public int lowGray { get; set; }
        /// <summary>
        /// 分区低灰支持性
        /// ≥v5.20.13.5公开wy，ws，Wy US正式区支持 ＞ 5.20.21.4
        /// </summary>
        public int regionLowGray { get; set; }
        /// <summary>
        /// 灯板字符快闪能力 空值、0 表示不支持  1 表示支持
        /// </summary>
        public int moduleBeacon { get; set; }
        /// <summary>
        /// 多模矫正支持
        /// 0 = 无效 1 = 有效
        /// </summary>
        public int multiMode { get; set; }
        /// <summary>
        /// 运维下载色品模式支持
        /// 0 = 无效 1 = 有效 《u2设计文档》
        /// </summary>
        public int factoryChroma { get; set; }
        /// <summary>
        /// 运维下载多层模式支持
        /// 0 = 无效 1 = 有效
        /// </summary>
        public int factoryMultilayer { get; set; }
        /// <summary>
        /// 运维下载低灰模式支持
        /// 0 = 无效 1 = 有效
        /// </summary>
        public int factoryLowGray { get; set; }
        /// <summary>
        /// 寄存器优化 《u2设计文档》
        /// 0 = 无效 1 = 有效
        /// </summary>
        public int multiRegisterMode { get; set; }
        /// <summary>
        /// 高灰改善 《u2设计文档》
        /// 0 = 无效 1 = 有效
        /// </summary>
        public int brightnessOverdrive { get; set; }
    }

    #endregion

    #region 机柜信息
    /// <summary>
    /// Names follow the controller's JSON keys directly; functionTable is null when the reply omits
    /// it.
    /// </summary>
    public class CabinetBaseInfo
    {
        public string modelName { get; set; }
        public string macAddr { get; set; }
        public int modelId { get; set; }
        public string serialNo { get; set; }
        public string workVer { get; set; }
        public int bindWith { get; set; }
        public string cabType { get; set; }
        public FunctionTable functionTable { get; set; }
    }

    /// <summary>
    /// 物理属性
    /// </summary>

    public class CabinetPhysicalInfo
    {
        /// <summary>
        /// Point spacing comes as a string, while width, height and angle are integers.
        /// </summary>
        public string manuFacture { get; set; }
        public string pointSpace { get; set; }
        public int width { get; set; }
        public int height { get; set; }
        public int angle { get; set; }
    }

    /// <summary>
    /// EOTF（电光转换曲线）
    /// </summary>

    public class CabinetEOTF
    {
        /// <summary>
        /// The three EOTF values are plain integers passed through without any conversion here.
        /// </summary>
        public int shadowCompensation { get; set; }
        public int ambientLightCompensation { get; set; }
        public int clipLevel { get; set; }
    }
    /// <summary>
    /// shutter快门
    /// </summary>
    public class ShutterFit
    {
        /// <summary>
        /// 0=禁用  1=启动
        /// </summary>
        public int shutterFitEnable { get; set; }
        /// <summary>
        /// 0：fps    1：regCorFrame   2：percent
        /// </summary>
        public int shutterFitType { get; set; }
        /// <summary>
        /// 与shutterFitType对应
        /// fps：为自动切帧的值   regCorFrame：切帧率开关，每一位对应一个帧率开关，从低到高，为自动切帧帧率的索引值  percent：带宽百分比
        /// </summary>
        public int shutterFitValue { get; set; }
    }
    /// <summary>
    /// 显示参数
    /// </summary>
    public class CabinetDisplayParam
    {
        /// <summary>
        /// Gamma is the only fractional display value; brightness and colour temperature are
        /// integers.
        /// </summary>
        public int brightness { get; set; }
        public double gamma { get; set; }
        /// <summary>
        /// These nested objects stay null if the reply leaves them out.
        /// </summary>
        public CabinetEOTF cabinetEOTF { get; set; }
        public ShutterFit shutterFit { get; set; }
        /// <summary>
        /// 绝对色温
        /// </summary>
        public int colorTemperature { get; set; }
    }

    /// <summary>
    /// Luminance and chromaticity are held as integers, so any scaling of the x and y coordinates
    /// is decided outside this class.
    /// </summary>
    public class StRLxy
    {
        /// <summary>
        /// 红色最大亮度red max brightness
        /// </summary>
        public int fLum { get; set; }
        /// <summary>
        /// 红光色度坐标
        /// </summary>
        public int fCx { get; set; }
        /// <summary>
        /// 红色色度坐标
        /// </summary>
        public int fCy { get; set; }
    }

    /// <summary>
    /// Same shape as StRLxy, kept as a separate type for the green primary.
    /// </summary>
    public class StGLxy
    {
        /// <summary>
        /// 绿色最大亮度greenmax brightness
        /// </summary>
        public int fLum { get; set; }
        /// <summary>
        /// 绿光色度坐标
        /// </summary>
        public int fCx { get; set; }
        /// <summary>
        /// 绿光色度坐标
        /// </summary>

        public int fCy { get; set; }
    }
    /// <summary>
    /// Same shape as StRLxy, kept as a separate type for the blue primary.
    /// </summary>
    public class StBLxy
    {
        /// <summary>
        /// 蓝色最大亮度bluemax brightness
        /// </summary>
        public int fLum { get; set; }
        /// <summary>
        /// 蓝光色度坐标
        /// </summary>
        public int fCx { get; set; }
        /// <summary>
        /// 蓝光色度坐标
        /// </summary>
        public int fCy { get; set; }
    }
    /// <summary>
    /// Same shape as StRLxy, used for the white point.
    /// </summary>
    public class StWLxy
    {
        /// <summary>
        /// 白光最大亮度
        /// </summary>
        public int fLum { get; set; }
        /// <summary>
        /// 白光色度坐标
        /// </summary>
        public int fCx { get; set; }
        /// <summary>
        /// 白光色度坐标
        /// </summary>
        public int fCy { get; set; }
    }
    /// <summary>
    /// NiccColorTemp类色域温
    /// </summary>
    public class NiccColorTemp
    {
        /// <summary>
        /// Each primary is a separate object and may be null if the reply omits it.
        /// </summary>
        public StRLxy stRLxy { get; set; }
        public StGLxy stGLxy { get; set; }
        public StBLxy stBLxy { get; set; }
        public StWLxy stWLxy { get; set; }
    }

    /// <summary>
    /// 色域管理类Nicc
    /// </summary>
    public class Nicc
    {
        /// <summary>
        /// 色域名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 红光色域
        /// </summary>
        public StRLxy stRLxy { get; set; }
        /// <summary>
        /// 绿光色域
        /// </summary>
        public StGLxy stGLxy { get; set; }
        /// <summary>
        /// 蓝光色域
        /// </summary>
        public StBLxy stBLxy { get; set; }
        /// <summary>
        /// 白光色域
        /// </summary>
        public StWLxy stWLxy { get; set; }     
        /// <summary>
        /// 是否根据外部信号变化 1:表示跟外部信号走  0:表示自定义
        /// </summary>
        public int fromInputStatus { get; set; }
        /// <summary>
        /// 是否是自定义色域 0：内置色域  1：自定义色域
        /// </summary>
        public int isCustomGamut { get; set; }
        /// <summary>
        /// 标记为自定义色域的色温 暂未使用
        /// </summary>
        public int customGamutColorTemperature { get; set; }
        /// <summary>
        /// 是否修改色温（0：不修改，1：修改，修改后有矫正效果）
        /// </summary>
        public int isChangeColorTemperature { get; set; }
    }

    /// <summary>
    /// 控制器色品共存属性集合
    /// </summary>
    public class CorrectionEffectSwitch
    {
        /// <summary>
        /// 【色品共存】开启标志
        /// </summary>
        public int chromaSwitchEnable { get; set; }
        /// <summary>
        /// 【多层混叠】开启标志
        /// </summary>
        public int multilayerSwitchEnable { get; set; }
        /// <summary>
        /// 【低灰优化】开启标志
        /// </summary>
        public int lowGraySwitchEnable { get; set; }
        /// <summary>
        /// 【限亮矫正】开启标志
        /// </summary>
        public int brightnessCorrectionSwitchEnable { get; set; }
    }

    /// <summary>
    /// 控制器Rx原色坐标及亮度Target
    /// </summary>
    public class Target
    {
        /// <summary>
        /// Target and Original share one layout but are separate types, so each maps independently.
        /// </summary>
        public StRLxy stRLxy { get; set; }
        public StGLxy stGLxy { get; set; }
        public StBLxy stBLxy { get; set; }
        public StWLxy stWLxy { get; set; }
    }
    /// <summary>
    /// 控制器Rx原色坐标及亮度Original
    /// </summary>
    public class Original
    {
        /// <summary>
        /// Same four members as Target, holding the values before correction.
        /// </summary>
        public StRLxy stRLxy { get; set; }
        public StGLxy stGLxy { get; set; }
        public StBLxy stBLxy { get; set; }
        public StWLxy stWLxy { get; set; }
    }
    /// <summary>
    /// 控制器Rx色域管理信息集合
    /// </summary>
    public class RxColorSpaceInfo
    {
        /// <summary>
        /// Rx色域id
        /// </summary>
        public int ColorSpaceTag { get; set; }
        /// <summary>
        /// Rx色域灰度id
        /// </summary>
        public int GrayScaleTag { get; set; }
        /// <summary>
        /// 目标色域名称
        /// </summary>
        public string TargetGamutName { get; set; }
        /// <summary>
        /// 校正后Rx原色坐标及亮度（让改色域生效的，暂未赋值）
        /// </summary>
        public Target Target { get; set; }

        /// <summary>
        /// Rx原色坐标及亮度
        /// </summary>
        public Original Original { get; set; }
        /// <summary>
        /// 是否根据源色域自适应TargetGamutName （0：不自适应  1：自适应）
        /// </summary>
        public int FromInputStatus { get; set; }
        /// <summary>
        /// 当前是否是自定义色域 （0：不是 1：自定义色域）
        /// </summary>
        public int IsCustomGamut { get; set; }
        /// <summary>
        /// 通过Artnet控制改变色域 （0：不改变  1：改变色域）
        /// </summary>
        public int IsArtNetChange { get; set; }
    }

    /// <summary>
    /// r, g and b are per-channel integer values that sit alongside the enable switch.
    /// </summary>
    public class CorrectionThreshold//基于模组的智能门限
    {
        /// <summary>
        /// 智能门限使能开关 0:关闭 1:开启
        /// </summary>
        public int enable { get; set; }
        /// <summary>
        /// red生效
        /// </summary>
        public int r { get; set; }
        /// <summary>
        /// green生效
        /// </summary>
        public int g { get; set; }
        /// <summary>
        /// blue生效
        /// </summary>
        public int b { get; set; }
    }
    /// <summary>
    /// 温度补偿系统相关 暂未用到
    /// </summary>
    public class ThermaCalAmount
    {
        /// <summary>
        /// 有效 = 1,无效 = 0，礼貌返回 0 = 无效 1 = 有效 2 = 强制有效
        /// </summary>
        public int isValid{ get; set; }
        /// <summary>
        /// 传感器启动开关，默认位关（0，8默认关闭，在0x8下，1：屏体固定上报状态   0：关闭传感器  2：传感器用户启用）
        /// </summary>
        public int enable { get; set; }
        /// <summary>
        /// 量化值  低12bit：传感器[Amount] || 高4bit：传感器[扩展状态1] || 一共16bit
        /// </summary>
        public int value { get; set; }
        /// <summary>
        /// 传感器工作模式，工厂模式 （0：normal 1：专家模式）
        /// </summary>
        public int mode { get; set; }
        /// <summary>
        /// 传感器开启模式（reg扩展状态1：0：记忆 1：屏体固定上报  2：关闭传感器上报状态 3：用户启用传感器上报）
        /// </summary>
        public int autoMode { get; set; }
    }
    #endregion
}
