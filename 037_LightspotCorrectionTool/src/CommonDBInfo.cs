using System.Collections.Generic;
using SyveTra.GigabitSystem.Common;

namespace CorrectionCoefAnalysis
{
    /// <summary>What a V4 correction database holds: its screens, its coefficient kinds and one screen's size.</summary>
    public class CommonDBInfo
    {
        public List<string> ScreenList { get; set; } = new List<string>();

        public List<CoefType> TypeList { get; set; } = new List<CoefType>();

        public int Width { get; set; }

        public int Height { get; set; }
    }
}
