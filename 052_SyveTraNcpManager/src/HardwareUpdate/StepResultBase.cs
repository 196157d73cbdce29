using SyveTra.GigabitSystem.Common;

namespace SyveTra.GigabitSystem.HardwareUpdate
{
    /// <summary>One report of an update: the step, and the device it is about.</summary>
    public class StepResultBase
    {
        public StepResultType StepResultType { get; set; }

        public DeviceTypes DeviceTypes { get; set; }

        public ScannerInfo DeviceAddr { get; set; }
    }

    /// <summary>A Going report: how far the file being sent has got.</summary>
    public class FileSendStepResult : StepResultBase
    {
        /// <summary>Percent of the current file sent (0 to 100).</summary>
        public double SentPercent { get; set; }

        /// <summary>The file being sent, from 1.</summary>
        public int CurrntFileIndex { get; set; }

        public int FileCount { get; set; }
    }

    public delegate void HardwareUpdateCompeletCallBack(StepResultBase resultBase);
}
