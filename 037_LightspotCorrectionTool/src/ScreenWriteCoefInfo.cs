namespace SyveTra.GigabitSystem.Common
{
    /// <summary>The coefficients to write to one screen of a link.</summary>
    public class ScreenWriteCoefInfo
    {
        public string CommPort { get; set; }

        public int ScreenIndex { get; set; }

        public WriteCoefInfo WriteCoefInfo { get; set; }
    }
}
