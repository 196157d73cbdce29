using Nova.DMLayer.Object.CapabilityParam;

namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// The timing a chip plug-in computes for a receiving card: clocks, refresh counts, gray depth.
    /// </summary>
    public class CapabilityParamInfo
    {
        public uint DclkUnitCycle { get; set; }

        public uint MaxGamma { get; set; }

        public uint GrayDepth { get; set; }

        /// <summary>
        /// Whether the high data bits are the valid ones.
        /// </summary>
        public bool IsHighValid { get; set; }

        public GrayModeType GrayModeType { get; set; }


        /// <summary>The GCLK unit cycle (equals the DCLK unit cycle unless the chip says otherwise).</summary>
        public uint GclkUnitCycle { get; set; }

        public uint RefNumPerVs { get; set; }

        public uint SubFields { get; set; }

        public uint ShiftUnitCount { get; set; }

        public uint TotalUnitCount { get; set; }

        public ushort TotalGclkUintCountPerScan { get; set; }

        public uint M1TranCount { get; set; }

        public uint M2TranCount { get; set; }

        /// <summary>Whether the blanking transitions before and after a scan (M1TranCount, M2TranCount) are used.</summary>
        public bool IsEnabledMxTran { get; set; }

        public uint LightTime { get; set; }

        public uint LightTimeRation { get; set; }

        public int GclkFreqM { get; set; }

        public int GclkFreqN { get; set; }

        /// <summary>The GCLK PLL multiplier P.</summary>
        public int GclkFreqP { get; set; }

        public int GclkFreqDIV { get; set; }

        public uint BlankUintNumPerScan { get; set; }

        public uint RowChangePoint { get; set; }

        public uint CtrlEndPoint { get; set; }

        public uint DclkPhase { get; set; }

        public uint DclkHigh { get; set; }

        /// <summary>The DCLK high time as a percentage of its cycle.</summary>
        public uint DclkHighRatio { get; set; }

        public uint XbitGrayDepth { get; set; }

        /// <summary>The longest DCLK period (ns) that still reaches the highest frame rate.</summary>
        public uint TDclkFreMin { get; set; }

        /// <summary>The share of the frame in which the LEDs are lit (0 to 1).</summary>
        public float BrightEfficiency { get; set; }

        /// <summary>The extra address bits of the scan (row) decoder.</summary>
        public uint AddrExtend { get; set; }

        /// <summary>The GCLK divider G (the GCLK is M / (N * G * DIV) times the DCLK source).</summary>
        public int GclkFreqG { get; set; }

        /// <summary>The GCLK units of one scan line's content.</summary>
        public uint GclkCountPerScan { get; set; }

        /// <summary>The GCLK frequency aimed at, in MHz.</summary>
        public float TargetGclk { get; set; }

        /// <summary>The blanking kept free at the end of a field, in microseconds.</summary>
        public uint BlankOptPreSet { get; set; }

        /// <summary>The magnitudes of the precise gray-scale coefficients of the preset last sent.</summary>
        public byte[] Magnitude { get; set; }

        /// <summary>The OE extension of a scan line and of a refresh (units times the DCLK cycle).</summary>
        public ushort OeScanExternTime { get; set; }

        public ushort OeRefExternTime { get; set; }

        /// <summary>The GCLK phase (in DCLK units).</summary>
        public uint GclkPhase { get; set; }

        /// <summary>The GCLK high time (units of its cycle).</summary>
        public uint GclkHigh { get; set; }

        /// <summary>The points one driver chip drives.</summary>
        public uint PointCountPerDriver { get; set; }

        /// <summary>How many data lines carry one pixel's colours in parallel (1 to 3), and the
        /// code of their RGB order, as the card's 02 block holds them (bytes 185 and 184).</summary>
        public byte ParallelMode { get; set; }

        public byte DataRGBCode { get; set; }

        /// <summary>The GCLK phase (in DCLK units).</summary>

        /// <summary>Whether the LEDs light from the first gray level.</summary>
        public bool LightFrom1stGrayEnable { get; set; }

        /// <summary>The GCLK extensions of a scan line (high and low part, in GCLK clocks) and the
        /// low-gray compensation of the first GCLKs, as the chip's registers hold them.</summary>
        public uint GradualTransitionOptimizationH { get; set; }

        public uint GradualTransitionOptimizationL { get; set; }

        public uint LowAshCompensationOne { get; set; }

        /// <summary>The points one driver chip drives.</summary>
    }
}
