/*
 * Holds tree-node data for a folder browser. Each node carries a path, a size text, a date, its
 * parent and children, a check flag, a depth level and the FolderBrowserModel that owns it. The
 * root, folder and file subclasses differ only in how Name maps onto ItemPath and in which default
 * icon they get. Renaming a folder or file node moves the item on disk and then repoints ItemPath.
 * Checking any node reports the change to its owner.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace CloudConfigManager
{
    /// <summary>
    /// 抽象节点类
    /// </summary>
    public abstract class BaseItem : Nova.Controls.AdvanceTreeView.Tree.NodeItem
    {
        private System.Drawing.Image _icon;

        public System.Drawing.Image Icon
        {
            get { return _icon; }
            set { _icon = value; }
        }

        public string ItemPath
        {
            get
            {
                return this._path;
            }
            set
            {
                this._path = value;
            }
        }
		
        private string _path = "";
        /// <summary>
        /// Shows "-" until a caller sets a real size.
        /// </summary>
        private string _size = "-";
        private DateTime _date;
        private BaseItem _parent;
        /// <summary>
        /// Starts null, and nothing here creates the list, so readers must check for null before
        /// using it.
        /// </summary>
        private List<BaseItem> children;
        private bool _isChecked;
        private int _level = 0;
        private FolderBrowserModel _owner;

        public string Size
        {
            get { return _size; }
            set { _size = value; }
        }

        public DateTime Date
        {
            get { return _date; }
            set { _date = value; }
        }

        public BaseItem Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        public List<BaseItem> Children
        {
            get { return children; }
            set { children = value; }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                // The value is stored before notifying, so OnNodesChanged sees the new state. A
                // node without an owner changes silently.
                _isChecked = value;
                if (this.Owner != null)
                    this.Owner.OnNodesChanged(this);
            }
        }

        public int Level
        {
            get { return _level; }
            set { _level = value; }
        }

        public FolderBrowserModel
            Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        private bool _isLeaf = false;
        [System.ComponentModel.DefaultValue(false)]
        public bool IsLeaf
        {
            get { return _isLeaf; }
            set { _isLeaf = value; }
        }
    }

    /// <summary>
    /// 根节点
    /// </summary>
    public class RootItem : BaseItem
    {
        public RootItem(string name, FolderBrowserModel owner, bool useNew)
        {
            this.ItemPath = name;
            this.Owner = owner;
            // With useNew set to true, no icon is assigned and Icon stays null.
            if(!useNew)
            {
                this.Icon = Properties.Resources.foldercloud;
            }
        }

        public override string Name
        {
            get { return this.ItemPath; }
            // Assignments are discarded, so the root's displayed name is always its ItemPath.
            set { }
        }
    }

    /// <summary>
    /// 文件夹节点
    /// </summary>
    public class FolderItem : BaseItem
    {
        public override string Name
        {
            get
            {
                // Name is the last path segment; for example, ItemPath "C:\cfg\site" gives "site".
                return System.IO.Path.GetFileName(this.ItemPath);
            }
            set
            {
                // Renaming keeps the item in the same parent folder. For example, ItemPath
                // "C:\cfg\old" with value "new" moves the directory to "C:\cfg\new". ItemPath is
                // updated only after Directory.Move returns, so a failed move, such as one onto an
                // existing target, throws and leaves the node unchanged.
                string directoryName = System.IO.Path.GetDirectoryName(this.ItemPath);
                string text = System.IO.Path.Combine(directoryName, value);
                System.IO.Directory.Move(this.ItemPath, text);
                this.ItemPath = text;
            }
        }

        public FolderItem(string name, BaseItem parent, FolderBrowserModel owner, bool useNew)
        {
            this.ItemPath = name;
            this.Parent = parent;
            this.Owner = owner;
            if(!useNew)
            {
                this.Icon = Properties.Resources.foldercloud;
            }
        }
    }

    /// <summary>
    /// 文件节点
    /// </summary>
    public class FileItem : BaseItem
    {
        public override string Name
        {
            get
            {
                return System.IO.Path.GetFileName(ItemPath);
            }
            set
            {
                string directoryName = System.IO.Path.GetDirectoryName(ItemPath);
                string text = System.IO.Path.Combine(directoryName, value);
                // Files use the same rename scheme with File.Move. The value replaces the whole
                // file name, so it must include any extension.
                System.IO.File.Move(ItemPath, text);
                ItemPath = text;
            }
        }

        public FileItem(string name, BaseItem parent, FolderBrowserModel owner, bool useNew)
        {
            this.ItemPath = name;
            this.Parent = parent;
            this.Owner = owner;
            if (!useNew)
            {
                this.Icon = Properties.Resources.filelocal;
            }
        }
    }
}
