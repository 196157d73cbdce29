// Stand-in for the fourth-generation chip library: for each driver chip it holds a receiving card
// with the chip's default register groups, which the register pages restore ("default values").
// No chip library ships with this tree, so no chip has one: every chip gets null, and the pages
// leave their registers as they are.
using Nova.DMLayer.Common;
using Nova.DMLayer.Object.ScanBoard;

namespace Nova.PDLayer.Plugins.ChipsLoader
{
    public static class FourthChipLoader
    {
        /// <summary>
        /// The chip's default receiving card from the chip library; null when the library has
        /// none for it.
        /// </summary>
        public static ReceiverCard GetFourthGenerationReceiverCard(ModuleChipType chipType)
        {
            return null;
        }
    }
}
