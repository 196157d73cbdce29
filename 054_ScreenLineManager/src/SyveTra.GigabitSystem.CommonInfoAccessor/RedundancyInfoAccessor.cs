using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SendCardManager;
using SyveTra.GigabitSystem.Common;
using SyveTra.Message.Client;

namespace SyveTra.GigabitSystem.CommonInfoAccessor
{
    /// <summary>Stores the redundancy pairs on the sending cards, for reading back later (ReduManager).</summary>
    public class RedundancyInfoAccessor
    {
        private readonly ILCTServerBaseProxy _serverProxy;
        private readonly string _portName;

        public RedundancyInfoAccessor(ILCTServerBaseProxy serverProxy, NSCardType hwCardType, string portName)
        {
            _serverProxy = serverProxy;
            _portName = portName;
        }

        /// <summary>Stores them on every sending card, then reports to callBack on another thread.</summary>
        public void SaveReduInfoToHW(List<SenderRedundancyInfo> senderReduInfoList, EventHandler<CommonInfoCompeleteArgs> callBack)
        {
            Task.Run(() =>
            {
                bool written = SenderAccess.Write(_serverProxy, _portName, SystemAddress.SENDER_BROADCAST_ADDRESS,
                    SenderAccess.ReduInfo, SenderAccess.ReduBytes(senderReduInfoList));
                callBack(this, new CommonInfoCompeleteArgs(written ? CommonInfoCompeleteResult.OK : CommonInfoCompeleteResult.Fail));
            });
        }
    }
}
