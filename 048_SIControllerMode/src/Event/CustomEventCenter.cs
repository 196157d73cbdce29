/*
 * Singleton that routes events to one handler manager per event type. Listeners register by type.
 * TriggerEvent queues an event, then at once dequeues one event and dispatches it on the calling
 * thread. Every dispatched event gets DestroySelf afterward, whether or not anyone listened.
 */
using System.Collections.Concurrent;
using  Singleton;
using SI.ControllerMode.Enum;
using SI.ControllerMode.Interface;

namespace SI.ControllerMode.Event
{ 
     
    public class CustomEventCenter:NormalSingleton<CustomEventCenter>,ICustomEventCenter, IDestroy
    {
        private ConcurrentDictionary<CustomEventEnum, ICustomEventHandlerManger> _dictHandler = new ConcurrentDictionary<CustomEventEnum, ICustomEventHandlerManger>();

        private ConcurrentQueue<ICustomEvent> _eventQuene = new ConcurrentQueue<ICustomEvent>();
        public bool AddEventListener(CustomEventEnum eventType, CustomEventHandler handler)
        {
            if (!_dictHandler.ContainsKey(eventType))
            {
                // The manager for a type is created when its first listener is added, and it stays
                // even after all of its handlers are removed.
                _dictHandler[eventType] = new CustomEventHandlerManager();
            }

            var flag = _dictHandler[eventType].AddHandler(handler);
            return flag;
        }

        public bool RemoveEventListener(CustomEventEnum eventType, CustomEventHandler handler)
        {
            if (_dictHandler.ContainsKey(eventType))
            {
                var handlerManager_ = _dictHandler[eventType];
                return handlerManager_.RemoveHandler(handler);
            }

            return false;
        }

        public void TriggerEvent(ICustomEvent evt)
        {
            _eventQuene.Enqueue(evt);
            // Each trigger dispatches exactly one queued event, the oldest one, so under
            // concurrent triggers a caller may deliver another thread's event.
            BroadCastEvent();
        }

        public void BroadCastEvent()
        {
            if (_eventQuene.Count < 1)
                return;
            _eventQuene.TryDequeue(out var evt);
            BroadCastEvent(evt);
        }

        public void BroadCastEvent(ICustomEvent evt)
        {
            if (evt == null)
                return;
            var eventType = evt.EventType;
            // Events whose type has no registered listeners are still destroyed, so an event
            // should not be reused after triggering it.
            if (!_dictHandler.ContainsKey(eventType))
            {
                evt.DestroySelf();
                return;
            }

            var handlerManger_ = _dictHandler[eventType];
            handlerManger_.BroadCastEvent(evt);
            evt.DestroySelf();
        }

        public void DestroySelf()
        {
            ClearEvenQueneAndDictHandler();
        }

        public void ClearEventQuene()
        {
            while (false == _eventQuene.IsEmpty)
            {
                _eventQuene.TryDequeue(out var evt);
            }
        }

        public void ClearEvenQueneAndDictHandler()
        {
            // Drops all managers and queued events; the managers themselves are not destroyed
            // here.
            _dictHandler.Clear();
            ClearEventQuene();
        }
    }
}
