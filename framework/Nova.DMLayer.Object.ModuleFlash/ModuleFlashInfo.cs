namespace Nova.DMLayer.Object.ModuleFlash
{
    /// <summary>
    /// The flash memories on a cabinet's modules: the topology marker (valid when L is 2 and H is 5),
    /// the flash grid and one record per flash.
    /// </summary>
    public class ModuleFlashInfo
    {
        public int TopOInfoValidL { get; set; }

        public int TopOInfoValidH { get; set; }

        public byte FlashRows { get; set; }

        public byte FlashCols { get; set; }

        public FlashMessageInfo[] FlashMessages { get; set; }

        /// <summary>
        /// Reads the topology block back as the send path writes it: a 16-byte header (marker L,
        /// H, rows, columns), then, when the marker is valid, one 16-byte record per flash.
        /// </summary>
        public void BytesToLightPlankFlashTopology(byte[] data)
        {
            if (data == null || data.Length < 16)
            {
                return;
            }
            TopOInfoValidL = data[0];
            TopOInfoValidH = data[1];
            FlashRows = data[2];
            FlashCols = data[3];
            if (TopOInfoValidL != 2 || TopOInfoValidH != 5)
            {
                FlashMessages = new FlashMessageInfo[0];
                return;
            }
            int count = System.Math.Min(FlashRows * FlashCols, data.Length / 16 - 1);
            FlashMessages = new FlashMessageInfo[count];
            for (int i = 0; i < count; i++)
            {
                int at = 16 * (i + 1);
                FlashMessages[i] = new FlashMessageInfo
                {
                    FlashExist = data[at] == 5,
                    BusIndex = data[at + 2],
                    TotalFlashInBus = data[at + 3],
                    NumOnThisBus = data[at + 4],
                    FlashX = data[at + 5] | data[at + 6] << 8,
                    FlashY = data[at + 7] | data[at + 8] << 8,
                    Width = data[at + 9] | data[at + 10] << 8,
                    Height = data[at + 11] | data[at + 12] << 8,
                };
            }
        }
    }
}
