using Nova.Codec.KeyCodec;
using Nova.Control;
using Nova.Drawing;
using Nova.IO.Port;
using SyveTra.GigabitSystem.Common;
using SyveTra.GigabitSystem.Log;
using SyveTra.Message.Client;
using Nova.Message.Common;
using Nova.Resource.Language;
using Nova.Windows.Forms;
using Nova.Xml;
using Nova.Equipment.Protocol.TGProtocol;
using TGProtocol = Nova.Equipment.Protocol.TGProtocol;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace DistributeLoadProgram
{
    public partial class UC_LoadProgram : UserControl
    {
        #region 变量

        //控制读写FPGA程序版本结果命令帧的包ID
        private static readonly byte PACKAGEID = 5;
        //控制读写FPGA程序版本结果命令帧的超时时间
        private static readonly ushort SPECIALTIMEOUT = 180;
        //加载程序完成后，读取程序时加载载下次读取程序的等待时间
        private static readonly int READFCVERWAITTIME = 2000;
        //读取最大次数
        private static readonly int MAXREADVERSIONCNT = 4;

        /// <summary>
        /// 输入密码---加载程序
        /// </summary>
        private const string LoadProgramPwd = "666888";
        /// <summary>
        /// Second key sequence for the load panel; LoadProgram_KeyPress tracks it alongside
        /// LoadProgramPwd, and finishing either one reveals the panel.
        /// </summary>
        private const string LoadProgramPwd1 = "admin";       
        /// <summary>
        /// 输入密码---Gokden程序操作界面
        /// </summary>
        private const string AdvancedPwd = "nova";
        /// <summary>
        /// 当前密码的索引
        /// </summary>
        private int _curPwdIndex = 0;
        /// <summary>
        /// Count of keys of LoadProgramPwd1 matched in a row; it is used only while the load panel
        /// is hidden, whereas _curPwdIndex also tracks AdvancedPwd once the panel is shown.
        /// </summary>
        private int _curPwdIndex1 = 0;

        /// <summary>
        /// Tells the shared reply handlers which flow is running: Refresh logs each result and
        /// keeps walking positions, LoadProgram treats a parsed application version as the end of a
        /// load, and StoreToGloden does the same for a parsed golden version. Each button handler
        /// sets it before its first request.
        /// </summary>
        private ReadVersionReson _readVersionType = ReadVersionReson.Refresh;//读取程序版本类型
        /// <summary>
        /// Retry counter for the polling after a load or golden save, compared against
        /// MAXREADVERSIONCNT. The failure message appears only once it reaches that limit, and it
        /// is reset to 0 when a poll chain ends or when a reply comes in under another flow.
        /// </summary>
        private int _readVerCount = 0;
        /// <summary>
        /// 操作进度显示框
        /// </summary>
        private Frm_Processing _processFrm = new Frm_Processing();

        /// <summary>
        /// 读取程序版本是否成功
        /// </summary>
        private bool _readVerSuc = false;
        /// <summary>
        /// 程序是否退出
        /// </summary>
        private bool _bFormColse = false;
        /// <summary>
        /// 是否已经读取程序成功
        /// </summary>
        private bool _isReadProgramSuccess = false;
        

        private static string NormalInfoBeginStr = ": >>>>";
        private static string SeriousErrorBeginStr = ":@@@@@@@@";
        private static string NormalClassNameSeperate = "--";
        private static string NormalInfoEnd = "=====";
        private static string SeriousErrorInfEnd = "XXXXXX";

        /// <summary>
        /// Connection used for every request and for the port list in EquipmentTable; it is
        /// assigned through ServerProxy. Its events are subscribed only in UC_LoadProgram_Load, so
        /// it must be set before the control loads for those events to arrive.
        /// </summary>
        private LCTServerMessageProxy _serverProxy = null;

        /// <summary>
        /// Distributor model ID parsed as hexadecimal from the program list, for example "1A" gives
        /// 26; it is -1 after an unparsable entry. It is passed to both store requests and compared
        /// with the device ModuleID in DetectIsWriteData.
        /// </summary>
        private int _distributeModle = 0;
        /// <summary>
        /// These two receive the parsed golden and application FPGA versions as out values; the
        /// text shown to the user is built from the raw reply bytes instead.
        /// </summary>
        private int _glodenVer = 0;
        private int _funcCardFPGAVer = 0;
        /// <summary>
        /// Program list file name, joined to the chosen folder with a backslash by ParseFileInfo.
        /// </summary>
        private string _dataListName = @"FuncCardProgram.xml";
        /// <summary>
        /// The temporary folder and file name are joined by plain concatenation in
        /// crystalButton_Update_Click, so no separator is inserted between them.
        /// </summary>
        private string _tempDirPath = ConstValue.TEMP_FOLDER;
        private string _tempFileName = "~tempFuncCardFPGA";
        /// <summary>
        /// FPGA file name taken from entry 0 of the program list; when loading it is resolved
        /// relative to the chosen folder.
        /// </summary>
        private string _funcCardFileName = "";
        /// <summary>
        /// Path of the decrypted copy that WriteFPGAProgram sends; DeleteTempDirectory works on
        /// this path after a failed send or store.
        /// </summary>
        private string _distributeTempFilePath = "";
        private DistributeProgramInfo _distributeProgramInfo = null;
        private DistributeProgramInfoFile _distributeProgramInfoFile = null;
        /// <summary>
        /// Port that every request goes to; it is set from the combo selection and is also the key
        /// into _senderModulationDict.
        /// </summary>
        private string _comPortName = string.Empty; //当前操作的端口
        private bool _isValidAddr = true ; //控制器编号入口地址是否有效
        
        /// <summary>
        /// Refresh results keyed by the version string from GetVerInfo. Each entry counts how many
        /// positions reported that version and lists them; the dictionary is cleared at the start
        /// of every refresh.
        /// </summary>
        Dictionary<string, VersionStatisticalInfo> _distributeFPGAVersionInfo = new Dictionary<string, VersionStatisticalInfo>();

        /// <summary>
        /// Raised through delegate BeginInvoke with null arguments, so subscribers run off the
        /// calling thread. It fires when a load or golden save succeeds or finally fails, when a
        /// file send or store request fails, and after a failed description read.
        /// </summary>
        public event EventHandler ServerReplyComplete;
        /// <summary>
        /// Raised synchronously once the proxy has accepted either the program file or the
        /// store-to-boot request.
        /// </summary>
        public event EventHandler BeginLoadProgramEvent;
        /// <summary>
        /// Raised synchronously with null arguments when a load or golden-save poll chain ends, or
        /// when a file send or store request fails.
        /// </summary>
        public event EventHandler CompleteLoadProgram;
        /// <summary>
        /// Raised with the new folder after the user picks one, whether or not the program list in
        /// it could be parsed.
        /// </summary>
        public event ProgramPathIsChangedDel ProPathIsChangedEvent;

        /// <summary>
        /// 存储所有串口的配置信息
        /// </summary>
        private Dictionary<string, List<SenderModulationInfo>> _senderModulationDict = new Dictionary<string, List<SenderModulationInfo>>();
        /// <summary>
        /// Display configuration for the current port. Its Count is the number of senders a full
        /// refresh visits, and each item's PortIndex is used as that sender's number of ports.
        /// </summary>
        private List<SenderModulationInfo> _senderModulationInfoList = new List<SenderModulationInfo>(); // 保存当前操作的串口所配置的显示屏

        /// <summary>
        /// Holds the entry most recently added to _distributeFPGAVersionInfo; a new instance is
        /// created for each new version, so earlier entries are not shared.
        /// </summary>
        private VersionStatisticalInfo _versionStatisticalInfo = new VersionStatisticalInfo();

        //读分线器型号，程序版本  
        private byte _sendAddr = 0;
        /// <summary>
        /// Zero-based port of the current position; both the refresh sweep and the load poll
        /// advance it.
        /// </summary>
        private byte _portAddr = 0;
        /// <summary>
        /// Zero-based distributor of the current position. Only the single-position refresh sets it
        /// to anything but 0; the sweep never advances it.
        /// </summary>
        private ushort _distributeAddr = 0;
        /// <summary>
        /// Version string of the last parsed application version; the following description reply
        /// uses it to find the right dictionary entry.
        /// </summary>
        private string _version = "";

        /// <summary>
        /// LCT SERVER是否退出
        /// </summary>
        private bool _bLCTServerProviderExit = false;

        /// <summary>
        /// 正在刷新标志
        /// </summary>
        private bool _bRefreshing = false;

        private readonly string CLASS_NAME = "UC_LoadProgram";

        #endregion

        #region 控件

        private System.ComponentModel.IContainer components = null;
        private Nova.Control.CrystalButton button_RefreshGoldenVer;
        private System.Windows.Forms.Label label_Name;
        private System.Windows.Forms.GroupBox groupBox_SelectProgram;
        private System.Windows.Forms.TextBox textBox_ProgramPath;
        private System.Windows.Forms.Label label_DataName;
        private Nova.Control.CrystalButton crystalButton_SelectProgram;
        private System.Windows.Forms.Label label_VersionNo;
        private System.Windows.Forms.Label label_ProgramPath;
        private System.Windows.Forms.Label label_Version;
        private Nova.Control.CrystalButton crystalButton_SaveToGolden;
        private System.Windows.Forms.Label label_GlodenVer;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox_FuncCardInfo;
        private Nova.Control.CrystalButton button_Refresh;
        private System.Windows.Forms.Panel panel_LoadPragram;
        private Nova.Control.CrystalButton crystalButton_Update;
        private System.Windows.Forms.GroupBox groupBox_Golden;
        private System.Windows.Forms.Label label_GoldenVer;
        private System.Windows.Forms.Label label_Golden;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog_ProgramPath;
        /// <summary>
        /// Log list that receives every coloured status line this control writes.
        /// </summary>
        private UC_OperInfoDisplay InfoDisplay_Info;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.GroupBox groupBox_DivceSelect;
        private System.Windows.Forms.Label label_CurPort;
        /// <summary>
        /// Lists the port names from the proxy; its selection sets _comPortName and the
        /// configuration list.
        /// </summary>
        private Nova.Control.ComboBoxWithTooltip comboBox_ComPort;
        /// <summary>
        /// The distributor, sender and port spinners are one-based; a single-position refresh
        /// subtracts one from each value.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numericUpDown_DistributeBo;
        private System.Windows.Forms.Label label_Distribute;
        private System.Windows.Forms.NumericUpDown numericUpDown_Port;
        private System.Windows.Forms.Label label_Port;
        private System.Windows.Forms.NumericUpDown numericUpDown_SenderBo;
        private System.Windows.Forms.Label label_SendBo;
        private System.Windows.Forms.RadioButton radioButton_RefreshSingle;
        private System.Windows.Forms.RadioButton radioButton_RefreshAll;
        /// <summary>
        /// Shows one root node per version with one child per reporting position;
        /// UpdataSenderMCUTreeView rebuilds it.
        /// </summary>
        private Nova.Control.DoubleBufferControl.DoubleBufferTreeView TreeView_DistributeFPGAVer;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        /// <summary>
        /// Drives the progress bar animation while VisibleProgressBar has it enabled.
        /// </summary>
        private System.Windows.Forms.Timer timer_UpData;
        /// <summary>
        /// Cycles in steps of 25 as a busy indicator rather than measuring real progress.
        /// </summary>
        private System.Windows.Forms.ProgressBar progressBar_down;

        #endregion

        /// <summary>
        /// Builds only the controls; the proxy and the configuration are supplied afterwards
        /// through properties.
        /// </summary>
        public UC_LoadProgram()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Write-only. Assigning the proxy fills the port combo at once; the later Load event
        /// repeats the fill and skips names already listed.
        /// </summary>
        public LCTServerMessageProxy ServerProxy
        {
            set
            {
                _serverProxy = value;
                InitializeComBox();
            }
        }

        /// <summary>
        /// Maps a port name to its display configuration list. Replacing the dictionary does not
        /// change _senderModulationInfoList until the port changes or Refresh or Update is clicked.
        /// </summary>
        [Browsable(false)]
        public Dictionary<string, List<SenderModulationInfo>> SenderModulationInfoDic
        {
            get { return _senderModulationDict; }
            set { _senderModulationDict = value; }
        }
        
        /// <summary>
        /// Setting the path only changes the text box; the list file is parsed when the user
        /// browses, updates or saves to golden.
        /// </summary>
        public string ProgramPath
        {
            set
            {
                textBox_ProgramPath.Text = value;
            }
            get
            {
                return textBox_ProgramPath.Text;
            }
        }

        public bool IsValidAddr
        {
            set 
            {
                _isValidAddr = value;
            }
            get
            {
                return _isValidAddr;
            }
        }

        /// <summary>
        /// Exposes the flow that was started last.
        /// </summary>
        public ReadVersionReson ReadProgramVersionType
        {
            get { return _readVersionType; }
        }
        
        /// <summary>
        /// Adds each proxy port not yet in the combo and selects the first item. Selecting index 0
        /// raises SelectedIndexChanged only when the index actually changes, and that event is what
        /// sets _comPortName; with no ports, the selection and _comPortName stay empty.
        /// </summary>
        private void InitializeComBox()
        {
            if (null != _serverProxy)
            {              
                foreach (string comPortName in _serverProxy.EquipmentTable.Keys)
                {
                    if (!comboBox_ComPort.Items.Contains(comPortName))
                        comboBox_ComPort.Items.Add(comPortName);
                }
            }
            if (comboBox_ComPort.Items.Count > 0)
            {
                comboBox_ComPort.SelectedIndex = 0;
            }
        }

        #region IDTF3.2代码取消密码输入功能
        /// <summary>
        /// 数据输入错误修改密码验证显示整体输入窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void LoadProgram_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Matches typed keys against hidden key sequences. While the load panel is hidden,
            // each key is compared with the next character of both LoadProgramPwd and
            // LoadProgramPwd1. A wrong key restarts that sequence at 0 without counting as a new
            // first character, so for a sequence ABC the keys A, B, A, B, C do not unlock it.
            // Completing either sequence shows the load panel with the golden group hidden; after
            // that, the same handler matches AdvancedPwd to show the golden group.
            if (this.panel_LoadPragram.Visible == false)
            {
                if (e.KeyChar.ToString() == LoadProgramPwd.Substring(_curPwdIndex, 1))
                {
                    _curPwdIndex++;
                }
                else
                {
                    _curPwdIndex = 0;
                }
                if (e.KeyChar.ToString() == LoadProgramPwd1.Substring(_curPwdIndex1, 1))
                {
                    _curPwdIndex1++;
                }
                else
                {
                    _curPwdIndex1 = 0;
                }
                if (_curPwdIndex == LoadProgramPwd.Length || _curPwdIndex1 == LoadProgramPwd1.Length)
                {
                    // Both indexes are reset so that the next stage, which reuses _curPwdIndex for
                    // AdvancedPwd, starts from its first character.
                    _curPwdIndex = 0;
                    _curPwdIndex1 = 0;
                    this.groupBox_Golden.Visible = false;
                    this.panel_LoadPragram.Visible = true;
                }
            }
            else
            {
                // Only this stage lowercases the key, so upper-case input also matches
                // AdvancedPwd.
                if (e.KeyChar.ToString().ToLower() == AdvancedPwd.Substring(_curPwdIndex, 1))
                {
                    _curPwdIndex++;
                }
                else
                {
                    _curPwdIndex = 0;
                }
                if (_curPwdIndex == AdvancedPwd.Length)
                {
                    _curPwdIndex = 0;
                    this.groupBox_Golden.Visible = true;
                }
            }
        }
        #endregion

        #region 界面操作函数

        /// <summary>
        /// 设置界面是否可用
        /// </summary>
        /// <param name="isEnable"></param>
        private void EnableAllControls(bool isEnable)
        {
            // Enables or disables the info, program and golden groups and the Update button
            // together. Calls from other threads are marshalled with Invoke, which blocks until
            // the UI thread has applied them; nothing happens after _bFormColse is set.
            if (this._bFormColse)
            {
                return;
            }
            if (InvokeRequired == false)
            {
                groupBox_FuncCardInfo.Enabled = isEnable;
                groupBox_SelectProgram.Enabled = isEnable;
                groupBox_Golden.Enabled = isEnable;
                crystalButton_Update.Enabled = isEnable;
            }
            else
            {
                EnableAllControlsDele enableAllControlsDele = EnableAllControls;
                this.Invoke(enableAllControlsDele, isEnable);
            }
        }

        private delegate void EnableAllControlsDele(bool isEnable);

        /// <summary>
        /// 单帧发送的处理提示
        /// </summary>
        /// <param name="isShow"></param>
        /// <param name="showText"></param>
        private void SendProcessEnable(bool isShow, string showText)
        {
            // Shows or closes the wait window. Showing creates a new Frm_Processing, attaches it
            // to the font adjuster and displays showText over ParentForm; hiding closes the
            // instance held in _processFrm. Calls from worker threads are forwarded with a
            // blocking Invoke, and the method does nothing once the panel is closing.
            if (this._bFormColse)
            {
                return;
            }
            if (InvokeRequired == false)
            {
                if (isShow == true)
                {
                    _processFrm = new Frm_Processing();
                    Frm_LoadProgram.AdjusterFontObj.Attach(_processFrm);
                    _processFrm.BringToFront();
                    _processFrm.ShowProcessText(ParentForm, showText);
                }
                else
                {
                    if (_processFrm != null)
                    {
                        _processFrm.Close();
                    }
                }
            }
            else
            {
                SendWaitProcessDele sendWaitPocessDele = SendProcessEnable;
                this.Invoke(sendWaitPocessDele, isShow, showText);
            }
        }
        private delegate void SendWaitProcessDele(bool isShow, string showText);

        #endregion

        #region 加载程序核心实现流程部分

        /// <summary>
        /// Returns false when the device on portName reports a ModuleID different from the model
        /// parsed from the program list, and logs a red line made of the port name, the mismatch
        /// text and operStr. It also returns false once the panel is closing.
        /// </summary>
        private bool DetectIsWriteData(string portName, string operStr)
        {
            if (this._bFormColse)
            {
                return false;
            }
            if (_serverProxy.EquipmentTable[portName].ModuleID != _distributeModle)
            {
                string cannotOperMsg = "";
                if (!CustomTransform.GetLanguageString("DistributeModalIDNotMatch", Frm_LoadProgram.LangHashTable, out cannotOperMsg))
                {
                    cannotOperMsg = "分线器型号与程序文件中的不匹配，无法";
                }
                InfoDisplay_Info.WriteNetInfoToList(portName + ":" + cannotOperMsg + operStr, System.Drawing.Color.Red);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 解析文件信息
        /// </summary>
        /// <returns></returns>
        private bool ParseFileInfo()
        {
            // Reads the program list in the chosen folder and keeps entry 0. On success it fills
            // the version and name labels, stores the FPGA file name in _funcCardFileName and
            // parses the model ID as hex into _distributeModle. An empty file name, a model that
            // is not valid hex or a list that cannot be opened each log a red line and return
            // false; the caller then shows its own message box as well.
            bool isOK = false;
            _distributeProgramInfoFile = new DistributeProgramInfoFile(textBox_ProgramPath.Text + @"\" + _dataListName, (Nova.Xml.XmlFile.XmlFileFlag)(0), out isOK);
            if (isOK == true)
            {
                label_VersionNo.Text = _distributeProgramInfoFile.Ver;
                _distributeProgramInfo = new DistributeProgramInfo();
                if (_distributeProgramInfoFile.GetProgramInfo(0, ref _distributeProgramInfo) == true)
                {
                    label_Name.Text = _distributeProgramInfo.Name;
                    if (_distributeProgramInfo.DistributeFPGAFileName == "")
                    {
                        string leftCardFlashFilenameEmpty = "";
                        if (!CustomTransform.GetLanguageString("FPGAFilenameEmpty", Frm_LoadProgram.LangHashTable, out leftCardFlashFilenameEmpty))
                        {
                            leftCardFlashFilenameEmpty = "解析程序清单文件失败,FPGA程序文件名称为空!";
                        }

                        InfoDisplay_Info.WriteNetInfoToList(leftCardFlashFilenameEmpty, System.Drawing.Color.Red);
                        return false;
                    }

                    _funcCardFileName = _distributeProgramInfo.DistributeFPGAFileName;
                    try
                    {
                        // Base-16 parse: "1A" gives 26, while text with non-hex characters throws
                        // and sets the model to -1 below.
                        _distributeModle = Convert.ToInt32(_distributeProgramInfo.DistributeModel, 16);
                    }
                    catch
                    {
                        _distributeModle = -1;
                        string modulIDError = "";
                        if (!CustomTransform.GetLanguageString("ModalIDNotRightInFile", Frm_LoadProgram.LangHashTable, out modulIDError))
                        {
                            modulIDError = "程序清单文件中存储的分线器ModleID不正确!";
                        }
                        InfoDisplay_Info.WriteNetInfoToList(modulIDError, System.Drawing.Color.Red);
                        return false;
                    }

                    return true;
                }                
            }
            else
            {
                string openFileError = "";
                if (!CustomTransform.GetLanguageString("OpenProgramListFileFailed", Frm_LoadProgram.LangHashTable, out openFileError))
                {
                    openFileError = "打开文件失败!";
                }
                InfoDisplay_Info.WriteNetInfoToList(openFileError, System.Drawing.Color.Red);
                return false;
            }

            // When entry 0 cannot be read, the info is cleared and false is returned, so callers
            // report the list as unparsed instead of going on with an earlier parse.
            _distributeProgramInfo = null;
            return false;
        }

        /// <summary>
        /// 创建临时目录
        /// </summary>
        private bool CreateTempDirectory()
        {
            // Makes sure the temporary folder exists and carries the Hidden attribute, creating it
            // when missing. It returns false and logs when a file system call throws, and does
            // nothing once the panel is closing.
            if (this._bFormColse)
            {
                return false;
            }
            try
            {
                DirectoryInfo dirInfo = new DirectoryInfo(_tempDirPath);
                if (dirInfo.Exists == false)
                {
                    dirInfo.Create();
                    // Mono's DirectoryInfo still holds the missing folder's state after Create().
                    dirInfo.Refresh();
                    dirInfo.Attributes = FileAttributes.Hidden;
                }
                else if (dirInfo.Attributes != FileAttributes.Hidden)
                {
                    // An existing folder whose attributes differ from Hidden alone is reset to
                    // Hidden.
                    dirInfo.Attributes = FileAttributes.Hidden;
                }
                return true;
            }
            catch (Exception ex)
            {
                SystemLogCtrl.Error("程序下载--创建临时目录异常：" + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// 删除临时目录
        /// </summary>
        private void DeleteTempDirectory()
        {
            // Removes the decrypted program path recursively after a failed send or store. Errors
            // are only logged, so no exception escapes into the failure handling that calls it.
            if (this._bFormColse)
            {
                return;
            }
            try
            {
                if (Directory.Exists(_distributeTempFilePath))
                {
                    Directory.Delete(_distributeTempFilePath, true);
                }
            }
            catch (Exception eex)
            {
                SystemLogCtrl.Error("程序下载--删除临时目录异常：" + eex.Message);
            }

        }

        /// <summary>
        /// 更新发送卡MCU的树形显示
        /// </summary>
        private void UpdataSenderMCUTreeView()
        {
            // Rebuilds the version tree from _distributeFPGAVersionInfo. Each root reads "V", then
            // the version, the total word, the count and the remarks, with one child per reporting
            // position. Translated words fall back to built-in text when the language table has no
            // entry.
            if (this._bFormColse)
            {
                return;
            }

            string cout = "";
            string beizhu = "";
            string location = "";
            if (!CustomTransform.GetLanguageString("Total", Frm_LoadProgram.LangHashTable, out cout))
            {
                cout = "共";
            }
            if (!CustomTransform.GetLanguageString("Remarks", Frm_LoadProgram.LangHashTable, out beizhu))
            {
                beizhu = "备注:";
            }
            if (!CustomTransform.GetLanguageString("SendingDistributePosition", Frm_LoadProgram.LangHashTable, out location))
            {
                location = "位置";
            }
            string version = "";
            int loc = 0;
            VersionDetailInfo verDetail = null;
            TreeView_DistributeFPGAVer.Nodes.Clear();
            foreach (string version_loc in _distributeFPGAVersionInfo.Keys)
            {
                version = version_loc;
                TreeView_DistributeFPGAVer.Nodes.Add("V" + version + cout
                    + _distributeFPGAVersionInfo[version_loc].Cout + ", " + beizhu + _distributeFPGAVersionInfo[version_loc].Remarks);
                loc = _distributeFPGAVersionInfo[version_loc].VersionDetailInfo.Count;

                for (int i = 0; i < loc; i++)
                {
                    verDetail = _distributeFPGAVersionInfo[version_loc].VersionDetailInfo[i];
                    if (null != verDetail)
                    {
                        // Children go under the root just added, and zero-based indexes are shown
                        // one-based: sender 0, port 2, distributor 0 appears as sender 1, port 3,
                        // distributor 1.
                        TreeView_DistributeFPGAVer.Nodes[TreeView_DistributeFPGAVer.Nodes.Count - 1].Nodes.Add(location
                            + CardLocationString(verDetail.SenderIndex + 1, verDetail.PortIndex + 1, verDetail.DistributeIndex + 1));
                    }
                }
            }
        }

        /// <summary>
        /// 返回解析的板卡位置
        /// </summary>
        /// <param name="senderIndex"></param>
        /// <param name="portIndex"></param>
        /// <param name="scannerIndex"></param>
        /// <returns></returns>
        private string CardLocationString(int senderIndex, int portIndex, int scannerIndex)
        {
            // Builds text of the form sender word N - port word M - distributor word K, for
            // example 发送卡1-网口3-分线器1 with the fallback words; callers pass numbers that are already
            // one-based.
            string cardPosString = "";

            string sender = "";
            if (!CustomTransform.GetLanguageString("SenderCard", Frm_LoadProgram.LangHashTable, out sender))
            {
                sender = "发送卡";
            }
            cardPosString = sender + senderIndex.ToString() + "-";

            string port = "";
            if (!CustomTransform.GetLanguageString("Port", Frm_LoadProgram.LangHashTable, out port))
            {
                port = "网口";
            }
            cardPosString = cardPosString + port + portIndex.ToString() + "-";

            string distri = "";
            if (!CustomTransform.GetLanguageString("Distribute", Frm_LoadProgram.LangHashTable, out distri))
            {
                distri = "分线器";
            }
            cardPosString = cardPosString + distri + scannerIndex.ToString();
            return cardPosString;
        }

        /// <summary>
        /// 转换版本号为字符串
        /// </summary>
        /// <param name="ver"></param>
        private string GetVerInfo(byte[] ver)
        {
            // Turns each byte into upper-case hex without zero padding, followed by a dot, so
            // {0x01, 0x2A, 0x00} becomes "1.2A.0." with a trailing dot; an empty array gives an
            // empty string. The result serves as the dictionary key and tree label for a version.
            string strTemp = "";
            for (int index = 0; index < ver.Length; index++)
            {
                strTemp += Microsoft.VisualBasic.Conversion.Hex(ver[index]) + ".";
            }

            return strTemp;
        }
        #endregion
        #region 读取分线器版本

        /// <summary>
        /// Moves the refresh cursor to the next position or finishes the refresh. In sweep mode the
        /// port advances while it stays below the current sender's PortIndex; then the sender
        /// advances with port 0, until every configured sender has been visited. For two senders
        /// with PortIndex 2 and 1, the visited positions are (0,0), (0,1) and (1,0). Finishing
        /// redraws the tree, hides the progress bar, clears the busy flag and re-enables Refresh;
        /// single mode finishes at once.
        /// </summary>
        private void ReadNextOneDistributeModle()
        {
            if (radioButton_RefreshAll.Checked)
            {
                if (this._portAddr + 1 < this._senderModulationInfoList[this._sendAddr].PortIndex)
                {
                    this._portAddr++;
                    ReadDistributeModle();
                }
                else
                {
                    if (this._sendAddr + 1 < this._senderModulationInfoList.Count)
                    {
                        this._sendAddr++;
                        this._portAddr = 0;
                        ReadDistributeModle();
                    }
                    else
                    {
                        UpdataSenderMCUTreeView();
                        VisibleProgressBar(false);
                        _bRefreshing = false;
                        button_Refresh.Enabled = true;
                    }
                }
            }
            else
            {
                _bRefreshing = false;
                VisibleProgressBar(false);
                button_Refresh.Enabled = true;
            }
        }

        /// <summary>
        /// 读分线器型号
        /// </summary>
        private void ReadDistributeModle()
        {
            // First refresh step for each distributor. With no device on the port it logs, ends
            // the refresh and returns without sending, so the chain stops there.
            if (this._bFormColse)
            {
                return;
            }
            if (false == SaticFunction.DetectCommPortIsInValid(_serverProxy, _comPortName))
            {
                string readModalIDFail = "";
                if (!CustomTransform.GetLanguageString("ReadModalIDFailed", Frm_LoadProgram.LangHashTable, out readModalIDFail))
                {
                    readModalIDFail = "读分线器型号失败!";
                }
                string noDevice = "";
                if (!CustomTransform.GetLanguageString("NoDevice", Frm_LoadProgram.LangHashTable, out noDevice))
                {
                    noDevice = "未连接到任何设备!";
                }

                InfoDisplay_Info.WriteNetInfoToList(readModalIDFail + _comPortName + noDevice, System.Drawing.Color.Red);
                _bRefreshing = false;
                VisibleProgressBar(false);
                button_Refresh.Enabled = true;
                return;
            }
            // Sends the model read for the current position. Its reply goes to
            // ReadDataCompleteRequest, which then asks for the application FPGA version whatever
            // the result.
            PackageRequestReadData req = TGProtocol.TGProtocolParser.Distribute_ReadDistributeModle(_comPortName,
                _sendAddr,
                _portAddr,
                _distributeAddr,
                StaticValueInfo.SendDataTimeOut,
                StaticTag.LoadProPage_ReadDistributeModle,
                null,
                ReadDataCompleteRequest);

            _serverProxy.SendRequestReadData(req);
        }

        /// <summary>
        /// Requests the application FPGA version for the current position, with the reply routed
        /// through ReadFPGAVerCompleteRequest so the load poll can follow the shared handling. Only
        /// a refresh checks the port first and warns in a message box; during a load the request is
        /// sent without that check. _readVerSuc is cleared before each send.
        /// </summary>
        private void ReadDistributeFPGAVer()
        {
            PackageRequestReadData req;
            if (_readVersionType == ReadVersionReson.Refresh)
            {
                if (false == SaticFunction.DetectCommPortIsInValid(_serverProxy, _comPortName))
                {
                    string noDevice = "";
                    if (!CustomTransform.GetLanguageString("NoDevice", Frm_LoadProgram.LangHashTable, out noDevice))
                    {
                        noDevice = "未连接到任何设备!";
                    }

                    CustomMessageBox.ShowTopMostCustomMessageBox(this.ParentForm, _comPortName + noDevice, "", MessageBoxButtons.OK, MessageBoxIconType.Warning);
                    return;
                }
            }
            _readVerSuc = false;
            req = TGProtocol.TGProtocolParser.Distribute_ReadFuncCardFPGAVersion(_comPortName,
                _sendAddr,
                _portAddr,
                _distributeAddr,
                StaticValueInfo.SendDataTimeOut,
                StaticTag.LoadProPage_ReadDistributeAppFPGAVer,
                null,
                ReadFPGAVerCompleteRequest);

            _serverProxy.SendRequestReadData(req);
        }

        /// <summary>
        /// Requests the FPGA description text for the current position; with no device it logs a
        /// red line and returns without sending.
        /// </summary>
        private void ReadFPGADescription()
        {
            if (false == SaticFunction.DetectCommPortIsInValid(_serverProxy, _comPortName))
            {
                string noDevice = "";
                if (!CustomTransform.GetLanguageString("NoDevice", Frm_LoadProgram.LangHashTable, out noDevice))
                {
                    noDevice = "未连接到任何设备!";
                }

                InfoDisplay_Info.WriteNetInfoToList(_comPortName + noDevice, System.Drawing.Color.Red);
                return;
            }
            PackageRequestReadData req = TGProtocol.TGProtocolParser.Distribute_ReadDistributeFPGADescription(_comPortName,
                _sendAddr,
                _portAddr,
                _distributeAddr,
                StaticValueInfo.SendDataTimeOut,
                StaticTag.LoadProPage_ReadDistributeFPGADescription,
                null,
                ReadDataCompleteRequest);

            _serverProxy.SendRequestReadData(req);
        }

        /// <summary>
        /// Requests the golden FPGA version, with the reply routed through
        /// ReadGlodenVerCompleteRequest. As with the application version, only a refresh checks the
        /// port and warns first.
        /// </summary>
        private void ReadDistributeGlodenFPGAVer()
        {
            PackageRequestReadData req;
            if (_readVersionType == ReadVersionReson.Refresh)
            {
                if (false == SaticFunction.DetectCommPortIsInValid(_serverProxy, _comPortName))
                {
                    string noDevice = "";
                    if (!CustomTransform.GetLanguageString("NoDevice", Frm_LoadProgram.LangHashTable, out noDevice))
                    {
                        noDevice = "未连接到任何设备!";
                    }

                    CustomMessageBox.ShowTopMostCustomMessageBox(this.ParentForm, _comPortName + noDevice, "", MessageBoxButtons.OK, MessageBoxIconType.Warning);
                    return;
                }
            }
            req = TGProtocol.TGProtocolParser.Distribute_ReadGoldenFPGAVersion(_comPortName,
                _sendAddr,
                _portAddr,
                _distributeAddr,
                StaticValueInfo.SendDataTimeOut,
                StaticTag.LoadProPage_ReadDistributeGlodenFPGAVer,
                null,
                ReadGlodenVerCompleteRequest);

            _serverProxy.SendRequestReadData(req);
        }

        //读FPGA的响应函数
        private void ReadDataCompleteRequest(object sender, CompletePackageRequestEventArgs e)
        {
            // Shared reply handler for model, application version, description and golden version
            // reads. Replies whose tag belongs to another form are ignored, and calls from worker
            // threads are re-run on the UI thread. It builds a prefix from the controller and port
            // numbers and the translated request name. A reply counts as good only when the
            // package and communication results are successful and the ack code is 0; the handler
            // then branches on the tag and on _readVersionType to log, record and start the next
            // read.
            string frmTag = StaticTag.GetFrmTagFromTag(e.Request.Tag);
            if (frmTag != StaticTag.FrmTag)
            {
                return;
            }
            if (InvokeRequired == false)
            {
                string strInfo = "";

                string cntrl = "";
                if (!CustomTransform.GetLanguageString("ControlName", Frm_LoadProgram.LangHashTable, out cntrl))
                {
                    cntrl = "当前控制器：";
                }
                // DesAddr and PortAddr are zero-based in the request, so controller 0 and port 2
                // print as 1 and 3.
                strInfo = cntrl + (e.Request.DesAddr + 1).ToString() + " ";

                string port = "PortNumber";
                if (!CustomTransform.GetLanguageString(port, Frm_LoadProgram.LangHashTable, out port))
                {
                    port = "网口:";
                }
                strInfo = strInfo + port + (e.Request.PortAddr + 1).ToString() + " ";

                //读显示屏FPGA程序版本
                string tagStr = StaticTag.GetInterfaceStringFromTag(e.Request.Tag);
                if (!CustomTransform.GetLanguageString(tagStr, Frm_LoadProgram.LangHashTable, out tagStr))
                {
                }
                strInfo += tagStr;

                //包解析结果
                string resultStr = Frm_LoadProgram.ProtocalLangParser.GetPackageResultString(PackageResults.Successful);
                if (!CustomTransform.GetLanguageString(resultStr, Frm_LoadProgram.LangHashTable, out resultStr))
                {
                    resultStr = Frm_LoadProgram.ProtocalLangParser.GetPackageResultString(PackageResults.Successful);
                }
                //数据解析失败
                string parseError = "";
                if (!CustomTransform.GetLanguageString("ParsedFailed", Frm_LoadProgram.LangHashTable, out parseError))
                {
                    parseError = "数据解析失败!";
                }

                if (e.Request.PackResult == PackageResults.Successful
                    && e.Request.CommResult == CommResults.Successful
                    && e.Request.AckCode == 0)
                {
                    // Model reply: the result is only logged, and the chain continues to the
                    // application version read in every case.
                    if (e.Request.Tag == StaticTag.LoadProPage_ReadDistributeModle)
                    {
                        PackageRequestReadData tmpReq = (PackageRequestReadData)e.Request;
                        int tmpVersion = 0;
                        if (TGProtocolParser.FuncCard_ParseFuncCardModle(tmpReq, out tmpVersion) == true)
                        {
                            // Byte-reversed copy of the reply data, for example {1, 2, 3} becomes
                            // {3, 2, 1}.
                            byte[] tmpStr = new byte[tmpReq.DataLength];
                            for (int i = 0; i < tmpReq.DataLength; i++)
                            {
                                tmpStr[i] = tmpReq.Data[tmpReq.DataLength - 1 - i];
                            }
                            if (_readVersionType != ReadVersionReson.LoadProgram)
                            {
                                InfoDisplay_Info.WriteNetInfoToList(strInfo + ":" + resultStr, System.Drawing.Color.Green);
                            }
                        }
                        else
                        {
                            if (_readVersionType != ReadVersionReson.LoadProgram)
                            {
                                InfoDisplay_Info.WriteNetInfoToList(strInfo + ":" + parseError, System.Drawing.Color.Red);
                            }
                        }
                        ReadDistributeFPGAVer();
                    }
                    else if (e.Request.Tag == StaticTag.LoadProPage_ReadDistributeAppFPGAVer)
                    {
                        PackageRequestReadData tmpReq = (PackageRequestReadData)e.Request;
                        // Application version reply. In a refresh, the raw bytes become a key
                        // through GetVerInfo: a known key gets its count raised and the position
                        // appended, while a new key starts at count 1. So two distributors
                        // returning the same bytes share one tree node with count 2.
                        if (TGProtocolParser.FuncCard_ParseFuncCardFPGAVersion(tmpReq, out _funcCardFPGAVer) == true)
                        {
                            if (_readVersionType != ReadVersionReson.LoadProgram)
                            {
                                _version = GetVerInfo(tmpReq.Data);
                                if (_distributeFPGAVersionInfo.ContainsKey(_version))
                                {
                                    _distributeFPGAVersionInfo[_version].Cout++;

                                    VersionDetailInfo tmpInfo = new VersionDetailInfo();
                                    tmpInfo.PortIndex = _portAddr;
                                    tmpInfo.SenderIndex = _sendAddr;
                                    tmpInfo.DistributeIndex = _distributeAddr;

                                    _distributeFPGAVersionInfo[_version].VersionDetailInfo.Add(tmpInfo);
                                }
                                else
                                {
                                    _versionStatisticalInfo = new VersionStatisticalInfo();
                                    VersionDetailInfo tmpInfo = new VersionDetailInfo();

                                    _versionStatisticalInfo.Cout = 1;
                                    tmpInfo.PortIndex = _portAddr;
                                    tmpInfo.SenderIndex = _sendAddr;
                                    tmpInfo.DistributeIndex = _distributeAddr;
                                    _versionStatisticalInfo.VersionDetailInfo = new List<VersionDetailInfo>();
                                    _versionStatisticalInfo.VersionDetailInfo.Add(tmpInfo);

                                    _distributeFPGAVersionInfo.Add(_version, _versionStatisticalInfo);
                                }
                                InfoDisplay_Info.WriteNetInfoToList(strInfo + ":" + resultStr, System.Drawing.Color.Green);
                            }
                            else
                            {
                                // Load finished: the flags stop ReadFPGAVerCompleteRequest from
                                // sending another read, the wait window closes and success is
                                // reported. Returning here skips the description read.
                                if (null != ServerReplyComplete)
                                {
                                    ServerReplyComplete.BeginInvoke(null, null, null, null);
                                }
                                _isReadProgramSuccess = true;
                                _readVerSuc = true;
                                SendProcessEnable(false, "");

                                string loadPrgmSuccess = "";
                                if (!CustomTransform.GetLanguageString("ProgramLoadOK", Frm_LoadProgram.LangHashTable, out loadPrgmSuccess))
                                {
                                    loadPrgmSuccess = "程序加载成功!";
                                }
                                InfoDisplay_Info.WriteNetInfoToList(loadPrgmSuccess, System.Drawing.Color.Green);
                                CustomMessageBox.ShowTopMostCustomMessageBox(this.ParentForm, loadPrgmSuccess, "", MessageBoxButtons.OK, MessageBoxIconType.Information);
                                _bRefreshing = false;
                                return;
                            }
                        }
                        else
                        {
                            // During a load, a parse failure is reported only after
                            // MAXREADVERSIONCNT retries; earlier failures return silently so that
                            // ReadFPGAVerCompleteRequest can schedule the next read.
                            if (_readVersionType == ReadVersionReson.LoadProgram)
                            {

                                if (_readVerCount >= MAXREADVERSIONCNT)
                                {
                                    if (null != ServerReplyComplete)
                                    {
                                        ServerReplyComplete.BeginInvoke(null, null, null, null);
                                    }
                                    SendProcessEnable(false, "");

                                    string loadPrgmFailed = "";
                                    if (!CustomTransform.GetLanguageString("ProgramLoadFailed", Frm_LoadProgram.LangHashTable, out loadPrgmFailed))
                                    {
                                        loadPrgmFailed = "程序加载失败!";
                                    }
                                    InfoDisplay_Info.WriteNetInfoToList(loadPrgmFailed, System.Drawing.Color.Red);
                                    CustomMessageBox.ShowTopMostCustomMessageBox(this.ParentForm, loadPrgmFailed, "", MessageBoxButtons.OK, MessageBoxIconType.Warning);
                                }
                                _bRefreshing = false;
                                return;
                            }
                            else
                            {
                                InfoDisplay_Info.WriteNetInfoToList(strInfo + ":" + parseError, System.Drawing.Color.Red);
                            }
                        }

                        // A refresh continues with the description read even when the version
                        // could not be parsed.
                        if (_readVersionType != ReadVersionReson.LoadProgram)
                        {
                            ReadFPGADescription();
                        }
                    }
                    else if (e.Request.Tag == StaticTag.LoadProPage_ReadDistributeFPGADescription)
                    {
                        PackageRequestReadData tmpReq = (PackageRequestReadData)e.Request;
                        byte[] tmpBytes;
                        int length;
                        // The description is decoded as UTF-8 over the first length bytes and
                        // stored as the remarks of the entry under _version, only when that key is
                        // present.
                        if (TGProtocolParser.FuncCard_ParseFuncCardFPGADescription(tmpReq, out tmpBytes, out length))
                        {
                            string tmpStr = Encoding.UTF8.GetString(tmpBytes, 0, length);

                            if (_distributeFPGAVersionInfo.ContainsKey(_version))
                            {
                                _distributeFPGAVersionInfo[_version].Remarks = tmpStr;
                            }

                            InfoDisplay_Info.WriteNetInfoToList(strInfo + ":" + resultStr, System.Drawing.Color.Green);
                        }
                        else
                        {
                            InfoDisplay_Info.WriteNetInfoToList(strInfo + ":" + parseError, System.Drawing.Color.Red);
                        }

                        // In sweep mode the next position is read. In single mode a refresh ends
                        // through ReadNextOneDistributeModle and the tree is redrawn here, because
                        // that method draws the tree only at the end of a sweep.
                        if (radioButton_RefreshAll.Checked)
                        {
                            ReadNextOneDistributeModle();
                        }
                        else
                        {
                            if (_readVersionType == ReadVersionReson.LoadProgram)
                            {
                                string loadPrgmOK = "";
                                if (!CustomTransform.GetLanguageString("ProgramLoadOK", Frm_LoadProgram.LangHashTable, out loadPrgmOK))
                                {
                                    loadPrgmOK = "程序加载成功！";
                                }
                                CustomMessageBox.ShowTopMostCustomMessageBox(this.ParentForm, loadPrgmOK, "", MessageBoxButtons.OK, MessageBoxIconType.Information);
                            }
                            else
                            {
                                ReadNextOneDistributeModle();
                                UpdataSenderMCUTreeView();
                            }
                        }
                    }
                    else if (e.Request.Tag == StaticTag.LoadProPage_ReadDistributeGlodenFPGAVer)
                    {
                        PackageRequestReadData tmpReq = (PackageRequestReadData)e.Request;
                        if (TGProtocolParser.FuncCard_ParseGoldenFPGAVersion(tmpReq, out _glodenVer) == true)
                        {
                            // The golden label shows the raw reply bytes as a hex string,
                            // independent of the parsed value.
                            label_GlodenVer.Text = Nova.Converts.ByteArrayToHexString(tmpReq.Data);
                            // Golden save confirmed: _readVerSuc stops
                            // ReadGlodenVerCompleteRequest from retrying, the wait window closes
                            // and success is reported.
                            if (_readVersionType == ReadVersionReson.StoreToGloden)
                            {
                                if (null != ServerReplyComplete)
                                {
                                    ServerReplyComplete.BeginInvoke(null, null, null, null);
                                }
                                _readVerSuc = true;
                                SendProcessEnable(false, "");

                                string glodenSuccess = "";
                                if (!CustomTransform.GetLanguageString("ProgramSaveToGoldenOK", Frm_LoadProgram.LangHashTable, out glodenSuccess))
                                {
                                    glodenSuccess = "程序保存到Gloden区成功!";
                                }
                                InfoDisplay_Info.WriteNetInfoToList(glodenSuccess, System.Drawing.Color.Green);
                                CustomMessageBox.ShowTopMostCustomMessageBox(this.ParentForm, glodenSuccess, "", MessageBoxButtons.OK, MessageBoxIconType.Information);
                            }
                            else
                                InfoDisplay_Info.WriteNetInfoToList(strInfo + ":" + resultStr, System.Drawing.Color.Green);
                        }
                        else
                        {
                            // Under StoreToGloden, a failure is reported only once the retries are
                            // used up; a refresh logs it right away.
                            if (_readVersionType == ReadVersionReson.StoreToGloden)
                            {
                                if (_readVerCount >= MAXREADVERSIONCNT)
                                {
                                    if (null != ServerReplyComplete)
                                    {
                                        ServerReplyComplete.BeginInvoke(null, null, null, null);
                                    }
                                    SendProcessEnable(false, "");

                                    string glodenSaveFail = "";
                                    if (!CustomTransform.GetLanguageString("ProgramSaveToGoldenFailed", Frm_LoadProgram.LangHashTable, out glodenSaveFail))
                                    {
                                        glodenSaveFail = "程序保存到Gloden区失败!";
                                    }
                                    InfoDisplay_Info.WriteNetInfoToList(glodenSaveFail, System.Drawing.Color.Red);
                                    CustomMessageBox.ShowTopMostCustomMessageBox(this.ParentForm, glodenSaveFail, "", MessageBoxButtons.OK, MessageBoxIconType.Warning);

                                }
                            }
                            else
                                InfoDisplay_Info.WriteNetInfoToList(strInfo + ":" + parseError, System.Drawing.Color.Red);
                        }
                    }
                }
                else
                {
                    // Failure branch: the not-connected text is translated from the key
                    // NotConnected and falls back to "0" when the table has no entry.
                    string noConn = "";
                    if (!(e.Request.PackResult == PackageResults.Successful
                     && e.Request.CommResult == CommResults.Successful)
                     || (e.Request.AckCode != 0))
                    {
                        noConn = "NotConnected";
                        if (!CustomTransform.GetLanguageString(noConn, Frm_LoadProgram.LangHashTable, out noConn))
                        {
                            noConn = "0";
                        }
                    }

                    // A failed model read is logged, and the chain still moves on to the version
                    // read.
                    if (e.Request.Tag == StaticTag.LoadProPage_ReadDistributeModle)
                    {
                        InfoDisplay_Info.WriteNetInfoToList(strInfo + ":" + noConn, System.Drawing.Color.Green);
                        ReadDistributeFPGAVer();
                    }
                    else if (e.Request.Tag == StaticTag.LoadProPage_ReadDistributeAppFPGAVer)
                    {
                       // A failed version read during a load is handled like an unparsable one: it
                       // is reported only after the retries, and the busy flag is cleared either
                       // way.
                       if (_readVersionType == ReadVersionReson.LoadProgram)
                        {
                            if (_readVerCount >= MAXREADVERSIONCNT)
                            {
                                if (null != ServerReplyComplete)
                                {
                                    ServerReplyComplete.BeginInvoke(null, null, null, null);
                                }
                                SendProcessEnable(false, "");

                                string loadProgramFailed = "";
                                if (!CustomTransform.GetLanguageString("ProgramLoadFailed", Frm_LoadProgram.LangHashTable, out loadProgramFailed))
                                {
                                    loadProgramFailed = "程序加载失败!";
                                }
                                InfoDisplay_Info.WriteNetInfoToList(loadProgramFailed, System.Drawing.Color.Red);
                                CustomMessageBox.ShowTopMostCustomMessageBox(this.ParentForm, loadProgramFailed, "", MessageBoxButtons.OK, MessageBoxIconType.Warning);
                            }
                            _bRefreshing = false;
                            return;
                        }
                        else
                        {
                            // A refresh goes on to the description even after a failed version
                            // read.
                            InfoDisplay_Info.WriteNetInfoToList(strInfo + ":" + noConn, System.Drawing.Color.Green);
                            ReadFPGADescription();
                        }
                    }
                    else if (e.Request.Tag == StaticTag.LoadProPage_ReadDistributeFPGADescription)
                    {
                        // A failed description read still raises ServerReplyComplete and moves the
                        // refresh to the next position.
                        InfoDisplay_Info.WriteNetInfoToList(strInfo + ":" + noConn, System.Drawing.Color.Green);

                        if (null != ServerReplyComplete)
                        {
                            ServerReplyComplete.BeginInvoke(null, null, null, null);
                        }

                        ReadNextOneDistributeModle();
                    }
                    else if (e.Request.Tag == StaticTag.LoadProPage_ReadDistributeGlodenFPGAVer)
                    {
                        if (_readVersionType == ReadVersionReson.StoreToGloden)
                        {
                            if (_readVerCount >= MAXREADVERSIONCNT)
                            {
                                if (null != ServerReplyComplete)
                                {
                                    ServerReplyComplete.BeginInvoke(null, null, null, null);
                                }
                                SendProcessEnable(false, "");

                                string glodenSaveFail = "";
                                if (!CustomTransform.GetLanguageString("ProgramSaveToGoldenFailed", Frm_LoadProgram.LangHashTable, out glodenSaveFail))
                                {
                                    glodenSaveFail = "程序保存到Gloden区失败!";
                                }
                                InfoDisplay_Info.WriteNetInfoToList(glodenSaveFail, System.Drawing.Color.Red);
                                CustomMessageBox.ShowTopMostCustomMessageBox(this.ParentForm, glodenSaveFail, "", MessageBoxButtons.OK, MessageBoxIconType.Warning);

                            }
                        }
                        else
                            InfoDisplay_Info.WriteNetInfoToList(strInfo + ":" + noConn, System.Drawing.Color.Red);
                    }
                }
            }
            else
            {
                // Invoke blocks the proxy's calling thread until the UI thread has finished the
                // handler.
                CompletePackageRequestEventHandler d1 = ReadDataCompleteRequest;
                this.Invoke(d1, sender, e);
            }
        }

        //发送指定命令的响应函数
        private void ReadFPGAVerCompleteRequest(object sender, CompletePackageRequestEventArgs e)
        {
            // Runs the shared handler first, so a successful parse has already set
            // _isReadProgramSuccess, then drives the load poll. While _readVerCount is below
            // MAXREADVERSIONCNT, it blocks this callback's thread for READFCVERWAITTIME and moves
            // the port from 0 up to 4. After port 4 it returns to 0 and raises the counter, then
            // sends another read unless the load has already succeeded. Starting at port 0 with
            // the counter at 0, reads cover ports 0 to 4 four times over plus one more at port 0,
            // 21 reads about two seconds apart, before the next reply ends the chain.
            ReadDataCompleteRequest(sender, e);

            if (_readVersionType == ReadVersionReson.LoadProgram)
            {
                if (_readVerCount < MAXREADVERSIONCNT)
                {
                    Thread.Sleep(READFCVERWAITTIME);
                    // WriteDataCompleteRequest resets the sender to 0 before the poll, so this
                    // branch is taken and only the port and counter move.
                    if (_sendAddr < 10)
                    {
                        if (_readVerCount < MAXREADVERSIONCNT)
                        {
                            if (_portAddr < MAXREADVERSIONCNT)
                            {
                                _portAddr++;
                            }
                            else
                            {
                                _readVerCount++;
                                _portAddr = 0;
                            }
                        }
                    }
                    else
                    {
                        _sendAddr++;
                        _portAddr = 0;
                        _readVerCount = 0;
                    }
                    if (_isReadProgramSuccess == false)
                    {
                        ReadDistributeFPGAVer();
                    }
                }
                //更新设置的操作类型
                else
                {
                    // Retries used up: the wait window closes, CompleteLoadProgram fires and the
                    // counter is ready for the next load.
                    SendProcessEnable(false, "");
                    if (CompleteLoadProgram != null)
                    {
                        CompleteLoadProgram(null, null);
                    }
                    _readVerCount = 0;
                }
            }
            else
            {
                // Replies under other flows just clear the counter.
                _readVerCount = 0;
            }
        }

        /// <summary>
        /// Runs the shared handler, which sets _readVerSuc on a parsed golden version. Under
        /// StoreToGloden it then retries the read every READFCVERWAITTIME until the read succeeds
        /// or MAXREADVERSIONCNT retries have been made: the first read plus four retries makes five
        /// reads, and the handler reports failure on the fifth reply because the counter then
        /// equals the limit. Ending closes the wait window, raises CompleteLoadProgram and resets
        /// the counter.
        /// </summary>
        private void ReadGlodenVerCompleteRequest(object sender, CompletePackageRequestEventArgs e)
        {
            ReadDataCompleteRequest(sender, e);

            if (_readVersionType == ReadVersionReson.StoreToGloden)
            {
                if (_readVerCount < MAXREADVERSIONCNT && false == _readVerSuc)
                {
                    Thread.Sleep(READFCVERWAITTIME);
                    _readVerCount++;
                    ReadDistributeGlodenFPGAVer();
                }
                //更新设置的操作类型
                else
                {
                    SendProcessEnable(false, "");
                    if (CompleteLoadProgram != null)
                    {
                        CompleteLoadProgram(null, null);
                    }
                    _readVerCount = 0;
                }
            }
            else
            {
                _readVerCount = 0;
            }
        }

        /// <summary>
        /// Asks every sender, port and scan board at once, through the broadcast addresses, to
        /// store the received FPGA file into the application area for model _distributeModle. No
        /// port check is made here; it is called only after a successful file send, and its reply
        /// goes to WriteDataCompleteRequest.
        /// </summary>
        private void WriteSaveFPGAToApp()
        {
            PackageRequestWriteData req = TGProtocol.TGProtocolParser.Distribute_SetStoreFpgaAppProgram(_comPortName,
                SystemAddress.SENDER_BROADCAST_ADDRESS,
                SystemAddress.PORT_BROADCAST_ADDRESS,
                SystemAddress.SCANBOARD_BROADCAST_ADDRESS,
                StaticValueInfo.SendFileTimeOut,
                StaticTag.LoadProPage_SetDistributeSaveFPGAToApp,
                false,
                _distributeModle,
                null,
                WriteDataCompleteRequest);

            _serverProxy.SendRequestWriteData(req);
        }

        private void WriteSaveFPGAToBoot()
        {
            // Request 改为将程序保存到Gload区
            if (false == SaticFunction.DetectCommPortIsInValid(_serverProxy, _comPortName))
            {
                string noDevice = "";
                if (!CustomTransform.GetLanguageString("NoDevice", Frm_LoadProgram.LangHashTable, out noDevice))
                {
                    noDevice = "未连接到硬件设备!";
                }

                CustomMessageBox.ShowTopMostCustomMessageBox(this.ParentForm, _comPortName + noDevice, "", MessageBoxButtons.OK, MessageBoxIconType.Warning);
                return;
            }
            PackageRequestWriteData req = TGProtocol.TGProtocolParser.Distribute_SetStoreFpgaBootProgram(_comPortName,
                SystemAddress.SENDER_BROADCAST_ADDRESS,
                SystemAddress.PORT_BROADCAST_ADDRESS,
                SystemAddress.SCANBOARD_BROADCAST_ADDRESS,
                StaticValueInfo.SendFileTimeOut,
                StaticTag.LoadProPage_SetDistributeSaveFPGAToGloden,
                false,
                _distributeModle,
                null,
                WriteDataCompleteRequest);

            // BeginLoadProgramEvent fires only when the proxy accepts the request; otherwise
            // nothing is reported here.
            if (_serverProxy.SendRequestWriteData(req) == true)
            {
                if (null != BeginLoadProgramEvent)
                {
                    BeginLoadProgramEvent(null, null);
                }
            }
        }

        //写FPGA的响应函数
        private void WriteDataCompleteRequest(object sender, CompletePackageRequestEventArgs e)
        {
            // Handles replies to the two store requests, ignoring other forms' tags and re-running
            // on the UI thread. A stored application program leads to the version poll, and a
            // stored golden program to the golden version poll. A failure is reported and raises
            // ServerReplyComplete and CompleteLoadProgram; a failed application store also removes
            // the decrypted file and ends the busy state.
            string frmTag = StaticTag.GetFrmTagFromTag(e.Request.Tag);
            if (frmTag != StaticTag.FrmTag)
            {
                return;
            }
            if (InvokeRequired == false)
            {
                string tagStr = StaticTag.GetInterfaceStringFromTag(e.Request.Tag);

                string tagRequest = "";
                if (!CustomTransform.GetLanguageString(tagStr, Frm_LoadProgram.LangHashTable, out tagRequest))
                {
                    tagRequest = tagStr;
                }
                string resultStr = "";
                if (e.Request.PackResult == PackageResults.Successful
                    && e.Request.CommResult == CommResults.Successful
                    && e.Request.AckCode == 0)
                {
                    resultStr = Frm_LoadProgram.ProtocalLangParser.GetPackageResultString(PackageResults.Successful);
                    if (!CustomTransform.GetLanguageString(resultStr, Frm_LoadProgram.LangHashTable, out resultStr))
                    {
                        resultStr = Frm_LoadProgram.ProtocalLangParser.GetPackageResultString(PackageResults.Successful);
                    }

                    if (e.Request.Tag == StaticTag.LoadProPage_SetDistributeSaveFPGAToApp)
                    {
                        string save = "";
                        if (!CustomTransform.GetLanguageString("Save", Frm_LoadProgram.LangHashTable, out save))
                        {
                            save = "保存";
                        }

                        string saveSuccess = "";
                        if (!CustomTransform.GetLanguageString("SaveSuccessed", Frm_LoadProgram.LangHashTable, out saveSuccess))
                        {
                            saveSuccess = "的分线器程序到应用区,结果:成功";
                        }
                        InfoDisplay_Info.WriteNetInfoToList(save + e.Request.PortName + saveSuccess, System.Drawing.Color.Green);
                        // Clearing _readVerSuc here and _isReadProgramSuccess below, before the
                        // first read, keeps a success from an earlier load from stopping this
                        // poll.
                        _readVerSuc = false;

                        string waitLoadProgram = "";
                        if (!CustomTransform.GetLanguageString("WaitingFromProgramLoaded", Frm_LoadProgram.LangHashTable, out waitLoadProgram))
                        {
                            waitLoadProgram = "正在等待硬件加载程序完成，请稍候...";
                        }
                        // Pauses through CustomTransform.Delay before polling; the wait text shown
                        // next says the hardware is loading the program.
                        CustomTransform.Delay(6000, 1);
                        _isReadProgramSuccess = false;

                        SendProcessEnable(true, waitLoadProgram);
                        // The poll starts at sender 0, port 0, distributor 0, and
                        // ReadFPGAVerCompleteRequest moves on from there.
                        _sendAddr = 0;
                        _portAddr = 0;
                        _distributeAddr = 0;
                        ReadDistributeFPGAVer();
                        VisibleProgressBar(false);
                    }
                    else if (e.Request.Tag == StaticTag.LoadProPage_SetDistributeSaveFPGAToGloden)
                    {
                        _readVerSuc = false;
                        string waitLoadProgram = "";
                        if (!CustomTransform.GetLanguageString("WaitingFromProgramSaved", Frm_LoadProgram.LangHashTable, out waitLoadProgram))
                        {
                            waitLoadProgram = "正在等待硬件加载程序完成，请稍候...";
                        }

                        // Here the wait window is shown before the delay, whereas the application
                        // store shows it after.
                        SendProcessEnable(true, waitLoadProgram);
                        CustomTransform.Delay(6000, 10);
                        ReadDistributeGlodenFPGAVer();
                    }
                }
                else
                {
                    if (e.Request.Tag == StaticTag.LoadProPage_SetDistributeSaveFPGAToApp)
                    {
                        string saveProgramFail = "";
                        if (!CustomTransform.GetLanguageString("SaveProgramFailed", Frm_LoadProgram.LangHashTable, out saveProgramFail))
                        {
                            saveProgramFail = "程序保存到应用区失败!";
                        }
                        if (null != ServerReplyComplete)
                        {
                            ServerReplyComplete.BeginInvoke(null, null, null, null);
                        }

                        CustomMessageBox.ShowTopMostCustomMessageBox(this.ParentForm, saveProgramFail, "", MessageBoxButtons.OK, MessageBoxIconType.Warning);
                        if (CompleteLoadProgram != null)
                        {
                            CompleteLoadProgram(null, null);
                        }
                        DeleteTempDirectory();
                        _bRefreshing = false;
                        VisibleProgressBar(false);
                    }
                    else if (e.Request.Tag == StaticTag.LoadProPage_SetDistributeSaveFPGAToGloden)
                    {
                        string saveToGlodenFail = "";
                        if (!CustomTransform.GetLanguageString("SaveProgramToGlodenFailed", Frm_LoadProgram.LangHashTable, out saveToGlodenFail))
                        {
                            saveToGlodenFail = "程序保存到Gloden区失败!";
                        }
                        if (null != ServerReplyComplete)
                        {
                            ServerReplyComplete.BeginInvoke(null, null, null, null);
                        }

                        CustomMessageBox.ShowTopMostCustomMessageBox(this.ParentForm, saveToGlodenFail, "", MessageBoxButtons.OK, MessageBoxIconType.Warning);
                        if (CompleteLoadProgram != null)
                        {
                            CompleteLoadProgram(null, null);
                        }
                    }
                }
            }
            else
            {
                CompletePackageRequestEventHandler d1 = WriteDataCompleteRequest;
                this.Invoke(d1, sender, e);
            }
        }

        //加载程序;发送FPGA程序文件包
        private bool WriteFPGAProgram()
        {
            // Sends the decrypted temporary file to every sender, port and scan board through the
            // broadcast addresses with the file timeout; the reply goes to
            // WriteFileCompleteRequest. Returns whether the proxy accepted the request, and raises
            // BeginLoadProgramEvent only in that case.
            PackageRequestWriteFile req = null;

            req = TGProtocol.TGProtocolParser.Distribute_SetDistributeFPGAData(_comPortName,
                SystemAddress.SENDER_BROADCAST_ADDRESS,
                SystemAddress.PORT_BROADCAST_ADDRESS,
                SystemAddress.SCANBOARD_BROADCAST_ADDRESS,
                StaticValueInfo.SendFileTimeOut,
                StaticTag.LoadProPage_SendDistributeFPGAProgramFile,
                false,
                _distributeTempFilePath,
                0,
                null,
                WriteFileCompleteRequest);

            bool ret = this._serverProxy.SendRequestWriteFile(req);
            if (ret == true)
            {
                if (null != BeginLoadProgramEvent)
                {
                    BeginLoadProgramEvent(null, null);
                }
            }
            return ret;
        }

        //写文件的响应函数
        private void WriteFileCompleteRequest(object sender, CompletePackageRequestEventArgs e)
        {
            // Handles the file-send reply. On success it logs the result, pauses and asks the
            // devices to store the program to the application area. On failure it reports, raises
            // both completion events, removes the decrypted file and ends the busy state. Tags
            // from other forms are ignored, and worker-thread calls are re-run on the UI thread.
            string frmTag = StaticTag.GetFrmTagFromTag(e.Request.Tag);
            if (frmTag != StaticTag.FrmTag)
            {
                return;
            }
            if (InvokeRequired == false)
            {
                string tagStr = StaticTag.GetInterfaceStringFromTag(e.Request.Tag);       //包标识
                string tagRequest = Frm_LoadProgram.ProtocalLangParser.GetProtocalParseString(tagStr);
                if (!CustomTransform.GetLanguageString(tagStr, Frm_LoadProgram.LangHashTable, out tagRequest))
                {
                    tagRequest = tagStr;
                }

                string resultStr = "";
                if (e.Request.PackResult == PackageResults.Successful
                    && e.Request.CommResult == CommResults.Successful
                    && e.Request.AckCode == 0)
                {
                    if (e.Request.Tag == StaticTag.LoadProPage_SendDistributeFPGAProgramFile)
                    {
                        resultStr = Frm_LoadProgram.ProtocalLangParser.GetPackageResultString(PackageResults.Successful);
                        if (!CustomTransform.GetLanguageString(resultStr, Frm_LoadProgram.LangHashTable, out resultStr))
                        {
                            resultStr = Frm_LoadProgram.ProtocalLangParser.GetPackageResultString(PackageResults.Successful);
                        }

                        InfoDisplay_Info.WriteNetInfoToList(e.Request.PortName + ":" + tagRequest + ":" + resultStr, System.Drawing.Color.Green);

                        CustomTransform.Delay(1000, 10);
                        WriteSaveFPGAToApp();
                    }
                }
                else
                {
                    if (e.Request.Tag == StaticTag.LoadProPage_SendDistributeFPGAProgramFile)
                    {
                        string sendProgramFail = "";
                        if (null != ServerReplyComplete)
                        {
                            ServerReplyComplete.BeginInvoke(null, null, null, null);
                        }
                        if (!CustomTransform.GetLanguageString("SendFPGAProgramFailed", Frm_LoadProgram.LangHashTable, out sendProgramFail))
                        {
                            sendProgramFail = "发送FPGA程序文件失败!";
                        }

                        InfoDisplay_Info.WriteNetInfoToList(e.Request.PortName + ":" + sendProgramFail, System.Drawing.Color.Red);
                        CustomMessageBox.ShowTopMostCustomMessageBox(this.ParentForm, sendProgramFail, "", MessageBoxButtons.OK, MessageBoxIconType.Warning);
                        if (CompleteLoadProgram != null)
                        {
                            CompleteLoadProgram(null, null);
                        }
                        DeleteTempDirectory();
                        _bRefreshing = false;
                        VisibleProgressBar(false);
                    }
                }
            }
            else
            {
                CompletePackageRequestEventHandler d1 = WriteFileCompleteRequest;
                this.Invoke(d1, sender, e);
            }
        }

        #endregion

        #region 按钮处理函数

        /// <summary>
        /// Called before the panel closes; returns whether it may close. While a request chain is
        /// running and the server has not reported a registration error, the user must confirm:
        /// Cancel keeps the panel open, while OK sends the end special package with PACKAGEID and
        /// SPECIALTIMEOUT through the proxy. Setting _bFormColse then makes the guarded methods
        /// return without touching the controls.
        /// </summary>
        public bool IsExist()
        {
            if (!this._bLCTServerProviderExit && this._bRefreshing)
            {
                //'正在刷新，确认退出吗？';
                string leftCardFlashFilenameEmpty = "LoadExistForm";
                if (!CustomTransform.GetLanguageString(leftCardFlashFilenameEmpty, Frm_LoadProgram.LangHashTable, out leftCardFlashFilenameEmpty))
                {
                    // With no translation, the confirmation box shows empty text.
                    leftCardFlashFilenameEmpty = "";
                }
                DialogResult result = CustomMessageBox.ShowCustomMessageBox(this.ParentForm, leftCardFlashFilenameEmpty, "",
            MessageBoxButtons.OKCancel, MessageBoxIconType.Warning);
                if (result == DialogResult.Cancel)
                {
                    return false;
                }
                if (null != _serverProxy)
                {
                    int rtn = 0;
                    _serverProxy.SendEndRequestSpecialPacke(new SpecialPackageRequest(PACKAGEID, SPECIALTIMEOUT), out rtn);
                }
            }

            this._bFormColse = true;

            return true;
        }

        #endregion

        #region 界面事件及处理函数

        /// <summary>
        /// Fills the port list, hides the progress bar and attaches the log to the font adjuster.
        /// If the proxy is already set, it also subscribes to its connection, registration-error
        /// and equipment-change events.
        /// </summary>
        private void UC_LoadProgram_Load(object sender, EventArgs e)
        {
            InitializeComBox();
            VisibleProgressBar(false);
            Frm_LoadProgram.AdjusterFontObj.Attach(InfoDisplay_Info);

            this.label_GlodenVer.Text = "";
            if (null != _serverProxy)
            {
                _serverProxy.CompleteConnectEquipment +=
                    new ConnectEquipmentEventHandler(CompleteConnectController);
                _serverProxy.NotifyRegisterErrEvent +=
                    new NotifyRegisterErrEventHandler(NotifyRegisterErrEvent);
                _serverProxy.EquipmentChangeEvent += OnEquipmentChangeEvent;
            }
        }

        /// <summary>
        /// A connection on the current port clears _bLCTServerProviderExit so that IsExist asks for
        /// confirmation again; other ports, and calls after closing, are ignored.
        /// </summary>
        private void CompleteConnectController(object sender, ConnectEquipmentEventArgs e)
        {
            if (this._bFormColse)
            {
                return;
            }
            if (e.PortName != this._comPortName)
            {
                return;
            }
            if (InvokeRequired == false)
            {
                this._bLCTServerProviderExit = false; 
            }
            else
            {
                ConnectEquipmentEventHandler d = CompleteConnectController;
                this.Invoke(d, sender, e);
            }
        }

        /// <summary>
        /// Adds ports that appear in EquipmentTable to the combo; names that disappear stay listed.
        /// </summary>
        private void OnEquipmentChangeEvent(object sender, EventArgs e)
        {
            if (false == this.InvokeRequired)
            {
                foreach (string comPortName in _serverProxy.EquipmentTable.Keys)
                {
                    if (!comboBox_ComPort.Items.Contains(comPortName))
                        comboBox_ComPort.Items.Add(comPortName);
                }
            }
            else
            {
                EventHandler d = OnEquipmentChangeEvent;
                this.Invoke(d, sender, e);
            }
        }

        /// <summary>
        /// Only sets a flag, which IsExist reads to skip the confirmation and the end package.
        /// </summary>
        private void NotifyRegisterErrEvent(object sender, NotifyRegisterErrorEventArgs e)
        {
            this._bLCTServerProviderExit = true;
        }

        /// <summary>
        /// Starts a refresh: it resets the flow to Refresh, clears earlier results and picks the
        /// current port's configuration, stopping with a warning when there is none. Sweep mode
        /// starts at position 0,0,0. Single mode takes each spinner value minus one, so sender 2,
        /// port 3, distributor 1 becomes 1, 2, 0.
        /// </summary>
        private void button_Refresh_Click(object sender, EventArgs e)
        {
            _readVersionType = ReadVersionReson.Refresh;
            _distributeFPGAVersionInfo.Clear();
            if (null != _senderModulationDict)
            {
                if (_senderModulationDict.ContainsKey(_comPortName))
                {
                    _senderModulationInfoList = _senderModulationDict[_comPortName];
                }
                else
                {
                    _senderModulationInfoList = new List<SenderModulationInfo>();
                }
            }
            if (_senderModulationInfoList.Count <= 0)
            {
                string noConfig = "";
                if (!CustomTransform.GetLanguageString("NoConfigSenderModulation", Frm_LoadProgram.LangHashTable, out noConfig))
                {
                    noConfig = "没有配置分线器,请先配置分线器！";
                }
                CustomMessageBox.ShowTopMostCustomMessageBox(this.ParentForm, noConfig, "", MessageBoxButtons.OK, MessageBoxIconType.Warning);
                return;
            }
            if (radioButton_RefreshAll.Checked)
            {
                _sendAddr = 0;
                _portAddr = 0;
                _distributeAddr = 0;
            }
            else if (radioButton_RefreshSingle.Checked)
            {
                _sendAddr = (byte)(numericUpDown_SenderBo.Value - 1);
                _portAddr = (byte)(numericUpDown_Port.Value - 1);
                _distributeAddr = (byte)(numericUpDown_DistributeBo.Value - 1);
            }

            // ReadNextOneDistributeModle enables the button again when the sweep ends, and
            // ReadDistributeModle when no device is connected.
            _bRefreshing = true;
            button_Refresh.Enabled = false;
            VisibleProgressBar(true);
            ReadDistributeModle();
        }

        /// <summary>
        /// Lets the user pick a program folder and parses its list at once, warning with the full
        /// list path when parsing fails; ProPathIsChangedEvent fires in both cases.
        /// </summary>
        private void crystalButton_SelectProgram_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog_ProgramPath.ShowDialog() == DialogResult.OK)
            {
                textBox_ProgramPath.Text = folderBrowserDialog_ProgramPath.SelectedPath;

                if (ParseFileInfo() == false)
                {
                    string programListParseFail = "";
                    if (!CustomTransform.GetLanguageString("ProgramListParseFailed", Frm_LoadProgram.LangHashTable, out programListParseFail))
                    {
                        programListParseFail = "程序清单文件解析失败:";
                    }
                    CustomMessageBox.ShowTopMostCustomMessageBox(this.ParentForm, programListParseFail + textBox_ProgramPath.Text + "\\" + _dataListName, "", MessageBoxButtons.OK, MessageBoxIconType.Warning);
                }
                if (null != ProPathIsChangedEvent)
                {
                    ProPathIsChangedEvent(textBox_ProgramPath.Text);
                }
            }
        }

        /// <summary>
        /// Runs the checks that must pass before a load: not busy, a configuration for the port,
        /// the user's confirmation, a chosen folder, a parsable list, an existing program file, a
        /// temporary folder, a successful decryption and a connected server. Each failure shows a
        /// message and returns before anything is sent. The load then continues in
        /// WriteFileCompleteRequest, WriteSaveFPGAToApp, WriteDataCompleteRequest and the version
        /// poll.
        /// </summary>
        private void crystalButton_Update_Click(object sender, EventArgs e)
        {
            if (this._bRefreshing)
            {
                return;
            }
            _readVersionType = ReadVersionReson.LoadProgram;
            if (null != _senderModulationDict)
            {
                if (_senderModulationDict.ContainsKey(_comPortName))
                {
                    _senderModulationInfoList = _senderModulationDict[_comPortName];
                }
            }
            string alertInfo = "";
            if (_senderModulationInfoList.Count <= 0)
            {
                if (!CustomTransform.GetLanguageString("NoConfigSenderModulation", Frm_LoadProgram.LangHashTable, out alertInfo))
                {
                    alertInfo = "没有配置分线器,请先配置分线器！";
                }
                CustomMessageBox.ShowTopMostCustomMessageBox(this.ParentForm, alertInfo, "", MessageBoxButtons.OK, MessageBoxIconType.Warning);
                return;
            }

            if (!CustomTransform.GetLanguageString("MakesureLoadProgram", Frm_LoadProgram.LangHashTable, out alertInfo))
            {
                alertInfo = "确认需要更改分线器的程序吗?";
            }
            // 提示更换程序
            if (CustomMessageBox.ShowTopMostCustomMessageBox(this.ParentForm, alertInfo, "", MessageBoxButtons.YesNo,
                                                   MessageBoxIconType.Question) == DialogResult.No)
            {
                return;
            }

            string path = textBox_ProgramPath.Text;
            string tempInfo = "";

            if (path == "")
            {
                if (!CustomTransform.GetLanguageString("PleaseSelectProgramPath", Frm_LoadProgram.LangHashTable, out tempInfo))
                {
                    tempInfo = "请选择程序文件路径!";
                }
                CustomMessageBox.ShowTopMostCustomMessageBox(this.ParentForm, tempInfo, "", MessageBoxButtons.OK, MessageBoxIconType.Information);
                return;
            }

            if (ParseFileInfo() == false)
            {
                if (!CustomTransform.GetLanguageString("ProgramListParseFailed", Frm_LoadProgram.LangHashTable, out tempInfo))
                {
                    tempInfo = "程序清单文件解析失败!";
                }
                CustomMessageBox.ShowTopMostCustomMessageBox(this.ParentForm, tempInfo, "", MessageBoxButtons.OK, MessageBoxIconType.Warning);
                return;
            }

            // The program file is looked up inside the chosen folder, using the name from the
            // list.
            string filename = path + @"\" + _funcCardFileName;
            if (filename == "" || File.Exists(filename) == false)
            {
                if (!CustomTransform.GetLanguageString("CanNotFindProgramFile", Frm_LoadProgram.LangHashTable, out tempInfo))
                {
                    tempInfo = "找不到待加载程序文件:";
                }
                tempInfo += filename;
                CustomMessageBox.ShowTopMostCustomMessageBox(this.ParentForm, tempInfo, "", MessageBoxButtons.OK, MessageBoxIconType.Warning);
                return;
            }

            if (CreateTempDirectory() == false)
            {
                if (!CustomTransform.GetLanguageString("CanNotCreateTempDir", Frm_LoadProgram.LangHashTable, out tempInfo))
                {
                    tempInfo = "无法创建临时目录:";
                }
                tempInfo += _tempDirPath;
                CustomMessageBox.ShowTopMostCustomMessageBox(this.ParentForm, tempInfo, "", MessageBoxButtons.OK, MessageBoxIconType.Warning);
                return;
            }

            // Decryption writes a plain copy to the temporary path; both the return value and the
            // file's existence are checked before sending.
            _distributeTempFilePath = _tempDirPath + _tempFileName;
            if (DataFileKeyCodec.DecryptFile(filename, _distributeTempFilePath) == false)
            {
                if (!CustomTransform.GetLanguageString("FileParseFailed", Frm_LoadProgram.LangHashTable, out tempInfo))
                {
                    tempInfo = "文件解析出错!";
                }
                tempInfo += filename;
                CustomMessageBox.ShowTopMostCustomMessageBox(this.ParentForm, tempInfo, "", MessageBoxButtons.OK, MessageBoxIconType.Warning);
                return;
            }

            if (File.Exists(_distributeTempFilePath) == false)
            {
                if (!CustomTransform.GetLanguageString("FileParseFailed", Frm_LoadProgram.LangHashTable, out tempInfo))
                {
                    tempInfo = "文件解析出错!";
                }
                CustomMessageBox.ShowTopMostCustomMessageBox(this.ParentForm, tempInfo, "", MessageBoxButtons.OK, MessageBoxIconType.Warning);
                return;
            }

            // A false result from DetectServerIsInvalid is treated as no connection.
            if (false == SaticFunction.DetectServerIsInvalid(_serverProxy))
            {
                if (!CustomTransform.GetLanguageString("CanNotConnectDevice", Frm_LoadProgram.LangHashTable, out tempInfo))
                {
                    tempInfo = "未连接到硬件设备!";
                }
                CustomMessageBox.ShowTopMostCustomMessageBox(this.ParentForm, tempInfo, "", MessageBoxButtons.OK, MessageBoxIconType.Warning);
                return;
            }

            // The busy flag is set before sending so that a second click returns at once; it is
            // cleared again if the proxy rejects the file.
            _bRefreshing = true;
            if (false == WriteFPGAProgram())
            {
                if (!CustomTransform.GetLanguageString("SendProgramFailed", Frm_LoadProgram.LangHashTable, out tempInfo))
                {
                    tempInfo = "程序文件发送失败!";
                }
                CustomMessageBox.ShowTopMostCustomMessageBox(this.ParentForm, tempInfo, "", MessageBoxButtons.OK, MessageBoxIconType.Warning);
                _bRefreshing = false;
                return;
            }
            VisibleProgressBar(true);
        }

        /// <summary>
        /// Reads the golden version under the Refresh flow, so the reply is only logged and shown,
        /// and the retry counter is reset.
        /// </summary>
        private void button_RefreshGoldenVer_Click(object sender, EventArgs e)
        {
            _readVersionType = ReadVersionReson.Refresh;
            ReadDistributeGlodenFPGAVer();
        }

        /// <summary>
        /// Saves the loaded program to the golden area once four checks pass: confirmation, a
        /// non-empty path, a parsable list (which also supplies _distributeModle) and a connected
        /// server. The flow switches to StoreToGloden only after every check has passed, just
        /// before the store request.
        /// </summary>
        private void crystalButton_SaveToGolden_Click(object sender, EventArgs e)
        {
            string isSaveToGlodenStr = "";
            if (!CustomTransform.GetLanguageString("IsSaveToGloden", Frm_LoadProgram.LangHashTable, out isSaveToGlodenStr))
            {
                isSaveToGlodenStr = "确认需要将程序保存到Gloden区吗?";
            }
            if (CustomMessageBox.ShowTopMostCustomMessageBox(this.ParentForm, isSaveToGlodenStr, "", MessageBoxButtons.YesNo,
                          MessageBoxIconType.Question) == DialogResult.No)
            {
                return;
            }

            string programPath = textBox_ProgramPath.Text;
            string tempInfo = "";

            if (programPath == "")
            {
                if (!CustomTransform.GetLanguageString("ProgramDirEmpty", Frm_LoadProgram.LangHashTable, out isSaveToGlodenStr))
                {
                    isSaveToGlodenStr = "程序路径为空, 请选择程序路径！";
                }
                CustomMessageBox.ShowTopMostCustomMessageBox(this.ParentForm, isSaveToGlodenStr, "", MessageBoxButtons.OK, MessageBoxIconType.Warning);
                return;
            }

            if (ParseFileInfo() == false)
            {
                if (!CustomTransform.GetLanguageString("ProgramListParseFailed", Frm_LoadProgram.LangHashTable, out tempInfo))
                {
                    tempInfo = "程序清单文件解析失败!";
                }
                CustomMessageBox.ShowTopMostCustomMessageBox(this.ParentForm, tempInfo, "", MessageBoxButtons.OK, MessageBoxIconType.Warning);
                return;
            }

            if (false == SaticFunction.DetectServerIsInvalid(_serverProxy))
            {
                if (!CustomTransform.GetLanguageString("CanNotConnectDevice", Frm_LoadProgram.LangHashTable, out tempInfo))
                {
                    tempInfo = "未连接到硬件设备!";
                }
                CustomMessageBox.ShowTopMostCustomMessageBox(this.ParentForm, tempInfo, "", MessageBoxButtons.OK, MessageBoxIconType.Warning);
                return;
            }
            _readVersionType = ReadVersionReson.StoreToGloden;
            WriteSaveFPGAToBoot();
        }

        private void radioButton_SelectedCommPort_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void radioButton_AllCommPort_CheckedChanged(object sender, EventArgs e)
        {
        }

        #endregion

        private void UC_LoadProgram_VisibleChanged(object sender, EventArgs e)
        {
           
        }

        /// <summary>
        /// Makes the selected port current and loads its configuration, or an empty list when the
        /// dictionary has none for it.
        /// </summary>
        private void comboBox_ComPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            _comPortName = (string)comboBox_ComPort.Items[comboBox_ComPort.SelectedIndex];

            //获取操作串口所连接分线器的相关配置信息
            if (null != _senderModulationDict)
            {
                if (_senderModulationDict.ContainsKey(_comPortName))
                {
                    _senderModulationInfoList = _senderModulationDict[_comPortName];
                }
                else
                {
                    _senderModulationInfoList = new List<SenderModulationInfo>();
                }
            }
        }

        /// <summary>
        /// Keeps the two radio buttons opposite and disables the position spinners in sweep mode.
        /// Setting the other button raises its handler once, and the chain stops there because
        /// CheckedChanged fires only on a real change.
        /// </summary>
        private void radioButton_RefreshAll_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton_RefreshAll.Checked)
            {
                numericUpDown_SenderBo.Enabled = false;
                numericUpDown_Port.Enabled = false;
                numericUpDown_DistributeBo.Enabled = false;
            }
            radioButton_RefreshSingle.Checked = !(radioButton_RefreshAll.Checked);
        }

        /// <summary>
        /// Mirror of the sweep handler: single mode enables the spinners.
        /// </summary>
        private void radioButton_RefreshSingle_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton_RefreshSingle.Checked)
            {
                numericUpDown_SenderBo.Enabled = true;
                numericUpDown_Port.Enabled = true;
                numericUpDown_DistributeBo.Enabled = true;
            }
            radioButton_RefreshAll.Checked = !(radioButton_RefreshSingle.Checked);
        }

        /// <summary>
        /// 功能：功能卡程序支持语言、语言切换
        /// 步骤：1、修改界面
        /// </summary>
        /// <param name="langFileName">语言文件名</param>
        /// <param name="proxyLangName">操作代理语言名</param>
        /// <returns></returns>
        public bool UpdateLanguage(string langFileName, string proxyLangName)
        {
            //1、修改界面
            //使用默认语言
            MultiLanguageUtils.UpdateLanguage(langFileName, this);
            return true;
        }

        #region 进度条
        /// <summary>
        /// 显示进度条
        /// </summary>
        /// <param name="visible"></param>
        private void VisibleProgressBar(bool visible)
        {
            // Shows or hides the progress bar and starts or stops its animation timer together; an
            // exception from either control is logged instead of thrown.
            try
            {
                this.progressBar_down.Visible = visible;
                this.timer_UpData.Enabled = visible;
            }
            catch (Exception ex)
            {
                SystemLogCtrl.Error("VisibleProgressBar异常：" + ex.Message);
            }
        }

        /// <summary>
        /// Steps the bar by 25 from 0 up to 100 and then back to 0, so the values run 0, 25, 50,
        /// 75, 100, 0 as a repeating busy animation.
        /// </summary>
        private void timer_UpData_Tick(object sender, EventArgs e)
        {
            if (progressBar_down.Value < 100)
            {
                progressBar_down.Value += 25;
            }
            else
            {
                progressBar_down.Value = 0;
            }
        }
        #endregion

        #region 组件设计器生成的代码

        /// <summary>
        /// Disposes the designer's component container, which owns the animation timer, before the
        /// base class cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the golden group starts hidden, and sweep mode starts checked with the
        /// position spinners disabled. The spinners allow senders 1 to 10, ports 1 to 8 and
        /// distributors 1 to 2. The path box is read-only, so paths come from the folder dialog or
        /// ProgramPath.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.button_RefreshGoldenVer = new Nova.Control.CrystalButton();
            this.label_Name = new System.Windows.Forms.Label();
            this.groupBox_SelectProgram = new System.Windows.Forms.GroupBox();
            this.textBox_ProgramPath = new System.Windows.Forms.TextBox();
            this.label_DataName = new System.Windows.Forms.Label();
            this.crystalButton_SelectProgram = new Nova.Control.CrystalButton();
            this.label_VersionNo = new System.Windows.Forms.Label();
            this.label_ProgramPath = new System.Windows.Forms.Label();
            this.label_Version = new System.Windows.Forms.Label();
            this.crystalButton_SaveToGolden = new Nova.Control.CrystalButton();
            this.label_GlodenVer = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox_FuncCardInfo = new System.Windows.Forms.GroupBox();
            this.radioButton_RefreshSingle = new System.Windows.Forms.RadioButton();
            this.panel3 = new System.Windows.Forms.Panel();
            this.TreeView_DistributeFPGAVer = new Nova.Control.DoubleBufferControl.DoubleBufferTreeView();
            this.radioButton_RefreshAll = new System.Windows.Forms.RadioButton();
            this.numericUpDown_DistributeBo = new System.Windows.Forms.NumericUpDown();
            this.numericUpDown_Port = new System.Windows.Forms.NumericUpDown();
            this.label_Distribute = new System.Windows.Forms.Label();
            this.label_SendBo = new System.Windows.Forms.Label();
            this.numericUpDown_SenderBo = new System.Windows.Forms.NumericUpDown();
            this.label_Port = new System.Windows.Forms.Label();
            this.button_Refresh = new Nova.Control.CrystalButton();
            this.panel_LoadPragram = new System.Windows.Forms.Panel();
            this.crystalButton_Update = new Nova.Control.CrystalButton();
            this.groupBox_Golden = new System.Windows.Forms.GroupBox();
            this.label_GoldenVer = new System.Windows.Forms.Label();
            this.label_Golden = new System.Windows.Forms.Label();
            this.InfoDisplay_Info = new UC_OperInfoDisplay();
            this.panel2 = new System.Windows.Forms.Panel();
            this.groupBox_DivceSelect = new System.Windows.Forms.GroupBox();
            this.label_CurPort = new System.Windows.Forms.Label();
            this.comboBox_ComPort = new Nova.Control.ComboBoxWithTooltip();
            this.panel4 = new System.Windows.Forms.Panel();
            this.progressBar_down = new System.Windows.Forms.ProgressBar();
            this.folderBrowserDialog_ProgramPath = new System.Windows.Forms.FolderBrowserDialog();
            this.timer_UpData = new System.Windows.Forms.Timer(this.components);
            this.groupBox_SelectProgram.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox_FuncCardInfo.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_DistributeBo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Port)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_SenderBo)).BeginInit();
            this.panel_LoadPragram.SuspendLayout();
            this.groupBox_Golden.SuspendLayout();
            this.panel2.SuspendLayout();
            this.groupBox_DivceSelect.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();

            this.button_RefreshGoldenVer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_RefreshGoldenVer.AutoEllipsis = true;
            this.button_RefreshGoldenVer.BackColor = System.Drawing.Color.DodgerBlue;
            this.button_RefreshGoldenVer.BottonActivatedColor = System.Drawing.Color.LimeGreen;
            this.button_RefreshGoldenVer.ButtonBusyBorderColor = System.Drawing.Color.DimGray;
            this.button_RefreshGoldenVer.ButtonClickColor = System.Drawing.Color.Green;
            this.button_RefreshGoldenVer.ButtonCornorRadius = 3;
            this.button_RefreshGoldenVer.ButtonFreeBorderColor = System.Drawing.Color.DimGray;
            this.button_RefreshGoldenVer.ButtonSelectedColor = System.Drawing.Color.DodgerBlue;
            this.button_RefreshGoldenVer.ForeColor = System.Drawing.Color.Black;
            this.button_RefreshGoldenVer.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button_RefreshGoldenVer.IsButtonFoucs = false;
            this.button_RefreshGoldenVer.Location = new System.Drawing.Point(533, 17);
            this.button_RefreshGoldenVer.Name = "button_RefreshGoldenVer";
            this.button_RefreshGoldenVer.Size = new System.Drawing.Size(60, 30);
            this.button_RefreshGoldenVer.TabIndex = 28;
            this.button_RefreshGoldenVer.Text = "刷新";
            this.button_RefreshGoldenVer.Transparency = 50;
            this.button_RefreshGoldenVer.UseVisualStyleBackColor = false;
            this.button_RefreshGoldenVer.Click += new System.EventHandler(this.button_RefreshGoldenVer_Click);

            this.label_Name.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.label_Name.Location = new System.Drawing.Point(174, 24);
            this.label_Name.Name = "label_Name";
            this.label_Name.Size = new System.Drawing.Size(419, 12);
            this.label_Name.TabIndex = 74;
            this.label_Name.Text = "        ";

            this.groupBox_SelectProgram.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox_SelectProgram.BackColor = System.Drawing.Color.AliceBlue;
            this.groupBox_SelectProgram.Controls.Add(this.textBox_ProgramPath);
            this.groupBox_SelectProgram.Controls.Add(this.label_DataName);
            this.groupBox_SelectProgram.Controls.Add(this.label_Name);
            this.groupBox_SelectProgram.Controls.Add(this.crystalButton_SelectProgram);
            this.groupBox_SelectProgram.Controls.Add(this.label_VersionNo);
            this.groupBox_SelectProgram.Controls.Add(this.label_ProgramPath);
            this.groupBox_SelectProgram.Controls.Add(this.label_Version);
            this.groupBox_SelectProgram.ForeColor = System.Drawing.Color.Black;
            this.groupBox_SelectProgram.Location = new System.Drawing.Point(2, 3);
            this.groupBox_SelectProgram.Name = "groupBox_SelectProgram";
            this.groupBox_SelectProgram.Size = new System.Drawing.Size(600, 115);
            this.groupBox_SelectProgram.TabIndex = 75;
            this.groupBox_SelectProgram.TabStop = false;
            this.groupBox_SelectProgram.Text = "选择程序";

            this.textBox_ProgramPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_ProgramPath.BackColor = System.Drawing.Color.AliceBlue;
            this.textBox_ProgramPath.Location = new System.Drawing.Point(97, 82);
            this.textBox_ProgramPath.Name = "textBox_ProgramPath";
            this.textBox_ProgramPath.ReadOnly = true;
            this.textBox_ProgramPath.Size = new System.Drawing.Size(414, 21);
            this.textBox_ProgramPath.TabIndex = 61;

            this.label_DataName.AutoEllipsis = true;
            this.label_DataName.Location = new System.Drawing.Point(6, 16);
            this.label_DataName.Name = "label_DataName";
            this.label_DataName.Size = new System.Drawing.Size(152, 30);
            this.label_DataName.TabIndex = 73;
            this.label_DataName.Text = "程序名称:";
            this.label_DataName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.crystalButton_SelectProgram.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.crystalButton_SelectProgram.AutoEllipsis = true;
            this.crystalButton_SelectProgram.BackColor = System.Drawing.Color.DodgerBlue;
            this.crystalButton_SelectProgram.BottonActivatedColor = System.Drawing.Color.LimeGreen;
            this.crystalButton_SelectProgram.ButtonBusyBorderColor = System.Drawing.Color.DimGray;
            this.crystalButton_SelectProgram.ButtonClickColor = System.Drawing.Color.Green;
            this.crystalButton_SelectProgram.ButtonCornorRadius = 3;
            this.crystalButton_SelectProgram.ButtonFreeBorderColor = System.Drawing.Color.DimGray;
            this.crystalButton_SelectProgram.ButtonSelectedColor = System.Drawing.Color.DodgerBlue;
            this.crystalButton_SelectProgram.ForeColor = System.Drawing.Color.Black;
            this.crystalButton_SelectProgram.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.crystalButton_SelectProgram.IsButtonFoucs = false;
            this.crystalButton_SelectProgram.Location = new System.Drawing.Point(518, 78);
            this.crystalButton_SelectProgram.Name = "crystalButton_SelectProgram";
            this.crystalButton_SelectProgram.Size = new System.Drawing.Size(75, 30);
            this.crystalButton_SelectProgram.TabIndex = 62;
            this.crystalButton_SelectProgram.Text = "浏览";
            this.crystalButton_SelectProgram.Transparency = 50;
            this.crystalButton_SelectProgram.UseVisualStyleBackColor = false;
            this.crystalButton_SelectProgram.Click += new System.EventHandler(this.crystalButton_SelectProgram_Click);

            this.label_VersionNo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.label_VersionNo.Location = new System.Drawing.Point(174, 53);
            this.label_VersionNo.Name = "label_VersionNo";
            this.label_VersionNo.Size = new System.Drawing.Size(419, 12);
            this.label_VersionNo.TabIndex = 72;
            this.label_VersionNo.Text = "           ";

            this.label_ProgramPath.AutoEllipsis = true;
            this.label_ProgramPath.BackColor = System.Drawing.Color.Transparent;
            this.label_ProgramPath.Location = new System.Drawing.Point(6, 87);
            this.label_ProgramPath.Name = "label_ProgramPath";
            this.label_ProgramPath.Size = new System.Drawing.Size(85, 12);
            this.label_ProgramPath.TabIndex = 60;
            this.label_ProgramPath.Text = "程序路径:";

            this.label_Version.AutoEllipsis = true;
            this.label_Version.Location = new System.Drawing.Point(6, 45);
            this.label_Version.Name = "label_Version";
            this.label_Version.Size = new System.Drawing.Size(152, 34);
            this.label_Version.TabIndex = 71;
            this.label_Version.Text = "程序版本:";
            this.label_Version.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.crystalButton_SaveToGolden.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.crystalButton_SaveToGolden.AutoEllipsis = true;
            this.crystalButton_SaveToGolden.BackColor = System.Drawing.Color.DodgerBlue;
            this.crystalButton_SaveToGolden.BottonActivatedColor = System.Drawing.Color.LimeGreen;
            this.crystalButton_SaveToGolden.ButtonBusyBorderColor = System.Drawing.Color.DimGray;
            this.crystalButton_SaveToGolden.ButtonClickColor = System.Drawing.Color.Green;
            this.crystalButton_SaveToGolden.ButtonCornorRadius = 3;
            this.crystalButton_SaveToGolden.ButtonFreeBorderColor = System.Drawing.Color.DimGray;
            this.crystalButton_SaveToGolden.ButtonSelectedColor = System.Drawing.Color.DodgerBlue;
            this.crystalButton_SaveToGolden.ForeColor = System.Drawing.Color.Black;
            this.crystalButton_SaveToGolden.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.crystalButton_SaveToGolden.IsButtonFoucs = false;
            this.crystalButton_SaveToGolden.Location = new System.Drawing.Point(413, 17);
            this.crystalButton_SaveToGolden.Name = "crystalButton_SaveToGolden";
            this.crystalButton_SaveToGolden.Size = new System.Drawing.Size(103, 30);
            this.crystalButton_SaveToGolden.TabIndex = 71;
            this.crystalButton_SaveToGolden.Text = "保存到Golden区";
            this.crystalButton_SaveToGolden.Transparency = 50;
            this.crystalButton_SaveToGolden.UseVisualStyleBackColor = false;
            this.crystalButton_SaveToGolden.Click += new System.EventHandler(this.crystalButton_SaveToGolden_Click);

            this.label_GlodenVer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.label_GlodenVer.AutoEllipsis = true;
            this.label_GlodenVer.BackColor = System.Drawing.Color.Transparent;
            this.label_GlodenVer.Location = new System.Drawing.Point(174, 26);
            this.label_GlodenVer.Name = "label_GlodenVer";
            this.label_GlodenVer.Size = new System.Drawing.Size(195, 12);
            this.label_GlodenVer.TabIndex = 55;
            this.label_GlodenVer.Text = "111111111111111111111";

            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.AliceBlue;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel_LoadPragram, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.InfoDisplay_Info, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel4, 0, 4);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(612, 667);
            this.tableLayoutPanel1.TabIndex = 59;

            this.panel1.Controls.Add(this.groupBox_FuncCardInfo);
            this.panel1.Controls.Add(this.button_Refresh);
            this.panel1.Location = new System.Drawing.Point(3, 77);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(605, 252);
            this.panel1.TabIndex = 69;

            this.groupBox_FuncCardInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox_FuncCardInfo.BackColor = System.Drawing.Color.AliceBlue;
            this.groupBox_FuncCardInfo.Controls.Add(this.radioButton_RefreshSingle);
            this.groupBox_FuncCardInfo.Controls.Add(this.panel3);
            this.groupBox_FuncCardInfo.Controls.Add(this.radioButton_RefreshAll);
            this.groupBox_FuncCardInfo.Controls.Add(this.numericUpDown_DistributeBo);
            this.groupBox_FuncCardInfo.Controls.Add(this.numericUpDown_Port);
            this.groupBox_FuncCardInfo.Controls.Add(this.label_Distribute);
            this.groupBox_FuncCardInfo.Controls.Add(this.label_SendBo);
            this.groupBox_FuncCardInfo.Controls.Add(this.numericUpDown_SenderBo);
            this.groupBox_FuncCardInfo.Controls.Add(this.label_Port);
            this.groupBox_FuncCardInfo.ForeColor = System.Drawing.Color.Black;
            this.groupBox_FuncCardInfo.Location = new System.Drawing.Point(3, 7);
            this.groupBox_FuncCardInfo.Name = "groupBox_FuncCardInfo";
            this.groupBox_FuncCardInfo.Size = new System.Drawing.Size(598, 203);
            this.groupBox_FuncCardInfo.TabIndex = 0;
            this.groupBox_FuncCardInfo.TabStop = false;
            this.groupBox_FuncCardInfo.Text = "分线器信息";

            this.radioButton_RefreshSingle.AutoEllipsis = true;
            this.radioButton_RefreshSingle.Location = new System.Drawing.Point(115, 20);
            this.radioButton_RefreshSingle.Name = "radioButton_RefreshSingle";
            this.radioButton_RefreshSingle.Size = new System.Drawing.Size(71, 20);
            this.radioButton_RefreshSingle.TabIndex = 59;
            this.radioButton_RefreshSingle.Text = "指定位置";
            this.radioButton_RefreshSingle.UseVisualStyleBackColor = true;
            this.radioButton_RefreshSingle.CheckedChanged += new System.EventHandler(this.radioButton_RefreshSingle_CheckedChanged);

            this.panel3.Controls.Add(this.TreeView_DistributeFPGAVer);
            this.panel3.Location = new System.Drawing.Point(0, 52);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(591, 145);
            this.panel3.TabIndex = 46;

            this.TreeView_DistributeFPGAVer.BackColor = System.Drawing.Color.AliceBlue;
            this.TreeView_DistributeFPGAVer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TreeView_DistributeFPGAVer.ItemHeight = 25;
            this.TreeView_DistributeFPGAVer.LineColor = System.Drawing.Color.DodgerBlue;
            this.TreeView_DistributeFPGAVer.Location = new System.Drawing.Point(0, 0);
            this.TreeView_DistributeFPGAVer.Name = "TreeView_DistributeFPGAVer";
            this.TreeView_DistributeFPGAVer.Size = new System.Drawing.Size(591, 145);
            this.TreeView_DistributeFPGAVer.TabIndex = 46;

            this.radioButton_RefreshAll.AutoEllipsis = true;
            this.radioButton_RefreshAll.Checked = true;
            this.radioButton_RefreshAll.Location = new System.Drawing.Point(11, 20);
            this.radioButton_RefreshAll.Name = "radioButton_RefreshAll";
            this.radioButton_RefreshAll.Size = new System.Drawing.Size(71, 20);
            this.radioButton_RefreshAll.TabIndex = 58;
            this.radioButton_RefreshAll.TabStop = true;
            this.radioButton_RefreshAll.Text = "刷新所有";
            this.radioButton_RefreshAll.UseVisualStyleBackColor = true;
            this.radioButton_RefreshAll.CheckedChanged += new System.EventHandler(this.radioButton_RefreshAll_CheckedChanged);

            this.numericUpDown_DistributeBo.Enabled = false;
            this.numericUpDown_DistributeBo.Location = new System.Drawing.Point(545, 21);
            this.numericUpDown_DistributeBo.Maximum = new decimal(new int[] { 2, 0, 0, 0 });
            this.numericUpDown_DistributeBo.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDown_DistributeBo.Name = "numericUpDown_DistributeBo";
            this.numericUpDown_DistributeBo.Size = new System.Drawing.Size(49, 21);
            this.numericUpDown_DistributeBo.TabIndex = 54;
            this.numericUpDown_DistributeBo.Value = new decimal(new int[] { 1, 0, 0, 0 });

            this.numericUpDown_Port.Enabled = false;
            this.numericUpDown_Port.Location = new System.Drawing.Point(414, 21);
            this.numericUpDown_Port.Maximum = new decimal(new int[] { 8, 0, 0, 0 });
            this.numericUpDown_Port.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDown_Port.Name = "numericUpDown_Port";
            this.numericUpDown_Port.Size = new System.Drawing.Size(49, 21);
            this.numericUpDown_Port.TabIndex = 53;
            this.numericUpDown_Port.Value = new decimal(new int[] { 1, 0, 0, 0 });

            this.label_Distribute.AutoEllipsis = true;
            this.label_Distribute.Location = new System.Drawing.Point(492, 25);
            this.label_Distribute.Name = "label_Distribute";
            this.label_Distribute.Size = new System.Drawing.Size(47, 20);
            this.label_Distribute.TabIndex = 57;
            this.label_Distribute.Text = "分线器:";

            this.label_SendBo.AutoEllipsis = true;
            this.label_SendBo.Location = new System.Drawing.Point(240, 25);
            this.label_SendBo.Name = "label_SendBo";
            this.label_SendBo.Size = new System.Drawing.Size(47, 20);
            this.label_SendBo.TabIndex = 55;
            this.label_SendBo.Text = "发送卡:";

            this.numericUpDown_SenderBo.Enabled = false;
            this.numericUpDown_SenderBo.Location = new System.Drawing.Point(293, 21);
            this.numericUpDown_SenderBo.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numericUpDown_SenderBo.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDown_SenderBo.Name = "numericUpDown_SenderBo";
            this.numericUpDown_SenderBo.Size = new System.Drawing.Size(49, 21);
            this.numericUpDown_SenderBo.TabIndex = 52;
            this.numericUpDown_SenderBo.Value = new decimal(new int[] { 1, 0, 0, 0 });

            this.label_Port.AutoEllipsis = true;
            this.label_Port.Location = new System.Drawing.Point(373, 25);
            this.label_Port.Name = "label_Port";
            this.label_Port.Size = new System.Drawing.Size(35, 20);
            this.label_Port.TabIndex = 56;
            this.label_Port.Text = "网口:";

            this.button_Refresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Refresh.AutoEllipsis = true;
            this.button_Refresh.BackColor = System.Drawing.Color.DodgerBlue;
            this.button_Refresh.BottonActivatedColor = System.Drawing.Color.LimeGreen;
            this.button_Refresh.ButtonBusyBorderColor = System.Drawing.Color.DimGray;
            this.button_Refresh.ButtonClickColor = System.Drawing.Color.Green;
            this.button_Refresh.ButtonCornorRadius = 3;
            this.button_Refresh.ButtonFreeBorderColor = System.Drawing.Color.DimGray;
            this.button_Refresh.ButtonSelectedColor = System.Drawing.Color.DodgerBlue;
            this.button_Refresh.ForeColor = System.Drawing.Color.Black;
            this.button_Refresh.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button_Refresh.IsButtonFoucs = false;
            this.button_Refresh.Location = new System.Drawing.Point(535, 216);
            this.button_Refresh.Name = "button_Refresh";
            this.button_Refresh.Size = new System.Drawing.Size(60, 30);
            this.button_Refresh.TabIndex = 45;
            this.button_Refresh.Text = "刷新";
            this.button_Refresh.Transparency = 50;
            this.button_Refresh.UseVisualStyleBackColor = false;
            this.button_Refresh.Click += new System.EventHandler(this.button_Refresh_Click);

            this.panel_LoadPragram.BackColor = System.Drawing.Color.AliceBlue;
            this.panel_LoadPragram.Controls.Add(this.crystalButton_Update);
            this.panel_LoadPragram.Controls.Add(this.groupBox_Golden);
            this.panel_LoadPragram.Controls.Add(this.groupBox_SelectProgram);
            this.panel_LoadPragram.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_LoadPragram.Location = new System.Drawing.Point(3, 335);
            this.panel_LoadPragram.Name = "panel_LoadPragram";
            this.panel_LoadPragram.Size = new System.Drawing.Size(606, 227);
            this.panel_LoadPragram.TabIndex = 1;

            this.crystalButton_Update.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.crystalButton_Update.AutoEllipsis = true;
            this.crystalButton_Update.BackColor = System.Drawing.Color.DodgerBlue;
            this.crystalButton_Update.BottonActivatedColor = System.Drawing.Color.LimeGreen;
            this.crystalButton_Update.ButtonBusyBorderColor = System.Drawing.Color.DimGray;
            this.crystalButton_Update.ButtonClickColor = System.Drawing.Color.Green;
            this.crystalButton_Update.ButtonCornorRadius = 3;
            this.crystalButton_Update.ButtonFreeBorderColor = System.Drawing.Color.DimGray;
            this.crystalButton_Update.ButtonSelectedColor = System.Drawing.Color.DodgerBlue;
            this.crystalButton_Update.ForeColor = System.Drawing.Color.Black;
            this.crystalButton_Update.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.crystalButton_Update.IsButtonFoucs = false;
            this.crystalButton_Update.Location = new System.Drawing.Point(539, 123);
            this.crystalButton_Update.Name = "crystalButton_Update";
            this.crystalButton_Update.Size = new System.Drawing.Size(60, 30);
            this.crystalButton_Update.TabIndex = 59;
            this.crystalButton_Update.Text = "更改";
            this.crystalButton_Update.Transparency = 50;
            this.crystalButton_Update.UseVisualStyleBackColor = false;
            this.crystalButton_Update.Click += new System.EventHandler(this.crystalButton_Update_Click);

            this.groupBox_Golden.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox_Golden.BackColor = System.Drawing.Color.Transparent;
            this.groupBox_Golden.Controls.Add(this.button_RefreshGoldenVer);
            this.groupBox_Golden.Controls.Add(this.crystalButton_SaveToGolden);
            this.groupBox_Golden.Controls.Add(this.label_GlodenVer);
            this.groupBox_Golden.Controls.Add(this.label_GoldenVer);
            this.groupBox_Golden.Controls.Add(this.label_Golden);
            this.groupBox_Golden.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox_Golden.Location = new System.Drawing.Point(5, 159);
            this.groupBox_Golden.Name = "groupBox_Golden";
            this.groupBox_Golden.Size = new System.Drawing.Size(600, 57);
            this.groupBox_Golden.TabIndex = 68;
            this.groupBox_Golden.TabStop = false;
            this.groupBox_Golden.Text = "Gloden区操作";
            this.groupBox_Golden.Visible = false;

            this.label_GoldenVer.AutoSize = true;
            this.label_GoldenVer.Location = new System.Drawing.Point(111, 26);
            this.label_GoldenVer.Name = "label_GoldenVer";
            this.label_GoldenVer.Size = new System.Drawing.Size(0, 12);
            this.label_GoldenVer.TabIndex = 27;

            this.label_Golden.AutoEllipsis = true;
            this.label_Golden.Location = new System.Drawing.Point(3, 17);
            this.label_Golden.Name = "label_Golden";
            this.label_Golden.Size = new System.Drawing.Size(156, 31);
            this.label_Golden.TabIndex = 26;
            this.label_Golden.Text = "Golden程序版本:";
            this.label_Golden.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.InfoDisplay_Info.BackColor = System.Drawing.Color.AliceBlue;
            this.InfoDisplay_Info.Location = new System.Drawing.Point(3, 568);
            this.InfoDisplay_Info.Name = "InfoDisplay_Info";
            this.InfoDisplay_Info.Size = new System.Drawing.Size(606, 66);
            this.InfoDisplay_Info.TabIndex = 76;

            this.panel2.Controls.Add(this.groupBox_DivceSelect);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(3, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(606, 68);
            this.panel2.TabIndex = 77;

            this.groupBox_DivceSelect.Controls.Add(this.label_CurPort);
            this.groupBox_DivceSelect.Controls.Add(this.comboBox_ComPort);
            this.groupBox_DivceSelect.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox_DivceSelect.Location = new System.Drawing.Point(3, 3);
            this.groupBox_DivceSelect.Name = "groupBox_DivceSelect";
            this.groupBox_DivceSelect.Size = new System.Drawing.Size(591, 58);
            this.groupBox_DivceSelect.TabIndex = 27;
            this.groupBox_DivceSelect.TabStop = false;
            this.groupBox_DivceSelect.Text = "选择操作串口";

            this.label_CurPort.AutoEllipsis = true;
            this.label_CurPort.Location = new System.Drawing.Point(9, 17);
            this.label_CurPort.Name = "label_CurPort";
            this.label_CurPort.Size = new System.Drawing.Size(135, 32);
            this.label_CurPort.TabIndex = 1;
            this.label_CurPort.Text = "串口名称：";
            this.label_CurPort.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.comboBox_ComPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_ComPort.FormattingEnabled = true;
            this.comboBox_ComPort.Location = new System.Drawing.Point(150, 24);
            this.comboBox_ComPort.Name = "comboBox_ComPort";
            this.comboBox_ComPort.Size = new System.Drawing.Size(192, 20);
            this.comboBox_ComPort.TabIndex = 0;
            this.comboBox_ComPort.SelectedIndexChanged += new System.EventHandler(this.comboBox_ComPort_SelectedIndexChanged);

            this.panel4.Controls.Add(this.progressBar_down);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(3, 640);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(606, 24);
            this.panel4.TabIndex = 78;

            this.progressBar_down.Location = new System.Drawing.Point(442, 3);
            this.progressBar_down.Name = "progressBar_down";
            this.progressBar_down.Size = new System.Drawing.Size(153, 15);
            this.progressBar_down.TabIndex = 75;

            this.folderBrowserDialog_ProgramPath.ShowNewFolderButton = false;

            this.timer_UpData.Tick += new System.EventHandler(this.timer_UpData_Tick);

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "UC_LoadProgram";
            this.Size = new System.Drawing.Size(612, 667);
            this.Load += new System.EventHandler(this.UC_LoadProgram_Load);
            this.groupBox_SelectProgram.ResumeLayout(false);
            this.groupBox_SelectProgram.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.groupBox_FuncCardInfo.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_DistributeBo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Port)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_SenderBo)).EndInit();
            this.panel_LoadPragram.ResumeLayout(false);
            this.groupBox_Golden.ResumeLayout(false);
            this.groupBox_Golden.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.groupBox_DivceSelect.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
