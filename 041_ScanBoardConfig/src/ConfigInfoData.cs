using SyveTra.GigabitSystem.Common;

namespace ScanBoardConfig
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using System.IO;

    #region 接收卡配置信息类
    /// <summary>
    /// 接收卡配置信息类
    /// </summary>
    [Serializable]
    public class ScanBordInfo
    {
        /// <summary>
        /// 模块的ID
        /// </summary>
        [XmlElement]
        public int ModuleID { get; set; }

        /// <summary>
        /// 硬件类型
        /// </summary>
        [XmlElement]
        public int HardWareID { get; set; }

        /// <summary>
        /// 硬件名字
        /// </summary>
        [XmlElement]
        public string ScanBordName { get; set; }

        /// <summary>
        /// 是否支持字库显示
        /// </summary>
        [XmlElement]
        public bool IsSupportFontLib { get; set; }

        /// <summary>
        /// 是否支持伽马表
        /// </summary>
        [XmlElement]
        public bool IsSupportGammaTable { get; set; }

        /// <summary>
        /// 是否支持开机功能表
        /// </summary>
        [XmlElement]
        public bool IsSupportFunctionTable { get; set; }
    }
    #endregion

    #region 配置文件信息类
    /// <summary>
    /// 配置文件信息类
    /// </summary>
    [Serializable]
    public class DataPackage
    {
        #region 构造函数
        public DataPackage()
        {
            // Created here so a package with no FileInfo elements yields an empty list, not null.
            FileInfoList = new List<FileConfigInfo>();
        }
        #endregion

        /// <summary>
        /// 设备类型
        /// </summary>
        [XmlElement]
        public DeviceTypes DeviceTypes { get; set; }

        /// <summary>
        /// 模块ID
        /// </summary>
        [XmlElement]
        public string ModuleID { get; set; }

        /// <summary>
        /// 配置文件的版本
        /// </summary>
        [XmlElement]
        public string Version { get; set; }

        /// <summary>
        /// 是否支持从0写起
        /// </summary>
        [XmlElement]
        public bool IsSupportFromScratch { get; set; }

        /// <summary>
        /// 配置方式
        /// </summary>
        [XmlElement]
        public int StepType { get; set; }

        /// <summary>
        /// 进入升级模式的时序
        /// </summary>
        [XmlElement]
        public Command BeforeStartCmd { get; set; }

        /// <summary>
        /// 结束发送的指令
        /// </summary>
        [XmlElement]
        public Command EndSendCmd { get; set; }

        /// <summary>
        /// 文件信息列表
        /// </summary>
        [XmlElement("FileInfo")]
        public List<FileConfigInfo> FileInfoList { get; set; }
    }
    #endregion

    #region 公共的数据包类
    [Serializable]
    public class Command
    {
        [XmlElement]
        public List<PackConfig> CommandConfig { get; set; }

        public Command()
        {
            CommandConfig = new List<PackConfig>();
        }
    }
    #endregion

    #region 文件配置信息
    /// <summary>
    /// 文件配置信息
    /// </summary>
    [Serializable]
    public class FileConfigInfo
    {
        #region 构造函数
        public FileConfigInfo()
        {
            CommandConfig = new List<PackConfig>();
        }
        #endregion

        /// <summary>
        /// 是否支持广播模式，
        /// 例如：当硬件版本为0x01(默认版本表示应该所有的硬件版本的机器都支持的)
        /// </summary>
        [XmlElement]
        public bool IsSupportBroadcast { get; set; }
        /// <summary>
        /// 是否为MCU文件
        /// </summary>
        [XmlElement]
        public bool IsMCUFile { get; set; }
        /// <summary>
        /// 文件的名字
        /// </summary>
        [XmlElement]
        public string FileLabel { get; set; }
        /// <summary>
        /// 文件的版本
        /// </summary>
        [XmlElement]
        public string Version { get; set; }
        /// <summary>
        /// 文件的备注
        /// </summary>
        [XmlElement]
        public string Remark { get; set; }

        /// <summary>
        /// 文件地址
        /// </summary>
        [XmlElement]
        public int Address { get; set; }

        /// <summary>
        /// 文件的全路径
        /// </summary>
        [XmlElement]
        public string FileName { get; set; }

        /// <summary>
        /// size of the memory relived on PC
        ///  the field doesn't similar to the configuration file 
        /// </summary>
        [XmlElement]
        public int ExtendNum { get; set; }

        /// <summary>
        /// 加载文件，是否支持地址不增加
        /// </summary>
        [XmlElement]
        public bool IsFileAddrNoIncrease { get; set; }
        /// <summary>
        /// 字变大小的指令
        /// </summary>
        [XmlElement]
        public List<PackConfig> CommandConfig { get; set; }
    }
    #endregion

    #region 配置的指令
    /// <summary>
    /// 配置的指令
    /// </summary>
    [Serializable]
    public class PackConfig
    {
        /// <summary>
        /// 指令的名字
        /// </summary>
        [XmlElement]
        public string CmdName { get; set; }

        /// <summary>
        /// 是否为通用指令
        /// </summary>
        [XmlElement]
        public bool IsCommonCmd { get; set; }

        /// <summary>
        /// 指令的数据
        /// </summary>
        [XmlElement]
        public string Data { get; set; }

        /// <summary>
        /// 地址
        /// </summary>
        [XmlElement]
        public int Address { get; set; }

        /// <summary>
        /// 等待的时间
        /// </summary>
        [XmlElement]
        public int WaitTime { get; set; }

        /// <summary>
        /// 超时的时间
        /// </summary>
        [XmlElement]
        public int TimeOut { get; set; }

        /// <summary>
        /// 重复次数
        /// </summary>
        [XmlElement]
        public int ExecuteTimes { get; set; }

        /// <summary>
        /// 指令数据是否是存放在某个枚举类中
        /// eg: 0x5C 0x00_0000 4字节数据(PixelFormatType，RefreshSpeedType， FreDirectionType， 方向， 刷新频率)
        /// </summary>
        [XmlElement]
        public int CmdFromNoneType { get; set; }

        /// <summary>
        /// 指令特殊包ID
        /// </summary>
        [XmlElement]
        public byte SpecialPackID { get; set; }

        public PackConfig()
        {

        }

        /// <summary>
        /// Copy this object to the object of the param.
        /// </summary>
        /// <param name="obj">The object of the param.</param>
        ///
        /// <returns>If copy success then return true; else return false.</returns>
        public bool CopyTo(object obj)
        {
            if (obj is PackConfig)
            {
                PackConfig cfg = obj as PackConfig;
                cfg.CmdName = CmdName;
                cfg.IsCommonCmd = IsCommonCmd;
                cfg.Data = Data;
                cfg.Address = Address;
                cfg.WaitTime = WaitTime;
                cfg.TimeOut = TimeOut;
                cfg.ExecuteTimes = ExecuteTimes;
                cfg.CmdFromNoneType = CmdFromNoneType;
                cfg.SpecialPackID = SpecialPackID;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Clone this object.
        /// </summary>
        /// <returns>Clone object.</returns>
        public object Clone()
        {
            // A new instance filled through CopyTo, so any field added must also be copied there.
            PackConfig newObj = new PackConfig();

            this.CopyTo(newObj);

            return newObj;
        }
    }
    #endregion
}
