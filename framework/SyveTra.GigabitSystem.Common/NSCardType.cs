namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// Sending-card (controller) models. The model ids the hardware reports are not in the tree;
    /// the named models take the values below and other ids stay unnamed numbers.
    /// </summary>
    public enum NSCardType
    {
        Nova_MSD300,
        NV3,
        NS_A4,
        NS_SCR16,
        NS_SCX32,
        SD_RV901PH,
        SD_RV902,
        SD_RV902S2H8,
        SD_RV907,
        SC5000H,
        MRV420,
        MRV430,
        CARD_T_COMB8,
        CARD_NT_COMB8,
        CARD_VT_COMB8,
        CARD_MT_COMB8,
        CARD_VT4G_4,
        CARD_VT4U4_4,
        CARD_VTR5_4G_32,
        CARD_VTR5_Sync_4G_32_12,
        CARD_VT835_VT835A_4,
        CARD_VT4G_VT6S_32,
        // The ids 054's load check gives these models (ScreenVerifiy.MaxLoadHandle).
        CARD_VT4G_8 = 4370,
        CARD_VT840_8 = 8453,
        CARD_VT_4G_8_Ver2 = 8477,
    }
}
