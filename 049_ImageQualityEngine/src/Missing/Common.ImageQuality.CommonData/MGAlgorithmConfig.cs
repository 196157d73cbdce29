namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// The low-gray (MG) algorithm settings of Resource\Config\MGAlgorithmConfig.xml.
    /// </summary>
    public class MGAlgorithmConfig
    {
    }
}
