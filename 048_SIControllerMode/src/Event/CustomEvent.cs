/*
 * Carries an event type and untyped arguments; DestroySelf does nothing, so cleanup after dispatch
 * leaves the data intact.
 */
using SI.ControllerMode.Enum;
using SI.ControllerMode.Interface;
namespace SI.ControllerMode.Event
{ 
    public class CustomEvent: ICustomEvent, IDestroy
    {  
        public CustomEventEnum EventType { get; set; }
        public object[] Parames { get; set; }
        public void DestroySelf()
        {
            
        }   
    }
}
