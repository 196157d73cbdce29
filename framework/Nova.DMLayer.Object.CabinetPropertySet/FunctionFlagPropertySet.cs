namespace Nova.DMLayer.Object.CabinetPropertySet
{
    /// <summary>
    /// A cabinet's function switches: fans, power, monitoring thresholds, point detection, display
    /// state and solidification.
    /// </summary>
    public class FunctionFlagPropertySet
    {
        public byte SpeedLevel { get; set; }

        public float StartFan { get; set; }

        public float StopFan { get; set; }

        public bool SolidToFactory { get; set; }

        public bool IsGalnoTix { get; set; }

        public int SwitchState { get; set; }

        public int ShutterFitMode { get; set; }

        /// <summary>
        /// This starts on; every other switch here starts false or zero.
        /// </summary>
        public bool IndicatorLightSwitch { get; set; } = true;

        public int PictureStatus { get; set; }

        public int NoDviPictureStatus { get; set; }

        public bool ScanCountEnable { get; set; }

        public int ScanCountInfo { get; set; }

        /// <summary>
        /// This is a bool here. NcPSoftSpaceMode holds CabinetLCDSupport, IsSupportVolDetection and
        /// IsModuleCableMonitor as bytes.
        /// </summary>
        public bool CabinetLCDSupport { get; set; }

        public bool IsSupportVolDetection { get; set; }

        public bool ModuleTemperatureEnabled { get; set; }

        public bool ModuleVoltageEnabled { get; set; }

        public int QuantityOfCabinetFans { get; set; }

        public bool QuantityOfCabinetFansEnabled { get; set; }

        public bool CabinetFanSpeedEnabled { get; set; }

        public int CabinetFanAlarm { get; set; }

        public int CabinetFanError { get; set; }

        public int QuantityOfCabinetPower { get; set; }

        public bool PowerEnabled { get; set; }

        /// <summary>
        /// These are floats, like NcPSoftSpaceMode's voltage limits.
        /// </summary>
        public float CabinetVolltageAlarmMin { get; set; }

        public float CabinetVolltageAlarmMax { get; set; }

        public bool IsSupportCabinetTemperatureMonitoring { get; set; }

        /// <summary>
        /// The temperature limits are ints and may be negative. NcPSoftSpaceMode keeps them in
        /// bytes, 0 to 255.
        /// </summary>
        public int CabinetTemperatureAlarmMin { get; set; }

        public int CabinetTemperatureAlarmMax { get; set; }

        public int CabinetTemperatureErrorMin { get; set; }

        public int CabinetTemperatureErrorMax { get; set; }

        public bool IsSupportCabinetHumidityMonitoring { get; set; }

        /// <summary>
        /// These are bytes, 0 to 255, as in NcPSoftSpaceMode.
        /// </summary>
        public byte CabinetHumidityAlarmMin { get; set; }

        public byte CabinetHumidityAlarmMax { get; set; }

        /// <summary>
        /// This is an int here and a byte in NcPSoftSpaceMode. It is kept apart from the
        /// CabinetDoorEnabled switch below.
        /// </summary>
        public int CabinetDoorMonitor { get; set; }

        public bool CabinetDoorEnabled { get; set; }

        public bool IsSupportCabinetSmokeMonitoring { get; set; }

        public bool IsRvCardTemperatureMonitor { get; set; }

        public int RvCardTemperatureAlarmMin { get; set; }

        public int RvCardTemperatureAlarmMax { get; set; }

        public int RvCardTemperatureErrorMin { get; set; }

        public int RvCardTemperatureErrorMax { get; set; }

        public bool IsRvCardPhyTemperatureMonitor { get; set; }

        public int RvCardPhyTemperatureAlarmMin { get; set; }

        public int RvCardPhyTemperatureAlarmMax { get; set; }

        public int RvCardPhyTemperatureErrorMin { get; set; }

        public int RvCardPhyTemperatureErrorMax { get; set; }

        public bool IsModuleCableMonitor { get; set; }

        public bool IsSupportModuleThreshold { get; set; }

        /// <summary>
        /// Each of these is an independent switch, with the same name and type as in
        /// NcPSoftSpaceMode.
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
