namespace Nova.DMLayer.Object.ChipManager
{
    /// <summary>
    /// What a driver chip supports, as the chip library describes it: its register groups, its
    /// channels, its RAM layouts (cbb, P615, double RAM), low-gray correction and scan count.
    /// </summary>
    public class ChipBaseProp
    {
        public bool SupportCbb { get; set; }

        public bool SupportP615 { get; set; }

        public bool SupportDoubleRam { get; set; }

        public bool IsLowGrayCorrection { get; set; }

        /// <summary>The number of register groups the card keeps for the chip.</summary>
        public int RegGroupCnt { get; set; }

        /// <summary>The bytes of one register group; 0 means the usual 8 (R, G, B, V).</summary>
        public int OneGroupRegisterBytes { get; set; }

        public int ChannelCnt { get; set; }

        public int MaxScanCnt { get; set; }
    }
}
