using System;
using System.Collections;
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


        /// <summary>
        /// Reads an irregular cabinet table (CabinetConvertHelper.GetIrRegularCabinetData's
        /// layout); false when the data is not one.
        /// </summary>
        public static bool LoadIrCabinetPropFromData(byte[] data, out IrRegularCabinetProperty cabinet)
        {
            cabinet = null;
            const int header = 8, record = 16;
            if (data == null || data.Length < header || data[0] != 'I' || data[1] != 'R')
            {
                return false;
            }
            int count = data[2] | data[3] << 8;
            if (data.Length < header + count * record)
            {
                return false;
            }
            cabinet = new IrRegularCabinetProperty();
            for (int i = 0; i < count; i++)
            {
                int at = header + i * record;
                cabinet.ModuleListInCabinet.Add(new IrRegularCabinetProperty.ModuleInIrRegularCabinet
                {
                    X = BitConverter.ToUInt16(data, at),
                    Y = BitConverter.ToUInt16(data, at + 2),
                    DataGroup = data[at + 12],
                    ModuleProperty = new LEDModuleProperty
                    {
                        Width = BitConverter.ToUInt16(data, at + 4),
                        Height = BitConverter.ToUInt16(data, at + 6),
                        ScanType = data[at + 8],
                        DriverChipType = (ChipType)BitConverter.ToUInt16(data, at + 9),
                        DecType = (DecodeType)data[at + 11],
                        DecodeTypePro = data[at + 13],
                    },
                });
            }
            return true;
        }

        /// <summary>
        /// The text of key (looked up in lower case) in a language table that
        /// MultiLanguageUtils.ReadLanguageResource filled; false when there is no table or no such key.
        /// </summary>
        public static bool GetLanguageString(string key, Hashtable langTable, out string text)
        {
            object value = langTable == null ? null : langTable[key.ToLower()];
            text = value as string ?? "";
            return value != null;
        }

        /// <summary>
        /// Output ports of a sending-card model. The tree holds no model table, so every model
        /// counts as having 16 ports (as the link-service stand-in's sending card has).
        /// </summary>
        public static int GetPortNumber(int moduleId)
        {
            return 16;
        }

        /// <summary>True for the TU models (their names begin with TU).</summary>
        public static bool IsTUDevice(NSCardType cardType)
        {
            return cardType.ToString().StartsWith("TU", StringComparison.Ordinal);
        }

        /// <summary>The sending-card model of a model ID.</summary>
        public static NSCardType ModelIdToNSCarType(int modelId)
        {
            return (NSCardType)modelId;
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

        /// <summary>The custom gamma set-up as the scan board's one byte: the grey depth (bits) in the low 5 bits.</summary>
        public static void CustomGammaInfoToByte(CustomGammaInfo info, out byte data)
        {
            data = (byte)(info.GrayBit & 0x1F);
        }

        /// <summary>The text of key in a language table (as GetLanguageString finds it), or defaultText when there is none.</summary>
        public static string GetLanguageStringDefault(string key, Hashtable langTable, string defaultText)
        {
            string text;
            return GetLanguageString(key, langTable, out text) && text.Length > 0 ? text : defaultText;
        }
    }
}
