namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// A receiving card's settings that change while it runs: its data groups.
    /// </summary>
    public class ReceiverCardVarData
    {
        public ushort LogicalDataGroupCount { get; set; }
    }
}
