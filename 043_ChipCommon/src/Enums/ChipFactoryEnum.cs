/*
 * Lists the scan chip manufacturers. Each member has an explicit number from 0 through 26 with no
 * gaps, so adding a member never renumbers the existing ones. Each member's Description holds a
 * key-style string, not display text. Every key starts with Factory_ except the one for Unknown.
 */
using System.ComponentModel;

namespace ChipCommon.Enums
{
    /// <summary>
    /// 厂商
    /// 扫描芯片厂商(Fixed)
    /// </summary>
    public enum ChipFactoryEnum
    {
        /// <summary>
        /// Unknown is 0, the enum's default value, so an unset ChipFactoryEnum field or property
        /// reads as Unknown. Its Description key has a different prefix from all the others.
        /// </summary>
        [Description("Module_unknown_Str")]
        Unknown = 0,
        [Description("Factory_CHIPONE")]
        CHIPONE = 1,
        [Description("Factory_Macroblock")]
        Macroblock = 2,
        [Description("Factory_SHIXIN")]
        SHIXIN = 3,
        [Description("Factory_SM_MICRO")]
        SM_MICRO = 4,
        [Description("Factory_NOVATEK")]
        NOVATEK = 5,
        [Description("Factory_DEVELOPER")]
        DEVELOPER = 6,
        [Description("Factory_CHIP_FOUNTAIN")]
        CHIP_FOUNTAIN = 7,

        [Description("Factory_CETC")]
        CETC = 8,

        [Description("Factory_Raffar_Technology_Corp")]
        Raffar_Technology_Corp = 9,

        [Description("Factory_Sumacro_Technologies_Co")]
        Sumacro_Technologies_Co = 10,

        [Description("Factory_MY_Semi")]
        MY_Semi = 11,

        [Description("Factory_TEXAS_INSTRUMENTS")]
        TEXAS_INSTRUMENTS = 12,

        [Description("Factory_FINE_MAD")]
        FINE_MAD = 13,

        [Description("Factory_GWSEMI")]
        GWSEMI = 14,

        [Description("Factory_SiliconCore")]
        SiliconCore = 15,

        [Description("Factory_SZUCS")]
        SZUCS = 16,

        [Description("Factory_Big_Cat")]
        Big_Cat = 17,

        [Description("Factory_Technology")]
        Technology = 18,

        [Description("Factory_Double_Microelectronics_Corporation")]
        Double_Microelectronics_Corporation = 19,

        [Description("Factory_Raydium_Semiconductor_Corporation")]
        Raydium_Semiconductor_Corporation = 20,

        [Description("Factory_Originsilicon_Integrated_Circuit_Company")]
        Originsilicon_Integrated_Circuit_Company = 21,

        [Description("Factory_TBS")]
        TBS = 22,

        [Description("Factory_PURESEMI")]
        PURESEMI = 23,

        [Description("Factory_Standard")]
        Standard = 24,

        [Description("Factory_XYS")]
        XYS = 25,

        /// <summary>
        /// XYS_LT holds the highest value, 26, so the next free value for a new manufacturer is 27.
        /// </summary>
        [Description("Factory_XYS_LT")]
        XYS_LT = 26,
    }
}
