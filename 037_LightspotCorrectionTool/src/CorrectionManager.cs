using SyveTra.GigabitSystem.Common;
using SyveTra.GigabitSystem.HWConfigAccessor;
using SyveTra.Message.Client;

namespace SyveTra.GigabitSystem.Correction
{
    /// <summary>Where a correction request goes: the screen, its link and one scan board.</summary>
    public class ScreenRequestParam
    {
        public int ScreenIndex { get; set; }

        public string ComPort { get; set; }

        public byte SenderIndex { get; set; }

        public byte Port { get; set; }

        public ushort RecvCardIndex { get; set; }
    }

    /// <summary>A scan board's parameters as online correction reads them.</summary>
    public class OnlineCorrectionParam
    {
        /// <summary>The parameter block (MaxValueInfo.MAX_PARAMETER_TABLE_LEN bytes at 0x02000000).</summary>
        public byte[] RecvCardParam { get; set; }

        public ScanBoardProperty ScanBdProp { get; set; }

        /// <summary>The PM data of an LS99xx driver chip; null for other chips.</summary>
        public byte[] LS99XXChipPmData { get; set; }
    }

    /// <summary>Reads and writes the correction state of the scan boards through the LCT server.</summary>
    public class CorrectionManager
    {
        private readonly ILCTServerBaseProxy _proxy;

        public CorrectionManager(ILCTServerBaseProxy proxy)
        {
            _proxy = proxy;
        }

        /// <summary>Reads the parameters of the scan board param names; false when it does not answer.</summary>
        public bool GetOnlineParamFromHardware(ScreenRequestParam param, out OnlineCorrectionParam onlineParam)
        {
            onlineParam = null;
            var position = new ScanBoardPosition { SenderIndex = param.SenderIndex, PortIndex = param.Port, ScanBdIndex = param.RecvCardIndex };
            byte[] block = CommonMarsTransportOperate.CommonReceiveCommand(_proxy, param.ComPort, DeviceTypes.Receiver, position,
                (int)Nova.Equipment.Protocol.TGProtocol.TGProtocolParser.ScanBoardParametersAddr, "ReadOnlineParam",
                MaxValueInfo.MAX_PARAMETER_TABLE_LEN);
            if (block == null)
            {
                return false;
            }
            var property = new ScanBoardProperty();
            property.FromArray(block);
            onlineParam = new OnlineCorrectionParam { RecvCardParam = block, ScanBdProp = property };
            return true;
        }
    }
}
