using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace SyveTra.GigabitSystem
{
    /// <summary>
    /// The chips this installation offers, from its chip list Config\ChipConfig.xml (driver chips
    /// under Drives, decode chips under Decodes; each ChipConfig with ChipCode, ChipName, IsEnable).
    /// </summary>
    public static class ChipConfigHelper
    {
        /// <summary>
        /// Code to name of the enabled chips of one kind; empty when there is no chip list.
        /// </summary>
        public static Dictionary<int, string> GetChipsUsed(bool isDecode)
        {
            Dictionary<int, string> chips = new Dictionary<int, string>();
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "ChipConfig.xml");
            if (!File.Exists(file))
            {
                return chips;
            }
            XElement kind = XDocument.Load(file).Root?.Element(isDecode ? "Decodes" : "Drives");
            foreach (XElement chip in kind?.Descendants("ChipConfig") ?? Enumerable.Empty<XElement>())
            {
                if ((bool?)chip.Element("IsEnable") == true)
                {
                    chips[(int)chip.Element("ChipCode")] = (string)chip.Element("ChipName");
                }
            }
            return chips;
        }
    }
}
