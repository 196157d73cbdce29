namespace Nova.DMLayer.Object.TemperatureCalibration
{
    /// <summary>
    /// The cabinet's temperature compensation (first generation): the compressed calibration tables,
    /// the switches and the blend parameter.
    /// </summary>
    public class TempCalibrationInfo
    {
        public byte[] Data { get; set; }

        public bool IsSwitchEnable { get; set; }

        public bool IsThermaCalEn { get; set; }

        public byte ThermaCalEn { get; set; }

        public byte ThermaCalBlendPara { get; set; }

        /// <summary>
        /// Takes the switches from the card's 02 block as the send path writes them: the enable
        /// byte at 0x1F9 (bit 0: compensation on) and the blend parameter at 0x1FA.
        /// </summary>
        public void BytesToTemperatureCalibrationInfo(byte[] data)
        {
            if (data == null || data.Length < 0x1FB)
            {
                return;
            }
            ThermaCalEn = data[0x1F9];
            IsThermaCalEn = (ThermaCalEn & 0x01) == 0x01;
            ThermaCalBlendPara = data[0x1FA];
        }
    }
}
