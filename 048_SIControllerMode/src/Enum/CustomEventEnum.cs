/*
 * Event type codes carried by ICustomEvent.EventType. OnMarsControllerScanCompleted shares the
 * value 7, so it cannot be told apart from MarsControllerInfoScanCompleted.
 */
using System;

namespace SI.ControllerMode.Enum
{
    public enum CustomEventEnum
    {
        /// <summary>
        /// 已经完成接收卡信息扫描
        /// </summary>
        ReceiverCardScanCompleted = 4,
        /// <summary>
        /// 已经完成控制器信息扫描
        /// </summary>
        ControllerInfoScanCompleted = 5,

        DiscoverNewController = 6,
        MarsControllerInfoScanCompleted = 7,
        OnMarsControllerScanCompleted = MarsControllerInfoScanCompleted
    }
}
