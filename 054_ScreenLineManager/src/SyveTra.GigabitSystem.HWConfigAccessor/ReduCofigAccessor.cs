/*
 * Builds the redundancy configuration block and broadcasts it to the ReduConfig area of all
 * sending cards. The block is one mode byte followed by the pair bytes from
 * SenderAccess.ReduBytes. The isSync flag, fixed at construction, decides whether the write and
 * the callback run on the caller's thread or on a pool thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SendCardManager;
using SyveTra.GigabitSystem.Common;
using SyveTra.Message.Client;

namespace SyveTra.GigabitSystem.HWConfigAccessor
{
    /// <summary>Sets the redundancy pairs the sending cards work with.</summary>
    public class ReduCofigAccessor
    {
        private readonly ILCTServerBaseProxy _serverProxy;
        private readonly string _portName;
        private readonly bool _isFreeRouting;
        private readonly bool _isSync;

        /// <param name="isFreeRouting">smart redundancy (true) or flexible (false)</param>
        /// <param name="isSync">the result is reported before SendReduInfo returns</param>
        public ReduCofigAccessor(ILCTServerBaseProxy serverProxy, string portName, bool isFreeRouting, bool isSync)
        {
            _serverProxy = serverProxy;
            _portName = portName;
            _isFreeRouting = isFreeRouting;
            _isSync = isSync;
        }

        public void SendReduInfo(List<SenderRedundancyInfo> senderReduInfoList, Action<WriteConfigRes> callBack)
        {
            Action send = () =>
            {
                // The mode byte comes first: 1 for smart redundancy, 0 for flexible. For example,
                // smart redundancy with pairs P sends [1, ReduBytes(P)...].
                byte[] data = new[] { (byte)(_isFreeRouting ? 1 : 0) }.Concat(SenderAccess.ReduBytes(senderReduInfoList)).ToArray();
                bool written = SenderAccess.Write(_serverProxy, _portName, SystemAddress.SENDER_BROADCAST_ADDRESS,
                    SenderAccess.ReduConfig, data);
                // callBack runs on whichever thread ran send; when isSync is false that is a pool
                // thread, so UI callers must marshal back themselves.
                callBack(written ? WriteConfigRes.Success : WriteConfigRes.Fail);
            };
            // When isSync is true, SendReduInfo returns only after callBack has already run.
            if (_isSync)
            {
                send();
            }
            else
            {
                Task.Run(send);
            }
        }
    }
}
