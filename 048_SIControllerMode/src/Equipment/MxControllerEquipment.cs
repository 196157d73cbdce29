/*
 * Adapts one cabinet behind a controller to the AbstractEquipment members, combining three sources
 * given at construction. Position and ID come from the cabinet info, and the controller's model,
 * serial number, address and name from the controller info. MAC, model ID and firmware come from
 * the basic properties. The receiver card name is resolved against the DevicesHelper catalogue. An
 * internal error-bit object backs CumulativeErrorRate.
 */
using SI.ControllerMode.Enum;
using SI.ControllerMode.Utils;
using SI.ControllerMode.XxController;
using SI.ControllerMode.Device;

namespace SI.ControllerMode.Equipment
{
    public class MxControllerEquipment : AbstractEquipment
    {
        public XxControllerInfo ControllerInfo { get; private set; }

        public JsonCabinetInfo CabinetInfo { get; private set; }

        public JsonCabinetBasicProp CabinetBasicProp { get; private set; }

        public override short OutputId { get { return CabinetInfo.OutputId; } }

        public override uint Index { get { return CabinetInfo.Index; } }

        public override ulong Id { get { return CabinetInfo.ID; } }

        public override EquipmentConnectionMode ConnectionMode { get { return EquipmentConnectionMode.ControllerMx; } }

        public override ushort ControllerModelId { get { return ControllerInfo.ModelId; } }

        public override string SerialNumber { get { return ControllerInfo.ControllerInfo.Sn; } }

        /// <summary>
        /// A null CabinetBasicProp gives "". Otherwise UserVer is formatted by EquipmentUtils.
        /// </summary>
        public override string FirmwareVersion
        {
            get
            {
                if (CabinetBasicProp == null)
                {
                    return "";
                }
                return EquipmentUtils.ControllerFirmwareVersionProcess(CabinetBasicProp.UserVer);
            }
        }

        public override string IpAddress { get { return ControllerInfo.ControllerInfo.IpAddress; } }

        /// <summary>
        /// MacAddr and ModelId read CabinetBasicProp without a null check, so they need it set.
        /// </summary>
        public override string MacAddr { get { return CabinetBasicProp.MacAddr; } }

        public override string ControllerCustomName { get { return ControllerInfo.ControllerInfo.CustomName; } }

        /// <summary>
        /// Returns the catalogue name whose Id equals the cabinet's ModelId. If none matches, it
        /// returns CabinetInfo.RvCardName. If CabinetBasicProp is null, the result is "" when
        /// CardArray has any entry, but RvCardName when it is empty.
        /// </summary>
        public override string ReceiverCardModel
        {
            get
            {
                ControlAndRecvCard controlAndRecvCard = DevicesHelper.Devices;
                foreach (DeviceEntity de in controlAndRecvCard.CardArray)
                {
                    if (CabinetBasicProp == null)
                    {
                        return "";
                    }
                    else if (de.Id == CabinetBasicProp.ModelId)
                    {
                        return de.Name;
                    }
                }
                return CabinetInfo.RvCardName;
            }
        }

        public override ushort ModelId { get { return CabinetBasicProp.ModelId; } }

        /// <summary>
        /// Created with the object and never reassigned here. The null checks in
        /// CumulativeErrorRate make reads give 0 and writes do nothing if it were null.
        /// </summary>
        private CumulativeErrorBitOverAPeriodOfTime _errorBitInfo = new CumulativeErrorBitOverAPeriodOfTime();

        public override int CumulativeErrorRate
        {
            get
            {
                if (_errorBitInfo == null)
                {
                    return 0;
                }
                else
                {
                    return _errorBitInfo.CumulativeMasterLoopErrorBit;
                }
            }
            set
            {
                if (_errorBitInfo == null)
                {
                    return;
                }
                else
                {
                    _errorBitInfo.CumulativeMasterLoopErrorBit = value;
                }
            }
        }

        public override string Id2 { get; set; }

        /// <summary>
        /// Not set by the constructor; callers assign it.
        /// </summary>
        public ProgramVerInfo ProgramInfo { get; set; }

        /// <summary>
        /// The references are stored as given. Manufactor uses a null-conditional read, so a null
        /// cabinetInfo yields a null Manufactor, while the cabinet-based getters then throw
        /// NullReferenceException.
        /// </summary>
        public MxControllerEquipment(XxControllerInfo controllerInfo, JsonCabinetInfo cabinetInfo, JsonCabinetBasicProp cabinetBasicProp)
        {
            ControllerInfo = controllerInfo;
            CabinetInfo = cabinetInfo;
            CabinetBasicProp = cabinetBasicProp;
            Manufactor = cabinetInfo?.Manufacture;
        }
    }

    /// <summary>
    /// Plain holder for MCU and FPGA version and note strings, plus the output, index and
    /// controller index they belong to. There is no validation.
    /// </summary>
    public class ProgramVerInfo
    {
        private string _MCUVersion;
        private string _MCUNote;
        private string _FPGAVersion;
        private string _FPGANote;
        private int _OutputId;
        private int _Index;
        private int _ControllerIndex;

        public string MCUVersion
        {
            get { return _MCUVersion; }
            set { _MCUVersion = value; }
        }

        public string MCUNote
        {
            get { return _MCUNote; }
            set { _MCUNote = value; }
        }

        public string FPGAVersion
        {
            get { return _FPGAVersion; }
            set { _FPGAVersion = value; }
        }
        public string FPGANote
        {
            get { return _FPGANote; }
            set { _FPGANote = value; }
        }
        public int OutputId
        {
            get { return _OutputId; }
            set { _OutputId = value; }
        }
        public int Index
        {
            get { return _Index; }
            set { _Index = value; }
        }
        public int ControllerIndex
        {
            get { return _ControllerIndex; }
            set { _ControllerIndex = value; }
        }
    }
}
