using System.Xml.Serialization;

namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// The low-gray (MG) algorithm settings, Resource\Config\MGAlgorithmConfig.xml: the card
    /// registers of the MG block (IPParams), the table sizes (FixedItems) and the iteration
    /// settings (UnfixedItems).
    /// </summary>
    [XmlRoot("MGAlgorithmConfig")]
    public class MGAlgorithmConfig
    {
        public MGIPParams IPParams { get; set; } = new MGIPParams();

        public MGFixedItems FixedItems { get; set; } = new MGFixedItems();

        public MGUnfixedItems UnfixedItems { get; set; } = new MGUnfixedItems();
    }

    /// <summary>The MG block's register values (SendIPParams writes them).</summary>
    public class MGIPParams
    {
        public int InCfgMGWorkMode { get; set; }
        public int InCfgLCCSegMaxVal { get; set; }
        public int InCfgLCCBitShiftStep1 { get; set; }
        public int InCfgLCCCostantValMag { get; set; }
        public int InCfgCompBase { get; set; }
        public int InCfgAPLBlendRatio { get; set; }
        public int InCfgAPLShiftBit { get; set; }
        public int InCfgMaxBlendRatio { get; set; }
        public int InCfgCurrentRGBModeEn { get; set; }
        public int InCfgCurrentCostThR { get; set; }
        public int InCfgCurrentCostThG { get; set; }
        public int InCfgCurrentCostThB { get; set; }
        public int InCfgCurrentManuGainR { get; set; }
        public int InCfgCurrentManuGainG { get; set; }
        public int InCfgCurrentManuGainB { get; set; }
        public int InCfgDefaultCurrentR { get; set; }
        public int InCfgDefaultCurrentG { get; set; }
        public int InCfgDefaultCurrentB { get; set; }
        public int InCfgForcePWMEn { get; set; }
        public int InCfgForcePWMR { get; set; }
        public int InCfgForcePWMG { get; set; }
        public int InCfgForcePWMB { get; set; }
    }

    /// <summary>The sizes of the PWM gain tables.</summary>
    public class MGFixedItems
    {
        public int Data_output_length { get; set; }
        public int LCC_PWM_Com_Gain_LUT_LayerNum { get; set; }
    }

    /// <summary>The iteration settings of the low-gray calibration.</summary>
    public class MGUnfixedItems
    {
        public int is18bitMode { get; set; }
        public int LowGrayLength { get; set; }
        public int IndexNum { get; set; }
        public int MaxTimes { get; set; }
        public int MinPWM { get; set; }
        public int Current_Control_PWMRange_Bit { get; set; }
        public double DeltaE_Eror_Max { get; set; }
        public int MaxIterateTimes { get; set; }
        public double IterateSpeed { get; set; }
        public int MaxIterateStep { get; set; }
        public int MaxCycleTimes { get; set; }
        public int BreakCycleMethod { get; set; }

        /// <summary>The gray levels the lookup table starts from, IndexNum of them.</summary>
        [XmlArrayItem("Gray")]
        public int[] GrayPose { get; set; }

        /// <summary>The PWM and PAM of each of those gray levels.</summary>
        public MGGrayPoseItem[] GrayPoseItems { get; set; }

        public MGCurrentRange CurrentRange { get; set; } = new MGCurrentRange();
    }

    public class MGGrayPoseItem
    {
        public int PWM { get; set; }
        public int PAM_R { get; set; }
        public int PAM_G { get; set; }
        public int PAM_B { get; set; }
    }

    public class MGCurrentRange
    {
        public int Min { get; set; }
        public int Max { get; set; }
    }
}
