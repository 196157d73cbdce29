using System.Linq;

namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// Fine-gray calibration of a mode: the red, green and blue readings at the gray levels put on
    /// the screen, the target luminances, and the coefficients and magnitudes made from them that
    /// go to the receiving cards.
    /// </summary>
    public class LEDFineGrayInfo
    {
        public MeasureInfo[] RMeasure { get; set; }

        public MeasureInfo[] GMeasure { get; set; }

        public MeasureInfo[] BMeasure { get; set; }

        public double[] Red_Lum_Target { get; set; }

        public double[] Green_Lum_Target { get; set; }

        public double[] Blue_Lum_Target { get; set; }

        public byte[] RGrayCoeffs { get; set; }

        public byte[] GGrayCoeffs { get; set; }

        public byte[] BGrayCoeffs { get; set; }

        public int[] Coef_Cali_Red22bit { get; set; }

        public int[] Coef_Cali_Green22bit { get; set; }

        public int[] Coef_Cali_Blue22bit { get; set; }

        /// <summary>The magnitude (sub-section) bits of the coefficient table.</summary>
        public byte[] Magnitudes { get; set; }

        /// <summary>A copy with copies of the arrays and readings.</summary>
        public LEDFineGrayInfo Clone()
        {
            return new LEDFineGrayInfo
            {
                RMeasure = Copy(RMeasure),
                GMeasure = Copy(GMeasure),
                BMeasure = Copy(BMeasure),
                Red_Lum_Target = (double[])Red_Lum_Target?.Clone(),
                Green_Lum_Target = (double[])Green_Lum_Target?.Clone(),
                Blue_Lum_Target = (double[])Blue_Lum_Target?.Clone(),
                RGrayCoeffs = (byte[])RGrayCoeffs?.Clone(),
                GGrayCoeffs = (byte[])GGrayCoeffs?.Clone(),
                BGrayCoeffs = (byte[])BGrayCoeffs?.Clone(),
                Coef_Cali_Red22bit = (int[])Coef_Cali_Red22bit?.Clone(),
                Coef_Cali_Green22bit = (int[])Coef_Cali_Green22bit?.Clone(),
                Coef_Cali_Blue22bit = (int[])Coef_Cali_Blue22bit?.Clone(),
                Magnitudes = (byte[])Magnitudes?.Clone(),
            };
        }

        private static MeasureInfo[] Copy(MeasureInfo[] list)
        {
            return list?.Select(m => new MeasureInfo { X = m.X, Y = m.Y, Lum = m.Lum }).ToArray();
        }
    }
}
