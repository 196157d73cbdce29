/*
 * Base model for one piece of display equipment. Subclasses supply the connection mode,
 * controller, output and index identity, addresses and card details, while this class adds version
 * text fields and derived values. GetId picks an identifier by connection mode. CompareTo orders
 * items by output then index. Equals and GetHashCode treat two items as the same when runtime
 * type, output, index and controller name all match.
 */
using System;
using System.Linq;
using FrameWork.Common.Log;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace SI.ControllerMode.Equipment
{
    public abstract partial class AbstractEquipment : IComparable<AbstractEquipment>
    {
        public string MCUVersion { get; set; }
        public string MCUNote { get; set; }
        public string FPGAVersion { get; set; }
        public string FPGANote { get; set; }
        public virtual string Manufactor { get; set; }
        /// <summary>
        /// Looked up from CollectorAgreementManager by SerialNumber on every read and not cached
        /// here; the nullable result is returned as is.
        /// </summary>
        public bool? IsSupportModuleFlash => CollectorAgreementManager.Instance.IsSupportModuleFlash(SerialNumber);

        public abstract EquipmentConnectionMode ConnectionMode { get; }
        public abstract ushort ControllerModelId { get; }
        public abstract short OutputId { get; }
        /// <summary>
        /// Defaults to 0 and forms part of the ControllerMars identifier that GetId builds.
        /// </summary>
        public byte SenderIndex { get; set; } = 0x00;

        public abstract uint Index { get; }
        public abstract ulong Id { get; }
        public abstract string Id2 { get; set; }
        public abstract string SerialNumber { get; }   
        public abstract string ReceiverCardModel { get; }
        public abstract string FirmwareVersion { get; }
        public abstract int CumulativeErrorRate { get; set; }
        public abstract string IpAddress { get; }

        public abstract string MacAddr { get; }

        public abstract string ControllerCustomName { get; }

        public abstract ushort ModelId { get; }

        /// <summary>
        /// Recomputed from ControllerModelId through GetModuleId on each read.
        /// </summary>
        public ushort ModuleId => GetModuleId(ControllerModelId);

        public bool IsAsynDevice { get; set; } = false;
        public string Sn { get; set; } = null;

        public string GetId()
        {
            //接入控制器特殊处理
            if (ConnectionMode == EquipmentConnectionMode.DirectConnection)
            {
                return MacAddr;
            }
            else if (ConnectionMode == EquipmentConnectionMode.ControllerMars)
            {
                // Example: name "Hall", SenderIndex 0, OutputId 2 and Index 5 give "Hall_0_2_5";
                // every mode other than DirectConnection and ControllerMars falls back to the
                // numeric Id.
                return $"{ControllerCustomName}_{SenderIndex}_{OutputId}_{Index}";
            }
            else
            {
                return Id.ToString();
            }
        }

        /// <summary>
        /// Orders by OutputId, then by Index. Controller name and runtime type are ignored, so
        /// items from different controllers can compare as 0 while Equals is false.
        /// </summary>
        public int CompareTo(AbstractEquipment other)
        {
            if (OutputId > other.OutputId)
            {
                return 1;
            }
            else if (OutputId == other.OutputId)
            {
                if (Index > other.Index)
                {
                    return 1;
                }
                else if (Index == other.Index)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                return -1;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Requires exactly the same runtime type, so instances of two different subclasses
            // with equal fields are never equal.
            if (obj.GetType().Equals(GetType()) == false)
            {
                return false;
            }

            var obj_ = (AbstractEquipment) obj;

            return obj_.OutputId == OutputId && obj_.Index == Index &&
                   obj_.ControllerCustomName.Equals(ControllerCustomName);
        }

        public override int GetHashCode()
        {
            // Sums the hashes of the same three fields that Equals compares, so equal items get
            // equal hash codes.
            return OutputId.GetHashCode() + Index.GetHashCode() + ControllerCustomName.GetHashCode();
        }
    }
}
