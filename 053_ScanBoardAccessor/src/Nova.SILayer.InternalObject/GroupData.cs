namespace Nova.SILayer.InternalObject
{
    /// <summary>
    /// A block of receiving-card parameters and the address it is written at (high and low 16 bits).
    /// </summary>
    public class GroupData
    {
        public ushort AddrHigh { get; set; }

        public ushort AddrLow { get; set; }

        public byte[] Data { get; set; }
    }
}
