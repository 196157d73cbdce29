namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// The decode (row) chip's settings on a receiving card.
    /// </summary>
    public class DecodeParam
    {
        /// <summary>
        /// The decode chip's settings byte, as written at 0x0200018E.
        /// </summary>
        public uint CbbPublcDecodeParam { get; set; }
    }
}
