/*
 * Handler collection contract: add or remove CustomEventHandler delegates, broadcast an event to
 * them, clear them, and destroy itself.
 */
using SI.ControllerMode.Interface;

using System.Windows;
namespace SI.ControllerMode.Event
{
    public interface ICustomEventHandlerManger : IDestroy
    {
        bool AddHandler(CustomEventHandler eventHandler);

        bool RemoveHandler(CustomEventHandler eventHandler);

        void BroadCastEvent(ICustomEvent evt);

        void Clear();
    }
}
