// Stand-in for the CA410 colour meter (a device). It measures the first receiving card of the
// stand-in device as a panel with fixed primaries: the picture is the self-test picture the
// image-quality commands put up (ImageQuality.ImageQualityCommand writes these registers), dimmed
// by the card's global and R/G/B brightness. The test colour shows on gamma 2.2; the hit-screen
// gray levels and the forced PWM are the driver chip's output, whose light is in proportion.
//   0x02000101           self-test mode (0: normal video, which the meter reads as black)
//   0x02000173..175      the test colour R, G, B (0..255)
//   0x020004D0           fine-gray hit-screen switch (1: the gray levels below are shown)
//   0x020004D4..DF       the hit-screen gray levels R, G, B (32-bit), of the card's maximum gray
//                        (capability bytes 93/94)
//   0x02000485           forced PWM (the low-gray MG screen, shown in any self-test mode): R, G, B
//                        at 0x486.. (18 bits of 3 bytes, full 0x3FFFF), dimmed by the brightness
//                        in whole counts; with 0x471 on, at the currents of 0x472..474 against
//                        the default currents of 0x48F..491 (stored minus 1)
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

            double global = Brightness(cap, 1, 486);
            double[] dim = Enumerable.Range(0, 3).Select(c => global * Brightness(cap, 2 + c, 483 + c)).ToArray();
            double[] level = new double[3];
            double gamma = 2.2;
            if (cap[0x485] == 1)
            {
                gamma = 1;
                for (int c = 0; c < 3; c++)
                {
                    int pwm = cap[0x486 + 3 * c] | (cap[0x487 + 3 * c] << 8) | ((cap[0x488 + 3 * c] & 3) << 16);
                    level[c] = Math.Floor(pwm * dim[c]) / 0x3FFFF * (cap[0x471] == 1 ? cap[0x472 + c] / (cap[0x48F + c] + 1.0) : 1);
                    dim[c] = 1;
                }
            }
            else if (cap[0x101] != 0)
            {
                if (cap[0x4D0] == 1)
                {
                    gamma = 1;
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

            double[] linear = level.Select(l => Math.Pow(l, gamma)).ToArray();
            byte[] adjust = _store.Read(DeviceKind.ReceivingCard, 0, 0, 0, ColorAdjust, 19);
            if (adjust != null && adjust[0] == 1)
            {
                linear = Enumerable.Range(0, 3).Select(r => Math.Max(0, Math.Min(1,
                    Enumerable.Range(0, 3).Sum(c => BitConverter.ToInt16(adjust, 1 + 2 * (r * 3 + c)) / 4096.0 * linear[c])))).ToArray();
            }

            double x = 0, y = 0, z = 0;
            for (int c = 0; c < 3; c++)
            {
                double lum = Primaries[c, 2] * linear[c] * dim[c];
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
