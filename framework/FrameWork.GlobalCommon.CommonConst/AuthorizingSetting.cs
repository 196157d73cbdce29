namespace FrameWork.GlobalCommon.CommonConst
{
    /// <summary>
    /// The authorisation the program holds. Nothing in the program grants one, so these are the
    /// values of no authorisation: the link check fails and sample sending and solidifying are
    /// not enabled.
    /// </summary>
    public class AuthorizingSetting
    {
        /// <summary>
        /// The customer is subject to the authorisation check.
        /// </summary>
        public bool LinkEnable { get; } = true;

        public bool SampleCheckEnable { get; } = false;

        /// <summary>
        /// How many selected devices may be sent to; -1 means no cap.
        /// </summary>
        public int SampleCheckNum { get; } = 0;

        public bool SampleSolidifyEnable { get; } = false;

        /// <summary>
        /// How many selected devices may be solidified; -1 means no cap.
        /// </summary>
        public int SampleSolidifyNum { get; } = 0;
    }
}
