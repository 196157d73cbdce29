/*
 * Writes scan board register parameters through NCPFileHelper, either as raw byte arrays or from
 * files, and defines the models that describe each write. Both senders narrow the board position
 * to byte and ushort indices, so the indices must fit those ranges. Both turn any exception into a
 * false result.
 */
using SyveTra.GigabitSystem.Common;
using SyveTra.GigabitSystem.Log;
using SyveTra.Message.Client;
using Nova.Equipment.Protocol;
using System;
using System.Collections.Generic;

namespace SyveTra.Ncp.Manager
{
    public static class NcpArgsAdjustHelper
    {
        /// <summary>
        /// 扫描板参数设置
        /// </summary>
        /// <param name="ServerProxy"></param>
        /// <param name="comPort"></param>
        /// <param name="scanBoardPosition"></param>
        /// <param name="argsAdjustInfoList"></param>
        /// <returns></returns>
        public static bool ScannerArgsAdjustSend(ILCTServerBaseProxy ServerProxy, string comPort, ScanBoardPosition scanBoardPosition, List<NcpArgsAdjustModel> argsAdjustInfoList)
        {
            try
            {
                // A null or empty list is treated as a failure, not as having nothing to do.
                if (argsAdjustInfoList == null || argsAdjustInfoList.Count == 0) return false;
                byte SenderIndex = (byte)scanBoardPosition.SenderIndex;
                byte PortIndex = (byte)scanBoardPosition.PortIndex;
                ushort IcIndex = (ushort)scanBoardPosition.ScanBdIndex;

                // Items are written in list order, and the loop stops at the first failed write;
                // items written before that are not undone.
                foreach (var arg in argsAdjustInfoList)
                {
                    // File items send the contents of filePath; other items send registerData.
                    if (arg.isFile)
                    {
                        if (!NCPFileHelper.WriteParamFromScanBorad_File(ServerProxy, comPort, SenderIndex, PortIndex, IcIndex, arg.registerAddress, arg.filePath, 0, arg.waitTimelong, 0))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // The length comes from registerData, so a null array throws an exception
                        // that the catch below turns into false.
                        if (!NCPFileHelper.WriteParamFromScanBorad(ServerProxy, comPort, SenderIndex, PortIndex, IcIndex, arg.registerAddress, arg.registerData, arg.registerData.Length, 0, arg.waitTimelong, 0))
                            return false;

                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// Writes the single byte 0xFE to the fixed register 0x01000011 with a wait argument of
        /// 10000, using the same index narrowing as above.
        /// </summary>
        public static bool ScannerFactSolidSend(ILCTServerBaseProxy ServerProxy, string comPort, ScanBoardPosition scanBoardPosition)
        {
            try
            {
                byte senderIndex = (byte)scanBoardPosition.SenderIndex;
                byte portIndex = (byte)scanBoardPosition.PortIndex;
                ushort icIndex = (ushort)scanBoardPosition.ScanBdIndex;
                uint registerAddress = 0x01000011;
                byte[] registerData = new byte[] { 0xFE };

                if (!NCPFileHelper.WriteParamFromScanBorad(ServerProxy, comPort, senderIndex, portIndex, icIndex, registerAddress, registerData, registerData.Length, 0, 10000, 0))
                    return false;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Npc档位调整数据模型
    /// </summary>
    public class NcpArgsAdjustModel
    {
        public uint registerAddress { get; set; }   //地址
        /// <summary>
        /// registerData is used only when isFile is false, and filePath only when it is true.
        /// </summary>
        public bool isFile {  get; set; } //是否是文件
        public byte[] registerData { get; set; } //写入数据
        public string filePath { get; set; }  //文件路径
        /// <summary>
        /// Passed unchanged as the wait argument of NCPFileHelper, for both raw and file writes.
        /// </summary>
        public int waitTimelong {  get; set; }
    }

    public class AdjustParamter
    {
        public bool IsRotate { get; set; }

        public int RatateValue { get; set; }

        public bool IsOpenLight { get; set; }

        public bool OpenOrClose { get; set; }
    }
}
