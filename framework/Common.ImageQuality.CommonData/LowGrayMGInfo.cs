namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// Low-gray (MG) calibration result: the PWM tables (odd and even lines) and the PAM tables
    /// written to the receiving cards.
    /// </summary>
    public class LowGrayMGInfo
    {
        public byte[] OddPWMLUT { get; set; }

        public byte[] EvenPWMLUT { get; set; }

        public byte[] PWMLUT { get; set; }

        public byte[] PAMLUT { get; set; }

        public byte[] PAMLUT_R { get; set; }

        public byte[] PAMLUT_G { get; set; }

        public byte[] PAMLUT_B { get; set; }
    }
}
