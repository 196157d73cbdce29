/*
 * Drives NCP delivery to receiver cards over one port of a server proxy. It covers firmware
 * updates through HardwareUpdateProcessorStep, cabinet bin and mode file sends, parameter-adjust
 * register writes, and reading card FPGA/MCU versions to compare with a package or to collect card
 * IDs. Each send or update method starts its work on a pool thread or task, shows a modal progress
 * dialog over the host form, and waits on the shared AutoResetEvent lockerUpdate until a result
 * handler or task continuation closes the dialog and sets it. Update results come back through
 * HardwareUpdateResultCallBack, which marshals to the UI thread and dispatches by StepResultType
 * through a table built at construction. The per-card target travels through the
 * curScanBdPosListForNCP field, so it must be set before SelectDeviceAddrEvent runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using SyveTra.Message.Client;
using SyveTra.GigabitSystem.UI;
using SyveTra.GigabitSystem.Common;
using SyveTra.GigabitSystem.HardwareUpdate;
using SyveTra.GigabitSystem.PollingScannerRegister;
using SyveTra.GigabitSystem.Log;
using SyveTra.GigabitSystem.HWConfigAccessor;
using SyveTra.GigabitSystem.SystemConfig;
using Nova.Lct.Framework.Common;
using Nova.Windows.Forms;
using static SyveTra.Ncp.Manager.NcpFileModel;
using ScanBoardPosition = SyveTra.GigabitSystem.Common.ScanBoardPosition;
using DataPackage = SyveTra.GigabitSystem.HardwareUpdate.DataPackage;
using SelectIndexEventArgs = SyveTra.GigabitSystem.HardwareUpdate.SelectIndexEventArgs;
using HWFileInfo = SyveTra.GigabitSystem.UI.HWFileInfo;
using HardwareUpdateProcessorStep = SyveTra.GigabitSystem.HardwareUpdate.HardwareUpdateProcessorStep;
using HWUpdateProcessorParam = SyveTra.GigabitSystem.HardwareUpdate.HWUpdateProcessorParam;
using AddressMapping = Nova.Equipment.Protocol.TGProtocol.AddressMapping;

namespace SyveTra.Ncp.Manager
{
    /// <summary>
    /// One instance serves one port name, and its fields (dialog, last result, current position,
    /// stop flags, collected IDs) are shared by all its methods. Its operations must not overlap,
    /// because they all wait on the single lockerUpdate event.
    /// </summary>
    public class NcpSendHelper
    {
        #region 全局参数

        /********************************************************************************/

        private readonly ILCTServerBaseProxy _serverProxy;
        /// <summary>
        /// Port name sent with each request and reported as Comport in the begin and end update
        /// events.
        /// </summary>
        private readonly string _portName;

        /// <summary>
        /// The one progress dialog. ShowProcessForm replaces it, CloseProcessForm closes and
        /// disposes it, and ResetProcessFormText changes its text only while it is alive.
        /// </summary>
        private Form_ProcessingEx _processForm = null;

        /// <summary>
        /// Maps each update result type to its UI handler. InitFucRes fills it, and types with no
        /// entry are only logged by HardwareUpdateResultCallBack.
        /// </summary>
        private readonly Dictionary<StepResultType, HardwareUpdateCompeletCallBack> _updateSateFuncMapping =
            new Dictionary<StepResultType, HardwareUpdateCompeletCallBack>();

        /// <summary>
        /// Host form: the marshalling target for all UI work, the owner of message boxes and the
        /// sender of the update events. The two-argument constructor leaves it null, so set it
        /// before any progress or update method runs, since those read InvokeRequired on it.
        /// </summary>
        public Form _frmSendToHW { get; set; }

        /// <summary>
        /// Localized texts filled by InitUpdateSource from the language table, with built-in
        /// defaults. With the two-argument constructor they stay empty.
        /// </summary>
        private string _curruntprogress_str = "";
        private string _deviceindex_str = "";
        private string _alldevice_str = "";
        private string _senderindex_str = "";
        private string _portindex_str = "";
        private string _scannerindex_str = "";
        private string BeginSoftwareHandshake = "";
        private string BeginDeviceRestart = "";
        private string BeginDeviceSave = "";
        private string BeginDeviceReload = "";
        private string StartUpdate = "";
        private string ShowMatchingModuleIDState = "";
        private string SendingScannerParams = "";
        private string UpdateFailed = "";
        private string DifferentSenderModuleID = "";
        private string MatchingSenderModuleIDError = "";
        private string PortConfilError = "";
        private string CreateStepError = "";
        private string HaveNoneEquipment = "";
        private string ParseFilError = "";
        private string ReadRightLoadFile = "";
        private string ServerEixt = "";
        private string _strSupportNCP = "";

        /// <summary>
        /// Position index set by ProgramUpdate. A non-zero value prefixes progress texts as "[n]".
        /// </summary>
        private int _curIndex;

        /// <summary>
        /// Read only by SelectDeviceAddrEvent. Update, or ArgsAdjust together with
        /// ArgsAdjustNeedCheckFree, lets a broadcast target trigger the scanner config send.
        /// </summary>
        private readonly NcpFileModel.NcpOptType ncpOptType;
        /// <summary>
        /// Once set true it stays true for this instance, and only SelectDeviceAddrEvent reads it.
        /// </summary>
        private bool ArgsAdjustNeedCheckFree = false;

        /// <summary>
        /// Target card position read by SelectDeviceAddrEvent. The mode, solidify and args-adjust
        /// senders and the SendAllNCPBinFileToScanner loop set it first, because the update step
        /// asks for its target through that handler without passing a position.
        /// </summary>
        private ScanBoardPosition curScanBdPosListForNCP;

        #endregion

        /// <summary>
        /// Lightweight constructor with no host form, texts or result table. Update results would
        /// only be logged, so the UI flow needs the four-argument constructor or a later
        /// _frmSendToHW assignment.
        /// </summary>
        public NcpSendHelper(ILCTServerBaseProxy serverProxy, string portName)
        {
            this._serverProxy = serverProxy;
            _portName = portName;
        }

        /// <summary>
        /// Full constructor for the UI flow. It loads the localized texts first and then the result
        /// handler table.
        /// </summary>
        public NcpSendHelper(ILCTServerBaseProxy serverProxy, string portName, Form frmSendToHW, Hashtable hsLangTable)
        {
            this._serverProxy = serverProxy;
            _portName = portName;
            _frmSendToHW = frmSendToHW;
            InitUpdateSource(hsLangTable);
            // Dictionary.Add throws on a repeated key, so the table is filled only while it is
            // empty; for a new instance it always is.
            if (_updateSateFuncMapping.Count == 0)
            {
                InitFucRes();
            }
        }

        /// <summary>
        /// 解析程序
        /// </summary>
        /// <param name="curCabinetIfno"></param>
        /// <param name="fileInfoList"></param>
        /// <param name="binArray"></param>
        /// <returns></returns>
        public bool ParseFile(NCPFileModel_Cabinet curCabinetIfno, out List<HWFileInfo> fileInfoList, out byte[] binArray)
        {
            // Steps run in order and stop at the first failure: read the package's config XML,
            // list its files, then read the cabinet bin. Outputs produced before a failure stay
            // set, so fileInfoList can be filled while binArray is null; callers should go by the
            // return value.
            var dataPackage = new DataPackage();
            fileInfoList = null;
            binArray = null;
            // The config file path is derived from the firmware package path, not from the bin
            // path.
            string configFilePath = HardwareFileHandle.GetHardwareConfigFilePath(curCabinetIfno.firmwareFilePath);
            bool res = HardwareFileHandle.ParamDeSerializedXmlFromFile(configFilePath, ref dataPackage);
            if (!res)
            {
                return false;
            }
            res = CommonMethod.GetFileInfoListFromDataPack(dataPackage, out fileInfoList);
            if (!res)
            {
                return false;
            }
            binArray = CommonHelper.ReadBinFormFile(curCabinetIfno.cabinetBinFilePath);
            // An empty bin counts as a failure just like an unreadable one.
            if (binArray == null || binArray.Length == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same first two steps as ParseFile, without reading the cabinet bin.
        /// </summary>
        public bool ParseUpdateFile(NCPFileModel_Cabinet curCabinetIfno, out List<HWFileInfo> fileInfoList)
        {
            var dataPackage = new DataPackage();
            fileInfoList = null;
            string configFilePath = HardwareFileHandle.GetHardwareConfigFilePath(curCabinetIfno.firmwareFilePath);
            bool res = HardwareFileHandle.ParamDeSerializedXmlFromFile(configFilePath, ref dataPackage);
            if (!res)
            {
                return false;
            }
            res = CommonMethod.GetFileInfoListFromDataPack(dataPackage, out fileInfoList);
            if (!res)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 只解析Bin文件
        /// </summary>
        /// <param name="curCabinetIfno"></param>
        /// <param name="binArray"></param>
        /// <returns></returns>
        public bool ParseBinFile(NCPFileModel_Cabinet curCabinetIfno, out byte[] binArray)
        {

            // Null and zero-length results both fail.
            binArray = CommonHelper.ReadBinFormFile(curCabinetIfno.cabinetBinFilePath);
            if (binArray == null || binArray.Length == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the bin of the named mode from the cabinet's model list.
        /// </summary>
        public bool ParseModeFile(NCPFileModel_Cabinet curCabinetIfno, string modeName, out byte[] modeArray)
        {
            // Match is exact string equality on modeName, and the first match wins.
            NCPFileModel_Model selectmodelInfo = curCabinetIfno.modelFileInfoList.FirstOrDefault(m => m.modeName.Equals(modeName));
            modeArray = null;
            if (selectmodelInfo != null)
            {
                modeArray = CommonHelper.ReadBinFormFile(selectmodelInfo.modeBinFilePath);
            }
            else
            {
                // No model with that name counts as success with modeArray left null, so callers
                // must check for null before sending.
                return true;
            }
            // A model that is found but whose bin is missing or empty fails.
            if (modeArray == null || modeArray.Length == 0)
            {
                return false;
            }
            return true;
        }

        #region event

        /// <summary>
        /// 开始升级程序事件
        /// </summary>
        public event UpdateProgramChangeEventHandle BegainUpdateProgramEvent;

        /// <summary>
        /// 升级程序完成事件
        /// </summary>
        public event UpdateProgramChangeEventHandle EndUpdateProgramEvent;
        #endregion

        #region 私有方法



        /// <summary>
        /// 初始化提示文字状态资源
        /// </summary>
        /// <param name="_hsLangTable"></param>
        private void InitUpdateSource(Hashtable _hsLangTable)
        {
            //curruntprogress_str
            _curruntprogress_str = CustomTransform.GetLanguageStringDefault("Curruntprogress_str", _hsLangTable,
                "当前更新进度：");
            //deviceindex_str
            _deviceindex_str = CustomTransform.GetLanguageStringDefault("Deviceindex_str", _hsLangTable, "当前设备序号：");
            _alldevice_str = CustomTransform.GetLanguageStringDefault("Alldevice_str", _hsLangTable, "所有设备");
            _senderindex_str = CustomTransform.GetLanguageStringDefault("Senderindex_str", _hsLangTable, "发送卡");
            _portindex_str = CustomTransform.GetLanguageStringDefault("Portindex_str", _hsLangTable, "输出口");
            _scannerindex_str = CustomTransform.GetLanguageStringDefault("Scannerindex_str", _hsLangTable, "接收卡");
            BeginSoftwareHandshake = CustomTransform.GetLanguageStringDefault("BeginSoftwareHandshake", _hsLangTable, "正在重新连接设备，请稍候...");
            BeginDeviceRestart = CustomTransform.GetLanguageStringDefault("BeginDeviceRestart", _hsLangTable, "设备正在重启，请稍候...");
            BeginDeviceSave = CustomTransform.GetLanguageStringDefault("BeginDeviceSave", _hsLangTable, "设备正在固化数据，请稍候...");
            BeginDeviceReload = CustomTransform.GetLanguageStringDefault("BeginDeviceReload", _hsLangTable, "设备器件正在重新加载，请稍候...");
            StartUpdate = CustomTransform.GetLanguageStringDefault("StartUpdate", _hsLangTable, "开始更新程序...");
            ShowMatchingModuleIDState = CustomTransform.GetLanguageStringDefault("ShowMatchingModuleIDState", _hsLangTable, "正在匹配级联设备...");
            SendingScannerParams = CustomTransform.GetLanguageStringDefault("SendingScannerParams", _hsLangTable, "正在准备接收卡参数，请稍后...");
            UpdateFailed = CustomTransform.GetLanguageStringDefault("UpdateFailed", _hsLangTable, "更新程序失败，请确保程序包正常或设备连接正常后再次尝试");
            DifferentSenderModuleID = CustomTransform.GetLanguageStringDefault("DifferentSenderModuleID", _hsLangTable, "级联设备的ModuleID不匹配！");
            MatchingSenderModuleIDError = CustomTransform.GetLanguageStringDefault("MatchingSenderModuleIDError", _hsLangTable, "程序包配置文件ID与设备ID不匹配！");
            PortConfilError = CustomTransform.GetLanguageStringDefault("PortConfilError", _hsLangTable, "串口配置出错!");
            CreateStepError = CustomTransform.GetLanguageStringDefault("CreateStepError", _hsLangTable, "创建更新流程失败！");
            HaveNoneEquipment = CustomTransform.GetLanguageStringDefault("HaveNoneEquipment", _hsLangTable, "没有连接设备，请连接设备！");
            ParseFilError = CustomTransform.GetLanguageStringDefault("ParseFilError", _hsLangTable, "文件解析出错");
            ReadRightLoadFile = CustomTransform.GetLanguageStringDefault("ReadRightLoadFile", _hsLangTable, "请选择正确的程序文件");
            ServerEixt = CustomTransform.GetLanguageStringDefault("ServerEixt", _hsLangTable, "服务未正确启动或已经退出，无法执行此操作!");
            _strSupportNCP = CustomTransform.GetLanguageStringDefault("UpdateFailed", _hsLangTable, "存在接收卡程序版本不支持rcfgx配置，无法在此更新程序");

        }




        /// <summary>
        /// 升级回调函数
        /// </summary>
        /// <param name="ResultBase"></param>
        private void HardwareUpdateResultCallBack(StepResultBase ResultBase)
        {
            // Update results arrive on the update step's thread. Invoke is synchronous, so that
            // thread waits here until the handler finishes on the UI thread, including any message
            // box or sleep inside it.
            if (_frmSendToHW.InvokeRequired)
            {
                _frmSendToHW.Invoke(new MethodInvoker(() =>
                {
                    HardwareUpdateResultCallBack(ResultBase);
                }));
                return;
            }
            // Checked after marshalling, so a closed host form ignores late results.
            if (_frmSendToHW.IsDisposed)
            {
                return;
            }
            // Recorded before dispatch because ProgramUpdate reads it once lockerUpdate is set;
            // only Complete makes ProgramUpdate return true.
            result = ResultBase.StepResultType;
            SystemLogCtrl.Info(result.ToString());
            // Types with no entry, or with a null handler, are logged and otherwise ignored.
            if (_updateSateFuncMapping.ContainsKey(result))
            {
                if (_updateSateFuncMapping[result] != null)
                {
                    _updateSateFuncMapping[result](ResultBase);
                }
            }
        }
        /// <summary>
        /// 初始化升级程序回调函数组
        /// </summary>
        private void InitFucRes()
        {
            // Failure types map to handlers that close the dialog and show a message, and progress
            // types only change the dialog text. For example, DeCalpackError reuses the
            // ParseFilError text, and both TurnToStartUpdate and StartUpdate show the StartUpdate
            // text.
            _updateSateFuncMapping.Add(StepResultType.ParseFileError, Step_ParseFileError);
            _updateSateFuncMapping.Add(StepResultType.NoFile, Step_NoFile);
            _updateSateFuncMapping.Add(StepResultType.DeCalpackError, Step_DecryptError);
            _updateSateFuncMapping.Add(StepResultType.HaveNoneEquipment, Step_HaveNoneEquipment);
            _updateSateFuncMapping.Add(StepResultType.CreateStepError, Step_CreateStepError);
            _updateSateFuncMapping.Add(StepResultType.ServerExit, Step_ServerEixt);
            _updateSateFuncMapping.Add(StepResultType.PortConfilError, Step_PortConfilError);
            _updateSateFuncMapping.Add(StepResultType.MatchingSenderModuleIDError, Step_MatchingSenderModuleIDError);
            _updateSateFuncMapping.Add(StepResultType.Mismatching, Step_Mismatching);
            _updateSateFuncMapping.Add(StepResultType.MatchingComplet, Step_BeginMatch);
            _updateSateFuncMapping.Add(StepResultType.TurnToStartUpdate, Step_TurnToStartUpdate);
            _updateSateFuncMapping.Add(StepResultType.StartUpdate, Step_StartUpdate);
            _updateSateFuncMapping.Add(StepResultType.Fail, Step_Fail);
            _updateSateFuncMapping.Add(StepResultType.Complete, Step_Complete);
            _updateSateFuncMapping.Add(StepResultType.Going, Step_Going);
            _updateSateFuncMapping.Add(StepResultType.DeviceReloadingApp, Step_BeginDeviceReload);
            _updateSateFuncMapping.Add(StepResultType.DeviceSolidifyData, Step_BeginDeviceSave);
            _updateSateFuncMapping.Add(StepResultType.DeviceRebooting, Step_BeginDeviceRestart);
            _updateSateFuncMapping.Add(StepResultType.SoftwareHandshaking, Step_BeginSoftwareHandshake);
            _updateSateFuncMapping.Add(StepResultType.NcpFileNoSupport, Step_NcpSupport);
        }

        private void Step_NcpSupport(StepResultBase ResultBase)
        {
            // Every handler repeats this InvokeRequired check so it also behaves correctly when
            // called from a non-UI thread. Reached through HardwareUpdateResultCallBack, it is
            // already on the UI thread and runs directly.
            if (_frmSendToHW.InvokeRequired)
            {
                _frmSendToHW.Invoke(new MethodInvoker(() =>
                {
                    Step_NcpSupport(ResultBase);
                }));
                return;
            }
            CloseProcessForm();
            CustomMessageBox.ShowCustomMessageBox(_frmSendToHW, _strSupportNCP, "", MessageBoxButtons.OK, MessageBoxIconType.Information);
        }

        /// <summary>
        /// 程序升级进度回调函数
        /// </summary>
        /// <param name="ResultBase"></param>
        private void Step_Going(StepResultBase ResultBase)
        {
            if (_frmSendToHW.InvokeRequired)
            {
                _frmSendToHW.Invoke(new MethodInvoker(() =>
                {
                    Step_Going(ResultBase);
                }));
                return;
            }
            // The as-cast gives the file-send view of the result, which carries the percent and
            // the file counters used below.
            FileSendStepResult tem = ResultBase as FileSendStepResult;
            string s = string.Empty;

            // SentPercent is rounded by Convert.ToInt32 and turned into a string before
            // formatting, so {0:F} leaves it unchanged. For example, a percent of 42.6 shows as
            // "43 %".
            var progress = string.Format("{0:F} %", Convert.ToInt32(tem.SentPercent).ToString());
            string deviceinfo = string.Empty;
            // Only sender and receiver results get a device text; other device types leave it
            // empty.
            switch (ResultBase.DeviceTypes)
            {
                case DeviceTypes.Sender:
                    // 255 shows the all-devices text. Other addresses are shown 1-based, so sender
                    // 0 reads as 1.
                    deviceinfo = ResultBase.DeviceAddr.SenderAddr == 255
                        ? _alldevice_str
                        : (ResultBase.DeviceAddr.SenderAddr + 1).ToString();
                    break;
                case DeviceTypes.Receiver:
                    var senderIndex = ResultBase.DeviceAddr.SenderAddr == 255
                        ? _alldevice_str
                        : (ResultBase.DeviceAddr.SenderAddr + 1).ToString();
                    var portIndex = ResultBase.DeviceAddr.PortAddr == 255
                        ? _alldevice_str
                        : (ResultBase.DeviceAddr.PortAddr + 1).ToString();
                    // Card addresses are 16-bit, so 65535 is the all-devices value here. For
                    // example, sender 0, port 1, card 65535 shows sender 1, port 2, and the
                    // all-devices text for the card.
                    var scannerIndex = ResultBase.DeviceAddr.ScanBoardAddr == 65535
                        ? _alldevice_str
                        : (ResultBase.DeviceAddr.ScanBoardAddr + 1).ToString();
                    deviceinfo = new StringBuilder().AppendFormat(_senderindex_str + ":{0}  " + _portindex_str + ":{1}  " + _scannerindex_str + ":{2}", senderIndex, portIndex, scannerIndex).ToString();
                    break;
            }

            // Resulting text: the progress label, then "43 % (2/5) ", then the device-index label
            // and the device text. The two counters come straight from the result and are not
            // shifted.
            s = new StringBuilder().AppendFormat(_curruntprogress_str + "{0} ({1}/{2}) {3}{4}", progress, tem.CurrntFileIndex, tem.FileCount, _deviceindex_str, deviceinfo).ToString();
            ResetProcessFormText(s);
        }



        private void Step_BeginSoftwareHandshake(StepResultBase ResultBase)
        {

            if (_frmSendToHW.InvokeRequired)
            {
                _frmSendToHW.Invoke(new MethodInvoker(() =>
                {
                    Step_BeginSoftwareHandshake(ResultBase);
                }));
                return;
            }
            // Reset keeps the open dialog and only replaces its text, adding the "[n]" prefix when
            // _curIndex is non-zero.
            ProcessFrmShow(ShowType.Reset, BeginSoftwareHandshake);
        }

        /// <summary>
        /// 设备开始重启callback
        /// </summary>
        /// <param name="ResultBase"></param>
        private void Step_BeginDeviceRestart(StepResultBase ResultBase)
        {

            if (_frmSendToHW.InvokeRequired)
            {
                _frmSendToHW.Invoke(new MethodInvoker(() =>
                {
                    Step_BeginDeviceRestart(ResultBase);
                }));
                return;
            }
            ProcessFrmShow(ShowType.Reset, BeginDeviceRestart);
        }

        private void Step_BeginDeviceSave(StepResultBase ResultBase)
        {
            if (_frmSendToHW.InvokeRequired)
            {
                _frmSendToHW.Invoke(new MethodInvoker(() =>
                {
                    Step_BeginDeviceSave(ResultBase);
                }));
                return;
            }
            // This handler runs on the UI thread under a synchronous Invoke. The 5-second sleep
            // therefore freezes the host form and holds the update step's thread for the same time
            // before the text changes.
            Thread.Sleep(5000);
            ProcessFrmShow(ShowType.Reset, BeginDeviceSave);
        }

        private void Step_BeginDeviceReload(StepResultBase ResultBase)
        {
            if (_frmSendToHW.InvokeRequired)
            {
                _frmSendToHW.Invoke(new MethodInvoker(() =>
                {
                    Step_BeginDeviceReload(ResultBase);
                }));
                return;
            }
            ProcessFrmShow(ShowType.Reset, BeginDeviceReload);
        }

        private void Step_Complete(StepResultBase ResultBase)
        {
            if (_frmSendToHW.InvokeRequired)
            {
                _frmSendToHW.Invoke(new MethodInvoker(() =>
                {
                    Step_Complete(ResultBase);
                }));
                return;
            }
            CustomTransform.Delay(2000, 50);
            ProcessFrmShow(ShowType.Close, "");
            OnEndUpdateProgram();
            HardwareFileHandle.DeleteHardwareTampDirectory();
            // Set last, so ProgramUpdate resumes only after the dialog is closed, the end event is
            // raised and the temp directory is removed. By this point result already holds
            // Complete.
            lockerUpdate.Set();
        }

        private void Step_Fail(StepResultBase ResultBase)
        {
            if (_frmSendToHW.InvokeRequired)
            {
                _frmSendToHW.Invoke(new MethodInvoker(() =>
                {
                    Step_Fail(ResultBase);
                }));
                return;
            }
            ProcessFrmShow(ShowType.Close, "");
            // The dialog is closed first. ShowMessageInfo is modal, so the end event, the cleanup
            // and lockerUpdate.Set all wait until the user dismisses the box.
            ShowMessageInfo(UpdateFailed, MessageBoxIconType.Error);
            OnEndUpdateProgram();
            HardwareFileHandle.DeleteHardwareTampDirectory();
            lockerUpdate.Set();
        }

        private void Step_StartUpdate(StepResultBase ResultBase)
        {
            if (_frmSendToHW.InvokeRequired)
            {
                _frmSendToHW.Invoke(new MethodInvoker(() =>
                {
                    Step_StartUpdate(ResultBase);
                }));
                return;
            }
            ProcessFrmShow(ShowType.Reset, StartUpdate);
        }

        private void Step_TurnToStartUpdate(StepResultBase ResultBase)
        {
            if (_frmSendToHW.InvokeRequired)
            {
                _frmSendToHW.Invoke(new MethodInvoker(() =>
                {
                    Step_TurnToStartUpdate(ResultBase);
                }));
                return;
            }
            ProcessFrmShow(ShowType.Reset, StartUpdate);
        }

        private void Step_Mismatching(StepResultBase ResultBase)
        {
            if (_frmSendToHW.InvokeRequired)
            {
                _frmSendToHW.Invoke(new MethodInvoker(() =>
                {
                    Step_Mismatching(ResultBase);
                }));
                return;
            }
            // Same sequence as Step_Fail, using the text for a cascaded-device ModuleID mismatch.
            ProcessFrmShow(ShowType.Close, "");
            ShowMessageInfo(DifferentSenderModuleID, MessageBoxIconType.Error);
            OnEndUpdateProgram();
            HardwareFileHandle.DeleteHardwareTampDirectory();
            lockerUpdate.Set();
        }

        private void Step_BeginMatch(StepResultBase ResultBase)
        {
            if (_frmSendToHW.InvokeRequired)
            {
                _frmSendToHW.Invoke(new MethodInvoker(() =>
                {
                    Step_BeginMatch(ResultBase);
                }));
                return;
            }
            ProcessFrmShow(ShowType.Reset, ShowMatchingModuleIDState);
        }

        private void Step_MatchingSenderModuleIDError(StepResultBase ResultBase)
        {
            if (_frmSendToHW.InvokeRequired)
            {
                _frmSendToHW.Invoke(new MethodInvoker(() =>
                {
                    Step_MatchingSenderModuleIDError(ResultBase);
                }));
                return;
            }
            ProcessFrmShow(ShowType.Close, "");
            // Same sequence as Step_Fail, using the text for a package ID that does not match the
            // device ID.
            ShowMessageInfo(MatchingSenderModuleIDError, MessageBoxIconType.Error);
            OnEndUpdateProgram();
            HardwareFileHandle.DeleteHardwareTampDirectory();
            lockerUpdate.Set();
        }

        private void Step_PortConfilError(StepResultBase ResultBase)
        {
            if (_frmSendToHW.InvokeRequired)
            {
                _frmSendToHW.Invoke(new MethodInvoker(() =>
                {
                    Step_PortConfilError(ResultBase);
                }));
                return;
            }
            ProcessFrmShow(ShowType.Close, "");
            ShowMessageInfo(PortConfilError, MessageBoxIconType.Error);
            OnEndUpdateProgram();
            HardwareFileHandle.DeleteHardwareTampDirectory();
            lockerUpdate.Set();
        }

        private void Step_ServerEixt(StepResultBase ResultBase)
        {
            if (_frmSendToHW.InvokeRequired)
            {
                _frmSendToHW.Invoke(new MethodInvoker(() =>
                {
                    Step_ServerEixt(ResultBase);
                }));
                return;
            }
            ProcessFrmShow(ShowType.Close, "");
            ShowMessageInfo(ServerEixt, MessageBoxIconType.Error);
            OnEndUpdateProgram();
            HardwareFileHandle.DeleteHardwareTampDirectory();
            lockerUpdate.Set();
        }

        private void Step_CreateStepError(StepResultBase ResultBase)
        {
            if (_frmSendToHW.InvokeRequired)
            {
                _frmSendToHW.Invoke(new MethodInvoker(() =>
                {
                    Step_CreateStepError(ResultBase);
                }));
                return;
            }
            ProcessFrmShow(ShowType.Close, "");
            ShowMessageInfo(CreateStepError, MessageBoxIconType.Error);
            OnEndUpdateProgram();
            HardwareFileHandle.DeleteHardwareTampDirectory();
            lockerUpdate.Set();
        }

        private void Step_HaveNoneEquipment(StepResultBase ResultBase)
        {
            if (_frmSendToHW.InvokeRequired)
            {
                _frmSendToHW.Invoke(new MethodInvoker(() =>
                {
                    Step_HaveNoneEquipment(ResultBase);
                }));
                return;
            }
            ProcessFrmShow(ShowType.Close, "");
            ShowMessageInfo(HaveNoneEquipment, MessageBoxIconType.Error);
            OnEndUpdateProgram();
            HardwareFileHandle.DeleteHardwareTampDirectory();
            lockerUpdate.Set();
        }

        private void Step_DecryptError(StepResultBase ResultBase)
        {
            if (_frmSendToHW.InvokeRequired)
            {
                _frmSendToHW.Invoke(new MethodInvoker(() =>
                {
                    Step_DecryptError(ResultBase);
                }));
                return;
            }
            ProcessFrmShow(ShowType.Close, "");
            ShowMessageInfo(ParseFilError, MessageBoxIconType.Error);
            OnEndUpdateProgram();
            HardwareFileHandle.DeleteHardwareTampDirectory();
            lockerUpdate.Set();
        }

        private void Step_NoFile(StepResultBase ResultBase)
        {
            if (_frmSendToHW.InvokeRequired)
            {
                _frmSendToHW.Invoke(new MethodInvoker(() =>
                {
                    Step_NoFile(ResultBase);
                }));
                return;
            }
            ProcessFrmShow(ShowType.Close, "");
            ShowMessageInfo(ReadRightLoadFile, MessageBoxIconType.Error);
            OnEndUpdateProgram();
            lockerUpdate.Set();
        }

        private void Step_ParseFileError(StepResultBase ResultBase)
        {
            if (_frmSendToHW.InvokeRequired)
            {
                _frmSendToHW.Invoke(new MethodInvoker(() =>
                {
                    Step_ParseFileError(ResultBase);
                }));
                return;
            }
            ProcessFrmShow(ShowType.Close, "");
            ShowMessageInfo(ParseFilError, MessageBoxIconType.Error);
            OnEndUpdateProgram();
            HardwareFileHandle.DeleteHardwareTampDirectory();
            lockerUpdate.Set();
        }
        #endregion

        #region progress form
        /// <summary>
        /// 显示processing 框
        /// </summary>
        /// <param name="msg"></param>
        private void ShowProcessForm(string msg, bool isShowCancelButton)
        {
            // Off the UI thread this posts with BeginInvoke and returns at once, so the caller
            // does not block on the dialog. On the UI thread, ShowDialog below blocks until
            // CloseProcessForm closes it, while still pumping messages so invoked handlers can
            // run.
            if (_frmSendToHW.InvokeRequired)
            {
                _frmSendToHW.BeginInvoke(new MethodInvoker(() => { ShowProcessForm(msg, isShowCancelButton); }));
                return;
            }
            if (_processForm == null || _processForm.IsDisposed)
            {
                _processForm = new Form_ProcessingEx();
            }
            else
            {
                _processForm.Dispose();
            }
            _processForm = new Form_ProcessingEx();
            // The cancel button stays hidden for every caller in this class, because
            // ProcessFrmShow always passes false.
            _processForm.IsShowCancelButton = isShowCancelButton;
            _processForm.ProcessText = msg;

            var lx = _frmSendToHW.Location.X;
            var ly = _frmSendToHW.Location.Y;

            var sw = _frmSendToHW.Size.Width;
            var sh = _frmSendToHW.Size.Height;

            var pw = _processForm.Size.Width;
            var ph = _processForm.Size.Height;
            // Centers the dialog on the host form. For a host at (100, 50) sized 800x600 and a
            // dialog of 300x120, px = 100 + 400 - 150 = 350 and py = 50 + 300 - 60 = 290; integer
            // division drops any half pixel.
            var px = lx + sw / 2 - pw / 2;
            var py = ly + sh / 2 - ph / 2;
            _processForm.Location = new Point(px, py);
            // Modal; returns only when the dialog is closed.
            _processForm.ShowDialog();
        }

        public void ProcessFrmShow(ShowType showType, string info)
        {
            // Show opens a new modal dialog, Reset changes the text of the open one, and any other
            // value closes it. For example, _curIndex 3 with Reset and the StartUpdate text shows
            // "[3]" followed by that text, while index 0 adds no prefix.
            if (showType == ShowType.Show)
            {
                ShowProcessForm((_curIndex == 0 ? "" : string.Format("[{0}]", _curIndex)) + info, false);
            }
            else if (showType == ShowType.Reset)
            {
                ResetProcessFormText((_curIndex == 0 ? "" : string.Format("[{0}]", _curIndex)) + info);
            }
            else
            {
                CloseProcessForm();
            }
        }

        private void CloseProcessForm()
        {
            if (_frmSendToHW.InvokeRequired)
            {
                _frmSendToHW.BeginInvoke(new MethodInvoker(() => { CloseProcessForm(); }));
                return;
            }
            // Close, then Dispose. After this, ResetProcessFormText ignores calls until a new
            // dialog is shown, and a second close does nothing.
            if (_processForm != null && !_processForm.IsDisposed)
            {
                _processForm.Close();
                _processForm.Dispose();
            }
        }

        #endregion

        /// <summary>
        /// 重置processform信息
        /// </summary>
        /// <param name="msg"></param>
        private void ResetProcessFormText(string msg)
        {
            // Posted with BeginInvoke, so the text may change after this method returns. A text
            // update made while no dialog is open is dropped.
            if (_frmSendToHW.InvokeRequired)
            {
                _frmSendToHW.BeginInvoke(new MethodInvoker(() => { ResetProcessFormText(msg); }));
                return;
            }
            if (_processForm != null && !_processForm.IsDisposed)
            {
                _processForm.ProcessText = msg;
            }
        }

        /// <summary>
        /// 显示更新提示框
        /// </summary>
        private void ShowMessageInfo(string info, MessageBoxIconType messageBoxIconType)
        {
            // Modal and owned by the host form. Every caller here already runs on the UI thread.
            CustomMessageBox.ShowCustomMessageBox(_frmSendToHW, info, "", MessageBoxButtons.OK, messageBoxIconType);
        }

        private void OnBeginUpdateProgram()
        {
            // The sender is the host form and the args carry the port name. Nothing is raised when
            // no handler is attached.
            if (BegainUpdateProgramEvent != null)
            {
                BegainUpdateProgramEvent(_frmSendToHW, new UpdateProgramArgs { Comport = _portName });
            }
        }

        private void OnEndUpdateProgram()
        {
            if (EndUpdateProgramEvent != null)
            {
                EndUpdateProgramEvent(_frmSendToHW, new UpdateProgramArgs { Comport = _portName });
            }
        }

        /// <summary>
        /// Shared by ProgramUpdate and the per-card send methods, with one waiter at a time.
        /// Because it auto-resets, a Set with nobody waiting lets the next WaitOne pass at once,
        /// and each Set releases only one waiter.
        /// </summary>
        private readonly AutoResetEvent lockerUpdate = new AutoResetEvent(false);
        /// <summary>
        /// Starts as Fail and is not reset between runs. ProgramUpdate compares it with Complete
        /// after its wait.
        /// </summary>
        private StepResultType result = StepResultType.Fail;

        /// <summary>
        /// Runs one firmware update from the cabinet's package and blocks until a result handler
        /// sets lockerUpdate. It returns true only when the last recorded result is Complete. The
        /// update step asks for its target through SelectDeviceAddrEvent, which reads the
        /// curScanBdPosListForNCP field, so set that field before calling.
        /// </summary>
        public bool ProgramUpdate(NCPFileModel_Cabinet curCabinetIfno, int index)
        {
            bool isTuccessful = false;
            _curIndex = index;
            SystemLogCtrl.Info(string.Format("【箱体】SendNCPBinFileToScannerForeach：【{0}】固件升级 ", index));
            HardwareUpdateProcessorStep updateStep = new HardwareUpdateProcessorStep();
            // A new step object is created per call, so the handler is subscribed once per run.
            updateStep.SelectDeviceAddrEvent += SelectDeviceAddrEvent;
            List<string> unSendFileList = null;

            HWUpdateProcessorParam param = new HWUpdateProcessorParam()
            {
                PackPath = curCabinetIfno.firmwareFilePath,
                PortName = this._portName,
                ServerProxy = this._serverProxy,
                UnSendFileList = unSendFileList
            };
            //升级程序
            OnBeginUpdateProgram();
            // Global flag raised for the length of the update and lowered after the wait, whether
            // the update succeeded or failed.
            Nova.Lct.Framework.Global.Global.IsNCPUpdate = true;
            // Queued before the dialog is shown, because on the UI thread ShowDialog blocks.
            // Results come back through HardwareUpdateResultCallBack.
            ThreadPool.QueueUserWorkItem(s => updateStep.StartUpdateStep(param, HardwareUpdateResultCallBack));
            ProcessFrmShow(ShowType.Show, StartUpdate);
            // On the UI thread, ShowDialog returns only after the handler that closed it has
            // finished, including its Set. From another thread, this is where the caller waits.
            lockerUpdate.WaitOne();
            // Closes any dialog still open, such as one opened with BeginInvoke when the caller
            // was off the UI thread.
            CloseProcessForm();
            if (result == StepResultType.Complete)
            {
                isTuccessful = true;
            }
            Nova.Lct.Framework.Global.Global.IsNCPUpdate = false;
            return isTuccessful;
        }


        /// <summary>
        /// Fills the update step's target from curScanBdPosListForNCP and returns true on every
        /// path. The default unchecked casts turn a stored -1 into 255 for sender and port and
        /// 65535 for the card.
        /// </summary>
        public bool SelectDeviceAddrEvent(object sender, SelectIndexEventArgs args)
        {
            SystemLogCtrl.Info("SelectDeviceAddrEvent：************************************* 接收卡地址选择 ");
            SystemLogCtrl.Info("SelectDeviceAddrEvent：curScanBdPosListForNCP = " + JSONHelper.ToJson(curScanBdPosListForNCP) + " ");
            args.ScannerInfo.PortName = _portName;
            args.ScannerInfo.SenderAddr = (byte)curScanBdPosListForNCP.SenderIndex;
            args.ScannerInfo.PortAddr = (byte)curScanBdPosListForNCP.PortIndex;
            args.ScannerInfo.ScanBoardAddr = (ushort)curScanBdPosListForNCP.ScanBdIndex;
            SystemLogCtrl.Info("SelectDeviceAddrEvent：固化的地址(广播255&65535)：args.ScannerInfo = " + JSONHelper.ToJson(args.ScannerInfo) + " ");
            var ncpSendAddrSingle = new SyveTra.GigabitSystem.Common.ScanBoardPosition()
            {
                SenderIndex = args.ScannerInfo.SenderAddr,
                PortIndex = args.ScannerInfo.PortAddr,
                ScanBdIndex = args.ScannerInfo.ScanBoardAddr
            };
            SystemLogCtrl.Info("SelectDeviceAddrEvent：NCP发送地址(广播 -1)：ncpSendAddrSingle = " + JSONHelper.ToJson(ncpSendAddrSingle) + " ");
            // The config send runs only for an update, or for an args adjust whose list had more
            // than one entry. Even then it runs only when at least one part of the target equals
            // its broadcast address.
            if (ncpOptType == NcpOptType.Update || (ncpOptType == NcpOptType.ArgsAdjust && ArgsAdjustNeedCheckFree)) //发送接收卡文件
            {
                if (args.ScannerInfo.SenderAddr == SystemAddress.SENDER_BROADCAST_ADDRESS ||
                    args.ScannerInfo.PortAddr == SystemAddress.PORT_BROADCAST_ADDRESS ||
                    args.ScannerInfo.ScanBoardAddr == SystemAddress.SCANBOARD_BROADCAST_ADDRESS)
                {
                    NCPFileHelper.GetScannerAddrAllAndSendConfigArray(false, _serverProxy, _portName, ncpSendAddrSingle, null, true);
                }
            }

            return true;
        }
        /// <summary>
        /// Sends the cabinet bin to one position on a task and blocks on lockerUpdate until the
        /// continuation sets it. The one-second delay gives a card time to settle after an update.
        /// A fault in the send task counts as a failed send.
        /// </summary>
        public bool SendBinFile(int index, ScanBoardPosition curScanBdPosListForNCP, byte[] array)
        {
            SystemLogCtrl.Info("开始下发bin");
            SystemLogCtrl.Info(string.Format("【箱体】SendNCPBinFileToScannerForeach：【{0}】 ************************************* 下发箱体Bin文件 ", index));
            bool sendResult = false;
            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(1000); //升级接收卡后 需要等1秒
                return NCPFileHelper.ScannerBinFileSend(false, _serverProxy, _portName, curScanBdPosListForNCP, array);
            }).ContinueWith(res =>
            {
                // IsFaulted is tested first because reading Result on a faulted task throws.
                // sendResult is written here and read after WaitOne returns, and the Set orders
                // the two.
                sendResult = !res.IsFaulted && res.Result;
                // Closing from the continuation posts to the UI thread, which ends the modal
                // dialog opened below.
                CloseProcessForm();
                lockerUpdate.Set();
            });
            // The text prefix comes from _curIndex as left by the last ProgramUpdate, not from
            // this method's index.
            ProcessFrmShow(ShowType.Show, SendingScannerParams);
            lockerUpdate.WaitOne();
            if (!sendResult)
            {
                return false;
            }
            return true;
        }

        private bool SendModeFile(string modeBinFilePaht, int index, ScanBoardPosition curScanBdPosListForNCP)
        {
            // The mode file is read once for each position.
            byte[] array = CommonHelper.ReadBinFormFile(modeBinFilePaht);
            this.curScanBdPosListForNCP = curScanBdPosListForNCP;
            SystemLogCtrl.Info(string.Format("【多模式】ChangeModelForeach：【{0}】 多模式发送 ", index));
            bool sendResult = false;
            Task.Factory.StartNew(() =>
            {
                // Calls SelectDeviceAddrEvent itself with a fresh receiver request, so the
                // broadcast config check runs before the file is sent.
                SelectIndexEventArgs args = new SelectIndexEventArgs();
                args.ScannerInfo = new ScannerInfo();
                args.DeviceTypes = DeviceTypes.Receiver;
                var res = SelectDeviceAddrEvent(null, args);
                if (!res)
                {
                    CloseProcessForm();
                    return false;
                }
                Thread.Sleep(1000); //升级接收卡后 需要等1秒
                return NCPFileHelper.ScannerBinFileSend(true, _serverProxy, _portName, curScanBdPosListForNCP, array);
            }).ContinueWith(res =>
            {
                sendResult = !res.IsFaulted && res.Result;
                CloseProcessForm();
                lockerUpdate.Set();
            });
            ProcessFrmShow(ShowType.Show, SendingScannerParams);
            lockerUpdate.WaitOne();
            if (!sendResult)
            {
                return false;
            }
            return true;
        }

        private bool SendFactorySolidify(ScanBoardPosition curScanBdPosListForNCP)
        {
            // Same sequence as SendModeFile, but it ends with the factory solidify command for the
            // position instead of a file send.
            this.curScanBdPosListForNCP = curScanBdPosListForNCP;
            bool sendResult = false;
            Task.Factory.StartNew(() =>
            {
                SelectIndexEventArgs args = new SelectIndexEventArgs();
                args.ScannerInfo = new ScannerInfo();
                args.DeviceTypes = DeviceTypes.Receiver;
                var res = SelectDeviceAddrEvent(null, args);
                if (!res)
                {
                    CloseProcessForm();
                    return false;
                }
                Thread.Sleep(1000); //升级接收卡后 需要等1秒
                return NcpArgsAdjustHelper.ScannerFactSolidSend(_serverProxy, _portName, curScanBdPosListForNCP);
            }).ContinueWith(res =>
            {
                sendResult = !res.IsFaulted && res.Result;
                CloseProcessForm();
                lockerUpdate.Set();
            });
            ProcessFrmShow(ShowType.Show, SendingScannerParams);
            lockerUpdate.WaitOne();
            if (!sendResult)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same pattern as SendModeFile, with the parameter list. A list with more than one entry
        /// turns on the free-card check for the rest of this helper's life.
        /// </summary>
        private bool SendArgsAdjustPara(int index, List<NcpArgsAdjustModel> argsAdjustInfoList, ScanBoardPosition curScanBdPosListForNCP)
        {
            SystemLogCtrl.Info(string.Format("【参数调整下发】SendArgsAdjustToScannerForeach：【{0}】参数调整下发", index));
            this.curScanBdPosListForNCP = curScanBdPosListForNCP;
            // A list from GetAdjustPara has 0, 1, 3 or 4 entries. Any rotation therefore turns the
            // check on, while a light-line change alone does not.
            if (argsAdjustInfoList != null && argsAdjustInfoList.Count > 1)
            {
                ArgsAdjustNeedCheckFree = true;
            }

            bool sendResult = false;
            Task.Factory.StartNew(() =>
            {
                SelectIndexEventArgs args = new SelectIndexEventArgs();
                args.ScannerInfo = new ScannerInfo();
                args.DeviceTypes = DeviceTypes.Receiver;
                var res = SelectDeviceAddrEvent(null, args);
                if (!res)
                {
                    CloseProcessForm();
                    return false;
                }
                Thread.Sleep(1000);//参数调整等1秒
                return NcpArgsAdjustHelper.ScannerArgsAdjustSend(_serverProxy, _portName, curScanBdPosListForNCP, argsAdjustInfoList);
            }).ContinueWith(res =>
            {
                sendResult = !res.IsFaulted && res.Result;
                CloseProcessForm();
                lockerUpdate.Set();
            });
            ProcessFrmShow(ShowType.Show, SendingScannerParams);
            lockerUpdate.WaitOne();
            if (!sendResult)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Sends one bin file, read once, to each position in order without a firmware update, and
        /// stops at the first failed send. Exceptions are logged and reported as false, and an
        /// empty list returns true.
        /// </summary>
        public bool SendIntelligentNCPBinFileToScanner(List<ScanBoardPosition> scanBdPosListForNCP, string binFilePath)
        {
            try
            {
                byte[] cabinetBinArray = CommonHelper.ReadBinFormFile(binFilePath);
                SystemLogCtrl.Info("【箱体】SendNCPBinFileToScanner：按选择地址，循环下发 START ");

                foreach (var curScanBdPosListForNCP in scanBdPosListForNCP)
                {
                    ScanBoardPosition scanBoardPosition = curScanBdPosListForNCP;
                    SystemLogCtrl.Info("【箱体】SendNCPBinFileToScanner：按选择地址，循环下发 : " + JSONHelper.ToJson(curScanBdPosListForNCP) + " ");
                    // IndexOf returns the first equal entry, so a repeated position reports the
                    // earlier index. Here the index only goes into logs.
                    if (!SendNCPFileToHWForeach(scanBdPosListForNCP.IndexOf(curScanBdPosListForNCP), cabinetBinArray, scanBoardPosition))
                    {
                        SystemLogCtrl.Info(string.Format("{0}-{1}-{2}下发失败 ", curScanBdPosListForNCP.SenderIndex, curScanBdPosListForNCP.PortIndex, curScanBdPosListForNCP.ScanBdIndex));
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                SystemLogCtrl.Error("发送NCP失败 Error:" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Wraps SendBinFile and adds a per-position failure log.
        /// </summary>
        private bool SendNCPFileToHWForeach(int index, byte[] array, ScanBoardPosition curScanBdPosListForNCP)
        {
            if (!SendBinFile(index, curScanBdPosListForNCP, array))
            {
                SystemLogCtrl.Info(string.Format("{0}-{1}-{2}下发bin失败 ", curScanBdPosListForNCP.SenderIndex, curScanBdPosListForNCP.PortIndex, curScanBdPosListForNCP.ScanBdIndex));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Parses the package and the bin once. Then, for each position, it runs a full firmware
        /// update followed by the bin send, stopping at the first failure. An empty list returns
        /// true once parsing succeeds.
        /// </summary>
        public bool SendAllNCPBinFileToScanner(List<ScanBoardPosition> scanBdPosListForNCP, NCPFileModel_Cabinet curCabinetIfno)
        {
            try
            {
                List<HWFileInfo> fileInfoList;
                byte[] cabinetBinArray;
                if (!ParseFile(curCabinetIfno, out fileInfoList, out cabinetBinArray))
                {
                    SystemLogCtrl.Info("程序升级或bin数据解析失败");
                    return false;
                }
                foreach (var curScanBdPosListForNCP1 in scanBdPosListForNCP)
                {
                    // Set before ProgramUpdate because the update step's SelectDeviceAddrEvent
                    // reads this field for its target.
                    this.curScanBdPosListForNCP = curScanBdPosListForNCP1;
                    SystemLogCtrl.Info("【箱体】SendNCPBinFileToScanner：按选择地址，循环下发 : " + JSONHelper.ToJson(curScanBdPosListForNCP1) + " ");
                    // The list index becomes _curIndex, so the first position's progress texts
                    // have no prefix and later ones show "[n]".
                    if (!SendNCPBinFileToScannerForeach(scanBdPosListForNCP.IndexOf(curScanBdPosListForNCP1), cabinetBinArray, curScanBdPosListForNCP1, curCabinetIfno))
                    {
                        SystemLogCtrl.Info(string.Format("{0}-{1}-{2}下发失败 ", curScanBdPosListForNCP1.SenderIndex, curScanBdPosListForNCP1.PortIndex, curScanBdPosListForNCP1.ScanBdIndex));
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                SystemLogCtrl.Error("发送NCP失败 Error:" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Update first and bin second: a failed update skips the bin send for this position.
        /// </summary>
        private bool SendNCPBinFileToScannerForeach(int index, byte[] array, ScanBoardPosition curScanBdPosListForNCP, NCPFileModel_Cabinet curCabinetIfno)
        {
            if (!ProgramUpdate(curCabinetIfno, index))
            {
                SystemLogCtrl.Info("发送NCP失败 原因是程序升级失败了");
                return false;
            }
            // Short pause between the end of the update and the bin send, which itself waits
            // another second inside its task.
            Thread.Sleep(100);
            return SendNCPFileToHWForeach(index, array, curScanBdPosListForNCP);
        }

        #region 可调屏相关

        #region 角度旋转 , 屏参方向 顺逆时针 【接收卡】
        /// <summary>
        /// 制作角度旋转参数下发列表
        /// </summary>
        /// <param name="serverProxy"></param>
        /// <param name="portName"></param>
        /// <param name="argsAdjustInfoList"></param>
        /// <param name="adjustParamter"></param>
        private void MakeArgsAdjustInfoList_AngleRotate(LCTServerMessageProxy serverProxy, string portName, List<ILEDDisplayInfo> ledDisplayInfo,
             List<ScanBoardPosition> scanBdPosListForNCP, AdjustParamter adjustParamter, SyveTra.GigabitSystem.Common.ScanBoardProperty scanBoardProperty, ref List<NcpArgsAdjustModel> argsAdjustInfoList)
        {
            // Adds nothing unless IsRotate is set. Width and height come from a fresh read of a
            // resolved card when that succeeds, otherwise from the given property.
            if (adjustParamter.IsRotate)
            {
                ScanBoardProperty t_ScanBoardProperty = this.GetScanBoardProperty(serverProxy, portName, ledDisplayInfo, scanBdPosListForNCP, scanBoardProperty);
                int height = t_ScanBoardProperty.Height;
                int width = t_ScanBoardProperty.Width;
                byte[] _displayType_WH = new byte[4];
                // Little-endian 16-bit pairs: width 320 (0x0140) gives 0x40, 0x01, and height 256
                // gives 0x00, 0x01. Values above 65535 lose their high bits.
                _displayType_WH[0] = (byte)width;
                _displayType_WH[1] = (byte)(width >> 8);
                _displayType_WH[2] = (byte)height;
                _displayType_WH[3] = (byte)(height >> 8);  //高位

                byte[] _rotate = new byte[1];
                int ratatevalue = adjustParamter.RatateValue;
                // Any value other than 90, 180 or 270, including 0 and 360, maps to 0.
                switch (ratatevalue)
                {
                    case 90: _rotate[0] = 1; break;
                    case 180: _rotate[0] = 2; break;
                    case 270: _rotate[0] = 3; break;
                    default: _rotate[0] = 0; break;
                }
                // Appended in this order: rotation, then size, then the one-byte write that
                // carries waitTimelong 20000.
                argsAdjustInfoList.Add(new NcpArgsAdjustModel() { registerAddress = 0x0200009B, registerData = _rotate });
                argsAdjustInfoList.Add(new NcpArgsAdjustModel() { registerAddress = 0x02000017, registerData = _displayType_WH });
                argsAdjustInfoList.Add(new NcpArgsAdjustModel() { registerAddress = 0x01000012, registerData = new byte[] { 0x01 }, waitTimelong = 20000 });
            }

        }
        #endregion

        #region 扫描板-亮暗线
        /// <summary>
        /// 制作扫描板亮暗线下发列表
        /// </summary>
        /// <param name="adjustParamter"></param>
        /// <param name="argsAdjustInfoList"></param>
        private void MakeArgsAdjustInfoList_ScannerLight(AdjustParamter adjustParamter, ref List<NcpArgsAdjustModel> argsAdjustInfoList)
        {
            if (adjustParamter.IsOpenLight)
            {
                byte[] lightLineBlankValue = new byte[1];//实际亮线 
                // OpenOrClose true writes 0xFF and false writes 0xFE. Nothing is added unless
                // IsOpenLight is set.
                if (adjustParamter.OpenOrClose)
                {
                    lightLineBlankValue[0] = 0xFF; //0x55:设置成亮线 0xFF:暗线
                }
                else
                {
                    lightLineBlankValue[0] = 0xFE;
                }
                argsAdjustInfoList.Add(new NcpArgsAdjustModel() { registerAddress = 0x02000099, registerData = lightLineBlankValue });
            }
        }
        #endregion
        #region "获取接收卡信息"

        /// <summary>
        /// Reads 512 bytes of card properties from the resolved card and waits up to 1.5 seconds.
        /// If the address cannot be resolved or the read fails or times out, the caller's
        /// scanBoardProperty comes back unchanged.
        /// </summary>
        private ScanBoardProperty GetScanBoardProperty(LCTServerMessageProxy serverProxy, string portName, List<ILEDDisplayInfo> ledDisplayInfo,
            List<ScanBoardPosition> scanBdPosListForNCP, SyveTra.GigabitSystem.Common.ScanBoardProperty scanBoardProperty)
        {
            // Starts as the caller's object, which is returned whenever the read does not succeed.
            ScanBoardProperty t_ScanBoardProperty = scanBoardProperty;
            ScanBoardPosition boardPosition;
            if (GetEffectiveInfo(serverProxy, portName, ledDisplayInfo, scanBdPosListForNCP, out boardPosition))
            {
                var res = false;
                byte[] data = null;
                var locker = new AutoResetEvent(false);
                // Requests 512 bytes from the resolved sender, port and card. The reply arrives
                // through the local RecvCallback, which shares res, data and locker with this
                // method.
                var request = new Nova.Message.Common.PackageRequestReadData(portName, (byte)254, (byte)boardPosition.SenderIndex, 1, (byte)boardPosition.PortIndex
                        , (ushort)boardPosition.ScanBdIndex, (ushort)512, 0, 0, 1000, "", 512, null, RecvCallback);
                serverProxy.SendRequestReadData(request);
                // The read counts only when the reply came in time and the callback's res says it
                // passed the checks; otherwise the caller's scanBoardProperty is kept.
                res = locker.WaitOne(1500, false) && res;
                if (res)
                {
                    t_ScanBoardProperty = new ScanBoardProperty();
                    // A new property object is parsed from the 512 bytes, and the caller's object
                    // is left untouched.
                    t_ScanBoardProperty.FromArray(data);
                }
                //回调函数
                void RecvCallback(object sender, Nova.Message.Common.CompletePackageRequestEventArgs requestEvent)
                {
                    var recvRequest = requestEvent.Request as Nova.Message.Common.PackageRequestReadData;
                    // All three checks must pass: the package result, the port result, and an ack
                    // code of zero.
                    if (recvRequest.PackResult == Nova.Message.Common.PackageResults.Success && recvRequest.CommResult == Nova.IO.Port.CommResults.Success && recvRequest.AckCode == 0)
                    {
                        data = new byte[512];

                        System.Array.Copy(recvRequest.Data, 0, data, 0, 512);
                        res = true;
                    }
                    else
                    {
                        res = false;
                    }
                    // Signalled on failure too, so the wait ends early instead of running the full
                    // 1.5 seconds.
                    locker.Set();
                }
            }
            else
            {
                SyveTra.GigabitSystem.Log.SystemLogCtrl.Info("GetEffectiveInfo:未获取到有效接收卡");
            }
            return t_ScanBoardProperty;
        }


        /// <summary>
        /// 寻址广播转实际地址
        /// </summary>
        /// <param name="serverProxy"></param>
        /// <param name="portName"></param>
        /// <param name="ledDisplayInfoList"></param>
        /// <param name="scanBdPosListForNCP"></param>
        /// <param name="boardPosition"></param>
        /// <returns></returns>
        private bool GetEffectiveInfo(LCTServerMessageProxy serverProxy, string portName, List<ILEDDisplayInfo> ledDisplayInfoList,
            List<ScanBoardPosition> scanBdPosListForNCP, out ScanBoardPosition boardPosition)
        {
            // Resolves a broadcast address to a real card, trying positions in list order. A
            // sender broadcast takes the first live card of any display. A port broadcast takes
            // the first live card of a display whose first card is on that sender. A card
            // broadcast becomes card 0, and a full address is used as is. For example, sender 0,
            // port 2 with a card broadcast gives (0, 2, 0).
            boardPosition = default(ScanBoardPosition);
            // A null or empty list fails, leaving boardPosition at its default.
            if (scanBdPosListForNCP == null || scanBdPosListForNCP.Count == 0)
            {
                return false;
            }
            foreach (ScanBoardPosition scanBoardPosition in scanBdPosListForNCP)
            {
                // sender 广播
                if (scanBoardPosition.SenderIndex == SystemAddress.SENDER_BROADCAST_ADDRESS)
                {
                    foreach (ILEDDisplayInfo ledDisplayInfo in ledDisplayInfoList)
                    {
                        PollingScannerRegisterAccessor.PackInfo aliveScan = NCPFileHelper.GetAliveScan(serverProxy, portName, ledDisplayInfo);
                        if (aliveScan != null)
                        {
                            boardPosition.SenderIndex = aliveScan.Sender;
                            boardPosition.PortIndex = aliveScan.Port;
                            boardPosition.ScanBdIndex = aliveScan.Scanner;
                            NCPFileHelper.BoardPosition_sendr = boardPosition;
                            return true;
                        }
                    }
                }
                else if (scanBoardPosition.PortIndex == SystemAddress.PORT_BROADCAST_ADDRESS)
                {
                    foreach (ILEDDisplayInfo ledDisplayInfo in ledDisplayInfoList)
                    {
                        ScanBoardRegionInfo firstScanBoard;
                        ledDisplayInfo.GetFirstScanBoardInList(out firstScanBoard);
                        if (scanBoardPosition.SenderIndex == firstScanBoard.SenderIndex)
                        {
                            PollingScannerRegisterAccessor.PackInfo aliveScan = NCPFileHelper.GetAliveScan(serverProxy, portName, ledDisplayInfo);
                            if (aliveScan != null)
                            {
                                boardPosition.SenderIndex = aliveScan.Sender;
                                boardPosition.PortIndex = aliveScan.Port;
                                boardPosition.ScanBdIndex = aliveScan.Scanner;
                                NCPFileHelper.BoardPosition_port = boardPosition;
                                return true;
                            }

                        }
                    }
                }
                else if (scanBoardPosition.ScanBdIndex == SystemAddress.SCANBOARD_BROADCAST_ADDRESS)
                {
                    boardPosition = scanBoardPosition;
                    boardPosition.ScanBdIndex = 0;
                    return true;
                }
                else
                {
                    // The last two branches always return, so later positions are tried only when
                    // a broadcast branch found no live card.
                    boardPosition = scanBoardPosition;
                    return true;
                }
            }

            return false;
        }


        #endregion

        /// <summary>
        /// 制作参数调整下发列表
        /// </summary>
        /// <param name="serverProxy"></param>
        /// <param name="portName"></param>
        /// <param name="adjustParamter"></param>
        /// <param name="argsAdjustInfoList"></param>
        public void GetAdjustPara(LCTServerMessageProxy serverProxy, string portName, List<ILEDDisplayInfo> ledDisplayInfo, AdjustParamter adjustParamter,
             List<ScanBoardPosition> scanBdPosListForNCP, SyveTra.GigabitSystem.Common.ScanBoardProperty ScanBoardProperty, out List<NcpArgsAdjustModel> argsAdjustInfoList)
        {
            //需要下发的参数列表
            argsAdjustInfoList = new List<NcpArgsAdjustModel>();

            // Rotation entries come first and the light-line entry last, so these two calls fix
            // the list order.
            MakeArgsAdjustInfoList_AngleRotate(serverProxy, portName, ledDisplayInfo, scanBdPosListForNCP, adjustParamter, ScanBoardProperty, ref argsAdjustInfoList);

            MakeArgsAdjustInfoList_ScannerLight(adjustParamter, ref argsAdjustInfoList);

        }


        #endregion

        #region 按选择地址，循环下发参数
        /// <summary>
        /// Sends the same register list to each position in order and stops at the first failure.
        /// Any exception is logged and returns false.
        /// </summary>
        public bool SendArgsAdjustToScanner(List<ScanBoardPosition> scanBdPosListForNCP, List<NcpArgsAdjustModel> argsAdjustInfoList)
        {
            try
            {
                foreach (var curScanBdPosListForNCP in scanBdPosListForNCP)
                {
                    SystemLogCtrl.Info("【参数调整下发】SendArgsAdjustToScanner：按选择地址，循环下发 : " + JSONHelper.ToJson(curScanBdPosListForNCP) + " ");
                    if (!SendArgsAdjustPara(scanBdPosListForNCP.IndexOf(curScanBdPosListForNCP), argsAdjustInfoList, curScanBdPosListForNCP))
                    {
                        SystemLogCtrl.Info(string.Format("{0}-{1}-{2}下发失败 ", curScanBdPosListForNCP.SenderIndex, curScanBdPosListForNCP.PortIndex, curScanBdPosListForNCP.ScanBdIndex));
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                SystemLogCtrl.Error("参数调整失败 Error:" + ex.ToString());
                return false;
            }
        }
        #endregion

        #region 按选择地址，循环下发模式文件
        /// <summary>
        /// Sends the mode file at the given path to each position in order, re-reading it for each
        /// one, and stops at the first failure.
        /// </summary>
        public bool SendNCPModeFile(List<ScanBoardPosition> scanBdPosListForNCP, string curModeFilePath)
        {
            try
            {
                foreach (var curScanBdPosListForNCP in scanBdPosListForNCP)
                {
                    SystemLogCtrl.Info("【模式下发】SendArgsAdjustToScanner：按选择地址，循环下发 : " + JSONHelper.ToJson(curScanBdPosListForNCP) + " ");
                    if (!SendModeFile(curModeFilePath, scanBdPosListForNCP.IndexOf(curScanBdPosListForNCP), curScanBdPosListForNCP))
                    {
                        SystemLogCtrl.Info(string.Format("{0}-{1}-{2}下发失败 ", curScanBdPosListForNCP.SenderIndex, curScanBdPosListForNCP.PortIndex, curScanBdPosListForNCP.ScanBdIndex));
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                SystemLogCtrl.Error("模式下发失败 Error:" + ex.ToString());
                return false;
            }
        }
        #endregion

        #region  箱体/扫描板版本比对


        /// <summary>
        /// 发送卡 所有 
        /// </summary>
        /// <param name="ncpVersion"></param>
        /// <param name="CompareRes"></param>
        private bool SenderAllSend(List<VersionItem> ncpVersion, out bool CompareRes)
        {
            // Walks every sender index below this port's equipment count. CompareRes ends up as
            // the last sender's result, and a sender whose walk fails stops the loop with false.
            var sendCount = _serverProxy.EquipmentTable[_portName].EquipTypeCount;
            CompareRes = false;
            for (int sendIndex = 0; sendIndex < sendCount; sendIndex++)
            {
                var sendCallback = SenderBoardcast(ncpVersion, sendIndex, out CompareRes);
                if (!sendCallback)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 发送卡 指定发送卡
        /// </summary>
        /// <param name="ncpVersion"></param>
        /// <param name="senderIndex"></param>
        /// <param name="CompareRes"></param>
        private bool SenderBoardcast(List<VersionItem> ncpVersion, int senderIndex, out bool CompareRes)
        {
            // Visits only ports marked as linked, each from card 0. An empty link list, such as
            // after a timeout in GetSenderLink, visits nothing and returns true with CompareRes
            // false.
            var sendLinks = GetSenderLink(senderIndex);
            CompareRes = false;
            for (int i = 0; i < sendLinks.Count; i++)
            {
                if (!sendLinks[i])
                    continue;
                var portCallback = PortBoardcast(ncpVersion, senderIndex, i, 0, out CompareRes);
                if (!portCallback)
                {
                    return false;
                }

            }


            return true;
        }

        /// <summary>
        /// 端口
        /// </summary>
        /// <param name="ncpVersion"></param>
        /// <param name="senderIndex"></param>
        /// <param name="portIndex"></param>
        /// <param name="scandIndex"></param>
        /// <param name="CompareRes"></param>
        private bool PortBoardcast(List<VersionItem> ncpVersion, int senderIndex, int portIndex, int scandIndex, out bool CompareRes)
        {
            int nullScanCount = 0;// 连续判空计数器，联续2个，就不下发了。
            CompareRes = false;
            var sendLinks = GetSenderLink(senderIndex);

            // Fails at once when the sender has no linked port or this port is unlinked. A port
            // index past the end of the list skips the second check.
            if (sendLinks.IndexOf(true, 0) < 0)
            {
                SystemLogCtrl.Info(string.Format("发送卡{0}无Link", senderIndex));
                return false;
            }

            if (sendLinks.Count > portIndex && !sendLinks[portIndex])
            {
                SystemLogCtrl.Info(string.Format("网口{0}无link", portIndex));
                return false;
            }

            // Reads cards upward from scandIndex, and a card that reads but does not match returns
            // false at once. The failure counter is never reset, so the second failed read on this
            // port ends the scan and counts as a match. For example, cards 0 to 3 matching with
            // failed reads at 4 and 5 returns true with CompareRes true.
            for (int scanIndex = scandIndex; scanIndex < 65535; scanIndex++)
            {
                var scanCallback = SingleScanboard(ncpVersion, senderIndex, portIndex, scanIndex, out CompareRes);
                if (!scanCallback)
                {
                    nullScanCount++;
                    if (nullScanCount > 1)
                    {
                        CompareRes = true;
                        break;
                    }
                    continue;
                }
                else
                {
                    if (!CompareRes)
                        return false;
                }
            }
            // If the loop runs out without two failures, CompareRes keeps the last card's
            // comparison.
            return true;
        }

        /// <summary>
        /// 扫描板
        /// </summary>
        /// <param name="ncpVersion"></param>
        /// <param name="senderIndex"></param>
        /// <param name="portIndex"></param>
        /// <param name="scandIndex"></param>
        /// <param name="CompareRes"></param>
        private bool SingleScanboard(List<VersionItem> ncpVersion, int senderIndex, int portIndex, int scandIndex, out bool CompareRes)
        {
            CompareRes = false;
            bool GetScandbardVersionres = false;
            List<VersionItem> receiverVersion;
            // The return value says whether both versions could be read. The comparison goes out
            // separately through CompareRes, which stays false when a read fails.
            if (!GetScandboardVersion(senderIndex, portIndex, scandIndex, out receiverVersion))
            {
                SystemLogCtrl.Info(string.Format("接收卡位置 {0}-{1}-{2}-回读false", senderIndex, portIndex, scandIndex));
                return false;
            }
            GetScandbardVersionres = true;
            CompareRes = CompareVersion(ncpVersion, receiverVersion);
            SystemLogCtrl.Info(string.Format("接收卡位置 {0}-{1}-{2}-compare({3})", senderIndex, portIndex, scandIndex, CompareRes));
            return GetScandbardVersionres;
        }

        #region 协议操作
        /// <summary>
        /// 获取指定发送卡端口link
        /// </summary>
        /// <param name="sendindex"></param>
        /// <returns></returns>
        private List<bool> GetSenderLink(int sendindex)
        {
            // Waits at most one second for the link states; on timeout the result is an empty
            // list. Each reported channel replaces the list, so with several channels the last one
            // handled wins.
            var senderPortLink = new SenderPortLinkStatusAccessor(_serverProxy);
            List<bool> portIndexLink = new List<bool>();
            var waitEvent = new AutoResetEvent(false);
            senderPortLink.GetSenderPortLinkStateByComSenderIndex(_portName, sendindex, statusList =>
                {
                    foreach (var channel in statusList)
                    {
                        portIndexLink = channel.LinkList;
                        waitEvent.Set();
                    }
                });
            waitEvent.WaitOne(1000);
            return portIndexLink;
        }


        /// <summary>
        /// 箱体版本获取
        /// 获取文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="versionList"></param>
        /// <returns></returns>
        public bool GetNcpFileVersion(string filePath, out List<VersionItem> versionList)
        {
            var dataPackage = new DataPackage();
            versionList = new List<VersionItem>();
            // Collects only entries labeled exactly "MCU" or "FPGA", in file order. A package with
            // neither still returns true with an empty list, which CompareVersion later rejects.
            if (!HardwareFileHandle.ParamDeSerializedXmlFromFile(HardwareFileHandle.GetHardwareConfigFilePath(filePath), ref dataPackage))
            {
                return false;
            }

            for (int i = 0; i < dataPackage.FileConfigInfoList.Count; i++)
            {
                if (dataPackage.FileConfigInfoList[i].FileLabel == "MCU" || dataPackage.FileConfigInfoList[i].FileLabel == "FPGA")
                {
                    var verItem = new VersionItem();
                    verItem.VersionName = dataPackage.FileConfigInfoList[i].Version;
                    verItem.Remark = dataPackage.FileConfigInfoList[i].Remark;
                    verItem.VersionType = dataPackage.FileConfigInfoList[i].FileLabel == "MCU" ? EVersionType.McuProgram : EVersionType.FpgaProgram;
                    versionList.Add(verItem);
                }
            }
            return true;
        }

        /// <summary>
        /// 设备版本获取
        /// </summary>
        /// <param name="scanBdPosListForNCP"></param>
        /// <param name="ncpVersion"></param>
        /// <returns></returns>
        public bool CompareVerScBd(List<ScanBoardPosition> scanBdPosListForNCP, List<VersionItem> ncpVersion)
        {
            // The walk is chosen from which parts of each position are broadcast. All three
            // broadcast means every sender. A set sender with broadcast port and card means that
            // sender's ports. A set sender and port with a broadcast card means one port. Any
            // other mix reads a single card with the values as given. The first failing walk stops
            // the loop, and the answer is the CompareRes of the last call, so an empty list gives
            // false.
            bool CompareRes = false;
            foreach (var curSBPositon in scanBdPosListForNCP)
            {
                if (curSBPositon.SenderIndex == SystemAddress.SENDER_BROADCAST_ADDRESS && curSBPositon.PortIndex == SystemAddress.PORT_BROADCAST_ADDRESS && curSBPositon.ScanBdIndex == SystemAddress.SCANBOARD_BROADCAST_ADDRESS)
                {
                    if (!this.SenderAllSend(ncpVersion, out CompareRes))
                        break;

                }
                else if (curSBPositon.SenderIndex != SystemAddress.SENDER_BROADCAST_ADDRESS && curSBPositon.PortIndex == SystemAddress.PORT_BROADCAST_ADDRESS && curSBPositon.ScanBdIndex == SystemAddress.SCANBOARD_BROADCAST_ADDRESS)
                {
                    if (!this.SenderBoardcast(ncpVersion, curSBPositon.SenderIndex, out CompareRes))
                        break;
                }
                else if (curSBPositon.SenderIndex != SystemAddress.SENDER_BROADCAST_ADDRESS && curSBPositon.PortIndex != SystemAddress.PORT_BROADCAST_ADDRESS && curSBPositon.ScanBdIndex == SystemAddress.SCANBOARD_BROADCAST_ADDRESS)
                {
                    if (!this.PortBoardcast(ncpVersion, curSBPositon.SenderIndex, curSBPositon.PortIndex, 0, out CompareRes))
                        break;
                }
                else
                {
                    if (!this.SingleScanboard(ncpVersion, curSBPositon.SenderIndex, curSBPositon.PortIndex, curSBPositon.ScanBdIndex, out CompareRes))
                        break;
                }
            }
            if (!CompareRes)
                return false;
            return true;
        }


        /// <summary>
        /// 获取指定设备版本号
        /// </summary>
        /// <param name="senderIndex"></param>
        /// <param name="portIndex"></param>
        /// <param name="scandIndex"></param>
        /// <param name="versionList"></param>
        /// <returns></returns>
        private bool GetScandboardVersion(int senderIndex, int portIndex, int scandIndex, out List<VersionItem> versionList)
        {
            // Reads FPGA first, then MCU; either failing returns false. On success the list holds
            // the two in that order.
            versionList = new List<VersionItem>();
            byte[] data = SendReadScander_FPGAProgramInfo(senderIndex, portIndex, scandIndex, (int)AddressMapping.Scanner_FPGAProgramInfoAddr, "ScanBoardFPGA", AddressMapping.Scanner_FPGAProgramInfoOccupancy);
            VersionItem vertemp;
            if (!ParseScanderInfo(senderIndex, portIndex, scandIndex, data, EVersionType.FpgaProgram, out vertemp))
            {
                return false;
            }

            versionList.Add(vertemp);
            byte[] mcuData = SendReadScander_FPGAProgramInfo(senderIndex, portIndex, scandIndex, (int)AddressMapping.Scanner_McuProgramInfoAddr, "ScanBoardMCU", AddressMapping.Scanner_McuProgramInfoOccupancy);
            VersionItem vertemp2;
            if (!ParseScanderInfo(senderIndex, portIndex, scandIndex, mcuData, EVersionType.McuProgram, out vertemp2))
            {
                return false;
            }
            versionList.Add(vertemp2);
            return true;
        }

        /// <summary>
        /// 単屏箱体检测
        /// </summary>
        /// <param name="ncpFile"></param>
        /// <param name="scanboard"></param>
        /// <returns></returns>
        private bool CompareVersion(List<VersionItem> ncpFile, List<VersionItem> scanboard)
        {
            // A one-item package must match the card's item of the same type on name and remark. A
            // two-item package needs the card to report two items and exactly two matching pairs
            // on type, name and remark. Other package sizes always fail. For example, if FPGA
            // matches but the MCU remark differs, the count is 1 and the result is false.
            if (ncpFile.Count == 1)
            {
                VersionItem ncpItem = ncpFile[0];
                var temVerInfo = scanboard.Find(x => x.VersionType == ncpItem.VersionType);
                if (temVerInfo == null)
                    return false;
                if (ncpItem.VersionName == temVerInfo.VersionName && ncpItem.Remark == temVerInfo.Remark)
                    return true;
                else
                    return false;
            }
            if (ncpFile.Count == 2)
            {
                if (scanboard.Count != 2)
                {
                    return false;
                }

                var tem = 0;
                for (int i = 0; i < ncpFile.Count; i++)
                {
                    for (int j = 0; j < scanboard.Count; j++)
                    {
                        if (ncpFile[i].VersionType == scanboard[j].VersionType && ncpFile[i].VersionName == scanboard[j].VersionName && ncpFile[i].Remark == scanboard[j].Remark)
                        {
                            tem++;
                            continue;
                        }
                    }
                }
                if (tem == 2)
                    return true;
                else
                    return false;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// 读取指定接收卡数据
        /// </summary>
        /// <param name="senderIndex"></param>
        /// <param name="portIndex"></param>
        /// <param name="scandIndex"></param>
        /// <param name="addr"></param>
        /// <param name="tag"></param>
        /// <param name="dataLength"></param>
        /// <returns></returns>
        private byte[] SendReadScander_FPGAProgramInfo(int senderIndex, int portIndex, int scandIndex, int addr, string tag, int dataLength)
        {
            // Generic read of dataLength bytes at addr from one card, used for the FPGA, MCU and
            // ID blocks alike. The reply is returned as is, and callers test it for null and
            // length.
            var respData = CommonMarsTransportOperate.CommonReceiveCommand(_serverProxy, _portName, DeviceTypes.Receiver, new ScanBoardPosition()
            {
                SenderIndex = senderIndex,
                PortIndex = portIndex,
                ScanBdIndex = scandIndex
            }
                , addr,
            tag, dataLength);

            return respData;
        }

        private bool ParseScanderInfo(int senderIndex, int portIndex, int scandIndex, byte[] data, EVersionType eVersionType, out VersionItem versionItem)
        {
            byte[] dataTemp = new byte[4];
            versionItem = new VersionItem();
            // The block must be exactly 256 bytes. Bytes 4 to 7 hold the little-endian version,
            // and bytes 8 to 129 hold the remark as UTF-8 with NUL padding trimmed from both ends.
            // Names are 1-based, so position (0, 1, 2) becomes 1, 2, 3.
            if (data != null && data.Length == 256)
            {
                Array.Copy(data, 4, dataTemp, 0, dataTemp.Length);
                versionItem.SendName = (senderIndex + 1).ToString();
                versionItem.NetName = (portIndex + 1).ToString();
                versionItem.ScannerName = (scandIndex + 1).ToString();
                versionItem.VersionType = eVersionType;
                versionItem.Remark = Encoding.UTF8.GetString(data, 8, 122).Trim((char)0x00);
                versionItem.VersionName = GetVerInfo(BytesToInt(dataTemp));
                versionItem.IsMainVersion = false;
                return true;
            }
            return false;
        }
        #endregion
        public string GetVerInfo(int ver)
        {
            byte[] vers = new byte[4];
            int shift = 0;
            StringBuilder builder = new StringBuilder();
            for (int n = 0; n < 4; n++)
            {
                vers[n] = (byte)(ver >> shift);
                shift += 8;
                if (vers[n] <= 15)
                {
                    builder.Append(vers[n].ToString("X1"));
                    builder.Append(".");
                }
                else
                {
                    builder.Append(vers[n].ToString("X2"));
                    builder.Append(".");
                }
            }
            string value = builder.ToString();
            // Always true after four parts; this drops the trailing dot.
            if (value.Length > 0)
            {
                value = value.Remove(value.Length - 1);
            }
            return value;
        }
        /// <summary>
        /// Little-endian: bytes 01 02 03 04 give 0x04030201. A top byte of 0x80 or more yields a
        /// negative int, which GetVerInfo still splits back into the same four bytes.
        /// </summary>
        private int BytesToInt(byte[] bytesData)
        {
            int chk = 0;
            for (int i = 0; i < 4; i++)
            {
                chk += ((int)bytesData[i]) << (8 * i);
            }
            return chk;
        }
        #endregion


        #region  NCP命令发送优化

        /// <summary>
        /// 用于获取第一个有效接收卡坐标
        /// </summary>
        private ScanBoardPosition _fisrstAliveAddr = new ScanBoardPosition() { SenderIndex = -1, PortIndex = -1, ScanBdIndex = -1 };

        /// <summary>
        /// -1 in any part of the backing field means no card has been recorded yet.
        /// GetScandboardVersionNew fills it from the first card whose ID, FPGA and MCU reads all
        /// succeed, and it is not reset afterwards.
        /// </summary>
        public ScanBoardPosition FisrstAliveAddr
        {
            get { return _fisrstAliveAddr; }
        }

        /// <summary>
        /// When true, the new-style walk stops after the first card it reads completely, which is
        /// enough to fill FisrstAliveAddr.
        /// </summary>
        public bool IsProgarmUpdate { get; set; }
        /// <summary>
        /// IDs in walk order, with repeats. The first ID read sets the value that every later card
        /// must match.
        /// </summary>
        public List<int> ScannerIdList { get { return _scannerId; } }


        private readonly List<int> _scannerId = new List<int>();
        /// <summary>
        /// One FPGA/MCU version pair for each fully read card, in walk order.
        /// </summary>
        public List<ReceiveCardList> ScannVersionInfo { get { return _scannVersionInfo; } }

        private readonly List<ReceiveCardList> _scannVersionInfo = new List<ReceiveCardList>();




        /// <summary>
        /// Stop flag for the new-style walk. SenderAllSendNew resets it to true; it is cleared when
        /// a card's ID is not in the list, or when IsProgarmUpdate is set and a card was read.
        /// </summary>
        private bool _isReadNext = true;

        /// <summary>
        /// Length of the ID block read from address 0: two bytes, low byte first.
        /// </summary>
        private const int _scannIdInfoLen = 2;

        /// <summary>
        /// 发送卡 所有 
        /// </summary>
        public bool SenderAllSendNew()
        {
            // Only the stop flag is reset here; the ID list, version list and first address keep
            // what earlier calls collected. Returns false once the walk was stopped, which with
            // IsProgarmUpdate set also happens after a successful first card.
            _isReadNext = true;
            var sendCount = _serverProxy.EquipmentTable[_portName].EquipTypeCount;
            for (int sendIndex = 0; sendIndex < sendCount; sendIndex++)
            {
                if (!_isReadNext)
                {
                    return _isReadNext;
                }
                else
                {
                    SenderBoardcastNew(sendIndex);
                }
            }
            return _isReadNext;
        }

        /// <summary>
        /// 发送卡 指定发送卡
        /// </summary>
        /// <param name="senderIndex"></param>
        private void SenderBoardcastNew(int senderIndex)
        {
            // Unlinked ports are skipped and each linked port is walked from card 0. A port walk
            // that ends because of the stop flag ends this sender too.
            var sendLinks = GetSenderLink(senderIndex);
            for (int i = 0; i < sendLinks.Count; i++)
            {
                if (!_isReadNext)
                {
                    return;
                }
                if (!sendLinks[i])
                    continue;
                var portCallback = PortBoardcastNew(senderIndex, i, 0);
                if (!portCallback)
                {
                    return;
                }

            }
            return;
        }

        /// <summary>
        /// 端口
        /// </summary>
        /// <param name="senderIndex"></param>
        /// <param name="portIndex"></param>
        /// <param name="scandIndex"></param>
        private bool PortBoardcastNew(int senderIndex, int portIndex, int scandIndex)
        {
            int nullScanCount = 0;// 连续判空计数器，联续2个，就不下发了。

            // Good reads do not reset the failure counter, so the second failed card read ends
            // this port. False is returned only when the stop flag is cleared.
            for (int scanIndex = scandIndex; scanIndex < 65535; scanIndex++)
            {
                if (!_isReadNext)
                {
                    return false;
                }
                var scanCallback = SingleScanboardNew(senderIndex, portIndex, scanIndex);
                if (!scanCallback)
                {
                    nullScanCount++;
                    if (nullScanCount > 1)
                    {
                        break;
                    }
                }

            }
            return true;
        }

        /// <summary>
        /// 扫描板
        /// </summary>
        /// <param name="senderIndex"></param>
        /// <param name="portIndex"></param>
        /// <param name="scandIndex"></param>
        private bool SingleScanboardNew(int senderIndex, int portIndex, int scandIndex)
        {
            if (!GetScandboardVersionNew(senderIndex, portIndex, scandIndex))
            {
                SystemLogCtrl.Info(string.Format("接收卡位置 {0}-{1}-{2}-回读false", senderIndex, portIndex, scandIndex));
                return false;
            }
            return true;
        }


        /// <summary>
        /// 获取指定设备版本号
        /// </summary>
        /// <param name="senderIndex"></param>
        /// <param name="portIndex"></param>
        /// <param name="scandIndex"></param>
        /// <returns></returns>
        private bool GetScandboardVersionNew(int senderIndex, int portIndex, int scandIndex)
        {
            var scanPos = new SyveTra.GigabitSystem.Common.ScanBoardPosition()
            {
                SenderIndex = senderIndex,
                PortIndex = portIndex,
                ScanBdIndex = scandIndex
            };

            // The ID is read first, so a card whose ID differs from those already recorded stops
            // the whole walk before its versions are read.
            byte[] data = SendReadScander_FPGAProgramInfo(senderIndex, portIndex, scandIndex, 0, "ReadScannerIDInfo", _scannIdInfoLen);
            if (data == null || data.Length < _scannIdInfoLen)
            {
                return false;
            }
            // Little-endian: bytes 0x34, 0x12 give 0x1234.
            var scannId = data[0] | (data[1] << 8);
            // The first ID is taken as is; after that, an ID not yet in the list clears the stop
            // flag. A matching ID is appended again, so the list gets one entry per card whose ID
            // was read, even if the version reads below fail.
            if (_scannerId.Count > 0 && (!_scannerId.Contains(scannId)))
            {
                _isReadNext = false;
                return false;
            }
            else
            {
                _scannerId.Add(scannId);
            }

            data = CommonMarsTransportOperate.CommonReceiveCommand(_serverProxy, _portName, DeviceTypes.Receiver, scanPos, (int)AddressMapping.Scanner_FPGAProgramInfoAddr,
                "Str_Scander_FPGAEdit", AddressMapping.Scanner_FPGAProgramInfoOccupancy);
            // Length checks use the occupancy sizes. A short or missing reply fails the card after
            // its ID has already been recorded.
            if (data == null || data.Length < AddressMapping.Scanner_FPGAProgramInfoOccupancy)
            {
                return false;
            }
            // GetVersion yields an empty string for 8 bytes or fewer, which would leave just "V".
            var fpgaVersion = "V" + GetVersion(data);

            data = CommonMarsTransportOperate.CommonReceiveCommand(_serverProxy, _portName, DeviceTypes.Receiver, scanPos, (int)AddressMapping.Scanner_McuProgramInfoAddr,
                "Str_Scander_MCUEdit", AddressMapping.Scanner_McuProgramInfoOccupancy);
            if (data == null || data.Length < AddressMapping.Scanner_McuProgramInfoOccupancy)
            {
                return false;
            }
            var mcuVersion = "V" + GetVersion(data);
            _scannVersionInfo.Add(new ReceiveCardList()
            {
                FpgaVersion = fpgaVersion,
                McuVersion = mcuVersion
            });

            // Recorded once per instance, from the first card whose three reads succeeded.
            if (_fisrstAliveAddr.SenderIndex == -1 || _fisrstAliveAddr.PortIndex == -1 || _fisrstAliveAddr.ScanBdIndex == -1)
            {
                _fisrstAliveAddr.SenderIndex = senderIndex;
                _fisrstAliveAddr.PortIndex = portIndex;
                _fisrstAliveAddr.ScanBdIndex = scandIndex;
            }
            // In update mode one readable card is enough, so the walk stops here.
            if (IsProgarmUpdate)
            {
                _isReadNext = false;
            }

            return true;
        }

        private string GetVersion(byte[] data)
        {
            // Needs more than 8 bytes and decodes bytes 4 to 7 the same way as ParseScanderInfo,
            // but without its 256-byte rule or the remark.
            if (data == null || data.Length <= 8)
            {
                return "";
            }
            byte[] dataTemp = new byte[4];
            Array.Copy(data, 4, dataTemp, 0, dataTemp.Length);
            return GetVerInfo(BytesToInt(dataTemp));
        }

        #endregion
    }
}
