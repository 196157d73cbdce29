namespace Nova.SampleFrameWork.UI.Wpf
{
    /// <summary>
    /// How a field's value is checked.
    /// </summary>
    public enum VerifyModeEnum
    {
        None,
        Ignore,
        ShouldNotNull,
        OutBoundCheck,
        SupportNegativeNumbers
    }
}
