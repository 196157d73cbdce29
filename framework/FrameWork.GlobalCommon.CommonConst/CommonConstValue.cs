using Singleton;

namespace FrameWork.GlobalCommon.CommonConst
{
    /// <summary>
    /// Values shared across the program.
    /// </summary>
    public class CommonConstValue : NormalSingleton<CommonConstValue>
    {
        /// <summary>
        /// The sample-check and solidify authorisation the program holds.
        /// </summary>
        public AuthorizingSetting Authorizing { get; } = new AuthorizingSetting();
    }
}
