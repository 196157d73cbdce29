using SI.ControllerMode.Interface;


using System.Windows;
namespace SI.ControllerMode
{
    /// <summary>
    /// 设备连接模式
    /// </summary>
    public enum EquipmentConnectionMode
    {
        /// <summary>
        /// 直连
        /// </summary>
        DirectConnection = 0,

        /// <summary>
        /// 接收卡控制器连接
        /// </summary>
        ControllerCx = 1,

        /// <summary>
        /// 大卡控制器连接
        /// </summary>
        ControllerMx = 2,

        /// <summary>
        /// Mars控制器连接
        /// </summary>
        ControllerMars = 3,

        // Other names callers give these four modes. Direct connection and the Cx controller
        // speak the fourth-generation protocol, the Mx and Mars controllers the third
        // (SelectedEquipmentManager.isV3, SendScanBoardParameters.SetCommand).
        Internal_Card = DirectConnection,
        ReceiveDevice = DirectConnection,
        LCTReceiverCardOrReceiverCardNetwork = DirectConnection,
        EquipmentConnectionModeV5 = DirectConnection,
        Hw_4G = DirectConnection,
        Normal = DirectConnection,
        CM_NORMAL = DirectConnection,

        Internal_LAN = ControllerCx,
        OldReceiveDevice = ControllerCx,
        EquipmentConnectionModeV6 = ControllerCx,
        Sw_Hw_4G = ControllerCx,
        ToolMode = ControllerCx,

        Xserver_Card = ControllerMx,
        EQUIPMENT_NET = ControllerMx,
        XCenter = ControllerMx,
        MxInternet = ControllerMx,
        XxNetwork = ControllerMx,
        Network = ControllerMx,
        NetworkTCP = ControllerMx,
        Net = ControllerMx,
        Tcp = ControllerMx,
        TCPV3 = ControllerMx,
        Ethernet2 = ControllerMx,
        CDV3EthernetAndOther = ControllerMx,
        OnlineReceiveDevice = ControllerMx,
        EquipmentConnectionModeV4 = ControllerMx,
        Hw = ControllerMx,
        Three = ControllerMx,
        Universal = ControllerMx,

        MARS = ControllerMars,
        XCenterM3 = ControllerMars,
        Nova_Card = ControllerMars,
        NetworkNCard = ControllerMars,
        LCTSendCard = ControllerMars,
        Send001 = ControllerMars,
        OnlineOldReceiveDevice = ControllerMars,
        EquipmentConnectionModeV3 = ControllerMars,
        Sw_Hw = ControllerMars,
        FourOnlyData = ControllerMars,
        Universal08 = ControllerMars,

        // Links no equipment of this library is reached by; nothing here selects them.
        // Callers compare with SerialPort and LED_Hub75_TCP by order, so those two stay first
        // and last.
        SerialPort = 4,
        SerialDevice = SerialPort,
        COM = SerialPort,
        EQUIPMENT_COM = SerialPort,
        CDV3Serial = SerialPort,
        USB,
        EQUIPMENT_UDP,
        UDPV3,
        UDPV5,
        TCPV5,
        EQUIPMENT_HIGH_END,
        CDV3EthernetU2SCard,
        CDV3TalrerexNetCard,
        NovastarHub,
        Optical2,
        OptocoulerMode,
        OptocoulerAndIPCombineMode,
        TransmitDevice,
        OnlineTransmitDevice,
        MCUDevice,
        Stagnate,
        None,
        ScanBoardA,
        ScanBoardB,
        Scan16,
        Extended,
        FourthGeneration,
        Auxiliary,
        CM_AUTO_SEARCH,
        Adjust_IT6500,
        TestMode,
        LED_Hub75_TCP
    }

}
