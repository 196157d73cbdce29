/*
 * Builds the AllScanBoardObjectSendParam payload that describes one receiver card: the parameter
 * block at high address 512, chip RAM tables, gamma tables, register groups, decode registers,
 * topology records, point tables and refresh-rate data. GetAllScanDBSendData is the full path. It
 * first updates the card's cabinet construction data (pixel size, data group counts, run-line
 * table) and then derives every other section from that updated state, so the order of its steps
 * matters. GetAllScanDBSendDataMutiMode and GetAllScanDBSendDatas fill smaller subsets of the same
 * object from the same helpers. Most byte sections are laid out per driver chip type of the first
 * module, store 16-bit values low byte first, and get chip-specific data from ChipManager script
 * calls by function name.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ChipManager;
using Nova.DMLayer.Object.CabinetConstruction;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using Nova.DMLayer.Object.ScanBoard;
using Nova.SILayer.HardwareWrapper.HWConfigAccessor;
using Nova.SILayer.InternalObject;
using Nova.Message.Common;
using Nova.DMLayer.Common;
using Nova.DMLayer.Common.ScanBoard;
using Nova.DMLayer.Common.ScanBoard.Parameters;
using Newtonsoft.Json;
using Nova.DMLayer.Object.Cabinet;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ModuleFlash;
using ScanBoardAccessor.CommonMode;
using Common.ImageQuality.CommonData;
using Common.Log;
using Nova.SampleFrameWork.Common;
using Commom.Helper;
using Helper = Nova.SILayer.HardwareWrapper.HWConfigAccessor.Helper;
using Common.Params;
using Common.Model;


namespace ScanBoardAccessor.Opration
{
    /// <summary>
    /// Declares no fields: every method reads from and writes to the ReceiverCard passed in.
    /// Several builders change that card (cabinet size, data group counts, MaxGamma, ScanABCDCode),
    /// so calling them in another order can change what later sections contain.
    /// </summary>
    public class ScanBoardOperate : Nova.SampleFrameWork.Common.AbstractService<ScanBoardOperate>
    {
        /// <summary>
        /// 获取ScanboardObject对象
        /// </summary>
        /// <param name="scanboard">接收卡对象</param>
        /// <param name="isNcp">是否是非法电流保护</param>
        /// <param name="isSmartMode">是否是顺接模式</param>
        /// <param name="isParamFreeze">是否参数冻结；true为冻结，false为不冻结</param>
        /// <returns></returns>
        public AllScanBoardObjectSendParam GetAllScanDBSendData(Nova.DMLayer.Object.ScanBoard.ReceiverCard scanboard, bool isNcp = false, bool isSmartMode = false, bool isParamFreeze = false, bool isSend = true)
        {
            // Fills every section of the send object. Module 0 of the cabinet must exist, because
            // the scan code, point table, chip properties, RAM and gamma lookups all read
            // ModuleInfos[0]. The card itself is changed along the way, so the result reflects the
            // card after those updates.
            AllScanBoardObjectSendParam sendData = new AllScanBoardObjectSendParam();
            sendData.SmartSetMode = (byte)0;  //是否顺接 0：否 1：顺接1.8 2：顺接1.5
            // In regular (non-smart) mode the cabinet structure is refreshed first. Width and
            // Height are then overwritten with the pixel counts from PropertySet, so every later
            // step in this method sees the pixel size.
            if (!isSmartMode)   //常规模式
            {
                scanboard.UpdateRecivedCardParamByCabinetStruct(false);
                scanboard.ConstData.CabinetConstructionInfo.Width = scanboard.ConstData.CabinetConstructionInfo.PropertySet.WidthPixel;
                scanboard.ConstData.CabinetConstructionInfo.Height = scanboard.ConstData.CabinetConstructionInfo.PropertySet.HeightPixel;
                // With isSend false no run-line table is calculated. Instead the real and physical
                // data group counts are derived from the module list and stored on the cabinet for
                // later sections to read.
                if (!isSend)            //多机单屏
                {
                    sendData.ScanBoardObjectPointTable = new byte[0];  //增加切割，将PointTable变为空，防止异常
                    scanboard.ConstData.CabinetConstructionInfo.IsLargePayLoad = true; //增加异形屏切割报警，不显示，需要切换到正常显示并设置才可显示
                    var moduleList = scanboard.ConstData.CabinetConstructionInfo.ModuleInfos.ToList();
                    var realDataGroupCount = RunLineDataCalculateOperate.Instance.GetRealDataGroupCount(moduleList);
                    var physicalDataGroupCount = RunLineDataCalculateOperate.Instance.GetPhysicalDataGroupCount(moduleList);
                    scanboard.ConstData.CabinetConstructionInfo.PhysicalDataGroupCount = physicalDataGroupCount;
                    scanboard.ConstData.CabinetConstructionInfo.RealDataGroupCount = realDataGroupCount;
                }
                else
                {
                    // When sending, the run-line table is computed from the cabinet info as it was
                    // updated just above.
                    sendData.ScanBoardObjectPointTable = RunLineDataCalculateOperate.Instance.CalculateRunLines(scanboard.ConstData.CabinetConstructionInfo);  //扫描ID计算
                }
                scanboard.Scanboard02Info.IsIrRegular = true;  //是否非扫线
                //多屏多任务
                scanboard.VarData.PhysicalDataGroupCount = (UInt16)scanboard.ConstData.CabinetConstructionInfo.LogicalDataGroupCount;
                scanboard.VarData.LogicalDataGroupCount = (UInt16)scanboard.ConstData.CabinetConstructionInfo.LogicalDataGroupCount;
                sendData.TestMode = ScanBoardTestModeParameter.NonScanline;
                sendData.SmartSetMode = (Byte)0;  //是否顺接 0：否 1：顺接1.8 2：顺接1.5
            }
            else
                scanboard.Scanboard02Info.IsIrRegular = false;  //是否非扫线         

            // Runs before any section below is built, so the group data, scan code, point table
            // and register groups all see the synchronised cabinet and module data.
            scanboard.ConstData.CabinetConstructionInfo.SynModuleInfoToCabinetInfo();
            //G地址1
            sendData.GroupDataList = GetGroupDataList(scanboard, isNcp, isSmartMode, isParamFreeze); //ScanBoard参数（少） 

            //显示信息
            sendData.ScaleInfo = 0;  //没用这个分支
            //缓存信息
            sendData.RamTable = GetRamTable(scanboard);  //芯片参数

            // The scan code and the flash point table both come from module 0 only; other modules
            // of the cabinet are not consulted here.
            sendData.ScanABCDCode = GetModuleScanABCDCode(scanboard.ConstData.CabinetConstructionInfo.ModuleInfos[0]);
            sendData.AutobyteV2_1 = scanboard.Scanboard02Info.SendDataDisplay;

            // The point table is copied into a new array owned by the send object. A null or empty
            // table leaves FlashPointTable unset here.
            var pointTable = GetModulePointTable(scanboard.ConstData.CabinetConstructionInfo.ModuleInfos[0]);
            if (pointTable != null && pointTable.Length != 0)
            {
                sendData.FlashPointTable = new byte[pointTable.Length];
                System.Array.Copy(pointTable, sendData.FlashPointTable, pointTable.Length);
            }
            // IsOEData is true only when the selected chip model returned a non-empty OE table.
            // NewOEData is assigned even when the table is null or empty.
            var oeDataTable = GetOETable(scanboard);
            sendData.IsOEData = oeDataTable != null ? oeDataTable.Length != 0 : false;
            sendData.NewOEData = oeDataTable;

            //校正参数
            if (!scanboard.Is3thApp)
            {
                // Gamma and GammaExtend are the low and high 16 bits of the same table. Each comes
                // from its own GetGammaTable call, and both are skipped when Is3thApp is set.
                sendData.Gamma = GetGammaTable(scanboard, false);  //Gamma
                sendData.GammaExtend = GetGammaTable(scanboard, true); //GammaExtend
            }
            // Topology is a 16-byte header plus, when the markers are valid, one 16-byte record
            // per flash. A failure inside yields a one-byte array instead of an exception.
            sendData.LightPlankFlashData = GetLightPlankFlashData(scanboard);  //Topop信息
            sendData.RealPhysicalGroupNum = (Byte)scanboard.VarData.PhysicalDataGroupCount;
            sendData.PhysicalGoups = CabinetHelper.GetIrCabinetGroupDataOutputOnfo(scanboard.ConstData.CabinetConstructionInfo);
            // Chip properties are looked up by module 0's driver chip type. SupportCbb and
            // SupportP615 are the same flags GetRamTable uses to choose the CBB RAM layout.
            var chipBaseProp = ChipManager.Instance.GetChipBaseProp((ModuleChipType)scanboard.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType);
            sendData.SupportCbb = chipBaseProp.SupportCbb;
            sendData.supportP615 = chipBaseProp.SupportP615;
            //芯片参数,芯片各自定义16字节数据
            sendData.RegGoups = GetRegGoups(scanboard);
            //低灰微调参数,芯片各自定义16字节数据
            sendData.DecodeChipParam = GetDecodeParamList(scanboard, isSmartMode);
            // The adaptive refresh rate and irregular cabinet table are only produced outside
            // smart mode. The newer irregular table format is chosen when not sending or when the
            // global IsIrRegularCabinet flag is on; otherwise the older format is used.
            if (!isSmartMode)
            {
                sendData.AutoRefreshRate = GetAutoAdjustRefreshRateData(scanboard);  //自适应
                if (!isSend || ConstValue.Instance.IsIrRegularCabinet)
                {
                    sendData.IrCabinetData = CabinetConvertHelper.GetNewIrRegularCabinetData(scanboard.ConstData.CabinetConstructionInfo); //异形表新表
                }
                else
                {
                    sendData.IrCabinetData = CabinetConvertHelper.GetIrRegularCabinetData(scanboard.ConstData.CabinetConstructionInfo); //异形表
                }
            }

            return sendData;
        }

        /// <summary>
        /// 场频自适应参数发送
        /// </summary>
        /// <param name="scanboard"></param>
        /// <returns></returns>
        public AllScanBoardObjectSendParam GetAllScanDBSendDatas(Nova.DMLayer.Object.ScanBoard.ReceiverCard scanboard)
        {
            // Only SmartSetMode and the chip RAM table are filled; every other section of the send
            // object is left unset.
            AllScanBoardObjectSendParam sendData = new AllScanBoardObjectSendParam();
            sendData.SmartSetMode = (byte)0;  //是否顺接 0：否 1：顺接1.8 2：顺接1.5
            //芯片参数
            sendData.RamTable = GetRamTable(scanboard);
            return sendData;
        }

        /// <summary>
        /// 获取ScanboardObject对象,bmp返回的Gamma
        /// </summary>
        /// <param name="scanboard">接收卡对象</param>
        /// <returns></returns>
        public byte[] GetGamma(Nova.DMLayer.Object.ScanBoard.ReceiverCard scanboard)
        {
            // Returns only the low 16 bits of each gamma entry, the non-extended table. It is
            // computed the same way as in the full send path.
            return GetGammaTable(scanboard, false);
        }

        /// <summary>
        /// 获取ScanboardObject对象
        /// </summary>
        /// <param name="scanboard">接收卡对象</param>
        /// <returns></returns>
        public AllScanBoardObjectSendParam GetAllScanDBSendDataMutiMode(Nova.DMLayer.Object.ScanBoard.ReceiverCard scanboard, bool isParamFreeze = false)
        {
            // Unlike GetAllScanDBSendData, this does not refresh the cabinet structure or
            // synchronise module info first. It always passes isNcp false, so bytes 1 and 486 of
            // the parameter block are cleared. It always builds gamma, and omits the OE table,
            // scan code, topology and irregular cabinet data.
            AllScanBoardObjectSendParam sendData = new AllScanBoardObjectSendParam();
            scanboard.Scanboard02Info.IsIrRegular = true;  //是否非扫线
            //多屏多任务
            scanboard.VarData.PhysicalDataGroupCount = (UInt16)scanboard.ConstData.CabinetConstructionInfo.LogicalDataGroupCount;
            scanboard.VarData.LogicalDataGroupCount = (UInt16)scanboard.ConstData.CabinetConstructionInfo.LogicalDataGroupCount;
            sendData.TestMode = ScanBoardTestModeParameter.NonScanline;
            sendData.SmartSetMode = (Byte)0;  //是否顺接 0：否 1：顺接1.8 2：顺接1.5
            //G地址1
            sendData.GroupDataList = GetGroupDataList(scanboard, false, false, isParamFreeze); //ScanBoard参数（少）
            //显示信息
            sendData.ScaleInfo = 0;  //没用这个分支
            // Each point table entry is cast to a byte, keeping only its low 8 bits. Module 0 must
            // have a non-null PointTableData.
            sendData.FlashPointTable = new byte[scanboard.ConstData.CabinetConstructionInfo.ModuleInfos[0].PointTableData.Length];
            for (int i = 0; i < scanboard.ConstData.CabinetConstructionInfo.ModuleInfos[0].PointTableData.Length; i++)
            {
                sendData.FlashPointTable[i] = (Byte)scanboard.ConstData.CabinetConstructionInfo.ModuleInfos[0].PointTableData[i];
            }
            //校正参数
            sendData.Gamma = GetGammaTable(scanboard, false);  //Gamma          
            sendData.GammaExtend = GetGammaTable(scanboard, true); //GammaExtend          
            sendData.RealPhysicalGroupNum = (Byte)scanboard.VarData.PhysicalDataGroupCount;
            sendData.PhysicalGoups = CabinetHelper.GetIrCabinetGroupDataOutputOnfo(scanboard.ConstData.CabinetConstructionInfo);
            //芯片参数,芯片各自定义16字节数据
            sendData.RegGoups = GetRegGoups(scanboard);
            //低灰微调参数
            sendData.DecodeChipParam = GetDecodeParamList(scanboard, false);
            sendData.AutoRefreshRate = GetAutoAdjustRefreshRateData(scanboard);
            return sendData;
        }


        /// <summary>
        /// 根据数据使接受卡对象获得ScanDB数据包List
        /// </summary>
        /// <param name="sendData">发送对象信息</param>
        public void ScanDBSendPackageList(AllScanBoardObjectSendParam sendData, bool isSmartMode = false, bool isMutiMode = false)
        {
            // The access parameters are fixed: record without sending, with grouped parameters.
            // IsSmartMode is false in this object, while the caller's isSmartMode and isMutiMode
            // are passed to the package builder as separate arguments.
            ScanBoardObjectAccessParams accessParams = new ScanBoardObjectAccessParams()
            {
                IsRecordNoSend = true,
                IsGroupParams = true,
                IsSmartMode = false,
                IsSmartNoSend = true,
                IsInCalibration = false
            };
            // The position is fixed to sender 1, port 1, receiver 1 rather than taken from the
            // card data.
            ScanBoardPosition scanboardPosition = new ScanBoardPosition()
            {
                PortIndex = 1,
                ScanBdIndex = 1,
                SenderIndex = 1
            };
            var packageList = new List<PackageBase>();
            // Packages are built by the third-generation accessor from a send object prepared by
            // one of the builders above.
            var modeList = ScanBoardAccessor.CommonMode.ThirdGenerationScanBoardAccessorNew.Instance.MakeAllScanDBSendPackageList(accessParams, sendData,
                scanboardPosition, isSmartMode, isMutiMode);
            if (modeList != null && modeList.Count > 0)
            {
                packageList.AddRange(modeList);
            }

        }

        public List<GroupData> GetGroupDataList(Nova.DMLayer.Object.ScanBoard.ReceiverCard scanboard, bool isNcp = false, bool isSmartMode = false, bool isParamFreeze = false)
        {
            // Starts from the card's base parameter block, which the writes below index up to byte
            // 486 at least. Byte 130 is set to 2 first; then Helper.ToArray adjusts the display
            // length fields of the same array in place by ref.
            var gcmList = ReceiverCardOperate.Instance.Scanboard02Data(scanboard, isSmartMode);  //ScanBoard参数（少）
            gcmList[130] = 2;
            Helper.ToArray(scanboard, ref gcmList);  //更改显示长度

            // Without NCP protection, bytes 1 and 486 are cleared. With isNcp true they keep the
            // values from Scanboard02Data.
            if (!isNcp)
            {
                gcmList[1] = 0;    //不关闭重画电流保护
                gcmList[486] = 0;   //关闭重画电流保护
            }

            // The chip override runs after the NCP step, so a model implementing IReplace02Address
            // can still rewrite bytes 1 and 486. ChipList[0] is the default; a
            // SelectChipModelIndex in 0..Count-1 picks another model. For example, index 2 with
            // three models selects the third, while -1 or 3 falls back to ChipList[0]. A model not
            // implementing the interface leaves the block as is.
            if(scanboard.ChipList?.Count > 0)
            {
                IReplace02Address chip = scanboard.ChipList[0] as IReplace02Address;
                if(scanboard.SelectChipModelIndex >= 0 && scanboard.SelectChipModelIndex <= scanboard.ChipList.Count - 1)
                {   //当前选择芯片模型不为default模型，则仍使用选择模型，default模型默认是与ChipList[0]类型一致的
                    chip = scanboard.ChipList[scanboard.SelectChipModelIndex] as IReplace02Address;
                }
                chip?.IReplace02Address(ref gcmList, isSmartMode);
            }

            // Parameter freeze is applied last, so byte 257 = 32 overrides anything the chip model
            // wrote there. It is skipped for blocks shorter than 512 bytes.
            if (isParamFreeze && gcmList != null && gcmList.Length >= 512)
                gcmList[257] = 32;
            // The whole block is returned as a single group at high address 512, low address 0.
            // This matches the 0x0200 high address used by the decode register commands.
            var datagroup = new GroupData() { AddrHigh = (ushort)512, AddrLow = (ushort)0, Data = gcmList };
            return new List<GroupData>() { datagroup };
        }

        /// <summary>
        /// 获取芯片参数数据
        /// </summary>
        /// <param name="scanboard"></param>
        /// <returns></returns>
        private Dictionary<int, byte[]> GetRamTable(Nova.DMLayer.Object.ScanBoard.ReceiverCard scanboard)
        {
            // The CBB layout is used when the chip supports CBB and the CBB feature is enabled, or
            // supports P615 and the P615 feature is enabled. A null chip property falls through to
            // the script-based table below.
            var chipProp = ChipManager.Instance.GetChipBaseProp((ModuleChipType)scanboard.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType);
            if (chipProp != null && ((chipProp.SupportCbb && ConstFunctionList.Instance.IsSupportScanCbb) || (chipProp.SupportP615 && ConstFunctionList.Instance.IsSupportScanP615)))
                return GetCbbRamTable(scanboard);

            Dictionary<int, byte[]> ramTable = new Dictionary<int, byte[]>();
            int chipType = scanboard.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
            // Each of the eight RAM images is requested from the chip script by function name. The
            // list order below, not the function name, decides the dictionary key, so reordering
            // the list changes which RAM slot each image goes to.
            var dclkPowerObj = ChipManager.Instance.CallToJs((ModuleChipType)chipType, "getDclkRam");
            var latchPowerObj = ChipManager.Instance.CallToJs((ModuleChipType)chipType, "getLatchRAM");
            var gclkPowerObj = ChipManager.Instance.CallToJs((ModuleChipType)chipType, "getGclkRAM");
            var patternADCDPowerObj = ChipManager.Instance.CallToJs((ModuleChipType)chipType, "getPABCDRAM");
            var d0e100PowerObj = ChipManager.Instance.CallToJs((ModuleChipType)chipType, "get0E000100RAM");
            var d0e300PowerObj = ChipManager.Instance.CallToJs((ModuleChipType)chipType, "get0E000300RAM");
            var d1a200PowerObj = ChipManager.Instance.CallToJs((ModuleChipType)chipType, "get1A000200RAM");
            var d0e200PowerObj = ChipManager.Instance.CallToJs((ModuleChipType)chipType, "get0e000200RAM");

            // Null results become empty strings, so the loop below can call ToString on every
            // entry and drop the missing ones uniformly.
            if (dclkPowerObj == null) dclkPowerObj = String.Empty;
            if (latchPowerObj == null) latchPowerObj = String.Empty;
            if (gclkPowerObj == null) gclkPowerObj = String.Empty;
            if (patternADCDPowerObj == null) patternADCDPowerObj = String.Empty;
            if (d0e100PowerObj == null) d0e100PowerObj = String.Empty;
            if (d0e300PowerObj == null) d0e300PowerObj = String.Empty;
            if (d1a200PowerObj == null) d1a200PowerObj = String.Empty;
            if (d0e200PowerObj == null) d0e200PowerObj = String.Empty;

            List<object> addCfg = new List<object>()
            {
                dclkPowerObj,
                latchPowerObj,
                gclkPowerObj,
                patternADCDPowerObj,
                d0e100PowerObj,
                d0e300PowerObj,
                d1a200PowerObj,
                d0e200PowerObj
            };

            // Only non-empty results are added, so keys can have gaps. For example, if only the
            // latch and gclk functions return data, the table holds just keys 1 and 2. Each string
            // is converted through GetBytesFromStringLen100.
            for (int i = 0; i < addCfg.Count; ++i)
            {
                if (!addCfg[i].ToString().Equals(String.Empty))
                    ramTable.Add(i, Nova.SILayer.HardwareWrapper.HWConfigAccessor.Helper.GetBytesFromStringLen100(addCfg[i].ToString()));
            }
            return ramTable;
        }

        /// <summary>
        /// CBB芯片参数
        /// </summary>
        /// <param name="scanboard"></param>
        /// <returns></returns>
        public static Dictionary<int, byte[]> GetCbbRamTable(Nova.DMLayer.Object.ScanBoard.ReceiverCard scanboard)
        {
            // Builds a fixed 26-entry table keyed 0..25. Keys 0 and 1 are a 32-byte header and 480
            // zero bytes. Then come four blocks of six entries: display (2..7), power-on (8..13),
            // point detect (14..19) and bad point (20..25). Each block holds a 128-byte latch RAM,
            // a decode image, RAM A, RAM B (each requested with length 1024), 1024 bytes of
            // register groups, and 1024 bytes of send data.
            var chipProp = ChipManager.Instance.GetChipBaseProp((ModuleChipType)scanboard.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType);

            Dictionary<int, byte[]> ramTable = new Dictionary<int, byte[]>();
            int chipType = scanboard.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;

            // All twelve RAM images are fetched by script function name; the RAM A and RAM B ones
            // may be replaced in double RAM mode below.
            var powerOnA = ChipManager.Instance.CallToJs((ModuleChipType)chipType, "RamAPowerOn");
            var displayA = ChipManager.Instance.CallToJs((ModuleChipType)chipType, "RamADisplay");
            var badpointA = ChipManager.Instance.CallToJs((ModuleChipType)chipType, "RamABadPoint");
            var powerOnADetecA = ChipManager.Instance.CallToJs((ModuleChipType)chipType, "RamAPonitDetect");

            var powerOnB = ChipManager.Instance.CallToJs((ModuleChipType)chipType, "RamBPowerOn");
            var displayB = ChipManager.Instance.CallToJs((ModuleChipType)chipType, "RamBDisplay");
            var badpointB = ChipManager.Instance.CallToJs((ModuleChipType)chipType, "RamBBadPoint");
            var powerOnADetecB = ChipManager.Instance.CallToJs((ModuleChipType)chipType, "RamBPonitDetect");

            var latramPowerOn = ChipManager.Instance.CallToJs((ModuleChipType)chipType, "LatRamPowerOn");
            var latramDisplay = ChipManager.Instance.CallToJs((ModuleChipType)chipType, "LatRamDisplay");
            var latramBadPoint = ChipManager.Instance.CallToJs((ModuleChipType)chipType, "LatRamBadPoint");
            var latramPointDetect = ChipManager.Instance.CallToJs((ModuleChipType)chipType, "LatRamPointDetect");

            // Double RAM mode needs both chip support and DriverDclkMode 3. It swaps only the RAM
            // A and RAM B images for their Double variants; the latch RAM functions stay the same.
            if (chipProp.SupportDoubleRam && scanboard.Scanboard02Info.DriverDclkMode == 3)     //进入双ram模式
            {
                powerOnA = ChipManager.Instance.CallToJs((ModuleChipType)chipType, "RamAPowerOnDouble");
                displayA = ChipManager.Instance.CallToJs((ModuleChipType)chipType, "RamADisplayDouble");
                badpointA = ChipManager.Instance.CallToJs((ModuleChipType)chipType, "RamABadPointDouble");
                powerOnADetecA = ChipManager.Instance.CallToJs((ModuleChipType)chipType, "RamAPonitDetectDouble");

                powerOnB = ChipManager.Instance.CallToJs((ModuleChipType)chipType, "RamBPowerOnDouble");
                displayB = ChipManager.Instance.CallToJs((ModuleChipType)chipType, "RamBDisplayDouble");
                badpointB = ChipManager.Instance.CallToJs((ModuleChipType)chipType, "RamBBadPointDouble");
                powerOnADetecB = ChipManager.Instance.CallToJs((ModuleChipType)chipType, "RamBPonitDetectDouble");
            }

            // When all four stored latch RAM arrays are all zero, they count as unset and the
            // script values padded to 128 bytes are used. If any one holds a non-zero byte, all
            // four stored arrays are used instead, each copied into 128 bytes, so none may be
            // longer than 128.
            byte[] latPowerOn = null, latDisplay = null, latBadPoint = null, latPointDetect = null;
            //如果拓扑信息、显示都是初始值，则说明不需要拼顺拓扑信息和显示
            if (scanboard.ConstData.LatRamPowerOn.All(x => x == 0)
                && scanboard.ConstData.LatRamDisplay.All(x => x == 0)
                && scanboard.ConstData.LatRamBadPoint.All(x => x == 0)
                && scanboard.ConstData.LatRamPointDetect.All(x => x == 0))
            {
                latPowerOn = CheckChipRegValueLen(latramPowerOn, 128);
                latDisplay = CheckChipRegValueLen(latramDisplay, 128);
                latBadPoint = CheckChipRegValueLen(latramBadPoint, 128);
                latPointDetect = CheckChipRegValueLen(latramPointDetect, 128);
            }
            else
            {
                latPowerOn = CheckChipRegValueLen(scanboard.ConstData.LatRamPowerOn);
                latDisplay = CheckChipRegValueLen(scanboard.ConstData.LatRamDisplay);
                latBadPoint = CheckChipRegValueLen(scanboard.ConstData.LatRamBadPoint);
                latPointDetect = CheckChipRegValueLen(scanboard.ConstData.LatRamPointDetect);
            }

            // By position, ChipRegisterLatPower fills the power-on slot (key 12) and
            // ChipRegisterGroups fills the display slot (key 6), whatever the variable names
            // suggest. Each becomes 1024 bytes of 8-byte groups.
            var chipRegGroups = ChipRegValuesToBytes(scanboard.ConstData.ChipRegisterLatPower);
            var chipRegGroupsPowerOn = ChipRegValuesToBytes(scanboard.ConstData.ChipRegisterGroups);
            var chipRegGroupsBadPoint = ChipRegValuesToBytes(scanboard.ConstData.ChipRegisterBadPoint);
            var chipRegGroupsPointDetect = ChipRegValuesToBytes(scanboard.ConstData.ChipRegisterPointDetect);

            // Power-on send data falls back to the display send data when SendDataPowerOn is null.
            // In both cases ChipExtendLength leaves its first 8 bytes zero.
            byte[] sendDataPowerOn;
            if (scanboard.Scanboard02Info.SendDataPowerOn != null)  //5024AH需要开机数据，使用GCM.Buffer字段下发
            {
                sendDataPowerOn = ChipExtendLength(scanboard.Scanboard02Info.SendDataPowerOn);
            }
            else
            {
                sendDataPowerOn = ChipExtendLength(scanboard.Scanboard02Info.SendDataDisplay);
            }
            var sendDataDisplay = ChipExtendLength(scanboard.Scanboard02Info.SendDataDisplay);
            var sendDataBadPoint = ChipExtendLength(scanboard.Scanboard02Info.SendDataBadPoint);
            var sendDataPointDetect = ChipExtendLength(scanboard.Scanboard02Info.SendDataPointDtect);

            // The header for key 0 and the 480-byte zero block for key 1 are fixed and do not
            // depend on the chip or the card.
            byte[] dclkRam = new byte[32]
            {
                0x55, 0xaa, 0x80, 0x00, 0x00, 0x01, 0x00, 0x04, 0x00, 0x04, 0x00, 0x04, 0x00, 0x04, 0x00, 0x00,
                0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
            }
            ;
            byte[] dclkDisplay = new byte[480];

            ramTable.Add(0, dclkRam);
            ramTable.Add(1, dclkDisplay);
            ramTable.Add(2, latDisplay);
            // Keys 3, 9, 15 and 21 are all built with the same arguments, a null string and length
            // 1024.
            ramTable.Add(3, FourthGenerationScanBoardAccessor.GetBytesFromStringDecodeCbb(null, 1024));
            ramTable.Add(4, FourthGenerationScanBoardAccessor.GetBytesFromStringLenCbb(displayA, 1024));
            ramTable.Add(5, FourthGenerationScanBoardAccessor.GetBytesFromStringLenCbb(displayB, 1024));
            ramTable.Add(6, chipRegGroupsPowerOn);
            ramTable.Add(7, sendDataDisplay);
            ramTable.Add(8, latPowerOn);
            ramTable.Add(9, FourthGenerationScanBoardAccessor.GetBytesFromStringDecodeCbb(null, 1024));
            ramTable.Add(10, FourthGenerationScanBoardAccessor.GetBytesFromStringLenCbb(powerOnA, 1024));
            ramTable.Add(11, FourthGenerationScanBoardAccessor.GetBytesFromStringLenCbb(powerOnB, 1024));
            ramTable.Add(12, chipRegGroups);
            ramTable.Add(13, sendDataPowerOn);
            ramTable.Add(14, latPointDetect);
            ramTable.Add(15, FourthGenerationScanBoardAccessor.GetBytesFromStringDecodeCbb(null, 1024));
            ramTable.Add(16, FourthGenerationScanBoardAccessor.GetBytesFromStringLenCbb(powerOnADetecA, 1024));
            ramTable.Add(17, FourthGenerationScanBoardAccessor.GetBytesFromStringLenCbb(powerOnADetecB, 1024));
            ramTable.Add(18, chipRegGroupsPointDetect);
            ramTable.Add(19, sendDataPointDetect);
            ramTable.Add(20, latBadPoint);
            ramTable.Add(21, FourthGenerationScanBoardAccessor.GetBytesFromStringDecodeCbb(null, 1024));
            ramTable.Add(22, FourthGenerationScanBoardAccessor.GetBytesFromStringLenCbb(badpointA, 1024));
            ramTable.Add(23, FourthGenerationScanBoardAccessor.GetBytesFromStringLenCbb(badpointB, 1024));
            ramTable.Add(24, chipRegGroupsBadPoint);
            ramTable.Add(25, sendDataBadPoint);

            return ramTable;
        }

        /// <summary>
        /// Parses a hex string two characters per byte into a zero-filled array of len bytes;
        /// "0A1B" with len 128 gives 0x0A, 0x1B and 126 zeros. A null input yields all zeros and an
        /// odd final character is ignored. A string longer than 2*len characters makes Array.Copy
        /// throw.
        /// </summary>
        private static byte[] CheckChipRegValueLen(object hexString, int len)
        {
            if (hexString == null)
                return new byte[len];
            string str = hexString.ToString();
            byte[] temp = new byte[len];
            byte[] bytes = new byte[(str.Length) / 2];
            for (int i = 0; i < bytes.Length; ++i)
            {
                bytes[i] = (byte)System.Convert.ToInt32(str.Substring(i * 2, 2), 16);
            }
            System.Array.Copy(bytes, temp, bytes.Length);
            return temp;
        }

        /// <summary>
        /// Copies a stored latch RAM array into a zero-filled 128-byte buffer. A null array or one
        /// longer than 128 bytes makes Array.Copy throw.
        /// </summary>
        private static byte[] CheckChipRegValueLen(byte[] regVals)
        {
            byte[] dest = new byte[128];
            System.Array.Copy(regVals, dest, regVals.Length);
            return dest;
        }

        /// <summary>
        ///芯片参数长度拓展
        /// </summary>
        /// <returns></returns>
        public static byte[] ChipExtendLength(byte[] regLength)
        {
            // Returns a 1024-byte buffer with the input at the same positions, except bytes 0..7,
            // which are always left zero. For a 20-byte input, indexes 8..19 are copied and the
            // rest stays zero. The input must not exceed 1024 bytes.
            if (regLength == null || regLength.Length == 0)
                return new byte[1024];

            byte[] result = new byte[1024];
            for (int i = 8; i < regLength.Length; i++)
            {
                result[i] = regLength[i];
            }
            return result;
        }

        /// <summary>
        /// 芯片组参数转化为字节
        /// </summary>
        /// <param name="chipRegGroupList"></param>
        /// <returns></returns>
        public static byte[] ChipRegValuesToBytes(RegValueGroup[] chipRegGroupList)
        {
            // Each group takes 8 bytes at offset 8*i: Red, Green, Blue and VRed as 16-bit
            // little-endian values, so Red 0x1234 gives 0x34, 0x12. Null groups leave their slot
            // zero, but later groups stay at their own index. The 1024-byte buffer holds at most
            // 128 groups.
            if (chipRegGroupList == null || chipRegGroupList.Length == 0)
                return new byte[1024];
            byte[] regGroupBytes = new byte[1024];
            for (int i = 0; i < chipRegGroupList.Length; i++)
            {
                if (chipRegGroupList[i] == null) continue;
                regGroupBytes[8 * i + 0] = (byte)(chipRegGroupList[i].Red & 0x00FF);
                regGroupBytes[8 * i + 1] = (byte)((chipRegGroupList[i].Red >> 8) & 0x00FF);

                regGroupBytes[8 * i + 2] = (byte)(chipRegGroupList[i].Green & 0x00FF);
                regGroupBytes[8 * i + 3] = (byte)((chipRegGroupList[i].Green >> 8) & 0x00FF);

                regGroupBytes[8 * i + 4] = (byte)(chipRegGroupList[i].Blue & 0x00FF);
                regGroupBytes[8 * i + 5] = (byte)((chipRegGroupList[i].Blue >> 8) & 0x00FF);

                regGroupBytes[8 * i + 6] = (byte)(chipRegGroupList[i].VRed & 0x00FF);
                regGroupBytes[8 * i + 7] = (byte)((chipRegGroupList[i].VRed >> 8) & 0x00FF);
            }
            return regGroupBytes;
        }


        /// <summary>
        /// OE调样
        /// </summary>
        /// <param name="scanboard"></param>
        /// <returns></returns>
        private byte[] GetOETable(Nova.DMLayer.Object.ScanBoard.ReceiverCard scanboard)
        {
            // The selected chip model is asked for OE data, as everywhere else.
            if (!(scanboard.ChipList != null && scanboard.ChipList.Count > scanboard.SelectChipModelIndex && scanboard.ChipList[scanboard.SelectChipModelIndex] is IGetOEData))
                return null;

            // GetOEData is called with false and its result is returned as is. A null or empty
            // result is treated by GetAllScanDBSendData as no OE data.
            var chipOp = scanboard.ChipList[scanboard.SelectChipModelIndex] as IGetOEData;
            if (chipOp != null)
            {
                var oeData = chipOp.GetOEData(false);
                return oeData;
            }
            return null;
        }

        /// <summary>
        /// Gamma
        /// </summary>
        /// <param name="isGetGammaExtend">true：GammaExtend false：Gamma</param>
        /// <returns></returns>
        private byte[] GetGammaTable(Nova.DMLayer.Object.ScanBoard.ReceiverCard scanboard, bool isGetGammaExtend)
        {
            // A custom gamma table, when present and non-empty, is converted directly and none of
            // the calculation below runs. A custom flag with a missing or empty table falls
            // through to the calculated table.
            if (scanboard.VarData.DisplayParam.Gamma.IsCustomGamma)
            {
                if (scanboard.VarData.DisplayParam.Gamma.RGammaInfo != null)
                {
                    if (scanboard.VarData.DisplayParam.Gamma.RGammaInfo.GammaTable != null)
                    {
                        if (scanboard.VarData.DisplayParam.Gamma.RGammaInfo.GammaTable.Length != 0)
                            return ToByte(scanboard.VarData.DisplayParam.Gamma.RGammaInfo.GammaTable, isGetGammaExtend);
                    }
                }
            }

            // The calculated path passes the gamma value, refresh and subfield counts, gray depth,
            // luminance ratio and register groups to the chip script. Bit 0, CellScale 16 and
            // LowGraySet 1/16 are fixed values.
            GammaParameter gammaPara = new GammaParameter();
            gammaPara.Gamma = scanboard.VarData.DisplayParam.Gamma.RGammaInfo.Value;
            gammaPara.RefNumPerVs = scanboard.ConstData.CapabilityParam.RefNumPerVs;
            gammaPara.SubFields = scanboard.ConstData.CapabilityParam.SubFields;
            gammaPara.Bit = 0; /// SourceBitDepth.FiveBitDepth,同一设置为5Bit，与MCU保持一致
            gammaPara.IsXBit = false;
            gammaPara.GrayScale = (int)scanboard.ConstData.CapabilityParam.GrayDepth;
            gammaPara.CellScale = 16;
            gammaPara.LowGraySet = 1.0 / 16.0;
            gammaPara.lumRatio = scanboard.VarData.DisplayParam.GammaLumRatio;
            if (scanboard.ConstData.ChipRegisterGroups != null)
                gammaPara.ChipRegisterGroups = scanboard.ConstData.ChipRegisterGroups; ;
            // IsXBit is always false here, so any MaxGamma above 65535 is clamped. The clamp is
            // written back to the card's CapabilityParam, not only to this parameter object.
            if (gammaPara.IsXBit != true && scanboard.ConstData.CapabilityParam.MaxGamma > 65535)
            {
                scanboard.ConstData.CapabilityParam.MaxGamma = 65535;
            }
            // LowEffect is true when the chip's XBitHighValidEn is zero or less. Without X-bit
            // data for the chip, it keeps its default.
            ChipXBitData xBitData = ChipManager.Instance.GetChipXBitData((ModuleChipType)scanboard.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType);
            if (xBitData != null)
            {
                gammaPara.LowEffect = xBitData.XBitHighValidEn > 0 ? false : true;
            }
            gammaPara.MaxGammaValue = scanboard.ConstData.CapabilityParam.MaxGamma;

            // With 18-bit mode on, gray depth grows by up to 2 bits, capped at 16, and
            // MaxGammaValue is shifted left by the same number of bits. GrayScale 14 shifts by 2
            // and becomes 16; GrayScale 15 shifts by 1 and becomes 16. A MaxGamma of 65535 shifted
            // by 2 becomes 262140.
            if (Common.ImageQuality.CommonData.ON_OFF_State.Instance.Bit18Switch && ConstFunctionList.Instance.IsSupport18BitV2)
            {
                int originGrayScale = gammaPara.GrayScale;
                gammaPara.MaxGammaValue = gammaPara.MaxGammaValue << (gammaPara.GrayScale + 2 <= 16 ? 2 : 16 - gammaPara.GrayScale);
                gammaPara.GrayScale = originGrayScale + 2 <= 16 ? originGrayScale + 2 : 16;
            }

            // Version above 0 sets the tjj3RGammaEnable argument of the script call. The script's
            // result is read as JSON and must deserialize to a uint array.
            bool tjj3RGammaEnable = scanboard.Version > 0;
            var gammaInfo = ChipManager.Instance.CallToJs((ModuleChipType)scanboard.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType, "getNewGammaTable", tjj3RGammaEnable, true, gammaPara, SendScanBoardParameters.Instance.Brightness);
            uint[] gammaTable = JsonConvert.DeserializeObject<uint[]>(gammaInfo.ToString());

            return ToByte(gammaTable, isGetGammaExtend);
        }

        /// <summary>
        /// Each entry becomes two bytes, low byte first, taken from bits 0..15 or, for the extended
        /// table, bits 16..31. For 0x00012345 the normal table gives 0x45, 0x23 and the extended
        /// one gives 0x01, 0x00. A null or empty table returns null; otherwise the output is twice
        /// the input length.
        /// </summary>
        private byte[] ToByte(uint[] gammatable, bool isGetGammaExtend)
        {
            if (gammatable == null || gammatable.Length == 0)
                return null;

            byte[] table = new byte[gammatable.Length * 2];
            int shiftBit = isGetGammaExtend ? 16 : 0;
            for (int i = 0; i < gammatable.Length; i++)
            {
                table[2 * i] = (byte)(gammatable[i] >> shiftBit);
                table[2 * i + 1] = (byte)(gammatable[i] >> (8 + shiftBit));
            }
            return table;
        }

        /// <summary>
        /// Topo信息
        /// </summary>
        /// <param name="scanboard"></param>
        /// <returns></returns>
        internal byte[] GetLightPlankFlashData(Nova.DMLayer.Object.ScanBoard.ReceiverCard scanboard)
        {
            // Without flash info, or with no flash messages, the result is 16 zero bytes.
            // Otherwise a 16-byte header holds the two validity markers, rows and cols. Only when
            // the markers are 2 and 5 is the array grown by one 16-byte record per flash message.
            byte[] data = new byte[16];
            try
            {
                var moduleFlashInfo = scanboard.ConstData.ModuleFlashInfo;
                if (moduleFlashInfo == null || moduleFlashInfo.FlashMessages == null)
                {
                    return data;
                }
                data = new byte[16];
                var totalFlashCount = moduleFlashInfo.FlashMessages.Length;
                totalFlashCount = totalFlashCount > 255 ? 225 : totalFlashCount;
                if (moduleFlashInfo.TopOInfoValidL == 2 && moduleFlashInfo.TopOInfoValidH == 5
                    && moduleFlashInfo.FlashMessages != null)
                {
                    data = new byte[(totalFlashCount + 1) * 16];
                }
                data[0] = (byte)moduleFlashInfo.TopOInfoValidL;
                data[1] = (byte)moduleFlashInfo.TopOInfoValidH;
                data[2] = (byte)moduleFlashInfo.FlashRows;
                data[3] = (byte)moduleFlashInfo.FlashCols;
                // Records start at offset 1 (byte 16), sorted by FlashX then FlashY, so their
                // order does not depend on the input order. Byte 0 of a record is 5 when the flash
                // exists, and byte 1 stays zero. X, Y, Width and Height are 16-bit little-endian,
                // so FlashX 300 gives 0x2C, 0x01.
                int offset = 1;
                if (moduleFlashInfo.TopOInfoValidL == 2 && moduleFlashInfo.TopOInfoValidH == 5
                    && moduleFlashInfo.FlashMessages != null)
                {
                    var flashMessages = moduleFlashInfo.FlashMessages.ToList().OrderBy(r2 => r2.FlashX).ThenBy(r2 => r2.FlashY).ToList();
                    foreach (var item in flashMessages)
                    {
                        data[16 * offset + 0] = item.FlashExist ? (byte)5 : (byte)0;
                        data[16 * offset + 2] = item.BusIndex;
                        data[16 * offset + 3] = item.TotalFlashInBus;
                        data[16 * offset + 4] = item.NumOnThisBus;
                        data[16 * offset + 5] = (byte)(item.FlashX);
                        data[16 * offset + 6] = (byte)(item.FlashX >> 8);
                        data[16 * offset + 7] = (byte)(item.FlashY);
                        data[16 * offset + 8] = (byte)(item.FlashY >> 8);
                        data[16 * offset + 9] = (byte)(item.Width);
                        data[16 * offset + 10] = (byte)(item.Width >> 8);
                        data[16 * offset + 11] = (byte)(item.Height);
                        data[16 * offset + 12] = (byte)(item.Height >> 8);
                        data[16 * offset + 13] = item.GroupNum;
                        offset++;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception inside returns a one-byte array rather than propagating to the
                // caller.
                return new byte[1];
            }
            return data;
        }

        #region PackageSendHelper

        public byte[] GetRegGoups(Nova.DMLayer.Object.ScanBoard.ReceiverCard scanboard)
        {
            #region PackageSendHelper
            // Packs the card's chip register groups into the byte layout for the module driver
            // chip type; each branch has its own size and offsets. XM driver chips use 6 bytes per
            // group (Red, Green, Blue, no VRed) for the first 314 groups in a 2046-byte buffer, so
            // at least 314 groups must exist.
            if (Commom.Helper.ChipHelper.IsXMDriverChip((ModuleChipType)scanboard.ConstData.CabinetConstructionInfo.ModuleDriverChipType))
            {
                byte[] regGroups = new byte[2046] ;
                for (int i = 0; i < 314; i++)
                {
                    regGroups[i * 6 + 0] = (byte)(scanboard.ConstData.ChipRegisterGroups[i].Red & 0x00ff);
                    regGroups[i * 6 + 1] = (byte)(((scanboard.ConstData.ChipRegisterGroups[i].Red) & 0xff00) >> 8);

                    regGroups[i * 6 + 2] = (byte)(scanboard.ConstData.ChipRegisterGroups[i].Green & 0x00ff);
                    regGroups[i * 6 + 3] = (byte)(((scanboard.ConstData.ChipRegisterGroups[i].Green) & 0xff00) >> 8 );

                    regGroups[i * 6 + 4] = (byte)(scanboard.ConstData.ChipRegisterGroups[i].Blue & 0x00ff);
                    regGroups[i * 6 + 5] = (byte)(((scanboard.ConstData.ChipRegisterGroups[i].Blue) & 0xff00) >> 8);
                }
                return regGroups;
            }
            else if (scanboard.ConstData.CabinetConstructionInfo.ModuleDriverChipType == (int)ModuleChipType.Chip_MY9758 )
            {
                //Only 6 Group

                byte[] regGroups2 = new byte[32];
                // With exactly six groups, groups 2..5 go to offsets 0, 8, 16 and 24, six bytes
                // each (Red, Green, Blue), and the last two bytes of each 8-byte slot stay zero.
                // Any other count returns 32 zero bytes.
                if (scanboard.ConstData.ChipRegisterGroups.Length == 6)
                {
                    int offset = 0;
                    for (int i = 2; i < scanboard.ConstData.ChipRegisterGroups.Length; i++)
                    {
                        var rvg = scanboard.ConstData.ChipRegisterGroups[i];
                        regGroups2[offset + 0] = (byte)(rvg.Red & 0xFF);
                        regGroups2[offset + 1] = (byte)((rvg.Red >> 8) & 0xFF);

                        regGroups2[offset + 2] = (byte)(rvg.Green & 0xFF);
                        regGroups2[offset + 3] = (byte)((rvg.Green >> 8) & 0xFF);

                        regGroups2[offset + 4] = (byte)(rvg.Blue & 0xFF);
                        regGroups2[offset + 5] = (byte)((rvg.Blue >> 8) & 0xFF);
                        offset += 8;
                    }
                }
                return regGroups2;
            }
            else if (scanboard.ConstData.CabinetConstructionInfo.ModuleDriverChipType == (int)ModuleChipType.Chip_NT27002S)
            {
                // The first 512 bytes stay zero. From byte 512, each 16-byte record interleaves a
                // pair of groups (2i, 2i+1) as Red, Red, Green, Green, Blue, Blue, VRed, VRed.
                // (Length-2)/2 pairs are written: 10 groups give 4 pairs covering groups 0..7, so
                // groups after the last full pair are not packed. The buffer has room for 98
                // pairs.
                byte[] regGroups = new byte[2080];
                for (int i = 0; i < 512; i++)
                {
                    regGroups[i] = 0x00;
                }

                for (int i = 0; i < (scanboard.ConstData.ChipRegisterGroups.Length - 2) / 2; i++)
                {
                    regGroups[512 + 16 * i + 0] = (byte)scanboard.ConstData.ChipRegisterGroups[2 * i + 0].Red;
                    regGroups[512 + 16 * i + 1] = (byte)(scanboard.ConstData.ChipRegisterGroups[2 * i + 0].Red >> 8);
                    regGroups[512 + 16 * i + 2] = (byte)scanboard.ConstData.ChipRegisterGroups[2 * i + 1].Red;
                    regGroups[512 + 16 * i + 3] = (byte)(scanboard.ConstData.ChipRegisterGroups[2 * i + 1].Red >> 8);

                    regGroups[512 + 16 * i + 4] = (byte)scanboard.ConstData.ChipRegisterGroups[2 * i + 0].Green;
                    regGroups[512 + 16 * i + 5] = (byte)(scanboard.ConstData.ChipRegisterGroups[2 * i + 0].Green >> 8);
                    regGroups[512 + 16 * i + 6] = (byte)scanboard.ConstData.ChipRegisterGroups[2 * i + 1].Green;
                    regGroups[512 + 16 * i + 7] = (byte)(scanboard.ConstData.ChipRegisterGroups[2 * i + 1].Green >> 8);

                    regGroups[512 + 16 * i + 8] = (byte)scanboard.ConstData.ChipRegisterGroups[2 * i + 0].Blue;
                    regGroups[512 + 16 * i + 9] = (byte)(scanboard.ConstData.ChipRegisterGroups[2 * i + 0].Blue >> 8);
                    regGroups[512 + 16 * i + 10] = (byte)scanboard.ConstData.ChipRegisterGroups[2 * i + 1].Blue;
                    regGroups[512 + 16 * i + 11] = (byte)(scanboard.ConstData.ChipRegisterGroups[2 * i + 1].Blue >> 8);

                    regGroups[512 + 16 * i + 12] = (byte)scanboard.ConstData.ChipRegisterGroups[2 * i + 0].VRed;
                    regGroups[512 + 16 * i + 13] = (byte)(scanboard.ConstData.ChipRegisterGroups[2 * i + 0].VRed >> 8);
                    regGroups[512 + 16 * i + 14] = (byte)scanboard.ConstData.ChipRegisterGroups[2 * i + 1].VRed;
                    regGroups[512 + 16 * i + 15] = (byte)(scanboard.ConstData.ChipRegisterGroups[2 * i + 1].VRed >> 8);
                }
                return regGroups;
            }
            else if (scanboard.ConstData.CabinetConstructionInfo.ModuleDriverChipType == (int)ModuleChipType.Chip_MBI5850)
            {
                // Only exactly eight groups are packed; otherwise the buffer stays zero. The first
                // 48 bytes are 24 16-bit values: Red, Green and Blue of groups 0 and 1, then Red
                // of groups 2..7, Green of groups 2..7 and Blue of groups 2..7. Each ICVLED value
                // then takes 4 bytes: bits 8..15, 0..7, 24..31 and 16..23, so 0x11223344 gives
                // 0x33, 0x44, 0x11, 0x22.
                byte[] regGroups2 = new byte[scanboard.ConstData.ChipRegisterGroups.Length * 6 + scanboard.ConstData.ICVLED.Length * 4];
                if (scanboard.ConstData.ChipRegisterGroups.Length == 8)
                {
                    int offset = 0;
                    int step = 2;
                    List<uint> data = new List<uint>();
                    //红绿蓝公用
                    for (int i = 0; i < 2; ++i)
                    {
                        data.Add(scanboard.ConstData.ChipRegisterGroups[i].Red);
                        data.Add(scanboard.ConstData.ChipRegisterGroups[i].Green);
                        data.Add(scanboard.ConstData.ChipRegisterGroups[i].Blue);
                    }
                    for (int i = 2; i < 8; ++i)
                    {
                        data.Add(scanboard.ConstData.ChipRegisterGroups[i].Red);
                    }
                    for (int i = 2; i < 8; ++i)
                    {
                        data.Add(scanboard.ConstData.ChipRegisterGroups[i].Green);
                    }
                    for (int i = 2; i < 8; ++i)
                    {
                        data.Add(scanboard.ConstData.ChipRegisterGroups[i].Blue);
                    }
                    for (int i = 0; i < data.Count; ++i)
                    {
                        regGroups2[offset] = (byte)(data[i] & 0xFF);
                        regGroups2[offset + 1] = (byte)((data[i] >> 8) & 0xFF);
                        offset += step;
                    }

                    for (int i = 0; i < scanboard.ConstData.ICVLED.Length; i++)
                    {
                        regGroups2[offset] = (byte)(scanboard.ConstData.ICVLED[i] >> 8);
                        regGroups2[offset + 1] = (byte)(scanboard.ConstData.ICVLED[i]);
                        regGroups2[offset + 2] = (byte)(scanboard.ConstData.ICVLED[i] >> 24);
                        regGroups2[offset + 3] = (byte)(scanboard.ConstData.ICVLED[i] >> 16);
                        offset += 4;
                    }
                }
                return regGroups2;
            }
            else if (scanboard.ConstData.CabinetConstructionInfo.ModuleDriverChipType == 256)
            {
                // For driver type 256, all but the last group are packed 8 bytes each from byte 0,
                // and the last group always goes to bytes 768..775. The first region fits 96
                // groups, so at most 97 groups in total.
                byte[] regGroups = new byte[776];
                for (int i = 0; i < scanboard.ConstData.ChipRegisterGroups.Length - 1; ++i)
                {
                    regGroups[i * 8 + 0] = (byte)(scanboard.ConstData.ChipRegisterGroups[i].Red & 0xFF);
                    regGroups[i * 8 + 1] = (byte)((scanboard.ConstData.ChipRegisterGroups[i].Red >> 8) & 0xFF);
                    regGroups[i * 8 + 2] = (byte)(scanboard.ConstData.ChipRegisterGroups[i].Green & 0xFF);
                    regGroups[i * 8 + 3] = (byte)((scanboard.ConstData.ChipRegisterGroups[i].Green >> 8) & 0xFF);
                    regGroups[i * 8 + 4] = (byte)(scanboard.ConstData.ChipRegisterGroups[i].Blue & 0xFF);
                    regGroups[i * 8 + 5] = (byte)((scanboard.ConstData.ChipRegisterGroups[i].Blue >> 8) & 0xFF);
                    regGroups[i * 8 + 6] = (byte)(scanboard.ConstData.ChipRegisterGroups[i].VRed & 0xFF);
                    regGroups[i * 8 + 7] = (byte)((scanboard.ConstData.ChipRegisterGroups[i].VRed >> 8) & 0xFF);
                }
                regGroups[768 + 0] = (byte)(scanboard.ConstData.ChipRegisterGroups[scanboard.ConstData.ChipRegisterGroups.Length - 1].Red & 0xFF);
                regGroups[768 + 1] = (byte)((scanboard.ConstData.ChipRegisterGroups[scanboard.ConstData.ChipRegisterGroups.Length - 1].Red >> 8) & 0xFF);
                regGroups[768 + 2] = (byte)(scanboard.ConstData.ChipRegisterGroups[scanboard.ConstData.ChipRegisterGroups.Length - 1].Green & 0xFF);
                regGroups[768 + 3] = (byte)((scanboard.ConstData.ChipRegisterGroups[scanboard.ConstData.ChipRegisterGroups.Length - 1].Green >> 8) & 0xFF);
                regGroups[768 + 4] = (byte)(scanboard.ConstData.ChipRegisterGroups[scanboard.ConstData.ChipRegisterGroups.Length - 1].Blue & 0xFF);
                regGroups[768 + 5] = (byte)((scanboard.ConstData.ChipRegisterGroups[scanboard.ConstData.ChipRegisterGroups.Length - 1].Blue >> 8) & 0xFF);
                regGroups[768 + 6] = (byte)(scanboard.ConstData.ChipRegisterGroups[scanboard.ConstData.ChipRegisterGroups.Length - 1].VRed & 0xFF);
                regGroups[768 + 7] = (byte)((scanboard.ConstData.ChipRegisterGroups[scanboard.ConstData.ChipRegisterGroups.Length - 1].VRed >> 8) & 0xFF);
                return regGroups;
            }
            else if (scanboard.ConstData.CabinetConstructionInfo.ModuleDriverChipType == (int)ModuleChipType.Chip_MY9758A)
            {
                // These chip types delegate the whole layout to ChipRegisterHelper, passing the
                // card itself.
                return ChipRegisterHelper.GetMY9758ACroupsBytes(scanboard);
            }
            else if (scanboard.ConstData.CabinetConstructionInfo.ModuleDriverChipType == (int)ModuleChipType.Chip_ICND2076)
            {
                return ChipRegisterHelper.GetICND2076CroupsBytes(scanboard);
            }
            else if (scanboard.ConstData.CabinetConstructionInfo.ModuleDriverChipType == (int)ModuleChipType.Chip_MBI5864)
            {
                return ChipRegisterHelper.GetMBI5864CroupsBytes(scanboard);
            }
            else if (scanboard.ConstData.CabinetConstructionInfo.ModuleDriverChipType == (int)ModuleChipType.Chip_MBI5762A)
            {
                // [0,48)为计算色温改写数据转换
                byte[] regGroups = new byte[600];
                // Groups 0..17 fill bytes 0..143, 8 bytes each, and groups 18..53 start at byte
                // 256 and fill bytes 256..543. Bytes 144..255 and 544..599 stay zero, and at least
                // 54 groups are required.
                int index = 0;
                for(int i = 0; i < 18; i++)
                {
                    var tempGroup = scanboard.ConstData.ChipRegisterGroups[i];
                    regGroups[index] = (byte)(tempGroup.Red & 0xFF);
                    regGroups[index + 1] = (byte)((tempGroup.Red >> 8) & 0xFF);
                    regGroups[index + 2] = (byte)(tempGroup.Green & 0xFF);
                    regGroups[index + 3] = (byte)((tempGroup.Green >> 8) & 0xFF);
                    regGroups[index + 4] = (byte)(tempGroup.Blue & 0xFF);
                    regGroups[index + 5] = (byte)((tempGroup.Blue >> 8) & 0xFF);
                    regGroups[index + 6] = (byte)(tempGroup.VRed & 0xFF);
                    regGroups[index + 7] = (byte)((tempGroup.VRed >> 8) & 0xFF);
                    index += 8;
                }
                // [48,112)为UI可编辑写入数据转换
                index = 256;
                for (int i = 18; i < 54; i++)
                {
                    var tempGroup = scanboard.ConstData.ChipRegisterGroups[i];
                    regGroups[index] = (byte)(tempGroup.Red & 0xFF);
                    regGroups[index + 1] = (byte)((tempGroup.Red >> 8) & 0xFF);
                    regGroups[index + 2] = (byte)(tempGroup.Green & 0xFF);
                    regGroups[index + 3] = (byte)((tempGroup.Green >> 8) & 0xFF);
                    regGroups[index + 4] = (byte)(tempGroup.Blue & 0xFF);
                    regGroups[index + 5] = (byte)((tempGroup.Blue >> 8) & 0xFF);
                    regGroups[index + 6] = (byte)(tempGroup.VRed & 0xFF);
                    regGroups[index + 7] = (byte)((tempGroup.VRed >> 8) & 0xFF);
                    index += 8;
                }
                return regGroups;
            }
            else if (scanboard.ConstData.CabinetConstructionInfo.ModuleDriverChipType == (int)ModuleChipType.Chip_TBS3267A)
            {
                return ChipRegisterHelper.GetTBS3267ACroupsBytes(scanboard);
            }
            else if (scanboard.ConstData.CabinetConstructionInfo.ModuleDriverChipType == (int)ModuleChipType.Chip_TBS5268A)
            {
                return ChipRegisterHelper.GetTBS5268ACroupsBytes(scanboard);
            }
            else
            {
                // The default layout uses 8 bytes per group in list order (Red, Green, Blue, VRed,
                // each low byte first), so its size is exactly 8 times the group count.
                byte[] regGroups = new byte[scanboard.ConstData.ChipRegisterGroups.Length * 8];

                int i = 0;
                foreach (var rvg in scanboard.ConstData.ChipRegisterGroups)
                {
                    regGroups[i + 0] = (byte)(rvg.Red & 0x00FF);
                    regGroups[i + 1] = (byte)((rvg.Red >> 8) & 0x00FF);

                    regGroups[i + 2] = (byte)(rvg.Green & 0x00FF);
                    regGroups[i + 3] = (byte)((rvg.Green >> 8) & 0x00FF);

                    regGroups[i + 4] = (byte)(rvg.Blue & 0x00FF);
                    regGroups[i + 5] = (byte)((rvg.Blue >> 8) & 0x00FF);

                    regGroups[i + 6] = (byte)(rvg.VRed & 0x00FF);
                    regGroups[i + 7] = (byte)((rvg.VRed >> 8) & 0x00FF);
                    i += 8;
                }
                return regGroups;
            }
            #endregion
        }
        #endregion

        /// <summary>
        /// 低灰微调
        /// </summary>
        /// <param name="scanboard"></param>
        /// <returns></returns>
        #region PackageSendDecodeHelper

        //4.2.07低灰微调支持屏后解码
        public List<ScanParamRegisterSendCmd> GetDecodeParamList(Nova.DMLayer.Object.ScanBoard.ReceiverCard scanboard, bool isSmartMode = false)
        {
            // Register commands are chosen by module 0's decode chip type, reading byte 398 from
            // the Scanboard02Data block. All commands use high address 0x0200, the same base as
            // the parameter block group. The command at address 357 is added for every decode
            // type, so the list holds one or two entries.
            var decodeParamList = new List<ScanParamRegisterSendCmd>();
            var gcmList = ReceiverCardOperate.Instance.Scanboard02Data(scanboard, isSmartMode);
            DecodeParam decodeParam = scanboard.ConstData.DecodeParam;

            if ((int)scanboard.ConstData.CabinetConstructionInfo.ModuleInfos[0].DecodeChipType == 17)//4.2.08屏后解码修改为17
            {
                // In enhanced mode byte 398 is cleared and set to level + 0x08, so level 3 gives
                // 0x0B. Otherwise 0x10 and the level are ORed into the existing byte, so level 3
                // over 0x00 gives 0x13 while bits already set are kept.
                if (decodeParam.IsShadowEliminationEnhance)//做模式切换操作
                {
                    gcmList[398] &= 0x00;
                    gcmList[398] |= (byte)(decodeParam.ShadowEliminationLevel + 0x08);     
                    var nt35695EcdSystemLv = new ScanParamRegisterSendCmd()
                    {
                        Address = new ScanBoardRegisterAddress() { HightAddress = 0x0200, LowAddress = 398 },
                        DelayTimeMilllSecond = 0x0000,
                        ScanParamDataBytes = new byte[] { gcmList[398] }
                    };
                    decodeParamList.Add(nt35695EcdSystemLv);
                }
                else
                {
                    gcmList[398] |= 0x10;
                    gcmList[398] |= (byte)(decodeParam.ShadowEliminationLevel);

                    var nt35695EcdDic3000Lv = new ScanParamRegisterSendCmd()
                    {
                        Address = new ScanBoardRegisterAddress() { HightAddress = 0x0200, LowAddress = 398 },
                        DelayTimeMilllSecond = 0x0000,
                        ScanParamDataBytes = new byte[] { gcmList[398] }
                    };
                    decodeParamList.Add(nt35695EcdDic3000Lv);
                }
            }
            else if ((int)scanboard.ConstData.CabinetConstructionInfo.ModuleInfos[0].DecodeChipType == 8)
            {
                // The mode goes to bit 2 and up and the potential to the low bits, so mode 1 with
                // potential 2 gives 0x06. The whole byte is replaced, and a potential above 3
                // reaches into the mode bits.
                gcmList[398] = (byte)((decodeParam.EliminateMode << 2) | (decodeParam.EliminatePotential)); //双面板消影等效正反-方式 与 消影比例

                var decodeParamMBI5026 = new ScanParamRegisterSendCmd()
                {
                    Address = new ScanBoardRegisterAddress() { HightAddress = 0x0200, LowAddress = 398 },
                    DelayTimeMilllSecond = 0x0000,
                    ScanParamDataBytes = new byte[] { gcmList[398] }
                };
                decodeParamList.Add(decodeParamMBI5026);
            }
            else if ((int)scanboard.ConstData.CabinetConstructionInfo.ModuleInfos[0].DecodeChipType == 7)
            {
                // Only the line-feed moment is sent, truncated to one byte, at low address 96.
                var decodeParamTLC5958 = new ScanParamRegisterSendCmd()
                {
                    Address = new ScanBoardRegisterAddress() { HightAddress = 0x0200, LowAddress = 96 },
                    DelayTimeMilllSecond = 0x0000,
                    ScanParamDataBytes = new byte[] { (byte)decodeParam.TinyLineFeedMoment }
                };
                decodeParamList.Add(decodeParamTLC5958);
            }

            {
                // Sent for every decode type: the afterglow moment, then the line-feed moment, one
                // byte each, starting at low address 357.
                var decodeParamGyPan = new ScanParamRegisterSendCmd()
                {
                    Address = new ScanBoardRegisterAddress() { HightAddress = 0x0200, LowAddress = 357 },
                    DelayTimeMilllSecond = 0x0000,
                    ScanParamDataBytes = new byte[] { (byte)decodeParam.TinyAfterglowMoment, (byte)decodeParam.TinyLineFeedMoment }
                };
                decodeParamList.Add(decodeParamGyPan);
            }
            return decodeParamList;
        }

        /// <summary>
        /// 场频自适应参数
        /// </summary>
        /// <param name="scanboard"></param>
        /// <returns></returns>
        public byte[] GetAutoAdjustRefreshRateData(Nova.DMLayer.Object.ScanBoard.ReceiverCard scanboard)
        {
            try
            {
                List<AutoAdjustRefreshRateParameters> rateParams;
                // When ImportFromOther is set, a JSON round trip produces a separate ReceiverCard,
                // so the refresh-rate calculation works on a copy and leaves the caller's card
                // untouched. Otherwise it runs on the card itself, and any changes it makes stay
                // on that card.
                if (GlobalParams.ImportFromOther)
                {
                    string data = JsonConvert.SerializeObject(scanboard);
                    var tempBoard = JsonConvert.DeserializeObject<ReceiverCard>(data);
                    AutoAdjustRefreshRateOperate.SetVariousScanBoardObjectRefreshRateFourth(tempBoard, false, out rateParams);
                }
                else
                {
                    AutoAdjustRefreshRateOperate.SetVariousScanBoardObjectRefreshRateFourth(scanboard, false, out rateParams);
                }
                // The parameters produced by the calculation are turned into the byte sequence
                // that GetAllScanDBSendData stores in AutoRefreshRate.
                return AutoAdjustRefreshRateOperate.GetAutoRefreshRateBytesSeq(rateParams);
            }
            catch (Exception ex)
            {
                // A failure is logged at fault level and returns null, so the send object gets no
                // refresh-rate data instead of the whole build throwing.
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "GetAutoAdjustRefreshRateData",
                    Content = "获取的场频1.0参数异常：" + ex.Message,
                    ErrLevel = ErrLevel.FAULT
                });
                return null;
            }
        }
        #endregion

        #region OldMethod

        /// <summary>
        ///此方法对Topo数据作不兼容处理
        /// </summary>
        /// <param name="scanBdprop"></param>
        /// <returns></returns>
        private byte[] GetLightPlankFlashData1(Nova.DMLayer.Object.ScanBoard.ReceiverCard scanBdprop)
        {
            byte[] TopoPonitTable = new byte[16];
            int flashCnt = 0;
            List<FlashMessageInfo> FlashMessages;
            int j;
            if (scanBdprop.ConstData.ModuleFlashInfo != null)
            {
                flashCnt = scanBdprop.ConstData.ModuleFlashInfo.FlashRows * scanBdprop.ConstData.ModuleFlashInfo.FlashCols;
                flashCnt = flashCnt > 255 ? 225 : flashCnt;
                if (scanBdprop.ConstData.ModuleFlashInfo.TopOInfoValidL == 2 && scanBdprop.ConstData.ModuleFlashInfo.TopOInfoValidH == 5
                    && scanBdprop.ConstData.ModuleFlashInfo.FlashMessages != null && scanBdprop.ConstData.ModuleFlashInfo.FlashMessages.Length != 0)
                {
                    TopoPonitTable = new byte[(flashCnt + 1) * 16];
                    TopoPonitTable[0] = (byte)scanBdprop.ConstData.ModuleFlashInfo.TopOInfoValidL;
                    TopoPonitTable[1] = (byte)scanBdprop.ConstData.ModuleFlashInfo.TopOInfoValidH;
                    TopoPonitTable[2] = (byte)GetTotalBusNumOfFlashTopology(scanBdprop.ConstData.ModuleFlashInfo);
                    TopoPonitTable[3] = scanBdprop.ConstData.ModuleFlashInfo.FlashRows;
                    TopoPonitTable[4] = scanBdprop.ConstData.ModuleFlashInfo.FlashCols;
                    int offset = 1;
                    FlashMessages = scanBdprop.ConstData.ModuleFlashInfo.FlashMessages.ToList().OrderBy(r => r.FlashX).ThenBy(rr => rr.FlashY).ToList();

                    foreach (var item in FlashMessages)
                    {
                        if (offset > flashCnt)
                            break;
                        TopoPonitTable[16 * offset + 0] = item.FlashExist ? (byte)5 : (byte)0;
                        TopoPonitTable[16 * offset + 1] = item.GroupNum;
                        TopoPonitTable[16 * offset + 3] = item.NumOnThisBus;
                        for (j = 0; j < item.AllDataGroups.Count; j++)
                        {
                            TopoPonitTable[16 * offset + 4 + j] = (byte)item.AllDataGroups[j];
                        }
                        offset++;
                    }
                }
            }
            return TopoPonitTable;
        }



        /// <summary>
        /// 获取拓扑图中总总线号
        /// </summary>
        /// <param name="moduleFlashInfo"></param>
        /// <returns></returns>
        private int GetTotalBusNumOfFlashTopology(Nova.DMLayer.Object.ModuleFlash.ModuleFlashInfo moduleFlashInfo)
        {
            if (moduleFlashInfo == null || moduleFlashInfo.FlashMessages == null || moduleFlashInfo.FlashMessages.Length == 0)
                return 0;
            List<int> busIndex = new List<int>();
            foreach (var item in moduleFlashInfo.FlashMessages)
            {
                if (!busIndex.Contains(item.BusIndex))
                {
                    if (item.FlashExist)
                        busIndex.Add(item.BusIndex);
                }
            }
            return busIndex.Count;
        }

        /// <summary>
        /// Takes only points of scan 0 and data group 0, ordered by PositionIndex, and writes X
        /// then Y as one byte each, up to TotalPointInTable points. For example, 5 matching points
        /// with TotalPointInTable 3 give 6 bytes. Coordinates above 255 keep only their low 8 bits,
        /// and null is returned when the module or points are missing or nothing matches.
        /// </summary>
        private byte[] GetModulePointTable(ModuleInfo moduleInfo)
        {
            if (moduleInfo == null || moduleInfo.ModulePointInfos == null)
                return null;
            var listModulePonit = moduleInfo.ModulePointInfos.ToList().FindAll(item => item.ScanIndex == 0 && item.DataGroupIndex == 0)
                                        .OrderBy(i => i.PositionIndex).ToList();

            if (listModulePonit == null || listModulePonit.Count <= 0)
                return null;

            var Count = Math.Min(moduleInfo.TotalPointInTable, listModulePonit.Count);
            byte[] table = new byte[Count * 2];

            for (int i = 0; i < Count; i++)
            {
                table[i * 2] = (byte)(listModulePonit[i].X);
                table[i * 2 + 1] = (byte)(listModulePonit[i].Y);
            }
            return table;
        }

        /// <summary>
        /// 获取模组的扫描代码
        /// </summary>
        /// <param name="moduleInfo"></param>
        /// <returns></returns>
        private uint[] GetModuleScanABCDCode(ModuleInfo moduleInfo)
        {
            // A stored ScanABCDCode is returned only when its length equals ScanType. When the
            // length differs, the module's array is replaced by one of ScanType-1 entries, so the
            // next check fails and the order is rebuilt from point positions.
            if (moduleInfo == null || moduleInfo.ModulePointInfos == null) return null;
            if (moduleInfo.ScanABCDCode.Length != (int)moduleInfo.ScanType)
            {
                moduleInfo.ScanABCDCode = new uint[(int)moduleInfo.ScanType - 1];
            }
            if (moduleInfo.ScanABCDCode != null && moduleInfo.ScanABCDCode.Length >= (int)moduleInfo.ScanType)
            {
                return moduleInfo.ScanABCDCode;
            }
            // The order starts as the identity 0..ScanType-1, so entries not covered by
            // representative points keep their own index.
            var order = new uint[(int)moduleInfo.ScanType];
            for (int i = 0; i < (int)moduleInfo.ScanType; ++i)
            {
                order[i] = (uint)i;
            }
            try
            {
                // Points are grouped by ScanIndex, and each scan is represented by its first
                // point, by PositionIndex, with non-negative X and Y. Representatives are sorted
                // by Y for horizontal data direction, otherwise by X, and their scan indices fill
                // the first entries of the order. For example, scans 0..3 whose points lie at Y 2,
                // 0, 3, 1 give order 1, 3, 0, 2.
                var pointGroup = moduleInfo.ModulePointInfos.GroupBy(item => item.ScanIndex)
                                            .ToDictionary(x => x.Key, x => x.ToList().OrderBy(y => y.PositionIndex).ToList());

                List<ModulePointInfo> abcd = new List<ModulePointInfo>();
                foreach (var group in pointGroup.Keys)
                {
                    var first = pointGroup[group].Find(item => item.X >= 0 && item.Y >= 0);
                    if (first != null)
                    {
                        abcd.Add(first);
                    }
                }

                if (moduleInfo.DataDirectionType == ModuleDataDirectionType.Horizontal)
                {
                    abcd = abcd.OrderBy(x => x.Y).ToList();
                }
                else
                {
                    abcd = abcd.OrderBy(x => x.X).ToList();
                }
                for (int i = 0; i < abcd.Count; ++i)
                {
                    order[i] = (uint)abcd[i].ScanIndex;
                }
                return order;
            }
            catch (Exception ex)
            {
                // A failure is logged at fault level and returns null, so the send object's
                // ScanABCDCode is left null.
                Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo() { Caption = "ScanBoardOperate => GetModuleScanABCDCode", Content = "ex = " + ex.Message, ErrLevel = Common.Log.ErrLevel.FAULT });
                return null;
            }
        }
        #endregion

    }

}
