/*
 * Queried by chip name alone, returning a plain yes or no.
 */
namespace ChipCommon.Interfaces
{
    /// <summary>
    /// 芯片是否支持修改多帧频
    /// </summary>
    public interface IGetIsSupportFrequency
    {
        bool GetIsSupportFrequency(string chipName);
    }
}
