using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;

namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// Conversions and checksums shared across the program.
    /// </summary>
    public static class CustomTransform
    {
        /// <summary>
        /// Checksum of count bytes from offset: their 16-bit sum plus extenal (the seed). Gives 0
        /// when the range runs past the array.
        /// </summary>
        public static ushort CaculateCRC(byte[] array, int offset, int count, ushort extenal)
        {
            if ((offset + count) > array.Length)
            {
                return 0;
            }
            ushort crc = extenal;
            for (int i = 0; i < count; i++)
            {
                crc += array[offset + i];
            }
            return crc;
        }

        /// <summary>The sending-card model of a model ID.</summary>
        public static NSCardType ModelIdToNSCarType(int modelId)
        {
            return (NSCardType)modelId;
        }

        /// <summary>
        /// Output ports of a sending-card model, as its name ends (CARD_VT4G_8: 8); 16 for a model
        /// whose name gives none.
        /// </summary>
        public static int GetPortNumber(int modelId)
        {
            switch ((NSCardType)modelId)
            {
                case NSCardType.CARD_VT4G_4:
                case NSCardType.CARD_VT4U4_4:
                case NSCardType.CARD_VT835_VT835A_4:
                    return 4;
                case NSCardType.CARD_T_COMB8:
                case NSCardType.CARD_NT_COMB8:
                case NSCardType.CARD_VT_COMB8:
                case NSCardType.CARD_MT_COMB8:
                case NSCardType.CARD_VT4G_8:
                case NSCardType.CARD_VT_4G_8_Ver2:
                case NSCardType.CARD_VT840_8:
                    return 8;
                case NSCardType.CARD_VTR5_4G_32:
                case NSCardType.CARD_VT4G_VT6S_32:
                    return 32;
                default:
                    return 16;
            }
        }

        /// <summary>True for the TU series (the model's name starts with TU).</summary>
        public static bool IsTUDevice(NSCardType type)
        {
            return type.ToString().StartsWith("TU");
        }

        /// <summary>True for the Mee asynchronous series (the model's name starts with Mee).</summary>
        public static bool IsMeeASync(NSCardType type)
        {
            return type.ToString().StartsWith("Mee");
        }

        /// <summary>True for a model that keeps its screen configuration by itself; none the program names.</summary>
        public static bool IsSaveScreenCfgToHW(NSCardType type)
        {
            return false;
        }

        /// <summary>A screen's scan boards placed in the input picture (the screen's position added).</summary>
        public static List<ScanBoardRegionInfo> GetDviScanBdList(ILEDDisplayInfo display)
        {
            Point at = display.GetScreenPosition();
            return display.GetAreaScanBdList(new Rectangle(Point.Empty, display.GetScreenSize())).ConvertAll(b => new ScanBoardRegionInfo
            {
                SenderIndex = b.SenderIndex,
                PortIndex = b.PortIndex,
                ConnectIndex = b.ConnectIndex,
                X = b.X + at.X,
                Y = b.Y + at.Y,
                Width = b.Width,
                Height = b.Height
            });
        }

        /// <summary>
        /// The area of the input picture each output port loads: the rectangle around its scan
        /// boards over all screens.
        /// </summary>
        public static void SenderPortLoadArea(List<ILEDDisplayInfo> displayList, out List<SenderPortLoadedAreaInfo> portLoadArea)
        {
            portLoadArea = displayList.SelectMany(GetDviScanBdList)
                .GroupBy(b => (b.SenderIndex, b.PortIndex))
                .Select(g => new SenderPortLoadedAreaInfo
                {
                    SenderIndex = g.Key.SenderIndex,
                    PortIndex = g.Key.PortIndex,
                    LoadedArea = Rectangle.FromLTRB(g.Min(b => b.X), g.Min(b => b.Y), g.Max(b => b.X + b.Width), g.Max(b => b.Y + b.Height))
                }).ToList();
        }

        /// <summary>With free routing a port loads only its scan boards' pixels: their sum over all screens.</summary>
        public static void SenderPortFreeRoutLoadArea(List<ILEDDisplayInfo> displayList, byte senderIndex, byte portIndex, out int load)
        {
            load = displayList.SelectMany(GetDviScanBdList)
                .Where(b => b.SenderIndex == senderIndex && b.PortIndex == portIndex)
                .Sum(b => b.Width * b.Height);
        }

        /// <summary>Waits milliseconds, in slices of step milliseconds.</summary>
        public static void Delay(int milliseconds, int step)
        {
            int slice = System.Math.Max(1, step);
            for (int waited = 0; waited < milliseconds; waited += slice)
            {
                Thread.Sleep(System.Math.Min(slice, milliseconds - waited));
            }
        }
    }
}
