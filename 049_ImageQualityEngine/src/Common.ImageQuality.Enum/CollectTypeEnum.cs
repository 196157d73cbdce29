namespace Common.ImageQuality.Enum
{
    /// <summary>
    /// The calibration items. The panels tick and dispatch them under one name, the collectors
    /// report themselves under another and the speed-up list under a third: each item is one
    /// value. The numbers are the collectors' run order (ICollectable.Index).
    /// </summary>
    public enum CollectTypeEnum
    {
        /// <summary>精细灰度 (GrayCollect)</summary>
        GrayLevel = 1,
        Gamma = GrayLevel,
        Color = GrayLevel,

        /// <summary>低灰 MG (MGCollect)</summary>
        LowGrayMG = 2,
        MGCollect = LowGrayMG,
        MG = LowGrayMG,

        /// <summary>色域 (ColorGamutCollect)</summary>
        ColourGamut = 3,
        ColorGamut = ColourGamut,
        SingleDevice = ColourGamut,

        /// <summary>亮度 (BrightnessCollect)</summary>
        Brightness = 4,
        BrightnessUniformity = Brightness,
        Single = Brightness,

        /// <summary>白色温复写 (ColorTempOverwriteCollection)</summary>
        ColorTemperatureOverwrite = 5,
        ColorTempretureOverWrite = ColorTemperatureOverwrite,
        RGBWhite = ColorTemperatureOverwrite,

        /// <summary>色温 (ColorTempretureCollect)</summary>
        ColorTemperature = 6,
        ColourTemperature = ColorTemperature,
        COLORTEMPTURE = ColorTemperature,
        WhiteGray = ColorTemperature,
    }
}
