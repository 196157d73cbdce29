/*
 * Equipment reached through a Cx controller: reuses all MxControllerEquipment construction and
 * state, and changes only the reported connection mode.
 */
using SI.ControllerMode.XxController;

namespace SI.ControllerMode.Equipment
{
    public class CxControllerEquipment : MxControllerEquipment
    {
        public CxControllerEquipment(XxControllerInfo controllerInfo, JsonCabinetInfo cabinetInfo,
            JsonCabinetBasicProp cabinetBasicProp) : base(controllerInfo, cabinetInfo, cabinetBasicProp)
        {
            
        }

        public override EquipmentConnectionMode ConnectionMode => EquipmentConnectionMode.ControllerCx;
    }
}
