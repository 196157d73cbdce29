// Stand-in for the CA410 colour meter (a device). It measures the first receiving card of the
// stand-in device as a panel with fixed primaries and gamma 2.2: the picture is the self-test
// picture the image-quality commands put up (ImageQuality.ImageQualityCommand writes these
// registers), dimmed by the card's global and R/G/B brightness.
//   0x02000101           self-test mode (0: normal video, which the meter reads as black)
//   0x02000173..175      the test colour R, G, B (0..255)
//   0x020004D0           fine-gray hit-screen switch (1: the gray levels below are shown)
//   0x020004D4..DF       the hit-screen gray levels R, G, B (32-bit), of the card's maximum gray
//                        (capability bytes 93/94)
//   capability 1/486, 2/483, 3/484, 4/485: global, R, G, B brightness (12 bits, stored << 4)
//   0x0F002000           the colour correction: on (1), then the 3 × 3 matrix (16 bits, 1.0 = 4096)
//                        applied to the linear R, G, B
using System;
using System.Linq;
using ProtocalLibComomon;
using Stubs.Device;

namespace CA410
{
    public class ScreenMeter : ILingtGunable
    {
        private const uint Capability = 0x02000000;
        private const uint ColorAdjust = 0x0F002000;

        // The panel's primaries: CIE x, y and full-white luminance (cd/m²) of each channel.
        private static readonly double[,] Primaries =
        {
            { 0.690, 0.300, 240.0 },
            { 0.170, 0.730, 600.0 },
            { 0.130, 0.080, 60.0 },
        };

        private readonly DeviceStore _store;

        public ScreenMeter(DeviceStore store)
        {
            _store = store;
        }

        public bool IsConnected => true;

        public bool Read(out Tuple<double, double, double> value)
        {
            value = new Tuple<double, double, double>(0, 0, 0);
            byte[] cap = _store.Read(DeviceKind.ReceivingCard, 0, 0, 0, Capability, 0x4E0);
            if (cap == null)
                return false;

            double[] level = new double[3];
            if (cap[0x101] != 0)
            {
                if (cap[0x4D0] == 1)
                {
                    int max = cap[93] | (cap[94] << 8);
                    for (int c = 0; c < 3; c++)
                        level[c] = max == 0 ? 0 : Math.Min(1.0, BitConverter.ToInt32(cap, 0x4D4 + 4 * c) / (double)max);
                }
                else
                {
                    for (int c = 0; c < 3; c++)
                        level[c] = cap[0x173 + c] / 255.0;
                }
            }

            double[] linear = level.Select(l => Math.Pow(l, 2.2)).ToArray();
            byte[] adjust = _store.Read(DeviceKind.ReceivingCard, 0, 0, 0, ColorAdjust, 19);
            if (adjust != null && adjust[0] == 1)
            {
                linear = Enumerable.Range(0, 3).Select(r => Math.Max(0, Math.Min(1,
                    Enumerable.Range(0, 3).Sum(c => BitConverter.ToInt16(adjust, 1 + 2 * (r * 3 + c)) / 4096.0 * linear[c])))).ToArray();
            }

            double global = Brightness(cap, 1, 486);
            double x = 0, y = 0, z = 0;
            for (int c = 0; c < 3; c++)
            {
                double lum = Primaries[c, 2] * linear[c] * global * Brightness(cap, 2 + c, 483 + c);
                double px = Primaries[c, 0], py = Primaries[c, 1];
                x += lum * px / py;
                y += lum;
                z += lum * (1 - px - py) / py;
            }
            double sum = x + y + z;
            value = sum <= 0 ? new Tuple<double, double, double>(0, 0, 0) : new Tuple<double, double, double>(x / sum, y / sum, y);
            return true;
        }

        private static double Brightness(byte[] cap, int high, int low)
        {
            return (((cap[high] << 8) | cap[low]) >> 4) / 4095.0;
        }
    }
}
