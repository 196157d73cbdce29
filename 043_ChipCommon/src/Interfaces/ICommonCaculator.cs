namespace ChipCommon.Interfaces
{
    using Nova.DMLayer.Object.ScanBoard;

    /// <summary>
    /// Timing calculator contract for scan, subfield and Gclk unit counts derived from receiver
    /// card settings.
    /// </summary>
    public interface ICommonCaculator
    {
        /// <summary>
        /// 获取子场总时钟数
        /// </summary>
        /// <returns></returns>
        int GetTotalUnitNumPerSubfield();

        /// <summary>
        /// 获取总的参考点数量
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <returns></returns>
        int GetRefNumPerVs(ReceiverCard receiverCard);

        /// <summary>
        /// 获取总的Gclk单元数量
        /// </summary>
        /// <returns></returns>
        int GetTotalGclkUnitNumPerScan();

        /// <summary>
        /// 获取亮度利用率
        /// </summary>
        /// <returns></returns>
        float GetBrightEfficiency();

        /// <summary>
        /// Count for M1 transfers.
        /// </summary>
        int GetM1TranCntNum();

        /// <summary>
        /// Count for M2 transfers.
        /// </summary>
        int GetM2TranCntNum();

        /// <summary>
        /// Gclk units per scan for the given receiver card.
        /// </summary>
        int GetGclkUnitNumPerScan(ReceiverCard receiverCard);

        /// <summary>
        /// Gclk count per scan for the given receiver card.
        /// </summary>
        int GetGclkNumPerScan(ReceiverCard receiverCard);

        /// <summary>
        /// Gray depth for the given receiver card.
        /// </summary>
        byte GetGrayDepth(ReceiverCard receiverCard);
    }
}
