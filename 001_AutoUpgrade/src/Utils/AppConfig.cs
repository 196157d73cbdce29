/*
 * Holds process-wide static state for the upgrader: an upgrade result code and a login token.
 */
namespace AutoUpgrade.Utils
{
    using AutoUpgrade.Entities;

    /// <summary>
    /// Token has an internal setter, so only code in this assembly can assign it.
    /// </summary>
    public static class AppConfig
    {
        /// <summary>
        /// 登录命令返回的code
        /// </summary>
        public static UpgradeEnum UpgradeCode { get; set; }
        /// <summary>
        /// 登录获取的Token
        /// </summary>
        public static string Token { get; internal set; }


    }

}
