namespace SyveTra.GigabitSystem.Common
{
    /// <summary>A redundancy pair: the backup (slave) output port that takes over a master port.</summary>
    public class SenderRedundancyInfo
    {
        public byte MasterSenderIndex { get; set; }

        public byte MasterPortIndex { get; set; }

        public byte SlaveSenderIndex { get; set; }

        public byte SlavePortIndex { get; set; }
    }
}
