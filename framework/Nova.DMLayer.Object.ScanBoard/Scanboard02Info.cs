namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// What a receiving card's 02 block carries besides its registers: the chip's cbb display,
    /// power-on and bad-point data, and the DCLK drive mode.
    /// </summary>
    public class Scanboard02Info
    {
        public byte[] SendDataDisplay { get; set; }

        public byte[] SendDataPowerOn { get; set; }

        public byte[] SendDataBadPoint { get; set; }

        public int DriverDclkMode { get; set; }
    }
}
