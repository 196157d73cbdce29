namespace Nova.SILayer.InternalObject
{
    /// <summary>
    /// The display mode a receiving card's test-frame register (0x02000101) takes: normal display,
    /// or the self-test and bit-mode test patterns.
    /// </summary>
    public enum ScanBoardTestModeParameter : byte
    {
        NonScanline = 0x00,
        selftest_Okey = 0x01,
        BitmodeTest_Okey = 0x02,
    }
}
