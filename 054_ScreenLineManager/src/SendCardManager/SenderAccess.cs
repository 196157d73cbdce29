using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using LCT.DataManager.TGDataManager;
using LCT.Utils.Models;
using Nova.Message.Common;
using SyveTra.GigabitSystem.Common;
using SyveTra.Message.Client;

namespace SendCardManager
{
    /// <summary>
    /// The sending-card registers this library uses, and reads and writes of them through the
    /// link service that wait for the answer. Numbers are stored low byte first.
    /// </summary>
    internal static class SenderAccess
    {
        /// <summary>Parameter block at 0x100 (256 bytes; 223: photosensor on when 0x01).</summary>
        internal const uint Start100 = 0x01000000;

        /// <summary>Work type set after the photosensor state (1 byte).</summary>
        internal const uint WorkType = Start100 + 224;

        /// <summary>Base parameter block at 0x200 (256 bytes; 57: super mode on when 0xA8, 66: 3D source, 116: super mode supported when 0x78).</summary>
        internal const uint Base200 = 0x02000000;

        internal const uint LowDelay = Base200 + 57;

        /// <summary>Function list: bit n is function n (SendFunction on a sending card, ScanFunction on a scan board).</summary>
        internal const uint FunctionList = 0x02000200;

        internal const int FunctionListLength = 8;

        /// <summary>Work mode (CurWorkMode, 1 byte).</summary>
        internal const uint WorkMode = 0x02000210;

        /// <summary>Redundancy on (1) or off (0), a byte an output port.</summary>
        internal const uint PortRedu = 0x02000220;

        /// <summary>Input picture size: width, height (2 bytes each).</summary>
        internal const uint DviSize = 0x02000300;

        /// <summary>Load width of each output port (2 bytes each).</summary>
        internal const uint PortWidth = 0x02000340;

        /// <summary>Region of output port n at PortRegion + 8n: x, y, width, height (2 bytes each).</summary>
        internal const uint PortRegion = 0x02000400;

        /// <summary>Working redundancy: mode (1 smart, 0 flexible), then the pairs as ReduInfo holds them.</summary>
        internal const uint ReduConfig = 0x02000800;

        /// <summary>Stored redundancy: pair count, then master sender, master port, backup sender, backup port a pair.</summary>
        internal const uint ReduInfo = 0x03000000;

        /// <summary>Stored screen configuration: its length (4 bytes), then the configuration as the file holds it.</summary>
        internal const uint ScreenInfo = 0x03100000;

        private const int Timeout = 3000;

        /// <summary>Reads length bytes at address of the sending card sender; null when it did not answer.</summary>
        internal static byte[] Read(ILCTServerBaseProxy proxy, string portName, byte sender, uint address, int length)
        {
            var done = new ManualResetEvent(false);
            var request = new PackageRequestReadData(portName, 254, sender, 0, 0, 0, (ushort)(address >> 16),
                (ushort)address, PackageBase.DoNothingWhenTimeoutOrError, Timeout, "Read", length, null, (s, e) => done.Set());
            bool answered = proxy.SendRequestReadData(request) && done.WaitOne(Timeout)
                && request.PackResult == PackageResults.Successful;
            return answered ? request.Data : null;
        }

        /// <summary>Writes data at address on the sending card sender (0xFF: every one); true when taken.</summary>
        internal static bool Write(ILCTServerBaseProxy proxy, string portName, byte sender, uint address, byte[] data)
        {
            var position = new ScanBoardPositionNew { SelectedPortName = portName, SenderIndex = sender };
            return MarsDataSend.SendCommandBySender(proxy, position, address, "Write", data);
        }

        /// <summary>Numbers as 2 bytes each.</summary>
        internal static byte[] Words(params int[] values)
        {
            return values.SelectMany(v => BitConverter.GetBytes((ushort)v)).ToArray();
        }

        internal static byte[] ReduBytes(List<SenderRedundancyInfo> reduList)
        {
            return new[] { (byte)reduList.Count }.Concat(reduList.SelectMany(r => new[]
            {
                r.MasterSenderIndex, r.MasterPortIndex, r.SlaveSenderIndex, r.SlavePortIndex
            })).ToArray();
        }

        internal static List<SenderRedundancyInfo> ReduList(byte[] data)
        {
            var list = new List<SenderRedundancyInfo>();
            for (int at = 1; data != null && at + 4 <= data.Length && list.Count < data[0]; at += 4)
            {
                list.Add(new SenderRedundancyInfo
                {
                    MasterSenderIndex = data[at],
                    MasterPortIndex = data[at + 1],
                    SlaveSenderIndex = data[at + 2],
                    SlavePortIndex = data[at + 3]
                });
            }
            return list;
        }
    }
}
