namespace HardwareFunctionManager.Mode
{
    /// <summary>Functions a scan board reports, by their bit in its function list.</summary>
    public enum ScanFunction
    {
        /// <summary>10-bit HDR gamma correction on the scan board.</summary>
        ScanHDR10BitGamma,

        /// <summary>18-bit gamma tables, second version.</summary>
        ScanFunction_18BitGammaV2,
    }
}
