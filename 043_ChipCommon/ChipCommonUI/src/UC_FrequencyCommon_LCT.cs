using ChipCommon.Enums;

namespace Nova.PDLayer.Plugins.ChipCommon
{
    /// <summary>
    /// The chip page of the light-spot correction tool (LCT): its data sync is an LCT data update.
    /// </summary>
    public class UC_FrequencyCommon_LCT : UC_FrequencyCommon
    {
        protected override TransferState SyncState => TransferState.LCTDataUpdate;
    }
}
