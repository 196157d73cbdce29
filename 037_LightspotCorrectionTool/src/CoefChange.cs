namespace LightspotCorrectionTool
{
    /// <summary>
    /// An edited LED: its place, for each of its 9 coefficients the ratio new / stored, and the
    /// new values.
    /// </summary>
    public class CoefChange
    {
        public int iCol;

        public int iRow;

        public double[] dZoom = new double[9];

        public ushort[] uCoefs = new ushort[9];
    }
}
