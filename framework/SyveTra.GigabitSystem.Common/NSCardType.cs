namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// Sending-card models, by their model ID (EquipmentInfo.ModuleID). A model the program does
    /// not name is used as its number. The model names end in their count of output ports.
    /// </summary>
    public enum NSCardType
    {
        NV3 = 0,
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
        SC5000H,
        MRV430,
        MRV420,
        CARD_VT4G_8 = 4370,
        CARD_VT840_8 = 8453,
        CARD_VT_4G_8_Ver2 = 8477,
    }
}
