namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// The row-decode timing of a receiving card.
    /// </summary>
    public class DecodeParamCBBInfo
    {
        public float BlankTime { get; set; }

        public float BlankTimeSend { get; set; }
    }
}
