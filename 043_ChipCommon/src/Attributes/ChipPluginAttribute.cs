using Common.Public.Enums;
using System;

namespace ChipCommon.Attributes
{
    /// <summary>
    /// Marks the plugin's main type; CodeChipFactoryHelper.RetrunFrequency selects the first type
    /// that carries it.
    /// </summary>
    public class ChipPluginAttribute : Attribute
    {
        public ChipPluginAttribute(string chipName, string chipType, bool isSupportFrequency, string frameVersion, string chipDesc)
        {
            this.ChipName = chipName;
            this.ChipType = chipType;
            this.FrameVersion = frameVersion;
            this.ChipDesc = chipDesc;
            this.IsSupportFrequency = isSupportFrequency;
        }

        /// <summary>
        /// 芯片名称
        /// </summary>
        public string ChipName { get; set; }

        /// <summary>
        /// 芯片型号
        /// </summary>
        public string ChipType { get; set; }

        /// <summary>
        /// 频率版本
        /// </summary>
        public FreVerionEnum VsFreqVersion { get; set; } = FreVerionEnum.VS1;

        /// <summary>
        /// MainFrm.dll文件全路径
        /// </summary>
        public string MainFrmDllFullName { get; set; }

        /// <summary>
        /// AddFrequency.dll文件全路径
        /// </summary>
        public string AddFrequencyFullName { get; set; }

        /// <summary>
        /// 该 芯片升级包 界面程序集 全路径名字
        /// </summary>
        public string UpdateCapabilityFullName { get; set; }

        /// <summary>
        /// 是否支持多频率
        /// </summary>
        public bool IsSupportFrequency { get; set; }

        /// <summary>
        /// 芯片支持帧率的参数
        /// </summary>
        public string FrameVersion { get; set; }

        /// <summary>
        /// 芯片描述
        /// </summary>
        public string ChipDesc { get; set; }
    }
}
