/*
 * Drives the hardware firmware-version panel. A refresh click checks the connection state held in
 * the server proxy, passes the selectors to the HWVersionInfoRead reader as 0-based sender, port
 * and scanner addresses (the selectors are 1-based), and starts the read. The reader reports back
 * through three handlers, possibly from another thread, and each one is marshalled onto the UI
 * thread. Version batches are grouped into the TreeView under one root node, with one node per
 * distinct version-plus-remark that carries a running count and lists card positions beneath it.
 * Per-card progress lines go to a capped list box. The completion callback raises the end event,
 * folds the tree selectively and closes the progress form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SyveTra.GigabitSystem;
using SyveTra.GigabitSystem.VersionInformation;
using SyveTra.GigabitSystem.Common;
using SyveTra.GigabitSystem.Common.HostDataTransferWrapper;
using SyveTra.GigabitSystem.Log;
namespace SyveTra.GigabitSystem.UI
{
    public partial class UC_HWVersionInfo : System.Windows.Forms.UserControl
    {
        #region 成员
        //当前控制器地址
        private string _strCurrentControllerAddr = "";
        /// <summary>
        /// Cached display strings filled by LoadCurLanguage. Each takes its built-in default when
        /// the language lookup reports a miss. They are joined into tree keys, node labels and
        /// list-box messages.
        /// </summary>
        private string _strReadNovaProHDEdit = "";
        private string _strReadFPGAEdit = "";
        private string _strReadScanerFPGAEdit = "";
        private string _strReadScanerMCUEdit = "";
        private string _strReadSender3DFPGAEdit = "";
        private string _strReadSender3DMCUEdit = "";
        private string _strSenderCardPosition = "";
        private string _strSucceed = "";
        private string _strFailed = "";
        public string StrTipExistEquipment = "";
        public string StrTipNoExistEquipment = "";
        private string _strRemarks = "";
        private string _strReadModuleMCUEdit = "";
        /// <summary>
        /// Category strings such as this one serve as both the key and the label of tree nodes, so
        /// the same text finds an existing category node when a later batch arrives.
        /// </summary>
        private string _strSenderCard = "";
        private string _strPortNum = "";
        private string _strScanerCard = "";
        private string _strTotal = "";
        private string _strHwInfo = "";
        private string moduleMcu = "";
        private string _strScanerCardMcu = "";
        private string _strScanerCardFPGA = "";
        private string _strSenderCardFPGA = "";
        private string _strSenderCardMcu = "";
        private string bus = "";
        private string number = "";
        private string _position = "";
        private string _strSender3D = "";
        private string _strSender3DFPGA = "";
        private string _strSender3DMcu = "";
        /// <summary>
        /// Language table of this instance. It stays null until UpdateLanguage assigns the table
        /// read from the language file, and every lookup in the control reads from it.
        /// </summary>
        private Hashtable _hsLangTable = null;
        /// <summary>
        /// When true, the completion, message, progress and version-message handlers return at
        /// once, and so does UpdateVerAndRemarkDisplay.
        /// </summary>
        private bool _bFormColse = false;   //表示刷新窗口是否已经关闭
        /// <summary>
        /// Receives the success flag of the latest per-card read callback, unchanged.
        /// </summary>
        private bool _readFail = false;     //是否读取成功
        /// <summary>
        /// Static, so all instances share it. Each UpdateLanguage call overwrites it, while each
        /// instance keeps its own reference in _hsLangTable.
        /// </summary>
        public static Hashtable _hsLang = null;
        public static string ProxyLangName = string.Empty;
        /// <summary>
        /// Shared by all instances. Only the three-argument constructor creates one, and each such
        /// construction replaces the earlier one. UpdateFont forwards to whichever adjuster is
        /// current.
        /// </summary>
        public static Nova.Drawing.FontAdjuster FontAdjuster = null;
        private string _langFileName;
        /// <summary>
        /// Returned by IsExit. It is set false when the begin event is raised and true when the end
        /// event is raised, in each case only if that event has subscribers.
        /// </summary>
        private bool _isFinshRefresh = true;//判断用户是否已经退出刷新
        //检测窗口
        protected Form_ProcessingEx _processForm = null;

        /// <summary>
        /// Copy of the refresh-all radio button, taken at each refresh click.
        /// </summary>
        private bool _isReFreshAll = true;//是否刷新所有硬件版本信息
        /// <summary>
        /// These three dictionaries are only cleared at the start of each refresh.
        /// </summary>
        private Dictionary<int, VersionStatisticalInfo> _senderMCUVersionInfo = new Dictionary<int, VersionStatisticalInfo>(); //发送卡信息统计
        private Dictionary<int, VersionStatisticalInfo> _senderFPGAVersionInfo = new Dictionary<int, VersionStatisticalInfo>(); //发送卡信息统计
        private Dictionary<int, VersionStatisticalInfo> _scanerFPGAVersionInfo = new Dictionary<int, VersionStatisticalInfo>(); //接收卡信息统计


        /// <summary>
        /// Per-version counters behind the Total figure on each version node. Keys equal the tree
        /// node keys ("V", then the version, then the remark text), upper-cased in the two scanner
        /// dictionaries. They are cleared together with the tree at each refresh, because the Add
        /// methods record a first occurrence with Dictionary.Add, which throws on a key that is
        /// already present.
        /// </summary>
        private Dictionary<string, int> _scanerCountDic = new Dictionary<string, int>();     //统计所有接收卡
        private Dictionary<string, int> _scanerCountDicMCU = new Dictionary<string, int>();  //统计接收卡MCU
        private Dictionary<string, int> _scanerCountDicFPGA = new Dictionary<string, int>();  //统计接收卡FPGA
        private Dictionary<string, int> _moduleCountDicMCU = new Dictionary<string, int>();  //灯板
        private Dictionary<string, int> _senderCountDicMCU = new Dictionary<string, int>();  //统计发送卡MCU
        private Dictionary<string, int> _senderCountDicFPGA = new Dictionary<string, int>();  //统计发送卡FPGA
        private Dictionary<string, int> _senderCountDic3DMCU = new Dictionary<string, int>();  //统计3D发射器MCU
        private Dictionary<string, int> _senderCountDic3DFPGA = new Dictionary<string, int>();  //统计3D发射器FPGA
        #endregion

        /// <summary>
        /// LCTServer引用
        /// </summary>
        public SyveTra.Message.Client.ILCTServerBaseProxy LCTServerProxy
        {
            // Supplies EquipmentTable, keyed by PortName. Its entries provide EquipTypeCount,
            // ModuleID and SenderName to the refresh, remark and display logic.
            get
            {
                return _lctServerProxy;
            }
            set
            {
                _lctServerProxy = value;
            }
        }
        
        /// <summary>
        /// 产品基本功能类引用
        /// </summary>
        public ReadVisionInfo VisionInf
        {
            // While this is null, a refresh click returns without doing anything.
            get
            {
                return _visionInf;
            }
            set
            {
                _visionInf = value;
            }
        }
        /// <summary>
        /// 显卡获取MCU硬件信息
        /// </summary>
        public HWVersionInfoRead HWVersionInfo
        {
            // Reader that performs the actual reads. The refresh click sets its address and mode
            // properties, attaches the three result handlers and calls ReadVersionInformation. It
            // is used directly once the guards pass, so it must be assigned by then.
            get
            {
                return _hwVersionInfo;
            }
            set
            {
                _hwVersionInfo = value;
            }
        }
        /// <summary>
        /// 枚举出来的串口名，CMSerial对象就是ControllHelper.ConnectSameIPAndPortController里开串口时设置的串口号+'*'+Ip+"*"+port
        /// </summary>
        public string PortName
        {
            // Key into the proxy's EquipmentTable. An empty name, or one missing from the table,
            // makes the refresh show the port-configuration message.
            get { return _portName; }
            set { _portName = value; }
        }

        /// <summary>
        /// 是否是模拟模式,用于执行批量操作、显卡增加功能、配置文件切换的后续流程
        /// </summary>
        public bool IsDemoMode
        {
            // The backing field defaults to true, and while it is true a refresh click returns
            // silently. The host therefore has to clear it before any read can start.
            get { return _isDemoMode; }
            set { _isDemoMode = value; }
        }
        /// <summary>
        /// 是否加载了硬件，用于判断当控制器无法检测时是否执行刷新操作
        /// </summary>
        public bool IsNoHardware
        {
            // When true, a refresh click shows the server-not-running message instead of reading.
            get { return _isNoHardware; }
            set { _isNoHardware = value; }
        }
        private bool _isNoHardware = false;

        private NSCardType _nSCardType = NSCardType.Nova_MSD300;
        /// <summary>
        /// Card type forwarded to the reader. It also decides whether the card is treated as
        /// asynchronous, how position labels are built, whether the sender and port selectors are
        /// visible, and whether sender nodes are folded after a refresh.
        /// </summary>
        public NSCardType nSCardType
        {
            get { return _nSCardType; }
            set { _nSCardType = value; }
        }
        private bool _isReadSenderFPGAVersionInfo = false;
        /// <summary>
        /// When true, the reader also fetches sender FPGA versions, and sender versions are split
        /// into MCU and FPGA sub-nodes under the sender-card node. When false, sender MCU versions
        /// hang directly under the sender-card node.
        /// </summary>
        public bool IsReadSenderFPGAVersionInfo
        {
            get { return _isReadSenderFPGAVersionInfo;}
            set {_isReadSenderFPGAVersionInfo=value;}
        }
        private bool _isAsynchronous = false;
        /// <summary>
        /// Recomputed on each refresh click and by UpdateVerAndRemarkDisplay, so a value set from
        /// outside lasts only until one of them runs.
        /// </summary>
        public bool IsAsynchronous
        {
            get { return _isAsynchronous; }
            set { _isAsynchronous=value;}
        }
        /// <summary>
        /// OnUpdateUserMessageEvent raises this once and then drops all of its subscribers. The
        /// begin and end events below bracket each refresh.
        /// </summary>
        public event UpdateUserMessageEventHandler UpdateUserMessageEvent;
        public event UpdateUserMessageEventHandler EndRreshInfoEvent;
        public event UpdateUserMessageEventHandler BegainRreshInfoEvent;
        /// <summary>
        /// Builds the controls and loads the fallback strings. It creates no FontAdjuster and sets
        /// no port, reader or proxy, so those have to come through the properties.
        /// </summary>
        public UC_HWVersionInfo()
        {
            InitializeComponent();
            LoadCurLanguage();
            
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="portName"></param>
        /// <param name="visonInf"></param>
        /// <param name="lctServerProxy"></param>
        public UC_HWVersionInfo(string portName, ReadVisionInfo visonInf, SyveTra.Message.Client.ILCTServerBaseProxy lctServerProxy)
        {
            // Stores the connection objects, attaches a new shared FontAdjuster to this control
            // and loads the fallback strings. UpdateLanguage later replaces those strings with
            // localized ones.
            InitializeComponent();
            _portName = portName;
            _visionInf = visonInf;
            _lctServerProxy = lctServerProxy;
            FontAdjuster = new Nova.Drawing.FontAdjuster();
            FontAdjuster.Attach(this);
            LoadCurLanguage();
            
        }
       
        /// <summary>
        /// Serializes refresh clicks, including those started by menurefresh.
        /// </summary>
        private object lockObj = new object();
        /// <summary>
        /// Records whether the reader's result handlers are attached. A repeated refresh detaches
        /// them first, so each callback reaches this control once.
        /// </summary>
        private Boolean _isRegisterRefreshEvent = false;
        private SyveTra.Message.Client.ILCTServerBaseProxy _lctServerProxy = null;
        private ReadVisionInfo _visionInf = null;
        private HWVersionInfoRead _hwVersionInfo = null;
        private string _portName = "";
        /// <summary>
        /// 判断是否更新硬件版本信息
        /// </summary>
        private bool _isDemoMode = true;

        /// <summary>
        /// Empty Load handler; set-up happens in the constructors and in UpdateLanguage.
        /// </summary>
        private void UC_HWVersionInfo_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 调整UI的字体
        /// </summary>
        /// <param name="font"></param>
        /// <returns></returns>
        public bool UpdateFont(Font font)
        {
            // Forwards to the static adjuster shared by all instances and returns true whatever
            // the outcome.
            FontAdjuster.UpdateFont(font);
            return true;
        }

        /// <summary>
        /// 执行更新窗口语言操作
        /// </summary>
        /// <param name="langFileName"></param>
        /// <param name="proxyLangFileName"></param>
        /// <returns></returns>
        public bool UpdateLanguage(string langFileName,string proxyLangFileName)
        {
            // The table must be read before UpdateUIText and LoadCurLanguage run, because both
            // look their strings up in _hsLangTable. ProxyLangName is only stored here.
            _langFileName = langFileName;
            ProxyLangName = proxyLangFileName;
            Nova.Resource.Language.MultiLanguageUtils.ReadLanguageResource(langFileName, "UC_HWVersionInfo_String", out _hsLang);
            _hsLangTable = _hsLang;
            UpdateUIText();
            LoadCurLanguage();
            return true;
        }
        /// <summary>
        /// 动态调整UI界面的文本
        /// </summary>
        private void UpdateUIText()
        {
            // Each control gets the text found for its lower-case key, or a built-in default. Some
            // defaults differ from the designer's texts: the port label, for example, falls back
            // to 网口 while the designer sets 输出口:.
            string langText = "";
            if (!CustomTransform.GetLanguageString("button_clear1", _hsLangTable, out langText))
            {
                langText = "清空";
            }
            this.button_Clear1.Text = langText;
            if (!CustomTransform.GetLanguageString("button_refreshver1", _hsLangTable, out langText))
            {
                langText = "刷新";
            }
            this.button_RefreshVer1.Text = langText;
            if (!CustomTransform.GetLanguageString("groupBox_info1", _hsLangTable, out langText))
            {
                langText = "信息显示";
            }
            this.groupBox_Info1.Text = langText;
            if (!CustomTransform.GetLanguageString("groupBox_verinfo1", _hsLangTable, out langText))
            {
                langText = "硬件程序版本信息";
            }
            this.groupBox_Verinfo1.Text = langText;
            if (!CustomTransform.GetLanguageString("label_port1", _hsLangTable, out langText))
            {
                langText = "网口";
            }
            this.label_Port1.Text = langText;
            if (!CustomTransform.GetLanguageString("label_scanerbo1", _hsLangTable, out langText))
            {
                langText = "接收卡";
            }
            this.label_ScanerBo1.Text = langText;
            if (!CustomTransform.GetLanguageString("label_sendbo1", _hsLangTable, out langText))
            {
                langText = "发送卡";
            }
            this.label_SendBo1.Text = langText;
            if (!CustomTransform.GetLanguageString("radiobutton_refreshall1", _hsLangTable, out langText))
            {
                langText = "刷新所有";
            }
            this.radioButton_RefreshAll1.Text = langText;
            if (!CustomTransform.GetLanguageString("radiobutton_refreshsingle1", _hsLangTable, out langText))
            {
                langText = "指定刷新";
            }
            this.radioButton_RefreshSingle1.Text = langText;
            if (!CustomTransform.GetLanguageString("checkbox_moduleboardmcu1", _hsLangTable, out langText))
            {
                langText = "刷新灯板MCU";
            }
            this.checkBox_ModuleBoardMCU1.Text = langText;
        }
        /// <summary>
        /// 加载语言
        /// </summary>
        private void LoadCurLanguage()
        {
            // Each key fills one cached string, with the default shown beside it. Note that the
            // key Number fills bus and the key ModuelCount fills number.
            if (!CustomTransform.GetLanguageString("CurrentControllerAddr", _hsLangTable, out _strCurrentControllerAddr)) { _strCurrentControllerAddr = "当前控制器地址:"; }
            if (!CustomTransform.GetLanguageString("ReadSenderEdit", _hsLangTable, out _strReadNovaProHDEdit)) { _strReadNovaProHDEdit = "读发送卡程序版本"; }
            if (!CustomTransform.GetLanguageString("ReadSenderFPGAEdit", _hsLangTable, out _strReadFPGAEdit)) { _strReadFPGAEdit = "读发送卡FPGA程序版本"; }
            if (!CustomTransform.GetLanguageString("ReadScanerFPGAEdit", _hsLangTable, out _strReadScanerFPGAEdit)) { _strReadScanerFPGAEdit = "读接收卡FPGA程序版本"; }
            if (!CustomTransform.GetLanguageString("ReadModuleMCUEdit", _hsLangTable, out _strReadModuleMCUEdit)) { _strReadModuleMCUEdit = "读灯板MCU程序版本"; }
            if (!CustomTransform.GetLanguageString("ReadScanerMCUEdit", _hsLangTable, out _strReadScanerMCUEdit)) { _strReadScanerMCUEdit = "读接收卡MCU程序版本"; }
            if (!CustomTransform.GetLanguageString("ReadSender3DMCUEdit", _hsLangTable, out _strReadSender3DMCUEdit)) { _strReadSender3DMCUEdit = "读3D发射器MCU程序版本"; }
            if (!CustomTransform.GetLanguageString("ReadSender3DFPGAEdit", _hsLangTable, out _strReadSender3DFPGAEdit)) { _strReadSender3DFPGAEdit = "读3D发射器FPGA程序版本"; }
            if (!CustomTransform.GetLanguageString("Succeed", _hsLangTable, out _strSucceed)) { _strSucceed = "成功"; }
            if (!CustomTransform.GetLanguageString("Failed", _hsLangTable, out _strFailed)) { _strFailed = "失败"; }
            if (!CustomTransform.GetLanguageString("Remarks", _hsLangTable, out _strRemarks)) { _strRemarks = "备注： "; }
            if (!CustomTransform.GetLanguageString("SenderCardPosition", _hsLangTable, out _strSenderCardPosition))
            {
                _strSenderCardPosition = "位置：发送卡";
            }
            if (!CustomTransform.GetLanguageString("SendBo", _hsLangTable, out _strSenderCard))
            {
                _strSenderCard = "发送卡";
            }
            if (!CustomTransform.GetLanguageString("Port", _hsLangTable, out _strPortNum))
            {
                _strPortNum = "输出口";
            }
            if (!CustomTransform.GetLanguageString("ScanerBo", _hsLangTable, out _strScanerCard))
            {
                _strScanerCard = "接收卡";
            }
            if (!CustomTransform.GetLanguageString("Total", _hsLangTable, out _strTotal))
            {
                _strTotal = "Total";
            }
            if (!CustomTransform.GetLanguageString("HWInfo", _hsLangTable, out _strHwInfo))
            {
                _strHwInfo = "硬件版本信息";
            }
           
            if (!CustomTransform.GetLanguageString("ScanerCardFPGA", _hsLangTable, out _strScanerCardFPGA))
            {
                _strScanerCardFPGA = "接收卡FPGA";
            }
            if (!CustomTransform.GetLanguageString("ScanerCardMCU", _hsLangTable, out _strScanerCardMcu))
            {
                _strScanerCardMcu = "接收卡MCU";
            }
            if (!CustomTransform.GetLanguageString("ModuleMCU", _hsLangTable, out moduleMcu))
            {
                moduleMcu = "灯板MCU";
            }
            if (!CustomTransform.GetLanguageString("Number", _hsLangTable, out bus))
            {
                bus = "bus";
            }
            if (!CustomTransform.GetLanguageString("ModuelCount", _hsLangTable, out number))
            {
                number = "number";
            }
            if (!CustomTransform.GetLanguageString("ScannerBoardPosition", _hsLangTable, out _position))
            {
                _position = "位置:";
            }
            if (!CustomTransform.GetLanguageString("SenderCardFPGA", _hsLangTable, out _strSenderCardFPGA))
            {
                _strSenderCardFPGA = "发送卡FPGA";
            }
            if (!CustomTransform.GetLanguageString("SenderCardMCU", _hsLangTable, out _strSenderCardMcu))
            {
                _strSenderCardMcu = "发送卡MCU";
            }
            if (!CustomTransform.GetLanguageString("Sender3DCard", _hsLangTable, out _strSender3D))
            {
                _strSender3D = "3D发射器";
            }
            if (!CustomTransform.GetLanguageString("Sender3DFPGA", _hsLangTable, out _strSender3DFPGA))
            {
                _strSender3DFPGA = "3D发射器FPGA";
            }
            if (!CustomTransform.GetLanguageString("Sender3DMCU", _hsLangTable, out _strSender3DMcu))
            {
                _strSender3DMcu = "3D发射器MCU";
            }
        }
        /// <summary>
        /// 刷新硬件信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_RefreshVer_Click(object sender, EventArgs e)
        {

            // The whole refresh set-up runs under lockObj. When called off the UI thread, it
            // re-runs itself through Invoke on the UI thread and then returns, and the re-entered
            // call takes the lock again on the UI thread.
            lock (this.lockObj)
            {
                if (this.InvokeRequired)
                {
                    this.Invoke((MethodInvoker)(() =>
                    {
                        this.button_RefreshVer_Click(sender, e);
                    }));
                    return;
                }
                // The guards run in this order. Demo mode or a missing reader-info object ends the
                // call silently. A missing proxy or the no-hardware flag shows the server message.
                // An unusable port shows the configuration message.
                if (_isDemoMode)
                {
                    return;
                }
                if (_visionInf == null)//控制器读取类
                {
                    return;
                }

                //服务未启动或已经退出
                if (_lctServerProxy == null || this._isNoHardware)
                {
                    string promptLangStr = "";
                    if (!CustomTransform.GetLanguageString("ServerEixt", _hsLangTable, out promptLangStr))
                    {
                        promptLangStr = "LCT服务未正确启动或已经退出，无法执行此操作";
                    }
                    Nova.Windows.Forms.CustomMessageBox.ShowCustomMessageBox(this.ParentForm, promptLangStr, "", MessageBoxButtons.OK, Nova.Windows.Forms.MessageBoxIconType.ExclamationMark);
                    return;
                }
                //串口没配置
                if (string.IsNullOrEmpty(_portName) || !_lctServerProxy.EquipmentTable.ContainsKey(_portName) || _lctServerProxy.EquipmentTable[_portName].EquipTypeCount <= 0)
                {
                    // Reached when the port name is empty, is absent from EquipmentTable, or its
                    // entry reports an EquipTypeCount of zero or less.
                    string promptLangStr = "";
                    if (!CustomTransform.GetLanguageString("PortConfilError", _hsLangTable, out promptLangStr))
                    {
                        promptLangStr = "串口配置出错！";
                    }
                    Nova.Windows.Forms.CustomMessageBox.ShowCustomMessageBox(this.ParentForm, promptLangStr, "", MessageBoxButtons.OK, Nova.Windows.Forms.MessageBoxIconType.ExclamationMark);
                    return;
                }
                else
                {
                    if (_lctServerProxy != null && _lctServerProxy.EquipmentTable.ContainsKey(_portName))
                    {
                        // For an asynchronous module, single-target refresh is disabled and the
                        // selectors are forced back to refresh-all with sender, port and scanner
                        // 1, so the read below covers every card.
                        int moduleID = _lctServerProxy.EquipmentTable[_portName].ModuleID;
                        if (HardwareInfo.HardwareInfoList.IsAsynchronous(moduleID))
                        {
                            int portNumber = CustomTransform.GetPortNumber(moduleID);
                            _isAsynchronous = true;
                            this.radioButton_RefreshSingle1.Enabled = false;
                            radioButton_RefreshAll1.Checked = true;
                            numericUpDown_SenderBo.Value = 1;
                            numericUpDown_Port.Value = 1;
                            numericUpDown_ScanerBo.Value = 1;
                        }
                        else
                        {
                            _isAsynchronous = false;
                        }
                        // These card types are marked asynchronous here even when the module check
                        // says otherwise. The reader is told at once, and the flag is passed again
                        // below together with the other settings.
                        if (_nSCardType == NSCardType.SD_RV901PH || _nSCardType == NSCardType.SD_RV902
                            || _nSCardType == NSCardType.SD_RV902S2H8
                            || CustomTransform.IsTUDevice(_nSCardType)||_nSCardType==NSCardType.NS_SCX32|| _nSCardType == NSCardType.SD_RV907)
                        {
                            _isAsynchronous = true;//以上异步卡工作方式和同步卡一致，但不能刷新输出口
                            _hwVersionInfo.IsAsynchronous = true;
                        }
                    }



                    string langStr = "";
                    if (!CustomTransform.GetLanguageString("FreshHWInfo", _hsLangTable, out langStr))
                    {
                        langStr = "正在刷新硬件程序版本信息...";
                    }

                    _isReFreshAll = radioButton_RefreshAll1.Checked;
                    // Detaching before attaching keeps exactly one subscription per handler across
                    // repeated clicks. Without it, each extra click would add the tree, completion
                    // and position handlers again, and every result would be processed several
                    // times.
                    if (_isRegisterRefreshEvent)//避免多次点击刷新，方法执行多次
                    {
                        _hwVersionInfo.OnCompletedReadAllResultEvent -= CompletedReadAllResultEvent;
                        _hwVersionInfo.ReadVersionResEvent -= CompeltedReadVersion;
                        _hwVersionInfo.ReadPositionInfoEvent -= CompletedReadPositionInfo;
                    }
                    _hwVersionInfo.OnCompletedReadAllResultEvent += CompletedReadAllResultEvent;
                    _hwVersionInfo.ReadVersionResEvent += CompeltedReadVersion;
                    _hwVersionInfo.ReadPositionInfoEvent += CompletedReadPositionInfo;
                    _isRegisterRefreshEvent = true;
                    // Start sequence: raise the begin event, which clears the finished flag if it
                    // has subscribers. Then disable the refresh button and the MCU checkbox, and
                    // show the non-modal progress form centred on the parent.
                    OnBegainRreshInfoEvent(this, new UpdateUserMessageEventArgs());
                    Update_UI_Status(false);
                    ShowProcessForm(langStr, false);
                    // The tree and the counters are reset together before the read. A counter
                    // entry left behind after its node is gone would make the next Dictionary.Add
                    // for that key throw.
                    _senderMCUVersionInfo.Clear();
                    _senderCountDicFPGA.Clear();
                    _senderFPGAVersionInfo.Clear();
                    _scanerFPGAVersionInfo.Clear();
                    TreeView_HWVersionInfo.Nodes.Clear();
                    _scanerCountDic.Clear();
                    _scanerCountDicMCU.Clear();
                    _senderCountDicFPGA.Clear();
                    _scanerCountDicFPGA.Clear();
                    _moduleCountDicMCU.Clear();
                    _senderCountDicMCU.Clear();
                    _senderCountDic3DFPGA.Clear();
                    _senderCountDic3DMCU.Clear(); 
                    
                    _hwVersionInfo.IsAsynchronous = _isAsynchronous;
                    // The selectors are 1-based and the reader takes 0-based addresses. Sender
                    // 1–255 becomes 0–254, port 1–64 becomes 0–63, and scanner 1–65535 becomes
                    // 0–65534. For example, sender 3 and port 2 give SenderAddr 2 and PortAddr 1.
                    _hwVersionInfo.SenderAddr = (byte)(((byte)numericUpDown_SenderBo.Value) - 1);
                    _hwVersionInfo.PortAddr = (byte)((byte)numericUpDown_Port.Value - 1);
                    _hwVersionInfo.ScanderAddr = (UInt16)((UInt16)numericUpDown_ScanerBo.Value - 1);
                    _hwVersionInfo.IsRefreshAll = radioButton_RefreshAll1.Checked;
                    // Module-board MCU versions are requested only when the checkbox is ticked.
                    _hwVersionInfo.IsReadModuleMCUFile = checkBox_ModuleBoardMCU1.Checked;
                    _hwVersionInfo.IsReadSenderFPGAVersionInfo = _isReadSenderFPGAVersionInfo;
                    _hwVersionInfo.nSCardType = _nSCardType;
                    // Starts the read. Results arrive through CompeltedReadVersion,
                    // CompletedReadPositionInfo and CompletedReadAllResultEvent, which may run on
                    // another thread.
                    _hwVersionInfo.ReadVersionInformation(_portName);
                }
            }
        }

        /// <summary>
        /// 读取所有结果，保存读取到的备注信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CompletedReadAllResultEvent(object sender, CompletedMcuResultEventArgs e)
        {
            // ContentVersion holds the remark of the first sender MCU item from the latest batch
            // that had one. It persists between refreshes because nothing clears it when a refresh
            // starts. The end event is raised before the tree is folded and the progress form
            // closed.
            if (_bFormColse)//如果窗口已经关闭就退出
            {
                return;
            }
            if (!string.IsNullOrEmpty(ContentVersion))
            {
                OnEndRreshInfoEvent(this, new UpdateUserMessageEventArgs(ContentVersion));
            }
            else
                OnEndRreshInfoEvent(this, new UpdateUserMessageEventArgs());//刷新结束，给主界面发更新备注和日志的消息


            // SetHWVersionInfo, CloseProcessForm and Update_UI_Status each marshal to the UI
            // thread themselves, so this handler can run on the reader's thread.
            SetHWVersionInfo();
            CloseProcessForm();
            Update_UI_Status(true);
        }
        /// <summary>
        /// 根据结果更新界面,这个方法允许跨线程
        /// </summary>
        /// <param name="isComplete">true表示刷新完毕，false表示刷新开始</param>
        public void Update_UI_Status(bool isComplete)
        {
            // Invoke blocks the caller until the UI thread has applied the new state. Only the
            // refresh button and the module-MCU checkbox are toggled; the radio buttons and
            // selectors stay as they are.
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)(() =>
                {
                    this.Update_UI_Status(isComplete);
                }));
            }
            else
            {
                this.button_RefreshVer1.Enabled = isComplete;
                this.checkBox_ModuleBoardMCU1.Enabled = isComplete;
            }
        }

        /// <summary>
        /// 触发UpdateUserMessageEvent事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnUpdateUserMessageEvent(object sender, UpdateUserMessageEventArgs e)
        {
            // Raises the event synchronously and re-enables the refresh controls. It then sets the
            // event to null, so each subscriber hears only the first message unless it subscribes
            // again.
            if (_bFormColse)//如果窗口已经关闭就退出
            {
                return;
            }
            if (UpdateUserMessageEvent != null)
            {
                UpdateUserMessageEvent(sender, e); 
                Update_UI_Status(true);
                UpdateUserMessageEvent = null;
            }
        }

        /// <summary>
        /// 触发EndRreshInfoEvent,
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnEndRreshInfoEvent(object sender, UpdateUserMessageEventArgs e)
        {
            // Subscribers run through the delegate's BeginInvoke, so this returns without waiting
            // for them. With no subscribers nothing happens here, and the finished flag keeps its
            // current value.
            if (EndRreshInfoEvent != null)
            {
                Update_UI_Status(true);
                EndRreshInfoEvent.BeginInvoke(sender, e, null, null);
                this._isFinshRefresh = true;
            }

        }

        /// <summary>
        /// 触发BegainRreshInfoEvent事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBegainRreshInfoEvent(object sender, UpdateUserMessageEventArgs e)
        {
            // Runs the subscribers synchronously on the calling thread, before the refresh
            // controls are disabled.
            if (BegainRreshInfoEvent != null)
            {
                this._isFinshRefresh = false;
                BegainRreshInfoEvent(sender, e);
            }
        }
        /// <summary>
        /// 刷新升级进度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CompeltedLoadProgramProgressEvent(object sender, CompletedLoadProgramProgressEventArgs e)
        {
            // Converts the 0–1 fraction to a whole percentage by truncation, so 0.375 gives 37 and
            // 0.999 gives 99.
            if (_bFormColse)//如果窗口已经关闭就退出
            {
                return;
            }
            _programProgressBarValue = (int)(e.LoadProgramProgress * 100);
        }
        /// <summary>
        /// Latest percentage stored by the progress handler.
        /// </summary>
        private int _programProgressBarValue = 0;
        /// <summary>
        /// ModuleID for which ChangedRemark leaves the remark unchanged.
        /// </summary>
        private const int FunctionCardID = 0x8101;

        private void CompeltedReadVersion(SyveTra.GigabitSystem.Common.SenderInfo sender, VersionCont info)
        {
            // Reader callback for one batch of version items. The sender argument is not used;
            // only the batch is added to the tree, on the UI thread.
            if (this.InvokeRequired)//异步刷新时是子线程更改界面，需要UI线程更新
            {
                UpdateVersionInf UpdateVersion = new UpdateVersionInf(CompeltedReadVersion);
                this.Invoke(UpdateVersion, sender, info);
            }
            else
            {
                AddTreeNodes1(info);
            }
        }
        private delegate void SetTreeViewDefault();
        /// <summary>
        /// Runs after the read completes, and leaves an empty tree alone. It expands everything,
        /// then collapses every node three levels below the root. In branches with MCU/FPGA
        /// sub-nodes those are the version nodes, so their position lists fold away; in flat
        /// branches they are leaves and nothing changes.
        /// </summary>
        private void SetHWVersionInfo()
        {
            if (this.InvokeRequired)
            {
                SetTreeViewDefault treeViewdefer = new SetTreeViewDefault(SetHWVersionInfo);
                this.Invoke(treeViewdefer, new object[] { });
            }
            else
            {
                if (TreeView_HWVersionInfo != null)
                {
                    if (TreeView_HWVersionInfo.Nodes.Count == 0)
                    {
                        return;
                    }
                    TreeView_HWVersionInfo.ExpandAll();
                    for (int i = 0; i < TreeView_HWVersionInfo.Nodes[0].Nodes.Count; i++)
                    {
                        for (int j = 0; j < TreeView_HWVersionInfo.Nodes[0].Nodes[i].Nodes.Count; j++)
                        {
                            for (int n = 0; n < TreeView_HWVersionInfo.Nodes[0].Nodes[i].Nodes[j].Nodes.Count; n++)
                            {
                                TreeView_HWVersionInfo.Nodes[0].Nodes[i].Nodes[j].Nodes[n].Collapse();
                            }
                        }
                    }
                    // In the flat sender layout (no sender FPGA read, not NS_SCR16, not
                    // asynchronous), the children of the first category node are also collapsed.
                    // When sender versions formed the first category, this folds the sender-card
                    // version nodes.
                    if ( !_isReadSenderFPGAVersionInfo && _nSCardType != NSCardType.NS_SCR16 && !_isAsynchronous)
                    {
                        for (int i = 0; i < TreeView_HWVersionInfo.Nodes[0].Nodes[0].Nodes.Count; i++)//发送卡MCU
                        {
                            TreeView_HWVersionInfo.Nodes[0].Nodes[0].Nodes[i].Collapse();
                        }
                    }
                    // Selecting the root node brings it into view, so the tree is shown from the
                    // top.
                    TreeView_HWVersionInfo.SelectedNode = TreeView_HWVersionInfo.Nodes[0];
                }
            }
        }
        private delegate void UpdateVersionInf(SyveTra.GigabitSystem.Common.SenderInfo sender, VersionCont info);
        /// <summary>
        /// Splits one batch by VersionType and hands each slice to the matching Add method. Each
        /// Add method does nothing for an empty slice. That matters because the root node is
        /// created only for a non-empty batch, and the Add methods look the root up by name.
        /// </summary>
        private void AddTreeNodes1(VersionCont info)
        {
            if (this.InvokeRequired)
            {
                Action<VersionCont> tempFun = new Action<VersionCont>(AddTreeNodes1);
                this.Invoke(tempFun, info);
            }
            else
            {
                if (TreeView_HWVersionInfo == null)
                {
                    return;
                }
                // Created at most once per refresh, since the tree is cleared at the start; later
                // batches append under the same root.
                if (!TreeView_HWVersionInfo.Nodes.ContainsKey(_strHwInfo) && info.VersionList.Count > 0)
                {
                    TreeView_HWVersionInfo.Nodes.Add(_strHwInfo, _strHwInfo);
                }
                // The sender layout depends on _isReadSenderFPGAVersionInfo. When true,
                // AddSenderMcuInfo1 and AddSenderFPGAInfo build split MCU/FPGA sub-nodes;
                // otherwise AddSendMcuInfo builds the flat list.
                if (_isReadSenderFPGAVersionInfo)
                {
                    List<VersionItem> senderList = info.VersionList.FindAll(x => x.VersionType == SyveTra.GigabitSystem.Common.EVersionType.SenderMCU);
                    AddSenderMcuInfo1(senderList);
                    List<VersionItem> senderFPGAList = info.VersionList.FindAll(x => x.VersionType == SyveTra.GigabitSystem.Common.EVersionType.SenderFPGA);
                    AddSenderFPGAInfo(senderFPGAList);
                    if (senderList.Count > 0)
                    {
                        // The raw remark of the first sender MCU item, not the port-adjusted one,
                        // becomes ContentVersion. The completion handler later hands it to the end
                        // event.
                        if (!string.IsNullOrEmpty(senderList[0].Remark)) //增加备注变化
                        {
                            ContentVersion = senderList[0].Remark;
                        }
                    }
                }
                else
                {
                    // Flat layout: only sender MCU items are added, and any SenderFPGA items in
                    // the batch are not shown.
                    List<VersionItem> senderList = info.VersionList.FindAll(x => x.VersionType == SyveTra.GigabitSystem.Common.EVersionType.SenderMCU);
                    AddSendMcuInfo(senderList);
                    if (senderList.Count > 0)
                    {
                        if (!string.IsNullOrEmpty(senderList[0].Remark)) //增加Remark变化
                        {
                            ContentVersion = senderList[0].Remark;
                        }
                    }
                }
              

                // Scanner, 3D emitter and module MCU slices are added the same way under either
                // sender layout.
                List<VersionItem> scanerList = info.VersionList.FindAll(x => x.VersionType == SyveTra.GigabitSystem.Common.EVersionType.ScanMCU);
                AddScanderMcuInfo(scanerList);
                List<VersionItem> scanerFPGAList = info.VersionList.FindAll(x => x.VersionType == SyveTra.GigabitSystem.Common.EVersionType.ScanFPGA);
                AddScanderFPGAInfo(scanerFPGAList);
                List<VersionItem> sender3DFPGAList = info.VersionList.FindAll(x => x.VersionType == SyveTra.GigabitSystem.Common.EVersionType.Sender3DFPGA);
                AddSender3DFPGAInfo(sender3DFPGAList);
                List<VersionItem> sender3DMcuList = info.VersionList.FindAll(x => x.VersionType == SyveTra.GigabitSystem.Common.EVersionType.Sender3DMCU);
                AddSender3DMcuInfo(sender3DMcuList);
                //灯板MCU
                List<VersionItem> moduleMcuList = info.VersionList.FindAll(x => x.VersionType == SyveTra.GigabitSystem.Common.EVersionType.ModuleMcu);
                AddModuleMcuInfo(moduleMcuList);
            }
        }


        /// <summary>
        /// 添加发送卡Mcu 版本信息
        /// </summary>
        /// <param name="senderList"></param>
        private void AddSendMcuInfo(List<VersionItem> senderList)
        {
            // Flat sender layout: root, then sender card, then one node per distinct version and
            // remark, then one node per sender position. With the default strings, two items with
            // VersionName 1.2 and remark x share the key 'V1.2 备注： x'. The first adds a node
            // labelled 'V1.2 Total1,备注： x', and the second relabels it 'V1.2 Total2,备注： x'.
            if (senderList.Count > 0)
            {
                if (!TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes.ContainsKey(_strSenderCard))
                {
                    // Appended rather than inserted, so in this layout the sender-card node's
                    // position depends on which category was created first.
                    TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes.Add(_strSenderCard, _strSenderCard);
                }

                foreach (VersionItem item in senderList)
                {
                    string remark = ChangedRemark(item.Remark);//非异步卡时返回按输出口更改后的备注
                    string key = "V" + string.Format("{0} {1}", item.VersionName, _strRemarks + remark); //"V"+版本号 当作key
                    // Everything from the first NUL character onward is cut from keys and labels,
                    // so version or remark text followed by NUL characters still falls under a
                    // single key.
                    key = key.Split('\0')[0];
                    if (!TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strSenderCard].Nodes.ContainsKey(key))
                    {
                        _senderCountDicMCU.Add(key, 1);
                        string nodeText = "V" + item.VersionName + " " + _strTotal + _senderCountDicMCU[key].ToString() + "," + _strRemarks + remark;
                        nodeText = nodeText.Split('\0')[0];
                        TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strSenderCard].Nodes.Add(key, nodeText);
                    }
                    else
                    {
                        // The label is rebuilt from the item being counted. Items counted under
                        // one key share the same remark anyway, since the remark is part of the
                        // key.
                        _senderCountDicMCU[key]++;
                        string node = "V" + item.VersionName + " " + _strTotal + _senderCountDicMCU[key].ToString() + "," + _strRemarks + remark;
                        node = node.Split('\0')[0];
                        TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strSenderCard].Nodes[key].Text = node;
                    }
                    // Each sender position is listed once under its version node. A repeated
                    // position for the same version still raises the count above but adds no
                    // second child.
                    VersionItem itemTemp = item;
                    string senderNode = (_strSenderCardPosition + itemTemp.SendName);
                    string key2 = "V" + string.Format("{0} {1}", item.VersionName, _strRemarks + remark); //"V"+版本号 当作key 
                    key2 = key2.Split('\0')[0];
                    if (TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strSenderCard].Nodes.ContainsKey(key2))
                    {
                        if (!TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strSenderCard].Nodes[key].Nodes.ContainsKey(senderNode))
                        {
                            TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strSenderCard].Nodes[key].Nodes.Add(senderNode, senderNode);
                        }
                    }
                }
            }
        }
        private string ContentVersion = string.Empty;
        /// <summary>
        /// 根据输出口来改变发送卡备注
        /// </summary>
        /// <param name="remark"></param>
        /// <returns></returns>
        private string ChangedRemark(string remark)
        {
            // Replaces the sender part of a remark with the SenderName configured for the current
            // port. The remark comes back unchanged, with an error log entry, when the proxy or
            // port is missing, the module is the function card or asynchronous, the SenderName is
            // empty, or the remark lacks the expected shape.
            if (LCTServerProxy == null  || PortName == null)
            {
                SystemLogCtrl.Error(String.Format("UC_HWVersionInfo >> ChangedRemark >> 服务或通讯口为null，通讯口：{0}", PortName));
                return remark;
            }
            else if (!LCTServerProxy.EquipmentTable.ContainsKey(PortName))
            {
                SystemLogCtrl.Error(String.Format("UC_HWVersionInfo >> ChangedRemark >> EquipmentTable中不包含当前通讯口：{0}", PortName));
                return remark;
            }
            else if (LCTServerProxy.EquipmentTable[PortName].ModuleID == FunctionCardID)
            {
                SystemLogCtrl.Error(String.Format("UC_HWVersionInfo >> ChangedRemark >> 当前是多功能卡，ModelID：{0}", FunctionCardID));
                return remark;
            }
            else
            {
                var badSenderName = String.IsNullOrEmpty(LCTServerProxy.EquipmentTable[PortName].SenderName);
                var isAsync = HardwareInfo.HardwareInfoList.IsAsynchronous((int)LCTServerProxy.EquipmentTable[PortName].ModuleID);
                if (badSenderName || isAsync)
                {
                    SystemLogCtrl.Error(String.Format("UC_HWVersionInfo >> ChangedRemark >> 是异步卡-{0} 或SenderName为空-{1}", isAsync, badSenderName));
                    return remark;
                }

                // 找第一个空格索引
                int firstSpace = remark.IndexOf(' ');
                // Example with SenderName S1: in remark 'ab cd ef V1.2', the first space is at 2,
                // the first V at 9, and the last space before it at 8. Remove(3, 5) drops 'cd ef',
                // and Insert(3, 'S1') gives 'ab S1 V1.2'.
                if (firstSpace == -1)
                {
                    SystemLogCtrl.Error(String.Format("UC_HWVersionInfo >> ChangedRemark >> remark 中没有空格,remark:-{0}", remark));
                    return remark;
                }
                // 找版本开头字母'V'索引
                int indexOfV = remark.IndexOf('V');
                // IndexOf finds the first capital V anywhere in the remark, so a V earlier in the
                // text becomes the anchor.
                if (indexOfV == -1)
                {
                    SystemLogCtrl.Error(String.Format("UC_HWVersionInfo >> ChangedRemark >> remark 中没有'V',remark:-{0}", remark));
                    return remark;
                }

                // Scans backwards from the character just before the V to find the nearest space.
                int spaceIndex = -1;
                for (int index = indexOfV - 1; index >= 0; index--)
                {
                    if (remark[index] == ' ')
                    {
                        spaceIndex = index;
                        break;
                    }
                }

                //安全判定
                if (spaceIndex == -1 || !(spaceIndex > firstSpace))
                {
                    // A second space strictly after the first is required. 'ab V1.2' has only one:
                    // the backward scan finds the same space at index 2, and the remark comes back
                    // unchanged.
                    SystemLogCtrl.Error(String.Format("UC_HWVersionInfo >> ChangedRemark >> remark 中'V'前面没有空格,remark:-{0}", remark));
                    return remark;
                }

                // Everything strictly between the first space and the space before V is replaced,
                // and both spaces are kept.
                var ret = remark.Remove(firstSpace + 1, spaceIndex - firstSpace - 1).Insert(firstSpace + 1, LCTServerProxy.EquipmentTable[PortName].SenderName);
                return ret;
            }
        }
        /// <summary>
        /// 添加发送卡FPGA信息
        /// </summary>
        /// <param name="senderFPGAList"></param>
        private void AddSenderFPGAInfo(List<VersionItem> senderFPGAList)
        {
            // FPGA side of the split sender layout: sender card, then FPGA sub-node, then version,
            // then position. The sender-card node goes in at index 0 and the FPGA sub-node at
            // index 1, after the MCU sub-node. Remarks pass through ChangedRemark just as on the
            // MCU side.
            if (senderFPGAList.Count > 0)
            {
                if (!TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes.ContainsKey(_strSenderCard))
                {
                    TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes.Insert(0, _strSenderCard, _strSenderCard);
                }
                if (!TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strSenderCard].Nodes.ContainsKey(_strSenderCardFPGA))
                {
                    TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strSenderCard].Nodes.Insert(1, _strSenderCardFPGA, _strSenderCardFPGA);
                }
                foreach (VersionItem item in senderFPGAList)
                {
                    string remark = ChangedRemark(item.Remark);
                    string key = "V" + string.Format("{0} {1}", item.VersionName, _strRemarks + remark); //"V"+版本号 当作key

                    key = key.Split('\0')[0];
                    if (!TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strSenderCard].Nodes[_strSenderCardFPGA].Nodes.ContainsKey(key))
                    {
                        // A new version starts at one, matching the literal 1 in its label.
                        _senderCountDicFPGA.Add(key, 1);
                        string nodeText = "V" + item.VersionName + " " + _strTotal + 1.ToString() + "," + _strRemarks + remark;
                        nodeText = nodeText.Split('\0')[0];
                        TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strSenderCard].Nodes[_strSenderCardFPGA].Nodes.Add(key, nodeText);
                    }
                    else
                    {
                        _senderCountDicFPGA[key]++;
                        string node = "V" + item.VersionName + " " + _strTotal + _senderCountDicFPGA[key].ToString() + "," + _strRemarks + remark;
                        node = node.Split('\0')[0];
                        TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strSenderCard].Nodes[_strSenderCardFPGA].Nodes[key].Text = node;
                    }
                    VersionItem itemTemp = item;
                    string senderNode = _strSenderCardPosition + itemTemp.SendName;
                    if (!TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strSenderCard].Nodes[_strSenderCardFPGA].Nodes[key].Nodes.ContainsKey(senderNode))
                    {
                        TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strSenderCard].Nodes[_strSenderCardFPGA].Nodes[key].Nodes.Add(senderNode, senderNode);
                    }
                }
            }
        }


        /// <summary>
        /// 添加发送卡Mcu 版本信息
        /// </summary>
        /// <param name="senderMcuList"></param>
        private void AddSenderMcuInfo1(List<VersionItem> senderMcuList)
        {
            // MCU side of the split layout. It shares _senderCountDicMCU with AddSendMcuInfo; only
            // one of the two runs for a given setting, and the counters are cleared at each
            // refresh.
            if (senderMcuList.Count > 0)
            {
                if (!TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes.ContainsKey(_strSenderCard))
                {
                    TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes.Insert(0, _strSenderCard, _strSenderCard);
                }
                if (!TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strSenderCard].Nodes.ContainsKey(_strSenderCardMcu))
                {
                    // Inserted at index 0 so that the MCU sub-node comes before the FPGA one,
                    // whichever is created first.
                    TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strSenderCard].Nodes.Insert(0, _strSenderCardMcu, _strSenderCardMcu);
                }
                foreach (VersionItem item in senderMcuList)
                {
                    string remark = ChangedRemark(item.Remark);//非异步卡时返回按输出口更改后的备注
                    string key = "V" + string.Format("{0} {1}", item.VersionName, _strRemarks + remark); //"V"+版本号 当作key

                    key = key.Split('\0')[0];

                    if (!TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strSenderCard].Nodes[_strSenderCardMcu].Nodes.ContainsKey(key))
                    {
                        _senderCountDicMCU.Add(key, 1);
                        string nodeText = "V" + item.VersionName + " " + _strTotal + 1.ToString() + "," + _strRemarks + remark;
                        nodeText = nodeText.Split('\0')[0];
                        TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strSenderCard].Nodes[_strSenderCardMcu].Nodes.Add(key, nodeText);
                    }
                    else
                    {
                        _senderCountDicMCU[key]++;
                        string node = "V" + item.VersionName + " " + _strTotal + _senderCountDicMCU[key].ToString() + "," + _strRemarks + remark;
                        node = node.Split('\0')[0];
                        TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strSenderCard].Nodes[_strSenderCardMcu].Nodes[key].Text = node;
                    }
                    VersionItem itemTemp = item;
                    string senderNode = _strSenderCardPosition + itemTemp.SendName;
                    if (!TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strSenderCard].Nodes[_strSenderCardMcu].Nodes[key].Nodes.ContainsKey(senderNode))
                    {
                        TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strSenderCard].Nodes[_strSenderCardMcu].Nodes[key].Nodes.Add(senderNode, senderNode);
                    }
                }
            }
        }
        /// <summary>
        /// 添加接收卡Mcu 版本信息
        /// </summary>
        /// <param name="scanderMcuList"></param>
        private void AddScanderMcuInfo(List<VersionItem> scanderMcuList)
        {
            // Scanner MCU branch: scanner card (inserted at index 1, after the sender card), then
            // MCU sub-node at index 0, then version, then position. Remarks are used as received,
            // without ChangedRemark.
            if (scanderMcuList.Count > 0)
            {
                if (!TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes.ContainsKey(_strScanerCard))
                {
                    TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes.Insert(1, _strScanerCard, _strScanerCard);
                }
                if (!TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strScanerCard].Nodes.ContainsKey(_strScanerCardMcu))
                {
                    TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strScanerCard].Nodes.Insert(0, _strScanerCardMcu, _strScanerCardMcu);
                }
                foreach (VersionItem item in scanderMcuList)
                {
                    string key = "V" +string.Format("{0} {1}", item.VersionName, _strRemarks + item.Remark); //"V"+版本号 当作key

                    key = key.Split('\0')[0];

                    // The counter dictionary is keyed by the upper-cased key, matching
                    // TreeNodeCollection key lookup, which ignores case. A new node and counter
                    // are added when either the node or its counter is missing.
                    if (!TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strScanerCard].Nodes[_strScanerCardMcu].Nodes.ContainsKey(key) || !_scanerCountDicMCU.ContainsKey(key.ToUpper()))
                    {
                        _scanerCountDicMCU.Add(key.ToUpper(), 1);
                        string nodeText = "V" + item.VersionName + " " + _strTotal + 1.ToString() + "," + _strRemarks + item.Remark;
                        nodeText = nodeText.Split('\0')[0];
                        TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strScanerCard].Nodes[_strScanerCardMcu].Nodes.Add(key, nodeText);
                    }
                    else
                    {
                        _scanerCountDicMCU[key.ToUpper()]++;
                        string node = "V" + item.VersionName + " " + _strTotal + _scanerCountDicMCU[key.ToUpper()].ToString() + "," + _strRemarks + item.Remark;
                        node = node.Split('\0')[0];
                        TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strScanerCard].Nodes[_strScanerCardMcu].Nodes[key].Text = node;
                    }

                    VersionItem itemTemp = item;
                    // The position label comes from GetCardLocationString; a repeated position is
                    // listed once.
                    string smallBuessNode = GetCardLocationString(itemTemp.SendName, itemTemp.NetName, itemTemp.ScannerName);
                    if (!TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strScanerCard].Nodes[_strScanerCardMcu].Nodes[key].Nodes.ContainsKey(smallBuessNode))
                    {
                        TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strScanerCard].Nodes[_strScanerCardMcu].Nodes[key].Nodes.Add(smallBuessNode, smallBuessNode);
                    }

                }
            }
        }
        /// <summary>
        /// 添加接收卡FPGA
        /// </summary>
        /// <param name="scanderFPGAList"></param>
        private void AddScanderFPGAInfo(List<VersionItem> scanderFPGAList)
        {
            // Same scheme as the scanner MCU branch, with its own counter dictionary and the FPGA
            // sub-node inserted at index 1.
            if (scanderFPGAList.Count > 0)
            {
                if (!TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes.ContainsKey(_strScanerCard))
                {
                    TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes.Insert(1, _strScanerCard, _strScanerCard);
                }
                if (!TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strScanerCard].Nodes.ContainsKey(_strScanerCardFPGA))
                {
                    TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strScanerCard].Nodes.Insert(1, _strScanerCardFPGA, _strScanerCardFPGA);
                }
                foreach (VersionItem item in scanderFPGAList)
                {
                    string key ="V" + string.Format("{0} {1}", item.VersionName, _strRemarks + item.Remark); //"V"+版本号 当作key

                    key = key.Split('\0')[0];

                    if (!TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strScanerCard].Nodes[_strScanerCardFPGA].Nodes.ContainsKey(key) || !_scanerCountDicFPGA.ContainsKey(key.ToUpper()))
                    {
                        _scanerCountDicFPGA.Add(key.ToUpper(), 1);
                        string nodeText = "V" + item.VersionName + " " + _strTotal + 1.ToString() + "," + _strRemarks + item.Remark;
                        nodeText = nodeText.Split('\0')[0];
                        TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strScanerCard].Nodes[_strScanerCardFPGA].Nodes.Add(key, nodeText);
                    }
                    else
                    {
                        _scanerCountDicFPGA[key.ToUpper()]++;
                        string node = "V" + item.VersionName + " " + _strTotal + _scanerCountDicFPGA[key.ToUpper()].ToString() + "," + _strRemarks + item.Remark;
                        node = node.Split('\0')[0];
                        TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strScanerCard].Nodes[_strScanerCardFPGA].Nodes[key].Text = node;
                    }

                    VersionItem itemTemp = item;
                    string smallBuessNode = GetCardLocationString(itemTemp.SendName, itemTemp.NetName, itemTemp.ScannerName);
                    if (!TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strScanerCard].Nodes[_strScanerCardFPGA].Nodes[key].Nodes.ContainsKey(smallBuessNode))
                    {
                        TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strScanerCard].Nodes[_strScanerCardFPGA].Nodes[key].Nodes.Add(smallBuessNode, smallBuessNode);
                    }
                }
            }
        }

        /// <summary>
        /// 3D emitter branch, inserted at index 2 after the sender and scanner cards; inside it,
        /// FPGA goes at index 0 and MCU at index 1. Position labels come from
        /// GetSender3DLocationString, and remarks are used as received.
        /// </summary>
        private void AddSender3DMcuInfo(List<VersionItem> scanderMcuList)
        {
            if (scanderMcuList.Count > 0)
            {
                if (!TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes.ContainsKey(_strSender3D))
                {
                    TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes.Insert(2, _strSender3D, _strSender3D);
                }
                if (!TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strSender3D].Nodes.ContainsKey(_strSender3DMcu))
                {
                    TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strSender3D].Nodes.Insert(1, _strSender3DMcu, _strSender3DMcu);
                }
                foreach (VersionItem item in scanderMcuList)
                {
                    string key = "V" + string.Format("{0} {1}", item.VersionName, _strRemarks + item.Remark); //"V"+版本号 当作key
                    key = key.Split('\0')[0];

                    if (!TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strSender3D].Nodes[_strSender3DMcu].Nodes.ContainsKey(key))
                    {
                        _senderCountDic3DMCU.Add(key, 1);
                        string nodeText = "V" + item.VersionName + " " + _strTotal + 1.ToString() + "," + _strRemarks + item.Remark;
                        nodeText = nodeText.Split('\0')[0];
                        TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strSender3D].Nodes[_strSender3DMcu].Nodes.Add(key, nodeText);
                    }
                    else
                    {
                        _senderCountDic3DMCU[key]++;
                        string node = "V" + item.VersionName + " " + _strTotal + _senderCountDic3DMCU[key].ToString() + "," + _strRemarks + item.Remark;
                        node = node.Split('\0')[0];
                        TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strSender3D].Nodes[_strSender3DMcu].Nodes[key].Text = node;
                    }

                    VersionItem itemTemp = item;
                    string smallBuessNode = GetSender3DLocationString(itemTemp.SendName, itemTemp.NetName, itemTemp.ScannerName);
                    if (!TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strSender3D].Nodes[_strSender3DMcu].Nodes[key].Nodes.ContainsKey(smallBuessNode))
                    {
                        TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strSender3D].Nodes[_strSender3DMcu].Nodes[key].Nodes.Add(smallBuessNode, smallBuessNode);
                    }
                }
            }
        }
        /// <summary>
        /// FPGA side of the 3D emitter branch, with its own counter. It receives the Sender3DFPGA
        /// slice from AddTreeNodes1.
        /// </summary>
        private void AddSender3DFPGAInfo(List<VersionItem> scanderMcuList)
        {
            if (scanderMcuList.Count > 0)
            {
                if (!TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes.ContainsKey(_strSender3D))
                {
                    TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes.Insert(2, _strSender3D, _strSender3D);
                }
                if (!TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strSender3D].Nodes.ContainsKey(_strSender3DFPGA))
                {
                    TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strSender3D].Nodes.Insert(0, _strSender3DFPGA, _strSender3DFPGA);
                }
                foreach (VersionItem item in scanderMcuList)
                {
                    string key = "V" + string.Format("{0} {1}", item.VersionName, _strRemarks + item.Remark); //"V"+版本号 当作key
                    key = key.Split('\0')[0];

                    if (!TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strSender3D].Nodes[_strSender3DFPGA].Nodes.ContainsKey(key))
                    {
                        _senderCountDic3DFPGA.Add(key, 1);
                        string nodeText = "V" + item.VersionName + " " + _strTotal + 1.ToString() + "," + _strRemarks + item.Remark;
                        nodeText = nodeText.Split('\0')[0];
                        TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strSender3D].Nodes[_strSender3DFPGA].Nodes.Add(key, nodeText);
                    }
                    else
                    {
                        _senderCountDic3DFPGA[key]++;
                        string node = "V" + item.VersionName + " " + _strTotal + _senderCountDic3DFPGA[key].ToString() + "," + _strRemarks + item.Remark;
                        node = node.Split('\0')[0];
                        TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strSender3D].Nodes[_strSender3DFPGA].Nodes[key].Text = node;
                    }

                    VersionItem itemTemp = item;
                    string smallBuessNode = GetSender3DLocationString(itemTemp.SendName, itemTemp.NetName, itemTemp.ScannerName);
                    if (!TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strSender3D].Nodes[_strSender3DFPGA].Nodes[key].Nodes.ContainsKey(smallBuessNode))
                    {
                        TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[_strSender3D].Nodes[_strSender3DFPGA].Nodes[key].Nodes.Add(smallBuessNode, smallBuessNode);
                    }
                }
            }
        }

        /// <summary>
        /// Module-board MCU versions hang directly under a category node appended at the end, with
        /// no MCU/FPGA sub-node.
        /// </summary>
        private void AddModuleMcuInfo(List<VersionItem> moduleMcuList)
        {
            if (moduleMcuList.Count > 0)
            {
                if (!TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes.ContainsKey(moduleMcu))
                {
                    TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes.Add(moduleMcu, moduleMcu);
                }
                foreach (VersionItem item in moduleMcuList)
                {
                    string key = "V" + string.Format("{0} {1}", item.VersionName, _strRemarks + item.Remark); //"V"+版本号 当作key
                    key = key.Split('\0')[0];
                    if (!TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[moduleMcu].Nodes.ContainsKey(key))
                    {
                        _moduleCountDicMCU.Add(key, 1);
                        string nodeText = "V" + item.VersionName + " " + _strTotal + 1.ToString() + "," + _strRemarks + item.Remark;
                        nodeText = nodeText.Split('\0')[0];
                        TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[moduleMcu].Nodes.Add(key, nodeText);
                    }
                    else
                    {
                        _moduleCountDicMCU[key]++;
                        string node = "V" + item.VersionName + " " + _strTotal + _moduleCountDicMCU[key].ToString() + "," + _strRemarks + item.Remark;
                        node = node.Split('\0')[0];
                        TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[moduleMcu].Nodes[key].Text = node;
                    }
                    VersionItem itemTemp = item;
                    // The position label adds 1-based bus and per-bus indices. With the defaults,
                    // sender 1, port 2, scanner 3, BusIndex 0 and PerNumberIndex 4 give
                    // '位置：发送卡1-输出口2-接收卡3 - BUS 1 - 5'.
                    string version = GetCardLocationString(itemTemp.SendName, itemTemp.NetName, itemTemp.ScannerName) + " - BUS " + (itemTemp.BusIndex + 1).ToString() + " - " + (itemTemp.PerNumberIndex + 1).ToString();
                    if (!TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[moduleMcu].Nodes[key].Nodes.ContainsKey(version))
                    {
                        TreeView_HWVersionInfo.Nodes[_strHwInfo].Nodes[moduleMcu].Nodes[key].Nodes.Add(version, version);
                    }
                }
            }
        }
        /// <summary>
        /// 获取3D发射器显示的版本信息
        /// </summary>
        /// <param name="sendName"></param>
        /// <param name="PortName"></param>
        /// <param name="ScanerName"></param>
        /// <returns></returns>
        private string GetSender3DLocationString(string sendName, string PortName, string ScanerName)
        {
            // In this helper and the next, PortName is the parameter, not the control's PortName
            // property. NS_SCR16 shows only the scanner label; other types join sender, port and
            // 3D emitter.
            string senderInfo = "";
            if (_nSCardType == NSCardType.NS_SCR16)
            {
                senderInfo = _position + _strScanerCard + ScanerName;
            }
            else
            {
                senderInfo = (_strSenderCardPosition + sendName + "-" + _strPortNum + PortName + "-" + _strSender3D + ScanerName);
            }
            return senderInfo;
        }
         /// <summary>
        /// 获取心显示的备注信息
        /// </summary>
        /// <param name="sendName"></param>
        /// <param name="PortName"></param>
        /// <param name="ScanerName"></param>
        /// <returns></returns>
        private string GetCardLocationString(string sendName, string PortName, string ScanerName)
        {
            // For NS_SCR16 the label is 位置: plus 接收卡 plus the scanner name, using the defaults.
            // Other types join sender, port and scanner with hyphens, for example
            // '位置：发送卡1-输出口2-接收卡3'.
            string senderInfo = "";
            if (_nSCardType == NSCardType.NS_SCR16)
            {
                senderInfo = _position + _strScanerCard + ScanerName;
            }
            else
            {
                senderInfo = (_strSenderCardPosition + sendName + "-" + _strPortNum + PortName + "-" + _strScanerCard + ScanerName);
            }           
            return senderInfo;
        }

        /// <summary>
        /// 读取进度返回的消息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="info"></param>
        private void CompletedReadPositionInfo(object sender, CardPositionInfo info)
        {
            // One callback per card read. Indices arrive 0-based and the message builders add 1. A
            // read type not listed here leaves readStr empty, and an empty line is still added to
            // the list.
            if (this.InvokeRequired)
            {
                ReadHWProstionInfoEventHander UpdateVersion = new ReadHWProstionInfoEventHander(CompletedReadPositionInfo);
                this.Invoke(UpdateVersion, sender, info);
            }
            else
            {
                string readStr = "";
                if (info.ReadType == CardPositionInfo.ReadProgramType.ReadScanerFPGA)
                {
                    readStr = returnScanerFPGAMessage(info.SenderCardIndex, info.PortIndex, info.ConnectIndex, info.IsReadSuccess);
                }
                else if (info.ReadType == CardPositionInfo.ReadProgramType.ReadSenderMCU)
                {
                    // Sender MCU messages name only the sender card; the port and connection
                    // indices are ignored.
                    readStr = returnSenderMCUMessage(info.SenderCardIndex, info.IsReadSuccess);
                }
                else if (info.ReadType == CardPositionInfo.ReadProgramType.ReadScanerMCU)
                {
                    readStr = returnScanerMCUMessage(info.SenderCardIndex, info.PortIndex, info.ConnectIndex, info.IsReadSuccess);
                }
                else if (info.ReadType == CardPositionInfo.ReadProgramType.ReadSender3DFPGA)
                {
                    readStr = returnSender3DFPGAMessage(info.SenderCardIndex, info.PortIndex, info.ConnectIndex, info.IsReadSuccess);
                }
                else if (info.ReadType == CardPositionInfo.ReadProgramType.ReadSender3DMCU)
                {
                    readStr = returnSender3DMCUMessage(info.SenderCardIndex, info.PortIndex, info.ConnectIndex, info.IsReadSuccess);
                }
                else if (info.ReadType == CardPositionInfo.ReadProgramType.ReadModuleMCU)
                {
                    readStr = returnModuleMCUMessage(info.SenderCardIndex, info.PortIndex, info.ConnectIndex, info.IsReadSuccess);
                }
                _readFail = info.IsReadSuccess;
                AddMessageToListBox(readStr, info.IsReadSuccess);
            }
        }

        /// <summary>
        /// Once the list holds 500 lines, it is emptied before the next line goes in. When there
        /// are more lines than the box can show, the last one is selected so it scrolls into view.
        /// At the designer's 76-pixel height and 12-pixel rows, 6 lines fit, so this starts with
        /// the 7th. isSuccess plays no part in the display.
        /// </summary>
        private void AddMessageToListBox(string info, bool isSuccess)
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)(() =>
                {
                    this.AddMessageToListBox(info, isSuccess);
                }));
            }
            else
            {
                if (listBoxUserMessage.Items.Count >= 500)
                {
                    listBoxUserMessage.Items.Clear();
                }
                listBoxUserMessage.Items.Add(info);
              
                int virsibleItemsCount = listBoxUserMessage.Height / listBoxUserMessage.ItemHeight;
                if (listBoxUserMessage.Items.Count > virsibleItemsCount)//当显示的数量大于listbox的高度就自动向下滚动
                {
                    listBoxUserMessage.SelectedIndex = listBoxUserMessage.Items.Count - 1;
                }
            }
        }
        /// <summary>
        /// 向信息列表添加一条消息
        /// </summary>
        /// <param name="info"></param>
        /// <param name="isSuccess"></param>
        public void SetMessageToListBox(string info, bool isSuccess)
        {
            // Entry point for the host; it can be called from any thread, because
            // AddMessageToListBox marshals to the UI thread.
            AddMessageToListBox(info, isSuccess);
        }
        /// <summary>
        /// 创建读取发送卡回复提示信息
        /// </summary>
        /// <param name="senderIndex">控制器序号</param>
        /// <param name="isSuccess"></param>
        /// <returns></returns>
        private string returnSenderMCUMessage(int senderIndex, bool isSuccess)
        {
            // Starts with the local time in the current culture's default format, then the 1-based
            // sender number. With the defaults, index 0 gives '…--发送卡1 读发送卡程序版本 成功'.
            return DateTime.Now.ToString() + "--" + _strSenderCard + (senderIndex + 1).ToString() + " " + _strReadNovaProHDEdit + " " + (isSuccess ? _strSucceed : _strFailed);
        }
        /// <summary>
        /// 创建读取接收卡回复提示信息
        /// </summary>
        /// <param name="senderIndex">控制器序号</param>
        /// <param name="portIndex"></param>
        /// <param name="connectIndex"></param>
        /// <param name="isSuccess"></param>
        /// <returns></returns>
        private string returnScanerMCUMessage(int senderIndex, int portIndex, int connectIndex, bool isSuccess)
        {
            // Turns all three 0-based indices into 1-based numbers. Sender 0, port 1 and
            // connection 4 give '发送卡1 输出口2 接收卡5', followed by the action and outcome text.
            return BuildMessage(_strSenderCard + (senderIndex + 1).ToString()
                                + " " + _strPortNum + (portIndex + 1).ToString()
                                + " " + _strScanerCard + (connectIndex + 1).ToString()
                                , _strReadScanerMCUEdit, isSuccess ? _strSucceed : _strFailed);
        }
        /// <summary>
        /// 创建读取接收卡回复提示信息
        /// </summary>
        /// <param name="senderIndex">控制器序号</param>
        /// <param name="portIndex"></param>
        /// <param name="connectIndex"></param>
        /// <param name="isSuccess"></param>
        /// <returns></returns>
        private string returnScanerFPGAMessage(int senderIndex, int portIndex, int connectIndex, bool isSuccess)
        {
            return BuildMessage(_strSenderCard + (senderIndex + 1).ToString()
                                + " " + _strPortNum + (portIndex + 1).ToString()
                                + " " + _strScanerCard + (connectIndex + 1).ToString(), _strReadScanerFPGAEdit, isSuccess ? _strSucceed : _strFailed);
        }

        /// <summary>
        /// 创建读取3D发射器MCU回复提示信息
        /// </summary>
        /// <param name="senderIndex">控制器序号</param>
        /// <param name="portIndex"></param>
        /// <param name="connectIndex"></param>
        /// <param name="isSuccess"></param>
        /// <returns></returns>
        private string returnSender3DMCUMessage(int senderIndex, int portIndex, int connectIndex, bool isSuccess)
        {
            // 3D messages use the 3D emitter label for the connection index.
            return BuildMessage(_strSenderCard + (senderIndex + 1).ToString()
                                + " " + _strPortNum + (portIndex + 1).ToString()
                                + " " + _strSender3D + (connectIndex + 1).ToString(), _strReadSender3DMCUEdit, isSuccess ? _strSucceed : _strFailed);
        }
        /// <summary>
        /// 创建读取3D发射器FPGA回复提示信息
        /// </summary>
        /// <param name="senderIndex">控制器序号</param>
        /// <param name="portIndex"></param>
        /// <param name="connectIndex"></param>
        /// <param name="isSuccess"></param>
        /// <returns></returns>
        private string returnSender3DFPGAMessage(int senderIndex, int portIndex, int connectIndex, bool isSuccess)
        {
            return BuildMessage(_strSenderCard + (senderIndex + 1).ToString()
                                + " " + _strPortNum + (portIndex + 1).ToString()
                                + " " + _strSender3D + (connectIndex + 1).ToString(), _strReadSender3DFPGAEdit, isSuccess ? _strSucceed : _strFailed);
        }

        /// <summary>
        /// Module MCU messages name the scanner card at the connection index.
        /// </summary>
        private string returnModuleMCUMessage(int senderIndex, int portIndex, int connectIndex, bool isSuccess)
        {
            return BuildMessage(_strSenderCard + (senderIndex + 1).ToString()
                                + " " + _strPortNum + (portIndex + 1).ToString()
                                + " " + _strScanerCard + (connectIndex + 1).ToString(), _strReadModuleMCUEdit, isSuccess ? _strSucceed : _strFailed);
        }
        /// <summary>
        /// Joins the time stamp, position, action and outcome as 'time--position action outcome'.
        /// </summary>
        private string BuildMessage(string str1, string str2, string str3)
        {
            return DateTime.Now.ToString() + "--" + str1 + " " + str2 + " " + str3;
        }

        /// <summary>
        /// Acts only while _visionInf.IsInvoke is false. It runs Update_userMessageList on the UI
        /// thread, then flips IsInvoke to true, so later calls do nothing until something resets
        /// it.
        /// </summary>
        private void Frm_ProProgramLoader_UpdateVersionMessageEvent1(object sender, UpdateUserMessageEventArgs e)
        {

            if (_bFormColse)
            {
                return;
            }
            if (!_visionInf.IsInvoke)
            {
                Update_MCUTreeView_status update = new Update_MCUTreeView_status(Update_userMessageList);
                this.Invoke(update);
                _visionInf.IsInvoke = !_visionInf.IsInvoke;
            }
        }

        /// <summary>
        /// 函数被其他盘调用并访问了一个窗体的对象（这样执行声明中的代码）
        /// <para>这部分函数会被跨线调用，这部分代码是用以解决跨线程访问窗体控件的问题</para>
        /// </summary>
        private delegate void Update_MCUTreeView_status();
        /// <summary>
        /// 更新用户信息列表
        /// </summary>
        private void Update_userMessageList()
        {
        }

        /// <summary>
        /// When refresh-all becomes checked, the selectors are disabled and reset to 1. A later
        /// switch to single refresh therefore starts from sender 1, port 1, scanner 1.
        /// </summary>
        private void radioButton_RefreshAll_CheckedChanged(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)(() =>
                    {
                        this.radioButton_RefreshAll_CheckedChanged(sender, e);
                    }));

            }
            if (this.radioButton_RefreshAll1.Checked)
            {
                this.numericUpDown_SenderBo.Enabled = false;
                this.numericUpDown_Port.Enabled = false;
                this.numericUpDown_ScanerBo.Enabled = false;
                numericUpDown_SenderBo.Value = 1;
                numericUpDown_Port.Value = 1;
                numericUpDown_ScanerBo.Value = 1;
            }
           


        }

        /// <summary>
        /// Only enables the selectors; their values stay as they were.
        /// </summary>
        private void radioButton_RefreshSingle_CheckedChanged(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)(() =>
                {
                    this.radioButton_RefreshSingle_CheckedChanged(sender, e);
                }));

            }
            else if (this.radioButton_RefreshSingle1.Checked)
            {
                this.numericUpDown_SenderBo.Enabled = true;
                this.numericUpDown_Port.Enabled = true;
                this.numericUpDown_ScanerBo.Enabled = true;

            }
        }

        /// <summary>
        /// Empties the message list on the UI thread; the tree is left untouched.
        /// </summary>
        private void Button_Clear_Click(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)(() =>
                {
                    this.Button_Clear_Click(sender, e);
                }));

            }
            else
                this.listBoxUserMessage.Items.Clear();


        }
        /// <summary>
        /// 判断用户是否已经退出实现信息刷新
        /// </summary>
        /// <returns>如果已经退出返回true，否则返回false</returns>
        public bool IsExit()
        {
            // Returns true before any refresh has run, because the flag starts as true.
            return _isFinshRefresh;
        }

        /// <summary>
        /// 确定界面子控健的位置和大小
        /// </summary>
        private void UC_HWVersionInfo_Paint(object sender, PaintEventArgs e)
        {
            // Re-runs the layout on every paint, so the split follows the control's current
            // height.
            Set_UC_HWVersionInfo_Location();
        }
        /// <summary>
        /// 确定界面子控健的位置和大小
        /// </summary>
        public void Set_UC_HWVersionInfo_Location()
        {
            // Integer arithmetic divides before it multiplies. At the designer height of 362, the
            // version group gets 36 × 7 = 252, the tree 182, and the message group 362 − 252 − 10
            // = 100, placed at y 262. The list box gets a height of 80 at y 20.
            int panelBtn = this.Height / 10 * 7;
            groupBox_Verinfo1.Height = panelBtn;
            TreeView_HWVersionInfo.Height = groupBox_Verinfo1.Height - 70;
            int panelInfo = this.Height - groupBox_Verinfo1.Height - 10;
            groupBox_Info1.Height = panelInfo;
            groupBox_Info1.Location = new Point(groupBox_Info1.Location.X, panelBtn + 10);
            listBoxUserMessage.Location = new Point(listBoxUserMessage.Location.X, 20);
            listBoxUserMessage.Height = groupBox_Info1.Height - 20;
        }

        /// <summary>
        /// When the port is known, the chained assignment stores the module's asynchronous flag in
        /// _isAsynchronous. It then enables the three selectors and the single-refresh option only
        /// for a synchronous module.
        /// </summary>
        public void UpdateVerAndRemarkDisplay()
        {
            if (_bFormColse)
            {
                return;
            }
            if (_lctServerProxy != null && PortName != null && _lctServerProxy.EquipmentTable.ContainsKey(PortName))
            {
                this.numericUpDown_SenderBo.Enabled = this.numericUpDown_Port.Enabled = 
                    this.numericUpDown_ScanerBo.Enabled = this.radioButton_RefreshSingle1.Enabled = 
                    !(_isAsynchronous = HardwareInfo.HardwareInfoList.IsAsynchronous(_lctServerProxy.EquipmentTable[PortName].ModuleID));
            }
            // The sender and port selectors and their labels are hidden for NS_A4 and NS_SCR16 and
            // shown for other types; the scanner selector stays visible.
            this.label_SendBo1.Visible = this.numericUpDown_SenderBo.Visible =
                this.label_Port1.Visible = this.numericUpDown_Port.Visible =
                (_nSCardType != NSCardType.NS_A4) && (!(_nSCardType == NSCardType.NS_SCR16));
        }
        #region  弹出进度条

        /// <summary>
        /// From another thread, it posts itself with BeginInvoke and returns at once. On the UI
        /// thread, it disposes any open progress form, shows a new one owned by ParentForm and
        /// centres it. A parent at (100, 50) sized 800 × 600 with a 300 × 100 form gives (350,
        /// 300).
        /// </summary>
        protected virtual void ShowProcessForm(string msg, bool isShowCancelButton)
        {
            //如果不是主线程的话 就创建委托实例
            if (this.InvokeRequired)
            {
                ShowProcessFormDele Processform = new ShowProcessFormDele(ShowProcessForm);
                this.BeginInvoke(Processform, msg, isShowCancelButton);
            }
            else
            {
                if (_processForm != null && !_processForm.IsDisposed)
                {
                    _processForm.Dispose();

                }
                _processForm = new Form_ProcessingEx();
                _processForm.IsShowCancelButton = isShowCancelButton;
                _processForm.ProcessText = msg;
                _processForm.Show(this.ParentForm);
                //把升级窗口显示到父窗口的中间
                int x1 = this.ParentForm.Location.X;
                int y1 = this.ParentForm.Location.Y;
                int width1 = this.ParentForm.Size.Width;
                int height1 = this.ParentForm.Size.Height;
                int width2 = _processForm.Size.Width;
                int height2 = _processForm.Size.Height;
                int xx = x1 + width1 / 2 - width2 / 2;
                int yy = y1 + height1 / 2 - height2 / 2;
                _processForm.Location = new Point(xx, yy);
            }
        }
        /// <summary>
        /// Off the UI thread it also posts itself with BeginInvoke, so the form may close after the
        /// caller has moved on. A null or already disposed form is ignored.
        /// </summary>
        protected virtual void CloseProcessForm()
        {
            //如果不是主线程的话 就创建委托实例
            if (this.InvokeRequired)
            {
                CloseProcessFormDele closeform = new CloseProcessFormDele(CloseProcessForm);
                this.BeginInvoke(closeform);
            }
            else
            {
                if (_processForm != null && !_processForm.IsDisposed)
                {
                    _processForm.Close();
                    _processForm.Dispose();

                }
            }
        }
        private delegate void CloseProcessFormDele();
        private delegate void ShowProcessFormDele(string msg, bool isShowCancelButton);
        #endregion  
        /// <summary>
        /// Calls Invoke unconditionally, which also works from the UI thread. It switches to single
        /// refresh, whose handler enables the selectors, and targets sender 1, port 1, scanner 1.
        /// It then unticks module MCU and runs the refresh click, whose asynchronous check may
        /// still switch back to refresh-all.
        /// </summary>
        public void menurefresh()
        {
            this.Invoke((MethodInvoker)(() =>
            {
                this.radioButton_RefreshSingle1.Checked = true;
                this.numericUpDown_SenderBo.Value = 1;
                this.numericUpDown_Port.Value = 1;
                this.numericUpDown_ScanerBo.Value = 1;
                this.checkBox_ModuleBoardMCU1.Checked = false;
                this.button_RefreshVer_Click(this, EventArgs.Empty);
            }));
        }
    }
}
