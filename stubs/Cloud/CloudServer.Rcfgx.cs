// The configuration-file and firmware routes of the stand-in cloud server (see CloudServer.cs).
// A catalogue is a folder under the server's root: a folder a manufacturer, below it folders,
// configuration files (.rcfgx, .rcfg) and firmware packages (any other file). A file's description
// (Model, LCTVersion, Describe, CreateTime, Lamp_Number_List, Parsed_Decode_Ic, Parsed_Driver_Ic)
// is read from <file>.json beside it. TreeIDs count through rcfgx and then rcfgx-optimized, each
// folder's entries in name order, so they stay the same while the folders do.
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;

namespace Stubs.Cloud
{
    public sealed partial class CloudServer
    {
        private const string Catalogue = "rcfgx";
        private const string OptimizedCatalogue = "rcfgx-optimized";

        /// <summary>Both catalogues as trees (JSON as the client reads them), and each file's path by its TreeID.</summary>
        private Dictionary<string, JArray> Catalogues(out Dictionary<int, string> files)
        {
            files = new Dictionary<int, string>();
            int id = 0;
            var trees = new Dictionary<string, JArray>();
            foreach (string name in new[] { Catalogue, OptimizedCatalogue })
            {
                trees[name] = Entries(Path.Combine(root, name), files, ref id);
            }
            return trees;
        }

        private JArray Entries(string folder, Dictionary<int, string> files, ref int id)
        {
            var nodes = new JArray();
            if (!Directory.Exists(folder))
            {
                return nodes;
            }
            foreach (string path in Directory.GetFileSystemEntries(folder).Where(p => !p.EndsWith(".json")).OrderBy(p => p, StringComparer.Ordinal))
            {
                var node = new JObject { ["TreeID"] = ++id, ["Name"] = Path.GetFileName(path), ["UpDateTime"] = File.GetLastWriteTime(path).Ticks };
                if (Directory.Exists(path))
                {
                    node["NodeType"] = 0;
                    node["Childs"] = Entries(path, files, ref id);
                }
                else
                {
                    files[id] = path;
                    string about = path + ".json";
                    JObject content = File.Exists(about) ? JObject.Parse(File.ReadAllText(about)) : new JObject();
                    content["ID"] = id;
                    content["FilePath"] = path.Substring(root.Length).TrimStart(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '/');
                    string extension = Path.GetExtension(path).ToLowerInvariant();
                    node["NodeType"] = extension == ".rcfgx" || extension == ".rcfg" ? 1 : 2;
                    node["UID"] = id;
                    node["FileSize"] = (new FileInfo(path).Length + 1023) / 1024 + " KB";
                    node["FileContent"] = content;
                    node["Childs"] = new JArray();
                }
                nodes.Add(node);
            }
            return nodes;
        }

        private byte[] CatalogueFile(NameValueCollection query)
        {
            Catalogues(out Dictionary<int, string> files);
            return int.TryParse(query["id"], out int id) && files.TryGetValue(id, out string path) ? File.ReadAllBytes(path) : null;
        }
    }
}
