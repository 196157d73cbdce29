/*
 * Describes decoded packets by looking up their register address in four tables, one per device
 * type. Each table is loaded from a text file under protocol\ relative to the current directory
 * when an instance is built. PrasePackage decodes bytes into a PackageInfo. The
 * PrasePackageDescriptions overloads build a text naming the device, request or response, read or
 * write, and the register description, from a PackageInfo or from given codes. Each lookup tries
 * the exact address first, then zeroes hex digits from the right to find a base entry, reporting
 * the cleared digits as the offset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace AnalysisThirdGeneration
{
    class ThirdGeneration
    {
        /// <summary>
        /// Keys compare without regard to case, so uppercase addresses from ByteToStringHex match
        /// keys read from the files.
        /// </summary>
        private Dictionary<string, string> SenderDescription = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private string SenderName = "protocol\\sender.txt";
        private Dictionary<string, string> ScannerDescription = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private string ScannerName = "protocol\\scanner.txt";
        private Dictionary<string, string> FuntionDescription = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private string FunctionName = "protocol\\function.txt";
        private Dictionary<string, string> DistributeDescription = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private string DistributeName = "protocol\\distribute.txt";
        
        /// <summary>
        /// A missing or unreadable file leaves its table empty instead of failing construction.
        /// </summary>
        public ThirdGeneration()
        {
            LoadSenderConfig(SenderName, SenderDescription);
            LoadSenderConfig(ScannerName, ScannerDescription);
            LoadSenderConfig(FunctionName, FuntionDescription);
            LoadSenderConfig(DistributeName, DistributeDescription);
        }

        /// <summary>
        /// Each line has its spaces removed and is split at commas: the first field is the key, the
        /// second the description, and any further fields are ignored. A repeated key keeps the
        /// later line's text. A line without a comma throws inside the try, which skips the rest of
        /// that file but keeps the entries already read.
        /// </summary>
        private void LoadSenderConfig(string filename, Dictionary<string, string> dconfig)
        {
            try
            {
                using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
                {
                    StreamReader srLoad = new StreamReader(fs);
                    while (!srLoad.EndOfStream)
                    {
                        string oneline = srLoad.ReadLine();
                        oneline = oneline.Replace(" ", "");
                        if (!string.IsNullOrWhiteSpace(oneline))
                        {
                            string[] valuesitems = oneline.Split(new char[] { ',' });

                            if (dconfig.ContainsKey(valuesitems[0].ToLower()))
                            {
                                dconfig[valuesitems[0].ToLower()] = valuesitems[1];
                            }
                            else
                            {
                                dconfig.Add(valuesitems[0].ToLower(), valuesitems[1]);
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// 转成数据包
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public PackageInfo PrasePackage(byte[] data)
        {
            // PraseData throws on arrays shorter than 18 bytes, and the exception reaches the
            // caller.
            PackageInfo pif = new PackageInfo();
            pif.PraseData(data);
            return pif;
        }

        /// <summary>
        /// 得到数据包信息
        /// </summary>
        /// <param name="ptype"></param>
        /// <param name="ctype"></param>
        /// <param name="dtype"></param>
        /// <param name="address"></param>
        /// <returns></returns>
        public string PrasePackageDescriptions(PackageType ptype, CodeType ctype, DeviceType dtype, string address)
        {
            // Returned unchanged when dtype is not one of the four named device types.
            string ddd = "未查找到";
            // Any value other than Request counts as a response, and any code other than Read
            // counts as a write.
            string ptstr = (ptype == PackageType.Request) ? "请求包" : "响应包";
            string ctstr = (ctype == CodeType.Read) ? "读取" : "写入";
            switch (dtype)
            {
                case DeviceType.SendCard:
                    ddd = "发送卡" + "----" + ptstr + "----" + ctstr + "----" + ParseSenderCard(address);
                    break;
                case DeviceType.ScanCard:
                    ddd = "接收卡" + "----" + ptstr + "----" + ctstr + "----" + ParseScanCard(address);
                    break;
                case DeviceType.FuntionCard:
                    ddd = "多功能卡" + "----" + ptstr + "----" + ctstr + "----" + ParseFuntionCard(address);
                    break;
                case DeviceType.Distribute:
                    ddd = "分线器" + "----" + ptstr + "----" + ctstr + "----" + ParseDistribute(address);
                    break;
            }
            return ddd;
        }
        
        /// <summary>
        /// 注释解析结果
        /// </summary>
        /// <param name="pinfo"></param>
        /// <returns></returns>
        public PackageDescription PrasePackageDescriptions(PackageInfo pinfo)
        {
            string ddd = "未查找到";
            // Reversing puts the last register byte first: bytes 10 00 00 02 give the key
            // "02000010", eight uppercase hex digits.
            string address = PubMethod.ByteToStringHex(pinfo.RegisterAddress.Reverse().ToArray());
            string ptstr = (pinfo.PType == PackageType.Request) ? "请求包" : "响应包";
            string ctstr = (pinfo.CodeType == CodeType.Read) ? "读取" : "写入";
            switch (pinfo.DType)
            {
                case DeviceType.SendCard:
                    ddd = "发送卡" + "----" + ptstr + "----" + ctstr + "----" + ParseSenderCard(address);
                    break;
                case DeviceType.ScanCard:
                    ddd = "接收卡" + "----" + ptstr + "----" + ctstr + "----" + ParseScanCard(address);
                    break;
                case DeviceType.FuntionCard:
                    ddd = "多功能卡" + "----" + ptstr + "----" + ctstr + "----" + ParseFuntionCard(address);
                    break;
                case DeviceType.Distribute:
                    ddd = "分线器" + "----" + ptstr + "----" + ctstr + "----" + ParseDistribute(address);
                    break;
            }

            // The PackageInfo is kept so the report line can show its fields next to the
            // description.
            return new PackageDescription() { Package = pinfo, Description = ddd };
        }

        /// <summary>
        /// 发送卡地址描述
        /// </summary>
        /// <param name="registAddress"></param>
        /// <returns></returns>
        private string ParseSenderCard(string registAddress) 
        {
            // An exact match returns the description alone.
            if (SenderDescription.ContainsKey(registAddress))
            {
                return SenderDescription[registAddress];
            }
            else
            {
                // Example: if "02000013" is not found, the first pass moves 3 into offset and
                // tries "02000010", and the second moves 1 and tries "02000000". A hit returns the
                // description plus "--基址:02000010--偏移地址:3". Keys must have the same number of
                // digits to match. Once every digit has been zeroed without a hit, the not-found
                // text is returned.
                string findSend = registAddress;
                string offset = "";
                for (int i = 0; i < registAddress.Length; i++)
                {
                    char[] fchars = findSend.ToCharArray();
                    // Each digit is read before it is cleared, and positions to its left are still
                    // untouched, so offset holds the original trailing digits.
                    offset = fchars[(findSend.Length - i - 1)] + offset;
                    fchars[findSend.Length - i - 1] = '0';

                    findSend = new string(fchars);
                    if (SenderDescription.ContainsKey(findSend))
                    {
                        return SenderDescription[findSend] + "--基址:" + findSend + "--偏移地址:" + offset;
                    }
                }

                return ("发送卡地址未查到：" + registAddress);
            }
        }

        private string ParseScanCard(string registAddress)
        {
            // Same search as ParseSenderCard, run against the receiving-card table.
            if (ScannerDescription.ContainsKey(registAddress))
            {
                return ScannerDescription[registAddress];
            }
            else
            {
                string findSend = registAddress;
                string offset = "";
                for (int i = 0; i < registAddress.Length; i++)
                {
                    char[] fchars = findSend.ToCharArray();
                    offset = fchars[(findSend.Length - i - 1)] + offset;
                    fchars[findSend.Length - i - 1] = '0';

                    findSend = new string(fchars);
                    if (ScannerDescription.ContainsKey(findSend))
                    {
                        return ScannerDescription[findSend] + "--基址:" + findSend + "--偏移地址:" + offset;
                    }
                }

                return ("接收卡地址未查到：" + registAddress);
            }
        }

        private string ParseFuntionCard(string registAddress)
        {
            // Same search as ParseSenderCard, run against the multi-function-card table.
            if (FuntionDescription.ContainsKey(registAddress))
            {
                return FuntionDescription[registAddress];
            }
            else
            {
                string findSend = registAddress;
                string offset = "";
                for (int i = 0; i < registAddress.Length; i++)
                {
                    char[] fchars = findSend.ToCharArray();
                    offset = fchars[(findSend.Length - i - 1)] + offset;
                    fchars[findSend.Length - i - 1] = '0';

                    findSend = new string(fchars);
                    if (FuntionDescription.ContainsKey(findSend))
                    {
                        return FuntionDescription[findSend] + "--基址:" + findSend + "--偏移地址:" + offset;
                    }
                }

                return ("多功能卡地址未查到：" + registAddress);
            }
        }

        private string ParseDistribute(string registAddress)
        {
            // Same search as ParseSenderCard, run against the splitter table.
            if (DistributeDescription.ContainsKey(registAddress))
            {
                return DistributeDescription[registAddress];
            }
            else
            {
                string findSend = registAddress;
                string offset = "";
                for (int i = 0; i < registAddress.Length; i++)
                {
                    char[] fchars = findSend.ToCharArray();
                    offset = fchars[(findSend.Length - i - 1)] + offset;
                    fchars[findSend.Length - i - 1] = '0';

                    findSend = new string(fchars);
                    if (DistributeDescription.ContainsKey(findSend))
                    {
                        return DistributeDescription[findSend] + "--基址:" + findSend + "--偏移地址:" + offset;
                    }
                }

                return ("分线器地址未查到：" + registAddress);
            }
        }
    }
}
