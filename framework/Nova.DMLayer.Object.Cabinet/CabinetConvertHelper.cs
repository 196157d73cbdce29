namespace Nova.DMLayer.Object.Cabinet
{
    /// <summary>
    /// Conversion of a receiving card's parameters read back from the card.
    /// </summary>
    public class CabinetConvertHelper
    {
        /// <summary>
        /// The parameter blocks read from a receiving card.
        /// </summary>
        public class RecviverCardReadParam
        {
            /// <summary>
            /// The block at address 0x0200_0000 (the "02" block).
            /// </summary>
            public byte[] Address200Data { get; set; }
        }
    }
}
