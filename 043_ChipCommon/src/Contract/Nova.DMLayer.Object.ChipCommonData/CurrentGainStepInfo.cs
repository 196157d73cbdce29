using System.Collections.Generic;

namespace Nova.DMLayer.Object.ChipCommonData
{
    /// <summary>
    /// A chip's current-gain table: for each step, the register value and the gain it gives.
    /// </summary>
    public class CurrentGainStepInfo
    {
        public int TotalStep { get; set; }

        public Dictionary<int, RegistorGainMapping> GainStepMapping { get; set; } = new Dictionary<int, RegistorGainMapping>();
    }
}
