/*
 * Shows a tree of remote configuration and firmware files, lets the user search and filter it, and
 * hands back one chosen file path through RcfgxFilePath with DialogResult.OK. Load disables the
 * form and shows a wait panel, then a background Task builds the download service and tree model,
 * and a continuation switches back to the UI thread to re-enable the controls. The fields
 * managerService and folderModel are shared by every handler, and SearchByKeyword replaces
 * folderModel on each search. The checkboxes in the pop-up flowLayoutPanel and the keyword box
 * feed SearchByKeyword. Messages and child dialogs use the language table and file that
 * UpdateLanguage stores.
 */
using CloudConfigManager.Properties;
using Nova.Control;
using Nova.Control.WatermarkTextBox;
using Nova.Controls.AdvanceTreeView.Tree;
using Nova.Controls.AdvanceTreeView.Tree.NodeControls;
using SyveTra.GigabitSystem.CloudServerManager;
using SyveTra.GigabitSystem.CloudServerManager.Extensions;
using SyveTra.GigabitSystem.CloudServerManager.Service;
using SyveTra.GigabitSystem.CloudServerManager.V2;
using SyveTra.GigabitSystem.Common;
using SyveTra.GigabitSystem.Log;
using Nova.Resource.Language;
using Nova.Windows.Forms;
using ProgressControls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace CloudConfigManager
{
    /// <summary>
    /// 新的接收卡配置获取界面
    /// </summary>
    public partial class Frm_ScanboardConfigNew : Form, ILCTFunctionForm
    {
        /// <summary>
        /// 云端界面语言hash表
        /// </summary>
        private Hashtable _hsLangTable;

        /// <summary>
        /// 树形模型
        /// </summary>
        private FolderBrowserModel folderModel;

        /// <summary>
        /// 配置树管理服务
        /// </summary>
        private RcfgxManagerService managerService;

        /// <summary>
        /// 是否是光标优化后的早前用的配置文件
        /// </summary>
        private bool mIsOpmtmizied;

        /// <summary>
        /// 选中的rcfgx文件路径
        /// </summary>
        public string RcfgxFilePath { get; private set; }
        /// <summary>
        /// 设置树节点类型
        /// </summary>
        public TreeNodeType TreeNodeType;

        /// <summary>
        /// 创建一个新的接受卡配置获取窗口
        /// </summary>
        /// <param name="filter">类型</param>
        /// <param name="isOptmizied">是否是光标优化后的早前用的配置文件</param>
        public Frm_ScanboardConfigNew(TreeNodeType filter, bool isOptmizied = false)
        {
            //初始化
            this.StartPosition = FormStartPosition.CenterScreen;
            InitializeComponent();
            // The node-type filter is read again by the Load task, by every SearchByKeyword
            // rebuild and by the download dialog, so it must be set before Load runs.
            TreeNodeType = filter;
            //光标优化后的早前用的配置文件
            mIsOpmtmizied = isOptmizied;
        }

        public CustomFilterFrm FilterFrm = new CustomFilterFrm();

        /// <summary>
        /// Runs when the form loads, and crystalButton_Search_Click also calls it with null
        /// arguments to retry the whole load when the tree has no items.
        /// </summary>
        private void Frm_ScanboardConfigNew_Load(object sender, EventArgs e)
        {
            // The task is only created here and started at the end of this method, so the controls
            // are disabled before the background work can finish.
            Task task1 = new Task(() =>
            {
                InitializeTreeWithLocal(TreeNodeType, mIsOpmtmizied);
            });
            // InitializeTreeWithLocal catches its own exceptions, so this continuation runs after
            // both success and failure. It runs on a pool thread and must marshal through Invoke.
            task1.ContinueWith((t) =>
            {
                //等待句柄创建完后
                while (!this.IsHandleCreated)
                {
                    // Invoke needs a window handle, so the pool thread waits in 10 ms steps until
                    // the handle exists.
                    System.Threading.Thread.Sleep(10);
                }
                this.Invoke(new Action(() =>
                {
                    treeView.Visible = true;
                    crystalButton_Download.Enabled = true;
                    crystalButton_Filter.Enabled = true;
                    crystalButton_Search.Enabled = true;
                    pnlLoadFile.Visible = false;
                    this.Enabled = true; //控制窗体控件可用，解除禁止操作窗体
                    // An item count of zero covers both a failed load (the model was never set)
                    // and an empty tree, and both show the failure tip.
                    if (treeView.ItemCount == 0)
                    {
                        lb_FaileTip.Visible = true;
                        lb_FaileTip.Text = CloudLanagueConfig.GetCustomMessage("lb_FaileTip", "查询失败，请您重新搜索或筛选");
                    }
                    else
                    {
                        lb_FaileTip.Visible = false;
                    }
                }));
            });
            // Passing true hides panel_webError, the offline-file notice.
            SetStateVisible(true);
            // The form stays disabled until the continuation sets Enabled back to true on the UI
            // thread.
            this.Enabled = false; //禁止操作窗体
            treeView.Visible = false;
            lb_FaileTip.Visible = false;
            pnlLoadFile.Visible = true;

            //按钮交互不可点击
            crystalButton_Download.Enabled = false;
            crystalButton_Filter.Enabled = false;
            crystalButton_Search.Enabled = false;

            //启动动画线程
            progressIndicator_Wait.AnimationSpeed = 50;
            // The animation keeps running after loading; only the firmware path in
            // TreeView_DoubleClick stops it.
            progressIndicator_Wait.Start();
            //文件下载
            task1.Start();
        }

        /// <summary>
        /// 初始化树
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="isOptmizied"></param>
        private void InitializeTreeWithLocal(TreeNodeType filter, bool isOptmizied)
        {
            // This runs on the background task. Any exception is only logged, which leaves
            // treeView.Model unset, so the continuation then sees zero items.
            try
            {
                //读取配置获取文件管理服务器地址
                CloudServerConfig cloudConfig = CloudServerConfigManager.ReadCloudServerConfigInfo(System.Windows.Forms.Application.StartupPath + "\\Config\\CloudServerConfig.xml");
                // The service host comes from Config\CloudServerConfig.xml under the application
                // start-up folder.
                managerService = new RcfgxManagerService(cloudConfig.RcfgxHost);  //获取管理文件服务

                // The initial model is built with false as its fourth argument, while
                // SearchByKeyword rebuilds it with true.
                folderModel = new FolderBrowserModel(managerService, filter, isOptmizied, false, false);
                // Setting the model touches a control from the background thread, so the call is
                // made through Invoke.
                this.Invoke(new Action(() =>
                {
                    treeView.Model = new SortedTreeModel(folderModel);
                    // The handler is removed before it is added, so a repeated load (a retry from
                    // Search) still attaches it only once. Otherwise one double click would open
                    // the dialogs twice.
                    treeView.DoubleClick -= TreeView_DoubleClick;
                    treeView.DoubleClick += TreeView_DoubleClick;
                }));

                //初始化屏幕带筛选框
                this.InitializeContentMenuStrip(folderModel.ScreenBand);
            }
            catch (Exception ex)
            {
                // The error is logged and not shown, so the only visible sign of failure is the
                // failure tip.
                SystemLogCtrl.Error("异常：" + ex.ToString());
            }
        }

        /// <summary>
        /// 设置网络提示消息的显示或隐藏
        /// </summary>
        /// <param name="isOnline"></param>
        private void SetStateVisible(bool isOnline)
        {
            //在非UI线程调用该方法报错
            if (this.InvokeRequired)
            {
                // BeginInvoke queues the same call to run on the UI thread and returns without
                // waiting for it.
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    this.SetStateVisible(isOnline);
                }));
            }
            else
            {
                if (isOnline == false)
                {
                    panel_webError.Visible = true;
                }
                else
                {
                    panel_webError.Visible = false;
                }
            }
        }

        /// <summary>
        /// 树双击事件
        /// </summary>
        private void TreeView_DoubleClick(object sender, EventArgs e)
        {
            // The event arguments are cast to MouseEventArgs to get the click position in
            // tree-control coordinates.
            Point p = new Point(((MouseEventArgs)e).Location.X, ((MouseEventArgs)e).Location.Y);
            var treeNode = treeView.GetNodeAt(p);

            if (treeNode == null)
                return;

            //寻找点击的树节点
            List<RcfgxTreeNodeV2> tree = folderModel.TreeCacheV2["ROOT"];
            // The clicked visual node is resolved against the cached ROOT list, which after a
            // search holds the filtered tree.
            RcfgxTreeNodeV2 clickNode = FindClickTreeNode(treeNode, tree);
            if (clickNode == null)
                return;
            // Folders do nothing on a double click; treeView_Click expands and collapses them.
            if (clickNode.NodeType != TreeNodeType.Folder)
            {
                //显示rcfgx文件
                string failInfo = "";
                bool result;
                SyveTra.GigabitSystem.SystemConfig.PingBossErrorCode errorCode = SyveTra.GigabitSystem.SystemConfig.PingBossErrorCode.SUCCESS;
                // Only the clicked node is downloaded. On success, RcfgxFile nodes open the detail
                // dialog and any other non-folder type opens the firmware dialog.
                result = managerService.DownLoadRcfgx(new List<RcfgxTreeNodeV2> { clickNode }, null, out failInfo, out errorCode, false);
                if (result)
                {
                    if (clickNode.NodeType == TreeNodeType.RcfgxFile)
                    {
                        //接收卡配置文件
                        Frm_ConfigDetailInfo dlg = new Frm_ConfigDetailInfo(managerService, clickNode) { StartPosition = FormStartPosition.CenterParent };
                        // The child dialog gets the language file this form received through
                        // UpdateLanguage.
                        dlg.UpdateLanguage(cloudlangFile);
                        // An OK from the detail dialog closes this form with OK and the dialog's
                        // chosen path.
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            //操作close
                            this.DialogResult = DialogResult.OK;
                            this.RcfgxFilePath = dlg.RcfgxFilePath;
                            this.Close();
                        }
                    }
                    else
                    {
                        //停止动画
                        progressIndicator_Wait.Stop();
                        // DoEvents lets the stopped indicator repaint before the modal firmware
                        // dialog blocks the message loop.
                        Application.DoEvents();
                        //更新界面处理事件一定是ui线程
                        if (this.InvokeRequired)
                        {
                            // Mouse events arrive on the UI thread, so the direct call in the else
                            // branch is the usual path.
                            this.Invoke(new MethodInvoker(() =>
                            {
                                ShowFirmwareInfo(clickNode);
                            }));
                        }
                        else
                        {
                            ShowFirmwareInfo(clickNode);
                        }
                    }
                }
                else
                {
                    // The failure detail is appended in brackets only when it is non-empty. For
                    // example, failInfo "timeout" logs 文件下载失败【timeout】.
                    SystemLogCtrl.Error("文件下载失败" + (string.IsNullOrEmpty(failInfo) ? "" : "【" + failInfo + "】"));
                    string msgString = string.Empty;
                    // The built-in Chinese text is used when the language table has no
                    // MSG_DownloadFailed entry.
                    if (!CustomTransform.GetLanguageString("MSG_DownloadFailed", _hsLangTable, out msgString))
                    {
                        msgString = "文件下载失败";
                    }
                    CustomMessageBox.ShowTopMostCustomMessageBox(this.ParentForm, msgString, "", MessageBoxButtons.OK, MessageBoxIconType.Warning);
                }
            }

            return;
        }

        /// <summary>
        /// 显示固件包信息界面
        /// </summary>
        /// <param name="clickNode"></param>
        private void ShowFirmwareInfo(RcfgxTreeNodeV2 clickNode)
        {
            //选中的是固件包文件
            Frm_FirmwareInfo firmwareDlg = new Frm_FirmwareInfo(clickNode, false) { StartPosition = FormStartPosition.CenterParent };
            // TopMost keeps the firmware dialog above other windows while it is shown modally.
            firmwareDlg.Activate();
            firmwareDlg.BringToFront();
            firmwareDlg.TopMost = true;
            // On OK, the path handed back to the caller is the firmware save path and not an rcfgx
            // path.
            if (firmwareDlg.ShowDialog() == DialogResult.OK)
            {
                //操作close
                this.RcfgxFilePath = firmwareDlg.FirmwareSavePath; ;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// 树节点点击（某些节点数据为空）
        /// </summary>
        private void treeView_Click(object sender, EventArgs e)
        {
            try
            {
                // Any click inside the tree closes the filter pop-up.
                if (flowLayoutPanel.Visible == true) flowLayoutPanel.Visible = false;
                Point p = new Point(((MouseEventArgs)e).Location.X, ((MouseEventArgs)e).Location.Y);
                var treeNode = treeView.GetNodeAt(p);

                if (treeNode == null)
                    return;
                // For nodes that have children, clicks left of 20 pixels per level are ignored.
                // For example, a level-2 folder ignores X below 40.
                if (!treeNode.IsLeaf && p.X < 20 * treeNode.Level)
                {
                    return;
                }

                //寻找点击的树节点
                List<RcfgxTreeNodeV2> tree = folderModel.TreeCacheV2["ROOT"];
                RcfgxTreeNodeV2 clickNode = FindClickTreeNode(treeNode, tree);
                // A single click on a folder toggles it: an expanded folder collapses and a
                // collapsed one expands.
                if (clickNode.NodeType == TreeNodeType.Folder)
                {
                    //说明是文件夹 进行展开或者隐藏树
                    if (treeNode.IsExpanded)
                    {
                        treeNode.Collapse(true);
                    }
                    else
                    {
                        treeNode.Expand(true);
                    }
                }
            }
            catch (Exception ex)
            {
                SystemLogCtrl.Error("异常：" + ex.ToString());
            }
        }

        /// <summary>
        /// 寻找树结点匹配
        /// </summary>
        /// <param name="treeNode"></param>
        /// <param name="tree"></param>
        /// <returns></returns>
        private RcfgxTreeNodeV2 FindClickTreeNode(TreeNodeAdv treeNode, List<RcfgxTreeNodeV2> tree)
        {
            // Depth-first search in list order: each item's TreeID is compared with the NodeID of
            // the node's Tag, and the search descends into Childs before moving on. The first
            // match wins and null comes back when nothing matches. Example: with ROOT = [A, B] and
            // the target under A's second child, A's subtree is searched and B is never visited.
            RcfgxTreeNodeV2 findNode = null;
            foreach (var item in tree)
            {
                //每棵树根节点一定是TreeViewAdv.Root的子节点
                if (item.TreeID == ((BaseItem)treeNode.Tag).NodeID)
                {
                    findNode = item;
                    break;
                }
                else
                {
                    if (item.Childs != null && item.Childs.Count > 0)
                    {
                        findNode = FindClickTreeNode(treeNode, item.Childs);
                        if (findNode != null)
                        {
                            break;//已经找到，就不在继续遍历
                        }
                    }
                }
            }
            return findNode;
        }

        /// <summary>
        /// 初始化多屏带筛选控件
        /// </summary>
        /// <param name="screenBand"></param>
        private void InitializeContentMenuStrip(List<string> screenBand)
        {
            try
            {
                // Called from the background load task, so the controls are built on the UI
                // thread.
                this.Invoke(new Action(() =>
                {
                    // The old checkboxes are cleared first, so a reload does not duplicate the
                    // band list.
                    flowLayoutPanel.Controls.Clear();
                    //加载一个全选
                    CheckBox cbItemAll = new CheckBox()
                    {
                        Name = "cb_ItemAll",
                        Size = new Size(130, 20),
                        Text = CloudLanagueConfig.GetCustomMessage(_hsLangTable, "ItemAll", "全选"),
                        Margin = new Padding(3),
                        ThreeState = true,
                        CheckState = CheckState.Checked

                    };
                    // CheckedChanged fires only when Checked flips. For a three-state box, Checked
                    // is true in both the Checked and Indeterminate states.
                    cbItemAll.CheckedChanged += new EventHandler(CheckAll_CheckedChanged);
                    flowLayoutPanel.Controls.Add(cbItemAll);
                    //添加屏幕带筛选列表
                    foreach (var item in screenBand)
                    {
                        CheckBox cb_item = new CheckBox()
                        {
                            Name = $"cb_{item}",
                            Size = new Size(130, 20),
                            Text = item,
                            Margin = new Padding(3),
                            ThreeState = false,
                            CheckState = CheckState.Checked
                        };
                        // Band boxes use Click, so only user clicks trigger a search. Setting
                        // their CheckState in code, as CheckAll_CheckedChanged does, does not.
                        cb_item.Click += new EventHandler(CheckBox_CheckedChanged);
                        flowLayoutPanel.Controls.Add(cb_item);
                    }
                }));
            }
            catch (Exception ex)
            {
                SystemLogCtrl.Error(ex.Message);
            }
        }

        /// <summary>
        /// 筛选框的子项点击事件--全选按钮修改成三态直接取消全选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // A band click marks the select-all box Indeterminate, unless it already is, and then
            // reruns the search with the new band set.
            CheckBox check = sender as CheckBox;
            if (check != null)
            {
                foreach (var cb in flowLayoutPanel.Controls)
                {
                    var itemCb = cb as CheckBox;
                    if (itemCb != null)
                    {
                        if (itemCb.Name == "cb_ItemAll")
                        {
                            if (itemCb.CheckState != CheckState.Indeterminate)
                            {
                                itemCb.CheckState = CheckState.Indeterminate;
                                break;
                            }
                        }
                    }
                }
            }
            this.SearchByKeyword();
        }

        /// <summary>
        /// 筛选框的全选按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckAll_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox check = sender as CheckBox;
            if (check != null)
            {
                // An Indeterminate select-all leaves the band boxes unchanged and skips the
                // search.
                if (check.CheckState == CheckState.Indeterminate) return;//三态情况下 点击全选选择框会取消全选状态
                // Every band box takes the select-all state, and because their Click events do not
                // fire, only the one search below runs.
                foreach (var cb in flowLayoutPanel.Controls)
                {
                    var itemCb = cb as CheckBox;
                    if (itemCb != null)
                    {
                        //跳过第一个选项
                        if (itemCb.Name == "cb_ItemAll")
                        {
                            continue;
                        }
                        itemCb.CheckState = check.CheckState;
                    }
                }
            }
            this.SearchByKeyword();
        }

        /// <summary>
        /// 使用node的 name列，编辑 始终被取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _name_EditorShowing(object sender, CancelEventArgs e)
        {
            // Make cell not editable if tag is root item, but still selectable of course.
            if (treeView.CurrentNode.Tag is RootItem)
                e.Cancel = true;
        }

        /// <summary>
        /// 保存离线文件
        /// </summary>
        private void crystalButton_Download_Click(object sender, EventArgs e)
        {
            // Opening the download dialog closes the filter pop-up first.
            if (flowLayoutPanel.Visible == true) flowLayoutPanel.Visible = false;
            // The download dialog gets the live service, the current model and the keyword text,
            // so it works on the same data the tree shows.
            Frm_DownloadFile frmDownLoadFirmware = new Frm_DownloadFile(managerService, folderModel, this.TreeNodeType
                , mIsOpmtmizied, textBox_Keyword.Text);
            frmDownLoadFirmware.StartPosition = FormStartPosition.CenterParent;
            frmDownLoadFirmware.UpdateLanguage(cloudlangFile);
            frmDownLoadFirmware.ShowDialog();
        }

        /// <summary>
        /// This button is hidden in the designer; the handler still works whenever the button is
        /// shown.
        /// </summary>
        private void crystalButton_LoadFromLocation_Click(object sender, EventArgs e)
        {
            string fileString = string.Empty;
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            if (!CustomTransform.GetLanguageString("ScannerConfigFile", _hsLangTable, out fileString))
            {
                fileString = "接收卡配置文件";
            }
            // The filter lists both .rcfgx and .rcfg files under one localized label.
            openFileDialog1.Filter = fileString + "(*.rcfgx/*.rcfg)|*.rcfgx;*.rcfg";
            // Choosing a file ends this form at once with OK and the chosen local path.
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                this.DialogResult = DialogResult.OK;
                this.RcfgxFilePath = openFileDialog1.FileName;
                this.Close();
            }
            // A cancelled dialog leaves FileName empty, so only a chosen file is reported to
            // ShenceDataTransfer.
            if (("" != openFileDialog1.FileName))
            {
                Hashtable _hashtable_transfer = new Hashtable();
                _hashtable_transfer.Add("file_name_var", openFileDialog1.FileName);
                ShenceDataTransfer.TransferData("本地加载", _hashtable_transfer);
            }
        }

        private void crystalButton_Search_Click(object sender, EventArgs e)
        {
            if (flowLayoutPanel.Visible == true) flowLayoutPanel.Visible = false;
            // A zero count after an earlier load or search reruns the full load, which rebuilds
            // the service and model from scratch.
            if (treeView.ItemCount == 0)
            {
                //上次无法连接重新搜索
                Frm_ScanboardConfigNew_Load(null, null);
            }
            else
            {
                //上次已经连接好了

                //搜索时-需要进行当前搜索过滤新的表格
                SearchByKeyword(true);
                if (treeView.ItemCount == 0)
                {
                    lb_FaileTip.Visible = true;
                    lb_FaileTip.Text = CloudLanagueConfig.GetCustomMessage("NoSearchRes", "无搜索结果");
                }
                else
                {
                    lb_FaileTip.Visible = false;
                    // Hiding and then showing the tree makes it redraw with the rebuilt model.
                    treeView.Visible = false;
                    treeView.Visible = true;
                }

            }
        }

        /// <summary>
        /// 搜索
        /// </summary>
        /// <param name="manualSearch">是否手动搜索（显示加载面板）</param>
        private void SearchByKeyword(bool manualSearch = false)
        {
            // For a manual search, the wait panel is shown and painted through DoEvents before the
            // synchronous rebuild blocks the UI thread.
            if (manualSearch)
            {
                pnlLoadFile.Visible = true;
                Application.DoEvents();
            }
            // Called on the UI thread, Invoke runs this block before returning, so the callers see
            // the updated ItemCount right after it.
            this.Invoke(new Action(() =>
            {
                //UI的线程操作
                string keyword = textBox_Keyword.Text;
                // Only checked band boxes count, and select-all is skipped by name. An empty list
                // is still passed on when no band is checked.
                List<string> screenBand = new List<string>();
                foreach (var cb in flowLayoutPanel.Controls)
                {
                    var itemCb = cb as CheckBox;
                    if (itemCb != null)
                    {
                        //跳过第一个选项ALL
                        if (itemCb.Name == "cb_ItemAll")
                        {
                            continue;
                        }
                        if (itemCb.Checked)
                        {
                            screenBand.Add(itemCb.Text);
                        }
                    }
                }
                // A new model replaces the old one on every search; the tree is then pointed at it
                // before its ROOT cache is set.
                folderModel = new FolderBrowserModel(managerService, TreeNodeType, mIsOpmtmizied, true, false);
                treeView.Model = new SortedTreeModel(folderModel);
                // The full static set FolderBrowserModel.ExistInfoAll is filtered by band list and
                // keyword, and the result becomes the ROOT cache that the click handlers search.
                folderModel.TreeCacheV2["ROOT"] = RxfgxTreeNodeExtension.FilterTreeNodes(FolderBrowserModel.ExistInfoAll, screenBand, keyword);
                folderModel.RefreshTreeNode();
                treeView.ExpandAll();
                pnlLoadFile.Visible = false;
                Application.DoEvents();
            }));
        }

        /// <summary>
        /// 筛选
        /// </summary>
        private void crystalButton_Filter_Click(object sender, EventArgs e)
        {
            flowLayoutPanel.SuspendLayout();
            // The filter button only toggles whether the pop-up is shown.
            bool isOpen = flowLayoutPanel.Visible;
            flowLayoutPanel.Visible = !isOpen;
        }

        /// <summary>
        /// Clicking into the keyword box closes the filter pop-up.
        /// </summary>
        private void textBox_Keyword_MouseClick(object sender, MouseEventArgs e)
        {
            if (flowLayoutPanel.Visible == true)
            {
                flowLayoutPanel.Visible = false;
            }
        }

        private void textBox_Keyword_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Clicking empty panel space also closes the filter pop-up.
        /// </summary>
        private void panel1_Click(object sender, EventArgs e)
        {
            if (flowLayoutPanel.Visible == true) flowLayoutPanel.Visible = false;
        }

        #region 语言

        /// <summary>
        /// This is the language file handed to the detail, firmware and download dialogs; it stays
        /// null until UpdateLanguage runs.
        /// </summary>
        private string cloudlangFile;
        private string proxyLangFile;

        /// <summary>
        /// 以云端界面为底（两处界面相同的部分展示云端界面语言。
        /// </summary>
        /// <param name="langFileName"></param>
        /// <returns></returns>
        public bool UpdateLanguage(string langFileName, string proxyLangName)
        {
            // The file names are stored first, so dialogs opened later from this form get the same
            // language.
            this.cloudlangFile = langFileName;
            this.proxyLangFile = proxyLangName;
            // Applies the language file to the form's controls, then loads this form's section
            // into _hsLangTable.
            MultiLanguageUtils.UpdateLanguage(langFileName, this);
            MultiLanguageUtils.ReadLanguageResource(langFileName, "Frm_ScanboardConfigNew", out _hsLangTable);
            // The language file and table go into the shared CloudLanagueConfig, which later
            // GetCustomMessage calls on this form read from.
            CloudLanagueConfig.SetLanguage(langFileName);
            CloudLanagueConfig.SetHashTable(_hsLangTable);

            this.Text = CloudLanagueConfig.GetCustomMessage("Frm_ScanboardConfigNew_Head", "载入配置文件");
            this.textBox_Keyword.EmptyTextTip = CloudLanagueConfig.GetCustomMessage("SearchTip", "请输入文件夹名/文件名进行搜索");
            // Only the name and size column headers are relabelled, and each keeps its Chinese
            // default when its key is missing.
            this.treeView.Columns[0].Header = CloudLanagueConfig.GetCustomMessage("treeColFileName1", "名称(排名不分先后，按品牌首字母排列)");
            this.treeView.Columns[1].Header = CloudLanagueConfig.GetCustomMessage("treeColFileSize", "文件大小");
            //改写控件的语言
            return true;
        }

        /// <summary>
        /// 更新字体
        /// </summary>
        /// <param name="windowFont"></param>
        /// <returns></returns>
        public bool UpdateFont(Font windowFont)
        {
            // Fonts stay as set in the designer; the method only reports success.
            return true;
        }

        #endregion 语言

        #region 内存性能消耗优化

        /// <summary>
        /// Releases the service, the model and the tree on close. After this runs, no handler that
        /// reads treeView or folderModel can work.
        /// </summary>
        public void Frm_ScanboardConfigNew_FormClosing(object sender, FormClosingEventArgs e)
        {
            //成员变量GC释放后 指针可能复用让成员变量访问到别的对象。
            //性能优化原则：使用的时候创建，合理的置空。
            try
            {
                managerService = null;
                if (folderModel != null)
                {
                    // The model is disposed before its reference is dropped.
                    folderModel.Dispose();
                    folderModel = null;
                }

                // The double-click handler is unhooked before the tree is cleared and disposed.
                this.treeView.DoubleClick -= TreeView_DoubleClick;
                treeView.Model = null;
                treeView.Controls.Clear();
                treeView.Dispose();
                // A full collection followed by WaitForPendingFinalizers blocks the closing thread
                // until pending finalizers have run, so closing can pause.
                GC.Collect();
                //没有阻止析构进行的能力，线程同步析构函数响应时间变长，影响树程序等待时间。
                //增加不可避免的问题，会卡顿。
                GC.WaitForPendingFinalizers();

            }
            catch (Exception ex)
            {
                SystemLogCtrl.Error("异常：" + ex.ToString());
            }

        }


        /// <summary>
        /// 重写内存释放方法
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // components stays null unless the designer adds container-owned components, so only
            // then is it disposed before the base form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
