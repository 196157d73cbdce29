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
    }
}
