using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SyveTra.GigabitSystem.CloudServerManager.V2;
using SyveTra.GigabitSystem.Log;
using SyveTra.GigabitSystem.SystemConfig;

namespace SyveTra.GigabitSystem.CloudServerManager.Service
{
    /// <summary>
    /// Client of the configuration-file cloud server: its tree of manufacturers, folders,
    /// configuration files and firmware, and the files themselves. Downloads go to
    /// DownloadFolder\&lt;TreeID&gt;\&lt;name&gt;; a file found there marks its node Local.
    /// </summary>
    public class RcfgxManagerService
    {
        private readonly string _host;
        private readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private CancellationTokenSource _cancel = new CancellationTokenSource();

        public static string DownloadFolder
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CloudFile"); }
        }

        public RcfgxManagerService(string rcfgxHost)
        {
            _host = rcfgxHost.EndsWith("/") ? rcfgxHost : rcfgxHost + "/";
        }

        public RcfgxManagerService(CloudServerConfigNew config) : this(config.RcfgxHost)
        {
        }

        /// <summary>
        /// Whether the server answers.
        /// </summary>
        public bool GetHostStates()
        {
            try
            {
                using (HttpResponseMessage response = Get("rcfgx/state"))
                {
                    return response.IsSuccessStatusCode;
                }
            }
            catch (Exception ex)
            {
                SystemLogCtrl.Error("GetHostStates: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The whole tree, through the first or the second (useNew) version of the server's API;
        /// empty when the server can't be reached.
        /// </summary>
        public List<RcfgxTreeNodeV2> GetRcfgxTree(bool useNew)
        {
            return ReadTree(Api(useNew) + "rcfgx/tree");
        }

        /// <summary>
        /// The tree of the configuration files that carry optimisation data.
        /// </summary>
        public List<RcfgxTreeNodeV2> GetRcfgxTreeOptimizate()
        {
            return ReadTree("rcfgx/tree/optimized");
        }

        /// <summary>
        /// Downloads the files of the nodes one after another, telling processChanged before each;
        /// stops at the first that fails.
        /// </summary>
        public bool DownLoadRcfgx(List<RcfgxTreeNodeV2> nodes, Action<DownloadRcfgxProcessStatus> processChanged,
            out string errMsg, out PingBossErrorCode errorCode, bool useNew)
        {
            errMsg = "";
            errorCode = PingBossErrorCode.SUCCESS;
            for (int i = 0; i < nodes.Count; i++)
            {
                RcfgxTreeNodeV2 node = nodes[i];
                processChanged?.Invoke(new DownloadRcfgxProcessStatus { NowName = node.Name, NowNum = i + 1, ALLNum = nodes.Count });
                try
                {
                    using (HttpResponseMessage response = Get(Api(useNew) + "rcfgx/file?id=" + node.TreeID))
                    {
                        if (response.StatusCode == HttpStatusCode.NotFound)
                        {
                            errorCode = PingBossErrorCode.FILE_NOT_FOUND;
                            errMsg = node.Name + ": not in the cloud";
                            return false;
                        }
                        response.EnsureSuccessStatusCode();
                        string path = LocalPath(node);
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        File.WriteAllBytes(path, response.Content.ReadAsByteArrayAsync().Result);
                        File.SetLastWriteTime(path, new DateTime(node.UpDateTime));
                        node.FileContent.LocalFilePath = path;
                        node.LocationType = LocationType.Local;
                        node.IsNeedModify = false;
                    }
                }
                catch (Exception ex)
                {
                    errorCode = PingBossErrorCode.NETWORK_ERROR;
                    errMsg = node.Name + ": " + (ex.InnerException ?? ex).Message;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// DownLoadRcfgx on a worker thread; completed gets whether every file came.
        /// </summary>
        public void DownLoadRcfgxAsync(List<RcfgxTreeNodeV2> nodes, Action<DownloadRcfgxProcessStatus> processChanged, Action<bool> completed)
        {
            Task.Run(() =>
            {
                bool result = DownLoadRcfgx(nodes, processChanged, out string errMsg, out PingBossErrorCode errorCode, false);
                if (!result)
                {
                    SystemLogCtrl.Error("DownLoadRcfgxAsync: " + errMsg);
                }
                completed?.Invoke(result);
            });
        }

        /// <summary>
        /// Cancels the requests under way.
        /// </summary>
        public void CancleRequest()
        {
            CancellationTokenSource cancel = _cancel;
            _cancel = new CancellationTokenSource();
            cancel.Cancel();
        }

        private static string Api(bool useNew)
        {
            return useNew ? "v2/" : "";
        }

        private static string LocalPath(RcfgxTreeNodeV2 node)
        {
            return Path.Combine(DownloadFolder, node.TreeID.ToString(), node.Name);
        }

        private HttpResponseMessage Get(string path)
        {
            return _client.GetAsync(_host + path, _cancel.Token).GetAwaiter().GetResult();
        }

        private List<RcfgxTreeNodeV2> ReadTree(string path)
        {
            try
            {
                using (HttpResponseMessage response = Get(path))
                {
                    response.EnsureSuccessStatusCode();
                    List<RcfgxTreeNodeV2> tree = JsonConvert.DeserializeObject<List<RcfgxTreeNodeV2>>(
                        response.Content.ReadAsStringAsync().Result) ?? new List<RcfgxTreeNodeV2>();
                    foreach (RcfgxTreeNodeV2 node in tree)
                    {
                        Link(node, null);
                    }
                    return tree;
                }
            }
            catch (Exception ex)
            {
                SystemLogCtrl.Error("ReadTree " + path + ": " + (ex.InnerException ?? ex).Message);
                return new List<RcfgxTreeNodeV2>();
            }
        }

        /// <summary>
        /// Sets Parent and Level below node, and where each file is here: Local when downloaded,
        /// IsNeedModify when the cloud's copy is newer; a folder is Local or stale when one below is.
        /// </summary>
        private static void Link(RcfgxTreeNodeV2 node, RcfgxTreeNodeV2 parent)
        {
            node.Parent = parent;
            node.Level = parent == null ? 0 : parent.Level + 1;
            if (node.Childs == null)
            {
                node.Childs = new List<RcfgxTreeNodeV2>();
            }
            if (node.NodeType != TreeNodeType.Directory)
            {
                string path = LocalPath(node);
                if (File.Exists(path))
                {
                    node.LocationType = LocationType.Local;
                    node.IsNeedModify = File.GetLastWriteTime(path).Ticks < node.UpDateTime;
                    node.FileContent.LocalFilePath = path;
                }
            }
            foreach (RcfgxTreeNodeV2 child in node.Childs)
            {
                Link(child, node);
                if (child.LocationType == LocationType.Local)
                {
                    node.LocationType = LocationType.Local;
                    node.IsNeedModify |= child.IsNeedModify;
                }
            }
        }
    }
}
