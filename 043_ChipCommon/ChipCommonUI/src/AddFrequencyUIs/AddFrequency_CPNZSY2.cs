using ChipCommon.Enums;
using ChipCommon.Interfaces;

namespace Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs
{
    /// <summary>
    /// The preset dialog of a fixed frame rate (frame-rate versions 2.x). ChipFactoryHelper.CreateAddFrequency calls the third
    /// constructor, (FrequencyEnum, IChipCommon).
    /// </summary>
    public class AddFrequency_CPNZSY2 : AddFrequencyWindow
    {
        public AddFrequency_CPNZSY2()
            : this(FrequencyEnum.Add, null)
        {
        }

        public AddFrequency_CPNZSY2(IChipCommon chip)
            : this(FrequencyEnum.Add, chip)
        {
        }

        public AddFrequency_CPNZSY2(FrequencyEnum frequencyEnum, IChipCommon chip)
            : base(frequencyEnum, chip, false)
        {
        }
    }
}
