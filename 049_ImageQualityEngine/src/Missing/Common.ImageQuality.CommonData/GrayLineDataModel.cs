namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// A point of the gray curve chart.
    /// </summary>
    public class GrayLineDataModel
    {
    }
}
