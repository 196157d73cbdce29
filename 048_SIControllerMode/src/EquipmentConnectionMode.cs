using SI.ControllerMode.Interface;


using System.Windows;
namespace SI.ControllerMode
{
    /// <summary>
    /// 设备连接模式
    /// </summary>
    public enum EquipmentConnectionMode
    {
        /// <summary>
        /// 直连
        /// </summary>
        DirectConnection = 0,

        /// <summary>
        /// 接收卡控制器连接
        /// </summary>
        ControllerCx = 1,

        /// <summary>
        /// 大卡控制器连接
        /// </summary>
        ControllerMx = 2,

        /// <summary>
        /// Mars控制器连接
        /// </summary>
        ControllerMars = 3
    }

}
