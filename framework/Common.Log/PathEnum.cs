namespace Common.Log
{
    /// <summary>
    /// The log a LogHelper entry goes to.
    /// </summary>
    public enum PathEnum
    {
        Json,
        Service,

        // The logs the image-quality parts name; every PathEnum goes to the one log.
        Transfor,
        DefaultPath,
        OptitionLog,
        Base,
        Temp,
        RelativeServer,
        Collection,
        CollectPath,
        BllLogPath,
        Exception,
        UI,
        Common,
        Normal,
        ImageDebug,
        log,
        UserData,
        LogZero
    }
}
