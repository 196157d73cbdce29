/*
 * Drives the scan-board side of single-point correction: storing coefficients to flash, uploading
 * them, resetting edited points, and entering gamma and brightness mode. It also reads back board
 * parameters, six gamma tables and the HD-enable mode. Most requests go out through _proxy with a
 * string tag and a completion callback. ReadGammaBright fires its reads without waiting, and
 * CompleteRequestDealing hands each reply to RequestComplete, which dispatches on that tag and
 * stores results in _lastInfoList at _iSelectScreen. SaveCoefsToFlash instead blocks its caller on
 * an AutoResetEvent, and the upload runs on a worker thread while one shared _frmProcessing dialog
 * is shown, refreshed and closed through UI-thread marshalling helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;

using SyveTra.GigabitSystem.Common;
using SyveTra.GigabitSystem.UI;
using SyveTra.GigabitSystem.Log;
using SyveTra.CorrectionProtocol;
using Nova.Message.Common;
using Nova.IO.Port;
using Nova.Equipment.Protocol.TGProtocol;
using RSG;

namespace LightspotCorrectionTool
{
    /// <summary>
    /// 表示Lightspot校正功能主界面类。
    /// </summary>
    public partial class Form_LightspotCorrection : System.Windows.Forms.Form, ILCTFunctionForm
    {
        #region 使用查询屏体当前状态方案等待扫描卡存储完成

        /// <summary>
        /// Returns a promise that checks the scanners of the regions in _lstScanBoardRegionInfo on
        /// _selectedPortName. It resolves true only when the check reports CheckResult.OK, and
        /// false for any other result.
        /// </summary>
        private Promise<bool> WaitScannerFinshCoefSave()
        {
            Promise<bool> p = new Promise<bool>((resolver, reject) =>
            {
                StandardLEDDisplayInfo ledinfo = new StandardLEDDisplayInfo();
                List<ScanBoardRegionInfo> lstScanRegionInfo = new List<ScanBoardRegionInfo>();

                // Only ScannerRegionList is filled in, and it refers to the form's own region list
                // rather than a new list.
                ledinfo.ScannerRegionList = _lstScanBoardRegionInfo;

                SyveTra.GigabitSystem.PollingScannerRegister.PollingScannerRegisterAccessor pollingScannerRegisterAccessor
                    = new SyveTra.GigabitSystem.PollingScannerRegister.PollingScannerRegisterAccessor(_proxy);
                pollingScannerRegisterAccessor.CheckOneScreenScannerState(_selectedPortName, ledinfo, 240)
                    .Then(re =>
                    {
                        if (re != SyveTra.GigabitSystem.PollingScannerRegister.CheckResult.OK)
                        {
                            resolver(false);
                        }
                        else
                        {
                            resolver(true);
                        }

                    });
            });
            return p;
        }
        #endregion

        #region SendRequestWriteData
        /// <summary>
        /// 通过写命令存储校正系数到FLASH中，等待请求完成后返回
        /// </summary>
        /// <param name="senderIndex"></param>
        /// <param name="isLast"></param>
        /// <param name="portIndex"></param>
        /// <returns></returns>
        private bool SaveCoefsToFlash(byte senderIndex, byte portIndex, bool isLast)
        {
            // Blocks the calling thread until the store command completes or fails to send. bRet
            // and locker are captured by the callback, so the returned value is whatever the
            // callback or the send-failure branch last wrote.
            bool bRet = true;

            PackageRequestWriteData request = null;

            string strSendTag = "SetCoefficientStore2SpiFlash";
            // The last call of a sequence uses a distinct tag so its completion can be told apart;
            // the command, address and timeout are otherwise the same.
            if (isLast)
            {
                strSendTag = "SetCoefficientStore2SpiFlash_Complete";
            }

            AutoResetEvent locker = new AutoResetEvent(false);
            // The store command goes to the scan-board broadcast address behind the given sender
            // and port, with the simple-command timeout.
            request = TGProtocolParser.SetCoefficientStore2SpiFlash(_selectedPortName,
            senderIndex, portIndex, SystemAddress.SCANBOARD_BROADCAST_ADDRESS, CommandTimeOut.SENDER_SIMPLYCOMMAND_TIMEOUT,
            strSendTag, false, 0, null, delegate(object sender, CompletePackageRequestEventArgs readResult)
            {
                PackageRequestWriteData recvRequest = readResult.Request as PackageRequestWriteData;

                // Success needs all three result codes of the request to be OK, as tested by
                // IsCompleteOK.
                bRet = IsCompleteOK(readResult.Request);

                // The callback holds for 3000 ms before releasing the waiting caller, so every
                // completion, good or bad, adds three seconds before SaveCoefsToFlash returns.
                Thread.Sleep(3000);
                locker.Set();
            });
            // When the proxy refuses the request, the event is set here so the WaitOne below
            // returns false instead of waiting on a callback.
            if (!_proxy.SendRequestWriteData(request))
            {
                bRet = false;
                locker.Set();
            }
            locker.WaitOne();

            return bRet;
        }

        /// <summary>
        /// 判断返回结果是否正确
        /// </summary>
        /// <param name="packageBase"></param>
        /// <returns></returns>
        private bool IsCompleteOK(PackageBase packageBase)
        {
            // A reply counts as good only when packaging, communication and the device
            // acknowledgement all report OK; any single failure gives false.
            if (packageBase.PackResult != PackageResults.OK ||
                packageBase.CommResult != Nova.IO.Port.CommResults.OK ||
                packageBase.AckCode != (byte)AckResults.OK)
            {
                return false;
            }
            return true;
        }
        #endregion

        #region UpLoad Correct Coefy 事件,上载校正系数
        /// <summary>
        /// 上载校正系数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_UpLoad_Click(object sender, EventArgs e)
        {
            // Nothing happens without an uploader. Otherwise the upload starts on a new thread and
            // the processing dialog is shown without a cancel button.
            if (_dviUploader != null)
            {
                System.Threading.Thread thread = new System.Threading.Thread(upLoadCoefs);
                thread.Start();
                ShowProcessingTextDialog(str_Uploadding, false);
            }
        }

        /// <summary>
        /// 上载校正系数
        /// </summary>
        private void upLoadCoefs()
        {
            // The area starts at (0,0) and spans _iScreenCols by _iScreenRows, so coefficient
            // infos are built for the full screen rather than a sub-region.
            Rectangle rectSelectedArea = new Rectangle(0, 0, _iScreenCols, _iScreenRows);

            UC_OnLineCorrection.UploadCoefsParamsters uploadCoefsParamse = new UC_OnLineCorrection.UploadCoefsParamsters();
            uploadCoefsParamse.UploadCoefsModeType = UC_OnLineCorrection.UploadCoefsMode.WriteCoefMode;

            // GetUpdateCoefLedInfos builds the write-coefficient infos for the selected screen in
            // part-operation mode, taking the values from _coefsNew.
            uploadCoefsParamse.WriteCoefsInfos = CommonMethod.GetUpdateCoefLedInfos(ScreenOperationMode.PartOperation,
                _iSelectScreen,
                _selectedPortName,
                _ledDisplayList, _phyDisplayInfoList, _coefsNew, rectSelectedArea);

            // Only the first entry of WriteCoefsInfos is uploaded, as display coefficients, so the
            // list must hold at least one entry or the indexer throws.
            _dviUploader.StartUpload(_ledDisplayList,
                _iSelectScreen, uploadCoefsParamse.WriteCoefsInfos[0].WriteCoefInfo,
                CoefType.DisplayCoef);
        }

        /// <summary>
        /// 显示正在处理对话框
        /// </summary>
        /// <param name="processText"></param>
        /// <param name="isShowCancelBtn"></param>
        private void ShowProcessingTextDialog(string processText, bool isShowCancelBtn)
        {
            // Called from worker threads as well as the UI thread. BeginInvoke queues the call on
            // the UI thread and returns at once, so the dialog may appear after the caller has
            // moved on.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new ShowProcessTextDelegate(ShowProcessingTextDialog), processText, isShowCancelBtn);
            }
            else
            {
                // A missing or disposed dialog is recreated and its ExitEvent is hooked.
                if (this._frmProcessing == null || this._frmProcessing.IsDisposed)
                {
                    this._frmProcessing = new Form_Processing();
                    this._frmProcessing.ExitEvent += new EventHandler(_frmProcessing_ExitEvent);
                }
                // A dialog that is still showing is closed and replaced, so each call starts with
                // a fresh dialog; the new one gets its own ExitEvent handler.
                if (this._frmProcessing.Visible)
                {
                    this._frmProcessing.Close();
                    this._frmProcessing = new Form_Processing();
                    this._frmProcessing.ExitEvent += new EventHandler(_frmProcessing_ExitEvent);
                }
                this._frmProcessing.IsShowCancelButton = isShowCancelBtn;
                this._frmProcessing.ShowProcessTextDialog(this, processText);
            }
        }
        private void _frmProcessing_ExitEvent(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler(_frmProcessing_ExitEvent), sender, e);
            }
        }
        /// <summary>
        /// 关闭正在处理对话框
        /// </summary>
        private void CloseProcessingText()
        {
            // Uses Invoke, so a worker-thread caller waits until the dialog is hidden, closed and
            // disposed on the UI thread. The field is then set to null, so
            // ShowProcessingTextDialog recreates the dialog and RefreshProcessText does nothing.
            if (this.InvokeRequired)
            {
                this.Invoke(new NoParasDelegate(CloseProcessingText));
            }
            else
            {
                if (this._frmProcessing != null)
                {
                    this._frmProcessing.Hide();
                    this._frmProcessing.Close();
                    this._frmProcessing.Dispose();
                    this._frmProcessing = null;
                }
            }
        }
        /// <summary>
        /// 刷新处理文本。
        /// </summary>
        private void RefreshProcessText(string processText)
        {
            // Marshalled with BeginInvoke like ShowProcessingTextDialog. A text update is dropped
            // without notice when the dialog is missing, disposed or hidden.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new RefreshProcessTextDelegate(RefreshProcessText), processText);
            }
            else
            {
                if (this._frmProcessing == null || this._frmProcessing.IsDisposed)
                {
                    return;
                }
                if (!this._frmProcessing.Visible)
                {
                    return;
                }

                _frmProcessing.RefreshText(this, processText);
            }
        }

        #endregion

        #region Reset 事件
        /// <summary>
        /// RESET单点校正系数为存储校正系数。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Reset_Click(object sender, EventArgs e)
        {
            // _isEditData stays true while cells are rewritten and the image is redrawn, and is
            // set back to false only afterwards.
            _isEditData = true;
            for (int i = 0; i < this.dataGridView_SelectedPoint.Rows.Count; i++)
            {
                // A row is acted on when the text of its select cell, in lower case, equals
                // "true".
                bool sel = this.dataGridView_SelectedPoint.Rows[i].Cells["select"].Value.ToString().ToLower() == "true";
                if (sel)
                {
                    int colNo = (int)dataGridView_SelectedPoint.Rows[i].Cells["colNo"].Value;
                    int rowNo = (int)dataGridView_SelectedPoint.Rows[i].Cells["rowNo"].Value;

                    //索引  RGB*1*9
                    int indx = (rowNo * m_iCols + colNo) * 9;
                    Point p = new Point(colNo, rowNo);

                    // Each point owns nine consecutive coefficients starting at (row * m_iCols +
                    // col) * 9. For example, col 3 and row 2 with m_iCols 10 give (20 + 3) * 9 =
                    // 207, covering 207 to 215. When the last of these, indx + 8, lies beyond
                    // _coefsDB, the loop stops and later selected rows are left unchanged.
                    if (indx + 8 >= _coefsDB.Length)
                    {
                        break;
                    }

                    // All nine values of the point are copied back from the stored _coefsDB into
                    // the working _coefsNew.
                    for (int k = 0; k < 9; k++)
                    {
                        _coefsNew[indx + k] = _coefsDB[indx + k];
                    }
                    // The grid shows three of the nine values, read at offsets m_iSubColorRed,
                    // m_iSubColorGreen and m_iSubColorBlue within the point's block.
                    dataGridView_SelectedPoint.Rows[i].Cells["rCoef"].Value = _coefsNew[indx + m_iSubColorRed];
                    dataGridView_SelectedPoint.Rows[i].Cells["gCoef"].Value = _coefsNew[indx + m_iSubColorGreen];
                    dataGridView_SelectedPoint.Rows[i].Cells["bCoef"].Value = _coefsNew[indx + m_iSubColorBlue];
                }
            }

            // The image is redrawn once after all rows are processed, and the selection list is
            // cleared after that.
            DrawDisplayImage(true);
            _isEditData = false;
            _lstSelectedPoint.Clear();
        }

        #endregion
        #region 单点校正 增加亮度设置

        /// <summary>
        /// 向所选屏体的各端口发送硬件校正开关状态
        /// </summary>
        private void setBrightCorrection()
        {
            Dictionary<string, List<ScreenPortAddrInfo>> dicPortAddrInfo = null;
            // Resolves the port addresses of the selected screen. Nothing is sent on OVERNUM or
            // when no dictionary comes back; otherwise each port is sent the hardware-correction
            // switch state through commonMethod_SendSetHWCorrectionSwitchStateEvent.
            ScreenGetPortEnum screenGetPortState = CommonMethod.ScreenPortProcess(ScreenOperationMode.PartOperation, _iSelectScreen, _selectedPortName, _ledDisplayList, _phyDisplayInfoList, out dicPortAddrInfo, false);
            if (screenGetPortState != ScreenGetPortEnum.OVERNUM)
            {
                if (dicPortAddrInfo == null)
                {
                    return;
                }
                CommonMethod.SendPortData(dicPortAddrInfo, new SendPortDataHandler(commonMethod_SendSetHWCorrectionSwitchStateEvent), null);
            }
        }

        /// <summary>
        /// 设置gamma及亮度
        /// </summary>
        private bool SetGammaBright(int screenIndex, byte gammaValue, bool isEnter, bool isfirst = false)
        {
            // IsEnterCorrenct is set to true whatever isEnter is, and smart brightness is turned
            // off before the early-return check, so both happen even when no gamma data is sent.
            _lastInfoList[screenIndex].IsEnterCorrenct = true;

            //在进入校正，需要关闭智能动态调节亮度
            this.SetIsEnableSmartBright(screenIndex,false);
            
            //点校正和亮度gamma校正模式相同
            if (IsUnnecessarySetGamma(screenIndex))
            {
                return true;
            }

            byte highDotCorrectionFileBytes;

            // GrayBit is set on the object returned by Clone, not on the stored CustomGammaInfo,
            // and the board's GrayDepth is copied into it before it is turned into bytes.
            CustomGammaInfo customGammaInfoClone = (CustomGammaInfo)_lastInfoList[screenIndex].ScanBdProp.CustomGammaInfo.Clone();

            customGammaInfoClone.GrayBit = (int)_lastInfoList[screenIndex].ScanBdProp.GrayDepth;

            CustomTransform.CustomGammaInfoToByte(customGammaInfoClone, out highDotCorrectionFileBytes);

            // The bytes are sent with the fixed value 255, HD mode ALL and the HighDotCorrection
            // type. The boolean result of SetGammaDataBright becomes this method's result.
            return SetGammaDataBright(screenIndex, gammaValue, 255,
              
                HDEnableMode.ALL, isEnter, SetGammaType.HighDotCorrection, highDotCorrectionFileBytes, isfirst);
        }

        /// <summary>
        /// 读取gamma亮度数据
        /// </summary>
        private void ReadGammaBright(int screenIndex)
        {
            // Sends eight read requests back to back without waiting for any reply. The results
            // arrive later through CompleteRequestDealing and are stored under _iSelectScreen, not
            // under screenIndex, so they only match when screenIndex equals _iSelectScreen.
            string msg = string.Empty;
            ScanBoardRegionInfo firstScanBoard = null;
            string cascadeName = string.Empty;
            ScreenGetPortEnum screenGetPortState = CommonMethod.GetFirstScanBoardInList(ScreenOperationMode.PartOperation, screenIndex, _selectedPortName, _ledDisplayList, _phyDisplayInfoList, out cascadeName, out firstScanBoard);
            // OVERNUM and a missing first scan board each log a message and return before any
            // request is sent.
            if (screenGetPortState == ScreenGetPortEnum.OVERNUM)
            {
                msg = "屏体设置超出范围！无法设置亮度和Gamma!";
                SystemLogCtrl.Info(msg);
                return;
            }
            if (null == firstScanBoard)
            {
                msg = "读取对象信息为空！";
                SystemLogCtrl.Info(msg);
                return;
            }

            // Read scan board property.

            uint TempWord4Byte = (uint)((uint)0x02 << 24);
            // The 32-bit address 0x02 << 24 = 0x02000000 is split into the high word 0x0200 and
            // the low word 0x0000. The reply, of up to MAX_PARAMETER_TABLE_LEN bytes, is tagged
            // ReadScannerParameters.
            PackageRequestReadData requestReadData = new PackageRequestReadData(cascadeName, (byte)254,
                firstScanBoard.SenderIndex,
                (byte)1,
                firstScanBoard.PortIndex,
                firstScanBoard.ConnectIndex,
                (UInt16)(TempWord4Byte >> 16),
                (UInt16)TempWord4Byte,
                (byte)0, CommandTimeOut.SENDER_SIMPLYCOMMAND_TIMEOUT, "ReadScannerParameters",
                MaxValueInfo.MAX_PARAMETER_TABLE_LEN, null, CompleteRequestDealing);

            _proxy.SendRequestReadData(requestReadData);

            // read gamma table.red
            PackageRequestReadFile readRedGammaTable = TGProtocolParser.ReadRedGammaTable(cascadeName,
                firstScanBoard.SenderIndex, firstScanBoard.PortIndex, firstScanBoard.ConnectIndex, CommandTimeOut.SENDER_SIMPLYFILE_TIMEOUT,
                "ReadRedGammaTable", ConstValue.TEMP_GAMMA_FILE, null, CompleteRequestDealing, false);
            // Each gamma table is read into its own temporary file. The tag set here is the string
            // RequestComplete matches to choose the table field, so the two must stay identical.
            _proxy.SendRequestReadFile(readRedGammaTable);
            SystemLogCtrl.Info("读取gamma表：ReadRedGammaTable:" + ConstValue.TEMP_GAMMA_FILE);

            // read gamma table.green
            readRedGammaTable = TGProtocolParser.ReadGreenGammaTable(cascadeName,
                firstScanBoard.SenderIndex, firstScanBoard.PortIndex, firstScanBoard.ConnectIndex, CommandTimeOut.SENDER_SIMPLYFILE_TIMEOUT,
                "ReadGreenGammaTable", ConstValue.TEMP_GREEN_GAMMA_FILE, null, CompleteRequestDealing, false);
            _proxy.SendRequestReadFile(readRedGammaTable);
            SystemLogCtrl.Info("读取gamma表：ReadGreendGammaTable:" + ConstValue.TEMP_GREEN_GAMMA_FILE);

            // read gamma table.blue
            readRedGammaTable = TGProtocolParser.ReadBlueGammaTable(cascadeName,
                firstScanBoard.SenderIndex, firstScanBoard.PortIndex, firstScanBoard.ConnectIndex, CommandTimeOut.SENDER_SIMPLYFILE_TIMEOUT,
                "ReadBlueGammaTable", ConstValue.TEMP_BLUE_GAMMA_FILE, null, CompleteRequestDealing, false);
            _proxy.SendRequestReadFile(readRedGammaTable);
            SystemLogCtrl.Info("读取gamma表：ReadBlueRedGammaTable:" + ConstValue.TEMP_BLUE_GAMMA_FILE);

            // read extend gamma table.red
            readRedGammaTable = TGProtocolParser.ReadExtendRedGammaTable(cascadeName,
                firstScanBoard.SenderIndex, firstScanBoard.PortIndex, firstScanBoard.ConnectIndex, CommandTimeOut.SENDER_SIMPLYFILE_TIMEOUT,
                "ReadExtendRedGammaTable", ConstValue.TEMP_EXTEND_GAMMA_FILE, null, CompleteRequestDealing, false);
            _proxy.SendRequestReadFile(readRedGammaTable);
            SystemLogCtrl.Info("读取gamma表：ReadGreendGammaTable:" + ConstValue.TEMP_EXTEND_GAMMA_FILE);

            // read extend gamma table.green
            readRedGammaTable = TGProtocolParser.ReadExtendGreenGammaTable(cascadeName,
                firstScanBoard.SenderIndex, firstScanBoard.PortIndex, firstScanBoard.ConnectIndex, CommandTimeOut.SENDER_SIMPLYFILE_TIMEOUT,
                "ReadExtendGreenGammaTable", ConstValue.TEMP_EXTEND_GREEN_GAMMA_FILE, null, CompleteRequestDealing, false);
            _proxy.SendRequestReadFile(readRedGammaTable);
            SystemLogCtrl.Info("读取gamma表：ReadGreendGammaTable:" + ConstValue.TEMP_EXTEND_GREEN_GAMMA_FILE);

            // read extend gamma table.blue
            readRedGammaTable = TGProtocolParser.ReadExtendBlueGammaTable(cascadeName,
                firstScanBoard.SenderIndex, firstScanBoard.PortIndex, firstScanBoard.ConnectIndex, CommandTimeOut.SENDER_SIMPLYFILE_TIMEOUT,
                "ReadExtendBlueGammaTable", ConstValue.TEMP_EXTEND_BLUE_GAMMA_FILE, null, CompleteRequestDealing, false);
            _proxy.SendRequestReadFile(readRedGammaTable);
            SystemLogCtrl.Info("读取gamma表：ReadBlueRedGammaTable:" + ConstValue.TEMP_EXTEND_BLUE_GAMMA_FILE);

            // read hdenable.
            PackageRequestReadData requestReadHdenable = TGProtocolParser.ReadHDEnable(cascadeName,
                firstScanBoard.SenderIndex, CommandTimeOut.SENDER_SIMPLYCOMMAND_TIMEOUT, "ReadHDEnable", null, CompleteRequestDealing);
            // HD-enable is the last request sent. Its reply, like the others, is handled by
            // RequestComplete under the ReadHDEnable tag.
            _proxy.SendRequestReadData(requestReadHdenable);
            SystemLogCtrl.Info("读取亮度值!");


        }

        /// <summary>
        /// CompleteRequest Dealing.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CompleteRequestDealing(object sender, CompletePackageRequestEventArgs e)
        {
            // Requests that are not PackageBase are ignored. Otherwise the three result codes, the
            // tag and the request go to RequestComplete.
            PackageBase packageRequest = e.Request as PackageBase;
            if (packageRequest != null)
            {
                string strTag = packageRequest.Tag;

                RequestComplete(packageRequest.PackResult, packageRequest.CommResult, (AckResults)packageRequest.AckCode, strTag, packageRequest);
            }
        }

         /// <summary>
        /// 获取发送成功后各种回应命令需要进行的操作。
        /// </summary>
        /// <param name="packageRes">封包结果类型</param>
        /// <param name="comRes">通讯结果类型</param>
        /// <param name="ackType">应答结果类型</param>
        /// <param name="strTag">标记</param>
        /// <param name="request"></param>
        private void RequestComplete(PackageResults packageRes, CommResults comRes, AckResults ackType, string strTag, PackageBase request)
        {

            // On failure, only the ReadRedGammaTable and ReadScannerParameters tags get a detailed
            // log entry, and only the red table clears _isSetGammaSuccessFul. Failures of the
            // other reads leave only the generic line above.
            string strErrorInfo = "";
            if (ackType != AckResults.OK ||
                comRes != CommResults.OK ||
                packageRes != PackageResults.OK)
            {
                SystemLogCtrl.Info(string.Format("Error!!!ackType：{0}，comRes：{1}，packageRes：{2}", ackType, comRes, packageRes));
              
                if (strTag == "ReadRedGammaTable")
                {
                    // The destination address is shown one-based, so DesAddr 0 appears as 1.
                    strErrorInfo = Frm_CorrectionConfig.GetLanguageInfo("communicationFailNotEnterCor") + (request.DesAddr + 1).ToString() 
                        + string.Format("ReadRedGammaTable : ackType >>{0} comRes >>{1} packageRes >>{2}", ackType, comRes, packageRes);
                    SystemLogCtrl.Info("获取失败："+strErrorInfo);
                    _isSetGammaSuccessFul = false;
                }
                else if (strTag == "ReadScannerParameters")
                {
                    strErrorInfo = Frm_CorrectionConfig.GetLanguageInfo("communicationFailNotEnterCor") + (request.DesAddr + 1).ToString()
                        + string.Format("ReadScannerParameters : ackType >>{0} comRes >>{1} packageRes >>{2}", ackType, comRes, packageRes);
                    SystemLogCtrl.Info("获取失败："+strErrorInfo);
                }
            }
            else
            {

                #region Read red gamma table

                // Only the red table increments _iCountSetGamma. It does so whether the table was
                // parsed or the gamma value fell back to 28.
                if (strTag == "ReadRedGammaTable")
                {
                    // The result is dropped when no screen is selected (-1), when _lastInfoList is
                    // null, or when its Count is less than _iSelectScreen. In the red case this
                    // also marks the gamma step as unsuccessful.
                    if (!(this._iSelectScreen != -1 && this._lastInfoList != null) || this._lastInfoList.Count < this._iSelectScreen)
                    {
                        _isSetGammaSuccessFul = false;
                     
                        return;
                    }
                    string file;
                    bool Result = TGProtocolParser.ParseRedGammaTable((PackageRequestReadFile)request, out file);
                    if (!Result)
                    {
                        // When parsing fails, the stored gamma value is set to 28 and the table
                        // field keeps its previous contents.
                        SystemLogCtrl.Info("读取Gamma表错误，设置为默认gamma值（28），并由该值构建表！");
                        _lastInfoList[this._iSelectScreen].ScanBdProp.GammaValue = 28;

                    }
                    else
                    {
                        // read red gamma table data.
                        using (
                            FileStream stream = new FileStream(file, System.IO.FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite))
                        {
                            // A fresh GAMMAVALUE_COUNT-byte buffer is filled from the file, which
                            // is opened with FileShare.ReadWrite. A single Read call is made, so a
                            // shorter file leaves the trailing bytes zero.
                            _lastInfoList[this._iSelectScreen].LastGammaTable = new byte[(int)MaxValue.GAMMAVALUE_COUNT];
                            stream.Read(_lastInfoList[this._iSelectScreen].LastGammaTable, 0,
                                (int)MaxValue.GAMMAVALUE_COUNT);
                        }
                    }
                    _iCountSetGamma++;
                   
                }

                #endregion

                #region Read green gamma table

                if (strTag == "ReadGreenGammaTable")
                {
                    // The green, blue and extended tables repeat the red pattern into their own
                    // fields. When the guard fails they neither increment _iCountSetGamma nor
                    // clear _isSetGammaSuccessFul.
                    if (!(this._iSelectScreen != -1 && this._lastInfoList != null) || this._lastInfoList.Count < this._iSelectScreen)
                    {
                        return;
                    }
                    string file;
                    bool Result = TGProtocolParser.ParseRedGammaTable((PackageRequestReadFile)request, out file);
                    if (!Result)
                    {
                        SystemLogCtrl.Info("读取Gamma表错误，设置为默认gamma值（28），并由该值构建表！");
                        _lastInfoList[this._iSelectScreen].ScanBdProp.GammaValue = 28;

                    }
                    else
                    {
                        // read green gamma table data.
                        using (
                            FileStream stream = new FileStream(file, System.IO.FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite))
                        {
                            _lastInfoList[this._iSelectScreen].LastGreenGammaTable = new byte[(int)MaxValue.GAMMAVALUE_COUNT];
                            stream.Read(_lastInfoList[this._iSelectScreen].LastGreenGammaTable, 0,
                                (int)MaxValue.GAMMAVALUE_COUNT);
                        }
                    }
                }

                #endregion

                #region Read blue gamma table

                if (strTag == "ReadBlueGammaTable")
                {
                    if (!(this._iSelectScreen != -1 && this._lastInfoList != null) || this._lastInfoList.Count < this._iSelectScreen)
                    {
                        return;
                    }
                    string file;
                    bool Result = TGProtocolParser.ParseRedGammaTable((PackageRequestReadFile)request, out file);
                    if (!Result)
                    {
                        SystemLogCtrl.Info("读取Gamma表错误，设置为默认gamma值（28），并由该值构建表！");
                        _lastInfoList[this._iSelectScreen].ScanBdProp.GammaValue = 28;

                    }
                    else
                    {
                        // read blue gamma table data.
                        using (
                            FileStream stream = new FileStream(file, System.IO.FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite))
                        {
                            _lastInfoList[this._iSelectScreen].LastBlueGammaTable = new byte[(int)MaxValue.GAMMAVALUE_COUNT];
                            stream.Read(_lastInfoList[this._iSelectScreen].LastBlueGammaTable, 0,
                                (int)MaxValue.GAMMAVALUE_COUNT);
                        }
                    }
                }

                #endregion

                #region Read extend red gamma table

                // The extended tables use the same guard, the same fallback to 28 and the same
                // fixed-size read as the base tables.
                if (strTag == "ReadExtendRedGammaTable")
                {
                    if (!(this._iSelectScreen != -1 && this._lastInfoList != null) || this._lastInfoList.Count < this._iSelectScreen)
                    {
                        return;
                    }
                    string file;
                    bool Result = TGProtocolParser.ParseRedGammaTable((PackageRequestReadFile)request, out file);
                    if (!Result)
                    {
                        SystemLogCtrl.Info("读取Gamma表错误，设置为默认gamma值（28），并由该值构建表！");
                        _lastInfoList[this._iSelectScreen].ScanBdProp.GammaValue = 28;

                    }
                    else
                    {
                        // read extend red gamma table data.
                        using (
                            FileStream stream = new FileStream(file, System.IO.FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite))
                        {
                            _lastInfoList[this._iSelectScreen].LastExtendGammaTable = new byte[(int)MaxValue.GAMMAVALUE_COUNT];
                            stream.Read(_lastInfoList[this._iSelectScreen].LastExtendGammaTable, 0,
                                (int)MaxValue.GAMMAVALUE_COUNT);
                        }
                    }
                }

                #endregion

                #region Read extend green gamma table

                if (strTag == "ReadExtendGreenGammaTable")
                {
                    if (!(this._iSelectScreen != -1 && this._lastInfoList != null) || this._lastInfoList.Count < this._iSelectScreen)
                    {
                        return;
                    }
                    string file;
                    bool Result = TGProtocolParser.ParseRedGammaTable((PackageRequestReadFile)request, out file);
                    if (!Result)
                    {
                        SystemLogCtrl.Info("读取Gamma表错误，设置为默认gamma值（28），并由该值构建表！");
                        _lastInfoList[this._iSelectScreen].ScanBdProp.GammaValue = 28;

                    }
                    else
                    {
                        // read extend green gamma table data.
                        using (
                            FileStream stream = new FileStream(file, System.IO.FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite))
                        {
                            _lastInfoList[this._iSelectScreen].LastExtendGreenGammaTable = new byte[(int)MaxValue.GAMMAVALUE_COUNT];
                            stream.Read(_lastInfoList[this._iSelectScreen].LastExtendGreenGammaTable, 0,
                                (int)MaxValue.GAMMAVALUE_COUNT);
                        }
                    }
                }

                #endregion

                #region Read extend blue gamma table

                if (strTag == "ReadExtendBlueGammaTable")
                {
                    if (!(this._iSelectScreen != -1 && this._lastInfoList != null) || this._lastInfoList.Count < this._iSelectScreen)
                    {
                        return;
                    }
                    string file;
                    bool Result = TGProtocolParser.ParseRedGammaTable((PackageRequestReadFile)request, out file);
                    if (!Result)
                    {
                        SystemLogCtrl.Info("读取Gamma表错误，设置为默认gamma值（28），并由该值构建表！");
                        _lastInfoList[this._iSelectScreen].ScanBdProp.GammaValue = 28;

                    }
                    else
                    {
                        // read extend blue gamma table data.
                        using (
                            FileStream stream = new FileStream(file, System.IO.FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite))
                        {
                            _lastInfoList[this._iSelectScreen].LastExtendBlueGammaTable = new byte[(int)MaxValue.GAMMAVALUE_COUNT];
                            stream.Read(_lastInfoList[this._iSelectScreen].LastExtendBlueGammaTable, 0,
                                (int)MaxValue.GAMMAVALUE_COUNT);
                        }
                    }
                }

                #endregion

                #region Read HDEnable

                else if (strTag == "ReadHDEnable")
                {
                    // This branch and the scanner-parameters branch chain with else if onto the
                    // extended-blue test. Each reply carries one tag, so at most one of them runs.
                    // Here the only guard is that _iSelectScreen is below Count.
                    if (!(this._iSelectScreen < this._lastInfoList.Count))
                    {
                        return;
                    }
                    // HDMode starts as ALL and takes the mode produced by ParseHDEnable before it
                    // is stored for the selected screen.
                    HDEnableMode HDMode = HDEnableMode.ALL;
                    TGProtocolParser.ParseHDEnable((PackageRequestReadData)request, out HDMode);
                    _lastInfoList[this._iSelectScreen].HDMode = HDMode;

                }

                #endregion

                #region Read ScanBoardProperty

                else if (strTag == "ReadScannerParameters")
                {
                    // Exactly DataLength bytes of the reply are copied into a new array, and
                    // ScanBdProp is rebuilt from them, replacing the previous object.
                    // SetGammaBright later reads CustomGammaInfo and GrayDepth from this object.
                    PackageRequestReadData packageRequestReadData = request as PackageRequestReadData;

                    byte[] retData = new byte[packageRequestReadData.DataLength];

                    Array.Copy(packageRequestReadData.Data, retData, retData.Length);
                    _lastInfoList[this._iSelectScreen].ScanBdProp = new ScanBoardProperty();
                    _lastInfoList[this._iSelectScreen].ScanBdProp.FromArray(retData);

                    // The parsed GammaValue is copied into _lstGamma only when that list exists
                    // and has an entry at _iSelectScreen.
                    if (this._lstGamma != null && this._lstGamma.Count > this._iSelectScreen && _lastInfoList[this._iSelectScreen].ScanBdProp != null)
                    {
                        this._lstGamma[this._iSelectScreen] = _lastInfoList[this._iSelectScreen].ScanBdProp.GammaValue;
                    }
                }
                #endregion
            }
        }
        #endregion
    }
}
