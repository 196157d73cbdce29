/*
 * A dialog that loads a cloud-hosted folder tree of configuration files, lets the user narrow it
 * by lamp-board ID or file name and by manufacturer, and downloads the chosen file, returning its
 * local path and IC details to the caller. Load starts a background task that builds the
 * RcfgxManagerService and FolderBrowserModel, fills the suggestion lists and sets the tree model,
 * while a continuation re-enables the controls on the UI thread. Each search rebuilds folderModel
 * from the shared ExistInfoAll data, filters it, and mirrors the children of the focused folder
 * into the grid through _rcfgxListNode. Both downloading and searching run on worker threads while
 * a modal progress form blocks the UI thread until the worker closes it. Cancellation is a shared
 * flag that the worker checks after the tree read and the continuation checks before showing
 * results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using SyveTra.GigabitSystem.Common;
using SyveTra.GigabitSystem.CloudServerManager.Extensions;
using SyveTra.GigabitSystem.CloudServerManager.V2;
using Nova.Resource.Language;
using Nova.Controls.AdvanceTreeView.Tree;
using SyveTra.GigabitSystem.CloudServerManager.Service;
using SyveTra.GigabitSystem.CloudServerManager;
using SyveTra.GigabitSystem.Log;
using Nova.Windows.Forms;
using SyveTra.GigabitSystem.UI;
using SyveTra.GigabitSystem.SystemConfig;

namespace CloudConfigManager
{
    public partial class Frm_ScanboardCloudBased : Form, ILCTFunctionForm
    {
        #region 变量
        private Hashtable _hsLangTable; //保存一个多语言包
        private FolderBrowserModel folderModel;     //数据模型      
        /// <summary>
        /// Created in InitializeTreeWithLocal from the XML server config, then shared by every
        /// later search model and by each download; set to null when the form closes.
        /// </summary>
        private RcfgxManagerService managerService = null;
        private CloudInterParam _cloudInterParam;   //下载的云端数据
        private List<string> _allModuleIDSignList = new List<string>();     //所有的配置文件中的灯板ID
        private List<string> _allRcfgxNameList = new List<string>();        //所有的配置文件名
        private List<RcfgxTreeNodeV2> _allRcfgxInfoList = new List<RcfgxTreeNodeV2>();      //所有的匹配项
        /// <summary>
        /// Set by ClickCancel and cleared at the start of each load; the background load returns
        /// early after reading the tree, and the continuation skips the result tips when this is
        /// true.
        /// </summary>
        private bool isCancled = false;

        /// <summary>
        /// 界面数据列表存储
        /// </summary>
        private Dictionary<string, TreeNodeAdv> _rcfgxListNode = new Dictionary<string, TreeNodeAdv>();

        private readonly int _searchPonitX = 20;     //搜索默认展开节点坐标X
        private readonly int _searchPonitY = 30;     //搜索默认展开节点坐标Y
        private string _operationContent = "";     //操作列固定显示文字
        /// <summary>
        /// The node highlighted by the previous tree click, kept so its selection can be cleared
        /// before a new node is marked, which leaves at most one highlighted node from this
        /// handler.
        /// </summary>
        private TreeNodeAdv _beforeSelectNodeAdv = null;
        private TreeNodeType _treeNodeType;      //树节点过滤器
        private bool mIsOpmtmizied;     //是否是优化过的
        private ToolTip _toolTip;       //listBox中文本的提示
        Form_ProcessingEx _processForm = null;      //正在加载屏
        #endregion

        /// <summary>
        /// 固件包路径
        /// </summary>
        public string RcfgxFilePath { get; private set; }

        /// <summary>
        /// 恢复存储的信息
        /// </summary>
        public CloudInterParam CloudInterParam
        {
            get
            {
                // Stays null until DownloadRcfgx succeeds on a FILE node; the caller should read
                // it only after the dialog returns OK.
                return _cloudInterParam;
            }
        }

        /// <summary>
        /// 窗体构造函数
        /// </summary>
        /// <param name="filter">树节点过滤器</param>
        /// <param name="isOptmizied">是否是优化之后的</param>
        public Frm_ScanboardCloudBased(TreeNodeType filter, bool isOptmizied = false)
        {
            // The filter and flag are stored before InitControls, and only the Load handler reads
            // them, so the tree is not fetched until the form is shown.
            SystemLogCtrl.Info("Frm_ScanboardCloudBased初始化");
            this.StartPosition = FormStartPosition.CenterScreen;
            InitializeComponent();
            _treeNodeType = filter;
            mIsOpmtmizied = isOptmizied;
            InitControls();
        }


        #region InitializeFormData 界面窗体相关数据初始化

        /// <summary>
        /// 界面控制初始化方法
        /// </summary>
        private void InitControls()
        {
            // The grid starts hidden behind its placeholder tip until a folder is clicked or a
            // search focuses one.
            dataGridView_RcfgxList.Visible = false;
            label_NoSelectTip.Visible = true;
            treeView.SetIsNewCloudBaseUse(true);
        }

        /// <summary>
        /// 窗体加载方法，从云端连接加载数据和多语言文本
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Frm_ScanboardCloudBased_Load(object sender, EventArgs e)
        {
            // Load runs again from the search button when the tree is empty, so the cancel flag
            // and the no-result tip are reset here each time.
            isCancled = false;
            this.label_SeachNoFileTip.Visible = false;
            // The task is created but not started until every control below is disabled and the
            // spinner runs, so the worker never races the setup of the waiting state.
            Task loadTreeTask = new Task(new Action(() =>
            {
                InitializeTreeWithLocal(_treeNodeType, mIsOpmtmizied);
            }));
            // The continuation runs whether the load succeeded, failed or was cancelled, because
            // InitializeTreeWithLocal swallows its own exceptions.
            loadTreeTask.ContinueWith(t =>
            {
                //增加等待窗体句柄被创建，再继续执行
                while (!this.IsHandleCreated)
                {
                    // Polls every 10 ms for the window handle so Invoke has a target; if the form
                    // is disposed or hidden first, it gives up without touching the UI.
                    if (this.IsDisposed || !this.Visible)
                    {
                        return;
                    }
                    System.Threading.Thread.Sleep(10);
                }

                this.Invoke(new Action(() =>
                {
                    // Filled here, after the model exists, since InitManufacturer does nothing
                    // while folderModel or its ManufacturerList is null.
                    InitManufacturer();
                    //公共的树数据加载完成，停止显示加载中，支持搜索
                    this.treeView.Visible = true;
                    this.crystalButton_Search.Enabled = true;
                    this.pnlLoadFile.Visible = false;
                    this.radioButton_SearchModuleID.Enabled = this.radioButton_RcfgxNameSearch.Enabled = this.comboBox_Manufacturer.Enabled = this.textBox_Keyword.Enabled = true;
                    // Controls are re-enabled before this check, so a cancelled load still leaves
                    // search usable; only the result tips are skipped.
                    if (isCancled)
                    {
                        return;
                    }
                    //设计师界面未查找到云端数据
                    if (this.treeView.ItemCount == 0)
                    {
                        pane_dgv.SendToBack();
                        this.lb_FaileTip.Visible = true;
                        lb_FaileTip.Text = CloudLanagueConfig.GetCustomMessage("lb_FaileTip", "查询失败，请您重新搜索或筛选");
                        this.lb_FaileTip.BringToFront();
                    }
                    else
                    {
                        //搜索成功，显示表格
                        lb_FaileTip.Visible = false;
                        lb_FaileTip.SendToBack();
                        // The grid panel and then the suggestion list are brought to the front in
                        // that order, so the drop-down list is not hidden under the grid.
                        pane_dgv.Visible = true;
              
                        this.pane_dgv.BringToFront();
                        this.listBox_SelectSearch.BringToFront();
                        
                    }
                }));
            });


            // Setting Checked fires radioButton_SearchModuleID_CheckedChanged, which sets the ID
            // watermark and refreshes the suggestion list from the ID list.
            radioButton_SearchModuleID.Checked = true;
            radioButton_RcfgxNameSearch.Checked = false;
            listBox_SelectSearch.Visible = false;
            radioButton_SearchModuleID.Enabled = this.radioButton_RcfgxNameSearch.Enabled = this.comboBox_Manufacturer.Enabled = this.textBox_Keyword.Enabled = false;
            this.crystalButton_LoadingCancle.Enabled = true;
            treeView.Visible = false;
            pane_dgv.Visible = false;
            lb_FaileTip.Visible = false;
            pnlLoadFile.Visible = true;
            this.crystalButton_Search.Enabled = false;
            InitToolTip();
            this.progressIndicator_Wait.AnimationSpeed = 50;
            this.progressIndicator_Wait.Start();
            loadTreeTask.Start();
        }

        /// <summary>
        /// 单击取消按钮操作
        /// </summary>
        private void ClickCancel()
        {
            // The flag is read by both the worker and the continuation; CancleRequest on the model
            // is attempted only if the model already exists, which it may not during the config
            // read.
            isCancled = true;
            if (folderModel != null)
            {
                //取消请求
                folderModel.CancleRequest();
            }

            // Shows the same failure tip the continuation would show for an empty tree and hides
            // the loading panel immediately rather than waiting for the worker.
            pane_dgv.SendToBack();
            this.lb_FaileTip.Visible = true;
            lb_FaileTip.Text = CloudLanagueConfig.GetCustomMessage("lb_FaileTip", "查询失败，请您重新搜索或筛选");
            this.lb_FaileTip.BringToFront();
            pnlLoadFile.Visible = false;
        }

        /// <summary>
        /// 初始化提示控件
        /// </summary>
        private void InitToolTip()
        {
            // Delays are in milliseconds: the tip appears after 1 s over an item, stays 5 s, and
            // reappears 0.5 s after moving to another item.
            this._toolTip = new ToolTip();
            this._toolTip.AutoPopDelay = 5000;
            this._toolTip.InitialDelay = 1000;
            this._toolTip.ReshowDelay = 500;
            this._toolTip.ShowAlways = true;

            listBox_SelectSearch.MouseMove += listBox_SelectSearch_MouseMove;

        }

        /// <summary>
        /// 初始化数据，
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="isOptmizied"></param>
        private void InitializeTreeWithLocal(TreeNodeType filter, bool isOptmizied)
        {
            try
            {
                // The config path is the application's startup folder plus
                // Config\CloudServerConfigNew.xml; any read failure lands in the catch below and
                // leaves the tree empty.
                CloudServerConfigNew config = CloudServerConfigManager.ReadCloudServerConfigInfoNew(System.Windows.Forms.Application.StartupPath + @"\Config\CloudServerConfigNew.xml");
                managerService = new RcfgxManagerService(config);
                folderModel = new FolderBrowserModel(isOptmizied, managerService, filter, true);
                // This call blocks the worker thread while the cloud directory is read; the cancel
                // flag is only checked after it returns.
                folderModel.ReadTreeStruct(false);//获取云端的树目录信息
                if (isCancled)
                {
                    return;
                }
                SystemLogCtrl.Info("InitializeTreeWithLocal获取树目录完成");

                // The suggestion lists are rebuilt only when either is empty, so a reload keeps
                // lists previously narrowed by a manufacturer choice unless one of them is empty.
                if ((_allRcfgxNameList.Count == 0 || _allModuleIDSignList.Count == 0))
                {
                    SaveRcfgxSign(folderModel.FileCache);
                }

                // The tree is a UI control, so its model is set through Invoke; wrapping
                // folderModel in SortedTreeModel gives sorted display without changing the model
                // itself.
                this.Invoke(new Action(() =>
                {
                    treeView.Model = new SortedTreeModel(folderModel);
                }));
                // Removing before adding keeps exactly one DoubleClick handler, even when Load is
                // re-run from the search button.
                this.treeView.DoubleClick -= TreeView_DoubleClick;
                this.treeView.DoubleClick += new EventHandler(TreeView_DoubleClick);
                InitializeContentMenuStrip(folderModel.ScreenBand);
            }
            catch (Exception e)
            {
                SystemLogCtrl.Error(e.ToString());
            }
        }

        /// <summary>
        /// 厂商控件数据初始化
        /// </summary>
        private void InitManufacturer()
        {
            // Does nothing until the model and its manufacturer list exist; DisplayMember Name and
            // ValueMember ID make the combo show each manufacturer's name.
            if ((this.comboBox_Manufacturer != null) && (this.comboBox_Manufacturer.Items != null) && (folderModel != null) && (folderModel.ManufacturerList != null))
            {
                this.comboBox_Manufacturer.Items.Clear();
                comboBox_Manufacturer.DisplayMember = "Name";
                comboBox_Manufacturer.ValueMember = "ID";
                comboBox_Manufacturer.Items.AddRange(folderModel.ManufacturerList.ToArray());
            }
        }

        /// <summary>
        /// 保存当前所有项的灯板ID和配置文件名
        /// </summary>
        /// <param name="fileCache"></param>
        private void SaveRcfgxSign(Dictionary<int, RcfgxTreeNodeV2> fileCache)
        {
            // Only cache entries with FileContent contribute; a file with content but no
            // Lamp_Number_List adds its name but no IDs, and duplicate IDs across files are kept.
            _allRcfgxNameList.Clear();
            _allModuleIDSignList.Clear();
            foreach (var currentRcfgxInfo in fileCache)
            {
                if (currentRcfgxInfo.Value.FileContent != null)
                {
                    _allRcfgxNameList.Add(currentRcfgxInfo.Value.Name);
                    if (currentRcfgxInfo.Value.FileContent.Lamp_Number_List != null)
                    {
                        _allModuleIDSignList.AddRange(currentRcfgxInfo.Value.FileContent.Lamp_Number_List);
                    }
                }
            }
        }

        /// <summary>
        /// 更新控件的中文
        /// </summary>
        /// <param name="langFileName"></param>
        /// <param name="proxyLangName"></param>
        /// <returns></returns>
        public bool UpdateLanguage(string langFileName, string proxyLangName)
        {
            // The section Frm_ScanboardConfigNew is read into _hsLangTable and handed to
            // CloudLanagueConfig, so later GetCustomMessage calls and the download failure message
            // use the same table.
            MultiLanguageUtils.UpdateLanguage(langFileName, this);
            MultiLanguageUtils.ReadLanguageResource(langFileName, "Frm_ScanboardConfigNew", out _hsLangTable);

            CloudLanagueConfig.SetLanguage(langFileName);
            CloudLanagueConfig.SetHashTable(_hsLangTable);
            // Each GetCustomMessage call takes a key and the Chinese text to use when the key is
            // absent from the language table.
            this.Text = CloudLanagueConfig.GetCustomMessage("Frm_ScanboardConfigNew_Head", "载入配置文件");
            this.textBox_Keyword.EmptyTextTip = CloudLanagueConfig.GetCustomMessage("SearchTipByModuleID", "请输入灯板唯一标识");
            this.radioButton_SearchModuleID.Text = CloudLanagueConfig.GetCustomMessage("radioButton_SearchModuleID", "灯板唯一标识查询");
            this.radioButton_RcfgxNameSearch.Text = CloudLanagueConfig.GetCustomMessage("radioButton_RcfgxNameSearch", "配置文件名查询");
            this.label_SeachNoFileTip.Text = CloudLanagueConfig.GetCustomMessage("label_SeachNoFileTip", "未查询到符合条件的文件，请重新输入搜索");
            this.treeView.Columns[0].Header = CloudLanagueConfig.GetCustomMessage("treeColFileName1", "名称(排名不分先后，按品牌首字母排列)");
            this.treeView.Columns[1].Header = CloudLanagueConfig.GetCustomMessage("treeColFileSize", "文件大小");
            RcfgxName.HeaderText = CloudLanagueConfig.GetCustomMessage("RcfgxName", "配置文件名");
            Operation.HeaderText = CloudLanagueConfig.GetCustomMessage("Operation", "操作");
            // Becomes the text of every Operation link cell built by GetDataList, so grids built
            // before this call keep the earlier text.
            _operationContent = CloudLanagueConfig.GetCustomMessage("InputLoad", "载入");
            crystalButton_Search.Text = CloudLanagueConfig.GetCustomMessage("crystalButton_Search", "搜索");
            label_WaitNote.Text = CloudLanagueConfig.GetCustomMessage("label_WaitNote", "正在加载, 请稍后...");
            label_NoSelectTip.Text = CloudLanagueConfig.GetCustomMessage("label_NoSelectTip", "暂无文件，请在左侧选择文件夹");
            label_changshang.Text = CloudLanagueConfig.GetCustomMessage("label_changshang", "厂商");
            crystalButton_LoadingCancle.Text = CloudLanagueConfig.GetCustomMessage("crystalButton_LoadingCancle", "取消");
            return true;
        }

        /// <summary>
        /// 更改界面字体
        /// </summary>
        /// <param name="windowFont"></param>
        /// <returns></returns>
        public bool UpdateFont(Font windowFont)
        {
            // Font changes are accepted without altering any control.
            return true;
        }

        /// <summary>
        /// 双击树节点载入配置文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeView_DoubleClick(object sender, EventArgs e)
        {
            // The EventArgs is cast to MouseEventArgs to find the node under the pointer; a
            // double-click on empty space yields null and is ignored.
            Point p = new Point(((MouseEventArgs)e).Location.X, ((MouseEventArgs)e).Location.Y);
            TreeNodeAdv treeNode = treeView.GetNodeAt(p);
            if (treeNode == null)
                return;

            DownloadRcfgx(treeNode);
        }
        #endregion

        /// <summary>
        /// 单击树控件的节点触发的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeView_Click(object sender, EventArgs e)
        {
            // All failures here, including a missing ROOT key or an unmatched node, are logged and
            // swallowed so a bad click cannot close the form.
            try
            {
                if (flowLayoutPanel.Visible)
                    flowLayoutPanel.Visible = false;

                Point p = new Point(((MouseEventArgs)e).Location.X, ((MouseEventArgs)e).Location.Y);
                TreeNodeAdv treeNode = treeView.GetNodeAt(p);

                if (treeNode == null)
                {
                    return;
                }

                // Clears the previous highlight first so only the clicked node is shown as
                // selected.
                if (_beforeSelectNodeAdv != null)
                {
                    _beforeSelectNodeAdv.IsSelected = false;
                }

                treeNode.IsSelected = true;
                _beforeSelectNodeAdv = treeNode;
                // Deep is reset before GetTreeNodeDeep, which the condition then reads; when the
                // call returns true and Deep is at most 1, the node's children are shown in the
                // grid.
                treeView.Deep = 0;
                if (treeView.GetTreeNodeDeep(treeNode) && (treeView.Deep <= 1))
                {
                    UpdateDgvList(treeNode);
                }
                else
                {
                    // Any other node hides the grid and shows the placeholder tip before deciding
                    // whether to toggle the folder.
                    dataGridView_RcfgxList.Visible = false;
                    label_NoSelectTip.Visible = true;
                    // For a non-leaf node, clicks left of 20 pixels per level are ignored; for
                    // example a level-2 folder clicked at X = 35 is below 40 and returns without
                    // toggling.
                    if (!treeNode.IsLeaf && p.X < _searchPonitX * treeNode.Level)
                    {
                        return;
                    }

                    // The clicked view node is matched to its data node by ID so its NodeType can
                    // be read; only DIR nodes are collapsed or expanded, recursively.
                    List<RcfgxTreeNodeV2> tree = folderModel.TreeCacheV2["ROOT"];
                    RcfgxTreeNodeV2 clickNode = FindClickTreeNode(treeNode, tree);//查找到选中的那个树节点，继续判断是否是文件选择
                    if (clickNode.NodeType == TreeNodeType.DIR)  // 文件夹点击操作是伸缩目录
                    {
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
            }
            catch (Exception ex)
            {
                SystemLogCtrl.Error("异常：" + ex.ToString());
            }
        }



        /// <summary>
        /// 方法功能：下载配置文件信息
        /// 参    数:
        /// 返回值: 
        /// </summary>
        /// <param name="treeNode"></param>
        private void DownloadRcfgx(TreeNodeAdv treeNode)
        {
            SystemLogCtrl.Info("Frm_ScanboardCloudBased-DownloadRcfgx");

            // The data tree is searched from the ROOT entry, which SearchByKeyword replaces with
            // the filtered nodes, so downloads resolve against the current search result.
            List<RcfgxTreeNodeV2> tree = folderModel.TreeCacheV2["ROOT"];

            var clickNode = FindClickTreeNode(treeNode, tree);//查找到选中的那个树节点，继续判断是否是文件选择
            // DIR nodes are skipped entirely; any other type is downloaded, though only FILE nodes
            // close the dialog with a result.
            if (clickNode.NodeType != TreeNodeType.DIR)
            {
                string errMsg = "";
                bool download = false;

                // The worker downloads and then closes the progress form; ShowProcessForm below
                // calls ShowDialog, which blocks this thread until that close arrives, so download
                // is read after the worker finished.
                Task.Factory.StartNew(() => {
                    PingBossErrorCode errCode;
                    download = managerService.DownLoadRcfgx(new List<RcfgxTreeNodeV2>() { clickNode }, null, out errMsg,out errCode, true);
                    CloseProcessForm();
                });

                ShowProcessForm(CloudLanagueConfig.GetCustomMessage("RcfgxDownloading", "正在载入配置文件，请勿断开连接"), false);

                if (download)
                {
                    // On success the tracking event is sent, DialogResult is set to OK, and the
                    // decode IC, driver IC, ID and local path are copied from the node's
                    // FileContent before closing.
                    if (clickNode.NodeType == TreeNodeType.FILE)
                    {
                        //埋点
                        SetLoadRcfgx(clickNode.Name, clickNode.UID);

                        this.DialogResult = DialogResult.OK;
                        _cloudInterParam = new CloudInterParam();
                        _cloudInterParam.DecodingIC = clickNode.FileContent.Parsed_Decode_Ic;
                        _cloudInterParam.DriverIC = clickNode.FileContent.Parsed_Driver_Ic;
                        _cloudInterParam.Id = clickNode.FileContent.ID.ToString();
                        RcfgxFilePath = clickNode.FileContent.LocalFilePath;
                        this.Close();
                    }
                }
                else
                {
                    // The server message is appended in brackets only when non-empty; the box text
                    // comes from MSG_DownloadFailed in the language table, falling back to the
                    // built-in Chinese text.
                    SystemLogCtrl.Error("文件下载失败" + (string.IsNullOrEmpty(errMsg) ? "" : "【" + errMsg + "】"));
                    string LangMsg = string.Empty;
                    if (!CustomTransform.GetLanguageString("MSG_DownloadFailed", _hsLangTable, out LangMsg))
                    {
                        LangMsg = "文件下载失败";
                    }

                    CustomMessageBox.ShowTopMostCustomMessageBox(this.ParentForm, LangMsg, "", MessageBoxButtons.OK, MessageBoxIconType.Error);
                }
            }
        }

        /// <summary>
        /// Depth-first search of the data tree for the node whose TreeID equals the view node's
        /// NodeID; returns the first match or null when none exists, and the caller's Tag must be a
        /// BaseItem.
        /// </summary>
        private RcfgxTreeNodeV2 FindClickTreeNode(TreeNodeAdv treeNode, List<RcfgxTreeNodeV2> tree)
        {
            RcfgxTreeNodeV2 clickNode = null;
            foreach (RcfgxTreeNodeV2 treeTemp in tree)
            {
                if (treeTemp.TreeID == ((BaseItem)treeNode.Tag).NodeID)
                {
                    clickNode = treeTemp;
                    break;
                }
                else
                {
                    // A subtree is searched only when it has children, and the loop stops at the
                    // first non-null result from any subtree.
                    if (treeTemp.Childs != null && treeTemp.Childs.Count > 0)
                    {
                        clickNode = FindClickTreeNode(treeNode, treeTemp.Childs);//点击的节点在下载树的节点上找到，继续判断子树
                        if (clickNode != null)
                            break;
                    }
                }
            }
            return clickNode;
        }


        /// <summary>
        /// 初始化所有子菜单位复选框
        /// </summary>
        /// <param name="screenBand"></param>
        private void InitializeContentMenuStrip(List<string> screenBand)
        {
            try
            {
                // Runs on the loading worker, so the checkboxes are built through Invoke on the UI
                // thread.
                this.Invoke(new Action(() =>
                {
                    flowLayoutPanel.Controls.Clear();

                    //增加全部选项
                    CheckBox checkbox1 = new CheckBox();                    
                    // The three-state "all" box is named cb_ItemAll so GetScreenNameList can skip
                    // it when collecting brand names.
                    checkbox1.Name = "cb_ItemAll";
                    checkbox1.Size = new System.Drawing.Size(130, 20);
                    checkbox1.Text = CloudLanagueConfig.GetCustomMessage(_hsLangTable, "ItemAll", "全选");
                    checkbox1.Margin = new System.Windows.Forms.Padding(3);
                    checkbox1.ThreeState = true;
                    checkbox1.CheckState = CheckState.Checked;
                    flowLayoutPanel.Controls.Add(checkbox1);

                    //增加屏体厂商选项
                    foreach (string screen in screenBand)
                    {
                        // One checked box per screen brand, named cb_ plus the brand and labelled
                        // with the brand itself; GetScreenNameList returns these labels as the
                        // filter.
                        CheckBox checkbox = new CheckBox();
                        checkbox.Name = "cb_" + screen;
                        checkbox.Size = new System.Drawing.Size(130, 20);
                        checkbox.Text = screen;
                        checkbox.Margin = new System.Windows.Forms.Padding(3);
                        checkbox.ThreeState = false;
                        checkbox.CheckState = CheckState.Checked;
                        flowLayoutPanel.Controls.Add(checkbox);
                    }
                }));
            }
            catch (Exception ex)
            {
                SystemLogCtrl.Error(ex.Message);
            }

        }

        /// <summary>
        /// 搜索
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void crystalButton_Search_Click(object sender, EventArgs e)
        {
            // Hides the suggestions and the brand panel so neither covers the results.
            this.listBox_SelectSearch.Visible = false;
            if (flowLayoutPanel.Visible)
            {
                flowLayoutPanel.Visible = false;
            }

            // An empty tree with an empty keyword re-runs the whole load rather than searching an
            // empty model.
            if (treeView.ItemCount == 0 && textBox_Keyword.Text.IsNullOrEmpty())
            {
                Frm_ScanboardCloudBased_Load(null, null);
            }
            else
            {
                // The worker waits 100 ms, runs the search, which marshals itself to the UI
                // thread, then closes the progress form; ShowProcessForm below blocks until that
                // close.
                Task.Factory.StartNew(() =>
                {
                    //解决搜索未查到时，反复点击界面会显示搜索到的节点。(时间问题，可能重置数据时，还没清除掉节点信息)
                    System.Threading.Thread.Sleep(100);
                    SearchByKeyword();
                    CloseProcessForm();
                });

                ShowProcessForm(CloudLanagueConfig.GetCustomMessage("label_WaitNote", "正在加载, 请稍后..."), false);
                // Reached only after the modal progress form closes, so ItemCount reflects the
                // finished search.
                if (this.treeView.ItemCount == 0)
                {
                    this.lb_FaileTip.Visible = true;
                    lb_FaileTip.Text = CloudLanagueConfig.GetCustomMessage("NoSearchRes", "无搜索结果");
                }
                else
                {
                    lb_FaileTip.Visible = false;
                    // Toggling Visible off and on makes the tree repaint with the model set by the
                    // search.
                    this.treeView.Visible = false;
                    this.treeView.Visible = true;
                }
            }
        }

        /// <summary>
        /// 修改查询操作埋点文案
        /// </summary>
        /// <param name="searchType"></param>
        /// <param name="searchValue"></param>
        private void SetSearchPoint(string searchType, string searchValue, string result)
        {
            // The three keys carry the search mode, the keyword and the result flag from
            // SearchByKeyword, and are sent under a fixed event name.
            Hashtable searchPoint = new Hashtable();
            searchPoint.Add("search_type_var", searchType);
            searchPoint.Add("value", searchValue);
            searchPoint.Add("result_var",result);
            ShenceDataTransfer.TransferData("云端配置文件搜索", searchPoint);
        }

        /// <summary>
        /// 设置配置文件埋点
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="id"></param>
        private void SetLoadRcfgx(string fileName, int id)
        {
            // Records the loaded file's ID and name with the keyword and search mode active at the
            // moment of loading.
            Hashtable loadPoint = new Hashtable();
            loadPoint.Add("file_id_var", id.ToString());
            loadPoint.Add("file_name_var", fileName);
            loadPoint.Add("value", textBox_Keyword.Text);
            loadPoint.Add("search_type_var", radioButton_SearchModuleID.Checked ? "灯板ID" : "配置文件名");
            ShenceDataTransfer.TransferData("云端载入", loadPoint);
        }

        /// <summary>
        /// 获取选择的厂商选项
        /// </summary>
        /// <returns></returns>
        private List<string> GetScreenNameList()
        {
            List<string> screenStrList = new List<string>();

            // A manufacturer chosen in the combo box overrides the brand checkboxes; a selected
            // item that is not a Manufacturer yields an empty list.
            if (this.comboBox_Manufacturer.SelectedItem != null)
            {
                var item = this.comboBox_Manufacturer.SelectedItem as Manufacturer;
                if (item != null)
                {
                    screenStrList.Add(item.Name);
                }
                return screenStrList;
            }

            // Without a manufacturer, every checked brand box except cb_ItemAll is used; before
            // InitializeContentMenuStrip runs the panel is empty and so is the list.
            foreach (Control control in flowLayoutPanel.Controls)
            {
                CheckBox checkbox = control as CheckBox;
                if (checkbox != null)
                {
                    if (checkbox.Name == "cb_ItemAll")
                    {
                        continue;
                    }
                    if (checkbox.Checked)
                    {
                        screenStrList.Add(checkbox.Text);
                    }
                }
            }
            return screenStrList;
        }

        /// <summary>
        /// 根据关键字查询，搜索出来，并拿到完整的目录信息
        /// </summary>
        private void SearchByKeyword()
        {
            // Called from a worker thread, but all model and control work is marshalled to the UI
            // thread, where the modal progress form's message loop processes it.
            this.Invoke(new Action(() =>
            {
                string keyword = textBox_Keyword.Text;
                List<string> screenList = GetScreenNameList();
                // A fresh model is created for each search and shown at once, so the tree starts
                // from an empty root until the filtered nodes are assigned.
                folderModel = new FolderBrowserModel(managerService, _treeNodeType, mIsOpmtmizied, true,true);
                treeView.Model = new SortedTreeModel(folderModel); //从树的根节点开始展示信息

                // The filter takes the brand list, the keyword and whether the keyword is a
                // lamp-board ID (true) or a file name (false), and its result replaces ROOT.
                folderModel.TreeCacheV2["ROOT"] = FolderBrowserModel.ExistInfoAll.FilterTreeNodes(screenList, keyword, radioButton_SearchModuleID.Checked);

                folderModel.RefreshTreeNode();
                treeView.ExpandAll(true);
                string bResult = string.Empty;
                            
                // A non-empty file cache means something matched; the node at (20, 30), the first
                // visible row area, is then expanded, and SearchKey, if set, drives the grid.
                if (folderModel.FileCache.Count != 0)
                {
                    TreeNodeAdv searchPoint = treeView.GetNodeAt(new Point(_searchPonitX, _searchPonitY));
                    treeView.SetIsExpandedNew(searchPoint, true, false);
                    if (treeView.SearchKey != null)
                    {
                        UpdateDgvList(treeView.SearchKey);
                        label_SeachNoFileTip.Visible = false;
                        pane_dgv.Visible = true;
                    }
                    else
                    {
                        dataGridView_RcfgxList.DataSource = null;
                        dataGridView_RcfgxList.Visible = false;
                        label_NoSelectTip.Visible = true;
                    }
                    bResult = "是";
                }

                else
                {
                    // With no matches, the grid panel is hidden and the no-file tip shown; the
                    // result flag for tracking is set in each branch.
                    label_SeachNoFileTip.Visible = true;
                    pane_dgv.Visible = false;
                    bResult = "否";
                }

                pnlLoadFile.Visible = false;
                string searchType = radioButton_SearchModuleID.Checked == true ? "灯板ID" : "配置文件名";
                SetSearchPoint(searchType, keyword, bResult);
                // Pumps pending messages so the tree and grid changes paint before the worker
                // closes the progress form.
                Application.DoEvents();
            }));

        }

        /// <summary>
        /// 单击输入框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_Keyword_MouseClick(object sender, MouseEventArgs e)
        {
            if (flowLayoutPanel.Visible)
            {
                flowLayoutPanel.Visible = false;
            }
        }

        /// <summary>
        /// 文本改变（筛选出符合搜索框关键字的配置文件名（灯板唯一标识））
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_Keyword_TextChanged(object sender, EventArgs e)
        {
            // The handler ignores its arguments, so other handlers call it with nulls to refresh
            // the suggestions.
            string searchText = textBox_Keyword.Text;

            this.listBox_SelectSearch.Items.Clear();

            // Suggestions appear from four characters on: typing "AB12" lists every ID, or file
            // name in name mode, containing "AB12" by case-sensitive substring match.
            if (searchText.Length >= 4)
            {
                List<string> listbox_itemList = radioButton_SearchModuleID.Checked == true ? (_allModuleIDSignList.Where(item => item.Contains(searchText))).ToList() : (_allRcfgxNameList.Where(item => item.Contains(searchText))).ToList();
                this.listBox_SelectSearch.Items.AddRange(listbox_itemList.ToArray());
                listBox_SelectSearch.Visible = true;
            }
            else
            {
                listBox_SelectSearch.Visible = false;
            }
        }

        /// <summary>
        /// 选择查询框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listBox_SelectSearch_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The guard covers an empty or cleared selection, which has index -1.
            if (listBox_SelectSearch.SelectedIndex == -1)
            {
                return;
            }

            // Setting the text fires TextChanged, which clears and may reshow the list; hiding it
            // afterwards keeps it closed after a pick.
            this.textBox_Keyword.Text = listBox_SelectSearch.SelectedItem.ToString();
            listBox_SelectSearch.Visible = false;
        }

        /// <summary>
        /// 设置鼠标移动提示文本
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listBox_SelectSearch_MouseMove(object sender, MouseEventArgs e)
        {
            //新建一个点，其值为鼠标当前的位置值
            Point point = this.listBox_SelectSearch.PointToClient(System.Windows.Forms.Cursor.Position);
            //新建一个int型变量，通过鼠标这个点的位置获取该位置的Item的索引
            int index = this.listBox_SelectSearch.IndexFromPoint(point);

            if (index == -1)
            {
                return;
            }

            //定义一个新的字符串，用来获取当前所指Item的值
            string itemToopTip = this.listBox_SelectSearch.Items[index].ToString();
            //给该lstItem设置一个提示
            this._toolTip.SetToolTip(this.listBox_SelectSearch, itemToopTip);
        }

        /// <summary>
        /// 单击面板 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panel1_Click(object sender, EventArgs e)
        {
            if (flowLayoutPanel.Visible)
                flowLayoutPanel.Visible = false;
        }

        #region 窗口资源关闭

        /// <summary>
        /// 1、释放数据模型占用资源
        /// 2、treeView 双击事件去掉
        /// 3、treeView模型清空
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Frm_ScanboardCloudBased_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // The service and model are released first, then the double-click handler and the
                // tree model, so no event can reach a disposed model.
                managerService = null;
                if (folderModel != null)
                {
                    folderModel.Dispose();
                    folderModel = null;
                }

                this.treeView.DoubleClick -= TreeView_DoubleClick;
                this.treeView.Model = null;
                this.treeView.Controls.Clear();
                this.treeView.Dispose();
                // Blocks the closing thread until pending finalizers have run.
                GC.WaitForPendingFinalizers();//等待终结器执行完
            }
            catch (Exception ex)
            {
                SystemLogCtrl.Error("异常：" + ex.ToString());
            }
        }

        #endregion 

        #region 按灯板ID搜索或者按配置文件名搜索输入框改变

        /// <summary>
        /// 按灯板ID搜索或者按配置文件名状态改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioButton_SearchModuleID_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton_SearchModuleID.Checked)
            {
                // Unchecks the other button, switches the watermark to the ID hint and rebuilds
                // suggestions from the lamp-board ID list.
                radioButton_RcfgxNameSearch.Checked = false;
                textBox_Keyword.EmptyTextTip = CloudLanagueConfig.GetCustomMessage("SearchTipByModuleID", "请输入灯板唯一标识");
                textBox_Keyword_TextChanged(null, null);
            }

        }

        /// <summary>
        /// 按配置文件名搜索或者按灯板ID搜索状态改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioButton_RcfgxNameSearch_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton_RcfgxNameSearch.Checked)
            {
                // Mirrors the ID handler: file-name hint, and suggestions rebuilt from the
                // file-name list.
                radioButton_SearchModuleID.Checked = false;
                textBox_Keyword.EmptyTextTip = CloudLanagueConfig.GetCustomMessage("SearchTipByRcfgx", "请输入配置文件名");
                textBox_Keyword_TextChanged(null, null);
            }
        }

        #endregion

        #region 厂商筛选相关操作

        /// <summary>
        /// 厂商筛选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_Manufacturer_SelectedIndexChanged(object sender, EventArgs e)
        {
            var manufacturer = this.comboBox_Manufacturer.SelectedItem as Manufacturer;
            if (manufacturer == null)
            {
                return;
            }

            // Selecting a manufacturer with no entry, or with a null file list, leaves the current
            // suggestion lists unchanged.
            if (!this.folderModel.ManufacturerAndFileList.ContainsKey(manufacturer.ID))
            {
                return;
            }

            var rcfgxlst = folderModel.ManufacturerAndFileList[manufacturer.ID];
            if (rcfgxlst == null)
            {
                return;
            }

            // Rebuilds the suggestion lists from this manufacturer's files only; unlike
            // SaveRcfgxSign, a file without FileContent still adds its name.
            _allRcfgxInfoList.Clear();
            foreach (var item in rcfgxlst)
            {
                _allRcfgxInfoList.Add(item);
            }

            _allRcfgxNameList.Clear();
            _allModuleIDSignList.Clear();
            foreach (var currentRcfgxInfo in _allRcfgxInfoList)
            {
                _allRcfgxNameList.Add(currentRcfgxInfo.Name);
                if (currentRcfgxInfo.FileContent != null && currentRcfgxInfo.FileContent.Lamp_Number_List != null)
                {
                    _allModuleIDSignList.AddRange(currentRcfgxInfo.FileContent.Lamp_Number_List);
                }
            }

            // Setting the text to empty does not fire TextChanged when it is already empty, so the
            // handler is called explicitly to refresh suggestions.
            this.textBox_Keyword.Text = string.Empty;//切换厂家时，输入框清空为查询全部的文件
            textBox_Keyword_TextChanged(null, null);
        }

        #endregion


        #region 表格载入操作相关方法

        /// <summary>
        /// 获取DataSource
        /// </summary>
        /// <returns></returns>
        private List<TreeNodeDGVDataSource> GetDataList()
        {
            List<TreeNodeDGVDataSource> treeNodeDGVDataSourceList = new List<TreeNodeDGVDataSource>();

            // One row per dictionary entry, each pairing the file name with the current Operation
            // link text.
            if (_rcfgxListNode.Count != 0)
            {
                foreach (var key in _rcfgxListNode)
                {
                    treeNodeDGVDataSourceList.Add(new TreeNodeDGVDataSource { RcfgxName = key.Key, Operation = _operationContent });
                }
            }
            return treeNodeDGVDataSourceList;
        }

        /// <summary>
        /// 构建表格
        /// </summary>
        private void CreateDgvList()
        {
            // The DataTable columns are named after the row type's properties, so RcfgxName and
            // Operation bind to the grid columns with the same DataPropertyName.
            dataGridView_RcfgxList.DataSource = ListToDt(GetDataList());
            dataGridView_RcfgxList.Refresh();
            dataGridView_RcfgxList.ClearSelection();
        }

        /// <summary>
        /// 将泛型集合类转换成DataTable对象数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="collection">泛型集合类</param>
        /// <returns></returns>
        public DataTable ListToDt<T>(IEnumerable<T> collection)
        {
            // One column per public property, named and typed after it; with no items the table
            // has columns but no rows.
            var props = typeof(T).GetProperties();
            var dt = new DataTable();
            dt.Columns.AddRange(props.Select(p => new DataColumn(p.Name, p.PropertyType)).ToArray());
            if (collection.Any())
            {
                // Each item is found by position and its property values read in the same order as
                // the columns, so each row lines up with its columns.
                for (int i = 0; i < collection.Count(); i++)
                {
                    ArrayList tempList = new ArrayList();
                    foreach (PropertyInfo pi in props)
                    {
                        object obj = pi.GetValue(collection.ElementAt(i), null);
                        tempList.Add(obj);
                    }
                    object[] array = tempList.ToArray();
                    // Passing true accepts the row at once, so it is added unchanged rather than
                    // pending.
                    dt.LoadDataRow(array, true);
                }
            }
            return dt;
        }


        /// <summary>
        /// 载入操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView_RcfgxList_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Header clicks have negative indices and are ignored.
                if (e.RowIndex < 0 || e.ColumnIndex < 0)
                {
                    return;
                }

                string currentCloumName = dataGridView_RcfgxList.Columns[e.ColumnIndex].Name;
                // Only the Operation link column triggers a download; the row's file name is
                // looked up in _rcfgxListNode to get its tree node.
                if (currentCloumName.Equals(this.Operation.Name))
                {
                    string key = dataGridView_RcfgxList.Rows[e.RowIndex].Cells[this.RcfgxName.Name].Value.ToString();
                    TreeNodeAdv treeNode;
                    if (_rcfgxListNode.TryGetValue(key, out treeNode))
                    {
                        DownloadRcfgx(treeNode);
                    }
                }
            }
            catch (Exception exy)
            {
                SystemLogCtrl.Error("异常：" + exy.ToString());
            }
        }

        /// <summary>
        /// 更新表格列表的数据内容
        /// </summary>
        /// <param name="treeNode"></param>
        private void UpdateDgvList(TreeNodeAdv treeNode)
        {
            SystemLogCtrl.Info("Frm_ScanboardCloudBased-更新表格展示");
            // The map is rebuilt from the folder's visible children; when two children share a
            // name only the first is kept, so the grid shows that name once and loads the first
            // node.
            _rcfgxListNode.Clear();
            var nodes = treeView.GetChilds(treeNode);
            foreach (var node in nodes)
            {
                // The child's Tag must be a NodeItem; its Name becomes both the dictionary key and
                // the grid's file-name cell.
                string rcfgxName = (node.Tag as NodeItem).Name;
                if (!_rcfgxListNode.Keys.Contains(rcfgxName))
                {
                    _rcfgxListNode.Add(rcfgxName, node);
                }
            }
            CreateDgvList();
            dataGridView_RcfgxList.Visible = true;
            label_NoSelectTip.Visible = false;
        }

        #endregion



        #region 加载中等待窗体相关提示UI展示方法

        /// <summary>
        /// 关闭进度栏
        /// </summary>
        private void CloseProcessForm()
        {
            // Callable from worker threads: off the UI thread it reposts itself with BeginInvoke,
            // which the modal form's message loop runs.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    this.CloseProcessForm();
                }));
            }
            else
            {
                // Closing ends the ShowDialog call in ShowProcessForm, letting the UI thread go on
                // to read the worker's results.
                if (_processForm != null && !_processForm.IsDisposed)
                {
                    _processForm.Close();
                    _processForm.Dispose();
                }
            }
        }

        /// <summary>
        /// 显示进度栏
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="isShowCancelButton"></param>
        /// <param name="handler"></param>
        private void ShowProcessForm(string msg, bool isShowCancelButton, EventHandler handler = null)
        {
            // Off the UI thread the call is reposted through BeginInvoke; the handler argument is
            // not passed to that reposted call.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    this.ShowProcessForm(msg, isShowCancelButton);
                }));
            }
            else
            {
                // Any earlier progress form still alive is disposed before a new one replaces it.
                if (_processForm != null && !_processForm.IsDisposed)
                {
                    _processForm.Dispose();
                }

                _processForm = new Form_ProcessingEx();
                _processForm.ExitEvent += handler;
                _processForm.IsShowCancelButton = isShowCancelButton;
                _processForm.ProcessText = msg;

                //窗体位置
                int x = this.Location.X;
                int y = this.Location.Y;
                int nwith = this.Size.Width;
                int nheigth = this.Size.Height;

                int nw = _processForm.Size.Width;
                int nh = _processForm.Size.Height;

                // Centres the progress form over this form: at (100, 50) with size 800×700 and a
                // 300×100 progress form, the result is (100+400-150, 50+350-50) = (350, 350).
                int dw = x + nwith / 2 - nw / 2;
                int dh = y + nheigth / 2 - nh / 2;

                _processForm.Location = new Point(dw, dh);

                // ShowDialog blocks here until CloseProcessForm closes the form, which is what
                // makes the callers wait for their workers.
                _processForm.ShowDialog();

            }
        }


        /// <summary>
        /// The loading panel's cancel button uses the same path as any other cancel, setting the
        /// shared flag and showing the failure tip.
        /// </summary>
        private void crystalButton_LoadingCancle_Click(object sender, EventArgs e)
        {
            ClickCancel();
        }

        #endregion

    }
}
