using System;
using System.Collections.Generic;
using Nova.DMLayer.Object.CapabilityParam;

namespace GrayScaleInfo
{
    /// <summary>
    /// Describes the OE table of one gray realisation, gray mode and gray bit: its sub-fields per bit.
    /// </summary>
    [Serializable]
    public class OEDiscriptionItem
    {
        public GrayRealizeType GrayRealize { get; set; }

        public GrayModeType GrayMode { get; set; }

        public Int32 GrayBitMode { get; set; }

        public List<GrayBitInfo> BitSubFieldsInfoList { get; set; } = new List<GrayBitInfo>();
    }
}
