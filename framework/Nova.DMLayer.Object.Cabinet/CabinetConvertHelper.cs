using System;
using System.Collections.Generic;
using System.Linq;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object.CabinetConstruction;
using Nova.DMLayer.Object.ScanBoard;
using SyveTra.GigabitSystem.Common;

namespace Nova.DMLayer.Object.Cabinet
{
    /// <summary>
    /// Conversion of a receiving card's parameters read back from the card, and of a cabinet to
    /// and from its irregular-cabinet table. The table: "IR", the module count (16 bits), a format
    /// byte (1 the old table, 2 the new), three spare bytes, then 16 bytes per module: X, Y, width,
    /// height (16 bits each), scan count, driver chip (16 bits), decode chip, data group, decode
    /// group, two spare bytes.
    /// </summary>
    public class CabinetConvertHelper
    {
        private const int IrHeader = 8;
        private const int IrRecord = 16;
        private const int RunLineEmpty = 0x50FFFFFF;

        /// <summary>
        /// The parameter blocks read from a receiving card, and what is parsed from them.
        /// </summary>
        public class RecviverCardReadParam
        {
            /// <summary>
            /// The block at address 0x0200_0000 (the "02" block).
            /// </summary>
            public byte[] Address200Data { get; set; }

            /// <summary>The 256 bytes at 0x0200_0400.</summary>
            public byte[] Address200Offset400Data { get; set; }

            public byte[] Address0E00Data { get; set; }

            /// <summary>The irregular-cabinet OE block (0x3720, offset 1280).</summary>
            public byte[] Address3720ffset1280Data { get; set; }

            public ushort PhysicalDataGroupNum { get; set; }

            public ushort LogicalTotalDataGroupNum { get; set; }

            public ushort TotalPointInTable { get; set; }

            public ushort PointNumPerDrive { get; set; }

            public ushort ScanCount { get; set; }

            public byte[] GroupSwapInfoData { get; set; }

            public bool IsIrregular { get; set; }

            public byte ModuelCols { get; set; }

            public byte ModuelRows { get; set; }

            public ushort CabinetWidth { get; set; }

            public ushort CabinetHeight { get; set; }

            public ushort GroupNumInModule { get; set; }

            /// <summary>The card's frame-rate table version (byte 130).</summary>
            public byte AutoFreVerion { get; set; }

            public ushort DriverChipID { get; set; }

            public byte DriverTypePro { get; set; }

            public byte DecodeType { get; set; }

            public byte DecodeTypePro { get; set; }

            public DriverChipVersion DriverChipVersion { get; set; } = new DriverChipVersion();

            public ModuleCascadeDiretion ModuleCasDiretion { get; set; }

            public int DoorCount { get; set; } = 1;

            public byte[] Magnitude { get; set; }

            public bool IsLargePayLoad { get; set; }

            public ushort ChipChannelCount { get; set; }

            public ushort DExtendMode { get; set; }

            public ModuleScreenDriverType ModuleScreenDriverType { get; set; }

            public byte[] IrCabinetData { get; set; }

            public bool IsNeedReadScanBoardLineTable { get; set; }

            public byte[] SoftWareSpaceData { get; set; }

            public byte[] CabinetInfomation { get; set; }

            public byte[] ChipRegGoupsData { get; set; }

            public byte[] ModulePointTable { get; set; }

            public byte[] ModuleScanSequence { get; set; }

            /// <summary>The cabinet's run-line table (0x0400_0000).</summary>
            public byte[] ScanBDPointTable { get; set; }

            public byte[] ColorGamutData { get; set; }

            public byte[] RPreciseGrayCoefData { get; set; }

            public byte[] GPreciseGrayCoefData { get; set; }

            public byte[] BPreciseGrayCoefData { get; set; }

            public byte[] DivisionLutRAMNewData { get; set; }

            public byte[] TempCalibrationNewData { get; set; }

            public byte[] ChipAutoAdjustRefreshData { get; set; }

            public byte[] ProgramVerData { get; set; }

            public byte[] PAMLUT_R { get; set; }

            public byte[] PAMLUT_G { get; set; }

            public byte[] PAMLUT_B { get; set; }

            public byte[] PAMLUT { get; set; }

            public byte[] PWMLUT { get; set; }

            public byte[] OddPWMLUT { get; set; }

            public byte[] EvenPWMLUT { get; set; }
        }

        /// <summary>The driver chip's channel count, set before LCTIrRegularCabinetToCabinet.</summary>
        public static int ChipChannelCount { get; set; }

        /// <summary>The cabinet's irregular table in the new format.</summary>
        public static byte[] GetNewIrRegularCabinetData(CabinetConstructionInfo cabinet)
        {
            return GetIrTable(cabinet, 2);
        }

        /// <summary>The cabinet's irregular table in the old format.</summary>
        public static byte[] GetIrRegularCabinetData(CabinetConstructionInfo cabinet)
        {
            return GetIrTable(cabinet, 1);
        }

        private static byte[] GetIrTable(CabinetConstructionInfo cabinet, byte format)
        {
            ModuleInfo[] modules = cabinet?.ModuleInfos ?? new ModuleInfo[0];
            byte[] data = new byte[IrHeader + modules.Length * IrRecord];
            data[0] = (byte)'I';
            data[1] = (byte)'R';
            data[2] = (byte)modules.Length;
            data[3] = (byte)(modules.Length >> 8);
            data[4] = format;
            for (int i = 0; i < modules.Length; i++)
            {
                ModuleInfo m = modules[i];
                int at = IrHeader + i * IrRecord;
                PutWord(data, at, m.OffsetX);
                PutWord(data, at + 2, m.OffsetY);
                PutWord(data, at + 4, m.PixelCols);
                PutWord(data, at + 6, m.PixelRows);
                data[at + 8] = (byte)m.ScanType;
                PutWord(data, at + 9, m.DriverChipType);
                data[at + 11] = (byte)m.DecodeChipType;
                data[at + 12] = (byte)(m.ModuleGroupInfoArr.FirstOrDefault()?.DataGroupInCabinet ?? 0);
                data[at + 13] = cabinet.ModuleDriverTypePro;
            }
            return data;
        }

        /// <summary>
        /// The irregular form of a regular cabinet read from a card: ModuelCols x ModuelRows
        /// modules of equal size filling the cabinet, one data group per module row.
        /// </summary>
        public static IrRegularCabinetProperty LCTRegularCabinetToIrRegular(RecviverCardReadParam param)
        {
            if (param == null || param.ModuelCols == 0 || param.ModuelRows == 0)
            {
                return null;
            }
            var cabinet = new IrRegularCabinetProperty();
            int width = param.CabinetWidth / param.ModuelCols;
            int height = param.CabinetHeight / param.ModuelRows;
            for (int row = 0; row < param.ModuelRows; row++)
            {
                for (int col = 0; col < param.ModuelCols; col++)
                {
                    cabinet.ModuleListInCabinet.Add(new IrRegularCabinetProperty.ModuleInIrRegularCabinet
                    {
                        X = col * width,
                        Y = row * height,
                        DataGroup = row,
                        ModuleProperty = new LEDModuleProperty
                        {
                            Width = width,
                            Height = height,
                            ScanType = param.ScanCount,
                            DriverChipType = (ChipType)param.DriverChipID,
                            DecType = (DecodeType)param.DecodeType,
                            DecodeTypePro = param.DecodeTypePro,
                        },
                    });
                }
            }
            return cabinet;
        }

        /// <summary>Makes the cabinet's modules from an irregular cabinet; false when it holds none.</summary>
        public static bool LCTIrRegularCabinetToCabinet(IrRegularCabinetProperty irCabinet, ref CabinetConstructionInfo cabinet)
        {
            if (irCabinet == null || irCabinet.ModuleListInCabinet.Count == 0 || cabinet == null)
            {
                return false;
            }
            cabinet.ModuleInfos = irCabinet.ModuleListInCabinet.Select(m => new ModuleInfo
            {
                OffsetX = m.X,
                OffsetY = m.Y,
                PixelCols = m.ModuleProperty.Width,
                PixelRows = m.ModuleProperty.Height,
                ScanType = (ModuleScanType)m.ModuleProperty.ScanType,
                DriverChipType = (int)m.ModuleProperty.DriverChipType,
                DecodeChipType = (ModuleDecodeType)(int)m.ModuleProperty.DecType,
                ModuleGroupInfoArr = new[] { new ModuleGroupInfo { DataGroupInCabinet = m.DataGroup } },
            }).ToArray();
            cabinet.Width = cabinet.ModuleInfos.Max(m => m.OffsetX + m.PixelCols);
            cabinet.Height = cabinet.ModuleInfos.Max(m => m.OffsetY + m.PixelRows);
            foreach (ModuleInfo module in cabinet.ModuleInfos)
            {
                module.PixelColsOfEnclosingRectangle = cabinet.Width;
                module.PixelRowOfEnclosingRectangle = cabinet.Height;
            }
            cabinet.PropertySet.WidthPixel = cabinet.Width;
            cabinet.PropertySet.HeightPixel = cabinet.Height;
            cabinet.ModuleDriverTypePro = irCabinet.ModuleListInCabinet[0].ModuleProperty.DecodeTypePro;
            cabinet.SynModuleInfoToCabinetInfo();
            return true;
        }

        /// <summary>Makes the cabinet's modules from a card's irregular table (new format).</summary>
        public static void IrRegularCabinetToCabinet(byte[] irCabinetData, byte[] address200Data, ref CabinetConstructionInfo cabinet)
        {
            IrRegularCabinetProperty irCabinet;
            if (CustomTransform.LoadIrCabinetPropFromData(irCabinetData, out irCabinet))
            {
                LCTIrRegularCabinetToCabinet(irCabinet, ref cabinet);
            }
        }

        /// <summary>
        /// Takes the row (scan) layout of the irregular cabinet's modules into the cabinet's modules
        /// at the same place.
        /// </summary>
        public static void OperatePumpLinesInfo(IrRegularCabinetProperty irCabinet, CabinetConstructionInfo cabinet)
        {
            if (irCabinet == null || cabinet == null)
            {
                return;
            }
            foreach (var irModule in irCabinet.ModuleListInCabinet)
            {
                ModuleInfo module = cabinet.ModuleInfos.FirstOrDefault(m => m.OffsetX == irModule.X && m.OffsetY == irModule.Y);
                if (module != null)
                {
                    module.ScanType = (ModuleScanType)irModule.ModuleProperty.ScanType;
                }
            }
        }

        /// <summary>
        /// Rebuilds the modules' pixels from the card's run-line table (irregular cabinets in the
        /// new format): the table's pixels are indexed over the card's cabinet width.
        /// </summary>
        public static void UpdateMoudlePointTableFromScanRunLine_New(RecviverCardReadParam param, CabinetConstructionInfo cabinet)
        {
            PointsFromRunLine(param, cabinet, param.CabinetWidth);
        }

        /// <summary>
        /// Rebuilds the modules' pixels from the card's run-line table: entries (4 bytes each,
        /// scan line, then place, then data group) hold y * cabinet width + x, or the empty mark.
        /// </summary>
        public static void UpdateMoudlePointTableFromScanRunLine(RecviverCardReadParam param, CabinetConstructionInfo cabinet)
        {
            PointsFromRunLine(param, cabinet, cabinet.Width);
        }

        private static void PointsFromRunLine(RecviverCardReadParam param, CabinetConstructionInfo cabinet, int width)
        {
            byte[] table = param?.ScanBDPointTable;
            int groups = param?.LogicalTotalDataGroupNum ?? 0;
            int places = param?.PointNumPerDrive ?? 0;
            if (table == null || cabinet == null || width <= 0 || groups == 0 || places == 0)
            {
                return;
            }
            var points = cabinet.ModuleInfos.ToDictionary(m => m, m => new List<ModulePointInfo>());
            for (int i = 0; i + 4 <= table.Length; i += 4)
            {
                int value = BitConverter.ToInt32(table, i);
                if (value == RunLineEmpty)
                {
                    continue;
                }
                int entry = i / 4;
                int x = value % width, y = value / width;
                ModuleInfo module = cabinet.ModuleInfos.FirstOrDefault(m => x >= m.OffsetX && x < m.OffsetX + m.PixelCols
                    && y >= m.OffsetY && y < m.OffsetY + m.PixelRows);
                module = module ?? cabinet.ModuleInfos.FirstOrDefault();
                points[module]?.Add(new ModulePointInfo
                {
                    X = x - module.OffsetX,
                    Y = y - module.OffsetY,
                    ScanIndex = entry / (places * groups),
                    PositionIndex = entry / groups % places,
                    DataGroupIndex = entry % groups,
                });
            }
            foreach (var pair in points.Where(p => p.Value.Count > 0))
            {
                pair.Key.ModulePointInfos = pair.Value.ToArray();
            }
        }

        /// <summary>
        /// Sets each module's point count and stored pixel text from its pixels, and the card's
        /// point count where a module has none.
        /// </summary>
        public static void UpdateMoudlePointTable(RecviverCardReadParam param, CabinetConstructionInfo cabinet)
        {
            foreach (ModuleInfo module in cabinet?.ModuleInfos ?? new ModuleInfo[0])
            {
                if (module.ModulePointInfos.Length == 0)
                {
                    module.TotalPointInTable = param?.TotalPointInTable ?? 0;
                    continue;
                }
                module.TotalPointInTable = module.ModulePointInfos.Where(p => p.ScanIndex == 0 && p.DataGroupIndex == 0).Count();
                module.ModulePointInfoStr = string.Join(";", module.ModulePointInfos.Select(p =>
                    string.Join(",", p.X, p.Y, p.ScanIndex, p.PositionIndex, p.DataGroupIndex)));
            }
        }

        private static void PutWord(byte[] data, int at, int value)
        {
            data[at] = (byte)value;
            data[at + 1] = (byte)(value >> 8);
        }
    }
}
