using System;

namespace SyveTra.GigabitSystem.HardwareUpdate
{
    /// <summary>An update of the devices on a link begins or ends.</summary>
    public class UpdateProgramArgs : EventArgs
    {
        public string Comport { get; set; }
    }

    public delegate void UpdateProgramChangeEventHandle(object sender, UpdateProgramArgs e);
}
