namespace Nova.Correct.Application
{
    /// <summary>A cabinet (or screen) of a correction database and its size in LEDs.</summary>
    public class CainetCorrectInfo
    {
        public string CabinetName { get; set; }

        public int Cols { get; set; }

        public int Rows { get; set; }
    }
}
