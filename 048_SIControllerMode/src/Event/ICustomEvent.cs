/*
 * Event object: EventType selects listeners, Parames carries untyped arguments, and DestroySelf
 * releases it.
 */
using SI.ControllerMode.Enum;
using SI.ControllerMode.Interface;

using System.Windows;
namespace SI.ControllerMode.Event
{
    public interface ICustomEvent : IDestroy
    {
        CustomEventEnum EventType { get; set; }

        object[] Parames { get; set; }
    }
}
