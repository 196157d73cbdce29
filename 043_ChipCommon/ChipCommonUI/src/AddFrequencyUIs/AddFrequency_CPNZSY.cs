using ChipCommon.Enums;
using ChipCommon.Interfaces;

namespace Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs
{
    /// <summary>
    /// The preset dialog of a fixed frame rate (frame-rate version 1). ChipFactoryHelper.CreateAddFrequency calls the third
    /// constructor, (FrequencyEnum, IChipCommon).
    /// </summary>
    public class AddFrequency_CPNZSY : AddFrequencyWindow
    {
        public AddFrequency_CPNZSY()
            : this(FrequencyEnum.Add, null)
        {
        }

        public AddFrequency_CPNZSY(IChipCommon chip)
            : this(FrequencyEnum.Add, chip)
        {
        }

        public AddFrequency_CPNZSY(FrequencyEnum frequencyEnum, IChipCommon chip)
            : base(frequencyEnum, chip, false)
        {
        }
    }
}
