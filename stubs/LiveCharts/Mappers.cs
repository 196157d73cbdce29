// Stand-in for LiveCharts.Configurations (not served by NuGet): a mapping from a point type to
// its X and Y chart coordinates.
using System;

namespace LiveCharts.Configurations
{
    public static class Mappers
    {
        public static CartesianMapper<T> Xy<T>()
        {
            return new CartesianMapper<T>();
        }
    }

    public class CartesianMapper<T>
    {
        public Func<T, double> XFunc { get; private set; }

        public Func<T, double> YFunc { get; private set; }

        public CartesianMapper<T> X(Func<T, double> x)
        {
            XFunc = x;
            return this;
        }

        public CartesianMapper<T> Y(Func<T, double> y)
        {
            YFunc = y;
            return this;
        }
    }
}
