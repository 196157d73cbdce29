namespace SyveTra.GigabitSystem.CloudServerManager
{
    /// <summary>
    /// Progress of a download of several files: the file now loading and its number (from 1) of all.
    /// </summary>
    public class DownloadRcfgxProcessStatus
    {
        public string NowName { get; set; }

        public int NowNum { get; set; }

        public int ALLNum { get; set; }
    }
}
