namespace LCT.DataManager.XcenterBusiness.Model
{
    /// <summary>
    /// The numeric values are what appear in the upload JSON.
    /// </summary>
    public enum XUploadFileType
    {
        /// <summary>
        /// 配置文件
        /// </summary>
        SystemConfig=0,
        /// <summary>
        /// 本地备份文件
        /// </summary>
        LocalBackup=1,
    }
}
