namespace Common.ImageQuality.Enum
{
    /// <summary>
    /// The run status of a collection, as the panels request it and the collectors keep it.
    /// The panels and the collectors name the same state differently: each state is one value.
    /// </summary>
    public enum CollectStatus
    {
        /// <summary>Not set: a collector handed on to run as another's follow-on.</summary>
        None = 0,
        NONE = None,
        Idle = None,

        /// <summary>Running, or resumed after a pause.</summary>
        Start = 1,
        START = Start,
        Continued = Start,
        GoOn = Start,
        Ongoing = Start,
        Doing = Start,
        Collecting = Start,

        Pause = 2,
        PAUSE = Pause,

        /// <summary>Not running: ready to start, stopped, or cancelled.</summary>
        Stop = 3,
        STOP = Stop,
        Stoped = Stop,
        Cancel = Stop,
        Halt = Stop,
        NoCollecting = Stop,
        Ready = Stop,
    }
}
