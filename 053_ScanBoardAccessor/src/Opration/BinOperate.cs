/*
 * Packs lists of scan-board request packages into single binary images, in a third-generation
 * layout and a fourth-generation TLV layout. The Get...Data methods create a protocol command
 * object, set its isSaveFile flag, clear its package list, run one of its scan-board or multi-mode
 * calls, then hand whatever that list holds to GetArrayByBlockList. That method writes a fixed
 * header and appends each package as a 32-byte block header followed by its payload. It fills in
 * the length, checksum and command fields afterwards, since they depend on the finished stream.
 * GetPackageV3Bin and GetPackageV4Bin wrap such an image as one new package.
 */
using Common.Log;
using FourthGenProtocolLib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ThirdGenProtocolLib;

namespace ScanBoardAccessor.Opration
{
    public class BinOperate
    {
        public byte[] GetV4TlvBinData(bool isModel = false)
        {
            ProtocolLibV4Command pV3 = new ProtocolLibV4Command();
            // isSaveFile is switched on before the command runs and back off after packing, and
            // the list is cleared so only packages from this call end up in the image.
            pV3.isSaveFile = true;
            pV3.tlvBinPackage.Clear();
            if (isModel)
            {
                pV3.SetMutiModeData(true, true, null, false);
            }
            else
            {
                // Unlike GetV3BinData, the last argument is fixed to true here.
                pV3.SendScanBord(true, true, null, false, true);
            }
            byte[] bin = GetTlvBinPage(pV3.tlvBinPackage);
            pV3.isSaveFile = false;
            return bin;
        }
        /// <summary>
        /// Returns null when the list is null or empty, because the V4 GetArrayByBlockList overload
        /// leaves its out array null in that case.
        /// </summary>
        public byte[] GetTlvBinPage(List<PackageRequestV4> tlvBinPackage)
        {
            byte[] buffer;
            GetArrayByBlockList(tlvBinPackage, out buffer);
            return buffer;
        }
        /// <summary>
        /// isSend is passed only to SendScanBord; the isModel path ignores it.
        /// </summary>
        public byte[] GetV3BinData(bool isModel = false, bool isSend = true)
        {
            ProtocolLibV3Command pV3 = new ProtocolLibV3Command();
            pV3.isSaveFile = true;
            pV3.binPackAge.Clear();
            if (isModel)
            {
                pV3.SetMutiModeData(true, true, null, false);
            }
            else
            {
                pV3.SendScanBord(true, true, null, false, isSend);
            }
            byte[] bin = GetBinPage(pV3.binPackAge);
            pV3.isSaveFile = false;
            return bin;
        }
        /// <summary>
        /// Follows the same sequence as GetV3BinData but goes through SendScanBordSmartParam, and
        /// always packs with the V3 layout.
        /// </summary>
        public byte[] GetV3SmartBinData()
        {
            ProtocolLibV3Command pV3 = new ProtocolLibV3Command();
            pV3.isSaveFile = true;
            pV3.binPackAge.Clear();
            pV3.SendScanBordSmartParam(true, true, null, false, true);
            byte[] bin = GetBinPage(pV3.binPackAge);
            pV3.isSaveFile = false;
            return bin;
        }
        public byte[] GetBinPage(List<PackageRequestV3> tlvBinPackage)
        {
            byte[] buffer;
            GetArrayByBlockList(tlvBinPackage, out buffer);
            return buffer;
        }

        /// <summary>
        /// V3 image layout, all little-endian: bytes 0..3 hold ASCII RCCB, 4..7 the total length,
        /// 8..9 the checksum and 10..11 the command 0x03E9. The rest of the 64-byte header is zero,
        /// and blocks follow from offset 64. A null or empty list returns false with a null array.
        /// </summary>
        public bool GetArrayByBlockList(List<PackageRequestV3> blocks, out byte[] binArray)
        {
            if ((blocks == null) || (blocks.Count < 1))
            {
                binArray = null;
                return false;
            }

            ushort cmd = 0x03E9;

            #region binArray
            using (MemoryStream memStr = new MemoryStream())
            {
                byte[] header = Encoding.ASCII.GetBytes("RCCB");
                memStr.Write(header, 0, header.Length);
                // Seeking past the end leaves the gap up to offset 64 zero-filled once the first
                // block is written, so the first block always starts at 64.
                memStr.Seek(64, SeekOrigin.Begin);
                for (int i = 0; i < blocks.Count; i++)
                {
                    byte[] temp = GetOneBlockData(blocks[i]);
                    memStr.Write(temp, 0, temp.Length);
                }

                binArray = memStr.ToArray();
                // len counts the 64 header bytes too: two blocks with 10 and 6 payload bytes give
                // 64 + 42 + 38 = 144, written as 0x90,0x00,0x00,0x00.
                int len = binArray.Length;
                //length
                binArray[4] = (byte)len;
                binArray[5] = (byte)(len >> 8);
                binArray[6] = (byte)(len >> 16);
                binArray[7] = (byte)(len >> 24);
                //crc
                ushort crc = CaculateCRC(binArray, 64, len - 64, 0x5555);
                // The checksum covers only the block area after the 64-byte header, seeded with
                // 0x5555, so the header fields written around it do not change it.
                binArray[8] = (byte)crc;
                binArray[9] = (byte)(crc >> 8);
                //cmd
                binArray[10] = (byte)cmd;
                binArray[11] = (byte)(cmd >> 8);
            }
            #endregion

            return true;
        }

        /// <summary>
        /// Each V3 block is a 32-byte header plus payload: 0..3 hold the block length including the
        /// header, 4..5 a count fixed at 1, 6..9 the scan-board address, 10..13 the payload length,
        /// 14..15 sleep, 16..17 timeout and 18..19 after-timeout. Bytes 20..31 stay zero. A 10-byte
        /// payload gives len 42 (0x2A).
        /// </summary>
        private static byte[] GetOneBlockData(PackageRequestV3 block)
        {
            int len = block.DataThree.Length + 32;
            int count = 1;
            //ver4-4bytes
            int dataLen = block.DataThree.Length;
            int sleep = block.SleepTime;

            byte[] temp = new byte[len];
            temp[0] = (byte)len;
            temp[1] = (byte)(len >> 8);
            temp[2] = (byte)(len >> 16);
            temp[3] = (byte)(len >> 24);
            //count
            temp[4] = (byte)count;
            temp[5] = (byte)(count >> 8);
            //ScanBoardAddr
            temp[6] = (byte)block.ScanboardAddr;
            temp[7] = (byte)(block.ScanboardAddr >> 8);
            temp[8] = (byte)(block.ScanboardAddr >> 16);
            temp[9] = (byte)(block.ScanboardAddr >> 24);
            //ver4-4bytes
            temp[10] = (byte)dataLen;
            temp[11] = (byte)(dataLen >> 8);
            temp[12] = (byte)(dataLen >> 16);
            temp[13] = (byte)(dataLen >> 24);

            //sleep
            temp[14] = (byte)sleep;
            temp[15] = (byte)(sleep >> 8);
            temp[16] = (byte)block.Timeout;
            temp[17] = (byte)(block.Timeout >> 8);

            // A positive AfterTimeout is stored with bit 7 of its high byte set as a marker, so
            // 300 (0x012C) becomes 0x2C,0x81. Zero or a negative value writes 0,0.
            if (block.AfterTimeout > 0)
            {
                temp[18] = (byte)(block.AfterTimeout);
                temp[19] = (byte)((block.AfterTimeout >> 8) | 0x80);
            }
            else
            {
                temp[18] = 0;
                temp[19] = 0;
            }
            Array.Copy(block.DataThree, 0, temp, 32, dataLen);
            return temp;
        }

        /// <summary>
        /// V4 image layout: a 16-byte header with the command 0x03EA in bytes 0..2, the written
        /// block count in 3..4, the checksum in 12..13 and zeros elsewhere, followed by the blocks.
        /// </summary>
        public bool GetArrayByBlockList(List<PackageRequestV4> blocks, out byte[] tlvBinArray)
        {
            if ((blocks == null) || (blocks.Count < 1))
            {
                tlvBinArray = null;
                return false;
            }

            ushort cmd = 0x03EA;

            #region binArray
            using (MemoryStream memStr = new MemoryStream())
            {
                //header.
                memStr.SetLength(16);
                // SetLength zero-fills the 16 header bytes so they exist even if every block is
                // skipped; the image is then only the header, and its checksum is 0x5555.
                memStr.Seek(16, SeekOrigin.Begin);
                int written = 0;
                for (int i = 0; i < blocks.Count; i++)
                {
                    // Null or empty blocks are logged and skipped, and the count written at bytes
                    // 3..4 covers only the blocks actually written.
                    if (blocks[i] == null || blocks[i]?.DataFour == null || !blocks[i]?.DataFour.Any() == true)
                    {
                        //packageList  block 为null
                        LogHelper.WriteLog($"4代协议指令合并", $"指令空异常略过Address:{blocks[i]?.TagAddr:X8},Offset:{blocks[i]?.Offset}", ErrLevel.Info);
                        continue;
                    }

                    byte[] temp = GetOneBlockData(blocks[i]);
                    memStr.Write(temp, 0, temp.Length);
                    written++;
                }

                tlvBinArray = memStr.ToArray();
                int len = tlvBinArray.Length;
                //cmd
                tlvBinArray[0] = (byte)cmd;
                tlvBinArray[1] = (byte)(cmd >> 8);
                tlvBinArray[2] = (byte)(cmd >> 16);
                tlvBinArray[3] = (byte)(written);
                tlvBinArray[4] = (byte)(written >> 8);

                //crc
                ushort crc = CaculateCRC(tlvBinArray, 16, len - 16, 0x5555);
                tlvBinArray[12] = (byte)crc;
                tlvBinArray[13] = (byte)(crc >> 8);
                tlvBinArray[14] = 0;
                tlvBinArray[15] = 0;
            }
            #endregion

            return true;
        }
        /// <summary>
        /// Same 32-byte block header as the V3 form, with an extra offset field: 0..3 hold the
        /// length, 4..5 a count of 1, 6..9 TagAddr, 10..13 Offset, 14..17 the payload length,
        /// 18..19 sleep, 20..21 timeout and 22..23 after-timeout with the same 0x80 marker. Bytes
        /// 24..31 stay zero.
        /// </summary>
        private byte[] GetOneBlockData(PackageRequestV4 block)
        {

            int len = block.DataFour.Length + 32;
            int count = 1;
            int dataLen = block.DataFour.Length;
            int sleep = block.SleepTime;

            byte[] temp = new byte[len];
            temp[0] = (byte)len;
            temp[1] = (byte)(len >> 8);
            temp[2] = (byte)(len >> 16);
            temp[3] = (byte)(len >> 24);
            //count
            temp[4] = (byte)count;
            temp[5] = (byte)(count >> 8);
            //ScanBoardAddr
            temp[6] = (byte)block.TagAddr;
            temp[7] = (byte)(block.TagAddr >> 8);
            temp[8] = (byte)(block.TagAddr >> 16);
            temp[9] = (byte)(block.TagAddr >> 24);
            //Offset
            temp[10] = (byte)block.Offset;
            temp[11] = (byte)(block.Offset >> 8);
            temp[12] = (byte)(block.Offset >> 16);
            temp[13] = (byte)(block.Offset >> 24);
            //Length
            temp[14] = (byte)dataLen;
            temp[15] = (byte)(dataLen >> 8);
            temp[16] = (byte)(dataLen >> 16);
            temp[17] = (byte)(dataLen >> 24);
            //sleep
            temp[18] = (byte)sleep;
            temp[19] = (byte)(sleep >> 8);
            temp[20] = (byte)block.Timeout;
            temp[21] = (byte)(block.Timeout >> 8);

            if (block.AfterTimeout > 0)
            {
                temp[22] = (byte)(block.AfterTimeout);
                temp[23] = (byte)((block.AfterTimeout >> 8) | 0x80);
            }
            else
            {
                temp[22] = 0;
                temp[23] = 0;
            }
            Array.Copy(block.DataFour, 0, temp, 32, dataLen);
            return temp;
        }
        #region CRC
        /// <summary>
        /// CRC
        /// </summary>
        public ushort CaculateCRC(byte[] array, int offset, int count, ushort extenal)
        {
            // The result is a plain 16-bit sum of the bytes in the range plus extenal, wrapping
            // modulo 65536 in the default unchecked context. For example, bytes 01 02 FF with
            // 0x5555 give 0x0102 + 0x5555 = 0x5657. A range running past the array end returns 0
            // instead.
            ushort crc = 0;
            if ((offset + count) > array.Length)
            {
                return crc;
            }
            for (int i = 0; i < count; i++)
            {
                crc += (array[offset + i]);
            }
            crc += extenal;
            return crc;
        }
        #endregion
        /// <summary>
        /// Packs the list in the V3 layout and wraps the image as the payload of a new package
        /// whose other fields keep their defaults; an empty list yields a package with a null
        /// DataThree.
        /// </summary>
        public PackageRequestV3 GetPackageV3Bin(List<PackageRequestV3> list)
        {
            byte[] setScanBoardBy3250 = GetBinPage(list);
            var newPackageBy3250 = new PackageRequestV3()
            {
                DataThree = setScanBoardBy3250,
            };

            return newPackageBy3250;
        }
        /// <summary>
        /// V4 counterpart of GetPackageV3Bin, with the image stored as DataFour.
        /// </summary>
        public PackageRequestV4 GetPackageV4Bin(List<PackageRequestV4> list)
        {
            byte[] bin = GetTlvBinPage(list);
            var newPackageBy3250 = new PackageRequestV4()
            {
                DataFour = bin,
            };
            return newPackageBy3250;
        }
    }
}
