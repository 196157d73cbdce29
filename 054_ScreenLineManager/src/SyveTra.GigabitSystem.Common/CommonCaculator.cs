using System.Collections.Generic;

namespace SyveTra.GigabitSystem.Common
{
    public static class CommonCaculator
    {
        /// <summary>Whether an output port may carry a screen.</summary>
        public enum ScrNetPortValidType
        {
            Right,
            /// <summary>The port is the backup port of a redundancy pair.</summary>
            ReduSlavePort,
        }

        /// <summary>An output port may carry a screen unless it is a backup port; reduInfo is its pair then.</summary>
        public static ScrNetPortValidType CheckNetPortForScrCfg(byte senderIndex, byte portIndex,
            List<SenderRedundancyInfo> senderReduInfoList, out SenderRedundancyInfo reduInfo)
        {
            reduInfo = senderReduInfoList?.Find(r => r.SlaveSenderIndex == senderIndex && r.SlavePortIndex == portIndex);
            return reduInfo == null ? ScrNetPortValidType.Right : ScrNetPortValidType.ReduSlavePort;
        }
    }
}
