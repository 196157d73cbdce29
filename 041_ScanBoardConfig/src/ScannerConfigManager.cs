/*
 * Reads parameter blocks from a receiving card through a server proxy and saves them as a binary
 * record file. RecoveryScannerParameter reads four fixed blocks. CopyAllScannerParameter first
 * reads a 512-byte base block and derives the lengths of three variable blocks from it. It then
 * reads those three plus a fixed set, drops any zero-length entries and appends a final one-byte
 * record. Every read goes through ReadScannerData, which blocks the calling thread until the
 * asynchronous completion callback fires or a timeout passes. The first failure stops the run.
 * Each entry point reports one ReasultCallBack value per call when a callback is given.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.IO;
using Nova.IO.Port;
using SyveTra.GigabitSystem.Assistant;
using SyveTra.GigabitSystem.Common;
using SyveTra.GigabitSystem.Log;
using SyveTra.Message.Client;
using Nova.Message.Common;

namespace ScanBoardConfig
{
    /// <summary>
    /// Outcome passed to the caller's callback. The first four values name the step that failed.
    /// </summary>
    public enum ReasultCallBack
    {
        ServerError,
        ScannerAddrError,
        ReadScannerError,
        SaveFileError,
        DataAnalysisError,
        Success
    }

    public class ScannerConfigManager
    {
        /// <summary>
        /// Byte lengths of the three variable-size blocks, computed by GetScannerParam from the
        /// base block. A length of zero causes that block to be dropped before reading.
        /// </summary>
        private class ScannerParam
        {
            public int Length_0x03000000 { get; set; }
            public int Length_0x04000000 { get; set; }
            public int Length_0x03004000 { get; set; }
            public ScannerParam()
            {
                Length_0x03000000 = 0;
                Length_0x04000000 = 0;
                Length_0x03004000 = 0;
            }
        }

        public ScannerConfigManager() { }

        /// <summary>
        /// 恢复接收卡参数
        /// </summary>
        /// <param name="serverProxy"></param>
        /// <param name="scannerAddr"></param>
        /// <param name="filePath"></param>
        public static void RecoveryScannerParameter(ILCTServerBaseProxy serverProxy, ScannerAddr scannerAddr, string filePath
            , Action<ReasultCallBack> callback)
        {
            if (serverProxy == null)
            {
                if (callback != null)
                    callback(ReasultCallBack.ServerError);
                return;
            }
            if (scannerAddr == null)
            {
                if (callback != null)
                    callback(ReasultCallBack.ScannerAddrError);
                return;
            }
            // Four fixed blocks, each with its length from AddressCommandLengthType and a 2000 ms
            // timeout. The string is only a tag carried with the request.
            List<ReadDataStruct> readDataStructList = new List<ReadDataStruct>();
            readDataStructList.Add(new ReadDataStruct((uint)AddressCommandType.BaseParamAddr, (int)AddressCommandLengthType.BaseParamLength, "0x0200_0000", 2000));
            readDataStructList.Add(new ReadDataStruct((uint)AddressCommandType.DeviceModelAddr, (int)AddressCommandLengthType.DeviceModelLength, "0x0500_0000", 2000));
            readDataStructList.Add(new ReadDataStruct((uint)AddressCommandType.MapParam, (int)AddressCommandLengthType.MapParamLength, "0x0600_0000", 2000));
            readDataStructList.Add(new ReadDataStruct((uint)AddressCommandType.StructureParam, (int)AddressCommandLengthType.StructureParamLength, "0x1B00_0000", 2000));
            List<ScanBdRecordNoSendParams> sendRequestList = new List<ScanBdRecordNoSendParams>();
            foreach (ReadDataStruct readDataStruct in readDataStructList)
            {
                // Reads run one after another. The first null result ends the run with
                // ReadScannerError, and no file is written.
                byte[] data = ReadScannerData(serverProxy, scannerAddr, readDataStruct);
                if (data == null)
                {
                    if (callback != null)
                        callback(ReasultCallBack.ReadScannerError);
                    return;
                }
                // The stored address is the high part shifted left 16 bits plus the low part. For
                // example, high 0x0200 and low 0x0000 give 0x02000000.
                sendRequestList.Add(new ScanBdRecordNoSendParams()
                {
                    ScanBdAddr = ((uint)readDataStruct.RegisterHighAddr << 16) + (uint)readDataStruct.RegisterLowAddr,
                    ParamsData = data
                    , DelayMillisecond = 0
                });
            }
            // Success is reported only once the file has actually been written.
            if (WriteSendRequestToFile(sendRequestList, filePath))
            {
                if (callback != null)
                    callback(ReasultCallBack.Success);
            }
            else
            {
                if (callback != null)
                    callback(ReasultCallBack.SaveFileError);
            }
        }

        /// <summary>
        /// 读取接收卡参数
        /// </summary>
        /// <param name="serverProxy"></param>
        /// <param name="scannerAddr"></param>
        /// <param name="filePath"></param>
        public static void CopyAllScannerParameter(ILCTServerBaseProxy serverProxy, ScannerAddr scannerAddr, string filePath
            , Action<ReasultCallBack> callback)
        {
            if (serverProxy == null)
            {
                if (callback != null)
                    callback(ReasultCallBack.ServerError);
                return;
            }
            if (scannerAddr == null)
            {
                if (callback != null)
                    callback(ReasultCallBack.ScannerAddrError);
                return;
            }
            List<ReadDataStruct> readDataStructList = new List<ReadDataStruct>();
            List<ScanBdRecordNoSendParams> sendRequestList = new List<ScanBdRecordNoSendParams>();

            // The base block sits at 0x02000000 and is 512 bytes long. It becomes the first record
            // in the file and is the source GetScannerParam parses. ReadScannerData rejects any
            // reply whose length differs from 512, so the byte indexes GetScannerParam uses (up to
            // 251) are in range.
            ReadDataStruct tempStruct = new ReadDataStruct(0x02000000, 512, "ScannerParam", 10000);
            byte[] data = ReadScannerData(serverProxy, scannerAddr, tempStruct);
            if (data == null)
            {
                SystemLogCtrl.Error(string.Format("#sll >> 读取的接收卡参数为null"));
                if (callback != null)
                    callback(ReasultCallBack.ReadScannerError);
                return;
            }
            sendRequestList.Add(new ScanBdRecordNoSendParams()
            {
                ScanBdAddr = ((uint)tempStruct.RegisterHighAddr << 16) + (uint)tempStruct.RegisterLowAddr,
                DelayMillisecond = 0,
                ParamsData = data
            });

            // Null here means GetScannerParam caught an exception while parsing.
            ScannerParam param = GetScannerParam(data);
            if (param == null)
            {
                SystemLogCtrl.Error(string.Format("#sll >>获取到的 scannerParam 为空"));
                if (callback != null)
                    callback(ReasultCallBack.DataAnalysisError);
                return;
            }

            // Timeout is 200 ms per 256 bytes, at least 3000 ms. E.g. 1024 bytes gives 3000 ms,
            // 16384 bytes gives 12800 ms.
            readDataStructList.Add(new ReadDataStruct((uint)AddressCommandType.TimingParam, param.Length_0x03000000, "0x0300_0000", param.Length_0x03000000 / 256 * 200 < 3000 ? 3000 : param.Length_0x03000000 / 256 * 200));
            readDataStructList.Add(new ReadDataStruct((uint)AddressCommandType.DisplayParam, param.Length_0x04000000, "0x0400_0000", param.Length_0x04000000 / 256 * 200 < 3000 ? 3000 : param.Length_0x04000000 / 256 * 200));
            readDataStructList.Add(new ReadDataStruct((uint)AddressCommandType.CABCParam, param.Length_0x03004000, "0x0300_4000", param.Length_0x03004000 / 256 * 200 < 3000 ? 3000 : param.Length_0x03004000 / 256 * 200));

            // Fixed-length blocks use a 30000 ms timeout, which matches ReadScannerData's default
            // wait.
            readDataStructList.Add(new ReadDataStruct((uint)AddressCommandType.DeviceModelAddr, (int)AddressCommandLengthType.DeviceModelLength, "0x0500_0000", 30000));
            readDataStructList.Add(new ReadDataStruct((uint)AddressCommandType.MapParam, (int)AddressCommandLengthType.MapParamLength, "0x0600_0000", 30000));
            readDataStructList.Add(new ReadDataStruct((uint)AddressCommandType.FPGAParam, (int)AddressCommandLengthType.FPGAParamLength, "0x0E00_0000", 30000));
            readDataStructList.Add(new ReadDataStruct((uint)AddressCommandType.SMTDriverChipParam, (int)AddressCommandLengthType.SMTDriverChipParamLenth, "0x0F00_0000", 30000));
            readDataStructList.Add(new ReadDataStruct((uint)AddressCommandType.INTDriverChipParam, (int)AddressCommandLengthType.INTDriverChipParamLength, "0x1000_0000", 30000));
            readDataStructList.Add(new ReadDataStruct((uint)AddressCommandType.MCUParam, (int)AddressCommandLengthType.MCUParamLength, "0x1A00_0000", 30000));
            readDataStructList.Add(new ReadDataStruct((uint)AddressCommandType.DeviceLEDForCorrectLineParam, (int)AddressCommandLengthType.DeviceLEDForCorrectLineParamLength, "0x0300_0800", 30000));
            readDataStructList.Add(new ReadDataStruct((uint)AddressCommandType.StructureParam, (int)AddressCommandLengthType.StructureParamLength, "0x1B00_0000", 30000));
            readDataStructList.Add(new ReadDataStruct((uint)AddressCommandType.RoundingSetting, (int)AddressCommandLengthType.RoundingSettingLength, "0x2800_0000", 30000));
            readDataStructList.Add(new ReadDataStruct((uint)AddressCommandType.ReverseGammaCoefficientParam, (int)AddressCommandLengthType.ReverseGammaCoefficientLength, "0x0300_2000", 30000));

            // Walking backwards lets RemoveAt drop entries without skipping the one that shifts
            // into the removed slot. Any zero-length entry is removed, for example the 0x0400_0000
            // block when bit 0 of byte 33 is clear.
            for (int i = readDataStructList.Count - 1; i >= 0; i--)
            {
                if (readDataStructList[i].DataLengh == 0)
                {
                    readDataStructList.RemoveAt(i);
                }
            }

            // The file records keep the order of this list, after the base block.
            foreach (ReadDataStruct readStruct in readDataStructList)
            {
                data = ReadScannerData(serverProxy, scannerAddr, readStruct);
                if (data == null)
                {
                    SystemLogCtrl.Error(string.Format("#sll >> 读取到的接收卡数据为null"));
                    if (callback != null)
                        callback(ReasultCallBack.ReadScannerError);
                    return;
                }
                sendRequestList.Add(new ScanBdRecordNoSendParams()
                {
                    ScanBdAddr = ((uint)readStruct.RegisterHighAddr << 16) + (uint)readStruct.RegisterLowAddr,
                    ParamsData = data,
                    DelayMillisecond = 0
                });
            }
            // Always the last record: one zero data byte addressed to 0x01000012, placed after
            // every parameter block.
            sendRequestList.Add(new ScanBdRecordNoSendParams() { ScanBdAddr = 0x01000012, ParamsData = new byte[1], DelayMillisecond = 0 });

            if (WriteSendRequestToFile(sendRequestList, filePath))
            {
                if (callback != null)
                    callback(ReasultCallBack.Success);
            }
            else
            {
                SystemLogCtrl.Error(string.Format("#sll >> 接收卡信息写入文件失败。"));
                if (callback != null)
                    callback(ReasultCallBack.SaveFileError);
            }
        }

        /// <summary>
        /// Turns the proxy's asynchronous read into a blocking call. It returns exactly DataLengh
        /// bytes, or null if sending fails, the device reports an error, the length differs or the
        /// wait times out.
        /// </summary>
        private static byte[] ReadScannerData(ILCTServerBaseProxy proxy, ScannerAddr scannerAddr, ReadDataStruct readStruct)
        {
            if (proxy == null || scannerAddr == null || readStruct == null)
            {
                SystemLogCtrl.Error(string.Format("#sll >>proxy == null || scannerAddr == null || readStruct == null"));
                return null;
            }
            bool isReadSuccess = false;
            byte[] readData = null;
            // Set on every exit path of the completion callback, so the wait below ends as soon as
            // a reply of any kind arrives.
            ManualResetEvent wait = new ManualResetEvent(false);
            var requestReadData = new PackageRequestReadData(
                   scannerAddr.PortName, (byte)ControlerStationId.LedControlSystem,
                   scannerAddr.SenderIndex, (byte)ScanType.ScanCard, scannerAddr.PortIndex, scannerAddr.ScanIndex, readStruct.RegisterHighAddr, readStruct.RegisterLowAddr,
                   PackageRequestReadData.DoNothingWhenTimeoutOrError, readStruct.TimeOut, readStruct.Tag, readStruct.DataLengh,
                   null, (s, e) =>
                   {
                       SystemLogCtrl.Error(string.Format("#sll ReadScannerData >> 高位地址：{0}，低位地址：{1}", readStruct.RegisterHighAddr, readStruct.RegisterLowAddr));
                       SystemLogCtrl.Error(string.Format("#sll ReadScannerData >> 超时时间：{0}", readStruct.TimeOut));
                       SystemLogCtrl.Error(string.Format("#sll ReadScannerData >> 收到回调。"));
                       // All three status checks in IsRequestOK must pass; otherwise the read
                       // fails without looking at the data.
                       if (!IsRequestOK(e))
                       {
                           isReadSuccess = false;
                           wait.Set();
                           SystemLogCtrl.Error(string.Format("#sll >>IsRequestOK false"));
                           return;
                       }
                       var requestData = e.Request as PackageRequestReadData;
                       // A reply whose length differs from the requested length counts as a
                       // failure. This guarantees callers a buffer of the expected size.
                       if (requestData == null || requestData.Data == null || requestData.Data.Length != readStruct.DataLengh)
                       {
                           isReadSuccess = false;
                           wait.Set();
                           SystemLogCtrl.Error(string.Format("#sll >>requestData.Data.Length != readStruct.DataLengh"));
                           return;
                       }
                       // readData and isReadSuccess are captured variables, assigned before Set so
                       // the waiting thread sees them after WaitOne returns.
                       readData = requestData.Data;
                       isReadSuccess = true;
                       wait.Set();
                   }
                   );
            // The event is reset before the request is sent, so only this request's callback can
            // release the wait.
            wait.Reset();
            SystemLogCtrl.Error(string.Format("#sll ReadScannerData >> 高位地址：{0}，低位地址：{1},开始等待。", readStruct.RegisterHighAddr, readStruct.RegisterLowAddr));
            SystemLogCtrl.Error(string.Format("#sll >> 数据长度：{0}", readStruct.DataLengh));
            // If the proxy refuses the request, no callback will come, so the method returns at
            // once instead of waiting.
            if (!proxy.SendRequestReadData(requestReadData))
            {
                return null;
            }

            // The wait is 30000 ms unless the request timeout is longer, in which case it is that
            // timeout plus 10000. For example, TimeOut 12800 waits 30000 ms and TimeOut 40000
            // waits 50000 ms.
            const int WaitTime = 30000;
            int waitReadTime = WaitTime;
            if (readStruct?.TimeOut > WaitTime)
            {
                waitReadTime = readStruct.TimeOut + 10000;
            }
            if (!wait.WaitOne(waitReadTime))//30s接收卡需要等待30秒以上
            {
                SystemLogCtrl.Error(string.Format("#sll >> 获取接收卡参数超时。"));
                return null;
            }
            SystemLogCtrl.Error(string.Format("#sll ReadScannerData >> 高位地址：{0}，低位地址：{1},等待结束。", readStruct.RegisterHighAddr, readStruct.RegisterLowAddr));
            if (!isReadSuccess)
            {
                return null;
            }
            return readData;
        }

        /// <summary>
        /// True only when the ACK code, the communication result and the package result all report
        /// success.
        /// </summary>
        private static bool IsRequestOK(CompletePackageRequestEventArgs e)
        {
            if (e.Request.AckCode == NovaDataProtocol_ACK.ACK_OK
                && e.Request.CommResult == CommResults.Successful
                && e.Request.PackResult == PackageResults.Successful)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes a 64-byte header followed by one GetOneRecordData record per list entry, in list
        /// order. The header holds the ASCII signature at bytes 0-3, the total file length at 4-7,
        /// a CRC at 8-9 and a reserved word at 10-11, all little-endian. It returns false for a
        /// null or empty list and for any exception.
        /// </summary>
        private static bool WriteSendRequestToFile(List<ScanBdRecordNoSendParams> scanBdRdNoSendParamsList, string filePath)
        {
            if (scanBdRdNoSendParamsList == null || scanBdRdNoSendParamsList.Count == 0)
            {
                return false;
            }
            try
            {
                // Stored little-endian at bytes 10-11 as 0xE9, 0x03.
                ushort reservedWord = 0x03E9;//1001
                MemoryStream memoryStream = new MemoryStream();
                byte[] signTextByte = Encoding.ASCII.GetBytes("RCCB");
                memoryStream.Write(signTextByte, 0, signTextByte.Length);
                // Seeking past the four signature bytes and then writing leaves bytes 4-63
                // zero-filled by MemoryStream. The length, CRC and reserved fields are then
                // patched into that gap.
                memoryStream.Seek(64, SeekOrigin.Begin);
                foreach (ScanBdRecordNoSendParams scanBoardRecordParams in scanBdRdNoSendParamsList)
                {
                    byte[] oneRecorddata = GetOneRecordData(scanBoardRecordParams);
                    memoryStream.Write(oneRecorddata, 0, oneRecorddata.Length);
                }
                byte[] fileBytesData = memoryStream.ToArray();
                memoryStream.Close();
                // The length includes the header. For example, one record with 512 data bytes
                // gives 64 + 544 = 608 (0x260), stored as 0x60, 0x02, 0x00, 0x00.
                int fileLength = fileBytesData.Length;
                fileBytesData[4] = (byte)fileLength;
                fileBytesData[5] = (byte)(fileLength >> 8);
                fileBytesData[6] = (byte)(fileLength >> 16);
                fileBytesData[7] = (byte)(fileLength >> 24);
                // The CRC covers only the record area, from offset 64 to the end, starting from
                // 0x5555. Changing any header byte does not affect it.
                ushort crc = CustomTransform.CaculateCRC(fileBytesData, 64, fileLength - 64, 0x5555);
                fileBytesData[8] = (byte)crc;
                fileBytesData[9] = (byte)(crc >> 8);
                fileBytesData[10] = (byte)reservedWord;
                fileBytesData[11] = (byte)(reservedWord >> 8);
                // OpenOrCreate does not truncate. Deleting first keeps bytes from a longer old
                // file from trailing after the new content.
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
                using (FileStream fs = new FileStream(filePath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite))
                {
                    BinaryWriter bw = new BinaryWriter(fs);
                    bw.Write(fileBytesData, 0, fileBytesData.Length);
                    bw.Flush();
                    bw.Close();
                }
                return true;
            }
            catch
            {
                // Failures are reported only through the false result; nothing is logged here.
                return false;
            }
        }

        /// <summary>
        /// Builds one record from a 32-byte header followed by the data. The header holds the total
        /// record length at bytes 0-3, type 1 at 4-5, the address at 6-9, the data length at 10-13
        /// and the low 16 bits of the delay at 14-15. Bytes 16-31 stay zero. For example, 512 data
        /// bytes give a record length of 544 (0x220), stored as 0x20, 0x02, 0x00, 0x00.
        /// </summary>
        private static byte[] GetOneRecordData(ScanBdRecordNoSendParams record)
        {
            int recordLength = record.ParamsData.Length + 32;
            int dataType = 1;
            int dataLength = record.ParamsData.Length;
            int delayMilliSecond = record.DelayMillisecond;
            byte[] recordByte = new byte[recordLength];
            recordByte[0] = (byte)recordLength;
            recordByte[1] = (byte)(recordLength >> 8);
            recordByte[2] = (byte)(recordLength >> 16);
            recordByte[3] = (byte)(recordLength >> 24);
            recordByte[4] = (byte)dataType;
            recordByte[5] = (byte)(dataType >> 8);
            recordByte[6] = (byte)record.ScanBdAddr;
            recordByte[7] = (byte)(record.ScanBdAddr >> 8);
            recordByte[8] = (byte)(record.ScanBdAddr >> 16);
            recordByte[9] = (byte)(record.ScanBdAddr >> 24);
            recordByte[10] = (byte)dataLength;
            recordByte[11] = (byte)(dataLength >> 8);
            recordByte[12] = (byte)(dataLength >> 16);
            recordByte[13] = (byte)(dataLength >> 24);
            recordByte[14] = (byte)delayMilliSecond;
            recordByte[15] = (byte)(delayMilliSecond >> 8);
            Array.Copy(record.ParamsData, 0, recordByte, 32, dataLength);
            return recordByte;
        }

        /// <summary>
        /// Derives the three block lengths from the 512-byte base block. Any exception is logged
        /// and yields null.
        /// </summary>
        private static ScannerParam GetScannerParam(byte[] array)
        {
            try
            {
                ScannerParam scannerParam = new ScannerParam();
                //长度0x0300_0000
                scannerParam.Length_0x03000000 = array[29] | array[30] << 8;
                //长度0x0400_0000
                scannerParam.Length_0x04000000 = 0x00;
                // The 0x0400_0000 length stays zero unless bit 0 of byte 33 is set. The length
                // read from bytes 29-30 (low byte first) is multiplied by bytes 34 and 13, then by
                // 4 or 2.
                if ((array[33] & 0x01) == 0x01)
                {
                    // Bit 4 of byte 251 picks the factor 4; otherwise 2 is used. For example,
                    // byte34 = 2, length 1024 and byte13 = 4 give 2 * 1024 * 4 * 2 = 16384 bytes.
                    if ((array[251] & 0x10) == 0X10)
                    {
                        scannerParam.Length_0x04000000 = array[34] * (array[29] | array[30] << 8) * array[13] * 4;
                    }
                    else
                    {
                        scannerParam.Length_0x04000000 = array[34] * (array[29] | array[30] << 8) * array[13] * 2;
                    }
                }
                //长度0x0300_4000
                scannerParam.Length_0x03004000 = 0x00;
                // The 4096-byte 0x0300_4000 block is read only when bits 4-7 of byte 33 are all
                // clear.
                if ((array[33] >> 4) == 0x00)
                {
                    scannerParam.Length_0x03004000 = 4096;
                }
                return scannerParam;
            }
            catch (Exception ex)
            {
                SystemLogCtrl.Error(string.Format("#sll >> error:{0}", ex.Message));
            }
            return null;
        }
    }
}
