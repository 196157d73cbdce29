using ChipCommon.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace Nova.PDLayer.Plugins.ChipCommon.Helper
{
    /// <summary>
    /// Helpers of the chips' register panels: a register change is described by a
    /// UCPropertyNotifyModel and handed to the panel's registers through its UCPropertyNotify.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// The change "bits startBit..endBit of register index, on the channels rgbType, become value".
        /// </summary>
        public static UCPropertyNotifyModel NotifyModel(int index, RGBType rgbType, int startBit, int endBit, int value)
        {
            return new UCPropertyNotifyModel(index, rgbType, startBit, endBit, value);
        }

        /// <summary>
        /// Hands the changes to the registers the panel is bound to.
        /// </summary>
        public static void NotifyModels(this IUCPropertyNotify panel, params UCPropertyNotifyModel[] models)
        {
            panel?.UCPropertyNotify?.Invoke(models.ToList());
        }
    }
}
