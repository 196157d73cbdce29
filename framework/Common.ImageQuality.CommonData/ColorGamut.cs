namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// A colour gamut: its name and the red, green, blue and white points.
    /// </summary>
    public class ColorGamut
    {
        public string Name { get; set; }

        public OneColorPoint RedPoint { get; set; }

        public OneColorPoint GreenPoint { get; set; }

        public OneColorPoint BluePoint { get; set; }

        public OneColorPoint WhitePoint { get; set; }

        /// <summary>A copy with copies of the points.</summary>
        public ColorGamut Clone()
        {
            return new ColorGamut
            {
                Name = Name,
                RedPoint = Copy(RedPoint),
                GreenPoint = Copy(GreenPoint),
                BluePoint = Copy(BluePoint),
                WhitePoint = Copy(WhitePoint),
            };
        }

        private static OneColorPoint Copy(OneColorPoint p)
        {
            return p == null ? null : new OneColorPoint { X = p.X, Y = p.Y, Lum = p.Lum };
        }
    }
}
