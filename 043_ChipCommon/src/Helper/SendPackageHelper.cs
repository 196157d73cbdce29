/*
 * Packs a byte payload and a scan-board address into a PackageRequestV3. Sleep time, timeout,
 * after-timeout and board index are optional and default to 0.
 */
using ThirdGenProtocolLib;


namespace ChipCommon.Helper
{
    public class SendPackageHelper
    {
        public static PackageRequestV3 GetPackageThird(byte[] data, uint tag, int sleepTime = 0, int timeout = 0, int afterTimeOut = 0, int scanboardindex = 0)
        {
            var v3package = new PackageRequestV3()
            {
                DataThree = data,
                ScanboardAddr = tag,
                Timeout = timeout,
                SleepTime = sleepTime,
                ScanBoardIndex = scanboardindex,
                AfterTimeout = afterTimeOut,
            };
            return v3package;
        }
    }
}
