using System;
using System.Collections.Generic;

namespace GrayScaleInfo
{
    /// <summary>
    /// One gray-scale table of a chip: for a gray depth and a sub-field count per reference, the
    /// gray bit and OE width of each sub-field. The tables are stored binary-serialized in
    /// CommonData (GrayTable16237DS.bin, GrayTable9868A.bin).
    /// </summary>
    [Serializable]
    public class GrayScaleInfoBase
    {
        public Int32 SeleteGrayBit { get; set; }

        public Int32 PartNumPerRef { get; set; }

        public List<GrayBitInfo> GrayBitInfoList { get; set; } = new List<GrayBitInfo>();
    }
}
