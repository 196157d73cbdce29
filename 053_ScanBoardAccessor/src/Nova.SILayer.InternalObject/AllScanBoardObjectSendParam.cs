using System.Collections.Generic;
using Nova.SILayer.CommunicationProtocol;

namespace Nova.SILayer.InternalObject
{
    /// <summary>
    /// Everything sent to a receiving card for one cabinet: the parameter blocks, the chip RAM and
    /// register tables, gamma, point and scan tables, flash topology, decode-chip commands,
    /// refresh-rate and irregular-cabinet tables.
    /// </summary>
    public class AllScanBoardObjectSendParam
    {
        public List<GroupData> GroupDataList { get; set; }

        public int ScaleInfo { get; set; }

        /// <summary>The chip RAM tables by slot.</summary>
        public Dictionary<int, byte[]> RamTable { get; set; }

        public uint[] ScanABCDCode { get; set; }

        public byte[] AutobyteV2_1 { get; set; }

        public byte[] FlashPointTable { get; set; }

        public bool IsOEData { get; set; }

        public byte[] NewOEData { get; set; }

        public byte[] Gamma { get; set; }

        public byte[] GammaExtend { get; set; }

        public byte[] LightPlankFlashData { get; set; }

        public byte[] NoSmareModeLightPlankFlashData { get; set; }

        public byte RealPhysicalGroupNum { get; set; }

        public byte[] PhysicalGoups { get; set; }

        public bool SupportCbb { get; set; }

        public bool supportP615 { get; set; }

        /// <summary>The chip's register groups as bytes.</summary>
        public byte[] RegGoups { get; set; }

        public List<ScanParamRegisterSendCmd> DecodeChipParam { get; set; }

        public byte[] AutoRefreshRate { get; set; }

        public byte[] IrCabinetData { get; set; }

        public byte[] LowGrayQueryData { get; set; }

        /// <summary>The cabinet's run-line (point) table.</summary>
        public byte[] ScanBoardObjectPointTable { get; set; }

        /// <summary>0 normal, 1 and 2 the chained (smart) modes.</summary>
        public byte SmartSetMode { get; set; }

        public ScanBoardTestModeParameter TestMode { get; set; }

        public bool IsLastSend { get; set; }
    }
}
