using Nova.DMLayer.Object.Cabinet;
using Nova.DMLayer.Object.ScanBoard;

namespace Chip_SM16519S_Pro.SupportFrequency
{
    /// <summary>
    /// The chip's read-back: registers read back from a card go into the selected preset.
    /// </summary>
    public partial class Chip_SM16519S
    {
        public override void AnalysisChipRelatedData(CabinetConvertHelper.RecviverCardReadParam readScanBoardParam, ref ReceiverCard card)
        {
            AnalysisChipRelatedDataV2_1(readScanBoardParam, ref card);
        }
    }
}
