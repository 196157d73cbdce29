/*
 * Declares the BP data-group-extension exchange with a receiving card: building packages for a
 * card, and parsing read-back card parameters into it.
 */
namespace ChipCommon.Interfaces
{
    using ChipCommon.Model;
    using Nova.DMLayer.Object.Cabinet;
    using Nova.DMLayer.Object.ScanBoard;
    using System.Collections.Generic;

    public interface IChipBPExtendCommunication
    {
        /// <summary>
        /// The caller picks the package element type.
        /// </summary>
        List<TSource> GetPackages<TSource>(ReceiverCard card);

        void AnalysisDataGroupExtendData(CabinetConvertHelper.RecviverCardReadParam readScanBoardParam, ReceiverCard card);
    }
}
