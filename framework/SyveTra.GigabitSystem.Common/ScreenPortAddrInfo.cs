using System;

namespace SyveTra.GigabitSystem.Common
{
    /// <summary>An output port a screen uses and how many scan boards it carries there.</summary>
    public class ScreenPortAddrInfo : ICloneable
    {
        public byte SenderIndex { get; set; }

        public byte PortIndex { get; set; }

        public int LoadScannerCount { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
