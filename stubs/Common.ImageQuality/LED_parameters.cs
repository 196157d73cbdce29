// Stand-in for the parameter block of the native fine-gray speed-up library (Windows-only): the
// block the collectors fill and hand to FineGrayDLL_SpeedUp, laid out for marshalling.
using System.Runtime.InteropServices;

namespace Common.ImageQuality
{
    [StructLayout(LayoutKind.Sequential)]
    public struct LED_parameters
    {
        public int gammaMax;
        public int ngrayLevel;
        public int lowmidhigh;
        public int visualrefreshrate;
        public int fieldfrequency;
        public int steplength;
        public int lowngrayuniformity_r;
        public int lowngrayuniformity_g;
        public int lowngrayuniformity_b;
        public int standerlutsize;
        public int standerlutwhitesize;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1500)]
        public int[] standerlut;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1500)]
        public int[] standerlutwhite;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4500)]
        public double[] reddata;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4500)]
        public double[] greendata;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4500)]
        public double[] bluedata;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1021)]
        public double[] redlumtarget;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1021)]
        public double[] greenlumtarget;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1021)]
        public double[] bluelumtarget;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2048)]
        public int[] coefcalired;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2048)]
        public int[] coefcaligreen;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2048)]
        public int[] coefcaliblue;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2048)]
        public int[] coefcalired22bit;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2048)]
        public int[] coefcaligreen22bit;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2048)]
        public int[] coefcaliblue22bit;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
        public int[] CaliLUTSubSecMagBits;
    }
}
