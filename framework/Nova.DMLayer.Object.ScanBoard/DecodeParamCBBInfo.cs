namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// The row-decode timing of a receiving card.
    /// </summary>
    public class DecodeParamCBBInfo
    {
        public uint BlankTime { get; set; }

        public float BlankTimeSend { get; set; }

        /// <summary>
        /// The blanking start time sent in the cbb block (ns; the chip divides it by 8 DCLK cycles).
        /// </summary>
        public float BalnkStartTimecbbSend { get; set; }

        public int RowChangPointEndLabCbb { get; set; }

        public int RowCtrlEnd { get; set; }

        /// <summary>
        /// Which decode chip the timing is for (0 to 0xFFFF): each chip decodes differently.
        /// </summary>
        public ushort TimingConfigMode { get; set; }

        /// <summary>
        /// The decode chip's RAM table: its setting table (C), then the scan-switch table (A) at
        /// ScanSwitchBaseAddr and the first-scan-switch table (B) at FirstScanSwitchBaseAddr,
        /// one byte an entry.
        /// </summary>
        public char[] DecodeRamTableC { get; set; }

        public char[] DecodeRamTableA { get; set; }

        public char[] DecodeRamTableB { get; set; }

        public uint ScanSwitchBaseAddr { get; set; }

        public uint FirstScanSwitchBaseAddr { get; set; }
    }
}
