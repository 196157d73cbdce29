/*
 * Turns a tree of configuration nodes, fetched from the manager service or reused from an earlier
 * load, into the item model an advanced tree view displays. Loading puts the top-level nodes under
 * "ROOT" in TreeCacheV2; cloud loads are sorted by a pinyin key. The nodes are then converted
 * recursively into BaseItem objects stored under "ROOT" in Cache, and FileCache and
 * ManufacturerAndFileList are filled along the way. GetChildren serves the view from Cache and
 * caches each expanded item's children under "ItemPath#NodeID". RefreshTreeNode rebuilds the root
 * items and raises StructureChanged, while a BackgroundWorker drains a queue of items and raises
 * NodesChanged for each.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using Microsoft.International.Converters.PinYinConverter;
using Nova.Controls.AdvanceTreeView.Tree;
using SyveTra.GigabitSystem.CloudServerManager.V2;
using SyveTra.GigabitSystem.CloudServerManager.Service;
using SyveTra.GigabitSystem.Log;
using SyveTra.GigabitSystem.CloudServerManager;

namespace CloudConfigManager
{
	/// <summary>
	/// Implements the tree view's ITreeModel contract: GetChildren and IsLeaf answer the view's
	/// queries, and the events tell it what to reload.
	/// </summary>
	public class FolderBrowserModel : ITreeModel, IDisposable
	{
        #region 服务

        /// <summary>
        /// Needed for cloud loads: when it is null, ReadCloudTreeStruct adds no "ROOT" entry, so
        /// the TreeCacheV2["ROOT"] lookup that follows throws KeyNotFoundException.
        /// </summary>
        private RcfgxManagerService ManagerService { get; set; }

        #endregion


        #region 字段
        /// <summary>
        /// Chooses which service call fetches the tree: GetRcfgxTreeOptimizate when true,
        /// GetRcfgxTree(useNew) otherwise.
        /// </summary>
        private bool mIsOptmizied = false;

        /// <summary>
        /// When true, SetAllBaseItem and SetNodeUpdate skip their icon assignment; the flag is also
        /// passed to every item constructor and to GetRcfgxTree.
        /// </summary>
        private  readonly bool _useNew;

		/// <summary>
		/// Non-directory nodes become items only when their NodeType equals this value; other nodes
		/// are dropped together with their subtrees.
		/// </summary>
		public TreeNodeType Filter { get; set; }

        /// <summary>
        /// 屏幕带
        /// </summary>
        public List<string> ScreenBand { get; set; } 

        /// <summary>
        /// 厂家
        /// </summary>
        public List<Manufacturer> ManufacturerList { get; set; } 

		/// <summary>
        /// 控制卡缓存  树节点ID-Items 
        /// </summary>
        public Dictionary<string , List<BaseItem>> Cache = new Dictionary<string,List<BaseItem>>();


		/// <summary>
        /// rcfg树结构
        /// </summary>
        public Dictionary<string, List<RcfgxTreeNodeV2>> TreeCacheV2 = new Dictionary<string, List<RcfgxTreeNodeV2>>();

        /// <summary>
        /// 文件缓存 
        /// 文件ID-文件信息
        /// </summary>
        public Dictionary<int, RcfgxTreeNodeV2> FileCache = new Dictionary<int, RcfgxTreeNodeV2>();

        /// <summary>
        /// 厂家对应文件和大小
        /// </summary>
        public Dictionary<int, List<RcfgxTreeNodeV2>> ManufacturerAndFileList { get; set; } = new Dictionary<int, List<RcfgxTreeNodeV2>>();

        /// <summary>
        /// Runs ReadFilesProperties off the UI thread and reports each dequeued item back through
        /// ProgressChanged.
        /// </summary>
        private BackgroundWorker _worker;

		/// <summary>
		/// FIFO queue of items waiting to be announced through NodesChanged; ReadFilesProperties
		/// removes items from the front.
		/// </summary>
		private List<BaseItem> _itemsToRead;

        /// <summary>
        /// TreeID of the top-level node currently being converted; nodes with FileContent found
        /// beneath it are appended to ManufacturerAndFileList[_id]. UpdateTreeNodeOfUI sets a fixed
        /// value instead, so nodes are appended then only if that key already exists.
        /// </summary>
        private int _id;

        #endregion

		#region 构造
        /// <summary>
        /// Loads the tree at once. The order matters: the node list must be in TreeCacheV2 before
        /// RcfgxTreeNode2BaseItem reads TreeCacheV2["ROOT"].
        /// </summary>
        public FolderBrowserModel(RcfgxManagerService managerService, TreeNodeType filter,bool isOptmizied, bool useLocalData = false,bool useNew = false)
		{
            GC.Collect();
            GC.WaitForPendingFinalizers();
		    mIsOptmizied = isOptmizied;
		    ManagerService = managerService;
		    Filter = filter;
		    _useNew = useNew;
		    if (useLocalData)
		    {
		        SystemLogCtrl.Info("FolderBrowserModel本地加载");
		        // A local load reuses the static ExistInfoAll, which holds nodes only if an
		        // earlier cloud load by any instance stored them; otherwise the list is empty and
		        // the tree has no items.
		        ReadCloudTreeStruct_Local(ExistInfoAll);
		    }
		    else
		    {
		        SystemLogCtrl.Info("FolderBrowserModel云端载入");
		        ReadCloudTreeStruct(useNew);
		        // Saved in the static property so that later instances can load locally without
		        // calling the service.
		        ExistInfoAll = TreeCacheV2["ROOT"];
		    }
		    Cache.Add("ROOT", RcfgxTreeNode2BaseItem());
            _itemsToRead = new List<BaseItem>();
            _worker = new BackgroundWorker { WorkerReportsProgress = true };
            // Removing each handler before adding it keeps exactly one subscription per event.
            _worker.DoWork -= ReadFilesProperties;
            _worker.DoWork += ReadFilesProperties;
            _worker.ProgressChanged -= ProgressChanged;
            _worker.ProgressChanged += ProgressChanged;
            SystemLogCtrl.Info("FolderBrowserModel构造完成");
        }
        /// <summary>
        /// Builds an instance that has not loaded anything; GetChildren returns null for the root
        /// until ReadTreeStruct is called.
        /// </summary>
        public FolderBrowserModel(bool isOptmizied, RcfgxManagerService managerService, TreeNodeType filter,bool useNew = false)
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            mIsOptmizied = isOptmizied;
            ManagerService = managerService;
            Filter = filter;
            _useNew = useNew;
            _itemsToRead = new List<BaseItem>();
            _worker = new BackgroundWorker { WorkerReportsProgress = true };
            _worker.DoWork -= ReadFilesProperties;
            _worker.DoWork += ReadFilesProperties;
            _worker.ProgressChanged -= ProgressChanged;
            _worker.ProgressChanged += ProgressChanged;
            SystemLogCtrl.Info("FolderBrowserModel构造完成");
        }
        /// <summary>
        /// Same loading sequence as the first constructor. It may run only once per instance,
        /// because TreeCacheV2.Add and Cache.Add both throw ArgumentException when "ROOT" is
        /// already present.
        /// </summary>
        public void ReadTreeStruct(bool useLocalData = false)
        {
            if (useLocalData)
            {
                SystemLogCtrl.Info("FolderBrowserModel本地加载");
                ReadCloudTreeStruct_Local(ExistInfoAll);
            }
            else
            {
                SystemLogCtrl.Info("FolderBrowserModel云端载入");
                ReadCloudTreeStruct(_useNew);
                ExistInfoAll = TreeCacheV2["ROOT"];
            }
            Cache.Add("ROOT", RcfgxTreeNode2BaseItem());
        }



		#endregion

		#region 方法
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Each collection is set to null only when it was non-empty, so any use of the model
            // after Dispose can throw NullReferenceException.
            if (TreeCacheV2 != null && TreeCacheV2.Count > 0)
            {
                TreeCacheV2.Clear();
                TreeCacheV2 = null;
            }
            if (FileCache != null && FileCache.Count > 0)
            {
                FileCache.Clear();
                FileCache = null;
            }
            if (_itemsToRead != null && _itemsToRead.Count > 0)
            {
                _itemsToRead.Clear();
                _itemsToRead = null;
            }
            if (Cache != null && Cache.Count > 0)
            {
                Cache.Clear();
                Cache = null;
            }
            // Detaching the handlers keeps later worker events from calling into this instance.
            if (_worker != null)
            {
                _worker.DoWork -= ReadFilesProperties;
                _worker.ProgressChanged -= ProgressChanged;
            }
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// 服务超时取消请求
        /// </summary>
        public void CancleRequest()
        {
            if (ManagerService != null)
            {
                ManagerService.CancleRequest();
            }
        }

        /// <summary>
        /// 更新ui，刷新节点
        /// </summary>
        private List<BaseItem> UpdateTreeNodeOfUI()
        {
            // Rebuilds the root items from the cached node list without reloading from the
            // service; RefreshTreeNode clears FileCache first so that it is refilled here.
            _id = 65535;
            var list = new List<BaseItem>();
            //云端树结构
            List<RcfgxTreeNodeV2> rcfgxNodes = TreeCacheV2["ROOT"];
            foreach (var node in rcfgxNodes)
            {
                SetAllBaseItem(node, ref list);
            }
            return list;
        }

        /// <summary>
        /// cloudserver返回的RcfgxTreeNode转化为本地的BaseItem
        /// </summary>
        private List<BaseItem> RcfgxTreeNode2BaseItem()
        {
            var list = new List<BaseItem>();
            //云端树结构
            List<RcfgxTreeNodeV2> rcfgxNodes = TreeCacheV2["ROOT"];
            // Gives every top-level TreeID a fresh, empty list; Add throws if two top-level nodes
            // share a TreeID.
            ManufacturerAndFileList.Clear();
            foreach (var rcfgxNode in rcfgxNodes)
            {
                _id = rcfgxNode.TreeID;
                ManufacturerAndFileList.Add(rcfgxNode.TreeID, new List<RcfgxTreeNodeV2>());
                SetAllBaseItem(rcfgxNode, ref list);
            }
            return list;
        }

        /// <summary>
        /// 树节点赋值
        /// </summary>
        private void SetAllBaseItem(RcfgxTreeNodeV2 rcfgxNode,ref List<BaseItem> baseItems)
        {
            // Only top-level nodes (Level 0 or no Parent) are handled here; all other nodes are
            // ignored. Directories and nodes matching Filter become a RootItem, and both branches
            // differ only in IsLeaf.
            if (rcfgxNode.Level == 0 || rcfgxNode.Parent == null)
            {
                var item = new RootItem(rcfgxNode.Name, this, _useNew);
                if (rcfgxNode.NodeType == TreeNodeType.Directory)
                {
                    item.IsLeaf = false;
                    if (!_useNew)
                    {
                        // This sets the root icon before the children are built, so a modified
                        // descendant can overwrite it afterwards through SetNodeUpdate.
                        SetRootItem(rcfgxNode, ref item);
                    }
                    item.Level = rcfgxNode.Level;
                    item.NodeID = rcfgxNode.TreeID;
                    item.ItemPath = rcfgxNode.Name;
                    item.Size = rcfgxNode.FileSize;
                    // UpDateTime is read as a tick count by the DateTime(long) constructor.
                    item.Date = new DateTime(rcfgxNode.UpDateTime);
                    // The whole subtree is built eagerly, so each item's Children is complete
                    // before GetChildren first asks for it.
                    item.Children = GetTreeNodeChildren(item, rcfgxNode.Childs);
                    // FileCache keeps the first node seen for each TreeID; later nodes with the
                    // same ID are ignored.
                    if (!FileCache.ContainsKey(rcfgxNode.TreeID))
                    {
                        FileCache.Add(rcfgxNode.TreeID, rcfgxNode);
                    }
                    if (rcfgxNode.FileContent != null && ManufacturerAndFileList.ContainsKey(_id))
                    {
                        ManufacturerAndFileList[_id].Add(rcfgxNode);
                    }

                    baseItems.Add(item);
                }
                else if (Filter == rcfgxNode.NodeType)
                {
                    item.IsLeaf = true;
                    if (!_useNew)
                    {
                        SetRootItem(rcfgxNode, ref item);
                    }
                    item.Level = rcfgxNode.Level;
                    item.Size = rcfgxNode.FileSize;
                    item.NodeID = rcfgxNode.TreeID;
                    item.ItemPath = rcfgxNode.Name;
                    item.Date = new DateTime(rcfgxNode.UpDateTime);
                    // A file at the top level still gets children built from its Childs list.
                    item.Children = GetTreeNodeChildren(item, rcfgxNode.Childs);

                    if (!FileCache.ContainsKey(rcfgxNode.TreeID))
                    {
                        FileCache.Add(rcfgxNode.TreeID, rcfgxNode);
                    }
                    if (rcfgxNode.FileContent != null && ManufacturerAndFileList.ContainsKey(_id))
                    {
                        ManufacturerAndFileList[_id].Add(rcfgxNode);
                    }
                    baseItems.Add(item);
                }
            }
        }

        /// <summary>
        /// 设置ROOT 里面图片
        /// </summary>
        private void SetRootItem(RcfgxTreeNodeV2 rcfgxNode, ref RootItem rootItem)
        {
            // Picks one of six icons. For a directory, or a file matching Filter: local and
            // needing modification gives the update icon, local otherwise gives the local icon,
            // and any non-local node gives the cloud icon.
            if (rcfgxNode.NodeType == TreeNodeType.Directory)//目录
            {
                if (rcfgxNode.LocationType == LocationType.Local)
                {
                    if (rcfgxNode.IsNeedModify)//需要更新
                    {
                        rootItem.Icon = Properties.Resources.folderupdate;
                    }
                    else
                    {
                        rootItem.Icon = Properties.Resources.folderlocal;
                    }
                }
                else//云端
                {
                    rootItem.Icon = Properties.Resources.foldercloud;
                }
            }
            else if (Filter == rcfgxNode.NodeType)//文件
            {
                if (rcfgxNode.LocationType == LocationType.Local)//本地
                {
                    if (rcfgxNode.IsNeedModify)//需要更新
                    {
                        rootItem.Icon =Properties.Resources.fileupdate;
                    }
                    else
                    {
                        rootItem.Icon = Properties.Resources.filelocal;
                    }
                }
                else//云端
                {
                    rootItem.Icon = Properties.Resources.filecloud;
                }
            }
        }

        /// <summary>
        /// Walks from the item up through Parent to the root and gives every item on the way the
        /// update icon, file or folder by IsLeaf, so one modified node flags its whole ancestor
        /// chain.
        /// </summary>
        private void SetNodeUpdate(BaseItem rootItem)
        {
            while (rootItem != null)
            {
                if (!_useNew)
                {
                    rootItem.Icon = rootItem.IsLeaf ? (Image)Properties.Resources.fileupdate : Properties.Resources.folderupdate;
                    
                }
                rootItem = rootItem.Parent;
            }
        }

        /// <summary>
        /// 递归读取树结构 缓存
        /// </summary>
        private List<BaseItem> GetTreeNodeChildren(BaseItem rootItem, List<RcfgxTreeNodeV2> childs)
        {
            // Recursive: every directory child builds its own subtree through this method, down to
            // nodes without children.
            var list = new List<BaseItem>();
            if (childs == null || childs.Count == 0)
                return list;
            foreach (var child in childs)
            {
                if (child.NodeType == TreeNodeType.Directory)//目录
                {
                    // Parent is set in the initializer so that SetNodeUpdate, called next, and
                    // GetPath can walk upward.
                    BaseItem item = new FolderItem(child.Name, rootItem, this, _useNew)
                    {
                        IsLeaf = false,
                        Parent = rootItem
                    };
                    // Runs before this folder's children are built, so an update icon set later by
                    // a modified descendant replaces the local or cloud icon chosen here.
                    SetBaseItem(child, ref item);
                    item.Level = child.Level;
                    item.NodeID = child.TreeID;
                    item.Children = GetTreeNodeChildren(item, child.Childs);
                    item.Size = child.FileSize;
                    item.Date = new DateTime(child.UpDateTime);
                    item.ItemPath = child.Name;
                    if (!FileCache.ContainsKey(child.TreeID))
                    {
                        FileCache.Add(child.TreeID, child);
                    }
                    if (child.FileContent != null && ManufacturerAndFileList.ContainsKey(_id))
                    {
                        ManufacturerAndFileList[_id].Add(child);
                    }
                    list.Add(item);
                }
                else if (Filter == child.NodeType)//文件
                {
                    // File items get no Children here, so nodes beneath a file are not added to
                    // the tree, FileCache or ManufacturerAndFileList.
                    BaseItem item = new FileItem(child.Name, rootItem, this, _useNew)
                        {
                            IsLeaf = true,
                            Parent = rootItem,
                            NodeID = child.TreeID,
                            Level = child.Level
                        };
                    SetBaseItem(child, ref item);
                    item.Size = child.FileSize;
                    item.Date = new DateTime(child.UpDateTime);
                    item.ItemPath = child.Name;
                    if (!FileCache.ContainsKey(child.TreeID))
                    {
                        FileCache.Add(child.TreeID, child);
                    }
                    if (child.FileContent != null && ManufacturerAndFileList.ContainsKey(_id))
                    {
                        ManufacturerAndFileList[_id].Add(child);
                    }
                    list.Add(item);
                }
            }
            return list;
        }


        /// <summary>
        /// 树节点状态刷新
        /// </summary>
        private void SetBaseItem(RcfgxTreeNodeV2 child, ref BaseItem item)
        {
            // In the _useNew mode only local nodes needing modification are passed on; no local or
            // cloud icon is assigned.
            if (_useNew)
            {
                if (child.LocationType == LocationType.Local && child.IsNeedModify)
                {
                    SetNodeUpdate(item);
                }
            }
            else
            {
                if (child.NodeType == TreeNodeType.Directory)//目录
                {
                    if (child.LocationType == LocationType.Local)//本地
                    {
                        if (child.IsNeedModify)//更新图标
                        {
                            SetNodeUpdate(item);
                        }
                        else
                        {
                            item.Icon = Properties.Resources.folderlocal;
                        }
                    }
                    else//云端
                    {
                        item.Icon = Properties.Resources.foldercloud;
                    }
                }
                else if (Filter == child.NodeType)//文件
                {
                    if (child.LocationType == LocationType.Local)//本地
                    {
                        if (child.IsNeedModify)//更新图标
                        {
                            SetNodeUpdate(item);
                        }
                        else
                        {
                            item.Icon = Properties.Resources.filelocal;
                        }
                    }
                    else//云端
                    {
                        item.Icon = Properties.Resources.filecloud;
                    }
                }
            }
            
        }

        /// <summary>
        /// 获取云端树结构
        /// </summary>
        private void ReadCloudTreeStruct(bool useNew)
        {
            // Builds ScreenBand and ManufacturerList again from the sorted top-level nodes, so
            // both follow the same pinyin order as the tree.
            List<RcfgxTreeNodeV2> nodesA = new List<RcfgxTreeNodeV2>();
            ScreenBand = new List<string>();
            ManufacturerList = new List<Manufacturer>();
            if (ManagerService != null)
            {
                if (mIsOptmizied)
                {
                    // The sort key is GetTotalPingYin of the name; that method returns null for a
                    // null or empty name, and such nodes sort first under the default string
                    // comparison.
                    nodesA = ManagerService.GetRcfgxTreeOptimizate().OrderBy(r => GetTotalPingYin(r.Name))
                                          .ToList();
                }
                else
                {
                    nodesA = ManagerService.GetRcfgxTree(useNew).OrderBy(r =>  GetTotalPingYin(r.Name))
                                          .ToList();
                }
                foreach (var rcfgxNodeV2 in nodesA)
                {
                    ScreenBand.Add(rcfgxNodeV2.Name);
                    ManufacturerList.Add(new Manufacturer
                    {
                        Name = rcfgxNodeV2.Name,
                        ID = rcfgxNodeV2.TreeID
                    });
                }
                // Throws ArgumentException if "ROOT" was added earlier.
                TreeCacheV2.Add("ROOT", nodesA);
            }
        }

        /// <summary>
        /// 获取本地树结构
        /// </summary>
        private void ReadCloudTreeStruct_Local(List<RcfgxTreeNodeV2> localInfo )
        {
            // Keeps the order of the given list without sorting; a list saved by a cloud load is
            // already sorted.
            ScreenBand = new List<string>();
            ManufacturerList = new List<Manufacturer>();
            foreach (RcfgxTreeNodeV2 node in localInfo)
            {
                ScreenBand.Add(node.Name);
                ManufacturerList.Add(new Manufacturer
                {
                    Name = node.Name,
                    ID = node.TreeID
                });
            }
            TreeCacheV2.Add("ROOT", localInfo);
        }

        /// <summary>
        /// 转拼音
        /// </summary>
        public string GetTotalPingYin(string str)
        {
            // Builds a latin sort key by replacing each Chinese character that ChineseChar
            // recognises with a pinyin reading.
            if (string.IsNullOrEmpty(str)) return null;
            var output = new List<string>();
            int last = 0;
            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                //Check to see if c is recognized as a simplified or traditional Chinese character
                if (ChineseChar.IsValidChar(c))
                {
                    //Append sub-string since last found character
                    if (i > last)
                    {
                        output.Add(str.Substring(last, i - last));
                    }


                    //c is a character that we recognize as simplified or traditional Chinese
                    var chineseChar = new ChineseChar(c);
                    // Uses the first listed reading and drops its final character, the tone number
                    // in the library's format, then lowercases the rest; for characters with
                    // several readings, only the first one counts.
                    output.Add(chineseChar.Pinyins.First().Substring(0, chineseChar.Pinyins.First().Length - 1)
                                          .ToLower());


                    //Update pointer to point immediately after the Chinese character
                    last = i + 1;
                }
                else
                {
                    //c is some other character like an english letter or bracket
                    //just append the english letter or bracket to our list
                    output.Add(c.ToString());
                }
            }


            //Append the trailing part of the string if necessary
            if (str.Length > last)
            {
                output.Add(str.Substring(last, str.Length - last));
            }

            return string.Join("", output);
        }

        /// <summary>
        /// 更新ROOT
        /// </summary>
        internal void RefreshTreeNode()
        {
            // Clearing Cache also drops the "ItemPath#NodeID" entries, so GetChildren reads
            // Children from the newly built items instead of the old ones.
            FileCache.Clear();
            Cache.Clear();
            Cache.Add("ROOT", UpdateTreeNodeOfUI());
            // Signals the view to reload the whole tree, since every item object has been
            // replaced.
            OnStructureChanged();
        }
        #endregion

        #region 线程
        private void ReadFilesProperties(object sender, DoWorkEventArgs e)
		{
			// Runs on the worker thread. Items are taken from the front, with a 50 ms pause
			// between them, and ReportProgress passes each one to ProgressChanged on the thread's
			// synchronization context.
			while (_itemsToRead.Count > 0) 
			{ 
				BaseItem bi = _itemsToRead[0];
				_itemsToRead.RemoveAt(0);
				System.Threading.Thread.Sleep(50);
				_worker.ReportProgress(0, bi); 
			}
		}

		private void ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			BaseItem bi = e.UserState as BaseItem;
			// Raises NodesChanged so the view redraws that single item.
			OnNodesChanged(bi);
		}
		#endregion
		
		#region 树节点
		/// <summary>
		/// Builds the path from the root down to the item. For example, a file under a folder under
		/// a root item pushes file, folder, root, and Stack.ToArray returns them in pop order:
		/// root, folder, file.
		/// </summary>
		private TreePath GetPath(BaseItem item)
		{
			if (item == null)
				return TreePath.Empty;

			Stack<object> stack = new Stack<object>();
			while (item != null)
			{
				stack.Push(item);
				item = item.Parent;
			}
			return new TreePath(stack.ToArray());
		}
		#endregion

		#region ITreeModel Members
		/// <summary>
		/// An empty path asks for the top level, which is served from Cache["ROOT"], or null before
		/// anything has been loaded. Otherwise the key joins the path and ID, for example
		/// "ScreenA#12". The last node's Children is cached under that key on first access, and a
		/// last node that is not a BaseItem yields null.
		/// </summary>
		public IEnumerable GetChildren(TreePath treePath)
		{
		    List<BaseItem> items = null;

			if (treePath.IsEmpty())
            {
                if (Cache.ContainsKey("ROOT"))
				    items = Cache["ROOT"];
                else
                {
                    return null;
                }
			}
			else
			{
				var dirItem = treePath.LastNode as BaseItem;
				if (dirItem != null)
				{
                    if (Cache.ContainsKey((dirItem.ItemPath + "#" + dirItem.NodeID)))
                        items = Cache[(dirItem.ItemPath + "#" + dirItem.NodeID)];
                    else
                    {
                        try
                        {
                            items = dirItem.Children;
                        }
                        catch (IOException)
                        {
                            // An IOException returns null and caches nothing, so the next call
                            // tries Children again.
                            return null;
                        }
                        if (!Cache.ContainsKey((dirItem.ItemPath + "#" + dirItem.NodeID))) Cache.Add((dirItem.ItemPath + "#" + dirItem.NodeID), items);
                    }
				}
			}
		    return items;
		}

		public bool IsLeaf(TreePath treePath)
		{
            // Leafness depends on the item's type, not its IsLeaf property, so a top-level file
            // built as a RootItem is treated as expandable.
            return treePath.LastNode is FileItem;
		}

        public event EventHandler<TreeModelEventArgs> NodesChanged;
        internal void OnNodesChanged(BaseItem item)
        {
            if (NodesChanged != null)
            {
                // The event names the parent's path and the item as its child; a top-level item
                // has no Parent, so GetPath returns TreePath.Empty.
                TreePath path = GetPath(item.Parent);
                NodesChanged(this, new TreeModelEventArgs(path, new object[] { item }));
            }
        }

		public event EventHandler<TreeModelEventArgs> NodesInserted;

		public event EventHandler<TreeModelEventArgs> NodesRemoved;
        public event EventHandler<TreePathEventArgs> StructureChanged;
		/// <summary>
		/// An empty TreePathEventArgs makes the view reload the tree from the root.
		/// </summary>
		public void OnStructureChanged()
		{
			if (StructureChanged != null)
				StructureChanged(this, new TreePathEventArgs());
		}
        /// <summary>
        /// Static, so it is shared by every instance: cloud loads overwrite it, and local loads
        /// read it.
        /// </summary>
        public static List<RcfgxTreeNodeV2> ExistInfoAll { get; set; } = new List<RcfgxTreeNodeV2>();
		#endregion
	}
}
