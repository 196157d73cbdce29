/*
 * Reads single registers from one scan board position through
 * MarsDataSend.ReceiveCommandByScanner. The model ID, remark, hardware ID and feature list are
 * each read from their own address. Each read fails when the reply is null or not exactly the
 * expected length: it logs an error and returns false, or -1 for the hardware ID. Matching calls
 * these methods on the first cascaded board.
 */
using System;
using System.Text;
using SyveTra.GigabitSystem.Log;
using SyveTra.GigabitSystem.Common;
using Nova.Windows.Forms;
using SyveTra.Message.Client;
using LCT.DataManager.TGDataManager;
using LCT.Utils.Models;
using LCT.Utils.Helpers;

namespace MultiProgramUpdating.BLL
{
    public class ReadScanBdData
    {
        /// <summary>
        /// 回读扫描板ID
        /// </summary>
        /// <param name="serverProxy"></param>
        /// <param name="scanBoardPositionNew">第一级联扫描板位置</param>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool ReadScanBdId(ILCTServerBaseProxy serverProxy, ScanBoardPositionNew scanBoardPositionNew, out byte[] data)
        {
            //设备型号
            data = MarsDataSend.ReceiveCommandByScanner(serverProxy, scanBoardPositionNew, AddressMappingScanner.Scanner_ModelIdAddr, "ReadScanBdId", AddressMappingScanner.Scanner_ModelIdAddr_length);
            // The length must match exactly, so Matching can index the first two bytes of the
            // model ID.
            if (data == null || data.Length != AddressMappingScanner.Scanner_ModelIdAddr_length)
            {
                SystemLogCtrl.Error("回读到数据异常");
                return false;
            }
            return true;
        }

        public bool ReadScanBdRemark(ILCTServerBaseProxy serverProxy, ScanBoardPositionNew scanBoardPositionNew, out VersionItem versionInfo)
        {
            // Created before the read so the out value is never null, even when the read fails.
            versionInfo = new VersionItem();
            byte[] data = MarsDataSend.ReceiveCommandByScanner(serverProxy, scanBoardPositionNew, AddressMappingScanner.Scanner_RemarkAddr, "ReadScanBdRemark", AddressMappingScanner.Scanner_RemarkAddr_length);
            if (data == null || data.Length != AddressMappingScanner.Scanner_RemarkAddr_length)
            {
                SystemLogCtrl.Error("回读到数据异常");
                return false;
            }
            versionInfo = ParseScanderFPGAInfo(data);
            return true;
        }

        public int GetHardwarID(ILCTServerBaseProxy serverProxy, ScanBoardPositionNew scanBoardPositionNew)
        {
            int hardwarID = -1;
            // Reads a single byte at a fixed address; any other reply length counts as a failure.
            byte[] data = MarsDataSend.ReceiveCommandByScanner(serverProxy, scanBoardPositionNew, 0x02000509, "GetHardwarID", 1);
            if (data == null || data.Length != 1)
            {
                SystemLogCtrl.Error("GetHardwarID >> 回读硬件ID异常！");
                return hardwarID;
            }

            // The raw byte is turned into the returned ID by CommonHelper.GetNVScanHardwareID.
            return  CommonHelper.GetNVScanHardwareID(data[0]);
        }


        /// <summary>
        /// 解析备注信息
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private VersionItem ParseScanderFPGAInfo(byte[] data)
        {
            VersionItem versionItem = new VersionItem();
            // Decodes 122 bytes starting at offset 8 as UTF-8 and strips NUL padding from both
            // ends; Encoding.GetString throws when the data holds fewer than 130 bytes.
            versionItem.Remark = Encoding.UTF8.GetString(data, 8, 110 + 12).Trim('\0');
            return versionItem;
        }

        /// <summary>
        /// 回读是否支持NCP隔离
        /// </summary>
        /// <param name="serverProxy"></param>
        /// <param name="scanBoardPositionNew"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool ReadSupportNcp(ILCTServerBaseProxy serverProxy, ScanBoardPositionNew scanBoardPositionNew, out byte[] data)
        {
            //支持的功能
            data = MarsDataSend.ReceiveCommandByScanner(serverProxy, scanBoardPositionNew, AddressMappingScanner.NcpIsolateAddr, "IsSupportNcp", AddressMappingScanner.NcpIsolateAddr_length);
            // The feature list is expected to match the configured length.
            if (data == null || data.Length != AddressMappingScanner.NcpIsolateAddr_length)
            {
                // A null or short reply is logged, and IsSupNcp then treats the board as not
                // supporting isolation.
                SystemLogCtrl.Error("回读到数据异常");
                return false;
            }
            return true;
        }
    }
}
