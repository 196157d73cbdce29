namespace CloudConfigManager
{
    /// <summary>
    /// A row of the file grid of Frm_ScanboardCloudBased: the file and its "load" link text.
    /// </summary>
    public class TreeNodeDGVDataSource
    {
        public string RcfgxName { get; set; }

        public string Operation { get; set; }
    }
}
