/*
 * Holds the fields of one protocol packet and fills them by reading a byte array at fixed offsets.
 * The layout is two header bytes, then ACK, label, source, destination, device type and port, two
 * board-address bytes, code, reserved, four register-address bytes and two length bytes: 18 bytes
 * in all. The payload and a two-byte check code follow. PraseData must run before ToString, which
 * renders the fields on one line, reverses the multi-byte fields and names known addresses and
 * device types.
 */
using System;
using System.Linq;

namespace AnalysisThirdGeneration
{
    public class PackageInfo
    {
        public byte[] Header { set; get; }//包头
        public byte ACK { set; get; }//响应
        public byte Labels { set; get; }//标签

        public byte SourceAddress { set; get; }//源地址
        public byte DestinationAddress { set; get; }//目的地址

        public byte DeviceType { set; get; }//设备类型
        public byte PortAddress { set; get; }//网口地址
        public byte[] BoardAddress { set; get; }//接收卡地址

        public CodeType CodeType { set; get; }//指令代码
        public DeviceType DType { set; get; }//设备类型
        public byte Code { set; get; }//16进制
        public byte Reserved { set; get; }//保留

        public byte[] RegisterAddress { set; get; }//寄存器地址
        public byte[] Length { set; get; }//长度
        public byte[] Data { set; get; }//数据

        public byte[] CheckCode { set; get; }//校验码

        public PackageType PType { set; get; }
        public ACKType AckType { set; get; }

        /// <summary>
        /// Uppercase hex of the whole input array, with no spaces.
        /// </summary>
        public string OriginalData { set; get; }//源数据字符串

        /// <summary>
        /// 数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool PraseData(byte[] data) 
        {
            // index is the read cursor. An array shorter than 18 bytes throws
            // IndexOutOfRangeException at the first missing field; otherwise the method returns
            // true.
            this.OriginalData = PubMethod.ByteToStringHex(data);

            int index = 0;
            Header = new byte[2];
            Header[0] = data[index++];
            Header[1] = data[index++];
            // PType keeps its default, Request, when the first two bytes are neither marker.
            if (Header[0] == 0x055 && Header[1] == 0xAA)
            {
                this.PType = PackageType.Request;       //包头
            }
            else if (Header[0] == 0x0AA && Header[1] == 0x55)
            {
                this.PType = PackageType.Responce;  //包头
            }

            // Values 0 to 5 map to their ACKType members, and any other byte gives Fail_Other, as
            // in GetAckType.
            ACK = data[index++];
            switch (ACK)                                //ACK
            {
                case 0:
                    this.AckType = ACKType.Sucess; break;
                case 1:
                    this.AckType = ACKType.Fail_01; break;
                case 2:
                    this.AckType = ACKType.Fail_02; break;
                case 3:
                    this.AckType = ACKType.Fail_03; break;
                case 4:
                    this.AckType = ACKType.Fail_04; break;
                case 5:
                    this.AckType = ACKType.Fail_05; break;
                default:
                    this.AckType = ACKType.Fail_Other; break;
            }
            Labels = data[index++];                     //标签

            SourceAddress = data[index++];              //源地址
            DestinationAddress = data[index++];         //目的地址

            this.DeviceType = data[index++];//设备类型
            // Bytes 0 to 3 map to the four DeviceType members. Any other value gives an unnamed
            // enum value, which GetDeviceType reports as not found.
            DType = (DeviceType)this.DeviceType;
            PortAddress = data[index++];//网口地址
            BoardAddress = new byte[2];//接收卡地址
            BoardAddress[0] = data[index++];
            BoardAddress[1] = data[index++];

            Code = data[index++];//指令代码
            // 0 is Read and 1 is Write. Any other byte gives an unnamed value, which
            // ThirdGeneration describes as a write.
            this.CodeType = (CodeType)Code;
            Reserved = data[index++];//保留

            RegisterAddress = new byte[4];//寄存器地址
            RegisterAddress[0] = data[index++];
            RegisterAddress[1] = data[index++];
            RegisterAddress[2] = data[index++];
            RegisterAddress[3] = data[index++];

            Length = new byte[2];//长度
            Length[0] = data[index++];
            Length[1] = data[index++];
            // BitConverter follows the machine's byte order, so on a little-endian machine
            // Length[0] is the low byte: bytes 04 00 give 4.
            int len = BitConverter.ToUInt16(Length, 0);

            // index is 18 here. With a 24-byte array and len 4, the test 24 >= 24 passes. The
            // check code comes from bytes 22 and 23, stored swapped so that ToString's reversal
            // prints them in array order.
            if (data.Length >= index + 2 + len)
            {
                CheckCode = new byte[2];//校验码
                CheckCode[0] = data[index + len + 1];
                CheckCode[1] = data[index + len];

                // Data spans every byte from 18 up to, but not including, the last two of the
                // array; its size comes from the array length, not from len.
                int leng = data.Length - index - 2;
                if (leng > 0)
                {
                    Data = new byte[leng];//数据
                    Array.Copy(data, index, Data, 0, Data.Length);
                }
                else
                {
                    Data = new byte[0];
                }
            }
            else 
            {
                // When the declared length does not fit, the payload is left empty and the last
                // two bytes become the check code in array order.
                Data = new byte[0];
                CheckCode = new byte[2];
                CheckCode[0] = data[data.Length - 2];
                CheckCode[1] = data[data.Length - 1];
            }

            return true;
        }

        /// <summary>
        /// Same mapping as the ACK switch in PraseData, but usable without an instance.
        /// </summary>
        public static ACKType GetAckType(byte ack)
        {
            ACKType type = ACKType.Sucess;
            switch (ack)
            {
                case 0:
                    type = ACKType.Sucess; break;
                case 1:
                    type = ACKType.Fail_01; break;
                case 2:
                    type = ACKType.Fail_02; break;
                case 3:
                    type = ACKType.Fail_03; break;
                case 4:
                    type = ACKType.Fail_04; break;
                case 5:
                    type = ACKType.Fail_05; break;
                default:
                    type = ACKType.Fail_Other; break;
            }

            return type;
        }

        /// <summary>
        /// Hex fields have no spaces. BoardAddress, RegisterAddress, Length and CheckCode are
        /// reversed first, so their last byte prints first, while Header and Data print in array
        /// order. AckType and CodeType print as enum names; Labels, PortAddress and Reserved print
        /// as decimal.
        /// </summary>
        public override string ToString()
        {
            string descr = "包头:{0}"
                           + GlobalSeparator.Separator + "ACK:{1}"
                           + GlobalSeparator.Separator + "Labels:{2}"
                           + GlobalSeparator.Separator + "源地址：{3}"
                           + GlobalSeparator.Separator + "目的地址:{4}"
                           + GlobalSeparator.Separator + "设备类型：{5}"
                           + GlobalSeparator.Separator + "网口地址:{6}"
                           + GlobalSeparator.Separator + "接收卡地址:{7}"
                           + GlobalSeparator.Separator + "Code:{8}"
                           + GlobalSeparator.Separator + "Reserved:{9}"
                           + GlobalSeparator.Separator + "寄存器地址:{10}"
                           + GlobalSeparator.Separator + "长度:{11}"
                           + GlobalSeparator.Separator + "数据:{12}"
                           + GlobalSeparator.Separator + "校验:{13}";

            return string.Format(descr,
                                 PubMethod.ByteToStringHex(Header),//包头
                                 AckType,//响应
                                 Labels,//标签

                                 GetAddressDescription(SourceAddress),//源地址
                                 GetAddressDescription(DestinationAddress),//目的地址

                                 GetDeviceType(),//设备类型
                                 PortAddress,//网口地址
                                 PubMethod.ByteToStringHex(BoardAddress.Reverse().ToArray()),//接收卡地址

                                 CodeType,//指令代码
                                 Reserved,//保留

                                 PubMethod.ByteToStringHex(RegisterAddress.Reverse().ToArray()),//寄存器地址
                                 PubMethod.ByteToStringHex(Length.Reverse().ToArray()),//长度
                                 PubMethod.ByteToStringHex(Data),//数据
                                 PubMethod.ByteToStringHex(CheckCode.Reverse().ToArray()));//校验码
        }

        /// <summary>
        /// 0xFF shows as the broadcast address, 0xFE as the computer, and any other byte as its
        /// decimal value.
        /// </summary>
        private string GetAddressDescription(byte address)
        {
            switch (address)
            {
                case 0xFF: return "广播地址";
                case 0xFE: return "计算机";
                default: return address.ToString();
            }
        }

        private string GetDeviceType()
        {
            switch (DType)
            {
                case AnalysisThirdGeneration.DeviceType.SendCard: return "发送卡";
                case AnalysisThirdGeneration.DeviceType.ScanCard: return "接收卡";
                case AnalysisThirdGeneration.DeviceType.FuntionCard: return "多功能卡";
                case AnalysisThirdGeneration.DeviceType.Distribute: return "分线器";
                default: return "未找到设备类型";
            }
        }
    }
}
