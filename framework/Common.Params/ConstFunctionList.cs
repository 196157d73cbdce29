namespace Common.Params
{
    /// <summary>
    /// The functions the connected receiving cards' program supports.
    /// </summary>
    public class ConstFunctionList
    {
        public static ConstFunctionList Instance { get; } = new ConstFunctionList();

        public bool IsSupportScanCbb { get; set; }

        public bool IsSupportScanP615 { get; set; }

        /// <summary>What the receiving card's program supports (read from it when it is connected).</summary>
        public bool ColorControl2 { get; set; }

        public bool FineGrayScale3 { get; set; }

        public bool IsMultiModeHighBitGamma { get; set; }

        public bool IsBrightnessSuperDrive { get; set; }

        /// <summary>The card keeps the new 22-bit smoothing settings in its software space.</summary>
        public bool IsSupportNew22bit { get; set; }

        public bool IsSupport18Bit { get; set; }

        public bool IsSupport18BitV2 { get; set; }

        /// <summary>The card takes the high-bit-depth (18-bit V2) gamma tables.</summary>
        public bool IsSupportHighBitDepth { get; set; }

        /// <summary>A published parameter file may restore the card's factory settings.</summary>
        public bool RestoreFactorySetting { get; set; }

        public bool IsSupportSoftThreshold { get; set; }

        /// <summary>The card monitors its physical temperature.</summary>
        public bool PhyTemperatureMoniter { get; set; }

        /// <summary>The card takes the parallel data-group extension.</summary>
        public bool IsBPDataGroupExtend { get; set; }
    }
}
