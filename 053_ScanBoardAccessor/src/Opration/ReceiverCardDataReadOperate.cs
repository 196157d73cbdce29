/*
 * Decodes data read back from a scan board into a RecviverCardReadParam, then moves it onto a
 * ReceiverCard: cabinet shape, chip register groups, frequency version, chip-specific data and the
 * matching local firmware package. ScanBoardParamFromBytes unpacks a 512-byte block into the read
 * parameter. IrregularCabinetDataToReceiverCard builds a cabinet description and keeps it in a
 * private field, which UpdateMoudlePointTableFromScanRunLine later reads, so both must be called
 * in that order on the same instance. For MBI5754B chips, UpdateScanBoardChipAutoFreParam reads
 * register group 4, so UpdateScanBoardChipRegister must run before it. The two chip-parameter
 * methods set the shared CommonConstValue.Instance.IsReadParamFromScan flag while chip objects are
 * built or initialized, then clear it again on their way out.
 */
using ChipCommon.Enums;
using ChipCommon.Factory;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using Commom.Helper;
using Common.ConfigAPPSet;
using Common.Log;
using Common.Params;
using Common.Public.Enums;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.Cabinet;
using Nova.DMLayer.Object.CabinetConstruction;
using Nova.DMLayer.Object.ChipManager;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using SyveTra.GigabitSystem.Common;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.UI.Wpf;
using Nova.SampleFrameWork.Utilities;
using PDLayer.LibManage;
using PDLayer.LibManage.Provider;
using ProgramInfo.Entity;
using ProgramInfo.Helper;
using ScanBoardAccessor.ChipImformation.ContanstValue;
using ScanBoardAccessor.Model;
using ScanCardProductLibInterface;
using ScanCardProductLibInterface.Enum;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace ScanBoardAccessor.Opration
{
    /// <summary>
    /// 扫描板读取参数
    /// </summary>
    public class ReceiverCardDataReadOperate : AbstractService<ReceiverCardDataReadOperate>
    {
        #region 回传数据解析

        /// <summary>
        /// data为512byte的数据，解析括号内需要传入的属性赋值到receivercard
        /// </summary>
        /// <param name="data"></param>
        /// <param name="cardReadParam"></param>
        public void ScanBoardParamFromBytes(byte[] data, ref CabinetConvertHelper.RecviverCardReadParam cardReadParam)
        {
            // A block shorter than 512 bytes returns before anything is assigned, so a null
            // cardReadParam stays null for the caller. Offsets up to 504 are read below.
            if (data == null || data.Length < 512)
            {
                return;
            }

            // The new object reaches the caller through the ref parameter.
            if (cardReadParam == null)
            {
                cardReadParam = new CabinetConvertHelper.RecviverCardReadParam();
            }

            // Single-byte fields are widened to ushort, so they range from 0 to 255.
            cardReadParam.PhysicalDataGroupNum = (ushort)data[27];

            cardReadParam.LogicalTotalDataGroupNum = (ushort)data[34];

            // Two-byte fields are little-endian, with the low byte first. For example,
            // data[29]=0x40 and data[30]=0x01 give 0x0140, which is 320.
            cardReadParam.TotalPointInTable = (ushort)((data[30] << 8) | data[29]);

            cardReadParam.PointNumPerDrive = (ushort)((data[32] << 8) | data[31]);

            cardReadParam.ScanCount = (ushort)data[13];

            #region 数据交换信息

            // A fresh 33-byte array receives bytes 183 to 215, so later changes to data do not
            // reach it.
            cardReadParam.GroupSwapInfoData = new byte[33];
            Array.Copy(data, 183, cardReadParam.GroupSwapInfoData, 0, cardReadParam.GroupSwapInfoData.Length);

            // Only bit 0 of byte 33 is used here. The high nibble of the same byte selects the
            // door count further down.
            cardReadParam.IsIrregular = (data[33] & 0x01) > 0;
            cardReadParam.ModuelCols = data[21];
            cardReadParam.ModuelRows = data[22];
            cardReadParam.CabinetWidth = (ushort)(data[24] << 8 | data[23]);
            cardReadParam.CabinetHeight = (ushort)(data[26] << 8 | data[25]);
            cardReadParam.GroupNumInModule = (ushort)data[16];
            cardReadParam.AutoFreVerion = data[130];//频率版本
            // A byte 12 value of 0xFF acts as an escape: the real chip ID is then the 16-bit value
            // at 503/504 plus 255. For example, data[503]=0x02 and data[504]=0x00 give 257. Any
            // value below 0xFF is used directly.
            if (data[12] < 0xFF)
            {
                cardReadParam.DriverChipID = (ushort)data[12];
            }
            else
            {
                cardReadParam.DriverChipID = (ushort)(((data[504] << 8) | data[503]) + 255);
            }

            // Byte 103 packs two nibbles. For example, 0x32 gives DriverTypePro 2 (low nibble) and
            // DecodeTypePro 3 (high nibble).
            cardReadParam.DriverTypePro = (byte)(data[103] & 0x0F);
            cardReadParam.DecodeTypePro = (byte)((data[103] & 0xF0) >> 4);

            // The chip ID is remapped here, before the ChipManager lookup below, so the channel
            // count comes from the substituted chip. Resetting DriverTypePro to 0 stops the remap
            // from depending on the flag again later.
            if ((ModuleChipType)cardReadParam.DriverChipID == ModuleChipType.Chip_ICND2165 && cardReadParam.DriverTypePro == 2)
            {
                cardReadParam.DriverChipID = (ushort)ModuleChipType.Chip_ICND1069.ChipCode;
                cardReadParam.DriverTypePro = 0;
            }

            if ((ModuleChipType)cardReadParam.DriverChipID == ModuleChipType.Chip_CFD555B && cardReadParam.DriverTypePro == 2)
            {
                cardReadParam.DriverChipID = (ushort)ModuleChipType.Chip_CFD535A.ChipCode;
                cardReadParam.DriverTypePro = 0;
            }

            cardReadParam.DecodeType = data[15];

            int tempByteValue = data[28];

            // Undefined values leave ModuleCasDiretion as it was. Parsing the decimal string gives
            // the same value as a direct cast of a defined number.
            if (Enum.IsDefined(typeof(SyveTra.GigabitSystem.Common.ModuleCascadeDiretion), tempByteValue))
            {
                cardReadParam.ModuleCasDiretion = (ModuleCascadeDiretion)Enum.Parse(typeof(ModuleCascadeDiretion), tempByteValue.ToString());
            }

            // Bit 0 of byte 98 takes priority and forces 2 doors. Otherwise the high nibble of
            // byte 33 decides: 1 gives 4, 2 gives 3, and anything else gives 1. For example,
            // data[98]=0 and data[33]=0x21 give 3 doors, and IsIrregular is true.
            if ((data[98] & 0x01) > 0)
            {
                cardReadParam.DoorCount = 2;
            }
            else
            {
                int highbits = data[33] >> 4;
                if (highbits == 1)
                {
                    cardReadParam.DoorCount = 4;
                }
                else if (highbits == 2)
                {
                    cardReadParam.DoorCount = 3;
                }
                else
                {
                    cardReadParam.DoorCount = 1;
                }
            }

            // Copies bytes 474 to 482.
            cardReadParam.Magnitude = new byte[9];
            Array.Copy(data, 474, cardReadParam.Magnitude, 0, cardReadParam.Magnitude.Length);

            // The flag is true if either bit 0 or bit 4 of byte 251 is set. For example, 0x10 and
            // 0x01 both give true, and 0x02 gives false.
            cardReadParam.IsLargePayLoad = (data[251] & 0x01) == 1 || (data[251] & 0x10) == 0x10;            //5009412,LFI2303-01芯片输出320行，超出256，需要修复接收卡固件算法，兼容小宽度320行。

            // If ChipManager does not know the chip, ChipChannelCount keeps its previous value.
            ChipBaseProp prop = NormalSingleton<ChipManager>.Instance.GetChipBaseProp((ModuleChipType)cardReadParam.DriverChipID);
            if (prop != null)
            {
                cardReadParam.ChipChannelCount = (ushort)prop.ChannelCnt;
            }
            cardReadParam.DExtendMode = (ushort)data[36];
            tempByteValue = data[7];
            // Same defined-value check as the cascade direction: an unknown byte 7 leaves
            // ModuleScreenDriverType unchanged.
            if (Enum.IsDefined(typeof(Nova.DMLayer.Common.ModuleScreenDriverType), tempByteValue))
            {
                cardReadParam.ModuleScreenDriverType = (ModuleScreenDriverType)Enum.Parse(typeof(ModuleScreenDriverType), tempByteValue.ToString());
            }

            #endregion
        }

        /// <summary>
        /// Null until IrregularCabinetDataToReceiverCard first runs. After that it holds the latest
        /// cabinet it built, and UpdateMoudlePointTableFromScanRunLine uses it. It is kept between
        /// calls on this instance.
        /// </summary>
        private IrRegularCabinetProperty _lctIrIrRegularCabinet = null;
        /// <summary>
        /// Non-empty IrCabinetData that parses successfully is used as the cabinet and asks for the
        /// scan-board line table to be read. Empty or unparsable data falls back to converting the
        /// regular cabinet, and no line table is requested. Returns false when no cabinet results;
        /// otherwise returns the result of converting the cabinet into the card's construction
        /// info.
        /// </summary>
        public bool IrregularCabinetDataToReceiverCard(CabinetConvertHelper.RecviverCardReadParam cardReadParam, ref ReceiverCard receiverCard)
        {
            var irPropData = cardReadParam.IrCabinetData;
            if (irPropData != null && irPropData.Length != 0)
            {
                IrRegularCabinetProperty loadedCabinet;
                if (CustomTransform.LoadIrCabinetPropFromData(irPropData, out loadedCabinet))
                {
                    _lctIrIrRegularCabinet = loadedCabinet;
                    cardReadParam.IsNeedReadScanBoardLineTable = true;

                    // Reads Address200Data at the same offsets, 15 and 103, that
                    // ScanBoardParamFromBytes uses for DecodeType and DecodeTypePro. Both are
                    // written to every module only when byte 15 is a defined DecodeType. Otherwise
                    // the modules keep what the parsed data gave them.
                    int decodeType = cardReadParam.Address200Data[15];
                    if (Enum.IsDefined(typeof(DecodeType), decodeType))
                    {
                        for (int lineIndex = 0; lineIndex < _lctIrIrRegularCabinet.ModuleListInCabinet.Count; lineIndex++)
                        {
                            LEDModuleProperty ledModuleProperty = _lctIrIrRegularCabinet.ModuleListInCabinet[lineIndex].ModuleProperty;
                            ledModuleProperty.DecType = (DecodeType)Enum.Parse(typeof(DecodeType), decodeType.ToString());
                            ledModuleProperty.DecodeTypePro = (byte)((cardReadParam.Address200Data[103] & 0xF0) >> 4);
                        }
                    }
                }
                else
                {
                    // A parse failure is handled the same way as empty data.
                    _lctIrIrRegularCabinet = CabinetConvertHelper.LCTRegularCabinetToIrRegular(cardReadParam);
                    cardReadParam.IsNeedReadScanBoardLineTable = false;
                }
            }
            else
            {
                _lctIrIrRegularCabinet = CabinetConvertHelper.LCTRegularCabinetToIrRegular(cardReadParam);
                cardReadParam.IsNeedReadScanBoardLineTable = false;
            }

            // A null cabinet returns false without touching receiverCard.
            if (_lctIrIrRegularCabinet == null)
            {
                return false;
            }

            var constructionInfo = receiverCard.ConstData.CabinetConstructionInfo;
            // ChipChannelCount is static state on the helper. It is set just before the conversion
            // so that the conversion uses this card's channel count.
            CabinetConvertHelper.ChipChannelCount = cardReadParam.ChipChannelCount;
            return CabinetConvertHelper.LCTIrRegularCabinetToCabinet(_lctIrIrRegularCabinet, ref constructionInfo);
        }

        /// <summary>
        /// 根据回读过来的ScanLine表更新模组点位表
        /// </summary>
        /// <param name="cardReadParam"></param>
        /// <param name="constructionInfo"></param>
        public void UpdateMoudlePointTableFromScanRunLine(CabinetConvertHelper.RecviverCardReadParam cardReadParam, CabinetConstructionInfo constructionInfo)
        {
            // Uses the cabinet kept by IrregularCabinetDataToReceiverCard. Runs three steps in
            // order: pump-line info, then the line-table update, then the general point-table
            // update. Any exception is logged and swallowed, so steps that already finished keep
            // their changes.
            try
            {
                CabinetConvertHelper.OperatePumpLinesInfo(_lctIrIrRegularCabinet, constructionInfo);

                // When byte 8 of SoftWareSpaceData is 5, the _New line-table routine is used. Null
                // SoftWareSpaceData, or any other value, takes the other routine.
                if (cardReadParam.SoftWareSpaceData != null && cardReadParam.SoftWareSpaceData[8] == 5)
                {
                    CabinetConvertHelper.UpdateMoudlePointTableFromScanRunLine_New(cardReadParam, constructionInfo);
                }
                else
                {
                    CabinetConvertHelper.UpdateMoudlePointTableFromScanRunLine(cardReadParam, constructionInfo);
                }

                CabinetConvertHelper.UpdateMoudlePointTable(cardReadParam, constructionInfo);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo() { Caption = "ReceiverCardDataReadOperate", Content = "UpdateMoudlePointTableFromScanRunLine=>" + ex.Message, ErrLevel = ErrLevel.Error });
            }
        }

        /// <summary>
        /// Only the driver chip of ModuleInfos[0] decides the layout. MBI5850 has its own layout.
        /// Other chips use fixed-size groups: 8 bytes unless the chip properties give a positive
        /// size. The group count is found by integer division, so trailing bytes are dropped. For
        /// example, 50 bytes with 8-byte groups give 6 groups, and the last 2 bytes are ignored.
        /// </summary>
        public void UpdateScanBoardChipRegister(CabinetConvertHelper.RecviverCardReadParam cardReadParam, ReceiverCard receiverCard)
        {
            if ((ModuleChipType)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType == ModuleChipType.Chip_MBI5850)
            {
                ConvertChipMBI5850RegisterData(cardReadParam, receiverCard);
            }
            else
            {
                var prop = NormalSingleton<ChipManager>.Instance.GetChipBaseProp((ModuleChipType)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType);
                int oneGroupBytes = 8;
                if (prop != null && prop.OneGroupRegisterBytes > 0)
                {
                    oneGroupBytes = prop.OneGroupRegisterBytes;
                }

                receiverCard.ConstData.ChipRegisterGroups = new RegValueGroup[cardReadParam.ChipRegGoupsData.Length / oneGroupBytes];
                for (int i = 0; i < receiverCard.ConstData.ChipRegisterGroups.Length; i++)
                {
                    RegValueGroup regValueGroup = new RegValueGroup();
                    // Each colour is a little-endian 16-bit value at offsets 0–1, 2–3 and 4–5 of
                    // the group. For example, bytes 0x34 and 0x12 give Red 0x1234.
                    regValueGroup.Red = (uint)cardReadParam.ChipRegGoupsData[i * oneGroupBytes + 1] << 8 | (uint)cardReadParam.ChipRegGoupsData[i * oneGroupBytes + 0];
                    regValueGroup.Green = (uint)cardReadParam.ChipRegGoupsData[i * oneGroupBytes + 3] << 8 | (uint)cardReadParam.ChipRegGoupsData[i * oneGroupBytes + 2];
                    regValueGroup.Blue = ((uint)cardReadParam.ChipRegGoupsData[i * oneGroupBytes + 5] << 8) | (uint)cardReadParam.ChipRegGoupsData[i * oneGroupBytes + 4];
                    // VRed is read from bytes 6–7 only when groups are exactly 8 bytes. With any
                    // other size, VRed is left unset.
                    if (oneGroupBytes == 8)
                    {
                        regValueGroup.VRed = (uint)cardReadParam.ChipRegGoupsData[i * oneGroupBytes + 7] << 8 | (uint)cardReadParam.ChipRegGoupsData[i * oneGroupBytes + 6];
                    }
                    receiverCard.ConstData.ChipRegisterGroups[i] = regValueGroup;
                }
            }
        }
        /// <summary>
        /// Returns false when a card, read parameter or module list is missing. Otherwise it maps
        /// the frequency version, rebuilds the chip through ChipFactoryHelper, lets the chip and
        /// its decode chips parse their own data, and converts image-engine and common parameters.
        /// It returns true only when the chip factory reports the device as supported.
        /// </summary>
        public bool UpdateScanBoardChipAutoFreParam(CabinetConvertHelper.RecviverCardReadParam cardReadParam, ReceiverCard receiverCard)
        {
            if (cardReadParam == null ||
                receiverCard == null ||
                receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos == null ||
                receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos.Length == 0)
            {
                return false;
            }

            // Read-back codes 1, 3, 5 and 6 map to named versions. Any other code, including 0,
            // gives the default D0 version.
            if (cardReadParam.AutoFreVerion == 1)
            {
                receiverCard.FreqVersion = FreVerionEnum.HUB640READBack1_39FrameFreVersion;
            }
            else if (cardReadParam.AutoFreVerion == 3)
            {
                receiverCard.FreqVersion = FreVerionEnum.HUB640READBack_38FrameFreVersion;
            }
            else if (cardReadParam.AutoFreVerion == 5)
            {
                receiverCard.FreqVersion = FreVerionEnum.HUB320ORHUB640K21CKAFreVersion;
            }
            else if (cardReadParam.AutoFreVerion == 6)
            {
                receiverCard.FreqVersion = FreVerionEnum.S21M_320FreVersion;
            }
            else
            {
                receiverCard.FreqVersion = FreVerionEnum.D0NormalFreVerion;
            }

            try
            {
                // Chip and ChipList are cleared before the chip is rebuilt. If ChipList is still
                // null when it is indexed below, the resulting exception is caught and the method
                // returns false.
                receiverCard.Chip = null;
                receiverCard.ChipList = null;

                var prop = NormalSingleton<ChipManager>.Instance.GetChipBaseProp((ModuleChipType)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType);
                // prop is not checked for null here. A chip unknown to ChipManager throws, the
                // exception is caught, and the method returns false.
                if (prop.SupportCbb)
                {
                    // The decode type from the read-back replaces the module's decode type only
                    // for chips that support CBB.
                    receiverCard.ConstData.CabinetConstructionInfo.ModuleDecodeChipType = (int)cardReadParam.DecodeType;
                    receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].DecodeChipType = (ModuleDecodeType)cardReadParam.DecodeType;
                }

                ModuleChipType driverChipType = (ModuleChipType)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
                ModuleDecodeType decodeChipType = receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].DecodeChipType;
                CommonConstValue.Instance.IsReadParamFromScan = true;
                // Bits 8–9 of register group 4's Red value pick the mode: 2 gives the 143 Hz mode,
                // and anything else gives 50 Hz. For example, Red 0x0200 gives (0x02 & 3) = 2,
                // which is the 143 Hz mode. This needs at least five register groups to be filled
                // already.
                if ((ModuleChipType)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType == ModuleChipType.Chip_MBI5754B)
                {
                    receiverCard.ChipModlEnum = (receiverCard.ConstData.ChipRegisterGroups[4].Red >> 8 & 0x03) == 2 ? ChipMode.MBI5754B_143HzMode1 : ChipMode.MBI5754B_50HzMode2;
                }


                // An unsupported read-back version is replaced with the last version the chip
                // factory lists for this chip.
                if (!ChipFactoryHelper.IsSupportFreVersion((string)driverChipType, receiverCard.FreqVersion.Value))
                {
                    receiverCard.FreqVersion = ChipFactoryHelper.GetLastFrequencyVersion(driverChipType);
                }

                bool isSupportDev = false;
                ChipFactoryHelper.CreateUserControl((string)driverChipType, decodeChipType.ToString(), TransferState.Receive, out isSupportDev);
                if (isSupportDev)
                {
                    receiverCard.Version = AppConfigHelp.GetReceiveCardVer();
                    // A chip that implements the read-back interface parses its own data.
                    // Otherwise one precise-grayscale coefficient set is built from the R/G/B
                    // coefficient data, magnitude and colour gamut, using the chip's first default
                    // frequency. That set is stored as a single mode named "Mode1".
                    if (receiverCard.ChipList[0] is IConvertChipReadDataFromScanBoard)
                    {
                        ((IConvertChipReadDataFromScanBoard)receiverCard.ChipList[0]).AnalysisChipRelatedData(cardReadParam, ref receiverCard);
                    }
                    else
                    {
                        if (receiverCard.MutiModeCalibrationInfo == null)
                        {
                            receiverCard.MutiModeCalibrationInfo = new MutiModeCalibrationInfo();
                        }
                        if (receiverCard.MutiModeCalibrationInfo.PreciseGrayscaleCoefsList == null)
                        {
                            receiverCard.MutiModeCalibrationInfo.PreciseGrayscaleCoefsList = new List<OneMutiModePreciseGrayscaleCoef>();
                        }

                        // The list is cleared first, so earlier modes are dropped. If the
                        // conversion returns null, the list stays empty.
                        receiverCard.MutiModeCalibrationInfo.PreciseGrayscaleCoefsList.Clear();
                        List<PreciseGrayscaleCoef> preciseGrayscaleCoefs = new List<PreciseGrayscaleCoef>();
                        PreciseGrayscaleCoef preciseGrayscaleCoef = ReadScanBoardParamHelper.ConvertImageEngineData(((IChipCommon)receiverCard.ChipList[0]).FrequencyDefaults[0],
                            cardReadParam.RPreciseGrayCoefData
                            , cardReadParam.GPreciseGrayCoefData
                            , cardReadParam.BPreciseGrayCoefData
                            , cardReadParam.Magnitude
,cardReadParam.ColorGamutData);
                        if (preciseGrayscaleCoef != null)
                        {
                            preciseGrayscaleCoefs.Add(preciseGrayscaleCoef);
                        }
                        if (preciseGrayscaleCoefs.Count > 0)
                        {
                            var coefModeList = new OneMutiModePreciseGrayscaleCoef();
                            coefModeList.ModeName = "Mode1";
                            coefModeList.PreciseGrayscaleCoefsList = preciseGrayscaleCoefs;
                            receiverCard.MutiModeCalibrationInfo.PreciseGrayscaleCoefsList.Add(coefModeList);
                        }
                    }

                    // Each decode chip that implements both the decode-chip interface and the
                    // read-back interface parses its own part.
                    IChipCommon driverChip = (IChipCommon)receiverCard.ChipList[0];
                    if (driverChip.CodeChipList != null && driverChip.CodeChipList.Count > 0)
                    {
                        for (int i = 0; i < driverChip.CodeChipList.Count; i++)
                        {
                            var codeChip = driverChip.CodeChipList[i];
                            if (codeChip is IDecodeChipCommon)
                            {
                                if (codeChip is IConvertChipReadDataFromScanBoard)
                                {
                                    ((IConvertChipReadDataFromScanBoard)driverChip.CodeChipList[i]).AnalysisChipRelatedData(cardReadParam, ref receiverCard);
                                }
                            }
                        }
                    }

                    // Data-group extension is parsed only when the global BP extend flag is set,
                    // as well as when the chip supports it.
                    if (receiverCard.ChipList[0] is IChipBPExtendCommunication && ConstFunctionList.Instance.IsBPDataGroupExtend)
                    {
                        ((IChipBPExtendCommunication)receiverCard.ChipList[0]).AnalysisDataGroupExtendData(cardReadParam, receiverCard);
                    }
                    ReadScanBoardParamHelper.ConvertImageEngineInfoToReceiverCard(cardReadParam, receiverCard);
                    ReadScanBoardParamHelper.ConvertModelCommonParamsToReceiverCard(cardReadParam, receiverCard);

                    // After this line, ChipList[0] holds the chip's JSON string instead of the
                    // chip object. Any step that needs the object must come before it.
                    receiverCard.ChipList[0] = JsonHelper.ToJson((object)receiverCard.ChipList[0]);

                    // Hub mapping is set only for cards marked with the new irregular format.
                    if (receiverCard.Scanboard02Info.IsIrRegularNew)
                    {
                        CabinetLibProvider.SetHubMapping(ref receiverCard);
                    }
                    CommonConstValue.Instance.IsReadParamFromScan = false;
                    return true;
                }

                CommonConstValue.Instance.IsReadParamFromScan = false;
                return false;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                CommonConstValue.Instance.IsReadParamFromScan = false;
                return false;
            }
        }

        /// <summary>
        /// The chip is created only when the shared ReceiverCardInstance has no ChipList. Otherwise
        /// isSupportDev stays true and receiverCard.ChipList[0] is used as it is. The chip is
        /// initialized to default frequency, then the same chip and decode-chip analysis runs, and
        /// AfterInitParam closes the sequence. Unlike the auto-frequency path, it leaves the
        /// frequency version alone and keeps the chip as an object.
        /// </summary>
        public bool LCTUpdateScanBoardChipParam(CabinetConvertHelper.RecviverCardReadParam cardReadParam, ReceiverCard receiverCard)
        {
            if (cardReadParam == null ||
                 receiverCard == null ||
                 receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos == null ||
                 receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos.Length == 0)
            {
                return false;
            }
            try
            {
                ModuleChipType driverChipType = (ModuleChipType)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
                ModuleDecodeType decodeChipType = receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].DecodeChipType;
                bool isSupportDev = true;
                int subVer = -1;
                if (receiverCard.ChipVersion != null)
                {
                    subVer = cardReadParam.DriverChipVersion.SubVer;
                }
                // The check is made on the shared instance, not on receiverCard.
                if (CommonConstValue.Instance.ReceiverCardInstance.ChipList == null)
                {
                    var userControl = ChipFactoryHelper.CreateUserControl((string)driverChipType, decodeChipType.ToString(), TransferState.Receive, out isSupportDev, true);
                }
                if (isSupportDev)
                {
                    CommonConstValue.Instance.IsReadParamFromScan = true;
                    IChipCommon driverChip = (IChipCommon)receiverCard.ChipList[0];

                    driverChip.InitParam(TransferState.ConvertToDefaultFrequence);

                    // The flag covers only InitParam. All of the analysis below runs with it
                    // cleared. If InitParam throws, the catch block clears the flag.
                    CommonConstValue.Instance.IsReadParamFromScan = false;

                    if (receiverCard.ChipList[0] is IConvertChipReadDataFromScanBoard)
                    {
                        ((IConvertChipReadDataFromScanBoard)receiverCard.ChipList[0]).AnalysisChipRelatedData(cardReadParam, ref receiverCard);
                    }

                    if (driverChip.CodeChipList != null && driverChip.CodeChipList.Count > 0)
                    {
                        for (int i = 0; i < driverChip.CodeChipList.Count; i++)
                        {
                            var codeChip = driverChip.CodeChipList[i];
                            if (codeChip is IDecodeChipCommon)
                            {
                                if (codeChip is IConvertChipReadDataFromScanBoard)
                                {
                                    ((IConvertChipReadDataFromScanBoard)driverChip.CodeChipList[i]).AnalysisChipRelatedData(cardReadParam, ref receiverCard);
                                }
                            }
                        }
                    }

                    if (receiverCard.ChipList[0] is IChipBPExtendCommunication && ConstFunctionList.Instance.IsBPDataGroupExtend)
                    {
                        ((IChipBPExtendCommunication)receiverCard.ChipList[0]).AnalysisDataGroupExtendData(cardReadParam, receiverCard);
                    }

                    // Called only after the driver chip, decode chips and extension data have all
                    // been parsed.
                    driverChip.AfterInitParam();

                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                CommonConstValue.Instance.IsReadParamFromScan = false;
                return false;
            }
        }

        /// <summary>
        /// 更新接收卡固件信息到参数内
        /// </summary>
        /// <param name="cardReadParam">接收卡固件信息数据</param>
        /// <param name="receiverCard">接收卡参数集</param>
        public void UpdateProgramVersionInfoToReceiverCard(CabinetConvertHelper.RecviverCardReadParam cardReadParam, ReceiverCard receiverCard)
        {
            // Looks for a locally scanned firmware package whose version and module ID match the
            // ones read back. The first match is copied into receiverCard.Program. If nothing
            // matches, Program stays null.
            if (cardReadParam == null || cardReadParam.ProgramVerData == null || cardReadParam.ProgramVerData.Length == 0 || receiverCard == null)
            {
                return;
            }

            byte[] data = cardReadParam.ProgramVerData;
            // The module ID is bytes 0–1, little-endian, written as four hex digits. For example,
            // 0x34 and 0x12 give "1234". Because bytes 6–9 are read next, ProgramVerData must hold
            // at least 10 bytes.
            string productModelID = ((data[1] << 8) | data[0]).ToString("X4");
            byte[] versionBytes = new byte[] { data[6], data[7], data[8], data[9] };
            string version = BytesToString(versionBytes);
            LogHelper.WriteLog(new MsgInfo() { Content = "回读-接收卡固件信息-" + version, ErrLevel = ErrLevel.Debug });
            var programFileList = ScanProvider.Operation.GetInstance().fileOp.ScanFiles;
            // Program is reset first so that a failed search does not leave an earlier match
            // behind.
            receiverCard.Program = null;
            for (int i = 0; i < programFileList.Count; i++)
            {
                // Leading and trailing 'V' or 'v' are removed from the shared file list's entries
                // themselves, so the stored versions stay trimmed after this call.
                programFileList[i].Version = programFileList[i].Version.Trim('V', 'v');
                if (programFileList[i].Version.Equals(version) &&
                    productModelID.Equals(programFileList[i].IniInfo.basicInfo.moduleID))
                {
                    LogHelper.WriteLog(new MsgInfo() { Content = "回读-接收卡固件信息-本机存在相同固件包", ErrLevel = ErrLevel.Debug });
                    receiverCard.Program = new Nova.DMLayer.Object.ScanBoard.Program();
                    receiverCard.Program.FileModel = programFileList[i].FileModel;
                    receiverCard.Program.FileTypeStr = programFileList[i].FileTypeStr;
                    // IniInfo goes through CloneObject, while the other fields are assigned
                    // directly.
                    receiverCard.Program.IniInfo = (ScanCardIni)programFileList[i].IniInfo.CloneObject();
                    receiverCard.Program.Number = programFileList[i].Number;
                    receiverCard.Program.ProgramFilePath = programFileList[i].FilePath;
                    receiverCard.Program.ProgramIniFilePath = programFileList[i].FileIniPath;
                    receiverCard.Program.ProgramName = programFileList[i].FileName;
                    receiverCard.Program.PrograTime = programFileList[i].ModifyTime;
                    receiverCard.Program.Version = programFileList[i].Version;
                    receiverCard.Program.ProgramNameWithExtension = System.IO.Path.GetFileName(programFileList[i].FilePath);
                    break;
                }
            }
            return;
        }
        #endregion

        #region Private

        /// <summary>
        /// Writes four bytes as hex separated by dots, with no leading zero for values up to 0x0F.
        /// For example, {0x01, 0x02, 0x1A, 0x00} gives "1.2.1A.0". Fewer than four bytes give an
        /// empty string. Only the first four bytes are read.
        /// </summary>
        private string BytesToString(byte[] bytesData)
        {
            if (bytesData == null || bytesData.Length < 4)
            {
                return "";
            }
            StringBuilder m_Builder = new StringBuilder();
            for (int i = 0; i < 4; i++)
            {
                if (bytesData[i] <= 0x0F)
                {
                    m_Builder.Append(bytesData[i].ToString("X1") + ".");
                }
                else
                {
                    m_Builder.Append(bytesData[i].ToString("X2") + ".");
                }
            }
            // Removes the dot left after the last byte.
            return m_Builder.ToString().TrimEnd('.');
        }
        /// <summary>
        /// Null read parameter or null data returns before ChipRegisterGroups is touched. The
        /// eight-entry array is allocated before the 48-byte length check, so shorter data leaves
        /// eight null groups.
        /// </summary>
        private static void ConvertChipMBI5850RegisterData(CabinetConvertHelper.RecviverCardReadParam cardReadParam, ReceiverCard receiverCard)
        {
            if (cardReadParam == null || cardReadParam.ChipRegGoupsData == null)
            {
                return;
            }

            receiverCard.ConstData.ChipRegisterGroups = new RegValueGroup[8];

            byte[] regData = cardReadParam.ChipRegGoupsData;
            if (regData.Length < 48)
            {
                return;
            }
            // Bytes 0–11 hold two packed groups of 6 bytes each, as little-endian R, G and B.
            for (int i = 0; i < 2; i++)
            {
                RegValueGroup regValueGroup = new RegValueGroup();
                regValueGroup.Red = (uint)regData[i * 6 + 1] << 8 | regData[i * 6];         //低位在前，高位在后
                regValueGroup.Green = (uint)regData[i * 6 + 3] << 8 | regData[i * 6 + 2];
                regValueGroup.Blue = ((uint)regData[i * 6 + 5] << 8) | regData[i * 6 + 4];
                receiverCard.ConstData.ChipRegisterGroups[i] = regValueGroup;
            }

            // Bytes 12–47 store six groups by colour rather than by group: red at 12–23, green at
            // 24–35 and blue at 36–47, two bytes per group. For example, group index 3 (i=1) takes
            // red from bytes 14–15 and green from 26–27.
            for (int i = 0; i < 6; i++)
            {
                RegValueGroup regValueGroup = new RegValueGroup();
                regValueGroup.Red = (uint)regData[12 + i * 2 + 1] << 8 | regData[12 + i * 2];       //低位在前，高位在后
                regValueGroup.Green = (uint)regData[24 + i * 2 + 1] << 8 | regData[24 + i * 2];
                regValueGroup.Blue = ((uint)regData[36 + i * 2 + 1] << 8) | regData[36 + i * 2];
                receiverCard.ConstData.ChipRegisterGroups[i + 2] = regValueGroup;
            }

            // Sixteen 32-bit words start at byte 48, four bytes each, with bytes ordered 2, 3, 0,
            // 1 from high to low. For example, bytes 0x11, 0x22, 0x33, 0x44 give 0x33441122.
            receiverCard.ConstData.ICVLED = new uint[16];
            for (int i = 0; i < 16; i++)
            {
                // A word is filled only when all four of its bytes are present; otherwise it stays
                // 0. With 48 bytes none are filled, and 112 bytes fill all sixteen.
                if ((48 + i * 4 + 3) < regData.Length)
                {
                    receiverCard.ConstData.ICVLED[i] = ((uint)regData[48 + i * 4 + 2]) << 24 | ((uint)regData[48 + i * 4 + 3]) << 16 | ((uint)regData[48 + i * 4 + 0]) << 8 | regData[48 + i * 4 + 1];
                }

            }
        }
        #endregion
    }
}
