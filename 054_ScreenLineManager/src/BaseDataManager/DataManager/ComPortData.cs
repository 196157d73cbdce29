/*
 * Holds one shared instance of read card data; the scan-board record can be replaced, while its
 * function dictionaries are get-only.
 */
using System.Collections.Generic;
using HardwareFunctionManager.Mode;

namespace BaseDataManager.DataManager
{
    /// <summary>What was read of the cards on the selected link.</summary>
    public class ComPortData
    {
        public static ComPortData Instance { get; } = new ComPortData();

        /// <summary>
        /// Settable so the whole scan-board record, sender functions included, can be swapped for a
        /// fresh one.
        /// </summary>
        public ScanBoardData ScanBoardInfo { get; set; } = new ScanBoardData();

        public class ScanBoardData
        {
            public Dictionary<ScanFunction, bool> ScanFunctionDic { get; } = new Dictionary<ScanFunction, bool>();

            public SenderData SenderInfo { get; } = new SenderData();
        }

        public class SenderData
        {
            public Dictionary<SendFunction, bool> SenderFunctionDic { get; } = new Dictionary<SendFunction, bool>();
        }
    }
}
