namespace Nova.DMLayer.Object.ChipManager
{
    /// <summary>
    /// A driver chip's extended-bit (x-bit) gray settings, as the card takes them: width, mode,
    /// enable, twinkle optimisation and whether the high bits are the valid ones.
    /// </summary>
    public class ChipXBitData
    {
        public byte XbitWidth { get; set; }

        public byte XBitMode { get; set; }

        public byte XBitEn { get; set; }

        public byte XbitTwinkleOpti { get; set; }

        public byte XBitHighValidEn { get; set; }
    }
}
