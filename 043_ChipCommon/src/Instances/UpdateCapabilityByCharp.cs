using ChipCommon.Interfaces;

namespace ChipCommon.Instances
{
    public partial class UpdateCapabilityByCharp : IUpdateCapability
    {
    }
}
