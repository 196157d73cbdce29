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

        public bool IsSupportNew22bit { get; set; }

        public bool IsSupport18BitV2 { get; set; }
    }
}
