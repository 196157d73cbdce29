using System.Collections.Generic;

namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// The brightness over-drive of each chip mode.
    /// </summary>
    public class MutiModeBrightnessOverDive
    {
        public List<OneModeBrightnessOverDive> BrightnessOverDiveList { get; set; } = new List<OneModeBrightnessOverDive>();
    }
}
