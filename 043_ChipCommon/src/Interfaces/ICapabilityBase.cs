namespace ChipCommon.Interfaces
{
    using ChipCommon.Attributes;
    using ChipCommon.Model;
    using System.Collections.Generic;
    using System.Windows;

    /// <summary>
    /// 能力接口
    /// </summary>
    public interface ICapabilityBase
    {
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="regs">寄存器</param>
        /// <param name="frequencyModel">帧频预设模型</param>
        /// <param name="isFirst">是否是第一次启动</param>
        void Init(object chipTemp, List<Register> regs, AddFrequencyModel frequencyModel, bool isFirst = true);

        /// <summary>
        /// 保存界面参数到接收卡
        /// </summary>
        void SaveUIParamToReceiverCard();

        /// <summary>
        /// 更新接收卡参数到界面参数
        /// </summary>
        void UpdateReceiverCardToUIParam();

        /// <summary>
        /// 更新译码参数范围
        /// </summary>
        void UpdateDecodeParamRange();

        /// <summary>
        /// 将扫描数保存到寄存器
        /// </summary>
        /// <param name="registers"></param>
        /// <param name="index"></param>
        void SetScanCountToRegister(List<Register> registers, ushort index = 0, byte startBit = 5, byte endBit = 0);

        /// <summary>
        /// 更新接收卡状态
        /// </summary>
        void UpdateCapability(float vsfreq = -1.0f);

        /// <summary>
        /// 转换频率参数成数组
        /// </summary>
        /// <param name="index">频率索引</param>
        /// <returns></returns>
        byte[] HeadToArray(int index);

        /// <summary>
        /// 获取帧频预设参数
        /// </summary>
        /// <returns></returns>
        AddFrequencyModel GetFrequencyModel();

        /// <summary>
        /// 初始化状态
        /// </summary>
        void SetControlStatus();

        /// <summary>
        /// 初始化状态
        /// </summary>
        void SetParamStatus();

        /// <summary>
        /// 是否显示插黑点可用性
        /// </summary>
        bool CtrEndPointVisibility { get; set; }

        /// <summary>
        /// 显示换行点可用性
        /// </summary>
        bool RowChangPointVisibility { get; set; }

        /// <summary>
        /// 是否显示插黑时间可用性
        /// </summary>
        bool RowBlankingTimeVisibility { get; set; }

        /// <summary>
        /// Releases references held by the capability object.
        /// </summary>
        void ClearReference();
        /// <summary>
        /// Rebuilds the decoding RAM table.
        /// </summary>
        void UpdateDecodeRamTable();
        /// <summary>
        /// Builds CBB header bytes from a frame rate value rather than a preset index.
        /// </summary>
        byte[] CbbHeadToArray(float fre);
        /// <summary>
        /// Builds CBB header bytes for the preset at the given index.
        /// </summary>
        byte[] CbbHeadToArrayOf3_1(int index);
    }
}
