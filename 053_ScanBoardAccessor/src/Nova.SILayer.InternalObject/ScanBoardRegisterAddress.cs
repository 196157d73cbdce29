namespace Nova.SILayer.InternalObject
{
    /// <summary>
    /// A receiving-card register address as its high and low 16 bits.
    /// </summary>
    public class ScanBoardRegisterAddress
    {
        public ushort HightAddress { get; set; }

        public ushort LowAddress { get; set; }
    }
}
