using System.ComponentModel;

namespace Common.Public.Enums
{
    /// <summary>
    /// The frame-rate (field-frequency) version a chip plug-in is made for. The loader asks for the
    /// five versions Frequent_5120 (V1.0), V2 (V2.0), Frequent_3580 (V2.1), Frequent_7680 (V3.0) and
    /// JumpLine (V3.1); a plug-in's [ChipPlugin] VsFreqVersion must be one of them, under its own
    /// name if it has one (the aliases below), and agree with its VsFreqVersion float.
    /// </summary>
    public enum FreVerionEnum
    {
        /// <summary>
        /// No version chosen: the loader takes any plug-in type.
        /// </summary>
        [Description("NotActive")]
        NotActive = 0,

        [Description("V1.0")]
        Frequent_5120 = 1,

        [Description("V2.0")]
        V2 = 2,

        [Description("V2.1")]
        Frequent_3580 = 3,

        [Description("V3.0")]
        Frequent_7680 = 4,

        [Description("V3.1")]
        JumpLine = 5,

        /// <summary>
        /// Wildcard of the parallel data-group extension loader: any plug-in type.
        /// </summary>
        [Description("MAX")]
        MAX = 255,

        // Later frame-rate versions of the receiving cards and chips, which the loader does not
        // offer.
        [Description("V4.0")]
        V4_0 = 6,

        [Description("V3.3")]
        V3_3 = 7,

        [Description("V5.2")]
        V5_2 = 8,

        [Description("V4.1/V5.2")]
        V4_0_V5_1 = 9,

        // Chip versions the register pages test for: chips with SRAM current gains per module, and
        // chips that take a frame-change packet after new registers.
        ICNSRAM = 10,

        FramChange = 11,

        // Chips whose presets keep their gain sync and current gains in step (ICND3069_ND's
        // register page copies them to the linked presets' pages for it).
        CouplingFreq = 12,

        // The name CFD455C_ND's register page gives the frame-change chips.
        GSLSR = FramChange,

        // The name MBI5253NewB_ND's register page gives the frame-change chips.
        V230_Fram_Vsync = FramChange,

        // The same versions under the names the loader and the plug-ins give them.
        VS1 = Frequent_5120,
        Old = Frequent_5120,
        V3 = Frequent_7680,

        Version1 = Frequent_5120,
        FieldFreV3 = V2,
        R2_1 = V2,
        CP_NZSY2 = V2,
        VsFrequency3 = V2,
        Version2_1 = V2,
        NEW_2_1 = V2,
        Vs_2_0 = V2,
        FrequencyVersion2_0 = V2,
        VS2021V2 = V2,
        Fre2_1 = V2,
        HadCompress = V2,
        FreVerionNewGray2_2 = V2,
        HighFlash = V2,
        Ver_2_1 = V2,
        ModeSwitch = V2,
        FVersion30 = Frequent_7680,
        ProMode = JumpLine,
        FreVerionEnum_3_1 = JumpLine,
        新场频3_1 = JumpLine,
        Frequancy20 = JumpLine,
        Version_3 = Frequent_7680,
        Version_4 = V4_0,
        V4 = V4_0,

        // The version a receiving card reports (byte 130 of its 02 block: 1, 3, 5, 6, else).
        HUB640READBack1_39FrameFreVersion = V2,
        HUB640READBack_38FrameFreVersion = Frequent_7680,
        HUB320ORHUB640K21CKAFreVersion = Frequent_3580,
        S21M_320FreVersion = JumpLine,
        D0NormalFreVerion = Frequent_5120,
    }
}
