// Stand-in for InteractiveDataDisplay.WPF.LineGraph (the chart library is not served): keeps the
// points it is given as a polyline, with no scaling to the chart's plot area.
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace InteractiveDataDisplay.WPF
{
    public class LineGraph : Shape
    {
        private Geometry _geometry = Geometry.Empty;

        public PointCollection Points { get; private set; } = new PointCollection();

        public void Plot(IEnumerable x, IEnumerable y)
        {
            var xs = x.Cast<object>().Select(System.Convert.ToDouble);
            var ys = y.Cast<object>().Select(System.Convert.ToDouble);
            Points = new PointCollection(xs.Zip(ys, (a, b) => new Point(a, b)));
            var figure = new PathFigure { StartPoint = Points.FirstOrDefault() };
            figure.Segments.Add(new PolyLineSegment(Points.Skip(1), true));
            _geometry = new PathGeometry(new[] { figure });
            InvalidateVisual();
        }

        protected override Geometry DefiningGeometry => _geometry;
    }
}
