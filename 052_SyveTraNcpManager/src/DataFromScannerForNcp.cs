/*
 * Reads and writes scan board registers on one sender port through a shared server proxy, and
 * polls sender port link states. Every register read goes through ReceiveDataScan and every write
 * goes through Send. Both pass the proxy and port name set in the constructor, so these must be
 * assigned before any call. GetScanBdStateByPostion builds on ScanBdFileCurType, which reads a
 * one-byte flag from the cabinet info address.
 */
using System;
using System.Collections.Generic;
using SyveTra.GigabitSystem.Common;
using SyveTra.GigabitSystem.HWConfigAccessor;
using SyveTra.GigabitSystem.Log;
using SyveTra.Message.Client;
using Nova.Equipment.Protocol;
using Nova.Equipment.Protocol.TGProtocol;
using System.Threading;
using SyveTra.GigabitSystem.PortOperation;
using ICSharpCode.SharpZipLib.GZip;
using LCT.Utils.Models;

namespace SyveTra.Ncp.Manager
{
    public class DataFromScannerForNcp
    {
        public ILCTServerBaseProxy _proxy { get; set; }

        public string _portName { get; set; }

        public DataFromScannerForNcp(ILCTServerBaseProxy serverProxy, string portName)
        {
            _proxy = serverProxy;
            _portName = portName;
        }

        /// <summary>
        /// 获取该扫描板的状态
        /// </summary>
        /// <param name="scanBoardPosition"></param>
        /// <returns></returns>
        public NcpFileModel.ScanBdShowType GetScanBdStateByPostion(ScanBoardPositionNew scanBoardPosition)
        {
            // The board index is forced to 0, so the result depends only on sender and port; the
            // ScanBdIndex of the incoming position is not used.
            ScanBoardPosition scanBoardPositionOld = new ScanBoardPosition
            {
                SenderIndex = scanBoardPosition.SenderIndex,
                PortIndex = scanBoardPosition.PortIndex,
                ScanBdIndex = 0
            };
            bool isNcpFile;
            // A failed read and a flag byte other than 0x5A both give CurRcfgxOther, so the caller
            // cannot tell the two cases apart.
            if(ScanBdFileCurType(scanBoardPositionOld,out isNcpFile) && isNcpFile)
            {
                return NcpFileModel.ScanBdShowType.CurNcpFile;
            }
            else
            {
                return NcpFileModel.ScanBdShowType.CurRcfgxOther;
            }
        }

        public List<bool> GetSenderLink(string comport, int sendindex)
        {
            List<bool> portState = new List<bool>();
            SenderPortLinkStatusAccessor linkAccessor = new SenderPortLinkStatusAccessor(_proxy);
            // The event lets this method wait for the link-state callback, for at most 2000 ms.
            AutoResetEvent are = new AutoResetEvent(false);
            linkAccessor.GetSenderPortLinkStateByComSenderIndex(comport, sendindex, new Action<List<SenderPortStatus>>(statusList =>
            {
                foreach (SenderPortStatus status in statusList)
                {
                    portState = status.LinkList;
                    are.Set();
                }
            }));
            // On timeout, the empty list created above is returned. If several statuses arrive,
            // the LinkList of the last one wins.
            are.WaitOne(2000);
            return portState;
        }

        public bool ScanBdFileCurType(ScanBoardPosition ScanBdPos, out bool isNcpFile)
        {
            isNcpFile = false;
            byte[] data = ReceiveDataScan((int)AddressMapping.NcpCabinetInfoAddr, "IsNcpFile", 1, ScanBdPos);
            // Null or empty data counts as a failed read: the method returns false and isNcpFile
            // stays false.
            if (data == null || data.Length == 0)
            {
                SystemLogCtrl.Info(string.Format("0-{0}-{1}data=null", ScanBdPos.PortIndex, ScanBdPos.ScanBdIndex));
                return false;
            }
            // Only the first byte is checked, and only the exact value 0x5A sets isNcpFile.
            if (data[0] == 0x5A)
            {
                isNcpFile = true;
            }
            return true;
        }

        public byte[] ReceiveCabinetInfo(ScanBoardPosition ScanBdPos)
        {
            return ReceiveDataScan((int)AddressMapping.NcpCabinetInfoAddr, "GetCabinetInfo", AddressMapping.NcpCabinetInfoOccupancy, ScanBdPos);
        }

        public byte[] ReceiveCabinetPara(ScanBoardPosition ScanBdPos)
        {
            // Reads a fixed 512-byte block from address 0x02000000 rather than from an
            // AddressMapping entry.
            return ReceiveDataScan(0x02000000, "GetCabinetScan", 512, ScanBdPos);
        }

        public byte[] ReceiveCabinetId(ScanBoardPosition ScanBdPos)
        {
            return ReceiveDataScan((int)AddressMapping.NcpCabinetIDAddr, "GetCabinetScan", AddressMapping.ScannerCabinetIDOccupancy, ScanBdPos);
        }

        /// <summary>
        /// Each read targets DeviceTypes.ScanBoard at the given position, using this instance's
        /// proxy and port name.
        /// </summary>
        private byte[] ReceiveDataScan(int addr, string tag, int dataLength, ScanBoardPosition scanBoardPosition)
        {
            return CommonMarsTransportOperate.CommonReceiveCommand(_proxy, _portName, DeviceTypes.ScanBoard, scanBoardPosition, addr, tag, dataLength);
        }

        public bool Send(int Addr, string Tag, byte[] Data, ScanBoardPosition pos)
        {
            return CommonMarsTransportOperate.CommonSendCommand(_proxy, _portName, DeviceTypes.ScanBoard, pos, Addr, Tag, Data);
        }
    }
}
