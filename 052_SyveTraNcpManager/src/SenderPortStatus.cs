using System.Collections.Generic;

namespace SyveTra.GigabitSystem.PortOperation
{
    /// <summary>The link state of a sending card's output ports, the first port first.</summary>
    public class SenderPortStatus
    {
        public int SenderIndex { get; set; }

        public List<bool> LinkList { get; set; }
    }
}
