using System.Collections.Generic;
using Nova.DMLayer.Object.ScanBoard;

namespace Nova.SILayer.InternalObject
{
    /// <summary>
    /// How a receiving card's parameter packets are built: recorded instead of sent
    /// (IsRecordNoSend), in smart (chained) mode, which data, and for which cards.
    /// </summary>
    public class ScanBoardObjectAccessParams
    {
        public bool IsRecordNoSend { get; set; }

        public bool IsGroupParams { get; set; }

        public bool IsSmartMode { get; set; }

        public bool IsSmartNoSend { get; set; }

        public bool IsInCalibration { get; set; }

        public ScanBoardDataType ScanBoardDataType { get; set; } = ScanBoardDataType.Params;

        public List<ScanBoardPosition> ScanBdPosList { get; set; }
    }
}
