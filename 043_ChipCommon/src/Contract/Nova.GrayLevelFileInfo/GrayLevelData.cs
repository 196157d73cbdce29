using System;

namespace Nova.GrayLevelFileInfo
{
    /// <summary>
    /// One entry of a gray-level table: the four values OEFileCreator.SaveLookFileOE packs into
    /// a 4-byte OE slot.
    /// </summary>
    [Serializable]
    public class GrayLevelData
    {
        public Int32 DataA { get; set; }

        public Int32 DataB { get; set; }

        public Int32 DataC { get; set; }

        public Int32 DataD { get; set; }
    }
}
