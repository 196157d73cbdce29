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
    }
}
