using Nova.IO.Port;

namespace SyveTra.Message.Server
{
    /// <summary>
    /// What the service knows of the controllers on one port: the sending cards' model (ModuleID),
    /// how many answered, how the last connection ended, and the name the user gave the sending card.
    /// </summary>
    public class EquipmentInfo
    {
        public int ModuleID { get; set; }

        public int EquipTypeCount { get; set; }

        public CommResults CommResult { get; set; }

        public string SenderName { get; set; }
    }
}
