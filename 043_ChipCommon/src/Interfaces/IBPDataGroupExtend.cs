namespace ChipCommon.Interfaces
{
    using ChipCommon.Attributes;
    using System;

    /// <summary>
    /// Parallel data group extension handler for a chip plugin; call InitParam before
    /// AfterInitParam.
    /// </summary>
    public interface IBPDataGroupExtend
    {
        /// <summary>
        /// 芯片插件对象
        /// </summary>
        ChipPluginAttribute ChipPlugin { get; set; }

        /// <summary>
        /// 当模式下变化时候
        /// </summary>
        /// <param name="transferState"></param>
        void InitParam(Enums.TransferState transferState);

        /// <summary>
        /// 获取组合数据
        /// </summary>
        /// <returns></returns>
        Tuple<bool,int, int, int> GetSendData();

        /// <summary>
        /// initparam之后调用
        /// </summary>
        void AfterInitParam();

        /// <summary>
        /// Loads the enable flag and integer values read back into this handler.
        /// </summary>
        void ParseData(bool enable, int[] data);
    }
}
