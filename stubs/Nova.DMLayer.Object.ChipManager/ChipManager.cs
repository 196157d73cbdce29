// Stand-in for the chip-script engine: the program runs a chip's JavaScript functions (ChipJs\<chip>.js)
// for chips whose plug-in computes nothing in C#. No chip script and no script engine ship with
// this tree, so every call finds no script and returns null, and a chip's properties are those
// of a chip without script.
using Nova.DMLayer.Common;

namespace Nova.DMLayer.Object.ChipManager
{
    public class ChipManager
    {
        public static ChipManager Instance { get; } = new ChipManager();

        /// <summary>
        /// Calls a function of the chip's script with the arguments; null when the chip has no script.
        /// </summary>
        public object CallToJs(ModuleChipType chipType, string functionName, params object[] args)
        {
            return null;
        }

        /// <summary>
        /// The chip's properties from its script; without one, a chip that supports none of the
        /// special layouts, keeps no register groups and sets no scan limit of its own (the largest
        /// scan count the program offers, 128).
        /// </summary>
        public ChipBaseProp GetChipBaseProp(ModuleChipType chipType)
        {
            return new ChipBaseProp { MaxScanCnt = 128 };
        }

        /// <summary>The chip's x-bit settings from its script; null without one.</summary>
        public ChipXBitData GetChipXBitData(ModuleChipType chipType)
        {
            return null;
        }
    }
}
