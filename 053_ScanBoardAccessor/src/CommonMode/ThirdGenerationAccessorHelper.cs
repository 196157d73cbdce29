using System.Collections.Generic;
using Nova.SILayer.InternalObject;
using Nova.Message.Common;

namespace ScanBoardAccessor.CommonMode
{
    /// <summary>
    /// PackageBase 获取或下发时构造发送参数
    /// </summary>
    /// <param name="packParams">发送参数</param>
    public delegate List<PackageBase> NewFeaturePackageSendHandle(SendNewFeaturePackageParams packParams);

    /// <summary>
    /// 写入结果
    /// </summary>
    /// <param name="result">写入结果</param>
    public delegate void ThirdGenerationCompleteWriteConfigback(ThirdGenerationWriteConfigResult result);

    /// <summary>
    /// 读取参数结果
    /// </summary>
    public enum ThirdGenerationReadConfigResult
    {
        /// <summary>
        /// 成功
        /// </summary>
        Succeed,
        /// <summary>
        /// 解析参数出错
        /// </summary>
        ParseDataError,

        /// <summary>
        /// 不支持该接收卡获取
        /// </summary>
        NotSupport,

        /// <summary>
        /// 通讯出错
        /// </summary>
        CommunicateError,

        /// <summary>
        /// CAN通讯读IR回读异常
        /// </summary>
        ReadIrCabinetError,
    }

    /// <summary>
    /// 写入结果
    /// </summary>
    public enum ThirdGenerationWriteConfigResult
    {
        /// <summary>
        /// 成功
        /// </summary>
        Succeed,

        /// <summary>
        /// 写文件出错Can Package出错
        /// </summary>
        WriteFileError,

        /// <summary>
        /// Controller返回错误
        /// </summary>
        CommunicateError,
    }
}
