namespace PDLayer.Bin
{
    /// <summary>
    /// A chip's data as the third-generation protocol sends it: the bytes, the receiving-card
    /// register address they are written at, and the pauses around the send.
    /// </summary>
    public class Block
    {
        public byte[] Data { get; set; }

        public uint RegisterAddr { get; set; }

        public int SleepTime { get; set; }

        public int OverTime { get; set; }

        public int AfterOverTime { get; set; }
    }
}
