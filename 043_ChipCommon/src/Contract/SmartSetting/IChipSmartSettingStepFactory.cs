using System.Collections.Generic;

namespace Common.SmartSetting.Interface
{
    /// <summary>
    /// A chip that takes part in the smart setting's point distribution: the packets sent before
    /// the points are drawn.
    /// </summary>
    public interface IChipSmartSettingStepFactory
    {
        List<T> GetPackagesEnterDistributePoint<T>();
    }
}
