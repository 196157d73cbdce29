namespace SyveTra.GigabitSystem.Common
{
    /// <summary>Sending-card properties that set how many pixels an output port can load.</summary>
    public class SenderProperty
    {
        /// <summary>Model ID (NSCardType).</summary>
        public int ModalID { get; set; }

        /// <summary>Frames a second of the input.</summary>
        public double FieldRate { get; set; } = 60;

        public HDEnableMode HDEnable { get; set; } = HDEnableMode.NORMAL_8BIT;
    }
}
