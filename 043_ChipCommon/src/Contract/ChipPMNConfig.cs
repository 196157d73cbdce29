using System.Collections.Generic;

namespace Nova.DMLayer.Object.ChipManager
{
    /// <summary>
    /// A chip PLL's divider tables (M1, N1, M2, N2), the limits of its pre- and post-divider
    /// frequencies (MHz) and the GCLK error, in percent, that ends the search.
    /// </summary>
    public class ChipPMNConfig
    {
        public List<byte> M1EnumTable { get; set; } = new List<byte>();

        public List<byte> N1EnumTable { get; set; } = new List<byte>();

        public List<byte> M2EnumTable { get; set; } = new List<byte>();

        public List<byte> N2EnumTable { get; set; } = new List<byte>();

        public float Pmn_Pre_Min { get; set; }

        public float Pmn_Pre_Max { get; set; }

        public float Pmn_Post_Min { get; set; }

        public float Pmn_Post_Max { get; set; }

        public float GclkErrorLevel { get; set; }
    }
}
