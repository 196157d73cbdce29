/*
 * Empty bindable model that only inherits change notification from ViewModelBase.
 */
using GalaSoft.MvvmLight;

namespace ChipCommon.Model
{
    public class CodeChipModel : ViewModelBase
    {

    }
}
