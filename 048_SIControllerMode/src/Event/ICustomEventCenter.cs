using SI.ControllerMode.Enum;
using SI.ControllerMode.Interface;

using System.Windows;
namespace SI.ControllerMode.Event
{
    /// <summary>
    /// Registry of handlers per event type and the dispatch of events to them.
    /// </summary>
    public interface ICustomEventCenter : IDestroy
    {
        /// <summary>
        /// 添加监听
        /// </summary>
        /// <param name="eventtype"></param>
        /// <param name="handler"></param>
        /// <returns></returns>
        bool AddEventListener(CustomEventEnum eventType, CustomEventHandler handler);

        /// <summary>
        /// 移出监听
        /// </summary>
        /// <param name="eventtype"></param>
        /// <param name="handler"></param>
        /// <returns></returns>
        bool RemoveEventListener(CustomEventEnum eventType, CustomEventHandler handler);

        /// <summary>
        /// 将事件指派给 指定的类型
        /// </summary>
        /// <param name="evt"></param>
        void TriggerEvent(ICustomEvent evt);

        /// <summary>
        /// 广播事件
        /// </summary>
        void BroadCastEvent();
    }
}
