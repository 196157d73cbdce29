using Nova.PDLayer.Plugins.ChipCommon.MVVM;

namespace Chip_DP3368CBB_Pro.ViewModel
{
    /// <summary>
    /// The register page's view model of DP3368_CBB: the DP chips' page.
    /// </summary>
    public class UC_DP3368CBB_ExtendViewModel : UC_DP_ExtendViewModel
    {
    }
}
