namespace Chip_MBS7264_Pro.ViewModel
{
    /// <summary>
    /// The register page's view model: the MBS7264 family's one (029's, compiled in), whose
    /// register map this chip shares.
    /// </summary>
    public class UC_MBS7264_ExtendViewModel : Chip_MBS7264_ND_Pro.ViewModel.UC_MBS7264_ND_ExtendViewModel
    {
    }
}
