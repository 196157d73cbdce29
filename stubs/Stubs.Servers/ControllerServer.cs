// Stand-in for the servers that command a networked controller: the controller's own REST API,
// the XCenter server (which forwards to the controller its device-key header names) and the
// UServer service (device list, log-in, cabinets). One HttpListener on 127.0.0.1 answers all
// three. The controller behind them is the stand-in device (DeviceStore): its sending cards are
// the output cards, its receiving cards the cabinets, and the register reads and writes tunnelled
// through the tool and data-transfer endpoints go to the store. XCenter takes bit 31 of a
// receiving-card read address as the mark of a controller reached over the internet
// (XCenterAPI.Read sets it for MxInternet) and reads without it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using Stubs.Device;

namespace Stubs.Servers
{
    public sealed class ControllerServer : IDisposable
    {
        private readonly DeviceStore _store;
        private readonly HttpListener _listener = new HttpListener();
        private readonly object _lock = new object();
        private readonly HashSet<string> _tokens = new HashSet<string>();
        private readonly Dictionary<ulong, string> _bins = new Dictionary<ulong, string>();
        private readonly Dictionary<ulong, byte[]> _firmware = new Dictionary<ulong, byte[]>();
        private readonly HashSet<ulong> _solid = new HashSet<ulong>();
        private string _lockHolder;
        private Thread _thread;

        /// <summary>The controller's name as its API reports it.</summary>
        public string Name { get; set; } = "StandInController";

        /// <summary>Port 0 takes a free one.</summary>
        public ControllerServer(DeviceStore store, int port = 0)
        {
            _store = store;
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public int Port { get; }

        /// <summary>The key XCenter requests name this controller by.</summary>
        public string DeviceKey => "127.0.0.1:" + Port;

        public void Start()
        {
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true };
            _thread.Start();
        }

        public void Dispose()
        {
            if (_listener.IsListening)
            {
                _listener.Stop();
            }
            _listener.Close();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                new Thread(() => Answer(context)) { IsBackground = true }.Start();
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            int status = 200;
            JObject reply;
            try
            {
                byte[] body;
                using (MemoryStream buffer = new MemoryStream())
                {
                    request.InputStream.CopyTo(buffer);
                    body = buffer.ToArray();
                }
                lock (_lock)
                {
                    reply = Dispatch(request, body, ref status);
                }
            }
            catch (Exception ex)
            {
                reply = Reply(2, null, ex.Message);
            }
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(reply.ToString());
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // The client went away, or the listener answered the request itself.
            }
        }

        private JObject Dispatch(HttpListenerRequest request, byte[] body, ref int status)
        {
            string path = request.Url.AbsolutePath;
            string method = request.HttpMethod.ToUpperInvariant();
            if (path.StartsWith("/unico/"))
            {
                return UServer(request, path, method, body, ref status);
            }
            string deviceKey = request.Headers["device-key"];
            if (deviceKey != null && deviceKey != DeviceKey)
            {
                return Reply(1, null, "device not found: " + deviceKey);
            }
            JObject json = (request.ContentType ?? "").Contains("json") ? Json(body) : new JObject();
            switch (path)
            {
                case "/api/v1/xcenter/device/device-list":
                    return Reply(new JObject { ["deviceList"] = new JArray(new JObject { ["ip"] = "127.0.0.1", ["apiPort"] = Port.ToString(), ["mac"] = Mac(0), ["onlineStatus"] = 1 }) });
                case "/api/v1/device/hw":
                    return Reply(new JObject { ["name"] = Name, ["modelID"] = ModelId(DeviceKind.SendingCard, 0, 0, 0), ["hwVersion"] = SenderVersion(0), ["ip"] = "127.0.0.1" });
                case "/api/protocol/version":
                    return Reply("V1.1");
                case "/api/v1/device/outputcard/info":
                    return Reply(new JArray(Senders().Select(s => new JObject { ["id"] = s, ["name"] = "Sender" + s, ["modelId"] = ModelId(DeviceKind.SendingCard, s, 0, 0), ["slotId"] = s, ["hwSlotId"] = s, ["cardStatus"] = 1 })));
                case "/api/v1/device/hw/ipaddress":
                    return Reply(new JObject { ["address"] = "127.0.0.1", ["netmask"] = "255.0.0.0", ["gateway"] = "", ["dns"] = new JArray() });
                case "/api/v1/device/hw/lock":
                    return Lock(method, request.RemoteEndPoint.Address.ToString());
                case "/api/v1/device/cabinet/state":
                    int op;
                    return int.TryParse(request.QueryString["op"], out op) && op >= 0 && op <= 2 ? Reply(null) : Reply(1, null, "no such state operation");
                case "/api/v1/device/cabinet/baseinfo":
                    return Reply(new JArray(Cabinets().Select(c => new JObject { ["id"] = c.Id, ["macAddr"] = Mac(c.Id), ["modelID"] = c.ModelId, ["userVer"] = c.Version })));
                case "/api/v1/device/cabinet":
                    return Reply(new JArray(Cabinets().Select(c => new JObject { ["id"] = c.Id, ["outputCardID"] = c.Sender, ["outputID"] = c.Port, ["index"] = c.Card, ["rvCardName"] = c.Name, ["cabType"] = c.Type, ["manufacture"] = c.Manufacturer })));
                case "/api/v1/device/cabinet/rvcardbin":
                    return Cabinets(json["idList"], ids => ids.ForEach(id => _bins[id] = (string)json["bin"]));
                case "/api/v1/device/cabinet/solid":
                    return Cabinets(json["idList"], ids => ids.ForEach(id => _solid.Add(id)));
                case "/api/v1/device/cabinet/reboot":
                    return Cabinets(json["idList"], Reboot);
                case "/api/v1/device/cabinet/gamma":
                    return Cabinets(json["idList"], ids => { });
                case "/api/v1/device/cabinet/rvupdate":
                    return Upgrade(request.QueryString["id"], request.QueryString["moduleID"], body);
                case "/api/v1/device/tool/write/rvcard/data":
                    return Write(DeviceKind.ReceivingCard, (int)json["subCardID"], (int)json["outputIndex"], (int)json["cardIndex"], (uint)json["address"] + (uint)json["offset"], (string)json["data"]);
                case "/api/v1/device/tool/read/rvcard/data":
                    return Read(DeviceKind.ReceivingCard, (int)json["subCardID"], (int)json["outputIndex"], (int)json["cardIndex"], ((uint)json["address"] & 0x7FFFFFFF) + (uint)json["offset"], (int)json["dataLen"], false);
                case "/api/v1/device/tool/write/sendcard/data":
                    return Write(DeviceKind.SendingCard, (int)json["subCardID"], 0, 0, (uint)json["address"] + (uint)json["offset"], (string)json["data"]);
                case "/api/v1/device/tool/read/sendcard/data":
                    return Read(DeviceKind.SendingCard, (int)json["subCardID"], 0, 0, (uint)json["address"] + (uint)json["offset"], (int)json["dataLen"], false);
            }
            status = 404;
            return Reply(404, null, "no such endpoint: " + path);
        }

        private JObject UServer(HttpListenerRequest request, string path, string method, byte[] body, ref int status)
        {
            if (path == "/unico/v1/ucenter/device-list")
            {
                return Reply(new JObject { ["deviceList"] = new JArray(new JObject { ["modelId"] = ModelId(DeviceKind.SendingCard, 0, 0, 0), ["modelName"] = Name, ["deviceName"] = Name, ["ip"] = "127.0.0.1", ["online"] = 1, ["protocols"] = new JArray(new JObject { ["port"] = Port, ["linkType"] = "http" }) }) });
            }
            if (path == "/unico/v1/system/auth/login")
            {
                if (string.IsNullOrEmpty((string)Json(body)["username"]))
                {
                    return Reply(1, null, "no user");
                }
                string token = Guid.NewGuid().ToString("N");
                _tokens.Add(token);
                return Reply(new JObject { ["token"] = token });
            }
            if (!_tokens.Contains(request.Headers["Authorization"] ?? ""))
            {
                status = 401;
                return Reply(401, null, "not logged in");
            }
            JObject json = path == "/unico/v1/cabinet/upgrade" ? null : Json(body);
            switch (path)
            {
                case "/unico/v1/node/detail":
                    return Reply(new JObject { ["nodeId"] = 1, ["modelId"] = ModelId(DeviceKind.SendingCard, 0, 0, 0), ["version"] = SenderVersion(0), ["general"] = new JObject { ["name"] = Name }, ["deviceType"] = 1 });
                case "/unico/v1/node/subcards":
                    return Reply(new JObject { ["nodeId"] = 1, ["subcards"] = new JArray(Senders().Select(s => new JObject { ["slotId"] = s, ["modelId"] = ModelId(DeviceKind.SendingCard, s, 0, 0), ["online"] = 1 })) });
                case "/unico/v1/cabinet/info-v2":
                    return Reply(new JArray(Cabinets().Select(c => new JObject
                    {
                        ["cabinetID"] = c.Id.ToString(), ["netPortID"] = c.Port, ["cabinetIndex"] = c.Card,
                        ["cabinetIdObj"] = new JObject { ["slotId"] = c.Sender, ["connectorId"] = c.Port },
                        ["cabinetBaseInfo"] = new JObject { ["modelName"] = c.Name, ["macAddr"] = Mac(c.Id), ["modelId"] = c.ModelId, ["workVer"] = c.Version, ["cabType"] = c.Type },
                        ["cabinetPhysicalInfo"] = new JObject { ["manuFacture"] = c.Manufacturer },
                    })));
                case "/unico/v1/cabinet/bin":
                    return Cabinets(json["cabinetIDs"], ids => ids.ForEach(id => _bins[id] = (string)json["binData"]));
                case "/unico/v1/cabinet/solid":
                    return Cabinets(json["cabinetIDs"], ids => ids.ForEach(id => _solid.Add(id)));
                case "/unico/v1/cabinet/reboot":
                    return Cabinets(json["cabinetIDs"], Reboot);
                case "/unico/v1/cabinet/upgrade":
                    Dictionary<string, byte[]> form = Form(request.ContentType, body);
                    return Upgrade(Encoding.UTF8.GetString(form["cabinetIds"]), Encoding.UTF8.GetString(form["moduleID"]), form["fileData"]);
                case "/unico/v1/cabinet/states-progress":
                    return Reply(new JArray(_firmware.Keys.Select(id => new JObject { ["cabinetId"] = id.ToString(), ["status"] = 3, ["progress"] = 100 })));
                case "/unico/v1/cabinet/write-data-transfer":
                    bool all = (int)json["isBroadcast"] == 1;
                    return Write(DeviceKind.ReceivingCard, (int)json["slotId"], all ? 0xFFFF : (int)json["netportIndex"], all ? 0xFFFF : (int)json["cabinetIndex"], (uint)json["address"], (string)json["data"]);
                case "/unico/v1/cabinet/read-data-transfer":
                    return Read(DeviceKind.ReceivingCard, (int)json["slotId"], (int)json["netportIndex"], (int)json["cabinetIndex"], unchecked((uint)(int)json["address"]), (int)json["dataLen"], true);
            }
            status = 404;
            return Reply(404, null, "no such endpoint: " + path);
        }

        private JObject Lock(string method, string client)
        {
            if (method == "PUT")
            {
                if (_lockHolder != null && _lockHolder != client)
                {
                    return Reply(1, LockState(), "locked by " + _lockHolder);
                }
                _lockHolder = client;
            }
            else if (method == "DELETE")
            {
                if (_lockHolder != null && _lockHolder != client)
                {
                    return Reply(1, LockState(), "locked by " + _lockHolder);
                }
                _lockHolder = null;
            }
            else if (method != "GET")
            {
                return Reply(1, null, "no such lock operation: " + method);
            }
            return Reply(LockState());
        }

        private JObject LockState()
        {
            return new JObject { ["locked"] = _lockHolder == null ? 0 : 1, ["ip"] = _lockHolder ?? "" };
        }

        /// <summary>Runs action on the cabinets named, when all of them are there.</summary>
        private JObject Cabinets(JToken ids, Action<List<ulong>> action)
        {
            List<ulong> list = ids.Select(id => ulong.Parse(id.ToString())).ToList();
            HashSet<ulong> known = new HashSet<ulong>(Cabinets().Select(c => c.Id));
            List<ulong> unknown = list.Where(id => !known.Contains(id)).ToList();
            if (list.Count == 0 || unknown.Count > 0)
            {
                return Reply(1, null, "no such cabinet: " + string.Join(",", unknown));
            }
            action(list);
            return Reply(null);
        }

        /// <summary>A restart keeps what was made solid and loses the rest.</summary>
        private void Reboot(List<ulong> ids)
        {
            foreach (ulong id in ids.Where(id => !_solid.Contains(id)))
            {
                _bins.Remove(id);
            }
        }

        /// <summary>Firmware goes only to cabinets of the module it is for.</summary>
        private JObject Upgrade(string ids, string moduleId, byte[] file)
        {
            JArray list = new JArray(ids.Split(',').Select(id => id.Trim()));
            List<Cabinet> wrong = Cabinets().Where(c => list.Any(id => id.ToString() == c.Id.ToString()) && c.ModelId.ToString() != moduleId.Trim()).ToList();
            if (wrong.Count > 0)
            {
                return Reply(1, null, "firmware for module " + moduleId + " does not fit cabinet " + wrong[0].Id);
            }
            return Cabinets(list, l => l.ForEach(id => _firmware[id] = file));
        }

        private JObject Write(DeviceKind kind, int sender, int port, int card, uint address, string data)
        {
            byte[] bytes = Convert.FromBase64String(data);
            int taken = _store.Write(kind, (byte)sender, port == 0xFFFF ? DeviceStore.AllPorts : (byte)port, (ushort)card, address, bytes);
            return taken > 0 ? Reply(null) : Reply(1, null, "no such card");
        }

        /// <summary>The XCenter answer is the data itself; the UServer one wraps it as {data}.</summary>
        private JObject Read(DeviceKind kind, int sender, int port, int card, uint address, int length, bool wrapped)
        {
            byte[] bytes = _store.Read(kind, (byte)sender, (byte)port, (ushort)card, address, length);
            if (bytes == null)
            {
                return Reply(1, null, "no such card");
            }
            string base64 = Convert.ToBase64String(bytes);
            return wrapped ? Reply(new JObject { ["data"] = base64 }) : Reply(base64);
        }

        private sealed class Cabinet
        {
            public ulong Id;
            public byte Sender;
            public byte Port;
            public ushort Card;
            public ushort ModelId;
            public string Version;
            public string Name;
            public string Type;
            public string Manufacturer;
        }

        /// <summary>
        /// The receiving cards, as the controller reports them: the module id is in bytes 0-1 of
        /// address 0 (little-endian), the version in bytes 4-7 of 0x08000000 and the card's name
        /// from byte 8 on; from 0x06000200 (when it starts with 0x5A) the maker at 0xA0 and the
        /// cabinet type at 0xC0. The id is 1 + sender, port and card packed.
        /// </summary>
        private List<Cabinet> Cabinets()
        {
            List<Cabinet> cabinets = new List<Cabinet>();
            foreach (var d in _store.Devices.Where(d => d.Kind == DeviceKind.ReceivingCard))
            {
                byte[] info = _store.Read(DeviceKind.ReceivingCard, d.Sender, d.Port, d.Card, 0x08000000, 0x100);
                byte[] cabinet = _store.Read(DeviceKind.ReceivingCard, d.Sender, d.Port, d.Card, 0x06000200, 0x100);
                bool named = cabinet[0] == 0x5A;
                cabinets.Add(new Cabinet
                {
                    Id = 1 + ((ulong)d.Sender << 32 | (ulong)d.Port << 16 | d.Card),
                    Sender = d.Sender,
                    Port = d.Port,
                    Card = d.Card,
                    ModelId = ModelId(DeviceKind.ReceivingCard, d.Sender, d.Port, d.Card),
                    Version = string.Join(".", info.Skip(4).Take(4).Select(b => b.ToString("x"))),
                    Name = Text(info, 8, 248),
                    Type = named ? Text(cabinet, 0xC0, 32) : "",
                    Manufacturer = named ? Text(cabinet, 0xA0, 32) : "",
                });
            }
            return cabinets;
        }

        private List<byte> Senders()
        {
            return _store.Devices.Where(d => d.Kind == DeviceKind.SendingCard).Select(d => d.Sender).ToList();
        }

        private ushort ModelId(DeviceKind kind, byte sender, byte port, ushort card)
        {
            byte[] id = _store.Read(kind, sender, port, card, 0, 2);
            return id == null ? (ushort)0 : (ushort)(id[0] | id[1] << 8);
        }

        /// <summary>The sending card's firmware version, bytes 0-3 of 0x04100004.</summary>
        private string SenderVersion(byte sender)
        {
            byte[] version = _store.Read(DeviceKind.SendingCard, sender, 0, 0, 0x04100004, 4);
            return version == null ? "" : string.Format("V{0}.{1}.{2}.{3}", version[0], version[1], version[2], version[3]);
        }

        private static string Mac(ulong id)
        {
            return string.Join(":", BitConverter.GetBytes(id).Take(6).Reverse().Select(b => b.ToString("X2")));
        }

        private static string Text(byte[] data, int start, int length)
        {
            return Encoding.ASCII.GetString(data, start, length).Replace("\0", "").Trim();
        }

        private static JObject Json(byte[] body)
        {
            return body.Length == 0 ? new JObject() : JObject.Parse(Encoding.UTF8.GetString(body));
        }

        /// <summary>The parts of a multipart/form-data body by name.</summary>
        private static Dictionary<string, byte[]> Form(string contentType, byte[] body)
        {
            string boundary = "--" + contentType.Split(new[] { "boundary=" }, StringSplitOptions.None)[1].Trim('"');
            string text = Encoding.GetEncoding("ISO-8859-1").GetString(body);
            Dictionary<string, byte[]> parts = new Dictionary<string, byte[]>();
            foreach (string part in text.Split(new[] { boundary }, StringSplitOptions.None))
            {
                int headerEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                int nameAt = part.IndexOf("name=\"", StringComparison.Ordinal);
                if (headerEnd < 0 || nameAt < 0 || nameAt > headerEnd)
                {
                    continue;
                }
                string name = part.Substring(nameAt + 6, part.IndexOf('"', nameAt + 6) - nameAt - 6);
                string content = part.Substring(headerEnd + 4);
                parts[name] = Encoding.GetEncoding("ISO-8859-1").GetBytes(content.EndsWith("\r\n") ? content.Substring(0, content.Length - 2) : content);
            }
            return parts;
        }

        private static JObject Reply(JToken data)
        {
            return Reply(0, data, "success");
        }

        private static JObject Reply(int code, JToken data, string message)
        {
            return new JObject { ["code"] = code, ["data"] = data, ["message"] = message };
        }
    }
}
