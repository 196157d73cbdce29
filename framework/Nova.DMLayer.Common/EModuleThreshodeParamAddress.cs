namespace Nova.DMLayer.Common
{
    /// <summary>
    /// Where the module safety thresholds sit in the software space (byte offsets), and the value
    /// that marks them set.
    /// </summary>
    public enum EModuleThreshodeParamAddress
    {
        ModuleThreshodeConfigMagic = 5,
        VoltageFaultMin = 343,
        VoltageFaultMax = 344,
        TempFaultMin = 345,
        TempFaultMax = 346,
        TempWarnMin = 347,
        TempWarnMax = 348,
    }
}
