/*
 * Holds a shared instance and two read-only lookup tables of PMNRStruct entries, each entry fixing
 * M, N, DIV and P for one R value.
 */
using System.Windows;
using Nova.SILayer.HardwareWrapper;
using Nova.DMLayer.Common;
using Nova.PDLayer.Plugins.ChipCommon;

namespace Chip_MBS7252_Pro.CommonClass
{
    public class CommonFunc
    {
        /// <summary>
        /// Created once when the type is first used, then shared by every caller.
        /// </summary>
        public static readonly CommonFunc Instance = new CommonFunc();
        /// <summary>
        /// Covers R 8 to 12 with N=4, DIV=2 and P=1 fixed; M equals 8 times R, so R=10 gives M=80.
        /// </summary>
        public static readonly PMNRStruct[] PMNRStruct4to8Data = new PMNRStruct[] { new PMNRStruct() { R = 8, M = 64, N = 4, DIV = 2, P = 1 }, new PMNRStruct() { R = 9, M = 72, N = 4, DIV = 2, P = 1 }, new PMNRStruct() { R = 10, M = 80, N = 4, DIV = 2, P = 1 }, new PMNRStruct() { R = 11, M = 88, N = 4, DIV = 2, P = 1 }, new PMNRStruct() { R = 12, M = 96, N = 4, DIV = 2, P = 1 } };
        /// <summary>
        /// Covers R 1 to 6 with N=8 and P=1; M divided by DIV equals 8 times R, so R=3 gives
        /// 72/3=24.
        /// </summary>
        public static readonly PMNRStruct[] PMNRStruct8to12Data = new PMNRStruct[] { new PMNRStruct() { R = 1, M = 64, N = 8, DIV = 8, P = 1 }, new PMNRStruct() { R = 2, M = 64, N = 8, DIV = 4, P = 1 }, new PMNRStruct() { R = 3, M = 72, N = 8, DIV = 3, P = 1 }, new PMNRStruct() { R = 4, M = 64, N = 8, DIV = 2, P = 1 }, new PMNRStruct() { R = 5, M = 80, N = 8, DIV = 2, P = 1 }, new PMNRStruct() { R = 6, M = 96, N = 8, DIV = 2, P = 1 } };
    }
}
