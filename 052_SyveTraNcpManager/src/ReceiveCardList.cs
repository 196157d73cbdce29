namespace SyveTra.GigabitSystem.Common
{
    /// <summary>The program versions one receiving card reported ("V" and the version).</summary>
    public class ReceiveCardList
    {
        public string FpgaVersion { get; set; }

        public string McuVersion { get; set; }
    }
}
