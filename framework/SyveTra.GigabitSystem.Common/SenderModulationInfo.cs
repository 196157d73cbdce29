namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// The distributors configured on one sending card of a screen.
    /// </summary>
    public class SenderModulationInfo
    {
        /// <summary>How many of the sending card's output ports have distributors, counted from the first.</summary>
        public int PortIndex { get; set; }
    }
}
