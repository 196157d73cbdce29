namespace Nova.DMLayer.Object.CapabilityParam
{
    /// <summary>
    /// How the gray levels are split between the low and high parts of a frame.
    /// </summary>
    public enum GrayModeType
    {
        Low_Low,
        Low_Middle,
        Low_High,
        Non_Linear
    }
}
