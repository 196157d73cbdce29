namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// How one hub (module connector) output of a receiving card maps to its data group.
    /// </summary>
    public class HubMappingInfo
    {
        public int HubIndex { get; set; }

        public int DataGroupIndex { get; set; }
    }
}
