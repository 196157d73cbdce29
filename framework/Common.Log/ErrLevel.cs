namespace Common.Log
{
    /// <summary>
    /// The level of a log entry.
    /// </summary>
    public enum ErrLevel
    {
        Information,
        Peak,
        Warning,
        Error,
        /// <summary>Diagnostic detail.</summary>
        Debug,
        /// <summary>A failure the program cannot go on from.</summary>
        Fatal,

        // The same levels under the names callers give them.
        Info = Information,
        NORMAL = Information,
        Warn = Warning,
        ERROR = Error,
        FAULT = Error,
        DEBUG = Debug,
        DEBUG3RD = Debug,
        TEST3rd = Debug,
        FATAL_ERROR = Fatal,
        Exception = Error,
        High = Error,
        FATAL = Fatal,
        FatalError = Fatal,
        Err = Error,
        warning = Warning,
        WARN = Warning,
        Log_Info = Information,
        录入数据异常 = Error,
        DebugInfo = Debug,
        Normal = Information,
        SystemError = Error,
        critical = Fatal,
        NormalErr = Error,
        Low = Warning,
        Established = Error,
        Serious = Error,
        Critical = Fatal,
        ErrFile = Error,
        errcomunication = Error,
    }
}
