using System.Collections.Generic;

namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// One pass of the colour temperature calibration (FineGrayCoefManger.ColorTemptureCompsention):
    /// the fine-gray result it corrects, the white readings at the white gray levels, the white
    /// point to reach, and the pass settings.
    /// </summary>
    public class ColorTemptureCompsention
    {
        public LEDFineGrayInfo FineGrayInfo { get; set; }

        /// <summary>White readings, one a white gray level, lowest first.</summary>
        public List<MeasureInfo> WhiteData { get; set; }

        /// <summary>The white point to reach: x, y.</summary>
        public double[] ColorCoordinateSet { get; set; }

        /// <summary>Whether ColorCoordinateSet is the overwrite's white rather than the default.</summary>
        public bool CustomColorCoordinate { get; set; }

        /// <summary>The pass number, from 1.</summary>
        public int Cali_Num { get; set; }

        /// <summary>How much of the correction a pass applies (1 = all).</summary>
        public double CaliStep { get; set; }

        /// <summary>How many white levels are corrected.</summary>
        public int CaliLength { get; set; }

        public int CustomCaliRangeSet { get; set; }

        public bool FullGrayColorTempSwitch { get; set; }

        public bool CustomCaliRangeSwitch { get; set; }
    }
}
