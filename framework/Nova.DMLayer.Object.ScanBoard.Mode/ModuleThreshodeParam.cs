namespace Nova.DMLayer.Object.ScanBoard.Mode
{
    /// <summary>
    /// The module safety thresholds: voltage fault range (volts) and temperature fault and warning
    /// ranges (degrees).
    /// </summary>
    public class ModuleThreshodeParam
    {
        public double VoltageFaultMinVal { get; set; }

        public double VoltageFaultMaxVal { get; set; }

        public int TempFaultMinVal { get; set; }

        public int TempFaultMaxVal { get; set; }

        public int TempWarnMinVal { get; set; }

        public int TempWarnMaxVal { get; set; }
    }
}
