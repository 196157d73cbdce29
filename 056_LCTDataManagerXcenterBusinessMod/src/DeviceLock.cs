/*
 * JSON shapes for the Xcenter device-lock exchange: DeviceLock is the lock request body,
 * LockResult carries the returned token and expiry, and UnLock is the release body that sends the
 * token back.
 */
using Newtonsoft.Json;

namespace LCT.DataManager.XcenterBusiness.Model
{
    /// <summary>
    /// 设备锁
    /// </summary>
    public class DeviceLock
    {
        /// <summary>
        /// Given in milliseconds; SetXcenterLock sends 300000, which is five minutes.
        /// </summary>
        [JsonProperty("timeoutMs")]
        public int TimeoutMs { get; set; }
        [JsonProperty("reason")]
        public string Reason { get; set; }
    }

    /// <summary>
    /// 锁返回值
    /// </summary>
    public class LockResult
    {
        [JsonProperty("lockToken")]
        public string LockToken { get; set; }

        [JsonProperty("expiresAt")]
        public string ExpiresAt { get; set; }
    }

    public class UnLock
    {
        [JsonProperty("lockToken")]
        public string LockToken { get; set; }
    }
}
