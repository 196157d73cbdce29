using System.Collections.Generic;
using SyveTra.GigabitSystem.Common;

namespace HardwareInfo
{
    /// <summary>
    /// What the program knows of the sending-card models.
    /// </summary>
    public static class HardwareInfoList
    {
        /// <summary>
        /// The asynchronous models the tree names: the ones the screen check gives a 4K default
        /// (the unnamed ids 4356 and 4866 among them).
        /// </summary>
        private static readonly HashSet<int> AsynchronousModels = new HashSet<int>
        {
            (int)NSCardType.CARD_T_COMB8, (int)NSCardType.CARD_NT_COMB8, (int)NSCardType.CARD_VT_COMB8,
            (int)NSCardType.CARD_MT_COMB8, (int)NSCardType.CARD_VT4G_4, (int)NSCardType.CARD_VT4U4_4, 4356, 4866,
        };

        /// <summary>True for a model that plays on its own (asynchronous), so no single card can be addressed.</summary>
        public static bool IsAsynchronous(int moduleId)
        {
            return AsynchronousModels.Contains(moduleId);
        }
    }
}
