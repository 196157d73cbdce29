using ChipCommon.Attributes;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;

namespace Chip_ICND2165_ND_Pro.SupportFrequency
{
    /// <summary>
    /// The timing page of an ICND2165_ND preset: the 2.1 page of the base (the DCLK clock chosen
    /// and saved to the card).
    /// </summary>
    [ChipChild("Chip_ICND2165_ND_Pro.ExtendProperties.UC_ICND2165_ND_Extend")]
    public class Chip_ICND2165_ND_Capability : Chip_CapabilityBaseV2_1
    {
    }
}
