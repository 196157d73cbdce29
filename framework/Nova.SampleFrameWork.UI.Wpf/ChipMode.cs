namespace Nova.SampleFrameWork.UI.Wpf
{
    /// <summary>
    /// The working mode a chip parameter belongs to.
    /// </summary>
    public enum ChipMode
    {
        点亮,
        MBI5754B_143HzMode1,
        MBI5754B_50HzMode2
    }
}
