using System;

namespace SyveTra.GigabitSystem.Common
{
    /// <summary>The scan board's custom gamma set-up: the grey depth (bits) its gamma tables are made for.</summary>
    public class CustomGammaInfo : ICloneable
    {
        public int GrayBit { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
