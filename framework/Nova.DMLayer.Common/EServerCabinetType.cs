namespace Nova.DMLayer.Common
{
    /// <summary>
    /// The cabinet type a receiving card's software space records (byte 8): regular, or an irregular
    /// cabinet in the new table format.
    /// </summary>
    public enum EServerCabinetType
    {
        Regular = 0,
        IrRegularNew = 5,
    }
}
