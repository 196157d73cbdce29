/*
 * Tests a chromaticity point with an even-odd ray cast against the locus polygon, whose closing
 * edge from the last point back to the first is the purple line. It then picks the primary corner
 * nearest the point. Both answers come from one call and do not depend on each other.
 */
using System;
using System.Drawing;
using System.Linq;
using Common.ImageQuality.Enum;

namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// Whether a chromaticity can be a colour: inside the CIE 1931 spectral locus (closed by the
    /// purple line), and which primary's corner of the diagram it lies in.
    /// </summary>
    public class BoundaryHelper
    {
        /// <summary>
        /// The class has no fields beyond the static table, so callers can all share this one
        /// instance.
        /// </summary>
        public static BoundaryHelper Instance { get; } = new BoundaryHelper();

        // The spectral locus, 380 nm to 700 nm.
        private static readonly PointF[] Locus =
        {
            new PointF(0.1741f, 0.0050f), new PointF(0.1738f, 0.0049f), new PointF(0.1733f, 0.0048f), new PointF(0.1726f, 0.0048f),
            new PointF(0.1714f, 0.0051f), new PointF(0.1689f, 0.0069f), new PointF(0.1644f, 0.0109f), new PointF(0.1566f, 0.0177f),
            new PointF(0.1440f, 0.0297f), new PointF(0.1241f, 0.0578f), new PointF(0.0913f, 0.1327f), new PointF(0.0687f, 0.2007f),
            new PointF(0.0454f, 0.2950f), new PointF(0.0235f, 0.4127f), new PointF(0.0082f, 0.5384f), new PointF(0.0039f, 0.6548f),
            new PointF(0.0139f, 0.7502f), new PointF(0.0389f, 0.8120f), new PointF(0.0743f, 0.8338f), new PointF(0.1142f, 0.8262f),
            new PointF(0.1547f, 0.8059f), new PointF(0.1929f, 0.7816f), new PointF(0.2296f, 0.7543f), new PointF(0.2658f, 0.7243f),
            new PointF(0.3016f, 0.6923f), new PointF(0.3373f, 0.6589f), new PointF(0.3731f, 0.6245f), new PointF(0.4087f, 0.5896f),
            new PointF(0.4441f, 0.5547f), new PointF(0.4788f, 0.5202f), new PointF(0.5125f, 0.4866f), new PointF(0.5448f, 0.4544f),
            new PointF(0.5752f, 0.4242f), new PointF(0.6029f, 0.3965f), new PointF(0.6270f, 0.3725f), new PointF(0.6482f, 0.3514f),
            new PointF(0.6658f, 0.3340f), new PointF(0.6801f, 0.3197f), new PointF(0.6915f, 0.3083f), new PointF(0.7006f, 0.2993f),
            new PointF(0.7079f, 0.2920f), new PointF(0.7140f, 0.2859f), new PointF(0.7190f, 0.2809f), new PointF(0.7230f, 0.2770f),
            new PointF(0.7260f, 0.2740f), new PointF(0.7283f, 0.2717f), new PointF(0.7300f, 0.2700f), new PointF(0.7311f, 0.2689f),
            new PointF(0.7320f, 0.2680f), new PointF(0.7327f, 0.2673f), new PointF(0.7334f, 0.2666f), new PointF(0.7340f, 0.2660f),
            new PointF(0.7344f, 0.2656f), new PointF(0.7346f, 0.2654f), new PointF(0.7347f, 0.2653f),
        };

        /// <summary>
        /// isValid: whether the point lies inside the locus; color: Red, Green or Blue by the
        /// nearest corner (x large: red, y large: green, else blue).
        /// </summary>
        public void JudgePointValid(PointF point, out bool isValid, out LEDColorType color)
        {
            bool inside = false;
            // j trails i by one, so each pass tests the edge Locus[j]–Locus[i]; the first pass
            // pairs the last point with the first.
            for (int i = 0, j = Locus.Length - 1; i < Locus.Length; j = i++)
            {
                // The edge must straddle the horizontal line through the point. Because both ends
                // use a strict >, a vertex exactly at point.Y counts for only one of its edges,
                // and the Y values always differ, so the division is never by zero.
                if ((Locus[i].Y > point.Y) != (Locus[j].Y > point.Y)
                    && point.X < (Locus[j].X - Locus[i].X) * (point.Y - Locus[i].Y) / (Locus[j].Y - Locus[i].Y) + Locus[i].X)
                {
                    // Every edge crossed to the right of the point flips the state. A point such
                    // as (0.9, 0.3) lies right of every crossing, so it stays outside.
                    inside = !inside;
                }
            }
            isValid = inside;
            var corners = new[] { Tuple.Create(LEDColorType.Red, 0.7347, 0.2653), Tuple.Create(LEDColorType.Green, 0.0743, 0.8338), Tuple.Create(LEDColorType.Blue, 0.1741, 0.0050) };
            // The corners are the first, last and one middle point of Locus. Squared distance
            // picks the nearest; OrderBy is stable, so on a tie Red wins, then Green. For (0.6,
            // 0.35), Red's distance is ≈0.025, far below the others. A colour is set even when
            // isValid is false.
            color = corners.OrderBy(c => Math.Pow(c.Item2 - point.X, 2) + Math.Pow(c.Item3 - point.Y, 2)).First().Item1;
        }
    }
}
