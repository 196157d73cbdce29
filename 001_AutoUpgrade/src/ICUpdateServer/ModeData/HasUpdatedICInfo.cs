namespace ICUpdateServer.ModeData
{
    /// <summary>
    /// 已更新的芯片包, kept in UpdatedIC.config
    /// </summary>
    public class HasUpdatedICInfo
    {
        public int ICCode { get; set; }
        public string ICName { get; set; }
        public string Version { get; set; }
        public int Type { get; set; }
    }
}
