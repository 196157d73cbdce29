/*
 * A user control that shows a FolderBrowserModel in a multi-column tree and forwards double-clicks
 * to subscribers of TreeNodeDoubleClick. The constructor builds the designer controls first, then
 * stores the model and service, applies the checkbox flag and places the model behind a
 * SortedTreeModel.
 */
using Nova.Controls.AdvanceTreeView.Tree;
using SyveTra.GigabitSystem.CloudServerManager.Service;
using SyveTra.GigabitSystem.DataClass;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace CloudConfigManager
{
    public partial class CloudTreeView : UserControl
    {
        private FolderBrowserModel _folderModel;
        private RcfgxManagerService _managerService;
        public TreeNodeDoubleClickEventHandler TreeNodeDoubleClick;
        public bool _isShowCheckBox = false;

        //获取下载的树形数据
        public List<SyveTra.GigabitSystem.CloudServerManager.V2.RcfgxTreeNodeV2> DownloadTreeNode
        {
            // Starts as an empty list, so callers can add to it without a null check unless it is
            // later replaced.
            get; set;
        } = new List<SyveTra.GigabitSystem.CloudServerManager.V2.RcfgxTreeNodeV2>();

        [System.ComponentModel.DefaultValue(false)]
        public bool IsShowCheckBox
        {
            get { return _isShowCheckBox; }
            set
            {
                _isShowCheckBox = value;
                
                // Redraws the tree after the flag is stored.
                this.treeView.Refresh();
            }
        }

        /// <summary>
        /// 构造一个云服务树形结构
        /// </summary>
        /// <param name="folderModel"></param>
        /// <param name="managerService"></param>
        public CloudTreeView(FolderBrowserModel folderModel, RcfgxManagerService managerService, bool isShowCheckBox)
        {
            InitializeComponent();
            this._folderModel = folderModel;
            this._managerService = managerService;
            // This must come after InitializeComponent, because the setter calls treeView.Refresh
            // and treeView is created there.
            this.IsShowCheckBox = isShowCheckBox;

            treeView.Model = new SortedTreeModel(folderModel);
            this.treeView.DoubleClick += TreeView_DoubleClick;
        }

        /// <summary>
        /// 双击节点触发外部事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeView_DoubleClick(object sender, EventArgs e)
        {
            // Nothing happens when no handler is attached. The sender passed on is the inner tree
            // view, not this control.
            TreeNodeDoubleClick?.Invoke(sender, e);
        }

    }

}
