namespace Common.Public.Enums
{
    /// <summary>
    /// How a number field treats a value outside its range: None clamps it, OutBoundCheck flags
    /// it as soon as Value is set, the others keep it and flag it when the text changes.
    /// </summary>
    public enum VerifyModeEnum
    {
        None,
        Ignore,
        ShouldNotNull,
        SupportNegativeNumbers,
        OutBoundCheck
    }
}
