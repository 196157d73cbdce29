namespace ChipCommon.Interfaces
{
    using ChipCommon.Attributes;
    using ChipCommon.Model;

    /// <summary>
    /// 芯片界面基类
    /// </summary>
    public interface IChipUserControl
    {
        /// <summary>
        /// 保存数据
        /// </summary>
        /// <returns></returns>
        bool Save();

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <returns></returns>
        bool Send();

        /// <summary>
        /// 刷新数据
        /// </summary>
        /// <returns></returns>
        bool RefreshData();

        /// <summary>
        /// 数据同步
        /// </summary>
        /// <returns></returns>
        bool DataSync();

        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="chipName"></param>
        /// <param name="transferState">打开状态</param>
        /// <returns></returns>
        bool Init(string chipName, Enums.TransferState transferState);

        /// <summary>
        /// Overload that also names the decoding chip.
        /// </summary>
        bool Init(string chipName, string codeChipName, Enums.TransferState transferState);

        /// <summary>
        /// Overload that also passes the chip library version.
        /// </summary>
        bool Init(string chipName, string codeChipName, Enums.TransferState transferState, ChipLibVersion chipversion);

        /// <summary>
        /// Reads the gain value from the control.
        /// </summary>
        GainValue GetGainValue();

        /// <summary>
        /// Applies a gain value to the control.
        /// </summary>
        void SetGainValue(GainValue gainValue);
    }
}
