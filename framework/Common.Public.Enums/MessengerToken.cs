namespace Common.Public.Enums
{
    /// <summary>
    /// The tokens under which the chip pages send their messages (GalaSoft.MvvmLight Messenger):
    /// a listener registers for the token of the change it follows.
    /// </summary>
    public enum MessengerToken
    {
        Default = 0,

        /// <summary>The DCLK clock (the frequency the page counts from) changed.</summary>
        FrequencyChange,
        DCLK_Change = FrequencyChange,

        /// <summary>The name ICND3065_ND gives the DCLK clock change (and with it the DCLK phase list) it announces.</summary>
        KU_2021_80_SYNC_CBB = FrequencyChange,

        /// <summary>A capability value changed that the frame rates are recounted from (DCLK clock, efficiency).</summary>
        CapDataRecountFrequencyUpdate = 19,

        /// <summary>A capability value changed that the data start follows (DCLK phase and duty).</summary>
        CapDataDataStartUpdate = 20,

        /// <summary>A preset's registers changed: the receiving cards' parameters at its frame rate (float) are to be updated.</summary>
        UpdateScanboardParam,

        /// <summary>The name ICND2153U gives the DCLK change (clock or edge mode) it tells the main page and window of.</summary>
        MainAndWindow = FrequencyChange,

        /// <summary>The names SM16519S gives the DCLK edge-mode change and the efficiency change it announces.</summary>
        DrivedDclkMode = FrequencyChange,
        BrightnessEfficiency = CapDataRecountFrequencyUpdate,

        /// <summary>The name ICND3069_ND gives the DCLK clock change (and with it its PLL list and the DCLK phase list) it announces.</summary>
        IcndGclkChanged = FrequencyChange,
    }
}
