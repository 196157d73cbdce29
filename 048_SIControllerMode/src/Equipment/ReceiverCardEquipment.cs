/*
 * Adapts a directly connected receiver card, described by a ReceiverCardBaseProperties record, to
 * the AbstractEquipment members. Most getters read that record. OutputId and Id are always 0,
 * IpAddress and ControllerCustomName are always empty, and the firmware string is produced by
 * EquipmentUtils from ProgramVersion.
 */
using SI.ControllerMode.Device;
using SI.ControllerMode.Enum;
using SI.ControllerMode.Utils;

namespace SI.ControllerMode.Equipment
{
    public class ReceiverCardBaseProperties
    {
        public string MacAddr { get; set; }

        public string SerialNo { get; set; }

        public string Driver { get; set; }

        /// <summary>
        /// 程序版本
        /// </summary>
        /// <value>The program version.</value>
        public string ProgramVersion { get; set; }

        public string NetWorkRate { get; set; }

        public string CurrentCabinetShortName { get; set; }

        public string AdapterName { get; set; }

        public uint ReceiverCardIndex { get; set; }

        public ushort ModelId { get; set; }

        public int CumulativeMasterLoopErrorBit { get; set; }

        /// <summary>
        /// Renders every property as Name=value joined by semicolons, for logs. A null string shows
        /// as nothing after its '='.
        /// </summary>
        public override string ToString()
        {
            return "MacAddr=" + MacAddr + ";SerialNo=" + SerialNo + ";Driver=" + Driver + ";ProgramVersion=" + ProgramVersion + ";NetWorkRate=" + NetWorkRate + ";CurrentCabinetShortName=" + CurrentCabinetShortName + ";AdapterName=" + AdapterName + ";" + string.Format("ReceiverCardIndex={0};ModelId={1};CumulativeMasterLoopErrorBit={2}", ReceiverCardIndex, ModelId, CumulativeMasterLoopErrorBit);
        }
    }

    public class ReceiverCardEquipment : AbstractEquipment
    {
        public ReceiverCardBaseProperties BaseProperties { get; set; }

        public override short OutputId { get { return 0; } }

        /// <summary>
        /// Getters dereference BaseProperties, so the constructor argument must not be null.
        /// </summary>
        public override uint Index { get { return BaseProperties.ReceiverCardIndex; } }

        public override ulong Id { get { return 0; } }

        public override EquipmentConnectionMode ConnectionMode { get { return EquipmentConnectionMode.DirectConnection; } }

        /// <summary>
        /// Reports the card's own ModelId, the same value as ModelId.
        /// </summary>
        public override ushort ControllerModelId { get { return BaseProperties.ModelId; } }

        public override string SerialNumber { get { return BaseProperties.SerialNo; } }

        public override string FirmwareVersion { get { return EquipmentUtils.ReceiverCardFirmwareVersionProcess(BaseProperties.ProgramVersion); } }

        public override string IpAddress { get { return ""; } }

        public override string MacAddr { get { return BaseProperties.MacAddr; } }

        /// <summary>
        /// The card model shown is the Driver string.
        /// </summary>
        public override string ReceiverCardModel { get { return BaseProperties.Driver; } }

        public override ushort ModelId { get { return BaseProperties.ModelId; } }

        /// <summary>
        /// Reads and writes go to the shared BaseProperties object, so other holders of it see the
        /// change.
        /// </summary>
        public override int CumulativeErrorRate
        {
            get { return BaseProperties.CumulativeMasterLoopErrorBit; }
            set { BaseProperties.CumulativeMasterLoopErrorBit = value; }
        }

        public override string ControllerCustomName { get => ""; }

        public override string Id2 { get; set; }

        public ReceiverCardEquipment(ReceiverCardBaseProperties baseProperties)
        {
            BaseProperties = baseProperties;
        }

        /// <summary>
        /// Not set by the constructor; callers assign it.
        /// </summary>
        private ProgramVerInfo programInfo;

        public ProgramVerInfo ProgramInfo
        {
            get { return programInfo; }
            set { programInfo = value; }
        }
    }
}
