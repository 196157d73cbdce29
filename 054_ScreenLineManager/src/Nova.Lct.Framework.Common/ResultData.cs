namespace Nova.Lct.Framework.Common
{
    /// <summary>How a device operation ended, with what it read.</summary>
    public class ResultData
    {
        public ReplyPackageResult ReplyPackageResult { get; set; }

        public object GetDataObject { get; set; }
    }
}
