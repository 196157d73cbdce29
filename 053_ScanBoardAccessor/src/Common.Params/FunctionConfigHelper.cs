namespace Common.Params
{
    /// <summary>
    /// The program's function switches (what the host program enables).
    /// </summary>
    public static class FunctionConfigHelper
    {
        public static FunctionControlParam ControlParam { get; } = new FunctionControlParam();

        /// <summary>
        /// The switches: whether the correction transition range is sent and read with a cabinet.
        /// </summary>
        public class FunctionControlParam
        {
            public bool IsTransitionRangeEnable { get; set; }
        }
    }
}
