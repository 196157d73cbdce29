namespace ChipCommon.Interfaces
{
    using ChipCommon.Model;
    using Nova.DMLayer.Object.ChipCommonData;
    using Nova.DMLayer.Object.XxController;
    using System.Collections.Generic;

    /// <summary>
    /// 动态亮度接口
    /// </summary>
    public interface IChipCurrentGain
    {
        /// <summary>
        /// Register models used for transfer when applying gain.
        /// </summary>
        List<RegisterModel> ListTransfer { get; set; }

        /// <summary>
        /// 设置增益到控件
        /// </summary>
        /// <param name="gainInfo"></param>
        void SetGainInfo(GainInfo gainInfo);

        /// <summary>
        /// 获取增益
        /// </summary>
        /// <returns></returns>
        GainInfo GetGainInfo();

        /// <summary>
        /// 获取基本定义
        /// </summary>
        /// <returns></returns>
        CurrentGainStepInfo CreateDefineCurrentGainStepInfo();

        /// <summary>
        /// 获取基本十六进制
        /// </summary>
        /// <returns></returns>
        CurrentGainStepInfo GetGainStepInfo();

        /// <summary>
        /// Returns the default gain for the chip.
        /// </summary>
        DefaultGain GetDefaultGain();
    }
}
