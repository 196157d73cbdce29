namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// Kind of device a package or a setting is for.
    /// </summary>
    public enum DeviceTypes
    {
        Sender,
        Receiver,
        /// <summary>The MCTRL600 sending card.</summary>
        MCTRL600 = Sender,
        /// <summary>The receiving card, as the scan-board code names it.</summary>
        ScanBoard = Receiver,
    }
}
