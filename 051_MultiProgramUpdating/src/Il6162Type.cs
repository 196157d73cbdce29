namespace SyveTra.GigabitSystem.ProtocolEnum
{
    /// <summary>
    /// Kind of chip in a package's chip list (ChipSupportsItem.ChipType): 1 decode IC, 2 driver IC.
    /// </summary>
    public enum Il6162Type
    {
        Decode = 1,
        Drive = 2,
    }
}
