namespace SI.ControllerMode.Equipment
{
    public abstract partial class AbstractEquipment
    {
        /// <summary>
        /// A device's module ID is its model ID: the hardware tables are keyed by the one and
        /// looked up with the other (XCenterService matches HardwareInfo.ModuleID to ModelId).
        /// </summary>
        private static ushort GetModuleId(ushort controllerModelId)
        {
            return controllerModelId;
        }
    }
}
