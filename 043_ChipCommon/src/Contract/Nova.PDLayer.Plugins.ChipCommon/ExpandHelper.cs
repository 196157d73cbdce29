using ChipCommon.Enums;
using ChipCommon.Interfaces;
using System.Windows.Controls;

namespace Nova.PDLayer.Plugins.ChipCommon
{
    /// <summary>
    /// Finds a control of the chip's frequency page (its group and name), for the capability pages
    /// that colour and enable their controls.
    /// </summary>
    public static class ExpandHelper
    {
        /// <summary>
        /// The frequency page shown, set by the page host when it shows a chip.
        /// </summary>
        public static IGetFrequencyControl FrequencyPage { get; set; }

        /// <summary>
        /// The control, or null when no page is shown or it has no such control.
        /// </summary>
        public static System.Windows.Controls.Control FindFrequencyControl(string controlName, FreqyencyGroupEnum group)
        {
            return FrequencyPage?.FindControl?.Invoke(group, controlName);
        }
    }
}
