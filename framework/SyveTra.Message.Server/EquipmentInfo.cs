using Nova.IO.Port;

namespace SyveTra.Message.Server
{
    /// <summary>
    /// What the service knows of the controllers on one port: the sending cards' model (ModuleID),
    /// how many answered, and how the last connection ended.
    /// </summary>
    public class EquipmentInfo
    {
        public int ModuleID { get; set; }

        public int EquipTypeCount { get; set; }

        public CommResults CommResult { get; set; }
    }
}
