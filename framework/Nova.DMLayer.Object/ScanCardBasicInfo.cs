namespace Nova.DMLayer.Object
{
    /// <summary>
    /// A receiving-card program's identity: the card model (module id) it is made for.
    /// </summary>
    public class ScanCardBasicInfo
    {
        public string moduleID { get; set; }
    }
}
