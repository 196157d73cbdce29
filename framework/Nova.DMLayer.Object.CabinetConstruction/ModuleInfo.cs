using System.Linq;
using Newtonsoft.Json;
using Nova.DMLayer.Common;

namespace Nova.DMLayer.Object.CabinetConstruction
{
    /// <summary>
    /// One module (LED board) of a cabinet.
    /// </summary>
    public class ModuleInfo
    {
        public ModuleScreenDriverType ScreenDriverType { get; set; }

        public int DriverChipType { get; set; }

        /// <summary>
        /// The number of colours driven in series by one chip.
        /// </summary>
        public int SerialColorNum { get; set; } = 1;

        public int TotalPointInTable { get; set; }

        /// <summary>
        /// The number of scan points in one scan group.
        /// </summary>
        public int ScanPointInGroup { get; set; }


        public string Name { get; set; }

        /// <summary>The module type's id in the module library.</summary>
        public string ModuleTypeId { get; set; }

        /// <summary>The module's place in the cabinet, in pixels.</summary>
        public int OffsetX { get; set; }

        public int OffsetY { get; set; }

        public int PixelCols { get; set; }

        public int PixelRows { get; set; }

        /// <summary>The size in pixels of the rectangle enclosing the cabinet's modules, which a
        /// module's data chain spans.</summary>
        public int PixelColsOfEnclosingRectangle { get; set; }

        public int PixelRowOfEnclosingRectangle { get; set; }

        /// <summary>The scan count (rows driven in turn by one output).</summary>
        public ModuleScanType ScanType { get; set; }

        /// <summary>The driver chip's group (variant) number, as the module board reports it.</summary>
        public byte DriverTypePro { get; set; }

        public ModuleDecodeType DecodeChipType { get; set; }

        public ModuleDataDirectionType DataDirectionType { get; set; }

        /// <summary>The module's colour order: four 2-bit codes, the data line each of its four
        /// outputs takes (the cbb block packs them into one byte, the first lowest).</summary>
        public byte[] RgbCode { get; set; }

        /// <summary>The points one driver chip drives; 0 when not given.</summary>
        public int OneChipDriverPointNum { get; set; }

        public int SerialDotsNumPerColor { get; set; } = 1;

        /// <summary>The module's data groups.</summary>
        public ModuleGroupInfo[] ModuleGroupInfoArr { get; set; } = new ModuleGroupInfo[0];

        /// <summary>The module's pixels; kept as ModulePointInfoStr when saved.</summary>
        [JsonIgnore]
        public ModulePointInfo[] ModulePointInfos { get; set; } = new ModulePointInfo[0];

        /// <summary>
        /// The module's pixels as text: "X,Y,ScanIndex,PositionIndex,DataGroupIndex" per pixel,
        /// separated by ';'.
        /// </summary>
        public string ModulePointInfoStr { get; set; }

        /// <summary>The module's own point table (run-line order).</summary>
        public int[] PointTableData { get; set; } = new int[0];

        /// <summary>The module's scan order (ABCD code).</summary>
        public uint[] ScanABCDCode { get; set; } = new uint[0];

        /// <summary>Whether the module has a virtual (fourth) colour, and its layout.</summary>
        public bool IsVirtualMode { get; set; }

        public int VirtualMode { get; set; }

        public int IndexVirtualColor { get; set; }

        /// <summary>The colour order of the virtual pixels (e.g. "RGBV").</summary>
        public string VirtualModeRGB { get; set; }

        /// <summary>Rebuilds ModulePointInfos from ModulePointInfoStr.</summary>
        public void FromModulePointInfoStr()
        {
            if (string.IsNullOrWhiteSpace(ModulePointInfoStr))
            {
                return;
            }
            ModulePointInfos = ModulePointInfoStr.Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries)
                .Select(point => point.Split(',').Select(int.Parse).ToArray())
                .Select(v => new ModulePointInfo { X = v[0], Y = v[1], ScanIndex = v[2], PositionIndex = v[3], DataGroupIndex = v[4] })
                .ToArray();
        }
    }
}
