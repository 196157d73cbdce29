using Nova.DMLayer.Common;

namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// A receiving card's point-detection setting: on or off, the detection type, its registers.
    /// </summary>
    public class DetectPointConfig
    {
        public bool IsOpenDetectPoint { get; set; }

        public HWDetectPointType DetectPointType { get; set; }

        public byte[] RegisterData { get; set; }
    }
}
