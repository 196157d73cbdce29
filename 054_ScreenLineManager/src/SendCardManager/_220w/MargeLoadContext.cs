using LCT.Global.Global;
using SyveTra.Message.Client;

namespace SendCardManager._220w
{
    /// <summary>The load work mode of sending cards that send two million pixels a port.</summary>
    public class MargeLoadContext
    {
        private readonly ILCTServerBaseProxy _serverProxy;
        private readonly string _portName;

        public MargeLoadContext(ILCTServerBaseProxy serverProxy, string portName)
        {
            _serverProxy = serverProxy;
            _portName = portName;
        }

        /// <summary>Reads the first sending card's work mode; false (mode unchanged) when it does not answer.</summary>
        public bool GetSendWorkMode(ref CurWorkMode workMode)
        {
            byte[] data = SenderAccess.Read(_serverProxy, _portName, 0, SenderAccess.WorkMode, 1);
            if (data == null)
            {
                return false;
            }
            workMode = (CurWorkMode)data[0];
            return true;
        }
    }
}
