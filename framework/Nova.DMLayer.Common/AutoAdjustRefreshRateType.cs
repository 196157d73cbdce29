namespace Nova.DMLayer.Common
{
    /// <summary>
    /// The frame rates a receiving card adapts its refresh to, one parameter slot each (value =
    /// slot). The low four bits of a value pick the rate: 50, 60, 75, 120, 48, 30, 85, 100 Hz.
    /// RefNumPerVs, the card's standard rate, is the 60 Hz slot.
    /// </summary>
    public enum AutoAdjustRefreshRateType
    {
        Low_50Hz = 0,
        High_30Hz = 1,
        High_75Hz = 2,
        High_120Hz = 3,
        Low_48Hz = 4,
        Low_30Hz = 5,
        High_85Hz = 6,
        High_100Hz = 7,
        RefNumPerVs = High_30Hz,
    }
}
