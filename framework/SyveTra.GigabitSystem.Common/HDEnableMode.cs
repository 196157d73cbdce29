namespace SyveTra.GigabitSystem.Common
{
    /// <summary>Display format of the sending card: plain 8 bit, HDR or YUV.</summary>
    public enum HDEnableMode
    {
        NORMAL_8BIT,
        HDR_10BIT_PQ_8BIT,
        HDR_10BIT_PQ_10BIT,
        HDR_10BIT_PQ_12BIT,
        HD_YUV420_8BIT,
        /// <summary>Every format at once (the point-correction tool's choice).</summary>
        ALL,
    }
}
