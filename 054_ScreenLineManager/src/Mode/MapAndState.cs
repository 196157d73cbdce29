using System.Collections.Generic;
using System.Drawing;
using SyveTra.GigabitSystem.Common;
using LCT.Global;

namespace ScreenLineManager.Mode
{
    /// <summary>
    /// 屏幕当前状态
    /// </summary>
    public enum ScreenState
    {
        /// <summary>
        /// 成功;支持;扫描板区域没有重叠
        /// </summary>
        OK,
        /// <summary>
        /// 读取屏幕参数信息失败
        /// </summary>
        ReadScreenFail,
        /// <summary>
        /// 设备没有指定的端口
        /// </summary>
        DevicePortError,
        /// <summary>
        /// 文件不存在
        /// </summary>
        FileNoExsit,
        /// <summary>
        /// 加载失败
        /// </summary>
        LoadFail,
        /// <summary>
        /// 不支持
        /// </summary>
        NoSupport,
        /// <summary>
        /// 备发端口设置异常
        /// </summary>
        ReduPortExist,
        /// <summary>
        /// 控制器过载
        /// </summary>
        OverLoad,
        /// <summary>
        /// 扫描板总数超过20块
        /// </summary>
        OverScanBoard,
        /// <summary>
        /// 扫描板重复
        /// </summary>
        RepeatScanBoard,
        /// <summary>
        /// 连接关系不正确
        /// </summary>
        NoContinuousScanBoard,
        /// <summary>
        /// 空扫描板
        /// </summary>
        EmptyScanBoard,
        /// <summary>
        /// 读到的真实DVI分辨率与发送端设置不符时返回
        /// </summary>
        RealDviError,
        /// <summary>
        /// General failure state, with no further detail.
        /// </summary>
        Fail,
        /// <summary>
        /// 云屏显示器配置文件错误
        /// </summary>
        CloudScreenFileErr,
    }

    /// <summary>
    /// 检测是否发送保存到FLASH枚举
    /// </summary>
    public enum ScreenSendType
    {
        OnlySend, //只发送
        /// <summary>
        /// Also commit the settings to flash after sending.
        /// </summary>
        SendAndSolidify, //发送和固化
    }

    /// <summary>
    /// 完成情况
    /// </summary>
    public enum CompeleteResult
    {
        OK,
        Fail,
    }

    /// <summary>
    /// Raised once with the final outcome of a hardware save.
    /// </summary>
    public delegate void SaveCallBack(object sender, ScreenCallBackArgs args);

    public class ScreenCallBackArgs
    {
        public CompeleteResult Result { get; set; }

        public ScreenCallBackArgs(CompeleteResult readResult)
        {
            Result = readResult;
        }
    }

    /// <summary>
    /// 屏幕+控制板 Mapping 映射关系
    /// </summary>
    internal class ScreenSBdMapping
    {
        internal int ScreenIndex;
        internal ScanBoardRegionInfo ScanBdRegionInfo;
    }

    /// <summary>
    /// 存放显示屏的最大X,Y坐标以及控制器位置
    /// </summary>
    internal class ScreenMaxInfo
    {
        /// <summary>
        /// 扫描板在屏幕上的X坐标
        /// </summary>
        public ushort ScreenX { get; set; }

        /// <summary>
        /// 扫描板在屏幕上的Y坐标
        /// </summary>
        public ushort ScreenY { get; set; }

        /// <summary>
        /// 控制器 0开始
        /// </summary>
        public byte Senderindex { get; set; }
    }

    /// <summary>
    /// 检查屏幕信息对象
    /// </summary>
    public class ScreenSenderInfo
    {
        /// <summary>
        /// 发送计算的控制器索引
        /// </summary>
        public byte SenderIndex { get; set; }

        /// <summary>
        /// 发送计算的负载情况
        /// </summary>
        public int LoadScannerCount { get; set; }
        /// <summary>
        /// Copies the sender index and load count into another ScreenSenderInfo; returns false and
        /// copies nothing for any other type.
        /// </summary>
        public bool CopyTo(object obj)
        {
            if (!(obj is ScreenSenderInfo))
                return false;

            ScreenSenderInfo senderInfo = (ScreenSenderInfo)obj;

            senderInfo.SenderIndex = this.SenderIndex;
            senderInfo.LoadScannerCount = this.LoadScannerCount;

            return true;
        }
    }

    /// <summary>
    /// 发送数据执行对象
    /// </summary>
    public class ScreenSendInfo
    {
        /// <summary>
        /// 接口访问
        /// </summary>
        public SyveTra.Message.Client.ILCTServerBaseProxy ServerProxy { get; set; }

        /// <summary>
        /// 串口名称
        /// </summary>
        public string SelectedPortName { get; set; }

        /// <summary>
        /// DVI信息
        /// </summary>
        public GraphicsDVIPortInfo GraphicsDviInf { get; set; }

        /// <summary>
        /// 硬件设备类型
        /// </summary>
        public NSCardType HwDeviceType { get; set; }

        /// <summary>
        /// 控制器属性
        /// </summary>
        public SenderProperty SenderProp { get; set; }
        /// <summary>
        /// 条屏列表
        /// </summary>
        public List<ILEDDisplayInfo> DisplayList { get; set; }

        /// <summary>
        /// 备份控制器配置信息
        /// </summary>
        public List<SenderRedundancyInfo> SenderReduInfoList { get; set; }

        /// <summary>
        /// 是否自由路由
        /// </summary>
        public bool IsFreeRouting { get; set; }

        /// <summary>
        /// 是否支持扫描板HDR10Scan位宽校正
        /// </summary>
        public bool SupportHDR10ScanGamma { get; set; }

        /// <summary>
        /// 是否支持扫描板HDR10Scan位宽校正
        /// </summary>
        public bool SupportScanHDR10BitGamma { get; set; }

        public LCT.Global.Global.CurWorkMode LoadWork { get; set; }
    }

    /// <summary>
    /// Load-check settings: HDR support flags, 3D state, work mode and free routing change the
    /// per-port pixel limit in ScreenVerifiy.
    /// </summary>
    public class LoadInfo
    {
        /// <summary>
        /// 是否支持扫描板HDR10Scan位宽校正
        /// </summary>
        public bool SupportHDR10ScanGamma { get; set; }

        /// <summary>
        /// 是否支持扫描板HDR10Scan位宽校正
        /// </summary>
        public bool SupportScanHDR10BitGamma { get; set; }
        /// <summary>
        /// 是否需要3D
        /// </summary>
        public bool Need3D { get; set; }

        /// <summary>
        /// 是否是3D状态，影响负载
        /// </summary>
        public bool Is3DState { get; set; }

        /// <summary>
        /// Thin-LED work mode replaces every other per-port load limit with one fixed value.
        /// </summary>
        public LCT.Global.Global.CurWorkMode LoadWork { get; set; }
        
        /// <summary>
        /// 是否需要低延时
        /// </summary>
        public bool NeedLowDelay { get; set; }

        /// <summary>
        /// 是否是低延时状态，影响负载
        /// </summary>
        public bool LowDelayState { get; set; }

        /// <summary>
        /// When set, an over-limit port is checked again using its routed load from the old display
        /// list.
        /// </summary>
        public bool IsFreeRouting { get; set; }
    }

    /// <summary>
    /// 同步模式区域
    /// </summary>
    public class SyncData
    {
        /// <summary>
        /// 控制器索引号(0开始)
        /// </summary>
        internal byte senderIndex { get; set; }

        /// <summary>
        /// 屏幕同步模式
        /// </summary>
        internal bool IsSync { get; set; }

        /// <summary>
        /// 控制器对应屏幕范围的总宽度
        /// </summary>
        internal int TotalScreenWidth { get; set; }

        /// <summary>
        /// 控制器对应屏幕范围的总高度
        /// </summary>
        internal int TotalScreenHeight { get; set; }

        /// <summary>
        /// 控制器对应屏幕范围
        /// </summary>
        internal Rectangle RectSender { get; set; }
    }

    /// <summary>
    /// 过载枚举
    /// </summary>
    public enum OverLoadState
    {
        /// <summary>
        /// 负载正常
        /// </summary>
        Nomal,
        /// <summary>
        /// 包含3D状态的过载
        /// </summary>
        OverLoadBy3D,
        /// <summary>
        /// 不是3D模式导至的过载
        /// </summary>
        OverLoad
    }
}
