namespace Common.Log
{
    /// <summary>
    /// One entry of the program's log: a caption, its text and its level.
    /// </summary>
    public class MsgInfo
    {
        public string Caption { get; set; }

        public string Content { get; set; }

        public ErrLevel ErrLevel { get; set; } = ErrLevel.Information;

        /// <summary>The log the entry belongs to.</summary>
        public PathEnum FileNamePath { get; set; }

        /// <summary>When the entry was made, as the caller writes it.</summary>
        public string AddTime { get; set; }
    }
}
