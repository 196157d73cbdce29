namespace Nova.DMLayer.Object.XxController
{
    /// <summary>
    /// A chip's default current-gain steps per channel.
    /// </summary>
    public class DefaultGain
    {
        public int RLevel { get; set; }

        public int GLevel { get; set; }

        public int BLevel { get; set; }
    }
}
