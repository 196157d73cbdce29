using System.Collections.Generic;
using System.Linq;
using SendCardManager;
using SyveTra.GigabitSystem.Common;

namespace ScreenLineManager.ReadWrite
{
    public partial class ScreenSend
    {
        /// <summary>
        /// Sends each sending card the load width of all its output ports (0 for a port that loads
        /// nothing); false at the first card that does not take it.
        /// </summary>
        bool SetScreenALLWidth(NSCardType hwDeviceType, List<ILEDDisplayInfo> ledDisplayList)
        {
            List<SenderPortLoadedAreaInfo> areas;
            CustomTransform.SenderPortLoadArea(ledDisplayList, out areas);
            int portNumber = CustomTransform.GetPortNumber((int)hwDeviceType);
            foreach (byte senderIndex in areas.Select(a => a.SenderIndex).Distinct())
            {
                int[] widths = new int[portNumber];
                foreach (SenderPortLoadedAreaInfo area in areas.Where(a => a.SenderIndex == senderIndex && a.PortIndex < portNumber))
                {
                    widths[area.PortIndex] = area.LoadedArea.Width;
                }
                if (!SenderAccess.Write(_serverProxy, _selectedPortName, senderIndex, SenderAccess.PortWidth, SenderAccess.Words(widths)))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
