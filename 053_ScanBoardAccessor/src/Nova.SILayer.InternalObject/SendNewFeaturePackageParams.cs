using Nova.Message.Common;

namespace Nova.SILayer.InternalObject
{
    /// <summary>
    /// Where the new-feature packets of a receiving card go and the handlers they carry.
    /// </summary>
    public class SendNewFeaturePackageParams
    {
        public string SelectCom { get; set; }

        public byte SenderAddr { get; set; }

        public byte PortAddr { get; set; }

        public ushort ScanBdAddr { get; set; }

        public bool IsBroadcast { get; set; }

        public bool IsSmartMode { get; set; }

        public BeginPackageRequestEventHandler BeginEventHandler { get; set; }

        public CompletePackageRequestEventHandler CompleteEventHandler { get; set; }
    }
}
