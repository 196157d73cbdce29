using System;

namespace GrayScaleInfo
{
    /// <summary>
    /// One sub-field of a gray-scale table: the gray bit it shows and its OE width.
    /// </summary>
    [Serializable]
    public class GrayBitInfo
    {
        public Int32 GrayBit { get; set; }

        public Int32 OeWidthValue { get; set; }
    }
}
