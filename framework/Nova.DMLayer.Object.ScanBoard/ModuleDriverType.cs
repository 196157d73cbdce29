namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// The module's driver type (CabinetConstructionInfo.ModuleDriverTypePro, a byte): 0 has the
    /// GCLK made by the chip's own PLL (Gclk = Dclk * P / (M * N)), the other two double the DCLK
    /// (Gclk = Dclk * 2).
    /// </summary>
    public enum ModuleDriverType : byte
    {
        ICN2053,
        ICND2055F23,
        ICND2055F5,

        /// <summary>MBS7265 modules, on which the MBS7264 plug-in keeps its page's own titles.</summary>
        Mbs7265,
    }
}
