namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// One module type of an irregular cabinet: size, scan count, driver and decode chip.
    /// </summary>
    public class LEDModuleProperty
    {
        public int Width { get; set; }

        public int Height { get; set; }

        public int ScanType { get; set; }

        public ChipType DriverChipType { get; set; }

        public DecodeType DecType { get; set; }

        public byte DecodeTypePro { get; set; }
    }
}
