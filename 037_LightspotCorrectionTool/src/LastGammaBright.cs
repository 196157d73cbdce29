using SyveTra.GigabitSystem.Common;

namespace LightspotCorrectionTool
{
    /// <summary>
    /// What a screen had before point correction changed it (its scan board's properties, gamma
    /// tables and HD mode), to put back on close.
    /// </summary>
    public class LastGammaBright
    {
        public ScanBoardProperty ScanBdProp { get; set; } = new ScanBoardProperty();

        public byte[] LastGammaTable { get; set; }

        public byte[] LastGreenGammaTable { get; set; }

        public byte[] LastBlueGammaTable { get; set; }

        public byte[] LastExtendGammaTable { get; set; }

        public byte[] LastExtendGreenGammaTable { get; set; }

        public byte[] LastExtendBlueGammaTable { get; set; }

        public HDEnableMode HDMode { get; set; } = HDEnableMode.ALL;

        public bool IsEnterCorrenct { get; set; }
    }
}
