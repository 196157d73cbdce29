// Stand-in for LiveCharts (not served by NuGet): the global table of how a point type maps to
// chart coordinates, and the orientations a mapping applies to.
using System;
using System.Collections.Generic;
using LiveCharts.Configurations;

namespace LiveCharts
{
    public enum SeriesOrientation
    {
        Horizontal,
        Vertical,
        All
    }

    public static class Charting
    {
        private static readonly Dictionary<Type, object> Configurations = new Dictionary<Type, object>();

        /// <summary>Registers the mapping used for every series of T.</summary>
        public static void For<T>(object config, SeriesOrientation orientation = SeriesOrientation.All)
        {
            lock (Configurations)
            {
                Configurations[typeof(T)] = config;
            }
        }
    }
}
