namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// A measured colour gamut and the target gamut it is corrected to.
    /// </summary>
    public class LEDColorGamutInfo
    {
    }
}
