namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// Fine-gray calibration: the gray levels measured per colour and the coefficients made from them.
    /// </summary>
    public class LEDFineGrayInfo
    {
    }
}
