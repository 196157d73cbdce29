namespace AnalysisThirdGeneration
{
    /// <summary>
    /// Chooses how the capture log is split into packets.
    /// </summary>
    public enum DataLoaderType
    {
        /// <summary>
        /// 获取BusHound摸索的数据
        /// </summary>
        BusHound = 0,
        /// <summary>
        /// 逐行读取截取数据
        /// </summary>
        ReadLine = 1
    }
}
