using SI.ControllerMode.Enum;

using System.Windows;
namespace SI.ControllerMode.Event
{
    /// <summary>
    /// 自定义状态处理
    /// </summary>
    /// <param name="evt"></param>
    public delegate void CustomEventHandler(ICustomEvent evt);


}
