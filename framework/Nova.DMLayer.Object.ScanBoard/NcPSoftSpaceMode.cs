namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// The software space of a receiving card (NCP block, 512 bytes): version, the cabinet's
    /// description, its monitoring and fan settings, brightness and the feature switches.
    /// </summary>
    public class NcPSoftSpaceMode
    {
        /// <summary>
        /// NCPValidTag and NcpValid are separate: setting one leaves the other as it was.
        /// </summary>
        public byte NCPValidTag { get; set; }

        public bool NcpValid { get; set; }

        public byte NCPSoftSpaceVerision { get; set; }

        public byte NcpMajorVerSion { get; set; }

        public byte NcpMinorVerSion { get; set; }

        public byte NcpReviseVerSion { get; set; }

        public byte NcpModifiedVerSion { get; set; }

        public byte NCPStatus { get; set; }

        public byte NcpLastVersion { get; set; }

        public byte CabinetSolutionTypeId { get; set; }

        /// <summary>
        /// This starts null, as do ReceiveCardName, DriverICName and DecodeICName; only CabinetName
        /// starts empty.
        /// </summary>
        public string ManufactureName { get; set; }

        public string CabinetName { get; set; } = string.Empty;

        public ushort CabinetWeight { get; set; }

        public ushort CabinetSpacing { get; set; }

        public ushort CabinetWidth { get; set; }

        public ushort CabinetHigh { get; set; }

        public ushort CabinetPower { get; set; }

        public string ReceiveCardName { get; set; }

        public string DriverICName { get; set; }

        public string DecodeICName { get; set; }

        public byte DisplayLatency { get; set; }

        public ushort VsFreMax { get; set; }

        public byte PowerApplyNum { get; set; }

        public byte CabinetFan { get; set; }

        public byte DotDetectMode { get; set; }

        /// <summary>
        /// These switches are held as bytes here, where FunctionFlagPropertySet holds the same
        /// names as bools.
        /// </summary>
        public byte CabinetLCDSupport { get; set; }

        public byte SmartLedTemperatureSupport { get; set; }

        public byte SmartLedtVoltageSupport { get; set; }

        public byte TempCalibrationSupport { get; set; }

        public byte DetectPointSupport { get; set; }

        public byte VirtualMode { get; set; }

        public byte VirtualType { get; set; }

        public byte ScanCount { get; set; }

        public byte ColorTmpSpeedEnable { get; set; }

        public ushort ColorTemperature { get; set; }

        public byte ModeID { get; set; }

        public ushort PeakBrightness { get; set; }

        public ushort MaxBrightness { get; set; }

        public ushort Open22bitGrayCoefficient { get; set; }

        public ushort Open22bitGrayNumber { get; set; }

        public byte GammaLumRatio { get; set; }

        public bool GuidEnabled { get; set; }

        public bool ImageQuality21NewEnable { get; set; }

        /// <summary>
        /// This starts null, and nothing here ties its length or content to GuidEnabled.
        /// </summary>
        public byte[] CabinetGUID { get; set; }

        /// <summary>
        /// This is a byte here and a bool in FunctionFlagPropertySet.
        /// </summary>
        public byte IsSupportModuleThreshold { get; set; }

        /// <summary>
        /// These are floats, while the temperature limits below are bytes.
        /// </summary>
        public float FanStartTemperature { get; set; }

        public float FanStopTemperature { get; set; }

        public bool CabinetFanSpeedEnabled { get; set; }

        /// <summary>
        /// These are ints, as in FunctionFlagPropertySet.
        /// </summary>
        public int CabinetFanAlarm { get; set; }

        public int CabinetFanError { get; set; }

        public byte IsSupportSmokeMonitor { get; set; }

        public byte CabinetDoorMonitor { get; set; }

        public float CabinetVolltageAlarmMin { get; set; }

        public float CabinetVolltageAlarmMax { get; set; }

        /// <summary>
        /// Each limit is one byte, 0 to 255, so no temperature below zero fits.
        /// </summary>
        public byte CabinetTemperatureAlarmMin { get; set; }

        public byte CabinetTemperatureAlarmMax { get; set; }

        public byte CabinetTemperatureErrorMin { get; set; }

        public byte CabinetTemperatureErrorMax { get; set; }

        public byte CabinetHumidityAlarmMin { get; set; }

        public byte CabinetHumidityAlarmMax { get; set; }

        public byte RvCardTemperatureAlarmMin { get; set; }

        public byte RvCardTemperatureAlarmMax { get; set; }

        public byte RvCardTemperatureErrorMin { get; set; }

        public byte RvCardTemperatureErrorMax { get; set; }

        public byte IsSupportVolDetection { get; set; }

        public byte IsCabineTemperatureMonitor { get; set; }

        public byte IsCabineHumidityMonitor { get; set; }

        public byte IsRvCardTemperatureMonitor { get; set; }

        public byte IsModuleCableMonitor { get; set; }

        public byte IsRvCardPhyTemperatureMonitor { get; set; }

        public byte RvCardPhyTemperatureAlarmMin { get; set; }

        public byte RvCardPhyTemperatureAlarmMax { get; set; }

        public byte RvCardPhyTemperatureErrorMin { get; set; }

        public byte RvCardPhyTemperatureErrorMax { get; set; }

        /// <summary>
        /// These are bools here, unlike the byte monitor switches above.
        /// </summary>
        public bool IsCheckDataR { get; set; }

        public bool IsCheckDataG { get; set; }

        public bool IsCheckDataB { get; set; }

        public bool IsCheckDecodeA { get; set; }

        public bool IsCheckDecodeB { get; set; }

        public bool IsCheckDecodeC { get; set; }

        public bool IsCheckDecodeD { get; set; }

        public bool IsCheckDecodeE { get; set; }

        public bool IsCheckDecodeLAT { get; set; }

        public bool IsCheckDecodeOE { get; set; }

        public bool IsCheckDecodeDclk { get; set; }

        public bool IsCheckDecodeCTRL { get; set; }
    }
}
