using System.Collections.Generic;

namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// The precise gray-scale coefficients of one chip mode.
    /// </summary>
    public class OneMutiModePreciseGrayscaleCoef
    {
        public string ModeName { get; set; }

        public List<PreciseGrayscaleCoef> PreciseGrayscaleCoefsList { get; set; } = new List<PreciseGrayscaleCoef>();
    }
}
