namespace Common.Log
{
    /// <summary>
    /// The log a LogHelper entry goes to.
    /// </summary>
    public enum PathEnum
    {
        Json,
        Service
    }
}
