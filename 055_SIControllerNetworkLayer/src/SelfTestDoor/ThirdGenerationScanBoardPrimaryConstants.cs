namespace SI.ControllerNetworkLayer.SelfTestDoor
{
    public class ThirdGenerationScanBoardPrimaryConstants
    {
        #region 下位机参数极限值
        /// <summary>
        /// 读取200参数地址
        /// </summary>
        public const string Parameters200Address = "2000000";

        /// <summary>
        /// 读取200参数长度
        /// </summary>
        public const int Parameters200Length = 2048;

        /// <summary>
        /// 读取200参数文件名
        /// </summary>
        public const string Parameters200ReadFileName = "200.bin";

        /// <summary>
        /// 读取300参数地址
        /// </summary>
        public const string Parameters300Address = "3000000";

        /// <summary>
        /// 读取300参数长度
        /// </summary>
        public const int Parameters300Length = 8192;

        /// <summary>
        /// 读取300参数文件名
        /// </summary>
        public const string Parameters300ReadFileName = "300.bin";

        /// <summary>
        /// 读取400参数地址
        /// </summary>
        public const string Parameters400Address = "4000000";

        /// <summary>
        /// 读取400参数长度
        /// </summary>
        public const int Parameters400Length = 65536;

        /// <summary>
        /// 读取400参数文件名
        /// </summary>
        public const string Parameters400ReadFileName = "400.bin";

        /// <summary>
        /// 读取500参数地址
        /// </summary>
        public const string Parameters500Address = "5000000";

        /// <summary>
        /// 读取500参数长度
        /// </summary>
        public const int Parameters500Length = 3072;

        /// <summary>
        /// 读取500参数文件名
        /// </summary>
        public const string Parameters500ReadFileName = "500.bin";

        /// <summary>
        /// 读取600参数地址
        /// </summary>
        public const string Parameters600Address = "6000000";

        /// <summary>
        /// 读取600参数长度
        /// </summary>
        public const int Parameters600Length = 1024;

        /// <summary>
        /// 读取600参数文件名
        /// </summary>
        public const string Parameters600ReadFileName = "600.bin";

        /// <summary>
        /// 读取E00参数地址
        /// </summary>
        public const string ParametersE00Address = "e000000";

        /// <summary>
        /// 读取E00参数长度
        /// </summary>
        public const int ParametersE00Length = 512;

        /// <summary>
        /// 读取E00参数文件名
        /// </summary>
        public const string ParametersE00ReadFileName = "e00.bin";

        /// <summary>
        /// 读取F00参数地址
        /// </summary>
        public const string ParametersF00Address = "f000000";

        /// <summary>
        /// 读取F00参数长度
        /// </summary>
        public const int ParametersF00Length = 2048;

        /// <summary>
        /// 读取F00参数文件名
        /// </summary>
        public const string ParametersF00ReadFileName = "f00.bin";

        /// <summary>
        /// 读取1000参数地址
        /// </summary>
        public const string Parameters1000Address = "10000000";

        /// <summary>
        /// 读取1000参数长度
        /// </summary>
        public const int Parameters1000Length = 4096;

        /// <summary>
        /// 读取1000参数文件名
        /// </summary>
        public const string Parameters1000ReadFileName = "1000.bin";

        /// <summary>
        /// 读取1C00参数地址
        /// </summary>
        public const string Parameters1C00Address = "1c000000";

        /// <summary>
        /// 读取1C00参数长度
        /// </summary>
        public const int Parameters1C00Length = 512;

        /// <summary>
        /// 读取1C00参数文件名
        /// </summary>
        public const string Parameters1C00ReadFileName = "1c00.bin";

        /// <summary>
        /// 读取1B00参数地址
        /// </summary>
        public const string Parameters1B00Address = "1b000000";

        /// <summary>
        /// 读取1B00参数长度
        /// </summary>
        public const int Parameters1B00Length = 512;

        /// <summary>
        /// 读取1B00参数文件名
        /// </summary>
        public const string Parameters1B00ReadFileName = "1b00.bin";

        /// <summary>
        /// 读工控参数地址
        /// </summary>
        public const string Parameters1D00Address = "1d000000";

        /// <summary>
        /// 读工控参数长度
        /// </summary>
        public const int Parameters1D00Length = 65536;

        /// <summary>
        /// 读工控参数文件名
        /// </summary>
        public const string Parameters1D00ReadFileName = "1d00.bin";

        /// <summary>
        /// 读取3700参数地址
        /// </summary>
        public const string Parameters37Address = "37000000";

        /// <summary>
        /// 读取3700参数长度
        /// </summary>
        public const int Parameters37Length = 524288;

        /// <summary>
        /// 读取3700参数文件名
        /// </summary>
        public const string Parameters37ReadFileName = "3700.bin";

        /// <summary>
        /// 读取2100参数地址
        /// </summary>
        public const string Parameters21Address = "21000000";

        /// <summary>
        /// 读取2100参数长度
        /// </summary>
        public const int Parameters21Length = 512;

        /// <summary>
        /// 读取2100参数文件名
        /// </summary>
        public const string Parameters21ReadFileName = "2100.bin";

        /// <summary>
        /// 读取2200参数地址
        /// </summary>
        public const string Parameters22Address = "22000000";

        /// <summary>
        /// 读取2200参数长度
        /// </summary>
        public const int Parameters22Length = 512;

        /// <summary>
        /// 读取2200参数文件名
        /// </summary>
        public const string Parameters22ReadFileName = "2200.bin";

        /// <summary>
        /// 读取2300参数地址
        /// </summary>
        public const string Parameters23Address = "23000000";

        /// <summary>
        /// 读取2300参数长度
        /// </summary>
        public const int Parameters23Length = 512;

        /// <summary>
        /// 读取2300参数文件名
        /// </summary>
        public const string Parameters23ReadFileName = "2300.bin";

        /// <summary>
        /// 读取3300参数地址
        /// </summary>
        public const string Parameters33Address = "33000000";

        /// <summary>
        /// 读取3300参数长度
        /// </summary>
        public const int Parameters33Length = 6291456;

        /// <summary>
        /// 读取3300参数文件名
        /// </summary>
        public const string Parameters33ReadFileName = "3300.bin";

        /// <summary>
        /// 读取02000800参数地址
        /// </summary>
        public const string Parameters2000800Address = "2000800";

        /// <summary>
        /// 读取02000800参数长度
        /// </summary>
        public const int Parameters2000800Length = 1024;

        /// <summary>
        /// 读取02000800参数文件名
        /// </summary>
        public const string Parameters2000800ReadFileName = "02000800.bin";

        /// <summary>
        /// 读取3720参数地址
        /// </summary>
        public const string Parameters3720Address = "37200000";

        /// <summary>
        /// 读取3720参数长度
        /// </summary>
        public const int Parameters3720Length = 21504;

        /// <summary>
        /// 读取3720参数文件名
        /// </summary>
        public const string Parameters3720ReadFileName = "3720.bin";
        #endregion 下位机参数极限值
    }
}
