// Stand-in for the cloud server (the firmware library and the other cloud services the program
// asks). It listens on the address it is given (127.0.0.1; the program reads it from its setting
// CloudServerAddress, and 034 from config\CloudServerConfig.xml / CloudServerConfigNew.xml) and
// answers each route from a folder. A route is a path and a handler that turns the request (its
// query and JSON body) into the JSON answer; more routes join in the constructor's table.
//   POST /firmware/receivingcard/search?node=<node>  receiving-card firmware of <node>/upgradefiles.json
//        (entries as the cloud lists them, with a "scope") that fit the query: each of
//        receivingCardModelId, driverIcId and decodeIcId fits when it is 0 or one of the entry's
//        receivingCards / driveIcs / decodingIcs has it; scope must equal the entry's; functionId must
//        equal that of a fitting receiving card (-1 where the card gives none); an entry without
//        receiving cards fits only a query for any model. Answer {total, value}.
//   Configuration files and firmware (CloudServer.Rcfgx.cs), from the folders rcfgx and rcfgx-optimized:
//   GET /rcfgx/state, GET /rcfgx/tree, /rcfgx/tree/optimized, GET /rcfgx/file?id=<TreeID> (a route of
//   the downloads table, which answers a file); the second API version (/v2/rcfgx/...) serves the same.
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace Stubs.Cloud
{
    public sealed partial class CloudServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string root;
        private readonly Dictionary<string, Func<NameValueCollection, string, JToken>> routes;
        /// <summary>Routes that answer a file (null: not found).</summary>
        private readonly Dictionary<string, Func<NameValueCollection, byte[]>> downloads;

        public CloudServer(string address, string root)
        {
            this.root = root;
            routes = new Dictionary<string, Func<NameValueCollection, string, JToken>>
            {
                ["/firmware/receivingcard/search"] = UpgradeFiles,
                ["/rcfgx/state"] = (query, body) => new JObject { ["online"] = true },
                ["/rcfgx/tree"] = (query, body) => Catalogues(out _)[Catalogue],
                ["/v2/rcfgx/tree"] = (query, body) => Catalogues(out _)[Catalogue],
                ["/rcfgx/tree/optimized"] = (query, body) => Catalogues(out _)[OptimizedCatalogue],
            };
            downloads = new Dictionary<string, Func<NameValueCollection, byte[]>>
            {
                ["/rcfgx/file"] = CatalogueFile,
                ["/v2/rcfgx/file"] = CatalogueFile,
            };
            listener.Prefixes.Add(address.TrimEnd('/') + "/");
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                try
                {
                    HttpListenerContext context = listener.GetContext();
                    ThreadPool.QueueUserWorkItem(_ => Answer(context));
                }
                catch (Exception)
                {
                    return;
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                Func<NameValueCollection, string, JToken> route;
                Func<NameValueCollection, byte[]> download;
                byte[] file = null;
                if (downloads.TryGetValue(context.Request.Url.AbsolutePath, out download)
                    && (file = download(context.Request.QueryString)) != null)
                {
                    response.ContentType = "application/octet-stream";
                    response.ContentLength64 = file.Length;
                    response.OutputStream.Write(file, 0, file.Length);
                }
                else if (!routes.TryGetValue(context.Request.Url.AbsolutePath, out route))
                {
                    response.StatusCode = 404;
                }
                else
                {
                    string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    byte[] data = Encoding.UTF8.GetBytes(route(context.Request.QueryString, body).ToString());
                    response.ContentType = "application/json";
                    response.ContentLength64 = data.Length;
                    response.OutputStream.Write(data, 0, data.Length);
                }
            }
            catch (Exception)
            {
                response.StatusCode = 500;
            }
            response.Close();
        }

        private JToken UpgradeFiles(NameValueCollection query, string body)
        {
            JObject ask = JObject.Parse(body);
            string file = Path.Combine(root, query["node"] ?? string.Empty, "upgradefiles.json");
            JArray all = File.Exists(file) ? JArray.Parse(File.ReadAllText(file)) : new JArray();
            List<JToken> fit = all.Where(f => (int)f["scope"] == (int)ask["scope"]
                && Has(f["driveIcs"], "id", (int)ask["driverIcId"]) && Has(f["decodingIcs"], "id", (int)ask["decodeIcId"])
                && CardFits(f["receivingCards"] as JArray, (int)ask["receivingCardModelId"], (int)ask["functionId"])).ToList();
            return new JObject { ["total"] = fit.Count, ["value"] = new JArray(fit) };
        }

        /// <summary>An entry without receiving cards fits only a query for any model.</summary>
        private static bool CardFits(JArray cards, int modelId, int functionId)
        {
            if (cards == null || cards.Count == 0)
                return modelId == 0;
            return cards.Any(card => (modelId == 0 || (int)card["modelId"] == modelId) && ((int?)card["functionId"] ?? -1) == functionId);
        }

        /// <summary>0 asks for any; otherwise one item of the list must carry the value.</summary>
        private static bool Has(JToken list, string key, int value)
        {
            return value == 0 || (list ?? new JArray()).Any(item => (int)item[key] == value);
        }
    }
}
