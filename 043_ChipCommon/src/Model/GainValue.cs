namespace ChipCommon.Model
{
    /// <summary>
    /// GainValue(Gain值信息)
    /// </summary>
    public class GainValue 
    {
        /// <summary>
        /// GainType
        /// </summary>
        public GainType GainType { get; set; }

        /// <summary>
        /// Gain值（R）
        /// </summary>
        public double GainR { get; set; }

        /// <summary>
        /// Gain值（G）
        /// </summary>
        public double GainG { get; set; }
        /// <summary>
        /// Gain值（B）
        /// </summary>
        public double GainB { get; set; }

        /// <summary>
        /// The P-suffixed values are kept alongside the plain R, G and B gains; the bad-point
        /// fields below pair with each set.
        /// </summary>
        public double GainRP { get; set; }

        public double GainGP { get; set; }

        public double GainBP { get; set; }
        /// <summary>
        /// Gain坏点值（Red）
        /// </summary>
        public double GainRBad { get; set; }

        /// <summary>
        /// Gain坏点值（Green）
        /// </summary>
        public double GainGBad { get; set; }
        /// <summary>
        /// Gain坏点值（Blue）
        /// </summary>
        public double GainBBad { get; set; }

        /// <summary>
        /// Gain坏点值（暗点Red）
        /// </summary>
        public double GainRPBad { get; set; }

        /// <summary>
        /// Gain坏点值（暗点Green）
        /// </summary>
        public double GainGPBad { get; set; }
        /// <summary>
        /// Gain坏点值（暗点Blue）
        /// </summary>
        public double GainBPBad { get; set; }
    }
}
