/*
 * Reads the receiver-card (scan board) parameters of the V3 protocol and turns them into the
 * shared ReceiverCard object. The blocks come either from the device through an IDataAccessor or
 * from the same address blocks in a parsed configuration file or bin image. Each receiver-card
 * entry point first resets the _receiverCardReadParam holder and binds _receiverCard to the
 * process-wide ReceiverCardInstance, creating that instance if it is absent. It then fills both
 * block by block, so the order of reads matters: later blocks use lengths and flags decoded from
 * earlier ones. Raw block reads go through the three ReadReceiverData overloads, which pick device
 * or file data and split device reads into requests of at most 4096 bytes. Failures come back as
 * PackageReadResult values carrying a ReadFailType, while some softer failures are only logged and
 * decoding goes on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ThirdGenProtocol;
using ProtocalLibComomon;
using ThirdGenProtocolLib;
using ScanBoardAccessor.Opration;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.FrameSplit;
using Nova.DMLayer.Common;
using Nova.SILayer.CommunicationProtocol;
using Nova.SampleFrameWork.UI.Enum;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.Common.Mvvm;
using Nova.SampleFrameWork.Utilities;
using Nova.DMLayer.Object.Mvvm;
using SI.ControllerMode.Equipment;
using Nova.DMLayer.Object.CorrectParameter;
using Common.Public.Enums;
using Common.Params;
using Common.Log;
using Nova.DMLayer.Object.Cabinet;
using ChipCommon.Factory;
using ChipCommon.Helper;
using Nova.DMLayer.Object.Helper;
using Nova.DMLayer.Object.CabinetConstruction;
using Nova.DMLayer.Object.ModuleFlash;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ChipManager;
using Nova.DMLayer.Object.ScanBoard.Mode;
using SI.ControllerNetworkLayer.XCenter;
using TBSGamma.Enums;
using TBSGamma.Modle;
using Common.ConfigAPPSet;
using Nova.DMLayer.Object.Service.Core.HighSoeedCorectPara;
using Nova.DMLayer.Object.TemperatureCalibration;
using Nova.DMLayer.Object.ProgramBin;
using Nova.DMLayer.Object.VInfo;
using Nova.DMLayer.Object.TestBlock;
using PDLayer.LibManage;

namespace ScanBoardAccessor
{
    /// <summary>
    /// Implements IParamReadCommand for the V3 protocol. Five interface members throw
    /// NotSupportedException here. Every receiver-card read writes into
    /// CommonConstValue.Instance.ReceiverCardInstance, so reads made through two different
    /// instances of this class still fill the same card.
    /// </summary>
    public class ProtocolLibV3ReadCommand : IParamReadCommand
    {
        /// <summary>
        /// Scratch holder for the raw blocks and decoded fields of one receiver-card read. Every
        /// receiver-card entry point replaces it with a new instance before reading, so fields from
        /// an earlier card never mix into the next one. The size helpers further down take their
        /// inputs from it.
        /// </summary>
        private CabinetConvertHelper.RecviverCardReadParam _receiverCardReadParam;

        /// <summary>
        /// The accessor SetCommand hands this instance; until it does (an instance made before the
        /// connection was chosen), the connection's accessor in use.
        /// </summary>
        public IDataAccessor dataAccessor
        {
            // The fallback is evaluated on every get, not cached. Until a setter call pins an
            // accessor, a change of the shared SendScanBoardParameters accessor is picked up by
            // the next read.
            get { return _dataAccessor ?? SendScanBoardParameters.Instance.Accessor; }
            set { _dataAccessor = value; }
        }

        private IDataAccessor _dataAccessor;

        /// <summary>
        /// Captured from the shared instance when this object is built, which may still be null at
        /// that moment. The receiver-card entry points rebind this field to the shared instance,
        /// creating one if needed, before they decode anything into it.
        /// </summary>
        private ReceiverCard _receiverCard = CommonConstValue.Instance.ReceiverCardInstance;

        /// <summary>
        /// The setter only replaces the field. The next receiver-card read rebinds the field to the
        /// shared instance, so a card assigned here is replaced as soon as such a read starts.
        /// </summary>
        public ReceiverCard card
        {
            get { return _receiverCard; }
            set
            {
                _receiverCard = value;
            }
        }

        /// <summary>
        /// This V3 command set does not provide this query, and the same holds for ReadCabIdBatId,
        /// ReadFlashCheck, ReadModuleId and ReadModuleProgramVersion below. Each of them throws
        /// NotSupportedException on every call.
        /// </summary>
        public byte IsSupportFlashOrProgram()
        {
            throw new NotSupportedException();
        }

        public Tuple<String,String> ReadCabIdBatId()
        {
            throw new NotSupportedException();
        }

        public PackageReadResult ReadFlashCheck()
        {
            throw new NotSupportedException();
        }

        public string ReadModuleId()
        {
            throw new NotSupportedException();
        }

        public string ReadModuleProgramVersion()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reads two 256-byte info blocks with one layout: 0x8000000 for the FPGA and 0x9000000 for
        /// the MCU. In each, bytes 4 to 7 hold a four-part version and bytes 8 to 127 a text note.
        /// The new ProgramVerInfo is attached to equip before any read, so after an exception equip
        /// keeps a ProgramInfo holding only the fields set so far.
        /// </summary>
        public bool ReadProgramVerInfo(MxControllerEquipment equip)
        {
            try
            {
                var programInfo = new ProgramVerInfo();
                equip.ProgramInfo = programInfo;
                programInfo.OutputId = (int)equip.OutputId;
                programInfo.Index = (int)equip.Index;
                PackageRequestV3 request = new PackageRequestV3();
                request.Length = 256;
                request.ScanboardAddr = 0x8000000;
                request.DataThree = dataAccessor.ReadData(request, false, equip).Data;
                // Takes 120 bytes from offset 8 as ASCII, trims whitespace, then removes NUL
                // padding. A reply shorter than 128 bytes makes GetString throw, and the catch
                // turns that into a false return.
                programInfo.FPGANote = Encoding.ASCII.GetString(request.DataThree, 8, 120).Trim().Replace("\0", "");
                // Each of bytes 4 to 7 is written as lowercase hex without padding, and the four
                // parts are joined with dots. For example, bytes 0x01, 0x0A, 0x00 and 0x1F give
                // "1.a.0.1f".
                programInfo.FPGAVersion = request.DataThree[4].ToString("x") + "." + request.DataThree[5].ToString("x") + "." + request.DataThree[6].ToString("x") + "." + request.DataThree[7].ToString("x");
                // The same request object is reused and only the address changes, so the MCU block
                // is also read with the 256-byte length set above.
                request.ScanboardAddr = 0x9000000;
                request.DataThree = dataAccessor.ReadData(request, false, equip).Data;
                programInfo.MCUNote = Encoding.ASCII.GetString(request.DataThree, 8, 120).Trim().Replace("\0", "");
                programInfo.MCUVersion = request.DataThree[4].ToString("x") + "." + request.DataThree[5].ToString("x") + "." + request.DataThree[6].ToString("x") + "." + request.DataThree[7].ToString("x");
                // The equipment's own note and version fields are written only after both blocks
                // decoded. An exception in either read therefore leaves them as they were.
                equip.FPGANote = programInfo.FPGANote;
                equip.FPGAVersion = programInfo.FPGAVersion;
                equip.MCUNote = programInfo.MCUNote;
                equip.MCUVersion = programInfo.MCUVersion;
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads 64 bytes at 0x2000220 and hands back state and data unchanged. The caller must
        /// check the state before using the bytes, because unlike the one-byte reads below the data
        /// is passed on even after a failure.
        /// </summary>
        public Tuple<PackageResult, byte[]> ReadFunctionList()
        {
            PackageReadResult packageReadResult = dataAccessor.ReadData(new PackageRequestV3
            {
                ScanboardAddr = 0x2000220, //新协议 新功能协议，与新工具同步
                Length = 64
            }, true);
            return new Tuple<PackageResult, byte[]>(packageReadResult.State, packageReadResult.Data);
        }

        /// <summary>
        /// Reads one byte at 0x2000107. The state is always copied, but the data only on success,
        /// so a failed read returns a result whose Data is left as a new PackageReadResult has it.
        /// </summary>
        public PackageReadResult ReadVideoSourceFormat()
        {
            PackageReadResult result = new PackageReadResult();
            PackageReadResult readResult = dataAccessor.ReadData(new PackageRequestV3
            {
                ScanboardAddr = 0x2000107,
                Length = 1
            }, true);
            result.State = readResult.State;
            if (readResult.State == PackageResult.Success)
            {
                result.Data = readResult.Data;
            }
            return result;
        }

        /// <summary>
        /// 读取箱体类型
        /// </summary>
        /// <param name="abstractEquipment">设备</param>
        /// <returns></returns>
        public PackageReadResult ReadNCPCabinetType(AbstractEquipment abstractEquipment)
        {
            PackageReadResult result = new PackageReadResult();
            // Same one-byte pattern, aimed at the given equipment, at 0x6000208.
            // ReadReceiverCardParam compares byte 0 of this result with
            // EServerCabinetType.IrRegularNew to choose between the XCenter path and the file or
            // device path.
            PackageReadResult readResult = dataAccessor.ReadData(new PackageRequestV3
            {
                ScanboardAddr = 0x6000208,
                Length = 1
            }, false, abstractEquipment);
            result.State = readResult.State;
            if (readResult.State == PackageResult.Success)
            {
                result.Data = readResult.Data;
            }
            return result;
        }

        /// <summary>
        /// 读取204部分寄存器
        /// </summary>
        /// <returns></returns>
        public PackageReadResult ReadLow_Effect()
        {
            PackageReadResult result = new PackageReadResult();
            // One byte at 0x20001D9, following the same rule of copying data only on success.
            PackageReadResult readResult = dataAccessor.ReadData(new PackageRequestV3
            {
                ScanboardAddr = 0x20001D9,
                Length = 1
            }, true);
            result.State = readResult.State;
            if (readResult.State == PackageResult.Success)
            {
                result.Data = readResult.Data;
            }
            return result;
        }

        /// <summary>
        /// 读取接收卡参数
        /// </summary>
        /// <returns></returns>
        public PackageReadResult ReadReceiverCardParam(AbstractEquipment abstractEquipment)
        {
            // Passes no file name and the RcfgxFile type, so the call goes through the online
            // cabinet-type check in the overload below.
            return ReadReceiverCardParam(null, ImportFileType.RcfgxFile, abstractEquipment);
        }


        /// <summary>
        /// 读取箱体参数
        /// </summary>
        /// <param name="fileName">rcfgx或rcfgx2 等箱体文件</param>
        /// <param name="type">箱体文件类型，在线读取或者本地导入</param>
        /// <param name="abstractEquipment">设备</param>
        /// <returns></returns>
        public PackageReadResult ReadReceiverCardParam(string fileName, ImportFileType type,AbstractEquipment abstractEquipment=null)
        {
            // Reset first, because SetReceiverCardParam fills this holder field by field. A holder
            // left over from a previous read would otherwise feed that card's blocks into this
            // one.
            _receiverCardReadParam = new CabinetConvertHelper.RecviverCardReadParam();
            // Ensures the process-wide card exists and points this instance at it. Every decode
            // that follows writes into that shared object, not into a private copy.
            if (CommonConstValue.Instance.ReceiverCardInstance == null)
            {
                CommonConstValue.Instance.ReceiverCardInstance = new ReceiverCard();
            }
            _receiverCard = CommonConstValue.Instance.ReceiverCardInstance;
            RcfgxFileHelper.RcfgxFileReadParam rcfgxFileReadParam;
            // Only the RcfgxFile type asks the device for its cabinet type. Any other type copies
            // the irregular-cabinet flag already held in ConstValue into the card instead.
            if (type == ImportFileType.RcfgxFile)
            {
                // The cabinet type is requested through
                // SendScanBoardParameters.Instance.ParamRead, which need not be this object.
                PackageReadResult cabinetTypeReadName = SendScanBoardParameters.Instance.ParamRead.ReadNCPCabinetType(abstractEquipment);
                // Three outcomes. A ReadFail state stops with NCPReadFail. A successful read whose
                // first byte equals IrRegularNew switches to loading the cabinet from the XCenter
                // service. Anything else, including other non-success states or empty data, is
                // handled as a regular cabinet and falls through to the file or device read.
                if (cabinetTypeReadName.State == PackageResult.ReadFail)
                {
                    //读取箱体类型失败
                    return new PackageReadResult { State = PackageResult.ReadFail, Data = null, ReadFailParamType = ReadFailType.NCPReadFail };
                }
                else if (cabinetTypeReadName.State == PackageResult.Success
                    && cabinetTypeReadName.Data != null
                    && cabinetTypeReadName.Data.Length > 0
                    && cabinetTypeReadName.Data[0] == (byte)EServerCabinetType.IrRegularNew
                    )
                {
                    //异型箱体新协议
                    List<ulong> mCode = new List<ulong> {abstractEquipment.Id};
                    // Asks the XCenter service for the rcfgx2 and bin data of this one equipment
                    // id. It uses the controller whose Ip equals SelectedEquipmentManager's
                    // ConnectionDevice, so this path needs a non-null abstractEquipment, whose Id
                    // is read.
                    var data =
                        Singleton.NormalSingleton<XCenterService>.Instance.GetCabinetBinRcfgx2(
                            Singleton.NormalSingleton<XCenterService>.Instance.ControllerXCenters.FirstOrDefault(
                                r => r.Ip == Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.ConnectionDevice),
                            mCode);
                    // A missing or empty result is a failure.
                    if (data == null || data.Count() == 0)
                    {
                        return new PackageReadResult
                        {
                            State = PackageResult.ReadFail,
                            Data = null,
                            ReadFailParamType = ReadFailType.Unkonw
                        };
                    }
                    // Both payloads arrive Base64-encoded: the rcfgx2 part decodes to UTF-8 JSON
                    // text and the bin part to raw bytes. Only the first returned entry is used.
                    // Malformed Base64 makes Convert.FromBase64String throw a FormatException,
                    // which is not caught here.
                    byte[] rcfgx2Data = Convert.FromBase64String(data[0].Rcfgx2Data.ToString());
                    string rcfgx2Str = Encoding.UTF8.GetString(rcfgx2Data);
                    // AddBinToRcfgx2 returns null when it rejects the chip or decoder type.
                    if (AddBinToRcfgx2(rcfgx2Str,Convert.FromBase64String(data[0].BinData.ToString())) == null)
                    {
                        return new PackageReadResult { State = PackageResult.ReadFail, Data = null, ReadFailParamType = ReadFailType.ChipOrDecodeTypeErr };
                    }
                    // Success on this path carries no data. The decoded parameters live in the
                    // shared ReceiverCardInstance that AddBinToRcfgx2 filled.
                    return new PackageReadResult { State = PackageResult.Success, Data = null, ReadFailParamType = ReadFailType.Unkonw };
                }
                else
                {
                    // Regular cabinet: the flag is cleared on the card and mirrored into
                    // ConstValue.IsIrRegularCabinet. The non-RcfgxFile branch reads that value
                    // back on a later call.
                    _receiverCard.Scanboard02Info.IsIrRegularNew = false;
                    ConstValue.Instance.IsIrRegularCabinet = _receiverCard.Scanboard02Info.IsIrRegularNew;
                }
            }
            else
            {
                // Takes the flag stored in ConstValue by an earlier read, so the outcome depends
                // on which read ran before.
                _receiverCard.Scanboard02Info.IsIrRegularNew = ConstValue.Instance.IsIrRegularCabinet;
            }
            // RcfgxFileHelper decides whether fileName is an rcfgx file. Its IsRcfgxFile result
            // later selects, for every block, between file data and live device reads inside
            // ReadReceiverData.
            rcfgxFileReadParam = RcfgxFileHelper.ReadRcfgxFile(fileName);
            // A recognised rcfgx file must supply both its bin and its xml part. If either is
            // null, the read stops with RcfgxFileErr before SetReceiverCardParam runs.
            if (rcfgxFileReadParam.IsRcfgxFile && (rcfgxFileReadParam.binData == null || rcfgxFileReadParam.xmlData == null))
            {
                return new PackageReadResult { State = PackageResult.ReadFail, ReadFailParamType = ReadFailType.RcfgxFileErr };
            }
            return SetReceiverCardParam(rcfgxFileReadParam, abstractEquipment);
        }


        /// <summary>
        /// 读取箱体信息,通过bin文件
        /// </summary>
        /// <param name="bin"></param>
        /// <returns></returns>
        public PackageReadResult ReadReceiverCardParam(byte[] bin)
        {
            // Wraps a raw bin image as if it came from an rcfgx file, so every block is taken from
            // the parsed bin and no device is contacted. xmlData is a non-null empty array rather
            // than null.
            RcfgxFileHelper.RcfgxFileReadParam rcfgxFileReadParam = new RcfgxFileHelper.RcfgxFileReadParam
            {
                IsRcfgxFile = true,
                binData = RcfgxFileHelper.ParseBinData(bin),
                xmlData = new byte[0]
            };
            return ReadReceiverCardParam(rcfgxFileReadParam);
        }


        /// <summary>
        /// 通过参数读取箱体信息
        /// </summary>
        /// <param name="rcfgxFileReadParam"></param>
        /// <returns></returns>
        private PackageReadResult ReadReceiverCardParam(RcfgxFileHelper.RcfgxFileReadParam rcfgxFileReadParam)
        {
            // Same reset and shared-card binding as the public file overload, without the
            // cabinet-type check. SetReceiverCardParam gets no equipment, which the bin overload
            // does not need because it sets IsRcfgxFile.
            _receiverCardReadParam = new CabinetConvertHelper.RecviverCardReadParam();
            if (CommonConstValue.Instance.ReceiverCardInstance == null)
            {
                CommonConstValue.Instance.ReceiverCardInstance = new ReceiverCard();
            }
            _receiverCard = CommonConstValue.Instance.ReceiverCardInstance;
            return SetReceiverCardParam(rcfgxFileReadParam);
        }


        /// <summary>
        /// 将逻辑bin数据添加到rcfgx2数据里
        /// </summary>
        /// <param name="rcfgx2Data">读取到的rcfgx2</param>
        /// <param name="binData">读取到的bin文件</param>
        /// <returns></returns>
        public ReceiverCard AddBinToRcfgx2(String rcfgx2Data,byte[] binData)
        {
            // Indexes the bin by start address. When two packages share an address, the first one
            // is kept and later ones are skipped, so Add never meets a duplicate key.
            Dictionary<uint, byte[]> binDataDic = new Dictionary<uint, byte[]>();
            List<IPackage> binPackages=NormalSingleton<DataAccessorMars>.Instance.ChangeBinToPackages(binData);
            foreach (var item in binPackages)
            {
                if (binDataDic.Keys.Contains((item as PackageRequestV3).ScanboardAddr))
                {
                    continue;
                }
                binDataDic.Add((item as PackageRequestV3).ScanboardAddr, (item as PackageRequestV3).DataThree);
            }

            // Same holder reset and shared-card binding as the other entry points. Everything
            // below decodes into the shared card.
            _receiverCardReadParam = new CabinetConvertHelper.RecviverCardReadParam();
            if (CommonConstValue.Instance.ReceiverCardInstance == null)
            {
                CommonConstValue.Instance.ReceiverCardInstance = new ReceiverCard();
            }
            _receiverCard = CommonConstValue.Instance.ReceiverCardInstance;
            //箱体基础参数(0200000)
            _receiverCardReadParam.Address200Data = binDataDic[(uint)(ThirdGenerationAddressMappingScanBoard.ScannerCapabilityParamAddr)];
            // When the stored block is not exactly 512 bytes, this rebuilds it in a zeroed
            // 512-byte buffer. Each package whose hex address starts with 20000 is placed at its
            // offset from 0x2000000. For example, a 64-byte package at 0x2000080 fills bytes 128
            // to 191.
            if (_receiverCardReadParam.Address200Data.Length != 512)
            {
                byte[] bin200 = new byte[512];
                foreach (IPackage item in binPackages)
                {
                    var package = item as PackageRequestV3;
                    if (package.ScanboardAddr.ToString("x").StartsWith("20000"))
                    {
                        // Packages that would run past 0x2000200 are skipped so the copy never
                        // overflows the 512-byte buffer.
                        if (package.ScanboardAddr + package.DataThree.Length <= 0x2000200)
                        {
                            Array.Copy(package.DataThree, 0, bin200, package.ScanboardAddr - 0x200_0000, package.DataThree.Length);

                        }
                    }

                }
                _receiverCardReadParam.Address200Data = bin200;
            }

            // Decodes the block twice, once into the read holder and once into the card itself.
            // The checks below then read DriverChipID, DriverTypePro, DecodeType and DecodeTypePro
            // from the holder.
            NormalSingleton<ReceiverCardDataReadOperate>.Instance.ScanBoardParamFromBytes(_receiverCardReadParam.Address200Data, ref _receiverCardReadParam);
            NormalSingleton<ReceiverCardOperate>.Instance.Address200DataToScanBoard(_receiverCardReadParam.Address200Data, ref _receiverCard, true);
            // Temperature calibration is decoded from the capability entry exactly as stored in
            // the bin, not from the rebuilt buffer. This happens only when the card already has a
            // TempCalibrationInfo.
            _receiverCard.TempCalibrationInfo?.BytesToTemperatureCalibrationInfo(binDataDic[(uint)(ThirdGenerationAddressMappingScanBoard.ScannerCapabilityParamAddr)]);
            bool isChipExists;
            bool isConflict;
            bool isDecode;
            bool isExistDecode;
            // All four checks must pass. The driver chip id is known, the chip id and
            // DriverTypePro pair is registered, DecodeType is a defined ModuleDecodeType value,
            // and a decode chip with the same code and DecodeTypePro exists. Unlike
            // SetReceiverCardParam, the pair check applies here whatever the source.
            isChipExists = ChipFactoryHelper.IsChipExists((string)new ModuleChipType((int)_receiverCardReadParam.DriverChipID), false);
            isConflict = !ChipFactoryHelper.IsChipExists((int)_receiverCardReadParam.DriverChipID, _receiverCardReadParam.DriverTypePro);
            isDecode = Enum.IsDefined(typeof(ModuleDecodeType), ((int)_receiverCardReadParam.DecodeType));
            isExistDecode = ChipCommon.Model.ArrayChipMarker.Instance.GetAllDecodeChipInfo().Exists(p => p.DecodeTypePro == _receiverCardReadParam.DecodeTypePro && p.ChipCode == _receiverCardReadParam.DecodeType);

            if (!(isChipExists == true && isConflict == false && isDecode == true && isExistDecode == true))
            {
                return null;
            }
            // The 0x2000400 block is optional. When it is absent the holder keeps null, which
            // skips the transition thresholds and leaves the low-gray flag off.
            if (binDataDic.ContainsKey(0x2000400))
            {
                _receiverCardReadParam.Address200Offset400Data = binDataDic[0x2000400];
            }
            if (FunctionConfigHelper.ControlParam.IsTransitionRangeEnable && _receiverCardReadParam.Address200Offset400Data != null)
            {

                // Bytes 193, 194 and 195 of the 0x2000400 block are the R, G and B transition
                // values, widened to ushort. They are applied only while the transition-range
                // feature is switched on.
                _receiverCard.ConstData.CabinetConstructionInfo.PropertySet.FourthCorrectParameter.CorrectionThreshold.TransitionR = (ushort)_receiverCardReadParam.Address200Offset400Data[193];
                _receiverCard.ConstData.CabinetConstructionInfo.PropertySet.FourthCorrectParameter.CorrectionThreshold.TransitionG = (ushort)_receiverCardReadParam.Address200Offset400Data[194];
                _receiverCard.ConstData.CabinetConstructionInfo.PropertySet.FourthCorrectParameter.CorrectionThreshold.TransitionB = (ushort)_receiverCardReadParam.Address200Offset400Data[195];
            }

            //软件化使用
            if (binDataDic.ContainsKey((uint)(ThirdGenerationAddressMappingScanBoard.SoftWareSpaceAddr)))
            {
                _receiverCardReadParam.SoftWareSpaceData = binDataDic[(uint)(ThirdGenerationAddressMappingScanBoard.SoftWareSpaceAddr)];
                _receiverCard.NcpSpace = Opration.CovertOperate.ConvertDataToNcpSpace(_receiverCardReadParam.SoftWareSpaceData);//更新软件化使用space
                Opration.CovertOperate.UpdateSoftWareInfoToCard(_receiverCard);
                // Byte 342 is a marker: only when it equals ModuleThreshodeConfigMagic are the
                // threshold bytes decoded. Voltages are stored in tenths, so a byte of 50 becomes
                // 5.0. Temperatures use a sign-and-magnitude byte: values of 128 and above are
                // negative, so 138 (0x8A) becomes -10 while 60 stays 60.
                if (_receiverCardReadParam.SoftWareSpaceData[342] == (byte)EModuleThreshodeParamAddress.ModuleThreshodeConfigMagic)
                {
                    //模组门限值设置
                    _receiverCard.ControlParam.ModuleThreshodeConfig = new Nova.DMLayer.Object.ScanBoard.Mode.ModuleThreshodeParam
                    {
                        VoltageFaultMinVal = (double)(decimal)(_receiverCardReadParam.SoftWareSpaceData[(int)EModuleThreshodeParamAddress.VoltageFaultMin]) / 10,
                        VoltageFaultMaxVal = (double)(decimal)(_receiverCardReadParam.SoftWareSpaceData[(int)EModuleThreshodeParamAddress.VoltageFaultMax]) / 10,
                        TempFaultMinVal = (_receiverCardReadParam.SoftWareSpaceData[(int)EModuleThreshodeParamAddress.TempFaultMin] >= 128) ? -(_receiverCardReadParam.SoftWareSpaceData[(int)EModuleThreshodeParamAddress.TempFaultMin] - 128) : _receiverCardReadParam.SoftWareSpaceData[(int)EModuleThreshodeParamAddress.TempFaultMin],
                        TempFaultMaxVal = (_receiverCardReadParam.SoftWareSpaceData[(int)EModuleThreshodeParamAddress.TempFaultMax] >= 128) ? -(_receiverCardReadParam.SoftWareSpaceData[(int)EModuleThreshodeParamAddress.TempFaultMax] - 128) : _receiverCardReadParam.SoftWareSpaceData[(int)EModuleThreshodeParamAddress.TempFaultMax],
                        TempWarnMinVal = (_receiverCardReadParam.SoftWareSpaceData[(int)EModuleThreshodeParamAddress.TempWarnMin] >= 128) ? -(_receiverCardReadParam.SoftWareSpaceData[(int)EModuleThreshodeParamAddress.TempWarnMin] - 128) : _receiverCardReadParam.SoftWareSpaceData[(int)EModuleThreshodeParamAddress.TempWarnMin],
                        TempWarnMaxVal = (_receiverCardReadParam.SoftWareSpaceData[(int)EModuleThreshodeParamAddress.TempWarnMax] >= 128) ? -(_receiverCardReadParam.SoftWareSpaceData[(int)EModuleThreshodeParamAddress.TempWarnMax] - 128) : _receiverCardReadParam.SoftWareSpaceData[(int)EModuleThreshodeParamAddress.TempWarnMax],
                    };
                }
                // Byte 8 of the software space records the cabinet type. The card flag and
                // ConstValue are both set from it, and the same byte picks the irregular-new
                // conversion further down.
                _receiverCard.Scanboard02Info.IsIrRegularNew = _receiverCardReadParam.SoftWareSpaceData[8] == (byte)EServerCabinetType.IrRegularNew;
                ConstValue.Instance.IsIrRegularCabinet = _receiverCard.Scanboard02Info.IsIrRegularNew;
            }


            // The small point table, scan sequence and irregular cabinet blocks are required in
            // the bin. A missing address throws KeyNotFoundException from the indexer.
            _receiverCardReadParam.ModulePointTable = binDataDic[(uint)(ThirdGenerationAddressMappingScanBoard.ModuleRunLineTableAddr)];
            _receiverCardReadParam.ModuleScanSequence = binDataDic[(uint)ThirdGenerationAddressMappingScanBoard.Module_ScanSequenceInfoAddr];
            _receiverCardReadParam.IrCabinetData = binDataDic[(uint)(ThirdGenerationAddressMappingScanBoard.ScannerIrCanbinetCfgAddr)];

            // Irregular-new cabinets are converted from the irregular cabinet data together with
            // the capability block. Everything else goes through
            // IrregularCabinetDataToReceiverCard. A bin without software space takes the else
            // branch, because the null-conditional index yields null, which never equals
            // IrRegularNew.
            if (_receiverCardReadParam.SoftWareSpaceData?[8] == (byte)EServerCabinetType.IrRegularNew)
            {
                CabinetConstructionInfo cabinetConstructionInfo = _receiverCard.ConstData.CabinetConstructionInfo;
                CabinetConvertHelper.IrRegularCabinetToCabinet(_receiverCardReadParam.IrCabinetData, _receiverCardReadParam.Address200Data, ref cabinetConstructionInfo);
            }
            else if (!NormalSingleton<ReceiverCardDataReadOperate>.Instance.IrregularCabinetDataToReceiverCard(_receiverCardReadParam, ref _receiverCard))//箱体构建参数
            {
                // A conversion failure is only logged, and decoding continues with whatever the
                // card holds.
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "ProtocolLibV3ReadCommand=>ReadReceiverCardParam",
                    Content = "箱体信息解析失败！",
                    ErrLevel = ErrLevel.ERROR
                });
            }
            // Copies the driver chip type and its type pro back from the card's construction info
            // into the holder. Later users of the holder then see the card's values rather than
            // the raw capability ones.
            _receiverCardReadParam.DriverChipID = (ushort)_receiverCard.ConstData.CabinetConstructionInfo.ModuleDriverChipType;
            _receiverCardReadParam.DriverTypePro = _receiverCard.ConstData.CabinetConstructionInfo.ModuleDriverTypePro;



            //更新箱体构建以及箱体构造的信息

            ReceiverCard upReceiverCard = Newtonsoft.Json.JsonConvert.DeserializeObject<ReceiverCard>(rcfgx2Data);
            // The rcfgx2 JSON is deserialized into a separate ReceiverCard only to borrow its
            // module point layouts. Each non-blank ModulePointInfoStr is copied onto every module
            // of the shared card with the same ModuleTypeId. Module types missing from the JSON
            // keep their current strings.
            foreach (var item in upReceiverCard.ConstData.CabinetConstructionInfo.ModuleInfos)
            {
                if (string.IsNullOrWhiteSpace(item.ModulePointInfoStr))
                {
                    continue;
                }
                _receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos.Where(r => r.ModuleTypeId == item.ModuleTypeId).ToList().ForEach(k => k.ModulePointInfoStr = item.ModulePointInfoStr);
            }

            // Every module then rebuilds its point data from its string, so this pass has to run
            // after the copy above.
            foreach (var item in  _receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos)
            {
                item.FromModulePointInfoStr();
            }
            //读取灯板Flash拓扑结构
            if (_receiverCard.ConstData.ModuleFlashInfo == null)
            {
                _receiverCard.ConstData.ModuleFlashInfo = new ModuleFlashInfo();
            }
            // The light-plank flash topology block is also required. ModuleFlashInfo is created
            // first so the decoder has an object to fill.
            _receiverCard.ConstData.ModuleFlashInfo.BytesToLightPlankFlashTopology(binDataDic[(uint)(ThirdGenerationAddressMappingScanBoard.LightPlankFlashTopologyAddr)]);
            // The register length depends on module 0's driver chip type, which is known only
            // after the construction info was decoded above. When the bin carries register data it
            // is applied. Otherwise the card gets RegGroupCnt empty RegValueGroup entries.
            int regReadLength = GetChipRegisterReadLength();
            if (regReadLength > 0)
            {
                if (binDataDic.ContainsKey((uint)ThirdGenerationAddressMappingScanBoard.Register5359Addres)
                    && binDataDic[(uint)(ThirdGenerationAddressMappingScanBoard.Register5359Addres)]?.Length > 0)
                {
                    _receiverCardReadParam.ChipRegGoupsData = binDataDic[(uint)ThirdGenerationAddressMappingScanBoard.Register5359Addres];
                    LogHelper.WriteLog(new MsgInfo
                    {
                        Caption = $"AddBinToRcfgx2读取1B000000寄存器个数>0：{_receiverCardReadParam.ChipRegGoupsData?.Length}",
                        ErrLevel = ErrLevel.ERROR
                    });
                    NormalSingleton<ReceiverCardDataReadOperate>.Instance.UpdateScanBoardChipRegister(_receiverCardReadParam, _receiverCard);
                }
                else
                {
                    ChipBaseProp baseProp = NormalSingleton<ChipManager>.Instance.GetChipBaseProp(
                        (ModuleChipType)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType);
                    _receiverCard.ConstData.ChipRegisterGroups = new RegValueGroup[baseProp.RegGroupCnt];
                    for (int index = 0; index < baseProp.RegGroupCnt; index++)
                    {
                        _receiverCard.ConstData.ChipRegisterGroups[index] = new RegValueGroup();
                    }
                }
            }


            CorrectParameter correctParam = _receiverCard.ConstData.CabinetConstructionInfo.PropertySet.FourthCorrectParameter;
            //低灰时频
            bool? lowGrayCorrectEn;
            // Byte 158 of the 0x2000400 block drives the low-gray flag: 0x05 means enabled and any
            // other byte means disabled. A missing block gives null, which the next assignment
            // also turns into false.
            if (_receiverCardReadParam.Address200Offset400Data?[158] == null)
            {
                lowGrayCorrectEn = null;
            }
            else
            {
                lowGrayCorrectEn = (_receiverCardReadParam.Address200Offset400Data?[158] == (byte) 0x05)
                    ? true
                    : false;
            }
            correctParam.LowGrayCorrectEn = (lowGrayCorrectEn == true) ? true : false;
            // The color-gamut block and the R, G and B fine gray coefficient blocks are optional.
            // Each is kept only when present and non-empty; otherwise its holder field stays null.
            if (binDataDic.ContainsKey((uint)ThirdGenerationAddressMappingScanBoard.ColorAdjustDataAddr) && binDataDic[(uint)ThirdGenerationAddressMappingScanBoard.ColorAdjustDataAddr]?.Length > 0)
            {
                _receiverCardReadParam.ColorGamutData = binDataDic[(uint)(ThirdGenerationAddressMappingScanBoard.ColorAdjustDataAddr)];
            }
            if (binDataDic.ContainsKey((uint)(ThirdGenerationAddressMappingScanBoard.RGrayScaleCoefAddr))
                && binDataDic[(uint)(ThirdGenerationAddressMappingScanBoard.RGrayScaleCoefAddr)]?.Length > 0)
            {
                _receiverCardReadParam.RPreciseGrayCoefData = binDataDic[(uint)(ThirdGenerationAddressMappingScanBoard.RGrayScaleCoefAddr)];
            }
            if (binDataDic.ContainsKey((uint)(ThirdGenerationAddressMappingScanBoard.GGrayScaleCoefAddr))
              && binDataDic[(uint)(ThirdGenerationAddressMappingScanBoard.GGrayScaleCoefAddr)]?.Length > 0)
            {
                _receiverCardReadParam.GPreciseGrayCoefData = binDataDic[(uint)(ThirdGenerationAddressMappingScanBoard.GGrayScaleCoefAddr)];
            }
            if (binDataDic.ContainsKey((uint)(ThirdGenerationAddressMappingScanBoard.BGrayScaleCoefAddr))
              && binDataDic[(uint)(ThirdGenerationAddressMappingScanBoard.BGrayScaleCoefAddr)]?.Length > 0)
            {
                _receiverCardReadParam.BPreciseGrayCoefData = binDataDic[(uint)(ThirdGenerationAddressMappingScanBoard.BGrayScaleCoefAddr)];
            }
            // TemperatureCalibrationInfoNew is created on demand so both decoders below, and the
            // AutoMode assignment, have an object to write to.
            if (_receiverCard.TemperatureCalibrationInfoNew == null)
            {
                _receiverCard.TemperatureCalibrationInfoNew = new TemperatureCalibrationInfoNew();
            }
            if (binDataDic.ContainsKey((uint)ThirdGenerationAddressMappingScanBoard.TemperatureCalibrationInfoNewRamAddr)
                && binDataDic[(uint)ThirdGenerationAddressMappingScanBoard.TemperatureCalibrationInfoNewRamAddr]?.Length > 0)
            {
                _receiverCardReadParam.DivisionLutRAMNewData = binDataDic[(uint)ThirdGenerationAddressMappingScanBoard.TemperatureCalibrationInfoNewRamAddr];
                _receiverCard.TemperatureCalibrationInfoNew.BytesToInDivisionLutRdData(binDataDic[(uint)ThirdGenerationAddressMappingScanBoard.TemperatureCalibrationInfoNewRamAddr]);
            }
            if (binDataDic.ContainsKey((uint)ThirdGenerationAddressMappingScanBoard.TemperatureCalibrationInfoNewAddr)
                && binDataDic[(uint)ThirdGenerationAddressMappingScanBoard.TemperatureCalibrationInfoNewAddr]?.Length > 0)
            {
                _receiverCardReadParam.TempCalibrationNewData = binDataDic[(uint)ThirdGenerationAddressMappingScanBoard.TemperatureCalibrationInfoNewAddr];
                _receiverCard.TemperatureCalibrationInfoNew.BytesToTemperatureCalibrationInfoNew(binDataDic[(uint)ThirdGenerationAddressMappingScanBoard.TemperatureCalibrationInfoNewAddr]);
            }
            // Automatic mode is on only when software-space byte 339 equals 1. A bin without
            // software space reads as off.
            _receiverCard.TemperatureCalibrationInfoNew.AutoMode = ((_receiverCardReadParam.SoftWareSpaceData?[339] == 1));

            // A length of 0 means the holder's auto-frequency version has no table, so the block
            // is skipped even when the bin contains it.
            int chipAutoAdjustParamLength = GetAutoFrequencyDataReadLength(_receiverCardReadParam);

            if (chipAutoAdjustParamLength > 0 && binDataDic.ContainsKey((uint)ThirdGenerationAddressMappingScanBoard.NewAutoFrequencyAddr)
                 && binDataDic[(uint)ThirdGenerationAddressMappingScanBoard.NewAutoFrequencyAddr]?.Length > 0)
            {

                _receiverCardReadParam.ChipAutoAdjustRefreshData = binDataDic[(uint)ThirdGenerationAddressMappingScanBoard.NewAutoFrequencyAddr];

            }


            // Program version data is optional. When present,
            // UpdateProgramVersionInfoToReceiverCard copies it into the card.
            if (binDataDic.ContainsKey((uint)ThirdGenerationAddressMappingScanBoard.ScannerInfoAddr)
               && binDataDic[(uint)ThirdGenerationAddressMappingScanBoard.ScannerInfoAddr]?.Length > 0)
            {
                _receiverCardReadParam.ProgramVerData = binDataDic[(uint)ThirdGenerationAddressMappingScanBoard.ScannerInfoAddr];
                NormalSingleton<ReceiverCardDataReadOperate>.Instance.UpdateProgramVersionInfoToReceiverCard(_receiverCardReadParam, _receiverCard);
            }

            // For non-3thApp cards the hub mapping list is reset to an empty list before the chip
            // auto-frequency parameters are recomputed. The bool returned by that update is not
            // used on this path.
            if (!_receiverCard.Is3thApp)
            {
                _receiverCard.VarData.HubMappingInfos = new List<HubMappingInfo>();
                //更新芯片自动刷新频率参数
                NormalSingleton<ReceiverCardDataReadOperate>.Instance.UpdateScanBoardChipAutoFreParam(_receiverCardReadParam, _receiverCard);
            }

            // Returns the shared card itself, not a copy. ReadReceiverCardParam only tests it
            // against null.
            return _receiverCard;
        }
        /// <summary>
        /// 设置接收卡参数
        /// </summary>        
        /// <returns></returns>
        private PackageReadResult SetReceiverCardParam(RcfgxFileHelper.RcfgxFileReadParam rcfgxFileReadParam, AbstractEquipment abstractEquipment = null)
        {
            //箱体基础参数(0200000)
            Tuple<PackageResult, byte[]> capabilityReadResult = ReadReceiverData(
                ThirdGenerationAddressMappingScanBoard.ScannerCapabilityParamOccupancy,
                ThirdGenerationAddressMappingScanBoard.ScannerCapabilityParamAddr,
                rcfgxFileReadParam, abstractEquipment);
            // The capability block comes first. If it fails or comes back null or empty, the read
            // logs the failure and stops at once with the read's own state.
            if (capabilityReadResult.Item1 == PackageResult.Success && capabilityReadResult.Item2 != null
                && capabilityReadResult.Item2.Length > 0)
            {
                // A byte 103 of 0xFF is set to 0x00 before decoding. On both the device path and
                // the file path ReadReceiverData built this array freshly, so the change does not
                // touch the bin dictionary.
                if (capabilityReadResult.Item2[103] == 0xFF)
                {
                    capabilityReadResult.Item2[103] = 0x00;
                }
                _receiverCardReadParam.Address200Data = capabilityReadResult.Item2;
                NormalSingleton<ReceiverCardDataReadOperate>.Instance.ScanBoardParamFromBytes(capabilityReadResult.Item2, ref _receiverCardReadParam);
                NormalSingleton<ReceiverCardOperate>.Instance.Address200DataToScanBoard(_receiverCardReadParam.Address200Data, ref _receiverCard, true);
                
                _receiverCard.TempCalibrationInfo?.BytesToTemperatureCalibrationInfo(capabilityReadResult.Item2);
                bool isChipExists;
                bool isConflict;
                bool isDecode;
                bool isExistDecode;
                isChipExists = ChipFactoryHelper.IsChipExists((string)new ModuleChipType((int)_receiverCardReadParam.DriverChipID), false);
                // The chip id and DriverTypePro pair is checked only for rcfgx files. For device
                // reads only the chip-id check and the two decode-type checks apply.
                isConflict = (rcfgxFileReadParam.IsRcfgxFile && !ChipFactoryHelper.IsChipExists((int)_receiverCardReadParam.DriverChipID, _receiverCardReadParam.DriverTypePro));
                isDecode = Enum.IsDefined(typeof(ModuleDecodeType), ((int)_receiverCardReadParam.DecodeType));
                isExistDecode = ChipCommon.Model.ArrayChipMarker.Instance.GetAllDecodeChipInfo().Exists(p => p.DecodeTypePro == _receiverCardReadParam.DecodeTypePro && p.ChipCode == _receiverCardReadParam.DecodeType);

                if (!(isChipExists == true && isConflict == false && isDecode == true && isExistDecode == true))
                {
                    // The error result carries the capability bytes as its Data.
                    return new PackageReadResult { State = PackageResult.ReadFail, Data = capabilityReadResult.Item2, ReadFailParamType = ReadFailType.ChipOrDecodeTypeErr };
                }
            }
            else
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "ProtocolLibV3ReadCommand=>ReadReceiverCardParam",
                    Content = "读取接收卡02000000地址失败！",
                    ErrLevel = ErrLevel.ERROR
                });
                // The read's own state and data are returned, with the default ReadFailType.
                return new PackageReadResult { State = capabilityReadResult.Item1, Data = capabilityReadResult.Item2, ReadFailParamType = default(ReadFailType) };
            }
            //箱体基础参数1(0200400)
            capabilityReadResult = ReadReceiverData(256, 0x2000400, rcfgxFileReadParam, abstractEquipment);
            // The 256-byte block at 0x2000400 is optional; when it fails nothing is set and
            // decoding continues. Bytes 193 to 195 are the transition values, as in
            // AddBinToRcfgx2.
            if (capabilityReadResult.Item1 == PackageResult.Success && capabilityReadResult.Item2 != null
                && capabilityReadResult.Item2.Length > 0)
            {
                _receiverCardReadParam.Address200Offset400Data = capabilityReadResult.Item2;
                if (FunctionConfigHelper.ControlParam.IsTransitionRangeEnable)
                {

                    _receiverCard.ConstData.CabinetConstructionInfo.PropertySet.FourthCorrectParameter.CorrectionThreshold.TransitionR = (ushort)capabilityReadResult.Item2[193];
                    _receiverCard.ConstData.CabinetConstructionInfo.PropertySet.FourthCorrectParameter.CorrectionThreshold.TransitionG = (ushort)capabilityReadResult.Item2[194];
                    _receiverCard.ConstData.CabinetConstructionInfo.PropertySet.FourthCorrectParameter.CorrectionThreshold.TransitionB = (ushort)capabilityReadResult.Item2[195];
                }
                _receiverCard.ConstData.CabinetConstructionInfo.PropertySet.FunctionFlagPropertySet.ShutterFitMode = capabilityReadResult.Item2[199] == 0x5 ? 1 : 0; // 遮光闪烁使用 读出来的值为5 表示 1

            }
            //软件化使用
            capabilityReadResult = ReadReceiverData(ThirdGenerationAddressMappingScanBoard.SoftWareSpaceOccupancy, ThirdGenerationAddressMappingScanBoard.SoftWareSpaceAddr, rcfgxFileReadParam, abstractEquipment);
            if (capabilityReadResult.Item1 == PackageResult.Success && capabilityReadResult.Item2 != null
                && capabilityReadResult.Item2.Length > 0)
            {
                // Software space is decoded into NcpSpace, logged as JSON, and then pushed into
                // the card's software info.
                _receiverCardReadParam.SoftWareSpaceData = capabilityReadResult.Item2;
                _receiverCard.NcpSpace = Opration.CovertOperate.ConvertDataToNcpSpace(_receiverCardReadParam.SoftWareSpaceData);//更新软件化使用space
                LogHelper.WriteLog(new MsgInfo()
                {
                    Content = "回读-箱体信息" + FileConvert.ToJson(_receiverCard.NcpSpace),
                    ErrLevel = ErrLevel.NORMAL
                });
                Opration.CovertOperate.UpdateSoftWareInfoToCard(_receiverCard);

                // Same marker and encoding as in AddBinToRcfgx2: tenths for voltages and
                // sign-and-magnitude bytes for temperatures.
                if (capabilityReadResult.Item2[342] == (byte)EModuleThreshodeParamAddress.ModuleThreshodeConfigMagic)
                {
                    //模组门限值设置
                    _receiverCard.ControlParam.ModuleThreshodeConfig = new Nova.DMLayer.Object.ScanBoard.Mode.ModuleThreshodeParam
                    {
                        VoltageFaultMinVal = (double)(decimal)(capabilityReadResult.Item2[(int)EModuleThreshodeParamAddress.VoltageFaultMin]) / 10,
                        VoltageFaultMaxVal = (double)(decimal)(capabilityReadResult.Item2[(int)EModuleThreshodeParamAddress.VoltageFaultMax]) / 10,
                        TempFaultMinVal = (capabilityReadResult.Item2[(int)EModuleThreshodeParamAddress.TempFaultMin] >= 128) ? -(capabilityReadResult.Item2[(int)EModuleThreshodeParamAddress.TempFaultMin] - 128) : capabilityReadResult.Item2[(int)EModuleThreshodeParamAddress.TempFaultMin],
                        TempFaultMaxVal = (capabilityReadResult.Item2[(int)EModuleThreshodeParamAddress.TempFaultMax] >= 128) ? -(capabilityReadResult.Item2[(int)EModuleThreshodeParamAddress.TempFaultMax] - 128) : capabilityReadResult.Item2[(int)EModuleThreshodeParamAddress.TempFaultMax],
                        TempWarnMinVal = (capabilityReadResult.Item2[(int)EModuleThreshodeParamAddress.TempWarnMin] >= 128) ? -(capabilityReadResult.Item2[(int)EModuleThreshodeParamAddress.TempWarnMin] - 128) : capabilityReadResult.Item2[(int)EModuleThreshodeParamAddress.TempWarnMin],
                        TempWarnMaxVal = (capabilityReadResult.Item2[(int)EModuleThreshodeParamAddress.TempWarnMax] >= 128) ? -(capabilityReadResult.Item2[(int)EModuleThreshodeParamAddress.TempWarnMax] - 128) : capabilityReadResult.Item2[(int)EModuleThreshodeParamAddress.TempWarnMax],
                    };
                }
                // Runs last in this block, after NcpSpace, the software info and the threshold
                // config are on the card.
                FileIdHelper.SetCabinetFileId(ref _receiverCard, true);
            }
            //读取箱体小表信息
            capabilityReadResult = ReadReceiverData(_receiverCardReadParam.TotalPointInTable * 2, ThirdGenerationAddressMappingScanBoard.ModuleRunLineTableAddr, rcfgxFileReadParam, abstractEquipment);
            // The small point table is read at two bytes per table point, so 1024 points gives
            // 2048 bytes. A failed read is only logged. On success Item2 is stored even when null,
            // which the file path returns for addresses outside its AddressList.
            if (capabilityReadResult.Item1 != PackageResult.Success)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "ProtocolLibV3ReadCommand=>ReadReceiverCardParam",
                    Content = "箱体小表信息解析失败！",
                    ErrLevel = ErrLevel.ERROR
                });
            }
            else
            {
                _receiverCardReadParam.ModulePointTable = capabilityReadResult.Item2;
            }
            //模组扫描顺序参数
            capabilityReadResult = ReadReceiverData(ThirdGenerationAddressMappingScanBoard.Module_ScanSequenceInfoOccupancy, ThirdGenerationAddressMappingScanBoard.Module_ScanSequenceInfoAddr, rcfgxFileReadParam, abstractEquipment);
            // The scan sequence and the irregular OE table that follows are both optional; a
            // failed or empty read leaves the holder field unset.
            if (capabilityReadResult.Item1 == PackageResult.Success && capabilityReadResult.Item2 != null
                && capabilityReadResult.Item2.Length > 0)
            {
                _receiverCardReadParam.ModuleScanSequence = capabilityReadResult.Item2;
            }
            //异形屏OE支持
            capabilityReadResult = ReadReceiverData(ThirdGenerationAddressMappingScanBoard.NewOEHighTableOccupancy, ThirdGenerationAddressMappingScanBoard.ScanCbbModeAddr, rcfgxFileReadParam, abstractEquipment);
            if (capabilityReadResult.Item1 == PackageResult.Success && capabilityReadResult.Item2 != null
                && capabilityReadResult.Item2.Length > 0)
            {
                _receiverCardReadParam.Address3720ffset1280Data = capabilityReadResult.Item2;
            }
            // Applies the parameters common to every source to the card before the
            // irregular-cabinet steps, which test IsIrregular and DoorCount from the holder.
            ReadScanBoardParamHelper.RCFGXCommonParamsToReceiverCard(_receiverCardReadParam, _receiverCard);
            // Irregular cabinet data is read only when the cabinet is irregular and its door count
            // is 1, 2 or more than 4; counts 0, 3 and 4 skip it. A failed read stops with
            // IrCabinet unless the card is 3thApp, in which case whatever came back is stored.
            if (_receiverCardReadParam.IsIrregular && (_receiverCardReadParam.DoorCount == 1 || _receiverCardReadParam.DoorCount == 2 || _receiverCardReadParam.DoorCount > 4))
            {
                //盲区箱体信息
                capabilityReadResult = ReadReceiverData(ThirdGenerationAddressMappingScanBoard.ScannerIrCanbinetCfgOccupancy, ThirdGenerationAddressMappingScanBoard.ScannerIrCanbinetCfgAddr, rcfgxFileReadParam, abstractEquipment);

                if (capabilityReadResult.Item1 != PackageResult.Success && !_receiverCard.Is3thApp)
                {
                    return new PackageReadResult { State = capabilityReadResult.Item1, Data = capabilityReadResult.Item2, ReadFailParamType = ReadFailType.IrCabinet };
                }
                _receiverCardReadParam.IrCabinetData = capabilityReadResult.Item2;
            }
            //箱体信息
            if (!NormalSingleton<ReceiverCardDataReadOperate>.Instance.IrregularCabinetDataToReceiverCard(_receiverCardReadParam, ref _receiverCard))
            {
                // A construction-info conversion failure is only logged, as in AddBinToRcfgx2.
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "ProtocolLibV3ReadCommand=>ReadReceiverCardParam",
                    Content = "箱体信息解析失败！",
                    ErrLevel = ErrLevel.ERROR
                });
            }
            // The holder's chip and screen driver types overwrite what the conversion put into the
            // construction info and into module 0. ModuleInfos must hold at least one entry here,
            // or the index throws.
            _receiverCard.ConstData.CabinetConstructionInfo.ModuleDriverChipType = (int)_receiverCardReadParam.DriverChipID;
            _receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType = (int)_receiverCardReadParam.DriverChipID;
            _receiverCard.ConstData.CabinetConstructionInfo.ModuleDriverTypePro = _receiverCardReadParam.DriverTypePro;
            _receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScreenDriverType = _receiverCardReadParam.ModuleScreenDriverType;
            _receiverCard.ConstData.CabinetConstructionInfo.ModuleScreenDriverType = (int)_receiverCardReadParam.ModuleScreenDriverType;
            //0400大表
            if (_receiverCardReadParam.IsIrregular && (_receiverCardReadParam.DoorCount == 1 || _receiverCardReadParam.DoorCount == 2 || _receiverCardReadParam.DoorCount > 4))
            {
                // The big run-line table size is groups × points per drive × scans × 4 bytes. For
                // example, 16 × 64 × 32 × 4 = 131072 bytes, which the device path fetches as 32
                // requests of 4096 bytes.
                int scanRunLineReadLength = GetCardPointTableReadLength(_receiverCardReadParam);

                if (scanRunLineReadLength > 0)
                {
                    capabilityReadResult = ReadReceiverData(scanRunLineReadLength, ThirdGenerationAddressMappingScanBoard.ScanBoardRunLineTableAddr, rcfgxFileReadParam, abstractEquipment);
                    // For non-3thApp cards a failed read is logged and stops with RunLineTable.
                    // Otherwise the returned data is stored and used to update the module point
                    // tables.
                    if (capabilityReadResult.Item1 != PackageResult.Success && !_receiverCard.Is3thApp)
                    {
                        LogHelper.WriteLog(new MsgInfo()
                        {
                            Caption = "ProtocolLibV3ReadCommand=>ReadReceiverCardParam",
                            Content = "读取04000000大表数据失败！",
                            ErrLevel = ErrLevel.ERROR
                        });
                        return new PackageReadResult { State = capabilityReadResult.Item1, Data = capabilityReadResult.Item2, ReadFailParamType = ReadFailType.RunLineTable };
                    }
                    _receiverCardReadParam.ScanBDPointTable = capabilityReadResult.Item2;
                    NormalSingleton<ReceiverCardDataReadOperate>.Instance.UpdateMoudlePointTableFromScanRunLine(_receiverCardReadParam, _receiverCard.ConstData.CabinetConstructionInfo);
                }
            }

            //灯板Flash拓扑结构
            capabilityReadResult = ReadReceiverData(ThirdGenerationAddressMappingScanBoard.LightPlankFlashTopologyOccupancy, ThirdGenerationAddressMappingScanBoard.LightPlankFlashTopologyAddr, rcfgxFileReadParam, abstractEquipment);
            if (capabilityReadResult.Item1 == PackageResult.Success && capabilityReadResult.Item2 != null
                && capabilityReadResult.Item2.Length > 0)
            {
                if (_receiverCard.ConstData.ModuleFlashInfo == null)
                {
                    _receiverCard.ConstData.ModuleFlashInfo = new ModuleFlashInfo();
                }
                _receiverCard.ConstData.ModuleFlashInfo.BytesToLightPlankFlashTopology(capabilityReadResult.Item2);
            }
            // The register length again comes from module 0's chip type, which was just set from
            // the holder.
            int regReadLength = GetChipRegisterReadLength();
            if (regReadLength > 0)
            {
                //读取芯片寄存器信息
                capabilityReadResult = ReadReceiverData(GetChipRegisterReadLength(), ThirdGenerationAddressMappingScanBoard.Register5359Addres, rcfgxFileReadParam, abstractEquipment);
                if (capabilityReadResult.Item1 == PackageResult.Success && capabilityReadResult.Item2 != null
                    && capabilityReadResult.Item2.Length > 0)
                {
                    _receiverCardReadParam.ChipRegGoupsData = capabilityReadResult.Item2;
                    LogHelper.WriteLog(new MsgInfo
                    {
                        Caption = $"SetReceiverCardParam读取1B000000寄存器个数>0：{_receiverCardReadParam.ChipRegGoupsData?.Length}",
                        ErrLevel = ErrLevel.ERROR
                    });
                    NormalSingleton<ReceiverCardDataReadOperate>.Instance.UpdateScanBoardChipRegister(_receiverCardReadParam, _receiverCard);
                }
                else
                {

                    // Without register data the card gets one empty RegValueGroup per register
                    // group of the chip. baseProp is not null here, because a null one makes
                    // GetChipRegisterReadLength return 0 and this block is skipped.
                    ChipBaseProp baseProp = NormalSingleton<ChipManager>.Instance.GetChipBaseProp(
                        (ModuleChipType)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType);
                    LogHelper.WriteLog(new MsgInfo
                    {
                        Caption = $"SetReceiverCardParam读取1B000000寄存器个数<=0：{baseProp?.RegGroupCnt}",
                        ErrLevel = ErrLevel.ERROR
                    });
                    _receiverCard.ConstData.ChipRegisterGroups = new RegValueGroup[baseProp.RegGroupCnt];
                    for (int index = 0; index < baseProp.RegGroupCnt; index++)
                    {
                        _receiverCard.ConstData.ChipRegisterGroups[index] = new RegValueGroup();
                    }
                }
            }
            //低灰时频
            capabilityReadResult = ReadReceiverData(ThirdGenerationAddressMappingScanBoard.LowGrayCorrectEnOccupancy, ThirdGenerationAddressMappingScanBoard.LowGrayCorrectEnAddr, rcfgxFileReadParam, abstractEquipment);
            // Same low-gray rule as in AddBinToRcfgx2, but from a dedicated register read: byte 0
            // equal to 0x05 enables it. A failed read leaves the flag as the card already had it.
            if (capabilityReadResult.Item1 == PackageResult.Success && capabilityReadResult.Item2 != null
                && capabilityReadResult.Item2.Length > 0)
            {
                _receiverCard.ConstData.CabinetConstructionInfo.PropertySet.FourthCorrectParameter.LowGrayCorrectEn = (capabilityReadResult.Item2[0] == (byte)0x05) ? true : false;
            }

            //强制模式 
            capabilityReadResult = ReadReceiverData(ThirdGenerationAddressMappingScanBoard.Scanner_2038SBlankOptimizationLevelOccupancy, ThirdGenerationAddressMappingScanBoard.Scanner_2038SBlankOptimizationLevelAddr1, rcfgxFileReadParam, abstractEquipment);
            if (capabilityReadResult.Item1 == PackageResult.Success && capabilityReadResult.Item2 != null
                && capabilityReadResult.Item2.Length > 0)
            {
                // Stored raw in the holder; this method does not decode it.
                _receiverCardReadParam.Address0E00Data = capabilityReadResult.Item2;
            }
            //芯片自动刷新参数
            var chipAutoAdjustParamLength = GetAutoFrequencyDataReadLength(_receiverCardReadParam);
            // Unlike the optional blocks, a failed or empty auto-frequency read stops the whole
            // read with ChipAutoAdjustArgs whenever the holder's version calls for a table.
            if (chipAutoAdjustParamLength > 0)
            {
                capabilityReadResult = ReadReceiverData(chipAutoAdjustParamLength, ThirdGenerationAddressMappingScanBoard.NewAutoFrequencyAddr, rcfgxFileReadParam, abstractEquipment);
                if (capabilityReadResult.Item1 == PackageResult.Success
                    && capabilityReadResult.Item2 != null && capabilityReadResult.Item2.Length > 0)
                {
                    _receiverCardReadParam.ChipAutoAdjustRefreshData = capabilityReadResult.Item2;
                }
                else
                {
                    return new PackageReadResult
                    {
                        State = capabilityReadResult.Item1,
                        Data = capabilityReadResult.Item2,
                        ReadFailParamType = ReadFailType.ChipAutoAdjustArgs
                    };
                }
            }
            // These blocks are read only from a device. First a single 0x01 byte is sent to
            // 0x10000A5 with a 1000 sleep time and a 2000 client timeout, to this equipment only
            // and not as a broadcast. Every read in this branch then calls the device overload
            // directly.
            if (!rcfgxFileReadParam.IsRcfgxFile)
            {
                //发送锁定数据命令
                SendPackage(GetPackage(new byte[] { 0x01 }, 0x10000A5, 1000), false, new List<AbstractEquipment> { abstractEquipment }, false, 2000);

                //回读色域
                capabilityReadResult = ReadReceiverData(ThirdGenerationAddressMappingScanBoard.ColorAdjustDataOccupancy, ThirdGenerationAddressMappingScanBoard.ColorAdjustDataAddr, abstractEquipment);
                // Each of the following device blocks is optional: a failed or empty read is
                // skipped and the read moves on.
                if (capabilityReadResult.Item1 == PackageResult.Success && capabilityReadResult.Item2 != null
                    && capabilityReadResult.Item2.Length > 0)
                {
                    _receiverCardReadParam.ColorGamutData = capabilityReadResult.Item2;
                }
                //读取通道精细校正系数
                capabilityReadResult = ReadReceiverData(ThirdGenerationAddressMappingScanBoard.RGrayScaleCoefOccupancy, ThirdGenerationAddressMappingScanBoard.RGrayScaleCoefAddr, abstractEquipment);
                if (capabilityReadResult.Item1 == PackageResult.Success && capabilityReadResult.Item2 != null
                    && capabilityReadResult.Item2.Length > 0)
                {
                    _receiverCardReadParam.RPreciseGrayCoefData = capabilityReadResult.Item2;
                }
                capabilityReadResult = ReadReceiverData(ThirdGenerationAddressMappingScanBoard.GGrayScaleCoefOccupancy, ThirdGenerationAddressMappingScanBoard.GGrayScaleCoefAddr, abstractEquipment);
                if (capabilityReadResult.Item1 == PackageResult.Success && capabilityReadResult.Item2 != null
                    && capabilityReadResult.Item2.Length > 0)
                {
                    _receiverCardReadParam.GPreciseGrayCoefData = capabilityReadResult.Item2;
                }
                capabilityReadResult = ReadReceiverData(ThirdGenerationAddressMappingScanBoard.BGrayScaleCoefOccupancy, ThirdGenerationAddressMappingScanBoard.BGrayScaleCoefAddr, abstractEquipment);
                if (capabilityReadResult.Item1 == PackageResult.Success && capabilityReadResult.Item2 != null
                    && capabilityReadResult.Item2.Length > 0)
                {
                    _receiverCardReadParam.BPreciseGrayCoefData = capabilityReadResult.Item2;
                }
                //读取温升校正切换所需要的数据(1e050060-该数据也要在客户端也保存一份-客户端可能会调节该数据)
                capabilityReadResult = ReadReceiverData(ThirdGenerationAddressMappingScanBoard.TemperatureCalibrationInfoNewRamOccupancy, ThirdGenerationAddressMappingScanBoard.TemperatureCalibrationInfoNewRamAddr, abstractEquipment);
                // Created before the read result is checked, so the decoders and the AutoMode
                // assignment below have an object even when this block fails.
                if (_receiverCard.TemperatureCalibrationInfoNew == null)
                {
                    _receiverCard.TemperatureCalibrationInfoNew = new TemperatureCalibrationInfoNew();
                }
                if (capabilityReadResult.Item1 == PackageResult.Success && capabilityReadResult.Item2 != null
                    && capabilityReadResult.Item2.Length > 0)
                {
                    _receiverCardReadParam.DivisionLutRAMNewData = capabilityReadResult.Item2;
                    _receiverCard.TemperatureCalibrationInfoNew.BytesToInDivisionLutRdData(capabilityReadResult.Item2);
                }
                //读取温升校正切换所需要的数据(1e050000-该数据也要在客户端也保存一份-客户端可能会调节该数据)
                capabilityReadResult = ReadReceiverData(ThirdGenerationAddressMappingScanBoard.TemperatureCalibrationInfoNewOccupancy, ThirdGenerationAddressMappingScanBoard.TemperatureCalibrationInfoNewAddr, abstractEquipment);
                if (capabilityReadResult.Item1 == PackageResult.Success && capabilityReadResult.Item2 != null
                    && capabilityReadResult.Item2.Length > 0)
                {
                    _receiverCardReadParam.TempCalibrationNewData = capabilityReadResult.Item2;
                    _receiverCard.TemperatureCalibrationInfoNew.BytesToTemperatureCalibrationInfoNew(capabilityReadResult.Item2);
                }
                // One byte at 0x6000353: 0x01 turns automatic mode on and any other value turns it
                // off. A failed read leaves the mode unchanged.
                capabilityReadResult = ReadReceiverData(1, 0x6000353, abstractEquipment);
                if (capabilityReadResult.Item1 == PackageResult.Success && capabilityReadResult.Item2 != null
                    && capabilityReadResult.Item2.Length > 0)
                {
                    _receiverCard.TemperatureCalibrationInfoNew.AutoMode = ((capabilityReadResult.Item2[0] == (byte)0x01));
                }
                //温升对比度校正获取数据 0205000
                if (_receiverCard.TempCalibrationInfo.IsSwitchEnable)
                {
                    // Read only while switching is enabled on the card's TempCalibrationInfo; the
                    // raw bytes replace its Data.
                    capabilityReadResult = ReadReceiverData(ThirdGenerationAddressMappingScanBoard.TemptureCorrectCoefOccupancy, ThirdGenerationAddressMappingScanBoard.TemptureCorrectCoefAddr, abstractEquipment);
                    if (capabilityReadResult.Item1 == PackageResult.Success && capabilityReadResult.Item2 != null
                        && capabilityReadResult.Item2.Length > 0)
                    {
                        _receiverCard.TempCalibrationInfo.Data = capabilityReadResult.Item2;
                    }
                }
                // PAM表数据
                capabilityReadResult = ReadReceiverData(ThirdGenerationAddressMappingScanBoard.PAMLUT_ROccupancy, ThirdGenerationAddressMappingScanBoard.PAMLUT_RAddr, abstractEquipment);
                // The PAM and PWM lookup tables are stored raw in the holder, each read
                // independently of the others.
                if (capabilityReadResult.Item1 == PackageResult.Success && capabilityReadResult.Item2 != null
                    && capabilityReadResult.Item2.Length > 0)
                {
                    _receiverCardReadParam.PAMLUT_R = capabilityReadResult.Item2;
                }
                capabilityReadResult = ReadReceiverData(ThirdGenerationAddressMappingScanBoard.PAMLUT_GOccupancy, ThirdGenerationAddressMappingScanBoard.PAMLUT_GAddr, abstractEquipment);
                if (capabilityReadResult.Item1 == PackageResult.Success && capabilityReadResult.Item2 != null
                    && capabilityReadResult.Item2.Length > 0)
                {
                    _receiverCardReadParam.PAMLUT_G = capabilityReadResult.Item2;
                }
                capabilityReadResult = ReadReceiverData(ThirdGenerationAddressMappingScanBoard.PAMLUT_BOccupancy, ThirdGenerationAddressMappingScanBoard.PAMLUT_BAddr, abstractEquipment);
                if (capabilityReadResult.Item1 == PackageResult.Success && capabilityReadResult.Item2 != null
                    && capabilityReadResult.Item2.Length > 0)
                {
                    _receiverCardReadParam.PAMLUT_B = capabilityReadResult.Item2;
                }
                capabilityReadResult = ReadReceiverData(ThirdGenerationAddressMappingScanBoard.PAMLUTOccupancy, ThirdGenerationAddressMappingScanBoard.PAMLUTAddr, abstractEquipment);
                if (capabilityReadResult.Item1 == PackageResult.Success && capabilityReadResult.Item2 != null
                    && capabilityReadResult.Item2.Length > 0)
                {
                    _receiverCardReadParam.PAMLUT = capabilityReadResult.Item2;
                }
                //PWMLUT表数据
                capabilityReadResult = ReadReceiverData(ThirdGenerationAddressMappingScanBoard.PWMLUTOccupancy, ThirdGenerationAddressMappingScanBoard.PWMLUTAddr, abstractEquipment);
                if (capabilityReadResult.Item1 == PackageResult.Success && capabilityReadResult.Item2 != null
                    && capabilityReadResult.Item2.Length > 0)
                {
                    _receiverCardReadParam.PWMLUT = capabilityReadResult.Item2;
                }
                capabilityReadResult = ReadReceiverData(ThirdGenerationAddressMappingScanBoard.OddPWMLUTOccupancy, ThirdGenerationAddressMappingScanBoard.OddPWMLUTAddr, abstractEquipment);
                if (capabilityReadResult.Item1 == PackageResult.Success && capabilityReadResult.Item2 != null
                    && capabilityReadResult.Item2.Length > 0)
                {
                    _receiverCardReadParam.OddPWMLUT = capabilityReadResult.Item2;
                }
                capabilityReadResult = ReadReceiverData(ThirdGenerationAddressMappingScanBoard.EvenPWMLUTOccupancy, ThirdGenerationAddressMappingScanBoard.EvenPWMLUTAddr, abstractEquipment);
                if (capabilityReadResult.Item1 == PackageResult.Success && capabilityReadResult.Item2 != null
                    && capabilityReadResult.Item2.Length > 0)
                {
                    _receiverCardReadParam.EvenPWMLUT = capabilityReadResult.Item2;
                }
                //Program版本信息
                capabilityReadResult = ReadReceiverData(ThirdGenerationAddressMappingScanBoard.ScannerInfoOccupancy, ThirdGenerationAddressMappingScanBoard.ScannerInfoAddr, abstractEquipment);
                // Same version handling as in AddBinToRcfgx2.
                if (capabilityReadResult.Item1 == PackageResult.Success && capabilityReadResult.Item2 != null
                    && capabilityReadResult.Item2.Length > 0)
                {
                    _receiverCardReadParam.ProgramVerData = capabilityReadResult.Item2;
                    NormalSingleton<ReceiverCardDataReadOperate>.Instance.UpdateProgramVersionInfoToReceiverCard(_receiverCardReadParam, _receiverCard);
                }
            }
            else
            {
                //箱体参数(0x0c000200)
                capabilityReadResult = ReadReceiverData(ThirdGenerationAddressMappingScanBoard.CabinetOccupancy, ThirdGenerationAddressMappingScanBoard.CabinetAddr, rcfgxFileReadParam);
                // File-only cabinet block at CabinetAddr. When present, NcpSpace is rebuilt with
                // the bin layout rather than the software-space layout used for device reads.
                if (capabilityReadResult.Item1 == PackageResult.Success && capabilityReadResult.Item2 != null
                    && capabilityReadResult.Item2.Length > 0)
                {
                    _receiverCardReadParam.CabinetInfomation = capabilityReadResult.Item2;
                    _receiverCard.NcpSpace = Opration.CovertOperate.ConvertDataToNcpSpaceByBin(capabilityReadResult.Item2);
                    Opration.CovertOperate.UpdateSoftWareInfoToCard(_receiverCard);
                }
                // Values loaded from a file are reset: the modification version and amendment
                // number start at 0 and the card's Program is cleared.
                _receiverCard.NcpSpace.NcpModifiedVerSion = 0;
                _receiverCard.ConstData.CabinetConstructionInfo.FilePropertySet.AmendmentNum = 0;
                _receiverCard.Program = null;
                //新文件使用 修改箱体名称
                if (_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos.Length != 0)
                {
                    // Every module takes the module name from the file parameter. The loop walks
                    // the shared instance, which is the same object as _receiverCard once an entry
                    // point has bound it.
                    foreach (var item in CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos)
                    {
                        item.Name = rcfgxFileReadParam.ModuleName;
                    }


                    var moduleInfo = _receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0];
                    // This screen driver type with 4 serial colors and 1, 8 or 16 dots per color
                    // is refused with CabinetTypeConflicts. Only module 0 is checked.
                    if (moduleInfo.ScreenDriverType ==
                        ModuleScreenDriverType.LedThreeWireSixByteShift_SPIOutput_Hunan_HigherAndLowerByte
                        && moduleInfo.SerialColorNum == 4 && (moduleInfo.SerialDotsNumPerColor == 1 ||
                         moduleInfo.SerialDotsNumPerColor == 8 || moduleInfo.SerialDotsNumPerColor == 16))
                    {
                        //箱体类型与芯片类型冲突
                        return new PackageReadResult()
                        {
                            State = PackageResult.ReadFail,
                            Data = capabilityReadResult.Item2,
                            ReadFailParamType = ReadFailType.CabinetTypeConflicts
                        };
                    }
                }
            }
            // Last step for every source. Non-3thApp cards need a successful auto-frequency
            // computation, or the read fails with AutoFreqCalculateFail. 3thApp cards run the LCT
            // update, and its result is not used.
            if (!_receiverCard.Is3thApp)
            {
                //更新芯片自动刷新频率参数
                bool isSuccess = NormalSingleton<ReceiverCardDataReadOperate>.Instance.UpdateScanBoardChipAutoFreParam(_receiverCardReadParam, _receiverCard);
                if (!isSuccess)
                {
                    return new PackageReadResult { State = PackageResult.ReadFail, Data = null, ReadFailParamType = ReadFailType.AutoFreqCalculateFail };
                }
            }
            else
            {
                bool isSuccess = NormalSingleton<ReceiverCardDataReadOperate>.Instance.LCTUpdateScanBoardChipParam(_receiverCardReadParam, _receiverCard);
            }

            // Success carries no data; the decoded parameters are in the shared card.
            return new PackageReadResult { State = PackageResult.Success, Data = null, ReadFailParamType = ReadFailType.Unkonw };
        }


        /// <summary>
        /// 读取接收卡数据
        /// </summary>
        /// <param name="readLength">读取长度</param>
        /// <param name="scanboardAddr">读取的地址</param>
        /// <param name="abstractEquipment">设备</param>
        /// <returns></returns>
        private Tuple<PackageResult, byte[]> ReadReceiverData(int readLength, uint scanboardAddr, AbstractEquipment abstractEquipment)
        {
            List<byte> dataByte = new List<byte>();
            // A readLength of 0 or less skips the loop and returns the untouched fresh result.
            int data_length = 0;
            PackageReadResult packageReadResult = new PackageReadResult();
            // Splits the read into chunks of at most 4096 bytes at consecutive addresses. For
            // readLength 10000 the requests are 4096 bytes at offset 0, 4096 at 4096 and 1808 at
            // 8192; data_length is then 12288 and the loop ends. A failed chunk stops the loop,
            // and the State returned is the failed one.
            while (data_length < readLength)
            {
                int thisReadLength = readLength - data_length;
                int readLenth;
                if (thisReadLength > 4096)
                {
                    readLenth = 4096;
                }
                else
                {
                    readLenth = thisReadLength;
                }
                packageReadResult = dataAccessor.ReadData(new PackageRequestV3
                {
                    ScanboardAddr = scanboardAddr + (uint)data_length,
                    Length = readLenth
                }, false, abstractEquipment);
                if (packageReadResult.State != PackageResult.Success)
                {
                    break;
                }
                dataByte.AddRange(packageReadResult.Data);
                // Advancing by a full 4096 matches every chunk except the last, and once the last
                // chunk is added the loop ends anyway.
                data_length += 4096;
            }
            // When earlier chunks succeeded, their joined bytes replace Data even if a later chunk
            // failed.
            if (dataByte.Count > 0)
            {
                packageReadResult.Data = dataByte.ToArray();
            }
            return new Tuple<PackageResult, byte[]>(packageReadResult.State, packageReadResult.Data);
        }


        /// <summary>
        /// 从rcfgx2获取Bin例行数库里读取数据
        /// </summary>
        /// <param name="readLength"></param>
        /// <param name="scanboardAddr"></param>
        /// <returns></returns>
        private Tuple<PackageResult, byte[]> ReadReceiverData(int readLength, uint scanboardAddr,Dictionary<uint, byte[]> binData)
        {
            PackageReadResult packageReadResult = new PackageReadResult();
            // Only addresses in RcfgxFileHelper.RcfgxFileReadParam.AddressList are looked up. A
            // listed address missing from the bin gives ReadFail. An unlisted address counts as
            // Success with null data, which callers that test Item2 for null treat as nothing
            // read.
            if (RcfgxFileHelper.RcfgxFileReadParam.AddressList.Contains(scanboardAddr))
            {

                if (binData.ContainsKey(scanboardAddr))
                {


                    // The result is always exactly readLength bytes: a shorter stored block is
                    // zero-padded and a longer one truncated. For example, readLength 512 with 300
                    // stored bytes copies 300 and leaves 212 zeros.
                    byte[] data = new byte[readLength];
                    int temp = binData[scanboardAddr].Length;
                    Array.Copy(binData[scanboardAddr], data, readLength > temp ? temp : readLength);
                    packageReadResult.Data = data;
                    packageReadResult.State=PackageResult.Success;
                }
                else
                {
                    packageReadResult.State=PackageResult.ReadFail;
                }
            }
            else
            {
               
                packageReadResult.State = PackageResult.Success;

            }
           return new Tuple<PackageResult, byte[]>(packageReadResult.State, packageReadResult.Data);
        }

        /// <summary>
        /// 读取接收卡数据
        /// </summary>
        /// <param name="readLength"></param>
        /// <param name="scanboardAddr"></param>
        /// <param name="rcfgxFileReadParam"></param>
        /// <param name="abstractEquipment"></param>
        /// <returns></returns>
        private Tuple<PackageResult, byte[]> ReadReceiverData(int readLength, uint scanboardAddr, RcfgxFileHelper.RcfgxFileReadParam rcfgxFileReadParam, AbstractEquipment abstractEquipment = null)
        {
            // A null parameter or a source that is not an rcfgx file goes to the device. The file
            // path does not use abstractEquipment.
            if (rcfgxFileReadParam != null && rcfgxFileReadParam.IsRcfgxFile)
            {
             

                return ReadReceiverData(readLength, scanboardAddr, rcfgxFileReadParam.binData);

            }
            else
            {
                return ReadReceiverData(readLength, scanboardAddr, abstractEquipment);
            }
        }

        /// <summary>
        /// 获取大表数据--必读
        /// </summary>
        /// <param name="cardReadParam"></param>
        /// <returns></returns>
        private int GetCardPointTableReadLength(CabinetConvertHelper.RecviverCardReadParam cardReadParam)
        {
            // A zero in any factor gives 0, which makes the caller skip the big table read.
            return cardReadParam.LogicalTotalDataGroupNum *
                   cardReadParam.PointNumPerDrive *
                   cardReadParam.ScanCount * 4;
        }
        /// <summary>
        /// 获取频率表数据
        /// </summary>
        /// <param name="cardReadParam"></param>
        /// <returns></returns>
        private int GetAutoFrequencyDataReadLength(CabinetConvertHelper.RecviverCardReadParam cardReadParam)
        {
            // Maps the holder's auto-frequency version to a table size: per-frequency length ×
            // maximum frequency count, both from ConstValue. Version 1 uses the V2 constants, 3
            // the V3, 5 the V2_1 and 6 the V3_1. Any other version returns 0, meaning no table is
            // read.
            if (cardReadParam.AutoFreVerion == 1)
            {
                return ConstValue.Instance.OneFrequencyDataLenghtOfV2 * ConstValue.Instance.MaxFrequencyCountOfV2;
            }
            else if (cardReadParam.AutoFreVerion == 3)
            {
                return ConstValue.Instance.OneFrequencyDataLenghtOfV3 * ConstValue.Instance.MaxFrequencyCountOfV3;
            }
            else if (cardReadParam.AutoFreVerion == 5)
            {
                return ConstValue.Instance.OneFrequencyDataLenghtOfV2_1 * ConstValue.Instance.MaxFrequencyCountOfV2_1;
            }
            else if (cardReadParam.AutoFreVerion == 6)
            {
                return ConstValue.Instance.OneFrequencyDataLenghtOfV3_1 * ConstValue.Instance.MaxFrequencyCountOfV3_1;
            }
            return 0;
        }

        /// <summary>
        /// 获取芯片寄存器的数据长度
        /// </summary>
        /// <returns></returns>
        private int GetChipRegisterReadLength()
        {
            // Uses module 0's driver chip type from the card, so ModuleInfos must be non-empty and
            // already decoded. An unknown chip gives 0 and no register read. SM16389SF has 97 × 8
            // = 776 bytes and MBI5850 has 14 × 8 = 112. Otherwise it returns groups × bytes per
            // group, or groups × 8 when bytes per group is not positive; 12 such groups give 96.
            var baseProp = NormalSingleton<ChipManager>.Instance.GetChipBaseProp((ModuleChipType)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType);
            if (baseProp == null)
            {
                return 0;
            }
            if ((ModuleChipType)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType == ModuleChipType.Chip_SM16389SF)
            {
                return 97 * 8;
            }
            if ((ModuleChipType)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType == ModuleChipType.Chip_MBI5850)
            {
                return 14 * 8;
            }
            if (baseProp.OneGroupRegisterBytes > 0)
            {
                return baseProp.RegGroupCnt * baseProp.OneGroupRegisterBytes;
            }
            return baseProp.RegGroupCnt * 8;
        }

        private void SendPackage(ProtocalLibComomon.IPackage package, bool isPublicDevice = true,
            List<AbstractEquipment> listEquipment = null,bool isBroadcast=false, int clientTimeout = 30000)
        {
            // Passes every argument through to the accessor's SendData in the same order.
            dataAccessor.SendData(package, isPublicDevice, listEquipment ,isBroadcast, clientTimeout);
        }

        private PackageRequestV3 GetPackage(byte[] data, uint tag, int sleepTime = 0, int timeout = 0, int afterTimeOut = 0, int scanboardindex=0)
                {
                    // Builds a V3 request. The positional order is data, address, sleep time,
                    // timeout, after-timeout, board index, so GetPackage(data, tag, 1000) sets a
                    // 1000 sleep time and leaves both timeouts at 0.
                    return new PackageRequestV3()
                {
                    DataThree = data,
                    ScanboardAddr = tag,
                    Timeout = timeout,
                    SleepTime = sleepTime,
                    ScanBoardIndex = scanboardindex,
                    AfterTimeout = afterTimeOut,
                };
            }


    }
}
