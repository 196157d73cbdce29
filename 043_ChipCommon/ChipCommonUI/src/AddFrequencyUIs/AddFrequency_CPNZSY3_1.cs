using ChipCommon.Enums;
using ChipCommon.Interfaces;

namespace Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs
{
    /// <summary>
    /// The preset dialog of a frame-rate range (frame-rate versions 3.x). ChipFactoryHelper.CreateAddFrequency calls the third
    /// constructor, (FrequencyEnum, IChipCommon).
    /// </summary>
    public class AddFrequency_CPNZSY3_1 : AddFrequencyWindow
    {
        public AddFrequency_CPNZSY3_1()
            : this(FrequencyEnum.Add, null)
        {
        }

        public AddFrequency_CPNZSY3_1(IChipCommon chip)
            : this(FrequencyEnum.Add, chip)
        {
        }

        public AddFrequency_CPNZSY3_1(FrequencyEnum frequencyEnum, IChipCommon chip)
            : base(frequencyEnum, chip, true)
        {
        }
    }
}
