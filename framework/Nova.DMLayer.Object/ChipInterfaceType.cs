namespace Nova.DMLayer.Object
{
    /// <summary>
    /// The kind of a chip in a receiving-card program's chip list.
    /// </summary>
    public enum ChipInterfaceType
    {
        /// <summary>
        /// A driver chip.
        /// </summary>
        GDIC = 0,

        /// <summary>
        /// A decode (row) chip.
        /// </summary>
        Decode = 1
    }
}
