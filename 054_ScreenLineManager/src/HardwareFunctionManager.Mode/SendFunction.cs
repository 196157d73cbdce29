namespace HardwareFunctionManager.Mode
{
    /// <summary>Functions a sending card reports, by their bit in its function list.</summary>
    public enum SendFunction
    {
        FreeRouting,
        SendScanHDR10BitGamma,
        TwoMillionPixelSend,
    }
}
