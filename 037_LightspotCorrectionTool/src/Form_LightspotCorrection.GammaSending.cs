/*
 * Pushes gamma, brightness, HD-enable mode and custom gamma info to the scan boards of a screen.
 * It also switches and reads the hardware correction state, loads scan board property XML files,
 * checks coefficient edits in the selected-point grid, and applies font and language changes.
 * SetGammaDataBright resolves the ports, fills the temporary gamma table files, and builds a flat
 * array of request-name/value pairs. It passes that array to CommonMethod.SendPortData together
 * with commonMethod_SendDataEvent as the per-port sender. That handler reads the array by fixed
 * index, so the pair order in both methods must stay in step. Requests go through the shared
 * _proxy, and only the last port's requests carry the CompleteRequestDealing callback.
 */
namespace LightspotCorrectionTool
{
    using Nova.Control;
    using SyveTra.CorrectionProtocol;
    using SyveTra.GigabitSystem.ChipDataClass.ChipInterface;
    using SyveTra.GigabitSystem.Common;
    using SyveTra.GigabitSystem.Common.Chip;
    using SyveTra.GigabitSystem.Common.HardwareFiles;
    using SyveTra.GigabitSystem.Correction;
    using SyveTra.GigabitSystem.HWConfigAccessor;
    using SyveTra.GigabitSystem.Log;
    using SyveTra.GigabitSystem.MonitorClientManager;
    using SyveTra.GigabitSystem.UI;
    using SyveTra.Message.Client;
    using Nova.Resource.Language;
    using Nova.Windows.Forms;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Collections.Concurrent;
    using System.Drawing.Text;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Serialization;
    using HardwareFunctionManager.Mode;
    using GammaCoreProcess;

    
    
    public partial class Form_LightspotCorrection : System.Windows.Forms.Form, SyveTra.GigabitSystem.Common.ILCTFunctionForm
    {
        /// <summary>
        /// 设置GAMMA
        /// </summary>
        /// <param name="gamma"></param>
        /// <param name="bright"></param>
        /// <returns></returns>
        private bool SetGammaDataBright(int screenIndex, byte gamma, byte bright, SyveTra.GigabitSystem.Common.HDEnableMode hdEnable
            , bool isEnter
            , SyveTra.GigabitSystem.UI.SetGammaType setGammaType, byte customGammaData, bool isfirst=false)
        {
            string screenText = Frm_CorrectionConfig.GetLanguageInfo("ScreenText");
            string commPort = string.Empty;
            string fileTail = string.Empty;
            Dictionary<string, List<ScreenPortAddrInfo>> commportScreenPortDic = null;
            //获取设置端口
            var ret = CommonMethod.ScreenPortProcess(
                ScreenOperationMode.Screen
                , screenIndex, _selectedPortName
                , _ledDisplayList, _phyDisplayInfoList
                , out commportScreenPortDic, false);
            // If the screen index is out of range or no port map comes back, nothing is written or
            // sent and the caller gets false.
            if (ret == ScreenGetPortEnum.IndexOut)
            {
                return false;
            }
            if (commportScreenPortDic == null)
            {
                return false;
            }
            byte[] byteData;
            // Entering uses the ConstValue temporary files. Exiting switches all six paths to
            // separate "...Exit.tmp" names under TEMP_FOLDER.
            string fileName = ConstValue.TEMP_GAMMA_FILE;
            string greenFileName = ConstValue.TEMP_GREEN_GAMMA_FILE;
            string blueFileName = ConstValue.TEMP_BLUE_GAMMA_FILE;
            string extendFileName = ConstValue.TEMP_EXTEND_GAMMA_FILE;
            string extendGreenFileName = ConstValue.TEMP_EXTEND_GREEN_GAMMA_FILE;
            string extendBlueFileName = ConstValue.TEMP_EXTEND_BLUE_GAMMA_FILE;
            // The suffix is appended to every request name sent below, so enter and exit requests
            // carry distinct names.
            if (isEnter)
            {
                fileTail = "_Enter";
            }
            else
            {
                fileTail = "_Exit";
                fileName = ConstValue.TEMP_FOLDER + "TempGammaExit.tmp";
                greenFileName = ConstValue.TEMP_FOLDER + "TempGreenGammaExit.tmp";
                blueFileName = ConstValue.TEMP_FOLDER + "TempBlueGammaExit.tmp";
                extendFileName = ConstValue.TEMP_FOLDER + "TempExtendGammaExit.tmp";
                extendGreenFileName = ConstValue.TEMP_FOLDER + "TempExtendGreenGammaExit.tmp";
                extendBlueFileName = ConstValue.TEMP_FOLDER + "TempExtendBlueGammaExit.tmp";
            }
            // On exit, the tables saved for this screen in _lastInfoList are written back, if any
            // were saved. Only the red table is tested: a null or all-zero red table sends the
            // code to the hardware-read branch instead. The five other tables are written as
            // stored.
            if (!isEnter
                && _lastInfoList[screenIndex].LastGammaTable != null
                && !_lastInfoList[screenIndex].LastGammaTable.All(value => value == 0))
            {
                GammaFileCreator.WriteGammaTable(fileName, _lastInfoList[screenIndex].LastGammaTable, true);
                GammaFileCreator.WriteGammaTable(greenFileName, _lastInfoList[screenIndex].LastGreenGammaTable, true);
                GammaFileCreator.WriteGammaTable(blueFileName, _lastInfoList[screenIndex].LastBlueGammaTable, true);
                GammaFileCreator.WriteGammaTable(extendFileName, _lastInfoList[screenIndex].LastExtendGammaTable, true);
                GammaFileCreator.WriteGammaTable(extendGreenFileName, _lastInfoList[screenIndex].LastExtendGreenGammaTable, true);
                GammaFileCreator.WriteGammaTable(extendBlueFileName, _lastInfoList[screenIndex].LastExtendBlueGammaTable, true);
            }
            else
            {
                // This branch builds the tables from parameters read back from the first scan
                // board of the screen.
                ScanBoardProperty proExit = new ScanBoardProperty();
                string curPort = string.Empty;
                ScanBoardRegionInfo firstSBRegionInfo = null;
                ret = CommonMethod.GetFirstScanBoardInList(
                    ScreenOperationMode.Screen, screenIndex
                    , _selectedPortName, _ledDisplayList
                    , _phyDisplayInfoList, out curPort, out firstSBRegionInfo);
                if (ret == ScreenGetPortEnum.IndexOut)
                {
                    SystemLogCtrl.Error("#LD >> UC_OnLineCorrection >> SetGammaBright >> set screenIndex IndexOut");
                    return false;
                }

                // The request addresses that first board by the sender, port and connect index
                // from firstSBRegionInfo. ScreenIndex is set to 0 whatever screenIndex is.
                ScreenRequestParam scRequestParam = new ScreenRequestParam();
                scRequestParam.ScreenIndex = 0;
                scRequestParam.ComPort = curPort;
                scRequestParam.SenderIndex = firstSBRegionInfo.SenderIndex;
                scRequestParam.Port = firstSBRegionInfo.PortIndex;
                scRequestParam.RecvCardIndex = firstSBRegionInfo.ConnectIndex;
                var isOk = _coefManger.GetOnlineParamFromHardware(scRequestParam, out var enterParam);
                if (!isOk)
                {
                    SystemLogCtrl.Error("#LD >> UC_OnLineCorrection >> SetGammaBright >> GetOnlineParamFromHardware False");
                    return false;
                }
                // Only on the first call is the brightness byte at RecvCardParam[1] cached in
                // _tempReadBright. Every later exit restores luminance from that cached value.
                if (isfirst)
                {
                    if (enterParam?.RecvCardParam != null)
                    {
                        _tempReadBright= enterParam.RecvCardParam[1];
                    }
                }
                // The code works on a Clone of the hardware's ScanBdProp rather than the object
                // held by enterParam. When none was returned, the property is rebuilt from the raw
                // RecvCardParam bytes.
                if (enterParam.ScanBdProp != null)
                {
                    proExit = (ScanBoardProperty)enterParam.ScanBdProp.Clone();
                }
                else
                {
                    proExit.FromArray(enterParam.RecvCardParam);
                }

                // Reads the chip's special register group into proExit.ChipPropey. The bool result
                // is not checked, so a failed read leaves the chip property as cloned.
                GetSpecialGroupRegister(proExit, scRequestParam);

                // PM data is copied only for the LS9929, LS9935, LS9926 and LS9930 driver chips,
                // and other chips ignore it. The chip data object is created when null. The copy
                // length is the shorter of the two arrays: 64 bytes from hardware into a 48-byte
                // PmData copies 48, and 32 bytes leave the rest of PmData unchanged.
                if (enterParam.LS99XXChipPmData != null && enterParam.LS99XXChipPmData.Length > 0)
                {
                    if (proExit.StandardLedModuleProp.DriverChipType == ChipType.Chip_LS9929)
                    {
                        if (proExit.LS9929Data == null)
                        {
                            proExit.LS9929Data = new LS9929Data();
                        }
                        int len = Math.Min(proExit.LS9929Data.PmData.Length, enterParam.LS99XXChipPmData.Length);
                        Array.Copy(enterParam.LS99XXChipPmData, proExit.LS9929Data.PmData, len);
                    }
                    else if (proExit.StandardLedModuleProp.DriverChipType == ChipType.Chip_LS9935)
                    {
                        if (proExit.LS9935Data == null)
                        {
                            proExit.LS9935Data = new LS9935Data();
                        }
                        int len = Math.Min(proExit.LS9935Data.PmData.Length, enterParam.LS99XXChipPmData.Length);
                        Array.Copy(enterParam.LS99XXChipPmData, proExit.LS9935Data.PmData, len);
                    }
                    else if (proExit.StandardLedModuleProp.DriverChipType == ChipType.Chip_LS9926)
                    {
                        if (proExit.LS9926Data == null)
                        {
                            proExit.LS9926Data = new LS9926Data();
                        }
                        int len = Math.Min(proExit.LS9926Data.PmData.Length, enterParam.LS99XXChipPmData.Length);
                        Array.Copy(enterParam.LS99XXChipPmData, proExit.LS9926Data.PmData, len);
                    }
                    else if (proExit.StandardLedModuleProp.DriverChipType == ChipType.Chip_LS9930)
                    {
                        if (proExit.LS9930Data == null)
                        {
                            proExit.LS9930Data = new LS9930Data();
                        }
                        int len = Math.Min(proExit.LS9930Data.PmData.Length, enterParam.LS99XXChipPmData.Length);
                        Array.Copy(enterParam.LS99XXChipPmData, proExit.LS9930Data.PmData, len);
                    }
                }
                // Queries the receiving card's function list for the same board, so the 18-bit
                // gamma V2 flag is set on proExit before proExit goes to ChangeGammaTo1.
                var mpos = new LCT.Utils.Models.ScanBoardPositionNew
                {
                    SelectedPortName = scRequestParam.ComPort,
                    SenderIndex = (int)scRequestParam.SenderIndex,
                    PortIndex = (int)scRequestParam.Port,
                    ScanBdIndex = (int)scRequestParam.RecvCardIndex
                };
                var scanList = new HardwareFunctionManager.Scanborad.ScanFunctionList();
                var functionDic = scanList.GetRvCardFunction(_proxy, mpos);
                proExit.IsSupport18BitGammaV2 = functionDic[ScanFunction.ScanFunction_18BitGammaV2];
                // On enter, when ChangeGammaTo1 succeeds, only the red file is rewritten from
                // proExit.RedGammaTable. Otherwise the red, green and blue files get a curve of
                // gamma/10, e.g. gamma 28 gives 2.8. The extend files are not rewritten in this
                // branch.
                if (isEnter && GammaCoreProcess.GammaDealCore.ChangeGammaTo1(gamma, out byteData, ref proExit))
                {
                    GammaFileCreator.WriteGammaTable(fileName, proExit.RedGammaTable, true);
                }
                else
                {
                    GammaFileCreator.WriteGammaTable(fileName, gamma / 10f, true, out byteData);
                    GammaFileCreator.WriteGammaTable(greenFileName, gamma / 10f, true, out byteData);
                    GammaFileCreator.WriteGammaTable(blueFileName, gamma / 10f, true, out byteData);
                }
            }

            // The values go in name/value pairs, and the index order is what
            // commonMethod_SendDataEvent reads. Indices 0/1 hold gamma, 2/3 red file, 4/5 green,
            // 6/7 blue, 8/9 the HD mode as a string, and 10/11 brightness. Indices 12/13 hold
            // custom info and 14 to 19 the extended red, green and blue files. gamma, bright and
            // customGammaData stay boxed bytes, as the handler unboxes them as byte.
            CommonMethod.SendPortData(
                commportScreenPortDic
                , commonMethod_SendDataEvent
                , new object[]
                    {
                         "SetGammaBright_Gamma" + fileTail, gamma
                        , "SetRedGammaTable" + fileTail, fileName
                        , "SetGreenGammaTable" + fileTail, greenFileName
                        , "SetBlueGammaTable" + fileTail, blueFileName
                        , "SetHDEnable" + fileTail, hdEnable.ToString()
                        , "SetGammaBright_Bright" + fileTail, bright
                        , "SetCustomInfoData" + fileTail, customGammaData
                        ,"SetExtendRedGammaTable"+ fileTail,extendFileName
                        ,"SetExtendGreenGammaTable"+ fileTail,extendGreenFileName
                        ,"SetExtendBlueGammaTable"+ fileTail,extendBlueFileName
                    });

            // After an exit, the cached 0..255 brightness is scaled to a percentage with integer
            // division, e.g. 128*100/255 = 50. It is passed to setScreenLum for _iSelectScreen,
            // not for screenIndex.
            if (!isEnter&&setScreenLum!=null)
            {
                setScreenLum(_iSelectScreen, _tempReadBright*100/255);
            }

            return true;
        }


        /// <summary>
        /// Returns true only for the six listed driver chips. A null entry or null property on the
        /// chain yields null, which matches none of them, so the result is false. The index itself
        /// must be within _lastInfoList.
        /// </summary>
        private bool IsUnnecessarySetGamma(int screenIndex)
        {
            var chipType = this._lastInfoList[screenIndex]?.ScanBdProp?.StandardLedModuleProp
                ?.DriverChipType;

            return chipType == ChipType.Chip_SCL8080
                   || chipType == ChipType.Chip_SCL8081
                   || chipType == ChipType.Chip_XM11202G
                   || chipType == ChipType.Chip_XM11202
                   || chipType == ChipType.Chip_XM10480G
                   || chipType == ChipType.Chip_TBS5367
                ;
        }


        /// <summary>
        /// send common sdk method
        /// </summary>
        /// <param name="commPort"></param>
        /// <param name="screenPort"></param>
        /// <param name="param"></param>
        private void commonMethod_SendDataEvent(bool isLast, string commPort
            , SyveTra.GigabitSystem.Common.ScreenPortAddrInfo screenPort
            , params Object[] param)
        {
            // The guard only checks for 8 elements. The array from SetGammaDataBright carries 20,
            // and indices up to 19 are read below.
            if (param == null || param.Count() < 8)
            {
                return;
            }
            Nova.Message.Common.CompletePackageRequestEventHandler callBack = null;
            // Ports other than the last send with a null callback, so CompleteRequestDealing fires
            // only for the last port's requests.
            if (isLast)
            {
                callBack = new Nova.Message.Common.CompletePackageRequestEventHandler(CompleteRequestDealing);
            }
            // The gamma value goes out first, broadcast to every scan board on this sender and
            // port. The (byte) casts unbox, so a value boxed as anything other than byte throws
            // InvalidCastException.
            Nova.Message.Common.PackageRequestWriteData writeData = Nova.Equipment.Protocol.TGProtocol.TGProtocolParser.SetGamma(commPort,
                screenPort.SenderIndex, screenPort.PortIndex, SyveTra.GigabitSystem.Common.SystemAddress.SCANBOARD_BROADCAST_ADDRESS,
                SyveTra.GigabitSystem.Common.CommandTimeOut.SENDER_SIMPLYCOMMAND_TIMEOUT, param[0].ToString(), false, (byte)param[1],
                null, callBack);
            _proxy.SendRequestWriteData(writeData);
            SystemLogCtrl.Info("设置gamma值：" + ((byte)param[1]).ToString());
            string redfilename = param[3].ToString();
            byte[] buf = null;
            // Without the red table file only the gamma value is sent. All table, custom info, HD
            // and brightness requests are skipped for this port.
            if (!File.Exists(redfilename))
            {
                SystemLogCtrl.Info("设置SetRedGammaTable：文件不存在！");
            }
            else
            {
                // The red table is read whole into memory and sent as data. The green, blue and
                // extended tables are passed below as file paths.
                using (FileStream fs = new FileStream(param[3].ToString(), FileMode.Open,
                    FileAccess.Read))
                {
                    long length = new FileInfo(redfilename).Length;
                    buf = new byte[length];
                    fs.Read(buf, 0, (int)length);
                }
                writeData = Nova.Equipment.Protocol.TGProtocol.TGProtocolParser.SetRedGammaTableData(commPort,
                    screenPort.SenderIndex, screenPort.PortIndex, SyveTra.GigabitSystem.Common.SystemAddress.SCANBOARD_BROADCAST_ADDRESS,
                    SyveTra.GigabitSystem.Common.CommandTimeOut.SENDER_SIMPLYFILE_TIMEOUT, param[2].ToString(), false,
                    buf, null, callBack, false);
                SystemLogCtrl.Info("设置SetRedGammaTable：" + param[3].ToString());
                _proxy.SendRequestWriteData(writeData);

                Nova.Message.Common.PackageRequestWriteFile writeFile = Nova.Equipment.Protocol.TGProtocol.TGProtocolParser.SetGreenGammaTable(commPort,
                    screenPort.SenderIndex, screenPort.PortIndex, SyveTra.GigabitSystem.Common.SystemAddress.SCANBOARD_BROADCAST_ADDRESS,
                    SyveTra.GigabitSystem.Common.CommandTimeOut.SENDER_SIMPLYFILE_TIMEOUT, param[4].ToString(), false,
                    param[5].ToString(), 0, null, callBack);
                SystemLogCtrl.Info("设置SetGreenGammaTable：" + param[5].ToString());
                _proxy.SendRequestWriteFile(writeFile);

                writeFile = Nova.Equipment.Protocol.TGProtocol.TGProtocolParser.SetBlueGammaTable(commPort,
                    screenPort.SenderIndex, screenPort.PortIndex, SyveTra.GigabitSystem.Common.SystemAddress.SCANBOARD_BROADCAST_ADDRESS,
                    SyveTra.GigabitSystem.Common.CommandTimeOut.SENDER_SIMPLYFILE_TIMEOUT, param[6].ToString(), false,
                    param[7].ToString(), 0, null, callBack);
                SystemLogCtrl.Info("设置SetBlueGammaTable：" + param[7].ToString());
                _proxy.SendRequestWriteFile(writeFile);

                // The low five bits of the custom gamma byte decide whether the extended tables go
                // out. 0x14 gives 20, above 16, so they are sent. 0x30 masks to 16, so they are
                // not. After them the code waits with CustomTransform.Delay(500, 10).
                if (((byte)param[13] & 0x1F) > 16)
                {
                    writeFile = Nova.Equipment.Protocol.TGProtocol.TGProtocolParser.SetExtendRedGammaTable(commPort,
                   screenPort.SenderIndex, screenPort.PortIndex, SyveTra.GigabitSystem.Common.SystemAddress.SCANBOARD_BROADCAST_ADDRESS,
                   SyveTra.GigabitSystem.Common.CommandTimeOut.SENDER_SIMPLYFILE_TIMEOUT, param[14].ToString(), false,
                   param[15].ToString(), 0, null, callBack, false);
                    SystemLogCtrl.Info("设置SetBlueGammaTable：" + param[15].ToString());
                    _proxy.SendRequestWriteFile(writeFile);

                    writeFile = Nova.Equipment.Protocol.TGProtocol.TGProtocolParser.SetExtendGreenGammaTable(commPort,
                   screenPort.SenderIndex, screenPort.PortIndex, SyveTra.GigabitSystem.Common.SystemAddress.SCANBOARD_BROADCAST_ADDRESS,
                   SyveTra.GigabitSystem.Common.CommandTimeOut.SENDER_SIMPLYFILE_TIMEOUT, param[16].ToString(), false,
                   param[17].ToString(), 0, null, callBack, false);
                    SystemLogCtrl.Info("设置SetBlueGammaTable：" + param[17].ToString());
                    _proxy.SendRequestWriteFile(writeFile);

                    writeFile = Nova.Equipment.Protocol.TGProtocol.TGProtocolParser.SetExtendBlueGammaTable(commPort,
                   screenPort.SenderIndex, screenPort.PortIndex, SyveTra.GigabitSystem.Common.SystemAddress.SCANBOARD_BROADCAST_ADDRESS,
                   SyveTra.GigabitSystem.Common.CommandTimeOut.SENDER_SIMPLYFILE_TIMEOUT, param[18].ToString(), false,
                   param[19].ToString(), 0, null, callBack, false);
                    SystemLogCtrl.Info("设置SetBlueGammaTable：" + param[19].ToString());
                    _proxy.SendRequestWriteFile(writeFile);

                    CustomTransform.Delay(500, 10);
                }

                //2019-09-18 设置custom info必须放在延长gamma文件交互之后发
                writeData = Nova.Equipment.Protocol.TGProtocol.TGProtocolParser.SetCustomGammaConfigInfo(commPort,
                    screenPort.SenderIndex, screenPort.PortIndex, SyveTra.GigabitSystem.Common.SystemAddress.SCANBOARD_BROADCAST_ADDRESS,
                    SyveTra.GigabitSystem.Common.CommandTimeOut.SENDER_SIMPLYCOMMAND_TIMEOUT, param[12].ToString(), false, (byte)param[13],
                    null, callBack);
                _proxy.SendRequestWriteData(writeData);

                // The HD mode is parsed back from its string case-insensitively, and Enum.Parse
                // throws on an unknown name. This request is addressed by sender only, with no
                // port or scan board address.
                writeData = Nova.Equipment.Protocol.TGProtocol.TGProtocolParser.SetHDEnable(commPort,
                    screenPort.SenderIndex, SyveTra.GigabitSystem.Common.CommandTimeOut.SENDER_SIMPLYCOMMAND_TIMEOUT, param[8].ToString(), false,
                    (SyveTra.GigabitSystem.Common.HDEnableMode)Enum.Parse(typeof(SyveTra.GigabitSystem.Common.HDEnableMode), param[9].ToString(), true),
                    null, callBack);
                _proxy.SendRequestWriteData(writeData);

                // Global brightness is sent last for this port, after gamma, tables, custom info
                // and HD mode.
                writeData = Nova.Equipment.Protocol.TGProtocol.TGProtocolParser.SetGlobalBrightness(commPort,
                    screenPort.SenderIndex, screenPort.PortIndex, SyveTra.GigabitSystem.Common.SystemAddress.SCANBOARD_BROADCAST_ADDRESS,
                    SyveTra.GigabitSystem.Common.CommandTimeOut.SENDER_SIMPLYCOMMAND_TIMEOUT, param[10].ToString(), false, (byte)param[11],
                    null, callBack);
                _proxy.SendRequestWriteData(writeData);
                SystemLogCtrl.Info("设置亮度值：" + ((byte)param[11]).ToString());
            }
        }


        /// <summary>
        /// 获取GPIO
        /// </summary>
        /// <param name="scanBoardProperty"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        private bool GetSpecialGroupRegister(ScanBoardProperty scanBoardProperty, ScreenRequestParam param)
        {
            // Returns false only when an exception is caught and logged. A null read leaves the
            // chip property untouched and still returns true.
            bool ret = true;
            try
            {
                // Length and address come from the chip property's ISpecialGroupRegistor view. If
                // ChipPropey does not implement it, the cast throws and the catch returns false.
                int dataLen = ((ISpecialGroupRegistor)scanBoardProperty.ChipPropey).SpecialDataLen;
                if (scanBoardProperty.StandardLedModuleProp.DriverChipType == SyveTra.GigabitSystem.Common.ChipType.Chip_MBI5850)
                {
                    // The MBI5850 length depends on the IC count: 16 ICs give 48 + 64 + 4 = 116
                    // bytes.
                    dataLen = 48 + scanBoardProperty.ICNumber * 4 + 4;
                }

                uint addr = ((ISpecialGroupRegistor)scanBoardProperty.ChipPropey).SpecialRegisterAddr;

                byte[] registerData = CommonMarsTransportOperate.CommonReceiveCommand(_proxy,
                    param.ComPort, SyveTra.GigabitSystem.Common.DeviceTypes.MCTRL600,
                    new SyveTra.GigabitSystem.Common.ScanBoardPosition()
                    {
                        SenderIndex = param.SenderIndex,
                        PortIndex = param.Port,
                        ScanBdIndex = param.RecvCardIndex
                    }, (int)addr, "ReadSpecialRegister", dataLen);
                if (registerData != null && scanBoardProperty.ChipPropey is ISpecialGroupRegistor)
                {
                    (scanBoardProperty.ChipPropey as ISpecialGroupRegistor).FromSpecialGroupBytes(registerData);
                }
            }
            catch (Exception ex)
            {
                SystemLogCtrl.Error(ex.ToString());
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// 打开文件并序列化数据
        /// </summary>
        /// <param name="openFileName"></param>
        private bool LoadScanProFile(string openFileName, ref ScanBoardProperty scanBdProp)
        {
            // Returns true only when the XML deserializes and CopyTo into the caller's scanBdProp
            // succeeds. The caller's object is filled in place, and the ref is never reassigned.
            XmlSerializer myFormatter = null;
            StreamReader streamReader = null;
            XmlReader reader = null;
            string Message = string.Empty;
            bool result = false;
            try
            {
                // The serializer is given the extra property types from ChipDataMaker, so derived
                // chip property classes in the file can be read.
                List<Type> extendPropertyTypeArr = new List<Type>(SyveTra.GigabitSystem.ChipMaker.ChipDataMaker.GetExtendPropertyTypeArr());
                myFormatter = new XmlSerializer(typeof(ScanBoardProperty), extendPropertyTypeArr.ToArray());
                streamReader = new StreamReader(openFileName);
                reader = XmlReader.Create(streamReader);
                // A file the serializer cannot read returns false. The finally block still closes
                // both readers.
                if (!myFormatter.CanDeserialize(reader))
                {
                    result = false;
                    return result;
                }
                ScanBoardProperty tempscanBoardProperty = (ScanBoardProperty)myFormatter.Deserialize(reader);

                ChipType commonchipType = 0;
                // When ChipTypeCompatible finds a DriverChipType in the file, that type replaces
                // the deserialized one on the standard module. It also replaces it on every module
                // in the IR cabinet list, when there is one.
                if(ChipTypeCompatible.GetChipType(openFileName,"DriverChipType",out commonchipType))
                {
                    tempscanBoardProperty.StandardLedModuleProp.DriverChipType = commonchipType;
                    if (tempscanBoardProperty.IrCabinetProp != null)
                    {
                        foreach (IrRegularCabinetProperty.ModuleInIrRegularCabinet moduleIn in tempscanBoardProperty.IrCabinetProp.ModuleListInCabinet)
                        {
                            moduleIn.ModuleProperty.DriverChipType = commonchipType;
                        }
                    }
                }
                
                //修改耦合变量问题，不再会为引用，可以进行修改。

                if ( !tempscanBoardProperty.CopyTo(scanBdProp))
                {
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading or copying is logged with its stack trace and reported
                // as false.
                SystemLogCtrl.Error(ex.Message + ex.StackTrace);
                result = false;
            }
            finally
            {
                if (streamReader != null)
                {
                    streamReader.Close();
                    streamReader.Dispose();
                }
                if (reader != null)
                {
                    reader.Close();
                }
            }
            return result;
        }


        private void SetIsEnableSmartBright(int screenIndex, bool isEnable)
        {
            // Forwards to the MonitorClient singleton, always on the currently selected port.
            MonitorClient.Instance().SetIsEnableSmartBright(_selectedPortName, screenIndex, isEnable);
        }



        /// <summary>
        /// 设置硬件校正开关状态
        /// </summary>
        /// <param name="commPort"></param>
        /// <param name="senderIndex"></param>
        /// <param name="portIndex"></param>
        private void SetHWCorrectionSwitchState(string commPort, byte senderIndex, byte portIndex, bool isEnable
            , CorrectType correctType, bool isChromaCorrentionLowGray, Nova.Message.Common.CompletePackageRequestEventHandler completeCallBack)
        {
            // Broadcasts the correction switch to every scan board on this sender and port under
            // the request name "SetCorrectionOn". completeCallBack may be null.
            Nova.Message.Common.PackageRequestWriteData writeData = Nova.Equipment.Protocol.TGProtocol.TGProtocolParser.SetCorrectionOn(
                commPort,
                senderIndex, portIndex,
                 SystemAddress.SCANBOARD_BROADCAST_ADDRESS,
                CommandTimeOut.SENDER_SIMPLYCOMMAND_TIMEOUT,
                "SetCorrectionOn",
                false,
                isEnable,
                correctType,
                isChromaCorrentionLowGray, null, completeCallBack);
            _proxy.SendRequestWriteData(writeData);
        }


        /// <summary>
        /// Per-port sender for CommonMethod: it always enables correction as type18bits with
        /// low-gray chroma off and ignores param. Only the last port gets CompleteRequestDealing.
        /// </summary>
        private void commonMethod_SendSetHWCorrectionSwitchStateEvent(bool isLast, string commPort
           , ScreenPortAddrInfo screenPort, params Object[] param)
        {
            Nova.Message.Common.CompletePackageRequestEventHandler callBack = null;
            if (isLast)
            {
                callBack = new Nova.Message.Common.CompletePackageRequestEventHandler(CompleteRequestDealing);
            }
            SetHWCorrectionSwitchState(commPort, screenPort.SenderIndex, screenPort.PortIndex, true, CorrectType.type18bits,
                false, callBack);
        }


        /// <summary>
        /// 读取硬件校正开关状态
        /// </summary>
        /// <param name="senderIndex"></param>
        /// <param name="portIndex"></param>
        /// <param name="connectedIndex"></param>
        private void ReadHWCorrectionSwitchState(byte senderIndex, byte portIndex, ushort connectedIndex)
        {
            // Uses the currently selected port name.
            ReadHWCorrectionSwitchState(_selectedPortName, senderIndex, portIndex, connectedIndex);
        }

        /// <summary>
        /// 读取硬件校正开关状态
        /// </summary>
        /// <param name="senderIndex"></param>
        /// <param name="portIndex"></param>
        /// <param name="connectedIndex"></param>
        private void ReadHWCorrectionSwitchState(string commPort, byte senderIndex, byte portIndex, ushort connectedIndex)
        {
            // Reads one parameter package from the single scan board at connectedIndex. The reply
            // goes to CompleteRequestDealing under the request name "ReadOnePackageSBParameters".
            Nova.Message.Common.PackageRequestReadData ReadData = Nova.Equipment.Protocol.TGProtocol.TGProtocolParser.ReadOnePackageSBParameters(
                commPort,
                senderIndex, portIndex,
                connectedIndex,
                CommandTimeOut.SENDER_SIMPLYCOMMAND_TIMEOUT,
                "ReadOnePackageSBParameters", null,
                new Nova.Message.Common.CompletePackageRequestEventHandler(CompleteRequestDealing));
            _proxy.SendRequestReadData(ReadData);
        }

        private void dataGridView_SelectedPoint_CellValueChanged(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            // Only coefficient columns (index 4 and up) of real rows are checked. Edits made while
            // _isEditData is set pass through untouched.
            if (e.RowIndex >= 0 && e.ColumnIndex >= 4 && !_isEditData)
            {
                System.Windows.Forms.DataGridView dataGridView = sender as System.Windows.Forms.DataGridView;
                if (dataGridView == null)
                {
                    return;
                }
                // The point is taken from CurrentRow's hidden rowNo/colNo cells, not from
                // e.RowIndex. Both cells must hold boxed ints.
                int row = (int)(dataGridView.CurrentRow.Cells["rowNo"].Value);
                int col = (int)(dataGridView.CurrentRow.Cells["colNo"].Value);
                // Each grid point takes 9 coefficient slots; the three grid columns show the slots
                // m_iSubColorRed, m_iSubColorGreen and m_iSubColorBlue (0, 4 and 8 in coefficient
                // mode). For example, with m_iCols = 10, row 2 and column 3 give a base of
                // (2*10+3)*9 = 207, so the G-G coefficient is at 211.
                int pos = (row * m_iCols + col) * 9;
                int minValue = 0;
                int maxValue = 0;
                // Column 4 maps to red, 5 to green, and any later column to blue.
                switch (e.ColumnIndex)
                {
                    case 4:
                        pos += m_iSubColorRed;
                        // The allowed range is half to one and a half times the average
                        // coefficient for that sub color. An average of 200 gives 100..300.
                        minValue = (int)(m_uAvgCoef[m_iSubColorRed] / 2);
                        maxValue = (int)((m_uAvgCoef[m_iSubColorRed]) * 1.5);
                        break;
                    case 5:
                        pos += m_iSubColorGreen;
                        minValue = (int)(m_uAvgCoef[m_iSubColorGreen] / 2);
                        maxValue = (int)((m_uAvgCoef[m_iSubColorGreen]) * 1.5);
                        break;
                    default:
                        pos += m_iSubColorBlue;
                        minValue = (int)(m_uAvgCoef[m_iSubColorBlue] / 2);
                        maxValue = (int)((m_uAvgCoef[m_iSubColorBlue]) * 1.5);
                        break;
                }
                // A column that is not the current color's column (m_iColor + 4) gets the range
                // 0..512, unless m_iColor is 3.
                if (m_iColor + 4 != e.ColumnIndex && m_iColor != 3)
                {
                    minValue = 0;
                    maxValue = (int)(1 << 9);
                }
                // The upper bound is capped at 2457. An average of 2000 would give 3000, which
                // becomes 2457.
                maxValue = Math.Min(maxValue, 2457);
                // A point beyond either coefficient array leaves the cell as typed and saves
                // nothing.
                if (_coefsDB == null || _coefsDB.Length <= pos)
                {
                    return;
                }
                if (_coefsNew == null || _coefsNew.Length <= pos)
                {
                    return;
                }
                int coefNew = _coefsNew[pos];
                int coefDB = _coefsDB[pos];
                // Empty or non-numeric input is replaced with the current value from _coefsNew,
                // without saving.
                if (dataGridView.CurrentRow.Cells[e.ColumnIndex].Value == null)
                {
                    dataGridView.CurrentRow.Cells[e.ColumnIndex].Value = coefNew.ToString();
                }
                else
                {
                    string strValue = dataGridView.CurrentRow.Cells[e.ColumnIndex].Value.ToString();
                    int tempValue = 0;
                    if (!int.TryParse(strValue, out tempValue))
                    {
                        dataGridView.CurrentRow.Cells[e.ColumnIndex].Value = coefNew.ToString();
                    }
                    else
                    {
                        // A value equal to the stored _coefsDB value is accepted as is. Any other
                        // value is clamped into the range. Writing the clamped value back raises
                        // this handler again, and the clamped value then passes.
                        if (tempValue != coefDB)
                        {
                            if (tempValue > maxValue)
                            {
                                dataGridView.CurrentRow.Cells[e.ColumnIndex].Value = maxValue.ToString();
                            }
                            else if (tempValue < minValue)
                            {
                                dataGridView.CurrentRow.Cells[e.ColumnIndex].Value = minValue.ToString();
                            }
                        }
                        // SaveData runs for every numeric entry after any clamping, but the
                        // display image is redrawn only for column 4.
                        SaveData();
                        if (e.ColumnIndex == 4)
                        {
                            DrawDisplayImage(true);
                        }
                    }
                }
            }
        }

        public bool UpdateFont(System.Drawing.Font windowFont)
        {
            // Delegates to _fontAdjuster and always reports success.
            _fontAdjuster.UpdateFont(windowFont);
            return true;
        }

        public bool UpdateLanguage(string langFileName, string proxyLangName)
        {
            // The path is stored and the controls are relabelled. The form's string table is
            // loaded into _hashtable before the parameterless UpdateLanguage refresh runs. The
            // method always returns true.
            _languageFilePath = langFileName;
            MultiLanguageUtils.UpdateLanguage(langFileName, this);
            MultiLanguageUtils.ReadLanguageResource(langFileName, "Form_LightspotCorrection_String", out _hashtable);
            UpdateLanguage();
            return true;
        }
    }
}
