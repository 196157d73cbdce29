namespace Nova.DMLayer.Object
{
    /// <summary>
    /// A function of a receiving-card program: the flag bit (Byte is its address in hex, Bit the
    /// bit) and whether it is on.
    /// </summary>
    public class Function
    {
        public string Byte { get; set; }

        public int Bit { get; set; }

        public bool Enable { get; set; }
    }
}
