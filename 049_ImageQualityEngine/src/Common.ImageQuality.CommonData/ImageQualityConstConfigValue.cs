namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// Timings (milliseconds) and settings of the image-quality collection: the waits after a
    /// command, after a picture is put up and between items, and the speed-up algorithms'
    /// settings.
    /// </summary>
    public class ImageQualityConstConfigValue
    {
        public static ImageQualityConstConfigValue Instance { get; } = new ImageQualityConstConfigValue();

        /// <summary>Wait after a command to the cards.</summary>
        public int InstructThreadTime { get; set; } = 100;

        /// <summary>Wait before the meter reads a new picture.</summary>
        public int LightGunThreadTime { get; set; } = 300;

        public int BrightCollectThreadTime { get; set; } = 500;

        public int ColorGamutCollectThreadTime { get; set; } = 300;

        public int GrayCollectThreadTime { get; set; } = 100;

        /// <summary>Wait after the frame rate is switched.</summary>
        public int SwitchFrameThreadTime { get; set; } = 1000;

        /// <summary>Wait between two collection items.</summary>
        public int SwitchItemCollectTime { get; set; } = 500;

        /// <summary>Whether the gray collection uses the speed-up algorithm.</summary>
        public bool IsSpeedUp { get; set; }

        /// <summary>Gray step of the speed-up collection; negative: 2^(gray depth - 8).</summary>
        public int Gray_StepLength { get; set; } = -1;

        public double Gray_JudgeRGB { get; set; } = 0.02;

        public int Gray_Low_NGrayCollectNum { get; set; } = 16;

        public int Tempreture_PreTrainTimes { get; set; } = 1;

        public int Tempreture_All_Times { get; set; } = 2;

        public int Tempreture_PreTrainWhiteStartIndex { get; set; } = 0;

        public int Tempreture_FirstCollectBot { get; set; } = 0;

        public int Tempreture_FirstCollectTop { get; set; } = 1020;

        public int Tempreture_WhiteLowGrayPassTime { get; set; } = 1;

        public int Tempreture_WhiteLowGray_nGray { get; set; } = 16;

        public double Tempreture_JudgeX { get; set; } = 0.003;

        public double Tempreture_JudgeY { get; set; } = 0.003;

        public double Tempreture_JudgeZ { get; set; } = 0.01;
    }
}
