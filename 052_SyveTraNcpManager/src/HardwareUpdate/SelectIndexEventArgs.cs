using System;
using SyveTra.GigabitSystem.Common;

namespace SyveTra.GigabitSystem.HardwareUpdate
{
    /// <summary>Asks the handler which device to update: it fills ScannerInfo.</summary>
    public class SelectIndexEventArgs : EventArgs
    {
        public ScannerInfo ScannerInfo { get; set; }

        public DeviceTypes DeviceTypes { get; set; }
    }

    /// <summary>Fills args with the device to update; false when there is none.</summary>
    public delegate bool SelectDeviceAddrEventHandler(object sender, SelectIndexEventArgs args);
}
