namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// A measured chart point: Dou1 is its X, Dou2 its Y (as mapped for the charts).
    /// </summary>
    public class MeauureModel
    {
        public double Dou1 { get; set; }

        public double Dou2 { get; set; }
    }
}
