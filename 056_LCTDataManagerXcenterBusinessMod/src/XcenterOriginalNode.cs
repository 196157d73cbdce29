/*
 * Models the node JSON: a main entry and a slave list, each with a public key, identity and MQTT
 * auth URL, with one extra boolean on the main entry. GetXcenterNode converts this into the
 * ServerInfo-based XcenterNode. Only each entry's currentNodeIdentity survives, as the label.
 * Keys, URLs and the boolean are dropped.
 */
using SyveTra.GigabitSystem.CloudServerManager;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace LCT.DataManager.XcenterBusiness.Model
{
    public class XcenterOriginalNode
    {
        [JsonProperty("main")]
        public XcenterNodeMain NodeMain { get; set; }

        [JsonProperty("slave")]
        public List<XcenterNodeSlave> NodeSlave { get; set; }


        /// <summary>
        /// NodeMain and NodeSlave are both dereferenced, so either being null throws. Slaves keep
        /// their input order, so two slaves yield a two-item list in that order.
        /// </summary>
        public XcenterNode GetXcenterNode()
        {
            XcenterNode node = new XcenterNode();
            node.NodeMain = new ServerInfo()
            {
                label = this.NodeMain.CurrentNodeIdentity,
            };
            node.NodeSlave = new List<ServerInfo>();
            for (int i = 0; i < NodeSlave.Count; i++)
            {
                node.NodeSlave.Add(new ServerInfo()
                {
                    label = this.NodeSlave[i].CurrentNodeIdentity,
                });
            }
            return node;
        }
    }

    public class XcenterNodeMain
    {
        [JsonProperty("publicKey")]
        public string PublicKey { get; set; }

        [JsonProperty("currentNodeIdentity")]
        public string CurrentNodeIdentity { get; set; }

        [JsonProperty("mqttAuthUrl")]
        public string MqttAuthUrl { get; set; }

        [JsonProperty("isHongKongHacau")]
        public bool IsHongKongHacau { get; set; }
    }

    public class XcenterNodeSlave
    {
        [JsonProperty("publicKey")]
        public string PublicKey { get; set; }

        [JsonProperty("currentNodeIdentity")]
        public string CurrentNodeIdentity { get; set; }

        [JsonProperty("mqttAuthUrl")]
        public string MqttAuthUrl { get; set; }
    }
}
