/*
 * Serializes a screen configuration (the input picture size and the screens) as ScreenDviInfoObj
 * XML and broadcasts it to the ScreenInfo area of all sending cards on a pool thread. The outcome
 * reaches the caller only through the callback. The block is four length bytes followed by the
 * text, which is the layout ScreenInfoAccessorNew.LoadDviScreenInfoFromHW reads back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SendCardManager;
using SyveTra.GigabitSystem.Common;
using SyveTra.GigabitSystem.HWConfigAccessor.Accessors.CommonInfoAccessor;
using SyveTra.Message.Client;

namespace SyveTra.GigabitSystem.CommonInfoAccessor
{
    /// <summary>Stores a screen configuration on the sending cards, for reading back later.</summary>
    public class ScreenInfoAccessor
    {
        private readonly ILCTServerBaseProxy _serverProxy;
        private readonly string _portName;

        public ScreenInfoAccessor(ILCTServerBaseProxy serverProxy, NSCardType hwCardType, string portName)
        {
            _serverProxy = serverProxy;
            _portName = portName;
        }

        /// <summary>Stores it on every sending card, then reports to callBack on another thread.</summary>
        public void SaveDviScreenInfoToHW(GraphicsDVIPortInfo graphicsDviInf, List<ILEDDisplayInfo> displayList,
            EventHandler<CommonInfoCompeleteArgs> callBack)
        {
            Task.Run(() =>
            {
                // Every display must be a LEDDisplayInfo, the concrete type the XML serializer
                // handles; any other ILEDDisplayInfo makes the cast throw inside the task, and
                // then callBack is not reached.
                byte[] text = new ScreenDviInfoObj { Graphics = graphicsDviInf, Screens = displayList.Cast<LEDDisplayInfo>().ToList() }.ToBytes();
                // The length prefix from BitConverter lets the reader fetch exactly text.Length
                // bytes starting at ScreenInfo + 4.
                bool written = SenderAccess.Write(_serverProxy, _portName, SystemAddress.SENDER_BROADCAST_ADDRESS,
                    SenderAccess.ScreenInfo, BitConverter.GetBytes(text.Length).Concat(text).ToArray());
                callBack(this, new CommonInfoCompeleteArgs(written ? CommonInfoCompeleteResult.OK : CommonInfoCompeleteResult.Fail));
            });
        }
    }
}
