/*
 * Pushes a screen configuration to the sending cards in two stages. First the input picture size
 * is broadcast to every card. Then each output port's loaded region, computed by
 * CustomTransform.SenderPortLoadArea, is written to that card's port-region table. The backup port
 * of each redundancy pair gets a copy of its master's region. Success is reported only when every
 * write succeeds.
 */
using System.Collections.Generic;
using Nova.Lct.Framework.Common;
using SendCardManager;
using SyveTra.GigabitSystem.Common;
using SyveTra.Message.Client;

namespace SyveTra.GigabitSystem.HWConfigAccessor
{
    /// <summary>Sends a screen configuration to the sending cards: the input picture size and the region of each output port.</summary>
    public class ScreenCofigAccessorNew
    {
        private readonly ILCTServerBaseProxy _serverProxy;
        private readonly GraphicsDVIPortInfo _graphicsDviInf;
        private readonly string _portName;

        public ScreenCofigAccessorNew(ILCTServerBaseProxy serverProxy, SenderProperty senderProp,
            GraphicsDVIPortInfo graphicsDviInf, string portName)
        {
            _serverProxy = serverProxy;
            _graphicsDviInf = graphicsDviInf;
            _portName = portName;
        }

        /// <summary>An HD 3D source: the picture is sent as 1600 rows high.</summary>
        public bool IsSend3D1600Height { get; set; }

        /// <summary>A backup port shows the region of its master port.</summary>
        public ResultData SendScreenInfoToHW(List<ILEDDisplayInfo> displayList, List<SenderRedundancyInfo> senderReduInfoList)
        {
            // When IsSend3D1600Height is set, the height is 1600 whatever GraphicsHeight is; for
            // example, a 1920x1080 picture is sent as 1920x1600.
            int height = IsSend3D1600Height ? 1600 : _graphicsDviInf.GraphicsHeight;
            bool written = SenderAccess.Write(_serverProxy, _portName, SystemAddress.SENDER_BROADCAST_ADDRESS, SenderAccess.DviSize,
                SenderAccess.Words(_graphicsDviInf.GraphicsWidth, height));

            List<SenderPortLoadedAreaInfo> areas;
            CustomTransform.SenderPortLoadArea(displayList, out areas);
            // A null pair list means there are no backup ports. A pair whose master port loads no
            // area adds nothing.
            foreach (SenderRedundancyInfo redu in senderReduInfoList ?? new List<SenderRedundancyInfo>())
            {
                SenderPortLoadedAreaInfo master = areas.Find(a => a.SenderIndex == redu.MasterSenderIndex && a.PortIndex == redu.MasterPortIndex);
                if (master != null)
                {
                    // Backup entries are appended after every master entry, so their regions are
                    // written last.
                    areas.Add(new SenderPortLoadedAreaInfo { SenderIndex = redu.SlaveSenderIndex, PortIndex = redu.SlavePortIndex, LoadedArea = master.LoadedArea });
                }
            }
            foreach (SenderPortLoadedAreaInfo area in areas)
            {
                // The && short-circuits, so after the first failed write no later port is written.
                // Each port owns an 8-byte slot at PortRegion + 8 × port index; for example, port
                // 3 is written at PortRegion + 24.
                written = written && SenderAccess.Write(_serverProxy, _portName, area.SenderIndex, SenderAccess.PortRegion + 8u * area.PortIndex,
                    SenderAccess.Words(area.LoadedArea.X, area.LoadedArea.Y, area.LoadedArea.Width, area.LoadedArea.Height));
            }
            return new ResultData { ReplyPackageResult = written ? ReplyPackageResult.Success : ReplyPackageResult.Fail };
        }
    }
}
