/*
 * Holds the handlers for one event type in registration order, rejects duplicates, and calls the
 * handlers synchronously in that order on broadcast.
 */
using System;
using System.Collections.Generic;
using SI.ControllerMode.Interface;
namespace SI.ControllerMode.Event 
{    
    public class CustomEventHandlerManager:ICustomEventHandlerManger, IDestroy
    {

        private List<CustomEventHandler> _handlerList = new List<CustomEventHandler>();

        public bool AddHandler(CustomEventHandler eventHandler)
        {
            // Uses delegate equality, so the same method on the same target cannot be added twice.
            if (_handlerList.Contains(eventHandler))
            {
                return false;
            }
            _handlerList.Add(eventHandler);
            return true;

        }

        public bool RemoveHandler(CustomEventHandler eventHandler)
        {
            if (false == _handlerList.Contains(eventHandler))
            {
                return false;
            }

           _handlerList.Remove(eventHandler);
            return true;

        }

        public void BroadCastEvent(ICustomEvent evt)
        {
            // Iterates a copy, so handlers can add or remove handlers during dispatch without
            // breaking the loop; such changes take effect on the next broadcast.
            List<CustomEventHandler> handlerCopyList = new List<CustomEventHandler>();
            handlerCopyList.AddRange(_handlerList);
            foreach (var handler in handlerCopyList)
            {
                handler(evt);
            }

        }

        public void Clear()
        {
            _handlerList.Clear();
        }

        public void DestroySelf()
        {
            // After the first call the list is null, so later calls skip the clearing.
            if (_handlerList != null)
            {
                Clear();
                _handlerList = null;
            }
        }
    }
}
