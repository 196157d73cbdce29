namespace Nova.SampleFrameWork.UI.Wpf
{
    /// <summary>
    /// The kind of number a numeric field takes.
    /// </summary>
    public enum EnumNumberTypes
    {
        INT,
        UINT,
        PINT
    }
}
