using ChipCommon.Interfaces;
using Nova.DMLayer.Object.ScanBoard;

namespace ChipCommon.Instances
{
    public partial class UpdateCapabilityByCharp : IUpdateCapability
    {
        /// <summary>
        /// Runs the C# capability calculation of the card's selected chip: param[0] is the
        /// ReceiverCard, the rest goes to the chip as it came. Null when the card's selected chip
        /// has no C# calculation.
        /// </summary>
        public object UpdateCapability<T>(params object[] param)
        {
            var card = param?.Length > 0 ? param[0] as ReceiverCard : null;
            var chip = card?.ChipList?.Count > card?.SelectChipModelIndex ? card.ChipList[card.SelectChipModelIndex] as IUpdateCapability : null;
            return chip?.UpdateCapability<T>(param);
        }
    }
}
