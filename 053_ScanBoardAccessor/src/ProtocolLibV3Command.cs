/*
 * Turns the selected receiver card's settings into addressed register packages (PackageRequestV3)
 * and delivers them to scan boards, either one at a time or as a buffered bundle. The isSaveFile
 * flag decides the path. While it is set, SendPackage only appends to binPackAge. The bulk senders
 * set the flag, clear the list, queue their steps in a fixed order, then clear the flag and do one
 * of three things: store the bundle through SaveCommand, merge it into one binary package for
 * network connections, or replay it package by package between connection checks. The steps read
 * the card singleton, the selected chip model and shared singletons such as
 * ThirdGenerationScanBoardAccessorNew and NewGammaParam, so that state must be prepared before
 * calling. Single-register methods send directly when no batch is open, and a group of helpers
 * derives solidify wait times from the card's pixel count.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using ProtocalLibComomon;
using ProtocalLibComomon.Logic;
using PDLayer.Bin;
using Commom.Helper;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ChipManager;
using Nova.DMLayer.Object.DisplayParam;
using Nova.DMLayer.Object.ModuleFlash;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Object.ScanBoard.Mode;
using Nova.DMLayer.Object.TemperatureCalibration;
using Nova.SILayer.CommunicationProtocol;
using Nova.SILayer.HardwareWrapper;
using Nova.SILayer.InternalObject;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.Utilities;
using ScanBoardAccessor.CommonMode;
using SI.ControllerMode;
using SI.ControllerMode.Equipment;
using SI.ControllerNetworkLayer;
using Common.ConfigAPPSet;
using Common.Params;
using Common.SmartSetting;
using Common.SmartSetting.Interface;
using Common.Log;
using ChipCommon.Model;
using ChipCommon.Interfaces;
using ChipCommon.Attributes;
using ChipCommon.Enums;
using ScanBoardAccessor.Opration;
using Common.ImageQuality.CommonData;
using TBSGamma;
using ThirdGenProtocolLib;
using ThirdGenProtocolLib.Common;
using PDLayer.LibManage;
using ControllerLib;
using SI.ControllerNetworkLayer.XCenter;
using SI.ControllerMode.XxController;
using Common.ImageQuality;
using System.IO;

namespace ScanBoardAccessor
{
    /// <summary>
    /// Implements IParamCommand over one shared receiver card (card) and one delivery path
    /// (dataAccessor). Each instance keeps its batch state in binPackAge and isSaveFile. Two bulk
    /// sends overlapping on one instance would clear and mix each other's queues.
    /// </summary>
    public class ProtocolLibV3Command : IParamCommand
    {
        /// <summary>
        /// 需要固定值参数
        /// </summary>
        public float FixValue { get; set; }

        /// <summary>
        /// 接收卡实例数据
        /// </summary>
        public ReceiverCard card => CommonConstValue.Instance.ReceiverCardInstance;

        /// <summary>
        /// 是否保存命令
        /// </summary>
        public bool IsSaveCMD
        {
            // Reads the save-command switch from app config on every access. A missing, empty or
            // non-boolean value makes bool.Parse throw, which is caught and treated as false, so
            // SaveCommand and SaveMergeCommand then write nothing.
            get
            {
                bool isSave = false;
                try
                {
                    isSave = bool.Parse(AppConfigHelp.GetSaveCommand());
                }
                catch (Exception)
                {
                    isSave = false;
                }
                return isSave;
            }
        }

        /// <summary>
        /// Directory that SaveCommand and SaveMergeCommand create on demand and write their text
        /// logs into.
        /// </summary>
        public string CommandFile => ConstPathValue.CMDFilePath;
        /// <summary>
        /// 指令内容的长度
        /// </summary>
        public int CommandDataLength
        {
            // Upper bound, in bytes, for printing a package's payload in the command logs. An
            // unparsable config value falls back to 256, and longer payloads are logged with an
            // empty Data field.
            get
            {
                int res = 0;
                try
                {
                    res = int.Parse(AppConfigHelp.GetCommandDataLength());
                }
                catch (Exception)
                {
                    res =256 ;
                }
                return res;
            }
        }

        /// <summary>
        /// 设置需要固定值
        /// </summary>
        /// <param name="data"></param>
        public void SendFixVlaue(float data)
        {
            // FixValue is read later by SendThermal. When it is positive, its integer part fills
            // bytes 1–2 of the 81-byte thermal block; otherwise the default 0x78, 0x00 is used
            // there.
            FixValue = data;
        }

        /// <summary>
        /// The accessor SetCommand hands this instance; until it does (an instance made before the
        /// connection was chosen), the connection's accessor in use.
        /// </summary>
        public IDataAccessor dataAccessor
        {
            get { return _dataAccessor ?? SendScanBoardParameters.Instance.Accessor; }
            set { _dataAccessor = value; }
        }

        private IDataAccessor _dataAccessor;
        /// <summary>
        /// Bundle of queued packages for the current bulk send. SendPackage appends here while
        /// isSaveFile is set, the bulk methods clear it at their start, and SaveCommand and the
        /// final delivery loops read it.
        /// </summary>
        public List<ThirdGenProtocolLib.PackageRequestV3> binPackAge = new List<ThirdGenProtocolLib.PackageRequestV3>();
        /// <summary>
        /// Batch switch: true makes SendPackage queue instead of transmit, and makes
        /// SendGammaInfo's high-bit-depth path append its tables here. Each bulk method sets it
        /// first and clears it before real delivery, so later calls go out immediately.
        /// </summary>
        public bool isSaveFile = false;
        public byte[] RGBdata = new byte[4];
        /// <summary>
        /// Sleep time in milliseconds attached to the 0x010000A7 package that follows each 22-bit
        /// gamma table in the image-quality steps.
        /// </summary>
        private static readonly int conveyingGammaDataTime = 200;
        /// <summary>
        /// 发送亮度
        /// </summary>
        /// <param name="brightPercent"></param>
        /// <returns></returns>
        public PackageResult SendNomalBright(float brightPercent)
        {
            // Maps 0–100 percent onto a 12-bit range. For example, 50 % gives 50*4095/100 =
            // 2047.5, and the uint cast truncates it to 2047 (0x7FF) before it is stored back into
            // a float.
            float brightness = (uint)(brightPercent * 4095f / 100.0);
            List<ThirdGenProtocolLib.PackageRequestV3> listPackage = new List<ThirdGenProtocolLib.PackageRequestV3>();
            // The 12 bits are split over two registers. The upper eight go to 0x02000001 (2047 >>
            // 4 = 0x7F), and the lowest four, shifted into the top nibble, go to 0x020001E6 (2047
            // << 4 & 0xF0 = 0xF0).
            listPackage.Add(GetPackage(new byte[] { (byte)((uint)brightness >> 4 & 0xff) }, 0x02000001, 0, 0, 0, 0)); // 0200 0001
            listPackage.Add(GetPackage(new byte[] { (byte)((uint)brightness << 4 & 0xf0) }, 0x020001E6, 0, 0, 0, 0)); // 0200 01E6
            // Both packages are appended to binPackAge on every call, so inside a bulk send they
            // join the bundle at the point where this method is called.
            foreach (var item in listPackage)
            {
                binPackAge.Add(item);
            }
            // During a batch the packages are only queued and success is reported at once; the
            // card's stored brightness is not touched on this path.
            if (isSaveFile)
            {
                return PackageResult.TransferSuccess;
            }
            else
            {
                // Outside a batch the percent is stored on the card first, even if no accessor
                // exists. The two packages then go out together as one bin package through the
                // connection's accessor; with no accessor, NotSpefic is returned and nothing is
                // sent.
                SetCardBrightness(brightPercent);
                if (SendScanBoardParameters.Instance.Accessor == null)
                {
                    return PackageResult.NotSpefic;
                }
                LogHelper.WriteLog(new MsgInfo() { Caption = "YM>>智能全设置", Content = string.Format("亮度发正常：{0}>>>>{1}", 0x02000001.ToString("X8"), (byte)((uint)brightness >> 4 & 0xff)), ErrLevel = ErrLevel.TEST3rd });
                LogHelper.WriteLog(new MsgInfo() { Caption = "YM>>智能全设置", Content = string.Format("亮度发正常：{0}>>>>{1}", 0x020001E6.ToString("X8"), (byte)((uint)brightness << 4 & 0xf0)), ErrLevel = ErrLevel.TEST3rd });
                return SendScanBoardParameters.Instance.Accessor.SendBinData(listPackage.ToBinPackage());

            }
        }
        /// <summary>
        /// 设置伽玛
        /// </summary>
        /// <param name="gammaValue"></param>
        /// <returns></returns>
        public PackageResult SendGamma(double gammaValue, bool inCabinet)
        {
            // Without a receiver card instance nothing is built and NotParam is returned;
            // otherwise SendGammaInfo does the work with a 2000 ms client timeout.
            if (card == null)
            {
                return PackageResult.NotParam;
            }

            return SendGammaInfo(gammaValue, inCabinet, 2000);
        }
        public PackageResult SendTestFrame(byte testValue)
        {
            // Writes the given byte to 0x02000101 as a public send. Inside a batch it is queued
            // instead and DATA_BUF_ERR comes back. The overload below addresses listEquip as a
            // non-public send, or broadcasts when isBroad is set.
            return SendPackage(GetPackage(new byte[] { testValue }, 0x02000101, 0, 0, 0, 0), true, null, false, 2000);
        }

        public PackageResult SendTestFrame(byte testValue, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            return SendPackage(GetPackage(new byte[] { testValue }, 0x02000101, 0, 0, 0, 0), false, listEquip, isBroad, 2000);
        }

        public PackageResult SendNomalTestFrame()
        {
            // Clears 0x02000101 by writing zero publicly; the overload below targets listEquip
            // instead.
            return SendPackage(GetPackage(new byte[] { 0 }, 0x02000101, 0, 0, 0, 0), true, null, false, 2000);
        }
        public PackageResult SendNomalTestFrame(List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            return SendPackage(GetPackage(new byte[] { 0 }, 0x02000101, 0, 0, 0, 0), false, listEquip, isBroad, 2000);
        }

        public PackageResult SendBlackTestFrame(bool isBlack)
        {
            // Writes 0xFF to 0x02000100 when isBlack and 0 otherwise. SetKillMode writes the same
            // register with the same two values.
            if (isBlack)
            {
                return SendPackage(GetPackage(new byte[] { 0xFF }, 0x02000100, 0, 0, 0, 0), true, null, false, 2000);
            }
            else
            {
                return SendPackage(GetPackage(new byte[] { 0 }, 0x02000100, 0, 0, 0, 0), true, null, false, 2000);
            }
        }
        public PackageResult SendBlackTestFrame(bool isBlack, AbstractEquipment Equip = null, bool isBroad = false)
        {
            if (isBlack)
            {
                // The single Equip is wrapped in a one-element list even when it is null, and the
                // send stays public.
                return SendPackage(GetPackage(new byte[] { 0xFF }, 0x02000100, 0, 0, 0, 0), true, new List<AbstractEquipment>() { Equip }, isBroad, 2000);
            }
            else
            {
                return SendPackage(GetPackage(new byte[] { 0 }, 0x02000100, 0, 0, 0, 0), true, new List<AbstractEquipment>() { Equip }, isBroad, 2000);
            }
        }
        public PackageResult SendLockTestFrame(bool isLock)
        {
            // Writes 0xFF to 0x02000102 to lock and 0 to release, as a public send with a 2000 ms
            // timeout.
            if (isLock)
            {
                return SendPackage(GetPackage(new byte[] { 0xFF }, 0x02000102, 0, 0, 0, 0), true, null, false, 2000);
            }
            else
            {
                return SendPackage(GetPackage(new byte[] { 0 }, 0x02000102, 0, 0, 0, 0), true, null, false, 2000);
            }
        }

        /// <summary>
        /// 设置频率
        /// </summary>
        /// <param name="frequency"></param>
        /// <returns></returns>
        public PackageResult SendFrequency(int frequency)
        {
            // The value is divided by 8 and rounded, so 3840 gives 480. Math.Round rounds
            // midpoints to even by default, so 20 / 8 = 2.5 becomes 2.
            int p = (int)Math.Round((double)(frequency / 8f), 0);
            // BitConverter gives the int in the machine's byte order (little-endian on common
            // hardware), and only the three lowest bytes are kept: 480 becomes 0xE0, 0x01, 0x00.
            byte[] dts = BitConverter.GetBytes(p);
            byte[] send = new byte[3];
            send[0] = dts[0];
            send[1] = dts[1];
            send[2] = dts[2];

            // 0x05 goes to 0x0200010C first and its result is not checked. Only the write of the
            // three-byte value decides whether the final step runs.
            SendPackage(GetPackage(new byte[] { 0x05 }, 0x0200010C, 0, 0, 0, 0), true, null, false, 2000);
            PackageResult res = SendPackage(GetPackage(send, 0x0200010D, 0, 0, 0, 0), true, null, false, 2000);
            // On success the code waits 20 ms, then writes a zero byte to 0x010000C1; any other
            // result from the value write is returned as is. Inside a batch SendPackage returns
            // DATA_BUF_ERR, so this final write is not queued there.
            if (res == ProtocalLibComomon.PackageResult.TransferSuccess)
            {
                System.Threading.Thread.Sleep(20);
                return SendPackage(GetPackage(new byte[1], 0x010000C1, 0, 0, 0, 0), true, null, false, 2000);
            }
            else
            {
                return res;
            }
        }
        /// <summary>
        /// 发送整屏参数
        /// </summary>
        /// <param name="isNCP">是否低灰发送</param>
        /// <param name="isPublicD">是否公发</param>
        /// <param name="listEquip">设备列表</param>
        /// <param name="isBroad">是否广播</param>
        /// <returns></returns>
        public PackageResult SendScanBord(bool isNCP = false, bool isPublicD = true, List<AbstractEquipment> listEquip = null,bool isBroad=false,bool isSend=true)
        {
            // Opens a batch. Every SendPackage call below is queued into binPackAge until the
            // delivery block at the end clears isSaveFile.
            isSaveFile = true;
            binPackAge.Clear();
            PackageResult res;

            // Outside NCP mode the three opening writes bypass the queue and go straight to the
            // accessor with a 30 s timeout, and their combined result is checked. A failure closes
            // the batch and returns that result. In NCP mode the same three writes are simply
            // queued first.
            if (!isNCP)
            {
                res = dataAccessor.SendData(GetPackage(new byte[1], 0X010000C6, 50), isPublicD, listEquip, isBroad, 30000);
                res |= dataAccessor.SendData(GetPackage(new byte[1], 0x02000001, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                res |= dataAccessor.SendData(GetPackage(new byte[1], 0x020001E6, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);

                LogHelper.WriteLog("SendScanBord-Presend", res.ToString(), ErrLevel.DEBUG3RD);

                if (res != PackageResult.TransferSuccess)
                {
                    isSaveFile = false;
                    return res;
                }
            }
            else
            {
                SendPackage(GetPackage(new byte[1], 0X010000C6, 50), isPublicD, listEquip, isBroad, 30000);
                SendPackage(GetPackage(new byte[1], 0x02000001, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                SendPackage(GetPackage(new byte[1], 0x020001E6, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
            }

            // When a program is loaded, its ini JSON updates the shared capability flags. Bit 4 of
            // FunctionBytes[17] sets IsSupportScanCbb and bit 5 sets IsSupportScanP615, so 0x30
            // enables both and 0x10 only the first. These flags drive the cbb/P615 checks further
            // down.
            if (card.Program != null)
            {
                ScanCardIni ini = JsonFileOperation.GetJsonFromFile(card.Program.ProgramIniFilePath).ToObject<ScanCardIni>();
                if (ini != null && ini.FunctionBytes != null) // Scanboard.ini中所有支持位读取
                {
                    ConstFunctionList.Instance.IsSupportScanCbb = ((ini.FunctionBytes[17] & 0x10) >> 4) == 1; // Support Scancbb
                    ConstFunctionList.Instance.IsSupportScanP615 = ((ini.FunctionBytes[17] & 0x20) >> 5) == 1; // Support ScanP615
                }
            }
            // With isSend false, isNCP is forced off. The NCP-only steps are then skipped, and the
            // end of the method saves the bundle instead of delivering it.
            if (!isSend)
            {
                isNCP = false;
            }
            // Chip capabilities are taken from the driver chip of the first module only, so
            // ModuleInfos must hold at least one entry.
            ChipBaseProp chipPropFirst = ChipManager.Instance.GetChipBaseProp((ModuleChipType)card.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType);

            // The same cbb/P615 test appears three times in this method: the chip must support the
            // feature and the scan board must report it (cbb, or P615). When it is true, 0x20 goes
            // to 0x02000101 with a 50 ms sleep here, and zero goes there with 50 ms at the very
            // end.
            if (chipPropFirst != null && (chipPropFirst.SupportCbb && ConstFunctionList.Instance.IsSupportScanCbb || (chipPropFirst.SupportP615 && ConstFunctionList.Instance.IsSupportScanP615)))
            {
                SendPackage(GetPackage(new byte[] { 0x20 }, 0x02000101, 50), isPublicD, listEquip, isBroad, 30000);
            }
            // The selected chip model is viewed through four interfaces, and any that do not apply
            // come out null. The step helpers return early on null, but chip itself is
            // dereferenced a few lines below, so the model is expected to implement IChipCommon.
            IChipCommon chip = card.ChipList[card.SelectChipModelIndex] as IChipCommon;
            ICommunication2 chip2 = card.ChipList[card.SelectChipModelIndex] as ICommunication2;
            IChipBPExtendCommunication chipBP = card.ChipList[card.SelectChipModelIndex] as IChipBPExtendCommunication;
            ICommonCbbInterface common = card.ChipList[card.SelectChipModelIndex] as ICommonCbbInterface;

            // For frequency-capable chips this queues 0x03 to 0x010000C1 before the register
            // tables.
            SetFreqDataErasure(chip, isPublicD, listEquip, isBroad);


            IDecodeCbbInterface decodeChip = null;
            // A decode chip is used only when the selected entry of CodeChipList implements
            // IDecodeCbbInterface; it later rewrites part of the RAM table.
            if (chip.CodeChipList != null && chip.CodeChipList.Count > 0 && chip.CodeChipList[chip.SelectIndex] is IDecodeCbbInterface)
            {
                decodeChip = chip.CodeChipList[chip.SelectIndex] as IDecodeCbbInterface;
            }
            
            IGetICSpecialPackages chipSpecial = card.ChipList[card.SelectChipModelIndex] as IGetICSpecialPackages;
          
            // Queues two bytes 0x00, 0x40 to 0x020004A2, then 0x20 to 0x02000101.
            // SendScanBordSmartParam sends the same 0x020004A2 pair.
            SendPackage(GetPackage(new byte[] { 0, 0x40 }, 0x020004A2, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);

            SendPackage(GetPackage(new byte[] { 0x20 }, 0x02000101, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);

            // The scan-board data set is fetched with isSend passed through. Its RamTable is
            // edited below before ScanDBSendPackageList receives it.
            AllScanBoardObjectSendParam param = NormalSingleton<ScanBoardOperate>.Instance.GetAllScanDBSendData(card, false, false, true,isSend);
            if (chipPropFirst != null && (chipPropFirst.SupportCbb && ConstFunctionList.Instance.IsSupportScanCbb || (chipPropFirst.SupportP615 && ConstFunctionList.Instance.IsSupportScanP615)))
            {
                // For cbb/P615 setups the bad-point register flag is set to false. The RAM table
                // is then replaced with the cbb table, and AutobyteV2_1 with the module-form
                // display data.
                common.SetRegisterBadPoint(false);
                param.RamTable = ScanBoardOperate.GetCbbRamTable(card);
                param.AutobyteV2_1 = card.Scanboard02Info.SendDataDisplay;
            }
            // The module-form block always goes as a public send with no device list and no
            // broadcast, whatever the caller passed; SetMutiModeData does the same.
            SendPackage(GetPackage(card.Scanboard02Info.SendDataDisplay, 0x02000800 ,0, 0, 0, 0), true, null, false, 30000); //模组形式

            // Entries 3, 9, 15 and 21 of RamTable all receive one decoded table built from entry
            // 3. They share the same array object, so a later change to one shows in all four.
            // SetMutiModeData and SendScanBordSmartParam pass true here instead of false.
            if (decodeChip != null)
            {
                byte[] RamTable_Normal = decodeChip.GetDecodeRamTable(param.RamTable[3], false);
                param.RamTable[3] = RamTable_Normal;
                param.RamTable[9] = RamTable_Normal;
                param.RamTable[15] = RamTable_Normal;
                param.RamTable[21] = RamTable_Normal;
            }
            NormalSingleton<ScanBoardOperate>.Instance.ScanDBSendPackageList(param);

            // Looks up the ini function entry with Byte "0x02000230" and Bit 5. Only an explicit
            // Enable of true sends 0xF0, 0xFF to 0x020004FC; a missing program, ini or entry skips
            // it.
            if (card.Program?.IniInfo?.functions?.FirstOrDefault(w => w.Byte == "0x02000230" && w.Bit == 5)?.Enable == true)
            {
                SendPackage(GetPackage(new byte[] { 0xF0, 0xFF },0x020004FC, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
            }
            // Threshold coefficients are queued here, before the recorded parameter list, with the
            // caller's targeting.
            SendCardSoftThreshold(card, isPublicD, listEquip, isBroad);

            // Replays the parameter records kept on the shared accessor singleton, each with its
            // own address, sleep and timeouts. If the list is null, the lifted comparison i < null
            // is false and the loop does not run.
            for (int i = 0; i < NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.ScanBoardRecordNoSendParamsList?.Count; i++)
            {
                SendPackage(GetPackage(
                    NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.ScanBoardRecordNoSendParamsList[i].ParamsData,
                    NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.ScanBoardRecordNoSendParamsList[i].ScanBdAddr,
                    NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.ScanBoardRecordNoSendParamsList[i].DelayMillisecond,
                    NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.ScanBoardRecordNoSendParamsList[i].OverMillisecond,
                    NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.ScanBoardRecordNoSendParamsList[i].AfterOverMillisecond, 0), isPublicD, listEquip, isBroad, 30000);
            }

            // Runs only when card.Is3thApp is false and the firmware supports high bit depth. A
            // gamma table is rebuilt from the current mode's gray coefficient and number,
            // defaulting to 1/16 and 0 when the mode has no common parameters, and its fifteen
            // packages are queued as public sends.
            if (!card.Is3thApp)
            {
                if (ConstFunctionList.Instance.IsSupportHighBitDepth)
                {
                    double grayCoefficient = 1.0 / 16.0;
                    int grayNumber = 0;
                    var configGamma = new List<Tuple<string, ModelCommonParam>>();
                    ImageQuiltyHelper.GetModelCommonParams(card, ref configGamma);
                    Tuple<string, ModelCommonParam> common3 = configGamma.FirstOrDefault(f => f.Item1 == card.Modes.ElementAtOrDefault(card.SelectChipModelIndex));
                    if (common3 != null)
                    {
                        grayCoefficient = common3.Item2.GrayCoefficient;
                        grayNumber = common3.Item2.GrayNumber;
                    }
                    Dictionary<GammaSource, List<Dictionary<bool, int[]>>> dictionary = GammaCommon.Instance.GetGammaTable(grayCoefficient, grayNumber);
                    List<ThirdGenProtocolLib.PackageRequestV3> packageRequestV3s = FormateVonversion(dictionary);
                    if (packageRequestV3s != null)
                    {
                        foreach (var item in packageRequestV3s)
                        {
                            SendPackage(item, true, null, false, 30000);
                        }
                    }
                }

            }
            // The chip steps run in a fixed order: NCP small tables, decode-chip blocks, chip
            // blocks (step 1), extended data-group blocks, the frequency calculation trigger (step
            // 2), then IC-specific blocks. SetDecodeParam and SetICSpecialPackage always send
            // publicly.
            SetNcpSpace(isPublicD, listEquip, isBroad, true);
            SetDecodeParam(chip, true, null, false);
            SetSetp1(chip, chip2, isPublicD, listEquip, isBroad);
            SetSetpBPDataGroupExtend(chipBP, isPublicD, listEquip, isBroad);
            SetSetp2(chip, isPublicD, listEquip, isBroad);
            SetICSpecialPackage(chipSpecial, true, null, false);
            // A zero to 0x02000101 follows the chip steps. The physical data-group list computed
            // from the cabinet structure then goes to 0x24000000.
            SendPackage(GetPackage(new byte[1], 0x02000101, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
            List<byte> realphysicalgroup;
            NormalSingleton<ReceiverCardOperate>.Instance.GetRealPhysicalGroup(out realphysicalgroup, card.ConstData.CabinetConstructionInfo);
            SendPackage(GetPackage(realphysicalgroup.ToArray(), 0x24000000 ,0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
            // Replays the large parameter records. Entries with null or empty data are skipped,
            // and with isSend false the 0x04000000 record is left out as well.
            for (int i = 0; i < NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.BigDataNoSendParamsList?.Count; i++)
            {
                if (!isSend&& NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.BigDataNoSendParamsList[i].ScanBdAddr == 0x04000000)
                {
                    continue;
                }
                if (NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.BigDataNoSendParamsList[i].ParamsData != null &&
                   NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.BigDataNoSendParamsList[i].ParamsData.Length > 0)
                {
                    SendPackage(GetPackage(
                        NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.BigDataNoSendParamsList[i].ParamsData,
                        NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.BigDataNoSendParamsList[i].ScanBdAddr,
                        NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.BigDataNoSendParamsList[i].DelayMillisecond,
                        NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.BigDataNoSendParamsList[i].OverMillisecond,
                        NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.BigDataNoSendParamsList[i].AfterOverMillisecond, 0), isPublicD, listEquip, isBroad, 30000);
                }
            }

            // thermaCalDis is 0x51 if either the older or the new temperature calibration is
            // switched on, else 0x50. thermaCalEn starts from the stored enable byte, and bit 1 is
            // then set or cleared from the low-gray correction flag: 0x01 becomes 0x03 when
            // correction is on and stays 0x01 when it is off.
            int thermaCalDis = (card.TempCalibrationInfo.IsThermaCalEn || card.TemperatureCalibrationInfoNew.IsSwitch) ? 0x51 : 0x50;
            byte thermaCalEn = card.TempCalibrationInfo.ThermaCalEn;

            if (card?.ConstData?.CabinetConstructionInfo?.PropertySet?.FourthCorrectParameter?.LowGrayCorrectEn == true)
            {
                thermaCalEn = (byte)((1 << 1) | thermaCalEn);
            }
            else
            {
                thermaCalEn = (byte)((~(1 << 1)) & thermaCalEn);
            }

            // The older calibration path runs only when it is enabled and has stored data. Only
            // the first decompressed entry's value is written to 0x2C000000. It is framed by 5 and
            // then 0 to 0x01000075, with a 0x010000F0 write timed 300/1700/1000 ms between.
            if (card.TempCalibrationInfo != null && card.TempCalibrationInfo.IsSwitchEnable &&
                card.TempCalibrationInfo.Data != null && card.TempCalibrationInfo.Data.Length > 0)//总校温度补偿开关
            {
                var calibration = card.TempCalibrationInfo;
                var calibrationInfo = ZipUtils.DecompressionData(calibration.Data);

                if (calibrationInfo.Count > 0)
                {
                    SendPackage(GetPackage(new byte[] { thermaCalEn }, 0x020001F9, 100, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                    SendPackage(GetPackage(new byte[] { calibration.ThermaCalBlendPara }, 0x020001FA, 100, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                    SendPackage(GetPackage(new byte[] { 0x05 }, 0x01000075, 100, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                    SendPackage(GetPackage(calibrationInfo.ElementAt(0).Value, 0x2C000000, 100, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                    SendPackage(GetPackage(new byte[1], 0x010000F0, 300, 1700, 1000, 0), isPublicD, listEquip, isBroad, 30000);
                    SendPackage(GetPackage(new byte[] { 0x05, 0x01, 0x00, 0x00 }, 0x3D000032, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                    SendPackage(GetPackage(new byte[1], 0x01000075, 100, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                    SendPackage(GetPackage(new byte[] { 0xC0 }, 0x45000200, 100, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                }
                // In NCP batches a solidify command follows, with a size-based sleep from
                // GetSolidTime and a 3000 ms timeout.
                if (isSaveFile & isNCP)
                {
                    int delayfirst = GetSolidTime(card);
                    SendPackage(GetPackage(new byte[1], 0x010000A8, delayfirst, 3000, 0, 0), isPublicD, listEquip, isBroad, 30000);
                }
            }

            // New-style thermal data and the module flash table are queued next. SendThermal sends
            // a default block when its calibration did not succeed, and SetFlashPackage returns
            // without sending when there are no flash messages.
            SendThermal(isPublicD, listEquip, isBroad);
            SetFlashPackage(isPublicD, listEquip, isBroad);
            // Fan and power settings are written only when the whole property chain exists.
            // Without IsGalnoTix, StopFan goes to 0x0200049F as its integer part plus a byte from
            // FloatHelper.DecimalToByte.
            if (card != null && card.ConstData != null && card.ConstData.CabinetConstructionInfo != null
                    && card.ConstData.CabinetConstructionInfo.PropertySet != null
                    && card.ConstData.CabinetConstructionInfo.PropertySet.FunctionFlagPropertySet != null)
            {
                //开关机逻辑
                if (card.ConstData.CabinetConstructionInfo.PropertySet.FunctionFlagPropertySet.IsGalnoTix)
                {
                    // SwitchState 0, 1 and 2 map to 0x05, 0x01 and 0x08 at 0x0200018F; any other
                    // state writes nothing there, but speed and fan values still follow.
                    switch (card.ConstData.CabinetConstructionInfo.PropertySet.FunctionFlagPropertySet.SwitchState)
                    {
                        case 0:
                            SendPackage(GetPackage(new byte[] { 0x05 }, 0x0200018F, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                            break;
                        case 1:
                            SendPackage(GetPackage(new byte[] { 0x01 }, 0x0200018F, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                            break;
                        case 2:
                            SendPackage(GetPackage(new byte[] { 0x08 }, 0x0200018F, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                            break;
                    }
                    SendPackage(GetPackage(new byte[] { card.ConstData.CabinetConstructionInfo.PropertySet.FunctionFlagPropertySet.SpeedLevel }, 0x02000105, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                    // StartFan and StopFan are doubled before the byte cast, so 25.5 becomes 51.
                    SendPackage(GetPackage(new byte[] { (byte)(card.ConstData.CabinetConstructionInfo.PropertySet.FunctionFlagPropertySet.StartFan * 2f) }, 0x0200019E, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                    SendPackage(GetPackage(new byte[] { (byte)(card.ConstData.CabinetConstructionInfo.PropertySet.FunctionFlagPropertySet.StopFan * 2f) }, 0x0200019F, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                }
                else
                {
                    // 0200 049F
                    SendPackage(GetPackage(new byte[] { (byte)card.ConstData.CabinetConstructionInfo.PropertySet.FunctionFlagPropertySet.StopFan,
                                FloatHelper.DecimalToByte(card.ConstData.CabinetConstructionInfo.PropertySet.FunctionFlagPropertySet.StopFan) }, 0x0200049F, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                }
            }
            // 低灰补偿开关
            bool isSwitchOn = card?.ConstData?.CabinetConstructionInfo?.PropertySet?.FourthCorrectParameter?.LowGrayCorrectEn == true;
            // Low-gray correction switch: 5 when enabled, 0 otherwise. When it is enabled, 5 also
            // goes to 0x010000C7, and a channel reset may follow depending on the chip maker and
            // frequency version.
            SendPackage(GetPackage(new byte[] { (byte)(isSwitchOn ? 5 : 0) }, 0x0200049E, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
            if (isSwitchOn)
            {
                //低灰补偿开关补值
                SendPackage(GetPackage(new byte[] { 5 }, 0X010000C7, 0, 2000, 100, 0), isPublicD, listEquip, isBroad, 30000);
                //低灰复位
                SetResetCommandOnLowGrayCorrect(card, chip, isPublicD, listEquip, isBroad);
            }

            // Writes the combined calibration byte: with thermaCalEn 0x03 and thermaCalDis 0x51,
            // 0x53 goes to 0x020001F9, after the earlier writes to that register in the bundle.
            SendPackage(GetPackage(new byte[] { (byte)(thermaCalEn | thermaCalDis) }, 0x020001F9, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
            // Brightness from the card is appended by SendNomalBright, which adds its two packages
            // to binPackAge directly while the batch is open.
            SendNomalBright(card.VarData.DisplayParam.BrightPercent);
            Send22bitPlus(chip, isPublicD, listEquip, isBroad);

            // Transition values are sent only when both the cabinet threshold and the global
            // transition-range option are enabled; each of R, G and B is cast to a byte.
            if (card?.ConstData?.CabinetConstructionInfo?.PropertySet?.FourthCorrectParameter?.CorrectionThreshold?.Enable == true
                && FunctionConfigHelper.ControlParam.IsTransitionRangeEnable)
            {
                CabinetCorrectionThreshold thresholdPara = card.ConstData.CabinetConstructionInfo.PropertySet.FourthCorrectParameter.CorrectionThreshold;
                SendPackage(GetPackage(new byte[]{
                    (byte)(thresholdPara.TransitionR),(byte)(thresholdPara.TransitionG),(byte)(thresholdPara.TransitionB) }, 0x020004C1, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
            }

            // Shutter fit mode 1 maps to 5 and anything else to 0.
            byte fitMode = (byte)(card?.ConstData.CabinetConstructionInfo.PropertySet.FunctionFlagPropertySet.ShutterFitMode == 1 ? 5 : 0);
            SendPackage(GetPackage(new byte[] { fitMode }, 0x020004C7, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);

            // While the batch is still open, NCP adds a 0x03 write to 0x01000011 with a 10 s
            // timeout, and the image-quality steps always run.
            if (isSaveFile)
            {
                if (isNCP)
                {
                    SendPackage(GetPackage(new byte[] { 0x03 }, 0x01000011, 0, 10000, 300, 0), isPublicD, listEquip, isBroad, 30000);
                }
                SetImageQulitySwitch(isNCP, true, null, false);
                // Factory restore needs NCP, PulishType 1, SolidToFactory on the cabinet and the
                // global restore option. It writes 0x51 to 0x060003E2, then a 0x01000095 command
                // with 0x40000 timeout and 0x1000 after-timeout, then 0xAA and 0x04 to 0x010000A8
                // timed from the card size.
                if (isNCP && card.ConstData.CabinetConstructionInfo.FilePropertySet.PulishType == 1 && card.ConstData.CabinetConstructionInfo.PropertySet.FunctionFlagPropertySet.SolidToFactory && ConstFunctionList.Instance.RestoreFactorySetting)// 参数发布，才恢复
                {
                    SendPackage(GetPackage(new byte[] { 0x51 }, 0x060003E2, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                    SendPackage(GetPackage(new byte[1], 0x01000095, 0, 0x40000, 0x1000, 0), isPublicD, listEquip, isBroad, 30000);
                    SendPackage(GetPackage(new byte[] { 0xAA }, 0x010000A8, GetCalibrationSolidTime(card), GetCalibrationSolidOverTime(card), 1000, 0), isPublicD, listEquip, isBroad, 30000);
                    SendPackage(GetPackage(new byte[] { 0x04 }, 0x010000A8, GetCalibrationSolidTime(card), GetCalibrationSolidOverTime(card), 1000, 0), isPublicD, listEquip, isBroad, 30000);

                }
                else if (isNCP && card.ConstData.CabinetConstructionInfo.FilePropertySet.PulishType == 0 && ConstFunctionList.Instance.RestoreFactorySetting)
                {
                    // Under NCP with PulishType 0, the stored SolidToFactory flag on the card is
                    // cleared instead. This changes the card object itself, not just this batch.
                    card.ConstData.CabinetConstructionInfo.PropertySet.FunctionFlagPropertySet.SolidToFactory = false;
                }
                // Every NCP batch then adds a zero write to 0x010000A8, whose sleep and timeout
                // come from GetCalibrationSolidTime and GetCalibrationSolidOverTime.
                if (isNCP)//低灰发送固化
                {
                    //整箱的时候，需要动态固化
                    SendPackage(GetPackage(new byte[1], 0x010000A8, GetCalibrationSolidTime(card), GetCalibrationSolidOverTime(card), 1000, 0), isPublicD, listEquip, isBroad, 30000);
                }
            }
            // 0x01 to 0x010000C6 pairs with the zero written there at the start.
            SendPackage(GetPackage(new byte[] { 0x01 }, 0x010000C6, 50), isPublicD, listEquip, isBroad, 30000);
            // Makers XYS and XYS_LT get a channel reset here through SetResetCommandOnReset.
            SetResetCommandOnReset(card, chip2, isPublicD, listEquip, isBroad);

            if (chipPropFirst != null && (chipPropFirst.SupportCbb && ConstFunctionList.Instance.IsSupportScanCbb || (chipPropFirst.SupportP615 && ConstFunctionList.Instance.IsSupportScanP615)))
            {
                SendPackage(GetPackage(new byte[1], 0x02000101, 50), isPublicD, listEquip, isBroad, 30000);
            }
            // DATA_BUF_ERR remains the result only if no branch below replaces it.
            res = PackageResult.DATA_BUF_ERR;
            // NCP or save-only runs stop here: SaveCommand writes the bundle, the batch closes and
            // success is returned. Nothing is sent beyond any direct pre-send writes.
            if (isNCP || !isSend)
            {
                SaveCommand();
                isSaveFile = false;
                res = PackageResult.TransferSuccess;
            }
            else
            {
                // The stopwatch covers the whole delivery. More than 15 seconds adds an error log
                // entry with the elapsed time and result, but does not change the result.
                Stopwatch watch = new Stopwatch();
                watch.Start();
                try
                {
                    // For network connections, BinOperate merges binPackAge into one byte block,
                    // which is sent as a single package with tag 0. isSaveFile is cleared before
                    // that send so later helper writes go out directly. The bundle and the merged
                    // package are logged before the result is checked.
                    if (SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode == EquipmentConnectionMode.EQUIPMENT_NET)
                    {
                        byte[] newdateByte;
                        newdateByte = new BinOperate().GetBinPage(binPackAge);
                        isSaveFile = false;
                        var package = GetPackage(newdateByte, 0);
                        res = dataAccessor.SendBinData(package, isPublicD, listEquip, isBroad);
                        SaveCommand();
                        SaveMergeCommand(package);
                        if (res != PackageResult.TransferSuccess) return res;
                        // A receiver-card state refresh follows unless the connection device name
                        // contains "M3". The controller gamma is refreshed unless custom gamma is
                        // in use.
                        if (!SelectedEquipmentManager.Instance.ConnectionDevice.Contains("M3"))
                        {
                            UpdateState();
                        }

                        if (Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance.VarData.DisplayParam.Gamma.IsCustomGamma == false)
                        {
                            UpdateGamma(SendScanBoardParameters.Instance.GammaValue);
                        }
                    }
                    else
                    {
                        // Other connections replay the bundle package by package, stopping at the
                        // first failure. A connection check runs before and after; a failed check
                        // returns DeviceError and skips what follows.
                        isSaveFile = false;
                        if (!IsConnected(isPublicD, listEquip, ref res)) return PackageResult.DeviceError;
                        foreach (var item in binPackAge)
                        {
                            res = dataAccessor.SendData(item, isPublicD, listEquip, isBroad, 30000, false);
                            if (res != PackageResult.TransferSuccess) break;
                        }
                        SaveCommand();
                        if (!IsConnected(isPublicD, listEquip, ref res)) return PackageResult.DeviceError;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception during delivery is logged and reported as NotSpefic.
                    LogHelper.WriteLog("SendScanBord.senddataError", ex);
                    return PackageResult.NotSpefic;
                }

                watch.Stop();
                if (watch.Elapsed.TotalSeconds > 15)
                {
                    LogHelper.WriteLog(new MsgInfo()
                    {
                        Caption = "发送时长过长",
                        Content = $"发送时长:{watch.Elapsed.TotalSeconds}s, 发送结果：{res.ToString()}",
                        ErrLevel = ErrLevel.ERROR,
                        AddTime = DateTime.Now.ToString()
                    });
                }
                return res;
            }
            return res;
        }

        /// <summary>
        /// 低灰补偿时发送通道复位
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <param name="chip"></param>
        /// <param name="isPublicD"></param>
        /// <param name="listEquip"></param>
        /// <param name="isBroad"></param>
        private void SetResetCommandOnLowGrayCorrect(ReceiverCard receiverCard, IChipCommon chip, bool isPublicD, List<AbstractEquipment> listEquip, bool isBroad)
        {
            // Reads the ChipAttribute on the assembly that defines the chip's runtime type. A null
            // chip, or one without the attribute, sends nothing.
            if (chip == null) return;
            var version = chip.GetType().Assembly.GetCustomAttributes(typeof(ChipAttribute), false);
            if (version.Length == 0) return;
            var chipAttribute = version[0] as ChipAttribute;
            if (chipAttribute == null)
            {
                return;
            }
            // For frequency versions V3_3 and V5_2, Standard and XYS_LT makers are skipped. Every
            // other case gets 0x01 to 0x01000090 with a 100 ms sleep and a 2000 ms timeout.
            if (receiverCard.FreqVersion == Common.Public.Enums.FreVerionEnum.V3_3 || receiverCard.FreqVersion == Common.Public.Enums.FreVerionEnum.V5_2)
            {
                //这些芯片通道复位不能发在高频之前，否则数据流输出会被复位
                if (chipAttribute.ChipFactory == ChipFactoryEnum.Standard ||
                    chipAttribute.ChipFactory == ChipFactoryEnum.XYS_LT)
                {
                    return;
                }
            }
            SendPackage(GetPackage(new byte[] { 0x01 }, 0x01000090, 100, 2000, 0, 0), isPublicD, listEquip, isBroad, 30000);
        }

        /// <summary>
        /// 正常发送非常规命令
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <param name="chip"></param>
        /// <param name="isPublicD"></param>
        /// <param name="listEquip"></param>
        /// <param name="isBroad"></param>
        private void SetResetCommandOnReset(ReceiverCard receiverCard, ICommunication2 chip, bool isPublicD, List<AbstractEquipment> listEquip, bool isBroad)
        {
            // Same attribute lookup as SetResetCommandOnLowGrayCorrect, but on the ICommunication2
            // view of the chip.
            if (chip == null) return;
            var version = chip.GetType().Assembly.GetCustomAttributes(typeof(ChipAttribute), false);
            if (version.Length == 0) return;
            var chipAttribute = version[0] as ChipAttribute;
            if (chipAttribute == null)
            {
                return;
            }
            // Unlike the low-gray variant, the reset here depends only on the maker (XYS_LT or
            // XYS), whatever the frequency version.
            if (chipAttribute.ChipFactory == ChipFactoryEnum.XYS_LT|| chipAttribute.ChipFactory == ChipFactoryEnum.XYS)
            {
                //普通下发通道复位
                SendPackage(GetPackage(new byte[] { 0x01 }, 0x01000090, 100, 2000, 0, 0), isPublicD, listEquip, isBroad, 30000);
            }
        }

        /// <summary>
        /// 发送校正阈值参数
        /// </summary>
        /// <param name="card"></param>
        /// <param name="isPublicD"></param>
        /// <param name="listEquip"></param>
        /// <param name="isBroad"></param>
        private void SendCardSoftThreshold(ReceiverCard card, bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            // The threshold object is read before the Enable check, so the whole property chain
            // must exist even when the feature is off.
            CabinetCorrectionThreshold threshold = card.ConstData.CabinetConstructionInfo.PropertySet.FourthCorrectParameter.CorrectionThreshold;
            if (card.ConstData.CabinetConstructionInfo.PropertySet.FourthCorrectParameter.CorrectionThreshold.Enable)
            {
                // Each of R, G, B and V is scaled by 2048 and split into a low/high byte pair, so
                // a coefficient of 1.0 gives 2048 (0x0800) with 0x08 as its upper byte. The upper
                // byte comes through a ushort cast, so scaled values must stay below 65536.
                byte[] coefficient = new byte[8];
                coefficient[0] = (byte)(threshold.TotalGrayScaleCofeR * 2048d);
                coefficient[1] = (byte)((ushort)(threshold.TotalGrayScaleCofeR * 2048d) >> 8);
                coefficient[2] = (byte)(threshold.TotalGrayScaleCofeG * 2048d);
                coefficient[3] = (byte)((ushort)(threshold.TotalGrayScaleCofeG * 2048d) >> 8);
                coefficient[4] = (byte)(threshold.TotalGrayScaleCofeB * 2048d);
                coefficient[5] = (byte)((ushort)(threshold.TotalGrayScaleCofeB * 2048d) >> 8);
                coefficient[6] = (byte)(threshold.TotalGrayScaleCofeV * 2048d);
                coefficient[7] = (byte)((ushort)(threshold.TotalGrayScaleCofeV * 2048d) >> 8);
                SendPackage(GetPackage(coefficient, 0x02000501, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                // 5 to 0x020004F4 enables the threshold. Transition values go to 0x020004FE only
                // when soft threshold is supported; otherwise four zeros go there.
                SendPackage(GetPackage(new byte[] { 0x05 }, 0x020004F4, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                if (ConstFunctionList.Instance.IsSupportSoftThreshold)
                {
                    SendPackage(GetPackage(new byte[] { (byte)threshold.TransitionR, (byte)threshold.TransitionG, (byte)threshold.TransitionB, (byte)threshold.TransitionV }, 0x020004FE, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                }
                else
                {
                    SendPackage(GetPackage(new byte[4], 0x020004FE, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                }
            }
            else
            {
                // Disabled: the switch is cleared first with a 50 ms sleep, then eight zero
                // coefficients follow, then four zero transitions. The first two writes come in
                // the reverse of the enabled order.
                byte[] coefficient = new byte[8];
                SendPackage(GetPackage(new byte[1], 0x020004F4, 50, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                SendPackage(GetPackage(coefficient, 0x02000501, 50, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                SendPackage(GetPackage(new byte[4], 0x020004FE, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
            }
        }

        /// <summary>
        /// 发送新22bit相关参数
        /// </summary>
        /// <param name="chip"></param>
        /// <param name="isPublicD"></param>
        /// <param name="listEquip"></param>
        /// <param name="isBroad"></param>
        private void Send22bitPlus(IChipCommon chip, bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            //新22bit下发
            if (card.ChipListImageQuality?.Count > 0 && card.Program?.IniInfo?.functions?.FirstOrDefault(w => w.Byte == "0x0200022d" && w.Bit == 7)?.Enable == true)
            {
                // Runs only when image-quality chips exist and the ini enables Byte "0x0200022d",
                // Bit 7. The image configs are filtered to those whose key's ModeName property,
                // read by reflection, equals the currently selected mode name.
                var configResult = ImageQuiltyHelper.GetConfigByJson(card);
                var imageTemp = configResult.Where(x => x.Key.GetType().GetProperty("ModeName")?.GetValue(x.Key, null).ToString() == card.Modes[card.SelectChipModelIndex]);
                // Common parameters per mode are fetched once, for the three mode-wide writes
                // after the loop.
                List<Tuple<string, ModelCommonParam>> configResult2 = new List<Tuple<string, ModelCommonParam>>();
                ImageQuiltyHelper.GetModelCommonParams(card, ref configResult2);
                // An entry is skipped when its key is null or the chip has no frequency defaults.
                // Only chips on frequency version V5_2 send the per-frequency package.
                foreach (var item in imageTemp)
                {
                    //没有传入赫兹值
                    if (item.Key == null 
                        || chip.FrequencyDefaults == null 
                        || !chip.FrequencyDefaults.Any())
                    {
                        continue;
                    }
                    if (chip.ChipPlugin.VsFreqVersion == Common.Public.Enums.FreVerionEnum.V5_2)
                    {
                        // index is the position of the first frequency default whose fixed value
                        // or range maximum equals the key's CollectHz. It is spliced into a hex
                        // address, so index 1 gives "37012010", that is 0x37012010.
                        var index = chip.FrequencyDefaults.IndexOf(chip.FrequencyDefaults.FirstOrDefault(x=> x.FixedValue== item.Key.CollectHz || x.RangeValueMax == item.Key.CollectHz));
                        ImageEngineCollectInfo info = item.Value;
                        if (info != null && info.ImageQualityConfig != null)
                        {
                            // Five bytes: bit width, bit depth, start-gray flag (1 or 0), R gray
                            // level plus G shifted into the high nibble (R 2 and G 3 give 0x32),
                            // then B gray level.
                            SendPackage(GetPackage(new byte[]
                            {
                                (byte)info.ImageQualityConfig.SelectBitWide, (byte)info.ImageQualityConfig.SelectBitDepth, info.ImageQualityConfig.IsCheckStartGrayLevel?(byte)1:(byte)0,
                                (byte)(info.ImageQualityConfig.SelectGrayLevelR + (info.ImageQualityConfig.SelectGrayLevelG<<4)),(byte)info.ImageQualityConfig.SelectGrayLevelB,

                                }, Convert.ToUInt32($"370{index}2010", 16), 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                        }
                    }
                }
                // Without common parameters the method ends before the three mode-wide writes.
                if (configResult2 == null || !configResult2.Any()) return;
                // The first image entry's ModeName picks the common parameters. The airspace check
                // and phase jitter become 0x55 or 0x00 in a two-byte write to 0x020004C3.
                var FirstItem = configResult2.FirstOrDefault(x => x.Item1 == imageTemp.First().Key.ModeName);
                if (FirstItem?.Item2 != null)
                {
                    SendPackage(GetPackage(new byte[]
                    {
                        (byte)(FirstItem.Item2.IsCheckAirspace?0x55:0x0), (byte)(FirstItem.Item2.PhaseJitter?0x55:0x0),

                    }, 0x020004C3, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                    // The first entry's bit depth goes alone to 0x020001D8.
                    SendPackage(GetPackage(new byte[]
                    {
                        (byte)(imageTemp.First().Value.ImageQualityConfig.SelectBitDepth),
                    }, 0x020001D8, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                    // Byte 412 of the card's 0x02 block keeps its low three bits and gets the
                    // selected bit width in the high nibble, defaulting to 6. A stored 0x0D with
                    // width 6 gives 0x05 | 0x60 = 0x65, written to 0x0200019C.
                    var bin = NormalSingleton<ReceiverCardOperate>.Instance.Scanboard02Data(card);
                    int selectBitWide = imageTemp?.FirstOrDefault().Value?.ImageQualityConfig?.SelectBitWide ?? 6;
                    int scan02_412 = ((bin[412] & 0x7) | (byte)(selectBitWide << 4));
                    SendPackage(GetPackage(new byte[]
                    {
                        (byte)scan02_412,
                    }, 0x0200019C, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                }
            }
        }
        
        /// <summary>
        /// 设置gamma 18bit高位对齐数组
        /// </summary>
        /// <param name="gammaTable">gamma值</param>
        /// <param name="isPublicDevice">是否为公发设备</param>
        /// <param name="listEquipment">指定设备列表</param>
        /// <param name="isBroadcast">是否广播</param>
        /// <param name="clientTimeout">超时时间</param>
        /// <returns></returns>
        public PackageResult Set18BitGammaTable(Tuple<byte[], byte[], byte[], byte[], byte[], byte[]> gammaTable, bool isPublicDevice = true, List<AbstractEquipment> listEquipment = null, bool isBroadcast = false, int clientTimeout = 30000)
        {
            // A null tuple returns NotParam. Six optional tables go to six fixed addresses, and
            // null or empty items are skipped. Every write is public with a 2000 ms timeout, and
            // TransferSuccess is returned once all items are processed.
            if (gammaTable == null)
                return PackageResult.NotParam;
            if (gammaTable.Item1 != null && gammaTable.Item1.Length > 0)
                SendPackage(GetPackage(gammaTable.Item1, 0x2A000000, 0, 0, 0, 0), true, listEquipment, isBroadcast, 2000);
            if (gammaTable.Item2 != null && gammaTable.Item2.Length > 0)
                SendPackage(GetPackage(gammaTable.Item2, 0x2A000200, 0, 0, 0, 0), true, listEquipment, isBroadcast, 2000);
            if (gammaTable.Item3 != null && gammaTable.Item3.Length > 0)
                SendPackage(GetPackage(gammaTable.Item3, 0x2A000400, 0, 0, 0, 0), true, listEquipment, isBroadcast, 2000);
            if (gammaTable.Item4 != null && gammaTable.Item4.Length > 0)
                SendPackage(GetPackage(gammaTable.Item4, 0x2A000800, 0, 0, 0, 0), true, listEquipment, isBroadcast, 2000);
            if (gammaTable.Item5 != null && gammaTable.Item5.Length > 0)
                SendPackage(GetPackage(gammaTable.Item5, 0x2A000A00, 0, 0, 0, 0), true, listEquipment, isBroadcast, 2000);
            if (gammaTable.Item6 != null && gammaTable.Item6.Length > 0)
                SendPackage(GetPackage(gammaTable.Item6, 0x2A000C00, 0, 0, 0, 0), true, listEquipment, isBroadcast, 2000);

            return PackageResult.TransferSuccess;
        }

        /// <summary>
        /// 两次发送之间，判断连接状态
        /// </summary>
        /// <param name="isPublicD"></param>
        /// <param name="listEquip"></param>
        /// <param name="res"></param>
        /// <returns></returns>
        private static bool IsConnected(bool isPublicD, List<AbstractEquipment> listEquip, ref PackageResult res)
        {
            // The scanner is polled once for the public case. For a non-public send the check is
            // repeated against the first entry of listEquip, and only that second answer counts. A
            // failure also sets res to DeviceError through the ref.
            var connected = NormalSingleton<PollingScannerLogic>.Instance.CheckOneScannerState(1, 100, 0);
            if (!isPublicD)
            {
                connected = NormalSingleton<PollingScannerLogic>.Instance.CheckOneScannerState(1, 100, 0, listEquip?[0]);
            }
            if (!connected)
            {
                res = PackageResult.DeviceError;
            }
            return connected;
        }
        /// <summary>
        /// 保存二进制命令
        /// </summary>
        /// <param name="filename"></param>
        public void SaveCommand(string filename = "")
        {
            // Nothing is written unless the config switch is on. Any I/O exception is swallowed,
            // so logging never interrupts a send.
            if (IsSaveCMD)
            {
                try
                {
                    // An empty or whitespace name means CommandThree.txt; any other name is placed
                    // under CommandFile with a backslash separator.
                    if (string.IsNullOrWhiteSpace(filename))
                    {
                        filename = CommandFile + "\\CommandThree.txt";
                    }
                    else
                    {
                        filename = CommandFile + "\\" + filename;
                    }
                    if (!Directory.Exists(CommandFile))
                    {
                        Directory.CreateDirectory(CommandFile);
                    }
                    if (!File.Exists(filename))
                    {
                        using (File.Create(filename))
                        {
                        }
                    }
                    LogHelper.WriteLog(new MsgInfo()
                    {
                        Caption = "YM>>保存命令",
                        Content = string.Format("保存命令：{0}", filename),
                        ErrLevel = ErrLevel.TEST3rd
                    });
                    // Each call appends a header with the current time and package count, then one
                    // tab-separated line per package, then a closing time line, so repeated calls
                    // keep growing the same file.
                    File.AppendAllText(filename, string.Format("时间：{0}，指令总数：{1}\r\n\r\n", DateTime.Now.ToString(), binPackAge.Count));
                    string res = "";
                    
                    foreach (var item in binPackAge)
                    {
                        res = "";
                        // Payload bytes are printed as lowercase two-digit hex separated by
                        // spaces, but only when the length is within CommandDataLength: {0x01,
                        // 0x20, 0xFF} becomes "01 20 ff". Address and length are printed as
                        // uppercase hex without a prefix.
                        if (item.DataThree.Length <= CommandDataLength)
                        {
                            res = String.Join(" ", item.DataThree.Select(r => r.ToString("x2")).ToList()); ;
                        }
                        File.AppendAllText(filename,
                            "Addr:" + item.ScanboardAddr.ToString("x").ToUpper() +
                            "\tData.length:" + item.DataThree.Length.ToString("x").ToUpper() +
                            $"\tSleepTime:{item.SleepTime}" +
                            $"\tOverTime:{item.Timeout}" +
                            $"\tAfterOverTime:{item.AfterTimeout}" +
                            $"\tSpendTime:{item.SpendTime}" +
                            "\tData:" + res + "\n");

                    }
                    File.AppendAllText(filename, "时间：" + DateTime.Now.ToString() + "，指令完结\r\n");
                }
                catch (Exception)
                {
                }
            }
        }

        public void SaveMergeCommand(ThirdGenProtocolLib.PackageRequestV3 package=null, string filename = "")
        {
            // A null package returns before the config switch is read. The layout matches
            // SaveCommand, but for one merged package, labelled MergeData.length.
            if (package == null)
            {
                return;
            }
            if (IsSaveCMD)
            {
                try
                {
                    if (string.IsNullOrWhiteSpace(filename))
                    {
                        filename = CommandFile + "\\CommandThree.txt";
                    }
                    else
                    {
                        filename = CommandFile + "\\" + filename;
                    }
                    if (!Directory.Exists(CommandFile))
                    {
                        Directory.CreateDirectory(CommandFile);
                    }
                    if (!File.Exists(filename))
                    {
                        using (File.Create(filename))
                        {
                        }
                    }
                    LogHelper.WriteLog(new MsgInfo()
                    {
                        Caption = "YM>>保存命令",
                        Content = string.Format("保存命令：{0}", filename),
                        ErrLevel = ErrLevel.TEST3rd
                    });
                    File.AppendAllText(filename, "时间：" + DateTime.Now.ToString() + "，Merge指令总数：1\r\n\r\n");
                    string strData = "";
                    strData = "";
                    if (package.DataThree.Length <= CommandDataLength)
                    {
                        strData = String.Join(" ", package.DataThree.Select(r => r.ToString("x2")).ToList());
                    }
                    File.AppendAllText(filename,
                        "Addr:" + package.ScanboardAddr.ToString("x").ToUpper() +
                        "\tMergeData.length:" + package.DataThree.Length.ToString("x").ToUpper() +
                        $"\tSleepTime:{package.SleepTime}" +
                        $"\tOverTime:{package.Timeout}" +
                        $"\tAfterOverTime:{package.AfterTimeout}" +
                        $"\tSpendTime:{package.SpendTime}" +
                        "\tData:" + strData + "\n");
                    File.AppendAllText(filename, "指令完结\r\n");
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// 下发模组形式部分参数
        /// </summary>
        /// <param name="isNCP"></param>
        /// <param name="isPublicD"></param>
        /// <param name="listEquip"></param>
        /// <param name="isBroad"></param>
        /// <returns></returns>
        public PackageResult SetMutiModeData(bool isNCP = false, bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            // Opens a batch like SendScanBord but queues only the module-form subset. Even the
            // first write is queued, so its result is DATA_BUF_ERR.
            isSaveFile = true;
            binPackAge.Clear();
            PackageResult res = SendPackage(GetPackage(new byte[1], 0X010000C6, 50), isPublicD, listEquip, isBroad, 30000);
            if (!isSaveFile)
            {
                if (res != PackageResult.TransferSuccess)
                    return res;
            }

            // The selected chip model must implement IChipCommon, because its CodeChipList is read
            // below without a null check.
            IChipCommon chip = card.ChipList[card.SelectChipModelIndex] as IChipCommon;
            ICommunication2 chip2 = card.ChipList[card.SelectChipModelIndex] as ICommunication2;
            IChipBPExtendCommunication chipBP = card.ChipList[card.SelectChipModelIndex] as IChipBPExtendCommunication;
            IGetICSpecialPackages chipSpecial = card.ChipList[card.SelectChipModelIndex] as IGetICSpecialPackages;
            // Frequency erasure is queued as a public send, independent of the caller's targeting.
            SetFreqDataErasure(chip, true, null, false);
            IDecodeCbbInterface decodeChip = null;
            if (chip.CodeChipList != null && chip.CodeChipList.Count > 0 && chip.CodeChipList[chip.SelectIndex] is IDecodeCbbInterface)
            {
                decodeChip = chip.CodeChipList[chip.SelectIndex] as IDecodeCbbInterface;
            }

            // Outside NCP the two brightness registers are zeroed before the tables, and
            // SendNomalBright rewrites them from the card near the end. Under NCP they are neither
            // zeroed nor rewritten.
            if (!isNCP)
            {
                SendPackage(GetPackage(new byte[1], 0x02000001, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                SendPackage(GetPackage(new byte[1], 0x020001E6, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
            }

            SendPackage(GetPackage(new byte[] { 0x20 }, 0x02000101, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);

            SendPackage(GetPackage(card.Scanboard02Info.SendDataDisplay,0x02000800, 0, 0, 0, 0), true, null, false, 30000); //模组形式

            // The scan data is requested with isNCP passed through. The decode chip rewrites
            // entries 3, 9, 15 and 21 only when the RAM table is not empty.
            AllScanBoardObjectSendParam param = NormalSingleton<ScanBoardOperate>.Instance.GetAllScanDBSendData(card, isNCP, false, true,true);
            if (decodeChip != null && param.RamTable.Count > 0)
            {
                byte[] RamTable_Normal = decodeChip.GetDecodeRamTable(param.RamTable[3], true);
                param.RamTable[3] = RamTable_Normal;
                param.RamTable[9] = RamTable_Normal;
                param.RamTable[15] = RamTable_Normal;
                param.RamTable[21] = RamTable_Normal;
            }
            NormalSingleton<ScanBoardOperate>.Instance.ScanDBSendPackageList(param, false, true);

            SendCardSoftThreshold(card, isPublicD, listEquip, isBroad);

            // Unlike SendScanBord, these replays pass 0 in place of each record's
            // AfterOverMillisecond.
            for (int i = 0; i < NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.ScanBoardRecordNoSendParamsList?.Count; i++)
            {
                SendPackage(GetPackage(
                    NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.ScanBoardRecordNoSendParamsList[i].ParamsData,
                    NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.ScanBoardRecordNoSendParamsList[i].ScanBdAddr,
                    NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.ScanBoardRecordNoSendParamsList[i].DelayMillisecond,
                    NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.ScanBoardRecordNoSendParamsList[i].OverMillisecond, 0, 0), isPublicD, listEquip, isBroad, 30000);
            }

            // The NCP table and chip steps are queued as public sends, regardless of the caller's
            // targeting arguments.
            SetNcpSpace(true, null, false, true);
            SetDecodeParam(chip, true, null, false);

            SetSetp1(chip, chip2, true, null, false);
            SetSetpBPDataGroupExtend(chipBP, true, null, false);
            SetSetp2(chip, true, null, false);

            // Zero to 0x02000101 with a 50 ms sleep ends the chip section.
            SendPackage(GetPackage(new byte[1], 0x02000101, 50), isPublicD, listEquip, isBroad, 30000);
            // Same calibration byte rule as SendScanBord, except that bit 1 is not adjusted for
            // low-gray correction here; thermaCalEn is used as stored.
            int thermaCalDis = (card.TempCalibrationInfo.IsThermaCalEn || card.TemperatureCalibrationInfoNew .IsSwitch) ? 0x51 : 0x50;
            byte thermaCalEn = card.TempCalibrationInfo.ThermaCalEn;

            // Only the switch and blend bytes of the older calibration are queued here, not its
            // table.
            if (card.TempCalibrationInfo != null && card.TempCalibrationInfo.IsSwitchEnable &&
                card.TempCalibrationInfo.Data != null && card.TempCalibrationInfo.Data.Length > 0)//总校温度补偿开关
            {
                var calibration = card.TempCalibrationInfo;
                var calibrationInfo = ZipUtils.DecompressionData(calibration.Data);
                //先部分发送温度补偿参数，防止亮度变化              

                if (calibrationInfo.Count > 0)
                {
                    SendPackage(GetPackage(new byte[] { thermaCalEn }, 0x020001F9, 100, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                    SendPackage(GetPackage(new byte[] { calibration.ThermaCalBlendPara }, 0x020001FA, 100, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                }
            }

            SendThermal(isPublicD, listEquip, isBroad);

            // 低灰补偿开关
            bool isSwitchOn = card?.ConstData?.CabinetConstructionInfo?.PropertySet?.FourthCorrectParameter?.LowGrayCorrectEn == true;
            SendPackage(GetPackage(new byte[] { (byte)(isSwitchOn ? 5 : 0) }, 0x0200049E, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
            if (isSwitchOn)
            {
                //低灰补偿开关补值
                SendPackage(GetPackage(new byte[] { 5 }, 0X010000C7, 0, 2000, 100, 0), isPublicD, listEquip, isBroad, 30000);
                //低灰复位
                SetResetCommandOnLowGrayCorrect(card, chip, isPublicD, listEquip, isBroad);
            }

            // 22bitPlus参数
            Send22bitPlus(chip, true, null, false);

            SetICSpecialPackage(chipSpecial, true, null, false);

            // The combined calibration byte comes last among the thermal settings, after the
            // earlier writes to 0x020001F9 in the bundle.
            SendPackage(GetPackage(new byte[1] { (byte)(thermaCalEn | thermaCalDis) }, 0x020001F9, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);

            if (!isNCP)
            {
                SendNomalBright(card.VarData.DisplayParam.BrightPercent);
            }

            SetImageQulitySwitch(isNCP, true, null, false);

            // 0x01 to 0x010000C6 pairs with the zero written there at the start.
            SendPackage(GetPackage(new byte[] { 0x01 }, 0x010000C6, 50), isPublicD, listEquip, isBroad, 30000);
            // The bundle is logged to Mode_Three.txt before delivery. NCP mode stops here, leaving
            // the packages in binPackAge.
            SaveCommand("Mode_Three.txt");
            if (isNCP)
            {
                isSaveFile = false;
                return PackageResult.TransferSuccess;
            }
            else
            {
                // Network delivery merges the bundle into one package, waits 2 seconds and
                // refreshes the receiver-card state. Other connections replay the packages between
                // two connection checks.
                if (SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode == EquipmentConnectionMode.EQUIPMENT_NET)
                {

                    byte[] newdateByte = new BinOperate().GetBinPage(binPackAge);
                    isSaveFile = false;
                    res = dataAccessor.SendBinData(GetPackage(newdateByte, 0), isPublicD, listEquip, isBroad);
                    System.Threading.Thread.Sleep(2000);
                    UpdateState();

                }
                else
                {
                    isSaveFile = false;
                    if (!IsConnected(isPublicD, listEquip, ref res)) return PackageResult.DeviceError;
                    foreach (var item in binPackAge)
                    {
                        res = dataAccessor.SendData(item, isPublicD, listEquip, isBroad, 30000, false);
                        if (res != PackageResult.TransferSuccess) break;
                    }
                    if (!IsConnected(isPublicD, listEquip, ref res)) return PackageResult.DeviceError;

                }

                return res;
            }

        }
        /// <summary>
        /// 下发关于频率相关的参数
        /// </summary>
        /// <param name="isPublicD"></param>
        /// <param name="listEquip"></param>
        /// <param name="isBroad"></param>
        /// <returns></returns>
        public PackageResult SendFrequencyData(bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            // Opens a batch for frequency-related parameters. res stays DATA_BUF_ERR until a real
            // delivery replaces it.
            isSaveFile = true;
            binPackAge.Clear();
            PackageResult res = PackageResult.DATA_BUF_ERR;
            IChipCommon chip = card.ChipList[card.SelectChipModelIndex] as IChipCommon;
            ICommunication2 chip2 = card.ChipList[card.SelectChipModelIndex] as ICommunication2;
            IChipBPExtendCommunication chipBP = card.ChipList[card.SelectChipModelIndex] as IChipBPExtendCommunication;
            IGetICSpecialPackages chipSpecial = card.ChipList[card.SelectChipModelIndex] as IGetICSpecialPackages;
            ICommonCbbInterface common = card.ChipList[card.SelectChipModelIndex] as ICommonCbbInterface;


            // A 1024-byte zero buffer that is handed to the decode chip and then replaces four RAM
            // table entries.
            byte[] newbuffer = new byte[1024];

            // Frequency-capable chips take the RAM-table path; the else branch instead rebuilds
            // the 0x02 block, the auto-refresh data and the 0x1b register groups.
            if (chip.ChipPlugin.IsSupportFrequency)
            {
                if (chip.ChipPlugin.VsFreqVersion == Common.Public.Enums.FreVerionEnum.V4_0
                    || chip.ChipPlugin.VsFreqVersion == Common.Public.Enums.FreVerionEnum.V3_3) //3.3及4.0版本中新增
                {
                    //--获取芯片频率数据表首地址, 首地址与ram地址相同
                    uint index = ThirdGenerationAddressMappingScanBoard.Scanner_MutiChipcBBRamAddr;

                    IDecodeCbbInterface decodeChip = null;
                    if (chip.CodeChipList != null && chip.CodeChipList.Count > 0)
                    {
                        decodeChip = chip.CodeChipList[chip.SelectIndex] as IDecodeCbbInterface;
                    }
                    if (decodeChip != null)
                    {
                        // The decode chip is given the zero buffer, and whatever it leaves there
                        // is what the four entries and the 0x10000800 write carry. Its return
                        // value is not used.
                        decodeChip.GetDecodeRamTable(newbuffer, false);
                    }

                    ChipBaseProp chipPropFirst = ChipManager.Instance.GetChipBaseProp((ModuleChipType)card.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType);
                    if (chipPropFirst != null && (chipPropFirst.SupportCbb && ConstFunctionList.Instance.IsSupportScanCbb || (chipPropFirst.SupportP615 && ConstFunctionList.Instance.IsSupportScanP615)))
                    {
                        common.SetRegisterBadPoint(false);
                    }
                    AllScanBoardObjectSendParam param = NormalSingleton<ScanBoardOperate>.Instance.GetAllScanDBSendDatas(card);
                    // When the table has entries, entries 3, 9, 15 and 21 are replaced by that
                    // same buffer, and the buffer is also written to 0x10000800.
                    if (param.RamTable.Count != 0)
                    {
                        param.RamTable[3] = newbuffer;
                        param.RamTable[9] = newbuffer;
                        param.RamTable[15] = newbuffer;
                        param.RamTable[21] = newbuffer;
                        SendPackage(GetPackage(newbuffer, 0x10000800, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000); //cbb flush
                    }
                    // Every RAM table entry is then written back to back from the base address,
                    // which advances by each entry's length. Entries of 1024 and 512 bytes land at
                    // base and base + 1024, and the next at base + 1536. Order follows the
                    // collection's enumeration.
                    foreach (var item in param.RamTable)
                    {
                        SendPackage(GetPackage(item.Value, index, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                        index += (uint)item.Value.Length;
                    }
                }
                // Decode blocks, chip blocks and extended data groups follow. V4_0 also resends
                // the 0x02 sections without auto-adjust before the calculation trigger.
                SetDecodeParam(chip, true, null, false);
                SetSetp1(chip, chip2, true, null, false);
                SetSetpBPDataGroupExtend(chipBP, true, null, false);
                if (chip.ChipPlugin.VsFreqVersion == Common.Public.Enums.FreVerionEnum.V4_0)
                {
                    Send02AdressDataIgnoreAutoAdjustAdress(isPublicD, listEquip, isBroad);
                }

                SetSetp2(chip, true, null, false);

                // Except on MBI5756 drivers, three writes are queued: the low-gray switch, its
                // 0x010000C7 companion and a channel reset. They carry 5, 5, 1 when correction is
                // on and 0, 0, 1 when it is off.
                if (card.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType != (int)Nova.DMLayer.Common.ModuleChipType.Chip_MBI5756)
                {
                    if (card?.ConstData?.CabinetConstructionInfo?.PropertySet?.FourthCorrectParameter?.LowGrayCorrectEn == true)
                    {
                        SendPackage(GetPackage(new byte[] { 0x5 }, 0x0200049E, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                        SendPackage(GetPackage(new byte[] { 0x5 }, 0X010000C7, 100, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                        SendPackage(GetPackage(new byte[] { 0x1 }, 0x01000090, 100, 2000, 0, 0), isPublicD, listEquip, isBroad, 30000);
                    }
                    else
                    {
                        SendPackage(GetPackage(new byte[] { 0x0 }, 0x0200049E, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                        SendPackage(GetPackage(new byte[] { 0x0 }, 0X010000C7, 100, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                        SendPackage(GetPackage(new byte[] { 0x1 }, 0x01000090, 100, 2000, 0, 0), isPublicD, listEquip, isBroad, 30000);
                    }
                }

            }
            else//3.2芯片类型
            {

                // Chips without frequency support are first initialised for the brightness/chroma
                // configure state. They then receive the 0x02 sections, the auto-refresh data, the
                // chip blocks minus five excluded addresses, the register groups and the decode
                // blocks, ending with 0 to 0x02000101.
                chip.InitParam(TransferState.Brightchroma_configure);

                Send02AdressDataIgnoreAutoAdjustAdress(isPublicD, listEquip, isBroad);
                SendAutoRefreshData(isPublicD, listEquip, isBroad);
                SetSetp1WithoutImageEngineboot(chip, chip2, true, null, false);
                Send1bAdressDataWithApplyCmd(isPublicD, listEquip, isBroad);
                SetDecodeParam(chip, true, null, false);
                SendPackage(GetPackage(new byte[1], 0x02000101, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
            }
            SetICSpecialPackage(chipSpecial, true, null, false);

            // Gamma is added from the stored gamma value and cabinet flag. Its 22-bit branch sends
            // straight through SendScanBoardParameters' accessor instead of queueing, so those
            // tables go out before this bundle is delivered.
            SendGamma(SendScanBoardParameters.Instance.GammaValue, SendScanBoardParameters.Instance.HaveCabinet);

            SaveCommand("Freq_Three.txt");
            // Network: the bundle is merged and sent once. Then, for frequency version 2.0 or
            // V4_0_V5_1, a calculation trigger (zero to 0x010000C1) is sent directly, since the
            // batch is already closed. The merged package is logged to Freq_RealSendThree.txt.
            if (SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode == EquipmentConnectionMode.EQUIPMENT_NET)
            {

                byte[] newdateByte = new BinOperate().GetBinPage(binPackAge);
                isSaveFile = false;
                var package = GetPackage(newdateByte, 0);
                res = dataAccessor.SendBinData(package, isPublicD, listEquip, isBroad);
                if (chip.ChipPlugin.IsSupportFrequency)
                {
                    if (chip.VsFreqVersion == 2.0 || chip.ChipPlugin.VsFreqVersion == Common.Public.Enums.FreVerionEnum.V4_0_V5_1) //4.1及5.2新增
                    {
                        //发送完成freq参数算法开始计算.
                        SendPackage(GetPackage(new byte[1], 0x010000C1, 0, 0, 0, 0), true, null, false, 2000);
                    }
                }
                SaveMergeCommand(package, "Freq_RealSendThree.txt");
                return res;
            }
            else
            {
                // Other connections send each package in turn and return the first failing result.
                // After a final connection check the same trigger may be sent, and success is
                // returned without looking at its result.
                isSaveFile = false;
                if (!IsConnected(isPublicD, listEquip, ref res)) return PackageResult.DeviceError;
                foreach (var item in binPackAge)
                {
                    res = dataAccessor.SendData(item, isPublicD, listEquip, isBroad, 30000, false);
                    SaveCommand("Freq_RealSendThree.txt");
                    if (res != PackageResult.TransferSuccess)
                    {
                        isSaveFile = false;
                        return res;
                    }
                }
                if (!IsConnected(isPublicD, listEquip, ref res)) return PackageResult.DeviceError;
                if (chip.ChipPlugin.IsSupportFrequency)
                {
                    if (chip.VsFreqVersion == 2.0 || chip.ChipPlugin.VsFreqVersion == Common.Public.Enums.FreVerionEnum.V4_0_V5_1) //4.1及5.2新增
                    {
                        //发送完成freq参数算法开始计算.
                        SendPackage(GetPackage(new byte[1], 0x010000C1, 0, 0, 0, 0), true, null, false, 2000);
                        SaveCommand("Freq_RealSendThree.txt");
                    }
                }
                return PackageResult.TransferSuccess;
            }
        }

        /// <summary>
        /// 发送亮度及显示部分参数
        /// </summary>
        /// <param name="isPublicD"></param>
        /// <param name="listEquip"></param>
        /// <param name="isBroad"></param>
        private void Send1bAdressDataWithApplyCmd(bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            // The register groups computed for the card go to 0x1b000000 with a 50 ms sleep. For
            // XM11202G, XM10480G and XM10486G drivers, a channel reset (1 to 0x01000090) follows.
            var listData = NormalSingleton<ScanBoardOperate>.Instance.GetRegGoups(card);
            SendPackage(GetPackage(listData, 0X1b000000, 50, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
            if (card.ConstData.CabinetConstructionInfo.ModuleDriverChipType == (int)Nova.DMLayer.Common.ModuleChipType.Chip_XM11202G ||
                card.ConstData.CabinetConstructionInfo.ModuleDriverChipType == (int)Nova.DMLayer.Common.ModuleChipType.Chip_XM10480G ||
                (Nova.DMLayer.Common.ModuleChipType)card.ConstData.CabinetConstructionInfo.ModuleDriverChipType == Nova.DMLayer.Common.ModuleChipType.Chip_XM10486G)
            {
                SendPackage(GetPackage(new byte[] { 0x01 }, 0x01000090, 100, 2000, 0, 0), isPublicD, listEquip, isBroad, 30000);
            }
        }
        /// <summary>
        /// 下发02地址的部分参数，不下发autoadjust参数
        /// </summary>
        /// <param name="isPublicD"></param>
        /// <param name="listEquip"></param>
        /// <param name="isBroad"></param>
        private void Send02AdressDataIgnoreAutoAdjustAdress(bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            // Each group's data is cut into three slices: bytes 0–312, 334–426 and 458–511. Each
            // slice is written at 0x02000000 plus its source offset (0x14E is 334, 0x1CA is 458),
            // so bytes 313–333 and 427–457 are not sent. Every data array must hold at least 512
            // bytes.
            var groupDataLists = NormalSingleton<ScanBoardOperate>.Instance.GetGroupDataList(card, true, false, true);
            if (groupDataLists != null && groupDataLists.Count > 0)
            {
                for (int i = 0; i < groupDataLists.Count; i++)
                {
                    GroupData data = groupDataLists[i];
                    byte[] bytes = new byte[313];
                    byte[] bytes2 = new byte[93];
                    byte[] bytes3 = new byte[54];

                    Array.Copy(data.Data, 0, bytes, 0, bytes.Length);

                    Array.Copy(data.Data, 334, bytes2, 0, bytes2.Length);

                    Array.Copy(data.Data, 458, bytes3, 0, bytes3.Length);
                    //22bit
                    if (ON_OFF_State.Instance.IsXbitEN)
                    {
                        // Byte 37 is set to 18 when XbitEN is on. If 18-bit V2 is on as well, the
                        // later rule wins and gives GrayDepth + 2 capped at 16, so 14 gives 16 and
                        // 13 gives 15.
                        bytes[37] = 18;
                    }
                    //18bit
                    if (ON_OFF_State.Instance.Bit18Switch && ConstFunctionList.Instance.IsSupport18BitV2)
                    {
                        bytes[37] = (byte)(card.ConstData.CapabilityParam.GrayDepth + 2 > 16 ? 16 : card.ConstData.CapabilityParam.GrayDepth + 2);
                    }
                    if (ON_OFF_State.Instance.IsGrayCoefficientEN)
                    {
                        // Byte 40 of the middle slice (offset 374 of the group data) becomes 3
                        // when the gray coefficient switch is on.
                        bytes2[40] = 3;
                    }
                    SendPackage(GetPackage(bytes, 0x02000000, 50, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                    SendPackage(GetPackage(bytes2, 0x0200014E, 50, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                    SendPackage(GetPackage(bytes3, 0x020001CA, 50, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                    // With XbitEN, 0x65 goes to 0x010000A7 after the slices; each group then ends
                    // with 0 to 0x02000101.
                    if (ON_OFF_State.Instance.IsXbitEN)
                    {
                        SendPackage(GetPackage(new byte[1] { 0x65 }, 0x010000A7, 0, 3000, 200, 0), isPublicD, listEquip, isBroad, 30000);
                    }
                    SendPackage(GetPackage(new byte[1], 0x02000101, 50, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                }
            }
        }

        /// <summary>
        /// 设置伽玛，高灰和低灰
        /// </summary>
        /// <param name="gammaValue"></param>
        /// <param name="inCabinet"></param>
        /// <returns></returns>
        private PackageResult SendGammaInfo(double gammaValue, bool inCabinet, int clientTimeout = 30000)
        {
            try
            {
                // Only cabinet-level sends are handled; inCabinet false returns ErrorFrame without
                // writing anything.
                if (!inCabinet)
                {
                    return PackageResult.ErrorFrame;
                }
                // High-bit-depth firmware takes its own route. The gray coefficient setting is
                // converted to a value before the table is generated, with defaults 1/16 and 0
                // when the mode has no common parameters.
                if (ConstFunctionList.Instance.IsSupportHighBitDepth)
                {

                    double grayCoefficient = 1.0 / 16.0;
                    int grayNumber = 0;
                    var configResult = new List<Tuple<string, ModelCommonParam>>();
                    ImageQuiltyHelper.GetModelCommonParams(card, ref configResult);
                    Tuple<string, ModelCommonParam> common3 = configResult.FirstOrDefault(f => f.Item1 == card.Modes.ElementAtOrDefault(card.SelectChipModelIndex));
                    if (common3 != null)
                    {
                        grayCoefficient = ImageEngineConverter.ConvertLowGraySetToValue(common3.Item2.GrayCoefficient);
                        grayNumber = common3.Item2.GrayNumber;
                    }
                    Dictionary<GammaSource, List<Dictionary<bool, int[]>>> gammaTable = GammaCommon.Instance.GetGammaTable(grayCoefficient, grayNumber);
                    List<ThirdGenProtocolLib.PackageRequestV3> list = FormateVonversion(gammaTable);
                    // A null list means no table. A non-null list from FormateVonversion always
                    // holds fifteen packages.
                    if (list == null)
                    {
                        return PackageResult.ErrorFrame;
                    }
                    // The high-bit-depth table is returned early. In save mode the table is only
                    // added to binPackAge, to go out with the rest of the bundle.
                    if (!isSaveFile)
                    {
                        return dataAccessor.SendBinData(list.ToBinPackage(), true);
                    }
                    else
                    {
                        foreach (var item in list)
                        {
                            binPackAge.Add(item);
                        }
                        return PackageResult.TransferSuccess;
                    }

                }

                // The gamma is rounded to two decimals before it is used for both table generation
                // and the single-byte value at the end.
                gammaValue = (double)Math.Round((double)gammaValue, 2);
                if (!ON_OFF_State.Instance.IsXbitEN)//判断是否为新22bit芯片
                {
                    if (ON_OFF_State.Instance.Bit18Switch && ConstFunctionList.Instance.IsSupport18BitV2)
                    {
                        // 18-bit V2 builds and writes its own tables and depth byte. Otherwise a
                        // 16-bit high-gray table is computed and stored on the card as one
                        // GammaInfo object shared by R, G and B.
                        Set18BitV2GammaTable(card, true, null, false, clientTimeout);
                    }
                    else
                    {
                        //设置高灰
                        GammaInfo hSetValue = GammaOperate.GettGammaTable(card, gammaValue, SourceBitDepth.SOURCE_BIT_DEPTH_16, ON_OFF_State.Instance.IsXbitEN, card.VarData.DisplayParam.GammaLumRatio);
                        if (card?.VarData?.DisplayParam?.Gamma != null)
                        {
                            card.VarData.DisplayParam.Gamma.RGammaInfo = hSetValue;
                            card.VarData.DisplayParam.Gamma.GGammaInfo = hSetValue;
                            card.VarData.DisplayParam.Gamma.BGammaInfo = hSetValue;
                        }

                        //发送gamma
                        SendPackage(GetPackage(hSetValue.TwoToByte(2), 0x05000000, 0, 0, 0, 0), true, null, false, clientTimeout);
                    }

                }
                else
                {
                    // Low-gray parameters apply only on network or high-end connections with new
                    // 22-bit support, and only when the current mode has both an image config and
                    // common parameters. Otherwise NewGammaParam falls back to 0, 0 and a bit
                    // depth of 18.
                    bool isSupportL = (SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode == EquipmentConnectionMode.EQUIPMENT_NET ||
                                      SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode == EquipmentConnectionMode.EQUIPMENT_HIGH_END) &&
                                      ConstFunctionList.Instance.IsSupportNew22bit;
                    var configResult = ImageQuiltyHelper.GetConfigByJson(card);
                    string currentModeName = card.Modes[card.SelectChipModelIndex];
                    var imageTemp = configResult.FirstOrDefault(x => x.Key.GetType().GetProperty("ModeName")?.GetValue(x.Key, null).ToString() == currentModeName);
                    List<Tuple<string, ModelCommonParam>> configLow = new List<Tuple<string, ModelCommonParam>>();
                    ImageQuiltyHelper.GetModelCommonParams(card, ref configLow);
                    ImageEngineCollectInfo info = imageTemp.Value;
                    var values = configLow.FirstOrDefault(x => x.Item1 == imageTemp.Key.ModeName);
                    isSupportL = isSupportL && info?.ImageQualityConfig != null && values != null;
                    // These writes change shared static state, which stays set after this call
                    // returns.
                    NewGammaParam.lowgray_set = isSupportL ? values.Item2.GrayCoefficient : 0;
                    NewGammaParam.gamma_comp = isSupportL ? values.Item2.GrayNumber : 0;
                    NewGammaParam.data_path_bit_depth = isSupportL ? info.ImageQualityConfig.SelectBitDepth : 18;

                    // 根据开关选择22bit LUT生成算法
                    uint[] gammaParamList = null;
                    // With new 22-bit support the plus generator is used, which also takes the red
                    // gamma value and the first module's driver chip. Otherwise the older
                    // generator uses only capability values and the luminance ratio.
                    if (ConstFunctionList.Instance.IsSupportNew22bit)
                    {
                        gammaParamList = GammaOperate.Get22BitPlusGammaTable(card.ConstData.CapabilityParam.IsHighValid,
                            card.ConstData.CapabilityParam.MaxGamma, (int)card.ConstData.CapabilityParam.GrayDepth, card.VarData.DisplayParam.Gamma.RGammaInfo.Value, card.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType,
                            card.VarData.DisplayParam.GammaLumRatio);
                    }
                    else
                    {
                        gammaParamList = GammaOperate.Get22BitGammaTable(card.ConstData.CapabilityParam.IsHighValid,
                          card.ConstData.CapabilityParam.MaxGamma, (int)card.ConstData.CapabilityParam.GrayDepth, card.VarData.DisplayParam.GammaLumRatio);
                    }
                    if (gammaParamList != null && gammaParamList.Length > 0)
                    {
                        //设置高灰
                        if (card?.VarData?.DisplayParam?.Gamma != null)
                        {
                            // Each channel gets its own GammaInfo object, but all three reference
                            // the same table array.
                            card.VarData.DisplayParam.Gamma.RGammaInfo = new GammaInfo() { Value = (float)gammaValue, GammaTable = gammaParamList };
                            card.VarData.DisplayParam.Gamma.GGammaInfo = new GammaInfo() { Value = (float)gammaValue, GammaTable = gammaParamList };
                            card.VarData.DisplayParam.Gamma.BGammaInfo = new GammaInfo() { Value = (float)gammaValue, GammaTable = gammaParamList };
                        }

                        // Each 32-bit entry is split in two: the low 16 bits go little-endian into
                        // the first buffer and the high 16 bits into the second. 0x00031234 gives
                        // 0x34, 0x12 and 0x03, 0x00.
                        byte[] bufferBlue = new byte[gammaParamList.Length * 2];
                        byte[] bufferRed = new byte[gammaParamList.Length * 2];

                        for (int i = 0; i < gammaParamList.Length; i++)
                        {
                            bufferBlue[i * 2 + 0] = (byte)gammaParamList[i];
                            bufferBlue[i * 2 + 1] = (byte)(gammaParamList[i] >> 8);

                            bufferRed[i * 2 + 0] = (byte)(gammaParamList[i] >> 16);
                            bufferRed[i * 2 + 1] = (byte)(gammaParamList[i] >> 24);
                        }

                        // The low half fills the first three table addresses and the high half the
                        // last three, the same addresses Set18BitGammaTable uses.
                        Tuple<byte[], byte[], byte[], byte[], byte[], byte[]> gammaTable = new Tuple<byte[], byte[], byte[], byte[], byte[], byte[]>(
                           bufferBlue, bufferBlue, bufferBlue, bufferRed, bufferRed, bufferRed);

                        //发送gamma
                        var list= new List<ThirdGenProtocolLib.PackageRequestV3>();
                        if (gammaTable.Item1 != null && gammaTable.Item1.Length > 0)
                             list.Add(GetPackage(gammaTable.Item1, 0x2A000000, 0, 0, 0, 0));
                        if (gammaTable.Item2 != null && gammaTable.Item2.Length > 0)
                            list.Add(GetPackage(gammaTable.Item2, 0x2A000200, 0, 0, 0, 0));
                        if (gammaTable.Item3 != null && gammaTable.Item3.Length > 0)
                            list.Add(GetPackage(gammaTable.Item3, 0x2A000400, 0, 0, 0, 0));
                        if (gammaTable.Item4 != null && gammaTable.Item4.Length > 0)
                            list.Add(GetPackage(gammaTable.Item4, 0x2A000800, 0, 0, 0, 0));
                        if (gammaTable.Item5 != null && gammaTable.Item5.Length > 0)
                            list.Add(GetPackage(gammaTable.Item5, 0x2A000A00, 0, 0, 0, 0));
                        if (gammaTable.Item6 != null && gammaTable.Item6.Length > 0)
                            list.Add(GetPackage(gammaTable.Item6, 0x2A000C00, 0, 0, 0, 0));
                        // The six packages are sent as one bin package directly through the
                        // accessor, outside SendPackage. They are therefore not queued even inside
                        // a batch, and their result is not checked.
                        SendScanBoardParameters.Instance.Accessor.SendBinData(list.ToBinPackage());
                    }
                    else
                    {
                        return PackageResult.ErrorFrame;
                    }
                }


                //设置gammavalue
                SetCardGammaValue(gammaValue);

                //和高灰保持一致
                byte[] newbuffer = new byte[1];
                // After the card's red gamma value is updated, the gamma becomes one byte: tenths
                // in the low bits, plus 0x40 when at least 0.05 remains after truncation. 2.35
                // gives 23 (0x17) with 0.5 left, so 0x57; 2.2 gives 0x16 with no flag. The byte is
                // written to 0x02000000.
                newbuffer[0] = (byte)(gammaValue * 10);
                if (gammaValue * 10 - ((byte)(gammaValue * 10)) >= 0.05)
                {
                    newbuffer[0] |= 0x40;
                }

                //发送gamma
                return SendPackage(GetPackage(newbuffer, 0x02000000, 0, 0, 0, 0), true, null, false, clientTimeout);
            }
            catch (Exception)
            {
                // Any exception while building or sending is reported as UnKnow.
                return PackageResult.UnKnow;
            }
        }

        /// <summary>
        /// 发送自动对齐的参数
        /// </summary>
        /// <param name="isPublicD"></param>
        /// <param name="listEquip"></param>
        /// <param name="isBroad"></param>
        private void SendAutoRefreshData(bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            // Null or empty auto-adjust data is logged as an error and nothing is written;
            // otherwise the block goes to 0x03000800.
            var autoData = NormalSingleton<ScanBoardOperate>.Instance.GetAutoAdjustRefreshRateData(card);
            if (autoData == null || autoData.Length == 0)
            {
                LogHelper.WriteLog(new MsgInfo { Caption = "SendAutoRefreshData", Content = "获取的场频1.0参数为空", ErrLevel = ErrLevel.ERROR });
                return;
            }
            SendPackage(GetPackage(autoData, 0x03000800, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
        }

        #region 18bitV2 Gamma格式重装
        /// <summary>
        /// 18bitV2 Gamma格式重装
        /// </summary>
        /// <param name="gammaTable"></param>
        /// <returns></returns>
        public List<ThirdGenProtocolLib.PackageRequestV3> FormateVonversion(Dictionary<GammaSource, List<Dictionary<bool, int[]>>> gammaTable)
        {
            // Each gamma source contributes one byte array per dictionary in its list, in
            // enumeration order, through GammaT with four bytes per value and 24-bit alignment.
            // The first five arrays are then each written to three addresses with a 5 ms sleep,
            // fifteen packages in all, so the table must yield at least five arrays.
            int len = 0;
            List<byte[]> list = new List<byte[]>();
            List<ThirdGenProtocolLib.PackageRequestV3> v = new List<ThirdGenProtocolLib.PackageRequestV3>();
            // A null table returns null, which both callers treat as "no table".
            if (gammaTable == null)
            {
                return null;
            }
            foreach (KeyValuePair<GammaSource, List<Dictionary<bool, int[]>>> item in gammaTable)
            {
                len = 4;
                int[] arrtemp = new int[0];
                List<Dictionary<bool, int[]>> listDic = item.Value;
                foreach (Dictionary<bool, int[]> dictionary in listDic)
                {
                    // The lookup key is the result of ContainsKey(true). arrtemp therefore gets
                    // the entry under true when that key exists, and otherwise the entry under
                    // false.
                    dictionary.TryGetValue(dictionary.ContainsKey(true), out arrtemp);
                    list.Add(GammaT(arrtemp, len, 0, 24));
                }

            }
            byte[][] gammaArr = list.ToArray();
            v.Add(new ThirdGenProtocolLib.PackageRequestV3 { DataThree = gammaArr[0], ScanboardAddr = 860880896U, SleepTime = 5 });
            v.Add(new ThirdGenProtocolLib.PackageRequestV3 { DataThree = gammaArr[0], ScanboardAddr = 860881920U, SleepTime = 5 });
            v.Add(new ThirdGenProtocolLib.PackageRequestV3 { DataThree = gammaArr[0], ScanboardAddr = 860882944U, SleepTime = 5 });

            v.Add(new ThirdGenProtocolLib.PackageRequestV3 { DataThree = gammaArr[1], ScanboardAddr = 855638016U, SleepTime = 5 });
            v.Add(new ThirdGenProtocolLib.PackageRequestV3 { DataThree = gammaArr[1], ScanboardAddr = 855639040U, SleepTime = 5 });
            v.Add(new ThirdGenProtocolLib.PackageRequestV3 { DataThree = gammaArr[1], ScanboardAddr = 855640064U, SleepTime = 5 });

            v.Add(new ThirdGenProtocolLib.PackageRequestV3 { DataThree = gammaArr[2], ScanboardAddr = 861929472U, SleepTime = 5 });
            v.Add(new ThirdGenProtocolLib.PackageRequestV3 { DataThree = gammaArr[2], ScanboardAddr = 861933568U, SleepTime = 5 });
            v.Add(new ThirdGenProtocolLib.PackageRequestV3 { DataThree = gammaArr[2], ScanboardAddr = 861937664U, SleepTime = 5 });

            v.Add(new ThirdGenProtocolLib.PackageRequestV3 { DataThree = gammaArr[3], ScanboardAddr = 856686592U, SleepTime = 5 });
            v.Add(new ThirdGenProtocolLib.PackageRequestV3 { DataThree = gammaArr[3], ScanboardAddr = 856690688U, SleepTime = 5 });
            v.Add(new ThirdGenProtocolLib.PackageRequestV3 { DataThree = gammaArr[3], ScanboardAddr = 856694784U, SleepTime = 5 });

            v.Add(new ThirdGenProtocolLib.PackageRequestV3 { DataThree = gammaArr[4], ScanboardAddr = 857735168U, SleepTime = 5 }) ;
            v.Add(new ThirdGenProtocolLib.PackageRequestV3 { DataThree = gammaArr[4], ScanboardAddr = 857739264U, SleepTime = 5 }) ;
            v.Add(new ThirdGenProtocolLib.PackageRequestV3 { DataThree = gammaArr[4], ScanboardAddr = 857743360U, SleepTime = 5 }) ;
            return v;
        }
        /// <summary>
        /// 18bitV2的GammaTable转换为字节
        /// </summary>
        /// <param name="arr">gamma表</param>
        /// <param name="len">每个值占用字节数</param>
        /// <param name="sign">为1时右移16位</param>
        /// <param name="bitDepth">位深</param>
        /// <returns></returns>
        public byte[] GammaT(int[] arr, int len, int sign = 0, int bitDepth = 0)
        {
            // Each value is shifted left by 32 − bitDepth (not shifted when bitDepth is 0), then
            // arithmetically shifted right by 16 when sign is 1, then written as len little-endian
            // bytes. With bitDepth 24, 0x123456 becomes 0x12345600, written as 00 56 34 12; with
            // sign 1 it becomes 0x1234, written as 34 12 00 00.
            byte[] hb3World = new byte[arr.Length * len];
            int index = 0;
            foreach (int item in arr)
            {
                int value = item;
                int move = bitDepth == 0 ? 0 : 32 - bitDepth;
                // The shifts act on a signed int. If the left shift sets bit 31, the value turns
                // negative, and the sign-1 right shift then fills the top bits with ones.
                value <<= move;
                value >>= sign == 1 ? 16 : 0;
                for (int i = 0; i < len; i++)
                {
                    hb3World[index++] = (byte)value;
                    value >>= 8;
                }
            }
            return hb3World;
        }
        #endregion

        #region 发送NCP数据
        /// <summary>
        /// 发送NCP小表数据
        /// </summary>
        /// <param name="isPublicD"></param>
        /// <param name="listEquip"></param>
        /// <param name="isBroad"></param>
        private void SetNcpSpace(bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false, bool isSend = true)
        {
            // Without NCP space data nothing is sent. The card's soft parameters are refreshed
            // first, and the 22-bit gray settings are copied into NcpSpace before it is
            // serialised.
            if (card.NcpSpace == null)
                return;

            CovertOperate.UpdateCardSoft(card);
            // With local equipment and new 22-bit support, the current mode's gray number, bit
            // depth and coefficient go into NewGammaParam, and into the NcpSpace fields cast to
            // ushort. Otherwise the static values are reset to 0 and 2 and NcpSpace is left as is;
            // data_path_bit_depth keeps its previous value.
            if (!SelectedEquipmentManager.Instance.IsFromOther && ConstFunctionList.Instance.IsSupportNew22bit)
            {
                var configResult = new List<Tuple<string, ModelCommonParam>>();
                ImageQuiltyHelper.GetModelCommonParams(card, ref configResult);
                var result = ImageQuiltyHelper.GetConfigByJson(card);
                var imageTemp = result.FirstOrDefault(x => x.Key.GetType().GetProperty("ModeName")?.GetValue(x.Key, null).ToString() == card.Modes[card.SelectChipModelIndex]);
                var info = imageTemp.Value;
                if (info != null && configResult?.Count > 0)
                {
                    var values = configResult.FirstOrDefault(x => x.Item1 == imageTemp.Key.ModeName);
                    if (values != null)
                    {
                        NewGammaParam.gamma_comp = values.Item2.GrayNumber;
                        NewGammaParam.data_path_bit_depth = info.ImageQualityConfig.SelectBitDepth;
                        NewGammaParam.lowgray_set = values.Item2.GrayCoefficient;
                        card.NcpSpace.Open22bitGrayCoefficient = (ushort)NewGammaParam.lowgray_set;
                        card.NcpSpace.Open22bitGrayNumber = (ushort)NewGammaParam.gamma_comp;
                    }
                }
            }
            else
            {
                NewGammaParam.gamma_comp = 0;
                NewGammaParam.lowgray_set = 2;
            }

            // CovertOperate cuts the serialised space into five sections, and each is queued to
            // its own address in a fixed order.
            byte[] ncpBoxDataBytes = CovertOperate.ConvertSpacetoData(card.NcpSpace, isSend);
            byte[] cabnetbyre = CovertOperate.GetCabnietData(ncpBoxDataBytes);
            byte[] commonbyte = CovertOperate.CommonData(ncpBoxDataBytes);
            byte[] utfbyte = CovertOperate.UTFData(ncpBoxDataBytes);
            byte[] brightnessbyte = CovertOperate.GetBrightnessInfo(ncpBoxDataBytes);
            byte[] bit22newbyte = CovertOperate.Get22bitNewInfo(ncpBoxDataBytes);
            SendPackage(GetPackage(cabnetbyre, 0x06000200, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
            SendPackage(GetPackage(commonbyte, 0x060003FF, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
            SendPackage(GetPackage(utfbyte, 0x060003CA, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
            SendPackage(GetPackage(brightnessbyte, 0x060003CC, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
            SendPackage(GetPackage(bit22newbyte, 0x060003D1, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);

            //多模组亮度过驱动参数
            var brightnessOverDrive = new byte[] { 0, 0 };
            // When enabled, the overdrive current for the selected mode is sent little-endian, so
            // 300 gives 0x2C, 0x01. A missing list, an index beyond it, or a disabled entry sends
            // two zeros.
            if (card.MutiModeBrightnessOverDive != null && card.MutiModeBrightnessOverDive.BrightnessOverDiveList != null
                && card.SelectChipModelIndex < card.MutiModeBrightnessOverDive.BrightnessOverDiveList.Count)
            {
                var bScanboardOverDrive = card.MutiModeBrightnessOverDive.BrightnessOverDiveList[card.SelectChipModelIndex].BrightnessOverDive;
                if (bScanboardOverDrive.IsBrightnessOverDive)
                {
                    brightnessOverDrive = new byte[] { (byte)(bScanboardOverDrive.BrightnessCur & 0xFF), (byte)((bScanboardOverDrive.BrightnessCur >> 8) & 0xFF) };
                }
            }
            SendPackage(GetPackage(brightnessOverDrive, 0x060003FD, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);

            // The recalculation byte is 0x85 when the first module's driver chip supports low-gray
            // correction and 0x80 otherwise; chipbase must not be null here.
            var chipbase = ChipManager.Instance.GetChipBaseProp((ModuleChipType)card.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType);
            var recalc = new byte[] { (byte)(chipbase.IsLowGrayCorrection ? 0x85 : 0x80) };
            SendPackage(GetPackage(recalc, 0x060003DD, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);

        }

        #endregion

        #region 设置模组形式的一些参数
        /// <summary>
        /// 设置模组形式参数
        /// </summary>
        /// <param name="isPublicD"></param>
        /// <param name="listEquip"></param>
        /// <param name="isBroad"></param>
        private void SetFlashPackage(bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            // Builds one table for 0x03005000: a 16-byte header plus one 16-byte record per flash
            // message, sorted by FlashX then FlashY. Two messages give 48 bytes.
            if (card.ConstData.ModuleFlashInfo.FlashMessages == null)
            {
                return;
            }
            List<FlashMessageInfo> listMessageInfo = card.ConstData.ModuleFlashInfo.FlashMessages.AsEnumerable().OrderBy(r => r.FlashX).ThenBy(r => r.FlashY).ToList();
            int length = listMessageInfo.Count * 16 + 16;
            int numCount = 0;

            var bytes = new byte[length];
            // Header bytes 0 and 1 hold the topology-valid low and high values. Byte 2 counts
            // messages whose BusIndex is not 0xFF, counted on the unsorted list, which gives the
            // same number.
            bytes[0] = (byte)card.ConstData.ModuleFlashInfo.TopOInfoValidL;
            bytes[1] = (byte)card.ConstData.ModuleFlashInfo.TopOInfoValidH;

            foreach (var item in card.ConstData.ModuleFlashInfo.FlashMessages)
            {
                if (item.BusIndex != 0xff)
                {
                    numCount++;
                }
            }

            bytes[2] = (byte)numCount;
            for (int i = 0; i < listMessageInfo.Count; i++)
            {
                // Record i starts at 16*(i+1). Byte 0 is 5 when the flash exists, else 0, and byte
                // 3 is its number on the bus. Bytes 4–15 hold its data groups, with unused slots
                // set to 0xFF, and bytes 1 and 2 stay zero.
                bytes[16 * (i + 1)] = (byte)(listMessageInfo[i].FlashExist ? 0x5 : 0x0);
                bytes[16 * (i + 1) + 3] = listMessageInfo[i].NumOnThisBus;
                for (int j = 0; j < listMessageInfo[i].AllDataGroups.Count; j++)
                {
                    bytes[16 * (i + 1) + 4 + j] = (byte)listMessageInfo[i].AllDataGroups[j];
                }
                for (int j = 0; j < 12 - listMessageInfo[i].AllDataGroups.Count; j++)
                {
                    bytes[16 * (i + 1) + 4 + listMessageInfo[i].AllDataGroups.Count + j] = (byte)0xff;
                }
            }

            SendPackage(GetPackage(bytes, 0x03005000, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
        }

        #endregion
        #region 温度补偿

        /// <summary>
        /// 设置温度补偿数据
        /// </summary>
        /// <param name="isPublicD"></param>
        /// <param name="listEquip"></param>
        /// <param name="isBroad"></param>
        private void SendThermal(bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            // Only a successful new calibration sends the full block. Otherwise six bytes of 0x00,
            // 0x08 are written at 0x4500024A, which is 0x45000200 plus 74, the offset the success
            // path fills from byte 74.
            if (card.TemperatureCalibrationInfoNew != null && card.TemperatureCalibrationInfoNew.CalcSuccess)
            {
                TemperatureCalibrationInfoNew param = card.TemperatureCalibrationInfoNew;
                var calibration = ZipUtils.DecompressionData(param.Data);

                // The table write is framed by 5 and then 0 to 0x01000075. The first decompressed
                // entry and the 0x010000F0 write are sent only if decompression yields entries.
                SendPackage(GetPackage(new byte[1] { 0x05 }, 0x01000075, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                if (calibration.Count > 0)
                {
                    SendPackage(GetPackage(calibration.ElementAt(0).Value, 0x2C000000, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                    SendPackage(GetPackage(new byte[] { 0x00 }, 0x010000F0, 300, 1700, 1000, 0), isPublicD, listEquip, isBroad, 30000);
                }
                SendPackage(GetPackage(new byte[1] { 0x00 }, 0x01000075, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);

                //发送新的温度补偿参数
                byte[] newdata = new byte[81];
                // Byte 0 encodes the blend mode: 0 gives 0xC8, 1 gives 0x88 and 2 gives 0x8A; any
                // other mode leaves it 0.
                if (param.BlendMode == 0)
                {
                    newdata[0] = 0xC8;
                }

                if (param.BlendMode == 2)
                {
                    newdata[0] = 0x8A;
                }

                if (param.BlendMode == 1)
                {
                    newdata[0] = 0x88;
                }
                // Bytes 1–2 carry the integer part of FixValue little-endian when it is positive
                // (200 gives 0xC8, 0x00 and 300 gives 0x2C, 0x01). Otherwise the default 0x78,
                // 0x00 is used.
                if (FixValue > 0)
                {
                    newdata[1] = (byte)((uint)FixValue & 0xFF);
                    newdata[2] = (byte)((uint)FixValue >> 8 & 0xff);
                }
                else
                {
                    newdata[1] = 0x78;
                    newdata[2] = 0x00;
                }
                // Width bits go into the low nibble and height bits into the high nibble, so 3 and
                // 2 give 0x23.
                newdata[3] = (byte)(param.InStaWidthBit | param.InStaHeightBit << 4);

                // Multi-byte fields from here on are written low byte first.
                newdata[4] = (byte)(param.InScaleRatio & 0xFF);
                newdata[5] = (byte)(param.InScaleRatio >> 8 & 0xFF);

                newdata[6] = (byte)(param.InMaxDiff);

                newdata[7] = (byte)(param.InHeatBalanceParaR & 0XFF);
                newdata[8] = (byte)(param.InHeatBalanceParaR >> 8 & 0XFF);
                newdata[9] = (byte)(param.InHeatBalanceParaG & 0XFF);
                newdata[10] = (byte)(param.InHeatBalanceParaG >> 8 & 0XFF);
                newdata[11] = (byte)(param.InHeatBalanceParaB & 0XFF);
                newdata[12] = (byte)(param.InHeatBalanceParaB >> 8 & 0XFF);

                newdata[13] = (byte)(param.InTempChangeRate0 & 0xff);
                newdata[14] = (byte)(param.InTempChangeRate0 >> 8 & 0xff);
                newdata[15] = (byte)(param.InTempChangeRate1 & 0xff);
                newdata[16] = (byte)(param.InTempChangeRate1 >> 8 & 0xff);
                newdata[17] = (byte)(param.InTempChangeRate2 & 0xff);
                newdata[18] = (byte)(param.InTempChangeRate2 >> 8 & 0xff);
                newdata[19] = (byte)(param.InTempChangeRate3 & 0xff);
                newdata[20] = (byte)(param.InTempChangeRate3 >> 8 & 0xff);
                newdata[21] = (byte)(param.InTempChangeRateBitbase);

                newdata[22] = (byte)(param.InDeltaTempPara & 0xff);
                newdata[23] = (byte)(param.InDeltaTempPara >> 8 & 0xff);

                newdata[24] = (byte)(param.InTempChangeRatePoit & 0xff);
                newdata[25] = (byte)(param.InTempChangeRatePoit >> 8 & 0xff);

                newdata[26] = (byte)(param.InAplVarMin);
                newdata[27] = (byte)(param.InTempIncManualSet & 0xff);
                newdata[28] = (byte)(param.InTempIncManualSet >> 8 & 0xff);
                // Byte 29 is a fixed 0x08; bytes 32–42 and 57–61 are left zero.
                newdata[29] = (byte)(0x08);
                //热平补偿起始温度
                newdata[30] = (byte)(param.InHeatBalanceTempBase & 0xff);
                newdata[31] = (byte)(param.InHeatBalanceTempBase >> 8 & 0xff);
                //亮度补偿系数
                newdata[43] = (byte)(param.InLumLossRatioByTempR & 0xFF);
                newdata[44] = (byte)(param.InLumLossRatioByTempR >> 8 & 0xFF);
                newdata[45] = (byte)(param.InLumLossRatioByTempG & 0xFF);
                newdata[46] = (byte)(param.InLumLossRatioByTempG >> 8 & 0xFF);
                newdata[47] = (byte)(param.InLumLossRatioByTempB & 0xFF);
                newdata[48] = (byte)(param.InLumLossRatioByTempB >> 8 & 0xFF);
                newdata[49] = (byte)(param.InLumColorCompCoefDataR & 0xFF);
                newdata[50] = (byte)(param.InLumColorCompCoefDataR >> 8 & 0xFF);
                newdata[51] = (byte)(param.InLumColorCompCoefDataG & 0xFF);
                newdata[52] = (byte)(param.InLumColorCompCoefDataG >> 8 & 0xFF);
                newdata[53] = (byte)(param.InLumColorCompCoefDataB & 0xFF);
                newdata[54] = (byte)(param.InLumColorCompCoefDataB >> 8 & 0xFF);
                newdata[55] = (byte)(param.InLumLossRatio_R & 0xFF);
                newdata[56] = (byte)(param.InLumLossRatio_R >> 8 & 0xFF);
                newdata[70] = (byte)(param.InLumLossRatio_G & 0xFF);
                newdata[71] = (byte)(param.InLumLossRatio_G >> 8 & 0xFF);
                newdata[72] = (byte)(param.InLumLossRatio_B & 0xFF);
                newdata[73] = (byte)(param.InLumLossRatio_B >> 8 & 0xFF);


                // Byte 80 is a fixed 0x55 trailer.
                newdata[80] = (byte)(0x55);
                if (param.CalcSuccess)
                {

                    // Bytes 74–79 repeat the R, G and B loss ratios already placed at 55–56, 70–71
                    // and 72–73.
                    int boxDevAvr_r = param.InLumLossRatio_R;

                    int boxDevAvr_g = param.InLumLossRatio_G;

                    int boxDevAvr_b = param.InLumLossRatio_B;
                    //发送整箱亮色度差值
                    newdata[74] = (byte)(boxDevAvr_r & 0xFF);
                    newdata[75] = (byte)(boxDevAvr_r >> 8 & 0xFF);
                    newdata[76] = (byte)(boxDevAvr_g & 0xFF);
                    newdata[77] = (byte)(boxDevAvr_g >> 8 & 0xFF);
                    newdata[78] = (byte)(boxDevAvr_b & 0xFF);
                    newdata[79] = (byte)(boxDevAvr_b >> 8 & 0xFF);
                }
                else
                {
                    newdata[74] = (byte)(0x00);
                    newdata[75] = (byte)(0x08);
                    newdata[76] = (byte)(0x00);
                    newdata[77] = (byte)(0x08);
                    newdata[78] = (byte)(0x00);
                    newdata[79] = (byte)(0x08);
                }
                // Bytes 62–67 copy the heat-balance R, G, B values from bytes 7–12, and bytes
                // 68–69 hold the fixed temperature base.
                newdata[62] = newdata[7];
                newdata[63] = newdata[8];
                newdata[64] = newdata[9];
                newdata[65] = newdata[10];
                newdata[66] = newdata[11];
                newdata[67] = newdata[12];
                newdata[68] = (byte)(param.InCfgFixedTbase & 0xFF);
                newdata[69] = (byte)(param.InCfgFixedTbase >> 8 & 0xFF);
                //发送温度补偿开关
                SendPackage(GetPackage(new byte[] { (byte)(param.AutoMode ? 0X1 : 0X2) }, 0x06000353, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                //发送温度补偿参数
                SendPackage(GetPackage(newdata, 0x45000200, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);

                // The division lookup is packed as 16-bit little-endian values into a 512-byte
                // block, room for 256 entries; each value is truncated to ushort.
                byte[] data = new byte[512];
                for (int i = 0; i < param.InDivisionLutRdData.Length; i++)
                {
                    byte[] lutData = BitConverter.GetBytes((ushort)param.InDivisionLutRdData[i]);
                    lutData.CopyTo(data, i * 2);
                }
                SendPackage(GetPackage(data, 0x45000000, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);

                // Repeats SendScanBord's calibration byte rule, with bit 1 taken from low-gray
                // correction: 0x51 with correction on becomes 0x53, and 0x50 with it off stays
                // 0x50. The blend byte is sent only for pull-rod setups; otherwise 0 is sent.
                byte thermaCalDis = (byte)((param.IsSwitch || card.TempCalibrationInfo.IsThermaCalEn) ? 0x51 : 0x50);

                if (card?.ConstData?.CabinetConstructionInfo?.PropertySet?.FourthCorrectParameter?.LowGrayCorrectEn == true)
                {
                    thermaCalDis = (byte)((1 << 1) | thermaCalDis);
                }
                else
                {
                    thermaCalDis = (byte)((~(1 << 1)) & thermaCalDis);
                }

                SendPackage(GetPackage(new byte[1] { thermaCalDis }, 0x020001F9, 100, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
                SendPackage(GetPackage(new byte[] { param.IsPullRod ? param.ThermaCalBlendPara : (byte)0 }, 0x020001FA, 100, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);


            }
            else
            {
                byte[] data = new byte[6];
                data[0] = 0x00;
                data[1] = 0x08;
                data[2] = 0x00;
                data[3] = 0x08;
                data[4] = 0x00;
                data[5] = 0x08;
                SendPackage(GetPackage(data, 0x4500024A, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);

            }

        }

        #endregion

        #region 发送频率指令

        /// <summary>
        /// 设置频率
        /// </summary>
        /// <param name="chip"></param>
        /// <param name="isPublicD"></param>
        /// <param name="listEquip"></param>
        /// <param name="isBroad"></param>
        private void SetSetp1(IChipCommon chip, ICommunication2 chip2, bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            // Every block the chip provides is sent with its own address, sleep and timeouts. A
            // null chip or a null block list sends nothing.
            if (chip2 == null)
                return;

            List<Block> block = chip2.GetPackages<Block>();
            for (int i = 0; i < block?.Count; i++)
            {
                SendPackage(GetPackage(block[i].Data, block[i].RegisterAddr, block[i].SleepTime, block[i].OverTime, block[i].AfterOverTime, 0), isPublicD, listEquip, isBroad, 30000);
            }
        }

        /// <summary>
        /// 设置频率
        /// </summary>
        /// <param name="chip"></param>
        /// <param name="isPublicD"></param>
        /// <param name="listEquip"></param>
        /// <param name="isBroad"></param>
        private void SetFreqDataErasure(IChipCommon chip, bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            // Frequency-capable chips only: 0x03 to 0x010000C1 with a 50 ms sleep.
            if (chip == null || !chip.ChipPlugin.IsSupportFrequency) return;
            SendPackage(GetPackage(new byte[] { 0x3 }, 0x010000C1, 50), isPublicD, listEquip, isBroad, 30000);
        }
        /// <summary>
        /// 发送频率相关参数 ，忽略图像引擎启动指令
        /// </summary>
        /// <param name="chip"></param>
        /// <param name="chip2"></param>
        /// <param name="isPublicD"></param>
        /// <param name="listEquip"></param>
        /// <param name="isBroad"></param>
        private void SetSetp1WithoutImageEngineboot(IChipCommon chip, ICommunication2 chip2, bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {

            // Sends the same erase write as SetFreqDataErasure, then the chip's blocks except
            // those at the five listed addresses.
            if (chip != null && chip.ChipPlugin.IsSupportFrequency)
            {
                SendPackage(GetPackage(new byte[] { 0x03}, 0x010000C1, 50), isPublicD, listEquip, isBroad, 30000);
            }
            if (chip2 == null)
                return;
            List<uint> excepts = new List<uint>() { 0x21000000, 0x22000000, 0x23000000, 0x12000000, (uint)0x01000011 };
            List<Block> block = chip2.GetPackages<Block>().Where(w => !excepts.Contains(w.RegisterAddr)).ToList();
            for (int i = 0; i < block.Count; i++)
            {
                SendPackage(GetPackage(block[i].Data, block[i].RegisterAddr, block[i].SleepTime, block[i].OverTime, block[i].AfterOverTime, 0), isPublicD, listEquip, isBroad, 30000);
            }
        }

        /// <summary>
        /// 设置译码芯片的参数
        /// </summary>
        /// <param name="chip"></param>
        /// <param name="isPublicD"></param>
        /// <param name="listEquip"></param>
        /// <param name="isBroad"></param>
        private void SetDecodeParam(IChipCommon chip, bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            // Blocks come from the selected decode chip, and each is logged before it is sent. The
            // block's AfterOverTime is replaced by 0.
            if (chip != null && chip.CodeChipList != null && chip.CodeChipList.Count > 0)
            {
                ICommunication2 chip2 = chip.CodeChipList[chip.SelectIndex] as ICommunication2;
                if (chip2 != null)
                {
                    List<Block> block = chip2.GetPackages<Block>();
                    for (int i = 0; i < block?.Count; i++)
                    {
                        LogHelper.WriteLog(new MsgInfo { Caption = "YM>>智能全设置", Content = string.Format("下发译码参数包{2}：{0}>>>>{1}", block[i].RegisterAddr, string.Join("-", block[i].Data), i), ErrLevel = ErrLevel.TEST3rd });

                        SendPackage(GetPackage(block[i].Data, block[i].RegisterAddr, block[i].SleepTime, block[i].OverTime, 0, 0), isPublicD, listEquip, isBroad, 30000);
                    }
                }
            }
        }


        /// <summary>
        /// 发送频率参数计算指令
        /// </summary>
        /// <param name="chip"></param>
        /// <param name="isPublicD"></param>
        /// <param name="listEquip"></param>
        /// <param name="isBroad"></param>
        private void SetSetp2(IChipCommon chip, bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            // Frequency-capable chips on version 3.0, V5_2 or V3_3 get a calculation start: 1 to
            // 0x010000C1 with an 8000 ms timeout, then 0 with 5000 ms. Other chips, or a missing
            // one, get nothing.
            if (chip == null || chip.ChipPlugin == null || !chip.ChipPlugin.IsSupportFrequency)
            {
            }
            else if (chip.VsFreqVersion == 3.0
                ||
                chip.ChipPlugin.VsFreqVersion == Common.Public.Enums.FreVerionEnum.V5_2
                ||
                chip.ChipPlugin.VsFreqVersion == Common.Public.Enums.FreVerionEnum.V3_3)
            {
                //发送完成freq参数算法开始计算.
                SendPackage(GetPackage(new byte[] { 0x01 }, 0x010000C1, 0, 8000, 100, 0), isPublicD, listEquip, isBroad, 30000);
                SendPackage(GetPackage(new byte[] { 0X0 }, 0x010000C1, 0, 5000, 100, 0), isPublicD, listEquip, isBroad, 30000);
            }
        }

        #endregion

        #region  data

        /// <summary>
        /// 设置画质参数
        /// </summary>
        /// <param name="isPublicD">是否公发</param>
        /// <param name="listEquip">设备列表</param>
        /// <param name="isBroad">是否走广播</param>
        private void SetImageQulitySwitch(bool isNCP, bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            // Nothing is sent without image-quality chips. The ini flag with Byte "0x0200022d" and
            // Bit 7 picks the newer method; otherwise the older one runs.
            if (card == null || card.ChipListImageQuality == null || card.ChipListImageQuality.Count == 0)
                return;
            if (card.Program?.IniInfo?.functions?.FirstOrDefault(w => w.Byte == "0x0200022d" && w.Bit == 7)?.Enable == true)
            {
                SetImageQulity21(isNCP, isPublicD, listEquip, isBroad);

            }
            else
            {
                SetImageQuality20(isNCP, isPublicD, listEquip, isBroad);
            }
        }

        /// <summary>
        /// 2.6.1及以后设置灰阶参数的方式
        /// </summary>
        /// <param name="isNCP"></param>
        /// <param name="isPublicD"></param>
        /// <param name="listEquip"></param>
        /// <param name="isBroad"></param>
        private void SetImageQulity21(bool isNCP, bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            //取用当前显示的图像引擎模式相应的参数
            var configResult = ImageQuiltyHelper.GetConfigByJson(card);
            // The image config whose ModeName, read by reflection, matches the current mode is
            // looked up. With no match its Value is null and the method returns.
            string currentModeName = card.Modes[card.SelectChipModelIndex];
            var imageTemp = configResult.FirstOrDefault(x => x.Key.GetType().GetProperty("ModeName")?.GetValue(x.Key, null).ToString() == currentModeName);
            List<Tuple<string, ModelCommonParam>> configResult2 = new List<Tuple<string, ModelCommonParam>>();
            ImageQuiltyHelper.GetModelCommonParams(card, ref configResult2);
            if (imageTemp.Value == null)
            {
                return;
            }
            ImageEngineCollectInfo info = imageTemp.Value;
            // Order here: grayscale switch (3 to 0x02000172), then the 22-bit table, then the
            // 18-bit switch. The older method sends the table before the grayscale switch.
            if (info?.ImageQualityConfig?.IsOGrayscale == true)
            {
                SendPackage(GetPackage(new byte[] { 3 }, 0x02000172, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
            }

            //是否使用22bit
            if (info?.ImageQualityConfig?.IsO22bit == true)
            {
                //根据开关选择22bit LUT生成算法
                uint[] gammaParamList = null;
                // The mode's gray number, bit depth and coefficient go into NewGammaParam before
                // the plus generator runs; without a match the previous static values remain.
                if (configResult2 != null && configResult2.Any())
                {
                    var values = configResult2.FirstOrDefault(x => x.Item1 == imageTemp.Key.ModeName);
                    if (values != null)
                    {
                        NewGammaParam.gamma_comp = values.Item2.GrayNumber;
                        NewGammaParam.data_path_bit_depth = info.ImageQualityConfig.SelectBitDepth;
                        NewGammaParam.lowgray_set = values.Item2.GrayCoefficient;
                    }
                }
                gammaParamList = GammaOperate.Get22BitPlusGammaTable(card.ConstData.CapabilityParam.IsHighValid,
                    card.ConstData.CapabilityParam.MaxGamma, (int)card.ConstData.CapabilityParam.GrayDepth, card.VarData.DisplayParam.Gamma.RGammaInfo.Value, card.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType,
                    card.VarData.DisplayParam.GammaLumRatio);
                if (gammaParamList != null)
                {
                    // Same split as in SendGammaInfo: low 16 bits to the first three tables, high
                    // 16 bits to the last three.
                    byte[] bufferBlue = new byte[gammaParamList.Length * 2];
                    byte[] bufferRed = new byte[gammaParamList.Length * 2];

                    for (int i = 0; i < gammaParamList.Length; i++)
                    {
                        bufferBlue[i * 2 + 0] = (byte)gammaParamList[i];
                        bufferBlue[i * 2 + 1] = (byte)(gammaParamList[i] >> 8);

                        bufferRed[i * 2 + 0] = (byte)(gammaParamList[i] >> 16);
                        bufferRed[i * 2 + 1] = (byte)(gammaParamList[i] >> 24);
                    }

                    Tuple<byte[], byte[], byte[], byte[], byte[], byte[]> gammaTable = new Tuple<byte[], byte[], byte[], byte[], byte[], byte[]>(
                       bufferBlue, bufferBlue, bufferBlue, bufferRed, bufferRed, bufferRed);

                    // After the six tables, 0x12 goes to 0x02000025 and 0x65 goes to 0x010000A7
                    // with a 200 ms sleep. These two writes use SendPackage's 30 s default
                    // timeout.
                    Set18BitGammaTable(gammaTable, isPublicD, listEquip, isBroad);
                    SendPackage(GetPackage(new byte[1] { 0x12 }, 0X02000025, 0, 0, 0, 0), isPublicD, listEquip, isBroad);
                    SendPackage(GetPackage(new byte[] { 0x65 }, 0x010000A7, conveyingGammaDataTime, 0, 100, 0), isPublicD, listEquip, isBroad);
                }
            }
            // The 18-bit switch needs both the mode setting and firmware support, and it is always
            // sent publicly with a 2000 ms timeout.
            if (info?.ImageQualityConfig?.Is18Bit == true && ConstFunctionList.Instance.IsSupport18Bit)
            {
                SendPackage(GetPackage(new byte[] { 0x05 }, 0x0200019C, 0, 0, 0, 0), true, null, false, 2000);
            }

            //NCP黑场发送图像引擎部分，应该在NCP黑场发送前执行,这里仅修改为重新计算和从SPI flash区域加载参数
            if (isNCP)
            {
                // NCP batches add two writes to 0x01000011: first 5 with the factory-area timeout,
                // then 0 with the theoretical time as its sleep and the same timeout.
                SendPackage(GetPackage(new byte[] { 0x05 }, 0x01000011, 0, GetFactoryAreaOverTime(card), 200, 0), isPublicD, listEquip, isBroad);
                SendPackage(GetPackage(new byte[1], 0x01000011, GetFactoryAreaTheoryTime(card), GetFactoryAreaOverTime(card), 1000, 0), isPublicD, listEquip, isBroad);
            }
        }
        /// <summary>
        /// 2.6.1以前版本的下发参数方式
        /// </summary>
        /// <param name="isNCP"></param>
        /// <param name="isPublicD"></param>
        /// <param name="listEquip"></param>
        /// <param name="isBroad"></param>
        private void SetImageQuality20(bool isNCP, bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            // Older method: the 22-bit table comes from the non-plus generator. When the mode has
            // a match, NewGammaParam is set to the fixed values 0, 18 and 2 instead of the mode's
            // own.
            var configResult = ImageQuiltyHelper.GetConfigByJson(card);
            var imageTemp = configResult.FirstOrDefault(x => x.Key.GetType().GetProperty("ModeName")?.GetValue(x.Key, null).ToString() == card.Modes[card.SelectChipModelIndex]);
            List<Tuple<string, ModelCommonParam>> configResult2 = new List<Tuple<string, ModelCommonParam>>();
            ImageQuiltyHelper.GetModelCommonParams(card, ref configResult2);
            if (imageTemp.Value == null)
            {
                return;
            }
            ImageEngineCollectInfo info = imageTemp.Value;
            if (info?.ImageQualityConfig?.IsO22bit == true)
            {
                //根据开关选择22bit LUT生成算法
                uint[] gammaParamList = null;
                if (configResult2 != null && configResult2.Any())
                {
                    var values = configResult2.FirstOrDefault(x => x.Item1 == imageTemp.Key.ModeName);
                    if (values != null)
                    {
                        NewGammaParam.gamma_comp = 0;
                        NewGammaParam.data_path_bit_depth = 18;
                        NewGammaParam.lowgray_set = 2;
                    }
                }
                gammaParamList = GammaOperate.Get22BitGammaTable(card.ConstData.CapabilityParam.IsHighValid,
                    card.ConstData.CapabilityParam.MaxGamma, (int)card.ConstData.CapabilityParam.GrayDepth, card.VarData.DisplayParam.GammaLumRatio);
                if (gammaParamList != null)
                {
                    byte[] bufferBlue = new byte[gammaParamList.Length * 2];
                    byte[] bufferRed = new byte[gammaParamList.Length * 2];

                    for (int i = 0; i < gammaParamList.Length; i++)
                    {
                        bufferBlue[i * 2 + 0] = (byte)gammaParamList[i];
                        bufferBlue[i * 2 + 1] = (byte)(gammaParamList[i] >> 8);

                        bufferRed[i * 2 + 0] = (byte)(gammaParamList[i] >> 16);
                        bufferRed[i * 2 + 1] = (byte)(gammaParamList[i] >> 24);
                    }

                    Tuple<byte[], byte[], byte[], byte[], byte[], byte[]> gammaTable = new Tuple<byte[], byte[], byte[], byte[], byte[], byte[]>(
                       bufferBlue, bufferBlue, bufferBlue, bufferRed, bufferRed, bufferRed);

                    Set18BitGammaTable(gammaTable, isPublicD, listEquip, isBroad);
                    SendPackage(GetPackage(new byte[1] { 0x12 }, 0X02000025, 0, 0, 0, 0), isPublicD, listEquip, isBroad);
                    SendPackage(GetPackage(new byte[] { 0x65 }, 0x010000A7, conveyingGammaDataTime, 0, 100, 0), isPublicD, listEquip, isBroad);
                }

            }
            if (info?.ImageQualityConfig?.IsOGrayscale == true)
            {
                SendPackage(GetPackage(new byte[] { 3 }, 0x02000172, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
            }
            // Here the 18-bit switch needs only the mode setting, without the firmware support
            // check used by the newer method.
            if (info?.ImageQualityConfig?.Is18Bit == true)
            {
                SendPackage(GetPackage(new byte[] { 0x05 }, 0x0200019C, 0, 0, 0, 0), true, null, false, 2000);
            }
            //NCP黑场发送图像引擎部分，应该在NCP黑场发送前执行,这里仅修改为重新计算和从SPI flash区域加载参数
            if (isNCP)
            {
                SendPackage(GetPackage(new byte[] { 0x05 }, 0x01000011, 0, GetFactoryAreaOverTime(card), 200, 0), isPublicD, listEquip, isBroad);
                SendPackage(GetPackage(new byte[1], 0x01000011, GetFactoryAreaTheoryTime(card), GetFactoryAreaOverTime(card), 1000, 0), isPublicD, listEquip, isBroad);
            }
        }

        #endregion

        #region 关于跑走操作

        /// <summary>
        /// 发送其他组的数据
        /// </summary>
        /// <param name="chip"></param>
        /// <param name="isPublicD"></param>
        /// <param name="listEquip"></param>
        /// <param name="isBroad"></param>
        private void SetSetpBPDataGroupExtend(IChipBPExtendCommunication chip, bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            // Sent only when the global extend option is on; the blocks are built from the card.
            if (chip != null && ConstFunctionList.Instance.IsBPDataGroupExtend)
            {
                List<Block> block = chip.GetPackages<Block>(card);
                for (int i = 0; i < block?.Count; i++)
                {
                    SendPackage(GetPackage(block[i].Data, block[i].RegisterAddr, block[i].SleepTime, block[i].OverTime, block[i].AfterOverTime, 0), isPublicD, listEquip, isBroad, 30000);
                }
            }
        }

        /// <summary>
        /// 设置芯片的其他数据
        /// </summary>
        /// <param name="chip"></param>
        /// <param name="isPublicD"></param>
        /// <param name="listEquip"></param>
        /// <param name="isBroad"></param>
        private void SetICSpecialPackage(IGetICSpecialPackages chip, bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            // Sends IC-specific blocks, each with its own timing; a null chip sends nothing.
            if (chip == null) return;
            List<Block> block = chip.GetICSpecialPackages<Block>();
            for (int i = 0; i < block?.Count; i++)
            {
                SendPackage(GetPackage(block[i].Data, block[i].RegisterAddr, block[i].SleepTime, block[i].OverTime, block[i].AfterOverTime, 0), isPublicD, listEquip, isBroad, 30000);
            }
        }
        #endregion

        #region update
        /// <summary>
        /// 刷新接收卡
        /// </summary>
        /// <returns></returns>
        public PackageResult UpdateState()
        {
            try
            {
                // Posts a cabinet state operation to the first selected device's IP. Failures,
                // including an empty selection, are logged and success is still returned.
                Singleton.NormalSingleton<XxControllerCabinetController>.Instance.MxPostCabinetStateOpWithLock(SelectedEquipmentManager.Instance.SelectedEquipmentList[0].IpAddress, 1);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo { Content = $"刷新接收卡状态异常{ex.Message}{JsonHelper.ToJson(ex)}" });
            }
            return PackageResult.TransferSuccess;
        }

        /// <summary>
        /// 刷新伽玛
        /// </summary>
        /// <returns></returns>
        public PackageResult UpdateGamma(float gamma = 2.35f, int gammatype = 3)
        {
            // Collects the ids of every selected device and posts one gamma request through the
            // controller URL. TransferSuccess is returned whatever the request gives.
            List<ulong> idList = new List<ulong>();
            SelectedEquipmentManager.Instance.SelectedEquipmentList.ForEach(c => idList.Add(c.Id));
            PackageResult res = NormalSingleton<ControlBase>.Instance.SendURLData(NormalSingleton<ControlBase>.Instance.GetGamamJsonStr(idList, gamma, gammatype), NormalSingleton<ControlBase>.Instance.GetGamamUrl());
            return PackageResult.TransferSuccess;
        }

        #endregion

        /// <summary>
        /// 设置卡内的亮度
        /// </summary>
        /// <param name="brightPercent"></param>
        private void SetCardBrightness(float brightPercent)
        {
            try
            {
                // Exceptions, for example from a missing VarData chain, are swallowed.
                if (card == null) return;
                card.VarData.DisplayParam.BrightPercent = brightPercent;
            }
            catch { }
        }

        private void SetCardGammaValue(double gammaValue)
        {
            try
            {
                if (card == null) return;
                card.VarData.DisplayParam.Gamma.RGammaInfo.Value = (float)gammaValue;
            }
            catch { }
        }

        /// <summary>
        /// 组织数据并发送
        /// </summary>
        /// <param name="package"></param>
        /// <param name="isPublicDevice"></param>
        /// <param name="listEquipment"></param>
        /// <param name="isBroadcast"></param>
        /// <param name="clientTimeout"></param>
        /// <returns></returns>
        private PackageResult SendPackage(ProtocalLibComomon.IPackage package, bool isPublicDevice = true, List<AbstractEquipment> listEquipment = null, bool isBroadcast = false, int clientTimeout = 30000)
        {
            // Central switch used by nearly every write here. In a batch the package is cast to
            // PackageRequestV3 and appended, so callers inside a batch see DATA_BUF_ERR rather
            // than a transfer result. Otherwise it is sent at once through dataAccessor.
            if (isSaveFile)
            {
                this.binPackAge.Add((ThirdGenProtocolLib.PackageRequestV3)package);
                return PackageResult.DATA_BUF_ERR;
            }
            else
            {
                return dataAccessor.SendData(package, isPublicDevice, listEquipment, isBroadcast, clientTimeout, false);
            }
        }

        #region 新协议
        /// <summary>
        /// 转换为新协议包
        /// </summary>
        /// <param name="data"></param>
        /// <param name="tag"></param>
        /// <param name="sleepTime"></param>
        /// <param name="timeout"></param>
        /// <param name="scanboardindex"></param>
        /// <returns></returns>
        public ThirdGenProtocolLib.PackageRequestV3 GetPackage(byte[] data, uint tag, int sleepTime = 0, int timeout = 0, int afterTimeOut = 0, int scanboardindex = 0)
        {
            // Builds a package without sending it; null data becomes an empty payload. Note the
            // parameter order: sleep, timeout, then after-timeout.
            ThirdGenProtocolLib.PackageRequestV3 packageA = new ThirdGenProtocolLib.PackageRequestV3();
            packageA.DataThree = data == null ? new byte[0] : data;
            packageA.ScanboardAddr = tag;
            packageA.Timeout = timeout;
            packageA.SleepTime = sleepTime;
            packageA.ScanBoardIndex = scanboardindex;
            packageA.AfterTimeout = afterTimeOut;
            return packageA;
        }
        #endregion

        #region 智能发送指令
        /// <summary>
        /// 智能设置发送参数
        /// </summary>
        /// <param name="isSmart"></param>
        /// <param name="isPublicD"></param>
        /// <param name="listEquip"></param>
        /// <param name="isBroad"></param>
        /// <param name="isNCP"></param>
        /// <returns></returns>
        public PackageResult SendScanBordSmartParam(bool isSmart, bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false, bool isNCP = false)
        {
            // Needs a card with at least one chip model. The method opens a batch and starts by
            // queueing zeros to 0x010000C6 and to both brightness registers, plus the 0x020004A2
            // pair.
            if (card == null || card.ChipList == null || card.ChipList.Count <= 0)
            {
                return PackageResult.NotParam;
            }
            isSaveFile = true;
            binPackAge.Clear();

            LogHelper.WriteLog(new MsgInfo { Caption = "YM>>智能全设置", Content = string.Format("关后台程序：{0}>>>>{1}", 0X010000C6.ToString("X8"), 0), ErrLevel = ErrLevel.TEST3rd });

            SendPackage(GetPackage(new byte[] { 0x00 }, 0X010000C6, 50), isPublicD, listEquip, isBroad, 30000);
            IChipCommon chip = card.ChipList[card.SelectChipModelIndex] as IChipCommon;
            IGetICSpecialPackages chipSpecial = card.ChipList[card.SelectChipModelIndex] as IGetICSpecialPackages;

            ICommonCbbInterface common = card.ChipList[card.SelectChipModelIndex] as ICommonCbbInterface;
            IDecodeCbbInterface decodeChip = null;
            if (chip.CodeChipList != null && chip.CodeChipList.Count > 0 && chip.CodeChipList[chip.SelectIndex] is IDecodeCbbInterface)
            {
                decodeChip = chip.CodeChipList[chip.SelectIndex] as IDecodeCbbInterface;
            }
            LogHelper.WriteLog(new MsgInfo { Caption = "YM>>智能全设置", Content = string.Format("设置亮度黑屏：{0}>>>>{1}", 0X02000001.ToString("X8"), 0), ErrLevel = ErrLevel.TEST3rd });

            SendPackage(GetPackage(new byte[] { 0x00 }, 0x02000001, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);

            LogHelper.WriteLog(new MsgInfo { Caption = "YM>>智能全设置", Content = string.Format("设置亮度扩展黑屏：{0}>>>>{1}", 0X020001E6.ToString("X8"), 0), ErrLevel = ErrLevel.TEST3rd });

            SendPackage(GetPackage(new byte[] { 0x00 }, 0x020001E6, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
            LogHelper.WriteLog(new MsgInfo { Caption = "YM>>智能全设置", Content = string.Format("设置亮度超驱动：{0}>>>>{1}", 0X020004A2.ToString("X8"), new byte[] { 0, 0x40 }), ErrLevel = ErrLevel.TEST3rd });

            SendPackage(GetPackage(new byte[] { 0, 0x40 }, 0x020004A2, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);

            ChipBaseProp chipPropFirst = ChipManager.Instance.GetChipBaseProp((ModuleChipType)card.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType);

            if (chipPropFirst != null && (chipPropFirst.SupportCbb && ConstFunctionList.Instance.IsSupportScanCbb || 
                (chipPropFirst.SupportP615 && ConstFunctionList.Instance.IsSupportScanP615)))
            {
                // Cbb/P615 setups set the bad-point register flag to true here, where SendScanBord
                // sets it to false.
                common.SetRegisterBadPoint(true);
            }
            AllScanBoardObjectSendParam param = NormalSingleton<ScanBoardOperate>.Instance.GetAllScanDBSendData(card, false, isSmart, false, true);
            // With no RAM table the batch is closed and NotParam returned; the packages queued so
            // far stay in binPackAge.
            if (param.RamTable.Count == 0)
            {
                isSaveFile = false;
                return PackageResult.NotParam;
            }

            // The decode-chip entry matching the cabinet's decode chip type must agree with the
            // driver chip on cbb support. A mismatch with a non-zero chip code returns DecodeChip.
            ChipConfig chipConfig = ArrayChipMarker.Instance.GetDecodeChipInfo().FirstOrDefault(marker => marker.ChipCode == card.ConstData.CabinetConstructionInfo.ModuleDecodeChipType);
            if (chipPropFirst != null && chipConfig != null && chipPropFirst.SupportCbb != chipConfig.IsDecodeTypeCbb && chipConfig.ChipCode != 0)
            {
                isSaveFile = false;
                return PackageResult.DecodeChip;
            }


            if (decodeChip != null && param.RamTable.Count > 0)
            {
                byte[] RamTable_Normal = decodeChip.GetDecodeRamTable(param.RamTable[3], true);
                param.RamTable[3] = RamTable_Normal;
                param.RamTable[9] = RamTable_Normal;
                param.RamTable[15] = RamTable_Normal;
                param.RamTable[21] = RamTable_Normal;
            }
            NormalSingleton<ScanBoardOperate>.Instance.ScanDBSendPackageList(param);
            // The module-form block is adjusted by IReplacecbbAddress before it is queued;
            // SendScanBord queues it unchanged.
            if (card.Scanboard02Info.SendDataDisplay != null)
            {
                common.IReplacecbbAddress(card.Scanboard02Info.SendDataDisplay, false);
                SendPackage(GetPackage(card.Scanboard02Info.SendDataDisplay, 0x02000800, 0, 0, 0, 0), true, null, false, 30000); //模组形式
            }

            for (int i = 0; i < NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.ScanBoardRecordNoSendParamsList?.Count; i++)
            {
                LogHelper.WriteLog(new MsgInfo { Caption = "YM>>智能全设置", Content = string.Format("配置列表包{2}：{0}>>>>{1}", NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.ScanBoardRecordNoSendParamsList[i].ScanBdAddr.ToString("X8"), string.Join("-", NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.ScanBoardRecordNoSendParamsList[i].ParamsData), i), ErrLevel = ErrLevel.TEST3rd });

                SendPackage(GetPackage(
                 NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.ScanBoardRecordNoSendParamsList[i].ParamsData,
                 NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.ScanBoardRecordNoSendParamsList[i].ScanBdAddr,
                 NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.ScanBoardRecordNoSendParamsList[i].DelayMillisecond,
                 NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.ScanBoardRecordNoSendParamsList[i].OverMillisecond,
                 NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.ScanBoardRecordNoSendParamsList[i].AfterOverMillisecond, 0), isPublicD, listEquip, isBroad, 30000);
            }
            SetDecodeParam(chip, true, null, false);

            // Except on MBI5756, low-gray correction is forced off (0 and 0), and a channel reset
            // follows.
            if (card.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType != (int)ModuleChipType.Chip_MBI5756)//5756没有此指令
            {
                LogHelper.WriteLog(new MsgInfo { Caption = "YM>>智能全设置", Content = string.Format("低灰校正开关：{0}>>>>{1}", 0x0200049E.ToString("X8"), 0), ErrLevel = ErrLevel.TEST3rd });

                SendPackage(GetPackage(new byte[] { 0x00 }, 0x0200049E, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);

                LogHelper.WriteLog(new MsgInfo { Caption = "YM>>智能全设置", Content = string.Format("低灰补偿系数：{0}>>>>{1}", 0x0200049E.ToString("X8"), 0), ErrLevel = ErrLevel.TEST3rd });

                SendPackage(GetPackage(new byte[] { 0x00 }, 0X010000C7, 0, 2000, 100, 0), isPublicD, listEquip, isBroad, 30000);


                LogHelper.WriteLog(new MsgInfo { Caption = "YM>>智能全设置", Content = string.Format("通道复位开关：{0}>>>>{1}", 0x01000090.ToString("X8"), 0), ErrLevel = ErrLevel.TEST3rd });

                SendPackage(GetPackage(new byte[1] { 0x01 }, 0x01000090, 100, 2000, 0, 0), isPublicD, listEquip, isBroad, 30000);
            }
            SetICSpecialPackage(chipSpecial, true, null, false);
            SendNomalBright(card.VarData.DisplayParam.BrightPercent);

            LogHelper.WriteLog(new MsgInfo { Caption = "YM>>智能全设置", Content = string.Format("开后台程序：{0}>>>>{1}", 0X010000C6.ToString("X8"), 1), ErrLevel = ErrLevel.TEST3rd });

            SendPackage(GetPackage(new byte[] { 0x1 }, 0x010000C6, 0, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
            // The bundle is logged at this point, before the large-data records are appended, so
            // the log does not contain them.
            SaveCommand();
            bool isSendHigpara = false;
            for (int i = 0; i < NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.BigDataNoSendParamsList?.Count; i++)
            {
                LogHelper.WriteLog(new MsgInfo { Caption = "YM>>智能全设置", Content = string.Format("异形箱体包{2}：{0}>>>>{1}", NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.BigDataNoSendParamsList[i].ScanBdAddr.ToString("X8"), string.Format("-",
                    NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.BigDataNoSendParamsList[i].ParamsData), i), ErrLevel = ErrLevel.TEST3rd });
                if (NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.BigDataNoSendParamsList[i].ParamsData != null &&
                   NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.BigDataNoSendParamsList[i].ParamsData.Length > 0)
                {
                    SendPackage(GetPackage(
                        NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.BigDataNoSendParamsList[i].ParamsData,
                        NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.BigDataNoSendParamsList[i].ScanBdAddr,
                        NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.BigDataNoSendParamsList[i].DelayMillisecond,
                        NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.BigDataNoSendParamsList[i].OverMillisecond,
                        NormalSingleton<ThirdGenerationScanBoardAccessorNew>.Instance.BigDataNoSendParamsList[i].AfterOverMillisecond, 0), isPublicD, listEquip, isBroad, 30000);
                    isSendHigpara = true;
                }
            }

            // A recalculation (zero to 0x01000012 with a 5 s sleep) is queued only for a non-smart
            // run that sent no large-data records.
            if (!isSmart && !isSendHigpara)
            {
                LogHelper.WriteLog(new MsgInfo { Caption = "YM>>智能全设置", Content = string.Format("重算：{0}>>>>{1}", 0x01000012.ToString("X8"), 0), ErrLevel = ErrLevel.TEST3rd });

                SendPackage(GetPackage(new byte[1], 0x01000012, 5000, 0, 0, 0), isPublicD, listEquip, isBroad, 30000);
            }

            // NCP returns success with the bundle left queued; nothing is delivered here.
            if (isNCP)
            {
                isSaveFile = false;
                return PackageResult.TransferSuccess;
            }
            else
            {
                PackageResult res = PackageResult.DATA_BUF_ERR;
                if (SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode == EquipmentConnectionMode.EQUIPMENT_NET)
                {
                    byte[] newdateByte;
                    newdateByte = new BinOperate().GetBinPage(binPackAge);
                    isSaveFile = false;
                    res = dataAccessor.SendBinData(GetPackage(newdateByte, 0), isPublicD, listEquip, isBroad);
                    UpdateState();
                }
                else
                {
                    isSaveFile = false;
                    if (!IsConnected(isPublicD, listEquip, ref res)) return PackageResult.DeviceError;

                    foreach (var item in binPackAge)
                    {
                        res = dataAccessor.SendData(item, isPublicD, listEquip, isBroad, 30000, false);
                        if (res != PackageResult.TransferSuccess) break;
                    }
                    if (!IsConnected(isPublicD, listEquip, ref res)) return PackageResult.DeviceError;
                }
                return res;
            }
        }

        /// <summary>
        /// 智能设置模式
        /// </summary>
        /// <param name="smartMode"></param>
        /// <returns></returns>
        public PackageResult SetSmartMode(SmartSetMode smartMode)
        {
            LogHelper.WriteLog(new MsgInfo { Caption = "YM>>智能设置", Content = string.Format("设置接收卡智能设置模式：{0}>>>>{1}", 0X02000104.ToString("X8"), smartMode == SmartSetMode.Normal ? 0 : 2), ErrLevel = ErrLevel.TEST3rd });

            // Normal writes 0 to 0x02000104 and any other mode writes 2.
            return SendPackage(GetPackage(new byte[] { (byte)(smartMode == SmartSetMode.Normal ? 0 : 2) }, 0x02000104, 0, 0, 0, 0), true, null, false, 2000);
        }
        /// <summary>
        /// 控制驱动芯片增强OE时序
        /// </summary>
        /// <param name="OEPority">0高有效 1低有效</param>
        /// <returns></returns>
        public PackageResult SetOEPority(ModuleOEPolarityType OEPority)
        {
            LogHelper.WriteLog(new MsgInfo { Caption = "YM>>智能设置", Content = string.Format("设置OE极性：{0}>>>>{1}", 0X0200000E.ToString("X8"), OEPority == ModuleOEPolarityType.LowEffective ? 1 : 0), ErrLevel = ErrLevel.TEST3rd });

            // LowEffective writes 1 to 0x0200000E and any other polarity writes 0.
            return SendPackage(GetPackage(new byte[] { (byte)(OEPority == ModuleOEPolarityType.LowEffective ? 1 : 0) }, 0x0200000E, 0, 0, 0, 0), true, null, false, 2000);
        }
        /// <summary>
        /// 设置屏体模式
        /// </summary>
        /// <param name="killMode"></param>
        /// <returns></returns>
        public PackageResult SetKillMode(KillMode killMode)
        {
            LogHelper.WriteLog(new MsgInfo { Caption = "YM>>智能设置", Content = string.Format("设置屏体模式：{0}>>>>{1}", 0X02000100.ToString("X8"), (int)killMode == 0xFF ? 0xFF : 0), ErrLevel = ErrLevel.TEST3rd });

            // Only a KillMode whose value is 0xFF writes 0xFF; every other value writes 0.
            return SendPackage(GetPackage(new byte[] { (byte)((int)killMode == 0xFF ? 0xFF : 0) }, 0x02000100, 0, 0, 0, 0), true, null, false, 2000);
        }
        /// <summary>
        /// 设置RGBCode 串行方式
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public PackageResult SetSerialRGBCode(byte data)
        {
            return SendPackage(GetPackage(new byte[] { data }, 0x020000DF, 0, 0, 0, 0), true, null, false, 2000);
        }
        /// <summary>
        /// 设置RGBCode ScanCbb方式
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public PackageResult SetScancbbRGBCode(byte data)
        {
            // Same register as the first write of SetConcurrentRGBCode.
            return SendPackage(GetPackage(new byte[] { data }, 0x0200087E, 0, 0, 0, 0), true, null, false, 2000);
        }
        /// <summary>
        /// 设置RGBCode 并行灯板
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public PackageResult SetConcurrentRGBCode(byte data)
        {
            LogHelper.WriteLog(new MsgInfo { Caption = "YM>>智能设置", Content = string.Format("设置并行灯板的RGBCode：{0}>>>>{1}", 0X0200005C.ToString("X8"), string.Join("-", data)), ErrLevel = ErrLevel.TEST3rd });
            // The code goes to 0x0200087E and then to 0x0200005C. Only the second result is
            // returned, and the call stack is logged after it.
            SendPackage(GetPackage(new byte[] { data }, 0x0200087E, 0, 0, 0, 0), true, null, false, 2000);
            LogHelper.WriteLog("SetConcurrentRGBCode", "进入智能设置发送0200005C，测试大发送卡死日志", ErrLevel.DEBUG3RD);
            PackageResult res = SendPackage(GetPackage(new byte[] { data }, 0x0200005C, 0, 0, 0, 0), true, null, false, 2000);
            LogHelper.LogStackTrace("SetConcurrentRGBCode");
            return res;
        }
        /// <summary>
        /// 设置灯板数据组数
        /// </summary>
        /// <param name="dataGroup"></param>
        /// <returns></returns>
        public PackageResult SetDataGroupInModule(byte dataGroup)
        {
            LogHelper.WriteLog(new MsgInfo { Caption = "YM>>智能设置", Content = string.Format("设置灯板的数据组数：{0}>>>>{1}", 0X02000010.ToString("X8"), string.Join("-", dataGroup)), ErrLevel = ErrLevel.TEST3rd });

            return SendPackage(GetPackage(new byte[] { dataGroup }, 0x02000010, 0, 0, 0, 0), true, null, false, 2000);
        }
        /// <summary>
        /// 从Flash区域加载参数
        /// </summary>
        /// <returns></returns>
        public PackageResult ReloadScanParamFromSpiFlash()
        {
            LogHelper.WriteLog(new MsgInfo { Caption = "YM>>智能设置", Content = string.Format("从Flash区域加载参数：{0}>>>>{1}", 0X01000010.ToString("X8"), string.Join("-", new object[] { 0 })), ErrLevel = ErrLevel.TEST3rd });

            // Sleep 1000 ms, timeout 1000 ms, after-timeout 100 ms; the client waits up to 2000
            // ms.
            return SendPackage(GetPackage(new byte[1], 0X01000010, 1000, 1000, 100), true, null, false, 2000);
        }
        /// <summary>
        /// 设置灯板内数据组的驱动顺序
        /// </summary>
        /// <param name="dataGroupSequence"></param>
        /// <returns></returns>
        public PackageResult SetDataGroupSequenceInModule(byte[] dataGroupSequence)
        {
            if (dataGroupSequence == null || dataGroupSequence.Length == 0)
            {
                return PackageResult.NotParam;
            }

            // At most eight entries are used, with missing ones padded by zero. They are then
            // packed two per byte, even index in the low nibble and odd in the high, so {1, 2, 3}
            // becomes 0x21, 0x03, 0x00, 0x00.
            byte[] newdata = new byte[8];
            if (dataGroupSequence.Length > 8)
            {
                Array.Copy(dataGroupSequence, newdata, newdata.Length);
            }
            else
            {
                Array.Copy(dataGroupSequence, newdata, dataGroupSequence.Length);
            }
            byte[] scandata = new byte[newdata.Length / 2];
            for (int i = 0; i < scandata.Length; i++)
            {
                scandata[i] = (byte)(newdata[i * 2 + 0] | (newdata[i * 2 + 1] << 4));
            }
            LogHelper.WriteLog(new MsgInfo { Caption = "YM>>智能设置", Content = string.Format("设置灯板内数据组的驱动顺序：{0}>>>>{1}", 0X02000011.ToString("X8"), string.Join("-", scandata)), ErrLevel = ErrLevel.TEST3rd });
            return SendPackage(GetPackage(scandata, 0x02000011, 0, 0, 0, 0), true, null, false, 2000);
        }
        /// <summary>
        /// 设置灯板内每组数据带载的行/列数
        /// </summary>
        /// <param name="rowsCtrlByDataGroup"></param>
        /// <returns></returns>
        public PackageResult SetRowsCtrlByDataGroupInModule(byte[] rowsCtrlByDataGroup)
        {
            if (rowsCtrlByDataGroup == null || rowsCtrlByDataGroup.Length == 0)
            {
                return PackageResult.NotParam;
            }

            // Entries beyond eight are dropped, and shorter input is zero-padded to eight bytes.
            byte[] newdata = new byte[8];
            if (rowsCtrlByDataGroup.Length > 8)
            {
                Array.Copy(rowsCtrlByDataGroup, newdata, newdata.Length);
            }
            else
            {
                Array.Copy(rowsCtrlByDataGroup, newdata, rowsCtrlByDataGroup.Length);
            }
            LogHelper.WriteLog(new MsgInfo { Caption = "YM>>智能设置", Content = string.Format("设置灯板内每组数据带载的行/列数：{0}>>>>{1}", 0X02000047.ToString("X8"), string.Join("-", newdata)), ErrLevel = ErrLevel.TEST3rd });
            return SendPackage(GetPackage(newdata, 0x02000047, 0, 0, 0, 0), true, null, false, 2000);
        }
        /// <summary>
        /// 设置灯板内每组数据带载的起始的行/列的位置
        /// </summary>
        /// <param name="startPositionOfDataGroup"></param>
        /// <returns></returns>
        public PackageResult SetStartPositionOfDataGroupInModule(byte[] startPositionOfDataGroup)
        {
            if (startPositionOfDataGroup == null || startPositionOfDataGroup.Length == 0)
            {
                return PackageResult.NotParam;
            }

            // Same eight-byte truncation and padding as SetRowsCtrlByDataGroupInModule.
            byte[] newdata = new byte[8];
            if (startPositionOfDataGroup.Length > 8)
            {
                Array.Copy(startPositionOfDataGroup, newdata, newdata.Length);
            }
            else
            {
                Array.Copy(startPositionOfDataGroup, newdata, startPositionOfDataGroup.Length);
            }
            LogHelper.WriteLog(new MsgInfo { Caption = "YM>>智能设置", Content = string.Format("设置灯板内每组数据带载的起始的行/列的位置：{0}>>>>{1}", 0X02000083.ToString("X8"), string.Join("-", newdata)), ErrLevel = ErrLevel.TEST3rd });
            return SendPackage(GetPackage(newdata, 0x02000083, 0, 0, 0, 0), true, null, false, 2000);
        }
        /// <summary>
        /// 设置灯板内数据组的驱动方向
        /// </summary>
        /// <param name="dataDirectionType"></param>
        /// <returns></returns>
        public PackageResult SeModuleDataDirectionType(ModuleDataDirectionType dataDirectionType)
        {
            LogHelper.WriteLog(new MsgInfo { Caption = "YM>>智能设置", Content = string.Format("设置灯板内数据组的驱动方向：{0}>>>>{1}", 0X02000009.ToString("X8"), string.Join("-", dataDirectionType == ModuleDataDirectionType.VerticalUpToDown ? 0 : 1)), ErrLevel = ErrLevel.TEST3rd });

            // VerticalUpToDown writes 0; every other direction writes 1.
            return SendPackage(GetPackage(new byte[] { (byte)(dataDirectionType == ModuleDataDirectionType.VerticalUpToDown ? 0 : 1) }, 0x02000009, 0, 0, 0, 0), true, null, false, 2000);
        }

        /// <summary>
        /// 设置小表相关参数
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public PackageResult SetModulePointTable(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return PackageResult.NotParam;
            }
            LogHelper.WriteLog(new MsgInfo { Caption = "YM>>智能设置", Content = string.Format("设置小表：{0}>>>>{1}", 0X03000000.ToString("X8"), string.Join("-", data)), ErrLevel = ErrLevel.DEBUG3RD });

            // The data is written as given to 0x03000000; empty data was refused above with
            // NotParam.
            return SendPackage(GetPackage(data, 0x03000000, 0, 0, 0, 0), true, null, false, 2000);
        }
        /// <summary>
        /// 智能设置完重算
        /// </summary>
        /// <returns></returns>
        public PackageResult SetSmartModeGenerateLineTable()
        {
            LogHelper.WriteLog(new MsgInfo { Caption = "YM>>智能设置", Content = string.Format("发送智能设置重算命令：{0}>>>>{1}", 0X01000013.ToString("X8"), string.Join("-", new object[] { 0 })), ErrLevel = ErrLevel.TEST3rd });

            // Zero to 0x01000013 with a 2000 ms timeout field.
            return SendPackage(GetPackage(new byte[1], 0x01000013, 0, 2000, 0, 0), true, null, false, 2000);
        }

        /// <summary>
        /// 描点前下发的包
        /// </summary>
        /// <returns></returns>
        public PackageResult SendParamBeforeDistribute(bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            if (card == null || card.ChipList == null || card.ChipList.Count <= 0)
            {
                return PackageResult.NotParam;
            }
            // Uses the first chip model, not the selected one. An empty or missing package list
            // returns NotParam. Otherwise every block is sent and success is reported without
            // checking the individual results.
            if (card.ChipList[0] is IChipSmartSettingStepFactory)
            {
                IChipSmartSettingStepFactory mIChipStepFactory = card.ChipList[0] as IChipSmartSettingStepFactory;
                List<Block> list = mIChipStepFactory.GetPackagesEnterDistributePoint<Block>();
                if (list == null || !(list.Count > 0))
                {
                    return PackageResult.NotParam;
                }
                for (int i = 0; i < list.Count; i++)
                {
                    LogHelper.WriteLog(new MsgInfo { Caption = "YM>>智能设置", Content = string.Format("描点前数据包{2}：{0}>>>>{1}", list[i].RegisterAddr.ToString("X8"), string.Join("-", list[i].Data), i), ErrLevel = ErrLevel.TEST3rd });

                    SendPackage(GetPackage(list[i].Data, list[i].RegisterAddr, list[i].SleepTime, list[i].OverTime, list[i].AfterOverTime), isPublicD, listEquip, isBroad, 30000);
                }
                return PackageResult.TransferSuccess;
            }
            return PackageResult.NotParam;
        }
        /// <summary>
        /// 固化
        /// </summary>
        /// <returns></returns>
        public PackageResult SolidParam(bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false, byte[] data = null)
        {
            int timeout = 0;
            // Without data, a single zero byte is sent with a 15000 ms timeout field; with data
            // the field is 2000 ms. Both cases use a 1000 ms sleep and after-timeout and a 15 s
            // client wait.
            if (data == null)
            {
                data = new byte[1] { 0x0 };
                timeout = 15000;
            }
            else
            {
                timeout = 2000;
            }
            LogHelper.WriteLog(new MsgInfo { Caption = "YM>>智能设置", Content = string.Format("固化：{0}>>>>{1}", 0X01000011.ToString("X8"), string.Join("-", data)), ErrLevel = ErrLevel.TEST3rd });

            return SendPackage(GetPackage(data, 0X01000011, 1000, timeout, 1000), true, null, false, 15000);
        }
        #region 自定义Gamma
        /// <summary>
        /// 智能设置发送gamma
        /// </summary>
        /// <param name="gammaValue"></param>
        /// <returns></returns>
        public PackageResult SendCustomGamma(int[] gammaValue)
        {
            // Each value keeps its low 16 bits, little-endian, so 1000 becomes 0xE8, 0x03 and any
            // higher bits are dropped.
            byte[] newbuffer = new byte[gammaValue.Length * 2];
            for (int i = 0; i < gammaValue.Length; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    newbuffer[2 * i + j] = (byte)(gammaValue[i] >> (8 * j));
                }
            }
            LogHelper.WriteLog(new MsgInfo { Caption = "YM>>下发gamma", Content = string.Format("gamma：{0}>>>>{1}", 0X05000000.ToString("X8"), string.Join("-", newbuffer)), ErrLevel = ErrLevel.TEST3rd });

            //发送gamma
            return SendPackage(GetPackage(newbuffer, 0x05000000, 0, 0, 0, 0), true, null, false, 2000);
        }
        #endregion

        #region 芯片寄存器
        public PackageResult SendChipRegisterData(byte[] data, uint offset)
        {
            // The register address is 0x1B000000 plus offset, so offset 0x10 gives 0x1B000010.
            LogHelper.WriteLog(new MsgInfo { Caption = "YM>>芯片寄存器", Content = string.Format("寄存器：{0}>>>>{1}", (0X1B000000 + offset).ToString("X8"), string.Join("-", data)), ErrLevel = ErrLevel.TEST3rd });

            return SendPackage(GetPackage(data, 0X1B000000 + offset, 0, 0, 0, 0), true, null, false, 2000);
        }
        /// <summary>
        /// 去坏点标志,0x020001A9
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public PackageResult SendFailEliminationEn(byte[] data)
        {
            LogHelper.WriteLog(new MsgInfo { Caption = "YM>>去坏点标志", Content = string.Format("寄存器：{0}>>>>{1}", 0X020001A9.ToString("X8"), string.Join("-", data)), ErrLevel = ErrLevel.TEST3rd });

            return SendPackage(GetPackage(data, 0x020001A9, 0, 0, 0, 0), true, null, false, 2000);
        }
        /// <summary>
        ///    0x02000189
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public PackageResult SendSmartDrawPoint(byte[] data)
        {
            // The client timeout here is only 200 ms.
            return SendPackage(GetPackage(data, 0x02000189, 0, 0, 0, 0), true, null, false, 200);
        }
        /// <summary>
        /// 去坏点数据,             0x0100009E
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public PackageResult SendFailEliminationCommand(byte[] data)
        {
            LogHelper.WriteLog(new MsgInfo { Caption = "YM>>去坏点指令", Content = string.Format("寄存器：{0}>>>>{1}", 0X0100009E.ToString("X8"), string.Join("-", data)), ErrLevel = ErrLevel.TEST3rd });

            return SendPackage(GetPackage(data, 0x0100009E, 0, 0, 0, 0), true, null, false, 2000);
        }
        /// <summary>
        /// 驱动IC去坏点使能
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public PackageResult SendSmartColorEn(byte[] data, uint tag)
        {
            // The address comes from the caller; the client timeout is 20 ms.
            return SendPackage(GetPackage(data, tag, 0, 0, 0, 0), true, null, false, 20);
        }
        /// <summary>
        /// 复位寄存器
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public PackageResult SendRegisterResetCommand(byte[] data)
        {
            return SendPackage(GetPackage(data, 0x01000090, 0, 0, 0, 0), true, null, false, 2000);
        }
        #endregion
        #endregion

        #region 网络API请求
        /// <summary>
        /// 获取显示卡内部参数
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public object GetDisplayParamsOfTopologicalScreen(string ip)
        {
            // Returns null for an empty ip or a UServer setup, and XCenter asks its own service.
            // Otherwise only network connections call the cabinet display-params endpoint; every
            // other mode yields null.
            if (string.IsNullOrEmpty(ip) || SelectedEquipmentManager.Instance.IsUServer)
            {
                return null;
            }
            if (SelectedEquipmentManager.Instance.IsXCenter)
            {
                return Singleton.NormalSingleton<XCenterService>.Instance.GetXServerDisplayParams(ip);
            }

            switch (SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode)
            {
                case EquipmentConnectionMode.EQUIPMENT_UDP:
                    break;
                case EquipmentConnectionMode.EQUIPMENT_COM:
                    break;
                case EquipmentConnectionMode.EQUIPMENT_NET:
                    return Singleton.NormalSingleton<XxControllerCabinetController>.Instance.RequestGet<List<XServerDisplayParams>>(ip, "/api/v1/device/cabinet/displayparams", 10);
                case EquipmentConnectionMode.EQUIPMENT_HIGH_END:
                    break;
                default:
                    return null;
            }
            return null;
        }

        /// <summary>
        /// 获取接口信息
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public object GetScreenInfo(string ip)
        {
            // Same gating as GetDisplayParamsOfTopologicalScreen, but without the XCenter route.
            if (string.IsNullOrEmpty(ip) || SelectedEquipmentManager.Instance.IsUServer)
            {
                return null;
            }
            switch (SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode)
            {
                case EquipmentConnectionMode.EQUIPMENT_UDP:
                    break;
                case EquipmentConnectionMode.EQUIPMENT_COM:
                    break;
                case EquipmentConnectionMode.EQUIPMENT_NET:
                    return Singleton.NormalSingleton<XxControllerCabinetController>.Instance.RequestGet<List<XServerScreenInfo>>(ip, "/api/v1/screen/output", 10);
                case EquipmentConnectionMode.EQUIPMENT_HIGH_END:
                    break;
                default:
                    return null;
            }
            return null;
        }
        #endregion

        #region 关于固化的时间
        /// <summary>
        /// 获取固化时间
        /// </summary>
        /// <param name="card"></param>
        /// <returns></returns>
        public int GetSolidTime(ReceiverCard card)
        {
            // Scales with pixel count. A 256×256 card gives 65536×16 = 1048576, so 16×380 +
            // 4112×1.1 = 10603.2, cut to 10603 and divided by 4 to 2650 ms. Results below 1000 are
            // raised to 1000.
            int res = (int)(((card.VarData.Width * card.VarData.Height * 16) / 65535) * 380 + ((card.VarData.Width * card.VarData.Height * 16) / 255) * 1.1) / 4;
            if (res < 1000)
            {
                res = 1000;
            }

            if (res > 100000)
            {
                res = 10000;
            }
            return res;
        }

        /// <summary>
        /// 校正固化时间
        /// </summary>
        /// <param name="card"></param>
        /// <returns></returns>
        public int GetCalibrationSolidTime(ReceiverCard card)
        {
            try
            {
                if (card == null)
                {
                    return 10000;
                }
                // Uses four bytes per pixel. For 256×256, x = (262144 + 65535) × 380 / 65536 ≈
                // 1900 and y = 1024 × 0.5 = 512, so r = 2411 ms. A null card or an exception gives
                // 10000.
                float x = ((card.VarData.Width * card.VarData.Height * 4) + 65535) * 380f / 65536f;
                float y = ((card.VarData.Width * card.VarData.Height * 4) / 256) * 0.5f;
                int r = (int)(x + y);
                if (r < 1000)
                {
                    r = 1000;
                }

                if (r > 120000)
                {
                    r = 10000;
                }
                return r;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo { Content = "获取固化时间异常" + ex.Message });
                return 10000;
            }
        }

        /// <summary>
        /// 校正固化超时时间
        /// </summary>
        /// <param name="card"></param>
        /// <returns></returns>
        public int GetCalibrationSolidOverTime(ReceiverCard card)
        {
            try
            {
                if (card == null)
                {
                    return 10000;
                }
                // Same shape with factors 2000 and 1.5: 256×256 gives about 10000 + 1536, so 11535
                // ms.
                float x = ((card.VarData.Width * card.VarData.Height * 4) + 65535) * 2000f / 65536f;
                float y = ((card.VarData.Width * card.VarData.Height * 4) / 256) * 1.5f;
                int r = (int)(x + y);
                if (r < 1000)
                {
                    r = 1000;
                }

                if (r > 100000)
                {
                    r = 10000;
                }
                return r;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo { Content = "GetCalibrationSolidOverTime异常" + ex.Message });

                return 10000;
            }
        }

        /// <summary>
        /// 产测区域理论时间
        /// </summary>
        /// <param name="card"></param>
        /// <returns></returns>
        public int GetFactoryAreaTheoryTime(ReceiverCard card)
        {
            // Adds a fixed 2300 ms to a three-bytes-per-pixel term: 256×256 gives 2300 + about
            // 1520 + 384 = 4203 ms.
            float x = 2300f;
            float y = ((card.VarData.Width * card.VarData.Height * 3) + 65535) * 380.0f / 65536.0f;
            float z = ((card.VarData.Width * card.VarData.Height * 3) / 256) / 2.0f;
            int r = (int)(x + y + z);
            if (r < 1000)
            {
                r = 1000;
            }

            if (r > 120000)
            {
                r = 10000;
            }
            return r;
        }

        /// <summary>
        /// 产测区域超时时间
        /// </summary>
        /// <param name="card"></param>
        /// <returns></returns>
        public int GetFactoryAreaOverTime(ReceiverCard card)
        {
            // Same with factors 2000 and 1.5: 256×256 gives 2300 + about 8000 + 1152 = 11451 ms.
            float x = 2300f;
            float y = ((card.VarData.Width * card.VarData.Height * 3) + 65535) * 2000.0f / 65536.0f;
            float z = ((card.VarData.Width * card.VarData.Height * 3) / 256) * 1.5f;
            int r = (int)(x + y + z);
            if (r < 1000)
            {
                r = 1000;
            }

            if (r > 100000)
            {
                r = 10000;
            }
            return r;
        }
        #endregion
        #region 18bit V2
        /// <summary>
        /// 设置gamma 18bitV2数组
        /// </summary>
        /// <param name="card">接收卡</param>
        /// <param name="isPublicDevice">是否为公发设备</param>
        /// <param name="listEquipment">指定设备列表</param>
        /// <param name="isBroadcast">是否广播</param>
        /// <param name="clientTimeout">超时时间</param>
        /// <returns></returns>
        public PackageResult Set18BitV2GammaTable(ReceiverCard card, bool isPublicDevice = true, List<AbstractEquipment> listEquipment = null, bool isBroadcast = false, int clientTimeout = 30000)
        {
            // Depth and maximum are raised by up to two bits. shift is 16 − GrayDepth capped at 2,
            // and the depth becomes GrayDepth + 2 capped at 16. GrayDepth 14 gives shift 2, depth
            // 16 and maxGamma × 4; 15 gives shift 1, depth 16 and maxGamma × 2.
            bool isHighValid = card.ConstData.CapabilityParam.IsHighValid;
            uint maxGamma = card.ConstData.CapabilityParam.MaxGamma;
            int grayDepth = (int)card.ConstData.CapabilityParam.GrayDepth;

            int shift = 16 - grayDepth > 2 ? 2 : 16 - grayDepth;

            grayDepth = grayDepth + 2 > 16 ? 16 : grayDepth + 2;//v2 18bit, 比图像引擎高2bit

            maxGamma <<= shift;

            uint[] gamma_tab = GammaOperate.Get18BitV2GammaTable(isHighValid, maxGamma, grayDepth, card.VarData.DisplayParam.GammaLumRatio).GammaTable;
            // Each table value keeps its low 16 bits, little-endian.
            byte[] buffer = new byte[gamma_tab.Length * 2];

            if (gamma_tab != null)
            {
                for (int i = 0; i < gamma_tab.Length; i++)
                {
                    buffer[i * 2 + 0] = (byte)gamma_tab[i];
                    buffer[i * 2 + 1] = (byte)(gamma_tab[i] >> 8);
                }
            }

            // The new depth goes to 0x02000025, then the same buffer goes to three table addresses
            // 0x200 apart. All writes are public with a 2000 ms timeout, and success is reported
            // without checking them.
            SendPackage(GetPackage(new byte[] { (byte)grayDepth }, 0x02000025, 0, 0, 0, 0), true, listEquipment, isBroadcast, 2000);
            //发送gamma
            SendPackage(GetPackage(buffer, 0x05000000, 0, 0, 0, 0), true, listEquipment, isBroadcast, 2000);
            SendPackage(GetPackage(buffer, 0x05000200, 0, 0, 0, 0), true, listEquipment, isBroadcast, 2000);
            SendPackage(GetPackage(buffer, 0x05000400, 0, 0, 0, 0), true, listEquipment, isBroadcast, 2000);
            return PackageResult.TransferSuccess;
        }
        #endregion 18bit V2
        private void OtherDataGroupSmartSrtting(bool isOpenDataGroup, byte[] dataGroup)
        {
            // Opening needs non-empty data: 5 goes to 0x020000B7, then the mapping to 0x1C000000.
            // Closing writes only 0 to 0x020000B7.
            if (isOpenDataGroup)
            {
                if (dataGroup != null && dataGroup.Length > 0)
                {
                    LogHelper.WriteLog(new MsgInfo { Caption = "YM>>智能设置其他组", Content = string.Format("其他组开：{0}>>>>{1}", 0X020000B7.ToString("X8"), string.Join("-", 5)), ErrLevel = ErrLevel.TEST3rd });

                    SendPackage(GetPackage(new byte[] { 5 }, 0x020000B7, 0, 0, 0, 0), true, null, false, 2000);
                    LogHelper.WriteLog(new MsgInfo { Caption = "YM>>智能设置其他组", Content = string.Format("其他组开：{0}>>>>{1}", 0X1C000000.ToString("X8"), string.Join("-", dataGroup)), ErrLevel = ErrLevel.TEST3rd });

                    SendPackage(GetPackage(dataGroup, 0X1C000000, 0, 0, 0, 0), true, null, false, 2000);
                }
            }
            else
            {
                LogHelper.WriteLog(new MsgInfo { Caption = "YM>>智能设置其他组", Content = string.Format("其他组关：{0}>>>>{1}", 0X020000B7.ToString("X8"), string.Join("-", 0)), ErrLevel = ErrLevel.TEST3rd });

                SendPackage(GetPackage(new byte[] { 0x0 }, 0X020000B7, 0, 0, 0, 0), true, null, false, 2000);
            }
        }




        /// <summary>
        /// 数据组切屏
        /// </summary>
        /// <param name="dataGroup">当前数据组</param>
        public void DataGroupControl(int dataGroup)
        {
            // -1 does nothing and 0 closes the other data groups. Any other value builds the
            // identity map 0..15 and swaps entry 0 with the chosen group, so 3 gives 3, 1, 2, 0,
            // 4, … 15. The value must be 1–15 to index the 16-byte map.
            if (dataGroup == -1) return;
            if (dataGroup == 0)
            {
                OtherDataGroupSmartSrtting(false, null);
                return;
            }

            byte[] otherDataGroup = new byte[16];
            for (int i = 0; i < otherDataGroup.Length; i++)
            {
                otherDataGroup[i] = (byte)i;
            }
            otherDataGroup[0] = (byte)dataGroup;
            otherDataGroup[dataGroup] = 0;

            OtherDataGroupSmartSrtting(true, otherDataGroup);

        }

        /// <summary>
        /// 点分布数据组映射 0x1c
        /// </summary>
        /// <param name="dic"></param>
        public PackageResult SendGroupMapping(Dictionary<int, bool> dic, bool isPublicD = true, AbstractEquipment equip = null, bool isBroad = false, bool isClose = true)
        {
            // Refuses an empty map with NotParam. A public send with nothing selected, or a
            // targeted send with no device, returns DeviceError.
            if (dic == null || dic.Count == 0)
                return PackageResult.NotParam;

            if ((isPublicD && SelectedEquipmentManager.Instance.SelectedEquipmentList.Count == 0)
                || (!isPublicD && equip == null))
            {
                return PackageResult.DeviceError;
            }
            ThirdGenProtocolLib.PackageRequestV3 package = new ThirdGenProtocolLib.PackageRequestV3();
            package.ScanboardAddr = 0x1C000180U;
            // One byte per group index, 128 in all. Closing sends all zeros; otherwise each byte
            // is 0x80, with 0x05 added where the map says true. {2: true, 5: false} gives 0x85 at
            // index 2 and 0x80 everywhere else.
            byte[] scanData = new byte[128];

            for (int i = 0; i < scanData.Length; i++)
                scanData[i] = 0;

            if (!isClose)
            {
                for (int i = 0; i < scanData.Length; i++)
                {
                    scanData[i] |= 0x80;
                    if (dic.Keys.Contains(i) && dic[i])
                    {
                        scanData[i] |= 0x05;
                    }
                }
            }

            package.DataThree = scanData;
            // Sent directly through the accessor, never queued: to the first selected device when
            // public, or to equip otherwise.
            return SendScanBoardParameters.Instance.Accessor.SendData(package, isPublicD, isPublicD ? new List<AbstractEquipment>() { SelectedEquipmentManager.Instance.SelectedEquipmentList[0] } : new List<AbstractEquipment>() { equip });
        }

        #region 动图校正固化时间
        /// <summary>
        /// 动图固化时间
        /// </summary>
        /// <param name="card"></param>
        /// <param name="timeA">有的是4，有的是2，手册上是2</param>
        /// <param name="timeb">有的是256，有的是128，手册上是128</param>
        /// <param name="timeC">有的是1.5，有的是2.2，手册上是2.2</param>
        /// <returns></returns>
        public int GetDynamicSolidTime(ReceiverCard card, int timeA = 4, int timeb = 256, double timeC = 1.5)
        {
            // With defaults 4, 256 and 1.5, a 256×256 card gives 262144 / 65535 = 4, then 4 × 380
            // = 1520, plus 1024 × 1.5 = 1536, so 3056 ms. Results below 1000 are raised to 1000.
            int res = (int)(((card.VarData.Width * card.VarData.Height * timeA) / 65535) * 380 + ((card.VarData.Width * card.VarData.Height * timeA) / timeb) * timeC);
            if (res < 1000)
            {
                res = 1000;
            }

            if (res > 100000)
            {
                res = 10000;
            }
            return res;
        }

        #endregion
    }
}
