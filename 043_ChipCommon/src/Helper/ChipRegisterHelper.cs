/*
 * Turns chip register values into byte tables and wraps them in write packages for the receive
 * card. The package form comes from the connection mode held by the SelectedEquipmentManager
 * singleton. Receive modes get a PackageRequestV4 addressed by tag and offset, online receive
 * modes get a PackageRequestV3 addressed by an absolute scan-board address, and the other modes
 * get null or an empty list from the package builders. Most encoders store each register as
 * little-endian 16-bit fields, R, G, B and V in 8 bytes, while the chip-specific encoders reorder
 * groups, add section headers, or pack an address and checksum nibbles. Target addresses come from
 * the chip's SelectIndex and VsFreqVersion and, for V2, from its selected frequency via
 * FrequencyAddressOffsetMapping. All shared state is static, and the three public address fields
 * are writable, so changing them moves every address built afterwards.
 */
using ChipCommon.Interfaces;

using ChipCommon.Model;
using Common.Public.Enums;
using FourthGenProtocolLib;
using Nova.DMLayer.Object.Cabinet;
using Nova.DMLayer.Object.RegValue;

using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.SampleFrameWork.Log;
using Nova.SampleFrameWork.Utilities;

using ProtocalLibComomon;
using SI.ControllerMode;
using SI.ControllerMode.Equipment;
using Singleton;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using ThirdGenProtocolLib;

namespace ChipCommon.Helper
{
    /// <summary>
    /// Holds no per-instance state; only the public static address fields are shared. StartAddr is
    /// the base for GetScanAddr, which steps by AddrInterval (0x10000), and for GetScanAddr2_1,
    /// which steps by 8 KiB. StartAddr2 equals StartAddr plus 2048 and is added to the GetScanAddr2
    /// frequency offset for V2 online writes.
    /// </summary>
    public class ChipRegisterHelper
    {

        /// <summary>
        /// 地址间隔
        /// </summary>
        public static uint AddrInterval = 65536;

        /// <summary>
        /// 初始地址
        /// </summary>
        public static uint StartAddr = 0x3700_0000;

        /// <summary>
        /// 42组地址起始地址
        /// </summary>
        public static uint StartAddr2 = 922748928;

        /// <summary>
        /// 根据索引获取地址
        /// </summary>
        /// <param name="selcetIndex"></param>
        /// <returns></returns>
        public static uint GetScanAddr(int selcetIndex)
        {
            // int times uint is evaluated in long and then truncated to uint, so the result wraps
            // modulo 2^32. Example: selcetIndex 2 gives 0x3700_0000 + 2 * 0x10000 = 0x3702_0000.
            return (uint)(StartAddr + selcetIndex * AddrInterval);
        }

        /// <summary>
        /// 根据索引获取地址
        /// </summary>
        /// <param name="selcetIndex"></param>
        /// <param name="start"></param>
        /// <returns></returns>
        public static uint GetScanAddr(int selcetIndex,int start)
        {
            // Same formula as the one-parameter overload; index 1 gives 0x3701_0000.
            return (uint)(StartAddr + selcetIndex * AddrInterval);
        }

        #region 逐点的驱动
        /// <summary>
        /// 根据索引获取地址
        /// </summary>
        /// <param name="chipCommon"></param>
        /// <returns></returns>
        public static uint GetScanAddr2(IChipCommon chipCommon)
        {
            // Stays 0 when SelectIndex is outside FrequencyDefaults, so callers then build from
            // offset 0: V4 offset 2048, or V3 address StartAddr2.
            var address = 0u;
            var frequencies = new List<float>();
            // The int keys are widened to float so they can be compared with FixedValue; a
            // fractional frequency never equals a key and is treated as unmapped.
            foreach (var fre in FrequencyAddressOffsetMapping.Keys)
            {
                frequencies.Add(fre);
            }
            // Collects the defaults whose frequency has no fixed slot, sorted ascending, and a
            // default's position in this list picks its slot after the mapped ones. Duplicate
            // unmapped frequencies both stay in the list, and FindIndex returns the first of them,
            // so they share one slot.
            var models = chipCommon.FrequencyDefaults.Where(item => !frequencies.Contains(item.FixedValue)).OrderBy(t => t.FixedValue).ToList();
            if (chipCommon.FrequencyDefaults?.Count > chipCommon.SelectIndex)
            {
                var model = chipCommon.FrequencyDefaults[chipCommon.SelectIndex];
                // This search only tells whether the frequency is mapped; the offset itself is
                // then read from the dictionary by key.
                var res = frequencies.FindIndex(c => c == model.FixedValue);
                if (res >= 0)
                {
                    // Mapped case: the frequency's own offset, e.g. FixedValue 60 gives 0xC800.
                    address = FrequencyAddressOffsetMapping[(int)model.FixedValue];
                }
                else if ((res = models.FindIndex(c => c.FixedValue == model.FixedValue)) >= 0)
                {
                    // Unmapped slots start at 122880 (0x1E000), one 10240-byte (0x2800) step past
                    // the last mapped offset 0x1B800, and keep that step. Example: unmapped
                    // defaults 90 and 160 give 122880 for 90 and 133120 for 160.
                    address = (uint)(122880 + res * 10240);
                }
                else
                {
                    address = 122880;
                }
            }
            return address;
        }

        /// <summary>
        /// 根据偏移获取02地址的传包
        /// </summary>
        /// <param name="register"></param>
        /// <param name="addrOffset"></param>
        /// <returns></returns>
        public static IPackage Get02AddressGroupPackage(Register register, uint addrOffset)
        {
            // Writes one register at addrOffset, under tag 0xA0 in receive modes or at 0x0200_0000
            // + addrOffset online. These offsets are the ones RegisterTo02Address uses for the
            // same registers. Returns null for a null register and for any non-receive connection
            // mode.
            if (register == null)
            {
                return null;
            }

            // One register encodes to 8 bytes: R, G, B and V, each with the low byte first.
            var regValue = GetSpecialGroupBytes(new List<Register> { register });
            if (regValue == null || regValue.Length == 0)
            {
                return null;
            }

            // Sized to the full encoding by default, so the copy below duplicates all 8 bytes
            // unless the offset shortens it.
            var regValueTemp = new byte[regValue.Length];
            // Offsets above 0xF5 send only the first 6 bytes (R, G, B), matching the 6-byte copies
            // at 0x158 and 0x15E in RegisterTo02Address. 0xF5 itself is not above the limit and
            // still sends 8 bytes.
            if (addrOffset > 0xf5) //addrOffset地址245往后的就是扇区1的寄存器，长度为6
            {
                regValueTemp = new byte[6];
            }

            Array.Copy(regValue, regValueTemp, regValueTemp.Length);
            IPackage package = null;

            // The mode is read from the singleton on each call. Both forms take the same
            // addrOffset: for example, 0x158 becomes Offset 0x158 under tag 0xA0, or address
            // 0x0200_0158 online.
            switch (NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
            {
                case EquipmentConnectionMode.ReceiveDevice:
                case EquipmentConnectionMode.OldReceiveDevice:
                    package = new PackageRequestV4 { DataFour = regValueTemp, TagAddr = 0xA0, Offset = (int)addrOffset };
                    break;
                case EquipmentConnectionMode.OnlineReceiveDevice:
                case EquipmentConnectionMode.OnlineOldReceiveDevice:
                    package = new PackageRequestV3() { DataThree = regValueTemp, ScanboardAddr = 0x0200_0000 + addrOffset };
                    break;
                case EquipmentConnectionMode.TransmitDevice:
                case EquipmentConnectionMode.OnlineTransmitDevice:
                case EquipmentConnectionMode.SerialDevice:
                case EquipmentConnectionMode.MCUDevice:
                default:
                    break;
            }

            return package;
        }
        #endregion
        #region 正常的驱动
        /// <summary>
        ///  获取一串数据的传包
        /// </summary>
        /// <param name="registerList"></param>
        /// <param name="chipCommon"></param>
        /// <returns></returns>
        public static IPackage GetSpecialGroupPackage(List<Register> registerList, IChipCommon chipCommon)
        {
            // Returns a single package addressed by VsFreqVersion. V3 uses the SelectIndex scan
            // slot, V2 the frequency slot from GetScanAddr2, and any other version the fixed
            // location, tag 0x1C or address 0x1B00_0000. Returns null for non-receive modes.
            var table = GetSpecialGroupBytes(registerList);
            IPackage package = null;
            switch (NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
            {
                case EquipmentConnectionMode.ReceiveDevice:
                case EquipmentConnectionMode.OldReceiveDevice:
                    // V3 receive offset is 0x400 + SelectIndex * 0x10000 (long, cast to int), e.g.
                    // SelectIndex 1 gives 0x10400. V2 adds 2048 to the frequency offset, the same
                    // 2048 that separates StartAddr2 from StartAddr in the online V2 address.
                    if (chipCommon.ChipPlugin.VsFreqVersion == FreVerionEnum.V3)
                    {
                        package = new PackageRequestV4 { DataFour = table, TagAddr = 0xa2, Offset = (int)(0x400 + chipCommon.SelectIndex * AddrInterval) };
                    }
                    else if (chipCommon.ChipPlugin.VsFreqVersion == FreVerionEnum.V2)
                    {
                        package = new PackageRequestV4 { DataFour = table, TagAddr = 0xa9, Offset = (int)GetScanAddr2(chipCommon) + 2048 };
                    }
                    else
                    {
                        package = new PackageRequestV4 { DataFour = table, TagAddr = 0x1C };
                    }
                    break;
                case EquipmentConnectionMode.OnlineReceiveDevice:
                case EquipmentConnectionMode.OnlineOldReceiveDevice:
                    // Online V3 writes to GetScanAddr(SelectIndex), e.g. 0x3701_0000 for index 1.
                    // V2 writes to StartAddr2 plus the frequency offset, e.g. frequency 60 gives
                    // 0x3700_0800 + 0xC800 = 0x3700_D000.
                    if (chipCommon.ChipPlugin.VsFreqVersion == FreVerionEnum.V3)
                    {
                        package = new PackageRequestV3() { DataThree = table, ScanboardAddr = GetScanAddr((chipCommon.SelectIndex)) };
                    }
                    else if (chipCommon.ChipPlugin.VsFreqVersion == FreVerionEnum.V2)
                    {
                        package = new PackageRequestV3() { DataThree = table, ScanboardAddr = GetScanAddr2(chipCommon) + StartAddr2 };
                    }
                    else
                    {
                        package = new PackageRequestV3() { DataThree = table, ScanboardAddr = 0x1B00_0000 };
                    }
                    break;
                case EquipmentConnectionMode.TransmitDevice:
                case EquipmentConnectionMode.OnlineTransmitDevice:
                case EquipmentConnectionMode.SerialDevice:
                case EquipmentConnectionMode.MCUDevice:
                default:
                    break;
            }
            return package;
        }

        /// <summary>
        ///  获取一串数据的传包
        /// </summary>
        /// <param name="registerList"></param>
        /// <param name="chipCommon"></param>
        /// <returns></returns>
        public static List<IPackage> GetSpecialGroupPackageTest(List<Register> registerList, IChipCommon chipCommon)
        {
            // Unlike GetSpecialGroupPackage, the fixed-location package is appended after any
            // version-specific one. The list therefore holds two packages for V2 or V3, one for
            // the other versions, and none for non-receive modes. Every package in the list shares
            // the same table array.
            var table = GetSpecialGroupBytes(registerList);
            IPackage package = null;
            //需要下发的包
            var listPackage = new List<IPackage>();

            switch (NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
            {
                case EquipmentConnectionMode.ReceiveDevice:
                case EquipmentConnectionMode.OldReceiveDevice:

                    if (chipCommon.ChipPlugin.VsFreqVersion == FreVerionEnum.V3)
                    {
                        package = new PackageRequestV4 { DataFour = table, TagAddr = 0xa2, Offset = (int)(0x400 + chipCommon.SelectIndex * AddrInterval) };
                        listPackage.Add(package);
                    }
                    else if (chipCommon.ChipPlugin.VsFreqVersion == FreVerionEnum.V2)
                    {
                        package = new PackageRequestV4 { DataFour = table, TagAddr = 0xa9, Offset = (int)GetScanAddr2(chipCommon) + 2048 };
                        listPackage.Add(package);

                    }
                    package = new PackageRequestV4 { DataFour = table, TagAddr = 0x1C };
                    // Appended whatever the version, so for V2 and V3 this write is queued second.
                    listPackage.Add(package);

                    break;
                case EquipmentConnectionMode.OnlineReceiveDevice:
                case EquipmentConnectionMode.OnlineOldReceiveDevice:

                    if (chipCommon.ChipPlugin.VsFreqVersion == FreVerionEnum.V3)
                    {
                        // Same addresses as the V3 and V2 online cases of GetSpecialGroupPackage.
                        listPackage.Add(new PackageRequestV3() { DataThree = table, ScanboardAddr = GetScanAddr((chipCommon.SelectIndex)) });
                    }
                    else if (chipCommon.ChipPlugin.VsFreqVersion == FreVerionEnum.V2)
                    {
                        listPackage.Add(new PackageRequestV3() { DataThree = table, ScanboardAddr = GetScanAddr2(chipCommon) + StartAddr2 });
                    }

                    package = new PackageRequestV3() { DataThree = table, ScanboardAddr = 0x1B00_0000 };
                    listPackage.Add(package);
                    break;
                case EquipmentConnectionMode.TransmitDevice:
                case EquipmentConnectionMode.OnlineTransmitDevice:
                case EquipmentConnectionMode.SerialDevice:
                case EquipmentConnectionMode.MCUDevice:
                default:
                    break;
            }
            return listPackage;
        }
        #endregion


        /// <summary>
        /// Encodes the registers at 8 bytes each, then lets GetPackages queue every write for the
        /// current mode into a new list.
        /// </summary>
        public static List<IPackage> GetSpecialNormalGroupPackages(List<Register> registerList, IChipCommon chipCommon)
        {
            var table = GetSpecialGroupBytes(registerList);
            var listPackage = new List<IPackage>();
            GetPackages(chipCommon, table, listPackage);
            return listPackage;
        }

        /// <summary>
        /// Appends to the caller's listPackage and returns that same list, so several register sets
        /// can be queued in order into one batch.
        /// </summary>
        public static List<IPackage> GetSpecialNormalGroupPackages2_1(List<Register> registerList, IChipCommon chipCommon, List<IPackage> listPackage)
        {
            var table = GetSpecialGroupBytes(registerList);
            GetPackages(chipCommon, table, listPackage);
            return listPackage;
        }

        /// <summary>
        /// Encodes each register list on its own and passes its array position to GetPackages2 as
        /// index. That position decides which list is also written to 0x1B00_0000 and, for the Old
        /// version, which 8 KiB slot it lands in. Appends to, and returns, the caller's list.
        /// </summary>
        public static List<IPackage> GetSpecialNormalGroupPackages2_1(List<Register>[] registerLists, IChipCommon chipCommon, List<IPackage> listPackage)
        {
            var index = 0;
            foreach (var registerList in registerLists)
            {
                var table = GetSpecialGroupBytes(registerList);
                GetPackages2(chipCommon, table, listPackage, index);
                index++;
            }
            return listPackage;
        }

        #region 多组数据的获取
        /// <summary>
        /// Only appends to listPackage, and the order of the adds is the order the writes are
        /// queued. Receive modes add the version-specific V4 write for V3 or V2, then the tag 0x1C
        /// write. Online modes add the steps below, and other modes add nothing.
        /// </summary>
        private static void GetPackages(IChipCommon chipCommon, byte[] data, List<IPackage> listPackage)
        {
            switch (NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
            {
                case EquipmentConnectionMode.ReceiveDevice:
                case EquipmentConnectionMode.OldReceiveDevice:
                    if (chipCommon.ChipPlugin.VsFreqVersion == FreVerionEnum.V3)
                    {
                        // V3 receive offset, as in GetSpecialGroupPackage: 0x400 + SelectIndex *
                        // 0x10000.
                        listPackage.Add(new PackageRequestV4 { DataFour = data, TagAddr = 0xa2, Offset = (int)(0x400 + chipCommon.SelectIndex * AddrInterval) });
                    }
                    else if (chipCommon.ChipPlugin.VsFreqVersion == FreVerionEnum.V2)
                    {
                        listPackage.Add(new PackageRequestV4 { DataFour = data, TagAddr = 0xa9, Offset = (int)GetScanAddr2(chipCommon) + 2048 });
                    }
                    // Queued in receive modes for every version, after any version-specific write.
                    listPackage.Add(new PackageRequestV4 { DataFour = data, TagAddr = 0x1C });
                    break;
                case EquipmentConnectionMode.OnlineReceiveDevice:
                case EquipmentConnectionMode.OnlineOldReceiveDevice:
                    // In every online receive mode these two packets are queued first, whatever
                    // VsFreqVersion is, and they always use the V3 request type.
                    listPackage.Add(new PackageRequestV3() { DataThree = data, ScanboardAddr = 0x1B000000 });
                    listPackage.Add(new PackageRequestV3() { DataThree = data, ScanboardAddr = 0x3720_0E80 });
                    if (chipCommon.ChipPlugin.VsFreqVersion == FreVerionEnum.V3)
                    {
                        // Payloads over 1024 bytes go out in two writes: the first 1024 bytes at
                        // the scan address and the rest 0x2000 higher. Example: 1536 bytes (192
                        // registers) at SelectIndex 0 become 1024 bytes at 0x3700_0000 and 512
                        // bytes at 0x3700_2000. The remainder is not split again, and exactly 1024
                        // bytes still go as one write.
                        if (data.Length > 1024)
                        {
                            var senddata = new byte[1024];
                            Array.Copy(data, senddata, 1024);
                            listPackage.Add(new PackageRequestV3() { DataThree = senddata, ScanboardAddr = GetScanAddr((chipCommon.SelectIndex)) });

                            senddata = new byte[data.Length - 1024];
                            Array.Copy(data, 1024, senddata, 0, data.Length - 1024);
                            listPackage.Add(new PackageRequestV3() { DataThree = senddata, ScanboardAddr = GetScanAddr((chipCommon.SelectIndex)) + 0x2000 });
                        }
                        else
                        {
                            listPackage.Add(new PackageRequestV3() { DataThree = data, ScanboardAddr = GetScanAddr((chipCommon.SelectIndex)) });
                        }
                    }
                    else if (chipCommon.ChipPlugin.VsFreqVersion == FreVerionEnum.V2)
                    {
                        // The V2 online write is never split, whatever its length.
                        listPackage.Add(new PackageRequestV3() { DataThree = data, ScanboardAddr = GetScanAddr2(chipCommon) + StartAddr2 });
                    }
                    else if (chipCommon.ChipPlugin.VsFreqVersion == FreVerionEnum.Old)
                    {
                        // Old addressing uses the 8 KiB slots of GetScanAddr2_1 instead of 64 KiB
                        // ones, e.g. SelectIndex 3 gives 0x3700_6000.
                        listPackage.Add(new PackageRequestV3() { DataThree = data, ScanboardAddr = GetScanAddr2_1(chipCommon.SelectIndex) });
                    }

                    // A VsFreqVersion other than V3, V2 or Old leaves only the two leading writes.
                    break;
                case EquipmentConnectionMode.TransmitDevice:
                case EquipmentConnectionMode.OnlineTransmitDevice:
                case EquipmentConnectionMode.SerialDevice:
                case EquipmentConnectionMode.MCUDevice:
                default:
                    break;
            }
        }

        /// <summary>
        /// Same shape as GetPackages, but for one group out of several, with index as the group's
        /// position in the caller's array. In receive modes every group queues the same writes as
        /// in GetPackages, whatever index is.
        /// </summary>
        private static void GetPackages2(IChipCommon chipCommon, byte[] data, List<IPackage> listPackage, int index)
        {
            switch (NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
            {
                case EquipmentConnectionMode.ReceiveDevice:
                case EquipmentConnectionMode.OldReceiveDevice:

                    if (chipCommon.ChipPlugin.VsFreqVersion == FreVerionEnum.V3)
                    {
                        listPackage.Add(new PackageRequestV4 { DataFour = data, TagAddr = 0xa2, Offset = (int)(0x400 + chipCommon.SelectIndex * AddrInterval) });
                    }
                    else if (chipCommon.ChipPlugin.VsFreqVersion == FreVerionEnum.V2)
                    {
                        listPackage.Add(new PackageRequestV4 { DataFour = data, TagAddr = 0xa9, Offset = (int)GetScanAddr2(chipCommon) + 2048 });
                    }
                    listPackage.Add(new PackageRequestV4 { DataFour = data, TagAddr = 0x1C });

                    break;
                case EquipmentConnectionMode.OnlineReceiveDevice:
                case EquipmentConnectionMode.OnlineOldReceiveDevice:

                    #region 第一包
                    // Only the group whose position equals SelectIndex is written to 0x1B00_0000,
                    // so across the loop in GetSpecialNormalGroupPackages2_1 at most one such
                    // write is queued. The 0x3720_0E80 write that GetPackages adds is not queued
                    // on this path.
                    if (chipCommon.SelectIndex == index)
                    {
                        listPackage.Add(new PackageRequestV3() { DataThree = data, ScanboardAddr = 0x1B00_0000 });
                    }
                    #endregion

                    #region 第二包
                    // Same 1024-byte split as GetPackages, with the scan address taken from
                    // SelectIndex.
                    if (chipCommon.ChipPlugin.VsFreqVersion == FreVerionEnum.V3)
                    {
                        if (data.Length > 1024)
                        {
                            var senddata = new byte[1024];
                            Array.Copy(data, senddata, 1024);
                            listPackage.Add(new PackageRequestV3() { DataThree = senddata, ScanboardAddr = GetScanAddr((chipCommon.SelectIndex)) });

                            senddata = new byte[data.Length - 1024];
                            Array.Copy(data, 1024, senddata, 0, data.Length - 1024);
                            listPackage.Add(new PackageRequestV3() { DataThree = senddata, ScanboardAddr = GetScanAddr((chipCommon.SelectIndex)) + 0x2000 });
                        }
                        else
                        {
                            listPackage.Add(new PackageRequestV3() { DataThree = data, ScanboardAddr = GetScanAddr((chipCommon.SelectIndex)) });
                        }
                    }
                    else if (chipCommon.ChipPlugin.VsFreqVersion == FreVerionEnum.V2)
                    {
                        listPackage.Add(new PackageRequestV3() { DataThree = data, ScanboardAddr = GetScanAddr2(chipCommon) + StartAddr2 });
                    }
                    else if (chipCommon.ChipPlugin.VsFreqVersion == FreVerionEnum.Old)
                    {
                        // The Old version puts each group in its own 8 KiB slot by position: index
                        // 2 gives 0x3700_0000 + 2 * 8192 = 0x3700_4000.
                        listPackage.Add(new PackageRequestV3() { DataThree = data, ScanboardAddr = GetScanAddr2_1(index) });
                    }

                    break;
                #endregion
                case EquipmentConnectionMode.TransmitDevice:
                case EquipmentConnectionMode.OnlineTransmitDevice:
                case EquipmentConnectionMode.SerialDevice:
                case EquipmentConnectionMode.MCUDevice:
                default:
                    break;
            }
        }



        #endregion

        #region 刷新一块箱体的数据
        /// <summary>
        /// 第95  96组特殊处理
        /// </summary>
        /// <param name="registerList"></param>
        /// <param name="chipCommon"></param>
        /// <returns></returns>
        public static List<IPackage> GetSpecialGroupPackages(List<Register> registerList, IChipCommon chipCommon)
        {
            // Encodes only R, G and B, 6 bytes per register, so 10 registers give 60 bytes. The
            // table is then queued through GetPackages exactly as the 8-byte variants are.
            var table = GetSpecialGroupBytesOfSixRegister(registerList);
            var lst = new List<IPackage>();
            GetPackages(chipCommon, table, lst);

            //最后加上刷新的指令
            switch (NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
            {
                case EquipmentConnectionMode.ReceiveDevice:
                case EquipmentConnectionMode.OldReceiveDevice:

                    // Receive form: a two-byte payload 01 00 under tag 0x94 with Offset -1. The
                    // online form is the single byte 01 at 0x0100_0090. Other modes get no
                    // refresh, and GetPackages adds nothing for them either, so the list comes
                    // back empty.
                    lst.Add(new PackageRequestV4 { DataFour = new byte[] { 0x01, 0x00 }, TagAddr = 0x94, Offset = -1 });
                    break;
                case EquipmentConnectionMode.OnlineReceiveDevice:
                case EquipmentConnectionMode.OnlineOldReceiveDevice:

                    lst.Add(new PackageRequestV3() { DataThree = new byte[] { 0x01 }, ScanboardAddr = 0x0100_0090 });
                    break;
                case EquipmentConnectionMode.TransmitDevice:
                case EquipmentConnectionMode.OnlineTransmitDevice:
                case EquipmentConnectionMode.SerialDevice:
                case EquipmentConnectionMode.MCUDevice:
                default:
                    break;
            }
            return lst;
        }
        #endregion

        #region 帧切换

        /// <summary>
        /// 帧切换
        /// </summary>
        /// <returns></returns>
        public static IPackage GetFramChage()
        {
            // Builds one write of a single zero byte, under tag 0xA3 with Offset -1 or at
            // 0x0100_00C1 online. Both forms carry SleepTime 1200, and any other mode returns
            // null.
            IPackage package = null;
            switch (NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
            {
                case EquipmentConnectionMode.ReceiveDevice:
                case EquipmentConnectionMode.OldReceiveDevice:
                    package = new PackageRequestV4 { DataFour = new byte[1], TagAddr = 0xa3, Offset = -1, SleepTime = 1200 };
                    break;
                case EquipmentConnectionMode.OnlineReceiveDevice:
                case EquipmentConnectionMode.OnlineOldReceiveDevice:
                    package = new PackageRequestV3() { DataThree = new byte[1], ScanboardAddr = 0x0100_00C1, SleepTime = 1200 };
                    break;
                case EquipmentConnectionMode.TransmitDevice:
                case EquipmentConnectionMode.OnlineTransmitDevice:
                case EquipmentConnectionMode.SerialDevice:
                case EquipmentConnectionMode.MCUDevice:
                default:
                    break;
            }
            return package;
        }
        #endregion

        #region 老方式的

        /// <summary>
        /// 根据扫描索引获取扫描地址
        /// </summary>
        /// <param name="selcetIndex"></param>
        /// <returns></returns>
        public static uint GetScanAddr2_1(int selcetIndex)
        {
            // Steps of 8 KiB (8 * 1024) from StartAddr, computed in long and truncated to uint:
            // index 3 gives 0x3700_0000 + 0x6000 = 0x3700_6000. The step equals the 0x2000 offset
            // that GetPackages uses for the second half of a split V3 payload.
            return (uint)(ChipRegisterHelper.StartAddr + selcetIndex * 8 * 1024);
        }
        #endregion
        #region

        /// <summary>
        ///  获取一串数据的传包
        /// </summary>
        /// <param name="registerList"></param>
        /// <returns></returns>
        public static IPackage GetSpecialGroupPackage(List<Register> registerList)
        {
            // Version-independent variant that always uses the fixed location: tag 0x1C in receive
            // modes, 0x1B00_0000 online, and null for other modes.
            var table = GetSpecialGroupBytes(registerList);
            IPackage package = null;
            switch (NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
            {
                case EquipmentConnectionMode.ReceiveDevice:
                case EquipmentConnectionMode.OldReceiveDevice:
                    package = new PackageRequestV4 { DataFour = table, TagAddr = 0x1C };
                    break;
                case EquipmentConnectionMode.OnlineReceiveDevice:
                case EquipmentConnectionMode.OnlineOldReceiveDevice:
                    package = new PackageRequestV3() { DataThree = table, ScanboardAddr = 0x1B00_0000 };
                    break;
                case EquipmentConnectionMode.TransmitDevice:
                case EquipmentConnectionMode.OnlineTransmitDevice:
                case EquipmentConnectionMode.SerialDevice:
                case EquipmentConnectionMode.MCUDevice:
                default:
                    break;
            }
            return package;
        }
        #endregion


        #region 带参的方法
        /// <summary>
        /// 获取指定地址，起始位置结束位置，偏移量的传包
        /// </summary>
        /// <param name="registerList"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="address"></param>
        /// <param name="tag"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static IPackage GetSpecialGroupPackage(List<Register> registerList, int start, int end, uint address, uint tag, int offset)
        {
            // GetSpecialGroupBytes returns null for an invalid range, and the package is then
            // still built with null data. address is used only in online modes, and tag and offset
            // only in receive modes.
            var table = GetSpecialGroupBytes(registerList, start, end);
            IPackage package = null;
            switch (NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
            {
                case EquipmentConnectionMode.ReceiveDevice:
                case EquipmentConnectionMode.OldReceiveDevice:
                    package = new PackageRequestV4 { DataFour = table, TagAddr = tag, Offset = offset };
                    break;
                case EquipmentConnectionMode.OnlineReceiveDevice:
                case EquipmentConnectionMode.OnlineOldReceiveDevice:
                    package = new PackageRequestV3() { DataThree = table, ScanboardAddr = address };
                    break;
                case EquipmentConnectionMode.TransmitDevice:
                case EquipmentConnectionMode.OnlineTransmitDevice:
                case EquipmentConnectionMode.SerialDevice:
                case EquipmentConnectionMode.MCUDevice:
                default:
                    break;
            }
            return package;
        }

        /// <summary>
        /// 获取指定地址，偏移量的传包
        /// </summary>
        /// <param name="registerList"></param>
        /// <param name="address"></param>
        /// <param name="tag"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static IPackage GetSpecialGroupPackage(List<Register> registerList, uint address, uint tag, int offset)
        {
            // Only one addressing is used per call: address in online modes, tag and offset in
            // receive modes.
            var table = GetSpecialGroupBytes(registerList);
            IPackage package = null;
            switch (NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
            {
                case EquipmentConnectionMode.ReceiveDevice:
                case EquipmentConnectionMode.OldReceiveDevice:
                    package = new PackageRequestV4 { DataFour = table, TagAddr = tag, Offset = offset };
                    break;
                case EquipmentConnectionMode.OnlineReceiveDevice:
                case EquipmentConnectionMode.OnlineOldReceiveDevice:
                    package = new PackageRequestV3() { DataThree = table, ScanboardAddr = address };
                    break;
                case EquipmentConnectionMode.TransmitDevice:
                case EquipmentConnectionMode.OnlineTransmitDevice:
                case EquipmentConnectionMode.SerialDevice:
                case EquipmentConnectionMode.MCUDevice:
                default:
                    break;
            }
            return package;
        }

        /// <summary>
        ///  获取指定地址，偏移量的传包
        /// </summary>
        /// <param name="data"></param>
        /// <param name="address"></param>
        /// <param name="tag"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static IPackage GetSpecialGroupPackage(byte[] data, uint address, uint tag, int offset)
        {
            // Sends the caller's bytes as given, without encoding them.
            IPackage package = null;
            switch (NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
            {
                case EquipmentConnectionMode.ReceiveDevice:
                case EquipmentConnectionMode.OldReceiveDevice:
                    package = new PackageRequestV4 { DataFour = data, TagAddr = tag, Offset = offset };
                    break;
                case EquipmentConnectionMode.OnlineReceiveDevice:
                case EquipmentConnectionMode.OnlineOldReceiveDevice:
                    package = new PackageRequestV3() { DataThree = data, ScanboardAddr = address };
                    break;
                case EquipmentConnectionMode.TransmitDevice:
                case EquipmentConnectionMode.OnlineTransmitDevice:
                case EquipmentConnectionMode.SerialDevice:
                case EquipmentConnectionMode.MCUDevice:
                default:
                    break;
            }
            return package;
        }

        /// <summary>
        /// 获取单个寄存器指定地址，偏移量的传包
        /// </summary>
        /// <param name="reg"></param>
        /// <param name="address"></param>
        /// <param name="tag"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static IPackage GetSpecialGroupPackage(Register reg, uint address, uint tag, int offset)
        {
            // An 8-byte table with only R, G and B filled, low byte first. Bytes 6 and 7 stay 0,
            // so V is not sent.
            var table = new byte[8];

            table[0] = (byte)((reg.R & 0xff));
            table[1] = (byte)((reg.R & 0xff00) >> 8);

            table[2] = (byte)((reg.G & 0xff));
            table[3] = (byte)((reg.G & 0xff00) >> 8);

            table[4] = (byte)((reg.B & 0xff));
            table[5] = (byte)((reg.B & 0xff00) >> 8);

            IPackage package = null;
            switch (NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
            {
                case EquipmentConnectionMode.ReceiveDevice:
                case EquipmentConnectionMode.OldReceiveDevice:
                    package = new PackageRequestV4 { DataFour = table, TagAddr = tag, Offset = offset };
                    break;
                case EquipmentConnectionMode.OnlineReceiveDevice:
                case EquipmentConnectionMode.OnlineOldReceiveDevice:
                    package = new PackageRequestV3() { DataThree = table, ScanboardAddr = address };
                    break;
                case EquipmentConnectionMode.TransmitDevice:
                case EquipmentConnectionMode.OnlineTransmitDevice:
                case EquipmentConnectionMode.SerialDevice:
                case EquipmentConnectionMode.MCUDevice:
                default:
                    break;
            }
            return package;
        }
        #endregion

        #region 获取数据
        /// <summary>
        /// 特殊模式 ，获取16级数据组一串字节
        /// </summary>
        /// <param name="registerList"></param>
        /// <returns></returns>
        public static byte[] GetSpecialGroupBytes(List<Register> registerList)
        {
            // Each register takes 8 bytes: R, G, B and V, each as low byte then high byte, and
            // only the low 16 bits of each field are kept. Example: R = 0x1234 gives table[0] =
            // 0x34 and table[1] = 0x12. An empty list gives an empty array.
            var table = new byte[registerList.Count * 8];
            for (int i = 0; i < registerList.Count; i++)
            {
                table[i * 8] = (byte)((registerList[i].R & 0xff));
                table[(i * 8) + 1] = (byte)((registerList[i].R & 0xff00) >> 8);

                table[(i * 8) + 2] = (byte)((registerList[i].G & 0xff));
                table[(i * 8) + 3] = (byte)((registerList[i].G & 0xff00) >> 8);

                table[(i * 8) + 4] = (byte)((registerList[i].B & 0xff));
                table[(i * 8) + 5] = (byte)((registerList[i].B & 0xff00) >> 8);

                table[(i * 8) + 6] = (byte)((registerList[i].V & 0xff));
                table[(i * 8) + 7] = (byte)((registerList[i].V & 0xff00) >> 8);
            }
            return table;
        }

        /// <summary>
        /// 特殊处理
        /// </summary>
        /// <param name="registerList"></param>
        /// <returns></returns>
        public static byte[] GetSpecialGroupBytesOfSixRegister(List<Register> registerList)
        {
            // Same layout as GetSpecialGroupBytes without the V pair, so register i starts at i *
            // 6.
            var table = new byte[registerList.Count * 6];
            for (int i = 0; i < registerList.Count; i++)
            {
                table[i * 6] = (byte)((registerList[i].R & 0xff));
                table[(i * 6) + 1] = (byte)((registerList[i].R & 0xff00) >> 8);

                table[(i * 6) + 2] = (byte)((registerList[i].G & 0xff));
                table[(i * 6) + 3] = (byte)((registerList[i].G & 0xff00) >> 8);

                table[(i * 6) + 4] = (byte)((registerList[i].B & 0xff));
                table[(i * 6) + 5] = (byte)((registerList[i].B & 0xff00) >> 8);

            }
            return table;
        }

        /// <summary>
        /// 特殊模式 ，获取16级数据组一段字节(左闭右开)
        /// </summary>
        /// <param name="registerList"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public static byte[] GetSpecialGroupBytes(List<Register> registerList, int start, int end)
        {
            // Accepts only 0 <= start <= end <= Count and returns null for anything else. The
            // table is sized for the whole list, but only registers in [start, end) are written,
            // at their usual offsets. All other bytes stay 0, as do the V bytes even inside the
            // range. Example: 4 registers with start 1 and end 3 give 32 bytes, with R, G and B at
            // bytes 8-13 and 16-21.
            if (start >= 0 && end <= registerList.Count && start <= end && end >= 0)
            {
                var table = new byte[registerList.Count * 8];
                for (int i = start; i < end; i++)
                {
                    table[i * 8] = (byte)((registerList[i].R & 0xff));
                    table[(i * 8) + 1] = (byte)((registerList[i].R & 0xff00) >> 8);

                    table[(i * 8) + 2] = (byte)((registerList[i].G & 0xff));
                    table[(i * 8) + 3] = (byte)((registerList[i].G & 0xff00) >> 8);

                    table[(i * 8) + 4] = (byte)((registerList[i].B & 0xff));
                    table[(i * 8) + 5] = (byte)((registerList[i].B & 0xff00) >> 8);
                }
                return table;
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// 获取十六路产品一组寄存器值  16级 
        /// </summary>
        /// <param name="regiseteIndex"></param>
        /// <param name="registers"></param>
        /// <returns></returns>
        public static byte[] GetOneGroupBytes(int regiseteIndex, List<Register> registers)
        {
            // Only the upper bound is tested: null or an index past the end returns null, while a
            // negative index reaches the list indexer. The bytes match one 8-byte entry of
            // GetSpecialGroupBytes.
            if (registers == null || regiseteIndex > registers.Count - 1)
            {
                return null;
            }
            else
            {
                var registerValueArray = new byte[8];
                registerValueArray[0] = (byte)registers[regiseteIndex].R;
                registerValueArray[1] = (byte)(registers[regiseteIndex].R >> 8);

                registerValueArray[2] = (byte)registers[regiseteIndex].G;
                registerValueArray[3] = (byte)(registers[regiseteIndex].G >> 8);

                registerValueArray[4] = (byte)registers[regiseteIndex].B;
                registerValueArray[5] = (byte)(registers[regiseteIndex].B >> 8);

                registerValueArray[6] = (byte)registers[regiseteIndex].V;
                registerValueArray[7] = (byte)(registers[regiseteIndex].V >> 8);

                return registerValueArray;
            }
        }

        /// <summary>
        /// 获取十六路产品一组寄存器值  16级 
        /// </summary>
        /// <param name="regiseteIndex"></param>
        /// <param name="registers"></param>
        /// <returns></returns>
        public static byte[] GetOneGroupBytes(int regiseteIndex, RegValueGroup[] registers)
        {
            // RegValueGroup variant, writing Red, Green, Blue and VRed in the same 8-byte order.
            if (registers == null || regiseteIndex > registers.Length - 1)
            {
                return null;
            }
            else
            {
                var registerValueArray = new byte[8];
                registerValueArray[0] = (byte)registers[regiseteIndex].Red;
                registerValueArray[1] = (byte)(registers[regiseteIndex].Red >> 8);

                registerValueArray[2] = (byte)registers[regiseteIndex].Green;
                registerValueArray[3] = (byte)(registers[regiseteIndex].Green >> 8);

                registerValueArray[4] = (byte)registers[regiseteIndex].Blue;
                registerValueArray[5] = (byte)(registers[regiseteIndex].Blue >> 8);

                registerValueArray[6] = (byte)registers[regiseteIndex].VRed;
                registerValueArray[7] = (byte)(registers[regiseteIndex].VRed >> 8);

                return registerValueArray;
            }
        }

        /// <summary>
        /// 获取ICND2076所有寄存器的值。寄存器分组
        /// </summary>
        /// <param name="scanboard"></param>
        /// <returns></returns>
        public static byte[] GetICND2076CroupsBytes(ReceiverCard scanboard)
        {
            // Returns null for a null card and for a missing or empty group array. Each group
            // becomes one 8-byte entry at i * 8, built by GetSendDataBytes from the group's
            // position and the 48-bit value from GetValue; VRed is not used.
            if (scanboard == null || scanboard.ConstData.ChipRegisterGroups == null
                || scanboard.ConstData.ChipRegisterGroups.Length == 0)
            {
                return null;
            }
            var constData = scanboard.ConstData;
            var table = new byte[constData.ChipRegisterGroups.Length * 8];
            for (int i = 0; i < constData.ChipRegisterGroups.Length; i++)
            {
                // The position serves as the register address, and only its low 4 bits survive
                // GetSendDataBytes, so positions 0 and 16 would carry the same address bits.
                var data = GetSendDataBytes(i, GetValue(constData.ChipRegisterGroups[i]));
                // The encoded block is always 8 bytes, so the copy fills exactly slot i.
                Array.Copy(data, 0, table, i * 8, data.Length);
            }
            return table;
        }

        /// <summary>
        /// 获取my9758a所有寄存器的值。寄存器分组
        /// </summary>
        /// <param name="scanboard"></param>
        /// <returns></returns>
        public static byte[] GetMY9758ACroupsBytes(ReceiverCard scanboard)
        {
            // The result has 5 slots of 8 bytes (9 - 4 = 5). Both loops visit i = 2, 3, 4, 5 and
            // 8, skipping 6 and 7. Positions 2-5 fill slots 0-3 from their own groups, and i = 8
            // fills slot 4 (8 - 4).
            var specialStart = 2;//特殊处理的起始位置
            var specialRegCount = 4;//包含的寄存器个数
            var regvalue = new byte[(9 - specialRegCount) * 8];//我们需要的数据

            // Chooses the branch by the value UIntOperation.GetBitsValue returns for group 6's
            // Blue with arguments 15 and 8. If it is nonzero, Part1 fills slot 4 from group 8. If
            // it is zero, Part2 fills slot 4 from group 2 again, so slots 0 and 4 hold the same
            // bytes. Groups 0, 1, 6 and 7 are never copied; group 6 is always read, and the
            // nonzero branch also reads group 8.
            if (UIntOperation.GetBitsValue(scanboard.ConstData.ChipRegisterGroups[6].Blue, 15, 8) != 0)
            {
                for (int i = specialStart; i < 9; i++)
                {
                    if (!(i == 6 || i == 7))
                    {
                        JudgeGetSpecialGroupBytesPart1(scanboard.ConstData, specialStart, specialRegCount, regvalue, i);
                    }
                }
            }
            else
            {
                for (int i = specialStart; i < 9; i++)
                {
                    if (!(i == 6 || i == 7))//这8个无效
                    {
                        JudgeGetSpecialGroupBytesPart2(scanboard.ConstData, specialStart, specialRegCount, regvalue, i);
                    }
                }
            }
            return regvalue;
        }

        /// <summary>
        /// 获取MB15864所有寄存器的值。寄存器分组
        /// </summary>
        /// <param name="scanboard"></param>
        /// <returns></returns>
        public static byte[] GetMBI5864CroupsBytes(ReceiverCard scanboard)
        {
            // Returns null for a null card or empty groups. Each group becomes an 8-byte entry
            // (Red, Green, Blue, VRed, low byte first), but groups 0 and 1 trade places: group 0
            // goes to bytes 8-15 and group 1 to bytes 0-7, while groups 2 onward stay at i * 8. At
            // least two groups are expected, because group 0 is written into the second slot.
            if (scanboard == null || scanboard.ConstData.ChipRegisterGroups == null
                || scanboard.ConstData.ChipRegisterGroups.Length == 0)
            {
                return null;
            }

            var regGroup = scanboard.ConstData.ChipRegisterGroups;
            var table = new byte[regGroup.Length * 8];
            for (int i = 0; i < scanboard.ConstData.ChipRegisterGroups.Length; i++)
            {
                if (i == 0 || i == 1)  //寄存器地址1  与寄存器地址2 交互
                {
                    // (1 - i) maps i = 0 to slot 1 and i = 1 to slot 0.
                    table[(1 - i) * 8] = (byte)((scanboard.ConstData.ChipRegisterGroups[i].Red) & 0xff);
                    table[((1 - i) * 8) + 1] = (byte)((scanboard.ConstData.ChipRegisterGroups[i].Red >> 8) & 0xff);

                    table[((1 - i) * 8) + 2] = (byte)((scanboard.ConstData.ChipRegisterGroups[i].Green) & 0xff);  ;
                    table[((1 - i) * 8) + 3] = (byte)((scanboard.ConstData.ChipRegisterGroups[i].Green >> 8) & 0xff);

                    table[((1 - i) * 8) + 4] = (byte)((scanboard.ConstData.ChipRegisterGroups[i].Blue) & 0xff);  ;
                    table[((1 - i) * 8) + 5] = (byte)((scanboard.ConstData.ChipRegisterGroups[i].Blue >> 8) & 0xff);

                    table[((1 - i) * 8) + 6] = (byte)((scanboard.ConstData.ChipRegisterGroups[i].VRed) & 0xff);
                    table[((1 - i) * 8) + 7] = (byte)((scanboard.ConstData.ChipRegisterGroups[i].VRed >> 8) & 0xff);
                }
                else                         //寄存器地址3--26  15级
                {
                    // Positions 2 and up keep their own slot, e.g. group 3 fills bytes 24-31.
                    table[i * 8] = (byte)(scanboard.ConstData.ChipRegisterGroups[i].Red & 0xff);
                    table[i * 8 + 1] = (byte)((scanboard.ConstData.ChipRegisterGroups[i].Red >> 8) & 0xff);

                    table[(i * 8) + 2] = (byte)(scanboard.ConstData.ChipRegisterGroups[i].Green & 0xff);
                    table[(i * 8) + 3] = (byte)((scanboard.ConstData.ChipRegisterGroups[i].Green >> 8) & 0xff);

                    table[(i * 8) + 4] = (byte)(scanboard.ConstData.ChipRegisterGroups[i].Blue & 0xff);
                    table[(i * 8) + 5] = (byte)((scanboard.ConstData.ChipRegisterGroups[i].Blue >> 8) & 0xff);

                    table[(i * 8) + 6] = (byte)(scanboard.ConstData.ChipRegisterGroups[i].VRed & 0xff);
                    table[(i * 8) + 7] = (byte)((scanboard.ConstData.ChipRegisterGroups[i].VRed >> 8) & 0xff);
                }
            }
            return table;
        }

        /// <summary>
        /// 处理第三方芯片特殊组下发字节流
        /// </summary>
        /// <param name="receiverConstData"></param>
        /// <param name="specialStart"></param>
        /// <param name="specialRegCount"></param>
        /// <param name="regvalue"></param>
        /// <param name="i"></param>
        private static void JudgeGetSpecialGroupBytesPart2(ReceiverCardConstData receiverConstData, int specialStart, int specialRegCount, byte[] regvalue, int i)
        {
            // Slot 4 (8 - specialRegCount) takes group 2, not group 8.
            if (i == 8)
            {
                regvalue[(i - specialRegCount) * 8] = (byte)(receiverConstData.ChipRegisterGroups[2].Red);
                regvalue[(i - specialRegCount) * 8 + 1] = (byte)(receiverConstData.ChipRegisterGroups[2].Red >> 8);

                regvalue[(i - specialRegCount) * 8 + 2] = (byte)(receiverConstData.ChipRegisterGroups[2].Green);
                regvalue[(i - specialRegCount) * 8 + 3] = (byte)(receiverConstData.ChipRegisterGroups[2].Green >> 8);

                regvalue[(i - specialRegCount) * 8 + 4] = (byte)(receiverConstData.ChipRegisterGroups[2].Blue);
                regvalue[(i - specialRegCount) * 8 + 5] = (byte)(receiverConstData.ChipRegisterGroups[2].Blue >> 8);

                regvalue[(i - specialRegCount) * 8 + 6] = (byte)(receiverConstData.ChipRegisterGroups[2].VRed);
                regvalue[(i - specialRegCount) * 8 + 7] = (byte)(receiverConstData.ChipRegisterGroups[2].VRed >> 8);
            }
            else
            {

                // Other positions go to slot i - specialStart, so positions 2-5 fill slots 0-3.
                regvalue[(i - specialStart) * 8] = (byte)(receiverConstData.ChipRegisterGroups[i].Red);
                regvalue[(i - specialStart) * 8 + 1] = (byte)(receiverConstData.ChipRegisterGroups[i].Red >> 8);

                regvalue[(i - specialStart) * 8 + 2] = (byte)(receiverConstData.ChipRegisterGroups[i].Green);
                regvalue[(i - specialStart) * 8 + 3] = (byte)(receiverConstData.ChipRegisterGroups[i].Green >> 8);

                regvalue[(i - specialStart) * 8 + 4] = (byte)(receiverConstData.ChipRegisterGroups[i].Blue);
                regvalue[(i - specialStart) * 8 + 5] = (byte)(receiverConstData.ChipRegisterGroups[i].Blue >> 8);

                regvalue[(i - specialStart) * 8 + 6] = (byte)(receiverConstData.ChipRegisterGroups[i].VRed);
                regvalue[(i - specialStart) * 8 + 7] = (byte)(receiverConstData.ChipRegisterGroups[i].VRed >> 8);
            }
        }

        /// <summary>
        /// 处理第三方芯片特殊组下发字节流
        /// </summary>
        /// <param name="receiverConstData"></param>
        /// <param name="specialStart"></param>
        /// <param name="specialRegCount"></param>
        /// <param name="regvalue"></param>
        /// <param name="i"></param>
        private static void JudgeGetSpecialGroupBytesPart1(ReceiverCardConstData receiverConstData, int specialStart, int specialRegCount, byte[] regvalue, int i)
        {
            // Differs from Part2 only here: slot 4 takes group 8 itself.
            if (i == 8)
            {
                regvalue[(i - specialRegCount) * 8] = (byte)(receiverConstData.ChipRegisterGroups[i].Red);
                regvalue[(i - specialRegCount) * 8 + 1] = (byte)(receiverConstData.ChipRegisterGroups[i].Red >> 8);

                regvalue[(i - specialRegCount) * 8 + 2] = (byte)(receiverConstData.ChipRegisterGroups[i].Green);
                regvalue[(i - specialRegCount) * 8 + 3] = (byte)(receiverConstData.ChipRegisterGroups[i].Green >> 8);

                regvalue[(i - specialRegCount) * 8 + 4] = (byte)(receiverConstData.ChipRegisterGroups[i].Blue);
                regvalue[(i - specialRegCount) * 8 + 5] = (byte)(receiverConstData.ChipRegisterGroups[i].Blue >> 8);

                regvalue[(i - specialRegCount) * 8 + 6] = (byte)(receiverConstData.ChipRegisterGroups[i].VRed);
                regvalue[(i - specialRegCount) * 8 + 7] = (byte)(receiverConstData.ChipRegisterGroups[i].VRed >> 8);
            }
            else
            {

                regvalue[(i - specialStart) * 8] = (byte)(receiverConstData.ChipRegisterGroups[i].Red);
                regvalue[(i - specialStart) * 8 + 1] = (byte)(receiverConstData.ChipRegisterGroups[i].Red >> 8);

                regvalue[(i - specialStart) * 8 + 2] = (byte)(receiverConstData.ChipRegisterGroups[i].Green);
                regvalue[(i - specialStart) * 8 + 3] = (byte)(receiverConstData.ChipRegisterGroups[i].Green >> 8);

                regvalue[(i - specialStart) * 8 + 4] = (byte)(receiverConstData.ChipRegisterGroups[i].Blue);
                regvalue[(i - specialStart) * 8 + 5] = (byte)(receiverConstData.ChipRegisterGroups[i].Blue >> 8);

                regvalue[(i - specialStart) * 8 + 6] = (byte)(receiverConstData.ChipRegisterGroups[i].VRed);
                regvalue[(i - specialStart) * 8 + 7] = (byte)(receiverConstData.ChipRegisterGroups[i].VRed >> 8);
            }
        }

        /// <summary>
        /// 获取2076某个寄存器的下发字节流 使用_2076数据块
        /// </summary>
        /// <param name="regAddr">寄存器地址</param>
        /// <param name="regData">寄存器值(48bit)</param>
        /// <returns></returns>
        private static byte[] GetSendDataBytes(int regAddr, ulong regData)
        {
            // Packs a 48-bit value into three little-endian 16-bit words (bits 47-32, 31-16 and
            // 15-0) in bytes 0-5. The register address goes into bits 8-11 of the first word and a
            // 4-bit checksum into bits 12-15. Bytes 6 and 7 stay 0.
            ushort wTmp;
            byte[] bData = new byte[8];

            wTmp = (ushort)(regData >> 32);
            // Clears bits 8-11 and ORs in regAddr << 8; the next line clears bits 12-15, so only
            // the low 4 bits of regAddr remain. Example: top word 0x0123 with regAddr 5 becomes
            // 0x0523, giving byte 0 = 0x23 and byte 1 = 0x05.
            wTmp = (ushort)((wTmp & 0xf0ff) | (regAddr << 8)); //将寄存器地址写进去
            wTmp = (ushort)(wTmp & 0xfff); //清除高四位 校验和
            bData[0] = (byte)(wTmp & 0xff);
            bData[1] = (byte)((wTmp >> 8) & 0xff);

            wTmp = (ushort)((regData >> 16) & 0xffff);
            bData[2] = (byte)(wTmp & 0xff);
            bData[3] = (byte)((wTmp >> 8) & 0xff);

            wTmp = (ushort)(regData & 0xffff);
            bData[4] = (byte)(wTmp & 0xff);
            bData[5] = (byte)((wTmp >> 8) & 0xff);

            // The checksum covers all 8 bytes while the top nibble of byte 1 is still 0.
            // Continuing the example with the other two words 0, the bytes 23 05 00 00 00 00 00 00
            // give (2 xor 3) xor (0 xor 5) = 4.
            byte checkSum = CaculatrCheckSum(bData);

            // The checksum is below 16, so shifting it by 4 fills exactly the cleared top nibble;
            // in the example byte 1 becomes 0x45.
            bData[1] = (byte)((bData[1] & 0xf) | ((checkSum) << 4)); //写入四位校验和

            return bData;
        }

        /// <summary>
        /// 计算校验值
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte CaculatrCheckSum(byte[] data)
        {
            // XORs every nibble of data together. The shift binds tighter than ^, so each byte
            // contributes its low nibble XOR its high nibble. The result is 0-15, and null or
            // empty input gives 0.
            byte checkSum = 0;
            if (data == null)
            {
                return checkSum;
            }
            for (int i = 0; i < data.Length; i++)
            {
                checkSum ^= (byte)((data[i] & 0xf) ^ (data[i] & 0xf0) >> 4);
            }
            return checkSum;
        }


        /// <summary>
        /// 获取组绝对值
        /// </summary>
        /// <param name="reg"></param>
        /// <returns></returns>
        public static ulong GetValue(RegValueGroup reg)
        {
            ulong regValue;

            // Places Red at bit 32, Green at bit 16 and Blue at bit 0. The parts are added rather
            // than masked, so they stay apart only while Green and Blue fit in 16 bits.
            // GetSendDataBytes reads only bits 0-47 of the result.
            regValue = ((UInt64)reg.Red << 32) + ((UInt64)reg.Green << 16) + reg.Blue;

            return regValue;
        }

        #endregion

        #region 给十六路接收卡寄存器赋值
        /// <summary>
        /// Copies the first registerCount registers of register[0] (up to six; larger counts write
        /// the same six) into data at fixed, non-ascending offsets. Offsets 0x8D, 0xEA, 0x71 and
        /// 0xF5 get 8 bytes each, and 0x158 and 0x15E get R, G and B only. With six registers, data
        /// must be at least 0x15E + 6 = 0x164 bytes, and register[0].Registers must hold
        /// registerCount entries, otherwise GetOneGroupBytes returns null. The array is filled in
        /// place, and the ref parameter is never reassigned.
        /// </summary>
        public static void RegisterTo02Address(ref byte[] data, List<RegisterModel> register, int registerCount)
        {
            if (registerCount >= 1)
            {
                var bytes = GetOneGroupBytes(0, register[0].Registers);
                // Each block from GetOneGroupBytes is R, G, B, V, low byte first.
                Array.Copy(bytes, 0, data, 0x8d, bytes.Length);
            }
            if (registerCount >= 2)
            {
                var bytes = GetOneGroupBytes(1, register[0].Registers);
                Array.Copy(bytes, 0, data, 0xea, bytes.Length);
            }
            if (registerCount >= 3)
            {
                var bytes = GetOneGroupBytes(2, register[0].Registers);
                Array.Copy(bytes, 0, data, 0x71, bytes.Length);
            }
            if (registerCount >= 4)
            {
                var bytes = GetOneGroupBytes(3, register[0].Registers);
                Array.Copy(bytes, 0, data, 0xf5, bytes.Length);
            }
            if (registerCount >= 5)
            {
                var bytes = GetOneGroupBytes(4, register[0].Registers);
                // The two 6-byte copies sit back to back (0x158 + 6 = 0x15E).
                // Get02AddressGroupPackage likewise sends 6 bytes for offsets above 0xF5.
                Array.Copy(bytes, 0, data, 0x158, 6);
            }
            if (registerCount >= 6)
            {
                var bytes = GetOneGroupBytes(5, register[0].Registers);
                Array.Copy(bytes, 0, data, 0x15e, 6);
            }
        }
        #endregion

        #region 读参寄存器赋值
        /// <summary>
        /// 读参时，十六路接收会读回字符
        /// </summary>
        /// <param name="readScanBoardParam"></param>
        /// <param name="register"></param>
        /// <param name="registerCount"></param>
        public static void AnalysisChipRelatedDataToRegister(CabinetConvertHelper.RecviverCardReadParam readScanBoardParam, List<RegisterModel> register, int registerCount)
        {
            // This mirrors the offsets of RegisterTo02Address. The 6-byte reads start from a
            // cleared buffer, so their V bytes are 0.
            byte[] table = readScanBoardParam.Address200Data;
            // The first four reads each overwrite all 8 bytes of temp, so reusing it carries
            // nothing over. A registerCount below 1 leaves every register untouched.
            var temp = new byte[8];
            if (registerCount >= 1)
            {
                Array.Copy(table, 0x8d, temp, 0, temp.Length);
                ReadScanBoardParamHelper.BytesToRegister(temp, register[0].Registers[0]);
            }
            if (registerCount >= 2)
            {
                Array.Copy(table, 0xea, temp, 0, temp.Length);
                ReadScanBoardParamHelper.BytesToRegister(temp, register[0].Registers[1]);
            }
            if (registerCount >= 3)
            {
                Array.Copy(table, 0x71, temp, 0, temp.Length);
                ReadScanBoardParamHelper.BytesToRegister(temp, register[0].Registers[2]);
            }
            if (registerCount >= 4)
            {
                Array.Copy(table, 0xf5, temp, 0, temp.Length);
                ReadScanBoardParamHelper.BytesToRegister(temp, register[0].Registers[3]);
            }
            if (registerCount >= 5)
            {
                temp = new byte[8];
                Array.Copy(table, 0x158, temp, 0, 6);
                ReadScanBoardParamHelper.BytesToRegister(temp, register[0].Registers[4]);
            }
            if (registerCount >= 6)
            {
                temp = new byte[8];
                Array.Copy(table, 0x15e, temp, 0, 6);
                ReadScanBoardParamHelper.BytesToRegister(temp, register[0].Registers[5]);
            }
        }
        #endregion

        #region 3267A、5268A获取寄存器区段值

        /// <summary>
        /// 3267A获取寄存器区段值
        /// </summary>
        /// <param name="scanboard"></param>
        /// <returns></returns>
        public static byte[] GetTBS3267ACroupsBytes(ReceiverCard scanboard)
        {
            // Each group takes two 8-byte entries, so n groups give n * 16 bytes. index1 and
            // index2 both rise by 8, so index1 + index2 - 8 equals 16 * k for group k: the header
            // sits at 16k and the value at 16k + 8. Example k = 2: bytes 32-39 are 00 02 00 02 00
            // 02 00 02, and bytes 40-47 hold Red, Green, Blue and VRed, low byte first.
            var table = new byte[scanboard.ConstData.ChipRegisterGroups.Length * 8 * 2];
            var index1 = 0;
            var index2 = 8;
            var index3 = 0;
            foreach (var group in scanboard.ConstData.ChipRegisterGroups)
            {
                //区段
                table[index1 + index2 - 8] = 0x00;
                // index3 is cast to byte, so the section number wraps to 0 after group 255.
                table[index1 + index2 + 1 - 8] = (byte)(index3);
                table[index1 + index2 + 2 - 8] = 0x00;
                table[index1 + index2 + 3 - 8] = (byte)(index3);
                table[index1 + index2 + 4 - 8] = 0x00;
                table[index1 + index2 + 5 - 8] = (byte)(index3);
                table[index1 + index2 + 6 - 8] = 0x00;
                table[index1 + index2 + 7 - 8] = (byte)(index3);
                //寄存器值
                table[index1 + index2] = (byte)((group.Red) & 0xff);
                table[index1 + index2 + 1] = (byte)((group.Red >> 8) & 0xff);
                table[index1 + index2 + 2] = (byte)((group.Green) & 0xff);
                table[index1 + index2 + 3] = (byte)((group.Green >> 8) & 0xff);
                table[index1 + index2 + 4] = (byte)((group.Blue) & 0xff);
                table[index1 + index2 + 5] = (byte)((group.Blue >> 8) & 0xff);
                table[index1 + index2 + 6] = (byte)((group.VRed) & 0xff);
                table[index1 + index2 + 7] = (byte)((group.VRed >> 8) & 0xff);

                index1 += 8;
                index2 += 8;
                index3++;
            }
            return table;
        }

        /// <summary>
        /// 5268A获取寄存器区段值
        /// </summary>
        /// <param name="scanboard"></param>
        /// <returns></returns>
        public static byte[] GetTBS5268ACroupsBytes(ReceiverCard scanboard)
        {
            // Same layout as the 3267A table, except that each header pair starts with 0x59
            // instead of 0x00. Example: group 1 gives 59 01 59 01 59 01 59 01 at bytes 16-23, with
            // its value at bytes 24-31.
            var table = new byte[scanboard.ConstData.ChipRegisterGroups.Length * 8 * 2];
            var index1 = 0;
            var index2 = 8;
            var index3 = 0;
            foreach (var group in scanboard.ConstData.ChipRegisterGroups)
            {
                //区段
                table[index1 + index2 - 8] = 0x59;
                table[index1 + index2 + 1 - 8] = (byte)(index3);
                table[index1 + index2 + 2 - 8] = 0x59;
                table[index1 + index2 + 3 - 8] = (byte)(index3);
                table[index1 + index2 + 4 - 8] = 0x59;
                table[index1 + index2 + 5 - 8] = (byte)(index3);
                table[index1 + index2 + 6 - 8] = 0x59;
                table[index1 + index2 + 7 - 8] = (byte)(index3);
                //寄存器值
                table[index1 + index2] = (byte)((group.Red) & 0xff);
                table[index1 + index2 + 1] = (byte)((group.Red >> 8) & 0xff);
                table[index1 + index2 + 2] = (byte)((group.Green) & 0xff);
                table[index1 + index2 + 3] = (byte)((group.Green >> 8) & 0xff);
                table[index1 + index2 + 4] = (byte)((group.Blue) & 0xff);
                table[index1 + index2 + 5] = (byte)((group.Blue >> 8) & 0xff);
                table[index1 + index2 + 6] = (byte)((group.VRed) & 0xff);
                table[index1 + index2 + 7] = (byte)((group.VRed >> 8) & 0xff);

                index1 += 8;
                index2 += 8;
                index3++;
            }


            return table;
        }
        #endregion

        /// <summary>
        /// Twelve fixed frequencies, each owning a 0x2800-byte (10240) slot from 0 up to 0x1B800.
        /// GetScanAddr2 continues the same step for unmapped frequencies, starting at 0x1E000
        /// (122880). It casts FixedValue to int for the lookup only after an exact float match with
        /// a key.
        /// </summary>
        private static Dictionary<int, uint> FrequencyAddressOffsetMapping = new Dictionary<int, uint>
        {
            { 24, 0x0000 },
            { 25, 0x2800 },
            { 30, 0x5000 },
            { 48, 0x7800 },
            { 50, 0xA000 },
            { 60, 0xC800 },
            { 72, 0xF000 },
            { 75, 0x11800 },
            { 100, 0x14000 },
            { 120, 0x16800 },
            { 144, 0x19000 },
            { 240, 0x1B800 }
        };
    }
}
