using System;
using System.Collections.Generic;

namespace Nova.GrayLevelFileInfo
{
    /// <summary>
    /// One gray-level table of CommonData\GrayLevelDataInfo.gl: what it is for and its entries.
    /// </summary>
    [Serializable]
    public class GrayLevelList
    {
        public XmlFileData XmlFileDataValue { get; set; }

        public List<GrayLevelData> GrayLevelDataList { get; set; } = new List<GrayLevelData>();
    }
}
