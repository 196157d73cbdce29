namespace Nova.DMLayer.Object.ArrayOfDPChipsSetting
{
    /// <summary>
    /// The settings of a DP driver chip that are not registers: which of the chip's options the
    /// module uses. 0 is "off" or the first layout for each of them.
    /// </summary>
    public class DPChipsSetting
    {
        /// <summary>Row-edge (line blanking) mode.</summary>
        public int K_ROW_EDGE { get; set; }

        /// <summary>Open-circuit detection.</summary>
        public int K_OPEN_DET { get; set; }

        /// <summary>Where the chip keeps its automatic gamma range bit: 1 register 16, 2 register 22, else none.</summary>
        public int K_GAMMAOPT { get; set; }

        /// <summary>The bit layout of the multiplex fields (registers 4, 18 and 29).</summary>
        public int K_MUL { get; set; }

        /// <summary>The smallest gamma-smoothing level, and the step mode of the levels.</summary>
        public int K_STEP { get; set; }

        /// <summary>Whether the gamma-smoothing levels are added to (0) or replace the low level.</summary>
        public int K_ADD { get; set; }

        /// <summary>The number of black-screen discharge levels.</summary>
        public int K_MAXDISSHD { get; set; }

        /// <summary>Whether the chip has the second coupling (pre-charge) optimisation.</summary>
        public int K_PRECHA { get; set; }

        public int K_COLOR { get; set; }

        public int K_CORNER { get; set; }

        /// <summary>Whether the chip can run without an external current resistor (1).</summary>
        public int K_IR { get; set; }

        /// <summary>The chip variant, which decides the layout of registers 0x0E and 0x14.</summary>
        public int K_CHIP_ID { get; set; }
    }
}
