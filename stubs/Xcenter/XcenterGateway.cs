// Stand-in for the Xcenter monitoring gateway, the local service that 056 XcenterAccessInterface
// reaches at https://localhost:19180/. It serves the routes that class calls, over HTTPS on
// 127.0.0.1 with the certificate it is given, from its own state: the screens it has found, one
// cloud account, the bindings made, the cloud push switch, uploads, the last alarm and hardware
// configuration, the ports refreshed and one device lock. Every answer is {code, message, data}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs.Xcenter
{
    public class XcenterGateway : IDisposable
    {
        private readonly TcpListener _listener;
        private readonly X509Certificate2 _certificate;
        private readonly string _userName;
        private readonly string _password;
        private readonly object _lock = new object();
        private readonly List<JObject> _bindings = new List<JObject>();
        private string _lockToken;
        private DateTime _lockExpires;

        /// <summary>Screens found: screenID, sn, firstSn.</summary>
        public List<string[]> Screens { get; } = new List<string[]>();
        public bool FindEnd { get; set; } = true;
        public bool CloudStarted { get; private set; }
        /// <summary>Files taken by upload, as name and content.</summary>
        public Dictionary<string, byte[]> Uploads { get; } = new Dictionary<string, byte[]>();
        public string AlarmConfig { get; private set; }
        public string HWConfig { get; private set; }
        public List<string> RefreshedPorts { get; } = new List<string>();

        public int Port
        {
            get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
        }

        /// <param name="certificate">server certificate with its private key</param>
        /// <param name="userName">the one cloud account that binding accepts</param>
        /// <param name="port">the port on 127.0.0.1 it listens on (the client's setting XcenterPort)</param>
        public XcenterGateway(X509Certificate2 certificate, string userName, string password, int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _certificate = certificate;
            _userName = userName;
            _password = password;
            _listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _listener.Stop();
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (SslStream ssl = new SslStream(client.GetStream()))
            {
                try
                {
                    ssl.AuthenticateAsServer(_certificate, false, SslProtocols.Tls12, false);
                    string[] head = ReadHead(ssl);
                    string[] request = head[0].Split(' ');
                    int length = head.Where(h => h.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                        .Select(h => int.Parse(h.Substring(15).Trim())).FirstOrDefault();
                    byte[] body = new byte[length];
                    for (int read = 0; read < length;)
                        read += ssl.Read(body, read, length - read);
                    string path = request[1].Split('?')[0].TrimStart('/');
                    byte[] answer;
                    lock (_lock)
                        answer = Encoding.UTF8.GetBytes(Answer(request[0], path, Encoding.UTF8.GetString(body)).ToString(Formatting.None));
                    byte[] header = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: "
                        + answer.Length + "\r\nConnection: close\r\n\r\n");
                    ssl.Write(header, 0, header.Length);
                    ssl.Write(answer, 0, answer.Length);
                }
                catch (Exception)
                {
                    // a client that refuses the certificate or drops the connection
                }
            }
        }

        private static string[] ReadHead(Stream stream)
        {
            List<byte> bytes = new List<byte>();
            while (bytes.Count < 4 || bytes[bytes.Count - 4] != '\r' || bytes[bytes.Count - 3] != '\n' || bytes[bytes.Count - 2] != '\r' || bytes[bytes.Count - 1] != '\n')
            {
                int b = stream.ReadByte();
                if (b < 0)
                    throw new EndOfStreamException();
                bytes.Add((byte)b);
            }
            return Encoding.ASCII.GetString(bytes.ToArray()).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
        }

        private JObject Answer(string method, string path, string body)
        {
            JObject request = body.Length > 0 ? JObject.Parse(body) : new JObject();
            switch (method + " " + path)
            {
                case "GET api/v1/xcenter/screen":
                    return Result(0, new JObject(new JProperty("screens", new JArray(Screens.Select(s =>
                        new JObject(new JProperty("screenID", s[0]), new JProperty("sn", s[1]), new JProperty("firstSn", s[2])))))));
                case "GET api/v1/xcenter/device/isFindEnd":
                    return Result(0, new JObject(new JProperty("isFindEnd", FindEnd)));
                case "POST api/v1/xcenter/m3/device/cloud/bind":
                    return Bind(request);
                case "GET api/v1/xcenter/m3/device/cloud/status":
                    return Result(0, new JObject(new JProperty("bindInfoList",
                        new JArray(_bindings.Where(b => (string)b["node"] == (string)request["node"])))));
                case "GET api/v1/xcenter/device/cloud/start":
                    CloudStarted = (bool)request["startCloud"];
                    return Result(0, null);
                case "POST api/v1/xcenter/device/cloud/upload":
                    if (!File.Exists((string)request["path"]))
                        return Result(1, null);
                    Uploads[(string)request["name"]] = File.ReadAllBytes((string)request["path"]);
                    return Result(0, null);
                case "POST api/v1/xcenter/m3/device/updateThreshold":
                    AlarmConfig = body;
                    return Result(0, null);
                case "POST api/v1/xcenter/m3/device/updateAlarmConfig":
                    HWConfig = body;
                    return Result(0, null);
                case "POST api/v1/xcenter/notify/refresh/rvCard":
                    RefreshedPorts.Add((string)request["port"]);
                    return Result(0, null);
                case "POST api/v1/xcenter/device/hw/lock":
                    if (_lockToken != null && _lockExpires > DateTime.Now)
                        return Result(1, null);
                    _lockToken = Guid.NewGuid().ToString("N");
                    _lockExpires = DateTime.Now.AddMilliseconds((int)request["timeoutMs"]);
                    return Result(0, new JObject(new JProperty("lockToken", _lockToken), new JProperty("expiresAt", _lockExpires.ToString("o"))));
                case "POST api/v1/xcenter/device/hw/unlock":
                    if (_lockToken == null || (string)request["lockToken"] != _lockToken)
                        return Result(1, null);
                    _lockToken = null;
                    return Result(0, null);
                default:
                    return Result(404, null);
            }
        }

        /// <summary>
        /// Codes as the gateway gives them: 2 wrong account, 4 a screen it has not found.
        /// </summary>
        private JObject Bind(JObject request)
        {
            if ((string)request["username"] != _userName || (string)request["password"] != _password)
                return Result(2, null);
            JArray screens = request["screenList"] as JArray ?? new JArray();
            if (screens.Any(s => !Screens.Any(f => f[0] == (string)s["id"])))
                return Result(4, null);
            foreach (JToken screen in screens)
            {
                _bindings.RemoveAll(b => (string)b["screenId"] == (string)screen["id"]);
                _bindings.Add(new JObject(
                    new JProperty("connectStatus", 2),
                    new JProperty("username", request["username"]),
                    new JProperty("password", request["password"]),
                    new JProperty("node", request["node"]),
                    new JProperty("screenId", screen["id"]),
                    new JProperty("screenName", screen["name"]),
                    new JProperty("sn", Screens.First(f => f[0] == (string)screen["id"])[1]),
                    new JProperty("mac", request["mac"]),
                    new JProperty("isCombination", false)));
            }
            return Result(0, null);
        }

        private static JObject Result(int code, JToken data)
        {
            return new JObject(new JProperty("code", code), new JProperty("message", code == 0 ? "success" : "fail"),
                new JProperty("data", data));
        }
    }
}
