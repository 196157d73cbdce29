namespace Nova.DMLayer.Object.CabinetPropertySet
{
    /// <summary>
    /// A cabinet's properties: its size in pixels and physically, pitch, weight, power, its function
    /// flags and its correction parameters.
    /// </summary>
    public class PropertySet
    {
        public int WidthPixel { get; set; }

        public int HeightPixel { get; set; }

        public float? WidthPhysicalSize { get; set; }

        public float? HeightPhysicalSize { get; set; }

        public double? PointSpacing { get; set; }

        public float? Weight { get; set; }

        public double? RatedPower { get; set; }

        public FunctionFlagPropertySet FunctionFlagPropertySet { get; set; } = new FunctionFlagPropertySet();

        public Nova.DMLayer.Object.CorrectParameter.CorrectParameter FourthCorrectParameter { get; set; } = new Nova.DMLayer.Object.CorrectParameter.CorrectParameter();
    }
}
