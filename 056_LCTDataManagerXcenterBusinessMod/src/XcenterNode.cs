/*
 * Server layout of one main ServerInfo plus a slave list, built by
 * XcenterOriginalNode.GetXcenterNode.
 */
using SyveTra.GigabitSystem.CloudServerManager;
using System.Collections.Generic;

namespace LCT.DataManager.XcenterBusiness.Model
{
    public class XcenterNode
    {
        public ServerInfo NodeMain { get; set; }

        public List<ServerInfo> NodeSlave { get; set; }
    }
}
