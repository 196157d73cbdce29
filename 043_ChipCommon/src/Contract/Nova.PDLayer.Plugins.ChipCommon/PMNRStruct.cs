namespace Nova.PDLayer.Plugins.ChipCommon
{
    /// <summary>
    /// One row of a chip's PLL table: the ratio R the page offers and the dividers that give it
    /// (R = M / (N * P * DIV) where the chip has them; P is the output divider O).
    /// </summary>
    public class PMNRStruct
    {
        public float R;
        public byte P;
        public byte M;
        public byte N;
        public byte DIV;

        /// <summary>
        /// One row of a chip's divider table read from a file: the DCLK clock (MHz) it is for, the
        /// dividers M, N, O and DIV, and their ratio R = M / (N * O * DIV).
        /// </summary>
        public class DclkrmnodivStruct
        {
            public float DCLK;
            public float R;
            public byte M;
            public byte N;
            public byte O;
            public byte DIV;
        }
    }
}
