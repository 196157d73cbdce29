namespace Nova.SampleFrameWork.Utilities.NcfPackageUtils
{
    /// <summary>
    /// One GCLK rate offered by the rate picker: its display name and its P, M and N values.
    /// </summary>
    public class GclkRateMode
    {
        public string gclkRatename { get; set; }

        public string PMNname { get; set; }
    }
}
