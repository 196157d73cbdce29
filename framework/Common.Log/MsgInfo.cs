namespace Common.Log
{
    /// <summary>
    /// One entry of the program's log.
    /// </summary>
    public class MsgInfo
    {
        public string Content { get; set; }
    }
}
