using System;
using System.Linq;
using System.Xml.Linq;

namespace SyveTra.GigabitSystem.Common.Chip
{
    /// <summary>Reads a driver chip named in a saved file, by the chip names this program knows.</summary>
    public static class ChipTypeCompatible
    {
        /// <summary>The chip named by the first element nodeName of the XML file; false when there is none this program knows.</summary>
        public static bool GetChipType(string fileName, string nodeName, out ChipType chipType)
        {
            chipType = ChipType.Unknown;
            XElement node = XDocument.Load(fileName).Descendants(nodeName).FirstOrDefault();
            return node != null && Enum.TryParse(node.Value.Trim(), out chipType) && Enum.IsDefined(typeof(ChipType), chipType);
        }
    }
}
