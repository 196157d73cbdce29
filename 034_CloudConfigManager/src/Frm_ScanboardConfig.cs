/*
 * Lets the user pick a receiving-card config file or firmware package, either from a cloud tree or
 * from disk, and hands its path back to the caller through RcfgxFilePath with DialogResult.OK. On
 * load, a background task waits and then queues tree construction onto the UI thread, which reads
 * the cloud server settings, checks whether the host is reachable, and builds the folder model
 * behind the tree view. A double-click on a non-root node asks for a target folder and downloads
 * that node on another task; a successful download opens a detail or firmware dialog whose OK
 * result closes this form. Band checkboxes and a keyword box filter the tree by rebuilding the
 * model's "ROOT" list from a fresh service query. The enableCloseForm flag, cleared while a
 * download runs, makes FormClosing refuse to close the form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Nova.Controls.AdvanceTreeView.Tree;
using SyveTra.GigabitSystem.CloudServerManager;
using SyveTra.GigabitSystem.CloudServerManager.Extensions;
using SyveTra.GigabitSystem.CloudServerManager.Service;
using SyveTra.GigabitSystem.CloudServerManager.V2;
using SyveTra.GigabitSystem.Common;
using SyveTra.GigabitSystem.Log;
using SyveTra.GigabitSystem.SystemConfig;
using Nova.Resource.Language;
using Nova.Windows.Forms;

namespace CloudConfigManager
{
    /// <summary>
    /// 从云端载入
    /// </summary>
    public partial class Frm_ScanboardConfig : Form, ILCTFunctionForm
    {
        /// <summary>
        /// 语言表对象
        /// </summary>
        private Hashtable _hsLangTable;

        /// <summary>
        /// 系统文件夹对象
        /// </summary>
        private FolderBrowserModel folderModel;

        /// <summary>
        /// 目录管理服务
        /// </summary>
        private RcfgxManagerService managerService;
        /// <summary>
        /// Node type filter passed to the folder model and the download dialog, and used again when
        /// SearchByKeyword has to create the model itself.
        /// </summary>
        public TreeNodeType TreeNodeType;
        public List<RcfgxTreeNodeV2> DownloadTreeNode { get; set; } = new List<RcfgxTreeNodeV2>();
        /// <summary>
        /// 自定义筛选窗口
        /// </summary>
        public CustomFilterFrm FilterFrm = new CustomFilterFrm();

        /// <summary>
        /// 云端载入语言包
        /// </summary>
        private string cloudlangFile;

        /// <summary>
        /// 控制设备语言包
        /// </summary>
        private string proxyLangFile;
        /// <summary>
        /// 卡屏配置文件是否带优化（true 带优化数据，false 不带优化数据）
        /// </summary>
        private bool mIsOpmtmizied;

        /// <summary>
        /// Passed unchanged to Frm_FirmwareInfo when a firmware package is shown.
        /// </summary>
        private bool _isHandUpgrade = false;
        /// <summary>
        /// 加载文件窗口关闭之后返回文件位置
        /// </summary>
        public string RcfgxFilePath { get; private set; }

        /// <summary>
        /// Cleared by FrmLoading while a download runs and set back when it ends or a result dialog
        /// returns OK; FormClosing cancels every close while it is false, including closes this
        /// form starts itself.
        /// </summary>
        private bool enableCloseForm = true;

        /// <summary>
        /// filter selects which node types the tree shows, isOptmizied chooses the optimised tree
        /// query, and isHandUpgrade is forwarded to the firmware dialog.
        /// </summary>
        public Frm_ScanboardConfig(TreeNodeType filter, bool isOptmizied = false, bool isHandUpgrade = false)
        {
            InitializeComponent();
            mIsOpmtmizied = isOptmizied;
            TreeNodeType = filter;
            _isHandUpgrade = isHandUpgrade;
        }

        private void Frm_ScanboardConfig_Load(object sender, EventArgs e)
        {
            Application.DoEvents();
            // The task sleeps 2 seconds and then calls InitializeTree, which only queues its work
            // onto the UI thread, so the task returns without waiting for the tree to be built.
            var loadFileTask = new Task(() =>
            {
                Thread.Sleep(2000);
                InitializeTree(TreeNodeType, mIsOpmtmizied);

            });
            // Runs after the task; it spins until the window handle exists, because Invoke needs
            // one, and gives up if the form is disposed or hidden meanwhile.
            loadFileTask.ContinueWith(t =>
            {
                while (!IsHandleCreated)
                {
                    if (IsDisposed || !Visible)
                    {
                        return;
                    }
                    Thread.Sleep(0);
                }
                Invoke(new Action(() =>
                {
                    treeView.Visible = true;
                    crystalButton_Download.Enabled = true;
                    crystalButton_Filter.Enabled = true;
                    crystalButton_Search.Enabled = true;
                    pnlLoadFile.Visible = false;
                }));
            });
            // Hides the tree and disables the toolbar buttons while the wait panel and spinner
            // show; the continuation above undoes this.
            treeView.Visible = false;
            pnlLoadFile.Visible = true;
            crystalButton_Download.Enabled = false;
            crystalButton_Filter.Enabled = false;
            crystalButton_Search.Enabled = false;

            // Falls back to the built-in text when the language table lacks the key; before
            // UpdateLanguage is called the table is null.
            label_WaitNote.Text = Frm_ScanboardConfigNewExt.GetLanguageString("FileLoading", _hsLangTable, "正在加载, 请稍后...");
            progressIndicator_Wait.AnimationSpeed = 50;
            progressIndicator_Wait.Start();
            Application.DoEvents();
            loadFileTask.Start();
        }

        /// <summary>
        /// 初始化树的内容
        /// </summary>
        /// <param name="filter"></param>
        private void InitializeTree(TreeNodeType filter, bool isOptmizied)
        {

            // All tree setup runs on the UI thread because it touches controls and assigns the
            // tree model.
            BeginInvoke(new Action(() =>
            {
                bool isOnline = false;
                try
                {
                    // The server settings file sits under Config next to the executable; a read
                    // failure lands in the catch, which shows the offline banner.
                    var cloudServerConfig =
                        CloudServerConfigManager.ReadCloudServerConfigInfo(Application.StartupPath +
                                                                           "\\Config\\CloudServerConfig.xml");
                    managerService = new RcfgxManagerService(cloudServerConfig.RcfgxHost);
                    nodeFileName.EditorShowing += _name_EditorShowing;
                    // GetHostStates decides whether the offline banner shows; the folder model is
                    // built whether or not the host answered.
                    var result = managerService.GetHostStates();
                    SystemLogCtrl.Info($"InitializeTree isOnline:{result}");
                    isOnline = result;
                    SetStateVisible(isOnline);

                    folderModel = new FolderBrowserModel(managerService, filter, isOptmizied, false, false);
                    SystemLogCtrl.Info($"InitializeTree folderModel.count:{folderModel?.FileCache?.Count}");
                    // Wraps the folder model in SortedTreeModel so the view shows its nodes
                    // sorted.
                    treeView.Model = new SortedTreeModel(folderModel);
                    treeView.DoubleClick += TreeView_DoubleClick;

                    //初始化全屏带
                    InitializeContentMenuStrip(folderModel.ScreenBand);
                    SystemLogCtrl.Info($"InitializeTree finished normal");
                }
                catch (Exception ex)
                {
                    // isOnline is still false unless the failure came after the host check, so the
                    // offline banner usually shows here.
                    SetStateVisible(isOnline);
                    SystemLogCtrl.Error(@"InitializeTree Error:" + ex);
                }
            }));

        }

        /// <summary>
        /// Resizes the tree and its panel to make room for the 29-pixel-high error banner: offline
        /// gives 590/635, online 620/665, a 30-pixel difference in each.
        /// </summary>
        private void SetStateVisible(bool isOnline)
        {
            if (!isOnline)
            {
                panel_webError.Visible = true;
                treeView.Height = 590;
                panel1.Height = 635;
            }
            else
            {
                panel_webError.Visible = false;
                treeView.Height = 620;
                panel1.Height = 665;
            }
        }

        private void TreeView_DoubleClick(object sender, EventArgs e)
        {
            // The cast assumes the DoubleClick event carries MouseEventArgs, whose location is
            // used for hit testing.
            var clickItem = new Point(((MouseEventArgs)e).Location.X, ((MouseEventArgs)e).Location.Y);
            var treeNode = treeView.GetNodeAt(clickItem);
            if (treeNode == null) return;

            // Resolves the clicked view node to its cloud data node by searching the current
            // "ROOT" tree, which SearchByKeyword may have replaced with a filtered one.
            var tree = folderModel.TreeCacheV2["ROOT"];
            var clickNode = FindClickTreeNode(treeNode, tree);


            // Double-clicking a DocumentRoot node does nothing; every other node type is
            // downloaded.
            if (clickNode.NodeType != TreeNodeType.DocumentRoot)
            {


                Activate();
                // First use defaults the start folder to the desktop; each confirmed choice is
                // stored in user settings and saved for next time.
                if (string.IsNullOrEmpty(Properties.Settings.Default.LastDownloadPath))
                {
                    Properties.Settings.Default.LastDownloadPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                }

                var initPath = Properties.Settings.Default.LastDownloadPath;
                using (FolderBrowserDialog dialog = new FolderBrowserDialog())
                {
                    dialog.SelectedPath = initPath;
                    DialogResult result = dialog.ShowDialog(this);

                    // A cancelled dialog or a blank path skips the download entirely.
                    if (result == DialogResult.OK && !string.IsNullOrWhiteSpace(dialog.SelectedPath))
                    {
                        Properties.Settings.Default.LastDownloadPath = dialog.SelectedPath as string;
                        Properties.Settings.Default.Save();
                        FrmLoading(clickNode);
                    }

                }
            }


        }

        /// <summary>
        /// 搜索到文件后调用下载文件
        /// </summary>
        /// <param name="clickNode"></param>
        private void Download(RcfgxTreeNodeV2 clickNode)
        {
            var errMessage = "";
            // Downloads a single-node list; on false, errMessage carries the service's error text
            // for the log.
            var result = managerService.DownLoadRcfgx(new List<RcfgxTreeNodeV2>() { clickNode }, null, out errMessage, out PingBossErrorCode errorCode, false);

            if (result)
            {
                // Document nodes open the config detail dialog; any other type is handled as a
                // firmware package.
                if (clickNode.NodeType == TreeNodeType.Document)
                {
                    var frm = new Frm_ConfigDetailInfo(managerService, clickNode);
                    frm.StartPosition = FormStartPosition.CenterParent;

                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        // Must be reset before DialogResult is set (Mono closes the form there),
                        // otherwise FormClosing would cancel this close because the download is
                        // still marked as running.
                        enableCloseForm = true;
                        RcfgxFilePath = frm.RcfgxFilePath;
                        this.DialogResult = DialogResult.OK;
                        CloseFrom();
                    }
                }
                else //是固件包
                {
                    // Stops the spinner before the firmware dialog appears, since that dialog is
                    // modal and the task's cleanup runs only after it closes.
                    this.progressIndicator_Wait.Stop();
                    Application.DoEvents();

                    // Shows the firmware dialog on the UI thread when called from the download
                    // task.
                    if (this.InvokeRequired)
                    {
                        Invoke(new MethodInvoker(() =>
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
                // The error text is appended in brackets only when the service returned one.
                SystemLogCtrl.Info("文件下载失败" + (string.IsNullOrEmpty(errMessage) ? "" : "【" + errMessage + "】"));
                string messageStr = string.Empty;


                // The message comes from the language table, with a built-in fallback when the key
                // is missing.
                if (!CustomTransform.GetLanguageString("MSG_DownloadFailed", _hsLangTable, out messageStr))
                {
                    messageStr = "文件下载失败";
                }

                CustomMessageBox.ShowTopMostCustomMessageBox(this.ParentForm, messageStr, "", MessageBoxButtons.OK, MessageBoxIconType.Warning);
            }

        }

        private void ShowFirmwareInfo(RcfgxTreeNodeV2 clickNode)
        {
            //固件包 
            Frm_FirmwareInfo frm = new Frm_FirmwareInfo(clickNode, _isHandUpgrade);
            frm.StartPosition = FormStartPosition.CenterParent;

            // TopMost keeps the firmware dialog above this form and others while it waits for the
            // user.
            frm.Activate();
            frm.BringToFront();
            frm.TopMost = true;
            if (frm.ShowDialog() == DialogResult.OK)
            {
                // The firmware dialog's save path becomes the result returned to the caller.
                RcfgxFilePath = frm.FirmwareSavePath;
                // Same as the document path: re-enable closing before DialogResult is set, or the
                // close is cancelled.
                enableCloseForm = true;
                this.DialogResult = DialogResult.OK;
                CloseFrom();

            }
        }

        /// <summary>
        /// Same wait-panel pattern as form load, but the download itself runs on the task rather
        /// than being queued to the UI thread.
        /// </summary>
        private void FrmLoading(RcfgxTreeNodeV2 clickNode)
        {
            Application.DoEvents();
            var loadFileTask = new Task(() =>
            {
                Download(clickNode);
                // Restores the UI only while the handle still exists; if the form already closed
                // after a successful result, this step is skipped.
                if (this.IsHandleCreated)
                {
                    Invoke(new Action(() =>
                    {
                        treeView.Visible = true;
                        crystalButton_Download.Enabled = true;
                        crystalButton_Filter.Enabled = true;
                        crystalButton_Search.Enabled = true;
                        pnlLoadFile.Visible = false;
                        enableCloseForm = true;
                    }));
                }

            });

            treeView.Visible = false;
            pnlLoadFile.Visible = true;
            crystalButton_Download.Enabled = false;
            crystalButton_Filter.Enabled = false;
            crystalButton_Search.Enabled = false;
            label_WaitNote.Text = Frm_ScanboardConfigNewExt.GetLanguageString("FileLoading", _hsLangTable, "正在加载, 请稍后...");
            progressIndicator_Wait.AnimationSpeed = 50;
            progressIndicator_Wait.Start();
            // Cleared after the UI is locked and before the task starts, so no close can slip in
            // while the download is pending.
            enableCloseForm = false;
            Application.DoEvents();
            loadFileTask.Start();


        }

        /// <summary>
        /// Any close request, from the user or from CloseFrom, is refused while enableCloseForm is
        /// false.
        /// </summary>
        private void Frm_ScanboardConfig_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!enableCloseForm)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// 递归查找点击的节点
        /// </summary>
        /// <param name="treeNode"></param>
        /// <param name="tree"></param>
        /// <returns></returns>
        private RcfgxTreeNodeV2 FindClickTreeNode(TreeNodeAdv treeNode, List<RcfgxTreeNodeV2> tree)
        {
            RcfgxTreeNodeV2 clickNode = null;
            foreach (var t in tree)
            {
                // The Tag must be a BaseItem; the folder model supplies these as the view's node
                // data.
                if (t.TreeID == ((BaseItem)treeNode.Tag).NodeID)
                {
                    clickNode = t;
                    break;
                }
                else
                {
                    // Only nodes with children are searched recursively; a null from a subtree
                    // lets the loop move on to the next sibling.
                    if (t.Childs.Count > 0)
                    {
                        clickNode = FindClickTreeNode(treeNode, t.Childs);
                        if (clickNode != null)
                        {
                            break;
                        }
                    }
                }
            }

            return clickNode;
        }

        private void InitializeContentMenuStrip(List<string> screenBand)
        {
            try
            {
                // Called from the UI-thread block in InitializeTree, but re-queues itself with
                // BeginInvoke if it is ever reached from another thread.
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        InitializeContentMenuStrip(screenBand);
                    }));

                    return;
                }
                // The "select all" box is added first and found later by its name, so every
                // handler can tell it apart from the band boxes.
                var cb = new CheckBox();
                cb.Name = "cb_ItemAll";
                cb.Size = new Size(130, 20);
                cb.Text = CloudLanagueConfig.GetCustomMessage(_hsLangTable, "ItemAll", "全选");
                cb.Margin = new Padding(3);//设置边距
                // Three states let the "all" box show a partial selection of bands.
                cb.ThreeState = true;
                cb.CheckState = CheckState.Checked;
                cb.CheckedChanged += CheckAll_CheckedChanged;
                flowLayoutPanel.Controls.Add(cb);

                // Each band box is named "cb_" plus the band and starts checked, so the first
                // search includes every band.
                foreach (var item in screenBand)
                {
                    CheckBox ck = new CheckBox();
                    ck.Name = "cb_" + item;
                    ck.Size = new Size(130, 20);
                    ck.Text = item;
                    ck.Margin = new Padding(3);//设置边距
                    ck.ThreeState = false;
                    ck.CheckState = CheckState.Checked;
                    // Wired to Click rather than CheckedChanged, so only user clicks resync the
                    // "all" box and rerun the search.
                    ck.Click += CheckBox_CheckedChanged;
                    flowLayoutPanel.Controls.Add(ck);
                }

            }
            catch (Exception ex)
            {
                ex.ToString();
            }

        }

        #region 事件

        /// <summary>
        /// Sets the "all" box from the count of checked bands, then refilters. For example, with 3
        /// bands and 2 checked, n is 2 and count is 3, so the "all" box becomes Indeterminate; with
        /// 0 checked it becomes Unchecked.
        /// </summary>
        private void CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            var n = CheckBoxStateNum();
            // Subtracts one for the "all" box, assuming every other control in the panel is a band
            // checkbox.
            var count = flowLayoutPanel.Controls.Count - 1;

            CheckBox ckSend = sender as CheckBox;
            if (ckSend != null)
            {
                foreach (var item in flowLayoutPanel.Controls)
                {
                    CheckBox ck = item as CheckBox;
                    if (ck != null)
                    {
                        if (ck.Name == "cb_ItemAll")
                        {
                            if (n == count) ck.CheckState = CheckState.Checked;
                            else if (n == 0) ck.CheckState = CheckState.Unchecked;
                            else ck.CheckState = CheckState.Indeterminate;
                        }
                    }

                }
            }
            SearchByKeyword(true);

        }

        /// <summary>
        /// Counts checked band boxes, leaving out the "all" box.
        /// </summary>
        private int CheckBoxStateNum()
        {
            var checkNum = 0;
            foreach (var item in flowLayoutPanel.Controls)
            {
                CheckBox ck = item as CheckBox;
                if (ck != null && ck.Name != "cb_ItemAll")
                {
                    if (ck.CheckState == CheckState.Checked) checkNum++;
                }
            }

            return checkNum;
        }

        /// <summary>
        /// Copies the "all" box's state to every band box, then refilters.
        /// </summary>
        private void CheckAll_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cbSend = sender as CheckBox;

            if (cbSend != null)
            {
                // An Indeterminate state is ignored so a partial selection never overwrites the
                // band boxes.
                if (cbSend.CheckState == CheckState.Indeterminate) return;
                foreach (var item in flowLayoutPanel.Controls)
                {
                    CheckBox ck = item as CheckBox;
                    if (ck != null)
                    {
                        if (ck.Name == "cb_ItemAll")
                        {
                            continue;
                        }

                        ck.CheckState = cbSend.CheckState;
                    }
                }
            }
            SearchByKeyword(true);
        }

        /// <summary>
        /// Cancels in-place name editing when the current node's data is a RootItem; other nodes
        /// may be edited.
        /// </summary>
        private void _name_EditorShowing(object sender, CancelEventArgs e)
        {
            if (treeView.CurrentNode.Tag is RootItem)
                e.Cancel = true;
        }

        /// <summary>
        /// Opens the batch download dialog with the same service, model, filter mode and current
        /// keyword, and applies the cloud language file to it.
        /// </summary>
        private void crystalButton_Download_Click(object sender, EventArgs e)
        {
            if (flowLayoutPanel.Visible) flowLayoutPanel.Visible = false;
            var downloadFrm = new Frm_DownloadFile(managerService, folderModel, TreeNodeType, mIsOpmtmizied, textBox_Keyword.Text);
            downloadFrm.StartPosition = FormStartPosition.CenterParent;
            downloadFrm.UpdateLanguage(cloudlangFile);

            downloadFrm.ShowDialog();
        }

        private void crystalButton_Search_Click(object sender, EventArgs e)
        {
            if (flowLayoutPanel.Visible) flowLayoutPanel.Visible = false;
            SearchByKeyword();
        }

        /// <summary>
        /// 通过关键字搜索
        /// </summary>
        private void SearchByKeyword(bool expand = true)
        {
            try
            {
                // Collects the texts of checked band boxes; the "all" box is skipped because it is
                // not a band.
                List<string> cbList = new List<string>();
                foreach (var item in flowLayoutPanel.Controls)
                {
                    CheckBox ck = item as CheckBox;
                    if (ck != null)
                    {
                        if (ck.Name == "cb_ItemAll")
                        {
                            continue;
                        }

                        if (ck.Checked)
                        {
                            cbList.Add(ck.Text);
                        }
                    }
                }
                var keyword = textBox_Keyword.Text;

                List<RcfgxTreeNodeV2> searchTree = new List<RcfgxTreeNodeV2>();

                // managerService is null until InitializeTree creates it, so filtering before the
                // tree loads only logs an error.
                if (managerService == null)
                {
                    SystemLogCtrl.Error("SearchByKeyword >> managerService is null");
                    return;
                }

                // The optimised or plain tree is fetched from the service on every search, so
                // results follow the server and not the first tree loaded.
                if (mIsOpmtmizied)
                {
                    searchTree = managerService.GetRcfgxTreeOptimizate();
                }
                else
                {
                    searchTree = managerService.GetRcfgxTree(false);
                }

                // Creates the model lazily if tree initialisation failed after the service was
                // created but before the model was built.
                if (folderModel == null)
                {
                    folderModel = new FolderBrowserModel(managerService, TreeNodeType, mIsOpmtmizied, false, false);
                }

                // Filtering acts on the fresh tree; the double-click lookup reads this same "ROOT"
                // entry afterwards.
                folderModel.TreeCacheV2["ROOT"] = searchTree.FilterTreeNodes(cbList, keyword);

                folderModel.RefreshTreeNode();

                // Callers pass false when the keyword is cleared, so the restored tree stays
                // collapsed.
                if (expand)
                {
                    treeView.ExpandAll();
                }
            }
            catch (Exception e)
            {
                SystemLogCtrl.Error($"SearchByKeyword >> {e}");
            }
        }

        /// <summary>
        /// Lets the user choose a local .rcfgx or .rcfg file and returns it as the result without
        /// any download.
        /// </summary>
        private void crystalButton_InportFile_Click(object sender, EventArgs e)
        {
            string messageStr = string.Empty;

            OpenFileDialog ofd = new OpenFileDialog();

            if (!CustomTransform.GetLanguageString("MSG_FileFilter", _hsLangTable, out messageStr))
            {
                messageStr = "接收卡配置文件";
            }
            // The filter label comes from the language table, with a built-in fallback, and lists
            // both extensions in one entry.
            ofd.Filter = $"{messageStr}(*.rcfgx/*.rcfg)|*.rcfgx;*.rcfg";

            // Cancelling the dialog leaves the form open and the result path unchanged.
            if (ofd.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // Only a non-empty file name is reported to the analytics transfer, keyed as
            // "file_name_var".
            if ("" != ofd.FileName)
            {
                var hsTransferData = new Hashtable();
                hsTransferData.Add("file_name_var", ofd.FileName);
                ShenceDataTransfer.TransferData("本地加载", hsTransferData);
            }
            // The chosen path becomes RcfgxFilePath and the form closes with DialogResult.OK.
            SetRcfgxFilePath(ofd.FileName);
        }

        /// <summary>
        /// 设置返回的文件路径
        /// </summary>
        /// <param name="filepath"></param>
        private void SetRcfgxFilePath(string filepath)
        {
            // The close that follows succeeds only while enableCloseForm is true, meaning no
            // download from FrmLoading is running.
            RcfgxFilePath = filepath;
            this.DialogResult = DialogResult.OK;
            CloseFrom();
        }

        /// <summary>
        /// 关闭当前的窗体
        /// </summary>
        private void CloseFrom()
        {
            // Download and dialog paths can call this from a worker thread, so the close is posted
            // to the UI thread.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                { this.CloseFrom(); }));
            }
            else
            {

                this.Close();
            }

        }

        /// <summary>
        /// Toggles the band filter panel; the search, download, keyword and tree clicks below hide
        /// it again.
        /// </summary>
        private void crystalButton_Filter_Click(object sender, EventArgs e)
        {
            flowLayoutPanel.SuspendLayout();
            var visable = flowLayoutPanel.Visible;
            flowLayoutPanel.Visible = !visable;
        }

        #endregion

        private void textBox_Keyword_MouseClick(object sender, MouseEventArgs e)
        {
            if (flowLayoutPanel.Visible)
            {
                flowLayoutPanel.Visible = false;
            }
        }

        private void treeView_Click(object sender, EventArgs e)
        {
            if (flowLayoutPanel.Visible) flowLayoutPanel.Visible = false;
        }

        private void panel1_Click(object sender, EventArgs e)
        {
            if (flowLayoutPanel.Visible) flowLayoutPanel.Visible = false;
        }

        /// <summary>
        /// Only clearing the keyword triggers a search, restoring the band-filtered tree without
        /// expanding it; typing text waits for the Search button.
        /// </summary>
        private void textBox_Keyword_TextChanged(object sender, EventArgs e)
        {
            var keyword = textBox_Keyword.Text;

            if (string.IsNullOrEmpty(keyword))
            {
                SearchByKeyword(false);
            }
        }

        #region 语言包设置

        /// <summary>
        /// 更新当前语言包
        /// </summary>
        /// <param name="langFileName"></param>
        /// <param name="proxyLangName"></param>
        /// <returns></returns>
        public bool UpdateLanguage(string langFileName, string proxyLangName)
        {
            cloudlangFile = langFileName;
            proxyLangFile = proxyLangName;

            // Relabels the controls built by InitializeComponent with texts from the language
            // file.
            MultiLanguageUtils.UpdateLanguage(langFileName, this);

            MultiLanguageUtils.ReadLanguageResource(langFileName, this.Name, out _hsLangTable);
            CloudLanagueConfig.SetLanguage(langFileName);
            // Returns true whatever the calls above do.
            return true;
        }

        /// <summary>
        /// 更新当前窗体字体
        /// </summary>
        /// <param name="windowFont"></param>
        /// <returns></returns>
        public bool UpdateFont(System.Drawing.Font windowFont)
        {
            // Leaves the form's font unchanged and reports success.
            return true;
        }

        #endregion
    }
}
