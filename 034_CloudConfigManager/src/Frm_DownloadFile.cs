/*
 * Shows the configuration files held by a RcfgxManagerService as a checkable tree, collects the
 * checked leaf files and starts their download with progress and result messages. The constructor
 * calls LoadSource, which builds a FolderBrowserModel on a worker task and hands it to the tree
 * through Invoke, showing a retry link when the model's FileCache is empty. Each check change,
 * select-all or clear click rebuilds the selection by walking FolderModel.Cache["ROOT"] into the
 * shared download list. Assigning that list to DownloadTreeNode toggles the download and clear
 * buttons. The download click reports the selection through TransferData, then calls
 * DownLoadRcfgxAsync, whose progress callback opens a modal progress window and whose completion
 * callback closes it and shows the outcome.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Nova.Controls.AdvanceTreeView.Tree;
using Nova.Controls.AdvanceTreeView.Tree.NodeControls;
using SyveTra.GigabitSystem.CloudServerManager;
using SyveTra.GigabitSystem.CloudServerManager.Service;
using SyveTra.GigabitSystem.CloudServerManager.V2;
using SyveTra.GigabitSystem.Common;
using SyveTra.GigabitSystem.Log;
using SyveTra.GigabitSystem.UI;
using Nova.Resource.Language;
using Nova.Windows.Forms;
using System.Reflection;
using System.IO;

namespace CloudConfigManager
{
    public partial class Frm_DownloadFile : Form
    {
        #region 变量定义

        /// <summary>
        /// 管理服务
        /// </summary>
        private RcfgxManagerService ManagerService;

        /// <summary>
        /// 文件夹浏览模型
        /// </summary>
        private FolderBrowserModel FolderModel;

        /// <summary>
        /// 是否为后门批量下载
        /// </summary>
        private bool mIsOpmtmizied;

        /// <summary>
        /// 下载的文件
        /// </summary>
        public List<RcfgxTreeNodeV2> DownloadTreeNode
        {
            get { return _downloadTreeNode; }
            // A non-empty list enables the download button and shows the clear-selection button,
            // and an empty one disables and hides them. Count is read before the value is stored,
            // so the value must not be null.
            set
            {
                if (value.Count > 0)
                {
                    crystalButton_Download.Enabled = true;
                    crystalButton_Cancle.Visible = true;
                }
                else
                {
                    crystalButton_Download.Enabled = false;
                    crystalButton_Cancle.Visible = false;
                }
                _downloadTreeNode = value;
            }
        }

        /// <summary>
        /// 语言Hashtable
        /// </summary>
        private Hashtable _hsLangTable = null;

        /// <summary>
        /// 查询的标签字符
        /// </summary>
        private readonly string _searchString = string.Empty;
        /// <summary>
        /// 配置文件树数据列表类型
        /// </summary>
        private TreeNodeType filter;
        /// <summary>
        /// 下载的文件
        /// </summary>
        private List<RcfgxTreeNodeV2> _downloadTreeNode = new List<RcfgxTreeNodeV2>();

        /// <summary>
        /// 下载的文件
        /// </summary>
        private List<RcfgxTreeNodeV2> download = new List<RcfgxTreeNodeV2>();

        /// <summary>
        /// 进度条
        /// </summary>
        private Form_ProcessingEx _processFrm = null;

        #endregion

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="managerService"></param>
        /// <param name="folderModel"></param>
        /// <param name="isOpmtmizied"></param>
        public Frm_DownloadFile(RcfgxManagerService managerService, FolderBrowserModel folderModel, TreeNodeType filter, bool isOpmtmizied, string searchStr)
        {
            // InitializeComponent must run first because LoadSource immediately touches
            // pnlLoadFile, progressIndicator_Wait and the failure labels.
            InitializeComponent();
            _searchString = searchStr;
            mIsOpmtmizied = isOpmtmizied;
            ManagerService = managerService;
            FolderModel = folderModel;
            this.filter = filter;
            // Loading starts here, before the form is shown, so the window handle may not exist
            // yet; the worker task waits for it.
            LoadSource(managerService, folderModel, filter, isOpmtmizied);


        }


        /// <summary>
        /// Also called by the retry link, so each call repeats the whole load: waiting panel on,
        /// failure labels off, then the model is built on a thread-pool task.
        /// </summary>
        private void LoadSource(RcfgxManagerService managerService, FolderBrowserModel folderModel,TreeNodeType filter, bool isOpmtmizied)
        {
            //初始化进度条相关
            pnlLoadFile.Visible = true;
            progressIndicator_Wait.AnimationSpeed = 50;
            progressIndicator_Wait.Start();
            lb_faileTip1.Visible = false;
            lb_faileLinkTip.Visible = false;
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Invoke needs a window handle, and this task can start before the form has
                    // one, so it polls every 10 ms until the handle exists.
                    while (!IsHandleCreated)
                    {
                        Thread.Sleep(10);
                    }
                    // Replaces FolderModel with a freshly built model; the flag it receives is the
                    // mIsOpmtmizied field set in the constructor.
                    FolderModel = new FolderBrowserModel(managerService, filter, mIsOpmtmizied, false, false);
                    // An empty FileCache counts as a failed load: the failure label and retry link
                    // appear, but the empty model is still bound below.
                    if (FolderModel.FileCache.Count == 0)
                    {
                        Invoke(new Action(() =>
                        {
                            lb_faileTip1.Visible = true;
                            lb_faileLinkTip.Visible = true;
                        }));
                    }
                    // The model is bound and the handler attached on the UI thread through
                    // Invoke. Each successful load adds one more CheckStateChanged
                    // subscription, so after one retry the handler runs twice per click.
                    Invoke(new Action(() =>
                    {
                        treeView.Model = new SortedTreeModel(FolderModel);
                        nodeCheckBox.CheckStateChanged += new EventHandler<TreePathEventArgs>(NodeCheckBox_CheckStateChanged);
                    }));
                }
                catch (Exception ex)
                {

                    // An exception is only logged; the failure labels are not shown from here, and
                    // the finally block still hides the waiting panel.
                    SystemLogCtrl.Error(" 保存到本地异常：" + ex.Message);
                }
                finally
                {
                    // Runs after both success and failure; Invoke is needed because this code is
                    // on the worker thread.
                    Invoke(new Action(() =>
                    {
                        //相关进度条控件
                        pnlLoadFile.Visible = false;
                    }));
                }
            });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 刷新控件内语言
        /// </summary>
        /// <param name="langFileName"></param>
        /// <returns></returns>
        public bool UpdateLanguage(string langFileName)
        {
            // Applies translated text to the form's controls, then loads the table the message
            // lookups below read; each lookup falls back to built-in Chinese text when it returns
            // false.
            MultiLanguageUtils.UpdateLanguage(langFileName, this);
            //加载子窗体语言文件
            MultiLanguageUtils.ReadLanguageResource(langFileName, "Frm_DownLoadFile_String", out _hsLangTable);
            // Headers are set by index: 0 is the file-name column and 1 the size column, matching
            // the order the designer adds them.
            treeView.Columns[0].Header = CloudLanagueConfig.GetCustomMessage(_hsLangTable, "treeColumnFile", "名称");
            treeView.Columns[1].Header = CloudLanagueConfig.GetCustomMessage(_hsLangTable, "treeColumnSize", "文件大小");
            return true;
        }

        /// <summary>
        /// 选择文件节点改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NodeCheckBox_CheckStateChanged(object sender, TreePathEventArgs e)
        {
            // Pushes the state read from the checkbox down to every descendant of the changed
            // path, then rebuilds the whole selection from the root.
            var nodeBox = sender as NodeCheckBox;
            // The cast yields null for any other sequence type, in which case no state is
            // propagated.
            var ns = treeView.Model.GetChildren(e.Path) as IEnumerable<BaseItem>;
            var iscollapse = nodeBox.CheckState == CheckState.Checked;
            if (ns != null)
            {
                foreach (var item in ns)
                {
                    // Children and, through SetTreeNodeCheckState, all deeper levels take the same
                    // state; unchecking a folder clears every file beneath it.
                    item.IsChecked = iscollapse;
                    if (item.Children != null && item.Children.Count > 0)
                    {
                        foreach (var childrenItem in item.Children)
                        {
                            childrenItem.IsChecked = iscollapse;
                            SetTreeNodeCheckState(childrenItem, iscollapse);
                        }
                    }
                }
            }
            // GetDownloadFile appends to the download field instead of a new list, so it is
            // cleared first or files from the previous pass would appear twice.
            download.Clear();
            List<BaseItem> treeNodes = FolderModel.Cache["ROOT"];
            // The result is the download list itself, so DownloadTreeNode and download end up
            // referring to the same object.
            DownloadTreeNode = GetDownloadFile(treeNodes);
        }

        /// <summary>
        /// 获取 下载的文件
        /// </summary>
        /// <param name="treeNodes"></param>
        /// <returns></returns>
        private List<RcfgxTreeNodeV2> GetDownloadFile(List<BaseItem> treeNodes)
        {
            // A leaf's Children can be null, which ends the recursion at this check.
            if (treeNodes == null)
                return null;
            // Depth-first walk: a checked leaf is collected, and any other node (a folder, checked
            // or not, or an unchecked leaf) is descended into. For ROOT holding folder F with
            // checked files a and b and unchecked c, the walk enters F, adds a and b, and returns
            // at once for c, giving two entries.
            foreach (var item in treeNodes)
            {
                if (item.IsChecked && item.IsLeaf)
                {
                    // Leaves whose NodeID has no FileCache entry are skipped, so the count can be
                    // lower than the number of checked leaves.
                    if (FolderModel.FileCache.ContainsKey(item.NodeID))
                    {
                        download.Add(FolderModel.FileCache[item.NodeID]);
                    }
                }
                else
                {
                    GetDownloadFile(item.Children);
                }
            }
            return download;
        }

        /// <summary>
        /// 全选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void crystalButton_All_Click(object sender, EventArgs e)
        {
            // Checks every node under ROOT, then rebuilds the selection exactly as the checkbox
            // handler does.
            if (FolderModel == null)
                return;
            List<BaseItem> treeNode = FolderModel.Cache["ROOT"];
            if (treeNode == null)
                return;
            foreach (var item in treeNode)
            {
                SetTreeNodeCheckState(item, true);
            }
            download.Clear();
            DownloadTreeNode = GetDownloadFile(treeNode);
        }

        /// <summary>
        /// 设置节点的状态
        /// </summary>
        /// <param name="node"></param>
        /// <param name="isCheck"></param>
        private void SetTreeNodeCheckState(BaseItem node, bool isCheck)
        {
            node.IsChecked = isCheck;
            if (node.Children != null && node.Children.Count > 0)
            {
                foreach (var item in node.Children)
                {
                    SetTreeNodeCheckState(item, isCheck);
                }
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void crystalButton_Cancle_Click(object sender, EventArgs e)
        {
            // Unchecks everything, so the rebuilt list is empty and the setter disables Download
            // and hides this button again.
            List<BaseItem> treeNode = FolderModel.Cache["ROOT"];

            foreach (BaseItem item in treeNode)
            {
                SetTreeNodeCheckState(item, false);
            }
            download.Clear();
            DownloadTreeNode = GetDownloadFile(treeNode);
        }



        /// <summary>
        /// 下载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void crystalButton_Download_Click(object sender, EventArgs e)
        {
            // The button is enabled only for a non-empty selection, but the count is checked again
            // before anything is sent.
            if (DownloadTreeNode == null || DownloadTreeNode.Count == 0)
            {
                string strMsg = string.Empty;
                if (!CustomTransform.GetLanguageString("MSG_SelectFiles", _hsLangTable, out strMsg))
                {
                    strMsg = "请选择要下载的文件！";
                }
                CustomMessageBox.ShowCustomMessageBox(this, strMsg, "", MessageBoxButtons.OK);
                return;
            }

            #region 撒测数据传输
            Hashtable datalist = new Hashtable();
            datalist.Add("file_num_var", DownloadTreeNode.Count);//下载文件数

            datalist.Add("value", _searchString);//过滤数据

            // Builds a comma-terminated path list; for example paths p1 and p2 give "p1,p2,".
            string sDataFileValue = "";
            if (DownloadTreeNode.Count > 0)
            {
                foreach (var item in DownloadTreeNode)
                {
                    sDataFileValue += item.FileContent.FilePath + ",";
                }
            }
            datalist.Add("file_name_var", sDataFileValue);//文件名称

            // The event label passed with the data depends on mIsOpmtmizied.
            if (mIsOpmtmizied)
                ShenceDataTransfer.TransferData("后门批量下载", datalist);//传输数据
            else
                ShenceDataTransfer.TransferData("批量下载", datalist);//传输数据
            #endregion 撒测数据传输

            // Returns without waiting; progress and completion come back through the two
            // callbacks, which check InvokeRequired and move to the UI thread themselves.
            ManagerService.DownLoadRcfgxAsync(DownloadTreeNode, ProcessChangedHandler, DownloadComplateHandler);
        }

        #region 下载进度

        /// <summary>
        /// 显示进度委托
        /// </summary>
        /// <param name="showText"></param>
        private delegate void ShowProcessDelegate(DownloadRcfgxProcessStatus showText);

        /// <summary>
        /// ProcessChangedHandler
        /// </summary>
        /// <param name="obj"></param>
        private void ProcessChangedHandler(DownloadRcfgxProcessStatus obj)
        {
            // On the UI thread it formats and shows the status; from any other thread it posts
            // itself with BeginInvoke, so the download thread does not wait for the UI.
            if (!InvokeRequired)
            {
                String str = String.Empty;
                if (!CustomTransform.GetLanguageString("MSG_Downloading", _hsLangTable, out str))
                {
                    str = "正在离线下载！";
                }
                // For a prefix P, NowName "x.rcfgx", NowNum 2 and ALLNum 5 the text is
                // "Px.rcfgx,2/5".
                string strProcess = String.Format("{0}{1},{2}/{3}", str, obj.NowName, obj.NowNum, obj.ALLNum);
                // Later updates reuse the open window, replacing its text and forcing a repaint.
                if (_processFrm != null && !_processFrm.IsDisposed)
                {
                    _processFrm.ProcessText = strProcess;
                    _processFrm.Refresh();
                }
                else
                {
                    _processFrm =
                        new Form_ProcessingEx
                        {
                            IsShowCancelButton = false,
                            ProcessText = strProcess,
                            StartPosition = FormStartPosition.CenterParent,
                            TopMost = true
                        };
                    // ShowDialog blocks here in a modal loop until the window is closed; progress
                    // calls posted in the meantime run inside that loop and take the branch above.
                    _processFrm.ShowDialog(this);
                }
            }
            else
            {
                ShowProcessDelegate showProcess = ProcessChangedHandler;
                BeginInvoke(showProcess, obj);
            }
        }

        /// <summary>
        /// 下载完成事件
        /// </summary>
        /// <param name="isSuccess"></param>
        private void DownloadComplateHandler(bool isSuccess)
        {
            #region 关闭进度条，提示消息
            // Invoke, not BeginInvoke, keeps the calling thread waiting until the window is closed
            // and the result message dismissed.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    DownloadComplateHandler(isSuccess);
                }));
            }
            else
            {
                try
                {
                    // Closes the modal progress window, which lets the ShowDialog call in
                    // ProcessChangedHandler return. It is disposed and the field set to null after
                    // the message, so the next download creates a fresh window.
                    if (_processFrm != null)
                    {
                        _processFrm.Close();
                    }
                    DialogResult dia;
                    string msg = string.Empty;
                    // Success and failure differ only in the message key and fallback text; the
                    // returned dialog result is not used further.
                    if (isSuccess)
                    {
                        if (!CustomTransform.GetLanguageString("MSG_DownloadSuccess", _hsLangTable, out msg))
                        {
                            msg = "离线下载成功！";
                        }
                        dia = CustomMessageBox.ShowTopMostCustomMessageBox(this, msg);
                    }
                    else
                    {
                        if (!CustomTransform.GetLanguageString("MSG_DownloadFailed", _hsLangTable, out msg))
                        {
                            msg = "离线下载失败，请重试！";
                        }
                        dia = CustomMessageBox.ShowTopMostCustomMessageBox(this, msg);
                    }

                    // Returns focus to this form after the top-most message box closes.
                    this.FindForm().Focus();
                    // Not before the message: under Mono, disposing the window inside its own
                    // ShowDialog ends the next modal loop (the message box's) instead of its own.
                    if (_processFrm != null)
                    {
                        _processFrm.Dispose();
                        _processFrm = null;
                    }
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }
            }
            #endregion 关闭进度条，提示消息
        }
        #endregion

        /// <summary>
        /// 加载文件树失败提示（配置文件加载失败）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lb_faileLinkTip_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The retry builds the model again from scratch with the same service and filter,
            // showing the waiting panel again.
            LoadSource(ManagerService, FolderModel, filter, false);
        }
    }
}
