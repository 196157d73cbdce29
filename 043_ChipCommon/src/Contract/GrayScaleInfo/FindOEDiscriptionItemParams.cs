using System;
using Nova.DMLayer.Object.CapabilityParam;

namespace GrayScaleInfo
{
    /// <summary>
    /// What OEFileCreator.GetSpecifyDiscriptionItem looks for in a list of OE descriptions.
    /// </summary>
    public class FindOEDiscriptionItemParams
    {
        public GrayRealizeType GrayRealize { get; set; }

        public GrayModeType GrayMode { get; set; }

        public Int32 GrayBit { get; set; }
    }
}
