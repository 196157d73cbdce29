using System;

namespace AutoUpgrade.Entities
{
    /// <summary>
    /// 升级类型: asked for by the user, or started by the host at its start-up
    /// </summary>
    public enum UpgradeEnum
    {
        Manual,
        Stratup
    }

    /// <summary>
    /// 全量包的下载方式
    /// </summary>
    public enum DownEnum
    {
        HTTP,
        FTP
    }

    /// <summary>
    /// 上传升级信息的下载类型
    /// </summary>
    public enum UpdateType
    {
        Software,
        Firmware
    }

    public enum ProductType
    {
        LCT
    }

    /// <summary>
    /// 发布状态: 正式版, 公测版
    /// </summary>
    public enum PublishType
    {
        Normal,
        Prepare
    }

    /// <summary>
    /// 芯片包的下载状态 (None: not started)
    /// </summary>
    public enum DownLoadStatu
    {
        None,
        DownLoading,
        succeed,
        failed
    }

    /// <summary>
    /// 芯片包类型, as the gateway numbers them: 0 驱动芯片, 1 译码芯片, 2 公共文件
    /// </summary>
    public static class ICType
    {
        public const int DriverIC = 0;
        public const int LightIC = 1;
        public const int CommonFile = 2;
    }
}
