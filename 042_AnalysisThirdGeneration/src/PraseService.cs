/*
 * Connects a data loader with ThirdGeneration. The loader turns a capture file into byte packets,
 * and each packet is decoded into a PackageInfo and described from the register tables. Single hex
 * strings, or given type codes and an address, can also be described without a file.
 */
using System.Collections.Generic;

namespace AnalysisThirdGeneration
{
    /// <summary>
    /// 解析三代服务
    /// </summary>
    public class PraseService
    {
        private DataLoaderType loaderType = DataLoaderType.BusHound;

        private IDataLoader dataLoader = new BusHoundDataLoader();
        /// <summary>
        /// Each PraseService builds its own ThirdGeneration, which reads the protocol files when it
        /// is constructed.
        /// </summary>
        private ThirdGeneration third = new ThirdGeneration();

        public PraseService(DataLoaderType ltype) 
        {
            loaderType = ltype;
            // A value outside the two named loaders keeps the BusHound loader from the field
            // initializer.
            switch (loaderType)
            {
                case DataLoaderType.BusHound:
                    dataLoader = new BusHoundDataLoader(); break;
                case DataLoaderType.ReadLine:
                    dataLoader = new ReadLineDataLoader(); break;
            }
        }

        public PraseService() { }

        /// <summary>
        /// 主要解析方法
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public List<PackageDescription> Parse(string filename)
        {
            List<OneGroupData> lstgroups = dataLoader.ParGroupDatas(filename);
            List<PackageDescription> lstdescrips = new List<PackageDescription>();
            foreach (OneGroupData group in lstgroups)
            {
                // An exception while decoding or describing one packet drops only that packet, so
                // the result can be shorter than lstgroups.
                try
                {
                    lstdescrips.Add(third.PrasePackageDescriptions(third.PrasePackage(group.DataContent)));
                }
                catch { }
            }

            return lstdescrips;
        }

        /// <summary>
        /// 解析单条数据
        /// </summary>
        /// <param name="onedata"></param>
        /// <returns></returns>
        public PackageDescription ParseOne(string onedata) 
        {
            // For blank input, PhaseData returns null and the next line throws; this method
            // catches nothing.
            OneGroupData ogd = dataLoader.PhaseData(onedata);
            return third.PrasePackageDescriptions(third.PrasePackage(ogd.DataContent));
        }

        /// <summary>
        /// 解析单条数据，得到TXT文件中一条数据
        /// </summary>
        /// <param name="requestcode">2字节请求码</param>
        /// <param name="readwrite">控制码</param>
        /// <param name="devicetype">设备类型</param>
        /// <param name="higheaddress">高位地址</param>
        /// <param name="lowaddress">低位地址</param>
        /// <returns></returns>
        public string ParseOneGetPackageDescription(int requestcode, int readwrite, int devicetype, int higheaddress, int lowaddress)
        {
            PackageType ptype = (PackageType)requestcode;
            CodeType ctype = (CodeType)readwrite;
            DeviceType dtype = (DeviceType)devicetype;

            // Each part is padded to at least four lowercase hex digits, high part first: 0x1234
            // and 0x10 give "12340010", the same form as a reversed register address.
            string address = higheaddress.ToString("x4") + lowaddress.ToString("x4");
            return third.PrasePackageDescriptions(ptype, ctype, dtype, address);
        }
    }
}
