namespace Common.Log
{
    /// <summary>
    /// One log entry: a caption, its text and its level.
    /// </summary>
    public class MsgInfo
    {
        public string Caption { get; set; }

        public string Content { get; set; }

        public ErrLevel ErrLevel { get; set; } = ErrLevel.Information;
    }
}
