namespace Nova.DMLayer.Object.CabinetConstruction
{
    /// <summary>
    /// One pixel of a module: its place (X, Y), its scan line, its place on the data group and
    /// the data group it belongs to.
    /// </summary>
    public class ModulePointInfo
    {
        public int X { get; set; }

        public int Y { get; set; }

        public int ScanIndex { get; set; }

        public int PositionIndex { get; set; }

        public int DataGroupIndex { get; set; }
    }
}
