namespace Common.ImageQuality.Enum
{
    /// <summary>
    /// The outcome of a collector's run; each collector names success and failure its own way,
    /// the dispatcher tests OK.
    /// </summary>
    public enum CollectStateEnum
    {
        Ready = 0,
        INIT = Ready,
        NotStart = Ready,
        Free = Ready,

        Ongoing = 1,

        OK = 2,
        Collected = OK,
        Successed = OK,
        COMPLETED = OK,
        CollectFinish = OK,
        Succeed = OK,
        Success = OK,

        Failed = 3,
        CollectError = Failed,
        ERROR = Failed,
        Error = Failed,
    }
}
