using ChipCommon.Model;

namespace Nova.PDLayer.Plugins.ChipCommon.Abstracts
{
    /// <summary>
    /// The capability base of the frame-rate 2.1 pages: a DCLK clock chosen from a list, and
    /// controls coloured and enabled by the page.
    /// </summary>
    public abstract class Chip_CapabilityBaseV2_1 : Chip_CapabilityBase
    {
        /// <summary>
        /// The DCLK clock chosen: its register value (Key) and its frequency (Value).
        /// </summary>
        public virtual KeyAndValue DclkClock { get; set; }

        public virtual void InitDclkItemList()
        {
        }

        public virtual void SetControlEnable()
        {
        }

        public virtual void SetControlRed()
        {
        }

        public virtual void UpdateLanguage()
        {
        }
    }
}
