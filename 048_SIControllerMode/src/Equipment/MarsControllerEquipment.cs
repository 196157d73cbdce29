/*
 * Equipment behind a Mars controller. It reuses all MxControllerEquipment behaviour from the same
 * controller, cabinet and property data, and differs only in reporting ControllerMars as its
 * connection mode.
 */
using SI.ControllerMode.XxController;

namespace SI.ControllerMode.Equipment
{
    public class MarsControllerEquipment : MxControllerEquipment
    {
        public MarsControllerEquipment(XxControllerInfo controllerInfo, JsonCabinetInfo cabinetInfo, JsonCabinetBasicProp cabinetBasicProp) : base(controllerInfo, cabinetInfo, cabinetBasicProp)
        {
        }

        public override EquipmentConnectionMode ConnectionMode { get { return EquipmentConnectionMode.ControllerMars; } }
    }
}
