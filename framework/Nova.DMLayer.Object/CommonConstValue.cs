using Nova.DMLayer.Object.ArrayOfDPChipsSetting;
using Nova.DMLayer.Object.ScanBoard;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;

namespace Nova.DMLayer.Object
{
    /// <summary>
    /// The program's shared state: the receiving card being edited and the chip plug-in assemblies
    /// already loaded, keyed by file path.
    /// </summary>
    public class CommonConstValue
    {
        public static CommonConstValue Instance { get; } = new CommonConstValue();

        /// <summary>
        /// Plug-in assemblies loaded from their bytes, by the path they were read from.
        /// </summary>
        public static Dictionary<string, Assembly> loadedAssemblies = new Dictionary<string, Assembly>();

        /// <summary>
        /// The receiving card whose parameters the chip pages show and edit.
        /// </summary>
        public ReceiverCard ReceiverCardInstance { get; set; } = new ReceiverCard();

        /// <summary>
        /// A chip saved in the old single-chip format, kept until it is moved into the chip list.
        /// </summary>
        public object IChip { get; set; }

        /// <summary>
        /// Whether the chip pages show the virtual-red column. Kept as a number, so that this class
        /// loads where WPF is absent (Mono).
        /// </summary>
        public Visibility IsShowVirtualRColunm
        {
            get { return (Visibility)_isShowVirtualRColunm; }
            set { _isShowVirtualRColunm = (int)value; }
        }

        /// <summary>
        /// The chip settings of the DP driver chips on the card (row edge, open detection, gamma
        /// option ...): all off unless the card's chip says otherwise.
        /// </summary>
        public DPChipsSetting DPChipsSetting { get; set; } = new DPChipsSetting();

        /// <summary>
        /// Whether a driver chip's register edits are sent to the cards as they are made.
        /// </summary>
        public bool IsDriverChipParamsSendRealTime { get; set; }

        /// <summary>
        /// Whether parameters are being sent to the cards: the chip pages leave their controls
        /// alone meanwhile.
        /// </summary>
        public bool IsSending { get; set; }

        /// <summary>
        /// Whether a chip is computing its parameters: the capabilities leave their registers alone meanwhile.
        /// </summary>
        public bool IsCaculateChipParam { get; set; }

        private int _isShowVirtualRColunm = 2;


        /// <summary>Whether the chips are being set up from parameters read back from a card.</summary>
        public bool IsReadParamFromScan { get; set; }
    }
}
