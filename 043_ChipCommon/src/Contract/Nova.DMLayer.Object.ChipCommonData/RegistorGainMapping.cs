namespace Nova.DMLayer.Object.ChipCommonData
{
    /// <summary>
    /// One step of a current-gain table: the register value and the gain it gives.
    /// </summary>
    public class RegistorGainMapping
    {
        public int RegistorValue { get; set; }

        public double CurrentGain { get; set; }
    }
}
