using System;
using System.IO;

namespace FrameWork.GlobalCommon.CommonApplication
{
    /// <summary>
    /// Data files the program reads, under the program folder.
    /// </summary>
    public static class ApplicationConstants
    {
        public static readonly string ConfigFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config");

        /// <summary>
        /// Controller and receiving card model tables (ControlAndRecvCard).
        /// </summary>
        public static readonly string DeviceConfig = Path.Combine(ConfigFolder, "DeviceConfig.xml");

        /// <summary>
        /// Scan board names and capabilities by module ID (a list of ScanBordInfo).
        /// </summary>
        public static readonly string ScanBordInfoConfig = Path.Combine(ConfigFolder, "ScanBordInfo.xml");

        /// <summary>
        /// Hardware models that answer asynchronously.
        /// </summary>
        public static readonly string AsynDeviceFilePath = Path.Combine(ConfigFolder, "AsynDevice.xml");

        public static readonly string MGAlgorithmConfigFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resource", "Config", "MGAlgorithmConfig.xml");
    }
}
