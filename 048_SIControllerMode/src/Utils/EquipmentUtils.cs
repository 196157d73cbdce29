using System;
using System.Linq;
using Frame.Utilities.Helper;

namespace SI.ControllerMode.Utils
{
    public class EquipmentUtils
    {
        /// <summary>
        /// Only prefixes "V"; for example "1.2.3" becomes "V1.2.3".
        /// </summary>
        public static string ControllerFirmwareVersionProcess(string firmwareVersion)
        {
            return "V" + firmwareVersion;
        }

        /// <summary>
        /// Turns colons into dots and drops one leading zero from each part; for example "01:02.10"
        /// becomes "V1.2.10".
        /// </summary>
        public static string ReceiverCardFirmwareVersionProcess(string firmwareVersion)
        {
            firmwareVersion = firmwareVersion.Replace(":", ".");
            var strs = firmwareVersion.Split('.');
            var strWithFilterZero = new string[strs.Length];
            for (int i = 0; i < strs.Length; i++)
            {
                strWithFilterZero[i] = Filter10Digits0(strs[i]);
            }

            return "V" + string.Join(".", strWithFilterZero);
        }

        /// <summary>
        /// Removes at most one leading '0', so "007" gives "07". An empty part makes arr[0] throw.
        /// </summary>
        private static string Filter10Digits0(string targetStr)
        {
            const char inputPattern10Digits0 = '0';
            var arr = targetStr.ToArray();

            if (arr[0] == inputPattern10Digits0)
            {
                arr = arr.Slice(1);
            }

            var newStr = "";

            foreach (var ch in arr)
            {
                newStr += ch.ToString();
            }

            return newStr;
        }
    }
}
