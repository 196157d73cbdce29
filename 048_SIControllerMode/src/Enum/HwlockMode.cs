using System;

namespace SI.ControllerMode.Enum
{
    /// <summary>
    /// Hardware lock operations; the names match HTTP verbs.
    /// </summary>
    public enum HwlockMode
    {
        /// <summary>
        /// 空闲 等待
        /// </summary>
        GET,
        /// <summary>
        /// 占用
        /// </summary>
        PUT,
        /// <summary>
        /// 删除
        /// </summary>
        DELETE,

        // The names callers use. The verbs stay declared first, so ToString() gives the verb.
        Get = GET,
        Lock = PUT,
        UnLock = DELETE
    }
}
