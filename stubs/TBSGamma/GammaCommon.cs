// Stand-in for the 18-bit (V2) gamma library of the TBS chips, which is not in the tree: it
// computes the five 24-bit tables the high-bit-depth gamma send takes as a plain 2.2 power-law
// curve over 256 gray levels.
using System;
using System.Collections.Generic;

namespace TBSGamma
{
    public class GammaCommon
    {
        private const int Levels = 256;
        private const int Tables = 5;
        private const double Exponent = 2.2;
        private const int Full = (1 << 24) - 1;

        public static GammaCommon Instance { get; } = new GammaCommon();

        /// <summary>
        /// The tables (each under the key true): the curve, with the first grayNumber levels above
        /// black raised to at least grayCoefficient of the first level's step.
        /// </summary>
        public Dictionary<GammaSource, List<Dictionary<bool, int[]>>> GetGammaTable(double grayCoefficient, int grayNumber)
        {
            int[] table = new int[Levels];
            double firstStep = Full * Math.Pow(1.0 / (Levels - 1), Exponent);
            for (int i = 0; i < Levels; i++)
            {
                double value = Full * Math.Pow(i / (double)(Levels - 1), Exponent);
                if (i > 0 && i <= grayNumber)
                {
                    value = Math.Max(value, grayCoefficient * firstStep);
                }
                table[i] = (int)Math.Round(value);
            }
            var tables = new List<Dictionary<bool, int[]>>();
            for (int t = 0; t < Tables; t++)
            {
                tables.Add(new Dictionary<bool, int[]> { { true, (int[])table.Clone() } });
            }
            return new Dictionary<GammaSource, List<Dictionary<bool, int[]>>> { { GammaSource.FILE, tables } };
        }
    }
}
