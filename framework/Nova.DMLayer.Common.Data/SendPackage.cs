using PDLayer.Bin;

namespace Nova.DMLayer.Common.Data
{
    /// <summary>
    /// Builds the packages a chip hands to the sender.
    /// </summary>
    public static class SendPackage
    {
        /// <summary>
        /// The bytes to write at a receiving-card register address (third-generation protocol).
        /// </summary>
        public static Block GetBlock(byte[] data, uint registerAddr, int sleepTime = 0, int overTime = 0, int afterOverTime = 0)
        {
            return new Block { Data = data, RegisterAddr = registerAddr, SleepTime = sleepTime, OverTime = overTime, AfterOverTime = afterOverTime };
        }
    }
}
