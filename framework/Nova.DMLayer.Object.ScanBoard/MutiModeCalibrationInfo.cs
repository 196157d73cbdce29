using System.Collections.Generic;

namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// The precise gray-scale coefficients of each chip mode.
    /// </summary>
    public class MutiModeCalibrationInfo
    {
        public List<OneMutiModePreciseGrayscaleCoef> PreciseGrayscaleCoefsList { get; set; } = new List<OneMutiModePreciseGrayscaleCoef>();
    }
}
