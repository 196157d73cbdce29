/*
 * Declares parsing chip-related scan-board read data into a receiving card, passed by ref so an
 * implementation may replace it.
 */
namespace ChipCommon.Interfaces
{
    using Nova.DMLayer.Object.Cabinet;
    using Nova.DMLayer.Object.ScanBoard;

    public interface IConvertChipReadDataFromScanBoard
    {
        void AnalysisChipRelatedData(CabinetConvertHelper.RecviverCardReadParam readScanBoardParam, ref ReceiverCard card);
    }
}
