namespace SyveTra.GigabitSystem.UI
{
    /// <summary>One file of a program package, as the update shows it.</summary>
    public class HWFileInfo
    {
        public string FileName { get; set; }

        public string FileLabel { get; set; }

        public string Version { get; set; }
    }
}
